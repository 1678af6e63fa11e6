/*
 * Static endpoint and credential settings for the account service, set once by the static
 * constructor before any member is first used.
 */
namespace Platform.Winner
{
	public class WinnerSetting
	{
		public static string REGISTERURLPATH;

		public static string LOGINANDLOGINOUTURL;

		public static string GAME_ID;

		public static string SECRET_KEY;

		/// <summary>
		/// Sent as clientIP in each request query.
		/// </summary>
		public static string CLIENT_IP;

		static WinnerSetting()
		{
			WinnerSetting.REGISTERURLPATH = "http://account-service.example:8080/GameMobile/authen/authen.asmx/";
			WinnerSetting.LOGINANDLOGINOUTURL = "http://account-service.example:8080/GameMobile/authen/authen.asmx/";
			WinnerSetting.GAME_ID = "YOUR_GAME_ID";
			WinnerSetting.SECRET_KEY = "YOUR_SECRET_KEY";
			WinnerSetting.CLIENT_IP = "203.0.113.10";
		}

		public WinnerSetting()
		{
		}
	}
}
