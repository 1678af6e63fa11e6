/*
 * Builds the search-result list from the one shared FriendMainSurface.s_searchFriendInfo record.
 * RefSearchResultItem destroys earlier rows, then instantiates a row from m_searchResultItemPref
 * under the grid if roleId is non-zero and the hero config for cardId exists. The row's name
 * carries the role id, which OnInviteBackClick parses back to send an add-friend request. Update
 * refreshes when ParseFriend.s_searchFriendRetType is 1 while the panel is set.
 * OnSearchResultBackClick clears the shared record and returns to the panel chosen by
 * MyFriendSurface.m_invitePress. Init must run first so the tip, grid parent and UIGrid are found.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SearchResultSurface : MonoBehaviour {

    private FriendMainSurface m_friendMainSurfaceCS;
    public GameObject m_currentSurface;
    public GameObject m_inviteSurface;
    public GameObject m_myFriendSurface;
    public GameObject m_searchResultItemPref;
    private Transform m_searchResultItemFather;
    private UIGrid m_gridSearchResultInfo;                 //拖动列表
    /// <summary>
    /// Holds only rows made by RefSearchResultItem; each refresh empties it and adds at most one
    /// row.
    /// </summary>
    public List<GameObject> m_allSearchResult; //查找的玩家信息
    
    private GameObject msgObj;

	// Use this for initialization
	void Start () {
      
	}

    public void Init()
    {
            if (m_currentSurface != null)
            {
                msgObj = m_currentSurface.transform.FindChild("spr_tips").gameObject;
                msgObj.SetActive(false);
                // If this path is missing, the grid stays unset and rows have no parent set here.
                m_searchResultItemFather = m_currentSurface.transform.FindChild("obj_searchResult/obj_gridePanel/obj_grid");
                if (null != m_searchResultItemFather)
                {
                    m_gridSearchResultInfo = m_searchResultItemFather.GetComponent<UIGrid>();
                }

                RefSearchResultItem();
            }
    }
	
	// Update is called once per frame
	void Update () {

        if (ParseFriend.s_searchFriendRetType == 1)
        {
            if (m_currentSurface != null)
            {
                // The flag is reset only when the panel exists, so without a panel it stays 1.
                ParseFriend.s_searchFriendRetType = 0;
                RefSearchResultItem();
            }
        }
	}

    //返回“搜索好友”界面
    void OnSearchResultBackClick()
    {
        // Zeroing roleId makes the next RefSearchResultItem build no row.
        FriendMainSurface.s_searchFriendInfo.roleId = 0;
        FriendMainSurface.s_searchFriendInfo.roleName = string.Empty;
        FriendMainSurface.s_searchFriendInfo.roleOnlineTime = 0;
        FriendMainSurface.s_searchFriendInfo.cardId = 0;
        FriendMainSurface.s_searchFriendInfo.cardLevel = 0;

        // If the search was opened from MyFriendSurface's invite button, control returns there and
        // that panel is re-initialised; otherwise the invite panel is shown again.
        if (MyFriendSurface.m_invitePress == true)
        {
            MyFriendSurface.m_invitePress = false;
            m_myFriendSurface.SetActive(true);
            m_currentSurface.SetActive(false);
                MyFriendSurface myFriendSurfaceCS = gameObject.GetComponent<MyFriendSurface>();
                myFriendSurfaceCS.Init();
            
        }
        else
        {
            MyFriendSurface.m_invitePress = false;
            m_inviteSurface.SetActive(true);
            m_currentSurface.SetActive(false);
        }
    }

    //发送添加好友请求
    void OnInviteBackClick(GameObject obj_)
    {
        // The button's parent is the row, named after roleId in RefSearchResultItem; ulong.Parse
        // throws if that name is not a number.
        ulong inviteFriendId = ulong.Parse(obj_.transform.parent.name);

        ByteBuffer buf = new ByteBuffer();

        buf.FormatCmd_ReqAddFriend(inviteFriendId);

        GlobalRef.s_ml.Send(buf.ToBytes(), false);

        // Disabling the collider stops repeat presses, and the grey label shows the request has
        // gone.
        obj_.transform.GetComponent<BoxCollider>().enabled = false;
        obj_.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(89.0f/255.0f,89.0f/255.0f,89.0f/255.0f);
        StartCoroutine(HideMessage());
    }

    /// <summary>
    /// Shows the tip for two seconds; msgObj must have been found by Init.
    /// </summary>
    IEnumerator HideMessage()
    {
        msgObj.SetActive(true);
        yield return new WaitForSeconds(2);
        msgObj.SetActive(false);
    }

	public void RefSearchResultItem()
	{
        if(m_currentSurface == null)
        {
            return;
        }
		// Old rows are destroyed at once, before the new row is added to the grid.
		for(int j = 0; j < m_allSearchResult.Count; ++j)
			GameObject.DestroyImmediate(m_allSearchResult[j].gameObject);
		m_allSearchResult.Clear();

        if (0 != FriendMainSurface.s_searchFriendInfo.roleId)        
        {          
            //查找到玩家信息
            ushort cardId = FriendMainSurface.s_searchFriendInfo.cardId;

            HeroConf heroConf = new HeroConf();

            // A found player whose cardId has no hero config gets no row.
            if (HeroConfigManager.Instance().getHeroConfById(cardId, out heroConf))
            {             
                GameObject obj_searchResultItem = (GameObject)GameObject.Instantiate(m_searchResultItemPref, Vector3.zero, Quaternion.identity);
                obj_searchResultItem.name = FriendMainSurface.s_searchFriendInfo.roleId.ToString();
                obj_searchResultItem.transform.FindChild("Button_clickInvite").GetComponent<UIButtonMessage>().target = gameObject;
                //卡牌图集
                UIAtlas atlas = null;
                // If no atlas is returned, the sprite keeps the prefab's atlas and only its name
                // changes.
                GlobalRef.s_gr.GetBigAtlas(heroConf.iconName, EItemType.HERO, out atlas);
                if (null != atlas)
                {
                    obj_searchResultItem.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().atlas = atlas;
                }
                obj_searchResultItem.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().spriteName = heroConf.iconName.ToString(); ;
                obj_searchResultItem.transform.FindChild("lbl_roleLv").GetComponent<UILabel>().text = FriendMainSurface.s_searchFriendInfo.cardLevel.ToString();
                obj_searchResultItem.transform.FindChild("lbl_roleName").GetComponent<UILabel>().text = FriendMainSurface.s_searchFriendInfo.roleName;

                //最近在线时间
                string lastTime = "1月前";

                // Integer division rounds down, so +1 gives an upper bound. For example, 7200
                // gives 7200/3600+1 = 3, shown as "3小时内", and 100 gives 1.
                if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime > 0 && FriendMainSurface.s_searchFriendInfo.roleOnlineTime < 86400)
                {
                    lastTime = ((FriendMainSurface.s_searchFriendInfo.roleOnlineTime / 3600) + 1).ToString() + "小时内";
                }
                else if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime >= 86400 && FriendMainSurface.s_searchFriendInfo.roleOnlineTime < 604800)
                {
                    // For example, 90000 gives 90000/86400+1 = 2, shown as "2天内".
                    uint lastInTime = (FriendMainSurface.s_searchFriendInfo.roleOnlineTime / 86400) + 1;
                    lastTime = lastInTime.ToString() + "天内";
                }
                else if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime >= 604800 && FriendMainSurface.s_searchFriendInfo.roleOnlineTime < 2419200)
                {
                    // For example, 700000 gives 700000/604800+1 = 2; the bound of 2419200 keeps
                    // this at 4 or less.
                    uint lastInTime = (FriendMainSurface.s_searchFriendInfo.roleOnlineTime / 604800) + 1;
                    lastTime = lastInTime.ToString() + "周内";
                }
                else if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime >= 2419200)
                {
                    lastTime = "1月前";
                }
                else if (0 == FriendMainSurface.s_searchFriendInfo.roleOnlineTime)
                {
                    // A zero value is shown as within one hour.
                    lastTime = "1小时内";
                }


                obj_searchResultItem.transform.FindChild("lbl_lastTime").GetComponent<UILabel>().text = lastTime;

                // The instance is created at world origin and then reparented; scale is reset to 1
                // and local z to 0 so the row sits flat in the grid.
                obj_searchResultItem.transform.parent = m_searchResultItemFather;
                obj_searchResultItem.transform.localScale = new Vector3(1, 1, 1);
                obj_searchResultItem.transform.localPosition = new Vector3(obj_searchResultItem.transform.localPosition.x, obj_searchResultItem.transform.localPosition.y, 0);
                UIPanel panel = obj_searchResultItem.GetComponent<UIPanel>();

                if (null != panel)
                    Destroy(panel);
                obj_searchResultItem.gameObject.SetActive(true);
                // Asks UIGrid to lay out its children again on its next update.
                m_gridSearchResultInfo.repositionNow = true;
                m_allSearchResult.Add(obj_searchResultItem);
            }
        }
	}

    //点击“返回家园”按钮
    void OnSearchResultHomeClick()
    {
        // The waiting screen is turned on before the Main scene starts loading.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }  
}
