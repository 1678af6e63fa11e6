/*
 * Decodes friend-system server replies, switching on the sub-command in byte 0 and reading each
 * payload from offset 4 with BitConverter. Results land in shared lists on GlobalRef.s_ri, in
 * InviteFriend.s_inviteFriendInfo or in FriendMainSurface.s_searchFriendInfo. The static flags
 * below are raised when a list changes; Parse only ever sets them and never clears them. Most
 * request replies also turn off the LOADING_WAIT state and stop the WaitMsgTimeout coroutine. List
 * replies either rebuild a list from scratch or merge entries by id, depending on the sub-command.
 */
using UnityEngine;
using System;

//	Main parse class for all friend system messages.
public class ParseFriend
{
    //  Flag for friend list refresh
    public static bool s_friendListUpdate = false;

    //  Flag for recommend friend list search result.
    public static byte s_searchFriendRetType;

    //  Flag for new message refresh.
    public static bool s_messageListUpdate;

    //  Flag for star and value rank list refresh.
    public static bool s_rankListUpdate;

    //  Flag for invite friend info refresh.
    public static bool s_updateFriendInfo;

    /// <summary>
    /// Always returns true. A truncated buffer makes BitConverter throw out of the method, possibly
    /// after a list has already been cleared or partly rebuilt.
    /// </summary>
    public static bool Parse(byte[] cmd_)
    {
        byte subCmd = cmd_[0];

        switch (subCmd)
        {
            case (byte)DATA.friends.SUBCMD_LIST:
                {
                    // The result byte at offset 4 is read only to step past it. The list is
                    // cleared and rebuilt whatever its value.
                    int position = 4;
                    byte ret = cmd_[position++];
                    // Clearing before the count is read means a reply with zero friends leaves the
                    // local list empty.
                    GlobalRef.s_ri.m_friendInfoList.Clear();
                    ushort nFriendNum = BitConverter.ToUInt16(cmd_, position);
                    position += sizeof(ushort);
                    Debug.Log("FriendNum: " + nFriendNum);

					bool bNewAdd = false;
                    // Each record is roleId (8 bytes), a 2-byte name length with the UTF-8 name,
                    // roleOnlineTime (4), cardId (2) and cardLevel (2).
                    for (ushort i = 0; i < nFriendNum; i++)
                    {
                        FriendInfo info = new FriendInfo();
                        info.roleId = BitConverter.ToUInt64(cmd_, position);
                        position += sizeof(ulong);
                        ushort nNameLen = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        // A name length of 0 gives an empty string without calling the decoder.
                        // The length counts bytes, not characters, so a multibyte name moves
                        // position by its byte count.
                        info.roleName = nNameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, nNameLen) : string.Empty;
                        position += nNameLen;
                        info.roleOnlineTime = BitConverter.ToUInt32(cmd_, position);
                        position += sizeof(uint);
                        info.cardId = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        info.cardLevel = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        // The list was just cleared, so Contains can only match an entry added
                        // earlier in this same reply, under FriendInfo's own equality.
                        if (!GlobalRef.s_ri.m_friendInfoList.Contains(info))
                        {
                            GlobalRef.s_ri.m_friendInfoList.Add(info);
							bNewAdd = true;
                        }
                    }

					// An empty reply clears the list but does not raise s_friendListUpdate, so
					// that case is not flagged as a change.
					if (bNewAdd)
					{
						s_friendListUpdate = true;
					}

                    // Among the list replies, this one and the refresh-info reply end the wait
                    // state; the apply-list reply below leaves it alone.
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case (byte)DATA.friends.SUBCMD_APPLYLIST:
                {
                    int position = 4;

                    byte ret = cmd_[position++];
                    // Same rebuild scheme as the friend list, with applyTime and loginTime (4
                    // bytes each) in place of roleOnlineTime. Changes raise s_messageListUpdate
                    // instead.
                    GlobalRef.s_ri.m_applyFriendList.Clear();
                    ushort nApplyFriendNum = BitConverter.ToUInt16(cmd_, position);
                    position += sizeof(ushort);
					bool bNewAdd = false;
                    for (ushort i = 0; i < nApplyFriendNum; i++)
                    {
                        ApplyFriendInfo info = new ApplyFriendInfo();
                        info.applyRoleId = BitConverter.ToUInt64(cmd_, position);
                        position += sizeof(ulong);
                        ushort nNameLen = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        info.applyRoleName = nNameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, nNameLen) : string.Empty;
                        position += nNameLen;
                        info.applyTime = BitConverter.ToUInt32(cmd_, position);
                        position += sizeof(uint);
                        info.loginTime = BitConverter.ToUInt32(cmd_, position);
                        position += sizeof(uint);
                        info.cardId = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        info.cardLevel = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
						if (!GlobalRef.s_ri.m_applyFriendList.Contains(info))
						{
							GlobalRef.s_ri.m_applyFriendList.Add(info);
							bNewAdd = true;
						}
                    }

					if (bNewAdd)
					{
						s_messageListUpdate = true;
					}

                    break;
                }

            case (byte)DATA.friends.SUBCMD_APPLYNOTIFY:
                {
                    // Unlike the list replies, this has no result byte; the single applicant
                    // record starts right at offset 4.
                    int position = 4;
                    ApplyFriendInfo info = new ApplyFriendInfo();
                    info.applyRoleId = BitConverter.ToUInt64(cmd_, position);
                    position += sizeof(ulong);
                    ushort nameLen = BitConverter.ToUInt16(cmd_, position);
                    position += sizeof(ushort);
                    info.applyRoleName = nameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, nameLen) : string.Empty;
                    position += nameLen;
                    info.applyTime = BitConverter.ToUInt32(cmd_, position);
                    position += sizeof(uint);
                    info.loginTime = BitConverter.ToUInt32(cmd_, position);
                    position += sizeof(uint);
                    info.cardId = BitConverter.ToUInt16(cmd_, position);
                    position += sizeof(ushort);
                    info.cardLevel = BitConverter.ToUInt16(cmd_, position);
                    position += sizeof(ushort);

                    // Deduplication uses applyRoleId rather than object equality. A repeated
                    // notice for the same applicant is dropped and raises no flag.
                    bool bExisted = false;
                    for (int i = 0; i < GlobalRef.s_ri.m_applyFriendList.Count; i++)
                    {
                        if (GlobalRef.s_ri.m_applyFriendList[i].applyRoleId == info.applyRoleId)
                        {
                            bExisted = true;
                            break;
                        }
                    }

                    if (!bExisted)
                    {
                        GlobalRef.s_ri.m_applyFriendList.Add(info);
                        s_messageListUpdate = true;
                    }

                    break;
                }
            case (byte)DATA.friends.SUBCMD_RESPONSEAPPLY:
                {
                    int position = 4;
                    // The receiver byte sits at offset 4, followed by the 8-byte applicant id.
                    // Only the wait state changes here.
                    byte bReceiver = cmd_[position++];
                    ulong applyRoleId = BitConverter.ToUInt64(cmd_, position);
                    position += sizeof(ulong);
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case (byte)DATA.friends.SUBCMD_DELETEFRIEND:
                {
                    int position = 4;
                    // The payload is just the 8-byte id at offset 4. Each of the three loops
                    // removes at most the first match and then stops. A removal from any list
                    // raises both s_friendListUpdate and s_rankListUpdate. An id found nowhere
                    // changes nothing but the wait state.
                    ulong deleteRoleId = BitConverter.ToUInt64(cmd_, position);
                    position += sizeof(ulong);
                    for (int i = 0; i < GlobalRef.s_ri.m_friendInfoList.Count; i++)
                    {
                        if (GlobalRef.s_ri.m_friendInfoList[i].roleId == deleteRoleId)
                        {
                            // Breaking right after RemoveAt stops the loop before it continues
                            // over indices shifted by the removal.
                            GlobalRef.s_ri.m_friendInfoList.RemoveAt(i);
                            s_friendListUpdate = true;
                            s_rankListUpdate = true;
                            break;
                        }
                    }
                    for (int i = 0; i < GlobalRef.s_ri.m_friendStarRankList.Count; i++)
                    {
                        if (GlobalRef.s_ri.m_friendStarRankList[i].charId == deleteRoleId)
                        {
                            GlobalRef.s_ri.m_friendStarRankList.RemoveAt(i);
                            s_rankListUpdate = true;
                            s_friendListUpdate = true;
                            break;
                        }
                    }
                    for (int i = 0; i < GlobalRef.s_ri.m_friendValueRankList.Count; i++)
                    {
                        if (GlobalRef.s_ri.m_friendValueRankList[i].charId == deleteRoleId)
                        {
                            GlobalRef.s_ri.m_friendValueRankList.RemoveAt(i);
                            s_rankListUpdate = true;
                            s_friendListUpdate = true;
                            break;
                        }
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");

                    break;
                }
            case (byte)DATA.friends.SUBCMD_DELETERESPONSE:
                {
                    int position = 4;
                    // Only the wait state changes. The result byte and id are read here but not
                    // stored.
                    byte ret = cmd_[position++];
                    ulong charId = BitConverter.ToUInt64(cmd_, position);
                    position += sizeof(ulong);

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");

                    break;
                }
            case (byte)DATA.friends.SUBCMD_RESPONSEMESSAGE:
                {
                    int position = 4;
                    // A single accepted friend record in the friend-list layout, with no result
                    // byte. It is appended only if no entry already has the same roleId.
                    FriendInfo info = new FriendInfo();
                    info.roleId = BitConverter.ToUInt64(cmd_, position);
                    position += sizeof(ulong);
                    ushort nameLen = BitConverter.ToUInt16(cmd_, position);
                    position += sizeof(ushort);
                    info.roleName = nameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, nameLen) : string.Empty;
                    position += nameLen;
                    info.roleOnlineTime = BitConverter.ToUInt32(cmd_, position);
                    position += sizeof(uint);
                    info.cardId = BitConverter.ToUInt16(cmd_, position);
                    position += sizeof(ushort);
                    info.cardLevel = BitConverter.ToUInt16(cmd_, position);
                    position += sizeof(ushort);

                    bool bExisted = false;
                    for (int i = 0; i < GlobalRef.s_ri.m_friendInfoList.Count; i++)
                    {
                        if (GlobalRef.s_ri.m_friendInfoList[i].roleId == info.roleId)
                        {
                            bExisted = true;
                            break;
                        }
                    }

                    if (!bExisted)
                    {
                        GlobalRef.s_ri.m_friendInfoList.Add(info);
                        s_friendListUpdate = true;
                    }

                    break;
                }
            case (byte)DATA.friends.SUBCMD_DISPOSEAPPLY:
                {
                    int position = 4;
                    byte bReceiver = cmd_[position++];
                    ulong applyRoleId = BitConverter.ToUInt64(cmd_, position);
                    position += sizeof(ulong);

                    // The result code follows the receiver byte and the 8-byte id, at offset 13.
                    byte retCode = cmd_[position++];

                    // Codes 0, 1 and 2 each remove the matching application from m_applyFriendList
                    // and raise s_messageListUpdate. Any other code goes to MainLogic.NetErrCode
                    // with the sub-command and the receiver byte.
                    if (retCode == 0)
                    {
                        //	agree apply.
                        for (int i = 0; i < GlobalRef.s_ri.m_applyFriendList.Count; i++)
                        {
                            if (GlobalRef.s_ri.m_applyFriendList[i].applyRoleId == applyRoleId)
                            {
                                GlobalRef.s_ri.m_applyFriendList.RemoveAt(i);
                                s_messageListUpdate = true;
                                break;
                            }
                        }
                        
                    }
                    else if (retCode == 1)
                    {
                        //	reject apply.
                        for (int i = 0; i < GlobalRef.s_ri.m_applyFriendList.Count; i++)
                        {
                            if (GlobalRef.s_ri.m_applyFriendList[i].applyRoleId == applyRoleId)
                            {
                                GlobalRef.s_ri.m_applyFriendList.RemoveAt(i);
                                s_messageListUpdate = true;
                                break;
                            }
                        }
                    }
                    else if (retCode == 2)
                    {
                        //	friend list full.
                        for (int i = 0; i < GlobalRef.s_ri.m_applyFriendList.Count; i++)
                        {
                            if (GlobalRef.s_ri.m_applyFriendList[i].applyRoleId == applyRoleId)
                            {
                                GlobalRef.s_ri.m_applyFriendList.RemoveAt(i);
                                s_messageListUpdate = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        MainLogic.NetErrCode(subCmd, bReceiver);
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case (byte)DATA.friends.SUBCMD_SEARCHFRIEND:
                {
                    int position = 4;
                    byte ret = cmd_[position++];
                    // Success fills the shared s_searchFriendInfo in place and sets
                    // s_searchFriendRetType to 1. Any other code sets it to 2 and leaves the
                    // previous search info untouched.
                    if (ret == (byte)DATA.withPlayer.RETCODE_SUCCESS)
                    {
                        // The record uses the friend-list layout, written straight into
                        // FriendMainSurface's static search result.
                        FriendMainSurface.s_searchFriendInfo.roleId = BitConverter.ToUInt64(cmd_, position);
                        position += sizeof(ulong);
                        ushort nNameLen = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        FriendMainSurface.s_searchFriendInfo.roleName = nNameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, nNameLen) : string.Empty;
                        position += nNameLen;
                        Debug.Log("Recommand friend name:" + FriendMainSurface.s_searchFriendInfo.roleName);
                        FriendMainSurface.s_searchFriendInfo.roleOnlineTime = BitConverter.ToUInt32(cmd_, position);
                        position += sizeof(uint);
                        FriendMainSurface.s_searchFriendInfo.cardId = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        FriendMainSurface.s_searchFriendInfo.cardLevel = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        s_searchFriendRetType = 1;
                    }
                    else
                    {
                        //	Notice search failt
                        s_searchFriendRetType = 2;
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case (byte)DATA.friends.SUBCMD_VALUERANK:
                {
                    // bRefresh ends true whenever the reply holds at least one record, since each
                    // record is either swapped in or appended.
                    bool bRefresh = false;
                    int position = 4;
                    byte retCode = cmd_[position++];

                    if (retCode == 0)
                    {
                        ushort nRankNum = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        bool bNewAdd = false;
                        // The list is merged, not cleared, so players absent from this reply keep
                        // their earlier entries.
                        for (ushort i = 0; i < nRankNum; i++)
                        {
							// Reset for each record, so it only tracks whether this record's
							// charId was already present.
							bNewAdd = false;
                            FriendRankInfo info = new FriendRankInfo();
                            info.charId = BitConverter.ToUInt64(cmd_, position);
                            position += sizeof(ulong);
                            ushort nameLen = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);

                            info.name = nameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, nameLen) : string.Empty;
                            position += nameLen;
                            info.offlineTime = BitConverter.ToUInt32(cmd_, position);
                            position += sizeof(uint);
                            info.heroId = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);
                            info.Value = BitConverter.ToUInt32(cmd_, position);
                            position += sizeof(uint);
                            // The byte must still be read so that position moves past it before
                            // presentNum and isDemand.
                            info.isPresent = cmd_[position++];
							info.isPresent = 1;//根据策划要求，领令此处恒定为1
                            info.presentNum = cmd_[position++];
                            info.isDemand = cmd_[position++];
                            // The player's own row also updates m_myBase.totleScore with the rank
                            // value.
                            if (GlobalRef.s_ri.m_myBase.charid == info.charId)
                            {
                                GlobalRef.s_ri.m_myBase.totleScore = info.Value;
                            }
                            //	Add info to value rank list.
                            for (int j = 0; j < GlobalRef.s_ri.m_friendValueRankList.Count; j++)
                            {
                                if (GlobalRef.s_ri.m_friendValueRankList[j].charId == info.charId)
                                {
                                    bRefresh = true;
                                    bNewAdd = true;
                                    // RemoveAt followed by Insert at the same j keeps the count
                                    // unchanged, so the index loop continues over the remaining
                                    // entries.
                                    GlobalRef.s_ri.m_friendValueRankList.RemoveAt(j);
                                    GlobalRef.s_ri.m_friendValueRankList.Insert(j, info);
                                }
                            }

                            if (!bNewAdd)
                            {
                                // A charId not yet in the list is appended at the end; the sort
                                // below then places it.
                                GlobalRef.s_ri.m_friendValueRankList.Add(info);
                                bRefresh = true;
                            }
                        }

                        // Example: an existing list [A, B] and a reply holding B and C replaces B,
                        // appends C, then SortByDesc reorders all three entries and raises
                        // s_rankListUpdate.
                        if (bRefresh)
                        {
                            GlobalRef.s_ri.SortByDesc(GlobalRef.s_ri.m_friendValueRankList);
                            s_rankListUpdate = true;
                        }
                    }
                    else
                    {
                        // Failure codes go to NetErrCode with the sub-command, and the list is
                        // left as it was.
                        MainLogic.NetErrCode(subCmd, retCode);
                    }
                    break;
                }
            case (byte)DATA.friends.SUBCMD_REFRESHINFO:
                {
                    bool bRefresh = false;
                    int position = 4;

                    byte retCode = cmd_[position++];

                    if (retCode == 0)
                    {
                        
                        ushort nFriendNum = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        bool bNewAdd = false;
                        // Same merge by id as the value rank, but into
                        // InviteFriend.s_inviteFriendInfo. Records use the friend-list layout, and
                        // s_updateFriendInfo is raised whenever at least one record arrives.
                        for (ushort i = 0; i < nFriendNum; i++)
                        {
                            bNewAdd = false;
                            FriendInfo info = new FriendInfo();
                            info.roleId = BitConverter.ToUInt64(cmd_, position);
                            position += sizeof(ulong);
                            ushort nameLen = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);
                            info.roleName = nameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, nameLen) : string.Empty;
                            position += nameLen;
                            info.roleOnlineTime = BitConverter.ToUInt32(cmd_, position);
                            position += sizeof(uint);
                            info.cardId = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);
                            info.cardLevel = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);

                            //	Add info to invite friend list.
                            for (int j = 0; j < InviteFriend.s_inviteFriendInfo.Count; j++)
                            {
                                if (InviteFriend.s_inviteFriendInfo[j].roleId == info.roleId)
                                {
                                    bRefresh = true;
                                    bNewAdd = true;
                                    // Replacement at the same index keeps an invited friend's
                                    // position in the list while its fields are refreshed.
                                    InviteFriend.s_inviteFriendInfo.RemoveAt(j);
                                    InviteFriend.s_inviteFriendInfo.Insert(j, info);
                                }
                            }

                            if (!bNewAdd)
                            {
                                // A roleId not yet present is appended, so the invite list grows
                                // with each new id and never shrinks here.
                                InviteFriend.s_inviteFriendInfo.Add(info);
                                bRefresh = true;
                            }
                        }

                        if (bRefresh)
                        {
                            s_updateFriendInfo = true;
                        }
                    }
                    // This runs whether or not retCode is 0, so a failure still ends the wait
                    // state.
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case (byte)DATA.friends.SUBCMD_GET_INGAME_FRINEDS_INFO:
                {
                    int position = 4;

                    byte retCode = cmd_[position++];

                    if (retCode == 0)
                    {
                        // Nothing is read or cleared when retCode is nonzero, so the previous
                        // dictionary stays in place.
                        ushort nFriendNum = BitConverter.ToUInt16(cmd_, position);
                        position += sizeof(ushort);
                        Debug.Log("in game FBFriendNum: " + nFriendNum);
                        bool bNewAdd = false;
                        // This clears m_InGameFbFriendInfos, the dictionary that decoded entries
                        // are added to, so each reply replaces the previous one.
                        GlobalRef.s_ri.m_InGameFbFriendInfos.Clear();
                        for (ushort i = 0; i < nFriendNum; i++)
                        {
                            TGamePlayerInfo info = new TGamePlayerInfo();

                            // Each record starts with a 2-byte length and UTF-8 platform id. Then
                            // come charId (8), the name, offlineTime (4), heroId (2), Value (2
                            // bytes here, unlike the 4-byte value in the rank reply), isStamina
                            // (1), totalStar (8) and endlessInstanceMaxScore (4).
                            ushort platformLen = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);
                            info.platformId = platformLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, platformLen) : string.Empty;
                            position += platformLen;

                            info.charId = BitConverter.ToUInt64(cmd_, position);
                            position += sizeof(ulong);

                            ushort nameLen = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);
                            info.name = nameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, position, nameLen) : string.Empty;
                            position += nameLen;
                            info.offlineTime = BitConverter.ToUInt32(cmd_, position);
                            position += sizeof(uint);

	                        info.heroId = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);

		                    info.Value = BitConverter.ToUInt16(cmd_, position);
                            position += sizeof(ushort);

                            info.isStamina = cmd_[position++];

                            // totalStar is a full 8-byte read, so it must stay in step with the
                            // sender's field width.
                            info.totalStar = BitConverter.ToUInt64(cmd_, position);
                            position += sizeof(ulong);

                            info.endlessInstanceMaxScore = BitConverter.ToUInt32(cmd_, position);
                            position += sizeof(uint);

                            // Entries with an empty platform id are skipped. Dictionary.Add throws
                            // if the same platform id appears twice within one reply.
                            if(info.platformId.Length > 0)
                                GlobalRef.s_ri.m_InGameFbFriendInfos.Add(info.platformId, info);
                        }
                    }
                    // This reply neither changes the wait state nor raises any flag.
                    break;
                }
            default:
                {
                    // Unknown sub-commands are only logged, and Parse still returns true.
                    Debug.Log("Get unknown friend param: " + subCmd);
                    break;
                }
        }
        return true;
    }
}
