using Platform.Winner.Http.Ack;
using Game.Network;

namespace Platform.Winner.Http.Handle
{
	public class AccountLogoutHandle : HTTPHandleBase
	{
		public AccountLogoutHandle()
		{
		}

		public override string GetAction()
		{
			return "logout";
		}

		public override bool Excute(HTTPPacketBase packet)
		{
			AccountLogoutPktAck accountLogoutPktAck = (AccountLogoutPktAck)packet;
			return true;
		}
	}
}
