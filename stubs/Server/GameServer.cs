// Stand-in for the game's update, login and gateway servers (see Program.cs): one object that
// listens on 127.0.0.1 only and keeps a small state (players by openId) for the requests.
// Frames as the client's ByteBuffer: 2-byte length of what follows, 1-byte category, the message
// (byte 0 sub-command, bytes 1-3 unused, payload from byte 4).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIn
{
	public class Player
	{
		public string OpenId;
		public byte PfId;
		// Friends and mail (FriendService): the server's id and invite code of the player, its role as its
		// client reports it (Name null until then), links, applications (applicant id -> time) and mail.
		public ulong CharId;
		public string InviteCode;
		public string Name;
		public ushort HeroId, Level, LastMailId;
		public uint Value, LastSeen;
		public byte IsPresent = 1;
		public GameServer.Session Session;
		public List<ulong> Friends = new List<ulong>();
		public Dictionary<ulong, uint> Applies = new Dictionary<ulong, uint>();
		public List<Mail> Mails = new List<Mail>();
		public HashSet<ulong> PresentedTo = new HashSet<ulong>(), DemandedFrom = new HashSet<ulong>();
	}

	public class GameServer
	{
		public const byte CATEGORY_LOGON = 1;
		public const byte LOGON_LOGIN_LOBBY = 1;
		public const byte LOGON_GATEWAY_LOGON = 2;
		public const byte LOGON_KICK = 7;

		public readonly int HttpPort, LoginPort, GatewayPort;
		/// <summary>Players by openId, added at the gateway logon.</summary>
		public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
		/// <summary>version.xml fields: flag != 0 shows Notice; ForceUpdate 1 with an http:// AppUrl asks for AppVer.</summary>
		public int Flag = 0, ForceUpdate = 0;
		public string Notice = string.Empty, AppUrl = "http://updates.example/app", AppVer = "1.0";

		private HttpListener m_http;
		private TcpListener m_login, m_gateway;
		private readonly List<TcpClient> m_clients = new List<TcpClient>();
		private volatile bool m_running;

		public GameServer(int httpPort, int loginPort, int gatewayPort)
		{
			HttpPort = httpPort; LoginPort = loginPort; GatewayPort = gatewayPort;
		}

		public void Start()
		{
			m_running = true;
			m_http = new HttpListener();
			m_http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
			m_http.Start();
			new Thread(HttpLoop) { IsBackground = true }.Start();
			m_login = new TcpListener(IPAddress.Loopback, LoginPort);
			m_login.Start();
			new Thread(() => AcceptLoop(m_login)) { IsBackground = true }.Start();
			m_gateway = new TcpListener(IPAddress.Loopback, GatewayPort);
			m_gateway.Start();
			new Thread(() => AcceptLoop(m_gateway)) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			m_running = false;
			try { m_http.Stop(); m_http.Close(); } catch (Exception) { }
			m_login.Stop();
			m_gateway.Stop();
			lock (m_clients)
			{
				foreach (TcpClient c in m_clients) c.Close();
				m_clients.Clear();
			}
		}

		public string VersionXml()
		{
			return "<Conf><appUrl>" + AppUrl + "</appUrl><deal>127.0.0.1</deal><port>" + LoginPort + "</port><port1>" + LoginPort
				+ "</port1><flag>" + Flag + "</flag><notice>" + SecurityElement(Notice) + "</notice><forceUpdate>" + ForceUpdate
				+ "</forceUpdate><appVer>" + AppVer + "</appVer></Conf>";
		}

		static string SecurityElement(string s) { return System.Security.SecurityElement.Escape(s); }

		void HttpLoop()
		{
			while (m_running)
			{
				HttpListenerContext ctx;
				try { ctx = m_http.GetContext(); } catch (Exception) { return; }
				try
				{
					if (ctx.Request.Url.AbsolutePath.EndsWith("/version.xml"))
					{
						byte[] body = Encoding.UTF8.GetBytes(VersionXml());
						ctx.Response.ContentType = "text/xml; charset=utf-8";
						ctx.Response.OutputStream.Write(body, 0, body.Length);
						ctx.Response.Close();
					}
					else
					{
						AccountService.Handle(ctx);
					}
				}
				catch (Exception e) { Console.WriteLine("http: " + e.Message); }
			}
		}

		void AcceptLoop(TcpListener listener)
		{
			while (m_running)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
				lock (m_clients) m_clients.Add(client);
				new Thread(() => ClientLoop(client)) { IsBackground = true }.Start();
			}
		}

		void ClientLoop(TcpClient client)
		{
			Session session = new Session();
			try
			{
				NetworkStream ns = client.GetStream();
				session.Stream = ns;
				while (m_running)
				{
					byte[] head = ReadExact(ns, 2);
					if (head == null) break;
					byte[] body = ReadExact(ns, BitConverter.ToUInt16(head, 0));
					if (body == null || body.Length < 5) break;
					byte[] msg = new byte[body.Length - 1];
					Array.Copy(body, 1, msg, 0, msg.Length);
					lock (Players)
					{
						foreach (byte[] reply in Handle(session, body[0], msg))
						{
							ns.Write(reply, 0, reply.Length);
						}
					}
				}
			}
			catch (Exception) { }
			lock (Players)
			{
				if (session.Player != null && session.Player.Session == session)
				{
					session.Player.Session = null;
					session.Player.LastSeen = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				}
			}
			client.Close();
			lock (m_clients) m_clients.Remove(client);
		}

		static byte[] ReadExact(Stream s, int n)
		{
			byte[] buf = new byte[n];
			int got = 0;
			while (got < n)
			{
				int r = s.Read(buf, got, n - got);
				if (r <= 0) return null;
				got += r;
			}
			return buf;
		}

		/// <summary>One connection's player, once the gateway logon has named it.</summary>
		public class Session
		{
			public Player Player;
			public Stream Stream;
		}

		/// <summary>
		/// Answers one request with zero or more frames. Unknown requests get no answer.
		/// </summary>
		public List<byte[]> Handle(Session session, byte category, byte[] msg)
		{
			List<byte[]> replies = new List<byte[]>();
			Reader r = new Reader(msg);
			if (category == CATEGORY_LOGON && msg[0] == LOGON_LOGIN_LOBBY)
			{
				// One area: the gateway.
				Writer w = new Writer(CATEGORY_LOGON, LOGON_LOGIN_LOBBY);
				w.U8(0); w.U16(1);
				w.U16(1); w.Str("1区"); w.Str("127.0.0.1"); w.U16((ushort)GatewayPort);
				replies.Add(w.ToFrame());
			}
			else if (category == CATEGORY_LOGON && msg[0] == LOGON_GATEWAY_LOGON)
			{
				string openId = r.Str();
				byte pfId = r.U8();
				Player p;
				if (!Players.TryGetValue(openId, out p))
				{
					p = new Player { OpenId = openId, CharId = (ulong)(10001 + Players.Count) };
					p.InviteCode = "ZD" + p.CharId;
					Players[openId] = p;
				}
				p.PfId = pfId;
				// A second logon with the same account: the older session is kicked (its client shows the kick panel).
				if (p.Session != null && p.Session != session)
				{
					byte[] kick = new Writer(CATEGORY_LOGON, LOGON_KICK).ToFrame();
					try { p.Session.Stream.Write(kick, 0, kick.Length); } catch (Exception) { }
				}
				session.Player = p;
				p.Session = session;
				// ret, then the player's id and invite code.
				Writer w = new Writer(CATEGORY_LOGON, LOGON_GATEWAY_LOGON);
				w.U8(0);
				w.U64(p.CharId);
				w.Str(p.InviteCode);
				replies.Add(w.ToFrame());
			}
			else
			{
				FriendService.Handle(this, session, category, msg, replies);
			}
			return replies;
		}

		/// <summary>Reads a request's payload from byte 4.</summary>
		public class Reader
		{
			private readonly byte[] m_b; private int m_i = 4;
			public Reader(byte[] b) { m_b = b; }
			public byte U8() { return m_b[m_i++]; }
			public ushort U16() { ushort v = BitConverter.ToUInt16(m_b, m_i); m_i += 2; return v; }
			public uint U32() { uint v = BitConverter.ToUInt32(m_b, m_i); m_i += 4; return v; }
			public ulong U64() { ulong v = BitConverter.ToUInt64(m_b, m_i); m_i += 8; return v; }
			public string Str() { int n = U16(); string s = Encoding.UTF8.GetString(m_b, m_i, n); m_i += n; return s; }
		}

		/// <summary>Builds a reply frame.</summary>
		public class Writer
		{
			private readonly List<byte> m_b = new List<byte>();
			public Writer(byte category, byte subCmd) { m_b.Add(category); m_b.Add(subCmd); m_b.Add(0); m_b.Add(0); m_b.Add(0); }
			public void U8(byte v) { m_b.Add(v); }
			public void U16(ushort v) { m_b.AddRange(BitConverter.GetBytes(v)); }
			public void U32(uint v) { m_b.AddRange(BitConverter.GetBytes(v)); }
			public void U64(ulong v) { m_b.AddRange(BitConverter.GetBytes(v)); }
			public void Str(string s) { byte[] b = Encoding.UTF8.GetBytes(s); U16((ushort)b.Length); m_b.AddRange(b); }
			public byte[] ToFrame()
			{
				byte[] f = new byte[m_b.Count + 2];
				BitConverter.GetBytes((ushort)m_b.Count).CopyTo(f, 0);
				m_b.CopyTo(f, 2);
				return f;
			}
		}
	}
}
