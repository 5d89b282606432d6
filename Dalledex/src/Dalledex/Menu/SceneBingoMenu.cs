/*
 * Bingo menu scene, driven by a state stack. Start stacks the connection, asset, BGM and SE
 * loaders above the bingo data state. Once login succeeds, the bingo data state requests the bingo
 * list and waits for the server load. It then pushes the main menu screen. The menu and select
 * screen states each activate their panel and start entry animations. They poll root_id until it
 * leaves NONE. Then they hide their panel and either swap to the other screen or load MyPage or
 * HomeMenu. Server errors are held in _severErrorCode and shown through the connection error
 * state.
 */
using UnityEngine;
using Dalledex.Network;

namespace Dalledex.Menu
{
    public class SceneBingoMenu : SceneDalledexBase
    {
        /// <summary>
        /// Panels found by name in Awake and hidden there; each screen state activates only its own
        /// panel.
        /// </summary>
        private GameObject _bingomenu_root;
        private GameObject _bingomenu_select;
        private GameObject _bingomenu_detail;
        public enum BingoMenu_ROOT_ID
        {
             BINGO_ROOT,
             BINGO_SELECT,
             BINGO_DETAIL,
             BINGO_MYPAGE,
             BINGO_HOME,
             NONE,
        }
        /// <summary>
        /// Requested next screen, read and written through root_id; NONE means no request is
        /// pending.
        /// </summary>
        private int _bingo_next_root_id;
        /// <summary>
        /// Awake sets this to 0 (BINGO_ROOT), which differs from NONE (5), so phase 0 of
        /// StateBingoMenu_ starts the entry animations.
        /// </summary>
        private int _bingo_bef_root_id;
        private BingoMenuData _bingomenudata;
        private GameObject _warning_root;

        public UIRoot _uiRoot;   // ルートコンポーネントを取得

        private string _bgmMenu = "bgm_mainmenu";

        private string _seButtonCancel = "se_button_cancel";
        private string _seButtonDecide = "se_button_decide";
        private string _seButtonSelect = "se_button_select";
        private string _seCountUp = "se_countup";
        private bool _assetbundleLoadFlag;

        public enum SCENE_MODE
        {
            FadeIn,
            MainLoop,
            FadeOut,
        }
        /// <summary>
        /// Reused by StateBingoDataLoad as a two-step marker: FadeIn before the list request,
        /// MainLoop while waiting for the server.
        /// </summary>
        private SCENE_MODE _sceneId;
        private BingoAnimationController _mainContent;
        private BingoAnimationController _mainHomeBtn;
        private BingoAnimationController _mainBackBtn;
        private BingoAnimationController _mainSortBtn;
        private BingoAnimationController _mainHeader;

        private BingoAnimationController _mainList;

        /// <summary>
        /// Filled by SetErrorCode and reported by SetErrorCodeDialog and ErrorCodeCheck.
        /// </summary>
        private ErrorCode _severErrorCode;

        /// <summary>
        /// While true, ErrorCodeCheck waits for the server load and then inspects _severErrorCode.
        /// </summary>
        private bool _serverErrorCheck;
        public bool ServerErrorCheck
        {
            get { return _serverErrorCheck; }
            set { _serverErrorCheck = value; }
        }

        protected override void Awake()
        {
            // Fixes the UI root to the director's UI height so layouts scale the same on every
            // screen.
            if (_uiRoot != null)
            {
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }

            _bingomenu_root = GameObject.Find("BingoMenuRoot");
            _bingomenu_select = GameObject.Find("BingoMenuSelect");
            _bingomenu_detail = GameObject.Find("BingoMenuDetail");

            _bingomenu_root.SetActive(false);
            _bingomenu_select.SetActive(false);
            _bingomenu_detail.SetActive(false);

            // Starts with no pending screen request, so the menu screen waits in phase 1 until one
            // is made.
            root_id = (int)BingoMenu_ROOT_ID.NONE;
            _bingo_bef_root_id = 0;


            // BingoMenuData supplies the bingo list request and the ServerLoaded flag polled by
            // the load state.
            _bingomenudata = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();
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
        /// Resets the current state's phase to 0, records the stored error and pushes the
        /// connection error state on top.
        /// </summary>
        public void SetErrorCodeDialog()
        {
            State.Phase = 0;
            SetServerError(_severErrorCode);
            State.Push(StateConnectionError);
        }

        public ErrorDealings GetMainBaseErrorDealing()
        {
            return base.GetErrorDealing(_lastServerError);
        }

        /// <summary>
        /// Returns true when no check is pending. While a check is pending, it returns false until
        /// the server data has loaded. After the load it hides the loading indicator and clears the
        /// flag. It then returns true if there was no error, or clears the screen request, shows
        /// the error dialog and returns false.
        /// </summary>
        private bool ErrorCodeCheck()
        {
            if (ServerErrorCheck == true)
            {
                if (_bingomenudata.ServerLoaded == true)
                {
                    this.SetLoadDeactivate();

                    ServerErrorCheck = false;

                    if (_severErrorCode == ErrorCode.Error_None)
                    {
                        return true;
                    }
                    else
                    {
                        root_id = (int)BingoMenu_ROOT_ID.NONE;
                        SetErrorCodeDialog();

                        return false;
                    }
                }

                return false;
            }

            return true;
        }
        /// <summary>
        /// Set load active.
        /// </summary>
        public void SetLoadActive()
        {
            LoadingActivate(0.0f,true);
        }

        /// <summary>
        /// Set load deactive.
        /// </summary>
        public void SetLoadDeactivate()
        {
            LoadingDeactivate();
        }

        /// <summary>
        /// True when there is no dialog or the dialog already has a result other than None.
        /// </summary>
        public bool GetDialogEnd()
        {
            if (_dialog == null)
            {
                return ( true );
            }

            if (_dialog.Result != DialogCommon.Results.None)
            {
                return ( true );
            }

            return false;
        }

        /// <summary>
        /// True when there is no dialog or the dialog is still open without a result; the opposite
        /// test to GetDialogEnd.
        /// </summary>
        public bool GetDialogOpenEnd()
        {
            if (_dialog == null)
            {
                return ( true );
            }

            if (_dialog.Result == DialogCommon.Results.None)
            {
                return ( true );
            }

            return ( false );
        }

        public void WarningDisp(bool disp, string obj_name)
        {
            // Looks up a direct child by name on every call and shows or hides it.
            _warning_root = this.transform.FindChild(obj_name).gameObject;
            _warning_root.SetActive(disp);
        }

        protected override void  Start()
        {
            // StateBingoDataLoad is pushed first and StateConnect last, so the bingo data state
            // lies beneath the loaders and the connection state.
            State.Push(StateBingoDataLoad);
            State.Push(StateSELoader_);         // SELoad
            State.Push(StateBGMLoader_);         // BGMLoad

            State.Push(StateAssetsLoader);
            State.Push(StateConnect);
        }

        // ビンゴデータ
        private StateStack.Result StateBingoDataLoad()
        {
            StateStack.Result res = StateStack.Result.Yield;
            // First pass with FadeIn: waits until the director reports a login, then requests the
            // bingo list.
            if (_sceneId == SCENE_MODE.FadeIn)
            {
                if (Director.IsLoggedIn == false)
                {
                    return res;
                }

                // Set just before the request, so the wait below depends only on the server load
                // in this code.
                _assetbundleLoadFlag = true;
                _bingomenudata.GetBingoList_();
                _sceneId = SCENE_MODE.MainLoop;
            }
            else
            {
                if (_sceneId == SCENE_MODE.MainLoop)
                {

                    if (_assetbundleLoadFlag == false || _bingomenudata.ServerLoaded == false)
                    {
                        return res;
                    }

                    // Resets the marker to FadeIn so a later run of this state starts with a new
                    // request.
                    _sceneId = SCENE_MODE.FadeIn;
                    res = StateStack.Result.Continue;
                    root_id = (int)BingoMenu_ROOT_ID.NONE;
                    // Removes this loading state before pushing the menu screen, so the menu
                    // replaces it rather than sitting above it.
                    _stateStack.Pull();

                    Director.MusicManager.Enqueue(_bgmMenu, true);
                    _stateStack.Push(StateBingoMenu_);    // BingoMenuMain
                }
            }


            return res;
        }

        // BGM指定
        private StateStack.Result StateBGMLoader_()
        {
            StateStack.Result res = StateStack.Result.Yield;

            // On the first call it queues the menu BGM and pushes the loader above this state.
            // When control comes back, it enqueues the track as looping and removes itself.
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

            return res;
        }

        // SE指定
        private StateStack.Result StateSELoader_()
        {
            StateStack.Result res = StateStack.Result.Yield;

            // Queues the four menu sound effects, then pushes the SE loader; this state removes
            // itself once the loader returns.
            if (State.Begin)
            {
                AddRequestSE(_seButtonCancel);
                AddRequestSE(_seButtonDecide);
                AddRequestSE(_seButtonSelect);
                AddRequestSE(_seCountUp);


                State.Push(StateSELoader);
            }
            else
            {
                State.Pull();
            }

            return res;
        }

        protected override void Update()
        {
            base.Update();
        }

        public int root_id
        {
            get { return _bingo_next_root_id; }
            set
            { 
               // Writes only when the value changes; the screen states poll this and reset it to
               // NONE after acting on it.
               if(_bingo_next_root_id != value)
               {
                   _bingo_next_root_id = value;
               }
            }
        }
        // ビンゴメニュー画面
        private StateStack.Result StateBingoMenu_()
        {
            StateStack.Result result = StateStack.Result.Yield;

            // Phase 0 shows the panel and starts the entry animations, phase 1 waits for a screen
            // request, and any higher phase leaves the screen.
            switch( _stateStack.Phase )
            {
                case 0:

                    _bingomenu_root.SetActive(true);

                    _mainContent = _bingomenu_root.transform.FindChild("MainContent").gameObject.GetComponent<BingoAnimationController>();
                    _mainHomeBtn = _bingomenu_root.transform.FindChild("MainHomeBtn").gameObject.GetComponent<BingoAnimationController>();
                    _mainBackBtn = _bingomenu_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<BingoAnimationController>();
                    _mainSortBtn = _bingomenu_root.transform.FindChild("MainDispSortBtn").gameObject.GetComponent<BingoAnimationController>();

                    // With _bingo_bef_root_id at 0 from Awake, this comparison is 0 != 5, so the
                    // entry animations start.
                    if (_bingo_bef_root_id != (int)BingoMenu_ROOT_ID.NONE)
                    {
                        _mainContent.StartMainContent();
                        _mainHomeBtn.StartMainContent();
                        _mainBackBtn.StartMainContent();
                        _mainSortBtn.StartMainContent();

                    }

                    _stateStack.Phase = 1;

                    break;

                case 1:

                    if (root_id != (int)BingoMenu_ROOT_ID.NONE)
                    {
                        _stateStack.Phase = 2;
                    }

                    break;

                default:
                    _bingomenu_root.SetActive(false);

                    // BINGO_SELECT swaps to the select screen. BINGO_MYPAGE and BINGO_HOME load
                    // another scene and pull this state. Other values match no case.
                    switch (root_id)
                    {
                        case (int)BingoMenu_ROOT_ID.BINGO_SELECT:
                            _stateStack.Swap(StateBingoSelect_);
                            break;
                        case (int)BingoMenu_ROOT_ID.BINGO_MYPAGE:
                            Director.LoadLevel("MyPage", Director.TransitionModes.Transparent, 0.5f, true);
                            _stateStack.Pull();
                            break;
                        case (int)BingoMenu_ROOT_ID.BINGO_HOME:
                            Director.LoadLevel("HomeMenu", 0.5f, true);
                            _stateStack.Pull();
                            break;
                        default:
                            break;
                    }

                    result = StateStack.Result.Continue;

                    // Clears the request so the next screen starts waiting with NONE.
                    root_id = (int)BingoMenu_ROOT_ID.NONE;

                    break;
            }

            return result;
        }

        // ビンゴセレクト画面
        private StateStack.Result StateBingoSelect_()
        {
            StateStack.Result result = StateStack.Result.Yield;

            switch (_stateStack.Phase)
            {
                case 0:
                    _bingomenu_select.SetActive(true);

                    // Builds the bingo cards through the GenerateBingoCard component on the
                    // MainContent child each time this screen is entered.
                    GameObject root = GameObject.Find("BingoMenuSelect").gameObject;
                    GenerateBingoCard generateBingoCard = root.transform.Find("MainContent").GetComponent<GenerateBingoCard>();
                    generateBingoCard.CreateCard();

                    _mainList = _bingomenu_select.transform.FindChild("MainList").gameObject.GetComponent<BingoAnimationController>();

                    _mainList.StartMainContent();

                    _stateStack.Phase = 1;

                    break;

                case 1:

                    // On a request, plays the end animation on the select panel's content, buttons
                    // and list before the panel is hidden.
                    if (root_id != (int)BingoMenu_ROOT_ID.NONE)
                    {
                        _stateStack.Phase = 2;

                        _mainContent = _bingomenu_select.transform.FindChild("MainContent").gameObject.GetComponent<BingoAnimationController>();
                        _mainHomeBtn = _bingomenu_select.transform.FindChild("MainHomeBtn").gameObject.GetComponent<BingoAnimationController>();
                        _mainBackBtn = _bingomenu_select.transform.FindChild("MainBackBtn").gameObject.GetComponent<BingoAnimationController>();

                        _mainContent.EndMainContent();
                        _mainHomeBtn.EndMainContent();
                        _mainBackBtn.EndMainContent();

                        _mainList.EndMainContent();
                    }

                    break;

                default:

                    _bingomenu_select.SetActive(false);

                    // BINGO_ROOT swaps back to the menu screen; MyPage and HomeMenu are handled as
                    // on the menu screen.
                    switch (root_id)
                    {
                        case (int)BingoMenu_ROOT_ID.BINGO_ROOT:
                            _stateStack.Swap(StateBingoMenu_);
                            break;
                        case (int)BingoMenu_ROOT_ID.BINGO_MYPAGE:
                            Director.LoadLevel("MyPage", Director.TransitionModes.Transparent, 0.5f, true);
                            _stateStack.Pull();
                            break;
                        case (int)BingoMenu_ROOT_ID.BINGO_HOME:
                            Director.LoadLevel("HomeMenu", 0.5f, true);
                            _stateStack.Pull();
                            break;
                        default:
                            break;
                    }

                    result = StateStack.Result.Continue;

                    root_id = (int)BingoMenu_ROOT_ID.NONE;

                    break;
            }

            return result;
        }
    }
}
