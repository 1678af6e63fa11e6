/// <summary>
/// One task of the player. isGetReward: 0 in progress, 1 award ready, 2 done.
/// </summary>
public struct TaskInfo
{
	public uint taskId;
	public byte isGetReward;
	public uint doneNum;
	public uint receiveTime;
	public byte isNew;
	public byte flag;
	public byte complete;
	public uint commitTime;
}
