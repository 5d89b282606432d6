using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalledexPlayer;
using DalledexServer;
using System.Text.Json;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The friend menu: search by friend code and request, requests received (accept, deny), the friend list, removal.</summary>
	[Collection("engine")]
	public class FriendTests
	{
		/// <summary>A second phone: its own login and new character on the server stand-in.</summary>
		internal static UserData Phone(Game game, string name)
		{
			var device = Guid.NewGuid().ToString("N");
			Send(game, null, "login", new Dictionary<string, object> { ["system_info"] = new Dictionary<string, object> { ["device_unique_identifier"] = device } });
			var user = game.State.ByDevice(device);
			Send(game, user, "create_character", new Dictionary<string, object> { ["name"] = name });
			return user;
		}

		/// <summary>A request of that phone straight to the server; its result_code.</summary>
		internal static long Send(Game game, UserData user, string path, Dictionary<string, object> data)
		{
			var body = new Dictionary<string, object> { ["session_id"] = user?.SessionId ?? "", ["app_version"] = game.State.AppVersion, ["data"] = data };
			using var reply = JsonDocument.Parse(ServerCipher.Decode(Transport.Handle(game.State, path, ServerCipher.Encode(JsonSerializer.Serialize(body)))));
			return reply.RootElement.GetProperty("result_code").GetInt64();
		}

		/// <summary>The game's own player on the server.</summary>
		internal static UserData Me(Game game) => game.State.Users[gv.Instance.My.UserId];

		/// <summary>The id of the dialog waiting for an answer, or null.</summary>
		internal static string Dialog() => UnityEngine.Object.FindObjectsOfType<DialogCommon>().FirstOrDefault(d => d.Result == DialogCommon.Results.None)?.Id;

		internal static void Type(string name, string text) => Runner.Execute("type " + name + " " + text, TextWriter.Null);

		/// <summary>Taps the object once it is up and has started (a touch reaches the game in a frame's Update, after Start).</summary>
		internal static bool Press(Game game, string name, Func<bool> ready = null)
		{
			bool Up() => UnityEngine.GameObject.Find(name) is UnityEngine.GameObject go && go.GetComponent<UIButton>()?.isEnabled != false;
			if (!game.Until(() => Up() && (ready == null || ready()), 300)) return false;
			Runner.Frames(1);
			return game.Tap(name);
		}

		/// <summary>The friend menu of a new player, once its menu is up; <paramref name="before"/> runs after the player exists.</summary>
		static Game Menu(out UserData rival, Action<Game, UserData, UserData> before = null)
		{
			var game = new Game();
			rival = Phone(game, "Rival");
			game.Load("FriendMenu");
			Assert.True(game.Until(() => UnityEngine.GameObject.Find("FriendSearchBtn") != null));
			if (before != null)
			{
				before(game, Me(game), rival);
				Reopen(game);
			}
			return game;
		}

		/// <summary>Opens the menu again, twice: what the other side changed reaches the local database with the first
		/// visit's keep-alive, after that visit read its lists.</summary>
		static void Reopen(Game game)
		{
			for (int i = 0; i < 2; i++)
			{
				game.Load("FriendMenu");
				Assert.True(game.Until(() => UnityEngine.GameObject.Find("FriendSearchBtn") != null));
			}
		}

		/// <summary>The other side accepts a request of the player's.</summary>
		static void Befriend(Game game, UserData me, UserData rival)
		{
			lock (game.State) me.Requested.Add(rival.Id);
			Assert.Equal(0, Send(game, rival, "accept_request_friend", new Dictionary<string, object> { ["user_id"] = me.Id }));
		}

		static void Request(Game game, UserData from, UserData to) =>
			Assert.Equal(0, Send(game, from, "request_friend", new Dictionary<string, object> { ["user_id"] = to.Id }));

		static void SearchRival(Game game, UserData rival)
		{
			Assert.True(Press(game, "FriendSearchBtn"));
			Assert.True(game.Until(() => game.Label("MyIDFont") == Me(game).FriendCode, 300));
			Type("InputFriendID", rival.FriendCode);
			Assert.True(Press(game, "SearchBtn"));
			Assert.True(game.Until(() => game.Label("FriendNameFont") == "Rival", 300));
		}

		[Fact]
		public void SearchByFriendCodeAndRequest_AcceptedByTheOtherSide_IsListed()
		{
			using var game = Menu(out var rival);
			SearchRival(game, rival);
			Assert.True(Press(game, "FriendRequestSendBtn"));
			Assert.True(Press(game, "YesBt", () => Me(game).Requested.Contains(rival.Id)));
			Assert.True(game.Until(() => game.Label("MyIDFont") != null && !UnityEngine.Object.FindObjectOfType<FriendMenuData>()._maskLayer.activeSelf, 300));
			Assert.Equal(0, Send(game, rival, "accept_request_friend", new Dictionary<string, object> { ["user_id"] = Me(game).Id }));
			Reopen(game);
			Assert.True(Press(game, "FriendListBtn"));
			Assert.True(game.Until(() => game.Label("FriendListCellNemeFont") == "Rival", 300));
		}

		[Fact]
		public void AcceptReceivedRequest_TheFriendIsListed()
		{
			using var game = Menu(out var rival, (g, me, r) => Request(g, r, me));
			Assert.True(Press(game, "FriendRequestListBtn"));
			Assert.True(game.Until(() => game.Label("FriendListCellNemeFont") == "Rival", 300));
			Assert.True(Press(game, "AcceptBtn"));
			Assert.True(Press(game, "AgreeBtn"));
			Assert.True(game.Until(() => Me(game).Friends.Contains(rival.Id) && game.Label("FriendRequestListNowFont") == "0", 300));
			Assert.True(Press(game, "FriendListTab"));
			Assert.True(game.Until(() => game.Label("FriendListCellNemeFont") == "Rival" && game.Label("InGameFriendListNowListFont") == "1", 300));
		}

		[Fact]
		public void DenyReceivedRequest()
		{
			using var game = Menu(out var rival, (g, me, r) => Request(g, r, me));
			Assert.True(Press(game, "FriendRequestListBtn"));
			Assert.True(Press(game, "DenyBtn"));
			Assert.True(Press(game, "YesBt"));
			Assert.True(game.Until(() => rival.Requested.Count == 0 && game.Label("FriendRequestListNowFont") == "0", 300));
			Assert.DoesNotContain(rival.Id, Me(game).Friends);
		}

		[Fact]
		public void RemoveFriend()
		{
			using var game = Menu(out var rival, Befriend);
			Assert.True(Press(game, "FriendListBtn"));
			Assert.True(Press(game, "FriendCell0", () => game.Label("FriendListCellNemeFont") == "Rival"));
			Assert.True(Press(game, "FriendRemoveBtn", () => game.Label("FriendNameFont") == "Rival"));
			Assert.True(Press(game, "YesBt"));
			Assert.True(game.Until(() => rival.Friends.Count == 0 && game.Label("InGameFriendListNowListFont") == "0", 300));
			Assert.Null(game.Label("FriendListCellNemeFont"));
		}

		/// <summary>The friends' names down the friend list.</summary>
		static string[] Names()
		{
			var grid = UnityEngine.GameObject.Find("FriendListInGameGrid")?.transform;
			return grid == null ? new string[0] : Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).Find("FriendListCellNemeFont").GetComponent<UILabel>().text).ToArray();
		}

		/// <summary>The friend list's sort window: a key and an order chosen, OK sorts the list by them (the friend whose leader
		/// has the higher level first); others chosen and cancelled, the list and the settings stay.</summary>
		[Fact]
		public void SortWindowReordersTheFriendList()
		{
			using var game = Menu(out var rival, (g, me, r) =>
			{
				var ace = Phone(g, "Ace");
				lock (g.State)
				{
					var leader = g.State.AddMonster(ace, "2");
					leader.Level = 9;
					ace.Parties[0] = new[] { leader.Id };
				}
				Befriend(g, me, r);
				Befriend(g, me, ace);
			});
			Assert.True(Press(game, "FriendListBtn"));
			Assert.True(game.Until(() => Names().SequenceEqual(new[] { "Rival", "Ace" }), 300));
			Assert.True(Press(game, "SortButton"));
			Assert.True(Press(game, "LevelBtn"));
			Assert.True(Press(game, "AscendingBtn"));
			Assert.True(Press(game, "SortEnterBtn"));
			Assert.True(game.Until(() => UnityEngine.GameObject.Find("IconSortWindow") == null && Names().SequenceEqual(new[] { "Ace", "Rival" }), 300));
			Assert.True(Press(game, "SortButton"));
			Assert.True(Press(game, "GetBtn"));
			Assert.True(Press(game, "DescendingBtn"));
			Assert.True(Press(game, "SortCancelBtn"));
			Assert.True(game.Until(() => UnityEngine.GameObject.Find("IconSortWindow") == null, 300));
			Assert.False(game.Until(() => !Names().SequenceEqual(new[] { "Ace", "Rival" }), 60));
			// The sort button shows the key and order kept: level, ascending.
			Assert.Equal(("FR_21", "FR_28"), (game.Label("SortUpFont"), game.Label("SortDownFont")));
		}

		/// <summary>A refused search (no such code, the player's own code) or request (also one to a player already asked) is
		/// told by its own dialog, and the result screen stays to try again.</summary>
		[Fact]
		public void RefusedSearchAndRequestsShowTheirDialogs()
		{
			using var game = Menu(out var rival);
			var me = Me(game);
			Assert.True(Press(game, "FriendSearchBtn"));
			Assert.True(game.Until(() => game.Label("MyIDFont") != null, 300));
			foreach (var (code, dialog) in new[] { ("999999999", "FriendNotFound"), (me.FriendCode, "FriendSearchSelf") })
			{
				Type("InputFriendID", code);
				Assert.True(Press(game, "SearchBtn"));
				Assert.True(Press(game, "YesBt", () => Dialog() == dialog), dialog);
				Assert.True(game.Until(() => Dialog() == null, 300));
			}
			Type("InputFriendID", rival.FriendCode);
			Assert.True(Press(game, "SearchBtn"));
			Assert.True(game.Until(() => game.Label("FriendNameFont") == "Rival", 300));
			foreach (var (refuse, dialog) in new (Action, string)[]
			{
				(() => me.Requested.Add(rival.Id), "ShakeFriendAlready"),
				(() => { me.Friends.Add(rival.Id); rival.Friends.Add(me.Id); }, "ShakeFriendAlready"),
				(() => rival.MaxFriend = 0, "ShakeFriendPartnerMax"),
				(() => me.MaxFriend = 0, "ShakeFriendMyMax"),
			})
			{
				lock (game.State)
				{
					me.Friends.Clear();
					me.Requested.Clear();
					rival.Friends.Clear();
					me.MaxFriend = rival.MaxFriend = 30;
					refuse();
				}
				Assert.True(Press(game, "FriendRequestSendBtn"));
				Assert.True(Press(game, "YesBt", () => Dialog() == dialog), dialog);
				Assert.True(game.Until(() => Dialog() == null, 300));
			}
			Assert.Empty(me.Requested);
		}
	}
}
