using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DalledexPlayer
{
	/// <summary>
	/// Unity builds a scene from its scene file; here each scene name gets a builder that makes the scene's
	/// classes, the root first, one object each, named after the class (or after "@Name"), as the game's
	/// GameObject.Find calls expect. The persistent objects are made once, where the game looks for them.
	/// </summary>
	public static class Scenes
	{
		/// <summary>Made before any scene, kept across loads (SingletonBase/UniqueComponent finds them).</summary>
		static readonly string[] Persistent = { "Director", "gv", "Dalledex.Network.RegularHttpRequest",
			"Dalledex.Engine.AssetsController", "Dalledex.Battle.BattleController", "GemGoogleIABEvent+GemShopLoad" };

		/// <summary>Scene name → classes it holds, the root first ("Class@ObjectName", "A+B" = one object, "Class.field=value").</summary>
		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
			["Boot"] = new[] { "Dalledex.Menu.SceneBoot", "BootWebView" },

			["TitleMenu"] = new[] { "Dalledex.Menu.SceneTitleMenu@TitleMenu", "TitleMenuData", "Dalledex.Menu.TitleMenuStartBtn",
				"Dalledex.Menu.TitleMenuTransferBtn", "Dalledex.Menu.TitleMovieBtn", "Dalledex.Menu.TitleMenuReturnBtn",
				"Dalledex.Menu.TitleMenuOKBtn", "Dalledex.Menu.TitleMenuInputChange", "Dalledex.Menu.TitleMenuPosition",
				"Dalledex.Menu.TitleTimer@TouchScreenFont", "Dalledex.Menu.ShowTransfer", "Dalledex.Menu.WarningTransfer",
				"Dalledex.Menu.WarningNoInput" },

			["TitleMovie"] = new[] { "Dalledex.Movie.SceneTitleMovie@TitleMenu", "Dalledex.Movie.TitleMovie" },

			["HomeMenu"] = new[] { "Dalledex.Menu.HomeMenu@Scene", "PresentBox", "MessageBoxMain", "HomeBanner", "HomeBannerData",
				"HomeWebView", "FromHomeTween", "BingoGetData", "BingoBundleLoad@BundleData", "RaidMenuData" },

			["MyPage"] = new[] { "Dalledex.Menu.MyPage", "ItemBox", "MessageBoxMain", "SceneUserMenu", "HomeWebView" },

			["QuestMenu"] = new[] { "QuestMenu", "QuestBundleLoad@BundleLoader", "RaidMenuData" },

			["SortieMenu"] = new[] { "Dalledex.Sortie.SceneSortieMenu@SortieMain", "SortieData", "Dalledex.Sortie.SortieBundleLoad@BundleData" },

			["Battle"] = new[] { "SceneBattle" },

			["ResultMenu"] = new[] { "Dalledex.Menu.SceneResultMenu@ResultMenu", "Dalledex.Menu.ResultMenuData" },

			["BingoGet"] = new[] { "Dalledex.BingoGet.SceneBingoGet@BingoGet", "BingoGetData", "BingoBundleLoad@BundleData" },

			["BingoMenu"] = new[] { "Dalledex.Menu.SceneBingoMenu@BingoMenu", "BingoMenuData" },

			["MonsterBox"] = new[] { "Dalledex.Menu.SceneMonsterBox@MonsterBox", "MonsterBoxData+Dalledex.Menu.MonsterBoxCommon",
				"Dalledex.Menu.MonsterMenuBundleLoad@BundleData", "@MonsterBoxRoot", "@PartyDetails", "@MemberSel", "@MemberBackBg",
				"@MemberChange", "@MonsterDetails", "@PowerUpBaseSel", "@PowerUpSelConfirm", "@PowerUpConfirm", "@PowerUpDirect",
				"@PowerUpMatSel", "@PowerUpResult", "@EvolveBaseSel", "@EvolveConfirm", "@EvolveDirect", "@EvolveResult", "@SellMonster",
				"@EvolveItemBox", "@MonsterList", "@SkillUpBaseSel", "@SkillUpConfirm", "@SkillUpMatSel", "@SkillUpDirect",
				"@SkillUpResult", "@IllustratedSel", "Dalledex.Menu.MonsterBoxMainContent._startDelayTime=0.3",
				"Dalledex.Menu.MonsterBoxMainContent._endDelayTime=0.3",
				"Dalledex.Menu.HeaderAreaUpdate@MonsterBox/_headerBtnObj/HeaderArea", "Dalledex.Menu.MonsterHomeBtn.OnHomeBtnClick()@MonsterBox/_homeBtnObj/HomeBtn",
				"Dalledex.Menu.MonsterBoxHaveNumChange@MonsterBoxRoot/MainContent/MonsterHaveNum",
				"Dalledex.Menu.MonsterMenuBtnClick.PartyDetailsBtnClick()@MonsterBoxRoot/MainContent/PartyBtn",
				"Dalledex.Menu.MonsterMenuBtnClick.ReturnPowerUpSelBtnClick()@MonsterBoxRoot/MainContent/PowerUpBtn",
				"Dalledex.Menu.MonsterMenuBtnClick.ReturnEvolveBaseSelBtnClick()@MonsterBoxRoot/MainContent/EvolveBtn",
				"Dalledex.Menu.MonsterMenuBtnClick.ReturnSkillUpBaseSelBtnClick()@MonsterBoxRoot/MainContent/SkillUpBtn",
				"Dalledex.Menu.MonsterMenuBtnClick.ReturnSellMonsterBtnClick()@MonsterBoxRoot/MainContent/SellBtn",
				"Dalledex.Menu.MonsterMenuBtnClick.ReturnMonsterListBtnClick()@MonsterBoxRoot/MainContent/ListBtn",
				"Dalledex.Menu.MonsterMenuBtnClick.ReturnIllustratedSelBtnClick()@MonsterBoxRoot/MainContent/IllustratedBtn",
				"Dalledex.Menu.MonsterMenuBtnClick.ReturnEvolveItemBoxBtnClick()@MonsterBoxRoot/MainContent/EvolveItemBtn",
				"Dalledex.Menu.IllustratedHave@IllustratedSel/MainContent/IllustratedHave",
				"Dalledex.Menu.MonsterMenuBtnClick.ReturnMonsterMenuBtnClick()@IllustratedSel/MainBackBtn/IllustratedBackBtn" },

			["Renrarex"] = new[] { "Dalledex.Renrarex.SceneRenrarex@RenrarexMain", "RenrarexData", "Dalledex.Renrarex.RenrarexBundleLoad@BundleData" },

			["ShakeMenu"] = new[] { "Dalledex.Menu.SceneShakeMenu@UI Root", "Dalledex.Menu.ShakeMenuData" },

			["FriendMenu"] = new[] { "Dalledex.Menu.SceneFriendMenu@FriendMenu", "FriendMenuData" },

			["RaidMenu"] = new[] { "Dalledex.Raid.SceneRaidMenu@RaidMenu", "RaidMenuData", "Dalledex.Raid.RaidMenuBundleLoad@BundleData" },

			["RaidRanking"] = new[] { "Dalledex.RaidRanking.SceneRankingMenu@RankingMenu", "Dalledex.RaidRanking.RankingMenuData" },

			["BattleRanking"] = new[] { "Dalledex.BattleRanking.SceneRankingMenu@RankingMenu", "Dalledex.RankingMenuData" },

			["PVPRanking"] = new[] { "Dalledex.PVPRanking.SceneRankingMenu@RankingMenu", "Dalledex.PVPRanking.RankingMenuData" },

			["OptionMenu"] = new[] { "Dalledex.Menu.SceneOptionMenu@OptionMenu", "OptionMenuData" },

			["TransferMenu"] = new[] { "Dalledex.Menu.SceneTransferMenu@TransferMenu", "TransferMenuData", "TransferMenuShowID" },

			["WebView"] = new[] { "Dalledex.Webview.SceneWebView@Webview", "Dalledex.Webview.WebViewData" },

			["Skit"] = new[] { "SceneSkit", "SceneSkitCamera" },

			["DebugMenu"] = new[] { "SceneDebugMenu" },
			// Dev screens no scene loads: only `load NAME` opens them.

			["UI_RequestTest"] = new[] { "UI_RequestTest" },

			["ServerSelect"] = new[] { "ServerSelect" },
		};

		static readonly Type[] GameTypes = typeof(GameConfig).Assembly.GetTypes();

		/// <summary>Registers a builder for every scene name of the table.</summary>
		public static void Register()
		{
			foreach (var scene in Table)
			{
				var entries = scene.Value;
				EngineLoop.RegisterScene(scene.Key, () => Build(entries));
			}
		}

		static void Build(string[] entries)
		{
			foreach (var entry in Persistent)
			{
				var types = Resolve(entry);
				if (types.Length > 0 && UnityEngine.Object.FindObjectOfType(types[0]) == null) Create(entry, types);
			}
			foreach (var entry in entries.Where(e => e.Contains('=')))
			{
				// "Class.field=value": a value the scene file gave that field in each such component of the scene.
				int eq = entry.IndexOf('='), dot = entry.LastIndexOf('.', eq);
				foreach (var type in Resolve(entry.Substring(0, dot))) SceneBuilder.SetValue(type, entry.Substring(dot + 1, eq - dot - 1), entry.Substring(eq + 1));
			}
			foreach (var entry in entries.Where(e => !e.Contains('='))) Create(entry, Resolve(entry));
		}

		/// <summary>"A+B@Parent/Name": the object under the scene's object Parent ("@Name": a plain object);
		/// "Class.Method()" also gives the object a UIButton whose onClick runs that method, as the scene file wired it.</summary>
		static void Create(string entry, Type[] types)
		{
			int at = entry.IndexOf('@');
			if (types.Length == 0 && at != 0) return;
			var path = at >= 0 ? entry.Substring(at + 1) : null;
			int slash = path == null ? -1 : path.LastIndexOf('/');
			var go = SceneBuilder.Create(types.FirstOrDefault(), slash >= 0 ? path.Substring(slash + 1) : path);
			for (int i = 1; i < types.Length; i++) go.AddComponent(types[i]);
			if (slash >= 0)
			{
				var parent = path.Substring(0, slash).Split('/', 2);
				var top = GameObject.Find(parent[0]).transform;
				go.transform.SetParent(parent.Length > 1 ? top.Find(parent[1]) : top, false);
			}
			var names = (at >= 0 ? entry.Substring(0, at) : entry).Split('+');
			for (int i = 0; i < names.Length; i++)
				if (names[i].EndsWith("()"))
				{
					var button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
					var method = names[i].Substring(names[i].LastIndexOf('.') + 1).TrimEnd('(', ')');
					EventDelegate.Add(button.onClick, new EventDelegate((MonoBehaviour)go.GetComponent(types[i]), method), false);
				}
		}

		static Type[] Resolve(string entry)
		{
			int at = entry.IndexOf('@');
			var names = (at >= 0 ? entry.Substring(0, at) : entry).Split('+', StringSplitOptions.RemoveEmptyEntries);
			var types = new List<Type>();
			foreach (var call in names)
			{
				var name = call.EndsWith("()") ? call.Substring(0, call.LastIndexOf('.')) : call;
				var found = GameTypes.Where(t => t.FullName == name).ToArray();
				if (found.Length == 0) found = GameTypes.Where(t => t.Name == name).ToArray();
				if (found.Length == 1 && typeof(Component).IsAssignableFrom(found[0])) types.Add(found[0]);
				else Console.Error.WriteLine("[Player] scene class not in the build: " + name);
			}
			return types.ToArray();
		}
	}
}
