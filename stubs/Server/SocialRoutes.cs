// Stands in for the game's server: friends, friend requests and messages, shake (friend, gacha), trades and rankings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalledexServer
{
	public static class SocialRoutes
	{
		public static void Map(Dictionary<string, Func<Call, Dictionary<string, object>>> r)
		{
			r["request_friend"] = RequestFriend;
			r["accept_request_friend"] = AcceptRequestFriend;
			r["cancel_request_friend"] = c => DropRequests(c, true);
			r["denied_request_friend"] = c => DropRequests(c, false);
			r["reject_friend"] = RejectFriend;
			r["search_friend"] = c =>
			{
				var o = c.State.Users.Values.FirstOrDefault(u => u.Created && u.FriendCode == c.Str("friend_id")) ?? throw new ApiException(ServerError.UserNotExist);
				if (o == c.User) { throw new ApiException(ServerError.HeHasBeenSelected); }
				return JsonTree.Dict("other_user", new List<object> { Rows.Other(c.State, o, c.User) });
			};
			r["send_friend_message"] = SendFriendMessage;
			r["start_shake_gacha"] = StartShakeGacha;
			r["draw_shake_gacha"] = DrawShakeGacha;
			r["start_shake_friend"] = c =>
			{
				var o = Target(c, c.Str("user_id"));
				if (c.User.Friends.Contains(o.Id)) { throw new ApiException(ServerError.AlreadyFriends); }
				c.User.ShakeFriendPartner = o.Id;
				o.ShakeFriendPartner = c.User.Id;
				return JsonTree.Dict();
			};
			r["shake_friend"] = ShakeFriend;
			r["start_trade"] = StartTrade;
			r["end_trade"] = EndTrade;
			r["get_ranking"] = GetRanking;
		}

		static UserData Target(Call c, string id)
		{
			var o = c.State.User(id) ?? throw new ApiException(ServerError.UserNotExist);
			if (o == c.User) { throw new ApiException(ServerError.InvalidArgument); }
			return o;
		}

		static void CheckRoom(UserData u, UserData o)
		{
			if (u.Friends.Contains(o.Id)) { throw new ApiException(ServerError.AlreadyFriends); }
			if (u.Friends.Count >= u.MaxFriend) { throw new ApiException(ServerError.MyFriendsFull); }
			if (o.Friends.Count >= o.MaxFriend) { throw new ApiException(ServerError.OpponentFriendsFull); }
		}

		/// <summary>Makes two players friends (dropping requests between them); the other player's rows go out with their next reply.</summary>
		static void Befriend(Call c, UserData o)
		{
			var st = c.State;
			var u = c.User;
			foreach (var pair in new[] { new[] { u, o }, new[] { o, u } })
			{
				if (pair[0].Requested.Remove(pair[1].Id))
				{
					c.AddRow("user_request_friend", Rows.RequestFriend(st, o, u, pair[0] == u ? 1 : 0, true));
					o.Push("user_request_friend", Rows.RequestFriend(st, u, o, pair[0] == o ? 1 : 0, true));
				}
			}
			u.Friends.Add(o.Id);
			o.Friends.Add(u.Id);
			c.AddRow("user_friend", Rows.Friend(st, o, u));
			c.AddRow("user", Rows.User(st, u));
			c.AddRow("user_status", Rows.Status(st, u));
			o.Push("user_friend", Rows.Friend(st, u, o));
			o.Push("user", Rows.User(st, o));
			o.Push("user_status", Rows.Status(st, o));
		}

		static Dictionary<string, object> RequestFriend(Call c)
		{
			var st = c.State;
			var u = c.User;
			var o = Target(c, c.Str("user_id"));
			CheckRoom(u, o);
			// A request already standing is answered "already" (the client's request handlers know no other code for it; 50 is the search's own code).
			if (u.Requested.Contains(o.Id)) { throw new ApiException(ServerError.AlreadyFriends); }
			if (st.Incoming(o).Count >= st.Cfg("max_request_friend_count")) { throw new ApiException(ServerError.FriendRequestToOpponentFull); }
			u.Requested.Add(o.Id);
			c.AddRow("user_request_friend", Rows.RequestFriend(st, o, u, 1));
			o.Push("user_request_friend", Rows.RequestFriend(st, u, o, 0));
			o.Push("user", Rows.User(st, o));
			o.Push("user_status", Rows.Status(st, o));
			return JsonTree.Dict();
		}

		static Dictionary<string, object> AcceptRequestFriend(Call c)
		{
			var o = Target(c, c.Str("user_id"));
			if (!o.Requested.Contains(c.User.Id)) { throw new ApiException(ServerError.NotBeenRequestFriend); }
			CheckRoom(c.User, o);
			Befriend(c, o);
			return JsonTree.Dict();
		}

		/// <summary>Withdraws the user's own requests (cancel) or turns down requests to the user (denied).</summary>
		static Dictionary<string, object> DropRequests(Call c, bool own)
		{
			var st = c.State;
			var u = c.User;
			var others = c.ListOf("user_id").Select(id => Target(c, JsonTree.Str(id))).ToList();
			if (others.Count == 0 || others.Any(o => !(own ? u.Requested.Contains(o.Id) : o.Requested.Contains(u.Id)))) { throw new ApiException(ServerError.NotBeenRequestFriend); }
			foreach (var o in others)
			{
				(own ? u : o).Requested.Remove(own ? o.Id : u.Id);
				c.AddRow("user_request_friend", Rows.RequestFriend(st, o, u, own ? 1 : 0, true));
				o.Push("user_request_friend", Rows.RequestFriend(st, u, o, own ? 0 : 1, true));
				o.Push("user_status", Rows.Status(st, o));
			}
			c.AddRow("user", Rows.User(st, u));
			c.AddRow("user_status", Rows.Status(st, u));
			return JsonTree.Dict("other_user", others.Select(o => (object)Rows.Other(st, o, u)).ToList());
		}

		static Dictionary<string, object> RejectFriend(Call c)
		{
			var st = c.State;
			var u = c.User;
			var o = Target(c, c.Str("user_id"));
			if (!u.Friends.Remove(o.Id)) { throw new ApiException(ServerError.NotAFriend); }
			o.Friends.Remove(u.Id);
			c.AddRow("user_friend", Rows.Friend(st, o, u, true));
			c.AddRow("user", Rows.User(st, u));
			o.Push("user_friend", Rows.Friend(st, u, o, true));
			o.Push("user", Rows.User(st, o));
			return JsonTree.Dict("other_user", new List<object> { Rows.Other(st, o, u) });
		}

		static Dictionary<string, object> SendFriendMessage(Call c)
		{
			var st = c.State;
			var o = Target(c, c.Str("user_id"));
			if (!c.User.Friends.Contains(o.Id)) { throw new ApiException(ServerError.NotAFriend); }
			var text = c.Str("message").Trim();
			if (text.Length == 0) { throw new ApiException(ServerError.EmptyString); }
			if (JsonTree.ListOf(st.Seed["banned_words"]).Any(w => text.Contains(JsonTree.Str(w)))) { throw new ApiException(ServerError.BannedWord); }
			var row = Rows.Other(st, c.User, o);
			row["id"] = st.NewId();
			row["message"] = text;
			row["delete_flag"] = 0L;
			o.Push("user_friend_message", row);
			return JsonTree.Dict("other_user", new List<object> { Rows.Other(st, o, c.User) });
		}

		static Dictionary<string, object> StartShakeGacha(Call c)
		{
			var o = Target(c, c.Str("user_id"));
			if (c.User.ShakeGachaToday >= c.State.Cfg("shake_gacha_count")) { throw new ApiException(ServerError.ShakeFiveTimesADay); }
			if (c.User.ShakenToday.Contains(o.Id)) { throw new ApiException(ServerError.ShakeWithUserOncePerDay); }
			c.User.ShakePartner = o.Id;
			o.ShakePartner = c.User.Id;
			c.AddRow("user_status", Rows.Status(c.State, c.User));
			return JsonTree.Dict("other_user", new List<object> { Rows.Other(c.State, o, c.User) });
		}

		/// <summary>The shake gacha (type 100) draws once for free with the partner the user started it with.</summary>
		static Dictionary<string, object> DrawShakeGacha(Call c)
		{
			var o = Target(c, c.Str("user_id"));
			if (c.User.ShakePartner != o.Id) { throw new ApiException(ServerError.ShakeGachaNotStarted); }
			var gacha = c.State.Rows("gachas").First(g => JsonTree.Long(g["type"]) == 100);
			if (c.User.Monsters.Count + 1 > c.User.MaxMonsterBox) { throw new ApiException(ServerError.BoxNotExist); }
			c.User.ShakePartner = "";
			c.User.ShakeGachaToday++;
			c.User.ShakeCount++;
			c.User.ShakenToday.Add(o.Id);
			var got = ShopRoutes.Draw(c, gacha, 1);
			c.AddRow("user_status", Rows.Status(c.State, c.User));
			c.AddRow("user", Rows.User(c.State, c.User));
			return JsonTree.Dict("get_monsters", got, "other_user", new List<object> { Rows.Other(c.State, o, c.User) });
		}

		/// <summary>Both phones of a started shake send it: the first makes them friends, the partner's then finds them friends.</summary>
		static Dictionary<string, object> ShakeFriend(Call c)
		{
			var o = Target(c, c.Str("user_id"));
			if (c.User.ShakeFriendPartner != o.Id) { throw new ApiException(ServerError.InvalidParams); }
			bool made = c.User.Friends.Contains(o.Id) && o.ShakeFriendPartner != c.User.Id;
			if (!made) { CheckRoom(c.User, o); }
			c.User.ShakeFriendPartner = "";
			c.User.ShakeCount++;
			if (!made) { Befriend(c, o); }
			return JsonTree.Dict();
		}

		static Dictionary<string, object> StartTrade(Call c)
		{
			var u = c.User;
			var m = u.Monster(c.Str("user_monster_id")) ?? throw new ApiException(ServerError.MonsterNotExist);
			if (m.Locked) { throw new ApiException(ServerError.MonsterLocked); }
			if (u.InParty(m.Id)) { throw new ApiException(ServerError.MonsterInParty); }
			if (c.Str("trade_user_id") == u.Id) { throw new ApiException(ServerError.TradeSameUser); }
			var o = Target(c, c.Str("trade_user_id"));
			if (u.ShakeTradeToday >= c.State.Cfg("shake_trade_count")) { throw new ApiException(ServerError.ShakeFiveTimesADay); }
			foreach (var old in c.State.Trades.Values.Where(t => t.UserId == u.Id && t.PartnerId == o.Id && !t.Done).ToList()) { c.State.Trades.Remove(old.Id); }
			var trade = new TradeData { Id = c.State.NewId(), UserId = u.Id, PartnerId = o.Id, MonsterId = m.Id };
			c.State.Trades[trade.Id] = trade;
			return JsonTree.Dict("user_trade_id", trade.Id);
		}

		/// <summary>Both sides started a trade with each other: the first to end it swaps the two monsters; each side ends its own trade once.</summary>
		static Dictionary<string, object> EndTrade(Call c)
		{
			var st = c.State;
			var u = c.User;
			if (!st.Trades.TryGetValue(c.Str("user_trade_id"), out var trade) || trade.UserId != u.Id || trade.PartnerId != c.Str("trade_user_id"))
			{
				throw new ApiException(ServerError.TradeNotExist);
			}
			if (trade.Ended) { throw new ApiException(ServerError.TradeAlready); }
			if (!trade.Done)
			{
				var o = st.Users[trade.PartnerId];
				var other = st.Trades.Values.FirstOrDefault(t => t.UserId == o.Id && t.PartnerId == u.Id && !t.Done) ?? throw new ApiException(ServerError.TradeNotExist);
				var mine = u.Monster(trade.MonsterId);
				var theirs = o.Monster(other.MonsterId);
				if (mine == null || theirs == null) { throw new ApiException(ServerError.TradeNotExist); }
				foreach (var move in new[] { new { From = u, To = o, M = mine }, new { From = o, To = u, M = theirs } })
				{
					var gone = Rows.Monster(st, move.M, true);
					move.From.Monsters.Remove(move.M);
					move.To.Monsters.Add(move.M);
					move.M.IsNew = true;
					move.M.IsFirst = move.To.Seen.Add(move.M.MonsterId);
					move.From.ShakeTradeToday++;
					if (move.From == u) { c.AddRow("user_monster", gone); } else { move.From.Push("user_monster", gone); }
					if (move.To == u) { c.AddRow("user_monster", Rows.Monster(st, move.M)); } else { move.To.Push("user_monster", Rows.Monster(st, move.M)); }
				}
				trade.Done = other.Done = true;
				trade.ReceivedId = theirs.Id;
				other.ReceivedId = mine.Id;
				o.Push("user_status", Rows.Status(st, o));
			}
			trade.Ended = true;
			var received = u.Monster(trade.ReceivedId);
			c.AddRow("user_status", Rows.Status(st, u));
			c.AddRow("user", Rows.User(st, u));
			return JsonTree.Dict("get_monster", received == null ? null : new List<object> { Rows.Monster(st, received) });
		}

		/// <summary>Rankings by type (battle score, raid damage, PvP points), among all players or friends, from an index, the top or around the user;
		/// my_index: the user's place in the rows sent (from 1; 0 when not among them), where the ranking screens look for their row.</summary>
		static Dictionary<string, object> GetRanking(Call c)
		{
			long type = c.Long("type"), count = Math.Max(0, c.Long("count"));
			var list = Rows.Ranked(c.State, c.User, type, c.Long("search_type") == 1);
			int me = list.IndexOf(c.User);
			long range = c.Long("range_type");
			long start = range == 1 ? 0 : range == 2 ? Math.Max(0, me - count / 2) : Math.Max(0, c.Long("index"));
			var page = list.Skip((int)start).Take((int)count).Select((o, i) => (object)Rows.Ranking(c.State, o, c.User, type, start + i + 1, Rows.Score(o, type))).ToList();
			long mine = me >= start && me < start + page.Count ? me - start + 1 : 0;
			return JsonTree.Dict("my_index", mine, "ranking_count", (long)list.Count, "ranking", page, "gift_url", c.State.Seed["ranking_gift_url"], "is_event", false);
		}
	}
}
