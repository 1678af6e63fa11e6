/// <summary>
/// Attachment of a mail: itemType 1 hero, 2 skill, 3 and 4 stamina (EMailAttachmentType).
/// </summary>
public class MailAccInfo
{
	public byte itemType;
	public ushort itemId;
	public uint totalNum;
}
