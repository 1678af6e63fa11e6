/*
 * Handles a parsed login reply. On success it passes the account uid to the login screen;
 * otherwise it passes the code and message as an error.
 */
using Platform.Winner.Http.Ack;
using Game.Network;
using UnityEngine;

namespace Platform.Winner.Http.Handle
{
	public class AccountLoginHandle : HTTPHandleBase
	{
		public AccountLoginHandle()
		{
		}

		public override string GetAction()
		{
			return "login";
		}

		public override bool Excute(HTTPPacketBase packet)
		{
			// The cast throws if a packet of another type arrives under the login action.
			AccountLoginPktAck accountLoginPktAck = (AccountLoginPktAck)packet;
			Debug.Log(string.Concat("code :", accountLoginPktAck.m_iErrorCode));
			Debug.Log(string.Concat("desc :", accountLoginPktAck.m_strErrorDes));
			if (accountLoginPktAck.m_iErrorCode == RETCODE.RC_SUCCESS)
			{
				Login.OnWinnerLogin(accountLoginPktAck.m_strAccUid);
			}
			else
			{
				Login.OnWinnerErrorMessage(accountLoginPktAck.m_iErrorCode.ToString(), accountLoginPktAck.m_strErrorDes);
			}
			return true;
		}
	}
}
