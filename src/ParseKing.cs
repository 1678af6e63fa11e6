/*
 * Decodes rank-list server messages: the full rank list, a lookup of one player's levels, the list
 * of all ranked levels, single king-flag updates, and the start and result of a rank challenge.
 * Parse switches on byte 0 and reads fields from offset 4. Names are 16-bit length-prefixed UTF-8
 * strings. Query results go to QueryKingList and QueryAllKingList, and update flags are raised for
 * other code to read. Tags 4 and 9 write into ParseInstance's general score and king lists, so
 * those lists must already hold the current instance's slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class ParseKing
{
    /// <summary>
    /// Filled by tag 2; tag 4 removes the challenged entry from it.
    /// </summary>
    public static List<KingInfo> QueryKingList = new List<KingInfo>();
    /// <summary>
    /// Filled by tag 6; tag 4 replaces one entry with the player's own result.
    /// </summary>
    public static List<KingInfo> QueryAllKingList = new List<KingInfo>();
    /// <summary>
    /// Raised by a successful tag 6 reply and never cleared here.
    /// </summary>
    public static bool m_haveBeenAnalysis = false;
    /// <summary>
    /// Raised only when tag 1 delivers at least one entry.
    /// </summary>
    public static bool s_rankListUpdate = false;
    /// <summary>
    /// Raised only when tag 2 returns at least one entry.
    /// </summary>
    public static bool s_queryKingInfoUpdate = false;
    /// <summary>
    /// Raised when a tag 4 reply carries isKing 1.
    /// </summary>
    public static bool s_isKingSelf = false;

    /// <summary>
    /// Raised by every tag 4 reply, whatever its outcome.
    /// </summary>
    public static bool s_KingResultUpDate = false;//是否挑战排行关卡的更新

    /// <summary>
    /// cmd_ must carry the tag in byte 0 and be long enough for every field that tag reads from
    /// offset 4 on.
    /// </summary>
    public static bool Parse(byte[] cmd_)
    {
        byte tagMessageType = cmd_[0];
        switch (tagMessageType)
        {
            // 刚登录后第一次收到后台消息
            case 1:
                {
                    int index = 4;
                    byte ret = cmd_[index++];
                    if (ret == 0)
                    {
                        // The list is cleared only on status 0, so a failed reply keeps the
                        // previous ranking.
                        GlobalRef.s_ri.m_kingInfoList.Clear();
                        ushort count = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        // Entry layout: 16-bit name length, that many UTF-8 bytes, 16-bit level
                        // count, 16-bit hero id, 32-bit value, then 64-bit char id. A 6-byte name
                        // makes a 24-byte entry, and a zero length yields an empty name without
                        // calling the decoder.
                        for (ushort i = 0; i < count; i++)
                        {
                            KingRankInfo iter = new KingRankInfo();
                            ushort temp_len = BitConverter.ToUInt16(cmd_, index);
                            index += 2;
                            iter.name = temp_len > 0 ? Encoding.UTF8.GetString(cmd_, index, temp_len) : string.Empty;
                            index += temp_len;
                            iter.levelCount = BitConverter.ToUInt16(cmd_, index);
                            index += 2;
                            iter.heroId = BitConverter.ToUInt16(cmd_, index);
                            index += 2;
                            iter.source = BitConverter.ToUInt32(cmd_, index);
                            index += 4;
                            iter.charId = BitConverter.ToUInt64(cmd_, index);
                            index += 8;
                            GlobalRef.s_ri.m_kingInfoList.Add(iter);
                        }
                        Debug.Log("level count:" + count);
                        if (count > 0)
                        {
                            s_rankListUpdate = true;
                        }

                    }
                    else
                    {
                        Debug.Log("king list error:" + ret);
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }

            case 2:
                {
                    int index = 4;

                    byte bIsFind = cmd_[index];
                    index++;

                    // A first byte of 0 means found. Entries carry no name, so each takes
                    // m_lookUpKingName, and each is 8 bytes: level, hero id, score.
                    if (bIsFind == 0)
                    {
                        QueryKingList.Clear();

                        ushort listNum = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        for (int i = 0; i < listNum; i++)
                        {
                            KingInfo KingInfo = new KingInfo();
                            KingInfo.name = GlobalRef.s_ri.m_lookUpKingName;
                            KingInfo.level = BitConverter.ToUInt16(cmd_, index);
                            index += 2;
                            KingInfo.heroId = BitConverter.ToUInt16(cmd_, index);
                            index += 2;
                            KingInfo.socre = BitConverter.ToUInt32(cmd_, index);
                            index += 4;
                            QueryKingList.Add(KingInfo);
                        }
                        if (listNum > 0)
                        {
                            s_queryKingInfoUpdate = true;
                        }
                    }
                    else
                    {
                        Debug.Log("do not find king msg");
                    }
                    break;
                }

            //排行榜关卡数据解析
            case 6:
                {
                    int index = 4;

                    byte bIsFind = cmd_[index];
                    index++;

                    if (bIsFind == 0)
                    {
                        QueryAllKingList.Clear();

                        ushort listNum = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        for (int i = 0; i < listNum; i++)
                        {
                            KingInfo KingInfo = new KingInfo();

                            // Entries match tag 1 without the 32-bit value and char id, so a
                            // 6-byte name takes 2 + 6 + 8 = 16 bytes. The list is replaced only on
                            // success.
                            ushort temp_len = BitConverter.ToUInt16(cmd_, index);
                            index += 2;
                            KingInfo.name = temp_len > 0 ? Encoding.UTF8.GetString(cmd_, index, temp_len) : string.Empty;
                            index += temp_len;

                            KingInfo.level = BitConverter.ToUInt16(cmd_, index);
                            index += 2;
                            KingInfo.heroId = BitConverter.ToUInt16(cmd_, index);
                            index += 2;
                            KingInfo.socre = BitConverter.ToUInt32(cmd_, index);
                            index += 4;
                            QueryAllKingList.Add(KingInfo);
                        }

                        m_haveBeenAnalysis = true;
                        GlobalRef.s_ri.m_mainToInstanceKingClick = 2;//转到挑战排行场景
                    }
                    else
                    {
                        Debug.Log("Query all king level is failed");
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            //更新排行榜 
            case 9:
                {
                    int index = 4;
                    byte bIsFind = cmd_[index];
                    index++;
                    // Carries a status byte and a 1-based level id. The byte is copied into
                    // ParseInstance.s_kingGenral only when the id is between 1 and the list's
                    // count: with 5 entries, id 5 writes index 4, and ids 0 or 6 are ignored.
                    ushort m_kingTempId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;

                    if (m_kingTempId >= 1 && m_kingTempId <= ParseInstance.s_kingGenral.Count)
                    {
                        ParseInstance.s_kingGenral[m_kingTempId - 1] = bIsFind;
                    }

                    break;
                }
            //请求排行榜挑战
            case 3:
                {
                    int index = 4;
                    byte result = cmd_[index++];
                    // Status handling matches ParseInstance tags 2 and 9; success starts the fight
                    // with fight type 3.
                    if (result == 0)
                    {
                        GlobalRef.s_ri.m_currentFightType = 3;
                        GlobalRef.LoadSceneLevel("Fight");
                    }
                    else if (result == 8)
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                        Debug.Log("STAMINA_Not_Enough..stamina...Error");
                        
                    }
                    else
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                        Debug.Log("PARA_RET_CHALLENGE_INSTANCE_RESULT: " + result);
                        MainLogic.NetErrCode(tagMessageType, result);
                    }

                    break;
                }
            //发送排行关卡数据给服务器
            case 4:
                {
                    int index = 4;
                    byte ret = cmd_[index++];      //result    0：成功，1：失败
                    byte isKing = cmd_[index++];
                    // isKing 1 applies the win locally before the status is checked: the current
                    // score and king flag go to slot m_currClickInstanceId − 1 of ParseInstance's
                    // general lists.
                    if (isKing == 1)
                    {
                        
                        ParseInstance.s_generalScore[GlobalRef.s_ri.m_currClickInstanceId - 1] = GlobalRef.s_ri.m_currScore;
                        ParseInstance.s_kingGenral[GlobalRef.s_ri.m_currClickInstanceId - 1] = isKing;

                        if (QueryKingList.Contains(GlobalRef.s_ri.m_currentChallengeKing))
                        {
                            // Remove drops only the first entry equal to the challenged king.
                            QueryKingList.Remove(GlobalRef.s_ri.m_currentChallengeKing);
                        }

                        //更新QueryAllKingList
                        if (QueryAllKingList.Contains(GlobalRef.s_ri.m_currentChallengeKing))
                        {
                            KingInfo iter = new KingInfo();
                            iter.heroId = GlobalRef.s_ri.m_myBase.heroId;
                            iter.level = GlobalRef.s_ri.m_currClickInstanceId;
                            iter.name = GlobalRef.s_ri.m_myBase.charname;
                            iter.socre = GlobalRef.s_ri.m_currScore;
                            // The first entry whose level equals the current instance id is
                            // replaced by the player's own hero, name and score; if none matches,
                            // the list is unchanged.
                            for (int i = 0; i < QueryAllKingList.Count; i++)
                            {
                                if (QueryAllKingList[i].level == iter.level)
                                {
                                    QueryAllKingList[i] = iter;
                                    break;
                                }
                            }                               
                        }

                        s_isKingSelf = true;
                    }
                    s_KingResultUpDate = true;
                    // Both outcomes close the wait overlay; only a failure is logged.
                    if (ret == 0)
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    }
                    else
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        Debug.Log("PARA_RET_ENDLESS_CHALLENGE_RESULT-----Error");
                    }
                    break;
                }
            default:
                {
                    // Unknown tags are logged and still return true.
                    Debug.Log("Get unknown friend param: " + tagMessageType);
                    break;
                }
        }
        return true;
    }
}
