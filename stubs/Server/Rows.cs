// Stands in for the game's server: the rows and objects of the replies, in the layout the client's models parse.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalledexServer
{
	public static class Rows
	{
		static readonly string[] LeaderKeys = { "monster_id", "monster_model_id", "name", "type", "tribe", "level", "max_level", "experience",
			"next_experience", "now_experience_rate", "experience_rate", "hp", "hp_addition", "attack", "attack_addition", "defence",
			"defence_addition", "power_up_count", "skill_up_count", "element", "rarity", "cost", "gear", "sell_price", "material_experience" };
		static readonly string[] SkillKeys = { "tap_skill_id", "tap_skill_name", "tap_skill_type", "tap_skill_description", "ai_skill_id",
			"ai_skill_name", "ai_skill_type", "ai_skill_description", "leader_skill_id", "leader_skill_name", "leader_skill_description",
			"leader_skill_effect_value", "leader_skill_effect_type", "library_index" };

		static long Stat(Dictionary<string, object> m, string key, long level)
		{
			var a = JsonTree.ListOf(m[key]);
			long lo = JsonTree.Long(a[0]), hi = JsonTree.Long(a[1]), max = JsonTree.Long(m["max_level"]);
			return max > 1 ? lo + (hi - lo) * (Math.Min(level, max) - 1) / (max - 1) : lo;
		}

		static void Skills(ServerState st, Dictionary<string, object> m, Dictionary<string, object> r, string prefix)
		{
			foreach (var kind in new[] { "tap", "ai", "leader" })
			{
				var id = m == null ? "0" : JsonTree.Str(m[kind]);
				var skill = JsonTree.Obj(JsonTree.Get(JsonTree.Obj(JsonTree.Get(JsonTree.Obj(st.Seed["skills"]), kind)), id));
				r[prefix + kind + "_skill_id"] = id;
				foreach (var k in new[] { "name", "type", "description", "effect_name", "effect_value" }) { r[prefix + kind + "_skill_" + k] = JsonTree.Str(JsonTree.Get(skill, k)); }
				if (JsonTree.Str(JsonTree.Get(skill, "effect_type")) != "") { r[prefix + kind + "_skill_effect_type"] = JsonTree.Str(skill["effect_type"]); }
			}
		}

		/// <summary>The coins of a master monster's skill-up step (1..4; a later step costs the fourth's): the config's price times its rarity.</summary>
		public static long SkillUpCoin(ServerState st, Dictionary<string, object> m, long step) => st.Cfg("skill_up_coin_" + Math.Min(4, step)) * Math.Clamp(JsonTree.Long(m["rarity"]), 1, 7);

		/// <summary>§2 Monster: an owned monster (or, with Id "0", a master monster at a level for the picture book and line-ups).</summary>
		public static Dictionary<string, object> Monster(ServerState st, UserMonster um, bool deleted = false)
		{
			var m = st.MasterMonster(um.MonsterId);
			long lv = um.Level, max = JsonTree.Long(m["max_level"]), rarity = Math.Clamp(JsonTree.Long(m["rarity"]), 1, 7);
			long need = st.MonsterNeed(um.MonsterId, lv), next = lv >= max ? 0 : st.MonsterNeed(um.MonsterId, lv + 1);
			var r = JsonTree.Dict("id", um.Id, "monster_id", um.MonsterId, "monster_model_id", m["model"], "name", m["name"], "type", m["type"], "tribe", 0L,
				"level", lv, "max_level", max, "experience", um.Experience, "next_experience", next,
				"now_experience_rate", next == 0 ? 100 : (um.Experience - need) * 100 / Math.Max(1, next - need), "experience_rate", m["exp_rate"],
				"hp", Stat(m, "hp", lv), "hp_addition", um.HpPlus, "attack", Stat(m, "attack", lv), "attack_addition", um.AttackPlus,
				"defence", Stat(m, "defence", lv), "defence_addition", um.DefencePlus, "element", m["element"],
				"power_up_count", um.HpPlus + um.AttackPlus + um.DefencePlus, "skill_up_count", um.SkillUp, "max_skill_up_count", m["skill_max"],
				"skill_up_bonus_hp", st.Cfg("skill_up_bonus_hp_" + rarity) * um.SkillUp, "skill_up_bonus_atk", st.Cfg("skill_up_bonus_atk_" + rarity) * um.SkillUp,
				"skill_up_coin_1", SkillUpCoin(st, m, 1), "skill_up_coin_2", SkillUpCoin(st, m, 2), "skill_up_coin_3", SkillUpCoin(st, m, 3), "skill_up_coin_4", SkillUpCoin(st, m, 4), "rarity", m["rarity"], "cost", m["cost"], "gear", m["gear"],
				"sell_price", m["sell"], "material_experience", JsonTree.Long(m["material_exp"]) * lv, "library_index", m["library"],
				"is_new", um.IsNew, "is_first", um.IsFirst, "is_look", true, "locked", um.Locked, "delete_flag", deleted ? 1L : 0L);
			Skills(st, m, r, "");
			var evolve = JsonTree.Get(m, "evolve") as Dictionary<string, object>;
			var t = evolve == null ? null : st.MasterMonster(JsonTree.Str(evolve["to"]));
			r["evolution_coin"] = JsonTree.Long(JsonTree.Get(evolve, "coin"));
			r["evolution_monster_id"] = t == null ? "0" : JsonTree.Str(t["id"]);
			r["evolution_monster_model_id"] = JsonTree.Str(JsonTree.Get(t, "model"));
			r["evolution_name"] = JsonTree.Str(JsonTree.Get(t, "name"));
			foreach (var k in new[] { "type", "cost", "rarity" }) { r["evolution_" + k] = JsonTree.Long(JsonTree.Get(t, k)); }
			foreach (var k in new[] { "hp", "attack", "defence" })
			{
				r["evolution_" + k] = t == null ? 0 : Stat(t, k, 1);
				r["evolution_" + k + "_addition"] = r[k + "_addition"];
			}
			Skills(st, t, r, "evolution_");
			var items = JsonTree.ListOf(JsonTree.Get(evolve, "items"));
			for (int i = 0; i < 6; i++)
			{
				r["evolution_item_id" + (i + 1)] = i < items.Count ? JsonTree.Str(JsonTree.ListOf(items[i])[0]) : "0";
				r["evolution_item_count" + (i + 1)] = i < items.Count ? JsonTree.Long(JsonTree.ListOf(items[i])[1]) : 0L;
			}
			return r;
		}

		public static Dictionary<string, object> Item(ServerState st, string itemId, long count)
		{
			var r = new Dictionary<string, object>(st.Find("items", itemId, "item_id") ?? throw new ApiException(ServerError.ItemUnavailable));
			r["count"] = count;
			// The row stays when the last one is used (count 0), as the login tables hold a row for every item.
			r["delete_flag"] = 0L;
			return r;
		}

		/// <summary>The name and model a gift or reward shows: the item's, the monster's, or the coin's.</summary>
		public static string[] GiftLook(ServerState st, long kind, string giftId)
		{
			if (kind == 1) { var i = st.Find("items", giftId, "item_id"); return new[] { JsonTree.Str(JsonTree.Get(i, "name")), JsonTree.Str(JsonTree.Get(i, "item_model")) }; }
			if (kind == 3) { var m = st.MasterMonster(giftId); return new[] { JsonTree.Str(m["name"]), JsonTree.Str(m["model"]) }; }
			return new[] { JsonTree.Str(st.Seed["coin_name"]), JsonTree.Str(st.Seed["coin_model"]) };
		}

		public static Dictionary<string, object> Gift(ServerState st, UserData u, GiftData g, bool deleted = false)
		{
			var look = GiftLook(st, g.Kind, g.GiftId);
			return JsonTree.Dict("id", g.Id, "user_id", u.Id, "gift_id", g.GiftId, "gift_model_id", look[1], "name", look[0], "message", g.Message,
				"deadline", JsonTree.Time(g.Start.AddDays(JsonTree.Long(st.Seed["gift_days"]))), "start_date", JsonTree.Time(g.Start), "gift_kind", g.Kind, "count", g.Count,
				"gift_monster_level", g.Level, "indefinite_period", 0L, "delete_flag", deleted ? 1L : 0L);
		}

		public static IEnumerable<Dictionary<string, object>> Party(ServerState st, UserData u, long partyNo)
		{
			var party = u.Party(partyNo);
			for (int i = 0; i < st.Cfg("max_party_member_count"); i++)
			{
				var id = i < party.Length ? party[i] : null;
				yield return JsonTree.Dict("party_no", partyNo, "slot_no", (long)i, "user_monster_id", id ?? "0", "delete_flag", id == null ? 1L : 0L);
			}
		}

		/// <summary>Party rank as the client's GameHelper.GetRankNo counts it: rows of party_ranks whose value the party's strength reaches.</summary>
		public static long PartyRank(ServerState st, UserData u)
		{
			long hp = 0, attack = 0, skill = 0;
			foreach (var id in u.Party(u.PartyNo).Where(id => id != null))
			{
				var m = u.Monster(id);
				if (m == null) { continue; }
				var master = st.MasterMonster(m.MonsterId);
				hp += Stat(master, "hp", m.Level) + m.HpPlus;
				attack += Stat(master, "attack", m.Level) + m.AttackPlus;
				skill += m.SkillUp;
			}
			var total = (long)Math.Ceiling(hp + attack * (1 + skill / 20.0));
			return st.Rows("party_ranks").TakeWhile(r => total >= JsonTree.Long(r["value"])).Count();
		}

		public static string PartyRankName(ServerState st, long rank)
		{
			var ranks = st.Rows("party_ranks").ToList();
			return JsonTree.Str(ranks[(int)Math.Clamp(rank - 1, 0, ranks.Count - 1)]["name"]);
		}

		public static Dictionary<string, object> User(ServerState st, UserData u)
		{
			st.Regen(u);
			var level = st.UserLevel(u.Level);
			long max = JsonTree.Long(level["stamina"]);
			var leader = st.Leader(u);
			var lm = leader == null ? null : st.MasterMonster(leader.MonsterId);
			// Every feature tutorial's flag: 1 once done, else 0.
			var flags = new Dictionary<string, object>();
			foreach (var f in JsonTree.ListOf(st.Seed["tutorial_flags"])) { flags[JsonTree.Str(f)] = 0L; }
			foreach (var f in u.TutorialFlags) { flags[f.Key.ToString()] = f.Value; }
			return JsonTree.Dict("id", u.Id, "user_id", u.Id, "name", u.Name, "message", u.Message, "friend_code", u.FriendCode,
				"friend_count", u.Friends.Count.ToString(), "request_friend_count", st.Incoming(u).Count.ToString(), "level", u.Level, "party_no", u.PartyNo,
				"experience", u.Experience, "now_level_experience", level["exp"],
				"next_experience", u.Level >= st.MaxUserLevel ? level["exp"] : st.UserLevel(u.Level + 1)["exp"],
				"stamina", u.Stamina, "max_stamina", max, "recovery_time", JsonTree.Time(u.StaminaAt.AddSeconds(Math.Max(0, max - u.Stamina) * st.Cfg("recovery_interval"))),
				"cost", level["cost"], "coin", u.Coin, "gem", u.Gem, "gear", u.Gear, "friend_point", u.FriendPoint, "raid_point", u.RaidPoint,
				"pvp_point", u.PvpPoint, "party_rank", PartyRank(st, u), "monster_box_count", (long)u.Monsters.Count,
				"max_monster_box_count", u.MaxMonsterBox, "max_friend_count", u.MaxFriend,
				"leader_monster_id", leader == null ? "0" : leader.Id, "leader_monster_name", JsonTree.Str(JsonTree.Get(lm, "name")),
				"leader_monster_model_id", JsonTree.Str(JsonTree.Get(lm, "model")), "leader_monster_level", leader == null ? 0 : leader.Level,
				"leader_monster_type", JsonTree.Long(JsonTree.Get(lm, "type")), "tutorial_progress", u.TutorialProgress, "tutorial_flag", flags);
		}

		public static Dictionary<string, object> Status(ServerState st, UserData u)
		{
			return JsonTree.Dict("new_request_friend_count", (long)st.Incoming(u).Count, "shake_count", u.ShakeCount, "shake_people", (long)u.ShakenToday.Count,
				"shake_gacha_to_day", u.ShakeGachaToday, "shake_trade_to_day", u.ShakeTradeToday);
		}

		/// <summary>The outcome of the user's last raid fight, reported once; is_request_rescue: the user lost to their own boss and may still call for rescue.</summary>
		public static Dictionary<string, object> UserRaid(ServerState st, UserData u)
		{
			bool mayAsk = !u.RequestRescue && st.Raids.TryGetValue(u.RetryBossId, out var b) && b.SummonerId == u.Id && AliveStatus(st, b) == 1;
			return JsonTree.Dict("is_request_rescue", mayAsk, "retry_boss_id", u.RetryBossId, "result_boss_id", u.ResultBossId, "end_status", u.RaidEndStatus);
		}

		/// <summary>§2 OtherUser, and the superset Friend, RequestFriend, FriendMessage and RankingInfo parse: the user and the leader of their party.</summary>
		public static Dictionary<string, object> Other(ServerState st, UserData o, UserData viewer)
		{
			var leader = st.Leader(o);
			var m = Monster(st, leader ?? new UserMonster { Id = "0", MonsterId = JsonTree.Str(st.Rows("monsters").First()["id"]) });
			long rank = PartyRank(st, o);
			var r = JsonTree.Dict("id", o.Id, "user_id", o.Id, "name", o.Name, "message", o.Message, "friend_message", o.Message, "friend_code", o.FriendCode,
				"experience", o.Experience, "level", o.Level, "party_rank", rank, "party_rank_name", PartyRankName(st, rank),
				"is_friend", viewer != null && viewer.Friends.Contains(o.Id), "is_friend_sns", false, "latest_date", JsonTree.Time(o.LastSeen),
				"leader_id", m["id"], "creation_date", JsonTree.Time(o.LastSeen), "update_date", JsonTree.Time(st.Now),
				"leader_attack_name", m["tap_skill_name"], "leader_attack_skill_id", m["tap_skill_id"], "leader_attack_description", m["tap_skill_description"]);
			foreach (var k in LeaderKeys) { r["leader_" + k] = m[k]; }
			foreach (var k in SkillKeys) { if (m.ContainsKey(k)) { r[k] = m[k]; } }
			return r;
		}

		public static Dictionary<string, object> RequestFriend(ServerState st, UserData o, UserData viewer, long sender, bool deleted = false)
		{
			var r = Other(st, o, viewer);
			r["sender"] = sender;
			r["delete_flag"] = deleted ? 1L : 0L;
			return r;
		}

		public static Dictionary<string, object> Friend(ServerState st, UserData o, UserData viewer, bool deleted = false)
		{
			var r = Other(st, o, viewer);
			r["delete_flag"] = deleted ? 1L : 0L;
			return r;
		}

		public static Dictionary<string, object> Ranking(ServerState st, UserData o, UserData viewer, long type, long rank, long score)
		{
			var r = Other(st, o, viewer);
			r["type"] = type;
			r["ranking_id"] = type.ToString();
			r["rank"] = rank;
			r["score"] = score;
			r["high_score"] = score;
			return r;
		}

		public static string StageKey(Dictionary<string, object> s) { return JsonTree.Str(s["area"]) + "_" + JsonTree.Str(s["id"]) + "_" + JsonTree.Str(s["difficulty"]); }

		public static Dictionary<string, object> Area(ServerState st, string areaId) { return st.Find("areas", areaId) ?? throw new ApiException(ServerError.InvalidArgument); }

		/// <summary>Stages the user may play: a normal area's stage once the one before it (same difficulty) is cleared; event areas always.</summary>
		public static List<Dictionary<string, object>> OpenStages(ServerState st, UserData u)
		{
			var open = new List<Dictionary<string, object>>();
			var previousCleared = new Dictionary<long, bool>();
			foreach (var s in st.Rows("stages"))
			{
				long type = JsonTree.Long(Area(st, JsonTree.Str(s["area"]))["type"]), difficulty = JsonTree.Long(s["difficulty"]);
				bool cleared = u.Stages.TryGetValue(StageKey(s), out var rec) && rec.Clear;
				if (type == 1)
				{
					if (!previousCleared.TryGetValue(difficulty, out var before) || before) { open.Add(s); }
					previousCleared[difficulty] = cleared;
				}
				else if (type == 10) { open.Add(s); }
			}
			return open;
		}

		/// <summary>The user's and their friends' best scores on a stage, best first.</summary>
		public static List<KeyValuePair<UserData, long>> StageRanking(ServerState st, UserData u, string key)
		{
			return u.Friends.Select(st.User).Where(o => o != null).Append(u)
				.Where(o => o.Stages.ContainsKey(key)).Select(o => new KeyValuePair<UserData, long>(o, o.Stages[key].BestScore))
				.OrderByDescending(p => p.Value).ToList();
		}

		public static Dictionary<string, object> StageProgress(ServerState st, UserData u, Dictionary<string, object> s)
		{
			var area = Area(st, JsonTree.Str(s["area"]));
			var key = StageKey(s);
			u.Stages.TryGetValue(key, out var rec);
			var ranking = StageRanking(st, u, key);
			var rates = BingoRates(st, u, JsonTree.Str(s["area"]));
			var r = JsonTree.Dict("id", key, "area_id", s["area"], "area_name", area["name"], "area_pic", area["pic"], "area_type", area["type"],
				"stage_id", s["id"], "stage_difficulty", s["difficulty"], "stage_type", s["type"], "stage_stamina", s["stamina"],
				"stage_experience", s["experience"], "stage_wave_num", (long)JsonTree.ListOf(s["waves"]).Count, "stage_turn_num", s["turn"], "stage_coin", s["coin"],
				"stage_challenge_coin", s["challenge_coin"], "stage_drop_coin", Drops(s, "coin"), "stage_drop_experience", Drops(s, "exp"),
				"stage_recommended_party_rank", s["party_rank"], "display_priority", area["priority"], "event_flag", JsonTree.Long(area["type"]) == 1 ? 0L : 1L,
				"event_count", 0L, "bingo", (long)st.Rows("bingo").Count(b => JsonTree.Str(b["area_id"]) == JsonTree.Str(s["area"])),
				"index_ranking", (long)(ranking.FindIndex(p => p.Key == u) + 1), "campaign_type", 0L, "campaign_message", "",
				"campaign_termination_time", "", "campaign_stage_stamina", s["stamina"], "campaign_remaining_count", 0L,
				"bingo_achievement_rate", rates[0], "bingo_achievement_easy_rate", rates[1], "bingo_achievement_normal_rate", rates[2],
				"bingo_achievement_hard_rate", rates[3], "is_clear", rec != null && rec.Clear, "is_new", rec == null || !rec.Clear,
				"challenge_is_perfect", rec != null && rec.Perfect, "is_open", true);
			for (int i = 0; i < 3; i++)
			{
				r["ranking_name" + (i + 1)] = i < ranking.Count ? ranking[i].Key.Name : "";
				r["ranking_score" + (i + 1)] = i < ranking.Count ? ranking[i].Value : 0L;
			}
			return r;
		}

		public static long Drops(Dictionary<string, object> stage, string key)
		{
			return JsonTree.ListOf(stage["waves"]).Sum(w => JsonTree.Rows(JsonTree.Obj(w)["enemies"]).Sum(e => JsonTree.Long(JsonTree.Get(e, key))));
		}

		/// <summary>§2 StageInfo (mission payload "stage" and the result's "stage").</summary>
		public static Dictionary<string, object> StageInfo(Dictionary<string, object> s, string friendId)
		{
			var bgm = JsonTree.Str(s["bgm"]);
			return JsonTree.Dict("area_id", s["area"], "stage_id", s["id"], "name", s["name"], "normal_bgm", "bgm_battle_" + bgm + "_normal",
				"treasure_bgm", "bgm_battle_" + bgm + "_bonus", "boss_bgm", "bgm_battle_" + bgm + "_boss", "bg", s["bg"], "difficulty", s["difficulty"],
				"recommended_party_rank", s["party_rank"], "type", s["type"], "stamina", s["stamina"], "experience", s["experience"], "turn_num", s["turn"],
				"coin", s["coin"], "challenge_coin", s["challenge_coin"], "drop_coin", Drops(s, "coin"), "drop_experience", Drops(s, "exp"),
				"assistant_id", friendId);
		}

		public static long[] BingoRates(ServerState st, UserData u, string areaId)
		{
			var rates = new long[4];
			for (int d = 0; d <= 3; d++)
			{
				var cards = st.Rows("bingo").Where(b => JsonTree.Str(b["area_id"]) == areaId && (d == 0 || JsonTree.Long(b["difficult"]) == d)).ToList();
				long done = cards.Sum(b => u.Bingo.TryGetValue(JsonTree.Str(b["id"]), out var rec) ? rec.Condition.Count(c => c > 0) : 0);
				rates[d] = cards.Count == 0 ? 0 : done * 100 / (cards.Count * 9);
			}
			return rates;
		}

		public static Dictionary<string, object> Bingo(ServerState st, UserData u, Dictionary<string, object> card)
		{
			var rec = u.Bingo.TryGetValue(JsonTree.Str(card["id"]), out var b) ? b : new BingoRecord();
			var area = st.Find("areas", JsonTree.Str(card["area_id"]));
			var r = JsonTree.Dict("id", card["id"], "name", card["name"], "area_id", card["area_id"], "area_name", JsonTree.Str(JsonTree.Get(area, "name")),
				"complete_item_name", card["complete_item_name"], "type", card["type"], "difficult", card["difficult"], "bingo_index", card["bingo_index"],
				"achievement_count", (long)rec.Condition.Count(c => c > 0), "delete_flag", 0L);
			var rewards = JsonTree.ListOf(card["rewards"]);
			for (int n = 0; n < 7; n++)
			{
				var g = JsonTree.Obj(rewards[n]);
				var look = GiftLook(st, JsonTree.Long(g["kind"]), JsonTree.Str(g["id"]));
				r["gift_kind" + (n + 1)] = g["kind"]; r["gift_id" + (n + 1)] = g["id"]; r["gift_name" + (n + 1)] = look[0];
				r["gift_model_id" + (n + 1)] = look[1]; r["gift_count" + (n + 1)] = g["count"]; r["gift_monster_level" + (n + 1)] = JsonTree.Long(JsonTree.Get(g, "level"));
				r["reward_status" + (n + 1)] = rec.Reward[n];
			}
			var conditions = JsonTree.ListOf(card["conditions"]);
			for (int n = 0; n < 9; n++)
			{
				var c = JsonTree.Obj(conditions[n]);
				r["condition_type" + (n + 1)] = c["type"]; r["condition_text" + (n + 1)] = c["text"]; r["condition_count" + (n + 1)] = rec.Count[n];
				r["condition_target" + (n + 1)] = c["count"]; r["condition_status" + (n + 1)] = rec.Condition[n];
			}
			return r;
		}

		public static IEnumerable<Dictionary<string, object>> BingoCatalog(ServerState st, UserData u)
		{
			return st.Rows("bingo").GroupBy(b => JsonTree.Str(b["area_id"]) + "_" + JsonTree.Str(b["type"])).Select(g =>
			{
				var first = g.First();
				var rates = BingoRates(st, u, JsonTree.Str(first["area_id"]));
				return JsonTree.Dict("id", g.Key, "area_id", first["area_id"], "name", first["name"], "type", first["type"], "achievement_rate", rates[0],
					"achievement_rate_easy", rates[1], "achievement_rate_normal", rates[2], "achievement_rate_hard", rates[3], "delete_flag", 0L);
			});
		}

		public static long AliveStatus(ServerState st, RaidBoss b) { return b.Hp <= 0 ? 2 : st.Now > b.LastTime ? 3 : 1; }

		/// <summary>
		/// A boss as the user sees it: summon status 1 their own, 3 one they have hit, 2 one they were asked to rescue; the user's own boss
		/// comes as alive status 0 (None) while it holds the first row (the lowest status; see FirstRow), as the summon slot does otherwise:
		/// the raid menu skips the first row in its list and reads it for the summon and the first challenge, and lists the others.
		/// </summary>
		public static Dictionary<string, object> RaidInfo(ServerState st, UserData u, RaidBoss b)
		{
			var m = st.MasterMonster(b.MonsterId);
			var raid = JsonTree.Obj(st.Seed["raid"]);
			var left = b.LastTime - st.Now;
			if (left < TimeSpan.Zero) { left = TimeSpan.Zero; }
			return JsonTree.Dict("id", b.Id, "monster_id", b.MonsterId, "monster_model_id", m["model"], "name", m["name"],
				"summoner_name", st.Users[b.SummonerId].Name, "summon_status", b.SummonerId == u.Id ? 1L : b.Damage.ContainsKey(u.Id) ? 3L : 2L,
				"alive_status", FirstRow(st, u, b) ? 0L : AliveStatus(st, b), "level", b.Level, "hp", Math.Max(0, b.Hp), "max_hp", b.MaxHp, "normal_cost", raid["normal_cost"],
				"fullpower_cost", raid["fullpower_cost"], "last_time", JsonTree.Time(b.LastTime), "limit_time", new TimeSpan(left.Days, left.Hours, left.Minutes, left.Seconds).ToString("c"),
				"delete_flag", b.SummonerId == u.Id && b.EndShown ? 1L : 0L);
		}

		public static long SummonHp(ServerState st, UserData u)
		{
			var raid = JsonTree.Obj(st.Seed["raid"]);
			return JsonTree.Long(raid["hp"]) + JsonTree.Long(raid["hp_per_level"]) * (u.RaidLevel - 1);
		}

		/// <summary>The boss the user would summon next (id "0"), the first row; deleted while their own boss holds that row.</summary>
		public static Dictionary<string, object> SummonSlot(ServerState st, UserData u)
		{
			var raid = JsonTree.Obj(st.Seed["raid"]);
			var m = st.MasterMonster(JsonTree.Str(raid["boss"]));
			long hp = SummonHp(st, u), hours = JsonTree.Long(raid["hours"]);
			bool summoned = st.Raids.Values.Any(b => FirstRow(st, u, b));
			return JsonTree.Dict("id", "0", "monster_id", raid["boss"], "monster_model_id", m["model"], "name", m["name"], "summoner_name", u.Name, "summon_status", 0L,
				"alive_status", 0L, "level", u.RaidLevel, "hp", hp, "max_hp", hp, "normal_cost", raid["normal_cost"], "fullpower_cost", raid["fullpower_cost"],
				"last_time", JsonTree.Time(st.Now.AddHours(hours)), "limit_time", TimeSpan.FromHours(hours).ToString("c"), "delete_flag", summoned ? 1L : 0L);
		}

		public static IEnumerable<Dictionary<string, object>> RaidAttackers(ServerState st, RaidBoss b)
		{
			return b.Damage.Select(d => JsonTree.Dict("boss_id", b.Id, "user_id", d.Key, "user_name", st.Users[d.Key].Name, "damage", d.Value, "delete_flag", 0L));
		}

		/// <summary>Bosses a user sees: the ones they summoned and the ones they were asked to rescue.</summary>
		public static IEnumerable<RaidBoss> VisibleRaids(ServerState st, UserData u)
		{
			return st.Raids.Values.Where(b => b.SummonerId == u.Id || b.Rescuers.Contains(u.Id));
		}

		/// <summary>The user's own boss holds the first row (no summon slot) from its summon until check_info_raid has listed it once (the
		/// check that follows the summon, whose first row the first challenge reads); from then on the summon slot is the first row and
		/// the boss lists among the others, with its attack buttons, until the raid menu has shown its end.</summary>
		public static bool FirstRow(ServerState st, UserData u, RaidBoss b)
		{
			return b.SummonerId == u.Id && AliveStatus(st, b) == 1 && !b.Listed;
		}

		public static Dictionary<string, object> Gacha(ServerState st, UserData u, Dictionary<string, object> g)
		{
			var r = g.Where(p => p.Key != "pool" && p.Key != "pay").ToDictionary(p => p.Key, p => p.Value);
			long drawn = u.GachaCount.TryGetValue(JsonTree.Str(g["id"]), out var n) ? n : 0;
			r["draw_count"] = drawn;
			r["is_first_price"] = drawn == 0 && JsonTree.Long(g["first_price"]) != JsonTree.Long(g["price"]);
			r["time_limit"] = false;
			r["delete_flag"] = 0L;
			return r;
		}

		public static IEnumerable<Dictionary<string, object>> GachaMonsters(ServerState st, Dictionary<string, object> g)
		{
			foreach (var entry in JsonTree.ListOf(g["pool"]))
			{
				var monsterId = JsonTree.Str(JsonTree.ListOf(entry)[0]);
				var r = Monster(st, new UserMonster { Id = JsonTree.Str(g["id"]) + "_" + monsterId, MonsterId = monsterId });
				r["gacha_id"] = g["gacha_id"];
				yield return r;
			}
		}

		static readonly string[] ShopTextKeys = { "name", "description", "product_id", "gift_id", "gift_model_id", "item_icon", "bonus_icon_id",
			"add_gift_id1", "add_gift_id2", "add_gift_id3", "add_gift_model_id1", "add_gift_model_id2", "add_gift_model_id3" };
		static readonly string[] ShopNumberKeys = { "price", "gift_type", "gift_count", "gift_monster_level", "sale_gift_count", "count_limit",
			"add_gift_type1", "add_gift_type2", "add_gift_type3", "add_gift_count1", "add_gift_count2", "add_gift_count3",
			"add_gift_monster_level1", "add_gift_monster_level2", "add_gift_monster_level3" };

		public static Dictionary<string, object> ShopLineup(ServerState st, UserData u, Dictionary<string, object> s)
		{
			var r = new Dictionary<string, object>(s);
			if (!r.ContainsKey("bonus_icon_id")) { r["bonus_icon_id"] = "0"; }
			foreach (var k in ShopTextKeys) { if (!r.ContainsKey(k)) { r[k] = ""; } }
			foreach (var k in ShopNumberKeys) { if (!r.ContainsKey(k)) { r[k] = 0L; } }
			long limit = JsonTree.Long(r["count_limit"]);
			// Left of a limited row (0 = sold out, which the client hides); an unlimited row has no count (-1).
			r["last_count"] = limit > 0 ? limit - (u.ShopUsed.TryGetValue(JsonTree.Str(s["id"]), out var used) ? used : 0) : -1L;
			r["last_time"] = JsonTree.Time(st.Now.AddDays(JsonTree.Long(st.Seed["gift_days"])));
			r["count_limit"] = limit > 0;
			r["time_limit"] = false;
			r["delete_flag"] = 0L;
			return r;
		}

		public static IEnumerable<Dictionary<string, object>> EventInfo(ServerState st)
		{
			return st.Rows("events").Select(e =>
			{
				var r = new Dictionary<string, object>(e);
				r["last_time"] = JsonTree.Time(st.Now.Date.AddDays(JsonTree.Long(st.Seed["gift_days"])));
				r["delete_flag"] = 0L;
				return r;
			});
		}

		/// <summary>Scores by ranking type: 0 battle (best stage scores), 1 raid damage, 2 PvP points.</summary>
		public static long Score(UserData o, long type)
		{
			return type == 1 ? o.RaidScore : type == 2 ? o.PvpPoint : o.Stages.Values.Sum(s => s.BestScore);
		}

		public static List<UserData> Ranked(ServerState st, UserData u, long type, bool friendsOnly)
		{
			return st.Users.Values.Where(o => o.Created && (!friendsOnly || o == u || u.Friends.Contains(o.Id)))
				.OrderByDescending(o => Score(o, type)).ThenBy(o => long.Parse(o.Id)).ToList();
		}

		public static List<object> FriendRanking(ServerState st, UserData u, long type = 0)
		{
			var list = Ranked(st, u, type, true);
			return list.Select((o, i) => (object)Ranking(st, o, u, type, i + 1, Score(o, type))).ToList();
		}

		/// <summary>The user's row in a ranking's rows (from 0), as a result's before/after index reads it.</summary>
		public static long RankingIndex(List<object> ranking, UserData u)
		{
			return ranking.FindIndex(x => JsonTree.Str(JsonTree.Obj(x)["user_id"]) == u.Id);
		}

		public static void MyRanking(Call c)
		{
			for (long type = 0; type <= 2; type++)
			{
				var list = Ranked(c.State, c.User, type, false);
				c.AddRow("user_ranking", JsonTree.Dict("id", type.ToString(), "type", type, "ranking_id", type.ToString(), "rank", (long)(list.IndexOf(c.User) + 1),
					"score", Score(c.User, type), "delete_flag", 0L));
			}
		}

		/// <summary>Everything the client keeps about a user, as /login sends it.</summary>
		public static void All(Call c)
		{
			ServerState st = c.State;
			UserData u = c.User;
			c.AddRow("user", User(st, u));
			c.AddRow("user_status", Status(st, u));
			c.AddRow("user_raid", UserRaid(st, u));
			foreach (var m in u.Monsters) { c.AddRow("user_monster", Monster(st, m)); }
			for (long p = 0; p < st.Cfg("max_party_count"); p++) { foreach (var r in Party(st, u, p)) { c.AddRow("user_party", r); } }
			foreach (var r in st.Rows("party_ranks")) { c.AddRow("party_rank", r); }
			// Every item has a row, count 0 when none is held (the client lists only counts other than "0").
			foreach (var i in st.Rows("items")) { var id = JsonTree.Str(i["item_id"]); c.AddRow("user_item", Item(st, id, u.Item(id))); }
			foreach (var g in u.Gifts) { c.AddRow("user_gift_box", Gift(st, u, g)); }
			foreach (var m in u.MessageBox) { c.AddRow("user_message_box", m); }
			foreach (var f in u.Friends.Select(st.User).Where(o => o != null)) { c.AddRow("user_friend", Friend(st, f, u)); }
			foreach (var o in st.Incoming(u)) { c.AddRow("user_request_friend", RequestFriend(st, o, u, 0)); }
			foreach (var o in u.Requested.Select(st.User).Where(o => o != null)) { c.AddRow("user_request_friend", RequestFriend(st, o, u, 1)); }
			foreach (var s in OpenStages(st, u)) { c.AddRow("user_stage_progress", StageProgress(st, u, s)); }
			foreach (var e in EventInfo(st)) { c.AddRow("event_info", e); }
			foreach (var g in st.Rows("gachas")) { c.AddRow("gacha", Gacha(st, u, g)); foreach (var m in GachaMonsters(st, g)) { c.AddRow("gacha_monster", m); } }
			foreach (var s in st.Rows("shop")) { c.AddRow("shop_lineup", ShopLineup(st, u, s)); }
			foreach (var b in BingoCatalog(st, u)) { c.AddRow("bingo_catalog", b); }
			foreach (var b in st.Rows("bingo")) { c.AddRow("bingo", Bingo(st, u, b)); }
			var exp = JsonTree.ListOf(st.Seed["monster_exp"]);
			for (int i = 0; i < exp.Count; i++) { c.AddRow("monster_experience", JsonTree.Dict("id", (i + 1).ToString(), "level", (long)(i + 1), "need_experience", exp[i], "delete_flag", 0L)); }
			c.AddRow("raid_info", SummonSlot(st, u));
			foreach (var b in VisibleRaids(st, u)) { c.AddRow("raid_info", RaidInfo(st, u, b)); foreach (var a in RaidAttackers(st, b)) { c.AddRow("raid_attacker_info", a); } }
			MyRanking(c);
			foreach (var r in FriendRanking(st, u)) { c.AddRow("ranking_info", r); }
			c.AddRow("update_time", JsonTree.Dict("name", "raid_server_time", "time", JsonTree.Time(c.Now)));
		}
	}
}
