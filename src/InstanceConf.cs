using System;

/// <summary>
/// Stage config, one per Instance element of instance.xml (InstanceConfigManager.Load).
/// </summary>
public class InstanceConf
{
	public ushort id;
	public byte type;
	public byte stamina;
	/// <summary>
	/// Score thresholds for one, two and three stars.
	/// </summary>
	public uint star;
	public uint star1;
	public uint star2;
	public ushort startRewardType;
	public uint startRewardNum;
	public ushort gold;
	public EnemyMonsterConf[] monsters;
	public ushort frozenMaxNum;
	public ushort frozenStrikeProbability;
	public float frozenSpreadTime;
	public byte frozenSpreadDirection;
	public ushort[] chessRandom;
	public ushort[] unlockId;
}
