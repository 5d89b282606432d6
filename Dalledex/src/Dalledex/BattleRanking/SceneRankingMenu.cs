/*
 * Drives the ranking menu scene as a stack of state methods. After login it sends the ranking list
 * request, shows the ranking panel once the server data is in, and moves between the ranking list,
 * the detail panel and other scenes according to root_id. root_id also serves as a navigation
 * request: NONE means stay, and any other value seen while a panel waits in phase 1 starts its
 * exit animations and, once they stop, chooses the next state or scene. The detail panel first
 * loads the selected entry's leader monster model into the shared asset pool.
 */
namespace Dalledex.BattleRanking
{
	using UnityEngine;
	using System.Collections.Generic;
	using Engine;
	using Dalledex;
	using Dalledex.Webview;
	using Dalledex.RaidRanking;
	using Dalledex.Raid;

	/// <summary>
	///レイドモードランキングシーン
	/// </summary>
	public class SceneRankingMenu : SceneDalledexBase
	{
		/// <summary>
		/// ランキングメニューシーンモード
		/// 
		/// </summary>
		public enum SCENE_MODE
		{
			FadeIn,     //フェードイン
			MainLoop,	//メインループ
			FadeOut,	//フェードアウト
		}

		/// <summary>
		/// Targets for root_id; NONE means no move is requested.
		/// </summary>
		public enum Ranking_ROOT_ID
		{
			RANKING_MENU,		//ランキングメニュー
			RANKING,     		//レイドランキング
			DETAILS,     		//ランキング結果
			RAID,        		//レイド
			HOME,		 		//ホーム
			NONE		 		//なし
		}
		GameObject _rankingmenu_root = null;
		GameObject _rankingmenu_ranking = null;
		GameObject _rankingmenu_detail = null;
		/// <summary>
		/// Backing value for root_id; it starts at RANKING_MENU, but Awake sets it to NONE.
		/// </summary>
		int _ranking_next_root_id = (int)Ranking_ROOT_ID.RANKING_MENU;
		RankingMenuData _rankingmenudata = null;
		private AssetsController _assetsPool = null;
		//モンスターオブジェクトロード終了通知フラグ
		bool _monsterLoadFlag = false;
		/// <summary>
		/// Model ids for MonsterObjLoad; cleared in Awake and after each finished load.
		/// </summary>
		public List<string> _monsterIdList = new List<string>();
		public UIRoot _uiRoot = null;

		/// <summary>
		/// Set once data loading has begun; StateDetail_ shows its panel only when this flag and
		/// the monster flag are both set.
		/// </summary>
		bool _assetbundleLoadFlag = false;
		
		/// <summary>
		/// Sub-step of StateStartDataLoad and StateRankingDataLoad; each sets it back to FadeIn
		/// before handing over, so the next state starts from its first step.
		/// </summary>
		private SCENE_MODE _sceneId = SCENE_MODE.FadeIn;

		Dalledex.Raid.RaidAnimationController _mainContent = null;
		Dalledex.Raid.RaidAnimationController _mainHomeBtn = null;
		Dalledex.Raid.RaidAnimationController _mainBackBtn = null;
		Dalledex.Raid.RaidAnimationController _mainHeader = null;
		Dalledex.Raid.RaidAnimationController _mainDispSortBtn = null;
		Dalledex.Raid.RaidAnimationController _mainPosSortBtn = null;
	
		Dalledex.Raid.RaidAnimationController _navicontent = null;

		Dalledex.BattleRanking.RankingAnimationController _rmainContent = null;
		Dalledex.BattleRanking.RankingAnimationController _rmainBackBtn = null;

		Dalledex.Network.ErrorCode _severErrorCode = Dalledex.Network.ErrorCode.Error_None;

		// 外部BGM設定
		string _bgmMenu = "bgm_mainmenu";

		// SE
		string _seButtonCancel = "se_button_cancel";
		string _seButtonDecide = "se_button_decide";
		string _seButtonSelect = "se_button_select";
		string _seCountUp = "se_countup";

		/// <summary>
		/// Webview表示
		/// </summary>
		GameObject _webview = null;

		public void ShowWebView_()
		{
			this._webview.SetActive(true);
			WebViewContets content = GameObject.Find("WebViewContents").GetComponent<WebViewContets>();

			GameHelper.Log(this._rankingmenudata.OpenURL);

			string OSString = string.Empty; 
			OSString = "and";
			// The link is OpenURL with "[OS]" replaced by "and" and every "WV_" removed, placed
			// after the HTML base URL and a slash, and followed by the UUID query string; for
			// example "WV_top_[OS]" becomes base + "/top_and" + query.
			string Url = this._rankingmenudata.OpenURL.Replace("[OS]",OSString);
			Url = Url.Replace("WV_",string.Empty);
			string url = GameConfig.HTML_Base_Url + "/";
			string args = url + Url + GameConfig.getQueryStringWithUUID();
			
			GameHelper.Log(args);

			content.WebURL = args;

			GameObject windowObj = GameObject.Find("WebViewWindow");
			WindowAnimation window = windowObj.GetComponent<WindowAnimation>();
			window.SetMaskDisp(true);
			window.ShowAnim();

			// Kept so StateRaidRanking_ can turn the web view off once this window's
			// ShowWebViewFlag is false.
			this.wa  = window;
		}

		/// <summary>
		/// Webview
		/// </summary>
		WindowAnimation wa;

		/// <summary>
		/// Hides every panel and the web view and sets root_id to NONE before any state runs; the
		/// loading overlay shown here is removed when StateRaidRanking_ begins.
		/// </summary>
		protected override void Awake()
		{
			// _uiRoot is public and may be unset; when it is set, it fits to the height given by
			// Director.
			if(_uiRoot != null)
			{
				_uiRoot.fitHeight = true;
				_uiRoot.manualHeight = Director.UIHeight;
			}

			this._rankingmenu_root = GameObject.Find("RaidMenuRoot");
			this._rankingmenu_ranking = GameObject.Find("RaidMenuRanking");
			this._rankingmenu_detail = GameObject.Find("MonsterDetails");

			this._webview = GameObject.Find("WebView");
			GameObject windowObj = GameObject.Find("WebViewWindow");
			this.wa = windowObj.GetComponent<WindowAnimation>();

			this._webview.SetActive(false);

            this._rankingmenu_root.SetActive(false);
            this._rankingmenu_ranking.SetActive(false);
            this._rankingmenu_detail.SetActive(false);

            this.root_id = (int)Ranking_ROOT_ID.NONE;
            this._rankingmenudata = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
			this._assetsPool = SingletonBase<AssetsController>.Instance;
			this._monsterIdList.Clear();
			this.LoadingActivate(1.0f, true);
		}

		public void SetErrorCode(Dalledex.Network.ErrorCode code)
		{
			this._severErrorCode = code;
		}

        public void SetErrorCodeCrear()
        {
            ClearServerError(true);
        }

		/// <summary>
		/// Resets the current phase, records the stored code as the server error and pushes the
		/// connection-error state above the current one.
		/// </summary>
		public void SetErrorCodeDialog()
		{
			State.Phase = 0;
			SetServerError(this._severErrorCode);
			State.Push(StateConnectionError, 0, 0);
		}

		public ErrorDealings GetMainBaseErrorDealing()
		{
			return GetErrorDealing(this._lastServerError);
		}

		/// <summary>
		/// エラーチェック用
		/// </summary>
		bool _serverErrorCheck = false;

		/// <summary>
		/// エラーチェック
		/// </summary>
		public bool ServerErrorCheck
		{
			get{ return this._serverErrorCheck;}
			set{ this._serverErrorCheck = value;}
		}

		/// <summary>
		/// While ServerErrorCheck is set, returns false until the ranking data reports loaded; then
		/// it hides the loading overlay, clears the check, and returns true on Error_None, or sets
		/// root_id to NONE, opens the error dialog and returns false. Without the check set it
		/// returns true at once.
		/// </summary>
		private bool ErrorCodeCheck()
		{
			if( this.ServerErrorCheck )
			{
				if( this._rankingmenudata.ServerLoaded)
				{
					this.SetLoadDeactivate();
					this.ServerErrorCheck = false;

					if(this._severErrorCode == Dalledex.Network.ErrorCode.Error_None)
					{
						return true;
					}

					this.root_id = (int)Ranking_ROOT_ID.NONE;
					this.SetErrorCodeDialog();
					return false;
				}
				return false;
			}

			return true;
		}

		public void SetLoadActive()
		{
			this.LoadingActivate(0, true);
		}

		public void SetLoadDeactivate()
		{
			this.LoadingDeactivate();
		}

		/// <summary>
		/// True when there is no dialog or the dialog already has a result.
		/// </summary>
		public bool GetDialogEnd()
		{
			if(_dialog == null )
			{
				return true;
			}

			if(_dialog.Result != DialogCommon.Results.None )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True when there is no dialog or the dialog's result is still None.
		/// </summary>
		public bool GetDialogOpenEnd()
		{
			if(_dialog == null )
			{
				return true;
			}

			if(_dialog.Result == DialogCommon.Results.None )
			{
				return true;
			}

			return false;
		}


		public int root_id 
		{
			get{ return _ranking_next_root_id;}
			set
			{
				if(this._ranking_next_root_id != value)
				{this._ranking_next_root_id = value;};
			}
		}

		/// <summary>
		/// StateStartDataLoad is pushed first, so it lies beneath the SE, BGM, assets and
		/// connection states.
		/// </summary>
		protected override void Start()
		{
			State.Push(StateStartDataLoad, 0, 0);
			State.Push(StateSELoader_, 0, 0);
			State.Push(StateBGMLoader_, 0, 0);
			State.Push(StateAssetsLoader, 0, 0);
			State.Push(StateConnect, 0, 0);
		}

		/// <summary>
		/// Waits in FadeIn until Director reports a login; the next call replaces this state with
		/// StateRankingDataLoad, starts the menu BGM and returns Continue, with _sceneId back at
		/// FadeIn so the new state begins by sending its request.
		/// </summary>
		private StateStack.Result StateStartDataLoad()
		{
			var nextState = StateStack.Result.Yield;
			if (this._sceneId == SCENE_MODE.FadeIn)
			{
				if( !Director.IsLoggedIn ){return nextState;}
				this._assetbundleLoadFlag = true;
				this._sceneId = SCENE_MODE.MainLoop;
			}
			else if (this._sceneId == SCENE_MODE.MainLoop)
			{
				this._sceneId = SCENE_MODE.FadeIn;
				nextState = StateStack.Result.Continue;
				this.root_id = (int)Ranking_ROOT_ID.RANKING_MENU;
				this._stateStack.Pull ();
				Director.MusicManager.Play(_bgmMenu, true, 1f);
				this._stateStack.Push( StateRankingDataLoad,0, 0);
			}

			return nextState;
		}

		/// <summary>
		/// ミッションBGM再生
		/// </summary>
		StateStack.Result StateBGMLoader_()
		{
			StateStack.Result nextState = StateStack.Result.Yield;

			// The first call queues the menu BGM and pushes the base loader above this state; a
			// later call plays the loaded BGM and removes this state.
			if (State.Begin)
			{
				this.AddRequestBGM(_bgmMenu);
				this.State.Push(this.StateBGMLoader, 0, 0);
			}
			else
			{
				Director.MusicManager.Play(_bgmMenu, true, 1f);
				State.Pull();
			}
			return nextState;
		}

		StateStack.Result StateSELoader_()
		{
			StateStack.Result nextState = StateStack.Result.Yield;
			
			// Same pattern as the BGM loader: queue the four button and count-up SEs, push the
			// base SE loader, and remove this state on a later call.
			if (State.Begin)
			{
				this.AddRequestSE(_seButtonCancel);
				this.AddRequestSE(_seButtonDecide);
				this.AddRequestSE(_seButtonSelect);
				this.AddRequestSE(_seCountUp);

				this.State.Push(this.StateSELoader, 0, 0);
			}
			else
			{
				State.Pull();
			}
			return nextState;
		}


		/// <summary>
		/// In FadeIn it sends the first ranking list request; in MainLoop it waits for
		/// ServerLoaded, sets root_id to NONE so the ranking panel does not leave at once, and
		/// replaces itself with StateRaidRanking_ by a pull and a push.
		/// </summary>
		private StateStack.Result StateRankingDataLoad()
		{
			var nextState = StateStack.Result.Yield;
			if (this._sceneId == SCENE_MODE.FadeIn)
			{
				this._assetbundleLoadFlag = true;
		        //サーバ通信開始
		        this._rankingmenudata.OnServerFirstRankingListConnector_();
				this._sceneId = SCENE_MODE.MainLoop;
			}
			else if (this._sceneId == SCENE_MODE.MainLoop)
			{
				//サーバ通信終了と同時にフェードアウトへ
				if(this._rankingmenudata.ServerLoaded)
				{
					this._sceneId = SCENE_MODE.FadeIn;
					nextState = StateStack.Result.Continue;
					this.root_id = (int)Ranking_ROOT_ID.NONE;
					this._stateStack.Pull ();
					this._stateStack.Push(StateRaidRanking_,0,0);
				}
			}

			return nextState;
		}


		/// <summary>
		/// 必要なモンスターをロードする
		/// </summary>
		public void MonsterObjLoad()
		{
			// Clears the done flag and the unit request list before queuing each id, so only the
			// current ids are loaded; StateMonsterDataLoader_ sets the flag again when the load is
			// done.
			this._monsterLoadFlag = false;
			this._requestUnits.Clear();
			foreach(string pre in this._monsterIdList)
			{
				this.AddRequestUnit(pre);
			}
			this.State.Push( this.StateMonsterDataLoader_, 0, 0);
		}
		
		/// <summary>
		/// モンスターの３Ｄモデルのロード
		/// </summary>
		protected StateStack.Result StateMonsterDataLoader_()
		{			
			StateStack.Result nextState = StateStack.Result.Yield;
			// The first call clears the state cache and pushes the base monster loader; a later
			// call moves the loaded units into the shared asset pool, replacing its previous
			// prefabs, then empties the cached units and the id list and removes this state.
			if (State.Begin)
			{
				this._stateCache.ClearResources();
				this.State.Push(this.StateMonsterLoader, 0, 0);
				return nextState;
			}
			this._assetsPool.MonsterPrefabs.Clear();
			this._assetsPool.MonsterPrefabs.AddRange(CachedUnits);
			this.CachedUnits.Clear();
			this._monsterLoadFlag = true;
			this._monsterIdList.Clear();

			State.Pull();
			return nextState;
		}

        /// <summary>
        /// Ranking list panel in three phases: 0 shows it and starts the intro animations once data
        /// is loaded, 1 waits for a root_id request, 2 waits for the exit animations and then
        /// routes.
        /// </summary>
        private StateStack.Result StateRaidRanking_()
        {
			var next = StateStack.Result.Yield;

			if (State.Begin)
			{
				this.LoadingDeactivate();
            }

            if (this._stateStack.Phase == 0)
            {
				this._rankingmenu_ranking.SetActive(true);

				// Controllers are looked up again each time the panel is entered; MainHeader is
				// found scene-wide, the others under the ranking panel.
				this._mainHomeBtn    = _rankingmenu_ranking.transform.FindChild("MainHomeBtn").gameObject.GetComponent<RaidAnimationController>();
				this._mainBackBtn    = _rankingmenu_ranking.transform.FindChild("MainBackBtn").gameObject.GetComponent<RaidAnimationController>();
				this._mainHeader     = GameObject.Find("MainHeader").gameObject.GetComponent<RaidAnimationController>();
				this._mainContent    = _rankingmenu_ranking.transform.FindChild("MainContent").gameObject.GetComponent<RaidAnimationController>();
				this._navicontent 	 = _rankingmenu_ranking.transform.FindChild("NaviContents").gameObject.GetComponent<RaidAnimationController>();
				this._mainDispSortBtn    = _rankingmenu_ranking.transform.FindChild("MainDispSortBtn").gameObject.GetComponent<RaidAnimationController>();
				this._mainPosSortBtn    = _rankingmenu_ranking.transform.FindChild("MainPosSortBtn").gameObject.GetComponent<RaidAnimationController>();

				// Phase stays 0 until the data is loaded, so the lookups and this check repeat on
				// each call.
				if( this._rankingmenudata.ServerLoaded)
				{
					this._mainContent.StartMainContent();
					this._mainHomeBtn.StartMainContent();
					this._mainBackBtn.StartMainContent();

					// The header intro runs only after a monster model load has finished.
					if(this._monsterLoadFlag)
					{
						this._mainHeader.StartMainContent();
					}

					this._navicontent.StartMainContent();
					this._mainDispSortBtn.StartMainContent();
					this._mainPosSortBtn.StartMainContent();
					this._stateStack.Phase = 1;
				}
			}
            else if (this._stateStack.Phase == 1)
            {
				// The web view object is turned off once its window no longer reports it as shown.
				if( !this.wa.ShowWebViewFlag )
				{
					this._webview.SetActive(false);
				}

				if( this.root_id != (int)Ranking_ROOT_ID.NONE)
				{
					this._stateStack.Phase = 2;
					this._mainContent.EndMainContent();
					this._mainHomeBtn.EndMainContent();
					this._mainBackBtn.EndMainContent();

					// On RAID the header does no exit animation.
					if( this.root_id != (int)Ranking_ROOT_ID.RAID )
					{
						this._mainHeader.EndMainContent();
					}
				
					this._navicontent.EndMainContent();
					this._mainDispSortBtn.EndMainContent();
					this._mainPosSortBtn.EndMainContent();
				}
            }
			else
			{

				//動作中アニメーションがあるかどうかのチェック
				if( this._mainContent.IteenMoveFlag )
				{
					return next;
				}
				
				if( this._mainHomeBtn.IteenMoveFlag )
				{
					return next;
				}
				
				if( this._mainHeader.IteenMoveFlag )
				{
					return next;
				}
				
				// Reached only after the content, home button and header controllers have all
				// stopped moving.
				this._rankingmenu_ranking.SetActive(false);
				
				if( this.root_id ==(int)Ranking_ROOT_ID.DETAILS )
				{
					this._stateStack.Swap(StateDetail_, 0, 0);
				}else if( this.root_id ==(int)Ranking_ROOT_ID.RAID )
				{
					// RAID loads the QuestMenu scene here, while the detail panel's RAID loads
					// RaidMenu.
					Director.LoadLevel("QuestMenu", 0.5f, true);
					this._stateStack.Pull();
				}else if( this.root_id ==(int)Ranking_ROOT_ID.HOME )
				{
					Director.LoadLevel("HomeMenu", 0.5f, true);
					this._stateStack.Pull();
				}
				// Returns Continue with root_id back at NONE, so the state swapped in does not
				// leave at once.
				next = StateStack.Result.Continue;
				this.root_id = (int)Ranking_ROOT_ID.NONE;
			}
            return next;
        }


        /// <summary>
        /// Detail panel for the selected ranking entry, using the same three phases as the ranking
        /// panel once its model load is done.
        /// </summary>
        private StateStack.Result StateDetail_()
        {
			var next = StateStack.Result.Yield;
			if (State.Begin)
			{
				// With a selected ranking, the first entry's leader model id is queued and loaded
				// and this call returns; with none, no model is needed and the flag is set
				// directly.
				if(this._rankingmenudata.SelectRanking != null)
				{
					this._monsterIdList.Add(this._rankingmenudata.SelectRanking[0].LeaderMonsterModelId);
		 			this.MonsterObjLoad();
					return next;
				}
				this._monsterLoadFlag = true;
			}
	
			if (this._stateStack.Phase == 0)
			{
				// The panel is shown only when both load flags are set, but the phase moves to 1
				// either way.
				if( this._assetbundleLoadFlag && this._monsterLoadFlag)
				{
					this._rankingmenu_detail.SetActive(true);
					this._rmainBackBtn = _rankingmenu_detail.transform.FindChild("MainBackBtn").gameObject.GetComponent<RankingAnimationController>();
					this._rmainContent = _rankingmenu_detail.transform.FindChild("MainContent").gameObject.GetComponent<RankingAnimationController>();
					this._rmainContent.StartMainContent();
					this._rmainBackBtn.StartMainContent();
				}
				this._stateStack.Phase = 1;
			}
			else if (this._stateStack.Phase == 1)
			{
				if( this.root_id != (int)Ranking_ROOT_ID.NONE)
				{
					this._stateStack.Phase = 2;
					this._rmainContent.EndMainContent();
					this._rmainBackBtn.EndMainContent();
				}
			}
			else
			{
 			//動作中アニメーションがあるかどうかのチェック
				if( this._mainContent.IteenMoveFlag )
				{
					return next;
				}
				
				if( this._mainHomeBtn.IteenMoveFlag )
				{
					return next;
				}
				
				if( this._mainHeader.IteenMoveFlag )
				{
					return next;
				}
				
				this._rankingmenu_detail.SetActive(false);

				// RANKING swaps back to the ranking panel state; RAID and HOME load other scenes
				// and remove this state.
				if( this.root_id ==(int)Ranking_ROOT_ID.RANKING )
				{
					this._stateStack.Swap(StateRaidRanking_, 0, 0);
				}else if( this.root_id ==(int)Ranking_ROOT_ID.RAID )
				{
					Director.LoadLevel("RaidMenu", 0.5f, true);
					this._stateStack.Pull();
				}else if( this.root_id ==(int)Ranking_ROOT_ID.HOME )
				{
					Director.LoadLevel("HomeMenu", 0.5f, true);
					this._stateStack.Pull();
				}
				next = StateStack.Result.Continue;
				this.root_id = (int)Ranking_ROOT_ID.NONE;
			}

            return next;
        }
	}

}
