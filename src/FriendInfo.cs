/// <summary>
/// One friend: id, name, last online time and shown hero.
/// </summary>
public struct FriendInfo
{
	public ulong roleId;
	public string roleName;
	public uint roleOnlineTime;
	public ushort cardId;
	public ushort cardLevel;
}
