using UnityEngine;
using Xunit;

/// <summary>
/// The Task scene as Main opens it: the task rows from the lists LocalServer sends, and the claim
/// a row's button sends through MainLogic.Send, answered by LocalServer from the save.
/// </summary>
[Collection("GameState")]
public class TaskTests
{
	const string Rows = "MainPanel/obj_taskList/";

	static bool Shown(string path)
	{
		return Engine.IsActive(TestGame.Find(path));
	}

	// A press on a row's claim button, as its UIButtonMessage sends OnClaimClick.
	static void Claim(string taskId)
	{
		GameObject btn = TestGame.Find(Rows + taskId + "/btn_claim");
		Assert.True(Engine.SendMessage(btn.GetComponent<UIButtonMessage>().target, "OnClaimClick", btn));
		TestGame.Frames(3);
	}

	[Fact(DisplayName = "Three won stages and a strengthened hero advance their tasks; the finished fight task's claim pays and stays claimed after a restart, an unfinished one is refused")]
	public void ClaimFinishedTask()
	{
		TestGame.Boot();
		TestGame.Wait(1);
		TestGame.NewRole(0, 100);
		TestGame.Reenter();
		GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = false;
		TestGame.WinStages(3);
		new LocalServer().LocalServer_STRENGTHEN_CARD(10001, 1);
		TestGame.Load("Main");
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), "OnTaskClick", null));
		TestGame.Wait(1);
		Assert.Equal("Task", Application.loadedLevelName);
		Assert.Equal("3/3", TestGame.Find(Rows + "1/lbl_progress").GetComponent<UILabel>().text);
		Assert.Equal("1/1", TestGame.Find(Rows + "2/lbl_progress").GetComponent<UILabel>().text);

		uint gold = GlobalRef.s_ri.m_myBase.gold;
		Claim("1");
		Assert.Equal(gold + 300, GlobalRef.s_ri.m_myBase.gold);
		Assert.True(Shown(Rows + "1/spr_claimed"));
		Assert.False(Shown(Rows + "1/btn_claim"));
		Claim("3");
		Assert.Equal(1, GlobalRef.s_cmdErrorCode);
		Assert.Equal(gold + 300, GlobalRef.s_ri.m_myBase.gold);
		Assert.True(Shown(Rows + "3/btn_claim"));

		TestGame.Reenter();
		Assert.Equal(gold + 300, GlobalRef.s_ri.m_myBase.gold);
		TestGame.Load("Task");
		Assert.True(Shown(Rows + "1/spr_claimed"));
	}
}
