/*
 * Runs the game's request helper against the server state held by a Game and steps frames with
 * Until until a listener callback arrives. The shared Client records each callback's reply, flag
 * or error code. LogIn sends launch, login and character creation in that order, waiting for each
 * reply before sending the next. The tests then check the server's user record against what the
 * game stored in gv.Instance. One test captures Console output to see listener log lines and
 * restores the original writer afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;
using DalledexServer;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The game's request layer (RequestHelper → requests → listeners → committers → local database) against the server stand-in;
	/// the request test screen's buttons.</summary>
	[Collection("engine")]
	public class NetworkLayerTests
	{
		/// <summary>Listens as SceneDalledexBase does: launch, login, new character, party ranks; and a name change.</summary>
		class Client : LaunchListener.IEventListener, LoginListener.IEventListener, CreateCharacterListener.IEventListener,
			IGetPartyRankListener, ChangeNameListener.IEventListener
		{
			public LaunchResponse Launch;
			public LoginResponse Login;
			public bool Created, NameChanged;
			public List<PartyRank> Ranks;
			/// <summary>
			/// The last error code a failed call reported; it stays 0 until some request fails,
			/// which is what the name-change test waits on.
			/// </summary>
			public int Failed;
			public void onLaunch(LaunchResponse response) => Launch = response;
			public void onLaunchFailed(int errorCode) => Failed = errorCode;
			public void onLogin(LoginResponse response) => Login = response;
			public void onLoginFailed(int errorCode) => Failed = errorCode;
			public void onCreateCharacter(CreateCharacterResponse response) => Created = true;
			public void onCreateCharacterFailed(int errorCode) => Failed = errorCode;
			public void onGetPartyRank(List<PartyRank> response) => Ranks = response;
			public void onGetPartyRankFailed(int errorCode) => Failed = errorCode;
			public void onChangeName(ChangeNameResponse response) => NameChanged = true;
			public void onChangeNameFailed(int errorCode) => Failed = errorCode;
		}

		/// <summary>Launch, login (a new user) and character creation, as the title's connect step sends them.</summary>
		static Client LogIn(Game game)
		{
			var c = new Client();
			RequestHelper.launch(c);
			Assert.True(game.Until(() => c.Launch != null, 300));
			RequestHelper.login(c);
			Assert.True(game.Until(() => c.Login != null, 300));
			// A fresh Game has no user for this device, so login must report a new user before a
			// character is created.
			Assert.True(c.Login.IsNewUser);
			RequestHelper.createCharacter(c, "Hero");
			Assert.True(game.Until(() => c.Created, 300));
			return c;
		}

		[Fact]
		public void LoginKeepsTheSessionAndUserAndCommitsTheTablesTheGameReadsBack()
		{
			using var game = new Game();
			var c = LogIn(game);
			// The session id the client kept locates the server's user, which shows that the login
			// reply was stored.
			var user = game.State.BySession(gv.Instance.SessionId);
			Assert.NotNull(user);
			Assert.Equal(user.SharedKey, gv.Instance.SharedKey);
			Assert.Equal("Hero", gv.Instance.My.Name);
			Assert.Equal(user.Coin, gv.Instance.My.Coin);
			// The login reply's party_rank table, written by its committer, read back through the local database.
			RequestHelper.getPartyRank(c);
			// The values are compared in order, so the rows read back from the local database must
			// keep the server's ordering.
			Assert.Equal(game.State.Rows("party_ranks").Select(r => JsonTree.Long(r["value"])), c.Ranks.Select(r => r.Value));
		}

		[Fact]
		public void TheRequestTestScreensButtonsSendTheirRequestsWithTheTypedName()
		{
			using var game = new Game();
			game.Load("UI_RequestTest");
			// SingleOrDefault picks the one user that has a device, the one the screen logged in;
			// a second such user would throw.
			UserData Me() => game.State.Users.Values.SingleOrDefault(u => u.Device != null);
			Assert.True(game.Tap("LoginAPI"));
			Assert.True(game.Until(() => Me()?.SessionId != null, 300));
			// The name is typed before the tap so that the create request carries it.
			MyPageTests.Type("UI_RequestTest", "Tester");
			Assert.True(game.Tap("CreateCharacterAPI"));
			Assert.True(game.Until(() => Me().Created, 300));
			Assert.Equal("Tester", Me().Name);
		}

		/// <summary>The request test screen's two code buttons: each sends its own request, which its listener reports.</summary>
		[Fact]
		public void TheRequestTestScreensCodeButtonsSendTheInputCodeAndTheCampaignCodeRequests()
		{
			// The listeners report only by writing to the console, so output is redirected into a
			// buffer and restored in finally, even if an assertion fails.
			var console = System.Console.Out;
			var log = new System.IO.StringWriter();
			System.Console.SetOut(log);
			try
			{
				using var game = new Game();
				game.Load("UI_RequestTest");
				Assert.True(game.Tap("LoginAPI"));
				Assert.True(game.Until(() => game.State.BySession(gv.Instance.SessionId) != null, 300));
				Assert.True(game.Tap("InputCodeAPI"));
				// Waits on a prefix of the callback's name, then checks the full name.
				Assert.True(game.Until(() => log.ToString().Contains("onInputC"), 300));
				Assert.Contains("onInputCode", log.ToString());
				Assert.True(game.Tap("InputCampaignCodeAPI"));
				Assert.True(game.Until(() => log.ToString().Contains("onInputCampaignCode"), 300));
			}
			finally { System.Console.SetOut(console); }
		}

		[Fact]
		public void CipherRequestsReachTheListenerDecryptedAndARefusalReachesItsFailedCall()
		{
			using var game = new Game();
			var c = LogIn(game);
			var user = game.State.BySession(gv.Instance.SessionId);
			RequestHelper.changeName(c, "Kai");
			Assert.True(game.Until(() => c.NameChanged, 300));
			Assert.Equal("Kai", user.Name);
			Assert.Equal("Kai", gv.Instance.My.Name);
			// The server refuses this name with Error_Banned_Word, and the user's name must stay
			// the one set before.
			RequestHelper.changeName(c, "NGWORD");
			Assert.True(game.Until(() => c.Failed != 0, 300));
			Assert.Equal((int)ErrorCode.Error_Banned_Word, c.Failed);
			Assert.Equal("Kai", user.Name);
		}
	}
}
