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
		/// <summary>Made before any scene, kept across loads (SingletonBase/UniqueComponent finds them); the prefabs after
		/// one ("~…" and what lies under them) come with it.</summary>
		static readonly string[] Persistent = { "Director", "gv", "Dalledex.Network.RegularHttpRequest",
			"Dalledex.Engine.AssetsController", "Dalledex.Battle.BattleController", "GemGoogleIABEvent+GemShopLoad{_warningShopError=/WarningShopError}",
			"~^WarningBtnShopError@WarningShopError{_dialogBase=Dialog}",
			"DialogCommon@WarningShopError/Dialog{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message;_signalObject=/WarningShopError}",
			"TweenScale@WarningShopError/Dialog/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
			"TweenScale@WarningShopError/Dialog/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
			"@WarningShopError/Dialog/Base/YesBt>DialogCommon.OnYesBtnClick" };

		/// <summary>The dialogs and overlay every scene root (SceneDalledexBase) points at, one each, as a scene file has them
		/// (the loading cover sits under the scene's UI root, where GemShopLoad looks for it).</summary>
		static readonly string[] Dialogs = { "!DialogCommon{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message}",
			"TweenScale@DialogCommon/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
			"TweenScale@DialogCommon/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
			"@DialogCommon/Base/YesBt>DialogCommon.OnYesBtnClick", "@DialogCommon/Base/NoBt>DialogCommon.OnNoBtnClick",
			"!NaviDialog{_messageBox=MessageBox;_mask=Mask}", "@NaviDialog/Mask>NaviDialog.OnDecideClicked", "NaviMessageBox@NaviDialog/MessageBox{_decideButton=DecideBt;_cancelButton=CancelBt;_inputName=InputName}",
			"UIInput@NaviDialog/MessageBox/InputName{label=Label;onChange=>NaviMessageBox.onInputEnd}", "@NaviDialog/MessageBox/DecideBt>NaviDialog.OnDecideClicked", "@NaviDialog/MessageBox/CancelBt>NaviDialog.OnCancelClicked",
			"Dalledex.UI.UIOverlay" };

		/// <summary>Scene name → classes it holds, the root first ("Class@ObjectName", "A+B" = one object).</summary>
		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
			["Boot"] = new[] { "Dalledex.Menu.SceneBoot{_uiLoading=UILoading}", "Dalledex.UI.UILoading@SceneBoot/UILoading", "BootWebView" }.Concat(Dialogs).ToArray(),

			["TitleMenu"] = new[] { "Dalledex.Menu.SceneTitleMenu@TitleMenu{_uiLoading=UILoading}", "Dalledex.UI.UILoading@TitleMenu/UILoading", "TitleMenuData",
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
				"Dalledex.Menu.WarningTransfer", "Dalledex.Menu.WarningNoInput" }.Concat(Dialogs).ToArray(),

			["TitleMovie"] = new[] { "Dalledex.Movie.SceneTitleMovie@TitleMenu{_uiLoading=UILoading}", "Dalledex.UI.UILoading@TitleMenu/UILoading", "@TitleMenuRoot", "Dalledex.Movie.TitleMovie@TitleMenuMovie" }.Concat(Dialogs).ToArray(),

			["HomeMenu"] = new[] { "Dalledex.Menu.HomeMenu@Scene{_uiLoading=UILoading;m_headerIn=Header;m_homeCamera=Camera;m_presentBt=PresentBt;m_messageBt=MessageBt}",
				"Dalledex.UI.UILoading@Scene/UILoading", "Camera@Scene/Camera", "HeaderAreaUpdate+TweenPosition@Scene/Header",
				"@Scene/QuestBt>Dalledex.Menu.HomeMenu.OnClickQuest", "@Scene/MonsterBt>Dalledex.Menu.HomeMenu.OnClickMonster",
				"@Scene/GachaBt>Dalledex.Menu.HomeMenu.OnClickGacha", "@Scene/MyPageBt>Dalledex.Menu.HomeMenu.OnClickMyPage",
				"@Scene/PresentBt>Dalledex.Menu.HomeMenu.OnClickPresent", "@Scene/MessageBt>Dalledex.Menu.HomeMenu.OnClickMessage",
				"PresentBox{m_presentSort=PresentScroll/PresentGrid;m_presentDialog=PresentDialog;m_getAllPresentBt=GetAllBt;m_getNoMonsterBt=GetNoMonsterBt;m_camera=/Scene/Camera;m_scrollPanel=PresentScroll}",
				"QuestAnimationController@PresentBox/m_presentButton{_endDelayTime=0.3}", "QuestAnimationController@PresentBox/m_presentBoxFrame{_endDelayTime=0.3}",
				"PresentSort@PresentBox/PresentScroll/PresentGrid{prefab_PresentData=/PresentData;_PresentScrollView=/PresentBox/PresentScroll}",
				"~PresentData{label_description=Description1,Description2}",
				"@PresentBox/GetAllBt>PresentBox.OnClickAllPresent", "@PresentBox/GetNoMonsterBt>PresentBox.OnClickAllMonster",
				"@PresentBox/PresentHomeBt>PresentBox.OnClickHome", "PresentDialog@PresentBox/PresentDialog", "@PresentBox/PresentDialog/PresentOKBt>PresentBox.OnClickDialogOK",
				"MessageBoxMain{m_messageSort=MessageScroll/MessageGrid;m_messageDialog=MessageDialog;m_MessageGrid=MessageDialog/MessageScrolView/MessageGrid;m_BackButton=BackBt}",
				"QuestAnimationController@MessageBoxMain/m_messageButton{_endDelayTime=0.3}", "QuestAnimationController@MessageBoxMain/m_messageBoxFrame{_endDelayTime=0.3}",
				"MessageSort@MessageBoxMain/MessageScroll/MessageGrid{prefab_MessageData=/MessageData;_MessageScrollView=/MessageBoxMain/MessageScroll}",
				"~MessageData{label_description=Description1,Description2}", "~@MessageLine", "~@MessageBlankLine",
				"@MessageBoxMain/BackBt>MessageBoxMain.OnClickBack", "@MessageBoxMain/MessageHomeBt>MessageBoxMain.OnClickHome",
				"!MessageDialog@MessageBoxMain/MessageDialog{prefab_message=/MessageLine;prefab_line=/MessageBlankLine;messageScrolView=MessageScrolView;messageGrid=MessageScrolView/MessageGrid}",
				"@MessageBoxMain/MessageDialog/MessageOKBt>MessageBoxMain.OnClickDialogOK",
				"HomeBanner{bannerPref=/HomeBannerData}", "~HomeBannerData>OnClickBanner",
				"HomeWebView{normalViewObj=WebView;normalViewContens=WebView/WebViewContents;normalWindow=WebView/WebViewWindow}",
				"Dalledex.Webview.WindowAnimation+TweenPosition@HomeWebView/WebView/WebViewWindow", "Dalledex.Webview.WebViewContets@HomeWebView/WebView/WebViewContents",
				"Dalledex.Webview.WebViewCloseBtn+BoxCollider+UIWidget@HomeWebView/WebView/WebViewWindow/WebViewCloseBtn>BtnClickAnim",
				"FromHomeTween+TweenPosition", "BingoGetData", "@BingoGetData/BingoGetWindow/OKBtn", "BingoBundleLoad@BundleData", "RaidMenuData" }.Concat(Dialogs).ToArray(),

			["MyPage"] = new[] { "Dalledex.Menu.MyPage", "ItemBox", "MessageBoxMain", "SceneUserMenu", "HomeWebView" },

			["QuestMenu"] = new[] { "QuestMenu", "QuestBundleLoad@BundleLoader", "RaidMenuData" },

			["SortieMenu"] = new[] { "Dalledex.Sortie.SceneSortieMenu@SortieMain", "SortieData", "Dalledex.Sortie.SortieBundleLoad@BundleData" },

			["Battle"] = new[] { "SceneBattle" },

			["ResultMenu"] = new[] { "Dalledex.Menu.SceneResultMenu@ResultMenu", "Dalledex.Menu.ResultMenuData" },

			["BingoGet"] = new[] { "Dalledex.BingoGet.SceneBingoGet@BingoGet", "BingoGetData", "BingoBundleLoad@BundleData" },

			["BingoMenu"] = new[] { "Dalledex.Menu.SceneBingoMenu@BingoMenu", "BingoMenuData" },

			["MonsterBox"] = new[] { "Dalledex.Menu.SceneMonsterBox@MonsterBox{_uiLoading=UILoading;_illustratedIconCreate=/IllustratedSel/MainContent/IllustratedScroll/IllustratedIconCreate;"
					+ "_sellPanelObj=/SellMonster/MainContent/SellPanel;_powerUpMatPanelObj=/PowerUpMatSel/MainContent/MatPanel;_skillUpMatPanelObj=/SkillUpMatSel/MainContent/MatPanel;"
					+ "_powerUpSelConSetIcon=/PowerUpSelConfirm/SelConInfo;_warningObjList=/WarningSell,/WarningSellRare,/WarningPowerUpRare,/WarningSkillUpRare,/WarningNoMonster,/WarningCostOver}",
				"Dalledex.UI.UILoading@MonsterBox/UILoading", "MonsterBoxData+Dalledex.Menu.MonsterBoxCommon", "Dalledex.Menu.MonsterMenuBundleLoad@BundleData",
				"@MonsterBoxRoot", "@PartyDetails", "@MemberSel", "@MemberBackBg", "@MemberChange", "@MonsterDetails", "@PowerUpBaseSel", "@PowerUpSelConfirm",
				"@PowerUpConfirm", "@PowerUpDirect", "@PowerUpMatSel", "@PowerUpResult", "@EvolveBaseSel", "@EvolveConfirm", "@EvolveDirect", "@EvolveResult",
				"@SellMonster", "@EvolveItemBox", "@MonsterList", "@SkillUpBaseSel", "@SkillUpConfirm", "@SkillUpMatSel", "@SkillUpDirect", "@SkillUpResult",
				"@IllustratedSel", "*Dalledex.Menu.MonsterBoxMainContent{_startDelayTime=0.3;_endDelayTime=0.3}", "*NguiSimpleDigit{_numbers=0,1,2,3,4,5,6,7,8,9}",
				"Dalledex.Menu.HeaderAreaUpdate@MonsterBox/_headerBtnObj/HeaderArea", "Dalledex.Menu.MonsterHomeBtn@MonsterBox/_homeBtnObj/HomeBtn>OnHomeBtnClick",
				"Dalledex.Menu.MonsterBoxHaveNumChange@MonsterBoxRoot/MainContent/MonsterHaveNum",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterBoxRoot/MainContent/PartyBtn>PartyDetailsBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterBoxRoot/MainContent/PowerUpBtn>ReturnPowerUpSelBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterBoxRoot/MainContent/EvolveBtn>ReturnEvolveBaseSelBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterBoxRoot/MainContent/SkillUpBtn>ReturnSkillUpBaseSelBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterBoxRoot/MainContent/SellBtn>ReturnSellMonsterBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterBoxRoot/MainContent/ListBtn>ReturnMonsterListBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterBoxRoot/MainContent/IllustratedBtn>ReturnIllustratedSelBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterBoxRoot/MainContent/EvolveItemBtn>ReturnEvolveItemBoxBtnClick",
				// Picture book
				"Dalledex.Menu.IllustratedHave@IllustratedSel/MainContent/IllustratedHave",
				"Dalledex.Menu.IllustratedIconCreate@IllustratedSel/MainContent/IllustratedScroll/IllustratedIconCreate{_hitObject=/MonsterBoxHit}", "~^@MonsterBoxHit",
				"Dalledex.Menu.MonsterMenuBtnClick@IllustratedSel/MainBackBtn/IllustratedBackBtn>ReturnMonsterMenuBtnClick",
				// Party: a party's five slots, the member list, the member change
				"Dalledex.Menu.MonsterMenuIconCreate@PartyDetails/MainContent/PartyScroll/PartyIconCreate{_partyObjList=/PartyPanel,/PartyPanel,/PartyPanel;"
					+ "_iconObject1=/PartySlot1;_iconObject2=/PartySlot2;_iconObject3=/PartySlot3;_iconObject4=/PartySlot4;_iconObject5=/PartySlot5}", "~@PartyPanel",
				"~@PartySlot1", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot1/PartyIcon1>ReturnMemberSelBtnClick", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot1/PartyNoIcon>ReturnMemberAddBtnClick",
				"~@PartySlot2", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot2/PartyIcon2>ReturnMemberSelBtnClick", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot2/PartyNoIcon>ReturnMemberAddBtnClick",
				"~@PartySlot3", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot3/PartyIcon3>ReturnMemberSelBtnClick", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot3/PartyNoIcon>ReturnMemberAddBtnClick",
				"~@PartySlot4", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot4/PartyIcon4>ReturnMemberSelBtnClick", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot4/PartyNoIcon>ReturnMemberAddBtnClick",
				"~@PartySlot5", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot5/PartyIcon5>ReturnMemberSelBtnClick", "Dalledex.Menu.MonsterMenuBtnClick@PartySlot5/PartyNoIcon>ReturnMemberAddBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@PartyDetails/MainEnterBtn/PartyEnterBtn>ReturnMonsterMenuEnterBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@PartyDetails/MainBackBtn/PartyBackBtn>ReturnMonsterMenuBtnClick",
				"Dalledex.Menu.MonsterBoxMenberIconCreate@MemberSel/MainContent/MemberScroll/MemberIconCreate{_iconObject=/MemberIcon;_cancelObject=/MemberCancelIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~@MemberIcon", "Dalledex.Menu.MonsterMenuBtnClick@MemberIcon/Icon>ReturnMemberChangeBtnClick", "~@MemberCancelIcon", "Dalledex.Menu.MonsterMenuBtnClick@MemberCancelIcon/Icon>PartyMemberTakeoffBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MemberSel/MainBackBtn/MemberBackBtn>PartyDetailsMemberBackBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MemberChange/ChangeEnterBtn>PartyMemberChangeEnterBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@MemberChange/ChangeCancelBtn>PartyMemberChangeCancelBtnClick",
				// Sell: the monsters, the chosen ones' dialog
				"Dalledex.Menu.SellMonsterIconCreate@SellMonster/MainContent/SellScroll/SellMonsterIconCreate{_iconObject=/SellIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~@SellIcon", "Dalledex.Menu.SellMonsterSetIcon@SellIcon/Icon>OnClickIcon",
				"Dalledex.Menu.MonsterMenuBtnClick@SellMonster/MainEnterBtn/SellEnterBtn>ReturnSellMonsterEnterBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@SellMonster/MainBackBtn/SellBackBtn>ReturnMonsterMenuBtnClick",
				// Power-up: the base, its confirmation, the materials, the preview, the effect, the result
				"Dalledex.Menu.PowerUpSelIconCreate@PowerUpBaseSel/MainContent/PowerUpSelScroll/PowerUpSelIconCreate{_iconObject=/PowerUpSelIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~@PowerUpSelIcon", "Dalledex.Menu.MonsterMenuBtnClick@PowerUpSelIcon/Icon>ReturnPowerUpSelConfirmBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@PowerUpBaseSel/MainBackBtn/PowerUpSelBackBtn>ReturnMonsterMenuBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@PowerUpSelConfirm/SelConfirmEnterBtn>ReturnPowerUpConfirmBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@PowerUpSelConfirm/SelConfirmCancelBtn>ReturnPowerUpSelCancelBtnClick",
				"Dalledex.Menu.PowerUpConSetIcon@PowerUpConfirm/MainContent/PowerUpConInfo", "Dalledex.Menu.PowerUpMatIconCreate@PowerUpConfirm/MainContent/PowerUpMatIcons",
				"Dalledex.Menu.MonsterMenuBtnClick@PowerUpConfirm/MainContent/MatSelBtn>ReturnPowerUpMatSelBtnClick",
				"Dalledex.Menu.PowerUpEnterBtn+Dalledex.Menu.MonsterMenuBtnClick@PowerUpConfirm/MainContent/PowerUpEnterBtn>ReturnPowerUpResultBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@PowerUpConfirm/MainBackBtn/PowerUpConBackBtn>ReturnPowerUpConBackBtnClick",
				"Dalledex.Menu.PowerUpMatSelIconCreate@PowerUpMatSel/MainContent/PowerUpMatSelScroll/PowerUpMatSelIconCreate{_iconObject=/PowerUpMatSelIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~@PowerUpMatSelIcon", "Dalledex.Menu.PowerUpMatSelSetIcon@PowerUpMatSelIcon/Icon>OnClickIcon",
				"Dalledex.Menu.MonsterMenuBtnClick@PowerUpMatSel/MainEnterBtn/MatSelEnterBtn>ReturnPowerUpMatSelEnterBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@PowerUpMatSel/MainBackBtn/MatSelBackBtn>ReturnPowerUpMatSelBackBtnClick",
				"Dalledex.Menu.PowerUpDirectCreate@PowerUpDirect{_itemObjList=/PowerUpItem,/PowerUpItem,/PowerUpItem,/PowerUpItem,/PowerUpItem,/PowerUpItem}", "~@PowerUpItem",
				"Dalledex.Menu.PowerUpResultSetBase+Dalledex.Menu.PowerUpResultOnClick@PowerUpResult{_baseObj=/PowerUpResult}",
				"Dalledex.Menu.PowerUpSelConSetIcon@PowerUpSelConfirm/SelConInfo",
				// Skill-up: the base, the confirmation, the materials, the effect, the result
				"SkillUpBaseSelCreate@SkillUpBaseSel/MainContent/SkillUpBaseScroll/SkillUpBaseSelIconCreate{_iconObject=/SkillUpBaseSelIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~@SkillUpBaseSelIcon", "Dalledex.Menu.MonsterMenuBtnClick@SkillUpBaseSelIcon/Icon>ReturnSkillUpConfirmBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@SkillUpBaseSel/MainBackBtn/SkillUpSelBackBtn>ReturnMonsterMenuBtnClick",
				"SkillUpConSetIcon@SkillUpConfirm/MainContent/SkillUpConInfo", "Dalledex.Menu.SkillUpMatIconCreate@SkillUpConfirm/MainContent/SkillUpMatIcons",
				"Dalledex.Menu.MonsterMenuBtnClick@SkillUpConfirm/MainContent/SkillUpMatSelBtn>ReturnSkillUpMatSelBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@SkillUpConfirm/MainContent/SkillUpEnterBtn>ReturnSkillUpResultBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@SkillUpConfirm/MainBackBtn/SkillUpConBackBtn>ReturnSkillUpConBackBtnClick",
				"Dalledex.Menu.SkillUpMatSelIconCreate@SkillUpMatSel/MainContent/SkillUpMatSelScroll/SkillUpMatSelIconCreate{_iconObject=/SkillUpMatSelIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~@SkillUpMatSelIcon", "Dalledex.Menu.SkillUpMatSelSetIcon@SkillUpMatSelIcon/Icon>OnClickIcon",
				"Dalledex.Menu.MonsterMenuBtnClick@SkillUpMatSel/MainEnterBtn/SkillUpMatSelEnterBtn>ReturnSkillUpMatSelEnterBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@SkillUpMatSel/MainBackBtn/SkillUpMatSelBackBtn>ReturnSkillUpMatSelBackBtnClick",
				"Dalledex.Menu.SkillUpDirectCreate@SkillUpDirect", "Dalledex.Menu.SkillUpResultSetBase+Dalledex.Menu.SkillUpResultOnClick@SkillUpResult",
				// Evolution: the base, the confirmation (the evolved monster), the effect, the result
				"Dalledex.Menu.EvolveSelIconCreate@EvolveBaseSel/MainContent/EvolveSelScroll/EvolveSelIconCreate{_iconObject=/EvolveSelIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~@EvolveSelIcon", "Dalledex.Menu.MonsterMenuBtnClick@EvolveSelIcon/Icon>ReturnEvolveConfirmBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@EvolveBaseSel/MainBackBtn/EvolveSelBackBtn>ReturnMonsterMenuBtnClick",
				"Dalledex.Menu.EvolveAfterMonster@EvolveConfirm/MainContent/EvolveAfter",
				"Dalledex.Menu.MonsterMenuBtnClick@EvolveConfirm/MainContent/EvolveEnterBtn>ReturnEvolveResultBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@EvolveConfirm/MainBackBtn/EvolveConBackBtn>ReturnEvolveBaseSelCancelBtnClick",
				"Dalledex.Menu.EvolveDirectCreate@EvolveDirect", "Dalledex.Menu.EvolveResultSetBase+Dalledex.Menu.EvolveResultOnClick@EvolveResult",
				"Dalledex.Menu.EvolveItemBoxInfo@EvolveItemBox/MainContent/EvolveItems",
				"Dalledex.Menu.MonsterMenuBtnClick@EvolveItemBox/MainBackBtn/EvolveItemBackBtn>ReturnMonsterMenuBtnClick",
				// Monster list and details (a long press on an icon), with the lock
				"Dalledex.Menu.MonsterListIconCreate@MonsterList/MainContent/MonsterListScroll/MonsterListIconCreate{_iconObject=/MonsterListIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~Dalledex.Menu.WhHoldPressBtn+UIDragScrollView@MonsterListIcon/Icon",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterList/MainBackBtn/MonsterListBackBtn>ReturnMonsterMenuBtnClick",
				"Dalledex.Menu.DetailsSetBase@MonsterDetails/MainContent/Details", "MonsterLocked@MonsterDetails/MainContent/Details/LockedIconBtn>OnBtnClick",
				"Dalledex.Menu.DetailsOnClick@MonsterDetails/MainBackBtn/DetailsBackBtn>OnBackBtnClick",
			}.Concat(new[] { ("WarningSell", "Dalledex.Menu.WarningBtnSell+Dalledex.Menu.SellIconCreate{_dialogObject=Dialog}"),
				("WarningSellRare", "Dalledex.Menu.WarningBtnSellRare+Dalledex.Menu.SellIconCreate{_dialogObject=Dialog}"),
				("WarningPowerUpRare", "Dalledex.Menu.WarningBtnPowerUpRare+RareIconCreate{_dialogObject=Dialog}"),
				("WarningSkillUpRare", "Dalledex.Menu.WarningBtnSkillUpRare+RareIconCreate{_dialogObject=Dialog}"),
				("WarningNoMonster", "Dalledex.Menu.WarningBtnNoMonster"), ("WarningCostOver", "Dalledex.Menu.WarningBtnCostOver") }.SelectMany(w => new[] {
				"~" + w.Item2.Replace("{", "@" + w.Item1 + "{") + (w.Item2.Contains('{') ? "" : "@" + w.Item1),
				"DialogCommon@" + w.Item1 + "/Dialog{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message;_signalObject=/" + w.Item1 + "}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
				"@" + w.Item1 + "/Dialog/Base/YesBt>DialogCommon.OnYesBtnClick", "@" + w.Item1 + "/Dialog/Base/NoBt>DialogCommon.OnNoBtnClick" })).Concat(Dialogs).ToArray(),

			["Renrarex"] = new[] { "Dalledex.Renrarex.SceneRenrarex@RenrarexMain{_uiLoading=UILoading;_warningObjList=/WarningRenrarexConfirm,"
					+ "/WarningFriendRenrarexConfirm,/WarningRenrarexNoGem,/WarningRenrarexNoPoint,/WarningGemChangeConfirm,/WarningGearChangeConfirm,/WarningGearNoPoint,"
					+ "/WarningChangeItem,/GemShopDisp}",
				"Dalledex.UI.UILoading@RenrarexMain/UILoading", "RenrarexData", "Dalledex.Renrarex.RenrarexBundleLoad@BundleData",
				"@RenrarexTop", "@RenrarexGetPossible", "@GetMonsterList", "@ShopTop", "@GemExchangeTop", "@GearExchangeTop", "@MonsterDetails", "@RenrarexDirect",
				"*Dalledex.Menu.MonsterBoxMainContent{_startDelayTime=0.3;_endDelayTime=0.3}", "*NguiSimpleDigit{_numbers=0,1,2,3,4,5,6,7,8,9}",
				"Dalledex.Menu.HeaderAreaUpdate@RenrarexMain/_headerBtnObj/HeaderArea", "Dalledex.Renrarex.CatshaHomeBtn@RenrarexMain/_homeBtnObj/HomeBtn>OnHomeBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexMain/_gemBtnObj/GemShopBtn>OnCatshaGemShopBtnClick",
				// The tabs under the draws and each draw's buttons
				"Dalledex.Renrarex.RenrarexUnderBtnInfo@RenrarexUnderBtnMain",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_premiumBtn>OnCatshaPremiumBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_friendBtn>OnCatshaFriendBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_shopBtn>OnShopTopBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_premiumCampaign/RenrarexOnceBtn>OnCatshaPullBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_premiumCampaign/RenrarexTenTimesBtn>OnCatshaPullTenBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_friendCampaign/RenrarexOnceBtn>OnFriendCatshaPullBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_friendCampaign/RenrarexTenTimesBtn>OnFriendCatshaPullTenBtnClick",
				"Dalledex.Renrarex.RenrarexDirectCreate@RenrarexDirect",
				"Dalledex.Renrarex.RenrarexBtnClick@GetMonsterList/MainBackBtn/GetMonsterBackBtn>OnCatshaTopBackBtnClick",
				// Shop: gem and gear exchanges
				"Dalledex.Renrarex.RenrarexBtnClick@ShopTop/MainContent/GemExchangeBtn>OnGemExchangeBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@ShopTop/MainContent/GearExchangeBtn>OnGearExchangeBtnClick",
				"Dalledex.Renrarex.GemExchangeCreate@GemExchangeTop/MainContent/GemExchangeScroll/GemExchangeCreate{_goItemNormal=/ExchangeItem;_hitObj=/RenrarexHit}",
				"Dalledex.Renrarex.GearExchangeCreate@GearExchangeTop/MainContent/GearExchangeScroll/GearExchangeCreate{_goItemNormal=/GearExchangeItem;_hitObj=/RenrarexHit}",
				"~@ExchangeItem", "Dalledex.Renrarex.GemChangeBtnClick@ExchangeItem/ExchangeBtn>OnGemChangeClick",
				"~@GearExchangeItem", "Dalledex.Renrarex.GemChangeBtnClick@GearExchangeItem/ExchangeBtn>OnGearChangeClick", "~^@RenrarexHit",
				"Dalledex.Renrarex.RenrarexBtnClick@GemExchangeTop/MainBackBtn/GemExchangeBackBtn>OnShopTopBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@GearExchangeTop/MainBackBtn/GearExchangeBackBtn>OnShopTopBtnClick",
				// The gem shop (billing)
				"~^Dalledex.Renrarex.GemShopEnd@GemShopDisp", "Dalledex.Renrarex.GemShopCommon@GemShopDisp/GemShop{_signalObject=/GemShopDisp;_goBase=Base;_goDelBtn=Base/DelBtn;"
					+ "_goScrollView=Base/ShopScroll;_goShopItemNormal=/GemShopItem;_hitObj=/RenrarexHit;_hitObjAdjust=/RenrarexHit}",
				"TweenScale@GemShopDisp/GemShop/Base{tweenGroup=0;duration=0.2;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnTweenOpenFinished}",
				"TweenScale@GemShopDisp/GemShop/Base{tweenGroup=1;duration=0.2;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnTweenCloseFinished}",
				"@GemShopDisp/GemShop/Base/DelBtn>Dalledex.Renrarex.GemShopCommon.OnDelBtnClick",
				"TweenScale@GemShopDisp/GemShop/Base/DelBtn{tweenGroup=0;duration=0.1;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnDelBtnClickReturn}",
				"TweenScale@GemShopDisp/GemShop/Base/DelBtn{tweenGroup=1;duration=0.1;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnDelBtnClickEnd}",
				"~@GemShopItem", "GemBuyBtnClick@GemShopItem/BoxBg/PriceBg>OnGemBuyClick",
			}.Concat(new[] { ("WarningRenrarexConfirm", "Dalledex.Renrarex.WarningBtnRenrarexConf"), ("WarningFriendRenrarexConfirm", "Dalledex.Renrarex.WarningBtnFriendRenrarexConf"),
				("WarningRenrarexNoGem", "Dalledex.Renrarex.WarningBtnNoGem"), ("WarningRenrarexNoPoint", "Dalledex.Renrarex.WarningBtnNoFriendPoint"),
				("WarningGemChangeConfirm", "Dalledex.Renrarex.WarningBtnGemChangeConf"), ("WarningGearChangeConfirm", "Dalledex.Renrarex.WarningBtnGearChangeConf"),
				("WarningGearNoPoint", "Dalledex.Renrarex.WarningBtnNoGearPoint"), ("WarningChangeItem", "") }.SelectMany(w => new[] {
				"~^" + w.Item2 + "@" + w.Item1,
				"DialogCommon@" + w.Item1 + "/Dialog{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message;_signalObject=/" + w.Item1 + "}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
				"@" + w.Item1 + "/Dialog/Base/YesBt>DialogCommon.OnYesBtnClick", "@" + w.Item1 + "/Dialog/Base/NoBt>DialogCommon.OnNoBtnClick" })).Concat(Dialogs).ToArray(),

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
		static readonly HashSet<string> Prefabs = new HashSet<string>();
		static readonly List<Action> Links = new List<Action>();
		const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

		/// <summary>Registers a builder for every scene name of the table.</summary>
		public static void Register()
		{
			foreach (var scene in Table)
			{
				var entries = scene.Value;
				SceneBuilder.SceneRoots.UnionWith(Resolve(entries[0]));
				EngineLoop.RegisterScene(scene.Key, () => Build(entries));
			}
		}

		static void Build(string[] entries)
		{
			Made.Clear();
			Prefabs.Clear();
			Links.Clear();
			// The scene's own objects come first (its UI root is the first object a search finds); objects of a scene
			// wake in no set order, as in Unity.
			// "*Class{field=value;…}": values the scene file gave that field in each such object of the scene.
			foreach (var entry in entries.Where(e => e.StartsWith("*")))
				foreach (var type in Resolve(entry.Substring(1)))
					foreach (var assignment in Parse(entry.Substring(1)).fields.Split(';'))
						SceneBuilder.SetValue(type, assignment.Substring(0, assignment.IndexOf('=')), assignment.Substring(assignment.IndexOf('=') + 1));
			foreach (var entry in entries.Where(e => !e.StartsWith("*"))) Create(entry, Resolve(entry));
			bool made = false;
			foreach (var entry in Persistent)
			{
				var types = Resolve(entry);
				bool part = entry.StartsWith("~") || (Parse(entry).path?.Contains('/') ?? false);
				if (part ? made : made = types.Length > 0 && UnityEngine.Object.FindObjectOfType(types[0]) == null) Create(entry, types);
			}
			foreach (var link in Links) link();
		}

		/// <summary>
		/// "[!][~][^]Classes[@Parent/Name][{field=ref,ref;…}][&gt;Handler]" ("*Class{field=value;…}": that class's values in
		/// every such object of the scene, also those the code asks a scene object for): "!" = the object starts inactive; "^" = it holds only what the table
		/// gives it (the code finds no other parts in it); "~" = a prefab
		/// (top-level, not in the scene; Instantiate copies it); no classes = a plain object; a path puts it under the named
		/// object (made when missing; an entry naming an object made before adds its classes to it); {…} points fields of
		/// its classes at objects (a ref is a path under this object, or from the top with a leading "/"; an array or list field
		/// takes several), gives a number/text field (or property) its value, or (field=&gt;Method) adds a call to an EventDelegate list;
		/// "&gt;Method" = a UIButton whose onClick runs that method. "Method" is one of this object's classes' methods, or
		/// "Class.Method" one of the nearest such object above it (else the scene's).
		/// </summary>
		static void Create(string entry, Type[] types)
		{
			var (names, path, inactive, prefab, fields, handler) = Parse(entry);
			if (types.Length < names.Length) return;
			path ??= types[0].Name;
			if (prefab) Prefabs.Add(path);
			int slash = path.LastIndexOf('/');
			if (!Made.TryGetValue(path, out var go))
			{
				go = SceneBuilder.Create(null, path.Substring(slash + 1), Prefabs.Contains(path.Split('/')[0]));
				if (slash >= 0) go.transform.SetParent(Node(path.Substring(0, slash)).transform, false);
				Made[path] = go;
			}
			if (entry.TrimStart('!', '~').StartsWith("^")) SceneBuilder.Complete(go);
			var made = types.Select(t => SceneBuilder.Add(go, t)).ToArray();
			if (fields != null)
				foreach (var assignment in fields.Split(';'))
				{
					int eq = assignment.IndexOf('=');
					Links.Add(() => Assign(made, path, assignment.Substring(0, eq), assignment.Substring(eq + 1)));
				}
			if (handler != null) Links.Add(() => go.GetComponent<UIButton>().onClick.Add(Call(go, handler)));
			if (inactive) go.SetActive(false);
		}

		static EventDelegate Call(GameObject go, string handler)
		{
			int dot = handler.LastIndexOf('.');
			var type = dot < 0 ? null : Resolve(handler.Substring(0, dot)).Single();
			string method = handler.Substring(dot + 1);
			var target = type == null ? go.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(method, Flags) != null)
				: go.GetComponentsInParent(type, true).FirstOrDefault() ?? Made.Values.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
			return new EventDelegate(target as MonoBehaviour, method);
		}

		static void Assign(Component[] made, string path, string name, string value)
		{
			foreach (var c in made)
				for (var t = c.GetType(); t != null; t = t.BaseType)
				{
					var f = t.GetField(name, Flags | System.Reflection.BindingFlags.DeclaredOnly);
					var p = t.GetProperty(name, Flags | System.Reflection.BindingFlags.DeclaredOnly);
					if (f == null && p?.SetMethod != null && p.PropertyType.IsPrimitive) { p.SetValue(c, Convert.ChangeType(value, p.PropertyType)); return; }
					if (f == null) continue;
					if (value.StartsWith(">")) { ((List<EventDelegate>)f.GetValue(c)).Add(Call(c.gameObject, value.Substring(1))); return; }
					var refs = value.Split(',');
					bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
					var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : list ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
					if (type.IsPrimitive || type == typeof(string)) { f.SetValue(c, Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture)); return; }
					var values = refs.Select(r => Node(r.StartsWith("/") ? r.Substring(1) : path + "/" + r))
						.Select(o => type == typeof(GameObject) ? (object)o : o.GetComponent(type)).ToArray();
					if (list) { var l = (System.Collections.IList)Activator.CreateInstance(f.FieldType); foreach (var v in values) l.Add(v); f.SetValue(c, l); }
					else if (!f.FieldType.IsArray) f.SetValue(c, values[0]);
					else
					{
						var array = Array.CreateInstance(type, values.Length);
						for (int i = 0; i < values.Length; i++) array.SetValue(values[i], i);
						f.SetValue(c, array);
					}
					return;
				}
		}

		static GameObject Node(string path)
		{
			if (Made.TryGetValue(path, out var go)) return go;
			int slash = path.LastIndexOf('/');
			go = SceneBuilder.Create(null, path.Substring(slash + 1), Prefabs.Contains(path.Split('/')[0]));
			if (slash >= 0) go.transform.SetParent(Node(path.Substring(0, slash)).transform, false);
			return Made[path] = go;
		}

		static (string[] names, string path, bool inactive, bool prefab, string fields, string handler) Parse(string entry)
		{
			bool inactive = entry.StartsWith("!");
			if (inactive) entry = entry.Substring(1);
			bool prefab = entry.StartsWith("~");
			if (prefab) entry = entry.Substring(1);
			if (entry.StartsWith("^")) entry = entry.Substring(1);
			int gt = entry.IndexOf('>', Math.Max(0, entry.IndexOf('}')));
			string handler = gt >= 0 ? entry.Substring(gt + 1) : null;
			if (gt >= 0) entry = entry.Substring(0, gt);
			int lb = entry.IndexOf('{');
			string fields = lb >= 0 ? entry.Substring(lb + 1, entry.Length - lb - 2) : null;
			if (lb >= 0) entry = entry.Substring(0, lb);
			int at = entry.IndexOf('@');
			var names = (at >= 0 ? entry.Substring(0, at) : entry).Split('+', StringSplitOptions.RemoveEmptyEntries);
			return (names, at >= 0 ? entry.Substring(at + 1) : null, inactive, prefab, fields, handler);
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
