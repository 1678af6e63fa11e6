/*
 * Parses the login reply XML into an AccountLoginPktAck, reading result code, account uid and
 * message from the root's direct children.
 */
using Game.Network;
using System;
using System.Xml.Linq;

namespace Platform.Winner.Http.Ack
{
	public class AccountLoginPktAckFactory : HTTPPacketFactory
	{
		public AccountLoginPktAckFactory()
		{
		}

		public override HTTPPacketBase Create(string text)
		{
			AccountLoginPktAck accountLoginPktAck = null;
			XDocument xDocument = null;
			xDocument = XDocument.Parse(text);
			if (xDocument != null)
			{
				accountLoginPktAck = new AccountLoginPktAck();
				XElement root = xDocument.Root;
				string namespaceName = root.Name.NamespaceName;
				// Only children in the root element's own namespace match. Unknown or differently
				// namespaced elements are skipped, and a missing element leaves its field at its
				// initial value.
				foreach (XElement element in root.Elements())
				{
					if (element.Name == "{" + namespaceName + "}ret_code")
					{
						// Convert.ToInt32 throws on a non-numeric code such as "ok", so a
						// malformed reply fails here rather than yielding a packet.
						accountLoginPktAck.m_iErrorCode = Convert.ToInt32(element.Value);
					}
					else if (element.Name == "{" + namespaceName + "}acc_uid")
					{
						accountLoginPktAck.m_strAccUid = element.Value;
					}
					else if (element.Name == "{" + namespaceName + "}message")
					{
						accountLoginPktAck.m_strErrorDes = element.Value;
					}
				}
			}
			return accountLoginPktAck;
		}

		public override string GetPacketAction()
		{
			return "login";
		}
	}
}
