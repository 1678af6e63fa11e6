/// <summary>
/// One owned hero: level, element values and the skill id and level of each skill slot. A value
/// type: GetHeroInfoById hands out a copy that callers write back by id.
/// </summary>
public struct HeroInfo
{
	public ushort heroId;
	public ushort level;
	public ushort eWind;
	public ushort eEarth;
	public ushort eWater;
	public ushort eFire;
	public ushort[] generalSkills;		//skill id of each slot
	public ushort[] generalSkillsLv;	//skill level of each slot

	public HeroInfo() : this(0)
	{
	}

	public HeroInfo(int skillSlotNum)
	{
		heroId = 0;
		level = 0;
		eWind = 0;
		eEarth = 0;
		eWater = 0;
		eFire = 0;
		generalSkills = new ushort[skillSlotNum];
		generalSkillsLv = new ushort[skillSlotNum];
	}
}
