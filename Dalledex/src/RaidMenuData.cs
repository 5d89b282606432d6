/*
 * Runs the raid menu's server requests and keeps their results for the scene, which reads them
 * through properties. Every operation follows one pattern. A public entry method shows _maskLayer,
 * clears a done-flag and pushes a state function on State. Phase 0 of that state starts a
 * coroutine, which sends a RequestHelper request and waits until the matching listener callback
 * sets the flag; the callback does this on success and on failure alike. The coroutine then passes
 * the last server error to a lambda that picks the next phase: 2 pops the state, 12 waits on a
 * dialog, and some states add scene changes or warning panels. A summon reply triggers
 * checkInfoRaid, whose reply requests the raid list, and that reply requests info for each raid.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Raid;
/// <summary>
/// Implements each listener interface it names, so RequestHelper calls back into this same object.
/// The listener methods at the end are where most done-flags become true.
/// </summary>
public class RaidMenuData:SceneDalledexBase,
        Dalledex.Network.CheckInfoRaidListener.IEventListener,
        Dalledex.Network.GetRescuerListener.IEventListener,
        Dalledex.Network.PushBravoListener.IEventListener,
        Dalledex.Network.RequestFriendListener.IEventListener,
        Dalledex.Network.RequestRescueListener.IEventListener,
        Dalledex.Network.SummonRaidListener.IEventListener,
        Dalledex.Network.TutorialListener.IEventListener,
        IGetBingoListener,
        IGetRaidInfoListener{

	public enum RAID_SCENE_MODE
	{
		ToMain,
		Main,
		AfterMain,
	}

	/// <summary>
	/// Input-blocking layer shown while a request is pending. Entry methods turn it on; success
	/// paths or SetMaskDisp(false) turn it off.
	/// </summary>
	public GameObject _maskLayer;

	/// <summary>
	/// Done-flags. A coroutine clears its flag before sending, and the listener callback sets it on
	/// both success and failure, so every wait ends with or without an error.
	/// </summary>
	private bool _rescueListLoaded = false;
	private bool _isBingoLoad = false;
	private bool _raidInfoLoaded = false;
	private bool _attackerInfoLoaded = false;
	private bool _pushBravo = false;
	private bool _summonBoss = false;
	private bool _rescueSend = false;
	private bool _isRequestFriend = false;
	[SerializeField]
	private SceneRaidMenu _sceneBase;

	/// <summary>
	/// Latest responses kept for later reads. Check_ListPosition reads the check response, and the
	/// summon success lambda and ShowRaidAnimation_ read the summon response.
	/// </summary>
	private CheckInfoRaidResponse _checkInfoRaidResponse;
	private SummonRaidResponse _summonRaidResponse;
	private Monster _detailsMonster;
	private GameObject _detaileMonsterObj;

	//監獄リスト
	private int _selectRaidMonster = 0;
	private int _selectRaidID = 0;
	private string _deleteRaidMonster;
	// フレンドリクエスト用
	private string _friendUserID;
	private bool _serverLoaded = true;

	//ビンゴリスト
	private List<Bingo> _bingoDetailList = new List<Bingo>();

	// 監獄一覧
	private List<RaidInfo> _raidInfo = new List<RaidInfo>();
	// 攻撃者情報一覧
	private List<RaidAttackerInfo> _raidAttackerInfo = new List<RaidAttackerInfo>();

	private List<BravoLog> _bravoLog = new List<BravoLog>();
	
	// 救援者リスト
	private List<OtherUser> _rescueList = new List<OtherUser>();

	//チュートリアルフラグ
	private bool _tutorial131Flag = false;
	private bool _tutorial132Flag = false;
	private bool _tutorial133Flag = false;
	private bool _isTutorialFlag = false;
	// レイドアニメスキップ時間
	private DateTime _summonLastTime;
	// move,rotate監獄スケール
	private float monsterScale=1.25f;

	/// <summary>
	/// Refresh requests for the menu views, exposed through the properties below. This class sets
	/// some of them, for example _raidListUpdateFlag after raid info reloads. The raid list, bingo
	/// and rescue list flags start as true.
	/// </summary>
	private bool _showBossUpdateFlag = false;
	private bool _attackListUpdateFlag = false;
	private bool _attackResultListUpdateFlag = false;
	private bool _raidListUpdateFlag = true;
	private bool _raidResultInfoUpdateFlag = false;
	private bool _raidChallengeInfoUpdateFlag = false;
	private bool _bingoInfoUpdateFlag = true;
	private bool _rescueListUpdateFlag = true;

	/// <summary>
	/// Records whether the last setDialog call showed an error dialog. Phase 12 uses it to choose
	/// between retrying from phase 0 and closing the state.
	/// </summary>
	private bool _isDialogError = false;

	private RaidMenuBundleLoad _raidBundel;
	/// <summary>
	/// When true, a successful rescue-list load only marks _rescueListUpdateFlag and does not open
	/// the relief request panel.
	/// </summary>
	private bool _rescueListRetryFlag = false;
	//どのSSAを再生するか。
	private int _playSSAType = 0;
	
	public RaidMenuBundleLoad RaidBundle{set{_raidBundel=value;}get{return _raidBundel;}}
	public bool ServerLoaded{set{_serverLoaded=value;}get{return _serverLoaded;}}
	public bool RaidInfoLoaded{set{_raidInfoLoaded=value;}get{return _raidInfoLoaded;}}
	public bool AttackerInfoLoaded{set{_attackerInfoLoaded=value;}get{return _attackerInfoLoaded;}}
	public bool IsBingoLoad{set{_isBingoLoad=value;}get{return _isBingoLoad;}}

	public int SelectRaidMonster{set{_selectRaidMonster=value;}get{return _selectRaidMonster;}}
	public int SelectRaidID{set{_selectRaidID=value;}get{return _selectRaidID;}}
	public string DeleteRaidMonster{set{_deleteRaidMonster=value;}get{return _deleteRaidMonster;}}
	public string FriendUserID{set{_friendUserID=value;}get{return _friendUserID;}}
	
	public List<Bingo> BingoDetailList{set{_bingoDetailList=value;}get{return _bingoDetailList;}}

	public bool ShowBossFlag{set{_showBossUpdateFlag=value;}get{return _showBossUpdateFlag;}}
	//監獄詳細
	public Monster DetailsMonster{set{_detailsMonster=value;}get{return _detailsMonster;}}
	public GameObject DetaileMonsterObj{set{_detaileMonsterObj=value;}get{return _detaileMonsterObj;}}

	//救援者リスト
	public List<OtherUser> RescueList{set{_rescueList=value;}get{return _rescueList;}}
	public bool RescueListRetryFlag{set{_rescueListRetryFlag=value;}get{return _rescueListRetryFlag;}}
	public bool RescueListUpdateFlag{set{_rescueListUpdateFlag=value;}get{return _rescueListUpdateFlag;}}
	public bool AttackListUpdateFlag{set{_attackListUpdateFlag=value;}get{return _attackListUpdateFlag;}}
	public bool AttackResultListUpdateFlag{set{_attackResultListUpdateFlag=value;}get{return _attackResultListUpdateFlag;}}
	public bool RaidListUpdateFlag{set{_raidListUpdateFlag=value;}get{return _raidListUpdateFlag;}}
	public bool RaidResultInfoUpdateFlag{set{_raidResultInfoUpdateFlag=value;}get{return _raidResultInfoUpdateFlag;}}
	public bool RaidChallengeInfoUpdateFlag{set{_raidChallengeInfoUpdateFlag=value;}get{return _raidChallengeInfoUpdateFlag;}}
	public bool BingoInfoUpdateFlag{set{_bingoInfoUpdateFlag=value;}get{return _bingoInfoUpdateFlag;}}

	//監獄通信データ
	public List<RaidInfo> RaidInfo{set{_raidInfo=value;}get{return _raidInfo;}}

	public List<BravoLog> BravoLog{set{_bravoLog=value;}get{return _bravoLog;}}

	public List<RaidAttackerInfo> RaidAttackerInfo{set{_raidAttackerInfo=value;}get{return _raidAttackerInfo;}}

	public CheckInfoRaidResponse CheckInfoRaidResponse{set{_checkInfoRaidResponse=value;}get{return _checkInfoRaidResponse;}}
	
	//チュートリアルフラグ
	public bool IsTutorialFlag{set{_isTutorialFlag=value;}get{return _isTutorialFlag;}}
	public bool Tutorial131Flag{set{_tutorial131Flag=value;}get{return _tutorial131Flag;}}
	public bool Tutorial132Flag{set{_tutorial132Flag=value;}get{return _tutorial132Flag;}}
	public bool Tutorial133Flag{set{_tutorial133Flag=value;}get{return _tutorial133Flag;}}
	// move,rotate監獄スケール
	public float MonsterScale{ get{ return monsterScale; } }
	// レイドアニメスキップ用時間
	public DateTime SummonLastTime{ set{ _summonLastTime = value; } get{ return _summonLastTime; } }
	/// <summary>
	/// Set in this class to 0 on reset, 1 for the normal summon animation, 2 for the awake one, and
	/// 3 for the battle-awake text started by SleepWait.
	/// </summary>
	public int PlaySSAType{ set{ _playSSAType = value; } get{ return _playSSAType; } }


	/// <summary>
	/// Sets the server-loaded flag and the raid list and bingo refresh flags to true, the same
	/// values their field initialisers give.
	/// </summary>
	protected override void Awake (){
		_serverLoaded = true;
		_raidListUpdateFlag = true;
		_bingoInfoUpdateFlag = true;
	}

    // Use this for initialization
    protected override void Start () {
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	//監獄リストの位置を監視する。
	public void Check_ListPosition(){
		// Needs an earlier onCheckInfoRaid, because the response is dereferenced here. Each
		// matching entry overwrites the index, so the last match wins, and with no match
		// _selectRaidMonster keeps its old value. Example: ids [A, B, C] and retry id B give index
		// 1.
		string retryBossID = _checkInfoRaidResponse.RetryBossId;
		int loc=0;
		foreach(RaidInfo raidInfo in _raidInfo){
			if(raidInfo.Id == retryBossID){
				_selectRaidMonster = loc;
				GameHelper.Log("Pos:"+loc);
			}
			loc++;
		}
	}

	//監獄による監獄最大数ダイアログを叫ぶ。
	public void ShowMonsterMaxDlog_(){
		// Looks the scene up by object name on each call, so a GameObject named RaidMenu with a
		// SceneRaidMenu must exist in the loaded scene.
		SceneRaidMenu sce = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
		sce.WarningDisp (true, "WarningRaidMenuMonsterMax");
	}

	//Se再生
	public void SePlay (string se){
		// A null name is ignored instead of being passed to the sound manager.
		if(se == null){return;}
		Director.SoundManager.Play (se);
	}

	/// <summary>
	/// Plays a 0.3 second BounceIn from 90% to full size on the pressed object. It also raises the
	/// mask, so the caller must later drop it with SetMaskDisp(false). The tween is returned so the
	/// caller can react when it finishes.
	/// </summary>
	public TweenScale SetBtnClickAnime(GameObject obj){
		TweenScale tw = TweenScale.Begin(obj, 0.3f, Vector3.one);
		tw.from = new Vector3(0.9f, 0.9f, 1f);
		tw.method = UITweener.Method.BounceIn;
		SetMaskDisp (true);
		return tw;
	}

	public void SetMaskDisp(bool flag){
		_maskLayer.SetActive (flag);
	}

	/// <summary>
	/// A non-error dialog fills the shared _dialog with the id, a visible No button and any message
	/// args, and pushes StateDialog. An error dialog only pushes StateConnectionError and leaves
	/// _dialog as it was. Every caller in this class sets State.Phase before calling.
	/// </summary>
	private void setDialog (string dialogName, string[] args, bool isError = false)
	{
		_isDialogError = isError;
		if(!isError){
			_dialog.Id = dialogName;
			_dialog.NoBtnDisp = false;
			if (args != null) {
				_dialog.SetMessageArgs (args);
			}

			State.Push (StateDialog, 0, 0, 0f, null);
			State.Extra = _dialog;
		}else{
			State.Push (StateConnectionError, 0, 0, 0f, null);
		}
	}

	/// <summary>
	/// Entry for a full raid info reload. It blocks input, marks the data as not loaded and pushes
	/// StateRaidInfoConnector_.
	/// </summary>
	public void OnServerRaidDataConnector_(){
		_maskLayer.SetActive (true);
		_serverLoaded = _raidInfoLoaded = false;
		State.Push (StateRaidInfoConnector_, 0, 0, 0f, null);
	}

	private StateStack.Result StateRaidInfoConnector_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		
		switch (State.Phase)
		{
		// Phase 0 moves to 1 before the coroutine starts, so later ticks idle in phase 1 until the
		// callback sets the real next phase.
		case 0:
			State.Phase++;

			ClearServerError ();
			StartCoroutine (CoroutineServerRaidInfoConnector_ (ret=> {
				switch (ret) {
				// On success the mask drops and the raid list is flagged for redraw.
				case ErrorCode.Error_None:
					_maskLayer.SetActive (false);
					_raidListUpdateFlag = true;
					State.Phase = 2;
					break;
				// Both event-closed codes show the RaidEventEnd notice as a plain dialog, and
				// phase 8 waits for its Yes.
				case ErrorCode.Error_Event_Not_Open:
					_maskLayer.SetActive(false);
					State.Phase=8;
					setDialog ("RaidEventEnd", null);
					break;
				case ErrorCode.Error_Event_Period_Overed:
					_maskLayer.SetActive(false);
					State.Phase=8;
					setDialog ("RaidEventEnd", null);
					break;
						
				// Any other code opens the connection error dialog. Confirming it in phase 12
				// restarts the request from phase 0.
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;

		// Moves on to phase 3, which does nothing, and pops the state.
		case 2:
			State.Phase++;
			State.Pull ();

			break;
			
		case 3:
			break;
			
		// Yes on the event-end notice pops this state and loads the RaidRanking scene with a
		// transparent 0.5 second transition.
		case 8:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				State.Pull ();
				Director.LoadLevel("RaidRanking",Director.TransitionModes.Transparent,0.5f);
			}
			break;
				
		case 9:
			// Same scene change as phase 8, but it waits for the scene base to report its own
			// dialog closed, not for _dialog's result.
			if (_sceneBase.GetDialogEnd ()) {
				State.Pull ();
				Director.LoadLevel("RaidRanking", Director.TransitionModes.Transparent, 0.5f);
			}
			break;
			
		// Phases 10 and 11 follow the scene base's dialog. Phase 10 waits until it has finished
		// opening, and phase 11 acts on the chosen error dealing once it has closed.
		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;

		case 11:
			// The error dealing is compared in this order. Retry and Warning restart the request.
			// Anything at or above Reboot parks the state in phase 1, where nothing more
			// happens.
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			// Confirming an error dialog retries from phase 0. Confirming a plain notice pops the
			// state and hides the mask.
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}

	IEnumerator CoroutineServerRaidInfoConnector_(Action<ErrorCode> callback)
	{
		// Both loaded flags are cleared, but the wait watches only _raidInfoLoaded.
		// onGetRaidInfoList or onCheckInfoRaidFailed raises it, so per-raid info replies may still
		// be arriving when the callback runs.
		_raidInfoLoaded = false;
		_attackerInfoLoaded = false;

		GameHelper.Log("Get Raid Info request.");
		ClearServerError (true);
		RequestHelper.checkInfoRaid (this);
		
		yield return StartCoroutine (CoroutineTimeOut (() => !_raidInfoLoaded || IsServerError()));
		
		// The callback receives _lastServerError, which holds whatever the failure callbacks
		// recorded through SetServerError.
		callback (_lastServerError);
	}

	public void GetBingoDetailListConnector_(){
		// Cleared before the request because onGetBingo only appends to this list.
		_bingoDetailList.Clear ();
		_maskLayer.SetActive (true);
		_isBingoLoad = false;
		State.Push (StateGetBingoList_, 0, 0, 0f, null);
	}

	private StateStack.Result StateGetBingoList_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		
		switch (State.Phase)
		{
		case 0:
			State.Phase++;
			
			ClearServerError ();			
			StartCoroutine (CoroutineServerGetBingoDetail_ (ret=> {
				switch (ret) {
				case ErrorCode.Error_None:
					_maskLayer.SetActive (false);
					State.Phase = 2;
					break;
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		// Success pops straight away and leaves _bingoInfoUpdateFlag as it was.
		case 2:
			State.Pull ();
			break;

		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;

		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}

	IEnumerator CoroutineServerGetBingoDetail_(Action<ErrorCode> callback)
	{
		_isBingoLoad = false;
		
		GameHelper.Log("<color=yellow>Bingo request...</color>");
		ClearServerError (true);
		// Asks for raid-type bingo, passing "0" and DifficultType.NONE. Results come back through
		// onGetBingoList and onGetBingo.
		RequestHelper.getCurrentBingo (this, gv.BingoType.Raid, "0", QuestMenu.DifficultType.NONE);
		
		// The wait ends when the first item, even a null one, reaches onGetBingo, because only
		// that method sets _isBingoLoad.
		yield return StartCoroutine (CoroutineTimeOut (() => !_isBingoLoad || IsServerError()));
		
		callback (_lastServerError);
	}

	//ビンゴ情報更新用
	public void OnServerRaidInfoUpdateConnector_(){
		// Same steps as OnServerRaidDataConnector_, reusing StateRaidInfoConnector_.
		_maskLayer.SetActive (true);
		_serverLoaded = _raidInfoLoaded = false;
		State.Push (StateRaidInfoConnector_, 0, 0, 0f, null);
	}

	public void OnServerBravoConnector_(){
		_maskLayer.SetActive (true);
		_pushBravo = false;
		State.Push (StateBravo_, 0, 0, 0f, null);
	}

	private StateStack.Result StateBravo_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		
		switch (State.Phase)
		{
		case 0:
			State.Phase++;
			
			ClearServerError ();
			StartCoroutine (CoroutineServerBravoConnector_ (ret=> {
				switch (ret) {
				// On success the WarningBravo panel opens on the scene before phase 2 pops the
				// state.
				case ErrorCode.Error_None:
					_maskLayer.SetActive (false);
					SceneRaidMenu sce = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
					sce.WarningDisp (true, "WarningBravo");
					State.Phase = 2;
					break;

				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		case 2:
			State.Pull ();
			break;

		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;

		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}
	
	IEnumerator CoroutineServerBravoConnector_(Action<ErrorCode> callback)
	{
		_serverError = ErrorCode.Error_None;
		_pushBravo = false;

		GameHelper.Log("Push Bravo.");
		ClearServerError (true);
		RequestHelper.pushBravo (this);
		
		yield return StartCoroutine (CoroutineTimeOut (() => !_pushBravo || IsServerError()));
		
		callback (_lastServerError);
	}

	public void OnServerSummonConnector_(){
		_maskLayer.SetActive (true);
		_serverLoaded = _summonBoss = false;
		State.Push (StatSummon_, 0, 0, 0f, null);
	}

	private StateStack.Result StatSummon_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		
		switch (State.Phase)
		{
		case 0:
			State.Phase++;
			
			ClearServerError ();
			StartCoroutine (CoroutineServerSummonConnector_ (ret=> {
				switch (ret) {
				// Success stores the summon's LastTime for skipping the animation and starts the
				// animation. _summonRaidResponse is already set, because onSummonRaid stores it
				// before raising _summonBoss.
				case ErrorCode.Error_None:
					_maskLayer.SetActive (false);
					GameHelper.Log(ret);
					_summonLastTime=_summonRaidResponse.SummonRaid.LastTime;
					ShowRaidAnimation_();
					State.Phase = 2;
					break;
				// Too few tickets. The boss view and attack list refreshes are cancelled, the
				// summon panel is closed, and the RaidSummonFailure notice is shown.
				case ErrorCode.Error_Raid_Ticket_Not_Enough:
					_maskLayer.SetActive (false);
					ShowBossFlag=false;
					AttackListUpdateFlag=false;
					SceneRaidMenu sce = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
					sce.WarningDisp (false, "WarningRaidMenuSummons");
					GameHelper.Log("レイドのチケットが足りない!!");
					State.Phase = 9;
					setDialog ("RaidSummonFailure", null);
					break;
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		case 2:
			State.Pull ();
			break;

		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;

		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}

	public void ShowRaidAnimation_(){
		GameHelper.Log ("<color=yellow>" + "IsAwake:" + _summonRaidResponse.IsAwake + "</color>");
		GameHelper.Log ("<color=yellow>" + "_selectRaidMonster:" + _selectRaidMonster + "</color>");
		// Resets the selected list index to 0 and clears the animation type before picking one.
		_selectRaidMonster=0;
		_playSSAType = 0;
		SceneRaidMenu sce = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
		// colliderオフ
		sce.WarningDisp (false, "WarningRaidMenuSummons");
		// スキップ用のカバーオン
		sce.ShowSkipCover ();
		// IsAwake decides which generator runs. Awake means type 2 with GenerateAwakeSSA, and
		// otherwise type 1 with GenerateNormalSSA. Both objects are found by name, so they must
		// exist in the scene.
		if ( _summonRaidResponse.IsAwake ) {
			// 覚醒
			_playSSAType=2;
			GenerateAwakeSSA oGeneAwakeSSA = GameObject.Find ("GenerateAwakeSSA").GetComponent<GenerateAwakeSSA> ();
			oGeneAwakeSSA.Generate ();
		} else {
			// 普通の
			_playSSAType=1;
			GenerateNormalSSA oGeneNormalSSA = GameObject.Find ("GenerateNormalSSA").GetComponent<GenerateNormalSSA> ();
			oGeneNormalSSA.Generate ();
		}
	}

	// 一発目の攻撃演出用
	public void OnShowFirstAttack_()
	{
		// Clears the mask and the boss and challenge refresh flags, then hands over to the scene's
		// first-summons request.
		_maskLayer.SetActive (false);
		_showBossUpdateFlag = false;
		_raidChallengeInfoUpdateFlag = false;
		
		SceneRaidMenu sce = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
		sce.OnServerFirstBossSummonsConnector_();
	} 
	IEnumerator CoroutineServerSummonConnector_( Action<ErrorCode> callback )
	{
		_serverError = ErrorCode.Error_None;
		_summonBoss = false;
		
		GameHelper.Log("<color=yellow>SummonBoss.</color>");
		ClearServerError (true);
		RequestHelper.summonRaid (this);
		
		// onSummonRaid or onSummonRaidFailed raises _summonBoss. Each of them also fires a new
		// checkInfoRaid that nothing here waits for.
		yield return StartCoroutine (CoroutineTimeOut (() => !_summonBoss || IsServerError()));
		
		callback (_lastServerError);
	}

	/// <summary>
	/// Returns at once. The battle-awake animation starts 0.5 seconds later in SleepWait.
	/// </summary>
	public void ShowRaidAwakeAnimation_(){
		// 最後にレイド覚醒文字
		StartCoroutine (SleepWait ( 0.5f ) );
	}

	/// <summary>
	/// After the delay it sets animation type 3, shows the skip cover again, and generates the
	/// battle-awake animation from the object found by name.
	/// </summary>
	IEnumerator SleepWait( float _flTime ){
		yield return new WaitForSeconds( _flTime );
		_playSSAType=3;
		SceneRaidMenu sce = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
		sce.ShowSkipCover ();
		GenerateBattleAwakeSSA _BattleAwakeSSA = GameObject.Find ("GenerateBattleAwakeSSA").GetComponent<GenerateBattleAwakeSSA> ();
		_BattleAwakeSSA.Generate ();
	}

	/// <summary>
	/// Raids the awake animation show.
	/// </summary>
	public void OnShowAfterAwake_(){
		// Final step after the awake animations: the skip cover is dropped, then the scene judges
		// and shows the win or loss.
		SceneRaidMenu sce= GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
		// カバーを消す（アニメーション消し）
		sce.HideSkipCover ();
		//　勝敗表示
		sce.ResultWinCheck ();
	}

	/// <summary>
	/// Raid_summon_ex.救援者リスト
	/// </summary>
	public void OnServerRescueListConnector_(){
		_maskLayer.SetActive (true);
		_serverLoaded = _rescueListLoaded = false;
		State.Push (StateRescueList_, 0, 0, 0f, null);
	}

	private StateStack.Result StateRescueList_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		
		switch (State.Phase)
		{
		case 0:
			State.Phase++;
			
			ClearServerError ();
			StartCoroutine (CoroutineServerRescueListConnector_ (ret=> {
				switch (ret) {
				// On success a first load opens the relief request panel. With RescueListRetryFlag
				// set, the list is only marked for redraw. This path does not hide the mask.
				case ErrorCode.Error_None:
					if(!_rescueListRetryFlag){
						SceneRaidMenu sce = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
						sce.WarningDisp (true, "WarningRaidMenuReliefRequest");
					}else{
						_rescueListUpdateFlag = true;
					}
					State.Phase = 2;
					break;
					
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		case 2:
			State.Pull ();
			break;

		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;

		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}

	IEnumerator CoroutineServerRescueListConnector_( Action<ErrorCode> callback )
	{
		_serverError = ErrorCode.Error_None;
		_rescueListLoaded = false;
		
		GameHelper.Log("<color=yellow>RescueList.</color>");
		ClearServerError (true);
		// onGetRescuer rebuilds RescueList, and it or onGetRescuerFailed ends the wait.
		RequestHelper.getRescuer(this);
		
		yield return StartCoroutine (CoroutineTimeOut (() => !_rescueListLoaded || IsServerError()));
		
		callback (_lastServerError);
	}
	
	public void OnServerSendRescueConnector_(){
		_maskLayer.SetActive (true);
		_serverLoaded = _rescueSend = false;
		State.Push (StateSendRescue_, 0, 0, 0f, null);
	}

	private StateStack.Result StateSendRescue_()
	{
		// The scene is looked up on every tick. The success lambda keeps the instance found on the
		// tick that started the request.
		SceneRaidMenu sce= GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
		StateStack.Result res = StateStack.Result.Yield;
		
		switch (State.Phase)
		{
		case 0:
			State.Phase++;
			
			ClearServerError ();
			StartCoroutine (CoroutineServerSendRescueConnector_ (ret=> {
				switch (ret) {
				// Success closes the relief request panel. The re-challenge panel opens in phase
				// 2.
				case ErrorCode.Error_None:
					_maskLayer.SetActive (false);
					sce.WarningDisp (false, "WarningRaidMenuReliefRequest");
					State.Phase = 2;
					break;
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		// Pops the state, stops the boss view refresh and opens the WarningRaidMenuReChallenge
		// panel.
		case 2:
			State.Pull ();
			ShowBossFlag = false;
			sce.WarningDisp (true, "WarningRaidMenuReChallenge");
			break;

		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;

		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}
	
	IEnumerator CoroutineServerSendRescueConnector_( Action<ErrorCode> callback )
	{
		_serverError = ErrorCode.Error_None;
		_rescueSend = false;
		
		GameHelper.Log("<color=yellow>SendRescue.</color>");
		ClearServerError (true);
		// Sends the current RescueList, so the list must be filled first by
		// OnServerRescueListConnector_ or through its setter.
		RequestHelper.requestRescue ( this, RescueList);
		
		yield return StartCoroutine (CoroutineTimeOut (() => !_rescueSend || IsServerError()));
		
		callback (_lastServerError);
	}

	public void DeleteRaidBoss(){
		GameHelper.Log("<color=yellow>STEP1</color>");
		// DeleteRaidMonster must hold the raid id before this call. The delete request is sent
		// without a listener. StateRaidDeleteInfoUpdate_ then reloads raid info like
		// StateRaidInfoConnector_, but without the event-closed branches.
		string raidID = _deleteRaidMonster;
		RequestHelper.deleteRaidInfo (raidID);
		_maskLayer.SetActive (true);
		_serverLoaded = _raidInfoLoaded = false;
		State.Push (StateRaidDeleteInfoUpdate_, 0, 0, 0f, null);
	}

	private StateStack.Result StateRaidDeleteInfoUpdate_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		
		switch (State.Phase)
		{
		case 0:
			State.Phase++;
			
			ClearServerError ();
			StartCoroutine (CoroutineServerRaidInfoConnector_ (ret=> {
				switch (ret) {
				case ErrorCode.Error_None:
					_maskLayer.SetActive (false);
					_raidListUpdateFlag = true;
					GameHelper.Log("<color=yellow>STEP2</color>");
					State.Phase = 2;
					break;
					
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		case 2:
			State.Pull ();
			break;

		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;

		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}

	//TutorialReset///////////////
	public void OnServerTutorialReset_(){
		// The reset entry does not raise the mask, while the 131 to 133 entries do.
		GameHelper.Log ("<color=red>チュートリアルリセット</color>");
		_isTutorialFlag = false;
		State.Push (StateTutorialReset_, 0, 0, 0f, null);
	}

	private StateStack.Result StateTutorialReset_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		switch (State.Phase){
			case 0:
				State.Phase++;
				
				ClearServerError ();
				StartCoroutine (CoroutineServerTutorialReset_ (ret=> {
					switch (ret) {
					case ErrorCode.Error_None:
						GameHelper.Log ("<color=red>チュートリアルリセット</color>");
						State.Phase = 2;
						break;
					default:
						State.Phase = 12;
						setDialog ("ConnectionError", null, true);
						break;
					}
				}));
				break;
				
			case 1:
				break;
				
			case 2:
				State.Pull ();
				break;
			case 10:
				if (_sceneBase.GetDialogOpenEnd ()) {
					State.Phase++;
				}
				break;
			
			case 11:
				if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
					State.Phase = 0;
				} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
					State.Phase = 1;
				} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
					State.Phase = 0;
				}
				break;

		case 12:
				if (_dialog.Result == DialogCommon.Results.Yes)
				{
					if(_isDialogError){
						State.Phase = 0;
					}else{
						State.Pull ();
						SetMaskDisp(false);
					}
				}
				break;
			}
			
			return res;
		}
	
	IEnumerator CoroutineServerTutorialReset_( Action<ErrorCode> callback )
	{
		_isTutorialFlag = false;
		_serverError = ErrorCode.Error_None;
		GameHelper.Log("Tutorial Reset...");
		ClearServerError (true);
		// Sends -1, where the other tutorial coroutines send 131, 132 or 133. onTutorial or
		// onTutorialFailed ends the wait.
		RequestHelper.tutorial (this, -1);
		yield return StartCoroutine (CoroutineTimeOut (() => !_isTutorialFlag || IsServerError()));
		callback (_lastServerError);
	}

	public void OnServerTutorial131_(){
		_maskLayer.SetActive (true);
		_isTutorialFlag = false;
		State.Push (StateTutorial131_, 0, 0, 0f, null);
	}

	private StateStack.Result StateTutorial131_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		switch (State.Phase){
		case 0:
			State.Phase++;
			
			ClearServerError ();
			StartCoroutine (CoroutineServerTutorial131_ (ret=> {
				switch (ret) {
				// Sets _isTutorialFlag again and hides the mask. onTutorial has already set the
				// flag on success.
				case ErrorCode.Error_None:
					_isTutorialFlag = true;
					_maskLayer.SetActive (false);
					State.Phase = 2;
					break;
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		case 2:
			State.Pull ();
			break;
		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;
		
		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}
	
	IEnumerator CoroutineServerTutorial131_( Action<ErrorCode> callback )
	{
		_isTutorialFlag = false;
		_serverError = ErrorCode.Error_None;
		ClearServerError (true);
		RequestHelper.tutorial (this, 131);
		
		yield return StartCoroutine (CoroutineTimeOut (() => !_isTutorialFlag || IsServerError()));
		
		callback (_lastServerError);
	}

	public void OnServerTutorial132_(){
		// Same flow as OnServerTutorial131_, with 132 sent to the server.
		_maskLayer.SetActive (true);
		_isTutorialFlag = false;
		State.Push (StateTutorial132_, 0, 0, 0f, null);
	}

	private StateStack.Result StateTutorial132_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		switch (State.Phase){
			case 0:
				State.Phase++;
				
				ClearServerError ();
				StartCoroutine (CoroutineServerTutorial132_ (ret=> {
					switch (ret) {
					case ErrorCode.Error_None:
						_isTutorialFlag = true;
						_maskLayer.SetActive (false);
						State.Phase = 2;
						break;
					default:
						State.Phase = 12;
						setDialog ("ConnectionError", null, true);
						break;
					}
				}));
				break;
				
			case 1:
				break;
				
			case 2:
				State.Pull ();
				break;
			case 10:
				if (_sceneBase.GetDialogOpenEnd ()) {
					State.Phase++;
				}
				break;
			
			case 11:
				if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
					State.Phase = 0;
				} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
					State.Phase = 1;
				} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
					State.Phase = 0;
				}
				break;

		case 12:
				if (_dialog.Result == DialogCommon.Results.Yes)
				{
					if(_isDialogError){
						State.Phase = 0;
					}else{
						State.Pull ();
						SetMaskDisp(false);
					}
				}
				break;
			}
			
			return res;
		}
	
	IEnumerator CoroutineServerTutorial132_( Action<ErrorCode> callback )
	{
		_isTutorialFlag = false;
		_serverError = ErrorCode.Error_None;
		ClearServerError (true);
		RequestHelper.tutorial (this, 132);
		
		yield return StartCoroutine (CoroutineTimeOut (() => !_isTutorialFlag || IsServerError()));
		
		callback (_lastServerError);
	}

	public void OnServerTutorial133_(){
		// Same flow as OnServerTutorial131_, with 133 sent to the server.
		_maskLayer.SetActive (true);
		_isTutorialFlag = false;
		State.Push (StateTutorial133_, 0, 0, 0f, null);
	}

	private StateStack.Result StateTutorial133_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		switch (State.Phase){
		case 0:
			State.Phase++;
			
			ClearServerError ();
			StartCoroutine (CoroutineServerTutorial133_ (ret=> {
				switch (ret) {
				case ErrorCode.Error_None:
					_isTutorialFlag = true;
					_maskLayer.SetActive (false);
					State.Phase = 2;
					break;
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		case 2:
			State.Pull ();
			break;
		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;
		
		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}
	
	IEnumerator CoroutineServerTutorial133_( Action<ErrorCode> callback )
	{
		_isTutorialFlag = false;
		_serverError = ErrorCode.Error_None;
		ClearServerError (true);
		RequestHelper.tutorial (this, 133);
		
		yield return StartCoroutine (CoroutineTimeOut (() => !_isTutorialFlag || IsServerError()));
		
		callback (_lastServerError);
	}
	//TutorialReset///////////////
	
	public void RequestFriend(){
		GameHelper.Log ("申請開始");
		_isRequestFriend = false;
		_stateStack.Push (StaterRequestFriend_, 0, 0, 0f, null);
	}
	
	private StateStack.Result StaterRequestFriend_()
	{
		StateStack.Result res = StateStack.Result.Yield;
		switch (State.Phase)
		{
		case 0:
			State.Phase++;
			
			ClearServerError ();
			StartCoroutine (CoroutineServerRequestFriend_ (ret=> {
				switch (ret) {
				// On success the result panel and its refresh flags are shut off and the mask is
				// hidden. The detail monster object is destroyed and the sent-request panel is
				// shown.
				case ErrorCode.Error_None:
					SceneRaidMenu sce = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu> ();
					sce.WarningDisp (false, "WarningRaidMenuResult");
					SetMaskDisp (false);
					ShowBossFlag=false;
					RaidResultInfoUpdateFlag = false;
					AttackResultListUpdateFlag = false;
					if(DetaileMonsterObj != null){
						// DestroyImmediate removes the object at once instead of at the end of the
						// frame. The field is nulled so later null checks see it gone.
						UnityEngine.Object.DestroyImmediate(DetaileMonsterObj, true);
						DetaileMonsterObj=null;}
					sce.WarningDisp (true, "WarningSendFriendRequest");
					State.Phase = 2;
					break;
				// Already being friends shows ShakeFriendAlready as a plain notice, so confirming
				// it pops the state instead of retrying.
				case ErrorCode.Error_It_Is_Already_Friends:
					State.Phase = 12;
					setDialog ("ShakeFriendAlready", null);
					break;
				default:
					State.Phase = 12;
					setDialog ("ConnectionError", null, true);
					break;
				}
			}));
			break;
			
		case 1:
			break;
			
		case 2:
			State.Pull ();
			break;
		case 10:
			if (_sceneBase.GetDialogOpenEnd ()) {
				State.Phase++;
			}
			break;
		
		case 11:
			if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Retry) {
				State.Phase = 0;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () >= ErrorDealings.Reboot) {
				State.Phase = 1;
			} else if (_sceneBase.GetDialogEnd () && _sceneBase.GetMainBaseErrorDealing () == ErrorDealings.Warning ) {
				State.Phase = 0;
			}
			break;

	case 12:
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError){
					State.Phase = 0;
				}else{
					State.Pull ();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return res;
	}
	
	IEnumerator CoroutineServerRequestFriend_( Action<ErrorCode> callback )
	{
		_serverError = ErrorCode.Error_None;
		_isRequestFriend = false;
		
		GameHelper.Log("Get Friend Request list request.");
		ClearServerError (true);
		// _friendUserID must hold decimal digits that fit a long. long.Parse throws on null,
		// non-numeric or overflowing text.
		RequestHelper.requestFriend (this, long.Parse (_friendUserID));

		yield return StartCoroutine (CoroutineTimeOut (() => !_isRequestFriend || IsServerError()));
		
		callback (_lastServerError);
	}

	public void onCheckInfoRaid (CheckInfoRaidResponse response)
	{
		Logger.info ("<color=green>CheckInfoRaidResponse</color>");

		_checkInfoRaidResponse = null;
		
		// local保管用
		_checkInfoRaidResponse = response;

		Logger.info ("<color=green>onCheckInfoRaid</color>");

		// Bravo entries are appended to the existing list, which is not cleared here, so each
		// check adds its entries to the earlier ones.
		foreach(BravoLog bravo in response.BravoLog){
			Logger.info ("<color=yellow>" + string.Format ("Bravo : {0} Name : {1} Time : {2}", bravo.Message, bravo.Name, bravo.Time.ToString()) + "</color>");
			BravoLog.Add(bravo);
		}
		// Chains two requests. The first is the raid list, whose handler also asks for info on
		// each raid; the second is a RaidAttackerInfo list with an empty id.
		RequestHelper.getRaidInfoList (this);
		RequestHelper.getRaidAttackerInfoList (this, string.Empty);
	}
	
	public void onCheckInfoRaidFailed (int errorCode)
	{
		Logger.info ("<color=green>Error:" + errorCode + "</color>");
		// Raises both loaded flags so the waits end, then records the error for the state's
		// callback.
		_raidInfoLoaded = true;
		_attackerInfoLoaded = true;
		SetServerError ((ErrorCode)errorCode);
	}

	public void onGetRaidInfo (RaidInfo result)
	{
		Logger.info ("<color=yellow>" + string.Format ("Raid : {0} Model : {1} Name : {2} LastTime : {3}", result.Id, result.MonsterModelId, result.Name, result.LastTime.ToString()) + "</color>");
		RaidInfo.Add (result);
	}
	
	public void onGetRaidInfoList (List<Dalledex.Model.RaidInfo> result)
	{
		// A new list replaces the old one, so raids missing from this reply drop out.
		// onGetRaidInfo then adds each entry.
		_raidInfo = new List<RaidInfo> ();

		Logger.info ("<color=green>" + string.Format ("onGetRaidInfoList:{0}", result.Count) + "</color>");
		foreach(RaidInfo raid in result){
			onGetRaidInfo(raid);
			// 監獄詳細データ取得
			RequestHelper.getRaidAttackerInfoList(this, raid.Id);
		}
		// Set after each per-raid request has been sent but before their replies arrive. This flag
		// is what ends the raid info wait.
		_raidInfoLoaded = true;
	}
	
	public void onGetRaidAttackerInfo (RaidAttackerInfo result)
	{
		Logger.info ("<color=yellow>" + string.Format ("User : {0} Name : {1} Damage : {2}", result.UserId, result.UserName, result.Damage) + "</color>");
		RaidAttackerInfo.Add (result);
	}
	
	public void onGetRaidAttackerInfoList (List<Dalledex.Model.RaidAttackerInfo> result)
	{
		// Each list reply replaces the previous list. Example: replies for raid A, then raid B,
		// leave only B's entries.
		RaidAttackerInfo = new List<RaidAttackerInfo> ();

		Logger.info ("<color=green>" + string.Format ("onGetRaidAttackerInfoList:{0}", result.Count) + "</color>");
		foreach(RaidAttackerInfo attacker in result){
			onGetRaidAttackerInfo(attacker);
		}
		_attackerInfoLoaded = true;
	}

	public void onPushBravo (PushBravoResponse response)
	{
		Logger.info ("<color=green>onPushBravo</color>");
		_pushBravo = true;
	}

	public void onPushBravoFailed (int errorCode)
	{
		_pushBravo = true;
		SetServerError ((ErrorCode)errorCode);
	}
	
	public void onSummonRaid (SummonRaidResponse response)
	{
		Logger.info ("<color=green>onSummonRaid</color>");
		_summonRaidResponse = null;
		// localで保管する。
		_summonRaidResponse = response;
		// The response is stored before the flag is raised, so the success lambda can read
		// LastTime and IsAwake from it.
		_summonBoss = true;
		// Starts a raid info check after the summon. The failure callback does the same, so the
		// raid list is refreshed either way.
		RequestHelper.checkInfoRaid (this);
	}
	
	public void onSummonRaidFailed (int errorCode)
	{
		_summonBoss = true;
		SetServerError ((ErrorCode)errorCode);
		Logger.info ("<color=yellow>" + string.Format("onSummonRaidFailed:{0}<{1}>",errorCode,(ErrorCode)errorCode) + "</color>");
		RequestHelper.checkInfoRaid (this);
	}
	
	public void onGetRescuer (GetRescuerResponse response){
		Logger.info ("<color=green>onGetRescuer</color>");
		// RescueList is rebuilt from the response each time, not merged with the old one.
		RescueList = new List<OtherUser> ();
		foreach(OtherUser user in response.Rescuer){
			Logger.info ("<color=yellow>" + string.Format ("Id : {0} Name : {1} Leader : {2}", user.Id, user.Name, user.LeaderName) + "</color>");
			RescueList.Add(user);
		}
		_rescueListLoaded = true;
	}
	
	public void onGetRescuerFailed (int errorCode){
		_rescueListLoaded = true;
		SetServerError ((ErrorCode)errorCode);
	}

	public void onRequestRescue (RequestRescueResponse response)
	{
		Logger.info ("<color=green>onRequestRescue</color>");
		foreach(OtherUser user in response.RequestUsers){
			Logger.info ("<color=yellow>" + string.Format ("Id : {0} Name : {1} Leader : {2}", user.Id, user.Name, user.LeaderName) + "</color>");
		}
		_rescueSend = true;
	}

	public void onRequestRescueFailed (int errorCode){
		_rescueSend = true;
		SetServerError ((ErrorCode)errorCode);
	}

	public void onGetBingo (Bingo result)
	{
		// Null results are skipped, but they still end the bingo wait below.
		if(result != null){
			BingoDetailList.Add(result);
			// Builds a debug line with the id, the type and the achievement count out of 9, then
			// fields that depend on the type. Next come the nine conditions as three groups of
			// marks, 'o' for complete and '_' otherwise, and '*' when RewardStatus7 is complete.
			// Example: conditions 1, 2 and 5 complete give |oo_|_o_|___|.
			string wkLog = string.Format ("Id : {0} Type : {1} {2}/9 ", result.Id, result.Type, result.AchievementCount);
			switch(result.Type)
			{
				case gv.BingoType.Hunting:wkLog += string.Format ("AreaId : {0} Difficult : {1} Index : {2}", result.AreaId, result.Difficult, result.Index);break;
				case gv.BingoType.Urawaza:wkLog += string.Format ("AreaId : {0} Index : {1}", result.AreaId, result.Index);break;
				case gv.BingoType.Quest:wkLog += string.Format ("AreaId : {0} Difficult : {1} Index : {2}", result.AreaId, result.Difficult, result.Index);break;
				default:wkLog += string.Format ("Index : {0}", result.Index);break;
			}
			wkLog += "|";
			wkLog += result.ConditionStatus1 == gv.BingoStatus.Complete?"o":"_";
			wkLog += result.ConditionStatus2 == gv.BingoStatus.Complete?"o":"_";
			wkLog += result.ConditionStatus3 == gv.BingoStatus.Complete?"o":"_";
			wkLog += "|";
			wkLog += result.ConditionStatus4 == gv.BingoStatus.Complete?"o":"_";
			wkLog += result.ConditionStatus5 == gv.BingoStatus.Complete?"o":"_";
			wkLog += result.ConditionStatus6 == gv.BingoStatus.Complete?"o":"_";
			wkLog += "|";
			wkLog += result.ConditionStatus7 == gv.BingoStatus.Complete?"o":"_";
			wkLog += result.ConditionStatus8 == gv.BingoStatus.Complete?"o":"_";
			wkLog += result.ConditionStatus9 == gv.BingoStatus.Complete?"o":"_";
			wkLog += "|";
			wkLog += result.RewardStatus7 == gv.BingoStatus.Complete?"*":string.Empty;
			Logger.info ("<color=yellow>" + wkLog + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt1 : {0} {1}/{2}", result.ConditionText1, result.ConditionCount1, result.ConditionTarget1) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt2 : {0} {1}/{2}", result.ConditionText2, result.ConditionCount2, result.ConditionTarget2) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt3 : {0} {1}/{2}", result.ConditionText3, result.ConditionCount3, result.ConditionTarget3) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt4 : {0} {1}/{2}", result.ConditionText4, result.ConditionCount4, result.ConditionTarget4) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt5 : {0} {1}/{2}", result.ConditionText5, result.ConditionCount5, result.ConditionTarget5) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt6 : {0} {1}/{2}", result.ConditionText6, result.ConditionCount6, result.ConditionTarget6) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt7 : {0} {1}/{2}", result.ConditionText7, result.ConditionCount7, result.ConditionTarget7) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt8 : {0} {1}/{2}", result.ConditionText8, result.ConditionCount8, result.ConditionTarget8) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("CndTxt9 : {0} {1}/{2}", result.ConditionText9, result.ConditionCount9, result.ConditionTarget9) + "</color>");
			// For a monster reward the level is logged in place of the count.
			Logger.info ("<color=yellow>" + string.Format ("Reward1 : {0} {1}", result.Reward1, result.RewardKind1 == gv.GiftType.Monster?result.RewardMonsterLevel1 : result.RewardCount1) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("Reward2 : {0} {1}", result.Reward2, result.RewardKind2 == gv.GiftType.Monster?result.RewardMonsterLevel2 : result.RewardCount2) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("Reward3 : {0} {1}", result.Reward3, result.RewardKind3 == gv.GiftType.Monster?result.RewardMonsterLevel3 : result.RewardCount3) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("Reward4 : {0} {1}", result.Reward4, result.RewardKind4 == gv.GiftType.Monster?result.RewardMonsterLevel4 : result.RewardCount4) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("Reward5 : {0} {1}", result.Reward5, result.RewardKind5 == gv.GiftType.Monster?result.RewardMonsterLevel5 : result.RewardCount5) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("Reward6 : {0} {1}", result.Reward6, result.RewardKind6 == gv.GiftType.Monster?result.RewardMonsterLevel6 : result.RewardCount6) + "</color>");
			Logger.info ("<color=yellow>" + string.Format ("Reward7 : {0} {1}", result.Reward7, result.RewardKind7 == gv.GiftType.Monster?result.RewardMonsterLevel7 : result.RewardCount7) + "</color>");
		}
		_isBingoLoad = true;
	}
	
	public void onGetBingoList (List<Bingo> result)
	{
		// Hands each item to onGetBingo. An empty list adds nothing and leaves _isBingoLoad as it
		// was.
		foreach(Bingo bingo in result){
			onGetBingo(bingo);
		}
	}

		public void onRequestFriend (RequestFriendResponse response){
			_isRequestFriend = true;
			
		}
		
		public void onRequestFriendFailed (int errorCode){
			_isRequestFriend = true;
			SetServerError ((ErrorCode)errorCode);
			GameHelper.Log ("申請エラー:" + errorCode);
		}
	
		public void onTutorial (TutorialResponse response)
		{
			Logger.info ("<color=green>" + string.Format ("TutorialProgress:{0}", Director.GameData.TutorialProgress) + "</color>");
			// The tutorial flag dictionary can be null, so it is logged only when present.
			if(UniqueComponent<gv>.Instance.My.TutorialFlag!=null){
			foreach(KeyValuePair<long,bool> flagType in UniqueComponent<gv>.Instance.My.TutorialFlag){
				Logger.info ("<color=green>" + string.Format ("Tutorial{0}:{1}", flagType.Key,flagType.Value) + "</color>");
			}
			}
			_isTutorialFlag = true;
		}
		
		public void onTutorialFailed (int errorCode){
			Logger.info ("<color=yellow>" + string.Format ("onTutorialFailed:{0}", errorCode) + "</color>");
			// Failure also raises the flag so the tutorial wait ends, then records the error.
			_isTutorialFlag = true;
			SetServerError ((ErrorCode)errorCode);
		}
}
