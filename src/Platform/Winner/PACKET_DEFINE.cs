/*
 * Action names for account requests. They equal the strings that the packets, factories and
 * handles hard-code.
 */
namespace Platform.Winner
{
	public class PACKET_DEFINE
	{
		public const string ACCOUNT_REGISTER_REQ = "register";

		public const string ACCOUNT_LOGIN_REQ = "login";

		public const string ACCOUNT_LOGOUT_REQ = "logout";

		public PACKET_DEFINE()
		{
		}
	}
}
