using System;
using System.IO;
using System.Linq;
using Dalledex.Battle;
using DalledexPlayer;
using DalledexServer;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The opening tutorial a new install plays, typed as the Player's lines; a battle left in the middle and resumed.</summary>
	[Collection("engine")]
	public class TutorialTests
	{
		static void Line(string line) => Runner.Execute(line, TextWriter.Null);

		/// <summary>The navigator shows a page (its mask takes the tap that turns it).</summary>
		static bool Navi() => UnityEngine.Object.FindObjectOfType<NaviDialog>() != null;

		/// <summary>Taps, as typed lines, every few frames until done: what the game shows over its screen first (the
		/// navigator's page, unless its own button is meant; the daily bingo card; the home's notice page), else the named object.</summary>
		static bool TapUntil(Game game, string name, Func<bool> done, int frames = 3000, bool navi = true)
		{
			int frame = 0;
			return game.Until(() =>
			{
				if (done()) return true;
				if (frame++ % 10 == 0)
					Line("tap " + (navi && Navi() ? "Mask" : new[] { "BingoGetWindow/OKBtn", "WebViewCloseBtn" }.FirstOrDefault(o => GameObject.Find(o) != null) ?? name));
				return false;
			}, frames);
		}

		/// <summary>The throw the tutorial asks for: reads its pages until its aiming guide shows, then pulls back from the ball
		/// and lets go.</summary>
		static void Throw(Game game, Func<bool> step)
		{
			Assert.True(TapUntil(game, "Mask", () => step() && GameObject.Find("_guideUI/_goDotRoot") != null && BattleTests.Ready()));
			Line("drag 54 745 -146 368 60");
		}

		[Fact]
		public void NewInstallPlaysTheOpeningTutorialFromStartToItsEnd()
		{
			using var game = new Game();
			game.Load("Boot");
			Assert.True(game.Until(() => game.Scene == "TitleMenu" && Director.IsLoggedIn));
			Line("tap StartBtn");
			Assert.True(TapUntil(game, "Mask", () => game.Scene == "Battle" && Navi()));
			var u = game.State.Users.Values.Single(x => x.Device != null);
			// First throw (after the battle's first pages): the ball stops before the enemy, time stands still, and a tap finishes it.
			Throw(game, () => true);
			Assert.True(game.Until(() => Director.TimeScale == 0f, 600));
			Line("tap TapBtn");
			// Second throw (after the tap step's pages), its tap too; the third hits the boss by itself.
			Throw(game, () => u.TutorialProgress == 2);
			Assert.True(game.Until(() => Director.TimeScale == 0f, 600));
			Line("tap TapBtn");
			Throw(game, () => u.TutorialProgress == 3);
			// Its last page, then the boss is fought as any battle, throw after throw.
			Assert.True(TapUntil(game, "Mask", () => u.TutorialProgress == 4));
			for (int i = 0; i < 12 && game.Scene == "Battle"; i++)
			{
				TapUntil(game, "Mask", () => false, 60);
				if (BattleTests.Idle(game)) Line(i % 2 == 0 ? "drag 54 745 -170 340 60" : "drag 54 745 -180 330 60");
			}
			Assert.True(game.Until(() => game.Scene == "ResultMenu", 600));
			Assert.True(TapUntil(game, "OKButton", () => game.Scene == "HomeMenu"));
			Assert.Equal(6, u.TutorialProgress);
			Assert.Null(u.Mission);
			// The tutorial draw, then home by the draw screen's home button.
			Assert.True(TapUntil(game, "GachaBt", () => game.Scene == "Renrarex"));
			Assert.True(TapUntil(game, "RenrarexOnceBtn", () => GameObject.Find("WarningRenrarexConfirm/Dialog/Base/YesBt") != null));
			Assert.True(TapUntil(game, "WarningRenrarexConfirm/Dialog/Base/YesBt", () => u.Monsters.Count == 4));
			Assert.Equal(7, u.TutorialProgress);
			Assert.True(TapUntil(game, "GetMonsterBackBtn", () => GameObject.Find("RenrarexTop") != null));
			Assert.True(TapUntil(game, "HomeBtn", () => game.Scene == "HomeMenu"));
			// The epilogue, the name entry and its confirmation, the gift page.
			Assert.True(TapUntil(game, "Mask", () => u.TutorialProgress == 8 && GameObject.Find("InputName") != null));
			Line("type InputName Rin");
			Assert.True(TapUntil(game, "DecideBt", () => u.Name == "Rin", navi: false));
			Assert.True(TapUntil(game, "Mask", () => u.TutorialProgress == 10));
			Assert.True(game.Until(() => game.Label("HeaderPlayerNameFont") == "Rin"));
			// The home's buttons now open their scenes.
			Assert.True(TapUntil(game, "QuestBt", () => game.Scene == "QuestMenu"));
		}

		/// <summary>A quest battle left after its first turn: the next start offers to resume it, and it goes on from that turn
		/// with the enemies as they were; the server still holds the mission. Left again and not resumed, the home goes on.</summary>
		[Fact]
		public void QuestBattleLeftInTheMiddleIsResumedOnTheNextStart()
		{
			using var game = new Game();
			var u = QuestTests.Veteran(game);
			QuestTests.ToSortie(game);
			QuestTests.Sortie(game);
			Assert.True(game.Until(() => game.Scene == "Battle", 300));
			Assert.True(BattleTests.Idle(game));
			BattleTests.Throw();
			Assert.True(BattleTests.Idle(game));
			int turn = BattleController.Instance.Turn;
			var hp = BattleController.Instance.EnemyUnits.Select(e => e.Hp).ToArray();
			Assert.Contains(BattleController.Instance.EnemyUnits, e => e.Hp < e.HpMax);
			game.Restart();
			Line("tap StartBtn");
			Assert.True(game.Until(() => UnityEngine.Object.FindObjectOfType<DialogCommon>()?.Id == "HomeInterruptConfirm", 900));
			Assert.True(TapUntil(game, "DialogCommon/Base/YesBt", () => game.Scene == "Battle"));
			Assert.True(BattleTests.Idle(game));
			Assert.Equal(turn, BattleController.Instance.Turn);
			Assert.Equal(hp, BattleController.Instance.EnemyUnits.Select(e => e.Hp).ToArray());
			Assert.Equal("1", u.Mission.AreaId);
			// Left again and not resumed (No): the server keeps the mission, the phone no turns; the next start reaches the home,
			// which takes taps.
			game.Restart();
			Line("tap StartBtn");
			Assert.True(game.Until(() => UnityEngine.Object.FindObjectOfType<DialogCommon>()?.Id == "HomeInterruptConfirm", 900));
			Assert.True(TapUntil(game, "DialogCommon/Base/NoBt", () => !Director.GameData.InterruptRecord.IsInterrupt));
			game.Restart();
			Line("tap StartBtn");
			Assert.True(TapUntil(game, "QuestBt", () => game.Scene == "QuestMenu"));
		}

		/// <summary>The opening tutorial's battle left in the middle is no mission to resume (it keeps no turns): the next start
		/// plays it again from the tutorial's step, with no resume offer and no connection error.</summary>
		[Fact]
		public void TutorialBattleLeftInTheMiddleStartsAgainFromItsStep()
		{
			using var game = new Game();
			var u = game.State.NewUser(Binding.BindCYLauncher.GetUUID());
			u.Created = true; u.TutorialProgress = 2;
			u.Parties[0] = new[] { game.State.AddMonster(u, "1").Id, game.State.AddMonster(u, "2").Id, game.State.AddMonster(u, "3").Id };
			u.Mission = new MissionData { AreaId = "0", StageId = "1", Difficulty = 1, FriendId = "0", Payload = new System.Collections.Generic.Dictionary<string, object>() };
			game.Restart();
			Assert.False(Director.GameData.HasMissionInterruption);
			Line("tap StartBtn");
			Assert.True(game.Until(() => game.Scene == "Battle", 900));
			Assert.Null(UnityEngine.Object.FindObjectOfType<DialogCommon>()?.Id);
			Assert.Equal("0", u.Mission.AreaId);
			Assert.True(game.Until(() => Navi(), 900));
		}
	}
}
