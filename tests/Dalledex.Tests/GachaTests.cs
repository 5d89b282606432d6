/*
 * Runs the game's draw screen end to end against the in-process server state. Each test builds a
 * player with MonsterBoxTests.Player, sets its points, gems, gear or items on the server-side
 * user, then opens the page with Open and taps through tabs and dialogs. It then checks both the
 * server user and the local monster list. Draw and Short wrap the two recurring tap sequences: a
 * paid draw through its confirmation, and a draw short of points through its warning.
 */
using System.Linq;
using Dalledex.Renrarex;
using DalledexServer;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The draws ("Renrarex"), the gem shop and the gem and gear exchanges.</summary>
	[Collection("engine")]
	public class GachaTests
	{
		/// <summary>Boot → title (logged in) → the draws, their first page up.</summary>
		internal static void Open(Game game)
		{
			// Going through Boot and waiting for TitleMenu with Director.IsLoggedIn means the draw
			// scene is entered with a session already open.
			game.Load("Boot");
			Assert.True(game.Until(() => game.Scene == "TitleMenu" && Director.IsLoggedIn));
			game.Load("Renrarex");
			// Data.ServerLoaded is read through the Data property, so this waits for both the top
			// page and the RenrarexData object before checking the flag.
			Assert.True(game.Until(() => GameObject.Find("RenrarexTop") != null && Data.ServerLoaded));
			// The page settles (its slide-in, the draws' data) before a player picks a tab.
			game.Until(() => false, 60);
		}

		/// <summary>The id of the dialog the game has open, unanswered.</summary>
		static string MyPageDialog() => Object.FindObjectsOfType<DialogCommon>().FirstOrDefault(d => d.Result == DialogCommon.Results.None)?.Id;

		/// <summary>
		/// The component is looked up on every access, so it always reads the current scene's
		/// instance; with no RenrarexData object present, GetComponent is called on null and
		/// throws.
		/// </summary>
		static RenrarexData Data => GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

		static bool TapUntil(Game game, string name, System.Func<bool> done) => MonsterBoxTests.TapUntil(game, name, done);

		/// <summary>Draws from a tab's once or ten-times button through its confirmation.</summary>
		internal static void Draw(Game game, string tab, string button, string confirm, System.Func<bool> drawn)
		{
			// Each step taps until the next step's target exists: the tab until its button, the
			// button until the confirmation's YesBt, then YesBt until the caller's condition.
			Assert.True(TapUntil(game, tab, () => GameObject.Find(button) != null));
			Assert.True(TapUntil(game, button, () => GameObject.Find(confirm + "/Dialog/Base/YesBt") != null));
			// The caller's condition reads the server user, e.g. the monster count going from 3 to
			// 4, so the draw only counts once the server has recorded it.
			Assert.True(TapUntil(game, confirm + "/Dialog/Base/YesBt", drawn));
			// The result list must be up before callers tap GetMonsterBackBtn to return to
			// RenrarexTop.
			Assert.True(game.Until(() => GameObject.Find("GetMonsterList") != null));
		}

		/// <summary>Taps a tab's once button short of its price: the points held and needed its warning shows (on the dialog, under
		/// its message), then OK closes it.</summary>
		static (string Have, string Need) Short(Game game, string tab, string button, string warning)
		{
			Assert.True(TapUntil(game, tab, () => GameObject.Find(button) != null));
			// The NeedNum label appearing is what shows the warning has opened.
			Assert.True(TapUntil(game, button, () => game.Label("NeedNum") != null));
			// Labels are collected only under the warning's Dialog/Base. Single throws unless
			// exactly one HaveNum and one NeedNum are found there.
			var numbers = GameObject.Find(warning + "/Dialog/Base").GetComponentsInChildren<UILabel>();
			var shown = (numbers.Single(l => l.name == "HaveNum").text, numbers.Single(l => l.name == "NeedNum").text);
			// Closing waits until the warning object is gone, so the next tap cannot land on it.
			Assert.True(TapUntil(game, warning + "/Dialog/Base/YesBt", () => GameObject.Find(warning) == null));
			return shown;
		}

		[Fact]
		public void AFriendDrawPaysFriendPointsForAMonsterInTheBox()
		{
			using var game = new Game();
			var u = MonsterBoxTests.Player(game);
			u.FriendPoint = 200;
			Open(game);
			// The player starts with 3 monsters, so a count of 4 means exactly one was drawn.
			// Points going from 200 to 0 puts the friend draw's price at 200.
			Draw(game, "_friendBtn", "_friendCampaign/RenrarexOnceBtn", "WarningFriendRenrarexConfirm", () => u.Monsters.Count == 4);
			Assert.Equal(0, u.FriendPoint);
			var drawn = u.Monsters.Last();
			Assert.Contains(drawn.MonsterId, new[] { "1", "2", "3", "7" });
			Assert.Contains(MonsterBoxTests.LocalMonsters(game), m => m.Id == drawn.Id && m.MonsterId == drawn.MonsterId);
		}

		[Fact]
		public void AFriendDrawShortOfPointsShowsThePointsHeldAndNeededAndDrawsNothing()
		{
			using var game = new Game();
			var u = MonsterBoxTests.Player(game);
			u.FriendPoint = 150;
			Open(game);
			// 150 held against 200 needed; the count of 3 and the points afterwards show nothing
			// was drawn or paid.
			Assert.Equal(("150", "200"), Short(game, "_friendBtn", "_friendCampaign/RenrarexOnceBtn", "WarningRenrarexNoPoint"));
			Assert.Equal(3, u.Monsters.Count);
			Assert.Equal(150, u.FriendPoint);
		}

		[Fact]
		public void ARaidDrawPaysRaidPointsAndShortOfThemShowsThePointsHeldAndNeeded()
		{
			using var game = new Game();
			var u = MonsterBoxTests.Player(game);
			// The points a beaten raid boss paid.
			u.RaidPoint = 150;
			Open(game);
			Draw(game, "_raidBtn", "_eventCampaign/RenrarexOnceBtn", "WarningEventRenrarexConfirm", () => u.Monsters.Count == 4);
			// 150 − 100 = 50, so one raid draw costs 100 raid points.
			Assert.Equal(50, u.RaidPoint);
			Assert.Contains(u.Monsters.Last().MonsterId, new[] { "4", "6" });
			Assert.Contains(MonsterBoxTests.LocalMonsters(game), m => m.Id == u.Monsters.Last().Id);
			Assert.True(TapUntil(game, "GetMonsterBackBtn", () => GameObject.Find("RenrarexTop") != null));
			// Now 50 is held against the 100 needed, so the warning shows ("50", "100") and the
			// count and points stay at 4 and 50.
			Assert.Equal(("50", "100"), Short(game, "_raidBtn", "_eventCampaign/RenrarexOnceBtn", "WarningRenrarexNoRaidPoint"));
			Assert.Equal((4, 50L), (u.Monsters.Count, u.RaidPoint));
		}

		/// <summary>The server offers the limited draw once but not ten times: the tab's ten-times button still answers, with its warning.</summary>
		[Fact]
		public void ALimitedTenDrawWithNoTenDrawInfoShowsItsWarning()
		{
			using var game = new Game();
			MonsterBoxTests.Player(game);
			// Seed entries whose type is 42 are removed before Open, so the page loads without
			// them. The test passes once WarningRenrarexNoTicket appears.
			JsonTree.ListOf(game.State.Seed["gachas"]).RemoveAll(g => JsonTree.Long(JsonTree.Obj(g)["type"]) == 42);
			Open(game);
			Assert.True(TapUntil(game, "_limitBtn", () => GameObject.Find("_limitCampaign/RenrarexTenTimesBtn") != null));
			Assert.True(TapUntil(game, "_limitCampaign/RenrarexTenTimesBtn", () => GameObject.Find("WarningRenrarexNoTicket/Dialog/Base/YesBt") != null));
		}

		[Fact]
		public void PremiumDrawsPayGemsOrATicketAndTenDrawsBringTen()
		{
			using var game = new Game();
			var u = MonsterBoxTests.Player(game);
			u.Gem = 50;
			u.Items["20"] = 1;
			Open(game);
			// A ticket in hand pays the first draw.
			Draw(game, "_premiumBtn", "_premiumCampaign/RenrarexOnceBtn", "WarningRenrarexConfirm", () => u.Monsters.Count == 4);
			// The ticket, item "20", goes from 1 to 0 while gems stay at 50, so the ticket alone
			// paid.
			Assert.Equal(0, u.Item("20"));
			Assert.Equal(50, u.Gem);
			Assert.True(TapUntil(game, "GetMonsterBackBtn", () => GameObject.Find("RenrarexTop") != null));
			Draw(game, "_premiumBtn", "_premiumCampaign/RenrarexOnceBtn", "WarningRenrarexConfirm", () => u.Monsters.Count == 5);
			// With no ticket left, the draw costs gems: 50 − 45 = 5 per single draw.
			Assert.Equal(45, u.Gem);
			Assert.True(TapUntil(game, "GetMonsterBackBtn", () => GameObject.Find("RenrarexTop") != null));
			// The ten-times draw takes the remaining 45 gems to 0 and the count from 5 to 15.
			Draw(game, "_premiumBtn", "_premiumCampaign/RenrarexTenTimesBtn", "WarningRenrarexConfirm", () => u.Monsters.Count == 15);
			Assert.Equal(0, u.Gem);
			Assert.True(game.Until(() => game.Label("GemNum") == "0"));
			// The local database also holds all 15, matching the server.
			Assert.Equal(15, MonsterBoxTests.LocalMonsters(game).Count);
		}

		[Fact]
		public void AGemPurchaseTheStoreDoesNotPayAddsNoGems()
		{
			using var game = new Game();
			var u = MonsterBoxTests.Player(game);
			u.Gem = 10;
			// The store lists the lineup's products with their prices; it takes no payment.
			GoogleIAB.ResetForTest();
			Open(game);
			Assert.True(TapUntil(game, "GemShopBtn", () => GameObject.Find("GemShopItem(Clone)/BoxBg/PriceBg") != null));
			Assert.Equal(new[] { "¥120", "¥500" }, Object.FindObjectsOfType<UILabel>().Where(l => l.name == "PriceFont").Select(l => l.text));
			// The shop opens (its tween), then the player taps the second row's price, as the Player's `tap NAME#2`.
			game.Until(() => false, 30);
			Assert.True(game.Tap("GemShopItem(Clone)/BoxBg/PriceBg#2"));
			// One payload, product "gem_050", shows the purchase was started with the server.
			// Since the store takes no payment, the game ends on ShopBuyCancel and gems stay at 10
			// on the server and on screen.
			Assert.True(game.Until(() => u.Payloads.Count == 1));
			Assert.Equal("gem_050", u.Payloads.Values.Single());
			Assert.True(game.Until(() => MyPageDialog() == "ShopBuyCancel"));
			Assert.False(GemGoogleIABEvent.ShopData.GemBuyNow);
			Assert.Equal(10, u.Gem);
			Assert.Equal("10", game.Label("GemNum"));
		}

		[Fact]
		public void GemAndGearExchangesPayForTheLineupsGifts()
		{
			using var game = new Game();
			var u = MonsterBoxTests.Player(game);
			u.Gem = 10;
			u.Gear = 10;
			Open(game);
			Assert.True(TapUntil(game, "_shopBtn", () => GameObject.Find("GemExchangeBtn") != null));
			Assert.True(TapUntil(game, "GemExchangeBtn", () => GameObject.Find("ExchangeItem/ExchangeBtn") != null));
			Assert.True(TapUntil(game, "ExchangeItem/ExchangeBtn", () => GameObject.Find("WarningGemChangeConfirm/Dialog/Base/YesBt") != null));
			// The gift count is read before exchanging, so the check after it holds whatever the
			// player started with.
			long item = u.Item(Data.GemChangeData.GiftId);
			// The expected balance uses the lineup's own price, e.g. 10 − Price, rather than a
			// fixed number.
			Assert.True(TapUntil(game, "WarningGemChangeConfirm/Dialog/Base/YesBt", () => u.Gem == 10 - Data.GemChangeData.Price));
			Assert.Equal(item + 1, u.Item(Data.GemChangeData.GiftId));
			Assert.True(game.Until(() => game.Label("GemNum") == u.Gem.ToString()));

			// The back button returns to the exchange top, where GearExchangeBtn is found.
			Assert.True(TapUntil(game, "GemExchangeBackBtn", () => GameObject.Find("GearExchangeBtn") != null));
			Assert.True(TapUntil(game, "GearExchangeBtn", () => GameObject.Find("GearExchangeItem/ExchangeBtn") != null));
			Assert.True(TapUntil(game, "GearExchangeItem/ExchangeBtn", () => GameObject.Find("WarningGearChangeConfirm/Dialog/Base/YesBt") != null));
			Assert.True(TapUntil(game, "WarningGearChangeConfirm/Dialog/Base/YesBt", () => u.Gear == 10 - Data.GearChangeData.Price));
			// Unlike the gem gift, the gear gift's count is compared with 1 directly.
			Assert.Equal(1, u.Item(Data.GearChangeData.GiftId));
		}
	}
}
