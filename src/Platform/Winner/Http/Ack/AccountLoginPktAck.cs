/*
 * Login reply packet carrying the account uid alongside the inherited result code and message.
 */
using Game.Network;

namespace Platform.Winner.Http.Ack
{
	public class AccountLoginPktAck : HTTPPacketBase
	{
		public string m_strAccUid;

		public AccountLoginPktAck()
		{
			base.m_strAction = "login";
		}
	}
}
