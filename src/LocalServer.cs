using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Mono.Data.Sqlite;

/// <summary>
/// Answers the player's own operations in-process: it checks and changes the player's data in the
/// SQLite save through SQLiteDBHelper, then builds the same reply bytes a server would send (byte 0
/// the sub-command, bytes 1-3 unused, payload from byte 4) and hands them to MainLogic.DispatchMsg.
/// </summary>
public class LocalServer
{
	// Result byte of a refused request (0 is success, 8 is stamina shortage).
	private const byte RET_FAIL = 1;
	private const byte RET_NO_STAMINA = 8;
	private const int SKILL_SLOTS = 10;
	// Experience a fed level gives, and what one level of the devour target takes.
	public const uint DEVOUR_EXP = 100;

	// The save file SQLiteDBHelper was last pointed at.
	public static string s_savePath = null;

	/// <summary>
	/// Points SQLiteDBHelper at the save under persistentDataPath once, and applies the schema
	/// from data/Save.sql when the save file does not exist yet.
	/// </summary>
	public LocalServer()
	{
		string path = Application.persistentDataPath + "/Save.db";
		if (s_savePath == path)
		{
			return;
		}
		s_savePath = path;
		bool isNew = !File.Exists(path);
		SQLiteDBHelper.Instance().InitDB(path);
		if (isNew)
		{
			SqliteConnection conn = new SqliteConnection("Data Source = " + path);
			conn.Open();
			SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Application.streamingAssetsPath + "/Save.sql"), conn);
			cmd.ExecuteNonQuery();
			conn.Close();
		}
	}

	/// <summary>
	/// A request frame that MainLogic.Send hands over (2-byte length, category, sub-command, ...):
	/// true when it is on the player's own data and was answered here; false sends it to the server.
	/// </summary>
	public bool LocalServer_Answer(byte[] pkt_)
	{
		byte category = pkt_[2];
		byte subCmd = pkt_[3];
		switch (category)
		{
		case ByteBuffer.CATEGORY_HERO:
			if (subCmd == 5)
			{
				// Evolution (EvolutionSurface): type, id.
				LocalServer_ReqSoliderEvolution(pkt_[7], BitConverter.ToUInt16(pkt_, 8));
				return true;
			}
			return false;
		case ByteBuffer.CATEGORY_SKILL:
			if (subCmd == 6)
			{
				// Sale (SkillListSurface): count, then the skill sub ids.
				List<ulong> skills = new List<ulong>();
				for (int i = 0; i < BitConverter.ToUInt16(pkt_, 7); i++)
				{
					skills.Add(BitConverter.ToUInt64(pkt_, 9 + 8 * i));
				}
				LocalServer_ReqSaleSkill(skills);
				return true;
			}
			return false;
		case ByteBuffer.CATEGORY_SHOP:
			if (subCmd == 3 || subCmd == 5)
			{
				if (subCmd == 3) LocalServer_ExtractCard(pkt_[7]); else LocalServer_ExtractSkill(pkt_[7]);
				return true;
			}
			return false;
		case ByteBuffer.CATEGORY_INSTANCE:
			if (subCmd == 2)
			{
				// The guide's stage start (NewbieGuide): stage id, item count, then the items.
				List<ushort> items = new List<ushort>();
				for (int i = 0; i < BitConverter.ToUInt16(pkt_, 9); i++)
				{
					items.Add(BitConverter.ToUInt16(pkt_, 11 + 2 * i));
				}
				// The stage the result is reported for (LocalServer_ReqChallengeResult).
				GlobalRef.s_ri.m_currClickInstanceId = BitConverter.ToUInt16(pkt_, 7);
				LocalServer_ReqChallengeInstance(GlobalRef.s_ri.m_currClickInstanceId, items);
				return true;
			}
			return false;
		case ByteBuffer.CATEGORY_TASK:
			if (subCmd == (byte)ECL_COMMIT_TASK.T2C_ACTIVITY_READ_RET)
			{
				// Activity claim (Activity.CommitActivity): the activity id.
				LocalServer_CommitActivity(BitConverter.ToUInt32(pkt_, 7));
				return true;
			}
			if (subCmd == (byte)ECL_COMMIT_TASK.T2C_COMMITTASK_RET)
			{
				// Task claim (Task.OnClaimClick): the task id.
				LocalServer_CommitTask(BitConverter.ToUInt32(pkt_, 7));
				return true;
			}
			return false;
		default:
			return false;
		}
	}

	/// <summary>
	/// Hero draw type 1-6 (Lottery's buttons: 1, 5, 10 draws for silver, then for diamond) at the
	/// price of shop item 4001-4003 / 5001-5003, from the configured heroes of the role's sex (as
	/// the hero list offers them). New heroes are saved and sent as ParseHero 18; answers ParseShop 3.
	/// </summary>
	public void LocalServer_ExtractCard(byte type)
	{
		if (!PayDraw(type, (ushort)(type <= 3 ? 4000 + type : 5000 + type - 3)))
		{
			Reply(ByteBuffer.CATEGORY_SHOP, 3, RET_FAIL);
			return;
		}
		List<HeroConf> pool = HeroConfigManager.Instance().m_localAllHeroConf.FindAll(c => c.id % 2 == (GlobalRef.s_ri.m_myBase.sex == 1 ? 1 : 0));
		List<ushort> drawn = new List<ushort>();
		for (int i = 0; i < DrawCount(type); i++)
		{
			HeroConf conf = pool[UnityEngine.Random.Range(0, pool.Count)];
			drawn.Add(conf.id);
			HeroInfo hero = new HeroInfo();
			if (!FindHero(conf.id, ref hero))
			{
				AddHero(conf);
			}
		}
		SendDraw(3, type, drawn);
	}

	/// <summary>
	/// Skill draw type 1-6 at the price of shop item 2001-2003 / 3001-3003, from the configured
	/// skills of the player's heroes. A locked one is unlocked at level 1, saved and sent as
	/// ParseSkill 9; answers ParseShop 5.
	/// </summary>
	public void LocalServer_ExtractSkill(byte type)
	{
		if (!PayDraw(type, (ushort)(type <= 3 ? 2000 + type : 3000 + type - 3)))
		{
			Reply(ByteBuffer.CATEGORY_SHOP, 5, RET_FAIL);
			return;
		}
		List<ushort[]> pool = new List<ushort[]>();
		foreach (HeroInfo hero in SQLiteDBHelper.Instance().GetHeroInfo())
		{
			HeroConf conf = new HeroConf();
			SkillConf skill = new SkillConf();
			if (!HeroConfigManager.Instance().getHeroConfById(hero.heroId, out conf))
			{
				continue;
			}
			for (int slot = 0; slot < conf.allSkillId.Length && slot < SKILL_SLOTS; slot++)
			{
				if (SkillConfigManager.Instance().getSkillConfById(conf.allSkillId[slot], out skill))
				{
					pool.Add(new ushort[] { hero.heroId, conf.allSkillId[slot], (ushort)slot });
				}
			}
		}
		List<ushort> drawn = new List<ushort>();
		for (int i = 0; i < DrawCount(type); i++)
		{
			ushort[] pick = pool[UnityEngine.Random.Range(0, pool.Count)];
			drawn.Add(pick[1]);
			HeroInfo hero = new HeroInfo();
			if (FindHero(pick[0], ref hero) && hero.generalSkillsLv[pick[2]] == 0)
			{
				hero.generalSkillsLv[pick[2]] = 1;
				SaveHero(hero);
				SkillUnlocked(pick[0], pick[1]);
			}
		}
		SendDraw(5, type, drawn);
	}

	// Draw types 1-3 pay the item's price in silver (gold), 4-6 in diamond, as Lottery's buttons check.
	private bool PayDraw(byte type, ushort itemId)
	{
		uint price = (uint)ShopConfigManager.Instance().m_saleItems[itemId].money;
		if (!Pay((byte)(type <= 3 ? 0 : 1), price))
		{
			return false;
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		return true;
	}

	private static int DrawCount(byte type)
	{
		return new int[] { 1, 5, 10 }[(type - 1) % 3];
	}

	// ParseShop 3 / 5: success, the draw type, the count and the drawn ids.
	private static void SendDraw(byte sub, byte type, List<ushort> drawn)
	{
		List<byte> msg = Msg(sub);
		msg.Add(0);
		msg.Add(type);
		AddU16(msg, (ushort)drawn.Count);
		foreach (ushort id in drawn)
		{
			AddU16(msg, id);
		}
		Send(ByteBuffer.CATEGORY_SHOP, msg);
	}

	/// <summary>
	/// After the gateway logon: a saved role is loaded and handed to the screens, then the
	/// enter-game reply with hasRole 1 (enter Main); without one, hasRole 0 (create role).
	/// </summary>
	public void LocalServer_EnterGame()
	{
		if (!SQLiteDBHelper.Instance().LoadCharInfo())
		{
			Reply(ByteBuffer.CATEGORY_LOGON, ParseLogon.SUBCMD_ENTER_GAME, 0);
			return;
		}
		// The role row takes the id and invite code the game server gave the player at the gateway logon.
		if (ParseLogon.s_charId != 0 && GlobalRef.s_ri.m_myBase.charid != ParseLogon.s_charId)
		{
			Sql("update BSM_charinfo set charId = @charId, invitationCode = @code", "@charId", (long)ParseLogon.s_charId, "@code", ParseLogon.s_entertainCode);
			GlobalRef.s_ri.m_myBase.charid = ParseLogon.s_charId;
			GlobalRef.s_ri.m_myBase.entertainCode = ParseLogon.s_entertainCode;
		}
		// Heroes with their skill levels (ParseHero 1).
		List<HeroInfo> heroes = SQLiteDBHelper.Instance().GetHeroInfo();
		List<byte> msg = Msg(1);
		msg.Add(0);
		AddU16(msg, (ushort)heroes.Count);
		foreach (HeroInfo hero in heroes)
		{
			AddU16(msg, hero.heroId);
			AddU16(msg, hero.level);
			AddU16(msg, SKILL_SLOTS);
			for (int i = 0; i < SKILL_SLOTS; i++)
			{
				AddU16(msg, hero.generalSkillsLv[i]);
			}
		}
		Send(ByteBuffer.CATEGORY_HERO, msg);

		// Stage tables: general 1-999, difficult 1001-1999, purgatory 2001-2999 (ParseInstance 6).
		List<InstanceInfo> stages = SQLiteDBHelper.Instance().GetInstanceInfo();
		msg = Msg(6);
		AddU16(msg, 3);
		for (int band = 0; band < 3; band++)
		{
			int count = 0;
			foreach (InstanceInfo stage in stages)
			{
				if (stage.levelId / 1000 == band)
				{
					count = Math.Max(count, stage.levelId % 1000);
				}
			}
			AddU16(msg, (ushort)count);
			for (int i = 1; i <= count; i++)
			{
				InstanceInfo found = new InstanceInfo();
				FindStage(stages, (ushort)(band * 1000 + i), ref found);
				msg.Add(found.isSuccFlag);
				msg.Add(0);
				AddU32(msg, found.totalScore);
			}
		}
		Send(ByteBuffer.CATEGORY_INSTANCE, msg);

		// First-use-free item flags (ParseInstance 7).
		msg = Msg(7);
		AddU16(msg, (ushort)GlobalRef.s_ri.m_myBase.toolFirstFree.Length);
		msg.AddRange(GlobalRef.s_ri.m_myBase.toolFirstFree);
		Send(ByteBuffer.CATEGORY_INSTANCE, msg);

		// Tasks and achievements (ParseTask).
		List<TaskInfo> tasks = SQLiteDBHelper.Instance().GetQuestInfo();
		msg = Msg((byte)ECL_COMMIT_TASK.T2C_INITTASK_REQ);
		msg.Add(0);
		AddTasks(msg, tasks);
		Send(ByteBuffer.CATEGORY_TASK, msg);

		List<AchieveInfo> achieves = SQLiteDBHelper.Instance().GetAchieveInfo();
		msg = Msg((byte)ECL_COMMIT_TASK.T2C_GIVE_ACHIEVE_REQ);
		msg.Add(0);
		AddAchieves(msg, achieves);
		Send(ByteBuffer.CATEGORY_TASK, msg);

		// Friends, applications, the value rank and mail come from the game server, which gets the role
		// (name, current hero and its level, the stages' best scores summed as the rank value).
		if (ParseLogon.s_charId != 0)
		{
			ushort heroLevel = 1;
			uint value = 0;
			foreach (HeroInfo hero in heroes)
			{
				if (hero.heroId == GlobalRef.s_ri.m_myBase.heroId)
				{
					heroLevel = hero.level;
				}
			}
			foreach (InstanceInfo stage in stages)
			{
				value += stage.totalScore;
			}
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqMyFriendList(GlobalRef.s_ri.m_myBase.charname, GlobalRef.s_ri.m_myBase.heroId, heroLevel, value);
			GlobalRef.s_ml.Send(bb.ToBytes(), false);
		}

		LocalServer_UpdateTasks(0);

		// A new login day is counted (from 1 again in a new month), then the activity list (ParseTask).
		uint now = Now();
		if (GlobalRef.s_ri.m_myBase.loginCount == 0 || GlobalRef.s_ri.m_myBase.lastLoginTime / 86400 != now / 86400)
		{
			if (SQLiteDBHelper.Instance().From_Unixtime(GlobalRef.s_ri.m_myBase.lastLoginTime).Substring(0, 7) != SQLiteDBHelper.Instance().From_Unixtime(now).Substring(0, 7))
			{
				GlobalRef.s_ri.m_myBase.loginCount = 0;
			}
			GlobalRef.s_ri.m_myBase.loginCount++;
			GlobalRef.s_ri.m_myBase.lastLoginTime = now;
			SQLiteDBHelper.Instance().SaveCharInfo();
		}
		SendActivities();

		Reply(ByteBuffer.CATEGORY_LOGON, ParseLogon.SUBCMD_ENTER_GAME, 1);
	}

	/// <summary>
	/// Create role: an invite code that no player has is refused (ParseLogon create-role 2, an empty name 1); otherwise the role and its
	/// starting hero (CreateCharInfo's sex rule) are saved and the player enters the game.
	/// </summary>
	public void LocalServer_ReqCreateRole(byte sex, string name, string code)
	{
		if (string.IsNullOrEmpty(name))
		{
			Reply(ByteBuffer.CATEGORY_LOGON, ParseLogon.SUBCMD_CREATE_ROLE, 1);
			return;
		}
		if (!string.IsNullOrEmpty(code))
		{
			if (Convert.ToInt64(Sql("select count(*) from BSM_charinfo where invitationCode = @code", "@code", code)) == 0)
			{
				Reply(ByteBuffer.CATEGORY_LOGON, ParseLogon.SUBCMD_CREATE_ROLE, 2);
				return;
			}
		}
		// A new role starts the guide at its first step unless Login.BNewbieGuide turned it off.
		bool guide = GlobalRef.s_ri.m_myBase.bOpenNewbieGuide;
		SQLiteDBHelper.Instance().CreateCharInfo(name, sex);
		SQLiteDBHelper.Instance().LoadCharInfo();
		if (guide)
		{
			GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.ONE;
			GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
			GlobalRef.s_ri.UpdateNewbieGuideStep();
		}
		HeroInfo hero = new HeroInfo(SKILL_SLOTS);
		hero.heroId = GlobalRef.s_ri.m_myBase.heroId;
		hero.level = 1;
		HeroConf heroConf = new HeroConf();
		if (HeroConfigManager.Instance().getHeroConfById(hero.heroId, out heroConf))
		{
			hero.level = heroConf.initLevel;
		}
		SaveHero(hero);
		LocalServer_EnterGame();
	}

	/// <summary>
	/// Stage start: costs the stage's stamina and the gold of the chosen items (an item still free
	/// for its first use costs nothing and uses up that free use). Answers ParseInstance 2.
	/// </summary>
	public void LocalServer_ReqChallengeInstance(ushort instanceId, List<ushort> items)
	{
		InstanceConf conf = new InstanceConf();
		if (!InstanceConfigManager.Instance().getConfbyId(instanceId, out conf))
		{
			Reply(ByteBuffer.CATEGORY_INSTANCE, 2, RET_FAIL);
			return;
		}
		if (GlobalRef.s_ri.m_myBase.stamina < conf.stamina)
		{
			Reply(ByteBuffer.CATEGORY_INSTANCE, 2, RET_NO_STAMINA);
			return;
		}
		uint cost = 0;
		foreach (ushort item in items)
		{
			int slot = item % 10000 - 1;
			if (slot < 0 || slot >= GlobalRef.s_ri.m_myBase.toolFirstFree.Length || GlobalRef.s_ri.m_myBase.toolFirstFree[slot] == 0)
			{
				cost += ItemPrice(item);
			}
		}
		if (GlobalRef.s_ri.m_myBase.gold < cost)
		{
			Reply(ByteBuffer.CATEGORY_INSTANCE, 2, RET_FAIL);
			return;
		}
		foreach (ushort item in items)
		{
			int slot = item % 10000 - 1;
			if (slot >= 0 && slot < GlobalRef.s_ri.m_myBase.toolFirstFree.Length && GlobalRef.s_ri.m_myBase.toolFirstFree[slot] == 1)
			{
				GlobalRef.s_ri.m_myBase.toolFirstFree[slot] = 0;
				GlobalRef.s_ri.m_myBase.itemLastTime[slot] = Now();
			}
		}
		GlobalRef.s_ri.m_myBase.stamina -= conf.stamina;
		GlobalRef.s_ri.m_myBase.gold -= cost;
		SQLiteDBHelper.Instance().SaveCharInfo();
		Reply(ByteBuffer.CATEGORY_INSTANCE, 2, 0);
	}

	/// <summary>
	/// Stage result for m_currClickInstanceId: a win pays the stage's gold plus the collected coins
	/// (and the three-star reward the first time), and the stage row keeps its best score.
	/// Answers ParseInstance 3; a win's reply carries count1-4, the extra exp Reward shows.
	/// </summary>
	public void LocalServer_ReqChallengeResult(byte win, uint score, uint yellowNum, uint greenNum, uint blueNum, uint redNum,
		uint purpleNum, uint coinNum, uint redSkullNum, uint graySkullNum, uint commonNum, uint tenComboNum,
		ushort count1, ushort count2, ushort count3, ushort count4)
	{
		LocalServer_AddAchieve(yellowNum, greenNum, blueNum, redNum, purpleNum, coinNum, redSkullNum, graySkullNum, commonNum, tenComboNum);
		LocalServer_UpdateTasks(win == 1 ? GlobalRef.s_ri.m_currClickInstanceId : (ushort)0);
		ushort id = GlobalRef.s_ri.m_currClickInstanceId;
		InstanceInfo stage = new InstanceInfo();
		FindStage(SQLiteDBHelper.Instance().GetInstanceInfo(), id, ref stage);
		InstanceConf conf = new InstanceConf();
		List<byte> msg = Msg(3);
		if (win != 1 || !InstanceConfigManager.Instance().getConfbyId(id, out conf))
		{
			SQLiteDBHelper.Instance().UpdateInstanceInfo(id, stage.isSuccFlag, stage.isFirst3Star, Math.Max(stage.totalScore, score));
			msg.Add(RET_FAIL);
			msg.Add(0);
			Send(ByteBuffer.CATEGORY_INSTANCE, msg);
			SendActivities();
			return;
		}
		ushort extraGold = (ushort)coinNum;
		GlobalRef.s_ri.m_myBase.gold += (uint)(conf.gold + extraGold);
		byte first3Star = stage.isFirst3Star;
		if (first3Star == 0 && score >= conf.star2)
		{
			first3Star = 1;
			GiveReward((byte)conf.startRewardType, (int)conf.startRewardNum);
		}
		SQLiteDBHelper.Instance().UpdateInstanceInfo(id, 1, first3Star, Math.Max(stage.totalScore, score));
		SQLiteDBHelper.Instance().SaveCharInfo();
		msg.Add(0);
		msg.Add(0);
		AddU16(msg, extraGold);
		AddU32(msg, conf.gold);
		AddU16(msg, count1);
		AddU16(msg, count2);
		AddU16(msg, count3);
		AddU16(msg, count4);
		Send(ByteBuffer.CATEGORY_INSTANCE, msg);
		SendActivities();
	}

	/// <summary>
	/// Endless start: it costs nothing. Answers ParseInstance 9.
	/// </summary>
	public void LocalServer_ReqEndlessChallenge()
	{
		Reply(ByteBuffer.CATEGORY_INSTANCE, 9, 0);
	}

	/// <summary>
	/// Endless result: the caller has already raised endlessMaxScore and set m_endLessPassNum; the
	/// reward of the last pass reached (the one Result shows) is paid, and both are saved. Answers
	/// ParseInstance 10.
	/// </summary>
	public void LocalServer_ReqEndlessChallengeResult(uint score)
	{
		if (GlobalRef.s_ri.m_myBase.endlessMaxScore < score)
		{
			GlobalRef.s_ri.m_myBase.endlessMaxScore = score;
		}
		MissionConf pass;
		if (MissionConfigManager.Instance().m_mission.TryGetValue(GlobalRef.s_ri.m_endLessPassNum, out pass))
		{
			GiveReward(pass.rewardType, pass.rewardNum);
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		Reply(ByteBuffer.CATEGORY_INSTANCE, 10, 0);
	}

	/// <summary>
	/// Extending the fight time costs 10 diamonds. Answers ParseInstance 8.
	/// </summary>
	public void LocalServer_ReqExtendFightTime()
	{
		if (GlobalRef.s_ri.m_myBase.diamond < 10)
		{
			Reply(ByteBuffer.CATEGORY_INSTANCE, 8, RET_FAIL);
			return;
		}
		GlobalRef.s_ri.m_myBase.diamond -= 10;
		SQLiteDBHelper.Instance().SaveCharInfo();
		Reply(ByteBuffer.CATEGORY_INSTANCE, 8, 0);
	}

	/// <summary>
	/// Unlocks a skill slot of an owned hero when the skill's config conditions hold; its coin or
	/// diamond condition is paid. Answers ParseSkill 8 and 9.
	/// </summary>
	public void LocalServer_UNLOCK_SKILL(ushort heroId, ushort skillId)
	{
		HeroInfo hero = new HeroInfo();
		HeroConf heroConf = new HeroConf();
		SkillConf skillConf = new SkillConf();
		int slot = -1;
		if (FindHero(heroId, ref hero) && HeroConfigManager.Instance().getHeroConfById(heroId, out heroConf))
		{
			slot = Array.IndexOf(heroConf.allSkillId, skillId);
		}
		uint gold = 0;
		uint diamond = 0;
		if (slot < 0 || hero.generalSkillsLv[slot] != 0 || !SkillConfigManager.Instance().getSkillConfById(skillId, out skillConf)
			|| !CheckUnlock(skillConf.unlockType, skillConf.unlockCondition, true, ref gold, ref diamond))
		{
			Reply(ByteBuffer.CATEGORY_SKILL, 8, RET_FAIL);
			return;
		}
		GlobalRef.s_ri.m_myBase.gold -= gold;
		GlobalRef.s_ri.m_myBase.diamond -= diamond;
		hero.generalSkillsLv[slot] = 1;
		SaveHero(hero);
		SQLiteDBHelper.Instance().SaveCharInfo();
		Reply(ByteBuffer.CATEGORY_SKILL, 8, 0);
		SkillUnlocked(heroId, skillId);
	}

	/// <summary>
	/// Hero upgrade with coin (type 0) or diamond (type 1) at GetDevourCost's price, below the
	/// level cap. The price is paid either way; with coin it succeeds at the config's success rate
	/// (in 1/10000). Answers ParseHero 19 and 20.
	/// </summary>
	public void LocalServer_STRENGTHEN_CARD(ushort heroId, byte type)
	{
		HeroInfo hero = new HeroInfo();
		HeroConf heroConf = new HeroConf();
		if (!FindHero(heroId, ref hero) || !HeroConfigManager.Instance().getHeroConfById(heroId, out heroConf)
			|| hero.level >= HeroLevelCap(heroConf)
			|| !Pay(type, GlobalRef.s_ri.GetDevourCost(heroId, EItemType.HERO, Currency(type))))
		{
			Reply(ByteBuffer.CATEGORY_HERO, 19, RET_FAIL);
			return;
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		if (type == 0 && UnityEngine.Random.Range(0, 10000) >= heroConf.successRateGold[hero.level - 1])
		{
			Reply(ByteBuffer.CATEGORY_HERO, 19, RET_FAIL);
			return;
		}
		hero.level++;
		SaveHero(hero);
		Reply(ByteBuffer.CATEGORY_HERO, 19, 0);
		HeroUpdate(heroId, hero.level);
		LocalServer_UpdateTasks(0, TASK_HERO);
	}

	/// <summary>
	/// Skill upgrade of an unlocked skill below its hero's level and its max level, priced and
	/// rated like STRENGTHEN_CARD. Answers ParseSkill 10 and 11.
	/// </summary>
	public void LocalServer_STRENGTHEN_SKILL(ushort heroId, ushort skillId, byte type)
	{
		HeroInfo hero = new HeroInfo();
		HeroConf heroConf = new HeroConf();
		SkillConf skillConf = new SkillConf();
		int slot = -1;
		if (FindHero(heroId, ref hero) && HeroConfigManager.Instance().getHeroConfById(heroId, out heroConf))
		{
			slot = Array.IndexOf(heroConf.allSkillId, skillId);
		}
		if (slot < 0 || hero.generalSkillsLv[slot] == 0 || hero.generalSkillsLv[slot] >= hero.level
			|| !SkillConfigManager.Instance().getSkillConfById(skillId, out skillConf) || hero.generalSkillsLv[slot] >= skillConf.maxLevel
			|| !Pay(type, GlobalRef.s_ri.GetDevourCost(skillId, EItemType.SKILL, Currency(type))))
		{
			Reply(ByteBuffer.CATEGORY_SKILL, 10, RET_FAIL);
			return;
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		if (type == 0 && UnityEngine.Random.Range(0, 10000) >= skillConf.successRateGold[hero.generalSkillsLv[slot] - 1])
		{
			Reply(ByteBuffer.CATEGORY_SKILL, 10, RET_FAIL);
			return;
		}
		hero.generalSkillsLv[slot]++;
		SaveHero(hero);
		Reply(ByteBuffer.CATEGORY_SKILL, 10, 0);
		SkillUpdate(heroId, skillId, (byte)hero.generalSkillsLv[slot]);
		LocalServer_UpdateTasks(0, TASK_SKILL);
	}

	/// <summary>
	/// Makes an owned hero the current one. Answers ParseHero 13.
	/// </summary>
	public void LocalServer_ChangeCurrentHero(ushort heroId)
	{
		HeroInfo hero = new HeroInfo();
		if (!FindHero(heroId, ref hero))
		{
			Reply(ByteBuffer.CATEGORY_HERO, 13, RET_FAIL);
			return;
		}
		GlobalRef.s_ri.m_myBase.heroId = heroId;
		SQLiteDBHelper.Instance().SaveCharInfo();
		Reply(ByteBuffer.CATEGORY_HERO, 13, 0);
	}

	/// <summary>
	/// Unlocks a hero not yet owned when its config conditions hold; its coin or diamond condition
	/// is paid. Answers ParseHero 17 and 18.
	/// </summary>
	public void LocalServer_UNLOCK_CARD(ushort heroId)
	{
		HeroInfo hero = new HeroInfo();
		HeroConf heroConf = new HeroConf();
		uint gold = 0;
		uint diamond = 0;
		if (FindHero(heroId, ref hero) || !HeroConfigManager.Instance().getHeroConfById(heroId, out heroConf)
			|| !CheckUnlock(heroConf.unLockType, heroConf.unLockCondition, false, ref gold, ref diamond))
		{
			Reply(ByteBuffer.CATEGORY_HERO, 17, RET_FAIL);
			return;
		}
		GlobalRef.s_ri.m_myBase.gold -= gold;
		GlobalRef.s_ri.m_myBase.diamond -= diamond;
		SQLiteDBHelper.Instance().SaveCharInfo();
		Reply(ByteBuffer.CATEGORY_HERO, 17, 0);
		AddHero(heroConf);
	}

	/// <summary>
	/// Devour (DevourSurface): the fed heroes (not the current one) leave the save, the fed skills
	/// are locked again; each fed level gives DEVOUR_EXP experience and DEVOUR_EXP raises the target
	/// one level, up to the same caps as STRENGTHEN_CARD / STRENGTHEN_SKILL. Each fed item costs the
	/// target's coin upgrade price. Answers ParseHero 20 / ParseSkill 11, the gold, then ParseHero 4
	/// (hero) or ParseSkill 5 (skill): state, result type, experience, level.
	/// </summary>
	public void LocalServer_DevourItem(byte type, ushort itemId, ulong[] fed)
	{
		List<HeroInfo> heroes = SQLiteDBHelper.Instance().GetHeroInfo();
		HeroInfo hero = new HeroInfo();
		HeroConf heroConf = new HeroConf();
		SkillConf skillConf = new SkillConf();
		int slot = -1;
		int level = 0;
		int cap = 0;
		if (type == (byte)EItemType.HERO && FindHero(itemId, ref hero) && HeroConfigManager.Instance().getHeroConfById(itemId, out heroConf))
		{
			level = hero.level;
			cap = HeroLevelCap(heroConf);
		}
		else if (type == (byte)EItemType.SKILL && FindSkill(heroes, itemId, ref hero, ref slot) && SkillConfigManager.Instance().getSkillConfById(itemId, out skillConf))
		{
			level = hero.generalSkillsLv[slot];
			cap = Math.Min(skillConf.maxLevel, hero.level);
		}
		uint exp = 0;
		int count = 0;
		bool owned = true;
		foreach (ulong id in fed)
		{
			HeroInfo fedHero = new HeroInfo();
			int fedSlot = -1;
			if (id == 0)
			{
				continue;
			}
			count++;
			if (type == (byte)EItemType.HERO && id != itemId && id != GlobalRef.s_ri.m_myBase.heroId && FindHero((ushort)id, ref fedHero))
			{
				exp += fedHero.level * DEVOUR_EXP;
			}
			else if (type == (byte)EItemType.SKILL && id != itemId && FindSkill(heroes, (ushort)id, ref fedHero, ref fedSlot))
			{
				exp += fedHero.generalSkillsLv[fedSlot] * DEVOUR_EXP;
			}
			else
			{
				owned = false;
			}
		}
		uint cost = (uint)count * GlobalRef.s_ri.GetDevourCost(itemId, (EItemType)type, (int)ECurrenceType.CURRENCE_COIN);
		byte sub = (byte)(type == (byte)EItemType.HERO ? 4 : 5);
		byte category = type == (byte)EItemType.HERO ? ByteBuffer.CATEGORY_HERO : ByteBuffer.CATEGORY_SKILL;
		if (!owned || count == 0 || level >= cap || !Pay(0, cost))
		{
			Reply(category, sub, RET_FAIL);
			return;
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		foreach (ulong id in fed)
		{
			HeroInfo fedHero = new HeroInfo();
			int fedSlot = -1;
			if (id != 0 && type == (byte)EItemType.HERO)
			{
				DeleteHero((ushort)id);
			}
			else if (id != 0 && FindSkill(heroes, (ushort)id, ref fedHero, ref fedSlot))
			{
				fedHero.generalSkillsLv[fedSlot] = 0;
				SaveHero(fedHero);
				SkillUpdate(fedHero.heroId, (ushort)id, 0);
			}
		}
		level = Math.Min(cap, level + (int)(exp / DEVOUR_EXP));
		if (type == (byte)EItemType.HERO)
		{
			hero.level = (ushort)level;
			SaveHero(hero);
			HeroUpdate(itemId, hero.level);
		}
		else
		{
			hero.generalSkillsLv[slot] = (ushort)level;
			SaveHero(hero);
			SkillUpdate(hero.heroId, itemId, (byte)level);
		}
		LocalServer_UpdateTasks(0, type == (byte)EItemType.HERO ? TASK_HERO : TASK_SKILL);
		GoldUpdate();
		List<byte> msg = Msg(sub);
		msg.Add(0);
		msg.Add(1);
		AddU32(msg, 0);
		AddU16(msg, (ushort)level);
		Send(category, msg);
	}

	/// <summary>
	/// Sale (ByteBuffer.FormatCmd_ReqSaleSkill): each owned skill pays SkillSalePrice and is locked
	/// again. Answers ParseSkill 11 for each, the gold, then ParseSkill 6.
	/// </summary>
	public void LocalServer_ReqSaleSkill(List<ulong> skills)
	{
		List<HeroInfo> heroes = SQLiteDBHelper.Instance().GetHeroInfo();
		foreach (ulong id in skills)
		{
			HeroInfo hero = new HeroInfo();
			int slot = -1;
			if (!FindSkill(heroes, (ushort)id, ref hero, ref slot))
			{
				Reply(ByteBuffer.CATEGORY_SKILL, 6, RET_FAIL);
				return;
			}
		}
		foreach (ulong id in skills)
		{
			HeroInfo hero = new HeroInfo();
			int slot = -1;
			FindSkill(heroes, (ushort)id, ref hero, ref slot);
			GlobalRef.s_ri.m_myBase.gold += SkillSalePrice((ushort)id, hero.generalSkillsLv[slot]);
			hero.generalSkillsLv[slot] = 0;
			SaveHero(hero);
			SkillUpdate(hero.heroId, (ushort)id, 0);
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		GoldUpdate();
		Reply(ByteBuffer.CATEGORY_SKILL, 6, 0);
	}

	/// <summary>
	/// Sale price of a skill: its first coin upgrade price (SyntheticCardGold) per level.
	/// </summary>
	public static uint SkillSalePrice(ushort skillId, ushort level)
	{
		SkillConf conf = new SkillConf();
		if (!SkillConfigManager.Instance().getSkillConfById(skillId, out conf) || conf.syntheticCost.Length == 0)
		{
			return 0;
		}
		return (uint)conf.syntheticCost[0] * level;
	}

	/// <summary>
	/// Skill change (SkillSelectSurface): the hero's unlocked slots take the given owned skills (0
	/// leaves a slot empty). Kept on the hero in GlobalRef.s_ri; the save holds slot levels only.
	/// Answers ParseSkill 7.
	/// </summary>
	public void LocalServer_ChangeSkill(ushort heroId, ushort[] skills)
	{
		List<HeroInfo> heroes = SQLiteDBHelper.Instance().GetHeroInfo();
		HeroInfo hero = new HeroInfo();
		HeroInfo owner = new HeroInfo();
		int slot = -1;
		bool ok = FindHero(heroId, ref hero) && GlobalRef.s_ri.GetHeroInfoById(heroId, ref owner);
		for (int i = 0; ok && i < skills.Length; i++)
		{
			ok = skills[i] == 0 || (i < hero.generalSkillsLv.Length && hero.generalSkillsLv[i] > 0
				&& FindSkill(heroes, skills[i], ref owner, ref slot) && Array.IndexOf(skills, skills[i]) == i);
		}
		if (!ok)
		{
			Reply(ByteBuffer.CATEGORY_SKILL, 7, RET_FAIL);
			return;
		}
		GlobalRef.s_ri.GetHeroInfoById(heroId, ref owner);
		for (int i = 0; i < skills.Length && i < owner.generalSkills.Length; i++)
		{
			owner.generalSkills[i] = skills[i];
		}
		Reply(ByteBuffer.CATEGORY_SKILL, 7, 0);
	}

	/// <summary>
	/// Evolution (ByteBuffer.FormatCmd_ReqSoliderEvolution): an owned hero or unlocked skill below
	/// its STRENGTHEN cap rises one level for its coin upgrade price, without the success roll.
	/// Answers ParseHero 20 / ParseSkill 11, the gold, then ParseHero 5 (state, new level).
	/// </summary>
	public void LocalServer_ReqSoliderEvolution(byte type, ushort id)
	{
		List<HeroInfo> heroes = SQLiteDBHelper.Instance().GetHeroInfo();
		HeroInfo hero = new HeroInfo();
		HeroConf heroConf = new HeroConf();
		SkillConf skillConf = new SkillConf();
		int slot = -1;
		bool ok = false;
		if (type == (byte)EItemType.HERO)
		{
			ok = FindHero(id, ref hero) && HeroConfigManager.Instance().getHeroConfById(id, out heroConf)
				&& hero.level < HeroLevelCap(heroConf);
		}
		else if (type == (byte)EItemType.SKILL)
		{
			ok = FindSkill(heroes, id, ref hero, ref slot) && SkillConfigManager.Instance().getSkillConfById(id, out skillConf)
				&& hero.generalSkillsLv[slot] < skillConf.maxLevel && hero.generalSkillsLv[slot] < hero.level;
		}
		if (!ok || !Pay(0, GlobalRef.s_ri.GetDevourCost(id, (EItemType)type, (int)ECurrenceType.CURRENCE_COIN)))
		{
			Reply(ByteBuffer.CATEGORY_HERO, 5, RET_FAIL);
			return;
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		ushort level;
		if (type == (byte)EItemType.HERO)
		{
			level = ++hero.level;
			SaveHero(hero);
			HeroUpdate(id, level);
		}
		else
		{
			level = ++hero.generalSkillsLv[slot];
			SaveHero(hero);
			SkillUpdate(hero.heroId, id, (byte)level);
		}
		LocalServer_UpdateTasks(0, type == (byte)EItemType.HERO ? TASK_HERO : TASK_SKILL);
		GoldUpdate();
		List<byte> msg = Msg(5);
		msg.Add(0);
		msg.Add((byte)level);
		Send(ByteBuffer.CATEGORY_HERO, msg);
	}

	// The saved hero whose unlocked slot holds this skill (the slot's configured skill id).
	private static bool FindSkill(List<HeroInfo> heroes, ushort skillId, ref HeroInfo hero, ref int slot)
	{
		foreach (HeroInfo saved in heroes)
		{
			HeroConf conf = new HeroConf();
			if (HeroConfigManager.Instance().getHeroConfById(saved.heroId, out conf))
			{
				int i = Array.IndexOf(conf.allSkillId, skillId);
				if (i >= 0 && i < saved.generalSkillsLv.Length && saved.generalSkillsLv[i] > 0)
				{
					hero = saved;
					slot = i;
					return true;
				}
			}
		}
		return false;
	}

	// A devoured hero leaves the save and the player's lists.
	private static void DeleteHero(ushort heroId)
	{
		Sql("delete from BSM_heroinfo where heroId = @heroId", "@heroId", heroId);
		GlobalRef.s_ri.m_heroInfoList.RemoveAll(h => h.heroId == heroId);
		GlobalRef.s_ri.m_skillList.RemoveAll(s => s.heroId == heroId);
	}

	// ParseSkill 11: a skill's new level.
	private static void SkillUpdate(ushort heroId, ushort skillId, byte level)
	{
		List<byte> msg = Msg(11);
		AddU16(msg, heroId);
		AddU16(msg, skillId);
		msg.Add(level);
		Send(ByteBuffer.CATEGORY_SKILL, msg);
	}

	// ParseSkill 9: a skill unlocked at level 1.
	private static void SkillUnlocked(ushort heroId, ushort skillId)
	{
		List<byte> msg = Msg(9);
		AddU16(msg, heroId);
		AddU16(msg, skillId);
		AddU16(msg, 1);
		Send(ByteBuffer.CATEGORY_SKILL, msg);
	}

	// ParseHero 20: a hero's new level.
	private static void HeroUpdate(ushort heroId, ushort level)
	{
		List<byte> msg = Msg(20);
		AddU16(msg, heroId);
		AddU16(msg, level);
		Send(ByteBuffer.CATEGORY_HERO, msg);
	}

	// A new hero at its starting level: saved and sent as ParseHero 18 (id, level, its empty skill slots).
	private void AddHero(HeroConf conf)
	{
		HeroInfo hero = new HeroInfo(SKILL_SLOTS);
		hero.heroId = conf.id;
		hero.level = conf.initLevel;
		SaveHero(hero);
		List<byte> msg = Msg(18);
		AddU16(msg, hero.heroId);
		msg.Add((byte)hero.level);
		AddU16(msg, SKILL_SLOTS);
		msg.AddRange(new byte[SKILL_SLOTS]);
		Send(ByteBuffer.CATEGORY_HERO, msg);
	}

	// A hero rises to its max level, and no further than the general stages passed plus ELVE_DEFINE.
	private static int HeroLevelCap(HeroConf conf)
	{
		return Math.Min(conf.maxLevel, ParseInstance.s_generalScore.Count + (int)ELevelUpEnum.ELVE_DEFINE);
	}

	// The highest general stage (below 1000) the save holds as won, 0 for none.
	private static uint HighestGeneralWon()
	{
		uint reached = 0;
		foreach (InstanceInfo stage in SQLiteDBHelper.Instance().GetInstanceInfo())
		{
			if (stage.levelId < 1000 && stage.isSuccFlag == 1)
			{
				reached = Math.Max(reached, stage.levelId);
			}
		}
		return reached;
	}

	// ParseLogon gold update: the gold after a payment.
	private static void GoldUpdate()
	{
		List<byte> msg = Msg(ParseLogon.SUBCMD_GOLD_UPDATE);
		AddU32(msg, GlobalRef.s_ri.m_myBase.gold);
		Send(ByteBuffer.CATEGORY_LOGON, msg);
	}

	/// <summary>
	/// The unlock conditions of the hero and skill screens: each condition overwrites the result,
	/// so the last one decides (the screens ask only when every checked condition holds). Gives the
	/// coin and diamond conditions as the price.
	/// </summary>
	private bool CheckUnlock(ushort[] types, uint[] conditions, bool skill, ref uint gold, ref uint diamond)
	{
		bool enough = false;
		uint cardId = 0;
		for (int i = 0; i < conditions.Length; i++)
		{
			int type = types[i];
			uint condition = conditions[i];
			HeroInfo hero = new HeroInfo();
			if (type == (skill ? (int)EUnlockType.UNLOCK_STAMINA : (int)UnLockType.UNLOCK_ENERGY))
			{
				enough = GlobalRef.s_ri.m_myBase.stamina >= condition;
			}
			else if (type == (skill ? (int)EUnlockType.UNLOCK_COIN : (int)UnLockType.UNLOCK_COIN))
			{
				enough = GlobalRef.s_ri.m_myBase.gold >= condition;
				gold = condition;
			}
			else if (type == (skill ? (int)EUnlockType.UNLOCK_DIAMOND : (int)UnLockType.UNLOCK_DIAMOND))
			{
				enough = GlobalRef.s_ri.m_myBase.diamond >= condition;
				diamond = condition;
			}
			else if (type == (skill ? (int)EUnlockType.UNLOCK_CARD_ID : (int)UnLockType.UNLOCK_LAST_HEROID))
			{
				cardId = GlobalRef.s_ri.m_myBase.sex == 0 ? condition + 1 : condition;
			}
			else if (type == (skill ? (int)EUnlockType.UNLOCK_CARD_LEVEL : (int)UnLockType.UNLOCK_LAST_HERO_LEVEL))
			{
				if (FindHero((ushort)cardId, ref hero))
				{
					enough = hero.level >= condition;
				}
			}
			else if (type == (skill ? (int)EUnlockType.UNLOCK_BREAK_THROUGH_MONSTER_ID : (int)UnLockType.UNLOCK_DIFFICULT_LEVEL))
			{
				if (condition < 1000)
				{
					enough = condition <= GlobalRef.s_ri.m_lastGeneralId;
				}
				else if (condition < 2000)
				{
					enough = condition - 1000 <= GlobalRef.s_ri.m_lastDifficultId;
				}
				else
				{
					enough = condition - 2000 <= GlobalRef.s_ri.m_lastPurgatoryId;
				}
			}
		}
		return enough;
	}

	private int Currency(byte type)
	{
		return type == 0 ? (int)ECurrenceType.CURRENCE_COIN : (int)ECurrenceType.CURRENCE_DIAMOND;
	}

	// Takes the price in coin (type 0) or diamond (type 1) if the player has it.
	private bool Pay(byte type, uint price)
	{
		if (type == 0 && GlobalRef.s_ri.m_myBase.gold >= price)
		{
			GlobalRef.s_ri.m_myBase.gold -= price;
			return true;
		}
		if (type != 0 && GlobalRef.s_ri.m_myBase.diamond >= price)
		{
			GlobalRef.s_ri.m_myBase.diamond -= price;
			return true;
		}
		return false;
	}

	// The saved hero with this id.
	private bool FindHero(ushort heroId, ref HeroInfo hero)
	{
		foreach (HeroInfo saved in SQLiteDBHelper.Instance().GetHeroInfo())
		{
			if (saved.heroId == heroId)
			{
				hero = saved;
				return true;
			}
		}
		return false;
	}

	private void SaveHero(HeroInfo hero)
	{
		ushort[] lv = hero.generalSkillsLv;
		SQLiteDBHelper.Instance().UpdateHeroInfo(hero.heroId, hero.level, lv[0], lv[1], lv[2], lv[3], lv[4], lv[5], lv[6], lv[7], lv[8], lv[9]);
	}

	private static bool FindStage(List<InstanceInfo> stages, ushort levelId, ref InstanceInfo stage)
	{
		foreach (InstanceInfo saved in stages)
		{
			if (saved.levelId == levelId)
			{
				stage = saved;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An activity claim (Activity.CommitActivity): refused (error 1) unless the player's progress
	/// meets the activity's conditions (ActivityFlag 1); otherwise its price is paid (the sale's and
	/// the wheel's price, the exchange's silver and diamonds), its reward given (the wheel's drawn by
	/// rewardProbability) and the claim saved. Answers ParseTask T2C_ACTIVITY_READ_RET.
	/// </summary>
	public void LocalServer_CommitActivity(uint id)
	{
		List<byte> msg = Msg((byte)ECL_COMMIT_TASK.T2C_ACTIVITY_READ_RET);
		uint[] reached;
		if (ActivityFlag(id, out reached) != 1)
		{
			msg.Add(RET_FAIL);
			AddU32(msg, id);
			Send(ByteBuffer.CATEGORY_TASK, msg);
			return;
		}
		ActivityConfigManager activities = ActivityConfigManager.Instance();
		byte getType = 0;
		ushort getNum = 0;
		if (activities.FindInZZLActiviityById(id))
		{
			BSZZLActivityConf wheel = activities.BszzlActivity;
			Pay((byte)(wheel.priceType - 1), (uint)wheel.priceNum);
			uint total = 0;
			foreach (uint weight in wheel.rewardProbability)
			{
				total += weight;
			}
			int roll = UnityEngine.Random.Range(0, (int)total);
			int slot = 0;
			while (roll >= wheel.rewardProbability[slot])
			{
				roll -= (int)wheel.rewardProbability[slot++];
			}
			getType = wheel.rewardType[slot];
			getNum = (ushort)wheel.rewardNum[slot];
			GiveReward(getType, getNum);
		}
		else
		{
			ActivityConf conf = null;
			if (!activities.activityDic.TryGetValue(id, out conf))
			{
				HeroActivityConf sale = activities.heroActivityList[activities.FindInHeroActivityIndexById(id)];
				Pay((byte)(sale.priceType[0] - 1), sale.priceNum[0]);
				conf = sale;
			}
			else if (conf.type == 8)
			{
				for (int i = 0; i < conf.itemType.Length; i++)
				{
					if (conf.itemType[i] == 15 || conf.itemType[i] == 16)
					{
						Pay((byte)(conf.itemType[i] - 15), (uint)conf.finishCondition[i]);
					}
				}
			}
			for (int i = 0; i < conf.rewardType.Length; i++)
			{
				GiveReward(conf.rewardType[i], conf.rewardValue[i]);
			}
			SQLiteDBHelper.Instance().UpdateActivityInfo((int)id);
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		msg.Add(0);
		AddU32(msg, id);
		AddActivities(msg, id, getType, getNum);
		Send(ByteBuffer.CATEGORY_TASK, msg);
	}

	// The activity list (ParseTask T2C_ACTIVITY_INFO_REQ) with each activity's state as the save now gives it.
	private void SendActivities()
	{
		List<byte> msg = Msg((byte)ECL_COMMIT_TASK.T2C_ACTIVITY_INFO_REQ);
		msg.Add(0);
		AddActivities(msg, 0, 0, 0);
		Send(ByteBuffer.CATEGORY_TASK, msg);
	}

	/// <summary>
	/// Every configured activity (common, sale, wheel) as ParseTask reads an entry: id, flag, the
	/// reached counts, and the wheel's drawn reward on the claimed one.
	/// </summary>
	private void AddActivities(List<byte> msg, uint getId, byte getType, ushort getNum)
	{
		ActivityConfigManager activities = ActivityConfigManager.Instance();
		List<uint> ids = new List<uint>(activities.activityDic.Keys);
		activities.heroActivityList.ForEach(sale => ids.Add(sale.id));
		ids.Add(activities.BszzlActivity.id);
		AddU16(msg, (ushort)ids.Count);
		foreach (uint id in ids)
		{
			uint[] reached;
			AddU32(msg, id);
			msg.Add(ActivityFlag(id, out reached));
			AddU16(msg, (ushort)reached.Length);
			foreach (uint count in reached)
			{
				AddU32(msg, count);
			}
			msg.Add(id == getId ? getType : (byte)0);
			AddU16(msg, id == getId ? getNum : (ushort)0);
		}
	}

	/// <summary>
	/// An activity's state as the pages read it (0 not reached, 1 claimable, 2 claimed, 3 none)
	/// and the player's count against each finishCondition: by type 1 the first top-up (no
	/// purchase is made here), 2 login days, 3 the general stage reached, 4 heroes owned, 7 the
	/// wheel's spins the price allows; 5 collect, 6 sale and 8 exchange count their itemType.
	/// </summary>
	private byte ActivityFlag(uint id, out uint[] reached)
	{
		ActivityConfigManager activities = ActivityConfigManager.Instance();
		ActivityConf conf = null;
		int index = activities.FindInHeroActivityIndexById(id);
		if (activities.FindInZZLActiviityById(id))
		{
			conf = new ActivityConf();
			conf.type = activities.BszzlActivity.type;
			conf.finishCondition = new int[] { activities.BszzlActivity.finishCondition[0] };
		}
		else if (index >= 0)
		{
			conf = activities.heroActivityList[index];
		}
		else if (!activities.activityDic.TryGetValue(id, out conf))
		{
			reached = new uint[0];
			return (byte)STATUS_FLAG.ACT_HAVE_NO_AWARD;
		}
		reached = new uint[conf.finishCondition.Length];
		byte flag = (byte)STATUS_FLAG.ACT_ALREADY_AWARD;
		for (int i = 0; i < reached.Length; i++)
		{
			if (conf.type == 2)
			{
				reached[i] = GlobalRef.s_ri.m_myBase.loginCount;
			}
			else if (conf.type == 3)
			{
				reached[i] = HighestGeneralWon();
			}
			else if (conf.type == 4)
			{
				reached[i] = (uint)SQLiteDBHelper.Instance().GetHeroInfo().Count;
			}
			else if (conf.type == 7)
			{
				reached[i] = Have((ushort)(activities.BszzlActivity.priceType + 14)) / (uint)activities.BszzlActivity.priceNum;
			}
			else if (conf.type != 1)
			{
				reached[i] = Have(conf.itemType[i]);
			}
			if (reached[i] < conf.finishCondition[i])
			{
				flag = 0;
			}
		}
		if (conf.type != 7 && SQLiteDBHelper.Instance().GetActivityInfo().Contains((int)id))
		{
			flag = 2;
		}
		return flag;
	}

	/// <summary>
	/// What the player holds of a piece type (UIActivityPage7Win.GetItemString): 15 silver, 16
	/// diamonds, otherwise the pieces of that type cleared in fights, as its achievements count them.
	/// </summary>
	private uint Have(ushort itemType)
	{
		if (itemType == 15 || itemType == 16)
		{
			return itemType == 15 ? GlobalRef.s_ri.m_myBase.gold : GlobalRef.s_ri.m_myBase.diamond;
		}
		uint count = 0;
		foreach (AchieveInfo achieve in SQLiteDBHelper.Instance().GetAchieveInfo())
		{
			AchieveConf conf = null;
			if (AchieveConfigManager.Instance().achieveDic.TryGetValue(achieve.achieveid, out conf) && conf.type == itemType)
			{
				count = Math.Max(count, achieve.achieveidCount);
			}
		}
		return count;
	}

	/// <summary>
	/// An activity reward by type as the configs give it: 1 silver, 2 diamonds, 3 stamina (as a
	/// stage's three-star reward), 4 the hero of that id (saved and sent as ParseHero 18 when new).
	/// </summary>
	private void GiveReward(byte type, int num)
	{
		HeroInfo hero = new HeroInfo();
		HeroConf heroConf = new HeroConf();
		if (type == 1)
		{
			GlobalRef.s_ri.m_myBase.gold += (uint)num;
		}
		else if (type == 2)
		{
			GlobalRef.s_ri.m_myBase.diamond += (uint)num;
		}
		else if (type == 3)
		{
			GlobalRef.s_ri.m_myBase.stamina += (ushort)num;
		}
		else if (type == 4 && !FindHero((ushort)num, ref hero) && HeroConfigManager.Instance().getHeroConfById((ushort)num, out heroConf))
		{
			AddHero(heroConf);
		}
	}

	// The finishCondition of the common tasks (finishType 0): a stage won, a hero or a skill upgraded.
	private const ushort TASK_FIGHT = 1;
	private const ushort TASK_HERO = 2;
	private const ushort TASK_SKILL = 3;

	/// <summary>
	/// Tasks against the save's BSM_quest: a configured task not yet saved whose start holds (start
	/// type 0 at once, 1 once the general stage startCondition is won) is saved and sent as ParseTask
	/// T2C_NEWTASK_NTF; a won stage counts for the fight tasks (TASK_FIGHT) and the challenge task of
	/// that stage (finishType 1), an upgrade for the tasks of that action (TASK_HERO, TASK_SKILL),
	/// sent as T2C_CHANGETASK_NTF (award ready, 1, at aim).
	/// </summary>
	private void LocalServer_UpdateTasks(ushort wonStage, ushort action = 0)
	{
		List<TaskInfo> saved = SQLiteDBHelper.Instance().GetQuestInfo();
		uint reached = Math.Max(wonStage < 1000 ? wonStage : 0u, HighestGeneralWon());
		ushort done = wonStage > 0 ? TASK_FIGHT : action;
		List<TaskInfo> added = new List<TaskInfo>();
		List<TaskInfo> changed = new List<TaskInfo>();
		foreach (TaskConf conf in TaskConfigManage.Instance().taskDic.Values)
		{
			int index = saved.FindIndex(t => t.taskId == conf.id);
			TaskInfo task = index < 0 ? new TaskInfo() : saved[index];
			if (index < 0 && (conf.startType == 0 || reached >= conf.startValue))
			{
				task.taskId = conf.id;
				task.receiveTime = Now();
				added.Add(task);
			}
			else if (index >= 0 && done > 0 && task.doneNum < conf.maxDoneNum
				&& (conf.finishType == 0 ? conf.finishCondition == done : conf.finishCondition == wonStage))
			{
				task.doneNum++;
				task.flag = task.isGetReward = (byte)(task.doneNum >= conf.maxDoneNum ? 1 : 0);
				changed.Add(task);
			}
			else
			{
				continue;
			}
			SQLiteDBHelper.Instance().UpdateQuestInfo(task);
		}
		SendTasks(ECL_COMMIT_TASK.T2C_NEWTASK_NTF, added);
		SendTasks(ECL_COMMIT_TASK.T2C_CHANGETASK_NTF, changed);
	}

	// A task notification as ParseTask reads it: count, then each task's state, id, count, start.
	private static void SendTasks(ECL_COMMIT_TASK sub, List<TaskInfo> tasks)
	{
		if (tasks.Count == 0)
		{
			return;
		}
		List<byte> msg = Msg((byte)sub);
		AddTasks(msg, tasks);
		Send(ByteBuffer.CATEGORY_TASK, msg);
	}

	// Tasks as ParseTask reads them: count, then each task's state, id, count, start.
	private static void AddTasks(List<byte> msg, List<TaskInfo> tasks)
	{
		AddU16(msg, (ushort)tasks.Count);
		foreach (TaskInfo task in tasks)
		{
			msg.Add(task.isGetReward);
			AddU32(msg, task.taskId);
			AddU32(msg, task.doneNum);
			AddU32(msg, task.receiveTime);
		}
	}

	/// <summary>
	/// A task claim (Task.OnClaimClick): refused (error 1) unless the saved task is at its aim and
	/// not yet claimed; otherwise its task.xml reward is given and it is saved as claimed (2).
	/// Answers ParseTask T2C_COMMITTASK_RET.
	/// </summary>
	public void LocalServer_CommitTask(uint id)
	{
		TaskInfo task = SQLiteDBHelper.Instance().GetQuestInfo().Find(t => t.taskId == id);
		TaskConf conf = null;
		if (task.taskId != id || !TaskConfigManage.Instance().taskDic.TryGetValue(id, out conf)
			|| task.doneNum < conf.maxDoneNum || task.isGetReward == 2)
		{
			Reply(ByteBuffer.CATEGORY_TASK, (byte)ECL_COMMIT_TASK.T2C_COMMITTASK_RET, RET_FAIL);
			return;
		}
		for (int i = 0; i < conf.rewardType.Length; i++)
		{
			GiveReward(conf.rewardType[i], conf.rewardValue[i]);
		}
		SQLiteDBHelper.Instance().SaveCharInfo();
		task.flag = task.isGetReward = 2;
		task.commitTime = Now();
		SQLiteDBHelper.Instance().UpdateQuestInfo(task);
		List<byte> msg = Msg((byte)ECL_COMMIT_TASK.T2C_COMMITTASK_RET);
		msg.Add(0);
		AddU32(msg, id);
		Send(ByteBuffer.CATEGORY_TASK, msg);
	}

	/// <summary>
	/// The pieces a fight cleared (types 1 yellow to 9 common, 10 the five-combo count, in the order
	/// the fight reports them) added to the achievements of that type; saved and sent as ParseTask
	/// T2C_ADD_ACHIEVE_NTF.
	/// </summary>
	private void LocalServer_AddAchieve(params uint[] counts)
	{
		List<AchieveInfo> saved = SQLiteDBHelper.Instance().GetAchieveInfo();
		List<AchieveInfo> changed = new List<AchieveInfo>();
		foreach (AchieveConf conf in AchieveConfigManager.Instance().achieveDic.Values)
		{
			if (conf.type < 1 || conf.type > counts.Length || counts[conf.type - 1] == 0)
			{
				continue;
			}
			AchieveInfo achieve = saved.Find(a => a.achieveid == conf.id);
			if (achieve == null)
			{
				// A new row is saved at 0 first (UpdateAchieveInfo's insert).
				achieve = new AchieveInfo();
				achieve.achieveid = conf.id;
				SQLiteDBHelper.Instance().UpdateAchieveInfo(achieve, 0);
			}
			achieve.achieveidCount += counts[conf.type - 1];
			SQLiteDBHelper.Instance().UpdateAchieveInfo(achieve, (byte)(achieve.achieveidCount >= conf.completeCondition ? 1 : 0));
			changed.Add(achieve);
		}
		if (changed.Count == 0)
		{
			return;
		}
		List<byte> msg = Msg((byte)ECL_COMMIT_TASK.T2C_ADD_ACHIEVE_NTF);
		AddAchieves(msg, changed);
		Send(ByteBuffer.CATEGORY_TASK, msg);
	}

	// Achievements as ParseTask reads them: count, then each id and count.
	private static void AddAchieves(List<byte> msg, List<AchieveInfo> achieves)
	{
		AddU16(msg, (ushort)achieves.Count);
		foreach (AchieveInfo achieve in achieves)
		{
			AddU16(msg, achieve.achieveid);
			AddU32(msg, achieve.achieveidCount);
		}
	}

	// A potion's price as Reward shows it (XiFailedMsg, PropsCostCoef): the shop price less the
	// current hero's skill of type 36 (skillValue percent); a VIP pays the VIP discount of it plus 1.
	private static uint ItemPrice(ushort item)
	{
		float coef = 0f;
		HeroInfo hero = new HeroInfo();
		SkillInfo skill = new SkillInfo();
		SkillConf conf;
		if (GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_myBase.heroId, ref hero))
		{
			foreach (ushort skillId in hero.generalSkills)
			{
				if (skillId != 0 && GlobalRef.s_ri.GetSkillInfoById(skillId, ref skill) && SkillConfigManager.Instance().getSkillConfById(skill.skillId, out conf) && conf.skillType == 36)
				{
					coef = skill.skillValue / 100;
					break;
				}
			}
		}
		float price = ShopConfigManager.Instance().m_saleItems[item].money * (1 - coef);
		if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
		{
			return (ushort)(price * (float)(ShopConfigManager.Instance().m_vipItems[EVIPTYPE.VIP_BUY_ITEM].itemPriceDiscount * 0.01) + 1);
		}
		return (ushort)price;
	}

	// One statement on the save with its values as parameters (name, value, name, value...);
	// gives the first column of the first row.
	private static object Sql(string sql, params object[] parameters)
	{
		SqliteConnection conn = new SqliteConnection("Data Source = " + s_savePath);
		conn.Open();
		SqliteCommand cmd = new SqliteCommand(sql, conn);
		for (int i = 0; i < parameters.Length; i += 2)
		{
			cmd.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
		}
		object result = cmd.ExecuteScalar();
		conn.Close();
		return result;
	}

	// Seconds since the local-time 1970 epoch, as SQLiteDBHelper stores times.
	private static uint Now()
	{
		return Convert.ToUInt32((DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds);
	}

	private static List<byte> Msg(byte sub)
	{
		return new List<byte>(new byte[] { sub, 0, 0, 0 });
	}

	private static void AddU16(List<byte> msg, ushort value)
	{
		msg.AddRange(BitConverter.GetBytes(value));
	}

	private static void AddU32(List<byte> msg, uint value)
	{
		msg.AddRange(BitConverter.GetBytes(value));
	}

	private static void Reply(byte category, byte sub, byte ret)
	{
		List<byte> msg = Msg(sub);
		msg.Add(ret);
		Send(category, msg);
	}

	private static void Send(byte category, List<byte> msg)
	{
		MainLogic.DispatchMsg(category, msg.ToArray());
	}
}
