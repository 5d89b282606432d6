/*
 * Runs the bingo screen as a stack of states. Start queues the connection, asset, sound and
 * bingo-data loading states. The data-load state waits for login, requests the bingo list, waits
 * for both the list and the asset bundle, then swaps itself for the menu state. The menu state
 * runs a generation check and then waits for root_id to leave NONE, moving to the quest scene when
 * it is QUEST. BingoGetData is the shared object holding load flags, the bundle loader and UI
 * calls, and server errors reported to this scene become a connection-error state.
 */
using UnityEngine;

using Dalledex.Engine;
using Dalledex.Network;
using Dalledex.BingoGet;

namespace Dalledex.BingoGet
{
public class SceneBingoGet : SceneDalledexBase {

    /// <summary>
    /// Backing field of root_id; NONE means no screen change is pending, and the menu state writes
    /// NONE back after each dispatch.
    /// </summary>
    private int             _bingo_next_root_id;
    private GameObject      _warning_root;

    /// <summary>
    /// Optional; when set, Awake makes the UI scale to the fixed height Director.UIHeight.
    /// </summary>
    public UIRoot           _uiRoot;

    //シーンモード
    private SCENE_MODE      _sceneId;
    //BingoGetData
    private BingoGetData    _bingoGetData;

    private AssetsController    _assetsPool;
   
    private string          _bgmMenu   = "bgm_mainmenu";

    /// <summary>
    /// These six sound names are the ones requested for loading in StateSELoader_.
    /// </summary>
    private string          _seButtonCancel = "se_button_cancel";
    private string          _seButtonDecide = "se_button_decide";
    private string          _seButtonSelect = "se_button_select";
    private string          _seCountUp      = "se_countup";
    private string          _seLine         = "se_contents_open";
    private string          _seComplete     = "se_bingo_complete";

    /// <summary>
    /// Holds the last code passed to SetErrorCode; ErrorCodeCheck compares it with Error_None once
    /// the server load finishes.
    /// </summary>
    private ErrorCode       _severErrorCode ;
    //ビンゴシーンのルートID
    public enum BingoMenu_ROOT_ID {

        //ビンゴのルート
        BINGO_ROOT,       
        //種類
        BINGO_SELECT,  
        //詳枠
        BINGO_DETAIL,   
        //終了
        BINGO_END,
        /// <summary>
        /// Only QUEST has a branch in _stateBingoMenu_; every other value falls to the default case
        /// and causes no scene change.
        /// </summary>
        QUEST ,

        NONE,

    };

    //シーンモード
    public enum SCENE_MODE {
      FadeIn = 0,
      MainLoop,
      FadeOut
    }

    /// <summary>
    /// Setting this true arms ErrorCodeCheck; the check clears it once BingoGetData reports the
    /// server load finished.
    /// </summary>
    private bool _serverErrorCheck;
    public bool ServerErrorCheck
    {
        get { return _serverErrorCheck; }
        set { _serverErrorCheck = value; }
    }

    /// <summary>
    /// Sets root_id to NONE before any state runs, so the menu state waits for a selection. It also
    /// hands the bundle loader to BingoGetData, where _stateLoadAssets and _stateBingoDataLoad read
    /// its load flag.
    /// </summary>
    protected override void Awake(){

        //*********************************************************
        // 相対座標設定
        //*********************************************************
        {
            if (_uiRoot != null)
            {
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }
        }

        //assetController取得
        _assetsPool = SingletonBase<AssetsController>.Instance;


        //ルートシーンID初期化 
        root_id = (int)BingoMenu_ROOT_ID.NONE;

        //BingoGetData取得
        _bingoGetData   = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
        //BundleLoad取得
        _bingoGetData.BingoBundle   = GameObject.Find("BundleData").GetComponent<BingoBundleLoad>();
    }

    protected override void Update () {
        base.Update();
    }

    public void SetErrorCode(ErrorCode code)
    {
        _severErrorCode = code;
    }
    public void SetErrorCodeCrear()
    {
        ClearServerError(true);
    }
    public void SetErrorCodeDialog()
    {
        State.Phase = 0;
        // Uses the code last given to SetErrorCode, so SetErrorCode must be called before this.
        SetServerError(_severErrorCode);
        State.Push(StateConnectionError, 0, 0, 0.0f, null);

    }
    public ErrorDealings GetMainBaseErrorDealing()
    {
        return GetErrorDealing(_lastServerError);
    }

    /// <summary>
    /// Returns true when no check is pending or the server result was Error_None. While the load is
    /// pending it returns false and keeps the check armed; on failure it clears the route and opens
    /// the error dialog.
    /// </summary>
    private bool ErrorCodeCheck()
    {
        if (ServerErrorCheck == true)
        {
            if (_bingoGetData.ServerLoaded == true)
            {
                SetLoadDeactivate();
                ServerErrorCheck = false;
                if (_severErrorCode == ErrorCode.Error_None)
                {
                    return true;
                }
                else
                {
                    // Dropping the pending route keeps _stateBingoMenu_ from acting on a selection
                    // made before the failure.
                    _bingo_next_root_id = (int)BingoMenu_ROOT_ID.NONE;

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
        LoadingActivate(0, true);
    }
    public void SetLoadDeactivate()
    {
        LoadingDeactivate();
    }

    /// <summary>
    /// Returns true once the dialog has any result, or when there is no dialog; for example, Result
    /// None gives false here but true from GetDialogOpenEnd.
    /// </summary>
    public bool GetDialogEnd()
    {
        if (_dialog == null) { return true; }
        if (_dialog.Result != DialogCommon.Results.None)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true while the dialog still has no result; both checks return true when _dialog is
    /// null.
    /// </summary>
    public bool GetDialogOpenEnd()
    {
        if (_dialog == null) { return true; }
        if (_dialog.Result == DialogCommon.Results.None)
        {
            return true;
        }
        return false;
    }

    public int root_id
    {
        get {return _bingo_next_root_id;}
        set {
        　　  if( _bingo_next_root_id != value)
            {
                _bingo_next_root_id = value;
            }
        }
    }
				//***************************
				//引数が出ない画面デバッグ用
				//***************************
			public void WarningDisp(bool disp , string obj_name)
			{
				 // obj_name is looked up under this scene object's transform; if no such child
				 // exists, FindChild returns null and the gameObject access throws.
				 _warning_root = base.transform.FindChild(obj_name).gameObject;
				 _warning_root.SetActive(disp);
			}


    protected override void Start () {

        // _stateBingoDataLoad is pushed first, under the loading and connection states pushed
        // after it.
        State.Push(_stateBingoDataLoad, 0, 0, 0.0f, null);

        State.Push(StateSELoader_  , 0, 0, 0.0f, null);
        State.Push(StateBGMLoader_ , 0, 0, 0.0f, null);
        State.Push(_stateLoadAssets , 0, 0, 0.0f, null);

        State.Push(StateAssetsLoader , 0, 0, 0.0f, null);
        State.Push(StateConnect , 0, 0, 0.0f, null);
    }

    private StateStack.Result _stateLoadAssets(){
      StateStack.Result result = StateStack.Result.Yield;

      GameHelper.Log("**** ------------------ Now Assets Loading");

      // Starts the bundle load on the state's first tick and pulls the state once GetLoadFlg
      // reports the load done; between those ticks it only yields.
      if(State.Begin){
        //アセットバンドルロード
          _bingoGetData.BingoBundle.SetData();
      }else if(_bingoGetData.BingoBundle.GetLoadFlg()){
        GameHelper.Log("**** ------------------ Now Assets Loading END");
          State.Pull();
      }

      return result;
    }

    private StateStack.Result _stateBingoDataLoad(){
        StateStack.Result result = StateStack.Result.Yield;

        // _sceneId acts as this state's phase: FadeIn waits for login and requests the list,
        // MainLoop waits for the data, and FadeOut swaps in _stateBingoMenu_.
        if(_sceneId == SCENE_MODE.FadeIn){

            // Until login completes, the state yields and stays in FadeIn, retrying on each tick.
            if (!Director.IsLoggedIn){
                return result;
            }

            GameHelper.Log( "<color=Green>BingoGet!</color>");
            GameHelper.Log("ビンゴのデータを読み込む");
            _bingoGetData.GetBingoList_();
            //メインループのシーンへ
            _sceneId = SCENE_MODE.MainLoop;

        }else if(_sceneId == SCENE_MODE.MainLoop){

            // Both the bundle and the bingo list must be loaded; either one alone keeps the state
            // in MainLoop.
            if(_bingoGetData.BingoBundle.GetLoadFlg() && _bingoGetData.IsBingoLoad){
                GameHelper.Log("ビンゴのデータを読み込み終了");
                _sceneId = SCENE_MODE.FadeOut;
            }

        }else{
            //ビンゴメニュー画面を開く
            _stateStack.Swap(_stateBingoMenu_  , 0, 0, 0.0f, null);
        }

        return result;
    }


// BGM音メニューを入れるステート
    private StateStack.Result StateBGMLoader_()
    {
        StateStack.Result   result  = StateStack.Result.Yield;

        // The first tick requests the BGM and pushes the shared loader; the else branch runs on
        // later ticks, once control returns here, and queues playback before removing this state.
        if(State.Begin)
        {
            AddRequestBGM(_bgmMenu);
            State.Push(StateBGMLoader , 0, 0, 0.0f, null);
        }
        else
        {
            Director.MusicManager.Enqueue(_bgmMenu, true);
            State.Pull();
        }

        return result;
    }

    //SE音を格納するリクエストを流す
    private StateStack.Result StateSELoader_()
    {
        StateStack.Result   result  = StateStack.Result.Yield;

        if(State.Begin)
        {   
            //SE
            AddRequestSE(_seButtonCancel);
            AddRequestSE(_seButtonDecide);
            AddRequestSE(_seButtonSelect);
            AddRequestSE(_seCountUp);
            AddRequestSE(_seLine);
            AddRequestSE(_seComplete);

            // StateSELoader is pushed to handle the six requests queued above; this state then
            // only pulls itself and plays nothing.
            State.Push(StateSELoader , 0, 0, 0.0f, null);
        }
        else
        {   
            State.Pull();
        }

        return result;
    }

    private StateStack.Result _stateBingoMenu_(){
        StateStack.Result result = StateStack.Result.Yield;

        // Phase 0 runs GenerateCheck once, phase 1 polls root_id until something sets it away from
        // NONE, and phase 2 dispatches.
        if (_stateStack.Phase == 0)
        {
            _bingoGetData.GenerateCheck();
            _stateStack.Phase = 1;
        }else if(_stateStack.Phase == 1)
        {
            if(root_id != (int)BingoMenu_ROOT_ID.NONE)
            {
                _stateStack.Phase = 2;
            }
        }
        else 
        {
            switch(root_id)
            {
            //特定の画面以外
            case (int)BingoMenu_ROOT_ID.QUEST:
                // Loads the QuestMenu scene and removes the menu state.
                Director.LoadLevel("QuestMenu", Director.TransitionModes.Transparent, 0.5f , true);
                _stateStack.Pull();
                break;

            default:
                break;
            }

            // Phase is not reset, so on later ticks the switch runs again with root_id now NONE,
            // falls to default and returns Continue.
            result = StateStack.Result.Continue;
            root_id = (int)BingoMenu_ROOT_ID.NONE;;
        }

        return result;
    }

}
}
