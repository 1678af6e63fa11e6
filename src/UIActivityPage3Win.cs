/*
 * Fills an activity page with three fixed reward slots, time and rule labels, a character sprite
 * and name, and one action button. The constructor sizes the slot arrays to kDefaultSpriteCount.
 * OnInit caches every widget by child path, so it must run before any setter. SetReward passes
 * each entry to SetRewardByIndex, which writes the icon and "count/max" text into the cached slot.
 * SetClickEvent sets the button's handler, enabled look and text sprite together, and SetContent
 * and SetGirl skip null or empty values.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIActivityPage3Win : UIWin
{

    public UIActivityPage3Win()
        : base(WinID.UIActivityPage0Win)
    {
        mRewardSprite = new UISprite[kDefaultSpriteCount];
        mRewardLabel = new UILabel[kDefaultSpriteCount];
        Debug.Log("UIActivityPage3Win");
    }
    #region win

    private const int kDefaultSpriteCount = 3;
    private const string kBtnUnlockName = "btn_getItems";
    private const string kListItemName = "obj_item_list/obj_item";
    private const string KItemSpriteName = "obj_panel/spr_icon";
    private const string KItemLabelName = "lbl_num";
    private const string KLabelContentName = "obj_content/lbl_rule_content";
    private const string KLabelTimeName = "obj_content/lbl_time_content";
    private const string KLabelGirlName = "obj_girl/lbl_name";
    private const string KSprGirlName = "obj_girl/spr_grid";
    UIButtonMessage mBtnUnlock;
    UISprite[] mRewardSprite;
    UILabel[] mRewardLabel;

    UILabel mlblTime, mlblContent;
    UISprite mSprGirl;
    UILabel mGirlName;

    VoidCallback mMoneyEvent;
    List<string> mRewardSprites;
    List<int> mRewardNums;
    protected override bool OnInit()
    {
        mlblTime = transform.FindChild(KLabelTimeName).GetComponent<UILabel>();
        mlblContent = transform.FindChild(KLabelContentName).GetComponent<UILabel>();
        mSprGirl = transform.FindChild(KSprGirlName).GetComponent<UISprite>();
        mGirlName = transform.FindChild(KLabelGirlName).GetComponent<UILabel>();
        Debug.Log("UIActivityPage3Win OnInit");
        Transform obj;
        // Slot paths append the index to the item name; e.g. i = 1 gives
        // obj_item_list/obj_item1/obj_panel/spr_icon. The literal 3 matches the array length set
        // in the constructor.
        for (int i = 0; i < 3; i++)
        {
            obj = transform.FindChild(kListItemName + i + "/" + KItemSpriteName);
            mRewardSprite[i] = obj.GetComponent<UISprite>();
            obj = transform.FindChild(kListItemName + i + "/" + KItemLabelName);
            mRewardLabel[i] = obj.GetComponent<UILabel>();
        }
        mBtnUnlock = transform.FindChild(kBtnUnlockName).GetComponent<UIButtonMessage>();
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
    /// With a callback, the button gets a click handler, is enabled and shows the btntxt_js text
    /// sprite. Without one, it is disabled, keeps whatever handler it had, and shows btntxt_yjs
    /// only when flag is 2.
    /// </summary>
    public void SetClickEvent(VoidCallbackGo cb, byte flag)
    {
        mBtnUnlock.gameObject.SetActive(true);
        if (mBtnUnlock == null)
            return;
        if (cb != null)
        {
            UIEventListener.Get(mBtnUnlock.gameObject).onClick = delegate(GameObject go)
            {
                if (cb != null)
                {
                    cb(go);
                }
            };
            mBtnUnlock.transform.GetComponent<UIImageButton>().isEnabled = true;
            mBtnUnlock.transform.GetComponent<UIImageButton>().UpdateImage();
            mBtnUnlock.transform.FindChild("spr_txt").GetComponent<UISprite>().spriteName = "btntxt_js";
        }
        else
        {
            mBtnUnlock.transform.GetComponent<UIImageButton>().isEnabled = false;
            mBtnUnlock.transform.GetComponent<UIImageButton>().UpdateImage();
            if (flag == 2)
            {
                mBtnUnlock.transform.FindChild("spr_txt").GetComponent<UISprite>().spriteName = "btntxt_yjs";
            }
            else
            {
                mBtnUnlock.transform.FindChild("spr_txt").GetComponent<UISprite>().spriteName = "btntxt_js";
            }
        }
    }

    /// <summary>
    /// nums and numsMax need at least as many entries as sprnames; entries past the third slot are
    /// dropped by SetRewardByIndex.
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
        // Indexes of 3 or more and negative counts are ignored; otherwise the label shows count
        // over max, e.g. 4 and 10 give "4/10".
        if (index >= kDefaultSpriteCount || num < 0)
            return;
        this.mRewardSprite[index].spriteName = sprname;
        this.mRewardLabel[index].text = num + "/" + numMax;
    }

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

    /// <summary>
    /// The name is written only when girlSprName is also non-null, because of the outer check. So
    /// SetGirl(name, null) changes nothing, while an empty girlSprName still lets the name through.
    /// </summary>
    public void SetGirl(string girlName, string girlSprName)
    {
        if (mSprGirl != null && girlSprName != null)
        {
            if (girlSprName != null && girlSprName.Length > 0)
            {
                mSprGirl.spriteName = girlSprName;
            }
            if (girlName != null && girlName.Length > 0)
            {
                mGirlName.text = girlName;
            }
        }
    }
    #endregion
}
