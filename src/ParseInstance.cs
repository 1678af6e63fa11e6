/*
 * Decodes instance-related server messages: progress records, challenge start and finish replies,
 * relive, recommended friends, per-difficulty barrier records, free-tool flags, fight extension
 * and prop use. Parse switches on byte 0 and reads each case's fields from offset 4. Results go to
 * GlobalRef.s_ri and to the static lists below. Many cases then either close the wait overlay and
 * stop the WaitMsgTimeout coroutine, or keep the overlay up and load the next scene. The score,
 * pass and king lists of each difficulty are parallel; tag 6 rebuilds them together, while tag 3
 * here and ParseKing patch single entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ParseInstance
{
    /// <summary>
    /// Rebuilt from scratch by each tag 5 message; s_recommendFriendInited is raised afterwards and
    /// never cleared here.
    /// </summary>
    public static List<RecommendFriendInfo> s_recommendFriendInfo = new List<RecommendFriendInfo>();
    public static bool s_recommendFriendInited = false;

    /// <summary>
    /// Index j of s_generalScore, s_passGeneral and s_kingGenral describes the same barrier, and
    /// the code addresses barrier id n at index n − 1. The difficult and purgatory groups are laid
    /// out the same way.
    /// </summary>
    public static List<uint> s_generalScore = new List<uint>();
    public static List<byte> s_passGeneral = new List<byte>();
    public static List<byte> s_kingGenral = new List<byte>();

    public static List<uint> s_difficultScore = new List<uint>();
    public static List<byte> s_passDifficult = new List<byte>();
    public static List<byte> s_kingDifficult = new List<byte>();

    public static List<uint> s_purgatoryScore = new List<uint>();
    public static List<byte> s_passPurgatory = new List<byte>();
    public static List<byte> s_kingPurgatory = new List<byte>();

	/// <summary>
	/// Set only by a successful tag 8 reply; nothing here resets it.
	/// </summary>
	public static bool s_retExtendFightTime = false;//是否收到延长战斗时间返回消息

    /// <summary>
    /// Treats a null collection as empty, so a missing array makes every record count as out of
    /// range.
    /// </summary>
    private static int ElementCount(System.Collections.ICollection items)
    {
        return items == null ? 0 : items.Count;
    }

    /// <summary>
    /// cmd_ must carry the tag in byte 0 and be long enough for every field that tag reads from
    /// offset 4 on.
    /// </summary>
    public static bool Parse(byte[] cmd_)
    {
        byte tagMessageType = cmd_[0];
        switch (tagMessageType)
        {
            case 1:
                {
                    int index = 4;
                    byte result = cmd_[index++];
                    //曾经通关的数量
                    ushort count = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    for (int i = 0; i < count; i++)
                    {
                        if (i >= ElementCount(GlobalRef.s_ri.m_instances))
                        {
                            index += 4;
                            continue;
                        }
                        GlobalRef.s_ri.m_instances[i].instanceId = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        GlobalRef.s_ri.m_instances[i].chapterId = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        Debug.Log("Recv instance id:" + GlobalRef.s_ri.m_instances[i].instanceId + ", chapter id:" + GlobalRef.s_ri.m_instances[i].chapterId);
                    }
                    // The wait overlay is turned on, not off, so it stays visible while the
                    // Instance scene loads.
                    GlobalRef.s_ri.m_instanceInited = true;
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                    GlobalRef.LoadSceneLevel("Instance");
                    break;
                }
            case 3:
                {
                    int index = 4;
                    // The layout is status, king byte, then on success a 16-bit extra gold, a
                    // 32-bit gold and four 16-bit values. The king byte is stored whatever the
                    // status is.
                    GlobalRef.s_ri.m_instanceResult.ret = cmd_[index++];
                    byte kingresult = 0;
                    kingresult = cmd_[index]; index++;
                    // m_currClickInstanceId is 1-based: with 3 entries, id 2 overwrites index 1
                    // and id 4 is appended as the fourth entry.
                    if (GlobalRef.s_ri.m_currClickInstanceId > s_kingGenral.Count)
                    {
                        s_kingGenral.Add(kingresult);
                    }
                    else
                    {
                        s_kingGenral[GlobalRef.s_ri.m_currClickInstanceId - 1] = kingresult;
                    }
                    if (GlobalRef.s_ri.m_instanceResult.ret == 0)
                    {
                        // The score is recorded before the reward fields are read.
                        // m_fightWinOrFailed becomes 0 on success and 1 or 2 on failure.
                        GlobalRef.s_gr.AddInstanceSoce(GlobalRef.s_ri.m_currClickInstanceId, GlobalRef.s_ri.m_currScore, GlobalRef.s_ri.m_masterScore);
                        GlobalRef.s_ri.m_instanceResult.extraGold = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        GlobalRef.s_ri.m_instanceResult.gold = BitConverter.ToUInt32(cmd_, index);
                        index += 4;
                        // The extra exp of the four colours, in the order they were sent.
                        GlobalRef.s_ri.m_totalYellowNum_temp = BitConverter.ToUInt16(cmd_, index);
                        GlobalRef.s_ri.m_totalGreenNum_temp = BitConverter.ToUInt16(cmd_, index + 2);
                        GlobalRef.s_ri.m_totalBlueNum_temp = BitConverter.ToUInt16(cmd_, index + 4);
                        GlobalRef.s_ri.m_totalRedNum_temp = BitConverter.ToUInt16(cmd_, index + 6);
                        index += 8;
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                        GlobalRef.s_ri.m_fightWinOrFailed = 0;
                        GlobalRef.LoadSceneLevel("Reward");
                    }
                    else
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);

                        // A failure is graded by score. With m_masterScore 1000 the threshold is
                        // 850, so a current score of 850 or less gives 2, and 851 or more gives 1.
                        if (GlobalRef.s_ri.m_masterScore * 0.85 >= GlobalRef.s_ri.m_currScore)
                        {
                            GlobalRef.s_ri.m_fightWinOrFailed = 2;
                        }
                        else
                        {
                            GlobalRef.s_ri.m_fightWinOrFailed = 1;
                        }
                        Debug.Log("PARA_RET_CHALLENGE_INSTANCE_RESULT-----Error");
                        // m_exitFightByUser == 1 returns to the Instance scene; any other value
                        // shows the Reward scene even after a failure.
                        if (GlobalRef.s_ri.m_exitFightByUser == 1)
                            GlobalRef.LoadSceneLevel("Instance");
                        else
                            GlobalRef.LoadSceneLevel("Reward");
                    }
                    break;
                }
            case 2:
                {
                    int index = 4;
                    GlobalRef.s_ri.m_instanceResult.ret = cmd_[index++];
                    // On status 0 the Fight scene is loaded only when m_objInstance is null;
                    // otherwise its Test method is called instead. The wait overlay is left as it
                    // is on success.
                    if (GlobalRef.s_ri.m_instanceResult.ret == 0)
                    {
                        GlobalRef.s_ri.m_currentFightType = EFightType.NormalInstance;
                        if (GlobalRef.s_ri.m_objInstance != null)
                        {
                            GlobalRef.s_ri.m_objInstance.Test();
                        }
                        else
                        {
                            GlobalRef.LoadSceneLevel("Fight");
                        }
                    }
                    else if (GlobalRef.s_ri.m_instanceResult.ret == 8)
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                        Debug.Log("STAMINA_Not_Enough..stamina...Error");
                        
                    }
                    else
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                        Debug.Log("PARA_RET_CHALLENGE_INSTANCE_RESULT: " + GlobalRef.s_ri.m_instanceResult.ret);
                        MainLogic.NetErrCode(tagMessageType, GlobalRef.s_ri.m_instanceResult.ret);
                    }
                    break;
                }
            case 4:
                {
                    int index = 4;
                    // The relive status is stored for success and failure alike; this case only
                    // logs the outcome.
                    GlobalRef.s_ri.m_reliveResult = cmd_[index++];
                    if (GlobalRef.s_ri.m_reliveResult == 0)
                    {
                        Debug.Log("ReliveResult Success");
                    }
                    else
                    {
                        Debug.Log("ReliveResult Error");
                    }
                    break;
                }
            case 5:
                {
                    // The list is cleared first, so a reply with count 0 leaves it empty. Each
                    // entry's fields are read in this order: char id, name, pet level, pet id,
                    // friend flag.
                    s_recommendFriendInfo.Clear();

                    int index = 4;
                    byte ret = cmd_[index++];
                    ushort count = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    for (int i = 0; i < count; i++)
                    {
                        RecommendFriendInfo iter = new RecommendFriendInfo();
                        iter.charId = BitConverter.ToUInt64(cmd_, index);
                        index += 8;
                        iter.name = BitConverter.ToChar(cmd_, index);
                        index += 1;
                        iter.petlevel = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        iter.petid = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        iter.isFriend = cmd_[index];
                        s_recommendFriendInfo.Add(iter);
                    }
                    s_recommendFriendInited = true;
                    //关闭等待消息窗口
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case 6:
                {
                    byte pass = 0;
                    byte isKing = 0;
                    uint score = 0;
                    ushort barrierId = 0;
            
                    // All nine lists are emptied before reading, so the reply fully replaces the
                    // previous records, including king flags written by tag 3 or by ParseKing.
                    s_generalScore.Clear();
                    s_passGeneral.Clear();
                    s_difficultScore.Clear();
                    s_passDifficult.Clear();
                    s_purgatoryScore.Clear();
                    s_passPurgatory.Clear();
                    s_kingGenral.Clear();
                    s_kingDifficult.Clear();
                    s_kingPurgatory.Clear();

                    int index = 4;
                    // A 16-bit block count follows. Block 0 fills the general lists, block 1 the
                    // difficult lists and block 2 the purgatory lists. Any block past the third is
                    // only logged, and none of its bytes are read.
                    ushort barrierTypeCount = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    for (int i = 0; i < barrierTypeCount; i++)
                    {
                        switch (i)
                        {
                            //普通场
                            case 0:
                                // Each block starts with a 16-bit record count, which is also
                                // stored as the last id of that difficulty. That many 6-byte
                                // records follow, each a pass byte, a king byte and a 32-bit
                                // score, so a count of 3 takes 2 + 18 bytes.
                                barrierId = BitConverter.ToUInt16(cmd_, index);
                                GlobalRef.s_ri.m_lastGeneralId = barrierId;
                                index += 2;
                                for (int j = 0; j < barrierId; j++)
                                {
                                    pass = cmd_[index];
                                    index++;
                                    s_passGeneral.Add(pass);

                                    isKing = cmd_[index];
                                    index++;
                                    s_kingGenral.Add(isKing);

                                    score = BitConverter.ToUInt32(cmd_, index);
                                    index += 4;
                                    s_generalScore.Add(score);
                                }
                                break;

                            //精英场        
                            case 1:
                                barrierId = BitConverter.ToUInt16(cmd_, index);
                                GlobalRef.s_ri.m_lastDifficultId = barrierId;
                                index += 2;
                                for (int j = 0; j < barrierId; j++)
                                {
                                    pass = cmd_[index];
                                    index++;
                                    s_passDifficult.Add(pass);

                                    isKing = cmd_[index];
                                    index++;
                                    s_kingDifficult.Add(isKing);

                                    score = BitConverter.ToUInt32(cmd_, index);
                                    index += 4;
                                    s_difficultScore.Add(score);

                                    // The difficult barrier is marked open once its block holds at
                                    // least one record; a count of 0 leaves m_openDiffcultBarrier
                                    // untouched.
                                    GlobalRef.s_ri.m_openDiffcultBarrier = true;
                                }
                                break;

                            //炼狱场   
                            case 2:
                                barrierId = BitConverter.ToUInt16(cmd_, index);
                                GlobalRef.s_ri.m_lastPurgatoryId = barrierId;
                                index += 2;
                                for (int j = 0; j < barrierId; j++)
                                {
                                    pass = cmd_[index];
                                    index++;
                                    s_passPurgatory.Add(pass);

                                    isKing = cmd_[index];
                                    index++;
                                    s_kingPurgatory.Add(isKing);

                                    score = BitConverter.ToUInt32(cmd_, index);
                                    index += 4;
                                    s_purgatoryScore.Add(score);

                                    // The purgatory flag follows the same rule: set only when its
                                    // block has a record.
                                    GlobalRef.s_ri.m_openPurgatoryBarrier = true;
                                }
                                break;
                            default:
                                Debug.Log("Error , do not find the number"); break;

                        }
                    }
                    break;
                }
            case 7:
                {
                    int index = 4;
                    ushort count = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    // One byte per entry. Bytes beyond toolFirstFree's length are still stepped
                    // over, so the count decides how far the index moves.
                    for (int i = 0; i < count; i++)
                    {
                        if (i < ElementCount(GlobalRef.s_ri.m_myBase.toolFirstFree))
                        {
                            GlobalRef.s_ri.m_myBase.toolFirstFree[i] = cmd_[index];
                        }
                        index++;
                    }
                    break;
                }
			case 8:
				{
					int index = 4;
					byte ret = cmd_[index++];
					if (ret==0)
					{
						//延长战斗成功
						s_retExtendFightTime = true;
					}
					else
					{
						Debug.Log("REQ EXTEND FAIL!");
					}
					// Both outcomes close the wait overlay; only status 0 raises
					// s_retExtendFightTime.
					GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
					GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
					break;
				}

            //最后一关,再次挑战结果
            case 9:
                {
                    int index = 4;
                    byte ret = cmd_[index++];
                    // Status handling matches tag 2, but success always loads the Fight scene with
                    // fight type 2.
                    if (ret == 0)
                    {
                        GlobalRef.s_ri.m_currentFightType = 2;
                        GlobalRef.LoadSceneLevel("Fight");
                    }
                    else if (ret == 8)
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                        Debug.Log("STAMINA_Not_Enough..stamina...Error");
                     }
                    else
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                        Debug.Log("PARA_RET_CHALLENGE_INSTANCE_RESULT: " + ret);
                        MainLogic.NetErrCode(tagMessageType, ret);
                    }

                    break;
                }

            case 10:
                {
                    int index = 4;
                    byte ret = cmd_[index++];
                    if (ret == 0)
                    {
                        Debug.Log("PARA_RET_ENDLESS_CHALLENGE_RESULT-----Success");
                    }
                    else
                    {
                        Debug.Log("PARA_RET_ENDLESS_CHALLENGE_RESULT-----Error");
                    }
                    // Both outcomes keep the wait overlay on and load the Result scene; the status
                    // only changes the log line.
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                    GlobalRef.LoadSceneLevel("Result");
                    break;
                }
            case 11:
                {
                    int index = 4;
                    byte ret = cmd_[index++];
                    // Only status 0 calls FightScore's UsePropCallBack; any other status has no
                    // effect.
                    if (ret == 0)
                    {
                        FightScore fightscore = FightScore.Instance;
                        fightscore.UsePropCallBack();                       
                    }

                    break;
                }
            default:
                {
                    // Unknown tags are logged and still return true.
                    Debug.Log("Get unknown instance param: " + tagMessageType);
                    break;
                }
        }
        return true;
    }
}
