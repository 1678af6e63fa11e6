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
        byte byX = (byte)(uCoordA_ >> 8);
        byte byY = (byte)uCoordA_;
        //上左下右
        List<ushort> BByX = new List<ushort>();
        List<ushort> BByY = new List<ushort>();
        List<ushort> BByAll = new List<ushort>();
        List<ushort> BYx = new List<ushort>();

        EChessType eType = m_chessesData[byX,byY].ChessType;
        BByX.Add(uCoordA_);
        BByY.Add(uCoordA_);

        //竖排检测
        if (byX != 0)
        {
            byte tempByX = 0;
            for (int x = byX - 1; x >= 0; x--)
            {
                tempByX = (byte)x;
                if (eType == m_chessesData[tempByX, byY].ChessType)
                {
                    BByX.Add((ushort)((tempByX << 8) + byY));
                    continue;
                }
                if (m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_COIN && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_SUPERCOMMON)
                {
                    if (BByY.Count > 1)
                    {
                        EChessType type = EChessType.CHESS_NONE;
                        byte chessX = 0;
                        byte chessY = 0;
                        for (byte i = 0; i < BByY.Count; i++)
                        {
                            chessX = (byte)(BByY[i] >> 8);
                            chessY = (byte)BByY[i];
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
                            BByY.Add((ushort)((tempByX << 8) + byY));
                            continue;
                        }
                        else
                            break;
                    }
                    else
                    {
                        BByY.Add((ushort)((tempByX << 8) + byY));
                        continue;
                    }

                }
                if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_GRAYSKULL)
                {
                    BByX.Add((ushort)((tempByX << 8) + byY));
                    continue;
                }
                break;
            }
        }

        //竖排检测
        BYx.Add(uCoordA_);
        for (byte x = (byte)(byX + 1); x < 7; x++)
        {
            if (eType == m_chessesData[x, byY].ChessType)
            {
                BByX.Add((ushort)((x << 8) + byY));
                continue;
            }
            if (m_chessesData[x, byY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[x, byY].ChessType != EChessType.CHESS_COIN && m_chessesData[x, byY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[x, byY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[x, byY].ChessType != EChessType.CHESS_SUPERCOMMON)
            {
                if (BYx.Count > 1)
                {
                    EChessType type = EChessType.CHESS_NONE;
                    byte tempByx = 0;
                    byte tempByy = 0;
                    for (byte i = 0; i < BYx.Count; i++)
                    {
                        tempByx = (byte)(BYx[i] >> 8);
                        tempByy = (byte)BYx[i];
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
                        BYx.Add((ushort)((x << 8) + byY));
                        continue;
                    }
                    else
                        break;
                }
                else
                {
                    BYx.Add((ushort)((x << 8) + byY));
                    continue;
                }

            }
            if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[x, byY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[x, byY].ChessType == EChessType.CHESS_GRAYSKULL)
            {
                BByX.Add((ushort)((x << 8) + byY));
                continue;
            }
            break;
        }

        EChessType tt = EChessType.CHESS_NONE;
        EChessType lt = EChessType.CHESS_NONE;
        byte t_x = 0;
        byte t_y = 0;
        byte l_x = 0;
        byte l_y = 0;
        for (byte ii = 1; ii < BByY.Count; ii++)
        {
            t_x = (byte)(BByY[ii] >> 8);
            t_y = (byte)BByY[ii];
            if (m_chessesData[t_x, t_y].ChessType != EChessType.CHESS_COMMON)
            {
                tt = m_chessesData[t_x, t_y].ChessType;
            }
        }
        for (byte ii = 1; ii < BYx.Count; ii++)
        {
            l_x = (byte)(BYx[ii] >> 8);
            l_y = (byte)BYx[ii];
            if (m_chessesData[l_x, l_y].ChessType != EChessType.CHESS_COMMON)
            {
                lt = m_chessesData[l_x, l_y].ChessType;
            }
        }
        if (BByY.Count > 2)
        {
            foreach (ushort u in BByY)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        if (BYx.Count > 2)
        {
            foreach (ushort u in BYx)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        if (tt == lt)
        {
            foreach (ushort u in BByY)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
            foreach (ushort u in BYx)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        if (BByX.Count > 2)
        {
            foreach (ushort u in BByX)
            {
                if (!BByAll.Contains(u))
                {
                    BByAll.Add(u);
                }
            }
        }
        BByX.Clear();
        BByY.Clear();
        BYx.Clear();




        BByY.Add(uCoordA_);
        BByX.Add(uCoordA_);
        //横竖检测
        if (byY != 0)
        {
            byte tempByY = 0;
            for (int x = byY - 1; x >= 0; x--)
            {
                tempByY = (byte)x;
                if (eType == m_chessesData[byX, tempByY].ChessType)
                {
                    BByX.Add((ushort)((byX << 8) + tempByY));
                    continue;
                }
                if (m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_COIN && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_SUPERCOMMON)
                {
                    if (BByY.Count > 1)
                    {
                        EChessType type = EChessType.CHESS_NONE;
                        byte chessX = 0;
                        byte chessY = 0;
                        for (byte i = 0; i < BByY.Count; i++)
                        {
                            chessX = (byte)(BByY[i] >> 8);
                            chessY = (byte)BByY[i];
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
                            BByY.Add((ushort)((byX << 8) + tempByY));
                            continue;
                        }
                        else
                            break;
                    }
                    else
                    {
                        BByY.Add((ushort)((byX << 8) + tempByY));
                        continue;
                    }

                }
                if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_GRAYSKULL)
                {
                    BByX.Add((ushort)((byX << 8) + tempByY));
                    continue;
                }
                break;
            }
        }

        //横竖检测
        BYx.Add(uCoordA_);
        for (byte x = (byte)(byY + 1); x < 7; x++)
        {
            if (eType == m_chessesData[byX, x].ChessType)
            {
                BByX.Add((ushort)((byX << 8) + x));
                continue;
            }
            if (m_chessesData[byX, x].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[byX, x].ChessType != EChessType.CHESS_COIN && m_chessesData[byX, x].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[byX, x].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[byX, x].ChessType != EChessType.CHESS_SUPERCOMMON)
            {
                if (BYx.Count > 1)
                {
                    EChessType type = EChessType.CHESS_NONE;
                    byte tempByx = 0;
                    byte tempByy = 0;
                    for (byte i = 0; i < BYx.Count; i++)
                    {
                        tempByx = (byte)(BYx[i] >> 8);
                        tempByy = (byte)BYx[i];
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
                        BYx.Add((ushort)((byX << 8) + x));
                        continue;
                    }
                    else
                        break;
                }
                else
                {
                    BYx.Add((ushort)((byX << 8) + x));
                    continue;
                }

            }
            if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[byX, x].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[byX, x].ChessType == EChessType.CHESS_GRAYSKULL)
            {
                BByX.Add((ushort)((byX << 8) + x));
                continue;
            }
            break;
        }

        EChessType tt1 = EChessType.CHESS_NONE;
        EChessType lt1 = EChessType.CHESS_NONE;
        byte t_x1 = 0;
        byte t_y1 = 0;
        byte l_x1 = 0;
        byte l_y1 = 0;
        for (byte ii = 1; ii < BByY.Count; ii++)
        {
            t_x1 = (byte)(BByY[ii] >> 8);
            t_y1 = (byte)BByY[ii];
            if (m_chessesData[t_x1, t_y1].ChessType != EChessType.CHESS_COMMON)
            {
                tt1 = m_chessesData[t_x1, t_y1].ChessType;
            }
        }
        for (byte ii = 1; ii < BYx.Count; ii++)
        {
            l_x1 = (byte)(BYx[ii] >> 8);
            l_y1 = (byte)BYx[ii];
            if (m_chessesData[l_x1, l_y1].ChessType != EChessType.CHESS_COMMON)
            {
                lt1 = m_chessesData[l_x1, l_y1].ChessType;
            }
        }
        if (BByY.Count > 2)
        {
            foreach (ushort u in BByY)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        if (BYx.Count > 2)
        {
            foreach (ushort u in BYx)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        if (tt1 == lt1)
        {
            foreach (ushort u in BByY)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
            foreach (ushort u in BYx)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        if (BByX.Count > 2)
        {
            foreach (ushort u in BByX)
            {
                if (!BByAll.Contains(u))
                {
                    BByAll.Add(u);
                }
            }
        }
        BByX.Clear();
        BByY.Clear();
        BYx.Clear();
        if (BByAll.Count > 2)
        {
            BByAll.Clear();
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
        byte byX = (byte)(uCoordA_ >> 8);
        byte byY = (byte)uCoordA_;
        //上左下右
        List<ushort> BByX = new List<ushort>();
        List<ushort> BByY = new List<ushort>();
        List<ushort> BYxFirst = new List<ushort>();
        List<ushort> BYx = new List<ushort>();
        if (m_chessesData[byX, byY].Frozen != 0)
        {
            return false;
        }
        EChessType eType = m_chessesData[byX, byY].ChessType;
        BByX.Add(uCoordA_);
        BYxFirst.Add(uCoordA_);

        //竖排检测
        if (byX != 0)
        {
            byte tempByX = 0;
            for (int x = byX - 1; x >= 0; x--)
            {
                tempByX = (byte)x;
                if (bCheckFrozen)
                {
                    if (m_chessesData[tempByX, byY].Frozen != 0)
                    {
                        break;
                    }
                }
                if (eType == m_chessesData[tempByX, byY].ChessType)
                {
                    BByX.Add((ushort)((tempByX << 8) + byY));
                    continue;
                }
                if (m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_COIN && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[tempByX, byY].ChessType != EChessType.CHESS_SUPERCOMMON)
                {
                    if (BYxFirst.Count > 1)
                    {
                        EChessType type = EChessType.CHESS_NONE;
                        byte chessX = 0;
                        byte chessY = 0;
                        for (byte i = 0; i < BYxFirst.Count; i++)
                        {
                            chessX = (byte)(BYxFirst[i] >> 8);
                            chessY = (byte)BYxFirst[i];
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
                            BYxFirst.Add((ushort)((tempByX << 8) + byY));
                            continue;
                        }
                        else
                            break;
                    }
                    else
                        BYxFirst.Add((ushort)((tempByX << 8) + byY));
                }
                else if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[tempByX, byY].ChessType == EChessType.CHESS_GRAYSKULL)
                {
                    BByX.Add((ushort)((tempByX << 8) + byY));
                    continue;
                }
                else
                    break;
            }
        }

        //竖排检测
        BYx.Add(uCoordA_);
        for (byte x = (byte)(byX + 1); x < 7; x++)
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
                BByX.Add((ushort)((x << 8) + byY));
                continue;
            }
            else if (m_chessesData[x, byY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[x, byY].ChessType != EChessType.CHESS_COIN && m_chessesData[x, byY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[x, byY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[x, byY].ChessType != EChessType.CHESS_SUPERCOMMON)
            {
                if (BYx.Count > 1)
                {
                    EChessType type = EChessType.CHESS_NONE;
                    byte tempByx = 0;
                    byte tempByy = 0;
                    for (byte i = 0; i < BYx.Count; i++)
                    {
                        tempByx = (byte)(BYx[i] >> 8);
                        tempByy = (byte)BYx[i];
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
                        BYx.Add((ushort)((x << 8) + byY));
                        continue;
                    }
                    else
                        break;
                }
                else
                    BYx.Add((ushort)((x << 8) + byY));
            }
            else if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[x, byY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[x, byY].ChessType == EChessType.CHESS_GRAYSKULL)
            {
                BByX.Add((ushort)((x << 8) + byY));
                continue;
            }
            else
                break;
        }

        EChessType tt = EChessType.CHESS_NONE;
        EChessType lt = EChessType.CHESS_NONE;
        byte t_x = 0;
        byte t_y = 0;
        byte l_x = 0;
        byte l_y = 0;
        for (byte ii = 1; ii < BYxFirst.Count; ii++)
        {
            t_x = (byte)(BYxFirst[ii] >> 8);
            t_y = (byte)BYxFirst[ii];
            if (m_chessesData[t_x, t_y].ChessType != EChessType.CHESS_COMMON)
            {
                tt = m_chessesData[t_x, t_y].ChessType;
            }
        }
        for (byte ii = 1; ii < BYx.Count; ii++)
        {
            l_x = (byte)(BYx[ii] >> 8);
            l_y = (byte)BYx[ii];
            if (m_chessesData[l_x, l_y].ChessType != EChessType.CHESS_COMMON)
            {
                lt = m_chessesData[l_x, l_y].ChessType;
            }
        }
        if (BYxFirst.Count > 2)
        {
            foreach (ushort u in BYxFirst)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        else if (BYx.Count > 2)
        {
            foreach (ushort u in BYx)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        else if (tt == lt)
        {
            foreach (ushort u in BYxFirst)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
            foreach (ushort u in BYx)
            {
                if (!BByX.Contains(u))
                {
                    BByX.Add(u);
                }
            }
        }
        if (BByX.Count > 2)
        {
            foreach (ushort u in BByX)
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
        BByX.Clear();
        BByY.Clear();
        BYxFirst.Clear();
        BYx.Clear();




        BByY.Add(uCoordA_);
        BYxFirst.Add(uCoordA_);
        //横竖检测
        if (byY != 0)
        {
            byte tempByY = 0;
            for (int x = byY - 1; x >= 0; x--)
            {
                tempByY = (byte)x;
                if (bCheckFrozen)
                {
                    if (m_chessesData[byX, tempByY].Frozen != 0)
                    {
                        break;
                    }
                }
                if (eType == m_chessesData[byX, tempByY].ChessType)
                {
                    BByY.Add((ushort)((byX << 8) + tempByY));
                    continue;
                }
                if (m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_COIN && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[byX, tempByY].ChessType != EChessType.CHESS_SUPERCOMMON)
                {
                    if (BYxFirst.Count > 1)
                    {
                        EChessType type = EChessType.CHESS_NONE;
                        byte chessX = 0;
                        byte chessY = 0;
                        for (byte i = 0; i < BYxFirst.Count; i++)
                        {
                            chessX = (byte)(BYxFirst[i] >> 8);
                            chessY = (byte)BYxFirst[i];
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
                            BYxFirst.Add((ushort)((byX << 8) + tempByY));
                            continue;
                        }
                        else
                            break;
                    }
                    else
                        BYxFirst.Add((ushort)((byX << 8) + tempByY));
                }
                else if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[byX, tempByY].ChessType == EChessType.CHESS_GRAYSKULL)
                {
                    BByY.Add((ushort)((byX << 8) + tempByY));
                    continue;
                }
                else
                    break;
            }
        }

        //横竖检测
        BYx.Add(uCoordA_);
        for (byte x = (byte)(byY + 1); x < 7; x++)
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
                BByY.Add((ushort)((byX << 8) + x));
                continue;
            }
            if (m_chessesData[byX, x].ChessType == EChessType.CHESS_COMMON && eType != EChessType.CHESS_COIN && eType != EChessType.CHESS_GRAYSKULL && eType != EChessType.CHESS_REDSKULL && eType != EChessType.CHESS_SUPERCOMMON
                    || eType == EChessType.CHESS_COMMON && m_chessesData[byX, x].ChessType != EChessType.CHESS_COIN && m_chessesData[byX, x].ChessType != EChessType.CHESS_GRAYSKULL && m_chessesData[byX, x].ChessType != EChessType.CHESS_REDSKULL && m_chessesData[byX, x].ChessType != EChessType.CHESS_SUPERCOMMON)
            {
                if (BYx.Count > 1)
                {
                    EChessType type = EChessType.CHESS_NONE;
                    byte tempByx = 0;
                    byte tempByy = 0;
                    for (byte i = 0; i < BYx.Count; i++)
                    {
                        tempByx = (byte)(BYx[i] >> 8);
                        tempByy = (byte)BYx[i];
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
                        BYx.Add((ushort)((byX << 8) + x));
                        continue;
                    }
                    else
                        break;
                }
                else
                    BYx.Add((ushort)((byX << 8) + x));
            }
            else if (eType == EChessType.CHESS_GRAYSKULL && m_chessesData[byX, x].ChessType == EChessType.CHESS_REDSKULL || eType == EChessType.CHESS_REDSKULL && m_chessesData[byX, x].ChessType == EChessType.CHESS_GRAYSKULL)
            {
                BByY.Add((ushort)((byX << 8) + x));
                continue;
            }
            else
                break;
        }

        EChessType tt1 = EChessType.CHESS_NONE;
        EChessType lt1 = EChessType.CHESS_NONE;
        byte t_x1 = 0;
        byte t_y1 = 0;
        byte l_x1 = 0;
        byte l_y1 = 0;

        for (byte ii = 1; ii < BYxFirst.Count; ii++)
        {
            t_x1 = (byte)(BYxFirst[ii] >> 8);
            t_y1 = (byte)BYxFirst[ii];
            if (m_chessesData[t_x1, t_y1].ChessType != EChessType.CHESS_COMMON)
            {
                tt1 = m_chessesData[t_x1, t_y1].ChessType;
            }
        }
        for (byte ii = 1; ii < BYx.Count; ii++)
        {
            l_x1 = (byte)(BYx[ii] >> 8);
            l_y1 = (byte)BYx[ii];
            if (m_chessesData[l_x1, l_y1].ChessType != EChessType.CHESS_COMMON)
            {
                lt1 = m_chessesData[l_x1, l_y1].ChessType;
            }
        }
        if (BYxFirst.Count > 2)
        {
            foreach (ushort u in BYxFirst)
            {
                if (!BByY.Contains(u))
                {
                    BByY.Add(u);
                }
            }
        }
        else if (BYx.Count > 2)
        {
            foreach (ushort u in BYx)
            {
                if (!BByY.Contains(u))
                {
                    BByY.Add(u);
                }
            }
        }
        else if (tt1 == lt1)
        {
            foreach (ushort u in BYxFirst)
            {
                if (!BByY.Contains(u))
                {
                    BByY.Add(u);
                }
            }
            foreach (ushort u in BYx)
            {
                if (!BByY.Contains(u))
                {
                    BByY.Add(u);
                }
            }
        }
        if (BByY.Count > 2)
        {
            foreach (ushort u in BByY)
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
        BByY.Clear();
        BByX.Clear();
        BYxFirst.Clear();
        BYx.Clear();
        return false;
    }
}
