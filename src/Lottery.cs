/*
 * Drives a draw screen with six buttons in two modes, heroes or skills: three buttons priced in
 * gold and three in diamonds. Start looks up the child widgets, reads the twelve prices from
 * ShopConfigManager and fills in the names, icons and prices for the current mode. OnActivateRole
 * and OnActivateSkill switch the mode. FixedUpdate polls the player's balances in GlobalRef.s_ri
 * and calls CheckBtnChoose, which enables or greys out each button and turns unaffordable prices
 * red. Each BtnChooseN sends a draw request to the server, caches a particle prefab and records
 * the slot in m_chooseType, which keeps the polling re-checking affordability.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;

/// <summary>
/// MonoBehaviour for the draw screen. It relies on six price label holders assigned in the
/// Inspector (m_moneyShow1..6) and on a LotteryNew component on the same GameObject.
/// </summary>
public class Lottery : MonoBehaviour 
{
	#region 说明
	//玩家改变s_ri.m_myBase.gold或s_ri.m_myBase.diamond
	//会调用s_ri.OnChangeKen()和s_ri.OnChangeKey()
	//OnChangeKen()和OnChangeKey()会调用UI_Main的ChangeMoneySprite()与GlobalRef的OnChangeTip()方法
	//但界面并不会立即改变,所以用个变量存储以前的s_ri.m_myBase.gold或s_ri.m_myBase.diamond(m_currGold与m_currDiamond)
	//在 FixedUpdate()方法中比较两个变量是否相等来改变UILabel的显示
	//k1--1;k5--5;k10--10;
	//h1--1;h5--5;h10--10;
	#endregion
	#region 特效
	public GameObject m_moneyShow1;
	public GameObject m_moneyShow2;
	public GameObject m_moneyShow3;
	public GameObject m_moneyShow4;
	public GameObject m_moneyShow5;
	public GameObject m_moneyShow6;
	/// <summary>
	/// Particle prefabs cached on first use by the matching BtnChoose method. They are only loaded
	/// here, not instantiated. The public properties below expose them, and OnDestroy clears them.
	/// </summary>
	private GameObject m_eHeroYinBi1;
	private GameObject m_eHeroYinBi5;
	private GameObject m_eHeroYinBi10;
	private GameObject m_eHeroDiamond1;
	private GameObject m_eHeroDiamond5;
	private GameObject m_eHeroDiamond10;
	private GameObject m_eSkillYinBi1;
	private GameObject m_eSkillYinBi5;
	private GameObject m_eSkillYinBi10;
	private GameObject m_eSkillDiamond1;
	private GameObject m_eSkillDiamond5;
	private GameObject m_eSkillDiamond10;
	
	/// <summary>
	/// Each property gives read and write access to one cached prefab. Setting a property to null
	/// makes the next click on that slot load the prefab again.
	/// </summary>
	public GameObject EHeroYinBi1 {get{return m_eHeroYinBi1;}set{m_eHeroYinBi1 = value;}}//英雄银币一次,金币容器
	public GameObject EHeroYinBi5 {get{return m_eHeroYinBi5;}set{m_eHeroYinBi5 = value;}}
	public GameObject EHeroYinBi10 {get{return m_eHeroYinBi10;}set{m_eHeroYinBi10 = value;}}
	public GameObject EHeroDiamond1 {get{return m_eHeroDiamond1;}set{m_eHeroDiamond1 = value;}}
	public GameObject EHeroDiamond5 {get{return m_eHeroDiamond5;}set{m_eHeroDiamond5 = value;}}
	public GameObject EHeroDiamond10 {get{return m_eHeroDiamond10;}set{m_eHeroDiamond10 = value;}}
	public GameObject ESkillYinBi1 {get{return m_eSkillYinBi1;}set{m_eSkillYinBi1 = value;}}
	public GameObject ESkillYinBi5 {get{return m_eSkillYinBi5;}set{m_eSkillYinBi5 = value;}}
	public GameObject ESkillYinBi10 {get{return m_eSkillYinBi10;}set{m_eSkillYinBi10 = value;}}
	public GameObject ESkillDiamond1 {get{return m_eSkillDiamond1;}set{m_eSkillDiamond1 = value;}}
	public GameObject ESkillDiamond5 {get{return m_eSkillDiamond5;}set{m_eSkillDiamond5 = value;}}
	public GameObject ESkillDiamond10 {get{return m_eSkillDiamond10;}set{m_eSkillDiamond10 = value;}}
	#endregion
	#region 界面
	private GameObject[] m_darkStar = new GameObject[7];
	private GameObject[] m_lightStar = new GameObject[7];
	private GameObject[] m_singleDarkStar = new GameObject[7];
	private GameObject[] m_singleLightStar = new GameObject[7];
	private GameObject[] m_grounpItem = new GameObject[10];
	private UISprite[] m_sprGroupItem = new UISprite [10];
	private GameObject m_objChoose1;
	private GameObject m_objChoose2;
	private GameObject m_objChoose3;
	private GameObject m_objChoose4;
	private GameObject m_objChoose5;
	private GameObject m_objChoose6;
	private UILabel[] m_lblChooseName = new UILabel[6];
	/// <summary>
	/// Last gold and diamond values written to the labels. FixedUpdate compares them with the live
	/// balances to detect a change.
	/// </summary>
	private uint m_currGold;
	private uint m_currDiamond;
	private UILabel m_lblMoney;
	private UILabel m_lblDiamond;
	/// <summary>
	/// 0 until a draw button is clicked; after that it holds the clicked slot, 1 to 6.
	/// </summary>
	private byte m_chooseType = 0;//点击的类型,判断是否可点击时使用
	private UISprite m_sprSingleHead;
	private UISprite m_sprDoubleHead;
	private UISprite m_sprChoose1;
	private UISprite m_sprChoose2;
	private UISprite m_sprChoose3;
	private UISprite m_sprChoose4;
	private UISprite m_sprChoose5;
	private UISprite m_sprChoose6;
	#endregion
	private List<ushort> m_singleCardAniList = new List<ushort>();//单抽动画所需表Animation.txt的ID
	private List<ushort> m_doubleCardAniList = new List<ushort>();//双抽动画所需表Animation.txt的ID
	private List<byte> m_cardStopPos = new List<byte> ();//停止停止位置
	/// <summary>
	/// Index i holds the price of button i+1. Indices 0 to 2 are compared against gold and 3 to 5
	/// against diamonds.
	/// </summary>
	private float[] m_roleCost = new float[6];//角色抽卡金额
	private float[] m_skillCost = new float[6];//技能抽卡金额
	private byte[] m_chooseLabel = new byte[6];//标签信息 --- 0:排他性的;1:爆点:2:推荐;3:低消费
	/// <summary>
	/// Set at the end of the lookups in Start. The activation handlers check it, so they never
	/// touch widget references that are still null.
	/// </summary>
	private bool m_bLoadOver = false;//打开界面加载完毕开关
	private bool m_bChooseSkill = false;//选择的是技能;;true--技能,false--英雄ID
	private LotteryNew m_lotteryNew; // save last information to new lottery
	/// <summary>
	/// Filled once by ResetMoneyColor(true) in Start, so the labels can be returned from red to
	/// their original colours.
	/// </summary>
	private Color[] m_costColor = new Color[6];//费用标签原始颜色

	public byte ChooseType {get{return m_chooseType;}set{m_chooseType = value;}}

	void Start () 
	{
		// Frees assets left unreferenced before this screen builds its own.
		Resources.UnloadUnusedAssets();
		m_lotteryNew = transform.GetComponent<LotteryNew>();// save last information to new lottery
		// Seeds the cached balances, so FixedUpdate sees no change until the player's gold or
		// diamonds actually move.
		m_currGold = GlobalRef.s_ri.m_myBase.gold;
		m_currDiamond = GlobalRef.s_ri.m_myBase.diamond;
		// All lookups use fixed child names; if a child is renamed, FindChild returns null and
		// GetComponent throws.
		m_lblMoney = transform.FindChild("lbl_surplusMoney").GetComponent<UILabel>();
		m_lblDiamond = transform.FindChild("lbl_surplusDiamond").GetComponent<UILabel>();
		m_objChoose1 = transform.FindChild("btn_choose1").gameObject;
		m_objChoose2 = transform.FindChild("btn_choose2").gameObject;
		m_objChoose3 = transform.FindChild("btn_choose3").gameObject;
		m_objChoose4 = transform.FindChild("btn_choose4").gameObject;
		m_objChoose5 = transform.FindChild("btn_choose5").gameObject;
		m_objChoose6 = transform.FindChild("btn_choose6").gameObject;
		m_lblChooseName[0] = m_objChoose1.transform.FindChild("lbl_name1").GetComponent<UILabel>();
		m_lblChooseName[1] = m_objChoose2.transform.FindChild("lbl_name2").GetComponent<UILabel>();
		m_lblChooseName[2] = m_objChoose3.transform.FindChild("lbl_name3").GetComponent<UILabel>();
		m_lblChooseName[3] = m_objChoose4.transform.FindChild("lbl_name4").GetComponent<UILabel>();
		m_lblChooseName[4] = m_objChoose5.transform.FindChild("lbl_name5").GetComponent<UILabel>();
		m_lblChooseName[5] = m_objChoose6.transform.FindChild("lbl_name6").GetComponent<UILabel>();
		m_sprChoose1 = m_objChoose1.transform.FindChild("spr_choose1").GetComponent<UISprite>();
		m_sprChoose2 = m_objChoose2.transform.FindChild("spr_choose2").GetComponent<UISprite>();
		m_sprChoose3 = m_objChoose3.transform.FindChild("spr_choose3").GetComponent<UISprite>();
		m_sprChoose4 = m_objChoose4.transform.FindChild("spr_choose4").GetComponent<UISprite>();
		m_sprChoose5 = m_objChoose5.transform.FindChild("spr_choose5").GetComponent<UISprite>();
		m_sprChoose6 = m_objChoose6.transform.FindChild("spr_choose6").GetComponent<UISprite>();
		// Set only after every widget reference above is assigned, so the activation handlers stay
		// no-ops until Start has got this far.
		m_bLoadOver = true;
		m_lblMoney.text = m_currGold.ToString();
		m_lblDiamond.text = m_currDiamond.ToString();
		// Must run before the first CheckBtnChoose. CheckBtnChoose starts by restoring colours
		// from m_costColor, which would otherwise still hold default zero colours.
		ResetMoneyColor(true);//保存费用标签原始颜色

		// Prices come from shop items keyed by ushort id: 2001-2003 and 3001-3003 for skills,
		// 4001-4003 and 5001-5003 for heroes. They are read once, so later changes to the shop
		// config are not picked up until the screen restarts.
		m_skillCost[0] = ShopConfigManager.Instance().m_saleItems[(ushort)2001].money;//技能增幅免费 YinBi1
		m_skillCost[1] = ShopConfigManager.Instance().m_saleItems[(ushort)2002].money;//技能增幅银币一次 YinBi5
		m_skillCost[2] = ShopConfigManager.Instance().m_saleItems[(ushort)2003].money;//技能增幅银币十次 YinBi10
		m_skillCost[3] = ShopConfigManager.Instance().m_saleItems[(ushort)3001].money;//技能增幅红钻一次 Diamond1
		m_skillCost[4] = ShopConfigManager.Instance().m_saleItems[(ushort)3002].money;//技能增幅红钻五次 Diamond5
		m_skillCost[5] = ShopConfigManager.Instance().m_saleItems[(ushort)3003].money;//技能增幅红钻十次 Diamond10
		m_roleCost[0] = ShopConfigManager.Instance().m_saleItems[(ushort)4001].money;//英雄碎片免费 YinBi1
		m_roleCost[1] = ShopConfigManager.Instance().m_saleItems[(ushort)4002].money;//英雄碎片银币一次 YinBi5
		m_roleCost[2] = ShopConfigManager.Instance().m_saleItems[(ushort)4003].money;//英雄碎片银币十次 YinBi10
		m_roleCost[3] = ShopConfigManager.Instance().m_saleItems[(ushort)5001].money;//英雄碎片红钻一次 Diamond1
		m_roleCost[4] = ShopConfigManager.Instance().m_saleItems[(ushort)5002].money;//英雄碎片红钻五次 Diamond5
		m_roleCost[5] = ShopConfigManager.Instance().m_saleItems[(ushort)5003].money;//英雄碎片红钻十次 Diamond10
		// Fills the six buttons for whichever mode is active, then sets which buttons can be
		// clicked for that mode.
		if (m_bChooseSkill) //ID
		{
			SetSkillName();//设置名称
			SetSkillCost();//抽卡消费
		}
		else
		{
			SetRoleName();//设置名称
			SetRoleCost();//抽卡消费
		}
		CheckBtnChoose();//是否可点击判断
	}
	
	void FixedUpdate ()
	{
		// FixedUpdate follows the physics step but this test uses the rendered frame count. The
		// block therefore runs in fixed steps that fall on every tenth rendered frame, not on a
		// fixed timer.
		if(Time.frameCount % 10 == 0)// 10帧比较一次
		{
			// Because of the else-if, when gold and diamonds both change between checks, only gold
			// is handled on this pass. The diamond label catches up on a later pass, when the gold
			// values already match.
			if(m_currGold != GlobalRef.s_ri.m_myBase.gold) //金币及红钻数量改变时做判断处理
			{
				m_currGold = GlobalRef.s_ri.m_myBase.gold;
				m_lblMoney.text = m_currGold.ToString();//改变界面金币数量(筹码)
				CheckBtnChoose();//是否可点击判断
			}
			else if (m_currDiamond != GlobalRef.s_ri.m_myBase.diamond)
			{
				m_currDiamond = GlobalRef.s_ri.m_myBase.diamond;
				m_lblDiamond.text = m_currDiamond.ToString();//改变界面红钻数量(钻石)
				CheckBtnChoose();//是否可点击判断
			}
			// Once any draw button has been clicked, every later pass re-runs CheckBtnChoose for
			// types 1 to 6, even if the balances have not changed. Before any click (type 0), the
			// buttons are re-checked only when a balance changes.
			if(m_chooseType == 1)//英雄碎片银币一次;技能增幅免费
			{
				// Syncs the cached gold without touching the label. If the balance moved, the
				// label text is therefore not updated on this or later passes, because the compare
				// above then sees equal values.
				m_currGold = GlobalRef.s_ri.m_myBase.gold;
				CheckBtnChoose();//是否可点击判断
			}
			if(m_chooseType == 2 || m_chooseType == 3)//英雄碎片银币五次;英雄碎片银币十次；技能增幅银币一次;技能增幅银币五次;技能增幅银币十次
			{
				CheckBtnChoose();//是否可点击判断
			}
			if(m_chooseType == 4)//英雄碎片红钻一次 ;技能增幅红钻一次 
			{
				CheckBtnChoose();//是否可点击判断
			}
			if(m_chooseType == 5 || m_chooseType == 6)//英雄碎片红钻五次;英雄碎片红钻十次；技能增幅红钻五次;技能增幅红钻十次
			{
				CheckBtnChoose();//是否可点击判断
			}
		}
	}
	
	/// <summary>
	/// Activation callback for the hero mode. It acts only when activated and only after Start has
	/// finished, then redraws names, prices and button states for heroes.
	/// </summary>
	void OnActivateRole(bool bActivate_)
	{
		if(bActivate_ && m_bLoadOver)
		{
			m_bChooseSkill = false;
			SetRoleName();//设置名称
			SetRoleCost();//抽卡消费
			CheckBtnChoose();//是否可点击判断
		}
	}
	
	/// <summary>
	/// Skill-mode counterpart of OnActivateRole; it sets m_bChooseSkill so later clicks send skill
	/// requests and compare against m_skillCost.
	/// </summary>
	void OnActivateSkill(bool bActivate_)
	{
		if(bActivate_ && m_bLoadOver)
		{
			m_bChooseSkill = true;
			SetSkillName();//设置名称
			SetSkillCost();//抽卡消费
			CheckBtnChoose();//是否可点击判断
		}
	}
	
	/// <summary>
	/// Slot 1, the first gold-priced slot. The request carries the slot number, 1 to 6, and the
	/// mode decides whether a skill or a card request is sent. The price checks are left to
	/// CheckBtnChoose, which disables the button when the player cannot afford it.
	/// </summary>
	private void BtnChoose1() 
	{
		if(m_bChooseSkill)
		{
			ByteBuffer bb = new ByteBuffer();
			// A new ByteBuffer is built for each click, and its bytes are handed to the shared
			// sender.
			bb.FormatCmd_ReqExtractSkill(1);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			// The prefab loads only once per screen lifetime; later clicks reuse the cached
			// reference until OnDestroy clears it.
			if(m_eSkillYinBi1 == null)
			{
				m_eSkillYinBi1 = Resources.Load("Particle/UIPrefab/kabao_blue1") as GameObject;
			}
		}
		else
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractCard(1);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eHeroYinBi1 == null)
			{
				m_eHeroYinBi1 = Resources.Load("Particle/UIPrefab/kabao_red1") as GameObject;
			}
		}
		// Recorded after sending. From the next polling pass on, FixedUpdate keeps re-checking the
		// buttons, so they reflect the balance once the server's reply changes it.
		m_chooseType = 1;
        // Slots 1 to 3 set this to true and slots 4 to 6 set it to false, which tells LotteryNew
        // whether the last draw used the gold price.
        m_lotteryNew.BCurrYinBi = true; // save last information to new lottery
		Debug.Log("BtnChoose1");
	}
	
	/// <summary>
	/// Slot 2: same flow as BtnChoose1, with request argument 2 and the "5" prefab for the current
	/// mode.
	/// </summary>
	private void BtnChoose2() 
	{
		if(m_bChooseSkill)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractSkill(2);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eSkillYinBi5 == null)
			{
				m_eSkillYinBi5 = Resources.Load("Particle/UIPrefab/kabao_blue5") as GameObject;
			}
		}
		else
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractCard(2);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eHeroYinBi5 == null)
			{
				m_eHeroYinBi5 = Resources.Load("Particle/UIPrefab/kabao_red5") as GameObject;
			}
		}
		m_chooseType = 2;
        m_lotteryNew.BCurrYinBi = true; // save last information to new lottery
		Debug.Log("BtnChoose2");
	}
	
	/// <summary>
	/// Slot 3: same flow as BtnChoose1, with request argument 3 and the "10" prefab for the current
	/// mode.
	/// </summary>
	private void BtnChoose3() 
	{
		if(m_bChooseSkill)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractSkill(3);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eSkillYinBi10 == null)
			{
				m_eSkillYinBi10 = Resources.Load("Particle/UIPrefab/kabao_blue10") as GameObject;
			}
		}
		else
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractCard(3);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eHeroYinBi10 == null)
			{
				m_eHeroYinBi10 = Resources.Load("Particle/UIPrefab/kabao_red10") as GameObject;
			}
		}
		m_chooseType = 3;
        m_lotteryNew.BCurrYinBi = true; // save last information to new lottery
		Debug.Log("BtnChoose3");
	}
	
	/// <summary>
	/// Slot 4, the first diamond-priced slot: same flow as BtnChoose1, but it marks the draw as not
	/// paid in gold for LotteryNew.
	/// </summary>
	private void BtnChoose4() 
	{
		if(m_bChooseSkill)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractSkill(4);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eSkillDiamond1== null)
			{
				m_eSkillDiamond1= Resources.Load("Particle/UIPrefab/kabao_green1") as GameObject;
			}
		}
		else
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractCard(4);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eHeroDiamond1 == null)
			{
				m_eHeroDiamond1 = Resources.Load("Particle/UIPrefab/kabao_yellow1") as GameObject;
			}
		}
		m_chooseType = 4;
        m_lotteryNew.BCurrYinBi = false; // save last information to new lottery
		Debug.Log("BtnChoose4");
	}
	
	/// <summary>
	/// Slot 5: diamond price, request argument 5.
	/// </summary>
	private void BtnChoose5() 
	{
		if(m_bChooseSkill)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractSkill(5);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eSkillDiamond5 == null)
			{
				m_eSkillDiamond5 = Resources.Load("Particle/UIPrefab/kabao_green5") as GameObject;
			}
		}
		else
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractCard(5);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eHeroDiamond5 == null)
			{
				m_eHeroDiamond5 = Resources.Load("Particle/UIPrefab/kabao_yellow5") as GameObject;
			}
		}
		m_chooseType = 5;
        m_lotteryNew.BCurrYinBi = false; // save last information to new lottery
		Debug.Log("BtnChoose5");
	}
	
	/// <summary>
	/// Slot 6: diamond price, request argument 6.
	/// </summary>
	private void BtnChoose6() 
	{
		if(m_bChooseSkill)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractSkill(6);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eSkillDiamond10 == null)
			{
				m_eSkillDiamond10 = Resources.Load("Particle/UIPrefab/kabao_green10") as GameObject;
			}
		}
		else
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqExtractCard(6);//发送请求命令
			GlobalRef.s_ml.Send(bb.ToBytes(),true);//发送
			if(m_eHeroDiamond10 == null)
			{
				m_eHeroDiamond10 = Resources.Load("Particle/UIPrefab/kabao_yellow10") as GameObject;
			}
		}
		m_chooseType = 6;
        m_lotteryNew.BCurrYinBi = false; // save last information to new lottery
		Debug.Log("BtnChoose6");
	}
	
	/// <summary>
	/// 设置角色名称及图标
	/// </summary>
	private void SetRoleName()
	{
		string name ;
		UILocalize ul = null;
		// Keys run from Choose_Role_0 to Choose_Role_5, matching the labels by array index. A
		// label without a UILocalize component keeps its current text.
		for(byte i = 0;i<6;i++)
		{
			ul = m_lblChooseName[i].gameObject.GetComponent<UILocalize>();
			if(ul != null)//找到后更换文本
			{
				name = "Choose_Role_"+i;
				ul.key = name;
				ul.Localize();
			}
		}
		// The icon names must exist in the atlas used by these sprites. A missing name leaves the
		// sprite without a matching image.
		m_sprChoose1.spriteName = "heroYinBi1";
		m_sprChoose2.spriteName = "heroYinBi5";
		m_sprChoose3.spriteName = "heroYinBi10";
		m_sprChoose4.spriteName = "heroDiamond1";
		m_sprChoose5.spriteName = "heroDiamond5";
		m_sprChoose6.spriteName = "heroDiamond10";
	}
	
	/// <summary>
	/// 设置角色抽卡消费金额(UI更改)
	/// </summary>
	private void SetRoleCost()
	{
		// Each price is written with float.ToString, so a whole-number price such as 100 shows as
		// "100" with no decimals.
		m_moneyShow1.transform.FindChild("lbl_cost1").GetComponent<UILabel>().text = m_roleCost[0].ToString();
		m_moneyShow2.transform.FindChild("lbl_cost2").GetComponent<UILabel>().text = m_roleCost[1].ToString();
		m_moneyShow3.transform.FindChild("lbl_cost3").GetComponent<UILabel>().text = m_roleCost[2].ToString();
		m_moneyShow4.transform.FindChild("lbl_cost4").GetComponent<UILabel>().text = m_roleCost[3].ToString();
		m_moneyShow5.transform.FindChild("lbl_cost5").GetComponent<UILabel>().text = m_roleCost[4].ToString();
		m_moneyShow6.transform.FindChild("lbl_cost6").GetComponent<UILabel>().text = m_roleCost[5].ToString();
	}
	
	/// <summary>
	/// 设置技能名称及图标
	/// </summary>
	private void SetSkillName()
	{
		string name ;
		UILocalize ul = null;
		// Same loop as SetRoleName, but it uses the Choose_Skill_ key prefix.
		for(byte i = 0;i<6;i++)
		{
			ul = m_lblChooseName[i].gameObject.GetComponent<UILocalize>();
			if(ul != null)//找到后更换文本
			{
				name = "Choose_Skill_"+i;
				ul.key = name;
				ul.Localize();
			}
		}
		m_sprChoose1.spriteName = "skillYinBi1";
		m_sprChoose2.spriteName = "skillYinBi5";
		m_sprChoose3.spriteName = "skillYinBi10";
		m_sprChoose4.spriteName = "skillDiamond1";
		m_sprChoose5.spriteName = "skillDiamond5";
		m_sprChoose6.spriteName = "skillDiamond10";
	}
	
	/// <summary>
	/// 设置技能抽卡消费金额(UI更改)
	/// </summary>
	private void SetSkillCost()
	{
		// Skill prices go into the same six labels the hero prices use, so switching modes simply
		// overwrites the text.
		m_moneyShow1.transform.FindChild("lbl_cost1").GetComponent<UILabel>().text = m_skillCost[0].ToString();
		m_moneyShow2.transform.FindChild("lbl_cost2").GetComponent<UILabel>().text = m_skillCost[1].ToString();
		m_moneyShow3.transform.FindChild("lbl_cost3").GetComponent<UILabel>().text = m_skillCost[2].ToString();
		m_moneyShow4.transform.FindChild("lbl_cost4").GetComponent<UILabel>().text = m_skillCost[3].ToString();
		m_moneyShow5.transform.FindChild("lbl_cost5").GetComponent<UILabel>().text = m_skillCost[4].ToString();
		m_moneyShow6.transform.FindChild("lbl_cost6").GetComponent<UILabel>().text = m_skillCost[5].ToString();
	}
	
	/// <summary>
	/// 金币是否够技能1次
	/// </summary>
	/// <returns><c>true</c>, if enough skill1 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughSkill1()
	{
		if(GlobalRef.s_ri.m_myBase.gold < m_skillCost[0])
			return false;
		return true;
	}
	/// <summary>
	/// 金币是否够技能5次
	/// </summary>
	/// <returns><c>true</c>, if enough skill2 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughSkill2()
	{
		if(GlobalRef.s_ri.m_myBase.gold < m_skillCost[1])
			return false;
		return true;
	}
	/// <summary>
	/// 金币是否够技能10次
	/// </summary>
	/// <returns><c>true</c>, if enough skill3 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughSkill3()
	{
		if(GlobalRef.s_ri.m_myBase.gold < m_skillCost[2])
			return false;
		return true;
	}
	/// <summary>
	/// 红钻是否够技能1次
	/// </summary>
	/// <returns><c>true</c>, if enough skill4 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughSkill4()
	{
		if(GlobalRef.s_ri.m_myBase.diamond < m_skillCost[3])
			return false;
		return true;
	}
	/// <summary>
	/// 红钻是否够技能5次
	/// </summary>
	/// <returns><c>true</c>, if enough skill5 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughSkill5()
	{
		if(GlobalRef.s_ri.m_myBase.diamond < m_skillCost[4])
			return false;
		return true;
	}
	/// <summary>
	/// 红钻是否够技能10次
	/// </summary>
	/// <returns><c>true</c>, if enough skill6 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughSkill6()
	{
		if(GlobalRef.s_ri.m_myBase.diamond < m_skillCost[5])
			return false;
		return true;
	}
	/// <summary>
	/// 金币是否够角色1次
	/// </summary>
	/// <returns><c>true</c>, if enough role1 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughRole1()
	{
		if(GlobalRef.s_ri.m_myBase.gold < m_roleCost[0])
			return false;
		return true;
	}
	/// <summary>
	/// 金币是否够角色5次
	/// </summary>
	/// <returns><c>true</c>, if enough role2 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughRole2()
	{
		if(GlobalRef.s_ri.m_myBase.gold < m_roleCost[1])
			return false;
		return true;
	}
	/// <summary>
	/// 金币是否够角色10次
	/// </summary>
	/// <returns><c>true</c>, if enough role3 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughRole3()
	{
		if(GlobalRef.s_ri.m_myBase.gold < m_roleCost[2])
			return false;
		return true;
	}
	/// <summary>
	/// 红钻是否够角色1次
	/// </summary>
	/// <returns><c>true</c>, if enough role4 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughRole4()
	{
		if(GlobalRef.s_ri.m_myBase.diamond < m_roleCost[3])
			return false;
		return true;
	}
	/// <summary>
	/// 红钻是否够角色5次
	/// </summary>
	/// <returns><c>true</c>, if enough role5 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughRole5()
	{
		if(GlobalRef.s_ri.m_myBase.diamond < m_roleCost[4])
			return false;
		return true;
	}
	/// <summary>
	/// 红钻是否够角色10次
	/// </summary>
	/// <returns><c>true</c>, if enough role6 was ised, <c>false</c> otherwise.</returns>
	public bool IsEnoughRole6()
	{
		if(GlobalRef.s_ri.m_myBase.diamond < m_roleCost[5])
			return false;
		return true;
	}
	
	/// <summary>
	/// 判断是否可点击
	/// </summary>
	private void CheckBtnChoose()
	{
		// First restore every price colour and enable all six buttons, then take away only what
		// the balance cannot cover. Each call therefore starts from a clean state, and a button
		// re-enables once the balance rises.
		ResetMoneyColor(false);//恢复费用标签原始颜色
		m_objChoose1.GetComponent<UIButton>().isEnabled = true;
		m_objChoose2.GetComponent<UIButton>().isEnabled = true;
		m_objChoose3.GetComponent<UIButton>().isEnabled = true;
		m_objChoose4.GetComponent<UIButton>().isEnabled = true;
		m_objChoose5.GetComponent<UIButton>().isEnabled = true;
		m_objChoose6.GetComponent<UIButton>().isEnabled = true;
		if(m_bChooseSkill)
		{
			// Cascade for the gold slots. Once gold is below a slot's price, that slot and every
			// higher gold slot are disabled without their own checks. This treats the slots as
			// rising in price from 1 to 3. Example with prices {10, 100, 1000} and gold 150: 150
			// is not below 10 or 100 but is below 1000, so only button 3 is disabled and
			// SetMoneyColor1 turns label 3 red.
			if(GlobalRef.s_ri.m_myBase.gold < m_skillCost[0])
			{
				m_objChoose1.GetComponent<UIButton>().isEnabled = false;
				m_objChoose2.GetComponent<UIButton>().isEnabled = false;
				m_objChoose3.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor3();
			}
			else if(GlobalRef.s_ri.m_myBase.gold < m_skillCost[1])
			{
				m_objChoose2.GetComponent<UIButton>().isEnabled = false;
				m_objChoose3.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor2();
			}
			else if(GlobalRef.s_ri.m_myBase.gold < m_skillCost[2])
			{
				m_objChoose3.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor1();
			}
			// Diamonds are checked independently of gold, so one group can be disabled while the
			// other stays usable. The cascade works the same way over slots 4 to 6, with prices
			// from m_skillCost[3..5].
			if(GlobalRef.s_ri.m_myBase.diamond < m_skillCost[3])
			{
				m_objChoose4.GetComponent<UIButton>().isEnabled = false;
				m_objChoose5.GetComponent<UIButton>().isEnabled = false;
				m_objChoose6.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor6();
			}
			else if(GlobalRef.s_ri.m_myBase.diamond < m_skillCost[4])
			{
				m_objChoose5.GetComponent<UIButton>().isEnabled = false;
				m_objChoose6.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor5();
			}
			else if(GlobalRef.s_ri.m_myBase.diamond < m_skillCost[5])
			{
				m_objChoose6.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor4();
			}
		}
		else
		{
			// Hero mode repeats the same two cascades using m_roleCost, so the two branches must
			// be kept in step when either is changed.
			if(GlobalRef.s_ri.m_myBase.gold < m_roleCost[0])
			{
				m_objChoose1.GetComponent<UIButton>().isEnabled = false;
				m_objChoose2.GetComponent<UIButton>().isEnabled = false;
				m_objChoose3.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor3();
			}
			else if(GlobalRef.s_ri.m_myBase.gold < m_roleCost[1])
			{
				m_objChoose2.GetComponent<UIButton>().isEnabled = false;
				m_objChoose3.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor2();
			}
			else if(GlobalRef.s_ri.m_myBase.gold < m_roleCost[2])
			{
				m_objChoose3.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor1();
			}
			if(GlobalRef.s_ri.m_myBase.diamond < m_roleCost[3])
			{
				m_objChoose4.GetComponent<UIButton>().isEnabled = false;
				m_objChoose5.GetComponent<UIButton>().isEnabled = false;
				m_objChoose6.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor6();
			}
			else if(GlobalRef.s_ri.m_myBase.diamond < m_roleCost[4])
			{
				m_objChoose5.GetComponent<UIButton>().isEnabled = false;
				m_objChoose6.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor5();
			}
			else if(GlobalRef.s_ri.m_myBase.diamond < m_roleCost[5])
			{
				m_objChoose6.GetComponent<UIButton>().isEnabled = false;
				SetMoneyColor4();
			}
		}
	}
	
	/// <summary>
	/// 保存或恢复费用标签颜色
	/// </summary>
	private void ResetMoneyColor(bool bSave_)
	{
		// The array order maps index i to label "lbl_cost"+(i+1) under m_moneyShow(i+1), so the
		// Inspector assignments must follow the on-screen slot order.
		GameObject[] shows = {m_moneyShow1, m_moneyShow2, m_moneyShow3, m_moneyShow4, m_moneyShow5, m_moneyShow6};
		for(int i = 0; i < 6; i++)
		{
			UILabel lbl = shows[i].transform.FindChild("lbl_cost" + (i + 1)).GetComponent<UILabel>();
			// Called with true once in Start to capture the colours, and with false at the start
			// of every CheckBtnChoose to restore them.
			if(bSave_)
				m_costColor[i] = lbl.color;
			else
				lbl.color = m_costColor[i];
		}
	}
	/// <summary>
	/// 设置费用颜色为红色1
	/// </summary>
	private void SetMoneyColor1()
	{
		// The SetMoneyColor numbers count how many labels turn red, not which slot. 1 reds label
		// 3; 2 reds labels 2 and 3; 3 reds labels 1 to 3.
		m_moneyShow3.transform.FindChild("lbl_cost3").GetComponent<UILabel>().color = Color.red;
	}
	/// <summary>
	/// 设置费用颜色为红色2
	/// </summary>
	private void SetMoneyColor2()
	{
		m_moneyShow3.transform.FindChild("lbl_cost3").GetComponent<UILabel>().color = Color.red;
		m_moneyShow2.transform.FindChild("lbl_cost2").GetComponent<UILabel>().color = Color.red;
	}
	/// <summary>
	/// 设置费用颜色为红色3
	/// </summary>
	private void SetMoneyColor3()
	{
		m_moneyShow1.transform.FindChild("lbl_cost1").GetComponent<UILabel>().color = Color.red;
		m_moneyShow2.transform.FindChild("lbl_cost2").GetComponent<UILabel>().color = Color.red;
		m_moneyShow3.transform.FindChild("lbl_cost3").GetComponent<UILabel>().color = Color.red;
	}
	/// <summary>
	/// 设置费用颜色为红色4
	/// </summary>
	private void SetMoneyColor4()
	{
		// On the diamond side, 4 reds label 6, 5 reds labels 5 and 6, and 6 reds labels 4 to 6.
		m_moneyShow6.transform.FindChild("lbl_cost6").GetComponent<UILabel>().color = Color.red;
	}
	/// <summary>
	/// 设置费用颜色为红色5
	/// </summary>
	private void SetMoneyColor5()
	{
		m_moneyShow6.transform.FindChild("lbl_cost6").GetComponent<UILabel>().color = Color.red;
		m_moneyShow5.transform.FindChild("lbl_cost5").GetComponent<UILabel>().color = Color.red;
	}
	/// <summary>
	/// 设置费用颜色为红色6
	/// </summary>
	private void SetMoneyColor6()
	{	
		m_moneyShow4.transform.FindChild("lbl_cost4").GetComponent<UILabel>().color = Color.red;
		m_moneyShow5.transform.FindChild("lbl_cost5").GetComponent<UILabel>().color = Color.red;
		m_moneyShow6.transform.FindChild("lbl_cost6").GetComponent<UILabel>().color = Color.red;
	}
		
	/// <summary>
	/// 回首页Button点击事件
	/// </summary>
	private void BtnMain()
	{
		// Shows the wait overlay before requesting the Main scene load.
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT , true);
		GlobalRef.LoadSceneLevel ("Main");
	}
	
	/// <summary>
	/// 返回上一级
	/// </summary>
	private void BtnReturn()
	{
		// Goes to the same Main scene as BtnMain, again showing the wait overlay first.
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT , true);
		GlobalRef.LoadSceneLevel ("Main"); 
	}
	void OnDestroy()
	{
		// Dropping the cached prefab references lets the Resources.UnloadUnusedAssets call below
		// free them, since it unloads only assets that nothing still references.
		m_eHeroYinBi1 = null;
		m_eHeroYinBi5 = null;
		m_eHeroYinBi10 = null;
		m_eHeroDiamond1 = null;
		m_eHeroDiamond5 = null;
		m_eHeroDiamond10 = null;
		m_eSkillYinBi1 = null;
		m_eSkillYinBi5 = null;
		m_eSkillYinBi10 = null;
		m_eSkillDiamond1 = null;
		m_eSkillDiamond5 = null;
		m_eSkillDiamond10 = null;
		// Releases atlases through the shared GlobalRef.s_gr, then unloads unreferenced assets and
		// forces a managed garbage collection, so memory is returned as the screen is torn down.
		GlobalRef.s_gr.ReleaseAtlas ();
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}
}
