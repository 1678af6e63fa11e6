/*
 * Drives an activity page laid out like the rotator page: ten reward slots under obj_zp, time and
 * content labels, a timer label and one button. The constructor allocates ten-entry slot arrays.
 * OnInit fills them by path and caches the other widgets, and it must precede every setter.
 * SetReward hands each entry to SetRewardByIndex, which writes an icon and a "count/max" label.
 * SetClickEvent swaps the button's click handler, and SetContent fills the labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIActivityPage5Win : UIWin
{

    public UIActivityPage5Win()
        : base(WinID.UIActivityPage0Win)
    {
        mRewardSprite = new UISprite[kDefaultRotatorItemCount];
        mRewardLabel = new UILabel[kDefaultRotatorItemCount];
        Debug.Log("UIActivityPage4Win");
    }


    #region win

    private const int kDefaultRotatorItemCount = 10;
    private const string kBtnUnlockName = "btn_getItems";
    private const string kListItemName = "obj_zp/obj_item_rot";
    private const string KItemSpriteName = "spr_icon";
    private const string KItemLabelName = "lbl_num";
    private const string KLabelContentName = "obj_content/lbl_content";
    private const string KLabelTimeName = "obj_content/lbl_time_content";
    private const string KLabelRotatorTimerName = "obj_content/lbl_rotator_timer";
    private const string KZPGameObjectName = "obj_zp";
    UIButtonMessage mBtnGo;
    UISprite[] mRewardSprite;
    UILabel[] mRewardLabel;

    UILabel mlblTime, mlblContent, mlblGoTimer;
    GameObject mObjZp;

    VoidCallback mMoneyEvent;
    List<string> mRewardSprites;
    List<int> mRewardNums;
    protected override bool OnInit()
    {
        mlblTime = transform.FindChild(KLabelTimeName).GetComponent<UILabel>();
        mlblContent = transform.FindChild(KLabelContentName).GetComponent<UILabel>();
        mObjZp = transform.FindChild(KZPGameObjectName).gameObject;
        mlblGoTimer = transform.FindChild(KLabelRotatorTimerName).GetComponent<UILabel>();
        Debug.Log("UIActivityPage4Win OnInit");
        Transform obj;
        // Each slot path joins the item prefix, the index and the child name; e.g. i = 0 gives
        // obj_zp/obj_item_rot0/lbl_num for the label. All ten paths must exist.
        for (int i = 0; i < kDefaultRotatorItemCount; i++)
        {
            obj = transform.FindChild(kListItemName + i + "/" + KItemSpriteName);
            mRewardSprite[i] = obj.GetComponent<UISprite>();
            obj = transform.FindChild(kListItemName + i + "/" + KItemLabelName);
            mRewardLabel[i] = obj.GetComponent<UILabel>();
        }
        mBtnGo = transform.FindChild(kBtnUnlockName).GetComponent<UIButtonMessage>();
        return true;
    }
    protected override bool OnOpen(params object[] args)
    {

        return true;
    }
    protected override bool OnClose()
    {
        return true;
    }
    void Reset()
    {
    }

    /// <summary>
    /// Assignment replaces any earlier handler; the button's enabled look is not changed here, and
    /// a null cb leaves a handler that does nothing.
    /// </summary>
    public void SetClickEvent(VoidCallbackGo cb)
    {
        if (mBtnGo == null)
            return;
        UIEventListener.Get(mBtnGo.gameObject).onClick = delegate(GameObject go)
        {
            if (cb != null)
            {
                cb(go);
            }
        };
    }

    /// <summary>
    /// nums and numsMax must hold at least as many entries as sprnames, since all three are read at
    /// the same index.
    /// </summary>
    public void SetReward(List<string> sprnames, List<int> nums, List<int> numsMax)
    {
        int i = 0;
        for (i = 0; i < sprnames.Count; i++)
        {
            SetRewardByIndex(i, sprnames[i], nums[i], numsMax[i]);
        }
    }
    public void SetRewardByIndex(int index, string sprname, int num, int numMax)
    {
        // Negative counts and indexes from 10 up leave the slot as it was; otherwise e.g. 0 and 5
        // show "0/5".
        if (index >= kDefaultRotatorItemCount || num < 0)
            return;
        this.mRewardSprite[index].spriteName = sprname;
        this.mRewardLabel[index].text = num + "/" + numMax;
    }

    /// <summary>
    /// Both labels must be cached for any change; null or empty arguments keep the text already
    /// shown.
    /// </summary>
    public void SetContent(string time, string content)
    {
        if (mlblTime != null && mlblContent != null)
        {
            if (time != null && time.Length > 0)
            {
                mlblTime.text = time;
            }
            if (content != null && content.Length > 0)
            {
                mlblContent.text = content;
            }
        }
    }

    #endregion
}
