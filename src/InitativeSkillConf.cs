using System;

/// <summary>
/// Active skill config, one per InitativeSkill element (InitativeSkillConfigManager.Load).
/// </summary>
public class InitativeSkillConf
{
	public uint id;
	public string name;
	public ushort power;
	public byte additionalType;
	public float additionalValue;
	public byte statueType;
	public float statusPerDamge;
	public byte statusKeepNumber;
}
