/// <summary>
/// Special gems; NONE (0) is the "not special" test of the board.
/// </summary>
public enum ESpecialChess
{
	NONE = 0,
	BOMB = 1,
	CROSSBOMB = 2,
	COL1BOMB = 3,
	COL24BOMB = 4,
	ROW1BOMB = 5,
	ROW24BOMB = 6,
	SPECIALBOMB = 7,
	TYPEBOMB = 8,
	RANDOM8BOMB = 9,
	RANDOM6DESTROYBOMB = 10,
	DESTROYROWBOMB = 11,
	DESTROYCOLBOMB = 12,
	SAMETYPECHANGEBOMB = 13,
	SAMETYPECHANGE6BOMB = 14,
	CREATECOMMON = 15,
	XBOMB = 16,
	LBOMB = 17,
}
