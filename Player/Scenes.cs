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

			["MyPage"] = new[] { "Dalledex.Menu.MyPage", "ItemBox", "MessageBoxMain", "SceneUserMenu", "HomeWebView", "!NaviDialog", "@Camera", "!@Prefabs",
				"QuestAnimationController@MyPage/m_myPageTopCenterBt" + Delays, "QuestAnimationController@MyPage/m_myPageTopRightBt" + Delays,
				"QuestAnimationController@MyPage/m_headerAreaController" + Delays, "Dalledex.Menu.HeaderAreaUpdate@MyPage/m_headerAreaController/HeaderArea",
				"@MyPage/m_myPageTopCenterBt/UserMenuBtn>MyPage.OnClickUserMenu", "@MyPage/m_myPageTopCenterBt/ItemBtn>MyPage.OnClickItem",
				"@MyPage/m_myPageTopCenterBt/MessageBoxBtn>MyPage.OnClickMessageBox", "@MyPage/m_myPageTopCenterBt/FriendBtn>MyPage.OnClickFriend",
				"@MyPage/m_myPageTopCenterBt/ShakeBtn>MyPage.OnClickShake", "@MyPage/m_myPageTopCenterBt/BingoBtn>MyPage.OnClickBingo",
				"@MyPage/m_myPageTopCenterBt/OptionBtn>MyPage.OnClickOption", "@MyPage/m_myPageTopCenterBt/TakeOverIdBtn>MyPage.OnClickTakeOverId",
				"@MyPage/m_myPageTopRightBt/NoticeBtn>MyPage.OnClickNotice", "@MyPage/m_myPageTopRightBt/HelpBtn>MyPage.OnClickHelp",
				"@MyPage/m_myPageTopRightBt/HintsBtn>MyPage.OnClickHints", "@MyPage/m_myPageTopRightBt/ReviewBtn>MyPage.OnClickReview",
				"@MyPage/m_headerAreaController/MyPageHomeBtn>MyPage.OnClickHome",
				// Item box: a row is made from the prefab (kept out of the scene under an inactive holder) for each item.
				"QuestAnimationController@ItemBox/m_itemButton" + Delays, "QuestAnimationController@ItemBox/m_itemBoxFrame" + Delays,
				"@ItemBox/m_itemButton/ItemBoxBackBtn>ItemBox.OnClickBack", "@ItemBox/m_itemButton/ItemBoxHomeBtn>ItemBox.OnClickHome",
				"ItemData@Prefabs/ItemData#label_description=Prefabs/ItemData/label_description1,Prefabs/ItemData/label_description2",
				"ItemSort@ItemBox/m_itemSort#prefab_ItemData=Prefabs/ItemData",
				// Profile: main page, name page, comment page; an input tells its page when it is entered and left.
				"QuestAnimationController@SceneUserMenu/m_MainPage/m_frameController" + Delays, "QuestAnimationController@SceneUserMenu/m_MainPage/m_buttonController" + Delays,
				"NumberSprite@SceneUserMenu/m_MainPage/m_monsterLv#mAtlas=Prefabs/NumberAtlas",
				"@SceneUserMenu/m_MainPage/m_buttonController/NamePageBtn>SceneUserMenu.OnClickNextNamePage",
				"@SceneUserMenu/m_MainPage/m_buttonController/CommentPageBtn>SceneUserMenu.OnClickNextCommentPage",
				"@SceneUserMenu/m_MainPage/m_buttonController/UserMenuBackBtn>SceneUserMenu.OnClickUserMenuEnd",
				"@SceneUserMenu/m_MainPage/m_buttonController/UserMenuHomeBtn>SceneUserMenu.OnClickHome",
				"QuestAnimationController@SceneUserMenu/m_ChangeNamePage/m_frameController" + Delays, "QuestAnimationController@SceneUserMenu/m_ChangeNamePage/m_buttonController" + Delays,
				"UIInput+UserMenuInput@SceneUserMenu/m_ChangeNamePage/m_uiInput#IsNameInput=true#m_PageObject=SceneUserMenu/m_ChangeNamePage",
				"@SceneUserMenu/m_ChangeNamePage/m_decisionButton>SceneUserMenu.OnClickNameChange",
				"@SceneUserMenu/m_ChangeNamePage/m_buttonController/NameBackBtn>SceneUserMenu.OnClickNextMainPage",
				"QuestAnimationController@SceneUserMenu/m_ChangeCommentPage/m_frameController" + Delays, "QuestAnimationController@SceneUserMenu/m_ChangeCommentPage/m_buttonController" + Delays,
				"UIInput+UserMenuInput@SceneUserMenu/m_ChangeCommentPage/m_uiInput#m_PageObject=SceneUserMenu/m_ChangeCommentPage#label=SceneUserMenu/m_ChangeCommentPage/m_uiInput/CommentLabel",
				"@SceneUserMenu/m_ChangeCommentPage/m_decisionButton>SceneUserMenu.OnClickCommentChange",
				"@SceneUserMenu/m_ChangeCommentPage/m_buttonController/CommentBackBtn>SceneUserMenu.OnClickNextMainPage",
				// Message box (list from the local database) and the web view window (notice, help, hints).
				"QuestAnimationController@MessageBoxMain/m_messageButton" + Delays, "QuestAnimationController@MessageBoxMain/m_messageBoxFrame" + Delays,
				"MessageData@Prefabs/MessageData#label_description=Prefabs/MessageData/label_description1,Prefabs/MessageData/label_description2",
				"MessageSort@MessageBoxMain/m_messageSort#prefab_MessageData=Prefabs/MessageData", "@MessageBoxMain/MessageScroll", "@MessageBoxMain/m_BackButton>MessageBoxMain.OnClickBack",
				"Dalledex.Webview.WindowAnimation+TweenPosition@HomeWebView/normalViewObj/WebViewWindow", "Dalledex.Webview.WebViewContets@HomeWebView/normalViewObj/WebViewWindow/WebViewContents",
				"Dalledex.Webview.WebViewCloseBtn@HomeWebView/normalViewObj/WebViewWindow/WebViewCloseBtn>BtnClickAnim",
				"Dalledex.Webview.WebViewBackBtn@HomeWebView/normalViewObj/WebViewWindow/WebViewBackBtn>BtnClickAnim",
				"@HomeWebView#normalViewContens=HomeWebView/normalViewObj/WebViewWindow/WebViewContents#normalWindow=HomeWebView/normalViewObj/WebViewWindow" },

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

			["RaidMenu"] = new[] { "Dalledex.Raid.SceneRaidMenu@RaidMenu", "RaidMenuData", "Dalledex.Raid.RaidMenuBundleLoad@BundleData", "@SkipCover",
				// The tutorial navigator (hidden until a tutorial shows it); a tap on its mask goes on.
				"NaviDialog", "@NaviDialog/_mask>NaviDialog.OnDecideClicked", "!@NaviDialog",
				// The menu: its animated parts, home/quest buttons, cheer, bingo and ranking buttons, the raid list (the summon button
				// and the rows come from prefabs kept under an inactive holder).
				"Dalledex.Raid.RaidAnimationController@RaidMenuRoot/MainHeader" + Delays, "Dalledex.Raid.RaidAnimationController@RaidMenuRoot/MainHomeBtn" + Delays,
				"Dalledex.Raid.RaidAnimationController@RaidMenuRoot/MainBackBtn" + Delays, "Dalledex.Raid.RaidAnimationController@RaidMenuRoot/MainContent" + Delays,
				"Dalledex.Raid.RaidAnimationController@RaidMenuRoot/BravoContent" + Delays, "Dalledex.Raid.RaidAnimationController@RaidMenuRoot/InfoContent" + Delays,
				"Dalledex.Raid.RaidAnimationController@RaidMenuRoot/PosterContent" + Delays,
				"Dalledex.Raid.RaidMenuHomeBtn@RaidMenuRoot/MainHomeBtn/HomeBtn>BtnClickAnim", "Dalledex.Raid.RaidMenuQuestBtn@RaidMenuRoot/MainBackBtn/QuestBtn>BtnClickAnim",
				"Dalledex.Raid.RaidMenuBravoBtn@RaidMenuRoot/BravoContent/BravoBtn>BravoAnim", "Dalledex.Raid.RaidMenuRootBtnInfo@RaidMenuRoot/InfoContent",
				"Dalledex.Raid.ShowRaidBingo@RaidMenuRoot/InfoContent/BINGOinfoBtn>BtnClickAnim",
				"Dalledex.Raid.RaidMenuBtnClick@RaidMenuRoot/InfoContent/RankinginfoBtn>RaidMenuRankingBtnClickAnim",
				"!@RaidMenuPrefabs", "Dalledex.Raid.RaidMenuRaidSummonsBtn@RaidMenuPrefabs/SummonBtn>RaidListBtnClick",
				"Dalledex.Raid.RaidMenuRaidListBtn@RaidMenuPrefabs/RaidListBtn>RaidListBtnClick",
				"Dalledex.Raid.GenerateRaidList+UIScrollView+UIPanel@RaidMenuRoot/MainContent/RaidList#PlayerObj=RaidMenuPrefabs/SummonBtn#OtherObj=RaidMenuPrefabs/RaidListBtn",
				"UIGrid@RaidMenuRoot/MainContent/RaidList/RaidGrid",
				// Dialogs under the scene object (WarningDisp shows them): summon, first challenge.
				"!Dalledex.Raid.ShowRaidSummonBoss@RaidMenu/WarningRaidMenuSummons",
				"Dalledex.Raid.RaidInfoSummonPlate@RaidMenu/WarningRaidMenuSummons/RaidSummonInfoPlate",
				"@RaidMenu/WarningRaidMenuSummons/SummonOKBtn>RaidMenuData.OnServerSummonConnector_",
				"Dalledex.Raid.RaidMenuDlogCloseBtn@RaidMenu/WarningRaidMenuSummons/CloseBtn>SummonsCloseBtnClickAnim",
				"!Dalledex.Raid.ShowFirstRaidBoss@RaidMenu/WarningRaidMenuFirstChallenge",
				"Dalledex.Raid.RaidFirstInfoPlate@RaidMenu/WarningRaidMenuFirstChallenge/RaidChallengeInfoPlate",
				"Dalledex.Raid.RaidMenuFirstChallengeBtnClick@RaidMenu/WarningRaidMenuFirstChallenge/NormalAttackBtn>FirstBtnClickAnim",
				"Dalledex.Raid.RaidMenuFirstChallengeBtnClick@RaidMenu/WarningRaidMenuFirstChallenge/FullAttackBtn>FirstBtnClickAnim#AttckType=1",
				"Dalledex.Raid.RaidMenuDlogCloseBtn@RaidMenu/WarningRaidMenuFirstChallenge/CloseBtn>FirstChallengeCloseBtnClickAnim",
				"Dalledex.Raid.GenerateNormalSSA@GenerateNormalSSA", "NormalSSA@GenerateNormalSSA/_ssaBase",
				"Dalledex.Raid.GenerateAwakeSSA@GenerateAwakeSSA", "AwakeSSA@GenerateAwakeSSA/_ssaBase" },

			["RaidRanking"] = new[] { "Dalledex.RaidRanking.SceneRankingMenu@RankingMenu", "Dalledex.RaidRanking.RankingMenuData" },

			["BattleRanking"] = new[] { "Dalledex.BattleRanking.SceneRankingMenu@RankingMenu", "Dalledex.RankingMenuData" },

			["PVPRanking"] = new[] { "Dalledex.PVPRanking.SceneRankingMenu@RankingMenu", "Dalledex.PVPRanking.RankingMenuData" },

			["OptionMenu"] = new[] { "Dalledex.Menu.SceneOptionMenu@OptionMenu", "OptionMenuData", "!NaviDialog", "!@Prefabs",
				"OptionAnimationController@OptionMenuRoot/MainContent" + Delays, "OptionAnimationController@OptionMenuRoot/MainHomeBtn" + Delays,
				"OptionAnimationController@OptionMenuRoot/MainBackBtn" + Delays,
				"Dalledex.Menu.OptionMenuHomeBtn@OptionMenuRoot/MainHomeBtn/OptionHomeBtn>HomeBtnClickAnim",
				"Dalledex.Menu.OptionMenuHomeBtn@OptionMenuRoot/MainBackBtn/OptionBackBtn>BackBtnClickAnim",
				// Volumes: a slider and its value in figures.
				"Dalledex.Menu.OptionMenuBGMGroup@OptionMenuRoot/MainContent/BGMGroup",
				"UISlider+Dalledex.Menu.OptionMenuBaloon+Dalledex.Menu.OptionMenuBGMSet@OptionMenuRoot/MainContent/BGMGroup/BGM_Bar#_baloonID=0",
				"NumberOfSprites+Dalledex.Menu.OptionMenuBGMNGUI@OptionMenuRoot/MainContent/BGMGroup/BGMValue#mAtlas=Prefabs/NumberAtlas",
				"Dalledex.Menu.OptionMenuSEGroup@OptionMenuRoot/MainContent/SEGroup",
				"UISlider+Dalledex.Menu.OptionMenuBaloon+Dalledex.Menu.OptionMenuSESet@OptionMenuRoot/MainContent/SEGroup/SE_Bar#_baloonID=1",
				"NumberOfSprites+Dalledex.Menu.OptionMenuSENGUI@OptionMenuRoot/MainContent/SEGroup/SEValue#mAtlas=Prefabs/NumberAtlas",
				// Notifications: stamina recovery, rescue requests (normal, awakened), event news.
				"Dalledex.Menu.OptionMenuNotificationGroup@OptionMenuRoot/MainContent/NotificationGroup",
				"Dalledex.Menu.OptionMenuToggleSwitch@OptionMenuRoot/MainContent/NotificationGroup/Toggle_Stamina>OnChangeToggle#_toggleID=0",
				"Dalledex.Menu.OptionMenuToggleSwitch@OptionMenuRoot/MainContent/NotificationGroup/Toggle_NOffer>OnChangeToggle#_toggleID=1",
				"Dalledex.Menu.OptionMenuToggleSwitch@OptionMenuRoot/MainContent/NotificationGroup/Toggle_AOffer>OnChangeToggle#_toggleID=2",
				"Dalledex.Menu.OptionMenuToggleSwitch@OptionMenuRoot/MainContent/NotificationGroup/Toggle_Event>OnChangeToggle#_toggleID=3" },

			["TransferMenu"] = new[] { "Dalledex.Menu.SceneTransferMenu@TransferMenu", "TransferMenuData", "!NaviDialog", "@TransferMenuRoot",
				"TransferAnimationController@MainHeader" + Delays,
				// New ID: two passwords, the OK button shows once they match.
				"Dalledex.Menu.TransferMenuPosition@TransferMenuGetID", "TransferAnimationController@TransferMenuGetID/MainContent" + Delays,
				"TransferAnimationController@TransferMenuGetID/MainHomeBtn" + Delays, "TransferAnimationController@TransferMenuGetID/MainBackBtn" + Delays,
				"Dalledex.Menu.TransferMenuCheckPass@TransferMenuGetID/TransBefore", "@TransferMenuGetID/InputWarning",
				"@TransferMenuGetID/TransBefore/PW1DefaultTextFont", "@TransferMenuGetID/TransBefore/PW2DefaultTextFont",
				"UIInput+Dalledex.Menu.TransferMenuInputChange@TransferMenuGetID/TransBefore/InputPW1#InputID=0",
				"UIInput+Dalledex.Menu.TransferMenuInputChange@TransferMenuGetID/TransBefore/InputPW2#InputID=1",
				"Dalledex.Menu.TransferMenuOKBtn@TransferMenuGetID/MainOKButton>BtnClickAnim",
				"Dalledex.Menu.TransferMenuHomeBtn@TransferMenuGetID/MainHomeBtn/GetIDHomeBtn>BtnClickAnim",
				// The ID and password issued.
				"@TransferMenuConfirm", "TransferAnimationController@TransferMenuConfirm/MainContent" + Delays,
				"TransferAnimationController@TransferMenuConfirm/MainHomeBtn" + Delays, "TransferAnimationController@TransferMenuConfirm/MainBackBtn" + Delays,
				"TransferMenuShowID@TransferMenuConfirm/MainContent/TransConfirm",
				"Dalledex.Menu.TransferMenuReturnBtn@TransferMenuConfirm/MainBackBtn/ConfirmReturnBtn>BtnClickAnim",
				"Dalledex.Menu.TransferMenuHomeBtn@TransferMenuConfirm/MainHomeBtn/ConfirmHomeBtn>BtnClickAnim" },

			["WebView"] = new[] { "Dalledex.Webview.SceneWebView@Webview", "Dalledex.Webview.WebViewData" },

			["Skit"] = new[] { "SceneSkit", "SceneSkitCamera" },

			["DebugMenu"] = new[] { "SceneDebugMenu" },
			// Dev screens no scene loads: only `load NAME` opens them.

			["UI_RequestTest"] = new[] { "UI_RequestTest" },

			["ServerSelect"] = new[] { "ServerSelect" },
		};

		/// <summary>An animation controller's start and end times, as set in the scenes.</summary>
		const string Delays = "#_startDelayTime=0.5#_endDelayTime=0.5";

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
		/// "[!]Classes[@Parent/Name][&gt;Handler][#field=value]...": "!" = the object starts inactive; no classes = a plain object; a path
		/// puts it under the named object (made when missing; a path made before gets the classes added); "&gt;Method" or "&gt;Class.Method" = a UIButton whose onClick
		/// runs that method of this object (or of the scene's Class object); "#field=value" sets a field of its classes as the
		/// scene file does (an object field takes the path of an object made before, an array field paths split by ',').
		/// </summary>
		static void Create(string entry, Type[] types)
		{
			var (names, path, inactive, handler) = Parse(entry);
			if (types.Length < names.Length) return;
			int slash = path?.LastIndexOf('/') ?? -1;
			if (path == null || !Made.TryGetValue(path, out var go))
			{
				go = SceneBuilder.Create(types.FirstOrDefault(), path?.Substring(slash + 1));
				types = types.Skip(1).ToArray();
				if (slash >= 0) go.transform.SetParent(Node(path.Substring(0, slash)).transform, false);
				Made[path ?? go.name] = go;
			}
			foreach (var type in types) go.AddComponent(type);
			if (handler != null)
			{
				int dot = handler.LastIndexOf('.');
				var target = dot < 0 ? go.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(handler, Flags) != null)
					: UnityEngine.Object.FindObjectOfType(Resolve(handler.Substring(0, dot)).Single()) as MonoBehaviour;
				go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, handler.Substring(dot + 1)));
			}
			foreach (var set in entry.Split('#').Skip(1)) Assign(go, set.Substring(0, set.IndexOf('=')), set.Substring(set.IndexOf('=') + 1));
			if (inactive) go.SetActive(false);
		}

		static void Assign(GameObject go, string name, string value)
		{
			foreach (var c in go.GetComponents<Component>())
				for (var t = c.GetType(); t != null; t = t.BaseType)
					if (t.GetField(name, Flags | System.Reflection.BindingFlags.DeclaredOnly) is var f && f != null)
					{
						var ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
						Func<string, object> read = v => ft == typeof(GameObject) ? Node(v) : typeof(Component).IsAssignableFrom(ft) ? Node(v).GetComponent(ft)
							: Convert.ChangeType(v, ft, System.Globalization.CultureInfo.InvariantCulture);
						if (!f.FieldType.IsArray) { f.SetValue(c, read(value)); return; }
						var items = value.Split(',');
						var array = Array.CreateInstance(ft, items.Length);
						for (int i = 0; i < items.Length; i++) array.SetValue(read(items[i]), i);
						f.SetValue(c, array);
						return;
					}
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
			entry = entry.Split('#')[0];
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
