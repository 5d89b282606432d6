/*
 * Runs the player's part of a battle turn as state handlers on a StateStack. The handlers cover
 * booting the stage and party, the entry and camera moves, the idle input loop, swipe and pinch
 * camera control, pulling to aim, and the ball throw. Each handler returns Yield in most cases and
 * Continue right after handing over, and moves on through Pull, Swap or Push on State. Click
 * callbacks only set flags such as _isTapClicked, which the handlers read on later frames. Ball
 * trail objects live in _locusCur while a throw is in flight and move to _locusBef when it ends.
 */
using Dalledex.Battle;
using Dalledex.Engine;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Stage;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public partial class SceneBattle : SceneDalledexBase,
	ContinueMissionListener.IEventListener,
	EndMissionListener.IEventListener,
	GetTestMonsterListener.IEventListener,
	TutorialListener.IEventListener,
	IGetItemListener
{
	/// <summary>
	/// Releases every trail object in both lists. The current ones are merged into _locusBef first,
	/// so one loop covers both and both lists end empty.
	/// </summary>
	private void LocusClear_()
	{
		_locusBef.AddRange(_locusCur);
		_locusCur.Clear();
		foreach (var item in _locusBef)
		{
			LocusRelease_(item);
		}
		_locusBef.Clear();
	}

	/// <summary>
	/// Releases only the older trail, then makes the current trail the older one, so one finished
	/// trail stays held until the next swap. For example, after throws A and B have each ended, A's
	/// objects are released and B's are kept in _locusBef.
	/// </summary>
	private void LocusSwap_()
	{
		foreach (var item in _locusBef)
		{
			LocusRelease_(item);
		}
		_locusBef.Clear();
		_locusBef.AddRange(_locusCur);
		_locusCur.Clear();
	}

	/// <summary>
	/// Takes a trail object from LocusFactory_ and places it at the parent's world x and y with z
	/// forced to 1. It goes under _goLocusRoot and is recorded in _locusCur so a later swap or
	/// clear can release it.
	/// </summary>
	private GameObject LocusSpawn_(GameObject parent)
	{
		GameObject goLocus = LocusFactory_();
		Vector3 position = parent.transform.position;
		position.z = 1f;
		goLocus.transform.parent = _goLocusRoot.transform;
		goLocus.transform.position = position;
		_locusCur.Add(goLocus);
		return goLocus;
	}

	/// <summary>
	/// Each tweener in the group is rewound, enabled and played forward, so a repeated call always
	/// replays from the beginning.
	/// </summary>
	public void PlayTween(int group)
	{
		foreach (UITweener tweener in _tweeners)
		{
			if (tweener.tweenGroup == group)
			{
				tweener.ResetToBeginning();
				tweener.enabled = true;
				tweener.PlayForward();
			}
		}
	}

	/// <summary>
	/// Unlike PlayTween, this rewinds only when reset is true. By default a tween that is part-way
	/// continues from where it is.
	/// </summary>
	public void PlayTweenWithTagId(string tagId, bool reset = false)
	{
		foreach (UITweener tweener in _tweeners)
		{
			if (tweener.tweenTagId == tagId)
			{
				if (reset)
				{
					tweener.ResetToBeginning();
				}
				tweener.enabled = true;
				tweener.PlayForward();
			}
		}
	}

	/// <summary>
	/// Taps are ignored in auto battle. StateThrow_ acts on this flag only while _isTapEnabled is
	/// set.
	/// </summary>
	public void OnTapClicked_()
	{
		if (!_isAutoBattle)
		{
			_isTapClicked = true;
		}
	}

	/// <summary>
	/// A click registers only while _isPauseEnabled is true; StateIdle_ and StateThrow_ set that
	/// flag on every call.
	/// </summary>
	public void OnPauseClicked_()
	{
		_isPauseClicked = _isPauseEnabled;
	}

	/// <summary>
	/// Same rule as OnPauseClicked_: the click is dropped unless pausing is enabled.
	/// </summary>
	public void OnCloseClicked_()
	{
		_isPauseClicked = _isPauseEnabled;
	}

	public void OnRetireClicked_()
	{
		_isRetireClicked = true;
	}

	/// <summary>
	/// Runs once and pulls itself. It sorts the wave objects, splits stage parts into wave-bound
	/// and shared sets, spawns the hidden player and navi ball, builds party units for up to six
	/// mission slots, and sets the turn display.
	/// </summary>
	private StateStack.Result StateBoot_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		_assetsPool.Refresh(null);
		_lockOnUI.gameObject.SetActive(true);
		_lockOnUI.SetActive(false);
		RegexOptions options = RegexOptions.None;
		// IsMatch is not anchored, so any name containing "Wave" and two digits matches, for
		// example "Wave01" or "BigWave02x".
		Regex waveRegex = new Regex("Wave\\d{2}", options);
		_waveObjects = this.StageObjects.FindAll((GameObject item) =>
		{
			bool flag = true;
			return waveRegex.IsMatch(item.name) == flag;
		});
		// Wave names use two zero-padded digits, so name order gives wave order: "Wave02" sorts
		// before "Wave10".
		_waveObjects.Sort((GameObject a, GameObject b) =>
		{
			return string.Compare(a.name, b.name);
		});
		// "{0:00}" pads the wave number to the same form, so wave 3 looks up "Wave03".
		this.WaveSetVisible_(string.Format("Wave{0:00}", _controller.WaveNo));
		// This starts with every stage object that has PLStageParts. The loop below moves those
		// found under a wave object into _wavesParts, leaving only parts not bound to a wave.
		_stageParts = this.StageObjects.FindAll((GameObject item) =>
		{
			return item.GetComponent<PLStageParts>() != null;
		});
		foreach (GameObject wave in _waveObjects)
		{
			List<GameObject> stageParts = GameHelper.CollectGameObjects(wave).FindAll((GameObject item) =>
			{
				// The component is turned into a bool by UnityEngine.Object's implicit conversion,
				// true only when it exists.
				return item.GetComponent<PLStageParts>();
			});
			foreach (GameObject parts in stageParts)
			{
				_wavesParts.Add(parts);
				_stageParts.Remove(parts);
			}
		}
		StagePartsShow_(_controller.WaveNo);
		WavesPartsShow_(_controller.WaveNo);
		UnityEngine.Object playerPrefab = _assetsPool.GetMonsterPrefab("M9800_0_r0");
		GameObject goPlayer = UnityEngine.Object.Instantiate(playerPrefab) as GameObject;
		goPlayer.name = "Player";
		_player = goPlayer.GetComponent<PLBtlUnit>();
		_player.IsAlive = true;
		_player.IsSpawned = true;
		_player.IsActive = true;
		GameObject goLocator = _player.FindObject("Locator");
		_camera.PlayerObject = goPlayer;
		_powerGauge.Locator = goLocator;
		_guideUI.Locator = goLocator;
		// The player stays inactive until phase 1 of StatePlayerEntry_ enables it.
		goPlayer.gameObject.SetActive(value: false);
		UnityEngine.Object naviBallPrefab = _assetsPool.GetMonsterPrefab("M0000_0_r0");
		GameObject goNaviBall = UnityEngine.Object.Instantiate(naviBallPrefab) as GameObject;
		goNaviBall.name = "NaviBall";
		_autoCollider = goNaviBall.GetComponent<PLBtlUnit>();
		// The navi ball hangs under the player's Locator so it follows the player while hidden.
		goNaviBall.transform.parent = goLocator.transform;
		goNaviBall.SetActive(value: false);
		// Empty slots and missing prefabs are skipped, but the slot number is kept. If slot 2 is
		// empty, slot 3 still becomes "Party04" with PartyIcon3 and UnitIndex 3.
		for (int i = 0; i < 6; i++)
		{
			Monster monster = Director.GameData.GetMissionMonsterAt(i);
			if (monster == null)
			{
				continue;
			}
			GameObject monsterPrefab = _assetsPool.GetMonsterPrefab(monster.MonsterModelId);
			if (monsterPrefab == null)
			{
				continue;
			}
			GameObject goMonster = UnityEngine.Object.Instantiate(monsterPrefab) as GameObject;
			PLBtlUnit unit = goMonster.GetComponent<PLBtlUnit>();
			goMonster.transform.parent = _goUnits.transform;
			GameObject goIcon = _goLayoutCB.transform.Find("PartyIconRoot/PartyIcon" + i).gameObject;
			BattlePartyIcon partyIcon = goIcon.GetComponent<BattlePartyIcon>();
			goMonster.name = string.Format("Party{0:00}", 1 + i);
			// Start x is random between 1 and 20 in _goUnits' local space, at height 5.
			goMonster.transform.localPosition = new Vector3(UnityEngine.Random.Range(1f, 20f), 5f, 0f);
			partyIcon.SetSprite(GetMonsterIcon(monster.MonsterModelId));
			partyIcon.Trigger("Entry", 0.05f * i);
			unit.UnitType = PLObject.UnitTypes.Monster;
			unit.UnitGroup = PLObject.UnitGroups.Party;
			unit.IsStandalone = false;
			unit.UnitIndex = i;
			unit.MonsterData = monster;
			unit.IconObject = goIcon;
			unit.IsAlive = true;
			unit.SetupParam(_controller);
			unit.KeyChain = false;
			unit.ReqChain = false;
			unit.CanChain = true;
			partyIcon.OwnerUnit = unit;
			_controller.AttachLifeGauge(unit);
			_controller.ApplyPartyAdd(unit);
		}
		// With more than one party unit, the last one in PartyUnits becomes the assistant; a lone
		// unit never does.
		List<PLBtlUnit> partyUnits = PartyUnits;
		if (partyUnits.Count > 1)
		{
			partyUnits[partyUnits.Count - 1].IsAssistant = true;
		}
		_selectedUnit = SelectAnyPartyUnit(0, reset: true);
		StageInfo missionStageInfo = Director.GameData.GetMissionStageInfo();
		// The shown turn is Turn capped at the stage's TurnNum, minus one, floored at zero. Turn 1
		// shows 0; Turn 12 with TurnNum 10 shows 9.
		int shownTurn = _controller.Turn;
		if (shownTurn > (int)missionStageInfo.TurnNum)
		{
			shownTurn = (int)missionStageInfo.TurnNum;
		}
		shownTurn--;
		if (shownTurn < 0)
		{
			shownTurn = 0;
		}
		_turnUI.Value = shownTurn;
		SetPartyIconState("Stay", "Stay", cursor: false);
		SetPartyIconTrue();
		State.Pull();
		return result;
	}

	/// <summary>
	/// The first call hides the player, plays "BaseEnter", turns on all life gauges and pushes a
	/// 0.5 s wait. On later calls, phase 0 starts the pause UI and the player's entry sequence, and
	/// phase 1 shows the player and pulls this state.
	/// </summary>
	private StateStack.Result StatePlayerEntry_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			_player.gameObject.SetActive(value: false);
			PlayTweenWithTagId("BaseEnter");
			foreach (PLBtlUnit unit in Units)
			{
				unit.IsLifeGauge = true;
			}
			PushStateWaitForDeltaSeconds(0.5f);
			return result;
		}
		if (State.Phase == 0)
		{
			_challengeUI.ApplyWaveInit();
			PlayTweenWithTagId("PauseEnter");
			SetPartyIconState("Home", "Home", cursor: false);
			_player.ApplyRequestSequence(PLObjUnit.SkillEnter);
			State.Phase++;
		}
		else if (State.Phase == 1)
		{
			_player.gameObject.SetActive(value: true);
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// The first call puts the camera in auto mode aimed at the party and pushes a 0.675 s wait.
	/// The next call pulls this state and then pushes another 1 s wait, so that wait runs after
	/// this state is gone.
	/// </summary>
	private StateStack.Result StateCameraFocus_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			_camera.ApplyAutoMode();
			_camera.TimeWeight = 2f;
			_camera.EnemyBounds = CalcValidBounds(null);
			_camera.SwitchToParty();
			PushStateWaitForDeltaSeconds(0.675f);
		}
		else
		{
			State.Pull();
			PushStateWaitForDeltaSeconds(1f);
		}
		return result;
	}

	/// <summary>
	/// Targets the player with the controller's party offset. The high TimeWeight and low zoom and
	/// move weights are set once and then held for a 0.75 s wait.
	/// </summary>
	private StateStack.Result StatePartyFocus_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			_camera.ApplyTargetMode(_player.gameObject, _controller.PartyCameraOffset);
			_camera.IgnorePinch = false;
			_camera.TimeWeight = 120f;
			_camera.ZoomWeight = 0.15f;
			_camera.MoveWeight = 0.1f;
			_camera.EnemyBounds = CalcValidBounds(null);
			_camera.SwitchToParty();
			PushStateWaitForDeltaSeconds(0.75f);
		}
		else
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// Counts down its own 1 s on State.Timer with Director.DeltaTime instead of pushing a wait
	/// state.
	/// </summary>
	private StateStack.Result StateEnemyFocus_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			_camera.ApplyScrollMode();
			_camera.TimeWeight = 1f;
			_camera.ZoomWeight = 1f;
			_camera.MoveWeight = 1f;
			_camera.EnemyBounds = CalcValidBounds(null);
			_camera.SwipeT = 1f;
			_camera.SwitchToEnemy();
			State.Timer = 1f;
			return result;
		}
		State.Timer -= Director.DeltaTime;
		if (State.Timer <= 0f)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// Pulls itself and returns Continue on the same call. The turn animation only plays outside
	/// the tutorial, and its completion callback is empty, so nothing waits on it.
	/// </summary>
	private StateStack.Result StateTurnNotice_()
	{
		StateStack.Result result = StateStack.Result.Continue;
		if (!_controller.IsTutorial && State.Begin)
		{
			_turnUI.ApplyAction(delegate
			{
			});
		}
		State.Pull();
		return result;
	}

	/// <summary>
	/// Checks input each frame in this order: tutorial, auto toggle, two touches, a press on the
	/// power gauge, a tap on a throwable party icon, then a drag while PinchScale is below 1. If
	/// none fires, the camera adsorbs and lock-on is enabled.
	/// </summary>
	private StateStack.Result StateIdle_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		_isPauseEnabled = true;
		if (_isTutorial)
		{
			State.Swap(StateTutorialRoot_);
			return StateStack.Result.Continue;
		}
		if (State.Begin)
		{
			MultiTouch = true;
			_autoTimeScale = 1f;
			_camera.ApplyScrollMode();
			_camera.EnemyBounds = CalcValidBounds(null);
			_powerGauge.ApplyModeIdle();
			if (_camera.IsPartySide)
			{
				SetPartyIconState("Select", "Home", cursor: true);
			}
			else
			{
				SetPartyIconState("Stay", "Stay", cursor: false);
			}
			if (_nowWeakPoint != null)
			{
				_nowWeakPoint.SetActive(value: true);
			}
			_goUITap.SetActive(value: false);
			_goUIBall.SetActive(value: true);
		}
		// Auto mode is read again from the toggle on every idle frame, so a change takes effect on
		// the next idle call.
		_isAutoBattle = _isAutoToggle;
		if (_isAutoBattle)
		{
			State.Swap(StateAutoBattle_);
			return StateStack.Result.Continue;
		}
		// The starting touches are stored so StatePinch_ can compare the current spread against
		// them.
		if (Input.touchCount >= 2)
		{
			_isPinched = true;
			_pinch0 = Input.GetTouch(0);
			_pinch1 = Input.GetTouch(1);
			State.Swap(StatePinch_);
			return result;
		}
		if (IsMouseHold)
		{
			Vector2 mousePos = MousePosition;
			if (_powerGauge.QueryTouchBegin(mousePos))
			{
				_powerGauge.ApplyTouchBegin(mousePos);
				_camera.GoodsBounds = CalcGoodsBounds();
				State.Swap(StatePull_);
				return StateStack.Result.Continue;
			}
		}
		if (IsMouseDown)
		{
			Vector2 statePoint = ScreenToStatePoint(MousePosition);
			// Casts upward from the converted point with _uiScale as the distance, only against
			// the UI layer.
			RaycastHit2D raycastHit2D = Physics2D.Raycast(statePoint, Vector2.up, _uiScale, GameHelper.UILayerMask);
			if (raycastHit2D.collider != null)
			{
				GameObject goHit = raycastHit2D.collider.gameObject;
				BattlePartyIcon battlePartyIcon = GameHelper.UpstreamBehaviour(goHit) as BattlePartyIcon;
				// The icon's unit must be able to throw and the selection must succeed. Push keeps
				// idle underneath StateBallNext_.
				if (battlePartyIcon != null && battlePartyIcon.OwnerUnit != null && battlePartyIcon.OwnerUnit.CanThrow && SelectPartyUnitWithIndex(battlePartyIcon.Index))
				{
					State.Push(StateBallNext_);
					return StateStack.Result.Continue;
				}
			}
		}
		if (_isDragged && _camera.PinchScale < 1f)
		{
			_dragBegin = MousePosition;
			_dragPoint = _dragBegin;
			_dragDelta = Vector3.zero;
			State.Swap(StateSwipe_);
			return result;
		}
		_camera.Adsorption();
		_lockOnEnabled = true;
		return result;
	}

	/// <summary>
	/// While the pointer is held, the camera's SwipeOffset x moves opposite to the finger's
	/// world-space motion, so the view tracks the finger. On release, the side is chosen from
	/// _dragDelta, which holds only the last frame's motion.
	/// </summary>
	private StateStack.Result StateSwipe_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			SetPartyIconState("Stay", "Stay", cursor: false);
			MultiTouch = false;
		}
		if (!IsMouseHold)
		{
			// A flick whose radius exceeds 0.375 picks a side by direction: rightward goes to the
			// party and leftward to the enemy. A smaller motion toggles the current side.
			float dragRadius = ScreenToRadius_(new Vector3(_dragDelta.x, 0f, 0f));
			if (dragRadius > 0.375f)
			{
				if (_dragDelta.x > 0f)
				{
					_camera.SwitchToParty();
				}
				else
				{
					_camera.SwitchToEnemy();
				}
			}
			else
			{
				_camera.SwitchSide();
			}
			State.Swap(StateIdle_);
			return result;
		}
		Vector3 mousePos = MousePosition;
		Vector3 swipeOffset = _camera.SwipeOffset;
		if (_isDragged)
		{
			_dragDelta = mousePos - _dragPoint;
		}
		Vector2 prevWorldPoint = ScreenToWorldPoint(_dragPoint);
		Vector2 curWorldPoint = ScreenToWorldPoint(mousePos);
		swipeOffset.x -= curWorldPoint.x - prevWorldPoint.x;
		_dragPoint = mousePos;
		_camera.SwipeOffset = swipeOffset;
		return result;
	}

	/// <summary>
	/// _pinchScale is captured once at the start, so each gesture can only move PinchScale one way.
	/// From 1, a ratio rise of more than 0.05 sets it to 0; for example, 0.30 to 0.36 gives 0.06.
	/// From 0, a fall of more than 0.05 switches to the party and sets it to 1. Any other starting
	/// scale does nothing.
	/// </summary>
	private StateStack.Result StatePinch_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			_pinchScale = _camera.PinchScale;
		}
		if (!_isPinched || Input.touchCount < 2)
		{
			State.Swap(StateIdle_);
			return result;
		}
		Touch touch = Input.GetTouch(0);
		Touch touch2 = Input.GetTouch(1);
		float startRatio = ScreenToRatio_(_pinch0.position, _pinch1.position);
		float ratio = ScreenToRatio_(touch.position, touch2.position);
		if (Mathf.Approximately(_pinchScale, 1f))
		{
			if (ratio - startRatio > 0.05f)
			{
				_camera.PinchScale = 0f;
			}
		}
		else if (Mathf.Approximately(_pinchScale, 0f) && startRatio - ratio > 0.05f)
		{
			_camera.SwitchToParty();
			_camera.PinchScale = 1f;
		}
		return result;
	}

	/// <summary>
	/// Phase 0 waits for the drag to enable pulling on the gauge. Phase 1 tracks the pull and
	/// throws on release. Phase 91 cancels back to idle.
	/// </summary>
	private StateStack.Result StatePull_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			MultiTouch = false;
			_camera.ApplyPullMode(0f);
		}
		if (State.Phase == 0)
		{
			if (_isAutoBattle)
			{
				// In auto battle, the throw uses the gauge's current force straight away, skipping
				// the pull.
				_throwForce = _powerGauge.Force * _controller.BallMass;
				State.Swap(StateThrow_);
				return result;
			}
			if (!IsMouseHold)
			{
				State.Phase = 91;
				return result;
			}
			Vector2 mousePos = MousePosition;
			if (_powerGauge.ApplyTouchMove(mousePos) && _powerGauge.PullEnabled)
			{
				Director.SoundManager.Play("se_throw_ready", 1f);
				_player.ApplyRequestSequence(PLBtlUnit.SkillPull);
				SetPartyIconPullState("Select", "Stay", cursor: true);
				// Force times BallMass becomes the impulse that StateThrow_ applies.
				_pullKeepForce = _powerGauge.Force * _controller.BallMass;
				_pullKeepValue = 0f;
				_throwForce = Vector2.zero;
				State.Phase = 1;
			}
		}
		else if (State.Phase == 1)
		{
			if (IsMouseHold)
			{
				Vector2 mousePos = MousePosition;
				if (_powerGauge.ApplyTouchMove(mousePos))
				{
					float ratio = _powerGauge.Ratio;
					// State.Count makes the maximum sound play once per pull, the first time the
					// ratio passes 0.95.
					if (State.Count == 0 && ratio > 0.95f)
					{
						Director.SoundManager.Play("se_throw_maximum", 1f);
						State.Count = 1;
					}
					_camera.ArrowScale = _powerGauge.Ratio;
					_throwForce = _powerGauge.Force * _controller.BallMass;
					// While the force stays within 0.005 of the held value, _pullKeepValue climbs
					// 0.1 per frame up to 1. Otherwise it drops 0.2, and the held force is lerped
					// from the current force toward the held one by PullCurve at that value. A
					// curve value of 0 makes it equal the current force.
					float magnitude = (_pullKeepForce - _throwForce).magnitude;
					if (magnitude < 0.005f)
					{
						_pullKeepValue = Mathf.Clamp01(_pullKeepValue + 0.1f);
					}
					else
					{
						_pullKeepValue = Mathf.Clamp01(_pullKeepValue - 0.2f);
						_pullKeepForce = Vector2.Lerp(_throwForce, _pullKeepForce, _controller.PullCurve.Evaluate(_pullKeepValue));
					}
					// The player tilts by a quarter of the gauge angle, so 40 degrees gives 10.
					Vector3 localEulerAngles = new Vector3(0f, 0f, _powerGauge.Angle * 0.25f);
					_player.OffsetObject.transform.localEulerAngles = localEulerAngles;
				}
				else
				{
					State.Phase = 91;
				}
			}
			else if (_powerGauge.Length > float.Epsilon)
			{
				_throwForce = _pullKeepForce;
				State.Swap(StateThrow_);
			}
			else
			{
				State.Phase = 91;
			}
		}
		else if (State.Phase == 91)
		{
			// Restores the camera, gauge, player pose and icons, then swaps to idle with a 0.25 s
			// wait pushed over it.
			_camera.ApplyPushMode();
			_powerGauge.ApplyModeIdle();
			_player.ApplyRequestSequence(PLObjUnit.SkillIdle);
			_player.OffsetObject.transform.localEulerAngles = Vector3.zero;
			SetPartyIconState("Select", "Home", cursor: true);
			State.Swap(StateIdle_);
			PushStateWaitForDeltaSeconds(0.25f);
		}
		return result;
	}

	/// <summary>
	/// In phase 0, the release sound and attack sequence start at 0.75 s and the ball launches at
	/// 0.82 s. Phases 1 and 2 are flight, phase 3 follows a hit. The throw ends when the ball has
	/// rested for 1 s, when _spawnTimeOut runs out, or on a tap.
	/// </summary>
	private StateStack.Result StateThrow_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		_isPauseEnabled = true;
		if (State.Begin)
		{
			SetPartyIconState("Stay", "Stay", cursor: false);
			_iconSlideUI.ApplyStartSlide(_selectedUnit);
			_selectInfo.SlideHide();
			SetPartyIconFalse();
			_isTapEnabled = true;
			_landingTime = 0f;
			// Sixty seconds bounds the flight; each kind of contact below sets a shorter timeout.
			_spawnTimeOut = 60f;
			_locusTimer = 0f;
			_powerGauge.ApplyModeIdle();
			_camera.ApplyPushMode();
			_camera.IgnorePinch = true;
			_camera.TimeWeight = 8f;
			_goUITap.SetActive(value: true);
			if (!_controller.IsTutorial)
			{
				_turnUI.ApplyLeaveAction(delegate
				{
				});
			}
		}
		float deltaTime = Director.DeltaTime;
		if (State.Phase == 0)
		{
			State.Timer += deltaTime;
			if (State.Count == 0)
			{
				if (State.Timer >= 0.75f)
				{
					Director.SoundManager.Play("se_throw_release", 1f);
					_player.ApplyRequestSequence(PLBtlUnit.SkillAttack);
					State.Count = 1;
				}
			}
			else if (State.Count == 1 && State.Timer >= 0.82f)
			{
				int element = 0;
				if (_selectedUnit != null)
				{
					element = _selectedUnit.Element;
				}
				MakeBall_(element);
				_goUIBall.SetActive(value: false);
				// Velocity is zeroed first so the throw impulse alone sets the launch velocity.
				_ball.MulVelocity(0f);
				_ball.AddForce(_throwForce, ForceMode2D.Impulse);
				Vector3 offset2 = new Vector3(_camera.OrthoWidth / 3f, 0f, 0f);
				_camera.ApplyThrowMode(_ball.gameObject, offset2);
				State.Phase++;
				State.Timer = 0f;
				State.Count = 0;
			}
		}
		else if (State.Phase == 1 || State.Phase == 2)
		{
			// The masks are tried in order: 61440 (bits 12–15), whose contacts are tested with
			// IsPartyMonster, then 3840 (bits 8–11), tested with IsEnemyMonster, then 15 (bits
			// 0–3).
			uint mask = 61440u;
			if (_ball.CollisionCheckCurrent(mask))
			{
				// A hit moves the ball to StrayLayer and sets phase 3, so these checks stop for
				// this throw. Every party contact gets a chain sequence.
				_ball.PhysicsLayer = GameHelper.StrayLayer;
				foreach (ContactPoint2D item in _contacts)
				{
					if ((GameHelper.UpstreamBehaviour(item.collider.gameObject) as PLBtlUnit).IsPartyMonster)
					{
						_ball.AttachContactSequence(item.point, PLBtlUnit.SkillChain);
					}
				}
				_ball.MulVelocity(0f);
				_ball.AddForce(Vector2.up * 0.1f, ForceMode2D.Impulse);
				_isTapEnabled = false;
				_spawnTimeOut = 0.25f;
				State.Phase = 3;
			}
			else
			{
				mask = 3840u;
				if (_ball.CollisionCheckCurrent(mask))
				{
					_ball.PhysicsLayer = GameHelper.StrayLayer;
					foreach (ContactPoint2D item2 in _contacts)
					{
						// Only the first enemy contact gets an attack sequence.
						if ((GameHelper.UpstreamBehaviour(item2.collider.gameObject) as PLBtlUnit).IsEnemyMonster)
						{
							_ball.AttachContactSequence(item2.point, PLBtlUnit.SkillAttack);
							break;
						}
					}
					_ball.MulVelocity(0.375f);
					_ball.AddForce(new Vector2(-0.075f, 0.075f), ForceMode2D.Impulse);
					_isTapEnabled = false;
					_spawnTimeOut = 1f;
					_camera.ApplyAutoMode();
					State.Phase = 3;
				}
				else
				{
					mask = 15u;
					// Bits 0–3 count only in phase 1. The first such contact moves to phase 2 with
					// a 10 s timeout, damping the ball if it is landing.
					if (_ball.CollisionCheckCurrent(mask) && State.Phase == 1)
					{
						if (_ball.IsLanding)
						{
							_ball.MulVelocity(0.5f);
							_ball.AddForce(Vector2.up * 0.1f, ForceMode2D.Impulse);
						}
						_spawnTimeOut = 10f;
						_camera.ApplyAutoMode();
						State.Phase = 2;
					}
				}
			}
		}
		else if (State.Phase == 3 && IsChain_())
		{
			State.Push(StateChain_);
			return StateStack.Result.Continue;
		}
		if (State.Phase >= 1)
		{
			_camera.EnemyBounds = CalcValidBounds(_ball);
			// A trail object is added every 0.075 s, only in phase 1 and while the ball is not
			// paused.
			if (State.Phase == 1 && _ball != null && !_ball.IsPaused)
			{
				_locusTimer -= Director.DeltaTime;
				if (_locusTimer < float.Epsilon)
				{
					LocusSpawn_(_ball.gameObject);
					_locusTimer += 0.075f;
				}
			}
			AutoTapSkill();
			if (!_ball.IsPaused)
			{
				Vector2 velocity = _ball.rigidbody2D.velocity;
				Vector3 localEulerAngles = _ball.ImageObject.transform.localEulerAngles;
				// The image spins 5 degrees per unit of x velocity each frame; vx 2 turns it by
				// −10 degrees.
				localEulerAngles.z -= velocity.x * 5f;
				_ball.ImageObject.transform.localEulerAngles = localEulerAngles;
			}
			if (_spawnTimeOut > 0f)
			{
				_spawnTimeOut -= deltaTime;
			}
			// _landingTime only grows while the ball is landing and moves less than 0.02 per
			// frame. Any larger move or leaving the ground resets it.
			_landingTime += deltaTime;
			if ((_ball.transform.position - _lastPosition).magnitude >= 0.02f)
			{
				_landingTime = 0f;
			}
			_lastPosition = _ball.transform.position;
			if (!_ball.IsLanding)
			{
				_landingTime = 0f;
			}
			if (_landingTime >= 1f || _spawnTimeOut <= 0f)
			{
				LocusSwap_();
				if (_selectedUnit != null)
				{
					_selectedUnit.ApplyHuge(_ball.IsHuge);
					_selectedUnit.ApplyGuard(_ball.IsGuard);
					_selectedUnit.IsActive = true;
					_selectedUnit.IsSpawned = true;
					_selectedUnit.KeyChain = false;
					_selectedUnit.ReqChain = false;
					_selectedUnit.CanChain = false;
					_selectedUnit.IsFlipped = false;
					// The unit appears where the ball stopped, facing unflipped with positive x
					// scale. Then the next party unit is selected.
					_selectedUnit.transform.position = _ball.transform.position;
					Vector3 localScale = _selectedUnit.transform.localScale;
					localScale.x = Mathf.Abs(localScale.x);
					_selectedUnit.transform.localScale = localScale;
					_selectedUnit.ApplyRequestSequence(PLObjUnit.SkillEnter);
					_selectedUnit = SelectAnyPartyUnit(_selectedUnit.UnitIndex, reset: false);
				}
				// Idle goes underneath, then the follow-up states are pushed. The last push,
				// StateUnitWait_, sits on top and StateBallNext_ sits lowest above idle.
				State.Swap(StateIdle_);
				State.Push(StateBallNext_);
				State.Push(StateTurnSkill_);
				State.Push(StateTurnNotice_);
				State.Push(StateTurnNext_);
				State.Push(StateGameOverCheck_);
				State.Push(StatePartyFocus_);
				State.Push(StateSaveInterruptTurn_);
				State.Push(StateTurnTerm_);
				State.Push(StateAIFlip_);
				State.Push(StateUnitWait_);
				State.Push(StateAIEnemy_);
				State.Push(StateBossDefeated_);
				State.Push(StateUnitWait_);
				State.Push(StateAIParty_);
				PushStateWaitForDeltaSeconds(1f);
				State.Push(StateUnitWait_);
				// The ball is removed only after its position, size and guard state have been
				// copied to the unit.
				KillBall_();
				_camera.ApplyAutoMode();
				_autoTimeScale = _autoTimeIndex;
			}
			else if (_isTapEnabled && _isTapClicked)
			{
				LocusSwap_();
				_isTapEnabled = false;
				State.Swap(StateIdle_);
				State.Push(StateBallNext_);
				State.Push(StateTurnSkill_);
				State.Push(StateTurnNotice_);
				State.Push(StateTurnNext_);
				State.Push(StateGameOverCheck_);
				State.Push(StatePartyFocus_);
				State.Push(StateSaveInterruptTurn_);
				State.Push(StateTurnTerm_);
				State.Push(StateAIFlip_);
				State.Push(StateUnitWait_);
				State.Push(StateAIEnemy_);
				State.Push(StateBossDefeated_);
				State.Push(StateUnitWait_);
				State.Push(StateAIParty_);
				PushStateWaitForDeltaSeconds(1f);
				State.Push(StateUnitWait_);
				if (_selectedUnit != null)
				{
					_selectedUnit.ApplyHuge(_ball.IsHuge);
					_selectedUnit.ApplyGuard(_ball.IsGuard);
					_selectedUnit.IsActive = true;
					_selectedUnit.IsSpawned = true;
					_selectedUnit.KeyChain = false;
					_selectedUnit.ReqChain = false;
					_selectedUnit.CanChain = false;
					_selectedUnit.IsFlipped = false;
					_selectedUnit.transform.position = _ball.transform.position;
					Vector3 localScale2 = _selectedUnit.transform.localScale;
					localScale2.x = Mathf.Abs(localScale2.x);
					_selectedUnit.transform.localScale = localScale2;
					_selectedUnit.ApplyRequestSequence(PLBtlUnit.SkillTap);
					_selectedUnit = SelectAnyPartyUnit(_selectedUnit.UnitIndex, reset: false);
					KillBall_();
				}
				else
				{
					State.Push(StateNaviTap_);
					result = StateStack.Result.Continue;
				}
				_camera.ApplyAutoMode();
				_autoTimeScale = _autoTimeIndex;
			}
		}
		// Lock-on is allowed only from phase 3 onward.
		if (State.Phase >= 3)
		{
			_lockOnEnabled = true;
		}
		return result;
	}
}
