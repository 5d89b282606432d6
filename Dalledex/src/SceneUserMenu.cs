/*
 * Runs the user menu's three pages (main, name change and comment change) as functions on a state
 * stack. StartUserMenu hides the pages and pushes the allocator, the main page, asset loading and
 * connection states. Button handlers only record m_nextState. The current page state sees it in
 * MainLoop, plays its out tween and pulls itself when the tween ends. _StateAllocation then pushes
 * the requested page and resets the request to NONE. Name and comment changes push a request state
 * that runs a coroutine, waits for the listener callbacks to set a done flag, and uses the last
 * server error to choose the next phase.
 */
using UnityEngine;
using System.Collections;
using Dalledex.Network;

public class SceneUserMenu : SceneDalledexBase, ChangeCommentListener.IEventListener, ChangeNameListener.IEventListener
{
    /// <summary>
    /// m_nowState records which state function ran last, and m_nextState records what a button
    /// asked for. NONE means no transition is pending.
    /// </summary>
    private enum StateType
    {
        NONE,
        MAIN_PAGE,              //メインページ状態
        NAME_PAGE,              //名前変更ページ状態
        COMMENT_PAGE,           //コメント変更ページ状態
        GET_USERDATA,           //ユーザデータ受信処理
        REQUEST_CHANGE_NAME,    //名前変更リクエスト処理
        REQUEST_CHANGE_COMMENT, //コメント変更リクエスト処理
        END_USERMENU,           //ユーザメニュー終了処理
        HOME,                   //ホームへ
    };

    /// <summary>
    /// Phases shared by the three page states: FadeIn starts the in animation, MainLoop waits for a
    /// request, and FadeOut waits for the out animation.
    /// </summary>
    private enum MODE
    {
        FadeIn          = 0,
        MainLoop        = 1,
        FadeOut         = 2,
    };

    public UserMenuMainPage m_MainPage;                 //メインページオブジェクト
    public UserMenuChangeNamePage m_ChangeNamePage;     //ユーザ名変更ページオブジェクト
    public UserMenuChangeCommentPage m_ChangeCommentPage;//コメント変更ページオブジェクト
    /// <summary>
    /// Written by button handlers and request phase 2, read by the page states in MainLoop, and
    /// consumed by _StateAllocation.
    /// </summary>
    private StateType m_nextState;                      //遷移先のステート
    /// <summary>
    /// Every state function sets this each time it runs. ButtonClickJudgment accepts clicks only
    /// while it names one of the three page states.
    /// </summary>
    private StateType m_nowState;                       //現在のステート

    /// <summary>
    /// Set false before a request is sent and true by the success or failure callback. The request
    /// coroutine waits on this flag.
    /// </summary>
    private bool m_changeNameDone;                      //ネーム変更完了フラグ
    private bool m_changeCommentDone;                   //コメント変更完了フラグ
    private string _seButtonCancel = "se_button_cancel";
    private string _seButtonDecide = "se_button_decide";
    private string _seButtonSelect = "se_button_select";

    #region SCENE_BASE_FUNCTION

	/// <summary>
	/// Overrides the base Start without calling it; setup happens only when StartUserMenu is
	/// called.
	/// </summary>
	protected override void Start ()
    {
	}
   
    public void StartUserMenu()
    {
        gameObject.SetActive( true );
        // All three pages start hidden. Each page state hides its page again once its out
        // animation finishes.
        m_MainPage.gameObject.SetActive(false);
        m_ChangeNamePage.gameObject.SetActive(false);
        m_ChangeCommentPage.gameObject.SetActive(false);
        
        // Drops any states left from an earlier run before the new set is pushed.
        State.Clear();
        
        // _StateAllocation goes in below the main page state, so it is the state left running
        // after a page state pulls itself.
        State.Push( _StateAllocation );
        State.Push( _StateMainPage );
        
        State.Push( StateAssetsLoader );
        State.Push( StateConnect );
    }

	// Update is called once per frame
	protected override void Update()
    {
        base.Update();
    }

    #endregion

    //各ステートの割り当て処理
    private StateStack.Result _StateAllocation()
    {
        // Always yields. MAIN_PAGE, NAME_PAGE and COMMENT_PAGE push the matching page state,
        // END_USERMENU clears the stack and hides the menu, and HOME or NONE push nothing.
        // m_nextState is reset in every case, so each request is acted on once. For example,
        // OnClickNextNamePage leads the main page to fade out and pull itself, and this switch
        // then pushes _StateChangeNamePage.
        StateStack.Result result = StateStack.Result.Yield;

        switch( m_nextState )
        {
            case StateType.MAIN_PAGE:
            {
                _stateStack.Push( _StateMainPage );
                break;
            }
            case StateType.NAME_PAGE:
            {
                _stateStack.Push( _StateChangeNamePage );
                break;
            }
            case StateType.COMMENT_PAGE:
            {
                _stateStack.Push( _StateChangeCommentPage );
                break;
            }
            case StateType.END_USERMENU:
            {
                // Clearing also removes this state, so nothing runs until StartUserMenu rebuilds
                // the stack.
                _stateStack.Clear();
                gameObject.SetActive( false );
                break;
            }
        }
        m_nextState = StateType.NONE;
        return result;
    }

    //メインページステート
    private StateStack.Result _StateMainPage()
    {
        StateStack.Result result = StateStack.Result.Yield;
        // Set on every frame so ButtonClickJudgment treats the menu as showing a page.
        m_nowState = StateType.MAIN_PAGE;
        switch( _stateStack.Phase )
        {
            //画面INのアニメーションを行う
            case (int)MODE.FadeIn:
            {
                m_MainPage.PageIn();

                _stateStack.Phase = (int)MODE.MainLoop;
                break;
            }
            //ページアウトのアニメーションを行う
            case (int)MODE.MainLoop:
            {
                // Any request triggers the out animation, including one for the page already
                // shown. OnClickNextMainPage on the main page fades it out, and _StateAllocation
                // then pushes it back in.
                if( m_nextState != StateType.NONE )
                {
                    m_MainPage.PageOut();
                    _stateStack.Phase = (int)MODE.FadeOut;

                    if( m_nextState == StateType.HOME )
                    {
                        // HomeMenu starts loading while the out animation plays; the state still
                        // moves to FadeOut and pulls itself afterwards.
                        Director.LoadLevel( "HomeMenu", 0.5f );
                    }
                }
                break;
            }
            //アニメーションが終了したら、ステートをポップする
            case (int)MODE.FadeOut:
            {
                // The state stays in FadeOut until TweenMoveFlg returns true, and only then hides
                // the page and pulls.
                if( m_MainPage.TweenMoveFlg() )
                {
                    m_MainPage.gameObject.SetActive(false);
                    _stateStack.Pull();
                }
                break;
            }
        }

        return result;
    }

    //名前変更へページステート
    private StateStack.Result _StateChangeNamePage()
    {
        StateStack.Result result = StateStack.Result.Yield;
        // Same three-phase flow as _StateMainPage, applied to the name change page.
        m_nowState = StateType.NAME_PAGE;
        switch( _stateStack.Phase )
        {
            //画面INのアニメーションを行う
            case (int)MODE.FadeIn:
            {
                m_ChangeNamePage.PageIn();

                _stateStack.Phase = (int)MODE.MainLoop;
                break;
            }
            //ページアウトのアニメーションを行う
            case (int)MODE.MainLoop:
            {
                if( m_nextState != StateType.NONE )
                {
                    m_ChangeNamePage.PageOut();
                    _stateStack.Phase = (int)MODE.FadeOut;

                    if( m_nextState == StateType.HOME )
                    {
                        Director.LoadLevel( "HomeMenu", 0.5f );
                    }
                }

                break;
            }
            //アニメーションが終了したら、ステートをポップする
            case (int)MODE.FadeOut:
            {
                if( m_ChangeNamePage.TweenMoveFlg() )
                {
                    m_ChangeNamePage.gameObject.SetActive(false);
                    _stateStack.Pull();
                }
                break;
            }
        }

        return result;
    }

    //コメント変更ページステート
    private StateStack.Result _StateChangeCommentPage()
    {
        StateStack.Result result = StateStack.Result.Yield;
        // Same three-phase flow as _StateMainPage, applied to the comment change page.
        m_nowState = StateType.COMMENT_PAGE;
        switch( _stateStack.Phase )
        {
            //画面INのアニメーションを行う
            case (int)MODE.FadeIn:
            {
                m_ChangeCommentPage.PageIn();
                _stateStack.Phase = (int)MODE.MainLoop;
                break;
            }
            //ページアウトのアニメーションを行う
            case (int)MODE.MainLoop:
            {
                if( m_nextState != StateType.NONE )
                {
                    m_ChangeCommentPage.PageOut();
                    _stateStack.Phase = (int)MODE.FadeOut;

                    if( m_nextState == StateType.HOME )
                    {
                        Director.LoadLevel( "HomeMenu", 0.5f );
                    }
                }

                break;
            }
            //アニメーションが終了したら、ステートをポップする
            case (int)MODE.FadeOut:
            {
                if( m_ChangeCommentPage.TweenMoveFlg() )
                {
                    m_ChangeCommentPage.gameObject.SetActive(false);
                    _stateStack.Pull();
                }
                break;
            }
        }

        return result;
    }



    //名前変更リクエスト
    private StateStack.Result _StateRequestChangeName()
    {
        // OnClickNameChange pushes this over the name page. Phase 0 starts the request and moves
        // to 1 at once, so the request is sent once and phase 1 just waits. The callback moves to
        // 2 on success or 10 on failure. Phase 2 pulls this state and requests MAIN_PAGE.
        StateStack.Result result = StateStack.Result.Yield;
        m_nowState = StateType.REQUEST_CHANGE_NAME;
        switch( _stateStack.Phase )
        {
            case 0:
            {
                _stateStack.Phase = 1;

                StartCoroutine(ChangeNameCoroutine(r => {
                    
                    if( r == ErrorCode.Error_None )
                    {
                        // Phase was set to 1 before the coroutine started, so this increment lands
                        // on 2.
                        _stateStack.Phase++;
                    }
                    else
                    {
                        _stateStack.Phase = 10;

                        // A banned word shows the MyPageInputFailed dialog. Any other error pushes
                        // the base connection-error state instead.
                        if(_lastServerError == ErrorCode.Error_Banned_Word)
                        {
                            // 禁止ワード
                            PushStateDialog("MyPageInputFailed");
                        }
                        else
                        {
                            State.Push(StateConnectionError);
                        }
                    }

                }));

                break;
            }
            case 1:
            {
                break;
            }
            case 2:
            {
                _stateStack.Pull();
                // Requests MAIN_PAGE after pulling, so the name page state below fades out and
                // _StateAllocation opens the main page.
                m_nextState = StateType.MAIN_PAGE;
                break;
            }
            case 10:
            {
                // Waits until the dialog has any result, or until no dialog exists, before acting
                // on the dealing for _lastServerError.
                if( GetDialogEnd() )
                {
                    // Retry resends. Reboot or higher moves to phase 11, which has no
                    // case, so this state stays on the stack. Warning pops back to the page.
                    if( GetMainBaseErrorDealing() == ErrorDealings.Retry )
                    {
                        // やり直し
                        State.Phase = 0;
                    }
                    else if( GetMainBaseErrorDealing() >= ErrorDealings.Reboot )
                    {
                        // リダウンロード
                        State.Phase ++;
                    }
                    else if( GetMainBaseErrorDealing() == ErrorDealings.Warning )
                    {
                        _stateStack.Pull();
                    }
                }
                break;
            }
        }

        return result;
    }

    //コメント変更リクエスト
    private StateStack.Result _StateRequestChangeComment()
    {
        // Same phases as the name request, but it sends the comment and waits on the comment
        // callbacks.
        StateStack.Result result = StateStack.Result.Yield;
        m_nowState = StateType.REQUEST_CHANGE_NAME;
        switch( _stateStack.Phase )
        {
            //サーバデータ受信
            case 0:
            {
                _stateStack.Phase = 1;

                StartCoroutine(ChangeCommentCoroutine(r => {
              
                    if( r == ErrorCode.Error_None )
                    {
                        _stateStack.Phase++;
                    }
                    else
                    {
                        _stateStack.Phase = 10;

                        if(_lastServerError == ErrorCode.Error_Banned_Word)
                        {
                            // 禁止ワード
                            PushStateDialog("MyPageInputFailed");
                        }
                        else
                        {
                            State.Push(StateConnectionError);
                        }
                    }
                }));

                break;
            }
            case 1:
            {
                break;
            }
            case 2:
            {
                _stateStack.Pull();
                m_nextState = StateType.MAIN_PAGE;
                break;
            }
            case 10:
            {
                if( GetDialogEnd() )
                {
                    // Retry goes back to phase 0 and resends. Reboot or higher moves to phase 11,
                    // which no case handles. Warning pulls back to the comment page.
                    if( GetMainBaseErrorDealing() == ErrorDealings.Retry )
                    {
                        // やり直し
                        State.Phase = 0;
                    }
                    else if( GetMainBaseErrorDealing() >= ErrorDealings.Reboot )
                    {
                        // リダウンロード
                        State.Phase ++;
                    }
                    else if( GetMainBaseErrorDealing() == ErrorDealings.Warning )
                    {
                        _stateStack.Pull();
                    }
                }
                break;
            }
        }

        return result;
    }


    //ホームに戻るボタンタップ。
    public void OnClickHome()
    {
        // Each click handler returns without a sound or any change when ButtonClickJudgment
        // reports the menu busy.
        if( ButtonClickJudgment() )
        {
            return;
        }

        Director.SoundManager.Play(_seButtonDecide,1f);
        // Only records the request; the current page state starts the HomeMenu load on its next
        // MainLoop frame.
        m_nextState = StateType.HOME;
    }

    //メインページへボタンタップ
    public void OnClickNextMainPage()
    {
        if( ButtonClickJudgment() )
        {
            return;
        }

        Director.SoundManager.Play(_seButtonCancel,1f);
        m_nextState = StateType.MAIN_PAGE;
    }

    //名前変更　ページへボタンタップ
    public void OnClickNextNamePage()
    {
        if( ButtonClickJudgment() )
        {
            return;
        }

        Director.SoundManager.Play(_seButtonSelect,1f);
        m_nextState = StateType.NAME_PAGE;
    }

    //コメント変更ページへボタンタップ
    public void OnClickNextCommentPage()
    {
        if( ButtonClickJudgment() )
        {
            return;
        }

        Director.SoundManager.Play(_seButtonSelect,1f);
        m_nextState = StateType.COMMENT_PAGE;
    }

    //名前変更リクエストボタンタップ
    public void OnClickNameChange()
    {
        if( ButtonClickJudgment() )
        {
            return;
        }

        Director.SoundManager.Play(_seButtonSelect,1f);

        // The request state goes on top of the page state, so the page is not updated until the
        // request state pulls itself.
        _stateStack.Push( _StateRequestChangeName );
    }

    //コメント変更リクエスト
    public void OnClickCommentChange()
    {
        if( ButtonClickJudgment() )
        {
            return;
        }

        Director.SoundManager.Play(_seButtonSelect,1f);

        _stateStack.Push( _StateRequestChangeComment );
    }

    //ボタン制御処理。
    //入力したフラグを外部から取る判定を追加
    private bool ButtonClickJudgment()
    {
        // Returns true to block a click. A click passes only when all of these hold: the top
        // state's phase is 1 (MainLoop), a page state is current, neither input page reports
        // InputFlg, and both the name and comment pages report TweenMoveFlg true. During a
        // request, phase 1 matches but m_nowState is a request state, so clicks are refused.
        if( ( _stateStack.Phase != (int)MODE.MainLoop ) )
        {
            return true;
        }

        if( ( m_nowState != StateType.MAIN_PAGE ) && ( m_nowState != StateType.NAME_PAGE )
           && ( m_nowState != StateType.COMMENT_PAGE ) )
        {
            return true;
        }
        if( m_ChangeNamePage.InputFlg || m_ChangeCommentPage.InputFlg ||
            ( m_ChangeCommentPage.TweenMoveFlg() == false ) || ( m_ChangeNamePage.TweenMoveFlg() == false ) )
        {
            return true;
        }

        return false;
    }

    public void OnClickUserMenuEnd()
    {
        if( ButtonClickJudgment() )
        {
            return;
        }

        Director.SoundManager.Play(_seButtonDecide,1f);
        m_nextState = StateType.END_USERMENU;
    }

    //名前変更リクエスト通信処理
    private System.Collections.IEnumerator ChangeNameCoroutine( System.Action<ErrorCode> callback )
    {
        //サーバーエラー情報の初期化
        ClearServerError(true);

        // Set false just before sending. onChangeName or onChangeNameFailed sets it true, and that
        // ends the CoroutineTimeOut wait.
        m_changeNameDone = false;

        RequestHelper.changeName( this, m_ChangeNamePage.GetChangeName() );

        yield return StartCoroutine(CoroutineTimeOut(() => { return ! m_changeNameDone; }));      

        // The caller treats Error_None as success. Only the failure callbacks set an error, after
        // ClearServerError above.
        callback( _lastServerError );
    }

    //コメント変更リクエスト通信処理
    private System.Collections.IEnumerator ChangeCommentCoroutine( System.Action<ErrorCode> callback )
    {
        //サーバーエラー情報の初期化
        ClearServerError(true);

        m_changeCommentDone = false;

        RequestHelper.changeComment( this, m_ChangeCommentPage.GetChangeComment() );

        yield return StartCoroutine(CoroutineTimeOut(() => { return ! m_changeCommentDone; }));      

        callback( _lastServerError );
    }

    //名前変更　通信に成功した場合
    public void onChangeName(ChangeNameResponse response)
    {
        //メインページへ移行
        OnClickNextMainPage();

        // Resets the name input text after the server accepts the change.
        m_ChangeNamePage.SettingDefaultText();

        m_changeNameDone = true;
    }

    //名前変更　通信に失敗した場合
    public void onChangeNameFailed(int errorCode)
    {
        // The error is stored before the done flag is set, so the coroutine's callback reads it as
        // _lastServerError.
        SetServerError( (ErrorCode)errorCode );

        m_changeNameDone = true;       
    }

    //コメント変更　通信に成功した場合
    public void onChangeComment(ChangeCommentResponse response)
    {
        //メインページへ移行
        OnClickNextMainPage();

        // Resets the comment input text after the server accepts the change.
        m_ChangeCommentPage.SettingDefaultText();

        m_changeCommentDone = true;
    }

    //コメント変更　通信に失敗した場合
    public void onChangeCommentFailed(int errorCode)
    {
        // Stored before the done flag for the same reason as in onChangeNameFailed.
        SetServerError( (ErrorCode)errorCode );

        m_changeCommentDone = true;
    }

    /// <summary>
    /// Converts _lastServerError into an ErrorDealings value through the base GetErrorDealing.
    /// Phase 10 of both request states compares the result with Retry, Reboot and Warning.
    /// </summary>
    public ErrorDealings GetMainBaseErrorDealing()
    {
        return GetErrorDealing( _lastServerError );
    }
    
    /// <summary>
    /// True when no dialog exists or the dialog's result is anything other than None, meaning the
    /// player has answered it.
    /// </summary>
    public bool GetDialogEnd()
    {
        if( _dialog == null )
            return true;

        if( _dialog.Result == DialogCommon.Results.None )
        {
            return false;
        }
        return true;
    }    
}
