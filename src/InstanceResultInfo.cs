/// <summary>
/// Result of a stage challenge (RoleInfo.m_instanceResult): ret 0 is a win, with the gold won.
/// </summary>
public class InstanceResultInfo
{
	public byte ret;
	public ushort extraGold;
	public uint gold;
}
