using System;

/// <summary>
/// Prize-wheel activity config, the last randomActivity/dialActivity element of Activity.xml (ActivityConfigManager.Load).
/// </summary>
public class BSZZLActivityConf
{
	public uint id;
	public ushort[] itemType;
	public byte type;
	public string title;
	public string titleDesc;
	public string startTime;
	public string finishTime;
	public byte finishType;
	public ushort[] finishCondition;
	public byte[] rewardType;
	public uint[] rewardNum;
	public uint[] rewardProbability;
	public byte priceType;
	public int priceNum;
	public string activityDesc;
}
