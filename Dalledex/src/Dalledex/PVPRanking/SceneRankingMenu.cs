/*
 * Runs the ranking menu scene as a chain of state functions on _stateStack. Start pushes the
 * startup loaders. StateStartDataLoad waits for login and then hands over to StateRankingDataLoad,
 * which waits for the first ranking list and then hands over to StateRaidRanking_. The ranking and
 * detail states show their panels with intro animations, wait until root_id holds a target other
 * than NONE, and play the exit animations. They then swap to each other or load another scene.
 * root_id, _sceneId and _monsterLoadFlag are shared between these states.
 */
using UnityEngine;
using Dalledex.Raid;
using Dalledex.RaidRanking;
using Dalledex.Engine;
using Dalledex;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Webview;
using System.Collections.Generic;


namespace Dalledex.PVPRanking
{
	public class SceneRankingMenu : SceneDalledexBase
	{
		/// <summary>
		/// StateStartDataLoad and StateRankingDataLoad use this as a two-step flag: FadeIn means
		/// the step has not started and MainLoop means it is waiting. Each loader sets it back to
		/// FadeIn before handing over, so the next loader starts at its first branch.
		/// </summary>
		public enum SCENE_MODE 
		{
			FadeIn,
			MainLoop,
			FadeOut
		}
		
		/// <summary>
		/// Navigation target read by StateRaidRanking_ and StateDetail_. With implicit numbering,
		/// NONE is 5 and means stay on the current panel. Any other value starts the exit
		/// animations.
		/// </summary>
		public enum Ranking_ROOT_ID
		{
			RANKING_MENU = 0, 
			RANKING,
			DETAILS,
				RAID,
				HOME,
			NONE
		};
		private string _bgmMenu = "bgm_mainmenu";

		private string _seButtonCancel = "se_button_cancel";
		private string _seButtonDecide = "se_button_decide";
		private string _seButtonSelect = "se_button_select";
		private string _seCountUp = "se_countup";

	    private GameObject _rankingmenu_root;
		private GameObject _rankingmenu_ranking;
		private GameObject _rankingmenu_detail;
		private RankingMenuData _rankingmenudata;
		private Dalledex.Engine.AssetsController _assetsPool;
		/// <summary>
		/// True once the requested monster prefabs are in the asset pool. StateRaidRanking_ starts
		/// the header animation only when it is set, and StateDetail_ waits on it.
		/// </summary>
		private bool _monsterLoadFlag;
		/// <summary>
		/// Model ids to request on the next MonsterObjLoad. The list is cleared when the load
		/// finishes, so each detail view requests only its own leader.
		/// </summary>
		public System.Collections.Generic.List<string> _monsterIdList = new System.Collections.Generic.List<string>();
		public UIRoot _uiRoot;
		
		
		private bool _assetbundleLoadFlag;
		private SCENE_MODE _sceneId;
		private bool _serverErrorCheck;

		private RaidAnimationController _mainContent;
		private RaidAnimationController _mainHomeBtn;
	    private RaidAnimationController _mainBackBtn;
		private RaidAnimationController _mainHeader;
		private RaidAnimationController _mainDispSortBtn;
		private RaidAnimationController _mainPosSortBtn;
		private RaidAnimationController _navicontent;

		private RankingAnimationController _rmainContent;
		private RankingAnimationController _rmainBackBtn;

		private ErrorCode _severErrorCode;

		private GameObject _webview;

		private WindowAnimation wa;

		public bool ServerErrorCheck
		{
			get { return _serverErrorCheck; }
			set { _serverErrorCheck = value; }
		}

		/// <summary>
		/// Builds the page address from OpenURL and opens the web view window. _webview is
		/// activated before GameObject.Find because Find only returns active objects. Example:
		/// "WV_rank/[OS]/top.html" becomes HTML_Base_Url + "/rank/and/top.html" plus the UUID query
		/// string. Replace removes every "WV_", not only a leading one.
		/// </summary>
		public void ShowWebView_ ()
		{
			_webview.SetActive(true);
			
			WebViewContets _w = GameObject.Find("WebViewContents").GetComponent<WebViewContets>() ;
			
			GameHelper.Log(_rankingmenudata.OpenURL);
			
			string osStr = string.Empty;
			
			osStr = "and";
			
			string str = _rankingmenudata.OpenURL.Replace("[OS]", osStr);
			
			str = str.Replace("WV_", string.Empty);

			string DirectURL  = GameConfig.HTML_Base_Url + "/";
			
			string uuidURL = DirectURL + str ;
			
			uuidURL += GameConfig.getQueryStringWithUUID();
			
			GameHelper.Log(uuidURL);
			
			_w.WebURL  = uuidURL;
			
			wa = GameObject.Find("WebViewWindow").GetComponent<WindowAnimation>() ;
			wa.SetMaskDisp(true) ;
			wa.ShowAnim();
		}
		
		/// <summary>
		/// Looks up every panel by name before deactivating it, because GameObject.Find skips
		/// inactive objects. The cached references stay usable after SetActive(false), and the
		/// states reopen the panels through them.
		/// </summary>
		protected override void Awake()
		{
			if (_uiRoot != null){
				_uiRoot.fitHeight = true;
				_uiRoot.manualHeight = Director.UIHeight;
			}

			_rankingmenu_root   = GameObject.Find("RaidMenuRoot");
			_rankingmenu_ranking  = GameObject.Find("RaidMenuRanking");
			_rankingmenu_detail  = GameObject.Find("MonsterDetails");

			_webview = GameObject.Find("WebView");
			wa = GameObject.Find("WebViewWindow").GetComponent<WindowAnimation>() ;
			_webview.SetActive(false);

			_rankingmenu_root.SetActive(false);
			_rankingmenu_ranking.SetActive(false);
			_rankingmenu_detail.SetActive(false);
			root_id = (int)Ranking_ROOT_ID.NONE;
			_rankingmenudata   = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();

		 	_assetsPool = SingletonBase<AssetsController>.Instance;
			_monsterIdList.Clear();
			
			LoadingActivate(1.0f);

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
		/// Resets the current state's phase, records the stored code as the server error and pushes
		/// the connection error state on top.
		/// </summary>
		public void SetErrorCodeDialog()
		{
			State.Phase = 0 ;
			SetServerError( _severErrorCode ) ;
			State.Push(new System.Func<StateStack.Result>(StateConnectionError),0,0,0.0f,null);
		}
		
		public ErrorDealings GetMainBaseErrorDealing()
		{
			return GetErrorDealing( _lastServerError ) ;
		}
		
		/// <summary>
		/// Returns true when no server check is pending. While a check is pending, it returns false
		/// until ServerLoaded holds. It then hides loading, clears the flag and returns true only
		/// for Error_None; on any other code it cancels navigation and opens the error dialog.
		/// </summary>
		private bool ErrorCodeCheck()
		{
			if (ServerErrorCheck == true)  {
				if (_rankingmenudata.ServerLoaded == true) 
				{
					SetLoadDeactivate();
					ServerErrorCheck = false;
					if (_severErrorCode == ErrorCode.Error_None) 
					{
						return true;
					} 
					else 
					{
						root_id = (int)Ranking_ROOT_ID.NONE;
						SetErrorCodeDialog();
						return false;
					}
				} 
				else 
				{
					return false;
				}
			}
			
			return true;
			
			
		}


		public void SetLoadActive() { LoadingActivate(0.0f); }
		public void SetLoadDeactivate() { LoadingDeactivate();}

		
		/// <summary>
		/// True when there is no dialog or the dialog already has a result.
		/// </summary>
		public bool GetDialogEnd()
		{
			if( _dialog == null )
			{
				return true ;
			}
			
			if( _dialog.Result != DialogCommon.Results.None )
			{
				return true ;
			}
			
			return false ;
		}

		/// <summary>
		/// The opposite check: true when there is no dialog or the dialog still has no result, that
		/// is, it is still open.
		/// </summary>
		public bool GetDialogOpenEnd()
		{
			if( _dialog == null )
			{
				return true ;
			}

			if( _dialog.Result == DialogCommon.Results.None )
			{
				return true ;
			}
			
			return false ;
		}


		private int _ranking_next_root_id;
		/// <summary>
		/// Holds a Ranking_ROOT_ID value cast to int. The states reset it to NONE after each
		/// transition so the old target is not acted on twice.
		/// </summary>
		public int root_id
		{
			get	{ return _ranking_next_root_id;	}
			set	{
				if (_ranking_next_root_id != value) {
					_ranking_next_root_id = value;
				}
			}
		}
		
		/// <summary>
		/// Queues the startup states. StateStartDataLoad, pushed first, is the one that later
		/// replaces itself with StateRankingDataLoad.
		/// </summary>
		protected override void Start()
		{
			
			_stateStack.Push(new System.Func<StateStack.Result>(StateStartDataLoad),0,0,0.0f,null);
			_stateStack.Push(new System.Func<StateStack.Result>(StateSELoader_),0,0,0.0f,null);
			_stateStack.Push(new System.Func<StateStack.Result>(StateBGMLoader_),0,0,0.0f,null);
			
			_stateStack.Push(new System.Func<StateStack.Result>(StateAssetsLoader),0,0,0.0f,null);
			_stateStack.Push(new System.Func<StateStack.Result>(StateConnect),0,0,0.0f,null);
			
			
		}
		
		/// <summary>
		/// The first call yields until Director.IsLoggedIn and then switches to MainLoop. The next
		/// call resets _sceneId to FadeIn, removes itself, starts the menu BGM and pushes
		/// StateRankingDataLoad.
		/// </summary>
		private StateStack.Result StateStartDataLoad()
		{
			StateStack.Result result = StateStack.Result.Yield ;
			
			if( _sceneId == SCENE_MODE.FadeIn )
			{
				if( ! Director.IsLoggedIn )
				{
					return result;
				}
				_assetbundleLoadFlag = true;
				_sceneId = SCENE_MODE.MainLoop;
			}
			else if( _sceneId == SCENE_MODE.MainLoop )
			{
				

				_sceneId = SCENE_MODE.FadeIn;
				result   = StateStack.Result.Continue ;
				root_id = (int)Ranking_ROOT_ID.NONE;
				_stateStack.Pull();
				
				Director.MusicManager.Play(_bgmMenu, true, 1.0f);
				_stateStack.Push(new System.Func<StateStack.Result>(StateRankingDataLoad), 0, 0, 0.0f, null);
			}
			return result ;
		}	
		
		/// <summary>
		/// On its first run it queues the BGM and pushes the base loader. When that loader has
		/// pulled and this state runs again, it plays the track and removes itself.
		/// </summary>
		private StateStack.Result StateBGMLoader_()
		{
			StateStack.Result result = StateStack.Result.Yield ;
			if( State.Begin ) 
			{
				AddRequestBGM(_bgmMenu);
				State.Push(new System.Func<StateStack.Result>(StateBGMLoader),0,0,0.0f,null);
			} 
			else 
			{
				Director.MusicManager.Play(_bgmMenu, true, 1.0f);
				State.Pull();
			}
			return result ;
		}
		
		/// <summary>
		/// Queues the four sound effects and pushes the base loader on its first run. It removes
		/// itself once it runs again after that loader.
		/// </summary>
		private StateStack.Result StateSELoader_()
		{
			StateStack.Result result = StateStack.Result.Yield ;
			if( State.Begin ) 
			{
				AddRequestSE(_seButtonCancel);
				AddRequestSE(_seButtonDecide);
				AddRequestSE(_seButtonSelect);
				AddRequestSE(_seCountUp);
				
				State.Push(new System.Func<StateStack.Result>(StateSELoader),0,0,0.0f,null);
			} 
			else 
			{
				State.Pull();
			}
			return result ;
		}
		
		/// <summary>
		/// Starts the first ranking request once, then polls ServerLoaded on each run. When the
		/// data is loaded, it resets _sceneId and root_id and replaces itself with
		/// StateRaidRanking_.
		/// </summary>
		private StateStack.Result StateRankingDataLoad()
		{

			StateStack.Result result = StateStack.Result.Yield ;
			
			if(_sceneId == SCENE_MODE.FadeIn)
			{
				_assetbundleLoadFlag = true;
				_rankingmenudata.OnServerFirstRankingListConnector_();
				
				
				_sceneId = SCENE_MODE.MainLoop;
			}
			else if( _sceneId == SCENE_MODE.MainLoop )
			{

				if( _rankingmenudata.ServerLoaded ==true)
				{

					_sceneId = SCENE_MODE.FadeIn;
					result   = StateStack.Result.Continue;
					root_id = (int)Ranking_ROOT_ID.NONE;
					_stateStack.Pull();
					
					_stateStack.Push(new System.Func<StateStack.Result>(StateRaidRanking_), 0,0,0.0f,null);
				}
			}
			

			return result ;
		}
		



	/// <summary>
	/// Drops earlier unit requests, queues each id in _monsterIdList and pushes the loader.
	/// _monsterLoadFlag stays false until StateMonsterDataLoader_ finishes.
	/// </summary>
	public void MonsterObjLoad()
		{
			_monsterLoadFlag = false;
			_requestUnits.Clear();
			
			foreach (string monsterID in _monsterIdList)
			{
				AddRequestUnit(monsterID);
			}			
			State.Push(new System.Func<StateStack.Result>(StateMonsterDataLoader_), 0,0,0.0f,null);
		}
		
		protected StateStack.Result StateMonsterDataLoader_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if( State.Begin )
			{
				_stateCache.ClearResources();
				State.Push(new System.Func<StateStack.Result>(StateMonsterLoader),0,0,0.0f,null);
			}
			else
			{
				// Replaces the pool's prefabs with the units just cached, then empties CachedUnits
				// so the next load starts clean.
				_assetsPool.MonsterPrefabs.Clear();
				_assetsPool.MonsterPrefabs.AddRange(CachedUnits);
				CachedUnits.Clear();
				_monsterLoadFlag = true;
				_monsterIdList.Clear();
				
				State.Pull();
			}

			return result;
		}
		
		/// <summary>
		/// Phase 0 shows the ranking panel and starts the intro animations once ServerLoaded holds.
		/// Phase 1 waits for a target and plays the exit animations. The last phase waits for the
		/// tweens to stop, then moves on.
		/// </summary>
		private StateStack.Result StateRaidRanking_()
		{
			StateStack.Result result = StateStack.Result.Yield ;
			if (State.Begin) {
				LoadingDeactivate();
			}
			
			if( _stateStack.Phase == 0 )
			{
					_rankingmenu_ranking.SetActive(true);
					
					// Children are looked up again on each entry because StateDetail_ can swap
					// back into this state. MainHeader is searched scene-wide, not under the
					// ranking panel.
					_mainHomeBtn   		 = _rankingmenu_ranking.transform.FindChild("MainHomeBtn").gameObject.GetComponent<RaidAnimationController>();
					_mainBackBtn   		 = _rankingmenu_ranking.transform.FindChild("MainBackBtn").gameObject.GetComponent<RaidAnimationController>();
					_mainHeader	   		 = GameObject.Find("MainHeader").gameObject.GetComponent<RaidAnimationController>();
					_mainContent 	     = _rankingmenu_ranking.transform.FindChild("MainContent").gameObject.GetComponent<RaidAnimationController>();
					_navicontent	     = _rankingmenu_ranking.transform.FindChild("NaviContents").gameObject.GetComponent<RaidAnimationController>();
					_mainDispSortBtn 	 = _rankingmenu_ranking.transform.FindChild("MainDispSortBtn").gameObject.GetComponent<RaidAnimationController>();
					_mainPosSortBtn   	 = _rankingmenu_ranking.transform.FindChild("MainPosSortBtn").gameObject.GetComponent<RaidAnimationController>();

				if (_rankingmenudata.ServerLoaded == true)
					{
						_mainContent.StartMainContent();
						_mainHomeBtn.StartMainContent();
						_mainBackBtn.StartMainContent();
						if (_monsterLoadFlag == true) {
							_mainHeader.StartMainContent();
						}
						_navicontent.StartMainContent();
						_mainDispSortBtn.StartMainContent();
						_mainPosSortBtn.StartMainContent();
						
						_stateStack.Phase = 1 ;
					}
			} 
				else if (_stateStack.Phase == 1)

			{

				// Deactivates the web view once its window reports that it is closed.
				if (wa.ShowWebViewFlag == false)
				{
					_webview.SetActive(false);
				}

				if( root_id != (int)Ranking_ROOT_ID.NONE )
				{
					_stateStack.Phase = 2 ;

					_mainContent.EndMainContent();
					_mainHomeBtn.EndMainContent();
					_mainBackBtn.EndMainContent();

					// The header keeps running when leaving for the raid menu.
					if (root_id != (int)Ranking_ROOT_ID.RAID) 
					{
						_mainHeader.EndMainContent();
					}

					_navicontent.EndMainContent();
					_mainDispSortBtn.EndMainContent();
					_mainPosSortBtn.EndMainContent();
				}
			}
			else
			{
				// Waits for the content, home button and header tweens to finish before hiding the
				// panel and acting on root_id.
				if(!_mainContent.IteenMoveFlag && !_mainHomeBtn.IteenMoveFlag && !_mainHeader.IteenMoveFlag )
				{
					_rankingmenu_ranking.SetActive(false);
					
					switch( root_id )
					{
						case (int)Ranking_ROOT_ID.DETAILS:
							_stateStack.Swap(new System.Func<StateStack.Result>(StateDetail_), 0, 0, 0.0f, null);
							break;
						case (int)Ranking_ROOT_ID.RAID:
							Director.LoadLevel("RaidMenu", 0.5f);
							_stateStack.Pull();
							break;
						case (int)Ranking_ROOT_ID.HOME:
							Director.LoadLevel("HomeMenu", 0.5f);
							_stateStack.Pull();
							break;
					}
					result = StateStack.Result.Continue;
					root_id = (int)Ranking_ROOT_ID.NONE;
				}
			}
			
			return result ;
		}

		/// <summary>
		/// On its first run with a selected ranking, it queues the first entry's leader model and
		/// returns at once. MonsterObjLoad pushes the loader above this state, and this state
		/// resumes after the loader pulls. With no selection, the flag is set directly and no model
		/// is loaded.
		/// </summary>
		private StateStack.Result StateDetail_()
		{

			StateStack.Result result = StateStack.Result.Yield ;
			
			if (State.Begin)
			{
				if (_rankingmenudata.SelectRanking != null) {
					_monsterIdList.Add(_rankingmenudata.SelectRanking[0].LeaderMonsterModelId);
					MonsterObjLoad();
					return result;
				} else {
					_monsterLoadFlag = true;
				}
			}
			
			if (_stateStack.Phase == 0) {

				// The panel opens only when both the asset bundle flag and the monster flag are
				// true.
				if (_assetbundleLoadFlag == true && _monsterLoadFlag == true)
				{
					_rankingmenu_detail.SetActive(true);
					
					_rmainBackBtn		 = _rankingmenu_detail.transform.FindChild("MainBackBtn").gameObject.GetComponent<RankingAnimationController>();
					_rmainContent		 = _rankingmenu_detail.transform.FindChild("MainContent").gameObject.GetComponent<RankingAnimationController>();

					GameHelper.Log("_rankingmenu_detail : " + _rankingmenu_detail);
					GameHelper.Log("_rmainBackBtn : " + _rmainBackBtn);
					GameHelper.Log("_rmainContent : " + _rmainContent);


						_rmainContent.StartMainContent();
						_rmainBackBtn.StartMainContent();
					
				}
				_stateStack.Phase = 1 ;

			} else if (_stateStack.Phase == 1) {
			
					// Like StateRaidRanking_, any target other than NONE plays the detail panel's
					// out animations.
					if( root_id != (int)Ranking_ROOT_ID.NONE )
					{
					
					_stateStack.Phase = 2;
					
					_rmainContent.EndMainContent();
					_rmainBackBtn.EndMainContent();
					
					}

			} else {

			
			if(!_mainContent.IteenMoveFlag && !_mainHomeBtn.IteenMoveFlag && !_mainHeader.IteenMoveFlag )
			{
				_rankingmenu_detail.SetActive(false);
			
				switch( root_id )
				{
				// RANKING swaps back to StateRaidRanking_, which rebuilds and redisplays the
				// ranking panel.
				case (int)Ranking_ROOT_ID.RANKING:
					_stateStack.Swap(new System.Func<StateStack.Result>(StateRaidRanking_), 0,0,0.0f,null);
					break;
				case (int)Ranking_ROOT_ID.RAID:
					Director.LoadLevel( "RaidMenu", 0.5f);
					_stateStack.Pull();
					break;
				case (int)Ranking_ROOT_ID.HOME:
					Director.LoadLevel("HomeMenu", 0.5f);
					_stateStack.Pull() ;
					break ;
				}
				result = StateStack.Result.Continue ;
				root_id = (int) Ranking_ROOT_ID.NONE;
				}
			}
			
			return result;
		}
		
		
	}
}
