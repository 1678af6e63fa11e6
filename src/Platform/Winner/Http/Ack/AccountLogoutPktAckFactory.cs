using Game.Network;

namespace Platform.Winner.Http.Ack
{
	public class AccountLogoutPktAckFactory : HTTPPacketFactory
	{
		public AccountLogoutPktAckFactory()
		{
		}

		public override HTTPPacketBase Create(string text)
		{
			return new AccountLogoutPktAck();
		}

		public override string GetPacketAction()
		{
			return "logout";
		}
	}
}
