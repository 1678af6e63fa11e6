/*
 * Builds the login request query from the account name, an MD5 of the lowercased password, the
 * game id, the client ip and a checksum. The checksum is an MD5 over the lowercased name, that
 * password hash, the game id and the secret key, concatenated in that order.
 */
using Game.Network;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Platform.Winner.Http.Req
{
	public class AccountLoginPacketReq : HTTPPacketBase
	{
		public string m_strAccName;

		public string m_strPassword;

		public string m_clientIP;

		public AccountLoginPacketReq()
		{
			base.m_strAction = "login";
		}

		public override string GetAction()
		{
			return this.m_strAction;
		}

		public override string GetRequire()
		{
			// Both the password field and the checksum read m_strPassword, so it must be set
			// before this call or ToLower throws.
			return string.Concat(new string[] { "?acc_name=", this.m_strAccName, "&password=", AccountLoginPacketReq.toMD5String(this.m_strPassword.ToLower()), "&gid=", WinnerSetting.GAME_ID, "&clientIP=", WinnerSetting.CLIENT_IP, "&chksum=", this.CreateCheckSum() });
		}

		public string CreateCheckSum()
		{
			string mStrPassword = this.m_strPassword.ToLower();
			MD5 mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] numArray = Encoding.UTF8.GetBytes(mStrPassword);
			byte[] numArray1 = mD5CryptoServiceProvider.ComputeHash(numArray);
			string str = BitConverter.ToString(numArray1).Replace("-", string.Empty);
			return AccountLoginPacketReq.CheckSum(this.m_strAccName.ToLower(), str.ToLower(), WinnerSetting.GAME_ID, WinnerSetting.SECRET_KEY);
		}

		/// <summary>
		/// Returns 32 lowercase hex digits. For bytes 0x0A, 0xFF, BitConverter gives "0A-FF", the
		/// dashes are dropped and the letters lowercased to "0aff". The registration packet reuses
		/// it.
		/// </summary>
		public static string toMD5String(string param)
		{
			MD5 mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] numArray = Encoding.UTF8.GetBytes(param);
			byte[] numArray1 = mD5CryptoServiceProvider.ComputeHash(numArray);
			string hex = BitConverter.ToString(numArray1).Replace("-", string.Empty);
			return hex.ToLower();
		}

		/// <summary>
		/// Hashes acc, pwd, grid and secretkey joined in that order with no separator and returns
		/// lowercase hex. Changing the order changes every checksum.
		/// </summary>
		public static string CheckSum(string acc, string pwd, string grid, string secretkey)
		{
			string str = string.Concat(new string[] { acc, pwd, grid, secretkey });
			MD5 mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] numArray = Encoding.UTF8.GetBytes(str);
			byte[] numArray1 = mD5CryptoServiceProvider.ComputeHash(numArray);
			string hex = BitConverter.ToString(numArray1).Replace("-", string.Empty);
			return hex.ToLower();
		}
	}
}
