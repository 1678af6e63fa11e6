/// <summary>
/// Kind of item; hero 1 and skill 2 as in a mail attachment.
/// </summary>
public enum EItemType
{
	HERO = 1,
	SKILL = 2,
	MONSTER = 3,
}
