/*
 * Parses the logout reply XML into an AccountLogoutPktAck, matching result code, account name and
 * message among the root's children by the root's namespace.
 */
using Game.Network;
using System;
using System.Xml.Linq;

namespace Platform.Winner.Http.Ack
{
	public class AccountLogoutPktAckFactory : HTTPPacketFactory
	{
		public AccountLogoutPktAckFactory()
		{
		}

		public override HTTPPacketBase Create(string text)
		{
			AccountLogoutPktAck accountLogoutPktAck = new AccountLogoutPktAck();
			// Parse throws on text that is not well-formed XML, so no packet is returned in that
			// case.
			XElement root = XDocument.Parse(text).Root;
			string namespaceName = root.Name.NamespaceName;
			foreach (XElement element in root.Elements())
			{
				if (element.Name == "{" + namespaceName + "}ret_code")
				{
					// A non-numeric code throws from Convert.ToInt32.
					accountLogoutPktAck.m_iErrorCode = Convert.ToInt32(element.Value);
				}
				else if (element.Name == "{" + namespaceName + "}acc_name")
				{
					accountLogoutPktAck.m_strAccName = element.Value;
				}
				else if (element.Name == "{" + namespaceName + "}message")
				{
					accountLogoutPktAck.m_strErrorDes = element.Value;
				}
			}
			return accountLogoutPktAck;
		}

		public override string GetPacketAction()
		{
			return "logout";
		}
	}
}
