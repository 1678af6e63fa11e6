/// <summary>
/// One arena opponent; persend is the win rate in percent.
/// </summary>
public class AthleticInfo
{
	public ulong charID;
	public string name = string.Empty;
	public ushort headIcon;
	public uint score;
	public int persend;
	public uint maxInstanceNum;
}
