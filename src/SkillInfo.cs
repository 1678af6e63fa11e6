/// <summary>
/// One owned skill of a hero; skillValue is its attack at this level (GetSkillCurrentAttack).
/// </summary>
public struct SkillInfo
{
	public ushort heroId;
	public ushort skillId;
	public ushort level;
	public float skillValue;
}
