/*
 * Builds and maintains a paged friend list screen: Init looks up the list panel, grid, count label
 * and delete/confirm buttons under m_currentSurface, then calls Refresh, which rewrites the count
 * label and rebuilds the visible page of items from GlobalRef.s_ri.m_friendInfoList. Each item is
 * named after the friend's role id, and the click handlers read that id back from the clicked
 * button's parent name to send delete, demand or present requests through GlobalRef.s_ml. Update
 * polls static change flags raised elsewhere and rebuilds or restyles the list. Button states come
 * from the matching m_friendValueRankList entry, and m_currentType switches all items between
 * normal and delete mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyFriendSurface : MonoBehaviour
{
    private FriendMainSurface m_friendMainSurfaceCS; //My friend的主界面脚本

    private SearchFriendSurface m_searchCs;
    public GameObject m_searchSurface;
    public GameObject m_currentSurface;
    private GameObject m_deleteBut;
    private GameObject m_sureBut;

    public GameObject m_myFriendItemPref;  //我的好友预设体
    private Transform m_myFriendItemFather; //我的好友预设体父结点
    private UIGrid m_gridFriendInfo;   //所有好友的grid

    /// <summary>
    /// Holds the friend item objects of the current page plus any page buttons; the page buttons
    /// are named "-1" and "-2", so they fail the ulong parse that the state passes use and are
    /// skipped there.
    /// </summary>
    public List<GameObject> m_allFriend; //所有我的好友物体的集合

    private UIPanel m_panel;            //我的好友列表父结点 
    /// <summary>
    /// Page size: ReFreshMyFriendItem shows at most this many friends, and the page buttons move
    /// m_currentMaxIndex by this step.
    /// </summary>
    private int m_maxListNum = 10;      //可见数目
    /// <summary>
    /// Used as the index of the first friend on the current page, not as a count; it starts at 0
    /// and the paging code only changes it in steps of m_maxListNum.
    /// </summary>
    private int m_currentMaxIndex;      //显示的最大数目
    /// <summary>
    /// Taken from clipRange.x in Init; ReFreshMyFriendItem restores it on the first page and adds
    /// one cell width to it on later pages.
    /// </summary>
    private float m_panelWide;          //panel的宽度
    /// <summary>
    /// The panel's local x from Init, used as the base position that later pages shift left by one
    /// cell width.
    /// </summary>
    private float m_panelPosx;
    private GameObject m_loadMorePref;  //声明加载更多预设体物体
    private Transform m_friendOwnedNumber;   //我的好友数量显示

    /// <summary>
    /// Static, so other scripts read it: set true when the search surface is opened and false when
    /// the invite surface is opened.
    /// </summary>
    public static bool m_invitePress = false; //按下邀请好友

    private byte m_currentType;        //0:初始状态 1:删除状态

    private GameObject m_searchPre;   //搜索
    private GameObject m_searchFace;

    private uint m_oneWeekSecondNum = 7 * 24 * 3600;  //一周有604800秒
    private uint m_oneDaySecondNum = 24 * 3600;      //一天有86400秒
    private uint m_oneMonthSecondNum = 30 * 24 * 3600;  //一个月按30天计算有2592000秒

    #region unity消息
    /// <summary>
    /// m_allFriend may already hold objects at start, so their demand buttons get their state
    /// before any rebuild.
    /// </summary>
    void Start()
    {
        UpdateDemandStaminaState();
    }

    /// <summary>
    /// Must run before Refresh or any click handler, because it assigns the panel, grid, label and
    /// button references that ReFreshMyFriendItem uses without null checks.
    /// </summary>
    public void Init()
    {
        // 刷新我的好友grid的项
        m_myFriendItemFather = m_currentSurface.transform.FindChild("obj_friend/obj_gridePanel/obj_grid");
        m_panel = m_currentSurface.transform.FindChild("obj_friend/obj_gridePanel").GetComponent<UIPanel>();
        m_panelPosx = m_currentSurface.transform.FindChild("obj_friend/obj_gridePanel").localPosition.x;
        // Saved once so the panel can be put back after a later page has widened it.
        m_panelWide = m_panel.clipRange.x;

        if (m_myFriendItemFather != null)
        {
            m_gridFriendInfo = m_myFriendItemFather.GetComponent<UIGrid>();
        }

        m_friendOwnedNumber = m_currentSurface.transform.FindChild("lbl_friendNumber");
        m_deleteBut = m_currentSurface.transform.FindChild("btn_deleteFriend").gameObject;
        m_sureBut = m_currentSurface.transform.FindChild("btn_sure").gameObject;

        // Builds the first page at once so the screen is filled as soon as it is set up.
        Refresh();
    }

    /// <summary>
    /// Polls static flags set by the network parsers; each is cleared only after it has been
    /// handled, so work happens once per raised flag.
    /// </summary>
    void Update()
    {
        // The friend list flag is cleared only while the surface is active, so a change made while
        // the screen is hidden stays pending and is applied the first frame it is shown.
        if (ParseFriend.s_friendListUpdate && m_currentSurface != null && m_currentSurface.activeSelf)
        {
            Refresh();
            ParseFriend.s_friendListUpdate = false;
        }

        // A demand change restyles the buttons even when the surface is hidden, but only rebuilds
        // the list while it is shown.
        if (ParseMail.s_staminaDemandUpdate)
        {
            if (m_currentSurface != null && m_currentSurface.activeSelf)
                Refresh();

            UpdateDemandStaminaState();

            ParseMail.s_staminaDemandUpdate = false;
        }
        // A rank info change only restyles the demand buttons; the list itself is not rebuilt.
        if (ParseLogon.s_bRankInfoChange)
        {
            UpdateDemandStaminaState();
            ParseLogon.s_bRankInfoChange = false;
        }
    }

    /// <summary>
    /// Applies present and demand button state to each item by matching its name, parsed as a char
    /// id, against m_friendValueRankList; the inner loop stops at the first entry that leads to a
    /// change.
    /// </summary>
    private void UpdateStaminaState()
    {
        for (int i = 0, imax = m_allFriend.Count; i < imax; i++)
        {
            if (m_allFriend[i] != null)
            {
                ulong charId = 0;
                bool bSuccess = ulong.TryParse(m_allFriend[i].name, out charId);
                if (bSuccess)
                {
                    for (int j = 0, jmax = GlobalRef.s_ri.m_friendValueRankList.Count; j < jmax; j++)
                    {
                        if (GlobalRef.s_ri.m_friendValueRankList[j].charId != charId) continue;
                        /////当为自己时
                        if (GlobalRef.s_ri.m_friendValueRankList[j].charId == GlobalRef.s_ri.m_myBase.charid)
                        {
                            if (GlobalRef.s_ri.m_friendValueRankList[j].isPresent == 1)
                            {
                                m_allFriend[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().isEnabled = true;
                                m_allFriend[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                break;
                            }
                            else if (GlobalRef.s_ri.m_friendValueRankList[j].isPresent == 0)
                            {
                                m_allFriend[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().isEnabled = true;
                                m_allFriend[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                break;
                            }
                        }
                        else
                        {//自己管理的好友的状态; 不是自己的状态
                            // For a friend, the present button is shown only when both isPresent
                            // and presentNum are 1; otherwise it is hidden and the demand button
                            // takes its place.
                            if (GlobalRef.s_ri.m_friendValueRankList[j].isPresent == 1 && GlobalRef.s_ri.m_friendValueRankList[j].presentNum == 1)
                             {
                                 m_allFriend[i].transform.FindChild("PresentStamina").gameObject.SetActive(true);
                                 m_allFriend[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().isEnabled = true;
                                 m_allFriend[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                 break;
                             }
                            else if (GlobalRef.s_ri.m_friendValueRankList[j].isPresent == 0 || GlobalRef.s_ri.m_friendValueRankList[j].presentNum == 0)
                            {
                                m_allFriend[i].transform.FindChild("PresentStamina").gameObject.SetActive(false);
                                m_allFriend[i].transform.FindChild("DemanStamina").gameObject.SetActive(true);
                                ////当今日能索要
                                if (GlobalRef.s_ri.m_friendValueRankList[j].isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
                                {
                                    m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = true;
                                    // Colors are built from 0–255 components: 138, 31, 31 marks an
                                    // available demand and 89, 89, 89 an unavailable one.
                                    m_allFriend[i].transform.FindChild("DemanStamina/spr_Deman").GetComponent<UILabel>().color = new Color(1 / 255f *138, 1 / 255f * 31, 1 / 255f * 31);
                                }
                                else
                                {
                                    m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<BoxCollider>().enabled = false;
                                    m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
                                    m_allFriend[i].transform.FindChild("DemanStamina/spr_Deman").GetComponent<UILabel>().color = new Color(1 / 255f * 89, 1 / 255f * 89, 1 / 255f * 89);
                                }
                                m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
                                break;
                            }
                        }
                        
                    }
                }
            }
        }

    }

    /// <summary>
    /// Restyles the demand button of every friend item from m_friendValueRankList; items whose name
    /// is not a ulong, such as page buttons, and the player's own entry are left as they are.
    /// </summary>
    private void UpdateDemandStaminaState()
    {
        for (int i = 0, imax = m_allFriend.Count; i < imax; i++)
        {
            if (m_allFriend[i] != null)
            {
                ulong charId = 0;
                bool bSuccess = ulong.TryParse(m_allFriend[i].name, out charId);
                if (bSuccess)
                {
                    for (int j = 0, jmax = GlobalRef.s_ri.m_friendValueRankList.Count; j < jmax; j++)
                    {
                        if (GlobalRef.s_ri.m_friendValueRankList[j].charId != charId) continue;

                        if (GlobalRef.s_ri.m_friendValueRankList[j].charId != GlobalRef.s_ri.m_myBase.charid)
                        {//自己管理的好友的状态; 不是自己的状态
                            
                            // In delete mode (m_currentType 1) the demand button stays hidden, but
                            // its enabled state and color are still updated so they are right when
                            // the mode is left.
                            if (m_currentType != 1)
                                m_allFriend[i].transform.FindChild("DemanStamina").gameObject.SetActive(true);
                                
                            ////当今日能索要
                            if (GlobalRef.s_ri.m_friendValueRankList[j].isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
                            {
                                // The collider is switched along with the button so that a
                                // disabled demand button also stops receiving clicks.
                                m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<BoxCollider>().enabled = true;
                                m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = true;
                                m_allFriend[i].transform.FindChild("DemanStamina/spr_Deman").GetComponent<UILabel>().color = new Color(1 / 255f * 138, 1 / 255f * 31, 1 / 255f * 31);
                            }
                            else
                            {
                                m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<BoxCollider>().enabled = false;
                                m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
                                m_allFriend[i].transform.FindChild("DemanStamina/spr_Deman").GetComponent<UILabel>().color = new Color(1 / 255f * 89, 1 / 255f * 89, 1 / 255f * 89);
                            }
                            // UpdateImage is called after isEnabled changes so the sprite shows
                            // the new state.
                            m_allFriend[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
                            break;
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// The count label is updated first, then the page of items is rebuilt.
    /// </summary>
    public void Refresh() //总的刷新
    {
        RefFriendOwneNumber(); //刷新显示我的好友数量
        ReFreshMyFriendItem(); //刷新显示我的好友
    }

    #region 绑定事件
    /// <summary>
    /// Switches from this surface to the invite surface on the same object and asks it to load the
    /// recommended list.
    /// </summary>
    void OnMyFriendInviteClick()
    {
        InviteFriend inviteFriendCs = this.gameObject.GetComponent<InviteFriend>();
        inviteFriendCs.m_currentSurface.SetActive(true);
        m_currentSurface.SetActive(false);

        m_invitePress = false;//按下好友邀请功能
        inviteFriendCs.GetInviteFriendList();//邀请界面获取推荐好友的逻辑
    }

    void OnMyFriendHomeClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    /// <summary>
    /// Opens the search surface on top and calls its Init each time, so the search starts from its
    /// initial state on every press.
    /// </summary>
    void OnMyFriendInviteClick(GameObject inviteObj_)
    {
        m_invitePress = true; //按下好友邀请功能
        m_searchSurface.SetActive(true);
        m_searchCs = this.gameObject.GetComponent<SearchFriendSurface>();
        m_searchCs.Init();
    }

    /// <summary>
    /// The clicked button sits directly under a friend item whose name is the friend's role id;
    /// ulong.Parse throws if that name is not numeric. Only the request is sent here; the item is
    /// not removed locally.
    /// </summary>
    void OnSingleDeleteClick(GameObject obj_)
    {
        ulong charId = ulong.Parse(obj_.transform.parent.name);
        ByteBuffer buffer = new ByteBuffer();
        buffer.FormatCmd_ReqDeleteFriend(charId);
        GlobalRef.s_ml.Send(buffer.ToBytes(), false);
    }

    /// <summary>
    /// Sends a stamina demand only when the rank info is found and the same rule as the button
    /// styling holds: isDemand is 1 and demandNum is below 10.
    /// </summary>
    void OnDemandClick(GameObject obj_)
    {
        ulong charId = ulong.Parse(obj_.transform.parent.name);
        FriendRankInfo fri = new FriendRankInfo();

        if (GlobalRef.s_ri.GetFriendRankInfoByCharId(charId, ref fri))
        {
            if (fri.isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
            {
                ByteBuffer buffer = new ByteBuffer();
                buffer.FormatCmd_DemandStamina(charId);
                GlobalRef.s_ml.Send(buffer.ToBytes(),true);
            }
        }
    }

    #endregion

    #region 内部代码

    /// <summary>
    /// Shows the current friend count followed by "/200", for example "37/200" when the list holds
    /// 37 friends.
    /// </summary>
    void RefFriendOwneNumber()
    {
        if (m_friendOwnedNumber != null)
        {
            string friendOwneNumber = string.Empty;
            friendOwneNumber = GlobalRef.s_ri.m_friendInfoList.Count.ToString();
            friendOwneNumber += "/" + 200;
            m_friendOwnedNumber.GetComponent<UILabel>().text = friendOwneNumber;
        }
    }
 
    /// <summary>
    /// 刷新我的好友物体条目
    /// </summary>
    public void ReFreshMyFriendItem()
    {
        // Without a surface there is nothing to rebuild, and the item list is left as it is.
        if (m_currentSurface == null)
            return;
        // Every old entry, page buttons included, is destroyed and the list emptied before the
        // page is built again from the data.
        for (int i = 0; i < m_allFriend.Count; i++) //先清空所有的好友物体
        {
            DestroyImmediate(m_allFriend[i].gameObject);
        }
        m_allFriend.Clear();

        // With 25 friends and a start index of 20, the page shows friends 20 to 24; if the count
        // then drops to 20, the loop below moves the start back to 10.
        int maxFriendNum = GlobalRef.s_ri.m_friendInfoList.Count;

        // 当前页已无好友时回到上一页
        while (m_currentMaxIndex >= m_maxListNum && m_currentMaxIndex >= maxFriendNum)
        {
            m_currentMaxIndex -= m_maxListNum;
        }

        // The delete-mode button is disabled when there are no friends to delete.
        if (maxFriendNum <= 0)
        {
            m_deleteBut.GetComponent<UIImageButton>().isEnabled = false;
            m_deleteBut.GetComponent<UIImageButton>().UpdateImage();
        }
        else
        {
            m_deleteBut.GetComponent<UIImageButton>().isEnabled = true;
            m_deleteBut.GetComponent<UIImageButton>().UpdateImage();
        }

        // Shows indices from the start up to m_maxListNum more, cut off at the end of the list: 23
        // friends from index 20 gives 20, 21 and 22.
        for (int i = m_currentMaxIndex; i < m_currentMaxIndex + m_maxListNum && i < maxFriendNum; i++)
        {
            ushort card = GlobalRef.s_ri.m_friendInfoList[i].cardId;

            HeroConf cf = new HeroConf();

            // A friend whose card id has no hero config gets no item, so a page can hold fewer
            // entries than the page size.
            if (HeroConfigManager.Instance().getHeroConfById(card, out cf))
            {
                GameObject friendItem_ = Instantiate(m_myFriendItemPref, Vector3.zero, Quaternion.identity) as GameObject;
                // The role id as the name is the link the click handlers and state passes use to
                // find the friend's data again.
                friendItem_.name = GlobalRef.s_ri.m_friendInfoList[i].roleId.ToString();
                // All four buttons send their messages to this object, so the handlers in this
                // class receive the clicks.
                friendItem_.transform.FindChild("Delete").GetComponent<UIButtonMessage>().target = this.gameObject;
                friendItem_.transform.FindChild("Demand").GetComponent<UIButtonMessage>().target = this.gameObject;
                friendItem_.transform.FindChild("DemanStamina").GetComponent<UIButtonMessage>().target = this.gameObject;
                friendItem_.transform.FindChild("PresentStamina").GetComponent<UIButtonMessage>().target = this.gameObject;

                // In delete mode new items show the delete button and hide the last-online labels,
                // matching what RefMyFriendState does to existing items.
                if (m_currentType == 1)
                {
                    friendItem_.transform.FindChild("Delete").gameObject.SetActive(true);
                    friendItem_.transform.FindChild("lbl_lastTime").gameObject.SetActive(false);
                    friendItem_.transform.FindChild("lbl_lastTimeDs").gameObject.SetActive(false);
                }

                FriendRankInfo fri = new FriendRankInfo();
                if (GlobalRef.s_ri.GetFriendRankInfoByCharId(GlobalRef.s_ri.m_friendInfoList[i].roleId, ref fri))
                {
                    // The Demand child follows the same rule as the stamina demand button:
                    // isDemand is 1 and demandNum is below 10.
                    if (fri.isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
                    {
                        friendItem_.transform.FindChild("Demand/spr_demand").gameObject.SetActive(true);
                        friendItem_.transform.FindChild("Demand").GetComponent<UIImageButton>().isEnabled = true;
                    }
                    else
                    {
                        friendItem_.transform.FindChild("Demand/spr_demand").gameObject.SetActive(false);
                        friendItem_.transform.FindChild("Demand").GetComponent<UIImageButton>().isEnabled = false;
                    }
                    friendItem_.transform.FindChild("Demand").GetComponent<UIImageButton>().UpdateImage();
                }

                UIAtlas atlas_ = null;
                // The icon atlas is only replaced when a big atlas is found; the sprite name is
                // set either way.
                GlobalRef.s_gr.GetBigAtlas(cf.iconName, EItemType.HERO, out atlas_);
                if (atlas_ != null)
                {
                    friendItem_.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().atlas = atlas_;
                }
                friendItem_.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().spriteName = cf.iconName.ToString();                       //设置头像
                friendItem_.transform.FindChild("lbl_roleLv").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendInfoList[i].cardLevel.ToString();   //设置角色等级
                friendItem_.transform.FindChild("lbl_roleName").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendInfoList[i].roleName;   //设置角色名称

                //设置上线时间
                string roleLastTime = "1个月前";
                if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime > 0 && GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime < m_oneWeekSecondNum)
                {
                    // Whole days plus one: 90000 seconds gives 90000 / 86400 = 1, plus 1, shown as
                    // "2天内".
                    uint index = GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime / m_oneDaySecondNum;
                    index += 1;
                    roleLastTime = index.ToString() + "天内";
                }
                else if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime >= m_oneWeekSecondNum && GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime < m_oneMonthSecondNum)
                {
                    // Whole weeks plus one: 1300000 seconds gives 1300000 / 604800 = 2, plus 1,
                    // shown as "3周内".
                    uint index = GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime / m_oneWeekSecondNum;
                    index += 1;
                    roleLastTime = index.ToString() + "周内";
                }
                else if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime >= m_oneMonthSecondNum)
                {
                    roleLastTime = "1个月前";
                }
                else if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime == 0)
                {
                    roleLastTime = "1小时内";
                }
                friendItem_.transform.FindChild("lbl_lastTime").GetComponent<UILabel>().text = roleLastTime;
                // Parented to the grid node before scale and z are reset, so the local values
                // apply under the grid.
                friendItem_.transform.parent = m_myFriendItemFather;
                friendItem_.transform.localScale = new Vector3(1, 1, 1);
                friendItem_.transform.localPosition = new Vector3(friendItem_.transform.localPosition.x, friendItem_.transform.localPosition.y, 0);

                // A UIPanel carried by the prefab copy is removed.
                UIPanel p = friendItem_.GetComponent<UIPanel>();
                if (p != null)
                {
                    Destroy(p);
                }

                friendItem_.gameObject.SetActive(true);
                m_allFriend.Add(friendItem_);
            }
        }

        // Page buttons are added only when at least one friend item was built.
        if (m_allFriend.Count > 0)
        {
            // A next-page button named "-2" is appended when friends remain past this page: 23
            // friends from index 0 get one, from index 20 they do not.
            if (maxFriendNum > m_currentMaxIndex + m_maxListNum)
            {
                m_loadMorePref = Resources.Load("prefabs/ItemHorizontal") as GameObject;
                GameObject clickAddButton = Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
                // Gives the name "-2", which OnMyFriendLoadMore parses to go forward a page.
                clickAddButton.name = -2 + string.Empty;
                clickAddButton.GetComponent<UIButtonMessage>().target = this.gameObject;
                clickAddButton.GetComponent<UIButtonMessage>().functionName = "OnMyFriendLoadMore";
                clickAddButton.transform.parent = m_myFriendItemFather;
                clickAddButton.transform.localScale = new Vector3(1, 1, 1);
                UIPanel p = clickAddButton.GetComponent<UIPanel>();
                if (p != null)
                {
                    Destroy(p);
                }
                clickAddButton.gameObject.SetActive(true);
                clickAddButton.transform.localPosition = new Vector3(clickAddButton.transform.localPosition.x, clickAddButton.transform.localPosition.y, 0);
                m_allFriend.Add(clickAddButton);
            }
            // Any page after the first gets a previous-page button named "-1", with its arrow
            // turned 180 degrees, placed at the front of the list.
            if (m_currentMaxIndex != 0)
            {
                m_loadMorePref = Resources.Load("prefabs/ItemHorizontal") as GameObject;
                GameObject clickAddButton = Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
                clickAddButton.name = -1 + string.Empty;
                clickAddButton.GetComponent<UIButtonMessage>().target = this.gameObject;
                clickAddButton.GetComponent<UIButtonMessage>().functionName = "OnMyFriendLoadMore";
                clickAddButton.transform.parent = m_myFriendItemFather;
                clickAddButton.transform.localScale = new Vector3(1, 1, 1);
                UIPanel p = clickAddButton.GetComponent<UIPanel>();
                if (p != null)
                {
                    Destroy(p);
                }
                clickAddButton.gameObject.SetActive(true);

                Transform arrow_ = clickAddButton.transform.FindChild("spr_value");
                arrow_.localEulerAngles = new Vector3(0, 0, 180);
                clickAddButton.transform.localPosition = new Vector3(clickAddButton.transform.localPosition.x, clickAddButton.transform.localPosition.y, 0);
                m_allFriend.Insert(0, clickAddButton);

                // With the extra leading entry the panel is moved left by one cell width and the
                // stored clip value is raised by one cell width; the SpringPanel target gets the
                // same x so a running spring does not pull the panel back.
                m_panel.transform.localPosition = new Vector3(m_panelPosx - m_gridFriendInfo.cellWidth, m_panel.transform.localPosition.y, 0);
                m_panel.clipRange = new Vector4(m_panelWide + m_gridFriendInfo.cellWidth, m_panel.clipRange.y, m_panel.clipRange.z, m_panel.clipRange.w);

                SpringPanel sp = m_panel.GetComponent<SpringPanel>();
                if (sp != null)
                {
                    sp.target = new Vector3(m_panelPosx - m_gridFriendInfo.cellWidth, sp.target.y, sp.target.z);
                }
            }
            else
            {
                // On the first page the panel, clip value and spring target go back to the values
                // saved in Init.
                m_panel.transform.localPosition = new Vector3(m_panelPosx, m_panel.transform.localPosition.y, 0);
                m_panel.clipRange = new Vector4(m_panelWide, m_panel.clipRange.y, m_panel.clipRange.z, m_panel.clipRange.w);

                SpringPanel sp = m_panel.GetComponent<SpringPanel>();
                if (sp != null)
                {
                    sp.target = new Vector3(m_panelPosx, sp.target.y, sp.target.z);
                }
            }

        }

        //手动排列
        int index_x = 0;
        // Items are laid out by hand in list order, so the previous-page button inserted at index
        // 0 comes first.
        int index_y = 0;
        for (int i = 0, imax = m_allFriend.Count; i < imax; ++i)
        {
            Transform t = m_allFriend[i].transform;
            // Inactive entries are skipped only when the grid is set to hide them; each z is kept.
            if (!NGUITools.GetActive(t.gameObject) && m_gridFriendInfo.hideInactive) continue;

            float depth = t.localPosition.z;
            // Horizontal arrangement fills a row along x then moves down by cellHeight; otherwise
            // the two counters swap axes, so the list fills a column first.
            t.localPosition = (m_gridFriendInfo.arrangement == UIGrid.Arrangement.Horizontal) ?
                new Vector3(m_gridFriendInfo.cellWidth * index_x, -m_gridFriendInfo.cellHeight * index_y, depth) :
                new Vector3(m_gridFriendInfo.cellWidth * index_y, -m_gridFriendInfo.cellHeight * index_x, depth);

            ++index_x;

            // With maxPerLine 0 the lines never wrap and all entries share one line; with 4, the
            // fifth entry starts the next line.
            if (m_gridFriendInfo.maxPerLine > 0 && index_x >= m_gridFriendInfo.maxPerLine)
            {
                index_x = 0;
                ++index_y;
            }
        }

        // New items come from the prefab, so the demand buttons are styled from the rank data
        // after every rebuild.
        UpdateDemandStaminaState();
    }

    /// <summary>
    /// Enters delete mode: the confirm button replaces the delete button and every item switches at
    /// once.
    /// </summary>
    void OnMyFriendDeleteClick()
    {
        m_sureBut.SetActive(true);
        m_deleteBut.SetActive(false);

        m_currentType = 1; //设置为删除状态
        RefMyFriendState();
    }

    /// <summary>
    /// Leaves delete mode and puts the items back into their normal state.
    /// </summary>
    void OnMyFriendSureClick()
    {
        m_sureBut.SetActive(false);
        m_deleteBut.SetActive(true);

        m_currentType = 0;  //设置为初始状态
        RefMyFriendState();
    }

    /// <summary>
    /// Mode 0 hides each delete button, shows the present button and calls
    /// UpdateDemandStaminaState, which shows the demand button again now that m_currentType is no
    /// longer 1; mode 1 shows only the delete button.
    /// </summary>
    void RefMyFriendState()
    {
        if (m_currentSurface != null)
        {
            for (int i = 0; i < m_allFriend.Count; i++)
            {
                if (m_allFriend[i] != null)
                {
                    if (m_currentType == 0)
                    {
                        m_allFriend[i].transform.FindChild("Delete").gameObject.SetActive(false);
                        m_allFriend[i].transform.FindChild("PresentStamina").gameObject.SetActive(true);
                        UpdateDemandStaminaState();
                    }
                    else
                    {
                        m_allFriend[i].transform.FindChild("Delete").gameObject.SetActive(true);
                        m_allFriend[i].transform.FindChild("DemanStamina").gameObject.SetActive(false);
                        m_allFriend[i].transform.FindChild("PresentStamina").gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Page button names carry the direction: "-1" goes back, "-2" goes forward; other names are
    /// ignored.
    /// </summary>
    void OnMyFriendLoadMore(GameObject obj_)
    {
        int index = 0;
        if (int.TryParse(obj_.name, out index))
        {
            if (index == -1)
            {
                // Going back is skipped when already on the first page, so the start index never
                // goes below 0.
                if (m_currentMaxIndex >= m_maxListNum)
                {
                    m_currentMaxIndex = m_currentMaxIndex - m_maxListNum;
                }
                ReFreshMyFriendItem();
            }
            else if (index == -2)
            {
                // Going forward is not checked here; if the new start is past the end, the loop in
                // ReFreshMyFriendItem steps it back.
                m_currentMaxIndex = m_currentMaxIndex + m_maxListNum;
                ReFreshMyFriendItem();
            }
        }
    }

    public GameObject GetSearchFace()
    {
        if (m_searchFace != null)
        {

            return m_searchFace;
        }
        return null;
    }

    /// <summary>
    /// For the player's own entry the request switches presenting on or off: operatorType is 1 -
    /// isPresent, so 1 gives 0 and 0 gives 1.
    /// </summary>
    void OnPresentStamina(GameObject obj_)
    {
        ulong charId = 0;
        if (ulong.TryParse(obj_.transform.parent.name, out charId))
        {
            if (charId == GlobalRef.s_ri.m_myBase.charid)
            {
                for (int i = 0, imax = GlobalRef.s_ri.m_friendValueRankList.Count; i < imax; i++)
                {
                    if (GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
                    {

                        byte operatorType = (byte)(1 - GlobalRef.s_ri.m_friendValueRankList[i].isPresent);

                        ByteBuffer buffer = new ByteBuffer();
                        buffer.FormatCmd_ReqTurnOnOffStamina(operatorType);
                        GlobalRef.s_ml.Send(buffer.ToBytes(), false);
                        break;
                    }
                }
                // The player's own id always ends here, even when no matching rank entry is found.
                return;
            }

            for (int i = 0, imax = GlobalRef.s_ri.m_friendValueRankList.Count; i < imax; i++)
            {
                if (GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
                {
                    // A present request for a friend is sent only when that friend's entry has
                    // isPresent 1; the loop ends after that send.
                    if (GlobalRef.s_ri.m_friendValueRankList[i].isPresent == 1)
                    {
                        ByteBuffer buffer = new ByteBuffer();
                        buffer.FormatCmd_PresentStamina(charId);
                        GlobalRef.s_ml.Send(buffer.ToBytes(), false);
                        break;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Demanding from oneself is ignored; for a friend the request is sent only when their entry
    /// has isDemand 1, and the loop ends after the first send.
    /// </summary>
    void OnDemandStamina(GameObject obj_)
    {
        ulong charId = 0;
        if (ulong.TryParse(obj_.transform.parent.name, out charId))
        {
            if (charId == GlobalRef.s_ri.m_myBase.charid)
            {
                return;
            }

            for (int i = 0, imax = GlobalRef.s_ri.m_friendValueRankList.Count; i < imax; i++)
            {
                if (GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
                {
                    if (GlobalRef.s_ri.m_friendValueRankList[i].isDemand == 1)
                    {
                        ByteBuffer buffer = new ByteBuffer();
                        buffer.FormatCmd_DemandStamina(charId);
                        GlobalRef.s_ml.Send(buffer.ToBytes(),true);
                        break;
                    }

                }
            }
        }
    }
    #endregion
}
