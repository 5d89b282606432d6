using System.Linq;
using DalledexServer;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The ranking screens (battle score, raid damage, PvP): the rows the server ranks, all players or friends, from the top or around the player.</summary>
	[Collection("engine")]
	public class RankingTests
	{
		/// <summary>Exceptions the game's code threw in a ranking scene.</summary>
		static readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();
		static RankingTests() { Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception && Application.loadedLevelName.EndsWith("Ranking")) Errors.Add(text + stack); }; }

		/// <summary>The rows on screen, in list order: name and total score.</summary>
		static string[] Rows()
		{
			var grid = GameObject.Find("RankingGrid");
			if (grid == null) return new string[0];
			return Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i))
				.Select(c => c.Find("PlayerNameFont").GetComponent<UILabel>().text + " " + c.Find("TotalPointFont").GetComponent<UILabel>().text).ToArray();
		}

		static void Shows(Game game, params string[] rows) => Assert.True(game.Until(() => Rows().SequenceEqual(rows), 600), string.Join(",", Rows()));

		/// <summary>The player, a friend and 24 others with battle scores (their stages' best scores).</summary>
		static UserData Players(Game game, System.Action<UserData, long> score)
		{
			var me = RaidTests.Me(game);
			var rival = RaidTests.Player(game, "Rival");
			var others = Enumerable.Range(0, 24).Select(i => RaidTests.Player(game, "P" + i)).ToList();
			lock (game.State)
			{
				me.Friends.Add(rival.Id);
				rival.Friends.Add(me.Id);
				score(rival, 500);
				score(me, 100);
				for (int i = 0; i < others.Count; i++) score(others[i], 1000 + i);
			}
			return me;
		}

		[Fact]
		public void BattleRankingFriendsThenAllFromTheTopAndAroundThePlayer()
		{
			using var game = new Game();
			Errors.Clear();
			game.Load("BattleRanking");
			Assert.True(game.Until(() => Rows().Length == 1));
			var me = Players(game, (u, s) => u.Stages["1_1_1"] = new StageRecord { Clear = true, BestScore = s });
			game.Load("BattleRanking");
			Shows(game, "Rival 500", me.Name + " 100");
			Assert.True(RaidTests.Press(game, "SortViewBtn"));
			Shows(game, Enumerable.Range(0, 20).Select(i => "P" + (23 - i) + " " + (1023 - i).ToString("#,0")).ToArray());
			Assert.True(RaidTests.Press(game, "SortPositionBtn"));
			Shows(game, Enumerable.Range(0, 9).Select(i => "P" + (8 - i) + " " + (1008 - i).ToString("#,0")).Concat(new[] { "Rival 500", me.Name + " 100", "Aki 0", "Ren 0" }).ToArray());
			var mine = GameObject.Find("RankingGrid").transform.GetChild(10);
			Assert.Equal(-mine.localPosition.y, GameObject.Find("RankingScrollView").transform.localPosition.y);
			Assert.Empty(Errors);
		}

		[Fact]
		public void RaidRankingFromTheRaidMenuAllThenFriends()
		{
			using var game = new Game();
			Errors.Clear();
			RaidTests.Open(game);
			var me = Players(game, (u, s) => u.RaidScore = s);
			Assert.True(RaidTests.Press(game, "RankinginfoBtn"));
			Assert.True(game.Until(() => game.Scene == "RaidRanking"));
			Shows(game, Enumerable.Range(0, 20).Select(i => "P" + (23 - i) + " " + (1023 - i).ToString("#,0")).ToArray());
			Assert.True(RaidTests.Press(game, "SortViewBtn"));
			Shows(game, "Rival 500", me.Name + " 100");
			Assert.Empty(Errors);
		}

		/// <summary>A row's leader held: that player's leader monster (name, level, attack, HP); back to the list, where the other row shows its own.</summary>
		[Fact]
		public void BattleRankingRowHeldShowsTheLeader()
		{
			using var game = new Game();
			Errors.Clear();
			game.Load("BattleRanking");
			Assert.True(game.Until(() => Rows().Length == 1));
			var me = RaidTests.Me(game);
			var rival = RaidTests.Player(game, "Rival");
			lock (game.State) { me.Friends.Add(rival.Id); rival.Friends.Add(me.Id); rival.Stages["1_1_1"] = new StageRecord { Clear = true, BestScore = 500 }; System.Array.Reverse(rival.Parties[0]); }
			game.Load("BattleRanking");
			Shows(game, "Rival 500", me.Name + " 0");
			foreach (var (row, leader, atkHp) in new[] { (0, "monsterName_3", "55/130"), (1, "monsterName_1", "60/120") })
			{
				Assert.True(game.Until(() => RaidTests.Up("RankingCell" + row + "/LeaderICN"), 600));
				Assert.True(game.Hold("RankingCell" + row + "/LeaderICN", 40));
				Assert.True(game.Until(() => game.Label("MonsterNameFont1") == leader, 600), game.Label("MonsterNameFont1"));
				Assert.Equal("1", game.Label("LvNowFont"));
				Assert.Equal(atkHp, game.Label("AtkFont1") + "/" + game.Label("HpFont1"));
				Assert.True(RaidTests.Press(game, "BackBtn"));
				Assert.True(game.Until(() => GameObject.Find("MonsterDetails") == null && Rows().Length == 2, 600));
			}
			Assert.Empty(Errors);
		}

		/// <summary>No scene loads the PvP ranking; loaded, it shows the ranking the server sends (the raid one, as its data asks).</summary>
		[Fact]
		public void PvpRankingLoads()
		{
			using var game = new Game();
			Errors.Clear();
			game.Load("PVPRanking");
			Assert.True(game.Until(() => Rows().Length > 0));
			Assert.Contains(RaidTests.Me(game).Name + " 0", Rows());
			Assert.Empty(Errors);
		}
	}
}
