/*
 * Drives the data-transfer menu scene as states on the base class's state stack. Start queues a
 * connection step, asset, BGM and SE loaders, and StateTransferDataLoad. That state waits for
 * login, asks TransferMenuData to run its server check, then swaps in the ID-entry screen for a
 * new player or the confirm screen otherwise. Each screen state opens its panel, plays
 * TransferAnimationController intros, waits for root_id to leave NONE, plays the outros, polls
 * their IteenMoveFlag, and then swaps screens or loads another scene. root_id is the shared
 * request slot: whoever sets it picks the next screen, and each state that acts on it clears it.
 */
using UnityEngine;
using Dalledex.Menu;
using Dalledex.Network;

namespace Dalledex.Menu
{
  public class SceneTransferMenu : SceneDalledexBase
  {
    /// <summary>
    /// Phases of StateTransferDataLoad, held in _sceneId: FadeIn waits for login, MainLoop waits
    /// for the server check, and FadeOut handles a root_id request made before that check finished.
    /// </summary>
    public enum SCENE_MODE : int
    {
      FadeIn = 0,

      MainLoop,

      FadeOut,
    }

    /// <summary>
    /// Values written to root_id: 0 to 4 name destinations and NONE (5) means no request is
    /// pending; in this class TRANSFER_MENU is only used as the previous-screen marker in
    /// _transfer_bef_root_id.
    /// </summary>
    public enum TransferMenu_ROOT_ID : int
    {
      TRANSFER_MENU = 0,
      TRANSFER_GETID = 1,
      TRANSFER_CONFIRM,
      TRANSFER_MYPAGE,
      TRANSFER_HOME,
      NONE,
    }

    /// <summary>
    /// Panel roots are looked up once in Awake and kept, since the states below switch them on and
    /// off and GameObject.Find cannot reach them while they are inactive.
    /// </summary>
    GameObject _transfermenu_root;
    GameObject _transfermenu_getid;
    GameObject _transfermenu_confirm;
    int _transfer_next_root_id;
    /// <summary>
    /// Screen the current one was entered from; StateTransferGetID_ plays its intro animations only
    /// when this is not NONE.
    /// </summary>
    int _transfer_bef_root_id;
    bool _assetbundleLoadFlag;
    SCENE_MODE _sceneId = SCENE_MODE.FadeIn;
    TransferMenuData _transfermenudata;

    /// <summary>
    /// Bound to the active panel's children in phase 0 of each screen state, so after a swap they
    /// point at the new panel's controllers.
    /// </summary>
    private TransferAnimationController _mainContent;
    private TransferAnimationController _mainHomeBtn;
    private TransferAnimationController _mainBackBtn;
    private TransferAnimationController _mainHeader;

    public UIRoot _uiRoot;

    /// <summary>
    /// When set, ErrorCodeCheck holds until TransferMenuData reports ServerLoaded before it judges
    /// _severErrorCode.
    /// </summary>
    public bool ServerErrorCheck
    {
      get { return _serverErrorCheck; }
      set { _serverErrorCheck = value; }
    }

    /// <summary>
    /// Pending destination request; the screen states poll it on each run and treat NONE as nothing
    /// to do.
    /// </summary>
    public int root_id
    {
      get { return _transfer_next_root_id; }
      set
      {
        if (_transfer_next_root_id == value) return;
        _transfer_next_root_id = value;
      }
    }

    // エラーコード
    ErrorCode _severErrorCode;
    bool _serverErrorCheck;

    protected override void Awake()
    {
      // Scales the NGUI root by height only when a UIRoot was assigned; a null field skips this.
      if (_uiRoot != null)
      {
        _uiRoot.fitHeight = true;
        _uiRoot.manualHeight = Director.UIHeight;
      }
      // These lookups must run before the SetActive(false) calls below, because GameObject.Find
      // only returns active objects.
      _transfermenu_root = GameObject.Find("TransferMenuRoot");
      _transfermenu_getid = GameObject.Find("TransferMenuGetID");
      _transfermenu_confirm = GameObject.Find("TransferMenuConfirm");

      _transfermenu_root.SetActive(false);
      _transfermenu_getid.SetActive(false);
      _transfermenu_confirm.SetActive(false);

      root_id = (int)TransferMenu_ROOT_ID.NONE;
      _transfer_bef_root_id = (int)TransferMenu_ROOT_ID.TRANSFER_MENU;
      // Expects an active object named TransferMenuData carrying that component; the states read
      // ServerLoaded and IsNew from it.
      _transfermenudata = GameObject.Find("TransferMenuData").GetComponent<TransferMenuData>();
    }

    private string _bgmMenu = "bgm_mainmenu";

    // 各種音声データ ================================
    private string _seButtonCancel = "se_button_cancel";
    private string _seButtonDecide = "se_button_decide";
    private string _seButtonSelect = "se_button_select";
    private string _seCountUp = "se_countup";

    protected override void Start()
    {
      // States are pushed bottom to top, so StateConnect ends up on top and StateTransferDataLoad
      // sits under the loaders.
      State.Push(StateTransferDataLoad);
      State.Push(StateSELoader_);
      State.Push(StateBGMLoader_);
      State.Push(StateAssetsLoader);
      State.Push(StateConnect);
    }

    /// <summary>
    /// ﾛｰﾄﾞの判定はここでやる。本来これは移動でここで呼ばれるべきではない
    /// </summary>
    /// <returns></returns>
    StateStack.Result StateTransferDataLoad()
    {
      // Example: a returning player logs in, the server check loads with IsNew false, and the next
      // MainLoop run swaps this state for StateTransferMenuComfirm_ with root_id cleared.
      StateStack.Result result = StateStack.Result.Yield;
      //サーバーからのデータの読み込み待ち
      if (_sceneId == SCENE_MODE.FadeIn)
      {
        // Stays in FadeIn until Director reports a login, so the server check below is never
        // started before that.
        if (!Director.IsLoggedIn) return result;
        _assetbundleLoadFlag = true;
        // Starts the server check; ServerLoaded and IsNew are then polled from TransferMenuData in
        // the MainLoop branch.
        _transfermenudata.OnServerTakeOverCheck_();
        Director.MusicManager.Play(_bgmMenu, true, 1.0f);
        _sceneId = SCENE_MODE.MainLoop;
      }
      //サーバーからの読み込みが完了したか
      else if (_sceneId == SCENE_MODE.MainLoop)
      {
        if (_transfermenudata.ServerLoaded)
        {
          // IsNew picks the first screen: ID entry for a new player, confirm otherwise; both swaps
          // start with root_id NONE and TRANSFER_MENU as the previous screen.
          if (_transfermenudata.IsNew)
          {
            root_id = (int)TransferMenu_ROOT_ID.NONE;
            _transfer_bef_root_id = (int)TransferMenu_ROOT_ID.TRANSFER_MENU;
            _stateStack.Swap(StateTransferGetID_);
          }
          else
          {
            root_id = (int)TransferMenu_ROOT_ID.NONE;
            _transfer_bef_root_id = (int)TransferMenu_ROOT_ID.TRANSFER_MENU;
            _stateStack.Swap(StateTransferMenuComfirm_);
          }
        }
        else if (root_id != (int)TransferMenu_ROOT_ID.NONE)
        {
          // A request made while the check is still pending moves this state to FadeOut, which
          // acts on it on the next run.
          _sceneId = SCENE_MODE.FadeOut;
        }
      }
      //最後
      else
      {
        // Only TRANSFER_MYPAGE leads anywhere from here; any other request is cleared and this
        // state stays in FadeOut.
        switch (root_id)
        {
          case (int)TransferMenu_ROOT_ID.TRANSFER_MYPAGE:
            Director.LoadLevel("MyPage", Director.TransitionModes.Transparent, 0.5f, true);
            _stateStack.Pull();
            break;
        }
        result = StateStack.Result.Continue;
        root_id = (int)TransferMenu_ROOT_ID.NONE;
      }
      return result;
    }

    protected override void Update()
    {
      base.Update();
    }

    /// <summary>
    /// Returns false while a flagged server check is still loading, and when it finished with an
    /// error, in which case root_id is cleared and the error dialog opens; returns true when no
    /// check is flagged or the code is Error_None.
    /// </summary>
    bool ErrorCodeCheck()
    {
      if (ServerErrorCheck)
      {
        if (_transfermenudata.ServerLoaded)
        {
          // Once loaded, the loading indicator is hidden and the flag dropped, so the stored code
          // is judged only once per flagged check.
          SetLoadDeactivate();
          ServerErrorCheck = false;
          if (_severErrorCode == ErrorCode.Error_None)
          {
            return true;
          }
          else
          {
            root_id = (int)TransferMenu_ROOT_ID.NONE;
            //NONEにはならないのでエラー表示
            SetErrorCodeDialog();
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      else
      {
        return true;
      }
    }


    /// <summary>
    /// ローディングだけオンにする関数
    /// </summary>
    public void SetLoadActive()
    {
      LoadingActivate(0f, true);
    }

    public void SetLoadDeactivate()
    {
      LoadingDeactivate();
    }

    /// <summary>
    /// エラーコードの記録
    /// </summary>
    /// <param name="code"></param>
    public void SetErrorCode(ErrorCode code)
    {
      _severErrorCode = code;
    }

    public void SetErrorCodeCrear()
    {
      ClearServerError(true);
    }

    /// <summary>
    /// 記録した情報から、アラートを呼び出す
    /// </summary>
    public void SetErrorCodeDialog()
    {
      // Resets the stack phase to 0 before pushing StateConnectionError, and passes the code
      // stored by SetErrorCode to SetServerError first.
      State.Phase = 0;
      SetServerError(_severErrorCode);
      State.Push(StateConnectionError);
    }



    /// <summary>
    /// Maps the base class's last recorded server error to its ErrorDealings.
    /// </summary>
    public ErrorDealings GetMainBaseErrorDealing()
    {
      return GetErrorDealing(_lastServerError);
    }

    /// <summary>
    /// True once the open dialog holds any result, or when there is no dialog at all.
    /// </summary>
    public bool GetDialogEnd()
    {
      if (_dialog == null) return true;	// ダイアログがなければ強制終了
      if (_dialog.Result != DialogCommon.Results.None) return true;
      return false;
    }

    /// <summary>
    /// Opposite test on the result: true while the dialog still shows None, and also when there is
    /// no dialog.
    /// </summary>
    public bool GetDialogOpenEnd()
    {
      if (_dialog == null) return true;	// ダイアログがなければ強制終了
      if (_dialog.Result == DialogCommon.Results.None) return true;
      return false;
    }



    /// <summary>
    /// The first run (State.Begin) requests bgm_mainmenu and pushes StateBGMLoader on top; a later
    /// run plays the track and pulls this wrapper off.
    /// </summary>
    StateStack.Result StateBGMLoader_()
    {
      StateStack.Result result = StateStack.Result.Yield;
      if (State.Begin)
      {
        AddRequestBGM(_bgmMenu);
        State.Push(StateBGMLoader);
      }
      else
      {
        Director.MusicManager.Play(_bgmMenu, true, 1.0f);
        State.Pull();
      }
      return result;
    }

    /// <summary>
    /// ロード状況を見つつ動かす。ロードが終わったら消える
    /// </summary>
    /// <returns></returns>
    StateStack.Result StateSELoader_()
    {
      StateStack.Result result = StateStack.Result.Yield;
      if (State.Begin)
      {
        // The four effects are queued here before StateSELoader is pushed to load them.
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
    /// ID-entry screen in phases of _stateStack.Phase: 0 shows the panel and starts intros, 1 waits
    /// for a root_id request and starts outros, 2 waits for the outros and then acts. Example:
    /// root_id set to TRANSFER_CONFIRM (2) ends the three panel animations; once content and home
    /// button stop moving, the panel hides and the confirm screen is swapped in.
    /// </summary>
    StateStack.Result StateTransferGetID_()
    {
      StateStack.Result result = StateStack.Result.Yield;
      if (_stateStack.Phase == 0)
      {
        _transfermenu_getid.SetActive(true);
        _stateStack.Phase++;
        // A name without a slash matches direct children only, so these three objects must sit
        // right under the panel.
        _mainContent = _transfermenu_getid.transform.FindChild("MainContent").gameObject.GetComponent<TransferAnimationController>();
        _mainHomeBtn = _transfermenu_getid.transform.FindChild("MainHomeBtn").gameObject.GetComponent<TransferAnimationController>();
        _mainBackBtn = _transfermenu_getid.transform.FindChild("MainBackBtn").gameObject.GetComponent<TransferAnimationController>();
        // The header is shared by both screens, so it is found scene-wide rather than under the
        // panel.
        _mainHeader = GameObject.Find("MainHeader").gameObject.GetComponent<TransferAnimationController>();

        if (_transfer_bef_root_id != (int)TransferMenu_ROOT_ID.NONE)
        {
          _mainContent.StartMainContent();
          _mainHomeBtn.StartMainContent();
          _mainBackBtn.StartMainContent();
        }
      }
      else if (_stateStack.Phase == 1)
      {
        if (root_id != (int)TransferMenu_ROOT_ID.NONE)
        {
          _stateStack.Phase++;
          _mainContent.EndMainContent();
          _mainHomeBtn.EndMainContent();
          _mainBackBtn.EndMainContent();

          // The header gets its end animation only when leaving for HomeMenu; other destinations
          // leave it as it is.
          if (root_id == (int)TransferMenu_ROOT_ID.TRANSFER_HOME)
          {
            _mainHeader.EndMainContent();
          }
        }
      }
      //待つ部分
      else if (!_mainContent.IteenMoveFlag && !_mainHomeBtn.IteenMoveFlag)
      {
        //たたんだ後
        _transfermenu_getid.SetActive(false);
        // Only content and home button are waited on; the back button and header are not checked.
        // Afterwards root_id returns to NONE, so a value the switch does not handle, such as
        // TRANSFER_MENU, is dropped and this state stays in its waiting phase.
        switch (root_id)
        {
          //自分に戻る
          case (int)TransferMenu_ROOT_ID.TRANSFER_GETID:
            // TRANSFER_GETID swaps this same state in again.
            _stateStack.Swap(StateTransferGetID_);
            break;
          //次へ→
          case (int)TransferMenu_ROOT_ID.TRANSFER_CONFIRM:
            _stateStack.Swap(StateTransferMenuComfirm_);
            _transfer_bef_root_id = (int)TransferMenu_ROOT_ID.TRANSFER_MENU;
            break;
          // Leaving the scene pulls this state after starting the load.
          case (int)TransferMenu_ROOT_ID.TRANSFER_MYPAGE:
            Director.LoadLevel("MyPage", Director.TransitionModes.Transparent, 0.5f, true);
            _stateStack.Pull();
            break;
          case (int)TransferMenu_ROOT_ID.TRANSFER_HOME:
            Director.LoadLevel("HomeMenu", 0.5f, true);
            _stateStack.Pull();
            break;
        }
        result = StateStack.Result.Continue;
        root_id = (int)TransferMenu_ROOT_ID.NONE;
      }

      return result;
    }

    /// <summary>
    /// Same phased flow as StateTransferGetID_, on the confirm panel.
    /// </summary>
    StateStack.Result StateTransferMenuComfirm_()
    {

      StateStack.Result result = StateStack.Result.Yield;
      if (_stateStack.Phase == 0)
      {
        _transfermenu_confirm.SetActive(true);
        _stateStack.Phase++;
        _mainContent = _transfermenu_confirm.transform.FindChild("MainContent").gameObject.GetComponent<TransferAnimationController>();
        _mainHomeBtn = _transfermenu_confirm.transform.FindChild("MainHomeBtn").gameObject.GetComponent<TransferAnimationController>();
        _mainBackBtn = _transfermenu_confirm.transform.FindChild("MainBackBtn").gameObject.GetComponent<TransferAnimationController>();
        _mainHeader = GameObject.Find("MainHeader").gameObject.GetComponent<TransferAnimationController>();

        // Unlike the ID-entry screen, intros here start without checking _transfer_bef_root_id.
        _mainContent.StartMainContent();
        _mainHomeBtn.StartMainContent();
        _mainBackBtn.StartMainContent();
      }
      else if (_stateStack.Phase == 1)
      {
        if (root_id != (int)TransferMenu_ROOT_ID.NONE)
        {
          _stateStack.Phase++;
          _mainContent.EndMainContent();
          _mainHomeBtn.EndMainContent();
          _mainBackBtn.EndMainContent();

          if (root_id == (int)TransferMenu_ROOT_ID.TRANSFER_HOME)
          {
            _mainHeader.EndMainContent();
          }
        }
      }
      //待つ部分
      else if (!_mainContent.IteenMoveFlag && !_mainHomeBtn.IteenMoveFlag)
      {
        //たたんだ後
        _transfermenu_confirm.SetActive(false);
        switch (root_id)
        {
          case (int)TransferMenu_ROOT_ID.TRANSFER_GETID:
            _stateStack.Swap(StateTransferGetID_);
            break;
          case (int)TransferMenu_ROOT_ID.TRANSFER_CONFIRM:
            _stateStack.Swap(StateTransferMenuComfirm_);
            _transfer_bef_root_id = (int)TransferMenu_ROOT_ID.TRANSFER_MENU;
            break;
          case (int)TransferMenu_ROOT_ID.TRANSFER_MYPAGE:
            // MyPage is loaded here without the Transparent transition mode that the other two
            // MyPage loads pass.
            Director.LoadLevel("MyPage", 0.5f, true);
            _stateStack.Pull();
            break;
          case (int)TransferMenu_ROOT_ID.TRANSFER_HOME:
            Director.LoadLevel("HomeMenu", 0.5f, true);
            _stateStack.Pull();
            break;
        }
        result = StateStack.Result.Continue;
        root_id = (int)TransferMenu_ROOT_ID.NONE;
      }

      return result;
    }
  }
}
