using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using DalledexServer;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The raid menu: summon a boss, the raid list, cheer, the call for rescue, the challenge that leads to the party screen.</summary>
	[Collection("engine")]
	public class RaidTests
	{
		/// <summary>Another player: its own login and character, straight on the server stand-in.</summary>
		internal static UserData Player(Game game, string name)
		{
			var device = Guid.NewGuid().ToString("N");
			Send(game, null, "login", new Dictionary<string, object> { ["system_info"] = new Dictionary<string, object> { ["device_unique_identifier"] = device } });
			var user = game.State.ByDevice(device);
			Send(game, user, "create_character", new Dictionary<string, object> { ["name"] = name });
			return user;
		}

		/// <summary>That player's request straight to the server; its result code.</summary>
		internal static long Send(Game game, UserData user, string path, Dictionary<string, object> data = null)
		{
			var body = new Dictionary<string, object> { ["session_id"] = user?.SessionId ?? "", ["app_version"] = game.State.AppVersion, ["data"] = data ?? new Dictionary<string, object>() };
			using var reply = JsonDocument.Parse(ServerCipher.Decode(Transport.Handle(game.State, path, ServerCipher.Encode(JsonSerializer.Serialize(body)))));
			return reply.RootElement.GetProperty("result_code").GetInt64();
		}

		internal static UserData Me(Game game) => game.State.Users[gv.Instance.My.UserId];

		internal static bool Up(string name) => GameObject.Find(name) is GameObject go && go.GetComponent<UIButton>()?.isEnabled != false;

		/// <summary>Taps the object once it is up (a touch reaches the game in a frame after the object started).</summary>
		internal static bool Press(Game game, string name)
		{
			if (!game.Until(() => Up(name), 600)) return false;
			game.Until(() => false, 1);
			return game.Tap(name);
		}

		/// <summary>Exceptions the game's code threw in the raid menu since it was last opened.</summary>
		static readonly List<string> Errors = new List<string>();
		static RaidTests() { Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception && Application.loadedLevelName == "RaidMenu") Errors.Add(text + stack); }; }

		/// <summary>Opens the raid menu and reads the tutorial navigator's pages away.</summary>
		internal static void Open(Game game)
		{
			Errors.Clear();
			game.Load("RaidMenu");
			Assert.True(game.Until(() => game.Label("NowRankingFont") != null));
			while (game.Until(() => Up("Mask"), 60)) { game.Tap("Mask"); game.Until(() => !Up("Mask"), 120); }
		}

		static RaidBoss BossOf(Game game, UserData user) { lock (game.State) return game.State.Raids.Values.SingleOrDefault(b => b.SummonerId == user.Id); }

		[Fact]
		public void SummonedBossGoesToThePartyScreenForItsFirstChallenge()
		{
			using var game = new Game();
			Open(game);
			Assert.True(Press(game, "SummonBtn0"));
			Assert.True(game.Until(() => game.Label("BossNameFont") == "monsterName_9"));
			Assert.Equal("LV.1", game.Label("BossLevelFont"));
			Assert.True(Press(game, "SummonBtn"));
			Assert.True(Press(game, "NormalAttackBtn"));
			Assert.True(game.Until(() => game.Scene == "SortieMenu"));
			var boss = BossOf(game, Me(game));
			Assert.Equal(boss.Id, Director.GameData.RaidData.RaidID);
			Assert.True(Director.GameData.RaidData.IsFirstRaid);
			Assert.False(Director.GameData.RaidData.IsFullAttack);
			Assert.Equal(2, Me(game).RaidTickets);
			Assert.Empty(Errors);
		}
	}
}
