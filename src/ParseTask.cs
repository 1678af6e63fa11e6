/*
 * Decodes binary server messages about achievements, tasks and activities and applies them to the
 * shared state in GlobalRef.s_ri. Parse picks a branch from the command id in byte 0, and every
 * branch starts reading at byte 4. Replies carry a one-byte error code there, with their count or
 * id after it. Notifications have no error code, so their 16-bit record count starts at byte 4.
 * Multi-byte fields are read with BitConverter in the platform's byte order. Parsed records are
 * merged into shared lists, mostly by replacing an entry with the same id in place or by appending
 * it, and refresh flags are raised for code that redraws from that state.
 */
using UnityEngine;
using System;

/// <summary>
/// Holds only the static Parse method; the constructor sets nothing.
/// </summary>
public class ParseTask
{
    public ParseTask()
    {
    }

    /// <summary>
    /// Takes a whole message with the command id at index 0 and changes GlobalRef.s_ri to match. A
    /// buffer shorter than the fields and counts it announces makes the array index or BitConverter
    /// reads throw, and any state already changed stays changed.
    /// </summary>
    public static bool Parse(byte[] cmd_)
    {
        // No branch reads bytes 1 to 3.
        switch (cmd_[0])
        {
            case (byte)ECL_COMMIT_TASK.T2C_GIVE_ACHIEVE_REQ:
                {
                    // Layout: byte 4 is the error code, bytes 5-6 the record count, then 6-byte
                    // records of a 16-bit id and a 32-bit count. With two records they start at
                    // bytes 7 and 13, and the data ends before byte 19.
                    ushort offset = 4;
                    byte errcode = cmd_[offset++];
                    if (errcode == 0)
                    {
                        ushort size = BitConverter.ToUInt16(cmd_, offset);
                        offset += 2;
                        for (ushort i = 0; i < size; i++)
                        {
                            AchieveInfo info = new AchieveInfo();
                            info.achieveid = BitConverter.ToUInt16(cmd_, offset);
                            offset += 2;
                            info.achieveidCount = BitConverter.ToUInt32(cmd_, offset);
                            offset += 4;
                            Debug.Log("init achieve: " + info.achieveid + " num:" + info.achieveidCount);
                            // Entries are appended without checking their id, so ids repeated
                            // across replies stay as separate entries; only the add notification
                            // below merges by id.
                            GlobalRef.s_ri.m_achieveInfoList.Add(info);
                        }
                        // Set only on success; the error path leaves the flag as it was.
                        GlobalRef.s_ri.m_bRefreshAchieve = true;
                    }
                    else
                    {
                        MainLogic.NetErrCode(cmd_[0], errcode);
                    }
                    break;
                }
            case (byte)ECL_COMMIT_TASK.T2C_ADD_ACHIEVE_NTF:
                {
                    // With no error code, the count sits at bytes 4-5 and the first 6-byte record
                    // begins at byte 6.
                    ushort offset = 4;
                    ushort size = BitConverter.ToUInt16(cmd_, offset);
                    offset += 2;
                    for (ushort i = 0; i < size; i++)
                    {
                        AchieveInfo info = new AchieveInfo();
                        info.achieveid = BitConverter.ToUInt16(cmd_, offset);
                        offset += 2;
                        info.achieveidCount = BitConverter.ToUInt32(cmd_, offset);
                        offset += 4;
                        Debug.Log("add achieve: " + info.achieveid + " num:" + info.achieveidCount);
                        bool found = false;
                        // Linear search by id. A match is replaced at the same index, since
                        // RemoveAt followed by Insert keeps list order; if nothing matches, the
                        // record is appended after the loop.
                        for (ushort j = 0; j < GlobalRef.s_ri.m_achieveInfoList.Count; j++)
                        {
                            AchieveInfo pTmpInfo = GlobalRef.s_ri.m_achieveInfoList[j];
                            if (pTmpInfo.achieveid == info.achieveid)
                            {
                                GlobalRef.s_ri.m_achieveInfoList.RemoveAt(j);
                                GlobalRef.s_ri.m_achieveInfoList.Insert(j, info);
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            GlobalRef.s_ri.m_achieveInfoList.Add(info);
                        }
                    }
                    // Receives the number of records in this message.
                    GlobalRef.s_ri.m_reciveAchieveId = size;
                    GlobalRef.s_ri.m_bRefreshAchieve = true;
                    break;
                }
            case (byte)ECL_COMMIT_TASK.T2C_INITTASK_REQ:
                {
                    ushort offset = 4;
                    // Limits the challenge-task share of m_taskRewardNum to one, however many
                    // challenge tasks arrive with flag 1.
                    bool isFirst = false;
                    byte errcode = cmd_[offset++];
                    if (errcode == 0)
                    {
                        // A successful init replaces all task state: both lists and the counter
                        // are reset before any record is read, so earlier notifications are
                        // discarded.
                        GlobalRef.s_ri.m_taskInfoList.Clear();
                        GlobalRef.s_ri.m_challengeTaskInfoList.Clear();
                        GlobalRef.s_ri.m_taskRewardNum = 0;
                        ushort size = BitConverter.ToUInt16(cmd_, offset);
                        offset += 2;
                        // Each task record is 13 bytes: a flag byte, then 32-bit task id, done
                        // count and receive time. The first record starts at byte 7, after the
                        // error code, and the second at byte 20.
                        for (ushort i = 0; i < size; i++)
                        {
                            TaskInfo info = new TaskInfo();
                            info.isGetReward = cmd_[offset];
                            offset++;
                            info.taskId = BitConverter.ToUInt32(cmd_, offset);
                            offset += 4;
                            info.doneNum = BitConverter.ToUInt32(cmd_, offset);
                            offset += 4;
                            info.receiveTime = BitConverter.ToUInt32(cmd_, offset);
                            offset += 4;

                            // A flag of 0 whose done count has reached the configured maxDoneNum
                            // becomes 2. For example, doneNum 5 with maxDoneNum 5 becomes 2, while
                            // doneNum 4 stays 0.
                            if (info.isGetReward == 0)
                            {
                                if (info.doneNum >= TaskConfigManage.Instance().taskDic[info.taskId].maxDoneNum)
                                {
                                    info.isGetReward = 2;
                                }
                            }

                            // finishType 1 routes the task to the challenge list; any other value
                            // routes it to the normal list.
                            if (TaskConfigManage.Instance().taskDic[info.taskId].finishType == 1)
                            {
                                GlobalRef.s_ri.m_challengeTaskInfoList.Add(info);
                                if (info.isGetReward == 1 && isFirst == false)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum++;
                                    isFirst = true;
                                }
                            }
                            else
                            {
                                GlobalRef.s_ri.m_taskInfoList.Add(info);
                                // Each normal task with flag 1 adds one. Three such tasks plus two
                                // flagged challenge tasks give a counter of 4.
                                if (info.isGetReward == 1)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum += 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        MainLogic.NetErrCode(cmd_[0], errcode);
                    }

                    break;
                }
            case (byte)ECL_COMMIT_TASK.T2C_CHANGETASK_NTF:
                {
                    // Same 13-byte records as the init reply, but the first starts at byte 6
                    // because there is no error code.
                    ushort offset = 4;
                    ushort size = BitConverter.ToUInt16(cmd_, offset);
                    offset += 2;
                    for (ushort i = 0; i < size; i++)
                    {
                        TaskInfo info = new TaskInfo();
                        info.isGetReward = cmd_[offset];
                        offset++;
                        info.taskId = BitConverter.ToUInt32(cmd_, offset);
                        offset += 4;
                        info.doneNum = BitConverter.ToUInt32(cmd_, offset);
                        offset += 4;
                        info.receiveTime = BitConverter.ToUInt32(cmd_, offset);
                        offset += 4;

                        // A matching normal-list entry is replaced only while its stored flag is
                        // 0. Otherwise the search goes on to later entries, and if none matches
                        // with flag 0 the record is not stored in this list. After a replacement
                        // the counter rises by one when the new done count reaches maxDoneNum.
                        for (ushort k = 0; k < GlobalRef.s_ri.m_taskInfoList.Count; k++)
                        {
                            TaskInfo tmpInfo = GlobalRef.s_ri.m_taskInfoList[k];
                            if (tmpInfo.taskId == info.taskId)
                            {
                                TaskInfo tkInfo = GlobalRef.s_ri.m_taskInfoList[k];
                                if (tkInfo.isGetReward == 0)
                                {
                                    GlobalRef.s_ri.m_taskInfoList.RemoveAt(k);
                                    GlobalRef.s_ri.m_taskInfoList.Insert(k, info);
                                    if (info.doneNum >= TaskConfigManage.Instance().taskDic[info.taskId].maxDoneNum)
                                    {
                                        GlobalRef.s_ri.m_taskRewardNum += 1;
                                    }

                                    break;
                                }
                            }
                        }

                        // The challenge list is searched on its own, so an id found in both lists
                        // updates both; here the entry is replaced whatever its flag.
                        for (ushort j = 0; j < GlobalRef.s_ri.m_challengeTaskInfoList.Count; j++)
                        {
                            TaskInfo tmpInfo = GlobalRef.s_ri.m_challengeTaskInfoList[j];
                            if (tmpInfo.taskId == info.taskId)
                            {
                                GlobalRef.s_ri.m_challengeTaskInfoList.RemoveAt(j);
                                GlobalRef.s_ri.m_challengeTaskInfoList.Insert(j, info);

                                // Replacement keeps the size unchanged. A finished challenge task
                                // raises the counter only while the list holds at most two
                                // entries, so with three entries nothing is added.
                                if (GlobalRef.s_ri.m_challengeTaskInfoList.Count <= 2)
                                {
                                    if (info.doneNum >= TaskConfigManage.Instance().taskDic[info.taskId].maxDoneNum)
                                    {
                                        GlobalRef.s_ri.m_taskRewardNum++;
                                        Debug.LogError(info.taskId + "  @@@@@ " + info.isGetReward);
                                    }
                                }


                                break;
                            }
                        }

                    }
                    // Raised even when the count is 0 or no entry matched.
                    GlobalRef.s_ri.m_bRefreshTask = true;
                    Debug.Log("Done Task...ok");

                    break;
                }
            case (byte)ECL_COMMIT_TASK.T2C_NEWTASK_NTF:
                {
                    // New tasks are appended without an id check and marked isNew = 1. They go to
                    // the challenge or normal list by finishType, and the counter is not touched.
                    ushort offset = 4;
                    ushort size = BitConverter.ToUInt16(cmd_, offset);
                    offset += 2;
                    for (ushort i = 0; i < size; i++)
                    {
                        TaskInfo info = new TaskInfo();
                        info.isGetReward = cmd_[offset];
                        offset++;
                        info.taskId = BitConverter.ToUInt32(cmd_, offset);
                        offset += 4;
                        info.doneNum = BitConverter.ToUInt32(cmd_, offset);
                        offset += 4;
                        info.isNew = 1;
                        info.receiveTime = BitConverter.ToUInt32(cmd_, offset);
                        offset += 4;

                        if ((TaskConfigManage.Instance().taskDic[info.taskId].finishType == 1))
                        {
                            GlobalRef.s_ri.m_challengeTaskInfoList.Add(info);
                        }
                        else
                        {
                            GlobalRef.s_ri.m_taskInfoList.Add(info);
                        }

                        Debug.Log("NewTask....ok");
                    }
                    GlobalRef.s_ri.m_bRefreshTask = true;
                    break;
                }
            case (byte)ECL_COMMIT_TASK.T2C_COMMITTASK_RET:
                {
                    // On success the committed task's 32-bit id follows the error code at bytes
                    // 5-8.
                    ushort offset = 4;
                    byte errcode = cmd_[offset++];
                    if (errcode == 0)
                    {
                        uint taskid = BitConverter.ToUInt32(cmd_, offset);
                        offset += 4;
                        // A committed challenge task is removed. The counter drops by one only if
                        // at most one challenge task remains and the counter is positive; for
                        // example, committing one of two leaves one and decrements.
                        for (ushort i = 0; i < GlobalRef.s_ri.m_challengeTaskInfoList.Count; i++)
                        {
                            TaskInfo info = GlobalRef.s_ri.m_challengeTaskInfoList[i];
                            if (info.taskId == taskid)
                            {
                                GlobalRef.s_ri.m_challengeTaskInfoList.RemoveAt(i);

                                if (GlobalRef.s_ri.m_challengeTaskInfoList.Count <= 1 && GlobalRef.s_ri.m_taskRewardNum > 0)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum -= 1;
                                }
                                break;
                            }
                        }

                        // A committed normal task stays in the list. Its element is copied out,
                        // given flag 2 and stored back into the same slot, and the counter is
                        // decremented while it is above 0.
                        for (ushort j = 0; j < GlobalRef.s_ri.m_taskInfoList.Count; j++)
                        {
                            TaskInfo info = GlobalRef.s_ri.m_taskInfoList[j];
                            if (info.taskId == taskid)
                            {
                                TaskInfo taskInfo = GlobalRef.s_ri.m_taskInfoList[j];
                                taskInfo.isGetReward = 2;
                                GlobalRef.s_ri.m_taskInfoList[j] = taskInfo;

                                if (GlobalRef.s_ri.m_taskRewardNum > 0)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum -= 1;
                                }

                                break;
                            }
                        }

                        // Records which task was just committed, for other code to read.
                        GlobalRef.s_ri.m_reciveTaskId = taskid;
                        GlobalRef.s_ri.m_bRefreshTask = true;
                        Debug.Log("CommitTaskRet....ok");
                    }
                    else
                    {
                        Debug.Log("CommitTaskRet....Error");
                        MainLogic.NetErrCode(cmd_[0], errcode);
                    }
                    // Runs after both success and error: hides the LOADING_WAIT indicator and
                    // stops the coroutine named WaitMsgTimeout.
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case (byte)ECL_COMMIT_TASK.T2C_ACTIVITY_INFO_REQ:
                {
                    // Raised before the error check, so it is set even for a failed reply. A
                    // nonzero code leaves the list untouched and is not passed to NetErrCode.
                    GlobalRef.s_ri.m_bDataReflashFlag = true;
                    ushort offset = 4;
                    byte errcode = cmd_[offset++];
                    if (errcode == 0)
                    {
                        // Activity records vary in length: a 32-bit id, a flag byte, a 16-bit
                        // count n, n 32-bit values, a type byte and a 16-bit number, i.e. 10 + 4n
                        // bytes. With n = 3 the next record starts 22 bytes later; n = 0 gives an
                        // empty reachedNum array.
                        ushort size = BitConverter.ToUInt16(cmd_, offset);
                        offset += 2;
                        for (ushort i = 0; i < size; i++)
                        {
                            ClientActivityInfo activity = new ClientActivityInfo();
                            activity.activityId = BitConverter.ToUInt32(cmd_, offset);
                            offset += 4;
                            activity.flag = cmd_[offset++];
                            // For activity 1001, a flag of 0 sets Main.SaveFirstPay to 1 if it was
                            // still 0; this branch does not set it back to 0.
                            if(activity.activityId == 1001)
                            {
                                int activityF = Main.SaveFirstPay;
                                if(activity.flag == 0 && activityF == 0)//不可领取状态
                                {
                                    Main.SaveFirstPay = 1;
                                    Debug.Log("activityId:1001 save 不可领取:" + Main.SaveFirstPay);
                                }
                            }
                            Debug.Log("activityId:" + activity.activityId + " flag:" + activity.flag);
                            ushort num = BitConverter.ToUInt16(cmd_, offset);
                            offset += 2;
                            activity.reachedNum = new uint[num];
                            Debug.Log(" num:" + num);
                            for (int j = 0; j < num; j++)
                            {
                                activity.reachedNum[j] = BitConverter.ToUInt32(cmd_, offset);
                                offset += 4;
                                Debug.Log(" key:" + j + " value:" + activity.reachedNum[j]);
                            }
                            Debug.Log("\n");
                            activity.getType = cmd_[offset++];
                            activity.getNum = BitConverter.ToUInt16(cmd_, offset);
                            offset += 2;

                            // Id-0 records are still read so the offset stays aligned, then
                            // dropped. Others are marked active and upserted by id, keeping their
                            // position when an entry already exists.
                            if (activity.activityId > 0)
                            {
                                activity.active = true;
                                if (GlobalRef.s_ri.m_ActivityInfoList.Exists(q => { return q.activityId == activity.activityId; }))
                                {
                                    for (int j = 0; j < GlobalRef.s_ri.m_ActivityInfoList.Count; j++)
                                    {
                                        if (GlobalRef.s_ri.m_ActivityInfoList[j].activityId == activity.activityId)
                                        {
                                            GlobalRef.s_ri.m_ActivityInfoList.RemoveAt(j);
                                            GlobalRef.s_ri.m_ActivityInfoList.Insert(j, activity);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    GlobalRef.s_ri.m_ActivityInfoList.Add(activity);
                                }
                            }
                        }

                        // Logs every stored id followed by a colon, e.g. "1001:2003:".
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        GlobalRef.s_ri.m_ActivityInfoList.ForEach(q =>
                        {
                            sb.Append(q.activityId + ":");
                        });
                        Debug.Log(sb.ToString());

                        // Recomputed over the whole stored list, including entries kept from
                        // earlier messages: true if any entry has flag 1.
                        GlobalRef.s_ri.GainActivityRew = false;
                        foreach (var info in GlobalRef.s_ri.m_ActivityInfoList)
                        {
                            if (info.flag == 1)
                            {
                                GlobalRef.s_ri.GainActivityRew = true;
                                break;
                            }
                        }
                    }

                    break;
                }
            case (byte)ECL_COMMIT_TASK.T2C_ACTIVITY_READ_RET:
                {
                    // As in the info reply, the flag is raised before the error check.
                    GlobalRef.s_ri.m_bDataReflashFlag = true;
                    ushort offset = 4;
                    byte errcode = cmd_[offset++];
                    uint activityId = 0;
                    if (errcode == 0)
                    {
                        // Success layout: the activity id at bytes 5-8, a 16-bit count at 9-10,
                        // then records in the info reply's variable-length format from byte 11.
                        activityId = (BitConverter.ToUInt32(cmd_, offset)); offset += 4;
                        ushort size = BitConverter.ToUInt16(cmd_, offset);
                        offset += 2;
                        for (ushort i = 0; i < size; i++)
                        {
                            ClientActivityInfo activity = new ClientActivityInfo();
                            activity.activityId = BitConverter.ToUInt32(cmd_, offset);
                            offset += 4;
                            activity.flag = cmd_[offset++];
                            Debug.LogError("activityId:" + activity.activityId + " flag:" + activity.flag);
                            ushort num = BitConverter.ToUInt16(cmd_, offset);
                            offset += 2;
                            activity.reachedNum = new uint[num];
                            Debug.Log(" num:" + num);
                            for (int j = 0; j < num; j++)
                            {
                                activity.reachedNum[j] = BitConverter.ToUInt32(cmd_, offset);
                                offset += 4;
                                Debug.Log(" key:" + j + " value:" + activity.reachedNum[j]);
                            }
                            activity.getType = cmd_[offset++];
                            activity.getNum = BitConverter.ToUInt16(cmd_, offset);
                            offset += 2;

                            if (activity.activityId > 0)
                            {
                                activity.active = true;
                                if (GlobalRef.s_ri.m_ActivityInfoList.Exists(q => { return q.activityId == activity.activityId; }))
                                {
                                    for (int j = 0; j < GlobalRef.s_ri.m_ActivityInfoList.Count; j++)
                                    {
                                        if (GlobalRef.s_ri.m_ActivityInfoList[j].activityId == activity.activityId)
                                        {
                                            GlobalRef.s_ri.m_ActivityInfoList.RemoveAt(j);
                                            GlobalRef.s_ri.m_ActivityInfoList.Insert(j, activity);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    GlobalRef.s_ri.m_ActivityInfoList.Add(activity);
                                }
                            }
                        }
                    }
                    else
                    {
                        // On error the id is still read from bytes 5-8. The first entry equal to
                        // it is removed from m_ReturnFailedActivity, and ids of 1001 or more are
                        // appended again, so such an id moves to the end rather than being added a
                        // second time.
                        activityId = (BitConverter.ToUInt32(cmd_, offset)); offset += 4;
                        for (int j = 0; j < GlobalRef.s_ri.m_ReturnFailedActivity.Count; j++)
                        {
                            if (GlobalRef.s_ri.m_ReturnFailedActivity[j] == activityId)
                            {
                                GlobalRef.s_ri.m_ReturnFailedActivity.RemoveAt(j);
                                break;
                            }
                        }
                        if (activityId >= 1001)
                        {
                            GlobalRef.s_ri.m_ReturnFailedActivity.Add(activityId);
                        }
                        Debug.Log("error: " + errcode);
                    }

                    // activityId comes from bytes 5-8 on both paths, and the chain below raises at
                    // most one range flag. Ranges are half-open: 4500 sets m_bDataReflashYXLB,
                    // 6000 falls in the 6000-6999 branch, 7001 sets m_bDataReflashFlagBSZZL, and
                    // 7500 or 1001 set none.
                    GlobalRef.s_ri.RefreshTishi = true;
                    if (activityId == 7001)
                    {
                        GlobalRef.s_ri.m_bDataReflashFlagBSZZL = true;
                    }
                    else if (activityId >= 5000 && activityId < 6000)
                    {
                        GlobalRef.s_ri.m_bDataReflashSJYJ = true;
                    }
                    else if ((activityId >= 3000 && activityId < 4000))
                    {
                        GlobalRef.s_ri.m_bDataReflashTZGK = true;
                    }
                    else if ((activityId >= 4000 && activityId < 5000))
                    {
                        GlobalRef.s_ri.m_bDataReflashYXLB = true;
                    }
                    else if (activityId >= 2000 && activityId < 3000)
                    {
                        GlobalRef.s_ri.m_bDataReflashDLYL = true;
                    }
                    else if (activityId >= 6000 && activityId < 7000)
                    {
                        GlobalRef.s_ri.m_bDataReflashYX5ZS = true;
                    }
                    else if (activityId >= 8000 && activityId < 9000)
                    {
                        GlobalRef.s_ri.m_bDataReflashDHSD = true;
                    }
                    break;
                }
            default:
                // Unknown command ids are only logged; no state changes.
                Debug.Log("Get unknown Task param: " + cmd_[0]);
                break;
        }

        // Reached for handled, unknown and error messages alike, so the return value does not tell
        // them apart.
        return true;
    }
}
