/// <summary>
/// Overlays that GlobalRef.SetActive shows.
/// </summary>
public enum ELoadingType
{
	LOADING_WAIT = 0,
	RECONNECT_ERR = 1,
	WAIT_MSG_TIMEOUT = 2,
	PAY_SUCCESS = 3,
	PAY_FAIL = 4,
	PAY_NOMONEY = 5,
	DOUBLELOGIN = 6,
}
