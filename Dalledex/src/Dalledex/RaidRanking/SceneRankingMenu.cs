/*
 * Runs the raid ranking scene as a chain of state functions on the base class's state stack. Start
 * queues the loaders. StateStartDataLoad waits for login and plays the menu BGM.
 * StateRankingDataLoad then requests the first ranking list and polls RankingMenuData.ServerLoaded
 * before pushing the list screen. The list screen (StateRaidRanking_) and the party detail screen
 * (StateDetail_) both run the same cycle: play entry animations, wait for root_id to leave NONE,
 * play exit animations, then swap state or load another level. Every write to root_id here sets it
 * to NONE, so a screen leaves its waiting phase only once a caller sets another value.
 */
using System.Collections.Generic;
using Dalledex.Engine;
using Dalledex.Network;
using Dalledex.Raid;
using Dalledex.Webview;
using UnityEngine;

namespace Dalledex.RaidRanking
{
    public class SceneRankingMenu : SceneDalledexBase
    {
        /// <summary>
        /// ランキングメニューのRoot切り替え用
        /// </summary>
        public enum Ranking_ROOT_ID
        {
            /// <summary>
            /// Stored in root_id as ints. NONE (5) is the idle value that the waiting phases of
            /// both screen states compare against.
            /// </summary>
            RANKING_MENU = 0,   //ランキングコンテンツ
            RANKING = 1,        //ランキングリスト
            DETAILS = 2,        //パーティ詳細
            RAID = 3,           //レイドホーム
            HOME = 4,           //ホーム
            NONE = 5            //動いてない
        }
        /// <summary>
        /// Looked up by name and hidden in Awake. Only the ranking list and detail roots are shown
        /// again, by the two screen states.
        /// </summary>
        private GameObject _rankingmenu_root;       //一覧含むその他全て
        private GameObject _rankingmenu_ranking;    //ランキング一覧
        private GameObject _rankingmenu_detail;     //ランキング詳細
        /// <summary>
        /// Backing store for root_id. It holds the pending screen request as a Ranking_ROOT_ID
        /// value cast to int.
        /// </summary>
        private int _ranking_next_root_id;          //次回起動結果

        private RankingMenuData _rankingmenudata;   //超過ダメージ一覧データ
        private AssetsController _assetsPool;       //モンスターのプレハブデータ
        /// <summary>
        /// IDs queued for MonsterObjLoad. StateDetail_ adds the selected leader's model ID, and
        /// StateMonsterDataLoader_ empties the list after loading.
        /// </summary>
        public List<string> _monsterIdList = new List<string>();

        /// <summary>
        /// 超過ダメージ一覧用シーンのモード
        /// </summary>
        public enum SCENE_MODE
        {
            FadeIn,
            MainLoop,
            FadeOut
        };

        /// <summary>
        /// Set false by MonsterObjLoad and true once prefabs reach the asset pool, or set directly
        /// when no ranking is selected. It gates the detail screen and the list header's entry
        /// animation.
        /// </summary>
        private bool _monsterLoadFlag;              //モンスターのデータを読み込んだかのフラグ
        public UIRoot _uiRoot;

        /// <summary>
        /// Set in the FadeIn step of both loading states. StateDetail_ requires it before showing
        /// the detail screen.
        /// </summary>
        private bool _assetbundleLoadFlag;          //アセットバンドルを読み込んだかのフラグ

        /// <summary>
        /// Shared by StateStartDataLoad and StateRankingDataLoad. It starts at FadeIn, the enum
        /// default. Each state sets it back to FadeIn before handing over, so the next state begins
        /// with its own FadeIn step.
        /// </summary>
        private SCENE_MODE _sceneId;
        /// <summary>
        /// List-screen controllers, fetched by child name in phase 0 of StateRaidRanking_.
        /// StateDetail_'s exit step also polls _mainContent, _mainHomeBtn and _mainHeader.
        /// </summary>
        private RaidAnimationController _mainContent;
        private RaidAnimationController _mainHomeBtn;       //ルームに戻るボタン
        private RaidAnimationController _mainBackBtn;       //メインに戻るボタン
        private RaidAnimationController _mainHeader;        //ランキングの見出し

        private RaidAnimationController _mainDispSortBtn;       //並び替えボタン
        private RaidAnimationController _mainPosSortBtn;        //並び替えボタン

        private RaidAnimationController _navicontent;
        /// <summary>
        /// Detail-screen controllers, fetched in phase 0 of StateDetail_ only when both load flags
        /// are set.
        /// </summary>
        private RankingAnimationController _rmainContent;
        private RankingAnimationController _rmainBackBtn;
        /// <summary>
        /// Stored by SetErrorCode and read by ErrorCodeCheck and SetErrorCodeDialog. Nothing here
        /// resets it.
        /// </summary>
        private ErrorCode _severErrorCode;

        #region --Webview--
        private GameObject _webview;        //WebView本体
        /// <summary>
        /// Fetched in Awake and again in ShowWebView_. Phase 1 of StateRaidRanking_ reads its
        /// ShowWebViewFlag to decide when to hide _webview.
        /// </summary>
        private WindowAnimation wa;
        #endregion

        /// <summary>
        /// While true, ErrorCodeCheck waits for the server response. It clears this flag once the
        /// data has loaded.
        /// </summary>
        public bool ServerErrorCheck
        { get{ return _serverErrorCheck; } set { _serverErrorCheck = value; } }
        private bool _serverErrorCheck;

        #region --SE&BGM--

        /// <summary>
        /// Asset names requested by the SE and BGM loader states. _bgmMenu is also played, looping,
        /// when StateStartDataLoad finishes.
        /// </summary>
        const string _bgmMenu = "bgm_mainmenu";
        const string _seButtonCancel = "se_button_cancel";
        const string _seButtonDecide = "se_button_decide";
        const string _seButtonSelect = "se_button_select";
        const string _seCountUp = "se_countup";
        #endregion SE&BGM

        /// <summary>
        /// Webviewの表示
        /// </summary>
        public void ShowWebView_()
        {
            // The web view is activated before the lookups below, since GameObject.Find skips
            // inactive objects.
            _webview.SetActive(true);

            WebViewContets _webViewScript = GameObject.Find("WebViewContents").GetComponent<WebViewContets>();

            GameHelper.Log(_rankingmenudata.OpenURL);

            // The URL is built in four steps: replace the [OS] placeholder, remove every WV_
            // occurrence, prepend the HTML base URL and a slash, then append the UUID query
            // string. For example, an OpenURL of WV_rank/[OS]/top.html becomes the base URL +
            // /rank/and/top.html + the query string.
            string _OS_Text = string.Empty;
            _OS_Text = "and";
            string _html_Url = _rankingmenudata.OpenURL.Replace("[OS]", _OS_Text);
            _html_Url = _html_Url.Replace("WV_", string.Empty);

            string _html_Url_NOQ = GameConfig.HTML_Base_Url + "/";
            string _html_Url_NOD = _html_Url_NOQ + _html_Url;

            string _D_Html_Url = _html_Url_NOD + GameConfig.getQueryStringWithUUID();

            GameHelper.Log(_D_Html_Url);

            _webViewScript.WebURL = _D_Html_Url;

            // The window is shown with its mask. Once the window stops reporting itself as shown,
            // StateRaidRanking_ deactivates _webview again.
            wa =GameObject.Find("WebViewWindow").GetComponent<WindowAnimation>();

            wa.SetMaskDisp(true);
            wa.ShowAnim();
        }

        /// <summary>
        /// アタッチされていないコンポーネントを呼ぶ
        /// </summary>
        protected override void Awake()
        {
            //UIのサイズの初期化
            if (_uiRoot != null)
            {
                // Makes the UI root fit by height, using the Director's UI height.
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }
            // These objects and the web view window are found while still active, because
            // GameObject.Find does not return inactive objects. They are hidden only after the
            // lookups.
            _rankingmenu_root = GameObject.Find("RaidMenuRoot");
            _rankingmenu_ranking = GameObject.Find("RaidMenuRanking");
            _rankingmenu_detail = GameObject.Find("MonsterDetails");
            _webview = GameObject.Find("WebView");

            wa = GameObject.Find("WebViewWindow").GetComponent<WindowAnimation>();

            //WebViewの初期化
            _webview.SetActive(false);

            //非表示にする
            _rankingmenu_root.SetActive(false);
            _rankingmenu_ranking.SetActive(false);
            _rankingmenu_detail.SetActive(false);

            // Starts with no pending screen request.
            root_id = (int)Ranking_ROOT_ID.NONE;

            _rankingmenudata = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
             //アセットプールを取得
            _assetsPool = SingletonBase<AssetsController>.Instance;

            //モンスターIDのリストの初期化
            _monsterIdList.Clear();

            // Loading stays visible through startup. The list screen turns it off on entry, and
            // ErrorCodeCheck turns it off once a response arrives.
            LoadingActivate(1.0f, true);
        }

        /// <summary>
        /// エラーコードをセットする
        /// </summary>
        /// <param name="code">サーバーから取得したエラーコード</param>
        public void SetErrorCode(ErrorCode code)
        {
            _severErrorCode = code;
        }

        /// <summary>
        /// SetErrorCodeでセットされたのエラーコードを無効にして
        /// ダイアログを出さないように
        /// </summary>
        public void SetErrorCodeCrear()
        {
            // Clears the base class's stored server error. _severErrorCode itself keeps its value.
            ClearServerError(true);
        }

        /// <summary>
        /// エラーコードの反映を行う
        /// その後、エラーダイアログを出現
        /// </summary>
        public void SetErrorCodeDialog()
        {
            // The phase is set to 0 before the connection-error state is pushed with the stored
            // code.
            State.Phase = 0;
            SetServerError(_severErrorCode);
            State.Push(StateConnectionError);
        }

        /// <summary>
        /// メインメニューのベースのエラー処理をクラスを受け取る
        /// </summary>
        /// <returns>メインのエラー処理の種類(ErrorDealings)</returns>
        public ErrorDealings GetMainBaseErrorDealing()
        {
            // Reads the base class's _lastServerError, not _severErrorCode.
            return GetErrorDealing(_lastServerError);
        }

        #region --サーバーエラー確認--
        /// <summary>
        /// サーバーからのデータ受信チェック＆データの格納対応
        /// </summary>
        /// <returns>
        /// 表示データ取得を返す
        /// true:完了 false:未完
        /// </returns>
        private bool ErrorCodeCheck()
        {
            // Returns true at once when no check is pending. While a check is pending, it returns
            // false on each call until ServerLoaded is true. It then hides loading, clears the
            // flag, and returns true only for Error_None. Any other code resets root_id to NONE
            // and opens the error dialog, still returning false.
            if (ServerErrorCheck)
            {
                if (_rankingmenudata.ServerLoaded)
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
                    }
                }

                return false;
            }
            return true;
        }
        #endregion

        #region --Loadingの動作--

        /// <summary>
        /// ローディングを起動する。
        /// </summary>
        public void SetLoadActive()
        {
            // Same call as Awake's, but with 0.0f rather than 1.0f as the first argument.
            LoadingActivate(0.0f, true);
        }

        /// <summary>
        /// ローディングを非起動させる。
        /// </summary>
        public void SetLoadDeactivate()
        {
            LoadingDeactivate();
        }
        #endregion

        #region --ダイアログ--
        /// <summary>
        /// 画面上にダイアログがない場合終了フラグ
        /// もしくは選択された場合終了
        /// </summary>
        public bool GetDialogEnd()
        {
            //ダイアログのインスタンスがわいない場合終了
            if (_dialog == null)
            {
                // No dialog instance counts as finished.
                return true;
            }
            //選択済みなら終了
            if (_dialog.Result != DialogCommon.Results.None)
            {
                // Any result other than None means a choice was made.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 表示されている状態ならtrueを返す
        /// 閉じられかけてたら、falseを返して閉じているのを気づけるように
        /// </summary>
        public bool GetDialogOpenEnd()
        {
            //ダイアログのインスタンスがわいない場合終了
            if (_dialog == null)
            {
                // With no dialog this also returns true, so it cannot tell a missing dialog from
                // an open one. The two methods differ only once a dialog exists.
                return true;
            }
            //未選択なら表示中
            if (_dialog.Result == DialogCommon.Results.None)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region --ランキングメニューの起動を---
        /// <summary>
        /// ルートを切り替える
        /// </summary>
        public int root_id
        {
            get { return _ranking_next_root_id; }
            set
            {
                // Assigning the current value changes nothing. The waiting phases react only to
                // values other than NONE.
                if (_ranking_next_root_id != value)
                {
                    _ranking_next_root_id = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// レイド超過ダメージ一覧表示をスタートする
        /// </summary>
        protected override void Start()
        {
            // Five states are pushed in this order. Each loader wrapper pulls itself when done,
            // and StateStartDataLoad later pulls itself and pushes StateRankingDataLoad.
            State.Push(StateStartDataLoad);
            State.Push(StateSELoader_);
            State.Push(StateBGMLoader_);
            State.Push(StateAssetsLoader);
            State.Push(StateConnect);
        }

        #region --データを取得して超過ダメージ一覧--
        /// <summary>
        /// ランキングメニューシーン開始時のデータをロード
        /// </summary>
        private StateStack.Result StateStartDataLoad()
        {
            GameHelper.Log("StateStartDataLoad");

            StateStack.Result r = StateStack.Result.Yield;
            switch (_sceneId)
            {
                case SCENE_MODE.FadeIn:
                    // Stays in FadeIn, yielding on each call, until the Director reports a login.
                    if (Director.IsLoggedIn == false)
                    {
                        return r;
                    }

                    // Then marks asset bundles as loaded and switches to MainLoop for the next
                    // call.
                    _assetbundleLoadFlag = true;
                    _sceneId = SCENE_MODE.MainLoop;
                    break;
                case SCENE_MODE.MainLoop:

                    // Reset before handing off, because StateRankingDataLoad reads the same field
                    // and must start at FadeIn to send its request.
                    _sceneId = SCENE_MODE.FadeIn;

                    r = StateStack.Result.Continue;

                    root_id = (int)Ranking_ROOT_ID.NONE;

                    // This state is pulled before the ranking loader is pushed, so the loader
                    // replaces it rather than sitting above it.
                    _stateStack.Pull();
                    //BGMを鳴らす
                    Director.MusicManager.Play(_bgmMenu, true, 1.0f);
                    _stateStack.Push(StateRankingDataLoad);
                    break;
                default:
                    break;
            }
            return r;
        }

        private StateStack.Result StateBGMLoader_()
        {
            GameHelper.Log("StateBGMLoader_");

            StateStack.Result result = StateStack.Result.Yield;
            // On the first call it requests the menu BGM and pushes the base BGM loader. When
            // control returns (Begin is false), it plays the BGM, looping at 1.0, and pulls
            // itself.
            if (State.Begin)
            {
                //BGM読み込みのリクエストを投げる
                AddRequestBGM(_bgmMenu);
                //push前後のデータが必要ないならセッションを貼らなくて良い
                State.Push(StateBGMLoader);
            }
            else
            {
                //BGMの鳴動
                Director.MusicManager.Play(_bgmMenu, true, 1.0f);
                //pushしたらpullして終わり
                State.Pull();
            }
            return result;
        }

        /// <summary>
        /// SEの初期化
        /// </summary>
        private StateStack.Result StateSELoader_()
        {
            GameHelper.Log("StateSELoader_");

            StateStack.Result result = StateStack.Result.Yield;
            // Four SE assets are requested on the first call and loaded by the pushed
            // StateSELoader. On return this wrapper only pulls itself.
            if (State.Begin)
            {
                //8Bit SEの読み込み
                AddRequestSE(_seButtonCancel);
                AddRequestSE(_seButtonDecide);
                AddRequestSE(_seButtonSelect);
                AddRequestSE(_seCountUp);
                State.Push(StateSELoader);
            }
            else
            {
                //pushしたらpullして終わり
                State.Pull();
            }
            return result;
        }
        /// <summary>
        /// ランキングのデータを読み込む
        /// </summary>
        private StateStack.Result StateRankingDataLoad()
        {
            GameHelper.Log("StateRankingDataLoad");

            StateStack.Result r = StateStack.Result.Yield;
            switch (_sceneId)
            {
                case SCENE_MODE.FadeIn:
                    _assetbundleLoadFlag = true;
                    // The first-ranking request is sent once, since FadeIn moves to MainLoop in
                    // the same call.
                    _rankingmenudata.OnServerFirstRankingListConnector_();
                    _sceneId = SCENE_MODE.MainLoop;
                    break;
                case SCENE_MODE.MainLoop:
                    // Polls ServerLoaded on each call. The list screen is pushed only after the
                    // response, so its phase 0 finds ServerLoaded already true.
                    if (_rankingmenudata.ServerLoaded == true)
                    {
                        _sceneId = SCENE_MODE.FadeIn;

                        r = StateStack.Result.Continue;

                        root_id = (int)Ranking_ROOT_ID.NONE;

                        _stateStack.Pull();

                        //ランキングの表示状態へ
                        _stateStack.Push(StateRaidRanking_);
                    }
                    break;
                default:
                    break;
            }

            return r;
        }
        #endregion

        /// <summary>
        /// モンスターデータのリクエスト
        /// </summary>
        public void MonsterObjLoad()
        {
            // Clears the flag so StateDetail_ waits. It then replaces any earlier unit requests
            // with one per queued ID and pushes the loader wrapper. With an empty ID list, no unit
            // request is added.
            _monsterLoadFlag = false;
            //モンスターのプレハブのリクエストを投げる
            _requestUnits.Clear();

            foreach (string s in _monsterIdList)
            {
                AddRequestUnit(s);
            }

            State.Push(StateMonsterDataLoader_);
        }

        /// <summary>
        /// モンスターデータ読み込みシーン
        /// </summary>
        protected StateStack.Result StateMonsterDataLoader_()
        {
            StateStack.Result result = StateStack.Result.Yield;
            if (State.Begin)
            {
                // Clears the state cache before the base StateMonsterLoader runs.
                _stateCache.ClearResources();
                //実際にリソースをロードする
                State.Push(StateMonsterLoader);
            }
            else
            {
                // On return, the asset pool's monster prefab list is replaced by the units just
                // cached, so it holds only this load's prefabs.
                _assetsPool.MonsterPrefabs.Clear();
                _assetsPool.MonsterPrefabs.AddRange(CachedUnits);
                CachedUnits.Clear();

                _monsterLoadFlag = true;
                // Emptied so the next detail entry queues only its own leader.
                _monsterIdList.Clear();

                //ダウンロード終了でプルして終わる
                State.Pull();
            }
            return result;
        }

        /// <summary>
        /// ランキング一覧
        /// </summary>
        private StateStack.Result StateRaidRanking_()
        {
            StateStack.Result r = StateStack.Result.Yield;

            //終了判定ではないのに終了フラグを返してしまうのでマニュアルでローディング解除
            if (State.Begin)
            {
                LoadingDeactivate();
            }

            switch (_stateStack.Phase)
            {
                case 0:
                    // The list root is activated before the child lookups. The controllers are
                    // fetched again each time phase 0 runs, including after returning from
                    // details.
                    _rankingmenu_ranking.SetActive(true);
                    _mainHomeBtn = _rankingmenu_ranking.transform.FindChild("MainHomeBtn").gameObject.GetComponent<RaidAnimationController>();
                    _mainBackBtn = _rankingmenu_ranking.transform.FindChild("MainBackBtn").gameObject.GetComponent<RaidAnimationController>();
                    _mainHeader = GameObject.Find("MainHeader").gameObject.GetComponent<RaidAnimationController>();
                    _mainContent = _rankingmenu_ranking.transform.FindChild("MainContent").gameObject.GetComponent<RaidAnimationController>();
                    _navicontent = _rankingmenu_ranking.transform.FindChild("NaviContents").gameObject.GetComponent<RaidAnimationController>();


                    _mainDispSortBtn = _rankingmenu_ranking.transform.FindChild("MainDispSortBtn").gameObject.GetComponent<RaidAnimationController>();
                    _mainPosSortBtn = _rankingmenu_ranking.transform.FindChild("MainPosSortBtn").gameObject.GetComponent<RaidAnimationController>();

                    // Entry animations start, and the phase moves to 1, only when ServerLoaded is
                    // true; otherwise phase 0 repeats on the next call. The header animates in
                    // only if monster prefabs are loaded, so on the first visit, while the flag is
                    // still false, it is skipped.
                    if (_rankingmenudata.ServerLoaded == true)
                    {
                        _mainContent.StartMainContent();
                        _mainHomeBtn.StartMainContent();
                        _mainBackBtn.StartMainContent();
                        if (_monsterLoadFlag == true)
                        {
                            _mainHeader.StartMainContent();
                        }
                        _navicontent.StartMainContent();
                        _mainDispSortBtn.StartMainContent();
                        _mainPosSortBtn.StartMainContent();

                        _stateStack.Phase = 1;
                    }
                    break;
                case 1:
                    // Hides the web view object once its window no longer reports being shown.
                    if (wa.ShowWebViewFlag == false)
                    {
                        _webview.SetActive(false);
                    }

                    //もし、終了条件になったのならば・・・
                    if (root_id != (int)Ranking_ROOT_ID.NONE)
                    {
                        _stateStack.Phase = 2;
                        _mainContent.EndMainContent();
                        _mainHomeBtn.EndMainContent();
                        _mainBackBtn.EndMainContent();
                        // The header's exit animation is skipped when heading to the raid home.
                        if (root_id != (int)Ranking_ROOT_ID.RAID)
                        {
                            _mainHeader.EndMainContent();
                        }
                        _navicontent.EndMainContent();
                        _mainDispSortBtn.EndMainContent();
                        _mainPosSortBtn.EndMainContent();
                    }
                    break;
                default:
                    // Phase 2 and later wait until the content, home button and header stop
                    // moving. The back button, navi and sort buttons are not polled.
                    if (_mainContent.IteenMoveFlag == false && _mainHomeBtn.IteenMoveFlag == false && _mainHeader.IteenMoveFlag == false)
                    {
                        _rankingmenu_ranking.SetActive(false);
                        //値を元に処理を切り分けていく
                        //状態状態関数の切り替えを行うことができる
                        switch (root_id)
                        {
                            // DETAILS swaps this state for StateDetail_. RAID and HOME start a 0.5
                            // level load and pull this state. Any other value, RANKING included,
                            // only resets root_id below.
                            case (int)Ranking_ROOT_ID.DETAILS:    //パーティ詳細
                                _stateStack.Swap(StateDetail_);
                                break;
                            case (int)Ranking_ROOT_ID.RAID:       //レイドホーム
                                Director.LoadLevel("RaidMenu", 0.5f, true);

                                _stateStack.Pull();
                                break;
                            case (int)Ranking_ROOT_ID.HOME:       //ホーム
                                Director.LoadLevel("HomeMenu", 0.5f, true);

                                _stateStack.Pull();
                                break;
                            default:
                                break;
                        }

                        r = StateStack.Result.Continue;
                        //ループを防止したいので、値を初期値に戻しておく
                        root_id = (int)Ranking_ROOT_ID.NONE;
                    }
                    break;
            }

            return r;
        }

        /// <summary>
        /// パーティ詳細
        /// </summary>
        private StateStack.Result StateDetail_()
        {
            StateStack.Result r = StateStack.Result.Yield;

            if (State.Begin)
            {
                // On entry with a selection, the first entry's leader model ID is queued, so the
                // selection needs at least one entry. MonsterObjLoad then pushes the loader, and
                // Yield is returned, so the phases run only after the loader pulls itself. With no
                // selection, the flag is set directly.
                if (_rankingmenudata.SelectRanking != null)
                {
                    _monsterIdList.Add(_rankingmenudata.SelectRanking[0].LeaderMonsterModelId);
                    MonsterObjLoad();
                    return r;
                }
                else
                {
                    _monsterLoadFlag = true;
                }
            }

            switch (_stateStack.Phase)
            {
                case 0:
                    // Phase 0 runs once. It moves to phase 1 whether or not both flags are set,
                    // and it shows and animates the detail root only when they are.
                    if (_assetbundleLoadFlag == true && _monsterLoadFlag == true)
                    {
                        _rankingmenu_detail.SetActive(true);
                        _rmainBackBtn = _rankingmenu_detail.transform.FindChild("MainBackBtn").gameObject.GetComponent<RankingAnimationController>();
                        _rmainContent = _rankingmenu_detail.transform.FindChild("MainContent").gameObject.GetComponent<RankingAnimationController>();

                        _rmainContent.StartMainContent();
                        _rmainBackBtn.StartMainContent();
                    }
                    _stateStack.Phase = 1;
                    break;
                case 1:
                    // Waits for a screen request, then plays the detail exit animations.
                    if (root_id != (int)Ranking_ROOT_ID.NONE)
                    {
                        _stateStack.Phase = 2;
                        _rmainContent.EndMainContent();
                        _rmainBackBtn.EndMainContent();
                    }
                    break;
                default:
                    //ローディング等より、レイドボスの一覧に戻る
                    if (_mainContent.IteenMoveFlag == false && _mainHomeBtn.IteenMoveFlag == false && _mainHeader.IteenMoveFlag == false)
                    {
                        // Exit finishes once the list-screen controllers polled above have
                        // stopped. The detail root is then hidden. RANKING swaps back to
                        // StateRaidRanking_, RAID and HOME load a level and pull this state, and
                        // other values only reset root_id.
                        _rankingmenu_detail.SetActive(false);
                        switch (root_id)
                        {
                            case (int)Ranking_ROOT_ID.RANKING:       //ランキング
                                _stateStack.Swap(StateRaidRanking_);
                                break;
                            case (int)Ranking_ROOT_ID.RAID:       //レイドホーム
                                Director.LoadLevel("RaidMenu", 0.5f, true);

                                _stateStack.Pull();
                                break;
                            case (int)Ranking_ROOT_ID.HOME:       //ホーム
                                Director.LoadLevel("HomeMenu", 0.5f, true);

                                _stateStack.Pull();
                                break;
                            default:
                                break;
                        }

                        r = StateStack.Result.Continue;

                        //ループ防止のために初期値を入れておく
                        root_id = (int)Ranking_ROOT_ID.NONE;
                    }
                    break;
            }


            return r;
        }
    }
}
