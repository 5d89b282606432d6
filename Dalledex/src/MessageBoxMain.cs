/*
 * Drives the present box panel through a stack of state functions. StartMessageBox shows the panel
 * and pushes the main, list-load and sound-preload states. Loading the list and opening one
 * message each send a server request and start a coroutine that waits until the matching listener
 * callback sets a done flag. The coroutine's callback then advances the state's Phase, or resets
 * it and pushes the connection-error state. Button handlers act only in the main state's phase 1.
 * Back and Home set m_messageEnd, which makes the main state play its exit animations. It then
 * either loads the home scene or reports the unopened count to the caller's callback and hides the
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalledex;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Model;

/// <summary>
/// プレゼントBOX本体スクリプト(プレゼントボタンを押した時のやつ)
/// </summary>
public class MessageBoxMain : SceneDalledexBase ,IGetMessageBoxListListener,IResetMessageBoxFlag
{
	public MessageSort m_messageSort;			/// プレゼントの部分(一覧)
	public QuestAnimationController m_messageButton;		/// プレゼントフタ
	public QuestAnimationController m_messageBoxFrame;	/// フレームだけ後で表示させるため
	public MessageDialog m_messageDialog;		/// プレゼントのダイヤログ
	public GameObject m_MessageGrid;		/// プレゼントデータの今入っているオブジェクトの親
	public GameObject m_BackButton;		/// 戻るボタン

    // 黒フレーム用
    private GameObject m_Blackframe;

	// 内部パラメータ
	private StateType m_nowState;
	private List<MessageBox> m_MessageBoxList = new List<MessageBox>();
	private bool _GetMessageListDone;
	private bool m_messageEnd;
	private bool _OpenMessageDone;
	// 詳細表示用
	MessageBox m_DetailMessage;
	private bool m_isHome;
	private bool m_toHomeScene;

    /// <summary>
    /// While true, the next Update corrects the scroll panel's bottom anchor once, after the view
    /// has been drawn.
    /// </summary>
    private bool m_resetScrollView = true;

	private Action<int> _callback = null;

	// アニメーション状態
	private enum StateType {
		GET_LIST,
		MAIN_STATE,		// メイン
		DETAILS,		// 詳細
	}

    enum MODE {
        FadeIn,
        MainLoop,
        FadeOut,
    }

    protected override void Start() {
		m_resetScrollView = true;
    }

    protected override void Update() {
        base.Update();

        // ScrollViewを描画した後にクリップを補正
        if (m_resetScrollView)
        {
            Camera camera = GameObject.Find("Camera").GetComponent<Camera>();
            GameObject msgScroll = GameObject.Find("MessageScroll").gameObject;
            UIPanel uiPanel = msgScroll.GetComponent<UIPanel>();
            Vector4 clipRegion = uiPanel.baseClipRegion;

            Vector3 localPos = msgScroll.transform.localPosition;
            // Local y of the clip region's lower edge, built from the panel's clip height, clip
            // centre and clip offset.
            localPos.y = -(clipRegion.w + clipRegion.y + uiPanel.clipOffset.y);

            var world = msgScroll.transform.TransformPoint(localPos);
            var screenPos = camera.WorldToScreenPoint(world);

            // A positive screen y means the clip edge sits above the bottom of the screen. The
            // anchor is then lowered by half that gap, rounded up: a gap of 101 pixels subtracts
            // Ceil(50.5) = 51.
            if (screenPos.y > 0)
            {
                uiPanel.bottomAnchor.absolute -= (int)Mathf.Ceil(screenPos.y / 2.0f);
            }

            m_resetScrollView = false;
        }
    }

    // パネルを手前に持ってくるだけ
    public void StartMessageBox(Action<int> callback)
    {
		m_messageEnd = false;
		m_toHomeScene = false;
		_callback = callback;

        // 画面暗く
        m_Blackframe = transform.FindChild("blackframe").gameObject;

        // HOME画面から開かれるときとSCENEから開かれるとき
        if (Director.ThisScene.Equals("HomeMenu"))
        {
            m_isHome = true;
            m_BackButton.SetActive(false);
            m_Blackframe.SetActive(true);
        }
        else
        {
            m_isHome = false;
            m_BackButton.SetActive(true);
            m_Blackframe.SetActive(false);
        }
        gameObject.SetActive(true);

		// スタック
		_stateStack.Clear();
		// Pushed in reverse of running order, so the sound preloader is on top, then the list
		// load, then the main loop.
		_stateStack.Push(_StateMessageMain);
		_stateStack.Push(_StateLoadData);
		_stateStack.Push(_StateSELoader);
    }

	// SEの事前ロード
	private StateStack.Result _StateSELoader()
	{
		var state = StateStack.Result.Yield;
		State.Pull();

		return state;
	}

	// データロード
	private StateStack.Result _StateLoadData()
	{
		var state = StateStack.Result.Yield;
		// Phase 0 starts the request and moves to phase 1, which waits. On success the callback
		// adds one more, reaching phase 2, which pulls this state. On error it resets to 0 and
		// pushes the error state, so this state re-sends the request when it resumes.
		switch ( _stateStack.Phase ) {
		case 0:
			m_nowState = StateType.GET_LIST;
			StartCoroutine( MessageLoadCoroutine(
				(r) =>
				{
					if( r == ErrorCode.Error_None ) {
						_stateStack.Phase += 1;
					} else {
						_stateStack.Phase = 0;
						_stateStack.Push( StateConnectionError );
					}
				}
			) );
			_stateStack.Phase += 1;
			break;
		case 1:
			break;
		case 2:
			_stateStack.Pull();
			break;
		}
		
		return state;
	}

	// プレゼント本体のメイン
    private StateStack.Result _StateMessageMain() {
		var state = StateStack.Result.Yield;
		switch ( _stateStack.Phase ) {
		case 0:
			// プレゼントボタンパカパカ
			m_messageButton._startAnimation = "PresentBtIn";
			m_messageButton._loopAnimation = "PresentBtLoop";
			m_messageButton._endAnimation = "PresentBtOut";
			m_messageButton.StartMainContent();
			m_messageBoxFrame.StartMainContent();
			_stateStack.Phase += 1;
			break;
		case 1:
			m_nowState = StateType.MAIN_STATE;
			// m_messageEnd is set only by OnClickBack or OnClickHome.
			if (m_messageEnd)
			{
				_stateStack.Phase = 2;
				m_messageButton.EndMainContent();
				m_messageBoxFrame.EndMainContent();
			}
			break;
		case 2:
			// Waits until both the lid and the frame have finished their exit movement before
			// tearing down the list.
			if (!m_messageButton.IteenMoveFlag && !m_messageBoxFrame.IteenMoveFlag)
			{
				m_messageSort.Endproc();
				// SceneになHOME(戻ってきてから)
				if (m_toHomeScene)
				{
					Director.LoadLevel ("HomeMenu", Director.TransitionModes.Transparent, 0.5f, true);
                }
				else
				{
					// Counts messages still unopened for the caller: with 5 messages of which 2
					// were opened, the callback receives 3.
					int unopen = 0;
					foreach(MessageBox msg in m_MessageBoxList) {
						if(!msg.IsOpen) {
							++unopen;
						}
					}
					// _callback comes from StartMessageBox and is invoked without a null check, so
					// callers must supply one.
					_callback(unopen);
                    gameObject.SetActive(false);
				}
            }
			break;
		}
        
		return state;
    }

	// 詳細画面
	private StateStack.Result _stateDetails()
	{
		var state = StateStack.Result.Yield;
		switch ( _stateStack.Phase ) {
		case 0:
			m_nowState = StateType.DETAILS;
			StartCoroutine( OpenMessageCoroutine(
				(r) =>
				{
					if( r == ErrorCode.Error_None ) {
						_stateStack.Phase += 1;
					} else {
						_stateStack.Phase = 0;
						_stateStack.Push( StateConnectionError );
					}
				}
			) );
			_stateStack.Phase += 1;
			break;
		case 1:
			break;
		case 2:
			_stateStack.Pull();
			break;
		}
		
		return state;
	}
    
	// 戻るボタンを押したとき
    public void OnClickBack()
    {
		// Clicks are ignored while the list is loading, a detail is open, or the exit has already
		// started.
		if (m_nowState != StateType.MAIN_STATE ||_stateStack.Phase != 1) {
			return;
		}

		m_messageEnd = true;
		m_toHomeScene = false;
		Director.SoundManager.Play("SE_button_decide", 1f);
    }
	// HOMEボタンを押したとき
	public void OnClickHome()
	{
		if (m_nowState != StateType.MAIN_STATE ||_stateStack.Phase != 1) {
			return;
		}
		
		m_messageEnd = true;
		// ホーム画面以外から開かれたときはホーム画面に戻る
		if (!m_isHome)
		{
			m_toHomeScene = true;
		}
		Director.SoundManager.Play("SE_button_decide", 1f);
	}

    // プレゼントデータを押したとき
    public void OnClickMessageData(int _messageID)
    {
		if (m_nowState != StateType.MAIN_STATE ||_stateStack.Phase != 1) {
			return;
		}
		
		// Message ids are parsed as integers, so a non-numeric id throws. With no match,
		// m_DetailMessage keeps its previous value; with duplicate ids, the last match wins.
		foreach(MessageBox box in m_MessageBoxList) {
			if(int.Parse(box.MessageId) == _messageID) {
				m_DetailMessage = box;
			}
		}
		// メッセージを開く
		_stateStack.Push(_stateDetails);
		Director.SoundManager.Play("SE_button_decide", 1f);
    }
    
    // プレゼントダイアログ(詳細表示)のOKボタン
    public void OnClickDialogOK() {
        // Removes the row objects MessageDialog.SetSentence put into the grid, so the next opened
        // message starts from an empty grid.
        foreach (Transform child in m_MessageGrid.transform) {
			Destroy(child.gameObject);
        }
		m_messageDialog.EndDialog();
		Director.SoundManager.Play("SE_button_decide", 1f);
    }

	// プレゼント一覧
	private IEnumerator MessageLoadCoroutine(Action<ErrorCode> callback)
	{
		ClearServerError(true);
		_GetMessageListDone = false;

		RequestHelper.getMessageBoxList(this);

		// The predicate stays true until onGetMessageBoxList sets _GetMessageListDone.
		yield return StartCoroutine( CoroutineTimeOut(
			() =>
			{
				return !_GetMessageListDone;
			}
		) );
		// _lastServerError was cleared above and reflects any error raised during the request.
		callback(_lastServerError);
	}			

	public void onGetMessageBoxList(List<MessageBox> result){
		// Sorts by numeric id, largest first: ids "3", "10", "7" become 10, 7, 3.
		if( result.Count > 1 ) {
			result.Sort(
				(MessageBox a, MessageBox b) =>
				{
					return int.Parse(b.MessageId)-int.Parse(a.MessageId);
				}
			);
		}

		// m_messageSort builds one row per message; the done flag is set after the rows exist so
		// the waiting coroutine resumes with the list displayed.
		m_messageSort.SetData(result);
		_GetMessageListDone = true;

		m_MessageBoxList.Clear();
		// The field now refers to the listener's list itself, which OnClickMessageData and the
		// unopened count read.
		m_MessageBoxList = result;
	}


	
	// プレゼント詳細を開く
	private IEnumerator OpenMessageCoroutine(Action<ErrorCode> callback)
	{
		ClearServerError(true);
		_OpenMessageDone = false;

		// The server reply arrives in onResetMessageBoxFlag, which copies the returned flags into
		// m_DetailMessage.
		RequestHelper.resetMessageBoxList(this, m_DetailMessage.MessageId);

		yield return StartCoroutine( CoroutineTimeOut(
			() =>
			{
				return !_OpenMessageDone;
			}
		) );
		callback(_lastServerError);
	}
	
	public void onResetMessageBoxFlag(List<MessageBox> result){
		if( result.Count != 0 ) {
			// A mismatched id is only logged; the first returned entry's flags are still applied.
			if( result[0].MessageId != m_DetailMessage.MessageId ) {
				GameHelper.Error("onResetMessageBoxFlag fail");
			}
			m_DetailMessage.IsOpen = result[0].IsOpen;
			m_DetailMessage.IsNew = result[0].IsNew;
            m_messageSort.SetIsOpenFlag(result[0].MessageId,result[0].IsOpen);
		}
		// The dialog is filled even when the reply is empty, using the flags m_DetailMessage
		// already had.
		m_messageDialog.SetData(m_DetailMessage);
		_OpenMessageDone = true;
	}

}
