/// <summary>
/// One saved stage result (BSM_instance0).
/// </summary>
public class InstanceInfo
{
	public ushort levelId;
	public byte isSuccFlag;
	public byte isFirst3Star;
	public uint totalScore;
}
