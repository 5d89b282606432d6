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
			Navi(game);
		}

		/// <summary>Reads the tutorial navigator's pages away while it shows any.</summary>
		static void Navi(Game game)
		{
			while (game.Until(() => Up("Mask"), 60)) { game.Tap("Mask"); game.Until(() => !Up("Mask"), 120); }
		}

		static string[] Labels(string name) => UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.name == name).Select(l => l.text).ToArray();

		/// <summary>The ids of the dialogs up and waiting for an answer.</summary>
		static string[] Waiting() => UnityEngine.Object.FindObjectsOfType<DialogCommon>().Where(d => d.Result == DialogCommon.Results.None && !string.IsNullOrEmpty(d.Id)).Select(d => d.Id).ToArray();

		static RaidBoss BossOf(Game game, UserData user) { lock (game.State) return game.State.Raids.Values.SingleOrDefault(b => b.SummonerId == user.Id); }

		/// <summary>The summon window shows the boss the player would summon; summoned (a ticket), its first challenge leads
		/// to the party screen with that boss chosen.</summary>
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

		/// <summary>A sortie from the raid menu: the party screen's plate shows the boss, not a stage; a party member held opens its
		/// details, whose back button leads back to the party screen, which goes on to the battle.</summary>
		[Fact]
		public void TheRaidSortieShowsTheBossAndAMemberHeldItsDetails()
		{
			using var game = new Game();
			QuestTests.Veteran(game).RaidTickets = 3;
			Open(game);
			Assert.True(Press(game, "SummonBtn0"));
			Assert.True(Press(game, "SummonBtn"));
			Assert.True(Press(game, "NormalAttackBtn"));
			Assert.True(game.Until(() => game.Scene == "SortieMenu"));
			Navi(game);
			Assert.True(Press(game, "ForeginIcon0/FriendBg"));
			Assert.True(game.Until(() => game.Label("RaidMonsterNameFont") == "monsterName_9"));
			Assert.Equal("Lv.1", game.Label("RaidMonsterLevelFont"));
			Assert.Null(game.Label("StageNameFont"));
			var sortie = GameObject.Find("SortieData").GetComponent<SortieData>();
			Assert.True(game.Until(() => Up("EnterBtn") && !sortie.GetMaskDisp()));
			Assert.True(game.Hold("MonsterIcon1", 30));
			Assert.True(game.Until(() => game.Label("MonsterNameFont1") == "monsterName_1"));
			Assert.Equal("120", game.Label("HpFont1"));
			Assert.True(Press(game, "DetailsBackBtn"));
			Assert.True(game.Until(() => GameObject.Find("SortieDetails") == null && Up("EnterBtn")));
			Assert.True(Press(game, "EnterBtn"));
			Assert.True(game.Until(() => game.Scene == "Battle", 600));
		}

		/// <summary>A player past the tutorial summons a boss (left with that HP, if given), challenges it from the raid menu
		/// (the sortie, start_raid) and throws at it until the battle waits no more.</summary>
		static RaidBoss Fight(Game game, long hp = 0)
		{
			var me = QuestTests.Veteran(game);
			me.RaidTickets = 3;
			Player(game, "Rival");
			Open(game);
			Assert.True(Press(game, "SummonBtn0"));
			Assert.True(Press(game, "SummonBtn"));
			Assert.True(game.Until(() => BossOf(game, me) != null));
			var boss = BossOf(game, me);
			if (hp > 0) lock (game.State) boss.Hp = hp;
			Assert.True(Press(game, "NormalAttackBtn"));
			Assert.True(game.Until(() => game.Scene == "SortieMenu"));
			Navi(game);
			QuestTests.Sortie(game);
			Assert.True(game.Until(() => game.Scene == "Battle", 600));
			Assert.Equal(boss.Id, me.Mission.BossId);
			for (int throws = 0; throws < 10 && BattleTests.Idle(game); throws++) BattleTests.Throw();
			return boss;
		}

		/// <summary>The fight given up when the party falls is reported (end_raid: the damage done, the boss's HP left); back in
		/// the raid menu, the players offered for rescue are called; the boss challenged again, the sortie leads back.</summary>
		[Fact]
		public void BossFoughtFromTheRaidMenuIsReportedAndTheRescueRequestFollows()
		{
			using var game = new Game();
			var boss = Fight(game);
			var me = Me(game);
			DialogCommon Dialog() => UnityEngine.Object.FindObjectOfType<DialogCommon>();
			Assert.True(game.Until(() => Dialog()?.Id == "BattleContinue", 1200));
			Assert.True(Press(game, "DialogCommon/Base/NoBt"));
			Assert.True(game.Until(() => Dialog()?.Id == "BattleContinueSure"));
			Assert.True(Press(game, "DialogCommon/Base/YesBt"));
			Assert.True(game.Until(() => game.Scene == "RaidMenu", 1200));
			lock (game.State)
			{
				Assert.Null(me.Mission);
				Assert.True(boss.Damage[me.Id] > 0);
				Assert.Equal(boss.MaxHp - boss.Damage[me.Id], boss.Hp);
			}
			Assert.True(game.Until(() => GameObject.Find("WarningRaidMenuReliefRequest") != null));
			Navi(game);
			Assert.True(Press(game, "SendBtn"));
			Assert.True(game.Until(() => GameObject.Find("WarningRaidMenuReChallenge") != null));
			lock (game.State) Assert.Contains(game.State.Users.Values.Single(u => u.Name == "Rival").Id, boss.Rescuers);
			// Challenged again, the sortie's back button leads back to the raid menu.
			Assert.True(Press(game, "WarningRaidMenuReChallenge/Dialog/Base/YesBt"));
			Assert.True(Press(game, "SummonBtn1"));
			Assert.True(Press(game, "WarningRaidMenuChallenge/FirstNormalAttackBtn"));
			Assert.True(game.Until(() => game.Scene == "SortieMenu"));
			Assert.True(Press(game, "ForeignSel/MainBackBtn/BackBtn"));
			Assert.True(game.Until(() => game.Scene == "RaidMenu", 300));
		}

		/// <summary>A boss beaten in the fight: the raid menu shows its result (the boss, beaten), closed by its button.</summary>
		[Fact]
		public void BeatenBossShowsItsResult()
		{
			using var game = new Game();
			var boss = Fight(game, 40);
			Assert.True(game.Until(() => game.Scene == "RaidMenu", 1200));
			lock (game.State) Assert.Equal((0L, 1L), (boss.Hp, Me(game).RaidEndStatus));
			Assert.True(game.Until(() => GameObject.Find("WarningRaidMenuAfterResult") != null, 600));
			Assert.True(game.Until(() => game.Label("DamageNumFont") == "40"));
			Assert.Equal(("monsterName_9", "LV.1"), (game.Label("BossNameFont"), game.Label("BossLevelFont")));
			Assert.True(Press(game, "WarningRaidMenuAfterResult/CloseBtn"));
			Assert.True(game.Until(() => GameObject.Find("WarningRaidMenuAfterResult") == null));
			// Closed, it stays closed and the next boss can be summoned; the menu's second visit (after its first tutorial page)
			// left the opening tutorial done.
			Assert.False(game.Until(() => GameObject.Find("WarningRaidMenuAfterResult") != null, 120));
			Assert.True(game.Until(() => Up("SummonBtn0")));
			Assert.Equal(10, Me(game).TutorialProgress);
		}

		/// <summary>A rescuer beats another player's boss: back in the raid menu, the result window lists that boss's attackers, the
		/// summoner's hit and its own.</summary>
		[Fact]
		public void RescuersResultListsTheBossItBeat()
		{
			using var game = new Game();
			var me = QuestTests.Veteran(game);
			me.RaidTickets = 1;
			var rival = Player(game, "Rival");
			Assert.Equal(0, Send(game, rival, "summon_raid"));
			Assert.Equal(0, Send(game, rival, "request_rescue", new Dictionary<string, object> { ["rescuer_user_ids"] = new List<object> { me.Id } }));
			lock (game.State) { BossOf(game, rival).Damage[rival.Id] = 1234; BossOf(game, rival).Hp = 40; }
			Open(game);
			Assert.True(Press(game, "SummonBtn1"));
			Assert.True(Press(game, "NormalAttackBtn"));
			Assert.True(game.Until(() => game.Scene == "SortieMenu"));
			Navi(game);
			QuestTests.Sortie(game);
			Assert.True(game.Until(() => game.Scene == "Battle", 600));
			for (int throws = 0; throws < 10 && BattleTests.Idle(game); throws++) BattleTests.Throw();
			Assert.True(game.Until(() => GameObject.Find("WarningRaidMenuAfterResult") != null, 1800));
			Assert.True(game.Until(() => game.Label("ParticipantsNumFont") == "2"));
			Assert.Equal(new[] { "1,234", "40" }, Labels("DamageNumFont").OrderBy(d => d));
			Assert.Equal("Rival", game.Label("SummonPlayerFont"));
		}

		/// <summary>The player's own boss, its first challenge closed, is no longer offered for summoning; found again in the raid
		/// list after leaving the menu, its challenge leads to the party screen.</summary>
		[Fact]
		public void OwnBossIsFoundAgainAfterLeavingTheMenu()
		{
			using var game = new Game();
			Open(game);
			var me = Me(game);
			Assert.True(Press(game, "SummonBtn0"));
			Assert.True(Press(game, "SummonBtn"));
			Assert.True(Press(game, "WarningRaidMenuFirstChallenge/CloseBtn"));
			Assert.True(game.Until(() => GameObject.Find("SummonBtn1") != null && GameObject.Find("SummonBtn0") == null));
			Open(game);
			Assert.True(Press(game, "SummonBtn1"));
			Assert.Null(GameObject.Find("SummonBtn0"));
			Assert.True(Press(game, "NormalAttackBtn"));
			Assert.True(game.Until(() => game.Scene == "SortieMenu"));
			Assert.Equal(BossOf(game, me).Id, Director.GameData.RaidData.RaidID);
			Assert.False(Director.GameData.RaidData.IsFirstRaid);
			Assert.Empty(Errors);
		}

		/// <summary>Back from a fight lost against their own boss, the player is offered the players to call for rescue and
		/// calls them.</summary>
		[Fact]
		public void LostFightCallsTheOtherPlayersForRescue()
		{
			using var game = new Game();
			Open(game);
			var me = Me(game);
			Player(game, "Rival");
			Player(game, "Other");
			Assert.Equal(0, Send(game, me, "summon_raid"));
			var boss = BossOf(game, me);
			lock (game.State) { me.RetryBossId = me.ResultBossId = boss.Id; me.RaidEndStatus = 3; }
			Open(game);
			Assert.True(game.Until(() => Labels("MemberNameFont").Contains("Other")));
			var asked = Labels("MemberNameFont");
			Assert.Contains("Rival", asked);
			Navi(game);
			Assert.True(Press(game, "SendBtn"));
			Assert.True(game.Until(() => GameObject.Find("WarningRaidMenuReChallenge") != null));
			lock (game.State)
			{
				Assert.Equal(asked.OrderBy(n => n), boss.Rescuers.Select(id => game.State.Users[id].Name).OrderBy(n => n));
				Assert.True(me.RequestRescue);
			}
			Assert.Empty(Errors);
			// The lost fight is reported once: the next visit asks no one.
			Open(game);
			Assert.False(game.Until(() => GameObject.Find("WarningRaidMenuReliefRequest") != null, 90));
		}

		/// <summary>A boss whose summoner called the player lists with its name and summoner; its window shows who hit it and
		/// how hard, and its challenge leads to the party screen.</summary>
		[Fact]
		public void BossOfAPlayerAskingForRescueIsListedAndChallenged()
		{
			using var game = new Game();
			Open(game);
			var rival = Player(game, "Rival");
			Assert.Equal(0, Send(game, rival, "summon_raid"));
			Assert.Equal(0, Send(game, rival, "request_rescue", new Dictionary<string, object> { ["rescuer_user_ids"] = new List<object> { Me(game).Id } }));
			lock (game.State) BossOf(game, rival).Damage[rival.Id] = 1234;
			Open(game);
			Assert.True(game.Until(() => GameObject.Find("SummonBtn1") != null));
			Assert.Equal("monsterName_9", game.Label("BossNameFont"));
			Assert.Equal("Rival", game.Label("SummonPlayerFont"));
			Assert.True(Press(game, "SummonBtn1"));
			Assert.True(game.Until(() => game.Label("ParticipantsNumFont") == "1"));
			Assert.Equal(("Rival", "1,234"), (game.Label("PlayerNameFont"), game.Label("DamageNumFont")));
			Assert.True(Press(game, "NormalAttackBtn"));
			Assert.True(game.Until(() => game.Scene == "SortieMenu"));
			Assert.Equal(BossOf(game, rival).Id, Director.GameData.RaidData.RaidID);
			Assert.False(Director.GameData.RaidData.IsFirstRaid);
			Assert.Empty(Errors);
		}

		/// <summary>A boss's window with its attackers, closed and opened again: the list is built again, its attackers shown
		/// and no "nobody has challenged yet" label.</summary>
		[Fact]
		public void BossWindowOpenedAgainListsItsAttackers()
		{
			using var game = new Game();
			Open(game);
			var rival = Player(game, "Rival");
			Assert.Equal(0, Send(game, rival, "summon_raid"));
			Assert.Equal(0, Send(game, rival, "request_rescue", new Dictionary<string, object> { ["rescuer_user_ids"] = new List<object> { Me(game).Id } }));
			lock (game.State) BossOf(game, rival).Damage[rival.Id] = 1234;
			Open(game);
			Assert.True(Press(game, "SummonBtn1"));
			Assert.True(game.Until(() => game.Label("ParticipantsNumFont") == "1"));
			Assert.True(Press(game, "WarningRaidMenuChallenge/CloseBtn"));
			Assert.True(game.Until(() => GameObject.Find("WarningRaidMenuChallenge") == null));
			Assert.True(Press(game, "SummonBtn1"));
			Assert.True(game.Until(() => game.Label("PlayerNameFont") == "Rival"));
			game.Until(() => false, 30);
			Assert.Equal(("1", "1,234"), (game.Label("ParticipantsNumFont"), game.Label("DamageNumFont")));
			Assert.Null(GameObject.Find("ChallengeNoAttackFont"));
			Assert.Empty(Errors);
		}

		/// <summary>The result of a beaten boss in the raid list: a friend request to a player who hit it is sent, its "request
		/// sent" dialog's OK brings the result back; the same player asked again is told so once, and nothing is sent again.</summary>
		[Fact]
		public void FriendRequestFromABeatenBossesResult()
		{
			using var game = new Game();
			Open(game);
			var me = Me(game);
			var rival = Player(game, "Rival");
			Assert.Equal(0, Send(game, rival, "summon_raid"));
			Assert.Equal(0, Send(game, rival, "request_rescue", new Dictionary<string, object> { ["rescuer_user_ids"] = new List<object> { me.Id } }));
			lock (game.State) { BossOf(game, rival).Damage[rival.Id] = 1234; BossOf(game, rival).Hp = 0; }
			Open(game);
			Assert.True(Press(game, "SummonBtn1"));
			Assert.True(game.Until(() => game.Label("PlayerNameFont") == "Rival"));
			Assert.True(Press(game, "FriendRequestBtn"));
			Assert.True(game.Until(() => GameObject.Find("WarningSendFriendRequest") != null && GameObject.Find("WarningRaidMenuResult") == null));
			lock (game.State) Assert.Contains(rival.Id, me.Requested);
			Assert.True(Press(game, "WarningSendFriendRequest/Dialog/Base/YesBt"));
			Assert.True(game.Until(() => GameObject.Find("WarningSendFriendRequest") == null && game.Label("PlayerNameFont") == "Rival"));
			Assert.True(Press(game, "FriendRequestBtn"));
			Assert.True(game.Until(() => Waiting().Contains("ShakeFriendAlready")));
			Assert.True(Press(game, "DialogCommon/Base/YesBt"));
			// Closed, the request is not sent again: no other dialog follows.
			Assert.True(game.Until(() => !Waiting().Any()));
			Assert.False(game.Until(() => Waiting().Any() || GameObject.Find("WarningSendFriendRequest") != null, 120));
			Assert.Equal("Rival", game.Label("PlayerNameFont"));
		}

		/// <summary>A cheer reaches the players of the player's raids; the button is off for the rest of the day.</summary>
		[Fact]
		public void CheerReachesThePlayersOfTheRaidOnceADay()
		{
			using var game = new Game();
			Open(game);
			var me = Me(game);
			var rival = Player(game, "Rival");
			Assert.Equal(0, Send(game, me, "summon_raid"));
			Assert.Equal(0, Send(game, me, "request_rescue", new Dictionary<string, object> { ["rescuer_user_ids"] = new List<object> { rival.Id } }));
			Open(game);
			Assert.True(Press(game, "BravoBtn"));
			Assert.True(Press(game, "YesBt"));
			Assert.True(game.Until(() => GameObject.Find("WarningBravo") == null));
			lock (game.State) Assert.Equal(me.Name, rival.BravoLog.Single()["name"]);
			Assert.Empty(Errors);
			Open(game);
			Assert.True(game.Until(() => GameObject.Find("BravoBtn") != null && !Up("BravoBtn"), 60));
		}

		/// <summary>Raid tickets: a summon without one fails (its dialog, no boss); a full attack needs three at the
		/// first challenge (after the summon's ticket), else the no-ticket warning, after which the summon button brings the same boss back.</summary>
		[Fact]
		public void TicketShortage()
		{
			using var game = new Game();
			Open(game);
			var me = Me(game);
			lock (game.State) me.RaidTickets = 0;
			Open(game);
			Assert.True(Press(game, "SummonBtn0"));
			Assert.True(Press(game, "SummonBtn"));
			Assert.True(game.Until(() => UnityEngine.Object.FindObjectsOfType<DialogCommon>().Any(d => d.Id == "RaidSummonFailure")));
			Assert.True(Press(game, "YesBt"));
			Assert.True(game.Until(() => UnityEngine.Object.FindObjectsOfType<DialogCommon>().All(d => d.Result != DialogCommon.Results.None)));
			Assert.Null(BossOf(game, me));
			Assert.True(Up("SummonBtn0"));

			lock (game.State) me.RaidTickets = 3;
			Open(game);
			Assert.True(Press(game, "SummonBtn0"));
			Assert.True(Press(game, "SummonBtn"));
			Assert.True(game.Until(() => Up("NonFullAttackBtn") && GameObject.Find("FullAttackBtn") == null));
			Assert.True(Press(game, "NonFullAttackBtn"));
			Assert.True(game.Until(() => GameObject.Find("WarningNoTicket") != null && GameObject.Find("WarningRaidMenuFirstChallenge") == null));
			Assert.Equal("RaidMenu", game.Scene);
			// The summon button the list still shows brings the same boss back to its first challenge, for no ticket.
			Assert.True(Press(game, "WarningNoTicket/Dialog/Base/YesBt"));
			Assert.True(Press(game, "SummonBtn0"));
			Assert.True(Press(game, "SummonBtn"));
			Assert.True(game.Until(() => Up("NonFullAttackBtn")));
			Assert.Equal(2, me.RaidTickets);
			lock (game.State) Assert.Single(game.State.Raids.Values, b => b.SummonerId == me.Id);
			Assert.Empty(Errors);
		}

		/// <summary>The raid bingo card of the event (master data the server holds) in the menu's bingo window: its title, the
		/// condition of the centre square, another square's when tapped.</summary>
		[Fact]
		public void BingoWindowShowsTheRaidCard()
		{
			using var game = new Game();
			lock (game.State)
			{
				var card = new Dictionary<string, object>(JsonTree.Obj(JsonTree.ListOf(game.State.Seed["bingo"])[1])) { ["id"] = "9", ["name"] = "bingoName_raid", ["area_id"] = "50", ["type"] = 4L };
				JsonTree.ListOf(game.State.Seed["bingo"]).Add(card);
			}
			Open(game);
			Assert.True(Press(game, "BINGOinfoBtn"));
			Assert.True(game.Until(() => game.Label("BingoTitleFont") == "areaName_50 bingoName_raid"));
			Assert.True(game.Until(() => game.Label("MissionDetailFont") == "bingoCond_2_1"));
			Assert.True(Press(game, "Number1"));
			Assert.True(game.Until(() => game.Label("MissionDetailFont") == "bingoCond_2_6"));
			Assert.True(Press(game, "CloseBtn"));
			Assert.True(game.Until(() => GameObject.Find("BingoInfoWindow") == null));
			Assert.Empty(Errors);
		}
	}
}
