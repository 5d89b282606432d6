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

		/// <summary>Scene name → classes it holds, the root first ("Class@ObjectName", "A+B" = one object).</summary>
		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
			["Boot"] = new[] { "Dalledex.Menu.SceneBoot", "BootWebView", "!NaviDialog" },

			["TitleMenu"] = new[] { "Dalledex.Menu.SceneTitleMenu@TitleMenu", "TitleMenuData", "!NaviDialog",
				"@TitleMenuRoot/TitleMenuSplash", "@TitleMenuRoot/TitleMenuTitle", "@TitleMenuRoot/TitleMenuMovie",
				"Dalledex.Menu.TitleMenuStartBtn@TitleMenuRoot/TitleMenuTitle/StartBtn>OnHomeBtnClick",
				"Dalledex.Menu.TitleMovieBtn@TitleMenuRoot/TitleMenuTitle/MovieBtn>OnBtnClick",
				"Dalledex.Menu.TitleTimer@TitleMenuRoot/TitleMenuTitle/TouchScreenFont",
				"Dalledex.Menu.TitleMenuTransferBtn@TitleMenu/_transButton>OnBtnClick",
				"Dalledex.Menu.ShowTransfer+Dalledex.Menu.TitleMenuPosition@TitleMenuRoot/TitleMenuTransfer/TransferPlate",
				"@TitleMenuRoot/TitleMenuTransfer/TransferPlate/PW1DefaultTextFont", "@TitleMenuRoot/TitleMenuTransfer/TransferPlate/PW2DefaultTextFont",
				"Dalledex.Menu.TitleMenuInputChange+UIInput@TitleMenuRoot/TitleMenuTransfer/TransferPlate/TransConfirmInput/InputPW1",
				"Dalledex.Menu.TitleMenuInputChange+UIInput@TitleMenuRoot/TitleMenuTransfer/TransferPlate/TransConfirmInput/InputPW2",
				"Dalledex.Menu.TitleMenuOKBtn@TitleMenuRoot/TitleMenuTransfer/TransferPlate/_OKBtn>BtnClickAnim",
				"Dalledex.Menu.TitleMenuReturnBtn@TitleMenuRoot/TitleMenuTransfer/TransferPlate/_CancelBtn>BtnClickAnim",
				"Dalledex.Menu.WarningTransfer", "Dalledex.Menu.WarningNoInput" },

			["TitleMovie"] = new[] { "Dalledex.Movie.SceneTitleMovie@TitleMenu", "@TitleMenuRoot", "Dalledex.Movie.TitleMovie@TitleMenuMovie", "!NaviDialog" },

			["HomeMenu"] = new[] { "Dalledex.Menu.HomeMenu@Scene", "PresentBox", "MessageBoxMain", "HomeBanner", "HomeBannerData",
				"HomeWebView", "FromHomeTween", "BingoGetData", "BingoBundleLoad@BundleData", "RaidMenuData" },

			["MyPage"] = new[] { "Dalledex.Menu.MyPage", "ItemBox", "MessageBoxMain", "SceneUserMenu", "HomeWebView" },

			["QuestMenu"] = new[] { "QuestMenu", "QuestBundleLoad@BundleLoader", "RaidMenuData" },

			["SortieMenu"] = new[] { "Dalledex.Sortie.SceneSortieMenu@SortieMain", "SortieData", "Dalledex.Sortie.SortieBundleLoad@BundleData" },

			["Battle"] = new[] { "SceneBattle" },

			["ResultMenu"] = new[] { "Dalledex.Menu.SceneResultMenu@ResultMenu", "Dalledex.Menu.ResultMenuData" },

			["BingoGet"] = new[] { "Dalledex.BingoGet.SceneBingoGet@BingoGet", "BingoGetData", "BingoBundleLoad@BundleData" },

			["BingoMenu"] = new[] { "Dalledex.Menu.SceneBingoMenu@BingoMenu", "BingoMenuData" },

			["MonsterBox"] = new[] { "Dalledex.Menu.SceneMonsterBox@MonsterBox", "MonsterBoxData", "Dalledex.Menu.MonsterMenuBundleLoad@BundleData" },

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

		static readonly Type[] GameTypes = typeof(GameConfig).Assembly.GetTypes().Concat(typeof(UIButton).Assembly.GetTypes()).ToArray();
		static readonly Dictionary<string, GameObject> Made = new Dictionary<string, GameObject>();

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
			Made.Clear();
			foreach (var entry in Persistent)
			{
				var types = Resolve(entry);
				if (types.Length > 0 && UnityEngine.Object.FindObjectOfType(types[0]) == null) Create(entry, types);
			}
			foreach (var entry in entries) Create(entry, Resolve(entry));
		}

		/// <summary>
		/// "[!]Classes[@Parent/Name][&gt;Handler]": "!" = the object starts inactive; no classes = a plain object; a path
		/// puts it under the named object (made when missing); "&gt;Method" or "&gt;Class.Method" = a UIButton whose onClick
		/// runs that method of this object (or of the scene's Class object).
		/// </summary>
		static void Create(string entry, Type[] types)
		{
			var (names, path, inactive, handler) = Parse(entry);
			if (types.Length < names.Length) return;
			int slash = path?.LastIndexOf('/') ?? -1;
			var go = SceneBuilder.Create(types.FirstOrDefault(), path?.Substring(slash + 1));
			for (int i = 1; i < types.Length; i++) go.AddComponent(types[i]);
			if (slash >= 0) go.transform.SetParent(Node(path.Substring(0, slash)).transform, false);
			Made[path ?? go.name] = go;
			if (handler != null)
			{
				int dot = handler.LastIndexOf('.');
				var target = dot < 0 ? go.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(handler, Flags) != null)
					: UnityEngine.Object.FindObjectOfType(Resolve(handler.Substring(0, dot)).Single()) as MonoBehaviour;
				go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, handler.Substring(dot + 1)));
			}
			if (inactive) go.SetActive(false);
		}

		const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

		static GameObject Node(string path)
		{
			if (Made.TryGetValue(path, out var go)) return go;
			int slash = path.LastIndexOf('/');
			go = SceneBuilder.Create(null, path.Substring(slash + 1));
			if (slash >= 0) go.transform.SetParent(Node(path.Substring(0, slash)).transform, false);
			return Made[path] = go;
		}

		static (string[] names, string path, bool inactive, string handler) Parse(string entry)
		{
			bool inactive = entry.StartsWith("!");
			if (inactive) entry = entry.Substring(1);
			int gt = entry.IndexOf('>');
			string handler = gt >= 0 ? entry.Substring(gt + 1) : null;
			if (gt >= 0) entry = entry.Substring(0, gt);
			int at = entry.IndexOf('@');
			var names = (at >= 0 ? entry.Substring(0, at) : entry).Split('+', StringSplitOptions.RemoveEmptyEntries);
			return (names, at >= 0 ? entry.Substring(at + 1) : null, inactive, handler);
		}

		static Type[] Resolve(string entry)
		{
			var types = new List<Type>();
			foreach (var name in Parse(entry).names)
			{
				var found = GameTypes.Where(t => t.FullName == name).ToArray();
				if (found.Length == 0) found = GameTypes.Where(t => t.Name == name).ToArray();
				if (found.Length == 1 && typeof(Component).IsAssignableFrom(found[0])) types.Add(found[0]);
				else Console.Error.WriteLine("[Player] scene class not in the build: " + name);
			}
			return types.ToArray();
		}
	}
}
