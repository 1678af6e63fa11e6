/*
 * Declares the configuration and runtime state of a Unity MonoBehaviour that runs a 7×7
 * tile-matching board where each tile is 84×84 units, so a full row or column spans 588 units. The
 * members are scoring tables and per-type score weights, spawn ratios, timing defaults, per-cell
 * grids, and prefab, camera, UI and audio references. Public GameObject and AudioClip fields are
 * serialized by Unity and filled from the Inspector, while private fields keep their initializers.
 * Most special-effect behaviours are bool flags, some paired with a ushort that starts at 65535,
 * and public read-write properties let other components toggle them. Because the class is partial,
 * these members form state shared across all of ChessPlate's declarations, and this file runs no
 * logic itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Mono.Data.Sqlite;

public partial class ChessPlate : MonoBehaviour {
    /// <summary>
    /// 棋盘行数
    /// </summary>
    private const byte m_rowNum = 7;
    /// <summary>
    /// 棋盘列数
    /// </summary>
    private const byte m_colNum = 7;
    /// <summary>
    /// 每个棋子宽
    /// </summary>
    private const byte m_perWidth = 84;
    /// <summary>
    /// 每个棋子高
    /// </summary>
    private const byte m_perHeight = 84;
    /// <summary>
    /// 下一次循环的间隔时间
    /// </summary>
    private const float c_deltaTime = 0.02f;
    /// <summary>
    /// 接龙块数达到c_formationSize时开始扩大怪物方块
    /// </summary>
    private const byte c_formationSize = 6;
    /// <summary>
    /// 接龙块数达到c_formationMaxSize时不再扩大怪物方块
    /// </summary>
    private const byte c_formationMaxSize = 12;
    /// <summary>
    /// 消除怪物方块的连消个数
    /// </summary>
    private const byte c_3Destroy = 3;
    /// <summary>
    /// Together with c_3Destroy these byte constants hold 3, 4 and 5; c_567Destroy's value is 5.
    /// </summary>
    private const byte c_4Destroy = 4;
    private const byte c_567Destroy = 5;
    /// <summary>
    /// 连消combo的分值
    /// </summary>

    private const byte c_combo1Score = 12;
    /// <summary>
    /// The values rise by 6 for the first three steps (12, 18, 24) and by 12 after that (36, 48,
    /// 60).
    /// </summary>
    private const byte c_combo2Score = 18;
    private const byte c_combo3Score = 24;
    private const byte c_combo4Score = 36;
    private const byte c_combo5Score = 48;
    private const byte c_combo678Score = 60;

    /// <summary>
    /// Six entries, so valid indexes are 0 to 5: indexes 0 to 3 give 0, index 4 gives 10 and index
    /// 5 gives 20. An index above 5 throws IndexOutOfRangeException instead of clamping. Despite
    /// the c_ prefix it is a mutable instance field, so code can overwrite entries.
    /// </summary>
    private byte[] c_destroyScore = { 0, 0, 0, 0, 10, 20 };
    /// <summary>
    /// Seven entries, indexes 0 to 6, holding 0, 5, 10, 15, 20, 30, 50; the step is 5 up to index 4
    /// and then grows to 10 and 20.
    /// </summary>
    private byte[] c_comboScore = { 0, 5, 10, 15, 20, 30, 50 };

    // 飞行表现的速度系数
    private const float c_MoveCoef = 2000.0f;

    //得分比例
    private float m_chessBaseScore = 5;    //一般物品的基础分

    /// <summary>
    /// The four plain colours start at weight 1, while purple, coin, both skulls and common start
    /// at 5, the same as m_chessBaseScore. Unity does not serialize these private fields, so they
    /// keep these defaults until the matching property is set.
    /// </summary>
    private float m_yellowScore = 1;       //黄色
    private float m_greenScore = 1;        //绿色
    private float m_blueScore = 1;         //蓝色
    private float m_redScore = 1;          //红色
    private float m_purpleScore = 5;       //紫色
    private float m_coinScore = 5;         //金币
    private float m_redSkullScore = 5;     //红骷髅
    private float m_graySkullScore = 5;    //灰骷髅
    private float m_commonScore = 5;       //普通宝石

    /// <summary>
    /// Plain pass-through properties with no validation, so zero or negative weights are stored as
    /// given.
    /// </summary>
    public float ChessBaseScore {
        get { return m_chessBaseScore; }
        set { m_chessBaseScore = value; }
    }

    public float YellowScore {
        get { return m_yellowScore; }
        set { m_yellowScore = value; }
    }

    public float GreenScore {
        get { return m_greenScore; }
        set { m_greenScore = value; }
    }

    public float BlueScore {
        get { return m_blueScore; }
        set { m_blueScore = value; }
    }

    public float RedScore {
        get { return m_redScore; }
        set { m_redScore = value; }
    }

    public float PurpleScore {
        get { return m_purpleScore; }
        set { m_purpleScore = value; }
    }

    public float CoinScore {
        get { return m_coinScore; }
        set { m_coinScore = value; }
    }

    public float RedSkullScore {
        get { return m_redSkullScore; }
        set { m_redSkullScore = value; }
    }

    public float GraySkullScore {
        get { return m_graySkullScore; }
        set { m_graySkullScore = value; }
    }
    public float CommonScore {
        get { return m_commonScore; }
        set { m_commonScore = value; }
    }

    /// <summary>
    /// Has no initializer, so it stays null until assigned.
    /// </summary>
    private FightScore m_fightScore;  //总分数的获得

    private ConfigChess m_configChess;

    private EChessType m_clickChessType;

    /// <summary>
    /// Exposes m_clickChessType, which starts at default(EChessType).
    /// </summary>
    public EChessType ClickChessType {
        get { return m_clickChessType; }
        set { m_clickChessType = value; }
    }

    private bool m_bSkillBomb;
    /// <summary>
    /// These three properties wrap fields declared lower down (m_bTrigger4Star, m_bTrigger5Star,
    /// m_bTriggerRowCol3Star); C# resolves members regardless of declaration order.
    /// </summary>
    public bool BTrigger4Star {
        get { return m_bTrigger4Star; }
        set { m_bTrigger4Star = value; }
    }
    public bool BTrigger5Star {
        get { return m_bTrigger5Star; }
        set { m_bTrigger5Star = value; }
    }
    public bool BTriggerRowCol3Star {
        get { return m_bTriggerRowCol3Star; }
        set { m_bTriggerRowCol3Star = value; }
    }
    /// <summary>
    /// Exposed through BCrossBomb and BSpecialBomb below; both start false.
    /// </summary>
    private bool m_bCrossBomb;
    private bool m_bSpecialBomb;

    //---------冰封方块
    public UnityEngine.GameObject m_frozenDiamondPref;
    /// <summary>
    /// Created empty together with the component, so code can add to it without a null check.
    /// </summary>
    private List<GameObject> m_tempDieDiamons = new List<GameObject>();
    public UnityEngine.GameObject m_frozenBoomPref;
    /// <summary>
    /// Public fields are serialized, so these references come from the Inspector or scene and are
    /// null at runtime if left unassigned.
    /// </summary>
    public GameObject m_scoreYellowPref;
    public GameObject m_scoreGreenPref;
    public GameObject m_scoreBluePref;
    public GameObject m_scoreRedPref;
    public GameObject m_scorePurplePref;
    public GameObject m_scoreCoinPref;
    public GameObject m_scoreSkullPref;
    public GameObject m_numYellowPref;
    public GameObject m_numGreenPref;
    public GameObject m_numBluePref;
    public GameObject m_numRedPref;
    public GameObject m_numPurplePref;
    public GameObject m_numWhitePref;
    public GameObject m_resetChessPlatePref;
    public GameObject m_endlessNextKeyPref;
    public GameObject m_DoubleScoreEff;
    /// <summary>
    /// Private, unlike the surrounding prefab fields, so the Inspector cannot set it and it stays
    /// null until code assigns it.
    /// </summary>
    private GameObject m_DebugTools;

    public GameObject ActionLogic;

    public Camera m_uiCamera;
    public GameObject m_ParticleCamera;

    public GameObject m_mainPanel;
    public GameObject m_chessPlate;

    // 存储方块名字数组
    private ushort[,] m_diamondsName = new ushort[m_rowNum, m_rowNum];
    /// <summary>
    /// Nine tile prefabs plus a super variant; the nine match the nine types that have score
    /// weights above and ratio fields below.
    /// </summary>
    public GameObject m_yellowDiamondPref; //黄色块预制
    public GameObject m_greenDiamondPref;  //绿色块预制
    public GameObject m_blueDiamondPref;   //蓝色块预制
    public GameObject m_redDiamondPref;    //红色块预制
    public GameObject m_purpleDiamondPref; //紫色块预制
    public GameObject m_coinDiamondPref;   //金币块预制
    public GameObject m_redSkullDiamondPref;  //红骷髅块预制
    public GameObject m_graySkullDiamondPref; //灰骷髅块预制
    public GameObject m_commonDiamondPref;    //普通块预制
    public GameObject m_superCommonDiamondPref;    //超级宝石预制
    public GameObject m_objProgressWaiting;
    public GameObject m_selectedTips;
    public GameObject m_beginGameEffect;
    public GameObject m_endGameEffect;
    public GameObject m_fightFail;
    public GameObject m_fightSuccess;
    public GameObject m_chessExplodeEffect;

    //存储每个位置方块的下落时间
    private float[,] m_diamondFlyTime = new float[m_rowNum, m_rowNum];
    //存储棋子数据
    private ChessData[,] m_chessesData;
    //存储每个位置的方块
    private GameObject[,] m_diamonds;
    private UnityEngine.Vector2 m_vec2DragPos1 = Vector2.zero;
    //棋盘背景
    private GameObject m_objChessPlateBg;

    //Combo背景框
    private GameObject m_objComboBg;
    //Combo评级
    private GameObject m_objComboStar;
    //Combo评级
    private GameObject m_objComboStar4;
    //Combo评级
    private GameObject m_objComboStar5;
    //锁定棋盘
    private GameObject m_objLockChessPlate;
    //等待提醒遮罩
    private GameObject m_objWaitingAlarmMask;
    //全屏遮罩
    private GameObject m_objFullScreenMask;
    //全屏退出管理器遮罩
    private GameObject m_objQuitReturnMgr;
    //全屏闪光
    private GameObject m_objFullFlash;

    /// <summary>
    /// Private UI references, not serialized, so they are null until code assigns them.
    /// </summary>
    private UISlider m_progressWaiting;
    //方块向下掉落动画粒子效果
    private GameObject m_objPartical0;
    //交换方块动画粒子效果
    private GameObject m_objPartical1;

    private GameObject m_objBuyPropMgr;
    private GameObject m_objBuyDiamondMgr;
    private UILabel m_lblBuyPropMgrCount;

    // 冰冻的金币，骷髅，宝石 比例值
    private float m_ratioPurple;          //精灵王系数
    private float m_ratioCoin;            //金币x2系数
    private float m_ratioCommon;          //宝石x2系数

    /// <summary>
    /// These six defaults add up to 100 (4 × 20 + 8 + 12). m_ratioPurple, m_ratioCoin and
    /// m_ratioCommon have no initializer and start at 0, so by default only these six are nonzero.
    /// </summary>
    private float m_ratioYellow = 20;       //黄色
    private float m_ratioGreen = 20;        //绿色
    private float m_ratioBlue = 20;         //蓝色
    private float m_ratioRed = 20;          //红色
    private float m_ratioRedSkull = 8;      //红骷髅
    private float m_ratioGraySkull = 12;    //灰骷髅

    private float m_flyEffectMin = 1.6f;
    private float m_flyEffectMax = 2.4f;

    //分值的滚动时间
    private float m_scoreNumTime = 1.0f;
    /// <summary>
    /// Two separate 2.5-second defaults; changing one leaves the other unchanged.
    /// </summary>
    private float m_endGameTime = 2.5f;
    private float m_skipReward = 2.5f;

    //每次对战都要使用的变量更新时间
    float m_lastSpreadTime;

    /// <summary>
    /// None of these has an initializer, so all start at 0 when the component is created.
    /// </summary>
    private float m_lastComboTime;
    private float m_lastComboStarTime;
    private float m_destroyingTime;
    private float m_lastTime;
    private float m_enemyLastTime;
    private float m_clickIntervalTime;
    private float m_clickSameTime;
    private float m_rollEnemyTime;

    //吃全屏时的扫光速度
    private float m_coefProgress;

    /// <summary>
    /// Both start false.
    /// </summary>
    private bool m_bBalanceBegin;
    private bool m_bProgressBegin;
    //冰冻传播开始
    private bool m_frozenSpreadBegin;
    //记录当前冰冻方块的数
    private ushort m_frozenMaxNum;
    //判断是否有可消除方块的算法的计时

    private float m_checkAllTime;
    private float m_superPlayerTime;
    private float m_superMonsterTime;
    private bool m_showPlayerSuperWarn;
    private bool m_showMonsterSuperWarn;

    //存储每个位置原本的位置
    private UnityEngine.Vector3[,] m_diamondLocalPos = new UnityEngine.Vector3[m_rowNum, m_rowNum];
    // 存储每个位置方块的偏移位置
    private UnityEngine.Vector3[,] m_diamondPos = new UnityEngine.Vector3[m_rowNum, m_colNum];

    //已经发生的方块位置，用于十字爆炸和包裹爆炸的遍历
    private List<ushort> m_needTraversalChessA = new List<ushort>();
    /// <summary>
    /// Created empty so values can be appended at once; each holds ushort values.
    /// </summary>
    private List<ushort> m_hintFingerPos = new List<ushort>();
    private List<ushort> m_intelligenceTipsPos = new List<ushort>();

    /// <summary>
    /// From start to end the board position moves 671 units down (y 400 to -271) and 11 units left
    /// (x -242 to -253).
    /// </summary>
    private UnityEngine.Vector3 m_vec3ChessPlateStartPos = new Vector3(-242, 400, 0);
    private UnityEngine.Vector3 m_vec3ChessPlateEndPos = new Vector3(-253, -271, 0);

    /// <summary>
    /// y stays at -228 and x moves from 830 to 408, a shift of 422 units to the left.
    /// </summary>
    private UnityEngine.Vector3 m_vec3ComboStartPos = new Vector3(830, -228, 0);
    private UnityEngine.Vector3 m_vec3ComboEndPos = new Vector3(408, -228, 0);

    /// <summary>
    /// iTween ease types: linear gives constant speed for EDorpChessType, and easeOutCirc starts
    /// fast and slows near the end for ESwitchChessType.
    /// </summary>
    private iTween.EaseType EDorpChessType = iTween.EaseType.linear;
    private iTween.EaseType ESwitchChessType = iTween.EaseType.easeOutCirc;

    //播放沙漏音效开关
    private bool isPlaySandglass = true;
    /// <summary>
    /// Like isPlaySandglass, this flag starts true, unlike most bool fields here.
    /// </summary>
    private bool m_bFirstFailFight = true;

    private List<ushort> m_endlessPassKey = new List<ushort>();
    /// <summary>
    /// Keyed by EChessType, so each type holds at most one SkillActionState; assigning through the
    /// indexer replaces an existing entry, while Add throws on a duplicate key.
    /// </summary>
    private Dictionary<EChessType, SkillActionState> m_destoryDict = new Dictionary<EChessType, SkillActionState>();

    private List<ushort> m_intelligenceTipsPosByType = new List<ushort>();
    //破坏步数
    private ushort m_destroyStep = 1;
    /// <summary>
    /// Same 3-second default as m_intelligenceTipsTime, but held in a separate field.
    /// </summary>
    private float m_intelligenceTipsTimeNoBlue = 3f;
    //播放全屏顶消动画的最小爆炸数量
    private int m_achieveComboNum = 5;

    //锁定棋盘的冰冻
    private List<ushort> m_lockChessName = new List<ushort>();


    /// <summary>
    /// Eight slots by default. Because the field is public and serialized, an array set in the
    /// Inspector replaces this initializer, so the runtime length may differ from 8.
    /// </summary>
    public AudioClip[] m_audioClip = new AudioClip[8];
    public AudioClip m_clickChessAC;
    public AudioClip m_errorAC;
    public AudioClip m_readyGoAC;
    public AudioClip m_dropChessAC;
    public AudioClip m_sandglassAC;
    public AudioClip m_successAC;
    public AudioClip m_failAc;
    public AudioClip m_redSkullExplodeAC;
    public AudioClip m_bombAc;

    public AudioClip m_resetChessAC;
    public AudioClip m_endGameAC;
    public AudioClip m_releaseLightningAC;
    public AudioClip m_releaseFlameAC;
    public AudioClip m_popupFrameAC;

    public AudioClip m_surpassHeroAC;
    public AudioClip m_surpassMonsterAC;

    public AudioClip m_crossbombAC;
    public AudioClip m_typebombAC;
    //音效空间
    private AudioListener audioListenerScene;

    #region 从配置表中可读取参数

    /// <summary>
    /// c_dropTimeCofe is a mutable field despite its c_ prefix, and it shares the 0.2-second
    /// default with m_chessMoveTime.
    /// </summary>
    private float c_dropTimeCofe = 0.2f;
    private float m_chessMoveTime = 0.2f;
    //每次对战的时间
    private float m_onceFightTime = 61f;

    //冰冻一次扩散大约需要的时间（秒）
    private float m_frozenSpreadTime = 2f;
    //冰冻方块开始传播万分之概率
    private int m_frozenStrikeProbability = 1000;
    //冰冻方块4格领域的传播方向
    private byte m_frozenSpreadDirection = 2;

    //三个等待秒数
    private byte m_waitingSeconds = 60;
    //记录剩余时间
    private byte m_waitingSecondsRecord = 60;

    //无移动时闪烁状态的后隔时间
    private float m_intelligenceTipsTime = 3f;
    //连击的时间间隔
    private float m_comboTimeInterval = 1.5f;
    //对战中播放几下特效的时间
    private float m_playEffectTime = 0.5f;
    //怪物方块的复活等待时间
    private float m_reliveWaitTime = 0.2f;
    //交换方块的速度
    private float m_switchChessTime = 0.13f;
    /// <summary>
    /// Equal to c_deltaTime's 0.02, but a separate value that can be changed without affecting the
    /// constant.
    /// </summary>
    private float m_offsetTime = 0.02f;
    //交换方块的速度
    private float m_switchChessTime1 = 0.13f;
    #endregion

    //guide drag
    GameObject m_lastSelectedTips;
    /// <summary>
    /// One tip object per tile type, matching the nine tile prefabs above; these fields are private
    /// and start null.
    /// </summary>
    GameObject m_selectedTipsYellow;
    GameObject m_selectedTipsGreen;
    GameObject m_selectedTipsBlue;
    GameObject m_selectedTipsRed;
    GameObject m_selectedTipsPurple;
    GameObject m_selectedTipsCoin;
    GameObject m_selectedTipsRedSkull;
    GameObject m_selectedTipsGraySkull;
    GameObject m_selectedTipsCommon;
    GameObject m_lastClickChess;

    GameObject mFireBallPrefab;

    int m_comboNum;

    bool m_bSurpassHeroing;

    /// <summary>
    /// Own total is a float while the enemy total and both m_curr totals are ints. Storing the
    /// float in an int field needs an explicit cast, which truncates: 12.7 becomes 12.
    /// </summary>
    float m_totalScoreSelf;
    int m_totalScoreEnemy;
    // 实际应该获得的分数（记录用）
    int m_currTotalScoreSelf;
    int m_currTotalScoreEnemy;
    int m_additionalRollCoef;
    bool m_bEnemyScoreStop;

    /// <summary>
    /// A ushort, so the id range is 0 to 65535.
    /// </summary>
    ushort m_heroId;
    private bool bShowNext;

    /// <summary>
    /// Three parallel pairs of fight-over and time-over flags (plain, Skill, Prop); each field is
    /// independent and starts false.
    /// </summary>
    bool m_bFightOver;
    bool m_bFightTimeOver;

    bool m_bFightOverSkill;
    bool m_bFightTimeOverSkill;

    bool m_bFightOverProp;
    bool m_bFightTimeOverProp;

    //判断是否可以停止计时
    private bool m_bStopCountTime;

    private bool m_bPlaySandglass;

    bool m_isGuideDestroy;

    private int m_lblWaitingCount = 5;

    private UILabel m_lblCombo;
    private UILabel m_lblwaitingShowTime;
    private UILabel m_lblSelfScore;
    private UILabel m_lblEnemyScore;

    bool m_bSameSwitch = true;

    bool m_bRemoteSwitch = true;

    bool m_bSurpassMonstering = true;

    int m_rollCofeScore = 1;
    int m_rollCofeScoreEnemy = 1;

    private List<ushort> m_chessName = new List<ushort>();

    /// <summary>
    /// One list per row and per column of the 7×7 board (1 to 7), plus one extra row list and one
    /// extra column list named with 24; all start empty.
    /// </summary>
    private List<ushort> m_destroyRow1 = new List<ushort>();
    private List<ushort> m_destroyRow2 = new List<ushort>();
    private List<ushort> m_destroyRow3 = new List<ushort>();
    private List<ushort> m_destroyRow4 = new List<ushort>();
    private List<ushort> m_destroyRow5 = new List<ushort>();
    private List<ushort> m_destroyRow6 = new List<ushort>();
    private List<ushort> m_destroyRow7 = new List<ushort>();
    private List<ushort> m_destroyRow24 = new List<ushort>();
    private List<ushort> m_destroyCol1 = new List<ushort>();
    private List<ushort> m_destroyCol2 = new List<ushort>();
    private List<ushort> m_destroyCol3 = new List<ushort>();
    private List<ushort> m_destroyCol4 = new List<ushort>();
    private List<ushort> m_destroyCol5 = new List<ushort>();
    private List<ushort> m_destroyCol6 = new List<ushort>();
    private List<ushort> m_destroyCol7 = new List<ushort>();
    private List<ushort> m_destroyCol24 = new List<ushort>();

    /// <summary>
    /// Non-generic ArrayList, so elements are stored as object: value types are boxed and readers
    /// must cast them back.
    /// </summary>
    private ArrayList m_totalRatioChess = new ArrayList();

    //特殊爆炸的处理标志
    private bool m_bDestroyRow1;
    private bool m_bDestroyRow24;
    private bool m_bMakeCommon;
    private bool m_bDestroyCol1;
    private bool m_bDestroyCol24;
    private bool m_bMayExplode;

    /// <summary>
    /// 65535 is ushort.MaxValue. The five ushort fields below use the same starting value, and each
    /// is paired with a bool flag in the same way this one pairs with m_bSpecialBomb.
    /// </summary>
    private ushort m_specialBomb = 65535;

    private bool m_bRandom6Destroy;
    private ushort m_random6Destroy = 65535;

    private bool m_bRandomChangeChess;
    private ushort m_randomChangeChess = 65535;

    private bool m_bDestroyTypeChess;
    private ushort m_destroyTypeChess = 65535;

    private bool m_bDestroyColChess;
    private ushort m_destroyColChess = 65535;

    private bool m_bDestroyRowChess;
    private ushort m_destroyRowChess = 65535;

    private bool m_bExtraScore3;

    private bool m_bDestroyXChess;
    private bool m_bDestroyLChess;

    /// <summary>
    /// Exposed only through the read-only ChessMoveing property, so outside code can read it but
    /// cannot set it.
    /// </summary>
    private bool m_bChessMoveing;

    private bool m_bTrigger4Star;
    private bool m_bTrigger5Star;

    private bool m_bTriggerRowCol3Star;

    private bool m_bPurpleDestroy;
    private bool m_bRandomChessCard;

    private bool m_bFireBall;

    private bool m_bTwiceDestoryChangeChess;
    private bool m_bTimeLight;

    //检查第八个方向的特效
    private bool m_bTriggerAllCheck;

    private bool m_bSpaceGuidelines;

    private bool m_bDebugTriggerAllCheckLog;

    /// <summary>
    /// Static, so one list is shared by every ChessPlate instance and lasts as long as the app
    /// domain; a change made by one board is visible to all.
    /// </summary>
    private static List<ushort> m_CleanBuff = new List<ushort>();

    /// <summary>
    /// Pass-through bool properties with no side effects; setting one only changes its backing
    /// field.
    /// </summary>
    public bool BSkillBomb {
        get { return m_bSkillBomb; }
        set { m_bSkillBomb = value; }
    }

    public bool BCrossBomb {
        get { return m_bCrossBomb; }
        set { m_bCrossBomb = value; }
    }

    public bool BSpecialBomb {
        get { return m_bSpecialBomb; }
        set { m_bSpecialBomb = value; }
    }

    public bool BDestroyRow1 {
        get { return m_bDestroyRow1; }
        set { m_bDestroyRow1 = value; }
    }

    public bool BDestroyRow24 {
        get { return m_bDestroyRow24; }
        set { m_bDestroyRow24 = value; }
    }

    public bool BMakeCommon {
        get { return m_bMakeCommon; }
        set { m_bMakeCommon = value; }
    }

    public bool BDestroyCol1 {
        get { return m_bDestroyCol1; }
        set { m_bDestroyCol1 = value; }
    }

    public bool BDestroyCol24 {
        get { return m_bDestroyCol24; }
        set { m_bDestroyCol24 = value; }
    }

    public bool BMayExplode {
        get { return m_bMayExplode; }
        set { m_bMayExplode = value; }
    }

    public bool BRandom6Destroy {
        get { return m_bRandom6Destroy; }
        set { m_bRandom6Destroy = value; }
    }

    public bool BRandomChangeChess {
        get { return m_bRandomChangeChess; }
        set { m_bRandomChangeChess = value; }
    }

    public bool BDestroyTypeChess {
        get { return m_bDestroyTypeChess; }
        set { m_bDestroyTypeChess = value; }
    }

    public bool BDestroyColChess {
        get { return m_bDestroyColChess; }
        set { m_bDestroyColChess = value; }
    }

    public bool BDestroyRowChess {
        get { return m_bDestroyRowChess; }
        set { m_bDestroyRowChess = value; }
    }

    public bool BExtraScore3 {
        get { return m_bExtraScore3; }
        set { m_bExtraScore3 = value; }
    }

    public bool BDestroyXChess {
        get { return m_bDestroyXChess; }
        set { m_bDestroyXChess = value; }
    }

    public bool BDestroyLChess {
        get { return m_bDestroyLChess; }
        set { m_bDestroyLChess = value; }
    }

    /// <summary>
    /// Has a getter only, so only code inside ChessPlate can change m_bChessMoveing.
    /// </summary>
    public bool ChessMoveing {
        get { return m_bChessMoveing; }
    }

    public bool BPurpleDestroy {
        get { return m_bPurpleDestroy; }
        set { m_bPurpleDestroy = value; }
    }

    public bool BRandomChessCard {
        get { return m_bRandomChessCard; }
        set { m_bRandomChessCard = value; }
    }

    public bool BFireBall {
        get { return m_bFireBall; }
        set { m_bFireBall = value; }
    }

    public bool BTwiceDestoryChangeChess {
        get { return m_bTwiceDestoryChangeChess; }
        set { m_bTwiceDestoryChangeChess = value; }
    }

    public bool BTimeLight {
        get { return m_bTimeLight; }
        set { m_bTimeLight = value; }
    }

    public bool BSpaceGuidelines {
        get { return m_bSpaceGuidelines; }
        set { m_bSpaceGuidelines = value; }
    }

    /// <summary>
    /// Returns the array reference itself, not a copy, so callers can change cells in place.
    /// m_chessesData has no initializer, so this returns null until the field is assigned.
    /// </summary>
    public ChessData[, ] MChessesData
    {
        get { return m_chessesData; }
    }

    /// <summary>
    /// Same pass-through pattern; zero or negative values are accepted as given.
    /// </summary>
    public float IntelligenceTipsTime {
        get { return m_intelligenceTipsTime; }
        set { m_intelligenceTipsTime = value; }
    }
}
