/*
 * Shows the end-of-fight settlement screen, choosing a panel from
 * GlobalRef.s_ri.m_currentFightType. Type 2 fills the endless-mode panel with the pass count, the
 * current and best scores, and the pass reward. Type 3 shows the king battle win or fail panel,
 * depending on ParseKing.s_isKingSelf. Each Show method turns on its own panel, turns off the
 * other two, and fills labels and hero icons from GlobalRef.s_ri, HeroConfigManager and
 * GlobalRef.s_gr. The confirm handler returns to the Main scene; the share and again handlers only
 * log.
 */
using UnityEngine;

//无尽模式的结算界面UI
public class Result : MonoBehaviour {

    //结算界面
    public GameObject m_rootMgr;

    //王者之战游戏获胜时显示的界面
    public GameObject m_kingWinMgr;

    //王者之战游戏失败时显示的界面
    public GameObject m_kingFailMgr;

    //无尽模式界面：结算界面   
    private UILabel m_lblPassNum;		        //经过关数
    private UILabel m_lblScore;	                //分数
    private UILabel m_lblHistoryScore;	        //历史最高分
    private UILabel m_lblPassReward;	        //过关奖励
    //王者之战界面
    private UILabel m_lblSelfScore;             //玩家分数
    private UILabel m_lblKingScore;             //王者分数
	
	// Use this for initialization
	void Start () 
    {
        // Any fight type other than 2 or 3 leaves all three panels as they were set in the scene.
        if (GlobalRef.s_ri.m_currentFightType == 2)     //无尽模式
        {
            ShowRootMgr();
        }
        else if (GlobalRef.s_ri.m_currentFightType == 3)//王者之战类型
        {
            if (true == ParseKing.s_isKingSelf)
            {
                // The win flag is cleared as soon as it is read, so a later settlement shows the
                // fail panel unless the flag is set to true again.
                ParseKing.s_isKingSelf = false;
                ShowKingWinMgr();
            }
            else
            {
                ShowKingFailMgr();
            }
        }
	}

	// Update is called once per frame
	void Update () {
	
	}

    private void ClickResultSure()
    {
        // 载入主页面
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        // The loading-wait overlay is shown before the Main scene is requested.
        GlobalRef.LoadSceneLevel("Main");
    }

    private void ClickResultShare()
    {
        // The share button currently only writes a log line.
        Debug.Log("ClickShare");
    }

    private void ClickKingAgain()
    {
        // The retry button currently only writes a log line.
        Debug.Log("ClickKingAgain");
    }

    //显示无尽模式游戏的界面UI
    private void ShowRootMgr()
    {
        // The other panels are hidden first so that only the endless panel stays visible.
        m_kingFailMgr.SetActive(false);
        m_kingWinMgr.SetActive(false);
        m_rootMgr.SetActive(true);

        if (m_rootMgr != null)
        {
            m_lblPassNum = m_rootMgr.transform.Find("Obj_pass/lbl_passNum").GetComponent<UILabel>();
            m_lblPassNum.text = GlobalRef.s_ri.m_endLessPassNum.ToString();
            m_lblScore = m_rootMgr.transform.Find("Obj_currentScore/lbl_score").GetComponent<UILabel>();
            m_lblScore.text = GlobalRef.s_ri.m_currScore.ToString();
            m_lblHistoryScore = m_rootMgr.transform.Find("Obj_histroyScore/lbl_historyScore").GetComponent<UILabel>();
            m_lblHistoryScore.text = GlobalRef.s_ri.m_myBase.endlessMaxScore.ToString();

            // A pass count below 1 earns no reward. The label reads "+0" and the sign sprite keeps
            // its default name.
            if (GlobalRef.s_ri.m_endLessPassNum < 1)            //小于第一关则没有经过关奖励
            {
                m_rootMgr.transform.Find("Obj_passReward/spr_sign").gameObject.SetActive(true);
                m_rootMgr.transform.Find("Obj_passReward/lbl_num").gameObject.SetActive(true);
                m_lblPassReward = m_rootMgr.transform.Find("Obj_passReward/lbl_num").GetComponent<UILabel>();
                m_lblPassReward.text = "+" + 0;
            }
            else            //刚刚好或大于第一关
            {
                m_rootMgr.transform.Find("Obj_passReward/spr_sign").gameObject.SetActive(true);
                m_rootMgr.transform.Find("Obj_passReward/lbl_num").gameObject.SetActive(true);
                m_lblPassReward = m_rootMgr.transform.Find("Obj_passReward/lbl_num").GetComponent<UILabel>();
                // The reward entry is looked up by the pass count, so passing 3 stages reads
                // m_mission[3]. With a rewardNum of 20 the label shows "+20".
                m_lblPassReward.text = "+" + MissionConfigManager.Instance().m_mission[GlobalRef.s_ri.m_endLessPassNum].rewardNum;

                // The sign icon follows the same entry's rewardType: 1 is silver, 2 is diamond, 3
                // is power, and any other value falls back to silver.
                if (MissionConfigManager.Instance().m_mission[GlobalRef.s_ri.m_endLessPassNum].rewardType == 1)
                {
                    m_rootMgr.transform.Find("Obj_passReward/spr_sign").GetComponent<UISprite>().spriteName = "icon-silver";
                }
                else if (MissionConfigManager.Instance().m_mission[GlobalRef.s_ri.m_endLessPassNum].rewardType == 2)
                {
                    m_rootMgr.transform.Find("Obj_passReward/spr_sign").GetComponent<UISprite>().spriteName = "icon-diamond";
                }
                else if (MissionConfigManager.Instance().m_mission[GlobalRef.s_ri.m_endLessPassNum].rewardType == 3)
                {
                    m_rootMgr.transform.Find("Obj_passReward/spr_sign").GetComponent<UISprite>().spriteName = "icon-power";
                }
                else
                {
                    m_rootMgr.transform.Find("Obj_passReward/spr_sign").GetComponent<UISprite>().spriteName = "icon-silver";
                }
            }
        }
    }

    //王者之战界面UI
    private void ShowKingFailMgr()
    {
        //游戏界面
        m_kingFailMgr.SetActive(true);
        // The win panel and the endless panel are hidden so that only the fail panel shows.
        m_kingWinMgr.SetActive(false);
        m_rootMgr.SetActive(false);

        if(m_kingFailMgr != null)
        {
            //1. 设置玩家获得的分数（设置数据）
            m_lblSelfScore = m_kingFailMgr.transform.Find("Obj_selfScore/lbl_score").GetComponent<UILabel>();
            m_lblSelfScore.text = GlobalRef.s_ri.m_currScore.ToString();

            //2. 设置玩家的图标
            UIAtlas heroAtlas = null;
            // The new HeroConf is never read, because the out argument is assigned by the call.
            // The same variable is reused for the king's lookup further down.
            HeroConf heroConfig = new HeroConf();
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_myBase.heroId, out heroConfig))
            {
                // heroAtlas is an out argument, so the king lookup below overwrites it and no
                // atlas carries over from the player's icon.
                GlobalRef.s_gr.GetBigAtlas(heroConfig.iconName, EItemType.HERO, out heroAtlas);
                if (heroAtlas != null)
                {
                    m_kingFailMgr.transform.Find("Obj_selfScore/spr_icon").GetComponent<UISprite>().atlas = heroAtlas;
                }
                m_kingFailMgr.transform.Find("Obj_selfScore/spr_icon").GetComponent<UISprite>().spriteName = heroConfig.iconName.ToString();
            }
            //3. 设置王的分数（设置数据）
            m_lblKingScore = m_kingFailMgr.transform.Find("Obj_otherScore/lbl_score").GetComponent<UILabel>();
            // The king's score comes from m_currentChallengeKing, the same record whose heroId
            // picks the king's icon below.
            m_lblKingScore.text = GlobalRef.s_ri.m_currentChallengeKing.socre.ToString();

            //5. 设置王者的图标
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_currentChallengeKing.heroId, out heroConfig))
            {
                GlobalRef.s_gr.GetBigAtlas(heroConfig.iconName, EItemType.HERO, out heroAtlas);
                if (heroAtlas != null)
                {
                    m_kingFailMgr.transform.Find("Obj_otherScore/spr_icon").GetComponent<UISprite>().atlas = heroAtlas;
                }
                m_kingFailMgr.transform.Find("Obj_otherScore/spr_icon").GetComponent<UISprite>().spriteName = heroConfig.iconName.ToString();
            }
        }
    }

    /// <summary>
    /// This fills the win panel with the same steps and child paths as ShowKingFailMgr. Both panels
    /// must therefore contain the Obj_selfScore and Obj_otherScore children with lbl_score and
    /// spr_icon.
    /// </summary>
    private void ShowKingWinMgr()
    {
        //游戏结束界面
        m_kingFailMgr.SetActive(false);
        m_kingWinMgr.SetActive(true);
        m_rootMgr.SetActive(false);

        if (m_kingWinMgr != null)
        {
            //1. 设置玩家获得的分数（设置数据）
            m_lblSelfScore = m_kingWinMgr.transform.Find("Obj_selfScore/lbl_score").GetComponent<UILabel>();
            m_lblSelfScore.text = GlobalRef.s_ri.m_currScore.ToString();

            //2. 设置玩家的图标
            UIAtlas heroAtlas = null;
            HeroConf heroConfig = new HeroConf();
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_myBase.heroId, out heroConfig))
            {
                GlobalRef.s_gr.GetBigAtlas(heroConfig.iconName, EItemType.HERO, out heroAtlas);
                if (heroAtlas != null)
                {
                    m_kingWinMgr.transform.Find("Obj_selfScore/spr_icon").GetComponent<UISprite>().atlas = heroAtlas;
                }
                m_kingWinMgr.transform.Find("Obj_selfScore/spr_icon").GetComponent<UISprite>().spriteName = heroConfig.iconName.ToString();
            }
            //3. 设置王的分数（设置数据）
            m_lblKingScore = m_kingWinMgr.transform.Find("Obj_otherScore/lbl_score").GetComponent<UILabel>();
            m_lblKingScore.text = GlobalRef.s_ri.m_currentChallengeKing.socre.ToString();

            //5. 设置王者的图标
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_currentChallengeKing.heroId, out heroConfig))
            {
                GlobalRef.s_gr.GetBigAtlas(heroConfig.iconName, EItemType.HERO, out heroAtlas);
                if (heroAtlas != null)
                {
                    m_kingWinMgr.transform.Find("Obj_otherScore/spr_icon").GetComponent<UISprite>().atlas = heroAtlas;
                }
                m_kingWinMgr.transform.Find("Obj_otherScore/spr_icon").GetComponent<UISprite>().spriteName = heroConfig.iconName.ToString();
            }
        }
    }
}
