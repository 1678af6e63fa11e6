using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The start and the login, run as the README's start runs them: the host program (its own process,
/// so a second run is a restart) against the stand-in server, here in-process on free loopback ports.
/// </summary>
public class LoginTests : IDisposable
{
	readonly string m_saveDir = Path.Combine(Path.GetTempPath(), "logintest-" + Guid.NewGuid().ToString("N"));
	readonly int m_http = FreePort(), m_login = FreePort(), m_gateway = FreePort();
	StandIn.GameServer m_server;

	public LoginTests()
	{
		StartServer();
	}

	public void Dispose()
	{
		m_server.Stop();
		if (Directory.Exists(m_saveDir))
		{
			Directory.Delete(m_saveDir, true);
		}
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	void StartServer()
	{
		m_server = new StandIn.GameServer(m_http, m_login, m_gateway);
		m_server.Start();
	}

	/// <summary>One run of the host: commands in, its answers out.</summary>
	sealed class HostRun : IDisposable
	{
		readonly Process m_p;

		public HostRun(LoginTests t)
		{
			ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
				StandardOutputEncoding = Encoding.UTF8,
			};
			psi.Environment["GAME_SAVE_DIR"] = t.m_saveDir;
			psi.Environment["GAME_ADDRESS_MAP"] = "updates.example=127.0.0.1:" + t.m_http;
			m_p = Process.Start(psi);
			m_p.StandardOutput.ReadLine();
		}

		/// <summary>Sends a command and returns its answer: one line, or up to "." for show.</summary>
		public string Do(string cmd)
		{
			m_p.StandardInput.WriteLine(cmd);
			m_p.StandardInput.Flush();
			if (!cmd.StartsWith("show"))
			{
				return m_p.StandardOutput.ReadLine();
			}
			StringBuilder sb = new StringBuilder();
			string line;
			while ((line = m_p.StandardOutput.ReadLine()) != null && line != ".")
			{
				sb.AppendLine(line);
			}
			return sb.ToString();
		}

		/// <summary>Runs game time until show PATH has text and not notText (the network answers in real time).</summary>
		public bool WaitShow(string path, string text, string notText)
		{
			for (DateTime end = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < end; Thread.Sleep(50))
			{
				string shown = Do("show " + path);
				if (shown.Contains(text) && (notText == null || !shown.Contains(notText)))
				{
					return true;
				}
				Do("wait 0.5");
			}
			return false;
		}

		public bool WaitScene(string scene)
		{
			for (DateTime end = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < end; )
			{
				if (Do("wait 0.5").EndsWith("scene " + scene))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Presses Enter until the create-role screen shows (Enter works once the area list is in).</summary>
		public bool EnterToCreateRole()
		{
			for (DateTime end = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < end; Thread.Sleep(50))
			{
				Do("click UI Root/m_enterBut OnEnterClick");
				if (WaitShowOnce("UI Root", "m_createRoleObj"))
				{
					return true;
				}
			}
			return false;
		}

		bool WaitShowOnce(string path, string text)
		{
			for (int i = 0; i < 6; i++, Thread.Sleep(50))
			{
				if (Do("show " + path).Contains(text))
				{
					return true;
				}
				Do("wait 0.5");
			}
			return false;
		}

		public void Dispose()
		{
			if (!m_p.HasExited)
			{
				m_p.StandardInput.WriteLine("quit");
				if (!m_p.WaitForExit(10000))
				{
					m_p.Kill();
				}
			}
			m_p.Dispose();
		}
	}

	[Fact]
	public void StartReachesLogin()
	{
		using (HostRun host = new HostRun(this))
		{
			Assert.True(host.WaitScene("Login"));
			Assert.Contains("{Login}", host.Do("show UI Root"));
		}
	}

	[Fact]
	public void EnterForNewPlayerReachesCreateRole()
	{
		using (HostRun host = new HostRun(this))
		{
			Assert.True(host.WaitScene("Login"));
			Assert.True(host.EnterToCreateRole());
			Assert.Single(m_server.Players);
		}
	}

	[Fact]
	public void ServerStoppedShowsConnectionErrorAndReconnectWorks()
	{
		using (HostRun host = new HostRun(this))
		{
			Assert.True(host.WaitScene("Login"));
			m_server.Stop();
			Assert.True(host.WaitShow("obj_loading", "obj_reconnectErr", "obj_loadingWait"));
			StartServer();
			Assert.Contains("OnReconnect", host.Do("click obj_loading/obj_reconnectErr/btn_reconnect OnReconnect"));
			Assert.True(host.EnterToCreateRole());
		}
	}

	[Fact]
	public void MusicTurnedOffStaysOffAfterRestart()
	{
		const string panel = "UI Root/m_mainPanelObj/SetGame(Clone)";
		using (HostRun host = new HostRun(this))
		{
			Assert.True(host.WaitScene("Login"));
			host.Do("click UI Root ClickSet");
			Assert.Contains("spr_yes", host.Do("show " + panel + "/set_body/set_music"));
			host.Do("click " + panel + "/set_body/set_music/spr_contain SetMusic");
			host.Do("click " + panel + "/btn_ok CloseSetGame");
		}
		using (HostRun host = new HostRun(this))
		{
			Assert.True(host.WaitScene("Login"));
			host.Do("click UI Root ClickSet");
			Assert.DoesNotContain("spr_yes", host.Do("show " + panel + "/set_body/set_music"));
			Assert.Contains("spr_yes", host.Do("show " + panel + "/set_body/set_sound"));
		}
	}

	[Fact]
	public void NoticeInVersionXmlStopsTheUpdater()
	{
		m_server.Flag = 1;
		m_server.Notice = "维护中";
		using (HostRun host = new HostRun(this))
		{
			Assert.True(host.WaitShow("UI Root/MainPanel/obj_notify/obj_notifyNotice", "维护中", null));
			Assert.EndsWith("scene Update", host.Do("wait 5"));
		}
	}

	[Fact]
	public void ForceUpdateInVersionXmlOffersTheNewApp()
	{
		m_server.ForceUpdate = 1;
		using (HostRun host = new HostRun(this))
		{
			Assert.True(host.WaitShow("UI Root/MainPanel/obj_notify/obj_needUpdater", "[button OnOpenNewAppInBrw]", null));
			Assert.EndsWith("scene Update", host.Do("wait 5"));
		}
	}
}
