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

		/// <summary>Scene name → classes it holds, the root first ("Class@ObjectName", "A+B" = one object). As a scene file
		/// has them, an entry may also name an object inside another ("A+B@Top/Child/Name"; "@Path" a plain one, "!..." an
		/// inactive one, e.g. a holder of prefabs), a button ("Class.Method()@Path": its UIButton runs that method of its
		/// class; "@Path>Class.Method": of the nearest such object above it) and a reference ("Path#field=Path,...": that
		/// field of the object's component points at the other objects or takes those values).</summary>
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

			["BingoMenu"] = new[] { "Dalledex.Menu.SceneBingoMenu@BingoMenu", "BingoMenuData",
				"!DialogCommon@BingoMenu/Dialog", "BingoMenu#_dialog=BingoMenu/Dialog",
				"!DialogCommon@BingoMenuData/Dialog", "BingoMenuData#_dialog=BingoMenuData/Dialog",
				// Prefabs: a bingo card of each type for the list (tapped to open it) and for the card screen.
				"!@BingoMenu/Prefabs", "UIAtlas@BingoMenu/Prefabs/Atlas" }.Concat(new[] { "Quest", "Record", "Event", "RBoss", "PVP" }.SelectMany((card, i) => new[] {
				"Dalledex.Menu.BingoCard@BingoMenu/Prefabs/" + card, "Dalledex.Menu.SelectBingoCard@BingoMenu/Prefabs/Select" + card,
				"@BingoMenu/Prefabs/" + card + "/Card", "@BingoMenu/Prefabs/" + card + "/BingoPlate",
				"BingoMenu/Prefabs/" + card + "#bingo_card_type=" + (i + 1), "BingoMenu/Prefabs/" + card + "#bingoAchieve=0,0,0",
				"BingoMenu/Prefabs/" + card + "#m_label_areaName=BingoMenu/Prefabs/" + card + "/AreaName",
				"BingoMenu/Prefabs/" + card + "#m_label_bingo_achieve=BingoMenu/Prefabs/" + card + "/Easy,BingoMenu/Prefabs/" + card + "/Normal,BingoMenu/Prefabs/" + card + "/Hard",
				"BingoMenu/Prefabs/Select" + card + "#bingoAchieve=0,0,0", "BingoMenu/Prefabs/Select" + card + "#m_label_areaName=BingoMenu/Prefabs/Select" + card + "/AreaName",
				"BingoMenu/Prefabs/Select" + card + "#m_label_bingo_achieve=BingoMenu/Prefabs/Select" + card + "/Easy,BingoMenu/Prefabs/Select" + card + "/Normal,BingoMenu/Prefabs/Select" + card + "/Hard" })).Concat(new[] {
				// The card list, the card screen with its difficulty buttons, the detail window.
				"@BingoMenu/BingoMenuRoot", "Dalledex.Menu.BingoMenuHomeBtn.BtnClickAnim()@BingoMenu/BingoMenuRoot/MainHomeBtn",
				"Dalledex.Menu.BingoMenuHomeBtn.MyPageBtnClickAnim()@BingoMenu/BingoMenuRoot/MainBackBtn",
				"Dalledex.Menu.BingoSortBtn.BtnClickAnim()@BingoMenu/BingoMenuRoot/MainDispSortBtn", "UISprite@BingoMenu/BingoMenuRoot/MainDispSortBtn/SortBtnTitle",
				"BingoMenu/BingoMenuRoot/MainDispSortBtn/SortBtnTitle#mAtlas=BingoMenu/Prefabs/Atlas",
				"Dalledex.Menu.GenerateBingoList+UIPanel+UIScrollView@BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView", "UIGrid@BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView/BingoListGrid",
				"BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView#QuestObj=BingoMenu/Prefabs/Quest", "BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView#RecordObj=BingoMenu/Prefabs/Record",
				"BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView#EventObj=BingoMenu/Prefabs/Event", "BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView#RBossObj=BingoMenu/Prefabs/RBoss",
				"BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView#PVPObj=BingoMenu/Prefabs/PVP",
				"@BingoMenu/BingoMenuSelect", "Dalledex.Menu.GenerateBingoCard@BingoMenu/BingoMenuSelect/MainContent",
				"BingoMenu/BingoMenuSelect/MainContent#QuestObj=BingoMenu/Prefabs/SelectQuest", "BingoMenu/BingoMenuSelect/MainContent#RecordObj=BingoMenu/Prefabs/SelectRecord",
				"BingoMenu/BingoMenuSelect/MainContent#EventObj=BingoMenu/Prefabs/SelectEvent", "BingoMenu/BingoMenuSelect/MainContent#RBossObj=BingoMenu/Prefabs/SelectRBoss",
				"BingoMenu/BingoMenuSelect/MainContent#PVPObj=BingoMenu/Prefabs/SelectPVP",
				"Dalledex.Menu.BingoMenuBtnClick.BtnClickAnim()@BingoMenu/BingoMenuSelect/MainBackBtn",
				"Dalledex.Menu.BingoMenuHomeBtn.BtnClickAnim()@BingoMenu/BingoMenuSelect/MainHomeBtn",
				"Dalledex.Menu.GenerateDetailBingoList+UIScrollView@BingoMenu/BingoMenuSelect/MainList/BingoDetailScrollView",
				"UIGrid@BingoMenu/BingoMenuSelect/MainList/BingoDetailScrollView/BingoDetailListGrid",
				"Dalledex.Menu.BingoMenuShowDetailBtn.OnShowDetailAnim()@BingoMenu/Prefabs/BingoPlateCell", "!@BingoMenu/Prefabs/BingoPlateCell/Complete",
				"BingoMenu/BingoMenuSelect/MainList/BingoDetailScrollView#BingoPlateObj=BingoMenu/Prefabs/BingoPlateCell",
				"Dalledex.Menu.BingoDetailControl+Dalledex.Menu.BingoBtnControl@BingoMenu/BingoMenuDetail/BingoPlate",
				"Dalledex.Menu.BingoMenuCloseBtn.BtnClickAnim()@BingoMenu/BingoMenuDetail/BingoPlate/CloseBtn" }).Concat(Enumerable.Range(1, 9).SelectMany(n => new[] {
				"Dalledex.Menu.BIngoNumBtn.OnSelectBtnAnim()@BingoMenu/BingoMenuDetail/BingoPlate/BingoNumBtn" + n, "BingoMenu/BingoMenuDetail/BingoPlate/BingoNumBtn" + n + "#id=" + n,
				"!@BingoMenu/BingoMenuDetail/BingoPlate/BingoAchieveMark/Achieve" + n })).Concat(Enumerable.Range(1, 6).SelectMany(n => new[] {
				"NumberOfSprites@BingoMenu/BingoMenuDetail/BingoPlate/RewordIcn/Reword" + n + "/R" + n + "Level",
				"BingoMenu/BingoMenuDetail/BingoPlate/RewordIcn/Reword" + n + "/R" + n + "Level#mAtlas=BingoMenu/Prefabs/Atlas" })).ToArray(),

			["MonsterBox"] = new[] { "Dalledex.Menu.SceneMonsterBox@MonsterBox", "MonsterBoxData", "Dalledex.Menu.MonsterMenuBundleLoad@BundleData" },

			["Renrarex"] = new[] { "Dalledex.Renrarex.SceneRenrarex@RenrarexMain", "RenrarexData", "Dalledex.Renrarex.RenrarexBundleLoad@BundleData" },

			["ShakeMenu"] = new[] { "Dalledex.Menu.SceneShakeMenu@UI Root", "Dalledex.Menu.ShakeMenuData+Dalledex.Menu.ShakeMenuCommon@ShakeMenuData",
				"UI Root#_uiRoot=UI Root", "Dalledex.Menu.BlueToothMessage@UI Root/BlueToothMessage", "UI Root#btmObj=UI Root/BlueToothMessage",
				"UI Root#ShakeMenuDataObj=ShakeMenuData", "!DialogCommon@UI Root/Dialog", "UI Root#_dialog=UI Root/Dialog",
				"!DialogCommon@UI Root/ShakeDialog", "UI Root#shakeDialog=UI Root/ShakeDialog", "UI Root/ShakeDialog#_signalObject=UI Root",
				"!DialogCommon@ShakeMenuData/Dialog", "ShakeMenuData#_dialog=ShakeMenuData/Dialog",
				"!@UI Root/Prefabs", "UIAtlas@UI Root/Prefabs/Atlas",
				"!@UI Root/MainContent", "!@UI Root/MainHomeBtn", "!@UI Root/MainBackBtn", "!@UI Root/MainHeader",
				// The top: total shakes, today's gacha and trade counts, a button for each kind of shake.
				"!Dalledex.Menu.ShakeTop@UI Root/MainContent/ShakeTop", "UI Root/MainContent/ShakeTop#ShakeMenuDataObj=ShakeMenuData",
				"UI Root/MainContent/ShakeTop#SceneShakeMenuObj=UI Root" }.Concat(new[] { "Friend", "Gacha", "Trade" }.SelectMany(kind => new[] {
				"@UI Root/MainContent/ShakeTop/" + kind + "Base>Dalledex.Menu.ShakeTop.on" + kind + "Button",
				"UI Root/MainContent/ShakeTop#" + kind + "Base=UI Root/MainContent/ShakeTop/" + kind + "Base" })).Concat(new[] {
				"UI Root/MainContent/ShakeTop#ShakeFriend=UI Root/MainContent/ShakeFriend", "UI Root/MainContent/ShakeTop#ShakeGacha=UI Root/MainContent/ShakeGacha",
				"UI Root/MainContent/ShakeTop#ShakeTrade=UI Root/MainContent/ShakeTradeSet", "UI Root#ShakeTopObj=UI Root/MainContent/ShakeTop",
				// Shake for a friend: shake, the partners found, the partner's window.
				"!Dalledex.Menu.ShakeFriend@UI Root/MainContent/ShakeFriend", "@UI Root/MainContent/ShakeFriend/ShakeBtn>Dalledex.Menu.ShakeFriend.onShakeButton",
				"@UI Root/MainContent/ShakeFriend/BackBtn>Dalledex.Menu.ShakeFriend.onBackButton", "@UI Root/MainContent/ShakeFriend/HomeBtn>Dalledex.Menu.ShakeFriend.onHomeButton",
				"UI Root/MainContent/ShakeFriend#BackButton=UI Root/MainContent/ShakeFriend/BackBtn", "UI Root/MainContent/ShakeFriend#HomeButton=UI Root/MainContent/ShakeFriend/HomeBtn",
				"UI Root/MainContent/ShakeFriend#SceneShakeMenuObj=UI Root", "UI Root/MainContent/ShakeFriend#ShakeTop=UI Root/MainContent/ShakeTop",
				"UI Root/MainContent/ShakeFriend#BTMassageObj=UI Root/BlueToothMessage",
				"UI Root/MainContent/ShakeFriend#ShakeFriendSearchList=UI Root/MainContent/ShakeFriendSearchList",
				"!Dalledex.Menu.ShakeFriendConnectWindow@UI Root/MainContent/ShakeFriendConnectWindow",
				"@UI Root/MainContent/ShakeFriendConnectWindow/OkBtn>Dalledex.Menu.ShakeFriendConnectWindow.onOkButton",
				"@UI Root/MainContent/ShakeFriendConnectWindow/CancelBtn>Dalledex.Menu.ShakeFriendConnectWindow.onCancelButton",
				"UI Root/MainContent/ShakeFriendConnectWindow#OkButton=UI Root/MainContent/ShakeFriendConnectWindow/OkBtn",
				"UI Root/MainContent/ShakeFriendConnectWindow#CancelButton=UI Root/MainContent/ShakeFriendConnectWindow/CancelBtn",
				"UI Root/MainContent/ShakeFriendConnectWindow#BackButton=UI Root/MainContent/ShakeFriend/BackBtn",
				"UI Root/MainContent/ShakeFriendConnectWindow#HomeButton=UI Root/MainContent/ShakeFriend/HomeBtn",
				"UI Root/MainContent/ShakeFriendConnectWindow#ShakeFriend=UI Root/MainContent/ShakeFriend",
				"UI Root/MainContent/ShakeFriendConnectWindow#BTMassageObj=UI Root/BlueToothMessage",
				"UI Root/MainContent/ShakeFriendConnectWindow#SceneShakeMenuObj=UI Root" })
				.Concat(ShakePartner("UI Root/MainContent/ShakeFriendConnectWindow/FriendBase"))
				.Concat(new[] { "UI Root/MainContent/ShakeFriendConnectWindow#FriendBase=UI Root/MainContent/ShakeFriendConnectWindow/FriendBase" })
				.Concat(ShakeSearchList("Friend")).Concat(new[] {
				// The shake gacha: shake, the partners found, the partner's window, the draw.
				"!Dalledex.Menu.ShakeGacha@UI Root/MainContent/ShakeGacha", "@UI Root/MainContent/ShakeGacha/ShakeBtn>Dalledex.Menu.ShakeGacha.onShakeButton",
				"@UI Root/MainContent/ShakeGacha/BackBtn>Dalledex.Menu.ShakeGacha.onBackButton", "@UI Root/MainContent/ShakeGacha/HomeBtn>Dalledex.Menu.ShakeGacha.onHomeButton",
				"UI Root/MainContent/ShakeGacha#BackButton=UI Root/MainContent/ShakeGacha/BackBtn", "UI Root/MainContent/ShakeGacha#HomeButton=UI Root/MainContent/ShakeGacha/HomeBtn",
				"UI Root/MainContent/ShakeGacha#SceneShakeMenuObj=UI Root", "UI Root/MainContent/ShakeGacha#ShakeMenuDataObj=ShakeMenuData",
				"UI Root/MainContent/ShakeGacha#ShakeTop=UI Root/MainContent/ShakeTop", "UI Root/MainContent/ShakeGacha#BTMassageObj=UI Root/BlueToothMessage",
				"UI Root/MainContent/ShakeGacha#ShakeGachaSearchList=UI Root/MainContent/ShakeGachaSearchList",
				"UI Root/MainContent/ShakeGacha#ShakeGachaConnectWindow=UI Root/MainContent/ShakeGachaConnectWindow",
				"UI Root#ShakeGachaObj=UI Root/MainContent/ShakeGacha", "UI Root#ShakeGachaFriendObj=UI Root/MainContent/ShakeGachaSearchList",
				"UI Root#ShakeGachaConnectWindowObj=UI Root/MainContent/ShakeGachaConnectWindow",
				"!Dalledex.Menu.ShakeGachaConnectWindow@UI Root/MainContent/ShakeGachaConnectWindow",
				"@UI Root/MainContent/ShakeGachaConnectWindow/OkBtn>Dalledex.Menu.ShakeGachaConnectWindow.onOkButton",
				"@UI Root/MainContent/ShakeGachaConnectWindow/CancelBtn>Dalledex.Menu.ShakeGachaConnectWindow.onCancelButton",
				"UI Root/MainContent/ShakeGachaConnectWindow#OkButton=UI Root/MainContent/ShakeGachaConnectWindow/OkBtn",
				"UI Root/MainContent/ShakeGachaConnectWindow#CancelButton=UI Root/MainContent/ShakeGachaConnectWindow/CancelBtn",
				"UI Root/MainContent/ShakeGachaConnectWindow#BackButton=UI Root/MainContent/ShakeGacha/BackBtn",
				"UI Root/MainContent/ShakeGachaConnectWindow#HomeButton=UI Root/MainContent/ShakeGacha/HomeBtn",
				"UI Root/MainContent/ShakeGachaConnectWindow#ShakeGacha=UI Root/MainContent/ShakeGacha",
				"UI Root/MainContent/ShakeGachaConnectWindow#BTMassageObj=UI Root/BlueToothMessage",
				"UI Root/MainContent/ShakeGachaConnectWindow#SceneShakeMenuObj=UI Root", "UI Root/MainContent/ShakeGachaConnectWindow#ShakeMenuDataObj=ShakeMenuData",
				"UI Root/MainContent/ShakeGachaConnectWindow#FriendBase=UI Root/MainContent/ShakeGachaConnectWindow/FriendBase",
				"UI Root/MainContent/ShakeGachaConnectWindow#ShakeGachaDirectObj=UI Root/MainContent/ShakeGachaDirect",
				"UI Root/MainContent/ShakeGachaConnectWindow#shakeGachaDirectCreate=UI Root/MainContent/ShakeGachaDirect",
				"!Dalledex.Menu.ShakeRenrarexDirectCreate@UI Root/MainContent/ShakeGachaDirect", "UI Root/MainContent/ShakeGachaDirect#ShakeMenuObj=UI Root",
				"UI Root/MainContent/ShakeGachaDirect#ShakeMenuDataObj=ShakeMenuData", "UI Root/MainContent/ShakeGachaDirect#ShakeGachaDirectObj=UI Root/MainContent/ShakeGachaDirect" })
				.Concat(ShakePartner("UI Root/MainContent/ShakeGachaConnectWindow/FriendBase")).Concat(ShakeSearchList("Gacha")).ToArray(),

			["FriendMenu"] = new[] { "Dalledex.Menu.SceneFriendMenu@FriendMenu", "FriendMenuData+Dalledex.Menu.FriendMenuCommon",
				"!DialogCommon@FriendMenu/Dialog", "FriendMenu#_dialog=FriendMenu/Dialog",
				"!DialogCommon@FriendMenuData/Dialog", "FriendMenuData#_dialog=FriendMenuData/Dialog",
				// Prefabs: a friend cell, a request cell (accept and deny buttons), the profile shown in the detail views.
				"!@FriendMenu/Prefabs", "Dalledex.Menu.FriendMenuListBtnClick.FriendListInGameDetailBtnClickAnim()@FriendMenu/Prefabs/FriendCell",
				"Dalledex.Menu.FriendRequestListBtnClick.AceptRequestAnim()@FriendMenu/Prefabs/FriendRequestCell/AcceptBtn",
				"Dalledex.Menu.FriendRequestListBtnClick.DeniedRequestAnim()@FriendMenu/Prefabs/FriendRequestCell/DenyBtn",
				"@FriendMenu/Prefabs/FriendInfo/FriendMonsterICN", "UISprite@FriendMenu/Prefabs/FriendInfo/FriendRANK",
				"UISprite@FriendMenu/Prefabs/FriendCell/FriendListCellRank", "UISprite@FriendMenu/Prefabs/FriendRequestCell/FriendListCellRank",
				"NumberOfSprites@FriendMenu/Prefabs/FriendInfo/FriendMonsterLevel", "NumberOfSprites@FriendMenu/Prefabs/FriendCell/FriendListCellFriendLevel",
				"NumberOfSprites@FriendMenu/Prefabs/FriendRequestCell/FriendListCellFriendLevel", "UIAtlas@FriendMenu/Prefabs/Atlas", "FriendMenu/Prefabs/FriendInfo/FriendRANK#mAtlas=FriendMenu/Prefabs/Atlas",
				"FriendMenu/Prefabs/FriendCell/FriendListCellRank#mAtlas=FriendMenu/Prefabs/Atlas",
				"FriendMenu/Prefabs/FriendRequestCell/FriendListCellRank#mAtlas=FriendMenu/Prefabs/Atlas",
				"FriendMenu/Prefabs/FriendInfo/FriendMonsterLevel#mAtlas=FriendMenu/Prefabs/Atlas",
				"FriendMenu/Prefabs/FriendCell/FriendListCellFriendLevel#mAtlas=FriendMenu/Prefabs/Atlas",
				"FriendMenu/Prefabs/FriendRequestCell/FriendListCellFriendLevel#mAtlas=FriendMenu/Prefabs/Atlas",
				// Panels: the request list is up while the scene loads, the others wait to be opened.
				"!@FriendMenu/FriendMenuRoot", "Dalledex.Menu.FriendMenuBtnClick.FriendListBtnClickAnim()@FriendMenu/FriendMenuRoot/FriendListBtn",
				"Dalledex.Menu.FriendMenuBtnClick.FriendRequestListBtnClickAnim()@FriendMenu/FriendMenuRoot/FriendRequestListBtn",
				"Dalledex.Menu.FriendMenuBtnClick.FriendSerchBtnClickAnim()@FriendMenu/FriendMenuRoot/FriendSearchBtn",
				"Dalledex.Menu.FriendMenuBackBtn.BtnClickAnim()@FriendMenu/FriendMenuRoot/MainBackBtn",
				"Dalledex.Menu.FriendMenuHomeBtn.BtnClickAnim()@FriendMenu/FriendMenuRoot/MainHomeBtn",
				"!@FriendMenu/FriendListInGame", "FriendMenuInGameUIList@FriendMenu/FriendListInGame/MainContent/InGameFriendListNum",
				"@FriendMenu/FriendListInGame/MainContent/InGameFriendListNum/InGameFriendListNowListFont",
				"@FriendMenu/FriendListInGame/MainContent/InGameFriendListNum/InGameFriendListMaxListFont",
				"@FriendMenu/FriendListInGame/MainContent/FriendInfoFont",
				"Dalledex.Menu.GenerateFriendList+UIGrid@FriendMenu/FriendListInGame/MainContent/FriendListInGameScrollView/FriendListInGameGrid",
				"FriendMenu/FriendListInGame/MainContent/FriendListInGameScrollView/FriendListInGameGrid#CellSpriteObj=FriendMenu/Prefabs/FriendCell",
				"Dalledex.Menu.FriendMenuBtnClick.FriendRequestListTabBtnClickAnim()@FriendMenu/FriendListInGame/RequestListTab",
				"Dalledex.Menu.FriendMenuBtnClick.FriendSearchTabBtnClickAnim()@FriendMenu/FriendListInGame/SearchTab",
				"Dalledex.Menu.FriendMenuBtnClick.ReturnFriendMenuBtnClickAnim()@FriendMenu/FriendListInGame/MainBackBtn",
				"!@FriendMenu/FriendDetailInGame", "Dalledex.Menu.FriendDetailInGame@FriendMenu/FriendDetailInGame/MainContent/FriendDetailInGameContents",
				"FriendMenu/FriendDetailInGame/MainContent/FriendDetailInGameContents#FriendSpriteObj=FriendMenu/Prefabs/FriendInfo",
				"Dalledex.Menu.FriendRejectBtn.BtnClickAnim()@FriendMenu/FriendDetailInGame/MainContent/FriendRemoveBtn",
				"Dalledex.Menu.FriendMenuBtnClick.ReturnFriendInGameListBtnClickAnim()@FriendMenu/FriendDetailInGame/MainBackBtn",
				"FriendRequestListUI@FriendMenu/FriendRequestList/MainContent/FriendRequestListFrame/FriendRequestListNum",
				"@FriendMenu/FriendRequestList/MainContent/FriendRequestListFrame/FriendRequestListNum/FriendRequestListNowFont",
				"@FriendMenu/FriendRequestList/MainContent/FriendRequestListFrame/FriendRequestListNum/FriendRequestListMaxFont",
				"@FriendMenu/FriendRequestList/MainContent/FriendRequestInfoFont", "@FriendMenu/FriendRequestList/MainContent/FriendRequestNoFont",
				"Dalledex.Menu.GenerateFriendRequestList+UIGrid@FriendMenu/FriendRequestList/MainContent/FriendRequestListScrollView/FriendRequestListGrid",
				"FriendMenu/FriendRequestList/MainContent/FriendRequestListScrollView/FriendRequestListGrid#CellSpriteObj=FriendMenu/Prefabs/FriendRequestCell",
				"Dalledex.Menu.FriendAllDeniedBtn.DeniedAllRequestAnim()@FriendMenu/FriendRequestList/MainCancelBtn/RejectButton",
				"Dalledex.Menu.FriendMenuBtnClick.FriendListTabBtnClickAnim()@FriendMenu/FriendRequestList/FriendListTab",
				"Dalledex.Menu.FriendMenuBtnClick.ReturnFriendMenuBtnClickAnim()@FriendMenu/FriendRequestList/MainBackBtn",
				"!@FriendMenu/FriendSearch", "Dalledex.Menu.FriendMenuSearchUI@FriendMenu/FriendSearch/MainContent/MyIDFont",
				"@FriendMenu/FriendSearch/MainContent/DefaultText1Font", "@FriendMenu/FriendSearch/MainContent/DefaultText2Font",
				"UIInput+Dalledex.Menu.FriendMenuInputChange@FriendMenu/FriendSearch/MainContent/InputFriendID",
				"Dalledex.Menu.FriendIDInputBtnClick.BtnClickAnim()@FriendMenu/FriendSearch/MainContent/SearchBtn",
				"Dalledex.Menu.FriendMenuBtnClick.ReturnFriendMenuBtnClickAnim()@FriendMenu/FriendSearch/MainBackBtn",
				"!@FriendMenu/FriendSearchResult", "Dalledex.Menu.FriendMenuSearchResultUI@FriendMenu/FriendSearchResult/MainContent/FriendSearchResultContents",
				"FriendMenu/FriendSearchResult/MainContent/FriendSearchResultContents#FriendSpriteObj=FriendMenu/Prefabs/FriendInfo",
				"Dalledex.Menu.FriendRequestBtnClick.FriendRequestSendBtnClickAnim()@FriendMenu/FriendSearchResult/MainContent/FriendRequestSendBtn",
				"Dalledex.Menu.FriendMenuBackBtn.FriendSearchClickAnim()@FriendMenu/FriendSearchResult/MainBackBtn",
				// Warnings: a dialog whose answer goes to the warning's own class, or buttons of their own.
				"!Dalledex.Menu.WarningSendFriendRequest@FriendMenu/WarningSendFriendRequest", "DialogCommon@FriendMenu/WarningSendFriendRequest/Dialog",
				"FriendMenu/WarningSendFriendRequest/Dialog#_signalObject=FriendMenu/WarningSendFriendRequest",
				"!Dalledex.Menu.WarningFriendRemoveConfirm@FriendMenu/WarningFriendRemoveConfirm", "DialogCommon@FriendMenu/WarningFriendRemoveConfirm/Dialog",
				"FriendMenu/WarningFriendRemoveConfirm/Dialog#_signalObject=FriendMenu/WarningFriendRemoveConfirm",
				"!Dalledex.Menu.WarningFriendRejectConfirm@FriendMenu/WarningFriendRejectConfirm", "DialogCommon@FriendMenu/WarningFriendRejectConfirm/Dialog",
				"FriendMenu/WarningFriendRejectConfirm/Dialog#_signalObject=FriendMenu/WarningFriendRejectConfirm",
				"!Dalledex.Menu.WarningMaxFriend@FriendMenu/WarningMaxFriend", "DialogCommon@FriendMenu/WarningMaxFriend/Dialog",
				"FriendMenu/WarningMaxFriend/Dialog#_signalObject=FriendMenu/WarningMaxFriend",
				"!@FriendMenu/WarningFriendAgreementConfirm", "DialogCommon@FriendMenu/WarningFriendAgreementConfirm/Dialog",
				"Dalledex.Menu.FriendMenuWarningBtn.OnWarningAceptRequestAnim()@FriendMenu/WarningFriendAgreementConfirm/AgreeBtn",
				"Dalledex.Menu.FriendMenuWarningBtn.OnWarningCancelAceptRequestAnim()@FriendMenu/WarningFriendAgreementConfirm/AgreeCancelBtn",
				"!@FriendMenu/WarningAllRequestRejectConfirm", "DialogCommon@FriendMenu/WarningAllRequestRejectConfirm/Dialog",
				"Dalledex.Menu.FriendMenuWarningBtn.OnWarningAllDeniedRequestAnim()@FriendMenu/WarningAllRequestRejectConfirm/AllDenyBtn",
				"Dalledex.Menu.FriendMenuWarningBtn.OnWarningCancelAllDeniedRequestAnim()@FriendMenu/WarningAllRequestRejectConfirm/AllDenyCancelBtn" },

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

		/// <summary>ShakeMenu: a partner's card (name, comment, level, last login, leader icon, rank, leader level).</summary>
		static IEnumerable<string> ShakePartner(string path) => new[] { "@" + path, "UISprite@" + path + "/FriendListCellRank",
			"NumberOfSprites@" + path + "/FriendListCellFriendLevel", path + "/FriendListCellRank#mAtlas=UI Root/Prefabs/Atlas",
			path + "/FriendListCellFriendLevel#mAtlas=UI Root/Prefabs/Atlas" };

		/// <summary>ShakeMenu: the partners a shake of that kind found, a row each (tapped to link with that partner).</summary>
		static IEnumerable<string> ShakeSearchList(string kind)
		{
			string list = "UI Root/MainContent/Shake" + kind + "SearchList", row = "UI Root/Prefabs/" + kind + "Row";
			return new[] { "!Dalledex.Menu.ShakeGachaSearchList@" + list, "Dalledex.Menu.ShakeSelectFriend.onFriendButton()@" + row }
				.Concat(ShakePartner(row).Skip(1)).Concat(new[] { list + "#FriendBasepr=" + row, list + "#ShakeMenuDataObj=ShakeMenuData",
				list + "#BTMassageObj=UI Root/BlueToothMessage", list + "#ShakeTop=UI Root/MainContent/ShakeTop", list + "#ShakeGacha=UI Root/MainContent/ShakeGacha",
				list + "#ShakeTradeSet=UI Root/MainContent/ShakeTradeSet", list + "#ShakeFriend=UI Root/MainContent/ShakeFriend",
				list + "#ShakeGachaConnectWindow=UI Root/MainContent/ShakeGachaConnectWindow", list + "#ShakeTradeConnectWindow=UI Root/MainContent/ShakeTradeConnect",
				list + "#ShakeFriendConnectWindow=UI Root/MainContent/ShakeFriendConnectWindow",
				"@" + list + "/BackBtn>Dalledex.Menu.ShakeGachaSearchList.onBackButton", "@" + list + "/HomeBtn>Dalledex.Menu.ShakeGachaSearchList.onHomeButton" });
		}

		static readonly Type[] GameTypes = typeof(GameConfig).Assembly.GetTypes().Concat(typeof(UIButton).Assembly.GetTypes()).ToArray();

		/// <summary>Registers a builder for every scene name of the table.</summary>
		public static void Register()
		{
			foreach (var scene in Table)
			{
				var entries = scene.Value;
				EngineLoop.RegisterScene(scene.Key, () => Build(entries));
			}
		}

		/// <summary>The top-level objects of the scene being built, by name.</summary>
		static readonly Dictionary<string, Transform> Made = new Dictionary<string, Transform>();

		static void Build(string[] entries)
		{
			Made.Clear();
			foreach (var entry in Persistent)
			{
				var types = Resolve(entry);
				if (types.Length > 0 && UnityEngine.Object.FindObjectOfType(types[0]) == null) Create(entry, types, true);
			}
			foreach (var entry in entries.Where(e => !e.Contains('='))) Create(entry.TrimStart('!'), Resolve(entry.TrimStart('!')), entry[0] != '!');
			foreach (var entry in entries.Where(e => e.Contains('='))) Link(entry);
		}

		static void Create(string entry, Type[] types, bool active)
		{
			int gt = entry.IndexOf('>');
			string handler = gt < 0 ? null : entry.Substring(gt + 1);
			if (gt >= 0) entry = entry.Substring(0, gt);
			int at = entry.IndexOf('@');
			string path = at < 0 ? null : entry.Substring(at + 1);
			if (types.Length == 0 && path == null) return;
			int slash = path == null ? -1 : path.LastIndexOf('/');
			var go = types.Length > 0 ? SceneBuilder.Create(types[0], slash < 0 ? path : path.Substring(slash + 1))
				: slash >= 0 ? Path(path).gameObject : new GameObject(path);
			for (int i = 1; i < types.Length; i++) go.AddComponent(types[i]);
			if (slash >= 0 && types.Length > 0) go.transform.SetParent(Path(path.Substring(0, slash)), false);
			if (slash < 0) Made[go.name] = go.transform;
			var names = (at >= 0 ? entry.Substring(0, at) : entry).Split('+', StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < names.Length && i < types.Length; i++)
				if (names[i].EndsWith("()"))
				{
					var button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
					button.onClick.Add(new EventDelegate((MonoBehaviour)go.GetComponent(types[i]), names[i].Substring(names[i].LastIndexOf('.') + 1).TrimEnd('(', ')')));
				}
			if (handler != null)
			{
				// "Path>Class.Method": the button runs that method of the nearest such object above it (else the scene's).
				int dot = handler.LastIndexOf('.');
				var type = Resolve(handler.Substring(0, dot)).Single();
				var target = go.GetComponentsInParent(type, true).FirstOrDefault()
					?? Made.Values.SelectMany(t => t.GetComponentsInChildren(type, true)).FirstOrDefault();
				(go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>()).onClick.Add(new EventDelegate((MonoBehaviour)target, handler.Substring(dot + 1)));
			}
			if (types.Contains(typeof(DialogCommon))) Dialog((DialogCommon)go.GetComponent(typeof(DialogCommon)));
			if (!active) go.SetActive(false);
		}

		/// <summary>The dialog prefab's parts: the base with its open and close tweens, the Yes and No buttons.</summary>
		static void Dialog(DialogCommon d)
		{
			GameObject Part(string field, string name)
			{
				var part = d.transform.Find(name).gameObject;
				typeof(DialogCommon).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(d, part);
				return part;
			}
			var goBase = Part("_goBase", "Base");
			foreach (var tag in new[] { "OnOpen", "OnClose" })
			{
				var tween = goBase.AddComponent<TweenScale>();
				tween.tweenTagId = tag;
				tween.duration = 0.2f;
				tween.enabled = false;
				tween.onFinished.Add(new EventDelegate(d, tag == "OnOpen" ? "OnTweenOpenFinished" : "OnTweenCloseFinished"));
			}
			Part("_goYes", "YesBtn").AddComponent<UIButton>().onClick.Add(new EventDelegate(d, "OnYesBtnClick"));
			Part("_goNo", "NoBtn").AddComponent<UIButton>().onClick.Add(new EventDelegate(d, "OnNoBtnClick"));
		}

		/// <summary>The object at "Top/Child/...": Top is a top-level object, the rest is found (or made) under it.</summary>
		static Transform Path(string path)
		{
			int slash = path.IndexOf('/');
			var top = Made[slash < 0 ? path : path.Substring(0, slash)];
			return slash < 0 ? top : top.Find(path.Substring(slash + 1));
		}

		/// <summary>"Path#field=Path,...": the field of the object's component points at those objects (or takes those values).</summary>
		static void Link(string entry)
		{
			int hash = entry.IndexOf('#'), eq = entry.IndexOf('=');
			string field = entry.Substring(hash + 1, eq - hash - 1);
			var values = entry.Substring(eq + 1).Split(',');
			foreach (var c in Path(entry.Substring(0, hash)).GetComponents<MonoBehaviour>())
				for (var t = c.GetType(); t != null; t = t.BaseType)
				{
					var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					if (f == null) continue;
					var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					var array = Array.CreateInstance(type, values.Length);
					for (int i = 0; i < values.Length; i++)
						array.SetValue(type.IsPrimitive || type == typeof(string) ? Convert.ChangeType(values[i], type, System.Globalization.CultureInfo.InvariantCulture)
							: type == typeof(GameObject) ? Path(values[i]).gameObject : (object)Path(values[i]).GetComponent(type), i);
					f.SetValue(c, f.FieldType.IsArray ? array : array.GetValue(0));
					return;
				}
		}

		static Type[] Resolve(string entry)
		{
			if (entry.Contains('>')) entry = entry.Substring(0, entry.IndexOf('>'));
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
