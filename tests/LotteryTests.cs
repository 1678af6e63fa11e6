using UnityEngine;
using Xunit;

/// <summary>
/// The Shop scene as Main opens it: Lottery's draw buttons, answered by LocalServer through the
/// save, and LotteryNew's pack opening, pressed the way the prefab's UIButtonMessages send (to the
/// shop's object). Each test starts from a new save with a male role (starting hero 10001).
/// </summary>
public class LotteryTests
{
	// A new save holding a male role with this gold and these diamonds (LocalServerTests').
	static void NewRole(uint gold, uint diamond)
	{
		TestGame.NewRole(gold, diamond);
	}

	// Main, then its shop button.
	static void OpenShop()
	{
		TestGame.Load("Main");
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), "OnShopClick", null));
		TestGame.Wait(1);
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	static GameObject Obj(string path)
	{
		return TestGame.Find("MainPanel/" + path);
	}

	static bool Shown(string path)
	{
		return Engine.IsActive(Obj(path));
	}

	static bool Enabled(int button)
	{
		return Obj("btn_choose" + button).GetComponent<UIButton>().isEnabled;
	}

	// A press of a shop button: METHOD to the shop's object, with the button where it takes one.
	static void Press(string method, string button)
	{
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), method, button == null ? null : Obj(button)), method);
		TestGame.Frames(3);
	}

	[Fact(DisplayName = "One hero for silver: the price is taken, the pack opens and reveals the drawn hero, which the hero list then shows as owned")]
	public void DrawOneHeroForSilver()
	{
		NewRole(5000, 0);
		OpenShop();
		Press("BtnChoose1", null);
		Assert.Equal(5000u - (uint)ShopConfigManager.Instance().m_saleItems[4001].money, GlobalRef.s_ri.m_myBase.gold);
		Assert.Single(GlobalRef.s_ri.m_lotteryList);
		ushort heroId = GlobalRef.s_ri.m_lotteryList[0];
		Assert.True(Shown("m_1ChooseMgr/btn_bag"));

		Press("BtnBag1", "m_1ChooseMgr/btn_bag");
		TestGame.Wait(2);
		Assert.Equal(heroId.ToString(), Obj("m_1ChooseMgr/obj_head1/spr_head1").GetComponent<UISprite>().spriteName);
		Assert.True(Shown("m_1ChooseMgr/btn_again"));
		Press("BtnGet1", null);
		Assert.False(Shown("m_1ChooseMgr"));

		Press("BtnReturn", null);
		TestGame.Wait(1);
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), "OnHeroClick", null));
		TestGame.Wait(1);
		Assert.True(Engine.IsActive(TestGame.Find("MainPanel/m_allSurfaceFather/HeroListSurface(Clone)/obj_gridePanel/obj_grid/" + heroId + "/btn_detail")));
	}

	[Fact(DisplayName = "Ten skills for diamond: the skill tab's price is taken, ten drawn skills join the heroes' skills and the save; again draws once more while diamonds last")]
	public void DrawTenSkillsForDiamond()
	{
		uint price = (uint)ShopConfigManager.Instance().m_saleItems[3003].money;
		NewRole(0, 2 * price);
		OpenShop();
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), "OnActivateSkill", true));
		Press("BtnChoose6", null);
		Assert.Equal(price, GlobalRef.s_ri.m_myBase.diamond);
		Assert.Equal(10, GlobalRef.s_ri.m_lotteryList.Count);
		Assert.True(GlobalRef.s_ri.m_bChooseSkill);
		Assert.Equal("skillDiamond10Bag", Obj("m_spr10Bag").GetComponent<UISprite>().spriteName);

		Press("BtnBag10", "m_10ChooseMgr/btn_bag");
		TestGame.Wait(5);
		Assert.True(Shown("m_10ChooseMgr/obj_head10"));
		Assert.True(Shown("m_10ChooseMgr/btn_again"));
		HeroConf conf;
		HeroConfigManager.Instance().getHeroConfById(10001, out conf);
		HeroInfo saved = SQLiteDBHelper.Instance().GetHeroInfo()[0];
		foreach (ushort skillId in GlobalRef.s_ri.m_lotteryList)
		{
			Assert.Equal((ushort)1, saved.generalSkillsLv[System.Array.IndexOf(conf.allSkillId, skillId)]);
			Assert.Contains(GlobalRef.s_ri.m_skillList, s => s.skillId == skillId && s.level == 1);
		}

		Press("BtnAgain10", null);
		Assert.Equal(0u, GlobalRef.s_ri.m_myBase.diamond);
		Press("BtnBag10", "m_10ChooseMgr/btn_bag");
		TestGame.Wait(5);
		Assert.False(Shown("m_10ChooseMgr/btn_again"));
		Assert.Equal(0f, Obj("m_10ChooseMgr/btn_get").transform.localPosition.x);
	}

	[Fact(DisplayName = "Without the money the dearer buttons are off with red costs, and a draw sent anyway is refused: nothing paid, no pack")]
	public void DrawWithoutMoneyIsRefused()
	{
		NewRole(999, 0);
		OpenShop();
		Assert.True(Enabled(1));
		Assert.False(Enabled(2));
		Assert.False(Enabled(6));
		Assert.Equal(Color.red, Obj("m_moneyShow2/lbl_cost2").GetComponent<UILabel>().color);

		Press("BtnChoose2", null);
		Assert.Equal(999u, GlobalRef.s_ri.m_myBase.gold);
		Assert.Empty(GlobalRef.s_ri.m_lotteryList);
		Assert.False(Shown("m_5ChooseMgr/btn_bag"));
		Assert.Single(SQLiteDBHelper.Instance().GetHeroInfo());
	}

	[Fact(DisplayName = "Once the gold grows to a dearer draw, its button turns on and its cost is red no more")]
	public void CostLosesRedWhenGoldGrows()
	{
		NewRole(999, 0);
		OpenShop();
		Assert.Equal(Color.red, Obj("m_moneyShow2/lbl_cost2").GetComponent<UILabel>().color);

		GlobalRef.s_ri.m_myBase.gold = 1000;
		TestGame.Wait(1);
		Assert.True(Enabled(2));
		Assert.NotEqual(Color.red, Obj("m_moneyShow2/lbl_cost2").GetComponent<UILabel>().color);
	}

	[Fact(DisplayName = "The hero list's go-shop popup opens the shop, whose return goes back to the hero list")]
	public void GoShopAndReturn()
	{
		NewRole(0, 0);
		TestGame.Load("Main");
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), "OnHeroClick", null));
		TestGame.Wait(1);
		string list = "MainPanel/m_allSurfaceFather/HeroListSurface(Clone)/";
		GameObject unlock = TestGame.Find(list + "obj_gridePanel/obj_grid/10003/obj_unlock/btn_unLock");
		Assert.True(Engine.SendMessage(unlock.GetComponent<UIButtonMessage>().target, "UnLock", unlock));
		GameObject sure = TestGame.Find(list + "obj_goShop/btn_sure");
		Assert.True(Engine.SendMessage(sure.GetComponent<UIButtonMessage>().target, "OnSure", sure));
		TestGame.Wait(1);
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.Equal(2, Shop.s_shopReturnLevel);

		Press("OnReturnClick", null);
		TestGame.Wait(1);
		Assert.Equal("Hero", Application.loadedLevelName);
		Assert.True(Engine.IsActive(TestGame.Find(list + "obj_gridePanel/obj_grid/10003/obj_unlock")));
	}
}
