// Stands in for the game's server: missions (start, end, continue, resume), helpers and bingo progress.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace DalledexServer
{
	public static class QuestRoutes
	{
		public static void Map(Dictionary<string, Func<Call, Dictionary<string, object>>> r)
		{
			r["start_mission"] = StartMission;
			r["end_mission"] = EndMission;
			r["continue_mission"] = ContinueMission;
			r["load_mission_interruption"] = c => JsonTree.Dict("mission_interruption_data", Json.Serialize(Mission(c, false).Payload));
			r["save_replay"] = c => { Mission(c, false); return JsonTree.Dict(); };
			r["get_assistant"] = GetAssistant;
		}

		static MissionData Mission(Call c, bool raid)
		{
			var m = c.User.Mission;
			if (m == null || (m.BossId != null) != raid) { throw new ApiException(ServerError.InvalidParams); }
			return m;
		}

		/// <summary>The party's monsters in slot order, then the helper's leader (the battle makes the last unit the assistant).</summary>
		public static List<object> PartyMonsters(Call c, long partyNo, UserData helper)
		{
			var list = c.User.Party(partyNo).Where(id => id != null).Select(c.User.Monster).Where(m => m != null).Select(m => (object)Rows.Monster(c.State, m)).ToList();
			if (list.Count == 0) { throw new ApiException(ServerError.PartyMainAllRemove); }
			var lead = helper == null ? null : c.State.Leader(helper);
			if (lead != null) { list.Add(Rows.Monster(c.State, lead)); }
			return list;
		}

		public static UserData Helper(Call c, string friendId)
		{
			if (friendId == "" || friendId == "0") { return null; }
			var helper = c.State.User(friendId);
			if (helper == null || helper == c.User) { throw new ApiException(ServerError.UserNotExist); }
			return helper;
		}

		/// <summary>The mission payload of a stage: stage, waves, party, enemies per wave, items per wave.</summary>
		public static Dictionary<string, object> Payload(Call c, Dictionary<string, object> stage, List<object> party, string friendId, Func<Dictionary<string, object>, Dictionary<string, object>> enemyHook = null)
		{
			var waves = new List<object>();
			var enemies = new List<object>();
			var pops = new List<object>();
			var key = Rows.StageKey(stage);
			var seedWaves = JsonTree.ListOf(stage["waves"]);
			for (int i = 0; i < seedWaves.Count; i++)
			{
				var w = JsonTree.Obj(seedWaves[i]);
				var challenge = JsonTree.ListOf(w["challenge"]);
				var coins = JsonTree.ListOf(w["coin"]);
				var waveId = key + "_" + (i + 1);
				waves.Add(JsonTree.Dict("wave_group_id", waveId, "index", (long)i, "stage_editor_num", (long)(i + 1), "difficulty", stage["difficulty"],
					"small_coin", coins[0], "big_coin", coins[1], "type", w["type"], "challenge_type", challenge[0], "challenge_num", challenge[1],
					"getaway_turn", w["getaway"]));
				var list = new List<object>();
				var seedEnemies = JsonTree.ListOf(w["enemies"]);
				for (int j = 0; j < seedEnemies.Count; j++)
				{
					var e = JsonTree.Obj(seedEnemies[j]);
					var m = c.State.MasterMonster(JsonTree.Str(e["m"]));
					long level = JsonTree.Long(e["lv"]);
					var um = Rows.Monster(c.State, new UserMonster { Id = "0", MonsterId = JsonTree.Str(e["m"]), Level = level });
					var enemy = JsonTree.Dict("id", waveId + "_" + (j + 1), "enemy_id", waveId + "_" + (j + 1), "monster_id", m["id"], "monster_model_id", m["model"],
						"name", m["name"], "type", m["type"], "tribe", 0L, "level", level, "hp", um["hp"], "attack", um["attack"], "defence", um["defence"],
						"element", m["element"], "pop_wave", (long)i, "pop_index", JsonTree.Get(e, "pop") ?? (long)(j + 1), "enemy_type", e["type"],
						"drop_experience", JsonTree.Long(JsonTree.Get(e, "exp")), "drop_coin", JsonTree.Long(JsonTree.Get(e, "coin")), "drop_type", JsonTree.Long(JsonTree.Get(e, "drop")), "skill_up_count", 0L,
						"drop_item", JsonTree.Str(JsonTree.Get(e, "item")));
					list.Add(enemyHook == null ? enemy : enemyHook(enemy));
				}
				enemies.Add(list);
				pops.Add(JsonTree.ListOf(w["pop"]).Select(p => (object)JsonTree.Dict("pop_wave", (long)i, "pop_turn", JsonTree.ListOf(p)[0], "pop_type", JsonTree.ListOf(p)[1])).ToList());
			}
			return JsonTree.Dict("stage", new List<object> { Rows.StageInfo(stage, friendId) }, "wave_group", waves, "party_monsters", party,
				"enemy_monsters", enemies, "pop_items", pops);
		}

		public static void Spend(Call c, long stamina)
		{
			c.State.Regen(c.User);
			if (c.User.Stamina < stamina) { throw new ApiException(ServerError.StaminaNotEnough); }
			c.User.Stamina -= stamina;
		}

		static Dictionary<string, object> StartMission(Call c)
		{
			var st = c.State;
			var stage = st.Rows("stages").FirstOrDefault(s => JsonTree.Str(s["area"]) == c.Str("area_id") && JsonTree.Str(s["id"]) == c.Str("stage_id")
				&& JsonTree.Long(s["difficulty"]) == c.Long("difficulty")) ?? throw new ApiException(ServerError.InvalidArgument);
			long areaType = JsonTree.Long(Rows.Area(st, JsonTree.Str(stage["area"]))["type"]);
			if (areaType != 0 && !Rows.OpenStages(st, c.User).Contains(stage)) { throw new ApiException(ServerError.EventNotOpen); }
			var helper = Helper(c, c.Str("friend_id"));
			var party = PartyMonsters(c, c.Long("party_no"), helper);
			Spend(c, JsonTree.Long(stage["stamina"]));
			var payload = Payload(c, stage, party, helper == null ? "0" : helper.Id);
			c.User.PartyNo = c.Long("party_no");
			c.User.Mission = new MissionData { AreaId = c.Str("area_id"), StageId = c.Str("stage_id"), Difficulty = c.Long("difficulty"), PartyNo = c.User.PartyNo,
				FriendId = helper == null ? "0" : helper.Id, Payload = payload };
			c.AddRow("user", Rows.User(st, c.User));
			return new Dictionary<string, object>(payload);
		}

		/// <summary>A continue costs one continue drink (item "4") or else one gem.</summary>
		static Dictionary<string, object> ContinueMission(Call c)
		{
			var m = c.User.Mission ?? throw new ApiException(ServerError.InvalidParams);
			var item = JsonTree.Str(c.State.Seed["continue_item"]);
			if (c.User.Item(item) > 0) { c.State.Pay(c.User, item, 1); c.AddRow("user_item", Rows.Item(c.State, item, c.User.Item(item))); }
			else { c.State.Pay(c.User, "gem", 1); }
			c.AddRow("user", Rows.User(c.State, c.User));
			return JsonTree.Dict();
		}

		/// <summary>Adds experience to a user: level ups refill stamina. Returns the levels passed (before .. after).</summary>
		public static void GainUserExperience(Call c, long exp)
		{
			var u = c.User;
			u.Experience += exp;
			while (u.Level < c.State.MaxUserLevel && u.Experience >= JsonTree.Long(c.State.UserLevel(u.Level + 1)["exp"]))
			{
				u.Level++;
				c.State.Regen(u);
				u.Stamina = Math.Max(u.Stamina, JsonTree.Long(c.State.UserLevel(u.Level)["stamina"]));
			}
		}

		public static void GainMonsterExperience(ServerState st, UserMonster m, long exp)
		{
			long max = JsonTree.Long(st.MasterMonster(m.MonsterId)["max_level"]);
			m.Experience = Math.Min(m.Experience + exp, st.MonsterNeed(m.MonsterId, max));
			while (m.Level < max && m.Experience >= st.MonsterNeed(m.MonsterId, m.Level + 1)) { m.Level++; }
		}

		/// <summary>The level tables the result screen animates through: thresholds from the level before up to the one after.</summary>
		public static void LevelTables(Call c, Dictionary<string, object> reply, long before, long after)
		{
			var exp = new List<object>();
			var stamina = new List<object>();
			var cost = new List<object>();
			for (long l = before; l <= after + 1; l++)
			{
				var row = c.State.UserLevel(l);
				exp.Add(row["exp"]);
				stamina.Add(row["stamina"]);
				cost.Add(row["cost"]);
			}
			reply["level_experiences"] = exp;
			reply["level_stamina"] = stamina;
			reply["level_cost"] = cost;
		}

		static Dictionary<string, object> EndMission(Call c)
		{
			var st = c.State;
			var u = c.User;
			var mission = Mission(c, false);
			var result = c.Obj("result");
			if (JsonTree.Str(JsonTree.Get(result, "area_id")) != mission.AreaId || JsonTree.Str(JsonTree.Get(result, "stage_id")) != mission.StageId) { throw new ApiException(ServerError.InvalidParams); }
			var stage = st.Rows("stages").First(s => JsonTree.Str(s["area"]) == mission.AreaId && JsonTree.Str(s["id"]) == mission.StageId && JsonTree.Long(s["difficulty"]) == mission.Difficulty);
			u.Mission = null;
			var key = Rows.StageKey(stage);
			bool tutorial = JsonTree.Long(Rows.Area(st, mission.AreaId)["type"]) == 0;
			if (JsonTree.Long(stage["type"]) == 30)
			{
				if (!u.Stages.ContainsKey(key)) { u.Stages[key] = new StageRecord(); }
				u.Stages[key].Clear = true;
				c.AddRow("user_stage_progress", Rows.StageProgress(st, u, stage));
				return JsonTree.Dict("skit", true);
			}

			var enemies = JsonTree.ListOf(mission.Payload["enemy_monsters"]).SelectMany(JsonTree.ListOf).Select(JsonTree.Obj).ToDictionary(e => JsonTree.Str(e["id"]));
			var killed = c.ListOf("kill_enemy").Select(JsonTree.Obj).Where(k => JsonTree.Long(JsonTree.Get(k, "kill")) == 1 && enemies.ContainsKey(JsonTree.Str(JsonTree.Get(k, "enemy_id"))))
				.Select(k => enemies[JsonTree.Str(k["enemy_id"])]).Distinct().ToList();
			var waves = JsonTree.ListOf(mission.Payload["wave_group"]).Select(JsonTree.Obj).ToList();
			var reported = c.ListOf("wave").Select(JsonTree.Obj).ToDictionary(w => JsonTree.Str(JsonTree.Get(w, "wave_group_id")), w => JsonTree.Long(JsonTree.Get(w, "clear_challenge")));
			// The client reports a met challenge as 1 (BattleReport.ChallengeClear); the reply marks it cleared as 2.
			var clearChallenge = waves.Select(w => (object)JsonTree.Dict("clear_challenge", reported.TryGetValue(JsonTree.Str(w["wave_group_id"]), out var cc) && cc == 1 ? 2L : 1L,
				"challenge_type", w["challenge_type"], "challenge_num", w["challenge_num"])).ToList();
			long challenges = clearChallenge.Count(x => JsonTree.Long(JsonTree.Obj(x)["clear_challenge"]) == 2);
			bool perfect = challenges == waves.Count;

			// The coins the result shows: the stage's drop coins (its "drop_coin") and the challenges' bonus coins.
			long coin = Rows.Drops(stage, "coin") + challenges * JsonTree.Long(stage["challenge_coin"]);
			long exp = JsonTree.Long(stage["experience"]) + killed.Sum(e => JsonTree.Long(e["drop_experience"]));
			long turnNum = JsonTree.Long(stage["turn"]), turn = JsonTree.Long(JsonTree.Get(result, "turn")), combo = JsonTree.Long(JsonTree.Get(result, "max_combo"));
			long challengePercent = waves.Count == 0 ? 0 : challenges * 100 / waves.Count;
			long turnPercent = Math.Clamp((turnNum - turn) * 100 / Math.Max(1, turnNum), 0, 100);
			long comboPercent = Math.Min(100, combo * 10);
			long score = challengePercent * st.Cfg("multiply_challenge_percent") + turnPercent * st.Cfg("multiply_turn_percent")
				+ comboPercent * st.Cfg("multiply_combo_percent") + (perfect ? st.Cfg("add_challenge_perfect") : 0);
			long maxScore = 100 * (st.Cfg("multiply_challenge_percent") + st.Cfg("multiply_turn_percent") + st.Cfg("multiply_combo_percent")) + st.Cfg("add_challenge_perfect");

			var beforeRanking = Rows.FriendRanking(st, u);
			long beforeTotal = Rows.Score(u, 0), beforeLevel = u.Level, beforeExp = u.Experience;
			var oldMonsters = new List<object>();
			var newMonsters = new List<object>();
			foreach (var id in u.Party(mission.PartyNo).Where(id => id != null))
			{
				var m = u.Monster(id);
				if (m == null) { continue; }
				oldMonsters.Add(Rows.Monster(st, m));
				GainMonsterExperience(st, m, exp);
				var row = Rows.Monster(st, m);
				newMonsters.Add(row);
				c.AddRow("user_monster", row);
			}

			var getMonster = new List<object>();
			var getItem = new List<object>();
			var treasures = new List<object>();
			foreach (var e in killed)
			{
				long drop = JsonTree.Long(e["drop_type"]);
				if (drop == 1)
				{
					if (u.Monsters.Count < u.MaxMonsterBox)
					{
						var m = st.AddMonster(u, JsonTree.Str(e["monster_id"]));
						m.Level = JsonTree.Long(e["level"]);
						m.Experience = st.MonsterNeed(m.MonsterId, m.Level);
						getMonster.Add(Rows.Monster(st, m));
						c.AddRow("user_monster", Rows.Monster(st, m));
					}
					else
					{
						st.AddGift(u, 3, JsonTree.Str(e["monster_id"]), 1, JsonTree.Long(e["level"]), JsonTree.Str(st.Seed["box_full_message"]));
						c.AddRow("user_gift_box", Rows.Gift(st, u, u.Gifts.Last()));
					}
				}
				else if ((drop == 2 || drop == 3) && JsonTree.Str(e["drop_item"]) != "")
				{
					var item = JsonTree.Str(e["drop_item"]);
					u.Items[item] = u.Item(item) + 1;
					(drop == 2 ? getItem : treasures).Add(Rows.Item(st, item, 1));
					c.AddRow("user_item", Rows.Item(st, item, u.Items[item]));
				}
			}

			u.Coin = Math.Min(u.Coin + coin, st.Cfg("max_coin_count"));
			GainUserExperience(c, exp);
			if (!u.Stages.TryGetValue(key, out var rec)) { u.Stages[key] = rec = new StageRecord(); }
			rec.Clear = true;
			rec.Perfect |= perfect;
			rec.BestScore = Math.Max(rec.BestScore, score);

			var helper = st.User(mission.FriendId);
			Dictionary<string, object> friend = null;
			if (helper != null)
			{
				bool isFriend = u.Friends.Contains(helper.Id);
				long point = JsonTree.Long(st.Seed[isFriend ? "friend_point_friend" : "friend_point_other"]);
				u.FriendPoint += point;
				helper.FriendPoint += point;
				helper.HelperName = u.Name;
				helper.HelperCount++;
				helper.HelperPoint += point;
				friend = Rows.Other(st, helper, u);
			}

			Progress(c, stage, JsonTree.Dict("clear", 1L, "perfect", perfect ? 1L : 0L, "coin", coin, "defeat", (long)killed.Count,
				"treasure", (long)treasures.Count, "monster", (long)getMonster.Count, "combo", combo, "chain", JsonTree.Long(JsonTree.Get(result, "chain_count"))));
			if (!tutorial) { foreach (var s in Rows.OpenStages(st, u)) { c.AddRow("user_stage_progress", Rows.StageProgress(st, u, s)); } }
			c.AddRow("user", Rows.User(st, u));
			Rows.MyRanking(c);
			var afterRanking = Rows.FriendRanking(st, u);
			foreach (var row in afterRanking) { c.AddRow("ranking_info", row); }

			// The result's three treasure boxes: the chosen one shows the treasure gained, the other two items of the master (not gained).
			var boxes = treasures.Count == 0 ? null : treasures.Concat(st.Rows("items").Select(i => JsonTree.Str(i["item_id"])).Where(id => treasures.All(t => JsonTree.Str(JsonTree.Obj(t)["item_id"]) != id))
				.Take(2).Select(id => (object)Rows.Item(st, id, 1))).ToList();
			var next = u.Level >= st.MaxUserLevel ? st.UserLevel(u.Level) : st.UserLevel(u.Level + 1);
			long levelExp = JsonTree.Long(st.UserLevel(u.Level)["exp"]), nextExp = JsonTree.Long(next["exp"]);
			var reply = JsonTree.Dict("new_monster", newMonsters, "old_monster", oldMonsters, "friend", friend, "stage", Rows.StageInfo(stage, mission.FriendId),
				"result_info", JsonTree.Dict("before_level", beforeLevel, "before_experience", beforeExp, "after_level", u.Level, "after_experience", u.Experience,
					"before_index_ranking", Rows.RankingIndex(beforeRanking, u), "after_index_ranking", Rows.RankingIndex(afterRanking, u),
					"score", score, "score_of_percent", score * 100 / Math.Max(1, maxScore), "challenge_percent", challengePercent,
					"turn_percent", turnPercent, "combo_percent", comboPercent, "before_total_score", beforeTotal, "after_total_score", Rows.Score(u, 0),
					"now_experience_rate", nextExp > levelExp ? (u.Experience - levelExp) * 100 / (nextExp - levelExp) : 100L,
					"remaining_turn", Math.Max(0, turnNum - turn), "challenge_coin", challenges * JsonTree.Long(stage["challenge_coin"]),
					// The challenges' bonus coins (the result counts them up to this total); no perfect bonus adds to them here.
					"before_challenge_coin", challenges * JsonTree.Long(stage["challenge_coin"]), "after_challenge_coin", challenges * JsonTree.Long(stage["challenge_coin"])),
				"before_ranking", beforeRanking, "after_ranking", afterRanking, "treasures", boxes,
				"get_monster", getMonster.Count > 0 ? getMonster : null, "clear_challenge", clearChallenge, "get_item", getItem);
			LevelTables(c, reply, beforeLevel, u.Level);
			return reply;
		}

		/// <summary>Helpers: friends first, then other players near the user's level.</summary>
		static Dictionary<string, object> GetAssistant(Call c)
		{
			var st = c.State;
			var u = c.User;
			var friends = u.Friends.Select(st.User).Where(o => o != null).Take((int)st.Cfg("selected_need_friend_number"));
			var others = st.Users.Values.Where(o => o.Created && o != u && !u.Friends.Contains(o.Id)
				&& o.Level <= u.Level + st.Cfg("selected_upper_level") && o.Level >= u.Level - st.Cfg("selected_lower_level"))
				.Take((int)st.Cfg("selected_need_other_number"));
			return JsonTree.Dict("friend_assistant", friends.Select(o => (object)Rows.Other(st, o, u)).ToList(),
				"other_assistant", others.Select(o => (object)Rows.Other(st, o, u)).ToList());
		}

		static readonly Dictionary<long, string> StageConditions = new Dictionary<long, string> { { 1, "clear" }, { 2, "perfect" }, { 5, "clear" },
			{ 6, "perfect" }, { 7, "coin" }, { 8, "defeat" }, { 9, "treasure" }, { 10, "monster" }, { 11, "combo" } };
		static readonly Dictionary<long, string> RecordConditions = new Dictionary<long, string> { { 100, "clear" }, { 101, "perfect" },
			{ 104, "coin" }, { 105, "defeat" }, { 106, "treasure" }, { 110, "chain" }, { 111, "combo" }, { 112, "combo" } };
		// The conditions of the lines paying rewards 1-6, as the card places them (BingoGetDetailControl): squares 1-9 hold conditions
		// 6, 4, 8, 2, 1, 3, 7, 5, 9; row 2 pays reward 1, column 2 reward 2, column 1 reward 3, row 1 reward 4, column 3 reward 5, row 3 reward 6.
		static readonly int[][] Lines = { new[] { 0, 1, 2 }, new[] { 0, 3, 4 }, new[] { 1, 5, 6 }, new[] { 3, 5, 7 }, new[] { 2, 7, 8 }, new[] { 4, 6, 8 } };

		/// <summary>Counts a cleared stage into the bingo cards: conditions that reach their count clear (1); a full row or column (rewards 1-6) and the whole card (reward 7) send their reward to the gift box.</summary>
		public static void Progress(Call c, Dictionary<string, object> stage, Dictionary<string, object> stats)
		{
			var st = c.State;
			foreach (var card in st.Rows("bingo"))
			{
				bool areaCard = JsonTree.Str(card["area_id"]) == JsonTree.Str(stage["area"]) && JsonTree.Long(card["difficult"]) == JsonTree.Long(stage["difficulty"]);
				if (!c.User.Bingo.TryGetValue(JsonTree.Str(card["id"]), out var rec)) { c.User.Bingo[JsonTree.Str(card["id"])] = rec = new BingoRecord(); }
				bool changed = false;
				var conditions = JsonTree.ListOf(card["conditions"]);
				for (int n = 0; n < 9; n++)
				{
					var cond = JsonTree.Obj(conditions[n]);
					long type = JsonTree.Long(cond["type"]), target = JsonTree.Long(JsonTree.Get(cond, "target"));
					string stat = null;
					if (rec.Condition[n] != 0 || !((areaCard && StageConditions.TryGetValue(type, out stat)) || RecordConditions.TryGetValue(type, out stat))) { continue; }
					if ((type == 1 || type == 2) && target != JsonTree.Long(stage["id"])) { continue; }
					rec.Count[n] = type == 112 ? Math.Max(rec.Count[n], JsonTree.Long(stats[stat])) : rec.Count[n] + JsonTree.Long(stats[stat]);
					if (rec.Count[n] >= JsonTree.Long(cond["count"])) { rec.Condition[n] = 1; changed = true; }
				}
				if (!changed) { continue; }
				var rewards = JsonTree.ListOf(card["rewards"]);
				for (int line = 0; line < 7; line++)
				{
					bool done = line < 6 ? Lines[line].All(n => rec.Condition[n] > 0) : rec.Condition.All(s => s > 0);
					if (!done || rec.Reward[line] != 0) { continue; }
					rec.Reward[line] = 1;
					var g = JsonTree.Obj(rewards[line]);
					st.AddGift(c.User, JsonTree.Long(g["kind"]), JsonTree.Str(g["id"]), JsonTree.Long(g["count"]), Math.Max(1, JsonTree.Long(JsonTree.Get(g, "level"))), JsonTree.Str(card["name"]));
					c.AddRow("user_gift_box", Rows.Gift(st, c.User, c.User.Gifts.Last()));
				}
				c.AddRow("bingo", Rows.Bingo(st, c.User, card));
			}
			foreach (var b in Rows.BingoCatalog(st, c.User)) { c.AddRow("bingo_catalog", b); }
		}

		/// <summary>A new day: the daily cards (type 3) start again.</summary>
		public static void NewDailyBingo(Call c)
		{
			foreach (var card in c.State.Rows("bingo").Where(b => JsonTree.Long(b["type"]) == 3))
			{
				c.User.Bingo[JsonTree.Str(card["id"])] = new BingoRecord();
				c.AddRow("bingo", Rows.Bingo(c.State, c.User, card));
			}
		}
	}
}
