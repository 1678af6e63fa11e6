using System;

/// <summary>
/// Skill config, one per Skill element of SkillConf.xml (SkillConfigManager.LoadSkillConf).
/// </summary>
public class SkillConf
{
	public ushort id;
	public byte skillType;
	public float skillProbability;
	/// <summary>
	/// Whether values is a percentage (1) or a plain value (0).
	/// </summary>
	public byte preAndValue;
	/// <summary>
	/// The skill's value at level 1.
	/// </summary>
	public float values;
	/// <summary>
	/// Bit mask of the chess types the skill acts on.
	/// </summary>
	public int chessType;
	public byte maxLevel;
	/// <summary>
	/// What values grows by per level.
	/// </summary>
	public float increaseLv;
	public byte formulaType;
	/// <summary>
	/// Coin cost of an upgrade, indexed by level - 1.
	/// </summary>
	public float[] syntheticCost;
	public string atlasName;
	public ushort iconName;
	public string skillDesc;
	public string effectFlag;
	public string effectRelease;
	public ushort[] unlockType;
	public uint[] unlockCondition;
	public ushort[] successRateGold;
	/// <summary>
	/// Diamond cost of an upgrade, indexed by level - 1.
	/// </summary>
	public float[] diamondBaseLine;
	public byte[] effectChess;
	public byte effectChessNum;
}
