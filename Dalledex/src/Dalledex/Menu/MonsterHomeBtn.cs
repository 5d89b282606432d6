/*
 * Handles the home buttons of the monster box scene. Each tap plays a click scale animation, and
 * the work happens in the matching End method when that tween finishes. On some screens the
 * selected party's total cost is first checked against the player's cost limit, and a warning is
 * shown instead when it is over. A direct exit sets SceneMonsterBox.root_id to HOME. A deferred
 * exit calls OnServerNewReset_ and sets _goHomeFlag, and Update switches once MonsterBoxData
 * reports ServerLoaded. _btnOn is the shared guard that ignores taps while a press is being
 * handled.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class MonsterHomeBtn : MonoBehaviour {

        MonsterBoxData _monsterData;
        bool _btnOn;
        /// <summary>
        /// Set when the switch to home waits for the server; Update clears it when it acts.
        /// </summary>
        bool _goHomeFlag;

        [SerializeField]
        string _seName;
	// Use this for initialization
	void Start () {

            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
	}

    void Update()
    {
        // Polled every frame, so the switch happens on the first frame ServerLoaded is true after
        // the request.
        if (_goHomeFlag == true && _monsterData.ServerLoaded == true)
        {
             _goHomeFlag = false;
            _monsterData.SetMaskDisp(true);
            SceneMonsterBox root = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
            root.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.HOME;
        }
    }

    /// <summary>
    /// ホームへボタンを押した時
    /// </summary>
    public void OnHomeBtnClick()
    {
        // チュートリアル中はホームへ戻れないようにする
        if (_monsterData.TutorialFlag == true)
        {
            return;
        }
        // Ignore taps until the previous press has been handled.
        if (_btnOn == true)
        {
            return;
        }
        // Set before the tween starts, so a second tap in the same frame is ignored as well.
        _btnOn = true;

        TweenScale sc = _monsterData.SetBtnClickAnime(gameObject);
        sc.ResetToBeginning();
        sc.Play();
        EventDelegate.Add(sc.onFinished, OnHomeBtnClickEnd);
        _monsterData.SePlay(_seName);
        GameHelper.Log("push home start");
    }

    void OnHomeBtnClickEnd()
    {
        if (!_btnOn)
        {
            return;
        }
        GameHelper.Log("push home end");
        _monsterData.SetMaskDisp(false);
        SceneMonsterBox root = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();    //親 
        // The route decides the exit. Party details checks cost and then leaves directly; member
        // select checks cost and then waits for the server. The four selection and sell screens
        // wait for the server with no cost check, and any other route leaves directly.
        if (root.NowRootId == SceneMonsterBox.MONSTERBOX_ROOT_ID.PARTY_DETAILS)
        {
            // パーティーの合計判定
            long cost = 0;
            // Each pass sums Cost over slots 0 to 4 of the selected party, skipping empty slots,
            // and compares the total with the player's Cost. E.g. costs 12, 15 and 20 with two
            // empty slots give 47, which blocks leaving when the limit is 45.
            for (int i = 0; i < 3; i++)
            {
                cost = 0;
                for (int j = 0; j < 5; j++)
                {
                    var mon = Director.GameData.GetTeamMonsterAt(_monsterData.SelectPartyId, j);
                    if (mon != null)
                    {
                        cost += mon.Cost;
                    }
                }

                // コスト数が上回っていた場合は画面遷移できない
                if (cost > UniqueComponent<gv>.Instance.My.Cost)
                {
                    // Clearing _btnOn makes the button accept taps again.
                    _btnOn = false;
                    // コスト経費のメッセージの表示
                    root.WarningDisp(true, "WarningCostOver");
                    return;
                }
            }
        }
        else if (root.NowRootId == SceneMonsterBox.MONSTERBOX_ROOT_ID.MEMBER_SEL)
        {
            // パーティーの合計判定
            long cost = 0;
            for (int i = 0; i < 3; i++)
            {
                cost = 0;
                for (int j = 0; j < 5; j++)
                {
                    var mon = Director.GameData.GetTeamMonsterAt(_monsterData.SelectPartyId, j);
                    if (mon != null)
                    {
                        cost += mon.Cost;
                    }
                }

                // コスト数が上回っていた場合は画面遷移できない
                if (cost > UniqueComponent<gv>.Instance.My.Cost)
                {
                    _btnOn = false;
                    // コスト経費のメッセージの表示
                    root.WarningDisp(true, "WarningCostOver");
                    return;
                }
            }
            // _btnOn stays set on this path, so later taps on this component are ignored.
            _monsterData.OnServerNewReset_();
            _goHomeFlag = true;
            return;
        }
        else if (root.NowRootId == SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_SEL
        || root.NowRootId == SceneMonsterBox.MONSTERBOX_ROOT_ID.EVOLVE_BASESEL
        || root.NowRootId == SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_BASESEL
        || root.NowRootId == SceneMonsterBox.MONSTERBOX_ROOT_ID.SELL_MONSTER)
        {
            _monsterData.OnServerNewReset_();
            _goHomeFlag = true;
            return;
        }
        // Reached by party details after its check passes and by any route not named above.
        _btnOn = false;
        _monsterData.SetMaskDisp(true);
        root.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.HOME;
    }

    /// <summary>
    /// コスト上限時に、ホームに遷移
    /// </summary>
    public void OnCostOverHomeBtnClick()
    {
        // Unlike OnHomeBtnClick, this does not check TutorialFlag and plays no sound.
        if (_btnOn) return;

        TweenScale sc = _monsterData.SetBtnClickAnime(gameObject);
        sc.ResetToBeginning();
        sc.Play();
        EventDelegate.Add(sc.onFinished, OnCostOverHomeBtnClickEnd);
        _btnOn = true;

    }

    /// <summary>
    /// Runs the same cost check whatever the route, then leaves directly.
    /// </summary>
    void OnCostOverHomeBtnClickEnd()
    {
        if (!_btnOn) return;

        _monsterData.SetMaskDisp(false);            //マスクを消す
        SceneMonsterBox root = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();    //親

        // 合計判定
        long cost = 0;
        for (int i = 0; i < 3; i++)
        {
            cost = 0;
            for (int j = 0; j < 5; j++)
            {
                var mon = Director.GameData.GetTeamMonsterAt(_monsterData.SelectPartyId, j);
                if (mon != null)
                {
                    cost += mon.Cost;
                }
            }

            // コスト数が上回っていた場合は画面遷移できない
            if (cost > UniqueComponent<gv>.Instance.My.Cost)
            {
                _btnOn = false;
                // コスト経費のメッセージの表示
                root.WarningDisp(true, "WarningCostOver");
                return;
            }
        }
        _btnOn = false;
        _monsterData.SetMaskDisp(true);
        root.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.HOME;
    }

    /// <summary>
    /// コスト上限時に、メンバー選択→ホームに遷移
    /// </summary>
    public void OnCostOverMemberSelHomeBtnClick()
    {
        if (_btnOn) return;

        TweenScale sc = _monsterData.SetBtnClickAnime(gameObject);
        sc.ResetToBeginning();
        sc.Play();
        EventDelegate.Add(sc.onFinished, OnCostOverMemberSelHomeBtnClickEnd);
        _btnOn = true;

    }

    void OnCostOverMemberSelHomeBtnClickEnd()
    {
        if (!_btnOn) return;

        _monsterData.SetMaskDisp(false);            //マスクを消す
        SceneMonsterBox root = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();    //親

        // 合計判定
        long cost = 0;
        for (int i = 0; i < 3; i++)
        {
            cost = 0;
            for (int j = 0; j < 5; j++)
            {
                var mon = Director.GameData.GetTeamMonsterAt(_monsterData.SelectPartyId, j);
                if (mon != null)
                {
                    cost += mon.Cost;
                }
            }

            // コスト数が上回っていた場合は画面遷移できない
            if (cost > UniqueComponent<gv>.Instance.My.Cost)
            {
                _btnOn = false;
                // コスト経費のメッセージの表示
                root.WarningDisp(true, "WarningCostOver");
                return;
            }
        }
        // Clears the guard before deferring to Update, unlike OnHomeBtnClickEnd.
        _btnOn = false;
        _monsterData.OnServerNewReset_();
        _goHomeFlag = true;
    }
    /// <summary>
    /// ホームへボタンを押した時
    /// </summary>
    public void OnNewFlagHomeBtnClick()
    {
        if (_btnOn == true)
        {
            return;
        }

        TweenScale sc = _monsterData.SetBtnClickAnime(gameObject);
        sc.ResetToBeginning();
        sc.Play();
        EventDelegate.Add(sc.onFinished, OnNewFlagHomeBtnClickEnd);
        _btnOn = true;

    }

    /// <summary>
    /// No cost check: it always resets through the server and waits for ServerLoaded.
    /// </summary>
    void OnNewFlagHomeBtnClickEnd()
    {
        if (!_btnOn)
        {
            return;
        }

        _monsterData.SetMaskDisp(false);

        _monsterData.OnServerNewReset_();
        _goHomeFlag = true;

        _btnOn = false;
    }

    /// <summary>
    /// During the tutorial every tap reaction is enabled and the press state is not passed on.
    /// While a press is being handled the event is dropped.
    /// </summary>
    public void OnNoTapCheck(bool isPressed)
    {
        TapReaction myTapRea = GetComponent<TapReaction>();
        if (_monsterData.TutorialFlag)
        {
            myTapRea.SetAllEnable();
            return;
        }
        if (_btnOn)
        {
            return;
        }
        myTapRea.SetPressCheck(isPressed);
    }

    /// <summary>
    /// Same gating as OnNoTapCheck, for drag-out events.
    /// </summary>
    public void OnNoGragOutCheck()
    {
        TapReaction myTapRea = GetComponent<TapReaction>();
        if (_monsterData.TutorialFlag)
        {
            myTapRea.SetAllEnable();
            return;
        }
        if (_btnOn)
        {
            return;
        }
        myTapRea.SetDragOut();
    }
}
}
