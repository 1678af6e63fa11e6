/*
 * Builds and refreshes a list of exchange rows inside a UIGrid, one row for each configured
 * activity of type 8. The first SetData call instantiates a row from the shop item prefab for each
 * such activity. It fills the row's reward icon and count, up to three requirement items with
 * reached/required progress, and a get button styled by the activity's flag. Later calls walk the
 * same activities in the same order and update the existing rows by position. Clicking an active
 * row's button commits that activity, using the id stored in the button's name, and shows the wait
 * overlay.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;


public class UIActivityPage7Win : UIWin{

    private const string RES_OBJ_SHOP_ITEM = "Prefabs/activity/obj_shop_item";
    private const string RES_OBJ_GRID = "obj_activity_grid";

    /// <summary>
    /// Loaded once in OnInit; SetData instantiates one row from it per type-8 activity.
    /// </summary>
    private Object m_cPrefShopItem;
    private GameObject m_cObjGrid;
    /// <summary>
    /// Rows in the order the first SetData met type-8 activities in activityDic. Null means the
    /// rows are not built yet; the refresh branch finds rows by index in this order.
    /// </summary>
    List<ShopItem> m_lstShopList;

    /// <summary>
    /// Wraps one row prefab instance: the get button with its background and title sprites, the
    /// reward icon and count, and three requirement slots.
    /// </summary>
    public class ShopItem
    {

        private const string RES_BTN_GET =                "btn_getItems";
        private const string RES_SPR_RESULT =             "obj_result/obj_panel/spr_icon";
        private const string RES_LB_RESULT =              "obj_result/lbl_num";

        private const string RES_OBJ_LIST =               "obj_item_list";
        private const string RES_OBJ_ITEM0 =              "obj_item_0";
        private const string RES_OBJ_ITEM1 =              "obj_item_1";
        private const string RES_OBJ_ITEM2 =              "obj_item_2";

        /// <summary>
        /// Child paths under the get button; SetData swaps the title sprite according to the
        /// activity flag.
        /// </summary>
        private const string RES_SPR_ITEM_BTNBG = "btn_getItems/Background";
        private const string RES_SPR_ITEM_BTNTITLE = "btn_getItems/spr_txt";

        public GameObject m_cObjShopItem;
        public UIImageButton m_cBtnGet;
        public UISprite m_cSprResult;
        public UILabel m_cLbResult;
        public GameObject m_cObjList;
        public List<ItemShow> m_lstItemShows;

        public UISprite m_cSpBtnBg;
        public UISprite m_cSpBtnTitle;

        /// <summary>
        /// One requirement slot: item name, progress label and icon.
        /// </summary>
        public class ItemShow
        {
            private const string RES_LB_ITEM_NAME = "lbl_name";
            private const string RES_LB_ITEM_NUM = "lbl_num";
            private const string RES_SPR_ITEM_ICON = "obj_panel/spr_icon";

            public GameObject m_cItem;
            public UILabel m_cLbName;
            public UILabel m_cLbNum;
            public UISprite m_cSpIcon;

            public ItemShow(GameObject obj)
            {
                m_cItem = obj;
                m_cLbName = obj.transform.Find(RES_LB_ITEM_NAME).gameObject.GetComponent<UILabel>();
                m_cLbNum = obj.transform.Find(RES_LB_ITEM_NUM).gameObject.GetComponent<UILabel>();
                m_cSpIcon = obj.transform.Find(RES_SPR_ITEM_ICON).gameObject.GetComponent<UISprite>();
            }
        }

        /// <summary>
        /// Finds the fixed child paths of a row. Exactly three slots, obj_item_0 to obj_item_2, are
        /// created, which caps how many item types a row can show.
        /// </summary>
        public ShopItem(GameObject obj)
        {
            m_cObjShopItem = obj;
            m_cBtnGet = obj.transform.Find(RES_BTN_GET).gameObject.GetComponent<UIImageButton>();
            m_cSprResult = obj.transform.Find(RES_SPR_RESULT).gameObject.GetComponent<UISprite>();
            m_cLbResult = obj.transform.Find(RES_LB_RESULT).gameObject.GetComponent<UILabel>();
            m_cObjList = obj.transform.Find(RES_OBJ_LIST).gameObject;
            m_cSpBtnBg = obj.transform.Find(RES_SPR_ITEM_BTNBG).gameObject.GetComponent<UISprite>();
            m_cSpBtnTitle = obj.transform.Find(RES_SPR_ITEM_BTNTITLE).gameObject.GetComponent<UISprite>();
            m_lstItemShows = new List<ItemShow>();
            GameObject item0 = m_cObjList.transform.Find(RES_OBJ_ITEM0).gameObject;
            GameObject item1 = m_cObjList.transform.Find(RES_OBJ_ITEM1).gameObject;
            GameObject item2 = m_cObjList.transform.Find(RES_OBJ_ITEM2).gameObject;
            m_lstItemShows.Add(new ItemShow(item0));
            m_lstItemShows.Add(new ItemShow(item1));
            m_lstItemShows.Add(new ItemShow(item2));
        }
    }


    public UIActivityPage7Win() : base(UIWin.WinID.UIActivityPage0Win)
	{
	}

    /// <summary>
    /// Loads the prefab and finds the grid only on the first init. m_lstShopList is null there, so
    /// the next SetData takes the build branch.
    /// </summary>
    protected override bool OnInit()
    {
        if (m_cPrefShopItem == null)
        {
            m_cPrefShopItem = Resources.Load(RES_OBJ_SHOP_ITEM);
        
            m_cObjGrid = gameObject.transform.Find(RES_OBJ_GRID).gameObject;
            m_lstShopList = null;
        }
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

    /// <summary>
    /// Builds the rows on the first call and refreshes them on later calls. Both branches iterate
    /// activityDic, keep only type 8, and match each config to the player's entry by activityId.
    /// </summary>
    public void SetData()
    {
        if (m_lstShopList == null)
        {
            m_lstShopList = new List<ShopItem>();
            //创建
            foreach (var item in ActivityConfigManager.Instance().activityDic)
            {
                if (item.Value.type == 8)
                {
                    //设置图标
                    //设置百分比
                    //设置需求条件
                    //设置奖励数量
                    //设置list
                   
                    GameObject obj = Object.Instantiate(m_cPrefShopItem) as GameObject;

                    // Parents the new row under the grid and resets its local position and scale
                    // so the grid alone decides where it sits.
                    obj.transform.parent = m_cObjGrid.transform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    ShopItem shopitem = new ShopItem(obj);
                    shopitem.m_cSprResult.spriteName = item.Value.rewardType[0].ToString();
                    shopitem.m_cLbResult.text = item.Value.rewardValue[0].ToString();
                    // All three slots start hidden and the loop below shows one per configured
                    // item type, so a config with two types leaves the third slot hidden.
                    shopitem.m_lstItemShows.ForEach(q => q.m_cItem.SetActive(false));
                    // Stays empty when the player has no entry for this activity, so every slot
                    // then shows zero progress and the button keeps the prefab's state.
                    List<uint> lstNum = new List<uint>();
                    if (GlobalRef.s_ri.m_ActivityInfoList.Exists(q => q.activityId == item.Value.id))
                    {
                        ClientActivityInfo activity = GlobalRef.s_ri.m_ActivityInfoList.Find(q => q.activityId == item.Value.id);
                        // Flag 3 keeps the row hidden but still listed, so the refresh pass stays
                        // aligned with the rows.
                        if (activity.flag == 3)
                        {
                            obj.SetActive(false);
                            m_lstShopList.Add(shopitem);
                            continue;
                        }
                        // active sets the enabled state first, but each flag branch below
                        // overrides it: flag 1 enables, flag 2 and every other flag disable, and
                        // each branch sets its own title sprite.
                        shopitem.m_cBtnGet.isEnabled = activity.active;

                        if (activity.flag == 2)
                        {
                            shopitem.m_cSpBtnTitle.spriteName = "btn-Exchange-gray02";
                            shopitem.m_cBtnGet.isEnabled = false;
                        }
                        else if (activity.flag == 1)
                        {
                            shopitem.m_cSpBtnTitle.spriteName = "btn-Exchange";
                            shopitem.m_cBtnGet.isEnabled = true;
                        }
                        else
                        {
                            shopitem.m_cSpBtnTitle.spriteName = "btn-Exchange-gray";
                            shopitem.m_cBtnGet.isEnabled = false;
                        }
                        // Redraws the button image to match the isEnabled value just set.
                        shopitem.m_cBtnGet.UpdateImage();
                        lstNum = new List<uint>(activity.reachedNum);
                        if (activity.active)
                        {
                            // Stores the activity id in the button's name so the shared click
                            // handler can parse it back. The handler is assigned rather than
                            // added, so a refresh replaces it instead of stacking another.
                            shopitem.m_cBtnGet.gameObject.name = item.Value.id.ToString();
                            UIEventListener.Get(shopitem.m_cBtnGet.gameObject).onClick = (go) =>
                            {
                                uint uid = uint.Parse(go.name);
                                Activity.CommitActivity(uid);
                                // After committing, clears the reward info with zeros and turns on
                                // the wait overlay.
                                Activity.Singleton.SetRewardInfo(0, 0);
                                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                            };
                        }
                    }
                   

                    // Fills one slot per configured item type. itemType indexes m_lstItemShows, so
                    // it must hold at most three entries, and finishCondition must be at least as
                    // long as itemType.
                    for (int i = 0; i < item.Value.itemType.Length; i++)
                    {
                        shopitem.m_lstItemShows[i].m_cSpIcon.spriteName = GetSprString(item.Value.itemType[i]);
                        shopitem.m_lstItemShows[i].m_cSpIcon.MakePixelPerfect();
                        shopitem.m_lstItemShows[i].m_cLbName.text = GetItemString(item.Value.itemType[i]);
                        string sss = string.Empty;
                        // Pads missing reached values with zero, so a short reachedNum still gives
                        // a progress number for every slot.
                        if (lstNum.Count <= i)
                        {
                            lstNum.Add(0);
                        }
                        // Values above 9999 are shown as whole ten-thousands with a w suffix,
                        // using integer division: a reached value of 25000 with a condition of
                        // 5000 reads 2w/5000, and 800 with the same condition reads 800/5000.
                        if (lstNum[i] > 9999)
                        {
                            sss += (lstNum[i] / 10000).ToString() + "w/";
                        }
                        else
                        {
                            sss += (lstNum[i]).ToString() + "/";
                        }

                        if (item.Value.finishCondition[i] > 9999)
                        {
                            sss += (item.Value.finishCondition[i] / 10000).ToString() + "w";
                            
                        }
                        else
                        {

                            sss += item.Value.finishCondition[i].ToString();
                        }
                        shopitem.m_lstItemShows[i].m_cLbNum.text = sss;
                        shopitem.m_lstItemShows[i].m_cItem.SetActive(true);
                    }
                    lstNum.Clear();

                    
                    m_lstShopList.Add(shopitem);

                }
            }
            // Asks the grid to lay out all the new rows once every one has been added.
            m_cObjGrid.GetComponent<UIGrid>().repositionNow = true;
        }
        else
        {
            //刷新
            int index = 0;
            // Walks activityDic again, with index pointing at the row the first pass built for the
            // same type-8 activity.
            foreach (var item in ActivityConfigManager.Instance().activityDic)
            {
                if (item.Value.type == 8)
                {
                    //设置百分比
                    if (GlobalRef.s_ri.m_ActivityInfoList.Exists(q => q.activityId == item.Value.id))
                    {
                        ClientActivityInfo activity = GlobalRef.s_ri.m_ActivityInfoList.Find(q => q.activityId == item.Value.id);
                        // A flag 3 row is left exactly as it was and only counted.
                        if (activity.flag == 3)
                        {
                            index++;
                            continue;
                        }
                        ShopItem shopitem = m_lstShopList[index];
                        // Makes the row visible again, which brings back a row that was hidden at
                        // build time while its flag was 3.
                        shopitem.m_cObjShopItem.SetActive(true);
                        if (activity.flag == 2)
                        {
                            shopitem.m_cSpBtnTitle.spriteName = "btn-Exchange-gray02";
                            shopitem.m_cBtnGet.isEnabled = false;
                        }
                        else if (activity.flag == 1)
                        {
                            shopitem.m_cSpBtnTitle.spriteName = "btn-Exchange";
                            shopitem.m_cBtnGet.isEnabled = true;
                        }
                        else
                        {
                            shopitem.m_cSpBtnTitle.spriteName = "btn-Exchange-gray";
                            shopitem.m_cBtnGet.isEnabled = false;
                        }
                        shopitem.m_cBtnGet.UpdateImage();
                        // Unlike the build pass, this pass does not pad the reached values, so
                        // reachedNum needs an entry for every item type.
                        List<uint> lstNum = new List<uint>(activity.reachedNum);

                        if (activity.active)
                        {
                            shopitem.m_cBtnGet.gameObject.name = item.Value.id.ToString();
                            UIEventListener.Get(shopitem.m_cBtnGet.gameObject).onClick = (go) =>
                            {
                                uint uid = uint.Parse(go.name);
                                Activity.CommitActivity(uid);
                                Activity.Singleton.SetRewardInfo(0, 0);
                                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                            };
                        }

                        for (int i = 0; i < item.Value.itemType.Length; i++)
                        {
                            shopitem.m_lstItemShows[i].m_cSpIcon.spriteName = GetSprString(item.Value.itemType[i]);
                            shopitem.m_lstItemShows[i].m_cSpIcon.MakePixelPerfect();
                            shopitem.m_lstItemShows[i].m_cLbName.text = GetItemString(item.Value.itemType[i]);
                            string sss = string.Empty;
                            // Same ten-thousand formatting as the build pass.
                            if (lstNum[i] > 9999)
                            {
                                sss += (lstNum[i] / 10000).ToString() + "w/";
                            }
                            else
                            {
                                sss += (lstNum[i]).ToString() + "/";
                            }

                            if (item.Value.finishCondition[i] > 9999)
                            {
                                sss += (item.Value.finishCondition[i] / 10000).ToString() + "w";
                            }
                            else
                            {
                                sss += item.Value.finishCondition[i].ToString();
                            }
                            shopitem.m_lstItemShows[i].m_cLbNum.text = sss;
                            shopitem.m_lstItemShows[i].m_cItem.SetActive(true);
                        }
                        lstNum.Clear();
                    }
                    // index also counts a type-8 activity without info, whose row the first pass
                    // built as well, so the following rows stay matched to their activities.
                    index++;
                }
            }

        }
    }

    //换算
    public string GetNumString(int num)
    {
        string numString;
        // From 10000 up the value is shown in ten-thousands with one decimal: num / 1000 is
        // integer division, so 25300 gives 25, then 2.5 and "2.5w". Smaller values print as they
        // are.
        if (num >= 10000)
        {
            numString = string.Format(Mathf.FloorToInt(num / 1000) / 10.0f + "w");
        }
        else
            numString = num.ToString();
        return numString;
    }

    /// <summary>
    /// Returns the display name for item types 1 to 16, with the same numbering as GetSprString;
    /// any other type gives an empty string.
    /// </summary>
    public string GetItemString(ushort itemtype)
    {
        switch (itemtype)
        {
            case 1:
                return "黄";
            case 2:
                return "绿";
            case 3:
                return "蓝";
            case 4:
                return "红";
            case 5:
                return "紫";
            case 6:
                return "硬币";
            case 7:
                return "红骷髅";
            case 8:
                return "白骷髅";
            case 9:
                return "通配符";
            case 10:
                return "黄宝石精华";
            case 11:
                return "绿宝石精华";
            case 12:
                return "蓝宝石精华";
            case 13:
                return "红宝石精华";
            case 14:
                return "抽奖";
            case 15:
                return "银币";
            case 16:
                return "钻石";
            default:
                break;
        }
        return string.Empty;
    }

    /// <summary>
    /// Maps item types 1 to 16 to their icon sprite names. An unknown type gives an empty string,
    /// which SetData still assigns as the sprite name.
    /// </summary>
    public string GetSprString(ushort itemtype)
    {
        switch (itemtype)
        {
            case 1:
                return "yellowChess";
            case 2:
                return "greenChess";
            case 3:
                return "blueChess";
            case 4:
                return "redChess";
            case 5:
                return "purpleChess";
            case 6:
                return "coinChess";
            case 7:
                return "redSkullChess";
            case 8:
                return "graySkullChess";
            case 9:
                return "common";
            case 10:
                return "icon-yellowjh";
            case 11:
                return "icon-greenjh";
            case 12:
                return "icon-bluejh";
            case 13:
                return "icon-redjh";
            case 14:
                return "icon-cj";
            case 15:
                return "icon-yinbi";
            case 16:
                return "icon-zuanshi";
            default:
                break;
        }
        return string.Empty;
    }
    
}
