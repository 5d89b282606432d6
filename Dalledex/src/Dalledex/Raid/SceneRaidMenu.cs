/*
 * Runs the raid menu scene as a stack of per-frame state functions. Start queues data, tutorial,
 * sound and asset loading, and StateRaidDataLoad waits for the server data and the raid bundles
 * before swapping in StateRaidMenu_. StateRaidMenu_ plays the menu's open animations and reacts to
 * the last raid's end status; once root_id names a destination, it plays the close animations and
 * loads that scene. Monster models load through pairs of methods: an OnServer...Connector_ method
 * queues model ids and pushes a state that runs StateMonsterLoader, replaces the shared
 * MonsterPrefabs pool with the loaded units and opens a named warning window. Tutorials 131 to 133
 * are guarded by flags on RaidMenuData, each set before its tutorial state is pushed.
 */
namespace Dalledex.Raid 
{
	using System.Collections.Generic;
	using UnityEngine;
	using MiniJSON;
	using Dalledex.Network;

	public class SceneRaidMenu : SceneDalledexBase 
	{
		/// <summary>
		/// Destinations the menu can leave to; NONE means no destination is pending, and
		/// StateRaidMenu_ waits in its input phase while root_id holds it.
		/// </summary>
		public enum RaidMenu_ROOT_ID
		{
			RAID_MENU,
			
			FOREIGN,
			HOME,
			QUEST,
			RANKING,
			BINGO,
			RENRAREX,
			MONSTERBOX,
			NONE,
		}
		
		/// <summary>
		/// Raid end codes compared with the server's EndStatus in StateRaidMenu_, so these numbers
		/// must match what the server sends.
		/// </summary>
		private enum RAID_RESULT
		{
			WIN = 1,
			AWAKE_WIN = 2,
			LOSE = 3,
		}
		
		GameObject _raidmenu_root;
		int _raidmenu_next_root_id;
		/// <summary>
		/// Set to RAID_MENU in Awake; while it is not NONE, StateRaidMenu_ starts the open
		/// animations of the menu parts.
		/// </summary>
		int _raidmenu_bef_root_id;
		
		/// <summary>
		/// Model ids waiting to be requested; the Connector_ methods add to it and the load states
		/// clear it, so ids left from an unfinished load would be requested again.
		/// </summary>
		public List<string> _monsterIdList = new List<string>();
		
		RaidMenuData _raidmenuData;
		/// <summary>
		/// Latches once all three server data flags have been seen true, so later frames only wait
		/// for the bundle load.
		/// </summary>
		bool _assetbundleLoadFlag = false;
		
		string _bgmMenu = "bgm_mainmenu";
		string _seButtonCancel = "se_button_cancel";
		string _seButtonDecide = "se_button_decide";
		string _seButtonSelect = "se_button_select";
		string _seCountUp = "se_countup";
		
		string _changeSceneName;
		public string ChangeSceneName 
		{
			set{_changeSceneName = value;} 
			get{return _changeSceneName;}
		}
		
		/// <summary>
		/// Asset cache used only by StateNaviLoader_ to fetch the decision UI bundle.
		/// </summary>
		ResourceCache _cache = new ResourceCache();
		
		public UIRoot _uiRoot;
		
		public enum SCENE_MODE
		{
			FadeIn,
			MainLoop,
			FadeOut,
		}
		/// <summary>
		/// Reused as the sub-phase of StateRaidDataLoad: FadeIn starts the requests and MainLoop
		/// polls for their results.
		/// </summary>
		SCENE_MODE _sceneId = SCENE_MODE.FadeIn;
		
		/// <summary>
		/// Both box counts are copied from player data when the scene finishes loading and are
		/// compared in ResultWinCheck.
		/// </summary>
		int nowMonsterBoxCount = 0;	//現在のボックスMaxのカウント
		int maxMonsterBoxCount = 0;	//ボックスMaxのカウント
		
		/// <summary>
		/// Error code stored by SetErrorCode and read by ErrorCodeCheck and SetErrorCodeDialog.
		/// </summary>
		private Dalledex.Network.ErrorCode _severErrorCode;
		
		
		private GameObject _skipCover;
		
		//==========================================
		// Error
		private bool _serverErrorCheck = false;
		public bool ServerErrorCheck
		{
			set{_serverErrorCheck = value;} 
			get{return _serverErrorCheck;}
		}
		
		// List
		private Engine.AssetsController _assetsPool;
		
		private RaidAnimationController _mainContent;
		
		private RaidAnimationController _mainHomeBtn;
		private RaidAnimationController _mainBackBtn;
		
		//MainHearderscript
		private GameObject _Header;
		private RaidAnimationController _mainHeader;				
		
		private RaidAnimationController _bravocontent;				
		private RaidAnimationController _infocontent;
		
		private RaidAnimationController _postercontent;
		
		//==========================================
		
		protected override void Awake() 
		{
			// The UI root is optional; without it the screen height fit is left as it is.
			if(_uiRoot != null)
			{
				_uiRoot.fitHeight = true;
				_uiRoot.manualHeight = Director.UIHeight;
			}
			//初期化
			_raidmenu_root = GameObject.Find("RaidMenuRoot");
			// The scene must contain RaidMenuRoot, MainHeader, SkipCover, RaidMenuData and
			// BundleData, because each Find result is used without a null check and a missing
			// object throws here.
			_Header = GameObject.Find("MainHeader").gameObject;
	
			// The menu root stays hidden until StateRaidMenu_ activates it after all data is
			// loaded.
			_raidmenu_root.SetActive(false);
			
			_skipCover = GameObject.Find("SkipCover");
			_skipCover.SetActive(false);
			
			// Starting from NONE keeps StateRaidMenu_ in its input phase until a button picks a
			// destination.
			root_id = (int)RaidMenu_ROOT_ID.NONE;
			_raidmenu_bef_root_id = (int)RaidMenu_ROOT_ID.RAID_MENU;
			
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
			
			_assetsPool = Dalledex.Engine.AssetsController.Instance;
			
			_monsterIdList.Clear();
			// Links the bundle loader to the data object so StateRaidDataLoad can start and poll
			// the bundle load through RaidMenuData.
			_raidmenuData.RaidBundle = GameObject.Find("BundleData").GetComponent<RaidMenuBundleLoad>();
		}
		
		/// <summary>
		/// The states are pushed in this order, so StateRaidDataLoad lies beneath the loaders and
		/// connect state pushed after it, and the loading screen shown here is hidden by
		/// StateRaidDataLoad when everything has arrived.
		/// </summary>
		protected override void Start()
		{	
			// データ取得
			State.Push(StateRaidDataLoad);
			
			// The tutorial bundle, whose navigator pictures the raid's tutorial pages show
			State.Push(StateTutorialLoader);
			
			//SEのロード
			State.Push(StateSELoader_);
			
			//BGMのロード
			State.Push(StateBGMLoader_);
			
			//アセットロード
			State.Push ( StateAssetsLoader );
			
			//通信
			State.Push(StateConnect);
			
			//ローディング
			LoadingActivate();
		}
		
		protected override void Update() {
			base.Update();
		}
		
		
		public void SetErrorCode(Dalledex.Network.ErrorCode code)
		{
			_severErrorCode = code;
		}
		
		public void SetErrorCodeCrear()
		{
			ClearServerError();
		}
		
		public void SetErrorCodeDialog()
		{
			// Resets the current state's phase before the error state is pushed, so that state
			// starts again from its first phase when the error state is pulled.
			State.Phase = 0;
			SetServerError(_severErrorCode);
			State.Push(StateConnectionError);
		}
		
		
		
		/// <summary>
		/// Maps the last server error set on the base class to the way it should be handled.
		/// </summary>
		public ErrorDealings GetMainBaseErrorDealing()
		{
			return GetErrorDealing(_lastServerError);
		}
		
		
		/// <summary>
		/// Returns true when no server check is pending or the finished request reported
		/// Error_None. Returns false while the request is still loading, and also after it failed,
		/// in which case the destination is cleared and the error dialog is started.
		/// </summary>
		private bool ErrorCodeCheck()
		{
			if (ServerErrorCheck)
			{
				if (_raidmenuData.ServerLoaded)
				{
					SetLoadDeactivate();
					ServerErrorCheck = false;
					if (_severErrorCode == Dalledex.Network.ErrorCode.Error_None)
					{
						return true;
					}
					//サーバーエラー発生
					root_id = (int)RaidMenu_ROOT_ID.NONE;
					SetErrorCodeDialog(); 
					return false;
				}
			}
			else{
				return true;
			}
			return false;
		}
		

		public void SetLoadActive()
		{
			LoadingActivate(0.0f ,true);
		}
		
		public void SetLoadDeactivate()
		{
			LoadingDeactivate();
		}
		
		/// <summary>
		/// True once there is no dialog or the open dialog has a result, so callers can poll it to
		/// wait for the user's answer.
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
		/// The reverse test: true while the dialog has no result yet, or when there is no dialog at
		/// all.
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
		
		
		// ロード遷移
		protected StateStack.Result StateNaviLoader_() 
		{
			StateStack.Result ret = StateStack.Result.Yield;
			var cache = _cache;
			
			if (State.Phase == 0) 
			{
				var loadlist = new string[]{"ui_decision"};
				var assetInfos = Director.GameData.CollectAssetInfoWithStrings(loadlist);
				// When no asset info matches the name there is nothing to download, so the state
				// skips straight to handing the cache over.
				if( assetInfos.Count > 0 )
				{
					State.Phase = 1;
					cache.RequestAssetBundle( assetInfos, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, (result) => { 
						if (result) 
						{
							State.Phase = 2;
							GameHelper.Log("*** debug *** Curtain load success.");
						}
						else 
						{
							State.Phase = 9;
							GameHelper.Log("*** debug *** Curtain load failure.");	
						}
					});
				}
				else
				{
					State.Phase = 2;
				}
			} 
			else if (State.Phase == 1) 
			{
				// The request callback only runs while the cache is updated, so this call is what
				// eventually moves the state to phase 2 or 9.
				cache.Update();
			} 
			else if (State.Phase == 2)
			{
				SingletonBase<Dalledex.Engine.AssetsController>.Instance.Refresh(cache);
				State.Phase++;
			}
			else if (State.Phase == 3) 
			{
				State.Pull();
			} 
			else if (State.Phase == 9)
			{
				State.Phase = 0;
				SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
				State.Push(StateConnectionError);
			}
			
			return ret;
		}
		
		/// <summary> 次に呼び出すサブウィンドウ </summary>
		public int root_id
		{
			get{return _raidmenu_next_root_id;}
			
			set
			{
				if(_raidmenu_next_root_id != value)
					_raidmenu_next_root_id = value;
			}
		}
		
		/// <summary>Warning画面表示表示セット</summary>
		public void WarningDisp(bool disp, string obj_name, string name = "")
		{
			// obj_name must name a child of this scene object; the Dialog child is optional, and
			// when it exists its message gets the single argument name before the window is shown.
			GameObject obj =  transform.FindChild(obj_name).gameObject;
			Transform dialog = obj.transform.FindChild("Dialog");
			if (dialog != null) {
				var dialogComp = dialog.gameObject.GetComponent<DialogCommon>();
				dialogComp.SetMessageArgs( new string[] { name });
				dialogComp.DialogUpdate();
				dialogComp.Open();
			}
			obj.SetActive(disp);
		}
		
//以下更新処理↓  	以下でサーバーからのデータの取得、モンスターの取得、変更処理を加えてます

		/// <summary>
		/// レイドバトルデータをサーバーから取得・キャッシュを削除する
		/// </summary>
		public void OnServerBossSummonsConnector_()
		{
			// SelectRaidMonster must be a valid index into RaidInfo, because it is used without a
			// range check.
			int i = _raidmenuData.SelectRaidMonster;
			_monsterIdList.Add(_raidmenuData.RaidInfo[i].MonsterModelId);
			
			_requestUnits.Clear();
			foreach (var unit in _monsterIdList)
			{
				AddRequestUnit(unit);
			}
			// Each load path follows the same pattern: requests are rebuilt from _monsterIdList,
			// then the paired state does the loading.
			_stateStack.Push(StateBossSummonsLoadServer);
		}
		
		/// <summary>
		/// レイドバトルモンスターロード
		/// </summary>
		protected StateStack.Result StateBossSummonsLoadServer()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			// On the first run the previous resources are released and the monster loader is
			// pushed; the rest of this method runs when that loader pulls itself and this state
			// resumes.
			if (State.Begin)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return ret;
			}
			
			//個別でリリース
			_assetsPool.MonsterPrefabs.Clear();
			_assetsPool.MonsterPrefabs.AddRange(CachedUnits);
			CachedUnits.Clear();
			_monsterIdList.Clear();
			
			WarningDisp(true , "WarningRaidMenuSummons", string.Empty);
			
			// Hides the mask while the warning window stays open for the player.
			_raidmenuData.SetMaskDisp(false);
			State.Pull();
			return ret;
		}
	
	

// First challeng

		/// <summary>
		/// レイドバトルデータをサーバーから取得・キャッシュを削除する
		/// </summary>
		public void OnServerFirstBossSummonsConnector_()
		{
			// The mask is turned on here and turned off in StateFirstBossLoadServer, like the
			// other load paths.
			_raidmenuData.SetMaskDisp(true);
			_requestUnits.Clear();
			
			int i = _raidmenuData.SelectRaidMonster;
			// Logs the selected index and model id in yellow for debugging.
			GameHelper.Log("<color=yellow>n:" + i + "</color>");
			_monsterIdList.Add(_raidmenuData.RaidInfo[i].MonsterModelId);
			GameHelper.Log("<color=yellow>MonsterModelId:" + _raidmenuData.RaidInfo[i].MonsterModelId + "</color>");

			foreach (var unit in _monsterIdList)
			{
				AddRequestUnit(unit);
			}
			
			State.Push(StateFirstBossLoadServer);
		}
		
		/// <summary>
		/// レイドバトルモンスターロード
		/// </summary>
		protected StateStack.Result StateFirstBossLoadServer()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			if (State.Begin)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return ret;
			}
			
			//個別でリリース
			_assetsPool.MonsterPrefabs.Clear();
			_assetsPool.MonsterPrefabs.AddRange(CachedUnits);
			CachedUnits.Clear();
			
			_monsterIdList.Clear();
			
			WarningDisp(true , "WarningRaidMenuFirstChallenge", string.Empty);
			
			_raidmenuData.SetMaskDisp(false);
			State.Pull();
			return ret;
		}
		
		
		
// challeng
		/// <summary>
		/// レイドバトルデータをサーバーから取得・キャッシュを削除する
		/// </summary>
		public void OnServerBossConnector_()
		{
			int i = _raidmenuData.SelectRaidMonster;
			_monsterIdList.Add(_raidmenuData.RaidInfo[i].MonsterModelId);
			_requestUnits.Clear();
			foreach (var unit in _monsterIdList)
			{
				AddRequestUnit(unit);
			}
			State.Push(StateBossLoadServer);
		}
		
		/// <summary>
		/// レイドバトルモンスターロード
		/// </summary>
		protected StateStack.Result StateBossLoadServer()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			if (State.Begin)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return ret;
			}
			
			//個別でリリース
			_assetsPool.MonsterPrefabs.Clear();
			_assetsPool.MonsterPrefabs.AddRange(CachedUnits);
			CachedUnits.Clear();
			_monsterIdList.Clear();
			
			WarningDisp(true , "WarningRaidMenuChallenge", string.Empty);
			
			_raidmenuData.SetMaskDisp(false);
			State.Pull();
			return ret;
		}
		
		
		

// After challeng
		/// <summary>
		/// レイドバトルデータをサーバーから取得・キャッシュを削除する
		/// </summary>
		public void OnServerAfterBossConnector_()
		{
			// Takes the model id from the last raid check result instead of the selected raid, so
			// CheckInfoRaidResponse and its Result must not be null here.
			_monsterIdList.Add(_raidmenuData.CheckInfoRaidResponse.Result.MonsterModelId);
			_requestUnits.Clear();
			foreach (var unit in _monsterIdList)
			{
				AddRequestUnit(unit);
			}
			State.Push(StateAfterBossLoadServer);
		}
		
		/// <summary>
		/// レイドバトルモンスターロード
		/// </summary>
		protected StateStack.Result StateAfterBossLoadServer()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			if (State.Begin)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return ret;
			}
			
			//個別でリリース
			_assetsPool.MonsterPrefabs.Clear();
			_assetsPool.MonsterPrefabs.AddRange(CachedUnits);
			CachedUnits.Clear();
			_monsterIdList.Clear();
			
			WarningDisp(true , "WarningRaidMenuAfterChallenge", string.Empty);
			
			_raidmenuData.SetMaskDisp(false);
			State.Pull();
			return ret;
		}
		//==================

		//== 勝利演出画面でスキップカバーする処理を追加
		public void ShowSkipCover()
		{
			// Covers the screen during the victory presentation, and HideSkipCover must be called
			// to uncover it.
			_skipCover.SetActive( true );
		}

		public void HideSkipCover()
		{
			_skipCover.SetActive( false );
		}
			
//==========
		/// <summary>
		/// レイドバトルデータをサーバーから取得・キャッシュを削除する
		/// </summary>
		public void OnServerResultConnector_()
		{
			int i = _raidmenuData.SelectRaidMonster;
			_monsterIdList.Add(_raidmenuData.RaidInfo[i].MonsterModelId);
			_requestUnits.Clear();
			foreach (var unit in _monsterIdList)
			{
				AddRequestUnit(unit);
			}
			_stateStack.Push(StateResultLoadServer);
		}
		
		/// <summary>
		/// レイドバトルモンスターロード
		/// </summary>
		protected StateStack.Result StateResultLoadServer()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			if (State.Begin)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return ret;
			}
			
			//個別でリリース
			_assetsPool.MonsterPrefabs.Clear();
			_assetsPool.MonsterPrefabs.AddRange(CachedUnits);
			CachedUnits.Clear();
			_monsterIdList.Clear();
			
			WarningDisp(true , "WarningRaidMenuResult", string.Empty);
			
			_raidmenuData.SetMaskDisp(false);
			State.Pull();
			return ret;
		}
		
		
		/// <summary>
		/// レイドバトルデータをサーバーから取得・キャッシュを削除する
		/// </summary>
		public void OnServerAfterResultConnector_()
		{
			// This reads MonsterModelId from the same result that OnServerAfterBossConnector_
			// reads it from.
			_monsterIdList.Add(_raidmenuData.CheckInfoRaidResponse.Result.MonsterModelId);
			_requestUnits.Clear();
			foreach (var unit in _monsterIdList)
			{
				AddRequestUnit(unit);
			}
			_stateStack.Push(StateAfterResultLoadServer);
		}
		
		/// <summary>
		/// レイドバトルモンスターロード
		/// </summary>
		protected StateStack.Result StateAfterResultLoadServer()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			if (State.Begin)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return ret;
			}
			
			//個別でリリース
			_assetsPool.MonsterPrefabs.Clear();
			_assetsPool.MonsterPrefabs.AddRange(CachedUnits);
			CachedUnits.Clear();
			_monsterIdList.Clear();
			
			WarningDisp(true , "WarningRaidMenuAfterResult", string.Empty);
			
			_raidmenuData.SetMaskDisp(false);
			State.Pull();
			return ret;
		}
		
		
		/// <summary>
		/// レイドリトライ
		/// </summary>
		public void onServerResultDlogCheck()
		{
			int cnt = 0;
			if(_raidmenuData.CheckInfoRaidResponse != null && 0 < _raidmenuData.CheckInfoRaidResponse.RetryBossId.Length)
			{
				// int.Parse throws on text that is not a whole number, so the server must send
				// digits whenever the field is not empty.
				cnt += int.Parse(_raidmenuData.CheckInfoRaidResponse.RetryBossId);
			}
			
			if(_raidmenuData.CheckInfoRaidResponse == null)
			{
				GameHelper.Log("<color=red>Error:CheckInfoRaidResponseがNULL</color>");
			}
			else if(_raidmenuData.CheckInfoRaidResponse.IsRequestRescue)
			{	//救出対象があるかどうか判定
				_raidmenuData.Check_ListPosition();
				_raidmenuData.OnServerRescueListConnector_();
				
				if(!_raidmenuData.Tutorial132Flag)
				{
					_raidmenuData.Tutorial132Flag = true;
					_stateStack.Push(_StateRaidTutorial132);
				}
			}
			else if(0 < cnt)
			{
				_raidmenuData.Check_ListPosition();
				OnServerAfterBossConnector_();
			}
				
		}
		
		/// <summary>
		/// Handles a normal win. With a full box (for example 100 of 100, since max &lt;= now) it
		/// shows the box-full dialog instead of loading the reward monster; with 99 of 100 it loads
		/// the result monster.
		/// </summary>
		public void ResultWinCheck()
		{
			
			if(this.maxMonsterBoxCount <= this.nowMonsterBoxCount)
			{
				_raidmenuData.ShowMonsterMaxDlog_();
			}
			else
			{
				_raidmenuData.Check_ListPosition();
				OnServerAfterResultConnector_();
			}
		}

		/// <summary>
		/// Loads every id already in _monsterIdList without adding one, and opens no warning window
		/// when the load is done.
		/// </summary>
		public void MonsterObjLoad()
		{
			//読み込みが必要なモンスターを、全てリクエストにかける
			_requestUnits.Clear();
			foreach(var iter in _monsterIdList)
			{
				AddRequestUnit(iter);
			}
			_stateStack.Push(StateMonsterLoadServer);
		}
		
		/// <summary>
		/// レイドバトルモンスターロード
		/// </summary>
		protected StateStack.Result StateMonsterLoadServer()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			if (State.Begin)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return ret;
			}
			
			//個別でリリース
			// 確保
			_assetsPool.MonsterPrefabs.Clear();
			_assetsPool.MonsterPrefabs.AddRange(CachedUnits);
			CachedUnits.Clear();
			_monsterIdList.Clear();
			State.Pull();
			return ret;
		}

		
		//==========
		//データ取得
		private StateStack.Result StateRaidDataLoad()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			// FadeIn here means the requests have not been started yet; nothing is requested until
			// the player is logged in.
			if (_sceneId == SCENE_MODE.FadeIn)
			{
				if (!Director.IsLoggedIn) 
				{
					return ret;
				}
				
				//==========
				// チュートリアルフラグ
				if (!CheckRaidTutorial131())
				{
					_raidmenuData.Tutorial131Flag = false;
				}
				else
				{
					_raidmenuData.Tutorial131Flag = true;
					// Called only when tutorial 131 is already marked on the player.
					_raidmenuData.OnServerTutorialReset_();
				}
				if (!CheckRaidTutorial132())
				{
					_raidmenuData.Tutorial132Flag = false;
				}
				else
				{
					_raidmenuData.Tutorial132Flag = true;
				}
				if (!CheckRaidTutorial133())
				{
					_raidmenuData.Tutorial133Flag = false;
				}
				else
				{
					_raidmenuData.Tutorial133Flag = true;
				}

				//===========
				// アセットバンドル読み込み
				_raidmenuData.RaidBundle.SetData();
				
				_raidmenuData.GetBingoDetailListConnector_();
				
				// The server and bingo requests run asynchronously; the MainLoop branch polls the
				// loaded flags that they set.
				_raidmenuData.OnServerRaidDataConnector_();
				//ここからフェードインを開始する
				_sceneId = SCENE_MODE.MainLoop;
			}
			else if (_sceneId == SCENE_MODE.MainLoop)
			{
				//非同期データ取得考慮
				//全てのデータがサーバから取れているかどうか
				if(_raidmenuData.RaidInfoLoaded && _raidmenuData.AttackerInfoLoaded && _raidmenuData.IsBingoLoad)
				{
					_assetbundleLoadFlag = true;
				}
				
				//すべてのアセットバンドルの読み込みが完了しているかどうか
				if(_assetbundleLoadFlag && _raidmenuData.RaidBundle.GetLoadFlg())
				{
					LoadingDeactivate();
					
					// Puts the sub-phase back to FadeIn, so if this state runs again it fetches
					// the data anew.
					_sceneId = SCENE_MODE.FadeIn;
					
    				Director.MusicManager.Enqueue(_bgmMenu, true);////BGMを鳴らす。
					
					// Takes a snapshot of the box counts at load time, which ResultWinCheck later
					// compares.
					nowMonsterBoxCount = (int)UniqueComponent<gv>.Instance.My.MonsterBoxCount;
					maxMonsterBoxCount = (int)UniqueComponent<gv>.Instance.My.MaxMonsterBoxCount;
					
					GameHelper.Log("NowMonsterBoxCount:" + UniqueComponent<gv>.Instance.My.MonsterBoxCount);
					GameHelper.Log("MaxMonsterBoxCount:" + UniqueComponent<gv>.Instance.My.MaxMonsterBoxCount);
					
					// Swapping replaces this state with the menu state, and Continue lets the
					// stack run the new state without waiting for the next frame.
					_stateStack.Swap(StateRaidMenu_);	//状態を切り替える
					
					ret = StateStack.Result.Continue;
					
					root_id = (int)RaidMenu_ROOT_ID.NONE;
				}
			}
			
			return ret;
		}
		
		//=========================
		// SE BGMロード
		private StateStack.Result StateBGMLoader_() 
		{
			StateStack.Result ret = StateStack.Result.Yield;
			if (State.Begin)
			{
				AddRequestBGM(_bgmMenu);
				State.Push(StateBGMLoader);
			}
			else 
			{
				Director.MusicManager.Enqueue(_bgmMenu, true);
				State.Pull();
			}
			
			return ret;
		}
		
		private StateStack.Result StateSELoader_() 
		{
			StateStack.Result ret = StateStack.Result.Yield;
			if (State.Begin) 
			{
				AddRequestSE(_seButtonCancel);
				AddRequestSE(_seButtonDecide);
				AddRequestSE(_seButtonSelect);
				AddRequestSE(_seCountUp);
				State.Push(StateSELoader);
			} else {
				State.Pull();
			}
			
			return ret;
		}
		
		//--------------------------------------
		//メインフェーズ
		/// <summary>
		/// レイドメインメニュー
		/// </summary>
		private StateStack.Result StateRaidMenu_()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			
			// 初期化
			if (_stateStack.Phase == 0)
			{
				_raidmenu_root.SetActive(true);
				_mainHomeBtn = _raidmenu_root.transform.FindChild("MainHomeBtn").gameObject.GetComponent<RaidAnimationController>();
				_mainBackBtn = _raidmenu_root.transform.FindChild ("MainBackBtn").gameObject.GetComponent<RaidAnimationController>();
				_mainHeader = _raidmenu_root.transform.FindChild ("MainHeader").gameObject.GetComponent<RaidAnimationController>();
				_mainContent = _raidmenu_root.transform.FindChild("MainContent").gameObject.GetComponent<RaidAnimationController>();
				_bravocontent = _raidmenu_root.transform.FindChild ("BravoContent").gameObject.GetComponent<RaidAnimationController>();
				_infocontent = _raidmenu_root.transform.FindChild ("InfoContent").gameObject.GetComponent<RaidAnimationController>();
				_postercontent = _raidmenu_root.transform.FindChild ("PosterContent").gameObject.GetComponent<RaidAnimationController>();
				
				if( _raidmenu_bef_root_id != (int)RaidMenu_ROOT_ID.NONE)
				{
					_mainContent.StartMainContent();
					_mainHomeBtn.StartMainContent();
					_mainBackBtn.StartMainContent();
					_bravocontent.StartMainContent();
					_infocontent.StartMainContent();
					_postercontent.StartMainContent();
				}
				//結果のチェック
				if(_mainContent.IteenMoveFlag)
				{
					_stateStack.Phase = 1;
					if(_raidmenuData.CheckInfoRaidResponse == null)
					{
						GameHelper.Log("<color=red>Error:CheckInfoRaidResponseがNULL</color>");
					}
					else if((int)(long)_raidmenuData.CheckInfoRaidResponse.EndStatus == (int)RAID_RESULT.AWAKE_WIN)
					{
						GameHelper.Log("覚醒勝利:" + _raidmenuData.CheckInfoRaidResponse.EndStatus);
						_raidmenuData.ShowRaidAwakeAnimation_();
					}
					else if((int)(long)_raidmenuData.CheckInfoRaidResponse.EndStatus == (int)RAID_RESULT.WIN)
					{
						GameHelper.Log("通常勝利:" + _raidmenuData.CheckInfoRaidResponse.EndStatus);
						ResultWinCheck();
					}
					else if((int)(long)_raidmenuData.CheckInfoRaidResponse.EndStatus == (int)RAID_RESULT.LOSE)
					{
						GameHelper.Log("敗北:" + _raidmenuData.CheckInfoRaidResponse.EndStatus);
						onServerResultDlogCheck();
					}
					else
					{
						// Any other status, including 0 or a code with no result case, is only
						// logged.
						GameHelper.Log("対戦結果:" + _raidmenuData.CheckInfoRaidResponse.Result);
					}
				}
			}
			else if (_stateStack.Phase == 1)
			{
				// Each tutorial flag is set before its state is pushed, so the tutorial is not
				// pushed again on later frames.
				if(!_raidmenuData.Tutorial131Flag)
				{
					_raidmenuData.Tutorial131Flag = true;
					_stateStack.Push(_StateRaidTutorial131);
				}
				if(!_raidmenuData.Tutorial133Flag)
				{
					_raidmenuData.Tutorial133Flag = true;
					_stateStack.Push(_StateRaidTutorial133);
				}

				// A button sets root_id; phase 2 then plays the close animations of all six parts.
				if(root_id != (int)RaidMenu_ROOT_ID.NONE)
				{
					_stateStack.Phase = 2;
					_mainContent.EndMainContent();
					_mainHomeBtn.EndMainContent();
					_mainBackBtn.EndMainContent();
					_bravocontent.EndMainContent();
					_infocontent.EndMainContent();
					_postercontent.EndMainContent();
				}
			}
			//アニメーション終了待ち
			else if(!_mainContent.IteenMoveFlag && !_mainHomeBtn.IteenMoveFlag)
			{
				_raidmenu_root.SetActive(false);
				
				switch(root_id)
				{
				// FOREIGN leaves to whatever scene ChangeSceneName holds, so it must be set before
				// root_id is set to FOREIGN.
				case(int)RaidMenu_ROOT_ID.FOREIGN:
					_stateStack.Swap(StateChangeScene_);	//状態を切り替える
					break;
				case(int)RaidMenu_ROOT_ID.QUEST:
					Director.TransitionBase.LoadLevel("QuestMenu", 0.5f, 1.0f);
					_stateStack.Pull();
					break;
				case(int)RaidMenu_ROOT_ID.RANKING:
					Director.TransitionBase.LoadLevel("RaidRanking", 0.5f, 1.0f);
					_stateStack.Pull();
					break;
				case(int)RaidMenu_ROOT_ID.BINGO:
					Director.TransitionBase.LoadLevel("BingoMenu", 0.5f, 1.0f);
					_stateStack.Pull();
					break;
				case(int)RaidMenu_ROOT_ID.HOME:
					Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f);
					_stateStack.Pull();
					break;
				case(int)RaidMenu_ROOT_ID.RENRAREX:
					Director.TransitionBase.LoadLevel("Renrarex", 0.5f, 1.0f);
					_stateStack.Pull();
					break;
				case(int)RaidMenu_ROOT_ID.MONSTERBOX:
					Director.TransitionBase.LoadLevel("MonsterBox", 0.5f, 1.0f);
					_stateStack.Pull();
					break;
				}
				
				ret = StateStack.Result.Continue;
				// Clearing the destination keeps the transition from being started twice.
				root_id = (int)RaidMenu_ROOT_ID.NONE;
			}
			
			return ret;
		}
		
		
		/// <summary>
		/// レイドチュートリアル131確認
		/// </summary>
		private bool CheckRaidTutorial131()
		{
			var my = UniqueComponent<gv>.Instance.My;
			
			bool isFlag = false;
			// True when the player's tutorial flag 131 is set, which StateRaidDataLoad takes to
			// mean the tutorial has already been seen.
			if(my.TutorialFlag[131])
			{
				isFlag = true;
			}
			return isFlag;
		}
		
		/// <summary>
		/// Shows a one-page navigator message and tells the server that tutorial 131 is done. The
		/// phase is advanced before the message state is pushed, so this state resumes in phase 1
		/// and waits for IsTutorialFlag before it pulls itself.
		/// </summary>
		public StateStack.Result _StateRaidTutorial131()
		{	
			StateStack.Result ret = StateStack.Result.Yield;
		
			if (State.Phase == 0)
			{
				_naviDialog.transform.localScale = Vector3.one;
				
				List<NaviMessageBox.Page> lists = new List<NaviMessageBox.Page>();
				lists.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialRaid01", "UI_OK", "UI_CANCEL"));
				_raidmenuData.OnServerTutorial131_();
				State.Phase++;
				PushStateNaviMessage(lists);
			}
			else if(State.Phase == 1)
			{
				if(_raidmenuData.IsTutorialFlag)
				{
					State.Phase++;
				}
			}
			else if(State.Phase == 2)
			{
				GameHelper.Log("<color=yellow>Tutorial131終了</color>");
				State.Pull();
			}
			
			return ret;
		}
		
		
		/// <summary>
		/// レイドチュートリアル132確認
		/// </summary>
		private bool CheckRaidTutorial132()
		{
			var my = UniqueComponent<gv>.Instance.My;
			
			bool isFlag = false;
			if(my.TutorialFlag[132])
			{
				isFlag = true;
			}
			return isFlag;
		}
		
		/// <summary>
		/// Same flow as tutorial 131, with its own message page and server call; it is pushed from
		/// onServerResultDlogCheck when a rescue is requested.
		/// </summary>
		public StateStack.Result _StateRaidTutorial132()
		{	
			StateStack.Result ret = StateStack.Result.Yield;
		
			if (State.Phase == 0)
			{
				_naviDialog.transform.localScale = Vector3.one;
				
				List<NaviMessageBox.Page> lists = new List<NaviMessageBox.Page>();
				lists.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialRaid02", "UI_OK", "UI_CANCEL"));
				_raidmenuData.OnServerTutorial132_();
				State.Phase++;
				PushStateNaviMessage(lists);
			}
			else if(State.Phase == 1)
			{
				if(_raidmenuData.IsTutorialFlag)
				{
					State.Phase++;
				}
			}
			else if(State.Phase == 2)
			{
				GameHelper.Log("<color=yellow>Tutorial132終了</color>");
				State.Pull();
			}
			
			return ret;
		}
		
		
		/// <summary>
		/// レイドチュートリアル133確認
		/// </summary>
		private bool CheckRaidTutorial133()
		{
			var my = UniqueComponent<gv>.Instance.My;
			
			bool isFlag = false;
			// Needs both the player flag and at least one entry in BravoLog; with an empty log
			// this returns false, so the menu shows tutorial 133.
			if(my.TutorialFlag[133] && 0 < _raidmenuData.BravoLog.Count)
			{
				isFlag = true;
			}
			return isFlag;
		}
		
		/// <summary>
		/// Same flow as tutorial 131, with its own message page and server call, and it is pushed
		/// from phase 1 of the menu.
		/// </summary>
		public StateStack.Result _StateRaidTutorial133()
		{	
			StateStack.Result ret = StateStack.Result.Yield;
		
			if (State.Phase == 0)
			{
				_naviDialog.transform.localScale = Vector3.one;
				
				List<NaviMessageBox.Page> lists = new List<NaviMessageBox.Page>();
				lists.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialRaid03", "UI_OK", "UI_CANCEL"));
				
				_raidmenuData.OnServerTutorial133_();
				State.Phase++;
				PushStateNaviMessage(lists);
			}
			else if(State.Phase == 1)
			{
				if(_raidmenuData.IsTutorialFlag)
				{
					State.Phase++;
				}
			}
			else if(State.Phase == 2)
			{
				GameHelper.Log("<color=yellow>Tutorial133終了</color>");
				State.Pull();
			}
			
			return ret;
		}
		
		/// <summary>
		/// レイドメインメニュー
		/// </summary>
		private StateStack.Result StateChangeScene_()
		{
			StateStack.Result ret = StateStack.Result.Yield;

			// Starts loading ChangeSceneName with a transparent transition; the state neither
			// pulls nor swaps itself.
			Director.LoadLevel(ChangeSceneName, Director.TransitionModes.Transparent);
			
			return ret;
		}
	}
}
