/*
 * Runs an NGUI achievement screen that shows achievements in pages of "big groups", each page a
 * grid of rows holding four items. Start looks up the widgets under the "MainPanel" object, wires
 * the page buttons to this component and shows group m_curBigGroup. RefreshAchieveGroup rebuilds
 * the grid for one group and calls ShowAchieveItem for each slot, reading progress from
 * GlobalRef.s_ri.m_achieveInfoList and names, icons and goals from AchieveConfigManager.
 * updatePoint then redraws the page dots; the page buttons and Update's polled refresh flag both
 * repeat this same refresh-then-dots pair. Clicking a slot reads the "id_slot" name set by
 * ShowAchieveItem to fill and open a shared info box.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Achieve: MonoBehaviour{


	public GameObject m_infoBoxObj = null;
	public GameObject m_achieveInfoObj = null;
	public GameObject m_achieveGridParentObj = null;
    public GameObject m_achieveGridObj;
	public UIGrid m_achieveGrid;


    public GameObject mMainPanelObj;
    public GameObject mloadAchieveItemPref;
	//pageUP and pageDown Obj
	public GameObject m_PageUpObj;
	public GameObject m_PageDownObj;

	public GameObject m_PageNumber = null;
	public GameObject m_PageSelectPoint = null;
	public GameObject m_objLeftRightBG = null;
    public GameObject m_objAchieveTitle = null;



	/// <summary>
	/// Horizontal spacing between page dots, in the dots' local units; also used to place the
	/// selection marker.
	/// </summary>
	public float m_pointOffsetX = 20;
	public Transform m_gridTransform = null;
	public Transform m_gridPanelTransform = null;

    /// <summary>
    /// Number of big groups, read once in Start from AchieveConfigManager; a value of 0 leaves the
    /// grid and dots unbuilt.
    /// </summary>
    public int m_maxBigGroupNum = 0;
    /// <summary>
    /// Zero-based index of the group on screen, kept in the range [0, m_maxBigGroupNum) by the page
    /// buttons.
    /// </summary>
    public int m_curBigGroup = 0;

	public float m_FirstPointX;

	public UIAtlas m_atlas;
	//save the page pointer gameobject
	public List<GameObject> m_pointList = new List<GameObject>();
    /// <summary>
    /// Every FindChild path here must exist under MainPanel, because .gameObject is read directly
    /// on each result. The page buttons send their messages to this GameObject, so BtnPageUp and
    /// BtnPageDown must stay public methods with those exact names.
    /// </summary>
    private void Start()
    {

        mMainPanelObj = GameObject.Find("MainPanel");
		mMainPanelObj.SetActive(true);

        // Clears the shared refresh flag so Update does not repeat the build that Start does
        // below.
        GlobalRef.s_ri.m_bRefreshAchieve = false;

        mloadAchieveItemPref = Resources.Load("Prefabs/achieve/obj_achieves_item") as GameObject;

		m_achieveGridParentObj = mMainPanelObj.transform.FindChild("obj_AchieveMgr/obj_panel/obj_achieves_panel").gameObject ;
        m_achieveGridObj = mMainPanelObj.transform.FindChild("obj_AchieveMgr/obj_panel/obj_achieves_panel/obj_achieves_grid").gameObject;
		if(m_achieveGridObj != null)
		{
		   m_achieveGrid = m_achieveGridObj.GetComponent<UIGrid>();
		   m_gridTransform = m_achieveGrid.transform;
		   m_gridPanelTransform = m_achieveGrid.transform.parent;
		}


		//add page up/page down action
		m_PageUpObj = mMainPanelObj.transform.FindChild("obj_AchieveMgr/obj_pagebtn/btn_pageup").gameObject;
		if(m_PageUpObj != null)
		{
			m_PageUpObj.GetComponent<UIButtonMessage>().target = gameObject;
			m_PageUpObj.GetComponent<UIButtonMessage>().functionName = "BtnPageUp";
		}
		
		m_PageDownObj = mMainPanelObj.transform.FindChild("obj_AchieveMgr/obj_pagebtn/btn_pagedown").gameObject;
		if(m_PageDownObj != null)
		{
			m_PageDownObj.GetComponent<UIButtonMessage>().target = gameObject;
			m_PageDownObj.GetComponent<UIButtonMessage>().functionName = "BtnPageDown";
		}


		m_PageNumber = mMainPanelObj.transform.FindChild("obj_AchieveMgr/obj_panel/obj_pageNumber").gameObject;
		if(m_PageNumber)
		{
			m_PageSelectPoint = mMainPanelObj.transform.FindChild("obj_AchieveMgr/obj_panel/spr_selectPoint").gameObject;
			// The dot container stays hidden until updatePoint has created at least one dot.
			m_PageNumber.SetActive(false);

		}

		m_objLeftRightBG = mMainPanelObj.transform.FindChild("obj_AchieveMgr/obj_panel/obj_leftrightbg").gameObject;
        m_objAchieveTitle = mMainPanelObj.transform.FindChild("obj_AchieveMgr/obj_panel/spr_title").gameObject;

		m_maxBigGroupNum = AchieveConfigManager.Instance().bigGroupIds.Count;

		m_atlas = Resources.Load("Atlases/Achieve/Achieve", typeof(UIAtlas)) as UIAtlas;

		// Dots are only created by updatePoint, which must run after RefreshAchieveGroup so that
		// it positions the marker for the current group.
		m_pointList.Clear();

		if(m_maxBigGroupNum > 0)
		{
		    RefreshAchieveGroup(m_curBigGroup, m_maxBigGroupNum);
			updatePoint();
		}

    }


	/// <summary>
	/// Destroys the old dots and builds one per group, centred on the container. Example: 3 groups
	/// with spacing 20 gives m_leftX = 2*20/2 = 20, so the dots sit at x = -20, 0 and 20. The
	/// selection marker is placed at m_curBigGroup*20 - 20 and keeps its own y.
	/// </summary>
	public void updatePoint()
	{
		for(int i = 0; i < m_pointList.Count; i++)
		{
			// DestroyImmediate removes the dots in the same frame, so the new set never appears
			// next to the old one.
			GameObject.DestroyImmediate(m_pointList[i]);
		}
		m_pointList.Clear();

		int pointCount = m_maxBigGroupNum;

		if(m_maxBigGroupNum > 0)
		{
			float m_leftX = 0;
			m_leftX = (pointCount - 1) * m_pointOffsetX / 2;

			for(int i = 0;i < pointCount; i++)
			{
				UISprite sp = NGUITools.AddSprite(m_PageNumber,m_atlas,"mxz");
				sp.transform.localPosition = new Vector3((i * m_pointOffsetX) - m_leftX, 0f, -10f);
				sp.transform.localScale = new Vector3(1f,1f,1f);
				// Depth 5 and z of -10 keep the dots drawn above the container's background.
				sp.depth = 5;
				sp.MakePixelPerfect();
				m_pointList.Add(sp.gameObject);
			}

			if(m_PageNumber)
			{
				m_PageNumber.SetActive(true);
			}
			
			if(m_PageSelectPoint)
			{
				m_PageSelectPoint.transform.localPosition = new Vector3(m_curBigGroup * m_pointOffsetX - m_leftX, m_PageSelectPoint.transform.localPosition.y,0f);
				m_PageSelectPoint.SetActive(true);
			}
		}
		else
		{
			if(m_PageNumber)
			{
				m_PageNumber.SetActive(false);
			}
			
			if(m_PageSelectPoint)
			{
				m_PageSelectPoint.SetActive(false);
			}
		}
	}

    public void CreatAchieveListItem(ushort itemId_)
    {
        string itemName = itemId_.ToString();
        string itemDesc = itemId_.ToString();
        ushort iconId = 0;
        if (itemName != null)
        {
            iconId = AchieveConfigManager.Instance().GetIconIdById(itemId_);

            AchieveConfigManager.Instance().GetAchieveDescribe(ref itemDesc);
            iconId = AchieveConfigManager.Instance().GetIconIdById(itemId_);
        }

    }

    /// <summary>
    /// Writes the localized name of an achievement into the info box title label; GetAchieveName
    /// turns the id string into a localization key in place.
    /// </summary>
    private void RefreshAchieveItem(ushort itemId_)
    {
        string itemname = itemId_.ToString();

        if (itemname != null)
        {
            AchieveConfigManager.Instance().GetAchieveName(ref itemname);
        }

        GameObject mMainPanel = GameObject.Find("MainPanel");
        GameObject temp = mMainPanel.transform.FindChild("obj_achieveInfoBox/obj_achievedesc/obj_title/lbl_desc").gameObject;
        if (temp != null)
        {
            UILocalize lbl = temp.gameObject.GetComponent<UILocalize>();
            if (lbl != null)
            {
                lbl.key = itemname;
                lbl.Localize();
            }
        }

    }

    /// <summary>
    /// Runs only on every 20th frame. Each time it runs, it resets the shared received-achievement
    /// id. When some other code sets m_bRefreshAchieve, it rebuilds the current group and its dots
    /// once.
    /// </summary>
    private void Update()
    {
        if (Time.frameCount % 20 != 0)
        {
            return;
        }


        GlobalRef.s_ri.m_reciveAchieveId = 0;

        if (GlobalRef.s_ri.m_bRefreshAchieve )
        {
            GlobalRef.s_ri.m_bRefreshAchieve = false;
            RefreshAchieveGroup(m_curBigGroup, m_maxBigGroupNum);
			updatePoint();
        }
    }

    /// <summary>
    /// Frees assets that are no longer referenced and forces a garbage collection when the screen
    /// is torn down.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

	/***************show group************/

	public void RefreshAchieveGroup(int bigGroupIndex,int maxBigGroupNum)
	{
		if(mloadAchieveItemPref == null)
		{
			return;
		}

		if(m_achieveGrid == null)
		{
			return;
		}

		List<GameObject> children = new List<GameObject>();
		// Children are gathered into a list first, so the Transform is not changed while it is
		// being enumerated.
		foreach (Transform child in m_achieveGrid.transform)
		{
			children.Add(child.gameObject);
		}
		
		if(children.Count > 0)
		{
			for (var i = children.Count - 1; i >= 0; i--)
			{
				// Detaching each row before destroying it takes it out of the grid's child list
				// before the grid repositions.
				children [i].transform.parent = null;
				NGUITools.DestroyImmediate(children[i].gameObject);
				children [i] = null;
			}
			
		}

		ushort bigId = AchieveConfigManager.Instance().GetBigGroupIdByIndex(bigGroupIndex);

		// An id of 0 from the config means the index has no group; the grid is then left empty.
		if(bigId <= 0)
		{
			return;
		}


		// The page buttons and their background are only switched on when there is more than one
		// group; otherwise they keep whatever state the scene gave them.
		if(maxBigGroupNum > 1)
		{
			if(m_objLeftRightBG != null)
			{
				m_objLeftRightBG.SetActive(true);
			}
			if(m_PageUpObj != null)
			{
				m_PageUpObj.SetActive(true);
			}
			if(m_PageDownObj != null)
			{
				m_PageDownObj.SetActive(true);
			}
		}

		List<ushort> groupitems = AchieveConfigManager.Instance().GetGroupItemListByIndex(bigId);

		if(groupitems == null || groupitems.Count <= 0)
		{
			return;
		}


		// Builds one row prefab per four ids. Slot i of the group goes to row i/4, in child
		// "obj_achieve" + (i % 4).
		if(groupitems.Count > 0 && (groupitems.Count % 4 == 0))
		{
			GameObject m_tempParent = null;
			GameObject m_tempGameObject = null;
			ushort firstId = 0;
			uint itemcount = 0;

			for(int i = 0;i < groupitems.Count; i++)
			{

				ushort itemId_ = groupitems[i];

				// itemcount is overwritten on every pass, so the row total written at slot 3 is
				// the count of that row's fourth item.
				itemcount = GetThisItemCount(itemId_);

				Debug.Log("itemid:"+itemId_+"sum:"+itemcount);

				if(i % 4 == 0)
				{
					firstId = itemId_;

					m_tempParent = UnityEngine.Object.Instantiate(mloadAchieveItemPref) as GameObject;
					m_tempParent.transform.parent = m_achieveGrid.transform;

					// Integer division puts row i/4 at y = -150 per row. Example: i = 0 gives 0, i
					// = 4 gives -150*(5/4) = -150, and i = 8 gives -300.
					int m_offsetY = -150 * ((i + 1) / 4);
					m_tempParent.transform.localPosition = new Vector3(0f, m_offsetY,0f);
					m_tempParent.transform.localScale = new Vector3(1f,1f,1f);
					m_tempParent.SetActive(true);

					m_tempGameObject = m_tempParent.transform.FindChild("obj_achieve_list/obj_achieve0").gameObject;

					if(m_tempGameObject != null)
					{
						// Every slot in a row takes its icon from the row's first id (firstId),
						// not from its own id.
						ushort iconId = AchieveConfigManager.Instance().GetIconIdById(firstId);

						GameObject spr = m_tempGameObject.transform.FindChild("spr_icon").gameObject;
						
						if(spr)
						{
							spr.GetComponent<UISprite>().spriteName = iconId.ToString();
							spr.GetComponent<UISprite>().MakePixelPerfect();

						}

					}

					// Slot index 0 is passed on, so the slot is named "<id>_0" for
					// OpenAchieveInfoBox.
					ShowAchieveItem(m_tempGameObject,itemId_,i % 4,gameObject);

				}
				else
				{
					int m_indexByPage = i % 4;

					if(m_tempParent != null)
					{
						string subPath = "obj_achieve_list" + "/" + "obj_achieve" + m_indexByPage;
						GameObject child = m_tempParent.transform.FindChild(subPath).gameObject;
						if(child != null)
						{
							ushort iconId = AchieveConfigManager.Instance().GetIconIdById(firstId); 
							GameObject spr = child.transform.FindChild("spr_icon").gameObject;

							if(spr)
							{
								spr.GetComponent<UISprite>().spriteName = iconId.ToString();
								spr.GetComponent<UISprite>().MakePixelPerfect();
							}

						}

					    ShowAchieveItem(child,itemId_,i % 4,gameObject);
					}
					// Writes the row total once the fourth slot is done.
					if(m_indexByPage == 3)
					{
						m_tempGameObject = m_tempParent.transform.FindChild("obj_sum/lbl_num").gameObject;

						if(m_tempGameObject)
						{
							if(itemcount > 99999)
							{
								// Values over 99999 are shown in units of ten thousand with
								// integer division. For example, 123456 becomes "12w".
								m_tempGameObject.GetComponent<UILabel>().text = string.Format(itemcount / 10000+"w");
							}else{
								m_tempGameObject.GetComponent<UILabel>().text = itemcount.ToString();
							}
						}

					}

				}


			}


			//update title
            if (m_objAchieveTitle != null)
            {
                m_objAchieveTitle.SetActive(true);
                UISprite spAchieveTitle = m_objAchieveTitle.GetComponent<UISprite>();
                spAchieveTitle.spriteName = bigId.ToString();
                spAchieveTitle.MakePixelPerfect();
            }

			//update the position
			m_achieveGrid.repositionNow = true;
			
			SpringPanel sp = m_achieveGrid.transform.parent.GetComponent<SpringPanel>();
			if(sp && (sp.gameObject != null))
			{
				// Springs the scroll panel back to its start offset so that the first row of the
				// new group is visible.
				sp.target = new Vector3(0,-50,0);
				sp.enabled = true;
			}


		}


	}



	/// <summary>
	/// Returns the count of the first entry in the shared list whose achieveid matches, or 0 if
	/// there is no match.
	/// </summary>
	private uint GetThisItemCount(ushort itemId)
	{
		int count = GlobalRef.s_ri.m_achieveInfoList.Count;

		for (ushort i = 0; i < count; i++ )
		{
			ushort id = GlobalRef.s_ri.m_achieveInfoList[i].achieveid;
			
			if (id == itemId)
			{
				return GlobalRef.s_ri.m_achieveInfoList[i].achieveidCount;
			}
		}

		return 0;

	}

	/// <summary>
	/// True only for a non-zero id that appears in the shared achievement list; false if the list
	/// is null.
	/// </summary>
	public bool CanShowThisItem(ushort itemId)
	{

		if(itemId <= 0 || GlobalRef.s_ri.m_achieveInfoList == null)
		{
			return false;
		}
		
		int count = GlobalRef.s_ri.m_achieveInfoList.Count;
		
		for (ushort i = 0; i < count; i++ )
		{
			ushort id = GlobalRef.s_ri.m_achieveInfoList[i].achieveid;
			
			if (id == itemId)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Fills one slot: its name, click target, greyed-out state, progress label and localized
	/// description. The name "&lt;itemId&gt;_&lt;typeindex&gt;" (for example "1203_2") is the only
	/// link back to the item when it is clicked.
	/// </summary>
	public void ShowAchieveItem(GameObject parent,ushort itemId,int typeindex, GameObject target)
	{
		if(parent == null || itemId <= 0 || target == null)
		{
			return ;
		}

		uint achieveit_count = GetThisItemCount(itemId);
		uint needit_condition = AchieveConfigManager.Instance().GetCompleteConditionById(itemId);


		parent.name = itemId + "_" + typeindex;

		UIButtonMessage[] sender = parent.GetComponents<UIButtonMessage>();
		
		foreach (UIButtonMessage uibtnmsg in sender)
		{      
			// Routes all of the slot's button messages to the given target, which the grid passes
			// as this component's GameObject.
			uibtnmsg.target= target;
		}
		
		GameObject temp = null;
		string achieveCount = null;
		string achieveNeedCount = null;

		// A slot counts as not yet earned when progress is below the goal, or when progress is 0
		// even if the goal is 0. In that case the icon and background are tinted grey and the
		// highlight is hidden.
		if(achieveit_count < needit_condition || achieveit_count == 0)
		{
			temp = parent.transform.FindChild("spr_icon").gameObject;
			if(temp)
			{
				temp.GetComponent<UISprite>().color = NGUIMath.HexToColor(0x878787ff);
			}
			temp = parent.transform.FindChild("spr_icon_bg").gameObject;
			if(temp)
			{
				temp.GetComponent<UISprite>().color = NGUIMath.HexToColor(0xa1a1a1ff);
			}
			temp = parent.transform.FindChild("spr_light").gameObject;
			if(temp)
			{
				temp.SetActive(false);
			}
		}

		temp = parent.transform.FindChild("obj_tipsPanel/lbl_num").gameObject;
		if(temp != null)
		{
			if(achieveit_count >= 0)
			{
				if(achieveit_count >= 1000000 )
				{
					// Counts of one million or more are shown in ten-thousands to one decimal
					// place. Example: 1234567 / 1000 = 1234 in integer math, then 1234 / 10f =
					// 123.4, shown as "123.4w".
					achieveCount = string.Format(Mathf.FloorToInt(achieveit_count / 1000 ) / 10f+"w");
				}else{
					achieveCount = achieveit_count.ToString();
				}
			}
			if(needit_condition >= 0)
			{
				if(needit_condition >= 1000000 )
				{
					// The goal uses float division instead. For example, 2000000 becomes "200w".
					achieveNeedCount = string.Format((float)needit_condition / 10000 +"w");
				}else{
					achieveNeedCount = needit_condition.ToString();
				}
			}
			if(achieveit_count >= needit_condition)
			{
				// Once the goal is reached, the shown progress is clamped to the goal text, so the
				// label reads for example "200w/200w".
				achieveCount = achieveNeedCount;
			}
			temp.GetComponent<UILabel>().text = achieveCount + "/" + achieveNeedCount;
		}

		temp = parent.transform.FindChild("obj_tipsPanel/lbl_des").gameObject;
		if(temp != null)
		{
			UILocalize lbl = temp.GetComponent<UILocalize>();
			string m_strKey = itemId.ToString();
			AchieveConfigManager.Instance().GetAchieveDescribe(ref m_strKey);
			if(lbl != null)
			{
				lbl.key = m_strKey;
				lbl.Localize();
			}	
		}
	}

    /********************** btn process ***********************/

    void BtnMain()
    {
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT,true);
        GlobalRef.LoadSceneLevel("Main");
    }

	
	void BtnReturn()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT,true);
		GlobalRef.LoadSceneLevel("Main");
	}

    /******************** UI ***********************/
    public void CreateAchieveInfoBox(GameObject parent, ref GameObject infoBoxObj, ref GameObject achieveInfoObj)
    {
        if (parent == null)
        {
            return;
        }

        // Creates the info box and its description child only when the ref fields are still null;
        // later calls reuse them and only reset names, positions and the close button. Passing
        // m_infoBoxObj and m_achieveInfoObj by ref keeps the created objects on this component.
        GameObject prefBox = Resources.Load("Prefabs/achieve/obj_achieve_infoBox") as GameObject;

        if (prefBox != null)
        {

            if (infoBoxObj == null)
            {
                infoBoxObj = NGUITools.AddChild(parent, prefBox);
            }

            infoBoxObj.name = "obj_achieveInfoBox";
            infoBoxObj.transform.localPosition = new Vector3(0f, 0f, -60f);

            // The confirm button closes the box through OnAchieveInfoBoxClose on this component.
            GameObject btnClose = infoBoxObj.transform.FindChild("btn_sure").gameObject;
            if (btnClose != null)
            {
                btnClose.GetComponent<UIButtonMessage>().target = gameObject;
                btnClose.GetComponent<UIButtonMessage>().functionName = "OnAchieveInfoBoxClose";
            }

            
            SaveDestroyImmediate(ref prefBox);

            //title prefab create
            prefBox = Resources.Load("Prefabs/achieve/obj_achievedesc") as GameObject;
            if (achieveInfoObj == null)
            {
                achieveInfoObj = NGUITools.AddChild(infoBoxObj, prefBox);
            }

            achieveInfoObj.name = "obj_achievedesc";


            SaveDestroyImmediate(ref prefBox);
            achieveInfoObj.transform.localPosition = new Vector3(0f, 45f, -70f);
            if (achieveInfoObj != null)
            {
                GameObject temp = achieveInfoObj.transform.FindChild("lbl_desc").gameObject;
                if(temp != null)
                {
                    //set it's widget
                    temp.GetComponent<UILabel>().width = 300;
                }
            }
            // The box is left hidden; ShowAchieveInfoDesc activates it after filling it.
            infoBoxObj.SetActive(false);
        }
    }

    /******************** info process ***********************/
    public void ShowAchieveList()
    {
        GameObject resultObj = GameObject.Find("MainPanel");
        DoShowAchieveList(resultObj);
    }

    public void DoShowAchieveList(GameObject parent)
    {


    }

    /// <summary>
    /// Fills the info box found under parent for one item: the title sprite, localized description,
    /// icon and slot background. The icon id from config is reduced by the slot index; for example,
    /// slot 2 shows icon id minus 2. The background sprite is "icon_bg_" + (slot + 1), so slot 0
    /// uses "icon_bg_1".
    /// </summary>
    public void ShowAchieveInfoBox(GameObject parent, ushort itemId_, ushort typeIndex_)
    {
        string itemName = itemId_.ToString();
        string itemDesc = itemId_.ToString();
        string achieveTitle = null;
        ushort iconId = 0;
        if (itemId_ > 0)
        {
            AchieveConfigManager.Instance().GetAchieveName(ref itemName);
            AchieveConfigManager.Instance().GetAchieveDescribe(ref itemDesc);
            iconId = AchieveConfigManager.Instance().GetIconIdById(itemId_);
            iconId -= typeIndex_;
            achieveTitle = AchieveConfigManager.Instance().GetAchieveTitle(itemId_);

        }

        GameObject temp = parent.transform.FindChild("obj_achieveInfoBox/obj_title/spr_title").gameObject;
        // The title sprite keeps its old value when the config returns no title or when itemId_ is
        // 0.
        if (temp != null && achieveTitle != null)
        {
            temp.GetComponent<UISprite>().spriteName = achieveTitle;
        }

        temp = parent.transform.FindChild("obj_achieveInfoBox/obj_achievedesc/lbl_desc").gameObject;
        if (temp != null)
        {
            UILocalize lbl = temp.gameObject.GetComponent<UILocalize>();
            if (lbl != null)
            {
                lbl.key = itemDesc;
                lbl.Localize();
            }
        }

        temp = parent.transform.FindChild("obj_achieveInfoBox/obj_achievedesc/spr_icon").gameObject;
        if (temp != null)
        {
            temp.GetComponent<UISprite>().spriteName = iconId.ToString();
            temp.GetComponent<UISprite>().MakePixelPerfect();
        }

        temp = parent.transform.FindChild("obj_achieveInfoBox/obj_achievedesc/spr_icon_bg").gameObject;
        if (temp != null)
        {
            temp.GetComponent<UISprite>().spriteName = "icon_bg_" + (typeIndex_ + 1);
            temp.GetComponent<UISprite>().MakePixelPerfect();
        }

    }

    /// <summary>
    /// Builds a new box on every call from prefabs at different paths than CreateAchieveInfoBox.
    /// The description object is nested inside the box and takes over the resultObj variable.
    /// </summary>
    public void DoShowAchieveInfoBox(GameObject parent,string achieveTitle, string iconSpriteName, string desc)
    {
        GameObject prefBox = Resources.Load("Prefabs/obj_achieve_infoBox" ) as GameObject;
        if (prefBox != null)
        {
            GameObject resultObj = null;
            resultObj = NGUITools.AddChild(parent, prefBox);

            resultObj.name = "obj_achieveInfoBox";
            resultObj.transform.localPosition = new Vector3(0f, 0f, -23f); ;

            GameObject btnClose = resultObj.transform.FindChild("btn_close").gameObject;
            if (btnClose != null)
            {
                btnClose.GetComponent<UIButtonMessage>().target = gameObject;
                btnClose.GetComponent<UIButtonMessage>().functionName = "OnAchieveInfoBoxClose";
            }

            GameObject tempParent = resultObj.transform.FindChild("obj_title").gameObject;
            if (tempParent != null)
            {
                GameObject temp = tempParent.transform.FindChild("lbl_title").gameObject;
                if (temp)
                {
                    temp.GetComponent<UILabel>().text = achieveTitle;
                }
            }

            SaveDestroyImmediate(ref prefBox);
            prefBox = Resources.Load("Prefabs/obj_achievedesc") as GameObject;
            resultObj = NGUITools.AddChild(resultObj, prefBox);

            resultObj.name = "obj_achievedesc";

            SaveDestroyImmediate(ref prefBox);
            resultObj.transform.localPosition = new Vector3(0f, 0f, -23f); ;

            if (resultObj != null)
            {
                GameObject temp = resultObj.transform.FindChild("lbl_desc").gameObject;
                if (temp != null && desc != null)
                {
                    temp.GetComponent<UILabel>().text = desc;
                    temp.GetComponent<UILabel>().lineWidth = 500;
                }

                temp = resultObj.transform.FindChild("spr_icon").gameObject;
                if (temp != null && iconSpriteName != null)
                {
                    temp.GetComponent<UISprite>().spriteName = iconSpriteName;
                    temp.GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }

    }


    public void FindAchieveInfoTitle(GameObject parent, string title)
    {
    }




    /// <summary>
    /// Deactivates the named child of parent, then hands it to SaveDestroyImmediate.
    /// </summary>
    public void DestoryGameObjectByName(GameObject parent, string subGameObjectName)
    {
        
		if(parent != null && subGameObjectName != null)
		{
			GameObject tempGameObject  = parent.transform.FindChild(subGameObjectName).gameObject;
			if(tempGameObject != null)
			{
				tempGameObject.SetActive(false);
				SaveDestroyImmediate(ref tempGameObject);
			}
		}
    }

    public void HideAchieveInfoBox()
    {
        // m_infoBoxObj still refers to this box after it is hidden, so CreateAchieveInfoBox reuses
        // it instead of building another.
        DestoryGameObjectByName(mMainPanelObj, "obj_achieveInfoBox");
    }


    public void OnAchieveInfoBoxClose()
    {
        HideAchieveInfoBox();
    }

	/// <summary>
	/// Moves to the next group with wraparound. Example: with 3 groups, (2 + 3 + 1) % 3 = 0, so the
	/// last group goes back to the first.
	/// </summary>
	public void BtnPageDown()
	{
		int curGroup = m_curBigGroup;
		int maxNum = m_maxBigGroupNum;
		if(m_maxBigGroupNum <= 0)
		{
			return;
		}
		curGroup = (curGroup + maxNum + 1) % (maxNum);
		m_curBigGroup = curGroup;
		RefreshAchieveGroup(m_curBigGroup, m_maxBigGroupNum);
		updatePoint();
	}

	/// <summary>
	/// Moves to the previous group; adding maxNum keeps the value non-negative before the modulo.
	/// Example: (0 + 3 - 1) % 3 = 2.
	/// </summary>
	public void BtnPageUp()
	{
		int curGroup = m_curBigGroup;
		int maxNum = m_maxBigGroupNum;
		if(m_maxBigGroupNum <= 0)
		{
			return;
		}
		curGroup = (curGroup + maxNum - 1) % (maxNum);
		m_curBigGroup = curGroup;
		RefreshAchieveGroup(m_curBigGroup, m_maxBigGroupNum);
		updatePoint();
	}

    /********************* sys ***************************/
    public void SaveDestroyImmediate(ref GameObject destryObj)
    {

    }




    //----------------- Button OnClick ---------
    public void OpenAchieveInfoBox(GameObject go)
    {
		if(go == null)
		{
			return;
		}

        string strName = go.name;

        // Expects a name like "1203_2" as set by ShowAchieveItem. A part that is not a number
        // makes uint.Parse throw, and fewer than two parts makes the index access throw. Both
        // values are cast to ushort.
        uint[] itemID_ = (from x in strName.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries) select uint.Parse(x.Trim())).ToArray();
        ushort ItemId_ = (ushort)itemID_[0];
        ushort typeIndex_ = (ushort)itemID_[1];

        ShowAchieveInfoDesc(mMainPanelObj, ItemId_, typeIndex_);
        Debug.Log(go.name);
    }


    public void ShowAchieveInfoDesc( GameObject parent, ushort itemId,ushort typeIndex)
    {

        // Builds or reuses the box, fills it for the item, then shows it; the box must exist
        // before ShowAchieveInfoBox searches for it under parent.
        if(parent == null || itemId <= 0 || typeIndex < 0)
		{
            return;
		}

        CreateAchieveInfoBox(parent, ref m_infoBoxObj, ref m_achieveInfoObj);
		ShowAchieveInfoBox(parent, itemId, typeIndex);
        m_infoBoxObj.SetActive(true);

    }

	public void OnPressAchieveInfoBox(GameObject sender)
	{
		Debug.Log(sender.name);
		if(sender == null)
		{
			return;
		}

		// Shows the slot's tips panel while it is pressed; OnReleaseAchieveInfoBox hides it again.
		GameObject temp = sender.transform.FindChild("obj_tipsPanel").gameObject;

		if(temp != null)
		{
			temp.SetActive(true);
		}

	}

	public void OnReleaseAchieveInfoBox(GameObject sender)
	{
		if(sender == null)
		{
			return;
		}
		
		GameObject temp = sender.transform.FindChild("obj_tipsPanel").gameObject;
		
		if(temp != null)
		{
			temp.SetActive(false);
		}


	}


}
/*************** database ****************/
public class ActivityInfo{
	/// <summary>
	/// Identifier of the activity.
	/// </summary>
	public uint id;
	/// <summary>
	/// Whether the activity is switched on.
	/// </summary>
	public bool active;	
	/// <summary>
	/// Sprite name shown for the activity.
	/// </summary>
	public string sprname;
	/// <summary>
	/// Configuration entries belonging to this activity.
	/// </summary>
	public List<ActivityConf> idlist;
}
