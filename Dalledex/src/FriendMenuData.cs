/*
 * Drives the friend menu's server traffic and holds the data it shows: incoming friend requests,
 * the friend list, one searched user and the filter and sort settings for the lists. Each user
 * action (accept, deny, deny all, remove, search, send request) stores a target id in a field and
 * pushes a state function onto the scene's state stack. Phase 0 of that state starts a coroutine
 * that calls a RequestHelper method and waits until a network callback on this object sets a
 * completion flag. The coroutine then passes _lastServerError to a lambda, which moves the state
 * to phase 2 (pop) or to phase 9 (wait for a dialog). Successful accept, deny and remove runs push
 * reload states that fetch the lists again, filter and selection-sort them, and rebuild the grid
 * cells. The list callbacks append, so callers clear _friendrquestList or _friendList before a
 * reload, while _maskLayer blocks input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using m = Dalledex.Menu;

/// <summary>
/// The listener interfaces let RequestHelper calls take this object as their receiver. The methods
/// in the server API region are the success and failure callbacks for those calls.
/// </summary>
public class FriendMenuData
    : SceneDalledexBase
    , Dalledex.Network.AcceptRequestFriendListener.IEventListener
    , Dalledex.Network.DeniedRequestFriendListener.IEventListener
    , Dalledex.Network.KeepAliveListener.IEventListener
    , Dalledex.Network.RejectFriendListener.IEventListener
    , Dalledex.Network.RequestFriendListener.IEventListener
    , Dalledex.Network.SearchFriendListener.IEventListener
    , Dalledex.Network.DB.IGetRequestFriendListListener
    , Dalledex.Network.DB.IGetFriendListListener
{
	/// <summary>
	/// SetMaskDisp calls SetActive on this with no null check, so it must be assigned before any
	/// state or button animation runs.
	/// </summary>
	public GameObject _maskLayer;            //フレンド処理中の操作制御用マスク

    /// <summary>
    /// Serialized reference to the menu scene. It drives the loading indicator, answers the
    /// dialog-open and dialog-end queries in phases 3 to 8, and is searched for the
    /// FriendRequestList child.
    /// </summary>
    [SerializeField] Dalledex.Menu.SceneFriendMenu _sceneBase;
	/// <summary>
	/// Set by GameObject.Find in Awake, and set again by DestroyListGridChildren each time it finds
	/// the request grid, so the CreateCell calls use the latest grid object.
	/// </summary>
	GameObject _friendRequestListGrid;		//フレンドからのリクエスト一覧
	bool _friendrequestLoading;				//ロード中フラグ
	/// <summary>
	/// Two waits share this completion flag. onGetRequestFriendList sets it after a list fetch, and
	/// onRequestFriend or onRequestFriendFailed set it after a friend request is sent. Both
	/// CoroutineServerFriendRequestList_ and CoroutineServerSearchRequestFriend_ wait on it.
	/// </summary>
	bool _friendrequestLoaded;				//リクエスト読み込み完了
	/// <summary>
	/// Set only by onGetFriendList. CoroutineServerFriendList_ waits on it.
	/// </summary>
	bool _friendLoaded;						//フレンド読み込み完了.

    /// <summary>
    /// The _info fields hold the searched user that the detail view reads through the Info
    /// properties. FindFriendCheck fills them from _searchFriendList[0], apart from the code, which
    /// it copies from _search_friendcode.
    /// </summary>
    string _infofriendCode;					//ユーザコード
	string _infofriendUserID;				//フレンドID
	string _infofriendName;					//フレンド名
	string _infofriendMessage;				//フレンドメッセージ
	long   _infofriendLevelNum;				//フレンドレベル
	long   _infofriendRankNum;				//フレンドランク
	bool   _infofriendIsFriend;				//フレンドか否か.
	bool   _infofriendIsFriendSns;			//SNS上の.

	string _infoleader_monster_model_id;	//リーダーのモンスターのid
	string _infoleader_name;				//リーダー名前
	long   _infoleader_level;				//リーダーレベル
	long   _infoleader_type;				//リーダー属性
	long   _infoleader_rarity;				//リーダー種族
	long   _infoleader_maxlevel;			//リーダーマックスレベル
	long   _infoleader_hp;					//リーダーHP
	long   _infoleader_atk;					//リーダー攻撃力
	long   _infoleader_cost;				//リーダーコスト
	long   _infoleader_hpadd;				//リーダーHPプラス
	long   _infoleader_atkadd;				//リーダー攻撃プラス

	string _infoleader_skill_id;			//リーダースキルID
	string _infoleader_skill_description;	//リーダースキル詳細

	string _infoleader_tapskill_id;
	string _infoleader_LeaderSkillEffectValue;

	// 受注リスト.
	string _acept_userid;   //承諾するユーザのID.
	/// <summary>
	/// Sent as a one-element string list by CoroutineServerDeniedFriendRequestList_. Unlike the
	/// accept and remove ids, it is not parsed as a number.
	/// </summary>
	string _denied_userid;  //拒否するユーザ.
	string _acept_name;     //承諾するユーザネーム.
	string _denied_name;    //拒否するユーザのネーム.
	/// <summary>
	/// CoroutineServerRemoveFriendList_ parses this with Int64.Parse, so it must hold a decimal
	/// number before RemoveFriend is called.
	/// </summary>
	string _remove_userid;  //フレンドを解除するユーザ.

	string _select_userid;  //処理実行対象.

	/// <summary>
	/// Set to true each time this class empties the InputFriendID field, that is after a search
	/// result, a not-found result or a search for one's own code.
	/// </summary>
	bool   _searchTxtUpdateFlag; //テキストを更新後は再度Ｉｆを読む.

    /// <summary>
    /// Also reset to true in Awake.
    /// </summary>
    protected bool _serverLoaded = true;		//接続の可否のフラグ
	bool _firstViewFlag;				//初めての読み込み

	string _search_friendcode;				//検索するフレンドのユーザーID
	bool _detailUpdateFlag = true;			//情報を更新するか.

	bool _sortOrderFlag;                    //ソートの順番が昇順か降順か.
	/// <summary>
	/// After SortParamInit or SortSelectAll this list holds five entries, indexed by LeaderElement
	/// minus 1 in the filters.
	/// </summary>
	List<bool> _sortElementFlag = new List<bool>(); //ソートする属性が選択されているかどうか.
	/// <summary>
	/// After SortParamInit or SortSelectAll this list holds nine entries, indexed by TapSkillId
	/// minus 1 when the id parses to a value from 1 to 9.
	/// </summary>
	List<bool> _sortTapFlag = new List<bool>();     //ソートするタップスキル数が選択されているかどうか.
	/// <summary>
	/// Cast to SORT_MODE on every comparison. A value outside 0 to 7 matches no case, so the first
	/// remaining entry is always picked and the output keeps the filtered order.
	/// </summary>
	int _sortFlagId;                        //現在ソートしているシーンの指定.
	/// <summary>
	/// SortParamInit and SortSelectAll fill the Dummy settings in step with the real ones.
	/// </summary>
	bool _sortOrderFlagDummy;				//Dummy.
	List<bool> _sortElementFlagDummy = new List<bool>();	//Dummy.
	List<bool> _sortTapFlagDummy     = new List<bool>();	//Dummy.
	int _sortFlagIdDummy;					//Dummy.

	bool _sort_requestmode = true;          //updateでどの行動を行うか確認用.

	bool _sortUpdateFlag;                   //更新するか
	bool _sortInfoUpdateFlag;               //情報を更新するか.

	/// <summary>
	/// Unfiltered incoming requests. onGetRequestFriendList appends to it and skips requests this
	/// user sent. CoroutineServerALLRemoveFriendList_ reads it to build the deny-all id list.
	/// </summary>
	List<Dalledex.Model.RequestFriend> _friendrquestList = new List<Dalledex.Model.RequestFriend>(); //リクエストフレンドのリスト.
	/// <summary>
	/// Unfiltered friends. onGetFriendList appends to it only the entries whose IsFriend is true.
	/// </summary>
	List<Dalledex.Model.Friend> _friendList = new List<Dalledex.Model.Friend>(); //フレンドのリスト.
	/// <summary>
	/// The two sorted lists are rebuilt from scratch by SortRequestFriendsBase and SortFriendsBase.
	/// The deny-all success path also clears the request one.
	/// </summary>
	List<Dalledex.Model.RequestFriend> _sortFriendRequestList = new List<Dalledex.Model.RequestFriend>(); //ソート後のリクエストフレンドのリスト.
	List<Dalledex.Model.Friend> _sortFriendList = new List<Dalledex.Model.Friend>(); //ソート後のフレンドのリスト.
	/// <summary>
	/// onSearchFriend keeps at most one entry here, and the not-found path clears it.
	/// </summary>
	List<Dalledex.Model.OtherUser> _searchFriendList = new List<Dalledex.Model.OtherUser>(); //他ユーザのリスト.

	/// <summary>
	/// Each completion flag below is reset to false before its request is sent and set to true by
	/// that request's callbacks. The matching coroutine waits while the flag is false.
	/// </summary>
	bool _isRejectFried;			//フレンドのキャンセルに成功したか否か.
	bool _isDeniedFrind;			//フレンドのリクエスト拒否成功したか否か.
	bool _isnAcceptdFrind;			//フレンドのリクエスト承諾成功したか否か.
	bool _isSearchFrind;			//フレンドの探索成功したか否か.

	bool _sortSelectAllFlag = true; //全選択ボタンが画面内に表示されているかどうか.
	/// <summary>
	/// Written by setDialog. Phase 9 of each state reads it: true retries from phase 0, false pops
	/// the state.
	/// </summary>
	bool _isDialogError;			//ダイアログでエラーかどうか

	long _tabPosition;				//タブの状態.

	/// <summary>
	/// Reload successes set both max-view flags to true. StateRequestFriend_ sets the request flag
	/// to false when the request panel is inactive.
	/// </summary>
	bool _friendCountMaxViewFlag = true;          //フレンドの最大表示
	bool _requestFriendCountMaxViewFlag = true;   //リクエストフレンドの最大表示

	public bool ServerLoaded {
		get { return _serverLoaded; } set { _serverLoaded = value; }
	}
	public bool FriendRequestLoading { get { return this._friendrequestLoading; } }
	public bool FriendRequestLoaded { get { return this._friendrequestLoaded; } }

	public bool DetailUpdateFlag {
		get { return _detailUpdateFlag; } set { this._detailUpdateFlag = value; }
	}
	public string InfoFriendCode {
		get { return this._infofriendCode; } set { this._infofriendCode = value; }
	}
	public string InfoFriendUserID {
		get { return this._infofriendUserID; } set { this._infofriendUserID = value; }
	}
	public string InfoFriendName {
		get { return this._infofriendName; } set { this._infofriendName = value; }
	}
	public string InfoFriendMessage {
		get { return this._infofriendMessage; } set { this._infofriendMessage = value; }
	}
	public long InfoFriendLevel {
		get { return this._infofriendLevelNum; } set { this._infofriendLevelNum = value; }
	}
	public long InfoFriendRank {
		get { return this._infofriendRankNum; } set { this._infofriendRankNum = value; }
	}
	public bool InfoFriendIsFriend {
		get { return this._infofriendIsFriend; } set { this._infofriendIsFriend = value; }
	}
	public bool InfoFriendIsFriendSns {
		get { return this._infofriendIsFriendSns; } set { this._infofriendIsFriendSns = value; }
	}
	public string InfoLeaderMonsterModelId {
		get { return this._infoleader_monster_model_id; } set { this._infoleader_monster_model_id = value; }
	}
	public string InfoLeaderName {
		get { return this._infoleader_name; } set { this._infoleader_name = value; }
	}
	public long InfoLeaderLevel {
		get { return this._infoleader_level; } set { this._infoleader_level = value; }
	}
	public long InfoLeaderType {
		get { return this._infoleader_type; } set { this._infoleader_type = value; }
	}
	public long InfoLeaderRarity {
		get { return this._infoleader_rarity; } set { this._infoleader_rarity = value; }
	}
	public long InfoLeaderMaxLevel {
		get { return this._infoleader_maxlevel; } set { this._infoleader_maxlevel = value; }
	}
	public long InfoLeaderHp {
		get { return this._infoleader_hp; } set { this._infoleader_hp = value; }
	}
	public long InfoLeaderAtk {
		get { return this._infoleader_atk; } set { this._infoleader_atk = value; }
	}
	public long InfoLeaderCost {
		get { return this._infoleader_cost; } set { this._infoleader_cost = value; }
	}
	public long InfoLeaderHpAdd {
		get { return this._infoleader_hpadd; } set { this._infoleader_hpadd = value; }
	}
	public long InfoLeaderAtkAdd {
		get { return this._infoleader_atkadd; } set { this._infoleader_atkadd = value; }
	}

	public long TabPosition {
		get { return _tabPosition; } set { _tabPosition = value; }
	}

	public bool FirstViewFlag {
		get { return _firstViewFlag; } set { _firstViewFlag = value; }
	}

	public string InfoLeaderAttackSkillId {
		get { return this._infoleader_skill_id; } set { this._infoleader_skill_id = value; }
	}
	public string InfoLeaderAttackDescription {
		get { return this._infoleader_skill_description; } set { this._infoleader_skill_description = value; }
	}
	public string Infoleader_tapskill_id {
		get { return this._infoleader_tapskill_id; } set { this._infoleader_tapskill_id = value; }
	}
	public string Infoleader_LeaderSkillEffectValue {
		get { return this._infoleader_LeaderSkillEffectValue; } set { this._infoleader_LeaderSkillEffectValue = value; }
	}

	//フレンド数が規定を超えたか判定
	public bool FriendCountMaxViewFlag {
		get{ return _friendCountMaxViewFlag; } set{ _friendCountMaxViewFlag = value; }
	}

	//フレンド申請数が規定を超えたか判定
	public bool RequestFriendCountMaxViewFlag {
		get{ return _requestFriendCountMaxViewFlag; } set{ _requestFriendCountMaxViewFlag = value; }
	}
	
	//リクエスト受諾のユーザID.
	public string AcceptRequestUserID {
		get {return this._acept_userid; } set {this._acept_userid = value; }
	}
	//リクエスト拒否のユーザID.
	public string DeniedRequestUserID {
		get {return this._denied_userid;} set {this._denied_userid = value;}
	}
	
	//フレンドの削除(キャンセル)をするユーザID.
	public string RemoveFriendUserID {
		get {return this._remove_userid; } set {this._remove_userid = value; }
	}
	//リクエスト受諾のユーザ名.
	public string AcceptRequestUserName {
		get {return this._acept_name;} set {this._acept_name = value;}
	}
	//リクエスト拒否のユーザ名.
	public string DeniedRequestUserName {
		get {return this._denied_name;} set {this._denied_name = value;}
	}

	//処理の実行を行うユーザID.
	public string SelectUserID {
		get { return this._select_userid; } set { this._select_userid = value; }
	}
	
	//検索するフレンドのユーザID.
	public string SearchFriendCode {
		get {return this._search_friendcode;} set {this._search_friendcode = value;}
	}
	
	public bool SearchTxtUpdateFlag {
		get {return this._searchTxtUpdateFlag;}
		set{this._searchTxtUpdateFlag = value;}
	}
	
	//フレンドが渡してきたリクエストフレンドのリスト.
	public List<Dalledex.Model.RequestFriend> FriendRequestList {
		// The setter swaps the list object itself. After that, the sorts, the deny-all id list and
		// onGetRequestFriendList all use the new list.
		get{ return this._friendrquestList; } set{ this._friendrquestList = value; }
	}
	
	//フレンドのリスト.
	public List<Dalledex.Model.Friend> FriendList {
		get{ return this._friendList; } set{ this._friendList = value; }
	}
	
	//検索したユーザのリスト.
	public List<Dalledex.Model.OtherUser> SearchFriendList {
		get{ return this._searchFriendList; } set{ this._searchFriendList = value; }
	}

	//ソート更新の判定用フラグ.
	public bool SortInfoUpdateFlag {
		get{ return _sortInfoUpdateFlag; } set{ _sortInfoUpdateFlag = value; }
	}
	//ソートの順番が昇順か降順か
	public bool SortOrderFlag {
		get { return _sortOrderFlag; } set { _sortOrderFlag = value; }
	}
	//ソートする属性（右上属性）が選択されているかどうか
	public List<bool> SortElementFlag {
		get { return _sortElementFlag; } set { _sortElementFlag = value; }
	}
	//ソートするタップスキル（右下タップ数）が選択されているかどうか
	public List<bool> SortTapFlag {
		get { return _sortTapFlag; } set { _sortTapFlag = value; }
	}
	//ソートするシーン区別.
	public int SortFlagId {
		get { return _sortFlagId; } set { _sortFlagId = value; }
	}

	//ソートの更新フラグ.
	public bool SortUpdateFlag {
		get { return _sortUpdateFlag; } set { _sortUpdateFlag = value; }
	}

	//ソートの順番が昇順か降順か
	public bool SortOrderFlagDummy {
		get { return _sortOrderFlagDummy; } set { _sortOrderFlagDummy = value; }
	}
	//ソートする属性（右上属性）が選択されているかどうか
	public List<bool> SortElementFlagDummy {
		get { return _sortElementFlagDummy; } set { _sortElementFlagDummy = value; }
	}
	//ソートするタップスキル（右下タップ数）が選択されているかどうか
	public List<bool> SortTapFlagDummy {
		get { return _sortTapFlagDummy; } set { _sortTapFlagDummy = value; }
	}
	//ソートするシーン区別.
	public int SortFlagIdDummy {
		get { return _sortFlagIdDummy; } set { _sortFlagIdDummy = value; }
	}
	//ソートする際に行うモード
	public bool SortRequestModeFlag {
		get { return _sort_requestmode;} set { _sort_requestmode = value; }
	}
	//全選択のフラグ.
	public bool SortSelectAllFlag {
		get{ return _sortSelectAllFlag; } set{ _sortSelectAllFlag = value; }
	}

	//ソート後のリクエストフレンドリスト.
	public List<Dalledex.Model.RequestFriend> SortFriendRequestList {
		get{ return this._sortFriendRequestList; }
		set{ this._sortFriendRequestList = value; }
	}
	
	//ソート後のフレンドリスト.
	public List<Dalledex.Model.Friend> SortFriendList {
		get{ return this._sortFriendList; }
		set{ this._sortFriendList = value; }
	}

	/// <summary>
	/// GameObject.Find returns only active objects. If the request grid is inactive at this point,
	/// the field stays null until DestroyListGridChildren finds the grid.
	/// </summary>
	protected override void Awake() {
		// Written together with the grid lookup at the same startup point.
		_serverLoaded = true;
		_friendRequestListGrid = GameObject.Find ("FriendRequestListGrid");
	}
	protected override void Start() {
		// Runs before any sort, so the filter lists already hold the 5 and 9 entries that the
		// filters index.
		SortParamInit ();
	}

	public void SePlay(string se){
		// A null sound name is ignored and nothing is played.
		if(se == null){return;}
		Director.SoundManager.Play (se);		//決定音.
	}
	/// <summary>
	/// Plays a 0.3 second scale-up from 0.9 and shows the mask. The caller must hide the mask
	/// afterwards.
	/// </summary>
	public TweenScale SetBtnClickAnime(GameObject obj)
	{
		// TweenScale.Begin tweens toward Vector3.one over 0.3 seconds. The start scale is
		// overridden on the next line, so the button grows from 0.9 back to full size.
		TweenScale ts = TweenScale.Begin(obj, 0.3f, Vector3.one);

		//ボタンが縮小して見えるようにする.
		ts.from = new Vector3 (0.9f, 0.9f, 1.0f);
		ts.method = UITweener.Method.EaseIn;

		SetMaskDisp (true); //演出中は操作不可に.
		return ts;
	}
	public void SetMaskDisp(bool flag){
		// Every state function calls this with true on each tick. The mask goes away only through
		// the false call made after State.Pull or after a search response.
		_maskLayer.SetActive (flag); //マスクを表示するかどうか.
	}

	//ダイアログをセット
	void setDialog(string dialogName, string[] args, bool isError = false)
	{
		// The flag is stored before either push, so phase 9 of the calling state can later tell a
		// retryable error from a plain notice. An error dialog pushes StateConnectionError and
		// ignores dialogName and args.
		_isDialogError = isError;

		if(!isError)
		{
			_dialog.Id = dialogName;
			_dialog.NoBtnDisp = false;
			// args stays optional. With null the dialog keeps whatever message arguments it
			// already has.
			if(args != null) _dialog.SetMessageArgs(args);
			State.Push(StateDialog);
			State.Extra = _dialog;
		}
		else
		{
			State.Push(StateConnectionError);
		}
	}

//フレンドの取得.
//サーバ通信シーケンス.
	//メニューに入って初回サーバ通信
	public void OnServerRequestFriendConnector_()
	{
		// Entry point for the first incoming-request load.
		GameHelper.Log("OnServerRequestFriendConnector_");
		_friendrequestLoading = true;
		// CoroutineServerFriendRequestList_ does not reset _friendrequestLoaded itself. The entry
		// methods therefore clear it before the state is pushed, or a leftover true would end the
		// wait before the new list arrives.
		_friendrequestLoaded  = false;
        // StateRequestFriend_ turns the indicator off on success.
        _sceneBase.SetLoadActive();
		State.Push (StateRequestFriend_);
	}

	//メニューに入って初回サーバ通信
	public void OnServerFriendConnector_()
	{
		GameHelper.Log("OnServerFriendConnector_");
		// Cleared here and again inside CoroutineServerFriendList_. Neither clears _friendList,
		// and onGetFriendList appends to it.
		_friendLoaded  = false;
		State.Push (StateFriend_);
	}

	//フレンドからのリクエストを承諾.
	public void AcceptFriendRequest(){
		//はしごのデータを更新.
		_select_userid = _acept_userid;
		//はしごの更新再度行うので判定用も初期化.
		_isnAcceptdFrind = false;
		//ソートリストの初期化.
		_friendrquestList.Clear();
		// Once the accept succeeds, the request list is reloaded, and this cleared flag makes that
		// reload wait for fresh data. The list cleared above is refilled by the appending
		// callback.
		_friendrequestLoaded = false;
		_friendrequestLoading = true;
        _sceneBase.SetLoadActive();
		//ソートのためにボタン初期化.
		DestroyListGridChildren("FriendRequestListGrid");

		//サーバ情報取得&リスト更新.
		State.Push(StaterAcceptFriendRequestList_);
	}
	//フレンドからのリクエストを拒否.
	public void DeniedFriendRequest(){
		//はしごのデータを更新.
		_select_userid = _denied_userid;
		//はしごの更新再度行うので判定用も初期化
		_isDeniedFrind = false;
		//ソートリストの初期化.
		_friendrquestList.Clear();

		// Same preparation as the accept path. The request reload pushed after a successful deny
		// waits on this cleared flag.
		_friendrequestLoaded = false;
		_friendrequestLoading = true;
        _sceneBase.SetLoadActive();

		DestroyListGridChildren("FriendRequestListGrid");
		//サーバ情報取得&リスト更新.
		State.Push(StaterDeniedFriendRequestList_);
	}
	//リストの更新のみ.
	public void RefreshFriendListDenied(){
		// Pushes the request reload that follows a deny. It is called from the success callback
		// and from phase 9 after a non-error dialog.
		State.Push(StaterReloadFriendRequestListDenied_);
	}
	//フレンドを解除.
	public void RemoveFriend(){
		//はしごのデータを更新.
		_select_userid = _remove_userid;
		//はしごの更新再度行うので判定用も初期化
		_isRejectFried = false;

		//サーバ情報取得&リスト更新.
		State.Push(StaterRemoveFriend_);
	}
	//リクエストを全員拒否
	public void AllDeniedFriendRequest(){
		//はしごの更新再度行うので判定用も初期化
		_isDeniedFrind = false;
		// _friendrquestList is not cleared here, because CoroutineServerALLRemoveFriendList_ reads
		// it to build the id list. It is cleared only after the server reports success.
		_friendrequestLoaded = false;
		_friendrequestLoading = true;
        _sceneBase.SetLoadActive();

		DestroyListGridChildren("FriendRequestListGrid");
		//サーバ情報取得&リスト更新.
		State.Push(StaterAllDeniedFriendList_);
	}
	//承諾後のフレンド応募一覧リスト更新.
	public void RefreshFriendListAccept()
	{
		GameHelper.Log ("RefreshFriendListAccept");
		// After a successful reload, RefreshRequestFriendListCellAccept goes on to push the friend
		// list reload, so one accept refreshes both lists.
		State.Push(StaterReloadFriendRequestListAccept_);
	}
	//リクエスト解除後のフレンド一覧更新.
	public void RefreshFriendListRemove()
	{
		//リストを破棄.
		_friendList.Clear();
		// The cleared list is refilled by onGetFriendList, and StaterReloadFriendListRemove_ then
		// rebuilds the friend grid through SortFriends.
		State.Push(StaterReloadFriendListRemove_);
	}
	//フレンドを探す.
	public void SearchFriend(){
		//はしごの更新再度行うので判定用も初期化
		_isSearchFrind = false;
		//ゲットしたばかりだからこの辺で.
		SetMaskDisp(true);
		// The mask shown above is hidden by onSearchFriend on success, or through phase 2 or phase
		// 9 of the state.
		State.Push(StaterSearchFriend_);
	}
	//フレンドにリクエストを送る.
	public void RequestFriend(){
		GameHelper.Log ("申請開始");
		// Sends a request to the user held in _infofriendUserID, which FindFriendCheck set from
		// the last search result.
		State.Push(StaterSearchRequestFriend_);
	}

	/// <summary>
	/// Initial load of incoming friend requests. Phase 0 starts the fetch, 1 waits, 2 pops the
	/// state, and 9 handles the dialog.
	/// </summary>
	StateStack.Result StateRequestFriend_()
	{
		// Each state function returns Yield unchanged. A state leaves the stack only through
		// State.Pull.
		StateStack.Result result = StateStack.Result.Yield;

		// Runs on every tick of this state, so the mask stays up until the SetMaskDisp(false) that
		// follows State.Pull.
		SetMaskDisp (true);

		switch(State.Phase)
		{
		case 0:
			// The phase moves to 1 before the coroutine starts, so the next tick waits instead of
			// starting a second request.
			State.Phase = 1;
			ClearServerError(false);
			// The coroutine callback moves the phase from 1 to either 2 or 9. Phase 1 only waits
			// for it.
			StartCoroutine(CoroutineServerFriendRequestList_((r) => {
				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;

					//リクエストフレンドが0以上なら.
					if(0 < _friendrquestList.Count){
						// With no requests, sorting and rebuilding the cells are skipped.
						SortRequestFriends();
					}

					//リクエストフレンド一覧が表示されていなかったら.
					GameObject requestListObj = _sceneBase.transform.FindChild("FriendRequestList").gameObject;
					// When the request list panel is inactive, the remaining request count is
					// refreshed and the max-count flag is cleared.
					if(requestListObj.activeSelf){
						_requestFriendCountMaxViewFlag = true;
					}else{
						// Each FindChild in this chain must find its child, or the next call
						// dereferences null.
						FriendRequestListUI reqNumInst = requestListObj.transform.FindChild("MainContent").FindChild("FriendRequestListFrame").FindChild("FriendRequestListNum").GetComponent<FriendRequestListUI>();
						reqNumInst.NumUpdate(); //残りリクエスト可能数の更新.
						_requestFriendCountMaxViewFlag = false;
					}
					//リクエストフレンドの更新が完了.
					_friendrequestLoading = false;
                    // Clears the loading state that OnServerRequestFriendConnector_ or
                    // RefreshRequestFriendListCell turned on.
                    _sceneBase.SetLoadDeactivate();
				}
				else
				{
					// Phase 9 waits for the dialog. Because the dialog is flagged as an error,
					// answering Yes restarts from phase 0 and retries the whole fetch.
					State.Phase = 9;
					// The phase is set to 9 before the dialog is pushed.
					setDialog("ConnectionError", null, true);
				}
			}));
			break;
		case 1:
			//リクエストフレンド読み込み中.
			break;
        case 2:
			//読み込みが終了したら.
			State.Pull();
            SetMaskDisp(false);
            //演出解除.
            break;
		case 3:
			// Phase 3 moves on to phase 4 once the scene reports that the dialog has finished
			// opening.
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		
		case 4:
			// Phases 3 and 4 are reached only if something else sets the phase. Retry and Warning
			// restart the request, while Reboot-level and higher errors park the state in phase 1.
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				// Retry shows the loading indicator again here, which is needed because the
				// success path hides it.
				_sceneBase.SetLoadActive();
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;

		case 9:
			// Any result other than Yes keeps the state in phase 9 on later ticks.
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				// Error dialogs retry from phase 0. Non-error dialogs pop this state and release
				// the mask.
				if(_isDialogError) State.Phase = 0;
				else {
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}

		return result;
	}

	/// <summary>
	/// Initial friend list load. It uses the same phase layout as StateRequestFriend_, but does not
	/// sort.
	/// </summary>
	StateStack.Result StateFriend_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		SetMaskDisp (true);

		switch(State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// On success the friend list is only fetched. It is not sorted, and no grid cells are
			// built.
			StartCoroutine(CoroutineServerFriendList_((r) => {
				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;
				}
				else
				{
					State.Phase = 9;
					setDialog("ConnectionError", null, true);
				}
			}));
			break;
		case 1:
			//フレンド読み込み中.
			break;
		case 2:
			//読み込みが終了したら.
			State.Pull();
			SetMaskDisp(false);
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;

		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				// Retry here restarts without showing the loading indicator.
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;

		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else {
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return result;
	}
	
	//リクエストフレンドを承諾.
	StateStack.Result StaterAcceptFriendRequestList_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		SetMaskDisp (true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// The coroutine parses _acept_userid and waits for onAcceptRequestFriend or
			// onAcceptRequestFriendFailed before this lambda runs.
			StartCoroutine(CoroutineServerAcceptFriendRequestList_((r) => {
				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;

					GameHelper.Log("リクエスト承諾処理終了");

					// The reload is pushed while this state is still on top. Phase 2 then pops
					// this state on a later tick.
					RefreshFriendListAccept();
				}
				else if(r == Dalledex.Network.ErrorCode.Error_User_Not_Exist)
				{
					State.Phase = 9;
					// Shown as an error, so Yes sends the accept again instead of refreshing.
					setDialog("FriendNotFound", null, true);
				}
				else if(r == Dalledex.Network.ErrorCode.Error_It_Is_Already_Friends)
				{
					State.Phase = 9;
					// This dialog is not flagged as an error, so Yes pops the state and refreshes
					// the request list instead of retrying.
					setDialog("ShakeFriendAlready", null);
				}
				else if(r == Dalledex.Network.ErrorCode.Error_Friends_Of_The_Opponent_Is_Full)
				{
					State.Phase = 9;
					// The partner-full and own-full results are non-error notices, so Yes pops the
					// state and reloads the request list as in the already-friends case.
					setDialog("ShakeFriendPartnerMax", null);
				}
				else if(r == Dalledex.Network.ErrorCode.Error_Friend_Of_His_Is_Full)
				{
					State.Phase = 9;
					setDialog("ShakeFriendMyMax", null);
				}
				else
				{
					State.Phase = 9;
					// Any other code is treated as an error, and Yes resends the accept.
					setDialog("FriendAcceptFailure", null, true);
				}
			}));
			break;
		case 1:
			//はしご更新完了待ち.
			break;
		case 2:
			//読み込みが終了したら.
			State.Pull();
			SetMaskDisp(false);
			break;
		case 3:
			// No code in this class sets phases 5 to 8. Each pair waits for a dialog to open, then
			// for it to end, before popping.
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = 0;
			}
			else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;

		case 5:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 6;
			break;
			
		case 6:
			//成功のダイアログじゃないとPullしない.
			if(_sceneBase.GetDialogEnd()){
				State.Pull();
				SetMaskDisp(false);
			}
			break;
		case 7:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 8;
			break;
		case 8:
			//成功のダイアログじゃないとPullしない.
			if(_sceneBase.GetDialogEnd()){
				State.Pull();
				SetMaskDisp(false);
				//ステートを戻す前にフレンド申請タップに移行しておく.
				m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
				// root_id is changed after the pop so the menu switches tab once this state is
				// gone.
				sceneInst.root_id = 8;
			}
			break;
		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);

					// After a non-error dialog the request list is still reloaded, so the screen
					// reflects the server state.
					RefreshFriendListAccept();
				}
			}
			break;
		}
		
		return result;
	}
	//リクエストフレンドを承諾してのはしご更新待ち.
	StateStack.Result StaterReloadFriendRequestListAccept_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		SetMaskDisp (true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// On success the reload both fills _friendrquestList and, through
			// RefreshRequestFriendListCellAccept, pushes the friend list reload.
			StartCoroutine(CoroutineServerFriendRequestList_((r) => {
				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;
					GameHelper.Log("リクエストフレンド再読み込み");

					// The unfiltered list was cleared before the accept, so this sort works only
					// on the freshly fetched entries.
					SortRequestFriendsBase();
					// Rebuilds the request grid from the sorted list, then clears _friendList and
					// pushes StaterAcceptFriendList_ while this state is still on the stack.
					RefreshRequestFriendListCellAccept();

					//リクエストフレンドの更新が完了.
					_friendrequestLoading = false;
					_sceneBase.SetLoadDeactivate();

					// The max-view flags are reset to true after every successful reload.
					_friendCountMaxViewFlag = true;
					_requestFriendCountMaxViewFlag = true;
				}
				else
				{
					State.Phase = 9;
					setDialog("ConnectionError", null, true);
				}
			}));
			break;
		case 1:
			//はしご更新完了待ち.
			break;
		case 2:
			State.Pull();
			SetMaskDisp(false);
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				_sceneBase.SetLoadActive();
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;
		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return result;
	}
	//フレンドを承諾.
	StateStack.Result StaterAcceptFriendList_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		SetMaskDisp (true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// _friendList was cleared by RefreshRequestFriendListCellAccept just before this state
			// was pushed, so the appended result holds only fresh entries.
			StartCoroutine(CoroutineServerFriendList_((r) => {
				if(r== Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;
					GameHelper.Log("フレンドリスト再読み込み処理終了");

					// Only the sort lists are rebuilt here. The friend grid cells are not
					// regenerated in this state.
					SortFriendsBase();

					//リクエストフレンドの更新が完了.
					_friendrequestLoading = false;
					_sceneBase.SetLoadDeactivate();

					_friendCountMaxViewFlag = true;
					_requestFriendCountMaxViewFlag = true;
				}
				else
				{
					State.Phase = 9;
					setDialog("ConnectionError", null, true);
				}
			}));
			break;
		case 1:
			//サーバ情報取得中.
			break;
		case 2:
			//ダイアログ表示.
			m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
			// The agreement warning is shown in phase 2, before the pop.
			// onAcceptRequestFriendFailed shows the same warning on the failure path.
			sceneInst.WarningDisp(false, "WarningFriendAgreementConfirm", string.Empty);
			//全体表示の終了.
			SetMaskDisp(false);
			//更新終了後にポップ.
			State.Pull();
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				_sceneBase.SetLoadActive();
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;

		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return result;
	}
	//リクエストフレンドを拒否.
	StateStack.Result StaterDeniedFriendRequestList_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		SetMaskDisp (true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// The coroutine sends _denied_userid alone and waits for onDeniedRequestFriend or
			// onDeniedRequestFriendFailed.
			StartCoroutine (CoroutineServerDeniedFriendRequestList_ ((r) => {
				if(r ==Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase =2;
					GameHelper.Log("リクエスト拒否処理終了");

					// The reload is pushed on success. This state pops itself in phase 2.
					RefreshFriendListDenied();
				}
				else if (r == Dalledex.Network.ErrorCode.Error_Not_Been_Request_Friend)
				{
					State.Phase = 9;
					// A missing request and any other failure both show FriendRejectFailure as an
					// error, so Yes resends the deny in either case.
					setDialog("FriendRejectFailure", null, true);
				}
				else
				{
					State.Phase = 9;
					setDialog("FriendRejectFailure", null, true);
				}
			}));
			break;
		case 1:
			//はしご更新完了待ち.
			break;
		case 2:
			//管理しているリストの作り直し.
			State.Pull();
			SetMaskDisp(false);
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;

		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;

		case 5:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 6;
			break;
			
		case 6:
			//成功のダイアログじゃないとPullしない.
			if(_sceneBase.GetDialogEnd()){
				State.Pull();
				SetMaskDisp(false);
				// After the pop, root_id 8 is written on the friend menu, as in the accept path.
				m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
				sceneInst.root_id = 8;
			}
			break;
		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);
					
					RefreshFriendListDenied();
				}
			}
			break;
		}
		
		return result;
	}
	
	//リクエストフレンドを拒否してのはしご更新待ち.
	StateStack.Result StaterReloadFriendRequestListDenied_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		
		SetMaskDisp (true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// Same fetch as the accept reload, but the deny path only rebuilds request cells and
			// pushes no friend reload.
			StartCoroutine(CoroutineServerFriendRequestList_((r) => {
				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;
					GameHelper.Log("リクエストリスト再読み込み処理終了-拒否");

					SortRequestFriendsBase();
					// Destroys and recreates the request cells from the freshly sorted list, then
					// shows the reject warning.
					RefreshRequestFriendListCellDenied();
					//リクエストフレンドの更新が完了.
					_friendrequestLoading = false;
					_sceneBase.SetLoadDeactivate();

					_friendCountMaxViewFlag = true;
					_requestFriendCountMaxViewFlag = true;
				}
				else
				{
					State.Phase = 9;
					setDialog("ConnectionError", null, true);
				}
			}));
			break;
		case 1:
			//はしご更新完了待ち.
			break;
		case 2:
			State.Pull();
			SetMaskDisp(false);
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				_sceneBase.SetLoadActive();
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;

		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return result;
	}
	
	//フレンドを解除.
	StateStack.Result StaterRemoveFriend_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		SetMaskDisp (true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// The coroutine parses _remove_userid with Int64.Parse and waits for onRejectFriend or
			// onRejectFriendFailed.
			StartCoroutine(CoroutineServerRemoveFriendList_((r) => {
				if(r ==Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;
					GameHelper.Log("フレンド解除処理終了");

					// _friendList is cleared inside RefreshFriendListRemove before the reload, so
					// the refetched list does not duplicate entries.
					RefreshFriendListRemove();
				}
				else if (r == Dalledex.Network.ErrorCode.Error_Not_A_Friend)
				{
					State.Phase = 9;
					// Not being friends is shown as a plain notice, so Yes pops the state without
					// reloading.
					setDialog("FriendCancelFailure", null);
				}
				else
				{
					State.Phase = 9;
					// Other failures are errors, and Yes resends the removal.
					setDialog("FriendCancelFailure", null, true);
				}
			}));
			break;
		case 1:
			//はしご更新完了待ち.
			break;
		case 2:
			State.Pull();
			SetMaskDisp(false);
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;

		case 5:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 6;
			break;
			
		case 6:
			//成功のダイアログじゃないとPullしない.
			if(_sceneBase.GetDialogEnd()){
				State.Pull();
				SetMaskDisp(false);
			}
			break;
		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return result;
	}
	
	//フレンドを解除してのはしご更新待ち.
	StateStack.Result StaterReloadFriendListRemove_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		SetMaskDisp (true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			StartCoroutine(CoroutineServerFriendList_((r) => {
				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;

					// Unlike StaterAcceptFriendList_, this reload also rebuilds the friend grid
					// cells, through SortFriends.
					SortFriends();
					_friendCountMaxViewFlag = true;
				}
				else
				{
					State.Phase = 9;
					setDialog("ConnectionError", null, true);
				}
			}));
			break;
		case 1:
			//はしご更新完了待ち.
			break;
		case 2:
			//ダイアログを表示.
			m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
			// root_id 1 is written on the friend menu before the removal warning is shown.
			sceneInst.root_id = 1;
			sceneInst.WarningDisp(false, "WarningFriendRemoveConfirm", string.Empty);
			SetMaskDisp(false);
			State.Pull();
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;
		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}
		return result;
	}
	
	//他ユーザを検索のリクエスト.
	StateStack.Result StaterSearchRequestFriend_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		SetMaskDisp(true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// The coroutine sends the request to _infofriendUserID and waits on the shared
			// _friendrequestLoaded flag.
			StartCoroutine(CoroutineServerSearchRequestFriend_((r) => {
				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					// On success onRequestFriend has already shown WarningSendFriendRequest, so
					// phase 2 only pops.
					State.Phase = 2;
				}
				else if(r == Dalledex.Network.ErrorCode.Error_User_Not_Exist)
				{
					State.Phase = 9;
					// Shown as an error, so Yes sends the same request again.
					setDialog("FriendNotFound", null, true);
				}
				else if(r == Dalledex.Network.ErrorCode.Error_It_Is_Already_Friends)
				{
					State.Phase = 9;
					// This conflict dialog is not an error, so Yes pops the state without
					// resending.
					setDialog("ShakeFriendAlready", null);
				}
				else if(r == Dalledex.Network.ErrorCode.Error_Friends_Of_The_Opponent_Is_Full)
				{
					State.Phase = 9;
					setDialog("ShakeFriendPartnerMax", null);
				}
				else if(r == Dalledex.Network.ErrorCode.Error_Friend_Of_His_Is_Full)
				{
					State.Phase = 9;
					// The own-list-full result is a plain notice like the two above it, so Yes
					// pops without resending.
					setDialog("ShakeFriendMyMax", null);
				}
				else
				{
					State.Phase = 9;
					// Other failures show FriendSendRequestFailure as an error, and Yes retries.
					setDialog("FriendSendRequestFailure", null, true);
				}
			}));
			break;
		case 1:
			//すでにリクエスト処理中だから何もしない.
			break;
		case 2:
			State.Pull();
			SetMaskDisp(false);
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;
		case 5:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 6;
			break;
			
		case 6:
			//成功のダイアログじゃないとPullしない.
			if(_sceneBase.GetDialogEnd()){
				State.Pull();
				SetMaskDisp(false);
			}
			break;
		case 7:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 8;
			break;
		case 8:
			if(_sceneBase.GetDialogEnd())
			{
				State.Pull();

				SetMaskDisp(false);
				//フレンドタブに移動.
				m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
				sceneInst.root_id = 8;
			}
			break;
		
		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}
		
		return result;
	}
	
	//他ユーザを検索.
	StateStack.Result StaterSearchFriend_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		
		SetMaskDisp(true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// The coroutine searches for _search_friendcode and waits until onSearchFriend sets
			// _isSearchFrind.
			StartCoroutine(CoroutineServerSearchFriend_((r) => {
				if(r == Dalledex.Network.ErrorCode.Error_None)
				{
					// The phase moves to 2 before FindFriendCheck runs, so phase 2 pops on a later
					// tick.
					State.Phase =2;
					// FindFriendCheck reads index 0, so it runs only when a result is present.
					if(0 < _searchFriendList.Count){
						FindFriendCheck();
						GameHelper.Log("検索終了");
					}
				}
				else if(r == Dalledex.Network.ErrorCode.Error_User_Not_Exist)
				{
					//ユーザが見つからなかったら.
					_searchFriendList.Clear();
					// The input is cleared and the update flag raised for both not-found and
					// own-code results, so the text field is read again.
					GameObject inputObj = GameObject.Find("InputFriendID");
					// Emptying the input field keeps the failed code from staying on screen.
					string overWriteTxt = string.Empty;
					inputObj.GetComponent<UIInput>().value = overWriteTxt;
					//更新のフラグON.
					_searchTxtUpdateFlag = true;
					//はしごの更新再度行うので判定用も初期化
					_isSearchFrind = true;
					State.Phase = 9;
					// A plain notice, so Yes pops the state instead of searching again.
					setDialog("FriendNotFound", null);
				}
				else if (r == Dalledex.Network.ErrorCode.Error_He_Has_Been_Selected)
				{
					GameObject inputObj = GameObject.Find("InputFriendID");
					string overWriteTxt = string.Empty;
					inputObj.GetComponent<UIInput>().value = overWriteTxt;
					//更新のフラグON.
					_searchTxtUpdateFlag = true;
					//はしごの更新再度行うので判定用も初期化
					_isSearchFrind = true;
					State.Phase = 9;
					// Searching for one's own code gets the same clearing and a plain notice as
					// the not-found case.
					setDialog("FriendSearchSelf", null);
				}
				else
				{
					State.Phase = 9;
					// Any other failure is a connection error, and Yes searches again.
					setDialog("ConnectionError", null, true);
				}
			}));
			break;
		case 1:
			//サーバ通信中.
			break;
		case 2:             //通信終了後.
			State.Pull();
			SetMaskDisp(false);
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;
			
		case 5:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 6;
			break;
			
		case 6:
			//成功のダイアログじゃないとPullしない．
			if(_sceneBase.GetDialogEnd()){
				State.Pull();
				SetMaskDisp(false);
			}
			break;
		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					State.Pull();
					SetMaskDisp(false);
				}
			}
			break;
		}

		return result;
	}

	//リクエストフレンド一覧を全て拒否.
	StateStack.Result StaterAllDeniedFriendList_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		
		SetMaskDisp(true);
		
		switch (State.Phase)
		{
		case 0:
			State.Phase = 1;
			ClearServerError(false);
			// The coroutine sends every UserId in _friendrquestList in one deny call and waits for
			// the deny callbacks.
			StartCoroutine (CoroutineServerALLRemoveFriendList_ ((r) => {
				if(r ==Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase = 2;

					//絶対に拒否して場合は0にしても問題ないはず.
					_sortFriendRequestList.Clear();
					//リストもあける.
					_friendrquestList.Clear();

					//リクエストフレンドの更新が完了.
					_friendrequestLoaded = true;
					//リクエストフレンドの更新が完了.
					_friendrequestLoading = false;

                    // Marks the request list as loaded and empty without fetching again, since
                    // every request was denied.
                    _sceneBase.SetLoadDeactivate();
				}
				else if (r == Dalledex.Network.ErrorCode.Error_Not_A_Friend)
				{
					State.Phase = 9;
					// Error_Not_A_Friend is shown as a plain notice. Yes pops and then reloads
					// requests from the server.
					setDialog("FriendRejectFailure", null);
				}
				else
				{
					State.Phase = 9;
					// Other failures are errors, and Yes sends the whole deny list again.
					setDialog("FriendRejectFailure", null, true);
				}
			}));
			break;
		case 1:
			//取得完了待ち.
			break;
		case 2:
			State.Pull();
			//演出解除.
			SetMaskDisp(false);
			
			m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
			// The warning appears after the pop.
			sceneInst.WarningDisp(false, "WarningAllRequestRejectConfirm", string.Empty);
			break;
		case 3:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 4;
			break;
		case 4:
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = 0;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase = 1;
			}
			else
			if(_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
			{
				State.Phase = 0;
			}
			break;
		case 5:
			if(_sceneBase.GetDialogOpenEnd()) State.Phase = 6;
			break;
		case 6:
			//成功のダイアログじゃないとPullしない.
			if(_sceneBase.GetDialogEnd())
			{
				State.Pull();
				SetMaskDisp(false);
			}
			break;
		case 9:
			if(_dialog.Result == DialogCommon.Results.Yes)
			{
				if(_isDialogError) State.Phase = 0;
				else
				{
					// Pops before RefreshRequestFriendListCell pushes the initial-load state.
					State.Pull();
					SetMaskDisp(false);
					
					// For a non-error dialog the request list is reloaded from the server.
					RefreshRequestFriendListCell();
				}
			}
			break;
		}
		
		return result;
	}

	/// <summary>
	/// Rebuilds request cells from the sorted list, clears friends and pushes a friend reload. The
	/// clear must precede the push, because onGetFriendList appends.
	/// </summary>
	public void RefreshRequestFriendListCellAccept() {
        //リクエストフレンドのボタンの破棄.
        DestroyListGridChildren("FriendRequestListGrid");

		// CreateCell runs on the grid object that DestroyListGridChildren has just looked up and
		// cached. If no grid was ever found, the GetComponent call dereferences null.
		m.GenerateFriendRequestList gfrl = null;
		gfrl = _friendRequestListGrid.GetComponent<m.GenerateFriendRequestList>();
		gfrl.CreateCell ();

		//フレンド承諾時のみリストを破棄
		_friendList.Clear ();

		//はしごの再取得
		_stateStack.Push(StaterAcceptFriendList_);
	}

	/// <summary>
	/// Rebuilds request cells after a deny and shows the reject warning. Friends are left
	/// untouched.
	/// </summary>
	public void RefreshRequestFriendListCellDenied() {
		//リクエストフレンドのボタンの破棄.
		DestroyListGridChildren("FriendRequestListGrid");

		// Same rebuild as the accept path, but _friendList is not cleared and no reload is pushed.
		m.GenerateFriendRequestList gfrl = null;
		gfrl = _friendRequestListGrid.GetComponent<m.GenerateFriendRequestList>();
		gfrl.CreateCell ();
		
		m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
		// The reject warning is shown right after the cells are rebuilt.
		sceneInst.WarningDisp(false, "WarningFriendRejectConfirm", string.Empty);
	}

	/// <summary>
	/// Full reload of incoming requests. The clear is needed because onGetRequestFriendList
	/// appends.
	/// </summary>
	public void RefreshRequestFriendListCell() {
		// Clears the appending list first and then reuses the initial-load entry point, so the
		// screen is rebuilt from an empty list.
		GameHelper.Log ("RefreshRequestFriendListCell");
		_friendrequestLoading = true;
		_friendrequestLoaded  = false;
		_friendrquestList.Clear ();
        _sceneBase.SetLoadActive();
		OnServerRequestFriendConnector_();
	}
	//全て選択されてるか判定(属性、タップ数)
	public void SortSelectAllCheck(){
		// The flag ends true only when every entry in both lists is true. Any false entry in
		// either list makes the result false, and empty lists count as all selected.
		bool element = true;
		bool tap = true;
		//属性の判定.
		foreach(bool elementFlag in _sortElementFlag){
			if(!elementFlag){
				element = false;
				break;
			}
		}
		//タップ数の判定.
		foreach(bool tapFlag in _sortTapFlag){
			if(!tapFlag){
				element = false;
				break;
			}
		}

		//両方true.
		if(element && tap){
			_sortSelectAllFlag = true;
		}else{
			_sortSelectAllFlag = false;
		}
	}

	//全てを選択する処理を行う.
	public void SortSelectAll(){
		//リストの初期化.
		_sortElementFlag.Clear (); //ソートする属性.
		// Clearing before refilling keeps each list at exactly 5 or 9 entries, however often this
		// runs.
		_sortTapFlag.Clear (); //ソートするタップ数.

		// The Dummy lists are cleared and refilled in step with the real ones.
		_sortElementFlagDummy.Clear ();
		_sortTapFlagDummy.Clear ();

		// Five element flags, matching LeaderElement values 1 to 5 used as indexes in the sort
		// filter.
		for(int i=0; i<5; i++){ //システム属性を除くを加える.
			bool flag = true;
			_sortElementFlag.Add(flag);
			_sortElementFlagDummy.Add(flag);
		}
		// Nine tap flags, matching tap skill ids 1 to 9.
		for(int i=0; i<9; i++){ //タップ数.
			bool flag = true;
			_sortTapFlag.Add(flag);
			_sortTapFlagDummy.Add(flag);
		}
	}

	//ソート条件の初期値.
	public void SortParamInit(){
		// With mode 0 (LOGIN) and the flag false, the earliest LatestDate comes first.
		_sortOrderFlag = false; //昇順で初期化.
		_sortFlagId = 0; //ログインから.

		// The lists are cleared and refilled, so a repeated call still leaves 5 and 9 entries.
		_sortElementFlag.Clear(); //要素を破棄.
		_sortTapFlag.Clear();     //要素を破棄.

		_sortOrderFlagDummy = false;
		_sortFlagIdDummy = 0;

		_sortElementFlagDummy.Clear();
		_sortTapFlagDummy.Clear();

		for(int i=0; i<5; i++){
			bool flag = true;
			_sortElementFlag.Add(flag);
			_sortElementFlagDummy.Add(flag);
		}
		for(int i=0; i<9; i++){
			bool flag = true;
			_sortTapFlag.Add(flag);
			_sortTapFlagDummy.Add(flag);
		}
	}

	//フレンドのソート処理（リクエストだけ）.
	public void SortRequestFriendsBase(){
		//次のリストをソート前のデータに戻す.
		_sortFriendRequestList.Clear();
		
		//フレンドのリストから属性の条件に沿ったデータだけを新しいリストに加える.
		foreach(Dalledex.Model.RequestFriend requestFriend in _friendrquestList){
			//属性の条件に一致するか確認.
			if(!_sortElementFlag[((int)requestFriend.LeaderElement)-1]){ continue;	} //属性の指定に一致しなかったら.
			
			//タップ数の条件に一致するか確認.
			if((1 <= int.Parse(requestFriend.TapSkillId) && int.Parse(requestFriend.TapSkillId) <=9) && !_sortTapFlag[int.Parse(requestFriend.TapSkillId)-1]){ continue; } //指定しない属性だったら.
			
			//適応条件に合致したものをソートリストに入れる.
			_sortFriendRequestList.Add(requestFriend);
		}
		
		//リスト数が0の場合はここで終了する.
		if(_sortFriendRequestList.Count == 0) {
			// An empty result means every entry failed the filter above. An entry is dropped when
			// its element flag at LeaderElement-1 is false, or when TapSkillId parses to 1 to 9
			// and that tap flag is false. Ids outside 1 to 9 always pass, so "12" is kept whatever
			// the flags. A LeaderElement outside 1 to 5 throws ArgumentOutOfRangeException, and a
			// non-numeric TapSkillId throws FormatException.
			return;
		}
		
		//一端適応条件に合致するリストで一時的なリストを作る.
		List<Dalledex.Model.RequestFriend> friendRequestTempList = new List<Dalledex.Model.RequestFriend>();
		// A copy is needed because the loop below removes entries while it rebuilds
		// _sortFriendRequestList from empty.
		foreach(Dalledex.Model.RequestFriend pattenFriend in _sortFriendRequestList){
			// The copy keeps the filtered order, and that order decides ties.
			friendRequestTempList.Add(pattenFriend);
		}

		//ソートしたリストは破棄.
		_sortFriendRequestList.Clear();
		
		// Selection sort: each pass scans what remains, keeps the best match for the current mode,
		// moves it to the output and removes it. For n entries this does about n*n/2 comparisons;
		// for example, 30 requests take roughly 450.
		while(0 < friendRequestTempList.Count){
			//リストの最初の要素を参照.
			Dalledex.Model.RequestFriend friend = friendRequestTempList[0];
			// Equal keys never replace the current pick, so among ties the earliest entry in the
			// remaining list wins. That makes the order stable with respect to the filtered order.
			foreach(Dalledex.Model.RequestFriend comparison
			        in friendRequestTempList){
				
				//リストの最初の要素と残りの要素が同じだったら何もしない.
				if(comparison.Id == friend.Id)
					continue;
				//リクエストフレンドのソート開始.
				switch((SORT_MODE)_sortFlagId){
				// The mode is read on every comparison. Each helper returns either the current
				// pick or the candidate, so only the pick changes here.
				case SORT_MODE.LOGIN:
					//ログインの昇順で比較.
					friend = SortRequestFriendLOGIN(friend, comparison);
					break;
				// Example with _sortOrderFlag false and leader levels 5, 2, 8, 2. Pass one keeps
				// the first 2, because the second 2 is not smaller. The next passes take the other
				// 2, then 5, then 8.
				case SORT_MODE.LEVEL:
					//レベルの昇順で比較.
					friend = SortRequestFriendLevel(friend, comparison);
					break;
				case SORT_MODE.ATK:
					//攻撃値の昇順で比較.
					friend = SortRequestFriendAtk(friend, comparison);
					break;
				case SORT_MODE.HP:
					//Hpの昇順で比較.
					friend = SortRequestFriendHp(friend, comparison);
					break;
				// USERRANG compares the user's Level, not LeaderLevel, and runs in the opposite
				// direction from LEVEL.
				case SORT_MODE.USERRANG:
					//ランクの昇順で比較.
					friend = SortRequestFriendUSERRANG(friend, comparison);
					break;
				case SORT_MODE.PARTYRANK:
					//パーティランクの昇順で比較.
					friend = SortRequestFriendPARTYRANK(friend, comparison);
					break;
				case SORT_MODE.RARE:
					//レアリティのの昇順で比較.
					friend = SortRequestFriendRARE(friend, comparison);
					break;
				case SORT_MODE.SKILL:
					//スキルLVのの昇順で比較.
					friend = SortRequestFriendSkillLv(friend, comparison);
					break;
				}
			} //比較ループ.
			//一端格納.
			_sortFriendRequestList.Add(friend);
			//ソートしたら除外.
			friendRequestTempList.Remove(friend);
		} //分別ループ.
	}

	//フレンドのソート処理（フレンドだけ）.
	public void SortFriendsBase(){
		//次のリストをソート前のデータに戻す.
		_sortFriendList.Clear();
		
		//フレンドのリストから属性の条件に沿ったデータだけを新しいリストに加える.
		foreach(Dalledex.Model.Friend friend in _friendList){
			//属性の条件に一致するか確認.
			if(!_sortElementFlag[((int)friend.LeaderElement)-1]){ continue;	} //属性の指定に一致しなかったら.
			
			//タップ数の条件に一致するか確認.
			if((1 <= int.Parse(friend.TapSkillId) && int.Parse(friend.TapSkillId) <=9) && !_sortTapFlag[int.Parse(friend.TapSkillId)-1]){ continue; } //指定しない属性だったら.
			
			//適応条件に合致したものをソートリストに入れる.
			_sortFriendList.Add(friend);
		}
		
		//リスト数が0の場合はここで終了する.
		if(_sortFriendList.Count == 0) {
			// As in the request sort, an empty result means every friend was dropped by the
			// element or tap filter. The same index and parse rules apply.
			return;
		}
		
		//一端適応条件に合致するリストで一時的なリストを作る.
		List<Dalledex.Model.Friend> friendTempList = new List<Dalledex.Model.Friend>();
		// The copy is consumed one pick per pass while _sortFriendList is rebuilt in sorted order.
		foreach(Dalledex.Model.Friend friend1 in _sortFriendList){
			friendTempList.Add(friend1);
		}
		
		//ソートしたリストは破棄.
		_sortFriendList.Clear();
		
		// Selection sort for the friend list, using the same rules as the request sort. Ties keep
		// their filtered order, and each pass removes one entry.
		while(0 < friendTempList.Count){
			//リストの最初の要素を参照.
			Dalledex.Model.Friend friend = friendTempList[0];
			// Entries whose Id matches the current pick are skipped, including the pick itself.
			// Remove then deletes the first list element equal to the pick.
			foreach(Dalledex.Model.Friend comparison
			        in friendTempList){
				
				//リストの最初の要素と残りの要素が同じだったら何もしない.
				if(comparison.Id == friend.Id)
					continue;
				//フレンドのソート開始.
				switch((SORT_MODE)_sortFlagId){
				// The cases map one-to-one to the Friend comparison helpers, which follow the same
				// rules as the request versions.
				case SORT_MODE.LOGIN:
					//ログインの昇順で比較.
					friend = SortFriendLOGIN(friend, comparison);
					break;
				case SORT_MODE.LEVEL:
					//レベルの昇順で比較.
					friend = SortFriendLevel(friend, comparison);
					break;
				case SORT_MODE.ATK:
					//攻撃値の昇順で比較.
					friend = SortFriendAtk(friend, comparison);
					break;
				case SORT_MODE.HP:
					//Hpの昇順で比較.
					friend = SortFriendHp(friend, comparison);
					break;
				case SORT_MODE.USERRANG:
					//ランクの昇順で比較.
					friend = SortFriendUSERRANG(friend, comparison);
					break;
				case SORT_MODE.PARTYRANK:
					//パーティランクの昇順で比較.
					friend = SortFriendPARTYRANK(friend, comparison);
					break;
				case SORT_MODE.RARE:
					//レアリティのの昇順で比較.
					friend = SortFriendRARE(friend, comparison);
					break;
				case SORT_MODE.SKILL:
					//スキルLVのの昇順で比較.
					friend = SortFriendSkillLv(friend, comparison);
					break;
				}
			} //比較ループ.
			//一端格納.
			_sortFriendList.Add(friend);
			//ソートしたら除外.
			friendTempList.Remove(friend);
		} //分別ループ.
	}
	
	//ソートを行う前に行う.
	public void SortRequestFriends(){
		// Filtering and sorting happen first. The grid is then destroyed and rebuilt only when the
		// result is not empty.
		this.SortRequestFriendsBase ();

		if(0 < _sortFriendRequestList.Count){
			// DestroyListGridChildren also caches the grid it found, so the null check below sees
			// the current lookup.
			DestroyListGridChildren("FriendRequestListGrid");
			//同じ処理を避ける
			if(_friendRequestListGrid != null){
				m.GenerateFriendRequestList gfrl = null;
				gfrl = _friendRequestListGrid.GetComponent<m.GenerateFriendRequestList>();
				gfrl.CreateCell ();
			}
		}else{
			//空をソートしたらボタン破棄
			DestroyListGridChildren("FriendRequestListGrid");
		}
	}

	/// <summary>
	/// Returns whichever of the two wins under the current order. When _sortOrderFlag is true the
	/// later LatestDate wins; otherwise the earlier one wins. The date strings must parse with
	/// DateTime.Parse or this throws.
	/// </summary>
	Dalledex.Model.RequestFriend SortRequestFriendLOGIN(Dalledex.Model.RequestFriend friend, Dalledex.Model.RequestFriend obj){
		//昇順.
		if (_sortOrderFlag) {
			//一時ログインタイムの比較.
			DateTime tmpChecktime = DateTime.Parse (obj.LatestDate);
			// Both dates go through DateTime.Parse on every comparison. If obj logged in later
			// than friend, obj becomes the pick when the flag is true, and friend stays the pick
			// when the flag is false.
			DateTime maxChecktime = DateTime.Parse (friend.LatestDate);
			if(tmpChecktime > maxChecktime){
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}else{
			//一時ログインタイムの比較.
			DateTime tmpChecktime = DateTime.Parse (obj.LatestDate);
			DateTime maxChecktime = DateTime.Parse (friend.LatestDate);
			if(tmpChecktime < maxChecktime){
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	Dalledex.Model.RequestFriend SortRequestFriendLevel(Dalledex.Model.RequestFriend friend, Dalledex.Model.RequestFriend obj){
		//昇順.
		if (_sortOrderFlag) {
			// A strict comparison, so equal levels keep the earlier pick.
			if (obj.LeaderLevel > friend.LeaderLevel) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.LeaderLevel < friend.LeaderLevel) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}

	Dalledex.Model.RequestFriend SortRequestFriendAtk(Dalledex.Model.RequestFriend friend, Dalledex.Model.RequestFriend obj){
		//昇順.
		if (_sortOrderFlag) {
			// The key here is attack plus LeaderAttackAddition, for both the candidate and the current
			// pick.
			if (obj.LeaderAttack+obj.LeaderAttackAddition
			    > friend.LeaderAttack+friend.LeaderAttackAddition) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			// Example with the flag false: 100 attack + 20 addition = 120 against 110 + 5 = 115,
			// so the 115 entry is picked first.
			if (obj.LeaderAttack+obj.LeaderAttackAddition
			    < friend.LeaderAttack+friend.LeaderAttackAddition) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}

	Dalledex.Model.RequestFriend SortRequestFriendHp(Dalledex.Model.RequestFriend friend, Dalledex.Model.RequestFriend obj){
		//昇順.
		if (_sortOrderFlag) {
			// Uses the same summed key as attack, with LeaderHp plus LeaderHpAddition on both
			// sides.
			if (obj.LeaderHp+obj.LeaderHpAddition
			    > friend.LeaderHp+friend.LeaderHpAddition) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.LeaderHp+obj.LeaderHpAddition
			    < friend.LeaderHp+friend.LeaderHpAddition) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}

	/// <summary>
	/// This comparison runs in the opposite direction from the level, attack and HP modes: when
	/// _sortOrderFlag is true, the lower Level wins.
	/// </summary>
	Dalledex.Model.RequestFriend SortRequestFriendUSERRANG(Dalledex.Model.RequestFriend friend, Dalledex.Model.RequestFriend obj){
		//昇順.
		if (_sortOrderFlag) {
			// Example with the flag true: user levels 30 and 12 put the level-12 user first.
			if (obj.Level < friend.Level) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.Level > friend.Level) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}

	Dalledex.Model.RequestFriend SortRequestFriendPARTYRANK(Dalledex.Model.RequestFriend friend, Dalledex.Model.RequestFriend obj){
		//昇順.
		if (_sortOrderFlag) {
			// Higher PartyRank comes first when the flag is true, and lower comes first when it is
			// false.
			if (obj.PartyRank > friend.PartyRank) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.PartyRank < friend.PartyRank) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}

	/// <summary>
	/// Like USERRANG, this comparison runs in the opposite direction: when _sortOrderFlag is true,
	/// the lower rarity wins.
	/// </summary>
	Dalledex.Model.RequestFriend SortRequestFriendRARE(Dalledex.Model.RequestFriend friend, Dalledex.Model.RequestFriend obj){
		//昇順.
		if (_sortOrderFlag) {
			// LeaderRarity is cast to int, so the order follows the numeric values of its enum.
			if ((int)obj.LeaderRarity < (int)friend.LeaderRarity) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if ((int)obj.LeaderRarity > (int)friend.LeaderRarity) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}

	Dalledex.Model.RequestFriend SortRequestFriendSkillLv(Dalledex.Model.RequestFriend friend, Dalledex.Model.RequestFriend obj){
		//昇順.
		if (_sortOrderFlag) {
			// Orders by LeaderSkillUpCount in the same direction as level, attack and HP.
			if (obj.LeaderSkillUpCount > friend.LeaderSkillUpCount) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.LeaderSkillUpCount < friend.LeaderSkillUpCount) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	
	//フレンドのソート前に行う処理を用意.
	public void SortFriends(){
		//条件にあったソートリストを作成.
		this.SortFriendsBase ();
		
		// Unlike SortRequestFriends, the grid is looked up by name each time, so
		// FriendListInGameGrid must be active, or GetComponent dereferences null.
		if(0 < _sortFriendList.Count){
			//フレンドを破棄.
			DestroyListGridChildren("FriendListInGameGrid");
			//生成.
			m.GenerateFriendList gfl = null;
			gfl = GameObject.Find("FriendListInGameGrid").GetComponent<m.GenerateFriendList>();
			gfl.CreateCell ();
		}else{
			//空をソートしたらボタン破棄
			DestroyListGridChildren("FriendListInGameGrid");
		}
	}

	/// <summary>
	/// The Friend versions below repeat the request comparisons field for field, including the
	/// reversed direction for USERRANG and RARE.
	/// </summary>
	Dalledex.Model.Friend SortFriendLOGIN(Dalledex.Model.Friend friend, Dalledex.Model.Friend obj){
		//昇順.
		if (_sortOrderFlag) {
			//一時ログインタイムの比較.
			DateTime tmpChecktime = DateTime.Parse (obj.LatestDate);
			DateTime maxChecktime = DateTime.Parse (friend.LatestDate);
			if(tmpChecktime > maxChecktime){
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}else{
			//一時ログインタイムの比較.
			DateTime tmpChecktime = DateTime.Parse (obj.LatestDate);
			DateTime maxChecktime = DateTime.Parse (friend.LatestDate);
			if(tmpChecktime < maxChecktime){
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	Dalledex.Model.Friend SortFriendLevel(Dalledex.Model.Friend friend, Dalledex.Model.Friend obj){
		//昇順.
		if (_sortOrderFlag) {
			if (obj.LeaderLevel > friend.LeaderLevel) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.LeaderLevel < friend.LeaderLevel) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	
	Dalledex.Model.Friend SortFriendAtk(Dalledex.Model.Friend friend, Dalledex.Model.Friend obj){
		//昇順.
		if (_sortOrderFlag) {
			if (obj.LeaderAttack+obj.LeaderAttackAddition
			    > friend.LeaderAttack+friend.LeaderAttackAddition) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.LeaderAttack+obj.LeaderAttackAddition
			    < friend.LeaderAttack+friend.LeaderAttackAddition) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	
	Dalledex.Model.Friend SortFriendHp(Dalledex.Model.Friend friend, Dalledex.Model.Friend obj){
		//昇順.
		if (_sortOrderFlag) {
			if (obj.LeaderHp+obj.LeaderHpAddition
			    > friend.LeaderHp+friend.LeaderHpAddition) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.LeaderHp+obj.LeaderHpAddition
			    < friend.LeaderHp+friend.LeaderHpAddition) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	
	Dalledex.Model.Friend SortFriendUSERRANG(Dalledex.Model.Friend friend, Dalledex.Model.Friend obj){
		//昇順.
		if (_sortOrderFlag) {
			if (obj.Level < friend.Level) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.Level > friend.Level) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	
	Dalledex.Model.Friend SortFriendPARTYRANK(Dalledex.Model.Friend friend, Dalledex.Model.Friend obj){
		//昇順.
		if (_sortOrderFlag) {
			if (obj.PartyRank > friend.PartyRank) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.PartyRank < friend.PartyRank) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	
	Dalledex.Model.Friend SortFriendRARE(Dalledex.Model.Friend friend, Dalledex.Model.Friend obj){
		//昇順.
		if (_sortOrderFlag) {
			if ((int)obj.LeaderRarity < (int)friend.LeaderRarity) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if ((int)obj.LeaderRarity > (int)friend.LeaderRarity) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	
	Dalledex.Model.Friend SortFriendSkillLv(Dalledex.Model.Friend friend, Dalledex.Model.Friend obj){
		//昇順.
		if (_sortOrderFlag) {
			if (obj.LeaderSkillUpCount > friend.LeaderSkillUpCount) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		} else {
			if (obj.LeaderSkillUpCount < friend.LeaderSkillUpCount) {
				//リストからフレンドを入れ替える.
				friend = obj;
			}
		}
		return friend;
	}
	/// <summary>
	/// Destroys every child of the named grid. Because the first child is removed each time, the
	/// loop ends once childCount reaches 0.
	/// </summary>
	public void DestroyListGridChildren(string name) {
		GameObject grid = GameObject.Find(name);
		
		
		if(grid != null)   //見つかっていたら
		{
			Transform transform = grid.transform;
			
			
			while(0 < transform.childCount)
			{
				// An inactive grid is not found by GameObject.Find, and its children are then left
				// in place.
				NGUITools.Destroy(transform.GetChild(0).gameObject);
			}

			//ゴリ押し.
			if(name == "FriendRequestListGrid"){
				// Only the request grid is cached. The friend grid is looked up again by every
				// caller.
				this._friendRequestListGrid = grid;
			}
		}
	}
	/// <summary>
	/// Copies the first search result into the info fields the detail view reads. It requires
	/// _searchFriendList to be non-empty.
	/// </summary>
	public void FindFriendCheck(){
		// Copied from the code the user typed, not from the result.
		_infofriendCode     = _search_friendcode;
		_infofriendUserID	= _searchFriendList[0].UserId;
		_infofriendName		= _searchFriendList[0].Name;
		_infofriendMessage	= _searchFriendList[0].Message;
		_infofriendLevelNum	= _searchFriendList[0].Level;
		_infofriendRankNum	= _searchFriendList[0].PartyRank;
		_infofriendIsFriend = _searchFriendList[0].IsFriend;
		_infofriendIsFriendSns = _searchFriendList[0].IsFriendSns;
		
		//Leader情報.
		_infoleader_monster_model_id = _searchFriendList[0].LeaderMonsterModelId;
		_infoleader_name = _searchFriendList[0].LeaderName;
		_infoleader_level = _searchFriendList[0].LeaderLevel;
		_infoleader_rarity = _searchFriendList[0].LeaderRarity;
		// LeaderType and LeaderCost are cast to long to fit the info fields.
		_infoleader_type = (long)_searchFriendList[0].LeaderType;
		_infoleader_hp = _searchFriendList[0].LeaderHp;
		_infoleader_atk = _searchFriendList[0].LeaderAttack;
		_infoleader_cost = (long)_searchFriendList[0].LeaderCost;
		_infoleader_hpadd = _searchFriendList[0].LeaderHpAddition;
		_infoleader_atkadd = _searchFriendList[0].LeaderAttackAddition;
		// The skill id field takes LeaderSkillName from the result.
		_infoleader_skill_id = _searchFriendList[0].LeaderSkillName;
		_infoleader_skill_description = _searchFriendList[0].LeaderSkillDescription;
		_infoleader_LeaderSkillEffectValue = _searchFriendList[0].LeaderSkillEffectValue;
		_infoleader_tapskill_id = _searchFriendList[0].TapSkillId;

		//更新されるのを避けるために.
		GameObject inputObj = GameObject.Find("InputFriendID");
		string overWriteTxt = string.Empty;
		// Clears the input after a successful search so the next search starts empty.
		inputObj.GetComponent<UIInput>().value = overWriteTxt;
		//更新のフラグON.
		_searchTxtUpdateFlag = true;

		//制御用ののデータ.
		m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
		// root_id 6 switches the menu to the search result view.
		sceneInst.root_id = 6;
	}

	//リクエストフレンドを承諾.
	IEnumerator CoroutineServerAcceptFriendRequestList_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		// The error is cleared inside the coroutine as well, so a code left from an earlier call
		// cannot end the wait early.
		ClearServerError(true);
		// Reset here and in AcceptFriendRequest, so a retry from phase 0 also waits for a new
		// response.
		_isnAcceptdFrind = false;
		GameHelper.Log ("CoroutineServerAcceptFriendRequestList_:" + _acept_userid);
		// _acept_userid must parse as Int64, or this throws before any request is sent.
		Dalledex.Network.RequestHelper.acceptRequestFriend(this,System.Int64.Parse(_acept_userid));
		// The wait ends once _isnAcceptdFrind becomes true. Both the success and the failure
		// callbacks set it, and the error code comes from _lastServerError.
		yield return StartCoroutine(CoroutineTimeOut(() => { return !_isnAcceptdFrind;} ));
		// The callback receives whatever error the failure callback stored, or the cleared value
		// after success.
		callback(_lastServerError);
	}
	
	//リクエストフレンドの更新.
	IEnumerator CoroutineServerFriendRequestList_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		// The wait below relies on the caller having cleared _friendrequestLoaded, since this
		// coroutine does not clear it.
		ClearServerError(true);
		GameHelper.Log ("CoroutineServerFriendRequestList_");
		// Only keepAlive is sent here. The request list fetch is chained from onKeepAlive, so a
		// keepAlive failure never fills the list.
		Dalledex.Network.RequestHelper.keepAlive(this);

		// The wait ends when onGetRequestFriendList sets _friendrequestLoaded. That callback is
		// reached through the keepAlive callback, which requests the list.
		yield return StartCoroutine(CoroutineTimeOut(() => { return !_friendrequestLoaded;} ));
		callback(_lastServerError);
	}
	//フレンドの更新.
	IEnumerator CoroutineServerFriendList_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		ClearServerError(true);
		GameHelper.Log ("CoroutineServerFriendList_");
		// Resetting the flag here lets retries from phase 0 wait again.
		_friendLoaded = false;
		Dalledex.Network.RequestHelper.getFriendList(this);
		
		// _friendLoaded is reset to false above, so the wait does not end immediately.
		// OnServerFriendConnector_ also does the reset.
		yield return StartCoroutine(CoroutineTimeOut(() => { return !_friendLoaded;} ));
		callback(_lastServerError);
	}
	
	//リクエストフレンドを直ぐに反映.
	IEnumerator CoroutineServerDeniedFriendRequestList_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		ClearServerError(true);
		_isDeniedFrind = false;
		GameHelper.Log ("CoroutineServerDeniedFriendRequestList_");
		List<String> denyIdList = new List<String> ();
		// A single id is wrapped in the same list shape that the deny-all call uses.
		denyIdList.Add (_denied_userid.ToString ());
		Dalledex.Network.RequestHelper.deniedRequestFriend(this,denyIdList);
		
		yield return StartCoroutine(CoroutineTimeOut(() => { return !_isDeniedFrind;} ));
		callback(_lastServerError);
	}
	
	//フレンドを解除を直ぐに反映.
	IEnumerator CoroutineServerRemoveFriendList_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		ClearServerError(true);
		// Reset before the send, so a retry waits for a new rejectFriend response.
		_isRejectFried = false;
		GameHelper.Log ("CoroutineServerRemoveFriendList_");
		Dalledex.Network.RequestHelper.rejectFriend(this,System.Int64.Parse(_remove_userid));
		
		yield return StartCoroutine(CoroutineTimeOut(() => { return !_isRejectFried;} ));
		callback(_lastServerError);
	}
	
	//リクエストフレンドを全て拒否を直ぐに反映.
	IEnumerator CoroutineServerALLRemoveFriendList_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		GameHelper.Log ("CoroutineServerALLRemoveFriendList_");
		ClearServerError(true);
		
		List<string> denyIdList = new List<string> ();
		// Every pending request in _friendrquestList is sent in one call. If the list is empty, an
		// empty id list is sent.
		foreach (Dalledex.Model.RequestFriend requestFriend in this._friendrquestList) {
			// UserId is converted to a string for each pending request, in list order.
			denyIdList.Add(requestFriend.UserId.ToString());
		}
		Dalledex.Network.RequestHelper.deniedRequestFriend(this,denyIdList);
		GameHelper.Log ("全て拒否!");

		// The wait relies on _isDeniedFrind, which AllDeniedFriendRequest resets to false before
		// pushing the state.
		yield return StartCoroutine(CoroutineTimeOut(() => { return !_isDeniedFrind;} ));
		callback(_lastServerError);
	}

	//フレンドの検索をリクエスト.
	IEnumerator CoroutineServerSearchFriend_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		ClearServerError(true);
		GameHelper.Log ("CoroutineServerSearchFriend_");
		// The flag is reset here as well as in SearchFriend, so a retry from phase 0 waits for a
		// fresh response.
		_isSearchFrind = false;
		// Sends the code as typed, without parsing it.
		Dalledex.Network.RequestHelper.searchFriend(this, this._search_friendcode);
		
		yield return StartCoroutine(CoroutineTimeOut(() => { return !_isSearchFrind;} ));
		callback(_lastServerError);
	}
	
	//フレンドの申請をリクエスト.
	IEnumerator CoroutineServerSearchRequestFriend_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		ClearServerError(true);
		GameHelper.Log ("CoroutineServerSearchRequestFriend_");

		// _infofriendUserID comes from the last search result through FindFriendCheck. It must
		// parse as Int64, or this throws.
		_friendrequestLoaded = false;
		// The shared flag is cleared just before the send, so a list fetch that completed earlier
		// cannot end this wait.
		Dalledex.Network.RequestHelper.requestFriend(this,System.Int64.Parse(this._infofriendUserID));
		
		// Both onRequestFriend and onRequestFriendFailed set _friendrequestLoaded.
		yield return StartCoroutine(CoroutineTimeOut(() => { return !_friendrequestLoaded;} ));
		callback(_lastServerError);
	}
	
	#region サーバー接続のAPI.
	//フレンド申請リストの取得.
	public void onGetRequestFriendList( List<Dalledex.Model.RequestFriend> result ){
		// Appends without clearing. Callers empty _friendrquestList first, or entries from earlier
		// fetches stay in it.
		GameHelper.Log ("onGetRequestFriendList");
		
		//リストを取得~.
		foreach(Dalledex.Model.RequestFriend requestFriend in result){
			//log.
			Logger.info("<color=yellow>" + string.Format(
				"RequestFriend Id : {0} FriendUserId : {1} LeaderElement : {2} Sender : {3} "
				,requestFriend.Id
				,requestFriend.UserId
				,requestFriend.LeaderElement
				,requestFriend.Sender
				)+ "</color>");
			Logger.info("<color=yellow>" + string.Format(
				"R_LeaderSkillEffectValue Id : {0} "
				,requestFriend.LeaderSkillEffectValue
				)+ "</color>");
			//送信者だったらスルー.
			if(requestFriend.Sender == gv.RequestFriendSender.Sender) continue;
			//リストに加える.
			FriendRequestList.Add(requestFriend);
		}
		//データの取得が終わったら.
		_friendrequestLoaded = true;
	}

	//フレンド取得.
	public void onGetFriendList( List<Dalledex.Model.Friend> result ){
		// Appends only entries whose IsFriend is true. Callers clear _friendList before a reload.
		GameHelper.Log ("onGetFriendList");
		foreach(Dalledex.Model.Friend friend in result){
			//log.
			Logger.info("<color=yellow>" + string.Format(
				"Friend Id : {0} FriendId : {1} IsFriend : {2} LeaderElement : {3}"
				,friend.Id
				,friend.UserId
				,friend.IsFriend
				,friend.LeaderElement
				)+ "</color>");
			Logger.info("<color=yellow>" + string.Format(
				"LeaderSkillEffectValue Id : {0} "
				,friend.LeaderSkillEffectValue
				)+ "</color>");
			//フレンドじゃなかったら.
			if(!friend.IsFriend) continue;
			//リストに加える.
			FriendList.Add(friend);
		}
		// Setting this ends the wait in CoroutineServerFriendList_.
		_friendLoaded = true;
	}

#region 受注.
	//フレンド申請を承認したら.
	public void onAcceptRequestFriend(Dalledex.Network.AcceptRequestFriendResponse response) {
		//リスト更新処理を終了させるのに必要.
		_isnAcceptdFrind = true;
	}

	//フレンド申請を承認したの失敗.
	public void onAcceptRequestFriendFailed(int errorCode) {

		//ダイアログ表示.
		m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
		// Shows the agreement warning on failure, then marks the wait done and stores the error
		// code for the waiting coroutine.
		sceneInst.WarningDisp(false, "WarningFriendAgreementConfirm", string.Empty);

		//リスト更新処理を終了させるのに必要.
		_isnAcceptdFrind = true;

		SetServerError((Dalledex.Network.ErrorCode)errorCode);
	}
#endregion

#region 拒否/フレンドの拒否と削除.
	//フレンド申請を却下したら.
	public void onDeniedRequestFriend(Dalledex.Network.DeniedRequestFriendResponse response) {
		//リスト更新処理を終了させるのに必要.
		_isDeniedFrind = true;
	}

	//フレンド申請を却下したの失敗.
	public void onDeniedRequestFriendFailed(int errorCode) {

		//ダイアログ表示.
		m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
		// Shows the reject warning on failure. The completion flag is also set here, so a failed
		// deny ends the wait with an error code.
		sceneInst.WarningDisp(false, "WarningFriendRejectConfirm", string.Empty);
		//リスト更新処理を終了させるのに必要.
		_isDeniedFrind = true;
		
		SetServerError((Dalledex.Network.ErrorCode)errorCode);
	}

	//フレンドを拒否しの削減認証.
	public void onRejectFriend(Dalledex.Network.RejectFriendResponse response) {
		//リスト更新処理を終了させるのに必要.
		_isRejectFried = true;
	}

	//フレンドを拒否しの削減失敗.
	public void onRejectFriendFailed(int errorCode) {
		//ダイアログ表示.
		m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
		// Shows the removal warning on failure, then marks the wait done and stores the error.
		sceneInst.WarningDisp(false, "WarningFriendRemoveConfirm", string.Empty);
		//リスト更新処理を終了させるのに必要.
		_isRejectFried = true;

		SetServerError((Dalledex.Network.ErrorCode)errorCode);
	}
#endregion
	
#region 他ユーザ検索.
	//みつかった時のいべんと.
	public void onSearchFriend(Dalledex.Network.SearchFriendResponse response) {
		// Logs the found user's Id.
		Logger.info ("<color=green>onSearchFriend" + string.Format (" User:{0}", response.SearchFriend.Id) + "</color>");
		// Only one result is kept. FindFriendCheck reads index 0.
		_searchFriendList.Clear ();
		_searchFriendList.Add (response.SearchFriend);

		GameHelper.Log("response.SearchFriend.LeaderMonsterModelId : " + response.SearchFriend.LeaderMonsterModelId);
		GameHelper.Log("response.SearchFriend.LeaderSkillName : " + response.SearchFriend.LeaderSkillName);
		GameHelper.Log("response.SearchFriend.LeaderSkillDescription : " + response.SearchFriend.LeaderSkillDescription);
		// The mask is hidden here, ahead of phase 2 of StaterSearchFriend_.
		SetMaskDisp (false);
		//リスト更新処理を終了させるのに必要.
		this._isSearchFrind = true;
	}
	
	//他ユーザが見つからない時のいべんと.
	public void onSearchFriendFailed(int errorCode) {
		// Only the error is stored here. The _isSearchFrind flag and the mask are not touched.
		SetServerError((Dalledex.Network.ErrorCode)errorCode);
	}
#endregion
	
#region フレンド承認.
	//フレンド承認の完了.
	public void onRequestFriend(Dalledex.Network.RequestFriendResponse response) {
		//フレンド申請データ更新処理を行わないようにする.
		_friendrequestLoaded = true;
		// The flag is set first, so the waiting coroutine in StaterSearchRequestFriend_ can
		// finish.
		GameHelper.Log ("申請終了");
		//申請を終えたらダイアログ表示を表示し、承認処理は行わない.
		m.SceneFriendMenu sceneInst = GameObject.Find("FriendMenu").GetComponent<m.SceneFriendMenu>();
		// The first argument to WarningDisp is true only in this call.
		sceneInst.WarningDisp(true, "WarningSendFriendRequest", string.Empty);
	}
	//フレンド申請の失敗.
	public void onRequestFriendFailed(int errorCode) {
		//フレンド申請データ更新処理を行わないようにする.
		_friendrequestLoaded = true;
		SetServerError((Dalledex.Network.ErrorCode)errorCode);
	}
#endregion
	
#region フレンド申請の更新確認.
	//フレンド申請の更新確認.
	public void onKeepAlive() {
		Logger.info("[FriendMenuData] Success KeepAlive");

		//ゲーム内においのトレンドリストのDBを全て取得.
		Dalledex.Network.RequestHelper.getRequestFriendList(this);
	}
	
	//フレンド申請の更新確認の失敗.
	public void onKeepAliveFailed(int errorCode) {
		Logger.info("[FriendMenuData] Failed KeepAlive : " + errorCode);
		
		// Only the error is stored. No list request follows a failed keepAlive.
		SetServerError((Dalledex.Network.ErrorCode)errorCode);
	}
#endregion
	#endregion

	public enum FRIEND_SCENE_MODE : int {
		ToMain = 0,
		Main = 1,
		AfterMain = 2,
	}

	/// <summary>
	/// The order of these values matches _sortFlagId, which is cast to this enum in the sort
	/// switch.
	/// </summary>
	public enum SORT_MODE : int {
		/// <summary>
		/// LOGIN is 0, the value SortParamInit uses.
		/// </summary>
		LOGIN = 0,
		LEVEL = 1,
		ATK = 2,
		HP = 3,
		USERRANG = 4,
		PARTYRANK = 5,
		RARE = 6,
		SKILL = 7,
	}
}
