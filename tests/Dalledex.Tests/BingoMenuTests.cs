using System.Linq;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The bingo menu: the cards from the local database, a card's difficulties and its 3 x 3 conditions, the card filter.</summary>
	[Collection("engine")]
	public class BingoMenuTests
	{
		static Game Menu()
		{
			var game = new Game();
			game.Load("BingoMenu");
			Assert.True(game.Until(() => UnityEngine.GameObject.Find("BingoCell0") != null));
			return game;
		}

		static string[] Cards() => UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.name == "AreaName").Select(l => l.text).ToArray();

		[Fact]
		public void MenuShowsTheCards()
		{
			using var game = Menu();
			Assert.Equal(new[] { "bingoName_1", "bingoName_2", "bingoName_daily" }, Cards());
			Assert.Equal(new[] { "0%", "0%", "0%" }, new[] { "Easy", "Normal", "Hard" }.Select(game.Label));
		}

		/// <summary>A card opens on its difficulties; a difficulty opens its 3 x 3 conditions, the centre first, each square its own.</summary>
		[Fact]
		public void CardShowsItsConditions()
		{
			using var game = Menu();
			Assert.True(FriendTests.Press(game, "BingoCell0"));
			Assert.True(FriendTests.Press(game, "BingoPlateCell0", () => game.Label("titlefont") == "bingoName_1"));
			Assert.True(game.Until(() => game.Label("BingoTitleFont") == "areaName_1 bingoName_1", 300));
			Assert.Equal(("5", "bingoCond_1_1", "(0/1)"), (game.Label("NumFont"), game.Label("MissionDetailFont"), game.Label("MissionCompFont")));
			Assert.True(FriendTests.Press(game, "BingoNumBtn1"));
			Assert.True(game.Until(() => game.Label("NumFont") == "1", 300));
			Assert.Equal(("bingoCond_1_6", "(0/10)"), (game.Label("MissionDetailFont"), game.Label("MissionCompFont")));
		}

		/// <summary>Back from a card, the list is dragged to bring the daily card to the centre, where a tap opens it.</summary>
		[Fact]
		public void DailyCardOpensAfterAnotherCard()
		{
			using var game = Menu();
			Assert.True(FriendTests.Press(game, "BingoCell0"));
			Assert.True(FriendTests.Press(game, "BingoPlateCell0", () => game.Label("titlefont") == "bingoName_1"));
			Assert.True(FriendTests.Press(game, "BingoMenuSelect/MainBackBtn"));
			Assert.True(game.Until(() => UnityEngine.GameObject.Find("BingoMenuSelect") == null, 300));
			DalledexPlayer.Runner.Execute("drag BingoCell2 -400 0", System.IO.TextWriter.Null);
			Assert.True(FriendTests.Press(game, "BingoCell2"));
			Assert.True(game.Until(() => game.Label("titlefont") == "bingoName_daily", 300));
		}

		/// <summary>The filter button goes all cards → quest and record cards → event cards (daily, raid, PvP) → all.</summary>
		[Fact]
		public void FilterCyclesThroughCardKinds()
		{
			using var game = Menu();
			foreach (var expected in new[] { new[] { "bingoName_1", "bingoName_2" }, new[] { "bingoName_daily" }, new[] { "bingoName_1", "bingoName_2", "bingoName_daily" } })
			{
				Assert.True(FriendTests.Press(game, "MainDispSortBtn"));
				Assert.True(game.Until(() => Cards().SequenceEqual(expected), 300), string.Join(",", Cards()));
			}
		}
	}
}
