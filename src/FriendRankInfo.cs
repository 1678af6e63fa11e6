/// <summary>
/// One row of the friend value rank.
/// </summary>
public class FriendRankInfo
{
	public ulong charId;
	public string name = string.Empty;
	public uint offlineTime;
	public ushort heroId;
	public uint Value;
	public byte isPresent;
	public byte presentNum;
	public byte isDemand;
}
