using System;
using System.Linq;
using DalledexServer;
using UnityEngine;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The quest menu's areas and stages, the stage chosen for the sortie, and the sortie's start when stamina is short.</summary>
	[Collection("engine")]
	public class QuestTests
	{
		/// <summary>A player past the tutorial, this device's: three monsters in the first party.</summary>
		internal static UserData Veteran(Game game)
		{
			var u = game.State.NewUser(Binding.BindCYLauncher.GetUUID());
			u.Created = true; u.Name = "Mika"; u.TutorialProgress = 10;
			foreach (var f in new long[] { 100, 101, 102, 103, 110, 120, 130 }) u.TutorialFlags[f] = 1;
			u.Parties[0] = new[] { game.State.AddMonster(u, "1").Id, game.State.AddMonster(u, "2").Id, game.State.AddMonster(u, "3").Id };
			return u;
		}

		static bool Active(string name) => GameObject.Find(name) != null;

		/// <summary>Active, and its button (if it has one) takes taps.</summary>
		static bool Up(string name) => GameObject.Find(name) is GameObject go && go.GetComponents<UIButton>().All(b => b.isEnabled);

		/// <summary>Taps the object once it is there (a touch reaches the game in a frame after the object started).</summary>
		internal static bool Press(Game game, string name, int frames = 600)
		{
			if (!game.Until(() => Up(name), frames)) return false;
			game.Until(() => false, 2);
			return game.Tap(name);
		}

		/// <summary>Taps the poster until the menu takes it, once it has slid to the focus (where its tab sits): a press elsewhere
		/// would stop the slide.</summary>
		static bool PressPoster(Game game, string name, Func<bool> taken)
		{
			for (int i = 0; i < 20; i++)
			{
				game.Until(() => GameObject.Find(name) is GameObject go && Mathf.Abs(go.transform.position.x - go.transform.parent.parent.parent.position.x) < 0.05f, 300);
				if (Active(name)) game.Tap(name);
				if (game.Until(taken, 30)) return true;
			}
			return false;
		}

		/// <summary>The quest menu's first area, its first stage (or the one named), on to the sortie.</summary>
		internal static void ToSortie(Game game, string stage = "1")
		{
			game.Load("QuestMenu");
			Assert.True(PressPoster(game, "AreaData1", () => game.Label("m_label_stageNo") == "001"));
			Assert.True(PressPoster(game, "StageData" + stage, () => game.Scene == "SortieMenu"));
		}

		/// <summary>In the sortie: the first helper, then the first party's go button.</summary>
		internal static void Sortie(Game game)
		{
			Assert.True(Press(game, "ForeginIcon0/FriendBg"));
			Assert.True(Press(game, "EnterBtn"));
		}

		/// <summary>The stages come from the local database as the server's progress left them: a cleared first stage opens
		/// the second; the one chosen is the mission the sortie starts. A helper candidate held shows its leader's details;
		/// back on the list, a tap chooses it for the party.</summary>
		[Fact]
		public void StagesOfAnAreaFollowTheProgressAndTheChosenOneIsTheSortiesMission()
		{
			using var game = new Game();
			var u = Veteran(game);
			u.Stages["1_1_1"] = new StageRecord { Clear = true };
			game.Load("QuestMenu");
			Assert.True(PressPoster(game, "AreaData1", () => Labels("m_label_stageNo").Length == 2));
			Assert.Equal(new[] { "001", "002" }, Labels("m_label_stageNo").OrderBy(s => s));
			Assert.Equal("areaName_1", game.Label("m_label_areaname"));
			Assert.True(PressPoster(game, "StageData2", () => game.Scene == "SortieMenu"));
			var mission = Director.GameData.MissionInfo;
			Assert.Equal(("1", "2", 1L), (mission.AreaId, mission.StageId, (long)mission.Difficulty));
			// The seed's Ren held: its leader's details.
			var sortie = GameObject.Find("SortieData").GetComponent<SortieData>();
			Assert.True(game.Until(() => Up("ForeginIcon1/FriendBg/MonsterIcon") && !sortie.GetMaskDisp(), 600));
			Assert.True(game.Hold("ForeginIcon1/FriendBg/MonsterIcon", 30));
			Assert.True(game.Until(() => game.Label("MonsterNameFont1") == "monsterName_2", 600));
			Assert.Equal(("3", "61", "196"), (game.Label("LvNowFont"), game.Label("AtkFont1"), game.Label("HpFont1")));
			Assert.True(Press(game, "DetailsBackBtn"));
			Assert.True(game.Until(() => GameObject.Find("SortieDetails") == null && Up("ForeginIcon1/FriendBg") && !sortie.GetMaskDisp(), 600));
			Assert.True(Press(game, "ForeginIcon1/FriendBg"));
			Assert.True(game.Until(() => game.Label("StageNumFont") == "002", 300));
			Assert.Equal("leaderSkillName_2", game.Label("FriendLeaderSkillFont"));
			Assert.Equal("areaName_1", game.Label("StageNameFont"));
		}

		/// <summary>Too little stamina: the server's code 29 brings the game's stamina-drink offer (no error dialog); its No
		/// closes it and spends nothing, taking it spends the drink on the server, and the same go button then starts the battle.</summary>
		[Fact]
		public void StaminaShortOffersTheDrinkAndThenStarts()
		{
			using var game = new Game();
			var u = Veteran(game);
			u.Stamina = 0; u.StaminaAt = game.State.Now; u.Items["10"] = 1;
			ToSortie(game);
			Sortie(game);
			Assert.True(game.Until(() => Active("WarningStaminaUse"), 300));
			Assert.False(Active("DialogCommon/Base"));
			Assert.Equal("SortieMenu", game.Scene);
			Assert.True(Press(game, "WarningStaminaUse/Dialog/Base/NoBt"));
			Assert.True(game.Until(() => !Active("WarningStaminaUse"), 300));
			Assert.Equal((1L, 0L, "SortieMenu"), (u.Item("10"), u.Stamina, game.Scene));
			Assert.True(Press(game, "EnterBtn"));
			Assert.True(game.Until(() => Active("WarningStaminaUse"), 300));
			Assert.True(Press(game, "WarningStaminaUse/Dialog/Base/YesBt"));
			Assert.True(game.Until(() => u.Item("10") == 0 && !Active("WarningStaminaUse"), 300));
			Assert.Equal(20, u.Stamina);
			Assert.True(Press(game, "EnterBtn"));
			Assert.True(game.Until(() => game.Scene == "Battle", 300));
			Assert.Equal(17, u.Stamina);
		}

		/// <summary>Two drinks held, one taken when stamina is short: the sortie's item data, read again after the drink, lists
		/// the drink once, with the one left.</summary>
		[Fact]
		public void TheItemDataListsTheDrinkOnceAfterOneIsTaken()
		{
			using var game = new Game();
			var u = Veteran(game);
			u.Stamina = 0; u.StaminaAt = game.State.Now; u.Items["10"] = 2;
			ToSortie(game);
			Sortie(game);
			Assert.True(Press(game, "WarningStaminaUse/Dialog/Base/YesBt"));
			Assert.True(game.Until(() => u.Item("10") == 1 && !Active("WarningStaminaUse"), 300));
			var sortie = GameObject.Find("SortieData").GetComponent<SortieData>();
			Assert.True(game.Until(() => !sortie.GetMaskDisp(), 300));
			Assert.Equal(new[] { ("10", 1L) }, sortie.ItemData.Where(i => i.ItemId == "10").Select(i => (i.ItemId, i.Count)));
		}

		/// <summary>The party panels are dragged one panel to the left: the next party (the second) is the one that sorties.</summary>
		[Fact]
		public void PartyChosenByDraggingThePanelsSorties()
		{
			using var game = new Game();
			var u = Veteran(game);
			u.Parties[1] = new[] { game.State.AddMonster(u, "4").Id };
			ToSortie(game);
			Assert.True(Press(game, "ForeginIcon0/FriendBg"));
			Assert.True(game.Until(() => Active("PartyPanel"), 300));
			DalledexPlayer.Runner.Execute("drag PartyPanel -1200 0", System.IO.TextWriter.Null);
			Assert.True(Press(game, "EnterBtn"));
			Assert.True(game.Until(() => game.Scene == "Battle", 300));
			Assert.Equal(1, u.Mission.PartyNo);
		}

		/// <summary>Back from a cleared first stage the focus is on the second; the posters dragged one poster to the right bring
		/// the first to the focus, and it is the one that sorties.</summary>
		[Fact]
		public void StageChosenByDraggingThePostersSorties()
		{
			using var game = new Game();
			var u = Veteran(game);
			u.Stages["1_1_1"] = new StageRecord { Clear = true };
			game.Load("QuestMenu");
			Assert.True(PressPoster(game, "AreaData1", () => Labels("m_label_stageNo").Length == 2));
			game.Until(() => false, 60);
			DalledexPlayer.Runner.Execute("drag StageData2 400 0 30", System.IO.TextWriter.Null);
			Assert.True(PressPoster(game, "StageData1", () => game.Scene == "SortieMenu"));
			Assert.Equal("1", Director.GameData.MissionInfo.StageId);
		}

		/// <summary>Two event areas, the later one first by the server's quest-open entry, which a campaign entry follows: the
		/// event posters keep the quest-open order.</summary>
		[Fact]
		public void EventAreasKeepTheQuestOpenOrderWhenAnotherEventEntryFollows()
		{
			using var game = new Game();
			var u = Veteran(game);
			u.Level = 5;
			JsonTree.ListOf(game.State.Seed["areas"]).Add(JsonTree.Dict("id", "11", "name", "areaName_11", "type", 10L, "pic", "area_11", "priority", 11L));
			var stage = JsonTree.Rows(game.State.Seed["stages"]).Single(s => JsonTree.Str(s["area"]) == "10");
			JsonTree.ListOf(game.State.Seed["stages"]).Add(new System.Collections.Generic.Dictionary<string, object>(stage) { ["area"] = "11" });
			// Area 10's quest-open entry (priority 1) is the seed's; area 11's comes with priority 0, then a coin campaign.
			foreach (var (id, type, object1, object2) in new[] { ("302", 201L, "11", "0"), ("303", 104L, "campaign_coin", "11") })
				JsonTree.ListOf(game.State.Seed["events"]).Add(JsonTree.Dict("id", id, "type", type, "intro_sef", "", "detail_url", "", "description", "", "banner_asset_name", "",
					"campaign_info", "", "object1", object1, "object2", object2, "object3", "5", "object4", "", "object5", "", "object6", "", "asset_priority", 0L));
			game.Load("QuestMenu");
			// The tab takes the press once the menu has settled on the normal areas.
			Assert.True(game.Until(() => { game.Tap("NormalArea/Buttons/EventBt"); return Active("AreaData10") && Active("AreaData11"); }, 600));
			Assert.True(GameObject.Find("AreaData11").transform.localPosition.x < GameObject.Find("AreaData10").transform.localPosition.x);
		}

		/// <summary>An area without a campaign chosen first, then, back on the areas, one the server runs a campaign for: its
		/// banner shows the campaign's ribbon.</summary>
		[Fact]
		public void TheCampaignRibbonShowsOnAnAreaChosenAfterOneWithout()
		{
			using var game = new Game();
			var u = Veteran(game);
			u.Stages["1_1_1"] = new StageRecord { Clear = true };
			u.Stages["1_2_1"] = new StageRecord { Clear = true };
			// A coin campaign on area 2 (the event's text in object1, its area in object2).
			JsonTree.ListOf(game.State.Seed["events"]).Add(JsonTree.Dict("id", "301", "type", 104L, "intro_sef", "", "detail_url", "", "description", "", "banner_asset_name", "",
				"campaign_info", "", "object1", "campaign_coin", "object2", "2", "object3", "", "object4", "", "object5", "", "object6", "", "asset_priority", 0L));
			game.Load("QuestMenu");
			Assert.True(PressPoster(game, "AreaData1", () => game.Label("m_label_areaname") == "areaName_1"));
			Assert.False(Active("StageAreaData/m_icon_ribbon"));
			Assert.True(Press(game, "StageArea/Buttons/BackBt"));
			game.Until(() => false, 60);
			DalledexPlayer.Runner.Execute("drag AreaData1 -400 0 30", System.IO.TextWriter.Null);
			Assert.True(PressPoster(game, "AreaData2", () => game.Label("m_label_areaname") == "areaName_2"));
			Assert.True(Active("StageAreaData/m_icon_ribbon"));
		}

		static string[] Labels(string name) => UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.name == name).Select(l => l.text).ToArray();

		/// <summary>An event area whose stages are all NORMAL: its poster is the area's, and its stages show the area's name.</summary>
		[Fact]
		public void AnEventAreaWithOnlyNormalStagesIsFilledFromItsFirstStage()
		{
			using var game = new Game();
			var u = Veteran(game);
			u.Level = 5;
			JsonTree.Rows(game.State.Seed["stages"]).Single(s => JsonTree.Str(s["area"]) == "10")["difficulty"] = 2L;
			game.Load("QuestMenu");
			Assert.True(game.Until(() => { game.Tap("NormalArea/Buttons/EventBt"); return Active("AreaData10"); }, 600));
			Assert.True(PressPoster(game, "AreaData10", () => game.Label("m_label_areaname") == "areaName_10"));
		}
	}
}
