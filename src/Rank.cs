/*
 * Builds the friend value leaderboard under m_ParentGrid when the component starts. Each refresh
 * destroys the rows from the last one, sorts GlobalRef.s_ri.m_friendValueRankList with SortByDesc,
 * and creates one ItemRoleRank row per entry, at most m_maxListNum of them. If the list is empty
 * it adds a single ItemInviteFriend row instead. Each row shows a rank badge or number, the name,
 * the value and the hero icon, and the player's own row is highlighted. The grid is then laid out
 * again and unused assets are unloaded.
 */
using UnityEngine;
using System.Collections.Generic;
//好友排行榜
public class Rank : MonoBehaviour {

    public Transform	m_ParentGrid;
 
    /// <summary>
    /// Rows built by the last refresh. They are destroyed at the start of the next one so that
    /// repeated refreshes do not pile up rows.
    /// </summary>
    private List<GameObject> m_allItem;

    private GameObject m_friendRankPref;		//排行条目的预设体
    private GameObject m_inviteFriendPref;		//邀请好友
	
	//显示排行榜
    private int m_currentValueMaxIndex;		//现在显示到第几条消息
	/// <summary>
	/// Page size. With a start index of 0 and 120 entries, only indices 0 to 49 become rows.
	/// </summary>
	private int m_maxListNum = 50;		//显示条目数

	
	// Use this for initialization
	void Start () 
    {
        RefFriendValueRank();
	}

	// Update is called once per frame
	void Update () {
	
	}

	// 刷新排行榜到面板上
	void RefFriendValueRank()
	{
		// The list is created lazily, so a first refresh finds no old rows to destroy.
		if(null == m_allItem)
		{
			m_allItem = new List<GameObject>();
		}
		for(int i = 0; i < m_allItem.Count; i++)
		{
			Object.DestroyImmediate(m_allItem[i].gameObject);
		}
		m_allItem.Clear();
		
		// Sorting must come before the loop because the loop index i is also the displayed rank, i
		// + 1.
		GlobalRef.s_ri.SortByDesc(GlobalRef.s_ri.m_friendValueRankList);
		
		int len = GlobalRef.s_ri.m_friendValueRankList.Count;
		// The row prefab is loaded only when there is something to show, and it is cached after
		// the first load.
		if(len > 0 && m_friendRankPref == null)
		{
			m_friendRankPref = Resources.Load("prefabs/ItemRoleRank") as GameObject;
		}
		
		// An empty leaderboard shows an invite-friend row in place of ranked rows.
		if(len <= 0)
		{
			if(null == m_inviteFriendPref)
			{
				m_inviteFriendPref = Resources.Load("prefabs/ItemInviteFriend") as GameObject;
			}
			
			
			 GameObject mm = GameObject.Instantiate(m_inviteFriendPref) as GameObject;	//生成条目
			mm.transform.parent = m_ParentGrid;
			mm.transform.localPosition = Vector3.zero;
			mm.transform.localScale = Vector3.one;
			mm.name = m_inviteFriendPref.name;
			
		}

		
		
		// The loop stops at whichever comes first, the page end or the list end. With the start at
		// 0 and len 7, rows 0 to 6 are built.
		for(int i = m_currentValueMaxIndex; (i < m_currentValueMaxIndex + m_maxListNum) && (i < len); i++)
		{
			GameObject otherInfo = GameObject.Instantiate(m_friendRankPref,Vector3.zero,Quaternion.identity) as GameObject;	//生成条目
			otherInfo.name = GlobalRef.s_ri.m_friendValueRankList[i].charId.ToString();
			
			
			//战上前三名显示icon
			if((i + 1) <= 3)
			{
				// Ranks 1 to 3 use a sprite named "icon_no" plus the rank, for example "icon_no2".
				// Lower ranks show the number in a label instead.
				otherInfo.transform.Find("lib_rankNum").gameObject.SetActive(false);
				otherInfo.transform.Find("spr_rankNum").gameObject.SetActive(true);
				otherInfo.transform.Find("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no" + (i + 1);
			}
			else
			{
				
				otherInfo.transform.Find("lib_rankNum").gameObject.SetActive(true);
				otherInfo.transform.Find("spr_rankNum").gameObject.SetActive(false);
				otherInfo.transform.Find("lib_rankNum").GetComponent<UILabel>().text = (i + 1) + "";
			}
			otherInfo.transform.Find("lib_RoleName").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendValueRankList[i].name;
			otherInfo.transform.Find("lib_value").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendValueRankList[i].Value.ToString();
			
			//根据icon id 设置 头像的图片
			HeroConf big=new HeroConf();
			// The icon is changed only when a hero config is found; otherwise the prefab's default
			// icon stays.
			if(HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_friendValueRankList[i].heroId,out big))
			{
				UIAtlas smallAtlas = null;
				GlobalRef.s_gr.GetAtlas(big.iconName, EItemType.HERO, out smallAtlas);
				// The atlas is swapped only when one is returned, but the sprite name is set in
				// both cases, so it must exist in whichever atlas the sprite ends up using.
				if(smallAtlas != null)
				{
					otherInfo.transform.Find("spr_heroIcon").GetComponent<UISprite>().atlas = smallAtlas;
				}
				otherInfo.transform.Find("spr_heroIcon").GetComponent<UISprite>().spriteName = big.iconName.ToString();
			}
			
			// The row whose charId matches the player's own charid gets the "bg-You" backgrounds.
			if(GlobalRef.s_ri.m_friendValueRankList[i].charId == GlobalRef.s_ri.m_myBase.charid)
			{
				otherInfo.transform.Find("lib_RoleName/spr_bg").GetComponent<UISprite>().spriteName = "bg-YourName";
				otherInfo.transform.Find("spr_bg").GetComponent<UISprite>().spriteName = "bg-You";
			}
			// The scale and position are reset after parenting so that the row keeps unit scale
			// under the grid and UIGrid can position it.
			otherInfo.transform.parent = m_ParentGrid;
			otherInfo.transform.localScale = Vector3.one;
			otherInfo.transform.localPosition = Vector3.zero;
			otherInfo.gameObject.SetActive(true);
			
			//添加到条目列表
			m_allItem.Add(otherInfo);
		}
		
		// Reposition lays out the rows that were just added.
		m_ParentGrid.GetComponent<UIGrid>().Reposition();
		
		// This releases assets that are no longer referenced after the prefab loads and the
		// destroyed rows.
		Resources.UnloadUnusedAssets();
	}

    private void OnCloseClick()
    {
        // 载入主页面
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        // The loading-wait overlay is turned on before the Main scene starts loading.
        GlobalRef.LoadSceneLevel("Main");
    }
}
