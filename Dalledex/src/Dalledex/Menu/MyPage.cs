/*
 * Drives the my-page menu scene as a stack of per-frame state functions. Start pushes setup and
 * loading states above _StateAllocation, which stays underneath and dispatches on m_rootState. The
 * top menu, item box, user menu and message box each run as pushed states that advance through
 * _stateStack.Phase and pull themselves when done. Button handlers pass the ClickJudg gate and
 * only set m_rootState. The running top-menu state notices the choice, plays its exit animations
 * and pulls, so the dispatcher can push the chosen screen or load another scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Dalledex.UI;
using Dalledex.Network;

namespace Dalledex.Menu
{
    /// <summary>
    /// MyPage画面を管理クラス.
    /// </summary>
    public class MyPage : SceneDalledexBase, GetInviteUrlListener.IEventListener
    {
        /// <summary>
        /// 現在のMyPage状態.
        /// </summary>
        private enum StateType
        {
            /// <summary>
            /// Set whenever _StateAllocation has dispatched a screen; while it holds, the top menu
            /// waits for input and SceneMove accepts a choice.
            /// </summary>
            NONE,
            /// <summary>
            /// 最初に表示するメニュー.
            /// </summary>
            MY_PAGE_TOP,
            USER_MAIN,
            ITEM_BOX,
            /// <summary>
            /// Reaches _StateAllocation after the top menu has exited, and the dispatcher then
            /// loads NextScene.
            /// </summary>
            OTHER_MY_PAGE,
            /// <summary>
            /// Handled by _stateMyPageTop, which loads NextScene itself; _StateAllocation has no
            /// case for it.
            /// </summary>
            NEXT_HOME,
            /// <summary>
            /// メッセージ.
            /// </summary>
            MESSAGE_BOX,
        };

        public ItemBox m_itemBox = null;                        //MyPage内のItemBox
        public MessageBoxMain m_messageBox = null;              //MyPage内のMessageBox
        public SceneUserMenu m_userMenu = null;                 //MyPage内のUserMenu
        public HomeWebView m_webView = null;                    //WebViewクラス

        private UIRoot _uiRoot;
        public GameObject m_friendRequestCnt = null;
        public QuestAnimationController m_myPageTopRightBt = null;
        public QuestAnimationController m_myPageTopCenterBt = null;
        public QuestAnimationController m_headerAreaController = null;

        /// <summary>
        /// True only while _stateMyPageTop is the running state. Every sub-screen, web view and
        /// review state clears it, which makes ClickJudg reject clicks.
        /// </summary>
        private bool m_stateMyPageTopFlg = false;               //MyPageTopコルーチンフラグ
        #region 定数
        private String ReviewURL = "https://play.google.com/store/apps/details?id=jp.co.miladex.mongeki.android";
        #endregion 定数
        #region 変数
        /// <summary>
        /// Starts at MY_PAGE_TOP, so the first dispatch pushes the top menu.
        /// </summary>
        private StateType m_rootState = StateType.MY_PAGE_TOP;  //現在のMyPage状態を管理
        /// <summary>
        /// Written together with m_rootState by SceneMove and read once the top menu has exited.
        /// </summary>
        private string NextScene;
        /// <summary>
        /// Filled from response.inviteCode by onGetInviteUrl.
        /// </summary>
        private String m_inviteURL = string.Empty;
        #endregion 変数

        #region SE名格納用
        private string _seButtonCancel = "se_button_cancel";
        private string _seButtonDecide = "se_button_decide";
        private string _seButtonSelect = "se_button_select";
        /// <summary>
        /// Cleared before the invite request is sent and set by either listener callback; the
        /// coroutine waits while it is false.
        /// </summary>
        private bool _inviteURLDone = false;    // 招待URL取得終了フラグ

        #endregion SE名格納用

        #region カスタムメソッド
        /// <summary>
        /// MyPage画面のConstructor.
        /// </summary>
        protected override void Awake()
        {
            // Fits the UI root to Director.UIHeight and shows the loading overlay, which
            // _StateSetUp hides once the friend badge is set.
            _uiRoot = transform.GetComponent<UIRoot>();
            if (_uiRoot != null)
            {
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }
            LoadingActivate(1f, true);
        }

        /// <summary>
        /// MyPage画面のInit.
        /// </summary>
        protected override void Start()
        {
            m_stateMyPageTopFlg = false;
            m_rootState = StateType.MY_PAGE_TOP;

            // The three sub-screens start hidden. Their states later treat the object going
            // inactive again as the signal that the screen closed.
            m_itemBox.gameObject.SetActive(false);
            m_userMenu.gameObject.SetActive(false);
            m_messageBox.gameObject.SetActive(false);

            // _StateAllocation is pushed first and never pulls itself, so it stays as the base
            // state that the header, setup, loader and connect states fall back to.
            State.Push(_StateAllocation);        // 状態管理
            State.Push(StateHeaderIn);
            State.Push(_StateSetUp);
            State.Push(StateSELoader_);
            State.Push(StateBGMLoader_);
            State.Push(StateAssetsLoader);
            State.Push(StateConnect);  // サーバーから切っていたら再接続
            State.Push(StateHeaderLoop);
        }
        #endregion カスタムメソッド
        protected override void Update()
        {
            base.Update();
        }
        /// <summary>
        ///BGMのローダー.
        /// </summary>
        private StateStack.Result StateBGMLoader_()
        {
            // Runs in two passes. On its first tick it queues the menu BGM request and pushes
            // StateBGMLoader. When that loader pulls and this state resumes, State.Begin is false,
            // so the track is enqueued to loop and this state pulls itself.
            StateStack.Result r = StateStack.Result.Yield;

            if (State.Begin)
            {
                AddRequestBGM("bgm_mainmenu");
                State.Push(StateBGMLoader);
            }
            else
            {
                var manager = Director.MusicManager;
                manager.Enqueue("bgm_mainmenu", true);
                State.Pull();
            }
            return r;
        }
        private StateStack.Result StateSELoader_()
        {
            StateStack.Result r = StateStack.Result.Yield;

            // Same two-pass shape as the BGM loader: it requests the three button sounds the click
            // handlers play, then pulls once the loader returns.
            if (State.Begin)
            {
                AddRequestSE(_seButtonCancel);
                AddRequestSE(_seButtonDecide);
                AddRequestSE(_seButtonSelect);
                State.Push(StateSELoader);
            }
            else
            {
                State.Pull();
            }
            return r;
        }
        /// <summary>
        /// HomeMenuから来た場合のみ、ヘッダーの演出を再生する.
        /// </summary>
        private StateStack.Result StateHeaderIn()
        {
            StateStack.Result r = StateStack.Result.Yield;

            if (State.Begin)
            {
                // StateHeaderIn and StateHeaderLoop test the same condition in opposite ways, so
                // exactly one of them starts the header animation: the entrance when arriving from
                // HomeMenu, the MyPageLoop clip otherwise.
                if (Director.PrevScene == "HomeMenu")
                {
                    m_headerAreaController.StartMainContent();
                }
                State.Pull();
            }
            return r;
        }
        /// <summary>
        /// 自分に帰ってきた場合のみ、MyPageLoopを再生する.
        /// </summary>
        private StateStack.Result StateHeaderLoop()
        {
            StateStack.Result r = StateStack.Result.Yield;

            if (State.Begin)
            {
                if (Director.PrevScene != "HomeMenu")
                {
                    m_headerAreaController._startAnimation = "MyPageLoop";
                    m_headerAreaController.StartMainContent();
                }
                State.Pull();
            }
            return r;
        }
        /// <summary>
        /// 初期処理を行う.
        /// </summary>
        private StateStack.Result _StateSetUp()
        {
            StateStack.Result r = StateStack.Result.Yield;

            if (State.Begin)
            {
                // 申請中かどうかの値を変更
                var friend = int.Parse(UniqueComponent<gv>.Instance.My.RequestFriendCount);
                // RequestFriendCount is a string and must parse as an integer, because int.Parse
                // throws otherwise. Zero hides the badge; any other value shows the raw string in
                // label_friendCnt.
                if (friend == 0)
                {
                    m_friendRequestCnt.SetActive(false);
                }
                else
                {
                    // 申請中表示
                    var friendLabel = m_friendRequestCnt.transform.FindChild("label_friendCnt").GetComponent<UILabel>();
                    friendLabel.text = UniqueComponent<gv>.Instance.My.RequestFriendCount;
                    m_friendRequestCnt.SetActive(true);
                }
                // Hides the overlay that Awake showed.
                LoadingDeactivate();
                State.Pull();
            }
            return r;
        }
        /// <summary>
        /// MyPageの状態を振り分ける
        /// </summary>
        private StateStack.Result _StateAllocation()
        {
            StateStack.Result r = StateStack.Result.Yield;

            switch (m_rootState)
            {
                // Each screen case resets m_rootState to NONE before pushing, so the next click
                // can record a new choice. The pushed state sets MY_PAGE_TOP when it closes, and
                // this switch then pushes the top menu again.
                case StateType.ITEM_BOX:
                    m_rootState = StateType.NONE;
                    _stateStack.Push(_stateItemBox);
                    break;

                case StateType.USER_MAIN:
                    m_rootState = StateType.NONE;
                    _stateStack.Push(_stateUserMenu);
                    break;

                case StateType.MY_PAGE_TOP:
                    m_rootState = StateType.NONE;
                    _stateStack.Push(_stateMyPageTop);
                    break;

                // MESSAGE_BOX is left as is here; _stateMessage sets MY_PAGE_TOP when it closes.
                case StateType.MESSAGE_BOX:
                    _stateStack.Push(_stateMessage);
                    break;

                case StateType.OTHER_MY_PAGE:
                    // SceneMove records HomeMenu as NEXT_HOME, so this branch handles the other
                    // scenes chosen from the menu.
                    if (NextScene != "HomeMenu")
                    {
                        Director.LoadLevel(NextScene, Director.TransitionModes.None, 0.5f, true);
                    }
                    break;
            }
            return r;
        }

        /// <summary>
        /// MyPageTopを管理.
        /// </summary>
        private StateStack.Result _stateMyPageTop()
        {
            StateStack.Result r = StateStack.Result.Yield;
            // Set on every tick so ClickJudg can tell that the top menu is the running state.
            m_stateMyPageTopFlg = true;

            // Phase 0 starts both button entrance animations and moves on at the next tick. Phase
            // 1 is the idle phase in which ClickJudg lets clicks through.
            if (_stateStack.Phase == 0)
            {
                m_myPageTopCenterBt.StartMainContent();
                m_myPageTopRightBt.StartMainContent();
                _stateStack.Phase++;
            }

            else if (_stateStack.Phase == 1)
            {
                // A click has stored a non-NONE choice, so the exit animations play. NEXT_HOME
                // loads the home scene right away instead of returning to the dispatcher.
                if (m_rootState != StateType.NONE)
                {
                    m_myPageTopCenterBt.EndMainContent();
                    m_myPageTopRightBt.EndMainContent();
                    _stateStack.Phase++;
                    if (m_rootState == StateType.NEXT_HOME)
                    {
                        Director.LoadLevel(NextScene, 0.5f);
                    }
                }
            }

            else if (_stateStack.Phase == 2)
            {
                // Pulls only after both controllers report that their animations have finished, so
                // the next screen does not appear over the exiting buttons.
                if (!m_myPageTopCenterBt.IteenMoveFlag && !m_myPageTopRightBt.IteenMoveFlag)
                {
                    _stateStack.Pull();
                }
            }
            return r;
        }
        /// <summary>
        /// ItemBoxを管理.
        /// </summary>
        private StateStack.Result _stateItemBox()
        {
            StateStack.Result r = StateStack.Result.Yield;
            m_stateMyPageTopFlg = false;

            // Phase 1 waits until the item box hides its own GameObject. Phase 2 restores
            // MY_PAGE_TOP and pulls, handing control back to _StateAllocation.
            if(_stateStack.Phase == 0){
                m_itemBox.StartItemBox();
                _stateStack.Phase += 1;

            } else if(_stateStack.Phase == 1){
                if(!m_itemBox.gameObject.activeSelf){
                    _stateStack.Phase += 1;
                }

            } else if(_stateStack.Phase == 2){
                m_rootState = StateType.MY_PAGE_TOP;
                _stateStack.Pull();
            }

            return r;
        }

        /// <summary>
        /// UserMenuを管理.
        /// </summary>
        private StateStack.Result _stateUserMenu()
        {
            StateStack.Result r = StateStack.Result.Yield;
            m_stateMyPageTopFlg = false;

            // Same three phases as the item box, keyed on the user menu object going inactive.
            if(_stateStack.Phase == 0){
                m_userMenu.StartUserMenu();
                _stateStack.Phase += 1;

            } else if(_stateStack.Phase == 1){
                if(!m_userMenu.gameObject.activeSelf){
                    _stateStack.Phase += 1;
                }

            } else if(_stateStack.Phase == 2){
                m_rootState = StateType.MY_PAGE_TOP;
                _stateStack.Pull();

            }
            return r;
        }

        /// <summary>
        /// WebViewを管理
        /// </summary>
        private StateStack.Result _stateWebView()
        {
            StateStack.Result r = StateStack.Result.Yield;
            m_stateMyPageTopFlg = false;

            // Stays on top until the web view reports that it is closed. Because it clears
            // m_stateMyPageTopFlg, clicks are rejected meanwhile, and it leaves m_rootState alone.
            if (_stateStack.Phase == 0 && !m_webView.webViewState)
            {
                _stateStack.Pull();
            }

            return r;
        }

        /// <summary>
        /// アプリ内メッセージを管理
        /// </summary>
        private StateStack.Result _stateMessage()
        {
            StateStack.Result r = StateStack.Result.Yield;
            m_stateMyPageTopFlg = false;

            // Phase 0 opens the message box with a callback that ignores its result. Phase 1
            // detects closing from the box object going inactive, and phase 2 restores
            // MY_PAGE_TOP.
            if (_stateStack.Phase == 0)
            {
                // メッセージ取得
                m_messageBox.StartMessageBox(delegate(int resultData)
                {
                    return;
                });
                _stateStack.Phase += 1;

            }
            else if (_stateStack.Phase == 1)
            {
                if (!m_messageBox.gameObject.activeSelf)
                {
                    _stateStack.Phase += 1;
                }

            }
            else if (_stateStack.Phase == 2)
            {
                m_rootState = StateType.MY_PAGE_TOP;
                _stateStack.Pull();
            }
            return r;
        }


        /// <summary>
        /// やさしいレビューに誘導するページへ
        /// </summary>
        private StateStack.Result _stateReview()
        {
            StateStack.Result r = StateStack.Result.Yield;
            m_stateMyPageTopFlg = false;

            if (_stateStack.Phase == 0)
            {
                // Phase is advanced before the half-second wait state is pushed. When that wait
                // pulls, this state resumes in phase 1, opens ReviewURL once and pulls.
                _stateStack.Phase++;
                PushStateWaitForDeltaSeconds(0.5f);
            }
            else if (_stateStack.Phase == 1)
            {
                Application.OpenURL(ReviewURL);
                _stateStack.Pull();
            }
            return r;
        }

        /// <summary>
        /// 招待URL取得リクエスト処理.
        /// </summary>
        /// <param name="callback"> 取得成功後に呼び出されるコールバック. 引数はサーバーとの通信で発生したエラーコード. </param>
        /// <returns> エンジン用にCoroutineを返します。 </returns>
        private IEnumerator GetInviteUrlCoroutine(Action<ErrorCode> callback)
        {
            GameHelper.Log("tutorial request start.");

            // 事前処理
            _inviteURLDone = false;

            // サーバリクエスト
            ClearServerError();
            // ClearServerError runs first, so the callback reports only this request's error.
            // Passing this object as the listener routes the reply to onGetInviteUrl or
            // onGetInviteUrlFailed.
            RequestHelper.getInviteUrl(this);

            // レスポンス待ち
            yield return StartCoroutine(CoroutineTimeOut(() => { return _inviteURLDone == false; }));

            // コールバック実行
            callback(_lastServerError);
        }

        /// <summary>
        /// 招待URLの取得に成功したときに呼ばれます。
        /// </summary>
        /// <param name="response"> 通信結果のレスポンス. </param>
        public void onGetInviteUrl(GetInviteUrlResponse response)
        {
            _inviteURLDone = true;
            m_inviteURL = response.inviteCode;
        }

        /// <summary>
        /// 通信失敗.
        /// </summary>
        /// <param name="errorCode"> エラーコード </param>
        public void onGetInviteUrlFailed(int errorCode)
        {
            // The error is stored before the flag is set, so the waiting coroutine's callback
            // reads it.
            SetServerError((ErrorCode)errorCode);
            _inviteURLDone = true;
        }
        private bool ClickJudg()
        {
            // Returns true when a click must be ignored, which is every time except while the
            // top-menu state runs in phase 1. The handlers return when it is true.
            bool r = false;
            if (m_stateMyPageTopFlg && _stateStack.Phase == 1)
            {
            }
            else
            {
                r = true;
            }
            return r;
        }

        private void SceneMove(string _scene)
        {
            // Only the first choice while the top menu is idle counts. Later calls find
            // m_rootState already set and do nothing, not even play a sound. HomeMenu becomes
            // NEXT_HOME, which the top-menu state loads itself; anything else becomes
            // OTHER_MY_PAGE for the dispatcher.
            if (m_rootState == StateType.NONE)
            {
                Director.SoundManager.Play(_seButtonDecide);
                if(_scene == "HomeMenu")
                {
                    m_rootState = StateType.NEXT_HOME;
                    NextScene = _scene;
                }
                else{
                    m_rootState = StateType.OTHER_MY_PAGE;
                    NextScene = _scene;
                }
            }
        }

        public void OnClickNotice()
        {
            if(ClickJudg())
            {
                return;
            }
            // WebViewを表示する
            ShowWebView(HomeWebView.WebType.NOTICE);
            Director.SoundManager.Play(_seButtonDecide);
        }

        public void OnClickFriend()
        {
            if(ClickJudg())
            {
                return;
            }
            SceneMove("FriendMenu");
        }

        public void OnClickUserMenu()
        {
            if(ClickJudg())
            {
                return;
            }
            // Sets the choice directly, without SceneMove's NONE check. The top menu picks it up
            // in phase 1 and exits before the user menu is pushed.
            m_rootState = StateType.USER_MAIN;
            Director.SoundManager.Play(_seButtonDecide);
        }

        public void OnClickItem()
        {
            if(ClickJudg())
            {
                return;
            }
            m_rootState = StateType.ITEM_BOX;
            Director.SoundManager.Play(_seButtonDecide);
        }

        public void OnClickOption()
        {
            if(ClickJudg())
            {
                return;
            }
            SceneMove("OptionMenu");
        }

        public void OnClickShake()
        {
            if(ClickJudg())
            {
                return;
            }
            // Takes the first space-separated word after the "Android OS " prefix and splits it on
            // dots. For example, "Android OS 2.2.1 ..." gives "2.2.1", so major 2 and minor 2.
            string deviceOsVersion = UnityEngine.SystemInfo.operatingSystem.Replace( "Android OS ", string.Empty );
            deviceOsVersion = deviceOsVersion.Split( new char[]{' '} )[0];
            string[] osSplitText = deviceOsVersion.Split( new char[]{'.'} );
            // Strings with no dot or non-numeric parts, for example on non-Android platforms,
            // skip the version check.
            int osMajorVersion;
            int osMinorVersion;
            if ( osSplitText.Length < 2 || !int.TryParse( osSplitText[0], out osMajorVersion ) || !int.TryParse( osSplitText[1], out osMinorVersion ) )
            {
                SceneMove("ShakeMenu");
                return;
            }
            // Any version below 2.3 shows the MyPageShakeAndroid dialog at width 530 and stays on
            // this page. For example, 2.2 fails the minor < 3 check below, while 4.0 passes both
            // checks and moves to ShakeMenu.
            if ( osMajorVersion < 2 )
            {
                // Android 2.1だとAssertionがおきロードできるろくな画面がないのでやめとく。
                _dialog.Width = 530;
                PushStateDialog ("MyPageShakeAndroid", false);
                return;
            }
            else if ( osMajorVersion == 2 && osMinorVersion < 3 )
            {
                _dialog.Width = 530;
                PushStateDialog ("MyPageShakeAndroid", false);
                return;
            }
            SceneMove("ShakeMenu");
        }

        public void OnClickHelp()
        {
            if(ClickJudg()){
                return;
            }
            ShowWebView(HomeWebView.WebType.HELP);
            Director.SoundManager.Play(_seButtonDecide);
        }

        //やさしいレビューへ
        public void OnClickReview()
        {
            if(ClickJudg())
            {
                return;
            }
            // Pushed over the running top-menu state; _stateReview clears the top-menu flag, so
            // clicks stay blocked until it pulls.
            State.Push(_stateReview);
            Director.SoundManager.Play(_seButtonDecide);
        }

        public void OnClickBingo()
        {
            if(ClickJudg())
            {
                return;
            }
            SceneMove("BingoMenu");
        }

        public void OnClickTakeOverId()
        {
            if(ClickJudg())
            {
                return;
            }
            SceneMove("TransferMenu");
        }

        public void OnClickMessageBox()
        {
            if(ClickJudg())
            {
                return;
            }
            m_rootState = StateType.MESSAGE_BOX;
            Director.SoundManager.Play(_seButtonDecide);
        }

        public void OnClickHome()
        {
            if(ClickJudg())
            {
                return;
            }
            // The header exit animation starts here because SceneMove only records the choice; the
            // scene loads later in _stateMyPageTop.
            m_headerAreaController.EndMainContent();
            SceneMove("HomeMenu");
        }

        public void OnClickHints()
        {
            if(ClickJudg())
            {
                return;
            }

            ShowWebView(HomeWebView.WebType.HINTS);
            Director.SoundManager.Play(_seButtonDecide);
        }

        /// <summary>
        /// Opens the page, then pushes _stateWebView, which holds until the view closes.
        /// </summary>
        private void ShowWebView(HomeWebView.WebType type)
        {
            m_webView.ShowWebView(type);
            State.Push(_stateWebView);
        }

        /// <summary>
        /// 最後のサーバーエラーに応じたエラー時の処理を返す.
        /// </summary>
        public ErrorDealings GetMainBaseErrorDealing()
        {
            return GetErrorDealing(_lastServerError);
        }

        /// <summary>
        /// エラーダイアログの終了待ち.
        /// </summary>
        public bool GetDialogEnd()
        {
            // True when there is no dialog or it already holds a result other than None; callers
            // poll it to wait for the error dialog to close.
            if (_dialog == null)
            {
                return true;
            }
            if (_dialog.Result != DialogCommon.Results.None)
            {
                return true;
            }
            return false;
        }
    }
}
