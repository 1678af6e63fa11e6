/*
 * Turns account register, login and logout calls into request packets and hands each to the shared
 * HTTP session manager under its own session id. Each method fills a fresh packet with the raw
 * user input. Hashing, lowercasing and checksums happen later, when the packet builds its query
 * string.
 */
using Game.Base;
using Platform.Winner;
using Platform.Winner.Http.Req;

namespace Platform
{
	public class SendAgent
	{
		public SendAgent()
		{
		}

		public static void SendAccountRegistReq(string userName, string passWord, string confirmPassword)
		{
			AccountRegistPacketReq accountRegistPacketReq = new AccountRegistPacketReq();
			accountRegistPacketReq.m_strAccName = userName;
			accountRegistPacketReq.m_strPassword = passWord;
			accountRegistPacketReq.m_confirmPwd = confirmPassword;
			Singleton<HttpSessionManager>.GetInstance().Send(SESSION_DEFINE.REGISTER_SESSION, accountRegistPacketReq);
		}

		public static void SendAccountLoginReq(string userName, string passWord)
		{
			AccountLoginPacketReq accountLoginPacketReq = new AccountLoginPacketReq();
			accountLoginPacketReq.m_strAccName = userName;
			accountLoginPacketReq.m_strPassword = passWord;
			Singleton<HttpSessionManager>.GetInstance().Send(SESSION_DEFINE.LOGIN_SESSION, accountLoginPacketReq);
		}

		/// <summary>
		/// The password goes into the logout packet because its MD5 feeds the logout checksum, even
		/// though it is not put in the query itself.
		/// </summary>
		public static void SendAccountLogoutReq(string userName, string passWord)
		{
			AccountLogoutPacketReq accountLogoutPacketReq = new AccountLogoutPacketReq();
			accountLogoutPacketReq.m_strAccName = userName;
			accountLogoutPacketReq.m_strPassword = passWord;
			Singleton<HttpSessionManager>.GetInstance().Send(SESSION_DEFINE.LOGOUT_SESSION, accountLogoutPacketReq);
		}
	}
}
