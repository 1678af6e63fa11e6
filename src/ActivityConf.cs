using System;

/// <summary>
/// Common activity config, one per commonActivity/activity element of Activity.xml (ActivityConfigManager.Load).
/// </summary>
public class ActivityConf
{
	public uint id;
	public ushort[] itemType;
	public byte type;
	public string title;
	public string titleDesc;
	public string startTime;
	public string finishTime;
	public byte finishType;
	public int[] finishCondition;
	public byte[] rewardType;
	public int[] rewardValue;
	public string activityDesc;
}
