/*
 * Logout reply packet carrying the account name with the inherited result code and message.
 */
using Game.Network;

namespace Platform.Winner.Http.Ack
{
	public class AccountLogoutPktAck : HTTPPacketBase
	{
		public string m_strAccName;

		public AccountLogoutPktAck()
		{
			base.m_strAction = "logout";
		}
	}
}
