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
			r["exchange_gem"] = c => Exchange(c, 2, "gem", c.S("gem_shop_id"));
			r["exchange_gear"] = c => Exchange(c, 3, "gear", c.S("gear_shop_id"));
			r["get_developer_payload"] = GetDeveloperPayload;
			r["buy_gem"] = BuyGem;
		}

		/// <summary>Draws <paramref name="count"/> monsters from a gacha's weighted pool into the box.</summary>
		public static List<object> Draw(Call c, Dictionary<string, object> gacha, long count)
		{
			var pool = W.A(gacha["pool"]).Select(W.A).ToList();
			long total = pool.Sum(p => W.L(p[1]));
			var got = new List<object>();
			for (int i = 0; i < count; i++)
			{
				long roll = c.St.Rng.NextInt64(total);
				var pick = pool.First(p => (roll -= W.L(p[1])) < 0);
				var m = c.St.AddMonster(c.U, W.S(pick[0]));
				var row = Rows.Monster(c.St, m);
				got.Add(row);
				c.T("user_monster", row);
			}
			return got;
		}

		static Dictionary<string, object> DrawGacha(Call c)
		{
			var st = c.St;
			var u = c.U;
			var gacha = st.Rows("gachas").FirstOrDefault(g => W.L(g["type"]) == c.L("type")) ?? throw new ApiException(ServerError.GachaNumberInvalid);
			long count = W.L(gacha["count"]);
			if (u.Monsters.Count + count > u.MaxMonsterBox) { throw new ApiException(ServerError.BoxNotExist); }
			var id = W.S(gacha["id"]);
			long drawn = u.GachaCount.TryGetValue(id, out var n) ? n : 0;
			var pay = W.S(gacha["pay"]);
			st.Pay(u, pay, W.L(gacha[drawn == 0 ? "first_price" : "price"]));
			u.GachaCount[id] = drawn + 1;
			var got = Draw(c, gacha, count);
			// The opening tutorial's draw ends its gacha step (progress 6, the mission's result, to 7).
			if (u.TutorialProgress == 6) { u.TutorialProgress = 7; }
			if (u.Items.ContainsKey(pay)) { c.T("user_item", Rows.Item(st, pay, u.Item(pay))); }
			c.T("gacha", Rows.Gacha(st, u, gacha));
			c.T("user", Rows.User(st, u));
			return W.D("get_monsters", got);
		}

		static Dictionary<string, object> Lineup(Call c, long type, string masterId)
		{
			return c.St.Rows("shop").FirstOrDefault(s => W.L(s["type"]) == type && W.S(s["master_id"]) == masterId) ?? throw new ApiException(ServerError.ShopNotExist);
		}

		/// <summary>Counts one use of a line-up row; a row with a count limit refuses once it is used up.</summary>
		static Action Use(Call c, Dictionary<string, object> lineup)
		{
			var id = W.S(lineup["id"]);
			long limit = W.L(W.G(lineup, "count_limit")), used = c.U.ShopUsed.TryGetValue(id, out var n) ? n : 0;
			if (limit > 0 && used >= limit) { throw new ApiException(ServerError.ShopOverUsed); }
			return () => c.U.ShopUsed[id] = used + 1;
		}

		/// <summary>An exchange (type 2 for gems, 3 for gear): pays the price and hands over the line-up's gift.</summary>
		static Dictionary<string, object> Exchange(Call c, long type, string currency, string masterId)
		{
			var lineup = Lineup(c, type, masterId);
			var use = Use(c, lineup);
			c.St.Pay(c.U, currency, W.L(lineup["price"]));
			use();
			UserRoutes.Give(c, W.L(lineup["gift_type"]), W.S(lineup["gift_id"]), W.L(lineup["gift_count"]), W.L(W.G(lineup, "gift_monster_level")));
			c.T("shop_lineup", Rows.ShopLineup(c.St, c.U, lineup));
			c.T("user", Rows.User(c.St, c.U));
			return W.D();
		}

		static Dictionary<string, object> GetDeveloperPayload(Call c)
		{
			var product = c.S("product_id");
			if (!c.St.Rows("shop").Any(s => W.L(s["type"]) == 1 && W.S(s["product_id"]) == product)) { throw new ApiException(ServerError.ShopNotExist); }
			var payload = c.St.Token(32);
			c.U.Payloads[payload] = product;
			return W.D("product_id", product, "developer_payload", payload);
		}

		/// <summary>A purchase counts only when the store's purchase data names the product and carries a payload this server gave this user (used once), with a signature.</summary>
		static Dictionary<string, object> BuyGem(Call c)
		{
			var lineup = Lineup(c, 1, c.S("shop_id"));
			var purchase = Json.Deserialize(c.S("purchase_info")) as Dictionary<string, object>;
			var payload = W.S(W.G(purchase, "developerPayload"));
			if (purchase == null || c.S("signature") == "" || W.L(W.G(purchase, "purchaseState")) != 0
				|| W.S(W.G(purchase, "productId")) != W.S(lineup["product_id"])
				|| !c.U.Payloads.TryGetValue(payload, out var product) || product != W.S(lineup["product_id"]))
			{
				throw new ApiException(ServerError.InvalidReceipt);
			}
			Use(c, lineup)();
			c.U.Payloads.Remove(payload);
			long count = W.L(lineup["gift_count"]) + W.L(W.G(lineup, "sale_gift_count"));
			c.U.Gem += count;
			c.T("shop_lineup", Rows.ShopLineup(c.St, c.U, lineup));
			c.T("user", Rows.User(c.St, c.U));
			return W.D("product_id", lineup["product_id"], "count", count);
		}
	}
}
