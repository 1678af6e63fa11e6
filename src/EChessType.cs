/// <summary>
/// Gem colours. A board fill is (EChessType)(weight index + 1) over the weights Yellow, Green,
/// Blue, Red, Purple, Coin, RedSkull, GraySkull, Common, and 0 means no gem.
/// </summary>
public enum EChessType
{
	CHESS_NONE = 0,
	CHESS_YELLOW = 1,
	CHESS_GREEN = 2,
	CHESS_BLUE = 3,
	CHESS_RED = 4,
	CHESS_PURPLE = 5,
	CHESS_COIN = 6,
	CHESS_REDSKULL = 7,
	CHESS_GRAYSKULL = 8,
	CHESS_COMMON = 9,
	CHESS_SUPERCOMMON = 10,
}
