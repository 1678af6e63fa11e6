/*
 * Runs a Hero-scene panel where the player picks which skills fill the eight general skill slots
 * of the hero shown on the detail surface. ActiveInit copies that hero's unlocked slot skills into
 * a working array and a snapshot, and the select and unload handlers edit only the working array
 * before calling RefSkill. RefSkill rebuilds the page, republishes the chosen ids and their skill
 * types into GlobalRef.s_ri, updates the counter and sets which select buttons work. The sure
 * button sends a changed slot array to LocalServer and waits for ParseSkill.s_bChangeSkill in
 * Update before returning; leaving with unsaved changes first shows tip 1007, whose OK saves and
 * whose cancel discards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkillSelectSurface : MonoBehaviour 
{
    private GameObject m_currentSurface;                //觉醒界面
    private HeroScene m_heroSceneCs;                    //英雄场景脚本
    /// <summary>
    /// Snapshot of the slots as ActiveInit read them, one entry per slot; CompareTheSkillSubId
    /// checks the working array against it.
    /// </summary>
    private List<UInt64> m_compareSkillSubId = new List<UInt64>();             //进行灵力id
    /// <summary>
    /// Working slot array edited by the select and unload handlers; 0 marks an empty or locked
    /// slot.
    /// </summary>
    private UInt64[] m_generalSkillSubId = new UInt64[8];   //全部灵力id
    private int m_maxListNum = 10;

    public List<GameObject> m_allItem;
    public GameObject m_skillItemPref;
    
    private Transform m_ItemFather;
    private UIGrid m_grid;
    private UIPanel m_panel;
    private int m_currentMaxIndex;
    private float m_panelWide;
    private float m_panelPosx;
    private GameObject m_loadMorePref;

    /// <summary>
    /// Holds lbl_choosed and lbl_total; SetAllButtonNotClick reads lbl_choosed back as a number.
    /// </summary>
    private GameObject m_objSkillNum;       //引擎数量
    private GameObject m_errorMsg;          //错误信息

    public static EPetSurfaceEnum s_SkillSelectReturnState = EPetSurfaceEnum.NONE;      //灵力选择界面的返回界面

    /// <summary>
    /// Set by CompareTheSkillSubId; true when any slot differs from the snapshot.
    /// </summary>
    private bool m_change = false;          //改变不改变灵力
    

	// Use this for initialization
	void Start () 
    {
	}

    void  Update()
    {
        // The flag is cleared before returning, so one server reply leads to one return.
        if(ParseSkill.s_bChangeSkill == true)
        {
            ParseSkill.s_bChangeSkill = false;
            ReturnBeforeSurface();
        }
    }

    /// <summary>
    /// 灵力选择界面
    /// </summary>
    public void Init()
    {
        // Needs a HeroScene on this object and the surface's named children; each lookup here is
        // used without a null check.
        m_heroSceneCs = this.gameObject.GetComponent<HeroScene>();
        m_currentSurface = m_heroSceneCs.GetSkillSelectSurface();
        m_ItemFather = m_currentSurface.transform.FindChild("obj_gridePanel/obj_grid");
        m_grid = m_ItemFather.GetComponent<UIGrid>();
        m_panel = m_currentSurface.transform.FindChild("obj_gridePanel").GetComponent<UIPanel>();
        m_objSkillNum = m_currentSurface.transform.FindChild("obj_skillNum").gameObject;
        m_currentSurface.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
        m_errorMsg = m_currentSurface.transform.FindChild("obj_errorMsg").gameObject;
        m_errorMsg.transform.FindChild("btn_ok").GetComponent<UIButtonMessage>().target = this.gameObject;
        m_errorMsg.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;
        m_allItem.Clear();
        ActiveInit();
    }

    /// <summary>
    /// 灵力选择界面显示的时候初始化
    /// </summary>
    public void ActiveInit()
    {
        // The skills in the unlocked slots of the hero shown in the detail; m_compareSkillSubId
        // keeps them to tell a change.
        HeroInfo hero = new HeroInfo();
        // Every slot is counted when its level is above 0, even if it holds no skill, e.g. levels
        // {1,1,0,...} and skills {301,0,...} give slots {301,0,0,...} and a total of 2.
        GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref hero);
        GlobalRef.s_ri.m_haveBeenUnlockSkillNum = 0;
        m_compareSkillSubId.Clear();
        for (int i = 0; i < m_generalSkillSubId.Length; i++)
        {
            bool unlocked = hero.generalSkillsLv != null && i < hero.generalSkillsLv.Length && hero.generalSkillsLv[i] > 0;
            m_generalSkillSubId[i] = unlocked ? hero.generalSkills[i] : (UInt64)0;
            m_compareSkillSubId.Add(m_generalSkillSubId[i]);
            if (unlocked)
            {
                GlobalRef.s_ri.m_haveBeenUnlockSkillNum++;
            }
        }
        // The page starts at its first entry and the snapshot now matches, so nothing counts as
        // changed.
        m_change = false;
        m_currentMaxIndex = 0;
        m_errorMsg.SetActive(false);
        RefSkill();
    }
    
    /// <summary>
    /// 灵力选择界面灵力显示
    /// </summary>
    private void RefSkill()
    {
        for (int i = 0; i < m_allItem.Count; i++)
        {
            DestroyImmediate(m_allItem[i]);
        }
        m_allItem.Clear();
        GlobalRef.s_ri.m_chooseSubId.Clear();
        GlobalRef.s_ri.m_choosedAndMiniType.Clear();

        // The chosen skills and their mini types (skillType), for the greying below.
        for (int i = 0; i < m_generalSkillSubId.Length; i++)
        {
            SkillConf conf = new SkillConf();
            // Only filled slots whose skill has a config are listed, so the chosen count shown
            // below is the length of m_chooseSubId.
            if (m_generalSkillSubId[i] != 0 && SkillConfigManager.Instance().getSkillConfById((ushort)m_generalSkillSubId[i], out conf))
            {
                GlobalRef.s_ri.m_chooseSubId.Add(m_generalSkillSubId[i]);
                GlobalRef.s_ri.m_choosedAndMiniType.Add(conf.skillType);
            }
        }

        // The player's unlocked skills, one page; each item is named after its skill id.
        List<SkillInfo> skills = GlobalRef.s_ri.m_skillList.FindAll(k => k.level > 0);
        for (int i = m_currentMaxIndex; i < m_currentMaxIndex + m_maxListNum && i < skills.Count; i++)
        {
            SkillConf conf = new SkillConf();
            if (!SkillConfigManager.Instance().getSkillConfById(skills[i].skillId, out conf))
            {
                continue;
            }
            bool choosed = GlobalRef.s_ri.m_chooseSubId.Contains(skills[i].skillId);
            GameObject obj_ = Instantiate(m_skillItemPref, Vector3.zero, Quaternion.identity) as GameObject;
            obj_.transform.parent = m_ItemFather;
            obj_.transform.localScale = Vector3.one;
            obj_.name = skills[i].skillId.ToString();
            obj_.transform.FindChild("spr_icon").GetComponent<UISprite>().spriteName = conf.iconName.ToString();
            obj_.transform.FindChild("lbl_lv").GetComponent<UILabel>().text = skills[i].level + "/" + conf.maxLevel;
            obj_.transform.FindChild("lbl_des").GetComponent<UILabel>().text = conf.skillDesc.Replace("%s", skills[i].skillValue.ToString());
            obj_.transform.FindChild("lbl_miniType").GetComponent<UILabel>().text = conf.skillType.ToString();
            obj_.transform.FindChild("btn_select").GetComponent<UIButtonMessage>().target = this.gameObject;
            obj_.transform.FindChild("btn_unload").GetComponent<UIButtonMessage>().target = this.gameObject;
            // A skill already in a slot shows unload instead of select.
            obj_.transform.FindChild("btn_select").gameObject.SetActive(!choosed);
            obj_.transform.FindChild("btn_unload").gameObject.SetActive(choosed);
            m_allItem.Add(obj_);
        }
        m_grid.Reposition();

        m_objSkillNum.transform.FindChild("lbl_choosed").GetComponent<UILabel>().text = GlobalRef.s_ri.m_chooseSubId.Count.ToString();
        m_objSkillNum.transform.FindChild("lbl_total").GetComponent<UILabel>().text = GlobalRef.s_ri.m_haveBeenUnlockSkillNum.ToString();
        // Order matters: every select button is first re-enabled, then disabled if all slots are
        // full, then same-type skills are greyed.
        SetAllButtonCanClick();
        SetAllButtonNotClick();
        SetSameMiniTypeGray();
    }


    private void SelectClick(GameObject obj_)
    {
        // The skill goes into the slot chosen on the detail (HeroDetailSurface.s_SkillSelectIndex)
        // when it is unlocked and empty, else into the first empty unlocked slot.
        UInt64 subId = UInt64.Parse(obj_.transform.parent.name);
        HeroInfo hero = new HeroInfo();
        // Nothing happens if the hero is not found or the skill already sits in a slot.
        if (!GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_goToDetailHeroId, ref hero) || Array.IndexOf(m_generalSkillSubId, subId) >= 0)
        {
            return;
        }
        int slot = HeroDetailSurface.s_SkillSelectIndex;
        int slotNum = Math.Min(m_generalSkillSubId.Length, hero.generalSkillsLv.Length);
        // E.g. s_SkillSelectIndex 2, levels {1,1,1,0,...} and slots {301,0,302,...}: slot 2 is
        // taken, so the search picks slot 1; with no free unlocked slot, slot stays -1 and nothing
        // changes.
        if (slot >= slotNum || hero.generalSkillsLv[slot] == 0 || m_generalSkillSubId[slot] != 0)
        {
            slot = -1;
            for (int i = 0; i < slotNum && slot < 0; i++)
            {
                if (hero.generalSkillsLv[i] > 0 && m_generalSkillSubId[i] == 0)
                {
                    slot = i;
                }
            }
        }
        if (slot >= 0)
        {
            m_generalSkillSubId[slot] = subId;
            RefSkill();
        }
    }

    private void UnloadClick(GameObject obj_)
    {
        // Empties the first slot holding the item's skill id; an id in no slot changes nothing.
        int slot = Array.IndexOf(m_generalSkillSubId, UInt64.Parse(obj_.transform.parent.name));
        if (slot >= 0)
        {
            m_generalSkillSubId[slot] = 0;
            RefSkill();
        }
    }

    /// <summary>
    /// 关闭即返回界面
    /// </summary>
    private void OnSkillSelectBack()
    {
        // With unsaved changes the tip box asks first, and its OK and cancel buttons lead to
        // OnOKClick and OnCancelClick.
        CompareTheSkillSubId();
        if (m_change == true)
        {
            if (m_errorMsg != null)
            {
                m_errorMsg.SetActive(true);
                m_errorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = TipsConfigManager.Instance().GetTipsInfoById(1007);
            }
        }
        else
        {
            ReturnBeforeSurface();
        }
    }

    /// <summary>
    /// 灵力选择界面确定按钮
    /// </summary>
    private void OnSureClick()
    {
        // A change goes to LocalServer and returns on ParseSkill 7 (Update); none returns now.
        CompareTheSkillSubId();
        if (m_change == true)
        {
            // Slot ids go out as ushort, one per slot including empty ones (0).
            ushort[] skills = new ushort[m_generalSkillSubId.Length];
            for (int i = 0; i < skills.Length; i++)
            {
                skills[i] = (ushort)m_generalSkillSubId[i];
            }
            LocalServer localServer = new LocalServer();
            localServer.LocalServer_ChangeSkill(GlobalRef.s_ri.m_goToDetailHeroId, skills);
        }
        else
        {
            // Unchanged slots return to the earlier surface without a request.
            ReturnBeforeSurface();
        }
    }

    /// <summary>
    /// 灵力加载关闭更多操作
    /// </summary>
    /// <param name="obj_"></param>
    private void OnSkillSelectLoadMore(GameObject obj_)
    {
        int temp = 0;
        if(Int32.TryParse(obj_.name, out temp) == true)
        {
            if(temp == -1)
            {
                // The previous page never goes below 0; "-2" moves forward by one page.
                if(m_currentMaxIndex >= m_maxListNum)
                {
                    m_currentMaxIndex -= m_maxListNum;
                }

                RefSkill();
            }
            else if(temp == -2)
            {
                m_currentMaxIndex += m_maxListNum;
                RefSkill();
            }
        }
    }

    /// <summary>
    /// 灵力选择中按钮全部不可再点击
    /// </summary>
    private void SetAllButtonNotClick()
    {
        ushort num = UInt16.Parse(m_objSkillNum.transform.FindChild("lbl_choosed").GetComponent<UILabel>().text);
        // Runs only when every unlocked slot is filled, i.e. the chosen count equals the unlocked
        // count.
        if (num == GlobalRef.s_ri.m_haveBeenUnlockSkillNum)
        {
            for (int i = 0; i < m_allItem.Count; i++)
            {
                Debug.Log(m_generalSkillSubId.Length);
                int j = 0;
                // j reaches m_generalSkillSubId.Length, 8, when no slot holds the item's id, and
                // that item's select button is then disabled; names of three characters or fewer,
                // such as "-1" and "-2", are skipped.
                for (; j < m_generalSkillSubId.Length; j++)
                {
                    if (m_allItem[i].name.Length > 3 && UInt64.Parse(m_allItem[i].name) == m_generalSkillSubId[j])     //排除掉第一或者后一个按钮
                        break;
                }
                Debug.Log(j);
                if (j + 1 > m_generalSkillSubId.Length && m_allItem[i].name.Length > 3)
                {
                    m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().isEnabled = false;
                    m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().UpdateImage();
                }
            }
        }
    }

    /// <summary>
    /// 灵力选择中按钮全部可再点击
    /// </summary>
    private void SetAllButtonCanClick()
    {
        for (int i = 0; i < m_allItem.Count; i++)
        {
            // Re-enables every item so SetAllButtonNotClick can start from a clean state.
            m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().isEnabled = true;
            m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().UpdateImage();
        }
    }

    /// <summary>
    /// 灵力选择界面的返回界面
    /// </summary>
    private void ReturnBeforeSurface()
    {
        // Only HERO_DETAIL_SURFACE is handled: the return state, unlocked count and detail slot
        // index are reset as the detail surface is shown; any other value only logs and the panel
        // stays.
        switch (s_SkillSelectReturnState)
        {
            case EPetSurfaceEnum.HERO_DETAIL_SURFACE:   // 英雄界面
                s_SkillSelectReturnState = EPetSurfaceEnum.NONE;
                HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
                m_heroSceneCs.RefHeroSceneShowSurface(EPetSurfaceEnum.HERO_DETAIL_SURFACE);
                GlobalRef.s_ri.m_haveBeenUnlockSkillNum = 0;
                HeroDetailSurface.s_SkillSelectIndex = 0;
                break;
            default:
                Debug.Log("SkillSelectSurface Return Sureface UnKnow");
                break;
        }
    }

    /// <summary>
    /// 进行对比，对比subId
    /// </summary>
    private void CompareTheSkillSubId()
    {
        m_change = false;
        // Compares slot by slot, so moving the same skills between slots counts as a change, e.g.
        // {301,302} against {302,301}.
        for (int i = 0; i < m_generalSkillSubId.Length; i++)
        {
            if (m_generalSkillSubId[i] != m_compareSkillSubId[i])
            {
                m_change = true;
            }
        }
    }

    /// <summary>
    /// OK键点击事件
    /// </summary>
    private void OnOKClick()
    {
        // OK in the tip box saves the changes through the normal sure path.
        OnSureClick();
    }

    /// <summary>
    /// 错误信息取消键点击事件
    /// </summary>
    private void OnCancelClick()
    {
        // Cancel in the tip box returns without sending, so the edits are dropped.
        ReturnBeforeSurface();
    }

    /// <summary>
    /// 将同小类型灰掉，不可选择
    /// </summary>
    private void SetSameMiniTypeGray()
    {


        bool temp = false;
        // A skill type already in a slot greys every other listed skill of that type, e.g. with
        // 301 of type 4 chosen, item 305 of type 4 is greyed while 301 itself is not.
        if (GlobalRef.s_ri.m_choosedAndMiniType.Count > 0)
        {
            for (int i = 0; i < m_allItem.Count; i++)
            {
                temp = false;
                // Page-button items named "-1" and "-2" have no skill type label and are left
                // alone.
                if (m_allItem[i].name != "-1" && m_allItem[i].name != "-2")
                {
                    for (int j = 0; j < GlobalRef.s_ri.m_choosedAndMiniType.Count; j++)
                    {
                        // The type is read back from the item's lbl_miniType label, which RefSkill
                        // filled from the config's skillType.
                        if (UInt16.Parse(m_allItem[i].transform.FindChild("lbl_miniType").GetComponent<UILabel>().text) == GlobalRef.s_ri.m_choosedAndMiniType[j] && !GlobalRef.s_ri.m_chooseSubId.Contains(UInt64.Parse(m_allItem[i].name)))
                        {
                            m_allItem[i].transform.FindChild("spr_gray").gameObject.SetActive(true);
                            m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().enabled = false;
                            m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().UpdateImage();
                            temp = true;
                        }
                    }
                    // Items matching no chosen type lose any grey left from an earlier build.
                    if (temp == false)
                    {
                        m_allItem[i].transform.FindChild("spr_gray").gameObject.SetActive(false);
                        m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().enabled = true;
                        m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().UpdateImage();
                    }
                }
            }
        }
        else            //灵力主界面出发的时候
        {
            // With no skills chosen every item is shown clear and selectable.
            for (int i = 0; i < m_allItem.Count; i++)
            {
                if (m_allItem[i].name != "-1" && m_allItem[i].name != "-2")
                {
                    m_allItem[i].transform.FindChild("spr_gray").gameObject.SetActive(false);
                    m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().enabled = true;
                    m_allItem[i].transform.FindChild("btn_select").GetComponent<UIImageButton>().UpdateImage();
                }
            }
        }
    }
}
