using System;
using System.IO;
using System.Linq;
using DalledexPlayer;
using DalledexServer;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>My page: the profile (name, comment), the item box, the web view pages.</summary>
	[Collection("engine")]
	public class MyPageTests
	{
		internal static void Type(string name, string text) => Runner.Execute("type " + name + " " + text, TextWriter.Null);

		/// <summary>Taps once a second until the screen has taken the tap (menus take none while they move).</summary>
		internal static bool TapUntil(Game game, string name, Func<bool> done)
		{
			int frame = 0;
			// && binds tighter than ||, so done is checked first and a tap is tried only on frames
			// 0, 30, 60 and so on. After a tap that lands, done is checked again. A screen that is
			// already done is never tapped.
			return game.Until(() => done() || frame++ % 30 == 0 && game.Tap(name) && done());
		}

		/// <summary>The player's own user on the server.</summary>
		internal static UserData Me(Game game) => game.State.Users.Values.Single(u => u.Id == UniqueComponent<gv>.Instance.My.UserId);

		/// <summary>My page of a new player, then its profile's main page.</summary>
		static Game Profile()
		{
			var game = new Game();
			game.Load("MyPage");
			// The user name label fills in only after the profile has taken the tap.
			Assert.True(TapUntil(game, "UserMenuBtn", () => !string.IsNullOrEmpty(game.Label("m_userName"))));
			return game;
		}

		/// <summary>Types into a page's input and leaves it, as the keyboard closes.</summary>
		static void Enter(Game game, string page, string text)
		{
			Assert.True(TapUntil(game, page + "Btn", () => GameObject.Find("m_Change" + page) != null));
			var input = GameObject.Find("m_Change" + page);
			// The input is tapped only once the page's TweenMoveFlg reports true, because a moving
			// page takes no taps.
			Assert.True(game.Until(() => page == "NamePage" ? input.GetComponent<UserMenuChangeNamePage>().TweenMoveFlg()
				: input.GetComponent<UserMenuChangeCommentPage>().TweenMoveFlg()));
			game.Tap("m_uiInput");
			Type("m_uiInput", text);
			// Tapping the page itself leaves the input, as the keyboard closing would.
			game.Tap("m_Change" + page);
		}

		[Fact]
		public void NameAndCommentChangeOnTheServerAndOnScreen()
		{
			using var game = Profile();
			Enter(game, "NamePage", "Taro");
			// The decision button is tapped until the label shows the new name, so the server's
			// reply has come back by the next assert.
			Assert.True(TapUntil(game, "m_decisionButton", () => game.Label("m_userName") == "Taro"));
			Assert.Equal("Taro", Me(game).Name);
			Assert.True(game.Until(() => game.Label("HeaderPlayerNameFont") == "Taro"));

			Enter(game, "CommentPage", "Hello there");
			Assert.True(TapUntil(game, "m_decisionButton", () => game.Label("m_comment") == "Hello there"));
			Assert.Equal("Hello there", Me(game).Message);
		}

		[Fact]
		public void ANameWithABannedWordIsRefusedAndAnUnchangedOneCannotBeSent()
		{
			using var game = Profile();
			string name = Me(game).Name;
			Enter(game, "NamePage", name);
			// Entering the current name again leaves no decision button to press.
			Assert.Null(GameObject.Find("m_decisionButton"));

			Enter(game, "NamePage", "NGWORD");
			// The banned word brings the MyPageInputFailed dialog, and the server keeps the old
			// name.
			Assert.True(TapUntil(game, "m_decisionButton", () => FindDialog() == "MyPageInputFailed"));
			Assert.Equal(name, Me(game).Name);
		}

		/// <summary>
		/// Returns the id of the first dialog still waiting for an answer, or null if there is
		/// none.
		/// </summary>
		internal static string FindDialog() =>
			UnityEngine.Object.FindObjectsOfType<DialogCommon>().FirstOrDefault(d => d.Result == DialogCommon.Results.None)?.Id;

		[Fact]
		public void TheItemBoxListsTheMaterialsHeld()
		{
			using var game = new Game();
			// Gives the starter seed two of item 100 before the load, so the box label should read
			// 2.
			JsonTree.Obj(JsonTree.Obj(game.State.Seed["starter"])["items"])["100"] = 2L;
			game.Load("MyPage");
			Assert.True(TapUntil(game, "ItemBtn", () => GameObject.Find("itemName_100") != null));
			Assert.Equal("1", game.Label("m_label_NowNumber"));
			Assert.Equal("2", GameObject.Find("itemName_100").transform.Find("label_itemCnt").GetComponent<UILabel>().text);

			Assert.True(TapUntil(game, "ItemBoxBackBtn", () => GameObject.Find("ItemBox") == null));
			Assert.True(TapUntil(game, "OptionBtn", () => game.Scene == "OptionMenu"));
		}

		[Fact]
		public void WebViewPagesOpenTheirAddressAndClose()
		{
			using var game = new Game();
			game.Load("MyPage");
			Assert.True(TapUntil(game, "HelpBtn", () => GameObject.Find("WebViewObject") != null));
			Assert.StartsWith(GameConfig.HTML_Base_Url + "/article/help_and.php?", GameObject.Find("WebViewObject").GetComponent<WebViewObject>().Url);
			Assert.True(TapUntil(game, "WebViewCloseBtn", () => GameObject.Find("WebViewWindow") == null));

			// The debug menu's button opens the separate WebView scene, whose back button returns
			// to MyPage.
			game.Load("DebugMenu");
			game.Tap("ToWebViewMenu");
			Assert.True(game.Until(() => GameObject.Find("WebViewObject") != null));
			Assert.Equal("WebView", game.Scene);
			Assert.True(TapUntil(game, "BackBtn", () => game.Scene == "MyPage"));
		}
	}
}
