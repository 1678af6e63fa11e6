/*
 * Turns a finished match into its follow-up on the board: rebuilding a cell as a bomb, converting
 * a random cell, or scanning outward from a clicked cell. Cells are keyed as one ushort with the
 * column in the high byte and the row in the low byte, so (3,5) becomes 773 and decodes back with
 * >> 8 and a byte cast. The conversion handlers each draw a random eligible cell from the 48
 * entries of m_chessName and play the colour-change effect there. They then rewrite the cell
 * through ResetOneChess and finish with CheckFlagLock on its key. The static scans append keys to
 * caller-owned lists as they walk one direction, stopping at invalid cells, at locked cells when a
 * lock list is given, or at the first cell no rule accepts.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ChessPlate : MonoBehaviour {

    /// <summary>
    /// Rebuilds (x_, y_) as a COL1BOMB. The special kind and the Flag4 marker are applied only when
    /// CreateOneChessScale hands back an object, while CheckFlagLock and ReliveDestroyChess run in
    /// every case.
    /// </summary>
    void ReliveCol1Chess(byte x_, byte y_, EChessType chessType_) {
        // Only logs the coordinates when the cell is not red; the rest of the method does not
        // depend on this check.
        if (m_chessesData[x_, y_].ChessType != EChessType.CHESS_RED) {
            Debug.Log("x,y: " + x_ + y_);
        }
        GameObject createChess = null;
        // createChess is filled through ref, and the null check below covers the case where no
        // object comes back.
        CreateOneChessScale(x_, y_, ref createChess, chessType_);

        if (null != createChess) {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.COL1BOMB;
            // The marker is spawned at the origin and then reparented, so its scale and position
            // are set afterwards in the piece's local space with z offset -3.
            GameObject objFlag = Instantiate(m_fightScore.Flag4, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0, 0, -3);
        }

        // Key packing example: x_ = 2, y_ = 6 gives (2 << 8) + 6 = 518.
        CheckFlagLock((ushort)((x_ << 8) + y_));

        ReliveDestroyChess();
    }

    /// <summary>
    /// Same sequence as ReliveCol1Chess, but it marks COL24BOMB and attaches Flag5.
    /// </summary>
    void ReliveCol24Chess(byte x_, byte y_, EChessType chessType_) {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);

        if (null != createChess) {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.COL24BOMB;
            GameObject objFlag = Instantiate(m_fightScore.Flag5, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0, 0, -3);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));

        ReliveDestroyChess();
    }

    /// <summary>
    /// Same sequence as ReliveCol1Chess, but it marks ROW1BOMB and attaches Flag6.
    /// </summary>
    void ReliveRow1Chess(byte x_, byte y_, EChessType chessType_) {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);

        if (null != createChess) {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.ROW1BOMB;
            GameObject objFlag = Instantiate(m_fightScore.Flag6, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0, 0, -3);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));

        ReliveDestroyChess();
    }

    /// <summary>
    /// Same sequence as ReliveCol1Chess, but it marks ROW24BOMB and attaches Flag7.
    /// </summary>
    void ReliveRow24Chess(byte x_, byte y_, EChessType chessType_) {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess) {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.ROW24BOMB;
            GameObject objFlag = Instantiate(m_fightScore.Flag7, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0, 0, -3);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));

        ReliveDestroyChess();
    }

	/// <summary>
	/// Acts only when the matched type is purple: it turns one random cell outside chessList_ into
	/// CHESS_COMMON with no special; any other type leaves the board unchanged.
	/// </summary>
	void PurpleDestroy(List<ushort> chessList_,EChessType chessType_)
	{
		if (chessType_ == EChessType.CHESS_PURPLE) {
			byte x_ = 0,y_ = 0;
			int count = 0;
			byte repeat_num = 0;
			EChessType newChessType = EChessType.CHESS_COMMON;

			// The int overload of Random.Range excludes the upper bound, so count is 0 to 47, an
			// index into m_chessName.
			count = Random.Range(0,48);
			x_ = (byte)(m_chessName [count] >> 8);
			y_ = (byte)(m_chessName [count]);

			// Redraws while the cell is part of this match, locked, invalid or already special.
			// repeat_num counts redraws, and after the 101st the loop stops and keeps the last
			// cell drawn even if it still fails these tests.
			while (chessList_.Contains (m_chessName [count]) || m_lockChessName.Contains (m_chessName [count])
				|| !m_chessesData [x_, y_].Valid 
				|| m_chessesData [x_, y_].SpecialChess != ESpecialChess.NONE){
				count = Random.Range (0, 48);
				x_ = (byte)(m_chessName [count] >> 8);
				y_ = (byte)(m_chessName [count]);

				repeat_num ++;
				if (repeat_num > 100) {
					break;
				}
			}
			repeat_num = 0;

            // The colour-change prefab is loaded from Resources on first use and cached on
            // m_fightScore.Release20, so later calls skip the load.
            if (m_fightScore.Release20 == null) {
                m_fightScore.Release20 = Resources.Load("Particle/SkillPrefab/ColorChange") as GameObject;
            }

            if (m_fightScore.Release20 != null) {
                // Spawned at the cell's world position, then reparented to the plate and placed at
                // the cell's local x,y with z -10; DestroyObject with 1 removes it after one
                // second.
                GameObject colorChange = Instantiate(m_fightScore.Release20, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                colorChange.transform.parent = m_chessPlate.transform;
                colorChange.transform.localScale = Vector3.one;
                colorChange.transform.localPosition = new Vector3(m_diamondLocalPos[x_, y_].x, m_diamondLocalPos[x_, y_].y, -10);
                GameObject.DestroyObject(colorChange, 1);
            }

			// The chosen cell becomes CHESS_COMMON with no special before CheckFlagLock is called
			// with its key.
			ResetOneChess (x_, y_, m_diamonds [x_, y_], newChessType, ESpecialChess.NONE);

			CheckFlagLock ((ushort)((x_ << 8) + y_));

            if (null != m_fightScore) {
                m_fightScore.PlayCreateFlameAC();
            }
		}
	}

    /// <summary>
    /// Turns count random cells into common pieces, running a full draw, effect and reset for each
    /// one; a count of zero or less does nothing. There is no exclusion list here; instead cells
    /// that are already common are rejected by the draw.
    /// </summary>
    public void RandomCreateCommon(int count)
    {
        for (int index = 0; index < count; index++)
        {
            byte x_ = 0, y_ = 0;
            int count_ = 0;
            byte repeat_num = 0;
            EChessType newChessType = EChessType.CHESS_COMMON;

            count_ = Random.Range(0, 48);
            x_ = (byte)(m_chessName[count_] >> 8);
            y_ = (byte)(m_chessName[count_]);

            // Redraws while the cell is locked, invalid, special or already common, capped at 101
            // redraws like the other draws.
            while (m_lockChessName.Contains(m_chessName[count_])
                || !m_chessesData[x_, y_].Valid
                || m_chessesData[x_, y_].SpecialChess != ESpecialChess.NONE
                || m_chessesData[x_, y_].ChessType == EChessType.CHESS_COMMON)
            {
                count_ = Random.Range(0, 48);
                x_ = (byte)(m_chessName[count_] >> 8);
                y_ = (byte)(m_chessName[count_]);

                repeat_num++;
                if (repeat_num > 100)
                {
                    break;
                }
            }
            repeat_num = 0;

            if (m_fightScore.Release20 == null)
            {
                m_fightScore.Release20 = Resources.Load("Particle/SkillPrefab/ColorChange") as GameObject;
            }

            if (m_fightScore.Release20 != null)
            {
                GameObject colorChange = Instantiate(m_fightScore.Release20, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                colorChange.transform.parent = m_chessPlate.transform;
                colorChange.transform.localScale = Vector3.one;
                colorChange.transform.localPosition = new Vector3(m_diamondLocalPos[x_, y_].x, m_diamondLocalPos[x_, y_].y, -10);
                GameObject.DestroyObject(colorChange, 1);
            }

            // The reset happens before the next iteration draws, so a cell converted here fails
            // the CHESS_COMMON test on later draws.
            ResetOneChess(x_, y_, m_diamonds[x_, y_], newChessType, ESpecialChess.NONE);

            CheckFlagLock((ushort)((x_ << 8) + y_));

            if (null != m_fightScore)
            {
                m_fightScore.PlayCreateFlameAC();
            }
        }
    }

	/// <summary>
	/// Handles a match of exactly four cells; any other count leaves the board unchanged. If all
	/// four are plain pieces of chessType_, a random cell outside the match becomes a lightning
	/// bomb with a random type.
	/// </summary>
	void RGBYChessDestory (List<ushort> chessList_, EChessType chessType_)
	{
		if( chessList_.Count == 4)
		{
			bool crossDestroy = true;
			byte x_ = 0 ,y_ = 0 ,nX = 0 ,nY = 0 ;
			ESpecialChess specialChess = ESpecialChess.DESTROYROWBOMB;
			// Any cell that is special, is not blue, green, red or yellow, or differs from
			// chessType_ clears crossDestroy and ends the check.
			foreach(ushort chessName in chessList_)
			{
				x_ = (byte)(chessName >> 8);
				y_ = (byte)chessName;
				if(m_chessesData[x_, y_].SpecialChess != ESpecialChess.NONE 
				   || ( m_chessesData[x_, y_].ChessType != EChessType.CHESS_BLUE 
				        && m_chessesData[x_, y_].ChessType != EChessType.CHESS_GREEN 
				        && m_chessesData[x_, y_].ChessType != EChessType.CHESS_RED 
				        && m_chessesData[x_, y_].ChessType != EChessType.CHESS_YELLOW) 
				   || chessType_ != m_chessesData[x_, y_].ChessType)
				{
					crossDestroy = false;
					Debug.Log ("十字炸弹放置成功");
					break;
				}
			}
			if(crossDestroy) {
				// Only the first two keys decide the direction, so list order matters. For
				// example, keys 773 (3,5) and 1029 (4,5) share y = 5, which gives DESTROYCOLBOMB;
				// a differing y keeps the DESTROYROWBOMB default.
				ushort firstChess = chessList_[0];
				ushort secondChess = chessList_[1];
				x_ = (byte)(firstChess >> 8);
				y_ = (byte)(firstChess);
				nX = (byte)(secondChess >> 8);
				nY = (byte)(secondChess);

				int count = 0;
				byte repeat_num = 0;
				// The int overload excludes 4, so the new type is enum value 1, 2 or 3.
				EChessType newChessType = (EChessType)Random.Range(1,4);
				if(y_ == nY){
					specialChess = ESpecialChess.DESTROYCOLBOMB;
					Debug.Log ("同行炸弹");
				}else{
					Debug.Log ("同列炸弹");
				}


				// Same capped draw as PurpleDestroy, excluding the four matched cells.
				count = Random.Range(0,48);
				x_ = (byte)(m_chessName [count] >> 8);
				y_ = (byte)(m_chessName [count]);
				
				while (chessList_.Contains (m_chessName [count]) || m_lockChessName.Contains (m_chessName [count])
				       || !m_chessesData [x_, y_].Valid 
				       || m_chessesData [x_, y_].SpecialChess != ESpecialChess.NONE){
					count = Random.Range (0, 48);
					x_ = (byte)(m_chessName [count] >> 8);
					y_ = (byte)(m_chessName [count]);
					
					repeat_num ++;
					if (repeat_num > 100) {
						break;
					}
				}
				repeat_num = 0;

                if (m_fightScore.Release20 == null) {
                    m_fightScore.Release20 = Resources.Load("Particle/SkillPrefab/ColorChange") as GameObject;
                }

                if (m_fightScore.Release20 != null) {
                    GameObject colorChange = Instantiate(m_fightScore.Release20, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                    colorChange.transform.parent = m_chessPlate.transform;
                    colorChange.transform.localScale = Vector3.one;
                    colorChange.transform.localPosition = new Vector3(m_diamondLocalPos[x_, y_].x, m_diamondLocalPos[x_, y_].y, -10);
                    GameObject.DestroyObject(colorChange, 1);
                }

				GameObject additiveFlag = null;

				// The marker prefab follows the chosen direction, and the matching lighting prefab
				// is loaded into Release22 or Release23 on first use.
				if(specialChess == ESpecialChess.DESTROYCOLBOMB) {
					additiveFlag = Instantiate(m_fightScore.ReleaseCB_ColLightingFlag, Vector3.zero, Quaternion.identity) as GameObject;
                    if (m_fightScore.Release22 == null) {
                        m_fightScore.Release22 = Resources.Load("Particle/SkillPrefab/LineLighting") as GameObject;
                    }
					Debug.Log ("初始化 同行炸弹特效");
				}else if(specialChess == ESpecialChess.DESTROYROWBOMB) {
					additiveFlag = Instantiate(m_fightScore.ReleaseCB_RowLightingFlag, Vector3.zero, Quaternion.identity) as GameObject;
                    if (m_fightScore.Release23 == null) {
                        m_fightScore.Release23 = Resources.Load("Particle/SkillPrefab/RowLighting") as GameObject;
                    }
					Debug.Log ("初始化 同列炸弹特效");
				}

				// The cell is reset with the new type and bomb kind first; the marker is then
				// parented to that cell's diamond at local z -3, as in the rebuild methods.
				ResetOneChess (x_, y_, m_diamonds [x_, y_], newChessType, specialChess);
				additiveFlag.transform.parent = m_diamonds[x_, y_].transform;
				additiveFlag.transform.localScale = Vector3.one;
				additiveFlag.transform.localPosition = new Vector3(0, 0, -3);

				CheckFlagLock((ushort)((x_ << 8) + y_));
				if(null != m_fightScore)
				{
					m_fightScore.PlayCreateFlameAC();
				}
			}
		}
	}

	/// <summary>
	/// Handles matches of five or more cells. If at least five are plain blue, green, red or yellow
	/// pieces of chessType_, a random cell outside the match becomes CHESS_SUPERCOMMON with
	/// SAMETYPECHANGE6BOMB and a Type6Boom marker.
	/// </summary>
	void RGBYChess5And6Destory (List<ushort> chessList_, EChessType chessType_)
	{
		if (chessList_.Count >= 5) {
			byte x_ = 0, y_ = 0;
			List<ushort> switchChessList = new List<ushort> ();

			// A cell that does not qualify is skipped rather than cancelling the whole match. For
			// example, six cells with one special among them still leave five qualifiers, so a
			// bomb is still created.
			foreach (ushort chessName in chessList_) {
				x_ = (byte)(chessName >> 8);
				y_ = (byte)chessName;
				if (m_chessesData [x_, y_].SpecialChess != ESpecialChess.NONE 
					|| (m_chessesData [x_, y_].ChessType != EChessType.CHESS_BLUE 
					&& m_chessesData [x_, y_].ChessType != EChessType.CHESS_GREEN 
					&& m_chessesData [x_, y_].ChessType != EChessType.CHESS_RED 
					&& m_chessesData [x_, y_].ChessType != EChessType.CHESS_YELLOW) 
					|| chessType_ != m_chessesData [x_, y_].ChessType) {
					Debug.Log ("十字炸弹放置成功");
					continue;
				} else {
					switchChessList.Add (chessName);
				}
			}
			// With fewer than five qualifiers there is no bomb, effect or sound.
			if (switchChessList.Count < 5) {
				return;
			}

			int count = 0;
			byte repeat_num = 0;
			EChessType newChessType = EChessType.CHESS_SUPERCOMMON;
			ESpecialChess specialChess = ESpecialChess.SAMETYPECHANGE6BOMB;

			count = Random.Range (0, 48);
			x_ = (byte)(m_chessName [count] >> 8);
			y_ = (byte)(m_chessName [count]);

			// The draw excludes every cell of chessList_, including those that did not qualify.
			while (chessList_.Contains (m_chessName [count]) || m_lockChessName.Contains (m_chessName [count])
				|| !m_chessesData [x_, y_].Valid 
				|| m_chessesData [x_, y_].SpecialChess != ESpecialChess.NONE) {
				count = Random.Range (0, 48);
				x_ = (byte)(m_chessName [count] >> 8);
				y_ = (byte)(m_chessName [count]);

				repeat_num++;
				if (repeat_num > 100) {
					break;
				}
			}
			repeat_num = 0;

            if (m_fightScore.Release20 == null) {
                m_fightScore.Release20 = Resources.Load("Particle/SkillPrefab/ColorChange") as GameObject;
            }

            if (m_fightScore.Release20 != null) {
                GameObject colorChange = Instantiate(m_fightScore.Release20, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                colorChange.transform.parent = m_chessPlate.transform;
                colorChange.transform.localScale = Vector3.one;
                colorChange.transform.localPosition = new Vector3(m_diamondLocalPos[x_, y_].x, m_diamondLocalPos[x_, y_].y, -10);
                GameObject.DestroyObject(colorChange, 1);
            }

			ResetOneChess (x_, y_, m_diamonds [x_, y_], newChessType, specialChess);

			// The marker is parented to the reset cell's diamond after ResetOneChess, at local z
			// -3.
			GameObject additiveFlag = Instantiate(m_fightScore.Type6Boom, Vector3.zero, Quaternion.identity) as GameObject;
			additiveFlag.transform.parent = m_diamonds[x_, y_].transform;
			additiveFlag.transform.localScale = Vector3.one;
			additiveFlag.transform.localPosition = new Vector3(0, 0, -3);

			CheckFlagLock((ushort)((x_ << 8) + y_));
			if(null != m_fightScore)
			{
				m_fightScore.PlayCreateFlameAC();
			}
		}
	}

	/// <summary>
	/// Walks left from clickX - 1 to column 0 along row clickY. Same-type non-common pieces and
	/// opposite skulls go to leftRightList, while common-related cells go to commonList. The lists
	/// are only appended to, so the caller decides whether they start empty.
	/// </summary>
	public static void CheckChessLeft(ChessData[,] chessesData ,byte clickX, byte clickY, EChessType clickType, ref List<ushort> leftRightList , ref List<ushort> commonList,List<ushort> lockChessName = null)
	{
		byte nC = 0;
		// colIndex is an int so the loop can end below zero; a byte counter would wrap from 0 to
		// 255.
		for(int colIndex = clickX - 1; colIndex >= 0 ; colIndex --)
		{
			nC = (byte)colIndex;
			// With a lock list, a locked or invalid cell ends the scan; without one, the else
			// branch still stops at invalid cells.
			if(lockChessName != null && (lockChessName.Contains((ushort)((nC << 8) + clickY)) || false  == chessesData [nC, clickY].Valid)) {
				break;
			} else{
				if(false  == chessesData [nC, clickY].Valid) {
					
					break;
				}
			}
			
			// Rule 1: equal types extend the plain line, as long as neither side is common.
			if (clickType == chessesData [nC, clickY].ChessType && clickType != EChessType.CHESS_COMMON 
				&& chessesData [nC, clickY].ChessType != EChessType.CHESS_COMMON) {
				leftRightList.Add ((ushort)((nC << 8) + clickY));
			} else if (chessesData [nC, clickY].ChessType == EChessType.CHESS_COMMON
				&& clickType != EChessType.CHESS_COIN
				&& clickType != EChessType.CHESS_GRAYSKULL
				&& clickType != EChessType.CHESS_REDSKULL
				&& clickType != EChessType.CHESS_SUPERCOMMON) {
				// Rule 2: a common neighbour is considered unless the click is a coin, a skull or
				// a super common. With fewer than two entries in commonList, the cell is added
				// directly. Otherwise the first non-common type in commonList sets the run's type,
				// defaulting to CHESS_COMMON, and the cell joins only if it has that type or
				// CanDestroyCommon accepts it; if neither holds, the scan stops.
				if (commonList.Count > 1) {
					EChessType commonChessType = EChessType.CHESS_NONE;
					byte nClickX1 = 0;
					byte nClickY1 = 0;
					// Example: commonList holding a common cell and then a red cell gives red, so
					// a common neighbour joins only through CanDestroyCommon.
					for( byte commonIndex = 0 ; commonIndex < commonList.Count ; commonIndex ++) {
						nClickX1 = (byte)(commonList[commonIndex] >> 8);
						nClickY1 = (byte)(commonList[commonIndex]);
						if(chessesData [nClickX1, nClickY1].ChessType != EChessType.CHESS_COMMON) {
							commonChessType = chessesData [nClickX1, nClickY1].ChessType;
							break;
						}
					}
					
					if(commonChessType == EChessType.CHESS_NONE) {
						commonChessType = EChessType.CHESS_COMMON;
					}
					
					if(chessesData [nC, clickY].ChessType ==  commonChessType || CanDestroyCommon(nC, clickY, commonChessType, chessesData)) {
						commonList.Add ((ushort)((nC << 8) + clickY));
					} else {
						break;
					}
				} else {
					commonList.Add ((ushort)((nC << 8) + clickY));
				}
			} else if (clickType == EChessType.CHESS_COMMON
			           && chessesData [nC, clickY].ChessType != EChessType.CHESS_COIN
			           && chessesData [nC, clickY].ChessType != EChessType.CHESS_GRAYSKULL
			           && chessesData [nC, clickY].ChessType != EChessType.CHESS_REDSKULL
			           && chessesData [nC, clickY].ChessType != EChessType.CHESS_SUPERCOMMON) {
				// Rule 3: a clicked common piece takes any neighbour except a coin, a skull or a
				// super common, using the same run-type test as rule 2.
				if (commonList.Count > 1) {
					EChessType commonChessType = EChessType.CHESS_NONE;
					byte nClickX1 = 0;
					byte nClickY1 = 0;
					for( byte commonIndex = 0 ; commonIndex < commonList.Count ; commonIndex ++) {
						nClickX1 = (byte)(commonList[commonIndex] >> 8);
						nClickY1 = (byte)(commonList[commonIndex]);
						if(chessesData [nClickX1, nClickY1].ChessType != EChessType.CHESS_COMMON) {
							commonChessType = chessesData [nClickX1, nClickY1].ChessType;
							break;
						}
					}
					
					if(commonChessType == EChessType.CHESS_NONE) {
						commonChessType = EChessType.CHESS_COMMON;
					}
					
					if(chessesData [nC, clickY].ChessType ==  commonChessType || CanDestroyCommon(nC, clickY, commonChessType, chessesData)) {
						commonList.Add ((ushort)((nC << 8) + clickY));
					} else {
						break;
					}
				} else {
					commonList.Add ((ushort)((nC << 8) + clickY));
				}
			} else if ((clickType == EChessType.CHESS_GRAYSKULL 
				        && chessesData [nC, clickY].ChessType == EChessType.CHESS_REDSKULL) 
				|| (clickType == EChessType.CHESS_REDSKULL 
				    && chessesData [nC, clickY].ChessType == EChessType.CHESS_GRAYSKULL)) {
				// Rule 4: a gray skull pairs with a red skull, and the other way round.
				leftRightList.Add ((ushort)((nC << 8) + clickY));
			} else {
				// A cell that fits no rule ends the scan.
				break;
			}
		}
	}
	
	/// <summary>
	/// Mirror of CheckChessLeft, walking right from clickX + 1 up to c_chessesCol - 1 with the same
	/// stop conditions and rules.
	/// </summary>
	public static void CheckChessRight(ChessData[,] chessesData, byte clickX, byte clickY, EChessType clickType, ref List<ushort> leftRightList, ref List<ushort> commonList,List<ushort> lockChessName = null)
	{
		// A byte index is fine here because the scan only counts up toward c_chessesCol.
		for(byte colIndex = (byte)(clickX + 1); colIndex < c_chessesCol ; colIndex ++)
		{
			if(lockChessName!= null && (lockChessName.Contains((ushort)((colIndex << 8) + clickY)) 
			                            || false  == chessesData [colIndex, clickY].Valid)) {
				break;
			} else{
				if(false  == chessesData [colIndex, clickY].Valid) {
					break;
				}
			}
			
			if (clickType == chessesData [colIndex, clickY].ChessType && clickType != EChessType.CHESS_COMMON 
				&& chessesData [colIndex, clickY].ChessType != EChessType.CHESS_COMMON) {
				leftRightList.Add ((ushort)((colIndex << 8) + clickY));
			} else if (chessesData [colIndex, clickY].ChessType == EChessType.CHESS_COMMON
				&& clickType != EChessType.CHESS_COIN
				&& clickType != EChessType.CHESS_GRAYSKULL
				&& clickType != EChessType.CHESS_REDSKULL
				&& clickType != EChessType.CHESS_SUPERCOMMON) {
				// Run-type test as in CheckChessLeft: the first non-common entry of commonList
				// decides, and CHESS_COMMON is used when there is none.
				if (commonList.Count > 1) {
					EChessType commonChessType = EChessType.CHESS_NONE;
					byte nClickX1 = 0;
					byte nClickY1 = 0;
					for( byte commonIndex = 0 ; commonIndex < commonList.Count ; commonIndex ++) {
						nClickX1 = (byte)(commonList[commonIndex] >> 8);
						nClickY1 = (byte)(commonList[commonIndex]);
						if(chessesData [nClickX1, nClickY1].ChessType != EChessType.CHESS_COMMON) {
							commonChessType = chessesData [nClickX1, nClickY1].ChessType;
							break;
						}
					}
					
					if(commonChessType == EChessType.CHESS_NONE) {
						commonChessType = EChessType.CHESS_COMMON;
					}
					
					if(chessesData [colIndex, clickY].ChessType ==  commonChessType || CanDestroyCommon(colIndex, clickY, commonChessType, chessesData)) {
						commonList.Add ((ushort)((colIndex << 8) + clickY));
					} else {
						break;
					}
				} else {
					commonList.Add ((ushort)((colIndex << 8) + clickY));
				}
			} else if (clickType == EChessType.CHESS_COMMON
			           && chessesData [colIndex, clickY].ChessType != EChessType.CHESS_COIN
			           && chessesData [colIndex, clickY].ChessType != EChessType.CHESS_GRAYSKULL
			           && chessesData [colIndex, clickY].ChessType != EChessType.CHESS_REDSKULL
			           && chessesData [colIndex, clickY].ChessType != EChessType.CHESS_SUPERCOMMON) {
				// Same run-type test, for a clicked common piece meeting a non-excluded neighbour.
				if (commonList.Count > 1) {
					EChessType commonChessType = EChessType.CHESS_NONE;
					byte nClickX1 = 0;
					byte nClickY1 = 0;
					for( byte commonIndex = 0 ; commonIndex < commonList.Count ; commonIndex ++) {
						nClickX1 = (byte)(commonList[commonIndex] >> 8);
						nClickY1 = (byte)(commonList[commonIndex]);
						if(chessesData [nClickX1, nClickY1].ChessType != EChessType.CHESS_COMMON) {
							commonChessType = chessesData [nClickX1, nClickY1].ChessType;
							break;
						}
					}
					
					if(commonChessType == EChessType.CHESS_NONE) {
						commonChessType = EChessType.CHESS_COMMON;
					}
					
					if(chessesData [colIndex, clickY].ChessType ==  commonChessType || CanDestroyCommon(colIndex, clickY, commonChessType, chessesData)) {
						commonList.Add ((ushort)((colIndex << 8) + clickY));
					} else {
						break;
					}
				} else {
					commonList.Add ((ushort)((colIndex << 8) + clickY));
				}
			} else if ((clickType == EChessType.CHESS_GRAYSKULL 
				        && chessesData [colIndex, clickY].ChessType == EChessType.CHESS_REDSKULL) 
				|| (clickType == EChessType.CHESS_REDSKULL 
				    && chessesData [colIndex, clickY].ChessType == EChessType.CHESS_GRAYSKULL)) {
				// Opposite skulls join the plain line.
				leftRightList.Add ((ushort)((colIndex << 8) + clickY));
			} else {
				break;
			}
		}
	}
	
	/// <summary>
	/// Walks down from clickY - 1 to row 0 in column clickX using the horizontal rules, with one
	/// difference. When the click is common, a non-common neighbour other than a coin, skull or
	/// super common is passed over without being added.
	/// </summary>
	public static void CheckChessDown(ChessData[,] chessesData, byte clickX, byte clickY, EChessType clickType, ref List<ushort> upDownList, ref List<ushort> commonList,List<ushort> lockChessName = null)
	{
		// Row 0 has nothing below it, so the guard skips the scan there.
		if(0 < clickY)
		{
			byte nR = 0;
			// An int index lets the loop end below row 0 without wrapping.
			for(int rowIndex = clickY - 1; rowIndex >= 0 ; rowIndex --)
			{
				nR = (byte)rowIndex;
				
				if(lockChessName != null && (lockChessName.Contains((ushort)((clickX << 8) + nR)) 
				                             || false  == chessesData [clickX, nR].Valid)) {
					break;
				} else{
					if(false  == chessesData [clickX, nR].Valid) {
						break;
					}
				}
				
				if (clickType == chessesData [clickX, nR].ChessType && clickType != EChessType.CHESS_COMMON 
					&& chessesData [clickX, nR].ChessType != EChessType.CHESS_COMMON) {
					upDownList.Add ((ushort)((clickX << 8) + nR));
				} else if (chessesData [clickX, nR].ChessType == EChessType.CHESS_COMMON
					&& clickType != EChessType.CHESS_COIN
					&& clickType != EChessType.CHESS_GRAYSKULL
					&& clickType != EChessType.CHESS_REDSKULL
					&& clickType != EChessType.CHESS_SUPERCOMMON) {
					// Run-type test as in the horizontal scans: the first non-common entry in
					// commonList sets the type, and the neighbour must match it or pass
					// CanDestroyCommon.
					if (commonList.Count > 1) {
						EChessType commonChessType = EChessType.CHESS_NONE;
						byte nClickX1 = 0;
						byte nClickY1 = 0;
						for( byte commonIndex = 0 ; commonIndex < commonList.Count ; commonIndex ++) {
							nClickX1 = (byte)(commonList[commonIndex] >> 8);
							nClickY1 = (byte)(commonList[commonIndex]);
							if(chessesData [nClickX1, nClickY1].ChessType != EChessType.CHESS_COMMON) {
								commonChessType = chessesData [nClickX1, nClickY1].ChessType;
								break;
							}
						}

						if(commonChessType == EChessType.CHESS_NONE) {
							commonChessType = EChessType.CHESS_COMMON;
						}

						if(chessesData [clickX, nR].ChessType ==  commonChessType || CanDestroyCommon(clickX, nR, commonChessType, chessesData)) {
							commonList.Add ((ushort)((clickX << 8) + nR));
						} else {
							break;
						}
					} else {

						commonList.Add ((ushort)((clickX << 8) + nR));
					}
				} else if (clickType == EChessType.CHESS_COMMON
				           && chessesData [clickX, nR].ChessType != EChessType.CHESS_COIN
				           && chessesData [clickX, nR].ChessType != EChessType.CHESS_GRAYSKULL
				           && chessesData [clickX, nR].ChessType != EChessType.CHESS_REDSKULL
				           && chessesData [clickX, nR].ChessType != EChessType.CHESS_SUPERCOMMON) {
					// Neither added nor stopping: for example, a clicked common with a blue piece
					// below it carries on to the cell beneath the blue.
					continue;
				} else if ((clickType == EChessType.CHESS_GRAYSKULL 
					        && chessesData [clickX, nR].ChessType == EChessType.CHESS_REDSKULL) 
					|| (clickType == EChessType.CHESS_REDSKULL 
					    && chessesData [clickX, nR].ChessType == EChessType.CHESS_GRAYSKULL)) {
					// Opposite skulls join upDownList.
					upDownList.Add ((ushort)((clickX << 8) + nR));
				} else {
					break;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Upward counterpart of CheckChessDown, from clickY + 1 to c_chessesRow - 1, with the same
	/// pass-over for non-common neighbours of a clicked common.
	/// </summary>
	public static void CheckChessUp(ChessData[,] chessesData, byte clickX, byte clickY, EChessType clickType, ref List<ushort> upDownList,ref List<ushort> commonList,List<ushort> lockChessName = null)
	{
		for(byte rowIndex = (byte)(clickY + 1); rowIndex < c_chessesRow ; rowIndex ++)
		{
			if(lockChessName != null && (lockChessName.Contains((ushort)((clickX << 8) + rowIndex)) 
			                             || false  == chessesData [clickX, rowIndex].Valid)) {
				break;
			} else{
				if(false  == chessesData [clickX, rowIndex].Valid) {
					break;
				}
			}
			
			if (clickType == chessesData [clickX, rowIndex].ChessType && clickType != EChessType.CHESS_COMMON 
				&& chessesData [clickX, rowIndex].ChessType != EChessType.CHESS_COMMON) {
				upDownList.Add ((ushort)((clickX << 8) + rowIndex));
			} else if (chessesData [clickX, rowIndex].ChessType == EChessType.CHESS_COMMON
				&& clickType != EChessType.CHESS_COIN
				&& clickType != EChessType.CHESS_GRAYSKULL
				&& clickType != EChessType.CHESS_REDSKULL
				&& clickType != EChessType.CHESS_SUPERCOMMON) {
				// Run-type test as in the other scans; a neighbour that fails both the type match
				// and CanDestroyCommon stops the scan.
				if (commonList.Count > 1) {
					EChessType commonChessType = EChessType.CHESS_NONE;
					byte nClickX1 = 0;
					byte nClickY1 = 0;
					for( byte commonIndex = 0 ; commonIndex < commonList.Count ; commonIndex ++) {
						nClickX1 = (byte)(commonList[commonIndex] >> 8);
						nClickY1 = (byte)(commonList[commonIndex]);
						if(chessesData [nClickX1, nClickY1].ChessType != EChessType.CHESS_COMMON) {
							commonChessType = chessesData [nClickX1, nClickY1].ChessType;
							break;
						}
					}
					
					if(commonChessType == EChessType.CHESS_NONE) {
						commonChessType = EChessType.CHESS_COMMON;
					}
					
					if(chessesData [clickX, rowIndex].ChessType ==  commonChessType || CanDestroyCommon(clickX, rowIndex, commonChessType, chessesData)) {
						commonList.Add ((ushort)((clickX << 8) + rowIndex));
					} else {
						break;
					}
				} else {
					commonList.Add ((ushort)((clickX << 8) + rowIndex));
				}
			} else if (clickType == EChessType.CHESS_COMMON
			           && chessesData [clickX, rowIndex].ChessType != EChessType.CHESS_COIN
			           && chessesData [clickX, rowIndex].ChessType != EChessType.CHESS_GRAYSKULL
			           && chessesData [clickX, rowIndex].ChessType != EChessType.CHESS_REDSKULL
			           && chessesData [clickX, rowIndex].ChessType != EChessType.CHESS_SUPERCOMMON) {
				// Same pass-over as in CheckChessDown: the cell is not collected and the scan
				// keeps going.
				continue;
			} else if ((clickType == EChessType.CHESS_GRAYSKULL 
				        && chessesData [clickX, rowIndex].ChessType == EChessType.CHESS_REDSKULL) 
				|| (clickType == EChessType.CHESS_REDSKULL 
				    && chessesData [clickX, rowIndex].ChessType == EChessType.CHESS_GRAYSKULL)) {
				// Opposite skulls join upDownList.
				upDownList.Add ((ushort)((clickX << 8) + rowIndex));
			} else {
				// Any other cell ends the upward scan.
				break;
			}
		}
	}
}
