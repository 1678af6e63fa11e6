using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends, mail and the friend ranking between players of one stand-in server (in-process, free
/// loopback ports). The game in this process plays one player at a time: each logs on through
/// MainLogic's gateway connection with its own openId and save, as a restart of its device would.
/// </summary>
public class FriendTests : IDisposable
{
	static StandIn.GameServer s_server;
	static int s_gateway;
	static string s_saves = Path.Combine(Path.GetTempPath(), "friendtests-" + Guid.NewGuid().ToString("N"));
	static string s_playing;

	public FriendTests()
	{
		if (s_server == null)
		{
			int[] ports = new int[3];
			for (int i = 0; i < 3; i++)
			{
				TcpListener l = new TcpListener(IPAddress.Loopback, 0);
				l.Start();
				ports[i] = ((IPEndPoint)l.LocalEndpoint).Port;
				l.Stop();
			}
			s_server = new StandIn.GameServer(ports[0], ports[1], ports[2]);
			s_server.Start();
			s_gateway = ports[2];
			Directory.CreateDirectory(s_saves);
		}
		TestGame.Boot();
	}

	public void Dispose()
	{
		ParseLogon.s_bEnterMain = false;
		ParseLogon.s_bEnterCreateRole = false;
		ParseLogon.s_charId = 0;
	}

	static void Until(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done() && DateTime.Now < end)
		{
			TestGame.Frames(1);
			Thread.Sleep(2);
		}
		Assert.True(done());
		TestGame.Frames(5);
	}

	/// <summary>The player of openId logs on (a role named after it the first time) and gets its friend state.</summary>
	static ulong Play(string openId)
	{
		string save = Path.Combine(Application.persistentDataPath, "Save.db");
		if (s_playing != null && File.Exists(save)) File.Copy(save, Path.Combine(s_saves, s_playing), true);
		File.Delete(save);
		if (File.Exists(Path.Combine(s_saves, openId))) File.Copy(Path.Combine(s_saves, openId), save);
		s_playing = openId;
		LocalServer.s_savePath = null;
		GlobalRef.s_ri = new RoleInfo();
		InviteFriend.s_inviteFriendInfo.Clear();
		TestGame.Load("Task");
		ParseLogon.s_bEnterMain = false;
		ParseLogon.s_bEnterCreateRole = false;
		MainLogic.s_openId = openId;
		GlobalRef.s_ml.m_selectedIp = "127.0.0.1";
		GlobalRef.s_ml.m_selectedPort = s_gateway;
		GlobalRef.s_ml.ConnectToGatewayServer();
		Until(() => ParseLogon.s_bEnterMain || ParseLogon.s_bEnterCreateRole);
		if (ParseLogon.s_bEnterCreateRole)
		{
			new LocalServer().LocalServer_ReqCreateRole(1, openId.Substring(0, 6), "");
		}
		Until(() => GlobalRef.s_ri.m_friendValueRankList.Count > 0);
		ParseLogon.s_bEnterMain = false;
		ParseLogon.s_bEnterCreateRole = false;
		return GlobalRef.s_ri.m_myBase.charid;
	}

	static string NewId(string who)
	{
		return who + Guid.NewGuid().ToString("N").Substring(0, 8);
	}

	static StandIn.Player Server(ulong charId)
	{
		foreach (StandIn.Player p in s_server.Players.Values) if (p.CharId == charId) return p;
		return null;
	}

	static void Befriend(ulong a, ulong b)
	{
		Server(a).Friends.Add(b);
		Server(b).Friends.Add(a);
	}

	static GameObject Obj(string path)
	{
		return TestGame.Find("MainPanel/" + path);
	}

	// A press as UIButtonMessage sends it: METHOD with the button to the target the code gave it.
	static void Press(string path, string method)
	{
		GameObject button = Obj(path);
		Assert.True(Engine.IsActive(button), path);
		Assert.True(Engine.SendMessage(button.GetComponent<UIButtonMessage>().target, method, button), method);
	}

	static void Send(string method)
	{
		Assert.True(Engine.SendMessage(TestGame.Find("MainPanel"), method, null), method);
	}

	const string FRIENDS = "obj_myFriend/obj_friend/obj_gridePanel/obj_grid/";
	const string MESSAGES = "MessageListSurface/obj_messageList/obj_gridePanel/obj_grid/";

	[Fact(DisplayName = "Search by id: a player's id shows its row, an unknown id the not-found tip; adding sends B an application")]
	public void SearchAndAdd()
	{
		ulong b = Play(NewId("bob"));
		ulong a = Play(NewId("ann"));
		Assert.NotEqual(a, b);
		TestGame.Load("Friend");
		Send("OnMyFriendInviteClick");
		Assert.Equal(a.ToString(), Obj("obj_searchFriend/lbl_myId").GetComponent<UILabel>().text);
		Obj("obj_searchFriend/friendId").GetComponent<UIInput>().value = "99999";
		Send("OnStartSearchClick");
		Until(() => Engine.IsActive(Obj("obj_searchFriend/spr_Tips")));
		Obj("obj_searchFriend/friendId").GetComponent<UIInput>().value = b.ToString();
		Send("OnStartSearchClick");
		Until(() => Engine.IsActive(Obj("obj_searchResult")));
		Assert.False(Engine.IsActive(Obj("obj_searchFriend")));
		Press("obj_searchResult/obj_searchResult/obj_gridePanel/obj_grid/" + b + "/Button_clickInvite", "OnInviteBackClick");
		Until(() => Server(b).Applies.ContainsKey(a));
	}

	[Fact(DisplayName = "B sees A's application in the message list and accepts: both have the other in the friend list")]
	public void AcceptApplication()
	{
		string bob = NewId("bob"), ann = NewId("ann");
		ulong b = Play(bob);
		ulong a = Play(ann);
		Server(b).Applies[a] = 0;
		Play(bob);
		TestGame.Load("Friend");
		Send("MessageListButtonClick");
		Until(() => Obj(MESSAGES + a) != null);
		Press(MESSAGES + a + "/Button_accept", "OnAcceptClick");
		Until(() => Obj(FRIENDS + a) != null);
		Assert.Null(Obj(MESSAGES + a));
		Play(ann);
		TestGame.Load("Friend");
		Assert.NotNull(Obj(FRIENDS + b));
		Assert.Equal("1/200", Obj("obj_myFriend/lbl_friendNumber").GetComponent<UILabel>().text);
	}

	[Fact(DisplayName = "Rejecting an application removes it and makes no friends")]
	public void RejectApplication()
	{
		ulong b = Play(NewId("bob"));
		ulong a = Play(NewId("ann"));
		Server(a).Applies[b] = 0;
		Play(Server(a).OpenId);
		TestGame.Load("Friend");
		Send("MessageListButtonClick");
		Until(() => Obj(MESSAGES + b) != null);
		Press(MESSAGES + b + "/Button_repulse", "OnRepulseClick");
		Until(() => Obj(MESSAGES + b) == null);
		Assert.Empty(GlobalRef.s_ri.m_friendInfoList);
		Assert.Empty(Server(a).Friends);
	}

	[Fact(DisplayName = "Deleting a friend takes each off the other's list")]
	public void DeleteFriend()
	{
		ulong b = Play(NewId("bob"));
		ulong a = Play(NewId("ann"));
		Befriend(a, b);
		Play(Server(a).OpenId);
		TestGame.Load("Friend");
		Press(FRIENDS + b + "/Delete", "OnSingleDeleteClick");
		Until(() => Obj(FRIENDS + b) == null);
		Play(Server(b).OpenId);
		Assert.Empty(GlobalRef.s_ri.m_friendInfoList);
	}

	[Fact(DisplayName = "Leaving delete mode with the sure button shows the present-stamina buttons again")]
	public void DeleteModeAndBack()
	{
		ulong b = Play(NewId("bob"));
		ulong a = Play(NewId("ann"));
		Befriend(a, b);
		Play(Server(a).OpenId);
		TestGame.Load("Friend");
		Send("OnMyFriendDeleteClick");
		Assert.False(Engine.IsActive(Obj(FRIENDS + b + "/PresentStamina")));
		Send("OnMyFriendSureClick");
		Assert.True(Engine.IsActive(Obj(FRIENDS + b + "/PresentStamina")));
	}

	[Fact(DisplayName = "Present stamina and ask for stamina: the friend gets a mail for each; asking greys the button")]
	public void PresentAndAsk()
	{
		ulong b = Play(NewId("bob"));
		ulong a = Play(NewId("ann"));
		Befriend(a, b);
		Play(Server(a).OpenId);
		TestGame.Load("Friend");
		Press(FRIENDS + b + "/PresentStamina", "OnPresentStamina");
		Press(FRIENDS + b + "/DemanStamina", "OnDemandStamina");
		Until(() => GlobalRef.s_ri.m_myBase.demandNum == 1);
		Assert.False(Obj(FRIENDS + b + "/DemanStamina").GetComponent<UIImageButton>().isEnabled);
		Play(Server(b).OpenId);
		Assert.Equal(2, GlobalRef.s_ri.m_MailList.Count);
		Assert.Equal((byte)EMailAttachmentType.STAMINA, GlobalRef.s_ri.m_MailList[0].accInfo.itemType);
		Assert.Equal((byte)EMailAttachmentType.REQUEST_STAMINA, GlobalRef.s_ri.m_MailList[1].accInfo.itemType);
	}

	[Fact(DisplayName = "Read a stamina mail and take its attachment: stamina goes up in the save; then delete the mail")]
	public void TakeMailAndDelete()
	{
		ulong b = Play(NewId("bob"));
		ulong a = Play(NewId("ann"));
		Befriend(a, b);
		Play(Server(b).OpenId);
		TestGame.Load("Friend");
		Press(FRIENDS + a + "/PresentStamina", "OnPresentStamina");
		Until(() => Server(a).Mails.Count == 1);
		Play(Server(a).OpenId);
		ushort stamina = GlobalRef.s_ri.m_myBase.stamina;
		TestGame.Load("Friend");
		Send("MessageListButtonClick");
		Until(() => Obj(MESSAGES + "1") != null);
		Assert.Equal(Server(b).Name + " sent you stamina", Obj(MESSAGES + "1/lbl_content").GetComponent<UILabel>().text);
		Press(MESSAGES + "1/btn_accept", "OnAcceptOneMail");
		Until(() => GlobalRef.s_ri.m_MailList[0].isRead == 1 && GlobalRef.s_ri.m_MailList[0].isAttachment == 0);
		Assert.Equal(stamina + 1, GlobalRef.s_ri.m_myBase.stamina);
		SQLiteDBHelper.Instance().LoadCharInfo();
		Assert.Equal(stamina + 1, GlobalRef.s_ri.m_myBase.stamina);
		Press(MESSAGES + "1/btn_delete", "OnMailDeleteClick");
		Until(() => GlobalRef.s_ri.m_MailList.Count == 0);
		Assert.Empty(Server(a).Mails);
	}

	[Fact(DisplayName = "Paging the message list with a request and 24 mails shows each mail once, in order, across three pages")]
	public void PageMessages()
	{
		ulong b = Play(NewId("bob"));
		ulong a = Play(NewId("ann"));
		Server(a).Applies[b] = 0;
		for (ushort id = 1; id <= 24; id++) Server(a).Mails.Add(new StandIn.Mail { Id = id, Type = 2, ContentId = 2, FriendName = "bob", IsAttachment = 1, ItemType = 3, Num = 1, From = b });
		Play(Server(a).OpenId);
		TestGame.Load("Friend");
		Send("MessageListButtonClick");
		Until(() => Obj(MESSAGES + b) != null);
		string seen = "";
		for (int page = 0; page < 3; page++)
		{
			foreach (Transform row in Obj(MESSAGES.TrimEnd('/')).transform)
				if (row.name != b.ToString() && !row.name.StartsWith("-")) seen += row.name + " ";
			if (page < 2) Press(MESSAGES + "-2", "OnMessageListLoadMore");
		}
		Assert.Equal("1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20 21 22 23 24 ", seen);
	}

	[Fact(DisplayName = "Copy the invite code: the share panel shows the player's code, which copy puts on the clipboard")]
	public void CopyInviteCode()
	{
		string ann = NewId("ann");
		Play(ann);
		Play(ann);
		Assert.Equal(Server(GlobalRef.s_ri.m_myBase.charid).InviteCode, GlobalRef.s_ri.m_myBase.entertainCode);
		TestGame.Load("Friend");
		Send("ShareButtonClick");
		NGUITools.clipboard = null;
		Send("OnCopyClick");
		Assert.Equal(GlobalRef.s_ri.m_myBase.entertainCode, NGUITools.clipboard);
	}

	[Fact(DisplayName = "The friend ranking lists friends by value, highest first, with the player's own row marked")]
	public void Ranking()
	{
		ulong b = Play(NewId("bob"));
		SQLiteDBHelper.Instance().UpdateInstanceInfo(1, 1, 0, 500);
		Play(Server(b).OpenId);
		ulong a = Play(NewId("ann"));
		Befriend(a, b);
		Play(Server(a).OpenId);
		TestGame.Load("Rank");
		Transform grid = TestGame.Find("MainPanel/m_ParentGrid").transform;
		Assert.Equal(b.ToString(), grid.GetChild(0).name);
		Assert.Equal(a.ToString(), grid.GetChild(1).name);
		Assert.Equal("500", grid.GetChild(0).Find("lib_value").GetComponent<UILabel>().text);
		Assert.Equal("bg-You", grid.GetChild(1).Find("spr_bg").GetComponent<UISprite>().spriteName);
		Assert.NotEqual("bg-You", grid.GetChild(0).Find("spr_bg").GetComponent<UISprite>().spriteName);
	}

	[Fact(DisplayName = "A second logon with the same account kicks the first: MainLogic's dispatch shows the kick panel, its OK quits")]
	public void SecondLogonKicksTheFirst()
	{
		string id = NewId("kim");
		Play(id);
		using (TcpClient other = new TcpClient("127.0.0.1", s_gateway))
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqLogonGateway(id, 0);
			other.GetStream().Write(bb.ToBytes());
			Until(() => Engine.IsActive(TestGame.Find("obj_loading/obj_kickMsg")));
		}
		GameObject ok = TestGame.Find("obj_loading/obj_kickMsg/btn_ok");
		Assert.True(Engine.SendMessage(ok.GetComponent<UIButtonMessage>().target, "OnKickOk", ok));
		Assert.True(Engine.QuitRequested);
	}
}
