/// <summary>
/// Fight props that change the board.
/// </summary>
public enum EPropType
{
	DRAGONTEAR = 1,
	CROSSBOMB = 2,
	SAMECHESSBOMB = 3,
}
