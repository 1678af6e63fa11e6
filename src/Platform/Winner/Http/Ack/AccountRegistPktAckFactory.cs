/*
 * Parses the registration reply XML into an AccountRegistPktAck, reading ret_code, acc_uid and
 * message from the root's children. Its action string matches the one AccountRegistHandle answers
 * to.
 */
using Game.Network;
using System;
using System.Xml.Linq;

namespace Platform.Winner.Http.Ack
{
	public class AccountRegistPktAckFactory : HTTPPacketFactory
	{
		public AccountRegistPktAckFactory()
		{
		}

		public override HTTPPacketBase Create(string text)
		{
			AccountRegistPktAck accountRegistPktAck = null;
			XDocument xDocument = null;
			xDocument = XDocument.Parse(text);
			if (xDocument != null)
			{
				accountRegistPktAck = new AccountRegistPktAck();
				XElement root = xDocument.Root;
				string namespaceName = root.Name.NamespaceName;
				foreach (XElement element in root.Elements())
				{
					// Names are compared with the root's namespace prepended. For example, a root
					// in namespace N makes the code element match only as {N}ret_code, and
					// elements in other namespaces are ignored.
					if (element.Name == "{" + namespaceName + "}ret_code")
					{
						accountRegistPktAck.m_iErrorCode = Convert.ToInt32(element.Value);
					}
					else if (element.Name == "{" + namespaceName + "}acc_uid")
					{
						accountRegistPktAck.m_strAccUid = element.Value;
					}
					else if (element.Name == "{" + namespaceName + "}message")
					{
						accountRegistPktAck.m_strErrorDes = element.Value;
					}
				}
			}
			return accountRegistPktAck;
		}

		public override string GetPacketAction()
		{
			return "register";
		}
	}
}
