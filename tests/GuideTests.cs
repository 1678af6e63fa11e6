using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The tutorial (NewbieGuide on the MainLogic object) as the scenes start it: a new role's guide,
/// its overlays' buttons (their UIButtonMessage sends ButtonClick to MainLogic), the stage request it
/// sends through MainLogic.Send, and its step in the save's newbieGuideStep column.
/// </summary>
[Collection("GameState")]
public class GuideTests
{
	const string Step1 = "MainPanel/BigStep1(Clone)/";

	// A role made on an empty save as Login's create button makes it.
	static void NewRole()
	{
		TestGame.Boot();
		// Scene loads still pending from an earlier test land first.
		TestGame.Wait(1);
		File.Delete(Path.Combine(Application.persistentDataPath, "Save.db"));
		LocalServer.s_savePath = null;
		new LocalServer().LocalServer_ReqCreateRole(1, "Guide", "");
		ParseLogon.s_bEnterMain = false;
	}

	static bool Shown(string path)
	{
		return Engine.IsActive(TestGame.Find(path));
	}

	// A press on an overlay button, as NGUI's UIButtonMessage with the prefab's "ButtonClick".
	static void Press(string path)
	{
		GameObject btn = TestGame.Find(path);
		Assert.True(Engine.IsActive(btn));
		Assert.True(Engine.SendMessage(btn.GetComponent<UIButtonMessage>().target, "ButtonClick", btn));
		TestGame.Frames(3);
	}

	// Press, drag by (dx, dy) and release on the piece named (x << 8) + y.
	static void Drag(string piece, float dx, float dy)
	{
		GameObject go = TestGame.Find("ActionLogic/m_chessPlate/" + piece);
		UIEventListener l = UIEventListener.Get(go);
		l.onPress(go, true);
		TestGame.Frames(1);
		l.onDrag(go, new Vector2(dx, dy));
		l.onPress(go, false);
		TestGame.Wait(2);
	}

	[Fact(DisplayName = "A new role's guide leads from Main into the guided first fight and on to Reward")]
	public void FirstBigStepToReward()
	{
		GlobalRef.s_ri = new RoleInfo();
		NewRole();
		TestGame.Load("Main");
		Assert.True(Shown(Step1 + "SmallStep1"));
		ushort stamina = GlobalRef.s_ri.m_myBase.stamina;

		Press(Step1 + "SmallStep1/obj_other/Button");
		TestGame.Wait(1);
		Assert.Equal("Fight", Application.loadedLevelName);
		Assert.Equal((ushort)1, GlobalRef.s_ri.m_currClickInstanceId);
		Assert.True(GlobalRef.s_ri.m_myBase.stamina < stamina);
		Press(Step1 + "SmallStep2/obj_other/Button");
		Press(Step1 + "SmallStep3/obj_other/Button");
		Assert.True(Shown(Step1 + "SmallStep4"));
		TestGame.Wait(3);
		// The guided layout's three-line (column 0), then its four-line (column 3).
		Drag("5", 0, 20);
		Assert.True(Shown(Step1 + "SmallStep5"));
		Drag("770", 20, 0);
		Assert.True(Shown(Step1 + "SmallStep6"));
		Press(Step1 + "SmallStep6/obj_other/Button");

		// The clock runs out behind the enemy: the guide's loss step waits on Reward.
		TestGame.Wait(120);
		Assert.Equal("Reward", Application.loadedLevelName);
		Assert.True(Shown(Step1 + "SmallStep7"));
	}

	[Fact(DisplayName = "A restart in the middle of a later step finds the guide at the step it last saved")]
	public void RestartKeepsSavedStep()
	{
		GlobalRef.s_ri = new RoleInfo();
		NewRole();
		GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
		TestGame.Load("Fight");
		// The first fight won: big step TWO, small THREE is saved, small ONE kept in memory only.
		((ConfigChess)Object.FindObjectOfType(typeof(ConfigChess))).FightWin();
		Assert.Equal(ENewbieGuideStep.ONE, GlobalRef.s_ri.m_myBase.newbieGuideSmallStep);

		TestGame.Reenter();
		Assert.True(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide);
		Assert.Equal(ENewbieGuideStep.TWO, GlobalRef.s_ri.m_myBase.newbieGuideBigStep);
		Assert.Equal(ENewbieGuideStep.THREE, GlobalRef.s_ri.m_myBase.newbieGuideSmallStep);
		TestGame.Load("Main");
		Assert.True(Shown("MainPanel/BigStep2(Clone)/SmallStep3"));
	}

	[Fact(DisplayName = "Big step TWO leads on from Main to the stage map, back to Main and on to the Task scene and through its steps")]
	public void SecondBigStepToTask()
	{
		const string Step2 = "MainPanel/BigStep2(Clone)/";
		GlobalRef.s_ri = new RoleInfo();
		NewRole();
		GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.TWO;
		GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
		TestGame.Load("Main");
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), "OnInstanceClick", null));
		TestGame.Wait(1);
		Press(Step2 + "SmallStep1/obj_other/Button");
		Press(Step2 + "SmallStep2/obj_other/Button");
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), "OnHomeClick", null));
		TestGame.Wait(1);
		Press(Step2 + "SmallStep3/obj_other/Button");
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), "OnTaskClick", null));
		TestGame.Wait(1);
		Assert.Equal("Task", Application.loadedLevelName);
		Assert.True(Shown(Step2 + "SmallStep4"));
		Press(Step2 + "SmallStep4/obj_other/Button");
		Press(Step2 + "SmallStep5/obj_other/Button");
		Press(Step2 + "SmallStep6/obj_other/Button");
		Assert.Equal(ENewbieGuideStep.SEVEN, GlobalRef.s_ri.m_myBase.newbieGuideSmallStep);
	}

	[Fact(DisplayName = "Login's BNewbieGuide before the role is made keeps the guide off, also after a restart")]
	public void SkippedGuideStaysOff()
	{
		GlobalRef.s_ri = new RoleInfo();
		TestGame.Boot();
		TestGame.Load("Login");
		Assert.True(Engine.SendMessage(TestGame.Find("UI Root"), "BNewbieGuide", null));
		NewRole();
		TestGame.Reenter();
		Assert.False(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide);
		TestGame.Load("Main");
		Assert.Null(TestGame.Find("MainPanel/BigStep1(Clone)"));
	}
}
