/*
 * Runs the board's special-piece side effects and score visuals: chain explosions of column and
 * row bombs, the effect objects that mark each blast, flying score icons and number popups,
 * weighted random picks, clearing and recolouring by type, and the combo banners. Cells travel as
 * ushort names, with the column in the high byte and the row in the low byte, and each name is
 * read back through m_chessesData and filtered by m_lockChessName and the cell's Valid flag before
 * it is collected. Each bomb explode method fills a destination list with the cells its blasts hit
 * and replaces the source list with the newly hit bombs of the same kind, so repeating the call
 * follows a chain. CalcRowCol must fill the row and column lists before any explode method reads
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ChessPlate : MonoBehaviour
{


    /// <summary>
    /// One step of a COL24BOMB chain. Each COL24BOMB cell in listSrc_ plays its effect and adds the
    /// cells of m_destroyCol24 to listDest_. On return, listSrc_ holds only the newly reached
    /// COL24BOMB cells, and the result is true if there were any, so a caller can repeat the call
    /// until it returns false.
    /// </summary>
    private bool Col24BombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_)
    {
        byte x   = 0, y = 0;
        ESpecialChess    chess = ESpecialChess.NONE;
        bool bHaveBoom = false;
        List<ushort> templist = new List<ushort>();
        for (byte i = 0; i < listSrc_.Count; ++i)
        {
            // A name unpacks as x = high byte, y = low byte; for example 770 (0x0302) gives x = 3,
            // y = 2.
            x = (byte)(listSrc_[i] >> 8);
            y = (byte)(listSrc_[i]);
            chess = m_chessesData[x, y].SpecialChess;
            if (chess == ESpecialChess.COL24BOMB)
            {
                // The blast effect is played once for each bomb in the source list, even when
                // every cell it covers is already in listDest_.
                ReleaseCol24(x, y);
                byte x_ = 0, y_ = 0; 
                foreach(ushort xy in m_destroyCol24)
                {
                    x_ = (byte)(xy >> 8);
                    y_ = (byte)(xy);
                    // Cells already collected are skipped, so a bomb reached a second time is not
                    // queued again and the chain ends. Locked and invalid cells are never
                    // collected.
                    if(!listDest_.Contains(xy) && !m_lockChessName.Contains(xy) && m_chessesData[x_, y_].Valid )
                    {
                        listDest_.Add(xy);
                        // Only bombs of the same kind are carried into the next step; other
                        // special pieces are added to listDest_ but not chained here.
                        if (m_chessesData[x_, y_].SpecialChess == ESpecialChess.COL24BOMB)
                        {
                            bHaveBoom = true;
                            templist.Add(xy);
                        }
                    }
                }
            }
        }
        // The source list is replaced in place, which is why it is passed by ref and why the
        // caller's list changes after the call.
        listSrc_.Clear();
        foreach (ushort one in templist)
        {
            listSrc_.Add(one);
        }
        return bHaveBoom;
    }
    /// <summary>
    /// The same chain step as Col24BombExplode, but it follows ROW1BOMB cells and collects the row
    /// held in m_destroyRow1.
    /// </summary>
    private bool Row1BombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_)
    {
        byte x = 0, y = 0;
        ESpecialChess chess = ESpecialChess.NONE;
        bool bHaveBoom = false;
        List<ushort> templist = new List<ushort>();
        for (byte i = 0; i < listSrc_.Count; ++i)
        {
            x = (byte)(listSrc_[i] >> 8);
            y = (byte)(listSrc_[i]);
            chess = m_chessesData[x, y].SpecialChess;
            if (chess == ESpecialChess.ROW1BOMB)
            {
                ReleaseRow1(x, y);
                byte x_ = 0, y_ = 0;
                foreach (ushort xy in m_destroyRow1)
                {
                    x_ = (byte)(xy >> 8);
                    y_ = (byte)(xy);
                    if (!listDest_.Contains(xy) && !m_lockChessName.Contains(xy) && m_chessesData[x_, y_].Valid)
                    {
                        listDest_.Add(xy);
                        if (m_chessesData[x_, y_].SpecialChess == ESpecialChess.ROW1BOMB)
                        {
                            bHaveBoom = true;
                            templist.Add(xy);
                        }
                    }
                }
            }
        }
        listSrc_.Clear();
        foreach (ushort one in templist)
        {
            listSrc_.Add(one);
        }
        return bHaveBoom;
    }
    /// <summary>
    /// The same chain step as Col24BombExplode, but it follows ROW24BOMB cells and collects both
    /// rows held in m_destroyRow24.
    /// </summary>
    private bool Row24BombExplode(ref List<ushort> listSrc_, ref List<ushort> listDest_)
    {
        byte x = 0, y = 0;
        ESpecialChess chess = ESpecialChess.NONE;
        bool bHaveBoom = false;
        List<ushort> templist = new List<ushort>();
        for (byte i = 0; i < listSrc_.Count; ++i)
        {
            x = (byte)(listSrc_[i] >> 8);
            y = (byte)(listSrc_[i]);
            chess = m_chessesData[x, y].SpecialChess;
            if (chess == ESpecialChess.ROW24BOMB)
            {
                ReleaseRow24(x, y);
                byte x_ = 0, y_ = 0;
                foreach (ushort xy in m_destroyRow24)
                {
                    x_ = (byte)(xy >> 8);
                    y_ = (byte)(xy);
                    if (!listDest_.Contains(xy) && !m_lockChessName.Contains(xy) && m_chessesData[x_, y_].Valid)
                    {
                        listDest_.Add(xy);
                        if (m_chessesData[x_, y_].SpecialChess == ESpecialChess.ROW24BOMB)
                        {
                            bHaveBoom = true;
                            templist.Add(xy);
                        }
                    }
                }
            }
        }
        listSrc_.Clear();
        foreach (ushort one in templist)
        {
            listSrc_.Add(one);
        }
        return bHaveBoom;
    }
    /// <summary>
    /// Spawns the Release11 effect over cell (x_, y_) under the plate, at z = -10 so it sits in
    /// front of the pieces, and removes it after 5 seconds.
    /// </summary>
    private void ReleaseBomb(byte x_, byte y_)
    {
        GameObject obj = Instantiate(m_fightScore.Release11, Vector3.zero, Quaternion.identity) as GameObject;
        obj.transform.parent = m_chessPlate.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(m_diamondLocalPos[x_, y_].x, m_diamondLocalPos[x_, y_].y, -10);
        DestroyObject(obj, 5.0f);
    }
    /// <summary>
    /// Plays up to three optional effects for a cross blast, and skips each one whose prefab is
    /// null: one over the cell, one anchored at column 0 of the cell's row, and one anchored at row
    /// 0 of the cell's column.
    /// </summary>
    private void ReleaseCross(byte x_, byte y_)
    {
        if (m_fightScore.ReleaseCB_lightning_xy != null)
        {
            GameObject obj = Instantiate(m_fightScore.ReleaseCB_lightning_xy, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = m_chessPlate.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(m_diamondLocalPos[x_, y_].x, m_diamondLocalPos[x_, y_].y, -10);
            DestroyObject(obj, 1.0f);
        }
        if (m_fightScore.ReleaseCB_LineLighting != null)
        {
            GameObject obj = Instantiate(m_fightScore.ReleaseCB_LineLighting, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = m_chessPlate.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(m_diamondLocalPos[0, y_].x, m_diamondLocalPos[0, y_].y, -10);
            DestroyObject(obj, 1.0f);
        }
        if (m_fightScore.ReleaseCB_RowLighting != null)
        {
            GameObject obj = Instantiate(m_fightScore.ReleaseCB_RowLighting, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = m_chessPlate.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(m_diamondLocalPos[x_, 0].x, m_diamondLocalPos[x_, 0].y, -10);
            DestroyObject(obj, 1.0f);
        }
    }
    private void ReleaseCol1(byte x_, byte y_)
    {
        // DestoryChessCol is treated as 1-based and only values 1 to 7 spawn anything. For
        // example, 3 places the effect at column index 2, row 0. The x_ and y_ arguments are not
        // used.
        if (m_fightScore.DestoryChessCol > 0 && m_fightScore.DestoryChessCol < 8)
        {
            GameObject obj_ = Instantiate(m_fightScore.Release4, Vector3.zero, Quaternion.identity) as GameObject;
            obj_.transform.parent = m_chessPlate.transform;
            obj_.transform.localScale = Vector3.one;
            obj_.transform.localPosition = new Vector3(m_diamondLocalPos[m_fightScore.DestoryChessCol - 1, 0].x, m_diamondLocalPos[m_fightScore.DestoryChessCol - 1, 0].y, -10);
            DestroyObject(obj_, 1.0f);
        }
    }
    /// <summary>
    /// Places two Release5 effects at row 0 of columns 1 and 3. These are the same two columns that
    /// CalcRowCol puts into m_destroyCol24.
    /// </summary>
    private void ReleaseCol24(byte x_, byte y_)
    {
        GameObject obj_ = Instantiate(m_fightScore.Release5, Vector3.zero, Quaternion.identity) as GameObject;
        obj_.transform.parent = m_chessPlate.transform;
        obj_.transform.localScale = Vector3.one;
        obj_.transform.localPosition = new Vector3(m_diamondLocalPos[1, 0].x, m_diamondLocalPos[1, 0].y, -10);
        DestroyObject(obj_, 1.0f);

        GameObject obj1_ = Instantiate(m_fightScore.Release5, Vector3.zero, Quaternion.identity) as GameObject;
        obj1_.transform.parent = m_chessPlate.transform;
        obj1_.transform.localScale = Vector3.one;
        obj1_.transform.localPosition = new Vector3(m_diamondLocalPos[3, 0].x, m_diamondLocalPos[3, 0].y, -10);
        DestroyObject(obj1_, 1.0f);
    }
    /// <summary>
    /// The effect is turned 270 degrees about z and anchored at column 0 of row 6. Row 6 is the row
    /// CalcRowCol stores in m_destroyRow1.
    /// </summary>
    private void ReleaseRow1(byte x_, byte y_)
    {
        GameObject obj_ = Instantiate(m_fightScore.Release6, Vector3.zero, Quaternion.identity) as GameObject;
        obj_.transform.parent = m_chessPlate.transform;
        obj_.transform.localScale = Vector3.one;
        obj_.transform.localRotation = Quaternion.Euler(0, 0, 270);
        obj_.transform.localPosition = new Vector3(m_diamondLocalPos[0, 6].x, m_diamondLocalPos[0, 6].y, -10);
        DestroyObject(obj_, 1.0f);
    }
    /// <summary>
    /// Places two rotated Release7 effects at column 0 of rows 5 and 3, matching the two rows in
    /// m_destroyRow24.
    /// </summary>
    private void ReleaseRow24(byte x_, byte y_)
    {
        GameObject obj_ = Instantiate(m_fightScore.Release7, Vector3.zero, Quaternion.identity) as GameObject;
        obj_.transform.parent = m_chessPlate.transform;
        obj_.transform.localScale = Vector3.one;
        obj_.transform.localRotation = Quaternion.Euler(0, 0, 270);
        obj_.transform.localPosition = new Vector3(m_diamondLocalPos[0, 5].x, m_diamondLocalPos[0, 5].y, -10);
        DestroyObject(obj_, 1.0f);

        GameObject obj1_ = Instantiate(m_fightScore.Release7, Vector3.zero, Quaternion.identity) as GameObject;
        obj1_.transform.parent = m_chessPlate.transform;
        obj1_.transform.localScale = Vector3.one;
        obj1_.transform.localRotation = Quaternion.Euler(0, 0, 270);
        obj1_.transform.localPosition = new Vector3(m_diamondLocalPos[0, 3].x, m_diamondLocalPos[0, 3].y, -10);
        DestroyObject(obj1_, 1.0f);
    }
    private void ReleaseDestroyCol(byte x_, byte y_)
    {
        GameObject obj = Instantiate(m_fightScore.Release22, Vector3.zero, Quaternion.identity) as GameObject;
        obj.transform.parent = m_chessPlate.transform;
        obj.transform.localScale = Vector3.one;
        // The position takes its x from column 0 of the cell's row and its y from the cell itself,
        // so the effect starts at the left end of that row.
        obj.transform.localPosition = new Vector3(m_diamondLocalPos[0, y_].x, m_diamondLocalPos[x_, y_].y, -10);
        DestroyObject(obj, 0.5f);
        Debug.Log("销毁了同行");
    }
    /// <summary>
    /// Does nothing but log when Release23 is null.
    /// </summary>
    private void ReleaseDestroyRow(byte x_, byte y_)
    {
        if (m_fightScore.Release23 != null)
        {
            GameObject obj = Instantiate(m_fightScore.Release23, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = m_chessPlate.transform;
            obj.transform.localScale = Vector3.one;
            // The position takes its x from the cell and its y from row 1 of the same column.
            obj.transform.localPosition = new Vector3(m_diamondLocalPos[x_, y_].x, m_diamondLocalPos[x_, 1].y, -10);
            DestroyObject(obj, 0.5f);
            Debug.Log("释放的坐标：x:" + m_diamondLocalPos[x_, y_].x + " y" + m_diamondLocalPos[x_, 0].y + " x2:" + x_ + " y2:" + y_);
        }
        Debug.Log("销毁了同列");
    }
    /// <summary>
    /// Adds one round of enemy score to the running total and then derives m_rollCofeScoreEnemy
    /// from the new total.
    /// </summary>
    private void RefreshEnemyScore()
    {
        m_totalScoreEnemy += m_fightScore.GetEnemyOnceScore();
        PlayScoreSurpassAC();
        // Totals under 30 give a coefficient of 1. Otherwise the coefficient is total / 30; for
        // example, a total of 90 gives 3.
        if (m_totalScoreEnemy < 30)
        {
            m_rollCofeScoreEnemy = 1;
        }
        else
        {
            m_rollCofeScoreEnemy = m_totalScoreEnemy / 30;
        }
    }
    /// <summary>
    /// Launches one score icon per cell. The cell's current ChessType picks the icon, so this must
    /// run before the cells are reset.
    /// </summary>
    private void FlyScoreEffect(List<ushort> chessList_)
    {
        foreach (ushort xy in chessList_)
        {
            byte ioX = (byte)(xy >> 8);
            byte ioY = (byte)(xy);
            Vector3 createPos = new Vector3(m_diamondPos[ioX, ioY].x, m_diamondPos[ioX, ioY].y, -10);
            GameObject _objScore = null;
            // The two skull types share one prefab, and coin and common share the coin prefab. Any
            // other type logs and spawns nothing.
            switch (m_chessesData[ioX, ioY].ChessType)
            {
                case EChessType.CHESS_YELLOW:
                    _objScore = Instantiate(m_scoreYellowPref, createPos, Quaternion.identity) as GameObject;
                    break;
                case EChessType.CHESS_GREEN:
                    _objScore = Instantiate(m_scoreGreenPref, createPos, Quaternion.identity) as GameObject;
                    break;
                case EChessType.CHESS_BLUE:
                    _objScore = Instantiate(m_scoreBluePref, createPos, Quaternion.identity) as GameObject;
                    break;
                case EChessType.CHESS_RED:
                    _objScore = Instantiate(m_scoreRedPref, createPos, Quaternion.identity) as GameObject;
                    break;
                case EChessType.CHESS_PURPLE:
                    _objScore = Instantiate(m_scorePurplePref, createPos, Quaternion.identity) as GameObject;
                    break;
                case EChessType.CHESS_COIN:
                    _objScore = Instantiate(m_scoreCoinPref, createPos, Quaternion.identity) as GameObject;
                    break;
                case EChessType.CHESS_REDSKULL:
                    _objScore = Instantiate(m_scoreSkullPref, createPos, Quaternion.identity) as GameObject;
                    break;
                case EChessType.CHESS_GRAYSKULL:
                    _objScore = Instantiate(m_scoreSkullPref, createPos, Quaternion.identity) as GameObject;
                    break;
                case EChessType.CHESS_COMMON:
                    _objScore = Instantiate(m_scoreCoinPref, createPos, Quaternion.identity) as GameObject;
                    break;
                default:
                    Debug.Log("FlyChessEffect......Error");
                    break;
            }
            if (null != _objScore)
            {
                _objScore.transform.parent = m_mainPanel.transform;
                _objScore.transform.localScale = Vector3.one;
                // The world position is set again after parenting and rescaling, so the icon
                // starts exactly on the cell.
                _objScore.transform.position = createPos;
                // iTween moves the icon to the self score label over the flight time stored for
                // that cell, then calls DestroyEffect on this object with the icon as its
                // argument.
                iTween.MoveTo(_objScore, iTween.Hash("position", m_lblSelfScore.transform.position, "time", m_diamondFlyTime[ioX, ioY], "oncomplete", "DestroyEffect", "oncompletetarget", this.gameObject, "oncompleteparams", _objScore, "easetype", iTween.EaseType.easeInOutQuart));
            }
            else
            {
                Debug.Log("Instantiate Score Effect......Error");
            }
        }
    }
    
    /// <summary>
    /// This is the iTween completion target and is called by its method name, so renaming it
    /// silently stops the flown icons from being destroyed.
    /// </summary>
    private void DestroyEffect(GameObject obj_)
    {
        Destroy(obj_);
    }
    /// <summary>
    /// Pops up a "+score" number over the cell and removes it after m_scoreNumTime.
    /// </summary>
    private void ShowScoreNum(byte x_, byte y_, EChessType chessType_, int scoreValue_)
    {// 坐标X Y, CHESS类型, 分数
        Vector3 createPos = new Vector3(m_diamondPos[x_, y_].x, m_diamondPos[x_, y_].y, -10);
        GameObject _objScore = null;
        switch (chessType_)
        {
            case EChessType.CHESS_YELLOW:
                _objScore = Instantiate(m_numYellowPref, createPos, Quaternion.identity) as GameObject;
                break;
            case EChessType.CHESS_GREEN:
                _objScore = Instantiate(m_numGreenPref, createPos, Quaternion.identity) as GameObject;
                break;
            case EChessType.CHESS_BLUE:
                _objScore = Instantiate(m_numBluePref, createPos, Quaternion.identity) as GameObject;
                break;
            case EChessType.CHESS_RED:
                _objScore = Instantiate(m_numRedPref, createPos, Quaternion.identity) as GameObject;
                break;
            case EChessType.CHESS_PURPLE:
                _objScore = Instantiate(m_numPurplePref, createPos, Quaternion.identity) as GameObject;
                break;
            case EChessType.CHESS_COIN:
                // The five colour types have their own number prefabs, and coin, both skulls and
                // common all use the white one.
                _objScore = Instantiate(m_numWhitePref, createPos, Quaternion.identity) as GameObject;
                break;
            case EChessType.CHESS_REDSKULL:
                _objScore = Instantiate(m_numWhitePref, createPos, Quaternion.identity) as GameObject;
                break;
            case EChessType.CHESS_GRAYSKULL:
                _objScore = Instantiate(m_numWhitePref, createPos, Quaternion.identity) as GameObject;
                break;
            case EChessType.CHESS_COMMON:
                _objScore = Instantiate(m_numWhitePref, createPos, Quaternion.identity) as GameObject;
                break;
            default:
                Debug.Log("Show1ScoreNum......Error");
                break;
        }
        if (null != _objScore)
        {
            _objScore.transform.parent = m_mainPanel.transform;
            _objScore.transform.localScale = Vector3.one;
            _objScore.transform.position = createPos;
            // Each number prefab needs a child named "lbl" with a UILabel on it; without one, this
            // line throws.
            UILabel lbl = _objScore.transform.FindChild("lbl").GetComponent<UILabel>();
            lbl.text = "+" + scoreValue_.ToString();
            Destroy(_objScore, m_scoreNumTime);
        }
        else
        {
            Debug.Log("Instantiate Show1ScoreNum......Error");
        }
    }
    /// <summary>
    /// Picks an index at random, weighted by the boxed floats in arrList_, and returns 255 to
    /// signal an error. Every element must be a boxed float, because the casts throw on any other
    /// boxed type.
    /// </summary>
    public static byte GetRatioPos(ArrayList arrList_)
    {
        // 255 is reserved as the error value, so a list with 255 or more weights cannot be used.
        if (arrList_.Count >= 255)
        {
            return 255;// ERROR
        }
        float total = 0.0f;
        foreach (float f in arrList_)
        {
            total += f;
        }
        // With all weights at zero there is nothing to pick from.
        if (total == 0.0f)
        {
            return 255;// ERROR
        }
        // Worked example: weights [1, 3] give a total of 4. A roll of 2.5 is above 1, so it drops
        // to 1.5, which is not above 3, and index 1 is returned.
        float value_ = Random.value * total;
        for (byte i = 0; i < arrList_.Count; ++i)
        {
            // Using "greater than" means a roll that lands exactly on a boundary, including a roll
            // equal to the total, goes to the current index.
            if (value_ > (float)(arrList_[i]))
            {
                value_ -= (float)(arrList_[i]);
            }
            else
            {
                return i;// 返回i
            }
        }
        return 255;// ERROR
    }
    /// <summary>
    /// Returns the type of the first cell in list order that is not CHESS_COMMON. An empty list, or
    /// one made only of common cells, gives CHESS_NONE.
    /// </summary>
    public EChessType SameChessType(List<ushort> chessList_)
    {
        foreach (ushort xy in chessList_)
        {
            byte ioX = (byte)(xy >> 8);
            byte ioY = (byte)xy;
            if (m_chessesData[ioX, ioY].ChessType != EChessType.CHESS_COMMON)
            {
                return m_chessesData[ioX, ioY].ChessType;
            }
        }
        return EChessType.CHESS_NONE;
    }
    /// <summary>
    /// Is true only when compareXY_ is CHESS_COMMON and the cell is yellow, green, blue, red or
    /// common. Purple, coin and skull cells never qualify.
    /// </summary>
    private bool IsDestroyCommon(byte x_, byte y_, EChessType compareXY_)
    {
        if (compareXY_ == EChessType.CHESS_COMMON)
        {
            if (false
                  || m_chessesData[x_, y_].ChessType == EChessType.CHESS_YELLOW
                  || m_chessesData[x_, y_].ChessType == EChessType.CHESS_GREEN
                  || m_chessesData[x_, y_].ChessType == EChessType.CHESS_BLUE
                  || m_chessesData[x_, y_].ChessType == EChessType.CHESS_RED
                  || m_chessesData[x_, y_].ChessType == EChessType.CHESS_COMMON
            )
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Fills the cell-name lists for each column and each row. It appends rather than rebuilds, so
    /// a second call would add every name twice.
    /// </summary>
    private void CalcRowCol()
    {
        for (byte i = 0; i < c_chessesRow; ++i)
        {
            // Column lists use x = k - 1 for m_destroyColk and every row i; for example,
            // m_destroyCol4 holds 768 + i, which is x = 3.
            m_destroyCol1.Add((ushort)(0 + i));
            m_destroyCol2.Add((ushort)(256 + i));
            m_destroyCol3.Add((ushort)(512 + i));
            m_destroyCol4.Add((ushort)(768 + i));
            m_destroyCol5.Add((ushort)(1024 + i));
            m_destroyCol6.Add((ushort)(1280 + i));
            m_destroyCol7.Add((ushort)(1536 + i));
            // m_destroyCol24 takes its cells from columns 1 and 3, listed one after the other for
            // each row.
            m_destroyCol24.Add((ushort)(256 + i));
            m_destroyCol24.Add((ushort)(768 + i));
        }
        for (byte i = 0; i < c_chessesCol; ++i)
        {
            // Rows are numbered from the other end. m_destroyRow1 is y = 6 and m_destroyRow7 is y
            // = 0; for example, i = 2 gives 518, which is x = 2, y = 6.
            m_destroyRow1.Add((ushort)(256 * i + 6));
            m_destroyRow2.Add((ushort)(256 * i + 5));
            m_destroyRow3.Add((ushort)(256 * i + 4));
            m_destroyRow4.Add((ushort)(256 * i + 3));
            m_destroyRow5.Add((ushort)(256 * i + 2));
            m_destroyRow6.Add((ushort)(256 * i + 1));
            m_destroyRow7.Add((ushort)(256 * i + 0));
            // m_destroyRow24 takes its cells from rows 5 and 3, which are the same rows as
            // m_destroyRow2 and m_destroyRow4.
            m_destroyRow24.Add((ushort)(256 * i + 5));
            m_destroyRow24.Add((ushort)(256 * i + 3));
        }
    }
    /// <summary>
    /// Maps a name in columns 0 to 6 with a row of 0 to 6 to the row-0 name of its column; for
    /// example, 770 maps to 768. Any other value gives 65535.
    /// </summary>
    private ushort ChessOriginName(ushort chessName_)
    {
        if (false || (chessName_ >= 0 && chessName_ <= 6))
        {
            return 0;
        }
        if (false || (chessName_ >= 256 && chessName_ <= 262))
        {
            return 256;
        }
        if (false || (chessName_ >= 512 && chessName_ <= 518))
        {
            return 512;
        }
        if (false || (chessName_ >= 768 && chessName_ <= 774))
        {
            return 768;
        }
        if (false || (chessName_ >= 1024 && chessName_ <= 1030))
        {
            return 1024;
        }
        if (false || (chessName_ >= 1280 && chessName_ <= 1286))
        {
            return 1280;
        }
        if (false || (chessName_ >= 1536 && chessName_ <= 1542))
        {
            return 1536;
        }
        return 65535;
    }
    private bool IsInChessPlate(ushort chessName_)
    {
        if (m_chessName.Contains(chessName_))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Collects every valid, unlocked cell of chessType_ across the board that is not already in
    /// chessList_. It returns true if one of them carries specialChess_.
    /// </summary>
    private bool DestroyTypeChess(EChessType chessType_, ESpecialChess specialChess_, ref List<ushort> chessList_, ref bool bHaveExplode_)
    {
        bool bHaveBomb = false;
        for (byte i = 0; i < c_chessesCol; ++i)
        {
            for (byte j = 0; j < c_chessesRow; ++j)
            {
                ushort xy = (ushort)((i << 8) + j);
                if (chessType_ == m_chessesData[i, j].ChessType && !chessList_.Contains(xy) && !m_lockChessName.Contains(xy) && m_chessesData[i, j].Valid)
                {
                    chessList_.Add(xy);
                    if (specialChess_ == m_chessesData[i, j].SpecialChess)
                    {
                        bHaveBomb = true;
                    }
                    // bHaveExplode_ is only ever set to true here, never cleared, so the caller
                    // must set it before the call. Bomb, cross, X and L specials, and red skulls,
                    // raise it.
                    if (m_chessesData[i, j].SpecialChess == ESpecialChess.BOMB || m_chessesData[i, j].SpecialChess == ESpecialChess.CROSSBOMB || m_chessesData[i, j].ChessType == EChessType.CHESS_REDSKULL || m_chessesData[i, j].SpecialChess == ESpecialChess.XBOMB || m_chessesData[i, j].SpecialChess == ESpecialChess.LBOMB)
                    {
                        bHaveExplode_ = true;
                    }
                }
            }
        }
        return bHaveBomb;
    }
    /// <summary>
    /// Like DestroyTypeChess, but every matching cell is marked for the EXPLODE21 destroy effect,
    /// including cells already in the list. With a positive maxCount it stops adding early.
    /// </summary>
    private bool DestroyTypeChessEffect(EChessType chessType_, ESpecialChess specialChess_, ref List<ushort> chessList_, ref bool bHaveExplode_, int maxCount = -1)
    {
        bool bHaveBomb = false;
        for (byte i = 0; i < c_chessesCol; ++i)
        {
            for (byte j = 0; j < c_chessesRow; ++j)
            {
                ushort xy = (ushort)((i << 8) + j);
                if (chessType_ == m_chessesData[i, j].ChessType && !m_lockChessName.Contains(xy) && m_chessesData[i, j].Valid)
                {
                    // The mark is set before the duplicate check, so cells gathered by earlier
                    // steps are also shown with this effect.
                    m_chessesData[i, j].DestroyEffect = EDestroyEffect.EXPLODE21;
                    if (!chessList_.Contains(xy))
                    {
                        if (specialChess_ == m_chessesData[i, j].SpecialChess)
                        {
                            bHaveBomb = true;
                        }
                        if (m_chessesData[i, j].SpecialChess == ESpecialChess.BOMB || m_chessesData[i, j].SpecialChess == ESpecialChess.CROSSBOMB || m_chessesData[i, j].ChessType == EChessType.CHESS_REDSKULL || m_chessesData[i, j].SpecialChess == ESpecialChess.XBOMB || m_chessesData[i, j].SpecialChess == ESpecialChess.LBOMB)
                        {
                            bHaveExplode_ = true;
                        }
                        if (maxCount > 0 && m_chessesData[i, j].ChessType == chessType_)
                        {
                            chessList_.Add(xy);
                            // The count includes any entries the list held before the call. For
                            // example, with maxCount 5 and an empty list, the method returns right
                            // after adding the sixth cell, and cells later in the scan stay
                            // unmarked.
                            if (chessList_.Count > maxCount && maxCount > 0)
                            {
                                return bHaveBomb;
                            }
                        }
                        else
                        {
                            chessList_.Add(xy);
                        }
                    }
                }
            }
        }
        return bHaveBomb;
    }
    /// <summary>
    /// Adds six distinct names drawn from the first 48 entries of m_chessName, skipping any already
    /// in the list.
    /// </summary>
    private void Random6Destroy(ref List<ushort> chessList_)
    {
        for (byte i = 0; i < 6; ++i)
        {
            int random_ = Random.Range(0, 48);
            // Random.Range with int bounds excludes 48. This redraw loop only ends if at least one
            // of the 48 names is still absent from the list, so m_chessName needs 48 entries and
            // six of them free.
            while (chessList_.Contains(m_chessName[random_]))
            {
                random_ = Random.Range(0, 48);
            }
            chessList_.Add(m_chessName[random_]);
        }
    }
    /// <summary>
    /// Resets eight randomly drawn cells that are not in chessList_ to a single random type, with
    /// no special piece.
    /// </summary>
    private void RandomChangeChess(List<ushort> chessList_)
    {
        // An int Random.Range(1, 4) yields 1, 2 or 3, cast to EChessType.
        EChessType changeType = (EChessType)Random.Range(1, 4);
        for (byte i = 0; i < 8; ++i)
        {
            int random_ = Random.Range(0, 48);
            // The chosen cells are not added to chessList_, so the same cell can be drawn more
            // than once among the eight.
            while (chessList_.Contains(m_chessName[random_]))
            {
                random_ = Random.Range(0, 48);
            }
            byte x_ = (byte)(m_chessName[random_] >> 8);
            byte y_ = (byte)(m_chessName[random_]);
            ResetOneChess(x_, y_, m_diamonds[x_, y_], changeType, ESpecialChess.NONE);
        }
    }
    /// <summary>
    /// For each SAMETYPECHANGEBOMB in listSrc_, every valid, unlocked cell sharing the bomb's type,
    /// the bomb included, is given the change effect and reset to a target type.
    /// </summary>
    private bool ChangeTypeChessEffect(ref List<ushort> listSrc_, ref List<ushort> listDest_, ref bool bHaveExplode_)
    {
        byte x = 0, y = 0;
        EChessType          type = EChessType.CHESS_NONE;
        ESpecialChess   chess = ESpecialChess.NONE;
        bool bHaveBoom = false;
        List<ushort> templist = new List<ushort>();
        for (byte i = 0; i < listSrc_.Count; ++i)
        {
            x = (byte)(listSrc_[i] >> 8);
            y = (byte)(listSrc_[i]);
            chess = m_chessesData[x, y].SpecialChess;
            // The type is read when each source cell is reached, so resets made by an earlier bomb
            // in the list change what a later bomb matches.
            type  = m_chessesData[x, y].ChessType;
            if (chess == ESpecialChess.SAMETYPECHANGEBOMB)
            {
                EChessType changeType = EChessType.CHESS_YELLOW;

                SkillConf con;
                con = new SkillConf();
                // The target type stays yellow unless the bomb's skill config is found. A first
                // effectChess entry of 0 picks a random type from 1 to 3; any other value is cast
                // to EChessType directly.
                if (SkillConfigManager.Instance().getSkillConfById(m_chessesData[x, y].SkillId, out con))
                {
                    if (con.effectChess[0] == 0)
                    {
                        changeType = (EChessType)Random.Range(1, 4);
                    }
                    else
                    {
                        changeType = (EChessType)con.effectChess[0];
                    }
                }
                for (byte a = 0; a < c_chessesCol; ++a)
                {
                    for (byte b = 0; b < c_chessesRow; ++b)
                    {
                        ushort xy_ = (ushort)((a << 8) + b);
                        if (type == m_chessesData[a, b].ChessType && !m_lockChessName.Contains(xy_) && m_chessesData[a, b].Valid)
                        {
                            GameObject obj = Instantiate(m_fightScore.Release20, m_diamondPos[a, b], Quaternion.identity) as GameObject;
                            obj.transform.parent = m_chessPlate.transform;
                            obj.transform.localScale = Vector3.one;
                            // The effect is spawned at the cell's world position and then placed
                            // by local position under the plate at z = -10, so the local position
                            // decides where it ends up.
                            obj.transform.localPosition = new Vector3(m_diamondLocalPos[a, b].x, m_diamondLocalPos[a, b].y, -10);
                            DestroyObject(obj, 1.0f);
                            ResetOneChess(a, b, m_diamonds[a, b], changeType, ESpecialChess.NONE);
                        }
                    }
                }
            }
        }
        listSrc_.Clear();
        foreach (ushort one in templist)
        {
            listSrc_.Add(one);
        }
        return bHaveBoom;
    }
    /// <summary>
    /// ShowCombo plays the TweenAlpha in reverse (Play(false)) and HideCombo plays it forward, so
    /// the two run the same tween in opposite directions.
    /// </summary>
    private void ShowCombo()
    {
        m_objComboBg.GetComponent<TweenAlpha>().Play(false);
    }
    private void HideCombo()
    {
        m_objComboBg.GetComponent<TweenAlpha>().Play(true);
    }
    /// <summary>
    /// Only 4 and 5 pick between the star objects. Any other value leaves both as they were and
    /// still fades the star group in reverse.
    /// </summary>
    private void ShowComboStar(byte star_)
    {
        if (star_ == 4)
        {
            m_objComboStar4.SetActive(true);
            m_objComboStar5.SetActive(false);
        }
        else if (star_ == 5)
        {
            m_objComboStar4.SetActive(false);
            m_objComboStar5.SetActive(true);
        }
        m_objComboStar.GetComponent<TweenAlpha>().Play(false);
    }
    private void HideComboStar()
    {
        m_objComboStar.GetComponent<TweenAlpha>().Play(true);
    }
}
