/*
 * Drives the invite-friend panel. On start it hides the tip sprite, finds the grid, sends a
 * request for more friends and opens the my-friend surface. Update polls the static flag
 * ParseFriend.s_updateFriendInfo and, when it is set, compares the shared s_inviteFriendInfo list
 * with the rows already spawned. It builds grid rows only for roles that are neither shown yet nor
 * in MyFriendSurface's friend list. Each row is named with its role id, which is how duplicates
 * are detected and how a click on the row's invite button recovers the id for the add-friend
 * request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 邀请好友逻辑
/// </summary>
public class InviteFriend : MonoBehaviour
{
    /// <summary>
    /// Static list of candidate friends that Update compares with the spawned rows; this class
    /// reads it but does not fill it.
    /// </summary>
    public static List<FriendInfo> s_inviteFriendInfo = new List<FriendInfo>();
    public GameObject m_currentSurface;
    public GameObject m_myFriendSurface;
    public GameObject m_searchFriendSurface;
    public GameObject m_searchResultSurface;
    public GameObject m_inviteItemPref;
    Transform m_inviteItemFather;
    UIGrid m_grid;
    MyFriendSurface m_myFriendSurfaceCS = new MyFriendSurface();


    /// <summary>
    /// Spawned invite rows, each named with its role id as a decimal string; GetNewAddList matches
    /// on these names and DestoryListItem empties the list.
    /// </summary>
    public List<GameObject> m_allInviteFriend;

    /// <summary>
    /// Thresholds in seconds that RefInviteFriendList uses to sort roleOnlineTime into a
    /// last-online label.
    /// </summary>
    uint m_oneWeekSecondNum = 7 * 24 * 60 * 60; // 604800;
    uint m_oneDaySecondNum = 1 * 24 * 60 * 60; // 86400
    uint m_oneMonthSecondNum = 30 * 24 * 60 * 60; // 2592000;
    GameObject msgObj;
    void Start()
    {
        if (m_currentSurface != null)
        {
            // The tip that HideMessage shows after an invite is sent starts hidden.
            msgObj = m_currentSurface.transform.FindChild("Tips/spr_tips").gameObject;
            msgObj.SetActive(false);
            m_inviteItemFather = m_currentSurface.transform.FindChild("obj_inviteList/obj_gridePanel/obj_grid");
            
            if (m_inviteItemFather != null)
            {
                m_grid = m_inviteItemFather.GetComponent<UIGrid>();
            }

            // Only sends the request; the reply is handled later in Update, once the parse flag is
            // set.
            GetInviteFriendList();
            isInitInviteFriend = false;
            
        }

        // Runs even when m_currentSurface is null, and hides that surface to open the my-friend
        // surface.
        OnMyFriendClick();
    }

    public void GetInviteFriendList()
    {
        ByteBuffer buff = new ByteBuffer();
        buff.FormatCmd_ReqMoreFriend();
        GlobalRef.s_ml.Send(buff.ToBytes(), true);
    }

    bool isInitInviteFriend = false;
    List<FriendInfo> templistInfo;
    void Update()
    {
        if (ParseFriend.s_updateFriendInfo)
        {
            // Clearing the flag first means each time it is set causes exactly one comparison and
            // refresh.
            ParseFriend.s_updateFriendInfo = false;

            List<FriendInfo> newList = GetNewAddList(s_inviteFriendInfo, m_allInviteFriend);

            if (newList.Count > 0)
            {
                RefInviteFriendList(newList);
            }
            
        }
    }

    /// <summary>
    /// Returns entries of allInfoList that have no row yet and are not already friends. When
    /// allGameObj is empty, every entry is copied. Otherwise an entry is skipped if its roleId as a
    /// string equals a row's name, or if the same object is already in the result. Example: with
    /// rows "101" and "102" and infos 101 and 103, only 103 is kept, and it is dropped later if
    /// MyFriendSurface has an object named "103".
    /// </summary>
    List<FriendInfo> GetNewAddList(List<FriendInfo> allInfoList, List<GameObject> allGameObj)
    {
        List<FriendInfo> retList = null;
        retList = new List<FriendInfo>();

        if (allGameObj.Count == 0)
        {
            foreach (FriendInfo temp in allInfoList)
            {
                retList.Add(temp);
            }

        }
        else
        {
            foreach (FriendInfo info in allInfoList)
            {
                //把从服务器来的roleId转换为string作为对比项
                bool isAdd = true;

                foreach (GameObject g in allGameObj)
                {
                    string tempRole = info.roleId + string.Empty;
                    if (tempRole.Equals(g.name))
                    {
                        isAdd = false;
                    }
                }

                if (!retList.Contains(info) && isAdd)
                {
                    retList.Add(info);
                    Debug.Log("will add firend:" + info.roleName);
                }
            }
        }
      
        // Second pass removes anyone already shown in MyFriendSurface, again matched by GameObject
        // name; matches are collected first so that retList is not changed while it is being
        // enumerated.
        List<GameObject> ls = this.GetComponent<MyFriendSurface>().m_allFriend;
        List<FriendInfo> friendInfoList = new List<FriendInfo>();
        foreach (FriendInfo friendInfo in retList)
        {
            string id = friendInfo.roleId.ToString();
            foreach (GameObject g in ls)
            {
                if (id.Equals(g.name))
                {
                    friendInfoList.Add(friendInfo);
                    break;
                }
            }
        }

        foreach (FriendInfo friendInfo in friendInfoList)
        {
            retList.Remove(friendInfo);
        }
        return retList;
    }

    void OnMyFriendBackClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    void OnInviteFriendClick(GameObject obj_)
    {
        // Relies on the button being a direct child of a row whose name was set to the role id;
        // ulong.Parse throws if that name is not numeric.
        ulong roleId = ulong.Parse(obj_.transform.parent.name);
        ByteBuffer buff = new ByteBuffer();
        buff.FormatCmd_ReqAddFriend(roleId);
        GlobalRef.s_ml.Send(buff.ToBytes(), false);

        //按钮状态设置为禁用
        obj_.transform.GetComponent<UIImageButton>().isEnabled = false;
        // Applies the disabled sprite at once.
        obj_.transform.GetComponent<UIImageButton>().UpdateImage();

        // Grays the label text to match the disabled button.
        obj_.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.34901960784313725490196078431373f, 0.34901960784313725490196078431373f, 0.34901960784313725490196078431373f, 1);

        StartCoroutine(HideMessage());
    }

    /// <summary>
    /// Shows the tip for two seconds and then hides it again.
    /// </summary>
    IEnumerator HideMessage()
    {
        msgObj.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        msgObj.SetActive(false);
    }

    void RefAddNewAddFriendList()
    {
        if (m_currentSurface == null)
        {
            return;
        }
    }

    void DestoryFriendGridItem()
    {
        DestoryListItem();
    }

    /// <summary>
    /// DestroyImmediate removes each row at once, and clearing the list afterwards makes later
    /// comparisons see no rows.
    /// </summary>
    void DestoryListItem()
    {
        if (m_allInviteFriend == null || m_allInviteFriend.Count <= 0)
            return;

        for (int i = 0; i < m_allInviteFriend.Count; i++)
        {
            DestroyImmediate(m_allInviteFriend[i].gameObject);
        }

        m_allInviteFriend.Clear();
    }


    /// <summary>
    /// 刷新Grid 显示邀请好友
    /// </summary>
    /// <param name="listInfo"></param>
    public void RefInviteFriendList(List<FriendInfo> listInfo)
    {
        if (m_currentSurface == null)
        {
            return;
        }

        Transform tran = null;

        bool isFirst = true;

        // Both branches parent new rows under the same grid transform.
        if (m_allInviteFriend.Count == 0)
        {
            tran = m_inviteItemFather;
        }
        else
        {
            GameObject lastObj = null;
            if (m_allInviteFriend.Count > 0)
            {
                lastObj = m_allInviteFriend[m_allInviteFriend.Count - 1];
                isFirst = false;
            }

            tran = m_inviteItemFather;
        }

        for (int index = 0, max = listInfo.Count; index < max; index++)
        {
            //如果角色没有开启，将卡牌等级设置为零 ，没有开启的过滤掉
            if (listInfo[index].cardId != 0)
            {
                ushort cardId = listInfo[index].cardId;
                HeroConf heroConf = new HeroConf();
                // A row is built only when the hero config lookup succeeds; otherwise the entry is
                // skipped, stays out of m_allInviteFriend, and is offered again on the next
                // refresh.
                if (HeroConfigManager.Instance().getHeroConfById(cardId, out heroConf))
                {
                    GameObject go = Instantiate(m_inviteItemPref, Vector3.zero, Quaternion.identity) as GameObject;
                    go.name = listInfo[index].roleId.ToString();
                    // Routes the row button's messages to this component, so they reach
                    // OnInviteFriendClick.
                    go.transform.FindChild("Button_clickInvite").GetComponent<UIButtonMessage>().target = gameObject;
                    UIAtlas atlas = null;
                    // If no atlas comes back, the sprite keeps the prefab's atlas and only its
                    // sprite name changes.
                    GlobalRef.s_gr.GetBigAtlas(heroConf.iconName, EItemType.HERO, out atlas);
                    if (atlas != null)
                    {
                        go.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().atlas = atlas;
                    }

                    go.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().spriteName = heroConf.iconName.ToString();
                    go.transform.FindChild("lbl_roleLv").GetComponent<UILabel>().text = listInfo[index].cardLevel.ToString();
                    go.transform.FindChild("lbl_roleName").GetComponent<UILabel>().text = listInfo[index].roleName;

                    // Default label for values that none of the branches below catch.
                    string lastTime = "1个月前";

                    if (listInfo[index].roleOnlineTime > 0 && listInfo[index].roleOnlineTime < m_oneWeekSecondNum)
                    {
                        // Example: 90000 s gives 90000 / 86400 = 1, incremented to 2, so the label
                        // reads two days; anything under one day gives 1.
                        uint dayNum = listInfo[index].roleOnlineTime / m_oneDaySecondNum;
                        dayNum++;
                        lastTime = dayNum.ToString() + "天内";
                    }
                    else if (listInfo[index].roleOnlineTime >= m_oneWeekSecondNum && listInfo[index].roleOnlineTime < m_oneMonthSecondNum)
                    {
                        // Example: 1300000 s gives 1300000 / 604800 = 2, incremented to 3; just
                        // under 2592000 s gives 4 + 1 = 5 weeks.
                        uint weekNum = listInfo[index].roleOnlineTime / m_oneWeekSecondNum;
                        weekNum++;
                        lastTime = weekNum.ToString() + "周内";
                    }

                    // At one month or more the label is the one-month text, and 0 gives the
                    // within-an-hour text.
                    if (listInfo[index].roleOnlineTime >= m_oneMonthSecondNum)
                    {
                        lastTime = "1个月前";
                    }
                    else if (listInfo[index].roleOnlineTime == 0)
                    {
                        lastTime = "1小时内";
                    }

                    go.transform.FindChild("lbl_lastTime").GetComponent<UILabel>().text = lastTime;

                    // Parent is set before the scale reset, so the scale is relative to the grid;
                    // z is flattened to 0.
                    go.transform.parent = tran;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);

                    // Removing a UIPanel carried by the prefab lets the row's widgets be drawn by
                    // the grid's enclosing NGUI panel.
                    UIPanel panel = go.GetComponent<UIPanel>();
                    if (panel != null)
                    {
                        Destroy(panel);
                    }

                    go.gameObject.SetActive(true);
                    m_allInviteFriend.Add(go);
                }
            }

        }
        // The grid lays out its children on its next update; this is set even when no row was
        // added.
        m_grid.repositionNow = true;

    }

    void OnInviteFriendHomeClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }
    #region 切换界面响应

    /// <summary>
    /// 我的好友响应
    /// </summary>
    void OnMyFriendClick()
    {
        m_currentSurface.SetActive(false);
        m_myFriendSurface.SetActive(true);
        // MyFriendSurface must be on this same GameObject; its Init is called each time this
        // surface opens.
        MyFriendSurface myFriendSurface = gameObject.GetComponent<MyFriendSurface>();
        myFriendSurface.Init();
    }

    void OnSearchFriendClick()
    {
        m_searchFriendSurface.SetActive(true);
        // SearchFriendSurface is taken from this GameObject, and the search surface is shown
        // without hiding the others.
        SearchFriendSurface searchFriendSurface = gameObject.GetComponent<SearchFriendSurface>();
        searchFriendSurface.Init();
    }
    #endregion
    void OnDestroy()
    {
        // Destroys all spawned rows when this component goes away.
        DestoryFriendGridItem();
    }

}
