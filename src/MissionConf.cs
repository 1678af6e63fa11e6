using System;

/// <summary>
/// Endless-mode pass config, one per Mission element of Mission.xml (MissionConfigManager.Load).
/// </summary>
public class MissionConf
{
	public ushort id;
	public ushort monsterId;
	public byte limitTime;
	public uint passGrade;
	public byte rewardType;
	public ushort rewardNum;
	public ushort[] chessRandom;
	public ushort frozenMaxNum;
	public ushort frozenStrikeProbability;
	public float frozenSpreadTime;
	public byte frozenSpreadDirection;
}
