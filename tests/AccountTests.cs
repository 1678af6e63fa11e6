using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Game.Base;
using Platform;
using Platform.Winner;
using UnityEngine;
using Xunit;

/// <summary>
/// Winner account sign-in: SendAgent -> HttpSessionManager (WWW, through GAME_ADDRESS_MAP) -> the
/// account stand-in (StandIn.AccountService, here on a free loopback port) -> LoginDispatch -> Login.
/// Not run beside other classes: it sets GAME_ADDRESS_MAP for its own port.
/// </summary>
[CollectionDefinition("Account", DisableParallelization = true)]
public class AccountCollection
{
}

[Collection("Account")]
public class AccountTests
{
	static readonly object s_lock = new object();
	static int s_served;
	static string s_map;
	static Login s_login;

	public AccountTests()
	{
		lock (s_lock)
		{
			if (s_login == null)
			{
				Environment.SetEnvironmentVariable("ACCOUNT_STANDIN_FILE", Path.GetTempFileName());
				// Binding port 0 lets the OS pick a free port; the probe is stopped so
				// HttpListener can take that port.
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				HttpListener http = new HttpListener();
				http.Prefixes.Add("http://127.0.0.1:" + port + "/");
				http.Start();
				// A background thread, so it never keeps the test process alive. The count rises
				// only after Handle returns, which is what SendAndWait waits for.
				new Thread(() =>
				{
					while (true)
					{
						HttpListenerContext ctx = http.GetContext();
						StandIn.AccountService.Handle(ctx);
						Interlocked.Increment(ref s_served);
					}
				}) { IsBackground = true }.Start();
				// Sends requests for the service host to the loopback port.
				s_map = "account-service.example:8080=127.0.0.1:" + port;
			}
			if (s_login == null)
			{
				TestGame.Boot();
				TestGame.Load("Login");
				s_login = TestGame.Find("UI Root").GetComponent<Login>();
			}
			string map = Environment.GetEnvironmentVariable("GAME_ADDRESS_MAP");
			// Prepend only when our entry is not already first, so repeated constructors do not
			// grow the variable and other mappings are kept.
			if (map == null || !map.StartsWith(s_map))
			{
				Environment.SetEnvironmentVariable("GAME_ADDRESS_MAP", s_map + (string.IsNullOrEmpty(map) ? "" : "," + map));
			}
			// Rebound and cleared before every test, so a note from an earlier test cannot satisfy
			// or break this one.
			Login.s_instance = s_login;
			Login.s_noteMessage = null;
		}
	}

	/// <summary>Pumps the sessions as Login.Update does, until done() or 10 s.</summary>
	static void Pump(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done() && DateTime.Now < end)
		{
			Singleton<HttpSessionManager>.GetInstance().Update();
			Thread.Sleep(5);
		}
		// One last pump delivers whatever finished at the timeout.
		Singleton<HttpSessionManager>.GetInstance().Update();
	}

	/// <summary>Sends a request and pumps until the service has answered it (and a little after).</summary>
	static void SendAndWait(Action send)
	{
		// Read before sending, or a fast answer could be counted into "before" and the wait would
		// run the full 10 s.
		int before = s_served;
		send();
		Pump(() => s_served > before);
		// The service has answered, but the client may not have received it yet; 200 ms more
		// pumping lets the response handlers run.
		DateTime end = DateTime.Now.AddMilliseconds(200);
		Pump(() => DateTime.Now > end);
	}

	static string NewName()
	{
		// Unique names keep tests from colliding on accounts that earlier tests in the run
		// registered.
		return "p" + Guid.NewGuid().ToString("N").Substring(0, 10);
	}

	[Fact(DisplayName = "Register then log in: OnWinnerLogin sets s_openId uid@WINNER and PlayerPrefs OpenId")]
	public void RegisterThenLogin()
	{
		string name = NewName();
		SendAndWait(() => SendAgent.SendAccountRegistReq(name, "Secret1", "Secret1"));
		Assert.Null(Login.s_noteMessage);
		MainLogic.s_openId = null;
		// Upper-cased on purpose: login must match the registered name regardless of case.
		SendAndWait(() => SendAgent.SendAccountLoginReq(name.ToUpper(), "Secret1"));
		Assert.Null(Login.s_noteMessage);
		Assert.Matches("^[0-9]+@WINNER$", MainLogic.s_openId);
		Assert.Equal(MainLogic.s_openId, PlayerPrefs.GetString("OpenId"));
		Assert.Equal(0, MainLogic.s_pfId);
	}

	[Fact(DisplayName = "Log in with a wrong password: the error note shows the service's message")]
	public void WrongPasswordShowsError()
	{
		string name = NewName();
		SendAndWait(() => SendAgent.SendAccountRegistReq(name, "right", "right"));
		MainLogic.s_openId = null;
		SendAndWait(() => SendAgent.SendAccountLoginReq(name, "wrong"));
		Assert.Null(MainLogic.s_openId);
		Assert.Equal("Wrong account name or password", Login.s_noteMessage);
		GameObject note = s_login.m_loginSurfaceObj.transform.FindChild("obj_noteMessage").gameObject;
		Assert.True(note.activeSelf);
		Assert.Equal(Login.s_noteMessage, note.transform.FindChild("lbl_noteMessage").GetComponent<UILabel>().text);
	}

	[Fact(DisplayName = "Register a name that exists: the error note says so")]
	public void RegisterExistingNameShowsError()
	{
		string name = NewName();
		SendAndWait(() => SendAgent.SendAccountRegistReq(name, "pw", "pw"));
		Assert.Null(Login.s_noteMessage);
		SendAndWait(() => SendAgent.SendAccountRegistReq(name, "other", "other"));
		Assert.Equal("Account name already exists", Login.s_noteMessage);
	}

	[Fact(DisplayName = "Register with a confirmation that differs: refused with the service's message")]
	public void RegisterMismatchedConfirmationShowsError()
	{
		SendAndWait(() => SendAgent.SendAccountRegistReq(NewName(), "Secret1", "Secret2"));
		Assert.Equal("Password and confirmation differ", Login.s_noteMessage);
	}

	[Fact(DisplayName = "Sign in: Login.Update asks the login server again and loads no table a second time")]
	public void SignInAsksLoginServerAgain()
	{
		TestGame.Load("Login");
		Login.s_instance = TestGame.Find("UI Root").GetComponent<Login>();
		TestGame.Wait(6);
		string name = NewName();
		SendAndWait(() => SendAgent.SendAccountRegistReq(name, "pw", "pw"));
		// Only log lines written after this point are checked.
		int before = Log().Length;
		SendAndWait(() => SendAgent.SendAccountLoginReq(name, "pw"));
		TestGame.Wait(4);
		string after = Log().Substring(before);
		Assert.DoesNotContain("Exception in Login.Update", after);
		Assert.Contains("] connect ", after);
	}

	static string Log()
	{
		// FileShare.ReadWrite because the game keeps the log open for writing.
		using (StreamReader r = new StreamReader(new FileStream(Path.Combine(Application.persistentDataPath, "log.txt"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
		{
			return r.ReadToEnd();
		}
	}

	[Fact(DisplayName = "Log out: a wrong password keeps the sign-in; the right one makes the player a new guest")]
	public void LogoutMakesGuest()
	{
		string name = NewName();
		SendAndWait(() => SendAgent.SendAccountRegistReq(name, "Secret1", "Secret1"));
		SendAndWait(() => SendAgent.SendAccountLoginReq(name, "Secret1"));
		string signedIn = MainLogic.s_openId;
		SendAndWait(() => SendAgent.SendAccountLogoutReq(name, "wrong"));
		Assert.Equal(signedIn, MainLogic.s_openId);
		Assert.Equal("Wrong account name or password", Login.s_noteMessage);
		SendAndWait(() => SendAgent.SendAccountLogoutReq(name, "Secret1"));
		Assert.Matches("^[0-9a-f]{32}@GUEST$", MainLogic.s_openId);
		Assert.Equal(MainLogic.s_openId, PlayerPrefs.GetString("OpenId"));
	}
}
