/*
 * Reveals a 1-, 5- or 10-item draw result on one of three panels, for either heroes or skills.
 * FixedUpdate polls a shared request in GlobalRef.s_ri, opens the panel whose size matches
 * m_lotteryList.Count and sets its bag sprite. A bag button handler then starts a coroutine that
 * hides the bag, drops a card effect over each slot in turn, fills each slot from the hero or
 * skill config, and finally lays out the Get and Again buttons. The Get and Again handlers reset
 * and close the panel, and Again also sends a new draw request. The m_bCurrYinBi flag, set from
 * outside through BCurrYinBi, picks the bag sprites, the effect prefabs and which Lottery check
 * decides whether Again is offered.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Needs a Lottery component on the same GameObject and the three panel roots assigned in the
/// Inspector; all three panels use the same child names, so one set of lookups fits each.
/// </summary>
public class LotteryNew : MonoBehaviour
{
    /// <summary>
    /// Delays in seconds used by the reveal coroutines; a 5-card reveal shows its first head at 0.1
    /// + 1 + 0.3 = 1.4 s after the bag is pressed, each next head 0.3 s later, the last at 2.6 s,
    /// and the buttons at 2.9 s.
    /// </summary>
    private float m_ripTime = 0.1f;             //撕开动画时间
    private float m_outCardTime = 1f;           //抽取动画时间
    private float m_dropCardTime = 0.3f;        //脱落牌时间
    private float m_showBtnTime = 0.3f;         //显示按钮时间
    /// <summary>
    /// Hero slots are scaled down on the 5 and 10 panels, while the single-hero slot is set to
    /// scale one; every slot keeps a z scale of 1.
    /// </summary>
    private float m_heroScal5 = 0.7f;           //5连抽将领缩放
    private float m_heroScal10 = 0.6f;          //10连抽将领缩放
    /// <summary>
    /// All three skill scales are 1.1, so skill icons are enlarged by the same amount on every
    /// panel.
    /// </summary>
    private float m_skillScal1 = 1.1f;          //本连抽技能缩放
    private float m_skillScal5 = 1.1f;          //5连抽技能缩放
    private float m_skillScal10 = 1.1f;         //10连抽技能缩放
    /// <summary>
    /// Each drop effect lives longer than m_dropCardTime, so up to four overlap during a 5 or 10
    /// reveal: spawned at 0, 0.3, 0.6 and 0.9 s, the first is removed at 1.0 s.
    /// </summary>
    private float m_destroyDropTime = 1f;       //销毁脱落牌时间

    /// <summary>
    /// Start finds these panels' children by fixed names, so each must contain btn_again, btn_get,
    /// btn_bag, obj_title, spr_click and obj_head1 to obj_headN, each with a spr_headN inside.
    /// </summary>
    public GameObject m_1ChooseMgr;
    public GameObject m_5ChooseMgr;
    public GameObject m_10ChooseMgr;

    /// <summary>
    /// Their UISprite gets a new spriteName when a panel opens, matching the draw kind and
    /// m_bCurrYinBi.
    /// </summary>
    public GameObject m_spr1Bag;
    public GameObject m_spr5Bag;
    public GameObject m_spr10Bag;

    /// <summary>
    /// Prefab spawned over each slot just before that slot's head appears.
    /// </summary>
    public GameObject m_eDropCard;

    public AudioClip m_ripBagAC;   //撕开卡包的声音
    public AudioClip m_dropCardAC; //牌脱落的声音

    /// <summary>
    /// Cached once in Start. objHead is the slot container that is shown, hidden and scaled;
    /// sprHead is the UISprite inside it that receives the icon.
    /// </summary>
    private GameObject m_1btnAgain;
    private GameObject m_1btnGet;
    private GameObject m_1btnBag;
    private GameObject m_1objHead;
    private GameObject m_1sprHead;
    private GameObject m_1objTitle;
    private GameObject m_1sprClick;

    private GameObject m_5btnAgain;
    private GameObject m_5btnGet;
    private GameObject m_5btnBag;
    /// <summary>
    /// Slot arrays are indexed 0..n-1, and slot i shows m_lotteryList[i].
    /// </summary>
    private GameObject[] m_5objHead = new GameObject[5];
    private GameObject[] m_5sprHead = new GameObject[5];
    private GameObject m_5objTitle;
    private GameObject m_5sprClick;

    private GameObject m_10btnAgain;
    private GameObject m_10btnGet;
    private GameObject m_10btnBag;
    private GameObject[] m_10objHead = new GameObject[10];
    private GameObject[] m_10sprHead = new GameObject[10];
    private GameObject m_10objTitle;
    private GameObject m_10sprClick;

    /// <summary>
    /// This flag is read when a panel opens, when the bag is pressed and when the buttons appear,
    /// not cached. A change in the middle of a reveal therefore affects only the later steps.
    /// </summary>
    private bool m_bCurrYinBi;
    public bool BCurrYinBi
    {
        set { m_bCurrYinBi = value; }
        get { return m_bCurrYinBi; }
    }

    /// <summary>
    /// Original local positions of the Get buttons. They let a button that was centred at x = 0 be
    /// put back on a later reveal when Again is shown.
    /// </summary>
    private Vector3 m_1btnGetPos;
    private Vector3 m_5btnGetPos;
    private Vector3 m_10btnGetPos;

    /// <summary>
    /// Supplies ChooseType, the rip effect prefabs and the checks that decide whether Again is
    /// offered.
    /// </summary>
    private Lottery m_lottery;

    void Start()
    {
        m_lottery = transform.GetComponent<Lottery>();

        // FindChild returns null for a missing name, so a misnamed child makes .gameObject throw
        // here and stops the rest of Start.
        m_1btnAgain = m_1ChooseMgr.transform.FindChild("btn_again").gameObject;
        m_1btnGet = m_1ChooseMgr.transform.FindChild("btn_get").gameObject;
        // Captured before any reveal can move the button.
        m_1btnGetPos = m_1btnGet.transform.localPosition;
        m_1btnBag = m_1ChooseMgr.transform.FindChild("btn_bag").gameObject;
        m_1objHead = m_1ChooseMgr.transform.FindChild("obj_head1").gameObject;
        m_1sprHead = m_1objHead.transform.FindChild("spr_head1").gameObject;
        m_1objTitle = m_1ChooseMgr.transform.FindChild("obj_title").gameObject;
        m_1sprClick = m_1ChooseMgr.transform.FindChild("spr_click").gameObject;
        

        m_5btnAgain = m_5ChooseMgr.transform.FindChild("btn_again").gameObject;
        m_5btnGet = m_5ChooseMgr.transform.FindChild("btn_get").gameObject;
        m_5btnGetPos = m_5btnGet.transform.localPosition;
        m_5btnBag = m_5ChooseMgr.transform.FindChild("btn_bag").gameObject;
        string obj;
        string spr;
        // The byte counter builds the names obj_head1 to obj_head5 while filling array slots 0 to
        // 4.
        for (byte i = 1; i <= 5; i++)
        {
            obj = "obj_head" + i;
            spr = "spr_head" + i;
            m_5objHead[i - 1] = m_5ChooseMgr.transform.FindChild(obj).gameObject;
            m_5sprHead[i - 1] = m_5objHead[i - 1].transform.FindChild(spr).gameObject;
        }
        m_5objTitle = m_5ChooseMgr.transform.FindChild("obj_title").gameObject;
        m_5sprClick = m_5ChooseMgr.transform.FindChild("spr_click").gameObject;

        m_10btnAgain = m_10ChooseMgr.transform.FindChild("btn_again").gameObject;
        m_10btnGet = m_10ChooseMgr.transform.FindChild("btn_get").gameObject;
        m_10btnGetPos = m_10btnGet.transform.localPosition;
        m_10btnBag = m_10ChooseMgr.transform.FindChild("btn_bag").gameObject;
        // Same lookup for the ten slots, obj_head1 to obj_head10 into indexes 0 to 9.
        for (byte i = 1; i <= 10; i++)
        {
            obj = "obj_head" + i;
            spr = "spr_head" + i;
            m_10objHead[i - 1] = m_10ChooseMgr.transform.FindChild(obj).gameObject;
            m_10sprHead[i - 1] = m_10objHead[i - 1].transform.FindChild(spr).gameObject;
        }
        m_10objTitle = m_10ChooseMgr.transform.FindChild("obj_title").gameObject;
        m_10sprClick = m_10ChooseMgr.transform.FindChild("spr_click").gameObject;

        // Hides results, titles and buttons on all three panels. The bag button and click prompt
        // are left alone here and are switched on when a panel opens.
        ResetChoose1();
        ResetChoose5();
        ResetChoose10();

    }

    /// <summary>
    /// A non-zero m_lotteryType means a new result is waiting in m_lotteryList. m_bChooseSkill
    /// picks the kind, and the type is cleared afterwards so one result opens a panel only once.
    /// </summary>
    void FixedUpdate()
    {
        if (GlobalRef.s_ri.m_lotteryType != 0)
        {
            if (GlobalRef.s_ri.m_bChooseSkill)
            {
                ChooseSkill();
            }
            else
            {
                ChooseRole();
            }
            // Cleared even when the list size matched no panel, so such a result is dropped rather
            // than retried on the next tick.
            GlobalRef.s_ri.m_lotteryType = 0;
        }
    }

    /// <summary>
    /// Hides everything a finished reveal showed and leaves the panel ready to open again;
    /// ResetChoose5 and ResetChoose10 do the same for their slots.
    /// </summary>
    void ResetChoose1()
    {
        m_1btnGet.SetActive(false);
        m_1btnAgain.SetActive(false);

        m_1objHead.SetActive(false);
        m_1objTitle.SetActive(false);
    }

    void ResetChoose5()
    {
        m_5btnGet.SetActive(false);
        m_5btnAgain.SetActive(false);

        m_5objTitle.SetActive(false);
        for (byte i = 0; i < m_5objHead.Length; i++)
        {
            m_5objHead[i].SetActive(false);
        }
    }

    void ResetChoose10()
    {
        m_10btnAgain.SetActive(false);
        m_10btnGet.SetActive(false);

        m_10objTitle.SetActive(false);
        for (byte i = 0; i < 10; i++)
        {
            m_10objHead[i].SetActive(false);
        }
    }

    /// <summary>
    /// Opens the panel matching the result count with the bag and click prompt visible and swaps
    /// the bag sprite by m_bCurrYinBi. Counts other than 1, 5 or 10 open nothing. Nothing is
    /// revealed until a BtnBag handler runs.
    /// </summary>
    void ChooseRole()
    {

        if (GlobalRef.s_ri.m_lotteryList.Count == 1)
        {
            m_1ChooseMgr.SetActive(true);
            m_1btnBag.SetActive(true);
            m_1sprClick.SetActive(true);

            // These sprite names must exist in the bag sprite's atlas. MakePixelPerfect resizes
            // the sprite to the new image's native size.
            if (m_bCurrYinBi)
            {
                m_spr1Bag.GetComponent<UISprite>().spriteName = "heroYinBi1Bag";
                m_spr1Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                m_spr1Bag.GetComponent<UISprite>().spriteName = "heroDiamond1Bag";
                m_spr1Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        else if (GlobalRef.s_ri.m_lotteryList.Count == 5)
        {
            m_5ChooseMgr.SetActive(true);
            m_5btnBag.SetActive(true);
            m_5sprClick.SetActive(true);

            if (m_bCurrYinBi)
            {
                m_spr5Bag.GetComponent<UISprite>().spriteName = "heroYinBi5Bag";
                m_spr5Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                m_spr5Bag.GetComponent<UISprite>().spriteName = "heroDiamond5Bag";
                m_spr5Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        else if (GlobalRef.s_ri.m_lotteryList.Count == 10)
        {
            m_10ChooseMgr.SetActive(true);
            m_10btnBag.SetActive(true);
            m_10sprClick.SetActive(true);

            if (m_bCurrYinBi)
            {
                m_spr10Bag.GetComponent<UISprite>().spriteName = "heroYinBi10Bag";
                m_spr10Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                m_spr10Bag.GetComponent<UISprite>().spriteName = "heroDiamond10Bag";
                m_spr10Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
        }

        Debug.Log("ChooseRole");
    }

    /// <summary>
    /// Same as ChooseRole, but it sets the skill bag sprite names instead of the hero ones.
    /// </summary>
    void ChooseSkill()
    {
        if (GlobalRef.s_ri.m_lotteryList.Count == 1)
        {
            m_1ChooseMgr.SetActive(true);
            m_1btnBag.SetActive(true);
            m_1sprClick.SetActive(true);

            if (m_bCurrYinBi)
            {
                m_spr1Bag.GetComponent<UISprite>().spriteName = "skillYinBi1Bag";
                m_spr1Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                m_spr1Bag.GetComponent<UISprite>().spriteName = "skillDiamond1Bag";
                m_spr1Bag.GetComponent<UISprite>().MakePixelPerfect();
            }

        }
        else if (GlobalRef.s_ri.m_lotteryList.Count == 5)
        {
            m_5ChooseMgr.SetActive(true);
            m_5btnBag.SetActive(true);
            m_5sprClick.SetActive(true);

            if (m_bCurrYinBi)
            {
                m_spr5Bag.GetComponent<UISprite>().spriteName = "skillYinBi5Bag";
                m_spr5Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                m_spr5Bag.GetComponent<UISprite>().spriteName = "skillDiamond5Bag";
                m_spr5Bag.GetComponent<UISprite>().MakePixelPerfect();
            }

        }
        else if (GlobalRef.s_ri.m_lotteryList.Count == 10)
        {
            m_10ChooseMgr.SetActive(true);
            m_10btnBag.SetActive(true);
            m_10sprClick.SetActive(true);

            if (m_bCurrYinBi)
            {
                m_spr10Bag.GetComponent<UISprite>().spriteName = "skillYinBi10Bag";
                m_spr10Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                m_spr10Bag.GetComponent<UISprite>().spriteName = "skillDiamond10Bag";
                m_spr10Bag.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        Debug.Log("ChooseSkill");
    }

    /// <summary>
    /// Single-hero reveal. It hides the bag after the rip delay, waits out the draw animation,
    /// shows the title and drops a card effect over the slot. After m_dropCardTime it fills the
    /// slot from HeroConfigManager, and after m_showBtnTime it lays out the buttons.
    /// </summary>
    IEnumerator ChooseRole1()
    {
        yield return new WaitForSeconds(m_ripTime);

        // The bag stays visible for m_ripTime while the rip effect spawned by BtnBag1 plays over
        // it.
        m_1btnBag.SetActive(false);

        yield return new WaitForSeconds(m_outCardTime);

        m_1sprClick.SetActive(false);
        m_1objTitle.SetActive(true);

        // The effect is parented to this object but placed in world space at the slot's x and y,
        // with z forced to -30.
        GameObject eDropCardTemp = Instantiate(m_eDropCard) as GameObject;
        eDropCardTemp.transform.parent = transform;
        eDropCardTemp.transform.localScale = Vector3.one;
        eDropCardTemp.transform.position = new Vector3(m_1objHead.transform.position.x, m_1objHead.transform.position.y, -30);

        NGUITools.PlaySound(m_dropCardAC);

        // Destroy is scheduled independently of the coroutine, so the effect is still alive during
        // the 0.3 s wait before the head appears.
        Destroy(eDropCardTemp, m_destroyDropTime);

        yield return new WaitForSeconds(m_dropCardTime);


        // Reads entry 0, so m_lotteryList must not be empty. If the id has no config the slot
        // stays hidden; if the atlas lookup fails, the slot is shown with whatever sprite it held
        // before.
        HeroConf heroConfTemp = new HeroConf();
        if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_lotteryList[0], out heroConfTemp))
        {
            m_1objHead.SetActive(true);
            // Set back to one because a skill reveal on this same slot scales it to m_skillScal1.
            m_1objHead.transform.localScale = Vector3.one;
            UIAtlas atlasTemp;
            // Hero icons come from GetBigAtlas with EItemType.HERO, while the skill reveals use
            // GetAtlas.
            if (GlobalRef.s_gr.GetBigAtlas(heroConfTemp.iconName, EItemType.HERO, out atlasTemp))
            {
                m_1sprHead.GetComponent<UISprite>().atlas = atlasTemp;
                m_1sprHead.GetComponent<UISprite>().spriteName = heroConfTemp.iconName.ToString();
                m_1sprHead.GetComponent<UISprite>().MakePixelPerfect();
            }
        }

        yield return new WaitForSeconds(m_showBtnTime);

        // When the Lottery check passes, Again is shown and Get returns to its saved position.
        // Otherwise only Get is shown, centred at x = 0 with its y and z kept. IsEnoughRole1 is
        // used when m_bCurrYinBi is set, IsEnoughRole4 otherwise.
        if (m_bCurrYinBi)
        {
            if (m_lottery.IsEnoughRole1())
            {
                m_1btnAgain.SetActive(true);
                m_1btnGet.transform.localPosition = m_1btnGetPos;
                m_1btnGet.SetActive(true);
            }
            else
            {
                // Centring here is why the other branch restores m_1btnGetPos; without that, Get
                // would stay centred on every later reveal.
                m_1btnGet.transform.localPosition = new Vector3(0, m_1btnGet.transform.localPosition.y, m_1btnGet.transform.localPosition.z);
                m_1btnGet.SetActive(true);
            }

        }
        else
        {
            if (m_lottery.IsEnoughRole4())
            {
                m_1btnAgain.SetActive(true);
                m_1btnGet.transform.localPosition = m_1btnGetPos;
                m_1btnGet.SetActive(true);
            }
            else
            {
                m_1btnGet.transform.localPosition = new Vector3(0, m_1btnGet.transform.localPosition.y, m_1btnGet.transform.localPosition.z);
                m_1btnGet.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Five-hero reveal. The drop effect, sound and 0.3 s wait repeat for each slot in order, so
    /// the heads appear one by one. m_lotteryList must hold at least five ids, or indexing throws
    /// partway through the reveal.
    /// </summary>
    IEnumerator ChooseRole5()
    {
        yield return new WaitForSeconds(m_ripTime);

        m_5btnBag.SetActive(false);

        yield return new WaitForSeconds(m_outCardTime);

        m_5sprClick.SetActive(false);
        m_5objTitle.SetActive(true);
        // One HeroConf variable is reused; each lookup overwrites it through out.
        HeroConf heroConfTemp = new HeroConf();
        for (byte i = 0; i < 5; i++)
        {
            GameObject eDropCardTemp = Instantiate(m_eDropCard) as GameObject;
            eDropCardTemp.transform.parent = transform;
            eDropCardTemp.transform.localScale = Vector3.one;
            eDropCardTemp.transform.position = new Vector3(m_5objHead[i].transform.position.x, m_5objHead[i].transform.position.y, -30);

            NGUITools.PlaySound(m_dropCardAC);

            Destroy(eDropCardTemp, m_destroyDropTime);

            // Yielding inside the loop spaces the slots, so slot i fills 1.4 + 0.3 * i seconds
            // after the bag is pressed, e.g. slot 4 at 2.6 s.
            yield return new WaitForSeconds(m_dropCardTime);


            // A failed lookup leaves only this slot hidden; the loop goes on to the next index.
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_lotteryList[i], out heroConfTemp))
            {
                m_5objHead[i].SetActive(true);
                // x and y are scaled to m_heroScal5 (0.7), and z is kept at 1.
                m_5objHead[i].transform.localScale = new Vector3(m_heroScal5, m_heroScal5, 1);
                UIAtlas atlasTemp;
                if (GlobalRef.s_gr.GetBigAtlas(heroConfTemp.iconName, EItemType.HERO, out atlasTemp))
                {
                    m_5sprHead[i].GetComponent<UISprite>().atlas = atlasTemp;
                    m_5sprHead[i].GetComponent<UISprite>().spriteName = heroConfTemp.iconName.ToString();
                    m_5sprHead[i].GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }

        yield return new WaitForSeconds(m_showBtnTime);

        if (m_bCurrYinBi)
        {
            // IsEnoughRole2 is checked when m_bCurrYinBi is set, IsEnoughRole5 otherwise; the
            // layout rule is the same as in ChooseRole1.
            if (m_lottery.IsEnoughRole2())
            {
                m_5btnAgain.SetActive(true);
                m_5btnGet.transform.localPosition = m_5btnGetPos;
                m_5btnGet.SetActive(true);
            }
            else
            {
                m_5btnGet.transform.localPosition = new Vector3(0, m_5btnGet.transform.localPosition.y, m_5btnGet.transform.localPosition.z);
                m_5btnGet.SetActive(true);
            }

        }
        else
        {
            if (m_lottery.IsEnoughRole5())
            {
                m_5btnAgain.SetActive(true);
                m_5btnGet.transform.localPosition = m_5btnGetPos;
                m_5btnGet.SetActive(true);
            }
            else
            {
                m_5btnGet.transform.localPosition = new Vector3(0, m_5btnGet.transform.localPosition.y, m_5btnGet.transform.localPosition.z);
                m_5btnGet.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Same as ChooseRole5 but for ten slots at m_heroScal10. The last head appears at 0.1 + 1 + 10
    /// * 0.3 = 4.1 s and the buttons at 4.4 s. m_lotteryList must hold at least ten ids.
    /// </summary>
    IEnumerator ChooseRole10()
    {
        yield return new WaitForSeconds(m_ripTime);

        m_10btnBag.SetActive(false);

        yield return new WaitForSeconds(m_outCardTime);

        m_10sprClick.SetActive(false);
        m_10objTitle.SetActive(true);
        HeroConf heroConfTemp = new HeroConf();
        for (byte i = 0; i < 10; i++)
        {
            GameObject eDropCardTemp = Instantiate(m_eDropCard) as GameObject;
            eDropCardTemp.transform.parent = transform;
            eDropCardTemp.transform.localScale = Vector3.one;
            eDropCardTemp.transform.position = new Vector3(m_10objHead[i].transform.position.x, m_10objHead[i].transform.position.y, -30);

            NGUITools.PlaySound(m_dropCardAC);

            Destroy(eDropCardTemp, m_destroyDropTime);

            yield return new WaitForSeconds(m_dropCardTime);


            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_lotteryList[i], out heroConfTemp))
            {
                m_10objHead[i].SetActive(true);
                // x and y are scaled to m_heroScal10 (0.6), slightly smaller than on the 5 panel.
                m_10objHead[i].transform.localScale = new Vector3(m_heroScal10, m_heroScal10, 1);
                UIAtlas atlasTemp;
                if (GlobalRef.s_gr.GetBigAtlas(heroConfTemp.iconName, EItemType.HERO, out atlasTemp))
                {
                    m_10sprHead[i].GetComponent<UISprite>().atlas = atlasTemp;
                    m_10sprHead[i].GetComponent<UISprite>().spriteName = heroConfTemp.iconName.ToString();
                    m_10sprHead[i].GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }

        yield return new WaitForSeconds(m_showBtnTime);

        if (m_bCurrYinBi)
        {
            // IsEnoughRole3 is checked when m_bCurrYinBi is set, IsEnoughRole6 otherwise.
            if (m_lottery.IsEnoughRole3())
            {
                m_10btnAgain.SetActive(true);
                m_10btnGet.transform.localPosition = m_10btnGetPos;
                m_10btnGet.SetActive(true);
            }
            else
            {
                m_10btnGet.transform.localPosition = new Vector3(0, m_10btnGet.transform.localPosition.y, m_10btnGet.transform.localPosition.z);
                m_10btnGet.SetActive(true);
            }

        }
        else
        {
            if (m_lottery.IsEnoughRole6())
            {
                m_10btnAgain.SetActive(true);
                m_10btnGet.transform.localPosition = m_10btnGetPos;
                m_10btnGet.SetActive(true);
            }
            else
            {
                m_10btnGet.transform.localPosition = new Vector3(0, m_10btnGet.transform.localPosition.y, m_10btnGet.transform.localPosition.z);
                m_10btnGet.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Single-skill reveal with the same timing as ChooseRole1. It reads SkillConfigManager instead
    /// and scales the slot to m_skillScal1.
    /// </summary>
    IEnumerator ChooseSkill1()
    {
        yield return new WaitForSeconds(m_ripTime);

        m_1btnBag.SetActive(false);

        yield return new WaitForSeconds(m_outCardTime);

        m_1sprClick.SetActive(false);
        m_1objTitle.SetActive(true);


        GameObject eDropCardTemp = Instantiate(m_eDropCard) as GameObject;
        eDropCardTemp.transform.parent = transform;
        eDropCardTemp.transform.localScale = Vector3.one;
        eDropCardTemp.transform.position = new Vector3(m_1objHead.transform.position.x, m_1objHead.transform.position.y, -30);

        NGUITools.PlaySound(m_dropCardAC);

        Destroy(eDropCardTemp, m_destroyDropTime);

        yield return new WaitForSeconds(m_dropCardTime);

        SkillConf skillConfTemp = new SkillConf();
        // Reads entry 0, so the list must not be empty; a missing config leaves the slot hidden.
        if (SkillConfigManager.Instance().getSkillConfById(GlobalRef.s_ri.m_lotteryList[0], out skillConfTemp))
        {
            m_1objHead.SetActive(true);
            m_1objHead.transform.localScale = new Vector3(m_skillScal1, m_skillScal1, 1);
            UIAtlas atlasTemp;
            // Skill icons come from GetAtlas with EItemType.SKILL rather than the big hero atlas.
            if (GlobalRef.s_gr.GetAtlas(skillConfTemp.iconName, EItemType.SKILL, out atlasTemp))
            {
                m_1sprHead.GetComponent<UISprite>().atlas = atlasTemp;
                m_1sprHead.GetComponent<UISprite>().spriteName = skillConfTemp.iconName.ToString();
                m_1sprHead.GetComponent<UISprite>().MakePixelPerfect();
            }
        }

        yield return new WaitForSeconds(m_showBtnTime);

        if (m_bCurrYinBi)
        {
            // IsEnoughSkill1 is checked when m_bCurrYinBi is set, IsEnoughSkill4 otherwise.
            if (m_lottery.IsEnoughSkill1())
            {
                m_1btnAgain.SetActive(true);
                m_1btnGet.transform.localPosition = m_1btnGetPos;
                m_1btnGet.SetActive(true);
            }
            else
            {
                m_1btnGet.transform.localPosition = new Vector3(0, m_1btnGet.transform.localPosition.y, m_1btnGet.transform.localPosition.z);
                m_1btnGet.SetActive(true);
            }
        }
        else
        {
            if (m_lottery.IsEnoughSkill4())
            {
                m_1btnAgain.SetActive(true);
                m_1btnGet.transform.localPosition = m_1btnGetPos;
                m_1btnGet.SetActive(true);
            }
            else
            {
                m_1btnGet.transform.localPosition = new Vector3(0, m_1btnGet.transform.localPosition.y, m_1btnGet.transform.localPosition.z);
                m_1btnGet.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Five-skill reveal with ChooseRole5's timing and slot order, scaled by m_skillScal5. It needs
    /// at least five ids in m_lotteryList.
    /// </summary>
    IEnumerator ChooseSkill5()
    {
        yield return new WaitForSeconds(m_ripTime);

        m_5btnBag.SetActive(false);

        yield return new WaitForSeconds(m_outCardTime);

        m_5sprClick.SetActive(false);
        m_5objTitle.SetActive(true);
        SkillConf skillConfTemp = new SkillConf();
        for (byte i = 0; i < 5; i++)
        {
            GameObject eDropCardTemp = Instantiate(m_eDropCard) as GameObject;
            eDropCardTemp.transform.parent = transform;
            eDropCardTemp.transform.localScale = Vector3.one;
            eDropCardTemp.transform.position = new Vector3(m_5objHead[i].transform.position.x, m_5objHead[i].transform.position.y, -30);

            NGUITools.PlaySound(m_dropCardAC);

            Destroy(eDropCardTemp, m_destroyDropTime);

            yield return new WaitForSeconds(m_dropCardTime);


            // The same SkillConf variable is overwritten by each lookup; a miss leaves slot i
            // hidden.
            if (SkillConfigManager.Instance().getSkillConfById(GlobalRef.s_ri.m_lotteryList[i], out skillConfTemp))
            {
                m_5objHead[i].SetActive(true);
                m_5objHead[i].transform.localScale = new Vector3(m_skillScal5, m_skillScal5, 1);
                UIAtlas atlasTemp;
                if (GlobalRef.s_gr.GetAtlas(skillConfTemp.iconName, EItemType.SKILL, out atlasTemp))
                {
                    m_5sprHead[i].GetComponent<UISprite>().atlas = atlasTemp;
                    m_5sprHead[i].GetComponent<UISprite>().spriteName = skillConfTemp.iconName.ToString();
                    m_5sprHead[i].GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }

        yield return new WaitForSeconds(m_showBtnTime);

        if (m_bCurrYinBi)
        {
            // IsEnoughSkill2 is checked when m_bCurrYinBi is set, IsEnoughSkill5 otherwise.
            if (m_lottery.IsEnoughSkill2())
            {
                m_5btnAgain.SetActive(true);
                m_5btnGet.transform.localPosition = m_5btnGetPos;
                m_5btnGet.SetActive(true);
            }
            else
            {
                m_5btnGet.transform.localPosition = new Vector3(0, m_5btnGet.transform.localPosition.y, m_5btnGet.transform.localPosition.z);
                m_5btnGet.SetActive(true);
            }
        }
        else
        {
            if (m_lottery.IsEnoughSkill5())
            {
                m_5btnAgain.SetActive(true);
                m_5btnGet.transform.localPosition = m_5btnGetPos;
                m_5btnGet.SetActive(true);
            }
            else
            {
                m_5btnGet.transform.localPosition = new Vector3(0, m_5btnGet.transform.localPosition.y, m_5btnGet.transform.localPosition.z);
                m_5btnGet.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Ten-skill reveal with ChooseRole10's timing, scaled by m_skillScal10. It needs at least ten
    /// ids in m_lotteryList.
    /// </summary>
    IEnumerator ChooseSkill10()
    {
        yield return new WaitForSeconds(m_ripTime);

        m_10btnBag.SetActive(false);

        yield return new WaitForSeconds(m_outCardTime);

        m_10sprClick.SetActive(false);
        m_10objTitle.SetActive(true);
        SkillConf skillConfTemp = new SkillConf();
        for (byte i = 0; i < 10; i++)
        {
            GameObject eDropCardTemp = Instantiate(m_eDropCard) as GameObject;
            eDropCardTemp.transform.parent = transform;
            eDropCardTemp.transform.localScale = Vector3.one;
            eDropCardTemp.transform.position = new Vector3(m_10objHead[i].transform.position.x, m_10objHead[i].transform.position.y, -30);

            NGUITools.PlaySound(m_dropCardAC);

            Destroy(eDropCardTemp, m_destroyDropTime);

            yield return new WaitForSeconds(m_dropCardTime);

            if (SkillConfigManager.Instance().getSkillConfById(GlobalRef.s_ri.m_lotteryList[i], out skillConfTemp))
            {
                m_10objHead[i].SetActive(true);
                // Skill slots use 1.1 on every panel, unlike hero slots, which shrink on the 10
                // panel.
                m_10objHead[i].transform.localScale = new Vector3(m_skillScal10, m_skillScal10, 1);
                UIAtlas atlasTemp;
                if (GlobalRef.s_gr.GetAtlas(skillConfTemp.iconName, EItemType.SKILL, out atlasTemp))
                {
                    m_10sprHead[i].GetComponent<UISprite>().atlas = atlasTemp;
                    m_10sprHead[i].GetComponent<UISprite>().spriteName = skillConfTemp.iconName.ToString();
                    m_10sprHead[i].GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }

        yield return new WaitForSeconds(m_showBtnTime);

        if (m_bCurrYinBi)
        {
            // IsEnoughSkill3 is checked when m_bCurrYinBi is set, IsEnoughSkill6 otherwise.
            if (m_lottery.IsEnoughSkill3())
            {
                m_10btnAgain.SetActive(true);
                m_10btnGet.transform.localPosition = m_10btnGetPos;
                m_10btnGet.SetActive(true);
            }
            else
            {
                m_10btnGet.transform.localPosition = new Vector3(0, m_10btnGet.transform.localPosition.y, m_10btnGet.transform.localPosition.z);
                m_10btnGet.SetActive(true);
            }
        }
        else
        {
            if (m_lottery.IsEnoughSkill6())
            {
                m_10btnAgain.SetActive(true);
                m_10btnGet.transform.localPosition = m_10btnGetPos;
                m_10btnGet.SetActive(true);
            }
            else
            {
                m_10btnGet.transform.localPosition = new Vector3(0, m_10btnGet.transform.localPosition.y, m_10btnGet.transform.localPosition.z);
                m_10btnGet.SetActive(true);
            }
        }
    }

    //按钮
    //撕开卡包
    void BtnBag1(GameObject obj_)
    {
        // Starts the reveal coroutine, spawns the rip effect and plays the rip sound in the same
        // frame. The coroutine's first wait of m_ripTime lets the effect show before the bag
        // hides.
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            StartCoroutine(ChooseSkill1());
        }
        else
        {
            StartCoroutine(ChooseRole1());
        }

        // obj_ serves only as the position source for the rip effect.
        if (m_bCurrYinBi)
        {
            YinBi1(obj_);
        }
        else
        {
            Diamond1(obj_);
        }

        NGUITools.PlaySound(m_ripBagAC);
    }

    void BtnBag5(GameObject obj_)
    {
        // Same sequence for the 5 panel: coroutine, rip effect at obj_, then rip sound.
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            StartCoroutine(ChooseSkill5());
        }
        else
        {
            StartCoroutine(ChooseRole5());
        }

        if (m_bCurrYinBi)
        {
            YinBi5(obj_);
        }
        else
        {
            Diamond5(obj_);
        }

        NGUITools.PlaySound(m_ripBagAC);
    }

    void BtnBag10(GameObject obj_)
    {
        // Same sequence for the 10 panel.
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            StartCoroutine(ChooseSkill10());
        }
        else
        {
            StartCoroutine(ChooseRole10());
        }

        if (m_bCurrYinBi)
        {
            YinBi10(obj_);
        }
        else
        {
            Diamond10(obj_);
        }

        NGUITools.PlaySound(m_ripBagAC);
    }

    //重置
    void BtnGet1()
    {
        // Hides the results and closes the panel. A panel opens again only when FixedUpdate next
        // sees a non-zero m_lotteryType.
        ResetChoose1();
        m_1ChooseMgr.SetActive(false);
    }

    void BtnGet5()
    {
        // Same close sequence for the 5 panel.
        ResetChoose5();
        m_5ChooseMgr.SetActive(false);
    }

    void BtnGet10()
    {
        // Same close sequence for the 10 panel.
        ResetChoose10();
        m_10ChooseMgr.SetActive(false);
    }

    //再抽一次
    void BtnAgain1()
    {
        // The panel is reset and closed before the request is sent, so the next result opens a
        // cleared panel. The reply is not handled here; a panel reopens only through FixedUpdate.
        ResetChoose1();
        m_1ChooseMgr.SetActive(false);
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            // Skill draws send FormatCmd_ReqExtractSkill and hero draws FormatCmd_ReqExtractCard,
            // both carrying Lottery's ChooseType and sent through GlobalRef.s_ml with true as the
            // second argument.
            ByteBuffer buff = new ByteBuffer();
            buff.FormatCmd_ReqExtractSkill(m_lottery.ChooseType);
            GlobalRef.s_ml.Send(buff.ToBytes(), true);
        }
        else
        {
            ByteBuffer buff = new ByteBuffer();
            buff.FormatCmd_ReqExtractCard(m_lottery.ChooseType);
            GlobalRef.s_ml.Send(buff.ToBytes(), true);
        }
    }

    void BtnAgain5()
    {
        // Same reset, close and request as BtnAgain1, applied to the 5 panel.
        ResetChoose5();
        m_5ChooseMgr.SetActive(false);
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            ByteBuffer buff = new ByteBuffer();
            buff.FormatCmd_ReqExtractSkill(m_lottery.ChooseType);
            GlobalRef.s_ml.Send(buff.ToBytes(), true);
        }
        else
        {
            ByteBuffer buff = new ByteBuffer();
            buff.FormatCmd_ReqExtractCard(m_lottery.ChooseType);
            GlobalRef.s_ml.Send(buff.ToBytes(), true);
        }
    }

    void BtnAgain10()
    {
        // Same reset, close and request as BtnAgain1, applied to the 10 panel.
        ResetChoose10();
        m_10ChooseMgr.SetActive(false);
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            ByteBuffer buff = new ByteBuffer();
            buff.FormatCmd_ReqExtractSkill(m_lottery.ChooseType);
            GlobalRef.s_ml.Send(buff.ToBytes(), true);
        }
        else
        {
            ByteBuffer buff = new ByteBuffer();
            buff.FormatCmd_ReqExtractCard(m_lottery.ChooseType);
            GlobalRef.s_ml.Send(buff.ToBytes(), true);
        }
    }

    /// <summary>
    /// Rip effect used when m_bCurrYinBi is set. It picks the skill or hero prefab from Lottery by
    /// m_bChooseSkill, parents it here, and places it at objPos_'s local x and y with z -30.
    /// </summary>
    void YinBi1(GameObject objPos_)
    {
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            GameObject skillObj = Instantiate(m_lottery.ESkillYinBi1) as GameObject;
            skillObj.transform.parent = transform;
            skillObj.transform.localScale = Vector3.one;
            skillObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            // The lifetime is a fixed 1 s, not m_destroyDropTime, so changing that field does not
            // affect rip effects.
            Destroy(skillObj, 1f);
        }
        else
        {
            GameObject heroObj = Instantiate(m_lottery.EHeroYinBi1) as GameObject;
            heroObj.transform.parent = transform;
            heroObj.transform.localScale = Vector3.one;
            heroObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(heroObj, 1f);
        }
    }

    /// <summary>
    /// Same as YinBi1, using the ESkillYinBi5 or EHeroYinBi5 prefab.
    /// </summary>
    void YinBi5(GameObject objPos_)
    {
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            GameObject skillObj = Instantiate(m_lottery.ESkillYinBi5) as GameObject;
            skillObj.transform.parent = transform;
            skillObj.transform.localScale = Vector3.one;
            skillObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(skillObj, 1f);
        }
        else
        {
            GameObject heroObj = Instantiate(m_lottery.EHeroYinBi5) as GameObject;
            heroObj.transform.parent = transform;
            heroObj.transform.localScale = Vector3.one;
            heroObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(heroObj, 1f);
        }
    }

    /// <summary>
    /// Same as YinBi1, using the ESkillYinBi10 or EHeroYinBi10 prefab.
    /// </summary>
    void YinBi10(GameObject objPos_)
    {
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            GameObject skillObj = Instantiate(m_lottery.ESkillYinBi10) as GameObject;
            skillObj.transform.parent = transform;
            skillObj.transform.localScale = Vector3.one;
            skillObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(skillObj, 1f);
        }
        else
        {
            GameObject heroObj = Instantiate(m_lottery.EHeroYinBi10) as GameObject;
            heroObj.transform.parent = transform;
            heroObj.transform.localScale = Vector3.one;
            heroObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(heroObj, 1f);
        }
    }

    /// <summary>
    /// Rip effect used when m_bCurrYinBi is false. It takes the ESkillDiamond1 or EHeroDiamond1
    /// prefab and is otherwise placed and destroyed exactly like YinBi1.
    /// </summary>
    void Diamond1(GameObject objPos_)
    {
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            GameObject skillObj = Instantiate(m_lottery.ESkillDiamond1) as GameObject;
            skillObj.transform.parent = transform;
            skillObj.transform.localScale = Vector3.one;
            skillObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(skillObj, 1f);
        }
        else
        {
            GameObject heroObj = Instantiate(m_lottery.EHeroDiamond1) as GameObject;
            heroObj.transform.parent = transform;
            heroObj.transform.localScale = Vector3.one;
            heroObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(heroObj, 1f);
        }
    }

    /// <summary>
    /// Diamond counterpart for the 5 panel, using ESkillDiamond5 or EHeroDiamond5.
    /// </summary>
    void Diamond5(GameObject objPos_)
    {
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            GameObject skillObj = Instantiate(m_lottery.ESkillDiamond5) as GameObject;
            skillObj.transform.parent = transform;
            skillObj.transform.localScale = Vector3.one;
            skillObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(skillObj, 1f);
        }
        else
        {
            GameObject heroObj = Instantiate(m_lottery.EHeroDiamond5) as GameObject;
            heroObj.transform.parent = transform;
            heroObj.transform.localScale = Vector3.one;
            heroObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(heroObj, 1f);
        }
    }

    /// <summary>
    /// Diamond counterpart for the 10 panel, using ESkillDiamond10 or EHeroDiamond10.
    /// </summary>
    void Diamond10(GameObject objPos_)
    {
        if (GlobalRef.s_ri.m_bChooseSkill)
        {
            GameObject skillObj = Instantiate(m_lottery.ESkillDiamond10) as GameObject;
            skillObj.transform.parent = transform;
            skillObj.transform.localScale = Vector3.one;
            skillObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(skillObj, 1f);
        }
        else
        {
            GameObject heroObj = Instantiate(m_lottery.EHeroDiamond10) as GameObject;
            heroObj.transform.parent = transform;
            heroObj.transform.localScale = Vector3.one;
            heroObj.transform.localPosition = new Vector3(objPos_.transform.localPosition.x, objPos_.transform.localPosition.y, -30);
            Destroy(heroObj, 1f);
        }
    }
}
