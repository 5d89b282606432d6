// Stands in for the game's server: the monster box (locks, parties, power-up, skill-up, evolution, selling, picture book) and items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalledexServer
{
	public static class MonsterRoutes
	{
		public static void Map(Dictionary<string, Func<Call, Dictionary<string, object>>> r)
		{
			r["change_monster_flag"] = ChangeMonsterFlag;
			r["change_party"] = ChangeParty;
			r["strengthen_monster"] = StrengthenMonster;
			r["strengthen_skill"] = StrengthenSkill;
			r["evolve_monster"] = EvolveMonster;
			r["sell_monster"] = SellMonster;
			r["get_monster_growth"] = GetMonsterGrowth;
			r["get_monster_library"] = c => Library(c, m => Rows.Monster(c.State, m));
			r["quick_monster_library"] = c => Library(c, m =>
			{
				var row = Rows.Monster(c.State, m);
				return JsonTree.Dict("id", row["id"], "monster_model_id", row["monster_model_id"], "tap_skill_id", row["tap_skill_id"], "type", row["type"],
					"element", row["element"], "rarity", row["rarity"], "cost", row["cost"], "library_index", row["library_index"], "is_look", row["is_look"]);
			});
			r["get_test_monster"] = GetTestMonster;
			r["use_item"] = UseItem;
		}

		/// <summary>The user's monsters with these ids; every id must be owned, none twice.</summary>
		static List<UserMonster> Owned(Call c, IEnumerable<object> ids, bool free)
		{
			var list = new List<UserMonster>();
			foreach (var id in ids.Select(JsonTree.Str))
			{
				var m = c.User.Monster(id) ?? throw new ApiException(ServerError.MonsterNotExist);
				if (list.Contains(m)) { throw new ApiException(ServerError.StrengthenMaterialDuplicate); }
				if (free && m.Locked) { throw new ApiException(ServerError.MonsterLocked); }
				if (free && c.User.InParty(m.Id)) { throw new ApiException(ServerError.MonsterInParty); }
				list.Add(m);
			}
			return list;
		}

		static void Remove(Call c, IEnumerable<UserMonster> monsters)
		{
			foreach (var m in monsters)
			{
				c.AddRow("user_monster", Rows.Monster(c.State, m, true));
				c.User.Monsters.Remove(m);
			}
		}

		static Dictionary<string, object> ChangeMonsterFlag(Call c)
		{
			long flag = c.Long("flag");
			if (flag != 1 && flag != 2) { throw new ApiException(ServerError.InvalidArgument); }
			foreach (var m in Owned(c, c.ListOf("monster_ids"), false))
			{
				m.Locked = flag == 1;
				m.IsNew = false;
				c.AddRow("user_monster", Rows.Monster(c.State, m));
			}
			return JsonTree.Dict();
		}

		static Dictionary<string, object> ChangeParty(Call c)
		{
			var st = c.State;
			long no = c.Long("party_no"), size = st.Cfg("max_party_member_count");
			if (no < 0 || no >= st.Cfg("max_party_count")) { throw new ApiException(ServerError.ChangePartyMaxCountOver); }
			var slots = new string[size];
			foreach (var member in c.ListOf("party_member").Select(JsonTree.Obj))
			{
				long slot = JsonTree.Long(JsonTree.Get(member, "slot_no"));
				var id = JsonTree.Str(JsonTree.Get(member, "user_monster_id"));
				if (slot < 0 || slot >= size) { throw new ApiException(ServerError.ChangePartyMaxCountOver); }
				if (c.User.Monster(id) == null) { throw new ApiException(ServerError.MonsterNotExist); }
				if (slots.Contains(id)) { throw new ApiException(ServerError.ChangePartyDuplicate); }
				slots[slot] = id;
			}
			if (slots.All(s => s == null)) { throw new ApiException(ServerError.PartyMainAllRemove); }
			if (slots[0] == null) { throw new ApiException(ServerError.PartyLeaderRemove); }
			long cost = slots.Where(s => s != null).Sum(s => JsonTree.Long(st.MasterMonster(c.User.Monster(s).MonsterId)["cost"]));
			if (cost > JsonTree.Long(st.UserLevel(c.User.Level)["cost"])) { throw new ApiException(ServerError.ChangePartyCostOver); }
			c.User.Parties[no] = slots;
			foreach (var row in Rows.Party(st, c.User, no)) { c.AddRow("user_party", row); }
			c.AddRow("user", Rows.User(st, c.User));
			return JsonTree.Dict();
		}

		/// <summary>Power-up as the client previews it: materials give their material experience (x1.25 on the same element), cost half of it in coins, and pass on their HP/attack additions; a roll can double or halve again the experience.</summary>
		static Dictionary<string, object> StrengthenMonster(Call c)
		{
			var st = c.State;
			var u = c.User;
			var baseMonster = u.Monster(c.Str("base_monster_id")) ?? throw new ApiException(ServerError.MonsterNotExist);
			var master = st.MasterMonster(baseMonster.MonsterId);
			var materials = Owned(c, c.ListOf("material_monster_ids"), true);
			if (materials.Count == 0 || materials.Contains(baseMonster)) { throw new ApiException(ServerError.InvalidArgument); }
			if (materials.Count > st.Cfg("max_material_count")) { throw new ApiException(ServerError.StrengthenMaxMaterialCountOver); }
			if (baseMonster.Level >= JsonTree.Long(master["max_level"])) { throw new ApiException(ServerError.StrengthenMaxLv); }
			long raw = 0;
			double exp = 0;
			foreach (var m in materials)
			{
				var mm = st.MasterMonster(m.MonsterId);
				long materialExp = JsonTree.Long(mm["material_exp"]) * m.Level;
				raw += materialExp;
				exp += JsonTree.Long(mm["element"]) == JsonTree.Long(master["element"]) ? Math.Ceiling(materialExp * 1.25) : materialExp;
			}
			st.Pay(u, "coin", (long)Math.Ceiling(raw / 2.0));
			int roll = st.Rng.Next(100);
			long rank = roll < 5 ? 3 : roll < 20 ? 2 : 1;
			QuestRoutes.GainMonsterExperience(st, baseMonster, (long)(exp * (rank == 3 ? 2 : rank == 2 ? 1.5 : 1)));
			baseMonster.HpPlus = Math.Min(st.Cfg("max_hp_addition"), baseMonster.HpPlus + materials.Sum(m => m.HpPlus));
			baseMonster.AttackPlus = Math.Min(st.Cfg("max_attack_addition"), baseMonster.AttackPlus + materials.Sum(m => m.AttackPlus));
			baseMonster.DefencePlus = Math.Min(st.Cfg("max_defence_addition"), baseMonster.DefencePlus + materials.Sum(m => m.DefencePlus));
			Remove(c, materials);
			var row = Rows.Monster(st, baseMonster);
			c.AddRow("user_monster", row);
			c.AddRow("user", Rows.User(st, u));
			return JsonTree.Dict("success_rank", rank, "result_monster", new List<object> { row });
		}

		/// <summary>Skill-up: each material of the base's element (and tribe, 0 for all here), as the client offers them (MonsterBoxData.SkillUpMatMonsterCheck), raises the skill one step, up to the monster's maximum, for the coins of the step it reaches (rows' skill_up_coin_1..4).</summary>
		static Dictionary<string, object> StrengthenSkill(Call c)
		{
			var st = c.State;
			var baseMonster = c.User.Monster(c.Str("base_monster_id")) ?? throw new ApiException(ServerError.MonsterNotExist);
			var master = st.MasterMonster(baseMonster.MonsterId);
			var materials = Owned(c, c.ListOf("material_monster_id"), true);
			if (materials.Count == 0 || materials.Contains(baseMonster)) { throw new ApiException(ServerError.InvalidArgument); }
			if (materials.Any(m => JsonTree.Long(st.MasterMonster(m.MonsterId)["element"]) != JsonTree.Long(master["element"]))) { throw new ApiException(ServerError.NotSameMonsterType); }
			if (baseMonster.SkillUp + materials.Count > JsonTree.Long(master["skill_max"])) { throw new ApiException(ServerError.MaxSkillUpOver); }
			st.Pay(c.User, "coin", Enumerable.Range(1, materials.Count).Sum(i => Rows.SkillUpCoin(st, master, baseMonster.SkillUp + i)));
			baseMonster.SkillUp += materials.Count;
			Remove(c, materials);
			var row = Rows.Monster(st, baseMonster);
			c.AddRow("user_monster", row);
			c.AddRow("user", Rows.User(st, c.User));
			return JsonTree.Dict("result_monster", new List<object> { row });
		}

		/// <summary>Evolution at maximum level: pays the coins and items, becomes the evolved monster at level 1 (keeping its additions).</summary>
		static Dictionary<string, object> EvolveMonster(Call c)
		{
			var st = c.State;
			var u = c.User;
			var m = u.Monster(c.Str("base_monster_id")) ?? throw new ApiException(ServerError.MonsterNotExist);
			var master = st.MasterMonster(m.MonsterId);
			var evolve = JsonTree.Get(master, "evolve") as Dictionary<string, object> ?? throw new ApiException(ServerError.EvolveMonsterNotExist);
			if (m.Level < JsonTree.Long(master["max_level"])) { throw new ApiException(ServerError.EvolveNotMaxLevel); }
			var items = JsonTree.ListOf(evolve["items"]).Select(JsonTree.ListOf).ToList();
			if (items.Any(i => u.Item(JsonTree.Str(i[0])) < JsonTree.Long(i[1]))) { throw new ApiException(ServerError.EvolveMaterialNotEnough); }
			st.Pay(u, "coin", JsonTree.Long(evolve["coin"]));
			foreach (var i in items)
			{
				st.Pay(u, JsonTree.Str(i[0]), JsonTree.Long(i[1]));
				c.AddRow("user_item", Rows.Item(st, JsonTree.Str(i[0]), u.Item(JsonTree.Str(i[0]))));
			}
			m.MonsterId = JsonTree.Str(evolve["to"]);
			m.Level = 1;
			m.Experience = 0;
			m.IsFirst = u.Seen.Add(m.MonsterId);
			var row = Rows.Monster(st, m);
			c.AddRow("user_monster", row);
			c.AddRow("user", Rows.User(st, u));
			return JsonTree.Dict("result_monster", new List<object> { row });
		}

		/// <summary>Selling pays what the client shows: sell price / max level x level, rounded up, and each monster's gear.</summary>
		static Dictionary<string, object> SellMonster(Call c)
		{
			var st = c.State;
			var monsters = Owned(c, c.ListOf("sell_monster_ids"), true);
			if (monsters.Count == 0) { throw new ApiException(ServerError.InvalidArgument); }
			if (monsters.Count > st.Cfg("max_sell_count")) { throw new ApiException(ServerError.SellMaxCountOver); }
			long coin = 0, gear = 0;
			foreach (var m in monsters)
			{
				var master = st.MasterMonster(m.MonsterId);
				coin += (long)Math.Ceiling((double)JsonTree.Long(master["sell"]) / JsonTree.Long(master["max_level"]) * m.Level);
				gear += JsonTree.Long(master["gear"]);
			}
			c.User.Coin = Math.Min(st.Cfg("max_coin_count"), c.User.Coin + coin);
			c.User.Gear += gear;
			Remove(c, monsters);
			c.AddRow("user", Rows.User(st, c.User));
			return JsonTree.Dict("get_coin", coin, "get_gear", gear);
		}

		static Dictionary<string, object> GetMonsterGrowth(Call c)
		{
			var st = c.State;
			var m = c.User.Monster(c.Str("user_monster_id")) ?? throw new ApiException(ServerError.MonsterNotExist);
			var growth = new List<object>();
			for (long level = 1; level <= JsonTree.Long(st.MasterMonster(m.MonsterId)["max_level"]); level++)
			{
				var row = Rows.Monster(st, new UserMonster { Id = m.Id, MonsterId = m.MonsterId, Level = level });
				growth.Add(JsonTree.Dict("user_monster_id", m.Id, "level", level, "need_experience", st.MonsterNeed(m.MonsterId, level),
					"hp", row["hp"], "attack", row["attack"], "defence", row["defence"]));
			}
			return JsonTree.Dict("monster_growth", growth);
		}

		/// <summary>The picture book: master monsters by library index (index = the first one's, from 1).</summary>
		static Dictionary<string, object> Library(Call c, Func<UserMonster, Dictionary<string, object>> row)
		{
			var all = c.State.Rows("monsters").Where(m => JsonTree.Long(m["library"]) > 0).OrderBy(m => JsonTree.Long(m["library"])).ToList();
			var page = all.Skip((int)Math.Max(0, c.Long("index") - 1)).Take((int)Math.Max(0, c.Long("count"))).Select(m =>
			{
				// As the picture book reads a row: id "0" is not collected; a collected one (owned once) has its id and is_look false.
				var r = row(new UserMonster { Id = c.User.Seen.Contains(JsonTree.Str(m["id"])) ? JsonTree.Str(m["id"]) : "0", MonsterId = JsonTree.Str(m["id"]), IsNew = false });
				r["is_look"] = false;
				return (object)r;
			}).ToList();
			return JsonTree.Dict("library_monster", page, "max_count", (long)all.Count);
		}

		static Dictionary<string, object> GetTestMonster(Call c)
		{
			var master = c.State.Rows("monsters").FirstOrDefault(m => JsonTree.Str(m["model"]) == c.Str("monster_model_id")) ?? throw new ApiException(ServerError.MonsterNotExist);
			var monster = Rows.Monster(c.State, new UserMonster { Id = "0", MonsterId = JsonTree.Str(master["id"]), Level = Math.Max(1, c.Long("level")) });
			var enemy = JsonTree.Dict("id", "0", "enemy_id", "0", "monster_id", master["id"], "monster_model_id", master["model"], "name", master["name"],
				"type", master["type"], "tribe", 0L, "level", monster["level"], "hp", monster["hp"], "attack", monster["attack"], "defence", monster["defence"],
				"element", master["element"], "pop_wave", 1L, "pop_index", 1L, "enemy_type", 0L, "drop_experience", 0L, "drop_coin", 0L, "drop_type", 0L, "skill_up_count", 0L);
			return JsonTree.Dict("monster", monster, "enemy", enemy);
		}

		/// <summary>Items used from the menu: the stamina drink fills stamina; other items are not usable here.</summary>
		static Dictionary<string, object> UseItem(Call c)
		{
			var st = c.State;
			var u = c.User;
			var id = c.Str("item_id");
			var item = st.Find("items", id, "item_id") ?? throw new ApiException(ServerError.ItemUnavailable);
			if (JsonTree.Str(JsonTree.Get(item, "use")) != "stamina") { throw new ApiException(ServerError.ItemUnavailable); }
			if (u.Item(id) <= 0) { throw new ApiException(ServerError.ItemNotEnough); }
			st.Regen(u);
			long max = JsonTree.Long(st.UserLevel(u.Level)["stamina"]);
			if (u.Stamina >= max) { throw new ApiException(ServerError.StaminaAlreadyFill); }
			st.Pay(u, id, 1);
			u.Stamina = max;
			u.StaminaAt = c.Now;
			c.AddRow("user_item", Rows.Item(st, id, u.Item(id)));
			c.AddRow("user", Rows.User(st, u));
			return JsonTree.Dict();
		}
	}
}
