using System;
using System.Collections.Generic;

/// <summary>
/// Hero card config, one per Card element of HeroConf.xml (HeroConfigManager.LoadHeroConf).
/// </summary>
public class HeroConf
{
	public ushort id;
	public byte initLevel;
	public byte maxLevel;
	/// <summary>
	/// Base wind, earth, water and fire attack at level 1, always four values.
	/// </summary>
	public ushort[] attack;
	/// <summary>
	/// Per-level growth of each of the four attacks.
	/// </summary>
	public float[] attackCoefficient;
	/// <summary>
	/// Coin cost of an upgrade, indexed by level - 1.
	/// </summary>
	public float[] baseSyntheticCostGold;
	public ushort[] allSkillId;
	public ushort[] unLockType;
	public uint[] unLockCondition;
	/// <summary>
	/// Diamond cost of an upgrade, indexed by level - 1.
	/// </summary>
	public float[] diamondBaseLine;
	public List<ushort> successRateGold;
	public ushort iconName;
}
