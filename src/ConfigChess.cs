/*
 * Sets up a chess-plate fight according to the newbie-guide progress held in
 * GlobalRef.s_ri.m_myBase, and moves that progress forward as the fight reports events. Awake runs
 * first: it picks up the ChessPlate on the same GameObject, sets the fight-mode flags from the
 * current guide big step, small step and selected instance or fight type, and then fills two
 * preset position lists. Destroy3Over, Destroy4Over, FightWin and FightFail are public hooks that
 * other code calls. Each checks the guide's big and small step in the shared global state and
 * rewrites it.
 */
using UnityEngine;

public class ConfigChess : MonoBehaviour {

    /// <summary>
    /// Set to true only in Awake, and only while the guide is open at big step ONE with a small
    /// step below 7.
    /// </summary>
    private bool m_bGuideDestroy = false;

    private ChessPlate m_chessPlate = null;
    /// <summary>
    /// Defaults to true. Awake clears it for each scripted guide fight, and it can also be changed
    /// through BNormalFight or SetNormalFight.
    /// </summary>
    private bool m_bNormalFight = true;                                         //正常的计算最低行消除时间，还是不需要计算时间

    public bool BNormalFight 
    {
        get { return m_bNormalFight; }
        set { m_bNormalFight = value; }
    }


    private bool m_bNoGameOver = true;

    public bool BNoGameOver
    {
        get { return m_bNoGameOver; }
        set { m_bNoGameOver = value; }
    }

    private bool m_bSendToServer = true;

    public bool BSendToServer
    {
        get { return m_bSendToServer; }
        set { m_bSendToServer = value; }
    }

    public bool BGuideDestroy 
    {
        get { return m_bGuideDestroy; }
        set { m_bGuideDestroy = value; }
    }

    /// <summary>
    /// Filled once by InitConfigPos in Awake. The property hands out this list itself, not a copy,
    /// so anything a caller adds or removes changes what every other reader sees.
    /// </summary>
    private System.Collections.Generic.List <byte> m_chessConfigPos = new System.Collections.Generic.List<byte> ();        //备用的棋盘位置　

    public System.Collections.Generic.List<byte> ChessConfigPos 
    {
        get { return m_chessConfigPos; }
    }

    /// <summary>
    /// Filled once by InitConfigPos, from its second preset string.
    /// </summary>
    private System.Collections.Generic.List<byte> m_chessConfigPosNext = new System.Collections.Generic.List<byte>();      //备用的棋盘位置  

    public System.Collections.Generic.List<byte> ChessConfigPosNext
    {
        get { return m_chessConfigPosNext; }
    }


    void Awake () 
    {
        // Relies on a ChessPlate sitting on the same GameObject. GetComponent returns null when
        // there is none.
        m_chessPlate = gameObject.GetComponent<ChessPlate>();

        //首先获得是否是 引导
        
 
        byte savedNewbieGuideSmallStep = (byte)GlobalRef.s_ri.m_myBase.newbieGuideSmallStep;
        // The small step is cast to byte so it can be compared with the number 7. For example, if
        // the guide is open at big step ONE and the cast gives 6, this branch runs and sets both
        // flags. Because this is an else-if chain, only the first matching branch runs. Only this
        // branch sets m_bGuideDestroy.
        if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.ONE && savedNewbieGuideSmallStep < 7 )
        {
            m_bNormalFight = false;
            m_bGuideDestroy = true;
        }
        else if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.SIX && savedNewbieGuideSmallStep == 3 && GlobalRef.s_ri.m_currClickInstanceId == 5)
        {
            // The later branches each need an exact big step and small step plus a specific
            // m_currClickInstanceId. One branch uses m_currentFightType instead. Any match turns
            // off the normal fight timing.
            m_bNormalFight = false;
        }
        else if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.SEVEN && savedNewbieGuideSmallStep == 1 && GlobalRef.s_ri.m_currClickInstanceId == 6)
        {
            m_bNormalFight = false;
        }
        else if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.SEVEN && savedNewbieGuideSmallStep == 7 &&  GlobalRef.s_ri.m_currClickInstanceId == 7)
        {
            m_bNormalFight = false;
        }
        else if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.EIGHT && savedNewbieGuideSmallStep == 1 &&  GlobalRef.s_ri.m_currClickInstanceId == 11)
        {
            m_bNormalFight = false;
        }
        else if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.NINE && savedNewbieGuideSmallStep == 1 && GlobalRef.s_ri.m_currClickInstanceId == 16)
        {
            m_bNormalFight = false;
        }
        else if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TEN && savedNewbieGuideSmallStep == 5 && GlobalRef.s_ri.m_currentFightType == 3)
        {
            m_bNormalFight = false;
        }
        else if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TEN && savedNewbieGuideSmallStep == 6 && GlobalRef.s_ri.m_currClickInstanceId == 21)
        {
            m_bNormalFight = false;
        }


        //初始化配置棋子位置
        InitConfigPos();
	}

    void InitConfigPos()
    {
        //暂时是配置0.3
        string chessPosString = "1:1:3:2:2:3:2:4:2:4:1:4:3:2:2:1:4:2:1:4:1:3:3:1:3:1:2:3:1:4:3:4:2:3:1:2:4:3:4:1:1:4:2:1:2:1:3:2:2";
        // Each piece between ':' separators is parsed in order and appended. Order matters,
        // because the list is used in index order. byte.Parse throws if a piece is not a whole
        // number from 0 to 255.
        string[] chessPos = chessPosString.Split(':');
        foreach (string str in chessPos)
            m_chessConfigPos.Add(byte.Parse(str));

        // Same parsing as above, but this fills the second list.
        string chessPosStringNext = "4:3:4";
        string[] chessPosNext = chessPosStringNext.Split(':');
        foreach (string str in chessPosNext)
            m_chessConfigPosNext.Add(byte.Parse(str));
    }

    public void Destroy3Over()
    {
        // Acts only when the guide is open at big step ONE, small step FOUR. Any other state just
        // logs.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.ONE && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR)
        {
            
            //设置步骤
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;

            //恢复，开始引导  直接开启，会递归开始
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }

        Debug.Log("Destroy3Over");

    }

    public void Destroy4Over()
    {
        // This is the next link after Destroy3Over: it moves small step FIVE to SIX, again before
        // restarting the guide.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.ONE && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FIVE)
        {
            //设置步骤
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
            //恢复，开始引导  直接开启，会递归开始
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }

        Debug.Log("Destroy4Over");
    }

    public void Surplus10Secs()
    {
        Debug.Log("Surplus10Secs");
    }

    public void SetNormalFight(bool bVale)
    {
        // Has the same effect as the BNormalFight setter.
        m_bNormalFight = bVale;
    }

    public void FightOver()
    {
        //停止挑战
    }

    public void SendToServerResult()
    {
        // A new LocalServer is created on every call. The request passes 1 first, then the running
        // totals from GlobalRef.s_ri, then four literal zeros.
        LocalServer localServer = new LocalServer();
        localServer.LocalServer_ReqChallengeResult(1, GlobalRef.s_ri.m_currScore,
                                                    GlobalRef.s_ri.m_totalYellowNum,
                                                    GlobalRef.s_ri.m_totalGreenNum,
                                                    GlobalRef.s_ri.m_totalBlueNum,
                                                    GlobalRef.s_ri.m_totalRedNum,
                                                    GlobalRef.s_ri.m_totalPurpleNum,
                                                    GlobalRef.s_ri.m_totalCoinNum,
                                                    GlobalRef.s_ri.m_totalRedSkullNum,
                                                    GlobalRef.s_ri.m_totalGraySkullNum,
                                                    GlobalRef.s_ri.m_totalCommonNum,
                                                    GlobalRef.s_ri.m_totalTenComboNum,0,0,0,0);
    }

    public void FightWin()
    {
         
        //引导

        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.ONE)
        {
            // Any of small steps SIX, SEVEN or EIGHT under big step ONE finishes this stage of the
            // guide. SIX is reached through Destroy4Over, and SEVEN comes from FightFail.
            if (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SIX
                || GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SEVEN
                || GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.EIGHT)
            {
                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.TWO;
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
                // UpdateNewbieGuideStep runs while the state is TWO/THREE. The small step is reset
                // to ONE only after that call, so the in-memory value then differs from what was
                // passed on.
                GlobalRef.s_ri.UpdateNewbieGuideStep();

                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
            }
        }
        

        // Checked after the block above. Once that block has set the big step to TWO, this one
        // cannot match in the same call.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE)
        {
            if (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.NINE
               || GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.TEN
               || GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.ELEVEN
               || GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.TWELVE)
            {
                // Small steps NINE to TWELVE under big step THREE all collapse to THIRTEEN. The
                // change is then sent through UpdateNewbieGuideStep.
                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.THREE;
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THIRTEEN;
                GlobalRef.s_ri.UpdateNewbieGuideStep();
            }
        }

    }

    public void FightFail()
    {
        //引导

        //ONE:
        //SIX -> SEVEN
        //EIGHT -> SEVEN
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.ONE)
        {
            // A loss sends the guide back to SEVEN, from which a later FightWin can still finish
            // stage ONE.
            if (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SIX
                || GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.EIGHT)
            {
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SEVEN;
            }
        }

        //TWO:
        //FIFTEEN -> SIXTEEN
        //SEVENTEEN -> SIXTEEN
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO)
        {
            // Unlike FightWin, this method does not call UpdateNewbieGuideStep. Its changes stay
            // in m_myBase unless something else pushes them on.
            if (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FIFTEEN
                || GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SEVENTEEN)
            {
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIXTEEN;
            }
        }
    }
}
