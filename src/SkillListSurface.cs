/*
 * Runs a Hero-scene panel that lists the player's skills of level above 0, ten per page, and lets
 * each be sent to the devour surface or marked for sale. Init finds the surface's child objects
 * through HeroScene, points their UIButtonMessage targets at this object and builds the first
 * page. The private handlers are reached through messages sent to this object. Update polls static
 * flags in ParseSkill to show the sale-success box and to rebuild the page after the skill list
 * changes. A sale runs in order: the sale button enters sale mode, item clicks toggle ids in
 * m_saleSelectList, the sure button prices them, and the confirm box sends one request and clears
 * the selection.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SkillListSurface : MonoBehaviour
{
    private GameObject m_currentSurface;                // 灵力引擎界面对象
    private HeroScene m_heroSceneCs;                    // 英雄场景脚本
    /// <summary>
    /// Skill ids parsed from item names; OnItemSelectClick toggles them, so an id is never added
    /// twice.
    /// </summary>
    private List<ulong> m_saleSelectList = new List<ulong>();                // 出售灵力引擎选择

    private int m_maxListNum = 10;                      // 最大每页显示个数
    private GameObject m_saleBut;                        // 出售按钮
    private GameObject m_sureBut;                        // 停止出售按钮
    private GameObject m_homeBut;                        // 首页按钮

    private GameObject m_skillSelectBut;                 // 灵力选择按钮

    /// <summary>
    /// Items built by RefSkillList for the current page, destroyed and refilled on each rebuild.
    /// </summary>
    public List<GameObject> m_allItem;
    public GameObject m_skillItemPref;

    public AudioClip m_skillSaleAC;      // 出售灵力引擎音效
    public AudioClip m_boxSaleAC;        // 出售弹窗音效

    private Transform m_ItemFather;
    private UIGrid m_grid;
    private UIPanel m_panel;
    /// <summary>
    /// Index in the filtered skill list of the first item on the shown page; the paging code moves
    /// it only in steps of m_maxListNum.
    /// </summary>
    private int m_currentMaxIndex;
    private float m_panelWide;
    private float m_panelPosx;
    private GameObject m_loadMorePref;

    public static EPetSurfaceEnum s_skillListReturnState = EPetSurfaceEnum.NONE;    // 灵力引擎界面的返回界面

    /// <summary>
    /// 0 shows each item's devour button, 1 (sale mode) shows its sale check instead.
    /// </summary>
    private byte m_currentType = 0;
    private GameObject m_boxSale;                       // 出售弹窗        
    private GameObject m_boxSuccess;                    // 出售成功弹窗

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Both flags are static and cleared here, so each time one is set it is handled once.
        if (ParseSkill.s_sellSucess)
        {
            if(m_boxSuccess != null)
            {
                m_boxSuccess.SetActive(true);
            }
            ParseSkill.s_sellSucess = false;
        }
        if( ParseSkill.s_bSkillUpdate == true)
        {
            ParseSkill.s_bSkillUpdate = false;

            //卖出后灵力列表数量为空
            int count = GlobalRef.s_ri.m_skillList.Count;
            // Steps the page back until it starts inside the list, e.g. 15 skills and index 20
            // give 10; with 0 skills, 0 drops to -10 and the clamp below returns it to 0.
            while(count <= m_currentMaxIndex)
            {
                m_currentMaxIndex -=  m_maxListNum;
            }

            if (m_currentMaxIndex < 0)
            {
                m_currentMaxIndex = 0;
            }
            RefSkillList();
        }
    }

    /// <summary>
    /// 灵力列表界面初始化
    /// </summary>
    public void Init()
    {
        // Without a HeroScene on this object m_currentSurface stays null, and RefSkillList then
        // returns without building.
        if (this.gameObject != null)
        {
            m_heroSceneCs = this.gameObject.GetComponent<HeroScene>();
        }

        // 触发界面
        if (m_heroSceneCs != null)
        {
            m_currentSurface = m_heroSceneCs.GetSkillListSurface();                  //创建灵力引擎界面

            m_saleBut = m_currentSurface.transform.FindChild("btn_sale").gameObject;
            m_sureBut = m_currentSurface.transform.FindChild("btn_sure").gameObject;
            m_homeBut = m_currentSurface.transform.FindChild("btn_home").gameObject;

            m_saleBut.transform.GetComponent<UIButtonMessage>().target = this.gameObject;
            m_sureBut.transform.GetComponent<UIButtonMessage>().target = this.gameObject;
            m_homeBut.transform.GetComponent<UIButtonMessage>().target = this.gameObject;

            //灵力引擎
            m_panel = m_currentSurface.transform.FindChild("obj_gridePanel").GetComponent<UIPanel>();
            m_panelPosx = m_currentSurface.transform.FindChild("obj_gridePanel").localPosition.x;
            m_panelWide = m_panel.clipRange.x;
            m_ItemFather = m_currentSurface.transform.FindChild("obj_gridePanel/obj_grid");
            if (m_ItemFather != null)
            {
                m_grid = m_ItemFather.GetComponent<UIGrid>();
            }

            // The panel opens outside sale mode, with only the sale button visible and both boxes
            // hidden.
            m_saleBut.SetActive(true);
            m_sureBut.SetActive(false);
            m_homeBut.SetActive(false);

            m_boxSale = m_currentSurface.transform.FindChild("box(SaleSure)").gameObject;               //出售弹窗
            m_boxSale.transform.FindChild("Button_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_boxSale.transform.FindChild("Button_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_boxSale.SetActive(false);

            m_boxSuccess = m_currentSurface.transform.FindChild("box(SaleSuccess)").gameObject;          //出售成功弹窗
            m_boxSuccess.transform.FindChild("Button_success").GetComponent<UIButtonMessage>().target = this.gameObject;
            m_boxSuccess.SetActive(false);
        }

        // 列表界面初始化
        m_allItem.Clear();
        RefSkillList();
    }

    /// <summary>
    /// 灵力列表界面刷新
    /// </summary>
    private void RefSkillList()
    {
        // Update polls the skill flag on every panel of the Hero scene; only a shown list refreshes.
        if (m_currentSurface == null)
        {
            return;
        }
        for (int i = 0; i < m_allItem.Count; i++)
        {
            DestroyImmediate(m_allItem[i]);
        }
        m_allItem.Clear();

        // The player's unlocked skills, one page from m_currentMaxIndex; each item is named after
        // its skill id, which the devour and sale handlers parse back.
        List<SkillInfo> skills = GlobalRef.s_ri.m_skillList.FindAll(k => k.level > 0);
        // One page, e.g. index 10 with 23 skills shows entries 10 to 19, with 15 skills entries 10
        // to 14; skills with no config are skipped, so a page can hold fewer than ten.
        for (int i = m_currentMaxIndex; i < m_currentMaxIndex + m_maxListNum && i < skills.Count; i++)
        {
            SkillConf conf = new SkillConf();
            if (!SkillConfigManager.Instance().getSkillConfById(skills[i].skillId, out conf))
            {
                continue;
            }
            GameObject obj_ = Instantiate(m_skillItemPref, Vector3.zero, Quaternion.identity) as GameObject;
            obj_.transform.parent = m_ItemFather;
            obj_.transform.localScale = Vector3.one;
            obj_.name = skills[i].skillId.ToString();
            obj_.GetComponent<UIButtonMessage>().target = this.gameObject;
            obj_.transform.FindChild("btn_devour").GetComponent<UIButtonMessage>().target = this.gameObject;
            obj_.transform.FindChild("btn_saleSelect").GetComponent<UIButtonMessage>().target = this.gameObject;
            obj_.transform.FindChild("spr_icon").GetComponent<UISprite>().spriteName = conf.iconName.ToString();
            obj_.transform.FindChild("lbl_lv").GetComponent<UILabel>().text = skills[i].level + "/" + conf.maxLevel;
            // The config description carries a "%s" placeholder that takes the skill's current
            // value.
            obj_.transform.FindChild("lbl_des").GetComponent<UILabel>().text = conf.skillDesc.Replace("%s", skills[i].skillValue.ToString());
            // The item shows the button for the current mode; sale marks start cleared.
            obj_.transform.FindChild("btn_devour").gameObject.SetActive(m_currentType == 0);
            obj_.transform.FindChild("btn_saleSelect").gameObject.SetActive(m_currentType == 1);
            obj_.transform.FindChild("btn_saleSelect/spr_choosed").gameObject.SetActive(false);
            obj_.transform.FindChild("obj_grayUp/spr_select").gameObject.SetActive(false);
            obj_.transform.FindChild("spr_gray").gameObject.SetActive(false);
            m_allItem.Add(obj_);
        }
        // UIGrid lays out the new children of m_ItemFather after they are added.
        m_grid.Reposition();
    }

    /// <summary>
    /// 出售/取消出售
    /// </summary>
    private void OnSkillListSaleClick()
    {
        // Enters sale mode: the sure button takes the sale button's place and ChangeSaleState
        // swaps every item's buttons.
        m_sureBut.SetActive(true);
        m_saleBut.SetActive(false);
        m_currentType = 1;
        if(m_skillSaleAC != null)
        {
            NGUITools.PlaySound(m_skillSaleAC);
            Debug.Log(m_skillSaleAC.name);
        }

        System.Threading.Thread.Sleep(200);
        ChangeSaleState();
    }

    /// <summary>
    /// 确认出售
    /// </summary>
    private void OnSkillListSureClick()
    {
        // A total of 0 (nothing selected or no selected skill found) leaves sale mode at once
        // without a prompt.
        uint receipts = SaleReceipts();
        if (receipts == 0)
        {
            m_sureBut.SetActive(false);
            m_saleBut.SetActive(true);
            m_currentType = 0;
            ChangeSaleState();
        }
        else
        {
            if(m_boxSale != null)
            {
                // The same total goes into both boxes, so the success box shows the amount when
                // Update opens it after the sale.
                string labelTxt = string.Empty + receipts;
                m_boxSale.transform.FindChild("Label").GetComponent<UILabel>().text = labelTxt;
                m_boxSuccess.transform.FindChild("Label").GetComponent<UILabel>().text = labelTxt;
                m_boxSale.SetActive(true);
                if (m_boxSaleAC != null)
                {
                    NGUITools.PlaySound(m_boxSaleAC);
                    Debug.Log(m_boxSaleAC.name);
                }
                Debug.Log("你将获得 " + receipts +" 金币。");
            }
            else
            {
                // With no confirm box the sale is dropped and the panel leaves sale mode; the
                // selected ids stay in m_saleSelectList.
                m_sureBut.SetActive(false);
                m_saleBut.SetActive(true);
                m_currentType = 0;
                ChangeSaleState();
            }
        }
    }

    /// <summary>
    /// 设置出售状态
    /// </summary>
    private void ChangeSaleState()
    {
        // Sale mode (m_currentType 1) swaps each item's devour button for its sale check; leaving
        // it swaps back and clears the marks.
        for (int i = 0; i < m_allItem.Count; i++)
        {
            GameObject obj_ = m_allItem[i];
            obj_.transform.FindChild("btn_saleSelect/spr_choosed").gameObject.SetActive(false);
            obj_.transform.FindChild("btn_saleSelect/spr_title").gameObject.SetActive(true);
            obj_.transform.FindChild("obj_grayUp/spr_select").gameObject.SetActive(false);
            obj_.transform.FindChild("spr_gray").gameObject.SetActive(false);
            // Each item animates separately, so the swap runs on all items at the same time.
            StartCoroutine(m_currentType == 1 ? PlaySelectIn(obj_) : PlayDevourIn(obj_));
        }
    }
     
    /// <summary>
    /// Leaves sale mode on one item: the sale check plays its out animation, and after 0.25 s the
    /// devour button moves in and the check is hidden.
    /// </summary>
    private IEnumerator PlayDevourIn(GameObject obj_)
    {
        obj_.transform.FindChild("btn_devour").gameObject.SetActive(true);
        obj_.transform.FindChild("btn_saleSelect").GetComponent<Animation>().Play("but_selectOut");
        yield return new WaitForSeconds(0.25f);
        obj_.transform.FindChild("btn_devour").GetComponent<Animation>().Play("but_devourMoveIn");
        obj_.transform.FindChild("btn_saleSelect").gameObject.SetActive(false);
    }

    /// <summary>
    /// 吞噬切换出售
    /// </summary>
    private IEnumerator PlaySelectIn(GameObject obj_)
    {
        // Enters sale mode on one item: the devour button is hidden, and after 0.25 s the sale
        // check is shown and plays its move-in animation.
        obj_.transform.FindChild("btn_devour").gameObject.SetActive(false);
        obj_.transform.FindChild("btn_devour").GetComponent<Animation>().Play("but_devourOut");
        yield return new WaitForSeconds(0.25f);
        obj_.transform.FindChild("btn_saleSelect").gameObject.SetActive(true);
        obj_.transform.FindChild("btn_saleSelect").GetComponent<Animation>().Play("but_selectMoveIn");
    }

    /// <summary>
    /// 出售选择
    /// </summary>
    private void OnItemSelectClick(GameObject obj_)
    {
        // obj_ is the item's btn_saleSelect child, so the item's name, the skill id, is read from
        // the parent; a name that is not a number or is 0 is ignored.
        ulong subId = 0;
        bool result = UInt64.TryParse(obj_.transform.parent.name, out subId);
        if (result == true && subId != 0)
        {
            bool change = false;
            // Toggle: clicking item "1203" once adds 1203 and marks it with the gray overlay,
            // clicking again removes it and clears the marks.
            for (int i = 0, j = m_saleSelectList.Count; i < j; i++)
            {
                if (m_saleSelectList[i] == subId)
                {
                    m_saleSelectList.RemoveAt(i);
                    change = true;
                    break;
                }
            }
            if (change == true)
            {
                obj_.transform.parent.FindChild("obj_grayUp/spr_select").gameObject.SetActive(false);
                obj_.transform.FindChild("spr_choosed").gameObject.SetActive(false);
                obj_.transform.FindChild("spr_title").gameObject.SetActive(true);
                obj_.transform.parent.FindChild("spr_gray").gameObject.SetActive(false);
            }
            else
            {
                m_saleSelectList.Add(subId);
                obj_.transform.FindChild("spr_choosed").gameObject.SetActive(true);
                obj_.transform.FindChild("spr_title").gameObject.SetActive(false);
                obj_.transform.parent.FindChild("obj_grayUp/spr_select").gameObject.SetActive(true);
                obj_.transform.parent.FindChild("spr_gray").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 计算出售灵力引擎总收益，返回出售收益
    /// </summary>
    private uint SaleReceipts()
    {
        uint receipts = 0;      //猫币收益
        // Ids of 0 are skipped. Each other selected skill the player owns adds its sale price at its
        // level.
        for (int i = 0, j = m_saleSelectList.Count; i < j; i++)
        {
            if(m_saleSelectList[i] != 0)
            {
                SkillInfo info = new SkillInfo();
                if (GlobalRef.s_ri.GetSkillInfoById((ushort)m_saleSelectList[i], ref info))
                {
                    // Prices add up as uint, e.g. two skills priced 50 and 80 give 130.
                    receipts += LocalServer.SkillSalePrice(info.skillId, info.level);
                }
            }
        }

        return receipts;
    }

    /// <summary>
    /// 吞噬灵力引擎按钮事件
    /// </summary>
    private void OnItemDevourClick(GameObject obj_)
    {
        // Clears the devour surface's earlier choices, then sets the static state it reads: the
        // skill id from the item name, the SKILL type, and this list as the surface to return to.
        for (int i = 0, j = HeroScene.s_checkDevourItemSubId.Length; i < j; i++ )
        {
            HeroScene.s_checkDevourItemSubId[i] = 0;
        }
        // UInt16.Parse throws if the item name is not a number in range.
        ushort temp = UInt16.Parse(obj_.transform.parent.name);
        HeroScene.s_devourItemSubId = temp;
        HeroScene.s_devourSelectType = EItemType.SKILL;
        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.DEVOUR_SURFACE;
        DevourSurface.s_DevourReturnSurfaceType = EPetSurfaceEnum.SKILL_LIST_SURFACE;
        m_heroSceneCs.RefHeroSceneShowSurface(EPetSurfaceEnum.DEVOUR_SURFACE);
    }

    /// <summary>
    /// 出售弹窗取消
    /// </summary>
    private void OnSaleBoxCancel()
    {
        // Closing the confirm box keeps sale mode and the current selection.
        if(m_boxSale != null && m_boxSale.activeSelf == true)
        {
            m_boxSale.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
            m_boxSale.SetActive(false);
        }
    }

    /// <summary>
    /// 出售弹窗确认
    /// </summary>
    private void OnSaleBoxSureClick()
    {
        if (m_boxSale != null && m_boxSale.activeSelf == true)
        {
            m_boxSale.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
            m_boxSale.SetActive(false);
        }
        // Leaves sale mode before sending; the success box appears only when Update sees
        // ParseSkill.s_sellSucess.
        m_sureBut.SetActive(false);
        m_saleBut.SetActive(true);
        m_currentType = 0;
        ChangeSaleState();

        SendSaleSkillMessage();
    }

    /// <summary>
    /// 出售成功弹窗确认
    /// </summary>
    private void OnSaleSuccessClick()
    {
        if (m_boxSuccess != null && m_boxSuccess.activeSelf == true)
        {
            m_boxSuccess.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
            m_boxSuccess.SetActive(false);
        }
    }

    private void SendSaleSkillMessage()
    {
        int count = m_saleSelectList.Count;
        // Nothing is sent for an empty selection.
        if (count == 0)
        {
            return;
        }
        ByteBuffer temp = new ByteBuffer();
        temp.FormatCmd_ReqSaleSkill(m_saleSelectList);
        GlobalRef.s_ml.Send(temp.ToBytes(), true);

        // Clearing after the send starts the next sale with no ids selected.
        m_saleSelectList.Clear();
    }


    private void OnListCloseClick()
    {
        // Shows the wait overlay and loads the "Main" scene, leaving the Hero scene.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");

    }

    private void OnSkillListLoadMore(GameObject obj_)
    {
        int temp = 0;
        // Page buttons are named "-1" (previous) and "-2" (next); any other name does nothing.
        if(Int32.TryParse(obj_.name, out temp) == true)
        {
            if(temp == -1)
            {
                // The previous page never goes below 0, e.g. index 10 goes to 0, while index 0
                // stays and just rebuilds.
                if(m_currentMaxIndex >= m_maxListNum)
                {
                    m_currentMaxIndex -= m_maxListNum;
                }

                RefSkillList();
            }
            else if(temp == -2)
            {
                m_currentMaxIndex += m_maxListNum;
                RefSkillList();
            }
        }
    }

    private void OnSellModelClick(GameObject sellObj_)
    {
        // A click on an item's body toggles its sale mark only while its sale check is shown and
        // its collider is on, which holds in sale mode.
        if (sellObj_.transform.FindChild("btn_saleSelect").gameObject.activeSelf == true && sellObj_.transform.FindChild("btn_saleSelect").collider.enabled == true)
        {
            OnItemSelectClick(sellObj_.transform.FindChild("btn_saleSelect").gameObject);
        }
    }
}
