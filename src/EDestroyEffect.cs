/// <summary>
/// Extra effect played when a gem is destroyed; NONE is the ChessData default.
/// </summary>
public enum EDestroyEffect
{
	NONE = 0,
	EXPLODE21 = 1,
	EXPLODE24 = 2,
	RANDOM6DESTROY = 3,
	EXTRASCORE3 = 4,
}
