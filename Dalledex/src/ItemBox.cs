/*
 * Runs the item box screen on its state stack. StartItemBox pushes the connection state last, so
 * it sits on top. _StateLoadData requests the consumable item list through a coroutine;
 * onGetItemList fills ItemSort or shows the empty text. _StateItemMain plays the open animations
 * and waits for Back or Home. Errors go through the connection error state, and the dialog result
 * picks retry, continue or close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DB = Dalledex.Network.DB;
using UnityEngine;
using Dalledex.Network;
using Dalledex.Model;

public class ItemBox : SceneDalledexBase, DB.IGetItemListListener
{
    private enum MODE
    {
        FadeIn,		// フェードイン
        MainLoop,	// メインループ
        FadeOut,	// フェードアウト
    }
    private enum StateType
    {
        GET_LIST,
        MAIN_STATE,
    };
    public ItemSort m_itemSort;
    public QuestAnimationController m_itemButton;
    public QuestAnimationController m_itemBoxFrame;
    public GameObject m_dontHaveText;
    public UIPanel m_scrollPanel;
    public Camera m_camera;

    private StateType m_nowState;
    private bool _GetItemListDone;
    private bool m_itemBoxEnd;
    private bool m_nextHome;
    private bool m_resetScrollView = true;

    private string _seButtonDecide = "se_button_decide";

    protected override void Start()
    {
    }

    protected override void Update()
    {
        // This runs on the first Update only, because the flag is never set back to true. A point
        // built from the clip region and clip offset is projected to screen space. When its screen
        // y is positive, the bottom anchor's absolute offset shrinks by half that y, rounded up;
        // e.g. y = 41 lowers it by 21 (ceil of 20.5).
        if (m_resetScrollView == true)
        {
            var region = m_scrollPanel.baseClipRegion;
            var viewPos = m_scrollPanel.transform.localPosition;
            viewPos.y = -(region.w + region.y + m_scrollPanel.clipOffset.y);
            Vector3 createViewworldPos = m_camera.WorldToScreenPoint(m_scrollPanel.transform.TransformPoint(viewPos));
            if (createViewworldPos.y > 0)
            {
                m_scrollPanel.bottomAnchor.absolute -= (int)Mathf.Ceil(createViewworldPos.y / 2);
            }

            m_resetScrollView = false;
        }
		
		base.Update();
	}

    //起動開始
    public void StartItemBox()
    {
        m_itemBoxEnd = false;
        m_dontHaveText.SetActive(false);

        this.gameObject.SetActive(true);
        // Clearing first drops states left from a previous opening, such as _StateItemMain parked
        // in phase 2 after the box was deactivated.
        State.Clear();
        State.Push(_StateItemMain);
        State.Push(_StateLoadData);
        State.Push(StateAssetsLoader);
        State.Push(StateConnect);
    }

    private StateStack.Result _StateLoadData()
    {
        StateStack.Result result = StateStack.Result.Yield;

        switch (this._stateStack.Phase)
        {
            // Phase 1 is set right after the coroutine starts. The callback later moves it to 2 on
            // success, or to 10 with the error state pushed.
            case 0:
                m_nowState = StateType.GET_LIST;
				base.StartCoroutine(this.ItemLoadCoroutine((r) =>
                {
                    if (r == ErrorCode.Error_None)
                    {
                        this._stateStack.Phase++;
                    }
                    else
                    {
                        // Phase 10 waits for the error dialog: Retry restarts at phase 0, Reboot
                        // or higher moves on, and Warning closes the item box.
                        this._stateStack.Phase = 10;
                        State.Push(StateConnectionError);
                    }
				}));
				this._stateStack.Phase++;
                break;

            case 1:
                //ここはコールバックにて遷移
                break;

            case 2:
                this._stateStack.Pull();
                break;

            case 10:
                if (GetDialogEnd() && GetMainBaseErrorDealing() == ErrorDealings.Retry)
                {
                    State.Phase = 0;
                }
				else if (GetDialogEnd() && GetMainBaseErrorDealing() >= ErrorDealings.Reboot)
                {
                    this._stateStack.Phase++;
				}
				else if (GetDialogEnd() && GetMainBaseErrorDealing() == ErrorDealings.Warning)
				{
					// Closing after a warning reuses the normal exit path: _StateItemMain sees
					// m_itemBoxEnd in phase 1 and plays the close animations.
					m_itemBoxEnd = true;
					State.Pull ();
				}
                break;
        }

        return result;
    }

    private StateStack.Result _StateItemMain()
    {
        var result = StateStack.Result.Yield;

        switch (this._stateStack.Phase)
        {
            case 0:
                m_itemButton.StartMainContent();
                m_itemBoxFrame.StartMainContent();

                this._stateStack.Phase++;
                break;

            case 1:
                m_nowState = StateType.MAIN_STATE;

				//アニメーションが終了したらポップバック
                if (m_itemBoxEnd == true)
                {
                    this._stateStack.Phase = 2;
                    m_itemButton.EndMainContent();
                    m_itemBoxFrame.EndMainContent();
                }
				//ホーム戻る
				if(this.m_nextHome == true)
				{
					// If Back and Home are both set in the same frame, this branch runs second, so
					// phase 10 wins. That phase has no case, so the box is not deactivated here.
					Director.LoadLevel("HomeMenu", 0.5f, true);
                    m_itemButton.EndMainContent();
                    m_itemBoxFrame.EndMainContent();
					this._stateStack.Phase = 10;
				}
                break;

            case 2:
                // Waits until both controllers report IteenMoveFlag false, then destroys the item
                // rows and deactivates the object. The state stays on the stack until StartItemBox
                // clears it.
                if (!m_itemButton.IteenMoveFlag && !m_itemBoxFrame.IteenMoveFlag)
                {
                    // データの破棄
                    m_itemSort.DataDeleate();

                    // OFF
                    this.gameObject.SetActive(false);
                }
                break;

            default:
                break;
        }

        return result;
    }

    public void OnClickHome()
    {
        // Ignores taps before the list has loaded and the open animations started, and after Back
        // or Home has moved the phase on.
        if (m_nowState != StateType.MAIN_STATE || this._stateStack.Phase != 1)
        {
            return;
        }

        Director.SoundManager.Play(_seButtonDecide, 1.0f);
        m_nextHome = true;

    }

    public void OnClickBack()
    {
        // The flag is read only in _StateItemMain phase 1, so a tap made while loading closes the
        // box once that phase is reached.
        m_itemBoxEnd = true;
        Director.SoundManager.Play(_seButtonDecide, 1.0f);
    }

    private IEnumerator ItemLoadCoroutine(Action<ErrorCode> callback)
    {
        // The server error is cleared first so an earlier failure is not handed to the callback.
        ClearServerError(true);

        this._GetItemListDone = false;
        RequestHelper.getConsumeItemList(this);

        // The predicate given to CoroutineTimeOut stays true until onGetItemList sets the done
        // flag, which it does before the empty check so an empty list also ends the wait.
        yield return base.StartCoroutine(CoroutineTimeOut(() =>
        {
            return !this._GetItemListDone;
        }));

        callback(this._lastServerError);
    }

    public void onGetItemList(List<Item> result)
    {
        _GetItemListDone = true;

        //持ちアイテムが無いなら
        if (result.Count == 0)
        {
            m_dontHaveText.SetActive(true);
            return;
        }

        m_itemSort.SetData(result);
    }

    public ErrorDealings GetMainBaseErrorDealing()
    {
        return GetErrorDealing(this._lastServerError);
    }

    public bool GetDialogEnd()
    {
        // Having no dialog counts as finished, so phase 10 can act without one; otherwise any
        // result other than None ends the wait.
        if (this._dialog == null)
        {
            return true;
        }
        else if (this._dialog.Result != DialogCommon.Results.None)
        {
            return true;
        }

        return false;
    }
}
