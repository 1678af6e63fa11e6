/// <summary>
/// Progress of one achievement.
/// </summary>
public class AchieveInfo
{
	public ushort achieveid;
	public uint achieveidCount;
}
