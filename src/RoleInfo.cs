using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

/// <summary>
/// Everything the client knows about the player, GlobalRef.s_ri: the role record, heroes, skills,
/// friends, tasks, mails, activities and the state of the current fight. The Parse* classes fill
/// it from server replies and the screens read it. Lists start empty.
/// </summary>
public class RoleInfo
{
	public RoleBaseInfo m_myBase = new RoleBaseInfo();

	public List<HeroInfo> m_heroInfoList = new List<HeroInfo>();
	public List<SkillInfo> m_skillList = new List<SkillInfo>();

	public List<FriendInfo> m_friendInfoList = new List<FriendInfo>();
	public List<ApplyFriendInfo> m_applyFriendList = new List<ApplyFriendInfo>();
	public List<FriendRankInfo> m_friendValueRankList = new List<FriendRankInfo>();
	public List<FriendRankInfo> m_friendStarRankList = new List<FriendRankInfo>();
	public List<FriendRankInfo> m_topMeList = new List<FriendRankInfo>();
	/// <summary>
	/// Platform friends keyed by platform id.
	/// </summary>
	public Dictionary<string, string> m_FbFriendInfos = new Dictionary<string, string>();
	public Dictionary<string, TGamePlayerInfo> m_InGameFbFriendInfos = new Dictionary<string, TGamePlayerInfo>();

	public List<KingRankInfo> m_kingInfoList = new List<KingRankInfo>();
	public KingInfo m_currentChallengeKing = new KingInfo();

	public List<TaskInfo> m_taskInfoList = new List<TaskInfo>();
	public List<TaskInfo> m_challengeTaskInfoList = new List<TaskInfo>();
	public List<AchieveInfo> m_achieveInfoList = new List<AchieveInfo>();
	public List<ushort> m_fightingFinishAchieve = new List<ushort>();
	public List<ClientActivityInfo> m_ActivityInfoList = new List<ClientActivityInfo>();
	public List<ClientActivityInfo> m_CommitActivityInfoList = new List<ClientActivityInfo>();
	public List<uint> m_ReturnFailedActivity = new List<uint>();

	public List<MailInfo> m_MailList = new List<MailInfo>();
	public List<MailInfo> m_systemMailInfoList = new List<MailInfo>();

	public List<AthleticInfo> AthleticInfoList = new List<AthleticInfo>();

	public List<ushort> m_lotteryList = new List<ushort>();
	public List<ushort> m_luckyHeroId = new List<ushort>();
	public List<ulong> m_chooseSubId = new List<ulong>();
	public List<ushort> m_choosedAndMiniType = new List<ushort>();

	/// <summary>
	/// Cleared stages from the instance list reply; one slot per stage of a band (ids 1-100).
	/// </summary>
	public PassedInstanceInfo[] m_instances = new PassedInstanceInfo[100];
	public InstanceResultInfo m_instanceResult = new InstanceResultInfo();
	public Instance m_objInstance;

	#region fight
	/// <summary>
	/// 1 stage, 2 endless, 3 king challenge, DATA.MapTypeCode.ThreeRoleMatch arena.
	/// </summary>
	public byte m_currentFightType;
	public ushort m_currClickInstanceId;
	public uint m_currScore;
	public uint m_masterScore;
	public ushort m_instanceID;
	public ushort m_currentDeductPower;
	/// <summary>
	/// The two battle items chosen before a fight.
	/// </summary>
	public ushort[] m_currProp = new ushort[2];

	public ushort m_genrealBarrierIndex;
	public ushort m_difficultBarrierIndex;
	public ushort m_purgatoryBarrierIndex;
	public byte m_barrierIndex;
	/// <summary>
	/// 0 general, 1 difficult, 2 purgatory.
	/// </summary>
	public byte barrierType;
	public ushort m_lastGeneralId;
	public ushort m_lastDifficultId;
	public ushort m_lastPurgatoryId;
	public bool m_bLastInstanceId;
	public bool m_passThreeStar;
	public bool m_haveBeenFight;
	public bool m_haveBeenPlanAmi;
	public bool m_bFightingState;
	public bool m_openDiffcultBarrier;
	public bool m_openPurgatoryBarrier;
	public bool m_instanceInited;
	/// <summary>
	/// 0 win, 1 loss above 85% of the master's score, 2 loss at or below it.
	/// </summary>
	public byte m_fightWinOrFailed;
	public byte m_exitFightByUser;
	public byte m_reliveResult;
	public ushort m_endLessPassNum;

	public uint m_totalYellowNum;
	public uint m_totalGreenNum;
	public uint m_totalBlueNum;
	public uint m_totalRedNum;
	public uint m_totalPurpleNum;
	public uint m_totalCoinNum;
	public uint m_totalRedSkullNum;
	public uint m_totalGraySkullNum;
	public uint m_totalCommonNum;
	public uint m_totalTenComboNum;
	public uint m_totalRedNum_temp;
	public uint m_totalBlueNum_temp;
	public uint m_totalGreenNum_temp;
	public uint m_totalYellowNum_temp;
	#endregion

	#region arena
	public ulong m_oppcharID;
	public uint m_oppArenaScore;
	public uint m_ArenaScore;
	public bool m_ArenaResult;
	public ushort m_oppHeroID;
	public string m_oppCharName = string.Empty;
	public int m_oppMaxNum;
	public short m_oppHeroLevel;
	public int m_oppMaxInstanceScore;
	public ushort UnlockAthletic;
	public ushort AthleticTimes;
	#endregion

	#region tasks and activities
	public ushort m_reciveAchieveId;
	public uint m_reciveTaskId;
	public bool m_bRefreshAchieve;
	public bool m_bRefreshTask;
	public int m_taskRewardNum;
	public bool m_bDataReflashFlag;
	public bool m_bDataReflashFlagBSZZL;
	public bool m_bDataReflashSJYJ;
	public bool m_bDataReflashTZGK;
	public bool m_bDataReflashYXLB;
	public bool m_bDataReflashDLYL;
	public bool m_bDataReflashYX5ZS;
	public bool m_bDataReflashDHSD;
	public bool GainActivityRew;
	public bool RefreshTishi;
	#endregion

	#region shop and vip
	public byte m_lotteryType;
	public bool m_bChooseSkill;
	public bool m_luckySuccess;
	public ushort m_cardMaxNum;
	public bool m_outTimeVIP;
	public bool m_becomeVIP;
	public bool m_GetVipMoney;
	public uint m_VIPRemainingTime;
	public byte m_holdStaminaCount;
	public byte m_buyStaminaCount;
	public byte m_isGetDailyGold;
	public byte m_isFirstbuy;
	#endregion

	public ushort m_goToDetailHeroId;
	public ushort m_haveBeenUnlockSkillNum;
	public string m_lookUpKingName = string.Empty;
	public byte m_mainToInstanceKingClick;
	/// <summary>
	/// Cleared when the server rejects a role name (Login).
	/// </summary>
	public bool m_roleNameIsTrue = true;

	/// <summary>
	/// Copies the owned hero with this id into heroInfo_. False when the player has no such hero.
	/// </summary>
	public bool GetHeroInfoById(ushort heroId_, ref HeroInfo heroInfo_)
	{
		foreach (HeroInfo info in m_heroInfoList)
		{
			if (info.heroId == heroId_)
			{
				heroInfo_ = info;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Copies the owned skill with this id into skillInfo_. False when the player has no such skill.
	/// </summary>
	public bool GetSkillInfoById(ushort skillId_, ref SkillInfo skillInfo_)
	{
		foreach (SkillInfo info in m_skillList)
		{
			if (info.skillId == skillId_)
			{
				skillInfo_ = info;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The hero's wind, earth, water and fire values at a level (EAttributeIndex order): each is
	/// the card's BasicAttack plus AttackCoefficient per level above 1, rounded down. For example
	/// 10 with coefficient 2.5 gives 20 at level 5. An unknown hero gives four zeros.
	/// </summary>
	public ushort[] GetHeroCurrentAtrribute(ushort level_, ushort heroId_)
	{
		ushort[] attribute = new ushort[4];
		HeroConf conf;
		if (!HeroConfigManager.Instance().getHeroConfById(heroId_, out conf))
		{
			return attribute;
		}
		int growLevel = level_ > 1 ? level_ - 1 : 0;
		for (int i = 0; i < attribute.Length; i++)
		{
			attribute[i] = (ushort)(conf.attack[i] + conf.attackCoefficient[i] * growLevel);
		}
		return attribute;
	}

	/// <summary>
	/// The skill's value at a level, the number put in place of "%s" in its description: Value
	/// plus IncreaseLevel per level above 1. For example 10 with 1.5 gives 16 at level 5. An
	/// unknown skill gives 0.
	/// </summary>
	public float GetSkillCurrentAttack(ushort skillId_, ushort level_)
	{
		SkillConf conf;
		if (!SkillConfigManager.Instance().getSkillConfById(skillId_, out conf))
		{
			return 0f;
		}
		int growLevel = level_ > 1 ? level_ - 1 : 0;
		return conf.values + conf.increaseLv * growLevel;
	}

	/// <summary>
	/// Price of the next upgrade of an owned hero or skill, at its current level: the coin cost
	/// (SyntheticCardGold) or diamond cost (DiamondBaseLine) for level - 1. currency_ is
	/// ECurrenceType as int. 0 when the item is not owned or the level has no price.
	/// </summary>
	public uint GetDevourCost(ushort id_, EItemType type_, int currency_)
	{
		float[] costs = null;
		int level = 0;
		if (type_ == EItemType.HERO)
		{
			HeroInfo info = new HeroInfo();
			HeroConf conf;
			if (GetHeroInfoById(id_, ref info) && HeroConfigManager.Instance().getHeroConfById(id_, out conf))
			{
				level = info.level;
				costs = currency_ == (int)ECurrenceType.CURRENCE_DIAMOND ? conf.diamondBaseLine : conf.baseSyntheticCostGold;
			}
		}
		else if (type_ == EItemType.SKILL)
		{
			SkillInfo info = new SkillInfo();
			SkillConf conf;
			if (GetSkillInfoById(id_, ref info) && SkillConfigManager.Instance().getSkillConfById(id_, out conf))
			{
				level = info.level;
				costs = currency_ == (int)ECurrenceType.CURRENCE_DIAMOND ? conf.diamondBaseLine : conf.syntheticCost;
			}
		}
		if (costs == null || level < 1 || level > costs.Length)
		{
			return 0;
		}
		return (uint)costs[level - 1];
	}

	/// <summary>
	/// Band of a stage id: 1 general (below 1000), 2 difficult (1001-1999), 3 purgatory (from
	/// 2001). instanceId_ becomes the floor within its band, e.g. 1005 gives 2 and floor 5.
	/// </summary>
	public int GetInstanceType(ref ushort instanceId_)
	{
		if (instanceId_ > 2000)
		{
			instanceId_ = (ushort)(instanceId_ - 2000);
			return 3;
		}
		if (instanceId_ > 1000)
		{
			instanceId_ = (ushort)(instanceId_ - 1000);
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Copies the value-rank entry of this role into rankInfo_. False when it is not in the list.
	/// </summary>
	public bool GetFriendRankInfoByCharId(ulong charId_, ref FriendRankInfo rankInfo_)
	{
		foreach (FriendRankInfo info in m_friendValueRankList)
		{
			if (info.charId == charId_)
			{
				rankInfo_ = info;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sorts a rank list by Value, highest first.
	/// </summary>
	public void SortByDesc(List<FriendRankInfo> list_)
	{
		list_.Sort(delegate(FriendRankInfo x, FriendRankInfo y)
		{
			return y.Value.CompareTo(x.Value);
		});
	}

	/// <summary>
	/// Called after m_myBase.newbieGuideBigStep/SmallStep are set: saves the pair in the role's
	/// newbieGuideStep column as big * 100 + small (0, a role's start value, is no guide), which
	/// SQLiteDBHelper.LoadCharInfo reads back.
	/// </summary>
	public void UpdateNewbieGuideStep()
	{
		SqliteConnection conn = new SqliteConnection("Data Source = " + LocalServer.s_savePath);
		conn.Open();
		SqliteCommand cmd = new SqliteCommand("update BSM_charinfo set newbieGuideStep = @step where charId = @charId", conn);
		cmd.Parameters.AddWithValue("@step", (int)m_myBase.newbieGuideBigStep * 100 + (int)m_myBase.newbieGuideSmallStep);
		cmd.Parameters.AddWithValue("@charId", (long)m_myBase.charid);
		cmd.ExecuteNonQuery();
		conn.Close();
	}
}
