/// <summary>
/// Frozen state of a gem; ChessData.Frozen 0 means not frozen.
/// </summary>
public enum EFrozen
{
	NOTFROZEN = 0,
}
