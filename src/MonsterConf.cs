using System;

/// <summary>
/// Monster card config, one per Card element of MonsterConf.xml (MonsterConfigManager.Load).
/// </summary>
public class MonsterConf
{
	public ushort id;
	public byte level;
	public byte element;
	public ushort attack;
	public ushort skillId;
	public ushort iconName;
}
