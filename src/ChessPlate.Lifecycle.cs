/*
 * Sets up and runs one fight on the gem board. Start resets the per-fight tallies in the shared
 * GlobalRef.s_ri, picks timing and enemy targets by m_currentFightType (1, 2 or 3), caches UI
 * objects under m_mainPanel, builds the chess ratio list and freeze settings, then starts
 * StartChess and a repeating Tick. FixedUpdate runs the countdown and hands the end of a fight
 * through the flags m_bFightOver, m_bFightOverSkill and m_bFightOverProp. It also times idle
 * hints, rolls the shown scores and refills empty cells. The purchase handlers either ask for more
 * time or end the fight through EndGameAnim, and the two InitChessesData overloads fill
 * m_chessesData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ChessPlate : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		// Assets no longer referenced are freed before the board and its effects are built.
		Resources.UnloadUnusedAssets();
		m_DebugTools = m_mainPanel.transform.FindChild ("ADebugTools").gameObject;
		
		if(m_DebugTools)
		{
			m_DebugTools.SetActive(false);
		}
		
		// Both components sit on this same GameObject, and the rest of Start reads ratios, prop
		// types and flags from them, so they must be fetched first.
		m_fightScore = gameObject.GetComponent<FightScore> ();
		m_configChess = gameObject.GetComponent<ConfigChess>();
		m_isGuideDestroy = m_configChess.BGuideDestroy;
		
		// Fight music is started only when it is not already playing, so it does not restart from
		// the beginning.
		GlobalRef.s_gr.StopThemeMelody();
		if(!GlobalRef.s_gr.IsPlayFight())
		{
			GlobalRef.s_gr.PlayFight();
		}	
		
		// These tallies live on the shared GlobalRef.s_ri, so they are zeroed here to keep counts
		// from an earlier fight out of this one.
		GlobalRef.s_ri.m_totalYellowNum  = 0;
		GlobalRef.s_ri.m_totalGreenNum   = 0;
		GlobalRef.s_ri.m_totalBlueNum    = 0;
		GlobalRef.s_ri.m_totalRedNum     = 0;
		GlobalRef.s_ri.m_totalPurpleNum  = 0;
		
		GlobalRef.s_ri.m_totalCoinNum      = 0;
		GlobalRef.s_ri.m_totalRedSkullNum  = 0;
		GlobalRef.s_ri.m_totalGraySkullNum = 0;
		GlobalRef.s_ri.m_totalCommonNum    = 0;
       
        GlobalRef.s_ri.m_totalTenComboNum = 0;

        GlobalRef.s_ri.m_bFightingState = true;

        // Type 2 is the mode that FixedUpdate advances through EndlessNextKey. Each pass lasts 15
        // seconds and starts at pass 1. The enemy target is mission 1's passGrade, and it is
        // written to both the shown and the real enemy score, so no roll animation plays at the
        // start.
        if (GlobalRef.s_ri.m_currentFightType == 2)
        {
            m_waitingSeconds = 15;
            m_onceFightTime = 15;
            m_fightScore.EndlessCurrentPassNum = 1;

            m_currTotalScoreEnemy = (int)MissionConfigManager.Instance().m_mission[1].passGrade;
            m_totalScoreEnemy = m_currTotalScoreEnemy;

            m_endlessPassKey.Clear();
        }
			
        // In type 3 the target is the opponent's best instance score, fixed for the whole fight.
        if (GlobalRef.s_ri.m_currentFightType == 3)
        {
            m_currTotalScoreEnemy = GlobalRef.s_ri.m_oppMaxInstanceScore;
            m_totalScoreEnemy = m_currTotalScoreEnemy; 
        }
		
		// A DRAGONTEAR in either of the two prop slots adds 5 seconds, and having it in both slots
		// still adds only 5. For example, type 2 becomes 15 + 5 = 20 seconds.
		if((m_fightScore.GetPropTypeById(GlobalRef.s_ri.m_currProp[0]) == EPropType.DRAGONTEAR)
			|| (m_fightScore.GetPropTypeById(GlobalRef.s_ri.m_currProp[1]) == EPropType.DRAGONTEAR))
		{
			m_waitingSeconds += 5;	
			m_onceFightTime  += 5;
		}
		
		// Every interval check in FixedUpdate measures from these stamps, so they all start at the
		// moment the fight begins.
		m_clickIntervalTime = Time.time;
		m_clickSameTime = Time.time;
		m_lastTime          = Time.time;
		m_enemyLastTime     = Time.time;
        m_rollEnemyTime     = Time.time;
		// FixedUpdate subtracts this fraction from the progress bar on each pass while the
		// countdown runs, so the bar empties after m_onceFightTime / c_deltaTime passes.
		m_coefProgress      = c_deltaTime / m_onceFightTime;
		// This is the baseline for the double-score expiry, which ends once 10 seconds have passed
		// since this value was recorded.
		m_waitingSecondsRecord = m_waitingSeconds;
		
		m_ratioYellow    = m_fightScore.ChessRatioYello;
		m_ratioGreen     = m_fightScore.ChessRatioGreen;
		m_ratioBlue      = m_fightScore.ChessRatioBlue;
		m_ratioRed       = m_fightScore.ChessRatioRed;
		m_ratioPurple    = m_fightScore.ChessRatioPurple;
		
		m_ratioCoin      = m_fightScore.ChessRatioCoin;
		m_ratioRedSkull  = m_fightScore.ChessRatioRedSkull;
		m_ratioGraySkull = m_fightScore.ChessRatioGraySkull;
		m_ratioCommon    = m_fightScore.ChessRatioCommon;
		
		// The label and the alarm mask are found by path under the waiting slider. The label
		// starts out showing the full number of seconds.
		m_progressWaiting    = m_objProgressWaiting.GetComponent <UISlider> ();
		m_lblwaitingShowTime = m_objProgressWaiting.transform.FindChild ("Thumb/lbl_showTime").GetComponent<UILabel> ();
		m_lblwaitingShowTime.text = m_waitingSeconds.ToString ();
		m_objWaitingAlarmMask = m_objProgressWaiting.transform.FindChild ("spr_alarmMask").gameObject;
		
		m_lblSelfScore   = m_mainPanel.transform.FindChild ("lbl_selfScore").GetComponent<UILabel> ();
		m_lblEnemyScore  = m_mainPanel.transform.FindChild ("lbl_enemyScore").GetComponent<UILabel> ();
		m_objComboBg     = m_mainPanel.transform.FindChild ("obj_comboBg").gameObject;
		m_lblCombo       = m_objComboBg.transform.FindChild ("lbl_combo").GetComponent<UILabel> ();
		m_objComboStar   = m_mainPanel.transform.FindChild ("obj_comboStar").gameObject;
		m_objComboStar4  = m_objComboStar.transform.FindChild ("spr_star4").gameObject;
		m_objComboStar5  = m_objComboStar.transform.FindChild ("spr_star5").gameObject;
		m_objChessPlateBg    = m_mainPanel.transform.FindChild ("spr_chessPlateBg").gameObject;
		m_objLockChessPlate  = m_mainPanel.transform.FindChild ("obj_lockChessPlate").gameObject;
		m_objFullScreenMask  = m_mainPanel.transform.FindChild ("obj_fullScreenMask").gameObject;
		m_selectedTipsYellow = m_mainPanel.transform.FindChild ("obj_selectedYellow").gameObject;
		m_selectedTipsGreen  = m_mainPanel.transform.FindChild ("obj_selectedGreen").gameObject;
		m_selectedTipsBlue   = m_mainPanel.transform.FindChild ("obj_selectedBlue").gameObject;
		m_selectedTipsRed    = m_mainPanel.transform.FindChild ("obj_selectedRed").gameObject;		
		m_selectedTipsPurple = m_mainPanel.transform.FindChild ("obj_selectedPurple").gameObject;
		
		m_selectedTipsCoin      = m_mainPanel.transform.FindChild ("obj_selectedCoin").gameObject;
		m_selectedTipsRedSkull  = m_mainPanel.transform.FindChild ("obj_selectedRedSkull").gameObject;
		m_selectedTipsGraySkull = m_mainPanel.transform.FindChild ("obj_selectedGraySkull").gameObject;
		m_selectedTipsCommon    = m_mainPanel.transform.FindChild ("obj_selectedCommon").gameObject;
		m_objQuitReturnMgr      = m_mainPanel.transform.FindChild ("obj_quitReturnMgr").gameObject;
		m_objFullFlash          = m_mainPanel.transform.FindChild ("obj_fullFlash").gameObject;
        m_objBuyPropMgr		    = m_mainPanel.transform.FindChild ("Buyprop").gameObject;
		// The buy-prop panel starts hidden, and its countdown label is cached for the timer block
		// in FixedUpdate.
		m_objBuyPropMgr.SetActive(false);
		
        if(m_objBuyPropMgr)
        {
            m_lblBuyPropMgrCount = m_objBuyPropMgr.transform.FindChild("lbl_counter").gameObject.GetComponent<UILabel>();
        }
		
        m_objBuyDiamondMgr      = m_mainPanel.transform.FindChild ("BuyDiamond").gameObject;
		m_objBuyDiamondMgr.SetActive(false);
		
		// The hero id chooses which skill particle object is used in this fight.
		m_heroId = GlobalRef.s_ri.m_myBase.heroId;
		InitSkillPartical(m_heroId);
		
		GlobalRef.s_ri.m_exitFightByUser = 0;
		if(m_objWaitingAlarmMask.activeSelf)
		{
			m_objWaitingAlarmMask.SetActive (false);
		}
        
		m_lblCombo.text = string.Empty;
        HideCombo();
		// Types 2 and 3 have a fixed target, so the enemy score is shown right away. In type 1 it
		// rolls up later through RefreshEnemyScore.
		if(GlobalRef.s_ri.m_currentFightType == 2 || GlobalRef.s_ri.m_currentFightType == 3)
		{
			m_lblEnemyScore.text = m_currTotalScoreEnemy.ToString();
		}

        // The order here matters. GetRatioPos returns an index into this list, and InitChessesData
        // turns index + 1 into an EChessType, so yellow becomes type 1, green type 2, and so on.
        m_totalRatioChess.Add(m_ratioYellow);
        m_totalRatioChess.Add(m_ratioGreen);
        m_totalRatioChess.Add(m_ratioBlue);
        m_totalRatioChess.Add(m_ratioRed);
        m_totalRatioChess.Add(m_ratioPurple);
        m_totalRatioChess.Add(m_ratioCoin);
        m_totalRatioChess.Add(m_ratioRedSkull);
        m_totalRatioChess.Add(m_ratioGraySkull); 
        m_totalRatioChess.Add(m_ratioCommon);    
		
		// Freeze settings come from the mission entry for the current pass in endless mode, and
		// from the clicked instance otherwise.
		if (GlobalRef.s_ri.m_currentFightType == 2)
        {
            //冰冻相关数据
            m_frozenSpreadTime = MissionConfigManager.Instance().m_mission[m_fightScore.EndlessCurrentPassNum].frozenSpreadTime;
            if (m_frozenSpreadTime == 0)
            {
                m_frozenSpreadTime = Time.time;
            }
            m_frozenStrikeProbability = MissionConfigManager.Instance().m_mission[m_fightScore.EndlessCurrentPassNum].frozenStrikeProbability;
            m_frozenMaxNum = MissionConfigManager.Instance().m_mission[m_fightScore.EndlessCurrentPassNum].frozenMaxNum;
        }
        else
        {
            //冰冻相关数据
            m_frozenSpreadTime = InstanceConfigManager.Instance().GetSpreadTimeById(GlobalRef.s_ri.m_currClickInstanceId);
            if (m_frozenSpreadTime == 0)
            {
                m_frozenSpreadTime = Time.time;
            }
            m_frozenStrikeProbability = InstanceConfigManager.Instance().GetFrozenStrikeProbabilityById(GlobalRef.s_ri.m_currClickInstanceId);
            m_frozenMaxNum = InstanceConfigManager.Instance().GetFrozenMaxNumById(GlobalRef.s_ri.m_currClickInstanceId);
        }
        // The first freeze spread is due this many seconds from now. For example, a spread time of
        // 8 at Time.time 3 gives 11. A configured 0 was replaced by Time.time, so at Time.time 4
        // it gives 8.
        m_lastSpreadTime = Time.time + m_frozenSpreadTime;

        // Passing nulls selects the InitChessesData overload that uses the config positions or the
        // ratios, not server lists.
        StartCoroutine(StartChess(null, null, null));

		if(m_configChess.BNormalFight)
		{
			// The opening animation runs only for normal fights, the same flag that gates the
			// countdown driver in FixedUpdate.
			StartCoroutine(BeginGameAnim());
		}
        
		#region 钻石的飞行时间值
		//钻石的飞行时间值
		float grids = (m_flyEffectMax - m_flyEffectMin) / 12.0f;
		// Each cell's fly time grows by one step per row down and one step per column to the left.
		// For example, with min 0.2 and max 1.4 the step is 0.1, so cell (2,1) gets 0.2 + 0.5 +
		// 0.2 = 0.9.
		for(byte i = 0; i < c_chessesRow; i++)
		{
			for(byte j = 0; j < c_chessesCol; j++)
			{
				m_diamondFlyTime[i, j] = m_flyEffectMin + (6 - j) * grids + i * grids;
			}
		}
		#endregion
	
		//计算行列
		CalcRowCol();
		
		//重置表现
        iTween.MoveTo(m_objComboBg, iTween.Hash("position", new Vector3(12.0f, 195.0f, -6.0f), "islocal", true, "time", 0.2f));
        m_objComboBg.GetComponent<TweenAlpha>().duration = 0.35f;
        iTween.MoveTo(m_objComboStar, iTween.Hash("position", new Vector3(-18.0f, 120.0f, -6.0f), "islocal", true, "time", 0.2f));
        m_objComboStar.GetComponent<TweenAlpha>().duration = 0.35f;
		
		//新手引导
        if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide)
        {
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }

        // In an early type 1 guided fight (guide on, at most 3 general scores) the menu button
        // stays off for the whole fight. Otherwise CanExit turns it off only for 3 seconds.
        if (GlobalRef.s_ri.m_currentFightType == 1 && GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && ParseInstance.s_generalScore.Count <= 3)
        {
            GameObject.Find("btn_menuMgr").GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            StartCoroutine(CanExit());
        }

        // From one second after start, Tick runs every c_deltaTime seconds to advance TimerHeap.
        InvokeRepeating("Tick", 1.0f, c_deltaTime);
	}

    void Tick()
    {
        TimerHeap.Tick();
    }
	
	//技能特效初始化
	private void InitSkillPartical(ushort heroId)
	{	
		// Only these four hero ids get a particle object. Any other id leaves m_objPartical0
		// unchanged.
		switch(heroId)
		{
			case 10001:
				m_objPartical0 = m_mainPanel.transform.FindChild ("Objlianfa").gameObject;
				break;
			case 10003:
				m_objPartical0 = m_mainPanel.transform.FindChild ("ObjHuodan").gameObject;
				break;
			case 10005:
				m_objPartical0 = m_mainPanel.transform.FindChild ("ObjYSXR").gameObject;
				break;
			case 10009:
				m_objPartical0 = m_mainPanel.transform.FindChild ("ObjTimeLight").gameObject;
				break;
				
			default:
				break;
		}		
	}
	
	private void ReleasePartical(string objName)
	{
	}

	void FixedUpdate () 
	{
        if(Input.GetKeyUp(KeyCode.S))
        {
            OperateDeadGame();
        }

        #region 倒计时购买道具模块
        // While the buy-prop panel is open, its counter drops once a second down to 0. It shares
        // m_lastTime with the main countdown.
        if (m_objBuyPropMgr.activeSelf && (m_lblWaitingCount >= 1))
        {
            if (Time.time - m_lastTime > 1.0f)
            {
                m_lastTime = Time.time;
                m_lblWaitingCount--;
            }
            m_lblBuyPropMgrCount.text = "倒计时" + m_lblWaitingCount + "秒";
        }
        #endregion

        #region 购买时间
        #region 服务器返回消息

        // The server's time-extension reply is read once here and then cleared. It restarts the
        // bar at a fixed value with 11 seconds, resumes counting, and stops the enemy score from
        // rolling.
        if (ParseInstance.s_retExtendFightTime)
        {
            ParseInstance.s_retExtendFightTime = false;
            m_bProgressBegin = true;
            m_bFightOverSkill = false;
            m_progressWaiting.value = 0.18032786f;
            m_waitingSeconds = 11;
            m_bStopCountTime = false;
            m_bEnemyScoreStop = true;
        }

        #endregion
        #endregion
		
		//进度驱动器
		if(!m_bStopCountTime && m_bProgressBegin && m_configChess.BNormalFight)
		{
			//倒计时
			if(m_waitingSeconds > 0)
			{
				if(Time.time - m_lastTime >= 1.0f)
				{
					m_lastTime = Time.time;
					m_waitingSeconds--;
					
					//提示倒计时告警
					if(m_waitingSeconds <= 10 && GlobalRef.s_ri.m_currentFightType != 2)
					{
						m_objWaitingAlarmMask.SetActive(true);
						if(isPlaySandglass)
						{
							GlobalRef.s_gr.PlaySandglassSound();
							isPlaySandglass = false;
							m_configChess.Surplus10Secs();
						}						
					}
					m_lblwaitingShowTime.text = m_waitingSeconds.ToString ();
					
					//心有灵犀，10秒后取消双倍得分
					if(m_fightScore.StrongHeartScore != 1)
					{
						// Double score reverts 10 seconds after TriggerDoubleScoreProp recorded
						// its baseline. For example, a record of 30 resets the score once the
						// counter reaches 20.
						if(m_waitingSecondsRecord - m_waitingSeconds >= 10)
						{
							m_fightScore.StrongHeartScore = 1;
							m_DoubleScoreEff.SetActive(false);
						}
					}					
				}
				
				if(!m_bEnemyScoreStop)
				{
					//对手分数滚动
					if(Time.time - m_enemyLastTime > m_fightScore.EnemyRollInterval && m_waitingSeconds < 60 && GlobalRef.s_ri.m_currentFightType == 1)
					{
						m_enemyLastTime = Time.time;
						RefreshEnemyScore();
					}
				}
				
				
				//无尽模式判断是否胜利
				if(GlobalRef.s_ri.m_currentFightType == 2)
				{
					// In endless mode, beating the current target moves straight on to the next
					// pass.
					if(m_totalScoreSelf > m_totalScoreEnemy)
					{
						EndlessNextKey();
					}
				}
			}
			else
			{
				m_lblwaitingShowTime.text = "0";
			}
			// The bar keeps draining even after the seconds reach 0. The bar reaching 0, not the
			// seconds, triggers the time-up block below.
			m_progressWaiting.value -= m_coefProgress;
		}
		
		//倒计时结束
		if(m_bProgressBegin && (m_progressWaiting.value <= 0))
		{
			//冰冻积蓄完成
			m_frozenSpreadBegin = false;

			m_bProgressBegin = false;
			m_waitingSeconds = 21;
			m_objWaitingAlarmMask.SetActive(false);
			m_objFullFlash.SetActive(false);
			m_bBalanceBegin = true;

            m_bFightTimeOverSkill = true;
            m_bFightTimeOverProp = true;
			m_fightScore.UsePurplusProp();		
			m_bEnemyScoreStop = false;
			if(!m_objLockChessPlate.activeSelf)
			{
				m_objLockChessPlate.SetActive(true);
                m_ParticleCamera.SetActive(false);
			}
			if(m_configChess.BNoGameOver)
			{
				NGUITools.PlaySound(m_endGameAC);
				m_endGameEffect.SetActive(true);
                GlobalRef.s_gr.StopFight();
				StartCoroutine(EndGameDelay());
			}
			m_additionalRollCoef = 3;
		}
		
        //一般关卡时间已使用完 且棋盘已经停止 且不存在时间道具
		if(m_bFightOver && SteadyChessPlate() && !CheckPurplusProp())
		{
			m_bFightTimeOver = false;
			m_bFightOver = false;
			StartCoroutine(EndGameAnim());
		}

        // Once the board is steady and no skill is left, the skill stage hands off to the prop
        // stage below.
        if (m_bFightOverSkill && SteadyChessPlate() && !CheckPurplusSkill())
        {
            m_bFightTimeOverSkill = false;
            m_bFightOverSkill = false;
            m_bFightOverProp = true;
        }

        if (m_bFightOverProp && SteadyChessPlate() && !CheckPurplusProp())
        {
            m_bFightOverProp = false;
            m_bFightTimeOverProp = false;

            //游戏失败，弹出道具购买窗口
            if (m_totalScoreSelf < m_totalScoreEnemy && m_bFirstFailFight && GlobalRef.s_ri.m_currentFightType != 2)
            {
                //新手引导第0步骤开始到第3步骤，都不弹出该面板
                if (!GlobalRef.s_ri.m_myBase.bOpenNewbieGuide || (GlobalRef.s_ri.m_myBase.newbieGuideBigStep != ENewbieGuideStep.ONE && GlobalRef.s_ri.m_myBase.newbieGuideBigStep != ENewbieGuideStep.TWO && GlobalRef.s_ri.m_myBase.newbieGuideBigStep != ENewbieGuideStep.THREE))
                {
                    m_bFirstFailFight = false;
                    // The coroutine is started by name so that OnUseClick and OnCancelClick can
                    // stop it with StopCoroutine("BuyPropEnable").
                    StartCoroutine("BuyPropEnable");
                }
                else
                {
                    //直接退出战斗
                    StartCoroutine(EndGameAnim());
                }
            }
            else
            {
                StartCoroutine(EndGameAnim());
            }
        }

        #region 智能消除模块
        //N秒后开始提示消除
        if (m_bBalanceBegin && m_objProgressWaiting.activeSelf)
        {
            if (m_intelligenceTipsPos.Count > 0)
            {
                IntelligenceTips(false);
            }
            ResetBlueIntelligenceTips();
        }

        if (m_intelligenceTipsPos.Count <= 0 && m_progressWaiting.value > 0.0f)
        {
            if (BSpaceGuidelines)
            {
                // A hint appears after m_destroyingTime + m_intelligenceTipsTime seconds with no
                // click. In this mode a blue-type hint is tried first. With more than 2 matching
                // cells their masks are shown. Otherwise the first miss only arms bShowNext with a
                // 3-second delay, and the next miss shows a general hint with a 2-second delay.
                if (Time.time - m_clickIntervalTime > (m_destroyingTime + m_intelligenceTipsTime))
                {
                    bool showDream = IntelligenceTipsByType(true, EChessType.CHESS_BLUE);
                    if (m_intelligenceTipsPosByType.Count > 2)
                    {
                        if (showDream)
                        {
                            foreach (ushort data in m_intelligenceTipsPosByType)
                            {
                                // Each position is a ushort with the row in the high byte and the
                                // column in the low byte. For example, 0x0305 is row 3, column 5.
                                m_diamonds[(byte)(data >> 8), (byte)data].transform.FindChild("obj_mask").gameObject.SetActive(true);
                            }
                        }
                        bShowNext = false;
                    }
                    else
                    {
                        m_intelligenceTipsTime = 3f;
                        if (bShowNext == false)
                        {
                            bShowNext = true;
                        }
                        else
                        {
                            m_intelligenceTipsTime = 2f;
                            IntelligenceTips(true);
                        }
                    }
                }
            }
            else
            {
                if (Time.time - m_clickIntervalTime > (m_destroyingTime + m_intelligenceTipsTime))
                {
                    IntelligenceTips(true);
                }
            }
        }
        #endregion

        #region ---------------------分数表现逻辑---------------------
        // 超过连击间隔时间没有连击则隐藏连击
        if (Time.realtimeSinceStartup - m_lastComboTime > m_comboTimeInterval && m_comboNum != 0)
        {
            m_comboNum = 0;
            HideCombo();
        }
		if(Time.realtimeSinceStartup - m_lastComboStarTime > m_comboTimeInterval)
		{
			HideComboStar();
		}
		// The shown score climbs by m_rollCofeScore + m_additionalRollCoef each pass and is
		// clamped on the next pass if it overshoots. For example, from 100 toward 105 with a step
		// of 4 it shows 104, then 108, then 105.
		if((int)m_totalScoreSelf > m_currTotalScoreSelf)
		{
			//繁殖中得分做滚动效果
			m_currTotalScoreSelf += (m_rollCofeScore + m_additionalRollCoef);
			m_lblSelfScore.text   = m_currTotalScoreSelf.ToString();
		}
		else if((int)m_totalScoreSelf < m_currTotalScoreSelf)
		{
			m_currTotalScoreSelf  = (int)m_totalScoreSelf;
			m_lblSelfScore.text   = m_currTotalScoreSelf.ToString();
		}
        // The enemy score rolls at most every 0.02 seconds, and only in types 1 and 3.
        if (Time.time - m_rollEnemyTime > 0.02)
        {
            if (GlobalRef.s_ri.m_currentFightType == 1 || GlobalRef.s_ri.m_currentFightType == 3)
            {
                m_rollEnemyTime = Time.time;
                if (m_totalScoreEnemy > m_currTotalScoreEnemy)
                {
                    //繁殖中得分做滚动效果
                    m_currTotalScoreEnemy += m_rollCofeScoreEnemy;
                    m_lblEnemyScore.text = m_currTotalScoreEnemy.ToString();
                }
                else if (m_totalScoreEnemy < m_currTotalScoreEnemy)
                {
                    m_currTotalScoreEnemy = m_totalScoreEnemy;
                    m_lblEnemyScore.text = m_currTotalScoreEnemy.ToString();
                }
            }
        }

        #endregion
		
		//获胜和失败提示: 黄 -> 红 -> 黄
		if(m_showPlayerSuperWarn && (Time.time - m_superPlayerTime > 2.0f))
		{
			m_showPlayerSuperWarn = false;
			m_superPlayerTime = Time.time;
			ClosePlayerSurpass();
		}
		if(m_showMonsterSuperWarn && (Time.time - m_superMonsterTime > 2.0f))
		{
			m_showMonsterSuperWarn = false;
			m_superMonsterTime = Time.time;
			CloseMonsterSurpass();
		}
        
		if(SteadyChessPlate())
		{
			// Nothing below can run before the diamond array exists.
			if(m_diamonds == null)
				return;
			
			bool bCreate = false;
			//检查分配钻石
			m_lockChessName.Clear();
			for(byte i = 0; i < c_chessesRow; i += 1)
			{
				for(byte j = 0; j < c_chessesCol; j += 1)
				{
					// The scan leaves both loops at the first empty cell. Any empty cell starts
					// CheckAllChess to refill the board.
					if(m_diamonds[i, j] == null)
					{
						bCreate = true;
						break;
					}
				}
				if(bCreate == true)
				{
					break;
				}
			}
			if(bCreate == true)
			{	
				// 存在空位，开始寻找
				StartCoroutine(CheckAllChess());
			}
			else if(m_bTriggerAllCheck && (Time.time - m_checkAllTime > 0.5f) && (Time.time - m_clickIntervalTime < 3f))
			{
				m_checkAllTime = Time.time;
				if(!m_bDebugTriggerAllCheckLog)
				{
					Debug.Log("start check ok");
					m_bDebugTriggerAllCheckLog = true;
				}
				StartCoroutine(CheckAllChess());
			}
		}
	}
	
	#region NTestLogic
	public void TriggerDoubleScoreProp()
	{
		// Recording the current seconds makes the 10-second double-score expiry in FixedUpdate
		// count from this moment.
		m_DoubleScoreEff.SetActive(true);
		m_waitingSecondsRecord = m_waitingSeconds;	
	}
	#endregion

    //退出锁定
    IEnumerator CanExit()
    {
        // The menu button is disabled for 3 seconds, then enabled again.
        BoxCollider exitBtn = m_mainPanel.transform.FindChild("btn_menuMgr").GetComponent<BoxCollider>();
        exitBtn.enabled = false;

        yield return new WaitForSeconds(3.0f);
        exitBtn.enabled = true;
    }

    //延长战斗倒计时
    void OnUseClick()
    {
        // An extension needs at least 10 diamonds and only sends the request. The time itself is
        // restored when FixedUpdate sees s_retExtendFightTime. Without enough diamonds the diamond
        // purchase panel opens instead.
        if (GlobalRef.s_ri.m_myBase.diamond >= 10)
        {
            LocalServer localServer = new LocalServer();
            localServer.LocalServer_ReqExtendFightTime();
        }
        else
        {
            m_objBuyDiamondMgr.SetActive(true);
        }

        if (m_objLockChessPlate.activeSelf)
        {
            m_objLockChessPlate.SetActive(false);
            m_ParticleCamera.SetActive(true);
        }
        // In every case the auto-close coroutine is stopped, so it cannot hide the panel or end
        // the fight later.
        StopCoroutine("BuyPropEnable");
        m_objBuyPropMgr.SetActive(false);
    }

    void OnCancelClick()
    {
        // Declining stops the auto-close timer first, so EndGameAnim is started only once, from
        // here.
        StopCoroutine("BuyPropEnable");
        m_objBuyPropMgr.SetActive(false);
        StartCoroutine(EndGameAnim());
    }
    #region 购买道具模块
    //自动关闭道具购买框
    IEnumerator BuyPropEnable()
    {
        // If neither button is pressed within 5 seconds, the panel closes and the fight ends.
        m_objBuyPropMgr.SetActive(true);
        yield return new WaitForSeconds(5.0f);
        m_objBuyPropMgr.SetActive(false);
        StartCoroutine(EndGameAnim());
    }

    //确定购买宝石
    void OnBuyDiamondSure()
    {
        m_objBuyDiamondMgr.SetActive(false);

        // The shop opens with type 0 and return level 0, and the waiting loader is shown during
        // the scene switch.
        Shop.s_shopType = 0;
        Shop.s_shopReturnLevel = 0; 
        GlobalRef.LoadSceneLevel("Shop");
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
    }

    void OnBuyDiamondCancel()
    {
        // Declining to buy diamonds ends the fight.
        m_objBuyDiamondMgr.SetActive(false);
        StartCoroutine(EndGameAnim());
    }
    #endregion

    //开始游戏
	IEnumerator StartChess(List<byte> chessesPos, List<byte> chessesSpecialflag, List<byte> chessesFrozenChessFlag)
	{
		//根据宝石出现几率初始化棋子
		if(chessesPos != null)
		{
            // Server lists, when given, fix every cell's type, special flag and freeze flag.
            // Otherwise the config positions or the ratios decide.
            InitChessesData(ChessPlate.c_chessesCol, ChessPlate.c_chessesRow, m_totalRatioChess, chessesPos, chessesSpecialflag, chessesFrozenChessFlag, m_configChess.BGuideDestroy);
		}
		else
		{
            InitChessesData(ChessPlate.c_chessesCol, ChessPlate.c_chessesRow, m_totalRatioChess, m_configChess.ChessConfigPos, m_configChess.BGuideDestroy);
		}
		
		//实例化钻石数组
		InitChessesGameObject(ChessPlate.c_chessesCol, ChessPlate.c_chessesRow);
		
		//生成对应棋子图片
		InstantiateDiamondPrefs();

        //清空消除集合
        InitCheckAllChess();
        Debug.Log(" -----InitCheckAllChess ");
        //十字消除,随机生成
        if (m_fightScore.CurrPropType1 == EPropType.CROSSBOMB || m_fightScore.CurrPropType2 == EPropType.CROSSBOMB)
        {
            // Either prop slot holding CROSSBOMB places 3 cross bombs, and SAMECHESSBOMB places 2
            // same-type bombs.
            RadomCrossBomb(3);
        }

        //使闫相同的炸弹,随机生成
        if (m_fightScore.CurrPropType1 == EPropType.SAMECHESSBOMB || m_fightScore.CurrPropType2 == EPropType.SAMECHESSBOMB)
        {
            RandomSameBomb(2);
        }

		// After a 1-second pause the board tweens down to its end position, and SetDiamondPos is
		// called on this GameObject when the tween finishes.
		yield return new WaitForSeconds(1.0f);
		
		//棋盘自由下落
		iTween.MoveTo (m_chessPlate, iTween.Hash ("position", m_vec3ChessPlateEndPos, "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInQuint, "oncomplete", "SetDiamondPos", "oncompletetarget", gameObject));
		
		yield return new WaitForSeconds(1.0f);
	}

    /// <summary>
    /// 随机出现十字炸弹
    /// </summary>
    /// <param name="maxNum">最大随机数</param>
    public void RadomCrossBomb(int maxNum)
    {
        // Each bomb takes a random packed row/column from m_chessName. It re-rolls while the cell
        // is locked, invalid or already special. After 101 re-rolls the loop stops and the last
        // pick is used as it is.
        for (int i = 0; i < maxNum; i++)
        {
            byte row      = 0;
            byte col      = 0;
            byte radomNum = 0;
            int  index    = Random.Range(0, ChessPlate.c_chessesRow * ChessPlate.c_chessesCol - 1);
            row           = (byte)(m_chessName[index] >> 8);
            col           = (byte)(m_chessName[index]);

            while (m_lockChessName.Contains(m_chessName[index])
                    || !m_chessesData[row, col].Valid
                    || m_chessesData[row, col].SpecialChess != ESpecialChess.NONE
                  )
            {
                index   = Random.Range(0, ChessPlate.c_chessesRow * ChessPlate.c_chessesCol - 1);
                row     = (byte)(m_chessName[index] >> 8);
                col     = (byte)(m_chessName[index]);
                radomNum++;
                if (radomNum > 100)
                {
                    break;
                }
            }
            InitCrossBombChess(row, col);
        }
    }

    /// <summary>
    /// 随机出现使亮相同的炸弹
    /// </summary>
    /// <param name="maxNum">最大随机数</param>
    public void RandomSameBomb(int maxNum)
    {
        // The types of bombs already placed are kept here, so the two same-type bombs are
        // re-rolled onto different colours. For example, a first bomb on a red cell makes the
        // second reject red cells.
        EChessType[] chessTypes = new EChessType[2] { EChessType.CHESS_NONE, EChessType.CHESS_NONE };
        for (int i = 0; i < maxNum; i++)
        { 
            byte row      = 0;
            byte col      = 0;
            byte radomNum = 0;
            int  index    = Random.Range(0, ChessPlate.c_chessesRow * ChessPlate.c_chessesCol - 1);
            row           = (byte)(m_chessName[index] >> 8);
            col           = (byte)(m_chessName[index]);
            while (m_lockChessName.Contains(m_chessName[index])
                    || !m_chessesData[row, col].Valid
                    || m_chessesData[row, col].SpecialChess != ESpecialChess.NONE
                    || m_chessesData[row, col].ChessType == chessTypes[0] || m_chessesData[row, col].ChessType == chessTypes[1]
                  )
            {
                index   = Random.Range(0, ChessPlate.c_chessesRow * ChessPlate.c_chessesCol - 1);
                row     = (byte)(m_chessName[index] >> 8);
                col     = (byte)(m_chessName[index]);
                radomNum++;
                if (radomNum > 100)
                {
                    break;
                }
            }
            chessTypes[i] = m_chessesData[row, col].ChessType;
            InitTypeChess(row, col);
        }
    }
	
	#region 宝石概率生成棋盘写法
	//智能相消连接方式
	private void InitChessesData(byte colNum, byte rowNum, ArrayList totalRatioChess, List<byte> chessConfigPos, bool bGuideDestroy)
	{
		// A new array is filled from chessConfigPos in loop order when guiding, and randomly by
		// ratio otherwise. An existing array is always refilled randomly, whatever bGuideDestroy
		// says.
		if(m_chessesData == null)
		{
			m_chessesData = new ChessData[colNum, rowNum];
			//指引智能相消
			if(bGuideDestroy)
			{
				byte flag = 0;
				for(byte i = 0; i < colNum; i += 1)
				{
					for(byte j = 0; j < rowNum; j += 1)
					{
						ChessData chessData       = new ChessData();
                        chessData.ChessType       = (EChessType)(chessConfigPos[flag]);
						flag++;
						chessData.Valid           = true;
						chessData.SpecialChess    = ESpecialChess.NONE;
						m_chessesData[i, j]       = chessData;
					}
				}
			}
			else
			{
				for(byte i = 0; i < colNum; i += 1)
				{
					for(byte j = 0; j < rowNum; j += 1)
					{
						ChessData chessData       = new ChessData();					
                        // GetRatioPos gives an index into m_totalRatioChess, and adding 1 maps it
                        // to EChessType. For example, index 0, the yellow ratio, gives type 1.
                        chessData.ChessType       = (EChessType)(GetRatioPos(totalRatioChess) + 1);
						chessData.Valid           = true;
						chessData.SpecialChess    = ESpecialChess.NONE;

                        // The roll is 1 to 9999, and a cell freezes when the probability is at
                        // least the roll and fewer than m_frozenMaxNum cells are frozen. For
                        // example, a probability of 500 freezes about 5% of cells.
                        int randomValue = Random.Range(1, 10000);
                        if (m_frozenStrikeProbability >= randomValue && m_frozenMaxNum > this.GetCurrentFrozenNum())
                        {
                            chessData.Frozen = m_frozenSpreadDirection;
                        }
                        else
                        {
                            chessData.Frozen = (byte)EFrozenSpreadDirection.None;
                        }

						m_chessesData[i, j]       = chessData;
					}
				}
			}
		}
		else
		{
			for(byte i = 0; i < colNum; i += 1)
			{
				for(byte j = 0; j < rowNum; j += 1)
				{
					ChessData chessData		  = m_chessesData[i, j];
					// A missing cell object is created, so the refill works on a partly emptied
					// array.
					if(chessData == null)
					{
						chessData = new ChessData();
					}
                    chessData.ChessType       = (EChessType)(GetRatioPos(totalRatioChess) + 1);
					chessData.Valid           = true;
					chessData.SpecialChess    = ESpecialChess.NONE;

                    int randomValue = Random.Range(1, 10000);
                    if (m_frozenStrikeProbability >= randomValue && m_frozenMaxNum > this.GetCurrentFrozenNum())
                    {
                        chessData.Frozen = m_frozenSpreadDirection;
                    }
                    else
                    {
                        chessData.Frozen = (byte)EFrozenSpreadDirection.None;
                    }

					m_chessesData[i, j]       = chessData;
				}
			}
		}
	}
	
	//服务器分发包连接方式
	private void InitChessesData(byte colNum, byte rowNum, ArrayList totalRatioChess, List<byte> chessConfigPos, List<byte> chessSpecialFlag, List<byte> chessFrozenFlag, bool bGuideDestroy)
	{
		// flag walks all three lists in loop order, so entry i * rowNum + j fills cell [i, j]. For
		// example, with rowNum 7, cell [1, 2] reads entry 9. Each list must hold colNum * rowNum
		// entries.
		byte flag = 0;
		if(m_chessesData == null)
		{
			m_chessesData = new ChessData[colNum, rowNum];
			if(bGuideDestroy)
			{
				for(byte i = 0; i < colNum; i += 1)
				{
					for(byte j = 0; j < rowNum; j += 1)
					{
						ChessData chessData       = new ChessData();
                        chessData.ChessType       = (EChessType)(chessConfigPos[flag]);
						chessData.SpecialChess    = (ESpecialChess)chessSpecialFlag[flag];
						chessData.Frozen          = chessFrozenFlag[flag];
						chessData.Valid           = true;
						m_chessesData[i, j]       = chessData;
						flag++;
					}
				}
			}
			else 
			{
				for(byte i = 0; i < colNum; i += 1)
				{
					for(byte j = 0; j < rowNum; j += 1)
					{
						ChessData chessData       = new ChessData();					
                        chessData.ChessType       = (EChessType)(chessConfigPos[flag]);
						chessData.SpecialChess    = (ESpecialChess)chessSpecialFlag[flag];
						chessData.Frozen          = chessFrozenFlag[flag];
						chessData.Valid           = true;
						flag++;
						m_chessesData[i, j]       = chessData;
					}
				}
			}
		}
		else
		{
			// An existing array is overwritten cell by cell from the same lists, and missing cell
			// objects are created first.
			for(byte i = 0; i < colNum; i += 1)
			{
				for(byte j = 0; j < rowNum; j += 1)
				{
					ChessData chessData		  = m_chessesData[i, j];
					if(chessData == null)
					{
						chessData = new ChessData();
					}
                    chessData.ChessType       = (EChessType)(chessConfigPos[flag]);
					chessData.SpecialChess    = (ESpecialChess)chessSpecialFlag[flag];
					chessData.Frozen          = chessFrozenFlag[flag];
					chessData.Valid           = true;
					flag++;
					m_chessesData[i, j]       = chessData;
				}
			}
		}
	}
	#endregion
}
