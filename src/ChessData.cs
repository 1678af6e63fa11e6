/*
 * Holds the state of one board piece: its type, special kind, destroy effect, skill id, and the
 * flags for validity, dragging, switching and frozen. Clone copies that state from another
 * instance.
 */
using System;
using UnityEngine;
public class ChessData
{
    private EChessType m_chessType;
    private ESpecialChess m_specialChess;
    private EDestroyEffect m_destroyEffect;
    private UInt16 m_skillId;
    private bool m_valid;
    private bool m_draging;
    private bool m_switching;
    private byte m_frozen;
    /// <summary>
    /// A new piece has type CHESS_NONE, no special kind, no destroy effect and no skill. It starts
    /// valid, not dragging or switching, and with Frozen at 0.
    /// </summary>
    public ChessData()
    {
        m_chessType = EChessType.CHESS_NONE;
        m_specialChess = ESpecialChess.NONE;
        m_destroyEffect = EDestroyEffect.NONE;
        m_skillId = 0;
        m_valid = true;
        m_draging = false;
        m_switching = false;
        m_frozen = 0;
    }
    public EChessType ChessType
    {
        get
        {
            return m_chessType;
        }
        set
        {
            m_chessType = value;
        }
    }
    public ESpecialChess SpecialChess
    {
        get
        {
            return m_specialChess;
        }
        set
        {
            m_specialChess = value;
        }
    }
    public EDestroyEffect DestroyEffect
    {
        get
        {
            return m_destroyEffect;
        }
        set
        {
            m_destroyEffect = value;
        }
    }
    public bool Valid
    {
        get
        {
            return m_valid;
        }
        set
        {
            m_valid = value;
        }
    }
    public bool Draging
    {
        get
        {
            return m_draging;
        }
        set
        {
            m_draging = value;
        }
    }
    public bool Switching
    {
        get
        {
            return m_switching;
        }
        set
        {
            m_switching = value;
        }
    }
    /// <summary>
    /// Stored as a byte, so it ranges from 0 to 255.
    /// </summary>
    public byte Frozen
    {
        get
        {
            return m_frozen;
        }
        set
        {
            m_frozen = value;
        }
    }
    public UInt16 SkillId
    {
        get
        {
            return m_skillId;
        }
        set
        {
            m_skillId = value;
        }
    }
    /// <summary>
    /// Copies all eight fields from src, including the transient dragging and switching flags. src
    /// must not be null.
    /// </summary>
    public void Clone(ChessData src)
    {
        m_chessType = src.m_chessType;
        m_specialChess = src.m_specialChess;
        m_destroyEffect = src.m_destroyEffect;
        m_skillId = src.m_skillId;
        m_valid = src.m_valid;
        m_draging = src.m_draging;
        m_switching = src.m_switching;
        m_frozen = src.m_frozen;
    }
}
