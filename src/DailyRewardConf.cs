using System;

/// <summary>
/// Daily login reward, one per LoginRewardList/LoginReward element of task.xml (TaskConfigManage.Load).
/// </summary>
public class DailyRewardConf
{
	public ushort id;
	public byte rewardType;
	public ushort rewardNum;
}
