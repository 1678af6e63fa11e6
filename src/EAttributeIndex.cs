/// <summary>
/// Index of an element value: the order in which GetHeroCurrentAtrribute returns them.
/// </summary>
public enum EAttributeIndex
{
	INDEX_WIND = 0,
	INDEX_EARTH = 1,
	INDEX_WATER = 2,
	INDEX_FIRE = 3,
}
