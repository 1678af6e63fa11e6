/// <summary>
/// The king (best score) of one stage.
/// </summary>
public class KingInfo
{
	public string name = string.Empty;
	public ushort level;		//stage id
	public ushort heroId;
	public uint socre;
}
