/*
 * Handles a parsed logout reply. Success replaces the stored open id with a fresh guest id, and
 * failure reports the code and message to the login screen.
 */
using Platform.Winner.Http.Ack;
using Game.Network;
using System;
using UnityEngine;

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
			if (accountLogoutPktAck.m_iErrorCode == RETCODE.RC_SUCCESS)
			{
				// A guest again, with a new guest id as MainLogic.ConnectToLoginServer makes one.
				MainLogic.s_openId = Guid.NewGuid().ToString("N") + "@GUEST";
				PlayerPrefs.SetString("OpenId", MainLogic.s_openId);
			}
			else
			{
				Login.OnWinnerErrorMessage(accountLogoutPktAck.m_iErrorCode.ToString(), accountLogoutPktAck.m_strErrorDes);
			}
			return true;
		}
	}
}
