/*
 * Supports the title screen's transfer and login flows through state functions and network
 * listener callbacks. A takeover starts at OnServerInputTakeover_, which shows the mask and pushes
 * StateTakeOverCheck_. Its coroutine sends the ID and password and waits; the callback then moves
 * the state to phase 3 on success, or to phase 9 with a dialog on failure. The listener callbacks
 * set _serverLoaded and the error state, which SceneTitleMenu reads. The class also offers sound
 * effects, the button bounce tween and the mask toggle used by the menu buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using Dalledex;
using Dalledex.UI;
using Dalledex.Menu;
using Dalledex.Network;


public class TitleMenuData : SceneDalledexBase, CreateCharacterListener.IEventListener, InputTakeoverListener.IEventListener, LoginListener.IEventListener
{

	public GameObject _maskLayer;
	private LoginResponse _loginRespoinse;
	private CreateCharacterResponse _createCharacterResponse;
	private InputTakeoverResponse _inputTakeoverResponse;
	[SerializeField]
	private SceneTitleMenu _sceneBase;

	private string _takeoverPass;
	private string _takeoverID;

	private bool _playMovieFlag;

	private bool _isDialogError;
	/// <summary>
	/// True when no takeover request is outstanding. It is cleared when a request is sent and set
	/// again by either takeover callback or at the end of the login sequence.
	/// </summary>
	private bool _serverLoaded = true;

	public bool PlayMovieFlag
	{
		get{ return _playMovieFlag;}
		set{ _playMovieFlag = value;}
	}
	
	public string TakeOverID
	{
		get{ return _takeoverID;}
		set{ _takeoverID = value;}
	}
	
	public string TakeOverPass
	{
		get{ return _takeoverPass;}
		set{ _takeoverPass = value;}
	}

	public bool ServerLoaded
	{
		get{ return _serverLoaded;}
		set{ _serverLoaded = value;}
	}



	protected override void Awake()
	{
		_serverLoaded = true;
	}
	
	protected override void Start()
	{

	}
	
	/// <summary>
	/// SEの鳴動
	/// </summary>
	public void SePlay(string se)
	{
		// Only null is skipped; an empty name is still passed to the sound manager.
		if(se == null){ return; }

		Director.SoundManager.Play(se, 1.0F);
	}
	
	/// <summary>
	/// Tweens obj's scale to one over 0.3 seconds, starting from 0.9 in x and y with a bounce, and
	/// turns the mask on. The caller replays the returned tween and attaches its own finish
	/// handler.
	/// </summary>
	public TweenScale SetBtnClickAnime(GameObject obj)
	{
		
		TweenScale tween = TweenScale.Begin(obj, 0.3F, Vector3.one);
		tween.from = new Vector3 (0.9F,0.9F,1.0F);
		tween.method = UITweener.Method.BounceIn;
		SetMaskDisp (true);
		return tween;
	}

	public void SetMaskDisp(bool flag)
	{
		_maskLayer.SetActive (flag);
	}

	/// <summary>
	/// A normal dialog is configured by id with NoBtnDisp off, given args when present, and pushed
	/// as StateDialog with the dialog as Extra. An error pushes the connection error state instead.
	/// _isDialogError remembers which case applied, so phase 9 knows whether to resend or close.
	/// </summary>
	private void setDialog(string dialogName, string[] args, bool isError = false)
	{
		_isDialogError = isError;

		if(!isError){
			_dialog.Id = dialogName;		
			_dialog.NoBtnDisp = false;
			
			if(args != null) {
				_dialog.SetMessageArgs(args);
			}
			
			State.Push(StateDialog);
			State.Extra = _dialog;
		}else
		{
			State.Push(StateConnectionError);
		}
	}

	public enum TITLE_SCENE_MODE
	{
		ToMain = 0,
		Main,
		AfterMain,
	}


	/// <summary>
	/// Expects TakeOverID and TakeOverPass to be set first, as TitleMenuOKBtn does before calling
	/// this.
	/// </summary>
	public void OnServerInputTakeover_()
	{
		_maskLayer.SetActive (true);
		_stateStack.Push( StateTakeOverCheck_ );
	}

	/// <summary>
	/// Phase 0 starts the request and moves to 1, which idles until the callback runs. Success goes
	/// to 3, which pulls the state and hides the mask, after the transfer warning window has been
	/// opened. Error_User_Not_Exist opens the TransferFailure dialog and any other error opens the
	/// connection error; both go to phase 9.
	/// </summary>
	private StateStack.Result StateTakeOverCheck_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		int phaseState = State.Phase;

		if(phaseState == 0)
		{
			State.Phase = 1;
			StartCoroutine (CoroutineServerInputTakOver_ ( (Dalledex.Network.ErrorCode r) => {

				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 3;
					GameHelper.Log("<color=YELLOW>TakeOver Finish...</color>");

					//遷移
					GameObject titlemenu_obj = GameObject.Find("TitleMenu");
					SceneTitleMenu sce_titlemenu = titlemenu_obj.GetComponent<SceneTitleMenu>();
					sce_titlemenu.WarningDisp(true, "WarningTransfer", "");

				}			
				else
				{
					if(r == Dalledex.Network.ErrorCode.Error_User_Not_Exist)
					{
						_maskLayer.SetActive (false);
						State.Phase = 9;
						setDialog("TransferFailure", null, false);
					}else
					{
						_maskLayer.SetActive (false);
						//リトライダイアログ等表示設定してダイアログが終了後、自身は終了
						//メニューへ戻す
						State.Phase = 9;
						setDialog("ConnectionError", null,true);
					}
				}
			} ));

		}else if(phaseState == 1)
		{

		}else if(phaseState == 2)
		{
			// Phase 2 waits while a dialog is still unanswered, then moves to 4. Once that dialog
			// is answered, Retry and Warning resend from phase 0, and Reboot or any later dealing
			// value parks the state in phase 1.
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}else if(phaseState == 3)
		{
			State.Pull();
			_maskLayer.SetActive (false);

		}else if(phaseState == 4)
		{
			//エラーが出ていて申請でリトライを押した
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				//リクエストを再送する
				State.Phase = 0; 
			}else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				//元の画面に戻る
				State.Phase = 1; 
			}else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				//リクエストを再送する
				State.Phase = 0; 
			}

		}else if(phaseState == 5)
		{				
			
			// Phases 5 and 6 wait for the dialog to be shown and then answered before pulling the
			// state and hiding the mask.
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 6;
			}

		}else if(phaseState == 6)
		{
			if(_sceneBase.GetDialogEnd() )
			{
				State.Pull();
				_maskLayer.SetActive (false);
			}
		}else if(phaseState == 9)
		{
			// Only a Yes answer leaves phase 9: after an error dialog the request is resent, and
			// after a normal dialog the state closes.
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError)
				{
					State.Phase = 0;
				}else
				{
					State.Pull();
					SetMaskDisp(false);
				}
			}
		}
		return result;
	}

	private IEnumerator CoroutineServerInputTakOver_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		// Resets the error state and marks the load as outstanding before sending; the takeover
		// callbacks set _serverLoaded back to true.
		_serverError = Dalledex.Network.ErrorCode.Error_None;
		_serverLoaded = false;


		//データテレコリクエスト開始
		GameHelper.Log("TakeOver request...");

		ClearServerError(true);
		GameHelper.Log ("TakeOverID:" + TakeOverID);

		RequestHelper.inputTakeover( this, TakeOverID, TakeOverPass);
		
		yield return StartCoroutine(CoroutineTimeOut( () => { return !_serverLoaded || IsServerError() == true; }) );
		

		// Reports _lastServerError, which is Error_None when no failure callback recorded an
		// error.
		callback(_lastServerError);
	}

	//=======================================
	
	private StateStack.Result StateLogin_()
	{
		// Phase 0 starts the login coroutine and waits in phase 1. Success moves to phase 2, which
		// hides the mask, loads HomeMenu and pulls the state. Failure returns to phase 0 beneath a
		// connection error state, so login is sent again once that state is pulled.
		StateStack.Result result = StateStack.Result.Yield;
		int phaseState = _stateStack.Phase;
		
		if(phaseState == 0)
		{
			_stateStack.Phase = 1;
			StartCoroutine(CoroutineServerLoginConnector_(
				                     (bool r) => {
					if(r)
					{
						_stateStack.Phase = 2;
					}else
					{
						_stateStack.Phase = 0;
						setDialog("ConnectionError", null, true);
					}
				} ));
		}
		else if(phaseState == 1)
		{
		}else if(phaseState == 2)
		{
			GameHelper.Log("Login Success, Name : " + UniqueComponent<gv>.Instance.My.Name + ", UserId : " + UniqueComponent<gv>.Instance.My.UserId);
			//通信中Layer表示オフ
			_maskLayer.SetActive(false);

			//Homeに遷移
			if(!Director.GameData.IsTutorial)
			{
				Director.LoadLevel("HomeMenu", 0.5F, true);
			}else
			{
				Director.LoadLevel("HomeMenu", 0.5F, true);
			}
			_stateStack.Pull();
		}
		return result;
	}

	/// <summary>
	/// サーバー通信をするコールーチンConnector
	/// </summary>
	private IEnumerator CoroutineServerLoginConnector_( System.Action<bool> callback)
	{
		//念の為初期化
		_serverError = Dalledex.Network.ErrorCode.Error_None;
		

		//ログインリクエスト開始
		GameHelper.Log("Log in request...");

		RequestHelper.login(this);
		
		//タイムアウト管理When
		yield return StartCoroutine(CoroutineTimeOut( ()=> {return _loginRespoinse == null;} ) );
		// A null response after the wait counts as failure, and the coroutine ends without setting
		// _serverLoaded.
		if(_loginRespoinse == null)
		{
			callback(false);
			yield break;
		}
		
		/*データの取得の有無でタイトル状態を判定*/
		if(_loginRespoinse.IsNewUser)
		{
			//キャラクタリクエスト開始
			GameHelper.Log("Create character request.");

			// New users get a character created with a fixed name before success is reported.
			RequestHelper.createCharacter(this, "なんちゃら劇団");
			//タイムアウト管理When
			yield return StartCoroutine(CoroutineTimeOut( ()=> {return _createCharacterResponse == null;} ));
		}
		
		_serverLoaded = true;
		callback(true);
		yield return null;
	}
	
	
	//=======================================================
	
	
	/// <summary>
	/// Login Response.
	/// </summary>
	public void onLogin(LoginResponse response) {
		GameHelper.Log ("Log in success.");
		// The stored response is what the login wait checks against null.
		this._loginRespoinse = response;
	}
	
	/// <summary>
	/// Login failed.
	/// </summary>
	public void onLoginFailed(int errorCode) {
		GameHelper.Log ("Log in failed. id" + errorCode.ToString());
		SetServerError((ErrorCode)errorCode);
	}
	
	/// <summary>
	/// Create Response.
	/// </summary>
	public void onCreateCharacter(CreateCharacterResponse response) {
		GameHelper.Log ("Create character success.");
		_createCharacterResponse = response;
	}
	
	/// <summary>
	/// Failed Create.
	/// </summary>
	public void onCreateCharacterFailed(int errorCode) {
		GameHelper.Log ("Create character failed.");
		SetServerError((ErrorCode)errorCode);
	}
	
	/// <summary>
	/// InputTakeover Response.
	/// </summary>
	public void onInputTakeover(InputTakeoverResponse response) {
		GameHelper.Log ("InputTakeover success.");
		_inputTakeoverResponse = response;
		GameHelper.Log(_inputTakeoverResponse);
		// Setting _serverLoaded in both takeover callbacks marks the request as finished for
		// CoroutineServerInputTakOver_ and SceneTitleMenu.ErrorCodeCheck.
		_serverLoaded = true;
	}
	
	/// <summary>
	/// InputTakeover failed.
	/// </summary>
	public void onInputTakeoverFailed(int errorCode) {
		GameHelper.Log ("InputTakeoverFailed. Code:" + errorCode);
		SetServerError((ErrorCode)errorCode);
		_serverLoaded = true;
	}



	public void onLaunch(LaunchResponse response)
	{
		Director.GameData.LaunchData = response;
		// Stores the launch data and immediately sends the login request, with this object as
		// listener for the reply.
		RequestHelper.login(this);
	}
	
	public void onLaunchFailed(int errorCode)
	{
		Logger.info("onLaunchFailed errorCode -> " + errorCode);
	}



}
