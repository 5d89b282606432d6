// Stands in for the game's server: raid bosses (summon, fight, rescue requests, cheers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalledexServer
{
	public static class RaidRoutes
	{
		public static void Map(Dictionary<string, Func<Call, Dictionary<string, object>>> r)
		{
			r["summon_raid"] = SummonRaid;
			r["start_raid"] = StartRaid;
			r["end_raid"] = EndRaid;
			r["get_rescuer"] = GetRescuer;
			r["request_rescue"] = RequestRescue;
			r["check_info_raid"] = CheckInfoRaid;
			r["push_bravo"] = PushBravo;
		}

		static Dictionary<string, object> Raid(Call c) { return JsonTree.Obj(c.State.Seed["raid"]); }

		static void RaidTables(Call c, RaidBoss b)
		{
			c.AddRow("raid_info", Rows.SummonSlot(c.State, c.User));
			c.AddRow("raid_info", Rows.RaidInfo(c.State, c.User, b));
			foreach (var a in Rows.RaidAttackers(c.State, b)) { c.AddRow("raid_attacker_info", a); }
			foreach (var id in b.Rescuers.Append(b.SummonerId).Where(id => id != c.User.Id))
			{
				var o = c.State.Users[id];
				o.Push("raid_info", Rows.RaidInfo(c.State, o, b));
				foreach (var a in Rows.RaidAttackers(c.State, b)) { o.Push("raid_attacker_info", a); }
			}
		}

		/// <summary>Summons a boss for a raid ticket; the boss grows a level with each one the user has beaten, and sometimes wakes up stronger.
		/// Asked again while that boss lives (the raid list built before the summon still offers it), it brings that boss back for its first
		/// challenge, with no ticket: the client sends a summon answered with any other error again and again.</summary>
		static Dictionary<string, object> SummonRaid(Call c)
		{
			var st = c.State;
			var u = c.User;
			var living = st.Raids.Values.FirstOrDefault(b => b.SummonerId == u.Id && Rows.AliveStatus(st, b) == 1);
			if (living != null) { living.Listed = false; RaidTables(c, living); return JsonTree.Dict("summon_raid", Rows.RaidInfo(st, u, living), "is_awake", living.Awake); }
			if (u.RaidTickets < 1) { throw new ApiException(ServerError.RaidTicketNotEnough); }
			u.RaidTickets--;
			var raid = Raid(c);
			bool awake = st.Rng.Next(100) < JsonTree.Long(raid["awake_rate"]);
			long hp = Rows.SummonHp(st, u) * (awake ? 2 : 1);
			var boss = new RaidBoss { Id = st.NewId(), MonsterId = JsonTree.Str(raid["boss"]), SummonerId = u.Id, Level = u.RaidLevel, Hp = hp, MaxHp = hp,
				Awake = awake, LastTime = c.Now.AddHours(JsonTree.Long(raid["hours"])) };
			st.Raids[boss.Id] = boss;
			u.RequestRescue = false;
			RaidTables(c, boss);
			c.AddRow("user_raid", Rows.UserRaid(st, u));
			return JsonTree.Dict("summon_raid", Rows.RaidInfo(st, u, boss), "is_awake", awake);
		}

		static RaidBoss Boss(Call c, string id)
		{
			if (!c.State.Raids.TryGetValue(id, out var b) || !Rows.VisibleRaids(c.State, c.User).Contains(b)) { throw new ApiException(ServerError.RaidNotFound); }
			long alive = Rows.AliveStatus(c.State, b);
			if (alive == 2) { throw new ApiException(ServerError.RaidAlreadyDead); }
			if (alive == 3) { throw new ApiException(ServerError.RaidAlreadyEscape); }
			return b;
		}

		/// <summary>A fight against a living boss costs stamina (more for a full-power attack); the boss is the one enemy of its wave, with the HP it has left.</summary>
		static Dictionary<string, object> StartRaid(Call c)
		{
			var b = Boss(c, c.Str("boss_id"));
			var raid = Raid(c);
			var helper = QuestRoutes.Helper(c, c.Str("friend_id"));
			var party = QuestRoutes.PartyMonsters(c, c.Long("party_no"), helper);
			QuestRoutes.Spend(c, JsonTree.Long(raid[c.Long("attack_type") == 1 ? "fullpower_cost" : "normal_cost"]));
			var stage = JsonTree.Obj(raid["stage"]);
			var payload = QuestRoutes.Payload(c, stage, party, helper == null ? "0" : helper.Id, e =>
			{
				e["monster_id"] = b.MonsterId; e["level"] = b.Level; e["hp"] = b.Hp; e["enemy_type"] = 3L;
				return e;
			});
			c.User.PartyNo = c.Long("party_no");
			c.User.Mission = new MissionData { AreaId = JsonTree.Str(stage["area"]), StageId = JsonTree.Str(stage["id"]), Difficulty = JsonTree.Long(stage["difficulty"]),
				PartyNo = c.User.PartyNo, FriendId = helper == null ? "0" : helper.Id, BossId = b.Id, AttackType = c.Long("attack_type"), Payload = payload };
			c.AddRow("user", Rows.User(c.State, c.User));
			return new Dictionary<string, object>(payload);
		}

		/// <summary>Applies the damage the fight reports (at most the HP left); a beaten boss pays raid points to everyone who hit it.</summary>
		static Dictionary<string, object> EndRaid(Call c)
		{
			var st = c.State;
			var u = c.User;
			var mission = u.Mission;
			if (mission == null || mission.BossId == null || mission.BossId != c.Str("boss_id")) { throw new ApiException(ServerError.InvalidParams); }
			var b = st.Raids[mission.BossId];
			var raid = Raid(c);
			var stage = JsonTree.Obj(raid["stage"]);
			u.Mission = null;
			var beforeRanking = Rows.FriendRanking(st, u, 1);
			long beforeLevel = u.Level, beforeExp = u.Experience, beforeScore = u.RaidScore;
			long damage = Rows.AliveStatus(st, b) == 1 ? Math.Clamp(c.Long("damage"), 0, b.Hp) : 0;
			b.Hp -= damage;
			b.Damage[u.Id] = (b.Damage.TryGetValue(u.Id, out var d) ? d : 0) + damage;
			u.RaidScore += damage;
			bool beaten = b.Hp <= 0;
			if (beaten)
			{
				st.Users[b.SummonerId].RaidLevel++;
				foreach (var id in b.Damage.Keys)
				{
					var o = st.Users[id];
					o.RaidPoint += JsonTree.Long(raid["raid_point"]);
					o.ResultBossId = b.Id;
					o.RetryBossId = b.Id; // the raid menu picks the row of the result's attackers by the retry id
					o.RaidEndStatus = b.Awake ? 2 : 1;
					if (o != u) { o.Push("user", Rows.User(st, o)); o.Push("user_raid", Rows.UserRaid(st, o)); }
				}
			}
			else { u.RetryBossId = b.Id; u.ResultBossId = b.Id; u.RaidEndStatus = 3; }

			long exp = JsonTree.Long(stage["experience"]);
			var oldMonsters = new List<object>();
			var newMonsters = new List<object>();
			foreach (var m in u.Party(mission.PartyNo).Where(id => id != null).Select(u.Monster).Where(m => m != null))
			{
				oldMonsters.Add(Rows.Monster(st, m));
				QuestRoutes.GainMonsterExperience(st, m, exp);
				newMonsters.Add(Rows.Monster(st, m));
				c.AddRow("user_monster", newMonsters.Last());
			}
			u.Coin = Math.Min(st.Cfg("max_coin_count"), u.Coin + JsonTree.Long(stage["coin"]));
			QuestRoutes.GainUserExperience(c, exp);
			var helper = st.User(mission.FriendId);
			RaidTables(c, b);
			c.AddRow("user", Rows.User(st, u));
			c.AddRow("user_raid", Rows.UserRaid(st, u));
			Rows.MyRanking(c);
			var afterRanking = Rows.FriendRanking(st, u, 1);
			var next = st.UserLevel(Math.Min(u.Level + 1, st.MaxUserLevel));
			long levelExp = JsonTree.Long(st.UserLevel(u.Level)["exp"]), nextExp = JsonTree.Long(next["exp"]);
			var reply = JsonTree.Dict("end_status", u.RaidEndStatus, "boss_id", b.Id, "new_monster", newMonsters, "old_monster", oldMonsters,
				"friend", helper == null ? null : Rows.Other(st, helper, u), "stage", Rows.StageInfo(stage, mission.FriendId),
				"result_info", JsonTree.Dict("before_level", beforeLevel, "before_experience", beforeExp, "after_level", u.Level, "after_experience", u.Experience,
					"before_index_ranking", Rows.RankingIndex(beforeRanking, u),
					"after_index_ranking", Rows.RankingIndex(afterRanking, u), "score", damage, "score_of_percent",
					b.MaxHp == 0 ? 0 : damage * 100 / b.MaxHp, "challenge_percent", 0L, "turn_percent", 0L, "combo_percent", 0L,
					"before_total_score", beforeScore, "after_total_score", u.RaidScore,
					"now_experience_rate", nextExp > levelExp ? (u.Experience - levelExp) * 100 / (nextExp - levelExp) : 100L, "remaining_turn", 0L,
					"challenge_coin", 0L, "before_challenge_coin", 0L, "after_challenge_coin", 0L),
				"before_ranking", beforeRanking, "after_ranking", afterRanking);
			QuestRoutes.LevelTables(c, reply, beforeLevel, u.Level);
			return reply;
		}

		static Dictionary<string, object> GetRescuer(Call c)
		{
			var counts = JsonTree.ListOf(Raid(c)["rescuers"]);
			var u = c.User;
			return JsonTree.Dict("max_friend_rescuer_count", counts[0], "max_other_rescuer_count", counts[1],
				"friend_rescuer", u.Friends.Select(c.State.User).Where(o => o != null).Take((int)JsonTree.Long(counts[0])).Select(o => (object)Rows.Other(c.State, o, u)).ToList(),
				"other_rescuer", c.State.Users.Values.Where(o => o.Created && o != u && !u.Friends.Contains(o.Id)).Take((int)JsonTree.Long(counts[1]))
					.Select(o => (object)Rows.Other(c.State, o, u)).ToList());
		}

		/// <summary>Asks players to help against the user's living boss, once per boss.</summary>
		static Dictionary<string, object> RequestRescue(Call c)
		{
			var st = c.State;
			var u = c.User;
			var b = st.Raids.Values.FirstOrDefault(x => x.SummonerId == u.Id && Rows.AliveStatus(st, x) == 1) ?? throw new ApiException(ServerError.RaidNotFound);
			if (u.RequestRescue) { throw new ApiException(ServerError.RaidAlreadyRequestRescue); }
			var rescuers = c.ListOf("rescuer_user_ids").Select(id => st.User(JsonTree.Str(id))).ToList();
			if (rescuers.Count == 0 || rescuers.Any(o => o == null || o == u)) { throw new ApiException(ServerError.UserNotExist); }
			u.RequestRescue = true;
			foreach (var o in rescuers) { b.Rescuers.Add(o.Id); }
			RaidTables(c, b);
			c.AddRow("user_raid", Rows.UserRaid(st, u));
			return JsonTree.Dict("request_users", rescuers.Select(o => (object)Rows.Other(st, o, u)).ToList());
		}

		static bool CanBravo(Call c) { return c.User.BravoAt.Date != c.Now.Date && Rows.VisibleRaids(c.State, c.User).Any(); }

		/// <summary>The user's raids, the cheers they got since the time the client last asked (body server_time), and the outcome of their last fight, once.</summary>
		static Dictionary<string, object> CheckInfoRaid(Call c)
		{
			var st = c.State;
			var u = c.User;
			c.AddRow("raid_info", Rows.SummonSlot(st, u));
			foreach (var b in Rows.VisibleRaids(st, u))
			{
				c.AddRow("raid_info", Rows.RaidInfo(st, u, b));
				foreach (var a in Rows.RaidAttackers(st, b)) { c.AddRow("raid_attacker_info", a); }
				b.Listed |= b.SummonerId == u.Id;
			}
			c.AddRow("user_raid", Rows.UserRaid(st, u));
			// The outcome goes once: the table row above (which the client reads) and the reply carry it, then it is cleared.
			if (u.RaidEndStatus != 3 && st.Raids.TryGetValue(u.ResultBossId, out var ended) && ended.SummonerId == u.Id) { ended.EndShown = true; }
			var retry = u.RetryBossId;
			u.RetryBossId = u.ResultBossId = "0";
			u.RaidEndStatus = 0;
			c.AddRow("update_time", JsonTree.Dict("name", "raid_server_time", "time", JsonTree.Time(c.Now)));
			var raid = Raid(c);
			var since = DateTime.TryParse(JsonTree.Str(JsonTree.Get(c.Body, "server_time")), out var t) ? t : DateTime.MinValue;
			return JsonTree.Dict("bravo_log", u.BravoLog.Where(e => DateTime.Parse(JsonTree.Str(e["time"])) > since).Cast<object>().ToList(), "can_bravo", CanBravo(c), "retry_boss_id", retry,
				"ticket_num", u.RaidTickets, "bingo_rate", Rows.BingoRates(st, u, JsonTree.Str(JsonTree.Obj(raid["stage"])["area"]))[0],
				"rank", (long)(Rows.Ranked(st, u, 1, false).IndexOf(u) + 1), "event_info_url", raid["event_info_url"],
				"campaign_info", raid["campaign_info"], "campaign_last_time", JsonTree.Time(c.Now.Date.AddDays(JsonTree.Long(st.Seed["gift_days"]))));
		}

		/// <summary>A cheer, once a day, to everyone in the user's raids; it shows in their cheer log.</summary>
		static Dictionary<string, object> PushBravo(Call c)
		{
			if (!CanBravo(c)) { throw new ApiException(ServerError.BravoNotEnough); }
			c.User.BravoAt = c.Now;
			var ids = Rows.VisibleRaids(c.State, c.User).SelectMany(b => b.Rescuers.Append(b.SummonerId)).Distinct().Where(id => id != c.User.Id);
			foreach (var id in ids) { c.State.Users[id].BravoLog.Add(JsonTree.Dict("id", c.State.NewId(), "name", c.User.Name, "time", JsonTree.Time(c.Now))); }
			return JsonTree.Dict();
		}
	}
}
