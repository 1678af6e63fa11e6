/// <summary>
/// One friend request received.
/// </summary>
public class ApplyFriendInfo
{
	public ulong applyRoleId;
	public string applyRoleName = string.Empty;
	public uint applyTime;
	public uint loginTime;
	public ushort cardId;
	public ushort cardLevel;
}
