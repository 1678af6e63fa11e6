/// <summary>
/// Directions the ice spreads in, as a bit mask (1 << direction); None marks a gem not frozen.
/// </summary>
public enum EFrozenSpreadDirection
{
	None = 0,
}
