using System;

/// <summary>
/// Sale activity config, one per heroActivity/saleActivity element of Activity.xml (ActivityConfigManager.Load).
/// </summary>
public class HeroActivityConf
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
	public ushort[] priceType;
	public ushort[] priceNum;
}
