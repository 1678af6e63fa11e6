/*
 * Builds and drives a paged list of hero cards, one card per hero config entry, and handles
 * unlocking heroes and switching the current hero. Init finds the panel, grid and popup under the
 * HeroScene's list surface, then calls RefHeroList. RefHeroList rebuilds the current page from
 * HeroConfigManager's configs: CreateUnlockHero builds cards for owned heroes, and unowned heroes
 * go through a sex-based filter to CreateLockHero. Unlock and change requests go out through
 * LocalServer, and the results come back as static flags on ParseHero; Update polls those flags
 * each frame and only then updates the card visuals. When an unlock check fails, the deciding
 * condition type stays in m_currentUnLockType, so OnSure can choose the follow-up scene.
 */
using UnityEngine;
using System.Collections.Generic;

// Model: 系统可用英雄列表界面
public class HeroListSurface : MonoBehaviour
{
    private GameObject m_currentSurface;
    private HeroScene m_heroSceneCs;

	public static EPetSurfaceEnum s_heroListReturnState;

    /// <summary>
    /// Cards built for the current page. Both card builders append to this list, and RefHeroList
    /// destroys every entry before rebuilding.
    /// </summary>
    public List<GameObject> m_allItem;
    /// <summary>
    /// Template cloned for every card, locked or owned. The code expects children such as spr_ring,
    /// spr_used, obj_unlock, obj_lv, btn_detail and Skills/spr_Skill under it.
    /// </summary>
    public GameObject m_heroItemPref;
    private Transform m_ItemFather;    // 专门用来存储所有生成的Item的balbal
    private UIGrid m_grid;
    private UIPanel m_panel;
    /// <summary>
    /// Also the step by which OnHeroListLoadMore moves m_currentMaxIndex.
    /// </summary>
    private int m_maxListNum = 10;           // 每次列表最多显示个数
    /// <summary>
    /// Index into m_localAllHeroConf of the first entry shown. With 10 per page, 0 shows entries
    /// 0–9 and 10 shows entries 10–19.
    /// </summary>
    private int m_currentMaxIndex = 0;

    private float m_panelWide;
    private float m_panelPosx;

    private GameObject m_loadMorePref;

    /// <summary>
    /// Set by UnLock from the clicked card and read by Update once ParseHero reports the unlock, so
    /// both fields refer to the most recent unlock attempt.
    /// </summary>
    private ushort justUnlockHeroId = 0;
    private GameObject justUnlockObj = null;

    /// <summary>
    /// m_changHeroObj is stored by ChangeCurrenHero before the request goes out. m_currentHeroObj
    /// is set by CreateUnlockHero for the card matching m_myBase.heroId, and Update moves it when
    /// the change is confirmed.
    /// </summary>
    private GameObject m_changHeroObj;        // 改变英雄引用对象
    private GameObject m_currentHeroObj;      // 当前英雄对象

	/// <summary>
	/// Anchor positions for the cost icon, copied from each new locked card before its conditions
	/// are drawn. ShowUnlockConditionPos picks one of them by the digit count of the cost.
	/// </summary>
	private Vector3 m_objOnePositon;
	private Vector3 m_objThreePositon;
	private Vector3 m_objFivePostion;
	private Vector3 m_objSixPostion;
	private Vector3 m_objSevenPostion;

	/// <summary>
	/// Popup shown when an unlock check fails. Both its cancel and sure buttons send their messages
	/// to this object.
	/// </summary>
	private GameObject m_objErrorMsg;

	/// <summary>
	/// Unlock type of the condition that decided the last UnLock call. It picks the failure popup
	/// layout and the OnSure action.
	/// </summary>
	private ushort m_currentUnLockType;
    // Initial
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Both the unlock result and the hero-added flag must be set. They are cleared before the
        // lookups, so each reply refreshes at most once, even if a lookup below fails.
        if (ParseHero.s_UnlockResult == true && ParseHero.s_justAddHeroResult == true)
        {
            ParseHero.s_UnlockResult = false;
            ParseHero.s_justAddHeroResult = false;

            HeroInfo heroInfo_ = new HeroInfo();
            // If the hero info or config for justUnlockHeroId is not found, the card keeps its
            // locked layout.
            if (GlobalRef.s_ri.GetHeroInfoById(justUnlockHeroId, ref heroInfo_))
            {
                HeroConf heroConf_ = new HeroConf();
                if (HeroConfigManager.Instance().getHeroConfById(justUnlockHeroId, out heroConf_))
                {
                    ShowJustUnlockHero(heroInfo_, heroConf_);
                }
            }
        }

        // The ring and used markers move only after ParseHero confirms the change; when the old
        // current card is not on the shown page (m_currentHeroObj null or destroyed), only the new
        // card is marked.
        if (ParseHero.s_changHeroResult)
        {
            ParseHero.s_changHeroResult = false;
            if (m_currentHeroObj != null)
            {
                m_currentHeroObj.transform.FindChild("spr_ring").gameObject.SetActive(false);
                m_currentHeroObj.transform.FindChild("spr_used").gameObject.SetActive(false);
            }

            // m_changHeroObj was stored by ChangeCurrenHero when the request was sent, so it is
            // the card the player clicked.
            m_changHeroObj.transform.FindChild("spr_ring").gameObject.SetActive(true);
            m_changHeroObj.transform.FindChild("spr_used").gameObject.SetActive(true);

            m_currentHeroObj = m_changHeroObj;
        }
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void Init()
    {
        if (this.gameObject != null)
        {
            m_heroSceneCs = this.gameObject.GetComponent<HeroScene>();
        }
        // Child objects are found by fixed paths under the list surface, so renaming
        // obj_gridePanel, obj_grid or obj_goShop in the prefab breaks these lookups.
        if (m_heroSceneCs != null)
        {
            m_currentSurface = m_heroSceneCs.GetHeroListSurface();
            m_panel = m_currentSurface.transform.FindChild("obj_gridePanel").GetComponent<UIPanel>();
            m_ItemFather = m_currentSurface.transform.FindChild("obj_gridePanel/obj_grid");

			m_panelPosx = m_currentSurface.transform.FindChild("obj_gridePanel").localPosition.x;
			m_panelWide = m_panel.clipRange.x;

			m_objErrorMsg = m_currentSurface.transform.FindChild("obj_goShop").gameObject;
			m_objErrorMsg.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;
			m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
            if (m_ItemFather != null)
            {
                m_grid = m_ItemFather.GetComponent<UIGrid>();
            }
        }

        // Forgets any tracked cards without destroying them, then builds the page starting at
        // m_currentMaxIndex.
        m_allItem.Clear();

        RefHeroList();
    }

    /// <summary>
    /// 换班
    /// </summary>
    /// <param name="obj_"></param>
    private void ChangeCurrenHero(GameObject obj_)
    {
        // A visible ring marks the current hero's card, so clicking that card sends nothing.
        if (!obj_.transform.FindChild("spr_ring").gameObject.activeSelf)
        {
            m_changHeroObj = obj_;
            ushort _heroId = 0;
            // Cards are named by hero id in both card builders. A name that does not parse, or
            // parses to 0, is ignored.
            bool ret_ = ushort.TryParse(obj_.transform.name, out _heroId);
            if (ret_ && _heroId != 0)
            {
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                // The local base record changes before the server replies, while the ring and used
                // markers only move once ParseHero sets s_changHeroResult.
                GlobalRef.s_ri.m_myBase.heroId = _heroId;
                LocalServer _localServer = new LocalServer();
                _localServer.LocalServer_ChangeCurrentHero(_heroId);
            }
        }
    }

    /// <summary>
    /// 点击Item单位
    /// </summary>
    /// <param name="obj_"></param>
    private void OnHeroListIconClick(GameObject obj_)
    {
    }

    /// <summary>
    /// 回退
    /// </summary>
    private void OnHeroListBackClick()
    {
		// Shows the loading overlay before leaving for the Main scene. OnHome follows the same
		// steps.
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        HideTheNew();
        GlobalRef.LoadSceneLevel("Main");
    }

    /// <summary>
    /// 切换英雄列表页面
    /// </summary>
    private void OnHeroListLoadMore(GameObject obj_)
    {
        // The clicked button's name encodes the direction: -1 means previous page and -2 means
        // next page. Any other name, numeric or not, does nothing.
        int num_ = 0;
        if (int.TryParse(obj_.name, out num_))
        {
            if (num_ == -1)
            {
                // Going back from index 0 leaves the index at 0 and just rebuilds the first page.
                if (m_currentMaxIndex >= m_maxListNum)
                {
                    m_currentMaxIndex = m_currentMaxIndex - m_maxListNum;
                }
                RefHeroList();
            }
            else if (num_ == -2)
            {
                // Moving forward does not compare the index with the config count. A page past the
                // end rebuilds with no cards, because RefHeroList also stops at the count.
                m_currentMaxIndex = m_currentMaxIndex + m_maxListNum;
                RefHeroList();
            }
        }
    }

    private void HideTheNew()
    {
    }

    /// <summary>
    /// 回HOME
    /// </summary>
    private void OnHome()
    {
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        HideTheNew();
        GlobalRef.LoadSceneLevel("Main");
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    public void RefHeroList()
    {
		// DestroyImmediate removes old cards at once, so UIGrid.Reposition below lays out only the
		// new ones. Destroy would leave the old cards as children until the end of the frame.
		for (int i = 0; i < m_allItem.Count; ++i)
		{
			DestroyImmediate(m_allItem[i].gameObject);
		}
		m_allItem.Clear();

        int allNum_ = 0;
		allNum_ = HeroConfigManager.Instance ().m_localAllHeroConf.Count;

		// Example: with 23 configs and index 20, only entries 20, 21 and 22 are visited.
		for (int j = m_currentMaxIndex; j < m_currentMaxIndex + m_maxListNum && j < allNum_; ++j)
        {
			bool unlock_ = false;
			// Each owned hero whose id matches the entry gets a card. If m_heroInfoList held the
			// same id twice, two cards would be built for it.
			for(int k = 0; k < GlobalRef.s_ri.m_heroInfoList.Count; k++)
			{
				if(GlobalRef.s_ri.m_heroInfoList[k].heroId == HeroConfigManager.Instance().m_localAllHeroConf[j].id)
				{
					CreateUnlockHero(GlobalRef.s_ri.m_heroInfoList[k], HeroConfigManager.Instance().m_localAllHeroConf[j]);
					unlock_ = true;
				}
			}
			// Unowned entries pass through the sex filter in DifficultLockHero, so a page can show
			// fewer than m_maxListNum cards.
			if(!unlock_)
			{
			    DifficultLockHero(HeroConfigManager.Instance().m_localAllHeroConf[j]);
			}
        }

        m_grid.Reposition();
    }


	/// <summary>
	/// Builds an owned hero's card: name, description, element icon, portrait, level text,
	/// current-hero markers and skill icons. The card is then added to m_allItem.
	/// </summary>
	public void CreateUnlockHero(HeroInfo tmpHeroInfo, HeroConf tmpHeroConf)
	{
		GameObject obj_ = (GameObject)Instantiate(m_heroItemPref, Vector3.zero, Quaternion.identity);
		obj_.transform.parent = m_ItemFather;
		obj_.transform.localPosition = new Vector3(obj_.transform.localPosition.x,obj_.transform.localPosition.y,0);
		obj_.transform.localScale = new Vector3(1,1,1);
		// The hero id as the object name is what ChangeCurrenHero, UnLock, OnDetail and
		// ShowUnlockHeroDetail parse back.
		obj_.name = tmpHeroConf.id.ToString();
		obj_.transform.FindChild("obj_unlock").gameObject.SetActive(false);
		obj_.GetComponent<UIButtonMessage>().target = this.gameObject;

		UILocalize itemName_Local = obj_.transform.FindChild("lbl_name").GetComponent<UILocalize>();
		if(itemName_Local != null)
		{
			string temp = tmpHeroConf.id.ToString();
			// GetHeroName takes the id string by ref, and the resulting string becomes the
			// localization key. The description below follows the same pattern.
			HeroConfigManager.Instance().GetHeroName(ref temp);
			itemName_Local.key = temp;
			itemName_Local.Localize();
		}
		UILocalize itemDes_Local = obj_.transform.FindChild("lbl_des").GetComponent<UILocalize>();
		if(itemDes_Local != null)
		{
			string description = tmpHeroConf.id.ToString();
			HeroConfigManager.Instance().GetHeroDesc(ref description);
			itemDes_Local.key = description;
			itemDes_Local.Localize();
		}

		// Exactly one element sprite is turned on for each of the five listed ids. Any other id
		// leaves the prefab's sprites as they are.
		switch (tmpHeroConf.id)
		{
		    case 10001:
				obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(true);
				obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(false);
		        break;
		    case 10003:
				obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(true);
				obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(false);
		        break;
		    case 10005:
				obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(true);
				obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(false);
		        break;
		    case 10007:
				obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(true);
		        break;
		    case 10009:
				obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(false);
				obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(true);
				obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(false);
		        break;
		    default:
		        break;
		}

		UIAtlas atlas_;
		// If no atlas is found for the icon, the prefab's own atlas stays. The sprite name is set
		// either way.
		GlobalRef.s_gr.GetBigAtlas(tmpHeroConf.iconName, EItemType.HERO, out atlas_);
		if (atlas_ != null)
		{
		    obj_.transform.FindChild("spr_hero").GetComponent<UISprite>().atlas = atlas_;
		}
		obj_.transform.FindChild("spr_hero").GetComponent<UISprite>().spriteName = tmpHeroConf.iconName.ToString();
		// Shows current level over the cap; for example, level 12 with a cap of 60 reads "12/60".
		obj_.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = tmpHeroInfo.level + "/" + tmpHeroConf.maxLevel;
		obj_.transform.FindChild("obj_lv").gameObject.SetActive(true);
		obj_.transform.FindChild("obj_UnlockMaxLv").gameObject.SetActive(false);
		obj_.transform.FindChild("btn_detail").gameObject.SetActive(true);
		obj_.transform.FindChild("btn_detail").GetComponent<UIButtonMessage>().target = this.gameObject;
		// Only the card for m_myBase.heroId gets the ring and used markers and becomes
		// m_currentHeroObj. Other cards hide spr_used and leave spr_ring as the prefab has it.
		if (tmpHeroInfo.heroId == GlobalRef.s_ri.m_myBase.heroId)
		{
		    obj_.transform.FindChild("spr_used").gameObject.SetActive(true);
		    obj_.transform.FindChild("spr_ring").gameObject.SetActive(true);
		    m_currentHeroObj = obj_;
		}
		else
		{
		    obj_.transform.FindChild("spr_used").gameObject.SetActive(false);
		}

		if(!m_allItem.Contains(obj_))
		{
			m_allItem.Add(obj_);
		}

		//显示技能图标
		Transform skill = obj_.transform.FindChild("Skills/spr_Skill");
		// Clones the Skills/spr_Skill template once per skill, skipping ids with no config and ids
		// above 20000. If the template is missing, the method returns early, before the grid
		// reposition below.
		for (int i = 0; i < tmpHeroConf.allSkillId.Length; i++)
		{
		    if (skill == null)
		    {
		        return;
		    }
		    SkillConf config = new SkillConf();
		    if (!SkillConfigManager.Instance ().getSkillConfById (tmpHeroConf.allSkillId [i], out config))
		    {
		        continue;
		    }
		    if (config.id > 20000)
		    {
		        continue;
		    }
		    GameObject skillObj = Instantiate (skill.gameObject) as GameObject;

		    //对于列表中的每一个item 都要创建新的btn收到事件  不能共用prefab中的
		    skillObj.SetActive (true);
		    skillObj.transform.parent = skill.parent;
		    skillObj.transform.localPosition = Vector3.zero;
		    skillObj.transform.localScale = Vector3.one;
		    
		    // Each clone gets its own message targets pointing here. OnSkillPress and
		    // OnSkillRelease look for a LabDes child on their sender, so they expect the clone
		    // itself as the sender.
		    UIButtonMessage[] btnMsgs_ = skillObj.GetComponents<UIButtonMessage>();
		    foreach (UIButtonMessage btnMsg in btnMsgs_)
		    {
		        btnMsg.target = this.gameObject;
		    }

		    skillObj.transform.GetComponent<UISprite> ().spriteName = config.iconName.ToString();
		    skillObj.transform.FindChild ("LabDes").GetComponent<UILabel> ().text = config.skillDesc;
		}
		// Lays out the skill clones after all of them have been added.
		if (skill) {
			skill.parent.GetComponent<UIGrid> ().Reposition ();
		}
	}

    /// <summary>
    /// 技能按下
    /// </summary>
    /// <param name="sender"></param>
    public void OnSkillPress(GameObject sender)
    {
        // Shows the pressed skill's description, and OnSkillRelease hides it again. A null sender
        // is ignored in both methods.
        if (sender == null)
        {
            return;
        }
        sender.transform.FindChild("LabDes").gameObject.SetActive(true);
    }

    /// <summary>
    /// 技能松开
    /// </summary>
    /// <param name="sender"></param>
    public void OnSkillRelease(GameObject sender)
    {
        if (sender == null)
        {
            return;
        }
        sender.transform.FindChild("LabDes").gameObject.SetActive(false);
    }



	//未解锁 未收集的难度等级
	public void DifficultLockHero(HeroConf tmpHeroConf)
	{
		// With sex 0, only even ids get a locked card; with sex 1, only odd ids do. For example,
		// 10003 appears only when sex is 1. Any other sex value builds nothing.
		if(GlobalRef.s_ri.m_myBase.sex == 0)
		{
			//女主
			if(tmpHeroConf.id % 2 != 0)
				return;
			
			CreateLockHero(tmpHeroConf);
		}
		else if(GlobalRef.s_ri.m_myBase.sex == 1)
		{
			//男主
			if(tmpHeroConf.id % 2 == 0)
				return;
			
			CreateLockHero(tmpHeroConf);
		}
	}

	/// <summary>
	/// Builds the card for an unowned hero: the unlock overlay with its conditions, then name,
	/// element, portrait, max level and skill icons. The card is added to m_allItem.
	/// </summary>
	public void CreateLockHero(HeroConf tmpHeroConf)
	{
		GameObject obj_ = (GameObject)Instantiate(m_heroItemPref, Vector3.zero, Quaternion.identity);
		uint nextLockId = 0;
		obj_.transform.parent = m_ItemFather;
		obj_.transform.localPosition = new Vector3(obj_.transform.localPosition.x,obj_.transform.localPosition.y,0);
		obj_.transform.localScale = new Vector3(1,1,1);

		// The five anchors are read from this card before the condition loop, because
		// ShowUnlockConditionPos uses them to place this card's cost icon.
		m_objOnePositon = obj_.transform.FindChild("obj_unlock/obj_positions/obj_onePositon").transform.localPosition;
		m_objThreePositon = obj_.transform.FindChild("obj_unlock/obj_positions/obj_threePositon").transform.localPosition;
		m_objFivePostion = obj_.transform.FindChild("obj_unlock/obj_positions/obj_fivePostion").transform.localPosition;
		m_objSixPostion = obj_.transform.FindChild("obj_unlock/obj_positions/obj_sixPostion").transform.localPosition;
		m_objSevenPostion = obj_.transform.FindChild("obj_unlock/obj_positions/obj_sevenPostion").transform.localPosition;

		obj_.name = tmpHeroConf.id.ToString();
		GameObject objUnlock = obj_.transform.FindChild("obj_unlock").gameObject; 
		// UnLock climbs two parents from its sender to reach the card, which matches the depth of
		// obj_unlock/btn_unLock.
		objUnlock.transform.FindChild("spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
		objUnlock.SetActive(true);
		GameObject btnLock = obj_.transform.FindChild("obj_unlock/btn_unLock").gameObject ;
		btnLock.GetComponent<UIButtonMessage>().target = this.gameObject;
		btnLock.GetComponent<UIImageButton>().isEnabled = true;
		btnLock.GetComponent<UIImageButton>().UpdateImage();
		
		// unLockType and unLockCondition are parallel arrays. The loop runs over unLockCondition,
		// so unLockType needs at least as many entries.
		for(int i = 0; i < tmpHeroConf.unLockCondition.Length; i++)
		{
		    // 解锁类型
		    switch (tmpHeroConf.unLockType[i])
		    {
		        // Energy, coin and diamond conditions all write the shared lbl_value, so if a hero
		        // had more than one of them, the last one drawn wins.
		        case (int)UnLockType.UNLOCK_ENERGY:
					GameObject energy_ = objUnlock.transform.FindChild("spr_power").gameObject;
					energy_.SetActive(true);
					ShowUnlockConditionPos(energy_,tmpHeroConf.unLockCondition[i].ToString());
					objUnlock.transform.FindChild("lbl_value").gameObject.SetActive(true);
					objUnlock.transform.FindChild("lbl_value").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
		            break;
		        case (int)UnLockType.UNLOCK_COIN:
					GameObject coin_ = objUnlock.transform.FindChild("spr_coin").gameObject;
					coin_.SetActive(true);
					ShowUnlockConditionPos(coin_,tmpHeroConf.unLockCondition[i].ToString());
					objUnlock.transform.FindChild("lbl_value").gameObject.SetActive(true);
					objUnlock.transform.FindChild("lbl_value").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
		            break;
		        case (int)UnLockType.UNLOCK_DIAMOND:
					GameObject diamond_ = objUnlock.transform.FindChild("spr_diamond").gameObject;
					diamond_.SetActive(true);
					ShowUnlockConditionPos(diamond_,tmpHeroConf.unLockCondition[i].ToString());
					objUnlock.transform.FindChild("lbl_value").gameObject.SetActive(true);
					objUnlock.transform.FindChild("lbl_value").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
		            break;
		        case (int)UnLockType.UNLOCK_LAST_HEROID:
					objUnlock.transform.FindChild("lbl_second").gameObject.SetActive(true);
					UILocalize preHeroLabel_ = objUnlock.transform.FindChild("lbl_second").GetComponent<UILocalize>();
					if (preHeroLabel_ != null)
					{
						string name_ = string.Empty;
						if(GlobalRef.s_ri.m_myBase.sex == 0)
						{
								// With sex 0, the referenced hero id is raised by one before its
								// name is looked up. UnLock applies the same shift when checking
								// ownership.
								name_ = (tmpHeroConf.unLockCondition[i]+1).ToString();
						}
						else
						{
							name_ = tmpHeroConf.unLockCondition[i].ToString();
						}
						HeroConfigManager.Instance().GetHeroName(ref name_);
						preHeroLabel_.key = name_;
						preHeroLabel_.Localize();
					}
					nextLockId = tmpHeroConf.unLockCondition[i];
		            break;
		        case (int)UnLockType.UNLOCK_LAST_HERO_LEVEL:
					objUnlock.transform.FindChild("lbl_third").gameObject.SetActive(true);
					objUnlock.transform.FindChild("lbl_third").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
					objUnlock.transform.FindChild("spr_third").gameObject.SetActive(true);
		            break;
		        case (int)UnLockType.UNLOCK_DIFFICULT_LEVEL:
					// Condition values encode tier and floor: 1–100 is normal, 1001–1100 is hard
					// (minus 1000) and 2001–2100 is purgatory (minus 2000). For example, 1015
					// reads as hard floor 15. Outside those ranges, the label is shown with its
					// prefab text.
					UILabel breakLable = objUnlock.transform.FindChild("lbl_breakTip").GetComponent<UILabel>();
		            breakLable.gameObject.SetActive(true);
		            string breakTip = "成功挑战{0}{1}层";
		            if(tmpHeroConf.unLockCondition[i] > 0 && tmpHeroConf.unLockCondition[i] < 101)
		            {
						breakTip = string.Format(breakTip,"普通",tmpHeroConf.unLockCondition[i]);
					 
						objUnlock.transform.FindChild("lbl_breakTip").GetComponent<UILabel>().text = breakTip;
		            }
		            else if (tmpHeroConf.unLockCondition [i] > 1000 && tmpHeroConf.unLockCondition [i] < 1101)
		            {
		                breakTip = string.Format (breakTip, "困难", tmpHeroConf.unLockCondition [i] - 1000);
						objUnlock.transform.FindChild("lbl_breakTip").GetComponent<UILabel>().text = breakTip;
		            }
		            else if (tmpHeroConf.unLockCondition [i] > 2000 && tmpHeroConf.unLockCondition[i] < 2101)
		            {
						breakTip = string.Format (breakTip, "炼狱", tmpHeroConf.unLockCondition[i] - 2000);
						objUnlock.transform.FindChild("lbl_breakTip").GetComponent<UILabel>().text = breakTip;
					}
					break;
				case (int)UnLockType.UNLOCK_FIRST_PAYMENT:
					// The first-payment condition reuses lbl_breakTip. If a hero also had a
					// difficulty condition, whichever comes later in the array sets the text.
					UILabel payTip = objUnlock.transform.FindChild("lbl_breakTip").GetComponent<UILabel>();
					payTip.gameObject.SetActive(true);
					payTip.text = "首充解锁";
					break;
		        default:
		            break;
		    }
		}

		UILocalize itemName_Local = obj_.transform.FindChild("lbl_name").GetComponent<UILocalize>();
		if(itemName_Local != null)
		{
			string temp = tmpHeroConf.id.ToString();
			HeroConfigManager.Instance().GetHeroName(ref temp);
			itemName_Local.key = temp;
			itemName_Local.Localize();
		}
		UILocalize itemDes_Local = obj_.transform.FindChild("lbl_des").GetComponent<UILocalize>();
		if(itemDes_Local != null)
		{
			 string description = tmpHeroConf.id.ToString();
			 HeroConfigManager.Instance().GetHeroDesc(ref description);
			 itemDes_Local.key = description;
			 itemDes_Local.Localize();
		}

		// Same element-icon choice as in CreateUnlockHero.
		switch (tmpHeroConf.id)
		{
		    case 10001:
		        obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(true);
		        obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(false);
		        break;
		    case 10003:
		        obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(true);
		        obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(false);
		        break;
		    case 10005:
		        obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(true);
		        obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(false);
		        break;
		    case 10007:
		        obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(true);
		        break;
		    case 10009:
		        obj_.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(false);
		        obj_.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(true);
		        obj_.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(false);
		        break;
		    default:
		        break;
		}

		UIAtlas atlas_;
		GlobalRef.s_gr.GetBigAtlas(tmpHeroConf.iconName, EItemType.HERO, out atlas_);
		if (atlas_ != null)
		{
		    obj_.transform.FindChild("spr_hero").GetComponent<UISprite>().atlas = atlas_;
		}
		obj_.transform.FindChild("spr_hero").GetComponent<UISprite>().spriteName = tmpHeroConf.iconName.ToString();
		// Locked cards show the max level and hide the level bar and the detail button.
		// ShowJustUnlockHero reverses this after an unlock.
		obj_.transform.FindChild("obj_UnlockMaxLv").gameObject.SetActive(true);
		obj_.transform.FindChild("obj_UnlockMaxLv/lbl_maxLv").GetComponent<UILabel>().text = tmpHeroConf.maxLevel.ToString();
		obj_.transform.FindChild("obj_lv").gameObject.SetActive(false);
		obj_.transform.FindChild("btn_detail").gameObject.SetActive(false);

		if(!m_allItem.Contains(obj_))
		{
			m_allItem.Add(obj_);
		}

		//显示技能图标
		Transform skill = obj_.transform.FindChild("Skills/spr_Skill");
		// Skill icons are built the same way as on owned cards, with the same early return if the
		// template is missing.
		for (int i = 0; i < tmpHeroConf.allSkillId.Length; i++)
		{
		    if (skill == null)
		    {
		        return;
		    }
		    SkillConf config = new SkillConf();
		    if (!SkillConfigManager.Instance ().getSkillConfById (tmpHeroConf.allSkillId [i], out config))
		    {
		        continue;
		    }
		    if (config.id > 20000)
		    {
		        continue;
		    }
		    GameObject skillObj = Instantiate (skill.gameObject) as GameObject;

		    //对于列表中的每一个item 都要创建新的btn收到事件  不能共用prefab中的
		    skillObj.SetActive (true);
		    skillObj.transform.parent = skill.parent;
		    skillObj.transform.localPosition = Vector3.zero;
		    skillObj.transform.localScale = Vector3.one;
		    
		    UIButtonMessage[] btnMsgs_ = skillObj.GetComponents<UIButtonMessage>();
		    foreach (UIButtonMessage btnMsg in btnMsgs_)
		    {
		        btnMsg.target = this.gameObject;
		    }

		    skillObj.transform.GetComponent<UISprite> ().spriteName = config.iconName.ToString();
		    skillObj.transform.FindChild ("LabDes").GetComponent<UILabel> ().text = config.skillDesc;
		}
		if (skill) {
			skill.parent.GetComponent<UIGrid> ().Reposition ();
		}
	}



	public void ShowUnlockConditionPos(GameObject objUnlock_ ,string value_)
	{
		// Picks an anchor by the character count of the cost: 1–2 uses the one-position anchor,
		// 3–4 the three-position anchor, and 5, 6 and 7 each have their own. For example, 1500 has
		// 4 digits and uses m_objThreePositon. Any other length only logs and leaves the icon
		// where it is.
		switch (value_.Length)
		{
		    case 1:
		    case 2:
			    objUnlock_.transform.localPosition = m_objOnePositon;
		        break;
		    case 3:
		    case 4:
			    objUnlock_.transform.localPosition = m_objThreePositon;
		        break;
		    case 5:
			    objUnlock_.transform.localPosition = m_objFivePostion;
		        break;
		    case 6:
			    objUnlock_.transform.localPosition = m_objSixPostion;
		        break;
		    case 7:
			    objUnlock_.transform.localPosition = m_objSevenPostion;
		        break;
		    default:
		        Debug.Log("Don't find the value");
		        break;
		}
	}


#region -- 解锁系统 --

	// 解锁英雄
	public void UnLock(GameObject objLock)
	{
		bool isYourTypeEnough = false;
		// The sender sits two levels below the card, whose name is the hero id; ushort.Parse
		// throws if that name is not numeric. The card is kept so ShowJustUnlockHero can update it
		// later.
		justUnlockHeroId = ushort.Parse(objLock.transform.parent.parent.name);
		justUnlockObj = objLock.transform.parent.parent.gameObject;
		HeroConf unlockHeroConf_ = new HeroConf();
		// Holds the hero id from an earlier LAST_HEROID condition for a later LAST_HERO_LEVEL
		// check. If no LAST_HEROID comes first, it stays 0.
		uint tempHeroConf = 0;
		if (HeroConfigManager.Instance().getHeroConfById(justUnlockHeroId, out unlockHeroConf_))
		{
		    // Conditions are visited in order and the loop stops at the first checked condition
		    // that is not met, so an earlier failure cannot be overwritten by a later pass.
		    for (int i = 0; i < unlockHeroConf_.unLockCondition.Length; i++)
		    {
				// After the loop this holds the failing (or else last) condition's type, and that
				// type alone picks the failure popup here and the action in OnSure.
				m_currentUnLockType = unlockHeroConf_.unLockType[i];
		        switch (unlockHeroConf_.unLockType[i])
		        {
		            case (int)UnLockType.UNLOCK_ENERGY:
		                // The condition is cast to ushort before it is compared with stamina.
		                if (GlobalRef.s_ri.m_myBase.stamina >= (ushort)unlockHeroConf_.unLockCondition[i])
		                {
		                    isYourTypeEnough = true;
		                }
						else
						{
							isYourTypeEnough = false;
						}
		                break;
		            case (int)UnLockType.UNLOCK_COIN:
		                if (GlobalRef.s_ri.m_myBase.gold >= unlockHeroConf_.unLockCondition[i])
		                {
		                    isYourTypeEnough = true;
		                }
						else
						{
							isYourTypeEnough = false;
						}
		                break;
		            case (int)UnLockType.UNLOCK_DIAMOND:
		                if (GlobalRef.s_ri.m_myBase.diamond >= unlockHeroConf_.unLockCondition[i])
		                {
		                    isYourTypeEnough = true;
		                }
						else
						{
							isYourTypeEnough = false;
						}
		                break;
		            // Only records which hero the following level condition refers to and leaves
		            // isYourTypeEnough unchanged. With sex 0 the id is one higher, as in
		            // CreateLockHero.
		            case (int)UnLockType.UNLOCK_LAST_HEROID:
						if(GlobalRef.s_ri.m_myBase.sex == 0)
						{
							tempHeroConf = unlockHeroConf_.unLockCondition[i]+1;
						}
						else
						{
							tempHeroConf = unlockHeroConf_.unLockCondition[i];
						}
		                break;
		            case (int)UnLockType.UNLOCK_LAST_HERO_LEVEL:
		                HeroInfo heroInfo_ = new HeroInfo();
						// If the required hero is not owned, isYourTypeEnough becomes false.
						if (GlobalRef.s_ri.GetHeroInfoById((ushort)tempHeroConf, ref heroInfo_))
		                {
		                    if (heroInfo_.level >= unlockHeroConf_.unLockCondition[i])
		                    {
		                        isYourTypeEnough = true;
		                    }
							else
							{
								isYourTypeEnough = false;
							}
		                }
		                else
		                {
		                    isYourTypeEnough = false;
		                }
		                break;
		            case (int)UnLockType.UNLOCK_DIFFICULT_LEVEL:
		                // Each range compares its floor with the matching progress field:
		                // m_lastGeneralId, m_lastDifficultId or m_lastPurgatoryId. A value outside
		                // all three ranges leaves the flag as the previous condition set it.
		                if(unlockHeroConf_.unLockCondition [i] > 0 && unlockHeroConf_.unLockCondition [i] < 101)
		                {
							if (unlockHeroConf_.unLockCondition [i] <= GlobalRef.s_ri.m_lastGeneralId)
							{
								isYourTypeEnough = true;
							}
							else
							{
								isYourTypeEnough = false;
							}
		                }
		                else if (unlockHeroConf_.unLockCondition [i] > 1000 && unlockHeroConf_.unLockCondition [i] < 1101)
		                {
		                    if(unlockHeroConf_.unLockCondition [i] - 1000 <= GlobalRef.s_ri.m_lastDifficultId)
		                    {
		                        isYourTypeEnough = true;
		                    }
		                    else
		                    {
		                        isYourTypeEnough = false;
		                    }
		                }
		                else if (unlockHeroConf_.unLockCondition [i] > 2000 && unlockHeroConf_.unLockCondition [i] < 2101)
		                {
		                    if(unlockHeroConf_.unLockCondition [i] - 2000 <= GlobalRef.s_ri.m_lastPurgatoryId)
		                    {
		                        isYourTypeEnough = true;
		                    }
		                    else
		                    {
		                        isYourTypeEnough = false;
		                    }
		                }		            
						break;
		            // FIRST_PAYMENT conditions land here. They log and, like LAST_HEROID, leave
		            // the flag unchanged.
		            default:
		                Debug.Log("Don't find the unlockType");
		                break;
		        }
		        // Example: COIN 500, LAST_HEROID 10001 and LAST_HERO_LEVEL 20, with 800 gold and
		        // that hero at level 15. The coin check passes, the id is stored, the level check
		        // fails, and the loop stops with LAST_HERO_LEVEL as the current type.
		        if (!isYourTypeEnough && unlockHeroConf_.unLockType[i] != (int)UnLockType.UNLOCK_LAST_HEROID
		            && unlockHeroConf_.unLockType[i] != (int)UnLockType.UNLOCK_FIRST_PAYMENT)
		        {
		            break;
		        }
			}
		}

		// If the hero config is not found, the flag stays false and the popup is chosen by the
		// type kept from an earlier call.
		if (isYourTypeEnough)
		{
		    //发送消息给服务器 UNLOCK CAN DO IT
		    LocalServer _localServer = new LocalServer();
		    // The card itself is refreshed only when ParseHero later reports success, through
		    // Update.
		    _localServer.LocalServer_UNLOCK_CARD(justUnlockHeroId);
		}
		else         //条件不够
		{
			// Each failure type shows its own set of popup labels. A type without a case here only
			// logs and shows no popup.
			switch (m_currentUnLockType)
			{
			    case (int)UnLockType.UNLOCK_ENERGY:
					m_objErrorMsg.gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的体力不够噢";
					m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
			        break;
			    case (int)UnLockType.UNLOCK_COIN:
					m_objErrorMsg.gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的银币不够噢";
					m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
			        break;
			    case (int)UnLockType.UNLOCK_DIAMOND:
					m_objErrorMsg.gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的钻石不够噢";
					m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
			        break;
			    case (int)UnLockType.UNLOCK_LAST_HERO_LEVEL:
					m_objErrorMsg.gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
			        break;
			    case (int)UnLockType.UNLOCK_DIFFICULT_LEVEL:
					m_objErrorMsg.gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(true);
					m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
					m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
			        break;
			    default:
			        Debug.Log("Don't find the UnlockType");
			        break;
			}

		}
	}

    /// <summary>
    /// 解锁成功后刷新对应英雄条目的显示
	/// </summary>
	public void ShowJustUnlockHero (HeroInfo heroInfo_, HeroConf heroConf_)
	{
		// Unity's null comparison also skips a card that a page rebuild destroyed after UnLock.
		// The ring and used markers are not touched here.
		if (justUnlockObj != null)
		{
			
			// 将界面对应的解锁商品替换为正常商品
			// 将界面上锁定按钮替换为解锁按钮
			
			justUnlockObj.transform.FindChild ("obj_unlock").gameObject.SetActive (false);
			justUnlockObj.GetComponent<UIButtonMessage>().target = this.gameObject;
			justUnlockObj.transform.FindChild("btn_detail").gameObject.SetActive(true);
			justUnlockObj.transform.FindChild("btn_detail").GetComponent<UIButtonMessage>().target = this.gameObject;
				
		   justUnlockObj.transform.FindChild("obj_lv").gameObject.SetActive(true);
		   justUnlockObj.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = heroInfo_.level + "/" + heroConf_.maxLevel;
		   justUnlockObj.transform.FindChild("obj_UnlockMaxLv").gameObject.SetActive(false);
		}
	}
#endregion

	public void OnDetail(GameObject heroObj_)
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		// The detail button is a direct child of the card, so its parent's name is the hero id.
		// The id and the return state are stored in statics before the Hero scene loads.
		GlobalRef.s_ri.m_goToDetailHeroId = ushort.Parse(heroObj_.transform.parent.name);
		HeroDetailSurface.s_heroDetailReturnState = EPetSurfaceEnum.HERO_LIST_SURFACE;
		HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
		GlobalRef.LoadSceneLevel("Hero");
	}

	/// <summary>
	/// Needs at least four attack values and a nonzero minimum. It returns the index of the largest
	/// value when that value is at least twice the smallest in integer division, else 4. Examples:
	/// {10,25,12,8} gives 25/8 = 3, returning 1; {10,15,12,9} gives 15/9 = 1, returning 4. Ties
	/// keep the earlier index, since only a strictly larger value updates property.
	/// </summary>
	public ushort OnCalculateProperty(HeroConf heroConf)
	{
		ushort min = heroConf.attack[0];
		ushort max = heroConf.attack[0];
		ushort property = 0 ;
		for(int i = 1; i < 4; i++)
		{
			if(heroConf.attack[i] < min)
			{
				min = heroConf.attack[i];
			}
			if(heroConf.attack[i] > max)
			{
				max = heroConf.attack[i];
				property = (ushort)i;
			}
		}
		if( (max/min) >= 2)
		{
			return property;
		}
		return 4 ;
	}

	public void OnCancel()
	{
		// Only hides the popup; the card stays locked.
		m_objErrorMsg.gameObject.SetActive(false);
	}

	public void OnSure()
	{
		// ENERGY and LAST_HERO_LEVEL only close the popup. DIFFICULT_LEVEL opens the Instance
		// scene as a normal fight. COIN and DIAMOND open the Shop with shop types 1 and 0 and
		// return level 2. Any other type leaves the popup open.
		switch (m_currentUnLockType)
		{
			case (int)UnLockType.UNLOCK_ENERGY:
			case (int)UnLockType.UNLOCK_LAST_HERO_LEVEL:
				m_objErrorMsg.SetActive(false);
				break;
			case (int)UnLockType.UNLOCK_DIFFICULT_LEVEL:
				GlobalRef.s_ri.m_currentFightType = EFightType.NormalInstance;
			    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
			    GlobalRef.LoadSceneLevel("Instance");
				break;
			case (int)UnLockType.UNLOCK_COIN:
				Shop.s_shopType = 1;
				Shop.s_shopReturnLevel = 2;
				GlobalRef.LoadSceneLevel("Shop");
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
				break;
			case (int)UnLockType.UNLOCK_DIAMOND:
				Shop.s_shopType = 0;
				Shop.s_shopReturnLevel = 2;
				GlobalRef.LoadSceneLevel("Shop");
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
				break;
			default:
				break;
		}
	}


    /// <summary>
    /// 解锁了的英雄 传表现层
    /// </summary>
    /// <param name="obj_"></param>
    public void ShowUnlockHeroDetail(GameObject obj_)
    {
        // The sender sits two levels below the card, so this climbs two parents, unlike OnDetail,
        // which climbs one.
        ushort heroId_ = ushort.Parse(obj_.transform.parent.parent.name);
        GlobalRef.s_ri.m_goToDetailHeroId = heroId_;
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        HeroDetailSurface.s_heroDetailReturnState = EPetSurfaceEnum.HERO_LIST_SURFACE;
        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
        GlobalRef.LoadSceneLevel("Hero");
    }
}
