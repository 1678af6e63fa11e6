/// <summary>
/// One recommended player; the message carries the name as a single char.
/// </summary>
public class RecommendFriendInfo
{
	public ulong charId;
	public char name;
	public ushort petlevel;
	public ushort petid;
	public byte isFriend;
}
