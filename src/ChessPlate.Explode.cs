/*
 * Works out which board cells each kind of special piece destroys or changes when it goes off. A
 * cell is a ushort key with the row in the high byte and the column in the low byte, used to index
 * m_chessesData, m_diamonds and the position tables. Several methods share one loop: the
 * neighbour, cross, row, column, column-list and random-destroy methods. Each reads triggering
 * pieces from listSrc_ and appends newly hit cells to listDest_, skipping cells already there,
 * locked in m_lockChessName or not Valid. It then overwrites listSrc_ with the hit pieces of its
 * own kind and returns true if there were any. A caller can keep calling with the refilled
 * listSrc_ to chain explosions until false comes back. The random methods draw keys from
 * m_chessName, and a skill config entry found by the piece's SkillId can override their counts and
 * piece types.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ChessPlate : MonoBehaviour
{
    //三消爆or，爆三消
    private bool ThreeExplodeThree(ref List<ushort> listSrc_, ref List<ushort> listDest_)
    {
        // Explodes every red skull or bomb in listSrc_ into the up to eight cells around it. It
        // returns true if any newly hit cell is itself a red skull or bomb. The exploding cell
        // itself is not added to listDest_ here. Example: key 0x0203 gives x = 2, y = 3, whose
        // neighbours run from 0x0102 to 0x0304.
        byte x, y;
        EChessType chessType = EChessType.CHESS_NONE;
        ESpecialChess special = ESpecialChess.NONE;

        bool bHaveBoom = false;
        
        // Collects the red skulls and bombs hit in this round; it replaces listSrc_ at the end, so
        // the next call explodes only these.
        List<ushort> listBombTemp = new List<ushort>();
        foreach (ushort v in listSrc_)
        {
            // The key packs the row in the high byte and the column in the low byte; a cast to
            // byte keeps only the low 8 bits.
            x = (byte)(v >> 8); //row
            y = (byte)(v);  //col
            chessType = m_chessesData[x, y].ChessType;
            special = m_chessesData[x, y].SpecialChess;

            // Red skulls explode exactly like bombs, but only bombs go through ReleaseBomb.
            if (chessType == EChessType.CHESS_REDSKULL || special == ESpecialChess.BOMB)
            {
                if (special == ESpecialChess.BOMB)
                {
                    ReleaseBomb(x, y);
                }

                // Byte arithmetic wraps: x - 1 or y - 1 at index 0 becomes 255, which the != 255
                // tests below treat as off the board. The + 1 values are instead compared with the
                // board constants.
                byte _x0y1 = (byte)(x - 1);
                byte _x2y1 = (byte)(x + 1);
                byte _x1y0 = (byte)(y - 1);
                byte _x1y2 = (byte)(y + 1);

                if (_x0y1 != 255) //不爆边界
                {
                    ushort v0 = (ushort)((_x0y1 << 8) + y);
                    // A cell is taken only if it is not already in listDest_, not locked in
                    // m_lockChessName and Valid. The listDest_ test also stops a bomb from being
                    // queued twice, which is what lets a chain end.
                    if (!(listDest_.Contains(v0)) && !(m_lockChessName.Contains(v0)) && (m_chessesData[_x0y1, y].Valid))
                    {
                        listDest_.Add(v0);
                        // A red skull or bomb caught here is both destroyed and queued as a source
                        // for the next round.
                        if (m_chessesData[_x0y1, y].ChessType == EChessType.CHESS_REDSKULL || 
                            m_chessesData[_x0y1, y].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v0);
                        }
                    }
                }
                // The high byte is bounded by c_chessesCol and the low byte by c_chessesRow. The
                // row and column bombs further down use the same split for their loops.
                if (_x2y1 < c_chessesCol) //不能爆边界
                {
                    ushort v1 = (ushort)((_x2y1 << 8) + y);
                    if (!(listDest_.Contains(v1)) && !(m_lockChessName.Contains(v1)) && m_chessesData[_x2y1, y].Valid)
                    {
                        listDest_.Add(v1);
                        if (m_chessesData[_x2y1, y].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x2y1, y].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v1);
                        }
                    }
                }
                if (_x1y0 != 255) //不爆边界
                {
                    ushort v2 = (ushort)((x << 8) + _x1y0);
                    if (!(listDest_.Contains(v2)) && !(m_lockChessName.Contains(v2)) && m_chessesData[x, _x1y0].Valid)
                    {
                        listDest_.Add(v2);
                        if (m_chessesData[x, _x1y0].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[x, _x1y0].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v2);
                        }
                    }
                }
                
                if (_x1y2 < c_chessesRow) //不能爆边界
                {
                    ushort v3 = (ushort)((x << 8) + _x1y2);
                    if (!(listDest_.Contains(v3)) && !(m_lockChessName.Contains(v3)) && m_chessesData[x, _x1y2].Valid)
                    {
                        listDest_.Add(v3);
                        if (m_chessesData[x, _x1y2].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[x, _x1y2].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v3);
                        }
                    }
                }

                // A diagonal needs both of its offsets on the board. At (0, 0), for example, only
                // the x + 1, y + 1 diagonal passes its test.
                if (_x0y1 != 255 && _x1y0 != 255)
                {
                    ushort v4 = (ushort)((_x0y1 << 8) + _x1y0);
                    if (!(listDest_.Contains(v4)) && !(m_lockChessName.Contains(v4)) && m_chessesData[_x0y1, _x1y0].Valid)
                    {
                        listDest_.Add(v4);
                        if (m_chessesData[_x0y1, _x1y0].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x0y1, _x1y0].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v4);
                        }
                    }
                }
                
                if (_x0y1 != 255 && _x1y2 < c_chessesRow)
                {
                    ushort v5 = (ushort)((_x0y1 << 8) + _x1y2);
                    if (!(listDest_.Contains(v5)) && !(m_lockChessName.Contains(v5)) && m_chessesData[_x0y1, _x1y2].Valid)
                    {
                        listDest_.Add(v5);
                        if (m_chessesData[_x0y1, _x1y2].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x0y1, _x1y2].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v5);
                        }
                    }
                }
                
                if (_x2y1 < c_chessesCol && _x1y0 != 255)
                {
                    ushort v6 = (ushort)((_x2y1 << 8) + _x1y0);
                    if (!(listDest_.Contains(v6)) && !(m_lockChessName.Contains(v6)) && m_chessesData[_x2y1, _x1y0].Valid)
                    {
                        listDest_.Add(v6);
                        if (m_chessesData[_x2y1, _x1y0].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x2y1, _x1y0].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v6);
                        }
                    }
                }
                
                if (_x2y1 < c_chessesCol && _x1y2 < c_chessesRow)
                {
                    ushort v7 = (ushort)((_x2y1 << 8) + _x1y2);
                    if (!(listDest_.Contains(v7)) && !(m_lockChessName.Contains(v7)) && m_chessesData[_x2y1, _x1y2].Valid)
                    {
                        listDest_.Add(v7);
                        if (m_chessesData[_x2y1, _x1y2].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x2y1, _x1y2].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v7);
                        }
                    }
                }
            }
        }

        // Only newly hit bombs survive in listSrc_. A source with no bomb among its fresh
        // neighbours leaves it empty, and an empty listSrc_ on entry returns false with listDest_
        // unchanged.
        listSrc_.Clear();
        foreach (ushort vb in listBombTemp) //炸掉的炸弹变成少部分被炸对象，multimapp slow
        {
            listSrc_.Add(vb);
        }

        return bHaveBoom;
    }
    private bool ThreeExplodeThree(ref List<ushort> listSrc_, ref List<ushort> listDest_, ushort explodePos_)
    {
        // Runs the same neighbour explosion as the overload above, with two differences. The cell
        // whose key equals explodePos_ also explodes even if it is an ordinary piece, and
        // ReleaseBomb is not called for bombs.
        byte x, y;
        EChessType chessType = EChessType.CHESS_NONE;
        ESpecialChess special = ESpecialChess.NONE;

        bool bHaveBoom = false;

        List<ushort> listBombTemp = new List<ushort>();
        for (byte i = 0; i < listSrc_.Count; i++)
        {
            x = (byte)(listSrc_[i] >> 8); //row
            y = (byte)(listSrc_[i]);  //col
            chessType = m_chessesData[x, y].ChessType;
            special = m_chessesData[x, y].SpecialChess;

            // explodePos_ matters in later rounds only if that cell was itself queued there as a
            // newly hit red skull or bomb, since listSrc_ then holds nothing else.
            if (chessType == EChessType.CHESS_REDSKULL || special == ESpecialChess.BOMB || 
                explodePos_ == listSrc_[i])
            {
                // Out-of-board neighbours are filtered the same way as above: a wrapped 255 marks
                // a missing row or column, and the + 1 values are checked against the board
                // constants.
                byte _x0y1 = (byte)(x - 1);
                byte _x2y1 = (byte)(x + 1);
                byte _x1y0 = (byte) (y - 1);
                byte _x1y2 = (byte)(y + 1);

                if (_x0y1 != 255) //不爆边界
                {
                    ushort v0 = (ushort)((_x0y1 << 8) + y);
                    // Same eligibility rule: not yet in listDest_, not locked, and Valid.
                    if (!(listDest_.Contains(v0)) && !(m_lockChessName.Contains(v0)) && m_chessesData[_x0y1, y].Valid)
                    {
                        listDest_.Add(v0);
                        if (m_chessesData[_x0y1, y].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x0y1, y].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v0);
                        }
                    }
                }
                if (_x2y1 < c_chessesCol) //不能爆边界
                {
                    ushort v1 = (ushort)((_x2y1 << 8) + y);
                    if (!(listDest_.Contains(v1)) && !(m_lockChessName.Contains(v1)) && m_chessesData[_x2y1, y].Valid)
                    {
                        listDest_.Add(v1);
                        if (m_chessesData[_x2y1, y].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x2y1, y].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v1);
                        }
                    }
                }
                if (_x1y0 != 255) //不爆边界
                {
                    ushort v2 = (ushort)((x << 8) + _x1y0);
                    if (!(listDest_.Contains(v2)) && !(m_lockChessName.Contains(v2)) && m_chessesData[x, _x1y0].Valid)
                    {
                        listDest_.Add(v2);
                        if (m_chessesData[x, _x1y0].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[x, _x1y0].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v2);
                        }
                    }
                }

                if (_x1y2 < c_chessesRow) //不能爆边界
                {
                    ushort v3 = (ushort)((x << 8) + _x1y2);
                    if (!(listDest_.Contains(v3)) && !(m_lockChessName.Contains(v3)) && m_chessesData[x, _x1y2].Valid)
                    {
                        listDest_.Add(v3);
                        if (m_chessesData[x, _x1y2].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[x, _x1y2].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v3);
                        }
                    }
                }

                if (_x0y1 != 255 && _x1y0 != 255)
                {
                    ushort v4 = (ushort)((_x0y1 << 8) + _x1y0);
                    if (!(listDest_.Contains(v4)) && !(m_lockChessName.Contains(v4)) && m_chessesData[_x0y1, _x1y0].Valid)
                    {
                        listDest_.Add(v4);
                        if (m_chessesData[_x0y1, _x1y0].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x0y1, _x1y0].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v4);
                        }
                    }
                }

                if (_x0y1 != 255 && _x1y2 < c_chessesRow)
                {
                    ushort v5 = (ushort)((_x0y1 << 8) + _x1y2);
                    if (!(listDest_.Contains(v5)) && !(m_lockChessName.Contains(v5)) && m_chessesData[_x0y1, _x1y2].Valid)
                    {
                        listDest_.Add(v5);
                        if (m_chessesData[_x0y1, _x1y2].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x0y1, _x1y2].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v5);
                        }
                    }
                }

                if (_x2y1 < c_chessesCol && _x1y0 != 255)
                {
                    ushort v6 = (ushort)((_x2y1 << 8) + _x1y0);
                    if (!(listDest_.Contains(v6)) && !(m_lockChessName.Contains(v6)) && m_chessesData[_x2y1, _x1y0].Valid)
                    {
                        listDest_.Add(v6);
                        if (m_chessesData[_x2y1, _x1y0].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x2y1, _x1y0].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v6);
                        }
                    }
                }

                if (_x2y1 < c_chessesCol && _x1y2 < c_chessesRow)
                {
                    ushort v7 = (ushort)((_x2y1 << 8) + _x1y2);
                    if (!(listDest_.Contains(v7)) && !(m_lockChessName.Contains(v7)) && m_chessesData[_x2y1, _x1y2].Valid)
                    {
                        listDest_.Add(v7);
                        if (m_chessesData[_x2y1, _x1y2].ChessType == EChessType.CHESS_REDSKULL ||
                            m_chessesData[_x2y1, _x1y2].SpecialChess == ESpecialChess.BOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(v7);
                        }
                    }
                }
            }
        }
        
        // Hit red skulls and bombs become the next round's sources; an empty list here makes the
        // method return false.
        listSrc_.Clear();
        foreach (ushort vb in listBombTemp) //炸掉的炸弹变成少部分被炸对象，multimapp slow
        {
            listSrc_.Add(vb);
        }

        return bHaveBoom;
    }
    
    //十字炸弹炸or，爆十字炸弹
    private bool CrossBombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_)
    {
        // For each cross bomb in listSrc_, plays ReleaseCross and adds two lines of cells built
        // from its key to listDest_. It chains only on further CROSSBOMB pieces.
        byte x, y;
        ESpecialChess special = ESpecialChess.NONE;
        bool bHaveBoom = false;
        List<ushort> listBombTemp = new List<ushort>();
        for (byte i = 0; i < listSrc_.Count; i++)
        {
            x = (byte)(listSrc_[i] >> 8); //row
            y = (byte)(listSrc_[i]);  //col
            special = m_chessesData[x, y].SpecialChess;

            if (special == ESpecialChess.CROSSBOMB)
            {
                ReleaseCross(x, y);

                // incre is the key's distance from the value ChessOriginName returns for it.
                ushort v0 = ChessOriginName(listSrc_[i]);
                ushort incre = (ushort)(listSrc_[i] - v0);
                ushort chessname1, chessname2;
                byte _x1, _y1, _x2, _y2;
                // Both lines are walked for c_chessesCol steps. chessname1 adds j to v0, and
                // chessname2 puts j in the high byte with incre as the low byte.
                for (ushort j = 0; j < c_chessesCol; j++)
                {
                    chessname1 = (ushort)(v0 + j);
                    // Example: if v0 were 0x0200 for key 0x0203, incre is 3, and j = 1 gives
                    // chessname1 = 0x0201 and chessname2 = 0x0103.
                    chessname2 = (ushort)((256 * j) + incre);
                    _x1 = (byte)(chessname1 >> 8);
                    _y1 = (byte)(chessname1);
                    _x2 = (byte)(chessname2 >> 8);
                    _y2 = (byte)(chessname2);

                    // Same eligibility rule as the neighbour explosion. Bombs of other kinds
                    // caught here are destroyed but not queued by this method.
                    if (!(listDest_.Contains(chessname1)) && !(m_lockChessName.Contains(chessname1)) &&
                      m_chessesData[_x1, _y1].Valid)
                    {
                        listDest_.Add(chessname1);
                        if (m_chessesData[_x1, _y1].SpecialChess == ESpecialChess.CROSSBOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(chessname1);
                        }
                    }
                    if (!(listDest_.Contains(chessname2)) && !(m_lockChessName.Contains(chessname2)) &&
                        m_chessesData[_x2, _y2].Valid)
                    {
                        listDest_.Add(chessname2);
                        if (m_chessesData[_x2, _y2].SpecialChess == ESpecialChess.CROSSBOMB)
                        {
                            bHaveBoom = true;
                            listBombTemp.Add(chessname2);
                        }
                    }
                }
            }
        }

        // Hit cross bombs become the next round's sources.
        listSrc_.Clear();
        foreach (ushort v in listBombTemp)
        {
            listSrc_.Add(v);
        }

        return bHaveBoom;
    }
    
    //x炸弹
    private bool XBombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_)
    {
        bool bHaveBoom = false;

        return bHaveBoom;
    }
    
    //L炸弹
    private bool LBombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_)
    {
        bool bHaveBoom = false;
        return bHaveBoom;
    }

    //SpecialBomb炸or，爆SpecialBomb
    private bool SpecialBombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_, ref bool bHaveExplode_)
    {
        // Hands each SPECIALBOMB in listSrc_ to DestroyTypeChess along with its piece type, and
        // returns true if any of those calls returned true. listDest_ and bHaveExplode_ are passed
        // straight through for that call to fill.
        byte _x, _y;
        EChessType _chesstype = EChessType.CHESS_NONE;
        ESpecialChess _special = ESpecialChess.NONE;

        bool bHaveBomb = false;
        List<ushort> listBombTemp = new List<ushort>();
        
        for (byte i = 0; i < listSrc_.Count; i++)
        {
            _x = (byte)(listSrc_[i] >> 8);
            _y = (byte)(listSrc_[i]);
            _special = m_chessesData[_x, _y].SpecialChess;
            _chesstype = m_chessesData[_x, _y].ChessType;
            
            if (_special == ESpecialChess.SPECIALBOMB)
            {
                if(DestroyTypeChess(_chesstype, _special, ref listDest_, ref bHaveExplode_))
                    bHaveBomb = true;
            }
        }

        // Nothing is put into listBombTemp here, so listSrc_ comes back empty and a chain loop
        // stops after this call.
        listSrc_.Clear();
        foreach (ushort v in listBombTemp)
        {
            listSrc_.Add(v);
        }

        return bHaveBomb;
    }

    //TYPEBOMB炸or，爆TYPEBOMB
    private bool TypeBombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_, ref bool bHaveExplode_, ESpecialChess boomSpecialChess = ESpecialChess.TYPEBOMB)
    {
        // Works like SpecialBombExplode but for TYPEBOMB pieces, passing each one's type to
        // DestroyTypeChessEffect with a last argument of -1.
        byte _x, _y;
        EChessType _chesstype = EChessType.CHESS_NONE;
        ESpecialChess _special = ESpecialChess.NONE;

        bool bHaveBomb = false;
        List<ushort> listBombTemp = new List<ushort>();

        for (byte i = 0; i < listSrc_.Count; i++)
        {
            _x = (byte)(listSrc_[i] >> 8);
            _y = (byte)(listSrc_[i]);
            _special = m_chessesData[_x, _y].SpecialChess;
            _chesstype = m_chessesData[_x, _y].ChessType;

            if (_special == ESpecialChess.TYPEBOMB)
            {
                if (DestroyTypeChessEffect(_chesstype, _special, ref listDest_, ref bHaveExplode_, -1))
                    bHaveBomb = true;
            }
        }

        // listBombTemp stays empty here too, so listSrc_ is emptied on return.
        listSrc_.Clear();
        foreach (ushort v in listBombTemp)
        {
            listSrc_.Add(v);
        }

        return bHaveBomb;
    }

    //Random8Bomb炸or，爆Random8Bomb，不会炸到炸弹随机位置
    private bool Random8BombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_, ref bool bHaveExplode_)
    {
        // For each RANDOM8BOMB in listSrc_, resets a number of randomly drawn plain cells to
        // another piece type and shows an effect on each. Those cells are not added to listDest_.
        // bHaveBomb is never set, so the method returns false and listSrc_ comes back empty.
        byte _x, _y;
        EChessType _chesstype = EChessType.CHESS_NONE;
        ESpecialChess _special = ESpecialChess.NONE;

        bool bHaveBomb = false;
        List<ushort> listBombTemp = new List<ushort>();

        for (byte i = 0; i < listSrc_.Count; i++)
        {
            _x = (byte)(listSrc_[i] >> 8);
            _y = (byte)(listSrc_[i]);
            _special = m_chessesData[_x, _y].SpecialChess;
            _chesstype = m_chessesData[_x, _y].ChessType;

            if (_special == ESpecialChess.RANDOM8BOMB)
            {
                // Without a config entry for the bomb's SkillId, 8 cells become CHESS_YELLOW.
                byte otherNum = 8;
                EChessType changeChess = EChessType.CHESS_YELLOW;
                SkillConf tempSkillConf = new SkillConf();
                if (SkillConfigManager.Instance().getSkillConfById(m_chessesData[_x, _y].SkillId, out tempSkillConf))//技能配置表中可以指定
                {
                    otherNum = tempSkillConf.effectChessNum;
                    // An effectChess[0] of 0 means a random type. The int overload of Random.Range
                    // excludes its upper bound, so the cast value is 1, 2 or 3.
                    if (tempSkillConf.effectChess[0] == 0)
                    {
                        changeChess = (EChessType)Random.Range(1, 4);
                    }
                    else
                    {
                        changeChess = (EChessType)tempSkillConf.effectChess[0];
                    }
                }

                byte _otherx = 0;
                byte _othery = 0;
                int _index = 0;
                byte _whileTimes = 0;

                for (byte j = 0; j < otherNum; j++)
                {
                    // The draw is an index from 0 to 47 into m_chessName, whose entries are cell
                    // keys in the same row/column packing.
                    _index = Random.Range(0, 48);
                    _otherx = (byte)(m_chessName[_index] >> 8);
                    _othery = (byte)(m_chessName[_index]);
                    // Re-draws while the cell is already in listDest_, locked, not Valid, or holds
                    // any special piece.
                    while (listDest_.Contains(m_chessName[_index]) || m_lockChessName.Contains(m_chessName[_index])
                            || !m_chessesData[_otherx, _othery].Valid 
                            || m_chessesData[_otherx, _othery].SpecialChess != ESpecialChess.NONE)
                    {
                        _index = Random.Range(0, 48);
                        _otherx = (byte)(m_chessName[_index] >> 8);
                        _othery = (byte)(m_chessName[_index]);
                        // _whileTimes counts re-draws for one pick and is reset after each
                        // success. After more than 100 failed re-draws, the inner while and then
                        // the whole pick loop stop, so fewer than otherNum cells may change when
                        // few cells qualify.
                        _whileTimes++;
                        if (_whileTimes > 100)
                        {
                            break;
                        }
                    }
                    if (_whileTimes > 100)
                    {
                        break;
                    }
                    _whileTimes = 0;
                    // The Release20 effect is parented to the plate and given unit scale. It sits
                    // at the cell's local position with z = -10 and is destroyed after one second.
                    GameObject goEffect = (GameObject)Instantiate(m_fightScore.Release20, m_diamondPos[_otherx, _othery], Quaternion.identity);
                    goEffect.transform.parent = m_chessPlate.transform;
                    goEffect.transform.localScale = new Vector3(1, 1, 1);
                    goEffect.transform.localPosition = new Vector3(m_diamondLocalPos[_otherx, _othery].x, m_diamondLocalPos[_otherx, _othery].y, -10);
                    DestroyObject(goEffect, 1);
                    // ResetOneChess receives the drawn cell's diamond, changeChess and
                    // ESpecialChess.NONE.
                    ResetOneChess(_otherx, _othery, m_diamonds[_otherx, _othery], changeChess, ESpecialChess.NONE);
                }
            }
        }
        listSrc_.Clear();
        foreach (ushort v in listBombTemp)
        {
            listSrc_.Add(v);
        }

        return bHaveBomb;
    }

    private bool Random6DestroyBombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_, ref bool bHaveExplode_)
    {
        // For each RANDOM6DESTROYBOMB in listSrc_, destroys a number of randomly drawn cells and
        // tags each with the RANDOM6DESTROY effect. Any RANDOM6DESTROYBOMB it draws is chained.
        byte _x, _y;
        EChessType _chesstype = EChessType.CHESS_NONE;
        ESpecialChess _special = ESpecialChess.NONE;

        bool bHaveBomb = false;
        List<ushort> listBombTemp = new List<ushort>();

        for (byte i = 0; i < listSrc_.Count; i++)
        {
            _x = (byte)(listSrc_[i] >> 8);
            _y = (byte)(listSrc_[i]);
            _special = m_chessesData[_x, _y].SpecialChess;
            _chesstype = m_chessesData[_x, _y].ChessType;

            if (_special == ESpecialChess.RANDOM6DESTROYBOMB)
            {
                byte _otherx = 0;
                byte _othery = 0;
                int _index = 0;
                byte _whileTimes = 0;

                // Six cells by default; a config entry for the bomb's SkillId can set another
                // count through effectChessNum.
                byte _destroy6num = 6;
                SkillConf tempSkillConf = new SkillConf();
                if (SkillConfigManager.Instance().getSkillConfById(m_chessesData[_x, _y].SkillId, out tempSkillConf))//技能配置表中可以指定
                {
                    _destroy6num = tempSkillConf.effectChessNum;
                }

                for (byte j = 0; j < _destroy6num; j++)
                {
                    _index = Random.Range(0, 48);
                    _otherx = (byte)(m_chessName[_index] >> 8);
                    _othery = (byte)(m_chessName[_index]);
                    // Unlike the recolouring methods, special pieces may be drawn here. Each pick
                    // goes into listDest_, so the listDest_ test keeps picks distinct within one
                    // bomb and across bombs.
                    while (listDest_.Contains(m_chessName[_index]) || m_lockChessName.Contains(m_chessName[_index])
                            || !m_chessesData[_otherx, _othery].Valid)
                    {
                        _index = Random.Range(0, 48);
                        _otherx = (byte)(m_chessName[_index] >> 8);
                        _othery = (byte)(m_chessName[_index]);
                        // After more than 100 re-draws for one pick, both loops stop and this bomb
                        // destroys fewer cells than asked.
                        _whileTimes++;
                        if (_whileTimes > 100)
                        {
                            break;
                        }
                    }
                    if (_whileTimes > 100)
                    {
                        break;
                    }
                    _whileTimes = 0;
                    // The effect tag is written to the cell's data before its key joins listDest_.
                    m_chessesData[_otherx, _othery].DestroyEffect = EDestroyEffect.RANDOM6DESTROY;
                    listDest_.Add(m_chessName[_index]);
                    // A drawn RANDOM6DESTROYBOMB is both destroyed and queued for the next round.
                    if (m_chessesData[_otherx, _othery].SpecialChess == ESpecialChess.RANDOM6DESTROYBOMB)
                    {
                        listBombTemp.Add(m_chessName[_index]);
                        bHaveBomb = true;
                    }
                }
            }
        }

        listSrc_.Clear();
        foreach (ushort v in listBombTemp)
        {
            listSrc_.Add(v);
        }

        return bHaveBomb;
    }

    //行炸弹
    private bool DestroyRowBombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_, ref bool bHaveExplode_)
    {
        // For each DESTROYROWBOMB in listSrc_, plays ReleaseDestroyRow and adds c_chessesRow
        // consecutive keys, starting at ChessOriginName's value, to listDest_. It chains on
        // further row bombs.
        byte x, y;
        EChessType chessType = EChessType.CHESS_NONE;
        ESpecialChess special = ESpecialChess.NONE;

        bool bHaveBoom = false;
        List<ushort> listBombTemp = new List<ushort>();

        for (byte i = 0; i < listSrc_.Count; i++)
        {
            x = (byte)(listSrc_[i] >> 8); //row
            y = (byte)(listSrc_[i]);  //col
            special = m_chessesData[x, y].SpecialChess;
            chessType = m_chessesData[x, y].ChessType;

            if (special == ESpecialChess.DESTROYROWBOMB)
            {
                ReleaseDestroyRow(x, y);

                byte _x = 0;
                byte _y = 0;
                ushort chessname = 0;
                ushort v0 = ChessOriginName(listSrc_[i]);
                for (byte j = 0; j < c_chessesRow; j++)
                {
                    // Adding j changes only the low byte while the sum stays under 256. Example:
                    // with v0 = 0x0300 and c_chessesRow of 7, keys 0x0300 to 0x0306 are tried.
                    chessname = (ushort)(v0 + j);
                    _x = (byte)(chessname >> 8);
                    _y = (byte)(chessname);

                    // A row bomb already in listDest_ is skipped, so bombs in the same row do not
                    // keep re-queuing each other.
                    if (!(listDest_.Contains(chessname)) && !(m_lockChessName.Contains(chessname)) &&
                            m_chessesData[_x, _y].Valid)
                    {
                        listDest_.Add(chessname);
                        if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.DESTROYROWBOMB)
                        {
                            listBombTemp.Add(chessname);
                            bHaveBoom = true;
                        }
                    }
                }
            }
        }
        // Hit row bombs become the next round's sources.
        listSrc_.Clear();

        foreach (ushort v in listBombTemp)
        {
            listSrc_.Add(v);
        }

        return bHaveBoom;
    }

    //col炸弹
    private bool DestroyColBombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_, ref bool bHaveExplode_)
    {
        // Column counterpart of the row bomb. Each key keeps incre, the source key minus
        // ChessOriginName's value, as its low byte and takes j from 0 to c_chessesCol - 1 as its
        // high byte.
        byte x, y;
        EChessType chessType = EChessType.CHESS_NONE;
        ESpecialChess special = ESpecialChess.NONE;

        bool bHaveBoom = false;
        List<ushort> listBombTemp = new List<ushort>();

        for (byte i = 0; i < listSrc_.Count; i++)
        {
            x = (byte)(listSrc_[i] >> 8); //row
            y = (byte)(listSrc_[i]);  //col
            special = m_chessesData[x, y].SpecialChess;
            chessType = m_chessesData[x, y].ChessType;

            if (special == ESpecialChess.DESTROYCOLBOMB)
            {
                ReleaseDestroyCol(x, y);

                byte _x = 0;
                byte _y = 0;
                ushort chessname = 0;
                ushort v0 = ChessOriginName(listSrc_[i]);
                ushort incre = (ushort)(listSrc_[i] - v0);
                for (ushort j = 0; j < c_chessesCol; j++)
                {
                    // Example: for key 0x0305 with v0 = 0x0300, incre is 5 and the keys run
                    // 0x0005, 0x0105, 0x0205 and onward.
                    chessname = (ushort)((256 * j) + incre);
                    _x = (byte)(chessname >> 8);
                    _y = (byte)(chessname);

                    if (!(listDest_.Contains(chessname)) && !(m_lockChessName.Contains(chessname)) &&
                            m_chessesData[_x, _y].Valid)
                    {
                        listDest_.Add(chessname);
                        // Only column bombs are queued for the next round; other specials caught
                        // here are just destroyed.
                        if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.DESTROYCOLBOMB)
                        {
                            listBombTemp.Add(chessname);
                            bHaveBoom = true;
                        }
                    }
                }
            }
        }
        listSrc_.Clear();

        foreach (ushort v in listBombTemp)
        {
            listSrc_.Add(v);
        }

        return bHaveBoom;
    }

    //归零炸弹
    private void MakeCommonExplode(List<ushort> listSrc_)
    {
        // For each CREATECOMMON piece in listSrc_, rebuilds a number of randomly drawn plain cells
        // as a new piece type through CreateOneChess. It returns nothing and does not change
        // listSrc_ or any destroy list.
        byte x, y;
        for (byte i = 0; i < listSrc_.Count; i++)
        {
            x = (byte)(listSrc_[i] >> 8); //row
            y = (byte)(listSrc_[i]);  //col
            if (m_chessesData[x, y].SpecialChess == ESpecialChess.CREATECOMMON)  //归零
            {
                byte _x = 0;
                byte _y = 0;
                int _index = 0;
                byte _whileTimes = 0;

                // Defaults are 5 cells of CHESS_COMMON. A config entry replaces both, and its
                // effectChess[0] is cast straight to the type, with no random case for 0.
                EChessType createChessType = EChessType.CHESS_COMMON;
                byte createChessNum = 5;
                SkillConf tempSkillConf = new SkillConf();
                if (SkillConfigManager.Instance().getSkillConfById(m_chessesData[x, y].SkillId, out tempSkillConf))//技能配置表中可以指定
                {
                    createChessType = (EChessType)tempSkillConf.effectChess[0];
                    createChessNum = tempSkillConf.effectChessNum;
                }

                for (byte j = 0; j < createChessNum; j++)
                {
                    _index = Random.Range(0, 48);
                    _x = (byte)(m_chessName[_index] >> 8);
                    _y = (byte)(m_chessName[_index]);
                    // Excludes the cells in listSrc_ rather than a destroy list, as well as
                    // locked, not Valid and special cells.
                    while (listSrc_.Contains(m_chessName[_index]) || m_lockChessName.Contains(m_chessName[_index]) 
                        || !m_chessesData[_x, _y].Valid || m_chessesData[_x, _y].SpecialChess != ESpecialChess.NONE)
                    {
                        _index = Random.Range(0, 48);
                        _x = (byte)(m_chessName[_index] >> 8);
                        _y = (byte)(m_chessName[_index]);
                        _whileTimes++;
                        // More than 100 re-draws for one pick stops both loops, so fewer cells may
                        // be rebuilt.
                        if(_whileTimes > 100)
                        {
                            break;
                        }
                    }
                    if(_whileTimes > 100)
                    {
                        break;
                    }
                    _whileTimes = 0;
                    // Valid is cleared before CreateOneChess. If it is still false afterwards, the
                    // while test above skips this cell on later picks.
                    m_chessesData[_x, _y].Valid = false;
                    CreateOneChess(_x, _y, m_diamonds[_x, _y], createChessType);
                }
            }
        }
    }

    //列1炸弹
    private bool Col1BombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_) 
    {
        // For each COL1BOMB in listSrc_, plays ReleaseCol1 and then adds the cells of one preset
        // key list to listDest_. The list is one of m_destroyCol1 to m_destroyCol7, chosen by
        // m_fightScore.DestoryChessCol. It chains on further COL1BOMB pieces.
        byte x, y;
        ESpecialChess special = ESpecialChess.NONE;

        bool bHaveBoom = false;
        List<ushort> listBombTemp = new List<ushort>();
        for (byte i = 0; i < listSrc_.Count; i++)
        {
            x = (byte)(listSrc_[i] >> 8); //row
            y = (byte)(listSrc_[i]);  //col
            special = m_chessesData[x, y].SpecialChess;

            if (special == ESpecialChess.COL1BOMB)
            {
                ReleaseCol1(x, y);

                // The seven tests compare against distinct values, so at most one list is used per
                // bomb. A value outside 1 to 7 still plays ReleaseCol1 but adds no cells.
                if (m_fightScore.DestoryChessCol == 1) //列1有特效
                {
                    byte _x = 0;
                    byte _y = 0;
                    foreach (ushort v in m_destroyCol1)
                    {
                        _x = (byte)(v >> 8);
                        _y = (byte)(v);

                        // Same eligibility rule: not yet in listDest_, not locked, and Valid.
                        if (!(listDest_.Contains(v)) && !(m_lockChessName.Contains(v)) &&
                                m_chessesData[_x, _y].Valid)
                        {
                            listDest_.Add(v);
                            if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.COL1BOMB)
                            {
                                bHaveBoom = true;
                                listBombTemp.Add(v);
                            }
                        }
                    }
                }
                // The second list is handled exactly like the first, including queuing any
                // COL1BOMB it catches.
                if (m_fightScore.DestoryChessCol == 2) //列2有特效
                {
                    byte _x = 0;
                    byte _y = 0;
                    foreach (ushort v in m_destroyCol2)
                    {
                        _x = (byte)(v >> 8);
                        _y = (byte)(v);

                        if (!(listDest_.Contains(v)) && !(m_lockChessName.Contains(v)) &&
                                m_chessesData[_x, _y].Valid)
                        {
                            listDest_.Add(v);
                            if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.COL1BOMB)
                            {
                                bHaveBoom = true;
                                listBombTemp.Add(v);
                            }
                        }
                    }
                }
                if (m_fightScore.DestoryChessCol == 3) //列3有特效
                {
                    byte _x = 0;
                    byte _y = 0;
                    foreach (ushort v in m_destroyCol3)
                    {
                        _x = (byte)(v >> 8);
                        _y = (byte)(v);

                        if (!(listDest_.Contains(v)) && !(m_lockChessName.Contains(v)) &&
                                m_chessesData[_x, _y].Valid)
                        {
                            listDest_.Add(v);
                            if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.COL1BOMB)
                            {
                                bHaveBoom = true;
                                listBombTemp.Add(v);
                            }
                        }
                    }
                }
                // The remaining branches repeat the same steps for lists 4 to 7.
                if (m_fightScore.DestoryChessCol == 4) //列4有特效，这个算中间列
                {
                    byte _x = 0;
                    byte _y = 0;
                    foreach (ushort v in m_destroyCol4)
                    {
                        _x = (byte)(v >> 8);
                        _y = (byte)(v);

                        if (!(listDest_.Contains(v)) && !(m_lockChessName.Contains(v)) &&
                                m_chessesData[_x, _y].Valid)
                        {
                            listDest_.Add(v);
                            if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.COL1BOMB)
                            {
                                bHaveBoom = true;
                                listBombTemp.Add(v);
                            }
                        }
                    }
                }
                if (m_fightScore.DestoryChessCol == 5) //列5有特效
                {
                    byte _x = 0;
                    byte _y = 0;
                    foreach (ushort v in m_destroyCol5)
                    {
                        _x = (byte)(v >> 8);
                        _y = (byte)(v);

                        if (!(listDest_.Contains(v)) && !(m_lockChessName.Contains(v)) &&
                                m_chessesData[_x, _y].Valid)
                        {
                            listDest_.Add(v);
                            if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.COL1BOMB)
                            {
                                bHaveBoom = true;
                                listBombTemp.Add(v);
                            }
                        }
                    }
                }
                if (m_fightScore.DestoryChessCol == 6) //列6有特效
                {
                    byte _x = 0;
                    byte _y = 0;
                    foreach (ushort v in m_destroyCol6)
                    {
                        _x = (byte)(v >> 8);
                        _y = (byte)(v);

                        if (!(listDest_.Contains(v)) && !(m_lockChessName.Contains(v)) &&
                                m_chessesData[_x, _y].Valid)
                        {
                            listDest_.Add(v);
                            if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.COL1BOMB)
                            {
                                bHaveBoom = true;
                                listBombTemp.Add(v);
                            }
                        }
                    }
                }
                if (m_fightScore.DestoryChessCol == 7) //列7有特效
                {
                    byte _x = 0;
                    byte _y = 0;
                    foreach (ushort v in m_destroyCol7)
                    {
                        _x = (byte)(v >> 8);
                        _y = (byte)(v);

                        if (!(listDest_.Contains(v)) && !(m_lockChessName.Contains(v)) &&
                                m_chessesData[_x, _y].Valid)
                        {
                            listDest_.Add(v);
                            if (m_chessesData[_x, _y].SpecialChess == ESpecialChess.COL1BOMB)
                            {
                                bHaveBoom = true;
                                listBombTemp.Add(v);
                            }
                        }
                    }
                }
            }
        }

        // Hit COL1BOMB pieces become the next round's sources. Unless DestoryChessCol changes
        // between calls, they select the same list, whose eligible cells are already in listDest_,
        // so a second round adds nothing and returns false.
        listSrc_.Clear();

        foreach (ushort v in listBombTemp)
        {
            listSrc_.Add(v);
        }

        return bHaveBoom;
    }
}
