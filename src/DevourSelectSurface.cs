/*
 * Shows a pageable list of the player's heroes or skills from which up to six are picked to be
 * devoured into the item HeroScene.s_devourItemSubId, and keeps the coin cost and experience
 * labels up to date. Init finds the widgets under HeroScene's devour-select surface and copies
 * HeroScene.s_checkDevourItemSubId into six local slots, where 0 marks an empty slot.
 * RefDevourSelectType then rebuilds one page of items, each toggle checked if its id is in a slot.
 * OnCheckBoxClick fills and empties slots and keeps DevourSurface's static name and level tables
 * in step. Confirming copies the slots back to HeroScene, while home and close zero them instead.
 */
using UnityEngine;
using System.Collections.Generic;//键值对需要包含改库


public class DevourSelectSurface : MonoBehaviour {
    public static EPetSurfaceEnum s_devourSelectReturnState = EPetSurfaceEnum.DEVOUR_NONE;
    private GameObject m_currentSurface = null;              //当前界面
    private HeroScene m_heroSurfaceCs = null;

    /// <summary>
    /// Every object spawned under the grid, list items and page buttons alike; ClearItem destroys
    /// all of them, and SetTheDevoursGray walks it by object name.
    /// </summary>
    public List<GameObject> m_allItem;
    
    public GameObject m_petItemPref;//宠物表格信息的预设
    public GameObject m_itemHeroPref;
    public GameObject m_panel;//宠物筛选表格信息的预设
    public AudioClip m_errorAc;      //错误的音效

    private Transform m_ItemFather;
    /// <summary>
    /// Laid out again after each page rebuild; set in Init only when obj_gridePanel/obj_grid
    /// exists.
    /// </summary>
    private UIGrid m_grid;

    //吞噬界面按钮
    private Transform m_soldierSureButton = null;    //确定按钮
    private Transform m_soldierClearButton = null;   //清除按钮
    private Transform m_soldierTotalExpLab = null;    //经验
    private Transform m_soldierCostGoldLab = null;    //升级需要的金币

    //英雄界面传递过来的需要吞噬的英雄数组
    private ulong[] m_currentDevourSoldierSubId = new ulong[6];

    //分页效果
    private ushort m_pagePerNum = 10;           //每页显示的面板数据

    /// <summary>
    /// Index, in the filtered hero or skill list, of the first entry on the current page; it moves
    /// in steps of m_pagePerNum, so with 10 per page it takes 0, 10, 20 and so on.
    /// </summary>
    private ushort m_CurrentMaxIndex = 0;

    private GameObject m_objUpPage = null;      //上翻键
    private GameObject m_objDownPage = null;    //下翻键

    private Transform m_oldPanelPosition = null;//用来记录panel最初状态时的Position

    private UIPanel m_tmpUIPanel = null;

    private bool m_clearPress = false;
    /// <summary>
    /// Ids added through OnCheckBoxClick since Init or the last clear, in pick order; it does not
    /// hold ids copied in from HeroScene, and its count reaching six is what grays the other items.
    /// </summary>
    private List<ulong> m_choosedSubId = new List<ulong>();
    //点击上下翻页时，是否将之前已经选中的宠物置灰
    private bool m_upOrDwomPress = false;

    private List<ushort> m_weapons = new List<ushort> { 1, 2,  14, 15, 24 };//记录武器类裂变id
	private List<ushort> m_decorations = new List<ushort>{4,5,6,7,22,23};//记录装饰裂变id
	private List<ushort> m_skillBooks = new List<ushort>{9,11,12,13,19,20,21};//记录技能书裂变id

    private string m_weaponName = "icon_sx_jian";  //武器图片名称
	private string m_decorationName = "icon_sx_shi"; //装饰图片名称
	private string m_skillBookName = "icon_sx_shu";  //技能书图片名称
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Every widget lookup goes through GetDevourSelectSurface, so HeroScene must have that surface
	/// ready; the method ends by building the first page and the cost label.
	/// </summary>
	public void Init() {
        //找到NGUI下面的组件
        if (base.gameObject != null) {
            m_heroSurfaceCs = base.gameObject.GetComponent<HeroScene>();
        }

        if (m_heroSurfaceCs != null) {
            m_choosedSubId.Clear();
            m_currentSurface = m_heroSurfaceCs.GetDevourSelectSurface();
               // Only one of the two titles is shown; for any other select type both keep their
               // current state.
               if (HeroScene.s_devourSelectType == EItemType.HERO) {
                   m_currentSurface.transform.FindChild("spr_charTitle").gameObject.SetActive(true);
                   m_currentSurface.transform.FindChild("spr_skillTitle").gameObject.SetActive(false);
               } else if (HeroScene.s_devourSelectType == EItemType.SKILL) {
                   m_currentSurface.transform.FindChild("spr_charTitle").gameObject.SetActive(false);
                   m_currentSurface.transform.FindChild("spr_skillTitle").gameObject.SetActive(true);
               }

            m_panel = m_currentSurface.transform.FindChild("obj_gridePanel").gameObject;   //滑动框

            //记录panel最初状态，便于归位
            m_oldPanelPosition = m_panel.transform;
            m_tmpUIPanel = m_panel.GetComponent<UIPanel>();   

            //吞噬界面确定按钮
            m_soldierSureButton = m_currentSurface.transform.FindChild("btn_sure");
            //吞噬界面清除按钮
            m_soldierClearButton = m_currentSurface.transform.FindChild("btn_clear");
						//吞噬经验
						m_soldierTotalExpLab=m_currentSurface.transform.FindChild("obj_exp/lbl_exp");
						//吞噬金币
						m_soldierCostGoldLab=m_currentSurface.transform.FindChild("obj_needMoney/lbl_needMoney");
						//grid
						m_ItemFather= m_currentSurface.transform.FindChild("obj_gridePanel/obj_grid");
						if(m_ItemFather!=null){
							m_grid=m_ItemFather.GetComponent<UIGrid>();
						}
        }

        // Only empties the list; objects it referred to are not destroyed here.
        m_allItem.Clear();

        RefDevourSelectSurface();
		
	}
	// Update is called once per frame
	void Update () {
	
	}
	//界面上下切换和刷新
	public void RefDevourSelectSurface() {
        // CopyTo throws unless HeroScene.s_checkDevourItemSubId fits in the six local slots; the
        // copy runs first so the page built next checks the right toggles and the cost counts the
        // right items.
        HeroScene.s_checkDevourItemSubId.CopyTo(m_currentDevourSoldierSubId, 0);
        RefDevourSelectType();
        RefDevourCostGold();
    }

    void OnDevourSurClick() {
        // The slots are copied back before the surface switch, so the selection is already in
        // HeroScene.s_checkDevourItemSubId when the devour surface is shown.
        m_currentDevourSoldierSubId.CopyTo(HeroScene.s_checkDevourItemSubId,0);
        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.DEVOUR_SURFACE;
        m_heroSurfaceCs.RefHeroSceneShowSurface(EPetSurfaceEnum.DEVOUR_SURFACE);
    }

    void OnClearClick() {
	
        for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++) {
            m_currentDevourSoldierSubId[i] = 0;
        }
		
        // The shared name and level tables are cleared with the slots so they hold no entries for
        // ids no longer chosen; the page is rebuilt because CreateItem sets each toggle from the
        // slots, which now leaves them all unchecked.
        DevourSurface.m_names.Clear();
		m_choosedSubId.Clear();
		DevourSurface.m_currentLevels.Clear();
        m_clearPress = true;
        RefDevourSelectType();
        RefDevourCostGold();
    	RefDevourExp();
    }
	
    void OnDevourHomeClick() {
		// Zeroes only the local slots; HeroScene's array is not touched before the Main scene
		// loads.
		for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++) {
			m_currentDevourSoldierSubId[i] = 0;
		}
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }
	
    void OnDevourCloseClick() {
		// Unlike OnDevourSurClick, the zeroed slots are not copied back, so
		// HeroScene.s_checkDevourItemSubId keeps what it held when this screen opened.
		for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++) {
			m_currentDevourSoldierSubId[i] = 0;
		}
        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.DEVOUR_SURFACE;
        m_heroSurfaceCs.RefHeroSceneShowSurface(EPetSurfaceEnum.DEVOUR_SURFACE);
    }

    /// <summary>
    /// Works on the toggle in UIToggle.current, whose object name is its item's sub id, which is
    /// why CreateItem names items by sub id.
    /// </summary>
    public void OnCheckBoxClick(bool bChecked) {
        bool isChecked = bChecked;
        if (isChecked) {
            int num = 0;
            for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++) {
                if (m_currentDevourSoldierSubId[i] != 0) {
                    num++;
                }
            }
            
			// num is the number of filled slots plus the one being added; with all six slots
			// filled it reaches 7, the toggle is turned back off and cost and experience are
			// refreshed.
			num++;
			// While m_upOrDwomPress is set, this check is skipped only for items already in a
			// slot, so that toggles re-checked for them after a page change are not rejected.
			if(num > 6 && !(m_upOrDwomPress && System.Array.IndexOf(m_currentDevourSoldierSubId, ulong.Parse(UIToggle.current.transform.name)) >= 0)){
				UIToggle.current.value = false;
				RefDevourCostGold();
            	RefDevourExp();
				return;
			}
        }
		
        Transform currentToggleParent = UIToggle.current.transform;
 
        ulong tmpSubId = ulong.Parse(currentToggleParent.name);
     
        if (isChecked) {
            bool isExist = false;
            // An id already in a slot is not added again, which keeps a toggle re-checked after a
            // page rebuild from being stored twice.
            for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++) {
                if (m_currentDevourSoldierSubId[i] == tmpSubId) {
                    isExist = true;
                }
            }

            if (!isExist) {
  
                m_choosedSubId.Add(tmpSubId);

                DevourSurface.m_names.Add(tmpSubId, UIToggle.current.transform.FindChild("lbl_name").GetComponent<UILabel>().text);
                // The level label reads "level/max" as written by CreateItem, so the part before
                // the slash is the current level; "12/60" gives 12.
                string[] strSpl = UIToggle.current.transform.FindChild("lbl_level").GetComponent<UILabel>().text.Split('/');

                DevourSurface.m_currentLevels.Add(tmpSubId, ushort.Parse(strSpl[0]));
                // The id goes into the first slot holding 0, since 0 marks an empty slot. The
                // limit check above only lets a new id through while a slot is free.
                for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++ ) {
                    ulong tmp = m_currentDevourSoldierSubId[i];

                    if (tmp == 0) {
						m_currentDevourSoldierSubId[i] = tmpSubId;
						break;
                    }
                }
            }
            
        } else {
            for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++) {
                ulong tmp = m_currentDevourSoldierSubId[i];
                if (tmpSubId == tmp) {
                    m_currentDevourSoldierSubId[i] = 0;
					// Removing one id drops below six, so every item is un-grayed; the paging flag
					// is cleared so the limit check applies in full again.
					SetTheDevoursGray(false);
					DevourSurface.m_names.Remove(tmp);
					DevourSurface.m_currentLevels.Remove(tmp);
                    m_choosedSubId.Remove(tmp);
                    
                    m_upOrDwomPress = false;
                    break;
                }
            }
        }
        RefDevourCostGold();
    	RefDevourExp();
		// Counts m_choosedSubId rather than the filled slots, so ids copied in from HeroScene do
		// not count toward this.
		if(m_choosedSubId.Count == 6){
			SetTheDevoursGray(true);
		}
    }

    /// <summary>
    /// Refreshes both the cost label and the clear button, which is enabled only while at least one
    /// slot is filled.
    /// </summary>
    void RefDevourCostGold() {
        int num = 0;
        uint money = 0;
        for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++) {
            if (m_currentDevourSoldierSubId[i] != 0) {
                num++;
            }
        }
        // Cost is the number of filled slots times the per-item coin cost looked up for the target
        // item and select type; three items at 200 each give 600.
        money = (uint)num * GlobalRef.s_ri.GetDevourCost(HeroScene.s_devourItemSubId, HeroScene.s_devourSelectType, (int)ECurrenceType.CURRENCE_COIN);
                
        //现在金币不够
        if (GlobalRef.s_ri.m_myBase.gold < money) {
            if (m_errorAc != null) {
                NGUITools.PlaySound(m_errorAc);
            }
            // When the player's gold is below the cost, an error sound plays and the amount is
            // wrapped in NGUI color tags to show in red; position and scale are reset only on the
            // affordable branch.
            m_soldierCostGoldLab.GetComponent<UILabel>().text = "[FF0000]" + money.ToString() + "[-]";
              
        } else {
            m_soldierCostGoldLab.GetComponent<UILabel>().text = money.ToString();
            m_soldierCostGoldLab.transform.localPosition = new Vector3(m_soldierCostGoldLab.transform.localPosition.x, 1.5f, m_soldierCostGoldLab.transform.localPosition.z);
            m_soldierCostGoldLab.transform.localScale = new Vector3(18.0f, 18.0f, 1.0f);
        }

        // The two child sprites swap with the enabled state, and UpdateImage makes the button show
        // the sprite for that state.
        if (num == 0) {
            m_soldierClearButton.GetComponent<UIImageButton>().isEnabled = false;
            m_soldierClearButton.FindChild("spr_lbl1").gameObject.SetActive(true);
            m_soldierClearButton.FindChild("spr_lbl2").gameObject.SetActive(false);
        } else {
            m_soldierClearButton.GetComponent<UIImageButton>().isEnabled = true;
            m_soldierClearButton.FindChild("spr_lbl2").gameObject.SetActive(true);
            m_soldierClearButton.FindChild("spr_lbl1").gameObject.SetActive(false);
        }
        m_soldierClearButton.GetComponent<UIImageButton>().UpdateImage();

    }

    /// <summary>
    /// Experience is the sum, over filled slots, of DevourSurface.ItemLevel for each id times
    /// LocalServer.DEVOUR_EXP; levels 3 and 5 with a factor of 10 give 80.
    /// </summary>
    void  RefDevourExp() {

        int num = 0;
        uint exp = 0;
        for (int i = 0; i < m_currentDevourSoldierSubId.Length; i++) {
            if (m_currentDevourSoldierSubId[i] != 0) {
                num++;
                exp += DevourSurface.ItemLevel(m_currentDevourSoldierSubId[i]) * LocalServer.DEVOUR_EXP;
            }
        }
        m_soldierTotalExpLab.GetComponent<UILabel>().text = exp.ToString();
        // Read back from the label text just written, so HeroScene.s_totalExp equals exp.
        HeroScene.s_totalExp = System.Convert.ToUInt32(m_soldierTotalExpLab.GetComponent<UILabel>().text);
    }

    /// <summary>
    /// Used by the initial build and by the clear button; any type other than hero or skill only
    /// logs and leaves the page as it was.
    /// </summary>
    public void RefDevourSelectType() {
        switch (HeroScene.s_devourSelectType) {
            case EItemType.HERO:
                RefPetInfoItem();
                break;
            case EItemType.SKILL:
                RefSkillInfoItem();
                break;
            default:
                Debug.Log("DevourSelectSurface table state error!");
                break;
        }
    }
	
    public void RefPetInfoItem() {
        // The player's heroes but the one being fed and the current one, one page from
        // m_CurrentMaxIndex.
        ClearItem();
        // The hero being fed and the player's current hero are filtered out, so neither can be
        // picked here.
        List<HeroInfo> heroes = GlobalRef.s_ri.m_heroInfoList.FindAll(h => h.heroId != HeroScene.s_devourItemSubId && h.heroId != GlobalRef.s_ri.m_myBase.heroId);
        // The loop covers at most m_pagePerNum entries and stops at the list end; with the index
        // at 10 and 23 heroes it shows entries 10 to 19.
        for (int i = m_CurrentMaxIndex; i < m_CurrentMaxIndex + m_pagePerNum && i < heroes.Count; i++) {
            HeroConf conf = new HeroConf();
            // A hero with no config entry is skipped, so a page can hold fewer than ten items.
            if (HeroConfigManager.Instance().getHeroConfById(heroes[i].heroId, out conf)) {
                GameObject obj_ = CreateItem(m_itemHeroPref, heroes[i].heroId, heroes[i].level, conf.maxLevel, conf.iconName);
                string name = conf.id.ToString();
                // The id string is passed by ref and whatever GetHeroName leaves in it becomes the
                // localization key.
                HeroConfigManager.Instance().GetHeroName(ref name);
                UILocalize nameLocal = obj_.transform.FindChild("lbl_name").GetComponent<UILocalize>();
                nameLocal.key = name;
                nameLocal.Localize();
            }
        }
        m_grid.Reposition();
    }

    public void RefSkillInfoItem() {
        // The player's unlocked skills but the one being fed, one page from m_CurrentMaxIndex.
        ClearItem();
        // Only skills with a level above 0 are listed, and the skill being fed is left out.
        List<SkillInfo> skills = GlobalRef.s_ri.m_skillList.FindAll(k => k.level > 0 && k.skillId != HeroScene.s_devourItemSubId);
        for (int i = m_CurrentMaxIndex; i < m_CurrentMaxIndex + m_pagePerNum && i < skills.Count; i++) {
            SkillConf conf = new SkillConf();
            if (SkillConfigManager.Instance().getSkillConfById(skills[i].skillId, out conf)) {
                GameObject obj_ = CreateItem(m_petItemPref, skills[i].skillId, skills[i].level, conf.maxLevel, conf.iconName);
                // The name label shows the skill description with %s replaced by the skill's
                // value.
                obj_.transform.FindChild("lbl_name").GetComponent<UILabel>().text = conf.skillDesc.Replace("%s", skills[i].skillValue.ToString());
            }
        }
        m_grid.Reposition();
    }

    // One item: named after its sub id, "level/max", its toggle on when it is in a slot.
    GameObject CreateItem(GameObject pref_, ulong subId_, ushort level_, byte maxLevel_, ushort iconName_) {
        GameObject obj_ = Instantiate(pref_, Vector3.zero, Quaternion.identity) as GameObject;
        obj_.transform.parent = m_ItemFather;
        obj_.transform.localScale = Vector3.one;
        // OnCheckBoxClick parses this name back into the sub id and SetTheDevoursGray looks it up
        // in m_choosedSubId; the button target is this object so the item's messages reach this
        // component.
        obj_.name = subId_.ToString();
        obj_.GetComponent<UIButtonMessage>().target = this.gameObject;
        obj_.transform.FindChild("spr_icon").GetComponent<UISprite>().spriteName = iconName_.ToString();
        obj_.transform.FindChild("lbl_level").GetComponent<UILabel>().text = level_ + "/" + maxLevel_;
        // The toggle starts on exactly when the id sits in a slot, so picks stay checked across
        // page changes and rebuilds.
        obj_.GetComponent<UIToggle>().value = System.Array.IndexOf(m_currentDevourSoldierSubId, subId_) >= 0;
        obj_.transform.FindChild("spr_gray").gameObject.SetActive(false);
        m_allItem.Add(obj_);
        return obj_;
    }

    void ClearItem() {
        for (int i = 0; i < m_allItem.Count; i++) {
            // DestroyImmediate removes the objects at once, so the Reposition after a rebuild lays
            // out only the new items; Destroy would leave them until the end of the frame.
            DestroyImmediate(m_allItem[i]);
        }
        m_allItem.Clear();
    }

    /// <summary>
    /// Spawns a page-up button from Resources into the grid whose click sends UpPageClick here; it
    /// goes into m_allItem, so the next ClearItem destroys it with the list items.
    /// </summary>
    public void UpPageLoadPre() {
        GameObject go_ = Resources.Load("prefabs/ItemHorizontal") as GameObject;
        m_objUpPage = Instantiate(go_, Vector3.zero, Quaternion.identity) as GameObject;
        // Page buttons carry numeric names because SetTheDevoursGray parses every item name as a
        // ulong before checking for them; "1" and "9999999999999999" are the two names it skips.
        m_objUpPage.name = "1";

        m_objUpPage.GetComponent<UIButtonMessage>().target = this.gameObject;
        m_objUpPage.GetComponent<UIButtonMessage>().functionName = "UpPageClick";
        m_objUpPage.transform.parent = m_ItemFather.transform;

        m_objUpPage.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_objUpPage.gameObject.SetActive(true);

        Transform trans = m_objUpPage.transform.FindChild("spr_value");
        // The arrow is turned 180 degrees to point opposite the page-down arrow, then moved up 100
        // and, further down, back 60, for a net rise of 40.
        trans.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + 100, trans.localPosition.z);

        m_objUpPage.transform.localPosition = new Vector3(m_objUpPage.transform.localPosition.x, m_objUpPage.transform.localPosition.y, -15.0f);

        m_objUpPage.transform.FindChild("spr_value").transform.localPosition
            = new Vector3(m_objUpPage.transform.FindChild("spr_value").transform.localPosition.x,
                                m_objUpPage.transform.FindChild("spr_value").transform.localPosition.y - 60.0F, 0.0f);
        
        m_allItem.Add(m_objUpPage);
    }

    /// <summary>
    /// The paging flag is set even when the page does not move, which lets OnCheckBoxClick accept
    /// re-checks of already chosen items.
    /// </summary>
    public void UpPageClick() {
        m_upOrDwomPress = true;
        // Steps back only when the index is at least m_pagePerNum; from 10 it returns to 0, and at
        // 0 nothing changes.
        if (m_CurrentMaxIndex + 1 > m_pagePerNum) {
            m_CurrentMaxIndex -= m_pagePerNum;

            switch (HeroScene.s_devourSelectType) {
                case EItemType.HERO:
                    RefPetInfoItem();
                    break;
                case EItemType.SKILL:
                    RefSkillInfoItem();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the page-down button as UpPageLoadPre does, but its arrow keeps angle 0 and its click
    /// sends DownPageClick.
    /// </summary>
    public void DownPageLoadPre() {
        GameObject go_ = Resources.Load("prefabs/ItemHorizontal") as GameObject;
        m_objDownPage = Instantiate(go_, Vector3.zero, Quaternion.identity) as GameObject;
        m_objDownPage.name = "9999999999999999";

        m_objDownPage.GetComponent<UIButtonMessage>().target = this.gameObject;
        m_objDownPage.GetComponent<UIButtonMessage>().functionName = "DownPageClick";
        m_objDownPage.transform.parent = m_ItemFather.transform;

        m_objDownPage.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_objDownPage.gameObject.SetActive(true);

        Transform trans = m_objDownPage.transform.FindChild("spr_value");
        trans.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + 100, trans.localPosition.z);

        m_objDownPage.transform.localPosition = new Vector3(m_objDownPage.transform.localPosition.x, m_objDownPage.transform.localPosition.y, -15.0f);

        m_objDownPage.transform.FindChild("spr_value").transform.localPosition
            = new Vector3(m_objDownPage.transform.FindChild("spr_value").transform.localPosition.x,
                                m_objDownPage.transform.FindChild("spr_value").transform.localPosition.y - 60.0F, 0.0f);

        m_allItem.Add(m_objDownPage);
    }

    public void DownPageClick() {
        m_upOrDwomPress = true;

        // In both cases the step is allowed while the index is below the count of the unfiltered
        // list, not the filtered one shown on the page.
        switch (HeroScene.s_devourSelectType) {
            case EItemType.HERO:
                if (m_CurrentMaxIndex < GlobalRef.s_ri.m_heroInfoList.Count) {
                    m_CurrentMaxIndex += m_pagePerNum;
                    RefPetInfoItem();
                }
                break;
            case EItemType.SKILL:
                if (m_CurrentMaxIndex < GlobalRef.s_ri.m_skillList.Count) {
                    m_CurrentMaxIndex += m_pagePerNum;
                    RefSkillInfoItem();
                }
                break;
        }
    }

    /// <summary>
    /// Puts the scroll panel back at x 0; the SpringPanel is removed first so its spring motion
    /// does not move the panel afterwards, and the clip range gets x 1.3 while keeping its other
    /// three values.
    /// </summary>
    public void SetPnaelPosition() {
        SpringPanel sp = m_panel.GetComponent<SpringPanel>();
        if (sp != null) {
            Destroy(sp);
        }
    	
        m_panel.transform.localPosition = new Vector3(0, m_panel.transform.localPosition.y, m_panel.transform.localPosition.z);
        m_panel.GetComponent<UIPanel>().clipRange = new Vector4(1.3f, m_tmpUIPanel.clipRange.y, m_tmpUIPanel.clipRange.z, m_tmpUIPanel.clipRange.w);

    }

    //选满六个之后，将其余灰化
    public void SetTheDevoursGray(bool true_){

        // With true_, every list item whose id is not in m_choosedSubId shows its gray overlay;
        // with false, every list item hides it; page buttons are skipped by name in both cases.
        if(true_){
        	for(int i=0;i<m_allItem.Count;i++){
        		// ulong.Parse runs before the name checks, so every object in m_allItem needs a
        		// numeric name.
        		if(!m_choosedSubId.Contains(ulong.Parse(m_allItem[i].name)) && !(m_allItem[i].name.Equals("9999999999999999")) && !(m_allItem[i].name.Equals("1"))){
        			m_allItem[i].transform.FindChild("spr_gray").gameObject.SetActive(true);
        		}
        	}
        }else{
        	for(int i=0;i<m_allItem.Count;i++){
				if(!(m_allItem[i].name.Equals("9999999999999999")) && !(m_allItem[i].name.Equals("1"))){
        			m_allItem[i].transform.FindChild("spr_gray").gameObject.SetActive(false);
        		}
        	}
        }

    }

}
