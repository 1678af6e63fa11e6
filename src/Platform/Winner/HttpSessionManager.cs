using System.Collections.Generic;
using Game.Network;

namespace Platform.Winner
{
	/// <summary>
	/// The account-service sessions (SESSION_DEFINE), each with a LoginDispatch; Login.Update pumps them.
	/// A request is WinnerSetting's URL + the packet's action + its query.
	/// </summary>
	public class HttpSessionManager
	{
		private IHTTPDispatchFactory m_factory = new HTTPDispatchFactory<LoginDispatch>();
		private Dictionary<int, HTTPSession> m_sessions = new Dictionary<int, HTTPSession>();

		public HttpSessionManager()
		{
		}

		public void Send(int sessionId, HTTPPacketBase packet)
		{
			HTTPSession session;
			if (!m_sessions.TryGetValue(sessionId, out session))
			{
				session = new HTTPSession(m_factory);
				m_sessions.Add(sessionId, session);
			}
			string url = sessionId == SESSION_DEFINE.REGISTER_SESSION ? WinnerSetting.REGISTERURLPATH : WinnerSetting.LOGINANDLOGINOUTURL;
			session.Send(url + packet.GetAction() + packet.GetRequire(), packet.GetAction());
		}

		public void Update()
		{
			foreach (HTTPSession session in new List<HTTPSession>(m_sessions.Values))
			{
				session.Update();
			}
		}
	}
}
