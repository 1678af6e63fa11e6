/*
 * Handles one drag gesture on a board piece as a coroutine. It turns the drag vector into one of
 * the four neighbouring cells, starts DragSwitchAB for that pair, waits for the swap time, then
 * scans the row and column through each of the two pieces for runs of three or more. Runs use
 * wildcard and skull-pair matching rules and are merged into one selection, which goes through pet
 * skills, bomb expansion, scoring and destruction. Then ReliveDestroyChess runs, at most one
 * pending skill effect is applied, and CheckAllChess starts after a wait. With no run, the pair
 * goes to AutoSwitchBA.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System;

public partial class ChessPlate : MonoBehaviour
{

	/// <summary>
	/// Coroutine for one drag. objGame_'s name must parse as a ushort holding a packed coordinate:
	/// column in the high byte, row in the low byte. The swap direction is taken from the field
	/// m_vec2DragPos1, not from the call's arguments. Every early exit before the swap starts
	/// leaves the board untouched. The tip, selection and combo resets at the top run on every
	/// call, even when the drag is then rejected.
	/// </summary>
	private IEnumerator DragChessSyn(GameObject objGame_, Vector2 vec_)
	{
		// Any visible move hints are switched off as soon as a drag begins, so they do not stay on
		// screen during the swap.
		if (m_intelligenceTipsPos.Count > 0)
		{
			IntelligenceTips(false);
		}
		// The per-type hint is only cleared when the BSpaceGuidelines mode is on and there are
		// hint positions recorded.
		if (BSpaceGuidelines && m_intelligenceTipsPosByType.Count > 0)
		{
			IntelligenceTipsByType(false, EChessType.CHESS_BLUE);
		}
		// Dragging cancels any earlier click selection and its highlight effect.
		if (m_lastClickChess != null)
		{
			m_lastClickChess = null;
			CloseSelectedChessEffect();
		}
		// The combo counter is zeroed here, so the increment further down starts from this value
		// for this drag.
		if (m_comboNum != 0)
		{
			m_comboNum = 0;
			HideCombo();
		}
		// Restarts the idle-hint countdown from the fight's configured value and records the click
		// time.
		m_intelligenceTipsTime = m_fightScore.IntelligenceTipsTime;
		m_clickIntervalTime = Time.time;
		// m_destroyingTime starts as the swap duration; the relive and chess-move waits are added
		// to it later, so it tracks the total time this drag keeps the board busy.
		m_destroyingTime = m_switchChessTime;
		// The balance flag and the three star flags are cleared so that only runs found by this
		// drag can set them.
		m_bBalanceBegin = false;
		m_bTriggerRowCol3Star = false;
		m_bTrigger4Star = false;
		m_bTrigger5Star = false;
		NGUITools.PlaySound(m_clickChessAC);
		// These lists are locals despite the m_ prefix, created fresh on each call. m_selectedA
		// and m_selectedB collect the cells matched through piece A and piece B.
		List<ushort> m_selectedA = new List<ushort>();
		List<ushort> m_selectedB = new List<ushort>();
		// m_clickAll holds the cells of the first run of exactly four found in this drag. The
		// bomb-anchor locals below start at 65535, which serves as the "no anchor" value that
		// later branches test against before reliving a special piece.
		List<ushort> m_clickAll = new List<ushort>();
		//十字
		ushort m_crossBomb = 65535;
		//列头炸弹
		ushort m_col1Bomb = 65535;
		//列尾炸弹
		ushort m_col24Bomb = 65535;
		//行头炸弹
		ushort m_row1Bomb = 65535;
		//行尾炸弹
		ushort m_row24Bomb = 65535;

		// Local copies of the skill flags. The member flags are copied into these and then
		// cleared, so effects triggered by this drag are applied once, after the destroy wait,
		// without leaking into the next drag.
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
		bool m_bFireBallTemp = false;
		bool m_bTwiceDestoryChangeChessTemp = false;
		bool m_bTimeLightTemp = false;

		// Unpacks the name into coordinates. For example, the name "770" is 0x0302, which gives
		// clickX = 3 and clickY = 2.
		ushort uCoord = ushort.Parse(objGame_.name);
		byte clickX = (byte)(uCoord >> 8);
		byte clickY = (byte)(uCoord);
		GameObject objGameA = objGame_;
		GameObject objGameB = null;

		// A frozen piece cannot be dragged at all; the coroutine ends before any swap is started.
		if (isFrozenChess(clickX, clickY))
		{
			yield break;
		}

		float degreesTemp = 0;
		// A purely vertical drag (x == 0) would divide by zero, so it is forced to 90 degrees.
		// This also sends a zero vector into the first quadrant's "up" case.
		if (m_vec2DragPos1.x == 0)
		{
			degreesTemp = 90;
		}
		else
		{
			// Atan yields degrees in the open range -90 to 90. The quadrant checks below decide
			// which side the value refers to. For a drag of (10, 3), atan(0.3) gives about 16.7
			// degrees, which means right; for (2, 8) it gives about 76 degrees, which means up.
			degreesTemp = Mathf.Rad2Deg * Mathf.Atan(m_vec2DragPos1.y / m_vec2DragPos1.x);
		}

		// Neighbour coordinates are computed as bytes. At column or row 0 the subtraction wraps to
		// 255, so the left and down cases compare against 255 instead of testing for negative
		// values. Right and up are bounded by c_chessesCol and c_chessesRow.
		byte changeLeftX = (byte)(clickX - 1);
		byte changeRightX = (byte)(clickX + 1);
		byte changeDownY = (byte)(clickY - 1);
		byte changeUpY = (byte)(clickY + 1);
		// Set once a neighbour has been chosen, so later quadrant blocks are skipped when an axis
		// value of exactly 0 satisfies more than one block's sign test.
		bool bSeekSuccess = false;
		// Quadrant x >= 0, y >= 0: an angle below 45 degrees picks the right neighbour, and 45 to
		// 90 degrees picks the one above.
		if (m_vec2DragPos1.x >= 0 && m_vec2DragPos1.y >= 0)
		{
			if (degreesTemp >= 0 && degreesTemp < 45 && changeRightX < c_chessesCol)
			{
				// A neighbour that is locked, invalid or frozen cancels the whole drag rather than
				// falling back to another direction.
				if (m_lockChessName.Contains((ushort)((changeRightX << 8) + (clickY))) ||
					!m_chessesData[changeRightX, (clickY)].Valid ||
					m_chessesData[changeRightX, (clickY)].Frozen != 0)
				{
					yield break;
				}
				{
					// objGameB is recorded before the swap coroutine starts, because the matching
					// phase after the wait needs both objects.
					objGameB = m_diamonds[changeRightX, clickY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[changeRightX, clickY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp >= 45 && degreesTemp <= 90 && changeUpY < c_chessesRow)
			{
				// The same lock, validity and frozen test is applied to the upper neighbour, using
				// the packed coordinate (clickX << 8) + changeUpY.
				if (m_lockChessName.Contains((ushort)((clickX << 8) + changeUpY)) ||
					!m_chessesData[clickX, changeUpY].Valid ||
					m_chessesData[clickX, changeUpY].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[clickX, changeUpY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[clickX, changeUpY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp < 0 && degreesTemp > -45 && changeRightX < c_chessesCol)
			{
				if (m_lockChessName.Contains((ushort)((changeRightX << 8) + (clickY))) ||
					!m_chessesData[changeRightX, (clickY)].Valid ||
					m_chessesData[changeRightX, (clickY)].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[changeRightX, clickY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[changeRightX, clickY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp < -45 && degreesTemp >= -90 && changeUpY < c_chessesRow)
			{
				if (m_lockChessName.Contains((ushort)((clickX << 8) + changeUpY)) ||
					!m_chessesData[clickX, changeUpY].Valid ||
					m_chessesData[clickX, changeUpY].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[clickX, changeUpY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[clickX, changeUpY]));
					bSeekSuccess = true;
				}
			}
		}
		// Quadrant x >= 0, y <= 0: the angle is 0 or below here, so a value above -45 picks right
		// and -45 to -90 picks down. The positive-angle branches only come into play for the x ==
		// 0 case, which is forced to 90 and so gives down.
		if (!bSeekSuccess && m_vec2DragPos1.x >= 0 && m_vec2DragPos1.y <= 0)
		{
			// A drag of (10, -2) gives about -11.3 degrees, which selects the right neighbour.
			if (degreesTemp <= 0 && degreesTemp > -45 && changeRightX < c_chessesCol)
			{
				if (m_lockChessName.Contains((ushort)((changeRightX << 8) + (clickY))) ||
					!m_chessesData[changeRightX, (clickY)].Valid ||
					m_chessesData[changeRightX, (clickY)].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[changeRightX, clickY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[changeRightX, clickY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp >= -90 && degreesTemp <= -45 && changeDownY != 255)
			{
				// changeDownY has already been checked against 255, so a press on row 0 can never
				// reach here with a wrapped row.
				if (m_lockChessName.Contains((ushort)((clickX << 8) + changeDownY)) ||
					!m_chessesData[clickX, changeDownY].Valid ||
					m_chessesData[clickX, changeDownY].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[clickX, changeDownY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[clickX, changeDownY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp > 0 && degreesTemp < 45 && changeRightX < c_chessesCol)
			{
				if (m_lockChessName.Contains((ushort)((changeRightX << 8) + (clickY))) ||
					!m_chessesData[changeRightX, (clickY)].Valid ||
					m_chessesData[changeRightX, (clickY)].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[changeRightX, clickY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[changeRightX, clickY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp <= 90 && degreesTemp >= 45 && changeDownY != 255)
			{
				if (m_lockChessName.Contains((ushort)((clickX << 8) + changeDownY)) ||
					!m_chessesData[clickX, changeDownY].Valid ||
					m_chessesData[clickX, changeDownY].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[clickX, changeDownY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[clickX, changeDownY]));
					bSeekSuccess = true;
				}
			}
		}
		// Quadrant x <= 0, y >= 0: the angle is negative, so above -45 picks left and -45 or below
		// picks up. For (-8, 3), the angle is about -20.6 degrees, which gives left.
		if (!bSeekSuccess && m_vec2DragPos1.x <= 0 && m_vec2DragPos1.y >= 0)
		{
			// changeLeftX equals 255 exactly when the pressed piece is in column 0, and then no
			// left swap is possible.
			if (degreesTemp <= 0 && degreesTemp > -45 && changeLeftX != 255)
			{
				if (m_lockChessName.Contains((ushort)((changeLeftX << 8) + (clickY))) ||
					!m_chessesData[changeLeftX, (clickY)].Valid ||
					m_chessesData[changeLeftX, (clickY)].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[changeLeftX, clickY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[changeLeftX, clickY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp >= -90 && degreesTemp <= -45 && changeUpY < c_chessesRow)
			{
				if (m_lockChessName.Contains((ushort)((clickX << 8) + changeUpY)) ||
					!m_chessesData[clickX, changeUpY].Valid ||
					m_chessesData[clickX, changeUpY].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[clickX, changeUpY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[clickX, changeUpY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp > 0 && degreesTemp < 45 && changeLeftX != 255)
			{
				if (m_lockChessName.Contains((ushort)((changeLeftX << 8) + (clickY))) ||
					!m_chessesData[changeLeftX, (clickY)].Valid ||
					m_chessesData[changeLeftX, (clickY)].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[changeLeftX, clickY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[changeLeftX, clickY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp <= 90 && degreesTemp >= 45 && changeUpY < c_chessesRow)
			{
				if (m_lockChessName.Contains((ushort)((clickX << 8) + changeUpY)) ||
					!m_chessesData[clickX, changeUpY].Valid ||
					m_chessesData[clickX, changeUpY].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[clickX, changeUpY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[clickX, changeUpY]));
					bSeekSuccess = true;
				}
			}
		}
		// Quadrant x <= 0, y <= 0: y/x is positive, so the angle is positive. Below 45 picks left,
		// and 45 to 90 picks down; for (-2, -8), the angle is about 76 degrees, which gives down.
		if (!bSeekSuccess && m_vec2DragPos1.x <= 0 && m_vec2DragPos1.y <= 0)
		{
			// The left neighbour is accepted only if it is unlocked, valid and not frozen, exactly
			// as in the other quadrants.
			if (degreesTemp >= 0 && degreesTemp < 45 && changeLeftX != 255)
			{
				if (m_lockChessName.Contains((ushort)((changeLeftX << 8) + (clickY))) ||
					!m_chessesData[changeLeftX, (clickY)].Valid ||
					m_chessesData[changeLeftX, (clickY)].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[changeLeftX, clickY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[changeLeftX, clickY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp >= 45 && degreesTemp <= 90 && changeDownY != 255)
			{
				if (m_lockChessName.Contains((ushort)((clickX << 8) + changeDownY)) ||
					!m_chessesData[clickX, changeDownY].Valid ||
					m_chessesData[clickX, changeDownY].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[clickX, changeDownY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[clickX, changeDownY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp < 0 && degreesTemp > -45 && changeLeftX != 255)
			{
				if (m_lockChessName.Contains((ushort)((changeLeftX << 8) + (clickY))) ||
					!m_chessesData[changeLeftX, (clickY)].Valid ||
					m_chessesData[changeLeftX, (clickY)].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[changeLeftX, clickY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[changeLeftX, clickY]));
					bSeekSuccess = true;
				}
			}
			else if (degreesTemp <= -45 && degreesTemp >= -90 && changeDownY != 255)
			{
				if (m_lockChessName.Contains((ushort)((clickX << 8) + changeDownY)) ||
					!m_chessesData[clickX, changeDownY].Valid ||
					m_chessesData[clickX, changeDownY].Frozen != 0)
				{
					yield break;
				}
				{
					objGameB = m_diamonds[clickX, changeDownY];
					StartCoroutine(DragSwitchAB(objGameA, m_diamonds[clickX, changeDownY]));
					bSeekSuccess = true;
				}
			}
		}
		// No neighbour was chosen, for example when a drag points off the board edge, so nothing
		// was started and the drag is dropped.
		if (objGameB == null)
		{
			yield break;
		}
		if (objGameA == null)
		{
			Debug.Log(" objGameA == null......Error");
			yield break;
		}
		// Waits for the swap to play out, less m_offsetTime, before reading the board again.
		yield return new WaitForSeconds(m_switchChessTime - m_offsetTime);
		// If m_bSameSwitch was set while the coroutine waited, matching is skipped and the
		// coroutine ends here.
		if (m_bSameSwitch)
		{
			yield break;
		}
		// Either object may have been destroyed during the wait, so both are checked again before
		// their names are read.
		if (objGameB == null)
		{
			yield break;
		}
		if (objGameA == null)
		{
			yield break;
		}
		// Coordinates are parsed again from the names after the wait instead of reusing clickX and
		// clickY, so the scans use whatever cell each object is named for now.
		ushort uCoordA = ushort.Parse(objGameA.name);
		byte clickXA = (byte)(uCoordA >> 8);
		byte clickYA = (byte)(uCoordA);
		ushort uCoordB = ushort.Parse(objGameB.name);
		byte clickXB = (byte)(uCoordB >> 8);
		byte clickYB = (byte)(uCoordB);

		// Scratch maps from packed coordinate to type for one line through a piece. Each is
		// cleared after use and reused for the next line. The values record the running type used
		// for matching, which is not always the cell's own type.
		Dictionary<ushort, EChessType> m_leftRightTemp = new Dictionary<ushort, EChessType>();
		Dictionary<ushort, EChessType> m_upDownTemp = new Dictionary<ushort, EChessType>();
		// Set by a horizontal run of exactly three. A vertical run of exactly three through the
		// same piece then turns it into the row-and-column three-star.
		bool m_row3StarTemp = false;
		EChessType clickTypeA = m_chessesData[clickXA, clickYA].ChessType;
		m_leftRightTemp.Add(uCoordA, clickTypeA);
		bool isNeedRemveLast = false;
		//-------------A-------------------
		EChessType clickTypeTemp = clickTypeA;
		// Scan left from A. The loop stops at the first locked or invalid cell, or at the first
		// cell that does not match. Skipped when A is in column 0.
		if (clickXA != 0)
		{
			byte iLeft = 0;
			int iTemp = clickXA - 1;
			while (iTemp >= 0)
			{


				iLeft = (byte)iTemp;
				// Locked or invalid cells end the run. They are never bridged, even when the cell
				// beyond them would match.
				if (!m_lockChessName.Contains((ushort)((iLeft << 8) + (clickYA))) && m_chessesData[iLeft, (clickYA)].Valid)//非锁住
				{
					EChessType clickType = m_chessesData[iLeft, (clickYA)].ChessType;
					// Matching rules: the same type matches. CHESS_COMMON matches anything except
					// coin, either skull or super-common, in either direction. Gray and red skulls
					// match each other.
					if (clickTypeTemp == clickType)
					{
						m_leftRightTemp.Add((ushort)((iLeft << 8) + (clickYA)), clickType);
					}
					else if ((m_chessesData[iLeft, (clickYA)].ChessType == EChessType.CHESS_COMMON && clickTypeTemp != EChessType.CHESS_COIN && clickTypeTemp != EChessType.CHESS_GRAYSKULL && clickTypeTemp != EChessType.CHESS_REDSKULL && clickTypeTemp != EChessType.CHESS_SUPERCOMMON) ||
						(clickTypeTemp == EChessType.CHESS_COMMON && m_chessesData[iLeft, (clickYA)].ChessType != EChessType.CHESS_COIN && m_chessesData[iLeft, (clickYA)].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[iLeft, (clickYA)].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[iLeft, (clickYA)].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						m_leftRightTemp.Add((ushort)((iLeft << 8) + (clickYA)), clickTypeTemp);
					}
					else if ((clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[iLeft, (clickYA)].ChessType == EChessType.CHESS_REDSKULL) ||
						(clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[iLeft, (clickYA)].ChessType == EChessType.CHESS_GRAYSKULL))
					{
						m_leftRightTemp.Add((ushort)((iLeft << 8) + (clickYA)), clickTypeTemp);
					}
					else
					{
						break;
					}
					// After a match, the running type moves on to the cell's type unless that cell
					// is COMMON. A common piece therefore bridges to whatever real type follows
					// it.
					if (m_chessesData[iLeft, (clickYA)].ChessType != EChessType.CHESS_COMMON)
					{
						clickTypeTemp = m_chessesData[iLeft, (clickYA)].ChessType;
					}
				}
				else
				{
					break;
				}
				iTemp--;
			}
		}
		// Scan right from A. The first right step can restart the run, as the next condition
		// shows.
		isNeedRemveLast = false;
		{
			byte iRight = (byte)(clickXA + 1);
			while (iRight < c_chessesCol)
			{

				if (!m_lockChessName.Contains((ushort)((iRight << 8) + (clickYA))) && m_chessesData[iRight, (clickYA)].Valid)//非锁住
				{
					EChessType clickType = m_chessesData[iRight, (clickYA)].ChessType;

					// If A is COMMON and the left scan joined exactly one real piece, and the
					// first right piece is a different real type, the run restarts from A alone
					// with the right-side type. Example row: red, A(common), green, green. The
					// left scan gives {A, red}, so the count is 2; green differs, so the run
					// resets to {A}, and the two greens make 3.
					if (!isNeedRemveLast && m_leftRightTemp.Count == 2 &&
						clickTypeA == EChessType.CHESS_COMMON &&
						clickTypeTemp != clickType &&
						clickType != EChessType.CHESS_COMMON)
					{
						m_leftRightTemp.Clear();
						m_leftRightTemp.Add(uCoordA, clickTypeA);
						clickTypeTemp = clickType;
					}
					isNeedRemveLast = true;
					if (clickTypeTemp == clickType)
					{
						m_leftRightTemp.Add((ushort)((iRight << 8) + (clickYA)), clickType);
					}
					else if ((m_chessesData[iRight, (clickYA)].ChessType == EChessType.CHESS_COMMON && clickTypeTemp != EChessType.CHESS_COIN && clickTypeTemp != EChessType.CHESS_GRAYSKULL && clickTypeTemp != EChessType.CHESS_REDSKULL && clickTypeTemp != EChessType.CHESS_SUPERCOMMON) ||
						(clickTypeTemp == EChessType.CHESS_COMMON && m_chessesData[iRight, (clickYA)].ChessType != EChessType.CHESS_COIN && m_chessesData[iRight, (clickYA)].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[iRight, (clickYA)].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[iRight, (clickYA)].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						m_leftRightTemp.Add((ushort)((iRight << 8) + (clickYA)), clickTypeTemp);
					}
					else if ((clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[iRight, (clickYA)].ChessType == EChessType.CHESS_REDSKULL) ||
						(clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[iRight, (clickYA)].ChessType == EChessType.CHESS_GRAYSKULL))
					{
						m_leftRightTemp.Add((ushort)((iRight << 8) + (clickYA)), clickTypeTemp);
					}
					else
					{
						break;
					}
					if (m_chessesData[iRight, (clickYA)].ChessType != EChessType.CHESS_COMMON)
					{
						clickTypeTemp = m_chessesData[iRight, (clickYA)].ChessType;
					}
				}
				else
				{
					break;
				}
				iRight++;
			}
		}

		// Only runs of three or more count. The set goes into m_selectedA.
		if (m_leftRightTemp.Count > 2)
		{
			// A run of exactly four is also recorded in m_clickAll, but only if no four-run has
			// been recorded yet in this drag.
			if (m_leftRightTemp.Count == 4 && m_clickAll.Count == 0)
			{
				foreach (ushort ui16Temp in m_leftRightTemp.Keys)
				{
					m_selectedA.Add(ui16Temp);
					m_clickAll.Add(ui16Temp);
				}
			}
			else
			{
				foreach (ushort ui16Temp in m_leftRightTemp.Keys)
				{
					m_selectedA.Add(ui16Temp);
				}
			}

			// Star flags by run length: 3 only arms the row/column three-star check, 4 sets the
			// four-star flag, and 5 sets the five-star flag. Longer runs set none of them.
			if (m_leftRightTemp.Count == 3)
			{
				m_row3StarTemp = true;
			}
			else if (m_leftRightTemp.Count == 4)
			{
				m_bTrigger4Star = true;
			}
			else if (m_leftRightTemp.Count == 5)
			{
				m_bTrigger5Star = true;
			}
			// ThreeExplodeThree is called repeatedly, until it returns false, with a copy of the
			// selection and the selection itself, both passed by reference.
			List<ushort> listTemp = new List<ushort>();
			foreach (ushort ui16Temp in m_selectedA)
			{
				listTemp.Add(ui16Temp);
			}
			while (true)
			{
				if (!ThreeExplodeThree(ref listTemp, ref m_selectedA))
				{
					break;
				}
			}

		}
		// The map is emptied so that the vertical scan through A can reuse it.
		m_leftRightTemp.Clear();
		//-----------------------------
		//-------------A-------------------
		Debug.Log("upDown add:" + m_upDownTemp.Count + ":" + clickTypeA);
		// Vertical scan through A. It uses the same matching and running-type rules, going down
		// first and then up, with the same COMMON restart on the first upward step.
		m_upDownTemp.Add(uCoordA, clickTypeA);
		clickTypeTemp = clickTypeA;
		if (clickYA != 0)
		{
			byte iDown = 0;
			int iTemp = clickYA - 1;
			while (iTemp >= 0)
			{


				iDown = (byte)iTemp;
				if (!m_lockChessName.Contains((ushort)((clickXA << 8) + iDown)) && m_chessesData[(clickXA), iDown].Valid)//非锁住
				{
					EChessType clickType = m_chessesData[(clickXA), iDown].ChessType;
					if (clickTypeTemp == clickType)
					{
						Debug.Log("upDown add:" + m_upDownTemp.Count + ":" + clickType);
						m_upDownTemp.Add((ushort)((clickXA << 8) + iDown), clickType);
					}
					else if ((m_chessesData[(clickXA), iDown].ChessType == EChessType.CHESS_COMMON && clickTypeTemp != EChessType.CHESS_COIN && clickTypeTemp != EChessType.CHESS_GRAYSKULL && clickTypeTemp != EChessType.CHESS_REDSKULL && clickTypeTemp != EChessType.CHESS_SUPERCOMMON) ||
						(clickTypeTemp == EChessType.CHESS_COMMON && m_chessesData[(clickXA), iDown].ChessType != EChessType.CHESS_COIN && m_chessesData[(clickXA), iDown].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[(clickXA), iDown].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[(clickXA), iDown].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						m_upDownTemp.Add((ushort)((clickXA << 8) + iDown), clickTypeTemp);
					}
					else if ((clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[(clickXA), iDown].ChessType == EChessType.CHESS_REDSKULL) ||
						(clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[(clickXA), iDown].ChessType == EChessType.CHESS_GRAYSKULL))
					{
						m_upDownTemp.Add((ushort)((clickXA << 8) + iDown), clickTypeTemp);
					}
					else
					{
						break;
					}
					if (m_chessesData[(clickXA), iDown].ChessType != EChessType.CHESS_COMMON)
					{
						clickTypeTemp = m_chessesData[(clickXA), iDown].ChessType;
					}
				}
				else
				{
					break;
				}
				iTemp--;
			}
		}
		isNeedRemveLast = false;
		{
			byte iUp = (byte)(clickYA + 1);
			while (iUp < c_chessesRow)
			{

				if (!m_lockChessName.Contains((ushort)((clickXA << 8) + iUp)) && m_chessesData[(clickXA), iUp].Valid)//非锁住
				{
					EChessType clickType = m_chessesData[(clickXA), iUp].ChessType;

					if (!isNeedRemveLast && m_upDownTemp.Count == 2 &&
						clickTypeA == EChessType.CHESS_COMMON &&
						clickTypeTemp != clickType &&
						clickType != EChessType.CHESS_COMMON)
					{
						m_upDownTemp.Clear();
						m_upDownTemp.Add(uCoordA, clickTypeA);
						clickTypeTemp = clickType;
					}
					isNeedRemveLast = true;
					if (clickTypeTemp == clickType)
					{
						m_upDownTemp.Add((ushort)((clickXA << 8) + iUp), clickType);
					}
					else if ((m_chessesData[(clickXA), iUp].ChessType == EChessType.CHESS_COMMON && clickTypeTemp != EChessType.CHESS_COIN && clickTypeTemp != EChessType.CHESS_GRAYSKULL && clickTypeTemp != EChessType.CHESS_REDSKULL && clickTypeTemp != EChessType.CHESS_SUPERCOMMON) ||
						(clickTypeTemp == EChessType.CHESS_COMMON && m_chessesData[(clickXA), iUp].ChessType != EChessType.CHESS_COIN && m_chessesData[(clickXA), iUp].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[(clickXA), iUp].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[(clickXA), iUp].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						m_upDownTemp.Add((ushort)((clickXA << 8) + iUp), clickTypeTemp);
					}
					else if ((clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[(clickXA), iUp].ChessType == EChessType.CHESS_REDSKULL) ||
						(clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[(clickXA), iUp].ChessType == EChessType.CHESS_GRAYSKULL))
					{
						m_upDownTemp.Add((ushort)((clickXA << 8) + iUp), clickTypeTemp);
					}
					else
					{
						break;
					}
					if (m_chessesData[(clickXA), iUp].ChessType != EChessType.CHESS_COMMON)
					{
						clickTypeTemp = m_chessesData[(clickXA), iUp].ChessType;
					}
				}
				else
				{
					break;
				}
				iUp++;
			}
		}
		if (m_upDownTemp.Count > 2)
		{
			// A appears in both its row and its column, so entries already in m_selectedA are
			// skipped to keep the list free of duplicates.
			if (m_upDownTemp.Count == 4 && m_clickAll.Count == 0)
			{
				foreach (ushort ui16Temp in m_upDownTemp.Keys)
				{
					if (!m_selectedA.Contains(ui16Temp))
					{
						m_selectedA.Add(ui16Temp);
						m_clickAll.Add(ui16Temp);
					}
				}
			}
			else
			{
				foreach (ushort ui16Temp in m_upDownTemp.Keys)
				{
					if (!m_selectedA.Contains(ui16Temp))
					{
						m_selectedA.Add(ui16Temp);
					}
				}
			}
			if (m_upDownTemp.Count == 4)
			{
				m_bTrigger4Star = true;
			}
			else if (m_upDownTemp.Count == 5)
			{
				m_bTrigger5Star = true;
			}
			// A three-in-a-row and a three-in-a-column through the same piece together trigger the
			// row/column three-star.
			if (m_row3StarTemp && m_upDownTemp.Count == 3)
			{
				m_bTriggerRowCol3Star = true;
			}
			// Cleared whenever a vertical run counted, so a row-three through A is not paired
			// later with a column-three through B.
			m_row3StarTemp = false;
			List<ushort> listTemp = new List<ushort>();
			foreach (ushort ui16Temp in m_selectedA)
			{
				listTemp.Add(ui16Temp);
			}
			while (true)
			{
				if (!ThreeExplodeThree(ref listTemp, ref m_selectedA))
				{
					break;
				}
			}
		}
		m_upDownTemp.Clear();
		//-----------------------------------
		//-------------B-------------------
		EChessType clickTypeB = m_chessesData[clickXB, clickYB].ChessType;
		m_leftRightTemp.Add(uCoordB, clickTypeB);

		clickTypeTemp = clickTypeB;
		if (clickXB != 0)
		{
			byte iLeft = 0;
			int iTemp = clickXB - 1;
			while (iTemp >= 0)
			{


				iLeft = (byte)iTemp;
				if (!m_lockChessName.Contains((ushort)((iLeft << 8) + (clickYB))) && m_chessesData[(iLeft), (clickYB)].Valid)//非锁住
				{
					EChessType clickType = m_chessesData[(iLeft), (clickYB)].ChessType;
					if (clickTypeTemp == clickType)
					{
						m_leftRightTemp.Add((ushort)((iLeft << 8) + (clickYB)), clickType);
					}
					else if ((m_chessesData[(iLeft), (clickYB)].ChessType == EChessType.CHESS_COMMON && clickTypeTemp != EChessType.CHESS_COIN && clickTypeTemp != EChessType.CHESS_GRAYSKULL && clickTypeTemp != EChessType.CHESS_REDSKULL && clickTypeTemp != EChessType.CHESS_SUPERCOMMON) ||
						(clickTypeTemp == EChessType.CHESS_COMMON && m_chessesData[(iLeft), (clickYB)].ChessType != EChessType.CHESS_COIN && m_chessesData[(iLeft), (clickYB)].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[(iLeft), (clickYB)].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[(iLeft), (clickYB)].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						m_leftRightTemp.Add((ushort)((iLeft << 8) + (clickYB)), clickTypeTemp);
					}
					else if ((clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[(iLeft), (clickYB)].ChessType == EChessType.CHESS_REDSKULL) ||
						(clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[(iLeft), (clickYB)].ChessType == EChessType.CHESS_GRAYSKULL))
					{
						m_leftRightTemp.Add((ushort)((iLeft << 8) + (clickYB)), clickTypeTemp);
					}
					else
					{
						break;
					}
					if (m_chessesData[(iLeft), (clickYB)].ChessType != EChessType.CHESS_COMMON)
					{
						clickTypeTemp = m_chessesData[(iLeft), (clickYB)].ChessType;
					}
				}
				else
				{
					break;
				}
				iTemp--;
			}
		}
		isNeedRemveLast = false;
		{
			byte iRight = (byte)(clickXB + 1);
			while (iRight < c_chessesCol)
			{
				if (!m_lockChessName.Contains((ushort)((iRight << 8) + (clickYB))) && m_chessesData[(iRight), (clickYB)].Valid)//非锁住
				{
					EChessType clickType = m_chessesData[(iRight), (clickYB)].ChessType;
					// The same COMMON restart rule as for A, keyed on B's own type.
					if (!isNeedRemveLast && m_leftRightTemp.Count == 2 &&
						clickTypeB == EChessType.CHESS_COMMON &&
						clickTypeTemp != clickType &&
						clickType != EChessType.CHESS_COMMON)
					{
						m_leftRightTemp.Clear();
						m_leftRightTemp.Add(uCoordB, clickTypeB);
						clickTypeTemp = clickType;
					}
					isNeedRemveLast = true;
					if (clickTypeTemp == clickType)
					{
						m_leftRightTemp.Add((ushort)((iRight << 8) + (clickYB)), clickType);
					}
					else if ((m_chessesData[(iRight), (clickYB)].ChessType == EChessType.CHESS_COMMON && clickTypeTemp != EChessType.CHESS_COIN && clickTypeTemp != EChessType.CHESS_GRAYSKULL && clickTypeTemp != EChessType.CHESS_REDSKULL && clickTypeTemp != EChessType.CHESS_SUPERCOMMON) ||
						(clickTypeTemp == EChessType.CHESS_COMMON && m_chessesData[(iRight), (clickYB)].ChessType != EChessType.CHESS_COIN && m_chessesData[(iRight), (clickYB)].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[(iRight), (clickYB)].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[(iRight), (clickYB)].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						m_leftRightTemp.Add((ushort)((iRight << 8) + (clickYB)), clickTypeTemp);
					}
					else if ((clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[(iRight), (clickYB)].ChessType == EChessType.CHESS_REDSKULL) ||
						(clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[(iRight), (clickYB)].ChessType == EChessType.CHESS_GRAYSKULL))
					{
						m_leftRightTemp.Add((ushort)((iRight << 8) + (clickYB)), clickTypeTemp);
					}
					else
					{
						break;
					}
					if (m_chessesData[(iRight), (clickYB)].ChessType != EChessType.CHESS_COMMON)
					{
						clickTypeTemp = m_chessesData[(iRight), (clickYB)].ChessType;
					}
				}
				else
				{
					break;
				}
				iRight++;
			}
		}
		// B's horizontal run of three or more is copied into m_selectedB. A four-run also goes
		// into m_clickAll when nothing has been recorded there yet.
		if (m_leftRightTemp.Count > 2)
		{
			if (m_leftRightTemp.Count == 4 && m_clickAll.Count == 0)
			{
				foreach (ushort ui16Temp in m_leftRightTemp.Keys)
				{
					m_selectedB.Add(ui16Temp);
					m_clickAll.Add(ui16Temp);
				}
			}
			else
			{
				foreach (ushort ui16Temp in m_leftRightTemp.Keys)
				{
					m_selectedB.Add(ui16Temp);
				}
			}
			// B's horizontal run sets the same shared star flags that A's runs use.
			if (m_leftRightTemp.Count == 3)
			{
				m_row3StarTemp = true;
			}
			else if (m_leftRightTemp.Count == 4)
			{
				m_bTrigger4Star = true;
			}
			else if (m_leftRightTemp.Count == 5)
			{
				m_bTrigger5Star = true;
			}
			List<ushort> listTemp = new List<ushort>();
			foreach (ushort ui16Temp in m_selectedB)
			{
				listTemp.Add(ui16Temp);
			}
			while (true)
			{
				if (!ThreeExplodeThree(ref listTemp, ref m_selectedB))
				{
					break;
				}
			}
		}
		m_leftRightTemp.Clear();
		//-----------------------------
		//-------------B------------------
		m_upDownTemp.Add(uCoordB, clickTypeB);

		clickTypeTemp = clickTypeB;
		if (clickYB != 0)
		{
			byte iDown = 0;
			int iTemp = clickYB - 1;
			while (iTemp >= 0)
			{


				iDown = (byte)iTemp;
				if (!m_lockChessName.Contains((ushort)((clickXB << 8) + iDown)) && m_chessesData[(clickXB), iDown].Valid)//非锁住
				{
					EChessType clickType = m_chessesData[(clickXB), iDown].ChessType;
					if (clickTypeTemp == clickType)
					{
						m_upDownTemp.Add((ushort)((clickXB << 8) + iDown), clickTypeTemp);
					}
					else if ((m_chessesData[(clickXB), iDown].ChessType == EChessType.CHESS_COMMON && clickTypeTemp != EChessType.CHESS_COIN && clickTypeTemp != EChessType.CHESS_GRAYSKULL && clickTypeTemp != EChessType.CHESS_REDSKULL && clickTypeTemp != EChessType.CHESS_SUPERCOMMON) ||
						(clickTypeTemp == EChessType.CHESS_COMMON && m_chessesData[(clickXB), iDown].ChessType != EChessType.CHESS_COIN && m_chessesData[(clickXB), iDown].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[(clickXB), iDown].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[(clickXB), iDown].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						m_upDownTemp.Add((ushort)((clickXB << 8) + iDown), clickTypeTemp);
					}
					else if ((clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[(clickXB), iDown].ChessType == EChessType.CHESS_REDSKULL) ||
						(clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[(clickXB), iDown].ChessType == EChessType.CHESS_GRAYSKULL))
					{
						m_upDownTemp.Add((ushort)((clickXB << 8) + iDown), clickTypeTemp);
					}
					else
					{
						break;
					}
					if (m_chessesData[(clickXB), iDown].ChessType != EChessType.CHESS_COMMON)
					{
						clickTypeTemp = m_chessesData[(clickXB), iDown].ChessType;
					}
				}
				else
				{
					break;
				}
				iTemp--;
			}
		}
		isNeedRemveLast = false;
		{
			byte iUp = (byte)(clickYB + 1);
			while (iUp < c_chessesRow)
			{
				if (!m_lockChessName.Contains((ushort)((clickXB << 8) + iUp)) && m_chessesData[(clickXB), iUp].Valid)//非锁住
				{
					EChessType clickType = m_chessesData[(clickXB), iUp].ChessType;
					if (!isNeedRemveLast && m_upDownTemp.Count == 2 &&
						clickTypeB == EChessType.CHESS_COMMON &&
						clickTypeTemp != clickType &&
						clickType != EChessType.CHESS_COMMON)
					{
						m_upDownTemp.Clear();
						m_upDownTemp.Add(uCoordB, clickTypeB);
						clickTypeTemp = clickType;
					}
					isNeedRemveLast = true;
					if (clickTypeTemp == clickType)
					{
						m_upDownTemp.Add((ushort)((clickXB << 8) + iUp), clickType);
					}
					else if ((m_chessesData[(clickXB), iUp].ChessType == EChessType.CHESS_COMMON && clickTypeTemp != EChessType.CHESS_COIN && clickTypeTemp != EChessType.CHESS_GRAYSKULL && clickTypeTemp != EChessType.CHESS_REDSKULL && clickTypeTemp != EChessType.CHESS_SUPERCOMMON) ||
						(clickTypeTemp == EChessType.CHESS_COMMON && m_chessesData[(clickXB), iUp].ChessType != EChessType.CHESS_COIN && m_chessesData[(clickXB), iUp].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[(clickXB), iUp].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[(clickXB), iUp].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						m_upDownTemp.Add((ushort)((clickXB << 8) + iUp), clickTypeTemp);
					}
					else if ((clickTypeTemp == EChessType.CHESS_GRAYSKULL && m_chessesData[(clickXB), iUp].ChessType == EChessType.CHESS_REDSKULL) ||
						(clickTypeTemp == EChessType.CHESS_REDSKULL && m_chessesData[(clickXB), iUp].ChessType == EChessType.CHESS_GRAYSKULL))
					{
						m_upDownTemp.Add((ushort)((clickXB << 8) + iUp), clickTypeTemp);
					}
					else
					{
						break;
					}
					if (m_chessesData[(clickXB), iUp].ChessType != EChessType.CHESS_COMMON)
					{
						clickTypeTemp = m_chessesData[(clickXB), iUp].ChessType;
					}
				}
				else
				{
					break;
				}
				iUp++;
			}
		}

		// B's vertical run merges into m_selectedB without duplicates, following the same rules as
		// for A.
		if (m_upDownTemp.Count > 2)
		{
			if (m_upDownTemp.Count == 4 && m_clickAll.Count == 0)
			{
				foreach (ushort ui16Temp in m_upDownTemp.Keys)
				{
					if (!m_selectedB.Contains(ui16Temp))
					{
						m_selectedB.Add(ui16Temp);
						m_clickAll.Add(ui16Temp);
					}
				}
			}
			else
			{
				foreach (ushort ui16Temp in m_upDownTemp.Keys)
				{
					if (!m_selectedB.Contains(ui16Temp))
					{
						m_selectedB.Add(ui16Temp);
					}
				}
			}
			if (m_upDownTemp.Count == 4)
			{
				m_bTrigger4Star = true;
			}
			else if (m_upDownTemp.Count == 5)
			{
				m_bTrigger5Star = true;
			}
			if (m_row3StarTemp && m_upDownTemp.Count == 3)
			{
				m_bTriggerRowCol3Star = true;
			}
			m_row3StarTemp = false;
			List<ushort> listTemp = new List<ushort>();
			foreach (ushort ui16Temp in m_selectedB)
			{
				listTemp.Add(ui16Temp);
			}
			while (true)
			{
				if (!ThreeExplodeThree(ref listTemp, ref m_selectedB))
				{
					break;
				}
			}
		}
		m_upDownTemp.Clear();
		//------------------------------------
		List<ushort> m_selectAll = new List<ushort>();
		List<ushort> m_selectAllTemp = new List<ushort>();
		// The swap counts as a match if either piece produced a selection of three or more;
		// otherwise the else branch at the end runs.
		if (m_selectedA.Count > 2 || m_selectedB.Count > 2)
		{
			// A short pause before the results are shown. If the time since the last match,
			// measured in real time so it ignores timeScale, is within m_comboTimeInterval, the
			// combo count goes up. Reaching m_achieveComboNum also adds to the global counter.
			yield return new WaitForSeconds(m_offsetTime * 2);
			//触发连击
			if (Time.realtimeSinceStartup - m_lastComboTime < m_comboTimeInterval)
			{
				m_comboNum++;
				if (m_comboNum >= m_achieveComboNum)
				{
					GlobalRef.s_ri.m_totalTenComboNum++;
				}
				m_lblCombo.text = m_comboNum.ToString();
				ShowCombo();
			}
			// Only one star banner is shown. Four-star wins when both the four and five flags are
			// set.
			m_lastComboTime = Time.realtimeSinceStartup;
			//触发连击显示
			if (m_bTrigger4Star)
			{
				ShowComboStar(4);
			}
			else if (m_bTrigger5Star)
			{
				ShowComboStar(5);
			}
			m_lastComboStarTime = Time.realtimeSinceStartup;

			// Merges both selections into m_selectAll without duplicates, skipping any side with
			// fewer than three cells.
			if (m_selectedA.Count > 2)
			{
				foreach (ushort val in m_selectedA)
				{
					if (!m_selectAll.Contains(val))
					{
						m_selectAll.Add(val);
					}
				}
			}
			if (m_selectedB.Count > 2)
			{
				foreach (ushort val in m_selectedB)
				{
					if (!m_selectAll.Contains(val))
					{
						m_selectAll.Add(val);
					}
				}
			}

			//统一计数
			if (m_selectAll.Contains(uCoordA))
			{
				// The type of the match is taken from A if A is part of it, otherwise from B. This
				// type decides later whether a special piece may be placed.
				byte x = (byte)(uCoordA >> 8);
				byte y = (byte)(uCoordA);
				m_clickChessType = m_chessesData[x, y].ChessType;
				m_clickChessTypeTemp = m_chessesData[x, y].ChessType;
			}
			else if (m_selectAll.Contains(uCoordB))
			{
				byte x = (byte)(uCoordB >> 8);
				byte y = (byte)(uCoordB);
				m_clickChessType = m_chessesData[x, y].ChessType;
				m_clickChessTypeTemp = m_chessesData[x, y].ChessType;
			}
			else
			{
				Debug.Log(".....Error");
			}
			// m_selectAllTemp keeps the merged selection as it is now. m_selectAll can still grow
			// through WhileCheckBomb and shrink through the frozen check, but bomb placement below
			// reads this copy.
			foreach (ushort ui16Temp in m_selectAll)
			{
				m_selectAllTemp.Add(ui16Temp);
			}
			ushort[] tmpSkillId;
			// The pet skills get the selection, the four-run cells and the match type. tmpSkillId
			// is read at fixed indexes by the branches below, so it must be long enough for them.
			m_fightScore.TriggerPetSkill(m_selectAll, m_clickAll, m_clickChessTypeTemp, out tmpSkillId);

			// These four calls run in this order. Two get the live selection and two get the copy.
			Purple3Destroy(m_selectAll, m_clickChessTypeTemp);
			RGBYChessDestory(m_selectAllTemp, m_clickChessTypeTemp);
			GarySkullDestroyThree(m_selectAll, m_clickChessTypeTemp);
			RGBYChess5And6Destory(m_selectAllTemp, m_clickChessTypeTemp);
			// Copies the member skill flags, as they stand after the calls above, into locals.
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
			m_bFireBallTemp = m_bFireBall;
			m_bTwiceDestoryChangeChessTemp = m_bTwiceDestoryChangeChess;
			m_bTimeLightTemp = m_bTimeLight;

			// The member flags are then cleared so that the next drag starts without them.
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
			m_bFireBall = false;
			m_bTwiceDestoryChangeChess = false;
			m_bTimeLight = false;
			// Only the first set flag in this chain gets an anchor: cross, column, row, special,
			// type, random change, random six, column and row chess. The anchor is A if A was
			// matched, otherwise B.
			if (m_bCrossBombTemp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_crossBomb = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_crossBomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bDestroyCol1Temp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_col1Bomb = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_col1Bomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bDestroyCol24Temp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_col24Bomb = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_col24Bomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bDestroyRow1Temp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_row1Bomb = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_row1Bomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bDestroyRow24Temp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_row24Bomb = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_row24Bomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bSpecialBombTemp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_specialBomb = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_specialBomb = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bDestroyTypeChessTemp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_destroyTypeChess = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_destroyTypeChess = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bRandomChangeChessTemp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_randomChangeChess = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_randomChangeChess = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bRandom6DestroyTemp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_random6Destroy = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_random6Destroy = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bDestroyColChessTemp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_destroyColChess = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_destroyColChess = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}
			else if (m_bDestroyRowChessTemp)
			{
				if (m_selectAll.Contains(uCoordA))
				{
					m_destroyRowChess = uCoordA;
				}
				else if (m_selectAll.Contains(uCoordB))
				{
					m_destroyRowChess = uCoordB;
				}
				else
				{
					Debug.Log(".....Error");
				}
			}

			// The selection is passed by reference, so WhileCheckBomb can change m_selectAll
			// before scoring and destruction.
			WhileCheckBomb(ref m_selectAll);

			MakeCommonExplode(m_selectAll);
			//计算分数
			if (m_selectAll.Count > 2)
			{
				// The explode flag for scoring is set if any selected cell is a red skull or
				// carries a BOMB or CROSSBOMB special.
				bool bExplode = false;
				foreach (ushort val in m_selectAll)
				{
					byte x = (byte)(val >> 8);
					byte y = (byte)(val);
					if (m_chessesData[x, y].ChessType == EChessType.CHESS_REDSKULL ||
						m_chessesData[x, y].SpecialChess == ESpecialChess.BOMB ||
						m_chessesData[x, y].SpecialChess == ESpecialChess.CROSSBOMB)
					{
						bExplode = true;
					}
				}
				StartCoroutine(CalcSelfTotalScore(m_selectAll, bExplode));
				FlyScoreEffect(m_selectAll);
			}
			// The loop walks a copy because frozen cells are removed from m_selectAll inside it,
			// and changing a List during its own foreach would throw.
			foreach (ushort val in new List<ushort>(m_selectAll))
			{
				byte x = (byte)(val >> 8);
				byte y = (byte)(val);
				if (null != m_diamonds[x, y])
				{
					// The pending extra-score-3 effect is used up on the first destroyed cell that
					// belongs to m_clickAll.
					if (m_bExtraScore3 && m_clickAll.Contains(val))
					{
						m_bExtraScore3 = false;
						m_chessesData[x, y].DestroyEffect = EDestroyEffect.EXTRASCORE3;
					}
					// The cell is marked invalid and its destroy effect is started before the
					// frozen test. A frozen cell then leaves the selection and becomes valid
					// again, so it is neither locked nor counted as removed.
					m_chessesData[x, y].Valid = false;
					DestroyChessEffect(m_diamonds[x, y], x, y);
					//场上冻结的宝石不销毁 
					if (m_chessesData[x, y].Frozen != 0)
					{
						m_selectAll.Remove(val);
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
			// Locks what is left of the selection, so other scans and drags skip these cells while
			// they are being replaced.
			SetLockChess(m_selectAll);

			// Adds the relive wait to the drag's busy time and then waits that long.
			m_destroyingTime += m_reliveWaitTime;
			yield return new WaitForSeconds(m_reliveWaitTime);
			ReliveDestroyChess();
			// At most one special effect is applied: the first set flag in this chain. When the
			// skill-bomb flag is not set and no other branch matches, the final else just calls
			// ReliveDestroyChess.
			if (m_bSkillBombTemp)
			{
				m_bSkillBombTemp = false;
				// For a three-cell match, the middle cell returned by GetMiddleThree becomes the
				// bomb. This happens only if that cell still has the match type; otherwise
				// ReliveDestroyChess runs.
				if (m_selectAllTemp.Count == 3)
				{
					ushort valueTemp = GetMiddleThree(m_selectAllTemp);
					byte x = (byte)(valueTemp >> 8);
					byte y = (byte)(valueTemp);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveBombChess(x, y, m_chessesData[x, y].ChessType);
					}
					else
					{
						ReliveDestroyChess();
					}
				}
				else if (m_selectAllTemp.Count >= 4)
				{
					// A horizontal run shares y but differs in x, so the two returned cells have
					// different columns and the first one is used; a vertical run shares x, so the
					// second one is used. Either way, the chosen cell must still have the match
					// type.
					ushort valueTemp0 = GetMinList(m_selectAllTemp);
					ushort valueTemp1 = GetMaxList(m_selectAllTemp);
					byte x0 = (byte)(valueTemp0 >> 8);
					byte y0 = (byte)(valueTemp0);
					byte x1 = (byte)(valueTemp1 >> 8);
					byte y1 = (byte)(valueTemp1);
					if (x0 != x1)
					{
						if (m_chessesData[x0, y0].ChessType == m_clickChessTypeTemp)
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
						if (m_chessesData[x1, y1].ChessType == m_clickChessTypeTemp)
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
			else if (m_bCrossBombTemp)
			{
				m_bCrossBombTemp = false;
				// The anchor is 65535 when neither A nor B was part of the selection. In that case
				// nothing is relived here.
				if (m_crossBomb != 65535)
				{
					byte x = (byte)(m_crossBomb >> 8);
					byte y = (byte)(m_crossBomb);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveCrossBombChess(x, y, m_chessesData[x, y].ChessType);
					}
					// The anchor goes back to the "none" value once it has been used.
					m_crossBomb = 65535;
				}
			}
			else if (m_bDestroyCol1Temp)
			{
				m_bDestroyCol1Temp = false;
				if (m_col1Bomb != 65535)
				{
					byte x = (byte)(m_col1Bomb >> 8);
					byte y = (byte)(m_col1Bomb);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveCol1Chess(x, y, m_chessesData[x, y].ChessType);
					}
					m_col1Bomb = 65535;
				}
			}
			else if (m_bDestroyCol24Temp)
			{
				m_bDestroyCol24Temp = false;
				if (m_col24Bomb != 65535)
				{
					byte x = (byte)(m_col24Bomb >> 8);
					byte y = (byte)(m_col24Bomb);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveCol24Chess(x, y, m_chessesData[x, y].ChessType);
					}
					m_col24Bomb = 65535;
				}
			}
			else if (m_bDestroyRow1Temp)
			{
				m_bDestroyRow1Temp = false;
				if (m_row1Bomb != 65535)
				{
					byte x = (byte)(m_row1Bomb >> 8);
					byte y = (byte)(m_row1Bomb);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveRow1Chess(x, y, m_chessesData[x, y].ChessType);
					}
					m_row1Bomb = 65535;
				}
			}
			else if (m_bDestroyRow24Temp)
			{
				m_bDestroyRow24Temp = false;
				if (m_row24Bomb != 65535)
				{
					byte x = (byte)(m_row24Bomb >> 8);
					byte y = (byte)(m_row24Bomb);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveRow24Chess(x, y, m_chessesData[x, y].ChessType);
					}
					m_row24Bomb = 65535;
				}
			}
			else if (m_bSpecialBombTemp)
			{
				m_bSpecialBombTemp = false;
				// m_specialBomb and the anchors below are fields, not locals, so they are reset to
				// 65535 after use, ready for the next drag.
				if (m_specialBomb != 65535)
				{
					byte x = (byte)(m_specialBomb >> 8);
					byte y = (byte)(m_specialBomb);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveSpecialBombChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_specialBomb = 65535;
				}
			}
			else if (m_bDestroyTypeChessTemp)
			{
				m_bDestroyTypeChessTemp = false;
				if (m_destroyTypeChess != 65535)
				{
					byte x = (byte)(m_destroyTypeChess >> 8);
					byte y = (byte)(m_destroyTypeChess);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveTypeChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_destroyTypeChess = 65535;
				}
			}
			else if (m_bRandomChangeChessTemp)
			{
				m_bRandomChangeChessTemp = false;
				SkillConf tempSkillConf = new SkillConf();
				// Which random-change effect runs depends on the skill config found for
				// tmpSkillId[20]. If no config is found, nothing happens in this branch.
				if(SkillConfigManager.Instance().getSkillConfById(tmpSkillId[20],out tempSkillConf))
				{
					// For id 10029, the random-8 piece is only created when the selection contains
					// no RANDOM8BOMB and the anchor cell still has the match type. Otherwise the
					// anchor's lock is checked and ReliveDestroyChess runs.
					if (tempSkillConf.id == 10029)
					{
						bool bSpecial = false;
						foreach (ushort val in m_selectAll)
						{
							byte x = (byte)(val >> 8);
							byte y = (byte)(val);
							if (m_chessesData[x, y].SpecialChess == ESpecialChess.RANDOM8BOMB)
							{
								bSpecial = true;
								break;
							}
						}
						if (m_randomChangeChess != 65535)
						{
							byte x = (byte)(m_randomChangeChess >> 8);
							byte y = (byte)(m_randomChangeChess);
							if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp && !bSpecial)
							{
								ReliveRandom8Chess(x, y, m_chessesData[x, y].ChessType, tmpSkillId[20]);
							}
							else
							{
								CheckFlagLock((ushort)((x << 8) + y));
								ReliveDestroyChess();
							}
							m_randomChangeChess = 65535;
						}
					}
					else if (tempSkillConf.id == 10033 || tempSkillConf.id == 10031)
					{
						int index = 0;
						byte whileIndex = 0;
						EChessType newChessType = EChessType.CHESS_SUPERCOMMON;
						ESpecialChess newSpeicalChess = ESpecialChess.SAMETYPECHANGE6BOMB;
						// Draws random indexes 0..47 into m_chessName until it finds a cell that
						// is not selected, not locked, valid and without a special. After more
						// than 100 redraws it stops and uses the last cell drawn.
						index = UnityEngine.Random.Range(0, 48);
						byte x = (byte)(m_chessName[index] >> 8);
						byte y = (byte)(m_chessName[index]);
						while (m_selectAll.Contains(m_chessName[index])
							|| m_lockChessName.Contains(m_chessName[index])
							|| !m_chessesData[x, y].Valid || m_chessesData[x, y].SpecialChess != 0)
						{
							index = UnityEngine.Random.Range(0, 48);
							x = (byte)(m_chessName[index] >> 8);
							y = (byte)(m_chessName[index]);
							whileIndex++;
							if (whileIndex>100)
							{
								break;
							}
						}
						whileIndex = 0;
						
						// The ColorChange effect prefab is loaded the first time it is needed and
						// cached on m_fightScore.
						if (null == m_fightScore.Release20)
						{
							m_fightScore.Release20 = Resources.Load("Particle/SkillPrefab/ColorChange") as GameObject;
						}
						if (null != m_fightScore.Release20)
						{
							GameObject objEffect = Instantiate(m_fightScore.Release20, m_diamondPos[x, y], Quaternion.identity) as GameObject;
							objEffect.transform.parent = m_chessPlate.transform;
							objEffect.transform.localScale = Vector3.one;
							objEffect.transform.localPosition = new Vector3(m_diamondLocalPos[x, y].x, m_diamondLocalPos[x, y].y, -10);
							// The one-off colour-change effect is destroyed after one second.
							Destroy(objEffect, 1f);
						}
						// Turns the chosen cell into a super-common piece with the
						// SAMETYPECHANGE6BOMB special. A Type6Boom effect is then attached as its
						// child at local z -3.
						ResetOneChess(x, y, m_diamonds[x, y],newChessType,newSpeicalChess);
						GameObject objEffect2 = Instantiate(m_fightScore.Type6Boom,Vector3.zero,Quaternion.identity) as GameObject;
						objEffect2.transform.parent = m_diamonds[x, y].transform;
						objEffect2.transform.localScale = Vector3.one;
						objEffect2.transform.localPosition = new Vector3(0, 0, -3);
						CheckFlagLock((ushort)((x << 8) + y));
						if (null != m_fightScore)
						{
							m_fightScore.PlayCreateFlameAC();
						}
						ReliveDestroyChess();
					}
				}
				
			}
			else if (m_bRandom6DestroyTemp)
			{
				m_bRandom6DestroyTemp = false;
				if (m_random6Destroy != 65535)
				{
					byte x = (byte)(m_random6Destroy >> 8);
					byte y = (byte)(m_random6Destroy);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveRandom6DestroyChess(x, y, m_chessesData[x, y].ChessType,tmpSkillId[19]);
					}
					m_random6Destroy = 65535;
				}
			}
			else if (m_bDestroyColChessTemp)
			{
				m_bDestroyColChessTemp = false;
				if (m_destroyColChess != 65535)
				{
					byte x = (byte)(m_destroyColChess >> 8);
					byte y = (byte)(m_destroyColChess);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveDestroyColChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_destroyColChess = 65535;
				}
			}
			else if (m_bDestroyRowChessTemp)
			{
				m_bDestroyRowChessTemp = false;
				if (m_destroyRowChess != 65535)
				{
					byte x = (byte)(m_destroyRowChess >> 8);
					byte y = (byte)(m_destroyRowChess);
					if (m_chessesData[x, y].ChessType == m_clickChessTypeTemp)
					{
						ReliveDestroyRowChess(x, y, m_chessesData[x, y].ChessType);
					}
					m_destroyRowChess = 65535;
				}
			}
			else if (m_bMakeCommonTemp)
			{
				m_bMakeCommonTemp = false;
				byte xMakeCommon = 0;
				byte yMakeCommon = 0;
				int index = 0;
				byte whileIndex = 0;
				EChessType tmpNewChessType = EChessType.CHESS_COMMON;
				// Defaults of five COMMON pieces are used unless the skill config for
				// tmpSkillId[9] gives the target type and count.
				byte tmpMakeCommonNum = 5;
				SkillConf tempSkillConf = new SkillConf();
				if (SkillConfigManager.Instance().getSkillConfById(tmpSkillId[9], out tempSkillConf))
				{
					tmpNewChessType = (EChessType)tempSkillConf.effectChess[0];
					tmpMakeCommonNum = tempSkillConf.effectChessNum;
				}
				// Each pass picks a random free cell that is not already of the target type. If
				// one search exceeds 100 redraws, the remaining conversions are skipped.
				for (byte i = 0; i < tmpMakeCommonNum; i++)
				{
					index = UnityEngine.Random.Range(0, 48);
					xMakeCommon = (byte)(m_chessName[index] >> 8);
					yMakeCommon = (byte)(m_chessName[index]);
					while (m_selectAll.Contains(m_chessName[index])
						|| m_lockChessName.Contains(m_chessName[index])
						|| !m_chessesData[xMakeCommon, yMakeCommon].Valid
						|| m_chessesData[xMakeCommon, yMakeCommon].SpecialChess != 0 || m_chessesData[xMakeCommon, yMakeCommon].ChessType == tmpNewChessType)
					{
						index = UnityEngine.Random.Range(0, 48);
						xMakeCommon = (byte)(m_chessName[index] >> 8);
						yMakeCommon = (byte)(m_chessName[index]);
						whileIndex++;
						if (whileIndex>100)
						{
							break;
						}
					}
					if (whileIndex > 100)
					{
						break;
					}
					whileIndex = 0;
					

					if (null != m_fightScore.Release9)
					{
						GameObject objEffect = Instantiate(m_fightScore.Release9, m_diamondPos[xMakeCommon, yMakeCommon], Quaternion.identity) as GameObject;
						objEffect.transform.parent = m_chessPlate.transform;
						objEffect.transform.localScale = Vector3.one;
						objEffect.transform.localPosition = new Vector3(m_diamondLocalPos[xMakeCommon, yMakeCommon].x, m_diamondLocalPos[xMakeCommon, yMakeCommon].y, -10);
						Destroy(objEffect, 1f);
					}
					// Each chosen cell is reset to the target type with the effect played over it,
					// and its lock flag is then checked.
					ResetOneChess(xMakeCommon, yMakeCommon, m_diamonds[xMakeCommon, yMakeCommon], tmpNewChessType);
					CheckFlagLock((ushort)((xMakeCommon << 8) + yMakeCommon));
				}
				ReliveDestroyChess();
			}
			else if (m_bPurpleDestroyTemp)
			{
				m_bPurpleDestroyTemp = false;
			}
			else if (m_bRandomChessCardTemp)
			{
				m_bRandomChessCardTemp = false;
				byte x = 0;
				byte y = 0;
				byte whileIndex = 0;
				// The card target is picked like the other random picks, but cells that already
				// have the new type are skipped too. The type comes from the config for
				// tmpSkillId[41], or CHESS_NONE if none is found.
				int index = UnityEngine.Random.Range(0, 48);
				EChessType newChessType = EChessType.CHESS_NONE;
				SkillConf tempSkillConf = new SkillConf();
				if (SkillConfigManager.Instance().getSkillConfById(tmpSkillId[41], out tempSkillConf))
				{
					newChessType = (EChessType)tempSkillConf.effectChess[0];
				}
				x = (byte)(m_chessName[index] >> 8);
				y = (byte)(m_chessName[index]);
				while (m_selectAll.Contains(m_chessName[index])
					|| m_lockChessName.Contains(m_chessName[index])
					|| !m_chessesData[x, y].Valid
					|| m_chessesData[x, y].SpecialChess != 0 || m_chessesData[x, y].ChessType == newChessType)
				{
					index = UnityEngine.Random.Range(0, 48);
					x = (byte)(m_chessName[index] >> 8);
					y = (byte)(m_chessName[index]);
					whileIndex++;
					if (whileIndex > 100)
					{
						break;
					}
				}
				bool bSpecial = false;
				foreach (ushort val in m_selectAll)
				{
					byte tmpx = (byte)(val >> 8);
					byte tmpy = (byte)(val);
					if (m_chessesData[tmpx, tmpy].SpecialChess == ESpecialChess.SAMETYPECHANGEBOMB)
					{
						bSpecial = true;
						break;
					}
				}

				// No card is created if the search gave up or the selection contains a
				// SAMETYPECHANGEBOMB; only ReliveDestroyChess runs then.
				if (whileIndex > 100 || bSpecial)
				{
					ReliveDestroyChess();
				}
				else
				{
					whileIndex = 0;
					CreateChessCard(x, y, m_chessesData[x, y].ChessType,tmpSkillId[41]);
				}
			}
			else if (m_bFireBallTemp)
			{
				SkillConf tempSkillConf = new SkillConf();
				// The release for tmpSkillId[42] is chosen by config id: 10021, 10025 or 10027.
				// ReliveDestroyChess only runs here when a config was found.
				if (SkillConfigManager.Instance().getSkillConfById(tmpSkillId[42], out tempSkillConf))
				{
					if (tempSkillConf.id == 10021)
					{
						ReleaseLianFa();
					}
					else if (tempSkillConf.id == 10025)
					{
						ReleaseFireBall();
					}
					else if (tempSkillConf.id == 10027)
					{
						ReleaseYSXR(); 
					}
					ReliveDestroyChess();
				}	
			}
			else if (m_bTwiceDestoryChangeChessTemp)
			{
				m_bTwiceDestoryChangeChessTemp = false;
				// Creates five pieces through RandomCreateCommon before ReliveDestroyChess runs.
				RandomCreateCommon(5);
				ReliveDestroyChess();
			}
			else if (m_bTimeLightTemp)
			{
				m_bTimeLightTemp = false;
				ReleaseTimeLight();
				ReliveDestroyChess();
			}
			else
			{
				ReliveDestroyChess();
			}

			// Empties the working lists once the effects are done.
			m_selectedA.Clear();
			m_selectedB.Clear();
			m_clickAll.Clear();
			m_selectAll.Clear();
			m_selectAllTemp.Clear();



			// Waits for the pieces to settle, adding this time to m_destroyingTime, then plays the
			// drop sound and starts CheckAllChess.
			m_destroyingTime += m_chessMoveTime;
			yield return new WaitForSeconds(m_chessMoveTime);
			NGUITools.PlaySound(m_dropChessAC);
			StartCoroutine(CheckAllChess());

			//连接新手引导
			if (m_isGuideDestroy)
			{
				// The guided tutorial advances one step per successful match: step 1 reports the
				// first destroy and step 2 the second. After step 2 the guide mode is switched
				// off.
				if (m_destroyStep == 1)
				{
					m_configChess.Destroy3Over();
					m_destroyStep++;
				}
				else if (m_destroyStep == 2)
				{
					m_configChess.Destroy4Over();
					m_destroyStep++;
					m_isGuideDestroy = false;
				}
			}
		}
		else
		{
			// Neither piece formed a run, so the pair is passed to AutoSwitchBA in reversed order,
			// and the selection lists are emptied.
			StartCoroutine(AutoSwitchBA(objGameA, objGameB));
			m_selectedA.Clear();
			m_selectedB.Clear();
			m_clickAll.Clear();
		}
	}
}
