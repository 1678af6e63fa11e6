/*
 * Rebuilds single board pieces and handles their touch input. ResetOneChess destroys a cell's old
 * object, spawns a prefab for the requested type under the board, records type and flags in
 * m_chessesData and the object in m_diamonds, and wires up the press and drag handlers. Each
 * piece's object name carries its grid coordinates, which PressChess and DragChess decode to find
 * the cell data. A press sets the cell's Draging flag, and the first accepted drag clears it to
 * start DragChessSyn, so each press starts at most one drag coroutine.
 */
using UnityEngine;
using System;

public partial class ChessPlate : MonoBehaviour {

  void ResetOneChess(byte x_, byte y_, GameObject objDestroyChess_, EChessType typeTemp_, ESpecialChess specialChess = default(ESpecialChess)) {
    // The old object is removed at once, before the replacement for this cell is created.
    DestroyImmediate(objDestroyChess_);
    GameObject objChess = null;
    switch( typeTemp_ ) {
      case EChessType.CHESS_YELLOW:
        objChess = Instantiate(m_yellowDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_GREEN:
        objChess = Instantiate(m_greenDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_BLUE:
        objChess = Instantiate(m_blueDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_RED:
        objChess = Instantiate(m_redDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_PURPLE:
        objChess = Instantiate(m_purpleDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_COIN:
        objChess = Instantiate(m_coinDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_REDSKULL:
        objChess = Instantiate(m_redSkullDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_GRAYSKULL:
        objChess = Instantiate(m_graySkullDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_COMMON:
        objChess = Instantiate(m_commonDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case EChessType.CHESS_SUPERCOMMON:
        objChess = Instantiate(m_superCommonDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;
        break;
      default:
        Debug.Log("R1esetOneChess EChessType...............Error!!!");
        break;
    }

    if( null != objChess ) {
      // x goes in the high byte and y in the low byte, so x=3, y=5 gives the name 3*256+5 = 773.
      ushort chessName = (ushort)((x_ << 8) + y_);

      objChess.name = chessName.ToString();
      objChess.GetComponent<UIButtonMessage>().target = gameObject;
      objChess.transform.parent = m_chessPlate.transform;
      objChess.transform.localScale = Vector3.one;
      // Position is the grid index times the cell size, so cell (0,0) sits at the board's local
      // origin.
      objChess.transform.localPosition = new Vector3(x_ * m_perWidth, y_ * m_perHeight, 0);

      m_chessesData[x_, y_].ChessType = typeTemp_;
      if (typeTemp_ == EChessType.CHESS_SUPERCOMMON) {
        Debug.Log("生成了特效通用棋子");
      }
      // When the caller omits specialChess, it takes the enum's default value.
      m_chessesData[x_, y_].SpecialChess = specialChess;
      m_chessesData[x_, y_].Valid = true;
      m_diamonds[x_, y_] = objChess;

      // Frozen is read from the existing cell data, not from the new type, so a freeze on the cell
      // carries over to the replacement piece. The overlay is parented to the piece, so it moves
      // with the piece.
      if (m_chessesData[x_, y_].Frozen != 0) {
        GameObject objChfrozen = null;
        objChfrozen = Instantiate(m_frozenDiamondPref, Vector3.zero, Quaternion.identity) as GameObject;

        if(null == objChfrozen) {
          Debug.Log("CreateOneChess Frozen Effect Error!!!");
        }

        objChfrozen.name = "Frozen_";
        objChfrozen.transform.parent = objChess.transform;
        objChfrozen.transform.localScale = Vector3.one;
        objChfrozen.transform.localPosition = Vector3.zero;

        // A nonzero value marks the cell as frozen, and here it is overwritten with the current
        // spread direction.
        m_chessesData[x_, y_].Frozen = m_frozenSpreadDirection;
      }

      UIEventListener.Get(objChess).onDrag = DragChess;
      UIEventListener.Get(objChess).onPress = PressChess;
    } else {
      Debug.Log("Re1setOneChess...........Error!!!");
    }
  }

  void PressChess(GameObject objGame_, bool bPressed_) {
    Debug.Log("PressChess: " + bPressed_ + objGame_.name);

    // Decodes the name written by ResetOneChess: 773 >> 8 gives x=3, and the low byte gives y=5.
    ushort nameTemp = ushort.Parse(objGame_.name);
    byte clickChessX = (byte)(nameTemp >> 8);
    byte clickChessY = (byte)(nameTemp);

    if(bPressed_) {
      m_chessesData[clickChessX, clickChessY].Draging = true;

      CloseSelectedChessEffect();

      // The piece is enlarged while held and set back to normal size on release.
      objGame_.transform.localScale = new Vector3(1.25f, 1.25f, 1);
    } else {
      // On release, the selection highlight is shown only when no piece is recorded as last
      // clicked.
      if(null == m_lastClickChess) {
        SelectedChessEffect(objGame_);
      }

      objGame_.transform.localScale = Vector3.one;
      m_chessesData[clickChessX, clickChessY].Draging = false;
    }
  }

  void DragChess(GameObject objGame_, Vector2 vec_) {
    // Drag events that come within c_deltaTime of m_clickIntervalTime are ignored.
    if(Time.time - m_clickIntervalTime < c_deltaTime) {
      return;
    }
    // Pieces whose encoded name is in m_lockChessName cannot be dragged.
    if (m_lockChessName.Contains(ushort.Parse(objGame_.name))) {
      return;
    }
    ushort nameTemp = ushort.Parse(objGame_.name);
    byte dragChessX = (byte)(nameTemp >> 8);
    byte dragChessY = (byte)(nameTemp);

    // Draging is cleared here, so later drag events from the same press are ignored until
    // PressChess sets it again.
    if(m_chessesData[dragChessX, dragChessY].Draging) {
      m_chessesData[dragChessX, dragChessY].Draging = false;

      m_vec2DragPos1 = vec_;
      SelectedChessEffect(objGame_);
      StartCoroutine(DragChessSyn(objGame_, vec_));
    }
  }

  /// <summary>
  /// Any nonzero Frozen value counts as frozen.
  /// </summary>
  private bool isFrozenChess (byte clickX, byte clickY) {
    if (m_chessesData [clickX, clickY].Frozen == 0) {
      return false;
    } else {
      return true;
    }
  }

}
