/// <summary>
/// One row of the king rank.
/// </summary>
public class KingRankInfo
{
	public string name = string.Empty;
	public ushort levelCount;
	public ushort heroId;
	public uint source;
	public ulong charId;
}
