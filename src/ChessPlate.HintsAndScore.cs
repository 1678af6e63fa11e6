using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

public partial class ChessPlate : MonoBehaviour
{
	//棋盘的列数与行数，同m_colNum与m_rowNum
	public const byte c_chessesRow = 7;
	public const byte c_chessesCol = 7;

	#region 生成棋子
	/// <summary>
	/// Spawns a random piece for an empty cell with nothing above it. index counts the new pieces of
	/// this column in this refill, from 1, so the piece starts index rows above the top row and
	/// ReliveDestroyChess lets it fall from there.
	/// </summary>
	void CreateOneChess(byte x_, byte y_, ref GameObject objChess_, byte index_)
	{
		int randomValue = Random.Range(1, 10000);
		m_chessesData[x_, y_].Frozen = (m_frozenStrikeProbability >= randomValue && m_frozenMaxNum > GetCurrentFrozenNum()) ? m_frozenSpreadDirection : (byte)EFrozenSpreadDirection.None;
		ResetOneChess(x_, y_, null, (EChessType)(GetRatioPos(m_totalRatioChess) + 1));
		objChess_ = m_diamonds[x_, y_];
		objChess_.transform.localPosition = new Vector3(x_ * m_perWidth, (m_colNum - 1 + index_) * m_perHeight, 0);
	}

	//重建一个指定类型的棋子
	void CreateOneChess(byte x_, byte y_, GameObject objOld_, EChessType chessType_)
	{
		ResetOneChess(x_, y_, objOld_, chessType_);
	}

	/// <summary>
	/// Rebuilds the piece of cell (x_, y_) as chessType_; it pops in at the pressed size 1.25 and
	/// settles to 1. The caller marks it special.
	/// </summary>
	void CreateOneChessScale(byte x_, byte y_, ref GameObject objChess_, EChessType chessType_)
	{
		ResetOneChess(x_, y_, m_diamonds[x_, y_], chessType_);
		objChess_ = m_diamonds[x_, y_];
		objChess_.transform.localScale = new Vector3(1.25f, 1.25f, 1);
		iTween.ScaleTo(objChess_, Vector3.one, m_switchChessTime);
	}

	//开局道具：十字炸弹
	void InitCrossBombChess(byte x_, byte y_)
	{
		InitFlagChess(x_, y_, ESpecialChess.CROSSBOMB, m_fightScore.CrossBoom);
	}

	//开局道具：同色炸弹
	void InitTypeChess(byte x_, byte y_)
	{
		InitFlagChess(x_, y_, ESpecialChess.TYPEBOMB, m_fightScore.Flag21);
	}

	void InitFlagChess(byte x_, byte y_, ESpecialChess specialChess_, GameObject flagPref_)
	{
		m_chessesData[x_, y_].SpecialChess = specialChess_;
		GameObject objFlag = Instantiate(flagPref_, Vector3.zero, Quaternion.identity) as GameObject;
		objFlag.transform.parent = m_diamonds[x_, y_].transform;
		objFlag.transform.localScale = Vector3.one;
		objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
	}

	/// <summary>
	/// Hero skill 41: the cell becomes a SAMETYPECHANGEBOMB carrying the skill, which turns every
	/// piece of its type into the skill's type when it is cleared (ChangeTypeChessEffect).
	/// </summary>
	void CreateChessCard(byte x_, byte y_, EChessType chessType_, ushort skillId_)
	{
		GameObject createChess = null;
		CreateOneChessScale(x_, y_, ref createChess, chessType_);
		m_chessesData[x_, y_].SpecialChess = ESpecialChess.SAMETYPECHANGEBOMB;
		m_chessesData[x_, y_].SkillId = skillId_;
		CheckFlagLock((ushort)((x_ << 8) + y_));
		ReliveDestroyChess();
	}
	#endregion

	#region 选中与音效
	void SelectedChessEffect(GameObject objChess_)
	{
		CloseSelectedChessEffect();
		ushort name = ushort.Parse(objChess_.name);
		GameObject[] tips = { null, m_selectedTipsYellow, m_selectedTipsGreen, m_selectedTipsBlue, m_selectedTipsRed, m_selectedTipsPurple,
			m_selectedTipsCoin, m_selectedTipsRedSkull, m_selectedTipsGraySkull, m_selectedTipsCommon, m_selectedTipsCommon };
		m_lastSelectedTips = tips[(int)m_chessesData[(byte)(name >> 8), (byte)name].ChessType];
		if (null != m_lastSelectedTips)
		{
			m_lastSelectedTips.transform.position = objChess_.transform.position;
			m_lastSelectedTips.SetActive(true);
		}
	}

	void CloseSelectedChessEffect()
	{
		if (null != m_lastSelectedTips)
		{
			m_lastSelectedTips.SetActive(false);
			m_lastSelectedTips = null;
		}
	}

	//每个被消除的格子播放其特殊棋子的音效
	void PlayReleaseSkillSound(byte x_, byte y_)
	{
		AudioClip clip = m_chessesData[x_, y_].ChessType == EChessType.CHESS_REDSKULL ? m_redSkullExplodeAC : null;
		switch (m_chessesData[x_, y_].SpecialChess)
		{
			case ESpecialChess.BOMB: clip = m_bombAc; break;
			case ESpecialChess.CROSSBOMB: clip = m_crossbombAC; break;
			case ESpecialChess.TYPEBOMB:
			case ESpecialChess.SPECIALBOMB: clip = m_typebombAC; break;
			case ESpecialChess.DESTROYROWBOMB:
			case ESpecialChess.DESTROYCOLBOMB: clip = m_releaseLightningAC; break;
		}
		if (null != clip)
		{
			NGUITools.PlaySound(clip);
		}
	}

	void PlayComboSound(int comboNum_)
	{
		if (m_audioClip.Length > 0)
		{
			NGUITools.PlaySound(m_audioClip[Math.Min(comboNum_, m_audioClip.Length - 1)]);
		}
	}

	void PlayHeroSkill(AudioClip clip_)
	{
		if (null != m_objPartical0)
		{
			m_objPartical0.SetActive(false);
			m_objPartical0.SetActive(true);
		}
		NGUITools.PlaySound(clip_);
	}

	//英雄技能特效（InitSkillPartical按英雄选出的粒子）
	void ReleaseLianFa() { PlayHeroSkill(m_releaseLightningAC); }
	void ReleaseFireBall() { PlayHeroSkill(m_releaseFlameAC); }
	void ReleaseYSXR() { PlayHeroSkill(m_releaseLightningAC); }
	void ReleaseTimeLight() { PlayHeroSkill(m_releaseLightningAC); }
	#endregion

	#region 得分
	/// <summary>
	/// The only writer of the player's score. Each cleared piece scores the base score times its
	/// type weight and counts toward the per-colour totals sent with the result; the clear adds
	/// c_destroyScore by its size (5 and up share the last entry) and a combo bonus: c_comboScore,
	/// or the c_combo*Score row when a skull or bomb exploded. Double score multiplies it all.
	/// </summary>
	IEnumerator CalcSelfTotalScore(List<ushort> chessList_, bool bExplode_)
	{
		float score = 0;
		foreach (ushort xy in chessList_)
		{
			score += m_chessBaseScore * ChessTypeScore(m_chessesData[(byte)(xy >> 8), (byte)xy].ChessType);
		}
		byte[] comboExplodeScore = { c_combo1Score, c_combo1Score, c_combo2Score, c_combo3Score, c_combo4Score, c_combo5Score, c_combo678Score };
		int combo = Math.Min(m_comboNum, c_comboScore.Length - 1);
		score += c_destroyScore[Math.Min(chessList_.Count, c_567Destroy)];
		score += bExplode_ ? comboExplodeScore[combo] : c_comboScore[combo];
		m_totalScoreSelf += score * m_fightScore.StrongHeartScore;
		yield break;
	}

	float ChessTypeScore(EChessType chessType_)
	{
		RoleInfo ri = GlobalRef.s_ri;
		switch (chessType_)
		{
			case EChessType.CHESS_YELLOW: ri.m_totalYellowNum++; return m_yellowScore;
			case EChessType.CHESS_GREEN: ri.m_totalGreenNum++; return m_greenScore;
			case EChessType.CHESS_BLUE: ri.m_totalBlueNum++; return m_blueScore;
			case EChessType.CHESS_RED: ri.m_totalRedNum++; return m_redScore;
			case EChessType.CHESS_PURPLE: ri.m_totalPurpleNum++; return m_purpleScore;
			case EChessType.CHESS_COIN: ri.m_totalCoinNum++; return m_coinScore;
			case EChessType.CHESS_REDSKULL: ri.m_totalRedSkullNum++; return m_redSkullScore;
			case EChessType.CHESS_GRAYSKULL: ri.m_totalGraySkullNum++; return m_graySkullScore;
			default: ri.m_totalCommonNum++; return m_commonScore;
		}
	}

	//对手追分与反超提示（黄 -> 红 -> 黄）
	void PlayScoreSurpassAC()
	{
		if (m_totalScoreEnemy > m_totalScoreSelf && !m_bSurpassMonstering)
		{
			m_bSurpassMonstering = true;
			m_bSurpassHeroing = false;
			NGUITools.PlaySound(m_surpassMonsterAC);
			m_lblEnemyScore.color = Color.red;
			m_showMonsterSuperWarn = true;
			m_superMonsterTime = Time.time;
		}
		else if (m_totalScoreSelf > m_totalScoreEnemy && !m_bSurpassHeroing)
		{
			m_bSurpassHeroing = true;
			m_bSurpassMonstering = false;
			NGUITools.PlaySound(m_surpassHeroAC);
			m_lblSelfScore.color = Color.red;
			m_showPlayerSuperWarn = true;
			m_superPlayerTime = Time.time;
		}
	}

	void ClosePlayerSurpass()
	{
		m_lblSelfScore.color = new Color(1f, 1f, 0f);
	}

	void CloseMonsterSurpass()
	{
		m_lblEnemyScore.color = new Color(1f, 1f, 0f);
	}

	//无尽模式：分数超过本关目标进入下一关
	void EndlessNextKey()
	{
		ushort pass = (ushort)(m_fightScore.EndlessCurrentPassNum + 1);
		if (!MissionConfigManager.Instance().m_mission.ContainsKey(pass))
		{
			return;
		}
		MissionConf mission = MissionConfigManager.Instance().m_mission[pass];
		m_fightScore.EndlessCurrentPassNum = pass;
		m_endlessPassKey.Add(pass);
		m_currTotalScoreEnemy = (int)mission.passGrade;
		m_totalScoreEnemy = m_currTotalScoreEnemy;
		m_lblEnemyScore.text = m_currTotalScoreEnemy.ToString();
		m_waitingSeconds = (byte)m_onceFightTime;
		m_lblwaitingShowTime.text = m_waitingSeconds.ToString();
		m_progressWaiting.value = 1.0f;
		m_frozenSpreadTime = mission.frozenSpreadTime;
		m_frozenStrikeProbability = mission.frozenStrikeProbability;
		m_frozenMaxNum = mission.frozenMaxNum;
		if (null != m_endlessNextKeyPref)
		{
			GameObject objEffect = Instantiate(m_endlessNextKeyPref, Vector3.zero, Quaternion.identity) as GameObject;
			objEffect.transform.parent = m_mainPanel.transform;
			objEffect.transform.localScale = Vector3.one;
			objEffect.transform.localPosition = Vector3.zero;
			Destroy(objEffect, m_endGameTime);
		}
	}
	#endregion

	#region 消除规则
	//紫色三消
	void Purple3Destroy(List<ushort> chessList_, EChessType chessType_)
	{
		PurpleDestroy(chessList_, chessType_);
	}

	/// <summary>
	/// A gray-skull line takes three more random free cells with it into the clear list.
	/// </summary>
	void GarySkullDestroyThree(List<ushort> chessList_, EChessType chessType_)
	{
		if (chessType_ != EChessType.CHESS_GRAYSKULL)
		{
			return;
		}
		for (byte i = 0; i < 3; i++)
		{
			int index = Random.Range(0, 48);
			byte repeat_num = 0;
			while (chessList_.Contains(m_chessName[index]) || m_lockChessName.Contains(m_chessName[index])
				|| !m_chessesData[(byte)(m_chessName[index] >> 8), (byte)m_chessName[index]].Valid)
			{
				index = Random.Range(0, 48);
				if (++repeat_num > 100)
				{
					return;
				}
			}
			chessList_.Add(m_chessName[index]);
		}
	}

	//三消的中间格
	ushort GetMiddleThree(List<ushort> chessList_)
	{
		List<ushort> sorted = new List<ushort>(chessList_);
		sorted.Sort();
		return sorted[1];
	}

	ushort GetMinList(List<ushort> chessList_)
	{
		return chessList_.Min();
	}

	ushort GetMaxList(List<ushort> chessList_)
	{
		return chessList_.Max();
	}

	int GetCurrentFrozenNum()
	{
		int num = 0;
		foreach (ChessData data in m_chessesData)
		{
			if (null != data && data.Frozen != 0)
			{
				num++;
			}
		}
		return num;
	}

	//图片名称 -> 棋子类型（SetChessSprite的反向），未知名称不改变类型
	void GetDiamondTypeByName(string spriteName_, ref EChessType chessType_)
	{
		switch (spriteName_)
		{
			case "yellowChess": chessType_ = EChessType.CHESS_YELLOW; break;
			case "greenChess": chessType_ = EChessType.CHESS_GREEN; break;
			case "blueChess": chessType_ = EChessType.CHESS_BLUE; break;
			case "redChess": chessType_ = EChessType.CHESS_RED; break;
			case "purpleChess": chessType_ = EChessType.CHESS_PURPLE; break;
			case "coinChess": chessType_ = EChessType.CHESS_COIN; break;
			case "graySkullChess": chessType_ = EChessType.CHESS_GRAYSKULL; break;
			case "redSkullChess": chessType_ = EChessType.CHESS_REDSKULL; break;
			case "commonChess": chessType_ = EChessType.CHESS_COMMON; break;
		}
	}

	//棋盘静止后，每个棋子回到自己格子的位置与名字
	void CheckChessPos()
	{
		for (byte i = 0; i < c_chessesCol; i++)
		{
			for (byte j = 0; j < c_chessesRow; j++)
			{
				if (null != m_diamonds[i, j])
				{
					m_diamonds[i, j].transform.localPosition = m_diamondLocalPos[i, j];
					m_diamonds[i, j].name = ((ushort)((i << 8) + j)).ToString();
				}
			}
		}
	}
	#endregion

	#region 智能提示与死局
	/// <summary>
	/// Looks for one swap of a free cell with its right or upper neighbour that makes a line, moving
	/// a piece of chessType_ (CHESS_NONE: any). tips_ gets the line with the piece to move.
	/// </summary>
	bool FindMove(List<ushort> tips_, EChessType chessType_)
	{
		for (byte i = 0; i < c_chessesCol; i++)
		{
			for (byte j = 0; j < c_chessesRow; j++)
			{
				ushort a = (ushort)((i << 8) + j);
				if ((i + 1 < c_chessesCol && TryMove(a, (ushort)(a + 256), tips_, chessType_))
					|| (j + 1 < c_chessesRow && TryMove(a, (ushort)(a + 1), tips_, chessType_)))
				{
					return true;
				}
			}
		}
		return false;
	}

	bool TryMove(ushort a_, ushort b_, List<ushort> tips_, EChessType chessType_)
	{
		ChessData a = m_chessesData[(byte)(a_ >> 8), (byte)a_];
		ChessData b = m_chessesData[(byte)(b_ >> 8), (byte)b_];
		if (!a.Valid || !b.Valid || a.Frozen != 0 || b.Frozen != 0 || m_lockChessName.Contains(a_) || m_lockChessName.Contains(b_))
		{
			return false;
		}
		EChessType typeA = a.ChessType;
		EChessType typeB = b.ChessType;
		a.ChessType = typeB;
		b.ChessType = typeA;
		List<ushort> line = new List<ushort>();
		bool found = false;
		// A's piece now sits on B: the tip is the line through B without B, plus A itself.
		if ((chessType_ == EChessType.CHESS_NONE || typeA == chessType_) && CheckOneAround(b_, a_, ref line, true))
		{
			line.Remove(b_);
			line.Add(a_);
			found = true;
		}
		else
		{
			line = new List<ushort>();
			if ((chessType_ == EChessType.CHESS_NONE || typeB == chessType_) && CheckOneAround(a_, b_, ref line, true))
			{
				line.Remove(a_);
				line.Add(b_);
				found = true;
			}
		}
		a.ChessType = typeA;
		b.ChessType = typeB;
		if (found)
		{
			tips_.Clear();
			tips_.AddRange(line);
		}
		return found;
	}

	void SetTipsMask(List<ushort> tips_, bool show_)
	{
		foreach (ushort xy in tips_)
		{
			if (null != m_diamonds[(byte)(xy >> 8), (byte)xy])
			{
				m_diamonds[(byte)(xy >> 8), (byte)xy].transform.FindChild("obj_mask").gameObject.SetActive(show_);
			}
		}
	}

	//无操作时提示一步可消除的走法
	void IntelligenceTips(bool show_)
	{
		if (show_)
		{
			if (FindMove(m_intelligenceTipsPos, EChessType.CHESS_NONE))
			{
				SetTipsMask(m_intelligenceTipsPos, true);
			}
		}
		else
		{
			SetTipsMask(m_intelligenceTipsPos, false);
			m_intelligenceTipsPos.Clear();
		}
	}

	//只提示移动指定类型棋子的走法；显示由调用者点亮
	bool IntelligenceTipsByType(bool show_, EChessType chessType_)
	{
		if (show_)
		{
			return FindMove(m_intelligenceTipsPosByType, chessType_);
		}
		ResetBlueIntelligenceTips();
		return false;
	}

	void ResetBlueIntelligenceTips()
	{
		SetTipsMask(m_intelligenceTipsPosByType, false);
		m_intelligenceTipsPosByType.Clear();
	}

	/// <summary>
	/// A settled board with no move is dead. A cell not yet refilled (cleared, or locked while its
	/// piece drops in) means the board is still settling, so it is not dead.
	/// </summary>
	bool CheckIsDeadGame()
	{
		foreach (ChessData data in m_chessesData)
		{
			if (!data.Valid)
			{
				return false;
			}
		}
		return m_lockChessName.Count == 0 && !FindMove(new List<ushort>(), EChessType.CHESS_NONE);
	}

	/// <summary>
	/// Dead board (or debug key S): lock the board and stop the clock, rebuild it at random without
	/// lines, and drop it in again. SetDiamondPos then takes UnlockDeadChessPlate, which restarts the
	/// clock.
	/// </summary>
	public void OperateDeadGame()
	{
		m_bStopCountTime = true;
		m_objLockChessPlate.SetActive(true);
		m_ParticleCamera.SetActive(false);
		NGUITools.PlaySound(m_resetChessAC);
		if (null != m_resetChessPlatePref)
		{
			GameObject objEffect = Instantiate(m_resetChessPlatePref, Vector3.zero, Quaternion.identity) as GameObject;
			objEffect.transform.parent = m_mainPanel.transform;
			objEffect.transform.localScale = Vector3.one;
			objEffect.transform.localPosition = Vector3.zero;
			Destroy(objEffect, 1.0f);
		}
		m_chessName.Clear();
		InitChessesData(c_chessesCol, c_chessesRow, m_totalRatioChess, m_configChess.ChessConfigPos, false);
		InitChessesGameObject(c_chessesCol, c_chessesRow);
		InstantiateDiamondPrefs();
		InitCheckAllChess();
		m_chessPlate.transform.localPosition = m_vec3ChessPlateStartPos;
		iTween.MoveTo(m_chessPlate, iTween.Hash("position", m_vec3ChessPlateEndPos, "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInQuint, "oncomplete", "SetDiamondPos", "oncompletetarget", gameObject));
	}
	#endregion

	#region 道具与结束
	//棋盘空闲时使用已确认的道具（心有灵犀：双倍得分）
	bool CheckProp()
	{
		if (!m_fightScore.PropPending)
		{
			return false;
		}
		m_fightScore.PropPending = false;
		m_fightScore.StrongHeartScore = 2;
		TriggerDoubleScoreProp();
		return true;
	}

	bool CheckPurplusProp()
	{
		return m_fightScore.PropPending;
	}

	//还有未释放的技能效果
	bool CheckPurplusSkill()
	{
		return m_bCrossBomb || m_bSpecialBomb || m_bDestroyTypeChess || m_bRandomChangeChess || m_bRandom6Destroy || m_bMakeCommon || m_bRandomChessCard || m_bFireBall || m_bTimeLight;
	}
	#endregion
}
