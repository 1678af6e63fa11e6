/*
 * Scans every board cell for groups of three or more matching pieces, across and down, then clears
 * them and repeats. For each cell it walks left, right, down and up. One list per axis holds
 * pieces of the cell's own type, plus the gray and red skull pairing. Two chain lists hold runs
 * through CHESS_COMMON pieces, and a chain's type comes from a typed piece inside it. Cells from
 * every qualifying group go into one packed-coordinate list shared by the whole scan. If that list
 * ends with more than two cells, the coroutine scores, destroys and refills them, waits, and
 * starts a fresh CheckAllChess pass; otherwise it checks positions, a dead board and props.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class ChessPlate : MonoBehaviour
{
	/// <summary>
	/// 在消除动画播放完成后调用
	/// </summary>
	IEnumerator CheckAllChess()
	{
		// Packing example: x = 3, y = 5 gives (3 << 8) + 5 = 773. Decoding uses val >> 8 for x and
		// a byte cast for y, so both indices must stay below 256.
		List<UInt16> m_needDestroyChess = new List<UInt16> ();//key = 高8位:x, 低8位:y

		#region declare
		//横向 临时 key = x
		List<UInt16> m_leftRightTemp = new List<UInt16>();
        //竖向 临时 key = y
		List<UInt16> m_upDownTemp = new List<UInt16>();

		// The two chain lists hold runs that pass through CHESS_COMMON pieces. The first collects
		// the left side (later the downward side) and the second the right side (later the upward
		// side); each starts with the scanned cell itself.
		List<UInt16> m_commonTemp1 = new List<UInt16>();
		List<UInt16> m_commonTemp2 = new List<UInt16>();
		#endregion


		//go through every row
		for (byte clickX = 0; clickX < c_chessesCol; clickX++)
		{
			// The outer index runs over columns and the inner over rows, so the first array index
			// is x and the second y. The scanned cell's own Valid flag is never checked; only
			// neighbours stop the walks.
			for (byte clickY = 0; clickY < c_chessesRow; clickY++)
			{

				UInt16 clickPoint = (UInt16)((clickX << 8) + clickY);
				EChessType clickType = m_chessesData[clickX, clickY].ChessType;
				//左
				m_leftRightTemp.Add(clickPoint);
				// Seeding the scanned cell into both the same-type list and the left chain means
				// any group counted later includes it.
				m_commonTemp1.Add(clickPoint);
				if (0 < clickX)
				{
					byte iLeft = 0;
					// Walks left until it meets an invalid cell or a piece that fits none of the
					// three cases below. A break here ends both the same-type run and the common
					// chain on this side at once.
					for (int iTemp = clickX - 1; iTemp >= 0; iTemp--)
					{
						iLeft = (byte)iTemp;

						if (!m_chessesData[iLeft, clickY].Valid)
						{
							//左边没有棋子
							break;
						}
						//the chess on left is equal to current chess and   the chess on left is not common and the current chess is not common .
						if ((clickType == m_chessesData[iLeft, clickY].ChessType) && (clickType != EChessType.CHESS_COMMON) && (m_chessesData[iLeft, clickY].ChessType != EChessType.CHESS_COMMON))
						{//比较类型
							m_leftRightTemp.Add((UInt16)((iLeft << 8) + clickY));
						}
						else if ((m_chessesData[iLeft, clickY].ChessType == EChessType.CHESS_COMMON)
						         && (clickType != EChessType.CHESS_COIN) && (clickType != EChessType.CHESS_GRAYSKULL) && (clickType != EChessType.CHESS_REDSKULL) && (clickType != EChessType.CHESS_SUPERCOMMON)
						         || (clickType == EChessType.CHESS_COMMON)
						         && (m_chessesData[iLeft, clickY].ChessType != EChessType.CHESS_COIN) && (m_chessesData[iLeft, clickY].ChessType != EChessType.CHESS_GRAYSKULL) && (m_chessesData[iLeft, clickY].ChessType != EChessType.CHESS_REDSKULL) && (m_chessesData[iLeft, clickY].ChessType != EChessType.CHESS_SUPERCOMMON))
						{
							// This branch runs when the neighbour is CHESS_COMMON and the scanned
							// piece is none of COIN, GRAYSKULL, REDSKULL or SUPERCOMMON, or the
							// other way round. Because && binds tighter than ||, the two halves
							// are separate. While the chain holds only the scanned cell, the
							// neighbour is added with no type check.
							if (m_commonTemp1.Count > 1)
							{
								// The chain's type is taken from its first non-common member in
								// list order. With the scanned cell at index 0, a typed scanned
								// cell sets it at once.
								EChessType chessTypeTemp = EChessType.CHESS_NONE;
								byte xTemp=0;
								byte yTemp=0;
								for (byte i = 0; i < m_commonTemp1.Count; i++)
								{
									xTemp=(byte)(m_commonTemp1[i] >> 8);
									yTemp=(byte)m_commonTemp1[i];
									if (m_chessesData[xTemp, yTemp].ChessType != EChessType.CHESS_COMMON)
									{
										chessTypeTemp = m_chessesData[xTemp, yTemp].ChessType;
										break;
									}
								}

								// A value still equal to 0 means no typed piece was found, so the
								// chain counts as all-common.
								if (chessTypeTemp == 0)
								{
									chessTypeTemp = EChessType.CHESS_COMMON;
								}

								// The neighbour joins only if it has the chain's type or
								// IsDestroyCommon accepts it for that type; otherwise the whole
								// leftward walk stops. Example: the scanned cell is COMMON and its
								// left neighbour is COMMON, added while the chain had length 1.
								// The next piece has some type T, and the chain type is
								// CHESS_COMMON, so T joins only if IsDestroyCommon returns true
								// for it.
								if (m_chessesData[iLeft, clickY].ChessType == chessTypeTemp || IsDestroyCommon(iLeft, clickY, chessTypeTemp))
								{
									m_commonTemp1.Add((UInt16)((iLeft << 8) + clickY));
								}
								else
								{
									break;
								}
							}
							else
							{
								m_commonTemp1.Add((UInt16)((iLeft << 8) + clickY));
							}

						}
						else if (((clickType == EChessType.CHESS_GRAYSKULL) && (m_chessesData[iLeft, clickY].ChessType == EChessType.CHESS_REDSKULL))
						         || ((clickType == EChessType.CHESS_REDSKULL) && (m_chessesData[iLeft, clickY].ChessType == EChessType.CHESS_GRAYSKULL)))
						{
							// Gray and red skulls match each other in the same-type list even
							// though their types differ.
							m_leftRightTemp.Add((UInt16)((iLeft << 8) + clickY));
						}
						else
						{
							break;
						}
					}

				}



				//右
				m_commonTemp2.Add(clickPoint);
				// The rightward walk mirrors the leftward one, feeding m_leftRightTemp and the
				// second chain under the same three cases.
				for (byte iRight = (byte)(clickX + 1); iRight < c_chessesCol; iRight++)
				{
					if (!m_chessesData[iRight, clickY].Valid)
					{
						break;
					}

					if ((clickType == m_chessesData[iRight, clickY].ChessType) && (clickType != EChessType.CHESS_COMMON) && (m_chessesData[iRight, clickY].ChessType != EChessType.CHESS_COMMON))
					{
						m_leftRightTemp.Add((UInt16)((iRight << 8) + clickY));
					}
					else if ((m_chessesData[iRight, clickY].ChessType == EChessType.CHESS_COMMON)
					         && (clickType != EChessType.CHESS_COIN) && (clickType != EChessType.CHESS_GRAYSKULL) && (clickType != EChessType.CHESS_REDSKULL) && (clickType != EChessType.CHESS_SUPERCOMMON)
					         || (clickType == EChessType.CHESS_COMMON)
					         && (m_chessesData[iRight, clickY].ChessType != EChessType.CHESS_COIN) && (m_chessesData[iRight, clickY].ChessType != EChessType.CHESS_GRAYSKULL) && (m_chessesData[iRight, clickY].ChessType != EChessType.CHESS_REDSKULL) && (m_chessesData[iRight, clickY].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						if (m_commonTemp2.Count > 1)
						{
							EChessType chessTypeTemp = EChessType.CHESS_NONE;
							byte xTemp=0;
							byte yTemp=0;
							for (byte i = 0; i < m_commonTemp2.Count; i++)
							{
								xTemp=(byte)(m_commonTemp2[i] >> 8);
								yTemp=(byte)m_commonTemp2[i];
								if (m_chessesData[xTemp, yTemp].ChessType != EChessType.CHESS_COMMON)
								{
									chessTypeTemp = m_chessesData[xTemp, yTemp].ChessType;
									break;
								}
							}

							if (chessTypeTemp == 0)
							{
								chessTypeTemp = EChessType.CHESS_COMMON;
							}

							if (m_chessesData[iRight, clickY].ChessType == chessTypeTemp || IsDestroyCommon(iRight, clickY, chessTypeTemp))
							{
								m_commonTemp2.Add((UInt16)((iRight << 8) + clickY));
							}
							else
							{
								break;
							}
						}
						else
						{
							m_commonTemp2.Add((UInt16)((iRight << 8) + clickY));
						}

					}
					else if (((clickType == EChessType.CHESS_GRAYSKULL) && (m_chessesData[iRight, clickY].ChessType == EChessType.CHESS_REDSKULL))
					         || ((clickType == EChessType.CHESS_REDSKULL) && (m_chessesData[iRight, clickY].ChessType == EChessType.CHESS_GRAYSKULL)))
					{
						m_leftRightTemp.Add((UInt16)((iRight << 8) + clickY));
					}
					else
					{
						break;
					}
				}
				// These values are the last typed piece in each chain, found from index 1 so the
				// scanned cell is skipped. They stay CHESS_NONE when a side has only common pieces
				// or nothing beyond the scanned cell.
				EChessType chessTypeTemp1 = EChessType.CHESS_NONE;
				EChessType chessTypeTemp2 = EChessType.CHESS_NONE;
				byte xTemp1=0;
				byte yTemp1=0;
				byte xTemp2=0;
				byte yTemp2=0;
				for (byte i = 1; i < m_commonTemp1.Count; i++)
				{
					xTemp1=(byte)(m_commonTemp1[i]>>8);
					yTemp1=(byte)m_commonTemp1[i];
					if (m_chessesData[xTemp1, yTemp1].ChessType != EChessType.CHESS_COMMON)
						chessTypeTemp1 = m_chessesData[xTemp1, yTemp1].ChessType;
				}

				for (byte i = 1; i < m_commonTemp2.Count; i++)
				{
					xTemp2=(byte)(m_commonTemp2[i] >> 8);
					yTemp2=(byte)m_commonTemp2[i];
					if (m_chessesData[xTemp2, yTemp2].ChessType != EChessType.CHESS_COMMON)
						chessTypeTemp2 = m_chessesData[xTemp2, yTemp2].ChessType;
				}

				// Each chain is merged on its own only when it holds more than two cells.
				deleteSameItem(ref m_commonTemp1);
				
				if (m_commonTemp1.Count > 2)
				{
					foreach (UInt16 ui16Temp in m_commonTemp1)
					{
						if (!m_leftRightTemp.Contains(ui16Temp))
						{
							m_leftRightTemp.Add(ui16Temp);
						}
					}
				}

				deleteSameItem(ref m_commonTemp2);
				
				if (m_commonTemp2.Count > 2)
				{
					foreach (UInt16 ui16Temp in m_commonTemp2)
					{
						if (!m_leftRightTemp.Contains(ui16Temp))
						{
							m_leftRightTemp.Add(ui16Temp);
						}
					}
				}


				// When both sides report the same type, both chains are merged whatever their
				// length, joining the left and right halves across the scanned cell. Example: the
				// scanned piece is outside the four excluded types and has a CHESS_COMMON on each
				// side. The chains are [scan, left] and [scan, right], and both types stay
				// CHESS_NONE. All three cells land in m_leftRightTemp, and the group of 3
				// qualifies.
				if (chessTypeTemp1 == chessTypeTemp2)
				{
					foreach (UInt16 ui16Temp in m_commonTemp1)
					{
						if (!m_leftRightTemp.Contains(ui16Temp))
						{
							m_leftRightTemp.Add(ui16Temp);
						}
					}

					foreach (UInt16 ui16Temp in m_commonTemp2)
					{
						if (!m_leftRightTemp.Contains(ui16Temp))
						{
							m_leftRightTemp.Add(ui16Temp);
						}
					}
				}


				deleteSameItem(ref m_leftRightTemp);



				//gather chess needed clear to needDestroyChess
				if (m_leftRightTemp.Count > 2)
				{
					// More than two cells make a horizontal group. Contains keeps the shared list
					// free of repeats where row and column groups overlap.
					foreach (UInt16 ui16Temp in m_leftRightTemp)
					{
						if (!m_needDestroyChess.Contains(ui16Temp))
						{
							m_needDestroyChess.Add(ui16Temp);
						}
					}
					// WhileCheckBomb receives the shared list by reference each time a group is
					// added, not once after the scan.
					WhileCheckBomb(ref m_needDestroyChess);


				}




				// The per-axis lists are emptied before the vertical pass so that horizontal cells
				// do not count toward a vertical group.
				m_leftRightTemp.Clear();

				m_commonTemp1.Clear();
				m_commonTemp2.Clear();


				// The vertical pass reuses the same chain lists: the first now walks downward
				// (decreasing y) and the second upward.
				m_commonTemp1.Add(clickPoint);

				m_upDownTemp.Add(clickPoint);
				if (0 < clickY)
				{
					byte iDown = 0;
					for (int iTemp = clickY - 1; iTemp >= 0; iTemp--)
					{
						iDown = (byte)iTemp;

						if (!m_chessesData[clickX, iDown].Valid)
						{
							break;
						}

						//the chess at the bottom is equal to current chess and the chess at bottom is not common and the current chess is not common .
						if ((clickType == m_chessesData[clickX, iDown].ChessType) && (clickType != EChessType.CHESS_COMMON) && (m_chessesData[clickX, iDown].ChessType != EChessType.CHESS_COMMON))
						{
							m_upDownTemp.Add((UInt16)((clickX << 8) + iDown));
						}

						else if ((m_chessesData[clickX, iDown].ChessType == EChessType.CHESS_COMMON)
						         && (clickType != EChessType.CHESS_COIN) && (clickType != EChessType.CHESS_GRAYSKULL) && (clickType != EChessType.CHESS_REDSKULL) && (clickType != EChessType.CHESS_SUPERCOMMON)
						         || (clickType == EChessType.CHESS_COMMON)
						         && (m_chessesData[clickX, iDown].ChessType != EChessType.CHESS_COIN) && (m_chessesData[clickX, iDown].ChessType != EChessType.CHESS_GRAYSKULL) && (m_chessesData[clickX, iDown].ChessType != EChessType.CHESS_REDSKULL) && (m_chessesData[clickX, iDown].ChessType != EChessType.CHESS_SUPERCOMMON))
						{
							if (m_commonTemp1.Count > 1)
							{//若此列上已经有连续的两个以上的相同的特殊棋子，则本次循环的棋子必须为特殊棋子才能插入此列中才能被消除
								EChessType chessTypeTemp = EChessType.CHESS_NONE;
								byte xTemp=0;
								byte yTemp=0;
								for (byte i = 0; i < m_commonTemp1.Count; i++)
								{
									xTemp=(byte)(m_commonTemp1[i] >> 8);
									yTemp=(byte)m_commonTemp1[i];
									if (m_chessesData[xTemp, yTemp].ChessType != EChessType.CHESS_COMMON)
									{
										chessTypeTemp = m_chessesData[xTemp, yTemp].ChessType;
										break;
									}
								}
								if (chessTypeTemp == 0)
								{
									chessTypeTemp = EChessType.CHESS_COMMON;
								}

								if (m_chessesData[clickX, iDown].ChessType == chessTypeTemp || IsDestroyCommon(clickX, iDown, chessTypeTemp))
								{
									m_commonTemp1.Add((UInt16)((clickX << 8) + iDown));
								}
								else
								{
									break;
								}



							}
							else
							{
								m_commonTemp1.Add((UInt16)((clickX << 8) + iDown));
							}
						}

						else if (((clickType == EChessType.CHESS_GRAYSKULL) && (m_chessesData[clickX, iDown].ChessType == EChessType.CHESS_REDSKULL))
						         || ((clickType == EChessType.CHESS_REDSKULL) && (m_chessesData[clickX, iDown].ChessType == EChessType.CHESS_GRAYSKULL)))
						{
							m_upDownTemp.Add((UInt16)((clickX << 8) + iDown));
						}
						else
						{
							break;
						}
					}

				}



				m_commonTemp2.Add(clickPoint);
				// The upward walk mirrors the rightward one, with y varying in place of x.
				for (byte iUp = (byte)(clickY + 1); iUp < c_chessesRow; iUp++)
				{
					if (!m_chessesData[clickX, iUp].Valid)
					{
						break;
					}

					if ((clickType == m_chessesData[clickX, iUp].ChessType) && (clickType != EChessType.CHESS_COMMON) && (m_chessesData[clickX, iUp].ChessType != EChessType.CHESS_COMMON))
					{
						m_upDownTemp.Add((UInt16)((clickX << 8) + iUp));
					}

					else if ((m_chessesData[clickX, iUp].ChessType == EChessType.CHESS_COMMON)
					         && (clickType != EChessType.CHESS_COIN) && (clickType != EChessType.CHESS_GRAYSKULL) && (clickType != EChessType.CHESS_REDSKULL) && (clickType != EChessType.CHESS_SUPERCOMMON)
					         || (clickType == EChessType.CHESS_COMMON)
					         && (m_chessesData[clickX, iUp].ChessType != EChessType.CHESS_COIN) && (m_chessesData[clickX, iUp].ChessType != EChessType.CHESS_GRAYSKULL) && (m_chessesData[clickX, iUp].ChessType != EChessType.CHESS_REDSKULL) && (m_chessesData[clickX, iUp].ChessType != EChessType.CHESS_SUPERCOMMON))
					{
						if (m_commonTemp2.Count > 1)
						{
							EChessType chessTypeTemp = EChessType.CHESS_NONE;
							byte xTemp=0;
							byte yTemp=0;
							for (byte i = 0; i < m_commonTemp2.Count; i++)
							{
								xTemp=(byte)(m_commonTemp2[i] >> 8);
								yTemp=(byte)m_commonTemp2[i];
								if (m_chessesData[xTemp, yTemp].ChessType != EChessType.CHESS_COMMON)
								{
									chessTypeTemp = m_chessesData[xTemp, yTemp].ChessType;
									break;
								}
							}

							if (chessTypeTemp == 0)
							{
								chessTypeTemp = EChessType.CHESS_COMMON;
							}

							if (m_chessesData[clickX, iUp].ChessType == chessTypeTemp || IsDestroyCommon(clickX, iUp, chessTypeTemp))
							{
								m_commonTemp2.Add((UInt16)((clickX << 8) + iUp));
							}
							else
							{
								break;
							}
						}
						else
						{
							m_commonTemp2.Add((UInt16)((clickX << 8) + iUp));
						}

					}
					else if (((clickType == EChessType.CHESS_GRAYSKULL) && (m_chessesData[clickX, iUp].ChessType == EChessType.CHESS_REDSKULL))
					         || ((clickType == EChessType.CHESS_REDSKULL) && (m_chessesData[clickX, iUp].ChessType == EChessType.CHESS_GRAYSKULL)))
					{
						m_upDownTemp.Add((UInt16)((clickX << 8) + iUp));
					}
					else
					{
						break;
					}
				}
				// Same last-typed-piece rule as in the horizontal pass, reading from index 1
				// onward.
				EChessType chessTypeTemp3 = EChessType.CHESS_NONE;
				EChessType chessTypeTemp4 = EChessType.CHESS_NONE;
				byte xTemp3=0;
				byte yTemp3=0;
				byte xTemp4=0;
				byte yTemp4=0;
				for (byte i = 1; i < m_commonTemp1.Count; i++)
				{
					xTemp3=(byte)(m_commonTemp1[i] >> 8);
					yTemp3=(byte)m_commonTemp1[i];
					if (m_chessesData[xTemp3, yTemp3].ChessType != EChessType.CHESS_COMMON)
					{
						chessTypeTemp3 = m_chessesData[xTemp3, yTemp3].ChessType;
					}
				}

				for (byte i = 1; i < m_commonTemp2.Count; i++)
				{
					xTemp4=(byte)(m_commonTemp2[i] >> 8);
					yTemp4=(byte)m_commonTemp2[i];
					if (m_chessesData[xTemp4, yTemp4].ChessType != EChessType.CHESS_COMMON)
					{
						chessTypeTemp4 = m_chessesData[xTemp4, yTemp4].ChessType;
					}
				}

				deleteSameItem(ref m_commonTemp1);
				if (m_commonTemp1.Count > 2)
				{
					foreach (UInt16 ui16Temp in m_commonTemp1)
					{
						if (!m_upDownTemp.Contains(ui16Temp))
						{
							m_upDownTemp.Add(ui16Temp);
						}
					}
				}

				deleteSameItem(ref m_commonTemp2);
				if (m_commonTemp2.Count > 2)
				{
					foreach (UInt16 ui16Temp in m_commonTemp2)
					{
						if (!m_upDownTemp.Contains(ui16Temp))
						{
							m_upDownTemp.Add(ui16Temp);
						}
					}
				}

				// Matching types on the two vertical sides merge both chains whatever their
				// length, as in the horizontal case.
				if (chessTypeTemp3 == chessTypeTemp4)
				{
					foreach (UInt16 ui16Temp in m_commonTemp1)
					{
						if (!m_upDownTemp.Contains(ui16Temp))
						{
							m_upDownTemp.Add(ui16Temp);
						}
					}

					foreach (UInt16 ui16Temp in m_commonTemp2)
					{
						if (!m_upDownTemp.Contains(ui16Temp))
						{
							m_upDownTemp.Add(ui16Temp);
						}
					}

				}
				deleteSameItem(ref m_upDownTemp);

				if (m_upDownTemp.Count > 2)
				{
					foreach (UInt16 ui16Temp in m_upDownTemp)
					{
						if (!m_needDestroyChess.Contains(ui16Temp))
						{
							m_needDestroyChess.Add(ui16Temp);
						}
					}

					WhileCheckBomb(ref m_needDestroyChess);
				}
				// Clearing here leaves every per-cell list empty for the next cell; only
				// m_needDestroyChess carries across cells.
				m_upDownTemp.Clear();
				m_commonTemp1.Clear();
				m_commonTemp2.Clear();


			}
		}

		//------gather all needclear chess above
		deleteSameItem(ref m_needDestroyChess);
		// Three or more collected cells start a clearing round; fewer end the cascade.
		if (m_needDestroyChess.Count > 2)
		{
			MakeCommonExplode(m_needDestroyChess);

			// A round that starts within m_comboTimeInterval of the previous round's time extends
			// the combo. The counter is not reset here, and m_lastComboTime is refreshed on every
			// round. Example: with an interval of 1.5, a previous round at 10.0 and this one at
			// 11.0, 1.0 < 1.5, so m_comboNum goes up by one.
			if (UnityEngine.Time.realtimeSinceStartup - m_lastComboTime < m_comboTimeInterval)
			{
				m_comboNum++;
				if (m_comboNum >= m_achieveComboNum)
				{
					// Every round at or past m_achieveComboNum adds one to the global total, so a
					// long streak counts more than once.
					GlobalRef.s_ri.m_totalTenComboNum++;
				}
				m_lblCombo.text = m_comboNum.ToString();
				ShowCombo();
			}
			m_lastComboTime = UnityEngine.Time.realtimeSinceStartup;

			// bExplode is worked out before any cell is invalidated. It is true if any cell is a
			// red skull or carries one of the four bomb kinds.
			bool bExplode = false;
			foreach(UInt16 val in m_needDestroyChess){
				int x = val >> 8;
				int y = (byte)val;
				if (m_chessesData [x, y].ChessType == EChessType.CHESS_REDSKULL 
				    || m_chessesData [x, y].SpecialChess == ESpecialChess.BOMB
				    || m_chessesData [x, y].SpecialChess == ESpecialChess.CROSSBOMB
				    || m_chessesData [x, y].SpecialChess == ESpecialChess.DESTROYCOLBOMB
				    || m_chessesData [x, y].SpecialChess == ESpecialChess.DESTROYROWBOMB)
					bExplode = true;
			}
			// Scoring runs as its own coroutine and gets the full list, before frozen cells are
			// dropped from it.
			StartCoroutine (CalcSelfTotalScore (m_needDestroyChess, bExplode));
			FlyScoreEffect (m_needDestroyChess);
			bool bRedSkull = false;
			// Loops over a ToArray copy because frozen cells are removed from the list inside the
			// loop, which a foreach over the list itself would not allow.
			foreach (UInt16 val in m_needDestroyChess.ToArray ()) {
				int x = val >> 8;
				int y = (byte)val;
				if (null != m_diamonds [x, y]) {
					m_chessesData [x, y].Valid = false;

					DestroyChessEffect (m_diamonds [x, y], (byte)x, (byte)y);

					// A frozen cell still gets the destroy effect and the sound. It is then taken
					// off the list and marked valid again, so SetLockChess does not see it.
					if (m_chessesData [x, y].Frozen != 0) {
						m_needDestroyChess.Remove (val);
						m_chessesData [x, y].Valid = true;
					}

					PlayReleaseSkillSound ((byte)x, (byte)y);
				} else {
					// A cell with no piece object is only logged: its Valid flag is left unchanged
					// and it stays in the list.
					Debug.Log ("D11estroyChessEffect...Error." + "x.y:" + x + y);
				}
			}

			SetLockChess (m_needDestroyChess);
			PlayComboSound (m_comboNum);

			// m_destroyingTime adds up both waits of each round.
			m_destroyingTime += m_reliveWaitTime;
			yield return new WaitForSeconds (m_reliveWaitTime);

			// ReliveDestroyChess runs after the first wait, and the list is cleared before the
			// second wait.
			ReliveDestroyChess ();
			m_needDestroyChess.Clear ();

			m_destroyingTime += m_chessMoveTime;
			yield return new WaitForSeconds (m_chessMoveTime);

			NGUITools.PlaySound (m_dropChessAC);

			// Each round ends by starting a new CheckAllChess coroutine and stopping this one. The
			// cascade repeats until a pass finds fewer than three cells.
			StartCoroutine (CheckAllChess ());
			yield break;
		}

		m_needDestroyChess.Clear ();

		// Once nothing clears, CheckChessPos runs first. A dead board then goes to
		// OperateDeadGame, and CheckProp is consulted only when the board is not dead.
		CheckChessPos ();
		if (CheckIsDeadGame ()) {
			Debug.Log ("Appear Dead Game: " + DateTime.Now);
			OperateDeadGame ();
		} 
		else if (CheckProp ())
		{
			Debug.Log ("Use Prop ...OK");
		}
	}
}
