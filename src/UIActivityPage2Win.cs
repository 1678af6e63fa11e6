/*
 * Builds and fills an activity page with two rows of items, time and content labels, and one
 * button. OnInit loads two item prefabs from Resources and caches the labels, the two row
 * containers and the button by child path. Every later setter relies on those fields, so OnInit
 * must run first. SetLine0Items creates centred items under row 0 on its first call and afterwards
 * rewrites the existing children, which it finds by their index names; SetLine1Items clones a
 * fresh set into row 1 each time. SetClickEvent and SetBtnData switch the button's look and click
 * handler together, and SetContent fills the labels while ignoring null or empty text.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIActivityPage2Win : UIWin
{

    public UIActivityPage2Win()
        : base(WinID.UIActivityPage0Win)
    {
        Debug.Log("UIActivityPage2Win");
    }
    #region win

    private const int kMaxLine0Count = 4;
    private const int kMaxLine1Count = 3;
    private const int kDefaultSpriteCount = 3;
    /// <summary>
    /// Horizontal spacing in local units between neighbouring items: offsetX for row 0 and offsetX2
    /// for row 1. Each value is used both as the step between items and to centre the row.
    /// </summary>
    private const int offsetX = 132, offsetX2 = 172;
    private const string kBtnMoneyName = "btn_getItems";
    private const string kListItemName = "obj_item_list/obj_item";
    /// <summary>
    /// Child paths looked up inside every instantiated item: the icon sprite and the count label.
    /// </summary>
    private const string KItemSpriteName = "obj_panel/spr_icon";
    private const string KItemLabelName = "lbl_num";
    private const string KItem2Prefab = "Prefabs/activity/obj_item2";
    private const string KItemPrefab = "Prefabs/activity/obj_item";
    private const string KLabelContentName = "obj_content/lbl_content";
    private const string KLabelTimeName = "obj_content/lbl_time_content";

    private const string KList0GameObject = "obj_item_list0";
    private const string KList1GameObject = "obj_item_list1";

    GameObject mlist0GameObject, mlist1GameObject;

    /// <summary>
    /// Prefab templates kept across calls; obj_item2 is cloned for row 0 and obj_item for row 1.
    /// </summary>
    GameObject mloadItemPref, mloadItem2Pref;

    UILabel mlblTime, mlblContent;
    UIButtonMessage mBtnMoney;
    VoidCallback mMoneyEvent;
    List<string> mRewardSprites;
    List<int> mRewardNums;
    /// <summary>
    /// Loads each prefab only while its field is still null, then caches widgets by path. Every
    /// path must exist, because each lookup result is dereferenced at once.
    /// </summary>
    protected override bool OnInit()
    {
        Debug.Log("UIActivityPage2Win OnInit");
        if (mloadItemPref == null)
        {
            mloadItemPref = Resources.Load(KItemPrefab) as GameObject;
        }
        if (mloadItem2Pref == null)
        {
            mloadItem2Pref = Resources.Load(KItem2Prefab) as GameObject;
        }
        mlblTime = transform.FindChild(KLabelTimeName).GetComponent<UILabel>();
        mlblContent = transform.FindChild(KLabelContentName).GetComponent<UILabel>();
        mlist0GameObject = transform.FindChild(KList0GameObject).gameObject;
        mlist1GameObject = transform.FindChild(KList1GameObject).gameObject;
        mBtnMoney = transform.FindChild(kBtnMoneyName).GetComponent<UIButtonMessage>();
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
    /// Without a callback the button is greyed out first; with one, it is enabled and the click handler is set.
    /// </summary>
    public void SetClickEvent(VoidCallbackGo cb)
    {
        // Passes 0 for a null callback and 1 otherwise; SetBtnData reads mBtnMoney directly, so
        // OnInit must already have cached it.
        SetBtnData(cb == null ? 0 : 1);
        if (mBtnMoney == null)
            return;
        // Plain assignment replaces any handler set earlier, so only the latest callback fires; a
        // null callback leaves a handler that does nothing.
        UIEventListener.Get(mBtnMoney.gameObject).onClick = delegate(GameObject go)
        {
            if (cb != null)
            {
                cb(go);
            }
        };
    }

    /// <summary>
    /// Keeps both lists and walks sprnames by index, so nums needs at least as many entries as
    /// sprnames.
    /// </summary>
    public void SetReward(List<string> sprnames, List<int> nums)
    {
        mRewardSprites = sprnames;
        mRewardNums = nums;
        int i = 0;
        for (i = 0; i < sprnames.Count; i++)
        {
            SetRewardByIndex(i, mRewardSprites[i], mRewardNums[i]);
        }
    }

    public void SetRewardByIndex(int index, string sprname, int num)
    {
        if (index >= kDefaultSpriteCount || num < 0)
            return;
    }

    public void SetLine0Items(List<string> sprName, List<int> chessCount, List<int> maxChessCount)
    {
        if (sprName.Count < 0)
        {
            return;
        }
        // First build: the container holds at most its one non-item child, so items are created
        // here. With 3 items beginCenter = (3 - 1) * 132 / 2 = 132, giving x = -132, 0, 132; with
        // 4 items beginCenter = 198, giving x = -198, -66, 66, 198.
        if (mlist0GameObject.transform.childCount <= 1)
        {
            int count = sprName.Count;
            int beginCenter = (count - 1) * offsetX / 2;
            for (int i = 0; i < count; i++)
            {
                GameObject obj = Instantiate(mloadItem2Pref) as GameObject;
                GameObject va = obj;
                if (va != null)
                {                  
                    // Assigning transform.parent keeps world placement, so position and scale are
                    // then set in the container's local space, with scale reset to 1.
                    va.transform.parent = mlist0GameObject.transform;
                    va.transform.localPosition = new Vector3(i * offsetX - beginCenter, 5, 0);
                    va.transform.localScale = new Vector3(1, 1, 1);
                    // Naming each item by its index lets later calls find it with
                    // FindChild(i.ToString()).
                    va.name = i.ToString();                   
                }
                obj = va.transform.FindChild(KItemSpriteName).gameObject;
                if (obj)
                {
                    obj.GetComponent<UISprite>().spriteName = sprName[i];
                }
                obj = va.transform.FindChild(KItemLabelName).gameObject;
                if (obj)
                {
                    // Shows current over maximum, e.g. 2 and 5 become "2/5".
                    obj.GetComponent<UILabel>().text = chessCount[i] + "/" + maxChessCount[i];
                }
            }
        }
        else
        {
            // Later calls reuse the items built the first time, fetching them by the names "0" to
            // childCount - 1. The row length is therefore fixed by the first call, and all three
            // lists need at least that many entries.
            int childCount = mlist0GameObject.transform.childCount - 1;//移出了label的那个gameobj
            Transform objs = mlist0GameObject.transform;
            if (objs)
            {
                for (int i = 0; i < childCount; i++)
                {
                    GameObject obj = objs.FindChild(i.ToString()).gameObject;
                    obj.transform.FindChild(KItemSpriteName).GetComponent<UISprite>().spriteName = sprName[i];
                    obj.transform.FindChild(KItemLabelName).GetComponent<UILabel>().text = chessCount[i] + "/" + maxChessCount[i];
                }
            }
        }
    }

    /// <summary>
    /// Every call clones a new set of items into row 1 without looking for existing ones; these
    /// items keep the prefab's name and sit at z = -5. With 2 items beginCenter = (2 - 1) * 172 / 2
    /// = 86, so x = -86 and 86.
    /// </summary>
    public void SetLine1Items(List<string> sprName, List<int> rewardCount)
    {
        if (sprName.Count < 0)
        {
            return;
        }
        int count = sprName.Count;
        int beginCenter = (count - 1) * offsetX2 / 2;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(mloadItemPref) as GameObject;
            GameObject va = obj;
            if (va != null)
            {
                va.transform.parent = mlist1GameObject.transform;
                va.transform.localPosition = new Vector3(i * offsetX2 -beginCenter,5,-5);
                va.transform.localScale = new Vector3(1, 1, 1);
            }
            obj = va.transform.FindChild(KItemSpriteName).gameObject;
            if (obj)
            {
                obj.GetComponent<UISprite>().spriteName = sprName[i];
            }
            obj = va.transform.FindChild(KItemLabelName).gameObject;
            if (obj)
            {
                obj.GetComponent<UILabel>().text = "" + rewardCount[i];
            }
        }
    }

    public void AddLine0Item(string sprname, string chessCount, string maxChessCount, Vector2 pos)
    {
    }
    /// <summary>
    /// Nothing changes unless both labels were cached; a null or empty argument leaves that label's
    /// current text in place.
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

    public void RefreshItemLine0()
    {
    }
    public void RefreshItemLine1()
    {
    }

    /// <summary>
    /// A flag other than 1 greys the button out; flag 1 enables it.
    /// </summary>
    public void SetBtnData(int flag)
    {
        // Both branches fetch the UIImageButton on the button and call UpdateImage after changing
        // isEnabled, so the shown sprite matches the new state. If that component is absent,
        // nothing changes.
        if (flag == 1)
        {            
            UIImageButton imgbutton = mBtnMoney.transform.GetComponent<UIImageButton>();
            if (imgbutton)
            {
                imgbutton.isEnabled = true;
                imgbutton.UpdateImage();
            }
        }
        else
        {
            UIImageButton imgbutton = mBtnMoney.transform.GetComponent<UIImageButton>();
            if (imgbutton)
            {
                imgbutton.isEnabled = false;
                imgbutton.UpdateImage();
            }
        }
    }
    #endregion
}
