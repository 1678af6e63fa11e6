using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Parses the logon replies: the login server's area list, the gateway logon, entering the game
/// and creating the role, and a few pushes about the player. Byte 0 is the sub-command and the
/// payload starts at offset 4. The flags are cleared by the screens that read them.
/// </summary>
public class ParseLogon
{
	public const byte SUBCMD_LOGIN_LOBBY = 1;	//登录服务器: ret, u16 n, n × {u16 areaId, str16 name, str16 ip, u16 port}
	public const byte SUBCMD_GATEWAY_LOGON = 2;	//网关登录: ret, u64 charId, str16 招待码
	public const byte SUBCMD_ENTER_GAME = 3;	//u8 hasRole
	public const byte SUBCMD_CREATE_ROLE = 4;	//ret: 0 ok, 1 名字不合法, 2 招待码错误
	public const byte SUBCMD_GOLD_UPDATE = 5;	//u32 gold
	public const byte SUBCMD_STAMINA_SWITCH = 6;	//ret, u8 isPresent
	public const byte SUBCMD_KICK = 7;			//重复登录被踢

	public static bool s_bEnterCreateRole = false;
	public static bool s_bEnterMain = false;
	public static bool s_zhaoDaiMaError = false;
	public static bool s_bGoldUndate = false;
	public static bool s_bRankInfoChange = false;
	// The player's id and invite code on the game server (gateway logon), which the save takes.
	public static ulong s_charId = 0;
	public static string s_entertainCode = string.Empty;

	public static bool Parse(byte[] cmd_)
	{
		byte tagMessageType = cmd_[0];
		switch (tagMessageType)
		{
		case SUBCMD_LOGIN_LOBBY:
			{
				int index = 4;
				byte ret = cmd_[index++];
				if (ret == 0)
				{
					// All three maps are emptied and refilled, so areas missing from this reply
					// drop out. A repeated areaId overwrites its earlier entry.
					MainLogic.s_areaName.Clear();
					MainLogic.s_areaIp.Clear();
					MainLogic.s_areaPort.Clear();
					ushort count = BitConverter.ToUInt16(cmd_, index);
					index += 2;
					for (ushort i = 0; i < count; i++)
					{
						// Each area takes 8 bytes plus its two string lengths. For example, a
						// 6-byte name and a 9-byte ip make 23 bytes.
						ushort areaId = BitConverter.ToUInt16(cmd_, index);
						index += 2;
						ushort len = BitConverter.ToUInt16(cmd_, index);
						index += 2;
						MainLogic.s_areaName[areaId] = len > 0 ? Encoding.UTF8.GetString(cmd_, index, len) : string.Empty;
						index += len;
						len = BitConverter.ToUInt16(cmd_, index);
						index += 2;
						MainLogic.s_areaIp[areaId] = len > 0 ? Encoding.UTF8.GetString(cmd_, index, len) : string.Empty;
						index += len;
						MainLogic.s_areaPort[areaId] = BitConverter.ToUInt16(cmd_, index);
						index += 2;
						// The first area listed becomes the selected one. With a count of 0 the
						// selection stays as it was, yet s_loginLobbyOk is still set.
						if (i == 0)
						{
							MainLogic.s_selectedAreaId = areaId;
						}
					}
					MainLogic.s_loginLobbyOk = true;
				}
				else
				{
					// Only the failure path hides the wait overlay here.
					GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
					GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
					MainLogic.NetErrCode(tagMessageType, ret);
				}
				break;
			}
		case SUBCMD_GATEWAY_LOGON:
			{
				int index = 4;
				byte ret = cmd_[index++];
				if (ret == 0)
				{
					Debug.Log("gateway logon ok");
					s_charId = BitConverter.ToUInt64(cmd_, index);
					index += 8;
					// The u16 length sits at index and the text starts 2 bytes after it. A length
					// of 0 gives an empty code.
					s_entertainCode = Encoding.UTF8.GetString(cmd_, index + 2, BitConverter.ToUInt16(cmd_, index));
					// The enter-game request goes out only after s_charId and s_entertainCode are
					// stored.
					new LocalServer().LocalServer_EnterGame();
				}
				else
				{
					GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
					GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
					MainLogic.NetErrCode(tagMessageType, ret);
				}
				break;
			}
		case SUBCMD_ENTER_GAME:
			{
				int index = 4;
				byte hasRole = cmd_[index++];
				// Any value other than 1 counts as having no role and leads to role creation.
				if (hasRole == 1)
				{
					s_bEnterMain = true;
				}
				else
				{
					s_bEnterCreateRole = true;
				}
				break;
			}
		case SUBCMD_CREATE_ROLE:
			{
				int index = 4;
				byte ret = cmd_[index++];
				if (ret == 0)
				{
					s_bEnterMain = true;
				}
				else
				{
					GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
					GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
					// Only 2 means a bad invite code. Every other non-zero code, including
					// unlisted ones, marks the role name as invalid.
					if (ret == 2)
					{
						s_zhaoDaiMaError = true;
					}
					else
					{
						GlobalRef.s_ri.m_roleNameIsTrue = false;
					}
				}
				break;
			}
		case SUBCMD_GOLD_UPDATE:
			{
				int index = 4;
				GlobalRef.s_ri.m_myBase.gold = BitConverter.ToUInt32(cmd_, index);
				s_bGoldUndate = true;
				break;
			}
		case SUBCMD_STAMINA_SWITCH:
			{
				int index = 4;
				byte ret = cmd_[index++];
				if (ret == 0)
				{
					byte isPresent = cmd_[index++];
					// Only the player's own entries take the new isPresent. The change flag is
					// raised even when none match.
					foreach (FriendRankInfo info in GlobalRef.s_ri.m_friendValueRankList)
					{
						if (info.charId == GlobalRef.s_ri.m_myBase.charid)
						{
							info.isPresent = isPresent;
						}
					}
					s_bRankInfoChange = true;
				}
				else
				{
					MainLogic.NetErrCode(tagMessageType, ret);
				}
				break;
			}
		case SUBCMD_KICK:
			{
				GlobalRef.SetActive(ELoadingType.DOUBLELOGIN, true);
				break;
			}
		default:
			break;
		}
		// Always true, and unknown sub-commands are ignored.
		return true;
	}
}
