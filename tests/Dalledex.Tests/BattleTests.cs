using System;
using System.Linq;
using Dalledex.Battle;
using Dalledex.Engine;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>A mission played in the battle scene, from the sortie's start to the server's end of it, and the damage rules.</summary>
	[Collection("engine")]
	public class BattleTests
	{
		/// <summary>The battle waits for a throw: the power gauge's ball is up.</summary>
		internal static bool Ready() => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == "_goUIBall" && t.gameObject.activeInHierarchy)
			&& GameObject.Find("Player") != null && BattleController.Instance.EnemyUnits.Any(e => e.Exists && !e.IsDefeated);

		/// <summary>One throw at the first living enemy, as a player pulls back from the power gauge and lets go: the pull's
		/// direction and length give the ball a 45° launch at the speed that lands it on the enemy.</summary>
		internal static void Throw() => Throw(BattleController.Instance.EnemyUnits.First(e => e.Exists && !e.IsDefeated).CollisionBounds.center);

		/// <summary>One throw landing at that point of the field.</summary>
		internal static void Throw(Vector3 target)
		{
			var ctrl = BattleController.Instance;
			var locator = GameObject.Find("Player").transform.Find("Locator");
			float g = -Physics2D.gravity.y * ctrl.BallGravity, dx = target.x - locator.position.x, dy = target.y - locator.position.y;
			float v = Mathf.Sqrt(g * dx * dx / (dx - dy));
			// The pull's length on screen for that speed.
			float r = (ctrl.PullSwipeMinR + (v - ctrl.PullForceMin) / (ctrl.PullForceMax - ctrl.PullForceMin) * (ctrl.PullSwipeMaxR - ctrl.PullSwipeMinR)) * Screen.height / (ctrl.OrthoHeight * 2f);
			Vector2 p0 = ctrl.FieldToScreenPoint(locator.position + ctrl.PullStartP), swipe = ctrl.FieldToScreenPoint(locator.position + ctrl.PullSwipeP), p = p0;
			Input.SetTap(p0, true);
			for (int i = 0; i < 30; i++)
			{
				DalledexPlayer.Runner.Frames(1);
				// Down and left of the player, r from the swipe point (the camera follows the pull).
				Vector2 at = ctrl.FieldToScreenPoint(locator.position), d = swipe - at;
				float a = (-(d.x + d.y) + Mathf.Sqrt((d.x + d.y) * (d.x + d.y) - 2f * (d.x * d.x + d.y * d.y - r * r))) / 2f;
				p = Vector2.Lerp(p, at - new Vector2(a, a), Mathf.Min(1f, (i + 1) / 10f));
				Input.SetTap(p, true);
			}
			Input.SetTap(p, false);
			DalledexPlayer.Runner.Frames(1);
		}

		/// <summary>Waits until the battle waits for a throw (for half a second, past the ball's entrance); false once it ended.</summary>
		internal static bool Idle(Game game)
		{
			int up = 0;
			return game.Until(() => (up = Ready() ? up + 1 : 0) > 30 || game.Scene != "Battle", 1200) && game.Scene == "Battle";
		}

		/// <summary>The dialog up on the screen, if any.</summary>
		static DialogCommon Dialog() => UnityEngine.Object.FindObjectOfType<DialogCommon>();

		/// <summary>Taps the object whenever it is up until the condition holds (a screen's steps take taps once their
		/// animations end).</summary>
		static bool Step(Game game, string name, Func<bool> done, int tries = 40)
		{
			for (int i = 0; i < tries; i++)
			{
				if (game.Until(done, 30)) return true;
				if (GameObject.Find(name) is GameObject go && go.GetComponents<UIButton>().All(b => b.isEnabled)) game.Tap(name);
			}
			return done();
		}

		/// <summary>Quest → sortie (a helper who is no friend yet, the first party) → the battle, thrown at until it ends;
		/// the server records the win (stage cleared, the kills' experience and drops, the coins the result shows) and the result shows the experience, asks for
		/// the helper's friendship (sent to the server), and the bingo cells the win cleared bring the bingo screen, a card at a
		/// time (a square tapped shows its mission and count; the daily card, which the win fills, ends in its treasure box,
		/// which a tap opens), which leads back to the quest menu.</summary>
		[Fact]
		public void MissionFromTheSortieIsWonAndTheServerAndResultShowIt()
		{
			using var game = new Game();
			var u = QuestTests.Veteran(game);
			long coin = u.Coin, exp = u.Experience;
			QuestTests.ToSortie(game);
			QuestTests.Sortie(game);
			Assert.True(game.Until(() => game.Scene == "Battle", 300));
			// The daily card lacks only its first condition (a stage cleared) and the lines through it (rewards 1 and 2); the area
			// card has conditions 4 and 5, which stand with 1 (the win) on its second column (squares 2, 5, 8), the line of reward 2.
			var daily = u.Bingo["2"] = new DalledexServer.BingoRecord();
			for (int n = 1; n < 9; n++) daily.Condition[n] = 2;
			foreach (var line in new[] { 2, 3, 4, 5 }) daily.Reward[line] = 2;
			var area = u.Bingo["1"] = new DalledexServer.BingoRecord();
			area.Condition[3] = area.Condition[4] = 2;
			var helper = Director.GameData.MissionInfo.FriendUserId;
			for (int throws = 0; throws < 15 && game.Scene == "Battle"; throws++)
			{
				if (Idle(game)) Throw();
			}
			Assert.True(game.Until(() => game.Scene == "ResultMenu", 1200));
			Assert.True(u.Stages["1_1_1"].Clear);
			Assert.Null(u.Mission);
			long gotExp = u.Experience - exp, gotCoin = u.Coin - coin;
			// Each enemy killed is reported: the stage's experience and theirs (3, 3, 10), and their drops (a monster, item "100").
			Assert.Equal(3, Director.GameData.MissionReport.Enemies.Count(e => e.Kill == gv.KillEnemy.Kill));
			Assert.Equal(20 + 3 + 3 + 10, gotExp);
			Assert.Equal((1, 4), (u.Item("100"), u.Monsters.Count));
			// The result: the experience gained, the helper's friend request (sent to the server), the rewards.
			Assert.True(game.Until(() => game.Label("AddExp") == "＋" + gotExp, 600));
			Assert.True(Step(game, "FriendRequest/Window/YesBtn", () => u.Requested.Contains(helper)));
			// The dialogs' OK (the rank-up), then the monster dropped, caught for the first time, is shown until a touch.
			Assert.True(Step(game, "YesBt", () => game.Label("monsterName") == "monsterName_7"));
			Assert.Equal("+" + gotExp, game.Label("RewerdExpNum"));
			Assert.True(Step(game, "TouchBtn", () => game.Label("monsterName") == null));
			// The coins shown (the stage's drop coins, 5 + 5 + 30, and the bonus of both challenges met, 10 each) are the coins credited.
			Assert.Equal("+40", game.Label("GetCoinNum"));
			Assert.Equal(("+20", 60), (game.Label("BonusCoinNum"), gotCoin));
			Assert.True(Step(game, "OKButton", () => game.Scene == "BingoGet", 60));
			// The bingo cards the win cleared cells of, one after the other, then the quest menu.
			Assert.True(game.Until(() => game.Label("BingoTitleFont") == "areaName_1 bingoName_1", 600));
			// The line the window shows (its one reward's window, reward 2: 100 coins) is the one the server paid, and no other.
			Assert.True(game.Until(() => game.Label("GetReward1Font") == "itemName_coin", 600));
			Assert.Equal("x100", GameObject.Find("Get1/RewardWindow/GetReward1/Reward1Font").GetComponent<UILabel>().text);
			Assert.Equal(new[] { 100L }, u.Gifts.Where(g => g.Message == "bingoName_1").Select(g => g.Count));
			Assert.True(Step(game, "Get1/RewardWindow/CloseBtn", () => GameObject.Find("Get1/RewardWindow/CloseBtn") == null, 60));
			Assert.True(Step(game, "BingoNumBtn1", () => game.Label("NumFont") == "1"));
			Assert.Equal(("bingoCond_1_6", "(3/10)"), (game.Label("MissionDetailFont"), game.Label("MissionCompFont")));
			Assert.True(Step(game, "OKBtn", () => game.Label("BingoTitleFont") == "areaName_0 bingoName_daily"));
			// The daily card full: its two new lines' rewards, then the box, which keeps the window until it is tapped.
			Assert.True(Step(game, "Get2/RewardWindow/CloseBtn", () => GameObject.Find("BingoBoxSSA") != null, 60));
			Assert.False(game.Until(() => GameObject.Find("OKBtn") != null, 300));
			Assert.True(Step(game, "BingoBoxSSA", () => GameObject.Find("OKBtn") != null));
			Assert.NotNull(GameObject.Find("Reward7check"));
			Assert.True(Step(game, "OKBtn", () => game.Scene == "QuestMenu"));
		}

		/// <summary>A veteran who cleared stage 1-1 sorties stage 1-2 (a treasure monster in its first wave) into its battle.</summary>
		static Game StageOneTwo(out DalledexServer.UserData u)
		{
			var game = new Game();
			u = QuestTests.Veteran(game);
			u.Stages["1_1_1"] = new DalledexServer.StageRecord { Clear = true };
			QuestTests.ToSortie(game, "2");
			QuestTests.Sortie(game);
			Assert.True(game.Until(() => game.Scene == "Battle", 300));
			return game;
		}

		/// <summary>A treasure monster left alive runs away on the wave's getaway turn (stage 1-2: the third): it leaves the
		/// battle, so with the other enemy beaten the wave ends and the boss wave comes without it, and the boss's fall wins.</summary>
		[Fact]
		public void TreasureThatGetsAwayEndsItsWave()
		{
			using var game = StageOneTwo(out _);
			var ctrl = BattleController.Instance;
			Assert.True(Idle(game));
			Throw();
			Assert.True(Idle(game));
			Assert.False(ctrl.EnemyUnits.Single(e => !e.IsTreasure).Exists);
			for (int throws = 0; throws < 4 && !ctrl.EnemyUnits.Any(e => e.IsBoss); throws++)
			{
				if (Idle(game)) Throw(GameObject.Find("Player").transform.position + new Vector3(3f, 0f, 0f));
			}
			Assert.True(game.Until(() => ctrl.EnemyUnits.Any(e => e.IsBoss && e.Exists), 1200));
			Assert.DoesNotContain(ctrl.EnemyUnits, e => e.IsTreasure);
			for (int throws = 0; throws < 10 && game.Scene == "Battle"; throws++)
			{
				if (Idle(game)) Throw();
			}
			Assert.True(game.Until(() => game.Scene == "ResultMenu", 1200));
		}

		/// <summary>A treasure monster beaten (stage 1-2) gives its treasure: the server credits it, the result's chosen box shows
		/// its name, and a touch goes on through the result to the quest menu.</summary>
		[Fact]
		public void TreasureBeatenIsShownOnTheResult()
		{
			using var game = StageOneTwo(out var u);
			var ctrl = BattleController.Instance;
			for (int throws = 0; throws < 15 && game.Scene == "Battle"; throws++)
			{
				if (Idle(game)) Throw((ctrl.EnemyUnits.FirstOrDefault(e => e.Exists && e.IsTreasure) ?? ctrl.EnemyUnits.First(e => e.Exists && !e.IsDefeated)).CollisionBounds.center);
			}
			Assert.True(game.Until(() => game.Scene == "ResultMenu", 1200));
			Assert.Equal(1, u.Item("101"));
			Assert.True(Step(game, "FriendRequest/Window/YesBtn", () => u.Requested.Count == 1));
			Assert.True(Step(game, "YesBt", () => GameObject.Find("ClearRewerd/MainWindow/DropArea/OKButton") is GameObject ok && ok.GetComponent<UIButton>().isEnabled));
			Assert.True(Step(game, "OKButton", () => GameObject.Find("TreasureBox1") != null));
			Assert.True(Step(game, "TreasureBox1", () => game.Label("TreasureItemNameTextPr(Clone)") == "itemName_101"));
			// A touch anywhere closes the boxes; the score, then the bingo cards lead back to the quest menu.
			Assert.True(game.Until(() => { DalledexPlayer.Runner.Execute("drag 320 300 320 300 1", System.IO.TextWriter.Null); return GameObject.Find("TreasureBox1") == null; }, 60));
			Assert.True(Step(game, "OKButton", () => game.Scene == "BingoGet", 60));
			Assert.True(Step(game, "OKBtn", () => game.Scene == "QuestMenu"));
		}

		/// <summary>A quest battle begun, its first throw made: the party's first monster, which that throw brought onto the field.</summary>
		static PLBtlUnit FirstMonsterOnTheField(Game game)
		{
			QuestTests.Veteran(game);
			QuestTests.ToSortie(game);
			QuestTests.Sortie(game);
			Assert.True(game.Until(() => game.Scene == "Battle", 300));
			Assert.True(Idle(game));
			Throw();
			Assert.True(Idle(game));
			return UnityEngine.Object.FindObjectsOfType<PLBtlUnit>().First(u => u.IsPartyMonster && u.Exists && !u.IsDefeated && u.gameObject.layer == GameHelper.PartyLayer);
		}

		/// <summary>A throw into the party's monster on the field chains it, and the turn saved for a resumed battle keeps the chains.</summary>
		[Fact]
		public void ChainIsCountedAndSavedWithTheTurn()
		{
			using var game = new Game();
			Throw(FirstMonsterOnTheField(game).CollisionBounds.center);
			Assert.True(Idle(game));
			Assert.True(BattleController.Instance.ChainTotal > 0);
			Assert.Equal(BattleController.Instance.ChainTotal, Director.GameData.InterruptRecord.CurrentTurnData.ChainTotal);
		}

		/// <summary>A battle left after a kill (stage 1-2: the first throw beats the enemy beside the treasure) and resumed on the
		/// next start goes on with the kills by attack, tap and chain that the wave's challenges count.</summary>
		[Fact]
		public void KillCountsAreSavedWithTheTurnAndGoOnWhenResumed()
		{
			using var game = StageOneTwo(out _);
			Assert.True(Idle(game));
			Throw();
			Assert.True(Idle(game));
			var ctrl = BattleController.Instance;
			var kills = (ctrl.DefeatWithAttack, ctrl.DefeatWithTap, ctrl.DefeatWithChain);
			Assert.NotEqual((0, 0, 0), kills);
			game.Restart();
			game.Tap("StartBtn");
			Assert.True(game.Until(() => Dialog()?.Id == "HomeInterruptConfirm", 900));
			Assert.True(Step(game, "DialogCommon/Base/YesBt", () => game.Scene == "Battle"));
			Assert.True(Idle(game));
			ctrl = BattleController.Instance;
			Assert.Equal(kills, (ctrl.DefeatWithAttack, ctrl.DefeatWithTap, ctrl.DefeatWithChain));
		}

		/// <summary>A battle left mid-way (stage 1-2) whose background the game's data has since changed, so that it no longer
		/// knows the asset the battle was saved with, is not offered for resuming on the next start: the save is dropped and
		/// the home goes on to its notice page.</summary>
		[Fact]
		public void BattleSavedWithAnAssetTheGameDataNoLongerKnowsIsNotResumed()
		{
			using var game = StageOneTwo(out _);
			Assert.True(Idle(game));
			game.State.Rows("stages").First(s => DalledexServer.JsonTree.Str(s["area"]) == "1" && DalledexServer.JsonTree.Str(s["id"]) == "2")["bg"] = "9";
			game.Restart();
			game.Tap("StartBtn");
			Assert.True(game.Until(() => GameObject.Find("WebViewObject") != null, 900));
			Assert.Null(Dialog());
			Assert.False(Director.GameData.InterruptRecord.IsInterrupt);
		}

		/// <summary>The damage rules, as the game's hit commands apply them: an enemy's attack, tap and chain strike a party
		/// monster standing in them (150% hits). Damage is the striker's offence (raised by its offence ratios) times the hit's
		/// ratio, doubled when the striker's element beats the target's (water > fire > wood > water, light and dark beat each
		/// other), halved the other way, raised by the tap or chain ratio for those hits, less the target's defence, at least 1.</summary>
		[Fact]
		public void DamageFollowsElementsTapChainAndDefence()
		{
			using var game = new Game();
			var party = FirstMonsterOnTheField(game);
			var enemy = BattleController.Instance.EnemyUnits.First(e => e.Exists && !e.IsDefeated);
			int Hit(string skill, int element, int against, int defence = 20, int tap = 0, int chain = 0, int offenceUp = 0)
			{
				enemy.Element = element;
				var striker = enemy.RawParam;
				striker.Offence = 100; striker.OffenceRatioBase = offenceUp; striker.OffenceRatioWave = 0; striker.OffenceRatioTurn = 0;
				striker.TapRatio = tap; striker.ChainRatio = chain;
				party.Element = against;
				party.RawParam.Defence = defence;
				party.HpBase = 10000; party.Hp = 10000;
				party.transform.position = enemy.transform.position;
				Assert.NotNull(enemy.ApplyAttachSequence(skill, true));
				game.Until(() => false, 40);
				return 10000 - party.Hp;
			}
			Assert.Equal(130, Hit("Attack", 1, 1));                 // fire on fire: 100 × 1.5 − 20
			Assert.Equal(280, Hit("Attack", 1, 3));                 // fire beats wood: × 2
			Assert.Equal(55, Hit("Attack", 1, 2));                  // water beats fire: × 0.5
			Assert.Equal(280, Hit("Attack", 4, 5));                 // light beats dark
			Assert.Equal(280, Hit("Attack", 5, 4));                 // and dark beats light
			Assert.Equal(130, Hit("Attack", 0, 1));                 // no element
			Assert.Equal(205, Hit("Tap", 1, 1, tap: 50));           // tap: × (1 + 50%)
			Assert.Equal(130, Hit("Attack", 1, 1, tap: 50));        // the tap ratio only on taps
			Assert.Equal(280, Hit("Chain", 1, 1, chain: 100));      // chain: × (1 + 100%)
			Assert.Equal(205, Hit("Attack", 1, 1, offenceUp: 50));  // offence 150
			Assert.Equal(1, Hit("Attack", 1, 1, defence: 1000));    // at least 1
		}

		/// <summary>Stage 1-1 with only that many turns, from the quest menu through the sortie into its battle.</summary>
		static void SortieStageOneOne(Game game, long turns)
		{
			game.State.Rows("stages").First(s => DalledexServer.JsonTree.Str(s["area"]) == "1" && DalledexServer.JsonTree.Str(s["id"]) == "1")["turn"] = turns;
			QuestTests.ToSortie(game);
			QuestTests.Sortie(game);
			Assert.True(game.Until(() => game.Scene == "Battle", 300));
		}

		/// <summary>Throws that fall short until the turns run out; false when the continue is never offered.</summary>
		static bool RunOutOfTurns(Game game)
		{
			while (Dialog()?.Id != "BattleContinue" && Idle(game)) Throw(GameObject.Find("Player").transform.position + new Vector3(3f, 0f, 0f));
			return game.Until(() => Dialog()?.Id == "BattleContinue", 1200);
		}

		/// <summary>The auto button tapped in the player's turn (stage 1-1 with three turns) turns auto battle on: the balls are
		/// thrown with no more touches, turn after turn, until the turns run out and the continue is offered (or the battle is won).</summary>
		[Fact]
		public void AutoButtonTappedThrowsByItselfUntilTheBattleEnds()
		{
			using var game = new Game();
			QuestTests.Veteran(game);
			SortieStageOneOne(game, 3);
			Assert.True(Idle(game));
			Vector2 p = BattleController.Instance.StateToScreenPoint(GameObject.Find("_autoModeUI").transform.position);
			DalledexPlayer.Runner.Execute(FormattableString.Invariant($"tap {p.x} {p.y}"), System.IO.TextWriter.Null);
			Assert.True(game.Until(() => Dialog()?.Id == "BattleContinue" || game.Scene == "ResultMenu", 3000));
		}

		/// <summary>Each time the turns run out, a continue is offered: paid with the continue drink while one is held, then
		/// with a gem (the used-up drink counts as none), then, with neither, the gem shop is offered.</summary>
		[Fact]
		public void ContinuesArePaidWithTheDrinkThenGemsThenTheShopIsOffered()
		{
			using var game = new Game();
			var u = QuestTests.Veteran(game);
			u.Items["4"] = 1; u.Gem = 1;
			SortieStageOneOne(game, 1);
			foreach (var (drinks, gems) in new[] { (0L, 1L), (0L, 0L) })
			{
				Assert.True(RunOutOfTurns(game));
				Assert.True(Step(game, "DialogCommon/Base/YesBt", () => Dialog()?.Id == "BattleContinueItemCon"));
				Assert.True(Step(game, "DialogCommon/Base/YesBt", () => u.Item("4") == drinks && u.Gem == gems));
			}
			Assert.True(RunOutOfTurns(game));
			Assert.True(Step(game, "DialogCommon/Base/YesBt", () => Dialog()?.Id == "BattleContinueGemShop"));
		}

		/// <summary>A mission whose turns run out (every throw falls short) is lost: the game's continue offer, declined and
		/// confirmed, gives up and leads back to the quest menu; the server records no clear.</summary>
		[Fact]
		public void MissionWhoseTurnsRunOutIsLostAndGivenUp()
		{
			using var game = new Game();
			var u = QuestTests.Veteran(game);
			SortieStageOneOne(game, 3);
			for (int turn = 3; turn > 0; turn--)
			{
				Assert.True(Idle(game));
				Assert.Equal(turn, BattleController.Instance.Turn);
				Throw(GameObject.Find("Player").transform.position + new Vector3(3f, 0f, 0f));
			}
			Assert.True(game.Until(() => Dialog()?.Id == "BattleContinue", 1200));
			Assert.True(Step(game, "DialogCommon/Base/NoBt", () => Dialog()?.Id == "BattleContinueSure"));
			Assert.True(Step(game, "DialogCommon/Base/YesBt", () => game.Scene == "QuestMenu"));
			Assert.False(u.Stages.ContainsKey("1_1_1"));
		}

		/// <summary>A continue the server refuses with a warning (the gems the game showed were spent elsewhere) shows the error,
		/// then offers the continue again.</summary>
		[Fact]
		public void ContinueRefusedForWantOfGemsOffersTheContinueAgain()
		{
			using var game = new Game();
			var u = QuestTests.Veteran(game);
			u.Gem = 1;
			SortieStageOneOne(game, 1);
			u.Gem = 0;
			Assert.True(RunOutOfTurns(game));
			Assert.True(Step(game, "DialogCommon/Base/YesBt", () => Dialog()?.Id == "BattleContinueItemCon"));
			Assert.True(Step(game, "DialogCommon/Base/YesBt", () => Dialog()?.Id == "ConnectionError"));
			Assert.True(Step(game, "DialogCommon/Base/YesBt", () => Dialog()?.Id == "BattleContinue"));
		}
	}
}
