using UnityEngine;

namespace Dalledex.Menu
{
    /// <summary>
    /// Scene controller for the friend menu, the pair of FriendMenuData. It waits for login, lets
    /// FriendMenuData load the friend and request lists, then shows one panel at a time keyed by
    /// root_id; MYPAGE and HOME leave the scene.
    /// </summary>
    public class SceneFriendMenu : SceneDalledexBase
    {
        /// <summary>
        /// Screen ids as the buttons and FriendMenuData write them into root_id. NONE means keep
        /// waiting; every panel resets root_id to NONE after it has acted.
        /// </summary>
        public static class ROOT_ID
        {
            public const int MENU = 0;
            public const int FRIEND_LIST = 1;
            public const int FRIEND_DETAIL = 2;
            public const int REQUEST_LIST = 3;
            public const int REQUEST_DETAIL = 4;
            public const int SEARCH = 5;
            public const int SEARCH_RESULT = 6;
            public const int MYPAGE = 7;
            public const int HOME = 8;
            public const int NONE = 9;
            // Leaving the search result after a friend request goes back to the search.
            public const int OUT = SEARCH;
        }

        // Panel objects under FriendMenu, indexed by the ROOT_ID of the screen they show.
        private static readonly string[] _panelNames =
        {
            "FriendMenuRoot",
            "FriendListInGame",
            "FriendDetailInGame",
            "FriendRequestList",
            "FriendRequestDetail",
            "FriendSearch",
            "FriendSearchResult",
        };
        private GameObject[] _panels = new GameObject[_panelNames.Length];
        private GameObject _warning_root;
        private int _panelId = ROOT_ID.MENU;
        private int _friend_next_root_id;
        private FriendMenuData _friendmenudata;
        private FriendMenuData.FRIEND_SCENE_MODE _sceneId = FriendMenuData.FRIEND_SCENE_MODE.ToMain;
        private FriendAnimationController[] _animations;

        public UIRoot _uiRoot;

        private string _bgmMenu = "bgm_mainmenu";
        private string _seButtonCancel = "se_button_cancel";
        private string _seButtonDecide = "se_button_decide";
        private string _seButtonSelect = "se_button_select";
        private string _seCountUp = "se_countup";

        protected override void Awake()
        {
            if (_uiRoot != null)
            {
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }

            for (int i = 0; i < _panelNames.Length; i++)
            {
                _panels[i] = transform.FindChild(_panelNames[i]).gameObject;
            }

            root_id = ROOT_ID.NONE;
            _friendmenudata = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }

        /// <summary>
        /// The stack runs the last push first: connect, then assets, BGM and SE, and the friend
        /// data load last.
        /// </summary>
        protected override void Start()
        {
            State.Push(StateFriendDataLoad);
            State.Push(StateSELoader_);
            State.Push(StateBGMLoader_);
            State.Push(StateAssetsLoader);
            State.Push(StateConnect);
        }

        public int root_id
        {
            get { return _friend_next_root_id; }
            set
            {
                if (_friend_next_root_id != value)
                {
                    _friend_next_root_id = value;
                }
            }
        }

        public ErrorDealings GetMainBaseErrorDealing()
        {
            return GetErrorDealing(_lastServerError);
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
        /// True when no dialog exists or the player has answered it.
        /// </summary>
        public bool GetDialogEnd()
        {
            if (_dialog == null)
            {
                return true;
            }
            return _dialog.Result != DialogCommon.Results.None;
        }

        /// <summary>
        /// True while no answer is chosen yet, and also when there is no dialog at all.
        /// </summary>
        public bool GetDialogOpenEnd()
        {
            if (_dialog == null)
            {
                return true;
            }
            return _dialog.Result == DialogCommon.Results.None;
        }

        /// <summary>
        /// Shows or hides the warning window named obj_name, a child of this object; name fills the
        /// dialog's message.
        /// </summary>
        public void WarningDisp(bool disp, string obj_name, string name)
        {
            _warning_root = transform.FindChild(obj_name).gameObject;
            Transform dialog = _warning_root.transform.FindChild("Dialog");
            if (dialog != null)
            {
                DialogCommon dialogCommon = dialog.gameObject.GetComponent<DialogCommon>();
                dialogCommon.SetMessageArgs(name);
                dialogCommon.DialogUpdate();
                dialogCommon.Open();
            }
            _warning_root.SetActive(disp);
        }

        /// <summary>
        /// ToMain waits for login and starts both loads; Main waits until FriendMenuData has the
        /// request list (it loads after the friend list, into the request panel the scene starts
        /// with), then the panels are hidden and the menu panel opens.
        /// </summary>
        private StateStack.Result StateFriendDataLoad()
        {
            StateStack.Result result = StateStack.Result.Yield;
            if (_sceneId == FriendMenuData.FRIEND_SCENE_MODE.ToMain)
            {
                if (Director.IsLoggedIn == false)
                {
                    return result;
                }
                // The friend list state is pushed last, so FriendMenuData runs it first.
                _friendmenudata.OnServerRequestFriendConnector_();
                _friendmenudata.OnServerFriendConnector_();
                _sceneId = FriendMenuData.FRIEND_SCENE_MODE.Main;
            }
            else if (_friendmenudata.FriendRequestLoading == false)
            {
                _sceneId = FriendMenuData.FRIEND_SCENE_MODE.ToMain;
                foreach (GameObject panel in _panels)
                {
                    panel.SetActive(false);
                }
                Director.MusicManager.Enqueue(_bgmMenu, true);
                root_id = ROOT_ID.NONE;
                _panelId = ROOT_ID.MENU;
                _stateStack.Swap(StateFriendPanel_);
                result = StateStack.Result.Continue;
            }
            return result;
        }

        private StateStack.Result StateBGMLoader_()
        {
            StateStack.Result result = StateStack.Result.Yield;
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
            return result;
        }

        private StateStack.Result StateSELoader_()
        {
            StateStack.Result result = StateStack.Result.Yield;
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
            return result;
        }

        /// <summary>
        /// Shows the panel of _panelId with its opening animations (ToMain), waits for a
        /// destination (Main), then waits for the closing animations and hides the panel
        /// (AfterMain): MYPAGE and HOME load their scene, any other id swaps to its panel.
        /// </summary>
        private StateStack.Result StateFriendPanel_()
        {
            StateStack.Result result = StateStack.Result.Yield;
            switch (_sceneId)
            {
                case FriendMenuData.FRIEND_SCENE_MODE.ToMain:
                    _panels[_panelId].SetActive(true);
                    // Tabs are 0 friend list, 2 requests, 4 search; each detail view sits one
                    // above its list.
                    _friendmenudata.TabPosition = _panelId - 1;
                    _animations = _panels[_panelId].GetComponentsInChildren<FriendAnimationController>();
                    foreach (FriendAnimationController animation in _animations)
                    {
                        animation.StartMainContent();
                    }
                    _sceneId = FriendMenuData.FRIEND_SCENE_MODE.Main;
                    break;

                case FriendMenuData.FRIEND_SCENE_MODE.Main:
                    if (root_id != ROOT_ID.NONE)
                    {
                        foreach (FriendAnimationController animation in _animations)
                        {
                            animation.EndMainContent();
                        }
                        _sceneId = FriendMenuData.FRIEND_SCENE_MODE.AfterMain;
                    }
                    break;

                default:
                    foreach (FriendAnimationController animation in _animations)
                    {
                        if (animation.IteenMoveFlag)
                        {
                            return result;
                        }
                    }
                    _panels[_panelId].SetActive(false);
                    _sceneId = FriendMenuData.FRIEND_SCENE_MODE.ToMain;
                    switch (root_id)
                    {
                        case ROOT_ID.MYPAGE:
                            Director.LoadLevel("MyPage", Director.TransitionModes.Transparent, 0.5f, true);
                            _stateStack.Pull();
                            break;
                        case ROOT_ID.HOME:
                            Director.LoadLevel("HomeMenu", 0.5f, true);
                            _stateStack.Pull();
                            break;
                        default:
                            _panelId = root_id;
                            _stateStack.Swap(StateFriendPanel_);
                            break;
                    }
                    result = StateStack.Result.Continue;
                    root_id = ROOT_ID.NONE;
                    break;
            }
            return result;
        }
    }
}
