/*
 * Builds each game scene from a table of entry strings. Register adds every table's first-entry
 * classes to SceneBuilder.SceneRoots and hooks one builder per scene name into EngineLoop. On a
 * load, Build clears the shared per-scene state (Made, Prefabs, Links), applies the "*" class-wide
 * values, creates each entry's object and components in table order, then adds the Persistent
 * entries whose first class is absent. Field values, references and handlers wait in Links until
 * every object exists, so an entry may point at later ones. Parse splits an entry, Resolve finds
 * its classes, Node makes path objects, and Assign and Call fill fields and events.
 */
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

		/// <summary>The warnings that ask Yes or No (their classes answer No otherwise than Yes): their dialogs show the No button.</summary>
		static readonly string[] YesOrNo = { "WarningStamina", "WarningStaminaUse", "WarningSell", "WarningSellRare", "WarningPowerUpRare", "WarningSkillUpRare",
			"WarningRenrarexConfirm", "WarningFriendRenrarexConfirm", "WarningRenrarexNoGem", "WarningGemChangeConfirm", "WarningGearChangeConfirm",
			"WarningEventRenrarexConfirm", "WarningLimitRenrarexConfirm" };

		/// <summary>The dialogs and overlay every scene root (SceneDalledexBase) points at, one each, as a scene file has them
		/// (the loading cover sits under the scene's UI root, where GemShopLoad looks for it).</summary>
		static readonly string[] Dialogs = { "!DialogCommon{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message;_signalObject=}",
			"TweenScale@DialogCommon/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
			"TweenScale@DialogCommon/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
			"@DialogCommon/Base/YesBt>DialogCommon.OnYesBtnClick", "@DialogCommon/Base/NoBt>DialogCommon.OnNoBtnClick",
			"!NaviDialog{_messageBox=MessageBox;_mask=Mask}", "@NaviDialog/Mask>NaviDialog.OnDecideClicked", "NaviMessageBox@NaviDialog/MessageBox{_decideButton=DecideBt;_cancelButton=CancelBt;_inputName=InputName}",
			"UIInput@NaviDialog/MessageBox/InputName{label=Label;onChange=>NaviMessageBox.onInputEnd}", "@NaviDialog/MessageBox/DecideBt>NaviDialog.OnDecideClicked", "@NaviDialog/MessageBox/CancelBt>NaviDialog.OnCancelClicked",
			"Dalledex.UI.UIOverlay" };

		/// <summary>An animation controller's start and end times, as the scenes set them.</summary>
		const string Delays = "_startDelayTime=0.3;_endDelayTime=0.3";

		/// <summary>Scene name → classes it holds, the root first ("Class@ObjectName", "A+B" = one object).</summary>
		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
			// Boot: the update and maintenance pages' web view window (no close button on the update page).
			["Boot"] = new[] { "Dalledex.Menu.SceneBoot{_uiLoading=UILoading;_webView=/BootWebView}", "Dalledex.UI.UILoading@SceneBoot/UILoading",
				"BootWebView{_webViewObject=WebView;_webViewContens=WebView/WebViewContents;_webViewWindow=WebView/WebViewWindow;"
					+ "_buttonBack=WebView/WebViewWindow/WebViewBackBtn;_buttonExit=WebView/WebViewWindow/WebViewCloseBtn}",
				"Dalledex.Webview.WindowAnimation+TweenPosition@BootWebView/WebView/WebViewWindow", "Dalledex.Webview.WebViewContets@BootWebView/WebView/WebViewContents",
				"Dalledex.Webview.WebViewCloseBtn+BoxCollider+UIWidget@BootWebView/WebView/WebViewWindow/WebViewCloseBtn>BtnClickAnim",
				"Dalledex.Webview.WebViewBackBtn+BoxCollider+UIWidget@BootWebView/WebView/WebViewWindow/WebViewBackBtn>BtnClickAnim" }.Concat(Dialogs).ToArray(),

			["TitleMenu"] = new[] { "Dalledex.Menu.SceneTitleMenu@TitleMenu{_uiLoading=UILoading;_transButton=/TitleMenuRoot/TitleMenuTitle/_transButton}", "Dalledex.UI.UILoading@TitleMenu/UILoading", "TitleMenuData",
				"@TitleMenuRoot/TitleMenuSplash", "@TitleMenuRoot/TitleMenuTitle", "@TitleMenuRoot/TitleMenuMovie",
				"Dalledex.Menu.TitleMenuStartBtn@TitleMenuRoot/TitleMenuTitle/StartBtn>OnHomeBtnClick",
				"Dalledex.Menu.TitleMovieBtn@TitleMenuRoot/TitleMenuTitle/MovieBtn>OnBtnClick",
				"Dalledex.Menu.TitleTimer@TitleMenuRoot/TitleMenuTitle/TouchScreenFont",
				"Dalledex.Menu.TitleMenuTransferBtn@TitleMenuRoot/TitleMenuTitle/_transButton>OnBtnClick",
				"Dalledex.Menu.ShowTransfer+Dalledex.Menu.TitleMenuPosition@TitleMenuRoot/TitleMenuTransfer/TransferPlate",
				"@TitleMenuRoot/TitleMenuTransfer/TransferPlate/PW1DefaultTextFont", "@TitleMenuRoot/TitleMenuTransfer/TransferPlate/PW2DefaultTextFont",
				"Dalledex.Menu.TitleMenuInputChange+UIInput@TitleMenuRoot/TitleMenuTransfer/TransferPlate/TransConfirmInput/InputPW1",
				"Dalledex.Menu.TitleMenuInputChange+UIInput@TitleMenuRoot/TitleMenuTransfer/TransferPlate/TransConfirmInput/InputPW2{InputID=1}",
				"Dalledex.Menu.TitleMenuOKBtn@TitleMenuRoot/TitleMenuTransfer/TransferPlate/_OKBtn>BtnClickAnim",
				"Dalledex.Menu.TitleMenuReturnBtn@TitleMenuRoot/TitleMenuTransfer/TransferPlate/_CancelBtn>BtnClickAnim",
				}.Concat(Warning("TitleMenu/WarningTransfer", "Dalledex.Menu.WarningTransfer"))
				.Concat(Warning("TitleMenu/WarningNoInput", "Dalledex.Menu.WarningNoInput")).Concat(Dialogs).ToArray(),

			["TitleMovie"] = new[] { "Dalledex.Movie.SceneTitleMovie@TitleMenu{_uiLoading=UILoading}", "Dalledex.UI.UILoading@TitleMenu/UILoading", "@TitleMenuRoot", "Dalledex.Movie.TitleMovie@TitleMenuMovie" }.Concat(Dialogs).ToArray(),

			["HomeMenu"] = new[] { "Dalledex.Menu.HomeMenu@Scene{_uiLoading=UILoading;m_headerIn=Header;m_homeCamera=Camera;m_presentBt=PresentBt;m_messageBt=MessageBt}",
				"Dalledex.UI.UILoading@Scene/UILoading", "Camera@Scene/Camera", "HeaderAreaUpdate+TweenPosition@Scene/Header",
				"@Scene/QuestBt>Dalledex.Menu.HomeMenu.OnClickQuest", "@Scene/MonsterBt>Dalledex.Menu.HomeMenu.OnClickMonster",
				"@Scene/GachaBt>Dalledex.Menu.HomeMenu.OnClickGacha", "@Scene/MyPageBt>Dalledex.Menu.HomeMenu.OnClickMyPage",
				"@Scene/PresentBt>Dalledex.Menu.HomeMenu.OnClickPresent", "@Scene/MessageBt>Dalledex.Menu.HomeMenu.OnClickMessage",
				"@Scene/m_debugMenuButton>Dalledex.Menu.HomeMenu.OnClickDebugMenu",
				"PresentBox{m_presentSort=PresentScroll/PresentGrid;m_presentDialog=PresentDialog;m_getAllPresentBt=GetAllBt;m_getNoMonsterBt=GetNoMonsterBt;m_camera=/Scene/Camera;m_scrollPanel=PresentScroll}",
				"QuestAnimationController@PresentBox/m_presentButton{_endDelayTime=0.3}", "QuestAnimationController@PresentBox/m_presentBoxFrame{_endDelayTime=0.3}",
				"PresentSort@PresentBox/PresentScroll/PresentGrid{prefab_PresentData=/PresentData;_PresentScrollView=/PresentBox/PresentScroll}",
				"~PresentData{label_description=Description1,Description2}", "~UIAtlas@NumberAtlas",
				"NumberSprite@PresentData/icon_Lv{mAtlas=/NumberAtlas}", "NumberSprite@PresentData/name_Lv{mAtlas=/NumberAtlas}",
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
				"FromHomeTween+TweenPosition", "BingoGetData", "BingoBundleLoad@BundleData", "RaidMenuData" }.Concat(BingoGetWindow()).Concat(Dialogs).ToArray(),

			["MyPage"] = new[] { "Dalledex.Menu.MyPage{_uiLoading=UILoading}", "Dalledex.UI.UILoading@MyPage/UILoading", "Camera@MyPage/Camera", "~UIAtlas@NumberAtlas",
				"QuestAnimationController@MyPage/m_myPageTopCenterBt{" + Delays + "}", "QuestAnimationController@MyPage/m_myPageTopRightBt{" + Delays + "}",
				"QuestAnimationController@MyPage/m_headerAreaController{" + Delays + "}", "Dalledex.Menu.HeaderAreaUpdate@MyPage/m_headerAreaController/HeaderArea",
				"@MyPage/m_myPageTopCenterBt/UserMenuBtn>MyPage.OnClickUserMenu", "@MyPage/m_myPageTopCenterBt/ItemBtn>MyPage.OnClickItem",
				"@MyPage/m_myPageTopCenterBt/MessageBoxBtn>MyPage.OnClickMessageBox", "@MyPage/m_myPageTopCenterBt/FriendBtn>MyPage.OnClickFriend",
				"@MyPage/m_myPageTopCenterBt/ShakeBtn>MyPage.OnClickShake", "@MyPage/m_myPageTopCenterBt/BingoBtn>MyPage.OnClickBingo",
				"@MyPage/m_myPageTopCenterBt/OptionBtn>MyPage.OnClickOption", "@MyPage/m_myPageTopCenterBt/TakeOverIdBtn>MyPage.OnClickTakeOverId",
				"@MyPage/m_myPageTopRightBt/NoticeBtn>MyPage.OnClickNotice", "@MyPage/m_myPageTopRightBt/HelpBtn>MyPage.OnClickHelp",
				"@MyPage/m_myPageTopRightBt/HintsBtn>MyPage.OnClickHints", "@MyPage/m_myPageTopRightBt/ReviewBtn>MyPage.OnClickReview",
				"@MyPage/m_headerAreaController/MyPageHomeBtn>MyPage.OnClickHome",
				// Item box: a row from its prefab for each item.
				"ItemBox", "QuestAnimationController@ItemBox/m_itemButton{" + Delays + "}", "QuestAnimationController@ItemBox/m_itemBoxFrame{" + Delays + "}",
				"@ItemBox/m_itemButton/ItemBoxBackBtn>ItemBox.OnClickBack", "@ItemBox/m_itemButton/ItemBoxHomeBtn>ItemBox.OnClickHome",
				"ItemSort@ItemBox/m_itemSort{prefab_ItemData=/ItemData}", "~ItemData{label_description=Description1,Description2}",
				// Profile: main page, name page, comment page; an input tells its page when it is entered and left.
				"SceneUserMenu", "QuestAnimationController@SceneUserMenu/m_MainPage/m_frameController{" + Delays + "}",
				"QuestAnimationController@SceneUserMenu/m_MainPage/m_buttonController{" + Delays + "}", "NumberSprite@SceneUserMenu/m_MainPage/m_monsterLv{mAtlas=/NumberAtlas}",
				"@SceneUserMenu/m_MainPage/m_buttonController/NamePageBtn>SceneUserMenu.OnClickNextNamePage",
				"@SceneUserMenu/m_MainPage/m_buttonController/CommentPageBtn>SceneUserMenu.OnClickNextCommentPage",
				"@SceneUserMenu/m_MainPage/m_buttonController/UserMenuBackBtn>SceneUserMenu.OnClickUserMenuEnd",
				"@SceneUserMenu/m_MainPage/m_buttonController/UserMenuHomeBtn>SceneUserMenu.OnClickHome",
				"QuestAnimationController@SceneUserMenu/m_ChangeNamePage/m_frameController{" + Delays + "}",
				"QuestAnimationController@SceneUserMenu/m_ChangeNamePage/m_buttonController{" + Delays + "}",
				"UIInput+UserMenuInput@SceneUserMenu/m_ChangeNamePage/m_uiInput{IsNameInput=true;m_PageObject=/SceneUserMenu/m_ChangeNamePage;m_naviMessage=}",
				"@SceneUserMenu/m_ChangeNamePage/m_decisionButton>SceneUserMenu.OnClickNameChange",
				"@SceneUserMenu/m_ChangeNamePage/m_buttonController/NameBackBtn>SceneUserMenu.OnClickNextMainPage",
				"QuestAnimationController@SceneUserMenu/m_ChangeCommentPage/m_frameController{" + Delays + "}",
				"QuestAnimationController@SceneUserMenu/m_ChangeCommentPage/m_buttonController{" + Delays + "}",
				"UIInput+UserMenuInput@SceneUserMenu/m_ChangeCommentPage/m_uiInput{m_PageObject=/SceneUserMenu/m_ChangeCommentPage;m_naviMessage=;label=CommentLabel}",
				"@SceneUserMenu/m_ChangeCommentPage/m_decisionButton>SceneUserMenu.OnClickCommentChange",
				"@SceneUserMenu/m_ChangeCommentPage/m_buttonController/CommentBackBtn>SceneUserMenu.OnClickNextMainPage",
				// Message box (from the local database) and the web view window (notice, help, hints).
				"MessageBoxMain{m_messageSort=MessageScroll/MessageGrid;m_messageDialog=MessageDialog;m_MessageGrid=MessageDialog/MessageScrolView/MessageGrid;m_BackButton=BackBt}",
				"QuestAnimationController@MessageBoxMain/m_messageButton{" + Delays + "}", "QuestAnimationController@MessageBoxMain/m_messageBoxFrame{" + Delays + "}",
				"MessageSort@MessageBoxMain/MessageScroll/MessageGrid{prefab_MessageData=/MessageData;_MessageScrollView=/MessageBoxMain/MessageScroll}",
				"~MessageData{label_description=Description1,Description2}", "~@MessageLine", "~@MessageBlankLine",
				"@MessageBoxMain/BackBt>MessageBoxMain.OnClickBack", "@MessageBoxMain/MessageHomeBt>MessageBoxMain.OnClickHome",
				"!MessageDialog@MessageBoxMain/MessageDialog{prefab_message=/MessageLine;prefab_line=/MessageBlankLine;messageScrolView=MessageScrolView;messageGrid=MessageScrolView/MessageGrid}",
				"@MessageBoxMain/MessageDialog/MessageOKBt>MessageBoxMain.OnClickDialogOK",
				"HomeWebView{normalViewObj=WebView;normalViewContens=WebView/WebViewContents;normalWindow=WebView/WebViewWindow}",
				"Dalledex.Webview.WindowAnimation+TweenPosition@HomeWebView/WebView/WebViewWindow", "Dalledex.Webview.WebViewContets@HomeWebView/WebView/WebViewContents",
				"Dalledex.Webview.WebViewCloseBtn+BoxCollider+UIWidget@HomeWebView/WebView/WebViewWindow/WebViewCloseBtn>BtnClickAnim",
				"Dalledex.Webview.WebViewBackBtn+BoxCollider+UIWidget@HomeWebView/WebView/WebViewWindow/WebViewBackBtn>BtnClickAnim" }.Concat(Dialogs).ToArray(),

			// Quest: three tabs (normal areas, an area's stages, event areas), each a scroll of posters made from a prefab; the focus
			// point is 62 left of the root's centre (the posters' own focus), where the scroll panels sit; the normal areas' and the
			// stage posters drag their scroll view, whose window is the screen.
			["QuestMenu"] = new[] { "QuestMenu{_uiLoading=UILoading;m_posterSort=NormalArea/Scroll/Posters,StageArea/Scroll/Posters,EventArea/Scroll/Posters;"
					+ "m_StateAllObject=NormalArea,StageArea,EventArea;m_buttonAnimator=NormalArea/Buttons,StageArea/Buttons,EventArea/Buttons;"
					+ "m_posterRankAnimator=NormalArea/Scroll,StageArea/Scroll,EventArea/Scroll;m_icon_difficult=StageArea/Difficult/Easy,StageArea/Difficult/Normal,StageArea/Difficult/Hard;"
					+ "m_headerArea=Header;m_stageAreaData=StageAreaData;m_rankData=Rank;m_homeBt=HomeBt;m_bingoBt=StageArea/Buttons/BingoBt}",
				"Dalledex.UI.UILoading@QuestMenu/UILoading", "@QuestMenu/BundleLoader", "RaidMenuData",
				"*QuestAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}",
				"Dalledex.Menu.HeaderAreaUpdate@QuestMenu/Header/HeaderArea", "QuestStageAreaData@QuestMenu/StageAreaData",
				"QuestCursorSort@QuestMenu/NormalArea/Cursor", "QuestCursorSort@QuestMenu/StageArea/Cursor", "QuestCursorSort@QuestMenu/EventArea/Cursor",
				"@QuestMenu/NormalArea{localPosition=-62 0 0}", "@QuestMenu/StageArea{localPosition=-62 0 0}", "@QuestMenu/EventArea{localPosition=-62 0 0}",
				"UIPanel+UIScrollView+QuestAnimationController@QuestMenu/NormalArea/Scroll{mClipRange=0 0 1280 720}", "UIPanel+UIScrollView+QuestAnimationController@QuestMenu/StageArea/Scroll{mClipRange=0 0 1280 720}",
				"UIPanel+UIScrollView+QuestAnimationController@QuestMenu/EventArea/Scroll",
				"QuestPosterSort+UIGrid+UICenterOnChild@QuestMenu/NormalArea/Scroll/Posters{pref_PosterData=/AreaPoster;m_PosterScroll=/QuestMenu/NormalArea/Scroll;m_cursor=/QuestMenu/NormalArea/Cursor;cellWidth=400}",
				"QuestPosterSort+UIGrid+UICenterOnChild@QuestMenu/StageArea/Scroll/Posters{pref_PosterData=/StagePoster;m_PosterScroll=/QuestMenu/StageArea/Scroll;m_cursor=/QuestMenu/StageArea/Cursor;cellWidth=400}",
				"QuestPosterSort+UIGrid+UICenterOnChild@QuestMenu/EventArea/Scroll/Posters{pref_PosterData=/AreaPoster;m_PosterScroll=/QuestMenu/EventArea/Scroll;m_cursor=/QuestMenu/EventArea/Cursor;cellWidth=400}",
				"@QuestMenu/NormalArea/Buttons/EventBt>QuestMenu.OnClickEventArea", "@QuestMenu/NormalArea/Buttons/RaidBt>QuestMenu.OnClickRaid",
				"@QuestMenu/NormalArea/Buttons/RankingBt>QuestMenu.OnClickFrendRanking", "@QuestMenu/NormalArea/Buttons/SkitBt>QuestMenu.OnClickSelectSkit",
				"@QuestMenu/NormalArea/Buttons/PvPBt>QuestMenu.OnClickPvP",
				"@QuestMenu/EventArea/Buttons/NormalBt>QuestMenu.OnClickNormalArea",
				"@QuestMenu/StageArea/Buttons/BackBt>QuestMenu.OnClickStageToArea", "@QuestMenu/StageArea/Buttons/DifficultBt>QuestMenu.OnClickDifficult",
				"@QuestMenu/StageArea/Buttons/BingoBt>QuestMenu.OnClickBingo", "QuestHomeBtTween@QuestMenu/HomeBt>QuestMenu.OnClickHome",
				"QuestRankData@QuestMenu/Rank{m_icon_rank_no=R1/Medal,R2/Medal,R3/Medal;m_label_rankname=R1/Name,R2/Name,R3/Name;m_label_rankpoint=R1/Point,R2/Point,R3/Point;"
					+ "m_label_rank_no=R1/No,R2/No,R3/No;m_icon_noRibon_rank_no=R1/NoRibbon,R2/NoRibbon,R3/NoRibbon}",
				// An area's poster and a stage's poster, with the slide and select tweens the tabs play on them.
				"~^QuestAreaData@AreaPoster{m_label_bingo_achieve=Bingo/Easy,Bingo/Normal,Bingo/Hard}", "UIDragScrollView@AreaPoster{scrollView=/QuestMenu/NormalArea/Scroll}",
				"TweenPosition@AreaPoster{tweenTagId=NewSlide;duration=0.3;enabled=false;onFinished=>QuestAreaData.SlideTweenEnd}", "TweenPosition@AreaPoster{tweenTagId=NewSliders;duration=0.3;enabled=false}",
				"TweenPosition@AreaPoster{tweenTagId=SelectPosition;duration=0.3;enabled=false}", "TweenScale@AreaPoster{tweenTagId=SelectScale;duration=0.3;enabled=false}",
				"TweenScale@AreaPoster{tweenTagId=NoSelectScale;duration=0.3;enabled=false}",
				"~^QuestStageData@StagePoster{m_StaminaObj=Stamina/Default,Stamina/Campaign}", "UIDragScrollView@StagePoster{scrollView=/QuestMenu/StageArea/Scroll}",
				"~UIAtlas@NumberAtlas", "NumberSprite@StagePoster/Stamina/Default/DefaultStamina{mAtlas=/NumberAtlas}",
				"NumberSprite@StagePoster/Stamina/Campaign/CampaignStamina{mAtlas=/NumberAtlas}", "NumberSprite@StagePoster/m_label_wave{mAtlas=/NumberAtlas}",
				"TweenPosition@StagePoster{tweenTagId=NewSlide;duration=0.3;enabled=false;onFinished=>QuestStageData.SlideTweenEnd}", "TweenPosition@StagePoster{tweenTagId=NewSliders;duration=0.3;enabled=false}",
				// The area's bingo card window (as the raid menu's).
				"Dalledex.Raid.RaidBingoBtnControl+Dalledex.Raid.RaidBingoDetailControl@QuestMenu/BingoInfoWindow/BingoPlate",
				"Dalledex.Raid.RaidBingoCloseBtn@QuestMenu/BingoInfoWindow/CloseBtn>BtnClickAnim" }
				.Concat(Enumerable.Range(1, 9).Select(i => "Dalledex.Raid.RaidBingoNumBtn@QuestMenu/BingoInfoWindow/BingoPlate/Number" + i + "{id=" + i + "}>OnSelectBtnAnim"))
				.Concat(Warning("QuestMenu/BingoInfoWindow", "")).Concat(Dialogs).ToArray(),

			// Sortie: helper select (a row per helper), party select (the stage, the three parties with the helper, the go button),
			// details; the header and home button over them; the warnings (stamina short, a stamina drink to use, no helper).
			["SortieMenu"] = new[] { "Dalledex.Sortie.SceneSortieMenu@SortieMain{_uiLoading=UILoading;"
					+ "_warningObjList=/WarningStamina,/WarningStaminaUse,/WarningNotFriend,/WarningForeignTutorial,/WarningDetailsTutorial}",
				"Dalledex.UI.UILoading@SortieMain/UILoading", "SortieData{_sceneBase=/SortieMain}", "Dalledex.Sortie.SortieBundleLoad@BundleData",
				"Dalledex.Menu.HeaderAreaUpdate@SortieMain/_headerBtnObj/HeaderArea", "Dalledex.Sortie.SortieHomeBtn@SortieMain/_homeBtnObj/HomeBtn>OnHomeBtnClick",
				// The header and home panels start hidden (the sortie shows them from the quest menu): one never shown has not woken,
				// so its exit slide is no move to wait for (the back button toward the raid menu waited for ever).
				"!Dalledex.Menu.MonsterBoxMainContent@SortieMain/_headerBtnObj", "!Dalledex.Menu.MonsterBoxMainContent@SortieMain/_homeBtnObj",
				"*Dalledex.Menu.MonsterBoxMainContent{_startDelayTime=0.3;_endDelayTime=0.3}", "*NguiSimpleDigit{_numbers=0,1,2,3,4,5,6,7,8,9}",
				"@ForeignSel", "Dalledex.Menu.MonsterBoxMainContent@ForeignSel/MainContent", "Dalledex.Menu.MonsterBoxMainContent@ForeignSel/MainBackBtn",
				"Dalledex.Sortie.SortieBtnClick@ForeignSel/MainBackBtn/BackBtn>ForeignSelBackBtnClick",
				"UIPanel+UIScrollView@ForeignSel/MainContent/ForeignScroll", "Dalledex.Sortie.ForeignIconCreate@ForeignSel/MainContent/ForeignScroll/ForeignList{_iconObject=/ForeignIcon;_hitObject=/ForeignHit}",
				"~@ForeignIcon", "Dalledex.Sortie.SortieBtnClick+Dalledex.Sortie.OtherUserIconData@ForeignIcon/FriendBg>PartySelBtnClick", "~@ForeignHit",
				// A candidate's icon held: its leader's details (their back button leads back to the list).
				"Dalledex.Sortie.SortieBtnClick+Dalledex.Sortie.OtherUserIconData+Dalledex.Sortie.SortieHoldPressBtn+UIDragScrollView@ForeignIcon/FriendBg/MonsterIcon{scrollView=/ForeignSel/MainContent/ForeignScroll}>PartySelMonsterIconBtnClick",
				// The party screen's plate: the stage's, or the boss's for a sortie from the raid menu.
				"@PartySel", "Dalledex.Menu.MonsterBoxMainContent+Dalledex.Sortie.SortieShowInfomation@PartySel/MainContent", "Dalledex.Menu.MonsterBoxMainContent@PartySel/MainBackBtn",
				"Dalledex.Sortie.SortieBtnClick@PartySel/MainBackBtn/BackBtn>ForeignSelBtnClick",
				"Dalledex.Sortie.PartySelStageInfo@PartySel/MainContent/StageInfo", "Dalledex.Sortie.SortieRaidPartyInfoPlate@PartySel/MainContent/RaidInfo",
				"UIPanel+UIScrollView+SpringPanel@PartySel/MainContent/PartyScrollView{enabled=false}",
				"Dalledex.Sortie.PartySelScrollInfo@PartySel/MainContent/PartyScrollView/PartyList{_scrollObj=/PartySel/MainContent/PartyScrollView;_rootObj=/SortieMain;_partyObjList=/PartyPanel,/PartyPanel,/PartyPanel}",
				"~UIDragScrollView@PartyPanel{scrollView=/PartySel/MainContent/PartyScrollView}", "Dalledex.Sortie.PartyEnterBtnInfo@PartySel/MainContent/EnterBtnInfo", "Dalledex.Sortie.SortieEnterBtn@PartySel/MainContent/EnterBtnInfo/EnterBtn>OnEnterBtn",
				// A party member or the helper held on the party screen: its details, whose back button leads back.
				"@SortieDetails", "Dalledex.Menu.MonsterBoxMainContent@SortieDetails/MainContent", "Dalledex.Menu.MonsterBoxMainContent@SortieDetails/MainBackBtn",
				"Dalledex.Sortie.SortieDetailsSetBase@SortieDetails/MainContent/Details{_rootObj=/SortieMain}",
				"Dalledex.Sortie.SortieDetailsOnClick@SortieDetails/MainBackBtn/DetailsBackBtn>OnSortieDetailsClick",
			}.Concat(Enumerable.Range(1, 6).Select(i => "Dalledex.Sortie.SortiePartySelHoldIcon+UIDragScrollView@PartyPanel/MonsterIcon" + i + "{scrollView=/PartySel/MainContent/PartyScrollView}")).Concat(new[] { ("WarningStamina", "Dalledex.Sortie.WarningBtnStamina"), ("WarningStaminaUse", "Dalledex.Sortie.WarningBtnStaminaUse"),
				("WarningNotFriend", "Dalledex.Sortie.WarningBtnNotFriend"), ("WarningForeignTutorial", "Dalledex.Sortie.WarningBtnForegnTutorial"),
				("WarningDetailsTutorial", "") }.SelectMany(w => new[] {
				"~" + w.Item2 + "@" + w.Item1,
				"DialogCommon@" + w.Item1 + "/Dialog{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message" + (w.Item2 == "" ? "" : ";_signalObject=/" + w.Item1)
					+ (YesOrNo.Contains(w.Item1) ? ";_noBtnDisp=true" : "") + "}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
				"@" + w.Item1 + "/Dialog/Base/YesBt>DialogCommon.OnYesBtnClick", "@" + w.Item1 + "/Dialog/Base/NoBt>DialogCommon.OnNoBtnClick" })).Concat(Dialogs).ToArray(),

			// Battle: the field camera (the battle camera's own) and the UI camera; the battle's UI parts; the controller's and the
			// scene's prefabs (icons, coins, items, gauges, numbers). Units, balls and the stage come from the asset server's bundles.
			["Battle"] = new[] { "SceneBattle{_uiLoading=UILoading;_scenePrefabs=/EnemyIcon,/Coin,/ItemPotion,/ItemHuge,/ItemGuard,/Locus,/Doppel;_weakPrefab=/WeakPoint;"
					+ "_goUITap=TapBtn;_goPauseButton=PauseBtn;_goLayoutPause=LayoutPause;_goCloseButton=LayoutPause/CloseBtn;_goRetireButton=LayoutPause/RetireBtn;_gemShop=GemShop}",
				"Dalledex.UI.UILoading@SceneBattle/UILoading",
				// The tap button (tap skills, the tutorial's tap step), pause, and the pause layout's close and give-up buttons.
				"@SceneBattle/TapBtn>SceneBattle.OnTapClicked_", "@SceneBattle/PauseBtn>SceneBattle.OnPauseClicked_",
				"@SceneBattle/LayoutPause/CloseBtn>SceneBattle.OnCloseClicked_", "@SceneBattle/LayoutPause/RetireBtn>SceneBattle.OnRetireClicked_",
				// The gem shop the continue offer opens (closed until then; its close tells the scene by OnDelClick).
				"!Dalledex.Renrarex.GemShopCommon@SceneBattle/GemShop{_signalObject=/SceneBattle;_goBase=Base;_goDelBtn=Base/DelBtn;"
					+ "_goScrollView=Base/ShopScroll;_goShopItemNormal=/GemShopItem;_hitObj=/GemShopHit;_hitObjAdjust=/GemShopHit}",
				"TweenScale@SceneBattle/GemShop/Base{tweenGroup=0;duration=0.2;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnTweenOpenFinished}",
				"TweenScale@SceneBattle/GemShop/Base{tweenGroup=1;duration=0.2;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnTweenCloseFinished}",
				"@SceneBattle/GemShop/Base/DelBtn>Dalledex.Renrarex.GemShopCommon.OnDelBtnClick",
				"TweenScale@SceneBattle/GemShop/Base/DelBtn{tweenGroup=0;duration=0.1;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnDelBtnClickReturn}",
				"TweenScale@SceneBattle/GemShop/Base/DelBtn{tweenGroup=1;duration=0.1;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnDelBtnClickEnd}",
				"~@GemShopItem", "GemBuyBtnClick@GemShopItem/BoxBg/PriceBg>OnGemBuyClick", "~^@GemShopHit",
				"Dalledex.Battle.BattleCamera+Camera@BattleCamera{_camera=/BattleCamera}", "Camera@StateCamera",
				"Dalledex.Battle.BattleController{_cameraController=/BattleCamera;_stateCamera=/StateCamera;"
					+ "_objects=/BattleUI/CoinIcon,/BattleUI/ExprIcon,/BattleUI/DropIcon,/BattleUI/TreasureIcon,/BattleUI/LifeGaugePool,/BattleUI/BossGaugeRoot,/BattleUI/ChallengeStar;"
					+ "_prefabs=/UnitLifeGauge,/BossLifeGauge,/HpNumber,/Critical,/Drop}",
				"*Dalledex.Battle.BattleController{_sprites=enemy_icon_on,enemy_icon_off}",
				"*Dalledex.Battle.BattlePowerGauge{_ballSprites=ball_0,ball_1,ball_2,ball_3,ball_4,ball_5;_angleCurve=0:0 1:1}", "*Dalledex.Battle.BattleChangeBall{sprite=ball_0,ball_1,ball_2,ball_3,ball_4,ball_5}",
				"*Dalledex.Battle.BattleSelectInfo{tapSprite=tap_1,tap_2,tap_3}", "*Dalledex.Battle.BattleDrops{_sprites=drop_coin,drop_expr,drop_monster,drop_treasure}",
				"*SimpleDigit{_numbers=digit_0,digit_1,digit_2,digit_3,digit_4,digit_5,digit_6,digit_7,digit_8,digit_9}",
				"Dalledex.Battle.BattleComboUI@SceneBattle/_comboUI{_comboNumber=Digit100,Digit10,Digit1}",
				// The auto and fast buttons: static colliders on the UI layer at the bottom right of the state camera's screen, below the
				// field's ground (a tap there toggles them).
				"^Dalledex.Battle.BattleAutoModeUI+BoxCollider2D@_autoModeUI{layer=UI;localPosition=2.2 -4.4 0}",
				"^Dalledex.Battle.BattleFastModeUI+BoxCollider2D@_fastModeUI{layer=UI;localPosition=1 -4.4 0}",
				"SpriteRenderer@BattleUI/TreasureIcon", "@BattleUI/CoinIcon", "@BattleUI/ExprIcon", "@BattleUI/DropIcon", "@BattleUI/LifeGaugePool", "@BattleUI/BossGaugeRoot", "@BattleUI/ChallengeStar",
				"~SpriteRenderer@EnemyIcon", "~Dalledex.Battle.BattleGoods@Coin", "~Dalledex.Battle.BattleGoods@ItemPotion", "~Dalledex.Battle.BattleGoods@ItemHuge",
				"~Dalledex.Battle.BattleGoods@ItemGuard", "~@Locus", "~Dalledex.Battle.BattleDoppel@Doppel", "~Dalledex.Battle.BattleWeakPoint@WeakPoint",
				"~Dalledex.Battle.BattleLifeGauge@UnitLifeGauge", "~Dalledex.Battle.BattleLifeGauge@BossLifeGauge{_isBoss=true}", "~Dalledex.Battle.BattleHpNumber@HpNumber{_prefab=/HpDigit}",
				"~@Critical", "~Dalledex.Battle.BattleDrops@Drop",
				// A digit of a popped number: its pop ends by calling OnAnimationFinished (the digit then goes).
				"~Dalledex.Battle.BattleHpDigit+TweenScale@HpDigit{duration=0.5;onFinished=>OnAnimationFinished}" }.Concat(Dialogs).ToArray(),

			// Result: the steps (experience, helper's friend request, rewards, treasure, score ranking) under the root, as it finds them.
			["ResultMenu"] = new[] { "Dalledex.Menu.SceneResultMenu@ResultMenu{_uiLoading=UILoading;newMonsterMenuPr=/NewMonsterMenu;detailsRoot=MonsterDetails;detailsBase=MonsterDetails/MainContent/BaseData}", "Dalledex.UI.UILoading@ResultMenu/UILoading",
				"Dalledex.Menu.ResultMenuData@ResultMenu/ResultMenuData", "Dalledex.Menu.ResultMenuGetExp@ResultMenu/GetExp{expGaugePr=/Expgauge}", "~UIPanel@Expgauge", "UILabel@Expgauge/Expframe/AddExp", "@Expgauge/Expframe/Expbar",
				"Dalledex.Menu.ResultMenuFriendRequest@ResultMenu/FriendRequest", "Dalledex.Menu.ResultMenuClearRewerd@ResultMenu/ClearRewerd",
				"Dalledex.Menu.ResultMenuTreasureGain@ResultMenu/TreasureGain", "Dalledex.Menu.ResultMenuScoreRanking@ResultMenu/ScoreRanking{rankingCharPanelPr=/RankingCharPanel}",
				"~UIPanel@RankingCharPanel", "UISprite@RankingCharPanel/RankingCharBase{mSpriteName=ranking_base}",
				"@ResultMenu/FriendRequest/Window/YesBtn>ResultMenuFriendRequest.friendInviteYes", "@ResultMenu/FriendRequest/Window/NoBtn>ResultMenuFriendRequest.friendInviteNo",
				// The helper's details (its icon held in the request window): its leader's stats, skills, experience (in digit sprites)
				// and model on a view drawn from prefabs, faded in and out by the shade; back leads to the request again.
				"TapReaction+Dalledex.Menu.ResultMenuWhHoldPressBtn@ResultMenu/FriendRequest/Window/FriendBg/FriendIcon", "!@ResultMenu/MonsterDetails",
				"!Dalledex.Menu.ResultMenuDetailsSetBase@ResultMenu/MonsterDetails/MainContent/BaseData{_monsterDetailsBgObj=/MonsterDetailsBg;_monsterDetailsBaseObj=/MonsterDetailsBase;_rootObj=/ResultMenu;shadeObject=Shade}",
				"TweenAlpha@ResultMenu/MonsterDetails/MainContent/BaseData/Shade{tweenTagId=ShadeIn;duration=0.2;enabled=false;onFinished=>ResultMenuDetailsSetBase.TweenEnd}",
				"TweenAlpha@ResultMenu/MonsterDetails/MainContent/BaseData/Shade{tweenTagId=ShadeOut;duration=0.2;enabled=false;onFinished=>ResultMenuDetailsSetBase.TweenEnd}",
				"~@MonsterDetailsBg", "~@MonsterDetailsBase", "Dalledex.Menu.ResultMenuMainContent@ResultMenu/MonsterDetails/MainContent",
				"Dalledex.Menu.ResultMenuMainContent@ResultMenu/MonsterDetails/MainBackBtn", "!TapReaction+Dalledex.Menu.ResultMenuDetailsOnClick@ResultMenu/MonsterDetails/MainBackBtn/BackButton>OnBackBtnClick",
				"*NguiSimpleDigit{_numbers=0,1,2,3,4,5,6,7,8,9}",
				"!@ResultMenu/ClearRewerd/MainWindow/DropArea/OKButton>ResultMenuClearRewerd.okButtonPush",
				"@ResultMenu/TreasureGain/BackBelt/TreasureBox0>ResultMenuTreasureGain.Treasure0Push", "@ResultMenu/TreasureGain/BackBelt/TreasureBox1>ResultMenuTreasureGain.Treasure1Push",
				"@ResultMenu/TreasureGain/BackBelt/TreasureBox2>ResultMenuTreasureGain.Treasure2Push",
				"TweenPosition@ResultMenu/ScoreRanking/MainWindow/ScoreArea{duration=0.2;enabled=false}", "!@ResultMenu/ScoreRanking/MainWindow/ScoreArea/OKButton>Dalledex.Menu.ResultMenuScoreRanking.okButtonPush",
				// A monster caught for the first time: the shade's fade in and out, its name's entrance and exit, a touch to go on.
				"~NewMonsterMenu", "*NewMonsterMenu{wordPrefab=,,,;lightPrefab=,,,}",
				"TweenAlpha@NewMonsterMenu{tweenTagId=ShadeIn;duration=0.2;enabled=false;onFinished=>NewMonsterMenu.TweenEnd}",
				"TweenAlpha@NewMonsterMenu{tweenTagId=ShadeOut;duration=0.2;enabled=false;onFinished=>NewMonsterMenu.TweenEnd}",
				"TweenPosition@NewMonsterMenu/monsterName{tweenTagId=NameEnter;duration=0.2;enabled=false;onFinished=>NewMonsterMenu.TweenEnd}",
				"TweenPosition@NewMonsterMenu/monsterName{tweenTagId=NameLeave;duration=0.2;enabled=false;onFinished=>NewMonsterMenu.TweenEnd}",
				"@NewMonsterMenu/TouchBtn>NewMonsterMenu.OnClickTouch",
				// The steps' waits and tween times as the scene sets them (a tween of no time reports no end).
				"*Dalledex.Menu.ResultMenuGetExp{RMGE_INT_Start=0.1;RMGE_INT_AddExp=0.1;RMGE_INT_End=0.1;RMGE_WaitToWinTime=0.2;RMGE_WaitEndWinTime=0.2;RMGE_AddExpUpTime=0.3;RMGE_AddExpFadeTime=0.1;RMGE_ExpGaugeSpeed=0.005}",
				"*ResultMenuFriendRequest{RMFR_INT_StartWindow=0.1;RMFR_FriendPoint=5;RMFR_WindowScaleTime=0.2;SpotLightScaleBase=1}",
				"*ResultMenuClearRewerd{RMCR_INT_StartWindow=0.1;RMCR_INT_ExpAdd=0.1;RMCR_INT_ChallengeIn=0.1;RMCR_INT_BonusCoinAdd=0.1;RMCR_INT_ChallengePerfect=0.1;RMCR_INT_DropSet=0.1;"
					+ "RMCR_INT_OkButton=0.1;RMCR_INT_FirstMonster=0.1;RMCR_INT_LvUpDialog=0.1;RMCR_ExpBarSpeed=0.005;RMCR_WindowScaleTime=0.2;RMCR_ChallengeInInterval=0.1;RMCR_ChallengeInTime=0.2;"
					+ "RMCR_AddBonusCoinUpTime=0.2;RMCR_AddBonusCoinInterval=0.1;RMCR_DropSetTime=0.2;RMCR_OkButtonOnTime=0.2}",
				"*ResultMenuTreasureGain{RMTG_INT_StartWindow=0.1;RMTG_WindowScaleTime=0.2;RMTG_TreasureDispWait=0.2}",
				"*Dalledex.Menu.ResultMenuScoreRanking{RMSR_INT_StartWindow=0.1;RMSR_INT_ScoreAdd=0.1;RMSR_INT_TotalScoreAdd=0.1;RMSR_INT_MoveScoreArea=0.1;RMSR_INT_MoveRanking=0.1;RMSR_INT_OkButton=0.1;"
					+ "RMSR_INT_SefEnd=0.1;RMSR_RankingMoveTime=0.2;RMSR_RankingScaleTime=0.2;RMSR_WindowScaleTime=0.2;RMSR_BonusAddTime=0.2;RMSR_TotalScoreAddTime=0.2;RMSR_TotalScoreTweenTime=0.2;RMSR_InOkButtonTime=0.2}" }.Concat(Dialogs).ToArray(),

			// BingoGet: the card of each bingo just achieved (its cells, lines, rewards) played in turn, each closed by its OK button;
			// the effects' places are the generators the card's steps find by name.
			["BingoGet"] = new[] { "Dalledex.BingoGet.SceneBingoGet@BingoGet{_uiLoading=UILoading}", "Dalledex.UI.UILoading@BingoGet/UILoading",
				"BingoGetData{_sceneBase=/BingoGet}", "BingoBundleLoad@BundleData" }.Concat(BingoGetWindow())
				.Concat(Dialogs).ToArray(),

			["BingoMenu"] = new[] { "Dalledex.Menu.SceneBingoMenu@BingoMenu{_uiLoading=UILoading}", "Dalledex.UI.UILoading@BingoMenu/UILoading", "BingoMenuData",
				"!UIAtlas@Atlas", "*Dalledex.Menu.BingoCard{bingoAchieve=0,0,0}", "*Dalledex.Menu.SelectBingoCard{bingoAchieve=0,0,0}" }
				// Prefabs: a card of each type (quest, record, event, raid boss, PvP) for the list (dragged along it, tapped at its centre to
				// open it) and for the card screen.
				.Concat(new[] { "Quest", "Record", "Event", "RBoss", "PVP" }.SelectMany((card, i) => new[] {
				"~Dalledex.Menu.BingoCard+UIDragScrollView@" + card + "Card{bingo_card_type=" + (i + 1) + ";m_label_areaName=AreaName;m_label_bingo_achieve=Easy,Normal,Hard;"
					+ "scrollView=/BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView}",
				"@" + card + "Card/Card", "@" + card + "Card/BingoPlate",
				"~Dalledex.Menu.SelectBingoCard@Select" + card + "Card{m_label_areaName=AreaName;m_label_bingo_achieve=Easy,Normal,Hard}", "@Select" + card + "Card/Card" }))
				.Concat(new[] { "~Dalledex.Menu.BingoMenuShowDetailBtn@BingoPlateCell>OnShowDetailAnim", "!@BingoPlateCell/Complete",
				// The card list, the card screen with a plate for each difficulty, the detail window with its 3 x 3 squares and rewards.
				"@BingoMenu/BingoMenuRoot", "Dalledex.Menu.BingoMenuHomeBtn@BingoMenu/BingoMenuRoot/MainHomeBtn>BtnClickAnim",
				"Dalledex.Menu.BingoMenuHomeBtn@BingoMenu/BingoMenuRoot/MainBackBtn>MyPageBtnClickAnim",
				"Dalledex.Menu.BingoSortBtn@BingoMenu/BingoMenuRoot/MainDispSortBtn>BtnClickAnim", "UISprite@BingoMenu/BingoMenuRoot/MainDispSortBtn/SortBtnTitle{mAtlas=/Atlas}",
				"Dalledex.Menu.GenerateBingoList+UIPanel+UIScrollView@BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView{QuestObj=/QuestCard;"
					+ "RecordObj=/RecordCard;EventObj=/EventCard;RBossObj=/RBossCard;PVPObj=/PVPCard}",
				"UIGrid@BingoMenu/BingoMenuRoot/MainContent/BingoListScrollView/BingoListGrid",
				"@BingoMenu/BingoMenuSelect", "Dalledex.Menu.GenerateBingoCard@BingoMenu/BingoMenuSelect/MainContent{QuestObj=/SelectQuestCard;"
					+ "RecordObj=/SelectRecordCard;EventObj=/SelectEventCard;RBossObj=/SelectRBossCard;PVPObj=/SelectPVPCard}",
				"Dalledex.Menu.BingoMenuBtnClick@BingoMenu/BingoMenuSelect/MainBackBtn>BtnClickAnim",
				"Dalledex.Menu.BingoMenuHomeBtn@BingoMenu/BingoMenuSelect/MainHomeBtn>BtnClickAnim",
				"Dalledex.Menu.GenerateDetailBingoList+UIScrollView@BingoMenu/BingoMenuSelect/MainList/BingoDetailScrollView{BingoPlateObj=/BingoPlateCell}",
				"UIGrid@BingoMenu/BingoMenuSelect/MainList/BingoDetailScrollView/BingoDetailListGrid",
				"@BingoMenu/BingoMenuDetail", "Dalledex.Menu.BingoDetailControl+Dalledex.Menu.BingoBtnControl@BingoMenu/BingoMenuDetail/BingoPlate",
				"Dalledex.Menu.BingoMenuCloseBtn@BingoMenu/BingoMenuDetail/BingoPlate/CloseBtn>BtnClickAnim" })
				.Concat(Enumerable.Range(1, 9).SelectMany(n => new[] { "!@BingoMenu/BingoMenuDetail/BingoPlate/BingoAchieveMark/Achieve" + n,
					"Dalledex.Menu.BIngoNumBtn@BingoMenu/BingoMenuDetail/BingoPlate/BingoNumBtn" + n + "{id=" + n + "}>OnSelectBtnAnim" }))
				.Concat(Enumerable.Range(1, 6).Select(n => "NumberOfSprites@BingoMenu/BingoMenuDetail/BingoPlate/RewordIcn/Reword" + n + "/R" + n + "Level"))
				.Concat(Dialogs).ToArray(),

			["MonsterBox"] = new[] { "Dalledex.Menu.SceneMonsterBox@MonsterBox{_uiLoading=UILoading;_illustratedIconCreate=/IllustratedSel/MainContent/IllustratedScroll/IllustratedIconCreate;"
					+ "_sellPanelObj=/SellMonster/MainContent/SellPanel;_powerUpMatPanelObj=/PowerUpMatSel/MainContent/MatPanel;_skillUpMatPanelObj=/SkillUpMatSel/MainContent/MatPanel;"
					+ "_powerUpSelConSetIcon=/PowerUpSelConfirm/SelConInfo;_warningObjList=/WarningSell,/WarningSellRare,/WarningPowerUpRare,/WarningSkillUpRare,/WarningNoMonster,/WarningCostOver,/EvolveGetItemDialog,/WarningRecommend}",
				"Dalledex.UI.UILoading@MonsterBox/UILoading", "MonsterBoxData+Dalledex.Menu.MonsterBoxCommon", "Dalledex.Menu.MonsterMenuBundleLoad@BundleData",
				"@MonsterBoxRoot", "@PartyDetails", "@MemberSel", "@MemberBackBg", "@MemberChange", "@MonsterDetails", "@PowerUpBaseSel", "@PowerUpSelConfirm",
				"@PowerUpConfirm", "@PowerUpDirect", "@PowerUpMatSel", "@PowerUpResult", "@EvolveBaseSel", "@EvolveConfirm", "@EvolveDirect", "@EvolveResult",
				"@SellMonster", "@EvolveItemBox", "@MonsterList", "@SkillUpBaseSel", "@SkillUpConfirm", "@SkillUpMatSel", "@SkillUpDirect", "@SkillUpResult",
				"@IllustratedSel", "*Dalledex.Menu.MonsterBoxMainContent{_startDelayTime=0.3;_endDelayTime=0.3}", "*NguiSimpleDigit{_numbers=0,1,2,3,4,5,6,7,8,9}",
				"Dalledex.Menu.HeaderAreaUpdate@MonsterBox/_headerBtnObj/HeaderArea", "Dalledex.Menu.MonsterHomeBtn@MonsterBox/_homeBtnObj/HomeBtn>OnHomeBtnClick",
				"^UIButton+GemShopBtnClick+TapReaction@MonsterBox/_headerBtnObj/HeaderArea/GemBtn{_gemShopObject=/GemShop}>OnGemShopBtnClick",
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
				"UIPanel+UIScrollView+SpringPanel@PartyDetails/MainContent/PartyScroll{enabled=false}",
				"Dalledex.Menu.MonsterMenuIconCreate@PartyDetails/MainContent/PartyScroll/PartyIconCreate{_scrollObj=/PartyDetails/MainContent/PartyScroll;_partyObjList=/PartyPanel,/PartyPanel,/PartyPanel;"
					+ "_iconObject1=/PartySlot1;_iconObject2=/PartySlot2;_iconObject3=/PartySlot3;_iconObject4=/PartySlot4;_iconObject5=/PartySlot5}",
				"~UIDragScrollView@PartyPanel{scrollView=/PartyDetails/MainContent/PartyScroll}",
				"Dalledex.Menu.MonsterMenuBtnClick@PartyPanel/PartyOrganizeButton>PartyMonsterMenuDetailsBtnClick",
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
				"Dalledex.Menu.SellMonsterInfoBtn@SellMonster/MainContent/SellPanel/ResetBtn>ResetInfoBtnClick",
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
				// The material panel's recommend (the best materials picked) and reset (every pick undone) buttons
				"Dalledex.Menu.PowerUpRecSelect@PowerUpMatSel/MainContent/MatPanel/RecommendBtn>OnRecommned",
				"Dalledex.Menu.PowerUpMatSelInfoBtn@PowerUpMatSel/MainContent/MatPanel/ResetBtn>ResetInfoBtnClick",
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
				"Dalledex.Menu.SkillUpRecSelect@SkillUpMatSel/MainContent/MatPanel/RecommendBtn>OnRecommned",
				"Dalledex.Menu.SkillUpMatSelInfoBtn@SkillUpMatSel/MainContent/MatPanel/ResetBtn>ResetInfoBtnClick",
				"Dalledex.Menu.SkillUpDirectCreate@SkillUpDirect", "Dalledex.Menu.SkillUpResultSetBase+Dalledex.Menu.SkillUpResultOnClick@SkillUpResult",
				// Evolution: the base, the confirmation (the evolved monster), the effect, the result
				"Dalledex.Menu.EvolveSelIconCreate@EvolveBaseSel/MainContent/EvolveSelScroll/EvolveSelIconCreate{_iconObject=/EvolveSelIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~@EvolveSelIcon", "Dalledex.Menu.MonsterMenuBtnClick@EvolveSelIcon/Icon>ReturnEvolveConfirmBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@EvolveBaseSel/MainBackBtn/EvolveSelBackBtn>ReturnMonsterMenuBtnClick",
				"Dalledex.Menu.EvolveAfterMonster@EvolveConfirm/MainContent/EvolveAfter",
				"Dalledex.Menu.MonsterMenuBtnClick@EvolveConfirm/MainContent/EvolveEnterBtn>ReturnEvolveResultBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@EvolveConfirm/MainBackBtn/EvolveConBackBtn>ReturnEvolveBaseSelCancelBtnClick",
				"Dalledex.Menu.EvolveDirectCreate@EvolveDirect", "Dalledex.Menu.EvolveResultSetBase+Dalledex.Menu.EvolveResultOnClick@EvolveResult",
				"Dalledex.Menu.EvolveItemBoxInfo@EvolveItemBox/MainContent/EvolveItems{_iconObject=/EvolveItemIcon}",
				"~@EvolveItemIcon", "Dalledex.Menu.MonsterMenuBtnClick@EvolveItemIcon/Icon>ReturnEvolveGetIconBtnClick",
				"Dalledex.Menu.MonsterMenuBtnClick@EvolveItemBox/MainBackBtn/EvolveItemBackBtn>ReturnMonsterMenuBtnClick",
				// Monster list and details (a long press on an icon), with the lock
				"Dalledex.Menu.MonsterListIconCreate@MonsterList/MainContent/MonsterListScroll/MonsterListIconCreate{_iconObject=/MonsterListIcon;_hitObject=/MonsterBoxHit;_hitSoObject=/MonsterBoxHit}",
				"~Dalledex.Menu.WhHoldPressBtn+UIDragScrollView@MonsterListIcon/Icon",
				"Dalledex.Menu.MonsterMenuBtnClick@MonsterList/MainBackBtn/MonsterListBackBtn>ReturnMonsterMenuBtnClick",
				"Dalledex.Menu.DetailsSetBase@MonsterDetails/MainContent/Details", "MonsterLocked@MonsterDetails/MainContent/Details/LockedIconBtn>OnBtnClick",
				"Dalledex.Menu.DetailsOnClick@MonsterDetails/MainBackBtn/DetailsBackBtn>OnBackBtnClick",
				// Sorting: a list screen's sort button opens the sort window (the picture book's its own), whose panel sets the order,
				// the elements and tap skills shown and the key; its OK sorts the list, its cancel puts the settings back.
			}.Concat(new[] { "MemberSel", "PowerUpBaseSel", "PowerUpMatSel", "EvolveBaseSel", "SellMonster", "MonsterList", "SkillUpBaseSel", "SkillUpMatSel" }
				.SelectMany(s => SortButton(s, "IconSortWindow"))).Concat(SortButton("IllustratedSel", "IllustratedIconSortWindow"))
			.Concat(SortWindow("IconSortWindow", "Get,Level,Atk,Hp,Element,Rare,Type,Cost")).Concat(SortWindow("IllustratedIconSortWindow", "Number,Tribe,Element,Rare,Type,Cost"))
			.Concat(GemShop()).Concat(new[] { ("WarningSell", "Dalledex.Menu.WarningBtnSell+Dalledex.Menu.SellIconCreate{_dialogObject=Dialog}"),
				("WarningSellRare", "Dalledex.Menu.WarningBtnSellRare+Dalledex.Menu.SellIconCreate{_dialogObject=Dialog}"),
				("WarningPowerUpRare", "Dalledex.Menu.WarningBtnPowerUpRare+RareIconCreate{_dialogObject=Dialog}"),
				("WarningSkillUpRare", "Dalledex.Menu.WarningBtnSkillUpRare+RareIconCreate{_dialogObject=Dialog}"),
				("WarningNoMonster", "Dalledex.Menu.WarningBtnNoMonster"), ("WarningCostOver", "Dalledex.Menu.WarningBtnCostOver"),
				("EvolveGetItemDialog", "Dalledex.Menu.WarningBtnEvolveGet"), ("WarningRecommend", "Dalledex.Menu.WarningBtnRecommend") }.SelectMany(w => new[] {
				"~" + w.Item2.Replace("{", "@" + w.Item1 + "{") + (w.Item2.Contains('{') ? "" : "@" + w.Item1),
				"DialogCommon@" + w.Item1 + "/Dialog{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message;_signalObject=/" + w.Item1
					+ (YesOrNo.Contains(w.Item1) ? ";_noBtnDisp=true" : "") + "}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
				"@" + w.Item1 + "/Dialog/Base/YesBt>DialogCommon.OnYesBtnClick", "@" + w.Item1 + "/Dialog/Base/NoBt>DialogCommon.OnNoBtnClick" })).Concat(Dialogs).ToArray(),

			["Renrarex"] = new[] { "Dalledex.Renrarex.SceneRenrarex@RenrarexMain{_uiLoading=UILoading;_warningObjList=/WarningRenrarexConfirm,"
					+ "/WarningFriendRenrarexConfirm,/WarningRenrarexNoGem,/WarningRenrarexNoPoint,/WarningGemChangeConfirm,/WarningGearChangeConfirm,/WarningGearNoPoint,"
					+ "/WarningChangeItem,/GemShopDisp,/WarningEventRenrarexConfirm,/WarningLimitRenrarexConfirm,/WarningRenrarexNoRaidPoint,/WarningRenrarexNoTicket}",
				"Dalledex.UI.UILoading@RenrarexMain/UILoading", "RenrarexData", "Dalledex.Renrarex.RenrarexBundleLoad@BundleData",
				// The background that, coming from the home, starts enlarged and tweens in.
				"TweenScale@RenrarexMain/_bgFromHome{duration=0.3;enabled=false}",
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
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_spBtn>OnCatshaEventBtnClick", "Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_limitBtn>OnCatshaLimitBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_raidBtn>OnCatshaRaidBtnClick", "Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_pvpBtn>OnCatshaPvpBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_eventCampaign/RenrarexOnceBtn>OnEventCatshaPullBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_eventCampaign/RenrarexTenTimesBtn>OnEventCatshaPullTenBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_limitCampaign/RenrarexOnceBtn>OnLimitCatshaPullBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexUnderBtnMain/_limitCampaign/RenrarexTenTimesBtn>OnLimitCatshaPullTenBtnClick",
				// The draws on offer (from the top page) and back
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexTop/MainContent/GetPossibleBtn>OnCatshaGetPossibleBtnClick",
				"Dalledex.Renrarex.RenrarexBtnClick@RenrarexGetPossible/MainBackBtn/GetPossibleBackBtn>OnCatshaTopBackBtnClick",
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
				("WarningRenrarexNoGem", "Dalledex.Renrarex.WarningBtnNoGem{_dialogBase=Dialog}"), ("WarningRenrarexNoPoint", "Dalledex.Renrarex.WarningBtnNoFriendPoint{_dialogBase=Dialog}"),
				("WarningGemChangeConfirm", "Dalledex.Renrarex.WarningBtnGemChangeConf"), ("WarningGearChangeConfirm", "Dalledex.Renrarex.WarningBtnGearChangeConf"),
				("WarningGearNoPoint", "Dalledex.Renrarex.WarningBtnNoGearPoint{_dialogBase=Dialog}"), ("WarningChangeItem", ""),
				// The draws paid with raid points or special tickets, and the limited draw (its tickets held, spent and left).
				("WarningEventRenrarexConfirm", "Dalledex.Renrarex.WarningBtnEventRenrarexConf"), ("WarningLimitRenrarexConfirm", "Dalledex.Renrarex.WarningBtnLimitRenrarexConf{_dialogBase=Dialog}"),
				("WarningRenrarexNoRaidPoint", "Dalledex.Renrarex.WarningBtnNoRaidPoint{_dialogBase=Dialog}"), ("WarningRenrarexNoTicket", "") }.SelectMany(w => new[] {
				"~^" + w.Item2.Replace("{", "@" + w.Item1 + "{") + (w.Item2.Contains('{') ? "" : "@" + w.Item1),
				"DialogCommon@" + w.Item1 + "/Dialog{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message;_signalObject=/" + w.Item1
					+ (YesOrNo.Contains(w.Item1) ? ";_noBtnDisp=true" : "") + "}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
				"TweenScale@" + w.Item1 + "/Dialog/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
				"@" + w.Item1 + "/Dialog/Base/YesBt>DialogCommon.OnYesBtnClick", "@" + w.Item1 + "/Dialog/Base/NoBt>DialogCommon.OnNoBtnClick" })).Concat(Dialogs).ToArray(),

			["ShakeMenu"] = new[] { "Dalledex.Menu.SceneShakeMenu@UI Root{_uiLoading=UILoading;_uiRoot=/UI Root;btmObj=BlueToothMessage;ShakeMenuDataObj=/ShakeMenuData;"
					+ "shakeDialog=ShakeDialog;ShakeTopObj=MainContent/ShakeTop;ShakeGachaObj=MainContent/ShakeGacha;ShakeGachaFriendObj=MainContent/ShakeGachaSearchList;"
					+ "ShakeGachaConnectWindowObj=MainContent/ShakeGachaConnectWindow;ShakeTradeRootObj=MainContent/ShakeTrade;GetMonsterListRoot=ShakeGachaGetMonsterList;DetailsRoot=MonsterDetails}",
				"Dalledex.UI.UILoading@UI Root/UILoading", "Dalledex.Menu.BlueToothMessage@UI Root/BlueToothMessage",
				"Dalledex.Menu.ShakeMenuData+Dalledex.Menu.ShakeMenuCommon@ShakeMenuData", "!UIAtlas@Atlas",
				// The panels' entrance and exit animations last as the scene sets them (one of no length reports no end).
				"*ShakeAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}", "*Dalledex.Menu.MonsterBoxMainContent{_startDelayTime=0.3;_endDelayTime=0.3}",
				"!@UI Root/MainContent", "!Dalledex.Menu.ShakeMenuHomeBtn@UI Root/MainHomeBtn>HomeBtnClickAnim",
				"!Dalledex.Menu.ShakeMenuHomeBtn@UI Root/MainBackBtn>BackBtnClickAnim", "!@UI Root/MainHeader",
				"^UIButton+GemShopBtnClick+TapReaction@UI Root/MainHeader/HeaderArea/GemBtn{_gemShopObject=/GemShop}>OnGemShopBtnClick",
				// The top: total shakes, today's gacha and trade counts, a button for each kind of shake.
				"!Dalledex.Menu.ShakeTop@UI Root/MainContent/ShakeTop{ShakeMenuDataObj=/ShakeMenuData;SceneShakeMenuObj=/UI Root;"
					+ "ShakeFriend=/UI Root/MainContent/ShakeFriend;ShakeGacha=/UI Root/MainContent/ShakeGacha;ShakeTrade=/UI Root/MainContent/ShakeTrade}",
				"@UI Root/MainContent/ShakeTop/FriendBase>Dalledex.Menu.ShakeTop.onFriendButton", "@UI Root/MainContent/ShakeTop/GachaBase>Dalledex.Menu.ShakeTop.onGachaButton",
				"@UI Root/MainContent/ShakeTop/TradeBase>Dalledex.Menu.ShakeTop.onTradeButton",
				// Shake for a friend, for the shake gacha: shake, the partners found, the partner's window.
				"!Dalledex.Menu.ShakeFriend@UI Root/MainContent/ShakeFriend{SceneShakeMenuObj=/UI Root;ShakeTop=/UI Root/MainContent/ShakeTop;"
					+ "BTMassageObj=/UI Root/BlueToothMessage;ShakeFriendSearchList=/UI Root/MainContent/ShakeFriendSearchList;BackButton=BackBtn;HomeButton=HomeBtn}",
				"@UI Root/MainContent/ShakeFriend/ShakeBtn>Dalledex.Menu.ShakeFriend.onShakeButton",
				"@UI Root/MainContent/ShakeFriend/BackBtn>Dalledex.Menu.ShakeFriend.onBackButton", "@UI Root/MainContent/ShakeFriend/HomeBtn>Dalledex.Menu.ShakeFriend.onHomeButton",
				"!Dalledex.Menu.ShakeGacha@UI Root/MainContent/ShakeGacha{SceneShakeMenuObj=/UI Root;ShakeMenuDataObj=/ShakeMenuData;ShakeTop=/UI Root/MainContent/ShakeTop;"
					+ "BTMassageObj=/UI Root/BlueToothMessage;ShakeGachaSearchList=/UI Root/MainContent/ShakeGachaSearchList;"
					+ "ShakeGachaConnectWindow=/UI Root/MainContent/ShakeGachaConnectWindow;BackButton=BackBtn;HomeButton=HomeBtn}",
				"@UI Root/MainContent/ShakeGacha/ShakeBtn>Dalledex.Menu.ShakeGacha.onShakeButton",
				"@UI Root/MainContent/ShakeGacha/BackBtn>Dalledex.Menu.ShakeGacha.onBackButton", "@UI Root/MainContent/ShakeGacha/HomeBtn>Dalledex.Menu.ShakeGacha.onHomeButton",
				"!Dalledex.Menu.ShakeRenrarexDirectCreate@UI Root/MainContent/ShakeGachaDirect{ShakeMenuObj=/UI Root;ShakeMenuDataObj=/ShakeMenuData;"
					+ "ShakeGachaDirectObj=/UI Root/MainContent/ShakeGachaDirect}",
				// The monsters a shake gacha drew, after its reveal: their icons (each shows its element until the shade is gone), the back button.
				"!Dalledex.Menu.ShakeGachaGetMonsterList@UI Root/ShakeGachaGetMonsterList{ShakeTopObj=/UI Root/MainContent/ShakeTop;FadeObj=Fade}",
				"@UI Root/ShakeGachaGetMonsterList/MainBackBtn/BackBtn>Dalledex.Menu.ShakeGachaGetMonsterList.onBackButton",
				"Dalledex.Menu.ShakeGachaGetMonsterCreate@UI Root/ShakeGachaGetMonsterList/MainContent/MonsterScroll/MonsterIconCreate{_iconObject=/GetIcon;_hitObject=/GetHit;"
					+ "_fadeObj=/UI Root/ShakeGachaGetMonsterList/Fade}",
				"TweenAlpha@UI Root/ShakeGachaGetMonsterList/Fade/shade{tweenTagId=ShadeOut;duration=0.2;enabled=false;onFinished=>Dalledex.Menu.ShakeGachaGetMonsterCreate.TweenEnd}",
				"~@GetIcon", "NguiSimpleNumber@GetIcon/Icon/LevelNumFont/NguiNumberPrefab", "~@GetHit",
				// A long press on a listed monster: its details (stats, skills), the lock and the back button, whose handlers wait for the
				// tween the tap plays (the button's own, which its TapReaction springs back).
				"Dalledex.Menu.ShakeWhRenrarexHoldPressBtn+UIDragScrollView@GetIcon/Icon", "!@UI Root/MonsterDetails",
				"Dalledex.Menu.ShakeRenrarexDetailsSetBase@UI Root/MonsterDetails/MainContent/Details{_rootObj=/UI Root}",
				"TweenScale+TapReaction+UIButton+Dalledex.Menu.ShakeRenrarexMonsterLocked@UI Root/MonsterDetails/MainContent/Details/LockedIconBtn{_releaseTween=/UI Root/MonsterDetails/MainContent/Details/LockedIconBtn;"
					+ "onClick=>OnBtnClick;onClick=>TweenScale.ResetToBeginning;onClick=>TweenScale.Play}",
				"TweenScale+TapReaction+UIButton+Dalledex.Menu.ShakeRenrarexDetailsOnClick@UI Root/MonsterDetails/MainBackBtn/DetailsBackBtn{_releaseTween=/UI Root/MonsterDetails/MainBackBtn/DetailsBackBtn;"
					+ "onClick=>OnBackBtnClick;onClick=>TweenScale.ResetToBeginning;onClick=>TweenScale.Play}",
				// The trade: the player's monsters (one tapped to put it up), shake, the partners found, the partner's window (both
				// monsters sent), the confirmation (the trade on the server) and its closing dialog.
				"!Dalledex.Menu.ShakeTrade@UI Root/MainContent/ShakeTrade{ShakeTopObj=/UI Root/MainContent/ShakeTop;ShakeTradeSetObj=/UI Root/MainContent/ShakeTradeSet;"
					+ "ShakeGachaDirectObj=/UI Root/MainContent/ShakeGachaDirect;shakeGachaDirectCreate=/UI Root/MainContent/ShakeGachaDirect}",
				"@UI Root/MainContent/ShakeTrade/BackBtn>Dalledex.Menu.ShakeTrade.onBackButton", "@UI Root/MainContent/ShakeTrade/HomeBtn>Dalledex.Menu.ShakeTrade.onHomeButton",
				"Dalledex.Menu.TradeMonsterListIconCreate@UI Root/MainContent/ShakeTrade/MonsterScroll/MonsterIconCreate{_iconObject=/TradeIcon;_hitObject=/TradeHit}",
				"~@TradeIcon", "Dalledex.Menu.TradeMonsterIconData+Dalledex.Menu.TradeMonsterWhHoldPressBtn@TradeIcon/Icon>SetTradeMyCharactor",
				"NguiSimpleNumber@TradeIcon/Icon/LevelNumFont/NguiNumberPrefab", "~@TradeHit", "*NguiSimpleDigit{_numbers=0,1,2,3,4,5,6,7,8,9}",
				"!Dalledex.Menu.ShakeTradeSet@UI Root/MainContent/ShakeTradeSet{ShakeMenuObj=/UI Root;ShakeMenuDataObj=/ShakeMenuData;ShakeTop=/UI Root/MainContent/ShakeTop;"
					+ "ShakeTrade=/UI Root/MainContent/ShakeTrade;ShakeTradeSearchList=/UI Root/MainContent/ShakeTradeSearchList;BTMassageObj=/UI Root/BlueToothMessage;"
					+ "BackButton=BackBtn;HomeButton=HomeBtn}",
				"UISprite@UI Root/MainContent/ShakeTradeSet/iconRareStar{mAtlas=/Atlas}", "@UI Root/MainContent/ShakeTradeSet/ShakeBtn>Dalledex.Menu.ShakeTradeSet.onShakeButton",
				"@UI Root/MainContent/ShakeTradeSet/BackBtn>Dalledex.Menu.ShakeTradeSet.onBackButton", "@UI Root/MainContent/ShakeTradeSet/HomeBtn>Dalledex.Menu.ShakeTradeSet.onHomeButton",
				"!Dalledex.Menu.ShakeTradeConnect@UI Root/MainContent/ShakeTradeConnect{BTMassageObj=/UI Root/BlueToothMessage;ShakeTradeSetObj=/UI Root/MainContent/ShakeTradeSet;"
					+ "TradeConfirmObj=/UI Root/MainContent/ShakeTradeConfirm;SceneShakeMenuObj=/UI Root}",
				"@UI Root/MainContent/ShakeTradeConnect/OkButton>Dalledex.Menu.ShakeTradeConnect.onOkButton",
				"@UI Root/MainContent/ShakeTradeConnect/CancelButton>Dalledex.Menu.ShakeTradeConnect.onCancelButton",
				"!Dalledex.Menu.ShakeTradeConfirm@UI Root/MainContent/ShakeTradeConfirm{BTMessage=/UI Root/BlueToothMessage;ShakeTop=/UI Root/MainContent/ShakeTop;"
					+ "ShakeGachaDirectObj=/UI Root/MainContent/ShakeGachaDirect;shakeGachaDirectCreate=/UI Root/MainContent/ShakeGachaDirect;"
					+ "ShakeTradeSetObj=/UI Root/MainContent/ShakeTradeSet;BackButton=BackBtn;HomeButton=HomeBtn;_goDialog=/TradeDialog;_goDialogBase=/TradeDialogBase}",
				"UISprite@UI Root/MainContent/ShakeTradeConfirm/myIconRareStar{mAtlas=/Atlas}", "UISprite@UI Root/MainContent/ShakeTradeConfirm/ptIconRareStar{mAtlas=/Atlas}",
				"@UI Root/MainContent/ShakeTradeConfirm/OkButton>Dalledex.Menu.ShakeTradeConfirm.onOkButton",
				"@UI Root/MainContent/ShakeTradeConfirm/BackBtn>Dalledex.Menu.ShakeTradeConfirm.onBackButton",
				"@UI Root/MainContent/ShakeTradeConfirm/HomeBtn>Dalledex.Menu.ShakeTradeConfirm.onHomeButton",
				"~ShakeTradeDialogCommon@TradeDialog", "TweenScale@TradeDialog/_goBase{enabled=false}",
				"TweenScale@TradeDialog/_goBase{tweenGroup=1;duration=0.2;enabled=false;onFinished=>ShakeTradeDialogCommon.OnTweenCloseFinished}", "~ShakeTradeDialogBase@TradeDialogBase>OnYesBtnClick" }
				.Concat(ShakeConnectWindow("Friend", "BTMassageObj=/UI Root/BlueToothMessage;ShakeFriend=/UI Root/MainContent/ShakeFriend;SceneShakeMenuObj=/UI Root"))
				.Concat(ShakeConnectWindow("Gacha", "BTMassageObj=/UI Root/BlueToothMessage;ShakeGacha=/UI Root/MainContent/ShakeGacha;SceneShakeMenuObj=/UI Root;"
					+ "ShakeMenuDataObj=/ShakeMenuData;ShakeGachaDirectObj=/UI Root/MainContent/ShakeGachaDirect;shakeGachaDirectCreate=/UI Root/MainContent/ShakeGachaDirect"))
				.Concat(ShakePartner("UI Root/MainContent/ShakeTradeConnect/FriendBase"))
				.Concat(ShakeSearchList("Friend")).Concat(ShakeSearchList("Gacha")).Concat(ShakeSearchList("Trade")).Concat(new[] { "!@UI Root/ShakeDialog" }).Concat(DialogAt("UI Root/ShakeDialog", null)).Concat(GemShop()).Concat(Dialogs).ToArray(),

			["FriendMenu"] = new[] { "Dalledex.Menu.SceneFriendMenu@FriendMenu{_uiLoading=UILoading}", "Dalledex.UI.UILoading@FriendMenu/UILoading",
				"FriendMenuData+Dalledex.Menu.FriendMenuCommon", "!UIAtlas@Atlas",
				// Prefabs: a friend (tapped for the detail), a request received (accept, deny), the profile the detail views show.
				"~Dalledex.Menu.FriendMenuListBtnClick@FriendCell>FriendListInGameDetailBtnClickAnim", "~@FriendRequestCell",
				"Dalledex.Menu.FriendRequestListBtnClick@FriendRequestCell/AcceptBtn>AceptRequestAnim",
				"Dalledex.Menu.FriendRequestListBtnClick@FriendRequestCell/DenyBtn>DeniedRequestAnim",
				"UISprite@FriendCell/FriendListCellRank{mAtlas=/Atlas}", "NumberOfSprites@FriendCell/FriendListCellFriendLevel",
				"UISprite@FriendRequestCell/FriendListCellRank{mAtlas=/Atlas}", "NumberOfSprites@FriendRequestCell/FriendListCellFriendLevel",
				"~@FriendInfo/FriendMonsterICN", "UISprite@FriendInfo/FriendRANK{mAtlas=/Atlas}", "NumberOfSprites@FriendInfo/FriendMonsterLevel",
				// Panels: the request list is up while the scene loads (its list fills it), the others wait to be opened; the menu shows
				// the waiting requests' count on the request list's button, the lists their sort (and reject-all) buttons only with rows.
				"!Dalledex.Menu.FriendRequestCount@FriendMenu/FriendMenuRoot{InfoPlate=FriendRequestListBtn/InfoPlate;RequestCount=FriendRequestListBtn/InfoPlate/RequestCountFont}",
				"UILabel@FriendMenu/FriendMenuRoot/FriendRequestListBtn/InfoPlate/RequestCountFont",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendMenuRoot/FriendListBtn>FriendListBtnClickAnim",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendMenuRoot/FriendRequestListBtn>FriendRequestListBtnClickAnim",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendMenuRoot/FriendSearchBtn>FriendSerchBtnClickAnim",
				"Dalledex.Menu.FriendMenuBackBtn@FriendMenu/FriendMenuRoot/MainBackBtn>BtnClickAnim",
				"Dalledex.Menu.FriendMenuHomeBtn@FriendMenu/FriendMenuRoot/MainHomeBtn>BtnClickAnim",
				"!FriendBtnUICheck@FriendMenu/FriendListInGame", "FriendMenuInGameUIList@FriendMenu/FriendListInGame/MainContent/InGameFriendListNum",
				"@FriendMenu/FriendListInGame/MainContent/InGameFriendListNum/InGameFriendListNowListFont",
				"@FriendMenu/FriendListInGame/MainContent/InGameFriendListNum/InGameFriendListMaxListFont", "@FriendMenu/FriendListInGame/MainContent/FriendInfoFont",
				"Dalledex.Menu.GenerateFriendList+UIGrid@FriendMenu/FriendListInGame/MainContent/FriendListInGameScrollView/FriendListInGameGrid{CellSpriteObj=/FriendCell}",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendListInGame/RequestListTab>FriendRequestListTabBtnClickAnim",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendListInGame/SearchTab>FriendSearchTabBtnClickAnim",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendListInGame/MainBackBtn>ReturnFriendMenuBtnClickAnim",
				"!@FriendMenu/FriendDetailInGame", "Dalledex.Menu.FriendDetailInGame@FriendMenu/FriendDetailInGame/MainContent/FriendDetailInGameContents{FriendSpriteObj=/FriendInfo}",
				"Dalledex.Menu.FriendRejectBtn@FriendMenu/FriendDetailInGame/MainContent/FriendRemoveBtn>BtnClickAnim",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendDetailInGame/MainBackBtn>ReturnFriendInGameListBtnClickAnim",
				"FriendRequestBtnUICheck@FriendMenu/FriendRequestList", "FriendRequestListUI@FriendMenu/FriendRequestList/MainContent/FriendRequestListFrame/FriendRequestListNum",
				"@FriendMenu/FriendRequestList/MainContent/FriendRequestListFrame/FriendRequestListNum/FriendRequestListNowFont",
				"@FriendMenu/FriendRequestList/MainContent/FriendRequestListFrame/FriendRequestListNum/FriendRequestListMaxFont",
				"@FriendMenu/FriendRequestList/MainContent/FriendRequestInfoFont", "@FriendMenu/FriendRequestList/MainContent/FriendRequestNoFont",
				"Dalledex.Menu.GenerateFriendRequestList+UIGrid@FriendMenu/FriendRequestList/MainContent/FriendRequestListScrollView/FriendRequestListGrid{CellSpriteObj=/FriendRequestCell}",
				"Dalledex.Menu.FriendAllDeniedBtn@FriendMenu/FriendRequestList/MainCancelBtn/RejectButton>DeniedAllRequestAnim",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendRequestList/FriendListTab>FriendListTabBtnClickAnim",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendRequestList/MainBackBtn>ReturnFriendMenuBtnClickAnim",
				"!@FriendMenu/FriendSearch", "Dalledex.Menu.FriendMenuSearchUI@FriendMenu/FriendSearch/MainContent/MyIDFont",
				"@FriendMenu/FriendSearch/MainContent/DefaultText1Font", "@FriendMenu/FriendSearch/MainContent/DefaultText2Font",
				"UIInput+Dalledex.Menu.FriendMenuInputChange@FriendMenu/FriendSearch/MainContent/InputFriendID",
				"Dalledex.Menu.FriendIDInputBtnClick@FriendMenu/FriendSearch/MainContent/SearchBtn>BtnClickAnim",
				"Dalledex.Menu.FriendMenuBtnClick@FriendMenu/FriendSearch/MainBackBtn>ReturnFriendMenuBtnClickAnim",
				"!@FriendMenu/FriendSearchResult", "Dalledex.Menu.FriendMenuSearchResultUI@FriendMenu/FriendSearchResult/MainContent/FriendSearchResultContents{FriendSpriteObj=/FriendInfo}",
				"Dalledex.Menu.FriendRequestBtnClick@FriendMenu/FriendSearchResult/MainContent/FriendRequestSendBtn>FriendRequestSendBtnClickAnim",
				"Dalledex.Menu.FriendMenuBackBtn@FriendMenu/FriendSearchResult/MainBackBtn>FriendSearchClickAnim",
				// Warnings: a dialog whose answer goes to the warning's own class, or buttons of their own.
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningFriendAgreementConfirm/AgreeBtn>OnWarningAceptRequestAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningFriendAgreementConfirm/AgreeCancelBtn>OnWarningCancelAceptRequestAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningAllRequestRejectConfirm/AllDenyBtn>OnWarningAllDeniedRequestAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningAllRequestRejectConfirm/AllDenyCancelBtn>OnWarningCancelAllDeniedRequestAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningFriendRemoveConfirm/RemoveBtn>OnWarningRejectAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningFriendRemoveConfirm/RemoveCancelBtn>OnWarningCancelRejectAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningFriendRejectConfirm/DenyRequestBtn>OnWarningDeniedRequestAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningFriendRejectConfirm/DenyRequestCancelBtn>OnWarningCancelDeniedRequestAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningMaxFriend/MaxFriendOKBtn>OnWarningMaxFriendAnim",
				"Dalledex.Menu.FriendMenuWarningBtn@FriendMenu/WarningSendFriendRequest/SendRequestOKBtn>OnWarningSendFriendRequestAnim" }
				.Concat(new[] { "SendFriendRequest", "FriendRemoveConfirm", "FriendRejectConfirm", "MaxFriend", "FriendAgreementConfirm", "AllRequestRejectConfirm" }
				.SelectMany(w => Warning("FriendMenu/Warning" + w, w == "FriendAgreementConfirm" || w == "AllRequestRejectConfirm" ? null : "Dalledex.Menu.Warning" + w)))
				.Concat(FriendSortButton("FriendListInGame")).Concat(FriendSortButton("FriendRequestList")).Concat(FriendSortWindow())
				.Concat(Dialogs).ToArray(),

			["RaidMenu"] = new[] { "Dalledex.Raid.SceneRaidMenu@RaidMenu", "RaidMenuData", "Dalledex.Raid.RaidMenuBundleLoad@BundleData", "@SkipCover",
				"!UIAtlas@NumberAtlas", "*Dalledex.Raid.RaidAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}", "@RaidMenuRoot/MainHeader",
				"Dalledex.Raid.RaidMenuHomeBtn@RaidMenuRoot/MainHomeBtn/HomeBtn>BtnClickAnim", "Dalledex.Raid.RaidMenuQuestBtn@RaidMenuRoot/MainBackBtn/QuestBtn>BtnClickAnim",
				"Dalledex.Raid.RaidMenuBravoBtn@RaidMenuRoot/BravoContent/BravoBtn>BravoAnim", "Dalledex.Raid.RaidMenuRootBtnInfo@RaidMenuRoot/InfoContent",
				"Dalledex.Raid.ShowRaidBingo@RaidMenuRoot/InfoContent/BINGOinfoBtn>BtnClickAnim",
				"Dalledex.Raid.RaidMenuBtnClick@RaidMenuRoot/InfoContent/RankinginfoBtn>RaidMenuRankingBtnClickAnim",
				// The raid list: the summon button (while the user has no boss) and a row per other boss, from prefabs.
				"Dalledex.Raid.GenerateRaidList+UIScrollView+UIPanel@RaidMenuRoot/MainContent/RaidList{PlayerObj=/SummonBtnPrefab;OtherObj=/RaidListBtnPrefab}",
				"UIGrid@RaidMenuRoot/MainContent/RaidList/RaidGrid",
				"~Dalledex.Raid.RaidMenuRaidSummonsBtn@SummonBtnPrefab>RaidListBtnClick", "~Dalledex.Raid.RaidMenuRaidListBtn@RaidListBtnPrefab>RaidListBtnClick",
				"Dalledex.Raid.RaidMenuPlayerSummonAnim+TweenRotation@SummonBtnPrefab/SummonAnim{duration=1;onFinished=>Onfinished}",
				"~@ChallengeCellPrefab",
				// The windows' parts (each window below has its dialog): summon, first challenge, challenge (also after a fight; with the
				// players who hit the boss, from a prefab), call for rescue (the players asked, from a prefab) and the re-challenge prompt
				// after it, the bingo card; the summon effects.
				"Dalledex.Raid.RaidInfoSummonPlate@RaidMenu/WarningRaidMenuSummons/RaidSummonInfoPlate",
				"@RaidMenu/WarningRaidMenuSummons/SummonBtn>RaidMenuData.OnServerSummonConnector_",
				"Dalledex.Raid.RaidMenuDlogCloseBtn@RaidMenu/WarningRaidMenuSummons/CloseBtn>SummonsCloseBtnClickAnim",
				"Dalledex.Raid.RaidFirstInfoPlate@RaidMenu/WarningRaidMenuFirstChallenge/RaidChallengeInfoPlate",
				"Dalledex.Raid.RaidMenuFirstChallengeBtnClick@RaidMenu/WarningRaidMenuFirstChallenge/NormalAttackBtn>FirstBtnClickAnim",
				"Dalledex.Raid.RaidMenuFirstChallengeBtnClick@RaidMenu/WarningRaidMenuFirstChallenge/FullAttackBtn{AttckType=1}>FirstBtnClickAnim",
				"Dalledex.Raid.RaidMenuFirstChallengeBtnClick@RaidMenu/WarningRaidMenuFirstChallenge/NonFullAttackBtn{AttckType=1}>FirstBtnClickAnim",
				"Dalledex.Raid.RaidMenuDlogCloseBtn@RaidMenu/WarningRaidMenuFirstChallenge/CloseBtn>FirstChallengeCloseBtnClickAnim",
				"Dalledex.Raid.RaidMenuDlogCloseBtn@RaidMenu/WarningRaidMenuChallenge/CloseBtn>ChallengeCloseBtnClickAnim",
				"Dalledex.Raid.RaidMenuDlogCloseBtn@RaidMenu/WarningRaidMenuReChallenge/CloseBtn>ReChallengeCloseBtnClickAnim",
				"Dalledex.Raid.RaidMenuDlogCloseBtn@RaidMenu/WarningRaidMenuResult/CloseBtn>ResultCloseBtnClickAnim",
				"Dalledex.Raid.RaidMenuDlogCloseBtn@RaidMenu/WarningRaidMenuAfterResult/CloseBtn>AfterResultCloseBtnClickAnim",
				"~@ResultCellPrefab", "Dalledex.Raid.RaidMenuMemberFrirendRequestBtn@ResultCellPrefab/FriendRequestBtn>FriendRequestBtnClickAnim",
				"Dalledex.Raid.GenerateReliefList@RaidMenu/WarningRaidMenuReliefRequest/ReliefList{ReliefObj=/ReliefBtnPrefab}", "~@ReliefBtnPrefab",
				"UIGrid@RaidMenu/WarningRaidMenuReliefRequest/ReliefList/ReliefGrid",
				"@RaidMenu/WarningRaidMenuReliefRequest/SendBtn>RaidMenuData.OnServerSendRescueConnector_",
				"Dalledex.Raid.RaidBingoBtnControl+Dalledex.Raid.RaidBingoDetailControl@RaidMenu/BingoInfoWindow/BingoPlate",
				"Dalledex.Raid.RaidBingoCloseBtn@RaidMenu/BingoInfoWindow/CloseBtn>BtnClickAnim",
				"Dalledex.Raid.GenerateNormalSSA@GenerateNormalSSA{_ssaBase=NormalSSA}", "NormalSSA@GenerateNormalSSA/NormalSSA",
				"Dalledex.Raid.GenerateAwakeSSA@GenerateAwakeSSA{_ssaBase=AwakeSSA}", "AwakeSSA@GenerateAwakeSSA/AwakeSSA",
			}.Concat(new[] { "WarningRaidMenuChallenge", "WarningRaidMenuAfterChallenge" }.SelectMany(w => new[] {
				"Dalledex.Raid.RaidInfoPlate@RaidMenu/" + w + "/RaidChallengeInfoPlate",
				"Dalledex.Raid.RaidMenuChallengeBtnClick@RaidMenu/" + w + "/NormalAttackBtn>BtnClickAnim",
				"Dalledex.Raid.RaidMenuChallengeBtnClick@RaidMenu/" + w + "/FullAttackBtn{AttckType=1}>BtnClickAnim",
				"Dalledex.Raid.RaidMenuChallengeBtnClick@RaidMenu/" + w + "/NonFullAttackBtn{AttckType=1}>BtnClickAnim",
				"Dalledex.Raid.RaidMenuChallengeBtnClick@RaidMenu/" + w + "/FirstNormalAttackBtn>FirstBtnClickAnim",
				"Dalledex.Raid.RaidMenuChallengeBtnClick@RaidMenu/" + w + "/FirstFullAttackBtn{AttckType=1}>FirstBtnClickAnim",
				"Dalledex.Raid.RaidMenuChallengeBtnClick@RaidMenu/" + w + "/FirstNonFullAttackBtn{AttckType=1}>FirstBtnClickAnim",
				"Dalledex.Raid.GenerateChallengeList+UIScrollView@RaidMenu/" + w + "/ChallengeList{ChallengeObj=/ChallengeCellPrefab}",
				"UIGrid@RaidMenu/" + w + "/ChallengeList/ChallengeGrid", "@RaidMenu/" + w + "/ChallengeNoAttackFont",
				"@RaidMenu/" + w + "/ChallengeParticipantsBG/ParticipantsNumFont" }))
			// The result of a fight the boss lost (awake, or not): the boss and the players who hit it (a row each, from a prefab,
			// with a friend request button).
			.Concat(new[] { "WarningRaidMenuResult", "WarningRaidMenuAfterResult" }.SelectMany(w => new[] {
				"Dalledex.Raid.RaidInfoResultPlate@RaidMenu/" + w + "/RaidResultInfoPlate",
				"Dalledex.Raid.GenerateResultList+UIScrollView@RaidMenu/" + w + "/ResultList{ResultObj=/ResultCellPrefab}",
				"UIGrid@RaidMenu/" + w + "/ResultList/ResultGrid", "@RaidMenu/" + w + "/ResultNoAttackFont",
				"@RaidMenu/" + w + "/ResultParticipantsBG/ParticipantsNumFont" }))
			.Concat(Enumerable.Range(1, 9).Select(i => "Dalledex.Raid.RaidBingoNumBtn@RaidMenu/BingoInfoWindow/BingoPlate/Number" + i + "{id=" + i + "}>OnSelectBtnAnim"))
			// The monster box is full: to the monster box, or to the shop.
			.Concat(Warning("RaidMenu/WarningRaidMenuMonsterMax", null)).Concat(new[] {
				"Dalledex.Raid.RaidMenuMaxMonsterBtn@RaidMenu/WarningRaidMenuMonsterMax/MonsterBoxBtn>MonterBoxBtnClickAnim",
				"Dalledex.Raid.RaidMenuMaxMonsterBtn@RaidMenu/WarningRaidMenuMonsterMax/ShopBtn>ShopBtnClickAnim" })
			.Concat(new[] { ("WarningRaidMenuSummons", "Dalledex.Raid.ShowRaidSummonBoss"), ("WarningRaidMenuFirstChallenge", "Dalledex.Raid.ShowFirstRaidBoss"),
				("WarningRaidMenuChallenge", "Dalledex.Raid.ShowRaidBoss"), ("WarningRaidMenuAfterChallenge", "Dalledex.Raid.ShowRaidBoss{_challengemode=1}"),
				("WarningRaidMenuReliefRequest", ""), ("WarningRaidMenuReChallenge", ""), ("BingoInfoWindow", ""),
				("WarningRaidMenuResult", "Dalledex.Raid.ShowResultRaidBoss"), ("WarningRaidMenuAfterResult", "Dalledex.Raid.ShowResultRaidBoss{_resultmode=1}"),
				("WarningBravo", "Dalledex.Raid.WarningBravo"), ("WarningNoTicket", "Dalledex.Raid.WarningNoTicket"),
				("WarningSendFriendRequest", "Dalledex.Raid.WarningSendRaidFriendRequest") }.SelectMany(w => new[] {
				"!" + (w.Item2.Contains('{') ? w.Item2.Replace("{", "@RaidMenu/" + w.Item1 + "{") : w.Item2 + "@RaidMenu/" + w.Item1),
				"DialogCommon@RaidMenu/" + w.Item1 + "/Dialog{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message;_signalObject=/RaidMenu/" + w.Item1 + "}",
				"TweenScale@RaidMenu/" + w.Item1 + "/Dialog/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
				"TweenScale@RaidMenu/" + w.Item1 + "/Dialog/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
				"@RaidMenu/" + w.Item1 + "/Dialog/Base/YesBt>DialogCommon.OnYesBtnClick", "@RaidMenu/" + w.Item1 + "/Dialog/Base/NoBt>DialogCommon.OnNoBtnClick" })).Concat(Dialogs).ToArray(),

			["RaidRanking"] = new[] { "Dalledex.RaidRanking.SceneRankingMenu@RankingMenu", "Dalledex.RaidRanking.RankingMenuData@RankingMenuData",
				"@RaidMenuRoot", "@MonsterDetails", "Dalledex.Webview.WindowAnimation@WebView/WebViewWindow", "@NowLoadingPanel/NowLoadingPlate", "Camera@Camera",
				"!UIAtlas@NumberAtlas", "*Dalledex.Raid.RaidAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}",
				"*Dalledex.RaidRanking.RankingAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}",
				// The ranking: its animated parts and title, the rows (from a prefab), the switches all/friends and top/around me, home and back.
				"Dalledex.Menu.RaidRankingMenuUI@RankingMenu/RaidMenuRanking", "@RankingMenu/RaidMenuRanking/MainHeader",
				"Dalledex.RaidRanking.RankingTitleControl@RankingMenu/RaidMenuRanking/MainHeader/Title",
				"Dalledex.RaidRanking.GenerateRankingList+UIScrollView+UIPanel@RankingMenu/RaidMenuRanking/MainContent/RankingScrollView{RankingObj=/RankingCellPrefab}",
				"UIGrid@RankingMenu/RaidMenuRanking/MainContent/RankingScrollView/RankingGrid", "~@RankingCellPrefab", "UISprite@RankingCellPrefab/Medal",
				"Dalledex.RaidRanking.RankingHoldPressBtn@RankingCellPrefab/LeaderICN",
				"Dalledex.RaidRanking.RankingMenuSortViewBtn@RankingMenu/RaidMenuRanking/MainDispSortBtn/SortViewBtn>BtnClickAnim",
				"Dalledex.RaidRanking.RankingMenuSortPotisionBtn@RankingMenu/RaidMenuRanking/MainPosSortBtn/SortPositionBtn{_First=First;_Self=Self}>BtnClickAnim",
				"Dalledex.RaidRanking.RankingMenuHomeBtn@RankingMenu/RaidMenuRanking/MainHomeBtn/HomeBtn>BtnClickAnim",
				"Dalledex.RaidRanking.RankingMenuBackBtn@RankingMenu/RaidMenuRanking/MainBackBtn/BackBtn>BackRaidBtnClickAnim",
				"Dalledex.RaidRanking.RankingMenuRewardBtn@RankingMenu/RaidMenuRanking/MainContent/RewardBtn>BtnClickAnim" }.Concat(RankingDetails("Dalledex.RaidRanking")).Concat(Dialogs).ToArray(),

			["BattleRanking"] = new[] { "Dalledex.BattleRanking.SceneRankingMenu@RankingMenu", "Dalledex.BattleRanking.RankingMenuData@RankingMenuData",
				"@RaidMenuRoot", "@MonsterDetails", "Dalledex.Webview.WindowAnimation@WebView/WebViewWindow", "@NowLoadingPanel/NowLoadingPlate", "Camera@Camera",
				"!UIAtlas@NumberAtlas", "*Dalledex.Raid.RaidAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}",
				"*Dalledex.BattleRanking.RankingAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}",
				// The ranking: its animated parts and title, the rows (from a prefab), the switches all/friends and top/around me, home and back.
				"Dalledex.Menu.ButtleRankingMenuUI@RankingMenu/RaidMenuRanking", "@RankingMenu/RaidMenuRanking/MainHeader",
				"Dalledex.BattleRanking.RankingTitleControl@RankingMenu/RaidMenuRanking/MainHeader/Title",
				"Dalledex.BattleRanking.NaviTitleControl@RankingMenu/RaidMenuRanking/NaviContents/NaviTitle",
				"Dalledex.BattleRanking.GenerateRankingList+UIScrollView+UIPanel@RankingMenu/RaidMenuRanking/MainContent/RankingScrollView{RankingObj=/RankingCellPrefab}",
				"UIGrid@RankingMenu/RaidMenuRanking/MainContent/RankingScrollView/RankingGrid", "~@RankingCellPrefab", "UISprite@RankingCellPrefab/Medal",
				"Dalledex.BattleRanking.RankingHoldPressBtn@RankingCellPrefab/LeaderICN",
				"Dalledex.BattleRanking.RankingMenuSortViewBtn@RankingMenu/RaidMenuRanking/MainDispSortBtn/SortViewBtn>BtnClickAnim",
				"Dalledex.BattleRanking.RankingMenuSortPotisionBtn@RankingMenu/RaidMenuRanking/MainPosSortBtn/SortPositionBtn{_First=First;_Self=Self}>BtnClickAnim",
				"Dalledex.BattleRanking.RankingMenuHomeBtn@RankingMenu/RaidMenuRanking/MainHomeBtn/HomeBtn>BtnClickAnim",
				"Dalledex.BattleRanking.RankingMenuBackBtn@RankingMenu/RaidMenuRanking/MainBackBtn/BackBtn>BackRaidBtnClickAnim",
				"Dalledex.BattleRanking.RankingMenuRewardBtn@RankingMenu/RaidMenuRanking/MainContent/RewardBtn>BtnClickAnim" }.Concat(RankingDetails("Dalledex.BattleRanking")).Concat(Dialogs).ToArray(),

			["PVPRanking"] = new[] { "Dalledex.PVPRanking.SceneRankingMenu@RankingMenu", "Dalledex.PVPRanking.RankingMenuData@RankingMenuData",
				"@RaidMenuRoot", "@MonsterDetails", "Dalledex.Webview.WindowAnimation@WebView/WebViewWindow", "@NowLoadingPanel/NowLoadingPlate", "Camera@Camera",
				"!UIAtlas@NumberAtlas", "*Dalledex.Raid.RaidAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}",
				"*Dalledex.PVPRanking.RankingAnimationController{_startDelayTime=0.3;_endDelayTime=0.3}",
				// The ranking: its animated parts and title, the rows (from a prefab), the switches all/friends and top/around me, home and back.
				"Dalledex.Menu.PVPRankingMenuUI@RankingMenu/RaidMenuRanking", "@RankingMenu/RaidMenuRanking/MainHeader",
				"Dalledex.PVPRanking.RankingTitleControl@RankingMenu/RaidMenuRanking/MainHeader/Title",
				"Dalledex.PVPRanking.GenerateRankingList+UIScrollView+UIPanel@RankingMenu/RaidMenuRanking/MainContent/RankingScrollView{RankingObj=/RankingCellPrefab}",
				"UIGrid@RankingMenu/RaidMenuRanking/MainContent/RankingScrollView/RankingGrid", "~@RankingCellPrefab", "UISprite@RankingCellPrefab/Medal",
				"Dalledex.PVPRanking.RankingHoldPressBtn@RankingCellPrefab/LeaderICN",
				"Dalledex.PVPRanking.RankingMenuSortViewBtn@RankingMenu/RaidMenuRanking/MainDispSortBtn/SortViewBtn>BtnClickAnim",
				"Dalledex.PVPRanking.RankingMenuSortPotisionBtn@RankingMenu/RaidMenuRanking/MainPosSortBtn/SortPositionBtn{_First=First;_Self=Self}>BtnClickAnim",
				"Dalledex.PVPRanking.RankingMenuHomeBtn@RankingMenu/RaidMenuRanking/MainHomeBtn/HomeBtn>BtnClickAnim",
				"Dalledex.PVPRanking.RankingMenuBackBtn@RankingMenu/RaidMenuRanking/MainBackBtn/BackBtn>BackRaidBtnClickAnim",
				"Dalledex.PVPRanking.RankingMenuRewardBtn@RankingMenu/RaidMenuRanking/MainContent/RewardBtn>BtnClickAnim" }.Concat(RankingDetails("Dalledex.PVPRanking")).Concat(Dialogs).ToArray(),

			["OptionMenu"] = new[] { "Dalledex.Menu.SceneOptionMenu@OptionMenu{_uiLoading=UILoading}", "Dalledex.UI.UILoading@OptionMenu/UILoading", "OptionMenuData",
				"~UIAtlas@NumberAtlas", "OptionAnimationController@OptionMenuRoot/MainContent{" + Delays + "}", "OptionAnimationController@OptionMenuRoot/MainHomeBtn{" + Delays + "}",
				"OptionAnimationController@OptionMenuRoot/MainBackBtn{" + Delays + "}",
				"Dalledex.Menu.OptionMenuHomeBtn@OptionMenuRoot/MainHomeBtn/OptionHomeBtn>HomeBtnClickAnim",
				"Dalledex.Menu.OptionMenuHomeBtn@OptionMenuRoot/MainBackBtn/OptionBackBtn>BackBtnClickAnim",
				// Volumes: a slider (a change is kept) and its value in figures.
				"Dalledex.Menu.OptionMenuBGMGroup@OptionMenuRoot/MainContent/BGMGroup",
				"UISlider+Dalledex.Menu.OptionMenuBaloon+Dalledex.Menu.OptionMenuBGMSet@OptionMenuRoot/MainContent/BGMGroup/BGM_Bar{_baloonID=0;onChange=>Dalledex.Menu.OptionMenuBGMSet.SetData}",
				"NumberOfSprites+Dalledex.Menu.OptionMenuBGMNGUI@OptionMenuRoot/MainContent/BGMGroup/BGMValue{mAtlas=/NumberAtlas}",
				"Dalledex.Menu.OptionMenuSEGroup@OptionMenuRoot/MainContent/SEGroup",
				"UISlider+Dalledex.Menu.OptionMenuBaloon+Dalledex.Menu.OptionMenuSESet@OptionMenuRoot/MainContent/SEGroup/SE_Bar{_baloonID=1;onChange=>Dalledex.Menu.OptionMenuSESet.SetData}",
				"NumberOfSprites+Dalledex.Menu.OptionMenuSENGUI@OptionMenuRoot/MainContent/SEGroup/SEValue{mAtlas=/NumberAtlas}",
				// Notifications: stamina recovery, rescue requests (normal, awakened), event news.
				"Dalledex.Menu.OptionMenuNotificationGroup@OptionMenuRoot/MainContent/NotificationGroup",
				"Dalledex.Menu.OptionMenuToggleSwitch@OptionMenuRoot/MainContent/NotificationGroup/Toggle_Stamina{_toggleID=0}>OnChangeToggle",
				"Dalledex.Menu.OptionMenuToggleSwitch@OptionMenuRoot/MainContent/NotificationGroup/Toggle_NOffer{_toggleID=1}>OnChangeToggle",
				"Dalledex.Menu.OptionMenuToggleSwitch@OptionMenuRoot/MainContent/NotificationGroup/Toggle_AOffer{_toggleID=2}>OnChangeToggle",
				"Dalledex.Menu.OptionMenuToggleSwitch@OptionMenuRoot/MainContent/NotificationGroup/Toggle_Event{_toggleID=3}>OnChangeToggle" }.Concat(Dialogs).ToArray(),

			["TransferMenu"] = new[] { "Dalledex.Menu.SceneTransferMenu@TransferMenu{_uiLoading=UILoading}", "Dalledex.UI.UILoading@TransferMenu/UILoading",
				"TransferMenuData", "@TransferMenuRoot", "TransferAnimationController@MainHeader{" + Delays + "}",
				// New ID: two passwords, the OK button shows once they match.
				"Dalledex.Menu.TransferMenuPosition@TransferMenuGetID", "TransferAnimationController@TransferMenuGetID/MainContent{" + Delays + "}",
				"TransferAnimationController@TransferMenuGetID/MainHomeBtn{" + Delays + "}", "TransferAnimationController@TransferMenuGetID/MainBackBtn{" + Delays + "}",
				"Dalledex.Menu.TransferMenuCheckPass@TransferMenuGetID/TransBefore", "@TransferMenuGetID/InputWarning",
				"@TransferMenuGetID/TransBefore/PW1DefaultTextFont", "@TransferMenuGetID/TransBefore/PW2DefaultTextFont",
				"UIInput+Dalledex.Menu.TransferMenuInputChange@TransferMenuGetID/TransBefore/InputPW1{InputID=0}",
				"UIInput+Dalledex.Menu.TransferMenuInputChange@TransferMenuGetID/TransBefore/InputPW2{InputID=1}",
				"Dalledex.Menu.TransferMenuOKBtn@TransferMenuGetID/MainOKButton>BtnClickAnim",
				"Dalledex.Menu.TransferMenuHomeBtn@TransferMenuGetID/MainHomeBtn/GetIDHomeBtn>BtnClickAnim",
				// The ID and password issued.
				"@TransferMenuConfirm", "TransferAnimationController@TransferMenuConfirm/MainContent{" + Delays + "}",
				"TransferAnimationController@TransferMenuConfirm/MainHomeBtn{" + Delays + "}", "TransferAnimationController@TransferMenuConfirm/MainBackBtn{" + Delays + "}",
				"TransferMenuShowID@TransferMenuConfirm/MainContent/TransConfirm",
				"Dalledex.Menu.TransferMenuReturnBtn@TransferMenuConfirm/MainBackBtn/ConfirmReturnBtn>BtnClickAnim",
				"Dalledex.Menu.TransferMenuHomeBtn@TransferMenuConfirm/MainHomeBtn/ConfirmHomeBtn>BtnClickAnim" }.Concat(Dialogs).ToArray(),

			["WebView"] = new[] { "Dalledex.Webview.SceneWebView@Webview{_uiLoading=UILoading}", "Dalledex.UI.UILoading@Webview/UILoading",
				"Dalledex.Webview.WebViewData", "Dalledex.Webview.WindowAnimation+TweenPosition@WebViewWindow",
				"Dalledex.Webview.WebViewContets@WebViewWindow/WebViewContents{WebURL=http://app.game.example/HTML/top_and.php}",
				"Dalledex.Webview.WebViewBackBtn+BoxCollider+UIWidget@WebViewWindow/WebViewBackBtn>BtnClickAnim",
				"Dalledex.Webview.PageBackBtn@PageBackBtn>BackBtnClick", "Dalledex.Webview.BackBtn@BackBtn>BtnClickAnim",
				"Dalledex.Webview.HomeBtn@HomeBtn>BtnClickAnim" }.Concat(Dialogs).ToArray(),

			// Skit (a story scene's trial: the camera points of its stage, the first quest stage's, played in turn): its camera and the shared dialogs.
			["Skit"] = new[] { "SceneSkit{_uiLoading=UILoading;m_SkitCamera=/SceneSkitCamera;_stageBaseAssetName=stagecommon;_stageAreaAssetName=1;_stageDataAssetName=Ar001St001a}", "Dalledex.UI.UILoading@SceneSkit/UILoading", "SceneSkitCamera+Camera{orthographicSize=6.4}" }.Concat(Dialogs).ToArray(),

			["DebugMenu"] = new[] { "SceneDebugMenu{_uiLoading=UILoading}", "Dalledex.UI.UILoading@SceneDebugMenu/UILoading" }.Concat(new[] { "ToHomeMenu_",
				"ToMyPage_", "ToMonsterBox_", "ToQuestMenu_", "ToRaidMenu_", "ToSortieMenu_", "ToResultMenu_", "ToTitleMenu_", "ToBingoMenu_", "ToWebViewMenu_",
				"ToFriendMenu_", "ToOptionMenu_", "ToRenrarexShop_", "ToExit_", "LogIn_", "ResetTutorial_", "CleanCache_", "MakeDebugData", "DumpMonsters_",
				"DumpTeams_", "DumpMissionData_" }.Select(b => "@" + b.TrimEnd('_') + ">SceneDebugMenu.OnButton" + b)).Concat(Dialogs).ToArray(),
			// Dev screens no scene loads: only `load NAME` opens them.

			["UI_RequestTest"] = new[] { "UI_RequestTest" },

			// ServerSelect: the chosen server, version and user id; a button for each server, log-in and the local tables' reset;
			// the mask that blocks touches while logging in.
			["ServerSelect"] = new[] { "ServerSelect{MaskLayer=MaskLayer}", "!@ServerSelect/MaskLayer" }.Concat(new[] { "Login", "Development", "Test",
				"Staging", "MILADEX", "Exam", "Product", "DbReset" }.Select(b => "@ServerSelect/" + b + "Btn>ServerSelect.On_Click" + b)).ToArray(),
		};

		/// <summary>The bingo card window (title, cells, lines, rewards) a scene plays the bingos just achieved in, each closed by its
		/// OK button; the effects' places are the generators the card's steps find by name.</summary>
		static IEnumerable<string> BingoGetWindow() => new[] {
			"TweenScale+Dalledex.BingoGet.ShowBingoGet+Dalledex.BingoGet.BingoGetDetailControl+Dalledex.BingoGet.BingoGetAnimController+Dalledex.BingoGet.BingoGetBtnControl@BingoGetWindow/BingoPlate{duration=0.2;enabled=false}",
			"UILabel@BingoGetWindow/BingoPlate/BingoTitleFrame/BingoTitleFont", "UILabel@BingoGetWindow/BingoPlate/MissonMark2/RewardDetailFont",
			"UILabel@BingoGetWindow/BingoPlate/MissonMark1/MissionDetailFont", "UILabel@BingoGetWindow/BingoPlate/MissonMark1/MissionCompFont", "UILabel@BingoGetWindow/BingoPlate/MissonMark1/NumFont",
			"UILabel@BingoGetWindow/GetRewardFont", "@BingoGetWindow/CompRewardIcon",
			"Dalledex.BingoGet.BingoGetOKBtn@BingoGetWindow/OKBtn>OKBingo",
			"Dalledex.BingoGet.GenerateClearSSA@BingoGetWindow/GenerateSSA", "Dalledex.BingoGet.GenerateCompMissionSSA@BingoGetWindow/GenerateCompMissionSSA",
			"Dalledex.BingoGet.GenerateCompLightSSA@BingoGetWindow/GenerateCompLightSSA", "Dalledex.BingoGet.GenerateBingoBoxSSA@BingoGetWindow/GenerateBingoBoxSSA{_ssaBase=BingoBoxSSA}",
			// A full card's treasure box (hidden until it plays): a tap ends its loop, marks the last reward and brings OK.
			"!BingoBoxSSA+Dalledex.BingoGet.CompleteFinished@BingoGetWindow/GenerateBingoBoxSSA/BingoBoxSSA>SSAFinished" }
			.Concat(Enumerable.Range(1, 9).SelectMany(i => new[] { "@BingoGetWindow/BingoPlate/BingoAchieveMark/Achieve" + i, "@BingoGetWindow/BingoPlate/BingoSelectMark/Select" + i,
				"Dalledex.BingoGet.BIngoGetNumBtn@BingoGetWindow/BingoPlate/BingoNumBtn" + i + "{id=" + i + "}>OnSelectBtnAnim",
				"Dalledex.BingoGet.GenerateMissionSSA@BingoGetWindow/GenerateMissionSSA" + i }))
			.Concat(Enumerable.Range(1, 7).Select(i => "@BingoGetWindow/BingoPlate/RewardIcn/Reward" + i + "/Reward" + i + "check"))
			.Concat(Enumerable.Range(1, 3).SelectMany(i => new[] { "Dalledex.BingoGet.GenerateLineWSSA@BingoGetWindow/GenerateLineWSSA" + i, "Dalledex.BingoGet.GenerateLightWSSA@BingoGetWindow/GenerateLightWSSA" + i,
				"Dalledex.BingoGet.GenerateLineHSSA@BingoGetWindow/GenerateLineHSSA" + i, "Dalledex.BingoGet.GenerateLightHSSA@BingoGetWindow/GenerateLightHSSA" + i }))
			// The rewards' windows (one to six rewards), each closed by its button.
			.Concat(Enumerable.Range(1, 6).SelectMany(i => new[] { "@BingoGetWindow/Get" + i,
				"Dalledex.BingoGet.RewardInfoDlog@BingoGetWindow/Get" + i + "/RewardWindow{_updateMode=" + i + "}", "TweenScale@BingoGetWindow/Get" + i + "/RewardWindow{duration=0.2;enabled=false}",
				"Dalledex.BingoGet.GenerateBingoLineFontSSA@BingoGetWindow/Get" + i + "/RewardWindow/GenerateBingoLineFontSSA",
				"Dalledex.BingoGet.RewardCloseBtn@BingoGetWindow/Get" + i + "/RewardWindow/CloseBtn{_RewardWindow=/BingoGetWindow/Get" + i + "/RewardWindow;_GetReward=/BingoGetWindow/Get" + i + "}>BtnClickAnim" }
				// Each reward of the window: its icon, name and count (RewardInfoDlog).
				.Concat(Enumerable.Range(1, i).SelectMany(j => new[] { "UISprite@BingoGetWindow/Get" + i + "/RewardWindow/GetReward" + j,
					"UILabel@BingoGetWindow/Get" + i + "/RewardWindow/GetReward" + j + "/GetReward" + j + "Font", "UILabel@BingoGetWindow/Get" + i + "/RewardWindow/GetReward" + j + "/Reward" + j + "Font" }))));

		/// <summary>A ranking's held row's leader: its details (filled from the selected row) and their back button to the list.</summary>
		static IEnumerable<string> RankingDetails(string ns) => new[] { ns + ".RankingShowMonster@MonsterDetails/MainContent/Details",
			"UILabel+UILocalize@MonsterDetails/MainContent/Details/TypeFont1", "*NguiSimpleDigit{_numbers=0,1,2,3,4,5,6,7,8,9}",
			ns + ".RankingMenuBackBtn@MonsterDetails/MainBackBtn/BackBtn>BackRankingBtnClickAnim" };

		/// <summary>A warning window: inactive, holding a dialog (open and close tweens, Yes and No) whose answer goes to the
		/// window's own class when it has one.</summary>
		static IEnumerable<string> Warning(string path, string classes) =>
			new[] { "!" + classes + "@" + path }.Concat(DialogAt(path + "/Dialog", classes == null ? null : path));

		/// <summary>A dialog as the shared one (open and close tweens, Yes and No), its answer sent to the signal object if any.</summary>
		static IEnumerable<string> DialogAt(string path, string signal) => new[] {
			"DialogCommon@" + path + "{_goBase=Base;_goYes=Base/YesBt;_goNo=Base/NoBt;_message=Base/Message;_signalObject=" + (signal == null ? "" : "/" + signal) + "}",
			"TweenScale@" + path + "/Base{tweenTagId=OnOpen;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenOpenFinished}",
			"TweenScale@" + path + "/Base{tweenTagId=OnClose;duration=0.2;enabled=false;onFinished=>DialogCommon.OnTweenCloseFinished}",
			"@" + path + "/Base/YesBt>DialogCommon.OnYesBtnClick", "@" + path + "/Base/NoBt>DialogCommon.OnNoBtnClick" };

		/// <summary>MonsterBox: a list screen's sort button (the key and order it shows), opening that sort window.</summary>
		static IEnumerable<string> SortButton(string screen, string window) => new[] {
			"Dalledex.Menu.MonsterSortBtn@" + screen + "/MainSortBtn/SortBtn{_sortBaseObj=/MonsterBox/" + window + "}>OnBtnClick" }
			.Concat(new[] { "SortUpFont", "SortDownFont", "SortUpFontAdlib" }.Select(l => "UILabel+UILocalize@" + screen + "/MainSortBtn/SortBtn/" + l));

		/// <summary>MonsterBox: a sort window (closed), drawing its panel from a prefab: ascending, descending, all, the five elements,
		/// the nine tap skills, a button for each sort key (its id its place in <paramref name="keys"/>), OK and cancel.</summary>
		static IEnumerable<string> SortWindow(string window, string keys)
		{
			// The panel prefab's name comes from replacing "Window" in the window's name:
			// "IconSortWindow" gives "IconSortPanel" and "IllustratedIconSortWindow" gives
			// "IllustratedIconSortPanel". Every button entry is prefixed with that panel's path,
			// so the buttons are made under the panel prefab rather than under the window. Because
			// the panel's "~" entry comes before the buttons in the returned list, Create has
			// already put the panel in Prefabs when it makes them, and they are flagged as parts
			// of it.
			string panel = window.Replace("Window", "Panel"), button = "Dalledex.Menu.MonsterSortInfoBtn@" + panel + "/";
			// The window itself goes under MonsterBox, inactive ("!") and holding only its listed
			// parts ("^"), with _sortBaseObj pointing at the top-level panel prefab. Ids follow
			// list positions. AscendingBtn sets _id=1 while DescendingBtn sets none. The element
			// icons get 0 to 4 in the order Fire, Water, Wood, Light, Dark. TapIcon1 to TapIcon9
			// get 0 to 8. Each key gets its index in keys, so
			// "Get,Level,Atk,Hp,Element,Rare,Type,Cost" runs from GetBtn _id=0 to CostBtn _id=7,
			// and the picture book's list ends at CostBtn _id=5.
			return new[] { "!^Dalledex.Menu.MonsterSortInfo@MonsterBox/" + window + "{_sortBaseObj=/" + panel + "}", "~@" + panel,
				button + "AscendingBtn{_id=1}>OnOrderClick", button + "DescendingBtn>OnOrderClick", button + "SelectAllBtn>OnSelectAllClick",
				button + "SortEnterBtn>OnEnterBtnClick", button + "SortCancelBtn>OnCancelBtnClick" }
				.Concat(new[] { "Fire", "Water", "Wood", "Light", "Dark" }.Select((e, i) => button + "ElementIcon" + e + "{_id=" + i + "}>OnElementClick"))
				.Concat(Enumerable.Range(0, 9).Select(i => button + "TapIcon" + (i + 1) + "{_id=" + i + "}>OnTapClick"))
				.Concat(keys.Split(',').Select((k, i) => button + k + "Btn{_id=" + i + "}>OnFlagIdClick"));
		}

		/// <summary>FriendMenu: a list's sort button (the key and order it shows), opening the sort window; shown only while the list has rows.</summary>
		static IEnumerable<string> FriendSortButton(string list) => new[] { "Dalledex.Menu.FriendSortBtn@FriendMenu/" + list + "/MainDispSortBtn/SortButton>BtnClickAnim" }
			.Concat(new[] { "SortUpFont", "SortDownFont", "SortUpFontAdlib" }.Select(l => "UILabel+UILocalize@FriendMenu/" + list + "/MainDispSortBtn/SortButton/" + l));

		/// <summary>FriendMenu: the sort window (closed) as the monster box's: ascending, descending (with their marks), all, the five
		/// elements, the nine tap skills, a button for each sort key (its id its place in FriendSortInfo's list, its label inside),
		/// OK (sorts the list on show) and cancel (puts the settings back).</summary>
		static IEnumerable<string> FriendSortWindow()
		{
			// Unlike the monster box's sort windows, these buttons are made directly inside
			// FriendMenu/IconSortWindow rather than under a separate panel prefab, so they are
			// scene objects under the inactive window. Each handler is written without a class, so
			// Call looks it up among the button's own components, where FriendSortInfoBtn is the
			// class this prefix gives every button.
			string button = "Dalledex.Menu.FriendSortInfoBtn@FriendMenu/IconSortWindow/";
			// Ids again follow list positions, but the element order here is Fire, Water, Wood,
			// Dark, Light. Dark therefore gets _id=3 and Light _id=4, the reverse of the monster
			// box's window. The eight keys Get to SkillLv get _id 0 to 7. Each key also gets a
			// UILabel child named after it, such as GetBtn/GetFont. AscendingText and
			// DescendingText are plain objects made inside the window beside the order buttons.
			return new[] { "!^Dalledex.Menu.FriendSortInfo@FriendMenu/IconSortWindow", button + "AscendingBtn{_id=1}>OnOrderClick", button + "DescendingBtn>OnOrderClick",
				"@FriendMenu/IconSortWindow/AscendingText", "@FriendMenu/IconSortWindow/DescendingText", button + "SelectAllBtn>OnSelectAllClick",
				button + "SortEnterBtn>OnEnterBtnClick", button + "SortCancelBtn>OnCancelBtnClick" }
				.Concat(new[] { "Fire", "Water", "Wood", "Dark", "Light" }.Select((e, i) => button + "ElementIcon" + e + "{_id=" + i + "}>OnElementClick"))
				.Concat(Enumerable.Range(0, 9).Select(i => button + "TapIcon" + (i + 1) + "{_id=" + i + "}>OnTapClick"))
				.Concat(new[] { "Get", "Level", "Atk", "Hp", "Element", "Rare", "Type", "SkillLv" }.SelectMany((k, i) => new[] {
					button + k + "Btn{_id=" + i + "}>OnFlagIdClick", "UILabel@FriendMenu/IconSortWindow/" + k + "Btn/" + k + "Font" }));
		}

		/// <summary>The gem shop a header's gem button opens (a prefab): its window with open and close tweens, the close button, a row
		/// from a prefab for each product (its price the buy button).</summary>
		static IEnumerable<string> GemShop() => new[] {
			"~Dalledex.Renrarex.GemShopCommon@GemShop{_goBase=Base;_goDelBtn=Base/DelBtn;_goScrollView=Base/ShopScroll;_goShopItemNormal=/GemShopItem;_hitObj=/GemShopHit;_hitObjAdjust=/GemShopHit}",
			"TweenScale@GemShop/Base{tweenGroup=0;duration=0.2;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnTweenOpenFinished}",
			"TweenScale@GemShop/Base{tweenGroup=1;duration=0.2;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnTweenCloseFinished}",
			"@GemShop/Base/DelBtn>Dalledex.Renrarex.GemShopCommon.OnDelBtnClick",
			"TweenScale@GemShop/Base/DelBtn{tweenGroup=0;duration=0.1;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnDelBtnClickReturn}",
			"TweenScale@GemShop/Base/DelBtn{tweenGroup=1;duration=0.1;enabled=false;onFinished=>Dalledex.Renrarex.GemShopCommon.OnDelBtnClickEnd}",
			"~@GemShopItem", "GemBuyBtnClick@GemShopItem/BoxBg/PriceBg>OnGemBuyClick", "~^@GemShopHit" };

		/// <summary>ShakeMenu: a partner's card (name, comment, level, last login, leader icon, rank, leader level).</summary>
		static IEnumerable<string> ShakePartner(string path) => new[] { "UISprite@" + path + "/FriendListCellRank{mAtlas=/Atlas}",
			"NumberOfSprites@" + path + "/FriendListCellFriendLevel" };

		/// <summary>ShakeMenu: the partners a shake of that kind found, a row each (tapped to link with that partner).</summary>
		static IEnumerable<string> ShakeSearchList(string kind) => new[] { "!Dalledex.Menu.ShakeGachaSearchList@UI Root/MainContent/Shake" + kind + "SearchList{"
			+ "ShakeMenuDataObj=/ShakeMenuData;BTMassageObj=/UI Root/BlueToothMessage;ShakeTop=/UI Root/MainContent/ShakeTop;ShakeGacha=/UI Root/MainContent/ShakeGacha;"
			+ "ShakeTradeSet=/UI Root/MainContent/ShakeTradeSet;ShakeFriend=/UI Root/MainContent/ShakeFriend;ShakeGachaConnectWindow=/UI Root/MainContent/ShakeGachaConnectWindow;"
			+ "ShakeTradeConnectWindow=/UI Root/MainContent/ShakeTradeConnect;ShakeFriendConnectWindow=/UI Root/MainContent/ShakeFriendConnectWindow;FriendBasepr=/" + kind + "Row}",
			"@UI Root/MainContent/Shake" + kind + "SearchList/BackBtn>Dalledex.Menu.ShakeGachaSearchList.onBackButton",
			"@UI Root/MainContent/Shake" + kind + "SearchList/HomeBtn>Dalledex.Menu.ShakeGachaSearchList.onHomeButton",
			"~Dalledex.Menu.ShakeSelectFriend@" + kind + "Row>onFriendButton" }.Concat(ShakePartner(kind + "Row"));

		/// <summary>ShakeMenu: the window of the partner linked for that kind of shake (the partner's card, OK, Cancel).</summary>
		static IEnumerable<string> ShakeConnectWindow(string kind, string fields) => new[] {
			"!Dalledex.Menu.Shake" + kind + "ConnectWindow@UI Root/MainContent/Shake" + kind + "ConnectWindow{" + fields
				+ ";BackButton=/UI Root/MainContent/Shake" + kind + "/BackBtn;HomeButton=/UI Root/MainContent/Shake" + kind + "/HomeBtn}",
			"@UI Root/MainContent/Shake" + kind + "ConnectWindow/OkButton>Dalledex.Menu.Shake" + kind + "ConnectWindow.onOkButton",
			"@UI Root/MainContent/Shake" + kind + "ConnectWindow/CancelButton>Dalledex.Menu.Shake" + kind + "ConnectWindow.onCancelButton" }
			.Concat(ShakePartner("UI Root/MainContent/Shake" + kind + "ConnectWindow/FriendBase"));

		/// <summary>
		/// These are the classes that entry names can resolve to: every type of the assembly
		/// holding GameConfig, followed by every type of the assembly holding UIButton. The array
		/// is gathered once, when the class is first used. Resolve searches it by full name and
		/// then by short name. A class outside these two assemblies is reported as not in the
		/// build, and every entry naming it is skipped.
		/// </summary>
		static readonly Type[] GameTypes = typeof(GameConfig).Assembly.GetTypes().Concat(typeof(UIButton).Assembly.GetTypes()).ToArray();
		/// <summary>
		/// Maps each path to its object for the scene being built, keyed by the table path without
		/// a leading "/" (for example "QuestMenu/NormalArea/Scroll"). Create and Node both fill it.
		/// An entry naming a path already made therefore adds its classes to that object instead of
		/// making a second one. Assign's references and Call's fallback owner search read it too.
		/// Build clears it first, so nothing made for an earlier scene is reused by a later one.
		/// </summary>
		static readonly Dictionary<string, GameObject> Made = new Dictionary<string, GameObject>();
		/// <summary>
		/// Holds the top-level paths whose entry began with "~". When Create or Node makes an
		/// object, it tells SceneBuilder whether the path's first segment is in this set, so
		/// "NumberSprite@PresentData/icon_Lv" is made as part of the PresentData prefab. A prefab's
		/// own entry therefore has to come before the entries under it. Otherwise their objects are
		/// made before the mark exists and are not flagged.
		/// </summary>
		static readonly HashSet<string> Prefabs = new HashSet<string>();
		/// <summary>
		/// Holds actions queued while entries are created and run once all of them exist: component
		/// member assignments through Assign, and button handlers through Call. Deferring them lets
		/// a reference or a handler name an object or a class that a later entry makes. An example
		/// is "_uiLoading=UILoading" on a root that is listed before the entry that gives its
		/// UILoading child the class.
		/// </summary>
		static readonly List<Action> Links = new List<Action>();
		/// <summary>
		/// Covers instance members of any visibility; static members are never matched. Call uses
		/// it to find a handler method by name. Assign adds DeclaredOnly to it so that fields and
		/// properties are found one class level at a time.
		/// </summary>
		const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

		/// <summary>Registers a builder for every scene name of the table; each load is printed ("Scene: NAME").</summary>
		public static void Register()
		{
			// Runs at start-up, before any scene is loaded, because Runner.Boot calls Register
			// before loading "Boot". Every key of the table gets exactly one builder.
			foreach (var scene in Table)
			{
				// The builder below captures this array, so every load of the same scene rebuilds
				// from the same entries. Nothing made by a previous load is carried over except
				// what the Persistent check finds.
				var entries = scene.Value;
				// The first entry of every scene is its root. Its resolved classes, for example
				// Dalledex.Menu.HomeMenu for HomeMenu or SceneSkit for Skit, are added to
				// SceneBuilder.SceneRoots. That is a set, so a class named as root by several
				// scenes is held once. Resolve already runs here, so an unresolvable root class is
				// reported on standard error at start-up, before any scene is built.
				SceneBuilder.SceneRoots.UnionWith(Resolve(entries[0]));
				// The lambda captures the foreach variable, which C# gives a fresh copy on each
				// iteration, so each builder prints and builds its own scene. Loading "Battle"
				// writes "Scene: Battle" to standard output and then runs Build on the Battle
				// array. Program also passes Console.Out to Runner for command replies, so these
				// lines appear among the replies in the order the loads happen.
				EngineLoop.RegisterScene(scene.Key, () => { Console.Out.WriteLine("Scene: " + scene.Key); Build(entries); });
			}
		}

		/// <summary>
		/// Makes one scene's objects from its entries in four ordered passes. First, the "*"
		/// entries set class-wide values through SceneBuilder.SetValue, before any object exists.
		/// Second, every other entry is created in table order. Third, the Persistent entries are
		/// added where missing. Fourth, the queued Links run, once every object, component and path
		/// exists. Made, Prefabs and Links are static and shared with Create, Node, Assign and
		/// Call, so they hold one build at a time.
		/// </summary>
		static void Build(string[] entries)
		{
			// Forgets the previous scene's paths. A path such as "Scene/UILoading" used by several
			// scenes therefore gets a newly made object in each build. References made through
			// Node never land on an object recorded for an earlier scene.
			Made.Clear();
			// Prefab marks are per build: "~UIAtlas@NumberAtlas" in one scene's table marks
			// NumberAtlas only while that scene is being built.
			Prefabs.Clear();
			// Drops any queued actions, so Links holds only this scene's assignments and handlers
			// when it runs at the end.
			Links.Clear();
			// The scene's own objects come first (its UI root is the first object a search finds); objects of a scene
			// wake in no set order, as in Unity.
			// "*Class{field=value;…}": values the scene file gave that field in each such object of the scene.
			foreach (var entry in entries.Where(e => e.StartsWith("*")))
				foreach (var type in Resolve(entry.Substring(1)))
					foreach (var assignment in Parse(entry.Substring(1)).fields.Split(';'))
						SceneBuilder.SetValue(type, assignment.Substring(0, assignment.IndexOf('=')), assignment.Substring(assignment.IndexOf('=') + 1));
			// Entries are created in table order with the root first, so the root is the first
			// object made. A later entry naming a path already in Made only adds its classes to
			// that object. "*" entries are skipped because they hold values for a class, not an
			// object. In HomeMenu, "Dalledex.Menu.HomeMenu@Scene{…}" makes Scene, and then
			// "Dalledex.UI.UILoading@Scene/UILoading" makes UILoading under the Scene found in
			// Made.
			foreach (var entry in entries.Where(e => !e.StartsWith("*"))) Create(entry, Resolve(entry));
			// Records whether the last top-level Persistent entry was created in this build. The
			// entries after it that count as its parts (prefabs and slashed paths) are created
			// only while this is true, so they follow their owner. It starts false, so a part
			// listed before any top-level entry would not be made.
			bool made = false;
			// This runs after the scene's own entries, so FindObjectOfType also sees objects the
			// scene table has just made. The Battle table lists Dalledex.Battle.BattleController
			// itself, and that keeps the Persistent entry of the same class from adding a second
			// BattleController to that scene.
			foreach (var entry in Persistent)
			{
				// Resolved again on every build. A class that is not in the build leaves types
				// empty and reports its name on standard error each time.
				var types = Resolve(entry);
				// An entry is a part of the preceding top-level entry when it is a prefab or its
				// path contains a slash. "~^WarningBtnShopError@WarningShopError{…}" and
				// "DialogCommon@WarningShopError/Dialog{…}" are parts of
				// "GemGoogleIABEvent+GemShopLoad{…}". "Director", "gv" and the classes listed
				// after them, which have no path, are top-level.
				bool part = entry.StartsWith("~") || (Parse(entry).path?.Contains('/') ?? false);
				// For a part, the condition is just made. For a top-level entry, made is first
				// set: true only if its first class resolved and no object of that class is found.
				// The entry is then created only in that case. On the first build, no
				// GemGoogleIABEvent exists, so made becomes true, and that entry and the five
				// parts after it are created. On a build where one is found, made becomes false
				// and all six are skipped. A first class that fails to resolve skips them as well.
				if (part ? made : made = types.Length > 0 && UnityEngine.Object.FindObjectOfType(types[0]) == null) Create(entry, types);
			}
			// Runs the queued actions in the order they were added: the table's entries first,
			// then the Persistent ones. By now every object exists and every "!" object is already
			// switched off. Call's parent search includes inactive objects, so it still reaches
			// owners such as a warning's DialogCommon under a window made with "!". A reference to
			// a path no entry made still resolves, because Assign goes through Node, which makes
			// that object empty.
			foreach (var link in Links) link();
		}

		/// <summary>
		/// "[!][~][^]Classes[@Parent/Name][{field=ref,ref;…}][&gt;Handler]" ("*Class{field=value;…}": that class's values in
		/// every such object of the scene, also those the code asks a scene object for): "!" = the object starts inactive; "^" = it holds only what the table
		/// gives it (the code finds no other parts in it); "~" = a prefab
		/// (top-level, not in the scene; Instantiate copies it); no classes = a plain object; a path puts it under the named
		/// object (made when missing; an entry naming an object made before adds its classes to it); {…} points fields of
		/// its classes at objects (a ref is a path under this object, or from the top with a leading "/"; an array or list field
		/// takes several; none leaves it empty), gives a number/text field (or property) or a Vector4 field ("x y z w") its value, or (field=&gt;Method) adds a call to an EventDelegate list;
		/// localPosition=x y z places the object; layer=NAME puts it on that layer;
		/// "&gt;Method" = a UIButton whose onClick runs that method. "Method" is one of this object's classes' methods, or
		/// "Class.Method" one of the nearest such object above it (else the scene's).
		/// </summary>
		static void Create(string entry, Type[] types)
		{
			// Parse removes the "!", "~" and "^" prefixes and splits off the handler. The caller
			// has already resolved types from the same entry, so when every name resolved, names
			// and types line up position by position.
			var (names, path, inactive, prefab, fields, handler) = Parse(entry);
			// Resolve drops any name it cannot match, so fewer types than names means at least one
			// class is absent. The whole entry is then skipped, with no object, fields or handler,
			// rather than built without that class. A plain object entry such as "@Scene/QuestBt"
			// has no names and no types and passes this check.
			if (types.Length < names.Length) return;
			// Without "@Path" the object is top-level and named after its first class's short
			// name. "Dalledex.Menu.MyPage{…}" makes "MyPage", which is why the other MyPage
			// entries can write "@MyPage/UILoading" and "@MyPage/Camera".
			path ??= types[0].Name;
			// The path is marked as a prefab before the object is made, so the Prefabs check below
			// already applies to the prefab's own object.
			if (prefab) Prefabs.Add(path);
			// Holds the index of the last slash, or -1 for a top-level path. It splits the path
			// into the parent's path and the object's own name.
			int slash = path.LastIndexOf('/');
			// An object already made for this path is reused, whether an earlier entry made it or
			// Node made it for a reference or a child. That is how
			// "TweenScale@DialogCommon/Base{…}", listed twice, puts two TweenScale components on
			// the one Base object, each with its own tweenTagId and onFinished.
			if (!Made.TryGetValue(path, out var go))
			{
				// The object is named after the last path segment, and SceneBuilder is told
				// whether the path's first segment is a marked prefab.
				// "NumberSprite@StagePoster/m_label_wave{…}" comes after
				// "~^QuestStageData@StagePoster{…}", so m_label_wave is created flagged as part of
				// the StagePoster prefab, while the entries under QuestMenu are not flagged.
				go = SceneBuilder.Create(null, path.Substring(slash + 1), Prefabs.Contains(path.Split('/')[0]));
				// A slashed path is attached to its parent through Node, which makes any missing
				// ancestors. The false argument is Unity's worldPositionStays, so the object keeps
				// its local transform under the parent, and a localPosition given in the fields is
				// relative to that parent.
				if (slash >= 0) go.transform.SetParent(Node(path.Substring(0, slash)).transform, false);
				// Recorded under the full path, so later entries, children and references find
				// this object instead of making another.
				Made[path] = go;
			}
			// This is checked on the raw entry, because Parse removes the "^" without returning
			// it. TrimStart lets "^" follow "!" or "~", as in "!^" and "~^". Complete runs before
			// this entry's classes are added, on a reused object as well as on a new one.
			if (entry.TrimStart('!', '~').StartsWith("^")) SceneBuilder.Complete(go);
			// Adds one component per resolved class, in entry order, and keeps them. Assign later
			// sees only these components, so this entry's fields never reach components another
			// entry added to the same object.
			var made = types.Select(t => SceneBuilder.Add(go, t)).ToArray();
			// Each "name=value" pair is handled on its own. Several pairs for one event field
			// therefore each add one call: the ShakeMenu lock button lists onClick three times and
			// gets three.
			if (fields != null)
				foreach (var assignment in fields.Split(';'))
				{
					// Splits at the first "=" only. "onFinished=>DialogCommon.OnTweenOpenFinished"
					// therefore yields the name "onFinished" and the value
					// ">DialogCommon.OnTweenOpenFinished".
					int eq = assignment.IndexOf('=');
					// An empty value, as in "_signalObject=", stays the empty string, which Assign
					// treats as leaving the field empty.
					string name = assignment.Substring(0, eq), value = assignment.Substring(eq + 1);
					// localPosition and layer act on the GameObject, not on a component, so they
					// are applied at once. "localPosition=-62 0 0" moves the QuestMenu tab areas
					// 62 to the left of their parent. "layer=UI" looks the layer up by name
					// through LayerMask.NameToLayer. Every other name is a component member and
					// waits in Links.
					if (name == "localPosition") go.transform.localPosition = V3(value);
					else if (name == "layer") go.layer = LayerMask.NameToLayer(value);
					else Links.Add(() => Assign(made, path, name, value));
				}
			// The button handler is added only when Links run. The UIButton it reads and the class
			// named in the handler may therefore come from entries listed later. A handler without
			// a class, such as ">BtnClickAnim", is looked up among this object's own components.
			if (handler != null) Links.Add(() => go.GetComponent<UIButton>().onClick.Add(Call(go, handler)));
			// Deactivation comes last, after the parent is set and the classes are added, so "!"
			// never keeps an entry from receiving its components or fields. Children made later
			// are placed under the already inactive object.
			if (inactive) go.SetActive(false);
		}

		/// <summary>
		/// Reads an "x y z" text as a vector for localPosition values written in the table.
		/// </summary>
		static Vector3 V3(string xyz)
		{
			// The text is split on single spaces and each word is parsed with the invariant
			// culture, so "2.2 -4.4 0" reads the same under any locale.
			var v = xyz.Split(' ').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			// A missing third number means z = 0, so "1 -4.4" gives (1, -4.4, 0). At least two
			// numbers are expected.
			return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
		}

		/// <summary>
		/// Builds the EventDelegate for a handler text. "Method" targets a component of this
		/// object; "Class.Method" targets a component of that class found from this object upward,
		/// or elsewhere in the scene. Button handlers from Create and "&gt;" values from Assign
		/// both come here, always from Links, so every object and class of the scene already
		/// exists.
		/// </summary>
		static EventDelegate Call(GameObject go, string handler)
		{
			// The last dot separates class from method, so a namespaced class works.
			// "Dalledex.Menu.HomeMenu.OnClickQuest" gives the class "Dalledex.Menu.HomeMenu" and
			// the method "OnClickQuest". With no dot there is no class.
			int dot = handler.LastIndexOf('.');
			// The class part goes through Resolve like an entry's class list. Single requires
			// exactly one resolved class, so a class name that does not resolve, or text
			// containing "+", throws here while the links run.
			var type = dot < 0 ? null : Resolve(handler.Substring(0, dot)).Single();
			// Everything after the last dot. With no dot, dot + 1 is 0 and the whole text is the
			// method name.
			string method = handler.Substring(dot + 1);
			// With no class, the target is the first MonoBehaviour on this object whose type has
			// an instance method of that name. With a class, the object and its ancestors are
			// searched, inactive ones included, then Made's objects in enumeration order.
			// "@Scene/QuestBt>Dalledex.Menu.HomeMenu.OnClickQuest" finds HomeMenu on the parent
			// Scene. "…/SummonBtn>RaidMenuData.OnServerSummonConnector_" finds RaidMenuData on its
			// own top-level object, which is not an ancestor of the button.
			var target = type == null ? go.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(method, Flags) != null)
				: go.GetComponentsInParent(type, true).FirstOrDefault() ?? Made.Values.Select(o => o.GetComponents(type).FirstOrDefault()).FirstOrDefault(c => c != null);
			// Pairs the found component with the method name, for Create to add to a UIButton's
			// onClick or for Assign to add to an event-list field.
			return new EventDelegate(target as MonoBehaviour, method);
		}

		/// <summary>
		/// Sets one named member on the first of an entry's components that declares it, checking
		/// each component's own class and then its base classes. The value decides how the member
		/// is set. Empty leaves the field empty. "&gt;Class.Method" adds an event call. A primitive
		/// or string field takes the converted text. A Vector4 field takes four numbers. Any other
		/// field takes objects or components found by path.
		/// </summary>
		static void Assign(Component[] made, string path, string name, string value)
		{
			// Components are tried in entry order, and the first match returns from the whole
			// method. In "UIPanel+UIScrollView+QuestAnimationController@…{mClipRange=0 0 1280
			// 720}" the value goes to whichever of the three declares mClipRange first in that
			// order. A name none of them declares is left unset, with no message.
			foreach (var c in made)
				for (var t = c.GetType(); t != null; t = t.BaseType)
				{
					// DeclaredOnly, combined with the walk up BaseType, asks each level only for
					// what it declares itself. That also reaches private fields of base classes,
					// which a single lookup on the derived type with NonPublic would not return.
					var f = t.GetField(name, Flags | System.Reflection.BindingFlags.DeclaredOnly);
					// Looked up at the same level, and used only when that level declares no field
					// of the name.
					var p = t.GetProperty(name, Flags | System.Reflection.BindingFlags.DeclaredOnly);
					// A settable property of primitive type takes the text through
					// Convert.ChangeType, when no field of that name was met at this level or
					// below. Unity declares Camera.orthographicSize and Behaviour.enabled as
					// properties, so "orthographicSize=6.4" on the Skit camera and "enabled=false"
					// on tweens are set this way. "false" converts to the bool false.
					if (f == null && p?.SetMethod != null && p.PropertyType.IsPrimitive) { p.SetValue(c, Convert.ChangeType(value, p.PropertyType)); return; }
					// Neither a field nor a usable property at this level, so the loop moves on to
					// the base class. After the last base type the loop ends and this component is
					// left unchanged.
					if (f == null) continue;
					// An empty value such as "_signalObject=" or "m_naviMessage=" goes to
					// SceneBuilder.LeaveEmpty for that field instead of being parsed, whatever the
					// field's type.
					if (value.Length == 0) { SceneBuilder.LeaveEmpty(c, name); return; }
					// A value starting with ">" adds one EventDelegate to the field's current
					// List<EventDelegate>, so the field must already hold a list.
					// "onFinished=>DialogCommon.OnTweenCloseFinished" on a dialog's Base finds
					// DialogCommon on the parent Dialog. "onClick=>TweenScale.Play" finds the
					// TweenScale on the button itself, since Unity's parent search starts at the
					// object.
					if (value.StartsWith(">")) { ((List<EventDelegate>)f.GetValue(c)).Add(Call(c.gameObject, value.Substring(1))); return; }
					// Comma-separated references for object and component fields. Number and text
					// fields use the whole value instead.
					var refs = value.Split(',');
					// Only List<T> counts as a list here. Any other field type that is not an
					// array is set as a single value.
					bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
					// The type each value must have: the element type of an array, the T of a
					// List<T>, or otherwise the field's own type. A GameObject[] field gives
					// GameObject.
					var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : list ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
					// Primitive and string values are converted with the invariant culture.
					// "duration=0.2" gives 0.2 in a float field under any locale, "_id=3" gives 3
					// in an int field, and a text value such as WebURL is stored as written.
					if (type.IsPrimitive || type == typeof(string)) { f.SetValue(c, Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture)); return; }
					// A Vector4 field takes four space-separated numbers, so "0 0 1280 720" gives
					// (0, 0, 1280, 720).
					if (type == typeof(Vector4)) { var v = value.Split(' ').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); f.SetValue(c, new Vector4(v[0], v[1], v[2], v[3])); return; }
					// Each ref becomes an object. A leading "/" means a path from the top:
					// "/NumberAtlas" is the NumberAtlas object. Anything else is under this
					// entry's path: "UILoading" on "Dalledex.Menu.SceneBoot{…}" resolves to
					// "SceneBoot/UILoading". Node makes any path no entry made. A GameObject field
					// takes the object itself, and any other field takes the object's component of
					// the field's type.
					var values = refs.Select(r => Node(r.StartsWith("/") ? r.Substring(1) : path + "/" + r))
						.Select(o => type == typeof(GameObject) ? (object)o : o.GetComponent(type)).ToArray();
					// A List<T> field is replaced by a new list holding every reference in order.
					// A plain field takes only the first value, so two refs "B,C" given to a
					// single field keep B.
					if (list) { var l = (System.Collections.IList)Activator.CreateInstance(f.FieldType); foreach (var v in values) l.Add(v); f.SetValue(c, l); }
					else if (!f.FieldType.IsArray) f.SetValue(c, values[0]);
					else
					{
						// An array field gets a new array with one element per ref.
						// "_partyObjList=/PartyPanel,/PartyPanel,/PartyPanel" therefore gives
						// three elements, all pointing at the same PartyPanel prefab.
						var array = Array.CreateInstance(type, values.Length);
						// Copied one by one with Array.SetValue, since values is an object[] and
						// the field needs an array of the element type.
						for (int i = 0; i < values.Length; i++) array.SetValue(values[i], i);
						// The new array replaces whatever the field held.
						f.SetValue(c, array);
					}
					// The member was found at this level, so no further base class and no further
					// component is examined.
					return;
				}
		}

		/// <summary>
		/// Returns the object at a table path, making it and every missing ancestor when absent.
		/// Assign's references and Create's parents share this cache with Create's own objects. The
		/// first use of a path, whichever it is, decides the object that later entries extend.
		/// </summary>
		static GameObject Node(string path)
		{
			// An object an entry or an earlier reference made for exactly this path is returned as
			// is.
			if (Made.TryGetValue(path, out var go)) return go;
			// This is -1 for a top-level path: the object's name is then the whole path, and it
			// gets no parent.
			int slash = path.LastIndexOf('/');
			// The new object is flagged as part of a prefab when the path's first segment is in
			// Prefabs, in the same way Create flags objects.
			go = SceneBuilder.Create(null, path.Substring(slash + 1), Prefabs.Contains(path.Split('/')[0]));
			// The parent comes from a recursive call. Node("QuestMenu/NormalArea/Scroll"), with
			// only QuestMenu known, makes Scroll and NormalArea, puts NormalArea under QuestMenu
			// and Scroll under NormalArea, and records each under its own path.
			if (slash >= 0) go.transform.SetParent(Node(path.Substring(0, slash)).transform, false);
			// Each new path is recorded after parenting, so it is in Made by the time the caller
			// uses the object.
			return Made[path] = go;
		}

		/// <summary>
		/// Splits an entry into class names, path, the "!" and "~" flags, the brace text and the
		/// handler. "^" is removed but not returned, and the caller must strip any "*".
		/// "!TapReaction+Dalledex.Menu.ResultMenuDetailsOnClick@ResultMenu/MonsterDetails/MainBackBtn/BackButton&gt;OnBackBtnClick"
		/// gives the names TapReaction and Dalledex.Menu.ResultMenuDetailsOnClick, the path
		/// "ResultMenu/MonsterDetails/MainBackBtn/BackButton", inactive true, prefab false, fields
		/// null and the handler "OnBackBtnClick".
		/// </summary>
		static (string[] names, string path, bool inactive, bool prefab, string fields, string handler) Parse(string entry)
		{
			// Prefixes are read in a fixed order, "!" then "~" then "^". "!^" and "~^" are read
			// correctly, but an entry that writes "~" before "!" is not read as inactive.
			bool inactive = entry.StartsWith("!");
			// Removed before the next prefix is tested.
			if (inactive) entry = entry.Substring(1);
			// A prefab mark is read only at the start, or right after a "!".
			bool prefab = entry.StartsWith("~");
			// Removed so that "^" or the class names come next.
			if (prefab) entry = entry.Substring(1);
			// The "^" mark is only dropped here; Create reads it from the raw entry instead.
			if (entry.StartsWith("^")) entry = entry.Substring(1);
			// The handler's ">" is searched for only from the first "}" onward, so the "=>" inside
			// a field such as "onFinished=>NewMonsterMenu.TweenEnd" is not taken for it.
			// "…/FullAttackBtn{AttckType=1}>FirstBtnClickAnim" finds the ">" after the brace,
			// "TweenScale@…{…;onFinished=>…}" finds none, and an entry without braces is searched
			// from the start.
			int gt = entry.IndexOf('>', Math.Max(0, entry.IndexOf('}')));
			// Everything after the ">" is the handler text, passed unchanged to Call.
			string handler = gt >= 0 ? entry.Substring(gt + 1) : null;
			// The handler is cut off, so any brace text now ends the entry.
			if (gt >= 0) entry = entry.Substring(0, gt);
			// The first "{" starts the field text.
			int lb = entry.IndexOf('{');
			// The field text is everything between the "{" and the last character, which must be
			// the closing "}". "…{enabled=false}" gives "enabled=false", and
			// "Camera@Scene/Camera", which has no braces, gives null.
			string fields = lb >= 0 ? entry.Substring(lb + 1, entry.Length - lb - 2) : null;
			// Cut back to the classes and the path.
			if (lb >= 0) entry = entry.Substring(0, lb);
			// An "@" separates the classes from the path. Without it the path is null, and Create
			// names the object after its first class.
			int at = entry.IndexOf('@');
			// Class names are split on "+", and empty pieces are dropped. "@Scene/QuestBt"
			// therefore gives no names, and
			// "Dalledex.Sortie.SortieBtnClick+Dalledex.Sortie.OtherUserIconData@ForeignIcon/FriendBg"
			// gives two.
			var names = (at >= 0 ? entry.Substring(0, at) : entry).Split('+', StringSplitOptions.RemoveEmptyEntries);
			// The path is returned exactly as written after the "@", with its slashes and without
			// a leading "/", which matches the keys of Made.
			return (names, at >= 0 ? entry.Substring(at + 1) : null, inactive, prefab, fields, handler);
		}

		/// <summary>
		/// Maps an entry's class names to component types in table order, dropping every name that
		/// does not resolve. Create detects a dropped name because fewer types than names come
		/// back. Call's Single rejects any count but one.
		/// </summary>
		static Type[] Resolve(string entry)
		{
			// Collected in entry order, so types[0] is the entry's first class, the one that names
			// a top-level object and that the Persistent check looks for.
			var types = new List<Type>();
			// Parse strips the prefixes, fields and handler first, so a full entry, or a bare
			// class name such as Call passes, can be resolved the same way.
			foreach (var name in Parse(entry).names)
			{
				// An exact full-name match is tried first, so "Dalledex.Menu.HeaderAreaUpdate"
				// names that class even if another namespace holds a class of the same short name.
				var found = GameTypes.Where(t => t.FullName == name).ToArray();
				// The short name is tried only when no full name matches, as for "TweenScale",
				// "DialogCommon" or "Camera".
				if (found.Length == 0) found = GameTypes.Where(t => t.Name == name).ToArray();
				// Only exactly one match that is a Component is accepted. No match, several
				// matches (a short name shared by two namespaces) or a non-component is reported
				// on standard error and dropped. A nested class's full name contains "+", which
				// Parse splits on, so such a class can be named only by its short name.
				if (found.Length == 1 && typeof(Component).IsAssignableFrom(found[0])) types.Add(found[0]);
				else Console.Error.WriteLine("[Player] scene class not in the build: " + name);
			}
			// The result may be shorter than the name list, or empty when nothing resolved.
			return types.ToArray();
		}
	}
}
