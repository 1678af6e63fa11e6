// Stand-in for the game's servers, on 127.0.0.1 only: the update server (version.xml over HTTP),
// the account sign-in service (every other HTTP path, AccountService.cs), the login server (TCP,
// the area list) and the gateway (TCP, logon and the later requests). Ports: HTTP 18080, login
// 18001, gateway 18002; env GAME_STANDIN_PORTS="http,login,gateway" overrides them.
using System;
using System.Threading;

namespace StandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int http = 18080, login = 18001, gateway = 18002;
			string ports = Environment.GetEnvironmentVariable("GAME_STANDIN_PORTS");
			if (!string.IsNullOrEmpty(ports))
			{
				string[] p = ports.Split(',');
				http = int.Parse(p[0]);
				login = int.Parse(p[1]);
				gateway = int.Parse(p[2]);
			}
			GameServer server = new GameServer(http, login, gateway);
			server.Start();
			Console.WriteLine("stand-in server on 127.0.0.1: http " + http + ", login " + login + ", gateway " + gateway);
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
			quit.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
