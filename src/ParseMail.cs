/*
 * Turns mail-related server replies into entries in the two mail lists on GlobalRef.s_ri and
 * changes to the role record, then raises flags that the screens poll. Parse branches on the
 * sub-command. List and new-mail replies decode records through ReadMail, which moves a shared
 * index forward, and sort each record with AddMail. Read, accept and delete replies change every
 * entry with a matching mail id in both lists. The demand reply updates the friend value-rank
 * list. Before checking ret, these replies hide the wait overlay and stop the timeout coroutine.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Parses mail replies. Byte 0 is the sub-command and the payload starts at offset 4. Friend mail
/// (EMailType.FRIEND_ADD and FRIEND_SENDSTAMINA) goes to m_MailList, every other type to
/// m_systemMailInfoList. MailRec = {u16 mailId, u16 mailType, u16 mailContentId, str16 friendName,
/// u8 isAttachment, u8 isRead, u8 itemType, u16 itemId, u32 totalNum}.
/// </summary>
public class ParseMail
{
	public const byte SUBCMD_LIST = 1;				//ret, u16 n, n × MailRec
	public const byte SUBCMD_NEWMAIL = 2;			//one MailRec, no ret
	public const byte SUBCMD_READ = 3;				//ret, u16 mailId
	public const byte SUBCMD_ACCEPT = 4;			//ret, u16 mailId
	public const byte SUBCMD_DELETE = 5;			//ret, u16 mailId
	public const byte SUBCMD_DEMAND_STAMINA = 6;	//ret, u64 charId

	/// <summary>
	/// Set to true after a successful accept. Nothing in this class sets it back to false.
	/// </summary>
	public static bool s_acceptAttachment = false;
	public static bool s_staminaDemandUpdate = false;

	public static bool Parse(byte[] cmd_)
	{
		byte tagMessageType = cmd_[0];
		switch (tagMessageType)
		{
		case SUBCMD_LIST:
			{
				// The ret byte sits at offset 4 and the u16 count follows at offset 5.
				int index = 4;
				byte ret = cmd_[index++];
				if (ret == 0)
				{
					// The lists are cleared only on success, so a failed list reply leaves the old
					// mail in place.
					GlobalRef.s_ri.m_MailList.Clear();
					GlobalRef.s_ri.m_systemMailInfoList.Clear();
					ushort count = BitConverter.ToUInt16(cmd_, index);
					index += 2;
					for (ushort i = 0; i < count; i++)
					{
						AddMail(ReadMail(cmd_, ref index));
					}
					ParseFriend.s_messageListUpdate = true;
				}
				break;
			}
		case SUBCMD_NEWMAIL:
			{
				int index = 4;
				AddMail(ReadMail(cmd_, ref index));
				ParseFriend.s_messageListUpdate = true;
				break;
			}
		case SUBCMD_READ:
		case SUBCMD_ACCEPT:
		case SUBCMD_DELETE:
			{
				int index = 4;
				byte ret = cmd_[index++];
				ushort mailId = BitConverter.ToUInt16(cmd_, index);
				index += 2;
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
				if (ret != 0)
				{
					MainLogic.NetErrCode(tagMessageType, ret);
					break;
				}
				foreach (List<MailInfo> list in new List<MailInfo>[] { GlobalRef.s_ri.m_MailList, GlobalRef.s_ri.m_systemMailInfoList })
				{
					// The loop walks backward so that RemoveAt does not shift entries it has not
					// visited yet. The later checks test the tag first, so a deleted slot is never
					// read again.
					for (int i = list.Count - 1; i >= 0; i--)
					{
						if (list[i].mailId != mailId)
						{
							continue;
						}
						if (tagMessageType == SUBCMD_DELETE)
						{
							list.RemoveAt(i);
						}
						else
						{
							list[i].isRead = 1;
						}
						// A taken stamina attachment goes to the player's save.
						if (tagMessageType == SUBCMD_ACCEPT && list[i].isAttachment == 1 && list[i].accInfo.itemType == (byte)EMailAttachmentType.STAMINA)
						{
							// For example, stamina 30 plus an attachment with totalNum 5 gives 35.
							GlobalRef.s_ri.m_myBase.stamina += (ushort)list[i].accInfo.totalNum;
							SQLiteDBHelper.Instance().SaveCharInfo();
						}
						// The attachment flag is cleared only after the stamina check, so that
						// check sees the flag as received.
						if (tagMessageType == SUBCMD_ACCEPT)
						{
							list[i].isAttachment = 0;
						}
					}
				}
				if (tagMessageType == SUBCMD_ACCEPT)
				{
					s_acceptAttachment = true;
				}
				ParseFriend.s_messageListUpdate = true;
				break;
			}
		case SUBCMD_DEMAND_STAMINA:
			{
				int index = 4;
				byte ret = cmd_[index++];
				// The charId is a u64 starting at offset 5.
				ulong charId = BitConverter.ToUInt64(cmd_, index);
				index += 8;
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
				if (ret == 0)
				{
					// Every rank entry with this charId is reset, not just the first one.
					foreach (FriendRankInfo info in GlobalRef.s_ri.m_friendValueRankList)
					{
						if (info.charId == charId)
						{
							info.isDemand = 0;
						}
					}
					GlobalRef.s_ri.m_myBase.demandNum++;
					s_staminaDemandUpdate = true;
				}
				else
				{
					MainLogic.NetErrCode(tagMessageType, ret);
				}
				break;
			}
		default:
			break;
		}
		// Returns true for every sub-command, including unknown ones.
		return true;
	}

	private static MailInfo ReadMail(byte[] cmd_, ref int index)
	{
		MailInfo mail = new MailInfo();
		mail.mailId = BitConverter.ToUInt16(cmd_, index);
		index += 2;
		mail.mailType = BitConverter.ToUInt16(cmd_, index);
		index += 2;
		mail.mailContentId = BitConverter.ToUInt16(cmd_, index);
		index += 2;
		// The friend name is a UTF-8 string prefixed by its u16 byte length, and a length of zero
		// gives an empty name. For example, a record starting at index 4 with a 3-byte name leaves
		// index at 24: 17 fixed bytes plus the 3 name bytes.
		ushort len = BitConverter.ToUInt16(cmd_, index);
		index += 2;
		mail.friendName = len > 0 ? Encoding.UTF8.GetString(cmd_, index, len) : string.Empty;
		index += len;
		mail.isAttachment = cmd_[index++];
		mail.isRead = cmd_[index++];
		mail.accInfo.itemType = cmd_[index++];
		mail.accInfo.itemId = BitConverter.ToUInt16(cmd_, index);
		index += 2;
		mail.accInfo.totalNum = BitConverter.ToUInt32(cmd_, index);
		index += 4;
		return mail;
	}

	private static void AddMail(MailInfo mail_)
	{
		// Only these two mail types go to the friend list.
		if (mail_.mailType == (ushort)EMailType.FRIEND_ADD || mail_.mailType == (ushort)EMailType.FRIEND_SENDSTAMINA)
		{
			GlobalRef.s_ri.m_MailList.Add(mail_);
		}
		else
		{
			GlobalRef.s_ri.m_systemMailInfoList.Add(mail_);
		}
	}
}
