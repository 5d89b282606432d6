/*
 * Runs the options screen as a series of states on the base scene's state stack. Start stacks the
 * connection step on top, so it runs before the asset, BGM and SE loaders and finally
 * StateOptionDataLoad. That step waits for login and swaps itself for StateOptionMenu_.
 * StateOptionMenu_ shows the menu and waits until root_id names a destination, then plays the exit
 * animations and loads MyPage or HomeMenu. Server results arrive through ServerErrorCheck,
 * SetErrorCode and OptionMenuData.ServerLoaded, and ErrorCodeCheck sends a failure to the base
 * class's connection error state.
 */
namespace Dalledex.Menu
{
	using UnityEngine;
	using Dalledex.Network;

	public class SceneOptionMenu : SceneDalledexBase
	{
		private string _bgmMenu = "bgm_mainmenu";
		private string _seButtonCancel = "se_button_cancel";
		private string _seButtonDecide = "se_button_decide";
		private string _seButtonSelect = "se_button_select";
		private string _seCountUp = "se_countup";

		private GameObject _optionmenu_root;
		private int _option_next_root_id;
		/// <summary>
		/// Set only in Awake, to OPTION_MENU, so the intro animations in phase 0 of
		/// StateOptionMenu_ play.
		/// </summary>
		private int _option_bef_root_id;
		private OptionMenuData _optionmenudata;

		public enum SCENE_MODE
		{
			FadeIn,
			MainLoop,
			FadeOut,
		}
	
		/// <summary>
		/// Only OPTION_MYPAGE and OPTION_HOME make StateOptionMenu_ load another level; NONE means
		/// no choice has been made yet.
		/// </summary>
		public enum OptionMenu_ROOT_ID
		{
			OPTION_MENU = 0,
			OPTION_MYPAGE,
			OPTION_HOME,
			NONE,
		}
	
		private bool _assetbundleLoadFlag;
		/// <summary>
		/// StateOptionDataLoad uses this as a two-step counter: FadeIn until login is seen, then
		/// MainLoop for the pass that leaves.
		/// </summary>
		private SCENE_MODE _sceneId;
		private ErrorCode _severErrorCode;
		private bool _serverErrorCheck;
		private OptionAnimationController _mainContent;
		private OptionAnimationController _mainHomeBtn;
		private OptionAnimationController _mainBackBtn;
		public UIRoot _uiRoot;
	
		public bool ServerErrorCheck {
			set { _serverErrorCheck = value; }
			get { return _serverErrorCheck; }
		}
	
		protected override void Awake()
		{
			if (_uiRoot != null)
			{
				_uiRoot.fitHeight = true;
				_uiRoot.manualHeight = Director.UIHeight;
			}

			_optionmenu_root = GameObject.Find ("OptionMenuRoot");
			// The root is found before it is hidden, since GameObject.Find does not return
			// inactive objects; phase 0 of StateOptionMenu_ shows it again.
			_optionmenu_root.SetActive (false);

			root_id = (int)OptionMenu_ROOT_ID.NONE;
			_option_bef_root_id = (int)OptionMenu_ROOT_ID.OPTION_MENU;
	
			//optionmenu 情報を生成
			_optionmenudata = GameObject.Find("OptionMenuData").GetComponent<OptionMenuData> ();
		}

		protected override void Start()
		{
			State.Push (StateOptionDataLoad);
			State.Push (StateSELoader_);
			State.Push (StateBGMLoader_);
			State.Push (StateAssetsLoader);
			State.Push (StateConnect);
		}

		protected override void Update()
		{
			base.Update();
		}

		public void SetErrorCode(ErrorCode code)
		{
			_severErrorCode = code;
		}

		public void SetErrorCodeCrear()
		{
			this.ClearServerError(true);

		}

		/// <summary>
		/// Setting Phase to 0 rewinds the running state to its first branch before the error state
		/// is stacked on it.
		/// </summary>
		public void SetErrorCodeDialog()
		{
			State.Phase = 0;

			SetServerError( _severErrorCode );

			State.Push(StateConnectionError);
		}

		public ErrorDealings GetMainBaseErrorDealing()
		{
			return GetErrorDealing( _lastServerError );
		}

		/// <summary>
		/// Returns true when no server check is pending or the load finished with ErrorCode.Error_None;
		/// returns false while waiting, and on an error it resets root_id and opens the error
		/// dialog.
		/// </summary>
		private bool ErrorCodeCheck(){

			if (ServerErrorCheck)
			{
				//データロードの結果判定
				if (_optionmenudata.ServerLoaded)
				{
					//サーバー切断
					SetLoadDeactivate ();

					// Cleared first so the result is judged once; later calls return true until
					// the flag is set again.
					ServerErrorCheck = false;

					if (_severErrorCode == ErrorCode.Error_None)
					{
						return true;
					}
					else
					{
						// soft reset

						root_id = (int)OptionMenu_ROOT_ID.NONE;
						// root_id is NONE at this point, so StateOptionMenu_ in phase 1 will not
						// start leaving the screen.
						SetErrorCodeDialog();

						return false;
					}
				}
					
				return false;
			}

			return true;
		}

		public void SetLoadActive()
		{
			LoadingActivate(0.0f, true);
		}

		public void SetLoadDeactivate()
		{
			LoadingDeactivate();
		}

		public bool GetDialogEnd(){

			if( _dialog == null ){
				return true;
			}

			if( _dialog.Result != DialogCommon.Results.None ){
				return true;
			}

			return false;
		}

		/// <summary>
		/// The inverse of GetDialogEnd, except that both return true when there is no dialog.
		/// </summary>
		public bool GetDialogOpenEnd(){

			if( _dialog == null ){
				return true;
			}

			if( _dialog.Result == DialogCommon.Results.None ){
				return true;
			}

			return false;
		}

		private StateStack.Result StateOptionDataLoad()
		{
			var result = StateStack.Result.Yield;

			if (_sceneId == SCENE_MODE.FadeIn)
			{
				// Yields every frame until Director.IsLoggedIn becomes true.
				if (Director.IsLoggedIn == false) return result;
				
				_assetbundleLoadFlag = true;

				_sceneId = SCENE_MODE.MainLoop;
			}
			else if (_sceneId == SCENE_MODE.MainLoop && _assetbundleLoadFlag)
			{
				_sceneId = SCENE_MODE.FadeIn;

				Director.MusicManager.Enqueue(_bgmMenu, true);
				// Swap puts StateOptionMenu_ in this state's place, so the data load step does not
				// run again.
				_stateStack.Swap(StateOptionMenu_);
				result = StateStack.Result.Continue;
				root_id = (int)OptionMenu_ROOT_ID.NONE;
			}


			return result;
		}

		private StateStack.Result StateBGMLoader_()
		{
			var result = StateStack.Result.Yield;

			// On first entry this requests the BGM and stacks the shared loader; when control
			// comes back with Begin false, it queues the track and removes itself.
			if (State.Begin)
			{
				AddRequestBGM( _bgmMenu );

				State.Push(StateBGMLoader);
			} else {
				Director.MusicManager.Enqueue( _bgmMenu, true );
				State.Pull();
			}

			return result;
		}

		private StateStack.Result StateSELoader_()
		{
			var result = StateStack.Result.Yield;

			// Same two-pass pattern as StateBGMLoader_, for the three button sounds and the
			// count-up sound, without queuing playback.
			if (State.Begin)
			{
				AddRequestSE( _seButtonCancel );
				AddRequestSE( _seButtonDecide );
				AddRequestSE( _seButtonSelect );
				AddRequestSE( _seCountUp );
				
				State.Push(StateSELoader);
			} else {
				State.Pull();
			}

			return result;
		}

		/// <summary>
		/// Holds the destination chosen on the options screen; the setter ignores a write of the
		/// current value.
		/// </summary>
		public int root_id {
				get { return _option_next_root_id; }
				set {
						if( _option_next_root_id != value )
						{
								_option_next_root_id = value;
						}
				}
		}
	
		private StateStack.Result StateOptionMenu_()
		{
			var result = StateStack.Result.Yield;
	
			// Phase 0 runs once: it shows the menu, copies BGM volume, SE volume and stamina
			// notify from GameData into OptionMenuData, caches the three animation controllers and
			// starts their intro.
			if (_stateStack.Phase == 0)
			{
				_optionmenu_root.SetActive(true);
				_stateStack.Phase = 1;
				
				_optionmenudata.BGMVolume = Director.GameData.BGMVolume;
				_optionmenudata.SEVolume = Director.GameData.SEVolume;
				_optionmenudata.StaminaFlag = Director.GameData.StaminaNotify;

				_mainContent    = _optionmenu_root.transform.FindChild ("MainContent").gameObject.GetComponent<OptionAnimationController> ();
				_mainHomeBtn    = _optionmenu_root.transform.FindChild ("MainHomeBtn").gameObject.GetComponent<OptionAnimationController> ();
				_mainBackBtn    = _optionmenu_root.transform.FindChild ("MainBackBtn").gameObject.GetComponent<OptionAnimationController> ();

				if (_option_bef_root_id != (int)OptionMenu_ROOT_ID.NONE)
				{
					_mainContent.StartMainContent ();
					_mainHomeBtn.StartMainContent ();
					_mainBackBtn.StartMainContent ();
				}
			}
			else if (_stateStack.Phase == 1)
			{
				// Waits here until root_id holds a destination, then starts the exit animations.
				if (root_id != (int)OptionMenu_ROOT_ID.NONE)
				{
					_stateStack.Phase = 2;
					
					_mainContent.EndMainContent ();
					_mainHomeBtn.EndMainContent ();
					_mainBackBtn.EndMainContent ();

				}
				
			}
			else if ((_mainContent.IteenMoveFlag == false) && (_mainHomeBtn.IteenMoveFlag == false))
			{
				_optionmenu_root.SetActive(false);

				if (root_id == (int)OptionMenu_ROOT_ID.OPTION_MYPAGE)
				{
					Director.LoadLevel("MyPage",Director.TransitionModes.Transparent, 0.5f, true);
					_stateStack.Pull();
				}								
				else if (root_id == (int)OptionMenu_ROOT_ID.OPTION_HOME)
				{
					Director.LoadLevel("HomeMenu", 0.5f, true);
					_stateStack.Pull();
				}

				result = StateStack.Result.Continue;
				root_id = (int)OptionMenu_ROOT_ID.NONE;
			}

			return result;
		}
	}
}
