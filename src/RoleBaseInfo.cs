using System;

/// <summary>
/// The player's own role record, GlobalRef.s_ri.m_myBase: identity, currencies, current hero,
/// login and reward times, item timers and the newbie guide step. SQLiteDBHelper.LoadCharInfo
/// fills it from the BSM_charinfo row. Times are seconds since the local-time 1970 epoch.
/// </summary>
public class RoleBaseInfo
{
	public uint playerssid;
	public ulong charid;
	public string charname = string.Empty;
	/// <summary>
	/// 1 starts with hero 10001, any other value with 10002.
	/// </summary>
	public byte sex;

	public ushort stamina;
	public uint gold;
	public uint diamond;
	public uint totleStar;
	public uint totleScore;

	public ushort heroId;
	public uint heroSubId;

	public uint createTime;
	public uint offLineTime;
	public uint lastLoginTime;
	public uint dailyRewardTime;
	public uint getDailyRewardTime;
	public uint m_vipEndTime;

	public ushort loginCount;
	public ushort dayCount;
	public uint totalLoginCount;
	/// <summary>
	/// 1 when today's login reward has not been given yet.
	/// </summary>
	public byte hasDailyReward;
	public byte isGetDailyReward;
	public byte m_typeVIP;
	public uint endlessMaxScore;
	public byte demandNum;
	public string entertainCode = string.Empty;

	/// <summary>
	/// Last use time of each of the six battle items, and whether each is free for its next use.
	/// </summary>
	public uint[] itemLastTime = new uint[6];
	public byte[] toolFirstFree = new byte[6];

	/// <summary>
	/// On until Login.BNewbieGuide or the guide's end turns it off; a new role keeps it (LocalServer_ReqCreateRole).
	/// </summary>
	public bool bOpenNewbieGuide = true;
	public ENewbieGuideStep newbieGuideBigStep;
	public ENewbieGuideStep newbieGuideSmallStep;
}
