/*
 * Builds and removes the board's piece objects, runs the start and end of a fight, and rewrites
 * the starting board until a full scan rewrites nothing. InstantiateDiamondPrefs creates one
 * object per cell from m_chessesData and stores it in m_diamonds, which InitChessesGameObject
 * allocates. SetDiamondPos then caches the piece positions, adds frozen overlays and starts one of
 * two unlock coroutines, which set the flags m_frozenSpreadBegin, m_bProgressBegin and
 * m_bTriggerAllCheck. EndGameAnim writes the scores into GlobalRef.s_ri and reports the result,
 * branching on the fight type. InitCheckAllChess scans m_chessesData breadth-first, changes a
 * cell's type when it finds a group of three or more, and then rescans from the first cell. A cell
 * is packed into a ushort as first index times 256 plus second index, both for object names and
 * for the scan's queue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class ChessPlate : MonoBehaviour {

	#region 初始化代码

	/// <summary>
	/// Inits the chesses game object.
	/// </summary>
	/// <param name="colNum">Col number.</param>
	/// <param name="rowNum">Row number.</param>
	private void InitChessesGameObject(byte colNum, byte rowNum) {
		// The grid is allocated only on first use. Later calls keep the same array and destroy the
		// objects in it, so the array's size is fixed by the first call's colNum and rowNum.
		if(m_diamonds == null) {
			m_diamonds = new GameObject[colNum, rowNum];
		}
		else {
			// Entries still reference the destroyed objects. Unity's == null treats destroyed
			// objects as null, so later null checks see these slots as empty.
			DestoryAllChessesGameObject(colNum, rowNum);
		}
	}

	private void ResetChessesGameObject(byte colNum, byte rowNum) {
	}

	/// <summary>
	/// Destorys the all chesses game object.
	/// </summary>
	/// <param name="colNum">Col number.</param>
	/// <param name="rowNum">Row number.</param>
	private void DestoryAllChessesGameObject(byte colNum, byte rowNum) {
		// Returns quietly when the grid was never allocated, so this can be called before
		// InitChessesGameObject.
		if( null == m_diamonds) {
			return;
		}
        Debug.Log("destory m_diamonds");
		// The loops use the caller's bounds, not the array's, so colNum and rowNum must not exceed
		// the sizes the array was created with or the indexing throws.
		for(byte i = 0; i < colNum; i++) {
			for(byte j = 0; j < rowNum; j++) {
				if(null != m_diamonds[i, j]) {
                    // DestroyImmediate removes the object at once rather than at the end of the
                    // frame, so code running later in the same frame already sees the slot as
                    // null.
                    DestroyImmediate(m_diamonds[i, j]);
				}
			}
		}
	}
	/// <summary>
	/// delete the chess gameobject by position
	/// </summary>
	/// <param name="posX"></param>
	/// <param name="posY"></param>
	private void DestoryChessGameObjectByPos(byte posX, byte posY) {
        // Bytes cannot be negative, so only the upper checks matter: positions 0 through 6 on each
        // axis are accepted, and anything larger returns without touching the grid.
        if (posX < 0 || posX > 6 || posY < 0 || posY > 6)
		{
			return;
		}
		// Also returns when the grid is unallocated or the cell's object is already gone.
		if(m_diamonds == null || m_diamonds[posX, posY] == null)
		{
			return;
		}
        DestroyImmediate(m_diamonds[posX, posY]);
    }
	/// <summary>
	/// Instantiates the diamond prefs.
	/// </summary>
	private void InstantiateDiamondPrefs() {
		// Builds one object per cell. This needs m_diamonds, m_diamondsName and m_chessName to
		// already exist and m_chessesData to be filled for every cell.
		for(byte i = 0; i < c_chessesCol; i++) {
			for(byte j = 0; j < c_chessesRow; j++) {
				GameObject diamond = null;
				// The prefab is chosen by the cell's type. CHESS_COMMON and CHESS_SUPERCOMMON
				// share m_commonDiamondPref, and a type not listed here leaves diamond null.
				switch(m_chessesData[i, j].ChessType) {
					case EChessType.CHESS_YELLOW:
						diamond = Instantiate(m_yellowDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_GREEN:
						diamond = Instantiate(m_greenDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_BLUE:
						diamond = Instantiate(m_blueDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_RED:
						diamond = Instantiate(m_redDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_PURPLE:
						diamond = Instantiate(m_purpleDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_COIN:
						diamond = Instantiate(m_coinDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_REDSKULL:
						diamond = Instantiate(m_redSkullDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_GRAYSKULL:
						diamond = Instantiate(m_graySkullDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_COMMON:
						diamond = Instantiate(m_commonDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
					case EChessType.CHESS_SUPERCOMMON:
						diamond = Instantiate(m_commonDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
						break;
				}
				if(null == diamond) {
					Debug.Log("Instantiate Diamond Error!!!");
				}
                // Packs the cell into one number, with the first index in the high byte and the
                // second in the low byte. Cell (3,5) gives 3*256+5 = 773, so the object is named
                // "773"; the name splits back with >>8 and a byte cast, as InitCheckAllChess does
                // with its queue entries.
                ushort name = (ushort)((i << 8) + j);
                diamond.name = name.ToString();//小技巧
				// Clicks on the piece are forwarded to this board object through UIButtonMessage,
				// so each prefab must carry that component.
				diamond.GetComponent<UIButtonMessage>().target = this.gameObject;
				// Parenting under m_chessPlate before setting scale and position makes both
				// relative to the plate.
				diamond.transform.parent = m_chessPlate.transform;
				diamond.transform.localScale = Vector3.one;
				// Cell (2,3) sits at (2*m_perWidth, 3*m_perHeight) in the plate's local space.
				diamond.transform.localPosition = new Vector3(i * m_perWidth, j * m_perHeight, 0);
				// The object, its packed name and the name list are written together, so lookups
				// by cell and by name agree.
				m_diamonds[i, j] = diamond;
				m_diamondsName[i, j] = name;
				m_chessName.Add(name);
                // Drag and press input reach DragChess and PressChess through UIEventListener,
                // separately from the button-message target set above.
                UIEventListener.Get(diamond).onDrag = DragChess;
                UIEventListener.Get(diamond).onPress = PressChess;
			}
		}
	}
	#endregion
	/// <summary>
	/// 设置选项 初始化完成后 设置棋子位置 并开启冰冻Buff
	/// </summary>
	private void SetDiamondPos() {
		//设置寄几位置
		for(byte i = 0; i < c_chessesCol; i++) {
			// Caches the world and local position of each piece, so this must run after
			// InstantiateDiamondPrefs has placed them. Every cell is read, so every m_diamonds
			// entry must exist.
			for(byte j = 0; j < c_chessesRow; j++) {
                m_diamondPos[i, j] = m_diamonds[i, j].transform.position;
                m_diamondLocalPos[i, j] = m_diamonds[i, j].transform.localPosition;
			}
		}
		//实例化冰冻效果和移动到棋子处
		for(byte i = 0; i < c_chessesCol; ++i) {
			for(byte j = 0; j < c_chessesRow; ++j) {
				// Only cells whose Frozen value is nonzero get an overlay.
				if(m_chessesData[i, j].Frozen != 0) {
					string frozenEffectName = "Frozen_";
					// The overlay is found by its fixed child name, which is why the new overlay
					// is given that same name below. A cell that already has one is skipped, so
					// repeated calls do not stack overlays.
					Transform frozenEffectTransform = m_diamonds[i, j].transform.FindChild(frozenEffectName);
					if(null != frozenEffectTransform) {
						continue;
					}
					GameObject frozenEffect = null;
					
					frozenEffect = Instantiate(m_frozenDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
					// A failed instantiation is logged, and that cell is left without an overlay.
					if(null == frozenEffect) {
						Debug.Log("Instantiate Frozen Effect Error!!!");
						continue;
					}
                    frozenEffect.name = "Frozen_";
					// Parenting to the piece with zero local position places the overlay on the
					// piece and makes it move with it.
					frozenEffect.transform.parent = m_diamonds[i, j].transform;
					frozenEffect.transform.localScale = Vector3.one;
					frozenEffect.transform.localPosition = Vector3.zero;
				}
			}
		}
		// m_bStopCountTime selects the unlock path. When it is set, UnlockDeadChessPlate runs and
		// clears it; otherwise UnLockChessPlate runs. Either path ends by setting the flags that
		// start frozen spread and progress.
		if(m_bStopCountTime)
		StartCoroutine(UnlockDeadChessPlate());
		else
		StartCoroutine(UnLockChessPlate());

	}
	/// <summary>
	/// 战斗准备动画
	/// </summary>
	/// <returns></returns>
	IEnumerator BeginGameAnim() {
		// Waits 1.5 s, then shows the start effect and plays the ready sound. UnLockChessPlate
		// destroys that effect when it lifts the lock.
		yield return new WaitForSeconds(1.5f);
		m_beginGameEffect.SetActive(true);
        NGUITools.PlaySound(m_readyGoAC);
	}
	IEnumerator UnLockChessPlate() {
        // Play starts only after this 1.2 s wait.
        yield return new WaitForSeconds(1.2f);
        //把棋盘等给解开
        if (m_objLockChessPlate.activeSelf) {
            m_objLockChessPlate.SetActive(false);
            m_ParticleCamera.SetActive(true);
            if (m_beginGameEffect != null) {
                DestroyObject(m_beginGameEffect);
            }
        }
        // These flags are set even when the lock was already off.
        m_frozenSpreadBegin = true;
        m_bProgressBegin = true;

        // Raises m_bTriggerAllCheck if it is not already set, and logs the moment it changes.
        if (!m_bTriggerAllCheck)
        {
            Debug.Log(" m_bTriggerAllCheck = true");
            m_bTriggerAllCheck = true;
        }
    }
    /// <summary>
    /// Unlocks the dead chess plate.
    /// </summary>
    /// <returns>The dead chess plate.</returns>
    IEnumerator UnlockDeadChessPlate()
    {
        // Frozen spread is held off during the 0.9 s wait and turned back on at the end.
        m_frozenSpreadBegin = false;
        yield return new WaitForSeconds(0.9f);
        if (m_objLockChessPlate.activeSelf)
        {
            m_objLockChessPlate.SetActive(false);
            m_ParticleCamera.SetActive(true);
        }
        // The sandglass sound plays only if m_bPlaySandglass was already set.
        if (m_bPlaySandglass) {
            m_bPlaySandglass = true;
            GlobalRef.s_gr.PlaySandglassSound();
        }
        m_frozenSpreadBegin = true;
        m_bProgressBegin = true;
        // With m_bStopCountTime cleared, a later SetDiamondPos call takes the UnLockChessPlate
        // path instead.
        m_bStopCountTime = false;
        if (!m_bTriggerAllCheck)
        {
            Debug.Log(" m_bTriggerAllCheck = true");
            m_bTriggerAllCheck = true;
        }
    }
    /// <summary>
    /// Ends the game by time over.
    /// </summary>
    /// <returns>The game.</returns>
    IEnumerator EndGameDelay()
    {
        // Waits m_endGameTime seconds, then raises m_bFightOverSkill; nothing else changes.
        yield return new WaitForSeconds(m_endGameTime);
        m_bFightOverSkill = true;
    }
    /// <summary>
    /// 战斗结束
    /// </summary>
    /// <returns></returns>
    IEnumerator EndGameAnim() {
		//记录敌方战斗积分
		GlobalRef.s_ri.m_masterScore = (uint)m_totalScoreEnemy;
		//记录玩家战斗积分
		GlobalRef.s_ri.m_currScore = (uint)m_totalScoreSelf;
		//战斗中玩家是否主动退出
		GlobalRef.s_ri.m_exitFightByUser = 0;
        //天梯战斗类型
        
		if(GlobalRef.s_ri.m_currentFightType == 2) {
            // Endless fights (type 2) store one less than the current pass number, raise the
            // stored best score if this one is higher, and report the score. No win or fail screen
            // is shown for them.
            GlobalRef.s_ri.m_endLessPassNum = (ushort)(m_fightScore.EndlessCurrentPassNum-1);
			//记录历史最高天梯分数
			if(GlobalRef.s_ri.m_myBase.endlessMaxScore < m_totalScoreSelf) {
				GlobalRef.s_ri.m_myBase.endlessMaxScore = (uint)m_totalScoreSelf;
			}
			LocalServer local = new LocalServer();
			local.LocalServer_ReqEndlessChallengeResult((uint)m_totalScoreSelf);

			// yield break ends the coroutine here, so none of the win/fail handling below runs for
			// this fight type.
			yield break;
		} else if(GlobalRef.s_ri.m_currentFightType == 3) {
			// Arena fights (type 3): a tie counts as a loss, since only a strictly higher own
			// score wins.
			if(m_totalScoreSelf > m_totalScoreEnemy) {//胜利
                GlobalRef.s_ri.m_ArenaResult = true;                
                // With equal ratings Pow(10, 0) = 1, so a win stores 64*(1-0.5) plus the
                // opponent's score, which is the opponent's score + 32. A loss computes the
                // opponent's score − 32, floored at 0 before the uint cast.
                GlobalRef.s_ri.m_ArenaScore = (uint)(64f * (1f - 1f / (1f + Mathf.Pow(10f, ((float)GlobalRef.s_ri.m_oppArenaScore - (float)GlobalRef.s_ri.m_ArenaScore) / 400f))) + GlobalRef.s_ri.m_oppArenaScore);
			} else {
                GlobalRef.s_ri.m_ArenaResult = false;
                // Another case: own stored score 1000 and opponent 1400 give an exponent of
                // (1400−1000)/400 = 1, Pow = 10 and 1/11 ≈ 0.091. A win stores 1400 + 58.18,
                // truncated to 1458; a loss stores 1400 − 5.82, truncated to 1394.
                GlobalRef.s_ri.m_ArenaScore = (uint)Mathf.Max(0f, 64f * (0f - 1f / (1f + Mathf.Pow(10f, ((float)GlobalRef.s_ri.m_oppArenaScore - (float)GlobalRef.s_ri.m_ArenaScore) / 400f))) + GlobalRef.s_ri.m_oppArenaScore);
			}
			
			// The arena message carries the opponent's id, the instance id, the opponent's arena
			// score and m_currScore as set above. The new m_ArenaScore is kept locally and is not
			// one of these arguments.
			ByteBuffer buf = new ByteBuffer(); 
            buf.FormadCmd_QueryAfterAthletic(GlobalRef.s_ri.m_oppcharID, GlobalRef.s_ri.m_instanceID, GlobalRef.s_ri.m_oppArenaScore, GlobalRef.s_ri.m_currScore);
            GlobalRef.s_ml.Send(buf.ToBytes(), false);
			// Shows the arena result panel and ends without the generic win/fail screens.
			ActionLogic.GetComponent<FightScore>().ShowArenaResult();

			yield break;
		}
        // All other fight types: a strictly higher own score wins, and equal scores fall to the
        // defeat branch.
        if (m_totalScoreSelf > m_totalScoreEnemy) { //我方胜利
            m_fightSuccess.SetActive(true);
            m_ParticleCamera.SetActive(true);
            NGUITools.PlaySound(m_successAC);
			// The 2.5 s pause lets the victory effect and sound play before FightWin runs.
			yield return new WaitForSeconds(2.5f);
			m_configChess.FightWin();
            //如果知否需要发消息呢
			if(m_configChess.BSendToServer) {
                if (GlobalRef.s_ri.m_currentFightType == 1) { //副本战斗类型
                    ushort floorTemp = GlobalRef.s_ri.m_currClickInstanceId;
                    // Instance fights (type 1) pass a count derived from the clicked instance id.
                    // Id 7 gives 7/3 + 1 = 3 by integer division, sent in all four trailing slots;
                    // other fight types send zeros there.
                    ushort count = (ushort)((floorTemp / 3) + 1);
                    LocalServer local = new LocalServer();
                    local.LocalServer_ReqChallengeResult(1, (uint)m_totalScoreSelf, GlobalRef.s_ri.m_totalYellowNum, GlobalRef.s_ri.m_totalGreenNum, GlobalRef.s_ri.m_totalBlueNum, GlobalRef.s_ri.m_totalRedNum, GlobalRef.s_ri.m_totalPurpleNum, GlobalRef.s_ri.m_totalCoinNum, GlobalRef.s_ri.m_totalRedSkullNum, GlobalRef.s_ri.m_totalGraySkullNum, GlobalRef.s_ri.m_totalCommonNum, GlobalRef.s_ri.m_totalTenComboNum, count, count, count, count);
                } else {
                    LocalServer local = new LocalServer();
                    local.LocalServer_ReqChallengeResult(1, (uint)m_totalScoreSelf, GlobalRef.s_ri.m_totalYellowNum, GlobalRef.s_ri.m_totalGreenNum, GlobalRef.s_ri.m_totalBlueNum, GlobalRef.s_ri.m_totalRedNum, GlobalRef.s_ri.m_totalPurpleNum, GlobalRef.s_ri.m_totalCoinNum, GlobalRef.s_ri.m_totalRedSkullNum, GlobalRef.s_ri.m_totalGraySkullNum, GlobalRef.s_ri.m_totalCommonNum, GlobalRef.s_ri.m_totalTenComboNum, 0, 0, 0, 0);
                }
            } else {
                m_configChess.FightOver();
            }
		} else { //敌方胜利
			// Defeat path, also taken on a tie.
			m_fightFail.SetActive(true);
            NGUITools.PlaySound(m_failAc);
			// Only instance ids 1 through 999 step m_genrealBarrierIndex back by one.
			if(GlobalRef.s_ri.m_currClickInstanceId > 0 && GlobalRef.s_ri.m_currClickInstanceId < 1000) {
				GlobalRef.s_ri.m_genrealBarrierIndex--;
			}
            //改变我方连接到哪一关
			GlobalRef.s_gr.AddInstanceSoce(GlobalRef.s_ri.m_currClickInstanceId, (uint)m_totalScoreSelf, (uint)m_totalScoreEnemy);
			m_configChess.FightFail();
		    LocalServer local = new LocalServer();
			// The defeat report uses result 0 and zeros in the four trailing count slots.
			local.LocalServer_ReqChallengeResult(0, (uint)m_totalScoreSelf, GlobalRef.s_ri.m_totalYellowNum, GlobalRef.s_ri.m_totalGreenNum, GlobalRef.s_ri.m_totalBlueNum, GlobalRef.s_ri.m_totalRedNum, GlobalRef.s_ri.m_totalPurpleNum, GlobalRef.s_ri.m_totalCoinNum, GlobalRef.s_ri.m_totalRedSkullNum, GlobalRef.s_ri.m_totalGraySkullNum, GlobalRef.s_ri.m_totalCommonNum, GlobalRef.s_ri.m_totalTenComboNum, 0, 0, 0, 0);
			// After a 3 s pause the loading-wait screen is turned on.
			yield return new WaitForSeconds(3.0f);
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		}
	}
	#region 测试或调试方法
	/// <summary>
	/// Debug helper: reports a win with a random score instead of the fight's real score.
	/// </summary>
	private void BtnTest() {
		// Unity's integer Random.Range excludes the upper bound, so the score lies in 10000–49999.
		int callbackScore = UnityEngine.Random.Range(10000, 50000);
		ushort floorTemp = GlobalRef.s_ri.m_currClickInstanceId;
		ushort count2 = 0;
		// Uses the same count rule as EndGameAnim for instance fights; other fight types send 0.
		if(GlobalRef.s_ri.m_currentFightType == 1) {
            count2 = (ushort)((floorTemp / 3) + 1); 
		}
        LocalServer local = new LocalServer();
        local.LocalServer_ReqChallengeResult(1, (uint)callbackScore, GlobalRef.s_ri.m_totalYellowNum, GlobalRef.s_ri.m_totalGreenNum, GlobalRef.s_ri.m_totalBlueNum, GlobalRef.s_ri.m_totalRedNum, GlobalRef.s_ri.m_totalPurpleNum, GlobalRef.s_ri.m_totalCoinNum, GlobalRef.s_ri.m_totalRedSkullNum, GlobalRef.s_ri.m_totalGraySkullNum, GlobalRef.s_ri.m_totalCommonNum, GlobalRef.s_ri.m_totalTenComboNum, count2, count2, count2, count2);
        GlobalRef.s_ri.m_currScore = (uint)callbackScore;
        GlobalRef.s_ri.m_masterScore = (uint)m_totalScoreEnemy;

        // Resets Time.timeScale to 1, lifting any pause or slow motion that was in effect.
        Time.timeScale = 1.0f;
        Debug.Log("BtnTest.......");
    }
    #endregion
    
    public void LoadRewardScene() {
        // The loading-wait screen is turned on before the "Reward" scene is loaded by name.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Reward");
    }
    #region 遍历所有棋子

    /// <summary>
    /// 首次加载图标初始化时遍历一次棋子
    /// </summary>
    private void InitCheckAllChess()
	{
        // needDestoryDiamonds collects a group of same-type pieces, with skulls of either colour
        // counting as one kind. needSDiamonds collects a group joined through CHESS_COMMON pieces.
        // childrenQueue is the breadth-first frontier shared by both, so a cell reached through
        // one rule is later expanded under all three rules.
        ArrayList needDestoryDiamonds = new ArrayList();
        ArrayList needSDiamonds = new ArrayList();
        Queue childrenQueue = new Queue();
        // Every cell is used as a start. i is the first array index, bounded by c_chessesCol, and
        // is packed into the high byte as in InstantiateDiamondPrefs.
        for (byte i = 0; i < c_chessesCol; ++i)
        {
            for (byte j = 0; j < c_chessesRow; ++j)
            {
                ushort chessIndex = (ushort)((i << 8) + j);
                needDestoryDiamonds.Add(chessIndex);
                childrenQueue.Enqueue(chessIndex);
                needSDiamonds.Add(chessIndex);
                // This start value is replaced as soon as the first cell is dequeued; inside the
                // loop, chessType is the type of the cell being expanded.
                EChessType chessType = m_chessesData[i, j].ChessType;
                while (true)
                {
                    // An empty queue ends the search for this start cell.
                    if (childrenQueue.Count != 0)
                    {
                        ushort pos = Convert.ToUInt16(childrenQueue.Dequeue());
                        // Unpacks the queue entry: for 258, 258>>8 = 1 and (byte)258 = 2, giving
                        // cell [1,2].
                        byte Row = (byte)(pos >> 8);
                        byte Col = (byte)(pos);
                        chessType = m_chessesData[Row, Col].ChessType;
                        // Neighbour at first index − 1. At Row 0 the byte subtraction wraps to
                        // 255, which the checkRow < c_chessesCol test rejects for any board
                        // narrower than 256.
                        byte checkRow = (byte)(Row - 1);
                        byte checkCol = Col;
                        ushort checkIndex = (ushort)((checkRow << 8) + checkCol);
                        // Neighbours marked invalid are never joined, which keeps cells rewritten
                        // by an earlier pass out of later groups.
                        if (Row < 255 && checkRow < c_chessesCol && m_chessesData[checkRow, checkCol].Valid)
                        {
                            // Rule 1: a neighbour of the same non-common type joins the ordinary
                            // group. The Contains check keeps a cell from being queued twice.
                            if (chessType == m_chessesData[checkRow, checkCol].ChessType && chessType != EChessType.CHESS_COMMON)
                            {
                                if (!needDestoryDiamonds.Contains(checkIndex))
                                {
                                    needDestoryDiamonds.Add(checkIndex);
                                    childrenQueue.Enqueue(checkIndex);
                                }
                            }
                            else if (m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_COMMON && chessType != EChessType.CHESS_COIN && chessType != EChessType.CHESS_GRAYSKULL && chessType != EChessType.CHESS_REDSKULL || chessType == EChessType.CHESS_COMMON && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_COIN && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_REDSKULL)
                            {
                                // Rule 2, the else-if above, where && binds tighter than ||: a
                                // common piece next to anything except a coin or either skull
                                // joins the common group, in either direction. A cell already in
                                // the group or waiting in the queue is skipped.
                                if (!needSDiamonds.Contains(checkIndex) && !childrenQueue.Contains(checkIndex))
                                {
                                    // Once the group holds more than its start cell, a new member
                                    // must match the group's first non-common type, or
                                    // CHESS_COMMON if every member so far is common, or pass
                                    // IsDestroyCommon for that type. While only the start cell is
                                    // present, the neighbour joins without this test.
                                    if (needSDiamonds.Count > 1)
                                    {
                                        EChessType tempChessType = EChessType.CHESS_NONE;
                                        foreach (ushort chessIndexValue in needSDiamonds)
                                        {
                                            byte ChessIndexRow = (byte)(chessIndexValue >> 8);
                                            byte ChessIndexCol = (byte)(chessIndexValue);

                                            if (m_chessesData[ChessIndexRow, ChessIndexCol].ChessType != EChessType.CHESS_COMMON)
                                            {
                                                tempChessType = m_chessesData[ChessIndexRow, ChessIndexCol].ChessType;
                                                break;
                                            }
                                        }
                                        // No non-common member was found, so the group counts as
                                        // common.
                                        if (tempChessType == EChessType.CHESS_NONE)
                                        {
                                            tempChessType = EChessType.CHESS_COMMON;
                                        }
                                        if (tempChessType == m_chessesData[checkRow, checkCol].ChessType || IsDestroyCommon(checkRow, checkCol, tempChessType))
                                        {
                                            needSDiamonds.Add(checkIndex);
                                            childrenQueue.Enqueue(checkIndex);
                                        }
                                    }
                                    else
                                    {
                                        needSDiamonds.Add(checkIndex);
                                        childrenQueue.Enqueue(checkIndex);
                                    }
                                }
                            }
                            else if (chessType == EChessType.CHESS_GRAYSKULL && m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_REDSKULL || chessType == EChessType.CHESS_REDSKULL && m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_GRAYSKULL)
                            {
                                // Rule 3: a gray skull next to a red skull, or the reverse, joins
                                // the ordinary group, so mixed skulls form one run.
                                if (!needDestoryDiamonds.Contains(checkIndex))
                                {
                                    needDestoryDiamonds.Add(checkIndex);
                                    childrenQueue.Enqueue(checkIndex);
                                }
                            }
                        }
                        // Neighbour at first index + 1; only the upper bound can be crossed here.
                        // The three rules repeat unchanged for each of the four directions.
                        checkRow = (byte)(Row + 1);
                        checkCol = Col;
                        checkIndex = (ushort)((checkRow << 8) + checkCol);
                        if (checkRow < c_chessesCol && m_chessesData[checkRow, checkCol].Valid)
                        {
                            if (chessType == m_chessesData[checkRow, checkCol].ChessType && chessType != EChessType.CHESS_COMMON)
                            {
                                if (!needDestoryDiamonds.Contains(checkIndex))
                                {
                                    needDestoryDiamonds.Add(checkIndex);
                                    childrenQueue.Enqueue(checkIndex);
                                }
                            }
                            else if (m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_COMMON && chessType != EChessType.CHESS_COIN && chessType != EChessType.CHESS_GRAYSKULL && chessType != EChessType.CHESS_REDSKULL || chessType == EChessType.CHESS_COMMON && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_COIN && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_REDSKULL)
                            {
                                if (!needSDiamonds.Contains(checkIndex) && !childrenQueue.Contains(checkIndex))
                                {
                                    if (needSDiamonds.Count > 1)
                                    {
                                        EChessType tempChessType = EChessType.CHESS_NONE;
                                        foreach (ushort chessIndexValue in needSDiamonds)
                                        {
                                            byte ChessIndexRow = (byte)(chessIndexValue >> 8);
                                            byte ChessIndexCol = (byte)(chessIndexValue);

                                            if (m_chessesData[ChessIndexRow, ChessIndexCol].ChessType != EChessType.CHESS_COMMON)
                                            {
                                                tempChessType = m_chessesData[ChessIndexRow, ChessIndexCol].ChessType;
                                                break;
                                            }
                                        }
                                        if (tempChessType == EChessType.CHESS_NONE)
                                        {
                                            tempChessType = EChessType.CHESS_COMMON;
                                        }
                                        if (tempChessType == m_chessesData[checkRow, checkCol].ChessType || IsDestroyCommon(checkRow, checkCol, tempChessType))
                                        {
                                            needSDiamonds.Add(checkIndex);
                                            childrenQueue.Enqueue(checkIndex);
                                        }
                                    }
                                    else
                                    {
                                        needSDiamonds.Add(checkIndex);
                                        childrenQueue.Enqueue(checkIndex);
                                    }
                                }
                            }
                            else if (chessType == EChessType.CHESS_GRAYSKULL && m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_REDSKULL || chessType == EChessType.CHESS_REDSKULL && m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_GRAYSKULL)
                            {
                                if (!needDestoryDiamonds.Contains(checkIndex))
                                {
                                    needDestoryDiamonds.Add(checkIndex);
                                    childrenQueue.Enqueue(checkIndex);
                                }
                            }
                        }


						// Neighbour at second index + 1, bounded by c_chessesRow.
						checkRow = Row;
						checkCol = (byte)(Col + 1);
						checkIndex = (ushort)((checkRow << 8) + checkCol);
						if (checkCol < c_chessesRow && m_chessesData[checkRow, checkCol].Valid)
						{
                            if (chessType == m_chessesData[checkRow, checkCol].ChessType && chessType != EChessType.CHESS_COMMON)
                            {
                                if (!needDestoryDiamonds.Contains(checkIndex))
                                {
                                    needDestoryDiamonds.Add(checkIndex);
                                    childrenQueue.Enqueue(checkIndex);
                                }
                            }
                            else if (m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_COMMON && chessType != EChessType.CHESS_COIN && chessType != EChessType.CHESS_GRAYSKULL && chessType != EChessType.CHESS_REDSKULL || chessType == EChessType.CHESS_COMMON && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_COIN && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_REDSKULL)
                            {
                                if (!needSDiamonds.Contains(checkIndex) && !childrenQueue.Contains(checkIndex))
                                {
                                    if (needSDiamonds.Count > 1)
                                    {
                                        EChessType tempChessType = EChessType.CHESS_NONE;
                                        foreach (ushort chessIndexValue in needSDiamonds)
                                        {
                                            byte ChessIndexRow = (byte)(chessIndexValue >> 8);
                                            byte ChessIndexCol = (byte)(chessIndexValue);

                                            if (m_chessesData[ChessIndexRow, ChessIndexCol].ChessType != EChessType.CHESS_COMMON)
                                            {
                                                tempChessType = m_chessesData[ChessIndexRow, ChessIndexCol].ChessType;
                                                break;
                                            }
                                        }
                                        if (tempChessType == EChessType.CHESS_NONE)
                                        {
                                            tempChessType = EChessType.CHESS_COMMON;
                                        }
                                        if (tempChessType == m_chessesData[checkRow, checkCol].ChessType || IsDestroyCommon(checkRow, checkCol, tempChessType))
                                        {
                                            needSDiamonds.Add(checkIndex);
                                            childrenQueue.Enqueue(checkIndex);
                                        }
                                    }
                                    else
                                    {
                                        needSDiamonds.Add(checkIndex);
                                        childrenQueue.Enqueue(checkIndex);
                                    }
                                }
                            }
                            else if (chessType == EChessType.CHESS_GRAYSKULL && m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_REDSKULL || chessType == EChessType.CHESS_REDSKULL && m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_GRAYSKULL)
                            {
                                if (!needDestoryDiamonds.Contains(checkIndex))
                                {
                                    needDestoryDiamonds.Add(checkIndex);
                                    childrenQueue.Enqueue(checkIndex);
                                }
                            }
                        }

						checkRow = Row;
						// Neighbour at second index − 1. At Col 0 the byte wraps to 255, and the
						// c_chessesRow test rejects it, as with Row above.
						checkCol = (byte)(Col - 1);
						checkIndex = (ushort)((checkRow << 8) + checkCol);
						if (Col < 255 && checkCol < c_chessesRow && m_chessesData[checkRow, checkCol].Valid)
						{
                            if (chessType == m_chessesData[checkRow, checkCol].ChessType && chessType != EChessType.CHESS_COMMON)
                            {
                                if (!needDestoryDiamonds.Contains(checkIndex))
                                {
                                    needDestoryDiamonds.Add(checkIndex);
                                    childrenQueue.Enqueue(checkIndex);
                                }
                            }
                            else if (m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_COMMON && chessType != EChessType.CHESS_COIN && chessType != EChessType.CHESS_GRAYSKULL && chessType != EChessType.CHESS_REDSKULL || chessType == EChessType.CHESS_COMMON && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_COIN && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[checkRow, checkCol].ChessType != EChessType.CHESS_REDSKULL)
                            {
                                if (!needSDiamonds.Contains(checkIndex) && !childrenQueue.Contains(checkIndex))
                                {
                                    if (needSDiamonds.Count > 1)
                                    {
                                        EChessType tempChessType = EChessType.CHESS_NONE;
                                        foreach (ushort chessIndexValue in needSDiamonds)
                                        {
                                            byte ChessIndexRow = (byte)(chessIndexValue >> 8);
                                            byte ChessIndexCol = (byte)(chessIndexValue);

                                            if (m_chessesData[ChessIndexRow, ChessIndexCol].ChessType != EChessType.CHESS_COMMON)
                                            {
                                                tempChessType = m_chessesData[ChessIndexRow, ChessIndexCol].ChessType;
                                                break;
                                            }
                                        }
                                        if (tempChessType == EChessType.CHESS_NONE)
                                        {
                                            tempChessType = EChessType.CHESS_COMMON;
                                        }
                                        if (tempChessType == m_chessesData[checkRow, checkCol].ChessType || IsDestroyCommon(checkRow, checkCol, tempChessType))
                                        {
                                            needSDiamonds.Add(checkIndex);
                                            childrenQueue.Enqueue(checkIndex);
                                        }
                                    }
                                    else
                                    {
                                        needSDiamonds.Add(checkIndex);
                                        childrenQueue.Enqueue(checkIndex);
                                    }
                                }
                            }
                            else if (chessType == EChessType.CHESS_GRAYSKULL && m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_REDSKULL || chessType == EChessType.CHESS_REDSKULL && m_chessesData[checkRow, checkCol].ChessType == EChessType.CHESS_GRAYSKULL)
                            {
                                if (!needDestoryDiamonds.Contains(checkIndex))
                                {
                                    needDestoryDiamonds.Add(checkIndex);
                                    childrenQueue.Enqueue(checkIndex);
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }

                    // Both group sizes are tested after every dequeued cell, so a group is acted
                    // on as soon as it reaches three members, before its search finishes.
                    if (needSDiamonds.Count > 2)
                    {
						ushort chessIndexSSS = 0;
                        byte chessRow = 0;
                        byte chessCol = 0;
                        // Each common member of the group is rewritten with the next enum value,
                        // starting at 1: the first becomes (EChessType)1, the second
                        // (EChessType)2, and so on. Each is also marked invalid so later scans do
                        // not join it as a neighbour.
                        byte newChessTypeid = 1;
                        for (byte i2 = 0; i2 < needSDiamonds.Count; i2++)// 生成逻辑图S的棋子附值为红骷髅
                        {
                            chessIndexSSS = Convert.ToUInt16(needSDiamonds[i2]);
                            chessRow = (byte)(chessIndexSSS >> 8);
                            chessCol = (byte)(chessIndexSSS);

							if (m_chessesData[chessRow, chessCol].ChessType == EChessType.CHESS_COMMON)
							{
								m_chessesData[chessRow, chessCol].Valid = false;//如果碰到这些 S形状组合出来的普通棋子，将其设置为无效
								ResetOneChess(chessRow, chessCol, m_diamonds[chessRow, chessCol], (EChessType)newChessTypeid, ESpecialChess.NONE);
								newChessTypeid++;
							}
                        }
                        // After any rewrite, the lists are cleared and the whole scan restarts
                        // from the first cell by recursion, until a full scan changes nothing.
                        // Each rewrite adds one call level.
                        childrenQueue.Clear();
                        needDestoryDiamonds.Clear();
                        needSDiamonds.Clear();
                        InitCheckAllChess();
                        return;
                    }

                    if (needDestoryDiamonds.Count > 2)
                    {
                        // The second cell added is the one changed. For a run [0,2],[1,2],[2,2]
                        // scanned from [0,2], the first dequeue adds [1,2] and the second adds
                        // [2,2], so entry 1 is [1,2], the middle piece.
                        ushort centerIndex = Convert.ToUInt16(needDestoryDiamonds[1]);
                        byte chessRow = (byte)(centerIndex >> 8);
                        byte chessCol = (byte)(centerIndex);

                        // 生成正规棋子
                        EChessType newChessType = EChessType.CHESS_NONE;
                        // At board edges, the neighbour types stay CHESS_NONE. Indices 0 to 6 are
                        // treated as in range here, the same bound used in
                        // DestoryChessGameObjectByPos.
                        EChessType chessTypeLeft = EChessType.CHESS_NONE;
                        EChessType chessTypeRight = EChessType.CHESS_NONE;
                        EChessType chessTypeUp = EChessType.CHESS_NONE;
                        EChessType chessTypeDown = EChessType.CHESS_NONE;

                        if (chessRow > 0)
                        {
                            chessTypeLeft = m_chessesData[chessRow - 1, chessCol].ChessType;
                        }
                        if (chessRow >= 0 && chessRow < 6)
                        {
                            chessTypeRight = m_chessesData[chessRow + 1, chessCol].ChessType;
                        }
                        if (chessCol > 0)
                        {
                            chessTypeUp = m_chessesData[chessRow, chessCol - 1].ChessType;
                        }
                        if (chessCol >= 0 && chessCol < 6)
                        {
                            chessTypeDown = m_chessesData[chessRow, chessCol + 1].ChessType;
                        }
                        // Tries enum values 1 through 10 in order and takes the first that equals
                        // none of the four neighbours. Values 7 and 8 are also skipped next to any
                        // skull, and values outside 5–8 are skipped next to any common piece. With
                        // neighbours of values 1, 2, 3 and 4, value 5 is chosen.
                        for (int i2 = 1; i2 < 11; i2++)
                        {
                            if ((int)chessTypeLeft != i2 && (int)chessTypeRight != i2 && (int)chessTypeUp != i2 && (int)chessTypeDown != i2)
                            {
                                if (i2 == 8 || i2 == 7)
                                {
                                    if (chessTypeLeft == EChessType.CHESS_GRAYSKULL || chessTypeLeft == EChessType.CHESS_REDSKULL || chessTypeRight == EChessType.CHESS_GRAYSKULL || chessTypeRight == EChessType.CHESS_REDSKULL || chessTypeUp == EChessType.CHESS_GRAYSKULL || chessTypeUp == EChessType.CHESS_REDSKULL || chessTypeDown == EChessType.CHESS_GRAYSKULL || chessTypeDown == EChessType.CHESS_REDSKULL)
                                    {
                                        Debug.Log("Appear Skull");
										continue;
									}
								}
								if (i2 != 6 && i2 != 5 && i2 != 8 && i2 != 7)
                                {
                                    if (chessTypeLeft == EChessType.CHESS_COMMON || chessTypeRight == EChessType.CHESS_COMMON || chessTypeDown == EChessType.CHESS_COMMON || chessTypeUp == EChessType.CHESS_COMMON)
									{
										Debug.Log("Appear Common");
										continue;
                                    }
                                }
                                newChessType = (EChessType)i2;
                                break;
                            }
                        }
                        // Any value picked from 1–10 is nonzero, so this branch runs whenever the
                        // loop found a candidate. The centre is then marked invalid and rewritten.
                        if (newChessType != 0)
                        {
                            m_chessesData[chessRow, chessCol].Valid = false;            // 设置为无效 记录哪些棋子组合出来计分
                            ResetOneChess(chessRow, chessCol, m_diamonds[chessRow, chessCol], newChessType, ESpecialChess.NONE);
                        }
                        else
                        {
                            Debug.Log("Sure newChessType............Error!!!");
                        }
                        // Restarts the full scan, as after the common-group rewrite.
                        childrenQueue.Clear();
                        needDestoryDiamonds.Clear();
                        needSDiamonds.Clear();
                        InitCheckAllChess();
                        return;
                    }
                }
                // No group reached three members from this start cell, so the lists are reset for
                // the next one.
                needDestoryDiamonds.Clear();
                needSDiamonds.Clear();
            }
        }
    }
	#endregion
}
