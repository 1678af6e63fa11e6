using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Builds one request. Each FormatCmd_* writes a message (byte 0 the sub-command, bytes 1-3
/// unused, payload from byte 4, numbers as BitConverter writes them, strings as a 2-byte UTF-8
/// length and the bytes) after its category; ToBytes puts the 2-byte length of what follows in
/// front, which is the frame MainLogic sends and receives.
/// Request sub-commands are the sub-commands of the replies they ask for.
/// </summary>
public class ByteBuffer
{
	// Categories: the byte after the length, naming the Parse class of the reply.
	public const byte CATEGORY_LOGON = 1;
	public const byte CATEGORY_HERO = 2;
	public const byte CATEGORY_SKILL = 3;
	public const byte CATEGORY_INSTANCE = 4;
	public const byte CATEGORY_SHOP = 5;
	public const byte CATEGORY_FRIEND = 6;
	public const byte CATEGORY_MAIL = 7;
	public const byte CATEGORY_TASK = 8;
	public const byte CATEGORY_KING = 9;
	public const byte CATEGORY_ATHLETIC = 10;

	// Sub-commands of the requests that have no reply of their own.
	public const byte SUBCMD_QUERY_AFTER_ATHLETIC = 3;
	public const byte SUBCMD_PRESENT_STAMINA = 7;

	private List<byte> m_buf = new List<byte>();

	public ByteBuffer()
	{
	}

	private void Begin(byte category_, byte subCmd_)
	{
		m_buf.Clear();
		m_buf.Add(category_);
		m_buf.Add(subCmd_);
		m_buf.Add(0);
		m_buf.Add(0);
		m_buf.Add(0);
	}

	public void WriteByte(byte v_) { m_buf.Add(v_); }
	public void WriteUInt16(ushort v_) { m_buf.AddRange(BitConverter.GetBytes(v_)); }
	public void WriteUInt32(uint v_) { m_buf.AddRange(BitConverter.GetBytes(v_)); }
	public void WriteUInt64(ulong v_) { m_buf.AddRange(BitConverter.GetBytes(v_)); }
	public void WriteString(string v_)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(v_ == null ? string.Empty : v_);
		WriteUInt16((ushort)bytes.Length);
		m_buf.AddRange(bytes);
	}

	/// <summary>
	/// The frame: 2-byte length of what follows, the category, then the message.
	/// </summary>
	public byte[] ToBytes()
	{
		byte[] ret = new byte[m_buf.Count + 2];
		BitConverter.GetBytes((ushort)m_buf.Count).CopyTo(ret, 0);
		m_buf.CopyTo(ret, 2);
		return ret;
	}

	//登录服务器: 区服列表
	public void FormatCmd_ReqLoginLobby(string openId_, byte pfId_)
	{
		Begin(CATEGORY_LOGON, ParseLogon.SUBCMD_LOGIN_LOBBY);
		WriteString(openId_);
		WriteByte(pfId_);
	}

	//网关登录
	public void FormatCmd_ReqLogonGateway(string openId_, byte pfId_)
	{
		Begin(CATEGORY_LOGON, ParseLogon.SUBCMD_GATEWAY_LOGON);
		WriteString(openId_);
		WriteByte(pfId_);
	}

	public void FormatCmd_ReqTurnOnOffStamina(byte operatorType_)
	{
		Begin(CATEGORY_LOGON, ParseLogon.SUBCMD_STAMINA_SWITCH);
		WriteByte(operatorType_);
	}

	public void FormatCmd_ReqSoliderEvolution(byte type_, ushort id_)
	{
		Begin(CATEGORY_HERO, 5);
		WriteByte(type_);
		WriteUInt16(id_);
	}

	public void FormatCmd_ReqSaleSkill(List<ulong> skills_)
	{
		Begin(CATEGORY_SKILL, 6);
		WriteUInt16((ushort)skills_.Count);
		foreach (ulong id in skills_)
		{
			WriteUInt64(id);
		}
	}

	public void FormatCmd_ReqChallengeInstance(ushort instanceId_, List<ushort> reward_)
	{
		Begin(CATEGORY_INSTANCE, 2);
		WriteUInt16(instanceId_);
		WriteUInt16((ushort)reward_.Count);
		foreach (ushort id in reward_)
		{
			WriteUInt16(id);
		}
	}

	public void FormatCmd_ReqExtractCard(byte type_)
	{
		Begin(CATEGORY_SHOP, 3);
		WriteByte(type_);
	}

	public void FormatCmd_ReqExtractSkill(byte type_)
	{
		Begin(CATEGORY_SHOP, 5);
		WriteByte(type_);
	}

	public void FormatCmd_ReqFriendList(string[] platformIds_)
	{
		Begin(CATEGORY_FRIEND, (byte)DATA.friends.SUBCMD_GET_INGAME_FRINEDS_INFO);
		WriteUInt16((ushort)platformIds_.Length);
		foreach (string id in platformIds_)
		{
			WriteString(id);
		}
	}

	//进入游戏: 角色信息(名字, 当前英雄, 英雄等级, 总分), 回好友列表, 申请列表, 排行, 邮件
	public void FormatCmd_ReqMyFriendList(string name_, ushort heroId_, ushort level_, uint value_)
	{
		Begin(CATEGORY_FRIEND, (byte)DATA.friends.SUBCMD_LIST);
		WriteString(name_);
		WriteUInt16(heroId_);
		WriteUInt16(level_);
		WriteUInt32(value_);
	}

	public void FormatCmd_ReqApplyFriend()
	{
		Begin(CATEGORY_FRIEND, (byte)DATA.friends.SUBCMD_APPLYLIST);
	}

	public void FormatCmd_ReqMoreFriend()
	{
		Begin(CATEGORY_FRIEND, (byte)DATA.friends.SUBCMD_REFRESHINFO);
	}

	public void FormatCmd_ReqAddFriend(ulong roleId_)
	{
		Begin(CATEGORY_FRIEND, (byte)DATA.friends.SUBCMD_RESPONSEAPPLY);
		WriteUInt64(roleId_);
	}

	public void FormatCmd_ReqDeleteFriend(ulong roleId_)
	{
		Begin(CATEGORY_FRIEND, (byte)DATA.friends.SUBCMD_DELETEFRIEND);
		WriteUInt64(roleId_);
	}

	//op: 0 拒绝, 1 同意, 2 忽略
	public void FormatCmd_ReqOpApplyFriend(ulong roleId_, byte op_)
	{
		Begin(CATEGORY_FRIEND, (byte)DATA.friends.SUBCMD_DISPOSEAPPLY);
		WriteUInt64(roleId_);
		WriteByte(op_);
	}

	public void FormatCmd_ReqSearchFriend(ulong roleId_)
	{
		Begin(CATEGORY_FRIEND, (byte)DATA.friends.SUBCMD_SEARCHFRIEND);
		WriteUInt64(roleId_);
	}

	public void FormatCmd_ReadOneMail(ushort mailId_)
	{
		Begin(CATEGORY_MAIL, ParseMail.SUBCMD_READ);
		WriteUInt16(mailId_);
	}

	public void FormatCmd_AcceptOneMail(ushort mailId_)
	{
		Begin(CATEGORY_MAIL, ParseMail.SUBCMD_ACCEPT);
		WriteUInt16(mailId_);
	}

	public void FormatCmd_DeleteOneMail(ushort mailId_)
	{
		Begin(CATEGORY_MAIL, ParseMail.SUBCMD_DELETE);
		WriteUInt16(mailId_);
	}

	public void FormatCmd_DemandStamina(ulong charId_)
	{
		Begin(CATEGORY_MAIL, ParseMail.SUBCMD_DEMAND_STAMINA);
		WriteUInt64(charId_);
	}

	public void FormatCmd_PresentStamina(ulong charId_)
	{
		Begin(CATEGORY_MAIL, SUBCMD_PRESENT_STAMINA);
		WriteUInt64(charId_);
	}

	public void FormatCmd_CommitActivity(uint activityId_)
	{
		Begin(CATEGORY_TASK, (byte)ECL_COMMIT_TASK.T2C_ACTIVITY_READ_RET);
		WriteUInt32(activityId_);
	}

	public void FormatCmd_CommitTask(uint taskId_)
	{
		Begin(CATEGORY_TASK, (byte)ECL_COMMIT_TASK.T2C_COMMITTASK_RET);
		WriteUInt32(taskId_);
	}

	//竞技场战斗结束
	public void FormadCmd_QueryAfterAthletic(ulong oppCharId_, ushort instanceId_, uint oppArenaScore_, uint currScore_)
	{
		Begin(CATEGORY_ATHLETIC, SUBCMD_QUERY_AFTER_ATHLETIC);
		WriteUInt64(oppCharId_);
		WriteUInt16(instanceId_);
		WriteUInt32(oppArenaScore_);
		WriteUInt32(currScore_);
	}
}
