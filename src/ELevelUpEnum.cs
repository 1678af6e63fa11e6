/// <summary>
/// A hero may be upgraded up to the cleared general stages plus ELVE_DEFINE.
/// </summary>
public enum ELevelUpEnum
{
	ELVE_DEFINE = 5,
}
