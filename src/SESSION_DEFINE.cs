/// <summary>
/// Ids of the account-service sessions that SendAgent sends through HttpSessionManager.
/// </summary>
public class SESSION_DEFINE
{
	public const int LOGIN_SESSION = 1;
	public const int LOGOUT_SESSION = 2;
	public const int REGISTER_SESSION = 3;
}
