// Stands in for the game's server: start-up, account, profile, tutorial, gifts, messages and codes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalledexServer
{
	public static class UserRoutes
	{
		public static void Map(Dictionary<string, Func<Call, Dictionary<string, object>>> r)
		{
			r["launch"] = Launch;
			r["login"] = Login;
			r["keep_alive"] = KeepAlive;
			r["input_takeover"] = InputTakeover;
			r["create_character"] = CreateCharacter;
			r["takeover"] = Takeover;
			r["tutorial"] = Tutorial;
			r["change_name"] = c => { c.User.Name = Text(c, "name"); c.AddRow("user", Rows.User(c.State, c.User)); return JsonTree.Dict(); };
			r["change_comment"] = c => { c.User.Message = Text(c, "message"); c.AddRow("user", Rows.User(c.State, c.User)); return JsonTree.Dict(); };
			r["change_bingo_flag"] = ChangeBingoFlag;
			r["receive_gift"] = ReceiveGift;
			r["receive_message"] = c => { foreach (var m in c.User.MessageBox) { c.AddRow("user_message_box", m); } return JsonTree.Dict(); };
			r["get_preregister_gift"] = c => Code(c, "preregister", JsonTree.Obj(c.State.Seed["preregister_gift"]));
			r["get_invite_url"] = c => JsonTree.Dict("invite_code", c.User.InviteCode ?? (c.User.InviteCode = c.State.Token(8).ToUpperInvariant()));
			r["send_invite_code"] = SendInviteCode;
			r["input_code"] = c => Code(c, c.Str("code"), JsonTree.Get(JsonTree.Obj(c.State.Seed["codes"]), c.Str("code")) as Dictionary<string, object>);
			r["input_campaign_code"] = c => Code(c, c.Str("code"), JsonTree.Get(JsonTree.Obj(c.State.Seed["codes"]), c.Str("code")) as Dictionary<string, object>);
		}

		/// <summary>A name or comment: not empty, no banned word.</summary>
		static string Text(Call c, string key)
		{
			var text = c.Str(key).Trim();
			if (text.Length == 0) { throw new ApiException(ServerError.EmptyString); }
			if (JsonTree.ListOf(c.State.Seed["banned_words"]).Any(w => text.Contains(JsonTree.Str(w)))) { throw new ApiException(ServerError.BannedWord); }
			return text;
		}

		static Version Ver(string s) { return Version.TryParse(s, out var v) ? v : new Version(0, 0); }

		static Dictionary<string, object> Launch(Call c)
		{
			return JsonTree.Dict("asset_bundle", AssetRoutes.Catalog(c.State), "is_exam", false,
				"is_update", Ver(JsonTree.Str(JsonTree.Get(c.Body, "app_version"))) < Ver(c.State.AppVersion), "is_skip", false);
		}

		static Dictionary<string, object> Login(Call c)
		{
			var device = JsonTree.Str(JsonTree.Get(c.Obj("system_info"), "device_unique_identifier"));
			if (device.Length == 0) { throw new ApiException(ServerError.InvalidParams); }
			var st = c.State;
			var u = st.ByDevice(device) ?? st.NewUser(device);
			c.User = u;
			c.NewDay = st.Touch(u, c.Now);
			u.SessionId = Guid.NewGuid().ToString("N");
			u.SharedKey = st.Token(16);
			// A quest mission left unfinished is offered to resume (the client keeps its turns); the opening tutorial's battle
			// records no turns (the client starts it again from its tutorial step), so it is none.
			var reply = JsonTree.Dict("session_id", u.SessionId, "shared_key", u.SharedKey, "is_new_user", !u.Created,
				"is_mission_interruption", u.Mission != null && u.Mission.BossId == null && JsonTree.Long(Rows.Area(st, u.Mission.AreaId)["type"]) != 0,
				"cache_clear", 0L, "config", new List<object> { st.Config });
			if (c.NewDay && u.Created)
			{
				QuestRoutes.NewDailyBingo(c);
				reply["daily_bingo"] = 2L;
			}
			if (u.HelperCount > 0)
			{
				reply["friend_point_history"] = JsonTree.Dict("user_name", u.HelperName, "count", u.HelperCount, "point", u.HelperPoint);
				u.HelperCount = u.HelperPoint = 0;
			}
			u.Pending.Clear();
			Rows.All(c);
			return reply;
		}

		static Dictionary<string, object> KeepAlive(Call c)
		{
			var reply = JsonTree.Dict();
			if (c.NewDay && c.User.Created)
			{
				QuestRoutes.NewDailyBingo(c);
				reply["daily_bingo"] = 2L;
			}
			c.AddRow("user", Rows.User(c.State, c.User));
			c.AddRow("user_status", Rows.Status(c.State, c.User));
			return reply;
		}

		static Dictionary<string, object> InputTakeover(Call c)
		{
			var device = c.Str("device_unique_identifier");
			var u = c.State.Users.Values.FirstOrDefault(o => o.TakeoverId != "" && o.TakeoverId == c.Str("takeover_id"));
			// A wrong ID or password is answered as no such user: the title screen reads only that as a failed transfer.
			if (u == null || u.TakeoverPassword != c.Str("password")) { throw new ApiException(ServerError.UserNotExist); }
			if (device.Length == 0) { throw new ApiException(ServerError.InvalidParams); }
			foreach (var old in c.State.Users.Values.Where(o => o.Device == device)) { old.Device = null; old.SessionId = null; }
			u.Device = device;
			u.SessionId = null;
			u.TakeoverId = u.TakeoverPassword = "";
			return JsonTree.Dict();
		}

		static Dictionary<string, object> CreateCharacter(Call c)
		{
			var u = c.User;
			if (u.Created) { throw new ApiException(ServerError.UserAlreadyCreated); }
			u.Name = Text(c, "name");
			u.Created = true;
			var st = c.State;
			var start = JsonTree.Obj(st.Seed["starter"]);
			u.Coin = JsonTree.Long(start["coin"]); u.Gem = JsonTree.Long(start["gem"]); u.FriendPoint = JsonTree.Long(start["friend_point"]); u.RaidTickets = JsonTree.Long(start["raid_tickets"]);
			var party = new List<string>();
			foreach (var m in JsonTree.ListOf(start["monsters"]))
			{
				var um = st.AddMonster(u, JsonTree.Str(JsonTree.ListOf(m)[0]));
				um.Level = JsonTree.Long(JsonTree.ListOf(m)[1]);
				um.Experience = st.MonsterNeed(um.MonsterId, um.Level);
				party.Add(um.Id);
			}
			u.Parties[0] = party.ToArray();
			foreach (var i in JsonTree.Obj(start["items"])) { u.Items[i.Key] = JsonTree.Long(i.Value); }
			foreach (var welcome in st.Rows("welcome"))
			{
				u.MessageBox.Add(JsonTree.Dict("message_id", st.NewId(), "sender_id", "0", "name", welcome["name"], "icon_model", welcome["icon_model"],
					"message", welcome["message"], "date", JsonTree.Time(c.Now), "is_open", false, "is_new", true, "delete_flag", 0L));
			}
			Rows.All(c);
			return JsonTree.Dict();
		}

		static Dictionary<string, object> Takeover(Call c)
		{
			string p1 = c.Str("password1"), p2 = c.Str("password2");
			if (p1 != "" || p2 != "")
			{
				if (p1 != p2) { throw new ApiException(ServerError.NotSamePasswd); }
				if (c.User.TakeoverId == "") { c.User.TakeoverId = c.State.Token(10).ToUpperInvariant(); }
				c.User.TakeoverPassword = p1;
			}
			return JsonTree.Dict("takeover_id", c.User.TakeoverId, "password", c.User.TakeoverPassword);
		}

		/// <summary>Steps 1..10 are the opening's progress, 100 and up one-time flags; -1 (the raid menu's reset, sent on each visit
		/// after its first page was seen) shows the raid pages (130 to 133) again, the opening and the other pages staying done.</summary>
		static Dictionary<string, object> Tutorial(Call c)
		{
			long step = c.Long("tutorial_step");
			if (step == -1) { foreach (long flag in new long[] { 130, 131, 132, 133 }) { c.User.TutorialFlags.Remove(flag); } }
			else if (step >= 1 && step <= 10) { c.User.TutorialProgress = Math.Max(c.User.TutorialProgress, step); }
			else if (step >= 100) { c.User.TutorialFlags[step] = 1; }
			else { throw new ApiException(ServerError.InvalidArgument); }
			c.AddRow("user", Rows.User(c.State, c.User));
			return JsonTree.Dict();
		}

		/// <summary>Newly cleared bingo conditions and lines (status 1) become seen (2).</summary>
		static Dictionary<string, object> ChangeBingoFlag(Call c)
		{
			foreach (var card in c.State.Rows("bingo"))
			{
				if (!c.User.Bingo.TryGetValue(JsonTree.Str(card["id"]), out var rec) || !rec.Condition.Concat(rec.Reward).Contains(1)) { continue; }
				for (int i = 0; i < 9; i++) { if (rec.Condition[i] == 1) { rec.Condition[i] = 2; } }
				for (int i = 0; i < 7; i++) { if (rec.Reward[i] == 1) { rec.Reward[i] = 2; } }
				c.AddRow("bingo", Rows.Bingo(c.State, c.User, card));
			}
			return JsonTree.Dict();
		}

		/// <summary>Hands over a gift: an item, coins or a monster (a monster needs room in the box).</summary>
		public static Dictionary<string, object> Give(Call c, long kind, string giftId, long count, long level)
		{
			var st = c.State;
			var u = c.User;
			if (kind == 1) { u.Items[giftId] = u.Item(giftId) + count; c.AddRow("user_item", Rows.Item(st, giftId, u.Items[giftId])); return null; }
			if (kind == 2) { u.Coin += count; return null; }
			UserMonster last = null;
			for (int i = 0; i < count; i++)
			{
				last = st.AddMonster(u, giftId);
				last.Level = Math.Max(1, level);
				last.Experience = st.MonsterNeed(giftId, last.Level);
				c.AddRow("user_monster", Rows.Monster(st, last));
			}
			return last == null ? null : Rows.Monster(st, last);
		}

		static Dictionary<string, object> ReceiveGift(Call c)
		{
			var u = c.User;
			var ids = c.ListOf("gift_ids").Select(JsonTree.Str).ToList();
			var gifts = u.Gifts.Where(g => ids.Contains(g.Id)).ToList();
			if (gifts.Count == 0) { throw new ApiException(ServerError.BoxNotExist); }
			var first = new List<object>();
			var got = new List<object>();
			foreach (var g in gifts)
			{
				bool isFirst = g.Kind == 3 && !u.Seen.Contains(g.GiftId);
				var monster = Give(c, g.Kind, g.GiftId, g.Count, g.Level);
				if (isFirst && monster != null) { first.Add(monster); }
				got.Add(Rows.Gift(c.State, u, g));
				c.AddRow("user_gift_box", Rows.Gift(c.State, u, g, true));
				u.Gifts.Remove(g);
			}
			c.AddRow("user", Rows.User(c.State, u));
			return JsonTree.Dict("is_first_monster", first.Count > 0 ? first : null, "gift", got);
		}

		/// <summary>A one-time gift by code (pre-registration, campaign, preregister URL): it goes to the gift box. The home sends the
		/// launch link's code again on each return while the app runs and leaves its error standing, so a code already used answers
		/// plainly, with no second gift.</summary>
		static Dictionary<string, object> Code(Call c, string code, Dictionary<string, object> gift)
		{
			if (gift == null) { throw new ApiException(ServerError.InvalidArgument); }
			if (!c.User.Codes.Add(code)) { return JsonTree.Dict(); }
			c.State.AddGift(c.User, JsonTree.Long(gift["kind"]), JsonTree.Str(gift["id"]), JsonTree.Long(gift["count"]), 1, JsonTree.Str(gift["message"]));
			c.AddRow("user_gift_box", Rows.Gift(c.State, c.User, c.User.Gifts.Last()));
			return JsonTree.Dict();
		}

		/// <summary>An invited player enters the inviter's code once: both get the invite gift.</summary>
		static Dictionary<string, object> SendInviteCode(Call c)
		{
			var code = c.Str("invite_code").ToUpperInvariant();
			var inviter = c.State.Users.Values.FirstOrDefault(o => o.InviteCode != null && o.InviteCode == code);
			if (inviter == null || inviter == c.User || c.User.InvitedBy) { throw new ApiException(ServerError.InviteCodeInvalid); }
			c.User.InvitedBy = true;
			var gift = JsonTree.Obj(c.State.Seed["invite_gift"]);
			foreach (var u in new[] { c.User, inviter })
			{
				c.State.AddGift(u, JsonTree.Long(gift["kind"]), JsonTree.Str(gift["id"]), JsonTree.Long(gift["count"]), 1, JsonTree.Str(gift["message"]));
				var row = Rows.Gift(c.State, u, u.Gifts.Last());
				if (u == c.User) { c.AddRow("user_gift_box", row); } else { u.Push("user_gift_box", row); }
			}
			return JsonTree.Dict();
		}
	}
}
