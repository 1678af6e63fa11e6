/*
 * Wires up the account HTTP dispatcher. Each action string (register, login, logout) gets a reply
 * factory and a handle, and network faults are only logged as errors.
 */
using Platform.Winner.Http.Ack;
using Platform.Winner.Http.Handle;
using Game.Network;
using UnityEngine;

namespace Platform.Winner
{
	public class LoginDispatch : HTTPDispatch
	{
		public LoginDispatch()
		{
			// Each factory's GetPacketAction returns the same string as the GetAction of the
			// handle registered for it.
			base.RegistFactory(new AccountRegistPktAckFactory());
			base.RegistHandle(new AccountRegistHandle());
			base.RegistFactory(new AccountLoginPktAckFactory());
			base.RegistHandle(new AccountLoginHandle());
			base.RegistHandle(new AccountLogoutHandle());
			base.RegistFactory(new AccountLogoutPktAckFactory());
		}

		public override void OnDataError()
		{
			Debug.LogError("OnDataError");
		}

		public override void OnDisconnect()
		{
			Debug.LogError("OnDisconnect");
		}

		public override void OnTimeOut()
		{
			Debug.LogError("OnTimeOut");
		}
	}
}
