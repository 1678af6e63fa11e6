/*
 * Swaps board pieces and tracks which cells are locked while pieces move. Each cell is keyed by a
 * ushort with x in the high byte and y in the low byte. Each piece GameObject is named with that
 * number in decimal, so the swap coroutines parse names to find cells and rename the objects after
 * swapping. A swap locks both cells, tweens the objects, exchanges the cell data in m_chessesData
 * and m_diamonds, and lets iTween call MoveOver on arrival to unlock each destination.
 * SteadyChessPlate gates input on m_destroyingTime, which the swaps extend, and WhileCheckBomb
 * repeats the explode passes until no pass reports a bomb.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;

public partial class ChessPlate : MonoBehaviour {
	/// <summary>
	/// Only a CHESS_COMMON comparison can match: it returns true when the cell at x_,y_ holds
	/// yellow, green, blue, red or common, and false for any other cell type or any other
	/// compareXY_. For example, a purple, coin or skull cell never matches.
	/// </summary>
	public static bool CanDestroyCommon(byte x_,byte y_, EChessType compareXY_, ChessData[,] chessData)
	{
		if( compareXY_ == EChessType.CHESS_COMMON)
		{
			if (chessData[x_,y_].ChessType == EChessType.CHESS_YELLOW ||
				chessData[x_,y_].ChessType == EChessType.CHESS_GREEN||
				chessData[x_,y_].ChessType == EChessType.CHESS_BLUE||
				chessData[x_,y_].ChessType == EChessType.CHESS_RED||
				chessData[x_,y_].ChessType == EChessType.CHESS_COMMON)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Locks, for each x from 0 to 6, every cell from the lowest listed y in that x up to y 6. Keys
	/// whose x or y falls outside 0..6 are ignored. Example: the list {0x203, 0x205, 0x401} locks
	/// 0x203 through 0x206 and 0x401 through 0x406.
	/// </summary>
	void SetLockChess(List<ushort> chessList_)
	{
		// Each of these holds the smallest listed key for one x. 0xffff means none was found, and
		// the matching loop below then runs zero times because 0xffff is above its end bound.
		ushort row1 = 0xffff,row2 = 0xffff,row3 = 0xffff;  
		ushort row4 = 0xffff,row5 = 0xffff,row6 = 0xffff,row7 = 0xffff;  
		foreach (ushort obj in chessList_)
		{
			if (obj >= 0x00 && obj <= 0x06)
			{
				if (row1>obj)
					row1 = obj;
			}
			else if (obj >= 0x100 && obj <= 0x106)
			{
				if (row2 > obj)
					row2 = obj;
			}
			else if (obj >= 0x200 && obj <= 0x206)
			{
				if (row3 > obj)
					row3 = obj;
			}
			else if (obj >= 0x300 && obj <= 0x306)
			{
				if (row4 > obj)
					row4 = obj;
			}
			else if (obj >= 0x400 && obj <= 0x406)
			{
				if (row5 > obj)
					row5 = obj;
			}
			else if (obj >= 0x500 && obj <= 0x506)
			{
				if (row6 > obj)
					row6 = obj;
			}
			else if (obj >= 0x600 && obj <= 0x606)
			{
				if (row7 > obj)
					row7 = obj;
			}
		}
		// The Contains checks keep m_lockChessName free of duplicates, so a single MoveOver call
		// is enough to unlock a cell.
		for (ushort index=row1;index<=0x06;index++)
		{
			if (!m_lockChessName.Contains(index))
				m_lockChessName.Add(index);
		}
		for (ushort index=row2;index<=0x106;index++)
		{
			if (!m_lockChessName.Contains(index))
				m_lockChessName.Add(index);
		}
		for (ushort index=row3;index<=0x206;index++)
		{
			if (!m_lockChessName.Contains(index))
				m_lockChessName.Add(index);
		}
		for (ushort index=row4;index<=0x306;index++)
		{
			if (!m_lockChessName.Contains(index))
				m_lockChessName.Add(index);
		}
		for (ushort index=row5;index<=0x406;index++)
		{
			if (!m_lockChessName.Contains(index))
				m_lockChessName.Add(index);
		}
		for (ushort index=row6;index<=0x506;index++)
		{
			if (!m_lockChessName.Contains(index))
				m_lockChessName.Add(index);
		}
		for (ushort index=row7;index<=0x606;index++)
		{
			if (!m_lockChessName.Contains(index))
				m_lockChessName.Add(index);
		}
	}
	void SetLockSwitchChess(ushort chessName_)
	{
		if (!m_lockChessName.Contains(chessName_))
			m_lockChessName.Add(chessName_);
	}
	/// <summary>
	/// Unlocks one cell by removing its key from m_lockChessName. It is also the oncomplete
	/// callback that iTween invokes by name with the destination key, so renaming it or changing
	/// its parameter type stops swaps from unlocking. The break right after Remove is required,
	/// because continuing a foreach over a modified List throws.
	/// </summary>
	void MoveOver(ushort chess_)
	{
		foreach (ushort cheList in m_lockChessName)
		{
			if (cheList == chess_)
			{
				m_lockChessName.Remove(cheList);
				break;
			}
		}
	}

	/// <summary>
	/// Decides which locks in column x to release around a flag cell, based on whether its y-1 and
	/// y+1 neighbours are Valid. Example: key 0x300 (x 3, y 0) with cell 3,1 valid unlocks 0x300 up
	/// to y c_chessesRow-1. With 3,1 invalid, it unlocks only 0x300.
	/// </summary>
	void CheckFlagLock(ushort flagChess_)
	{
		// Split the key: the high byte is x and the low byte is y.
		byte x = (byte)(flagChess_ >> 8);
		byte y = (byte)(flagChess_);
		if (y == 0)
		{
			if (m_chessesData[x,y+1].Valid)
			{
				for (;y < c_chessesRow;y++)
				{
					MoveOver((ushort)((x << 8) + y));
				}
			}
			else if (!m_chessesData[x,y+1].Valid)
			{
				MoveOver(flagChess_);
			}
		}
		else if (y == 6)
		{
			// At y 6 only the lower neighbour is checked, and only this cell is unlocked, and only
			// when that neighbour is valid.
			if (m_chessesData[x, y - 1].Valid)
			{
				MoveOver(flagChess_);
			}
		}
		else 
		{
			// If both neighbours are valid, this cell and every later y in the column are
			// released. If the lower neighbour is valid and the upper one is invalid, only this
			// cell is released. If the lower neighbour is invalid, nothing is released.
			if (m_chessesData[x,y-1].Valid && m_chessesData[x,y+1].Valid)
			{
				for (;y < c_chessesRow;y++)
				{
					MoveOver((ushort)((x << 8) + y));
				}
			}
			else if (m_chessesData[x,y-1].Valid && !m_chessesData[x,y+1].Valid)
			{
				MoveOver(flagChess_);
			}
		}
	}
	/// <summary>
	/// Reports whether enough time has passed since m_clickIntervalTime for the board to accept
	/// input. Each swap adds its duration to m_destroyingTime, so back-to-back swaps push the ready
	/// time further out. Once ready, the delay drops back to a single m_switchChessTime. Example:
	/// one 0.3 s swap on top of a 0.3 value makes the wait 0.6 s.
	/// </summary>
	public bool SteadyChessPlate()
	{
		if (Time.time - m_clickIntervalTime < m_destroyingTime )
			return false;
		m_destroyingTime = m_switchChessTime;
		return true;
	}

	/// <summary>
	/// Handles a click swap. Clicking the same piece sets m_bSameSwitch and stops. An orthogonal
	/// neighbour is swapped. Any other piece becomes the new selection, with m_bRemoteSwitch set
	/// instead.
	/// </summary>
	IEnumerator SwitchAB(GameObject objA_, GameObject objB_)
	{
		string strA = objA_.name;
		string strB = objB_.name;
		// Names are decimal keys: for example, "515" is 0x203, which gives x 2 and y 3.
		ushort uCoordA = ushort.Parse(objA_.name);
		byte clickXA = (byte)(uCoordA >> 8);
		byte clickYA = (byte)(uCoordA);
		ushort uCoordB = ushort.Parse(objB_.name);
		byte clickXB = (byte)(uCoordB >> 8);
		byte clickYB = (byte)(uCoordB);
		// The highlight is closed before any branch runs; the remote branch re-applies it to
		// objB_.
		CloseSelectedChessEffect();
		if (objA_ == objB_)//点击同一个
		{
			m_bSameSwitch = true;
			yield break;
		}
		if (uCoordA == uCoordB) // 相同
		{
			m_bSameSwitch = true;
			Debug.Log ("SwitchAB...Same");
			yield break;
		}
		// Adjacency test. && binds tighter than ||, so this means one step in x with equal y, or
		// one step in y with equal x. Diagonal or farther pieces fall to the else branch. The byte
		// differences are computed as int, so they can be negative before Abs.
		if (Mathf.Abs(clickYA - clickYB) == 0 && Mathf.Abs(clickXA - clickXB) == 1 || 
			Mathf.Abs(clickYA - clickYB) == 1 && Mathf.Abs(clickXA - clickXB) == 0)
		{
			// Locking both cells before the tween keeps them in m_lockChessName until each
			// MoveOver callback arrives for its destination.
			SetLockSwitchChess(ushort.Parse(objA_.name));
			SetLockSwitchChess(ushort.Parse(objB_.name));
			m_bSameSwitch = false;
			m_bRemoteSwitch = false;
			// Raises A's sprite so it draws over B while the two pass each other; it drops back to
			// 0 after 0.2 s.
			objA_.transform.FindChild("spr_image").GetComponent<UISprite>().depth = 1;
			//绝对交换
			EChessType chessTypeA = m_chessesData[clickXA,clickYA].ChessType;
			EChessType chessTypeB = m_chessesData[clickXB,clickYB].ChessType;
			ESpecialChess specialChessA = m_chessesData[clickXA,clickYA].SpecialChess;
			ESpecialChess specialChessB = m_chessesData[clickXB,clickYB].SpecialChess;
			bool chessValidA = m_chessesData[clickXA,clickYA].Valid;
			bool chessValidB = m_chessesData[clickXB,clickYB].Valid;
			bool chessDragingA = m_chessesData[clickXA,clickYA].Draging;
			bool chessDragingB = m_chessesData[clickXB,clickYB].Draging;
			byte chessFrozenA = m_chessesData[clickXA,clickYA].Frozen;
			byte chessFrozenB = m_chessesData[clickXB,clickYB].Frozen;
			m_chessesData[clickXA,clickYA].Switching = true;
			m_chessesData[clickXB,clickYB].Switching = true;
			ushort chessSkillIdA = m_chessesData[clickXA,clickYA].SkillId;
			ushort chessSkillIdB = m_chessesData[clickXB,clickYB].SkillId;
			// Extends the input wait that SteadyChessPlate checks by one swap duration.
			m_destroyingTime += m_switchChessTime;
			// Each tween ends by calling MoveOver with its destination key. A lands on B's cell,
			// so A's tween passes B's key.
			iTween.MoveTo(objA_,iTween.Hash("position",m_diamondPos[clickXB,clickYB],
										"time",m_switchChessTime,
										"easetype",ESwitchChessType,"oncomplete","MoveOver","oncompletetarget", gameObject, "oncompleteparams",(ushort)((clickXB << 8) + (clickYB))));
			iTween.MoveTo(objB_,iTween.Hash("position",m_diamondPos[clickXA,clickYA],
										"time",m_switchChessTime,
										"easetype",ESwitchChessType,"oncomplete","MoveOver",
			              				  "oncompletetarget", gameObject, "oncompleteparams",(ushort)((clickXA << 8) + (clickYA))));
			// The data swap happens immediately while the tweens are still running, so board logic
			// sees the new layout at once.
			m_chessesData[clickXB,clickYB].ChessType = chessTypeA;
			m_chessesData[clickXA,clickYA].ChessType = chessTypeB;
			m_chessesData[clickXB,clickYB].SpecialChess = specialChessA;
			m_chessesData[clickXA,clickYA].SpecialChess = specialChessB;
			m_chessesData[clickXB,clickYB].Valid = chessValidA;
			m_chessesData[clickXA,clickYA].Valid = chessValidB;
			m_chessesData[clickXB,clickYB].Draging = chessDragingA;
			m_chessesData[clickXA,clickYA].Draging = chessDragingB;
			m_chessesData[clickXB,clickYB].Frozen = chessFrozenA;
			m_chessesData[clickXA,clickYA].Frozen = chessFrozenB;
			m_chessesData[clickXB,clickYB].SkillId = chessSkillIdA;
			m_chessesData[clickXA,clickYA].SkillId = chessSkillIdB;
			// Swapping the object grid and the names keeps each object's name equal to the key of
			// the cell it now occupies, which later name parses depend on.
			m_diamonds[clickXB,clickYB] = objA_;
			m_diamonds[clickXA,clickYA] = objB_;
			objB_.name = strA;
			objA_.name = strB;
			yield return new WaitForSeconds(0.2f);
			// The object may have been destroyed during the wait, so it is checked before its
			// sprite depth is reset.
			if (null != objA_)
				objA_.transform.FindChild("spr_image").GetComponent<UISprite>().depth = 0;
		}
		else
		{
			// A piece that is not a neighbour becomes the new selected piece; nothing is locked or
			// moved.
			m_bRemoteSwitch = true;
			SelectedChessEffect(objB_);
			m_lastClickChess = objB_;
			yield break;
		}
		// Together with the earlier 0.2 s wait, Switching stays set for m_switchChessTime minus
		// m_offsetTime in total. For example, 0.3 minus 0.05 gives 0.25 s.
		yield return new WaitForSeconds(m_switchChessTime - m_offsetTime - 0.2f);
		m_chessesData[clickXA,clickYA].Switching = false;
		m_chessesData[clickXB,clickYB].Switching = false;
	}
	/// <summary>
	/// Drag version of the swap. It swaps any two distinct pieces without the adjacency test and
	/// without touching m_bRemoteSwitch. It closes the selection effect 0.1 s into the move rather
	/// than at the start. The timing of the depth reset and of clearing Switching matches SwitchAB.
	/// </summary>
	IEnumerator DragSwitchAB(GameObject objA_, GameObject objB_)
	{
		// Both objects are dereferenced for their names right below, so a missing one ends the
		// coroutine first.
		if (objA_ == null || objB_ == null)
		{
			Debug.Log ("!!!!!!DragSwitchAB objA_ || objB_ is null.");
			yield break;
		}
		string strA = objA_.name;
		string strB = objB_.name;
		ushort uCoordA = ushort.Parse(objA_.name);
		byte clickXA = (byte)(uCoordA >> 8);
		byte clickYA = (byte)(uCoordA);
		ushort uCoordB = ushort.Parse(objB_.name);
		byte clickXB = (byte)(uCoordB >> 8);
		byte clickYB = (byte)(uCoordB);
		if (objA_ == objB_)//点击同一个
		{
			Debug.Log ("DragSwitchAB...SameChess");
			m_bSameSwitch = true;
			yield break;
		}
		if (uCoordA == uCoordB)
		{
			Debug.Log ("DragSwitchAB...uCoordA");
			m_bSameSwitch = true;
			yield break;
		}
		SetLockSwitchChess(ushort.Parse(objA_.name));
		SetLockSwitchChess(ushort.Parse(objB_.name));
		m_bSameSwitch = false;
		objA_.transform.FindChild("spr_image").GetComponent<UISprite>().depth = 1;
		//绝对交换
		EChessType chessTypeA = m_chessesData[clickXA,clickYA].ChessType;
		EChessType chessTypeB = m_chessesData[clickXB,clickYB].ChessType;
		ESpecialChess specialChessA = m_chessesData[clickXA,clickYA].SpecialChess;
		ESpecialChess specialChessB = m_chessesData[clickXB,clickYB].SpecialChess;
		bool chessValidA = m_chessesData[clickXA,clickYA].Valid;
		bool chessValidB = m_chessesData[clickXB,clickYB].Valid;
		bool chessDragingA = m_chessesData[clickXA,clickYA].Draging;
		bool chessDragingB = m_chessesData[clickXB,clickYB].Draging;
		byte chessFrozenA = m_chessesData[clickXA,clickYA].Frozen;
		byte chessFrozenB = m_chessesData[clickXB,clickYB].Frozen;
		m_chessesData[clickXA,clickYA].Switching = true;
		m_chessesData[clickXB,clickYB].Switching = true;
		ushort chessSkillIdA = m_chessesData[clickXA,clickYA].SkillId;
		ushort chessSkillIdB = m_chessesData[clickXB,clickYB].SkillId;
		m_destroyingTime += m_switchChessTime;
		iTween.MoveTo(objA_,iTween.Hash("position",m_diamondPos[clickXB,clickYB],
		                                "time",m_switchChessTime,
		                                "easetype",ESwitchChessType,"oncomplete","MoveOver","oncompletetarget", gameObject, "oncompleteparams",(ushort)((clickXB << 8) + (clickYB))));
		iTween.MoveTo(objB_,iTween.Hash("position",m_diamondPos[clickXA,clickYA],
		                                "time",m_switchChessTime,
		                                "easetype",ESwitchChessType,"oncomplete","MoveOver",
		              					"oncompletetarget", gameObject, "oncompleteparams",(ushort)((clickXA << 8) + (clickYA))));
		m_chessesData[clickXB,clickYB].ChessType = chessTypeA;
		m_chessesData[clickXA,clickYA].ChessType = chessTypeB;
		m_chessesData[clickXB,clickYB].SpecialChess = specialChessA;
		m_chessesData[clickXA,clickYA].SpecialChess = specialChessB;
		m_chessesData[clickXB,clickYB].Valid = chessValidA;
		m_chessesData[clickXA,clickYA].Valid = chessValidB;
		m_chessesData[clickXB,clickYB].Draging = chessDragingA;
		m_chessesData[clickXA,clickYA].Draging = chessDragingB;
		m_chessesData[clickXB,clickYB].Frozen = chessFrozenA;
		m_chessesData[clickXA,clickYA].Frozen = chessFrozenB;
		m_chessesData[clickXB,clickYB].SkillId = chessSkillIdA;
		m_chessesData[clickXA,clickYA].SkillId = chessSkillIdB;
		m_diamonds[clickXB,clickYB] = objA_;
		m_diamonds[clickXA,clickYA] = objB_;
		objB_.name = strA;
		objA_.name = strB;
		yield return new WaitForSeconds(0.1f);
		CloseSelectedChessEffect();
		yield return new WaitForSeconds(0.1f);
		if (null != objA_)
			objA_.transform.FindChild("spr_image").GetComponent<UISprite>().depth = 0;
		
		yield return new WaitForSeconds(m_switchChessTime - m_offsetTime - 0.2f);
		m_chessesData[clickXA,clickYA].Switching = false;
		m_chessesData[clickXB,clickYB].Switching = false;
	}
	/// <summary>
	/// Swaps two pieces back while playing m_errorAC, using m_switchChessTime1 as both the tween
	/// time and the added input delay. If either cell is no longer Valid, nothing moves and no
	/// sound plays. Unlike the other two swaps, it sets no Switching flags and does no same-piece
	/// check.
	/// </summary>
	IEnumerator AutoSwitchBA(GameObject objA_, GameObject objB_)
	{
		string strA = objA_.name;
		string strB = objB_.name;
		ushort uCoordA = ushort.Parse(objA_.name);
		byte clickXA = (byte)(uCoordA >> 8);
		byte clickYA = (byte)(uCoordA);
		ushort uCoordB = ushort.Parse(objB_.name);
		byte clickXB = (byte)(uCoordB >> 8);
		byte clickYB = (byte)(uCoordB);
		if ( !m_chessesData[clickXA,clickYA].Valid || 
			!m_chessesData[clickXB, clickYB].Valid)
		{
			yield break;
		}
		NGUITools.PlaySound(m_errorAC);

		SetLockSwitchChess(ushort.Parse(objA_.name));
		SetLockSwitchChess(ushort.Parse(objB_.name));
		//绝对交换
		EChessType chessTypeA = m_chessesData[clickXA,clickYA].ChessType;
		EChessType chessTypeB = m_chessesData[clickXB,clickYB].ChessType;
		ESpecialChess specialChessA = m_chessesData[clickXA,clickYA].SpecialChess;
		ESpecialChess specialChessB = m_chessesData[clickXB,clickYB].SpecialChess;
		bool chessValidA = m_chessesData[clickXA,clickYA].Valid;
		bool chessValidB = m_chessesData[clickXB,clickYB].Valid;
		bool chessDragingA = m_chessesData[clickXA,clickYA].Draging;
		bool chessDragingB = m_chessesData[clickXB,clickYB].Draging;
		byte chessFrozenA = m_chessesData[clickXA,clickYA].Frozen;
		byte chessFrozenB = m_chessesData[clickXB,clickYB].Frozen;
		ushort chessSkillIdA = m_chessesData[clickXA,clickYA].SkillId;
		ushort chessSkillIdB = m_chessesData[clickXB,clickYB].SkillId;
		m_destroyingTime += m_switchChessTime1;
		iTween.MoveTo(objA_,iTween.Hash("position",m_diamondPos[clickXB,clickYB],
		                                "time",m_switchChessTime1,
		                                "easetype",ESwitchChessType,"oncomplete","MoveOver","oncompletetarget", gameObject, "oncompleteparams",(ushort)((clickXB << 8) + (clickYB))));
		iTween.MoveTo(objB_,iTween.Hash("position",m_diamondPos[clickXA,clickYA],
		                                "time",m_switchChessTime1,
		                                "easetype",ESwitchChessType,"oncomplete","MoveOver",
		              					"oncompletetarget", gameObject, "oncompleteparams",(ushort)((clickXA << 8) + (clickYA))));
		m_chessesData[clickXB,clickYB].ChessType = chessTypeA;
		m_chessesData[clickXA,clickYA].ChessType = chessTypeB;
		m_chessesData[clickXB,clickYB].SpecialChess = specialChessA;
		m_chessesData[clickXA,clickYA].SpecialChess = specialChessB;
		m_chessesData[clickXB,clickYB].Valid = chessValidA;
		m_chessesData[clickXA,clickYA].Valid = chessValidB;
		m_chessesData[clickXB,clickYB].Draging = chessDragingA;
		m_chessesData[clickXA,clickYA].Draging = chessDragingB;
		m_chessesData[clickXB,clickYB].Frozen = chessFrozenA;
		m_chessesData[clickXA,clickYA].Frozen = chessFrozenB;
		m_chessesData[clickXB,clickYB].SkillId = chessSkillIdA;
		m_chessesData[clickXA,clickYA].SkillId = chessSkillIdB;
		m_diamonds[clickXB,clickYB] = objA_;
		m_diamonds[clickXA,clickYA] = objB_;
		objB_.name = strA;
		objA_.name = strB;
		CloseSelectedChessEffect();
		// The tiny wait only ends the coroutine a frame later; the tweens and their MoveOver
		// unlocks carry on by themselves.
		yield return new WaitForSeconds(0.00005f);

	}

	/// <summary>
	/// Sets the spr_image child's sprite name from the cell type. A type without a case here leaves
	/// the current sprite unchanged.
	/// </summary>
	void SetChessSprite (GameObject objGame_, EChessType chessType_)
	{
		switch (chessType_)
		{
		case EChessType.CHESS_YELLOW:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "yellowChess";
			break;
		}
		case EChessType.CHESS_GREEN:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "greenChess";
			break;
		}
		case EChessType.CHESS_BLUE:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "blueChess";
			break;
		}
		case EChessType.CHESS_RED:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "redChess";
			break;
		}
		case EChessType.CHESS_PURPLE:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "purpleChess";
			break;
		}
		case EChessType.CHESS_COIN:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "coinChess";
			break;
		}
		case EChessType.CHESS_GRAYSKULL:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "graySkullChess";
			break;
		}
		case EChessType.CHESS_REDSKULL:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "redSkullChess";
			break;
		}
		case EChessType.CHESS_COMMON:
		{
			objGame_.transform.FindChild("spr_image").GetComponent<UISprite>().spriteName = "commonChess";
			break;
		}
		default:
			break;
		}
	}
	/// <summary>
	/// Expands m_selectedAll_ by running each explode pass in a fixed order. Each pass gets a fresh
	/// copy of the live list, taken after the previous pass, so pieces added earlier are seen
	/// later. Each pass is called repeatedly until it returns false. Only the passes that take
	/// bBomb can restart the whole sequence, and the outer loop ends on a round where none of them
	/// sets it.
	/// </summary>
	void  WhileCheckBomb(ref List<ushort> m_selectedAll_)
	{
		bool bBomb = false;
		while (true)
		{
			// Reset every round, so the loop continues only when this round triggered a bomb.
			bBomb = false;
			// A new copy is built before every pass instead of reusing one, so each pass starts
			// from the list as the previous passes left it.
			List<ushort> chessBombList = new List<ushort>();
			foreach (ushort lis in m_selectedAll_)
			{
				chessBombList.Add(lis);
			}
			while (true)
			{
				//检查3消爆炸
				if(!ThreeExplodeThree(ref chessBombList,ref m_selectedAll_))
					break;
			}
			List<ushort> chessBombList0 = new List<ushort>();
			foreach (ushort lis in m_selectedAll_)
			{
				chessBombList0.Add(lis);
			}
			while (true)
			{
				//检查十字炸弹爆炸
				if(!CrossBombExplode(ref chessBombList0,ref m_selectedAll_))
					break;
			}
			List<ushort> chessBombList1 = new List<ushort>();
			foreach (ushort lis1 in m_selectedAll_)
			{
				chessBombList1.Add(lis1);
			}
			while (true)
			{
				//检查一列炸弹爆炸
				if(!Col1BombExplode(ref chessBombList1,ref m_selectedAll_))
					break;			
			}
			
			List<ushort> chessBombList2 = new List<ushort>();
			foreach (ushort lis2 in m_selectedAll_)
			{
				chessBombList2.Add(lis2);
			}
			while (true)
			{
				//检查两四列炸弹爆炸
				if(!Col24BombExplode(ref chessBombList2,ref m_selectedAll_))
					break;			
			}
			
			List<ushort> chessBombList3 = new List<ushort>();
			foreach (ushort lis3 in m_selectedAll_)
			{
				chessBombList3.Add(lis3);
			}
			while (true)
			{
				//检查一行炸弹爆炸
				if(!Row1BombExplode(ref chessBombList3,ref m_selectedAll_))
					break;
			}
			
			List<ushort> chessBombList4 = new List<ushort>();
			foreach (ushort lis4 in m_selectedAll_)
			{
				chessBombList4.Add(lis4);
			}
			while (true)
			{
				//检查两四行炸弹爆炸
				if(!Row24BombExplode(ref chessBombList4,ref m_selectedAll_))
					break;
				
			}
			List<ushort> chessBombList5 = new List<ushort>();
			foreach (ushort lis5 in m_selectedAll_)
			{
				chessBombList5.Add(lis5);
			}
			while (true)
			{
				//检查特殊炸弹爆炸
				if(!SpecialBombExplode(ref chessBombList5,ref m_selectedAll_, ref bBomb))
					break;
			}
			
			List<ushort> chessBombList6 = new List<ushort>();
			foreach (ushort lis6 in m_selectedAll_)
			{
				chessBombList6.Add(lis6);
			}
			while (true)
			{
				//检查类型炸弹爆炸
				if(!TypeBombExplode(ref chessBombList6,ref m_selectedAll_, ref bBomb, ESpecialChess.TYPEBOMB))
					break;
			}
			List<ushort> chessBombList7 = new List<ushort>();
			foreach (ushort lis7 in m_selectedAll_)
			{
				chessBombList7.Add(lis7);
			}
			while (true)
			{
				//检查8格炸弹爆炸
				if(!Random8BombExplode(ref chessBombList7,ref m_selectedAll_, ref bBomb))
					break;
			}
			List<ushort> chessBombList8 = new List<ushort>();
			foreach (ushort lis8 in m_selectedAll_)
			{
				chessBombList8.Add(lis8);
			}
			while (true)
			{
				//检查6格消除炸弹爆炸
				if (!Random6DestroyBombExplode(ref chessBombList8, ref m_selectedAll_, ref bBomb))
					break;
			}
			List<ushort> chessBombList9 = new List<ushort>();
			foreach (ushort lis9 in m_selectedAll_)
			{
				chessBombList9.Add(lis9);
			}
			while (true)
			{
				//检查列消除炸弹爆炸
				if (!DestroyColBombExplode(ref chessBombList9, ref m_selectedAll_, ref bBomb))
					break;
			}
			List<ushort> chessBombList10 = new List<ushort>();
			foreach (ushort lis10 in m_selectedAll_)
			{
				chessBombList10.Add(lis10);
			}
			while (true)
			{
				//检查行消除炸弹爆炸
				if (!DestroyRowBombExplode(ref chessBombList10, ref m_selectedAll_, ref bBomb))
					break;
			}
			List<ushort> chessBombList11 = new List<ushort>();
			foreach (ushort lis11 in m_selectedAll_)
			{
				chessBombList11.Add(lis11);
			}
			while (true)
			{
				//变色
				if (!ChangeTypeChessEffect(ref chessBombList11, ref m_selectedAll_, ref bBomb))
					break;
			}
			
			if (bBomb == false)
				break;
		}
	}

	/// <summary>
	/// Removes duplicates in place, keeping the first occurrence of each value in its original
	/// order. Example: {3, 5, 3, 7, 5} becomes {3, 5, 7}. The static m_CleanBuff is cleared first
	/// so values from an earlier call do not leak in. Contains makes the work grow with the square
	/// of the list length.
	/// </summary>
	public static void deleteSameItem(ref List<ushort> items)
	{
		m_CleanBuff.Clear ();
		items.ForEach (i => {
			m_CleanBuff.Add(i);
		} );
		items.Clear ();
		foreach (ushort i in m_CleanBuff)
		{
			if (!items.Contains (i))
				items.Add (i);
		}
	}
}
