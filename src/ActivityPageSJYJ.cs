/*
 * Drives one activity detail page. Start finds the panel named by mStrObjType under the
 * UIActivityWin object and opens it. Update fills that panel the first time the data for task 5001
 * exists, and again each time GlobalRef.s_ri.m_bDataReflashSJYJ is set; it then clears that flag
 * and the loading-wait indicator. Refresh reads the first configured entry and its client progress
 * record, shows item progress, the reward row and the button state, and wires the claim handler.
 * The claim handler commits task 5001 and turns the loading indicator on; Update turns it off
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ActivityPageSJYJ : MonoBehaviour
{
    /// <summary>
    /// Used both as the id that Update checks for data and as the id that the claim button commits.
    /// </summary>
    private const int kPage0TaskId = 5001;

    private UIActivityPage2Win mPage2Win = null;
    /// <summary>
    /// Stays false until the first data-driven Refresh has run. Refresh reads it to decide whether
    /// to build the reward row.
    /// </summary>
    private bool mRefreshData = false;
    private GameObject m_RewardAni = null;
    public string mStrObjType = "obj_sjyj";
    // Use this for initialization
    void Start()
    {
        Debug.Log("ActivityPageSJYJ Start");
        UIActivityWin winUIActivityWin = GameObject.Find("UIActivityWin").GetComponent<UIActivityWin>();
        // The panel is found by the path "UIActivityDetailWin/" plus mStrObjType, so the value set
        // in the inspector must match a child's name.
        this.mPage2Win = winUIActivityWin.transform.FindChild("UIActivityDetailWin/" + mStrObjType).GetComponent<UIActivityPage2Win>();
        mPage2Win.Open();
        mRefreshData = false;
    }

    void OnDestroy()
    {
        m_RewardAni = null;
    }

    /// <summary>
    /// Refresh registers this handler only when the record's flag is 1. Otherwise the button has no
    /// click handler.
    /// </summary>
    private void OnToRewardBtn(GameObject go)
    {
        Debug.Log("收集奖励");
        if (null != go)
        {
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
            Activity.CommitActivity(kPage0TaskId);
            Activity.Singleton.SetRewardInfo(0, 0);
        }
    }

    public void Hide()
    {
        if (null != this.mPage2Win)
        {
            this.mPage2Win.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        if (null != this.mPage2Win)
        {
            this.mPage2Win.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // First fill. mRefreshData is set only after Refresh returns, so this first call still
        // builds the reward row.
        if (Activity.hasActivityTypeData(kPage0TaskId) && !mRefreshData)
        {
            Refresh();
            mRefreshData = true;
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
        }

        // A request to refresh again, coming from outside this class. It is cleared here so each
        // request runs only once.
        if (GlobalRef.s_ri.m_bDataReflashSJYJ)
        {
            Refresh();
            GlobalRef.s_ri.m_bDataReflashSJYJ = false;
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
            Activity.RewardShow(null);
        }
    }

    public void Refresh()
    {
        ActivityInfo activityInfo = Activity.Singleton.getSJYJInfo();
        // Only the first configured entry, idlist[0], is shown. With an empty or null list the
        // panel is left unchanged.
        if (activityInfo.idlist != null && activityInfo.idlist.Count > 0)
        {
            int i = 0;
            ActivityConf ac = activityInfo.idlist[0];
            if (ac.startTime != null && ac.startTime.Length > 0 && ac.finishTime != null && ac.finishTime.Length > 0)
            {
                mPage2Win.SetContent(ac.startTime + "-" + ac.finishTime, ac.activityDesc);
            }

            int count = ac.itemType.Count();
            int index = Activity.getListIdByActivityId(ac.id);
            // A negative index means no client progress record exists for this activity id. In
            // that case only the date and description text may have been updated.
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
            if (activityInfo != null)
            {
                data.active = srcData.active;
                data.reachedNum = srcData.reachedNum;
                data.flag = srcData.flag;
                // The record's fields are copied into data first and then the record is removed
                // from the shared list. The rest of the method reads only the copy.
                GlobalRef.s_ri.m_ActivityInfoList.Remove(srcData);
            }
            // Progress is drawn only when the number of reached values equals the number of item
            // types. Otherwise the button is left without a click handler.
            if (count > 0 && data.reachedNum.Count() == count)
            {
                List<string> leftIcons = new List<string>();
                List<int> currentNums = new List<int>();
                List<int> totalNums = new List<int>();
                for (i = 0; i < count; i++)
                {
                    string icon = Activity.Singleton.iconByType(ac.itemType[i]);
                    leftIcons.Add(icon);
                    int srcCurNum = (int)data.reachedNum[i];
                    // Negative progress is clamped to zero. For example, reachedNum [-1, 4] with
                    // finishCondition [10, 5] gives current [0, 4] and totals [10, 5].
                    if (srcCurNum < 0)
                    {
                        srcCurNum = 0;
                    }
                    currentNums.Add(srcCurNum);
                    totalNums.Add(ac.finishCondition[i]);
                }
                mPage2Win.SetLine0Items(leftIcons, currentNums, totalNums);

                // The reward row depends only on the config, so it is built during the first fill
                // and skipped on later refreshes.
                if (!mRefreshData)
                {
                    count = ac.rewardType.Count();
                    if (count > 0)
                    {
                        leftIcons.Clear();
                        currentNums.Clear();
                        for (i = 0; i < count; i++)
                        {
                            // The reward type number is converted to a string and passed as the
                            // icon name. rewardValue must have at least as many entries as
                            // rewardType.
                            leftIcons.Add(ac.rewardType[i] + "");
                            currentNums.Add(ac.rewardValue[i]);
                        }
                        mPage2Win.SetLine1Items(leftIcons, currentNums);
                    }
                }
                

                // Flag 1 makes the button clickable. SetBtnData receives the same flag so the
                // panel can show the matching button state.
                if (data.flag == 1)
                {
                    mPage2Win.SetClickEvent(OnToRewardBtn);
                }
                else
                {
                    mPage2Win.SetClickEvent(null);
                }
                mPage2Win.SetBtnData(data.flag);
            }
            else
            {
                mPage2Win.SetClickEvent(null);
            }
        }
    }
}
