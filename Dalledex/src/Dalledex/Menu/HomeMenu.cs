/*
 * Runs the home screen as a stack of state functions. Start pushes a fixed series of loading,
 * server and check states, and each one runs every frame until it pulls itself; the last is the
 * idle home state, which turns button clicks into scene loads. Every server request follows one
 * pattern: a coroutine clears the last error, sends the request with this object as listener, and
 * waits on a done flag that the matching on... callback sets. It then passes _lastServerError to a
 * callback that moves the calling state's phase forward or into an error phase. Error phases wait
 * for the connection-error dialog and resume at _retryPhase.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Engine;
using UniqueComponent = UniqueComponent<gv>;
using Dalledex.BingoGet;

namespace Dalledex.Menu
{
	/// <summary>
	/// Each listener interface is met by a pair of callbacks further down. The success method
	/// stores any result and the Failed method records the error through SetServerError. Both set
	/// the done flag that the waiting request coroutine polls, so a wait ends on success and on
	/// failure alike.
	/// </summary>
	public class HomeMenu : SceneDalledexBase,
		Dalledex.Network.ChangeNameListener.IEventListener,
		Dalledex.Network.GetInviteUrlListener.IEventListener,
		Dalledex.Network.InputCampaignCodeListener.IEventListener,
		Dalledex.Network.InputCodeListener.IEventListener,
		Dalledex.Network.LoadMissionInterruptionListener.IEventListener,
		Dalledex.Network.SendInviteCodeListener.IEventListener,
		Dalledex.Network.StartMissionListener.IEventListener,
		Dalledex.Network.TutorialListener.IEventListener,
		Dalledex.Network.DB.IGetGiftListListener,
		Dalledex.Network.DB.IGetMessageBoxListListener,
		Dalledex.Network.DB.IGetEventInfoListener,
		Dalledex.Network.DB.IGetBingoListener,
		Dalledex.Network.DB.ILoadTurnInterruptionListener
	{
		//エディタから設定するオブジェクト■■■■■■■■■■■■■■
		[SerializeField]
		PresentBox m_presentBox;
		/// <summary>
		/// The message box is opened by _stateMessage, and that state treats the box object turning
		/// inactive as the box being closed.
		/// </summary>
		[SerializeField]
		MessageBoxMain m_messageBox;
		/// <summary>
		/// Receives banner entries from onGetEventInfoList and starts showing them with the banner
		/// bundle when _stateHomeMain first runs.
		/// </summary>
		[SerializeField]
		HomeBanner m_homeBanner;
		/// <summary>
		/// CameraMove zooms and pans this camera toward the chosen building while the next scene
		/// starts loading.
		/// </summary>
		[SerializeField]
		Camera m_homeCamera;
		/// <summary>
		/// StateBingoMenu_ plays this tween forward to slide the header in, right away or once the
		/// bingo presentation has ended.
		/// </summary>
		[SerializeField]
		UITweener m_headerIn;
		/// <summary>
		/// Shows the notice page in _stateNotice and banner pages in _stateBannerWebView; its
		/// webViewState turning false is what ends both states.
		/// </summary>
		[SerializeField]
		HomeWebView m_webView;
		/// <summary>
		/// Tutorial phases 101, 201 and 203 show these three arrows over the gacha, monster and
		/// quest buttons.
		/// </summary>
		[SerializeField]
		GameObject m_tutorialGachaArrow;
		[SerializeField]
		GameObject m_tutorialMonsterArrow;
		[SerializeField]
		GameObject m_tutorialQuestArrow;

		/// <summary>
		/// Badge buttons are hidden in Start and shown with a number by StatePresentMessage_ phase
		/// 4, or by the box callbacks, whenever the count is above zero.
		/// </summary>
		[SerializeField]
		GameObject m_presentBt;
		[SerializeField]
		GameObject m_messageBt;
		/// <summary>
		/// Friend-request badge, shown in StatePresentMessage_ phase 4 when RequestFriendCount
		/// parses to a number above zero.
		/// </summary>
		[SerializeField]
		GameObject m_mypageFriend;

		/// <summary>
		/// Hidden in Awake; its click handler, OnClickDebugMenu, sets the next scene to DebugMenu.
		/// </summary>
		[SerializeField]
		UIButton m_debugMenuButton = null;
		//■■■■■■■■■■■■■■

		//ローカル変数
		string m_nextScene = "null";
		/// <summary>
		/// Uses the same "null" sentinel as m_nextScene above; OnClickBannerWebView stores here the
		/// page that _stateBannerWebView opens.
		/// </summary>
		string m_nextWebView = "null";
		/// <summary>
		/// Set by CheckTutorial to 1, 2, 7, 8, 9, 10 or 20, and read when _stateTutorial begins to
		/// pick its starting phase.
		/// </summary>
		int m_tutorialPhase = 0;
		bool m_dairyBingoFlg = false;
		/// <summary>
		/// True while _stateHomeMain runs. Every state that covers the home screen sets it false on
		/// each frame it runs, and ClickJudg blocks clicks while it is false.
		/// </summary>
		bool m_stateHomeMainFlg = false;

		/// <summary>
		/// Filled by onGetInviteUrl from the response's inviteCode.
		/// </summary>
		string m_inviteURL = string.Empty;
		UIRoot m_uiRoot;
		/// <summary>
		/// Created in _stateLoadAssets; _stateObjectPlacement reads its cache for the light effect,
		/// so the two must run in that order.
		/// </summary>
		QuestBundleLoad m_homeBundleLoader;
		/// <summary>
		/// Gift total assigned by onGetGiftList and shown on the present badge in
		/// StatePresentMessage_ phase 4.
		/// </summary>
		int m_presentCnt;
		/// <summary>
		/// onGetMessageBoxList adds one for each unopened message rather than assigning a total.
		/// </summary>
		int m_messageCnt;
		/// <summary>
		/// Banner bundle loader from _StateSetBannerAssets, passed to BannerStart when the home
		/// state begins.
		/// </summary>
		QuestBundleLoad m_bannerBundle;

		/// <summary>
		/// Set true in tutorial phase 101 so OnClickGacha goes through while the tutorial state,
		/// not the home state, is on top.
		/// </summary>
		bool m_tutorialGachaBt;

		bool _dailyBingoDone;
		/// <summary>
		/// Done flags: each request coroutine sets its flag false before sending and polls it, and
		/// both the success and the failure callback set it true. The outcome is then read from
		/// _lastServerError, not from the flag.
		/// </summary>
		bool _tutorialDone;
		bool _changeNameDone;
		bool _missionInterruptDone;
		bool _turnInterruptDone;
		/// <summary>
		/// Set by onGetBingo for each bingo received; the daily bingo request waits on it.
		/// </summary>
		bool _isBingoLoad;
		bool _messageListDone;
		bool _presentListDone;
		bool _startMissionDone;
		/// <summary>
		/// Shared by the first-code and campaign-code requests, whose states run one after the
		/// other on the stack.
		/// </summary>
		bool _serialAPIDone;
		bool _eventDone;
		bool _inviteURLDone;
		bool _invitePresentDone;
		/// <summary>
		/// Phase to go back to after a Retry or Warning from the error dialog. Each failing
		/// callback writes it just before pushing StateConnectionError, so it holds the value for
		/// the request that failed last.
		/// </summary>
		int _retryPhase;
		GameObject m_warning_root;
		/// <summary>
		/// Written by SetErrorCode and raised as the server error by SetErrorCodeDialog.
		/// </summary>
		Dalledex.Network.ErrorCode _severErrorCode;
		bool m_assetbundleLoadFlag;
		/// <summary>
		/// Current step of _stateBingoDataLoad; as a field it starts at FadeIn, the enum's first
		/// value.
		/// </summary>
		SCENE_MODE m_sceneId;

		/// <summary>
		/// Sound effect names that StateSELoader_ requests up front and that the click handlers
		/// play later.
		/// </summary>
		string _seButtonCancel = "se_button_cancel";
		string _seButtonDecide = "se_button_decide";
		string _seButtonSelect = "se_button_select";
		string _seCountUp = "se_countup";
		string _seLine = "se_contents_open";
		string _seComplete = "se_bingo_complete";

		/// <summary>
		/// Looked up by name in Awake; the bingo states read its bundle loader, its load flags and
		/// its presentation state.
		/// </summary>
		private BingoGetData m_bingoGetData;
		private Dalledex.Engine.AssetsController m_assetsPool;
		/// <summary>
		/// Collects every bingo passed to onGetBingo and receives the info update flag from
		/// _stateDailyBingo.
		/// </summary>
		private RaidMenuData _raidmenuData;

		//プロパティ
		public bool MainState { get { return m_stateHomeMainFlg; } }

		/// <summary>
		/// Awake is called once before Start()
		/// </summary>
		protected override void Awake()
		{
			//デバック用
			m_uiRoot = transform.GetComponent<UIRoot>();

			// Fits the UI to a fixed height so layout scales with screen height.
			if (m_uiRoot != null) {
				m_uiRoot.fitHeight = true;
				m_uiRoot.manualHeight = Director.UIHeight;
			}

			// The debug button starts hidden on every scene start.
			m_debugMenuButton.gameObject.SetActive (false);
			//アセットローダーの取得
			m_assetsPool = SingletonBase<AssetsController>.Instance;

			// These objects are found by name; Find returns null if any one is missing from the
			// scene, and this line then throws.
			m_bingoGetData = GameObject.Find ("BingoGetData").GetComponent<BingoGetData> ();
			// The bundle loader is attached here, before _stateLoadBingoAssets and
			// _stateBingoDataLoad reach it through BingoBundle.
			m_bingoGetData.BingoBundle = GameObject.Find ("BundleData").GetComponent<BingoBundleLoad> ();

			// Found by name like the bingo data above; both objects must exist in the scene before
			// Awake runs.
			_raidmenuData = GameObject.Find ("RaidMenuData").GetComponent<RaidMenuData> ();

		}

		/// <summary>
		/// Call at time of the scene start.
		/// </summary>
		protected override void Start()
		{
			// Clicks stay blocked from here until _stateHomeMain runs and sets this flag true.
			m_stateHomeMainFlg = false;

			// The boxes and badges start hidden; the badges come back only when the loaded counts
			// are above zero.
			m_presentBox.gameObject.SetActive(false);
			m_messageBox.gameObject.SetActive(false);
			m_presentBt.SetActive(false);
			m_messageBt.SetActive(false);
			m_mypageFriend.SetActive(false);
		
			//処理ステート初期化
			_stateStack.Push(_stateHomeMain,0);
			// StatePresentMessage_ runs just before the home state, so the badge counts are in
			// place by the time clicks are accepted.
			State.Push(StatePresentMessage_,0);
			State.Push(_stateNotice,0);
			State.Push(_stateBingoDataLoad,0); //ビンゴのデータ読み込み
			State.Push(_stateDailyBingo,0);
			State.Push(_stateFriendBonus,0);
			State.Push(_stateInterruptConfirm,0);
			State.Push(_stateCampaingCodeAPI,0);
			State.Push(_stateFirstCodeAPI,0);
			State.Push(_stateInvitePresentAPI,0);
			State.Push(_stateTutorialCheck,0);
			// _stateLoadindEnd sits between the loading states and the checks. Once it runs, the
			// loading screen is off for the tutorial, code, interrupt, friend and bingo steps.
			State.Push(_stateLoadindEnd,0);
			State.Push(_stateCheckInterrupt,0);
			State.Push(_stateShopRestore,0);
			State.Push(_stateLoadBingoAssets,0);
			State.Push(_stateObjectPlacement,0);
			// _stateLoadAssets runs before _stateObjectPlacement, which reads the loader it
			// creates.
			State.Push(_stateLoadAssets,0);
			State.Push(_StateSetBannerAssets,0);
			// _StateEventData runs before _StateSetBannerAssets, so the banner entries exist
			// before their bundle loads.
			State.Push(_StateEventData,0);
			State.Push(StateDefaultSSALoader,0);
			State.Push(StateAssetsLoader,0);
			State.Push(StateSELoader_,0);
			State.Push(StateBGMLoader_,0);
			// The stack runs last-pushed first, so StateConnect runs first and _stateHomeMain
			// last; every load and check pushed above must finish before the home screen takes
			// clicks.
			State.Push(StateConnect ,0);
			// ロード画面をアクティブにする
			LoadingActivate(1.0f, true);

		}
		/// <summary>
		/// Update is called once per frame
		/// </summary>
		protected override void Update()
		{
			base.Update();
		}

		//Flow関数■■■■■■■■■■■■■■■
		private StateStack.Result _stateLoadindEnd()
		{
			StateStack.Result result = StateStack.Result.Yield;

			// Removes the loading screen raised in Start; the state finishes in the same frame.
			LoadingDeactivate();
			State.Pull();
			return result;
		}

		/// <summary>
		/// Runs over two visits. On Begin it requests the menu BGM and pushes StateBGMLoader. When
		/// control returns after that loader pulls itself, Begin is no longer set, so it queues the
		/// track and pulls.
		/// </summary>
		private StateStack.Result StateBGMLoader_()
		{
			StateStack.Result result = StateStack.Result.Yield;

			if (State.Begin)
			{
				AddRequestBGM ( "bgm_mainmenu");
				State.Push(StateBGMLoader);
			}
			else 
			{
				MusicManager music_manager = Director.MusicManager;
				music_manager.Enqueue("bgm_mainmenu", true);
				State.Pull();
			}
			return result;
		}

		/// <summary>
		/// Follows the same two-visit pattern. It requests the six named sounds plus the present
		/// box's own list, pushes StateSELoader, and pulls when control returns.
		/// </summary>
		private StateStack.Result StateSELoader_()
		{
			StateStack.Result result = StateStack.Result.Yield;

			if (State.Begin) 
			{
				AddRequestSE(_seButtonCancel);
				AddRequestSE(_seButtonDecide);
				AddRequestSE(_seButtonSelect);
				AddRequestSE(_seCountUp);
				AddRequestSE(_seLine);
				AddRequestSE(_seComplete);
				AddRequestSEs(m_presentBox.SoundString);
				State.Push(StateSELoader);
			}
			else 
			{
				State.Pull();
			}
			return result;
		}

		//チュートリアルの状態を読み込み
		private StateStack.Result _stateTutorialCheck()
		{
			StateStack.Result result = StateStack.Result.Yield;

			//	チュートリアルフェイズの判定
			if ( _stateStack.Phase == 0 ) 
			{
				// Pulls itself before pushing, so the tutorial takes this state's slot. The loader
				// is pushed last so it runs before _stateTutorial.
				_stateStack.Pull();
				// When CheckTutorial returns false, only the pull has happened and the next state
				// in the stack takes over.
				if ( CheckTutorial() ) 
				{
					_stateStack.Push(_stateTutorial,0);
					_stateStack.Push(StateTutorialLoader,0);
				}
			}
			return result;
		}

		/// <summary>
		/// Starts the bingo bundle load on its first visit and then waits each frame until
		/// GetLoadFlg reports it done. The log line above prints on every frame while it waits.
		/// </summary>
		private StateStack.Result _stateLoadBingoAssets()
		{
			StateStack.Result result = StateStack.Result.Yield;

			GameHelper.Log("**** ------------------ Now Assets Loading");

			if ( State.Begin ) 
			{
				//ビンゴアセットバンドルのロード
				m_bingoGetData.BingoBundle.SetData();
			}
			else if ( m_bingoGetData.BingoBundle.GetLoadFlg() )
			{
				GameHelper.Log("**** ------------------ Now Assets Loading END");
				State.Pull();
			}
			return result;
		}

		/// <summary>
		/// Loads the home UI bundle through a QuestBundleLoad attached to this object. A GetLoadFlg
		/// of 1 ends the state, 2 takes the failure path, and any other value keeps it waiting.
		/// </summary>
		private StateStack.Result _stateLoadAssets()
		{
			StateStack.Result result = StateStack.Result.Yield;

			GameHelper.Log("**** ------------------ Now Assets Loading");

			// クエストメニューデータロード開始
			if ( State.Begin ) 
			{
				// バンドルをロードしたシーンで破棄するのなら、アタッチしたゲームオブジェクトを破棄するのでOK
				m_homeBundleLoader = QuestBundleLoad.Factory(gameObject); // 破棄想定なし意味なしです
				// The loader's object name is set before the load starts.
				m_homeBundleLoader.name = "UIHomeBundle";  //instantiate用オブジェクト名指定

				// クエストメニュー用のアセットバンドルを指定
				string[] bundles = {
					"ui_homemenu",
				};
				// The lambda is built and invoked at once, so the load starts in this same frame.
				new System.Action(()=>
				   {
						m_homeBundleLoader.StartBundleLoad(bundles);
					}).Invoke();
			}
			// ダウンロード保存中
			else if ( m_homeBundleLoader.GetLoadFlg() == 1 )
			{
				State.Pull(); // ロード完了
			}
			// ダウンロード失敗時の処理
			else if ( m_homeBundleLoader.GetLoadFlg() == 2 )
			{
				// On failure the loader is destroyed and this state swapped in again beneath the
				// error dialog, so it restarts from Begin with a new loader after the dialog.
				GameObject.Destroy( m_homeBundleLoader.gameObject );
				m_homeBundleLoader = null;
				SetServerError(Dalledex.Network.ErrorCode.Error_AssetBundle_Load_Failed);
				State.Swap(_stateLoadAssets);
				State.Push(StateConnectionError);
			}
			return result;
		}

		/// <summary>
		/// Finishes in one frame: it pulls itself whether or not the home bundle holds the light
		/// effect.
		/// </summary>
		private StateStack.Result _stateObjectPlacement()
		{
			StateStack.Result result = StateStack.Result.Yield;

			GameHelper.Log("**** ------------------ Now Object Placement");

			if ( State.Begin ) 
			{
				// 光エフェクト
				var original = m_homeBundleLoader.GetCache().GetResource("SEF_home_light", typeof(GameObject)) as GameObject;

				if ( original != null ) 
				{
					var effectObject = SojournSSA.Factory(original);
					// The effect is parented by absolute path under the scene's HomeMain object,
					// then placed 20 units above that origin at unit scale.
					effectObject.transform.parent = transform.Find("/Scene/HomeMain");
					effectObject.transform.localScale = Vector3.one;
					effectObject.transform.localPosition = new Vector3 ( 0, 20, 0 );
					effectObject.SSView.OffsetDrawQueue = 3;
					effectObject.PlayTimes = 0;
					// エフェクトのレイヤー指定
					GameHelper.SetLayerToAllGameObjects ( effectObject.gameObject, GameHelper.UILayer );
				}
			}

			State.Pull();
			return result;
		}


	
		//デイリービンゴの取得
		private StateStack.Result _stateDailyBingo()
		{
			// Runs its request only when a status exists and its ChangeDailyBingo is New;
			// otherwise it pulls on its first visit. Its steps are 0 send, 1 wait, 2 reset and
			// show the window, 3 wait for close, 4 pull, and 10 error.
			StateStack.Result result = StateStack.Result.Yield;

			//☆★☆★☆★☆★
			m_stateHomeMainFlg = false;
			//☆★☆★☆★☆★
			if ( State.Begin )
			{
				//Nullのチェック
				if (UniqueComponent.Instance.Status == null) 
				{
						State.Pull();
						return result;
				}
				//ビンゴの更新チェック
				if (UniqueComponent.Instance.Status.ChangeDailyBingo != gv.ChangeDailyBingoType.New)
				{
						State.Pull();
						return result;

				}
			}
			if ( State.Phase == 0 ) 
			{
				// The last error is cleared before every attempt, including the retries that come
				// back from phase 10.
				ClearServerError(false);
				// The phase moves to 1 before the request starts; phase 1 waits until the callback
				// moves on to 2 or to the error phase 10.
				State.Phase++;
				StartCoroutine(CoroutineServerGetBingoDetail_(r =>
					{
						if ( r == Dalledex.Network.ErrorCode.Error_None ) 
						{
							State.Phase++;
						}
						else 
						{
							State.Phase = 10;
							_retryPhase = 0;
							State.Push(StateConnectionError);
						}
					}));
			} 
			else if ( State.Phase == 1 ) 
			{
			} 
			else if ( State.Phase == 2 ) 
			{
				//リロードして新規ビンゴに変更
				//フラグを戻す
				UniqueComponent.Instance.Status.ChangeDailyBingo = gv.ChangeDailyBingoType.None;
				// Tells the raid menu data that its bingo info changed, then opens the bingo info
				// window with an empty message argument.
				_raidmenuData.BingoInfoUpdateFlag = true;
				WarningDisp(true,"Other/BingoInfoWindow",string.Empty);
				State.Phase += 1;
			}
			//獲得確認したら先に進める
			else if ( State.Phase == 3 ) 
			{
				// The window is opened by WarningDisp in phase 2; closing it deactivates the
				// object, which is what this waits on.
				var obj = transform.FindChild("Other/BingoInfoWindow").gameObject;

				//クローズしたら
				if(obj.activeSelf==false)State.Phase += 1;
			}
			else if ( State.Phase == 4 ) 
			{
				State.Phase++;
				State.Pull();
			}
			else if ( State.Phase == 10 ) 
			{
				// ダイヤログクローズ待ち
				if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Retry)
				{
					// Retry and Warning both return to _retryPhase, which the failed request set
					// to 0, so the request is sent again. Reboot and above move to phase 11, which
					// no branch handles, so the state stays there.
					State.Phase = _retryPhase;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()>=SceneDalledexBase.ErrorDealings.Reboot)
				{
					State.Phase++;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Warning)
				{
					State.Phase = _retryPhase;
				}
			}

			return result;
		}

		private StateStack.Result _stateNotice()
		{
			// Shows the notice web view only when the scene is entered from TitleMenu, then waits
			// until webViewState turns false.
			StateStack.Result result = StateStack.Result.Yield;
			//☆★☆★☆★☆★
			//ゲーム終わり極光をスキップ
			if ( _stateStack.Begin && Director.PrevScene != "TitleMenu" )
			{
				_stateStack.Pull();
				return result;
			}
			//☆★☆★☆★☆★
			if( _stateStack.Phase == 0 )
			{
				m_webView.ShowWebView(HomeWebView.WebType.NOTICE);
				State.Phase++;
			}
			else if( _stateStack.Phase == 1 && !m_webView.webViewState )
			{
				_stateStack.Pull();
			}

			return result;
		}

		private StateStack.Result _stateBannerWebView()
		{
			// Pushed by OnClickBannerWebView. It opens the page stored in m_nextWebView and pulls
			// once the web view closes, which hands control back to the home state still in phase
			// 1.
			StateStack.Result result = StateStack.Result.Yield;

			if( _stateStack.Phase == 0 )
			{
				m_webView.ShowWebView(m_nextWebView);
				State.Phase++;
			}
			else if( _stateStack.Phase == 1 && !m_webView.webViewState )
			{
				_stateStack.Pull();
			}


			return result;
		}


		//フレンドボーナス受け取り通知
		private StateStack.Result _stateFriendBonus()
		{
			StateStack.Result result = StateStack.Result.Yield;

			// The friend bonus values are logged on every run of this state, whether or not there
			// is a bonus.
			GameHelper.Log("GetFriendPoint:" + UniqueComponent.Instance.FriendPoint + 
				"  FriendCount:" + UniqueComponent.Instance.FriendCount + 
				"  FriendUserName:" + UniqueComponent.Instance.FriendUserName);

			if( _stateStack.Phase == 0 )
			{
				// The state pulls itself first, so the dialog pushed below lands on top of
				// _stateDailyBingo and runs before it.
				_stateStack.Pull();

				// The counters are zeroed after the dialog is queued, so the bonus is announced
				// only once.
				if(UniqueComponent.Instance.FriendPoint > 0)
				{
					// The localized item name becomes the third message argument, after the
					// sender's name and the friend count.
					var itemName = GameData.GetLocalizedText("itemName_22", string.Empty);
					_dialog.SetMessageArgs(new string[]{UniqueComponent.Instance.FriendUserName,
						UniqueComponent.Instance.FriendCount.ToString(),
						itemName,
						UniqueComponent.Instance.FriendPoint.ToString()
					});
					PushStateDialog("HomeFriendAnnounce",false);

					UniqueComponent.Instance.FriendPoint = 0;
					UniqueComponent.Instance.FriendCount = 0;
					UniqueComponent.Instance.FriendUserName = string.Empty;
				}

			}

			return result;
		}


		//ショップの購入復帰確認 復帰中はそれ以下をスキップ
		private StateStack.Result _stateShopRestore()
		{
			// Starts the store's purchase restore check, then waits in phase 1 until
			// ShopRestoreNow turns false before pulling in phase 2.
			StateStack.Result result = StateStack.Result.Yield;
			//☆★☆★☆★☆★
			m_stateHomeMainFlg = false;
			//☆★☆★☆★☆★
			if( _stateStack.Phase == 0 )
			{
				GemShopLoad shopdata = GemGoogleIABEvent.ShopData;
				
				// Shop data may not exist yet when the scene opens; it is created here before the
				// restore check.
				if(shopdata == null && SingletonBase<GemGoogleIABEvent>.Instance != null)
				{
					SingletonBase<GemGoogleIABEvent>.Instance.SetShopData();
					shopdata =  GemGoogleIABEvent.ShopData;
				}
				
				shopdata.RestoreCheckStart();
				++_stateStack.Phase;
			}
			else if(_stateStack.Phase == 1)
			{
				//購入復帰チェック
				if(!GemGoogleIABEvent.ShopData.ShopRestoreNow)
				{
					++_stateStack.Phase;
				}

			}
			else if( _stateStack.Phase == 2 )
			{
				_stateStack.Pull();
			}

			return result;
		}


		//ゲームデータをセーブしたか
		private StateStack.Result _stateInterruptConfirm()
		{
			StateStack.Result result = StateStack.Result.Yield;
			//☆★☆★☆★☆★
			m_stateHomeMainFlg = false;
			//☆★☆★☆★☆★
			if( _stateStack.Phase == 0 )
			{
				// Runs after _stateCheckInterrupt, so the record reflects the data just loaded
				// from the server.
				if( Director.GameData.InterruptRecord.IsInterrupt )
				{
					_dialog.Id = "HomeInterruptConfirm";
					_dialog.NoBtnDisp = true;

					_stateStack.Phase++;
					State.Push(StateDialog);
				}
				else
				{
					_stateStack.Pull();
				}
			}
			else if( _stateStack.Phase == 1 )
			{
				// The phase moves to 2 before the result is read. A Yes leaves the state idle in
				// phase 2 while Battle loads.
				_stateStack.Phase++;
				// Yes leaves this state on the stack while Battle loads; No deletes the saved data
				// so the prompt does not return.
				if (_dialog.Result == DialogCommon.Results.Yes)
				{
					Director.MusicManager.Enqueue(string.Empty, true);
					Director.LoadLevel("Battle", 0.5f, true);
				}
				else if (_dialog.Result == DialogCommon.Results.No)
				{
					Director.GameData.InterruptRecord.DeleteInterruptData();
					_stateStack.Pull();
				}
			}
			return result;
		}


		private StateStack.Result _stateHomeMain()
		{
			// Runs at the bottom of the stack. It marks the home screen clickable on every frame,
			// starts the banners once, and in phase 1 waits for a click handler to name the next
			// scene.
			StateStack.Result result = StateStack.Result.Yield;

			m_stateHomeMainFlg = true;

			if( State.Begin ) 
			{
				m_homeBanner.BannerStart(m_bannerBundle);
			}

			if(_stateStack.Phase == 0)
			{
				// Phase 0 lasts one frame, so clicks count only from the second frame this state
				// runs.
				_stateStack.Phase +=1;
			}
			else if(_stateStack.Phase == 1)
			{

				// "null" is the sentinel string for "no scene chosen"; a click handler sets
				// m_nextScene and this phase then starts the load once.
				if( m_nextScene != "null" )
				{
					Director.LoadLevel(m_nextScene, 0.5f, true);
					// From phase 2 the state pulls itself while the level loads, which also ends
					// click handling.
					_stateStack.Phase +=1;
				}
			}
			else if(_stateStack.Phase == 2)
			{
				_stateStack.Pull();
			}


			return result;
		}

		private StateStack.Result _statePresent()
		{
			// Opens the present box and waits until the box object turns inactive. The box reports
			// its remaining count, and a count above zero shows the badge with that number while
			// zero hides it.
			StateStack.Result result = StateStack.Result.Yield;
			//☆★☆★☆★☆★
			m_stateHomeMainFlg = false;
			//☆★☆★☆★☆★
			if(_stateStack.Phase == 0)
			{
				m_presentBox.StartPresentBox((_presentCnt) =>
				{
					if(_presentCnt>0)
					{
						m_presentBt.SetActive(true);
						var label = m_presentBt.transform.FindChild("Sprite/Label").GetComponent<UILabel>();
						label.text = _presentCnt.ToString();
					}else{

						m_presentBt.SetActive(false);
					}
				});
				_stateStack.Phase +=1;

			}
			else if(_stateStack.Phase == 1)
			{
				if(m_presentBox.gameObject.activeSelf == false)
				{
					_stateStack.Phase +=1;
				}
			}
			else if(_stateStack.Phase == 2)
			{
				_stateStack.Pull();
			}

			return result;
		}

		private StateStack.Result _stateMessage()
		{
			// Works like _statePresent for the message box. The count from the callback only
			// drives the badge and leaves m_messageCnt as it is.
			StateStack.Result result = StateStack.Result.Yield;
			//☆★☆★☆★☆★
			m_stateHomeMainFlg = false;
			//☆★☆★☆★☆★
			if(_stateStack.Phase == 0)
			{
				m_messageBox.StartMessageBox((_messageCnt) =>
				{
					if(_messageCnt>0)
					{
						m_messageBt.SetActive(true);
						var label = m_messageBt.transform.FindChild("Sprite/Label").GetComponent<UILabel>();
						label.text = _messageCnt.ToString();
					}else{
						
						m_messageBt.SetActive(false);
					}
				});
				_stateStack.Phase +=1;		
			}
			else if(_stateStack.Phase == 1)
			{
				if(m_messageBox.gameObject.activeSelf == false)
				{
					_stateStack.Phase +=1;

				}
			}
			else if(_stateStack.Phase == 2)
			{
				_stateStack.Pull();
			}



			return result;
		}

		//チュートリアルシーケンス
		private StateStack.Result _stateTutorial()
		{
			StateStack.Result result = StateStack.Result.Yield;

			if ( State.Begin ) 
			{
				// Maps the progress found by CheckTutorial to a start phase: 2→3 (after the
				// mission), 7→100 (gacha), 8→200 (epilogue), 9→300 (name entry), 10→400 (gift),
				// 20→500 (gear). Phase 1 keeps phase 0, the prologue.
				switch ( m_tutorialPhase ) 
				{  
				//ミッション終了後のシーケンス
				case 2:
					// Coming back from the tutorial battle, the loading screen is raised again
					// before the start-mission request.
					LoadingActivate(0.0f,true);
					State.Phase = 3;
					break;
				//ガチャボタンを押してから
				case 7:
					State.Phase = 100;
					break;
				//エピローグ
				case 8:
					State.Phase = 200;
					break;
				case 9:
					State.Phase = 300;
					break;
				case 10:
					State.Phase = 400;
					break;
					
					//ギア機能開放
				case 20:
					State.Phase = 500;
					break;
				}
			}

			switch ( State.Phase ) 
			{
			//チュートリアルプロローグ
			case 0:
				//テキスト表示
				_dialog.Id = "TutorialPrologue";
				// Each navi step builds a single page that uses the dialog id as its text key,
				// with OK and Cancel labels.
				List<NaviMessageBox.Page> list = new List<NaviMessageBox.Page> ();
				list.Add (new NaviMessageBox.Page (
					NaviMessageBox.Styles.Type01, 
					_dialog.Id, 
					"UI_OK", 
					"UI_CANCEL"));
				// The phase is advanced before the navi message is pushed, so when the message
				// pops, this state resumes at the next step.
				State.Phase++;
				PushStateNaviMessage (list);
				break;

			case 1:
				// Sends tutorial flag number 1; on success the callback moves phase 2 on to 3, the
				// start-mission request.
				LoadingActivate(0.0f,true);
				// Each request step moves to a waiting phase (2, 4, 303, 403...) that does
				// nothing. The coroutine callback then moves on, or jumps to 1000 with _retryPhase
				// recording where to restart.
				State.Phase ++;
				StartCoroutine(TutorialFlgCoroutine(r =>
					{
						if (r == Dalledex.Network.ErrorCode.Error_None) 
						{
							State.Phase ++;
						} 
						else 
						{
							State.Phase = 1000;
							_retryPhase = 1;
							State.Push(StateConnectionError);
						}
					},1));
				break;

			case 2:
				//データロード処理
				break;

			case 3:
				// Phase 4 waits for the mission response; success moves on to 5, which loads
				// Battle.
				State.Phase ++;
			//ミッションスタートボタンを押した後のサーバ応答
				StartCoroutine(TutorialStartMissionCoroutine(r =>
					{
						if (r == Dalledex.Network.ErrorCode.Error_None) 
						{
							State.Phase++;
						} 
						else 
						{
							State.Phase = 1000;
							_retryPhase = 3;
							State.Push(StateConnectionError);
						}
					}));
				break;

			case 4:
				//戦闘準備
				break;

			case 5:
				LoadingDeactivate();
				Director.MusicManager.Enqueue(string.Empty, true);
				Director.LoadLevel("Battle", 0.5f, true);
				// Phase 6 has no case, so the state idles there while Battle loads.
				State.Phase ++;
				break;

				//ガチャボタンを押してから
			case 100:
				_dialog.Id = "TutorialRenrarex00";
				list = new List<NaviMessageBox.Page>();
				list.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, _dialog.Id, "UI_OK", "UI_CANCEL"));
				State.Phase++;
				PushStateNaviMessage(list);	
				break;
				
			case 101:
				// From here the tutorial waits in phase 102 for the gacha click to fill
				// m_nextScene.
				m_tutorialGachaArrow.SetActive(true);
				m_tutorialGachaBt = true;
				State.Phase++;
				break;

			case 102:
				if ( m_nextScene != "null" ) 
				{
					// The gacha scene loads from this phase, because _stateHomeMain sits below
					// this state and does not see the click.
					Director.LoadLevel(m_nextScene,0.5f,true);
					State.Phase++;
				}
				break;

				//エピローグ
			case 200:
				_dialog.Id = "TutorialEpilogue00";
				list = new List<NaviMessageBox.Page>();
				list.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, _dialog.Id, "UI_OK", "UI_CANCEL"));
				State.Phase++;
				PushStateNaviMessage(list);
				break;
				
			case 201:
				m_tutorialMonsterArrow.SetActive(true);
				State.Phase++;
				// Each arrow shows for one second. The wait state is pushed above this one, and
				// phase 202 or 204 runs when it ends.
				PushStateWaitForSeconds(
					1
					);
				break;
			case 202:
				m_tutorialMonsterArrow.SetActive(false);
				_dialog.Id = "TutorialEpilogue01";
				list = new List<NaviMessageBox.Page>();
				list.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, _dialog.Id, "UI_OK", "UI_CANCEL"));
				State.Phase++;
				PushStateNaviMessage(list);
				break;
				
			case 203:
				m_tutorialQuestArrow.SetActive(true);
				State.Phase++;
				PushStateWaitForSeconds(
					1
					);
				break;
				
				
			case 204:
				m_tutorialQuestArrow.SetActive(false);
				State.Phase++;
				// Sends flag 8. On success the callback jumps straight to name entry at 300,
				// leaving 205 as the waiting phase.
				StartCoroutine(TutorialFlgCoroutine(r =>
					{
						if (r == Dalledex.Network.ErrorCode.Error_None) 
						{
							State.Phase = 300;
						} 
						else 
						{
							State.Phase = 1000;
							_retryPhase = 204;
							State.Push(StateConnectionError);
						}
					},8));
				break;

			case 300:
				_dialog.Id = "TutorialNameEntry00";
				list = new List<NaviMessageBox.Page>();
				list.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type04, _dialog.Id, "UI_OK", "UI_CANCEL"));
				State.Phase++;
				PushStateNaviMessage(list);
				break;

			case 301:
				_dialog.Id = "TutorialNameEntry01";
				list = new List<NaviMessageBox.Page> ();
				// The confirmation page shows the name typed on the previous page as its message
				// argument.
				_naviDialog.SetMessageArgs(_naviDialog.InputName);
				list.Add (new NaviMessageBox.Page (NaviMessageBox.Styles.Type05, _dialog.Id, "UI_OK", "UI_CANCEL"));
				State.Phase++;
				PushStateNaviMessage (list);
				break;
			case 302:
				// Checks the navi dialog's result once it has closed. Decide sends the name
				// change, and any other result leaves the phase unchanged.
				if(_naviDialog.Result == NaviDialog.Results.Decide)
				{
					State.Phase ++;
					StartCoroutine ( TutorialNameCoroutine(r => 
						{	
							if (r == Dalledex.Network.ErrorCode.Error_None) 
							{
								State.Phase++;
							}
							else 
							{
								State.Phase = 1000;
								_retryPhase = 302;
								if(_lastServerError==Dalledex.Network.ErrorCode.Error_Banned_Word)
								{
									// A banned word shows an input-failed dialog instead of the
									// connection error; phase 1000 then handles it as a Warning.
									PushStateDialog("MyPageInputFailed",false);
								}else{
									State.Push(StateConnectionError);
								}
							}
						}));
				}
				else if(_naviDialog.Result == NaviDialog.Results.Cancel)
				{
					// Cancel on the confirmation page goes back to the first name-entry page.
					State.Phase =300;
				}
				break;

			// Waits for the name response; success moves on to 304.
			case 303:
				break;
			case 304:
				State.Phase++;
				// Sends flag 9 after the name change. On success it jumps to the gift step at 400,
				// with 305 as the waiting phase.
				StartCoroutine(TutorialFlgCoroutine(r =>
					{
						if (r == Dalledex.Network.ErrorCode.Error_None) 
						{
							State.Phase = 400;
						} 
						else 
						{
							State.Phase = 1000;
							_retryPhase = 304;
							State.Push(StateConnectionError);
						}
					},9));
				break;

				//ギフト説明
			case 400:
				_dialog.Id = "TutorialGift";
				list = new List<NaviMessageBox.Page>();
				// The gift message takes the player's stored name as its argument, the name just
				// saved by the server call.
				_naviDialog.SetMessageArgs(UniqueComponent.Instance.My.Name);
				list.Add (new NaviMessageBox.Page (NaviMessageBox.Styles.Type01, _dialog.Id, "UI_OK", "UI_CANCEL"));
				// Advancing twice skips the empty phase 401, so the gift request runs as soon as
				// the message closes.
				State.Phase++;
				State.Phase++;
				PushStateNaviMessage(list);	
				break;
			case 401:
				break;
				
			case 402:
				State.Phase++;
				// Sends flag 10; phase 403 waits, and success moves on to 404.
				StartCoroutine(TutorialFlgCoroutine(r =>
					{
						if (r == Dalledex.Network.ErrorCode.Error_None) 
						{
							State.Phase++;
						} 
						else 
						{
							State.Phase = 1000;
							_retryPhase = 402;
							State.Push(StateConnectionError);
						}
					},10));
				break;

			case 403:
				break;

			case 404:
				//■■■■■■■■■■■ Adtrakus 送信　チュートリアルクリア■■■■■■■■■■
				AdXController.SendTutorialClear();
				State.Pull();
				break;

			case 500:
				_dialog.Id = "TutorialGear00";
				list = new List<NaviMessageBox.Page>();
				list.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, _dialog.Id, "UI_OK", "UI_CANCEL"));
				State.Phase++;
				PushStateNaviMessage(list);	
				break;

			case 501:
				State.Phase++;
				// Sends flag 103, the same index CheckTutorial tests for the gear tutorial. Phase
				// 502 waits, and success moves on to 503.
				StartCoroutine(TutorialFlgCoroutine(r =>
					{
						if (r == Dalledex.Network.ErrorCode.Error_None) 
						{
							State.Phase++;
						} 
						else 
						{
							State.Phase = 1000;
							_retryPhase = 501;
							State.Push(StateConnectionError);
						}
					},103));
				break;

			case 503:
				State.Pull();
				break;

			// Retry and Warning go back to _retryPhase. Quit advances to a phase no case handles,
			// so the state idles there.
			case 1000:
				// ダイヤログクローズ待ち
				if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Retry)
				{
					State.Phase = _retryPhase;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()>=SceneDalledexBase.ErrorDealings.Reboot)
				{
					State.Phase++;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Warning)
				{
					State.Phase = _retryPhase;
					// An empty or banned name returns to the name-entry page (301) instead of
					// resending the same name.
					if(_lastServerError==Dalledex.Network.ErrorCode.Error_An_Empty_String || _lastServerError == Dalledex.Network.ErrorCode.Error_Banned_Word)
					{
						State.Phase = 301;
					}
				}
				break;
			}

			return result;
	}

		//警告表示
		public void WarningDisp ( bool disp, string obj_name, string name)
		{
			// Finds the window by path under this object. If it has a Dialog child, that dialog
			// gets the name as its message argument, is refreshed and is opened, even when disp is
			// false. The window's active state is then set to disp.
			var obj = transform.FindChild(obj_name).gameObject;
			
			var warningDialog = obj.transform.FindChild("Dialog");
			
			if ( warningDialog != null ) 
			{
				var dialogCommon = warningDialog.gameObject.GetComponent<DialogCommon>();
				
				dialogCommon.SetMessageArgs(name);
				
				dialogCommon.DialogUpdate();
				
				dialogCommon.Open();

			}
			
			obj.SetActive(disp);

		}

		//サーバビンゴデータ読み込み
		private StateStack.Result _stateBingoDataLoad()
		{
			StateStack.Result result = StateStack.Result.Yield;

			if ( m_sceneId == SCENE_MODE.FadeIn ) 
			{
				// Waits here each frame until logged in; the bingo list is requested only once,
				// after which this moves to MainLoop.
				if(Director.IsLoggedIn==false)
				{
					return result;
				}

				GameHelper.Log("<color=Green>BingoGet!</color>");
				GameHelper.Log("ビンゴのデータを読み込む");

				m_bingoGetData.GetBingoList_();

				m_sceneId = SCENE_MODE.MainLoop;

			} 
			else if ( m_sceneId == SCENE_MODE.MainLoop )
			{
				// Both the bingo bundle and the bingo list must be ready before the bingo menu
				// runs.
				if ( m_bingoGetData.BingoBundle.GetLoadFlg()&&m_bingoGetData.IsBingoLoad == true )
				{
					GameHelper.Log("ビンゴのデータを読み込み終了");
					// Once the mode is FadeOut, the next frame swaps in StateBingoMenu_.
					m_sceneId = SCENE_MODE.FadeOut;
				}
			} 
			else 
			{
				// Swaps in the bingo menu so it takes this slot on the stack instead of adding
				// another.
				_stateStack.Swap(StateBingoMenu_);
			}
			return result;
		}

		//プレゼントとメッセージのロード
		private StateStack.Result StatePresentMessage_()
		{
			// Loads gifts, then messages. Phase 0 sends the gift request and 1 waits; 2 sends the
			// message request and 3 waits; 4 shows the badges and pulls; 10 handles errors.
			StateStack.Result result = StateStack.Result.Yield;
			if( State.Phase == 0 )
			{
				// The phase is advanced right after starting the request, so phase 1 (and 3 below)
				// is a wait for the callback.
				StartCoroutine(PresentLoadCoroutine(r =>
					{
						if ( r == Dalledex.Network.ErrorCode.Error_None ) 
						{
							State.Phase ++;
						} 
						else 
						{
							State.Phase = 10;
							// A _retryPhase of 0 sends the gift request again; the message failure
							// below uses 2, so only the message request repeats.
							_retryPhase = 0;
							State.Push(StateConnectionError);
						}
					}));
				State.Phase++;
			} 
			else if ( State.Phase == 2 ) 
			{
				StartCoroutine(MessageLoadCoroutine(r =>
					{
						if ( r == Dalledex.Network.ErrorCode.Error_None ) 
						{
							State.Phase++;
						}
						else 
						{
							State.Phase = 10;
							_retryPhase = 2;
							State.Push(StateConnectionError);
						}
					}));
				State.Phase++;
			}
			else if( State.Phase == 4)
			{
				// Badges are shown only for positive counts; the buttons were hidden in Start.
				if(m_messageCnt>0)
				{
					m_messageBt.SetActive(true);
					var label = m_messageBt.transform.FindChild("Sprite/Label").GetComponent<UILabel>();
					label.text = m_messageCnt.ToString();
				}
				if(m_presentCnt>0)
				{
					m_presentBt.SetActive(true);
					var label = m_presentBt.transform.FindChild("Sprite/Label").GetComponent<UILabel>();
					label.text = m_presentCnt.ToString();
				}
				// RequestFriendCount is a string; int.Parse throws if it is not a plain integer.
				int friendNum = int.Parse(UniqueComponent.Instance.My.RequestFriendCount);
				if(friendNum>0)
				{
					// For example, a RequestFriendCount of "3" shows the badge with 3, while "0"
					// leaves it hidden.
					m_mypageFriend.SetActive(true);
					var label = m_mypageFriend.transform.FindChild("Label").GetComponent<UILabel>();
					label.text = UniqueComponent.Instance.My.RequestFriendCount;
				}
				State.Pull();
			}
			else if( State.Phase == 10)
			{
				// ダイヤログクローズ待ち
				if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Retry) 
				{
					State.Phase = _retryPhase;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()>=SceneDalledexBase.ErrorDealings.Reboot) 
				{
					State.Phase++;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Warning) 
				{
					State.Phase = _retryPhase;
				}
			}
			return result;
		}

		private StateStack.Result StateBingoMenu_()
		{
			// When something is generated, phase 1 polls IsEnd each frame, and phase 2 then plays
			// the header tween and pulls.
			StateStack.Result result = StateStack.Result.Yield;

			if ( State.Phase == 0 ) 
			{
				// If nothing new is generated, the header slides in at once; otherwise it waits
				// for the bingo presentation to end first.
				if(m_bingoGetData.GenerateCheck()==true)
				{
					State.Phase = 1;
				}
				else 
				{
					m_headerIn.PlayForward(); //イージングでHomeのヘッダーを出す
					State.Pull();
				}
			}
			else if ( State.Phase == 1 ) 
			{
				if ( m_bingoGetData.IsEnd == true ) 
				{
					State.Phase = 2;
				}
			}
			else 
			{
				m_headerIn.PlayForward();
				State.Pull();
			}
			return result;
		}

		//リロードして中断処理をスキップ
		private StateStack.Result _stateCheckInterrupt()
		{
			StateStack.Result result = StateStack.Result.Yield;
			GameData gameData = Director.GameData;

			//戦闘中断が無ければ抜ける
			if ( State.Begin ) 
			{
				// Without a saved interruption this state ends at once. The stored flag is cleared
				// right away, so a reload does not repeat the load.
				if ( gameData.HasMissionInterruption == false ) 
				{
					State.Pull();
					return result;
				}
				else 
				{
					gameData.ClearMissionInterruption();
				}
			}


			//ミッション情報の読み込み
			if ( State.Phase == 0 ) 
			{
				// The steps are: 0 sends the mission load and 1 waits; 2 sends the turn load and 3
				// waits; 4 checks the record and pulls.
				State.Phase++;
				StartCoroutine(CoroutineInterruptMissionLoad(r =>
					{
						if (r == Dalledex.Network.ErrorCode.Error_None) 
						{
							State.Phase++;
						} 
						else 
						{
							State.Phase = 10;
							_retryPhase = 0;
							State.Push(StateConnectionError);
						}
					}));
			} 
			//ターン情報の読み込み
			else if ( State.Phase == 2 ) 
			{
				State.Phase++;
				// The turn load's result is not checked; a failure already deletes the interrupt
				// data in its handler, and its error is cleared so the later loads don't report it.
				StartCoroutine(CoroutineInterruptTurnLoad(r =>
					{
						ClearServerError(true);
						State.Phase++;
					}));
			} 		
			else if ( State.Phase == 4 ) 
			{
				// Runs only after both the mission and the turn data are loaded.
				gameData.InterruptRecord.CheckCorrect(gameData.GetMissionStageInfo());
				State.Pull();
			} 
			//エラー時のリトライ
			else if ( State.Phase == 10 ) 
			{
				// ダイヤログクローズ待ち
				if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Retry)
				{
					// In this state only the mission load writes _retryPhase, always as 0, so a
					// retry starts again with the mission request.
					State.Phase = _retryPhase;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()>=SceneDalledexBase.ErrorDealings.Reboot)
				{
					State.Phase++;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Warning)
				{
					State.Phase = _retryPhase;
				}
			}

			return result;
		}

		//初回シリアルコード入力
		private StateStack.Result _stateFirstCodeAPI()
		{
			StateStack.Result result = StateStack.Result.Yield;

			// Each code state runs only if the Director holds a valid code. The result is only
			// logged; an error does not stop the flow.
			if ( State.Begin ) 
			{
				if( Director.IsValidPreRegistrationCode==false )
				{
					State.Pull();
					return result;
				}
				
				GameHelper.Log("/**************** StartSerialAPI Input Begin **************/");
			}
			
			if ( State.Phase == 0 ) 
			{
				GameHelper.Log("/**************** StartSerialAPI Input Phase1 **************/");
				
				StartCoroutine(CoroutineFirstCodeAPI(r =>
				                                     {
					State.Phase = 2;
					
				}));
				// Phase 1 is an empty wait; the callback moves the state on to 2 whatever the
				// result.
				State.Phase = 1;
			} 
			else if(State.Phase == 1)
			{
			}
			else if(State.Phase == 2)
			{
				
				GameHelper.Log("/**************** StartSerialAPI Check ErrorCode:"+_lastServerError+" **************/");
				State.Pull();
			}
			
			
			return result;
		}

		//招待コード入力
		private StateStack.Result _stateInvitePresentAPI()
		{
			StateStack.Result result = StateStack.Result.Yield;
			
			if ( State.Begin ) 
			{
				if( Director.IsValidInviteCode==false )
				{
					State.Pull();
					return result;
				}

				GameHelper.Log("/**************** StartInviteAPI Input Begin **************/");
			}
			
			if ( State.Phase == 0 ) 
			{
				GameHelper.Log("/**************** StartInviteAPI Input Phase1 **************/");
				
				// Sends the invite code held by the Director and waits on _invitePresentDone.
				StartCoroutine(CoroutineInvitePresentAPI(r =>
				                                     {
					State.Phase = 2;
					
				}));
				State.Phase = 1;
			} 
			else if(State.Phase == 1)
			{
			}
			else if(State.Phase == 2)
			{
				
				GameHelper.Log("/**************** StartInviteAPI Check ErrorCode:"+_lastServerError+" **************/");
				State.Pull();
			}
			
			
			return result;
		}
		//キャンペーンコード入力
		private StateStack.Result _stateCampaingCodeAPI()
		{
			StateStack.Result result = StateStack.Result.Yield;

			if ( State.Begin ) 
			{
				if( Director.IsValidCampaignCode==false )
				{
					State.Pull();
					return result;
				}
				
				GameHelper.Log("/**************** StartCampaignCodeAPI Input Begin **************/");
			}
			
			if ( State.Phase == 0 ) 
			{
				GameHelper.Log("/**************** StartCampaignCodeAPI Input Phase1 **************/");
				
				// Sends the campaign code held by the Director; this request shares _serialAPIDone
				// with the first-code request.
				StartCoroutine(CoroutineCampaignCodeAPI(r =>
				                                     {
					State.Phase = 2;
					
				}));
				State.Phase = 1;
			} 
			else if(State.Phase == 1)
			{
			}
			else if(State.Phase == 2)
			{
				
				GameHelper.Log("/**************** StartCampaignCodeAPI Check ErrorCode:"+_lastServerError+" **************/");
				State.Pull();
			}
			
			
			return result;
		}
		
		//Flow関数■■■■■■■■■■■■■■■


		private StateStack.Result _StateEventData()
		{
			StateStack.Result result = StateStack.Result.Yield;
			// Phase 0 requests the event list and 1 waits; success moves to 2, which pulls. On
			// error, Retry or Warning restart at 0 directly rather than through _retryPhase, and
			// Reboot or above move to 11, which no case handles.
			switch ( _stateStack.Phase ) 
			{
			case 0:
				StartCoroutine(CoroutineGetEventInfo(r =>
					{
						if ( r == Dalledex.Network.ErrorCode.Error_None ) 
						{
							++_stateStack.Phase;
						} 
						else 
						{
							_stateStack.Phase  = 10;
							State.Push(StateConnectionError);
						}
					}));
				++_stateStack.Phase;
				break;
			case 1:
				break;
			case 2:
				_stateStack.Pull();
				break;
			case 10:
				// ダイヤログクローズ待ち
				if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Retry)
				{
					State.Phase = 0;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()>=SceneDalledexBase.ErrorDealings.Reboot)
				{
					State.Phase++;
				}
				else if (GetDialogEnd() == true && GetMainBaseErrorDealing()==SceneDalledexBase.ErrorDealings.Warning)
				{
					State.Phase = 0;
				}
				break;
			}
			return result;
		}

		private StateStack.Result _StateSetBannerAssets()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if ( State.Begin ) 
			{
				// Clears the loader reference on the first visit, so phase 0 builds a new loader.
				m_bannerBundle = null;
			}
			// Only phase 0 does work; any higher phase pulls the state.
			if(State.Phase<1)
			{
				switch(State.Phase)
				{
					case 0:
					// m_bannerBundle is nulled on failure, so the next pass after the error dialog
					// creates a new loader.
					if( m_bannerBundle == null )
					{
						// バンドルをロードしたシーンで破棄するのなら、アタッチしたゲームオブジェクトを破棄するのでOK
						QuestBundleLoad cacheGo = QuestBundleLoad.Factory(null); // 破棄想定なし意味なしです
						// Since State.Phase is 0 here, the loader object is named BannerLoading0.
						cacheGo.name = "BannerLoading" + State.Phase;  //instantiate用オブジェクト名指定
						// バナー用のアセットバンドルを指定
						string[] bundles = {
							"banner",
						};
						// The factory is given null here, where _stateLoadAssets passes this
						// object.
						cacheGo.StartBundleLoad(bundles);
						m_bannerBundle = cacheGo;
					}
					// ダウンロード保存中
					if ( m_bannerBundle.GetLoadFlg() == 1 )
					{
						// At phase 1 the state takes the else branch on the next frame and pulls.
						++_stateStack.Phase;
					}
					// ダウンロード失敗時の処理
					else if ( m_bannerBundle.GetLoadFlg() == 2 )
					{
						GameObject.Destroy( m_bannerBundle.gameObject );
						m_bannerBundle = null;
						SetServerError(Dalledex.Network.ErrorCode.Error_AssetBundle_Load_Failed);
						// No Swap is done here. The state stays at phase 0 under the error dialog
						// and builds a new loader when it runs again.
						State.Push(StateConnectionError);
					}
					break;
				}
			}
			else {
				State.Pull();
			}
			return result;
		}

		//通信部分■■■■■■■■■■■■■■■
		//チュートリアルフラグの更新


		private IEnumerator TutorialFlgCoroutine(Action<Dalledex.Network.ErrorCode> callback,long flgNo)
		{	
			GameHelper.Log("tutorial request start.");
			_tutorialDone = false;
			ClearServerError();
			// flgNo is the tutorial flag number sent to the server; the tutorial passes 1, 8, 9,
			// 10 and 103.
			Dalledex.Network.RequestHelper.tutorial(this,flgNo);
			
			yield return StartCoroutine(CoroutineTimeOut(()=>
				                                             {
				return _tutorialDone == false;
			}));
			callback(_lastServerError);
		}

		//ニックネームを設定
		private IEnumerator TutorialNameCoroutine(Action<Dalledex.Network.ErrorCode> callback)
		{
			_changeNameDone = false;
			ClearServerError();
			// Sends the name typed in the navi dialog's input field.
			Dalledex.Network.RequestHelper.changeName(this,_naviDialog.InputName);

			yield return StartCoroutine(CoroutineTimeOut(()=>
			{	
				return _changeNameDone == false;
			}));
			callback (_lastServerError);
		}

		//招待URLを取得
		private IEnumerator GetInviteUrlCoroutine(Action<Dalledex.Network.ErrorCode> callback)
		{
			GameHelper.Log("tutorial request start.");
			_inviteURLDone = false;
			ClearServerError();
			// Requests the invite URL, which onGetInviteUrl stores in m_inviteURL.
			Dalledex.Network.RequestHelper.getInviteUrl(this);
			
			yield return StartCoroutine(CoroutineTimeOut(()=>
			{
				return _inviteURLDone == false;
			}));
			callback(_lastServerError);
		}

		//中断ミッションの読み込み
		private IEnumerator CoroutineInterruptMissionLoad(Action<Dalledex.Network.ErrorCode> callback)
		{
			ClearServerError();
			_missionInterruptDone = false;
			Dalledex.Network.RequestHelper.loadMissionInterruption(this);

			yield return StartCoroutine(CoroutineTimeOut(()=>
			{
				return _missionInterruptDone == false;
			}));
			callback(_lastServerError);
		}

		private IEnumerator CoroutineFirstCodeAPI(Action<Dalledex.Network.ErrorCode> callback)
		{
			ClearServerError();
			_serialAPIDone = false;
			// Sends the pre-registration code held by the Director.
			Dalledex.Network.RequestHelper.inputCode(this,Director.PreRegistrationCode);
			yield return StartCoroutine(CoroutineTimeOut(()=>
			                                             {
				return _serialAPIDone == false;
			}));
			callback(_lastServerError);
		}

		private IEnumerator CoroutineInvitePresentAPI(Action<Dalledex.Network.ErrorCode> callback)
		{
			ClearServerError();
			_invitePresentDone = false;
			Dalledex.Network.RequestHelper.sendInviteCode(this,Director.InviteCode);
			yield return StartCoroutine(CoroutineTimeOut(()=>
			                                             {
				return _invitePresentDone == false;
			}));
			callback(_lastServerError);
		}

		private IEnumerator CoroutineCampaignCodeAPI(Action<Dalledex.Network.ErrorCode> callback)
		{
			ClearServerError();
			_serialAPIDone = false;
			Dalledex.Network.RequestHelper.inputCampaignCode(this,Director.CampaignCode);
			yield return StartCoroutine(CoroutineTimeOut(()=>
			                                             {
				return _serialAPIDone == false;
			}));
			callback(_lastServerError);
		}

		private IEnumerator CoroutineGetEventInfo(Action<Dalledex.Network.ErrorCode> callback)
		{
			_tutorialDone = false;
			ClearServerError();
			Dalledex.Network.RequestHelper.getEventInfoList(this);
			yield return StartCoroutine(CoroutineTimeOut(()=>
			                                             {
				return _eventDone == false;
			}));
			callback(_lastServerError);
		}

		//中断情報の読み込み
		private IEnumerator CoroutineInterruptTurnLoad(Action<Dalledex.Network.ErrorCode> callback)
		{
			ClearServerError();
			_turnInterruptDone = false;
			Dalledex.Network.RequestHelper.loadTurnInterruption(this);
			
			yield return StartCoroutine(CoroutineTimeOut(()=>
			                                             {
				return _turnInterruptDone == false;
			}));
			callback(_lastServerError);
		}

		//ビンゴ取得(デイリー)
		private IEnumerator CoroutineServerGetBingoDetail_(Action<Dalledex.Network.ErrorCode> callback)
		{
			_isBingoLoad = false;
			GameHelper.Log("<color=yellow>Bingo request...</color>");
			ClearServerError();
			Dalledex.Network.RequestHelper.getCurrentBingo(this,gv.BingoType.Daily,"0",QuestMenu.DifficultType.NONE);
			yield return StartCoroutine(CoroutineTimeOut(()=>
				{
					bool errorResult = true;
					// Stops waiting on a server error too, not only when a bingo arrives.
					return ((_isBingoLoad == false) ||(IsServerError() == errorResult));
				}));
			callback(_lastServerError);
		}

		//メッセージ一覧取得
		private IEnumerator MessageLoadCoroutine(Action<Dalledex.Network.ErrorCode> callback)
		{
			ClearServerError();
			_messageListDone=false;
			Dalledex.Network.RequestHelper.getMessageBoxList(this);	
			yield return StartCoroutine(CoroutineTimeOut(
				()=>	{ 
					return _messageListDone == false;
				})
				);
			callback(_lastServerError);
		}

		//プレゼント一覧取得
		private IEnumerator PresentLoadCoroutine(Action<Dalledex.Network.ErrorCode> callback)
		{
			ClearServerError();
			_presentListDone=false;
			Dalledex.Network.RequestHelper.getGiftList(this);		
			
			yield return StartCoroutine(CoroutineTimeOut(
				()=>	{ 
					return _presentListDone == false;
				})
				);
			callback(_lastServerError);
		}

		//戦闘準備
		private IEnumerator TutorialStartMissionCoroutine(Action<Dalledex.Network.ErrorCode> callback)
		{
			GameHelper.Log("tutorial battle request start.");
			_startMissionDone = false;
			ClearServerError();
			Dalledex.Network.RequestHelper.startMission(this,"0","1",1,0,"0");
			
			yield return StartCoroutine(CoroutineTimeOut(()=>
			                                             {
				return _startMissionDone == false;
			}));
			callback(_lastServerError);
		}

		//通信結果の受け取り■■■■■■■■■■■■■■■


		public void onTutorial(Dalledex.Network.TutorialResponse response)
		{
			GameHelper.Log("tutorial request success.");
			_tutorialDone = true;
		}
		public void onTutorialFailed(int errorCode)
		{
			GameHelper.Error("tutorial request failure.");
			// The int code is cast straight to ErrorCode for SetServerError before the done flag
			// is set.
			SetServerError((Dalledex.Network.ErrorCode)errorCode);
			_tutorialDone = true;
		}

		public void onChangeName(Dalledex.Network.ChangeNameResponse response)
		{
			_changeNameDone = true;
		}
		public void onChangeNameFailed(int errorCode)
		{
			SetServerError((Dalledex.Network.ErrorCode)errorCode);
			_changeNameDone = true;
		}

		public void onGetInviteUrl(Dalledex.Network.GetInviteUrlResponse response)
		{
			_inviteURLDone = true;
			// The invite URL field is filled from the response's inviteCode.
			m_inviteURL = response.inviteCode;
		}
		public void onGetInviteUrlFailed(int errorCode)
		{
			SetServerError((Dalledex.Network.ErrorCode)errorCode);
			_inviteURLDone = true;
		}
		
		public void onLoadMissionInterruption(Dalledex.Network.LoadMissionInterruptionResponse response)
		{
			// A response without mission data leaves MissionData as it was; the done flag is set
			// either way.
			if (response.StartMissionResponse != null) 
			{
				Director.GameData.MissionData = response.StartMissionResponse;
				Director.GameData.DumpMissionData ();
				GameHelper.Log("**** found interrupt mission data ***");
			} 
			else 
			{
				GameHelper.Log("****  not found interrupt mission data ***");
			}
			_missionInterruptDone = true;
		}
		public void onLoadMissionInterruptionFailed(int errorCode)
		{
			_missionInterruptDone = true;
			SetServerError((Dalledex.Network.ErrorCode)errorCode);
			Logger.info("<color=yellow>" + string.Format("onLoadMissionInterruptionFailed:{0}",errorCode) + "</color>");
		}

		public void onGetBingo(Dalledex.Model.Bingo result)
		{
			// Adds the bingo to the raid menu's list, then logs a one-line summary followed by
			// each condition and reward.
			_raidmenuData.BingoDetailList.Add(result);

			//デバッグ用
			string bingolog = string.Format("Id : {0} Type : {1} {2}/9 ",result.Id,result.Type,result.AchievementCount);
			switch ( result.Type )
			{
			case gv.BingoType.Daily : 
				bingolog += string.Format ("AreaId : {0} Difficult : {1} Index : {2}", result.AreaId, result.Difficult, result.Index);
				break;
			case gv.BingoType.Chariot1 :
				bingolog += string.Format ("AreaId : {0} Index : {1}", result.AreaId, result.Index);
				break;			
			case gv.BingoType.Chariot2 :
				bingolog += string.Format ("AreaId : {0} Difficult : {1} Index : {2}", result.AreaId, result.Difficult, result.Index);
				break;
			default :
				bingolog += string.Format ("Index : {0}", result.Index);
				break;
			}
			// The nine condition statuses print as a 3x3 grid in rows 1–3, 4–6 and 7–9. With
			// conditions 1, 5 and 9 complete, the tail reads |o__|_o_|__o|, followed by * when
			// reward 7 is complete.
			bingolog += "|";
			bingolog += (result.ConditionStatus1==gv.BingoStatus.Complete)? "o":"_";
			bingolog += (result.ConditionStatus2==gv.BingoStatus.Complete)? "o":"_";
			bingolog += (result.ConditionStatus3==gv.BingoStatus.Complete)? "o":"_";
			bingolog += "|";
			bingolog += (result.ConditionStatus4==gv.BingoStatus.Complete)? "o":"_";
			bingolog += (result.ConditionStatus5==gv.BingoStatus.Complete)? "o":"_";
			bingolog += (result.ConditionStatus6==gv.BingoStatus.Complete)? "o":"_";
			bingolog += "|";
			bingolog += (result.ConditionStatus7==gv.BingoStatus.Complete)? "o":"_";
			bingolog += (result.ConditionStatus8==gv.BingoStatus.Complete)? "o":"_";
			bingolog += (result.ConditionStatus9==gv.BingoStatus.Complete)? "o":"_";
			bingolog += "|";
			bingolog += (result.RewardStatus7==gv.BingoStatus.Complete)? "*":string.Empty;
			
			Logger.info("<color=yellow>" + bingolog + "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt1 : {0} {1}/{2}",result.ConditionText1,result.ConditionCount1,result.ConditionTarget1)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt2 : {0} {1}/{2}",result.ConditionText2,result.ConditionCount2,result.ConditionTarget2)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt3 : {0} {1}/{2}",result.ConditionText3,result.ConditionCount3,result.ConditionTarget3)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt4 : {0} {1}/{2}",result.ConditionText4,result.ConditionCount4,result.ConditionTarget4)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt5 : {0} {1}/{2}",result.ConditionText5,result.ConditionCount5,result.ConditionTarget5)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt6 : {0} {1}/{2}",result.ConditionText6,result.ConditionCount6,result.ConditionTarget6)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt7 : {0} {1}/{2}",result.ConditionText7,result.ConditionCount7,result.ConditionTarget7)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt8 : {0} {1}/{2}",result.ConditionText8,result.ConditionCount8,result.ConditionTarget8)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("CndTxt9 : {0} {1}/{2}",result.ConditionText9,result.ConditionCount9,result.ConditionTarget9)+ "</color>");
			// Monster rewards log their level; other rewards log their count.
			Logger.info("<color=yellow>" + String.Format("Reward1 : {0} {1}",result.Reward1,(result.RewardKind1 == gv.GiftType.Monster)? result.RewardMonsterLevel1 : result.RewardCount1)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("Reward2 : {0} {1}",result.Reward2,(result.RewardKind2 == gv.GiftType.Monster)? result.RewardMonsterLevel2 : result.RewardCount2)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("Reward3 : {0} {1}",result.Reward3,(result.RewardKind3 == gv.GiftType.Monster)? result.RewardMonsterLevel3 : result.RewardCount3)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("Reward4 : {0} {1}",result.Reward4,(result.RewardKind4 == gv.GiftType.Monster)? result.RewardMonsterLevel4 : result.RewardCount4)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("Reward5 : {0} {1}",result.Reward5,(result.RewardKind5 == gv.GiftType.Monster)? result.RewardMonsterLevel5 : result.RewardCount5)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("Reward6 : {0} {1}",result.Reward6,(result.RewardKind6 == gv.GiftType.Monster)? result.RewardMonsterLevel6 : result.RewardCount6)+ "</color>");
			Logger.info("<color=yellow>" + String.Format("Reward7 : {0} {1}",result.Reward7,(result.RewardKind7 == gv.GiftType.Monster)? result.RewardMonsterLevel7 : result.RewardCount7)+ "</color>");

			// Set for each bingo. onGetBingoList calls this for every entry within one call, so
			// the whole list is added before the waiting coroutine checks again.
			_isBingoLoad = true;
		}
		/// <summary>
		/// Each bingo is appended to BingoDetailList.
		/// </summary>
		public void onGetBingoList(List<Dalledex.Model.Bingo> result)
		{
			foreach ( var bingo in result ) 
			{
				onGetBingo(bingo);
			}
		}
		
		public void onStartMission(Dalledex.Network.StartMissionResponse response)
		{
			GameHelper.Log("tutorial battle request success.");
			// The tutorial mission response becomes the game's mission data before phase 5 loads
			// Battle.
			Director.GameData.MissionData = response;
			Director.GameData.DumpMissionData();
			_startMissionDone = true;
		}
		public void onStartMissionFailed(int errorCode)
		{
			GameHelper.Error("tutorial battle request failure.");
			SetServerError((Dalledex.Network.ErrorCode)errorCode);

			_startMissionDone = true;
			
			Director.GameData.DumpMissionData();
		}

		public void onInputCode(Dalledex.Network.InputCodeResponse response)
		{
			_serialAPIDone = true;
		}
		
		//サーバー通信失敗
		public void onInputCodeFailed(int errorCode)
		{
			SetServerError((Dalledex.Network.ErrorCode)errorCode);

			_serialAPIDone = true;
		}
		
		public void onInputCampaignCode(Dalledex.Network.InputCampaignCodeResponse response)
		{
			_serialAPIDone = true;
		}
		
		//サーバー通信失敗
		public void onInputCampaignCodeFailed(int errorCode)
		{
			SetServerError((Dalledex.Network.ErrorCode)errorCode);
			
			_serialAPIDone = true;
		}

		public void onSendInviteCode(Dalledex.Network.SendInviteCodeResponse response)
		{
			_invitePresentDone = true;
		}
		
		//サーバー通信失敗
		public void onSendInviteCodeFailed(int errorCode)
		{
			GameHelper.Error("tutorial battle request failure.");
			SetServerError((Dalledex.Network.ErrorCode)errorCode);
			
			_invitePresentDone = true;
		}
		
		//中断情報読み込み
		public void onLoadTurnInterruption(Dictionary<string, object> data )
		{
			// Fills the interrupt record that _stateInterruptConfirm later checks through
			// IsInterrupt.
			Director.GameData.InterruptRecord.Deserialize(data);
			_turnInterruptDone = true;
		}
		
		//サーバー通信失敗
		public void onLoadTurnInterruptionFailed(int errorCode)
		{
			_turnInterruptDone = true;
			SetServerError((Dalledex.Network.ErrorCode)errorCode);
			Logger.info("<color=yellow>" + string.Format("onLoadTurnInterruptionFailed:{0}",errorCode) + "</color>");
			// Dropping the record on failure keeps _stateInterruptConfirm from offering to resume
			// a turn that could not load.
			Director.GameData.InterruptRecord.DeleteInterruptData();
		}
		//メッセージ受信
		public void onGetMessageBoxList(List<Dalledex.Model.MessageBox> result)
		{
			_messageListDone = true;
			foreach(var msg in result)
			{
				if(msg.IsOpen==false)
				{
					// Only unopened messages count toward the badge.
					++m_messageCnt;
				}
			}
		}

		public void onGetGiftList(List<Dalledex.Model.Gift> result)
		{
			_presentListDone = true;
			// The present badge shows the total gift count.
			m_presentCnt = result.Count;
		}

		public void onGetEventInfo(Dalledex.Model.EventInfo result)
		{
			_eventDone = true;
		}

		//バナー情報を抽出
		public void onGetEventInfoList(List<Dalledex.Model.EventInfo> result)
		{
			// The flag is set first, but the banner list is built within this same call, before
			// the waiting coroutine can see the flag.
			_eventDone = true;
			List<Dalledex.Model.EventInfo> events = new List<Dalledex.Model.EventInfo>();

			//バナーを持っているイベントのみを抽出
			foreach( Dalledex.Model.EventInfo temp in result )
			{
				// "0" as the asset name marks an event without a banner.
				if( temp.BannerAssetName != "0" )
				{
					events.Add(temp);
				}
			}

			//アセットプライオリティの順番に並び変える
			var sortedEventList = from events2 in events
					  orderby events2.AssetPriority
					  select events2; 

			// orderby puts lower AssetPriority first and keeps equal priorities in the order the
			// server sent them.
			events = sortedEventList.ToList();

			//バナーデータリストに代入
			foreach(Dalledex.Model.EventInfo temp in events)
			{
				HomeBanner.BannerUseData addBannerData = new HomeBanner.BannerUseData();

				addBannerData.assetName = temp.BannerAssetName;
				// The event's DetailURL becomes the banner's moveScene target.
				addBannerData.moveScene = temp.DetailURL;

				//クエスト系の開催イベントはエリアIDが入る場所が違うので個別に取得
				//イベントタイプ分けクエストに何か入ってるときはObject2にAreaIDを、それ以外はObject1に
				if(	temp.Type == gv.EventType.QuestCostStamina ||
					temp.Type == gv.EventType.QuestDrop ||
					temp.Type == gv.EventType.QuestBonusWave ||
					temp.Type == gv.EventType.QuestGetCoin ||
					temp.Type == gv.EventType.QuestGetExp ||
					temp.Type == gv.EventType.QuestGetCertification ||
					temp.Type == gv.EventType.QuestTreasure)
				{
					// int.Parse throws if Object2 is not a plain integer; event types not listed
					// here keep the default areaID.
					addBannerData.areaID = int.Parse(temp.Object2);
				}
				else if(temp.Type == gv.EventType.QuestOpen)
				{
					addBannerData.areaID = int.Parse(temp.Object1);
				}

				// Entries are appended, so BannerData keeps anything it already held before this
				// call.
				m_homeBanner.BannerData.Add(addBannerData);
			}
				
		}

//■ここからUIイベント
		//  クリック時にステートが変化してない場合、抜ける

		//クリック地点の判定
		bool ClickJudg ()
		{
			bool retFlg = false;
				
			// Returns true to block the click. Clicks only count while _stateHomeMain is the top
			// state and in its idle phase 1, so a click during loading, a dialog or a camera move
			// is ignored.
			if ( m_stateHomeMainFlg == false || _stateStack.Phase != 1 )
			{
				retFlg = true;
			}
			return retFlg;
		}

		//プレゼントボタンクリック
		public void OnClickPresent()
		{
			if ( ClickJudg() )
			{
				return;
			}

			// The pushed state covers the home state and sets m_stateHomeMainFlg false, so further
			// clicks are blocked until it pulls.
			_stateStack.Push(_statePresent);
			Director.SoundManager.Play(_seButtonSelect, 1f);

		}

		public void OnClickMonster()
		{
			if ( ClickJudg() )
			{
				return;
			}
			// The camera move and the scene choice start together, so _stateHomeMain sees
			// m_nextScene on its next frame and starts the load while the camera is still moving.
			StartCoroutine(CameraMove(-330, -155));
			m_nextScene = "MonsterBox";
			Director.SoundManager.Play(_seButtonDecide, 1f);

		}
		
		//ガチャクリック
		public void OnClickGacha()
		{
			// During the tutorial gacha step, the home main state is not on top, so the tutorial
			// flag lets this click through where ClickJudg alone would block it.
			if ( m_tutorialGachaBt == false && ClickJudg() ) return;	
			StartCoroutine(CameraMove(330, -155));
			m_nextScene = "Renrarex";
			Director.SoundManager.Play(_seButtonDecide, 1f);
		}

		//マイページクリック
		public void OnClickMyPage()
		{
			if ( ClickJudg() ) 
			{
				return;
			}
			StartCoroutine(CameraMove(330, 100));
			m_nextScene = "MyPage";
			Director.SoundManager.Play(_seButtonDecide, 1f);

		}

		//次のシーンに行くにはステートMainに戻せば始まる
		public void OnClickQuest()
		{
			if ( ClickJudg() ) 
			{
				return;
			}
			StartCoroutine(CameraMove(0, -33));
			m_nextScene = "QuestMenu";
			Director.SoundManager.Play(_seButtonDecide, 1f);
		}

		//メッセージクリック
		public void OnClickMessage()
		{
			if ( ClickJudg() ) 
			{
				return;
			}
			State.Push(_stateMessage);
			Director.SoundManager.Play(_seButtonSelect, 1f);
		}

		//デバッグメニュークリック
		public void OnClickDebugMenu()
		{
			if ( ClickJudg() ) 
			{
				return;
			}
			// There is no camera move here; the load starts as soon as the home state sees the
			// name.
			m_nextScene = "DebugMenu";
			Director.SoundManager.Play(_seButtonDecide, 1f);

		}

		//バナーのクリックイベント
		public void OnClickBannerScene(string nextURL)
		{
			if ( ClickJudg() ) 
			{
				return;
			}
			// The banner's string is used directly as the scene name for _stateHomeMain to load.
			m_nextScene = nextURL;
			Director.SoundManager.Play(_seButtonDecide, 1f);
		}
		
		public void OnClickBannerWebView(string nextURL)
		{
			if ( ClickJudg() ) 
			{
				return;
			}
			// The page is stored before the push so _stateBannerWebView finds it in its first
			// phase.
			m_nextWebView = nextURL;
			State.Push(_stateBannerWebView);
			Director.SoundManager.Play(_seButtonDecide, 1f);
		}
		
		public void OnClickBannerBrowser(string nextURL)
		{
			if ( ClickJudg() ) 
			{
				return;
			}
			// Opens the URL outside the app, and the home state stays in phase 1.
			UnityEngine.Application.OpenURL(nextURL);
			Director.SoundManager.Play(_seButtonDecide, 1f);
		}


//■ここからロジック
		//チュートリアルの判定
		private bool CheckTutorial()
		{
			// Outside the tutorial, only the gear step can start: flag 103 unset and at least one
			// gear give phase 20.
			if ( Director.GameData.IsTutorial == false ) 
			{
				//ギア機能開放チュートリアル(#103)が未了でギアを所持しているか
				if (UniqueComponent.Instance.My.TutorialFlag[103] == false &&
					UniqueComponent.Instance.My.Gear>=1)
				{
					m_tutorialPhase = 20;
					return true;
				}
				return false;
			}
			
			// Progress is used only for the zero test; every later step comes from the GameData
			// flags. For example, a player back from the tutorial battle has IsTutorialBattle set,
			// gets 2, and starts _stateTutorial at phase 3.
			int tutorialPhase = Director.GameData.TutorialProgress;
			GameHelper.Log("/************  TutorialProgress : "+tutorialPhase);
			// Progress 0 means the tutorial has not begun; the remaining checks are tried in
			// order, and the first match sets the phase.
			if ( tutorialPhase == 0 ) 
			{
				m_tutorialPhase = 1;
				return true;
			} else if ( Director.GameData.IsTutorialBattle || Director.GameData.IsTutorialResult ) {
				m_tutorialPhase = 2;
				return true;
			} else if ( Director.GameData.IsTutorialRenrarex ) {
				m_tutorialPhase = 7;
				return true;
			} else if ( Director.GameData.IsTutorialLastInfo ) {
				m_tutorialPhase = 8;
				return true;
			} else if ( Director.GameData.IsTutorialNameEntry ) {
				m_tutorialPhase = 9;
				return true;
			} else if ( Director.GameData.IsTutorialCampaignCode ) {
				m_tutorialPhase = 10;
				return true;
			}
			return false;
		}

		//カメラ移動
		IEnumerator CameraMove ( float x, float y )
		{
			const float MaxTime = 0.5f;
			float cameraTimer = 0.0f;
			// With MaxTime 0.5, at cameraTimer 0.25 the lerp factor is 0.5. For the gacha target
			// (330, -155) that gives size 0.75 and position (165, -77.5). The loop exits before
			// the factor reaches 1, so the last frame stops just short of the target.
			while ( MaxTime > cameraTimer ) 
			{
				float size = Mathf.Lerp(1.0f, 0.5f, cameraTimer/MaxTime ); 
				m_homeCamera.orthographicSize = size;
				float posX = Mathf.Lerp ( 0.0f, x, cameraTimer/MaxTime);
				float posY = Mathf.Lerp ( 0.0f, y, cameraTimer/MaxTime);
				var pos = new Vector3 ( posX, posY, 0.0f) ;
				m_homeCamera.transform.localPosition = pos;
				cameraTimer += Director.DeltaTime;
				yield return null;
			}
		}

		public SceneDalledexBase.ErrorDealings GetMainBaseErrorDealing()
		{
			// Maps the last server error to the base class's dealing. The error phases test for
			// Retry and Warning and treat Reboot and every value above it the same way.
			return GetErrorDealing(_lastServerError);
		}

		public bool GetDialogEnd()
		{
			// With no dialog, this counts as closed, so the error phases do not wait forever.
			if (_dialog == null)
			{
				return true;
			}
			// Any result other than None counts as closed, including No and Cancel.
			if (_dialog.Result != DialogCommon.Results.None)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void SetErrorCode(Dalledex.Network.ErrorCode code)
		{
			// Only stores the code; nothing is shown until SetErrorCodeDialog runs.
			_severErrorCode = code;
		}

		/// <summary>
		/// Public entry that clears the last server error through the base class.
		/// </summary>
		public void SetErrorCodeCrear()
		{
			// エラー設定
			ClearServerError();
		}

		public void SetErrorCodeDialog()
		{
			// Resets the top state to phase 0 before the error dialog, so it reruns from the start
			// after the dialog.
			State.Phase = 0;
			// エラー設定
			SetServerError(_severErrorCode);
			// ダイアログ表示
			State.Push(StateConnectionError);
		}

		/// <summary>
		/// Steps of _stateBingoDataLoad: wait for login and request, wait for the data, then hand
		/// over to the bingo menu.
		/// </summary>
		private enum SCENE_MODE
		{
			FadeIn,
			MainLoop,
			FadeOut
		};

	}
}
