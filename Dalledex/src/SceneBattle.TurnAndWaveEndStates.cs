/*
 * These handlers run a battle's wave and turn flow on a state stack. The active handler is called
 * once per frame. Handlers do their setup when State.Begin is set, and track progress with
 * State.Phase and State.Timer. Pull removes the current state, Swap replaces it, and Push puts a
 * state on top so it runs first. StateWaveClear_ moves WaveAt forward and runs the StateWaveLeave_
 * slide. It then rebuilds the stack for the next wave in reverse order. Turn states reset units,
 * spawn pickups and choose the boss weak point. Pause, retire, boss entry and stage clear are
 * timed phase sequences.
 */
using UnityEngine;
using Dalledex.Battle;
using Dalledex.Engine;
using Dalledex.Network;
using static gv;

/// <summary>
/// バトルシーンです。
/// </summary>
public partial class SceneBattle : SceneDalledexBase, ContinueMissionListener.IEventListener,
	EndMissionListener.IEventListener, GetTestMonsterListener.IEventListener,
	TutorialListener.IEventListener, Dalledex.Network.DB.IGetItemListener
{
	/// <summary>
	/// ウェーブ切り替えの状態遷移です。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateWaveMovie_()
	{
		var result = StateStack.Result.Continue;
		if (State.Begin)
		{
			// The wave banner is created only on the first call. If the factory returns null, no
			// digits are built, but the state still pops and may still push the tutorial.
			var o = OneShotSSA.Factory(_assetsPool, "sef_wave");
			if (o != null)
			{
				// The index is the digit's value. Entry 0 is also used for a ones digit of zero,
				// through the % 10 below.
				string[] pattern =
					{ "scene_10.png", "scene_01.png", "scene_02.png", "scene_03.png", "scene_04.png",
					  "scene_05.png", "scene_06.png", "scene_07.png", "scene_08.png", "scene_09.png" };
				var goWave = o.gameObject;
				goWave.transform.parent = _goUIRoot.transform;
				goWave.transform.localPosition = Vector3.zero;
				goWave.transform.localScale = new Vector3(_uiScale, _uiScale, 1);
				o.RenderMode = OneShotSSA.RenderModes.Overlay;
				var resCache = Director.EffectResource;
				var goAll = GameHelper.CollectGameObjects(goWave);
				// Digit sprites go under the effect's "font_poppoint" child when it exists,
				// otherwise under the effect root.
				var goFont = goAll.Find(item => { return item.name == "font_poppoint"; });
				if (goFont == null) goFont = goWave;
				var pos = new Vector3(0, 0, -1);
				var no = _controller.WaveNo;
				// Tens digit of the wave number. Wave 12 gives unit 1: the tens sprite sits at x =
				// -20 and the ones sprite moves to x = +20. Wave 7 gives unit 0, so one centred
				// sprite is drawn at x = 0.
				var unit = no / 10;
				// This object is used for the ones digit when there is no tens digit. When there
				// is a tens digit, a second object "number1" is created for the ones digit.
				var goNum =  new GameObject("number0");
				var sr = goNum.AddComponent<SpriteRenderer>();
				if (unit != 0)
				{
					pos.x -= 20;
					sr.sprite = resCache.GetResource<Sprite>(pattern[unit]);
					sr.sortingOrder = 1;
					// Alpha is 100/160 = 0.625, the same as the ones digit below.
					sr.color = new Color(1, 1, 1, (100f / 160));
					goNum.transform.parent = goFont.transform;
					goNum.transform.localPosition = pos;
					pos.x += 40;
					goNum = new GameObject("number1");
					sr = goNum.AddComponent<SpriteRenderer>();
				}
				unit = no % 10;
				// A ones digit of 0 maps to index 10, which wraps back to pattern[0] ("scene_10.png");
				// the tens digit is not wrapped, so waves 100 and above index past the ten-entry array.
				if (unit == 0) unit = 10;
				sr.sprite = resCache.GetResource<Sprite>(pattern[unit % 10]);
				sr.sortingOrder = 1;
				sr.color = new Color(1, 1, 1, (100f / 160));
				goNum.transform.parent = goFont.transform;
				goNum.transform.localPosition = pos;
				o.Layer = GameHelper.UILayer;
				o.ExitCallback = () => { _shadeUI.ApplySetDisabled(); return false; };
			}
			// The state pops on its first call. The banner then plays on its own, and its exit
			// callback turns the shade off.
			State.Pull();
			// The treasure tutorial is stacked only when the wave has a treasure and that tutorial
			// flag is not yet set.
			if (_treasureExists && !Director.GameData.TutorialFlagAt(TutorialStep.Treasure))
			{
				State.Push(StateTutorialTreasure_);
			}
		}
		return result;
	}
	
	/// <summary>
	/// ウェーブ切り替えの開始状態遷移です。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateWaveLeave_()
	{
		var result = StateStack.Result.Yield;
		if (State.Begin)
		{
			Director.SoundManager.Play("se_wave_change", 1f);
			// The floor, trap room and baton transforms are cached in fields so that later frames
			// of this state can slide them.
			_waveFloor = StageObject.transform.Find("Base/FloorMiddle");
			_waveTrapRoom = null;
			_waveBaton = null;
			// Both wave parts are optional. If the wave object or a child is missing, its field
			// stays null and that part is skipped in the animation.
			var goWave = WaveObjectWithNo_(_controller.WaveNo);
			if (goWave != null)
			{
				_waveTrapRoom = goWave.transform.Find("ActingArea/TrapRoom");
				_waveBaton = goWave.transform.Find("ActingArea/Baton");
				var goAll = GameHelper.CollectGameObjects(goWave);
				foreach (var item in goAll) item.isStatic = false;
				WavesPartsLeave_(_controller.WaveNo);
			}

			// The player is parented to whatever field collider lies straight below it, with local
			// z zeroed, so it moves with that piece as the floor slides away.
			RaycastHit2D hit;
			hit = Physics2D.Raycast(_player.transform.position, -Vector2.up,
				float.PositiveInfinity, GameHelper.FieldLayerMask);
			if (hit.collider != null)
			{
				var target = hit.collider.gameObject;
				_player.transform.parent = target.transform;
				var pos = _player.transform.localPosition;
				pos.z = 0;
				_player.transform.localPosition = pos;
			}

			// Each unit is re-parented the same way as the player. A unit with nothing below it
			// keeps its current parent.
			foreach (var item in Units)
			{
				hit = Physics2D.Raycast(item.transform.position, -Vector2.up,
					float.PositiveInfinity, GameHelper.FieldLayerMask);
				if (hit.collider != null)
				{
					var target = hit.collider.gameObject;
					item.transform.parent = target.transform;
					var pos = item.transform.localPosition;
					pos.z = 0;
					item.transform.localPosition = pos;
				}
			}
			_challengeUI.ApplyWaveTerm();
		}
		
		// Progress runs over 45/60 = 0.75 s and is read before the timer advances, so the first
		// frame evaluates the curve at 0. A timer of 0.375 gives at = 0.5.
		var at = Mathf.Clamp01(State.Timer / (45f / 60));
		State.Timer += Director.DeltaTime;
		// The curve scales a 20-unit travel. The floor and trap room move down by dt while the
		// baton moves up by the same amount.
		var dt = 20.0f * _switchingCurve.Evaluate(at);
		if (_waveFloor != null)
		{
			var pos = _waveFloor.localPosition;
			pos.y = -dt;
			_waveFloor.localPosition = pos;
		}
		if (_waveTrapRoom != null)
		{
			var pos = _waveTrapRoom.localPosition;
			pos.y = -dt;
			_waveTrapRoom.localPosition = pos;
		}
		if (_waveBaton != null)
		{
			var pos = _waveBaton.localPosition;
			pos.y = +dt;
			_waveBaton.localPosition = pos;
		}
		// When the slide finishes, the goods return under _goGoods, undoing the floor parenting
		// done in StateWaveClear_. The player is hidden before the state pops.
		if (at >= 1)
		{
			foreach (var item in _goods)
			{
				item.transform.parent = _goGoods.transform;
			}
			_player.gameObject.SetActive(false);
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// ターンを始めます。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateTurnInit_()
	{
		var result = StateStack.Result.Yield;
		if (State.Begin)
		{
			System.GC.Collect();
			_controller.ApplyTurnInit();
			_comboUI.ApplyBoot();
			// Leftover goods are re-parented to _goGoods and the list is emptied, so a later wave
			// clear rebuilds it from scratch.
			if (_goods.Count > 0)
			{
				foreach (var item in _goods)
				{
					item.transform.parent = _goGoods.transform;
				}
				_goods.Clear();
			}
			// Music choice: the treasure track plays whenever a treasure exists. Otherwise the
			// boss track plays if a boss exists, and the normal track if not.
			var src = _bgmTreasure;
			if (!_controller.TreasureExists())
			{
				if (_controller.BossExists()) src = _bgmBoss; else src = _bgmNormal;
			}
			Director.MusicManager.Enqueue(src, true);
		}
		// This loop and the pop loop below sit outside the Begin block. State.Pull at the end of
		// the method means each entry into the state runs them once.
		foreach (var unit in Units)
		{
			var t = _controller.WaveTurn;
			var o = unit.WeakPointObject;
			if (o == null) continue;
			var count = o.transform.childCount;
			if (count == 0) continue;
			// The weak-point container is shown only on bosses. On a boss, every child is hidden,
			// then one child chosen by turn is shown.
			o.SetActive(unit.IsBoss);

			if (unit.IsBoss)
			{
				for (var i = 0; i < o.transform.childCount; i++) { o.transform.GetChild(i).gameObject.SetActive(false); }
				// The child name cycles with the wave turn. With 3 children and turn 4, 1 + 4 % 3
				// = 2 selects "WeakPoint02". A missing child skips that unit.
				var path = string.Format("WeakPoint{0:00}", 1 + (t % count));
				var child = o.transform.Find(path);
				if (child == null) continue;
				// The marker prefab is created once per weak-point child and reused on later
				// turns. _nowWeakPoint keeps the last boss marker handled, left inactive.
				var weakPoint = child.FindChild("BattleWeakPoint");
				if (weakPoint == null)
				{
					var go = Instantiate(_weakPrefab) as GameObject;
					weakPoint = go.transform;
					weakPoint.parent = child.transform;
					weakPoint.localPosition = new Vector3(0, 0, -1);
					go.GetComponent<BattleWeakPoint>().OwnerUnit = unit;
				}
				_nowWeakPoint = weakPoint.gameObject;
				_nowWeakPoint.SetActive(false);
				child.gameObject.SetActive(true);
			}
		}

		// Ten pop points, named I01 to I10. A slot is filled only when its point exists and has no
		// children, so an item not yet collected is never duplicated.
		for (int i = 0; i < 10; ++i)
		{
			if (!_controller.IsItemPopAt(i)) continue;
			var item = _controller.ItemPopAt(i);
			var popId = string.Format("I{0:00}", 1 + i);
			var popPoint = _popPoints.Find(x => { return x.name == popId; });
			if (popPoint == null || popPoint.transform.childCount != 0) continue;
			GameObject prefab = null;
			// Only Potion, Huge and Guard map to prefabs. Any other PopItem value leaves prefab
			// null and the slot is skipped.
			if (item == PopItem.Potion) prefab = _scenePrefabs[(int)PrefabIds.ItemPotion];
			else if (item == PopItem.Huge) prefab = _scenePrefabs[(int)PrefabIds.ItemHuge];
			else if (item == PopItem.Guard) prefab = _scenePrefabs[(int)PrefabIds.ItemGuard];
			if (prefab == null) continue;
			var go = Instantiate(prefab) as GameObject;
			var goodsBehavior = go.GetComponent<BattleGoods>();
			go.transform.parent = popPoint.transform;
			go.transform.localPosition = Vector3.zero;
			goodsBehavior.AssetsPool = _assetsPool;
			// The slot number is stored on the item.
			goodsBehavior.SpawnIndex = i;
		}
		State.Pull();
		return result;
	}
	
	/// <summary>
	/// ターン直前のタイム割り込みです。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateTurnTerm_()
	{
		var result = StateStack.Result.Yield;
		// Both flags are set on every frame, not only on the first.
		_isPauseEnabled = true;
		_lockOnEnabled = true;
		if (State.Begin)
		{
			// Guard and huge effects end at turn end. Each unit is then clamped into the camera's
			// wave rectangle.
			foreach (var unit in Units)
			{
				unit.ApplyGuard(false);
				unit.ApplyHuge(false);
				var fix = false;
				var pos = unit.transform.position;
				var bounds = _camera.WaveRect;
				if (pos.x < bounds.xMin) { pos.x = bounds.xMin; fix = true; }
				else if (pos.x > bounds.xMax) { pos.x = bounds.xMax; fix = true; }
				// A unit below y = -0.5 snaps to y = 0 rather than to the rectangle's minimum. For
				// example, y = -1 becomes 0.
				if (pos.y < -0.5f) { pos.y = 0; fix = true; }
				else if (pos.y > bounds.yMax) { pos.y = bounds.yMax; fix = true; }
				if (fix) { unit.transform.position = pos; }
			}
			_iconSlideUI.ApplyAIEnd();
			_comboUI.ApplyHide();
			_controller.ApplyTurnTerm();
			// Item pops are prepared for the coming turn, hence WaveTurn + 1.
			ItemPop_(_controller.WaveAt, _controller.WaveTurn + 1);
		}
		// Phase 0 waits 60/60 = 1 s of delta time. The next call, now in phase 1, pops the state.
		if (State.Phase == 0)
		{
			State.Timer += Director.DeltaTime;
			if (State.Timer >= (60f / 60)) { ++State.Phase; State.Timer = 0; }
		}
		else
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// 次のターンに移ります。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateTurnNext_()
	{
		var result = StateStack.Result.Continue;
		_controller.ApplyTurnNext();
		SetPartyIconTrue();
		
		// On wave clear, the whole stack is cleared, so no turn states remain under
		// StateWaveClear_. Otherwise this state swaps in StateTurnInit_ and leaves the rest of the
		// stack as it is.
		if (IsWaveClear())
		{
			_autoTimeScale = 1;
			State.Clear();
			State.Push(StateWaveClear_);
		}
		else
		{
			SetPartyIconState("Home", "Home", false);
			State.Swap(StateTurnInit_);
		}
		return result;
	}

	/// <summary>
	/// プレイヤーが次に投げるボールの設定です。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateBallNext_()
	{
		var result = StateStack.Result.Yield;
		// Setup returns straight away, so the phase checks begin on the next frame.
		if (State.Begin)
		{
			_powerGauge.ApplyModeIdle();
			Director.SoundManager.Play("SE_ballset", 1f);
			// With a selected unit, the next ball comes from that unit's party icon. Without one,
			// it comes from the navigation throw position.
			if (_selectedUnit != null)
			{
				SetPartyIconState("Select", "Home", true);
				var goIcon = _selectedUnit.IconObject;
				var bpIcon = goIcon.GetComponent<BattlePartyIcon>();
				_ballNext = bpIcon.ChangeBallThrow();
			}
			else
			{
				_ballNext = _naviThrowPos.ChangeBallThrow();
			}
			_goUIBall.SetActive(false);
			return result;
		}
		if (State.Phase == 0)
		{
			// The wait ends when the ball object finishes or the mouse is pressed. On the
			// following call, the ball is destroyed and the state pops with Continue.
			if ((_ballNext != null && _ballNext.IsFinished) || IsMouseDown)
			{
				_goUIBall.SetActive(true);
				State.Phase = 1;
			}
		}
		else
		{
			if (_ballNext != null) { Destroy(_ballNext.gameObject); }
			State.Pull();
			result = StateStack.Result.Continue;
		}
		return result;
	}

	StateStack.Result StateSetInterrupt_()
	{
		var result = StateStack.Result.Yield;
		// This runs once and pops. With recording off, it does nothing.
		if (InterruptRecordEnabled)
		{
			var itData = InterruptRecord.CurrentTurnData;
			// When the recorded turn is a wave clear, only the treasure enemy is restored, matched
			// by PopId. A treasure missing from the record is marked inactive and dead.
			if (InterruptRecord.IsWaveClear())
			{
				var data = EnemyUnits.Find(item => { return item.IsTreasure; });
				if (data != null)
				{
					var recData = itData.EnemyUnits.Find(item => { return item.PopId == data.PopId; });
					if (recData != null)
					{
						data.Hp = recData.Hp;
						data.IsActive = !data.IsDefeated;
						data.IsAlive = !data.IsDefeated;
					}
					else
					{
						data.IsActive = false;
						data.IsAlive = false;
					}
				}
			}
			else
			{
				_controller.SetInterruptMonsterData(itData);
				_selectedUnit = SelectAnyPartyUnit(0, true);
				FlipParty_();
				FlipEnemy_();
			}
			// In both branches, boss life gauges are shown at full scale with their bar unfrozen.
			foreach (var e in EnemyUnits)
			{
				if (e.IsBoss)
				{
					e.LifeGauge.gameObject.SetActive(true);
					e.LifeGauge.transform.localScale = Vector3.one;
					e.LifeGauge.IsHpBarStop = false;
				}
			}
		}
		State.Pull();
		return result;
	}

	StateStack.Result StateSaveInterruptTurn_()
	{
		var result = StateStack.Result.Yield;
		if (InterruptRecordEnabled)
		{
			// The controller's current turn and the mission report are written whenever recording
			// is on, and then the state pops.
			InterruptRecord.SaveInterruptTurn(_controller, Director.GameData.MissionReport);
			GameHelper.Log("Save Interrupt Turn");
		}
		State.Pull();
		return result;
	}

	/// <summary>
	/// ゲームオーバーをチェックします。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateGameOverCheck_()
	{
		var result = StateStack.Result.Continue;
		// A dead boss takes precedence: the state pops without checking for game over.
		if (_controller.IsBossDead()) { State.Pull(); return result; }
		if (IsGameOver())
		{
			// The camera offset is lowered by the player's local height before the camera is
			// pointed at the player.
			var camPos = _controller.PartyCameraOffset;
			camPos.y -= _player.transform.localPosition.y;
			_camera.ApplyTargetMode(_player.gameObject, camPos);
			_autoTimeScale = 1;
			PlayTweenWithTagId("PauseLeave", false);
			_fastModeUI.gameObject.SetActive(false);
			_autoModeUI.gameObject.SetActive(false);
			// StateContinueIntr_ replaces this check on the stack.
			State.Swap(StateContinueIntr_);
		}
		else { State.Pull(); }
		return result;
	}
	
	/// <summary>
	/// ポーズ画面を開いた時全体の時間経過を止めます。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StatePause_()
	{
		var result = StateStack.Result.Yield;
		var se = Director.SoundManager;
		// Pause is driven by phases, and its timers use Director.RealTime instead of DeltaTime.
		// Phases 0 to 2 open the pause layout, phase 10 waits for input, and phases 11 and 12
		// close it.
		if (State.Phase == 0)
		{
			se.Play("se_button_decide", 1f);
			PlayTweenWithTagId("PausePush", true);
			State.Phase = 1;
		}
		else if (State.Phase == 1)
		{
			State.Timer += Director.RealTime;
			if (State.Timer > (6f / 60))
			{
				_fastModeUI.gameObject.SetActive(false);
				_autoModeUI.gameObject.SetActive(false);
				_goLayoutPause.SetActive(true);
				_goPauseButton.SetActive(false);
				PlayTweenWithTagId("ClosePull", true);
				State.Phase = 2;
			}
		}
		else if (State.Phase == 2)
		{
			State.Timer += Director.RealTime;
			if (State.Timer > (6f / 60))
			{
				_uiOverlay.gameObject.SetActive(false);
				_isPaused = true;
				State.Phase = 10;
			}
		}
		else if (State.Phase == 10)
		{
			// Close starts the closing phases. Retire pushes StateRetire_ and then a 12/60 = 0.2 s
			// real-time wait on top of it, so the wait runs before the dialog.
			if (_isPauseClicked)
			{
				se.Play("se_button_cancel", 1f);
				PlayTweenWithTagId("ClosePush", true);
				State.Phase = 11;
			}
			else if (_isRetireClicked)
			{
				se.Play("se_button_decide", 1f);
				PlayTweenWithTagId("RetirePush", true);
				State.Push(StateRetire_);
				PushStateWaitForRealSeconds(12f / 60);
			}
			else
			{
				_isPauseEnabled = true;
			}
		}
		else if (State.Phase == 11)
		{
			State.Timer += Director.RealTime;
			if (State.Timer > (6f / 60))
			{
				_fastModeUI.gameObject.SetActive(true);
				_autoModeUI.gameObject.SetActive(true);
				_goLayoutPause.SetActive(false);
				_goPauseButton.SetActive(true);
				PlayTweenWithTagId("PausePull", true);
				State.Phase = 12;
			}
		}
		else if (State.Phase == 12)
		{
			State.Timer += Director.RealTime;
			if (State.Timer > (6f / 60))
			{
				_isPaused = false;
				// When the pause ends, the time scale saved in _backTimeScale is put back.
				_baseTimeScale = _backTimeScale;
				State.Pull();
			}
		}
		return result;
	}

	/// <summary>
	/// リタイア確認ダイアログを開きます。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateRetire_()
	{
		var result = StateStack.Result.Yield;
		var se = Director.SoundManager;
		if (State.Begin)
		{
			se.Play("se_menu_open", 1f);
			// The dialog state is pushed on top, so _dialog.Result is read only after the dialog
			// pops. Until it is Yes or No, this state just yields.
			PushStateDialog("BattleContinueGiveUp", true);
			return result;
		}
		if (_dialog.Result == DialogCommon.Results.Yes)
		{
			se.Play("se_menu_close", 1f);
			_baseTimeScale = _backTimeScale;
			// Yes drops the saved interrupt data and the music, then moves to "QuestMenu". No pops
			// back to the pause state.
			InterruptRecord.DeleteInterruptData();
			Director.MusicManager.Enqueue(string.Empty, true);
			PushStateTransition("QuestMenu");
		}
		else if (_dialog.Result == DialogCommon.Results.No)
		{
			se.Play("se_menu_close", 1f);
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// ボスの撃破を演出します。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateBossDefeated_()
	{
		var result = StateStack.Result.Yield;
		_isPauseEnabled = true;
		// Without a boss defeat, this pops at once. Otherwise: a 0.75 s wait, ApplyDefeat on every
		// enemy, another 0.75 s wait, then a swap to StateUnitWait_.
		if (!_controller.DefeatBoss) { State.Pull(); return result; }
		if (State.Begin) { PushStateWaitForDeltaSeconds(45f / 60f); return result; }
		if (State.Phase == 0)
		{
			foreach (var item in EnemyUnits) { item.ApplyDefeat(); }
			++State.Phase;
			PushStateWaitForDeltaSeconds(45f / 60f);
		}
		else if (State.Phase == 1)
		{
			State.Swap(StateUnitWait_);
		}
		return result;
	}

	StateStack.Result StateBossAppeared_()
	{
		var result = StateStack.Result.Yield;
		PLBtlUnit bossUnit = null;
		// The last boss in the list is the one staged. With no boss, the state pops.
		foreach (var e in EnemyUnits)
		{
			if (e.IsBoss) { bossUnit = e; }
		}
		if (bossUnit == null) { State.Pull(); return result; }
		if (State.Begin) { PushStateWaitForDeltaSeconds(1f); return result; }
		// Each phase raises State.Phase and then pushes a wait, so the next phase runs once that
		// wait pops.
		if (State.Phase == 0)
		{
			// The camera offset is a third of the ortho width to the left and half the ortho
			// height up from the boss.
			var pos = new Vector3(-_camera.OrthoWidth / 3, _camera.OrthoHeight / 2, 0);
			_camera.ApplyTargetMode(bossUnit.gameObject, pos);
			_camera.ZoomWeight = 0.2f;
			_camera.MoveWeight = 0.2f;
			State.Phase += 1;
			PushStateWaitForDeltaSeconds(18f / 60f);
		}
		else if (State.Phase == 1)
		{
			Director.SoundManager.Play("SE_bossalart", 1f);
			var go = Instantiate(_scenePrefabs[(int)PrefabIds.Doppel]) as GameObject;
			go.name = "Doppel";
			go.GetComponent<BattleDoppel>().Type = BattleDoppel.Types.BossEnter;
			go.GetComponent<BattleDoppel>().Unit = bossUnit;
			_shadeUI.ApplySetEnabled(0.85f, value : true);
			State.Phase += 1;
			PushStateWaitForDeltaSeconds(18f / 60f);
		}
		else if (State.Phase == 2)
		{
			var o = OneShotSSA.Factory(_assetsPool, "sef_be_spotlight", null, false);
			if (o != null)
			{
				var target = o.gameObject;
				target.transform.localPosition = bossUnit.transform.position;
				target.transform.localScale = (Vector3.one * _uiScale);
				o.RenderMode = OneShotSSA.RenderModes.Overlay;
				o.PlayCallback = () => { o.Layer = GameHelper.DefaultLayer; };
				o.ExitCallback = () => { _shadeUI.ApplySetDisabled(); return false; };
			}
			State.Phase++;
			PushStateWaitForSeconds(12f / 60);

		}
		else if (State.Phase == 3)
		{
			bossUnit.LifeGauge.gameObject.SetActive(true);
			var locator = bossUnit.FindObject("LocatorOverhead");
			// The gauge is placed at the boss's "LocatorOverhead" point, converted by
			// FieldToStatePoint, and the boss is moved to z = -11.
			var pos = _controller.FieldToStatePoint(locator.transform.position);
			bossUnit.LifeGauge.transform.position = pos;
			bossUnit.LifeGauge.ApplyPopScaleTween();
			bossUnit.transform.localPosition = new Vector3(bossUnit.transform.localPosition.x,
				bossUnit.transform.localPosition.y, -11f);
			State.Phase++;
			PushStateWaitForSeconds(0.03f);
		}
		else if (State.Phase == 4)
		{
			bossUnit.LifeGauge.IsHpBarStop = false;
			State.Phase++;
			PushStateWaitForSeconds(0.42f);
		}
		else if (State.Phase == 5)
		{
			bossUnit.LifeGauge.ApplyPopScaleTween();
			State.Phase++;
			PushStateWaitForSeconds(0.67f);
		}
		else if (State.Phase == 6)
		{
			bossUnit.ApplyRequestSequence(PLBtlUnit.SkillEnterBoss);
			State.Phase++;
			PushStateWaitForSeconds(21f / 60);
		}
		else if (State.Phase == 7)
		{
			bossUnit.LifeGauge.ApplySetPositionTween();
			State.Phase++;
			PushStateWaitForSeconds(48f / 60);
		}
		else if (State.Phase == 8)
		{
			_camera.ApplyAutoMode();
			_camera.EnemyBounds = CalcValidBounds();
			_camera.ZoomWeight = 0.2f;
			_camera.MoveWeight = 0.2f;
			// The state pops first and then pushes a 1 s wait, so the wait runs before whatever
			// state lies beneath.
			State.Pull();
			PushStateWaitForDeltaSeconds(1f);
		}
		return result;
	}

	/// <summary>
	/// ウェーブクリア時の状態遷移です。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateWaveClear_()
	{
		var result = StateStack.Result.Yield;
		if (State.Begin)
		{
			// WaveAt moves forward once, on the first call, and nextNo is derived from it below.
			_controller.WaveAt++;
			// Goods lose their colliders and _goods is rebuilt from _goGoods' children. Each item
			// is then parented onto the field piece below it, so it slides with the floor during
			// StateWaveLeave_.
			var colliders = _goGoods.GetComponentsInChildren<Collider2D>();
			foreach (var col in colliders) { col.enabled = false; }
			_goods.Clear();
			for (var i = 0; i < _goGoods.transform.childCount; i++)
			{
				var go = _goGoods.transform.GetChild(i).gameObject;
				_goods.Add(go);
			}
			foreach (var item in _goods)
			{
				RaycastHit2D hit;
				hit = Physics2D.Raycast(item.transform.position, -Vector2.up,
					float.PositiveInfinity, GameHelper.FieldLayerMask);
				if (hit.collider != null)
				{
					item.transform.parent = hit.collider.gameObject.transform;
					var pos = item.transform.localPosition;
					pos.z = 0;
					item.transform.localPosition = pos;
				}
			}
			foreach (var unit in Units)
			{
				unit.IsLifeGauge = unit.IsBoss;	// Bossを除きHPゲージは非表示
			}
			LocusClear_();
		}
		// These values are recomputed on every call. waveNo changes only in phase 1, so both
		// phases see the same pair.
		var waveNo = _controller.WaveNo;							// 今のウェーブ番号
		var nextNo = WaveAtToNo_(_controller.WaveAt);				// 次のウェーブ番号
		var goWave = WaveObjectWithNo_(waveNo);						// 今のウェーブオブジェクト
		var goNext = WaveObjectWithNo_(nextNo);						// 次のウェーブオブジェクト
		if (State.Phase == 0)
		{
    		// A stage clear, or a missing current or next wave object, ends the stage. The stack
    		// is cleared and StateStageClear_ is pushed.
    		if (IsStageClear() || goWave == null || goNext == null)
    		{
    			State.Clear();
    			State.Push(StateStageClear_);
    		}
    		else
    		{
    			// The phase is raised before StateWaveLeave_ is pushed, so this state resumes in
    			// phase 1 when the slide pops.
    			++State.Phase;
    			State.Push(StateWaveLeave_);
    			_shadeUI.ApplySetEnabled(0.375f, value : true);
    			_camera.ApplyWholeMode();
    			_camera.TimeWeight = 2f;
    		}
		}
		else if (State.Phase == 1)
		{
			_controller.WaveNo = nextNo;
			_controller.ApplyWaveInit();
			StagePartsLeave_(waveNo);
			StagePartsEnter_(nextNo);
        	goWave.SetActive(false);
        	goNext.SetActive(true);
			// The stack is last in, first out. After the swap to Idle, the states run in this
			// order: WaveSetup, WaveMovie, WaveEnter (only from wave 2), TurnInit, CameraFocus,
			// BossAppeared, PartyFocus, PlayerEntry, WaveSkill, TurnNotice, TurnSkill, BallNext,
			// and then Idle.
			State.Swap(StateIdle_);
			State.Push(StateBallNext_);
			State.Push(StateTurnSkill_);
			State.Push(StateTurnNotice_);
			State.Push(StateWaveSkill_);
			State.Push(StatePlayerEntry_);
			State.Push(StatePartyFocus_);
			State.Push(StateBossAppeared_);
			State.Push(StateCameraFocus_);
			State.Push(StateTurnInit_);
			if (_controller.WaveNo > 1) { State.Push(StateWaveEnter_); }
			State.Push(StateWaveMovie_);
			State.Push(StateWaveSetup_);
			result = StateStack.Result.Continue;
		}
		return result;
	}

	/// <summary>
	/// 一番最初のウェーブに戻したばあい。
	/// </summary>
	/// <returns></returns>
	StateStack.Result StateStageClear_()
	{
		var result = StateStack.Result.Yield;
		if (State.Begin)
		{
			// On the first call, the time scale resets, the loading overlay shows and the clear
			// tutorial is pushed to run before phase 0.
			_baseTimeScale = 1.0f;
			PlayTweenWithTagId("PauseLeave", false);
			_fastModeUI.gameObject.SetActive(false);
			_autoModeUI.gameObject.SetActive(false);
			LoadingActivate(0, true);
			State.Push(StateTutorialClear_);
			return result;
		}
		if (State.Phase == 0)
		{
			// The phase becomes 1 before any branch, so the home load or the end-mission request
			// starts only once.
			State.Phase = 1;
			if (!_isLoggedIn)
			{
				Director.LoadLevelWithCallback("HomeMenu", Director.TransitionModes.WhiteFade, (15f / 60) * 2, () => { });
				return result;
			}
			ClearServerError(true);
			_missionDone = false;
			if (InterruptRecordEnabled)
			{
				// A pending end-mission state (true) is recorded with the last server error before
				// the request is sent.
				InterruptRecord.SaveEndMissionState(true, _lastServerError);
			}
			// On success, the scene loads "RaidMenu" for a StartRaidResponse mission and
			// "ResultMenu" otherwise. Scene cleanup runs in that load callback.
			StartCoroutine(CoroutineEndMission_((r) =>
			{
				if (r == ErrorCode.Error_None)	// 成功ならリザルト (a raid fight's result shows in the raid menu)
				{
					Director.LoadLevelWithCallback(Director.GameData.MissionData is StartRaidResponse ? "RaidMenu" : "ResultMenu", Director.TransitionModes.WhiteFade, (15f / 60) * 2, () =>
					{
						Director.MusicManager.Enqueue(string.Empty, true);
						_player.transform.parent = null;
						_player.gameObject.SetActive(false);
						if (_goGoods != null) Destroy(_goGoods);
						WaveSetVisible_("Wave00");
						var goAll = GameHelper.CollectGameObjects(StageObject);
						foreach (var item in goAll) item.isStatic = false;
						Director.LockObject(StageObject);
						Director.LockObject(_assetsPool.gameObject);
						if (InterruptRecordEnabled)
						{
							InterruptRecord.DeleteInterruptData();
						}
					});
					Director.TransitionBase.WakeUpFlag = false;
				}
				else // 失敗
				{
					if (InterruptRecordEnabled)
					{
						InterruptRecord.SaveEndMissionState(false, r);
					}
					// On failure, the error code is recorded and the phase goes back to 0 under
					// StateConnectionError. When that state pops, phase 0 sends the request again.
					State.Phase = 0;
					State.Push(StateConnectionError);
				}
			}));
		}
		else if (State.Phase == 1)
		{
		}
		return result;
	}
}
