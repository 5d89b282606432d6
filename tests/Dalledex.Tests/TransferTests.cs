using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DalledexPlayer;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>Account transfer: an ID and password issued on one phone, entered on the title screen of another.</summary>
	[Collection("engine")]
	public class TransferTests
	{
		/// <summary>The transfer menu of a new player, its password page up.</summary>
		static Game Menu()
		{
			var game = new Game();
			game.Load("TransferMenu");
			Assert.True(game.Until(() => GameObject.Find("TransBefore") != null && GameObject.Find("MainContent").GetComponent<TransferAnimationController>().IteenMoveFlag == false));
			return game;
		}

		static bool Shows(Game game, bool ok, bool warning) =>
			game.Until(() => (GameObject.Find("MainOKButton") != null) == ok && (GameObject.Find("InputWarning") != null) == warning, 30);

		[Fact]
		public void ThePasswordIsSentOnlyWhenBothEntriesMatchWithFourCharactersOrMore()
		{
			using var game = Menu();
			MyPageTests.Type("InputPW1", "abc");
			Assert.True(Shows(game, false, true));
			MyPageTests.Type("InputPW1", "abcd");
			MyPageTests.Type("InputPW2", "abce");
			Assert.True(Shows(game, false, true));
			MyPageTests.Type("InputPW2", "abcd");
			Assert.True(Shows(game, true, false));
		}

		/// <summary>Matching entries show the OK button; clearing the confirmation takes it away again.</summary>
		[Fact]
		public void ClearingTheConfirmationTakesTheOkButtonAway()
		{
			using var game = Menu();
			MyPageTests.Type("InputPW1", "abcd");
			MyPageTests.Type("InputPW2", "abcd");
			Assert.True(Shows(game, true, false));
			MyPageTests.Type("InputPW2", "");
			Assert.True(Shows(game, false, false));
		}

		[Fact]
		public void AnIssuedIdMovesTheAccountToAnotherPhone()
		{
			using var game = Menu();
			game.Tap("InputPW1");
			MyPageTests.Type("InputPW1", "abcd");
			game.Tap("InputPW2");
			MyPageTests.Type("InputPW2", "abcd");
			game.Tap("TransBefore");
			Assert.True(MyPageTests.TapUntil(game, "MainOKButton", () => !string.IsNullOrEmpty(game.Label("TransConfirmIDFont"))));
			var me = MyPageTests.Me(game);
			Assert.Equal(me.TakeoverId, game.Label("TransConfirmIDFont"));
			Assert.Equal("abcd", game.Label("TransConfirmPWFont"));
			string id = me.TakeoverId, device = me.Device;

			// The second phone: its own data folder and a new process (the game keeps the phone's id it read once), started
			// from its first scene.
			typeof(CSCyUtils).GetField("uuid", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			string second = Path.Combine(Path.GetTempPath(), "dalledex-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("DALLEDEX_DATA_PATH", second);
			try
			{
				EngineLoop.Reset();
				Scenes.Register();
				game.Load("Boot");
				Assert.True(MyPageTests.TapUntil(game, "_transButton", () => GameObject.Find("InputPW1") != null));
				game.Tap("InputPW1");
				MyPageTests.Type("InputPW1", id);
				game.Tap("InputPW2");
				MyPageTests.Type("InputPW2", "abce");
				game.Tap("TransferPlate");
				// A wrong password: the transfer-failure dialog, its OK back to the entry, the account left where it was.
				Assert.True(MyPageTests.TapUntil(game, "_OKBtn", () => Object.FindObjectsOfType<DialogCommon>().Any(d => d.Id == "TransferFailure" && d.Result == DialogCommon.Results.None)));
				Assert.True(MyPageTests.TapUntil(game, "YesBt", () => GameObject.Find("YesBt") == null));
				Assert.Equal(device, me.Device);
				game.Tap("InputPW2");
				MyPageTests.Type("InputPW2", "abcd");
				game.Tap("TransferPlate");
				Assert.True(MyPageTests.TapUntil(game, "_OKBtn", () => me.Device != device));
				Assert.Equal("", me.TakeoverId);

				Assert.True(MyPageTests.TapUntil(game, "YesBt", () => game.Scene == "Boot"));
				Assert.True(game.Until(() => Director.IsLoggedIn && UniqueComponent<gv>.Instance.My.UserId == me.Id));
			}
			finally
			{
				EngineLoop.Reset();
				try { Directory.Delete(second, true); } catch (IOException) { }
			}
		}
	}
}
