/// <summary>
/// The player's state in one activity (flag: STATUS_FLAG) and its reached counts.
/// </summary>
public class ClientActivityInfo
{
	public uint activityId;
	public byte flag;
	public uint[] reachedNum = new uint[0];
	public byte getType;
	public ushort getNum;
	public bool active;
}
