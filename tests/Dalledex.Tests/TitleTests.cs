using System;
using System.IO;
using System.Linq;
using Dalledex.Network;
using UnityEngine;
using Xunit;
using Dealing = SceneDalledexBase.ErrorDealings;

namespace Dalledex.Tests
{
	/// <summary>Start-up: boot, the title's login with a new account, the opening movie, the home header; the maintenance notice;
	/// the error-code rule.</summary>
	[Collection("engine")]
	public class TitleTests
	{
		[Fact]
		public void NewAccountGoesFromBootThroughTitleAndMovieToHomeShowingTheServersNameAndLevel()
		{
			// The boot's OpenURL call is only visible as console output, so stdout is captured
			// here and restored in finally for the other engine tests.
			var console = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try
			{
				using var game = new Game();
				game.Load("Boot");
				Assert.True(game.Until(() => game.Scene == "TitleMenu" && Director.IsLoggedIn));
				Assert.Contains("OpenURL: http://www.game-portal.example/code_receive/receive.php", log.ToString());
				Assert.True(game.Tap("StartBtn"));
				Assert.True(game.Until(() => game.Scene == "HomeMenu" && !string.IsNullOrEmpty(game.Label("HeaderPlayerNameFont"))));
				Assert.Equal("TitleMovie", Director.PrevScene);
				// Single fails if more than one account has a device, so this run must create
				// exactly one.
				var user = game.State.Users.Values.Single(u => u.Device != null);
				Assert.True(user.Created);
				Assert.Equal(user.Name, game.Label("HeaderPlayerNameFont"));
				Assert.Equal(user.Level.ToString(), game.Label("HeaderLankFont"));
			}
			finally { Console.SetOut(console); }
		}

		[Fact]
		public void UnderMaintenanceTheBootShowsTheMaintenancePageAndGoesOnToTheTitleOnceItIsOver()
		{
			using var game = new Game();
			game.State.Maintenance = true;
			game.Load("Boot");
			Assert.True(game.Until(() => UnityEngine.Object.FindObjectOfType<WebViewObject>()?.Url != null));
			Assert.StartsWith(GameConfig.HTML_Base_Url + "/maintenance_and.php?", UnityEngine.Object.FindObjectOfType<WebViewObject>().Url);
			Assert.Equal("Boot", game.Scene);
			// Maintenance is cleared before closing the page, so the restarted boot can get
			// through to the title.
			game.State.Maintenance = false;
			Assert.True(game.Tap("WebViewCloseBtn"));
			Assert.True(game.Until(() => UnityEngine.Object.FindObjectOfType<BootWebView>().IsVisible == false));
			// Once the page has closed, a touch on the screen starts the boot again.
			DalledexPlayer.Runner.Frames(1);
			DalledexPlayer.Runner.Drag(new Vector2(100, 100), new Vector2(100, 100), 1);
			Assert.True(game.Until(() => game.Scene == "TitleMenu"));
		}

		[Fact]
		public void ErrorCodesMapToHowTheGameDealsWithThem()
		{
			EngineLoop.Reset();
			var go = new GameObject("Scene");
			// The object is made inactive before AddComponent, so Unity does not run the scene's
			// Awake and only the mapping is tested.
			go.SetActive(false);
			var scene = go.AddComponent<SceneDalledexBase>();
			Assert.Equal(Dealing.None, scene.GetErrorDealing(ErrorCode.Error_None));
			Assert.Equal(Dealing.AppUpdate, scene.GetErrorDealing(ErrorCode.Error_Need_Update));
			Assert.Equal(Dealing.AccountLock, scene.GetErrorDealing(ErrorCode.Error_Locked_Player_Id));
			// Maintenance is handled as a restart (the connection-error state then reboots into the maintenance page).
			Assert.Equal(Dealing.Fatal, scene.GetErrorDealing(ErrorCode.Error_Maintenance));
			Assert.Equal(Dealing.Fatal, scene.GetErrorDealing(ErrorCode.Error_Session_Start_Failed));
			Assert.Equal(Dealing.Warning, scene.GetErrorDealing(ErrorCode.Error_Shop_Over_Used));
			Assert.Equal(Dealing.Warning, scene.GetErrorDealing(ErrorCode.Error_Stamina_Not_Enough));
			Assert.Equal(Dealing.Retry, scene.GetErrorDealing(ErrorCode.Error_Network_Connection_Failed));
			Assert.Equal(Dealing.Fatal, scene.GetErrorDealing(ErrorCode.Error_Friend_Request_To_The_Opponent_Is_Full));
			// A code with no entry of its own gets Fatal.
			Assert.Equal(Dealing.Fatal, scene.GetErrorDealing((ErrorCode)999));
			// Reset again so no engine state carries into the next test.
			EngineLoop.Reset();
		}
	}
}
