/*
 * Drives the ranking menu's server traffic and holds the state its buttons and views read. Each
 * connection starts with a public On...Connector method, which shows the input mask, resets the
 * loaded flags and pushes a phase-driven state onto the scene's State stack. That state starts a
 * coroutine that sends a RequestHelper request with this object as the listener and then reports
 * _lastServerError to a callback. The on... listener methods fill the shared fields: _rankingList,
 * _myIndex, _maxRanking, _isEvent and _openURL. On success the state hides the mask and sets
 * RankingListUpdateFlag; on failure it pushes the connection-error state and retries from phase 0
 * once the dialog answers Yes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;

namespace Dalledex.PVPRanking
{
	public class RankingMenuData : SceneDalledexBase,
		GetRankingListener.IEventListener,
		IGetMonsterListener,
		IGetMonsterListListener,
		IGetEventInfoListener
	{
		public enum RANKING_SCENE_MODE : int
		{
			ToMain,
			Main,
			AfterMain
		}
		
		/// <summary>
		/// Blocks input while a request or a button tween runs; SetMaskDisp is the only code here
		/// that toggles it.
		/// </summary>
		public GameObject _maskLayer;

		[SerializeField] SceneRankingMenu _sceneBase;

		
		/// <summary>
		/// Starts true, but Awake clears it; only a successful ranking-list load sets it back to
		/// true.
		/// </summary>
		bool _serverLoaded = true;
		public bool ServerLoaded{
			get { return _serverLoaded; }
			set { _serverLoaded = value; }
		}
		
		/// <summary>
		/// When true, ranking requests use RankingRangeType.Free; when false they use
		/// RankingRangeType.Self.
		/// </summary>
		bool _positionOrderFlag = true;
		public bool PositionOrderFlag{
			get { return _positionOrderFlag; }
			set { _positionOrderFlag = value; }
		}
		
		/// <summary>
		/// When true, ranking requests search RankingSearchType.Friend; when false they search All.
		/// </summary>
		bool _selectOrderFlag;
		public bool SelectOrderFlag{
			get { return _selectOrderFlag; }
			set { _selectOrderFlag = value; }
		}
		
		/// <summary>
		/// Set to true after each successful ranking load and by the sort buttons; nothing in this
		/// class clears it.
		/// </summary>
		bool _rankingListUpdateFlag;
		public bool RankingListUpdateFlag{
			get { return _rankingListUpdateFlag; }
			set { _rankingListUpdateFlag = value; }
		}

		/// <summary>
		/// Cleared before each ranking request and set by onGetRanking once the response has been
		/// appended.
		/// </summary>
		bool _rankinglistLoaded;
		/// <summary>
		/// Cleared when the event-info connection starts; set to true only in that connection's
		/// success callback.
		/// </summary>
		bool _eventInfoLoaded;
		bool _detailsBaseUpdateFlag;
		
		bool _liveUpdateFlag;
		public bool LiveUpdateFlag{
			get { return _liveUpdateFlag; }
			set { _liveUpdateFlag = value; }
		}
		
		int _startPosition; //リストの開始値
		int _livePosition; //リアルタイム探索位置
		int _myRankPosition; //現在のランク配列位置
		/// <summary>
		/// Copied from the MyIndex field of the last ranking response; RankingAction_ matches it
		/// against each entry's Rank.
		/// </summary>
		int _myIndex;
		int _maxRanking;//最大ランキング
		public int MyRankPosition{
			get { return _myRankPosition; }
			set { _myRankPosition = value; }
		}

		public int MyIndex{
			get { return _myIndex; }
			set { _myIndex = value; }
		}

		public int MaxRanking{
			get { return _maxRanking; }
			set { _maxRanking = value; }
		}

		bool _isEvent = false;
		string _openURL;

		public int StartPosition
		{
			get { return this._startPosition; }
			set { this._startPosition = value; }
		}

		public int LivePosition
		{
			get { return this._livePosition; }
			set { this._livePosition = value; }
		}
		
		bool _livePositionFlag;
		public bool LivePositionFlag{
			get { return _livePositionFlag; }
			set { _livePositionFlag = value; }
		}
		
		bool _livePositionOffsetFlag;
		public bool LivePositionOffsetFlag{
			get { return _livePositionOffsetFlag; }
			set { _livePositionOffsetFlag = value; }
		}

		bool _showLodingFlag = false;
		public bool ShowLodingFlag
		{
			get { return this._showLodingFlag; }
			set { this._showLodingFlag = value; }
		}
		
		bool _isDialogError = false;
		public bool DetailsBaseUpdateFlag{
			get { return _detailsBaseUpdateFlag; }
			set { _detailsBaseUpdateFlag = value; }
		}

		List<RankingInfo> _rankingList = new List<RankingInfo>();
		public List<RankingInfo> RankingList{
			get { return _rankingList; }
			set { _rankingList = value; }
		}
		
		List<RankingInfo> _selectRanking = new List<RankingInfo>();

		Monster _detailsMonster;
		public Monster DetailsMonster{
			get { return _detailsMonster; }
			set { _detailsMonster = value; }
		}

		GameObject _detaileMonsterObj;
		public GameObject DetaileMonsterObj{
			get { return _detaileMonsterObj; }
			set { _detaileMonsterObj = value; }
		}

		CheckInfoRaidResponse _checkInfoRaidResponse;
		public CheckInfoRaidResponse CheckInfoRaidResponse{
			get { return _checkInfoRaidResponse; }
			set { _checkInfoRaidResponse = value; }
		}
		
		public List<RankingInfo> SelectRanking{
			get { return _selectRanking; }
			set { _selectRanking = value; }
		}

		/// <summary>
		/// Fixed scale factor of 2 exposed for displaying the details monster.
		/// </summary>
		public float MonsterScale{
			get { return 2.0f; }
		}
		
		public bool IsEvent{
			get { return _isEvent; }
			set { _isEvent = value; }
		}

		public string OpenURL{
			get { return _openURL; }
			set { _openURL = value; }
		}

		//--------------------------------------------------------------------------------------------------------
		//基本処理
		//--------------------------------------------------------------------------------------------------------
		protected override void Awake(){

			// Marks the data as not loaded until the first ranking request succeeds.
			_serverLoaded = false;
		}

		protected override void Start ()
		{
		}

		//--------------------------------------------------------------------------------------------------------
		//通信イベント処理
		//--------------------------------------------------------------------------------------------------------
		public void OnServerEventCheck_(){
		}

		public void SePlay(string se){
			// A null sound name plays nothing.
			if(se == null)	return ;

			Director.SoundManager.Play (se, 1f);
		}

		public TweenScale SetBtnClickAnime(GameObject obj){
			// Tweens the button from 0.9 to full scale over 0.3 seconds with a bounce, and also
			// raises the mask, so each caller's finish handler must call SetMaskDisp(false).
			TweenScale tweenS = TweenScale.Begin(obj,0.3f,Vector3.one);
			tweenS.from = new Vector3(0.9f,0.9f,1f);
			tweenS.method = UITweener.Method.BounceIn;

			SetMaskDisp(true);

			return tweenS;
		}

		public void SetMaskDisp(bool flag){
			_maskLayer.SetActive(flag);
		}

		/// <summary>
		/// With isError false this fills the shared _dialog and pushes StateDialog; with isError
		/// true it pushes only StateConnectionError. In both cases _isDialogError is kept so that
		/// phase 9 can tell a retry apart from a normal close.
		/// </summary>
		void setDialog(string dialogName, string[] args, bool isError = false){
			_isDialogError = isError;
			
			if(isError == false){

				_dialog.Id = dialogName;
				_dialog.NoBtnDisp = false;
				
				if(args != null){
					_dialog.SetMessageArgs(args);
				}
				
				State.Push(StateDialog);
				// Extra is assigned after the push, so the dialog state reads _dialog as its
				// argument.
				State.Extra = _dialog;
			}
			else{
				State.Push(StateConnectionError);
			}
		}

		//-----------　SceneBegin

		/*************************************************************************/ 
		public void OnServerFirstEventInfoConnector_() {
			// Loads event info first and, only if that succeeds, chains into the first
			// ranking-list load.
			GameHelper.Log ("OnServerFirstEventInfoConnector_");
			
			SetMaskDisp(true);
			_serverLoaded = _eventInfoLoaded = false;
			
			//コネクション開始
			State.Push (StateFirstEventInfo_);
		} 

		/// <summary>
		/// Returns Yield in every phase and leaves the stack only through State.Pull. Phase 0
		/// starts the request and moves to 1 to wait; the callback then jumps to 2 on success or to
		/// 9 on failure.
		/// </summary>
		StateStack.Result StateFirstEventInfo_(){
			StateStack.Result	result = StateStack.Result.Yield;
			
			switch(State.Phase){
			case 0:{
				State.Phase++;
				
				ClearServerError (false);
				// On success it marks event info loaded and at once starts the first ranking-list
				// connection, which pushes its own state.
				StartCoroutine(CoroutineServerEventInfoConnector_((ErrorCode r) =>{
					if(r == ErrorCode.Error_None){
						State.Phase = 2;
						_eventInfoLoaded = true;
						
						OnServerFirstRankingListConnector_();
					}
					else{
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
				}));
				break;
			}
			case 1:
				//結果待ち
				break;
				
			case 2: 
				State.Pull();
				break;
				
			case 3:{
				// Phases 3 and 4 wait for a dialog to open and then close. Retry and Warning
				// restart at phase 0; Reboot or anything higher stays parked at phase 1.
				if(_sceneBase.GetDialogOpenEnd())State.Phase = 4;
				break;
			}
			case 4:{
				if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry){
					State.Phase = 0;//サーバーデータも取得しなおし
				}
				else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot){
					State.Phase = 1;//サーバーからの取得処理を抜けない
				}
				else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning){
					State.Phase = 0;//サーバーデータも取得しなおし
				}
				break;
			}
			case 9:{
				if(_dialog.Result == DialogCommon.Results.Yes){
					// For a connection error, Yes means retry, so the request is sent again from
					// phase 0.
					if(_isDialogError == true){
						State.Phase = 0;//リトライしたい場合は0にジャンプしてね。
						break;
					}
					
					State.Pull();
					SetMaskDisp(false);
				}
				break;
			}
			}
			
			return result;
		}

		IEnumerator CoroutineServerEventInfoConnector_(System.Action<ErrorCode> callback) {

			// Clears any earlier error before sending, so the callback gets this request's result.
			ClearServerError (true);

			GameHelper.Log ("CoroutineServerEventInfoConnector_");

			RequestHelper.getEventInfoList(this);
			
			// Hands CoroutineTimeOut a predicate that checks _eventInfoLoaded, then passes the
			// recorded error code to the callback.
			yield return StartCoroutine(CoroutineTimeOut( ()=>true == _eventInfoLoaded));
			callback (_lastServerError);
		}

	//-----------　/SceneBegin



	//-----------　SceneLive
		/*************************************************************************/ 
		public void OnServerRankingListLiveConnector(){
			
			// Reloads the list around _livePosition instead of from the top.
			GameHelper.Log ("OnServerRankingListLiveConnector");

			SetMaskDisp(true);
			_serverLoaded = _rankinglistLoaded = false;

			// The window starts 1 + 9 = 10 rows above the live position. For example, a live
			// position of 25 gives a start of 15, while 4 gives 4 - 10 = -6 and is clamped to 0.
			int topRate = 1;
			int CellRate = 9;

			// A negative start is clamped to 0.
			if(_livePosition - topRate - CellRate < 0) {
				_startPosition = 0;
			}
			else{
				_startPosition = _livePosition - topRate - CellRate;
			}

			// onGetRanking appends to the list, so it is emptied before each request.
			_rankingList.Clear ();
			
			//コネクション開始
			State.Push (StateRankingListLive_);
		}

		/// <summary>
		/// Same phase scheme as StateFirstRankingList_, but success does not run RankingAction_, so
		/// _myRankPosition keeps its old value.
		/// </summary>
		StateStack.Result StateRankingListLive_(){
			StateStack.Result	result = StateStack.Result.Yield;

			switch(State.Phase){
				case 0:{
					State.Phase++;
					
					ClearServerError (false);
					StartCoroutine(CoroutineServerRankingLiveListConnector_((ErrorCode r) =>{
					if(r == ErrorCode.Error_None){
						State.Phase = 2;
							SetMaskDisp(false);
							_rankingListUpdateFlag = true;
							_serverLoaded =  true;
						}
						else{
							State.Phase = 9;
							setDialog("ConnectionError", null, true);
						}
					}));
					break;
				}
				case 1:
					//結果待ち
					break;
					
				case 2: 
						//結果反映
						State.Pull();
						SetMaskDisp(false);
					break;
					
				case 3:{
					if(_sceneBase.GetDialogOpenEnd())State.Phase = 4;
					break;
				}
				case 4:{
					if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry){
						//リトライさせてあげる
						State.Phase = 0;//サーバーデータも取得しなおし
					}
					else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot){
						State.Phase = 1;//サーバーからの取得処理を抜けない
					}
					else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning){
						State.Phase = 0;//サーバーデータも取得しなおし
					}
					break;
				}
				case 5:{
					if(_sceneBase.GetDialogOpenEnd())State.Phase = 6;
					break;
				}
				case 6:{
					if(_sceneBase.GetDialogEnd()){
						State.Pull();
						SetMaskDisp(false);
					}
					break;
				}
				case 9:{
					if(_dialog.Result == DialogCommon.Results.Yes){
						if(_isDialogError == true){
							State.Phase = 0;//リトライしたい場合は0にジャンプしてね。
							break;
						}

						State.Pull();
						SetMaskDisp(false);
					}
					break;
				}
			}
			
			return result;
		}
		
		IEnumerator CoroutineServerRankingLiveListConnector_(System.Action<ErrorCode> callback) {

			ClearServerError (true);
			
			GameHelper.Log ("CoroutineServerRankingLiveListConnector_");
			
			if(!_selectOrderFlag){
				// Always asks for 20 entries in the Free range from _startPosition; only the
				// search type follows _selectOrderFlag.
				RequestHelper.getRanking(this,gv.RankingType.Raid,_startPosition,20,gv.RankingSearchType.All,gv.RankingRangeType.Free);
			}
			else{
				RequestHelper.getRanking(this,gv.RankingType.Raid,_startPosition,20,gv.RankingSearchType.Friend,gv.RankingRangeType.Free);
			}

			yield return StartCoroutine(CoroutineTimeOut( ()=>false==_rankinglistLoaded || IsServerError() == true));
			callback (_lastServerError);
		}
	//-----------　/SceneLive
	
	
	
	//-----------　SceneBattle
		/*************************************************************************/ 
		public void OnServerFirstRankingListConnector_() {

			// Initial ranking fetch: it always starts at position 0 with a cleared list.
			GameHelper.Log ("OnServerFirstRankingListConnector_");
			
			SetMaskDisp(true);
			_serverLoaded = _rankinglistLoaded = false;

			_startPosition = 0;

			_rankingList.Clear ();
			
			//コネクション開始
			State.Push (StateFirstRankingList_);
		} 

		/// <summary>
		/// Phase 0 sends the request and waits in phase 1. Success runs RankingAction_ and sets the
		/// update flags, then phase 2 pulls the state and hides the mask; failure goes through the
		/// error dialog at phase 9.
		/// </summary>
		public StateStack.Result StateFirstRankingList_(){
			StateStack.Result	result = StateStack.Result.Yield;
			
			switch(State.Phase){
			case 0:{
				State.Phase++;
				
				ClearServerError (false);
				StartCoroutine(CoroutineServerRankingListConnector_((ErrorCode r) =>{
					if(r == ErrorCode.Error_None){
						State.Phase = 2;
						// RankingAction_ runs before RankingListUpdateFlag is raised, so
						// _myRankPosition already matches the new list when the view reacts.
						RankingAction_ ();
						
						SetMaskDisp(false);
						_rankingListUpdateFlag = true;
						_serverLoaded = true;
					}
					else{
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
				}));
				break;
			}
			case 1:
				//結果待ち
				break;
				
			case 2: 
				//結果反映
				State.Pull();
				SetMaskDisp(false);
				break;
				
			case 3:{
				if(_sceneBase.GetDialogOpenEnd())State.Phase = 4;
				break;
			}
			case 4:{
				if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry){
					//リトライさせてあげる
					State.Phase = 0;//サーバーデータも取得しなおし
				}
				else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot){
					State.Phase = 1;//サーバーからの取得処理を抜けない
				}
				else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning){
					State.Phase = 0;//サーバーデータも取得しなおし
				}
				break;
			}
			case 5:{
				if(_sceneBase.GetDialogOpenEnd())State.Phase = 6;
				break;
			}
			case 6:{
				if(_sceneBase.GetDialogEnd()){
					State.Pull();
					SetMaskDisp(false);
				}
				break;
			}
			case 9:{
				if(_dialog.Result == DialogCommon.Results.Yes){
					if(_isDialogError == true){
						State.Phase = 0;//リトライしたい場合は0にジャンプしてね。
						break;
					}
					
					State.Pull();
					SetMaskDisp(false);
				}
				break;
			}
			}
			
			return result;
		}
		

		
		/*************************************************************************/ 
		public void OnServerRankingListConnector_() {

			// Same reset as the first load; the sort buttons call this after changing
			// PositionOrderFlag or SelectOrderFlag.
			GameHelper.Log ("OnServerRankingListConnector_");

			SetMaskDisp(true);
			_serverLoaded = _rankinglistLoaded = false;

			_startPosition = 0;

			_rankingList.Clear ();
			
			//コネクション開始
			State.Push (StateRankingList_);
		} 

		public StateStack.Result StateRankingList_(){
			StateStack.Result	result = StateStack.Result.Yield;
			
			switch(State.Phase){
			case 0:{
				State.Phase++;
				
				ClearServerError (false);
				StartCoroutine(CoroutineServerRankingListConnector_((ErrorCode r) =>{
					if(r == ErrorCode.Error_None){
						State.Phase = 2;
						RankingAction_ ();
						
						// Unlike the first load, success also turns off the scene's loading
						// display that the sort buttons turned on.
						SceneRankingMenu sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
						sce.SetLoadDeactivate();
						
						SetMaskDisp(false);
						_rankingListUpdateFlag = true;
						_serverLoaded = true;
					}
					else{
						State.Phase = 3;
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
				}));
				break;
			}
			case 1:
				//結果待ち
				break;
				
			case 2: 
				//結果反映
				State.Pull();
				SetMaskDisp(false);
				break;
				
			case 3:{
				if(_sceneBase.GetDialogOpenEnd())State.Phase = 4;
				break;
			}
			case 4:{
				if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry){
					//リトライさせてあげる
					State.Phase = 0;//サーバーデータも取得しなおし
				}
				else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot){
					State.Phase = 1;//サーバーからの取得処理を抜けない
				}
				else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning){
					State.Phase = 0;//サーバーデータも取得しなおし
				}
				break;
			}
			case 5:{
				if(_sceneBase.GetDialogOpenEnd())State.Phase = 6;
				break;
			}
			case 6:{
				if(_sceneBase.GetDialogEnd()){
					State.Pull();
					SetMaskDisp(false);
				}
				break;
			}
			case 9:{
				if(_dialog.Result == DialogCommon.Results.Yes){
					if(_isDialogError == true){
						State.Phase = 0;//リトライしたい場合は0にジャンプしてね。
						break;
					}
					
					State.Pull();
					SetMaskDisp(false);
				}
				break;
			}
			}
			
			return result;
		}

		//選択したランキングリストの配列番号を保存
		public void RankingAction_(){
			// Stores the list index of the entry whose Rank equals MyIndex. For example, with
			// ranks 1 to 20 and MyIndex 5, the position is 4. If several entries match, the last
			// one wins; if none match, _myRankPosition keeps its earlier value.
			int count = 0;
			foreach (RankingInfo info in _rankingList) {
				if(info.Rank == MyIndex){
					_myRankPosition = count;
				}
				count++;
			}
		}

		
		/// <summary>
		/// Picks one of four requests, each for 20 entries from _startPosition. SelectOrderFlag
		/// chooses Friend or All, and PositionOrderFlag chooses the Free or Self range.
		/// </summary>
		IEnumerator CoroutineServerRankingListConnector_(System.Action<ErrorCode> callback) {

			ClearServerError (true);
			
			GameHelper.Log ("CoroutineServerRankingListConnector_");

			if(!_selectOrderFlag){
				if(PositionOrderFlag){
					RequestHelper.getRanking(this,gv.RankingType.Raid,_startPosition,20,gv.RankingSearchType.All,gv.RankingRangeType.Free);
				}
				else{
					RequestHelper.getRanking(this,gv.RankingType.Raid,_startPosition,20,gv.RankingSearchType.All,gv.RankingRangeType.Self);
				}
			}
			else{
				if(PositionOrderFlag){
					RequestHelper.getRanking(this,gv.RankingType.Raid,_startPosition,20,gv.RankingSearchType.Friend,gv.RankingRangeType.Free);
				}
				else{
					RequestHelper.getRanking(this,gv.RankingType.Raid,_startPosition,20,gv.RankingSearchType.Friend,gv.RankingRangeType.Self);
				}
			}

			yield return StartCoroutine(CoroutineTimeOut( ()=>false==_rankinglistLoaded || IsServerError() == true));
			callback (_lastServerError);
		}

		public void onGetMonster (Monster result){
			// Only logs the monster's fields; nothing is stored.
			Logger.info("<color=yellow>" + string.Format ("Id : {0}, MonsterId : {1}, MonsterModelId : {2}, Level : {3}",result.Id,result.MonsterId,result.MonsterModelId,result.Level) + "</color>");
		}

		public void onGetMonsterList (List<Monster> result){
			// Replaces the game-wide monster list with the received one.
			Director.GameData.Monsters = result;
		}

		public void onGetEventInfo(Dalledex.Model.EventInfo result) {
			// Wraps a single event in a list so one path handles both callbacks.
			List<EventInfo> results = new List<EventInfo>();
			results.Add (result);
			onGetEventInfoList (results);
		}

		public void onGetEventInfoList (List<EventInfo> result){
			GameHelper.Log ("onGetEventInfoList");
			
			// Resolves the reward button by its scene path on every call, so these objects must
			// exist in the hierarchy.
			GameObject obj = GameObject.Find("RankingMenu").transform.FindChild("RaidMenuRanking").FindChild("MainContent").FindChild("RewardBtn").gameObject;

			// With no events the reward button is hidden.
			if(result.Count == 0){
				obj.SetActive(false);
				return;
			}

			//報酬バナー処理

			var exposed_query = from events in result orderby events.AssetPriority select events;		

			// Events are visited in ascending AssetPriority.
			List<EventInfo> eventsInfoList = exposed_query.ToList();

			// The first BattleScoreRanking event whose Object1 is above 0 shows the button and
			// ends the loop. Any other event hides it, so the button ends hidden unless such an
			// event is found.
			foreach(EventInfo events in eventsInfoList){
				
				HomeBanner.BannerUseData bandatalist;
				bandatalist = new HomeBanner.BannerUseData();

				GameHelper.Log ("events.Type : " + events.Type);
				if(events.Type == gv.EventType.BattleScoreRanking ){

					// int.Parse throws if Object1 is not an integer.
					GameHelper.Log ("int.Parse(events.Object1) : " + int.Parse(events.Object1));
					if(int.Parse(events.Object1) > 0){
						obj.SetActive(true);
						break;
					}
					else{
						obj.SetActive(false);
					}
				}
				else{
					obj.SetActive(false);
				}


			}

		}
		
		/// <summary>
		/// Called by the network layer when a ranking request succeeds.
		/// </summary>
		public void onGetRanking (GetRankingResponse response){

			Logger.info("<color=green>" + "onGetRanking:" + response.MyIndex + "/" + response.RankingCount + "</color>");
			Logger.info(string.Format("IsEvent:{0} GiftURL:{1}",response.IsEvent.ToString(),response.GiftURL));

			_myIndex = (int)response.MyIndex;
			// RankingCount is turned into a last index; for example, 150 entries give 149.
			_maxRanking = (int)response.RankingCount - 1;
			_isEvent = response.IsEvent;

			GameHelper.Log ("_isEvent:" + _isEvent);
			_openURL = response.GiftURL;

			// A gift URL of "0" hides the reward button. Other values are stored in _openURL but
			// do not show the button here.
			if(response.GiftURL == "0"){
				GameObject obj = GameObject.Find("RankingMenu").transform.FindChild("RaidMenuRanking").FindChild("MainContent").FindChild("RewardBtn").gameObject;
				obj.SetActive(false);
			}

			foreach(RankingInfo info in response.Ranking){

				// Leaders at max level are logged with a fixed label instead of their level.
				string LevelViewName = info.IsLeaderMaxLevel ? "最大" : info.LeaderLevel.ToString();
				Logger.info("<color=yellow>" + string.Format("Rank : {0} score : {1}/{2} Name : {3} Lv : {4}",info.Rank,info.Score,info.HighScore,info.Name,LevelViewName) + "</color>");
				// Appends without clearing, which relies on the connector methods having emptied
				// the list.
				RankingList.Add(info);
			}
			
			// Set only after every entry has been added.
			_rankinglistLoaded = true;
		}
		
		public void onGetRankingFailed (int errorCode){

			Logger.info("<color=yellow>" + string.Format("onGetRankingFailed:{0}<{1}>",errorCode,((ErrorCode)errorCode).ToString()) + "</color>");
			// Records the code through the base scene; the request coroutines then report
			// _lastServerError to their callbacks, which send the state to the error dialog.
			SetServerError((ErrorCode)errorCode);
		}
	//-----------　/SceneBattle
	}
}
