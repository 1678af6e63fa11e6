/*
 * Spins a ten-slot prize wheel for activity 7001. SetData fills the labels and slot rewards from
 * ActivityConfigManager's BszzlActivity config and the player's activity list. OnGoClick commits
 * the activity. SetResult, while the state is MIN, finds the slot that matches the returned reward
 * and sets BEGIN. Update then steps m_eState through BEGIN, RUNING and END to turn the wheel and
 * show the reward, and parks in MAX until OnInit resets it to MIN.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;





public class UIActivityPage6Win : UIWin
{
    private const string RES_LB_TIME = "obj_content/lbl_time_content";
    private const string RES_LB_RULE = "obj_content/lbl_content";
    private const string RES_LB_NEXT_TIME = "obj_content/lbl_rotator_timer";
    private const string RES_OBJ_CIRCLE = "obj_zp";
    private const string RES_OBJ_BTN_GO = "btn_zp_go";
    private const string RES_OBJ_ITEM_0 = "obj_item_rot0";
    private const string RES_OBJ_ITEM_1 = "obj_item_rot1";
    private const string RES_OBJ_ITEM_2 = "obj_item_rot2";
    private const string RES_OBJ_ITEM_3 = "obj_item_rot3";
    private const string RES_OBJ_ITEM_4 = "obj_item_rot4";
    private const string RES_OBJ_ITEM_5 = "obj_item_rot5";
    private const string RES_OBJ_ITEM_6 = "obj_item_rot6";
    private const string RES_OBJ_ITEM_7 = "obj_item_rot7";
    private const string RES_OBJ_ITEM_8 = "obj_item_rot8";
    private const string RES_OBJ_ITEM_9 = "obj_item_rot9";



    private UILabel m_cLbLbActTime;
    private UILabel m_cLbActRule;
    private UILabel m_cLbNextTime;
    private GameObject m_cObjCircle;
    private GameObject m_cObjItem0;

    /// <summary>
    /// NGUI buttons receive clicks through their colliders, so turning this off blocks new spins;
    /// only the reward callback in Update's END case turns it back on.
    /// </summary>
    private BoxCollider m_cBtn_go;

    List<ItemShow> m_lstItemList;


    public enum State
    {
        MIN = 0,
        BEGIN,  //初始化
        RUNING, //运行状态
        END,    //停止状态
        MAX,    
    }
    public State m_eState;

    //总运行时间
    public float RUN_TIME = 5;
    //总圈数
    public float RUN_NUM = 5;
    float m_fDis;
    float m_fAngelResult;
    int m_iIndex;

    public UIActivityPage6Win() : base(UIWin.WinID.UIActivityPage0Win)
    {

    }
    /// <summary>
    /// Fills the window from config and from the player's entry for activity 7001. If that entry's
    /// flag is 3, the method returns before the slot loop, so the ten slots keep whatever they
    /// showed before. Any flag other than 1 greys out and disables the go button. The slot loop
    /// reads rewardNum and rewardType by slot index, so both arrays need at least ten entries.
    /// </summary>
    public void SetData()
    {
        m_cLbLbActTime.text = ActivityConfigManager.Instance().BszzlActivity.startTime;

        m_cLbActRule.text = ActivityConfigManager.Instance().BszzlActivity.activityDesc;

        for (int i = 0; i < GlobalRef.s_ri.m_ActivityInfoList.Count; i++)
        {
            if (GlobalRef.s_ri.m_ActivityInfoList[i].activityId == 7001)
            {
                if (GlobalRef.s_ri.m_ActivityInfoList[i].flag == 3)
                {
                    return;
                }
                m_cLbNextTime.text = GlobalRef.s_ri.m_ActivityInfoList[i].reachedNum[0].ToString();
                if (GlobalRef.s_ri.m_ActivityInfoList[i].flag != 1)
                {
                    UIImageButton m_cBtn = this.transform.FindChild(RES_OBJ_BTN_GO).GetComponent<UIImageButton>();
                    if (m_cBtn)
                    {
                        m_cBtn.isEnabled = false;
                        m_cBtn.UpdateImage();
                    }

                }
            }
        }


        for (int i = 0; i < m_lstItemList.Count; i++)
        {
            m_lstItemList[i].m_cLbNum.text = ActivityConfigManager.Instance().BszzlActivity.rewardNum[i].ToString();
            m_lstItemList[i].m_cSprIcon.spriteName = ActivityConfigManager.Instance().BszzlActivity.rewardType[i].ToString();
        }

    }

    /// <summary>
    /// Picks the first config slot whose reward type equals re (cast to a byte) and whose amount
    /// equals reNum. It then refreshes the count label and sets BEGIN so Update spins to that slot.
    /// It does nothing unless the state is MIN. If no slot matches both values, the state stays MIN
    /// and no spin happens.
    /// </summary>
    public void SetResult(ushort re, uint reNum)
    {
        if (m_eState == State.MIN)
        {
            for (int i = 0; i < ActivityConfigManager.Instance().BszzlActivity.rewardNum.Length; i++)
            {
                if (ActivityConfigManager.Instance().BszzlActivity.rewardType[i] == (byte)re)
                {
                    if (ActivityConfigManager.Instance().BszzlActivity.rewardNum[i] == reNum)
                    {
                        m_iIndex = i;
                        for (int j = 0; j < GlobalRef.s_ri.m_ActivityInfoList.Count; j++)
                        {
                            if (GlobalRef.s_ri.m_ActivityInfoList[j].activityId == 7001)
                            {
                                m_cLbNextTime.text = GlobalRef.s_ri.m_ActivityInfoList[j].reachedNum[0].ToString();
                            }
                        }
                        m_eState = State.BEGIN;
                        // Leaves the slot search at the first match, so with duplicate
                        // type-and-amount pairs the lowest index wins.
                        break;
                    }
                }

            }
        }

    }

    protected override bool OnInit()
    {
        if (m_cLbLbActTime == null)
        {



            m_cLbLbActTime = this.transform.Find(RES_LB_TIME).gameObject.GetComponent<UILabel>();
            m_cLbActRule = this.transform.Find(RES_LB_RULE).gameObject.GetComponent<UILabel>();
            m_cLbNextTime = this.transform.Find(RES_LB_NEXT_TIME).gameObject.GetComponent<UILabel>();
            m_cObjCircle = this.transform.Find(RES_OBJ_CIRCLE).gameObject;
            m_cBtn_go = this.transform.Find(RES_OBJ_BTN_GO).GetComponent<BoxCollider>();
            m_cObjCircle.transform.localRotation = new Quaternion(0, 0, 0, 0);
            m_lstItemList = new List<ItemShow>();
            // The add order sets the slot index: entry i comes from obj_item_rot{i}, which SetData
            // pairs with reward i and Update places at 36 * i degrees (10 × 36 = 360).
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_0).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_1).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_2).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_3).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_4).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_5).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_6).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_7).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_8).gameObject));
            m_lstItemList.Add(new ItemShow(m_cObjCircle.transform.Find(RES_OBJ_ITEM_9).gameObject));


        }


        // A finished spin (MAX) goes back to MIN here so SetResult will accept the next result;
        // other states are left as they are.
        if (m_eState == State.MAX)
        {
            m_eState = State.MIN;
        }
        return true;
    }

    public class ItemShow
    {
        private const string RES_LB_NUM = "lbl_num";
        private const string RES_SPR_ICON = "spr_icon";

        public GameObject m_cItem;
        public UILabel m_cLbNum;
        public UISprite m_cSprIcon;

        public ItemShow(GameObject item)
	    {
            m_cItem = item;
            m_cLbNum = item.transform.Find(RES_LB_NUM).gameObject.GetComponent<UILabel>();
            m_cSprIcon = item.transform.Find(RES_SPR_ICON).gameObject.GetComponent<UISprite>();
	    }
    }

    /// <summary>
    /// With a sender, disables the go collider, logs the sender's name and commits activity 7001.
    /// In every case it sets the state to MIN, which also stops a spin already in RUNING.
    /// </summary>
    public void OnGoClick(GameObject mesObj)
    {
        if (mesObj != null)
        {
            m_cBtn_go.enabled = false;
            Debug.Log(mesObj.name);

            uint id = uint.Parse("7001");

            Activity.CommitActivity(id);
        }
        m_eState = State.MIN;

       

    }

    void Update()
    {
        switch (m_eState)
        {
            case State.MIN:
                break;
            case State.BEGIN:
                // Starts from a zero rotation and aims for RUN_NUM full turns minus 36 degrees per
                // slot index; with RUN_NUM 5 and index 3 that is 5 * 360 - 3 * 36 = 1692 degrees.
                // It records the start time and moves to RUNING on the next frame.
                m_cObjCircle.transform.localRotation = new Quaternion(0, 0, 0, 0);
                //当前时间
                float fNTime = 0;

                //总计运行圈数
                m_fAngelResult = RUN_NUM * 360 - m_iIndex * 36 + fNTime;
                //起始时间
                m_fDis = Time.fixedTime;
                m_eState = State.RUNING;
                break;
            case State.RUNING:
                float fTime = Time.fixedTime - m_fDis;
                // Scales the target angle by Util.ElasticInOut of the elapsed fraction of
                // RUN_TIME, so the turn follows that easing curve rather than a steady rate.
                float fAngel = m_fAngelResult * Util.ElasticInOut(fTime / RUN_TIME, 0, 1, 1);
                // Builds a Z-axis rotation straight from half-angle sine and cosine. Dividing by
                // -360 turns degrees into negative half-radians, so the wheel turns by -fAngel
                // degrees about Z.
                m_cObjCircle.transform.localRotation = new Quaternion(0, 0, (float)System.Math.Sin(System.Math.PI * fAngel / -360), (float)System.Math.Cos(System.Math.PI * fAngel / -360));
                
                if (fTime > RUN_TIME)
                {
                    m_eState = State.END;

                }
                break;
            case State.END:
                // Runs once per spin: the go collider comes back only when RewardShow invokes the
                // callback, and the state parks in MAX meanwhile.
                Activity.RewardShow(delegate () { m_cBtn_go.enabled = true; });
                m_eState = State.MAX;
                break;
            case State.MAX:
                break;
            default:
                break;
        }
       
    }


    protected override bool OnOpen(params object[] args)
    {

        return true;
    }

    protected override bool OnClose()
    {
        return true;
    }
    void Reset()
    {
    }

    public void ResetSpr()
    {
        this.m_cBtn_go.transform.FindChild("spr_txt").GetComponent<UISprite>().spriteName = "btn-cj01";
    }
}
