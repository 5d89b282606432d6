// Stands in for the game's server: gacha draws, gem/gear exchanges and gem purchases (payload and receipt check).
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace DalledexServer
{
	public static class ShopRoutes
	{
		public static void Map(Dictionary<string, Func<Call, Dictionary<string, object>>> r)
		{
			r["draw_gacha"] = DrawGacha;
			r["exchange_gem"] = c => Exchange(c, 2, "gem", c.Str("gem_shop_id"));
			r["exchange_gear"] = c => Exchange(c, 3, "gear", c.Str("gear_shop_id"));
			r["get_developer_payload"] = GetDeveloperPayload;
			r["buy_gem"] = BuyGem;
		}

		/// <summary>Draws <paramref name="count"/> monsters from a gacha's weighted pool into the box.</summary>
		public static List<object> Draw(Call c, Dictionary<string, object> gacha, long count)
		{
			var pool = JsonTree.ListOf(gacha["pool"]).Select(JsonTree.ListOf).ToList();
			long total = pool.Sum(p => JsonTree.Long(p[1]));
			var got = new List<object>();
			for (int i = 0; i < count; i++)
			{
				long roll = c.State.Rng.NextInt64(total);
				var pick = pool.First(p => (roll -= JsonTree.Long(p[1])) < 0);
				var m = c.State.AddMonster(c.User, JsonTree.Str(pick[0]));
				var row = Rows.Monster(c.State, m);
				got.Add(row);
				c.AddRow("user_monster", row);
			}
			return got;
		}

		static Dictionary<string, object> DrawGacha(Call c)
		{
			var st = c.State;
			var u = c.User;
			var gacha = st.Rows("gachas").FirstOrDefault(g => JsonTree.Long(g["type"]) == c.Long("type")) ?? throw new ApiException(ServerError.GachaNumberInvalid);
			long count = JsonTree.Long(gacha["count"]);
			if (u.Monsters.Count + count > u.MaxMonsterBox) { throw new ApiException(ServerError.BoxNotExist); }
			var id = JsonTree.Str(gacha["id"]);
			long drawn = u.GachaCount.TryGetValue(id, out var n) ? n : 0;
			var pay = JsonTree.Str(gacha["pay"]);
			st.Pay(u, pay, JsonTree.Long(gacha[drawn == 0 ? "first_price" : "price"]));
			u.GachaCount[id] = drawn + 1;
			var got = Draw(c, gacha, count);
			// The opening tutorial's draw ends its gacha step (progress 6, the mission's result, to 7).
			if (u.TutorialProgress == 6) { u.TutorialProgress = 7; }
			if (u.Items.ContainsKey(pay)) { c.AddRow("user_item", Rows.Item(st, pay, u.Item(pay))); }
			c.AddRow("gacha", Rows.Gacha(st, u, gacha));
			c.AddRow("user", Rows.User(st, u));
			return JsonTree.Dict("get_monsters", got);
		}

		static Dictionary<string, object> Lineup(Call c, long type, string masterId)
		{
			return c.State.Rows("shop").FirstOrDefault(s => JsonTree.Long(s["type"]) == type && JsonTree.Str(s["master_id"]) == masterId) ?? throw new ApiException(ServerError.ShopNotExist);
		}

		/// <summary>Counts one use of a line-up row; a row with a count limit refuses once it is used up.</summary>
		static Action Use(Call c, Dictionary<string, object> lineup)
		{
			var id = JsonTree.Str(lineup["id"]);
			long limit = JsonTree.Long(JsonTree.Get(lineup, "count_limit")), used = c.User.ShopUsed.TryGetValue(id, out var n) ? n : 0;
			if (limit > 0 && used >= limit) { throw new ApiException(ServerError.ShopOverUsed); }
			return () => c.User.ShopUsed[id] = used + 1;
		}

		/// <summary>An exchange (type 2 for gems, 3 for gear): pays the price and hands over the line-up's gift.</summary>
		static Dictionary<string, object> Exchange(Call c, long type, string currency, string masterId)
		{
			var lineup = Lineup(c, type, masterId);
			var use = Use(c, lineup);
			c.State.Pay(c.User, currency, JsonTree.Long(lineup["price"]));
			use();
			UserRoutes.Give(c, JsonTree.Long(lineup["gift_type"]), JsonTree.Str(lineup["gift_id"]), JsonTree.Long(lineup["gift_count"]), JsonTree.Long(JsonTree.Get(lineup, "gift_monster_level")));
			c.AddRow("shop_lineup", Rows.ShopLineup(c.State, c.User, lineup));
			c.AddRow("user", Rows.User(c.State, c.User));
			return JsonTree.Dict();
		}

		static Dictionary<string, object> GetDeveloperPayload(Call c)
		{
			var product = c.Str("product_id");
			if (!c.State.Rows("shop").Any(s => JsonTree.Long(s["type"]) == 1 && JsonTree.Str(s["product_id"]) == product)) { throw new ApiException(ServerError.ShopNotExist); }
			var payload = c.State.Token(32);
			c.User.Payloads[payload] = product;
			return JsonTree.Dict("product_id", product, "developer_payload", payload);
		}

		/// <summary>A purchase counts only when the store's purchase data names the product and carries a payload this server gave this user (used once), with a signature.</summary>
		static Dictionary<string, object> BuyGem(Call c)
		{
			var lineup = Lineup(c, 1, c.Str("shop_id"));
			var purchase = Json.Deserialize(c.Str("purchase_info")) as Dictionary<string, object>;
			var payload = JsonTree.Str(JsonTree.Get(purchase, "developerPayload"));
			if (purchase == null || c.Str("signature") == "" || JsonTree.Long(JsonTree.Get(purchase, "purchaseState")) != 0
				|| JsonTree.Str(JsonTree.Get(purchase, "productId")) != JsonTree.Str(lineup["product_id"])
				|| !c.User.Payloads.TryGetValue(payload, out var product) || product != JsonTree.Str(lineup["product_id"]))
			{
				throw new ApiException(ServerError.InvalidReceipt);
			}
			Use(c, lineup)();
			c.User.Payloads.Remove(payload);
			long count = JsonTree.Long(lineup["gift_count"]) + JsonTree.Long(JsonTree.Get(lineup, "sale_gift_count"));
			c.User.Gem += count;
			c.AddRow("shop_lineup", Rows.ShopLineup(c.State, c.User, lineup));
			c.AddRow("user", Rows.User(c.State, c.User));
			return JsonTree.Dict("product_id", lineup["product_id"], "count", count);
		}
	}
}
