using System;

/// <summary>
/// Achievement config, one per Achieve element of achieve.xml (AchieveConfigManager.Load).
/// </summary>
public class AchieveConf
{
	public ushort id;
	public ushort groupType;
	public string name;
	public byte type;
	public uint completeCondition;
	public byte rewardType;
	public ushort rewardNumber;
	public string describe;
	public ushort iconId;
}
