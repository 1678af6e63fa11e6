/// <summary>
/// Skill unlock conditions: the numbers of SkillConf.unlockType in SkillConf.xml.
/// </summary>
public enum EUnlockType
{
	UNLOCK_STAMINA = 1,
	UNLOCK_COIN = 2,
	UNLOCK_DIAMOND = 3,
	UNLOCK_CARD_ID = 4,
	UNLOCK_CARD_LEVEL = 5,
	UNLOCK_BREAK_THROUGH_MONSTER_ID = 6,
}
