/*
 * Builds the registration query from the lowercased name, MD5 hashes of the lowercased password
 * and confirmation, the game id, the client ip and a checksum. Hashing reuses
 * AccountLoginPacketReq.toMD5String.
 */
using Game.Network;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Platform.Winner.Http.Req
{
	public class AccountRegistPacketReq : HTTPPacketBase
	{
		public string m_strAccName;

		public string m_strPassword;

		public string m_confirmPwd;

		public string m_clientIP;

		public AccountRegistPacketReq()
		{
			base.m_strAction = "register";
		}

		public override string GetAction()
		{
			return this.m_strAction;
		}

		public override string GetRequire()
		{
			// Both password fields are lowercased before hashing, so "Secret" and "secret" give
			// the same hash.
			return string.Concat(new string[] { "?acc_name=", this.m_strAccName.ToLower(), "&password=", AccountLoginPacketReq.toMD5String(this.m_strPassword.ToLower()), "&confirmpassword=", AccountLoginPacketReq.toMD5String(this.m_confirmPwd.ToLower()), "&gid=", WinnerSetting.GAME_ID, "&clientIP=", WinnerSetting.CLIENT_IP, "&chksum=", this.CreateCheckSum() });
		}

		public string CreateCheckSum()
		{
			string mStrPassword = this.m_strPassword.ToLower();
			MD5 mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] numArray = Encoding.UTF8.GetBytes(mStrPassword);
			byte[] numArray1 = mD5CryptoServiceProvider.ComputeHash(numArray);
			string str = BitConverter.ToString(numArray1).Replace("-", string.Empty);
			// The checksum input puts the confirmation hash after the password hash: lowercased
			// name, password hash, confirmation hash, then game id and secret key as configured.
			return AccountRegistPacketReq.CheckSum(this.m_strAccName.ToLower(), str.ToLower(), AccountLoginPacketReq.toMD5String(this.m_confirmPwd.ToLower()), WinnerSetting.GAME_ID, WinnerSetting.SECRET_KEY);
		}

		/// <summary>
		/// Same join-and-hash as the login checksum, with one more part. It returns 32 lowercase
		/// hex digits.
		/// </summary>
		public static string CheckSum(string acc, string pwd, string confirmPwd, string grid, string secretkey)
		{
			string str = string.Concat(new string[] { acc, pwd, confirmPwd, grid, secretkey });
			MD5 mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] numArray = Encoding.UTF8.GetBytes(str);
			byte[] numArray1 = mD5CryptoServiceProvider.ComputeHash(numArray);
			string hex = BitConverter.ToString(numArray1).Replace("-", string.Empty);
			return hex.ToLower();
		}
	}
}
