/// <summary>
/// Holds the state of one skill action: skill id, acting chess-piece type, timer id and a
/// prepare/release/destroy stage, starting in the prepare stage.
/// </summary>
public class SkillActionState
{

    /// <summary>
    /// 技能动作过程状态
    /// </summary>
    public enum EActionState
    {
        /// <summary>
        /// Values are 0, 1 and 2 in that order.
        /// </summary>
        E_PREPARE = 0,      //准备状态
        E_RELEASE ,         //释放状态
        E_DESTORY           //销毁状态
    };

    //数据
    private EActionState mActionState;  //技能动作状态
    private int mSkillId;               //技能id 
    private long mDelayTime;            //延时时间
    private EChessType mChessType;      //执行技能棋子
    private uint mSkillTimerId;         //技能定时器Id

    ///构造函数
    public SkillActionState(int skillId,EChessType chessType)
    {
        // The timer id is left at 0 until the SkillTimerId setter is called.
        mActionState = EActionState.E_PREPARE;
        mSkillId = skillId;
        mDelayTime = 1;
        mChessType = chessType;
    }

    /// <summary>
    /// 技能定时器Id
    /// </summary>
    public uint SkillTimerId
    {
        get { return mSkillTimerId; }
        // Assigns only when the value differs; the result is the same as a plain assignment.
        set { if (value != mSkillTimerId) { mSkillTimerId = value; } }
    }

    /// <summary>
    /// 动作状态(包括:准备释放,释放,释放销毁)
    /// </summary>
    public EActionState ActionState
    {
        get { return mActionState; }
        set { if (value != mActionState) mActionState = value; }
    }

    /// <summary>
    /// 棋子类型
    /// </summary>
    public EChessType ChessType
    {
        get { return mChessType; }
    }

    /// <summary>
    /// 技能Id
    /// </summary>
    public int SkillId
    {
        get { return mSkillId; }
    }

    public string ToString()
    {
        // Builds the text with no separator between the skill id and "ChessType:", e.g.
        // "skillId:12ChessType:" followed by the type name.
        return "skillId:"+mSkillId+"ChessType:"+mChessType;
    }

}
