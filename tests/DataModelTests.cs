using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataModelTests
{

	/// <summary>The config as the game loads it: Login's start runs GlobalRef.LoadXml once.</summary>
	public static void LoadConfigOnce()
	{
		TestGame.Boot();
	}

	[Fact(DisplayName = "GlobalRef.LoadXml loads every table from the shipped data")]
	public void LoadXmlLoadsEveryTable()
	{
		LoadConfigOnce();
		Assert.NotEmpty(ConfigManager.Instance().m_props);
		Assert.NotEmpty(TextConfigManager.Instance().m_localFirstNameInfo);
		Assert.NotEmpty(TaskConfigManage.Instance().taskDic);
		Assert.NotEmpty(TaskConfigManage.Instance().dailyRewardList);
		Assert.NotEmpty(MonsterConfigManager.Instance().monsterDic);
		Assert.Equal(21, InstanceConfigManager.Instance().m_generalInstances.Count);
		Assert.NotEmpty(InstanceConfigManager.Instance().m_diffcultInstances);
		Assert.NotEmpty(InstanceConfigManager.Instance().m_purgatoryInstances);
		Assert.NotEmpty(ShopConfigManager.Instance().m_vipItems);
		MailConf mail;
		Assert.True(MailConfigManager.Instance().GetMailConfById(1, out mail));
		Assert.Equal(40, SkillConfigManager.Instance().m_localSkillConf.Count);
		Assert.Equal(10, HeroConfigManager.Instance().m_localAllHeroConf.Count);
		Assert.NotEmpty(TipsConfigManager.Instance().GetTipsInfoById(1007));
		Assert.NotEmpty(ActivityConfigManager.Instance().heroActivityList);
		Assert.Equal(7001u, ActivityConfigManager.Instance().BszzlActivity.id);
		Assert.NotEmpty(AchieveConfigManager.Instance().achieveDic);
		Assert.NotEmpty(MissionConfigManager.Instance().m_mission);
		Assert.NotEmpty(AnnouncementConfigManager.Instance().AnnouncemetList);
		// The fixed ids the screens look up.
		foreach (ushort id in new ushort[] { 10001, 10002, 10003, 10004, 10005, 2001, 2003, 3001, 4001, 5003 })
			Assert.True(ShopConfigManager.Instance().m_saleItems.ContainsKey(id));
		foreach (uint id in new uint[] { 1001, 2001, 3001, 4001, 5001, 8001 })
			Assert.True(ActivityConfigManager.Instance().FindInCommonById(id));
	}

	[Fact(DisplayName = "Hero attributes grow by the card's coefficient per level")]
	public void HeroAttributesGrowWithLevel()
	{
		LoadConfigOnce();
		RoleInfo ri = new RoleInfo();
		// Hero 10001: base 30:12:10:14, coefficient 2.5 each.
		Assert.Equal(new ushort[] { 30, 12, 10, 14 }, ri.GetHeroCurrentAtrribute(1, 10001));
		Assert.Equal(new ushort[] { 40, 22, 20, 24 }, ri.GetHeroCurrentAtrribute(5, 10001));
		Assert.Equal(new ushort[4], ri.GetHeroCurrentAtrribute(5, 9999));
	}

	[Fact(DisplayName = "A skill's value is its base plus the per-level increase")]
	public void SkillValueGrowsWithLevel()
	{
		LoadConfigOnce();
		RoleInfo ri = new RoleInfo();
		// Skill 20002: 20 points plus 4 a level; skill 20003: 5 percent plus 1 a level.
		Assert.Equal(20f, ri.GetSkillCurrentAttack(20002, 1));
		Assert.Equal(28f, ri.GetSkillCurrentAttack(20002, 3));
		Assert.Equal(7f, ri.GetSkillCurrentAttack(20003, 3));
	}

	[Fact(DisplayName = "The upgrade price is the coin or diamond cost at the owned level")]
	public void DevourCostFollowsOwnedLevel()
	{
		LoadConfigOnce();
		RoleInfo ri = new RoleInfo();
		ri.m_heroInfoList.Add(new HeroInfo { heroId = 10001, level = 5 });
		ri.m_skillList.Add(new SkillInfo { heroId = 10001, skillId = 20002, level = 4 });
		Assert.Equal(1000u, ri.GetDevourCost(10001, EItemType.HERO, (int)ECurrenceType.CURRENCE_COIN));
		Assert.Equal(25u, ri.GetDevourCost(10001, EItemType.HERO, (int)ECurrenceType.CURRENCE_DIAMOND));
		Assert.Equal(600u, ri.GetDevourCost(20002, EItemType.SKILL, (int)ECurrenceType.CURRENCE_COIN));
		Assert.Equal(16u, ri.GetDevourCost(20002, EItemType.SKILL, (int)ECurrenceType.CURRENCE_DIAMOND));
		// Not owned: no price.
		Assert.Equal(0u, ri.GetDevourCost(10003, EItemType.HERO, (int)ECurrenceType.CURRENCE_COIN));
	}

	[Fact(DisplayName = "A stage id maps to its band and the floor within it")]
	public void InstanceTypeGivesBandAndFloor()
	{
		RoleInfo ri = new RoleInfo();
		ushort id = 12;
		Assert.Equal(1, ri.GetInstanceType(ref id));
		Assert.Equal(12, id);
		id = 1005;
		Assert.Equal(2, ri.GetInstanceType(ref id));
		Assert.Equal(5, id);
		id = 2003;
		Assert.Equal(3, ri.GetInstanceType(ref id));
		Assert.Equal(3, id);
	}

	[Fact(DisplayName = "The friend value rank sorts highest first and finds a role by id")]
	public void FriendRankSortsDescending()
	{
		RoleInfo ri = new RoleInfo();
		foreach (uint v in new uint[] { 5, 30, 12 })
			ri.m_friendValueRankList.Add(new FriendRankInfo { charId = v, Value = v });
		ri.SortByDesc(ri.m_friendValueRankList);
		Assert.Equal(new uint[] { 30, 12, 5 }, ri.m_friendValueRankList.ConvertAll(f => f.Value).ToArray());
		FriendRankInfo found = new FriendRankInfo();
		Assert.True(ri.GetFriendRankInfoByCharId(12, ref found));
		Assert.Equal(12u, found.Value);
		Assert.False(ri.GetFriendRankInfoByCharId(99, ref found));
	}
}
