/*
 * Builds and refreshes a scrolling grid of activity entries laid out two per row: each instance of
 * the row prefab has two slots, obj_item0 and obj_item1, each with a title, a description, a
 * button and up to two rewards. Refresh either builds the grid from empty, creating a row with
 * CreateGridItem for each even list index and filling its second slot with AddGridItem for the
 * following odd index, or, when rows already exist, rewrites the slots it finds by activity id.
 * The row created last is kept in mTempListItem, which AddGridItem writes into. OnInit must run
 * first to load the prefab and find the grid, and DestoryGridItem empties the grid so the next
 * Refresh builds again. Entries whose flag is 1 get an enabled button that commits that activity
 * through OnToTZGKBtn.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 活动界面
/// </summary>
public class UIActivityPage1Win : UIWin
{
    private const int kInfoBoxCount = 4;

    private const int kDefaultSpriteCount = 2;

    /// <summary>
    /// Row height in grid-local units, used to place each new row below the previous one.
    /// </summary>
    private const int kItemHeight = 240;

    //活动保存的路径
    private const string kListItemName = "obj_item";

    //物品的icon
    private const string KItemSprIconName = "spr_icon";

    //物品的数量
    private const string KItemlblNumName = "lbl_num";

    //物品按钮的路径
    private const string KItemButtonName = "btn_getItems";

    //描述路径
    private const string KItemlblDescName = "lbl_desc";

    //标题
    private const string KItemlblTitleName = "lbl_title";

    //物品的路径
    private const string KItemlistName = "obj_item_list";

    //grid路径
    private const string KGridName = "obj_activity_grid";

    //默认的grid窗口
    private const string KItemPrefab = "Prefabs/activity/obj_grid_item";

    private const int kItemOffset = 0;

    private UIGrid mGrid;

    /// <summary>
    /// Row prefab, loaded once from Resources in OnInit and cloned for each row by CreateGridItem.
    /// </summary>
    private GameObject mloadItemPref;


    /// <summary>
    /// Row created last; AddGridItem and the hide step in Refresh write into it, so the call order
    /// within a build decides which row an entry lands in.
    /// </summary>
    private GameObject mTempListItem;


    public UIActivityPage1Win()
        : base(WinID.UIActivityPage1Win)
    {
       Debug.Log("UIActivityPage1Win");
    }

    protected override bool OnInit()
    {
        Debug.Log("UIActivityPage1Win OnInit");

        if (mloadItemPref == null)
        {      
            mloadItemPref = Resources.Load(KItemPrefab) as GameObject;
        }

        // mGrid is found here; every other method reads its transform.
        Transform tf = transform.FindChild(KGridName);
        mGrid = tf.GetComponent<UIGrid>();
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

    //重置
    private void Reset()
    {

    }


    public void DestoryGridItem()
    {
        // Children are copied to a list first, because detaching them while iterating
        // mGrid.transform would change the set being walked.
        List<GameObject> l_item_objects = new List<GameObject>();
        foreach (Transform item in mGrid.transform)
        {
            l_item_objects.Add(item.gameObject);
        }

        if (l_item_objects.Count > 0)
        {
            for (int i = l_item_objects.Count - 1; i >= 0; i--)
            {
                l_item_objects[i].transform.parent = null;
                // Detaching plus immediate destruction drops childCount to zero at once, which
                // sends the next Refresh down its build path instead of the update path.
                NGUITools.DestroyImmediate(l_item_objects[i].gameObject);

                l_item_objects[i] = null;
            }
        }
    }


    //添加每种活动的每个项
    public void CreateGridItem(int index, int posY, string itemname, string title, string result, string sprName, int num, string sprName2, int num2,int flag ,VoidCallbackGo cb)
    {

        mTempListItem = Instantiate(mloadItemPref) as GameObject;
        // Position and scale are set after parenting, because reparenting keeps the world
        // transform and would alter these local values.
        mTempListItem.transform.parent = mGrid.transform;

        mTempListItem.transform.localPosition = new Vector3(0, posY, 0);
        mTempListItem.transform.localScale = new Vector3(1, 1, 1);
        mTempListItem.SetActive(true);

        mTempListItem.name = itemname;
        // A new row's first slot is always obj_item0; obj_item1 is hidden below until AddGridItem
        // fills it.
        AddItemInfo(mTempListItem,itemname, "obj_item0", title, result, sprName,num,sprName2,num2,flag,cb);
        GameObject gameObj = mTempListItem.transform.FindChild("obj_item1").gameObject;
        if (gameObj)
        {
            gameObj.SetActive(false);
        }
    }
    public void AddGridItem(int index, string itemname, string title, string result, string sprName, int num, string sprName2, int num2, int flag, VoidCallbackGo cb)
    {
        // Does nothing until CreateGridItem has made a row; otherwise it fills obj_item1 of that
        // most recent row.
        if (mTempListItem)
        {
            AddItemInfo(mTempListItem, itemname, "obj_item1", title, result, sprName, num, sprName2, num2, flag, cb);
            mTempListItem.SetActive(true);
        }
    }
    //添加每种活动的每个项
    private void AddItemInfo(GameObject parent, string itemname, string childname, string title, string result, string sprName, int num, string sprName2, int num2, int flag, VoidCallbackGo cb)
    {
        if (parent == null)
        {
            return;
        }

        // childname is "obj_item0" or "obj_item1" while building and the activity id during an
        // update, because the slot found here is renamed to itemname just below and keeps that
        // name afterwards.
        GameObject tempItem = parent.transform.FindChild(childname).gameObject;

        if (tempItem)
        {
            GameObject obj = tempItem;

            tempItem.name = itemname;

            // With a null title or description the slot is only renamed; its content and active
            // state stay as they were.
            if (title == null || result == null)
            {
                return;
            }
            obj.SetActive(true);
            tempItem = obj.transform.FindChild(KItemlblTitleName).gameObject;
            if (tempItem != null && title != null)
            {
                tempItem.GetComponent<UILabel>().text = title;
            }
            tempItem = obj.transform.FindChild(KItemlblDescName).gameObject;
            if (tempItem != null && result != null)
            {
                tempItem.GetComponent<UILabel>().text = result;
            }
            int parseint;
            // Names like "obj_item0" fail to parse and give 0, so a fresh slot's button is found
            // by its template name; an id name such as "3005" parses to a nonzero value and the
            // button is found by the id it was renamed to when first built.
            int.TryParse(childname, out parseint);
            if (parseint == 0)
            {
                tempItem = obj.transform.FindChild(KItemButtonName).gameObject;
            }
            else
            {
                tempItem = obj.transform.FindChild(itemname).gameObject;
            }
      
            if (tempItem)
            {
                // The button carries the activity id as its name; OnToTZGKBtn parses it back from
                // the clicked object.
                tempItem.name = itemname;
            
                if (cb != null)
                {
                    // A callback means the entry can be claimed: the button is enabled, its image
                    // refreshed, and a click forwards the button object to cb.
                    tempItem.GetComponent<UIImageButton>().isEnabled = true;
                    tempItem.GetComponent<UIImageButton>().UpdateImage();
                    UIEventListener.Get(tempItem).onClick = delegate(GameObject go)
                    {
                        if (cb != null)
                        {
                            cb(go);
                        }
                    };
                }
                else
                {
                    // itemname must parse as an integer here. For example "3005" / 1000 = 3,
                    // inside 2 to 4, so with flag 2 that button gets its own disabled sprite;
                    // every entry without a callback is then disabled.
                    if ((int.Parse(itemname) / 1000 <= 4 && int.Parse(itemname) / 1000 >= 2 && flag == 2))
                    {
                        tempItem.GetComponent<UIImageButton>().disabledSprite = "btn-yijinglingqu";
                    }
                    tempItem.GetComponent<UIImageButton>().isEnabled = false;
                    tempItem.GetComponent<UIImageButton>().UpdateImage();
                }
            }

            tempItem = obj.transform.FindChild(KItemlistName + "/" + "obj_item").gameObject;
            if (tempItem)
            {
                GameObject tempChileItem1 = tempItem;

                // A null first reward or a negative count hides this reward entry and returns,
                // which also leaves the second reward entry below untouched.
                if (sprName == null || num < 0)
                {
                    tempItem.SetActive(false);
                    return;
                }
                tempChileItem1.SetActive(true);

                tempItem = tempChileItem1.transform.FindChild(KItemSprIconName).gameObject;
                if (tempItem)
                {
                    if (sprName != null)
                    {
                        tempItem.GetComponent<UISprite>().spriteName = sprName;
                        tempItem.SetActive(true);
                    }
                    else
                    {
                        tempItem.SetActive(false);
                    }
                }

                tempItem = tempChileItem1.transform.FindChild(KItemlblNumName).gameObject;
                Transform ThisItemX = tempChileItem1.transform.FindChild("lbl_num_x");
                if (tempItem)
                {
                    if (num > 0)
                    {
                        tempItem.GetComponent<UILabel>().text = string.Empty + num;
                        // The "x" mark moves left 6 units per digit of the count, e.g. 250 has 3
                        // digits and goes to x = -18, y = -37.
                        ThisItemX.localPosition = new Vector3(-6 *(num.ToString().Length),-37,0);
                        tempItem.SetActive(true);
                    }
                    else
                    {
                        // A zero count hides both the number and its "x" mark while the icon stays
                        // visible.
                        tempItem.SetActive(false);
                        ThisItemX.gameObject.SetActive(false);
                    }
                }
            }

            tempItem = obj.transform.FindChild(KItemlistName + "/" + "obj_item1").gameObject;
            if (tempItem)
            {
                GameObject tempChileItem1 = tempItem;

                // Single-reward entries pass null and -1 here, so this second reward entry is
                // hidden.
                if (sprName2 == null || num2 < 0)
                {
                    tempItem.SetActive(false);
                    return;
                }
                tempChileItem1.SetActive(true);

                tempItem = tempChileItem1.transform.FindChild(KItemSprIconName).gameObject;
                if (tempItem)
                {
                    if (sprName2 != null)
                    {
                        tempItem.GetComponent<UISprite>().spriteName = sprName2;
                        tempItem.SetActive(true);
                    }
                    else
                    {
                        tempItem.SetActive(false);
                    }
                }

                tempItem = tempChileItem1.transform.FindChild(KItemlblNumName).gameObject;
                Transform ThisItemX = tempChileItem1.transform.FindChild("lbl_num_x");
                if (tempItem)
                {
                    if (num2 > 0)
                    {
                        tempItem.GetComponent<UILabel>().text = string.Empty + num2;
                        ThisItemX.localPosition = new Vector3(-6 * (num2.ToString().Length), -37, 0);
                        tempItem.SetActive(true);
                    }
                    else
                    {
                        tempItem.SetActive(false);
                        ThisItemX.gameObject.SetActive(false);
                    }
                }
            }
        }   
    }

    //刷新窗口结构
    public void RepositionGrid()
    {
        if (mGrid != null)
        {
            // Makes the NGUI grid lay out its children again on its next update.
            mGrid.repositionNow = true;

            // If the grid's parent has a SpringPanel, it is aimed at the local origin and enabled,
            // springing the scroll view back to its start.
            SpringPanel tempSpringPanel = mGrid.transform.parent.GetComponent<SpringPanel>();
                if (tempSpringPanel && tempSpringPanel.gameObject != null)                        
                {
                    tempSpringPanel.target = new Vector3(0f, 0f, 0f);
                    tempSpringPanel.enabled = true;            
                } 
        }
    }


    /// <summary>
    /// Does nothing when idlist is null or empty; otherwise it updates existing rows if the grid
    /// has any children and builds all rows if it has none. state only picks the header text in the
    /// build path.
    /// </summary>
    public void Refresh(ActivityInfo info,Activity.EStateActivity state)
    {
        //设置界面
        if (info.idlist != null && info.idlist.Count > 0)
        {
            
            //如果该grid节点已有子节点
            if (mGrid.transform.childCount != 0)
            { 
                
                //更新子节点
                foreach (ActivityConf info2 in info.idlist)
                {
                    // GetComponentsInChildren walks the grid itself and every descendant, so any
                    // renamed slot or button whose name equals the id matches; names that don't
                    // parse yield 0.
                    foreach (Transform tr in mGrid.transform.GetComponentsInChildren<Transform>())
                    {
                        int childid;
                        int.TryParse(tr.name, out childid);
                        if (info2.id == childid)
                        {
                            int idIndex = Activity.getListIdByActivityId(info2.id);

                            // A negative index is treated as no client data, and the entry is then
                            // left unchanged.
                            ClientActivityInfo clientInfo = idIndex >= 0 ? GlobalRef.s_ri.m_ActivityInfoList[idIndex] : null;

                            // Flag 3 leaves this entry unchanged; later entries are still
                            // refreshed.
                            if (clientInfo != null && clientInfo.flag == 3)
                            {
                                continue;
                            }

                            

                            if (clientInfo != null && idIndex >= 0)
                            {
                                byte myflag = clientInfo.flag;
                                string myresult = null;
                                if (clientInfo != null && clientInfo.reachedNum != null && clientInfo.reachedNum.Length > 0)
                                {
                                    // titleDesc is a format string whose {0} receives the first
                                    // reached value, e.g. 7 turns "{0}/10" into "7/10"; without
                                    // reached values 0 is used.
                                    myresult = string.Format(info2.titleDesc, clientInfo.reachedNum[0]);
                                   Debug.LogError(info2.titleDesc + "  " + clientInfo.reachedNum[0]);
                                }
                                else
                                {
                                    myresult = string.Format(info2.titleDesc, 0);
                                }


                                // A reward length of 2 fills both reward entries; any other length
                                // shows only the first and hides the second.
                                int rewardNum = info2.rewardType.Length;
                                // Odd ids find their row under the id itself and even ids under id
                                // - 1, matching rows named after the entry that started them
                                // during the build.
                                if (info2.id % 2 == 1)
                                {
                                    if (rewardNum == 2)
                                    {
                                        // Only flag 1 gets the claim callback; every other flag
                                        // leaves the button disabled.
                                        if (myflag != 1)
                                        {
                                            AddItemInfo(mGrid.transform.FindChild(info2.id.ToString()).gameObject, info2.id.ToString(),info2.id.ToString(), info2.title, myresult, info2.rewardType[0] + string.Empty, info2.rewardValue[0], info2.rewardType[1] + string.Empty, info2.rewardValue[1], myflag, null);
                                        }
                                        else
                                        {
                                            AddItemInfo(mGrid.transform.FindChild(info2.id.ToString()).gameObject, info2.id.ToString(), info2.id.ToString(), info2.title, myresult, info2.rewardType[0] + string.Empty, info2.rewardValue[0], info2.rewardType[1] + string.Empty, info2.rewardValue[1], myflag, new VoidCallbackGo(OnToTZGKBtn));
                                        }

                                    }
                                    else{
                                        if (myflag != 1)
                                        {
                                            AddItemInfo(mGrid.transform.FindChild(info2.id.ToString()).gameObject, info2.id.ToString(), info2.id.ToString(), info2.title, myresult, info2.rewardType[0] + string.Empty, info2.rewardValue[0], null, -1, myflag, null);
                                        }
                                        else
                                        {
                                            AddItemInfo(mGrid.transform.FindChild(info2.id.ToString()).gameObject, info2.id.ToString(), info2.id.ToString(), info2.title, myresult, info2.rewardType[0] + string.Empty, info2.rewardValue[0], null, -1, myflag, new VoidCallbackGo(OnToTZGKBtn));
                                        }

                                    }
                                }
                                else
                                {
                                    if (rewardNum == 2)
                                    {
                                        if (myflag != 1)
                                        {
                                            AddItemInfo(mGrid.transform.FindChild((info2.id - 1).ToString()).gameObject, info2.id.ToString(), info2.id.ToString(), info2.title, myresult, info2.rewardType[0] + string.Empty, info2.rewardValue[0], info2.rewardType[1] + string.Empty, info2.rewardValue[1], myflag, null);
                                        }
                                        else
                                        {
                                            AddItemInfo(mGrid.transform.FindChild((info2.id - 1).ToString()).gameObject, info2.id.ToString(), info2.id.ToString(), info2.title, myresult, info2.rewardType[0] + string.Empty, info2.rewardValue[0], info2.rewardType[1] + string.Empty, info2.rewardValue[1], myflag, new VoidCallbackGo(OnToTZGKBtn));
                                        }
                                    }
                                    else
                                    {
                                        if (myflag != 1)
                                        {
                                            AddItemInfo(mGrid.transform.FindChild((info2.id - 1).ToString()).gameObject, info2.id.ToString(), info2.id.ToString(), info2.title, myresult, info2.rewardType[0] + string.Empty, info2.rewardValue[0], null, -1, myflag, null);
                                        }
                                        else
                                        {
                                            AddItemInfo(mGrid.transform.FindChild((info2.id - 1).ToString()).gameObject, info2.id.ToString(), info2.id.ToString(), info2.title, myresult, info2.rewardType[0] + string.Empty, info2.rewardValue[0], null, -1, myflag, new VoidCallbackGo(OnToTZGKBtn));
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                // The update path ends here without RepositionGrid, since no rows were added.
                return;
            }


            // Build path: the first entry starts row 0 at y = 0 and decides whether any rows are
            // built at all.
            int kItemIndex = 0;
            ActivityConf conf = info.idlist[0];
            int poy = 0;
            int kitemNum = conf.rewardType.Length;

            //获得客户端网络发送时保存的一个数据
            int idIndex2 = Activity.getListIdByActivityId(conf.id);
            // Without client data for the first entry, or with its flag 3, nothing is built and
            // the grid stays empty.
            if (idIndex2 < 0)
            {
                return;
            }
            // Fields are copied into a new object; the copy shares the same reachedNum array.
            ClientActivityInfo clientInfo2 = new ClientActivityInfo();
            ClientActivityInfo clientInfo3 = GlobalRef.s_ri.m_ActivityInfoList[idIndex2];

            if (clientInfo3.flag == 3)
            {
                return;
            }

            if (clientInfo3 != null)
            {
                clientInfo2.active = clientInfo3.active;
                clientInfo2.reachedNum = clientInfo3.reachedNum;
                clientInfo2.flag = clientInfo3.flag;
            }
            byte flag = clientInfo2.flag;
            string result = null;

            string parm = string.Empty;
            if (clientInfo2 != null && clientInfo2.reachedNum != null && clientInfo2.reachedNum.Length > 0)
            {
                result = string.Format(conf.titleDesc, clientInfo2.reachedNum[0]);

                // state picks the header text from the first entry's first reached value; without
                // reached values the header text stays empty.
                switch (state)
                {
                    case Activity.EStateActivity.SA_DLYL:
                        parm = "本月累计登陆天数：" + clientInfo2.reachedNum[0];
                        break;
                    case Activity.EStateActivity.SA_YXLB:
                        parm = "已拥有英雄个数：" + clientInfo2.reachedNum[0];
                        break;
                    case Activity.EStateActivity.SA_TZGK:
                        parm = "第" + clientInfo2.reachedNum[0] + "关";
                        break;
                    default:
                        parm = "不存在的活动";
                        break;
                }
            }
            else
            {
                result = string.Format(conf.titleDesc, 0);
            }

            // The header label sits under this window's parent, not under the grid.
            UILabel _ParmInfo = transform.parent.FindChild("obj_title/LabValue")
                                         .GetComponent<UILabel>();
            _ParmInfo.text = parm;
            

            // Unlike the loop below, any reward count other than 2 is treated as a single reward
            // here.
            if (kitemNum == 2)
            {
                if (flag != 1)
                { 
                    //添加第一个数据
                    CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], conf.rewardType[1] + string.Empty, conf.rewardValue[1], flag, null);
                }
                else
                {
                    CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], conf.rewardType[1] + string.Empty, conf.rewardValue[1], flag, new VoidCallbackGo(OnToTZGKBtn));
                }
    
            }
            else
            {
                if (flag != 1)
                {
                    //添加第一个数据
                    CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], null, -1, flag, null);
                }
                else
                {
                    CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], null, -1, flag, new VoidCallbackGo(OnToTZGKBtn));
                }
            }
           
             for (int i = 1, j = info.idlist.Count; i < j; i++)
             {

                 conf = info.idlist[i];
          
                 // Integer division gives the same value for odd i and i + 1, e.g. 1 and 2 both
                 // give -240; only even i use it, since odd i fill the current row.
                 poy = -kItemHeight*((i + 1)/2);

                 // Only lengths 1 and 2 add anything below; an entry with another length adds
                 // nothing, and if it is at an even index the next odd entry fills the previous
                 // row's second slot.
                 kitemNum = conf.rewardType.Length;

                 int idIndex = Activity.getListIdByActivityId(conf.id);
                 ClientActivityInfo clientInfo;
                 if (idIndex >= 0)
                 {
                     clientInfo = GlobalRef.s_ri.m_ActivityInfoList[idIndex];
                 }
                 else
                 {
                     clientInfo = null;
                 }
               
                 // Entries without client data are skipped but keep their place in the layout: a
                 // skipped even entry still starts its row, with its slot hidden, so the following
                 // odd one fills that row's second slot.
                 if (clientInfo == null)
                 {
                     if (i % 2 == 0)
                     {
                         CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, string.Empty, null, -1, null, -1, 0, null);
                         mTempListItem.transform.FindChild(conf.id + string.Empty).gameObject.SetActive(false);
                     }
                     continue;
                 }

                 // Unlike the first entry, flag 3 is not skipped here, so those entries show with
                 // a disabled button like any other flag but 1.
                 flag = clientInfo.flag;
                 if (clientInfo != null && clientInfo.reachedNum != null && clientInfo.reachedNum.Length > 0)
                 {
                     result = string.Format(conf.titleDesc, clientInfo.reachedNum[0]);
                 }
                 else
                 {
                     result = string.Format(conf.titleDesc, 0);
                 }

                 // Odd indices fill the second slot of the row created for the previous index;
                 // even indices start a new row at poy.
                 if (i % 2 == 1)
                 { 
                     //small num == 1   big num ==2 
                     if (kitemNum == 2)
                     {
                         if (flag != 1)
                         {
                             AddGridItem(kItemIndex, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], conf.rewardType[1] + string.Empty, conf.rewardValue[1],flag , null);
                         }
                         else
                         {
                              AddGridItem(kItemIndex, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], conf.rewardType[1] + string.Empty, conf.rewardValue[1], flag, new VoidCallbackGo(OnToTZGKBtn));
                         }

                     }
                     else if (kitemNum == 1)
                     {
                         if (flag != 1)
                         {
                             AddGridItem(kItemIndex, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], null, -1, flag, null);
                         }
                         else
                         {
                             AddGridItem(kItemIndex, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], null, -1, flag, new VoidCallbackGo(OnToTZGKBtn));
                         }
                     }
                     
                 }
                else
                 { 
                    if (kitemNum == 2)
                     {
                         if (flag != 1)
                         {
                            CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], conf.rewardType[1] + string.Empty, conf.rewardValue[1], flag, null);
                        }
                         else
                         {
                             CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], conf.rewardType[1] + string.Empty, conf.rewardValue[1], flag, new VoidCallbackGo(OnToTZGKBtn));
                         }
                     }
                     else if (kitemNum == 1)
                     {
                         if (flag != 1)
                         {
                             CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], null, -1, flag, null);
                         }
                         else
                         {
                             CreateGridItem(kItemIndex, poy, conf.id + string.Empty, conf.title, result, conf.rewardType[0] + string.Empty, conf.rewardValue[0], null, -1, flag, new VoidCallbackGo(OnToTZGKBtn));
                         }
                    
                     }
                }
             }
             // Runs only after a full build, laying out the new rows and resetting the scroll
             // position.
             RepositionGrid();
        }
    }

    private void OnToTZGKBtn(GameObject go)
    {
        if (go.name != null)
        {
            Debug.Log(go.name);
            // The clicked object is the claim button, renamed to its activity id in AddItemInfo,
            // so its name parses as a number such as 3005.
            uint id = uint.Parse(go.name);

            Activity.CommitActivity(id);					
            Activity.Singleton.SetRewardInfo(0, 0);
            // Shows the waiting indicator once the commit has been sent.
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        }
    }
}
