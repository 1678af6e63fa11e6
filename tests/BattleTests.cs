using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The battle through ChessPlate as the Fight scene joins it: LocalServer answers the stage
/// request, ParseInstance loads "Fight", and the engine stand-in's frame loop runs the board. Each
/// test lays out the cells it needs on a board without lines (pattern P) and drags as NGUI would.
/// </summary>
[Collection("GameState")]
public class BattleTests
{
	const float Frame = 0.02f;

	static BattleTests()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SAVE_DIR")))
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N")));
		}
		TestGame.Boot();
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame)
		{
			Engine.Tick(Frame);
		}
	}

	// Four colours in a pattern with no line of three and no cascade: rows cycle Y G B R, columns
	// alternate two colours.
	static EChessType P(int x, int y)
	{
		return (EChessType)(1 + (x + 2 * y) % 4);
	}

	// A test stage: basic colours only (so refills never bring coins, skulls or wildcards), no frost,
	// and an enemy that rolls toward the one-star score.
	static ushort Stage(ushort id, uint star)
	{
		InstanceConfigManager.Instance().m_instances[id] = new InstanceConf { id = id, star = star, star1 = star, star2 = star,
			monsters = new EnemyMonsterConf[0], unlockId = new ushort[0], chessRandom = new ushort[] { 25, 25, 25, 25, 0, 0, 0, 0, 0 } };
		return id;
	}

	// A new role on an empty save joins stage instanceId as Reward's start button does, and the
	// frames run until the board has dropped in and the clock runs. The board is then laid out as P
	// plus the given cells.
	static ChessPlate StartFight(ushort instanceId, Dictionary<int, EChessType> cells)
	{
		TestGame.Boot();
		// Scene loads still pending from an earlier test (LoadSceneLevel waits 0.5 s) land first.
		Run(1f);
		File.Delete(Path.Combine(Application.persistentDataPath, "Save.db"));
		LocalServer.s_savePath = null;
		GlobalRef.s_ri = new RoleInfo();
		new LocalServer().LocalServer_ReqCreateRole(1, "Tester", "");
		ParseLogon.s_bEnterMain = false;
		GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = false;
		GlobalRef.s_ri.m_myBase.stamina = 100;
		GlobalRef.s_ri.m_currClickInstanceId = instanceId;
		new LocalServer().LocalServer_ReqChallengeInstance(instanceId, new List<ushort>());
		Run(0.6f);
		Assert.Equal("Fight", Application.loadedLevelName);
		ChessPlate plate = (ChessPlate)Object.FindObjectOfType(typeof(ChessPlate));
		// The time bar is set full again after the 0.6 s start.
		plate.m_objProgressWaiting.GetComponent<UISlider>().value = 1f;
		Run(4f);
		// A spare move far from the test's cells (coins at (6,4) (6,5), and (5,6) to swap in), so the
		// board is never dead and never reshuffled; refills bring no coins.
		cells = cells ?? new Dictionary<int, EChessType>();
		cells[64] = cells[65] = cells[56] = EChessType.CHESS_COIN;
		Lay(plate, cells);
		return plate;
	}

	static void Lay(ChessPlate plate, Dictionary<int, EChessType> cells)
	{
		for (int x = 0; x < 7; x++)
		{
			for (int y = 0; y < 7; y++)
			{
				EChessType t;
				plate.MChessesData[x, y].ChessType = cells.TryGetValue(x * 10 + y, out t) ? t : P(x, y);
				plate.MChessesData[x, y].SpecialChess = ESpecialChess.NONE;
			}
		}
	}

	static GameObject Piece(ChessPlate plate, int x, int y)
	{
		string name = ((x << 8) + y).ToString();
		foreach (Transform t in plate.m_chessPlate.transform)
		{
			if (t.name == name) return t.gameObject;
		}
		return null;
	}

	// Press, drag by (dx, dy) and release, as NGUI's UIEventListener calls them.
	static void Drag(ChessPlate plate, int x, int y, float dx, float dy)
	{
		GameObject piece = Piece(plate, x, y);
		UIEventListener l = UIEventListener.Get(piece);
		l.onPress(piece, true);
		Engine.Tick(Frame);
		l.onDrag(piece, new Vector2(dx, dy));
		l.onPress(piece, false);
	}

	static bool BoardFull(ChessPlate plate)
	{
		for (int x = 0; x < 7; x++)
		{
			for (int y = 0; y < 7; y++)
			{
				if (!plate.MChessesData[x, y].Valid || Piece(plate, x, y) == null) return false;
			}
		}
		return true;
	}

	static Dictionary<int, EChessType> Cells(params object[] xyType)
	{
		Dictionary<int, EChessType> d = new Dictionary<int, EChessType>();
		for (int i = 0; i < xyType.Length; i += 2) d[(int)xyType[i]] = (EChessType)xyType[i + 1];
		return d;
	}

	static uint BasicCleared()
	{
		RoleInfo ri = GlobalRef.s_ri;
		return ri.m_totalYellowNum + ri.m_totalGreenNum + ri.m_totalBlueNum + ri.m_totalRedNum;
	}

	static string Label(GameObject root, string path)
	{
		return root.transform.FindChild(path).GetComponent<UILabel>().text;
	}

	// Coins at (0,0) (1,0) and (2,1): dragging (2,1) down makes a line on row 0.
	static Dictionary<int, EChessType> CoinRow()
	{
		return Cells(0, EChessType.CHESS_COIN, 10, EChessType.CHESS_COIN, 21, EChessType.CHESS_COIN);
	}

	[Fact(DisplayName = "A drag that makes a line clears it, drops new pieces and scores")]
	public void DragMakingLineClearsDropsAndScores()
	{
		ChessPlate plate = StartFight(Stage(900, 0), CoinRow());
		Drag(plate, 2, 1, 0, -20);
		Run(1.5f);
		Assert.Equal(3u, GlobalRef.s_ri.m_totalCoinNum);
		Assert.True(BoardFull(plate));
		Assert.NotEqual(EChessType.CHESS_COIN, plate.MChessesData[0, 0].ChessType);
		Assert.NotEqual("0", Label(plate.m_mainPanel, "lbl_selfScore"));
	}

	[Fact(DisplayName = "A drag that makes no line swaps the two pieces back")]
	public void DragWithoutLineSwapsBack()
	{
		ChessPlate plate = StartFight(Stage(900, 0), null);
		Drag(plate, 3, 3, 20, 0);
		Run(1f);
		Assert.Equal(P(3, 3), plate.MChessesData[3, 3].ChessType);
		Assert.Equal(P(4, 3), plate.MChessesData[4, 3].ChessType);
		Assert.Equal(0u, BasicCleared() + GlobalRef.s_ri.m_totalCoinNum);
	}

	[Fact(DisplayName = "Pieces falling into a new line clear again as a combo")]
	public void FallingLineIsCombo()
	{
		// Coins down column 0 with (1,2) to drag left; blue at (0,3) falls onto (1,0) (2,0) blue.
		ChessPlate plate = StartFight(Stage(900, 0), Cells(0, EChessType.CHESS_COIN, 1, EChessType.CHESS_COIN, 12, EChessType.CHESS_COIN,
			3, EChessType.CHESS_BLUE, 10, EChessType.CHESS_BLUE, 20, EChessType.CHESS_BLUE));
		Drag(plate, 1, 2, -20, 0);
		Run(2f);
		Assert.Equal(3u, GlobalRef.s_ri.m_totalCoinNum);
		Assert.True(GlobalRef.s_ri.m_totalBlueNum >= 3);
		Assert.True(int.Parse(Label(plate.m_mainPanel, "obj_comboBg/lbl_combo")) >= 1);
		Assert.True(BoardFull(plate));
	}

	[Fact(DisplayName = "Four of a colour in a line make a line bomb, and a line through a line bomb clears its row")]
	public void FourInLineMakesLineBombThatClearsRow()
	{
		// Greens at (0,0) (1,0) (3,0) and (2,1): dragging (2,1) down makes a line of four.
		ChessPlate plate = StartFight(Stage(900, 0), Cells(0, EChessType.CHESS_GREEN, 10, EChessType.CHESS_GREEN, 30, EChessType.CHESS_GREEN, 21, EChessType.CHESS_GREEN));
		Drag(plate, 2, 1, 0, -20);
		Run(0.3f);
		int bombs = 0;
		foreach (ChessData d in plate.MChessesData)
		{
			if (d.SpecialChess == ESpecialChess.DESTROYROWBOMB || d.SpecialChess == ESpecialChess.DESTROYCOLBOMB) bombs++;
		}
		Assert.Equal(1, bombs);
		Run(2f);

		// The coin line again, with a row bomb on (0,0): all seven pieces of row 0 go.
		plate = StartFight(Stage(900, 0), CoinRow());
		plate.MChessesData[0, 0].SpecialChess = ESpecialChess.DESTROYCOLBOMB;
		Drag(plate, 2, 1, 0, -20);
		Run(1.5f);
		Assert.Equal(3u, GlobalRef.s_ri.m_totalCoinNum);
		Assert.True(BasicCleared() >= 4);
		Assert.True(BoardFull(plate));
	}

	[Fact(DisplayName = "A hero skill fires on about its percentage of matches and puts a bomb on the line")]
	public void HeroSkillPutsBombOnLine()
	{
		// Coins down column 0; the coin at (0,4) falls to (0,1), the middle of the cleared line.
		Dictionary<int, EChessType> cells = Cells(0, EChessType.CHESS_COIN, 1, EChessType.CHESS_COIN, 12, EChessType.CHESS_COIN, 4, EChessType.CHESS_COIN);
		ChessPlate plate = StartFight(Stage(900, 0), cells);
		// A chance of 50 in percent, as SkillConf.xml gives it (15, 20).
		SkillConfigManager.Instance().m_localSkillConf[60011] = new SkillConf { id = 60011, skillType = 11, skillProbability = 50, chessType = 1 << (int)EChessType.CHESS_COIN };
		HeroInfo hero = new HeroInfo(1) { heroId = GlobalRef.s_ri.m_myBase.heroId };
		hero.generalSkills[0] = 60011;
		hero.generalSkillsLv[0] = 1;
		GlobalRef.s_ri.m_heroInfoList.Clear();
		GlobalRef.s_ri.m_heroInfoList.Add(hero);
		int fired = 0;
		for (int i = 0; i < 20; i++)
		{
			Lay(plate, cells);
			Drag(plate, 1, 2, -20, 0);
			Run(1.5f);
			if (plate.MChessesData[0, 1].SpecialChess == ESpecialChess.BOMB)
			{
				Assert.Equal(EChessType.CHESS_COIN, plate.MChessesData[0, 1].ChessType);
				fired++;
			}
		}
		SkillConfigManager.Instance().m_localSkillConf.Remove(60011);
		Assert.InRange(fired, 3, 17);
	}

	[Fact(DisplayName = "A board whose cleared cells are still dropping in is not dead")]
	public void RefillingBoardIsNotDead()
	{
		// The only move clears row 1 of columns 0-2, which stay locked while they drop in; the
		// coins at (0,6) (1,6) (3,5) (4,6) give a move there once they have landed.
		ChessPlate plate = StartFight(Stage(900, 0), null);
		Lay(plate, Cells(1, EChessType.CHESS_COIN, 11, EChessType.CHESS_COIN, 20, EChessType.CHESS_COIN,
			6, EChessType.CHESS_COIN, 16, EChessType.CHESS_COIN, 35, EChessType.CHESS_COIN, 46, EChessType.CHESS_COIN));
		Drag(plate, 2, 0, 0, 20);
		Run(1.5f);
		Assert.Equal(3u, GlobalRef.s_ri.m_totalCoinNum);
		Assert.False(plate.m_mainPanel.transform.FindChild("obj_lockChessPlate").gameObject.activeSelf);
		Assert.True(BoardFull(plate));
	}

	[Fact(DisplayName = "Time up ahead of the enemy wins: the result is sent and Reward opens")]
	public void TimeUpAheadWins()
	{
		ChessPlate plate = StartFight(Stage(900, 0), CoinRow());
		Drag(plate, 2, 1, 0, -20);
		Run(70f);
		Assert.Equal("Reward", Application.loadedLevelName);
		Assert.Equal(0, GlobalRef.s_ri.m_fightWinOrFailed);
		Assert.True(GlobalRef.s_ri.m_currScore > 0);
		Assert.Equal(0u, GlobalRef.s_ri.m_masterScore);
	}

	[Fact(DisplayName = "Time up behind the enemy offers extra time, then loses into Reward")]
	public void TimeUpBehindLoses()
	{
		ChessPlate plate = StartFight(Stage(901, 60000), null);
		Run(64f);
		Assert.True(plate.m_mainPanel.transform.FindChild("Buyprop").gameObject.activeSelf);
		Run(8f);
		Assert.Equal("Reward", Application.loadedLevelName);
		Assert.NotEqual(0, GlobalRef.s_ri.m_fightWinOrFailed);
		Assert.True(GlobalRef.s_ri.m_masterScore > GlobalRef.s_ri.m_currScore);
	}

	[Fact(DisplayName = "Extra time bought for 10 diamonds restarts the clock at 11 seconds")]
	public void ExtraTimeRestartsClock()
	{
		ChessPlate plate = StartFight(Stage(901, 60000), null);
		GlobalRef.s_ri.m_myBase.diamond = 25;
		Run(64f);
		Engine.SendMessage(plate.gameObject, "OnUseClick", null);
		Run(3f);
		Assert.Equal(15u, GlobalRef.s_ri.m_myBase.diamond);
		Assert.Equal("Fight", Application.loadedLevelName);
		Assert.False(plate.m_mainPanel.transform.FindChild("Buyprop").gameObject.activeSelf);
		int left = int.Parse(Label(plate.m_objProgressWaiting, "Thumb/lbl_showTime"));
		Assert.InRange(left, 7, 9);
		Run(15f);
		Assert.Equal("Reward", Application.loadedLevelName);
	}

	[Fact(DisplayName = "A wildcard stands in for a colour in a line")]
	public void WildcardCompletesLine()
	{
		ChessPlate plate = StartFight(Stage(900, 0), Cells(0, EChessType.CHESS_PURPLE, 10, EChessType.CHESS_COMMON, 21, EChessType.CHESS_PURPLE));
		Drag(plate, 2, 1, 0, -20);
		Run(1.5f);
		Assert.Equal(2u, GlobalRef.s_ri.m_totalPurpleNum);
		Assert.True(GlobalRef.s_ri.m_totalCommonNum >= 1);
	}

	[Fact(DisplayName = "Gray and red skulls match each other, and the red skull blasts its neighbours")]
	public void SkullsMatchAndRedSkullBlasts()
	{
		// Gray skulls at (0,0) (1,0); the red skull dragged down from (2,1) lands on (2,0), whose
		// neighbours (3,0) (1,1) (2,1) (3,1) go with the line.
		ChessPlate plate = StartFight(Stage(900, 0), Cells(0, EChessType.CHESS_GRAYSKULL, 10, EChessType.CHESS_GRAYSKULL, 21, EChessType.CHESS_REDSKULL));
		Drag(plate, 2, 1, 0, -20);
		Run(1.5f);
		Assert.Equal(2u, GlobalRef.s_ri.m_totalGraySkullNum);
		Assert.Equal(1u, GlobalRef.s_ri.m_totalRedSkullNum);
		Assert.True(BasicCleared() >= 4);
	}

	[Fact(DisplayName = "A frozen piece cannot be dragged, and a line through it only breaks the ice")]
	public void FrozenPieceRefusesDragAndKeepsPiece()
	{
		ChessPlate plate = StartFight(Stage(900, 0), CoinRow());
		plate.MChessesData[3, 3].Frozen = 2;
		Drag(plate, 3, 3, 20, 0);
		Run(0.5f);
		Assert.Equal(P(3, 3), plate.MChessesData[3, 3].ChessType);
		Assert.Equal(P(4, 3), plate.MChessesData[4, 3].ChessType);

		plate.MChessesData[1, 0].Frozen = 2;
		Drag(plate, 2, 1, 0, -20);
		Run(1.5f);
		Assert.Equal(3u, GlobalRef.s_ri.m_totalCoinNum);
		Assert.Equal(EChessType.CHESS_COIN, plate.MChessesData[1, 0].ChessType);
		Assert.Equal(0, plate.MChessesData[1, 0].Frozen);
		Assert.NotEqual(EChessType.CHESS_COIN, plate.MChessesData[0, 0].ChessType);
	}
}
