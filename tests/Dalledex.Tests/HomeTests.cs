using System.IO;
using System.Linq;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;
using DalledexServer;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The home hub of a player who has played before: its tutorial steps, the present box and the message box.</summary>
	[Collection("engine")]
	public class HomeTests
	{
		/// <summary>A player the server knows, on the phone the game runs on, at that tutorial step.</summary>
		static UserData Player(Game game, long tutorial)
		{
			// The user is keyed by the id the game reads on this phone, so booting logs in as this
			// player instead of creating a new one.
			var u = game.State.NewUser(Binding.BindCYLauncher.GetUUID());
			u.Created = true;
			u.Name = "Mika";
			u.TutorialProgress = tutorial;
			// The first party holds a single monster created on the server for this user; the
			// party stores the monster's id, not the monster.
			u.Parties[0] = new[] { game.State.AddMonster(u, "1").Id };
			return u;
		}

		/// <summary>Boot → title → Start → home.</summary>
		static void Start(Game game)
		{
			game.Load("Boot");
			Assert.True(game.Until(() => game.Scene == "TitleMenu" && Director.IsLoggedIn));
			// Tap returns true only when the Player's `tap` wrote nothing, which means an active
			// StartBtn was found.
			Assert.True(game.Tap("StartBtn"));
			Assert.True(game.Until(() => game.Scene == "HomeMenu"));
		}

		/// <summary>Closes the notice page the home shows after the title, then waits for the home to take taps.</summary>
		static void CloseNotice(Game game)
		{
			// The notice page comes up some frames after the home loads, so its close button is
			// tapped only once WebViewObject exists.
			Assert.True(game.Until(() => GameObject.Find("WebViewObject") != null));
			Assert.True(game.Tap("WebViewCloseBtn"));
			// MainState is the condition these tests use for "the home takes taps".
			Assert.True(game.Until(() => Object.FindObjectOfType<Dalledex.Menu.HomeMenu>().MainState));
		}

		/// <summary>Taps the object, frame after frame (as a player taps again while a screen is still busy), until done.</summary>
		static bool TapUntil(Game game, string name, System.Func<bool> done) => game.Until(() => { game.Tap(name); return done(); });

		/// <summary>
		/// Unlike Game.Label, which takes the first match, this returns the text of every label
		/// with that name, one per row of a list.
		/// </summary>
		static string[] Labels(string name) => Object.FindObjectsOfType<UILabel>().Where(l => l.name == name).Select(l => l.text).ToArray();

		[Fact]
		public void EpilogueNameEntryAndGiftStepsOfTheTutorialRunFromHome()
		{
			using var game = new Game();
			// Starting at GachaEnd leaves the epilogue, the name entry and the gift page for the
			// home to run.
			var u = Player(game, (long)gv.TutorialStep.GachaEnd);
			Start(game);
			// The epilogue's two navigator pages go on by a tap anywhere; then the name entry.
			Assert.True(TapUntil(game, "Mask", () => u.TutorialProgress == (long)gv.TutorialStep.NameChangeStart));
			Assert.True(game.Until(() => GameObject.Find("InputName") != null));
			// Sets the name field's text as the Player's `type` command does; its output is
			// discarded.
			DalledexPlayer.Runner.Execute("type InputName Rin", TextWriter.Null);
			// The name, then its confirmation page; then the gift page.
			Assert.True(TapUntil(game, "DecideBt", () => u.Name == "Rin"));
			Assert.True(TapUntil(game, "Mask", () => u.TutorialProgress == (long)gv.TutorialStep.End));
			CloseNotice(game);
			Assert.Equal("Rin", game.Label("HeaderPlayerNameFont"));
		}

		[Fact]
		public void CampaignCodeOfTheLaunchLinkPutsItsGiftInThePresentBox()
		{
			using var game = new Game();
			var u = Player(game, (long)gv.TutorialStep.End);
			// The launch link is placed in PlayerPrefs before booting, so the game finds it as if
			// it had been opened from that link.
			PlayerPrefs.SetString("URLScheme", "dalledex://open?code=GIFT1000");
			Start(game);
			CloseNotice(game);
			var gift = Assert.Single(u.Gifts);
			Assert.Equal(1000, gift.Count);
			Assert.Equal("1", GameObject.Find("PresentBt").transform.Find("Sprite/Label").GetComponent<UILabel>().text);
			// Back home the code is sent again: no second gift, no error, the home takes taps.
			Assert.True(TapUntil(game, "MyPageBt", () => game.Scene == "MyPage"));
			Assert.True(TapUntil(game, "MyPageHomeBtn", () => game.Scene == "HomeMenu"));
			Assert.True(game.Until(() => Object.FindObjectOfType<Dalledex.Menu.HomeMenu>().MainState));
			// Still one gift after the code is sent a second time on returning home.
			Assert.Single(u.Gifts);
		}

		[Fact]
		public void ReceivingAllPresentsHandsOverTheItemsAndCoinsOnTheServerAndEmptiesTheBox()
		{
			using var game = new Game();
			var u = Player(game, (long)gv.TutorialStep.End);
			// Three gifts: item "20", coins as "0" (listed as itemName_coin and paid into Coin),
			// and monster "6".
			game.State.AddGift(u, 1, "20", 2, 1, "giftMessage_code");
			game.State.AddGift(u, 2, "0", 1000, 1, "giftMessage_code");
			game.State.AddGift(u, 3, "6", 1, 3, "giftMessage_code");
			Start(game);
			CloseNotice(game);
			Assert.True(game.Tap("PresentBt"));
			// A monster's row is listed with the others (its level is drawn by number sprites).
			Assert.True(game.Until(() => Labels("label_presentName").OrderBy(n => n).SequenceEqual(new[] { "itemName_20", "itemName_coin", "monsterName_6" })));
			Assert.True(TapUntil(game, "GetAllBt", () => u.Gifts.Count == 0));
			Assert.True(game.Until(() => game.Label("m_label_dialog") != null));
			Assert.Equal(2, u.Item("20"));
			Assert.Equal(1000, u.Coin);
			Assert.True(game.Until(() => game.Label("HeaderCoinFont") == "1000"));
			System.Collections.Generic.List<Gift> left = null;
			// The box is read back through the game's own request helper; left stays null until
			// onGetGiftList is called.
			RequestHelper.getGiftList(new GiftList(r => left = r));
			Assert.Empty(left);
			Assert.True(game.Tap("PresentOKBt"));
			// Leaving the box is confirmed once neither PresentBt nor PresentBox can be found.
			Assert.True(TapUntil(game, "PresentHomeBt", () => GameObject.Find("PresentBt") == null && GameObject.Find("PresentBox") == null));
		}

		[Fact]
		public void APresentsMessageBrokenInTwoLinesShowsBothLines()
		{
			using var game = new Game();
			var u = Player(game, (long)gv.TutorialStep.End);
			// The newline splits the message across Description1 and Description2.
			game.State.AddGift(u, 1, "20", 2, 1, "Thanks for playing\nHere is a gift");
			Start(game);
			CloseNotice(game);
			Assert.True(game.Tap("PresentBt"));
			Assert.True(game.Until(() => Labels("label_presentName").Length == 1));
			Assert.Equal("Thanks for playing", game.Label("Description1"));
			Assert.Equal("Here is a gift", game.Label("Description2"));
		}

		/// <summary>
		/// Adapts a lambda to the listener interface that getGiftList takes.
		/// </summary>
		class GiftList : IGetGiftListListener
		{
			readonly System.Action<System.Collections.Generic.List<Gift>> _got;
			public GiftList(System.Action<System.Collections.Generic.List<Gift>> got) { _got = got; }
			public void onGetGiftList(System.Collections.Generic.List<Gift> result) => _got(result);
		}

		[Fact]
		public void MessageBoxListsTheMessagesOfTheLocalDatabaseAndOpensOne()
		{
			using var game = new Game();
			var u = Player(game, (long)gv.TutorialStep.End);
			foreach (var text in new[] { "message_welcome", "message_event" })
				u.MessageBox.Add(JsonTree.Dict("message_id", game.State.NewId(), "sender_id", "0", "name", "messageSender_admin", "icon_model", "I020",
					"message", text, "date", JsonTree.Time(game.State.Now), "is_open", false, "is_new", true, "delete_flag", 0L));
			Start(game);
			CloseNotice(game);
			// The "Label" object shows the unread count, 2 here; after one message is opened it
			// drops to 1.
			Assert.Equal("2", game.Label("Label"));
			Assert.True(game.Tap("MessageBt"));
			Assert.True(game.Until(() => Labels("Description1").Length == 2));
			// The rows come out in the reverse of the order the messages were added.
			Assert.Equal(new[] { "message_event", "message_welcome" }, Labels("Description1"));
			// The row for the first message is found by matching its present id against the
			// message_id the server stored.
			var row = Object.FindObjectsOfType<MessageData>().First(m => m.GetPresentID().ToString() == JsonTree.Str(u.MessageBox[0]["message_id"]));
			Assert.True(TapUntil(game, row.name, () => game.Label("label_sentence") == "[432000]message_welcome"));
			Assert.True(game.Tap("MessageOKBt"));
			Assert.True(TapUntil(game, "MessageHomeBt", () => GameObject.Find("MessageBoxMain") == null));
			Assert.Equal("1", game.Label("Label"));
		}

		[Fact]
		public void MessageBoxRowShowsTheSecondLineOfATwoLineMessage()
		{
			using var game = new Game();
			var u = Player(game, (long)gv.TutorialStep.End);
			// One message with a newline: its first line goes to the row's Description1, its
			// second to Description2.
			u.MessageBox.Add(JsonTree.Dict("message_id", game.State.NewId(), "sender_id", "0", "name", "messageSender_admin", "icon_model", "I020",
				"message", "message_welcome\nmessage_event", "date", JsonTree.Time(game.State.Now), "is_open", false, "is_new", true, "delete_flag", 0L));
			Start(game);
			CloseNotice(game);
			Assert.True(game.Tap("MessageBt"));
			Assert.True(game.Until(() => Labels("Description1").Length == 1));
			Assert.Equal("message_welcome", Labels("Description1")[0]);
			Assert.Equal("message_event", Labels("Description2")[0]);
		}
	}
}
