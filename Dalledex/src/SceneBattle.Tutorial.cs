/*
 * Runs the scripted battle tutorial as state methods on a StateStack, each branching on
 * State.Phase and moving on by setting it, pushing, swapping or pulling states. Progress through
 * the tutorial is kept in _tutorialPhase, which picks the ball's collider mode, which messages
 * appear and which state comes next. Tutorial progress goes to the server through
 * RequestHelper.tutorial, with onTutorial and onTutorialFailed setting _tutorialAPIState, which
 * CoroutineTutorial_ polls. LockOn is a coroutine that sweeps aim angles, simulates each throw's
 * arc and picks an angle whose arc reaches a party unit or an enemy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Dalledex;
using Dalledex.Battle;
using Dalledex.Engine;
using Dalledex.Network;
using Dalledex.Network.DB;
using MiniJSON;

public partial class SceneBattle : SceneDalledexBase,
    Dalledex.Network.GetTestMonsterListener.IEventListener,
    Dalledex.Network.EndMissionListener.IEventListener,
    Dalledex.Network.ContinueMissionListener.IEventListener,
    Dalledex.Network.TutorialListener.IEventListener,
    Dalledex.Network.DB.IGetItemListener
{
    public enum PrefabIds
    {
        EnemyIcon,
        Coin,
        ItemPotion,
        ItemHuge,
        ItemGuard,
        Locus,
        Doppel,
    };

    /// <summary>
    /// Holds one trajectory's probe result inside LockOn; the copy named searchDataO keeps the best
    /// result found so far across all angles.
    /// </summary>
    private struct AutoSearchData
    {
        public float angle;
        public int hitRect;
        public bool naviCharFlg;
        public bool naviItemFlg;
        /// <summary>
        /// Set to 2 for a party unit hit and 1 for an enemy hit; 0 means nothing was hit.
        /// </summary>
        public int whatObj;
        public bool breakFlg;
        public Vector3 hitPosition;
        public bool hitTapSkill;
        public string hitObjName;
    };

    /// <summary>
    /// Request is set when a call is sent, and the two listener callbacks replace it with Success
    /// or Failure, which ends the wait in CoroutineTutorial_.
    /// </summary>
    private enum TutorialAPIState
    {
        None,
        Request,
        Success,
        Failure,
    };

    /// <summary>
    /// Scripted throw: the player winds up and the ball is launched. Then either the throw stops
    /// for a tap or, past tutorial phase 20, the ball hits an enemy. The unit is then respawned and
    /// the next turn's states are queued.
    /// </summary>
    private StateStack.Result StateTutorial03_()
    {
        // The throw sound and attack play at 0.75 s and the ball appears at 0.82 s on the same
        // timer, so the ball follows the wind-up by 0.07 s.
        const float kSpawnTime = 0.75f;
        const float kTapSkillTime = 0.82f;

        StateStack.Result result = StateStack.Result.Yield;
        // Lock-on is switched off on every frame this state runs, not only on entry.
        _lockOnEnabled = false;

        if (State.Begin) {
            SetPartyIconState("Stay", "Stay", false);
            _iconSlideUI.ApplyStartSlide(_selectedUnit);
            SetPartyIconFalse();
            _isTapEnabled = true;
            _landingTime = 0.0f;
            _spawnTimeOut = 60.0f;
            _locusTimer = 0.0f;

            _powerGauge.ApplyModeIdle();
            _camera.ApplyPushMode();
            _camera.IgnorePinch = true;
            _camera.TimeWeight = 8.0f;

            _goUITap.SetActive(true);
            _guideUI.SetActive(false);
        }

        float deltaTime = Director.DeltaTime;

        if (State.Phase == 0) {
            State.Timer += deltaTime;
            if (State.Count == 0) {
                if (State.Timer >= kSpawnTime) {
                    Director.SoundManager.Play("se_throw_release", 1.0f);
                    _player.ApplyRequestSequence(PLBtlUnit.SkillAttack);
                    State.Count = 1;
                }
            } else {
                // The unit's element is read before MakeBall_ so the ball keeps the element of the
                // character it replaces; with no selected unit it falls back to 0.
                if (State.Count == 1 && State.Timer >= kTapSkillTime) {
                    // ボールになる前のキャラの属性を取る.
                    int ballElement = 0;
                    if (_selectedUnit != null) {
                        ballElement = _selectedUnit.Element;
                    }
                    MakeBall_(ballElement);

                    _goUIBall.SetActive(false);
                    // Velocity is zeroed first so the impulse alone sets the launch, whatever the
                    // ball carried before.
                    _ball.MulVelocity(0.0f);
                    _ball.AddForce(_throwForce, ForceMode2D.Impulse);
                    var viewOffset = new Vector3(_camera.OrthoWidth / 3.0f, 0.0f, 0.0f);
                    _camera.ApplyThrowMode(_ball.gameObject, viewOffset);
                    bool isYurayura = true;
                    int mode = 1;
                    // Collider mode follows the tutorial stage. Below 10 it is mode 1 with sway,
                    // and from 10 to 19 it is mode 0 without sway. From 20 on it is mode 10 and
                    // keeps sway, so phase 13 gives mode 0.
                    if (_tutorialPhase < 10) {
                        mode = 1;
                    } else if (_tutorialPhase >= 10 && _tutorialPhase < 20) {
                        isYurayura = false;
                        mode = 0;
                    } else {
                        mode = 10;
                    }
                    AttachTutorialCollider_(_selectedUnit, mode,isYurayura);

                    State.Phase = 1;
                    State.Timer = 0.0f;
                    State.Count = 0;
                }
            }
        }
        else if (State.Phase == 1) {
            _camera.EnemyBounds = CalcEnemyBounds(_ball);
            Vector2 velocity = _ball.rigidbody2D.velocity;
            Vector3 angle = _ball.ImageObject.transform.localEulerAngles;
            angle.z -= velocity.x * 5.0f;
            _ball.ImageObject.transform.localEulerAngles = angle;

            // Past phase 20 the ball flies free until it touches something in the mask given to
            // CollisionCheckCurrent; earlier stages stop it with the raycast below instead.
            if (_tutorialPhase > 20)
            {
                // The ball is moved to the stray layer, and a contact sequence starts at the first
                // contact whose owning unit is an enemy monster.
                if (_ball.CollisionCheckCurrent(3840u))
                {
                    _ball.PhysicsLayer = GameHelper.StrayLayer;
                    foreach (var contact in _contacts) {
                        var unit = GameHelper.UpstreamBehaviour(contact.collider.gameObject) as PLBtlUnit;
                        if (unit.IsEnemyMonster) {
                            _ball.AttachContactSequence(contact.point, PLBtlUnit.SkillAttack);
                            break;
                        }
                    }
                    // The ball keeps 37.5% of its speed and gets a small up-and-left nudge, then
                    // Phase 3 waits one second before respawning the unit.
                    _ball.rigidbody2D.velocity *= 0.375f;
                    _ball.rigidbody2D.AddForce(new Vector2(-0.075f, 0.075f), ForceMode2D.Impulse);
                    _isTapEnabled = false;
                    _spawnTimeOut = 1.0f;
                    State.Phase = 3;
                }
            }
            else
            {
                // This probes 0.01 units to the right from a point 0.25 ahead of the ball's
                // centre, so the throw halts just before the ball reaches an obstacle.
                var hit = Physics2D.Raycast(new Vector2(_ball.transform.position.x + 0.25f, _ball.transform.position.y), Vector2.right, 0.01f, GameHelper.RaycastLayerMask);
                if (hit.collider != null) {
                    DetachTutorialCollider_();
                    _shadeUI.ApplySetEnabled(0.375f);
                    // A base time scale of 0 freezes the scene under the shade until the tap
                    // arrives; Phase 2 sets it back to 1.
                    _baseTimeScale = 0.0f;
                    SetTutorialFingerAnime_("Tap00");
                    State.Phase = 2;
                    result = StateStack.Result.Continue;
                }
            }
        }
        else if (State.Phase == 2) {
            // The unit is placed at the ball's position before KillBall_, since the ball is no
            // longer used after that call.
            if (_isTapClicked) {
                SetTutorialFingerAnime_("Idle");
                LocusSwap_();

                _selectedUnit.IsFlipped = false;
                _selectedUnit.IsActive = true;
                _selectedUnit.IsSpawned = true;
                _selectedUnit.KeyChain = false;
                _selectedUnit.ReqChain = false;
                _selectedUnit.CanChain = false;
                _selectedUnit.transform.position = _ball.transform.position;
                _selectedUnit.ApplyRequestSequence(PLBtlUnit.SkillTap);

                // The next party unit is chosen from the current unit's index after its tap
                // sequence is requested.
                _selectedUnit = SelectAnyPartyUnit(_selectedUnit.UnitIndex);
                KillBall_();
                _camera.ApplyAutoMode();
                _shadeUI.ApplySetDisabled();
                _baseTimeScale = 1.0f;

                // Phase is set to 10 before pushing StateUnitWait_, so this state resumes at Phase
                // 10 once the wait pops.
                State.Phase = 10;
                State.Push(StateUnitWait_);
            }
        }
        else if (State.Phase == 3) {
            // Unlike Phase 2 this path never froze time or showed the shade, so neither is
            // restored here.
            _spawnTimeOut -= deltaTime;
            if (_spawnTimeOut < 0.0f) {
                _selectedUnit.IsFlipped = false;
                _selectedUnit.IsActive = true;
                _selectedUnit.IsSpawned = true;
                _selectedUnit.KeyChain = false;
                _selectedUnit.ReqChain = false;
                _selectedUnit.CanChain = false;
                _selectedUnit.transform.position = _ball.transform.position;
                _selectedUnit.ApplyRequestSequence(PLObjUnit.SkillEnter);

                _selectedUnit = SelectAnyPartyUnit(_selectedUnit.UnitIndex);
                KillBall_();
                _camera.ApplyAutoMode();
                State.Phase = 10;
            }
        }
        else if (State.Phase == 10) {
            // Phase 11 is set before the message is pushed, so the turn setup runs once the
            // message closes, or at once when no message is shown.
            State.Phase = 11;
            if (_tutorialPhase == 3) {
                List<NaviMessageBox.Page> pages = new List<NaviMessageBox.Page>();
                pages.Add(
                    new NaviMessageBox.Page("tutorial_battle_06", "TutorialBattle02")
                );
                PushStateNaviMessage(pages);
            }
        }
        else if (State.Phase == 11) {
            // StateIdle_ replaces this state, and the rest of the turn is pushed on top of it.
            // StateUnitWait_ is pushed last and sits on top, below it a one-second pause, then the
            // party's AI and the remaining states.
            State.Swap(StateIdle_);
            State.Push(StateBallNext_);
            State.Push(StatePartyFocus_);
            State.Push(StateTurnNext_);
            State.Push(StateTurnTerm_);
            State.Push(StateAIFlip_);

            // This check reads _tutorialPhase before the update below, so phase 13 queues the
            // forced defeat and phase 3 does not.
            if (_tutorialPhase >= 10 && _tutorialPhase < 20) {
                State.Push(StateTutorialDefeat_);
            }

            State.Push(StateUnitWait_);
            State.Push(StateAIEnemy_);
            State.Push(StateBossDefeated_);
            State.Push(StateUnitWait_);
            State.Push(StateAIParty_);
            PushStateWaitForDeltaSeconds(1.0f); // 次の行動にまわる前にひと呼吸置く.
            State.Push(StateUnitWait_);

            // Only phases 3, 13 and 23 advance here, to 10, 20 and 24; any other value is left
            // unchanged.
            if (_tutorialPhase == 3) {
                _tutorialPhase = 10;
            }else if (_tutorialPhase == 13) {
                _tutorialPhase = 20;
            }else if (_tutorialPhase == 23) {
                _tutorialPhase = 24;
            }
        }

        return result;
    }

    /// <summary>
    /// Phase 0 reports tutorial progress 2 without waiting for the reply and shows a message. When
    /// the message closes, Phase 1 sets the tutorial phase to 11 and hands over to
    /// StateTutorial01_.
    /// </summary>
    private StateStack.Result StateTutorial10_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (State.Phase == 0) {
            TutorialRequest_(2L);
            State.Phase++;

            List<NaviMessageBox.Page> pages = new List<NaviMessageBox.Page>();
            pages.Add(
                new NaviMessageBox.Page("tutorial_battle_08", "TutorialBattle10")
            );
            PushStateNaviMessage(pages);
        }
        else if (State.Phase == 1) {
            _tutorialPhase = 11;
            State.Swap(StateTutorial01_);
        }
        return result;
    }

    /// <summary>
    /// Same pattern as StateTutorial10_ with progress 3, a different message and tutorial phase 21.
    /// </summary>
    private StateStack.Result StateTutorial20_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (State.Phase == 0) {
            TutorialRequest_(3L);
            State.Phase++;

            List<NaviMessageBox.Page> pages = new List<NaviMessageBox.Page>();
            pages.Add(
                new NaviMessageBox.Page("tutorial_battle_12", "TutorialBattle20")
                );
            PushStateNaviMessage(pages);
        }
        else if (State.Phase == 1) {
            _tutorialPhase = 21;
            State.Swap(StateTutorial01_);
        }
        return result;
    }
    /// <summary>
    /// Final step: reports progress 4, shows a last message, sets tutorial phase 99 and drops to
    /// StateIdle_.
    /// </summary>
    private StateStack.Result StateTutorial24_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (State.Phase == 0) {
            TutorialRequest_(4L);
            State.Phase++;

            List<NaviMessageBox.Page> pages = new List<NaviMessageBox.Page>();
            pages.Add(
                new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialBattle21")
                );
            PushStateNaviMessage(pages);
        }
        else if (State.Phase == 1) {
            _tutorialPhase = 99;
            State.Swap(StateIdle_);
        }
        return result;
    }

    /// <summary>
    /// Sends a tutorial request and waits through CoroutineTimeOut for as long as the state stays
    /// Request.
    /// </summary>
    private IEnumerator CoroutineTutorial_(int value,Action<ErrorCode> callback)
    {
        ClearServerError();
        _tutorialAPIState = TutorialAPIState.Request;
        Dalledex.Network.RequestHelper.tutorial(this, value);
        yield return StartCoroutine(CoroutineTimeOut(() => { return _tutorialAPIState == TutorialAPIState.Request; }));
        // The callback receives the last server error, so ErrorCode.Error_None is what marks success.
        callback(_lastServerError);
    }
    /// <summary>
    /// Reports tutorial clear, value 6. Phase 1 idles while the coroutine runs, and the callback
    /// moves to Phase 2 on success or 9 on error.
    /// </summary>
    private StateStack.Result StateTutorialClear_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (State.Phase == 0) {
            State.Phase = 1;
            StartCoroutine(CoroutineTutorial_(6, (result_) => {
                State.Phase = (result_ == ErrorCode.Error_None) ? 2 : 9;
            }));
        }
        else if (State.Phase == 1) {
            // 処理中.
        }
        else if (State.Phase == 2) {
            State.Pull();
        }
        else if (State.Phase == 9) {
            // Resetting to Phase 0 before pushing the error state means the request is sent again
            // when that state returns.
            State.Phase = 0;
            State.Push(StateConnectionError);
        }
        return result;
    }
    /// <summary>
    /// Defeats every enemy in one frame, then waits in StateUnitWait_ for their sequences to end.
    /// </summary>
    private StateStack.Result StateTutorialDefeat_()
    {
        StateStack.Result result = StateStack.Result.Yield;

        foreach (var unit in EnemyUnits) {
            unit.ApplyDefeat();
        }
        State.Swap(StateUnitWait_);

        return result;
    }

    /// <summary>
    /// Timed treasure walkthrough: after 2 s the camera pans to the first treasure enemy and a
    /// message shows. The camera then returns to the party and progress 101 is reported, with each
    /// step separated by a wait.
    /// </summary>
    private StateStack.Result StateTutorialTreasure_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (State.Phase == 0) {
            State.Phase = 1;
            PushStateWaitForDeltaSeconds(2.0f);
        }
        else if (State.Phase == 1) {
            // With no treasure enemy present the state pops at once and nothing is shown or
            // reported.
            var enemy = EnemyUnits.Find((item) => { return item.IsTreasure == true; });
            if (enemy == null) {
                State.Pull();
                return result;
            }
            _camera.ApplyTargetMode(enemy.gameObject, Vector3.zero);
            _camera.MoveWeight = 0.1f;
            State.Phase = 2;
            PushStateWaitForDeltaSeconds(0.75f);
        }
        else if (State.Phase == 2) {
            List<NaviMessageBox.Page> pages = new List<NaviMessageBox.Page>();
            pages.Add(new NaviMessageBox.Page("tutorial_battle_tr","TutorialTreasure00"));
            State.Phase = 3;
            PushStateNaviMessage(pages);
        }
        else if (State.Phase == 3) {
            State.Phase = 4;
            PushStateWaitForDeltaSeconds(1.0f);
        }
        else if (State.Phase == 4) {
            _camera.ApplyTargetMode(_player.gameObject, _controller.PartyCameraOffset);
            State.Phase = 10;
            PushStateWaitForDeltaSeconds(0.75f);
        }
        else if (State.Phase == 10) {
            State.Phase = 11;
            // As in StateTutorialClear_, Phase 11 idles until the callback picks 12 or 19, and 19
            // returns to Phase 10 after the connection error so the report is retried.
            StartCoroutine(CoroutineTutorial_(101, (result_) => {
                State.Phase = (result_ == ErrorCode.Error_None) ? 12 : 19;
            }));
        }
        else if (State.Phase == 11) {
            // 処理中.
        }
        else if (State.Phase == 12) {
            State.Pull();
        }
        else if (State.Phase == 19) {
            State.Phase = 10;
            State.Push(StateConnectionError);
        }
        return result;
    }

    /// <summary>
    /// Sends a tutorial progress report without waiting; a call made while one is pending is
    /// dropped, so only the first of overlapping requests goes out.
    /// </summary>
    private void TutorialRequest_(long value)
    {
        if (_tutorialAPIState == TutorialAPIState.Request) {
            return;
        }
        ClearServerError();
        _tutorialAPIState = TutorialAPIState.Request;
        Dalledex.Network.RequestHelper.tutorial(this, value);

        // Progress is saved locally as soon as the request is sent, whether or not the server
        // later accepts it.
        PlayerPrefs.SetInt("TutorialProgress",(int)value);
    }
    /// <summary>
    /// Listener callback; setting Success ends the CoroutineTimeOut wait in CoroutineTutorial_.
    /// </summary>
    public void onTutorial(Dalledex.Network.TutorialResponse response)
    {
        GameHelper.Log("Tutorial success.");
        _tutorialAPIState = TutorialAPIState.Success;
    }
    public void onTutorialFailed(int errorCode)
    {
        GameHelper.Log("Tutorial failed(" + errorCode + ").");
        _tutorialAPIState = TutorialAPIState.Failure;
    }
    /// <summary>
    /// Aim-assist coroutine: drags the power gauge round a circle of radius power about the
    /// launcher, from 30 to 130 degrees. For each angle it samples the resulting arc and keeps the
    /// best target. It finishes by aiming at that angle and starting the "Pull" sequence.
    /// </summary>
    private IEnumerator LockOn(Action<bool> callback)
    {
        // Gravity for the prediction is the world gravity scaled by the ball's own gravity factor.
        float gravity = Physics2D.gravity.y * _controller.BallGravity;
        Vector3 locus = _player.transform.FindChild("Locator").position;

        // The gauge point sits at 270 minus angle degrees around the tap point, so angle 30 gives
        // 240 degrees and angle 90 gives 180 degrees, straight left of it.
        float angleCenter = 270.0f;
        int angle = 30;
        AutoSearchData searchDataO = new AutoSearchData();
        searchDataO.angle = 70;
        searchDataO.hitRect = 0;
        searchDataO.naviCharFlg = false;
        searchDataO.naviItemFlg = false;
        searchDataO.whatObj = 0;
        searchDataO.hitTapSkill = false;
        searchDataO.hitObjName = string.Empty;
        // With no selected unit the search prefers party units (whatObj 2); otherwise it prefers
        // enemies (whatObj 1).
        var any = (_selectedUnit == null) ? true : false;
        var Pos = new Vector3();
        var tapPoint = _controller.FieldToScreenPoint(_player.transform.FindChild("Locator").position);
        _powerGauge.ApplyTouchBegin(tapPoint);
        SetTapSkillAutoCollider();
        while (angle <= 130) {
            Pos = new Vector3(Mathf.Cos(Mathf.Deg2Rad * (angleCenter - angle)) * power + tapPoint.x, Mathf.Sin(Mathf.Deg2Rad * (angleCenter - angle)) * power + tapPoint.y, 0.0f);
            _powerGauge.ApplyTouchMove(Pos);
            // One frame is yielded so the gauge's Force reflects the new drag position before it
            // is read as launch velocity.
            yield return null;

            Vector2 velocity = _powerGauge.Force;
            int searchPoint = 0;
            int incrimentCount = 0;
            while (searchPoint < 165) {
                float time = searchPointTime * searchPoint;
                float x = locus.x + velocity.x * time;
                // Projectile position at time t, with an extra 0.05·t² drop on top of gravity; at
                // t = 1 that drop is 0.05 below the plain arc.
                float y = locus.y + velocity.y * time + gravity * 0.5f * time * time - 0.05f * time * time;
                Regex regExp;
                Vector2 sphere = new Vector2(x, y);
                // Six probe points around each sample; only the field check uses all of them, and
                // the target checks use index 4, half a unit ahead of the sample.
                Vector2[] points = {
                   new Vector2(sphere.x + 0.5f,sphere.y + 0.5f),
                   new Vector2(sphere.x + 0.5f,sphere.y - 0.5f),
                   new Vector2(sphere.x - 0.5f,sphere.y + 0.5f),
                   new Vector2(sphere.x - 0.5f,sphere.y),
                   new Vector2(sphere.x + 0.5f,sphere.y),
                   new Vector2(sphere.x,sphere.y + 0.35f)
                };
                var searchData = new AutoSearchData();
                searchData.naviCharFlg = false;
                searchData.naviItemFlg = true;
                searchData.whatObj = 0;
                searchData.breakFlg = false;
                searchData.hitPosition = new Vector3(0, 0, 0);
                searchData.hitRect = 0;
                searchData.hitTapSkill = false;
                searchData.hitObjName = string.Empty;
                // A field hit above any probe point within _uiScale ends this arc, since the ball
                // would be stopped there.
                for (var i = 0; i < points.Length; ++i) {
                    var hit = Physics2D.Raycast(points[i], Vector2.up, _uiScale, GameHelper.FieldLayerMask);
                    if (hit.collider != null) {
                        searchData.breakFlg = true;
                        break;
                    }
                }
                if (searchData.breakFlg) {
                    break;
                }
                if (!searchData.breakFlg) {
                    int point = 4;
                    if (!searchData.breakFlg) {
                        var hit = Physics2D.Raycast(points[point], Vector2.up, _uiScale, GameHelper.RaycastLayerMask);
                        // Party units are matched by a grandparent name starting with "Party". If
                        // SkillGapField is true for the hit, the arc ends instead of counting it.
                        if (any) {
                            if (hit.collider != null) {
                                regExp = new Regex("^Party");
                                if (regExp.IsMatch(hit.collider.transform.parent.parent.name)) {
                                    if (!SkillGapField(sphere, hit.collider.transform.position)) {
                                        searchData.hitPosition = hit.collider.transform.position;
                                        if (any) {
                                            searchData.naviCharFlg = true;
                                        }
                                        searchData.whatObj = 2;
                                        searchData.hitTapSkill = true;
                                        searchData.hitRect++;
                                        searchData.hitObjName = hit.transform.name;
                                    }
                                    else {
                                        searchData.breakFlg = true;
                                    }
                                }
                            }
                        }
                    }
                    // The party-layer probe is skipped when both the best result and this sample
                    // are already tap-skill party hits.
                    if (searchDataO.hitTapSkill && searchDataO.whatObj == 2 && searchData.hitTapSkill && searchData.whatObj == 2) {

                    }
                    else {
                        if (!searchData.breakFlg) {
                            var hit = Physics2D.Raycast(points[point], Vector2.up, _uiScale, GameHelper.PartyLayerMask);
                            if (hit.collider != null) {
                                if (hit.collider.transform.name == "Collision") {
                                    regExp = new Regex("^Party");
                                    if (regExp.IsMatch(hit.collider.transform.parent.name)) {
                                        searchData.hitPosition = hit.collider.transform.position;
                                        if (any)
                                        {
                                            searchData.naviCharFlg = true;
                                        }
                                        searchData.whatObj = 2;
                                        searchData.hitRect++;
                                        searchData.hitObjName = hit.transform.name;
                                    }
                                }
                            }
                        }
                    }
                    // The enemy tap-skill probe runs only when a unit is selected and the best
                    // result is not a party hit.
                    if (!any) {
                        if (!searchDataO.naviCharFlg) {
                            var hit = Physics2D.Raycast(points[point], Vector2.up, _uiScale, GameHelper.RaycastLayerMask);
                            if (hit.collider != null) {
                                regExp = new Regex("^Enemy");
                                if (regExp.IsMatch(hit.collider.transform.parent.parent.name)) {
                                    if (!SkillGapField(sphere, hit.collider.transform.position)) {
                                        searchData.hitPosition = hit.collider.transform.position;
                                        searchData.whatObj = 1;
                                        searchData.hitTapSkill = true;
                                        searchData.hitRect++;
                                        searchData.hitObjName = hit.transform.name;
                                    }
                                    else {
                                        searchData.breakFlg = true;
                                    }
                                }
                            }
                        }
                    }
                    // The enemy-layer probe is skipped once a tap-skill enemy hit exists in either
                    // the best result or this sample. Unlike the probe above, it also runs when no
                    // unit is selected.
                    if ((searchDataO.hitTapSkill && searchDataO.whatObj == 1) || (searchData.hitTapSkill && searchData.whatObj == 1)) {

                    }
                    else {
                        if (!searchData.breakFlg) {
                            if (!searchDataO.naviCharFlg) {
                                var hit = Physics2D.Raycast(points[point], Vector2.up, _uiScale, GameHelper.EnemyLayerMask);
                                if (hit.collider != null) {
                                    if (hit.collider.transform.name == "Collision") {
                                        regExp = new Regex("^Enemy");
                                        if (regExp.IsMatch(hit.collider.transform.parent.name)) {
                                            searchData.hitPosition = hit.collider.transform.position;
                                            searchData.whatObj = 1;
                                            searchData.hitRect++;
                                            searchData.hitObjName = hit.transform.name;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (!searchData.breakFlg) {

                        // Once a best result of the preferred kind exists, no later arc replaces
                        // it. A party best with an enemy sample ends the arc, and so does losing a
                        // tap-skill hit.
                        if (searchData.whatObj != 0) {
                            if (any) {
                                if (searchDataO.whatObj == 2 && searchData.whatObj == 1) {
                                    searchData.breakFlg = true;
                                    break;
                                }
                                else if (searchDataO.hitTapSkill && !searchData.hitTapSkill) {
                                    break;
                                }
                                else {
                                    if (searchDataO.whatObj == 2) {
                                        searchData.breakFlg = true;
                                        break;
                                    }
                                }
                            }
                            else {
                                if (searchDataO.whatObj == 1 && searchData.whatObj == 2) {
                                    searchData.breakFlg = true;
                                    break;
                                }
                                else if (searchDataO.hitTapSkill && !searchData.hitTapSkill) {
                                    break;
                                }
                                else {
                                    if (searchDataO.whatObj == 1) {
                                        searchData.breakFlg = true;
                                        break;
                                    }
                                }
                            }

                            if (searchDataO.naviCharFlg && !searchData.naviCharFlg) {
                                break;
                            }
                            if (searchDataO.naviItemFlg && !searchData.naviItemFlg) {
                                break;
                            }

                            // The sample becomes the new best, recorded with the current angle;
                            // the sweep keeps going, so a later qualifying angle can overwrite it.
                            searchDataO.hitRect = searchData.hitRect;
                            searchDataO.angle = angle;
                            searchDataO.naviItemFlg = searchData.naviItemFlg;
                            searchDataO.naviCharFlg = searchData.naviCharFlg;
                            searchDataO.whatObj = searchData.whatObj;
                            searchDataO.hitPosition = searchData.hitPosition;
                            searchDataO.hitTapSkill = searchData.hitTapSkill;
                            searchDataO.hitObjName = searchData.hitObjName;
                            // A hit of the preferred kind ends this arc, since samples further
                            // along cannot improve on it.
                            if (any) {
                                if (searchData.whatObj == 2) {
                                    searchData.breakFlg = true;
                                    break;
                                }
                            }
                            else {
                                if (searchData.whatObj == 1) {
                                    searchData.breakFlg = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (searchData.breakFlg) {
                        break;
                    }
                    if (incrimentCount != searchPoint / 1000) {
                        incrimentCount++;
                        yield return null;
                    }
                }
                searchPoint++;
            }
            angle++;
        }

        GameHelper.Log("Angle     :" + searchDataO.angle + "\nWhatObj   :" + searchDataO.whatObj + "\nhitPositon:" + searchDataO.hitPosition + "\nhitObj    :" + searchDataO.hitObjName);

        // The gauge is set to the best angle; if nothing was ever recorded, angle stays 70 and the
        // aim is 200 degrees.
        Pos = new Vector3(Mathf.Cos(Mathf.Deg2Rad * (angleCenter - searchDataO.angle)) * power + tapPoint.x, Mathf.Sin(Mathf.Deg2Rad * (angleCenter - searchDataO.angle)) * power + tapPoint.y, 0.0f);
        _powerGauge.ApplyTouchMove(Pos);
        _player.ApplyRequestSequence("Pull");

        callback(true);
    }

}
