/// <summary>
/// One mail; accInfo is its attachment (read when isAttachment is 1).
/// </summary>
public class MailInfo
{
	public ushort mailId;
	public ushort mailType;			//EMailType
	public ushort mailContentId;	//MailConf id
	public string friendName = string.Empty;
	public byte isAttachment;
	public byte isRead;
	public MailAccInfo accInfo = new MailAccInfo();
}
