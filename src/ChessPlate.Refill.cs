/*
 * Removes and refills pieces on the chess plate. DestroyChessEffect fades out one piece and spawns
 * an explosion prefab chosen by the cell's DestroyEffect. A frozen piece takes a separate
 * ice-break path that keeps it on the board. ReliveDestroyChess scans each column from row 0 and
 * pulls the nearest valid piece from a higher row into every invalid cell, or creates a new piece,
 * animating each move with iTween so MoveOver is called back. The Relive*Chess methods build a
 * special piece at one cell, attach its marker prefab, call CheckFlagLock and then run the same
 * refill. State is shared through the grids m_chessesData, m_diamonds, m_diamondPos and
 * m_diamondLocalPos, all indexed [column, row], and a piece's GameObject is named with its cell
 * tag (column << 8) + row.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class ChessPlate : MonoBehaviour
{
    /// <summary>
    /// Removes piece obj_ at cell (x_, y_). It must run while m_chessesData[x_, y_] still holds the
    /// piece's Frozen and DestroyEffect values, because both are read here and then reset.
    /// </summary>
    void DestroyChessEffect(GameObject obj_,byte x_,byte y_)
    {
        // A null object returns before any data is touched, so the cell's DestroyEffect and Frozen
        // values stay as they were.
        if (obj_ == null)
        {
            Debug.Log("!!!!!!!!!DestroyChessEffect obj_ NULL.");
            return;
        }

        // The fade tweens are added only when Frozen is 0. A frozen piece keeps its sprites,
        // because the frozen branch below leaves the object on the board.
        if(m_chessesData[x_,y_].Frozen == 0)
        {
            // The main sprite gets a one-shot TweenAlpha that goes from full to zero alpha in 0.1
            // seconds.
            GameObject effect = obj_.transform.FindChild("spr_image").gameObject;
            if (effect != null)
            {
                TweenAlpha effectTA = effect.AddComponent("TweenAlpha") as TweenAlpha;
                effectTA.@from = 1.0f;
                effectTA.to = 0.0f;
                effectTA.duration = 0.1f;
                effectTA.style = UITweener.Style.Once;
            }

            // The two sprites under a "bomb(Clone)" child get the same 0.1 second fade, each only
            // when the path is found.
            Transform bombimage1Tra = obj_.transform.FindChild("bomb(Clone)/spr_image1");
            if (bombimage1Tra != null)
            {
                TweenAlpha image1TA = (TweenAlpha)bombimage1Tra.gameObject.AddComponent("TweenAlpha");
                image1TA.@from = 1.0f;
                image1TA.to = 0.0f;
                image1TA.duration = 0.1f;
                image1TA.style = UITweener.Style.Once;
            }

            Transform bombimage2Tra = obj_.transform.FindChild("bomb(Clone)/spr_image2");
            if (bombimage2Tra != null)
            {
                TweenAlpha image2TA = (TweenAlpha)bombimage2Tra.gameObject.AddComponent("TweenAlpha");
                image2TA.@from = 1.0f;
                image2TA.to = 0.0f;
                image2TA.duration = 0.1f;
                image2TA.style = UITweener.Style.Once;
            }
        }

        // objEffect stays null when DestroyEffect has no case below.
        GameObject objEffect = null;
        if(m_chessesData[x_,y_].DestroyEffect == EDestroyEffect.NONE)
        {
            if (m_chessExplodeEffect != null)
            {
                // The effect is created at the cell's world position, then parented to the plate.
                // Its scale and local position are set after parenting, so it ends up on the
                // cell's local slot at unit scale.
                objEffect = Instantiate(m_chessExplodeEffect, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                objEffect.transform.parent = m_chessPlate.transform;
                objEffect.transform.localScale = Vector3.one;
                objEffect.transform.localPosition = m_diamondLocalPos[x_, y_];
            }
            else
            {
                // The log is the only result when no default explosion prefab is assigned. No
                // effect is spawned.
                Debug.Log("一般棋子销毁播放特效构造，其它特殊棋子销毁特效 爆炸特效NONE为空了");
            }
        }
        else
        {
            // Only four effect kinds are handled. Any other value leaves objEffect null.
            switch (m_chessesData[x_, y_].DestroyEffect)
            {
                // EXPLODE21 and EXPLODE24 both spawn m_fightScore.Release21. They differ only in
                // the log text.
                case EDestroyEffect.EXPLODE21:
                    {
                        if (m_fightScore.Release21 != null)
                        {
                            objEffect = Instantiate(m_fightScore.Release21, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                            objEffect.transform.parent = m_chessPlate.transform;
                            objEffect.transform.localScale = Vector3.one;
                            objEffect.transform.localPosition = m_diamondLocalPos[x_, y_];
                        }
                        else
                        {
                            Debug.Log("m_fightScore.Release21 爆炸特效EXPLODE21为空了");
                        }
                    }
                    break;
                case EDestroyEffect.EXPLODE24:
                    {
                        if (m_fightScore.Release21 != null)
                        {
                            objEffect = Instantiate(m_fightScore.Release21, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                            objEffect.transform.parent = m_chessPlate.transform;
                            objEffect.transform.localScale = Vector3.one;
                            objEffect.transform.localPosition = m_diamondLocalPos[x_, y_];
                        }
                        else
                        {
                            Debug.Log("m_fightScore.Release21 爆炸特效EXPLODE24为空了");
                        }
                    }
                    break;
                // RANDOM6DESTROY spawns m_fightScore.Release19.
                case EDestroyEffect.RANDOM6DESTROY:
                    {
                        if (m_fightScore.Release19 != null)
                        {
                            objEffect = Instantiate(m_fightScore.Release19, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                            objEffect.transform.parent = m_chessPlate.transform;
                            objEffect.transform.localScale = Vector3.one;
                            objEffect.transform.localPosition = m_diamondLocalPos[x_, y_];
                        }
                        else
                        {
                            Debug.Log("随机效果六个棋子的特效 RANDOM6DESTROY 爆炸特效EXPLODE21为空了");
                        }
                    }
                    break;
                // EXTRASCORE3 spawns m_fightScore.Release24.
                case EDestroyEffect.EXTRASCORE3:
                    {
                        if (m_fightScore.Release24 != null)
                        {
                            objEffect = Instantiate(m_fightScore.Release24, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
                            objEffect.transform.parent = m_chessPlate.transform;
                            objEffect.transform.localScale = Vector3.one;
                            objEffect.transform.localPosition = m_diamondLocalPos[x_, y_];
                        }
                        else
                        {
                            Debug.Log("Release24 爆炸特效EXTRASCORE3为空了");
                        }
                    }
                    break;
            }
        }
        // The "Frozen_" overlay is removed from the object currently stored in m_diamonds for this
        // cell, not from obj_.
        if (m_diamonds[x_, y_] != null)
        {
            string freezeName = "Frozen_";
            Transform trFrozen = m_diamonds[x_, y_].transform.FindChild(freezeName);
            if (trFrozen != null)
            {
                Destroy(trFrozen.gameObject);
            }
        }

        GameObject objFreeze = null;
        // Frozen piece: an ice-break burst plays and the cell is marked not frozen and Valid.
        // ReliveDestroyChess then treats the cell as occupied, so this piece stays where it is and
        // obj_ is not destroyed.
        if (m_chessesData[x_, y_].Frozen != (int)EFrozen.NOTFROZEN)
        {
            objFreeze = Instantiate(m_frozenBoomPref, m_diamondPos[x_, y_], Quaternion.identity) as GameObject;
            objFreeze.name = "FreezeBoom";
            objFreeze.transform.parent = m_chessPlate.transform;
            objFreeze.transform.localScale = Vector3.one;
            objFreeze.transform.localPosition = m_diamondLocalPos[x_, y_];
            m_chessesData[x_, y_].Frozen = (int)EFrozen.NOTFROZEN;// 进入融冰阶段为未冻结
            m_chessesData[x_, y_].Valid = true;
            // The burst removes itself after 0.8 seconds.
            Destroy(objFreeze, 0.8f);
        }
        else
        {
            Debug.Log("DestroyChess:" + obj_.name);
            // DestroyImmediate removes the piece at once, so later name searches over
            // m_chessPlate's children in the same frame no longer find it.
            DestroyImmediate(obj_);
        }
        // The spawned effect lives for m_playEffectTime seconds.
        Destroy(objEffect, m_playEffectTime);

        // The effect is reset so the next removal at this cell starts from NONE unless something
        // sets it again.
        m_chessesData[x_, y_].DestroyEffect = EDestroyEffect.NONE;
    }

    /// <summary>
    /// Refills every invalid cell. For each column, rows are scanned upward in index. An invalid
    /// cell takes the nearest valid piece among the seven rows above it; if there is none, a new
    /// piece is created above the cell and dropped in. A second pass then checks that every cell
    /// has an object and that its stored ChessType matches its sprite.
    /// </summary>
    void ReliveDestroyChess()
    {
        CloseSelectedChessEffect();

        // One counter per column, for columns 0 to 6. Each counts the pieces created in that
        // column during this call and is passed to CreateOneChess, so the first new piece in a
        // column gets 1, the second 2, and so on.
        byte index_1 = 0;
        byte index_2 = 0;
        byte index_3 = 0;
        byte index_4 = 0;
        byte index_5 = 0;
        byte index_6 = 0;
        byte index_7 = 0;
        float fRealTime = 0;
        for (byte i = 0; i < c_chessesCol; ++i)
        {
            for (byte m = 0; m < c_chessesRow; ++m)
            {
                // Valid cells are left alone. Cells emptied by a move earlier in this scan are
                // invalid by the time the loop reaches them.
                if (!m_chessesData[i, m].Valid)
                {
                    // Offsets 1 to 7 are tried in order and the first valid cell within the board
                    // wins. A piece therefore falls past any run of empty cells up to six long.
                    if ((m + 1) < c_chessesRow && m_chessesData[i, m + 1].Valid) // Offset --
                    {
                        // Drop time is the local vertical distance divided by c_MoveCoef, with
                        // c_dropTimeCofe as the minimum. For example, a 120 unit gap with
                        // c_MoveCoef at 600 would give 0.2 seconds unless the minimum is larger.
                        // m_chessMoveTime is only raised here, so it ends up holding the longest
                        // drop of the pass.
                        fRealTime = (m_diamondLocalPos[i, m + 1].y - m_diamondLocalPos[i, m].y) / c_MoveCoef;
                        if (fRealTime < c_dropTimeCofe)
                        {
                            fRealTime = c_dropTimeCofe;
                        }
                        if (fRealTime > m_chessMoveTime)
                        {
                            m_chessMoveTime = fRealTime;
                        }
                        // MoveOver is called on this component's GameObject with the destination
                        // tag. For column 2, row 3 that tag is (2 << 8) + 3 = 515.
                        iTween.MoveTo(m_diamonds[i, m + 1], iTween.Hash("position", m_diamondPos[i, m], "time", fRealTime, "easetype", EDorpChessType, "oncomplete", "MoveOver", "oncompletetarget", gameObject,"oncompleteparams",(ushort)((i << 8) + m)));
                        // The piece is renamed to its destination tag before the move finishes, so
                        // name lookups by tag find it at its new cell right away.
                        m_diamonds[i, (m + 1)].name = ((ushort)((i << 8) + m)).ToString();
                        // Only the reference is copied. Slot m + 1 still points at the same object
                        // until the scan reaches that now-invalid cell and fills it.
                        m_diamonds[i, m] = m_diamonds[i, (m + 1)];
                        // Frozen, ChessType, SpecialChess and SkillId move with the piece.
                        // DestroyEffect is not copied.
                        m_chessesData[i,m].Frozen = m_chessesData[i,m+1].Frozen;
                        m_chessesData[i,m].Valid = true;
                        m_chessesData[i, m].ChessType = m_chessesData[i, (m + 1)].ChessType;
                        m_chessesData[i,m].SpecialChess =  m_chessesData[i,m+1].SpecialChess;
                        m_chessesData[i,m].SkillId = m_chessesData[i,m+1].SkillId;
                        // The source cell becomes invalid and unfrozen. Since it lies higher in
                        // the same column, this same scan visits it later and fills it from
                        // further up or with a new piece.
                        m_chessesData[i, (m + 1)].Valid = false;
                        m_chessesData[i,(m+1)].Frozen = (int)EFrozen.NOTFROZEN;
                    }
                    else if ((m + 2) < c_chessesRow && m_chessesData[i, m + 2].Valid)
                    {
                        fRealTime = (m_diamondLocalPos[i, m + 2].y - m_diamondLocalPos[i, m].y) / c_MoveCoef;
                        if (fRealTime < c_dropTimeCofe)
                        {
                            fRealTime = c_dropTimeCofe;
                        }
                        if (fRealTime > m_chessMoveTime)
                        {
                            m_chessMoveTime = fRealTime;
                        }
                        iTween.MoveTo(m_diamonds[i, m + 2], iTween.Hash("position", m_diamondPos[i, m], "time", fRealTime, "easetype", EDorpChessType, "oncomplete", "MoveOver", "oncompletetarget", gameObject, "oncompleteparams", (ushort)((i << 8) + m)));
                        m_diamonds[i, (m + 2)].name = ((ushort)((i << 8) + m)).ToString();
                        m_diamonds[i, m] = m_diamonds[i, (m + 2)];
                        m_chessesData[i,m].Frozen = m_chessesData[i,m+2].Frozen;
                        m_chessesData[i,m].Valid = true;
                        m_chessesData[i, m].ChessType = m_chessesData[i, (m + 2)].ChessType;
                        m_chessesData[i,m].SpecialChess =  m_chessesData[i,m+2].SpecialChess;
                        m_chessesData[i,m].SkillId = m_chessesData[i,m+2].SkillId;
                        m_chessesData[i, (m + 2)].Valid = false;
                        m_chessesData[i,(m+2)].Frozen = (int)EFrozen.NOTFROZEN;
                    }
                    else if ((m + 3) < c_chessesRow && m_chessesData[i, m + 3].Valid)
                    {
                        fRealTime = (m_diamondLocalPos[i, m + 3].y - m_diamondLocalPos[i, m].y) / c_MoveCoef;
                        if (fRealTime < c_dropTimeCofe)
                        {
                            fRealTime = c_dropTimeCofe;
                        }
                        if (fRealTime > m_chessMoveTime)
                        {
                            m_chessMoveTime = fRealTime;
                        }
                        iTween.MoveTo(m_diamonds[i, m + 3], iTween.Hash("position", m_diamondPos[i, m], "time", fRealTime, "easetype", EDorpChessType, "oncomplete", "MoveOver", "oncompletetarget", gameObject, "oncompleteparams", (ushort)((i << 8) + m)));
                        m_diamonds[i, (m + 3)].name = ((ushort)((i << 8) + m)).ToString();
                        m_diamonds[i, m] = m_diamonds[i, (m + 3)];
                        m_chessesData[i,m].Frozen = m_chessesData[i,m+3].Frozen;
                        m_chessesData[i, m].ChessType = m_chessesData[i, (m + 3)].ChessType;
                        m_chessesData[i,m].SpecialChess =  m_chessesData[i,m+3].SpecialChess;
                        m_chessesData[i,m].SkillId = m_chessesData[i,m+3].SkillId;
                        m_chessesData[i,m].Valid = true;
                        m_chessesData[i, (m + 3)].Valid = false;
                        m_chessesData[i,(m+3)].Frozen = (int)EFrozen.NOTFROZEN;
                    }
                    else if ((m + 4) < c_chessesRow && m_chessesData[i, m + 4].Valid)
                    {
                        fRealTime = (m_diamondLocalPos[i, m + 4].y - m_diamondLocalPos[i, m].y) / c_MoveCoef;
                        if (fRealTime < c_dropTimeCofe)
                        {
                            fRealTime = c_dropTimeCofe;
                        }
                        if (fRealTime > m_chessMoveTime)
                        {
                            m_chessMoveTime = fRealTime;
                        }
                        iTween.MoveTo(m_diamonds[i, m + 4], iTween.Hash("position", m_diamondPos[i, m], "time", fRealTime, "easetype", EDorpChessType, "oncomplete", "MoveOver", "oncompletetarget", gameObject, "oncompleteparams", (ushort)((i << 8) + m)));
                        m_diamonds[i, (m + 4)].name = ((ushort)((i << 8) + m)).ToString();
                        m_diamonds[i, m] = m_diamonds[i, (m + 4)];
                        m_chessesData[i,m].Frozen = m_chessesData[i,m+4].Frozen;
                        m_chessesData[i, m].ChessType = m_chessesData[i, (m + 4)].ChessType;
                        m_chessesData[i,m].SpecialChess =  m_chessesData[i,m+4].SpecialChess;
                        m_chessesData[i,m].SkillId = m_chessesData[i,m+4].SkillId;
                        m_chessesData[i,m].Valid = true;
                        m_chessesData[i, (m + 4)].Valid = false;
                        m_chessesData[i,(m+4)].Frozen = (int)EFrozen.NOTFROZEN;
                    }
                    else if ((m + 5) < c_chessesRow && m_chessesData[i, m + 5].Valid)
                    {
                        fRealTime = (m_diamondLocalPos[i, m + 5].y - m_diamondLocalPos[i, m].y) / c_MoveCoef;
                        if (fRealTime < c_dropTimeCofe)
                        {
                            fRealTime = c_dropTimeCofe;
                        }
                        if (fRealTime > m_chessMoveTime)
                        {
                            m_chessMoveTime = fRealTime;
                        }
                        iTween.MoveTo(m_diamonds[i, m + 5], iTween.Hash("position", m_diamondPos[i, m], "time", fRealTime, "easetype", EDorpChessType, "oncomplete", "MoveOver", "oncompletetarget", gameObject, "oncompleteparams", (ushort)((i << 8) + m)));
                        m_diamonds[i, (m + 5)].name = ((ushort)((i << 8) + m)).ToString();
                        m_diamonds[i, m] = m_diamonds[i, (m + 5)];
                        m_chessesData[i,m].Frozen = m_chessesData[i,m+5].Frozen;
                        m_chessesData[i, m].ChessType = m_chessesData[i, (m + 5)].ChessType;
                        m_chessesData[i,m].SpecialChess =  m_chessesData[i,m+5].SpecialChess;
                        m_chessesData[i,m].SkillId = m_chessesData[i,m+5].SkillId;
                        m_chessesData[i,m].Valid = true;
                        m_chessesData[i, (m + 5)].Valid = false;
                        m_chessesData[i,(m+5)].Frozen = (int)EFrozen.NOTFROZEN;
                    }
                    else if ((m + 6) < c_chessesRow && m_chessesData[i, m + 6].Valid)
                    {
                        fRealTime = (m_diamondLocalPos[i, m + 6].y - m_diamondLocalPos[i, m].y) / c_MoveCoef;
                        if (fRealTime < c_dropTimeCofe)
                        {
                            fRealTime = c_dropTimeCofe;
                        }
                        if (fRealTime > m_chessMoveTime)
                        {
                            m_chessMoveTime = fRealTime;
                        }
                        iTween.MoveTo(m_diamonds[i, m + 6], iTween.Hash("position", m_diamondPos[i, m], "time", fRealTime, "easetype", EDorpChessType, "oncomplete", "MoveOver", "oncompletetarget", gameObject, "oncompleteparams", (ushort)((i << 8) + m)));
                        m_diamonds[i, (m + 6)].name = ((ushort)((i << 8) + m)).ToString();
                        m_diamonds[i, m] = m_diamonds[i, (m + 6)];
                        m_chessesData[i,m].Frozen = m_chessesData[i,m+6].Frozen;
                        m_chessesData[i, m].ChessType = m_chessesData[i, (m + 6)].ChessType;
                        m_chessesData[i,m].SpecialChess =  m_chessesData[i,m+6].SpecialChess;
                        m_chessesData[i,m].SkillId = m_chessesData[i,m+6].SkillId;
                        m_chessesData[i,m].Valid = true;
                        m_chessesData[i, (m + 6)].Valid = false;
                        m_chessesData[i,(m+6)].Frozen = (int)EFrozen.NOTFROZEN;
                    }
                    else if ((m + 7) < c_chessesRow && m_chessesData[i, m + 7].Valid)
                    {
                        fRealTime = (m_diamondLocalPos[i, m + 7].y - m_diamondLocalPos[i, m].y) / c_MoveCoef;
                        if (fRealTime < c_dropTimeCofe)
                        {
                            fRealTime = c_dropTimeCofe;
                        }
                        if (fRealTime > m_chessMoveTime)
                        {
                            m_chessMoveTime = fRealTime;
                        }
                        iTween.MoveTo(m_diamonds[i, m + 7], iTween.Hash("position", m_diamondPos[i, m], "time", fRealTime, "easetype", EDorpChessType, "oncomplete", "MoveOver", "oncompletetarget", gameObject, "oncompleteparams", (ushort)((i << 8) + m)));
                        m_diamonds[i, (m + 7)].name = ((ushort)((i << 8) + m)).ToString();
                        m_diamonds[i, m] = m_diamonds[i, (m + 7)];
                        m_chessesData[i,m].Frozen = m_chessesData[i,(m+7)].Frozen;
                        m_chessesData[i, m].ChessType = m_chessesData[i, (m + 7)].ChessType;
                        m_chessesData[i,m].SpecialChess =  m_chessesData[i,m+7].SpecialChess;
                        m_chessesData[i,m].SkillId = m_chessesData[i,m+7].SkillId;
                        m_chessesData[i,m].Valid = true;
                        m_chessesData[i, (m + 7)].Valid = false;
                        m_chessesData[i,(m+7)].Frozen = (int)EFrozen.NOTFROZEN;
                    }
                    else// Create One
                    {
                        GameObject objNewChess = null;
                        bool isExist = false;
                        ushort uniTag = (ushort)((i << 8) + m);
                        // A plate child already named with this cell's tag is reused only when
                        // this cell's data is also marked Valid.
                        for (int x = 0; x < m_chessPlate.transform.childCount; ++x)
                        {
                            if (m_chessPlate.transform.GetChild(x).name == uniTag.ToString() && m_chessesData[i,m].Valid)
                            {
                                objNewChess = m_chessPlate.transform.GetChild(x).gameObject;
                                isExist = true;
                                break;
                            }
                        }
                        // Each column's counter is raised before the call. For example, the third
                        // piece created in column 4 passes index_5 = 3. No branch covers columns
                        // above 6, so there objNewChess stays null and reaches the error log.
                        if (!isExist)
                        {
                            if (i == 0)
                            {
                                index_1++;
                                CreateOneChess(i, m, ref objNewChess, index_1);
                            }
                            else if (i == 1)
                            {
                                index_2++;
                                CreateOneChess(i, m, ref objNewChess, index_2);
                            }
                            else if (i == 2)
                            {
                                index_3++;
                                CreateOneChess(i, m, ref objNewChess, index_3);
                            }
                            else if (i == 3)
                            {
                                index_4++;
                                CreateOneChess(i, m, ref objNewChess, index_4);
                            }
                            else if (i == 4)
                            {
                                index_5++;
                                CreateOneChess(i, m, ref objNewChess, index_5);
                            }
                            else if (i == 5)
                            {
                                index_6++;
                                CreateOneChess(i, m, ref objNewChess, index_6);
                            }
                            else if (i == 6)
                            {
                                index_7++;
                                CreateOneChess(i, m, ref objNewChess, index_7);
                            }
                        }

                        if (null != objNewChess)
                        {
                            m_diamonds[i, m] = objNewChess;
                            // The new piece drops from wherever CreateOneChess placed it. The time
                            // uses the same distance formula, the same minimum and the same
                            // longest-drop tracking.
                            fRealTime = (objNewChess.transform.localPosition.y - m_diamondLocalPos[i, m].y) / c_MoveCoef;
                            if (fRealTime < c_dropTimeCofe)
                            {
                                fRealTime = c_dropTimeCofe;
                            }
                            if (fRealTime > m_chessMoveTime)
                            {
                                m_chessMoveTime = fRealTime;
                            }
                            iTween.MoveTo(objNewChess, iTween.Hash("position", m_diamondPos[i, m], "time", fRealTime, "easetype", EDorpChessType, "oncomplete", "MoveOver", "oncompletetarget", gameObject, "oncompleteparams", (ushort)((i << 8) + m)));
                        }
                        else
                        {
                            Debug.Log("objNewChess............Error!!!");
                        }
                    }
                }
            }
        }

        // Verification pass, which runs after all moves are started.
        bool isError = false;
        for (byte i = 0; i < c_chessesCol; ++i)
        {
            for (byte m = 0; m < c_chessesRow; ++m)
            {
                // A cell with no object at all.
                if (m_diamonds[i, m] == null)
                {
                    // Up to two plate children carrying this cell's tag are collected. Finding
                    // more than one means two objects share the name.
                    ushort t = (ushort)((i << 8) + m);
                    GameObject[] testObj = new GameObject[2];
                    int fIndex = 0;
                    for (int x = 0; x < m_chessPlate.transform.childCount; ++x)
                    {
                        if (m_chessPlate.transform.GetChild(x).name == t.ToString() && fIndex < testObj.Length)
                        {
                            testObj[fIndex++] = m_chessPlate.transform.GetChild(x).gameObject;
                        }
                    }

                    if (fIndex > 1)
                    {
                        Debug.Log("!!!!!!!!!Test Name Same!!");
                    }

                    // The cell is marked invalid, and isError ends both loops, so cells after the
                    // first empty slot are not checked in this call.
                    m_chessesData[i, m].Valid = false;
                    isError = true;
                    break;
                }
                else
                {
                    // Verify ChessType
                    EChessType cType = m_chessesData[i, m].ChessType;
                    // Get By Sprite
                    if (null != (m_diamonds[i, m]))
                    {
                        string spriteName = string.Empty;
                        // The sprite name of the piece's "spr_image" is mapped back to a type
                        // through GetDiamondTypeByName. The result is taken as the true type.
                        spriteName = m_diamonds[i, m].transform.FindChild("spr_image").GetComponent<UISprite>().spriteName;

                        GetDiamondTypeByName(spriteName, ref cType);
                    }
                    // A stored type that differs from the sprite's type is overwritten with the
                    // sprite's type and logged.
                    if (m_chessesData[i, m].ChessType != cType)
                    {                        
                        m_chessesData[i, m].ChessType = cType;
                        Debug.Log(" !!!!!!!!!!!! Error Type diamond." );
                    }
                }
            }
            if (isError)
            { break; }
        }
    }

    /// <summary>
    /// Places a bomb piece of chessType_ at (x_, y_), marks it, runs the lock check on its tag and
    /// then refills the board.
    /// </summary>
    void ReliveBombChess(byte x_, byte y_, EChessType chessType_)
    {
        CloseSelectedChessEffect();

        GameObject createChess = null;
        // CreateOneChessScale hands back the new object through the ref argument. When it stays
        // null, the special type and marker are skipped, but the lock check and the refill still
        // run.
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            // The special type is written after the creation call, so this value is the one the
            // cell keeps.
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.BOMB;

            // The marker prefab is created at the origin and parented to the piece. Its scale and
            // local position are set after parenting, which puts it at the piece's centre with a z
            // offset of -3.
            GameObject objFlag = Instantiate(m_fightScore.Flag11, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        // The cell is passed packed as (x_ << 8) + y_. For example, (1, 5) gives 261.
        CheckFlagLock((ushort)((x_ << 8) + y_));

        // The refill runs last, after the special piece and its data are in place.
        ReliveDestroyChess();
    }

    /// <summary>
    /// Same steps as ReliveBombChess for a cross bomb with the CrossBoom marker. It does not call
    /// CloseSelectedChessEffect itself; ReliveDestroyChess does.
    /// </summary>
    void ReliveCrossBombChess(byte x_, byte y_, EChessType chessType_)
    {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.CROSSBOMB;

            GameObject objFlag = Instantiate(m_fightScore.CrossBoom, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));

        ReliveDestroyChess();
    }

    /// <summary>
    /// Same steps for a SPECIALBOMB piece with the Flag13 marker.
    /// </summary>
    void ReliveSpecialBombChess(byte x_, byte y_, EChessType chessType_)
    {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.SPECIALBOMB;

            GameObject objFlag = Instantiate(m_fightScore.Flag13, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));

        ReliveDestroyChess();
    }

    /// <summary>
    /// Same steps for a TYPEBOMB piece with the Flag21 marker.
    /// </summary>
    void ReliveTypeChess(byte x_, byte y_, EChessType chessType_)
    {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.TYPEBOMB;

            GameObject objFlag = Instantiate(m_fightScore.Flag21, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));
        ReliveDestroyChess();
    }

    /// <summary>
    /// Same steps for a RANDOM8BOMB piece with the Flag20 marker. It also stores skillId_ on the
    /// cell, but only when a piece was created.
    /// </summary>
    void ReliveRandom8Chess(byte x_, byte y_, EChessType chessType_, ushort skillId_)
    {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.RANDOM8BOMB;
            m_chessesData[x_, y_].SkillId = skillId_;

            GameObject objFlag = Instantiate(m_fightScore.Flag20, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));
        ReliveDestroyChess();
    }

    /// <summary>
    /// Same steps for a RANDOM6DESTROYBOMB piece with the Flag19 marker, storing skillId_ when a
    /// piece was created.
    /// </summary>
    void ReliveRandom6DestroyChess(byte x_, byte y_, EChessType chessType_, ushort skillId_)
    {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.RANDOM6DESTROYBOMB;
            m_chessesData[x_, y_].SkillId = skillId_;

            GameObject objFlag = Instantiate(m_fightScore.Flag19, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));
        ReliveDestroyChess();
    }

    /// <summary>
    /// Same steps for a DESTROYCOLBOMB piece with the Flag22 marker.
    /// </summary>
    void ReliveDestroyColChess(byte x_, byte y_, EChessType chessType_)
    {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.DESTROYCOLBOMB;

            GameObject objFlag = Instantiate(m_fightScore.Flag22, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));
        ReliveDestroyChess();
    }

    /// <summary>
    /// Same steps for a DESTROYROWBOMB piece with the Flag23 marker.
    /// </summary>
    void ReliveDestroyRowChess(byte x_, byte y_, EChessType chessType_)
    {
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.DESTROYROWBOMB;
            GameObject objFlag = Instantiate(m_fightScore.Flag23, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));
        ReliveDestroyChess();
    }

    void ReliveXBombChess(byte x_, byte y_, EChessType chessType_)
    {
    }

    void ReliveLBombChess(byte x_, byte y_, EChessType chessType_)
    {
    }

    /// <summary>
    /// Replaces the piece at (x_, y_) with a CREATECOMMON piece carrying the Flag9 marker and
    /// skillId_, then runs the lock check and the refill.
    /// </summary>
    void ReliveMakeCommonChess(byte x_, byte y_, EChessType chessType_, ushort skillId_)
    {
        // Destroy removes the old object only at the end of the frame, so it and the new piece
        // both exist until then.
        Destroy(m_diamonds[x_, y_]);
        GameObject createChess = null;
        CreateOneChessScale(x_, y_, ref createChess, chessType_);
        if (null != createChess)
        {
            m_chessesData[x_, y_].SpecialChess = ESpecialChess.CREATECOMMON;
            m_chessesData[x_, y_].SkillId = skillId_;

            GameObject objFlag = Instantiate(m_fightScore.Flag9, Vector3.zero, Quaternion.identity) as GameObject;
            objFlag.transform.parent = createChess.transform;
            objFlag.transform.localScale = Vector3.one;
            objFlag.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
        }

        CheckFlagLock((ushort)((x_ << 8) + y_));
        ReliveDestroyChess();
    }
    
}
