/*
 * Holds the bingo menu's shared state and runs its two server fetches: the bingo catalog, and the
 * bingo entries of one selected card. Each fetch is pushed onto State as a state method. Its phase
 * 0 starts a coroutine that sends the RequestHelper request. The server answers through the
 * listener methods, which fill the lists and set _isBingoLoad. When the coroutine ends, its
 * callback sets phase 2, which pops the state, or phase 9 with a connection error. The button and
 * list components in the other files read and write the selection, sort flag and update flags kept
 * here, and GenerateBingoList polls CardSortUpdateFlag to rebuild its cells.
 */
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bingoの情報を格納しています。
/// </summary>
public class BingoMenuData : SceneDalledexBase, IGetBingoCatalogListener, IGetBingoListener
{
	/// <summary>
	/// BINGOの抽選後のシーン遷移先の指定に頭しています。
	/// </summary>
	public enum BINGO_SCENE_MODE
	{
		ToMain,		///メインに戻る
		Main,		///メインから
		AfterMain,	///メインに戻った後に表示
	}
	/// <summary>
	/// Turned on while a request or a click animation runs, and turned off when the fetch succeeds
	/// or the button handler finishes.
	/// </summary>
	public GameObject				_maskLayer;						///マスク

	[SerializeField]
	private Dalledex.Menu.SceneBingoMenu	_sceneBase;

	/// <summary>
	/// Cleared before each request and set to true by onGetBingoCatalog or onGetBingoList once the
	/// reply has been stored.
	/// </summary>
	private bool		 _isBingoLoad								  = false;		//Bingo取得したか

	private string		_bingocardAreaID;					// BINGOカードのエリアIDを取得する
	private long 		_bingocardtype;						// BINGOカードのタイプを取得する
	private string		_bingoareaname;						// BINGOカードのエリア名を取得する
	private string		_bingodifficultyname;				// BINGOカードの難易度名を取得する
	private long		_achievementRate						= 0;
	private long		_achievementRateEasy					= 0;
	private long		_achievementRateNormal					= 0;
	private long		_achievementRateHard					= 0;

	/// <summary>
	/// Starts true. It goes false when GetBingoList_ starts a catalog fetch and returns to true
	/// only after that fetch succeeds; the detail fetch does not touch it.
	/// </summary>
	private bool		_serverLoaded							= true;
	/// <summary>
	/// Filter read by SortBingoBase: 0 keeps every type, and 1 and 2 keep subsets. BingoSortBtn
	/// cycles it 0, 1, 2, 0.
	/// </summary>
	private long		_sortFlag								= 0;
	/// <summary>
	/// Set by BingoMenuShowDetailBtn to the number parsed from the clicked plate's object name.
	/// </summary>
	private long		_selectCardDifficultyID					= 0;
	private bool 		_bingoDetailInfoUpdateFlag				= false;
	private bool 		_isDialogError                          = false;
	/// <summary>
	/// Raised by SortBingo after the grid has been emptied; GenerateBingoList.LateUpdate clears it
	/// and rebuilds the cells.
	/// </summary>
	private bool		_cardSortUpdateFlag							= false;

	// BINGOのリストデータを扱います
	private System.Collections.Generic.List<BingoCatalog>	_bingoList			 = new System.Collections.Generic.List<BingoCatalog>();
	/// <summary>
	/// Filtered copy of _bingoList built by SortBingoBase; GenerateBingoList creates one cell per
	/// entry.
	/// </summary>
	private System.Collections.Generic.List<BingoCatalog>	_sortBingoList		 = new System.Collections.Generic.List<BingoCatalog>();
	/// <summary>
	/// Filled one entry at a time by onGetBingo. It is cleared when a detail fetch starts and
	/// whenever a new catalog arrives.
	/// </summary>
	private System.Collections.Generic.List<Bingo>			_bingoDetailList	 = new System.Collections.Generic.List<Bingo>();

	public bool ServerLoaded { get { return _serverLoaded; } set { _serverLoaded = value; } }

	// BINGOカードのエリアIDを取得する
	public string BingoCardAreaID {
		get { 
			 return this._bingocardAreaID; 
		 } 
		set { 
			this._bingocardAreaID = value; 
		} 
	}
	// BINGOカードのタイプを取得する
	public long BingoCardType {
		get { 
			 return this._bingocardtype; 
		 } 
		set { 
			this._bingocardtype = value; 
		} 
	}
	// BINGOカードのエリアの名前を取得する
	public string BingoAreaNeme {
		get { 
			 return this._bingoareaname; 
		 } 
		set { 
			this._bingoareaname = value; 
		} 
	}
	// BINGOカードの難易度名を取得する
	public string BingoDifficultyName {
		get { 
			 return this._bingodifficultyname; 
		 } 
		set { 
			this._bingodifficultyname = value; 
		} 
	}

	public long SelectCardDifficultyID { get{return _selectCardDifficultyID;} set{_selectCardDifficultyID = value;} }

	public long AchievementRate { 
		get{return _achievementRate;} 
		set{_achievementRate = value;} 
	}
	public long AchievementRateEasy { 
		get{return _achievementRateEasy;} 
		set{_achievementRateEasy = value;} 
	}
	public long AchievementRateNormal { 
		get{return _achievementRateNormal;} 
		set{_achievementRateNormal = value;} 
	}
	public long AchievementRateHard { 
		get{return _achievementRateHard;} 
		set{_achievementRateHard = value;} 
	}

	/// BINGOリストを取得・設定する
	public List<BingoCatalog> BingoList
	{
		get
		{
			return _bingoList;
		}
		set
		{
			_bingoList = value;
		}
		
	}

	/// カテゴリ別BINGOリストを取得・設定する(ソート後)
	public List<BingoCatalog> SortBingoList 
	{
		get
		{
			return _sortBingoList;
		}
		set
		{
			_sortBingoList	 = value;
		}
	}
	/// BINGOデータを取得する
	public List<Bingo> BingoDetailList 
	{
		get
		{
			return _bingoDetailList;
		}
		set
		{
			_bingoDetailList = value;
		}
	}
	/// BINGOソート用データを取得する
	public long SortFlag 
	{
		get
		{
			return _sortFlag;
		}
		set
		{
			_sortFlag = value;
		}
	}

	public bool BingoDetailInfoUpdateFlag { 
		get{ return _bingoDetailInfoUpdateFlag;} 
		set {
			_bingoDetailInfoUpdateFlag = value;
		}
	}

	public bool CardSortUpdateFlag { 
		get { return _cardSortUpdateFlag; } 
		set { _cardSortUpdateFlag = value; } 
	}

	//
	// 初期化系
	//

	protected override void Awake()
	{
		_serverLoaded = true;
	}

	protected override void Start()
	{
		SortParamInit();
	}

	//
	// Bingoリスト取得
	//
	public void GetBingoList_()
	{
		// Shows the mask and marks the catalog as not loaded before pushing StateGetBingoList_,
		// whose phase 0 starts the request.
		_maskLayer.SetActive(true);
		_serverLoaded = false;
		_isBingoLoad = false;
		State.Push( StateGetBingoList_ );
	}

	//
	// 各カテゴリのBINGOデータを取得する
	//
	public void GetBingoDetailList_()
	{
		// Emptied before the request so that onGetBingo appends only the entries of the card now
		// selected.
		_bingoDetailList.Clear();

		_maskLayer.SetActive(true);
		_isBingoLoad = false;
 
		State.Push(StateGetBingoDetailList_);
	}

	public void SePlay( string se )
	{
		// A null sound name plays nothing, so a button with no sound name set stays silent.
		if( se == null )
		{
			return;
		}

		Director.SoundManager.Play( se , 1.0f );
	}

	// クリックアニメ
	public TweenScale SetBtnClickAnime(GameObject obj)
	{
		// Scales the object from 0.9 back to full size over 0.3 seconds with a bounce. The mask
		// shown here stays on until the caller's onFinished handler calls SetMaskDisp(false).
		TweenScale anime = TweenScale.Begin(obj, 0.3f, Vector3.one);
		anime.from = new Vector3(0.9f, 0.9f, 1.0f);;
		anime.method = UITweener.Method.BounceIn;
		SetMaskDisp(true);

		return anime;
	}

	/// マスクの表示・非表示をする
	public void SetMaskDisp(bool flag)
	{
		_maskLayer.SetActive(flag);
	}

	/// ダイアログを表示
	void setDialog(string dialogName, string[] args, bool isError = false)
	{
		// Remembered so that phase 9 of the fetch states knows whether a Yes means retry or close.
		_isDialogError = isError;

		if (!isError)
		{
			_dialog.Id = dialogName;
			_dialog.NoBtnDisp = false;

			// 引数があったら
			if (args != null)
			{
				_dialog.SetMessageArgs(args);
			}

			State.Push(StateDialog);
			State.Extra = _dialog;
		}
		else
		{
			// An error skips the _dialog setup and pushes the connection error state instead.
			State.Push(StateConnectionError);
		}
	}

//
// ソート系
//

	private void SortParamInit()
	{
		_sortFlag = 0;
	}

	/// <summary>
	/// Rebuilds _sortBingoList from _bingoList by type. With _sortFlag 1, types 3, 4 and 5 are
	/// dropped; with 2, types 1 and 2 are dropped; any other value keeps all. For catalog types [1,
	/// 3, 2, 5], flag 1 gives [1, 2] and flag 2 gives [3, 5].
	/// </summary>
	public void SortBingoBase()
	{
		_sortBingoList.Clear();

		foreach ( var single in _bingoList )
   		{
			if( _sortFlag == 1 )
			{
				if( (int)single.Type == 3 )
				{
					continue;
				}
				if( (int)single.Type == 4  )
				{
					continue;
				}
				if( (int)single.Type == 5  )
				{
					continue;
				}
				_sortBingoList.Add( single );
			}
			else if( _sortFlag == 2 )
			{
				if( (int)single.Type == 1 )
				{
					continue;
				}
				if( (int)single.Type == 2  )
				{
					continue;
				}
				_sortBingoList.Add( single );
			}
			else
			{
				_sortBingoList.Add( single );
			}
		}
	}

	/// <summary>
	/// Refilters the list and empties BingoListGrid in both branches. Only when something survives
	/// the filter is _cardSortUpdateFlag raised so GenerateBingoList rebuilds, so an empty result
	/// leaves the grid empty.
	/// </summary>
	public void SortBingo()
	{
		SortBingoBase();
	
		if( 0 < _sortBingoList.Count )
		{
			GameObject go1 = GameObject.Find("BingoListGrid");

			if( go1 != null )
			{
		        Transform self = go1.transform;
		    
				// The loop ends only because each child destroyed through NGUITools.Destroy stops
				// counting under the grid at once.
				while( 0 < self.childCount )
				{
					NGUITools.Destroy(self.GetChild(0).gameObject);
				}
			}

			Dalledex.Menu.GenerateBingoList BL = null;
			GameObject go2 = GameObject.Find("BingoListScrollView");
			BL = go2.GetComponent<Dalledex.Menu.GenerateBingoList> ();
			
			_cardSortUpdateFlag = true;
		}
		else
		{
			GameObject go1 = GameObject.Find("BingoListGrid");

			if( go1 != null )
			{
		        Transform self = go1.transform;
		    
				while( 0 < self.childCount )
				{
					NGUITools.Destroy(self.GetChild(0).gameObject);
				}
			}
		}


	}

	/// 状態を表すメソッド
	StateStack.Result StateGetBingoList_()
	{
		var result = StateStack.Result.Yield;

		// Phase 0 moves to 1 at once so a later update does not start a second coroutine. Phase 1
		// idles until the callback sets 2 on success or 9 on failure.
		if (State.Phase == 0)
		{
			State.Phase = 1;
			ClearServerError();

			//
			// 読み込み制御
			//
			StartCoroutine(
				CoroutineServerGetBingoList_((r)=>
				{
					
					if (r == Dalledex.Network.ErrorCode.Error_None)
					{
						_maskLayer.SetActive(false);
						_serverLoaded = true;

						// Applied right after loading so that SortBingoList matches the current
						// _sortFlag.
						SortBingoBase();

						State.Phase = 2;
					}

					else
					{
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
					
				}));
		}
		else if (State.Phase == 1)
		{

		}
		else if (State.Phase == 2)
		{
			State.Pull();
			_maskLayer.SetActive(false);
		}
		//エラー表示部分
		else if (State.Phase == 3)
		{
			if (_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if (_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//再起動
			{
				State.Phase = 0;
			}
			else if (_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//アニメ再生
			{
				State.Phase = 1;
			}
			else if (_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)		//クエスト決定はし直し
			{
				State.Phase = 0;
			}
		}
		else if (State.Phase == 9)
		{
			// In phase 9, a Yes on the error dialog returns to phase 0 and repeats the request; a
			// Yes on any other dialog pops the state and hides the mask.
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if (_isDialogError)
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

	/// 状態を表すメソッド
	StateStack.Result StateGetBingoDetailList_()
	{
		var result = StateStack.Result.Yield;

		if (State.Phase == 0)
		{
			State.Phase = 1;
			ClearServerError();

			//
			// 読み込み制御
			//
			StartCoroutine(
				CoroutineServerGetBingoDetailList_((r)=>
				{
					
					if (r == Dalledex.Network.ErrorCode.Error_None)
					{
						_maskLayer.SetActive(false);

						GameHelper.Log("ビンゴ読み込み処理終了");

						// After a successful detail fetch, root_id on the BingoMenu scene object
						// is set to 1 for SceneBingoMenu to act on.
						Dalledex.Menu.SceneBingoMenu scene = GameObject.Find ("BingoMenu").GetComponent<Dalledex.Menu.SceneBingoMenu> ();
						scene.root_id = 1;

						State.Phase = 2;
					}
					else
					{
						State.Phase = 9;
						setDialog("ConnectionError", null, true);
					}
					
				}));
		}
		else if (State.Phase == 1)
		{

		}
		else if (State.Phase == 2)
		{
			State.Pull();
			_maskLayer.SetActive(false);
		}
		//エラー表示部分
		else if (State.Phase == 3)
		{
			if (_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if (_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//再起動
			{
				State.Phase = 0;
			}
			else if (_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//アニメ再生
			{
				State.Phase = 1;
			}
			else if (_sceneBase.GetDialogEnd() && _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)		//クエスト決定はし直し
			{
				State.Phase = 0;
			}
		}
		else if (State.Phase == 9)
		{
			if (_dialog.Result == DialogCommon.Results.Yes)
			{
				if (_isDialogError)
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
	/// 一覧取得リクエスト
	IEnumerator CoroutineServerGetBingoList_(Action<ErrorCode> callback)
	{
		_isBingoLoad = false;
		GameHelper.Log("Bingo request...");
		ClearServerError(true);

		// The reply comes back through onGetBingoCatalog, which stores the list and sets
		// _isBingoLoad.
		RequestHelper.getBingoCatalog(this);

		// 完了まで待つ
		yield return StartCoroutine(CoroutineTimeOut(() => {return _isBingoLoad == false || IsServerError() == true; }));

		// The callback receives _lastServerError, and only ErrorCode.Error_None is treated as success.
		callback(_lastServerError);
		
	}

	/// 詳細取得リクエスト
	IEnumerator CoroutineServerGetBingoDetailList_(Action<ErrorCode> callback)
	{
		ClearServerError(true);
		
		_isBingoLoad = false;
		GameHelper.Log("Bingo list request...");
		GameHelper.Log("選択したエリアID:" + BingoCardAreaID);

		// 	1 -> クエスト
		// 	2 -> タワー
		// 	3 -> デイリー
		// 	4 -> レイドBOSS
		// 	5 -> PVP

		switch( (int)this.BingoCardType )
		{
			// BingoCardType 1 to 5 selects the bingo type of the request, and any other value
			// sends nothing. Every type passes the selected area ID with DifficultType.NONE.
			case 1:
				RequestHelper.getBingoList(this, gv.BingoType.Quest , this.BingoCardAreaID , QuestMenu.DifficultType.NONE );
				break;
			case 2:
				RequestHelper.getBingoList(this, gv.BingoType.Record , this.BingoCardAreaID , QuestMenu.DifficultType.NONE );
				break;
			case 3:
				RequestHelper.getBingoList(this, gv.BingoType.Daily , this.BingoCardAreaID , QuestMenu.DifficultType.NONE );
				break;
			case 4:
				RequestHelper.getBingoList(this, gv.BingoType.Raid , this.BingoCardAreaID , QuestMenu.DifficultType.NONE );
				break;
			case 5:
				RequestHelper.getBingoList(this,gv.BingoType.PvP  , this.BingoCardAreaID  , QuestMenu.DifficultType.NONE );
				break;
		}
	
		// 完了まで待つ
		yield return StartCoroutine(CoroutineTimeOut(() => {return _isBingoLoad == false || IsServerError() == true; }));
			
		callback(_lastServerError);

	}

	// BINGOカタログ取得
	public void onGetBingoCatalog(List<Dalledex.Model.BingoCatalog> result)
	{
		// A new catalog replaces both lists, so detail entries from an earlier card are dropped as
		// well.
		BingoList.Clear ();
		_bingoDetailList.Clear ();
		Logger.info("<color=green>onGetBingoCatalog</color>");

		foreach( var val in result )
		{
			BingoList.Add(val);
		}

		_isBingoLoad = true;
	}

	// BINGO一覧取得	
	public void onGetBingoList(List<Dalledex.Model.Bingo> result)
	{
		Logger.info("<color=green>onGetBingoList</color>");

		foreach( var val in result )
		{
			onGetBingo( val );
		}

		// Set only after every entry has been passed to onGetBingo.
		_isBingoLoad = true;
	}

	// BINGO取得
	public void onGetBingo(Dalledex.Model.Bingo result)
	{
		Logger.info("<color=yellow>" + string.Format("ビンゴ詳細取得 Id : {0} Type : {1} {2}/9", result.Id, result.Type, result.AchievementCount) + "</color>");

		_bingoDetailList.Add(result);
	}



}
