/*
 * Holds the raid ranking menu's shared state and runs its server loads. Each load starts from a
 * public On…Connector method, which shows the mask, clears the loaded flags and pushes a
 * phase-driven state onto State. In phase 0 that state starts a coroutine that sends the request
 * with this object as listener. The listener callbacks fill the fields, and the coroutine's
 * callback moves the state to phase 2 on success or to phase 9 after pushing the connection error
 * state. The first load runs in a fixed order: event info first, then the ranking list. The sort
 * buttons flip PositionOrderFlag and SelectOrderFlag, which choose the request parameters, and
 * then call OnServerRankingListConnector_.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using Dalledex;
using Dalledex.Network.DB;
using static gv;
using Dalledex.Network;

namespace Dalledex.RaidRanking
{
	/// <summary>
	/// Implements the ranking, monster and event-info listener interfaces, so RequestHelper gets
	/// this object as the listener and the responses arrive in the on… methods below.
	/// </summary>
	public class RankingMenuData : SceneDalledexBase, GetRankingListener.IEventListener, IGetMonsterListener, IGetMonsterListListener, IGetEventInfoListener{
		/// <summary>
		/// Toggled only through SetMaskDisp: shown when a load or a button tap starts, and hidden
		/// again when the load ends or the tap is handled.
		/// </summary>
		public GameObject _maskLayer;
		[SerializeField] private SceneRankingMenu _sceneBase;


		public enum RANKING_SCENE_MODE {
			ToMain,
			Main,
			AfterMain
		};

		private bool _serverLoaded = true;									//サーバー通信のロードが終了しているかどうか
		private bool _positionOrderFlag = true;								//ポジションで並び変えているかどうか
		private bool _selectOrderFlag = false;								//ランキングのDBを切り替えるかどうか
		private bool _rankingListUpdateFlag = false;						//RankingListScriptに「更新しろ」と命令を送っているかどうか
		private bool _rankinglistLoaded = false;							// ランキングリストの通信が終わったか
		private bool _eventInfoLoaded = false;								//イベント情報リストの通信が終わったかどうか
		private bool _detailsBaseUpdateFlag = false;						// MenuScriptに「情報を持ってこい」と伝える
		private List<Model.RankingInfo> _rankingList = new List<Model.RankingInfo>();	// ランキング一覧
		private bool _liveUpdateFlag = false;								// リスト更新フラグ
		private bool _livePositionFlag = false;								//プレイヤーの位置を調べるかどうかのフラグ
		private bool _livePositionOffsetFlag = false;						//ランキング一覧の一番上にプレイヤーを持ってくるフラグ
		private bool _showLodingFlag = false;								//ローディング画面を表示させる

		private int _startPosition;											//何番目からMENUのランキング一覧を表示するか
		private int _livePosition;											//プレイヤー、ライブランキングでの場所
		private int _myRankPosition;									//ランキング一覧でのプレイヤーの位置
		private int _myIndex;										//ランキング一覧での実際にプレイヤーの順位

		private int _maxRanking;												// 総ランキング人数
		private bool _isEvent;													// ランキング報酬事業中かどうか
		private string _openURL;												// 報酬一覧URL
		private Model.Monster _detailsMonster;									//イベントボス情報格納用

		private GameObject _detaileMonsterObj;

		public bool ServerLoaded
		{ 
			get { return _serverLoaded; }
			set { _serverLoaded = value; }
		}
		public bool PositionOrderFlag
		{ 
			get { return _positionOrderFlag; }
			set { _positionOrderFlag = value; }
		}
		public bool SelectOrderFlag
		{ 
			get { return _selectOrderFlag; }
			set { _selectOrderFlag = value; }
		}
		public bool RankingListUpdateFlag
		{ 
			get { return _rankingListUpdateFlag; }
			set { _rankingListUpdateFlag = value; }
		}
		public bool LiveUpdateFlag
		{ 
			get { return _liveUpdateFlag; }
			set { _liveUpdateFlag = value; }
		}
		public int MyRankPosition
		{ 
			get { return _myRankPosition; }
			set { _myRankPosition = value; }
		}
		public int MyIndex
		{ 
			get { return _myIndex; }
			set { _myIndex = value; }
		}
		public int MaxRanking
		{ 
			get { return _maxRanking; }
			set { _maxRanking = value; }
		}

		public int StartPosition
		{ 
			get { return _startPosition; }
			set { _startPosition = value; }
		}

		public int LivePosition
		{ 
			get { return _livePosition; }
			set { _livePosition = value; }
		}

		public bool LivePositionFlag
		{ 
			get { return _livePositionFlag; }
			set { _livePositionFlag = value; }
		}
		public bool LivePositionOffsetFlag
		{ 
			get { return _livePositionOffsetFlag; }
			set { _livePositionOffsetFlag = value; }
		}

		public bool ShowLodingFlag
		{ 
			get { return _showLodingFlag; }
			set { _showLodingFlag = value; }
		}

		public bool DetailsBaseUpdateFlag
		{ 
			get { return _detailsBaseUpdateFlag; }
			set { _detailsBaseUpdateFlag = value; }
		}

		public List<Model.RankingInfo> RankingList
		{ 
			get { return _rankingList; }
			set { _rankingList = value; }
		}

		public Model.Monster DetailsMonster
		{ 
			get { return _detailsMonster; }
			set { _detailsMonster = value; }
		}
		public GameObject DetaileMonsterObj
		{ 
			get { return _detaileMonsterObj; }
			set { _detaileMonsterObj = value; }
		}

		private CheckInfoRaidResponse _checkInfoRaidResponse;				// チェックインフォレイドをプールしておく

		public CheckInfoRaidResponse CheckInfoRaidResponse
		{ 
			get { return _checkInfoRaidResponse; }
			set { _checkInfoRaidResponse = value; }
		}

		private List<Model.RankingInfo> _selectRanking = new List<Model.RankingInfo>();	// DB切り替えの時にRankingList一時格納用

		public List<Model.RankingInfo> SelectRanking
		{ 
			get { return _selectRanking; }
			set { _selectRanking = value; }
		}
		public float MonsterScale{ get { return 2.0f; } }

		public bool IsEvent
		{ 
			get { return _isEvent; }
			set { _isEvent = value; }
		}
		public string OpenURL
		{ 
			get { return _openURL; }
			set { _openURL = value; }
		}

		/// <summary>
		/// Sets the flag to false even though the field starts as true. Because of this, the sort
		/// buttons don't start a reload until a list has arrived or a load has completed.
		/// </summary>
		protected override void Awake ()
		{
			_serverLoaded = false;
		}

		protected override void Start ()
		{
		}

		public void OnServerEventCheck_(){
		}


		/// <summary>
		/// A null name plays no sound.
		/// </summary>
		public void SePlay(string se) {
			if(se != null) {
				Director.SoundManager.Play(se);
			}
		}
		/// <summary>
		/// Scales obj from 0.9 up to full size over 0.3 seconds with a bounce, and shows the mask.
		/// Callers attach their handler to the returned tween's onFinished, and those handlers hide
		/// the mask again.
		/// </summary>
		public TweenScale SetBtnClickAnime(GameObject obj) {
			TweenScale tween = TweenScale.Begin(obj,0.3f,Vector3.one);
			tween.from = new Vector3(0.9f,0.9f,1);
			tween.method = UITweener.Method.BounceIn;
			SetMaskDisp(true);
			return tween;
		}
		public void SetMaskDisp(bool flag){
			_maskLayer.SetActive(flag);
		}

		// ダイアログを開く関数
		private bool _isDialogError;

		/// <summary>
		/// On the normal path, configures _dialog with the id and optional message arguments, hides
		/// its No button and pushes the dialog state with _dialog as Extra. With isError set,
		/// dialogName and args are ignored and only the connection error state is pushed.
		/// _isDialogError records which path was taken, so phase 9 of the load states can choose
		/// between retrying and closing.
		/// </summary>
		private void setDialog(string dialogName, string[] args, bool isError = false) {
			_isDialogError = isError;
			if (isError == false) {
				_dialog.Id = dialogName;
				_dialog.NoBtnDisp = false;
				if (args != null) _dialog.SetMessageArgs(args);
				State.Push(StateDialog);
				State.Extra = _dialog;
			} else {
				State.Push(StateConnectionError);
			}
		}
		// アイテムリストのサーバー通信
		public void OnServerFirstEventInfoConnector_() {
			// Entry point of the first load. Event info is fetched first, and only on success is
			// the first ranking list load started.
			GameHelper.Log("OnServerFirstEventInfoConnector_");

			SetMaskDisp( true );
			_serverLoaded = _eventInfoLoaded = false;
			State.Push(StateFirstEventInfo_);
		}
		/// <summary>
		/// Phase 0 starts the request and moves to phase 1, which idles until the coroutine's
		/// callback sets phase 2 (success) or phase 9 (error). Phases 3 and 4 wait for the scene's
		/// dialog to finish opening and then act on its error dealing.
		/// </summary>
		private StateStack.Result StateFirstEventInfo_() {
			StateStack.Result result_ = StateStack.Result.Yield;
			if(State.Phase == 0) {
				State.Phase = 1;

				ClearServerError(false);
				StartCoroutine(CoroutineServerEventInfoConnector_(delegate(ErrorCode r) {
					if(r == ErrorCode.Error_None) {
						State.Phase = 2;
						_eventInfoLoaded = true;
						// Pushes the ranking list state from inside the callback. This state stays
						// in phase 2 and pulls itself when it next runs.
						OnServerFirstRankingListConnector_();
						
					} else {
						State.Phase = 9;
						setDialog("ConnectionError", null, true);

					}
				}));
			} else if(State.Phase == 1) {
			} else if(State.Phase == 2) {
				State.Pull();
			} else if(State.Phase == 3) {
				if(!_sceneBase.GetDialogOpenEnd()) {
					;
				} else {
					State.Phase = 4;
				}
			} else if(State.Phase == 4) {
				// Retry and Warning both restart from phase 0 and send the request again. Reboot
				// or any higher dealing parks the state in phase 1, where nothing happens.
				if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry) {
					State.Phase = 0;  // 処理開始から実行しなおしてもう一回通信
				} else if(_sceneBase.GetDialogEnd() && SceneDalledexBase.ErrorDealings.Reboot <= _sceneBase.GetMainBaseErrorDealing()) {
					State.Phase = 1;
				} else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning) {
					State.Phase = 0;// 一から実行しなおし
				}
			} else if(State.Phase == 9) {//ConnectionErrorのダイアログが閉じ終わったら
				// When the error came through setDialog with isError true, a Yes result reruns the
				// whole request from phase 0. Otherwise the state is pulled and the mask hidden.
				if(_dialog.Result == DialogCommon.Results.Yes) {
					if(_isDialogError) {
						State.Phase = 0;
					} else {
						State.Pull();
						SetMaskDisp(false);
					}
				}
			}
			
			return result_;
		}
		/// <summary>
		/// Sends the event-info request, waits through CoroutineTimeOut on a condition over
		/// _eventInfoLoaded, then passes _lastServerError to the callback. Success is therefore
		/// decided only by the recorded server error.
		/// </summary>
		private IEnumerator CoroutineServerEventInfoConnector_(Action<ErrorCode> callback) {
			ClearServerError(true);
			GameHelper.Log("CoroutineServerEventInfoConnector_");
			RequestHelper.getEventInfoList(this);

			yield return StartCoroutine(CoroutineTimeOut(delegate {
				bool bul = true;
				return _eventInfoLoaded == bul;
			}));
			callback(_lastServerError);
			yield break;
		}

		// ランキングリストのサーバー通信
		public void OnServerRankingListLiveConnector() {
			GameHelper.Log("OnServerRankingListLiveConnector");

			SetMaskDisp( true );
			_serverLoaded = _rankinglistLoaded = false;

			// Centres the player in the 20-entry page. For example, _livePosition 25 gives a start
			// of 25 - 1 - 9 = 15, so the page covers offsets 15–34 and offset 24 is its tenth row.
			// Any _livePosition of 10 or less clamps the start to 0.
			int CenterPosition = 9;

			//始まるときのポジションによって例外を作る
			if( _livePosition - 1 - CenterPosition < 0 ) {
				_startPosition = 0;
			} else {
				_startPosition = _livePosition - 1 - CenterPosition;
			}

			// Cleared here because onGetRanking only appends to the list.
			_rankingList.Clear();

			State.Push(StateRankingListLive_);
		}
		/// <summary>
		/// Same phase layout as the other load states. On success it hides the mask, raises
		/// _rankingListUpdateFlag and _serverLoaded, but doesn't recompute _myRankPosition.
		/// </summary>
		private StateStack.Result StateRankingListLive_() {
			StateStack.Result result_ = StateStack.Result.Yield;
			if(State.Phase == 0) {
				State.Phase = 1;
				
				ClearServerError(false);
				StartCoroutine(CoroutineServerRankingLiveListConnector_(delegate(ErrorCode r) {
					if(r == ErrorCode.Error_None) {
						State.Phase = 2;
						
						SetMaskDisp( false );
						_rankingListUpdateFlag = true;
						
						_serverLoaded = true;
					} else {
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
				}));
			} else if(State.Phase == 1) {
			} else if(State.Phase == 2) {
				SetMaskDisp( false );
				State.Pull();
			} else if(State.Phase == 3) {
				if(!_sceneBase.GetDialogOpenEnd()) {
					;
				} else {
					State.Phase = 4;
				}
			} else if(State.Phase == 4) {
				if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry) {
					State.Phase = 0;  // 処理開始から実行しなおしてもう一回通信
				} else if(_sceneBase.GetDialogEnd() && SceneDalledexBase.ErrorDealings.Reboot <= _sceneBase.GetMainBaseErrorDealing()) {
					State.Phase = 1;
				} else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning) {
					State.Phase = 0;// 一から実行しなおし
				}
			} else if(State.Phase == 5) {
				if(!_sceneBase.GetDialogOpenEnd()) {
					;
				} else {
					State.Phase = 6;
				}
			} else if(State.Phase == 6) {
				if(_sceneBase.GetDialogEnd()) {
					SetMaskDisp( false );
					State.Pull();
				}
			} else if(State.Phase == 9) {//ConnectionErrorのダイアログが閉じ終わったら
				if(_dialog.Result == DialogCommon.Results.Yes) {
					if(_isDialogError) {
						State.Phase = 0;
					} else {
						State.Pull();
						SetMaskDisp(false);
					}
				}
			}
			return result_;
		}
		/// <summary>
		/// Always asks for 20 Raid entries in the Free range from _startPosition. Only the
		/// All/Friend choice follows _selectOrderFlag; PositionOrderFlag isn't consulted here.
		/// </summary>
		private IEnumerator CoroutineServerRankingLiveListConnector_(Action<ErrorCode> callback) {
			ClearServerError(true);
			GameHelper.Log("CoroutineServerRankingLiveListConnector_");
			
			if(!_selectOrderFlag) {
				RequestHelper.getRanking(this, gv.RankingType.Raid, _startPosition, 20, RankingSearchType.All, RankingRangeType.Free);
			}
			else {
				RequestHelper.getRanking(this, gv.RankingType.Raid, _startPosition, 20, RankingSearchType.Friend, RankingRangeType.Free);
			}

			yield return StartCoroutine(CoroutineTimeOut(delegate {
				bool bul = true;
				return ( !_rankinglistLoaded || IsServerError() == bul );
			}));
			callback(_lastServerError);
			yield break;
		}
		/// <summary>
		/// Resets the page start to 0 and empties the list before pushing the state, so the
		/// response fills a fresh first page.
		/// </summary>
		public void OnServerFirstRankingListConnector_() {
			GameHelper.Log("OnServerFirstRankingListConnector_");

			SetMaskDisp( true );
			_serverLoaded = _rankinglistLoaded = false;
			_startPosition = 0;
			_rankingList.Clear();
			State.Push(StateFirstRankingList_);
		}
		/// <summary>
		/// Matches StateRankingList_ except that success doesn't look up the RankingMenu scene to
		/// deactivate its loading display.
		/// </summary>
		public StateStack.Result StateFirstRankingList_() {
			StateStack.Result result_ = StateStack.Result.Yield;
			if(State.Phase == 0) {
				State.Phase = 1;

				ClearServerError(false);
				StartCoroutine(CoroutineServerRankingListConnector_(delegate(ErrorCode r) {
					if(r == ErrorCode.Error_None) {
						State.Phase = 2;


						// Runs after onGetRanking has filled _rankingList and _myIndex, so the
						// player's row can be located in the new page.
						RankingAction_();

						SetMaskDisp( false );
						_rankingListUpdateFlag = true;
						
						_serverLoaded = true;
					} else {
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
				}));
			} else if(State.Phase == 1) {
			} else if(State.Phase == 2) {
				State.Pull();
				SetMaskDisp( false );
			} else if(State.Phase == 3) {
				if(!_sceneBase.GetDialogOpenEnd()) {
					;
				} else {
					State.Phase = 4;
				}
			} else if(State.Phase == 4) {
				if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry) {
					// The loading display is switched back on before phase 0 sends the request
					// again.
					_sceneBase.SetLoadActive();
					State.Phase = 0;  // 処理開始から実行しなおしてもう一回通信
				} else if(_sceneBase.GetDialogEnd() && SceneDalledexBase.ErrorDealings.Reboot <= _sceneBase.GetMainBaseErrorDealing()) {
					State.Phase = 1;
				} else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning) {
					State.Phase = 0;// 一から実行しなおし
				}
			} else if(State.Phase == 5) {
				if(!_sceneBase.GetDialogOpenEnd()) {
					;
				} else {
					State.Phase = 6;
				}
			} else if(State.Phase == 6) {
				if(_sceneBase.GetDialogEnd()) {
					State.Pull();
					SetMaskDisp( false );
				}
			} else if(State.Phase == 9) {//ConnectionErrorのダイアログが閉じ終わったら
				if(_dialog.Result == DialogCommon.Results.Yes) {
					if(_isDialogError) {
						State.Phase = 0;
					} else {
						State.Pull();
						SetMaskDisp(false);
					}
				}
			}
			return result_;
		}
		/// <summary>
		/// Reload used by both sort buttons after they flip a flag. It always restarts from the
		/// first page of the new ordering.
		/// </summary>
		public void OnServerRankingListConnector_() {
			GameHelper.Log("OnServerRankingListConnector_");

			SetMaskDisp( true );
			_serverLoaded = _rankinglistLoaded = false;
			_startPosition = 0;
			_rankingList.Clear();
			State.Push(StateRankingList_);
		}
		public StateStack.Result StateRankingList_() {
			StateStack.Result result_ = StateStack.Result.Yield;
			if(State.Phase == 0) {
				State.Phase = 1;
				
				ClearServerError(false);
				StartCoroutine(CoroutineServerRankingListConnector_(delegate(ErrorCode r) {
					if(r == ErrorCode.Error_None) {
						State.Phase = 2;

						RankingAction_();
						// Finds the scene by the object name RankingMenu to turn off the loading
						// display the sort buttons turned on with SetLoadActive.
						SceneRankingMenu _RankingObj = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
						_RankingObj.SetLoadDeactivate();
						SetMaskDisp( false );
						_rankingListUpdateFlag = true;
						
						_serverLoaded = true;
					} else {
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
				}));
			} else if(State.Phase == 1) {
			} else if(State.Phase == 2) {
				State.Pull();
				SetMaskDisp( false );
			} else if(State.Phase == 3) {
				if(!_sceneBase.GetDialogOpenEnd()) {
					;
				} else {
					State.Phase = 4;
				}
			} else if(State.Phase == 4) {
				if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry) {
					_sceneBase.SetLoadActive();
					State.Phase = 0;  // 処理開始から実行しなおしてもう一回通信
				} else if(_sceneBase.GetDialogEnd() && SceneDalledexBase.ErrorDealings.Reboot <= _sceneBase.GetMainBaseErrorDealing()) {
					State.Phase = 1;
				} else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning) {
					State.Phase = 0;// 一から実行しなおし
				}
			} else if(State.Phase == 5) {
				if(!_sceneBase.GetDialogOpenEnd()) {
					;
				} else {
					State.Phase = 6;
				}
			} else if(State.Phase == 6) {
				if(_sceneBase.GetDialogEnd()) {
					State.Pull();
					SetMaskDisp( false );
				}
			} else if(State.Phase == 9) {//ConnectionErrorのダイアログが閉じ終わったら
				if(_dialog.Result == DialogCommon.Results.Yes) {
					if(_isDialogError) {
						State.Phase = 0;
					} else {
						State.Pull();
						SetMaskDisp(false);
					}
				}
			}
			return result_;
		}
		/// <summary>
		/// Sets _myRankPosition to the list index of the last entry whose Rank equals MyIndex. For
		/// example, with ranks 1 to 20 and MyIndex 7 it becomes 6. If nothing matches, the previous
		/// value is kept.
		/// </summary>
		public void RankingAction_() {
			int i = 0;
			foreach(var item in _rankingList) {
				if(item.Rank == MyIndex) {
					_myRankPosition = i;
				}
				i++;
			}
		}
		/// <summary>
		/// Chooses one of four requests, always 20 Raid entries from _startPosition.
		/// _selectOrderFlag picks All (false) or Friend (true), and PositionOrderFlag picks the
		/// Free range (true) or the Self range (false).
		/// </summary>
		private IEnumerator CoroutineServerRankingListConnector_(Action<ErrorCode> callback) {
			ClearServerError(true);
			GameHelper.Log("CoroutineServerRankingListConnector_");

			if(!_selectOrderFlag) {
				if(PositionOrderFlag) {
					RequestHelper.getRanking(this, gv.RankingType.Raid, _startPosition, 20, RankingSearchType.All, RankingRangeType.Free);
				}
				else {
					RequestHelper.getRanking(this, gv.RankingType.Raid, _startPosition, 20, RankingSearchType.All, RankingRangeType.Self);
				}
			}
			else {
				if(PositionOrderFlag) {
					RequestHelper.getRanking(this, gv.RankingType.Raid, _startPosition, 20, RankingSearchType.Friend, RankingRangeType.Free);
				}
				else {
					RequestHelper.getRanking(this, gv.RankingType.Raid, _startPosition, 20, RankingSearchType.Friend, RankingRangeType.Self);
				}
			}

			yield return StartCoroutine(CoroutineTimeOut(delegate {
				bool bul = true;
				return ( !_rankinglistLoaded || IsServerError() == bul );
			}));
			callback(_lastServerError);
			yield break;
		}

		/// <summary>
		/// Only logs the monster's ids and level; no field is changed.
		/// </summary>
		public void onGetMonster(Model.Monster result)
		{
			Logger.info ("<color=yellow>" + string.Format( "Id : {0}, MonsterId : {1}, MonsterModelId : {2}, Level : {3}"
				, result.Id,result.MonsterId,result.MonsterModelId,result.Level) + "</color>");
			
		}
		/// <summary>
		/// Replaces the game-wide monster list with the received one.
		/// </summary>
		public void onGetMonsterList(List<Model.Monster> result)
		{
			Director.GameData.Monsters = result;
		}
		/// <summary>
		/// Wraps the single result so it goes through the same button logic as a list.
		/// </summary>
		public void onGetEventInfo(Model.EventInfo result) {
			List<Model.EventInfo> list = new List<Model.EventInfo>();
			list.Add(result);
			
			onGetEventInfoList (list);
		}
		/// <summary>
		/// Shows the reward button only if some event of type BattleScoreRanking has a numeric
		/// Object1 above 0. The loop stops at the first such event; any other event hides the
		/// button. An empty list hides it at once.
		/// </summary>
		public void onGetEventInfoList(List<Model.EventInfo> result) {
			GameHelper.Log("onGetEventInfoList");
			GameObject RankingButton = GameObject.Find("RankingMenu").transform.FindChild("RaidMenuRanking").FindChild("MainContent").FindChild("RewardBtn").gameObject;

			if(result.Count == 0)														//リストが空（事業なし）の場合
			{
				RankingButton.SetActive (false);
				return;
			}
			var OrderEvent = result.OrderBy(events => events.AssetPriority);				//AssetPriorityの順番に並び替える
			List<Model.EventInfo> EventList = OrderEvent.ToList();							//ソートしたのをリストにする
			foreach(var events in EventList) {
				HomeBanner.BannerUseData banner = new HomeBanner.BannerUseData();								//必要な引数のところ

				GameHelper.Log("events.Type : " + events.Type);
				
				if(events.Type == gv.EventType.BattleScoreRanking) {												//EventTypeがレイドボスランキングの場合
					// int.Parse throws a FormatException when Object1 isn't a number, which ends
					// the method before the button is updated.
					GameHelper.Log("int.Parse(events.Object1) : " + int.Parse(events.Object1));
					
					if(0 < int.Parse(events.Object1)) {														//0より大きければスタート
						RankingButton.SetActive (true);
						break;
					} else {																				//小さかったらスキップ
						RankingButton.SetActive (false);
					}
				} else {
					RankingButton.SetActive (false);
				}
			}
		}
		
		/// <summary>
		/// Called once per ranking response. Stores the player's index, the total count and the
		/// event data, then appends the page entries.
		/// </summary>
		public void onGetRanking(GetRankingResponse response)
		{
			Logger.info ("<color=green>onGetRanking:" + response.MyIndex + "/" + response.RankingCount + "</color>");
			Logger.info (string.Format("IsEvent:{0} GiftURL:{1}",response.IsEvent.ToString(),response.GiftURL));
			_myIndex = (int)response.MyIndex;
			// Stored as the last zero-based index; a RankingCount of 150 gives 149.
			_maxRanking = (int)response.RankingCount - 1;
			_isEvent = response.IsEvent;
			GameHelper.Log("_isEvent:" + _isEvent);
			_openURL = response.GiftURL;
			// In the first-load chain this runs after the event-info pass, so a GiftURL of "0"
			// hides the reward button even when the event list showed it.
			if (response.GiftURL == "0") {
			
				GameObject RankingButton = GameObject.Find("RankingMenu").transform.FindChild("RaidMenuRanking").FindChild("MainContent").FindChild("RewardBtn").gameObject;
				RankingButton.SetActive(false);
			}
			foreach(var rank in response.Ranking) {
				var Lv = rank.IsLeaderMaxLevel ? "最大" : rank.LeaderLevel.ToString();
				Logger.info("<color=yellow>" + string.Format( "Rank : {0} score : {1}/{2} Name : {3} Lv : {4}",rank.Rank,rank.Score,rank.HighScore,rank.Name,Lv) + "</color>");
				RankingList.Add(rank);
			}
			// Set only after every entry has been appended, so a reader of _rankinglistLoaded sees
			// the full page.
			_rankinglistLoaded = true;

		}
		/// <summary>
		/// Converts the raw code to ErrorCode and records it with SetServerError.
		/// _rankinglistLoaded is left unchanged.
		/// </summary>
		public void onGetRankingFailed(int errorCode)
		{
			Logger.info ("<color=yellow>" + string.Format( "onGetRankingFailed:{0}<{1}>",errorCode,((ErrorCode)errorCode).ToString()) + "</color>");
			SetServerError((ErrorCode)errorCode);
		}

	}
}
