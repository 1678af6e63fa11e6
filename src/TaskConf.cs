using System;

/// <summary>
/// Task config, one per TaskList/Task element of task.xml (TaskConfigManage.Load).
/// </summary>
public class TaskConf
{
	public uint id;
	public ushort[] iconId;
	public string name;
	public byte taskType;
	public byte startType;
	public byte finishType;
	public ushort finishCondition;
	public ushort startValue;
	public byte[] rewardType;
	public ushort[] rewardValue;
	public ushort maxDoneNum;
	public ushort[] itemNum;
}
