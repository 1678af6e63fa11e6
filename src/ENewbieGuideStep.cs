/// <summary>
/// Big and small steps of the newbie guide; the numbers are the steps (ConfigChess compares
/// the byte value of a small step with 1, 3, 5, 6 and 7).
/// </summary>
public enum ENewbieGuideStep : byte
{
	ZERO = 0,
	ONE = 1,
	TWO = 2,
	THREE = 3,
	FOUR = 4,
	FIVE = 5,
	SIX = 6,
	SEVEN = 7,
	EIGHT = 8,
	NINE = 9,
	TEN = 10,
	ELEVEN = 11,
	TWELVE = 12,
	THIRTEEN = 13,
	FOURTEEN = 14,
	FIFTEEN = 15,
	SIXTEEN = 16,
	SEVENTEEN = 17,
}
