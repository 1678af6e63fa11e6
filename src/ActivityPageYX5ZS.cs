/*
 * Drives a hero-activity detail page keyed by task 6001. Start finds and opens the panel named by
 * mStrObjType. Update calls Refresh the first time the data exists and again whenever
 * GlobalRef.s_ri.m_bDataReflashYX5ZS is set, clearing that flag and the loading indicator. Refresh
 * takes the first hero activity config and its client progress record, removes that record from
 * the shared list, and fills the reward slots, dates, title art and button state. The claim
 * handler commits 6001, removes the button's handler and shows the loading indicator until the
 * next refresh.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ActivityPageYX5ZS : MonoBehaviour
{
    /// <summary>
    /// Used both as the id that Update checks for data and as the id that the claim button commits.
    /// </summary>
    private const int kPage0TaskId = 6001;

    private UIActivityPage3Win mPage3Win = null;
    private bool mRefreshData = false;
    public string mStrObjType = "obj_yx5zs";
    // Use this for initialization
    void Start()
    {
        Debug.Log("ActivityPageYX5ZS Start");
        UIActivityWin winUIActivityWin = GameObject.Find("UIActivityWin").GetComponent<UIActivityWin>();
        if (mPage3Win == null)
        {
            mPage3Win = winUIActivityWin.transform.FindChild("UIActivityDetailWin/" + mStrObjType).GetComponent<UIActivityPage3Win>();
            mPage3Win.Open();
        }
        mRefreshData = false;
    }

    void OnDestroy()
    {
        
    }

    /// <summary>
    /// The handler is removed before the commit result comes back, so further clicks do nothing
    /// until a Refresh with flag 1 adds it again.
    /// </summary>
    private void OnToRewardBtn(GameObject go)
    {
        Debug.Log("领取奖励");
        if (null != go)
        {
            Activity.CommitActivity(kPage0TaskId);
            mPage3Win.SetClickEvent(null, 0);
            Activity.Singleton.SetRewardInfo(0, 0);
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        }
    }

    public void Hide()
    {
        if (null != mPage3Win)
        {
            mPage3Win.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        if (null != mPage3Win)
        {
            mPage3Win.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (Activity.hasActivityTypeData(kPage0TaskId) && !mRefreshData)
        {
            Refresh();
            mRefreshData = true;
        }

        if (GlobalRef.s_ri.m_bDataReflashYX5ZS)
        {
            Refresh();
            GlobalRef.s_ri.m_bDataReflashYX5ZS = false;
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
            Activity.RewardShow(null);
        }
    }

    private void Refresh()
    {
        // Only the first entry of heroActivityList is shown. An empty list makes this index throw.
        HeroActivityConf ac = ActivityConfigManager.Instance().heroActivityList[0];
        int count = ac.itemType.Count();
        int index = Activity.getListIdByActivityId(ac.id);
        // A negative index means no client progress record exists, and the page is left unchanged.
        if (index < 0)
        {
            return;
        }
        ClientActivityInfo data = new ClientActivityInfo();
        ClientActivityInfo srcData = GlobalRef.s_ri.m_ActivityInfoList[index];
        // A record with flag 3 stops the refresh here and stays in the shared list.
        if (srcData.flag == 3)
        {
            return;
        }
        if (srcData != null)
        {
            data.active = srcData.active;
            data.reachedNum = srcData.reachedNum;
            data.flag = srcData.flag;
            // The values are copied into data, then the record is taken out of the shared list.
            // srcData is still read below for its flag.
            GlobalRef.s_ri.m_ActivityInfoList.Remove(srcData);
        }
        // Slots are filled only when the number of reached values equals the number of item types.
        // Otherwise only the button state is updated.
        if (count > 0 && data.reachedNum.Count() == count)
        {
            for (int i = 0; i < count; i++)
            {
                string icon = "" + ac.itemType[i];
                // Despite its name, this is the reached progress for slot i. finishCondition[i] is
                // passed as the target.
                int needNum = (int)data.reachedNum[i];
                mPage3Win.SetRewardByIndex(i, icon, needNum, ac.finishCondition[i]);
            }
            if (ac.startTime != null && ac.startTime.Length > 0 && ac.finishTime != null && ac.finishTime.Length > 0)
            {
                mPage3Win.SetContent(ac.startTime + "-" + ac.finishTime, ac.activityDesc);
            }
            if (null != ac.title && null != ac.rewardValue && ac.rewardValue.Count() > 0)
            {
                // The title and the first reward value, converted to a string, are handed to the
                // panel together.
                mPage3Win.SetGirl(ac.title, "" + ac.rewardValue[0]);
            }


            // srcData.flag is the same value that was copied into data.flag. Flag 1 attaches the
            // claim handler, and the flag is always passed so the panel can show the matching
            // state.
            if (srcData.flag == 1)
            {
                mPage3Win.SetClickEvent(OnToRewardBtn, srcData.flag);
            }
            else
            {
                mPage3Win.SetClickEvent(null, srcData.flag);
            }
        }
        else
        {
            mPage3Win.SetClickEvent(null, srcData.flag);
        }
    }
}
