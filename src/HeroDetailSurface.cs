/*
 * Drives the hero detail screen: it fills in the hero's name, icon, levels and description, builds
 * one row per configured skill in a locked or unlocked state, and runs the level-up panels for the
 * hero and for a single skill. Buttons reach the handlers here through NGUI UIButtonMessage
 * components whose target is set to this GameObject. Requests go out through LocalServer, and
 * their results come back as static flags on ParseHero and ParseSkill, which Update polls and
 * clears each frame. A success starts PlayTheAnimation, which rotates three preview cards and two
 * arrows between marker positions cached when the panel was built, while ChangeCharDiamondVal or
 * ChangeSkillDiamondVal rearranges the coin and diamond buttons. Init must run first, because
 * every other method finds its widgets under m_currentSurface, and the hero shown is the one in
 * GlobalRef.s_ri.m_goToDetailHeroId.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Sits on the same GameObject as HeroScene, which Init fetches with GetComponent. The screen's own
/// buttons and the panels this class instantiates all send their UIButtonMessage calls to that
/// GameObject, so the handler names below must match the functionName set on each button.
/// </summary>
public class HeroDetailSurface : MonoBehaviour
{
    /// <summary>
    /// Root of the detail screen, taken from HeroScene in Init. Every FindChild path in the class
    /// is relative to it, and both level-up panels are parented under it, so it has to be set
    /// before RefHeroDetail, DevoursHero or DevoursSkill runs.
    /// </summary>
    private GameObject m_currentSurface = null;
    /// <summary>
    /// Copied from GlobalRef.s_ri.m_goToDetailHeroId each time RefHeroDetail runs. OnDevourButton
    /// and OnEvolutionButton do nothing while it is 0, so a screen opened without a hero id cannot
    /// navigate onward.
    /// </summary>
    public static  ushort s_currentHeroId           = 0;
    
    private HeroScene m_heroSceneCs = null;
    private Transform m_devour      = null;
    
    private Transform m_evolution   = null;
    
    private UIAtlas   m_currentSceneAtlas;
    /// <summary>
    /// True while the player owns the shown hero. RefHeroDetail and ShowSkillInfo set it to false
    /// when GetHeroInfoById fails; while false, the devour and unlock buttons are routed to
    /// HeroIsUnlockAllClick and no unlock hint is lit.
    /// </summary>
    private bool      m_haveBeenUnlock = true;

    /// <summary>
    /// m_skillItemPre is the template for each skill row in the grid; m_DevourSurfacePre is the one
    /// panel template that both DevoursHero and DevoursSkill instantiate, each showing a different
    /// half of it.
    /// </summary>
    public GameObject m_skillItemPre;
    public GameObject m_DevourSurfacePre;
    /// <summary>
    /// Rows built by ShowSkillInfo. RefHeroDetail rebuilds the rows only while this list is empty,
    /// so Init clears it to force a rebuild, and refreshes after a level-up leave the existing rows
    /// in place.
    /// </summary>
    public List<GameObject> m_allSkills = new List<GameObject>();
    
    /// <summary>
    /// Sound played at the start of PlayTheAnimation; if it is left unassigned the animation runs
    /// silently.
    /// </summary>
    public AudioClip m_devoursSuccessAC;
    
    /// <summary>
    /// m_objErrorMsg is the screen's shared prompt for unlock shortages and for the confirm step of
    /// an unlock, filled by UnLockSkill; m_goUnlockMsg is the prompt shown by HeroIsUnlockAllClick
    /// when the hero is not owned.
    /// </summary>
    private GameObject m_objErrorMsg;
    private GameObject m_goUnlockMsg;
    /// <summary>
    /// Set by whichever screen opened this one. OnHeroDetailBack reads it to choose where to go and
    /// then resets it to NONE, so a stale value cannot send a later back press to the wrong place.
    /// </summary>
    public static EPetSurfaceEnum s_heroDetailReturnState;
    /// <summary>
    /// Zero-based skill slot written by OnGeneralSkillIcon just before the skill select surface is
    /// shown; an icon named skill1 gives 0.
    /// </summary>
    public static byte s_SkillSelectIndex = 0; 

    /// <summary>
    /// Both are stored by UnLockSkill when it reads the clicked row, so that ShowJustUnlockSkill
    /// can restyle that same row when Update later sees the unlock result.
    /// </summary>
    private ushort     justUnlockSkillId;
    private GameObject justUnlockObj;
    
    /// <summary>
    /// The three hero preview cards and the two arrows of the hero panel. PlayTheAnimation swaps
    /// their roles on each success, so after a few level-ups any card may be on the left, on the
    /// right or parked at the right2 start position; the _Skill fields play the same part on the
    /// skill panel, with m_skillRight2Obj as its third card.
    /// </summary>
    private GameObject objLeftMove;
    private GameObject objleftMove_Skill;
    private GameObject objRightMove;
    private GameObject objRightMove_Skill;
    private GameObject objRight2Move;
    private GameObject objRight2Move_Skill;
    private GameObject m_objArrow;
    private GameObject m_objArrow2;
    
    /// <summary>
    /// The live hero and skill panels. DevoursHero and DevoursSkill destroy any earlier instance
    /// and create a new one, CloseTheSurface only hides them, and the continue handlers destroy
    /// them outright.
    /// </summary>
    private GameObject devoursHero;
    private GameObject devoursSkill;
    /// <summary>
    /// Set true by Update when a hero or skill level-up succeeds and false when one fails or the
    /// panel closes. CloseTheSurface reads it to decide whether the skill row under the panel needs
    /// UpdateSkillInfo.
    /// </summary>
    private bool       m_devoursWhetherSuccess;
    /// <summary>
    /// Skill id parsed from the clicked row's name in DevoursSkill, and that row itself.
    /// PlayTheAnimation, NextSkillInfo, UpdateSkillInfo and OnSkillContinueClick all work on this
    /// pair, so they describe the last skill panel opened.
    /// </summary>
    private ushort     m_currentDevoursSkillId;
    private GameObject m_currentDevoursSkillObj;
    private GameObject m_charContinueObj;
    private GameObject m_skillContinueObj;
    private GameObject m_heroRestrict;
    
    /// <summary>
    /// Local positions read from empty marker children of the hero panel prefab when a hero panel
    /// is set up. PlayTheAnimation and ChangeCharDiamondVal tween cards, arrows and buttons to
    /// these values, so the animation layout is changed by moving the markers in the prefab, not by
    /// editing code.
    /// </summary>
    private Vector3 m_objLeftFistPositon;
    private Vector3 m_objCharLeftOutPostiont;
    private Vector3 m_objArrowCenterPositon;
    private Vector3 m_objArrowOutPostion;
    private Vector3 m_objRightFirstPositon;
    private Vector3 m_objRight2FirstPositon;
    private Vector3 m_objArrow2FirstPostion;
    private Vector3 m_fullLvCenterPosition;
    private Vector3 m_heroCenterPosition;
    private Vector3 m_heroDiamondCenterPosition;
    private Vector3 m_heroDiamondFirstPositon;
    private Vector3 m_heroCoinCenterPositon;
    private Vector3 m_heroCoinFirstPosition;
    
    /// <summary>
    /// Skill panel counterparts of the hero markers, read in DevoursSkill. The left card has its
    /// own three positions (m_skillLeftSelf...), used whenever the original left card is moved to
    /// the center, left or right slot.
    /// </summary>
    private Vector3 m_objSkillLeftPosition;
    private Vector3 m_objSkillRightPosition;
    private Vector3 m_objSkillCenterPosition;
    private Vector3 m_objSkillFullLvCenterPositon;
    private Vector3 m_objSkillCoinCenterPosition;
    private Vector3 m_objSkillCoinFirstPosition;
    private Vector3 m_objSkillDiamondCenterPosition;
    private Vector3 m_objSkillDiamondFirstPosition;
    private Vector3 m_objSkillOutPotion;
    private Vector3 m_objSkillRight2FirstPosition;
    private Vector3 m_skillArrowFirstPosition;
    private Vector3 m_skillArrow2FirstPosition;
    private Vector3 m_skillLeftSelfPosition;
    private Vector3 m_skillLeftSelfRightPosition;
    private Vector3 m_skillLeftSelfCcenterPositon;
    
    /// <summary>
    /// Parts of the skill panel cached in DevoursSkill so that PlayTheAnimation and
    /// ChangeSkillDiamondVal can move and toggle them without searching again.
    /// </summary>
    private GameObject m_skillFullLvObj;
    private GameObject m_skillCoinObj;
    private GameObject m_skillDiamondObj;
    private GameObject m_skillArrowObj;
    private GameObject m_skillArrow2Obj;
    private GameObject m_skillRight2Obj;
    private GameObject m_skillRestrict;
    
    /// <summary>
    /// The unlock type being handled, or the currency that ran short in CoinDevours and
    /// DiamondDevours. OnDevoursSure switches on it: stamina, level and stage prompts just close,
    /// while coin and diamond open the shop on different tabs.
    /// </summary>
    private ushort     m_currentUnLockType;
    private GameObject m_devoursGoShop;
    private GameObject m_skillDevorsGoShop;
    private GameObject m_objDevoursFailed;
    /// <summary>
    /// Hero panel parts cached when the panel is set up: the full-level label that slides in at max
    /// level, and the coin and diamond button groups whose colliders are toggled around each
    /// request.
    /// </summary>
    private GameObject m_fullLvObj;
    private GameObject m_charCoinObj;
    private GameObject m_charDiamondObj;
    
    /// <summary>
    /// Success effect prefab and its parent, both looked up in Start; PlayTheAnimation skips the
    /// effect when either is null.
    /// </summary>
    private GameObject m_EffStrenSuccess;
    private Transform  m_EffParent;
    
    /// <summary>
    /// Success counters for the hero and skill panels, used modulo 6 to pick card roles and modulo
    /// 3 to pick the card to refill. The hero count is reset when a hero panel is set up; the skill
    /// count is reset by CloseTheSurface and OnSkillContinueClick.
    /// </summary>
    private int   m_devoursCount;
    private int   m_devoursCount_Skill;
    /// <summary>
    /// Which currency buttons were visible before the latest success. ChangeCharDiamondVal and
    /// ChangeSkillDiamondVal compare them with the costs at the new level to choose which button
    /// slides where, then store the new state.
    /// </summary>
    private bool  m_beforeCharHaveCoin;
    private bool  m_beforeCharHaveDiamond;
    private bool  m_beforSkillHaveCoin;
    private bool  m_beforeSkillHaveDiamond;
    /// <summary>
    /// Click guard. DevoursHero, DevoursSkill and UnLockSkill set it and ignore further clicks
    /// while it is set; Update clears it on an unlock result, and OnDevoursCancel, OnDevoursSure,
    /// CloseTheSurface and OnSkillContinueClick clear it too.
    /// </summary>
    private bool  m_haveDevoursBtnPress;
    /// <summary>
    /// Original x of the prompt's sure button. When a shortage prompt centers that button at x 0,
    /// the old x is saved here first; the next successful unlock check moves it back. Example:
    /// button at x 120 is saved as 120 and moved to 0, then later restored to 120.
    /// </summary>
    private float centerPosX;

    /// <summary>
    /// Must be called once HeroScene has its detail surface. It caches the screen, points every
    /// fixed button's message target at this GameObject, and then draws the hero; a missing child
    /// path throws a NullReferenceException here.
    /// </summary>
    public void Init()
    {
        if( this.gameObject != null)
        {
            m_heroSceneCs = this.gameObject.GetComponent<HeroScene>();
        }
        if(m_heroSceneCs != null)
        {
            // HeroScene owns the surface object; this class only looks up children under it, and
            // every lookup below is skipped if it is null.
            m_currentSurface = m_heroSceneCs.GetHeroDetailSurface();
            if(m_currentSurface != null)
            {
                // The devour and evolution buttons are aimed here so their clicks reach
                // OnDevourButton and OnEvolutionButton, unless RefHeroDetail later reroutes the
                // devour button for a hero the player does not own.
                m_devour = m_currentSurface.transform.FindChild("obj_hero/btn_devour");
                m_devour.GetComponent<UIButtonMessage>().target = this.gameObject;
                m_evolution = m_currentSurface.transform.FindChild("obj_hero/btn_evolution");
                m_evolution.GetComponent<UIButtonMessage>().target = this.gameObject;
                // Both prompt panels carry a sure and a cancel button whose messages must reach
                // this object; the method each one calls comes from its functionName in the
                // prefab.
                m_objErrorMsg = m_currentSurface.transform.FindChild("obj_goShop").gameObject;
                m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_objErrorMsg.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_goUnlockMsg = m_currentSurface.transform.FindChild("obj_goUnlock").gameObject;
                m_goUnlockMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_goUnlockMsg.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;
                
                // The two tab buttons also send to this object, which lets the newbie guide steps
                // in OnTabelClick advance when a tab is pressed.
                m_currentSurface.transform.FindChild("UITables/Tab_HeroUpgrade").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_currentSurface.transform.FindChild("UITables/Tab_SkillUpgrade").GetComponent<UIButtonMessage>().target = this.gameObject;
            }
        }
        // Clearing the rows first is what makes RefHeroDetail call ShowSkillInfo; without it a
        // second Init would keep the rows of the previously shown hero.
        m_allSkills.Clear();
        RefHeroDetail();
    }
    
    /// <summary>
    /// Loads the success effect from Resources and finds the EffectPanel object. The scene must
    /// contain an active object with that name, since Find returns null otherwise and reading its
    /// transform throws.
    /// </summary>
    void Start()
    {
        m_EffStrenSuccess = Resources.Load("Particle/UIPrefab/strengthen_txtstar") as GameObject;
        m_EffParent = GameObject.Find("EffectPanel").transform;
    }
    
    /// <summary>
    /// Polls static result flags that the network parsers set. Each block clears its own flags
    /// before acting, so a result is handled once, in the frame after it arrives.
    /// </summary>
    void Update()
    {
        // An unlock needs both flags set before it is treated as done; either one alone waits for
        // a later frame.
        if(ParseSkill.s_UnlockSkillResult && ParseSkill.s_AddLockSkillResult)
        { 
            // Releasing the click guard here is what lets the player press another unlock or
            // devour button after the server answers.
            ParseSkill.s_UnlockSkillResult = false;
            ParseSkill.s_AddLockSkillResult = false;
            m_haveDevoursBtnPress = false;                  
            //成功解锁后修改显示
            if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SEVEN &&
                GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE)
            {
                // Keeps the small step at SEVEN and restarts the guide, so it resumes at the point
                // that follows unlocking a skill.
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SEVEN;
                GameObject.Find ("MainLogic").GetComponent<NewbieGuide> ().StartNewbieGuide ();
            }
            // Restyles only the row remembered by UnLockSkill; the other rows are not rebuilt.
            ShowJustUnlockSkill();
        }
        
        //如果有吞噬的事情被处理了
        if(ParseHero.s_DevourResult && ParseHero.s_updateDervourInfo)
        {
            // Advances the guide from step four to five of stage three and, unlike the other guide
            // changes in this class, saves it with UpdateNewbieGuideStep before restarting the
            // guide.
            if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
                GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE && 
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR) {   
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
                GlobalRef.s_ri.UpdateNewbieGuideStep();
                GameObject.Find ("MainLogic").GetComponent<NewbieGuide> ().StartNewbieGuide ();
            }
            ParseHero.s_DevourResult = false;
            ParseHero.s_updateDervourInfo = false;
            // StartCoroutine runs PlayTheAnimation up to its first yield at once, so the cards,
            // NextHeroInfo and the button layout are updated before RefHeroDetail redraws the
            // hero's labels just after.
            StartCoroutine(PlayTheAnimation(0));  
            
            //更新选中英雄集合
            RefHeroDetail();
            m_devoursWhetherSuccess = true;
        }
        
        // A failed hero level-up only shows the failure panel; the buttons stay disabled until
        // OnDevoursFailedSure turns them back on.
        if(ParseHero.s_whetherGroupUpFailed == true)
        {
            ParseHero.s_whetherGroupUpFailed = false;
            m_devoursWhetherSuccess = false;
            if(m_objDevoursFailed != null)
            {
                m_objDevoursFailed.SetActive(true);
            }
        }
        
        // Skill level-up result, handled like the hero one but with animation type 1 and without
        // refreshing the whole screen; the skill row itself is refreshed by UpdateSkillInfo when
        // the panel closes or continues.
        if(ParseSkill.s_skillDevoursResult == true && ParseSkill.s_updateSkillInfo)
        {
            m_devoursWhetherSuccess = true;
            //播放一段动画
            if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
               GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE && 
               GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.EIGHT)
            {
                // Moves the guide from step eight to nine of stage three after the first skill
                // level-up.
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.NINE;
                GameObject.Find ("MainLogic").GetComponent<NewbieGuide> ().StartNewbieGuide ();
            }
            ParseSkill.s_skillDevoursResult = false;
            ParseSkill.s_updateSkillInfo = false;             
            StartCoroutine(PlayTheAnimation(1)); 
        }
        
        // Shares the hero's failure panel field, which at this point refers to whichever panel set
        // it last.
        if(ParseSkill.s_skillLvGrowFailed == true)
        {
            ParseSkill.s_skillLvGrowFailed = false;
            m_devoursWhetherSuccess = false;
            if(m_objDevoursFailed != null)
            {
                m_objDevoursFailed.SetActive(true);
            }
        }
    }//@Update()
    
    public void RefHeroDetail1()
    {
    }//@RefHeroDetail1()
    
    /// <summary>
    /// 点击某个技能的时候触发详细技能的界面弹出
    /// </summary>
    void OnGeneralSkillIcon(GameObject obj_)
    {
        // The icon's own name carries its slot. Example: skill3 becomes 3, giving index 2; skill0
        // parses but is ignored, and a name that is not a byte after removing skill, such as
        // skillX or skill300, returns early.
        string tempName = obj_.transform.name;
        tempName = tempName.Replace("skill",string.Empty);
           
        byte tempSkillNumId = 0;
        bool isSuccess = byte.TryParse(tempName, out tempSkillNumId);
        if(!isSuccess)
        {
            return;
        }
        
        if(tempSkillNumId > 0)
        {
            // Stored zero-based before switching surfaces, so the skill select surface sees the
            // slot as soon as it is shown.
            s_SkillSelectIndex = (byte)(tempSkillNumId-1);
            
            // The return state is set before switching so that leaving the skill select surface
            // comes back to this screen.
            SkillSelectSurface.s_SkillSelectReturnState = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
            HeroScene.s_currentSurfaceType              = EPetSurfaceEnum.SKILL_SELECT_SURFACE;
                         
            m_heroSceneCs.RefHeroSceneShowSurface(EPetSurfaceEnum.SKILL_SELECT_SURFACE);
        }
    }//@OnGeneralSkillIcon()
    
    void OnDevourButton()
    {
        // Only when a hero is set: clears the earlier devour selection, names this hero as the
        // item to devour into, and hands over to the devour surface with this screen as its return
        // target.
        if(s_currentHeroId != 0)
        {
            // Every selected-material slot is reset to 0 so no choice from an earlier visit
            // carries over.
            for(int i=0,iLen=HeroScene.s_checkDevourItemSubId.Length;i<iLen;i++)
            {//置空吞噬选中的英雄的编号
               HeroScene.s_checkDevourItemSubId[i] = 0;
            }
            
            HeroScene.s_devourItemSubId     = s_currentHeroId;
            HeroScene.s_devourSelectType    = EItemType.HERO;
            HeroScene.s_currentSurfaceType  = EPetSurfaceEnum.DEVOUR_SURFACE;
            
            DevourSurface.s_DevourReturnSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE; 
            
            m_heroSceneCs.RefHeroSceneShowSurface(EPetSurfaceEnum.DEVOUR_SURFACE);
        }
    }//@OnDevourButton()
    
    void OnEvolutionButton()
    {
        // Passes this hero as the evolution subject through HeroScene's static fields, then
        // switches surface.
        if(s_currentHeroId != 0)
        {
            HeroScene.s_evolutionSelectType = EItemType.HERO;
            HeroScene.s_evolutionSelectId   = s_currentHeroId;
            HeroScene.s_currentSurfaceType  = EPetSurfaceEnum.EVOLUTION_SURFACE;
            
            m_heroSceneCs.RefHeroSceneShowSurface(EPetSurfaceEnum.EVOLUTION_SURFACE);
        }
    }//@OnEvolutionButton()
    
    void OnHeroDetailBack()
    {
        // Returning from this screen during guide step five of stage three moves the guide to step
        // six; the guide itself is not restarted here.
        if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
           GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE && 
           GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FIVE) {
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
        }
        
        // Main and Instance are full scene loads behind the wait overlay; the hero list is only a
        // surface switch inside HeroScene. Each path resets the return state to NONE.
        if(s_heroDetailReturnState == EPetSurfaceEnum.MAIN_SCENE)
        {
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT,true);
            
            s_heroDetailReturnState = EPetSurfaceEnum.NONE;
            GlobalRef.LoadSceneLevel("Main");
        }
        else if(s_heroDetailReturnState == EPetSurfaceEnum.HERO_LIST_SURFACE)
        {
            s_heroDetailReturnState = EPetSurfaceEnum.NONE;
            HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_LIST_SURFACE;
            m_heroSceneCs.RefHeroSceneShowSurface(EPetSurfaceEnum.HERO_LIST_SURFACE);
        }
        else if(s_heroDetailReturnState == EPetSurfaceEnum.INSTANCE_SETTING)
        {
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT,true);
            
            s_heroDetailReturnState = EPetSurfaceEnum.NONE;
            GlobalRef.LoadSceneLevel("Instance");
        }
        else
        {
            // Any other return state, NONE included, only logs and stays on this screen.
            Debug.Log("HeroDetailSurface Return Sureface UnKnow");
        }
    }//@OnHeroDetailBack()
   
    /// <summary>
    /// Always loads the Main scene, whatever the return state, and clears that state.
    /// </summary>
    void Onback()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT,true);
        s_heroDetailReturnState = EPetSurfaceEnum.NONE;
        GlobalRef.LoadSceneLevel("Main");
    }//@Onback()
    
    /// <summary>
    /// Redraws the hero part of the screen from the hero's config and, when owned, its HeroInfo.
    /// Owned heroes show their own level; others show the config's initial level, lose the upgrade
    /// tab and have the devour button routed to HeroIsUnlockAllClick. Skill rows are built only
    /// when none exist.
    /// </summary>
    public void RefHeroDetail()
    {
        s_currentHeroId = GlobalRef.s_ri.m_goToDetailHeroId;

        HeroConf tHeroConf = new HeroConf();
        HeroInfo myCardInfo = new HeroInfo();

        // A failed lookup means the hero is not owned; myCardInfo then stays a default instance
        // and only config values are shown.
        if (!GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref myCardInfo))
        {
            m_haveBeenUnlock = false;
        }
        // Without a config entry nothing on the screen changes, not even the skill rows.
        if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_goToDetailHeroId, out tHeroConf))
        {
            UILocalize lbl_name = m_currentSurface.transform.FindChild("obj_hero/lbl_name").GetComponent<UILocalize>();
            if (lbl_name != null)
            {
                // The localize key is the hero id turned into a name key by GetHeroName through
                // its ref parameter; Localize then pulls the text for that key.
                string key = tHeroConf.id.ToString();
                HeroConfigManager.Instance().GetHeroName(ref key);
                lbl_name.key = key;
                lbl_name.Localize();
            }
            
            UIAtlas atlas = null;
            // Uses the large atlas for the portrait. If no atlas is found the sprite keeps its
            // current atlas and only the sprite name changes.
            GlobalRef.s_gr.GetBigAtlas(tHeroConf.iconName, EItemType.HERO, out atlas);
            if(atlas != null)
            {
                    m_currentSurface.transform.FindChild("obj_hero/spr_heroIcon").GetComponent<UISprite>().atlas = atlas;
            }
            m_currentSurface.transform.FindChild("obj_hero/spr_heroIcon").GetComponent<UISprite>().spriteName = tHeroConf.iconName.ToString();
            
            // Owned heroes show their current level; others show the level they would start at.
            if(m_haveBeenUnlock)
            {
                m_currentSurface.transform.FindChild("obj_hero/lbl_lv").GetComponent<UILabel>().text = myCardInfo.level.ToString();
            }
            else
            {
                m_currentSurface.transform.FindChild("obj_hero/lbl_lv").GetComponent<UILabel>().text = tHeroConf.initLevel.ToString();
            }
            
            m_currentSurface.transform.FindChild("obj_hero/lbl_maxLv").GetComponent<UILabel>().text = tHeroConf.maxLevel.ToString();
        
            UILocalize lbl_description = m_currentSurface.transform.FindChild("obj_hero/lbl_describe").GetComponent<UILocalize>();
            if (lbl_name != null)
            {
                string key = tHeroConf.id.ToString();
                HeroConfigManager.Instance().GetHeroDesc(ref key);
                lbl_description.key = key;
                lbl_description.Localize();
            }
            
            if(m_haveBeenUnlock)
            {
                // At max level the devour button is disabled and its image refreshed, so no
                // further level-up can be opened from here.
                if(myCardInfo.level == tHeroConf.maxLevel)
                {
                    m_currentSurface.transform.FindChild("obj_hero/btn_devour").GetComponent<UIImageButton>().isEnabled = false;
                    m_currentSurface.transform.FindChild("obj_hero/btn_devour").GetComponent<UIImageButton>().UpdateImage();
                }//if
                else
                {
                    m_currentSurface.transform.FindChild("obj_hero/btn_devour").GetComponent<UIButtonMessage>().target = this.gameObject;
                }//else
            }
            else
            {
                // Renaming the message rather than disabling the button keeps it clickable, so the
                // player sees the go-unlock prompt instead of the devour surface.
                m_currentSurface.transform.FindChild("obj_hero/btn_devour").GetComponent<UIButtonMessage>().functionName = "HeroIsUnlockAllClick";
                m_currentSurface.transform.FindChild("UITables/Tab_HeroUpgrade").gameObject.SetActive(false);
            }
            
            // Rows are only built on the first draw after Init; later calls from Update keep the
            // existing rows.
            if(m_allSkills.Count == 0)
            {
                ShowSkillInfo();
            }
        }//if
    }//RefHeroDetail()   
    
    /// <summary>
    /// Destroys any existing rows and creates one per skill slot in the hero config, filled as
    /// unlocked or locked, then lays the grid out again.
    /// </summary>
    public void ShowSkillInfo()
    {
        // DestroyImmediate removes the old rows in this frame, so the grid does not still contain
        // them when it is repositioned below.
        for(int i = 0; i < m_allSkills.Count;++i)
        {
            DestroyImmediate(m_allSkills[i].gameObject);
        }
        m_allSkills.Clear();
        HeroConf tHeroConf = new HeroConf();
        HeroInfo myCardInfo = new HeroInfo();
        
        if (!GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref myCardInfo))
        {
            m_haveBeenUnlock = false;
        }
        if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_goToDetailHeroId, out tHeroConf))
        {         
            // The slot index i also indexes generalSkillsLv, so the config's skill list and the
            // hero's skill levels must line up slot by slot.
            for(int i = 0; i < tHeroConf.allSkillId.Length;++i)
            {
                if(tHeroConf.allSkillId[i] != 0)
                {
                    // Only ids above 20000 get a row; zero and smaller ids are skipped, and the
                    // grid simply shows fewer rows.
                    if(tHeroConf.allSkillId[i] > 20000)
                    {
                        GameObject temp_ = Instantiate(m_skillItemPre, Vector3.zero,Quaternion.identity) as GameObject;
                        // Parenting keeps the world transform, so the local z and scale are reset
                        // after it to place the row flat on the grid at its designed size.
                        temp_.transform.parent = m_currentSurface.transform.FindChild("obj_skill/obj_gridPanel/obj_grid");
                        temp_.transform.localPosition = new Vector3(temp_.transform.localPosition.x,
                                                                    temp_.transform.localPosition.y,
                                                                    0);
                        temp_.transform.localScale = new Vector3(1,1,1);
                        // The row is named after its skill id; UnLockSkill and DevoursSkill parse
                        // this name back into the id, so renaming rows breaks both.
                        temp_.name = tHeroConf.allSkillId[i].ToString();
                               
                        SkillConf tExSkillConf = new SkillConf();
                        
                        if(SkillConfigManager.Instance().getSkillConfById(tHeroConf.allSkillId[i], out tExSkillConf))
                        {
                            if(m_haveBeenUnlock)
                            {
                                // A level above 0 means the slot is unlocked. A locked slot is
                                // shown at level 1, since its stored level is 0 and 0 + 1 is
                                // passed.
                                if(myCardInfo.generalSkillsLv[i] > 0)
                                {
                                    ShowUnlockSkill(tHeroConf, myCardInfo, temp_,tHeroConf.allSkillId[i],myCardInfo.generalSkillsLv[i]);
                                }//if
                                else
                                {
                                    ShowLockSkill(tHeroConf, myCardInfo,temp_, tHeroConf.allSkillId[i],(ushort)(myCardInfo.generalSkillsLv[i]+1));
                                }//else
                            }//if
                            else
                            {
                                // Heroes the player does not own show every skill as locked, with
                                // values for level 1.
                                ShowLockSkill(tHeroConf, myCardInfo,temp_, tHeroConf.allSkillId[i],1);
                            }//else
                        }//if
                    }//if
                }//if
            }//for
        
            // Reposition is called once after all rows exist, so the grid arranges them in one
            // pass.
            m_currentSurface.transform.FindChild("obj_skill/obj_gridPanel/obj_grid").GetComponent<UIGrid>().Reposition();
        }//if
    }
    
    
    
    /// <summary>
    /// Fills one row for an unlocked skill: name, description with the current attack value, icon,
    /// devour button and level labels, and hides all unlock widgets. The row is added to
    /// m_allSkills once even if this is called again for it.
    /// </summary>
    public void ShowUnlockSkill(HeroConf heroConf_, HeroInfo heroInfo_,GameObject temp_, ushort skillId_,ushort skillLv_)
    {
        
        SkillConf tExSkillConf = new SkillConf();
        
        if(SkillConfigManager.Instance().getSkillConfById(skillId_, out tExSkillConf))
        {
            UILocalize lbl_name = temp_.transform.FindChild("obj_name/lbl_name").GetComponent<UILocalize>();
            if (lbl_name != null)
            {
                string key = skillId_.ToString();
                SkillConfigManager.Instance().GetSkillName(ref key);
                lbl_name.key = key;
                lbl_name.Localize();
            }

            string temp_skillDesc = string.Empty;
            string[] nameArr = { "%s" };
            // A null description leaves the label empty.
            if(tExSkillConf.skillDesc != null)
            {
                string[] arr = tExSkillConf.skillDesc.Split(nameArr, StringSplitOptions.None);
                for (byte i = 0; i < arr.Length; i++)
                {
                    temp_skillDesc += arr[i];
                    if (i == 0)
                    {
                        temp_skillDesc += GlobalRef.s_ri.GetSkillCurrentAttack(skillId_,skillLv_);
                    }
                }

                string param_ = string.Empty + GlobalRef.s_ri.GetSkillCurrentAttack(skillId_, skillLv_);
                temp_skillDesc = tExSkillConf.skillDesc;
                // Each %s in the configured text is replaced with GetSkillCurrentAttack for this
                // skill and level. Example: a text of deals %s damage with an attack value of 120
                // becomes deals 120 damage.
                temp_skillDesc = temp_skillDesc.Replace("%s", param_);
            }
            temp_.transform.FindChild("obj_name/lbl_des").GetComponent<UILabel>().text = temp_skillDesc;
            
            UIAtlas atlas = null;
            // Skill icons use the normal atlas, not the big one used for hero portraits; when none
            // is found only the sprite name changes.
            GlobalRef.s_gr.GetAtlas(tExSkillConf.iconName, EItemType.SKILL, out atlas);
            if(atlas != null)
            {
                    temp_.transform.FindChild("spr_skillIcon").GetComponent<UISprite>().atlas = atlas;
            }
            temp_.transform.FindChild("spr_skillIcon").GetComponent<UISprite>().spriteName = tExSkillConf.iconName.ToString();
            
            
            // The devour button is aimed at this object so that pressing it calls DevoursSkill
            // with the button, whose parent row name gives the skill id.
            temp_.transform.FindChild("btn_devour").gameObject.SetActive(true);
            temp_.transform.FindChild("btn_devour").GetComponent<UIButtonMessage>().target = this.gameObject;
            
            // At max level the devour button is hidden instead, so a maxed skill cannot open a
            // level-up panel.
            if (tExSkillConf.maxLevel == skillLv_) {
                temp_.transform.FindChild("btn_devour").gameObject.SetActive(false);
            }//if
            
            
            temp_.transform.FindChild("obj_skillLv").gameObject.SetActive(true);
            temp_.transform.FindChild("obj_skillLv/lbl_currentLv").GetComponent<UILabel>().text = skillLv_.ToString();
            temp_.transform.FindChild("obj_skillLv/lbl_maxLv").GetComponent<UILabel>().text = tExSkillConf.maxLevel.ToString();
            
            // All unlock widgets are switched off because a row may have been drawn locked before.
            temp_.transform.FindChild("obj_unlock/btn_unLock").gameObject.SetActive(false);
            temp_.transform.FindChild("obj_unlock/anniutishi").gameObject.SetActive(false);
            temp_.transform.FindChild("obj_unlock/obj_condition").gameObject.SetActive(false);
            temp_.transform.FindChild("obj_unlock/spr_condition").gameObject.SetActive(false);
    
            GameObject obj_unlock = temp_.transform.FindChild("obj_unlock").gameObject;
            
            // Contains keeps the list free of duplicates when the same row is filled twice.
            if (!m_allSkills.Contains(temp_))
            {
                m_allSkills.Add(temp_);
            }
        }
    }

    /// <summary>
    /// Fills one row for a locked skill: name, description at the given level, icon, and the unlock
    /// panel with one widget per condition. The hint object is lit when the hero is owned and any
    /// single condition is already met; the button calls UnLockSkill, or HeroIsUnlockAllClick for
    /// an unowned hero.
    /// </summary>
    public void ShowLockSkill(HeroConf heroConf_, HeroInfo heroInfo_, GameObject temp_, ushort skillId_,ushort skillLv_)
    {
        // Holds the hero id from an UNLOCK_CARD_ID entry for a later UNLOCK_CARD_LEVEL entry, so
        // the card-id entry must come first in the arrays; otherwise the level check looks up id
        // 0.
        uint heroIdUsed = 0;
        SkillConf tExSkillConf = new SkillConf();
        if (SkillConfigManager.Instance().getSkillConfById(skillId_, out tExSkillConf))
        {
            UILocalize lbl_name = temp_.transform.FindChild("obj_name/lbl_name").GetComponent<UILocalize>();
            if (lbl_name != null)
            {
                string key = skillId_.ToString();
                SkillConfigManager.Instance().GetSkillName(ref key);
                lbl_name.key = key;
                lbl_name.Localize();
            }

            // Locked rows show no level bar.
            temp_.transform.FindChild("obj_skillLv").gameObject.SetActive(false);


            string temp_skillDesc = string.Empty;
            string[] nameArr = { "%s" };
            if(tExSkillConf.skillDesc != null)
            {
                string[] arr = tExSkillConf.skillDesc.Split(nameArr, StringSplitOptions.None);
                for (byte i = 0; i < arr.Length; i++)
                {
                    temp_skillDesc += arr[i];
                    if (i == 0)
                    {
                        temp_skillDesc += GlobalRef.s_ri.GetSkillCurrentAttack(skillId_,skillLv_);
                    }
                }

                string param_ = string.Empty + GlobalRef.s_ri.GetSkillCurrentAttack(skillId_, skillLv_);
                temp_skillDesc = tExSkillConf.skillDesc;
                // Same %s replacement as for unlocked rows, using the level passed in, which is 1
                // for locked rows.
                temp_skillDesc = temp_skillDesc.Replace("%s", param_);
            }
            temp_.transform.FindChild("obj_name/lbl_des").GetComponent<UILabel>().text = temp_skillDesc;
            
            UIAtlas atlas = null;
            GlobalRef.s_gr.GetAtlas(tExSkillConf.iconName, EItemType.SKILL, out atlas);
            if(atlas != null)
            {
                    temp_.transform.FindChild("spr_skillIcon").GetComponent<UISprite>().atlas = atlas;
            }
            temp_.transform.FindChild("spr_skillIcon").GetComponent<UISprite>().spriteName = tExSkillConf.iconName.ToString();


            // The devour button is hidden and the unlock panel shown, the reverse of
            // ShowUnlockSkill.
            temp_.transform.FindChild("btn_devour").gameObject.SetActive(false);
            temp_.transform.FindChild("obj_unlock").gameObject.SetActive(true);
        }
        GameObject obj_unlock = temp_.transform.FindChild("obj_unlock").gameObject;
        
        //是否解锁开关
        GameObject anniutishi = obj_unlock.transform.FindChild("anniutishi").gameObject;
        // Starts off and is only switched on by a condition below that is already met.
        anniutishi.SetActive(false);
        
        GameObject btnUnlock = obj_unlock.transform.FindChild("btn_unLock").gameObject;
        // The button always sends here; only the method name changes with ownership.
        btnUnlock.GetComponent<UIButtonMessage>().target = this.gameObject;
        if(m_haveBeenUnlock == false)
        {
            btnUnlock.transform.GetComponent<UIButtonMessage>().functionName = "HeroIsUnlockAllClick";
        }
        else
        {
            btnUnlock.transform.GetComponent<UIButtonMessage>().functionName = "UnLockSkill";
        }
        //unlockCondition
        for (int i = 0; i < tExSkillConf.unlockCondition.Length;++i)
        {
           
            // unlockType and unlockCondition are parallel arrays walked by index up to the
            // condition array's length, so the type array must be at least as long.
            switch(tExSkillConf.unlockType[i])
            {    
                // Stamina, coin and diamond each show their own icon and put the required amount
                // in the shared value label; with several such entries the last one's amount is
                // the one left in the label.
                case (int)EUnlockType.UNLOCK_STAMINA:
            
                    obj_unlock.transform.FindChild("obj_condition/spr_power").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("obj_condition/lbl_value").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("obj_condition/lbl_value").GetComponent<UILabel>().text = tExSkillConf.unlockCondition[i].ToString();
                    
                    // Compares the player's current amount with the requirement; equal counts as
                    // met.
                    if(GlobalRef.s_ri.m_myBase.stamina >= tExSkillConf.unlockCondition[i] && m_haveBeenUnlock)
                    {
                        anniutishi.SetActive(true);
                    }
                        
                    break;
                
                case (int)EUnlockType.UNLOCK_COIN:
                    
                    obj_unlock.transform.FindChild("obj_condition/spr_coin").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("obj_condition/lbl_value").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("obj_condition/lbl_value").GetComponent<UILabel>().text = tExSkillConf.unlockCondition[i].ToString();
                    
                    if(GlobalRef.s_ri.m_myBase.gold>= tExSkillConf.unlockCondition[i] && m_haveBeenUnlock)
                    {
                        anniutishi.SetActive(true);
                    }
                    
                
                    break;
                
                case (int)EUnlockType.UNLOCK_DIAMOND:
                    
                    obj_unlock.transform.FindChild("obj_condition/spr_diamond").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("obj_condition/lbl_value").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("obj_condition/lbl_value").GetComponent<UILabel>().text = tExSkillConf.unlockCondition[i].ToString();
                    
                    if(GlobalRef.s_ri.m_myBase.diamond >= tExSkillConf.unlockCondition[i] && m_haveBeenUnlock)
                    {
                        anniutishi.SetActive(true);
                    }
                    
                    
                    break;
                
                // Shows the required hero's name. When m_myBase.sex is 0 the id one above the
                // configured value is used for the name; for example a condition of 30 names hero
                // 30 otherwise and hero 31 then.
                case (int)EUnlockType.UNLOCK_CARD_ID:
                   
                    obj_unlock.transform.FindChild("obj_condition/lbl_second").gameObject.SetActive(true);
                    UILocalize lbl_condition_second_hero = obj_unlock.transform.FindChild("obj_condition/lbl_second").GetComponent<UILocalize>();
                    if (lbl_condition_second_hero != null)
                    {
                        string param = string.Empty;
                        if (GlobalRef.s_ri.m_myBase.sex == 0)
                        {
                            param = (tExSkillConf.unlockCondition[i] + 1).ToString();
                        }//if
                        else
                        {
                            param = tExSkillConf.unlockCondition[i].ToString();
                        }//else
                        HeroConfigManager.Instance().GetHeroName(ref param);
                        lbl_condition_second_hero.key = param;
                        lbl_condition_second_hero.Localize();
                    }//if
                    
                    // Remembers the configured hero id for the level condition that follows.
                    heroIdUsed = tExSkillConf.unlockCondition[i];
                    break;
                
                // Shows the required level, lit when the hero remembered above is owned and at
                // least that level.
                case (int)EUnlockType.UNLOCK_CARD_LEVEL:
                   
                    obj_unlock.transform.FindChild("obj_condition/lbl_third").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("obj_condition/lbl_third").GetComponent<UILabel>().text = tExSkillConf.unlockCondition[i].ToString();
                    obj_unlock.transform.FindChild("obj_condition/spr_third").gameObject.SetActive(true);
                   
                    HeroInfo tempCardInfo = new HeroInfo();
                    if(GlobalRef.s_ri.GetHeroInfoById((ushort)heroIdUsed, ref tempCardInfo))
                    {
                        if(tempCardInfo.level >= tExSkillConf.unlockCondition[i] && m_haveBeenUnlock)
                        {
                            anniutishi.SetActive(true);
                        }
                    }
                    
                    
                    break;
                
                case (int)EUnlockType.UNLOCK_BREAK_THROUGH_MONSTER_ID:
                    
                    //根据id来分别是闯关设置一下
                    obj_unlock.transform.FindChild("obj_condition/lbl_breakValue").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("obj_condition/lbl_breakType").gameObject.SetActive(true);
                
                    // Stage conditions are read by range: 0 to 100 is compared with
                    // m_lastGeneralId, and the label shows the value as is.
                    if(0 <= tExSkillConf.unlockCondition[i] && tExSkillConf.unlockCondition[i] < 101)
                    {
                        obj_unlock.transform.FindChild("obj_condition/lbl_breakValue").GetComponent<UILabel>().text = tExSkillConf.unlockCondition[i].ToString();
                        
                        if(tExSkillConf.unlockCondition[i] <= GlobalRef.s_ri.m_lastGeneralId && m_haveBeenUnlock)
                        {
                            anniutishi.SetActive(true);
                        }
                        
                        obj_unlock.transform.FindChild("obj_condition/lbl_breakType").GetComponent<UILabel>().text = "成功挑战故事模式第        关";
                        
                    }
                    else if(1000 <= tExSkillConf.unlockCondition[i] && tExSkillConf.unlockCondition[i] < 1101)
                    {
                        // 1000 to 1100 is shown without the 1000 offset and compared with
                        // m_lastDifficultId; for example 1005 shows 5 and is met once
                        // m_lastDifficultId is 5 or more.
                        obj_unlock.transform.FindChild("obj_condition/lbl_breakValue").GetComponent<UILabel>().text = (tExSkillConf.unlockCondition[i]-1000).ToString();
                                 
                        if((ushort)(tExSkillConf.unlockCondition[i]-1000) <= GlobalRef.s_ri.m_lastDifficultId && m_haveBeenUnlock)
                        {
                            anniutishi.SetActive(true);
                        }
                        
                        obj_unlock.transform.FindChild("obj_condition/lbl_breakType").GetComponent<UILabel>().text = "成功挑战困难        层";
                    }
                    else if(2000 <= tExSkillConf.unlockCondition[i] && tExSkillConf.unlockCondition[i] < 2101)
                    {
                        // 2000 to 2100 works the same way with a 2000 offset against
                        // m_lastPurgatoryId. Values outside all three ranges show the widgets with
                        // their prefab text.
                        obj_unlock.transform.FindChild("obj_condition/lbl_breakValue").GetComponent<UILabel>().text = (tExSkillConf.unlockCondition[i]-2000).ToString();
                        if((ushort)(tExSkillConf.unlockCondition[i]-2000) <= GlobalRef.s_ri.m_lastPurgatoryId && m_haveBeenUnlock)
                        {
                            anniutishi.SetActive(true);
                        }
                        
                        obj_unlock.transform.FindChild("obj_condition/lbl_breakType").GetComponent<UILabel>().text = "成功挑战炼狱        层";
                    }
                   
                    
                    break;
                    
                // An unknown type only logs; the row stays shown without that condition.
                default:
                    Debug.Log("Don't find the unlockType");
                    break;
               }//switch
            }
            
            // Added once, as in ShowUnlockSkill.
            if (!m_allSkills.Contains(temp_))
            {
                m_allSkills.Add(temp_);
            }
    }//@ShowLockSkill()
    
    /// <summary>
    /// Click handler for a row's unlock button. It checks the skill's conditions against the
    /// player's data; if they pass it sends LocalServer_UNLOCK_SKILL, and Update finishes the row
    /// when the result flags arrive; otherwise it opens the shared prompt for the unmet condition.
    /// </summary>
    public void UnLockSkill(GameObject  objLock)
    {
        // The guard stays set after a shortage prompt until OnDevoursCancel or OnDevoursSure
        // clears it, and after a request until Update sees the result.
        if(m_haveDevoursBtnPress == false)
        {
            m_haveDevoursBtnPress = true;
            
            bool isEnough = false;
            
            // objLock is the btn_unLock button, under obj_unlock, under the row named by
            // ShowSkillInfo with the skill id. ushort.Parse throws if that name is not a number.
            justUnlockSkillId = ushort.Parse(objLock.transform.parent.parent.name);
            justUnlockObj = objLock.transform.parent.parent.gameObject;
            
            SkillConf tExSkillConf = new SkillConf();
            
            // Filled by an UNLOCK_CARD_ID entry, with the same sex-based plus one as
            // ShowLockSkill, and read by the following UNLOCK_CARD_LEVEL entry; it is 0 when no
            // such entry came first.
            uint tempCardId = 0;
            if(SkillConfigManager.Instance().getSkillConfById(justUnlockSkillId, out tExSkillConf))
            {
                // Conditions are checked in order and the loop stops at the first checked one
                // that is not met. m_currentUnLockType keeps that type (or else the last), and it
                // chooses the shortage prompt below.
                for(int i = 0; i < tExSkillConf.unlockCondition.Length;++i)
                {
                    m_currentUnLockType = tExSkillConf.unlockType[i];
              
                    switch(tExSkillConf.unlockType[i])
                    {
                    case (int)EUnlockType.UNLOCK_STAMINA:
                    
                        if(GlobalRef.s_ri.m_myBase.stamina >= tExSkillConf.unlockCondition[i])
                        {
                            isEnough = true;
                        }
                        else
                        {
                            isEnough = false;
                        }
                            
                        break;
                    
                    case (int)EUnlockType.UNLOCK_COIN:
                        
                        if(GlobalRef.s_ri.m_myBase.gold >= tExSkillConf.unlockCondition[i])
                        {
                            isEnough = true;
                        }
                        else
                        {
                            isEnough = false;
                        }
                        
                        break;
                    
                    case (int)EUnlockType.UNLOCK_DIAMOND:
                        
                        if(GlobalRef.s_ri.m_myBase.diamond >= tExSkillConf.unlockCondition[i])
                        {
                            isEnough = true;
                        }
                        else
                        {
                            isEnough = false;
                        }
                        
                        break;
                    
                    case (int)EUnlockType.UNLOCK_CARD_ID:
                   
                        // A card-id entry only records the hero id and never changes isEnough.
                        if(GlobalRef.s_ri.m_myBase.sex == 0)
                        {
                            tempCardId = tExSkillConf.unlockCondition[i] + 1;
                        }
                        else
                        {
                            tempCardId = tExSkillConf.unlockCondition[i];
                        }
                        
                        break;
                    
                    case (int)EUnlockType.UNLOCK_CARD_LEVEL:
                        
                       HeroInfo tempCardInfo = new HeroInfo();
                       // A required hero that is not owned fails the check, just as one below the
                       // required level does.
                       if(GlobalRef.s_ri.GetHeroInfoById((ushort)tempCardId, ref tempCardInfo))
                       {
                            
                            if(tempCardInfo.level >= tExSkillConf.unlockCondition[i])
                            {
                                isEnough = true;
                            }
                            else
                            {
                                isEnough = false;
                            }
                       }
                       else
                       {
                            isEnough = false;
                       }
                       
                       break;
                               
                       
                    case (int)EUnlockType.UNLOCK_BREAK_THROUGH_MONSTER_ID:
                    
                        // The three stage ranges here are 0 to 100, 1001 to 1100 and 2001 to 2100.
                        // A value in none of them leaves isEnough as the previous entry left it.
                        if(0 <= tExSkillConf.unlockCondition[i] && tExSkillConf.unlockCondition[i] < 101)
                        {
                            if(tExSkillConf.unlockCondition[i] <= GlobalRef.s_ri.m_lastGeneralId)
                            {
                                isEnough = true;
                            }
                            else
                            {
                                isEnough = false;
                            }
                        }
                        else if(1000 < tExSkillConf.unlockCondition[i] && tExSkillConf.unlockCondition[i] < 1101)
                        {
                            if((ushort)(tExSkillConf.unlockCondition[i]-1000) <= GlobalRef.s_ri.m_lastDifficultId)
                            {
                                isEnough = true;
                            }
                            else
                            {
                                isEnough = false;
                            }
                        }
                        else if(2000 < tExSkillConf.unlockCondition[i] && tExSkillConf.unlockCondition[i] < 2101)
                        {
                            if((ushort)(tExSkillConf.unlockCondition[i]-2000) <= GlobalRef.s_ri.m_lastPurgatoryId)
                            {
                                isEnough = true;
                            }
                            else
                            {
                                isEnough = false;
                            }
                        }
                       
                    
                        break;
                    
                    default:
                        break;
                    }//swtich
                    // Card-id entries are exempt because they only prepare the id for the next
                    // entry and leave isEnough at its old value.
                    if(!isEnough && tExSkillConf.unlockType[i] != (int)EUnlockType.UNLOCK_CARD_ID)
                    {
                        break;
                    }
                }//for
            }//if
            
            // isEnough reflects the last entry checked, so a skill whose conditions all pass, or
            // whose only check is a final met one, counts as enough.
            if(isEnough)
            {    
                Transform tempBtn =  m_objErrorMsg.transform.FindChild("btn_sure");
                
                m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(true);
                
                // A button still centered from an earlier shortage prompt is moved back to the
                // saved x, and both buttons are shown again.
                if(tempBtn.localPosition.x == 0)
                {
                    tempBtn.localPosition = new Vector3(centerPosX,tempBtn.localPosition.y,tempBtn.localPosition.z);
                }
                
                // The request goes out without showing the prompt; the row is updated only when
                // Update sees both unlock flags.
                LocalServer localServer = new LocalServer();
                localServer.LocalServer_UNLOCK_SKILL(GlobalRef.s_ri.m_goToDetailHeroId,justUnlockSkillId);
            }//if
            else
            {
                
                Transform tempBtn =  m_objErrorMsg.transform.FindChild("btn_sure");
                
                // Each shortage shows the shared prompt with one matching text line and only the
                // sure button, which OnDevoursSure then handles by this same type.
                switch(m_currentUnLockType)
                {
                    case (int)EUnlockType.UNLOCK_STAMINA:
                        
                        m_objErrorMsg.gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的体力不够噢";
                        
                        m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                        
                        m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                      
                        // The original x is saved only when the button is not already at 0, so
                        // repeated prompts do not overwrite it with 0.
                        if(tempBtn.localPosition.x != 0)
                        {
                            centerPosX = tempBtn.localPosition.x; 
                        }//if
                        
                        // With the cancel button hidden, the lone sure button is moved to the
                        // middle.
                        tempBtn.localPosition = new Vector3(0,tempBtn.localPosition.y,tempBtn.localPosition.z);
                        break;
                    
                    case (int)EUnlockType.UNLOCK_COIN:
                        
                        m_objErrorMsg.gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的银币不够噢";
                        
                        m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                        
                        m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                        
                        if(tempBtn.localPosition.x != 0)
                        {
                            centerPosX = tempBtn.localPosition.x; 
                        }//if
                        
                        tempBtn.localPosition = new Vector3(0,tempBtn.localPosition.y,tempBtn.localPosition.z);
                    
                        break;
                    
                    case (int)EUnlockType.UNLOCK_DIAMOND:
                        
                        m_objErrorMsg.gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的钻石不够噢";
                        
                        m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                        
                        m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                      
                        if(tempBtn.localPosition.x != 0)
                        {
                            centerPosX = tempBtn.localPosition.x; 
                        }//if
                        
                        tempBtn.localPosition = new Vector3(0,tempBtn.localPosition.y,tempBtn.localPosition.z);
                        
                        break;   
                    
                    case (int)EUnlockType.UNLOCK_CARD_LEVEL:
                        m_objErrorMsg.gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
                        
                        m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(true);

                        m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);

                        if(tempBtn.localPosition.x != 0)
                        {
                            centerPosX = tempBtn.localPosition.x; 
                        }//if
                        
                        tempBtn.localPosition = new Vector3(0,tempBtn.localPosition.y,tempBtn.localPosition.z);
                        
                        break;      
                    
                    case (int)EUnlockType.UNLOCK_BREAK_THROUGH_MONSTER_ID:
                        
                        m_objErrorMsg.gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
                        m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                        
                        m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                        
                        m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                        m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);

                        if(tempBtn.localPosition.x != 0)
                        {
                            centerPosX = tempBtn.localPosition.x; 
                        }//if
                        
                        tempBtn.localPosition = new Vector3(0,tempBtn.localPosition.y,tempBtn.localPosition.z);
                        break;
                    // Types without a case here, card id among them, only log and open no prompt.
                    default:
                        Debug.Log("Don't find the UnlockType");
                        break;
                }//switch
               
            }//else
        }//if
    }//UnLockSkill()
    
   /// <summary>
   /// Turns the row remembered by UnLockSkill into an unlocked row: hides the unlock widgets, shows
   /// the devour button aimed at this object, and, once the skill info exists, shows its current
   /// and max level. Nothing happens if no row was remembered.
   /// </summary>
   public void ShowJustUnlockSkill()
   {
        if(justUnlockObj != null)
        {
            justUnlockObj.transform.FindChild("obj_unlock/btn_unLock").gameObject.SetActive(false);
            justUnlockObj.transform.FindChild("obj_unlock/obj_condition").gameObject.SetActive(false);
            justUnlockObj.transform.FindChild("obj_unlock/anniutishi").gameObject.SetActive(false);
            
            // The devour button is aimed here so DevoursSkill can be opened from the row at once,
            // without rebuilding the grid.
            justUnlockObj.transform.FindChild("btn_devour").gameObject.SetActive(true);
            justUnlockObj.transform.FindChild("btn_devour").GetComponent<UIButtonMessage>().target = this.gameObject;
            justUnlockObj.transform.FindChild("obj_unlock/spr_condition").gameObject.SetActive(false);
            
            SkillConf tExSkillConf = new SkillConf();
            SkillInfo myCardInfo   = new SkillInfo();
            // The level bar only appears when the player's skill data already contains the new
            // skill.
            if(GlobalRef.s_ri.GetSkillInfoById(justUnlockSkillId, ref myCardInfo))
            {
                if(SkillConfigManager.Instance().getSkillConfById(justUnlockSkillId, out tExSkillConf))
                {
                    justUnlockObj.transform.FindChild("obj_skillLv").gameObject.SetActive(true);
                    justUnlockObj.transform.FindChild("obj_skillLv/lbl_currentLv").GetComponent<UILabel>().text = myCardInfo.level.ToString();
                    justUnlockObj.transform.FindChild("obj_skillLv/lbl_maxLv").GetComponent<UILabel>().text = tExSkillConf.maxLevel.ToString();
                }
            }
        }//if
        
    }//ShowJustUnlockSkill()
    
    /// <summary>
    /// 初始化吞噬的英雄表现
    /// </summary>
    public void InitDevoursHero(Transform m_HeroDevour)
    {
        // Returns quietly when no panel exists under the surface.
        if (m_HeroDevour == null)
        {
            return;
        }
        // Sets up a panel already placed in the screen, unlike DevoursHero, which instantiates a
        // new one. Both read the same prefab paths and markers, so changes to the panel's layout
        // must be made for both.
        devoursHero = m_HeroDevour.gameObject; ;
        // Resets the rotation so the first success uses case 1 of PlayTheAnimation.
        m_devoursCount = 0;
        // The panel's own go-shop and failure prompts send to this object; CoinDevours,
        // DiamondDevours and Update use them.
        m_devoursGoShop = devoursHero.transform.FindChild("obj_goShop").gameObject;
        m_devoursGoShop.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
        m_devoursGoShop.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;

        m_objDevoursFailed = devoursHero.transform.FindChild("obj_devoursFailed").gameObject;
        m_objDevoursFailed.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;

        //界面组成部分
        m_charContinueObj = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/btn_continue").gameObject;
        m_heroRestrict    = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/lbl_restrict").gameObject;
        GameObject objPostion = devoursHero.transform.FindChild("obj_forwardInfo/obj_char").gameObject;
        // Marker positions are read once here and reused by every later animation on this panel.
        m_objLeftFistPositon = objPostion.transform.FindChild("obj_leftFistPositon").transform.localPosition;
        m_objCharLeftOutPostiont = objPostion.transform.FindChild("obj_charLeftOutPostiont").transform.localPosition;
        m_objArrowCenterPositon = objPostion.transform.FindChild("obj_arrowCenterPositon").transform.localPosition;
        m_objArrowOutPostion = objPostion.transform.FindChild("obj_arrowOutPostion").transform.localPosition;
        m_objRightFirstPositon = objPostion.transform.FindChild("obj_rightFirstPositon").transform.localPosition;
        m_objRight2FirstPositon = objPostion.transform.FindChild("obj_right2FirstPositon").transform.localPosition;
        m_objArrow2FirstPostion = objPostion.transform.FindChild("obj_arrow2FirstPostion").transform.localPosition;
        m_fullLvCenterPosition = objPostion.transform.FindChild("obj_fullLvCenterPosition").transform.localPosition;
        m_heroCenterPosition = objPostion.transform.FindChild("obj_heroCenterPostion").transform.localPosition;
        m_heroDiamondCenterPosition = objPostion.transform.FindChild("obj_diamondCenter").transform.localPosition;
        m_heroDiamondFirstPositon = objPostion.transform.FindChild("obj_diamondFirstPosition").transform.localPosition;
        m_heroCoinCenterPositon = objPostion.transform.FindChild("obj_coinCenter").transform.localPosition;
        m_heroCoinFirstPosition = objPostion.transform.FindChild("obj_coinFirstPosition").transform.localPosition;
        m_charCoinObj     = objPostion.transform.FindChild("obj_btnCoin").gameObject;
        m_charDiamondObj = objPostion.transform.FindChild("obj_btnDiamond").gameObject;
        HeroInfo tempHeroInfo = new HeroInfo();
        // The preview cards are only filled when the hero is owned.
        if (GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref tempHeroInfo))
        {
            devoursHero.transform.FindChild("obj_forwardInfo/obj_char").gameObject.SetActive(true);
            GameObject charLeft = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_left").gameObject;
            objLeftMove = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_left").gameObject;
            GameObject charRight = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_right").gameObject;
            objRightMove = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_right").gameObject;
            objRight2Move = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_right2").gameObject;
            m_objArrow = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/spr_arrow").gameObject;
            m_objArrow2 = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/spr_arrow2").gameObject;
            m_fullLvObj = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/lbl_fullLv").gameObject;

            // The left card shows the hero as it is now.
            charLeft.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = tempHeroInfo.level.ToString();
            HeroConf tempHeroConf = new HeroConf();
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_goToDetailHeroId, out tempHeroConf))
            {
                // Attribute values at max level are the divisors for every slider, so a slider is
                // full when the attribute reaches its max-level value.
                ushort[] maxCountAttribute = GlobalRef.s_ri.GetHeroCurrentAtrribute(tempHeroConf.maxLevel, tempHeroInfo.heroId);
                charLeft.transform.FindChild("wind/lib_wind").GetComponent<UILabel>().text = tempHeroInfo.eWind.ToString();
                charLeft.transform.FindChild("earth/lib_earth").GetComponent<UILabel>().text = tempHeroInfo.eEarth.ToString();
                charLeft.transform.FindChild("water/lib_water").GetComponent<UILabel>().text = tempHeroInfo.eWater.ToString();
                charLeft.transform.FindChild("fire/lib_fire").GetComponent<UILabel>().text = tempHeroInfo.eFire.ToString();

                // Each slider is the current attribute over the max-level one; for example wind 30
                // against a max-level wind of 120 gives 0.25.
                charLeft.transform.FindChild("wind").GetComponent<UISlider>().value = tempHeroInfo.eWind * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_WIND];
                charLeft.transform.FindChild("earth").GetComponent<UISlider>().value = tempHeroInfo.eEarth * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_EARTH];
                charLeft.transform.FindChild("water").GetComponent<UISlider>().value = tempHeroInfo.eWater * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_WATER];
                charLeft.transform.FindChild("fire").GetComponent<UISlider>().value = tempHeroInfo.eFire * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_FIRE];
            }
            HeroConf tempHeroConfNext = new HeroConf();
            // The right card previews the next level; its label is set even when the card is
            // hidden below.
            charRight.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = (tempHeroInfo.level + 1).ToString();
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_goToDetailHeroId, out tempHeroConfNext))
            {
                // Attributes for level + 1 come from GetHeroCurrentAtrribute with the hero's own
                // id.
                ushort[] heroCurrentAtrribute = GlobalRef.s_ri.GetHeroCurrentAtrribute((ushort)(tempHeroInfo.level + 1), tempHeroInfo.heroId);
                charRight.transform.FindChild("wind/lib_wind").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WIND].ToString();
                charRight.transform.FindChild("earth/lib_earth").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_EARTH].ToString();
                charRight.transform.FindChild("water/lib_water").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WATER].ToString();
                charRight.transform.FindChild("fire/lib_fire").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_FIRE].ToString();

                ushort[] maxCountAttributeNext = GlobalRef.s_ri.GetHeroCurrentAtrribute(tempHeroConf.maxLevel, tempHeroInfo.heroId);
                charRight.transform.FindChild("wind").GetComponent<UISlider>().value = (float)(heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WIND] * 1f / maxCountAttributeNext[(int)EAttributeIndex.INDEX_WIND]);
                charRight.transform.FindChild("earth").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_EARTH] * 1f / maxCountAttributeNext[(int)EAttributeIndex.INDEX_EARTH];
                charRight.transform.FindChild("water").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WATER] * 1f / maxCountAttributeNext[(int)EAttributeIndex.INDEX_WATER];
                charRight.transform.FindChild("fire").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_FIRE] * 1f / maxCountAttributeNext[(int)EAttributeIndex.INDEX_FIRE];

                // The right card, coin button and arrow are shown only if a next level exists; for
                // example level 9 with max 10 shows them, level 10 hides them.
                if (tempHeroConfNext.maxLevel >= (tempHeroInfo.level + 1))
                {
                    GameObject btnDevour = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject;
                    btnDevour.SetActive(true);
                    charRight.SetActive(true);
                    GameObject objArrow = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/spr_arrow").gameObject;
                    objArrow.SetActive(true);
                }
                else
                {
                    charRight.SetActive(false);
                    GameObject btnDevour = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject;
                    btnDevour.SetActive(false);
                    GameObject objArrow = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/spr_arrow").gameObject;
                    objArrow.SetActive(false);
                }
            }
            bool haveStro = false;
            if (tempHeroInfo.level <= ParseInstance.s_generalScore.Count + (int)ELevelUpEnum.ELVE_DEFINE && tempHeroInfo.level <= tempHeroConf.maxLevel)
            {
                haveStro = true;
            }
            // Buttons follow the costs for the current level, read at index level - 1, so a hero
            // level of 0 would index outside the arrays. A diamond line of 0 with a coin cost
            // shows the coin button alone, centered.
            if (tempHeroConf.diamondBaseLine[tempHeroInfo.level - 1] == 0)
            {
                if (tempHeroConf.baseSyntheticCostGold[tempHeroInfo.level - 1] != 0)
                {
                    m_beforeCharHaveCoin = true;
                    m_beforeCharHaveDiamond = false;
                    devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnDiamond").gameObject.SetActive(false);
                    GameObject obj_btnCoin = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject;
                    obj_btnCoin.transform.FindChild("btn_coin/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
                    // A lone button is moved to its center marker; when both buttons show, they
                    // keep their prefab positions.
                    obj_btnCoin.transform.localPosition = m_heroCoinCenterPositon;
                    uint money = GlobalRef.s_ri.GetDevourCost(tempHeroConf.id, EItemType.HERO, (int)(ECurrenceType.CURRENCE_COIN));
                    obj_btnCoin.transform.FindChild("btn_coin/lbl_money").GetComponent<UILabel>().text = money.ToString();
                    // The coin and diamond hints both read successRateGold at the same level
                    // index.
                    SuccessProbobility(obj_btnCoin.transform.FindChild("obj_tipsCoin").gameObject, tempHeroConf.successRateGold[tempHeroInfo.level - 1]);
                }
            }
            else if (tempHeroConf.baseSyntheticCostGold[tempHeroInfo.level - 1] == 0)
            {
                // A coin cost of 0 with a diamond line shows the diamond button alone, centered.
                // When both are 0, the first branch is entered and nothing changes.
                if (tempHeroConf.diamondBaseLine[tempHeroInfo.level - 1] != 0)
                {
                    m_beforeCharHaveDiamond = true;
                    m_beforeCharHaveCoin = false;
                    devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject.SetActive(false);
                    GameObject obj_btnDiamond = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnDiamond").gameObject;
                    obj_btnDiamond.transform.localPosition = m_heroDiamondCenterPosition;
                    obj_btnDiamond.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
                    uint money = GlobalRef.s_ri.GetDevourCost(tempHeroConf.id, EItemType.HERO, (int)(ECurrenceType.CURRENCE_DIAMOND));
                    obj_btnDiamond.transform.FindChild("btn_diamond/lbl_money").GetComponent<UILabel>().text = money.ToString();
                    SuccessProbobility(obj_btnDiamond.transform.FindChild("obj_tipsDiamond").gameObject, tempHeroConf.successRateGold[tempHeroInfo.level - 1]);
                }
            }
            else
            {
                // Both costs present: both buttons are filled and aimed here and both before-flags
                // are set, which ChangeCharDiamondVal later compares against.
                m_beforeCharHaveCoin = true;
                GameObject obj_btnCoin = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject;
                uint money = GlobalRef.s_ri.GetDevourCost(tempHeroConf.id, EItemType.HERO, (int)(ECurrenceType.CURRENCE_COIN));
                obj_btnCoin.transform.FindChild("btn_coin/lbl_money").GetComponent<UILabel>().text = money.ToString();
                obj_btnCoin.transform.FindChild("btn_coin/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
                SuccessProbobility(obj_btnCoin.transform.FindChild("obj_tipsCoin").gameObject, tempHeroConf.successRateGold[tempHeroInfo.level - 1]);
                m_beforeCharHaveDiamond = true;
                GameObject obj_btnDiamond = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnDiamond").gameObject;
                uint moneyDiamon = GlobalRef.s_ri.GetDevourCost(tempHeroConf.id, EItemType.HERO, (int)(ECurrenceType.CURRENCE_DIAMOND));
                obj_btnDiamond.transform.FindChild("btn_diamond/lbl_money").GetComponent<UILabel>().text = moneyDiamon.ToString();
                obj_btnDiamond.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
                SuccessProbobility(obj_btnDiamond.transform.FindChild("obj_tipsDiamond").gameObject, tempHeroConf.successRateGold[tempHeroInfo.level - 1]);
            }
        }
    }
    
    /// <summary>
    /// 英雄炼化界面的按钮
    /// </summary>
    public void InitDevoursHero()
    {
        // Sets up the hero panel already placed under the surface as obj_HeroStrength, if the
        // surface exists.
        if(m_currentSurface != null)
        {
            Transform tempCharDevours =  m_currentSurface.transform.FindChild("obj_HeroStrength");
            InitDevoursHero(tempCharDevours);
        }
    }
    
    
    /// <summary>
    /// Click handler that opens the hero level-up panel: it replaces any earlier panel with a new
    /// instance of m_DevourSurfacePre, caches its parts and markers, and fills the preview cards
    /// and currency buttons the same way InitDevoursHero does. The guard blocks a second open until
    /// it is cleared.
    /// </summary>
    public void DevoursHero(GameObject btnDevours_)
    {
        if(m_haveDevoursBtnPress == false)
        {
            if(devoursHero != null)
            {
                // Destroy takes effect at the end of the frame, so the old panel may still be
                // visible for the rest of this one.
                Destroy(devoursHero);
            }
            
            m_haveDevoursBtnPress = true;
            
            m_devoursCount = 0;
            // A fresh panel starts every level-up session with the cards at their prefab
            // positions, which PlayTheAnimation's rotation assumes at a count of 0.
            devoursHero = Instantiate(m_DevourSurfacePre, Vector3.zero,Quaternion.identity) as GameObject;
            devoursHero.name = "heroDvourse";
            m_devoursGoShop = devoursHero.transform.FindChild("obj_goShop").gameObject;
            m_devoursGoShop.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_devoursGoShop.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;

            m_objDevoursFailed = devoursHero.transform.FindChild("obj_devoursFailed").gameObject;
            m_objDevoursFailed.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
            
            // Parenting keeps the world transform, so the local z and scale are set afterwards; z
            // is set to -34 on the surface.
            devoursHero.transform.parent = m_currentSurface.transform;
            devoursHero.transform.localPosition = new Vector3(devoursHero.transform.localPosition.x,devoursHero.transform.localPosition.y,-34);
            devoursHero.transform.localScale = new Vector3(1,1,1);
            //界面组成部分
            m_charContinueObj = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/btn_continue").gameObject;
            m_heroRestrict    = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/lbl_restrict").gameObject;
            GameObject objPostion = devoursHero.transform.FindChild("obj_forwardInfo/obj_char").gameObject;
            m_objLeftFistPositon = objPostion.transform.FindChild("obj_leftFistPositon").transform.localPosition;
            m_objCharLeftOutPostiont = objPostion.transform.FindChild("obj_charLeftOutPostiont").transform.localPosition;
            m_objArrowCenterPositon = objPostion.transform.FindChild("obj_arrowCenterPositon").transform.localPosition;
            m_objArrowOutPostion = objPostion.transform.FindChild("obj_arrowOutPostion").transform.localPosition;
            m_objRightFirstPositon = objPostion.transform.FindChild("obj_rightFirstPositon").transform.localPosition;
            m_objRight2FirstPositon = objPostion.transform.FindChild("obj_right2FirstPositon").transform.localPosition;
            m_objArrow2FirstPostion = objPostion.transform.FindChild("obj_arrow2FirstPostion").transform.localPosition;
            m_fullLvCenterPosition = objPostion.transform.FindChild("obj_fullLvCenterPosition").transform.localPosition;
            m_heroCenterPosition = objPostion.transform.FindChild("obj_heroCenterPostion").transform.localPosition;
            m_heroDiamondCenterPosition = objPostion.transform.FindChild("obj_diamondCenter").transform.localPosition;
            m_heroDiamondFirstPositon = objPostion.transform.FindChild("obj_diamondFirstPosition").transform.localPosition;
            m_heroCoinCenterPositon = objPostion.transform.FindChild("obj_coinCenter").transform.localPosition;
            m_heroCoinFirstPosition = objPostion.transform.FindChild("obj_coinFirstPosition").transform.localPosition;
            m_charCoinObj = objPostion.transform.FindChild("obj_btnCoin").gameObject;
            m_charDiamondObj = objPostion.transform.FindChild("obj_btnDiamond").gameObject;
            HeroInfo tempHeroInfo = new HeroInfo();
            if (GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref tempHeroInfo))
            {
                devoursHero.transform.FindChild("obj_forwardInfo/obj_char").gameObject.SetActive(true);
                GameObject charLeft = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_left").gameObject;
                objLeftMove = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_left").gameObject;
                GameObject charRight = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_right").gameObject;
                objRightMove = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_right").gameObject;
                objRight2Move = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_right2").gameObject;
                m_objArrow = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/spr_arrow").gameObject;
                m_objArrow2 = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/spr_arrow2").gameObject;
                m_fullLvObj = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/lbl_fullLv").gameObject;

                charLeft.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = tempHeroInfo.level.ToString();
                HeroConf tempHeroConf = new HeroConf();
                if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_goToDetailHeroId, out tempHeroConf))
                {
                    ushort[] maxCountAttribute = GlobalRef.s_ri.GetHeroCurrentAtrribute(tempHeroConf.maxLevel, tempHeroInfo.heroId);
                    charLeft.transform.FindChild("wind/lib_wind").GetComponent<UILabel>().text = tempHeroInfo.eWind.ToString();
                    charLeft.transform.FindChild("earth/lib_earth").GetComponent<UILabel>().text = tempHeroInfo.eEarth.ToString();
                    charLeft.transform.FindChild("water/lib_water").GetComponent<UILabel>().text = tempHeroInfo.eWater.ToString();
                    charLeft.transform.FindChild("fire/lib_fire").GetComponent<UILabel>().text = tempHeroInfo.eFire.ToString();

                    charLeft.transform.FindChild("wind").GetComponent<UISlider>().value = tempHeroInfo.eWind * 1f/ maxCountAttribute[(int)EAttributeIndex.INDEX_WIND];
                    charLeft.transform.FindChild("earth").GetComponent<UISlider>().value = tempHeroInfo.eEarth * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_EARTH];
                    charLeft.transform.FindChild("water").GetComponent<UISlider>().value = tempHeroInfo.eWater * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_WATER];
                    charLeft.transform.FindChild("fire").GetComponent<UISlider>().value = tempHeroInfo.eFire * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_FIRE];
                }
                HeroConf tempHeroConfNext = new HeroConf();
                charRight.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = (tempHeroInfo.level+ 1).ToString();
                if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_goToDetailHeroId, out tempHeroConfNext))
                {
                    ushort[] heroCurrentAtrribute = GlobalRef.s_ri.GetHeroCurrentAtrribute((ushort)(tempHeroInfo.level + 1), tempHeroInfo.heroId);
                    charRight.transform.FindChild("wind/lib_wind").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WIND].ToString();
                    charRight.transform.FindChild("earth/lib_earth").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_EARTH].ToString();
                    charRight.transform.FindChild("water/lib_water").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WATER].ToString();
                    charRight.transform.FindChild("fire/lib_fire").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_FIRE].ToString();

                    ushort[] maxCountAttributeNext = GlobalRef.s_ri.GetHeroCurrentAtrribute(tempHeroConf.maxLevel, tempHeroInfo.heroId);
                    charRight.transform.FindChild("wind").GetComponent<UISlider>().value = (float)(heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WIND]*1f /maxCountAttributeNext[(int)EAttributeIndex.INDEX_WIND]);
                    charRight.transform.FindChild("earth").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_EARTH] * 1f / maxCountAttributeNext[(int)EAttributeIndex.INDEX_EARTH];
                    charRight.transform.FindChild("water").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WATER]*1f / maxCountAttributeNext[(int)EAttributeIndex.INDEX_WATER];
                    charRight.transform.FindChild("fire").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_FIRE]*1f / maxCountAttributeNext[(int)EAttributeIndex.INDEX_FIRE];

                    if (tempHeroConfNext.maxLevel >= (tempHeroInfo.level + 1))
                    {
                        GameObject btnDevour = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject;
                        btnDevour.SetActive(true);
                        charRight.SetActive(true);
                        GameObject objArrow = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/spr_arrow").gameObject;
                        objArrow.SetActive(true);
                    }
                    else
                    {
                        charRight.SetActive(false);
                        GameObject btnDevour = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject;
                        btnDevour.SetActive(false);
                        GameObject objArrow = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/spr_arrow").gameObject;
                        objArrow.SetActive(false);
                    }
                }
                bool haveStro = false;
                if (tempHeroInfo.level <= ParseInstance.s_generalScore.Count + (int)ELevelUpEnum.ELVE_DEFINE && tempHeroInfo.level <= tempHeroConf.maxLevel)
                {
                    haveStro = true;
                }
                // Same currency button layout as InitDevoursHero, for the current level at index
                // level - 1.
                if (tempHeroConf.diamondBaseLine[tempHeroInfo.level - 1] == 0)
                {
                    if(tempHeroConf.baseSyntheticCostGold[tempHeroInfo.level - 1] != 0)
                    {
                        m_beforeCharHaveCoin = true;
                        m_beforeCharHaveDiamond = false;
                        devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnDiamond").gameObject.SetActive(false);
                        GameObject obj_btnCoin = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject;
                        obj_btnCoin.transform.FindChild("btn_coin/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
                        obj_btnCoin.transform.localPosition = m_heroCoinCenterPositon;
                        uint money = GlobalRef.s_ri.GetDevourCost(tempHeroConf.id, EItemType.HERO,(int)(ECurrenceType.CURRENCE_COIN));
                        obj_btnCoin.transform.FindChild("btn_coin/lbl_money").GetComponent<UILabel>().text = money.ToString();
                        SuccessProbobility(obj_btnCoin.transform.FindChild("obj_tipsCoin").gameObject, tempHeroConf.successRateGold[tempHeroInfo.level - 1]);
                    }
                }
                else if(tempHeroConf.baseSyntheticCostGold[tempHeroInfo.level-1] == 0)
                {
                    if(tempHeroConf.diamondBaseLine[tempHeroInfo.level - 1] != 0)
                    {
                        m_beforeCharHaveDiamond = true;
                        m_beforeCharHaveCoin    = false;
                        devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject.SetActive(false);
                        GameObject obj_btnDiamond = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnDiamond").gameObject;
                        obj_btnDiamond.transform.localPosition = m_heroDiamondCenterPosition;
                        obj_btnDiamond.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
                        uint money = GlobalRef.s_ri.GetDevourCost(tempHeroConf.id, EItemType.HERO,(int)(ECurrenceType.CURRENCE_DIAMOND));
                        obj_btnDiamond.transform.FindChild("btn_diamond/lbl_money").GetComponent<UILabel>().text = money.ToString();
                        SuccessProbobility(obj_btnDiamond.transform.FindChild("obj_tipsDiamond").gameObject, tempHeroConf.successRateGold[tempHeroInfo.level - 1]);
                    }
                }
                else
                {
                    m_beforeCharHaveCoin = true;
                    GameObject obj_btnCoin = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnCoin").gameObject;
                    uint money = GlobalRef.s_ri.GetDevourCost(tempHeroConf.id, EItemType.HERO, (int)(ECurrenceType.CURRENCE_COIN));
                    obj_btnCoin.transform.FindChild("btn_coin/lbl_money").GetComponent<UILabel>().text = money.ToString();
                    obj_btnCoin.transform.FindChild("btn_coin/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
                    SuccessProbobility(obj_btnCoin.transform.FindChild("obj_tipsCoin").gameObject, tempHeroConf.successRateGold[tempHeroInfo.level - 1]);
                    m_beforeCharHaveDiamond = true;
                    GameObject obj_btnDiamond = devoursHero.transform.FindChild("obj_forwardInfo/obj_char/obj_btnDiamond").gameObject;
                    uint moneyDiamon = GlobalRef.s_ri.GetDevourCost(tempHeroConf.id, EItemType.HERO,(int)(ECurrenceType.CURRENCE_DIAMOND));
                    obj_btnDiamond.transform.FindChild("btn_diamond/lbl_money").GetComponent<UILabel>().text = moneyDiamon.ToString();
                    obj_btnDiamond.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
                    SuccessProbobility(obj_btnDiamond.transform.FindChild("obj_tipsDiamond").gameObject, tempHeroConf.successRateGold[tempHeroInfo.level - 1]);
                }
            }
            // Opening the panel during step three of stage three moves the guide to step four and
            // restarts it.
            if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
               GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE && 
               GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.THREE) {
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
                GameObject.Find ("MainLogic").GetComponent<NewbieGuide> ().StartNewbieGuide ();
            }
        }
    }
    /// <summary>
    /// 吞噬要强化的技能
    /// </summary>
    public void DevoursSkill(GameObject Skill_)
    {
        // Click handler for a row's devour button. It builds a new skill panel from the same
        // prefab as the hero panel, shows only its skill half, and fills the left card with the
        // current level, the right card with the next level, and the coin and diamond buttons for
        // the current level.
        if(m_haveDevoursBtnPress == false)
        {
            m_haveDevoursBtnPress = true;
            
            // The previous skill panel, hidden or not, is destroyed before a new one is made.
            if(devoursSkill != null)
            {
                Destroy(devoursSkill);
            }
            devoursSkill = Instantiate(m_DevourSurfacePre, Vector3.zero,Quaternion.identity) as GameObject;
            devoursSkill.name = "skillDevours";
            m_skillDevorsGoShop = devoursSkill.transform.FindChild("obj_goShop").gameObject;
            m_skillDevorsGoShop.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_skillDevorsGoShop.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;
            
            
            m_skillContinueObj = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/btn_continue").gameObject;
            // The continue button sends here so OnSkillContinueClick can rebuild the panel for the
            // same skill.
            m_skillContinueObj.GetComponent<UIButtonMessage>().target = this.gameObject;

            m_objDevoursFailed = devoursSkill.transform.FindChild("obj_devoursFailed").gameObject;
            m_objDevoursFailed.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
  
            m_skillRestrict = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/lbl_restrict").gameObject; 

            devoursSkill.transform.parent = m_currentSurface.transform;
            devoursSkill.transform.localPosition = new Vector3(devoursSkill.transform.localPosition.x,devoursSkill.transform.localPosition.y,-34);
            devoursSkill.transform.localScale = new Vector3(1,1,1);

            // The close button also sends here; the method it calls comes from its functionName in
            // the prefab.
            devoursSkill.transform.FindChild("btn_close").GetComponent<UIButtonMessage>().target = this.gameObject;

            // Skill_ is the row's btn_devour, so its parent is the row named with the skill id by
            // ShowSkillInfo.
            m_currentDevoursSkillId = ushort.Parse(Skill_.transform.parent.name);                                            
            m_currentDevoursSkillObj = Skill_.transform.parent.gameObject;

            // Skill markers are read here on every open, because each open makes a new panel.
            GameObject objPostion = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill").gameObject;
            m_objSkillLeftPosition = objPostion.transform.FindChild("obj_skillLeftPosition").transform.localPosition;
            m_objSkillRightPosition = objPostion.transform.FindChild("obj_skillRightPosition").transform.localPosition;
            m_objSkillCenterPosition = objPostion.transform.FindChild("obj_skillCenterPostion").transform.localPosition;
            m_objSkillFullLvCenterPositon = objPostion.transform.FindChild("obj_fullLvCenterPosition").transform.localPosition;
            m_objSkillCoinCenterPosition = objPostion.transform.FindChild("obj_skillCoinCenterPosition").transform.localPosition;
            m_objSkillCoinFirstPosition = objPostion.transform.FindChild("obj_skillCointFirstPostiont").transform.localPosition;
            m_objSkillDiamondCenterPosition = objPostion.transform.FindChild("obj_skillDiamondCenterPositon").transform.localPosition;
            m_objSkillDiamondFirstPosition = objPostion.transform.FindChild("obj_skillDiamondFirstPositon").transform.localPosition;
            m_objSkillOutPotion = objPostion.transform.FindChild("obj_skillOutPosition").transform.localPosition;
            m_objSkillRight2FirstPosition = objPostion.transform.FindChild("obj_right2FirstPosition").transform.localPosition;
            m_skillArrowFirstPosition = objPostion.transform.FindChild("obj_skillArrowFirstPosition").transform.localPosition;
            m_skillArrow2FirstPosition = objPostion.transform.FindChild("obj_arrow2FirstPosition").transform.localPosition;
            m_skillLeftSelfPosition = objPostion.transform.FindChild("obj_leftSelfPositon").transform.localPosition;
            m_skillLeftSelfRightPosition = objPostion.transform.FindChild("obj_leftSelfRightPosition").transform.localPosition;
            m_skillLeftSelfCcenterPositon = objPostion.transform.FindChild("obj_leftCenterPositon").transform.localPosition;
            m_skillFullLvObj  = objPostion.transform.FindChild("lbl_fullLv").gameObject;
            m_skillCoinObj = objPostion.transform.FindChild("obj_btnCoin").gameObject;
            m_skillDiamondObj = objPostion.transform.FindChild("obj_btnDiamond").gameObject;
            m_skillArrowObj = objPostion.transform.FindChild("spr_arrow").gameObject;
            m_skillArrow2Obj = objPostion.transform.FindChild("spr_arrow2").gameObject;
            m_skillRight2Obj = objPostion.transform.FindChild("obj_right2").gameObject;
            SkillInfo tempskillInfo = new SkillInfo();
            // Cards and buttons are only filled when the player has this skill; otherwise the
            // panel stays as in the prefab.
            if (GlobalRef.s_ri.GetSkillInfoById(m_currentDevoursSkillId, ref tempskillInfo))
            {
                // The shared prefab holds both halves; the hero half is switched off here.
                devoursSkill.transform.FindChild("obj_forwardInfo/obj_char").gameObject.SetActive(false);
                devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill").gameObject.SetActive(true);
                GameObject skillLeft = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/obj_left").gameObject;
                objleftMove_Skill = skillLeft;
                GameObject skillRight = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/obj_right").gameObject;
                objRightMove_Skill = skillRight;
                SkillConf tempConf = new SkillConf();
                if (SkillConfigManager.Instance().getSkillConfById(m_currentDevoursSkillId, out tempConf))
                {
                    UILocalize lbl_name = skillLeft.transform.FindChild("lbl_name").GetComponent<UILocalize>();
                    if (lbl_name != null)
                    {
                        string key = m_currentDevoursSkillId.ToString();
                        SkillConfigManager.Instance().GetSkillName(ref key);
                        lbl_name.key = key;
                        lbl_name.Localize();
                    }

                    UIAtlas atlas = null;
                    GlobalRef.s_gr.GetAtlas(tempConf.iconName, EItemType.SKILL, out atlas);
                    if (atlas != null)
                    {
                        skillLeft.transform.FindChild("spr_icon").GetComponent<UISprite>().atlas = atlas;
                    }
                    skillLeft.transform.FindChild("spr_icon").GetComponent<UISprite>().spriteName = tempConf.iconName.ToString();
                    skillLeft.transform.FindChild("lbl_lv").GetComponent<UILabel>().text = tempskillInfo.level.ToString();
                    string temp_skillDesc = string.Empty;
                    string[] nameArr = { "%s" };
                    if (tempConf.skillDesc != null)
                    {
                        string[] arr = tempConf.skillDesc.Split(nameArr, StringSplitOptions.None);
                        for (byte i = 0; i < arr.Length; i++)
                        {
                            temp_skillDesc += arr[i];
                            if (i == 0)
                            {
                                temp_skillDesc += GlobalRef.s_ri.GetSkillCurrentAttack(m_currentDevoursSkillId, tempskillInfo.level);
                            }
                        }

                        // The value is wrapped in an NGUI color tag, so it stands out in the
                        // card's text.
                        string param = "[cd2626]" + GlobalRef.s_ri.GetSkillCurrentAttack(m_currentDevoursSkillId, tempskillInfo.level)+ "[-]";
                        temp_skillDesc = tempConf.skillDesc;
                        temp_skillDesc = temp_skillDesc.Replace("%s", param);
                    }
                    skillLeft.transform.FindChild("lbl_skillDes").GetComponent<UILabel>().text = temp_skillDesc;
                }
                if (SkillConfigManager.Instance().getSkillConfById(m_currentDevoursSkillId, out tempConf))
                {
                    UILocalize lbl_name = skillRight.transform.FindChild("lbl_name").GetComponent<UILocalize>();
                    if (lbl_name != null)
                    {
                        string key = m_currentDevoursSkillId.ToString();
                        SkillConfigManager.Instance().GetSkillName(ref key);
                        lbl_name.key = key;
                        lbl_name.Localize();
                    }

                    UIAtlas atlas = null;
                    GlobalRef.s_gr.GetAtlas(tempConf.iconName, EItemType.SKILL, out atlas);
                    if (atlas != null)
                    {
                        skillRight.transform.FindChild("spr_icon").GetComponent<UISprite>().atlas = atlas;
                    }
                    skillRight.transform.FindChild("spr_icon").GetComponent<UISprite>().spriteName = tempConf.iconName.ToString();
                    // The right card shows level + 1 with that level's attack value.
                    skillRight.transform.FindChild("lbl_lv").GetComponent<UILabel>().text = (tempskillInfo.level + 1).ToString();
                    string temp_skillDesc = string.Empty;
                    string[] nameArr = { "%s" };
                    if (tempConf.skillDesc != null)
                    {
                        string[] arr = tempConf.skillDesc.Split(nameArr, StringSplitOptions.None);
                        for (byte i = 0; i < arr.Length; i++)
                        {
                            temp_skillDesc += arr[i];
                            if (i == 0)
                            {
                                temp_skillDesc += GlobalRef.s_ri.GetSkillCurrentAttack(m_currentDevoursSkillId, (ushort)(tempskillInfo.level + 1));
                            }
                        }

                        string param = "[cd2626]" + GlobalRef.s_ri.GetSkillCurrentAttack(m_currentDevoursSkillId, (ushort)(tempskillInfo.level + 1))+ "[-]";
                        temp_skillDesc = tempConf.skillDesc;
                        temp_skillDesc = temp_skillDesc.Replace("%s", param);
                    }
                    skillRight.transform.FindChild("lbl_skillDes").GetComponent<UILabel>().text = temp_skillDesc;
                }
                // Layout rules match the hero panel, but the coin cost comes from syntheticCost
                // and the centered positions from markers at the panel root.
                if (tempConf.diamondBaseLine[tempskillInfo.level - 1] == 0)
                {
                    if (tempConf.syntheticCost[tempskillInfo.level - 1] != 0)
                    {
                        m_beforSkillHaveCoin = true;
                        m_beforeSkillHaveDiamond = false;
                        devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/obj_btnDiamond").gameObject.SetActive(false);
                        GameObject obj_btnCoin = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/obj_btnCoin/btn_coin").gameObject;
                        obj_btnCoin.GetComponent<UIButtonMessage>().target = this.gameObject;
                        // The lone coin group is moved to the panel's center marker.
                        obj_btnCoin.transform.parent.transform.localPosition = devoursSkill.transform.FindChild("obj_centerPosition").transform.localPosition;
                        uint vcoins3 = 0;
                        vcoins3 = GlobalRef.s_ri.GetDevourCost(m_currentDevoursSkillId, EItemType.SKILL, (int)(ECurrenceType.CURRENCE_COIN));
                        obj_btnCoin.transform.FindChild("lbl_money").GetComponent<UILabel>().text = vcoins3.ToString();

                        SuccessProbobility(obj_btnCoin.transform.parent.FindChild("obj_tipsCoin").gameObject, tempConf.successRateGold[tempskillInfo.level - 1]);
                    }
                }
                else if (tempConf.syntheticCost[tempskillInfo.level - 1] == 0)
                {
                    if (tempConf.diamondBaseLine[tempskillInfo.level - 1] != 0)
                    {
                        m_beforeSkillHaveDiamond = true;
                        m_beforeCharHaveCoin = false;
                        devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/obj_btnCoin").gameObject.SetActive(false);
                        GameObject obj_btnDiamond = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/obj_btnDiamond").gameObject;
                        // The lone diamond group is moved to its center marker.
                        obj_btnDiamond.transform.localPosition = devoursSkill.transform.FindChild("obj_diamondCenterpositon").transform.localPosition;
                        obj_btnDiamond.transform.FindChild("btn_diamond").GetComponent<UIButtonMessage>().target = this.gameObject;
                        uint vcoins3 = 0;
                        vcoins3 = GlobalRef.s_ri.GetDevourCost(m_currentDevoursSkillId, EItemType.SKILL, (int)(ECurrenceType.CURRENCE_DIAMOND));
                        obj_btnDiamond.transform.FindChild("btn_diamond/lbl_money").GetComponent<UILabel>().text = vcoins3.ToString();

                        SuccessProbobility(obj_btnDiamond.transform.FindChild("obj_tipsDiamond").gameObject, tempConf.successRateGold[tempskillInfo.level - 1]);
                    }
                }
                else
                {
                    // Both costs present: both buttons keep their prefab positions and both
                    // before-flags are set.
                    GameObject obj_btnCoin = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/obj_btnCoin/btn_coin").gameObject; ;
                    obj_btnCoin.GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_beforSkillHaveCoin = true;
                    uint vcoins3 = 0;
                    vcoins3 = GlobalRef.s_ri.GetDevourCost(m_currentDevoursSkillId, EItemType.SKILL, (int)(ECurrenceType.CURRENCE_COIN));
                    obj_btnCoin.transform.FindChild("lbl_money").GetComponent<UILabel>().text = vcoins3.ToString();

                    SuccessProbobility(obj_btnCoin.transform.parent.FindChild("obj_tipsCoin").gameObject, tempConf.successRateGold[tempskillInfo.level - 1]);
                    GameObject obj_btnDiamond = devoursSkill.transform.FindChild("obj_forwardInfo/obj_skill/obj_btnDiamond").gameObject;
                    m_beforeSkillHaveDiamond = true;
                    obj_btnDiamond.transform.FindChild("btn_diamond").GetComponent<UIButtonMessage>().target = this.gameObject;
                    uint vmoney = 0;
                    vmoney = GlobalRef.s_ri.GetDevourCost(m_currentDevoursSkillId, EItemType.SKILL, (int)(ECurrenceType.CURRENCE_DIAMOND));
                    obj_btnDiamond.transform.FindChild("btn_diamond/lbl_money").GetComponent<UILabel>().text = vmoney.ToString();
                    SuccessProbobility(obj_btnDiamond.transform.FindChild("obj_tipsDiamond").gameObject, tempConf.successRateGold[tempskillInfo.level - 1]);
                }
            }
            
            // Opening a skill panel during step seven of stage three moves the guide to step
            // eight.
            if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
                GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE && 
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SEVEN) {
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.EIGHT;
                GameObject.Find ("MainLogic").GetComponent<NewbieGuide> ().StartNewbieGuide ();
            }
        }
    }
    
    public void OnTabelClick()
    {
        // Tab clicks advance the guide at two points: step three to four, or step five to six, of
        // stage three.
        if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
                GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE && 
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.THREE) {
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
                GameObject.Find ("MainLogic").GetComponent<NewbieGuide> ().StartNewbieGuide ();
            } else if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
                       GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE && 
                       GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FIVE) {
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
                GameObject.Find ("MainLogic").GetComponent<NewbieGuide> ().StartNewbieGuide ();
            }
    }
    
    public void UpdateSkillInfo()
    {
       SkillConf tempCardConfInfoSkill;
       tempCardConfInfoSkill = new SkillConf();
        SkillInfo tempCardInfo = new SkillInfo();
        // Refreshes the row under the skill panel with the skill's current description and level,
        // and hides its devour button once the level equals the max.
        if(GlobalRef.s_ri.GetSkillInfoById(m_currentDevoursSkillId, ref tempCardInfo))
        {
           if(SkillConfigManager.Instance().getSkillConfById(m_currentDevoursSkillId, out tempCardConfInfoSkill))
           {
                string temp_skillDesc = string.Empty;
                string[] nameArr = { "%s" };
                if (tempCardConfInfoSkill.skillDesc != null)
                {
                    string[] arr = tempCardConfInfoSkill.skillDesc.Split(nameArr, StringSplitOptions.None);
                    for (byte i = 0; i < arr.Length; i++)
                    {
                        temp_skillDesc += arr[i];
                        if (i == 0)
                        {
                            temp_skillDesc += GlobalRef.s_ri.GetSkillCurrentAttack(m_currentDevoursSkillId, tempCardInfo.level);
                        }
                    }

                    string param = string.Empty + GlobalRef.s_ri.GetSkillCurrentAttack(m_currentDevoursSkillId, tempCardInfo.level);
                    temp_skillDesc = tempCardConfInfoSkill.skillDesc;
                    temp_skillDesc = temp_skillDesc.Replace("%s", param);
                }
                // %s is replaced with the attack value for the stored level, without the color tag
                // used on the panel cards.
                m_currentDevoursSkillObj.transform.FindChild("obj_name/lbl_des").GetComponent<UILabel>().text = temp_skillDesc;

                if (tempCardConfInfoSkill.maxLevel == tempCardInfo.level)
                {
                    m_currentDevoursSkillObj.transform.FindChild("btn_devour").gameObject.SetActive(false);
                }//if
                m_currentDevoursSkillObj.transform.FindChild("obj_skillLv/lbl_currentLv").GetComponent<UILabel>().text = tempCardInfo.level.ToString();
                
           }//if
        }//if
    }//UpdateSkillInfo()
    
    /// <summary>
    /// 成功率的提示信息
    /// </summary>
    public void SuccessProbobility(GameObject showObj, ushort value_)
    {
        
        // Picks one of five hint sprites for the rate. Bands: exactly 10000 is the top sprite,
        // over 7500 up to 9900 the second, over 2500 up to 7500 the third, over 1000 up to 2500
        // the fourth; anything else, such as 1000 or 0, the last. Example: 8000 shows
        // spr_betterHigh.
        if (value_ == 10000)
        {
            showObj.transform.FindChild("spr_skyHigh").gameObject.SetActive(true);
            showObj.transform.FindChild("spr_betterHigh").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_high").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_middle").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_low").gameObject.SetActive(false);
        }
        else if (value_ > 7500 && value_ <= 9900)
        {
            showObj.transform.FindChild("spr_skyHigh").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_betterHigh").gameObject.SetActive(true);
            showObj.transform.FindChild("spr_high").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_middle").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_low").gameObject.SetActive(false);
        }
        else if (value_ > 2500 && value_ <= 7500)
        {
            showObj.transform.FindChild("spr_skyHigh").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_betterHigh").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_high").gameObject.SetActive(true);
            showObj.transform.FindChild("spr_middle").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_low").gameObject.SetActive(false);
        }
        else if (value_ > 1000 && value_ <= 2500)
        {
            showObj.transform.FindChild("spr_skyHigh").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_betterHigh").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_high").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_middle").gameObject.SetActive(true);
            showObj.transform.FindChild("spr_low").gameObject.SetActive(false);
        }
        else
        {
            showObj.transform.FindChild("spr_skyHigh").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_betterHigh").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_high").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_middle").gameObject.SetActive(false);
            showObj.transform.FindChild("spr_low").gameObject.SetActive(true);
        }
    }//@SuccessProbobility()
    
    /// <summary>
    /// 用银币强化英雄或技能
    /// </summary>
    public void CoinDevours(GameObject coin_)
    {
        // The hero button is three levels under obj_char (spr_bg, btn_coin, obj_btnCoin); the
        // skill button is two levels under obj_skill. These parent names decide which half of the
        // panel was pressed, so both checks break if the hierarchy changes.
        if(coin_.transform.parent.parent.parent.name == "obj_char")
        {
            // The price is read back from the label, so it must hold a plain number up to 65535;
            // ushort.Parse throws otherwise.
            ushort money = ushort.Parse(coin_.transform.parent.FindChild("lbl_money").GetComponent<UILabel>().text);
            if(GlobalRef.s_ri.m_myBase.gold >= money)
            {
                HeroInfo tempHeroInfo = new HeroInfo();
                if(GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref tempHeroInfo))
                {
                    // The hero may only level up below a cap of s_generalScore.Count plus
                    // ELVE_DEFINE. Example: with a cap of 15, level 14 sends the request and level
                    // 15 shows the restriction.
                    if(tempHeroInfo.level < ParseInstance.s_generalScore.Count + (int)ELevelUpEnum.ELVE_DEFINE)
                    {
                        LocalServer localServer = new LocalServer();
                        // The last argument picks the currency: 0 here for coin, 1 in
                        // DiamondDevours for diamond.
                        localServer.LocalServer_STRENGTHEN_CARD(GlobalRef.s_ri.m_goToDetailHeroId, 0);
                        // Both colliders are switched off so no second request can be sent;
                        // PlayTheAnimation turns them back on after a success and
                        // OnDevoursFailedSure after a failure. The diamond image button is set
                        // enabled first, then its collider switched off.
                        m_charCoinObj.transform.FindChild("btn_coin/spr_bg").GetComponent<BoxCollider>().enabled = false;
                        m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIImageButton>().isEnabled = true;
                        m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        // At the cap the buttons that were shown are hidden and the restriction
                        // label appears instead.
                        if(m_beforeCharHaveCoin)
                        {
                            coin_.transform.parent.parent.parent.FindChild("obj_btnCoin").gameObject.SetActive(false);
                        }
                        if(m_beforeCharHaveDiamond)
                        {
                            coin_.transform.parent.parent.parent.FindChild("obj_btnDiamond").gameObject.SetActive(false);
                        }
                        m_heroRestrict.SetActive(true);
                    }
                }
            }
            else
            {
                // Remembers coin as the shortage so the go-shop prompt's sure button opens the
                // coin tab.
                m_currentUnLockType = (ushort)EUnlockType.UNLOCK_COIN;
                m_devoursGoShop.SetActive(true);
                m_devoursGoShop.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                m_devoursGoShop.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的银币不够噢";
                m_devoursGoShop.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                m_devoursGoShop.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                m_devoursGoShop.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                m_devoursGoShop.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
                m_devoursGoShop.transform.FindChild("btn_cancel").gameObject.SetActive(true);
                m_devoursGoShop.transform.FindChild("btn_sure").gameObject.SetActive(true);
            }
        }
        
        if(coin_.transform.parent.parent.name == "obj_skill")
        {
            // The skill button is btn_coin itself, so its own child holds the price.
            ushort money = ushort.Parse(coin_.transform.FindChild("lbl_money").GetComponent<UILabel>().text);
            if(GlobalRef.s_ri.m_myBase.gold >= money)
            {
                SkillInfo tempSkillInfo = new SkillInfo();
                HeroInfo tempHeroInfo = new HeroInfo();
                if(GlobalRef.s_ri.GetSkillInfoById(m_currentDevoursSkillId, ref tempSkillInfo) &&
                   GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref tempHeroInfo))
                {
                    // A skill can only level up while its level is below the hero's. Example: hero
                    // 10, skill 9 sends the request; skill 10 shows the restriction.
                    if(tempSkillInfo.level < tempHeroInfo.level)
                    {
                        LocalServer localServer = new LocalServer();
                        // The last argument again picks the currency, 0 for coin.
                        localServer.LocalServer_STRENGTHEN_SKILL(GlobalRef.s_ri.m_goToDetailHeroId, m_currentDevoursSkillId, 0);
                        m_skillCoinObj.transform.FindChild("btn_coin").GetComponent<BoxCollider>().enabled = false;
                        m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        if(m_beforSkillHaveCoin)
                        {
                            // coin_'s parent is the obj_btnCoin group, so this hides the whole
                            // coin button.
                            coin_.transform.parent.gameObject.SetActive(false);
                        }
                        if(m_beforeSkillHaveDiamond)
                        {
                            coin_.transform.parent.parent.FindChild("obj_btnDiamond").gameObject.SetActive(false);
                        }
                        m_skillRestrict.SetActive(true);
                    }
                }
            }
            else
            {
                // Same shortage prompt on the skill panel's own go-shop object.
                m_currentUnLockType = (ushort)EUnlockType.UNLOCK_COIN;
                m_skillDevorsGoShop.SetActive(true);
                m_skillDevorsGoShop.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                m_skillDevorsGoShop.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的银币不够噢";
                m_skillDevorsGoShop.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                m_skillDevorsGoShop.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                m_skillDevorsGoShop.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                m_skillDevorsGoShop.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
                m_skillDevorsGoShop.transform.FindChild("btn_cancel").gameObject.SetActive(true);
                m_skillDevorsGoShop.transform.FindChild("btn_sure").gameObject.SetActive(true);
            }
        }
    }//@CoinDevours()
    
    /// <summary>
    /// 用钻石强化英雄或技能
    /// </summary>
    public void DiamondDevours(GameObject diamond_)
    {
        // Mirrors CoinDevours with the diamond balance, the diamond button paths and currency 1.
        if(diamond_.transform.parent.parent.parent.name == "obj_char")
        {
            ushort money = ushort.Parse(diamond_.transform.parent.FindChild("lbl_money").GetComponent<UILabel>().text);
            if(GlobalRef.s_ri.m_myBase.diamond >= money)
            {
                HeroInfo tempHeroInfo = new HeroInfo();
                if(GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref tempHeroInfo))
                {
                    if(tempHeroInfo.level < ParseInstance.s_generalScore.Count + (int)ELevelUpEnum.ELVE_DEFINE)
                    {
                        LocalServer localServer = new LocalServer();
                        // Same cap as the coin path; only the currency argument differs.
                        localServer.LocalServer_STRENGTHEN_CARD(GlobalRef.s_ri.m_goToDetailHeroId, 1);
                        m_charCoinObj.transform.FindChild("btn_coin/spr_bg").GetComponent<BoxCollider>().enabled = false;
                        m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIImageButton>().isEnabled = true;
                        m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        if(m_beforeCharHaveCoin)
                        {
                            diamond_.transform.parent.parent.parent.FindChild("obj_btnCoin").gameObject.SetActive(false);
                        }
                        if(m_beforeCharHaveDiamond)
                        {
                            diamond_.transform.parent.parent.parent.FindChild("obj_btnDiamond").gameObject.SetActive(false);
                        }
                        m_heroRestrict.SetActive(true);
                    }
                }
            }
            else
            {
                m_currentUnLockType = (ushort)EUnlockType.UNLOCK_DIAMOND;
                m_devoursGoShop.gameObject.SetActive(true);
                m_devoursGoShop.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                m_devoursGoShop.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的钻石不够噢";
                m_devoursGoShop.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                m_devoursGoShop.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                m_devoursGoShop.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                m_devoursGoShop.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
                m_devoursGoShop.transform.FindChild("btn_cancel").gameObject.SetActive(true);
                m_devoursGoShop.transform.FindChild("btn_sure").gameObject.SetActive(true);
            }
        }
        
        // Skill half: same skill-level-below-hero-level rule as CoinDevours.
        if(diamond_.transform.parent.parent.name == "obj_skill")
        {
            ushort money = ushort.Parse(diamond_.transform.FindChild("lbl_money").GetComponent<UILabel>().text);
            if(GlobalRef.s_ri.m_myBase.diamond >= money)
            {
                SkillInfo tempSkillInfo = new SkillInfo();
                HeroInfo tempHeroInfo = new HeroInfo();
                if(GlobalRef.s_ri.GetSkillInfoById(m_currentDevoursSkillId, ref tempSkillInfo) &&
                   GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref tempHeroInfo))
                {
                    if(tempSkillInfo.level < tempHeroInfo.level)
                    {
                        LocalServer localServer = new LocalServer();
                        // Currency 1 requests the diamond level-up for the stored skill.
                        localServer.LocalServer_STRENGTHEN_SKILL(GlobalRef.s_ri.m_goToDetailHeroId, m_currentDevoursSkillId, 1);
                        m_skillCoinObj.transform.FindChild("btn_coin").GetComponent<BoxCollider>().enabled = false;
                        m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        if(m_beforSkillHaveCoin)
                        {
                            diamond_.transform.parent.parent.FindChild("obj_btnCoin").gameObject.SetActive(false);
                        }
                        if(m_beforeSkillHaveDiamond)
                        {
                            // diamond_'s parent is the obj_btnDiamond group, so this hides the
                            // diamond button.
                            diamond_.transform.parent.gameObject.SetActive(false);
                        }
                        m_skillRestrict.SetActive(true);
                    }
                }
            }
            else
            {
                m_currentUnLockType = (ushort)EUnlockType.UNLOCK_DIAMOND;
                m_skillDevorsGoShop.gameObject.SetActive(true);
                m_skillDevorsGoShop.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                m_skillDevorsGoShop.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的钻石不够噢";
                m_skillDevorsGoShop.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                m_skillDevorsGoShop.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                m_skillDevorsGoShop.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                m_skillDevorsGoShop.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
                m_skillDevorsGoShop.transform.FindChild("btn_cancel").gameObject.SetActive(true);
                m_skillDevorsGoShop.transform.FindChild("btn_sure").gameObject.SetActive(true);
            }
        }
    }//@DiamondDevours()
    
    /// <summary>
    /// 强化成功后的动画，type为0是英雄，为1是技能
    /// </summary>
    public IEnumerator PlayTheAnimation(int type)
    {
        // Plays the success sound, spawns the effect, then rotates the preview cards. Type 0
        // animates the hero panel and type 1 the skill panel; any other type only plays the sound
        // and the effect.
        if(m_devoursSuccessAC != null)
        {
            NGUITools.PlaySound(m_devoursSuccessAC);
        }
        
        if(m_EffParent != null && m_EffStrenSuccess != null)
        {
            // The effect is placed under EffectPanel at a different local offset for each type and
            // removed one second later.
            GameObject tempEff = Instantiate(m_EffStrenSuccess) as GameObject;
            tempEff.transform.parent = m_EffParent;
            tempEff.transform.localScale = Vector3.one;
            if(type == 0)
            {
                tempEff.transform.localPosition = new Vector3(115, 0, 0);
            }
            else if(type == 1)
            {
                tempEff.transform.localPosition = new Vector3(0, 50, 0);
            }
            Destroy(tempEff, 1f);
        }
        
        if(type == 0)
        {
            // The count goes up before the modulo, so the first success is case 1. It is reset
            // when InitDevoursHero or DevoursHero sets up a fresh panel, so each new hero panel
            // starts the rotation at case 1.
            m_devoursCount++;
            // objArrow is the spr_arrow next to the original left card; m_objArrow2 is the second
            // arrow. With three cards and two arrows, the roles repeat every six successes.
            GameObject objArrow = objLeftMove.transform.parent.FindChild("spr_arrow").gameObject;
            HeroConf heroConf = new HeroConf();
            HeroInfo heroInfo = new HeroInfo();
            // Nothing moves unless both the hero info and its config are found; the count has
            // still gone up.
            if(GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref heroInfo) &&
               HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_goToDetailHeroId, out heroConf))
            {
                //三张英雄卡和两支箭头按强化次数轮换
                GameObject outHero   = null;
                GameObject outArrow  = null;
                GameObject nextHero  = null;
                GameObject nextArrow = null;
                GameObject rightHero = null;
                // Roles by count: out leaves to the left, next becomes the left card, right
                // becomes the preview. Example: count 1 sends the original left card out and
                // brings the original right card in; count 2 sends that card out in turn.
                switch(m_devoursCount % 6)
                {
                    case 1:
                        outHero = objLeftMove;    outArrow = objArrow;
                        nextHero = objRightMove;  nextArrow = m_objArrow2;  rightHero = objRight2Move;
                        break;
                    case 2:
                        outHero = objRightMove;   outArrow = m_objArrow2;
                        nextHero = objRight2Move; nextArrow = objArrow;     rightHero = objLeftMove;
                        break;
                    case 3:
                        outHero = objRight2Move;  outArrow = objArrow;
                        nextHero = objLeftMove;   nextArrow = m_objArrow2;  rightHero = objRightMove;
                        break;
                    case 4:
                        outHero = objLeftMove;    outArrow = m_objArrow2;
                        nextHero = objRightMove;  nextArrow = objArrow;     rightHero = objRight2Move;
                        break;
                    case 5:
                        outHero = objRightMove;   outArrow = objArrow;
                        nextHero = objRight2Move; nextArrow = m_objArrow2;  rightHero = objLeftMove;
                        break;
                    case 0:
                        outHero = objRight2Move;  outArrow = m_objArrow2;
                        nextHero = objLeftMove;   nextArrow = objArrow;     rightHero = objRightMove;
                        break;
                    default:
                        yield break;
                }
                
                // The outgoing card and arrow always leave over 0.8 seconds, whether or not the
                // hero is now at max.
                iTween.MoveTo(outHero, iTween.Hash("position", m_objCharLeftOutPostiont, "islocal", true, "time", 0.8f));
                iTween.MoveTo(outArrow, iTween.Hash("position", m_objArrowOutPostion, "islocal", true, "time", 0.8f));
                // At max level the buttons are hidden, the next card moves to the center marker
                // and the full-level label slides in; the preview and arrow stay where they are.
                if(heroConf.maxLevel == heroInfo.level)
                {
                    if(m_charCoinObj.activeSelf)
                    {
                        m_charCoinObj.SetActive(false);
                    }
                    if(m_charDiamondObj.activeSelf)
                    {
                        m_charDiamondObj.SetActive(false);
                    }
                    iTween.MoveTo(nextHero, iTween.Hash("position", m_heroCenterPosition, "islocal", true, "time", 0.8f));
                    iTween.MoveTo(m_fullLvObj, iTween.Hash("position", m_fullLvCenterPosition, "islocal", true, "time", 0.8f));
                }
                else
                {
                    // Below max, the next card takes the left slot, the preview card is refilled
                    // and brought in on the right, and the next arrow moves between them.
                    iTween.MoveTo(nextHero, iTween.Hash("position", m_objLeftFistPositon, "islocal", true, "time", 0.8f));
                    // NextHeroInfo picks the card to refill with count modulo 3, which always
                    // matches rightHero here, so the card moving into the preview slot shows level
                    // + 1.
                    NextHeroInfo();
                    iTween.MoveTo(nextArrow, iTween.Hash("position", m_objArrowCenterPositon, "islocal", true, "time", 0.8f));
                    iTween.MoveTo(rightHero, iTween.Hash("position", m_objRightFirstPositon, "islocal", true, "time", 0.8f));
                    // Runs as its own coroutine, so the buttons change while the cards move.
                    StartCoroutine(ChangeCharDiamondVal(heroConf, heroInfo));
                    // Waits past the 0.8 second tweens before the outgoing card and arrow are
                    // snapped back to the right2 start, ready to come in again as a preview.
                    yield return new WaitForSeconds(1.1f);
                    if(outHero != null)
                    {
                        outHero.transform.localPosition = m_objRight2FirstPositon;
                    }
                    if(outArrow != null)
                    {
                        outArrow.transform.localPosition = m_objArrow2FirstPostion;
                    }
                    // Colliders turned off by CoinDevours or DiamondDevours come back on 1.3
                    // seconds after the start, once the cards have settled.
                    yield return new WaitForSeconds(0.2f);
                    if(m_charCoinObj != null)
                    {
                        m_charCoinObj.transform.FindChild("btn_coin/spr_bg").GetComponent<BoxCollider>().enabled = true;
                    }
                    if(m_charDiamondObj != null)
                    {
                        m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<BoxCollider>().enabled = true;
                    }
                }
            }
        }
        
        if(type == 1)
        {
            // Skill panel rotation works like the hero one, with its own count.
            m_devoursCount_Skill++;
            SkillConf skillConf = new SkillConf();
            SkillInfo skillInfo = new SkillInfo();
            if(GlobalRef.s_ri.GetSkillInfoById(m_currentDevoursSkillId, ref skillInfo) &&
               SkillConfigManager.Instance().getSkillConfById(m_currentDevoursSkillId, out skillConf))
            {
                GameObject outSkill      = null;
                GameObject outSkillArrow = null;
                GameObject nextSkill     = null;
                GameObject nextSkillArrow = null;
                GameObject rightSkill    = null;
                Vector3 nextCenterPos    = Vector3.zero;
                Vector3 nextLeftPos      = Vector3.zero;
                Vector3 rightPos         = Vector3.zero;
                // The original left card has its own markers, so whenever it becomes next or
                // right, its positions come from the m_skillLeftSelf values instead of the shared
                // ones.
                switch(m_devoursCount_Skill % 6)
                {
                    case 1:
                        outSkill = objleftMove_Skill;   outSkillArrow = m_skillArrowObj;
                        nextSkill = objRightMove_Skill; nextCenterPos = m_objSkillCenterPosition; nextLeftPos = m_objSkillLeftPosition;
                        nextSkillArrow = m_skillArrow2Obj;
                        rightSkill = m_skillRight2Obj;  rightPos = m_objSkillRightPosition;
                        break;
                    case 2:
                        outSkill = objRightMove_Skill;  outSkillArrow = m_skillArrow2Obj;
                        nextSkill = m_skillRight2Obj;   nextCenterPos = m_objSkillCenterPosition; nextLeftPos = m_objSkillLeftPosition;
                        nextSkillArrow = m_skillArrowObj;
                        rightSkill = objleftMove_Skill; rightPos = m_skillLeftSelfRightPosition;
                        break;
                    case 3:
                        outSkill = m_skillRight2Obj;    outSkillArrow = m_skillArrowObj;
                        nextSkill = objleftMove_Skill;  nextCenterPos = m_skillLeftSelfCcenterPositon; nextLeftPos = m_skillLeftSelfPosition;
                        nextSkillArrow = m_skillArrow2Obj;
                        rightSkill = objRightMove_Skill; rightPos = m_objSkillRightPosition;
                        break;
                    case 4:
                        outSkill = objleftMove_Skill;   outSkillArrow = m_skillArrow2Obj;
                        nextSkill = objRightMove_Skill; nextCenterPos = m_objSkillCenterPosition; nextLeftPos = m_objSkillLeftPosition;
                        nextSkillArrow = m_skillArrowObj;
                        rightSkill = m_skillRight2Obj;  rightPos = m_objSkillRightPosition;
                        break;
                    case 5:
                        outSkill = objRightMove_Skill;  outSkillArrow = m_skillArrowObj;
                        nextSkill = m_skillRight2Obj;   nextCenterPos = m_objSkillCenterPosition; nextLeftPos = m_objSkillLeftPosition;
                        nextSkillArrow = m_skillArrow2Obj;
                        rightSkill = objleftMove_Skill; rightPos = m_skillLeftSelfRightPosition;
                        break;
                    case 0:
                        outSkill = m_skillRight2Obj;    outSkillArrow = m_skillArrow2Obj;
                        nextSkill = objleftMove_Skill;  nextCenterPos = m_skillLeftSelfCcenterPositon; nextLeftPos = m_skillLeftSelfPosition;
                        nextSkillArrow = m_skillArrowObj;
                        rightSkill = objRightMove_Skill; rightPos = m_objSkillRightPosition;
                        break;
                    default:
                        yield break;
                }
                
                // The outgoing card and arrow both go to the same out marker.
                iTween.MoveTo(outSkill, iTween.Hash("position", m_objSkillOutPotion, "islocal", true, "time", 0.8f));
                iTween.MoveTo(outSkillArrow, iTween.Hash("position", m_objSkillOutPotion, "islocal", true, "time", 0.8f));
                // At max level the currency buttons hide and the next card and the full-level
                // label move to the center.
                if(skillConf.maxLevel == skillInfo.level)
                {
                    if(m_skillCoinObj.activeSelf)
                    {
                        m_skillCoinObj.SetActive(false);
                    }
                    if(m_skillDiamondObj.activeSelf)
                    {
                        m_skillDiamondObj.SetActive(false);
                    }
                    iTween.MoveTo(nextSkill, iTween.Hash("position", nextCenterPos, "islocal", true, "time", 0.8f));
                    iTween.MoveTo(m_skillFullLvObj, iTween.Hash("position", m_objSkillFullLvCenterPositon, "islocal", true, "time", 0.8f));
                }
                else
                {
                    // NextSkillInfo refills the card chosen by count modulo 3, which matches
                    // rightSkill in each case, before the preview moves in.
                    iTween.MoveTo(nextSkill, iTween.Hash("position", nextLeftPos, "islocal", true, "time", 0.8f));
                    NextSkillInfo();
                    iTween.MoveTo(nextSkillArrow, iTween.Hash("position", m_skillArrowFirstPosition, "islocal", true, "time", 0.8f));
                    iTween.MoveTo(rightSkill, iTween.Hash("position", rightPos, "islocal", true, "time", 0.8f));
                    StartCoroutine(ChangeSkillDiamondVal(skillConf, skillInfo));
                    // Same timing as the hero path: snap back after 1.1 seconds, colliders on
                    // after 0.2 more.
                    yield return new WaitForSeconds(1.1f);
                    if(outSkill != null)
                    {
                        outSkill.transform.localPosition = m_objSkillRight2FirstPosition;
                    }
                    if(outSkillArrow != null)
                    {
                        outSkillArrow.transform.localPosition = m_skillArrow2FirstPosition;
                    }
                    yield return new WaitForSeconds(0.2f);
                    if(m_skillCoinObj.transform.FindChild("btn_coin").gameObject != null)
                    {
                        m_skillCoinObj.transform.FindChild("btn_coin").GetComponent<BoxCollider>().enabled = true;
                    }
                    if(m_skillDiamondObj.transform.FindChild("btn_diamond").gameObject != null)
                    {
                        m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<BoxCollider>().enabled = true;
                    }
                }
            }
        }
    }//@PlayTheAnimation()
    
    public void NextHeroInfo()
    {
        GameObject nextHero = null;
        // Picks the card about to become the preview. Example: after the first success the count
        // is 1, 1 % 3 is 1, so objRight2Move is filled; a count of 2 fills objLeftMove and 3 fills
        // objRightMove.
        if(m_devoursCount % 3 == 2)
        {
            nextHero = objLeftMove;
        }
        else if(m_devoursCount % 3 == 0)
        {
            nextHero = objRightMove;
        }
        else
        {
            nextHero = objRight2Move;
        }
        
        if(nextHero != null)
        {
            HeroInfo tempHeroInfo = new HeroInfo();
            if(GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref tempHeroInfo))
            {
                // The card shows the level after the one now stored, with that level's attributes.
                nextHero.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = (tempHeroInfo.level + 1).ToString();
                HeroConf tempHeroConf = new HeroConf();
                if(HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_goToDetailHeroId, out tempHeroConf))
                {
                    ushort[] heroCurrentAtrribute = GlobalRef.s_ri.GetHeroCurrentAtrribute((ushort)(tempHeroInfo.level + 1), tempHeroInfo.heroId);
                    nextHero.transform.FindChild("wind/lib_wind").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WIND].ToString();
                    nextHero.transform.FindChild("earth/lib_earth").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_EARTH].ToString();
                    nextHero.transform.FindChild("water/lib_water").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WATER].ToString();
                    nextHero.transform.FindChild("fire/lib_fire").GetComponent<UILabel>().text = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_FIRE].ToString();

                    ushort[] maxCountAttribute = GlobalRef.s_ri.GetHeroCurrentAtrribute(tempHeroConf.maxLevel, tempHeroInfo.heroId);
                    // Sliders use the same max-level divisors as the panel setup.
                    nextHero.transform.FindChild("wind").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WIND] * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_WIND];
                    nextHero.transform.FindChild("earth").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_EARTH] * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_EARTH];
                    nextHero.transform.FindChild("water").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_WATER] * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_WATER];
                    nextHero.transform.FindChild("fire").GetComponent<UISlider>().value = heroCurrentAtrribute[(int)EAttributeIndex.INDEX_FIRE] * 1f / maxCountAttribute[(int)EAttributeIndex.INDEX_FIRE];
                }
            }
        }
    }//@NextHeroInfo()
    
    public void CloseTheSurface()
    {
        // Closing ends the skill rotation, so the next skill panel starts again at case 1; the
        // click guard is released too.
        m_devoursCount_Skill = 0;
        m_haveDevoursBtnPress = false;
        // The row under the panel is only refreshed if a skill level-up succeeded in this session.
        if(devoursSkill != null && m_devoursWhetherSuccess)
        {
            UpdateSkillInfo();
        }
        if(devoursHero != null)
        {
            // Panels are hidden, not destroyed; the next DevoursHero or DevoursSkill destroys
            // them.
            devoursHero.SetActive(false);
        }
        if(devoursSkill != null)
        {
            devoursSkill.SetActive(false);
        }
        m_devoursWhetherSuccess = false;
        
        // Closing during step five of stage three moves the guide to step six and restarts it.
        if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
           GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE && 
           GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FIVE) {
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
            GameObject.Find ("MainLogic").GetComponent<NewbieGuide> ().StartNewbieGuide ();
        }
    }//@CloseTheSurface()
    
    public void OnDevoursCancel()
    {
        // Hides every prompt that may be open and releases the click guard.
        if(m_objErrorMsg != null)
        {
            m_objErrorMsg.SetActive(false);
        }
        if(m_devoursGoShop != null)
        {
            m_devoursGoShop.SetActive(false);
        }
        if(m_skillDevorsGoShop != null)
        {
            m_skillDevorsGoShop.SetActive(false);
        }
        m_haveDevoursBtnPress = false;
    }//@OnDevoursCancel()
    
    public void OnDevoursSure()
    {
        // Sure buttons act on the stored type. Stamina, card level and stage shortages only close
        // the prompt; coin opens the shop with type 1 and diamond with type 0, both with return
        // level 3.
        switch(m_currentUnLockType)
        {
            case (int)EUnlockType.UNLOCK_STAMINA:
            case (int)EUnlockType.UNLOCK_CARD_LEVEL:
            case (int)EUnlockType.UNLOCK_BREAK_THROUGH_MONSTER_ID:
                m_objErrorMsg.SetActive(false);
                m_haveDevoursBtnPress = false;
                break;
            
            case (int)EUnlockType.UNLOCK_COIN:
                Shop.s_shopType = 1;
                Shop.s_shopReturnLevel = 3;
                m_haveDevoursBtnPress = false;
                // The scene load starts before the wait overlay is switched on.
                GlobalRef.LoadSceneLevel("Shop");
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT,true);
                break;
            
            case (int)EUnlockType.UNLOCK_DIAMOND:
                Shop.s_shopType = 0;
                Shop.s_shopReturnLevel = 3;
                m_haveDevoursBtnPress = false;
                GlobalRef.LoadSceneLevel("Shop");
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT,true);
                break;
            
            default:
                break;
        }//switch
    }//@OnDevoursSure()
    
    public void OnDevoursFailedSure()
    {
        // Closes the failure panel and turns the panel's currency colliders back on, since the
        // request had switched them off.
        if(m_objDevoursFailed != null)
        {
            m_objDevoursFailed.SetActive(false);
            // Only one panel's buttons are enabled again: the skill panel's while it is shown,
            // else the hero panel's.
            if(devoursHero != null && (devoursSkill == null || !devoursSkill.activeInHierarchy))
            {
                if(m_charCoinObj != null)
                {
                    m_charCoinObj.transform.FindChild("btn_coin/spr_bg").GetComponent<BoxCollider>().enabled = true;
                }
                if(m_charDiamondObj != null)
                {
                    m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<BoxCollider>().enabled = true;
                }
            }
            else if(devoursSkill != null)
            {
                if(m_skillCoinObj.transform.FindChild("btn_coin").gameObject != null)
                {
                    m_skillCoinObj.transform.FindChild("btn_coin").GetComponent<BoxCollider>().enabled = true;
                }
                if(m_skillDiamondObj.transform.FindChild("btn_diamond").gameObject != null)
                {
                    m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }//@OnDevoursFailedSure()
    
    public void OnHeroContinueClick()
    {
        if(devoursHero != null)
        {
            // DestroyImmediate leaves devoursHero pointing at a destroyed object, which Unity's
            // null comparison treats as null, so the later devoursHero != null checks are false.
            DestroyImmediate(devoursHero);
        }
    }//@OnHeroContinueClick()
    
    public void OnSkillContinueClick()
    {
        if(devoursSkill != null)
        {
            // Destroys the panel, resets the guard and the skill count, and reopens a panel for
            // the same skill through the row's own devour button, so the new panel starts from its
            // current level.
            DestroyImmediate(devoursSkill);
            m_haveDevoursBtnPress = false;
            m_devoursCount_Skill = 0;
            DevoursSkill(m_currentDevoursSkillObj.transform.FindChild("btn_devour").gameObject);
            // The row is refreshed after the new panel is built, so both show the same level.
            UpdateSkillInfo();
        }
    }//@OnSkillContinueClick()
    
    /// <summary>
    /// 英雄强化后刷新银币和钻石按钮
    /// </summary>
    public IEnumerator ChangeCharDiamondVal(HeroConf hero_, HeroInfo heroInfo_)
    {
        // Shows or hides each currency button by the costs at index level - 1 of the new level,
        // then moves buttons to match the change from the layout stored in the before-flags.
        bool haveCoinDevours    = false;
        bool haveDiamondDevours = false;
        
        if(hero_.diamondBaseLine[heroInfo_.level - 1] > 0)
        {
            haveDiamondDevours = true;
            // The image button is set enabled and then its collider switched off, so it cannot be
            // clicked until PlayTheAnimation turns the collider back on.
            m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIImageButton>().isEnabled = true;
            m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<BoxCollider>().enabled = false;
            m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_charDiamondObj.SetActive(true);
            m_charDiamondObj.transform.FindChild("btn_diamond/lbl_money").GetComponent<UILabel>().text = GlobalRef.s_ri.GetDevourCost(hero_.id, EItemType.HERO, (int)(ECurrenceType.CURRENCE_DIAMOND)).ToString();
            SuccessProbobility(m_charDiamondObj.transform.FindChild("obj_tipsDiamond").gameObject, hero_.successRateGold[heroInfo_.level - 1]);
        }
        else
        {
            m_charDiamondObj.SetActive(false);
        }
        
        // A coin cost above 0 brings the coin button back with that level's price and hint.
        if(hero_.baseSyntheticCostGold[heroInfo_.level - 1] > 0)
        {
            haveCoinDevours = true;
            m_charCoinObj.SetActive(true);
            m_charCoinObj.transform.FindChild("btn_coin/spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_charCoinObj.transform.FindChild("btn_coin/lbl_money").GetComponent<UILabel>().text = GlobalRef.s_ri.GetDevourCost(hero_.id, EItemType.HERO, (int)(ECurrenceType.CURRENCE_COIN)).ToString();
            SuccessProbobility(m_charCoinObj.transform.FindChild("obj_tipsCoin").gameObject, hero_.successRateGold[heroInfo_.level - 1]);
        }
        else
        {
            m_charCoinObj.SetActive(false);
        }
        
        // From both buttons to no coin, the diamond button slides to the center in 0.4 seconds.
        if(m_beforeCharHaveCoin && m_beforeCharHaveDiamond)
        {
            if(!haveCoinDevours)
            {
                m_beforeCharHaveCoin = false;
                m_beforeCharHaveDiamond = true;
                m_charCoinObj.SetActive(false);
                m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIImageButton>().isEnabled = true;
                m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<BoxCollider>().enabled = false;
                iTween.MoveTo(m_charDiamondObj, iTween.Hash("position", m_heroDiamondCenterPosition, "islocal", true, "time", 0.4f));
            }
            if(haveCoinDevours && haveDiamondDevours)
            {
                m_beforeCharHaveCoin = true;
                m_beforeCharHaveDiamond = true;
            }
        }
        else if(m_beforeCharHaveCoin)
        {
            // From coin alone: no diamond keeps coin alone; both costs slide the coin button to
            // its first marker to make room, then wait the 0.8 seconds of the move.
            if(!haveDiamondDevours)
            {
                m_beforeCharHaveCoin = true;
                m_beforeCharHaveDiamond = false;
                m_charDiamondObj.SetActive(false);
            }
            if(haveCoinDevours && haveDiamondDevours)
            {
                m_beforeCharHaveCoin = true;
                m_beforeCharHaveDiamond = true;
                m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<UIImageButton>().isEnabled = true;
                m_charDiamondObj.transform.FindChild("btn_diamond/spr_bg").GetComponent<BoxCollider>().enabled = false;
                iTween.MoveTo(m_charCoinObj, iTween.Hash("position", m_heroCoinFirstPosition, "islocal", true, "time", 0.8f));
                yield return new WaitForSeconds(0.8f);
            }
            else if(!haveCoinDevours && haveDiamondDevours)
            {
                // From coin alone to diamond alone, the diamond button is placed at the center at
                // once. A start from diamond alone matches no branch, so the buttons only show or
                // hide in place.
                m_beforeCharHaveCoin = false;
                m_beforeCharHaveDiamond = true;
                m_charDiamondObj.transform.localPosition = m_heroDiamondCenterPosition;
            }
        }
    }//@ChangeCharDiamondVal()
    
    /// <summary>
    /// 技能强化后刷新银币和钻石按钮
    /// </summary>
    public IEnumerator ChangeSkillDiamondVal(SkillConf skillConf, SkillInfo skillInfo)
    {
        // Skill version of ChangeCharDiamondVal, with syntheticCost as the coin cost and the skill
        // markers as targets.
        bool haveCoinDevours    = false;
        bool haveDiamondDevours = false;
        
        if(skillConf.diamondBaseLine[skillInfo.level - 1] > 0)
        {
            haveDiamondDevours = true;
            // Both colliders are switched off while the cards move; PlayTheAnimation turns them
            // back on after 1.3 seconds.
            m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<BoxCollider>().enabled = false;
            m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_skillDiamondObj.SetActive(true);
            m_skillDiamondObj.transform.FindChild("btn_diamond/lbl_money").GetComponent<UILabel>().text = GlobalRef.s_ri.GetDevourCost(skillInfo.skillId, EItemType.SKILL, (int)(ECurrenceType.CURRENCE_DIAMOND)).ToString();
            SuccessProbobility(m_skillDiamondObj.transform.FindChild("obj_tipsDiamond").gameObject, skillConf.successRateGold[skillInfo.level - 1]);
        }
        else
        {
            m_skillDiamondObj.SetActive(false);
        }
        
        if(skillConf.syntheticCost[skillInfo.level - 1] > 0)
        {
            haveCoinDevours = true;
            m_skillCoinObj.SetActive(true);
            m_skillCoinObj.transform.FindChild("btn_coin").GetComponent<BoxCollider>().enabled = false;
            m_skillCoinObj.transform.FindChild("btn_coin").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_skillCoinObj.transform.FindChild("btn_coin/lbl_money").GetComponent<UILabel>().text = GlobalRef.s_ri.GetDevourCost(skillInfo.skillId, EItemType.SKILL, (int)(ECurrenceType.CURRENCE_COIN)).ToString();
            SuccessProbobility(m_skillCoinObj.transform.FindChild("obj_tipsCoin").gameObject, skillConf.successRateGold[skillInfo.level - 1]);
        }
        else
        {
            m_skillCoinObj.SetActive(false);
        }
        
        // From both buttons to no coin, the diamond button slides to the center in 0.4 seconds.
        if(m_beforSkillHaveCoin && m_beforeSkillHaveDiamond)
        {
            if(!haveCoinDevours)
            {
                m_beforSkillHaveCoin = false;
                m_beforeSkillHaveDiamond = true;
                m_skillCoinObj.SetActive(false);
                m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<UIImageButton>().isEnabled = true;
                m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<BoxCollider>().enabled = false;
                iTween.MoveTo(m_skillDiamondObj, iTween.Hash("position", m_objSkillDiamondCenterPosition, "islocal", true, "time", 0.4f));
            }
            if(haveCoinDevours && haveDiamondDevours)
            {
                m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<UIImageButton>().isEnabled = true;
                m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<BoxCollider>().enabled = false;
                m_skillCoinObj.transform.FindChild("btn_coin").GetComponent<BoxCollider>().enabled = false;
                m_beforSkillHaveCoin = true;
                m_beforeSkillHaveDiamond = true;
            }
        }
        else if(m_beforSkillHaveCoin)
        {
            if(!haveDiamondDevours)
            {
                m_beforSkillHaveCoin = true;
                m_beforeSkillHaveDiamond = false;
                m_skillDiamondObj.SetActive(false);
            }
            // From coin alone to both, the coin button slides to its first marker in 0.8 seconds
            // before the diamond button is aimed at this object again.
            if(haveCoinDevours && haveDiamondDevours)
            {
                m_beforSkillHaveCoin = true;
                m_beforeSkillHaveDiamond = true;
                m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<UIImageButton>().isEnabled = true;
                m_skillDiamondObj.transform.FindChild("btn_diamond").GetComponent<BoxCollider>().enabled = false;
                m_skillCoinObj.transform.FindChild("btn_coin").GetComponent<BoxCollider>().enabled = false;
                iTween.MoveTo(m_skillCoinObj, iTween.Hash("position", m_objSkillCoinFirstPosition, "islocal", true, "time", 0.8f));
                yield return new WaitForSeconds(0.8f);
                GameObject tempBtnDiamond = m_skillDiamondObj.transform.FindChild("btn_diamond").gameObject;
                tempBtnDiamond.GetComponent<UIButtonMessage>().target = this.gameObject;
            }
            else if(!haveCoinDevours && haveDiamondDevours)
            {
                // From coin alone to diamond alone, the diamond button is placed at the center at
                // once.
                m_beforSkillHaveCoin = false;
                m_beforeSkillHaveDiamond = true;
                m_skillDiamondObj.transform.localPosition = m_objSkillDiamondCenterPosition;
            }
        }
    }//@ChangeSkillDiamondVal()
    
    public void NextSkillInfo()
    {
        // Same modulo 3 choice as NextHeroInfo: 1 fills m_skillRight2Obj, 2 the original left
        // card, 0 the original right card.
        GameObject nextSkill = null;
        if(m_devoursCount_Skill % 3 == 2)
        {
            nextSkill = objleftMove_Skill;
        }
        else if(m_devoursCount_Skill % 3 == 0)
        {
            nextSkill = objRightMove_Skill;
        }
        else
        {
            nextSkill = m_skillRight2Obj;
        }
        
        if(nextSkill != null)
        {
            SkillInfo tempskillInfo = new SkillInfo();
            SkillConf tempConf = new SkillConf();
            if(GlobalRef.s_ri.GetSkillInfoById(m_currentDevoursSkillId, ref tempskillInfo) &&
               SkillConfigManager.Instance().getSkillConfById(m_currentDevoursSkillId, out tempConf))
            {
                UILocalize lbl_name = nextSkill.transform.FindChild("lbl_name").GetComponent<UILocalize>();
                if (lbl_name != null)
                {
                    string key = m_currentDevoursSkillId.ToString();
                    SkillConfigManager.Instance().GetSkillName(ref key);
                    lbl_name.key = key;
                    lbl_name.Localize();
                }

                UIAtlas atlas = null;
                GlobalRef.s_gr.GetAtlas(tempConf.iconName, EItemType.SKILL, out atlas);
                if (atlas != null)
                {
                    nextSkill.transform.FindChild("spr_icon").GetComponent<UISprite>().atlas = atlas;
                }
                nextSkill.transform.FindChild("spr_icon").GetComponent<UISprite>().spriteName = tempConf.iconName.ToString();
                nextSkill.transform.FindChild("lbl_lv").GetComponent<UILabel>().text = (tempskillInfo.level + 1).ToString();
                string temp_skillDesc = string.Empty;
                string[] nameArr = { "%s" };
                if (tempConf.skillDesc != null)
                {
                    string[] arr = tempConf.skillDesc.Split(nameArr, StringSplitOptions.None);
                    for (byte i = 0; i < arr.Length; i++)
                    {
                        temp_skillDesc += arr[i];
                        if (i == 0)
                        {
                            temp_skillDesc += GlobalRef.s_ri.GetSkillCurrentAttack(m_currentDevoursSkillId, (ushort)(tempskillInfo.level + 1));
                        }
                    }

                    string param = "[cd2626]" + GlobalRef.s_ri.GetSkillCurrentAttack(m_currentDevoursSkillId, (ushort)(tempskillInfo.level + 1)) + "[-]";
                    temp_skillDesc = tempConf.skillDesc;
                    temp_skillDesc = temp_skillDesc.Replace("%s", param);
                }
                nextSkill.transform.FindChild("lbl_skillDes").GetComponent<UILabel>().text = temp_skillDesc;
            }
        }
    }//@NextSkillInfo()
    
    /// <summary>
    /// 最高攻击属性不低于最低属性两倍时返回其序号，否则返回4
    /// </summary>
    public ushort OnCalculateProperty(HeroConf heroConf)
    {
        // Reads the first four entries of attack; the array must have at least four, and all four
        // must be nonzero, since dividing by a zero minimum throws.
        ushort minAttack = heroConf.attack[0];
        ushort maxAttack = heroConf.attack[0];
        ushort maxIndex  = 0;
        for(int i = 1; i < 4; ++i)
        {
            if(heroConf.attack[i] < minAttack)
            {
                minAttack = heroConf.attack[i];
            }
            // Strict greater-than keeps the first index on ties for the maximum.
            if(heroConf.attack[i] > maxAttack)
            {
                maxAttack = heroConf.attack[i];
                maxIndex = (ushort)i;
            }
        }
        // Integer division truncates. Example: 25 / 8 is 3, so index 1 is returned for attacks 10,
        // 25, 12, 8; for 10, 19, 12, 10 the result is 19 / 10 = 1, so 4 is returned.
        if(maxAttack / minAttack >= 2)
        {
            return maxIndex;
        }
        return 4;
    }//@OnCalculateProperty()
    
    public void HeroIsUnlockAllClick()
    {
        // Shows the go-unlock prompt that the devour and unlock buttons lead to while the hero is
        // not owned.
        if(m_goUnlockMsg != null)
        {
            m_goUnlockMsg.SetActive(true);
        }
    }//@HeroIsUnlockAllClick()
    
    public void GoToUnlockFace()
    {
        // The prompt's sure button leaves the screen by the same return path as the back button.
        OnHeroDetailBack();
    }//@GoToUnlockFace()
    
    public void CancelGoUnlock()
    {
        // Closes the go-unlock prompt without changing any other state.
        if(m_goUnlockMsg != null)
        {
            m_goUnlockMsg.SetActive(false);
        }
    }//@CancelGoUnlock()
}
