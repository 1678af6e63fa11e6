/// <summary>
/// Screens reported through GlobalRef.DoUILogReq.
/// </summary>
public enum EUILog
{
	UILOG_MAIN = 0,
	UILOG_INSTANCE = 1,
	UILOG_FIGHT = 2,
	UILOG_ACTIVITY = 3,
	UILOG_HERO_LIST = 4,
	UILOG_CREATEROLE = 5,
}
