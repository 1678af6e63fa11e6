/*
 * Drives the feed screen, where up to six owned heroes or skills are fed into one chosen hero or
 * skill for experience, by way of the slot array HeroScene.s_checkDevourItemSubId, HeroScene's
 * selected type and target sub id, and the surface object HeroScene supplies. Init must run first:
 * it caches every child widget and then calls RefDevourSurface, which rebuilds the target panel,
 * the slot icons and the gold cost in that order. The start button, or a prompt's confirm button,
 * sends the request through LocalServer_DevourItem. Update then watches the static result flags of
 * ParseSkill and ParseHero, animates the experience bar from the level and experience before the
 * feed to those after it, plays the result effect and empties the slots. Nested UI elements are
 * found by child name, so renaming them in the scene breaks these lookups.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DevourSurface : MonoBehaviour 
{
    /// <summary>
    /// Root of the feed screen, taken from HeroScene in Init; while it is null or inactive, Update
    /// and SetExp do nothing.
    /// </summary>
    GameObject m_currentSurface;
    /// <summary>
    /// HeroScene on the same GameObject, used to fetch the surface and to switch to other surfaces.
    /// </summary>
    HeroScene m_heroSurfaceCs;
    
    /// <summary>
    /// Effect prefabs for result types 1, 2 and 3 of ParseSkill.s_devourResultType, chosen in
    /// PlaySuccessAudio.
    /// </summary>
    public GameObject   m_successPre;
    public GameObject   m_bigSuccessPre;
    public GameObject   m_verySuccessPre;

    /// <summary>
    /// Effect spawned over each filled slot when a result arrives.
    /// </summary>
    public GameObject   m_itemEffectPre;

    /// <summary>
    /// Sounds for the three result types; a null clip is skipped.
    /// </summary>
    public AudioClip m_successAC;
    public AudioClip m_bigSuccessAC;
    public AudioClip m_verySuccessAC;
    public AudioClip m_experienceAC;
    public AudioClip m_devourItemMissAC;
    public AudioClip m_upGradeAC;
    //////////////////////////////

    private Transform[] m_devourIcons = new Transform[6];

    /// <summary>
    /// Confirm boxes hidden in Init; OnBoxSureClick and the two cancel handlers clear their label
    /// and hide them.
    /// </summary>
    private GameObject m_boxInTem;
    private GameObject m_boxStarOut;

    /// <summary>
    /// Label with the gold needed, and label with the gold owned.
    /// </summary>
    private Transform m_devourCostLab;
    private Transform m_devourTotalMoneyLab;

    /// <summary>
    /// Target panel before and after the feed, the target's icon, the start button and the
    /// experience bar (a UISlider with level labels).
    /// </summary>
    private Transform m_devourForwardInfo;
    private Transform m_devourBackwardInfo;
    private Transform m_devourSoldierSpr;
    private Transform m_devourStartBut;
    private Transform m_devourExp;

    /// <summary>
    /// World positions of the two panels and the icon, taken in Init so that RefDevourSurface can
    /// put them back once slots are filled.
    /// </summary>
    private Vector3 m_devourForwardInfoPos = new Vector3();
    private Vector3 m_devourBackwardInfoPos = new Vector3();

    private Vector3 m_petIconPos = new Vector3();

    /// <summary>
    /// Local positions of marker children in the surface: the icon centre, a point right of the
    /// view, and the centre for the panel after the feed.
    /// </summary>
    private Vector3 m_vecIconCenterPos = new Vector3();
    private Vector3 m_vecOutViewRightPos = new Vector3();
    private Vector3 m_vecNewInfoPos = new Vector3();

    private Vector3 m_infoCenterPos = new Vector3();

    private float m_passTime = 0.0f;

    private GameObject m_objPrompt;

    /// <summary>
    /// Sub ids of filled slots whose level is at or above their max level; when not empty,
    /// OnDevourStartClick asks for confirmation before sending.
    /// </summary>
    private List<string> m_currentLvEqualMaxLvName = new List<string>();

    /// <summary>
    /// Shared across instances; this class only clears them before sending and when leaving the
    /// screen.
    /// </summary>
    public static System.Collections.Generic.Dictionary<ulong, string> m_names = new System.Collections.Generic.Dictionary<ulong, string>();
    public static System.Collections.Generic.Dictionary<ulong, ushort> m_currentLevels = new System.Collections.Generic.Dictionary<ulong, ushort>();

    /// <summary>
    /// Level of the target before the feed (set from the owned item) and after it (from the
    /// result); UpdateExp animates between the two.
    /// </summary>
    ushort m_forwardLv = 1;
    ushort m_backwardLv = 1;

    /// <summary>
    /// True when the target is already at max level; RefDevourCostGold then shows a cost of 0 and
    /// keeps the start button off.
    /// </summary>
    bool m_arriveMaxLv;

    /// <summary>
    /// True when a fed hero has any general skill above level 0; this asks for confirmation in
    /// OnDevourStartClick.
    /// </summary>
    bool m_canDevours;

    bool m_includeSkill;

    GameObject m_btnAdd;
    EItemType   m_lastDevourItemType;

    /// <summary>
    /// Experience before and after the feed, each measured against LocalServer.DEVOUR_EXP to give
    /// the bar fill.
    /// </summary>
    uint m_forwardExp;
    uint m_backwardExp;
    List<int> m_percent = new List<int>();

    // PET_SURFACE ///////////////
    public static EPetSurfaceEnum s_DevourReturnSurfaceType = EPetSurfaceEnum.NONE;
    /////////////////////////////

    GameObject m_missAmi;

    /// <summary>
    /// Raised by OnDevourIconPress when the slot icons are pressed.
    /// </summary>
    internal static bool m_devourIconPressTime = false;

    // Use this for initialization
    void Start () 
    {

    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // Skill feed result: the flag is lowered first so that the result is handled once, and
        // only while the screen is shown.
        if (ParseSkill.s_bDevourResult && m_currentSurface != null && m_currentSurface.activeSelf)
        {
            ParseSkill.s_bDevourResult = false;
            // The effect is picked from the result type as it stands, and the type is set back to
            // 1 afterwards.
            PlaySuccessAudio();
            ParseSkill.s_devourResultType = 1;

            m_backwardExp = ParseSkill.s_devourCurrentExp;   //后-----剩余经验
            m_backwardLv = ParseSkill.s_devourCurrentLv;
            // The bar shows the level before the feed while the fill animates; SetExp raises that
            // label as each full bar passes.
            m_devourExp.FindChild("obj_afterLevel").gameObject.SetActive(false);
            m_devourExp.FindChild("obj_beforeLevel").gameObject.SetActive(true);
            m_devourExp.FindChild("obj_beforeLevel/lbl_LV").GetComponent<UILabel>().text = m_backwardLv.ToString();

            UpdateExp();

            // The old panel slides out to the right, the new panel to the centre and the icon to
            // its centre, over 2.5 seconds.
            iTween.MoveTo(m_devourForwardInfo.gameObject, m_vecOutViewRightPos, 2.5f);
            iTween.MoveTo(m_devourBackwardInfo.gameObject, m_vecNewInfoPos, 2.5f);
            iTween.MoveTo(m_devourSoldierSpr.gameObject, m_vecIconCenterPos, 2.5f);

            m_devourBackwardInfo.FindChild("obj_skill/spr_titleDescript").gameObject.SetActive(false);
            //show the star effect!import!

            for (int i = 0; i < HeroScene.s_checkDevourItemSubId.Length; i++)
            {
                // An effect is placed at each filled slot, 23 units right and 5 up in local space,
                // and removed after 1.5 s; the slot is then emptied so the refresh below shows it
                // as free.
                if (HeroScene.s_checkDevourItemSubId[i] != 0)
                {
                    GameObject effect = Instantiate(m_itemEffectPre, Vector3.zero, Quaternion.identity) as GameObject;
                    effect.transform.parent = m_currentSurface.transform;
                    effect.transform.localScale = Vector3.one;
                    effect.transform.localPosition = new Vector3(m_devourIcons[i].localPosition.x + 23,m_devourIcons[i].localPosition.y + 5,m_devourIcons[i].localPosition.z);
                    Destroy(effect,1.5f);
                    HeroScene.s_checkDevourItemSubId[i] = 0;
                }
            }

            m_devourExp.FindChild("Newground").gameObject.SetActive(false);
            // With every slot now empty, the icons hide and the cost falls to zero, which disables
            // the start button.
            RefDevourIconShow(false);
            RefDevourCostGold();
        }

        // Hero feed result: instead of sliding the panels, the hero's info is refilled in place
        // through ShowDevoursNewMsg.
        if (ParseHero.s_bDevourResult && m_currentSurface != null && m_currentSurface.activeSelf)
        {
            ParseHero.s_bDevourResult = false;

            m_backwardExp = ParseHero.s_devourCurrentExp;
            m_backwardLv = ParseHero.s_devourCurrentLv;

            UpdateExp();
            // Runs after UpdateExp because it copies the new experience into m_forwardExp, which
            // UpdateExp reads as the starting point.
            ShowDevoursNewMsg();


            for (int i = 0; i < HeroScene.s_checkDevourItemSubId.Length; i++)
            {
                if (HeroScene.s_checkDevourItemSubId[i] != 0)
                {
                    GameObject effect = Instantiate(m_itemEffectPre, Vector3.zero, Quaternion.identity) as GameObject;
                    effect.transform.parent = m_currentSurface.transform;
                    effect.transform.localScale = Vector3.one;
                    effect.transform.localPosition = new Vector3(m_devourIcons[i].localPosition.x + 23, m_devourIcons[i].localPosition.y + 5, m_devourIcons[i].localPosition.z);
                    Destroy(effect, 1.5f);
                    HeroScene.s_checkDevourItemSubId[i] = 0;
                }
            }

            PlaySuccessAudio();
            m_devourExp.FindChild("Newground").gameObject.SetActive(false);
            RefDevourIconShow(false);
            RefDevourCostGold();

        }

    }

    //add music
    void UpdateExp()
    {
        // Every level takes LocalServer.DEVOUR_EXP experience (LocalServer_DevourItem), before
        // the feed and after it.
        uint currentMaxExp = LocalServer.DEVOUR_EXP;

        // Both bounds are the same constant, so the fill is experience / DEVOUR_EXP. When the
        // level after the feed is below the level before it, no tween is started.
        uint oldMaxExp = LocalServer.DEVOUR_EXP;

        if (m_forwardLv == m_backwardLv)
        {
            // Same level: one 3 second tween from the old fill to the new one, each frame sent to
            // SetExp.
            iTween.ValueTo(gameObject, iTween.Hash("from", 1.0 * m_forwardExp / oldMaxExp, "to", 1.0 * m_backwardExp / currentMaxExp, "time", 3.0f, "onUpdate", "SetExp"));
        }
        else if (m_backwardLv > m_forwardLv)
        {
            // Level gained: a full bar takes 0.3 s per level, then a last tween fills to the new
            // experience. Example with a gain of 2 levels: old fill to 1 over 0.3 s; the loop runs
            // once, 0 to 1 after a 0.3 s delay; then 0 to backwardExp / DEVOUR_EXP after a 0.6 s
            // delay, over 1.2 s.
            float everySpeed = 0.3f;
            float lastSpeed = 1.0f * m_backwardExp / currentMaxExp;
            int levelSpeed = m_backwardLv - m_forwardLv;

            iTween.ValueTo(gameObject, iTween.Hash("from", 1.0 * m_forwardExp / oldMaxExp, "to", 1.00, "time", everySpeed, "onUpdate", "SetExp"));
            // Every level between the first and the last gets its own delayed full-bar tween,
            // started one slot of everySpeed later than the one before.
            for (int index = 0; index < levelSpeed - 1; index++)
            {
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1.00, "time", everySpeed, "delay", (index + 1) * everySpeed, "onUpdate", "SetExp"));
                if (m_upGradeAC != null)
                {
                    NGUITools.PlaySound(m_successAC);
                }
            }
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", lastSpeed, "time", 1.5 - everySpeed, "delay", everySpeed * levelSpeed, "onUpdate", "SetExp"));
            if (m_upGradeAC != null)
            {
                NGUITools.PlaySound(m_successAC);
            }
        }
    }


    /// <summary>
    /// iTween onUpdate callback: sets the bar fill and, when a tween reaches a full bar, raises the
    /// shown level by one, never above m_backwardLv.
    /// </summary>
    void SetExp(float exp_)
    {
        if (m_currentSurface == null)
        {
            return;
        }
        m_devourExp.GetComponent<UISlider>().value = exp_;
        Int32 index;
        // When the label does not parse, index is 0; it is then below any level of 1 or more, but
        // the parse check below stops the raise.
        bool bIsParse = Int32.TryParse(m_devourExp.FindChild("obj_beforeLevel/lbl_LV").GetComponent<UILabel>().text, out index);
        if (index >= m_backwardLv)
        {
            return;
        }
        if (bIsParse && exp_ >= 1)
        {
            index++;
            m_devourExp.FindChild("obj_beforeLevel/lbl_LV").GetComponent<UILabel>().text = index.ToString();
        }
    }

    /// <summary>
    /// Needs a HeroScene on the same GameObject. The children must carry these exact names, since
    /// each lookup result is used without a null check.
    /// </summary>
    public void Init()
    {
        m_heroSurfaceCs = gameObject.GetComponent<HeroScene>();
        m_currentSurface = m_heroSurfaceCs.GetDevourSurface();
        for (int i = 0; i < m_devourIcons.Length; i++)
        {
            m_devourIcons[i] = m_currentSurface.transform.FindChild("btn_devourIcon" + i);
        }
        m_boxInTem = m_currentSurface.transform.FindChild("box(inTem)").gameObject;
        m_boxStarOut = m_currentSurface.transform.FindChild("box(starOut)").gameObject;
        m_objPrompt = m_currentSurface.transform.FindChild("obj_prompt").gameObject;
        m_boxInTem.SetActive(false);
        m_boxStarOut.SetActive(false);
        m_objPrompt.SetActive(false);
        m_devourCostLab = m_currentSurface.transform.FindChild("obj_needMoney/lbl_needMoney");
        m_devourTotalMoneyLab = m_currentSurface.transform.FindChild("obj_totalMoney/lbl_totalMoney");
        m_devourForwardInfo = m_currentSurface.transform.FindChild("obj_forwardInfo");
        m_devourBackwardInfo = m_currentSurface.transform.FindChild("obj_backwardInfo");
        m_devourSoldierSpr = m_currentSurface.transform.FindChild("obj_petForwardIcon");
        m_devourStartBut = m_currentSurface.transform.FindChild("btn_startDevour");
        m_devourExp = m_currentSurface.transform.FindChild("obj_exp");
        // World positions of the panels and the icon are kept so RefDevourSurface can restore
        // them.
        m_devourForwardInfoPos = m_devourForwardInfo.position;
        m_devourBackwardInfoPos = m_devourBackwardInfo.position;
        m_petIconPos = m_devourSoldierSpr.position;
        m_vecIconCenterPos = m_currentSurface.transform.FindChild("iconCenterPos").localPosition;
        m_vecOutViewRightPos = m_currentSurface.transform.FindChild("outRightViewPos").localPosition;
        m_vecNewInfoPos = m_currentSurface.transform.FindChild("backInfoCenterPos").localPosition;
        RefDevourSurface();
    }

    // REF ITSELF
    public void RefDevourSurface()
    {
        // Puts the panels in the layout for filled slots or for empty slots, resets the level and
        // experience snapshots, then rebuilds the target, the slots and the cost.
        bool iFind = false;
        for (int i = 0; i < HeroScene.s_checkDevourItemSubId.Length; i++)
        {
            if (HeroScene.s_checkDevourItemSubId[i] != 0)
            {
                iFind = true;
                break;
            }
        }

        if (iFind)
        {
            // Name check against the name the icon was found by in Init.
            if (m_devourSoldierSpr.transform.name.Equals("obj_petForwardIcon"))
            {
                m_devourForwardInfo.position = m_devourForwardInfoPos;
                m_devourBackwardInfo.position = m_devourBackwardInfoPos;
                m_devourSoldierSpr.position = m_petIconPos;
            }
        }
        else
        {
            // With empty slots the new-info centre and the out-of-view position are used, the same
            // targets the skill result tween moves to.
            if (m_devourSoldierSpr.transform.name.Equals("obj_petForwardIcon"))
            {
                m_devourForwardInfo.position = m_vecNewInfoPos;
                m_devourBackwardInfo.position = m_vecOutViewRightPos;
                m_devourSoldierSpr.position = m_vecIconCenterPos;
            }
        }

        // The snapshots start again from level 1 with 0 experience; RefSoldierDevour, called right
        // after, sets the level before the feed to the item's own level.
        m_forwardLv = 1;
        m_forwardExp = 0;
        m_backwardExp = 0;
        m_backwardLv = 1;

        // Must come before RefDevourCostGold, which reads the m_arriveMaxLv it sets.
        RefSoldierDevour();
        RefDevourIconShow(false);
        RefDevourCostGold();

        m_lastDevourItemType = HeroScene.s_devourSelectType;
    }


    //-------------click del---------
    void OnDevourDelClick(GameObject obj_)
    {
        // obj_ is a delete button; its parent's name "btn_devourIcon" + index tells which slot to
        // empty.
        for (int index = 0; index < 6; index++)
        {
            string strButtonName = "btn_devourIcon" + index;
            if (obj_.transform.parent.name == strButtonName)
            {
                if (m_devourItemMissAC != null)
                {
                    NGUITools.PlaySound(m_devourItemMissAC);
                    Debug.Log(m_devourItemMissAC.name);
                }

                HeroScene.s_checkDevourItemSubId[index] = 0;
                // Delete buttons stay visible so more items can be removed; the target level and
                // the cost are then recomputed.
                RefDevourIconShow(true);
                RefSoldierDevour();
                RefDevourCostGold();
                break;
            }
        }
    }

    //-------------click start---------
    void OnDevourStartClick()
    {

        // Max-level fed items are checked first; the skill-equipped hero prompt is only reached
        // when none are found. Both prompts point their buttons at this object so OnClickSure or
        // OnClickCancel can answer.
        if (m_currentLvEqualMaxLvName.Count > 0)
        {
            if (m_objPrompt != null)
            {
                string strContent = string.Empty;
                if (HeroScene.s_devourSelectType == EItemType.SKILL)
                {
                    strContent += "检测到消耗的技能中存在满级技能，您确定将其消耗吗？";
                }
                else
                {
                    strContent += "检测到消耗的英雄中存在满级英雄，您确定将其消耗吗？";
                }
                m_objPrompt.transform.Find("lbl_prompt").
                                        GetComponent<UILabel>().text = strContent;

                m_objPrompt.transform.Find("btn_cancel").
                    GetComponent<UIButtonMessage>().target = gameObject;

                m_objPrompt.transform.Find("btn_sure").GetComponent<UIButtonMessage>().target =
                       gameObject;

                m_objPrompt.SetActive(true);
            }
        }
        else
        {
            if (m_includeSkill)
            {
                string strContent = string.Empty;
                strContent += "检测到消耗的英雄中存在装配技能的英雄，您确定将其消耗吗？";
                m_objPrompt.transform.Find("lbl_prompt").
                                         GetComponent<UILabel>().text = strContent;

                m_objPrompt.transform.Find("btn_cancel").
                    GetComponent<UIButtonMessage>().target =
                    gameObject;

                m_objPrompt.transform.Find("btn_sure").GetComponent<UIButtonMessage>().target =
                       gameObject;

                m_objPrompt.SetActive(true);
            }
            else
            {
                // No prompt needed: the shared maps and the max-level list are cleared, then the
                // request is sent.
                m_names.Clear();
                m_currentLevels.Clear();
                m_currentLvEqualMaxLvName.Clear();

                SendDevourMessage();
            }
        }
    }

    /// <summary>
    /// Sends the type as a byte, the target's sub id and the whole slot array, empty slots
    /// included; Update reacts when ParseSkill or ParseHero raise their result flags.
    /// </summary>
    void SendDevourMessage()
    {
        LocalServer localServer = new LocalServer();
        localServer.LocalServer_DevourItem((byte)HeroScene.s_devourSelectType, HeroScene.s_devourItemSubId, HeroScene.s_checkDevourItemSubId);
    }

    /// <summary>
    /// Hides whichever confirm box is open, clearing its label, and sends the feed request.
    /// </summary>
    void OnBoxSureClick()
    {
        if (m_boxInTem != null && m_boxInTem.activeSelf)
        {
            m_boxInTem.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;

            m_boxInTem.SetActive(false);
        }
        if (m_boxStarOut != null && m_boxStarOut.activeSelf)
        {
            m_boxStarOut.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;

            m_boxStarOut.SetActive(false);
        }
        SendDevourMessage();
    }

    /// <summary>
    /// Hides the box without sending; the filled slots are kept.
    /// </summary>
    void OnInTemCancel()
    {
        if (m_boxInTem != null && m_boxInTem.activeSelf)
        {
            m_boxInTem.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;

            m_boxInTem.SetActive(false);
        }
    }

    /// <summary>
    /// Same as OnInTemCancel for the other box.
    /// </summary>
    void OnStarOutCancel()
    {
        if (m_boxStarOut != null && m_boxStarOut.activeSelf)
        {
            m_boxStarOut.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;

            m_boxStarOut.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the shared state, then goes back to the surface recorded in s_DevourReturnSurfaceType
    /// and sets it to NONE. From the line-up only the flag is reset; with NONE the Main scene loads
    /// behind the wait overlay.
    /// </summary>
    void OnDevourBackClick()
    {
        m_names.Clear();
        m_currentLevels.Clear();
        m_currentLvEqualMaxLvName.Clear();

        switch (s_DevourReturnSurfaceType)
        {
            case EPetSurfaceEnum.LINEUP_SURFACE:
                s_DevourReturnSurfaceType = EPetSurfaceEnum.NONE;
                break;
            case EPetSurfaceEnum.SKILL_LIST_SURFACE:
                s_DevourReturnSurfaceType = EPetSurfaceEnum.NONE;
                HeroScene.s_currentSurfaceType = EPetSurfaceEnum.SKILL_LIST_SURFACE;
                m_heroSurfaceCs.RefHeroSceneShowSurface(EPetSurfaceEnum.SKILL_LIST_SURFACE);
                break;
            case EPetSurfaceEnum.HERO_DETAIL_SURFACE:
                s_DevourReturnSurfaceType = EPetSurfaceEnum.NONE;
                HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
                m_heroSurfaceCs.RefHeroSceneShowSurface(EPetSurfaceEnum.HERO_DETAIL_SURFACE);
                break;
            case EPetSurfaceEnum.NONE:
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                GlobalRef.LoadSceneLevel("Main");
                break;
            default:
                Debug.Log("UnKnow DevourReturnState");
                break;
        }
    }


    /// <summary>
    /// Clears the shared state and loads the Main scene, whatever the return surface.
    /// </summary>
    void OnDevourHomeClick()
    {
        m_names.Clear();
        m_currentLevels.Clear();
        m_currentLvEqualMaxLvName.Clear();
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }


    void OnDevourIconPress()
    {
        // A press on the icons shows their delete buttons; OnDevourBack1Click hides them.
        m_devourIconPressTime = true;
        RefDevourIconShow(true);
    }

    /// <summary>
    /// Opens the item picker, telling it to come back to this surface.
    /// </summary>
    void OnDevourAddClick()
    {
        DevourSelectSurface.s_devourSelectReturnState = EPetSurfaceEnum.DEVOUR_SURFACE;

        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.DEVOUR_SELECT_SURFACE;
        m_heroSurfaceCs.RefHeroSceneShowSurface(EPetSurfaceEnum.DEVOUR_SELECT_SURFACE);
    }

    /// <summary>
    /// Hides the delete buttons that OnDevourIconPress showed.
    /// </summary>
    void OnDevourBack1Click()
    {
        RefDevourIconShow(false);
    }

    /// <summary>
    /// Fills the target panel for the selected type; any other type leaves the panel alone. The bar
    /// label then shows m_forwardLv.
    /// </summary>
    void RefSoldierDevour()
    {
        if (HeroScene.s_devourSelectType == EItemType.HERO)
        {
            AddHeroDevourMsg();
        }
        else if (HeroScene.s_devourSelectType == EItemType.SKILL)
        {
            AddSkillDevourMsg();
        }
        m_devourExp.FindChild("obj_beforeLevel/lbl_LV").GetComponent<UILabel>().text = m_forwardLv.ToString();
    }

    /// <summary>
    /// Also sets HeroScene.s_totalExp to the experience the fed items give, shown in lbl_exp.
    /// </summary>
    void RefDevourIconShow(bool delShow_)
    {
        // Each slot shows its item's icon and level; delShow_ shows the delete buttons too. The fed
        // items at max level and the fed heroes with unlocked skills decide the prompt of
        // OnDevourStartClick.
        m_currentLvEqualMaxLvName.Clear();
        m_includeSkill = false;
        HeroScene.s_totalExp = 0;
        for (int i = 0; i < m_devourIcons.Length; i++)
        {
            ulong subId = HeroScene.s_checkDevourItemSubId[i];
            ushort maxLv = 0;
            ushort iconName = 0;
            // Empty slots find no config, so maxLv and iconName stay 0 and only the visibility
            // below matters for them.
            HeroConf heroConf = new HeroConf();
            SkillConf skillConf = new SkillConf();
            HeroInfo heroInfo = new HeroInfo();
            if (HeroScene.s_devourSelectType == EItemType.HERO && HeroConfigManager.Instance().getHeroConfById((ushort)subId, out heroConf))
            {
                maxLv = heroConf.maxLevel;
                iconName = heroConf.iconName;
                // A fed hero that is owned and has any general skill above level 0 sets
                // m_includeSkill.
                if (GlobalRef.s_ri.GetHeroInfoById((ushort)subId, ref heroInfo) && Array.Exists(heroInfo.generalSkillsLv, lv => lv > 0))
                {
                    m_includeSkill = true;
                }
            }
            else if (HeroScene.s_devourSelectType == EItemType.SKILL && SkillConfigManager.Instance().getSkillConfById((ushort)subId, out skillConf))
            {
                maxLv = skillConf.maxLevel;
                iconName = skillConf.iconName;
            }
            ushort level = ItemLevel(subId);
            m_devourIcons[i].FindChild("spr_icon").gameObject.SetActive(subId != 0);
            m_devourIcons[i].FindChild("lbl_lv").gameObject.SetActive(subId != 0);
            m_devourIcons[i].FindChild("btn_del").gameObject.SetActive(subId != 0 && delShow_);
            // Every delete button sends its click here, including those of empty slots.
            m_devourIcons[i].FindChild("btn_del").GetComponent<UIButtonMessage>().target = gameObject;
            if (subId != 0)
            {
                m_devourIcons[i].FindChild("spr_icon").GetComponent<UISprite>().spriteName = iconName.ToString();
                m_devourIcons[i].FindChild("lbl_lv").GetComponent<UILabel>().text = level + "/" + maxLv;
                // Example: fed items at levels 3 and 5 give 8 * DEVOUR_EXP in total.
                HeroScene.s_totalExp += level * LocalServer.DEVOUR_EXP;
                // When no config is found, maxLv stays 0, so a filled slot always lands in the
                // max-level list.
                if (level >= maxLv)
                {
                    m_currentLvEqualMaxLvName.Add(subId.ToString());
                }
            }
        }
        // The Newground marker shows only while some experience is queued.
        m_devourExp.FindChild("Newground").gameObject.SetActive(HeroScene.s_totalExp > 0);
        m_devourExp.FindChild("lbl_exp").GetComponent<UILabel>().text = HeroScene.s_totalExp.ToString();
    }

    /// <summary>
    /// Level of the owned hero or skill (by the devour type) with this sub id, 0 for none. Each
    /// fed level gives LocalServer.DEVOUR_EXP experience (LocalServer_DevourItem).
    /// </summary>
    internal static ushort ItemLevel(ulong subId_)
    {
        // Sub ids are cast to ushort for the lookup; when the item is not owned or the type is
        // neither hero nor skill, the level is 0.
        HeroInfo heroInfo = new HeroInfo();
        SkillInfo skillInfo = new SkillInfo();
        if (HeroScene.s_devourSelectType == EItemType.HERO && GlobalRef.s_ri.GetHeroInfoById((ushort)subId_, ref heroInfo))
        {
            return heroInfo.level;
        }
        if (HeroScene.s_devourSelectType == EItemType.SKILL && GlobalRef.s_ri.GetSkillInfoById((ushort)subId_, ref skillInfo))
        {
            return skillInfo.level;
        }
        return 0;
    }

    /// <summary>
    /// Recomputes the cost label, the owned gold label and the start button state; with no filled
    /// slots the button is always off.
    /// </summary>
    void RefDevourCostGold()
    {
        int bAtlastOne = 0;
        // The cost is the used slots times the fed item's devour cost; the start is refused whenever
        // gold is below it.
        uint fNeedCostGold = 0;
        for (int i = 0; i < HeroScene.s_checkDevourItemSubId.Length; i++)
        {
            ulong lngHeroSubId = HeroScene.s_checkDevourItemSubId[i];
            if (lngHeroSubId != 0)
            {
                bAtlastOne++;
            }
        }
        // Example: 3 filled slots at a per-item coin cost of 200 give 600.
        fNeedCostGold = (uint)bAtlastOne * GlobalRef.s_ri.GetDevourCost(HeroScene.s_devourItemSubId, HeroScene.s_devourSelectType, (int)ECurrenceType.CURRENCE_COIN);

        if (m_devourCostLab != null)
        {
            // Not enough gold shows the cost in red (NGUI colour markup); a target at max level
            // shows 0 and locks the slots.
            if (GlobalRef.s_ri.m_myBase.gold < fNeedCostGold || m_arriveMaxLv)
            {
                if (!m_arriveMaxLv)
                {
                    m_devourCostLab.GetComponent<UILabel>().text = "[FF0000]" + fNeedCostGold.ToString() + "[-]";
                }
                else
                {
                    m_devourCostLab.GetComponent<UILabel>().text = "0";
                    SetAddDisable();
                }
                m_devourStartBut.GetComponent<UIImageButton>().isEnabled = false;
            }
            else
            {
                m_devourStartBut.GetComponent<UIImageButton>().isEnabled = true;
                // Stops the scale tween on the cost label when the cost can be paid.
                m_devourCostLab.GetComponent<TweenScale>().enabled = false;
                m_devourCostLab.GetComponent<UILabel>().text = fNeedCostGold.ToString();
            }
        }
        if (m_devourTotalMoneyLab != null)
        {
            m_devourTotalMoneyLab.GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.gold.ToString();
        }

        if (bAtlastOne == 0)
        {
            // Checked last so that an affordable cost cannot enable the button with nothing to
            // feed.
            m_devourStartBut.GetComponent<UIImageButton>().isEnabled = false;
        }
        Debug.Log("isEnabled: " + m_devourStartBut.GetComponent<UIImageButton>().isEnabled);

        // Refreshes the button image to match the isEnabled set above.
        m_devourStartBut.GetComponent<UIImageButton>().UpdateImage();

    }

    /// <summary>
    /// Fills the target panel for a skill. m_forwardLv and m_arriveMaxLv change only when its
    /// config is found, but the skill panel is switched on in any case.
    /// </summary>
    void AddSkillDevourMsg()
    {
        SkillConf skillConf = new SkillConf();
        if (SkillConfigManager.Instance().getSkillConfById(HeroScene.s_devourItemSubId, out skillConf))
        {
            m_forwardLv = ItemLevel(HeroScene.s_devourItemSubId);
            m_arriveMaxLv = m_forwardLv >= skillConf.maxLevel;
            m_devourSoldierSpr.FindChild("spr_Avatar").GetComponent<UISprite>().spriteName = skillConf.iconName.ToString();
            // The description's "%s" is replaced with the skill's attack at its current level.
            m_devourForwardInfo.FindChild("obj_skill/lbl_des").GetComponent<UILabel>().text = skillConf.skillDesc.Replace("%s", GlobalRef.s_ri.GetSkillCurrentAttack(skillConf.id, m_forwardLv).ToString());
            m_devourForwardInfo.FindChild("obj_skill/lbl_lv").GetComponent<UILabel>().text = m_forwardLv + "/" + skillConf.maxLevel;
        }
        m_devourForwardInfo.FindChild("obj_char").gameObject.SetActive(false);
        m_devourForwardInfo.FindChild("obj_skill").gameObject.SetActive(true);
    }

    /// <summary>
    /// Same as AddSkillDevourMsg for a hero: sets the level before the feed and the max-level flag,
    /// then shows the hero panel.
    /// </summary>
    void AddHeroDevourMsg()
    {
        HeroConf heroConf = new HeroConf();
        if (HeroConfigManager.Instance().getHeroConfById(HeroScene.s_devourItemSubId, out heroConf))
        {
            m_forwardLv = ItemLevel(HeroScene.s_devourItemSubId);
            m_arriveMaxLv = m_forwardLv >= heroConf.maxLevel;
            m_devourSoldierSpr.FindChild("spr_Avatar").GetComponent<UISprite>().spriteName = heroConf.iconName.ToString();
            m_devourForwardInfo.FindChild("obj_char/lbl_lv").GetComponent<UILabel>().text = m_forwardLv + "/" + heroConf.maxLevel;
        }
        m_devourForwardInfo.FindChild("obj_char").gameObject.SetActive(true);
        m_devourForwardInfo.FindChild("obj_skill").gameObject.SetActive(false);
    }

    // The hero's level after the feed: its info and the level on the experience bar.
    void ShowDevoursNewMsg()
    {
        // Reads the hero's level from its owned info again, so m_forwardLv becomes the new level;
        // copying the experience makes the next feed start its bar from here.
        AddHeroDevourMsg();
        m_forwardExp = m_backwardExp;
        m_devourExp.FindChild("obj_beforeLevel/lbl_LV").GetComponent<UILabel>().text = m_backwardLv.ToString();
    }

    /// <summary>
    /// Result types 1, 2 and 3 pick the effect prefab and sound; any other value plays nothing. The
    /// effect is set at local z -30 and removed after 1.5 s.
    /// </summary>
    void PlaySuccessAudio()
    {
        if (ParseSkill.s_devourResultType == 1)
        {
            GameObject success = Instantiate(m_successPre, Vector3.zero, Quaternion.identity) as GameObject;
            success.transform.parent = m_currentSurface.transform;
            success.transform.localScale = Vector3.one;
            success.transform.localPosition = new Vector3(0, 0, -30);
            Destroy(success, 1.5f);
            if (m_successAC != null)
            {
                NGUITools.PlaySound(m_successAC);
                Debug.Log(m_successAC.name);
            }          
        }
        else if (ParseSkill.s_devourResultType == 2)
        {
            GameObject success = Instantiate(m_bigSuccessPre, Vector3.zero, Quaternion.identity) as GameObject;
            success.transform.parent = m_currentSurface.transform;
            success.transform.localScale = Vector3.one;
            success.transform.localPosition = new Vector3(0, 0, -30);
            Destroy(success, 1.5f);
            if (m_bigSuccessAC != null)
            {
                NGUITools.PlaySound(m_bigSuccessAC);
                Debug.Log(m_bigSuccessAC.name);
            }
        }
        else if (ParseSkill.s_devourResultType == 3)
        {
            GameObject success = Instantiate(m_verySuccessPre, Vector3.zero, Quaternion.identity) as GameObject;
            success.transform.parent = m_currentSurface.transform;
            success.transform.localScale = Vector3.one;
            success.transform.localPosition = new Vector3(0, 0, -30);
            Destroy(success, 1.5f);
            if (m_verySuccessAC != null)
            {
                NGUITools.PlaySound(m_verySuccessAC);
                Debug.Log(m_verySuccessAC.name);
            }
        }
    }

    /// <summary>
    /// Only a skill target whose level equals its max level locks the slots; a hero target never
    /// does.
    /// </summary>
    void SetAddDisable()
    {
        bool bEqualMaxLevel = false;
        switch (HeroScene.s_devourSelectType)
        {
            case EItemType.HERO:
                break;
            case EItemType.SKILL:
                SkillConf skillTempInfo = new SkillConf();
                if (SkillConfigManager.Instance().getSkillConfById(HeroScene.s_devourItemSubId,out skillTempInfo) && m_forwardLv == skillTempInfo.maxLevel)
                {
                    bEqualMaxLevel = true;
                }
                break;
            default:
                Debug.Log("The EitemTyp Error");
                break;
        }

        if (bEqualMaxLevel)
        {
            // All six slot buttons are disabled and their colliders made non-trigger, then their
            // images are refreshed.
            for (int i = 0; i < 6; i++)
            {
                m_devourIcons[i].GetComponent<UIImageButton>().isEnabled = false;
                m_devourIcons[i].GetComponent<BoxCollider>().isTrigger = false;
                m_devourIcons[i].GetComponent<UIImageButton>().UpdateImage();

            }

        }
    }


    // SURE in prompt.
    void OnClickSure()
    {
        // Prompt confirmed: clears the shared state like a direct start, sends the request and
        // hides the prompt.
        m_names.Clear();
        m_currentLevels.Clear();
        m_currentLvEqualMaxLvName.Clear();

        SendDevourMessage();

        m_objPrompt.SetActive(false);
    }

    // CANCEL in prompt.
    void OnClickCancel()
    {
        // Only hides the prompt; the slots and the cost stay as they are.
        if (m_objPrompt != null)
        {
            m_objPrompt.SetActive(false);
        }
    }
}
