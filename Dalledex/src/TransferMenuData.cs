/*
 * Holds the takeover data that the transfer menu buttons share and runs the takeover server
 * requests. Buttons call SetBtnClickAnime for the press tween, which also shows the mask layer,
 * and call SePlay and SetMaskDisp afterwards. OnServerTakeOverCheck_ and OnServerTakeOver_ each
 * push a state that starts a coroutine calling RequestHelper.takeover and waiting. onTakeover or
 * onTakeoverFailed store the response or error and set _serverLoaded, and the state then routes
 * SceneTransferMenu or shows a dialog. TransferMenuShowID reads the ID and password stored here
 * every frame.
 */
using UnityEngine;
using System.Collections;
using System;
using Dalledex.Network;

public class TransferMenuData : SceneDalledexBase, TakeoverListener.IEventListener {
    /// <summary>
    /// TransferMenuInputChange uses these only to tell ToMain (the first password field) apart from
    /// the other values.
    /// </summary>
    public enum TRANSFER_SCENE_MODE {
        ToMain,
        Main,
        AfterMain,
    }

    /// <summary>
    /// A blocking layer shown by the press tween and OnServerTakeOver_, and hidden again as the
    /// states finish.
    /// </summary>
    public GameObject _maskLayer;

    //Set from inspector
    [SerializeField] private Dalledex.Menu.SceneTransferMenu _sceneBase;
    
    private TakeoverResponse _takeoverResponse;   
    /// <summary>
    /// Set false when a request starts and true by either takeover callback; Awake also sets it
    /// true.
    /// </summary>
    private bool _serverLoaded = true;
    private bool _isNew = false;
    
    /// <summary>
    /// _takeoverPass1 and _takeoverPass2 are what the takeover request sends. _takeoverID and
    /// _takeoverPass are what gets shown, and the server response overwrites them when the account
    /// is not new.
    /// </summary>
    private string _takeoverPass1;
    private string _takeoverPass2;
    private string _takeoverPass;
    private string _takeoverID;
    private bool _isDialogError = false;

    public bool ServerLoaded
    {
        get { return _serverLoaded; }
        set { _serverLoaded = value; }
    }

    public string TakeOverID
    {
        get { return _takeoverID; }
        set { _takeoverID = value; }
    }

    public string TakeOverPass
    {
        get { return _takeoverPass; }
        set { _takeoverPass = value; }
    }

    public string TakeOverPass1
    {
        get { return _takeoverPass1; }
        set { _takeoverPass1 = value; }
    }

    public string TakeOverPass2
    {
        get { return _takeoverPass2; }
        set { _takeoverPass2 = value; }
    }

    public bool IsNew
    {
        get { return _isNew; }
        set { _isNew = value; }
    }

    protected override void Awake()
    {
        _serverLoaded = true;
    }

	// Use this for initialization
	protected override void Start()
    {
	}

	// Update is called once per frame
	protected override void Update()
    {
        base.Update();
    }

    public void SePlay(string se)
    {
        // A null name plays nothing.
        if (se == null) return;
        Director.SoundManager.Play(se,1f);
    }

    public TweenScale SetBtnClickAnime(GameObject obj)
    {
        // Scales from 0.9 to 1 over 0.3 with a BounceIn curve, and shows the mask until a caller
        // hides it again.
        TweenScale tween = TweenScale.Begin(obj, 0.3f, Vector3.one);
        tween.from = new Vector3(0.9f, 0.9f, 1f);
        tween.method = UITweener.Method.BounceIn;
        SetMaskDisp(true);
        return tween;
    }

    public void SetMaskDisp(bool flag)
    {
        _maskLayer.SetActive(flag);
    }

    /// <summary>
    /// A non-error dialog sets the shared _dialog's ID and any message args, then pushes
    /// StateDialog with the dialog as the extra. An error dialog ignores the name and args and
    /// pushes the connection-error state. _isDialogError records which kind was used, so phase 9
    /// can choose between resending and closing.
    /// </summary>
    private void setDialog(string dialogName, string[] args, bool isError = false)
    {
        _isDialogError = isError;
        if (! isError)
        {
            _dialog.Id = dialogName;
            _dialog.NoBtnDisp = false;
            if (args != null)
            {
                _dialog.SetMessageArgs(args);
            }
            State.Push(StateDialog);
            State.Extra = _dialog;
        }
        else
        {
            State.Push(StateConnectionError);
        }
    }

    public void OnServerTakeOverCheck_()
    {
        _stateStack.Push(StateTakeOverCheck_);
    }

    /// <summary>
    /// Sends a takeover request with empty strings. Phase 0 starts it and waits in phase 1. Success
    /// goes to phase 3, which pulls the state and hides the mask. Failure goes to phase 9 with a
    /// connection error, and a Yes answer there resends because the dialog was the error kind.
    /// Phase 2 waits for a dialog to open and phase 4 for it to close, after which phase 4 routes
    /// SceneTransferMenu to TRANSFER_GETID.
    /// </summary>
    private StateStack.Result StateTakeOverCheck_()
    {
        var result = StateStack.Result.Yield;

        if( State.Phase == 0 )
        {
            State.Phase = 1;

            // 引継ぎパスワードの判別
            StartCoroutine( CoroutineServerTakeOverCheck_((r)=>{

                if( r == ErrorCode.Error_None )
                {
                    State.Phase = 3;
                }
                else
                {
                    _maskLayer.SetActive( false );
                    State.Phase = 9;
                    setDialog("ConnectionError",null, true);
                }
            }) );
        }
        else if( State.Phase == 1 )
        {
            // None
        }
        else if( State.Phase == 2 )
        {
            if(_sceneBase.GetDialogOpenEnd())
                State.Phase = 4;
        }
        else if( State.Phase == 3 )
        {
            State.Pull();
            _maskLayer.SetActive( false );
        }
        else if( State.Phase == 4 )
        {
            if(_sceneBase.GetDialogEnd())
            {
                _maskLayer.SetActive( false );
                Dalledex.Menu.SceneTransferMenu _s = GameObject.Find("TransferMenu").GetComponent<Dalledex.Menu.SceneTransferMenu>();
                _s.root_id = (int)Dalledex.Menu.SceneTransferMenu.TransferMenu_ROOT_ID.TRANSFER_GETID;
            }
        }
        else if( State.Phase == 9 )
        {
            if( _dialog.Result == DialogCommon.Results.Yes )
            {
                if( _isDialogError )
                {
                    State.Phase = 0;
                }
                else
                {
                    State.Pull();
                    SetMaskDisp(false);
                }
            }
        }   

        return result;
    }

    private IEnumerator CoroutineServerTakeOverCheck_(Action<ErrorCode> callback)
    {
        // Cleared before sending; onTakeover and onTakeoverFailed set it true again.
        _serverLoaded = false;
        ClearServerError(true);
        
        GameHelper.Log("Get TakeOverCheck request with timeoutcheck! and retry.");
        RequestHelper.takeover(this, string.Empty, string.Empty);
        
        yield return StartCoroutine(CoroutineTimeOut(() => { return _serverLoaded == false || IsServerError() == true; }));

        callback(_lastServerError);
    }

    /// <summary>
    /// Called by the OK button after it stores the passwords. It shows the mask and pushes
    /// StateTakeOver_.
    /// </summary>
    public void OnServerTakeOver_()
    {
        GameHelper.Log("TakeOverPass: ****");

        // push stack
        _maskLayer.SetActive(true);
        _stateStack.Push(StateTakeOver_);
    }

    /// <summary>
    /// Phase 0 sends the request and waits in phase 1. On success the callback copies TakeoverId
    /// and routes to TRANSFER_CONFIRM. Error_Not_Same_Passwd hides MainOKButton, shows
    /// TakeOverPassMiss and goes to phase 8, which pulls on Yes. Any other error shows a connection
    /// error and goes to phase 9, where Yes resends because _isDialogError is true. Phases 2 and 4
    /// wait for a dialog to open and close, then act on the error dealing. Phases 5 and 6 wait for
    /// a dialog and then pull.
    /// </summary>
    private StateStack.Result StateTakeOver_()
    {
        var result = StateStack.Result.Yield;

        if( State.Phase == 0 )
        {
            State.Phase = 1;

            ClearServerError(false);

            // 引継ぎパスワードの判別
            StartCoroutine( CoroutineServerTakeOver_((r)=>{

                if( r == ErrorCode.Error_None )
                {
                    // On the next frame phase 3 pulls the state and hides the mask.
                    State.Phase = 3;

                    // onTakeover stored _takeoverResponse before it set _serverLoaded, so the
                    // response is present by the time this callback runs.
                    _takeoverID = _takeoverResponse.TakeoverId;

                    _maskLayer.SetActive( false );

                    Dalledex.Menu.SceneTransferMenu _s = GameObject.Find("TransferMenu").GetComponent<Dalledex.Menu.SceneTransferMenu>();
                    _s.root_id = (int)Dalledex.Menu.SceneTransferMenu.TransferMenu_ROOT_ID.TRANSFER_CONFIRM;
                }
                else if( r == ErrorCode.Error_Not_Same_Passwd )
                {
                    _maskLayer.SetActive( false );

                    GameHelper.Log( "パスワードが違う");

                    // MainOKButton, found by object name, stays deactivated while the
                    // TakeOverPassMiss dialog shows.
                    GameObject _go = GameObject.Find("MainOKButton").gameObject;
                    _go.SetActive(false);

                    State.Phase = 8;
                    setDialog("TakeOverPassMiss",null);
                }
                else
                {
                    State.Phase = 9;
                    setDialog("ConnectionError",null, true);
                }
            }) );
        }
        else if( State.Phase == 1 )
        {
            // None
        }
        else if( State.Phase == 2 )
        {
            if(_sceneBase.GetDialogOpenEnd())
                State.Phase = 4;
        }
        else if( State.Phase == 3 )
        {
            State.Pull();

            _maskLayer.SetActive( false );
        }
        else if( State.Phase == 4 )
        {
            if(_sceneBase.GetDialogEnd())
            {
                // The errors are checked in order: Retry resends, Reboot or higher parks
                // the state in phase 1, and Warning resends.
                if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
                {
                    // やり直し
                    _sceneBase.SetLoadActive();
                    State.Phase = 0;
                }
                else if( _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot )
                {
                    // リダウンロード
                    State.Phase = 1;
                }
                else if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
                {
                    State.Phase = 0;
                }
            }
        }
        else if( State.Phase == 5 )
        {
            if(_sceneBase.GetDialogOpenEnd())
                State.Phase = 6;
        }
        else if( State.Phase == 6 )
        {
            if(_sceneBase.GetDialogEnd())
            {
                State.Pull();
                _maskLayer.SetActive(false);
            }
        }
        else if( State.Phase == 8 )
        {
            // Only a Yes answer ends this state; any other result keeps it waiting.
            if( _dialog.Result == DialogCommon.Results.Yes )
            {
                State.Pull();
            }
        }
        else if( State.Phase == 9 )
        {
            if( _dialog.Result == DialogCommon.Results.Yes )
            {
                if( _isDialogError )
                {
                    State.Phase = 0;
                }
                else
                {
                    State.Pull();
                    SetMaskDisp(false);
                }
            }
        }  

        return result;
    }

    private IEnumerator CoroutineServerTakeOver_(Action<ErrorCode> callback)
    {
        _serverLoaded = false;

        GameHelper.Log("TakeOve request with timeoutcheck! and retry.");
        ClearServerError(true);

        // Sends the two stored passwords, where the check request sends empty strings.
        RequestHelper.takeover(this,_takeoverPass1, _takeoverPass2);
        yield return StartCoroutine(CoroutineTimeOut(() => { return _serverLoaded == false || IsServerError() == true; }));

        callback(_lastServerError);
    }

    /// <summary>
    /// An IsNew value of 1 marks a new account and leaves TakeOverID and TakeOverPass as they were.
    /// Any other value copies the server's ID and password for TransferMenuShowID. _serverLoaded is
    /// set last, so the waiting coroutine sees the stored response.
    /// </summary>
    public void onTakeover(TakeoverResponse response)
    {
        _takeoverResponse = response;

        // newアカウントかどうかの判定
        if (_takeoverResponse.IsNew == 1L)
        {
            _isNew = true;
        }
        else
        {
            _isNew = false;
            TakeOverID = _takeoverResponse.TakeoverId;
            TakeOverPass = _takeoverResponse.Password;
        }

        _serverLoaded = true;
    }

    public void onTakeoverFailed(int errorCode)
    {
        GameHelper.Log("TakeoverFailed. id"+ errorCode.ToString());
        // The error is recorded before _serverLoaded is set, so the wait ends with the error
        // already stored.
        SetServerError((ErrorCode)(errorCode));
        _serverLoaded = true;
    }

}
