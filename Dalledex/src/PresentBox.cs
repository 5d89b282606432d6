/*
 * Runs the gift box screen. StartPresentBox resets the box and pushes _StatePresentMain and
 * _StateLoadData, and the load state fetches the gift list, which the server listener stores in
 * m_PresentList. The click handlers collect gift ids into m_ReseiveList and push _stateOnePresent,
 * which sends them in one request and then pushes _StateLoadData again to refresh the list. Each
 * network state waits for a callback that advances its phase, or jumps to phase 10 and an error
 * dialog. Setting m_presentEnd closes the box and reports the number of gifts left to the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalledex;
using Dalledex.Network.DB;
using Dalledex.Network;
using Dalledex.Model;

public class PresentBox : SceneDalledexBase , Dalledex.Network.ReceiveGiftListener.IEventListener, IGetGiftListListener
{
	public PresentSort m_presentSort ;

	private List<Gift> m_PresentList = new List<Gift>();
	private List<long> m_ReseiveList = new List<long>();

	/// <summary>
	/// Passes through the sound list of m_newMonsterMenu.
	/// </summary>
	public string[] SoundString
	{
		get { return m_newMonsterMenu.SoundString; }
	}

	public QuestAnimationController m_presentButton;
	public QuestAnimationController m_presentBoxFrame;
	public PresentDialog m_presentDialog;
	
	//一括受け取りボタン
	public GameObject m_getAllPresentBt ;
	
	public GameObject m_getNoMonsterBt;


	public NewMonsterMenu m_newMonsterMenu ;

	public UIPanel m_scrollPanel;
	public Camera m_camera;
	/// <summary>
	/// Makes Update adjust the scroll panel once, on the first frame.
	/// </summary>
	private bool m_resetScrollView = true;

	protected override void Start()
	{
	}

	protected override void Update()
	{
		if (m_resetScrollView)
		{
			// Finds the panel's bottom edge in local space and converts it to screen pixels. If
			// the edge lies above y = 0, it lowers the bottom anchor's absolute offset by half
			// that height, rounded up. For example, pos.y 45 lowers it by 23.
			Vector4 clipRegion = m_scrollPanel.baseClipRegion;
			Vector3 backPos = m_scrollPanel.transform.localPosition; 
			backPos.y = -(clipRegion.w + clipRegion.y + m_scrollPanel.clipOffset.y);

			Vector3 pos = m_camera.WorldToScreenPoint(m_scrollPanel.transform.TransformPoint(backPos));
			if (pos.y > 0)
			{
				m_scrollPanel.bottomAnchor.absolute -= (int)Mathf.Ceil(pos.y / 2);
			}
			
			m_resetScrollView = false;
		}

		base.Update();
	}

	/// <summary>
	/// Clears the stack first so that states left from an earlier opening don't run.
	/// </summary>
	public void StartPresentBox(System.Action<int> callback)
	{
		//再起動をした場合 firstflgはリセットする
		m_firstFlg = false;
		m_presentEnd = false;
		_callback = callback;
		gameObject.SetActive(true);
		_stateStack.Clear ();
		_stateStack.Push(new System.Func<StateStack.Result>(_StatePresentMain),0,0,0.0f,null);
		_stateStack.Push(new System.Func<StateStack.Result>(_StateLoadData),0,0,0.0f,null);
	}

	/// <summary>
	/// Set by onGetGiftList; PresentLoadCoroutine waits while it is false.
	/// </summary>
	private bool _GetGiftListDone ;

	/// <summary>
	/// Set by both receive listeners; OnePresentGetCoroutine waits while it is false.
	/// </summary>
	private bool _ReceiveGiftDone;

	/// <summary>
	/// Limits m_presentSort.SetData to the first list received after StartPresentBox.
	/// </summary>
	private bool m_firstFlg;

	private System.Action<int> _callback;

	private enum MODE : int
	{
		FadeIn = 0,
		MainLoop = 1,
		FadeOut = 2,
	}

	private StateStack.Result _StateLoadData()
	{
		StateStack.Result Result = StateStack.Result.Yield;

		switch(_stateStack.Phase)
		{
		// Phase 0 starts the request and moves to 1 at once, and phase 1 only waits. The
		// callback's Phase++ then takes 1 to 2 on success; otherwise it jumps to 10 and pushes the
		// error dialog.
		case 0:
			m_nowState = StateType.GET_LIST;
			StartCoroutine(PresentLoadCoroutine((r) => {
				if (r == ErrorCode.Error_None) {
					_stateStack.Phase++ ;
				} else {
					_stateStack.Phase = 10;
					State.Push(new System.Func<StateStack.Result>(StateConnectionError),0,0,0.0f,null);
				}
			}));
			_stateStack.Phase++ ;
			break;
		case 1:
			break;
		// Example: three gifts with one monster keep both buttons. Three monster gifts hide the
		// no-monster button. An empty list hides both buttons.
		case 2:

			//そもそもデータがなかった場合
			if(m_PresentList.Count > 0)
			{
				//モンスター持っているかどうか
				var MonsterData = m_PresentList.Where(data => data.GiftKind == gv.GiftType.Monster);

				//モンスターデータがない場合
				if(MonsterData.Count() <= 0)
				{
					m_getNoMonsterBt.SetActive(false);
				}

				//全アイテムがモンスターだったら
				if(MonsterData.Count() == m_PresentList.Count)
				{
					m_getNoMonsterBt.SetActive(false);
				}
			}
			else
			{
				//ボタン自体を非表示にする
				m_getAllPresentBt.SetActive(false);
				m_getNoMonsterBt.SetActive(false);
			}
			_stateStack.Pull();
			break;

		case 10:
			// Retry restarts at phase 0 and requests the list again. Warning closes the box
			// through m_presentEnd.
			if ( GetDialogEnd() && GetMainBaseErrorDealing() == ErrorDealings.Retry) {
				State.Phase = 0 ;
			}
			else if ( GetDialogEnd() && GetMainBaseErrorDealing() >= ErrorDealings.Reboot) {
				State.Phase++ ;
			}else if ( GetDialogEnd() && GetMainBaseErrorDealing() == ErrorDealings.Warning) {
				m_presentEnd = true;
				State.Pull();
			}
			break;
		}
		return Result;
	}

	//プレゼントボックスの状態管理
	private enum StateType
	{
		GET_LIST = 0,
			MAIN_STATE,
			RECIEVE_ALL_MONSTER,
			RECIEVE_ALL_PRESENT,
			RECIEVE_ONE_PRESENT,
	}

	private StateType m_nowState;

	private StateStack.Result _StatePresentMain()
	{
		StateStack.Result Result = StateStack.Result.Yield;
		
		switch(_stateStack.Phase)
		{
		case 0:
			// The flag ends up true only for a mixed list, with at least one monster gift and at
			// least one other gift.
			var MonsterData = m_PresentList.Where(data => data.GiftKind == gv.GiftType.Monster);
			
			//どっちも合わない場合はfalse
			bool _flg = false;
			
			//全アイテムがモンスターだったら
			if(MonsterData.Count() == m_PresentList.Count)
			{
				_flg = false;
			}
			//モンスターが一つでもあったら
			else if(MonsterData.Count() > 0)
			{
				_flg = true;
			}

			SetButtonAnimation(_flg);
			m_presentButton.StartMainContent();
			m_presentBoxFrame.StartMainContent ();
			_stateStack.Phase++ ;
			break;
		case 1:
			// The click handlers accept input only in MAIN_STATE at phase 1, so this marks the box
			// as idle.
			m_nowState = StateType.MAIN_STATE;
			if(m_presentEnd)
			{
				_stateStack.Phase = 2;
				m_presentButton.EndMainContent();
				m_presentBoxFrame.EndMainContent ();
			}
			break;
		case 2:
			// Waits for both out tweens, then reports the remaining gift count and hides the box.
			if(!m_presentButton.IteenMoveFlag && !m_presentBoxFrame.IteenMoveFlag)
			{
				m_presentSort.DataDeleate();
				_callback(m_PresentList.Count);
				gameObject.SetActive(false);
			}
			break;
		}
		
		return Result;
	}

	public void SetButtonAnimation(bool _flg)
	{
		string[] AnimStr = {"PresentNotMonsterBt","PresentBt"};
		int flg = 1;

		m_presentButton._startAnimation = AnimStr[flg] + "In";
		m_presentButton._loopAnimation = AnimStr[flg] + "Loop";
		m_presentButton._endAnimation = AnimStr[flg] + "Out";
	}

	bool m_presentEnd;
	//ホームボタン
	public void OnClickHome()
	{
		// Setting m_presentEnd lets _StatePresentMain play the exit animations.
		if(m_nowState != StateType.MAIN_STATE || _stateStack.Phase != 1) return ;
		//ホーム画面へ は returnで
		m_presentEnd = true;
		Director.SoundManager.Play (_seButtonCancel,1.0f);
	}

	public void OnClickPresentData(int _presentID)
	{
		if(m_nowState != StateType.MAIN_STATE || _stateStack.Phase != 1) return ;

		foreach(var data in m_PresentList)
		{
			// Ids are parsed as int for the match but stored as long for the request.
			if(int.Parse(data.Id) == _presentID)
			{
				m_ReseiveList.Add(long.Parse(data.Id));
			}
		}
		Director.SoundManager.Play (_seButtonSelect,1.0f);
		//リストを足したので受け取りへ
		_stateStack.Push(new System.Func<StateStack.Result>(_stateOnePresent),0,0,0.0f,null);
	}

	//モンスター以外を受け取る
	public void OnClickAllMonster()
	{
		if(m_nowState != StateType.MAIN_STATE || _stateStack.Phase != 1) return ;
		//ここからボタンを押されたら受け取りの処理
		if(m_PresentList.Count <= 0) return ;
		foreach(var data in m_PresentList)
		{
			if(data.GiftKind != gv.GiftType.Monster)
			{
				m_ReseiveList.Add(long.Parse(data.Id));
			}
		}
		Director.SoundManager.Play (_seButtonSelect,1.0f);
		//リストを足したので受け取りへ
		_stateStack.Push(new System.Func<StateStack.Result>(_stateOnePresent),0,0,0.0f,null);

	}

	//一括で全部受け取る
	public void OnClickAllPresent()
	{
		if(m_nowState != StateType.MAIN_STATE || _stateStack.Phase != 1) return ;
		//ここからボタンを押されたら受け取りの処理
		if(m_PresentList.Count <= 0) return ;
		foreach(var data in m_PresentList)
		{
			// Adds every id, so the request covers the whole list.
			m_ReseiveList.Add(long.Parse(data.Id));
		}
		Director.SoundManager.Play (_seButtonSelect,1.0f);
		//リストを足したので受け取りへ
		_stateStack.Push(new System.Func<StateStack.Result>(_stateOnePresent),0,0,0.0f,null);
	}

	//１つだけ受け取る
	private StateStack.Result _stateOnePresent()
	{
		// Shared by all claim handlers. Phase 0 shows loading and sends m_ReseiveList. On success,
		// phase 2 empties the list, removes this state and pushes _StateLoadData so the shown list
		// reflects the claim.
		StateStack.Result Result = StateStack.Result.Yield;
		
		switch(_stateStack.Phase)
		{
		case 0:
			m_nowState = StateType.RECIEVE_ONE_PRESENT;
			LoadingActivate(0.0f);
			StartCoroutine((OnePresentGetCoroutine((r) => {
				if (r == ErrorCode.Error_None) {
					_stateStack.Phase++ ;
				} else {
					_stateStack.Phase = 10;
					State.Push(new System.Func<StateStack.Result>(StateConnectionError),0,0,0.0f,null);
				}
				LoadingDeactivate();
			})));
			_stateStack.Phase++ ;
			break;
		case 1:
			break;
		case 2:
			m_ReseiveList = new List<long>() ;
			_stateStack.Pull();
			_stateStack.Push(new System.Func<StateStack.Result>(_StateLoadData),0,0,0.0f,null);
			break;
		case 10:
			// Retry resends the same ids, because the list is kept until success or Warning.
			if ( GetDialogEnd() && GetMainBaseErrorDealing() == ErrorDealings.Retry) {
				State.Phase = 0 ;
			}
			else if ( GetDialogEnd() && GetMainBaseErrorDealing() >= ErrorDealings.Reboot) {
				State.Phase++ ;
			}else if ( GetDialogEnd() && GetMainBaseErrorDealing() == ErrorDealings.Warning) {
				// On Warning the claim list is cleared, so the next claim starts from an empty list.
				m_ReseiveList = new List<long>() ;
				State.Pull();
			}
			break;
		}
		return Result;
	}

	private IEnumerator PresentLoadCoroutine(System.Action<ErrorCode> callback)
	{
		// Clears the last error, sends the request and waits in CoroutineTimeOut while
		// _GetGiftListDone is false. It then passes whatever _lastServerError holds to the
		// callback.
		ClearServerError(true);
		_GetGiftListDone = false;
		Dalledex.Network.RequestHelper.getGiftList(this);
		
		yield return StartCoroutine(CoroutineTimeOut(()=>{
			return !_GetGiftListDone;
		}));
		
		callback(_lastServerError);
	}

	private IEnumerator OnePresentGetCoroutine(System.Action<ErrorCode> callback)
	{
		// Same pattern for claiming. onReceiveGiftFailed records its code through SetServerError
		// before the callback reads _lastServerError.
		ClearServerError(true);
		_ReceiveGiftDone = false;
		Dalledex.Network.RequestHelper.receiveGift(this,m_ReseiveList);
		
		yield return StartCoroutine(CoroutineTimeOut(()=>{
			return !_ReceiveGiftDone;
		}));
		
		callback(_lastServerError);
	}

	
	//サーバーから受け取り関数実行
	public void onReceiveGift(ReceiveGiftResponse response)
	{
		// Marks the request done, then hands the received gifts to the result dialog and the sort
		// view.
		_ReceiveGiftDone = true;
		m_presentDialog.SetData(response.GetGift);
		m_presentSort.CheckItem(response.GetGift);
		foreach(var data in m_PresentList)
		{
			GameHelper.Log("Next Preset "+data);
		}
		m_newMonsterMenu.NewMonster = response.IsFirstMonster;
	}
	
	public void onReceiveGiftFailed(int errorCode)
	{
		_ReceiveGiftDone = true;
		SetServerError((ErrorCode)errorCode);
	}
	
	//サーバーから一覧リスト
	public void onGetGiftList( List<Gift> result)
	{
		_GetGiftListDone = true;
		// Fills the sort view only on the first list after each StartPresentBox. Later lists only
		// replace m_PresentList and toggle the claim-all button.
		if(!m_firstFlg)
		{
			m_presentSort.SetData(result);
			m_firstFlg = true;
		}
		m_PresentList = new List<Gift>() ;
		m_PresentList = result;

		//アイテム無かったらボタン非表示
		if(result.Count == 0)
		{
			m_getAllPresentBt.SetActive(false);
		}
		else
		{
			m_getAllPresentBt.SetActive(true);
		}
	}

	private string _seButtonCancel = "se_button_cancel";
	private string _seButtonSelect = "se_button_select";

	public void OnClickDialogOK()
	{
		m_presentDialog.EndDialog();
		Director.SoundManager.Play (_seButtonSelect,1.0f);
		// Closes the result dialog and runs the new monster menu's action with an empty callback.
		m_newMonsterMenu.ApplyAction(()=>{});
	}

	public ErrorDealings GetMainBaseErrorDealing()
	{
		return GetErrorDealing( _lastServerError ) ;
	}
	
	public bool GetDialogEnd()
	{
		// True when there is no dialog or the dialog already has a result.
		if( _dialog == null )
		{
			return true ;
		}
		
		if( _dialog.Result != DialogCommon.Results.None )
		{
			return true ;
		}
		
		return false ;
	}

}
