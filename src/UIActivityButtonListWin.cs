/*
 * Builds and drives a grid of activity buttons inside a UIWin window. OnInit loads the button
 * prefab and finds the grid. CreateGridItem then clones one button per call under that grid,
 * wiring its click callback and title, and SwitchBtnBy swaps the enabled state of two buttons
 * found by name. Update polls a shared flag on GlobalRef.s_ri; when it is set, ShowTishi marks
 * each category button with an awarded activity, and the flag is then cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIActivityButtonListWin : UIWin
{
    const int kBtnWidth			=  192;
    const int kBtnHeigh 		=  80;
    const string kBtnItemPrefab = "Prefabs/activity/obj_activity_btn";
    const string kGridName      = "obj_activity_grid";
    const string kBtnNormal     = "btn_Normal";
    const string kBtnPressed    = "btn_Pressed";
    const string kSprTitle      = "spr_title";

    /// <summary>
    /// Null until OnInit runs. CreateGridItem, SwitchBtnBy and DestoryGridItem use it without a
    /// check, so Open must come first; RepositionGrid skips when it is null.
    /// </summary>
    UIGrid mGrid;
    GameObject mBtnItemPref;

    public UIActivityButtonListWin() : base(UIWin.WinID.UIActivityButtonListWin)
    {
        mGrid = null;
        Debug.Log("UIActivityButtonListWin");
    }

    protected override bool OnInit()
    {
        Debug.Log("UIActivityButtonListWin OnInit");

        if (mBtnItemPref == null)
        {
            mBtnItemPref = Resources.Load(kBtnItemPrefab) as GameObject;
        }

        // FindChild matches direct children by name, so the grid must sit directly under this
        // window.
        Transform node = transform.FindChild(kGridName);
        mGrid = node.GetComponent<UIGrid>();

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

    void Update()
    {
        // Checked every frame. The flag is cleared only after ShowTishi runs, so while the list is
        // empty the request stays pending.
        if (GlobalRef.s_ri.RefreshTishi
        &&	GlobalRef.s_ri.m_ActivityInfoList.Count != 0)
        {
            ShowTishi();
            GlobalRef.s_ri.RefreshTishi = false;
        }
    }

    void ChangeItemState(GameObject parent, bool noraml)
    {
        if (parent == null)
        {
            return;
        }
        // The flag goes straight to isEnabled on the btn_Normal child's UIImageButton, and
        // UpdateImage then redraws the sprite for that state.
        GameObject sprBg = parent.transform.FindChild(kBtnNormal).gameObject;
        if (sprBg)
        {
            sprBg.GetComponent<UIImageButton>().isEnabled = noraml;
            sprBg.GetComponent<UIImageButton>().UpdateImage();
        }
    }

    /// <summary>
    /// With noraml true the button starts disabled and cb runs once right away with the btn_Normal
    /// object. Every later click also passes that object to cb. A button is hidden when flag is
    /// ACT_HAVE_NO_AWARD or its name is 1001.
    /// </summary>
    public void CreateGridItem(int posY, string itemname, string sprname, VoidCallbackGo cb, bool noraml,
                               byte flag)
    {
        GameObject btn = Instantiate(mBtnItemPref) as GameObject;
        btn.transform.parent = mGrid.transform;    	// a Child of the grid
        btn.transform.localPosition = new Vector3(0.0f, posY, -2.0f);
        // Reparenting keeps the world scale, so local scale is reset to 1.
        btn.transform.localScale = new Vector3(1, 1, 1);
        btn.SetActive(true);
        btn.name = itemname;

        GameObject tempObj = btn.transform.FindChild(kBtnNormal).gameObject;

        if (tempObj)
        {
            if (noraml)
            {
                tempObj.GetComponent<UIImageButton>().isEnabled = false;
                if (cb != null)
                {
                    cb(tempObj.gameObject);
                }
            }

            UIEventListener.Get(tempObj).onClick = delegate (GameObject go)
            {
                if (cb != null)
                {
                    cb(go);
                }
            };
        }

        tempObj = btn.transform.FindChild(kSprTitle).gameObject;
        if (tempObj)
        {
            tempObj.GetComponent<UILabel>().text = sprname;
        }

        if (flag == (byte)STATUS_FLAG.ACT_HAVE_NO_AWARD
        ||	itemname == "1001")   // 不再显示
        {
            btn.SetActive(false);
        }
        else if (flag == (byte)STATUS_FLAG.ACT_NO_THIS_ACT)
        {
            Debug.LogError("没有找到为指定ID的活动");
        }
    }

    public void SwitchBtnBy(string nextBtn, string curBtn)
    {
        // If either name is not a direct child of the grid, nothing changes. Otherwise the current
        // button is re-enabled and the next one disabled, as CreateGridItem does for a button
        // created with noraml true.
        Transform curBtnTrans = mGrid.transform.FindChild(curBtn);
        Transform nextBtnTrans = mGrid.transform.FindChild(nextBtn);
        if (curBtnTrans != null
        &&	nextBtnTrans != null)
        {
            ChangeItemState(curBtnTrans.gameObject, true);
            ChangeItemState(nextBtnTrans.gameObject, false);
        }
    }

    public void RepositionGrid()
    {
        if (mGrid != null)
        {
            // The grid lays out its children again, and the SpringPanel on its parent is aimed at
            // local (0,0,0) and enabled.
            mGrid.repositionNow = true;
            SpringPanel sp = mGrid.transform.parent.GetComponent<SpringPanel>();
            if(sp && sp.gameObject != null)
            {
                sp.target = new Vector3(0, 0, 0);
                sp.enabled = true;
            }
        }
    }

    public void DestoryGridItem()
    {
        // Children are copied into a list first, so the loop does not walk the grid's children
        // while they change. Each child is detached before DestroyImmediate so it leaves the grid
        // at once.
        List<GameObject> itemGoList = new List<GameObject>();

        foreach (Transform item in mGrid.transform)
        {
            itemGoList.Add(item.gameObject);
        }

        if (itemGoList.Count > 0)
        {
            for (int i = itemGoList.Count - 1; i >= 0; i--)
            {
                itemGoList[i].transform.parent = null;
                NGUITools.DestroyImmediate(itemGoList[i].gameObject);
                itemGoList[i] = null;
            }
        }
    }

    public void ShowTishi()
    {
        uint activityType = 0;
        var temp = transform.FindChild(kGridName);

        // 先全部隐藏
        for (int i = 1; i <= 8; i++)
        {
            // Expects children named 1001, 2001 … 8001 (i*1000+1), each with an spr_tishi child.
            string subPath = (i * 1000 + 1).ToString() + "/spr_tishi";
            temp.FindChild(subPath).gameObject.SetActive(false);
        }

        foreach (ClientActivityInfo item in GlobalRef.s_ri.m_ActivityInfoList)
        {
            // Integer division maps an activity to its button: id 3005 gives 3, so 3001 is used.
            // Types outside 1 to 8 are ignored.
            activityType = item.activityId / 1000;
            switch (activityType)
            {
                case 1:
                    if (item.flag == (byte)STATUS_FLAG.ACT_ALREADY_AWARD)
                    {
                        temp.FindChild("1001/spr_tishi").gameObject.SetActive(true);
                    }
                    break;
                case 2:
                    if (item.flag == (byte)STATUS_FLAG.ACT_ALREADY_AWARD)
                    {
                        temp.FindChild("2001/spr_tishi").gameObject.SetActive(true);
                    }
                    break;
                case 3:
                    if (item.flag == (byte)STATUS_FLAG.ACT_ALREADY_AWARD)
                    {
                        temp.FindChild("3001/spr_tishi").gameObject.SetActive(true);
                    }
                    break;
                case 4:
                    if (item.flag == (byte)STATUS_FLAG.ACT_ALREADY_AWARD)
                    {
                        temp.FindChild("4001/spr_tishi").gameObject.SetActive(true);
                    }
                    break;
                case 5:
                    if (item.flag == (byte)STATUS_FLAG.ACT_ALREADY_AWARD)
                    {
                        temp.FindChild("5001/spr_tishi").gameObject.SetActive(true);
                    }
                    break;
                case 6:
                    if (item.flag == (byte)STATUS_FLAG.ACT_ALREADY_AWARD)
                    {
                        temp.FindChild("6001/spr_tishi").gameObject.SetActive(true);
                    }
                    break;
                case 7:
                    if (item.flag == (byte)STATUS_FLAG.ACT_ALREADY_AWARD)
                    {
                        temp.FindChild("7001/spr_tishi").gameObject.SetActive(true);
                    }
                    break;
                case 8:
                    if (item.flag == (byte)STATUS_FLAG.ACT_ALREADY_AWARD)
                    {
                        temp.FindChild("8001/spr_tishi").gameObject.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
        }
    }

}
