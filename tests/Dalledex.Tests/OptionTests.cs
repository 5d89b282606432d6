using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The option menu: notification switches kept on the phone, read back the next time the menu opens.</summary>
	[Collection("engine")]
	public class OptionTests
	{
		/// <summary>The menu is up once its content has moved in.</summary>
		static bool Shown(Game game) =>
			game.Scene == "OptionMenu" && GameObject.Find("MainContent")?.GetComponent<OptionAnimationController>().IteenMoveFlag == false;

		[Fact]
		public void NotificationSwitchesAreKeptAndReadBack()
		{
			using var game = new Game();
			game.Load("MyPage");
			Assert.True(MyPageTests.TapUntil(game, "OptionBtn", () => Shown(game)));
			game.Tap("Toggle_NOffer");
			game.Tap("Toggle_Stamina");
			Assert.Equal(0, PlayerPrefs.GetInt("noffer"));
			Assert.Equal(1, PlayerPrefs.GetInt("aoffer"));
			Assert.False(Director.GameData.StaminaNotify);

			Assert.True(MyPageTests.TapUntil(game, "OptionBackBtn", () => game.Scene == "MyPage"));
			Assert.True(MyPageTests.TapUntil(game, "OptionBtn", () => Shown(game)));
			game.Tap("Toggle_NOffer");
			Assert.Equal(1, PlayerPrefs.GetInt("noffer"));
		}
	}
}
