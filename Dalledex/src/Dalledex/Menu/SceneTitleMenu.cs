/*
 * Drives the title screen as a set of state functions on the inherited state stack: the title menu
 * state, plus splash, transfer and movie states. Each state steps its Phase through FadeIn,
 * MainLoop and FadeOut. Other components request a change of screen by writing a TitleMenu_ROOT_ID
 * into root_id. The active state waits in MainLoop until root_id is not NONE, then in FadeOut
 * swaps to the matching state or loads another level and resets root_id to NONE. The class also
 * starts login from the menu, opens named warning windows, and exposes dialog and server-error
 * checks that TitleMenuData polls during the takeover flow.
 */
using UnityEngine;
using System.Collections;
using Dalledex;
using Dalledex.UI;


namespace Dalledex.Menu
{
	public class SceneTitleMenu : SceneDalledexBase
	{
		[SerializeField]
		private GameObject _touchInfo;

		[SerializeField]
		private GameObject _transButton;

		[SerializeField]
		private GameObject _tipsWindow;

		[SerializeField]
		private UITipsText _tipsText;

		/// <summary>
		/// Panels looked up by scene name in Awake; splash, transfer and movie are hidden there
		/// until their own states show them.
		/// </summary>
		private GameObject _titlermenu_root;
		private GameObject _titlemenu_splash;
		private GameObject _titlemenu_title;
		private GameObject _titlemenu_transfer;
		private GameObject _titlemenu_movie;

		/// <summary>
		/// Backing field of root_id: the pending destination, where NONE means no change has been
		/// requested.
		/// </summary>
		private int _title_next_root_id;
		/// <summary>
		/// Records which screen was left last; the FadeOut branches update it as they swap states.
		/// </summary>
		private int _title_bef_root_id;
		public UIRoot _uiRoot;

		/// <summary>
		/// Found in Awake; its ServerLoaded flag tells ErrorCodeCheck when a takeover request has
		/// finished.
		/// </summary>
		private TitleMenuData _titlemenuData;
		private bool _stamina;
		private bool _noffer;
		private bool _aoffer;
		private bool _event;

		private bool _loginSuccess;
		/// <summary>
		/// Error stored by SetErrorCode and shown by SetErrorCodeDialog; ErrorCodeCheck treats
		/// Error_None as success.
		/// </summary>
		private Dalledex.Network.ErrorCode _severErrorCode;
		private bool _serverErrorCheck;

		private string _bgmMenu = "bgm_theme";
		private string _seButtonCancel = "se_button_cancel";
		private string _seButtonDecide = "se_button_decide";
		private string _seButtonSelect = "se_button_select";
		private string _seCountUp = "se_countup";


		/// <summary>
		/// ログイン確認
		/// </summary>
		/// <value><c>true</c> if login success; otherwise, <c>false</c>.</value>
		public bool LoginSuccess
		{
			get { return _loginSuccess; }
			set { _loginSuccess = value; }
		}

		public bool ServerErrorCheck
		{
			get{ return _serverErrorCheck; }
			set{ _serverErrorCheck = value; }
		}

		protected override void Awake()
		{
			if (_uiRoot != null) {
				_uiRoot.fitHeight = true;
				_uiRoot.manualHeight = Director.UIHeight;
			}

			// These lookups use GameObject.Find, so the named objects must exist and be active in
			// the scene, or the SetActive calls below throw on null.
			_titlermenu_root = GameObject.Find ("TitleMenuRoot");
			_titlemenu_splash = GameObject.Find ("TitleMenuSplash");
			_titlemenu_title = GameObject.Find ("TitleMenuTitle");
			_titlemenu_transfer = GameObject.Find ("TitleMenuTransfer");
			_titlemenu_movie = GameObject.Find ("TitleMenuMovie");

			_touchInfo.SetActive (false);
			_transButton.SetActive (false);
			_titlemenu_splash.SetActive (false);
			_titlemenu_transfer.SetActive (false);
			_titlemenu_movie.SetActive (false);

			// root_id starts at NONE, so no state leaves MainLoop until something requests a
			// destination.
			root_id = (int)TitleMenu_ROOT_ID.NONE;
			_title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_SPLASH;

			_titlemenuData = GameObject.Find("TitleMenuData").GetComponent<TitleMenuData>();

			// The "Init" key marks that first-run defaults have been written, so SetKey runs only
			// while that key is absent from PlayerPrefs.
			if(!PlayerPrefs.HasKey("Init"))
			{
				SetKey();
			}
		}

		/// <summary>
		/// Writes the first-run flags as 1 and sets the matching fields to true.
		/// </summary>
		private void SetKey()
		{
			PlayerPrefs.SetInt ("Init", 1);

			PlayerPrefs.SetInt ("noffer", 1);
			PlayerPrefs.SetInt ("aoffer", 1);
			PlayerPrefs.SetInt ("event", 1);

			_noffer = true;
			_aoffer = true;
			_event = true;

			GameHelper.Log ("Pref保存");
		}

		/// <summary>
		/// StateLaunch is pushed after the menu state, so it sits above it on the stack and runs
		/// first, until it is pulled.
		/// </summary>
		protected override void Start()
		{
			if (_uiRoot != null) {
				_uiRoot.fitHeight = true;
				_uiRoot.manualHeight = Director.UIHeight;
			}

			Director.MusicManager.SetThemeBGM();
			Director.MusicManager.Play(_bgmMenu, true);

			State.Push(StateTitleMenu_);

			if (!Director.IsLaunched)
			{
				this.State.Push(StateLaunch);
			}
		}
			

		/// <summary>
		/// Finds the child window named obj_name under this object. If that window has a "Dialog"
		/// child, the DialogCommon there gets name as its message argument and is refreshed and
		/// opened. The window's active state is then set to disp. For example, TitleMenuOKBtn calls
		/// this with "WarningNoInput" and an empty name.
		/// </summary>
		public void WarningDisp(bool disp, string obj_name, string name)
		{
			GameObject win_obj = base.transform.FindChild(obj_name).gameObject;
			Transform dialog_tra = win_obj.transform.FindChild("Dialog");

			if(dialog_tra != null)
			{
				GameObject dialog_obj = dialog_tra.gameObject;
				DialogCommon dialog = dialog_obj.GetComponent<DialogCommon>();

				dialog.SetMessageArgs(name);
				dialog.DialogUpdate();
				dialog.Open();
			}

			win_obj.SetActive(disp);
		}


		public void SetErrorCode(Dalledex.Network.ErrorCode code)
		{
			_severErrorCode = code;
		}

		public void SetErrorCodeCrear()
		{
			ClearServerError(true);
		}

		public void SetErrorCodeDialog()
		{
			// Phase is reset to 0 so the current state starts again from FadeIn once the
			// connection error state pushed above it is pulled.
			this.State.Phase = 0;
			SetServerError(_severErrorCode);
			this.State.Push(StateConnectionError);
		}

		/// <summary>
		/// 押されて戻ってきたボタン判定に使用
		/// </summary>
		public ErrorDealings GetMainBaseErrorDealing()
		{
			// Classifies _lastServerError through the base GetErrorDealing; TitleMenuData compares
			// the result with Retry, Reboot and Warning after an error dialog is answered.
			return GetErrorDealing(_lastServerError);
		}

		/// <summary>
		/// Returns true when no check is pending, or when the finished load reported Error_None.
		/// While ServerErrorCheck is set, it returns false until TitleMenuData.ServerLoaded turns
		/// true. At that point it hides loading and clears the flag. On any error other than
		/// Error_None it also sets root_id to Title_MENU and opens the error dialog before
		/// returning false.
		/// </summary>
		private bool ErrorCodeCheck()
		{
			//ロード処理が走っている間オンになる(押されている間ではない)
			if( ServerErrorCheck )
			{
				if(_titlemenuData.ServerLoaded)
				{
					//ロードの表示を消す
					SetLoadDeactivate();
					//エラー確認をオフ　
					ServerErrorCheck = false;
					//エラーのコードを判定
					if(_severErrorCode == Dalledex.Network.ErrorCode.Error_None)
					{
						return true;
					}else
					{
						//titlemenuにとぶ
						root_id = (int)TitleMenu_ROOT_ID.Title_MENU;
						//エラーのコードによりダイアログを判定
						SetErrorCodeDialog();
						return false;
					}
				}else
				{
					return false;
				}
			}
			return true;
		}

		public void SetLoadActive()
		{
			LoadingActivate();
		}

		public void SetLoadDeactivate()
		{
			LoadingDeactivate();
		}

		/// <summary>
		/// True when there is no dialog, or when the dialog holds a result other than None, meaning
		/// it has been answered.
		/// </summary>
		public bool GetDialogEnd()
		{
			if( _dialog == null )
			{
				return true;
			}else
			{
				if(_dialog.Result != DialogCommon.Results.None)
				{
					return true;
				}else
				{
					return false;
				}
			}

		}

		/// <summary>
		/// For an existing dialog this is the opposite of GetDialogEnd: it is true while the result
		/// is still None. It is also true when there is no dialog at all.
		/// </summary>
		public bool GetDialogOpenEnd()
		{
			if( _dialog == null )
			{
				return true;
			}else
			{
				if(_dialog.Result == DialogCommon.Results.None)
				{
					return true;
				}else
				{
					return false;
				}
			}

		}

		/// <summary>
		/// After 2.5 seconds this requests Title_MENU, which moves the splash state from MainLoop
		/// to FadeOut and then swaps in the menu state.
		/// </summary>
		private IEnumerator sleep2start()
		{
			yield return new WaitForSeconds(2.5f);
			root_id = (int)TitleMenu_ROOT_ID.Title_MENU;
		}

		/// <summary>
		/// Values stored in State.Phase by the states here: 0 on entry, MainLoop while waiting on
		/// root_id, and FadeOut to act on it.
		/// </summary>
		public enum SCENE_MODE
		{
			FadeIn = 0,
			MainLoop,
			FadeOut,
		}

		public enum TITLEMenu_ROOT_ID
		{
			TITLE_MENU = 0,
			TITLE_HOME,
			NONE,
		}

		/// <summary>
		/// Destinations written into root_id; NONE is the idle value that each FadeOut restores.
		/// </summary>
		public enum TitleMenu_ROOT_ID
		{
			Title_ROOT = 0,
			Title_SPLASH,
			Title_MENU,
			Title_TRANSFER,
			Title_MOVIE,
			Title_END,
			Title_HOME,
			Title_RELOAD,
			Title_NextMOVIE,
			NONE,
		}

		protected override void Update ()
		{
			base.Update ();
		}

		/// <summary>
		/// Written from outside (the movie coroutine, the timer coroutine, the UI) to request a
		/// destination. The guard skips equal values, so the outcome is the same as a plain
		/// assignment.
		/// </summary>
		public int root_id
		{
			get{ return _title_next_root_id; }
			set{
				if(_title_next_root_id != value) 
				{
					_title_next_root_id = value;
				}
			}
		}

		/// <summary>
		/// Shows touch info on the state's first frame and the splash panel on FadeIn. In FadeOut
		/// only Title_MENU leads anywhere, through a swap to the menu state. Any other value just
		/// returns Continue with root_id cleared.
		/// </summary>
		private StateStack.Result StateTitleSplash_()
		{
			StateStack.Result result = StateStack.Result.Yield;

			if(this.State.Begin)
			{
				_touchInfo.SetActive(true);
			}

			if(this.State.Phase == (int)SCENE_MODE.FadeIn)
			{
				_titlemenu_splash.SetActive(true);
				this.State.Phase = (int)SCENE_MODE.MainLoop;


			}else if(this.State.Phase == (int)SCENE_MODE.MainLoop)
			{
				if(root_id != (int)TitleMenu_ROOT_ID.NONE)
				{
					this.State.Phase = (int)SCENE_MODE.FadeOut;
				}

			}else
			{
				_titlemenu_splash.SetActive(false);

				switch (root_id) 
				{
				case (int)TitleMenu_ROOT_ID.Title_MENU:
					this.State.Swap(StateTitleMenu_);
					_title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_MENU;
					break;
				}
				result = StateStack.Result.Continue;
				root_id = (int)TitleMenu_ROOT_ID.NONE;
			}

			return result;
		}


		private StateStack.Result StateTitleMenu_()
		{
			StateStack.Result result = StateStack.Result.Yield;

			// A pending server error takes priority. The phase is reset and the connection error
			// state is pushed above the clear-error state, so the error is shown first and then
			// cleared before the menu runs again from FadeIn.
			if(_lastServerError != Dalledex.Network.ErrorCode.Error_None)
			{
				this.State.Phase = 0;
				this.State.Push(StateClearServerError);
				this.State.Push(StateConnectionError);
				return result;
			}

			if(this.State.Phase == (int)SCENE_MODE.FadeIn)
			{

				_transButton.SetActive (false);
				this.State.Phase = (int)SCENE_MODE.MainLoop;


			}else if(this.State.Phase == (int)SCENE_MODE.MainLoop)
			{
				// Count 0 marks the first MainLoop pass, which shows the title UI; later passes
				// handle login and watch root_id.
				if(this.State.Count == 0)
				{
					_touchInfo.SetActive(true);
					_titlemenu_title.SetActive(true);
					_transButton.SetActive(true);
					this.State.Count = 1;
					
				}else
				{
					// Login counts as done if the Director already reports it. Otherwise a connect
					// request is sent only when neither connecting nor connected, so it is not
					// repeated while one is in flight.
					if(Director.IsLoggedIn)
					{
						_loginSuccess = true;
					}else
					{
						//ログインしていない
						if(!IsConnecting)
						{
							if(!IsConnected)
							{
								this.RequestConnect();
								GameHelper.Log("<color=yellow>ログインスタート</color>");
							}
						}

						//通信が成功
						if(!IsConnecting && IsConnected)
						{
							if(_loginSuccess == false)
							{
								GameHelper.Log("<color=yellow>ログイン成功</color>");
								_loginSuccess = true;
							}
						}

					}

					if(root_id != (int)TitleMenu_ROOT_ID.NONE)
					{
						this.State.Phase = (int)SCENE_MODE.FadeOut;
						// Resets Count to 0 so the title UI is shown again the next time this
						// state reaches MainLoop.
						this.State.Count = (int)SCENE_MODE.FadeIn;
					}
				}
			}else
			{
				switch (root_id) 
				{
				case (int)TitleMenu_ROOT_ID.Title_TRANSFER:
					_touchInfo.SetActive (false);
					this.State.Swap(StateTitleTransfer_);
					_title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_MENU;
					break;

				case (int)TitleMenu_ROOT_ID.Title_MOVIE:
					// Returning while connecting keeps root_id set and the phase at FadeOut, so
					// the movie request is retried on the next frame.
					if(IsConnecting)
					{
						return result;
					}
					_touchInfo.SetActive (false);

					_title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_MENU;
					Director.LoadLevel("TitleMovie", 0.5F, true);
					this.State.Pull();

					break;
				// Swaps this state for StateExit_ and pushes loaders above it. The last push runs
				// first, so the order is launch (only when not yet launched), text, connect,
				// assets, effects and default SSA, and then the exit state loads the next level.
				case (int)TitleMenu_ROOT_ID.Title_HOME:
					_touchInfo.SetActive(false);
					_transButton.SetActive(false);


					_touchInfo.SetActive(false);
					this.State.Swap(this.StateExit_);

					this.State.Push(StateDefaultSSALoader);
					this.State.Push(StateEffectLoader);
					this.State.Push(StateAssetsLoader);

					this.State.Push(StateConnect);
					this.State.Push(StateTextLoader_);
					if (!Director.IsLaunched)
					{
						this.State.Push(StateLaunch);
					}

					LoadingActivate();

					break;

				case (int)TitleMenu_ROOT_ID.Title_NextMOVIE:
					_touchInfo.SetActive(false);
					_title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_MENU;
					Director.LoadLevel("TitleMovie", 0.5F, true);
					this.State.Pull();
					break;
				}
				
				result = StateStack.Result.Continue;
				root_id = (int)TitleMenu_ROOT_ID.NONE;
			}

			return result;
		}

		/// <summary>
		/// 毎回読み込み発生(Assetsを除く)
		/// </summary>
		private StateStack.Result StateTextLoader_()
		{
			// On its first frame this pushes the base text loader and yields. When that loader is
			// pulled and this state runs again, it hides loading, shows the tips window with
			// refreshed text and pulls itself.
			StateStack.Result result = StateStack.Result.Yield;

			if(this.State.Begin)
			{
				State.Push(StateTextLoader);
				return result;
			}

			LoadingDeactivate();

			_tipsWindow.SetActive(true);
			_tipsText.Refresh();
			
			State.Pull();
			return result;
		}

		/// <summary>
		/// 抜ける時に使用する
		/// </summary>
		private StateStack.Result StateExit_()
		{
			// FadeIn stops music and hides loading. MainLoop picks the next level once: TitleMovie
			// while TutorialProgress is 0, HomeMenu otherwise. FadeOut has no branch, so the state
			// keeps yielding while the level loads.
			StateStack.Result result = StateStack.Result.Yield;

			if(this.State.Phase == (int)SCENE_MODE.FadeIn)
			{
				//BGMの停止
				Director.MusicManager.Enqueue(string.Empty);
				LoadingDeactivate();
				this.State.Phase = (int)SCENE_MODE.MainLoop;
			}else if(this.State.Phase == (int)SCENE_MODE.MainLoop)
			{
				if(Director.GameData.TutorialProgress == 0)
				{
					Director.LoadLevel("TitleMovie", 0.5F, true);
				}else
				{
					Director.LoadLevel("HomeMenu", 0.5F, true);
				}
				

				this.State.Phase = (int)SCENE_MODE.FadeOut;
			}
			
			return result;
		}

		/// <summary>
		/// TransfarMenu.
		/// </summary>
		private StateStack.Result StateTitleTransfer_()
		{
			// Stays in FadeIn with loading shown until connected, pushing StateConnect only when
			// no connection is under way. Once connected it moves to MainLoop and pushes
			// StateAssetsLoader, which runs before MainLoop shows the transfer panel.
			StateStack.Result result = StateStack.Result.Yield;

			if(this.State.Phase == (int)SCENE_MODE.FadeIn)
			{
				LoadingActivate();

				
				/*サーバーに接続していない場合*/
				if(!IsConnected)
				{
					if(!IsConnecting)
					{
						this.State.Push(StateConnect);
					}
					return result;
				}

				this.State.Phase = (int)SCENE_MODE.MainLoop;
				this.State.Push(StateAssetsLoader);

			}else if(this.State.Phase == (int)SCENE_MODE.MainLoop)
			{
				_titlemenu_title.SetActive(false);
				_titlemenu_transfer.SetActive(true);
				LoadingDeactivate();

				if(root_id != (int)TitleMenu_ROOT_ID.NONE)
				{
					this.State.Phase = (int)SCENE_MODE.FadeOut;
				}
			}else
			{
				_titlemenu_transfer.SetActive(false);

				switch (root_id) 
				{
				case (int)TitleMenu_ROOT_ID.Title_MENU:
					this.State.Swap(StateTitleMenu_);
					_title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_TRANSFER;
					break;
				case (int)TitleMenu_ROOT_ID.Title_RELOAD:
					// The cache is cleared only when Caching is ready; otherwise returning early
					// leaves root_id set, so the reload request is retried next frame.
					if(!UnityEngine.Caching.ready)
					{
						return result;
					}
					if(UnityEngine.Caching.ready)
					{
						UnityEngine.Caching.CleanCache();
						Director.Reboot();
						Director.RebootReason = Director.RebootReasons.DataTakeover;
						PushStateTransition("Boot");
					}
					break;
				}
				
				result = StateStack.Result.Continue;
				root_id = (int)TitleMenu_ROOT_ID.NONE;
			}
			
			return result;
		}

		private StateStack.Result StateTitleMovie_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			
			if(this.State.Phase == (int)SCENE_MODE.FadeIn)
			{
				// Entering this state shows the movie panel and silences music by queueing an
				// empty track; FadeOut can lead back to transfer or to the menu.
				_titlemenu_movie.SetActive(true);
				this.State.Phase = (int)SCENE_MODE.MainLoop;
				Director.MusicManager.Enqueue(string.Empty);
				
			}else if(this.State.Phase == (int)SCENE_MODE.MainLoop)
			{
				if(root_id != (int)TitleMenu_ROOT_ID.NONE)
				{
					this.State.Phase = (int)SCENE_MODE.FadeOut;
				}
			}else
			{
				_titlemenu_movie.SetActive(false);

				switch (root_id) 
				{
				case (int)TitleMenu_ROOT_ID.Title_TRANSFER:
					this.State.Swap(StateTitleTransfer_);
					_title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_MENU;
					break;
				case (int)TitleMenu_ROOT_ID.Title_MENU:
					this.State.Swap(StateTitleMenu_);
					_title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_MOVIE;
					break;
				}
				
				result = StateStack.Result.Continue;
				root_id = (int)TitleMenu_ROOT_ID.NONE;
			}			
			
			
			return result;
		}


	}
}
