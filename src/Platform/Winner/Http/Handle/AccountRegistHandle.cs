/*
 * Handles a parsed registration reply by logging its code and message and reporting any
 * non-success result to the login screen. Success triggers nothing further here.
 */
using Platform.Winner.Http.Ack;
using Game.Network;
using UnityEngine;

namespace Platform.Winner.Http.Handle
{
	public class AccountRegistHandle : HTTPHandleBase
	{
		public AccountRegistHandle()
		{
		}

		public override string GetAction()
		{
			return "register";
		}

		public override bool Excute(HTTPPacketBase packet)
		{
			// The cast throws if a packet of another type arrives under the register action.
			AccountRegistPktAck accountRegistPktAck = (AccountRegistPktAck)packet;
			Debug.Log(string.Concat("code :", accountRegistPktAck.m_iErrorCode));
			Debug.Log(string.Concat("desc :", accountRegistPktAck.m_strErrorDes));
			if (accountRegistPktAck.m_iErrorCode != RETCODE.RC_SUCCESS)
			{
				Login.OnWinnerErrorMessage(accountRegistPktAck.m_iErrorCode.ToString(), accountRegistPktAck.m_strErrorDes);
			}
			return true;
		}
	}
}
