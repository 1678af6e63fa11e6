/// <summary>
/// Currency of an upgrade: 0 coin, 1 diamond, as the strengthen requests take it.
/// </summary>
public enum ECurrenceType
{
	CURRENCE_COIN = 0,
	CURRENCE_DIAMOND = 1,
}
