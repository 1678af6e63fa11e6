/// <summary>
/// Activity states (ClientActivityInfo.flag): 0 not yet claimable, 1 award ready, 2 claimed,
/// 3 no award, 4 no entry from the server.
/// </summary>
public enum STATUS_FLAG
{
	ACT_ALREADY_AWARD = 1,
	ACT_HAVE_NO_AWARD = 3,
	ACT_NO_THIS_ACT = 4,
}
