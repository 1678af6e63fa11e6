/*
 * Stores one local player's save data in a SQLite file and moves it between table rows and the
 * in-memory fields reached through GlobalRef.s_ri. A lazily created singleton holds the connection
 * string that InitDB builds. Each data method opens its own connection, runs one or two commands
 * and closes it. Times are stored as local date-time text but held in memory as seconds since a
 * local-clock 1970 epoch, so From_Unixtime and Unix_Timestmap work as a pair. LoadCharInfo reads
 * the character once and derives its daily and VIP flags, and SaveCharInfo writes it back; heroes,
 * levels, quests and achievements are saved by a select followed by an update or an insert on
 * charId 1 rows.
 */
using UnityEngine;
using System.Data;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;

public class SQLiteDBHelper {
    /// <summary>
    /// A full connection string, not a bare path; it stays null until InitDB runs, and every method
    /// below passes it to a new SqliteConnection.
    /// </summary>
    private string m_dbPath;
	private SQLiteDBHelper()
	{
	}
	/// <summary>
	/// Created on the first Instance() call and reused after that; because it is public, it can
	/// also be read or replaced directly.
	/// </summary>
	public static SQLiteDBHelper s_instance = null;
	public static SQLiteDBHelper Instance()
	{
		if(s_instance == null)
			s_instance = new SQLiteDBHelper();
		return s_instance;
	}
	
	/// <summary>
	/// Must run before any database method. It only adds a prefix, so InitDB("save.db") stores
	/// "Data Source = save.db"; nothing is opened or checked here.
	/// </summary>
	public void InitDB(string dbPath)
	{
         m_dbPath = "Data Source = " + dbPath;
	}

    /// <summary>
    /// Turns a count of seconds since the epoch into the text stored in the tables. The epoch is
    /// taken on the local clock: DateTime(1970,1,1) has unspecified kind, ToLocalTime treats it as
    /// UTC and shifts it, so in a UTC+8 zone date 0 gives "1970-01-01 08:00:00" and 3600 gives
    /// "1970-01-01 09:00:00".
    /// </summary>
    public string From_Unixtime(uint date)
    {
        DateTime time = System.DateTime.MinValue;
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        time = startTime.AddSeconds(date);
        // A 24-hour, zero-padded format, which Unix_Timestmap parses back when a row is loaded.
        return time.ToString("yyyy-MM-dd HH:mm:ss");
    }


    /// <summary>
    /// Reverses From_Unixtime: it parses the text with Convert.ToDateTime under the current culture
    /// and counts whole seconds from the same local-clock epoch, dropping any fraction. Text that
    /// does not parse makes Convert throw. The long is cast to uint without a check, so a time
    /// earlier than the epoch wraps to a large value instead of failing.
    /// </summary>
    public uint Unix_Timestmap(string date)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long mSeconds = (long)(Convert.ToDateTime(date) - startTime).TotalSeconds;
        return (uint)mSeconds;
    }

	
	/// <summary>
	/// Copies the first row of BSM_charinfo into GlobalRef.s_ri and derives the per-day flags from
	/// it; it returns false and changes nothing when the table is empty. Each reader ordinal below
	/// is a position in the select list, so adding or reordering a selected column shifts every
	/// later GetXxx index.
	/// </summary>
	public bool LoadCharInfo()
	{
        SqliteConnection conn = new SqliteConnection(m_dbPath);
		conn.Open();
        string sql = "select charId, `name`, gender, stamina, gold, diamond,totalStar, heroId,itemLastTime1, itemLastTime2,itemLastTime3,itemLastTime4, itemLastTime5, itemLastTime6,createTime, offlineTime, updateStaminaTime, lastLoginTime, loginCount, totalLoginCount, invitationCode, isStamina,isItemFirstUse1, isItemFirstUse2, isItemFirstUse3, isItemFirstUse4, isItemFirstUse5, isItemFirstUse6,totalSendTime, totalRecharge, buyStaminaTime,newbieGuideStep, dailyRewardTime,requestStaminaCount, requestStaminaTime,endVipTime, vipType, dailyGold, holdStaminaCount,freeItemCount, buyStaminaCount, maxStaminaLimit, itemPriceDiscount,dailyGoldTime, holdStaminaCountTime,freeItemCountTime, buyStaminaCountTime,maxStaminaLimitTime, itemPriceDiscountTime,getDailyRewardTime, endlessInstanceMaxScore,isFirstBuy,endlessRewardGoldCount,arenaScore,arenaWin,arenaLose,challengeNum,maxInstanceId,resetDataTime  from BSM_charinfo";
		SqliteCommand cmd = new SqliteCommand(sql,conn);
		SqliteDataReader reader = cmd.ExecuteReader();
        // The current time in seconds on the same local-clock epoch as Unix_Timestmap, so the day
        // numbers compared below line up. Convert.ToUInt32 rounds to the nearest second instead of
        // truncating.
        TimeSpan ts = System.DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); ;
        uint uTime = Convert.ToUInt32(ts.TotalSeconds);
		// Only the first row is read; any further rows are ignored.
		if(reader.Read())
		{
            // playerssid, totleScore and heroSubId have no column and are reset to 0 on every
            // load.
            GlobalRef.s_ri.m_myBase.playerssid = 0;
			GlobalRef.s_ri.m_myBase.charid = (uint)reader.GetInt32(0);
		    GlobalRef.s_ri.m_myBase.charname = reader.GetString(1);
		    GlobalRef.s_ri.m_myBase.sex = reader.GetByte(2);
		    GlobalRef.s_ri.m_myBase.stamina = (ushort)reader.GetInt32(3);
		    GlobalRef.s_ri.m_myBase.gold = (uint)reader.GetInt32(4);
		    GlobalRef.s_ri.m_myBase.diamond = (uint)reader.GetInt32(5);
            GlobalRef.s_ri.m_myBase.totleScore = 0;

            GlobalRef.s_ri.m_myBase.totleStar = (uint)reader.GetInt32(6);
            GlobalRef.s_ri.m_myBase.heroSubId = 0;
			GlobalRef.s_ri.m_myBase.heroId = (ushort)reader.GetInt32(7);

            GlobalRef.s_ri.m_myBase.createTime = Unix_Timestmap(reader.GetString(14));
            GlobalRef.s_ri.m_myBase.offLineTime = Unix_Timestmap(reader.GetString(15));
            GlobalRef.s_ri.m_myBase.lastLoginTime = Unix_Timestmap(reader.GetString(17));
		    GlobalRef.s_ri.m_myBase.loginCount = (ushort)reader.GetInt32(18);
			GlobalRef.s_ri.m_myBase.totalLoginCount = (uint)reader.GetInt32(19);
			GlobalRef.s_ri.m_myBase.entertainCode = reader.GetString(20);
			// Integer division by 86400 turns seconds into a day number, so the reward is pending
			// (1) when the stored time falls on a different day. Example: stored 90000 and now
			// 170000 are both day 1, so hasDailyReward is 0; with now at 180000 (day 2) it would
			// be 1.
			GlobalRef.s_ri.m_myBase.dailyRewardTime = Unix_Timestmap(reader.GetString(32));
			if ((GlobalRef.s_ri.m_myBase.dailyRewardTime/86400) == (uTime/86400))
			{
				GlobalRef.s_ri.m_myBase.hasDailyReward = 0;
			}
			else
			{
				GlobalRef.s_ri.m_myBase.hasDailyReward = 1;
			}
			// Set to now after the check, so SaveCharInfo persists today's time and a reload on
			// the same day gives hasDailyReward 0.
			GlobalRef.s_ri.m_myBase.dailyRewardTime = uTime;

			// The guide's big * 100 + small step that RoleInfo.UpdateNewbieGuideStep saved; 0 is none.
			int guideStep = reader.GetInt32(31);
			GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = guideStep != 0;
			// For example, a stored 305 gives big step 3 and small step 5, while 0 gives 0 and 0
			// with the guide flag off.
			GlobalRef.s_ri.m_myBase.newbieGuideBigStep = (ENewbieGuideStep)(guideStep / 100);
			GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = (ENewbieGuideStep)(guideStep % 100);
			// Ordinals 8 to 13. All six must be filled before the VIP branch below, which compares
			// them with today.
			GlobalRef.s_ri.m_myBase.itemLastTime[0] = Unix_Timestmap(reader.GetString(8));
		    GlobalRef.s_ri.m_myBase.itemLastTime[1] = Unix_Timestmap(reader.GetString(9));
		    GlobalRef.s_ri.m_myBase.itemLastTime[2] = Unix_Timestmap(reader.GetString(10));
		    GlobalRef.s_ri.m_myBase.itemLastTime[3] = Unix_Timestmap(reader.GetString(11));
		    GlobalRef.s_ri.m_myBase.itemLastTime[4] = Unix_Timestmap(reader.GetString(12));
		    GlobalRef.s_ri.m_myBase.itemLastTime[5] = Unix_Timestmap(reader.GetString(13));


            // m_vipEndTime is compared as it already stands in memory, since this method does not
            // set it. While VIP is active, the VIP type comes from ordinal 36, and each item's
            // free-first-use flag is 1 if its last use was on another day and 0 if it was today,
            // by the same day-number rule. Otherwise the VIP type is 0 and the flags are taken
            // directly from the isItemFirstUse columns (ordinals 22 to 27).
            if (GlobalRef.s_ri.m_myBase.m_vipEndTime >= uTime)
            {
                GlobalRef.s_ri.m_myBase.m_typeVIP = reader.GetByte(36);
                // Example: a slot still at epoch 0, as CreateCharInfo writes it, falls on day 0,
                // which differs from today, so that slot gets 1.
                if (GlobalRef.s_ri.m_myBase.itemLastTime[0] / 86400 != uTime / 86400)
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[0] = 1;
                }
                else
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[0] = 0;
                }
		        
                if (GlobalRef.s_ri.m_myBase.itemLastTime[1] / 86400 != uTime / 86400)
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[1] = 1;
                }
                else
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[1] = 0;
                }

                if (GlobalRef.s_ri.m_myBase.itemLastTime[2] / 86400 != uTime / 86400)
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[2] = 1;
                }
                else
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[2] = 0;
                }

                if (GlobalRef.s_ri.m_myBase.itemLastTime[3] / 86400 != uTime / 86400)
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[3] = 1;
                }
                else
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[3] = 0;
                }

                if (GlobalRef.s_ri.m_myBase.itemLastTime[4] / 86400 != uTime / 86400)
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[4] = 1;
                }
                else
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[4] = 0;
                }

                if (GlobalRef.s_ri.m_myBase.itemLastTime[5] / 86400 != uTime / 86400)
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[5] = 1;
                }
                else
                {
                    GlobalRef.s_ri.m_myBase.toolFirstFree[5] = 0;
                }
                
            }
            else
            {
                GlobalRef.s_ri.m_myBase.m_typeVIP = 0;
                GlobalRef.s_ri.m_myBase.toolFirstFree[0] = reader.GetByte(22);
                GlobalRef.s_ri.m_myBase.toolFirstFree[1] = reader.GetByte(23);
                GlobalRef.s_ri.m_myBase.toolFirstFree[2] = reader.GetByte(24);
                GlobalRef.s_ri.m_myBase.toolFirstFree[3] = reader.GetByte(25);
                GlobalRef.s_ri.m_myBase.toolFirstFree[4] = reader.GetByte(26);
                GlobalRef.s_ri.m_myBase.toolFirstFree[5] = reader.GetByte(27);
            }
			
			
			// Ordinal 49; kept in memory so that SaveCharInfo writes it back.
			GlobalRef.s_ri.m_myBase.getDailyRewardTime = Unix_Timestmap(reader.GetString(49));
			if ((GlobalRef.s_ri.m_myBase.getDailyRewardTime/86400) == (uTime/86400))
			{
				GlobalRef.s_ri.m_myBase.isGetDailyReward = 0;
			}
			else
			{
				GlobalRef.s_ri.m_myBase.isGetDailyReward = 1;
			}
			GlobalRef.s_ri.m_myBase.isGetDailyReward = 0;
			// A copy of loginCount taken at load time; a later change to either field does not
			// update the other.
			GlobalRef.s_ri.m_myBase.dayCount = GlobalRef.s_ri.m_myBase.loginCount;
			GlobalRef.s_ri.m_myBase.endlessMaxScore = (uint)reader.GetInt32(50);
			// isFirstBuy is stored on s_ri itself, not on m_myBase.
			GlobalRef.s_ri.m_isFirstbuy = reader.GetByte(51);
			// The connection is closed on both the found-row path and the empty path.
			conn.Close();
			return true;

		}
        conn.Close();
		return false;
	}

	/// <summary>
	/// Writes the in-memory character back to the row whose charId equals m_myBase.charid; if no
	/// such row exists, the update changes nothing. Times go through From_Unixtime so that
	/// LoadCharInfo can parse them again. offlineTime is stamped with the current time, not a
	/// stored field. Columns not listed here keep the values CreateCharInfo gave them.
	/// </summary>
	public void SaveCharInfo()
	{
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        // Uses the same epoch base as LoadCharInfo, so the offlineTime written here reads back as
        // this second count.
        TimeSpan ts = System.DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); ;
        uint uTime = Convert.ToUInt32(ts.TotalSeconds);

        // Numbers are inserted through ToString; isFirstBuy and the times are written as quoted
        // text.
        String sql = "update BSM_charinfo set "
            + "stamina =" + GlobalRef.s_ri.m_myBase.stamina.ToString() + ", "
            + "gold =" + GlobalRef.s_ri.m_myBase.gold.ToString() + ", "
            + "diamond =" + GlobalRef.s_ri.m_myBase.diamond.ToString() + ", "
            + "totalStar =" + GlobalRef.s_ri.m_myBase.totleStar.ToString() + ", "
            + "heroId =" + GlobalRef.s_ri.m_myBase.heroId.ToString() + ", "
            + "isItemFirstUse1 =" + GlobalRef.s_ri.m_myBase.toolFirstFree[0].ToString() + ", "
            + "isItemFirstUse2 =" + GlobalRef.s_ri.m_myBase.toolFirstFree[1].ToString() + ", "
            + "isItemFirstUse3 =" + GlobalRef.s_ri.m_myBase.toolFirstFree[2].ToString() + ", "
            + "isItemFirstUse4 =" + GlobalRef.s_ri.m_myBase.toolFirstFree[3].ToString() + ", "
            + "isItemFirstUse5 =" + GlobalRef.s_ri.m_myBase.toolFirstFree[4].ToString() + ", "
            + "isItemFirstUse6 =" + GlobalRef.s_ri.m_myBase.toolFirstFree[5].ToString() + ", "
            + "itemLastTime1 = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.itemLastTime[0]) + "', "
            + "itemLastTime2 = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.itemLastTime[1]) + "', "
            + "itemLastTime3 = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.itemLastTime[2]) + "', "
            + "itemLastTime4 = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.itemLastTime[3]) + "', "
            + "itemLastTime5 = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.itemLastTime[4]) + "', "
            + "itemLastTime6 = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.itemLastTime[5]) + "', "
            + "offlineTime = '" + From_Unixtime(uTime) + "'," 
            + "lastLoginTime = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.lastLoginTime) + "'," 
            + "loginCount = " + GlobalRef.s_ri.m_myBase.loginCount.ToString() + ", "
            + "totalLoginCount = " + GlobalRef.s_ri.m_myBase.totalLoginCount.ToString() + ", "
            + "vipType = " + GlobalRef.s_ri.m_myBase.m_typeVIP.ToString() + ", "
            + "dailyRewardTime = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.dailyRewardTime) + "'," 
            + "endVipTime = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.m_vipEndTime) + "'," 
            + "getDailyRewardTime = '" + From_Unixtime(GlobalRef.s_ri.m_myBase.getDailyRewardTime) + "'," 
            + "isFirstBuy = '" + GlobalRef.s_ri.m_isFirstbuy.ToString() + "',"
            + "endlessInstanceMaxScore = " + GlobalRef.s_ri.m_myBase.endlessMaxScore.ToString()
            + " where charId = " + GlobalRef.s_ri.m_myBase.charid;
        SqliteCommand cmd = new SqliteCommand(conn);
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
        conn.Close();
	}

	/// <summary>
	/// Inserts the starting save row, always with charId 1, the same id the hero, instance, quest
	/// and achievement writes use. sex 1 picks hero 10001 and any other value picks 10002.
	/// LoadCharInfo returns false until this has run.
	/// </summary>
	public void CreateCharInfo(string charname, byte sex)
	{
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        ushort heroId = 0;
        if( sex == 1)
        {
            heroId = 10001;
        }
        else
        {
            heroId = 10002;
        }

        // The current time on the local-clock epoch. It fills the create, offline, stamina-update,
        // last-login and VIP-end times.
        TimeSpan ts = System.DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); ;
        uint uTime = Convert.ToUInt32(ts.TotalSeconds);

        // The values are positional and must stay aligned with the 59 columns. Starting values
        // include stamina 30, all six free-first-use flags 1, every item time at epoch 0,
        // totalLoginCount 1, guide step 0, arenaScore 1200 and challengeNum 10. dailyRewardTime
        // starts at epoch 0, so the first LoadCharInfo after creation reports the daily reward as
        // pending.
        String sql = "insert into BSM_charinfo("
                    +"charId,"//charid
                    + "name,"//charname
                    + "gender,"
                    + "stamina,"
                    + "gold,"
                    + "diamond,"
                    + "totalStar,"
                    + "heroId,"
                    + "isItemFirstUse1,"
                    + "isItemFirstUse2,"
                    + "isItemFirstUse3,"
                    + "isItemFirstUse4,"
                    + "isItemFirstUse5,"
                    + "isItemFirstUse6,"
                    + "itemLastTime1,"
                    + "itemLastTime2,"
                    + "itemLastTime3,"
                    + "itemLastTime4,"
                    + "itemLastTime5,"
                    + "itemLastTime6,"
                    + "createtime,"
                    + "offlineTime,"
                    + "updatestaminatime,"
                    + "lastLoginTime,"
                    + "loginCount,"
                    + "totalLoginCount,"
                    + "isStamina,"
                    + "totalSendTime,"
                    + "totalRecharge,"
                    + "buyStaminaTime,"
                    + "newbieGuideStep,"
                    + "dailyRewardTime,"
                    + "requestStaminaCount,"
                    + "requestStaminaTime,"
                    + "invitationCode,"
                    + "endVipTime,"
                    + "vipType,"
                    + "holdStaminaCount,"
                    + "holdStaminaCountTime,"
                    + "freeItemCount,"
                    + "freeItemCountTime,"
                    + "buyStaminaCount,"
                    + "buyStaminaCountTime,"
                    + "maxStaminaLimit,"
                    + "maxStaminaLimitTime,"
                    + "isFirstUseItem,"
                    + "itemPriceDiscount,"
                    + "itemPriceDiscountTime,"
                    + "dailyGold,"
                    + "dailyGoldTime,"
                    + "getDailyRewardTime,"
                    + "endlessInstanceMaxScore,"
                    + "isFirstBuy,"
                    + "arenaScore,"
                    + "arenaWin,"
                    + "arenaLose,"
                    + "challengeNum,"
                    + "maxInstanceId,"
                    + "resetDataTime)"
                     + "values("
                     + "1,"
                    + "@charname,"
                    + "'" + sex.ToString() + "',"
                    + "30,"
                    + "0,"
                    + "0,"
                    + "0,"
                    + "'" + heroId.ToString() + "',"
                    + "1,"
                    + "1,"
                    + "1,"
                    + "1,"
                    + "1,"
                    + "1,"
                    + "'" + From_Unixtime(0) + "',"
                    + "'" + From_Unixtime(0) + "',"
                    + "'" + From_Unixtime(0) + "',"
                    + "'" + From_Unixtime(0) + "',"
                    + "'" + From_Unixtime(0) + "',"
                    + "'" + From_Unixtime(0) + "',"
                    + "'" + From_Unixtime(uTime) + "',"
                    + "'" + From_Unixtime(uTime) + "',"
                    + "'" + From_Unixtime(uTime) + "',"
                    + "'" + From_Unixtime(uTime) + "',"
                    +"0,"
                    + "1,"
                    + "1,"
                    + "0,"
                    + "0,"
                    + "'" + From_Unixtime(0) + "',"
                    + "0,"
                    + "'" + From_Unixtime(0) + "',"
                    + "0,"
                    + "'" + From_Unixtime(0) + "',"
                    + "'',"
                    + "'" + From_Unixtime(uTime) + "',"
                    + "0,"
                    + "0,"
                    + "'" + From_Unixtime(0) + "',"
                    +"0,"
                    + "'" + From_Unixtime(0) + "',"
                    + "0,"
                    + "'" + From_Unixtime(0) + "',"
                    + "0,"
                    + "'" + From_Unixtime(0) + "',"
                    + "0,"
                    + "0,"
                    + "'" + From_Unixtime(0) + "',"
                    + "0,"
                    + "'" + From_Unixtime(0) + "',"
                    + "'" + From_Unixtime(0) + "',"
                    + "0,"
                    + "0,"
                    + "1200,"
                    + "0,"
                    + "0,"
                    + "10,"
                    + "0,"
                    + "'" + From_Unixtime(0) + "'"
                    + ")";

        SqliteCommand cmd = new SqliteCommand(conn);
        cmd.CommandText = sql;
        // Only the name is bound as a parameter; the ?? "" stores an empty name in place of null.
        cmd.Parameters.AddWithValue("@charname", charname ?? "");
        cmd.ExecuteNonQuery();
        conn.Close();
	}

    /// <summary>
    /// Returns one HeroInfo for each BSM_heroinfo row, whatever its charId, or an empty list if
    /// there are none. Ordinals 3 to 12 fill generalSkillsLv[0] through [9]; each value is read as
    /// 16 bits and cast to ushort.
    /// </summary>
    public List<HeroInfo> GetHeroInfo()
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        List<HeroInfo> resultList = new List<HeroInfo>();
        string sql = "select charId,heroId,level,skill0level,skill1level,skill2level,skill3level,skill4level,skill5level,skill6level,skill7level,skill8level,skill9level from BSM_heroinfo";
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        while (reader.Read( ))
        {
            HeroInfo hi = new HeroInfo(10);
            hi.heroId = (ushort)reader.GetInt16(1);
            hi.level = (ushort)reader.GetInt16(2);
            hi.generalSkillsLv[0] = (ushort)reader.GetInt16(3);
            hi.generalSkillsLv[1] = (ushort)reader.GetInt16(4);
            hi.generalSkillsLv[2] = (ushort)reader.GetInt16(5);
            hi.generalSkillsLv[3] = (ushort)reader.GetInt16(6);
            hi.generalSkillsLv[4] = (ushort)reader.GetInt16(7);
            hi.generalSkillsLv[5] = (ushort)reader.GetInt16(8);
            hi.generalSkillsLv[6] = (ushort)reader.GetInt16(9);
            hi.generalSkillsLv[7] = (ushort)reader.GetInt16(10);
            hi.generalSkillsLv[8] = (ushort)reader.GetInt16(11);
            hi.generalSkillsLv[9] = (ushort)reader.GetInt16(12);
            resultList.Add(hi);
        }
        conn.Close();
        return resultList;
    }

    /// <summary>
    /// Works as an upsert keyed by charId 1 and heroId. A select first checks whether the hero row
    /// exists, then either an update or an insert is built and run on the same connection. All
    /// values are written as quoted text, so level 5 becomes '5'.
    /// </summary>
    public void UpdateHeroInfo(ushort heroId,ushort level,
                                ushort skill0level, ushort skill1level, ushort skill2level,
                                ushort skill3level, ushort skill4level, ushort skill5level,
                                ushort skill6level, ushort skill7level, ushort skill8level,
                                ushort skill9level)
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        string sql = "select charId from BSM_heroinfo where charId = 1 and heroId ='" + heroId.ToString() + "'";
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        if (reader.Read())
        {
            sql = "update BSM_heroinfo set " +
                " level = '" + level.ToString() + "', " +
                " skill0level = '" + skill0level.ToString() + "', " +
                " skill1level = '" + skill1level.ToString() + "', " +
                " skill2level = '" + skill2level.ToString() + "', " +
                " skill3level = '" + skill3level.ToString() + "', " +
                " skill4level = '" + skill4level.ToString() + "', " +
                " skill5level = '" + skill5level.ToString() + "', " +
                " skill6level = '" + skill6level.ToString() + "', " +
                " skill7level = '" + skill7level.ToString() + "', " +
                " skill8level = '" + skill8level.ToString() + "', " +
                " skill9level = '" + skill9level.ToString() + "' " +
                " where charId = 1 and heroId ='" + heroId.ToString() + "'";
        }
        else
        {
            sql = "insert into BSM_heroinfo(charId,heroId,level,skill0level,skill1level,skill2level,skill3level,skill4level,skill5level,skill6level,skill7level,skill8level,skill9level) " +
            "values(1,'" + heroId.ToString() + "'," +
                "'" + level.ToString() + "', " +
                "'" + skill0level.ToString() + "', " +
                "'" + skill1level.ToString() + "', " +
                "'" + skill2level.ToString() + "', " +
                "'" + skill3level.ToString() + "', " +
                "'" + skill4level.ToString() + "', " +
                "'" + skill5level.ToString() + "', " +
                "'" + skill6level.ToString() + "', " +
                "'" + skill7level.ToString() + "', " +
                "'" + skill8level.ToString() + "', " +
                "'" + skill9level.ToString() + "') ";
        }

        cmd = new SqliteCommand(conn);
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
        conn.Close();
    }
    /// <summary>
    /// Reads every BSM_instance0 row into an InstanceInfo; maxScore is stored as totalScore, the
    /// name under which UpdateInstanceInfo takes it back.
    /// </summary>
    public List<InstanceInfo> GetInstanceInfo()
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        List<InstanceInfo> resultList = new List<InstanceInfo>();
        string sql = "select charId,levelId,succFlag,isFirst3Star,maxScore from BSM_instance0";
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            InstanceInfo ii;
            ii = new InstanceInfo();
            ii.levelId = (ushort)reader.GetInt16(1);
            ii.isSuccFlag = reader.GetByte(2);
            ii.isFirst3Star = reader.GetByte(3);
            ii.totalScore = (uint)reader.GetInt32(4);
            resultList.Add(ii);
        }
        conn.Close();
        return resultList;
    }

    /// <summary>
    /// Follows the same select-then-update-or-insert pattern as UpdateHeroInfo. The existence check
    /// matches on levelId alone, while the update targets the charId 1 row for that level and the
    /// insert creates a charId 1 row.
    /// </summary>
    public void UpdateInstanceInfo(ushort levelId, byte isSuccFlag, byte isFirst3Star, uint totalScore)
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        string sql = "select charId from BSM_instance0 where levelId ='" + levelId.ToString() + "'";
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        if (reader.Read())
        {
            sql = "update BSM_instance0 set " +
                " succFlag = '" + isSuccFlag.ToString() + "', " +
                " isFirst3Star = '" + isFirst3Star.ToString() + "', " +
                " maxScore = '" + totalScore.ToString() + "' " +
                " where charId = 1 and levelId ='" + levelId.ToString() + "'";
        }
        else
        {
            sql = "insert into BSM_instance0(charId,levelId,succFlag,isFirst3Star,maxScore) " +
            "values(1,'" + levelId.ToString() + "'," +
                "'" + isSuccFlag.ToString() + "', " +
                "'" + isFirst3Star.ToString() + "', " +
                "'" + totalScore.ToString() + "') ";
        }

        cmd = new SqliteCommand(conn);
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
        conn.Close();
    }

    /// <summary>
    /// Maps each BSM_quest row to a TaskInfo: startTime becomes receiveTime, schedule becomes
    /// doneNum, and isGetReward is copied from flag. Both time columns go through Unix_Timestmap,
    /// so text that cannot be parsed throws.
    /// </summary>
    public List<TaskInfo> GetQuestInfo()
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        List<TaskInfo> resultList = new List<TaskInfo>();
        string sql = "select charId, questId, flag, complete, commitTime, startTime, schedule from BSM_quest";
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            TaskInfo ti;
            ti = new TaskInfo();
            ti.taskId = (uint)reader.GetInt32(1);
            ti.flag = reader.GetByte(2);
            ti.complete = reader.GetByte(3);
            ti.commitTime = Unix_Timestmap(reader.GetString(4));
            ti.receiveTime = Unix_Timestmap(reader.GetString(5));
            ti.doneNum = (uint)reader.GetInt32(6);
            ti.isGetReward = ti.flag;
            resultList.Add(ti);
        }
        conn.Close();
        return resultList;
    }

    /// <summary>
    /// Works as an upsert keyed by questId. receiveTime goes to startTime and doneNum to schedule,
    /// so GetQuestInfo maps them back the same way. The statement is logged before it runs.
    /// </summary>
    public void UpdateQuestInfo(TaskInfo taskinfo)
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        string sql = "select questId from BSM_quest where questId ='" + taskinfo.taskId.ToString() + "'";
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        if (reader.Read())
        {
            sql = "update BSM_quest set " +
                " flag = '" + taskinfo.flag.ToString() + "', " +
                " complete = '" + taskinfo.complete.ToString() + "', " +
                " commitTime = '" + From_Unixtime(taskinfo.commitTime) + "', " +
                " startTime = '" + From_Unixtime(taskinfo.receiveTime) + "', " + 
                " schedule = '" + taskinfo.doneNum.ToString() + "' " +
                " where charId = 1 and questId ='" + taskinfo.taskId.ToString() + "'";
        }
        else
        {
            sql = "insert into BSM_quest(charId,questId, flag, complete, commitTime, startTime, schedule) " +
            "values(1,'" + taskinfo.taskId.ToString() + "'," +
                "'" + taskinfo.flag.ToString() + "', " +
                "'" + taskinfo.complete.ToString() + "', " +
                "'" + From_Unixtime(taskinfo.commitTime) + "'," +
                "'" + From_Unixtime(taskinfo.receiveTime) + "', " +
                "'" + taskinfo.doneNum.ToString() + "') ";
        }

        Debug.Log("sql:" + sql);

        cmd = new SqliteCommand(conn);
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
        conn.Close();
    }

    /// <summary>
    /// Returns every recorded activity id, duplicates included, or an empty list.
    /// </summary>
    public List<int> GetActivityInfo()
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        List<int> resultList = new List<int>();
        string sql = "select activityId from BSM_submit_activity";
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            int ai = reader.GetInt32(0);
            resultList.Add(ai);
        }
        conn.Close();
        return resultList;
    }

    /// <summary>
    /// Always inserts, with no existence check, so recording the same id twice adds a second row
    /// unless the table forbids it. The id is bound as a parameter.
    /// </summary>
    public void UpdateActivityInfo(int activityid)
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();
        SqliteCommand cmd = new SqliteCommand("insert into BSM_submit_activity(activityId) values(@id)", conn);
        cmd.Parameters.AddWithValue("@id", activityid);
        cmd.ExecuteNonQuery();
        conn.Close();
    }

    /// <summary>
    /// Only achieveId and schedule are mapped; schedule becomes achieveidCount.
    /// </summary>
    public List<AchieveInfo> GetAchieveInfo()
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();

        List<AchieveInfo> resultList = new List<AchieveInfo>();
        string sql = "select charId,achieveId,isFinish,schedule,lastUpdateTime from BSM_achievement0";
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            AchieveInfo ai;
            ai = new AchieveInfo();
            ai.achieveid = (ushort)reader.GetInt32(1);
            ai.achieveidCount = (uint)reader.GetInt32(3);
            resultList.Add(ai);
        }
        conn.Close();
        return resultList;
    }

    /// <summary>
    /// An existing row gets the given isFinish, achieveidCount as its schedule, and the current
    /// time. A new row is inserted with isFinish 1 and schedule 0, whatever was passed;
    /// lastUpdateTime is set to now in both cases.
    /// </summary>
    public void UpdateAchieveInfo(AchieveInfo achieve, byte isFinish)
    {
        SqliteConnection conn = new SqliteConnection(m_dbPath);
        conn.Open();
        string sql = "select achieveId from BSM_achievement0 where achieveId ='" + achieve.achieveid.ToString() + "'";
        TimeSpan ts = System.DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); ;
        uint uTime = Convert.ToUInt32(ts.TotalSeconds);
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        SqliteDataReader reader = cmd.ExecuteReader();
        if (reader.Read())
        {
            sql = "update BSM_achievement0 set " +
                 " isFinish = '" + isFinish.ToString() + "', " +
                 " schedule = '" + achieve.achieveidCount.ToString() + "', " +
                 " lastUpdateTime = '" + From_Unixtime(uTime) + "' " +
                 " where charId = 1 and achieveId ='" + achieve.achieveid.ToString() + "'";
        }
        else
        {
            sql = "insert into BSM_achievement0(charId,achieveId,isFinish,schedule,lastUpdateTime) " +
                "values(1,'" + achieve.achieveid.ToString() + "'," +
                    "'1', " +
                    "'0', " +
                    "'" + From_Unixtime(uTime) + "')";
        }

        Debug.Log("sql:" + sql);
        cmd = new SqliteCommand(conn);
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
        conn.Close();
    }
}
