/// <summary>
/// Numbers of the friend and athletic messages: sub-commands (byte 0 of a message), result codes
/// and the athletic fight type.
/// </summary>
public class DATA
{
	public enum friends : byte
	{
		SUBCMD_LIST = 1,
		SUBCMD_APPLYLIST = 2,
		SUBCMD_APPLYNOTIFY = 3,
		SUBCMD_RESPONSEAPPLY = 4,
		SUBCMD_DELETEFRIEND = 5,
		SUBCMD_DELETERESPONSE = 6,
		SUBCMD_RESPONSEMESSAGE = 7,
		SUBCMD_DISPOSEAPPLY = 8,
		SUBCMD_SEARCHFRIEND = 9,
		SUBCMD_VALUERANK = 10,
		SUBCMD_REFRESHINFO = 11,
		SUBCMD_GET_INGAME_FRINEDS_INFO = 12,
	}

	public enum athletic : byte
	{
		SUBCMD_LIST = 1,
		SUBCMD_CHALLENGE = 2,
	}

	public enum withPlayer : byte
	{
		RETCODE_SUCCESS = 0,
	}

	public enum MapTypeCode : byte
	{
		ThreeRoleMatch = 3,		//fight type 3, the arena branch of the board
	}
}
