/*
 * Fetches the player's achieved bingo cards from the server and plays each card's get window in
 * turn. GetBingoList_ pushes StateGetBingoList_, whose phase 0 starts
 * CoroutineServerGetBingoList_. That coroutine sends the request and waits until the listener
 * callbacks set _serverLoaded, then reports the error code back so the state either pulls itself
 * or opens the connection-error dialog. After loading, _selectBingoNum acts as a cursor into
 * _bingoDetailList: GenerateCheck shows the window for the current card or ends the sequence, and
 * BingoNextCheck advances the cursor and calls GenerateCheck again after a delay. The public flags
 * are read and written by other scene components to coordinate the window, its buttons and the
 * reward display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalledex.BingoGet;
using Dalledex;
using Dalledex.Model;
using Dalledex.Network;

public class BingoGetData : SceneDalledexBase, GetAchieveBingoListener.IEventListener
{
    public GameObject _maskLayer;
		
    private bool _serverLoaded = false;
    
    //ビンゴ情報のリスト
    private List<Dalledex.Model.Bingo> _bingoDetailList = new List<Dalledex.Model.Bingo>();

    private BingoBundleLoad _bingoBundel;
    private bool _isBingoLoad = false;                    //ビンゴのリクエスト完了フラグ
    private int _selectBingoNum = 0;                      //選択したビンゴ

    private bool _bingoInfoUpdateFlag = false;            //ビンゴカード情報更新するかのフラグ
    private GameObject _bingoGetWindow;                   //ビンゴゲットウィンドウ
    private bool _bingoBtnActiveFlag = false;             //ビンゴ取得ボタンのアクティブ
    private bool _bingoGetEndFlg = false;                 //ビンゴの取得終了かどうか

    private bool _rewardInfoUpdateFlag = false;           //報酬データ更新フラグ
    private bool _bingoCompleteFlg = false;               //ビンゴゲット完了フラグ
    private bool _bingoStageEffectsFlg = false;           //ビンゴの演出を連続再生しないためのフラグ

    private bool _isDialogError = false;

    //取得報酬情報
    private string _rewardName1 = "";
    private string _rewardName2 = "";
    private string _rewardName3 = "";
    private string _rewardName4 = "";
    private string _rewardName5 = "";
    private string _rewardName6 = "";
    private GameObject _OKBtn;
    private List<string> _getRewardICN = new List<string>();
    private List<string> _getRewardInfo = new List<string>();
    private List<string> _getRewardName = new List<string>();
    private List<int> _getRewardKind = new List<int>();
    
    [SerializeField]
    private SceneBingoGet _sceneBase;
    
    //サーバーのデータが取り終わっていればtrue
    public bool ServerLoaded
    {
        set { _serverLoaded = value; }
        get { return _serverLoaded; }
    }
    
    //ビンゴリストからビンゴの取得
    public List<Dalledex.Model.Bingo> BingoDetailList
    {
        set { _bingoDetailList = value; }
        get { return _bingoDetailList; }
    }

    public BingoBundleLoad BingoBundle
    {
        set { _bingoBundel = value; }
        get { return _bingoBundel; }
    }
    
    //ビンゴのリクエスト結果（レスポンスが来たらtrue）
    public bool IsBingoLoad
    {
        set { _isBingoLoad = value; }
        get { return _isBingoLoad; }
    }

    //選択したビンゴ
    public int SelectBingoNum
    {
        set { _selectBingoNum = value; }
        get { return _selectBingoNum; }
    }
    
    //ビンゴリストのデータを変更したらtrue
    public bool BingoInfoUpdateFlag
    {
        set { _bingoInfoUpdateFlag = value; }
        get { return _bingoInfoUpdateFlag; }
    }
    //ビンゴ取得ウィンドウを閉じる時にtrueにしてボタンを押せるようにする
    public bool BingoBtnActiveFlag
    {
        set { _bingoBtnActiveFlag = value; }
        get { return _bingoBtnActiveFlag; }
    }
    //報酬データ更新されたらtrue
    public bool RewardInfoUpdateFlag
    {
        set { _rewardInfoUpdateFlag = value; }
        get { return _rewardInfoUpdateFlag; }
    }
    //ビンゴ達成完了フラグ
    public bool BingoCompleteFlg
    {
        set { _bingoCompleteFlg = value; }
        get { return _bingoCompleteFlg; }
    }
    //ビンゴステージで演出入っていたらtrue
    public bool BingoStageEffectsFlg
    {
        set { _bingoStageEffectsFlg = value; }
        get { return _bingoStageEffectsFlg; }
    }

    public string RewardName1
    {
        set { _rewardName1 = value; }
        get { return _rewardName1; }
    }
    public string RewardName2
    {
        set { _rewardName2 = value; }
        get { return _rewardName2; }
    }
    public string RewardName3
    {
        set { _rewardName3 = value; }
        get { return _rewardName3; }
    }
    public string RewardName4
    {
        set { _rewardName4 = value; }
        get { return _rewardName4; }
    }
    public string RewardName5
    {
        set { _rewardName5 = value; }
        get { return _rewardName5; }
    }
    public string RewardName6
    {
        set { _rewardName6 = value; }
        get { return _rewardName6; }
    }
    public List<string> GetRewardICN
    {
        set { _getRewardICN = value; }
        get { return _getRewardICN; }
    }
    public List<string> GetRewardInfo
    {
        set { _getRewardInfo = value; }
        get { return _getRewardInfo; }
    }
    public List<string> GetRewardName
    {
        set { _getRewardName = value; }
        get { return _getRewardName; }
    }
    public List<int> GetRewardKind
    {
        set { _getRewardKind = value; }
        get { return _getRewardKind; }
    }

    public  bool IsEnd
    {
        get { return _bingoGetEndFlg; }
    }
    protected override void Awake()
    {

    }
	
    /// <summary>
    /// GameObject.Find only returns active objects, so BingoGetWindow and OKBtn must be active in
    /// the scene when Start runs; the window is hidden only after both are found.
    /// </summary>
    protected override void Start()
    {
        _bingoInfoUpdateFlag = true;
        _bingoGetWindow = GameObject.Find("BingoGetWindow");
        _OKBtn = GameObject.Find("OKBtn").gameObject;
        _bingoGetWindow.SetActive(false);
    }

    protected override void Update()
    {
            base.Update();
    }

    //ダイアログの設定
    private void setDialog(string dialogName, string[] args, bool isError = false)
    {
        _isDialogError = isError;
        if (!isError)
        {
            _dialog.Id = dialogName;
            _dialog.NoBtnDisp = false;
            if (args != null)
            {
                _dialog.SetMessageArgs(args);
            }
            State.Push(StateDialog);      //ダイアログに飛ぶ
            State.Extra = _dialog;
        }
        else
        {
            State.Push(StateConnectionError);
        }
    }

    public void HideOKBtn()
    {
        //OKボタンを非表示
        _OKBtn.SetActive(false);
    }
    public void ShowOKBtn()
    {
        _OKBtn.SetActive(true);
    }

    /// <summary>
    /// Shows the get window while the cursor is inside the list, and otherwise finishes. For
    /// example, with 3 cards, indices 0 to 2 each open the window; at 4 the else branch runs. The
    /// result is false only when the list is exhausted and the previous scene was not ResultMenu.
    /// </summary>
    public bool GenerateCheck()
    {
        bool checkFlag = true;
        if (_selectBingoNum < _bingoDetailList.Count)
        {
            GameHelper.Log("ビンゴの演出あります INDEX:" + _selectBingoNum + "数:" + _bingoDetailList.Count);
            GameHelper.Log("ビンゴの演出あります ID:" + _bingoDetailList[_selectBingoNum].Id);

            _bingoGetEndFlg = false;
            _bingoInfoUpdateFlag = true;
            _bingoBtnActiveFlag = false;
            HideOKBtn();
            _bingoGetWindow.SetActive(true);

        }
        else
        {
            GameHelper.Log("ビンゴの演出ありません");
            _bingoBtnActiveFlag = true;
            ShowOKBtn();
            SetMaskDisp(false);
            if (Director.PrevScene == "ResultMenu")
            {
                // The component is looked up on the object named BingoGet rather than taken from
                // _sceneBase.
                SceneBingoGet BingoScene = GameObject.Find("BingoGet").GetComponent<SceneBingoGet>();
                BingoScene.root_id = 4;
            }
            else
                checkFlag = false;

            _bingoGetEndFlg = true;
        }
        return checkFlag;
    }

    /// <summary>
    /// The window is hidden before the cursor advances, so the next GenerateCheck starts from a
    /// closed window even if it immediately reopens it.
    /// </summary>
    public void BingoNextCheck()
    {
        _bingoGetWindow.SetActive(false);
        _selectBingoNum++;
        GameHelper.Log("ビンゴ演出非表示");
        StartCoroutine(SleepWait(2.0f));
    }

    /// <summary>
    /// Any result returned by GenerateCheck is discarded here, so callers that need it must call
    /// GenerateCheck directly.
    /// </summary>
    private IEnumerator SleepWait(float time)
    {
        yield return new WaitForSeconds(time);
        GenerateCheck();
    }

    /// <summary>
    /// Scales obj from 0.9 back to full size over 0.3 seconds with a bounce, and turns the mask
    /// layer on. The tween is returned so the caller can attach its own completion handling.
    /// </summary>
    public TweenScale SetBtnClickAnime(GameObject obj)
    {
        var anm = TweenScale.Begin(obj, 0.3f, Vector3.one);
        anm.from = new Vector3(0.9f, 0.9f, 1.0f);
        anm.method = UITweener.Method.BounceIn;
        SetMaskDisp(true);

        return anm;
    }

    public void SetMaskDisp(bool flag)
    {
        _maskLayer.SetActive(flag);
    }

    /// <summary>
    /// A null name does nothing at all. Otherwise, whatever the main source is playing is stopped
    /// before the effect plays at volume 1.0.
    /// </summary>
    public void SePlay(string se)
    {
        if (se == null)
        {
            return;
        }
        Director.SoundManager.MainSource.Stop();
        Director.SoundManager.Play(se, 1.0f);
    }

		
	/// <summary>
	/// Both flags are cleared before the state is pushed, so observers of IsBingoLoad and
	/// ServerLoaded see false until the new response has been handled.
	/// </summary>
	public void GetBingoList_()
	{
		_isBingoLoad = false;
		_serverLoaded = false;

		State.Push(StateGetBingoList_);
	}
	
	/// <summary>
	/// Every phase returns Yield; the state leaves the stack only through State.Pull in phase 3 or
	/// in the non-error path of phase 9.
	/// </summary>
	private StateStack.Result StateGetBingoList_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		
		if(State.Phase == 0)
		{
			// The phase moves to 1 before the coroutine starts, so the next tick waits instead of
			// sending a second request.
			State.Phase = 1;
			
			//エラー情報の初期化
			ClearServerError();
			StartCoroutine(CoroutineServerGetBingoList_(
				(r) => {
							
					if(r == Dalledex.Network.ErrorCode.Error_None)
					{
						_isBingoLoad = true;
						State.Phase = 3;
					}
					else if(r == Dalledex.Network.ErrorCode.Error_Bingo_Not_Found)
					{
						GameHelper.Log("達成したビンゴカードがありません");
						_isBingoLoad = true;
						State.Phase = 3;
					}
					else
					{
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
				}
			));
		}
		else if(State.Phase == 1)
		{
			//サーバーからのレスポンスを待つフェイズ
		}
		else if(State.Phase == 2)
		{
			//確認ダイアログ待ち
			if( _sceneBase.GetDialogOpenEnd() == true)
			{
				State.Phase = 4;
			}
		}
		else if(State.Phase == 3)
		{
			//基底クラスステートのプルフェーズ
			State.Pull();
		}
		else if(State.Phase == 4)
		{
			//Bingoダイアログ戻り待ち
			if(_sceneBase.GetDialogEnd() == true && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = 0;
			}
			else if(_sceneBase.GetDialogEnd() == true && (int)_sceneBase.GetMainBaseErrorDealing() >= (int)SceneDalledexBase.ErrorDealings.Reboot)
			{
				// Any dealing at or above Reboot goes back to phase 1, where the state waits for the
				// server response callback.
				State.Phase = 1;
			}
			else if(_sceneBase.GetDialogEnd() == true && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
		}
		else if(State.Phase == 9)
		{
			//ダイアログの終了を待つフェイズ
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError == true)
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
	
	public void RewindRequest()
	{
		_isBingoLoad = false;

        StartCoroutine(CoroutineServerRewindBingoList_(
        (r) => {
            if (r == true) {
            }
            GameHelper.Log("<color=red>BingoData Reset!</color>");
        }));
	}

	
	//サーバーごしでビンゴリストを取得
	IEnumerator CoroutineServerGetBingoList_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		// This is cleared before the request is sent, so a flag left over from an earlier response
		// cannot end the wait early.
		_serverLoaded = false;
		GameHelper.Log("Bingo request...");
		
		//エラー情報の初期化
		ClearServerError(true);
		//リクエスト発行
		Dalledex.Network.RequestHelper.getAchieveBingoList(this);
		
		//タイムアウト対応版・通信を待つ
		yield return StartCoroutine(CoroutineTimeOut(() =>
		{
			bool r = true;
			
			if(_serverLoaded == false || IsServerError() == r)
			{
				return true;
			}
			
			return false;
		}));
		
		callback(_lastServerError);
	}

    //ビンゴデータのリセット待ち
    public IEnumerator CoroutineServerRewindBingoList_(System.Action<bool> callback)
    {
        _isBingoLoad = false;
        GameHelper.Log("Bingo RewindRequest...");

        //チェック待ち
       yield return null;
       while (true)
        {
            if (_isBingoLoad == true)
                break;

            yield return null;
        }
        callback(true);
    }

	//リクエスト成功
	#region GetAchieveBingoListener.IEventListener
	public void onGetAchieveBingo (GetAchieveBingoResponse response)
	{
		// The list is replaced rather than appended to, so cards from an earlier request do not
		// carry over. _serverLoaded is set last, so the waiting coroutine only proceeds once the
		// list is complete.
		_serverError = Dalledex.Network.ErrorCode.Error_None;
		_bingoDetailList = new List<Dalledex.Model.Bingo>();
		
		Logger.info("<color=green>" + string.Format("onGetAchieveBingo:{0}", response.AchieveBingoList.Count) + "</color>");
		foreach (Dalledex.Model.Bingo bingo in response.AchieveBingoList) {
			bingo.putLog();
			_bingoDetailList.Add(bingo);
		}

        GameHelper.Log("<color=yellow>Bingo request...</color>");
        _serverLoaded = true;
	}
	
	//リクエスト失敗
	public void onGetAchieveBingoFailed (int errorCode)
	{
		// The error is stored before _serverLoaded is set, so the waiting predicate sees both the
		// error and the arrival together.
		SetServerError((Dalledex.Network.ErrorCode)errorCode);
		
		Logger.info("<color=yellow>" + string.Format("onGetAchieveBingoFailed:{0}", errorCode) + "</color>");
		_serverLoaded = true;
	}
	
	#endregion
}
