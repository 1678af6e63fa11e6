/// <summary>
/// Hero unlock conditions: the numbers of HeroConf.unLockType in HeroConf.xml.
/// </summary>
public enum UnLockType
{
	UNLOCK_ENERGY = 1,
	UNLOCK_COIN = 2,
	UNLOCK_DIAMOND = 3,
	UNLOCK_LAST_HEROID = 4,
	UNLOCK_LAST_HERO_LEVEL = 5,
	UNLOCK_DIFFICULT_LEVEL = 6,
	UNLOCK_FIRST_PAYMENT = 7,
}
