/*
 * Shows the screen after a battle and picks one of three panels in Start from
 * GlobalRef.s_ri.m_fightWinOrFailed: 0 is a win panel with grade, stars and a rolling gold
 * counter, 1 is a failure panel where up to two priced items can be picked before retrying, and 2
 * is a failure panel that leads to the hero detail scene. Each panel's coroutine scales it in,
 * plays a sound, then calls ScoreGrowUp, whose iTween calls PlayGradeAmi each update to fill
 * m_gradeSlider. On a win, FlyMoneyScore arms m_allMoney, m_currentMoney and m_rollNum, which
 * FixedUpdate then uses to count the gold label upward. OnFightItemClick builds the item selection
 * state (m_toolId, m_toolGameObjs, m_selectedItemId1/2, m_toolMoney), and AgaintSureClick reads it
 * to pay and send the challenge request or to open the shop popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Reward : MonoBehaviour
{
    #region 成员
    /// <summary>
    /// Sizes m_reward and m_rewardHead and caps the number of cards TurnRewardSoldier flips; card
    /// counts are computed as byte.
    /// </summary>
    private const byte c_rewardMaxCount = 8;                //掉落显示上限值
    //                                                      //游戏界面
    public GameObject m_rootMgr;
    public GameObject m_breakThrough;
    public GameObject m_expMoney;
    public GameObject m_starMgr;
    //                                                      //失败界面
    public GameObject m_objRootMgr;
    public GameObject m_objXiFailed;
    public GameObject m_objStrongFailed;
    public GameObject m_goShopObj;                          //商店弹出框
    /// <summary>
    /// Turned on for VIP players and off otherwise in XiFailedMsg.
    /// </summary>
    public List<GameObject> m_markVIP = new List<GameObject>();    //vip mark
    //                                                      //声音文件
    public AudioClip m_bombStarAC;                          //膨胀音效
    public AudioClip m_starAC;                              //星星音效
    public AudioClip m_flyAC;                               //飞动音效
    public AudioClip m_turnCardAC;                          //翻拍音效
    public AudioClip m_itemSelectAC;                        //主将技能图标翻拍音效
    /// <summary>
    /// Price read from the clicked item's lbl_goldValue2 label in OnFightItemClick, used both to
    /// charge a newly selected item and to refund a deselected one.
    /// </summary>
    private int m_tempMoney = 0;                            //物品暂存金币数量
    /// <summary>
    /// Zero means the slot is empty; AgaintSureClick sends only nonzero ids.
    /// </summary>
    public ushort m_selectedItemId1 = 0;                    //选中的药物1
    public ushort m_selectedItemId2 = 0;                    //选中的药物2
    /// <summary>
    /// Running gold tally changed only by OnFightItemClick: it drops by the price when an item is
    /// selected and rises by it on deselection; m_goldNumTemp holds the value from before the
    /// latest change.
    /// </summary>
    private int m_goldNum;                                  //玩家当前金币数量
    private int m_goldNumTemp;                              //之前一次金币数量
    //                                                      /*成配*/
    private float m_itemCostCoef;                           //物品消耗成配系数
    /// <summary>
    /// Filled by XiFailedMsg from shop items 10001 to 10005 in order, and copied into the price
    /// labels by GetToolPrice.
    /// </summary>
    private ushort m_itemCost1 = 0;                         //物品编号为1  体力药剂
    private ushort m_itemCost2 = 0;                         //物品编号为2  鹦哥
    private ushort m_itemCost3 = 0;                         //物品编号为3  快枪手
    private ushort m_itemCost4 = 0;                         //物品编号为4  小李飞刀
    private ushort m_itemCost5 = 0;                         //物品编号为5  真天道
    private ushort m_itemCost6 = 0;                         //物品编号为6  决斗
    private GameObject m_gradeSlider;                       //副本进度条 
    private UILabel m_lblGainMoney;                         //金钱标签
    private UILabel m_lblGainScore;                         //分数标签
    private UISprite m_sprType;                             //副本类型
    /// <summary>
    /// Star count from GetStar; it picks the slider formula in ScoreGrowUp and how many stars
    /// ShowStarLv lights, so it must be set before those run.
    /// </summary>
    private byte m_starNum;                                 //星级个数
    /// <summary>
    /// Index of the next card to flip, shared by TurnRewardSoldier and ClickStopSandglass so the
    /// latter only flips the cards not yet turned.
    /// </summary>
    private byte m_turnIndex = 0;                           //翻牌进制值
    //                                                      /*翻牌*/
    private bool m_turnOver = false;
    /// <summary>
    /// Duration of the elastic scale-in of each panel.
    /// </summary>
    private float m_scaleTime = 1f;
    /// <summary>
    /// Both the gap between lit stars and each star's scale duration.
    /// </summary>
    private float m_starTime = 0.3f;
    /// <summary>
    /// Duration of the move of m_expMoney; it ends well within FlyMoneyScore's 0.8 s wait.
    /// </summary>
    private float m_flyTime = 0.15f;
    /// <summary>
    /// Used both as the delay between card flips and as each flip's rotation time, so one flip
    /// finishes as the next starts.
    /// </summary>
    private float m_turnCardTime = 1.0f;
    private float m_offsetTime = 0.3f;
    /// <summary>
    /// Card objects indexed 0 to 7, placed by SetRewardPos and rotated to Vector3.zero to flip
    /// them.
    /// </summary>
    private GameObject[] m_reward = new GameObject[c_rewardMaxCount];
    private GameObject[] m_lightStar = new GameObject [3];
    private UISprite[] m_rewardHead = new UISprite[c_rewardMaxCount];
    /// <summary>
    /// The two drop lists' combined count is the number of cards to show and flip.
    /// </summary>
    private List<InstanceRewardPet> m_dropPet = new List<InstanceRewardPet>();
    private List<InstanceRewardEquip> m_dropEquip = new List<InstanceRewardEquip>();
    private GameObject m_objThreeStart;//三星成就物体
    private GameObject m_eWaiMoney;//额外金钱
    private GameObject m_objGrade;//评分
    private GameObject m_Rewardmoney;//获取金钱
    private UILabel m_blueNum;
    private UILabel m_greenNum;
    private UILabel m_redNum;
    private UILabel m_yellowNum;
    /// <summary>
    /// Counter state for FixedUpdate: m_allMoney is the target, m_currentMoney the shown value and
    /// m_rollNum the step per fixed update; all stay 0 until FlyMoneyScore sets them, so nothing
    /// rolls before then or on the failure panels.
    /// </summary>
    private uint m_allMoney = 0;
    private uint m_currentMoney = 0;
    private uint m_rollNum = 0;
    /// <summary>
    /// Selected item ids in pick order, at most two, kept index for index with m_toolGameObjs so
    /// index 1 is the item replaced when a third is picked.
    /// </summary>
    private List<ushort> m_toolId = new List<ushort>();
    private List<GameObject> m_toolGameObjs = new List<GameObject>();
    /// <summary>
    /// Maps each selected item id to the gold charged for it, 0 when it was first-use free;
    /// AgaintSureClick sums the values.
    /// </summary>
    private Dictionary<ushort, int> m_toolMoney = new Dictionary<ushort, int>();
    //                                                      //坐标
    private Vector3 m_vec3FlyPos = new Vector3(40f, -23f, -6f);
    private float m_rewardY = -140f;
    private float m_rewardZ = -5f;
    private float m_rewardInterval = 2f;
    /// <summary>
    /// Card width used with m_rewardInterval by SetRewardPos to center the row at y m_rewardY.
    /// </summary>
    private float m_rewardSize = 108f;
    //                                                      //标签脚本
    public List<UILabel> m_coinValue1 = new List<UILabel>();
    public List<GameObject> m_coinValue2 = new List<GameObject>();
    #endregion

    #region MonoBehaviour
    //当脚本开始时被调用
    void Start()
    {
        // Frees assets no longer referenced before this screen looks up its children.
        Resources.UnloadUnusedAssets();
        // These paths must match the panel's child hierarchy; a missing child makes FindChild
        // return null and the .gameObject or GetComponent access throw.
        m_objThreeStart = m_objRootMgr.transform.FindChild("obj_expMoney/obj_threeStart").gameObject;
        m_eWaiMoney = m_objRootMgr.transform.FindChild("obj_expMoney/obj_EWrewards/lbl_money").gameObject;
        m_objGrade = m_objRootMgr.transform.FindChild("obj_expMoney/obj_grade").gameObject;
        m_Rewardmoney = m_objRootMgr.transform.FindChild("obj_expMoney/obj_rewards/lbl_money").gameObject;
        m_greenNum = m_objRootMgr.transform.FindChild("obj_expMoney/obj_EWrewards_new/obj_green/lbl_money").GetComponent<UILabel>();
        m_blueNum = m_objRootMgr.transform.FindChild("obj_expMoney/obj_EWrewards_new/obj_blue/lbl_money").GetComponent<UILabel>();
        m_redNum = m_objRootMgr.transform.FindChild("obj_expMoney/obj_EWrewards_new/obj_red/lbl_money").GetComponent<UILabel>();
        m_yellowNum = m_objRootMgr.transform.FindChild("obj_expMoney/obj_EWrewards_new/obj_yellow/lbl_money").GetComponent<UILabel>();
        // Collects obj_lightStar0, obj_lightStar1 and obj_lightStar2 into m_lightStar for
        // ShowStarLv.
        for (byte i = 0; i < 3; i++)
        {
            string str = "obj_lightStar" + i;
            m_lightStar[i] = m_starMgr.transform.FindChild(str).gameObject;
        }
        // Computed before the switch because ScoreGrowUp and ShowStarLv read it later from the
        // coroutines.
        m_starNum = GlobalRef.s_gr.GetStar(GlobalRef.s_ri.m_currClickInstanceId, GlobalRef.s_ri.m_currScore);
        // Any result other than 0 or 1, including 2, starts the newbie guide; this needs a scene
        // object named MainLogic with a NewbieGuide component.
        if (GlobalRef.s_ri.m_fightWinOrFailed != 0 && GlobalRef.s_ri.m_fightWinOrFailed != 1)       //新手引导1  战斗失败后 触发故事节点
        {
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
        switch (GlobalRef.s_ri.m_fightWinOrFailed)
        {
            case 0:
                m_objRootMgr.SetActive(true);
                // m_gradeSlider must be set before the Init coroutine calls ScoreGrowUp 0.3 s
                // later; each case points it at its own panel's obj_grade.
                m_gradeSlider = m_objRootMgr.transform.FindChild("obj_grade").gameObject;
                // WinAllMsg fills the labels first; FlyMoneyScore and InitUIAni0 then run side by
                // side.
                WinAllMsg();
                StartCoroutine(FlyMoneyScore());
                StartCoroutine(InitUIAni0());
                m_objXiFailed.SetActive(false);
                m_objStrongFailed.SetActive(false);
                break;
            case 1:
                m_objRootMgr.SetActive(false);
                m_gradeSlider = m_objXiFailed.transform.FindChild("obj_grade").gameObject;
                // XiFailedMsg must run before GetToolPrice, since it computes the m_itemCost
                // values that GetToolPrice writes into the labels.
                XiFailedMsg();
                GetToolPrice();
                // Chooses free or price display per item after the prices are written.
                OnShowCoinValue1Or2();
                StartCoroutine(InitUIAni1());
                m_objXiFailed.SetActive(true);
                m_objStrongFailed.SetActive(false);
                break;
            case 2:
                m_objRootMgr.SetActive(false);
                m_objXiFailed.SetActive(false);
                m_objStrongFailed.SetActive(true);
                m_gradeSlider = m_objStrongFailed.transform.FindChild("obj_grade").gameObject;
                StartCoroutine(InitUIAni2());
                break;
            default:
                Debug.Log("do not find the type");
                break;

        }
       
        

    }

    void FixedUpdate()
    {
        // Counts the gold label up one step per fixed update: with gold 100, extraGold 50 and
        // m_rollNum 1 it shows 101, 102 and so on until 150.
        if (m_allMoney > m_currentMoney)
        {
            m_currentMoney += m_rollNum;
            m_Rewardmoney.GetComponent<UILabel>().text = m_currentMoney.ToString();
        }
        else
        {
            // Clamps when the step overshoots: with target 150 and a step of 3 from 100, the value
            // reaches 151 and is then set back to 150; when equal, the label is left alone.
            if (m_allMoney != m_currentMoney)
            {
                m_currentMoney = m_allMoney;
                m_Rewardmoney.GetComponent<UILabel>().text = m_currentMoney.ToString();
            }
        }
    }


    /// <summary>
    /// Writes the instance's three star score thresholds in compact form; when the config lookup
    /// fails nothing is changed.
    /// </summary>
    private void SetStarScore(Transform parent)
    {
        InstanceConf instaceConf = new InstanceConf();
        if (!InstanceConfigManager.Instance().getConfbyId(GlobalRef.s_ri.m_currClickInstanceId, out instaceConf))
        {
            return;
        }
        parent.FindChild("obj_grade/lbl_Star1").GetComponent<UILabel>().text = FormatInt((int)instaceConf.star);
        parent.FindChild("obj_grade/lbl_Star2").GetComponent<UILabel>().text = FormatInt((int)instaceConf.star1);
        parent.FindChild("obj_grade/lbl_Star3").GetComponent<UILabel>().text = FormatInt((int)instaceConf.star2);

    }
    /// <summary>
    /// Numbers below 1000 print as is, including negatives; larger ones become whole thousands with
    /// a k, truncated, so 1500 gives 1k and 25999 gives 25k.
    /// </summary>
    private string FormatInt(int num)
    {
        string strret = string.Empty;
        if(num < 1000)
        {
            return num.ToString();
        }
        int iMax = num / 1000;
        strret += iMax;
        strret += "k";
        return strret;
    }

    /// <summary>
    /// 赢的界面
    /// </summary>
    public void WinAllMsg()
    {
        // The three-star reward view and the score view are exclusive; each Show method turns the
        // other off.
        if (GlobalRef.s_ri.m_passThreeStar)                             //老埃及3星成就 显示
        {
            ShowThreeStar();
        }
        else
        {
            ShowGrade();
        }
        //战斗胜利奖励金币
        m_Rewardmoney.GetComponent<UILabel>().text = GlobalRef.s_ri.m_instanceResult.gold.ToString();
        //额外奖励金币
        m_eWaiMoney.GetComponent<UILabel>().text = GlobalRef.s_ri.m_totalCoinNum.ToString();
        //额外经验                      
        m_blueNum.text = GlobalRef.s_ri.m_totalBlueNum_temp.ToString();
        m_redNum.text = GlobalRef.s_ri.m_totalRedNum_temp.ToString();
        m_greenNum.text = GlobalRef.s_ri.m_totalGreenNum_temp.ToString();
        m_yellowNum.text = GlobalRef.s_ri.m_totalYellowNum_temp.ToString();
    }

    /// <summary>
    /// 显示评分界面
    /// </summary>
    public void ShowGrade()
    {
        // Shows the final score as a plain number on lbl_score.
        m_objGrade.SetActive(true);
        m_objThreeStart.SetActive(false);
        m_objGrade.transform.FindChild("lbl_score").GetComponent<UILabel>().text = GlobalRef.s_ri.m_currScore.ToString();
    }
    /// <summary>
    /// 显示老埃及3星成就界面
    /// </summary>
    public void ShowThreeStar()
    {
        m_objGrade.SetActive(false);
        m_objThreeStart.SetActive(true);
        InstanceConf instaceConf = new InstanceConf();
        if (InstanceConfigManager.Instance().getConfbyId(GlobalRef.s_ri.m_currClickInstanceId, out instaceConf))
        {
            // Only the icon matching the reward type is turned on; other icons keep whatever
            // active state the prefab gave them.
            switch (instaceConf.startRewardType)                       //1 : 金钱   2.  钻石   3.  体力
            {
                case 1:
                    m_objThreeStart.transform.FindChild("spr_coin").gameObject.SetActive(true);
                    break;
                case 2:
                    m_objThreeStart.transform.FindChild("spr_diamond").gameObject.SetActive(true);
                    break;
                case 3:
                    m_objThreeStart.transform.FindChild("spr_power").gameObject.SetActive(true);
                    break;
                default:
                    Debug.Log("do not find type!!!!");
                    break;
            }


        }
        // Written whether or not getConfbyId succeeded, from whatever value it left in the out
        // parameter.
        m_objThreeStart.transform.FindChild("lbl_value").GetComponent<UILabel>().text = instaceConf.startRewardNum.ToString();

    }
    /// <summary>
    /// 输光界面
    /// </summary>
    public void XiFailedMsg()
    {
        // Discount is a percentage (0 to 100); non-VIP players keep 100, which becomes a factor of
        // 1.0 below.
        float vipSalePrice = 100f;
        if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
        {
            vipSalePrice = ShopConfigManager.Instance().m_vipItems[EVIPTYPE.VIP_BUY_ITEM].itemPriceDiscount;
        }
        vipSalePrice = (float)(vipSalePrice * 0.01);//vip对商品的打折(0-100）

        //获取成配对药物消耗比例

        m_itemCostCoef = PropsCostCoef();
        if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
        {
            // VIP price is money * (1 - coef) * discount + 1, then truncated by the ushort cast:
            // money 200, coef 0 and discount 50 give 101; the non-VIP branch gives 200 for the
            // same item.
            m_itemCost1 = (ushort)(ShopConfigManager.Instance().m_saleItems[10001].money * (1 - m_itemCostCoef) * vipSalePrice + 1);
            m_itemCost2 = (ushort)(ShopConfigManager.Instance().m_saleItems[10002].money * (1 - m_itemCostCoef) * vipSalePrice + 1);
            m_itemCost3 = (ushort)(ShopConfigManager.Instance().m_saleItems[10003].money * (1 - m_itemCostCoef) * vipSalePrice + 1);
            m_itemCost4 = (ushort)(ShopConfigManager.Instance().m_saleItems[10004].money * (1 - m_itemCostCoef) * vipSalePrice + 1);
            m_itemCost5 = (ushort)(ShopConfigManager.Instance().m_saleItems[10005].money * (1 - m_itemCostCoef) * vipSalePrice + 1);
            for (int i = 0; i < m_markVIP.Count; i++)
            {
                m_markVIP[i].gameObject.SetActive(true);
            }
        }
        else
        {
            m_itemCost1 = (ushort)(ShopConfigManager.Instance().m_saleItems[10001].money * (1 - m_itemCostCoef) * vipSalePrice);
            m_itemCost2 = (ushort)(ShopConfigManager.Instance().m_saleItems[10002].money * (1 - m_itemCostCoef) * vipSalePrice);
            m_itemCost3 = (ushort)(ShopConfigManager.Instance().m_saleItems[10003].money * (1 - m_itemCostCoef) * vipSalePrice);
            m_itemCost4 = (ushort)(ShopConfigManager.Instance().m_saleItems[10004].money * (1 - m_itemCostCoef) * vipSalePrice);
            m_itemCost5 = (ushort)(ShopConfigManager.Instance().m_saleItems[10005].money * (1 - m_itemCostCoef) * vipSalePrice);
            for (int i = 0; i < m_markVIP.Count; i++)
            {
                m_markVIP[i].gameObject.SetActive(false);
            }
        }
    }

    //decide to buy powers
    public void OnPowerNotEnoghSure()
    {
        // Reached through the shop popup's sure button when stamina is short; it shows the loading
        // indicator and loads the Main scene.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    //cancel to buy coins and powers
    public void OnNotEnoghCancel()
    {
        // Bound to the popup's cancel button for both coin and stamina shortages; it only hides
        // the popup.
        if (m_goShopObj != null)
        {
            m_goShopObj.SetActive(false);

        }
    }
    //decide to buy coins
    public void OnCoinNotEnoghSure()
    {
        // Static fields, so the values stay set across the scene load that follows.
        Shop.s_shopType = 1;
        Shop.s_shopReturnLevel = 4;
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Shop");
    }
    /// <summary>
    /// 战斗界面的分数统计
    /// </summary>
    public void ScoreGrowUp()
    {
        // Maps the score to a slider fill from 0 to 1. On a win each star band has its own range:
        // 0 stars 0.5 to 0.6 between masterScore and star, 1 star 0.6 to 0.8 between star and
        // star1, 2 stars 0.8 to 1.0 between star1 and star2, 3 stars full. Example: star 1000,
        // star1 2000, score 1500 with 1 star gives 0.6 + 0.5 * 0.2 = 0.7. If the config lookup
        // fails the slider is not animated.
        float initValue = 0f;
        float percent = 0f;
        InstanceConf instaceConf = new InstanceConf();
        if (!InstanceConfigManager.Instance().getConfbyId(GlobalRef.s_ri.m_currClickInstanceId, out instaceConf))
        {
            return;
        }
        if (GlobalRef.s_ri.m_fightWinOrFailed == 0)
        {
            switch (m_starNum)
            {
                case 0:
                    percent = (float)(0.5 + (float)(GlobalRef.s_ri.m_currScore - GlobalRef.s_ri.m_masterScore) / (float)(instaceConf.star - GlobalRef.s_ri.m_masterScore) * 0.1);
                    break;
                case 1:
                    float temp = (float)instaceConf.star;
                    percent = (float)(0.6 + ((float)GlobalRef.s_ri.m_currScore - temp) / ((float)instaceConf.star1 - temp) * 0.2);
                    break;
                case 2:
                    percent = (float)(0.8 + (float)(GlobalRef.s_ri.m_currScore - instaceConf.star1) / (float)(instaceConf.star2 - instaceConf.star1) * 0.2);
                    break;
                case 3:
                    percent = 1.0f;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Both failure panels fill at most half: score 300 against masterScore 600 gives 0.25.
            percent = (float)((float)GlobalRef.s_ri.m_currScore / (float)GlobalRef.s_ri.m_masterScore * 0.5);
        }
        // Tweens a value from 0 to percent over 1.2 s and calls PlayGradeAmi on this object each
        // update; the onupdate string must match that method's name.
        iTween.ValueTo(
            m_gradeSlider,
            iTween.Hash("from", initValue, "to", percent, "time", 1.2f, "onupdate", "PlayGradeAmi", "onupdatetarget", this.gameObject));
    }
    public void PlayGradeAmi(float scorePoint)
    {
        // Needs a UISlider on m_gradeSlider; receives each tweened value from ScoreGrowUp.
        m_gradeSlider.GetComponent<UISlider>().value = scorePoint;
    }

    //战斗看胜利的动画效果
    IEnumerator InitUIAni0()
    {
        /*channel 火星进来的时候繁星出现的效果*/
        yield return new WaitForSeconds(0.1f);
        // Scales the win root to full size with an elastic ease while the burst sound plays.
        iTween.ScaleTo(m_rootMgr, iTween.Hash("scale", Vector3.one, "time", m_scaleTime, "easetype", iTween.EaseType.easeOutElastic));
        NGUITools.PlaySound(m_bombStarAC);
        yield return new WaitForSeconds(0.2f);
        // The slider fill starts 0.3 s after Start; the stars then light in their own coroutine.
        ScoreGrowUp();
        StartCoroutine(ShowStarLv());
    }
    IEnumerator InitUIAni1()
    {
        /*channel 火星进来的时候繁星出现的效果*/
        yield return new WaitForSeconds(0.1f);
        // Same sequence as InitUIAni0 for the partial failure panel, without the stars.
        iTween.ScaleTo(m_objXiFailed, iTween.Hash("scale", Vector3.one, "time", m_scaleTime, "easetype", iTween.EaseType.easeOutElastic));
        NGUITools.PlaySound(m_bombStarAC);
        yield return new WaitForSeconds(0.2f);
        ScoreGrowUp();
    }
    IEnumerator InitUIAni2()
    {
        /*channel 火星进来的时候繁星出现的效果*/
        yield return new WaitForSeconds(0.1f);
        // Same sequence for the other failure panel.
        iTween.ScaleTo(m_objStrongFailed, iTween.Hash("scale", Vector3.one, "time", m_scaleTime, "easetype", iTween.EaseType.easeOutElastic));
        NGUITools.PlaySound(m_bombStarAC);
        yield return new WaitForSeconds(0.2f);
        ScoreGrowUp();
    }
    IEnumerator ShowStarLv()
    {
        // Hides all three stars first so only the earned ones show.
        for (byte i = 0; i < 3; ++i)
        {
            m_lightStar[i].SetActive(false);
        }
        for (byte i = 0; i < m_starNum; ++i)
        {
            // The first star lights at once and each further one after m_starTime, so three stars
            // light at 0, 0.3 and 0.6 s.
            if (i != 0)
            {
                yield return new WaitForSeconds(m_starTime);
            }
            m_lightStar[i].SetActive(true);
            NGUITools.PlaySound(m_starAC);
            iTween.ScaleTo(m_lightStar[i], iTween.Hash("scale", Vector3.one, "time", m_starTime, "easetype", iTween.EaseType.linear));
        }
    }
    IEnumerator FlyMoneyScore()
    {
        /*写冒险的金币飞到UI*/
        iTween.MoveTo(m_expMoney, iTween.Hash("position", m_vec3FlyPos, "islocal", true, "time", m_flyTime, "easeType", iTween.EaseType.linear));
        NGUITools.PlaySound(m_flyAC);
        yield return new WaitForSeconds(0.8f);
        // Setting these three fields after the wait is what starts the FixedUpdate count from the
        // base gold up to gold plus extraGold.
        m_currentMoney = GlobalRef.s_ri.m_instanceResult.gold;
        m_allMoney = GlobalRef.s_ri.m_instanceResult.extraGold + m_currentMoney;
        m_rollNum = 1;
    }
    IEnumerator TurnRewardSoldier()
    {
        // Flips cards one at a time, capping the count at c_rewardMaxCount because m_reward holds
        // eight objects. With 3 drops the flips happen at 0, 1 and 2 s.
        byte arrSize = 0;
        arrSize = (byte)(m_dropPet.Count + m_dropEquip.Count);
        if (arrSize > c_rewardMaxCount)                  //因配置列表无限制 但UI只有8个物体 所以最大值为8
        {
            arrSize = c_rewardMaxCount;
            Debug.Log("Drop Count More 8....Error");
        }
        for (byte i = 0; i < arrSize; ++i)
        {
            if (i != 0)
            {
                yield return new WaitForSeconds(m_turnCardTime);
            }
            // Once m_turnOver is set, the loop still waits out its delays but flips nothing,
            // leaving the rest to ClickStopSandglass.
            if (!m_turnOver)
            {
                iTween.RotateTo(m_reward[i],
                    Vector3.zero
                    , m_turnCardTime);
                NGUITools.PlaySound(m_turnCardAC);
                m_turnIndex++;
            }
        }
    }

    //显示突破标题
    void ShowBreakThrough()
    {
        // Decides whether the cleared instance is past the last cleared one of its type and, if
        // so, shows the break-through title with the floor number and type sprite.
        ushort instId = GlobalRef.s_ri.m_currClickInstanceId;

        ushort currGenInst = GlobalRef.s_ri.m_lastGeneralId;
        ushort currDifInst = GlobalRef.s_ri.m_lastDifficultId;
        ushort currPurInst = GlobalRef.s_ri.m_lastPurgatoryId;
        // Lowers each last-cleared id by one so the current instance compares as new; ushort
        // arithmetic wraps 0 to 65535 here.
        if (GlobalRef.s_ri.m_bLastInstanceId)
        {
            currGenInst--;
            currDifInst--;
            currPurInst--;
        }
        // GetInstanceType takes instId by ref, so the compared and displayed id is whatever value
        // the call leaves in it.
        if (GlobalRef.s_ri.GetInstanceType(ref instId) == 1 && currGenInst < instId)
        {
            m_breakThrough.transform.FindChild("lbl_floor").GetComponent<UILabel>().text = instId.ToString();
            m_sprType.spriteName = "type1";
        }
        else if (GlobalRef.s_ri.GetInstanceType(ref instId) == 2 && currDifInst < instId)
        {
            m_breakThrough.transform.FindChild("lbl_floor").GetComponent<UILabel>().text = instId.ToString();
            m_sprType.spriteName = "type2";
        }
        else if (GlobalRef.s_ri.GetInstanceType(ref instId) == 3 && currPurInst < instId)
        {
            m_breakThrough.transform.FindChild("lbl_floor").GetComponent<UILabel>().text = instId.ToString();
            m_sprType.spriteName = "type3";
        }
        else
        {
            m_breakThrough.SetActive(false);
        }
        // The flag is cleared so the decrement above applies only once.
        GlobalRef.s_ri.m_bLastInstanceId = false;
    }

    void ClickStopSandglass(GameObject objGame_)
    {
        // Set first so TurnRewardSoldier stops flipping while this loop turns the remaining cards
        // from m_turnIndex onward in one go.
        m_turnOver = true;
        byte arrSize = 0;
        arrSize = (byte)(m_dropPet.Count + m_dropEquip.Count);
        while (m_turnIndex < arrSize)
        {
            iTween.RotateTo(m_reward[m_turnIndex],
                    Vector3.zero
                    , m_turnCardTime);
            NGUITools.PlaySound(m_turnCardAC);
            m_turnIndex++;
        }

        // Hides the clicked object after all cards are flipped.
        objGame_.SetActive(false);
    }
    /// <summary>
    /// 按奖励个数排列奖励卡牌位置
    /// </summary>
    void SetRewardPos(byte num_)
    {
        // Centers num_ cards around x 0 on one row. With size 108 and interval 2, three cards sit
        // at x -110, 0 and 110, and four at -168, -56, 56 and 168. Counts of 0 or above 8 match no
        // case, so no card is activated or moved.
        switch (num_)
        {
            case 1:           //1个
                m_reward[0].SetActive(true);
                m_reward[0].transform.localPosition = new Vector3(0f, m_rewardY, m_rewardZ);
                break;
            case 2:                                                 //2个
                m_reward[0].SetActive(true);
                m_reward[1].SetActive(true);
                m_reward[0].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardInterval), m_rewardY, m_rewardZ);
                m_reward[1].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardInterval, m_rewardY, m_rewardZ);
                break;
            case 3:                                                 //3个
                m_reward[0].SetActive(true);
                m_reward[1].SetActive(true);
                m_reward[2].SetActive(true);
                m_reward[0].transform.localPosition = new Vector3(-(m_rewardSize + m_rewardInterval), m_rewardY, m_rewardZ);
                m_reward[1].transform.localPosition = new Vector3(0f, m_rewardY, m_rewardZ);
                m_reward[2].transform.localPosition = new Vector3(m_rewardSize + m_rewardInterval, m_rewardY, m_rewardZ);
                break;
            case 4:                                                 //4个
                m_reward[0].SetActive(true);
                m_reward[1].SetActive(true);
                m_reward[2].SetActive(true);
                m_reward[3].SetActive(true);
                m_reward[0].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardSize + m_rewardInterval * 3), m_rewardY, m_rewardZ);
                m_reward[1].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardInterval), m_rewardY, m_rewardZ);
                m_reward[2].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardInterval, m_rewardY, m_rewardZ);
                m_reward[3].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardSize + m_rewardInterval * 3, m_rewardY, m_rewardZ);
                break;
            case 5:                                                 //5个
                m_reward[0].SetActive(true);
                m_reward[1].SetActive(true);
                m_reward[2].SetActive(true);
                m_reward[3].SetActive(true);
                m_reward[4].SetActive(true);
                m_reward[0].transform.localPosition = new Vector3(-(m_rewardSize * 2 + m_rewardInterval * 2), m_rewardY, m_rewardZ);
                m_reward[1].transform.localPosition = new Vector3(-(m_rewardSize + m_rewardInterval), m_rewardY, m_rewardZ);
                m_reward[2].transform.localPosition = new Vector3(0f, m_rewardY, m_rewardZ);
                m_reward[3].transform.localPosition = new Vector3(m_rewardSize + m_rewardInterval, m_rewardY, m_rewardZ);
                m_reward[4].transform.localPosition = new Vector3(m_rewardSize * 2 + m_rewardInterval * 2, m_rewardY, m_rewardZ);
                break;
            case 6:                                                 //6个
                m_reward[0].SetActive(true);
                m_reward[1].SetActive(true);
                m_reward[2].SetActive(true);
                m_reward[3].SetActive(true);
                m_reward[4].SetActive(true);
                m_reward[5].SetActive(true);
                m_reward[0].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardSize * 2 + m_rewardInterval * 4), m_rewardY, m_rewardZ);
                m_reward[1].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardSize + m_rewardInterval * 3), m_rewardY, m_rewardZ);
                m_reward[2].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardInterval), m_rewardY, m_rewardZ);
                m_reward[3].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardInterval, m_rewardY, m_rewardZ);
                m_reward[4].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardSize + m_rewardInterval * 3, m_rewardY, m_rewardZ);
                m_reward[5].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardSize * 2 + m_rewardInterval * 4, m_rewardY, m_rewardZ);
                break;
            case 7:                                                 //7个
                m_reward[0].SetActive(true);
                m_reward[1].SetActive(true);
                m_reward[2].SetActive(true);
                m_reward[3].SetActive(true);
                m_reward[4].SetActive(true);
                m_reward[5].SetActive(true);
                m_reward[6].SetActive(true);
                m_reward[0].transform.localPosition = new Vector3(-(m_rewardSize * 3 + m_rewardInterval * 3), m_rewardY, m_rewardZ);
                m_reward[1].transform.localPosition = new Vector3(-(m_rewardSize * 2 + m_rewardInterval * 2), m_rewardY, m_rewardZ);
                m_reward[2].transform.localPosition = new Vector3(-(m_rewardSize + m_rewardInterval), m_rewardY, m_rewardZ);
                m_reward[3].transform.localPosition = new Vector3(0f, m_rewardY, m_rewardZ);
                m_reward[4].transform.localPosition = new Vector3(m_rewardSize + m_rewardInterval, m_rewardY, m_rewardZ);
                m_reward[5].transform.localPosition = new Vector3(m_rewardSize * 2 + m_rewardInterval * 2, m_rewardY, m_rewardZ);
                m_reward[6].transform.localPosition = new Vector3(m_rewardSize * 3 + m_rewardInterval * 3, m_rewardY, m_rewardZ);
                break;
            case 8:                                                 //8个
                m_reward[0].SetActive(true);
                m_reward[1].SetActive(true);
                m_reward[2].SetActive(true);
                m_reward[3].SetActive(true);
                m_reward[4].SetActive(true);
                m_reward[5].SetActive(true);
                m_reward[6].SetActive(true);
                m_reward[7].SetActive(true);
                m_reward[0].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardSize * 3 + m_rewardInterval * 5), m_rewardY, m_rewardZ);
                m_reward[1].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardSize * 2 + m_rewardInterval * 4), m_rewardY, m_rewardZ);
                m_reward[2].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardSize + m_rewardInterval * 3), m_rewardY, m_rewardZ);
                m_reward[3].transform.localPosition = new Vector3(-(m_rewardSize / 2 + m_rewardInterval), m_rewardY, m_rewardZ);
                m_reward[4].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardInterval, m_rewardY, m_rewardZ);
                m_reward[5].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardSize + m_rewardInterval * 3, m_rewardY, m_rewardZ);
                m_reward[6].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardSize * 2 + m_rewardInterval * 4, m_rewardY, m_rewardZ);
                m_reward[7].transform.localPosition = new Vector3(m_rewardSize / 2 + m_rewardSize * 3 + m_rewardInterval * 5, m_rewardY, m_rewardZ);
                break;
        }
    }

    /// <summary>
    /// 点击继续
    /// </summary>
    private void ClickSure()
    {
        // Shows the loading indicator and returns to the Instance scene.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Instance");
    }
    private void ClickShare()
    {
        Debug.Log("ClickShare");
    }
    /// <summary>
    /// 判断是否超越的好友
    /// </summary>
    /// <returns></returns>
    private bool IsSurpassFriend()
    {
        // Uses the player's own entry in the friend ranking when present, otherwise totleScore,
        // then returns true as soon as any entry in m_topMeList has a lower value; an empty list
        // gives false.
        ulong myScore = GlobalRef.s_ri.m_myBase.totleScore;
        foreach (FriendRankInfo info in GlobalRef.s_ri.m_friendValueRankList)
        {
            if (GlobalRef.s_ri.m_myBase.charid == info.charId)
            {
                myScore = info.Value;
                break;
            }
        }
        foreach (FriendRankInfo topMe in GlobalRef.s_ri.m_topMeList)
        {
            if (topMe.Value < myScore)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 色子点击事件 选中药水
    /// </summary>
    /// <param name="item_">item_ 色子物体</param>
    private void OnFightItemClick(GameObject item_)
    {
        // The item id is the last underscore-separated part of the parent's name, so a parent
        // named x_10003 gives id 10003.
        string[] subStrs = item_.transform.parent.name.Split('_');
        ushort itemId = ushort.Parse(subStrs[subStrs.Length - 1]);
        if (m_itemSelectAC != null)
        {
            NGUITools.PlaySound(m_itemSelectAC);
        }

        /*检测销售金币是否大于可买*/
        if ((item_.transform.parent.FindChild("lbl_goldValue1").gameObject.activeSelf) || uint.Parse(item_.transform.parent.FindChild("obj_money").FindChild("lbl_goldValue2").GetComponent<UILabel>().text) < GlobalRef.s_ri.m_myBase.gold)
        {
            //选择药物
            if (m_toolId.Count < 2)
            {                          //选中药物不超过2个
                // A click adds to the pick list only while it holds fewer than two ids and the id
                // isn't already the single entry.
                if (m_toolId.Count == 0)
                {                               //0个情况直接写入
                    m_toolId.Add(itemId);
                    m_toolGameObjs.Add(item_);
                }
                else if (m_toolId.Count == 1 && m_toolId[0] != itemId)
                {     //1个点击物品不等于原物品
                    m_toolId.Add(itemId);
                    m_toolGameObjs.Add(item_);
                }
            }
            m_tempMoney = int.Parse(item_.transform.parent.FindChild("obj_money").FindChild("lbl_goldValue2").GetComponent<UILabel>().text);
            // Takes the part after the first four characters of the id text, so 10003 gives 3,
            // which indexes toolFirstFree as num - 1 = 2.
            int num = int.Parse(subStrs[subStrs.Length - 1].ToString().Substring(4));      //4后面一位 1,2,3,4,5...n
            GameObject obj = item_.transform.parent.FindChild("spr_selected").gameObject;
            // Deselecting removes the id from the pick lists while keeping the other entry at
            // index 0, then clears its slot and refunds the label price unless it was first-use
            // free.
            if (obj.activeSelf)
            {                                           //点击物体已经有选中迹象  取消选中
                if (m_toolId[0] == itemId && m_toolId.Count > 1)
                {
                    m_toolId[0] = m_toolId[1];
                    m_toolGameObjs[0] = m_toolGameObjs[1];
                    m_toolId.RemoveAt(1);
                    m_toolGameObjs.RemoveAt(1);
                }
                else if (m_toolId[0] == itemId)
                {
                    m_toolId.RemoveAt(0);
                    m_toolGameObjs.RemoveAt(0);
                }
                else
                {
                    m_toolId.RemoveAt(1);
                    m_toolGameObjs.RemoveAt(1);
                }
                if (m_selectedItemId1 == itemId)                            //选中1==当前 改变药水
                {
                    if (m_selectedItemId2 != 0)
                    {
                        m_selectedItemId1 = m_selectedItemId2;
                        m_selectedItemId2 = 0;
                    }
                    else
                    {
                        m_selectedItemId1 = 0;

                    }
                    if (GlobalRef.s_ri.m_myBase.toolFirstFree[num - 1] == 0)       //非首次免费
                    {
                        m_goldNumTemp = m_goldNum;
                        m_goldNum += m_tempMoney;
                    }
                    m_toolMoney.Remove(itemId);
                }
                else if (m_selectedItemId2 == itemId)
                {
                    m_selectedItemId2 = 0;
                    if (GlobalRef.s_ri.m_myBase.toolFirstFree[num - 1] == 0)       //非首次免费
                    {
                        m_goldNumTemp = m_goldNum;
                        m_goldNum += m_tempMoney;
                    }
                    m_toolMoney.Remove(itemId);
                }
                obj.SetActive(false);
                item_.transform.parent.FindChild("spr_choosedBG").gameObject.SetActive(false);
            }
            else                                //选中药水
            {
                // With both slots full, the item at pick index 1 is unmarked, its recorded charge
                // is refunded from m_toolMoney and its slot cleared, and the new item takes pick
                // index 1.
                if (m_selectedItemId1 != 0 && m_selectedItemId2 != 0)
                {
                    m_toolGameObjs[1].transform.parent.FindChild("spr_choosedBG").gameObject.SetActive(false);
                    m_toolGameObjs[1].transform.parent.FindChild("spr_selected").gameObject.SetActive(false);
                    if (m_selectedItemId1 == m_toolId[1])                                   //选中2值==原药水1
                    {
                        m_goldNumTemp = m_goldNum;
                        m_goldNum += m_toolMoney[m_selectedItemId1];
                        m_toolMoney.Remove(m_selectedItemId1);
                        m_selectedItemId1 = 0;
                    }
                    else                                                                   //选中2值==原药水2
                    {
                        m_goldNumTemp = m_goldNum;
                        m_goldNum += m_toolMoney[m_selectedItemId2];
                        m_toolMoney.Remove(m_selectedItemId2);
                        m_selectedItemId2 = 0;
                    }
                    m_toolId[1] = itemId;
                    m_toolGameObjs[1] = item_;
                }
                // The new item fills the first empty slot and is charged the label price, or
                // recorded at 0 when first-use free. Example: pick A at 50, then free B, then C at
                // 30: B is refunded its 0, C takes slot 2 and 30 is charged.
                if (m_selectedItemId1 == 0)
                {
                    m_selectedItemId1 = itemId;
                    if (GlobalRef.s_ri.m_myBase.toolFirstFree[num - 1] == 0)       //非首次免费
                    {
                        m_goldNumTemp = m_goldNum;
                        m_toolMoney.Add(itemId, m_tempMoney);
                        m_goldNum -= m_tempMoney;
                    }
                    else
                    {
                        m_toolMoney.Add(itemId, 0);
                    }
                }
                else if (m_selectedItemId2 == 0)
                {
                    m_selectedItemId2 = itemId;
                    if (GlobalRef.s_ri.m_myBase.toolFirstFree[num - 1] == 0)       //非首次免费
                    {
                        m_goldNumTemp = m_goldNum;
                        m_toolMoney.Add(itemId, m_tempMoney);
                        m_goldNum -= m_tempMoney;
                    }
                    else
                    {
                        m_toolMoney.Add(itemId, 0);
                    }
                }
                obj.SetActive(true);
                item_.transform.parent.FindChild("spr_choosedBG").gameObject.SetActive(true);
            }
        }
        else   //钱
        {
            if (m_goShopObj != null)
            {
                m_goShopObj.SetActive(true);
                (m_goShopObj.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>()).functionName = "OnCoinNotEnoghSure";
                (m_goShopObj.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>()).functionName = "OnNotEnoghCancel";
                m_goShopObj.transform.FindChild("obj_coin").gameObject.SetActive(true);
                m_goShopObj.transform.FindChild("obj_power").gameObject.SetActive(false);
            }
        }
    }

    //首次免费或金币价格，药物显示
    private void OnShowCoinValue1Or2()
    {

        // Covers each entry of toolFirstFree except the last; a value of 1 shows the free label,
        // any other value shows the price object.
        for (int i = 0; i < GlobalRef.s_ri.m_myBase.toolFirstFree.Length - 1; i++)
        {
            if (GlobalRef.s_ri.m_myBase.toolFirstFree[i] == 1)
            {
                m_coinValue1[i].gameObject.SetActive(true);
                m_coinValue2[i].SetActive(false);
            }
            else
            {
                m_coinValue1[i].gameObject.SetActive(false);
                m_coinValue2[i].SetActive(true);
            }
        }

    }

    /// <summary>
    /// 计算主将技能值成配
    /// </summary>
    /// <returns></returns>
    private float PropsCostCoef()
    {
        // Gathers the current hero's general skills that have both runtime info and config, and
        // returns the value of the first one whose skillType is 36 divided by 100, so a value of
        // 15 gives 0.15 and prices scaled by 0.85.
        List<ushort> lstSkillId = new List<ushort>();
        List<byte> lstSkillType = new List<byte>();
        List<float> lstSkillValue = new List<float>();
        List<byte> lstSkillVar3 = new List<byte>();
        HeroInfo heroInfo = new HeroInfo();
        // Returns 0 when the hero is not found or has no skill of that type, leaving prices
        // undiscounted.
        if (GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_myBase.heroId, ref heroInfo))
        {
            foreach (ushort skillId in heroInfo.generalSkills)
            {
                if (skillId != 0)
                {
                    SkillConf skillConf = new SkillConf();
                    SkillInfo skillInfo = new SkillInfo();
                    if (GlobalRef.s_ri.GetSkillInfoById(skillId, ref skillInfo)
                     && SkillConfigManager.Instance().getSkillConfById(skillInfo.skillId, out skillConf))
                    {
                        lstSkillId.Add(skillInfo.skillId);
                        lstSkillType.Add(skillConf.skillType);
                        lstSkillValue.Add(skillInfo.skillValue);
                        lstSkillVar3.Add(skillConf.preAndValue);
                    }

                }
            }
            byte skillArr = (byte)lstSkillId.Count;
            for (byte i = 0; i < skillArr; ++i)
            {
                if (lstSkillType[i] == 36)
                {
                    return (float)(lstSkillValue[i] / 100);
                }
            }

        }
        return 0.0f;
    }

    //获取色子药水价格
    public void GetToolPrice()
    {
        // Index i of m_coinValue2 takes m_itemCost(i + 1); index 5 and beyond are left unchanged
        // and null entries are skipped.
        for (int i = 0; i < m_coinValue2.Count; i++)
        {
            if (m_coinValue2[i] != null)
            {
                switch (i)
                {
                    case 0:
                        m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost1.ToString();
                        break;
                    case 1:
                        m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost2.ToString();
                        break;
                    case 2:
                        m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost3.ToString();
                        break;
                    case 3:
                        m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost4.ToString();
                        break;
                    case 4:
                        m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost5.ToString();
                        break;
                    case 5:
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 确认开始战斗
    /// </summary>
    public void AgaintSureClick()
    {
        // Total gold for the selected items from m_toolMoney; first-use free items add 0.
        int p = 0;
        Dictionary<ushort, int>.ValueCollection consume = m_toolMoney.Values;
        foreach (int i in consume)
        {
            p += i;
        }
        // The check order matters: gold first, then stamina, and the popup shows coin or power
        // content according to which check failed.
        if ((uint)p <= GlobalRef.s_ri.m_myBase.gold)
        {
            // Stamina must be strictly greater than the power this challenge deducts.
            if (GlobalRef.s_ri.m_currentDeductPower < GlobalRef.s_ri.m_myBase.stamina)
            {
                List<ushort> iteamId = new List<ushort>();
                if (m_selectedItemId1 != 0)
                {
                    iteamId.Add(m_selectedItemId1);
                    // Each nonzero slot is also written into m_currProp at the matching index;
                    // empty slots leave m_currProp untouched.
                    GlobalRef.s_ri.m_currProp[0] = m_selectedItemId1;
                }
                if (m_selectedItemId2 != 0)
                {
                    iteamId.Add(m_selectedItemId2);
                    GlobalRef.s_ri.m_currProp[1] = m_selectedItemId2;
                }
                LocalServer logic = new LocalServer();
                // Sends the instance id with the nonzero item ids, at most two, in slot order.
                logic.LocalServer_ReqChallengeInstance(GlobalRef.s_ri.m_currClickInstanceId, iteamId);
                Debug.Log("GlobalRef.s_ri.m_currClickInstanceId :" + GlobalRef.s_ri.m_currClickInstanceId);
                Debug.Log("Selected item: " + m_selectedItemId1 + "," + m_selectedItemId2);
            }
            else
            {
                if (m_goShopObj != null)
                {
                    m_goShopObj.SetActive(true);
                    (m_goShopObj.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>()).functionName = "OnPowerNotEnoghSure";
                    (m_goShopObj.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>()).functionName = "OnNotEnoghCancel";
                    m_goShopObj.transform.FindChild("obj_coin").gameObject.SetActive(false);
                    m_goShopObj.transform.FindChild("obj_power").gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (m_goShopObj != null)
            {
                m_goShopObj.SetActive(true);
                (m_goShopObj.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>()).functionName = "OnCoinNotEnoghSure";
                (m_goShopObj.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>()).functionName = "OnNotEnoghCancel";
                m_goShopObj.transform.FindChild("obj_coin").gameObject.SetActive(true);
                m_goShopObj.transform.FindChild("obj_power").gameObject.SetActive(false);
            }
        }
    }

    //取消战斗
    public void OnCancel()
    {
        //新手引导2 副本类型界面
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide
            && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.ONE
            && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SEVEN)
        {
            // Advances the guide from small step SEVEN to EIGHT under big step ONE before
            // restarting it; the second block does the same from ELEVEN to TWELVE under big step
            // THREE.
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.EIGHT;
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide
            && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE
            && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.ELEVEN)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWELVE;
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
        // The Instance scene loads whether or not either guide step matched.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Instance");

    }
    public void StrongFailedSure()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        // These statics are set before the load so the Hero scene opens on the player's own hero
        // detail with the instance setting as its return state.
        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
        GlobalRef.s_ri.m_goToDetailHeroId = GlobalRef.s_ri.m_myBase.heroId;
        HeroDetailSurface.s_heroDetailReturnState = EPetSurfaceEnum.INSTANCE_SETTING;
        GlobalRef.LoadSceneLevel("Hero");
    }

    //当脚本被销毁时会调用这个函数
    void OnDestroy()
    {
        // Clears the fighting flag, releases the atlas and forces a garbage collection as this
        // screen is torn down.
        GlobalRef.s_ri.m_bFightingState = false;
        GlobalRef.s_gr.ReleaseAtlas();
        System.GC.Collect();
    }
    #endregion
}
