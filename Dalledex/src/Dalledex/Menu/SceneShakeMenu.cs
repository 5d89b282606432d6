/*
 * Drives a Unity scene for a shake-based exchange screen. Work runs as entries on a state stack:
 * loaders for sounds, effects, asset bundles and monster data run first, then a keep-alive check,
 * then the menu state, which polls root_id and hands off to the monster-list or monster-detail
 * states or loads another scene. Bluetooth exchange goes through the BlueToothMessage component: a
 * cached copy of the player's profile is compared with current data so a changed copy is sent only
 * when something differs. Server, keep-alive and Bluetooth errors are turned into an error dialog
 * state that reloads this scene once it is dismissed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalledex.Engine;
using Dalledex.Menu;
using Dalledex.Model;
using Dalledex.Network;

namespace Dalledex.Menu
{
	public class SceneShakeMenu : SceneDalledexBase ,KeepAliveListener.IEventListener
	{
		
		/// <summary>
		/// Used only as sub-steps inside StateShakeDataLoad (FadeIn waits for login, MainLoop hands
		/// off to the menu); FadeOut is never assigned here.
		/// </summary>
		public enum SCENE_MODE : int
		{
			FadeIn,
			MainLoop,
			FadeOut,
		}
		
		/// <summary>
		/// Values are stored as ints in root_id and _shake_bef_root_id. SHAKE_MENU is 0 and NONE is
		/// 4, so NONE rather than zero means no pending navigation.
		/// </summary>
		public enum ShakeMenu_ROOT_ID : int
		{
			SHAKE_MENU,				//シェイクメニューへ飛ぶ
			SHAKE_MYPAGE,			//マイページへ飛ぶ
			SHAKE_HOME,				//ホームメニューへ飛ぶ
			SHAKE_TOP,				//トップページへ飛ぶ
			NONE,					//何も飛ばない状態
			SHAKE_GACHA_GET_MONSTERLIST,//モンスターリストへ飛ぶ
			SHAKE_GACHA_DETAILS,		//詳細へ飛ぶ
		}
		
		//選択ボタン用音声ID
		private string _bgmMenu	= "bgm_mainmenu";
		private string _seButtonCancel 	= "se_button_cancel";
		private string _seButtonDecide 	= "se_button_decide";
		private string _seButtonSelect 	= "se_button_select";
		private string _seCountUp		= "se_countup";
		private string _seGachaStart	= "se_gacha_start";
		private string _seGachaBoxopen	= "se_gacha_boxopen";
		private string _seGachaDrumroll1= "se_gacha_drumroll_1";
		private string _seGachaDrumroll2= "se_gacha_drumroll_2";
		private string _seMonsterget	= "se_monsterget";
		
		//目標シェイク数 
		private float _checkShakeNum = 5.0f;
		/// <summary>
		/// Seconds that searchStopWaiting keeps the loading overlay up and _isSearchStopWaiting
		/// set, during which CheckShake returns false.
		/// </summary>
		private float _searchStopWaitingTime = 5.0f;
		private ResourceCache		_cache = new ResourceCache();
		
        [SerializeField]
        private UIRoot		_uiRoot;
		
		[SerializeField]
		private GameObject btmObj;
		
		[SerializeField]
		private GameObject ShakeTopObj;
		
		[SerializeField]
		private GameObject ShakeGachaObj;
		
		[SerializeField]
		private GameObject ShakeGachaFriendObj;
		
		[SerializeField]
		private GameObject ShakeGachaConnectWindowObj;
		
		[SerializeField]
		private GameObject ShakeTradeRootObj;	
		
		[SerializeField]
		private GameObject ShakeMenuDataObj;
		
		[SerializeField]
		private GameObject DialogBaseObj;
		
		[SerializeField]
		private GameObject shakeDialog;
		
		[SerializeField]
		private GameObject DetailsRoot;
		
		[SerializeField]
		private GameObject GetMonsterListRoot;
		
        [SerializeField]
        private Camera      _camera;
		
		private Dalledex.Engine.AssetsController _assetsController;
		public BlueToothMessage btm{ get { return _btm; }}
		public Dalledex.Engine.AssetsController assetsController{ get { return _assetsController; }}
		public ResourceCache cache{ get { return _cache; }}
		private BlueToothMessage _btm;
		/// <summary>
		/// Last profile copy prepared for Bluetooth; isChangeMyInfo and isChangeTradeInfo compare
		/// against it and rewrite it when any field differs.
		/// </summary>
		private BlueToothMessage.BTMMyInfo _btmInfo = new BlueToothMessage.BTMMyInfo();
		private ShakeMenuData shakeMenuData; 
		private bool _LoadFlg = false;
		private bool isLogin = false;
		/// <summary>
		/// Model ids to load for the detail screen; MonsterObjLoad turns them into unit requests
		/// and StateMonsterLoadServer clears the list once the units are cached.
		/// </summary>
		public List<string> _monsterIdList = new List<string>();
		private bool _LoadMonsterFlg = false;
		private bool _isPartner;
		/// <summary>
		/// Compared with _btm.recvErrorCode in ErrorBluetoothMessageCheck; a match is shown as the
		/// timeout dialog instead of a server-error dialog.
		/// </summary>
		private int _timeoutErrorCode = 100;
		public bool LoadMonsterFlg { get {return _LoadMonsterFlg;} set {_LoadMonsterFlg = value;}}
		public bool isPartner {get {return _isPartner;} set {_isPartner = value;}}
		/// <summary>
		/// Seconds accumulated by checkConnectionTimeout; it only grows when that method is called,
		/// so callers must call it every frame for it to track real time.
		/// </summary>
		private float _connectionTimer;
        public float connectionTimer {get {return _connectionTimer;} set {_connectionTimer = value;}}	
		private bool isKeepAlive = false;
		private string _moveScene;			
		/// <summary>
		/// Running shake score for CheckShake: decays by 1.5 and gains |acceleration.y| on each
		/// call, and fires once it exceeds _checkShakeNum.
		/// </summary>
		public float totalShakeNum = 0.0f;	
		
		private bool _serverErrorCheck = false;
		/// <summary>
		/// Error code shown by SetErrorCodeDialog; filled from the keep-alive callback,
		/// SetErrorCode or a Bluetooth receive code.
		/// </summary>
		private ErrorCode _severErrorCode;
		private bool _serverLoaded = false;
		public bool ServerErrorCheck{ get { return _serverErrorCheck; } set { _serverErrorCheck = value; } }
		public bool ServerLoaded{ get { return _serverLoaded; } set { _serverLoaded = value; } }
		
		//シェイクメニューボタン
		private UnityEngine.GameObject	_shakemenu_root;
		
		//現在の画面
		private int				_shake_next_root_id;
		/// <summary>
		/// Screen to return to or that was just left; StateShakeMenu_ plays its entrance tweens
		/// only when this is not NONE, and StateMonsterDetails_ uses it to choose which state to
		/// swap back to. Starts at 0, which is SHAKE_MENU.
		/// </summary>
		private int				_shake_bef_root_id;
		//現在の画面
		private int				_shake_now_root_id;
		
		private ShakeAnimationController _mainContent;
		private ShakeAnimationController _mainHomeBtn;
		private ShakeAnimationController _mainBackBtn;
		private ShakeAnimationController _mainHeader;
		
		private MonsterBoxMainContent _monsterMainContent;
		private MonsterBoxMainContent _monsterMainHomeBtn;
		private MonsterBoxMainContent _monsterMainBackBtn;
		private MonsterBoxMainContent _monsterMainHeader;
		
		private MonsterBoxMainContent _detailMainBackBtn;		
		private MonsterBoxMainContent _detailMainContent;
		
		//ガシャメニューゲームオブジェクト
		public UnityEngine.GameObject	mainContentObj;	
		public UnityEngine.GameObject	mainHomeBtnObj;
		public UnityEngine.GameObject	mainBackBtnObj;	
		public UnityEngine.GameObject	mainHeaderObj;	
		//アセットロード終了フラグ
		private bool					_assetbundleLoadFlag = false;
		//シーン
		private SCENE_MODE 				_sceneId;	
		//監視
		private bool _isSearchStopWaiting;
		public bool isSearchStopWaiting
		{
			get { return _isSearchStopWaiting; }
			set { _isSearchStopWaiting = value; }
		}

		//モンスター詳細
		private bool _objInCheck;
		private bool _monsterLoadFlag;
		private bool _monsterLoadUpdateFlag;
		
		//トレードの場合の処理
		private bool _isTrade = false;
        public bool isTrade {get {return _isTrade;} set {_isTrade = value;}}
		
		public int timeoutErrorCode{ get { return _timeoutErrorCode; } }
		
		/// <summary>
		/// Caches components and the four shared UI roots by child name; FindChild returns null for
		/// a missing name, so each .gameObject access here throws if the hierarchy changes.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
            if (_uiRoot != null)
            {
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }
			_assetsController = SingletonBase<Dalledex.Engine.AssetsController>.Instance;	
			_btm = btmObj.GetComponent<BlueToothMessage>();
			shakeMenuData = ShakeMenuDataObj.GetComponent<ShakeMenuData>();
			root_id = (int)ShakeMenu_ROOT_ID.NONE;
			_shake_bef_root_id = 0;
			//ガシャメニューゲームオブジェクトの取得.
			mainContentObj = _uiRoot.transform.FindChild("MainContent").gameObject;	
			mainHomeBtnObj = _uiRoot.transform.FindChild("MainHomeBtn").gameObject;
			mainBackBtnObj = _uiRoot.transform.FindChild("MainBackBtn").gameObject;
			mainHeaderObj = _uiRoot.transform.FindChild("MainHeader").gameObject;
			// Orthographic size is half the view height in world units; the 0.01 maps 100 UI
			// pixels to one unit, so a UIHeight of 960 gives 4.8.
			_camera.orthographicSize = Director.UIHeight * 0.5f * .01f;
		}
		
		// Use this for initialization
		protected override void Start ()
		{
			base.Start();
			Application.targetFrameRate = 60;
			Director.TimeScale = 1.0f;
			// Entries are pushed in this order, so StateShakeDataLoad sits at the bottom and
			// StateConnect, pushed last, on top; the menu is only reached after everything above
			// it has been pulled.
			State.Push(StateShakeDataLoad, 0, 0);
			State.Push(StateKeepAlive, 0, 0);
			State.Push(StateBattleSefLoader_, 0, 0);
			State.Push(StateSELoader_, 0, 0);
			State.Push(_StateLoad, 0, 0);
			// Adds StateMonsterDataLoad_ and StateAssetsLoader between _StateLoad and
			// StateConnect.
			monsterListReload();
			State.Push(StateConnect, 0, 0);
			LoadingActivate(0.0f, true);
		}
		
		/// <summary>
		/// Pushes the monster-list fetch and then the asset loader, so on a stack the asset loader
		/// runs before the fetch.
		/// </summary>
		public void monsterListReload()
		{
			State.Push(StateMonsterDataLoad_, 0, 0);
			State.Push(StateAssetsLoader, 0, 0);
		}
		
		/// <summary>
		/// ステートリスト読み込み
		/// </summary>
		private StateStack.Result StateShakeDataLoad()
		{
			var result = StateStack.Result.Yield;
			// Runs as the bottom entry: in FadeIn it waits for login and requests the list from
			// the server; one tick later in MainLoop it starts the menu music and swaps itself for
			// StateShakeMenu_, resetting _sceneId to FadeIn so a later reuse starts over.
			if (_sceneId == SCENE_MODE.FadeIn)
			{
				if(Director.IsLoggedIn)
				{
					// Set at the same moment the request is sent, so the hand-off happens on the
					// next tick and does not wait for the server response.
					_assetbundleLoadFlag = true;
					shakeMenuData.OnServerGetRenrarexList();
					_sceneId = SCENE_MODE.MainLoop;
				}
			}
			else if(_sceneId == SCENE_MODE.MainLoop)
			{
				if(_assetbundleLoadFlag)
				{
					_sceneId = SCENE_MODE.FadeIn;
					Director.MusicManager.Enqueue(_bgmMenu,true); 
					// Swap replaces this entry, so the menu state becomes the bottom of the stack;
					// root_id is cleared so no stale navigation is acted on at once.
					_stateStack.Swap(StateShakeMenu_);
					result = StateStack.Result.Continue;
					root_id = (int)ShakeMenu_ROOT_ID.NONE;
				}
			}
			return result;
		}
		
		private StateStack.Result StateKeepAlive()
		{
			var result = StateStack.Result.Yield;
			
			switch(_stateStack.Phase)
			{
			// Phase 0 starts the keep-alive coroutine and moves to phase 1, which just waits; the
			// callback then sets phase 2 on success or 0 on failure.
			case 0:
				_stateStack.Phase++;
				LoadingActivate(0.0f, true);
				StartCoroutine(CoroutineKeepAlive_(
					r => {
						if(r == ErrorCode.Error_None)
						{
							GameHelper.Log("KeepAlive Success");
							_stateStack.Phase = 2;
						}
						else
						{
							GameHelper.Log("KeepAlive Error");
							SetErrorCode(r);
							SetErrorCodeDialog();
							// On failure the error dialog state is pushed on top; that state swaps
							// in a scene reload, so returning to phase 0 only matters if this
							// entry runs again before the reload.
							_stateStack.Phase = 0;
						}
					}));
				break;
			case 1:
				break;
			case 2:
				LoadingDeactivate();
				_stateStack.Phase++;
				_stateStack.Pull();
				return StateStack.Result.Exit;
			}
			
			return result;	
		}
		
		private StateStack.Result StateBattleSefLoader_()
		{
			var result = StateStack.Result.Yield;
			// Begin is the first run of the entry: queue the effect and push the shared loader.
			// When that loader is pulled this entry runs again, Begin is false, and the loaded
			// effects are registered before this entry is pulled.
			if (State.Begin)
			{		
				AddCommonSSA("sef_drop");
				State.Push(StateCommonSSALoader);
			}
			else
			{
				assetsController.Refresh(Director.EffectResource);	
				State.Pull();
			}
			return result;
		}
		
		private StateStack.Result StateBGMLoader_()
		{
			var result = StateStack.Result.Yield;
			if (State.Begin)
			{
				// Same two-pass pattern as the other loaders: request the music, let
				// StateBGMLoader fetch it, then queue it looping and pull.
				AddRequestBGM(_bgmMenu);
				State.Push(StateBGMLoader);
			}
			else
			{
				Director.MusicManager.Enqueue(_bgmMenu,true); 
				State.Pull();
			}
			return result;
		}
		
		private StateStack.Result StateSELoader_()
		{
			var result = StateStack.Result.Yield;
			// Every sound effect named in the fields above is requested in one batch before the
			// shared SE loader is pushed.
			if (State.Begin)
			{
				AddRequestSE(_seButtonCancel);
				AddRequestSE(_seButtonDecide);
				AddRequestSE(_seButtonSelect);
				AddRequestSE(_seCountUp);
				AddRequestSE(_seGachaStart);
				AddRequestSE(_seGachaBoxopen);
				AddRequestSE(_seGachaDrumroll1);
				AddRequestSE(_seGachaDrumroll2);
				AddRequestSE(_seMonsterget);
				State.Push(StateSELoader);
			}
			else
			{
				State.Pull();
			}
			return result;
		}
		
		// Update is called once per frame
		protected override void Update ()
		{
			// The monster load is pushed here on the frame after MonsterObjLoad sets the flag
			// rather than inside MonsterObjLoad itself.
			if(_monsterLoadUpdateFlag)
			{
				_monsterLoadUpdateFlag = false;
				_stateStack.Push(StateMonsterLoadServer);
			}
				
			// _LoadFlg is raised by _StateLoad phase 3; once the player is also logged in, the top
			// panel is shown, the other shake panels are hidden, and the flag is cleared so this
			// runs once.
			if(_LoadFlg && Director.GameData.IsLoggedIn)
			{
				LoadingDeactivate();
				
				ShakeTopObj.SetActive(true);
				ShakeGachaObj.SetActive(false);
				ShakeGachaFriendObj.SetActive(false);
				ShakeGachaConnectWindowObj.SetActive(false);
				isLogin = true;
				_LoadFlg = false;
			}
			// While LoadMonsterFlg stays true the loading overlay is turned off every frame;
			// StateMonsterLoader_ clears it at the start of each load and raises it at the end.
			if(_LoadMonsterFlg)
			{
				LoadingDeactivate();
			}
			base.Update();
		}
		
		/// <summary>
		/// 画面更新
		/// </summary>
		public int root_id
		{
			get{return _shake_next_root_id;}
			set
			{
				// The requested next screen; the screen states poll it each tick and set it back
				// to NONE once they have acted on it.
				if(_shake_next_root_id != value)
				{
					_shake_next_root_id = value;
				}
			}
			
		}
		
		/// <summary>
		/// シェイクメニュー
		/// </summary>
		private StateStack.Result StateShakeMenu_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			switch(_stateStack.Phase)
			{
			// Phase 0 shows the shared roots and caches their animation controllers; the other
			// states read _mainHomeBtn and _mainHeader, so this state must run before them.
			case 0:
				mainContentObj.SetActive(true);
				mainHomeBtnObj.SetActive(true);
				mainBackBtnObj.SetActive(true);
				mainHeaderObj.SetActive(true);
				_stateStack.Phase = 1;
				_mainContent = _uiRoot.transform.FindChild("MainContent").gameObject.GetComponent<ShakeAnimationController>();
				_mainHomeBtn = _uiRoot.transform.FindChild("MainHomeBtn").gameObject.GetComponent<ShakeAnimationController>();
				_mainBackBtn = _uiRoot.transform.FindChild("MainBackBtn").gameObject.GetComponent<ShakeAnimationController>();
				_mainHeader = _uiRoot.transform.FindChild("MainHeader").gameObject.GetComponent<ShakeAnimationController>();
				// With _shake_bef_root_id starting at 0 (SHAKE_MENU), the entrance tweens also
				// play on first entry; only a value of NONE (4) skips them.
				if(_shake_bef_root_id != (int)ShakeMenu_ROOT_ID.NONE)
				{
					_mainContent.StartMainContent();
					_mainHomeBtn.StartMainContent();
					_mainBackBtn.StartMainContent();
				}
				break;
			case 1:
				// Navigation starts only when no server error is pending, the Bluetooth receive
				// code is clear and a target is set; ErrorCodeCheck runs first, so a pending
				// server error blocks the Bluetooth check for that tick.
				if(ErrorCodeCheck() 
					&& ErrorBluetoothMessageCheck() 
					&& root_id != (int)ShakeMenu_ROOT_ID.NONE)
				{
					_stateStack.Phase = 2;
					_mainContent.EndMainContent();
					_mainHomeBtn.EndMainContent();
					_mainBackBtn.EndMainContent();
				}
				break;
			default:
				bool end = false;
				// For the detail screen only the content tween has to finish, because the home
				// button and header stay on screen.
				if(root_id == (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_DETAILS)
				{
					if(!_mainContent.IteenMoveFlag)
					{
						end = true;
					}
				}
				else
				{
					if(!_mainContent.IteenMoveFlag
						&& !_mainHomeBtn.IteenMoveFlag
						&& !_mainHomeBtn.IteenMoveFlag)
					{
						end = true;
					}
				}
				
				if(end)
				{
					mainContentObj.SetActive(false);
					mainHomeBtnObj.SetActive(false);
					mainBackBtnObj.SetActive(false);
					
					GameHelper.Log(root_id);
					_stateStack.Phase = 0;
					// Scene targets load a level and pull this entry; SHAKE_GACHA_DETAILS stays in
					// this scene, records SHAKE_MENU as the screen to return to and swaps in the
					// detail state.
					switch(root_id)
					{
					case (int)ShakeMenu_ROOT_ID.SHAKE_TOP:
						Director.LoadLevel("ShakeMenu", Director.TransitionModes.Transparent, 0.5f, true);
						_stateStack.Pull();
						break;
					case (int)ShakeMenu_ROOT_ID.SHAKE_MYPAGE:
						GameHelper.Log("Mypage");
						Director.LoadLevel("MyPage", Director.TransitionModes.Transparent, 0.5f, true);
						_stateStack.Pull();
						break;
					case (int)ShakeMenu_ROOT_ID.SHAKE_HOME:
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
						_stateStack.Pull();
						break;
					case (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_DETAILS:
						_shake_bef_root_id = (int)ShakeMenu_ROOT_ID.SHAKE_MENU;
						SetMonsterDetailsOut();
						mainHeaderObj.SetActive(false);
						break;
					}
					result = StateStack.Result.Continue;
					root_id = (int)ShakeMenu_ROOT_ID.NONE;
				}
				else if(root_id == (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_GET_MONSTERLIST)
				{
					GameHelper.Log("GetMonsterList");
					// The monster-list request is handled here rather than in the switch above: it
					// records SHAKE_MENU as the return screen and swaps in the list state.
					_shake_bef_root_id = (int)ShakeMenu_ROOT_ID.SHAKE_MENU;
					_stateStack.Swap(StateGetMonsterList_);
				}
				break;
			}
			
			return result;
		}
		
		private StateStack.Result _StateLoad()
		{
			StateStack.Result result = StateStack.Result.Yield;
			// Phase 0 asks for the three UI bundles; if none are found it logs and stays in phase
			// 0, so the lookup repeats every tick. Phase 1 pumps the cache until its callback
			// moves to phase 2.
			if (_stateStack.Phase == 0)
			{
				string[] bundleList = {
					"ui_gatshainfo_s",
					"ui_gatshainfo_sh",
					"ui_renrarex"
				};
				
				var requests = Director.GameData.CollectAssetInfoWithStrings(bundleList);
				
				if (requests.Count > 0)
				{
					_stateStack.Phase++;
					GameHelper.Log("BundleLoad start");
					_cache.RequestAssetBundle(requests, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, (r) =>
						{
							if (r)
							{
								GameHelper.Log("AssetLoad Success");	
							}
							else
							{
								GameHelper.Log("AssetLoad Failure");
							}
							// The callback moves on for both success and failure, so a failed
							// bundle load still reaches phase 3 with whatever the cache holds.
							_stateStack.Phase = 2;
							result = StateStack.Result.Continue;
						}, false);
				}
				else
				{
					GameHelper.Log("bundleload failure");
				}
			}
			else if (_stateStack.Phase == 1)
			{
				_cache.Update();
			}
			else if (_stateStack.Phase == 2)
			{
				// One extra tick between the cache callback and the refresh below.
				_stateStack.Phase+=1;
			}
			else if (_stateStack.Phase == 3)
			{
				// Registers the cached bundle contents with the shared AssetsController; raising
				// _LoadFlg lets Update show the top panel.
				_assetsController.Refresh(_cache);
				GameHelper.Log("LoadSSAs:" + _assetsController.SSAPrefabs.Count);
				foreach(var obj in _assetsController.SSAPrefabs)
				{
					GameHelper.Log(string.Empty + obj.name);
				}
				_LoadFlg = true;
				_stateStack.Phase+=1;	
			}
			else if (_stateStack.Phase == 4)
			{
				_stateStack.Phase++;
				_stateStack.Pull();
				return StateStack.Result.Exit;
			}
			return result;
		}
		
		/// <summary>
		/// ガシャの情報を取得する
		/// </summary>
		private StateStack.Result StateMonsterDataLoad_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			switch(_stateStack.Phase)
			{
			case 0:
				// Phase 0 starts the fetch once; phase 1 polls ShakeMenuData.ServerLoaded and
				// clears it so the next fetch starts from false.
				shakeMenuData.GetMonsterList_();
				_stateStack.Phase+=1;
				break;
			case 1:
				if(shakeMenuData.ServerLoaded)
				{
					shakeMenuData.ServerLoaded = false;
					_stateStack.Phase+=1;
				}
					
				break;
			case 2:
				_stateStack.Phase++;
				_stateStack.Pull();
				return StateStack.Result.Exit;
			}
			return result;
		}
		
		/// <summary>
		/// アセット読み込み
		/// </summary>
		public void LoadMonster(Monster monster)
		{
			// Stores the monster as partner or own selection based on isPartner, then pushes the
			// loader that builds a unit for that same selection.
			LoadMonsterFlg = false;
			 if(isPartner)
			{
				GameHelper.Log("set PtSelectMonster");
				shakeMenuData.PtSelectMonster = monster;	
			}
			else
			{
				GameHelper.Log("set MySelectMonster");
				shakeMenuData.MySelectMonster = monster;
			}
			State.Push(StateMonsterLoader_);
		}
		
		private StateStack.Result StateMonsterLoader_()
		{
			LoadingActivate(0.0f, true);
			StateStack.Result result = StateStack.Result.Yield;
			// Begin clears any earlier unit requests and the state cache so that only the selected
			// monster is loaded; the shared StateMonsterLoader pushed here fills CachedUnits.
			if (State.Begin)
			{
				/// 選択したパートナーでユニット作成
				_requestUnits.Clear();
				if(isPartner)
				{
					AddRequestUnit(shakeMenuData.PtSelectMonster.MonsterModelId);
				}
				else
				{
					AddRequestUnit(shakeMenuData.MySelectMonster.MonsterModelId);
				}
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return result;
			}
			else if (State.Phase == 0)
			{
				// Appends rather than replaces, so models loaded earlier stay in MonsterPrefabs;
				// StateMonsterLoadServer clears the list first.
				_assetsController.MonsterPrefabs.AddRange(CachedUnits);
				CachedUnits.Clear();
				State.Phase++;
				return result;
			}
			else if (State.Phase == 1)
			{
				State.Phase++;
				State.Pull();
				// Pulled and flagged in the same tick; Update then keeps the overlay that this
				// state raises each tick turned off.
				LoadMonsterFlg = true;
				GameHelper.Log("monsterlaod");
			}
			return result;
		}

		/// <summary>
		/// ガシャモンスター一覧画面
		/// </summary>
		private StateStack.Result StateGetMonsterList_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			switch(_stateStack.Phase)
			{
			case 0:
				// Waits for _serverLoaded, which this class never sets itself and which is reached
				// only through the public ServerLoaded setter.
				if(_serverLoaded)
				{
					_shake_now_root_id = (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_GET_MONSTERLIST;
					GetMonsterListRoot.SetActive(true);
					_monsterMainBackBtn = GetMonsterListRoot.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
					_monsterMainContent = GetMonsterListRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					mainHomeBtnObj.SetActive(true);
					_mainHomeBtn.StartMainContent();
					_monsterMainContent.StartMainContent();
					// The shared back button and header tweens only play when arriving from the
					// detail screen; from the menu they are already on screen.
					switch(_shake_bef_root_id)
					{
						case (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_DETAILS:
						_monsterMainBackBtn.StartMainContent();
						_mainHeader.StartMainContent();
						break;
					}
					
					_objInCheck = true;
					_stateStack.Phase = 1;
				}
				break;
			case 1:
				// A request hides the list content and, depending on the target, the shared
				// controls; until then ObjInCheck waits for the entry tween to hide the mask.
				if(root_id != (int)ShakeMenu_ROOT_ID.NONE)
				{
					_stateStack.Phase = 2;
					_monsterMainContent.EndMainContent();
					switch(root_id)
					{
					case (int)ShakeMenu_ROOT_ID.SHAKE_HOME:
					case (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_DETAILS:
						_mainHomeBtn.EndMainContent();
						_monsterMainBackBtn.EndMainContent();
						_mainHeader.EndMainContent();
						break;
					case (int)ShakeMenu_ROOT_ID.SHAKE_MENU:
						_monsterMainBackBtn.EndMainContent();
						break;
					}
				}
				else
				{
					ObjInCheck();
				}
				break;
			default:
				// Phase 2 waits until the home button, back button and content tweens have all
				// finished before leaving the screen.
				if(!_mainHomeBtn.IteenMoveFlag
					&& !_monsterMainBackBtn.IteenMoveFlag
					&& !_monsterMainContent.IteenMoveFlag)
				{
					// Recorded before the switch so the detail state knows to swap back to this
					// list.
					_shake_bef_root_id = (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_GET_MONSTERLIST;
					GetMonsterListRoot.SetActive(false);
					_stateStack.Phase = 0;
					
					switch(root_id)
					{
						case (int)ShakeMenu_ROOT_ID.SHAKE_MENU:
						_stateStack.Swap(StateShakeMenu_);
						break;
					
						case (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_DETAILS:
						SetMonsterDetailsOut();
						break;
						
					    case (int)ShakeMenu_ROOT_ID.SHAKE_HOME:
						mainHomeBtnObj.SetActive(false);
						_stateStack.Phase = 0;
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
						_stateStack.Pull();
						break;
						
					}
					result = StateStack.Result.Continue;
					root_id = (int)ShakeMenu_ROOT_ID.NONE;
				}
				break;
			}
			
			return result;
		}
		
		/// <summary>
		/// モンスター詳細画面
		/// </summary>
		private StateStack.Result StateMonsterDetails_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin)
			{		
				// With a monster to show, its model id is queued and MonsterObjLoad schedules the
				// load through Update; the state returns here and later ticks poll
				// _monsterLoadFlag. With no monster, the screen opens without loading.
				if(shakeMenuData.DetailsMonster != null)
				{
					LoadingActivate(0.0f, true);
					_monsterIdList.Add(shakeMenuData.DetailsMonster.MonsterModelId);
					MonsterObjLoad();
					return result;
				}else{
					_monsterLoadFlag = true;
				}
			}
			
			switch(_stateStack.Phase)
			{
			case 0:
				if(_monsterLoadFlag)
				{
					LoadingDeactivate();
					_shake_now_root_id = (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_DETAILS;
					DetailsRoot.SetActive(true);
					_detailMainBackBtn = DetailsRoot.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
					_detailMainContent = DetailsRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					
					_detailMainBackBtn.StartMainContent();
					_detailMainContent.StartMainContent();
					
					_stateStack.Phase = 1;
					_objInCheck = true;
				}
				break;
			case 1:
				// Same gate as the menu: server error check, then Bluetooth check, then a pending
				// target.
				if(ErrorCodeCheck() 
					&& ErrorBluetoothMessageCheck() 
					&& root_id != (int)ShakeMenu_ROOT_ID.NONE)
				{
					_stateStack.Phase = 2;						
					_detailMainBackBtn.EndMainContent();
					_detailMainContent.EndMainContent();
					
					// Only SHAKE_HOME also hides the shared home button and header; returning to
					// the list or menu keeps them.
					switch(root_id)
					{
						case (int)ShakeMenu_ROOT_ID.SHAKE_HOME:
						_mainHomeBtn.EndMainContent();
						_mainHeader.EndMainContent();
						break;
					}
				}
				else
				{
					ObjInCheck();
				}
				break;
			default:
				
				if(!_detailMainBackBtn.IteenMoveFlag
					&& !_detailMainContent.IteenMoveFlag)
				{
					_stateStack.Phase = 0;
					DetailsRoot.SetActive(false);
					// Goes back to whichever screen opened the details; any other value of
					// _shake_bef_root_id leaves this entry in place with phase 0, so the detail
					// screen opens again.
					switch(_shake_bef_root_id){
					case (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_GET_MONSTERLIST:
						_stateStack.Swap(StateGetMonsterList_);
						break;
					case (int)ShakeMenu_ROOT_ID.SHAKE_MENU :
						_stateStack.Swap(StateShakeMenu_);
						break;
					}
					
					// Set after the swap so the next screen can tell it was entered from the
					// details.
					_shake_bef_root_id = (int)ShakeMenu_ROOT_ID.SHAKE_GACHA_DETAILS;
					result = StateStack.Result.Continue;
					root_id = (int)ShakeMenu_ROOT_ID.NONE;
				}
				
				break;
			}
			
			return result;
		}	
		
		private void ObjInCheck()
		{
			// Runs once per screen entry: the mask is hidden when _mainContent's tween stops, and
			// the check is dropped if the menu never cached _mainContent.
			if(_objInCheck)
			{
				if(_mainContent != null
					&& !_mainContent.IteenMoveFlag)
				{
					shakeMenuData.SetMaskDisp(false);
					_objInCheck = false;
				}
				else if(_mainContent == null)
				{
					_objInCheck = false;
				}
			}
		}
		
		/// <summary>
		/// アセット読み込み
		/// </summary>
		protected StateStack.Result StateMonsterLoadServer()
		{
			StateStack.Result result = StateStack.Result.Yield;
			// Two-pass load: Begin pushes the shared unit loader for the requests made in
			// MonsterObjLoad; the second pass replaces MonsterPrefabs with the result and raises
			// _monsterLoadFlag for StateMonsterDetails_.
			if (State.Begin)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return result;
			}
			
			assetsController.MonsterPrefabs.Clear();
			assetsController.MonsterPrefabs.AddRange(CachedUnits);
			CachedUnits.Clear();
			_monsterLoadFlag = true;
			
			_monsterIdList.Clear();
			State.Pull();
			
			return result;
		}
		
		//モンスター詳細を出す為の処理
		private void SetMonsterDetailsIn()
		{
			// Starts the entrance tweens of the shared home button and header.
			_mainHomeBtn.StartMainContent();
			_mainHeader.StartMainContent();
		}
		
		//モンスター詳細を隠す為の処理
		private void SetMonsterDetailsOut()
		{
			// The icon's tap handler is reset and the reference dropped before the detail state is
			// swapped in, so a stale icon is not reused on the next visit.
			if(shakeMenuData.DetaileMonsterIconObj != null)
			{
				var tapCompont = shakeMenuData.DetaileMonsterIconObj.GetComponent<TapReaction>();
				tapCompont.ReleaseFinishedInit();
				shakeMenuData.DetaileMonsterIconObj = null;
			}
			_stateStack.Swap(StateMonsterDetails_);
		}
		
		public void MonsterObjLoad()
		{
			// Clears _monsterLoadFlag so the detail state waits, turns every queued id into a unit
			// request, and leaves the actual push to the next Update.
			_monsterLoadFlag = false;
			_requestUnits.Clear();
			foreach(string monsterId in _monsterIdList)
			{
				AddRequestUnit(monsterId);
			}
			_monsterLoadUpdateFlag = true;
		}
		
		/// <summary>
		/// シェイクを送る時モンスター情報が変わっている時のみ送る
		/// </summary>
		private bool isChangeMyInfo()
		{
			// All fields are compared as strings. Because loginTime is checked against the current
			// second, this returns false only when called within the same second as the last
			// SetMyInfo with an unchanged profile.
			if(!_btmInfo.userid.Equals(""+UniqueComponent<gv>.Instance.My.UserId) ||
				!_btmInfo.leader_model_id.Equals(""+UniqueComponent<gv>.Instance.My.LeaderMonsterModelId) ||
				!_btmInfo.leader_level.Equals(""+UniqueComponent<gv>.Instance.My.LeaderMonsterLevel) ||
				!_btmInfo.name.Equals(""+UniqueComponent<gv>.Instance.My.Name) ||
				!_btmInfo.level.Equals(""+UniqueComponent<gv>.Instance.My.Level) ||
				!_btmInfo.message.Equals(""+UniqueComponent<gv>.Instance.My.Message) ||
				!_btmInfo.partyRank.Equals(""+UniqueComponent<gv>.Instance.My.PartyRank)||
				!_btmInfo.loginTime.Equals(""+getNowToString()))
			{
				GameHelper.Log("ChangeMyInfo");
				SetMyInfo();
				return true;
			}
			GameHelper.Log("NotChangeMyInfo");
			return false;
		}
		
		private void SetMyInfo()
		{
			_btmInfo.userid = ""+UniqueComponent<gv>.Instance.My.UserId;
			_btmInfo.leader_model_id = ""+UniqueComponent<gv>.Instance.My.LeaderMonsterModelId;
			_btmInfo.leader_level = ""+UniqueComponent<gv>.Instance.My.LeaderMonsterLevel;
			_btmInfo.name = ""+UniqueComponent<gv>.Instance.My.Name;
			_btmInfo.level = ""+UniqueComponent<gv>.Instance.My.Level;
			_btmInfo.message = ""+UniqueComponent<gv>.Instance.My.Message;
			_btmInfo.partyRank = ""+UniqueComponent<gv>.Instance.My.PartyRank;
			// Timestamp in the yyyy-MM-dd HH:mm:ss form from getNowToString, the same form
			// setCharData parses on the receiving side.
			_btmInfo.loginTime = ""+getNowToString();
		}
		
		private bool isChangeTradeInfo()
		{
			// Same as isChangeMyInfo, except the leader fields come from the monster chosen for
			// trade; MySelectMonster must be set first, or the property access throws.
			if(!_btmInfo.userid.Equals(""+UniqueComponent<gv>.Instance.My.UserId) ||
				!_btmInfo.leader_model_id.Equals(""+shakeMenuData.MySelectMonster.MonsterModelId) ||
				!_btmInfo.leader_level.Equals(""+shakeMenuData.MySelectMonster.Level) ||
				!_btmInfo.name.Equals(""+UniqueComponent<gv>.Instance.My.Name) ||
				!_btmInfo.level.Equals(""+UniqueComponent<gv>.Instance.My.Level) ||
				!_btmInfo.message.Equals(""+UniqueComponent<gv>.Instance.My.Message) ||
				!_btmInfo.partyRank.Equals(""+UniqueComponent<gv>.Instance.My.PartyRank)||
				!_btmInfo.loginTime.Equals(""+getNowToString()))
			{
				GameHelper.Log("ChangeMyInfo");
				SetTradeInfo();
				return true;
			}
			return false;
		}
		
		private void SetTradeInfo()
		{
			_btmInfo.userid = ""+UniqueComponent<gv>.Instance.My.UserId;
			_btmInfo.leader_model_id = ""+shakeMenuData.MySelectMonster.MonsterModelId;
			_btmInfo.leader_level = ""+shakeMenuData.MySelectMonster.Level;
			_btmInfo.name = ""+UniqueComponent<gv>.Instance.My.Name;
			_btmInfo.level = ""+UniqueComponent<gv>.Instance.My.Level;
			_btmInfo.message = ""+UniqueComponent<gv>.Instance.My.Message;
			_btmInfo.partyRank = ""+UniqueComponent<gv>.Instance.My.PartyRank;
			_btmInfo.loginTime = ""+getNowToString();
		}
		
		/// <summary>
		/// 通信スタート
		/// </summary>
		public void ShakeStartBluetooth(BlueToothMessage.BTM_KIND kind)
		{
			GameHelper.Log("ShakeStartBluetooth");
			// Trade start sends the selected trade monster; every other kind sends the player's
			// leader monster.
			if(kind == BlueToothMessage.BTM_KIND.TRADE_START)
			{
				if(isChangeTradeInfo())
				{
					_btm.StartBlueTooth(kind, _btmInfo);
				}
				else
				{
					// When nothing changed, null is passed instead of the cached info.
					_btm.StartBlueTooth(kind, null);
				}
			}
			else
			{
				if(isChangeMyInfo())
				{
					_btm.StartBlueTooth(kind, _btmInfo);
				}
				else
				{
					_btm.StartBlueTooth(kind, null);
				}
			}
		}
		
		public void WarningDisp(string dialogId, string moveScene = null)
		{
			WarningDisp(dialogId, this.gameObject, moveScene);
		}
		public void WarningDisp(string dialogId, GameObject signalObject, string moveScene = null)
		{
			// The scene name is kept for OnYesClick, which the dialog is expected to trigger on
			// the signal object.
			_moveScene = moveScene;
			if(shakeDialog != null)
			{
				DialogCommon dialog = shakeDialog.gameObject.GetComponent<DialogCommon>();
				dialog.Id = dialogId;
				dialog.SignalObject = signalObject;
				dialog.DialogUpdate();
				dialog.Open();
			}
			// The dialog object is activated even if it was not configured above; a null
			// shakeDialog throws here.
			shakeDialog.SetActive(true);
		}
		
		public void OnYesClick()
		{
			// ShakeMenu reloads this scene without a transition; MyPage goes through root_id so
			// the current screen plays its exit tweens first. Other names do nothing.
			if(_moveScene != null)
			{
				switch(_moveScene)
				{
					case "ShakeMenu":
					Director.LoadLevel("ShakeMenu", Director.TransitionModes.None, 0.5f, true);
					break;
					case "MyPage":
					root_id = (int)ShakeMenu_ROOT_ID.SHAKE_MYPAGE;
					break;
				}
			}
		}
		
		public void resetConnectionTimer()
		{
			_connectionTimer = 0.0f;
		}
		
		public IEnumerator searchStopWaiting()
		{		
			// The overlay is up and CheckShake is blocked for _searchStopWaitingTime seconds, then
			// both are released.
			_isSearchStopWaiting = true;
			LoadingActivate(0.0f, true);
			yield return new WaitForSeconds(_searchStopWaitingTime);
			LoadingDeactivate();
			yield return _isSearchStopWaiting = false;
		}
		
		/// <summary>
		/// Fills one friend-list cell from a received string array: text labels, elapsed time since
		/// last login, monster icon, rank icon and friend level.
		/// </summary>
		public void setCharData(GameObject charObj, string[] data)
		{
			GameHelper.Log("setCharData");
			// Layout of data: [2] monster model id for the icon, [3] friend level, [4] name, [5]
			// level, [6] message, [7] rank code, [8] last login time. [7] must parse as an int, or
			// int.Parse throws.
			UILabel nameLabel = charObj.transform.Find("FriendListCellNemeFont").GetComponent<UILabel>();
			nameLabel.text = data[4];
			UILabel commentLabel = charObj.transform.Find("FriendListCellMessageFont").GetComponent<UILabel>();
			commentLabel.text = data[6];
			UILabel LvLabel = charObj.transform.Find("FriendListCellLevelFont").GetComponent<UILabel>();
			LvLabel.text = data[5];
			UILabel lastLoginTimeLabel = charObj.transform.Find("FriendListCellLastLoginFont").GetComponent<UILabel>();
			String date1 = getNowToString();
			DateTime dt1 = DateTime.Parse(date1);
			// Both times go through DateTime.Parse, so data[8] must be in a parseable form such as
			// the yyyy-MM-dd HH:mm:ss that getNowToString produces.
			DateTime dt2 = DateTime.Parse(data[8]);
			TimeSpan sa = dt1 - dt2;
			UILabel lastLoginTimeLabelJp = charObj.transform.Find("FriendListCellLastLoginDayFont").GetComponent<UILabel>();
			// Shows only the largest non-zero unit. For 1 day 3 hours it shows 1 with FR_40; for 0
			// days 0 hours 12 minutes, 12 with FR_42; under a minute it falls through to seconds.
			if(0 < sa.Days){
				lastLoginTimeLabel.text = sa.Days.ToString();
				lastLoginTimeLabelJp.text = GameData.GetLocalizedText("FR_40", string.Empty);
			}else if(0 < sa.Hours){
				lastLoginTimeLabel.text = sa.Hours.ToString();
				lastLoginTimeLabelJp.text = GameData.GetLocalizedText("FR_41", string.Empty);
			}else if(0 < sa.Minutes){
				lastLoginTimeLabel.text = sa.Minutes.ToString();
				lastLoginTimeLabelJp.text = GameData.GetLocalizedText("FR_42", string.Empty);
			}else{
				lastLoginTimeLabel.text = sa.Seconds.ToString();
				lastLoginTimeLabelJp.text = GameData.GetLocalizedText("FR_43", string.Empty);
			}
			
			GameObject iconObj = charObj.transform.Find("FriendListCellICN").gameObject;
			UISprite icon = iconObj.GetComponent<UISprite>();
			GameObject iconAtlas =  GameHelper.GetMonsetrIconAtlas(data[2]);
		    // The atlas is replaced only when one is found for the model id; the sprite name is
		    // set only if the sprite already has an atlas.
		    if(iconAtlas != null){
		        icon.atlas = iconAtlas.GetComponent<UIAtlas>();
		    }
		    if(icon.atlas != null){
				icon.spriteName = GameHelper.GenerateMonsterIconName(data[2], true );
		    }
			
			GameObject rankIconObj = charObj.transform.Find("FriendListCellRank").gameObject;
			UISprite rankIcon = rankIconObj.GetComponent<UISprite>();
			int rankCode = int.Parse(data[7]);
			rankIcon.spriteName = GameHelper.GetRankIconName(rankCode);
			UISpriteData sprite = rankIcon.GetAtlasSprite();
			UIRect rankIconRect = rankIcon.GetComponent<UIRect>();
        	// SetRect at origin 0,0 would also move the icon, so the local position is saved and
        	// restored to keep only the size change to the sprite's native width and height.
        	Vector3 preSetPoint = rankIconRect.transform.localPosition;
       		rankIconRect.SetRect(0f, 0f, sprite.width, sprite.height);
        	rankIconRect.transform.localPosition = preSetPoint;
			
			NumberOfSprites lvNum = charObj.transform.FindChild("FriendListCellFriendLevel").GetComponent<NumberOfSprites>();
			// All three colour flags are cleared so the level digits use the default colour.
			lvNum.text = "L"+data[3].ToString();
			lvNum.Yellow = false;
			lvNum.Red = false;
			lvNum.Green = false;
		}
		
		/// <summary>
		/// キープアライブ
		/// </summary>
		public IEnumerator CoroutineKeepAlive_(Action<ErrorCode> callback)
		{
			GameHelper.Log("KeepAlive Start");
	        isKeepAlive = false;
			
			// The previous server error is cleared first so that the value passed to the callback
			// reflects only this request.
			SetErrorCodeCrear();
			
	        RequestHelper.keepAlive(this);
			// Waits while neither onKeepAlive nor onKeepAliveFailed has reported; CoroutineTimeOut
			// decides how long that may last.
			yield return StartCoroutine(CoroutineTimeOut(() => {
	            return ( ! isKeepAlive && ! IsServerError());
	        }));
			
			GameHelper.Log("EndCoroutine");
			// The callback receives _lastServerError, which StateKeepAlive treats as success when
			// it is Error_None.
			callback(_lastServerError);
		}
	
	    /// <summary>
	    /// キープアライブ成功時処理
	    /// </summary>
		public void onKeepAlive()
		{
			GameHelper.Log("[SceneShakeMenu] Success KeepAlive");
	        // Ends the wait in CoroutineKeepAlive_.
	        isKeepAlive = true;	
		}
	    /// <summary>
	    /// キープアライブ失敗時処理
	    /// </summary>
        public void onKeepAliveFailed(int errorCode)
		{
			// Records the error so IsServerError ends the wait and the callback sees this code.
			SetServerError((ErrorCode)errorCode);
			GameHelper.Log("[SceneShakeMenu] Failed KeepAlive : "+errorCode);
		}
		
//		--------------------------
//		Errorcode
//		--------------------------
		public void checkConnectionTimeout(Action callback, float timeOut = 30.0f, string _moveScene = null)
		{
			// The timer is paused while the shake dialog is open with no answer yet.
			if(!GetShakeDialogEnd())
			{
				return;
			}
			// With the default 30 seconds and 60 frames per second, about 1800 calls pass before
			// the warning; the timer is reset before the warning opens.
			connectionTimer = connectionTimer + Time.deltaTime;
			if(connectionTimer > timeOut)
			{
				resetConnectionTimer();
				WarningDisp("ConnectionTimeout", _moveScene);
				callback();
			}
		}
		
	    /// <summary>
	    /// シェイクチェック
	    /// </summary>
		public bool CheckShake(Action _checkComplete){
			// No shake is counted while searchStopWaiting runs or while the shake cool-down still
			// has time left.
			if(isSearchStopWaiting)
			{
				return false;
			}
			if(Director.GameData.ShakeData.GetShakeStopRemainTime() > 0){
				return false;
			}
			
			// Decay comes first, so a score in (0, 1.5) can dip below zero before the acceleration
			// is added.
			if(totalShakeNum > 0){
				totalShakeNum-=1.5f;
			}
			
			if(totalShakeNum < _checkShakeNum){
				// Only the y axis counts. From 4.0 with acceleration.y of -2.8: 4.0 - 1.5 = 2.5,
				// then 2.5 + 2.8 = 5.3.
				totalShakeNum += Math.Abs (Input.acceleration.y);
			}
						
			// 5.3 exceeds 5.0, so the score resets, the shake time is stored for the cool-down and
			// the callback runs.
			if(totalShakeNum > _checkShakeNum){
				totalShakeNum = 0;
				
				Director.GameData.ShakeData.SetLastShakeTime();
				//メソッドに来たらシェイクさせないようにしてます.
				_checkComplete();
				return true;
			}
			return false;
		}
		
	    /// <summary>
	    /// ブルートゥースのエラーチェック
	    /// </summary>
		private bool ErrorBluetoothMessageCheck()
		{
			// Zero means nothing was received in error; the menu and detail states may then act on
			// root_id.
			if(this._btm.recvErrorCode == 0)
			{
				return true;
			}
			else if(this._btm.recvErrorCode == _timeoutErrorCode)
			{
				//シェイク停止
				btm.SendStopSearch();
				//シェイク再開できる時間を更新
				Director.GameData.ShakeData.SetLastShakeTime();
					
				// Phase is reset on the current entry before the timeout dialog is pushed over it.
				State.Phase = 0;
				State.Push(StateRecvTimeoutDialog_);
				return false;
			}
			
			// Any other receive code is read as a server ErrorCode.
			_severErrorCode = (ErrorCode)this._btm.recvErrorCode;
			if(_severErrorCode == ErrorCode.Error_None)
			{
				return true;
			}
			
			//メニューに戻る
			root_id = (int)ShakeMenu_ROOT_ID.NONE;
			//シェイク停止
			btm.SendStopSearch();
			//シェイク再開できる時間を更新
			Director.GameData.ShakeData.SetLastShakeTime();

			
			SetErrorCodeDialog();
			return false;
		}
		
	    /// <summary>
	    /// サーバーエラーチェック
	    /// </summary>
		private bool ErrorCodeCheck()
		{
			// While a server error check is pending, navigation is held back until the server
			// reply arrives; _serverLoaded is not cleared here.
			if(ServerErrorCheck)
			{
				if(_serverLoaded)
				{
					LoadingDeactivate();
					ServerErrorCheck = false;
					if(_severErrorCode == ErrorCode.Error_None)
					{
						return true;
					}
					//メニューに戻る
					root_id = (int)ShakeMenu_ROOT_ID.NONE;
					SetErrorCodeDialog();
					return false;
				}
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// エラーコードダイアログ出力
		/// </summary>
		public void SetErrorCodeDialog()
		{
			// Resets the current entry's phase, records _severErrorCode as the server error that
			// StateErrorDialog_ reads, and pushes that state.
			State.Phase = 0;
			SetServerError(_severErrorCode);
			State.Push(StateErrorDialog_);
		}
		
		public void SetErrorCode(ErrorCode code)
		{
			_severErrorCode = code;
		}
		
		public void SetErrorCodeCrear()
		{
			ClearServerError(true);
		}
		
	    /// <summary>
	    /// エラーダイアログ作成ステート
	    /// </summary>
		private StateStack.Result StateErrorDialog_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin)
			{
	            // Without a dialog component the state logs and removes itself, so no reload
	            // follows.
	            if (_dialog == null)
	            {
					Director.TransitionBase.WakeUpFlag = true;
	                GameHelper.Error("Missing dialog in StateConnectionError.");
	                State.Pull();
	                return StateStack.Result.Continue;
	            }
				
				// Errors handled as Retry or worse show the generic connection dialog without a
				// code. Only milder errors get a specific message.
				if((int)GetErrorDealing(_lastServerError) >= (int)ErrorDealings.Retry )
				{
		            _dialog.Id = "ConnectionError";
				}
				else
				{
					// Known friend and shake limit errors get their own dialog ids; for example
					// Error_Trade_Same_User shows ShakeTradeTwiceSameUser.
					switch(_lastServerError)
					{
						case ErrorCode.Error_It_Is_Already_Friends:
						_dialog.Id = "ShakeFriendAlready";
						break;
						case ErrorCode.Error_Friends_Of_The_Opponent_Is_Full:
						_dialog.Id = "ShakeFriendPartnerMax";
						break;
						case ErrorCode.Error_Friend_Of_His_Is_Full:
						_dialog.Id = "ShakeFriendMyMax";
						break;
						case ErrorCode.Error_Shake_With_This_User_Is_Up_To_1_Times_Per_Day:
						_dialog.Id = "ShakeUserLimited";
						break;
						case ErrorCode.Error_Shake_Is_Up_To_5_Times_A_Day:
						_dialog.Id = "ShakeTodayLimited";
						break;
						case ErrorCode.Error_Trade_Same_Date_Time:
						_dialog.Id = "ShakeTradeLimited";
						break;
						case ErrorCode.Error_Trade_Same_User:
						_dialog.Id = "ShakeTradeTwiceSameUser";
						break;
						default:
						// Any other code is shown as eight zero-padded digits, so a code of 1234
						// appears as 00001234.
						_dialog.SetMessageArgs(new[] {string.Format("{0:D8}", (int)_lastServerError)});
						_dialog.Id = "ConnectionError";
						break;
					}
				}
				
		        // This entry is replaced by one that reloads the scene, and the dialog is pushed
		        // above it; when the dialog is pulled, the reload runs.
		        State.Swap(() => { 
					Director.LoadLevel("ShakeMenu", Director.TransitionModes.None, 0.5f, true);
					return result;} );
	
				GameHelper.Log(_dialog.Id);
		        _dialog.NoBtnDisp = false;
		        _dialog.YesBtnLabel = "UI_OK";
		        State.Push(StateDialog);
	
		        // On the first error, a half-second real-time wait is pushed above the dialog, so
		        // it runs before the dialog appears.
		        if (!Director.TransitionBase.WakeUpFlag)
		        {
		            Director.TransitionBase.WakeUpFlag = true;
		            PushStateWaitForRealSeconds(0.5f);
		        }
			}
			return result;
		}
		
	    /// <summary>
	    /// エラーダイアログ作成ステート
	    /// </summary>
		private StateStack.Result StateRecvTimeoutDialog_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin)
			{
	            if (_dialog == null)
	            {
					Director.TransitionBase.WakeUpFlag = true;
	                GameHelper.Error("Missing dialog in StateConnectionError.");
	                State.Pull();
	                return StateStack.Result.Continue;
	            }
				
	            // Same flow as StateErrorDialog_, but with a fixed timeout message and no
	            // error-code lookup.
	            _dialog.Id = "ConnectionTimeout";
		        State.Swap(() => { 
					Director.LoadLevel("ShakeMenu", Director.TransitionModes.None, 0.5f, true);
					return result;} );
	
				GameHelper.Log(_dialog.Id);
		        _dialog.NoBtnDisp = false;
		        _dialog.YesBtnLabel = "UI_OK";
		        State.Push(StateDialog);
	
		        if (!Director.TransitionBase.WakeUpFlag)
		        {
		            Director.TransitionBase.WakeUpFlag = true;
		            PushStateWaitForRealSeconds(0.5f);
		        }
			}
			return result;
		}
		
		public void SetLoadActive()
		{
			LoadingActivate(0.0f, true);
		}
		
		public void SetLoadDeactivate()
		{
			LoadingDeactivate();
		}
		
		/// <summary>
		/// True when there is no dialog or the player has picked a result.
		/// </summary>
		public bool GetDialogEnd()
		{
			if(_dialog == null)
			{
				return true;
			}
			
			if(_dialog.Result != DialogCommon.Results.None)
			{
				return true;	
			}
			return false;
		}
		
		/// <summary>
		/// The reverse test: true when there is no dialog or no result has been picked yet, meaning
		/// the dialog is still waiting.
		/// </summary>
		public bool GetDialogOpenEnd()
		{
			if(_dialog == null)
			{
				return true;
			}
			
			if(_dialog.Result == DialogCommon.Results.None)
			{
				return true;	
			}
			return false;
		}
		
		/// <summary>
		/// True when the shake dialog is hidden or answered; checkConnectionTimeout uses it to
		/// pause its timer.
		/// </summary>
		public bool GetShakeDialogEnd()
		{
			if(!shakeDialog.activeSelf || shakeDialog == null)
			{
				return true;
			}
			
			DialogCommon dialog = shakeDialog.GetComponent<DialogCommon>();
			if(dialog.Result != DialogCommon.Results.None)
			{
				return true;	
			}
			return false;
		}
		
		/// <summary>
		/// The format is fixed and not culture-dependent, so values compared in isChangeMyInfo and
		/// parsed in setCharData share one layout.
		/// </summary>
		public string getNowToString()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		}
		
		/// <summary>
		/// Exposes how the base class classifies the last server error.
		/// </summary>
		public ErrorDealings GetMainBaseErrorDealing()
		{
			return GetErrorDealing(_lastServerError);
		}
		
	    /// <summary>
	    /// アプリ終了時処理
	    /// </summary>
		public void OnApplicationQuit()
		{
			//アプリケーション終了時にシェイク中断を送信する
			_btm.SendStopSearch();
			//Bluetooth接続を切与する.
			_btm.SendErrorMessage(5);
		}
		
		public void setGemShopBtnEnabled(bool enabled )
		{
			// Looks up the gem button by path under the header; a changed hierarchy makes
			// FindChild return null and this line throw.
			mainHeaderObj.transform.FindChild("HeaderArea/GemBtn").GetComponent<GemShopBtnClick>().Enabled = enabled;
		}
	}
}
