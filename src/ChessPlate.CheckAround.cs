/*
 * Decides whether the piece at a packed board coordinate completes a run of three or more cells,
 * scanning first along the X index of m_chessesData and then along the Y index. Coordinates travel
 * as one ushort, with X in the high byte and Y in the low byte, and are unpacked on every board
 * read. Each axis scan builds two kinds of run. One holds the cells that match the origin
 * directly. The other holds chains through CHESS_COMMON cells, which are merged only under count
 * or type rules. The one-argument overload only reports whether a match exists; the four-argument
 * overload can also refuse frozen cells and appends the matching run to a caller-owned list.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public partial class ChessPlate : MonoBehaviour
{
    /// <summary>
    /// 检测某个坐标周围的
    /// uCoordA_：起点坐标（高8位表示X坐标，低8位表示Y坐标）
    /// </summary>
    private bool CheckOneAround(ushort uCoordA_)
    {
        // Unpack the coordinate: the high byte is the X index and the low byte is the Y index. For
        // example, 0x0305 gives X = 3 and Y = 5. Every neighbour is packed back the same way, as
        // (x << 8) + y, so entries in all the lists compare equal to uCoordA_ when they name the
        // same cell.
        byte byX = (byte)(uCoordA_ >> 8);
        byte byY = (byte)uCoordA_;
        //上左下右
        List<ushort> line = new List<ushort>();
        // commonBefore and commonAfter each start with the origin, so index 0 is always uCoordA_.
        // They collect the chain on the lower and higher side of the origin that runs through
        // CHESS_COMMON cells. The line list collects cells joined to the origin directly.
        List<ushort> commonBefore = new List<ushort>();
        // matched gathers the runs from both axes. A run is copied into it only when it already
        // has more than two cells, so the final count test reports whether at least one axis
        // produced a run.
        List<ushort> matched = new List<ushort>();
        List<ushort> commonAfter = new List<ushort>();

        // Every comparison on both axes is made against the origin's type, read once here. This
        // method never checks the origin's Frozen value.
        EChessType eType = m_chessesData[byX,byY].ChessType;
        // The origin is seeded into both line and commonBefore, so a line count of three means the
        // origin plus two other cells.
        line.Add(uCoordA_);
        commonBefore.Add(uCoordA_);

        //竖排检测
        if (byX != 0)
        {
            byte tempByX = 0;
            // The counter is an int so that it can go past 0 to -1 and end the loop. A byte
            // counter would wrap from 0 to 255 and index outside the board.
            for (int x = byX - 1; x >= 0; x--)
            {
                tempByX = (byte)x;
                // A cell of the origin's own type joins line and the scan keeps going. This also
                // happens after some CHESS_COMMON cells have already gone into commonBefore, so
                // line can hold cells beyond a common chain.
                if (eType == m_chessesData[tempByX, byY].ChessType)
                {
                    line.Add((ushort)((tempByX << 8) + byY));
                    continue;
                }
                // The common-chain branch covers two cases. In the first, the neighbour is
                // CHESS_COMMON and the origin is not COIN, GRAYSKULL, REDSKULL or SUPERCOMMON. In
                // the second, the origin is CHESS_COMMON and the neighbour is none of those four.
                // For example, a non-common origin next to a COMMON cell enters this branch. A
                // COIN origin next to a COMMON cell does not; it falls through to the skull test
                // and then stops.
                if (m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_COIN && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_SUPERCOMMON)
                {
                    // Once the chain holds more than the origin, the neighbour must agree with the
                    // chain's reference type. That type is the first non-COMMON entry, searched
                    // from index 0, so a non-common origin always supplies its own type.
                    if (commonBefore.Count > 1)
                    {
                        EChessType type = EChessType.CHESS_NONE;
                        byte chessX = 0;
                        byte chessY = 0;
                        for (byte i = 0; i < commonBefore.Count; i++)
                        {
                            chessX = (byte)(commonBefore[i] >> 8);
                            chessY = (byte)commonBefore[i];
                            if (m_chessesData[chessX, chessY].ChessType != EChessType.CHESS_COMMON)
                            {
                                type = m_chessesData[chessX, chessY].ChessType;
                                break;
                            }
                        }
                        // If every chain entry is CHESS_COMMON, the reference type is
                        // CHESS_COMMON. This holds in particular for a COMMON origin whose chain
                        // so far holds only COMMON cells.
                        if (type == EChessType.CHESS_NONE)
                            type = EChessType.CHESS_COMMON;
                        // A neighbour extends the chain if it has the reference type or if
                        // IsDestroyCommon accepts it for that type. Otherwise the chain and the
                        // whole scan in this direction end. Example: a COMMON origin with type A
                        // already in the chain accepts another A cell outright. A cell of a
                        // different type B is accepted only when IsDestroyCommon returns true.
                        if (m_chessesData[tempByX, byY].ChessType == type || IsDestroyCommon(tempByX, byY, type))
                        {
                            commonBefore.Add((ushort)((tempByX << 8) + byY));
                            continue;
                        }
                        else
                            break;
                    }
                    else
                    {
                        // The first chain cell after the origin is accepted with no type test,
                        // because there is nothing yet to compare it with.
                        commonBefore.Add((ushort)((tempByX << 8) + byY));
                        continue;
                    }

                }
                // GRAYSKULL and REDSKULL count as the same type for the direct run. Either skull
                // extends line when the origin is the other one.
                if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_GRAYSKULL)
                {
                    line.Add((ushort)((tempByX << 8) + byY));
                    continue;
                }
                // Any other neighbour stops the scan in this direction. A run has to be contiguous
                // from the origin.
                break;
            }
        }

        //竖排检测
        commonAfter.Add(uCoordA_);
        // Scan the higher X indices, up to but not including c_chessesCol. A byte counter is safe
        // here because it only counts upward. The branch structure mirrors the downward scan and
        // fills commonAfter instead.
        for (byte x = (byte)(byX + 1); x < c_chessesCol; x++)
        {
            if (eType == m_chessesData[x, byY].ChessType)
            {
                line.Add((ushort)((x << 8) + byY));
                continue;
            }
            if (m_chessesData[x, byY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[x, byY].ChessType != EChessType.CHESS_COIN && m_chessesData[x, byY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[x, byY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[x, byY].ChessType != EChessType.CHESS_SUPERCOMMON)
            {
                // This is the same reference-type rule as on the lower side, applied to the chain
                // on the higher side of the origin.
                if (commonAfter.Count > 1)
                {
                    EChessType type = EChessType.CHESS_NONE;
                    byte tempByx = 0;
                    byte tempByy = 0;
                    for (byte i = 0; i < commonAfter.Count; i++)
                    {
                        tempByx = (byte)(commonAfter[i] >> 8);
                        tempByy = (byte)commonAfter[i];
                        if (m_chessesData[tempByx, tempByy].ChessType != EChessType.CHESS_COMMON)
                        {
                            type = m_chessesData[tempByx, tempByy].ChessType;
                            break;
                        }
                    }
                    if (type == EChessType.CHESS_NONE)
                        type = EChessType.CHESS_COMMON;
                    if (m_chessesData[x, byY].ChessType == type || IsDestroyCommon(x, byY, type))
                    {
                        commonAfter.Add((ushort)((x << 8) + byY));
                        continue;
                    }
                    else
                        break;
                }
                else
                {
                    commonAfter.Add((ushort)((x << 8) + byY));
                    continue;
                }

            }
            if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[x, byY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[x, byY].ChessType == EChessType.CHESS_GRAYSKULL)
            {
                line.Add((ushort)((x << 8) + byY));
                continue;
            }
            break;
        }

        // Summarise each side's chain by its non-COMMON type, skipping index 0 (the origin). The
        // loops do not break, so the farthest non-COMMON cell sets the value. The value is
        // CHESS_NONE when the side holds only COMMON cells or nothing beyond the origin.
        EChessType typeBefore = EChessType.CHESS_NONE;
        EChessType typeAfter = EChessType.CHESS_NONE;
        byte t_x = 0;
        byte t_y = 0;
        byte l_x = 0;
        byte l_y = 0;
        for (byte ii = 1; ii < commonBefore.Count; ii++)
        {
            t_x = (byte)(commonBefore[ii] >> 8);
            t_y = (byte)commonBefore[ii];
            if (m_chessesData[t_x, t_y].ChessType != EChessType.CHESS_COMMON)
            {
                typeBefore = m_chessesData[t_x, t_y].ChessType;
            }
        }
        for (byte ii = 1; ii < commonAfter.Count; ii++)
        {
            l_x = (byte)(commonAfter[ii] >> 8);
            l_y = (byte)commonAfter[ii];
            if (m_chessesData[l_x, l_y].ChessType != EChessType.CHESS_COMMON)
            {
                typeAfter = m_chessesData[l_x, l_y].ChessType;
            }
        }
        // A side chain with the origin plus at least two cells is strong enough to merge into line
        // by itself. The Contains check stops the origin, which is already in line, from being
        // counted twice.
        if (commonBefore.Count > 2)
        {
            foreach (ushort u in commonBefore)
            {
                if (!line.Contains(u))
                {
                    line.Add(u);
                }
            }
        }
        // The higher-side chain is merged independently of the lower one, so both can contribute.
        if (commonAfter.Count > 2)
        {
            foreach (ushort u in commonAfter)
            {
                if (!line.Contains(u))
                {
                    line.Add(u);
                }
            }
        }
        // Equal side summaries let both chains merge even when each is short. Example: a
        // non-common origin with one COMMON cell above and one below gives two CHESS_NONE
        // summaries, so line becomes origin + 2 = 3 cells. A COMMON origin with type A on one side
        // and type B on the other gives A ≠ B, so neither two-entry chain merges.
        if (typeBefore == typeAfter)
        {
            foreach (ushort u in commonBefore)
            {
                if (!line.Contains(u))
                {
                    line.Add(u);
                }
            }
            foreach (ushort u in commonAfter)
            {
                if (!line.Contains(u))
                {
                    line.Add(u);
                }
            }
        }
        // Only a run of three or more cells counts. It is copied into matched without duplicates,
        // so a cell shared by both axes is counted once.
        if (line.Count > 2)
        {
            foreach (ushort u in line)
            {
                if (!matched.Contains(u))
                {
                    matched.Add(u);
                }
            }
        }
        // The working lists are emptied and reused for the Y axis. matched is kept, because it
        // carries the X result forward.
        line.Clear();
        commonBefore.Clear();
        commonAfter.Clear();




        // Reseed with the origin before the Y axis, with the same invariant as before: index 0 of
        // commonBefore is uCoordA_.
        commonBefore.Add(uCoordA_);
        line.Add(uCoordA_);
        //横竖检测
        if (byY != 0)
        {
            byte tempByY = 0;
            // This is an int counter for the same reason as the X scan: it must reach -1 to stop
            // at the lower edge of the Y axis.
            for (int x = byY - 1; x >= 0; x--)
            {
                tempByY = (byte)x;
                // The Y scan keeps X fixed and varies the low byte. Each branch below behaves the
                // same as its X counterpart.
                if (eType == m_chessesData[byX, tempByY].ChessType)
                {
                    line.Add((ushort)((byX << 8) + tempByY));
                    continue;
                }
                if (m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_COIN && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_SUPERCOMMON)
                {
                    if (commonBefore.Count > 1)
                    {
                        EChessType type = EChessType.CHESS_NONE;
                        byte chessX = 0;
                        byte chessY = 0;
                        for (byte i = 0; i < commonBefore.Count; i++)
                        {
                            chessX = (byte)(commonBefore[i] >> 8);
                            chessY = (byte)commonBefore[i];
                            if (m_chessesData[chessX, chessY].ChessType != EChessType.CHESS_COMMON)
                            {
                                type = m_chessesData[chessX, chessY].ChessType;
                                break;
                            }
                        }
                        if (type == EChessType.CHESS_NONE)
                            type = EChessType.CHESS_COMMON;
                        if (m_chessesData[byX, tempByY].ChessType == type || IsDestroyCommon(byX, tempByY, type))
                        {
                            commonBefore.Add((ushort)((byX << 8) + tempByY));
                            continue;
                        }
                        else
                            break;
                    }
                    else
                    {
                        commonBefore.Add((ushort)((byX << 8) + tempByY));
                        continue;
                    }

                }
                if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_GRAYSKULL)
                {
                    line.Add((ushort)((byX << 8) + tempByY));
                    continue;
                }
                break;
            }
        }

        //横竖检测
        commonAfter.Add(uCoordA_);
        // Higher Y indices are bounded by c_chessesRow, where X was bounded by c_chessesCol.
        for (byte x = (byte)(byY + 1); x < c_chessesRow; x++)
        {
            if (eType == m_chessesData[byX, x].ChessType)
            {
                line.Add((ushort)((byX << 8) + x));
                continue;
            }
            if (m_chessesData[byX, x].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[byX, x].ChessType != EChessType.CHESS_COIN && m_chessesData[byX, x].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[byX, x].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[byX, x].ChessType != EChessType.CHESS_SUPERCOMMON)
            {
                // This is the same reference-type test for the higher-side chain on the Y axis.
                if (commonAfter.Count > 1)
                {
                    EChessType type = EChessType.CHESS_NONE;
                    byte tempByx = 0;
                    byte tempByy = 0;
                    for (byte i = 0; i < commonAfter.Count; i++)
                    {
                        tempByx = (byte)(commonAfter[i] >> 8);
                        tempByy = (byte)commonAfter[i];
                        if (m_chessesData[tempByx, tempByy].ChessType != EChessType.CHESS_COMMON)
                        {
                            type = m_chessesData[tempByx, tempByy].ChessType;
                            break;
                        }
                    }
                    if (type == EChessType.CHESS_NONE)
                        type = EChessType.CHESS_COMMON;
                    if (m_chessesData[byX, x].ChessType == type || IsDestroyCommon(byX, x, type))
                    {
                        commonAfter.Add((ushort)((byX << 8) + x));
                        continue;
                    }
                    else
                        break;
                }
                else
                {
                    commonAfter.Add((ushort)((byX << 8) + x));
                    continue;
                }

            }
            if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[byX, x].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[byX, x].ChessType == EChessType.CHESS_GRAYSKULL)
            {
                line.Add((ushort)((byX << 8) + x));
                continue;
            }
            break;
        }

        // These are the Y-axis summaries of each chain's farthest non-COMMON type, built the same
        // way as typeBefore and typeAfter.
        EChessType typeBefore1 = EChessType.CHESS_NONE;
        EChessType typeAfter1 = EChessType.CHESS_NONE;
        byte t_x1 = 0;
        byte t_y1 = 0;
        byte l_x1 = 0;
        byte l_y1 = 0;
        for (byte ii = 1; ii < commonBefore.Count; ii++)
        {
            t_x1 = (byte)(commonBefore[ii] >> 8);
            t_y1 = (byte)commonBefore[ii];
            if (m_chessesData[t_x1, t_y1].ChessType != EChessType.CHESS_COMMON)
            {
                typeBefore1 = m_chessesData[t_x1, t_y1].ChessType;
            }
        }
        for (byte ii = 1; ii < commonAfter.Count; ii++)
        {
            l_x1 = (byte)(commonAfter[ii] >> 8);
            l_y1 = (byte)commonAfter[ii];
            if (m_chessesData[l_x1, l_y1].ChessType != EChessType.CHESS_COMMON)
            {
                typeAfter1 = m_chessesData[l_x1, l_y1].ChessType;
            }
        }
        if (commonBefore.Count > 2)
        {
            foreach (ushort u in commonBefore)
            {
                if (!line.Contains(u))
                {
                    line.Add(u);
                }
            }
        }
        if (commonAfter.Count > 2)
        {
            foreach (ushort u in commonAfter)
            {
                if (!line.Contains(u))
                {
                    line.Add(u);
                }
            }
        }
        // Equal summaries merge both Y chains, including the case where both are CHESS_NONE.
        if (typeBefore1 == typeAfter1)
        {
            foreach (ushort u in commonBefore)
            {
                if (!line.Contains(u))
                {
                    line.Add(u);
                }
            }
            foreach (ushort u in commonAfter)
            {
                if (!line.Contains(u))
                {
                    line.Add(u);
                }
            }
        }
        // A Y run of three or more cells adds its cells to matched, on top of any X run already
        // there.
        if (line.Count > 2)
        {
            foreach (ushort u in line)
            {
                if (!matched.Contains(u))
                {
                    matched.Add(u);
                }
            }
        }
        line.Clear();
        commonBefore.Clear();
        commonAfter.Clear();
        // matched grows only from runs of more than two cells, so this is true exactly when at
        // least one axis matched.
        if (matched.Count > 2)
        {
            matched.Clear();
            return true;
        }
        else
            return false;
    }



    /// <summary>
    /// 检测某个坐标周围的
    /// uCoordA_：起点坐标（高8位表示X坐标，低8位表示Y坐标）
    /// </summary>
    private bool CheckOneAround(ushort uCoordA_, ushort uCorrdTemp_, ref List<ushort> intelligenceTipsPos_, bool bCheckFrozen)
    {
        // Unpack in the same way as the other overload. This version adds four things: it refuses
        // a frozen origin, it can stop at frozen neighbours, it reports matched cells through the
        // ref list, and it returns as soon as one axis matches.
        byte byX = (byte)(uCoordA_ >> 8);
        byte byY = (byte)uCoordA_;
        //上左下右
        List<ushort> lineX = new List<ushort>();
        // lineX and lineY are separate runs for the X and Y axes. No combined matched list is
        // kept, because a match on the first axis ends the call.
        List<ushort> lineY = new List<ushort>();
        List<ushort> commonBefore = new List<ushort>();
        List<ushort> commonAfter = new List<ushort>();
        // A frozen origin makes the result false whatever bCheckFrozen says. In that case the ref
        // list is left untouched.
        if (m_chessesData[byX, byY].Frozen != 0)
        {
            return false;
        }
        EChessType eType = m_chessesData[byX, byY].ChessType;
        lineX.Add(uCoordA_);
        commonBefore.Add(uCoordA_);

        //竖排检测
        if (byX != 0)
        {
            byte tempByX = 0;
            for (int x = byX - 1; x >= 0; x--)
            {
                tempByX = (byte)x;
                // When bCheckFrozen is set, a frozen neighbour ends the scan in that direction
                // before its type is looked at. It is not added to any list.
                if (bCheckFrozen)
                {
                    if (m_chessesData[tempByX, byY].Frozen != 0)
                    {
                        break;
                    }
                }
                if (eType == m_chessesData[tempByX, byY].ChessType)
                {
                    lineX.Add((ushort)((tempByX << 8) + byY));
                    continue;
                }
                // The common-chain conditions match the other overload exactly. Here the branches
                // are chained with else-if, so exactly one of them handles each neighbour.
                if (m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_COIN && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_SUPERCOMMON)
                {
                    // This is the same reference-type test: the first non-COMMON chain entry, or
                    // CHESS_COMMON if there is none, decides which neighbours can extend the
                    // chain.
                    if (commonBefore.Count > 1)
                    {
                        EChessType type = EChessType.CHESS_NONE;
                        byte chessX = 0;
                        byte chessY = 0;
                        for (byte i = 0; i < commonBefore.Count; i++)
                        {
                            chessX = (byte)(commonBefore[i] >> 8);
                            chessY = (byte)commonBefore[i];
                            if (m_chessesData[chessX, chessY].ChessType != EChessType.CHESS_COMMON)
                            {
                                type = m_chessesData[chessX, chessY].ChessType;
                                break;
                            }
                        }
                        if (type == EChessType.CHESS_NONE)
                            type = EChessType.CHESS_COMMON;
                        if (m_chessesData[tempByX, byY].ChessType == type || IsDestroyCommon(tempByX, byY, type))
                        {
                            commonBefore.Add((ushort)((tempByX << 8) + byY));
                            continue;
                        }
                        else
                            break;
                    }
                    else
                        commonBefore.Add((ushort)((tempByX << 8) + byY));
                }
                else if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_GRAYSKULL)
                {
                    lineX.Add((ushort)((tempByX << 8) + byY));
                    continue;
                }
                else
                    break;
            }
        }

        //竖排检测
        commonAfter.Add(uCoordA_);
        // Higher X indices up to c_chessesCol, with the same optional frozen stop.
        for (byte x = (byte)(byX + 1); x < c_chessesCol; x++)
        {
            if (bCheckFrozen)
            {
                if (m_chessesData[x, byY].Frozen != 0)
                {
                    break;
                }
            }
            if (eType == m_chessesData[x, byY].ChessType)
            {
                lineX.Add((ushort)((x << 8) + byY));
                continue;
            }
            else if (m_chessesData[x, byY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[x, byY].ChessType != EChessType.CHESS_COIN && m_chessesData[x, byY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[x, byY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[x, byY].ChessType != EChessType.CHESS_SUPERCOMMON)
            {
                // This is the same reference-type test for the chain on the higher side.
                if (commonAfter.Count > 1)
                {
                    EChessType type = EChessType.CHESS_NONE;
                    byte tempByx = 0;
                    byte tempByy = 0;
                    for (byte i = 0; i < commonAfter.Count; i++)
                    {
                        tempByx = (byte)(commonAfter[i] >> 8);
                        tempByy = (byte)commonAfter[i];
                        if (m_chessesData[tempByx, tempByy].ChessType != EChessType.CHESS_COMMON)
                        {
                            type = m_chessesData[tempByx, tempByy].ChessType;
                            break;
                        }
                    }
                    if (type == EChessType.CHESS_NONE)
                        type = EChessType.CHESS_COMMON;
                    if (m_chessesData[x, byY].ChessType == type || IsDestroyCommon(x, byY, type))
                    {
                        commonAfter.Add((ushort)((x << 8) + byY));
                        continue;
                    }
                    else
                        break;
                }
                else
                    commonAfter.Add((ushort)((x << 8) + byY));
            }
            else if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[x, byY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[x, byY].ChessType == EChessType.CHESS_GRAYSKULL)
            {
                lineX.Add((ushort)((x << 8) + byY));
                continue;
            }
            else
                break;
        }

        // Each side is summarised by its farthest non-COMMON type, or CHESS_NONE, exactly as in
        // the other overload.
        EChessType typeBefore = EChessType.CHESS_NONE;
        EChessType typeAfter = EChessType.CHESS_NONE;
        byte t_x = 0;
        byte t_y = 0;
        byte l_x = 0;
        byte l_y = 0;
        for (byte ii = 1; ii < commonBefore.Count; ii++)
        {
            t_x = (byte)(commonBefore[ii] >> 8);
            t_y = (byte)commonBefore[ii];
            if (m_chessesData[t_x, t_y].ChessType != EChessType.CHESS_COMMON)
            {
                typeBefore = m_chessesData[t_x, t_y].ChessType;
            }
        }
        for (byte ii = 1; ii < commonAfter.Count; ii++)
        {
            l_x = (byte)(commonAfter[ii] >> 8);
            l_y = (byte)commonAfter[ii];
            if (m_chessesData[l_x, l_y].ChessType != EChessType.CHESS_COMMON)
            {
                typeAfter = m_chessesData[l_x, l_y].ChessType;
            }
        }
        // Unlike the other overload, at most one merge happens here. A long lower chain wins
        // first, then a long higher chain, then the equal-type rule. So when both chains are long,
        // only the lower one is merged.
        if (commonBefore.Count > 2)
        {
            foreach (ushort u in commonBefore)
            {
                if (!lineX.Contains(u))
                {
                    lineX.Add(u);
                }
            }
        }
        else if (commonAfter.Count > 2)
        {
            foreach (ushort u in commonAfter)
            {
                if (!lineX.Contains(u))
                {
                    lineX.Add(u);
                }
            }
        }
        else if (typeBefore == typeAfter)
        {
            foreach (ushort u in commonBefore)
            {
                if (!lineX.Contains(u))
                {
                    lineX.Add(u);
                }
            }
            foreach (ushort u in commonAfter)
            {
                if (!lineX.Contains(u))
                {
                    lineX.Add(u);
                }
            }
        }
        // On a match of three or more cells, the run is appended to the caller's list without
        // duplicates. The entries are added before the frozen check below, so they stay in the
        // list even if the method then returns false.
        if (lineX.Count > 2)
        {
            foreach (ushort u in lineX)
            {
                if (!intelligenceTipsPos_.Contains(u))
                {
                    intelligenceTipsPos_.Add(u);
                }
            }
            // List.Remove deletes only the first occurrence of uCorrdTemp_ and does nothing if it
            // is absent. That cell therefore takes no part in the result or in the frozen check.
            intelligenceTipsPos_.Remove(uCorrdTemp_);
            // With bCheckFrozen set, the frozen check covers every entry in intelligenceTipsPos_,
            // including entries the caller added before this call. Any frozen cell makes the
            // result false.
            foreach (ushort u in intelligenceTipsPos_)
            {
                if (bCheckFrozen)
                {
                    if (m_chessesData[(byte)(u >> 8), (byte)u].Frozen != 0)
                    {
                        return false;
                    }
                }
            }
            // The method returns here without scanning the Y axis, so the list holds only the X
            // run from this call.
            return true;
        }
        // These lists are local, so clearing them only resets them for reuse by the Y scan.
        lineX.Clear();
        lineY.Clear();
        commonBefore.Clear();
        commonAfter.Clear();




        // The Y pass starts with the origin seeded into lineY and commonBefore, as the X pass did.
        lineY.Add(uCoordA_);
        commonBefore.Add(uCoordA_);
        //横竖检测
        if (byY != 0)
        {
            byte tempByY = 0;
            for (int x = byY - 1; x >= 0; x--)
            {
                tempByY = (byte)x;
                // A frozen neighbour on the lower Y side ends this scan when bCheckFrozen is set.
                if (bCheckFrozen)
                {
                    if (m_chessesData[byX, tempByY].Frozen != 0)
                    {
                        break;
                    }
                }
                if (eType == m_chessesData[byX, tempByY].ChessType)
                {
                    lineY.Add((ushort)((byX << 8) + tempByY));
                    continue;
                }
                // These are the same common-chain conditions, applied along the Y axis with X
                // fixed.
                if (m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_COIN && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_SUPERCOMMON)
                {
                    if (commonBefore.Count > 1)
                    {
                        EChessType type = EChessType.CHESS_NONE;
                        byte chessX = 0;
                        byte chessY = 0;
                        for (byte i = 0; i < commonBefore.Count; i++)
                        {
                            chessX = (byte)(commonBefore[i] >> 8);
                            chessY = (byte)commonBefore[i];
                            if (m_chessesData[chessX, chessY].ChessType != EChessType.CHESS_COMMON)
                            {
                                type = m_chessesData[chessX, chessY].ChessType;
                                break;
                            }
                        }
                        if (type == EChessType.CHESS_NONE)
                            type = EChessType.CHESS_COMMON;
                        if (m_chessesData[byX, tempByY].ChessType == type || IsDestroyCommon(byX, tempByY, type))
                        {
                            commonBefore.Add((ushort)((byX << 8) + tempByY));
                            continue;
                        }
                        else
                            break;
                    }
                    else
                        commonBefore.Add((ushort)((byX << 8) + tempByY));
                }
                else if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_GRAYSKULL)
                {
                    lineY.Add((ushort)((byX << 8) + tempByY));
                    continue;
                }
                else
                    break;
            }
        }

        //横竖检测
        commonAfter.Add(uCoordA_);
        // Higher Y indices up to c_chessesRow, with the same frozen stop.
        for (byte x = (byte)(byY + 1); x < c_chessesRow; x++)
        {
            if (bCheckFrozen)
            {
                if (m_chessesData[byX, x].Frozen != 0)
                {
                    break;
                }
            }
            if (eType == m_chessesData[byX, x].ChessType)
            {
                lineY.Add((ushort)((byX << 8) + x));
                continue;
            }
            if (m_chessesData[byX, x].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[byX, x].ChessType != EChessType.CHESS_COIN && m_chessesData[byX, x].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[byX, x].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[byX, x].ChessType != EChessType.CHESS_SUPERCOMMON)
            {
                if (commonAfter.Count > 1)
                {
                    EChessType type = EChessType.CHESS_NONE;
                    byte tempByx = 0;
                    byte tempByy = 0;
                    for (byte i = 0; i < commonAfter.Count; i++)
                    {
                        tempByx = (byte)(commonAfter[i] >> 8);
                        tempByy = (byte)commonAfter[i];
                        if (m_chessesData[tempByx, tempByy].ChessType != EChessType.CHESS_COMMON)
                        {
                            type = m_chessesData[tempByx, tempByy].ChessType;
                            break;
                        }
                    }
                    if (type == EChessType.CHESS_NONE)
                        type = EChessType.CHESS_COMMON;
                    if (m_chessesData[byX, x].ChessType == type || IsDestroyCommon(byX, x, type))
                    {
                        commonAfter.Add((ushort)((byX << 8) + x));
                        continue;
                    }
                    else
                        break;
                }
                else
                    commonAfter.Add((ushort)((byX << 8) + x));
            }
            else if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[byX, x].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[byX, x].ChessType == EChessType.CHESS_GRAYSKULL)
            {
                lineY.Add((ushort)((byX << 8) + x));
                continue;
            }
            else
                break;
        }

        // These are the Y-axis summaries of each chain's farthest non-COMMON type, or CHESS_NONE.
        EChessType typeBefore1 = EChessType.CHESS_NONE;
        EChessType typeAfter1 = EChessType.CHESS_NONE;
        byte t_x1 = 0;
        byte t_y1 = 0;
        byte l_x1 = 0;
        byte l_y1 = 0;

        for (byte ii = 1; ii < commonBefore.Count; ii++)
        {
            t_x1 = (byte)(commonBefore[ii] >> 8);
            t_y1 = (byte)commonBefore[ii];
            if (m_chessesData[t_x1, t_y1].ChessType != EChessType.CHESS_COMMON)
            {
                typeBefore1 = m_chessesData[t_x1, t_y1].ChessType;
            }
        }
        for (byte ii = 1; ii < commonAfter.Count; ii++)
        {
            l_x1 = (byte)(commonAfter[ii] >> 8);
            l_y1 = (byte)commonAfter[ii];
            if (m_chessesData[l_x1, l_y1].ChessType != EChessType.CHESS_COMMON)
            {
                typeAfter1 = m_chessesData[l_x1, l_y1].ChessType;
            }
        }
        // This is the same one-merge-only precedence as on the X axis: long lower chain, then long
        // higher chain, then equal types.
        if (commonBefore.Count > 2)
        {
            foreach (ushort u in commonBefore)
            {
                if (!lineY.Contains(u))
                {
                    lineY.Add(u);
                }
            }
        }
        else if (commonAfter.Count > 2)
        {
            foreach (ushort u in commonAfter)
            {
                if (!lineY.Contains(u))
                {
                    lineY.Add(u);
                }
            }
        }
        else if (typeBefore1 == typeAfter1)
        {
            foreach (ushort u in commonBefore)
            {
                if (!lineY.Contains(u))
                {
                    lineY.Add(u);
                }
            }
            foreach (ushort u in commonAfter)
            {
                if (!lineY.Contains(u))
                {
                    lineY.Add(u);
                }
            }
        }
        // A Y run of three or more cells goes into the caller's list. uCorrdTemp_ is removed
        // again, and the frozen check runs on the whole list, as in the X pass.
        if (lineY.Count > 2)
        {
            foreach (ushort u in lineY)
            {
                if (!intelligenceTipsPos_.Contains(u))
                {
                    intelligenceTipsPos_.Add(u);
                }
            }
            intelligenceTipsPos_.Remove(uCorrdTemp_);
            foreach (ushort u in intelligenceTipsPos_)
            {
                if (bCheckFrozen)
                {
                    if (m_chessesData[(byte)(u >> 8), (byte)u].Frozen != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        lineY.Clear();
        lineX.Clear();
        commonBefore.Clear();
        commonAfter.Clear();
        // Neither axis produced a run of three or more cells, and nothing was added to the
        // caller's list in this call.
        return false;
    }
}
