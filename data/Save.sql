-- The local save: the six tables SQLiteDBHelper reads and writes, applied when the save file does not exist.
CREATE TABLE BSM_charinfo (
	charId INTEGER, name TEXT, gender INTEGER, stamina INTEGER, gold INTEGER, diamond INTEGER, totalStar INTEGER, heroId INTEGER,
	itemLastTime1 TEXT, itemLastTime2 TEXT, itemLastTime3 TEXT, itemLastTime4 TEXT, itemLastTime5 TEXT, itemLastTime6 TEXT,
	createTime TEXT, offlineTime TEXT, updateStaminaTime TEXT, lastLoginTime TEXT, loginCount INTEGER, totalLoginCount INTEGER,
	invitationCode TEXT, isStamina INTEGER,
	isItemFirstUse1 INTEGER, isItemFirstUse2 INTEGER, isItemFirstUse3 INTEGER, isItemFirstUse4 INTEGER, isItemFirstUse5 INTEGER, isItemFirstUse6 INTEGER,
	totalSendTime INTEGER, totalRecharge INTEGER, buyStaminaTime TEXT, newbieGuideStep INTEGER, dailyRewardTime TEXT,
	requestStaminaCount INTEGER, requestStaminaTime TEXT, endVipTime TEXT, vipType INTEGER, dailyGold INTEGER,
	holdStaminaCount INTEGER, freeItemCount INTEGER, buyStaminaCount INTEGER, maxStaminaLimit INTEGER, itemPriceDiscount INTEGER,
	dailyGoldTime TEXT, holdStaminaCountTime TEXT, freeItemCountTime TEXT, buyStaminaCountTime TEXT, maxStaminaLimitTime TEXT,
	itemPriceDiscountTime TEXT, getDailyRewardTime TEXT, endlessInstanceMaxScore INTEGER, isFirstBuy INTEGER, endlessRewardGoldCount INTEGER,
	arenaScore INTEGER, arenaWin INTEGER, arenaLose INTEGER, challengeNum INTEGER, maxInstanceId INTEGER, resetDataTime TEXT,
	isFirstUseItem INTEGER
);
CREATE TABLE BSM_heroinfo (
	charId INTEGER, heroId INTEGER, level INTEGER,
	skill0level INTEGER, skill1level INTEGER, skill2level INTEGER, skill3level INTEGER, skill4level INTEGER,
	skill5level INTEGER, skill6level INTEGER, skill7level INTEGER, skill8level INTEGER, skill9level INTEGER
);
CREATE TABLE BSM_instance0 (charId INTEGER, levelId INTEGER, succFlag INTEGER, isFirst3Star INTEGER, maxScore INTEGER);
CREATE TABLE BSM_quest (charId INTEGER, questId INTEGER, flag INTEGER, complete INTEGER, commitTime TEXT, startTime TEXT, schedule INTEGER);
CREATE TABLE BSM_submit_activity (activityId INTEGER);
CREATE TABLE BSM_achievement0 (charId INTEGER, achieveId INTEGER, isFinish INTEGER, schedule INTEGER, lastUpdateTime TEXT);
