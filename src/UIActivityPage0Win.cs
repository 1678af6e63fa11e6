/*
 * Shows one activity page with three fixed reward slots, each an icon sprite and a count label,
 * plus a claim button whose caption can change. The constructor sizes the slot arrays and OnInit
 * fills them from child paths, so SetClickEvent, SetReward and SetRewardByIndex take effect only
 * after OnInit has run. SetReward passes the first three entries of its lists to SetRewardByIndex
 * one by one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活动界面
/// </summary>
public class UIActivityPage0Win : UIWin
{
    /// <summary>
    /// Slot count; it sizes both arrays and bounds every slot loop, so children obj_item0 to
    /// obj_item2 are expected.
    /// </summary>
    private const int kDefaultSpriteCount = 3;
    //Button的名称
    private const string kBtnMoneyName = "btn_getItems";
    //保存多个界面的路径  存放礼包或活动的物品
    private const string kListItemName = "obj_item_list/obj_item";
    //物品的icon
    private const string KItemSpriteName = "spr_icon";
    //物品数量
    private const string KItemLabelName = "lbl_num";
    //物品按钮icon
    private const string KItemSpriteBtnName = "spr_txt";

    /// <summary>
    /// 领奖按钮
    /// </summary>
    private UIButtonMessage mBtnMoney;

    private UISprite[] mRewardSprite;

    private UILabel[] mRewardLabel;


    private UILabel mBtnSpriteTxt;

    public UIActivityPage0Win()
        : base(WinID.UIActivityPage0Win)
    {
       Debug.Log("UIActivityPage0Win");
		mRewardSprite = new UISprite[kDefaultSpriteCount];
		mRewardLabel = new UILabel[kDefaultSpriteCount];
    }

    protected override bool OnInit()
    {
        Debug.Log("UIActivityPage0Win OnInit");

        for (int i = 0; i < kDefaultSpriteCount; i++)
        {
            // For i = 1 this looks up "obj_item_list/obj_item1/spr_icon".
            Transform tf = transform.FindChild(kListItemName + i + "/" + KItemSpriteName);
            mRewardSprite[i] = tf.GetComponent<UISprite>();
            tf = transform.FindChild(kListItemName + i + "/" + KItemLabelName);
            mRewardLabel[i] = tf.GetComponent<UILabel>();
        }

        mBtnMoney = transform.FindChild(kBtnMoneyName).GetComponent<UIButtonMessage>();
        if(mBtnMoney != null)
        {
            // Caption label under the button; SetClickEvent rewrites its text according to isShop.
            mBtnSpriteTxt = mBtnMoney.transform.FindChild(KItemSpriteBtnName).GetComponent<UILabel>();
        }

        return true;
    }
    private VoidCallback mMoneyEvent;
    protected override bool OnOpen(params object[] args)
    {
        return true;
    }

    protected override bool OnClose()
    {
        return true;
    }

    //重置
    private void Reset()
    {

    }

    public void SetClickEvent(VoidCallbackGo cb, bool isShop)
    {
        if (mBtnMoney == null)
        {
            return;
        }

        if (isShop)
        {
            mBtnSpriteTxt.text = "前往充值";
        }
        else
        {
            mBtnSpriteTxt.text = "领取奖励";
        }
        // Assigning onClick replaces any handler from an earlier call, so only the latest cb runs;
        // a null cb makes clicks do nothing.
        UIEventListener.Get(mBtnMoney.gameObject).onClick = delegate(GameObject go)
        {
            if (cb != null)
            {
                cb(go);
            }
        };
    }
    

    private List<string> mRewardSprites;
    private List<int> mRewardNums;


    public void SetReward(List<string> sprnames, List<int> nums)
    {
        mRewardSprites = sprnames;
        mRewardNums = nums;

        // Reads indices 0 to 2 of both lists.
        for (int i = 0; i < kDefaultSpriteCount; i++)
        {
            SetRewardByIndex(i, mRewardSprites[i], mRewardNums[i]);
        }
    }

    public void SetRewardByIndex(int index, string sprname, int num)
    {
        // Indices of 3 or more and negative counts leave the slot unchanged; a count of 5 displays
        // as "x5".
        if (index >= kDefaultSpriteCount || num < 0)
        {
            return;
        }

        mRewardSprite[index].spriteName = sprname;
        mRewardLabel[index].text = "x" + num;
    }
}
