/// <summary>
/// One resource in the update lists: MD5 and size of the file, type EServerConfigType.
/// </summary>
public class VerInfo
{
	public string name = string.Empty;
	public string Md5Code = string.Empty;
	public long fileSize;
	public string ver = string.Empty;
	public string path = string.Empty;
	public ushort type;
}
