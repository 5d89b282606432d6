using System;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Menu;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;
using DalledexServer;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The monster box: party edit, power-up, skill-up, evolution, selling, the lock, the picture book.</summary>
	[Collection("engine")]
	public class MonsterBoxTests
	{
		/// <summary>A player the server knows, past the tutorial, on the phone the game runs on (the id the game reads for it,
		/// once a run); the party is monsters 1, 2, 3.</summary>
		internal static UserData Player(Game game, long level = 1)
		{
			var u = game.State.NewUser(CSCyUtils.getUUID());
			u.Created = true;
			u.Name = "Mika";
			u.Level = level;
			u.Coin = 1000;
			u.TutorialProgress = (long)gv.TutorialStep.End;
			u.Parties[0] = new[] { "1", "2", "3" }.Select(m => game.State.AddMonster(u, m).Id).ToArray();
			return u;
		}

		internal static UserMonster Add(Game game, UserData u, string monster, long level = 1)
		{
			var m = game.State.AddMonster(u, monster);
			m.Level = level;
			m.Experience = game.State.MonsterNeed(monster, level);
			return m;
		}

		/// <summary>Boot → title (logged in) → the monster box, up and taking taps.</summary>
		static void Open(Game game)
		{
			game.Load("Boot");
			Assert.True(game.Until(() => game.Scene == "TitleMenu" && Director.IsLoggedIn));
			game.Load("MonsterBox");
			Assert.True(game.Until(() => Find("PartyBtn") != null && Data.ServerLoaded));
		}

		static MonsterBoxData Data => GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

		static GameObject Find(string path) => GameObject.Find(path);

		/// <summary>
		/// Taps once the object has been up a frame (as a finger lands after the screen shows it), then waits up to a second
		/// for the screen to take it; again while it does not (screens take no tap while they move).
		/// </summary>
		internal static bool TapUntil(Game game, string name, Func<bool> done) => TapUntil(game, () => Find(name), done);

		internal static bool TapUntil(Game game, Func<GameObject> target, Func<bool> done)
		{
			int frame = 0;
			GameObject seen = null;
			return game.Until(() =>
			{
				if (done()) return true;
				var now = target();
				if (now != null && now == seen && frame++ % 30 == 0) UICamera.Tap(now);
				seen = now;
				return done();
			});
		}

		/// <summary>The icon (its "Icon" child) a list made for this monster.</summary>
		static GameObject Icon(string listName, string monsterId) => UnityEngine.Object.FindObjectsOfType<MonsterIconData>()
			.Where(d => d.BaseMonster != null && d.BaseMonster.Id == monsterId && d.transform.parent.parent?.name == listName)
			.Select(d => d.gameObject).FirstOrDefault();

		static bool TapIcon(Game game, string listName, string monsterId, Func<bool> done) => TapUntil(game, () => Icon(listName, monsterId), done);

		/// <summary>The monsters of the local database, as the game reads them.</summary>
		internal static List<Monster> LocalMonsters(Game game)
		{
			var reader = new MonsterReader();
			RequestHelper.getMonsterList(reader);
			Assert.True(game.Until(() => reader.Result != null, 100));
			return reader.Result;
		}

		sealed class MonsterReader : IGetMonsterListListener
		{
			public List<Monster> Result;
			public void onGetMonsterList(List<Monster> result) => Result = result;
		}

		[Fact]
		public void TakingAMemberOffThePartyChangesItOnTheServer()
		{
			using var game = new Game();
			var u = Player(game);
			var third = u.Parties[0][2];
			Open(game);
			Assert.True(TapUntil(game, "PartyBtn", () => Find("MonsterMenuIcon3/PartyIcon3") != null));
			Assert.Equal("12", game.Label("CostAllNumFont"));
			Assert.True(TapUntil(game, "MonsterMenuIcon3/PartyIcon3", () => Find("MemberCancelIcon(Clone)/Icon") != null));
			Assert.True(TapUntil(game, "MemberCancelIcon(Clone)/Icon", () => Find("PartyEnterBtn") != null));
			// The party screen redraws at once: the cost without the third member, its slot empty.
			Assert.True(game.Until(() => game.Label("CostAllNumFont") == "8" && Find("MonsterMenuIcon3/PartyNoIcon") != null, 30));
			Assert.True(TapUntil(game, "PartyEnterBtn", () => !u.InParty(third)));
			Assert.Equal(new[] { u.Parties[0][0], u.Parties[0][1] }, u.Parties[0].Where(id => id != null));
			Assert.True(TapUntil(game, "PartyBtn", () => Find("MonsterMenuIcon3/PartyNoIcon") != null));
			Assert.Equal("8", game.Label("CostAllNumFont"));
		}

		/// <summary>The party panels dragged one panel to the left bring the second party; a monster put in its empty first slot is
		/// kept on the server as that party's.</summary>
		[Fact]
		public void SecondPartyReachedByDraggingThePanelsIsEdited()
		{
			using var game = new Game();
			var u = Player(game);
			var added = Add(game, u, "4");
			Open(game);
			Assert.True(TapUntil(game, "PartyBtn", () => Find("MonsterMenuIcon4/PartyNoIcon") != null));
			DalledexPlayer.Runner.Execute("drag PartyPanel -1200 0", System.IO.TextWriter.Null);
			Assert.Equal(1, Data.SelectPartyId);
			Assert.True(TapUntil(game, "MonsterMenuIcon1/PartyNoIcon", () => Icon("MemberIconCreate", added.Id) != null));
			Assert.True(TapIcon(game, "MemberIconCreate", added.Id, () => Find("PartyEnterBtn") != null));
			Assert.True(TapUntil(game, "PartyEnterBtn", () => u.Party(1).Contains(added.Id)));
		}

		[Fact]
		public void APartyOverTheCostLimitIsRefusedBeforeTheServerSeesIt()
		{
			using var game = new Game();
			var u = Player(game);
			var big = Add(game, u, "9");
			Open(game);
			Assert.True(TapUntil(game, "PartyBtn", () => Find("MonsterMenuIcon4/PartyNoIcon") != null));
			Assert.True(TapUntil(game, "MonsterMenuIcon4/PartyNoIcon", () => Icon("MemberIconCreate", big.Id) != null));
			Assert.True(TapIcon(game, "MemberIconCreate", big.Id, () => Find("PartyEnterBtn") != null));
			Assert.True(TapUntil(game, "PartyEnterBtn", () => Find("WarningCostOver") != null));
			Assert.False(u.InParty(big.Id));
			Assert.Equal(3, u.Parties[0].Count(id => id != null));
		}

		/// <summary>Opens the monster box and picks the power-up's base, up to its material screen (the material's icon up).</summary>
		static void ToPowerUpMatSel(Game game, UserMonster baseMonster, UserMonster material)
		{
			Open(game);
			Assert.True(TapUntil(game, "PowerUpBtn", () => Icon("PowerUpSelIconCreate", baseMonster.Id) != null));
			Assert.True(TapIcon(game, "PowerUpSelIconCreate", baseMonster.Id, () => Find("SelConfirmEnterBtn") != null));
			Assert.True(TapUntil(game, "SelConfirmEnterBtn", () => Find("MatSelBtn") != null));
			Assert.True(TapUntil(game, "MatSelBtn", () => Find("PowerUpMatSelIcon" + material.Id + "/Icon") != null));
		}

		[Fact]
		public void PowerUpFeedsTheMaterialToTheBaseForThePreviewedCoins()
		{
			using var game = new Game();
			var u = Player(game);
			var baseMonster = Add(game, u, "1");
			var material = Add(game, u, "7");
			ToPowerUpMatSel(game, baseMonster, material);
			Assert.True(TapUntil(game, "PowerUpMatSelIcon" + material.Id + "/Icon", () => Data.SelectMonsters.Count == 1));
			Assert.True(TapUntil(game, "MatSelEnterBtn", () => Find("PowerUpEnterBtn") != null && game.Label("NeedCoinNumFont") != "0"));
			// The preview: half the material's experience in coins; the experience x1.25 for the same element.
			Assert.Equal("25", game.Label("NeedCoinNumFont"));
			Assert.Equal("63", game.Label("GetExpNumFont"));
			Assert.True(TapUntil(game, "PowerUpEnterBtn", () => u.Monster(material.Id) == null));
			Assert.Equal(975, u.Coin);
			Assert.Contains(baseMonster.Experience, new[] { 63L, 94L, 126L });
			Assert.True(game.Until(() => Find("PowerUpResult") != null || Find("PowerUpDirect") != null));
			Assert.True(TapUntil(game, "PowerUpDirect", () => Find("PowerUpResult") != null));
			Assert.True(game.Until(() => game.Label("LvNowNumFont") == baseMonster.Level.ToString()));
			Assert.DoesNotContain(LocalMonsters(game), m => m.Id == material.Id);
		}

		/// <summary>The recommend button picks the best materials the box holds (neither the party's nor a rare one) and the totals
		/// show them; tapped again with none left, its warning opens and its OK closes it; the reset button undoes every pick.</summary>
		[Fact]
		public void RecommendPicksThePowerUpMaterialsWarnsWhenNoneIsLeftAndResetUndoesThePicks()
		{
			using var game = new Game();
			var u = Player(game);
			var baseMonster = Add(game, u, "1");
			var material = Add(game, u, "7");
			var other = Add(game, u, "7");
			Add(game, u, "5");
			ToPowerUpMatSel(game, baseMonster, material);
			Assert.Equal("0", game.Label("InfoExpFont"));
			Assert.True(TapUntil(game, "RecommendBtn", () => Data.SelectMonsters.Count == 2));
			Assert.Equal(new[] { material.Id, other.Id }, Data.SelectMonsters.Select(m => m.Id).OrderBy(id => id));
			Assert.True(game.Until(() => game.Label("InfoExpFont") == "126"));
			Assert.Equal("50", game.Label("InfoCoinFont"));
			Assert.True(TapUntil(game, "RecommendBtn", () => Find("WarningRecommend/Dialog/Base/YesBt") != null));
			Assert.True(TapUntil(game, "WarningRecommend/Dialog/Base/YesBt", () => Find("WarningRecommend") == null));
			Assert.Equal(2, Data.SelectMonsters.Count);
			Assert.True(TapUntil(game, "ResetBtn", () => Data.SelectMonsters.Count == 0));
			Assert.True(game.Until(() => game.Label("InfoExpFont") == "0"));
			Assert.Equal("0", game.Label("InfoCoinFont"));
		}

		/// <summary>Opens the monster box and picks the skill-up's base, up to its material screen (the material's icon up).</summary>
		static void ToSkillUpMatSel(Game game, UserMonster baseMonster, UserMonster material)
		{
			Open(game);
			Assert.True(TapUntil(game, "SkillUpBtn", () => Find("SkillUpBaseSelIcon" + baseMonster.Id + "/Icon") != null));
			Assert.True(TapUntil(game, "SkillUpBaseSelIcon" + baseMonster.Id + "/Icon", () => Find("SkillUpMatSelBtn") != null));
			Assert.True(TapUntil(game, "SkillUpMatSelBtn", () => Find("SkillUpMatSelIcon" + material.Id + "/Icon") != null));
		}

		/// <summary>Opens the monster box and picks the skill-up's base and its material, up to the confirm screen.</summary>
		static void ToSkillUpConfirm(Game game, UserMonster baseMonster, UserMonster material)
		{
			ToSkillUpMatSel(game, baseMonster, material);
			Assert.True(TapUntil(game, "SkillUpMatSelIcon" + material.Id + "/Icon", () => Data.SelectMonsters.Count == 1));
			Assert.True(TapUntil(game, "SkillUpMatSelEnterBtn", () => Find("SkillUpEnterBtn") != null));
		}

		[Fact]
		public void SkillUpRaisesTheSkillWithAMonsterOfTheSameElement()
		{
			using var game = new Game();
			var u = Player(game, level: 5);
			var baseMonster = Add(game, u, "1");
			var material = Add(game, u, "7");
			ToSkillUpConfirm(game, baseMonster, material);
			Assert.Equal("100", game.Label("NeedCoinNumFont"));
			Assert.True(TapUntil(game, "SkillUpEnterBtn", () => u.Monster(material.Id) == null));
			Assert.Equal(1, baseMonster.SkillUp);
			Assert.Equal(900, u.Coin);
			Assert.True(game.Until(() => LocalMonsters(game).Single(m => m.Id == baseMonster.Id).SkillUpCount == 1));
		}

		/// <summary>A material picked on the skill-up's material screen adds its rarity's attack gain (20 for monster 7), not its HP
		/// gain (50), to the attack total; picked off again, it takes the same back.</summary>
		[Fact]
		public void ASkillUpMaterialPickedAndDroppedMovesTheAttackTotalByItsAttackGain()
		{
			using var game = new Game();
			var u = Player(game, level: 5);
			var baseMonster = Add(game, u, "1");
			var material = Add(game, u, "7");
			ToSkillUpMatSel(game, baseMonster, material);
			Assert.True(TapUntil(game, "SkillUpMatSelIcon" + material.Id + "/Icon", () => Data.SelectMonsters.Count == 1));
			Assert.Equal(50, Data.GetHpAdd);
			Assert.Equal(20, Data.GetAtkAdd);
			Assert.True(TapUntil(game, "SkillUpMatSelIcon" + material.Id + "/Icon", () => Data.SelectMonsters.Count == 0));
			Assert.Equal(0, Data.GetAtkAdd);
		}

		/// <summary>The skill-up's recommend button picks a monster of the base's element (not one of another); tapped again with a
		/// slot still free and none left, its warning opens and its OK closes it; reset undoes the pick.</summary>
		[Fact]
		public void RecommendPicksASkillUpMaterialOfTheBasesElementWarnsWhenNoneIsLeftAndResetUndoesIt()
		{
			using var game = new Game();
			var u = Player(game, level: 5);
			var baseMonster = Add(game, u, "1");
			var material = Add(game, u, "7");
			Add(game, u, "2");
			ToSkillUpMatSel(game, baseMonster, material);
			Assert.True(TapUntil(game, "RecommendBtn", () => Data.SelectMonsters.Count == 1));
			Assert.Equal(material.Id, Data.SelectMonsters[0].Id);
			Assert.True(game.Until(() => Find("InfoLvArrow") != null));
			Assert.True(TapUntil(game, "RecommendBtn", () => Find("WarningRecommend/Dialog/Base/YesBt") != null));
			Assert.True(TapUntil(game, "WarningRecommend/Dialog/Base/YesBt", () => Find("WarningRecommend") == null));
			Assert.True(TapUntil(game, "ResetBtn", () => Data.SelectMonsters.Count == 0));
			Assert.True(game.Until(() => Find("InfoLvArrow") == null));
		}

		/// <summary>The server refuses the skill-up (its material was locked after the box loaded) and the player is led back.</summary>
		[Fact]
		public void ARefusedSkillUpLeadsBackToTheMonsterBox()
		{
			using var game = new Game();
			var u = Player(game, level: 5);
			var baseMonster = Add(game, u, "1");
			var material = Add(game, u, "7");
			ToSkillUpConfirm(game, baseMonster, material);
			material.Locked = true;
			Assert.True(TapUntil(game, "SkillUpEnterBtn", () => FriendTests.Dialog() == "ConnectionError"));
			Assert.True(TapUntil(game, "DialogCommon/Base/YesBt", () => FriendTests.Dialog() == null));
			Assert.True(TapUntil(game, "SkillUpConBackBtn", () => Find("SkillUpSelBackBtn") != null));
			Assert.True(TapUntil(game, "HomeBtn", () => game.Scene == "HomeMenu"));
			Assert.Equal(0, baseMonster.SkillUp);
			Assert.NotNull(u.Monster(material.Id));
		}

		[Fact]
		public void EvolutionAtTheMaximumLevelTurnsTheMonsterForCoinsAndItems()
		{
			using var game = new Game();
			var u = Player(game);
			var monster = Add(game, u, "1", level: 10);
			u.Items["100"] = 1;
			Open(game);
			Assert.True(TapUntil(game, "EvolveBtn", () => Icon("EvolveSelIconCreate", monster.Id) != null));
			Assert.True(TapIcon(game, "EvolveSelIconCreate", monster.Id, () => Find("EvolveEnterBtn") != null));
			Assert.True(TapUntil(game, "EvolveEnterBtn", () => monster.MonsterId == "4"));
			Assert.Equal(500, u.Coin);
			Assert.Equal(0, u.Item("100"));
			Assert.True(TapUntil(game, "EvolveDirect", () => Find("EvolveResult") != null));
			Assert.Equal("4", LocalMonsters(game).Single(m => m.Id == monster.Id).MonsterId);
		}

		[Fact]
		public void ARefusedEvolutionLeadsBackToTheMonsterBox()
		{
			using var game = new Game();
			var u = Player(game);
			var monster = Add(game, u, "1", level: 3);
			u.Items["100"] = 1;
			Open(game);
			Assert.True(TapUntil(game, "EvolveBtn", () => Icon("EvolveSelIconCreate", monster.Id) != null));
			Assert.True(TapIcon(game, "EvolveSelIconCreate", monster.Id, () => Find("EvolveEnterBtn") != null));
			Assert.True(TapUntil(game, "EvolveEnterBtn", () => FriendTests.Dialog() == "ConnectionError"));
			Assert.True(TapUntil(game, "DialogCommon/Base/YesBt", () => FriendTests.Dialog() == null));
			Assert.True(TapUntil(game, "EvolveConBackBtn", () => Find("EvolveSelBackBtn") != null));
			Assert.True(TapUntil(game, "EvolveSelBackBtn", () => Find("PartyBtn") != null));
			Assert.True(TapUntil(game, "HomeBtn", () => game.Scene == "HomeMenu"));
			Assert.Equal("1", monster.MonsterId);
			Assert.Equal(1, u.Item("100"));
		}

		[Fact]
		public void SellingAMonsterRemovesItAndPaysThePriceAndGearShown()
		{
			using var game = new Game();
			var u = Player(game);
			var sold = Add(game, u, "5");
			Open(game);
			Assert.True(TapUntil(game, "SellBtn", () => Find("SellMonsterIcon" + sold.Id + "/Icon") != null));
			Assert.True(TapUntil(game, "SellMonsterIcon" + sold.Id + "/Icon", () => game.Label("InfoCoinFont") == "15"));
			Assert.Equal("2", game.Label("InfoGeaFont"));
			// The reset button un-picks it, the totals back to 0; picked again, it is sold.
			Assert.True(TapUntil(game, "ResetBtn", () => game.Label("InfoCoinFont") == "0"));
			Assert.Equal("0", game.Label("InfoGeaFont"));
			Assert.Empty(Data.SelectMonsters);
			Assert.True(TapUntil(game, "SellMonsterIcon" + sold.Id + "/Icon", () => game.Label("InfoCoinFont") == "15"));
			Assert.True(TapUntil(game, "SellEnterBtn", () => Find("WarningSellRare/Dialog/Base/YesBt") != null));
			Assert.True(TapUntil(game, "WarningSellRare/Dialog/Base/YesBt", () => Find("WarningSell/Dialog/Base/YesBt") != null));
			Assert.True(TapUntil(game, "WarningSell/Dialog/Base/YesBt", () => u.Monster(sold.Id) == null));
			Assert.Equal(1015, u.Coin);
			Assert.Equal(2, u.Gear);
			Assert.True(game.Until(() => game.Label("HeaderCoinFont") == "1015"));
			Assert.DoesNotContain(LocalMonsters(game), m => m.Id == sold.Id);
		}

		[Fact]
		public void TheLockOnAMonsterDetailsPageLocksItOnTheServer()
		{
			using var game = new Game();
			var u = Player(game);
			var monster = Add(game, u, "5");
			Open(game);
			Assert.True(TapUntil(game, "ListBtn", () => Find("MonsterListIcon" + monster.Id + "/Icon") != null));
			// A long press on the icon opens its details.
			int frame = 0;
			Assert.True(game.Until(() => Find("LockedIconBtn") != null || frame++ % 60 == 1 && game.Hold("MonsterListIcon" + monster.Id + "/Icon", 30) && false));
			Assert.True(game.Until(() => game.Label("MonsterNameFont1") == "monsterName_5"));
			Assert.True(TapUntil(game, "LockedIconBtn", () => monster.Locked));
			Assert.True(game.Until(() => LocalMonsters(game).Single(m => m.Id == monster.Id).Locked));
		}

		[Fact]
		public void ThePictureBookCountsTheMonstersOwnedAfterADraw()
		{
			using var game = new Game();
			var u = Player(game);
			u.FriendPoint = 200;
			GachaTests.Open(game);
			GachaTests.Draw(game, "_friendBtn", "_friendCampaign/RenrarexOnceBtn", "WarningFriendRenrarexConfirm", () => u.Monsters.Count == 4);
			game.Load("MonsterBox");
			Assert.True(game.Until(() => Find("PartyBtn") != null && Data.ServerLoaded));
			Assert.True(TapUntil(game, "IllustratedBtn", () => game.Label("MonsterGetMaxFont") != null));
			int entries = game.State.Rows("monsters").Count(m => JsonTree.Long(m["library"]) > 0);
			Assert.Equal("/" + entries.ToString("D4"), game.Label("MonsterGetMaxFont"));
			Assert.Equal(u.Monsters.Select(m => m.MonsterId).Distinct().Count().ToString("D4"), game.Label("MonsterGetNumFont"));
		}

		/// <summary>The monster list's icons (those outside the party, which come first), in the order the list laid them out.</summary>
		static string[] ListOrder(params UserMonster[] monsters) => IconOrder("MonsterListIconCreate", "MonsterListIcon", monsters);

		static string[] IconOrder(string list, string icon, UserMonster[] monsters) => (Find(list)?.transform.Cast<Transform>() ?? Enumerable.Empty<Transform>())
			.Select(t => t.name).Where(n => monsters.Any(m => n == icon + m.Id)).Select(n => n.Substring(icon.Length)).ToArray();

		/// <summary>Opens the sort window with its button and taps one of its buttons until that button shows the sprite.</summary>
		static bool Pick(Game game, string sortBtn, string button, string sprite) => TapUntil(game, sortBtn, () => Find("IconSortPanel/" + button) != null)
			&& TapUntil(game, "IconSortPanel/" + button, () => Find("IconSortPanel/" + button).GetComponent<UISprite>().spriteName == sprite);

		[Fact]
		public void TheSortWindowOrdersTheMonsterListByTheKeyAndOrderPicked()
		{
			using var game = new Game();
			var u = Player(game);
			var a = Add(game, u, "7", level: 3);
			var b = Add(game, u, "5", level: 8);
			var c = Add(game, u, "6", level: 5);
			Open(game);
			Assert.True(TapUntil(game, "ListBtn", () => ListOrder(a, b, c).Length == 3));
			Assert.Equal(new[] { c.Id, b.Id, a.Id }, ListOrder(a, b, c));
			Assert.True(Pick(game, "MonsterList/MainSortBtn/SortBtn", "LevelBtn", "btn_bg_green_5"));
			Assert.True(TapUntil(game, "IconSortPanel/SortEnterBtn", () => ListOrder(a, b, c).SequenceEqual(new[] { b.Id, c.Id, a.Id })));
			Assert.Equal(Localization.Get("MO_63"), game.Label("SortUpFont"));
			Assert.True(Pick(game, "MonsterList/MainSortBtn/SortBtn", "AscendingBtn", "btn_tab_on"));
			Assert.True(TapUntil(game, "IconSortPanel/SortEnterBtn", () => ListOrder(a, b, c).SequenceEqual(new[] { a.Id, c.Id, b.Id })));
		}

		/// <summary>The sort window's cancel puts back the key and order the list had when it opened (level, descending), not the party
		/// select's (by acquisition); the window opened again then turns the level order round.</summary>
		[Fact]
		public void CancellingTheSortWindowKeepsTheKeyAndOrderTheListHad()
		{
			using var game = new Game();
			var u = Player(game);
			var a = Add(game, u, "7", level: 3);
			var b = Add(game, u, "5", level: 8);
			var c = Add(game, u, "6", level: 5);
			Open(game);
			Assert.True(TapUntil(game, "ListBtn", () => ListOrder(a, b, c).Length == 3));
			Assert.True(Pick(game, "MonsterList/MainSortBtn/SortBtn", "LevelBtn", "btn_bg_green_5"));
			Assert.True(TapUntil(game, "IconSortPanel/SortEnterBtn", () => ListOrder(a, b, c).SequenceEqual(new[] { b.Id, c.Id, a.Id })));
			Assert.True(Pick(game, "MonsterList/MainSortBtn/SortBtn", "AtkBtn", "btn_bg_green_5"));
			Assert.True(TapUntil(game, "IconSortPanel/SortCancelBtn", () => Find("IconSortPanel/SortCancelBtn") == null));
			Assert.True(Pick(game, "MonsterList/MainSortBtn/SortBtn", "AscendingBtn", "btn_tab_on"));
			Assert.True(TapUntil(game, "IconSortPanel/SortEnterBtn", () => ListOrder(a, b, c).Length == 3 && !ListOrder(a, b, c).SequenceEqual(new[] { b.Id, c.Id, a.Id })));
			Assert.Equal(new[] { a.Id, c.Id, b.Id }, ListOrder(a, b, c));
			Assert.Equal(Localization.Get("MO_63"), game.Label("SortUpFont"));
		}

		/// <summary>On the party's member list the sort window's cancel undoes the key picked in it: opened again and turned ascending,
		/// the list goes by acquisition, not by level.</summary>
		[Fact]
		public void CancellingTheMemberListsSortWindowUndoesTheKeyPicked()
		{
			using var game = new Game();
			var u = Player(game);
			var a = Add(game, u, "4", level: 3);
			var b = Add(game, u, "5", level: 8);
			var c = Add(game, u, "6", level: 5);
			string[] order() => IconOrder("MemberIconCreate", "MonsterMemberIcon", new[] { a, b, c });
			Open(game);
			Assert.True(TapUntil(game, "PartyBtn", () => Find("MonsterMenuIcon4/PartyNoIcon") != null));
			Assert.True(TapUntil(game, "MonsterMenuIcon4/PartyNoIcon", () => order().SequenceEqual(new[] { c.Id, b.Id, a.Id })));
			Assert.True(Pick(game, "MemberSel/MainSortBtn/SortBtn", "LevelBtn", "btn_bg_green_5"));
			Assert.True(TapUntil(game, "IconSortPanel/SortCancelBtn", () => Find("IconSortPanel/SortCancelBtn") == null));
			Assert.True(Pick(game, "MemberSel/MainSortBtn/SortBtn", "AscendingBtn", "btn_tab_on"));
			Assert.True(TapUntil(game, "IconSortPanel/SortEnterBtn", () => order().Length == 3 && !order().SequenceEqual(new[] { c.Id, b.Id, a.Id })));
			Assert.Equal(new[] { a.Id, b.Id, c.Id }, order());
		}

		[Fact]
		public void TheMonsterListSortsByLevelEitherWayWithTiesByAge()
		{
			using var game = new Game();
			var u = Player(game);
			var a = Add(game, u, "7", level: 3);
			var b = Add(game, u, "5", level: 8);
			var c = Add(game, u, "6", level: 3);
			Open(game);
			Assert.True(TapUntil(game, "ListBtn", () => Find("MonsterListIcon" + a.Id + "/Icon") != null));
			var data = Data;
			data.SortMoLiFlagId = (int)MonsterBoxData.SORT_MODE.LEVEL;
			data.SortMonsters();
			var order = data.SortMonsterList.Select(m => m.Id).ToList();
			Assert.True(order.IndexOf(b.Id) < order.IndexOf(a.Id) && order.IndexOf(a.Id) < order.IndexOf(u.Parties[0][0]));
			Assert.Equal(1, Math.Abs(order.IndexOf(a.Id) - order.IndexOf(c.Id)));
			data.SortMoLiOrderFlag = !data.SortMoLiOrderFlag;
			data.SortMonsters();
			var reversed = data.SortMonsterList.Select(m => m.Id).ToList();
			Assert.Equal(b.Id, reversed.Last());
		}
	}
}
