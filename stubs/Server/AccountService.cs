// Stand-in for the account sign-in service (WinnerSetting's authen.asmx): GET <base>/register,
// /login and /logout with the query the game's Account*PacketReq classes build. It keeps the
// accounts in a small file (env ACCOUNT_STANDIN_FILE, else accounts.txt beside the program; one
// "name|password md5|uid" a line), checks gid, chksum and password, and answers the XML the
// Account*PktAckFactory classes read: ret_code (RETCODE), acc_uid (logout: acc_name) and message, in
// the root's namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace StandIn
{
	public static class AccountService
	{
		const string GameId = "YOUR_GAME_ID";      // WinnerSetting.GAME_ID
		const string SecretKey = "YOUR_SECRET_KEY"; // WinnerSetting.SECRET_KEY, shared with the game
		const int Success = 101, AlreadyExist = 201, PwdNotMatch = 202, GameIdInvalid = 203,
			InvalidSymbol = 204, InvalidParameter = 301;

		static readonly object s_lock = new object();
		static Dictionary<string, string[]> s_accounts; // name -> { password md5, uid }

		static string FilePath
		{
			get
			{
				return Environment.GetEnvironmentVariable("ACCOUNT_STANDIN_FILE")
					?? Path.Combine(AppContext.BaseDirectory, "accounts.txt");
			}
		}

		public static void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			string action = path.Substring(path.LastIndexOf('/') + 1);
			var q = ctx.Request.QueryString;
			string[] reply;
			lock (s_lock)
			{
				Load();
				if (action == "register") reply = Register(q["acc_name"], q["password"], q["confirmpassword"], q["gid"], q["chksum"]);
				else if (action == "login") reply = Login(q["acc_name"], q["password"], q["gid"], q["chksum"]);
				else if (action == "logout") reply = Logout(q["acc_name"], q["gid"], q["chksum"]);
				else reply = null;
			}
			if (reply == null)
			{
				ctx.Response.StatusCode = 404;
				ctx.Response.Close();
				return;
			}
			string field = action == "logout" ? "acc_name" : "acc_uid";
			string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<AccountResult xmlns=\"http://tempuri.org/\">"
				+ "<ret_code>" + reply[0] + "</ret_code><" + field + ">" + reply[1] + "</" + field + "><message>"
				+ System.Security.SecurityElement.Escape(reply[2]) + "</message></AccountResult>";
			byte[] body = Encoding.UTF8.GetBytes(xml);
			ctx.Response.ContentType = "text/xml; charset=utf-8";
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		static string[] Register(string name, string pwd, string confirm, string gid, string chksum)
		{
			if (name == null || pwd == null || confirm == null || chksum == null) return Error(InvalidParameter, "Missing parameter");
			if (gid != GameId) return Error(GameIdInvalid, "Invalid game id");
			name = name.ToLowerInvariant();
			if (chksum.ToLowerInvariant() != Md5(name + pwd + confirm + gid + SecretKey)) return Error(InvalidParameter, "Bad checksum");
			if (pwd != confirm) return Error(PwdNotMatch, "Password and confirmation differ");
			if (name.Length == 0 || !IsPlainName(name)) return Error(InvalidSymbol, "Account name may hold only letters, digits and _");
			if (s_accounts.ContainsKey(name)) return Error(AlreadyExist, "Account name already exists");
			string uid = (10001 + s_accounts.Count).ToString();
			s_accounts[name] = new[] { pwd, uid };
			File.AppendAllText(FilePath, name + "|" + pwd + "|" + uid + "\n");
			return new[] { Success.ToString(), uid, "Registered" };
		}

		static string[] Login(string name, string pwd, string gid, string chksum)
		{
			if (name == null || pwd == null || chksum == null) return Error(InvalidParameter, "Missing parameter");
			if (gid != GameId) return Error(GameIdInvalid, "Invalid game id");
			name = name.ToLowerInvariant();
			if (chksum.ToLowerInvariant() != Md5(name + pwd + gid + SecretKey)) return Error(InvalidParameter, "Bad checksum");
			string[] acc;
			if (!s_accounts.TryGetValue(name, out acc) || acc[0] != pwd) return Error(InvalidParameter, "Wrong account name or password");
			return new[] { Success.ToString(), acc[1], "Logged in" };
		}

		// The logout's checksum is md5(name as sent + MD5 of the lower-case password in capitals + gid + key).
		static string[] Logout(string name, string gid, string chksum)
		{
			if (name == null || chksum == null) return Error(InvalidParameter, "Missing parameter");
			if (gid != GameId) return Error(GameIdInvalid, "Invalid game id");
			string[] acc;
			if (!s_accounts.TryGetValue(name.ToLowerInvariant(), out acc) || chksum.ToLowerInvariant() != Md5(name + acc[0].ToUpperInvariant() + gid + SecretKey))
				return Error(InvalidParameter, "Wrong account name or password");
			return new[] { Success.ToString(), name, "Logged out" };
		}

		static string[] Error(int code, string message)
		{
			return new[] { code.ToString(), "", message };
		}

		static bool IsPlainName(string name)
		{
			foreach (char c in name)
				if (!(c >= 'a' && c <= 'z' || c >= '0' && c <= '9' || c == '_')) return false;
			return true;
		}

		static void Load()
		{
			if (s_accounts != null) return;
			s_accounts = new Dictionary<string, string[]>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] f = line.Split('|');
				if (f.Length == 3) s_accounts[f[0]] = new[] { f[1], f[2] };
			}
		}

		static string Md5(string s)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
		}
	}
}
