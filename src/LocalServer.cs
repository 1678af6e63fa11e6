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
		default:
			return false;
		}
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
		AddU16(msg, (ushort)tasks.Count);
		foreach (TaskInfo task in tasks)
		{
			msg.Add(task.isGetReward);
			AddU32(msg, task.taskId);
			AddU32(msg, task.doneNum);
			AddU32(msg, task.receiveTime);
		}
		Send(ByteBuffer.CATEGORY_TASK, msg);

		List<AchieveInfo> achieves = SQLiteDBHelper.Instance().GetAchieveInfo();
		msg = Msg((byte)ECL_COMMIT_TASK.T2C_GIVE_ACHIEVE_REQ);
		msg.Add(0);
		AddU16(msg, (ushort)achieves.Count);
		foreach (AchieveInfo achieve in achieves)
		{
			AddU16(msg, achieve.achieveid);
			AddU32(msg, achieve.achieveidCount);
		}
		Send(ByteBuffer.CATEGORY_TASK, msg);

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
		if (!string.IsNullOrEmpty(code) && code != "请输入招待码")
		{
			SqliteConnection conn = new SqliteConnection("Data Source = " + s_savePath);
			conn.Open();
			SqliteCommand cmd = new SqliteCommand("select count(*) from BSM_charinfo where invitationCode = @code", conn);
			cmd.Parameters.AddWithValue("@code", code);
			long players = Convert.ToInt64(cmd.ExecuteScalar());
			conn.Close();
			if (players == 0)
			{
				Reply(ByteBuffer.CATEGORY_LOGON, ParseLogon.SUBCMD_CREATE_ROLE, 2);
				return;
			}
		}
		SQLiteDBHelper.Instance().CreateCharInfo(name, sex);
		SQLiteDBHelper.Instance().LoadCharInfo();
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
				cost += (uint)ShopConfigManager.Instance().m_saleItems[item].money;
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
	/// Answers ParseInstance 3.
	/// </summary>
	public void LocalServer_ReqChallengeResult(byte win, uint score, uint yellowNum, uint greenNum, uint blueNum, uint redNum,
		uint purpleNum, uint coinNum, uint redSkullNum, uint graySkullNum, uint commonNum, uint tenComboNum,
		ushort count1, ushort count2, ushort count3, ushort count4)
	{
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
			return;
		}
		ushort extraGold = (ushort)coinNum;
		GlobalRef.s_ri.m_myBase.gold += (uint)(conf.gold + extraGold);
		byte first3Star = stage.isFirst3Star;
		if (first3Star == 0 && score >= conf.star2)
		{
			first3Star = 1;
			if (conf.startRewardType == 1)
			{
				GlobalRef.s_ri.m_myBase.gold += conf.startRewardNum;
			}
			else if (conf.startRewardType == 2)
			{
				GlobalRef.s_ri.m_myBase.diamond += conf.startRewardNum;
			}
			else if (conf.startRewardType == 3)
			{
				GlobalRef.s_ri.m_myBase.stamina += (ushort)conf.startRewardNum;
			}
		}
		SQLiteDBHelper.Instance().UpdateInstanceInfo(id, 1, first3Star, Math.Max(stage.totalScore, score));
		SQLiteDBHelper.Instance().SaveCharInfo();
		msg.Add(0);
		msg.Add(0);
		AddU16(msg, extraGold);
		AddU32(msg, conf.gold);
		Send(ByteBuffer.CATEGORY_INSTANCE, msg);
	}

	/// <summary>
	/// Endless result: the caller has already raised endlessMaxScore; it is saved. Answers
	/// ParseInstance 10.
	/// </summary>
	public void LocalServer_ReqEndlessChallengeResult(uint score)
	{
		if (GlobalRef.s_ri.m_myBase.endlessMaxScore < score)
		{
			GlobalRef.s_ri.m_myBase.endlessMaxScore = score;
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
		List<byte> msg = Msg(9);
		AddU16(msg, heroId);
		AddU16(msg, skillId);
		AddU16(msg, 1);
		Send(ByteBuffer.CATEGORY_SKILL, msg);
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
			|| hero.level >= ParseInstance.s_generalScore.Count + (int)ELevelUpEnum.ELVE_DEFINE || hero.level >= heroConf.maxLevel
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
		List<byte> msg = Msg(20);
		AddU16(msg, heroId);
		AddU16(msg, hero.level);
		Send(ByteBuffer.CATEGORY_HERO, msg);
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
		List<byte> msg = Msg(11);
		AddU16(msg, heroId);
		AddU16(msg, skillId);
		msg.Add((byte)hero.generalSkillsLv[slot]);
		Send(ByteBuffer.CATEGORY_SKILL, msg);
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
		HeroInfo hero = new HeroInfo(SKILL_SLOTS);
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
		hero.heroId = heroId;
		hero.level = heroConf.initLevel;
		SaveHero(hero);
		SQLiteDBHelper.Instance().SaveCharInfo();
		Reply(ByteBuffer.CATEGORY_HERO, 17, 0);
		List<byte> msg = Msg(18);
		AddU16(msg, heroId);
		msg.Add((byte)hero.level);
		AddU16(msg, SKILL_SLOTS);
		msg.AddRange(new byte[SKILL_SLOTS]);
		Send(ByteBuffer.CATEGORY_HERO, msg);
	}

	/// <summary>
	/// The unlock conditions as the hero and skill screens test them: each condition overwrites
	/// the result, so the last one decides. Gives the coin and diamond conditions as the price.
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
