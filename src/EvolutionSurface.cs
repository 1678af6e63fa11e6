/*
 * Runs an evolution panel for a chosen hero or skill, using the shared selection statics on
 * HeroScene. Init finds the panel's child widgets under the surface that HeroScene returns and
 * fills them once through RefEvolution. RefEvolution shows the current and next level, prices the
 * upgrade in coins, and enables the start button only when the player can pay. Update does nothing
 * until Init has run and while the panel is hidden. Otherwise it reacts to flags set by the gold
 * and result parsers and, every four seconds, replays a crossfade between the current and
 * next-level portraits. Clicking start sends the request and pauses the crossfade, and the result
 * flag later freezes the portraits on the next-level view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EvolutionSurface : MonoBehaviour
{
    private GameObject m_currentSurface = null;         //当前界面
    private HeroScene m_heroSurfaceCs = null;		    //脚本
    /// <summary>
    /// Five material slots; the code here only writes to them when RefEvolutionItem(true) resets
    /// their labels and hides their icons.
    /// </summary>
    private Transform[] m_evolutionIcons = new Transform[5];            //宠物头像
    private Transform m_evolutionForwardSpr = null;			            //宠物形象
    private Transform m_evolutionForwardInfo = null;                    //宠物属性
    private Transform m_evolutionBackwardInfo = null;                   //宠物进化属性
    private Transform m_evolutionCostLab = null;            //后级消耗
    private Transform m_totalMoneyLab = null;               //总的钱
    private Transform m_evolutionStartBut = null;           //进化开始按钮
    private Vector3 m_evolutionForwardInfoPos = new Vector3();
    private Vector3 m_evolutionBackwardInfoPos = new Vector3();

    private Vector3 m_iconPos = new Vector3();

    private float m_pasTime = 0.0f;
    /// <summary>
    /// Gates the periodic crossfade in Update. OnEvolutionStartClick and RefSucceedEvolution clear
    /// it, and RefEvolution sets it again.
    /// </summary>
    private bool m_startUpdate = true;

    /// <summary>
    /// Starts at 0, so the first crossfade fires once Time.time passes 4 seconds.
    /// </summary>
    private float m_lastUpdateTime = 0;
    /// <summary>
    /// Stays -1 until RefEvolution has shown a selection; RefSucceedEvolution does nothing while it
    /// is -1.
    /// </summary>
    private int m_evolutionBackwardId = -1;
    private Vector3 m_vecIconCenterPos = new Vector3();        //头像出屏幕的位置
    private Vector3 m_vecOutViewRightPos = new Vector3();      //右侧的出屏幕位置
    private Vector3 m_vecNewInfoPos = new Vector3();

    static public EPetSurfaceEnum s_evolutionReturnState = EPetSurfaceEnum.PET_LIST_SURFACE;        //返回状态

    //---------------------------------------------------------------------//
    void Start()
    {
        
    }
    //--------------------------------------------------------------------//
    public void Init()
    {
        if(this.gameObject != null)
        {
            // HeroScene must sit on the same GameObject; if it is missing, every field stays null
            // and Update returns early every frame.
            m_heroSurfaceCs = this.gameObject.GetComponent<HeroScene>();
        }

        if(m_heroSurfaceCs != null)
        {
            m_currentSurface = m_heroSurfaceCs.GetEvolutionSurface();

            //初始化进化界面
            m_evolutionIcons[0] = m_currentSurface.transform.FindChild("btn_evolutionIcon0");
            m_evolutionIcons[1] = m_currentSurface.transform.FindChild("btn_evolutionIcon1");
            m_evolutionIcons[2] = m_currentSurface.transform.FindChild("btn_evolutionIcon2");
            m_evolutionIcons[3] = m_currentSurface.transform.FindChild("btn_evolutionIcon3");
            m_evolutionIcons[4] = m_currentSurface.transform.FindChild("btn_evolutionIcon4");
            m_evolutionForwardInfo = m_currentSurface.transform.FindChild("obj_forwardInfo");
            m_evolutionBackwardInfo = m_currentSurface.transform.FindChild("obj_backwardInfo");
            m_evolutionCostLab = m_currentSurface.transform.FindChild("obj_needMoney/lbl_needMoney");
            m_totalMoneyLab = m_currentSurface.transform.FindChild("obj_totalMoney/lbl_totalMoney");
            m_evolutionForwardSpr = m_currentSurface.transform.FindChild("obj_petForwardIcon");
            m_evolutionStartBut = m_currentSurface.transform.FindChild("btn_startEvolution");

            m_evolutionForwardInfoPos = m_evolutionForwardInfo.position;
            m_evolutionBackwardInfoPos = m_evolutionBackwardInfo.position;
            m_iconPos = m_evolutionForwardSpr.position;
            // These three are read as local positions, unlike the world positions captured just
            // above.
            m_vecIconCenterPos = m_currentSurface.transform.FindChild("iconCenterPos").localPosition;
            m_vecOutViewRightPos = m_currentSurface.transform.FindChild("outRightViewPos").localPosition;
            m_vecNewInfoPos = m_currentSurface.transform.FindChild("backInfoCenterPos").localPosition;

            m_totalMoneyLab.GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.gold.ToString();

            //初始图片信息
            RefEvolution();

        }
    }
    //--------------------------------------------------------------------//
    private void ChangeIcon()
    {
        //正向图标渐显
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0,
                                                    "to", 1.0,
                                                    "time", 1,
                                                    "delay", 1,
                                                    "onupdate", "SetForwardAlpha",
                                                    "onupdatetarget", this.gameObject));

        //正向图标淡出
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0,
                                                    "to", 0,
                                                    "time", 1,
                                                    "delay", 2,
                                                    "onupdate", "SetForwardAlpha",
                                                    "onupdatetarget", this.gameObject));
        //反向图标淡出
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0,
                                                    "to", 0,
                                                    "time", 1,
                                                    "onupdate", "SetBackwardAlpha",
                                                    "onupdatetarget", this.gameObject));
        //反向图标渐显
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0,
                                                    "to", 1.0,
                                                    "time", 1,
                                                    "delay", 3,
                                                    "onupdate", "SetBackwardAlpha",
                                                    "onupdatetarget", this.gameObject));

    }
    //--------------------------------------------------------------------//
    private void SetForwardAlpha(float alpha_)
    {
        if(m_evolutionForwardSpr != null)
        {
            // The avatar and its level label take the same alpha, so they fade as one unit.
            m_evolutionForwardSpr.FindChild("spr_Avatar").GetComponent<UIWidget>().alpha = alpha_;
            m_evolutionForwardSpr.FindChild("lbl_LV").GetComponent<UIWidget>().alpha = alpha_;
        }
    }
    //--------------------------------------------------------------------//
    private void SetBackwardAlpha(float alpha_)
    {
        if (m_evolutionForwardSpr != null)
        {
            // Reads the backward widgets under m_evolutionForwardSpr as well; both portraits share
            // that parent.
            m_evolutionForwardSpr.FindChild("spr_backAvatar").GetComponent<UIWidget>().alpha = alpha_;
            m_evolutionForwardSpr.FindChild("lbl_backLV").GetComponent<UIWidget>().alpha = alpha_;
        }
    }
    //--------------------------------------------------------------------//
    void Update()
    {
        // While the panel is hidden, the static flags below stay set and are handled on the first
        // frame it shows again.
        if (m_currentSurface == null
            || m_currentSurface.activeSelf == false)
        {
            return;
        }

        if (ParseLogon.s_bGoldUndate == true)
        {
            // The flag is cleared before the label is refreshed, so each gold change is applied
            // once.
            ParseLogon.s_bGoldUndate = false;
            m_totalMoneyLab.GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.gold.ToString();
        }

        // The evolution's answer (ParseHero 5) shows the evolved portrait.
        if (ParseHero.s_bEvolutionResult == true)
        {
            ParseHero.s_bEvolutionResult = false;
            RefSucceedEvolution();
        }

        // A zero selection means nothing is chosen, so no crossfade runs, for example when the
        // player owns no heroes of the chosen type.
        if (HeroScene.s_evolutionSelectId != 0
            && m_startUpdate == true)
        {
            if (Time.time - m_lastUpdateTime > 4.0f)
            {
                m_lastUpdateTime = Time.time;

                SetForwardAlpha(0);
                SetBackwardAlpha(1);
                ChangeIcon();
            }
        }
    }
    //--------------------------------------------------------------------//
    void OnEvolutionPetIconClick()
    {
        // The pet icon offers the next owned hero or unlocked skill (of the chosen type).
        List<ushort> items = EvolutionItems();
        if (items.Count > 0)
        {
            // Cycles with wrap-around. With items [3, 7, 9], a selection of 7 (index 1) becomes 9,
            // and 9 (index 2) gives 3 % 3 = 0, so 3. An id not in the list gives IndexOf -1, +1 =
            // 0, so the first item.
            HeroScene.s_evolutionSelectId = items[(items.IndexOf(HeroScene.s_evolutionSelectId) + 1) % items.Count];
        }
        RefEvolution();
    }
    //--------------------------------------------------------------------//
    public void RefEvolution()
    {
        // Without a choice the panel offers the first item of the chosen type. The forward
        // portrait shows it now, the backward one after the evolution (one level up).
        List<ushort> items = EvolutionItems();
        // Also catches a selection of the wrong type after s_evolutionSelectType changes. An empty
        // list sets the selection to 0.
        if (!items.Contains(HeroScene.s_evolutionSelectId))
        {
            HeroScene.s_evolutionSelectId = items.Count > 0 ? items[0] : (ushort)0;
        }
        ushort level = 0;
        ushort maxLevel = 0;
        ushort iconName = 0;
        HeroInfo heroInfo = new HeroInfo();
        SkillInfo skillInfo = new SkillInfo();
        HeroConf heroConf = new HeroConf();
        SkillConf skillConf = new SkillConf();
        // The player's info and the config lookup must both succeed. Otherwise level, maxLevel and
        // iconName stay 0, and the panel shows "0/0" and sprite name "0".
        if (HeroScene.s_evolutionSelectType == EItemType.HERO && GlobalRef.s_ri.GetHeroInfoById(HeroScene.s_evolutionSelectId, ref heroInfo)
            && HeroConfigManager.Instance().getHeroConfById(HeroScene.s_evolutionSelectId, out heroConf))
        {
            level = heroInfo.level;
            maxLevel = heroConf.maxLevel;
            iconName = heroConf.iconName;
        }
        else if (HeroScene.s_evolutionSelectType == EItemType.SKILL && GlobalRef.s_ri.GetSkillInfoById(HeroScene.s_evolutionSelectId, ref skillInfo)
            && SkillConfigManager.Instance().getSkillConfById(HeroScene.s_evolutionSelectId, out skillConf))
        {
            level = skillInfo.level;
            maxLevel = skillConf.maxLevel;
            iconName = skillConf.iconName;
        }
        // Caps the preview at the maximum level: level 4 of max 5 gives 5, and level 5 of max 5
        // gives min(6, 5) = 5.
        ushort backLevel = (ushort)Math.Min(level + 1, maxLevel);
        m_evolutionForwardSpr.FindChild("spr_Avatar").GetComponent<UISprite>().spriteName = iconName.ToString();
        m_evolutionForwardSpr.FindChild("spr_backAvatar").GetComponent<UISprite>().spriteName = iconName.ToString();
        m_evolutionForwardSpr.FindChild("lbl_LV").GetComponent<UILabel>().text = level.ToString();
        m_evolutionForwardSpr.FindChild("lbl_backLV").GetComponent<UILabel>().text = backLevel.ToString();
        m_evolutionForwardInfo.FindChild("lbl_lv").GetComponent<UILabel>().text = level + "/" + maxLevel;
        m_evolutionBackwardInfo.FindChild("lbl_lv").GetComponent<UILabel>().text = backLevel + "/" + maxLevel;
        m_evolutionBackwardId = HeroScene.s_evolutionSelectId;
        // Resumes the crossfade after a start click or an evolution result has paused it.
        m_startUpdate = true;
        // False makes RefEvolutionItem price the current selection instead of resetting the panel.
        RefEvolutionItem(false);
    }
    //--------------------------------------------------------------------//
    private List<ushort> EvolutionItems()
    {
        List<ushort> items = new List<ushort>();
        if (HeroScene.s_evolutionSelectType == EItemType.HERO)
        {
            // All heroes in the player's list count, at any level.
            GlobalRef.s_ri.m_heroInfoList.ForEach(h => items.Add(h.heroId));
        }
        else
        {
            // Only skills above level 0 count, so skills not yet unlocked are skipped.
            GlobalRef.s_ri.m_skillList.FindAll(k => k.level > 0).ForEach(k => items.Add(k.skillId));
        }
        return items;
    }
    //--------------------------------------------------------------------//
    private void RefEvolutionItem(bool delShow_)
    {
        bool bMaterial = false;
        // Gold is refreshed in both the reset path and the pricing path.
        m_totalMoneyLab.GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.gold.ToString();

        if(delShow_ == true)
        {
            m_evolutionCostLab.GetComponent<UILabel>().text = "0";
            m_evolutionIcons[0].FindChild("Label").GetComponent<UILabel>().text = "0";
            m_evolutionIcons[1].FindChild("Label").GetComponent<UILabel>().text = "0";
            m_evolutionIcons[2].FindChild("Label").GetComponent<UILabel>().text = "0";
            m_evolutionIcons[3].FindChild("Label").GetComponent<UILabel>().text = "0";
            m_evolutionIcons[4].FindChild("Label").GetComponent<UILabel>().text = "0";

            m_evolutionIcons[0].FindChild("spr_icon").gameObject.SetActive(false);
            m_evolutionIcons[1].FindChild("spr_icon").gameObject.SetActive(false);
            m_evolutionIcons[2].FindChild("spr_icon").gameObject.SetActive(false);
            m_evolutionIcons[3].FindChild("spr_icon").gameObject.SetActive(false);
            m_evolutionIcons[4].FindChild("spr_icon").gameObject.SetActive(false);

            // This path runs right after a request is sent; the button stays disabled until
            // RefEvolution runs again.
            m_evolutionStartBut.GetComponent<UIButton>().isEnabled = false;
            return;
        }


        if (HeroScene.s_evolutionSelectId != 0)
        {
            EItemType tempType = HeroScene.s_evolutionSelectType;
            // LocalServer_ReqSoliderEvolution's price: the coin upgrade price (0 at the top level).
            uint cost = GlobalRef.s_ri.GetDevourCost(HeroScene.s_evolutionSelectId, tempType, (int)ECurrenceType.CURRENCE_COIN);
            m_evolutionCostLab.GetComponent<UILabel>().text = cost.ToString();
            // Both conditions must hold: a cost of 0 disables the button even with gold, and gold
            // 100 against a cost of 120 disables it too. With no selection, bMaterial stays false.
            bMaterial = cost > 0 && GlobalRef.s_ri.m_myBase.gold >= cost;
        }

        if (bMaterial == true)
        {
            m_evolutionStartBut.GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            m_evolutionStartBut.GetComponent<UIButton>().isEnabled = false;
        }
    }
    //--------------------------------------------------------------------//
    private void RefSucceedEvolution()
    {
        if (m_currentSurface == null)
        {
            return;
        }

        if (m_evolutionBackwardId != -1)
        {
            m_startUpdate = false;
            // iTween.Stop with no arguments stops every running tween, including a crossfade cycle
            // already in progress. The two calls below then leave only the next-level portrait
            // visible.
            iTween.Stop();
            SetForwardAlpha(0);
            SetBackwardAlpha(1);

            EItemType tempType = HeroScene.s_evolutionSelectType;
        }
    }
    //--------------------------------------------------------------------//
    void OnEvolutionStartClick()
    {
        if (HeroScene.s_evolutionSelectId != 0)
        {
            // Stops new crossfade cycles from Update, but a cycle already started keeps running
            // until RefSucceedEvolution stops the tweens.
            m_startUpdate = false;

            ByteBuffer stream = new ByteBuffer();
            // The request carries the selection type as a byte plus the selected id, so a hero and
            // a skill with the same id are told apart by type.
            stream.FormatCmd_ReqSoliderEvolution((byte)HeroScene.s_evolutionSelectType, HeroScene.s_evolutionSelectId);

            GlobalRef.s_ml.Send(stream.ToBytes(), false);

            // Zeroes the shown costs and disables the button right after sending, before any
            // result arrives.
            RefEvolutionItem(true);
        }
    }
    //--------------------------------------------------------------------//
    void OnEvolutionBackClick()
    {
		// Shows the waiting overlay before the Main scene load begins. The home handler below does
		// the same.
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }
    //--------------------------------------------------------------------//
    void OnEvolutionHomeClick()
    {
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }
    //--------------------------------------------------------------------//
}
