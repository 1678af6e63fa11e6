/*
 * Registration reply packet carrying the new account uid with the inherited result code and
 * message.
 */
using Game.Network;

namespace Platform.Winner.Http.Ack
{
	public class AccountRegistPktAck : HTTPPacketBase
	{
		public string m_strAccUid;

		public AccountRegistPktAck()
		{
			base.m_strAction = "register";
		}
	}
}
