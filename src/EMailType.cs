/// <summary>
/// Kind of a player mail (MailInfo.mailType).
/// </summary>
public enum EMailType
{
	FRIEND_ADD = 1,
	FRIEND_SENDSTAMINA = 2,
}
