// Stand-in for the game server's friend and mail service: the players' roles as their clients
// report them, friend links, applications and mail between the players GameServer keeps, answered
// and pushed as ParseFriend (category 6), ParseMail (7) and ParseLogon's stamina switch (1, 6) read
// them. Records: FriendRec {u64 id, str16 name, u32 secondsOffline, u16 heroId, u16 level};
// ApplyRec {u64 id, str16 name, u32 secondsSinceApply, u32 secondsOffline, u16 heroId, u16 level};
// MailRec {u16 mailId, u16 mailType, u16 contentId, str16 friendName, u8 isAttachment, u8 isRead,
// u8 itemType, u16 itemId, u32 totalNum}.
using System;
using System.Collections.Generic;

namespace StandIn
{
	public class Mail
	{
		public ushort Id, Type, ContentId, ItemId;
		public string FriendName = string.Empty;
		public byte IsAttachment, IsRead, ItemType;
		public uint Num;
		public ulong From;
	}

	public static class FriendService
	{
		public const byte CATEGORY_FRIEND = 6, CATEGORY_MAIL = 7;
		// ParseFriend sub-commands (DATA.friends).
		const byte LIST = 1, APPLYLIST = 2, APPLYNOTIFY = 3, RESPONSEAPPLY = 4, DELETEFRIEND = 5, RESPONSEMESSAGE = 7,
			DISPOSEAPPLY = 8, SEARCHFRIEND = 9, VALUERANK = 10, REFRESHINFO = 11;
		// ParseMail sub-commands; 7 is the present request (ByteBuffer.SUBCMD_PRESENT_STAMINA).
		const byte MAIL_LIST = 1, MAIL_NEW = 2, MAIL_READ = 3, MAIL_ACCEPT = 4, MAIL_DELETE = 5, MAIL_DEMAND = 6, MAIL_PRESENT = 7;
		const byte LOGON_STAMINA_SWITCH = 6;
		// EMailType.FRIEND_SENDSTAMINA; MailConf.xml 2 "sent you stamina", 3 "asks you for stamina";
		// EMailAttachmentType STAMINA 3, REQUEST_STAMINA 4.
		const ushort FRIEND_SENDSTAMINA = 2, MAIL_SENT_STAMINA = 2, MAIL_ASKS_STAMINA = 3;
		const byte STAMINA = 3, REQUEST_STAMINA = 4;
		public const int MAX_FRIENDS = 200, MORE_FRIENDS = 10;
		const byte RET_FAIL = 1;

		static uint Now() { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		static uint Offline(Player p) { return p.Session != null ? 0 : Now() - p.LastSeen; }

		static Player ById(GameServer s, ulong id)
		{
			foreach (Player p in s.Players.Values) if (p.CharId == id && p.Name != null) return p;
			return null;
		}

		static void FriendRec(GameServer.Writer w, Player p)
		{
			w.U64(p.CharId); w.Str(p.Name); w.U32(Offline(p)); w.U16(p.HeroId); w.U16(p.Level);
		}

		// One value-rank row of p as the viewer sees it.
		static void RankRec(GameServer.Writer w, Player viewer, Player p)
		{
			bool friend = p != viewer;
			w.U64(p.CharId); w.Str(p.Name); w.U32(Offline(p)); w.U16(p.HeroId); w.U32(p.Value); w.U8(p.IsPresent);
			w.U8((byte)(friend && !viewer.PresentedTo.Contains(p.CharId) ? 1 : 0));
			w.U8((byte)(friend && !viewer.DemandedFrom.Contains(p.CharId) ? 1 : 0));
		}

		static void MailRec(GameServer.Writer w, Mail m)
		{
			w.U16(m.Id); w.U16(m.Type); w.U16(m.ContentId); w.Str(m.FriendName); w.U8(m.IsAttachment); w.U8(m.IsRead);
			w.U8(m.ItemType); w.U16(m.ItemId); w.U32(m.Num);
		}

		static byte[] Rank(Player viewer, IEnumerable<Player> rows)
		{
			List<Player> list = new List<Player>(rows);
			GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, VALUERANK);
			w.U8(0); w.U16((ushort)list.Count);
			foreach (Player p in list) RankRec(w, viewer, p);
			return w.ToFrame();
		}

		static byte[] ApplyRec(Player to, ulong fromId, Player from)
		{
			GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, APPLYNOTIFY);
			w.U64(from.CharId); w.Str(from.Name); w.U32(Now() - to.Applies[fromId]); w.U32(Offline(from)); w.U16(from.HeroId); w.U16(from.Level);
			return w.ToFrame();
		}

		/// <summary>A frame to a player's client now if it is connected (else it reads its state at its next logon).</summary>
		static void Push(Player to, byte[] frame)
		{
			if (to.Session != null && to.Session.Stream != null)
			{
				try { to.Session.Stream.Write(frame, 0, frame.Length); } catch (Exception) { }
			}
		}

		static void SendMail(GameServer s, Player to, Player from, ushort contentId, byte itemType)
		{
			Mail m = new Mail { Id = ++to.LastMailId, Type = FRIEND_SENDSTAMINA, ContentId = contentId, FriendName = from.Name,
				IsAttachment = 1, ItemType = itemType, Num = 1, From = from.CharId };
			to.Mails.Add(m);
			GameServer.Writer w = new GameServer.Writer(CATEGORY_MAIL, MAIL_NEW);
			MailRec(w, m);
			Push(to, w.ToFrame());
		}

		/// <summary>Answers a friend, mail or stamina-switch request of the session's player.</summary>
		public static void Handle(GameServer s, GameServer.Session session, byte category, byte[] msg, List<byte[]> replies)
		{
			Player me = session.Player;
			if (me == null) return;
			GameServer.Reader r = new GameServer.Reader(msg);
			byte sub = msg[0];
			if (category == GameServer.CATEGORY_LOGON && sub == LOGON_STAMINA_SWITCH)
			{
				me.IsPresent = r.U8();
				GameServer.Writer w = new GameServer.Writer(GameServer.CATEGORY_LOGON, LOGON_STAMINA_SWITCH);
				w.U8(0); w.U8(me.IsPresent);
				replies.Add(w.ToFrame());
			}
			else if (category == CATEGORY_FRIEND && sub == LIST)
			{
				// The role as the client's save holds it; the answer is the player's friend state.
				me.Name = r.Str(); me.HeroId = r.U16(); me.Level = r.U16(); me.Value = r.U32();
				GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, LIST);
				w.U8(0); w.U16((ushort)me.Friends.Count);
				foreach (ulong id in me.Friends) FriendRec(w, ById(s, id));
				replies.Add(w.ToFrame());
				replies.Add(ApplyList(s, me));
				List<Player> rows = new List<Player> { me };
				foreach (ulong id in me.Friends) rows.Add(ById(s, id));
				replies.Add(Rank(me, rows));
				w = new GameServer.Writer(CATEGORY_MAIL, MAIL_LIST);
				w.U8(0); w.U16((ushort)me.Mails.Count);
				foreach (Mail m in me.Mails) MailRec(w, m);
				replies.Add(w.ToFrame());
			}
			else if (category == CATEGORY_FRIEND && sub == APPLYLIST)
			{
				replies.Add(ApplyList(s, me));
			}
			else if (category == CATEGORY_FRIEND && sub == REFRESHINFO)
			{
				// Players to invite: others with a role who are not friends yet.
				List<Player> more = new List<Player>();
				foreach (Player p in s.Players.Values)
					if (p != me && p.Name != null && !me.Friends.Contains(p.CharId) && more.Count < MORE_FRIENDS) more.Add(p);
				GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, REFRESHINFO);
				w.U8(0); w.U16((ushort)more.Count);
				foreach (Player p in more) FriendRec(w, p);
				replies.Add(w.ToFrame());
			}
			else if (category == CATEGORY_FRIEND && sub == SEARCHFRIEND)
			{
				Player p = ById(s, r.U64());
				GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, SEARCHFRIEND);
				w.U8(p == null || p == me ? RET_FAIL : (byte)0);
				if (p != null && p != me) FriendRec(w, p);
				replies.Add(w.ToFrame());
			}
			else if (category == CATEGORY_FRIEND && sub == RESPONSEAPPLY)
			{
				// Add: an application to the other player, pushed to it.
				ulong id = r.U64();
				Player p = ById(s, id);
				bool ok = p != null && p != me && !me.Friends.Contains(id);
				if (ok && !p.Applies.ContainsKey(me.CharId))
				{
					p.Applies[me.CharId] = Now();
					Push(p, ApplyRec(p, me.CharId, me));
				}
				GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, RESPONSEAPPLY);
				w.U8(ok ? (byte)0 : RET_FAIL); w.U64(id);
				replies.Add(w.ToFrame());
			}
			else if (category == CATEGORY_FRIEND && sub == DISPOSEAPPLY)
			{
				// Request op 1 agree, 0 reject, 2 ignore; reply code 0 agreed, 1 refused, 2 list full, 3 no such application.
				ulong id = r.U64();
				byte op = r.U8();
				Player p = ById(s, id);
				byte code = 3;
				if (p != null && me.Applies.Remove(id))
				{
					code = op != 1 ? (byte)1 : me.Friends.Count >= MAX_FRIENDS || p.Friends.Count >= MAX_FRIENDS ? (byte)2 : (byte)0;
				}
				GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, DISPOSEAPPLY);
				w.U8(1); w.U64(id); w.U8(code);
				replies.Add(w.ToFrame());
				if (code == 0)
				{
					me.Friends.Add(id);
					p.Friends.Add(me.CharId);
					w = new GameServer.Writer(CATEGORY_FRIEND, RESPONSEMESSAGE);
					FriendRec(w, p);
					replies.Add(w.ToFrame());
					replies.Add(Rank(me, new Player[] { p }));
					w = new GameServer.Writer(CATEGORY_FRIEND, RESPONSEMESSAGE);
					FriendRec(w, me);
					Push(p, w.ToFrame());
					Push(p, Rank(p, new Player[] { me }));
				}
			}
			else if (category == CATEGORY_FRIEND && sub == DELETEFRIEND)
			{
				ulong id = r.U64();
				Player p = ById(s, id);
				me.Friends.Remove(id);
				GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, DELETEFRIEND);
				w.U64(id);
				replies.Add(w.ToFrame());
				if (p != null && p.Friends.Remove(me.CharId))
				{
					w = new GameServer.Writer(CATEGORY_FRIEND, DELETEFRIEND);
					w.U64(me.CharId);
					Push(p, w.ToFrame());
				}
			}
			else if (category == CATEGORY_MAIL && sub == MAIL_PRESENT)
			{
				// Stamina to a friend who takes presents, once a day each: a mail to it; no answer of its own but the new rank row.
				ulong id = r.U64();
				Player p = ById(s, id);
				if (p != null && me.Friends.Contains(id) && p.IsPresent == 1 && me.PresentedTo.Add(id))
				{
					SendMail(s, p, me, MAIL_SENT_STAMINA, STAMINA);
					replies.Add(Rank(me, new Player[] { p }));
				}
			}
			else if (category == CATEGORY_MAIL && sub == MAIL_DEMAND)
			{
				ulong id = r.U64();
				Player p = ById(s, id);
				bool ok = p != null && me.Friends.Contains(id) && me.DemandedFrom.Add(id);
				if (ok)
				{
					SendMail(s, p, me, MAIL_ASKS_STAMINA, REQUEST_STAMINA);
				}
				GameServer.Writer w = new GameServer.Writer(CATEGORY_MAIL, MAIL_DEMAND);
				w.U8(ok ? (byte)0 : RET_FAIL); w.U64(id);
				replies.Add(w.ToFrame());
			}
			else if (category == CATEGORY_MAIL && (sub == MAIL_READ || sub == MAIL_ACCEPT || sub == MAIL_DELETE))
			{
				ushort id = r.U16();
				Mail m = me.Mails.Find(x => x.Id == id);
				byte ret = m == null || (sub == MAIL_ACCEPT && m.IsAttachment != 1) ? RET_FAIL : (byte)0;
				if (ret == 0 && sub == MAIL_DELETE)
				{
					me.Mails.Remove(m);
				}
				else if (ret == 0)
				{
					m.IsRead = 1;
					if (sub == MAIL_ACCEPT)
					{
						// The attachment is taken: the client adds stamina; a friend's ask gives the friend one.
						m.IsAttachment = 0;
						Player from = ById(s, m.From);
						if (m.ItemType == REQUEST_STAMINA && from != null)
						{
							SendMail(s, from, me, MAIL_SENT_STAMINA, STAMINA);
						}
					}
				}
				GameServer.Writer w = new GameServer.Writer(CATEGORY_MAIL, sub);
				w.U8(ret); w.U16(id);
				replies.Add(w.ToFrame());
			}
		}

		static byte[] ApplyList(GameServer s, Player me)
		{
			GameServer.Writer w = new GameServer.Writer(CATEGORY_FRIEND, APPLYLIST);
			w.U8(0); w.U16((ushort)me.Applies.Count);
			foreach (KeyValuePair<ulong, uint> a in me.Applies)
			{
				Player p = ById(s, a.Key);
				w.U64(p.CharId); w.Str(p.Name); w.U32(Now() - a.Value); w.U32(Offline(p)); w.U16(p.HeroId); w.U16(p.Level);
			}
			return w.ToFrame();
		}
	}
}
