/// <summary>
/// Kind of a mail attachment (accInfo.itemType): 1 hero and 2 skill, 3 and 4 stamina.
/// </summary>
public enum EMailAttachmentType
{
	STAMINA = 3,
	REQUEST_STAMINA = 4,
}
