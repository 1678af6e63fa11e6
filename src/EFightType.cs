/// <summary>
/// Fight types, compared with the byte RoleInfo.m_currentFightType: 1 instance, 2 endless,
/// 3 king and arena.
/// </summary>
public class EFightType
{
	public const byte NormalInstance = 1;
}
