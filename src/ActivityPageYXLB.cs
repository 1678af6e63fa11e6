/*
 * Drives the detail page for activity type 4001. Start finds and opens the panel named by
 * mStrObjType under UIActivityWin. Update passes getYXLBInfo to the panel's own Refresh the first
 * time the data exists, and again whenever GlobalRef.s_ri.m_bDataReflashYXLB is set; it then
 * clears that flag and the loading indicator.
 */
using UnityEngine;

public class ActivityPageYXLB : MonoBehaviour
{
    private const int kItemHeight = 240;

    private UIActivityPage1Win mPage1Win = null;
    private bool mRefreshData = false;
    public string mStrObjType = "obj_yxlb";
    // Use this for initialization
    void Start()
    {
        Debug.Log("ActivityPage1 Start");
        UIActivityWin winUIActivityWin = GameObject.Find("UIActivityWin").GetComponent<UIActivityWin>();
        if (mPage1Win == null)
        {
            mPage1Win = winUIActivityWin.transform.FindChild("UIActivityDetailWin/" + mStrObjType).GetComponent<UIActivityPage1Win>();
            mPage1Win.Open();
        }
        mRefreshData = false;
    }

    /// <summary>
    /// The clicked object's name is parsed as the activity id to commit. A name that is not a
    /// decimal number makes uint.Parse throw.
    /// </summary>
    private void OnToYXLBBtn(GameObject go)
    {
        if (go.name != null)
        {
            Debug.Log(go.name);
            uint id = uint.Parse(go.name);
            Activity.CommitActivity(id);
            Activity.Singleton.SetRewardInfo(0, 0);
        }
    }

    void OnDestroy()
    {
        
    }

    public void Hide()
    {
        if (null != mPage1Win)
        {
            mPage1Win.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        if (null != mPage1Win)
        {
            mPage1Win.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // First fill, once data for type 4001 is present. Later fills happen only through the
        // refresh flag below.
        if (Activity.hasActivityTypeData(4001) && !mRefreshData)
        {
            mPage1Win.Refresh(Activity.Singleton.getYXLBInfo(), Activity.EStateActivity.SA_YXLB);
            mRefreshData = true;
        }

        if (GlobalRef.s_ri.m_bDataReflashYXLB)
        {
            mPage1Win.Refresh(Activity.Singleton.getYXLBInfo(), Activity.EStateActivity.SA_YXLB);
            GlobalRef.s_ri.m_bDataReflashYXLB = false;
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
            Activity.RewardShow(null);
        }
    }
}
