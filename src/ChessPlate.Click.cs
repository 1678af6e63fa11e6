/*
 * Handles a tap on a board cell as a coroutine. Taps are throttled and locked cells ignored, a tap
 * on a six-destroy piece destroys it and random picks at once, a first ordinary tap is remembered,
 * and a second one starts SwitchAB on the pair. After the swap wait it scans the row and column
 * through both cells, merges runs of three or more, lets pet skills and special pieces widen the
 * set, then scores, destroys and respawns according to whichever skill flag fired. Board state is
 * shared through m_chessesData, m_diamonds and m_lockChessName, and every cell is a UInt16 with x
 * in the high byte and y in the low byte, parsed from the GameObject name. A swap that forms no
 * run hands both objects to AutoSwitchBA.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class ChessPlate : MonoBehaviour
{
	/// <summary>
	/// Each tap starts its own instance. The yields let the swap, destroy and drop animations play
	/// between steps, and m_destroyingTime adds up the waits spent destroying and dropping.
	/// </summary>
	IEnumerator ClickChess(GameObject objGame_)
	{
		Debug.Log("ClickChess " + objGame_.name);
		// Taps arriving less than c_deltaTime seconds after the last accepted tap are dropped. The
		// timestamp is refreshed only further down, after the lock check passes, so rejected taps
		// never extend the window.
		if( Time.time - m_clickIntervalTime < c_deltaTime )
		{
			yield break;
		}
		
		// Cells in m_lockChessName can't be tapped; SetLockChess below adds every destroyed cell
		// to it. UInt16.Parse throws if the object name isn't a plain number.
		if( m_lockChessName.Contains(UInt16.Parse(objGame_.name)) )
		{
			yield break;
		}
		
		// Any visible hint is withdrawn as soon as the player acts.
		if( m_intelligenceTipsPos.Count > 0 )
		{
			IntelligenceTips(false);
		}
		
		if( m_comboNum != 0 )
		{
			m_comboNum = 0;
			HideCombo();
		}
		
		// Restarts the idle-hint countdown from m_fightScore and resets the per-move state. The
		// three star triggers are cleared here so that they describe only this move's runs.
		m_intelligenceTipsTime = m_fightScore.IntelligenceTipsTime;
		m_clickIntervalTime = Time.time;
		m_destroyingTime = 0.0f;
		m_bBalanceBegin = false;
		
		m_bTriggerRowCol3Star = false;
		m_bTrigger4Star = false;
		m_bTrigger5Star = false;
		
		NGUITools.PlaySound(m_clickChessAC);
		UInt16 uCoord = UInt16.Parse(objGame_.name);
		// Unpacks the name: "1029" is 0x0405, giving x = 4 and y = 5.
		byte clickX = (byte)(uCoord >> 8);
		byte clickY = (byte)uCoord;
		// A six-destroy piece fires on a single tap without needing a swap partner.
		if( m_chessesData[clickX, clickY].SpecialChess == ESpecialChess.SAMETYPECHANGE6BOMB )
		{
			// Random6Destroy fills this list by ref, and the tapped cell is appended so it is
			// destroyed with its picks.
			List<UInt16> m_needDestroyChess = new List<UInt16>();
			Random6Destroy(ref m_needDestroyChess);
			m_needDestroyChess.Add(uCoord);
			// Walks a ToArray snapshot because frozen cells are removed from the list inside the
			// loop. Removing from the list being enumerated would throw InvalidOperationException.
			foreach(UInt16 value in m_needDestroyChess.ToArray())
			{
				byte x = (byte)(value >> 8);
				byte y = (byte)value;
				if( null != m_diamonds[x, y] )
				{
					// Valid is cleared before the effect call and restored for frozen cells. A
					// frozen cell therefore still goes through DestroyChessEffect, but stays valid
					// and leaves the list before scoring, locking and relive.
					m_chessesData[x, y].Valid = false;
					DestroyChessEffect(m_diamonds[x, y], x, y);
					if( m_chessesData[x, y].Frozen != 0 )
					{
						m_needDestroyChess.Remove(value);
						m_chessesData[x, y].Valid = true;
					}
					PlayReleaseSkillSound(x, y);
				}
				else
				{
					Debug.Log("D11estroyChessEffect...Error.x.y:" + x + y);
				}
			}
			
			// Scoring runs as a separate coroutine with the explode flag set, so it doesn't hold
			// up this one.
			StartCoroutine(CalcSelfTotalScore(m_needDestroyChess, true));
			
			FlyScoreEffect(m_needDestroyChess);
			
			foreach(UInt16 value in m_needDestroyChess.ToArray())
			{
				byte x = (byte)(value >> 8);
				byte y = (byte)value;
				if( null != m_diamonds[x, y] )
				{
					m_chessesData[x, y].Valid = false;
					DestroyChessEffect(m_diamonds[x, y], x, y);
					if( m_chessesData[x, y].Frozen != 0 )
					{
						m_needDestroyChess.Remove(value);
						m_chessesData[x, y].Valid = true;
					}
					PlayReleaseSkillSound(x, y);
				}
				else
				{
					Debug.Log("D1estroyChessEffect...Error");
				}
			}
			
			PlayComboSound(m_comboNum);
			
			// Locks the destroyed cells so later taps and the run scans below skip them.
			SetLockChess(m_needDestroyChess);
			
			// The wait is added to m_destroyingTime before yielding, so the running total includes
			// it.
			m_destroyingTime += m_reliveWaitTime;
			yield return new WaitForSeconds(m_reliveWaitTime);
			
			// 重新添加被炸掉的珠子
			ReliveDestroyChess();
			
			// 检测消除过珠子后是否存在可以继续消除的珠子
			StartCoroutine(CheckAllChess());
			
			yield break;
		}
		
		// First tap of a pair: only a non-frozen piece is remembered as the swap source, and a
		// frozen one selects nothing.
		if( null == m_lastClickChess )
		{
			if( m_chessesData[clickX, clickY].Frozen == 0 )
			{
				// Nothing else happens on this tap; the next accepted tap is paired with this
				// object.
				m_lastClickChess = objGame_;
			}
			yield break;
		}

		UInt16 uLastCoord = UInt16.Parse(m_lastClickChess.name);
		byte tempX = (byte)(uLastCoord >> 8);
		byte tempY = (byte)uLastCoord;
		// If either end is frozen the swap is cancelled, but m_lastClickChess keeps its value, so
		// the next tap pairs with the same first piece.
		if( m_chessesData[tempX, tempY].Frozen != 0 || m_chessesData[clickX, clickY].Frozen != 0 )
		{
			yield break;
		}
		
		if( m_lockChessName.Contains( UInt16.Parse(m_lastClickChess.name) ) )
		{
			Debug.Log("ERROR.........");
		}
		
		// SwitchAB runs alongside this coroutine. This one waits m_offsetTime short of
		// m_switchChessTime and then reads m_bSameSwitch and m_bRemoteSwitch.
		StartCoroutine(SwitchAB(m_lastClickChess, objGame_));
		
		// m_selectedA and m_selectedB collect the cells cleared through cell A (the first tap) and
		// cell B (the second). m_clickAll holds the cells of the first four-long run found; it is
		// passed to TriggerPetSkill and used for the EXTRASCORE3 effect.
		List<UInt16> m_selectedA = new List<UInt16>();
		List<UInt16> m_selectedB = new List<UInt16>();
		List<UInt16> m_clickAll = new List<UInt16>();
		
		// 65535 marks "no anchor cell" for each bomb kind. A bomb is relived only when its anchor
		// is set below, and the anchor is put back to 65535 after use.
		UInt16 m_crossBomb = 65535;
		UInt16 m_col1Bomb = 65535;
		UInt16 m_col24Bomb = 65535;
		UInt16 m_row1Bomb = 65535;
		UInt16 m_row24Bomb = 65535;
		// These locals take a copy of the shared skill flags right after the skill calls, because
		// the member flags are cleared straight afterwards.
		EChessType m_clickChessTypeTemp = EChessType.CHESS_NONE;
		bool m_bSkillBombTemp = false;
		bool m_bCrossBombTemp = false;
		bool m_bDestroyCol1Temp = false;
		bool m_bDestroyCol24Temp = false;
		bool m_bDestroyRow1Temp = false;
		bool m_bDestroyRow24Temp = false;
		bool m_bSpecialBombTemp = false;
		bool m_bDestroyTypeChessTemp = false;
		bool m_bRandomChangeChessTemp = false;
		bool m_bRandom6DestroyTemp = false;
		bool m_bDestroyColChessTemp = false;
		bool m_bDestroyRowChessTemp = false;
		bool m_bMakeCommonTemp = false;
		bool m_bPurpleDestroyTemp = false;
		bool m_bRandomChessCardTemp = false;
		
		
		// wait WaitForSeconds.....
		yield return new WaitForSeconds(m_switchChessTime - m_offsetTime);

		// 交换失败的逻辑处理
		if( m_bSameSwitch )
		{
			// The pair is dropped here, unlike the m_bRemoteSwitch exit below, which returns with
			// m_lastClickChess still set.
			m_lastClickChess = null;
			yield break;
		}

		// 同类型珠子交换的逻辑处理
		if( m_bRemoteSwitch )
		{
			yield break;
		}
		
		// Other tap instances set m_lastClickChess to null on their own exits, so it can be gone
		// after the wait even though it was checked before.
		if( null == m_lastClickChess )
		{
			Debug.Log(" m_last1ClickChess == null......Error");
			yield break;
		}
		
		if( null == objGame_ )
		{
			Debug.Log(" m_lastCl1ickChess == null......Error");
			yield break;
		}
		
		// Both coordinates are read again from the object names after the wait; A is the
		// first-tapped object and B the second.
		UInt16 uCoordA = UInt16.Parse(m_lastClickChess.name);
		byte clickXA = (byte)(uCoordA >> 8);
		byte clickYA = (byte)uCoordA;
		
		UInt16 uCoordB = UInt16.Parse(objGame_.name);
		byte clickXB = (byte)(uCoordB >> 8);
		byte clickYB = (byte)uCoordB;
		
		// Run dictionaries are keyed by packed coordinate. The start cell is added once, and the
		// two scan directions visit disjoint cells, so Add never meets a duplicate key. Only Keys
		// are read later; the stored types are unused.
		Dictionary<UInt16, EChessType> m_leftRightTemp = new Dictionary<UInt16, EChessType>();
		Dictionary<UInt16, EChessType> m_upDownTemp = new Dictionary<UInt16, EChessType>();
		
		bool m_row3StarTemp = false;
		
		//	点击的是A
		
		EChessType clickTypeA = m_chessesData[clickXA, clickYA].ChessType;
		
		#region 左右
		
		m_leftRightTemp.Add(uCoordA, clickTypeA);
		
		// clickTypeTemp is the run's current type. It starts as A's type and is replaced by each
		// matched non-COMMON neighbour, so a COMMON cell acts as a wildcard and the run takes the
		// type of the first real piece it meets. The right scan continues with whatever type the
		// left scan left behind.
		EChessType clickTypeTemp = clickTypeA;
		if( clickXA != 0)
		{
			byte iLeft = 0;
			
			// 往左遍历
			int iTemp = clickXA - 1;
			while( iTemp >= 0 )
			{
				iLeft = (byte)iTemp;
				
				// The scan stops at the first locked or invalid cell. A neighbour joins when its
				// type equals the run type, or when one side is COMMON and the other isn't COIN,
				// GRAYSKULL, REDSKULL or SUPERCOMMON, or when the pair is one gray and one red
				// skull. Anything else ends the scan in that direction.
				if( !m_lockChessName.Contains( (UInt16)((iLeft << 8) + clickYA) ) && m_chessesData[iLeft, clickYA].Valid )
				{
					if( clickTypeTemp == m_chessesData[iLeft, clickYA].ChessType )
					{
						m_leftRightTemp.Add((UInt16)((iLeft << 8) + clickYA), clickTypeTemp);
					}
					else if( (m_chessesData[iLeft, clickYA].ChessType == EChessType.CHESS_COMMON && 
						!(clickTypeTemp == EChessType.CHESS_COIN || clickTypeTemp == EChessType.CHESS_GRAYSKULL || 
						clickTypeTemp == EChessType.CHESS_REDSKULL || clickTypeTemp == EChessType.CHESS_SUPERCOMMON)) || 
						(clickTypeTemp == EChessType.CHESS_COMMON && !(m_chessesData[iLeft, clickYA].ChessType == EChessType.CHESS_COIN || m_chessesData[iLeft, clickYA].ChessType == EChessType.CHESS_GRAYSKULL || 
						m_chessesData[iLeft, clickYA].ChessType == EChessType.CHESS_REDSKULL || m_chessesData[iLeft, clickYA].ChessType == EChessType.CHESS_SUPERCOMMON))) 
					{
						m_leftRightTemp.Add((UInt16)((iLeft << 8) + clickYA), clickTypeTemp);
					}
					else if( ( clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[iLeft, clickYA].ChessType == EChessType.CHESS_REDSKULL ) ||
					         ( clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[iLeft, clickYA].ChessType == EChessType.CHESS_GRAYSKULL ) )
					{
						m_leftRightTemp.Add((UInt16)((iLeft << 8) + clickYA), clickTypeTemp);
					}
					else
					{
						break;
					}
					
					if( m_chessesData[iLeft, clickYA].ChessType != EChessType.CHESS_COMMON )
					{
						clickTypeTemp = m_chessesData[iLeft, clickYA].ChessType;
					}
				}
				else
				{
					break;
				}
				iTemp--;
			}
		}
		
		{
			// Starts one cell right of A; when A sits in the last column, iRight already equals
			// c_chessesCol and the loop doesn't run.
			byte iRight = (byte)(clickXA + 1);
			
			// 往右遍历
			while( iRight < c_chessesCol )
			{
				if( !m_lockChessName.Contains( (UInt16)((iRight << 8) + clickYA) ) && m_chessesData[iRight, clickYA].Valid )
				{
					if( clickTypeTemp == m_chessesData[iRight, clickYA].ChessType )
					{
						m_leftRightTemp.Add((UInt16)((iRight << 8) + clickYA), clickTypeTemp);
					}
					else if( (m_chessesData[iRight, clickYA].ChessType == EChessType.CHESS_COMMON && 
						!(clickTypeTemp == EChessType.CHESS_COIN || clickTypeTemp == EChessType.CHESS_GRAYSKULL || 
						clickTypeTemp == EChessType.CHESS_REDSKULL || clickTypeTemp == EChessType.CHESS_SUPERCOMMON)) || 
						(clickTypeTemp == EChessType.CHESS_COMMON && !(m_chessesData[iRight, clickYA].ChessType == EChessType.CHESS_COIN || 
						m_chessesData[iRight, clickYA].ChessType == EChessType.CHESS_GRAYSKULL || m_chessesData[iRight, clickYA].ChessType == EChessType.CHESS_REDSKULL || 
						m_chessesData[iRight, clickYA].ChessType == EChessType.CHESS_SUPERCOMMON))) 
					{
						m_leftRightTemp.Add((UInt16)((iRight << 8) + clickYA), clickTypeTemp);
					}
					else if( (clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[iRight, clickYA].ChessType == EChessType.CHESS_REDSKULL ) ||
					         ( clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[iRight, clickYA].ChessType == EChessType.CHESS_GRAYSKULL ) )
					{
						m_leftRightTemp.Add((UInt16)((iRight << 8) + clickYA), clickTypeTemp);
					}
					else
					{
						break;
					}
					
					if( m_chessesData[iRight, clickYA].ChessType != EChessType.CHESS_COMMON )
					{
						clickTypeTemp = m_chessesData[iRight, clickYA].ChessType;
					}
				}
				else
				{
					break;
				}
				iRight++;
			}
		}
		
		// Three or more cells in the line form a run. Example: A has type X, its left neighbours
		// are COMMON then X, and its right neighbours are COMMON then Y. The scan collects A, both
		// left cells and the right COMMON, then stops at Y. The count is 4, which sets
		// m_bTrigger4Star and, while m_clickAll is still empty, records the four cells there.
		if( m_leftRightTemp.Count > 2 )
		{
			// Only the first four-run in the order A-horizontal, A-vertical, B-horizontal,
			// B-vertical reaches m_clickAll, because the Count == 0 test fails once it holds
			// cells.
			if( m_leftRightTemp.Count == 4 && m_clickAll.Count == 0 )
			{
				foreach(UInt16 ui16Temp in m_leftRightTemp.Keys)
				{
					m_selectedA.Add(ui16Temp);
					m_clickAll.Add(ui16Temp);
				}
			}
			else
			{
				foreach(UInt16 ui16Temp in m_leftRightTemp.Keys)
				{
					m_selectedA.Add(ui16Temp);
				}
			}

			// Only exact lengths count: 3 notes a horizontal three for the L/T check below, and 4
			// or 5 set the star triggers. Runs of six or more set none of them.
			if( m_leftRightTemp.Count == 3 )
			{
				m_row3StarTemp = true;
			}
			else if( m_leftRightTemp.Count == 4 )
			{
				m_bTrigger4Star = true;
			}
			else if( m_leftRightTemp.Count == 5 )
			{
				m_bTrigger5Star = true;
			}
			
			// ThreeExplodeThree receives a copy of the current selection together with the
			// selection itself, both by ref. It is called again and again until it returns false.
			List<UInt16> listTemp = new List<UInt16>();
			foreach(UInt16 ui16Temp in m_selectedA)
			{
				listTemp.Add(ui16Temp);
			}

			// 消除一个方向上三行以上
			while( ThreeExplodeThree(ref listTemp, ref m_selectedA) ){};
		}
		// Emptied so the same dictionary can be reused for B's horizontal scan.
		m_leftRightTemp.Clear();
		
		#endregion
		
		#region 上下
		
		// The vertical scan applies the same join rules along column clickXA, with y falling in
		// the first loop and rising in the second up to c_chessesRow. clickTypeTemp is reset to
		// A's own type so the horizontal scan's type doesn't carry over.
		m_upDownTemp.Add(uCoordA, clickTypeA);
		
		clickTypeTemp = clickTypeA;
		if( clickYA != 0 )
		{
			byte iDown = 0;
			
			// 往下遍历
			int iTemp = clickYA - 1;
			while( iTemp >= 0 )
			{
				iDown = (byte)iTemp;
				
				if( !m_lockChessName.Contains( (UInt16)((clickXA << 8) + iDown) ) && m_chessesData[clickXA, iDown].Valid )
				{
					if( clickTypeTemp == m_chessesData[clickXA, iDown].ChessType )
					{
						m_upDownTemp.Add((UInt16)((clickXA << 8) + iDown), clickTypeTemp);
					}
					else if( (m_chessesData[clickXA, iDown].ChessType == EChessType.CHESS_COMMON && 
						!(clickTypeTemp == EChessType.CHESS_COIN || clickTypeTemp == EChessType.CHESS_GRAYSKULL || 
						clickTypeTemp == EChessType.CHESS_REDSKULL || clickTypeTemp == EChessType.CHESS_SUPERCOMMON)) || 
						(clickTypeTemp == EChessType.CHESS_COMMON && !(m_chessesData[clickXA, iDown].ChessType == EChessType.CHESS_COIN || 
						m_chessesData[clickXA, iDown].ChessType == EChessType.CHESS_GRAYSKULL || m_chessesData[clickXA, iDown].ChessType == EChessType.CHESS_REDSKULL || 
						m_chessesData[clickXA, iDown].ChessType == EChessType.CHESS_SUPERCOMMON))) 
					{
						m_upDownTemp.Add((UInt16)((clickXA << 8) + iDown), clickTypeTemp);
					}
					else if( (clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[clickXA, iDown].ChessType == EChessType.CHESS_REDSKULL ) ||
					         ( clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[clickXA, iDown].ChessType == EChessType.CHESS_GRAYSKULL ) )
					{
						m_upDownTemp.Add((UInt16)((clickXA << 8) + iDown), clickTypeTemp);
					}
					else
					{
						break;
					}
					
					if( m_chessesData[clickXA, iDown].ChessType != EChessType.CHESS_COMMON )
					{
						clickTypeTemp = m_chessesData[clickXA, iDown].ChessType;
					}
				}
				else
				{
					break;
				}
				iTemp--;
			}
		}
		
		{
			byte iUp = (byte)(clickYA + 1);
			
			// 往上遍历
			while( iUp < c_chessesRow )
			{
				if( !m_lockChessName.Contains( (UInt16)((clickXA << 8) + iUp) ) && m_chessesData[clickXA, iUp].Valid )
				{
					if( clickTypeTemp == m_chessesData[clickXA, iUp].ChessType )
					{
						m_upDownTemp.Add((UInt16)((clickXA << 8) + iUp), clickTypeTemp);
					}
					else if( (m_chessesData[clickXA, iUp].ChessType == EChessType.CHESS_COMMON && 
						!(clickTypeTemp == EChessType.CHESS_COIN || clickTypeTemp == EChessType.CHESS_GRAYSKULL || 
						clickTypeTemp == EChessType.CHESS_REDSKULL || clickTypeTemp == EChessType.CHESS_SUPERCOMMON)) || 
						(clickTypeTemp == EChessType.CHESS_COMMON && !(m_chessesData[clickXA, iUp].ChessType == EChessType.CHESS_COIN || 
						m_chessesData[clickXA, iUp].ChessType == EChessType.CHESS_GRAYSKULL || m_chessesData[clickXA, iUp].ChessType == EChessType.CHESS_REDSKULL || 
						m_chessesData[clickXA, iUp].ChessType == EChessType.CHESS_SUPERCOMMON))) 
					{
						m_upDownTemp.Add((UInt16)((clickXA << 8) + iUp), clickTypeTemp);
					}
					else if( (clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[clickXA, iUp].ChessType == EChessType.CHESS_REDSKULL ) ||
					         ( clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[clickXA, iUp].ChessType == EChessType.CHESS_GRAYSKULL ) )
					{
						m_upDownTemp.Add((UInt16)((clickXA << 8) + iUp), clickTypeTemp);
					}
					else
					{
						break;
					}
					
					if( m_chessesData[clickXA, iUp].ChessType != EChessType.CHESS_COMMON )
					{
						clickTypeTemp = m_chessesData[clickXA, iUp].ChessType;
					}
				}
				else
				{
					break;
				}
				iUp++;
			}
		}
		
		if( m_upDownTemp.Count > 2 )
		{
			// The tapped cell is already in m_selectedA if the horizontal pass found a run, so
			// duplicates are skipped. In the four-run branch only the newly added cells go into
			// m_clickAll.
			if( m_upDownTemp.Count == 4 && m_clickAll.Count == 0)
			{
				foreach(UInt16 ui16Temp in m_upDownTemp.Keys)
				{
					if( !m_selectedA.Contains(ui16Temp) )
					{
						m_selectedA.Add(ui16Temp);
						m_clickAll.Add(ui16Temp);
					}
				}
			}
			else
			{
				foreach(UInt16 ui16Temp in m_upDownTemp.Keys)
				{
					if( !m_selectedA.Contains(ui16Temp) )
					{
						m_selectedA.Add(ui16Temp);
					}
				}
			}

			if( m_upDownTemp.Count == 4 )
			{
				m_bTrigger4Star = true;
			}
			else if( m_upDownTemp.Count == 5 )
			{
				m_bTrigger5Star = true;
			}
			
			// A horizontal three and a vertical three through the same cell form an L or T shape
			// and set m_bTriggerRowCol3Star. The flag is cleared only inside this vertical-run
			// branch.
			if( m_row3StarTemp && m_upDownTemp.Count == 3 )
			{
				m_bTriggerRowCol3Star = true;
			}
			m_row3StarTemp = false;
			
			List<UInt16> listTemp = new List<UInt16>();
			foreach(UInt16 ui16Temp in m_selectedA)
			{
				listTemp.Add(ui16Temp);
			}

			while( ThreeExplodeThree(ref listTemp, ref m_selectedA) ){};
		}
		m_upDownTemp.Clear();
		
		#endregion
		
		//	点击的是B
		
		EChessType clickTypeB = m_chessesData[clickXB, clickYB].ChessType;
		
		#region 左右
		
		// B's scans follow A's exactly but fill m_selectedB. m_clickAll is shared, so B records a
		// four-run only when A found none.
		m_leftRightTemp.Add(uCoordB, clickTypeB);
		
		clickTypeTemp = clickTypeB;
		if( clickXB != 0)
		{
			byte iLeft = 0;

			// 往左遍历
			int iTemp = clickXB - 1;
			while( iTemp >= 0 )
			{
				iLeft = (byte)iTemp;
				
				if( !m_lockChessName.Contains( (UInt16)((iLeft << 8) + clickYB) ) && m_chessesData[iLeft, clickYB].Valid )
				{
					if( clickTypeTemp == m_chessesData[iLeft, clickYB].ChessType )
					{
						m_leftRightTemp.Add((UInt16)((iLeft << 8) + clickYB), clickTypeTemp);
					}
					else if( (m_chessesData[iLeft, clickYB].ChessType == EChessType.CHESS_COMMON && 
						!(clickTypeTemp == EChessType.CHESS_COIN || clickTypeTemp == EChessType.CHESS_GRAYSKULL || 
						clickTypeTemp == EChessType.CHESS_REDSKULL || clickTypeTemp == EChessType.CHESS_SUPERCOMMON)) || 
						(clickTypeTemp == EChessType.CHESS_COMMON && !(m_chessesData[iLeft, clickYB].ChessType == EChessType.CHESS_COIN || m_chessesData[iLeft, clickYB].ChessType == EChessType.CHESS_GRAYSKULL || 
						m_chessesData[iLeft, clickYB].ChessType == EChessType.CHESS_REDSKULL || m_chessesData[iLeft, clickYB].ChessType == EChessType.CHESS_SUPERCOMMON))) 
					{
						m_leftRightTemp.Add((UInt16)((iLeft << 8) + clickYB), clickTypeTemp);
					}
					else if( ( clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[iLeft, clickYB].ChessType == EChessType.CHESS_REDSKULL ) ||
					         ( clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[iLeft, clickYB].ChessType == EChessType.CHESS_GRAYSKULL ) )
					{
						m_leftRightTemp.Add((UInt16)((iLeft << 8) + clickYB), clickTypeTemp);
					}
					else
					{
						break;
					}
					
					if( m_chessesData[iLeft, clickYB].ChessType != EChessType.CHESS_COMMON )
					{
						clickTypeTemp = m_chessesData[iLeft, clickYB].ChessType;
					}
				}
				else
				{
					break;
				}
				iTemp--;
			}
		}
		
		{
			byte iRight = (byte)(clickXB + 1);
			
			// 往右遍历
			while( iRight < c_chessesCol )
			{
				if( !m_lockChessName.Contains( (UInt16)((iRight << 8) + clickYB) ) && m_chessesData[iRight, clickYB].Valid )
				{
					if( clickTypeTemp == m_chessesData[iRight, clickYB].ChessType )
					{
						m_leftRightTemp.Add((UInt16)((iRight << 8) + clickYB), clickTypeTemp);
					}
					else if( (m_chessesData[iRight, clickYB].ChessType == EChessType.CHESS_COMMON && 
						!(clickTypeTemp == EChessType.CHESS_COIN || clickTypeTemp == EChessType.CHESS_GRAYSKULL || 
						clickTypeTemp == EChessType.CHESS_REDSKULL || clickTypeTemp == EChessType.CHESS_SUPERCOMMON)) || 
						(clickTypeTemp == EChessType.CHESS_COMMON && !(m_chessesData[iRight, clickYB].ChessType == EChessType.CHESS_COIN || m_chessesData[iRight, clickYB].ChessType == EChessType.CHESS_GRAYSKULL || 
						m_chessesData[iRight, clickYB].ChessType == EChessType.CHESS_REDSKULL || m_chessesData[iRight, clickYB].ChessType == EChessType.CHESS_SUPERCOMMON))) 
					{
						m_leftRightTemp.Add((UInt16)((iRight << 8) + clickYB), clickTypeTemp);
					}
					else if( ( clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[iRight, clickYB].ChessType == EChessType.CHESS_REDSKULL ) ||
					         ( clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[iRight, clickYB].ChessType == EChessType.CHESS_GRAYSKULL ) )
					{
						m_leftRightTemp.Add((UInt16)((iRight << 8) + clickYB), clickTypeTemp);
					}
					else
					{
						break;
					}
					
					if( m_chessesData[iRight, clickYB].ChessType != EChessType.CHESS_COMMON )
					{
						clickTypeTemp = m_chessesData[iRight, clickYB].ChessType;
					}
				}
				else
				{
					break;
				}
				iRight++;
			}
		}

		if( m_leftRightTemp.Count > 2 )
		{
			if( m_leftRightTemp.Count == 4 && m_clickAll.Count == 0)
			{
				foreach(UInt16 ui16Temp in m_leftRightTemp.Keys)
				{
					m_selectedB.Add(ui16Temp);
					m_clickAll.Add(ui16Temp);
				}
			}
			else
			{
				foreach(UInt16 ui16Temp in m_leftRightTemp.Keys)
				{
					m_selectedB.Add(ui16Temp);
				}
			}
			
			if( m_leftRightTemp.Count == 3 )
			{
				m_row3StarTemp = true;
			}
			else if( m_leftRightTemp.Count == 4 )
			{
				m_bTrigger4Star = true;
			}
			else if( m_leftRightTemp.Count == 5 )
			{
				m_bTrigger5Star = true;
			}
			
			List<UInt16> listTemp = new List<UInt16>();
			foreach(UInt16 ui16Temp in m_selectedB)
			{
				listTemp.Add(ui16Temp);
			}
			
			while( ThreeExplodeThree(ref listTemp, ref m_selectedB) ){};
		}
		m_leftRightTemp.Clear();
		
		#endregion
		
		#region 上下
		
		m_upDownTemp.Add(uCoordB, clickTypeB);
		
		clickTypeTemp = clickTypeB;
		if( clickYB != 0 )
		{
			byte iDown = 0;
			
			// 往下遍历
			int iTemp = clickYB - 1;
			while( iTemp >= 0 )
			{
				iDown = (byte)iTemp;
				
				if( !m_lockChessName.Contains( (UInt16)((clickXB << 8) + iDown) ) && m_chessesData[clickXB, iDown].Valid )
				{
					if( clickTypeTemp == m_chessesData[clickXB, iDown].ChessType )
					{
						m_upDownTemp.Add((UInt16)((clickXB << 8) + iDown), clickTypeTemp);
					}
					else if( (m_chessesData[clickXB, iDown].ChessType == EChessType.CHESS_COMMON && 
						!(clickTypeTemp == EChessType.CHESS_COIN || clickTypeTemp == EChessType.CHESS_GRAYSKULL || 
						clickTypeTemp == EChessType.CHESS_REDSKULL || clickTypeTemp == EChessType.CHESS_SUPERCOMMON)) || 
						(clickTypeTemp == EChessType.CHESS_COMMON && !(m_chessesData[clickXB, iDown].ChessType == EChessType.CHESS_COIN || m_chessesData[clickXB, iDown].ChessType == EChessType.CHESS_GRAYSKULL || 
						m_chessesData[clickXB, iDown].ChessType == EChessType.CHESS_REDSKULL || m_chessesData[clickXB, iDown].ChessType == EChessType.CHESS_SUPERCOMMON))) 
					{
						m_upDownTemp.Add((UInt16)((clickXB << 8) + iDown), clickTypeTemp);
					}
					else if( ( clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[clickXB, iDown].ChessType == EChessType.CHESS_REDSKULL ) ||
					         ( clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[clickXB, iDown].ChessType == EChessType.CHESS_GRAYSKULL ) )
					{
						m_upDownTemp.Add((UInt16)((clickXB << 8) + iDown), clickTypeTemp);
					}
					else
					{
						break;
					}
					
					if( m_chessesData[clickXB, iDown].ChessType != EChessType.CHESS_COMMON )
					{
						clickTypeTemp = m_chessesData[clickXB, iDown].ChessType;
					}
				}
				else
				{
					break;
				}
				iTemp--;
			}
		}
		
		{
			byte iUp = (byte)(clickYB + 1);
			
			// 往上遍历
			while( iUp < c_chessesRow )
			{
				if( !m_lockChessName.Contains( (UInt16)((clickXB << 8) + iUp) ) && m_chessesData[clickXB, iUp].Valid )
				{
					if( clickTypeTemp == m_chessesData[clickXB, iUp].ChessType )
					{
						m_upDownTemp.Add((UInt16)((clickXB << 8) + iUp), clickTypeTemp);
					}
					else if( (m_chessesData[clickXB, iUp].ChessType == EChessType.CHESS_COMMON && 
						!(clickTypeTemp == EChessType.CHESS_COIN || clickTypeTemp == EChessType.CHESS_GRAYSKULL || 
						clickTypeTemp == EChessType.CHESS_REDSKULL || clickTypeTemp == EChessType.CHESS_SUPERCOMMON)) || 
						(clickTypeTemp == EChessType.CHESS_COMMON && !(m_chessesData[clickXB, iUp].ChessType == EChessType.CHESS_COIN || m_chessesData[clickXB, iUp].ChessType == EChessType.CHESS_GRAYSKULL || 
						m_chessesData[clickXB, iUp].ChessType == EChessType.CHESS_REDSKULL || m_chessesData[clickXB, iUp].ChessType == EChessType.CHESS_SUPERCOMMON))) 
					{
						m_upDownTemp.Add((UInt16)((clickXB << 8) + iUp), clickTypeTemp);
					}
					else if( ( clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[clickXB, iUp].ChessType == EChessType.CHESS_REDSKULL ) ||
					         ( clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[clickXB, iUp].ChessType == EChessType.CHESS_GRAYSKULL ) )
					{
						m_upDownTemp.Add((UInt16)((clickXB << 8) + iUp), clickTypeTemp);
					}
					else
					{
						break;
					}
					
					if( m_chessesData[clickXB, iUp].ChessType != EChessType.CHESS_COMMON )
					{
						clickTypeTemp = m_chessesData[clickXB, iUp].ChessType;
					}
				}
				else
				{
					break;
				}
				iUp++;
			}
		}
		
		if( m_upDownTemp.Count > 2 )
		{
			if( m_upDownTemp.Count == 4 && m_clickAll.Count == 0)
			{
				foreach(UInt16 ui16Temp in m_upDownTemp.Keys)
				{
					if( !m_selectedB.Contains(ui16Temp) )
					{
						m_selectedB.Add(ui16Temp);
						m_clickAll.Add(ui16Temp);
					}
				}
			}
			else
			{
				foreach(UInt16 ui16Temp in m_upDownTemp.Keys)
				{
					if( !m_selectedB.Contains(ui16Temp) )
					{
						m_selectedB.Add(ui16Temp);
					}
				}
			}

			if( m_upDownTemp.Count == 4 )
			{
				m_bTrigger4Star = true;
			}
			else if( m_upDownTemp.Count == 5 )
			{
				m_bTrigger5Star = true;
			}
			
			if( m_row3StarTemp && m_upDownTemp.Count == 3 )
			{
				m_bTriggerRowCol3Star = true;
			}
			m_row3StarTemp = false;
			
			List<UInt16> listTemp = new List<UInt16>();
			foreach(UInt16 ui16Temp in m_selectedB)
			{
				listTemp.Add(ui16Temp);
			}
			
			while( ThreeExplodeThree(ref listTemp, ref m_selectedB) ){};
		}
		m_upDownTemp.Clear();
		
		#endregion
		
		List<UInt16> m_selectedAll = new List<UInt16>();
		List<UInt16> m_selectedAllTemp = new List<UInt16>();
		
		// 交换成功
		if( m_selectedA.Count > 2 || m_selectedB.Count > 2 )
		{
			// The swap counts as a success if either side formed a run of three or more. After
			// m_offsetTime * 2 seconds, the combo counter rises only if the previous success was
			// less than m_comboTimeInterval seconds ago, measured on the real-time clock rather
			// than scaled game time.
			yield return new WaitForSeconds(m_offsetTime * 2.0f);
			
			if( Time.realtimeSinceStartup - m_lastComboTime < m_comboTimeInterval )
			{
				m_comboNum++;
				// Once the combo reaches m_achieveComboNum, each further success in the chain also
				// adds one to the global counter.
				if( m_comboNum >= m_achieveComboNum )
				{
					GlobalRef.s_ri.m_totalTenComboNum++;
				}
				m_lblCombo.text = m_comboNum.ToString();
				ShowCombo();
			}
			// Stamped on every success, so the combo window is measured from the most recent
			// clear.
			m_lastComboTime = Time.realtimeSinceStartup;
			
			// A four-run takes precedence over a five-run when both were found in the same move.
			if( m_bTrigger4Star )
			{
				ShowComboStar(4);
			}
			else if( m_bTrigger5Star )
			{
				ShowComboStar(5);
			}
			m_lastComboStarTime = Time.realtimeSinceStartup;
			
			// A side's cells join the merged set only if that side formed a run. The Contains
			// check stops cells common to both runs from being added twice.
			if( m_selectedA.Count > 2 )
			{
				foreach(UInt16 value in m_selectedA)
				{
					if( !m_selectedAll.Contains(value) )
					{
						m_selectedAll.Add(value);
					}
				}
			}
			if( m_selectedB.Count > 2 )
			{
				foreach(UInt16 value in m_selectedB)
				{
					if( !m_selectedAll.Contains(value) )
					{
						m_selectedAll.Add(value);
					}
				}
			}

			// 准备 被触发珠子 类型
			if( m_selectedAll.Contains(uCoordA) )
			{
				byte x = (byte)(uCoordA >> 8);
				byte y = (byte)uCoordA;
				// The triggering type comes from A when A is in the merged set, otherwise from B,
				// so A wins when both matched. The local copy is the value the bomb relives
				// compare against later.
				m_clickChessType = m_chessesData[x, y].ChessType;
				m_clickChessTypeTemp = m_chessesData[x, y].ChessType;
			}
			else if( m_selectedAll.Contains(uCoordB) )
			{
				byte x = (byte)(uCoordB >> 8);
				byte y = (byte)uCoordB;
				m_clickChessType = m_chessesData[x, y].ChessType;
				m_clickChessTypeTemp = m_chessesData[x, y].ChessType;
			}
			else
			{
				Debug.Log(".....Error");
			}
			
			// m_selectedAllTemp keeps the merged set as it was before the skill and bomb calls,
			// which all receive m_selectedAll. The skill-bomb relive below places its new piece
			// from this copy.
			foreach(UInt16 ui16Temp in m_selectedAll)
			{
				m_selectedAllTemp.Add(ui16Temp);
			}
			
			UInt16[] tmpSkillId;
			// TriggerPetSkill fills tmpSkillId, which is later indexed at 9, 19, 20 and 41 to look
			// up skill settings. The four destroy calls that follow get the same merged set and
			// triggering type.
			m_fightScore.TriggerPetSkill(m_selectedAll, m_clickAll, m_clickChessTypeTemp, out tmpSkillId);
			Purple3Destroy(m_selectedAll, m_clickChessTypeTemp);
			RGBYChessDestory(m_selectedAll, m_clickChessTypeTemp);
			GarySkullDestroyThree(m_selectedAll, m_clickChessTypeTemp);
			RGBYChess5And6Destory(m_selectedAll, m_clickChessTypeTemp);
			
			// The member flags are read right after those calls and, apart from m_bSkillBomb, set
			// back to false, so this move's outcome can't leak into the next. The locals drive the
			// relive step after the destroy wait.
			m_bSkillBombTemp = m_bSkillBomb;
			m_bCrossBombTemp = m_bCrossBomb;
			m_bDestroyCol1Temp = m_bDestroyCol1;
			m_bDestroyCol24Temp = m_bDestroyCol24;
			m_bDestroyRow1Temp = m_bDestroyRow1;
			m_bDestroyRow24Temp = m_bDestroyRow24;
			m_bSpecialBombTemp = m_bSpecialBomb;
			m_bDestroyTypeChessTemp = m_bDestroyTypeChess;
			m_bRandomChangeChessTemp = m_bRandomChangeChess;
			m_bRandom6DestroyTemp = m_bRandom6Destroy;
			m_bDestroyColChessTemp = m_bDestroyColChess;
			m_bDestroyRowChessTemp = m_bDestroyRowChess;
			m_bMakeCommonTemp = m_bMakeCommon;
			m_bPurpleDestroyTemp = m_bPurpleDestroy;
			m_bRandomChessCardTemp = m_bRandomChessCard;
			
			m_bCrossBomb = false;
			m_bDestroyCol1 = false;
			m_bDestroyCol24 = false;
			m_bDestroyRow1 = false;
			m_bDestroyRow24 = false;
			m_bSpecialBomb = false;
			m_bDestroyTypeChess = false;
			m_bRandomChangeChess = false;
			m_bRandom6Destroy = false;
			m_bDestroyColChess = false;
			m_bDestroyRowChess = false;
			m_bMakeCommon = false;
			m_bPurpleDestroy = false;
			m_bRandomChessCard = false;
			
			// 判断是哪个炸弹
			if( m_bCrossBombTemp )
			{
				// Only the first set flag in this else-if chain gets an anchor cell, chosen as A
				// when A is in the merged set and otherwise B. The relive chain below is also an
				// else-if, so at most one respawn kind runs per move.
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_crossBomb = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_crossBomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bDestroyCol1Temp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_col1Bomb = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_col1Bomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bDestroyCol24Temp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_col24Bomb = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_col24Bomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bDestroyRow1Temp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_row1Bomb = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_row1Bomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bDestroyRow24Temp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_row24Bomb = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_row24Bomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bSpecialBombTemp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					// From here on the anchors are fields rather than locals; each one is put back
					// to 65535 after its relive below.
					m_specialBomb = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_specialBomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bDestroyTypeChessTemp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_destroyTypeChess = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_destroyTypeChess = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bRandomChangeChessTemp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_randomChangeChess = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_randomChangeChess = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bRandom6DestroyTemp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_random6Destroy = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_random6Destroy = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bDestroyColChessTemp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_destroyColChess = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_destroyColChess = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if( m_bDestroyRowChessTemp )
			{
				if( m_selectedAll.Contains( uCoordA ) )
				{
					m_destroyRowChess = uCoordA;
				}
				else if( m_selectedAll.Contains( uCoordB ) )
				{
					m_destroyRowChess = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}

			// 一次 触发 3 个以上，并且被炸掉
			// 触发金币 骷髅星 绫丝 灰色受骷髅星类型影响
			WhileCheckBomb(ref m_selectedAll);
			
			//  消除普通珠子
			MakeCommonExplode(m_selectedAll);
			

			// Scoring happens only if more than two cells remain after WhileCheckBomb and
			// MakeCommonExplode. bExplode becomes true when any of those cells is a red skull, a
			// BOMB or a CROSSBOMB piece.
			if( m_selectedAll.Count > 2 )
			{
				bool bExplode = false;
				foreach(UInt16 ui16Temp in m_selectedAll)
				{
					byte x = (byte)(ui16Temp >> 8);
					byte y = (byte)ui16Temp;
					if( m_chessesData[x, y].ChessType == EChessType.CHESS_REDSKULL || 
						m_chessesData[x, y].SpecialChess == ESpecialChess.BOMB || 
						m_chessesData[x, y].SpecialChess == ESpecialChess.CROSSBOMB )
					{
						bExplode = true;
					}
				}
				
				StartCoroutine(CalcSelfTotalScore(m_selectedAll, bExplode));
				
				FlyScoreEffect(m_selectedAll);
			}
		
			// Frozen cells are removed mid-loop here as in the single-tap path, so the loop walks
			// a snapshot copy.
			foreach(UInt16 value in m_selectedAll.ToArray())
			{
				byte x = (byte)(value >> 8);
				byte y = (byte)value;
				if( null != m_diamonds[x, y] )
				{
					// The extra-score effect goes on the first m_clickAll cell met in this list;
					// clearing m_bExtraScore3 makes it fire only once.
					if( m_bExtraScore3 && m_clickAll.Contains(value) )
					{
						m_bExtraScore3 = false;
						m_chessesData[x, y].DestroyEffect = EDestroyEffect.EXTRASCORE3;
					}
					
					m_chessesData[x, y].Valid = false;
					// Frozen cells get the effect but are restored to valid and dropped from the
					// list, so SetLockChess and the relive step never see them.
					DestroyChessEffect(m_diamonds[x, y], x, y);
					if( m_chessesData[x, y].Frozen != 0 )
					{
						m_selectedAll.Remove(value);
						m_chessesData[x, y].Valid = true;
					}
					PlayReleaseSkillSound(x, y);
				}
				else
				{
					Debug.Log("D1estroyChessEffect...Error");
				}
			}
			
			PlayComboSound(m_comboNum);
			
			SetLockChess(m_selectedAll);
			
			m_destroyingTime += m_reliveWaitTime;
			// The relive step waits for the destroy effects, and the wait is added to
			// m_destroyingTime first.
			yield return new WaitForSeconds(m_reliveWaitTime);
			
			// 技能炸弹
			if( m_bSkillBombTemp )
			{
				m_bSkillBombTemp = false;
				
				// With a three-cell match the new bomb goes on the cell from GetMiddleThree. With
				// four or more it goes on the GetMinList cell when the min and max cells differ in
				// x, and on the GetMaxList cell when they share a column. If the chosen cell no
				// longer holds the triggering type, the board is only refilled.
				if( m_selectedAllTemp.Count == 3 )
				{
					UInt16 valueTemp = GetMiddleThree(m_selectedAllTemp);
					byte x = (byte)(valueTemp >> 8);
					byte y = (byte)valueTemp;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveBombChess(x, y, m_chessesData[x, y].ChessType);
					}
					else
					{
						ReliveDestroyChess();
					}
				}
				else if( m_selectedAllTemp.Count >= 4 )
				{
					UInt16 valueTemp0 = GetMinList(m_selectedAllTemp);
					UInt16 valueTemp1 = GetMaxList(m_selectedAllTemp);
					byte x0 = (byte)(valueTemp0 >> 8);
					byte y0 = (byte)valueTemp0;
					byte x1 = (byte)(valueTemp1 >> 8);
					byte y1 = (byte)valueTemp1;
					if( x0 != x1 )
					{
						if( m_chessesData[x0, y0].ChessType == m_clickChessTypeTemp )
						{
							ReliveBombChess(x0, y0, m_chessesData[x0, y0].ChessType);
						}
						else
						{
							ReliveDestroyChess();
						}
					}
					else
					{
						// 点击第二个或者靠近第二个 选中的是最后一个珠子
						if( m_chessesData[x1, y1].ChessType == m_clickChessTypeTemp )
						{
							ReliveBombChess(x1, y1, m_chessesData[x1, y1].ChessType);
						}
						else
						{
							ReliveDestroyChess();
						}
					}
				}
			}
			// 十字炸弹
			else if( m_bCrossBombTemp )
			{
				m_bCrossBombTemp = false;
				// Each bomb branch relives only when its anchor was recorded and the anchor cell
				// still holds the triggering type. The anchor is then put back to 65535 for the
				// next move.
				if( m_crossBomb != 65535 )
				{
					byte x = (byte)(m_crossBomb >> 8);
					byte y = (byte)m_crossBomb;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveCrossBombChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_crossBomb = 65535;
				}
			}
			// 垂直强化炸弹
			else if( m_bDestroyCol1Temp )
			{
				m_bDestroyCol1Temp = false;
				if( m_col1Bomb != 65535 )
				{
					byte x = (byte)(m_col1Bomb >> 8);
					byte y = (byte)m_col1Bomb;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveCol1Chess(x, y, m_chessesData[x, y].ChessType);
					}
					m_col1Bomb = 65535;
				}
			}
			// 垂直大于四个强化炸弹
			else if( m_bDestroyCol24Temp )
			{
				m_bDestroyCol24Temp = false;
				if( m_col24Bomb != 65535 )
				{
					byte x = (byte)(m_col24Bomb >> 8);
					byte y = (byte)m_col24Bomb;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveCol24Chess(x, y, m_chessesData[x, y].ChessType);
					}
					m_col24Bomb = 65535;
				}
			}
			// 水平强化炸弹
			else if( m_bDestroyRow1Temp )
			{
				m_bDestroyRow1Temp = false;
				if( m_row1Bomb != 65535 )
				{
					byte x = (byte)(m_row1Bomb >> 8);
					byte y = (byte)m_row1Bomb;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveRow1Chess(x, y, m_chessesData[x, y].ChessType);
					}
					m_row1Bomb = 65535;
				}
			}
			// 水平大于四个强化炸弹
			else if( m_bDestroyRow24Temp )
			{
				m_bDestroyRow24Temp = false;
				if( m_row24Bomb != 65535 )
				{
					byte x = (byte)(m_row24Bomb >> 8);
					byte y = (byte)m_row24Bomb;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveRow24Chess(x, y, m_chessesData[x, y].ChessType);
					}
					m_row24Bomb = 65535;
				}
			}
			// 特殊消除炸弹
			else if( m_bSpecialBombTemp )
			{
				m_bSpecialBombTemp = false;
				if( m_specialBomb != 65535 )
				{
					byte x = (byte)(m_specialBomb >> 8);
					byte y = (byte)m_specialBomb;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveSpecialBombChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_specialBomb = 65535;
				}
			}
			// 同类型珠子消除炸弹
			else if( m_bDestroyTypeChessTemp )
			{
				m_bDestroyTypeChessTemp = false;
				if( m_destroyTypeChess != 65535 )
				{
					byte x = (byte)(m_destroyTypeChess >> 8);
					byte y = (byte)m_destroyTypeChess;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveTypeChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_destroyTypeChess = 65535;
				}
			}
			// 随机变化炸弹
			else if( m_bRandomChangeChessTemp )
			{
				m_bRandomChangeChessTemp = false;
				if( m_randomChangeChess != 65535 )
				{
					byte x = (byte)(m_randomChangeChess >> 8);
					byte y = (byte)m_randomChangeChess;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						// The random-change relive takes its skill id from tmpSkillId[20], and the
						// six-destroy relive below takes it from tmpSkillId[19].
						ReliveRandom8Chess(x, y, m_chessesData[x, y].ChessType, tmpSkillId[20]);
					}
					m_randomChangeChess = 65535;
				}
			}
			else if( m_bRandom6DestroyTemp )
			{
				m_bRandom6DestroyTemp = false;
				if( m_random6Destroy != 65535 )
				{
					byte x = (byte)(m_random6Destroy >> 8);
					byte y = (byte)m_random6Destroy;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveRandom6DestroyChess(x, y, m_chessesData[x, y].ChessType, tmpSkillId[19]);
					}
					m_random6Destroy = 65535;
				}
			}
			// 消除特定类型珠子
			else if( m_bDestroyColChessTemp )
			{
				m_bDestroyColChessTemp = false;
				if( m_destroyColChess != 65535 )
				{
					byte x = (byte)(m_destroyColChess >> 8);
					byte y = (byte)m_destroyColChess;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveDestroyColChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_destroyColChess = 65535;
				}
			}
			// 五横三行消除类型珠子
			else if( m_bDestroyRowChessTemp )
			{
				m_bDestroyRowChessTemp = false;
				if( m_destroyRowChess != 65535 )
				{
					byte x = (byte)(m_destroyRowChess >> 8);
					byte y = (byte)m_destroyRowChess;
					if( m_chessesData[x, y].ChessType == m_clickChessTypeTemp )
					{
						ReliveDestroyRowChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_destroyRowChess = 65535;
				}
			}
			// 随机生成普通珠子
			else if( m_bMakeCommonTemp )
			{
				m_bMakeCommonTemp = false;
				
				// Turns tmpMakeCommonNum random cells into tmpNewChessType. The default is five
				// COMMON pieces; when the skill config for tmpSkillId[9] is found, it supplies the
				// type from its first effectChess entry and the count.
				byte xMakeCommon = 0;
				byte yMakeCommon = 0;
				int index = 0;
				byte whileIndex = 0;
				
				EChessType tmpNewChessType = EChessType.CHESS_COMMON;
				//添加道具对怪物技能蹦其他类型的珠子的影响
				byte  tmpMakeCommonNum = 5;
				SkillConf tempSkillConf = new SkillConf();
				if(SkillConfigManager.Instance().getSkillConfById(tmpSkillId[9],out tempSkillConf))
				{
					tmpNewChessType = (EChessType)tempSkillConf.effectChess[0];
					tmpMakeCommonNum = tempSkillConf.effectChessNum;
				}
				for(byte i=0; i< tmpMakeCommonNum; ++i)
				{
					// Random.Range with int bounds excludes the upper bound, so index runs from 0
					// to 47 into m_chessName. A pick is rerolled while it is in this move's
					// selection, locked, invalid, a special piece, or already of the new type.
					index = UnityEngine.Random.Range(0, 48);
					xMakeCommon = (byte)(m_chessName[index] >> 8);
					yMakeCommon = (byte)m_chessName[index];
					while( m_selectedAll.Contains(m_chessName[index]) || 
					     m_lockChessName.Contains(m_chessName[index]) || 
					     !m_chessesData[xMakeCommon, yMakeCommon].Valid || 
					     m_chessesData[xMakeCommon, yMakeCommon].SpecialChess != ESpecialChess.NONE || 
					     m_chessesData[xMakeCommon, yMakeCommon].ChessType == tmpNewChessType )
					{
						index = UnityEngine.Random.Range(0, 48);
						xMakeCommon = (byte)(m_chessName[index] >> 8);
						yMakeCommon = (byte)m_chessName[index];
						
						// whileIndex counts rerolls for one pick. Past 100, the inner loop gives
						// up and the outer break skips the remaining picks, so fewer cells than
						// tmpMakeCommonNum may change. The counter is reset after each successful
						// pick.
						whileIndex++;
						if( whileIndex > 100 )
						{
							break;
						}
					}
					
					if( whileIndex > 100 )
					{
						break;
					}
					
					whileIndex = 0;
					
					if( m_fightScore.Release9 != null )
					{
						// The effect is parented under the plate at the cell's local position with
						// z set to -10, and is destroyed after one second.
						GameObject objEffect = Instantiate(m_fightScore.Release9, m_diamondPos[xMakeCommon, yMakeCommon], Quaternion.identity) as GameObject;
						objEffect.transform.parent = m_chessPlate.transform;
						objEffect.transform.localScale = Vector3.one;
						objEffect.transform.localPosition = new Vector3(m_diamondLocalPos[xMakeCommon, yMakeCommon].x, m_diamondLocalPos[xMakeCommon, yMakeCommon].y, -10.0f);
						GameObject.DestroyObject(objEffect, 1.0f);
					}
					
					
					// CheckFlagLock is called for each converted cell with its packed coordinate.
					ResetOneChess(xMakeCommon, yMakeCommon, m_diamonds[xMakeCommon, yMakeCommon], tmpNewChessType, ESpecialChess.NONE);
					//紧急添加新锁珠子
					CheckFlagLock((UInt16)((xMakeCommon << 8) + yMakeCommon));
				}
				
				// Once the conversions are done, the destroyed cells are refilled as in the plain
				// case.
				ReliveDestroyChess();
			}
			// 随机炸弹技能对紫色珠子的作用
			else if( m_bPurpleDestroyTemp )
			{
				m_bPurpleDestroyTemp = false;
			}
			// 随机生成功德卡
			else if( m_bRandomChessCardTemp )
			{
				m_bRandomChessCardTemp = false;
				byte x = 0;
				byte y = 0;
				byte whileIndex = 0;
				// One random cell is chosen with the same reroll rules and the same 100-try cap.
				// newChessType comes from the skill config for tmpSkillId[41] when it is found,
				// otherwise CHESS_NONE, and it is used only in the reroll test.
				int index = UnityEngine.Random.Range(0, 48);
				
				//添加道具对功德卡的影响
				EChessType newChessType = EChessType.CHESS_NONE;
				SkillConf tempSkillConf = new SkillConf();
				if(SkillConfigManager.Instance().getSkillConfById(tmpSkillId[41],out tempSkillConf))
				{
					newChessType = (EChessType)tempSkillConf.effectChess[0];
				}
				x = (byte)(m_chessName[index] >> 8);
				y = (byte)m_chessName[index];
				while( m_selectedAll.Contains(m_chessName[index]) || 
				     m_lockChessName.Contains(m_chessName[index]) || 
				     !m_chessesData[x, y].Valid || 
				     m_chessesData[x, y].SpecialChess != ESpecialChess.NONE || 
				     m_chessesData[x, y].ChessType == newChessType )
				{
					index = UnityEngine.Random.Range(0, 48);
					x = (byte)(m_chessName[index] >> 8);
					y = (byte)m_chessName[index];
					
					whileIndex++;
					if( whileIndex > 100 )
					{
						break;
					}	
				}
				
				// 修复功德卡直接生成种类珠子卡造成八项链条
				bool bSpecial = false;
				// If any matched cell is a SAMETYPECHANGEBOMB piece, no card is created and the
				// board is only refilled.
				foreach(UInt16 ui16Temp in m_selectedAll)
				{
					byte tmpx = (byte)(ui16Temp >> 8);
					byte tmpy = (byte)ui16Temp;
					if( m_chessesData[tmpx, tmpy].SpecialChess == ESpecialChess.SAMETYPECHANGEBOMB )
					{
						bSpecial = true;
						break;
					}
				}
				
				if( whileIndex > 100 || bSpecial)
				{
					ReliveDestroyChess();
				}
				else
				{
					whileIndex = 0;
					// The card is built on the chosen cell from its current type and the skill id
					// at index 41.
					CreateChessCard(x, y, m_chessesData[x, y].ChessType, tmpSkillId[41]);
				}
			}
			else
			{
				ReliveDestroyChess();
			}
			
			// Emptying these and nulling m_lastClickChess ends the pair, so the next tap starts a
			// fresh selection.
			m_selectedA.Clear();
			m_selectedB.Clear();
			m_clickAll.Clear();
			m_selectedAll.Clear();
			
			m_lastClickChess = null;
			
			m_destroyingTime += m_chessMoveTime;
			yield return new WaitForSeconds(m_chessMoveTime);
			// After the drop wait, CheckAllChess looks for follow-on matches as its own coroutine.
			NGUITools.PlaySound(m_dropChessAC);
			
			StartCoroutine(CheckAllChess());
			
			// In guided mode, the first successful clear reports Destroy3Over and the second
			// reports Destroy4Over and ends guide mode. m_destroyStep counts the steps.
			if( m_isGuideDestroy )
			{
				if( m_destroyStep == 1 )
				{
					m_configChess.Destroy3Over();
					m_destroyStep++;
				}
				else if( m_destroyStep == 2 )
				{
					m_configChess.Destroy4Over();
					m_destroyStep++;
					m_isGuideDestroy = false;
				}
			}
		}
		// 交换失败
		else
		{
			// No run on either side: AutoSwitchBA is started with the same two objects in the same
			// order, and the pair is forgotten.
			StartCoroutine(AutoSwitchBA(m_lastClickChess, objGame_));
			
			m_selectedA.Clear();
			m_selectedB.Clear();
			m_clickAll.Clear();
			m_lastClickChess = null;
		}
	}
}
