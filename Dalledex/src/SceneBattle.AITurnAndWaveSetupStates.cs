/*
 * State handlers for a battle scene run from a state stack. Each handler returns Yield to wait for
 * the next frame, or Continue after a pull or push so the stack runs again at once, and it tracks
 * its own progress through State.Begin, State.Phase and State.Timer. The party and enemy AI turns
 * share _aiParty, _aiEnemy and _aiUnit. Each turn resets per-unit AI fields, picks one actor,
 * turns a queried score into a skill, and pushes StateAIWait_ until that unit stops waiting.
 * StateWaveSetup_ builds a wave from marker objects found by name pattern, calling PopEnemyAt_ for
 * each enemy marker. StateWaveEnter_ then animates the floor into place while units ride on it.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

using Dalledex.Engine;


using Dalledex.Network;

using Dalledex.Battle;

/// <summary>
/// →Battle
/// </summary>
public partial class SceneBattle : SceneDalledexBase, ContinueMissionListener.IEventListener, EndMissionListener.IEventListener, GetTestMonsterListener.IEventListener, TutorialListener.IEventListener, Dalledex.Network.DB.IGetItemListener
{
	#region State of native behaviour

	/// <summary>
	/// [WI-1581]ステート:ナビスキル実行
	/// </summary>
	/// <returns>Result</returns>
	private StateStack.Result StateNaviTap_()
	{
		// Yield is the default. Continue is returned only where this state pulls itself or pushes
		// the chain state.
		StateStack.Result result = StateStack.Result.Yield;

		float time = 0.2f;
		_isPauseEnabled = true;

		if (State.Begin == true)
		{
			// With no ball the state pops at once, and Continue lets the next stacked state run in
			// the same frame.
			if (_ball == null)
			{
				State.Pull();
				return StateStack.Result.Continue;
			}

			PLSeqCtrl plSeqCtrl = _ball.ApplyRequestSequence(PLBtlUnit.SkillTap);
			PLCmdLayer[] plCmdLayers = plSeqCtrl.GetComponentsInChildren<PLCmdLayer>();

			// The chain layer is the fallback for any NaviType not matched below.
			string goLayerName = "LayerChain";

			switch (_ball.NaviType)
			{
			case PLBtlUnit.NaviTypes.Heal:
				goLayerName = "LayerHeal";
				break;
			case PLBtlUnit.NaviTypes.Huge:
				goLayerName = "LayerHuge";
				break;
			case PLBtlUnit.NaviTypes.Wall:
				goLayerName = "LayerWall";
				break;
			default:
				break;
			}

			// Every command layer whose GameObject name differs from goLayerName is put to sleep,
			// so only the matching layer of the SkillTap sequence stays awake.
			foreach (PLCmdLayer plCmdLayer in plCmdLayers)
			{
				plCmdLayer.IsSleep = (plCmdLayer.gameObject.name != goLayerName);
			}

			// The ball pause and the pushed wait share the same 0.2 s. The code below runs only on
			// later frames, when State.Begin is false.
			_ball.ApplyPause(time);
			PushStateWaitForDeltaSeconds(time);
			return result;
		}

		// The camera's enemy bounds are recomputed every frame around the ball.
		_camera.EnemyBounds = CalcValidBounds(_ball);

		if (State.Phase == 0)
		{
			// A pending chain takes priority. The ball is killed and the state pulled only once it
			// is idle and no chain is pending.
			if (IsChain_() == true)
			{
				State.Push(StateChain_); return StateStack.Result.Continue;
			}
			else if (_ball.IsIdle == true)
			{
				KillBall_();
				State.Pull();
			}
		}

		return result;
	}

	/// <summary>
	/// [WI-1581]ステート:AIターン前反転
	/// </summary>
	/// <returns>Result</returns>
	private StateStack.Result StateAIFlip_()
	{
		StateStack.Result result = StateStack.Result.Continue;

		_isPauseEnabled = true;
		_lockOnEnabled = true;

		// The flip happens and the state pops in the same call, and Continue lets the next state
		// run without losing a frame.
		FlipParty_();
		State.Pull();

		return result;
	}

	/// <summary>
	/// [WI-1581]ステート:AI味方
	/// </summary>
	/// <returns>Result</returns>
	private StateStack.Result StateAIParty_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		_isPauseEnabled = true;
		_lockOnEnabled = true;

		// Once the boss is defeated, the whole party AI turn is skipped.
		if (_controller.DefeatBoss == true)
		{
			State.Pull();
			return result;
		}

		// Phase 0 runs once per turn. It clears every party unit's AI bookkeeping, and
		// int.MaxValue is the starting score later passed to QueryAIScore.
		if (State.Phase == 0)
		{
			foreach (PLBtlUnit plBtlUnit in PartyUnits)
			{
				plBtlUnit.IsAIEnd = false;
				plBtlUnit.AICount = 0;
				plBtlUnit.AITarget = null;
				plBtlUnit.AIScore = int.MaxValue;
			}

			_camera.ApplyAutoMode();
			_camera.EnemyBounds = CalcValidBounds(null);

			State.Phase = 11;
		}
		else if (State.Phase == 11)
		{
			// Phase 11 is re-entered after each actor finishes. Only units not yet marked IsAIEnd
			// are candidates, so the list shrinks each round until it is empty and the state
			// pulls.
			_aiParty.Clear();
			foreach (PLBtlUnit plBtlUnit in PartyUnits)
			{
				if (plBtlUnit.Exists == false
					|| plBtlUnit.IsDefeated == true
					|| plBtlUnit.IsAIEnd == true
					) continue;

				plBtlUnit.AITarget = null;
				plBtlUnit.AIScore = int.MaxValue;
				_aiParty.Add(plBtlUnit);
			}

			_aiEnemy.Clear();
			// A locked-on enemy is the only target when one is set. Otherwise every existing,
			// undefeated enemy is a target.
			if (_controller.LockOnUnit != null)
			{
				_aiEnemy.Add(_controller.LockOnUnit);
			}
			else
			{
				foreach (PLBtlUnit plBtlUnit in EnemyUnits)
				{
					if (plBtlUnit.Exists == false
						|| plBtlUnit.IsDefeated == true
						) continue;

					_aiEnemy.Add(plBtlUnit);
				}
			}

			if (_aiParty.Count <= 0 || _aiEnemy.Count <= 0)
			{
				State.Pull();
				return result;
			}

			QueryAI_(_aiParty, _aiEnemy, (LockOnUnit != null) ? true : false);

			_aiUnit = null;
			// The actor is the candidate with the lowest Offence, and ties keep the earlier unit.
			// For example, Offence values 5, 3, 3 select the second unit.
			foreach (PLBtlUnit plBtlUnit in _aiParty)
			{
				if (_aiUnit == null)
				{
					_aiUnit = plBtlUnit;
				}
				if (_aiUnit.Offence > plBtlUnit.Offence)
				{
					_aiUnit = plBtlUnit;
				}
			}
			if (_aiUnit == null)
			{
				State.Pull(); return result;
			}

			State.Phase = 12;
			State.Push(StateAIWait_);
		}
		else if (State.Phase == 12)
		{
			// Phase 12 asks the actor for a score from its target, action count, previous score
			// and facing. The result is stored so that the next query receives it.
			PLBtlUnit plObjUnit = _aiUnit.AITarget;
			int scoreB = _aiUnit.QueryAIScore(plObjUnit, _aiUnit.AICount, _aiUnit.AIScore, _aiUnit.IsFlipped);
			_aiUnit.AIScore = scoreB;

			string skillName = string.Empty;
			// A score of 1 maps to attack, 2 to back, and 3 to 6 to front. Any other score leaves
			// the name empty.
			switch (scoreB)
			{
			case 1: skillName = PLBtlUnit.SkillAttack; break;
			case 2: skillName = PLBtlUnit.SkillBack; break;
			case 3: skillName = PLBtlUnit.SkillFront; break;
			case 4: skillName = PLBtlUnit.SkillFront; break;
			case 5: skillName = PLBtlUnit.SkillFront; break;
			case 6: skillName = PLBtlUnit.SkillFront; break;
			}

			// A unit acts at most twice, and an attack ends its turn at once. For example, back
			// then front reaches a count of 2 and ends the turn; an attack as the first action
			// also ends it.
			_aiUnit.AICount++;
			_aiUnit.ApplyRequestSequence(skillName);
			if (skillName == PLBtlUnit.SkillAttack)
			{
				_aiUnit.AICount = 2;
			}
			// A finished unit sends the state back to phase 11 to choose the next actor. Otherwise
			// the same unit acts again after the wait.
			if (_aiUnit.AICount >= 2)
			{
				_aiUnit.IsAIEnd = true;
				State.Phase = 11;
			}

			State.Push(StateAIWait_);
		}

		return result;
	}

	/// <summary>
	/// [WI-1581]ステート:AI敵
	/// </summary>
	/// <returns>Result</returns>
	private StateStack.Result StateAIEnemy_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		_isPauseEnabled = true;
		_lockOnEnabled = true;

		// Phase 0 resets every enemy's AI fields, just as the party turn does for party units.
		if (State.Phase == 0)
		{
			foreach (PLBtlUnit plBtlUnit in EnemyUnits)
			{
				plBtlUnit.IsAIEnd = false;
				plBtlUnit.AICount = 0;
				plBtlUnit.AITarget = null;
				plBtlUnit.AIScore = int.MaxValue;
			}

			_camera.ApplyAutoMode();
			_camera.EnemyBounds = CalcValidBounds(null);

			State.Phase = 11;
		}
		else if (State.Phase == 11)
		{
			_aiParty.Clear();
			foreach (PLBtlUnit plBtlUnit in EnemyUnits)
			{
				if (plBtlUnit.Exists == false
					|| plBtlUnit.IsDefeated == true
					|| plBtlUnit.IsAIEnd == true
					) continue;

				plBtlUnit.AITarget = null;
				plBtlUnit.AIScore = int.MaxValue;
				_aiParty.Add(plBtlUnit);
			}

			// Every existing, undefeated party unit is a target. Lock-on is ignored here, and
			// QueryAI_ receives false.
			_aiEnemy.Clear();
			foreach (PLBtlUnit plBtlUnit in PartyUnits)
			{
				if (plBtlUnit.Exists == false
					|| plBtlUnit.IsDefeated == true
					) continue;

				_aiEnemy.Add(plBtlUnit);
			}

			if (_aiParty.Count <= 0 || _aiEnemy.Count <= 0)
			{
				State.Pull();
				return result;
			}

			QueryAI_(_aiParty, _aiEnemy, false);

			_aiUnit = null;
			// The enemy chosen is the one furthest right on x, and ties keep the earlier unit. For
			// example, x values 1, 4, 4 select the second enemy.
			foreach (PLBtlUnit plBtlUnit in _aiParty)
			{
				if (_aiUnit == null)
				{
					_aiUnit = plBtlUnit;
				}
				if (_aiUnit.transform.position.x < plBtlUnit.transform.position.x)
				{
					_aiUnit = plBtlUnit;
				}
			}
			// Unlike the party turn, no wait is pushed here, so phase 12 runs on the next frame.
			if (_aiUnit == null)
			{
				State.Pull();
			}
			else
			{
				State.Phase = 12;
			}
		}
		else if (State.Phase == 12)
		{
			PLBtlUnit plObjUnit = _aiUnit.AITarget;
			int scoreB = _aiUnit.QueryAIScore(plObjUnit, _aiUnit.AICount, _aiUnit.AIScore, _aiUnit.IsFlipped);
			_aiUnit.AIScore = scoreB;

			string skillName = string.Empty;
			switch (scoreB)
			{
			case 1: skillName = PLBtlUnit.SkillAttack; break;
			case 2: skillName = PLBtlUnit.SkillBack; break;
			case 3: skillName = PLBtlUnit.SkillFront; break;
			case 4: skillName = PLBtlUnit.SkillFront; break;
			case 5: skillName = PLBtlUnit.SkillFront; break;
			case 6: skillName = PLBtlUnit.SkillFront; break;
			}

			// For a treasure monster, the skill chosen here replaces the scored skill, and the
			// unit is unflipped before every action.
			if (_aiUnit.IsTreasure == true)
			{
				_aiUnit.IsFlipped = false;
				// A treasure monster escapes on the turn before AwayTurn is reached. For example,
				// with AwayTurn 3 it escapes while WaveTurn is 2. Before that it only attacks, and
				// it is never flipped. Once escaped it is alive but no longer active, so the wave can clear.
				if ((_controller.WaveTurn + 1) >= _controller.AwayTurn)
				{
					skillName = PLBtlUnit.SkillEscape;
					_controller.ApplyTreasureEscape();
					_aiUnit.IsActive = false;
				}
				else
				{
					skillName = PLBtlUnit.SkillAttack;
				}
			}

			_aiUnit.AICount++;
			_aiUnit.ApplyRequestSequence(skillName);
			// Both attack and escape end the unit's turn after a single action.
			if (skillName == PLBtlUnit.SkillAttack || skillName == PLBtlUnit.SkillEscape)
			{
				_aiUnit.AICount = 2;
			}

			int aiEnd = 2;
			if (_aiUnit.IsBoss == true && skillName == PLBtlUnit.SkillAttack)
			{
				_aiUnit.AICount = aiEnd;
			}
			if (_aiUnit.AICount >= aiEnd)
			{
				_aiUnit.IsAIEnd = true;
				State.Phase = 11;
			}


			// A wait is pushed after every action, so the next step or the next actor runs only
			// after this unit has finished.
			State.Push(StateAIWait_);
		}

		return result;
	}

	/// <summary>
	/// [WI-1581]ステート:行動終了まで待つ
	/// </summary>
	/// <returns>Result</returns>
	private StateStack.Result StateUnitWait_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		_isPauseEnabled = true;
		_lockOnEnabled = true;

		if (State.Begin == true)
		{
			_camera.ApplyAutoMode();
		}

		_camera.EnemyBounds = CalcValidBounds(null);

		// A pending chain interrupts the wait. The chain state is pushed with Continue so it
		// starts this frame, and this wait resumes after the chain pops.
		if (IsChain_() == true)
		{
			State.Push(StateChain_); return StateStack.Result.Continue;
		}

		// The state pops only when every unit is idle. A single busy unit keeps it yielding.
		foreach (PLBtlUnit plBtlUnit in Units)
		{
			if (plBtlUnit.IsIdle == false)
			{
				return result;
			}
		}
		State.Pull();

		return result;
	}

	/// <summary>
	/// [WI-1581]ステート:チェイン演出
	/// </summary>
	/// <returns>Result</returns>
	private StateStack.Result StateChain_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		// The 0.7 s here sets the unit pause, the spawn pause and the state's lifetime, and the
		// spotlight delay is 0.7 × 0.4 = 0.28 s.
		float time = 0.7f;
		_isPauseEnabled = true;

		if (State.Begin == true)
		{
			Director.SoundManager.Play("se_chain", 1.0f);
			_shadeUI.ApplySetEnabled(0.375f, true);

			foreach (PLBtlUnit plBtlUnit in PartyUnits)
			{
				// Every existing party unit is paused, not only the units that chain.
				if (plBtlUnit.Exists == false)
				{
					continue;
				}

				plBtlUnit.ApplyPause(time);
				_controller.ApplyPauseSpawns(time);

				// A unit starts a chain only if KeyChain and CanChain are set and ReqChain is not.
				// Each chaining unit raises the controller's chain count once.
				if (plBtlUnit.KeyChain == true && plBtlUnit.CanChain == true && plBtlUnit.ReqChain == false)
				{
					plBtlUnit.ApplyChain();
					_controller.ApplyIncChain();
					_iconSlideUI.ApplyChainEffect(plBtlUnit.UnitIndex);

					// The camera targets the chaining unit, offset upward by a third of the
					// orthographic height. If several units chain, the last one in the loop keeps
					// the camera.
					Vector3 offset = new Vector3(0, _camera.OrthoHeight / 3.0f, 0);
					_camera.ApplyTargetMode(plBtlUnit.gameObject, offset);

					GameObject goDoppel = Instantiate(_scenePrefabs[6]) as GameObject;
					goDoppel.name = "Doppel";
					goDoppel.GetComponent<BattleDoppel>().Unit = plBtlUnit;

					OneShotSSA bhvSf = OneShotSSA.Factory(_assetsPool, "sef_br_spotlight", null, false);
					if (bhvSf != null)
					{
						GameObject goSf = bhvSf.gameObject;
						// The spotlight is parented to the doppel to take its local offset, then
						// detached and rescaled by the unit's scale. It keeps that spot but does
						// not follow the doppel afterwards.
						goSf.transform.parent = goDoppel.transform; goSf.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f); goSf.transform.localScale = Vector3.one * _uiScale;
						goSf.transform.parent = null; goSf.transform.localScale = Vector3.one * plBtlUnit.Scale * _uiScale;

						bhvSf.RenderMode = OneShotSSA.RenderModes.Overlay;

						bhvSf.DelayTime = time * 0.4f;
						bhvSf.PlayCallback = () => { bhvSf.Layer = GameHelper.DefaultLayer; };
						// The shade enabled above is turned off when the spotlight exits, not when
						// this state ends.
						bhvSf.ExitCallback = () => { _shadeUI.ApplySetDisabled(); return false; };
					}
				}
			}
		}

		State.Timer += Director.DeltaTime;
		// The state pops on the first frame its accumulated time exceeds 0.7 s.
		if (State.Timer > time)
		{
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// [WI-1581]ステート:処理終了待ち
	/// </summary>
	/// <returns>Result</returns>
	private StateStack.Result StateAIWait_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		_isPauseEnabled = true;

		if (State.Begin == true)
		{
			_camera.ApplyAutoMode();
			State.Phase += 1;
		}

		_lockOnEnabled = true;

		_camera.EnemyBounds = CalcValidBounds(null);

		// The wait ends when there is no actor or the actor is no longer waiting. The icon slide
		// plays only for an actor that has finished its turn.
		if (_aiUnit == null || _aiUnit.IsWait == false)
		{
			if (_aiUnit != null && _aiUnit.IsAIEnd == true)
			{
				_iconSlideUI.ApplyAISlide();
			}

			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// 敵ポップ
	/// </summary>
	/// <param name="waveAt"></param>
	/// <param name="popObj"></param>
	/// <returns></returns>
	private PLBtlUnit PopEnemyAt_(int waveAt, GameObject popObj)
	{
		// The pop id comes from the two characters after the first. For example, "E07" gives 7. A
		// name shorter than three characters or with non-digits there throws.
		int popId = int.Parse(popObj.name.Substring(1, 2));
		Dalledex.Model.Enemy enemy = Director.GameData.GetMissionEnemyWithPopId(waveAt, popId);
		// If there is no enemy data for this wave and pop id, nothing is created, and the caller
		// keeps the marker.
		if (enemy == null)
		{
			return null;
		}

		GameObject goEnemyIconRoot = _goLayoutRT.transform.Find("EnemyIconRoot").gameObject;

		Dalledex.Model.Monster monster = Director.GameData.ConvertToMonster(enemy);
		GameObject goMonster = _assetsPool.GetMonsterPrefab(monster.MonsterModelId);
		GameObject goPopMonster = Instantiate(goMonster) as GameObject;
		PLBtlUnit bhvMonster = goPopMonster.GetComponent<PLBtlUnit>();
		goPopMonster.name = string.Format("Enemy{0:00}", popId);
		goPopMonster.transform.parent = _goUnits.transform;
		goPopMonster.transform.position = popObj.transform.position;

		// 種別を指定
		bhvMonster.ApplyEnemyType(enemy.EnemyType);
		bhvMonster.IsDrop = enemy.DropType == gv.DropType.Item || enemy.DropType == gv.DropType.Monster;

		GameObject goEnemyIcon = Instantiate(_scenePrefabs[0]) as GameObject;
		goEnemyIcon.transform.parent = goEnemyIconRoot.transform;
		// A boss is drawn at double scale and its icon is hidden and left out of _enemyIcons.
		// Every other enemy's icon is tracked.
		if (bhvMonster.IsBoss == true)
		{
			bhvMonster.Scale = 2.0f;
			goEnemyIcon.SetActive(false);
		}
		else
		{
			_enemyIcons.Add(goEnemyIcon);
		}

		bhvMonster.UnitType = PLObject.UnitTypes.Monster;
		bhvMonster.UnitGroup = PLObject.UnitGroups.Enemy;
		bhvMonster.IsStandalone = false;
		bhvMonster.UnitIndex = (int)enemy.PopIndex;

		bhvMonster.MonsterData = monster;
		bhvMonster.IconObject = goEnemyIcon;
		bhvMonster.IsFlipped = true;

		bhvMonster.IsActive = true;
		bhvMonster.IsAlive = true;
		bhvMonster.IsSpawned = true;
		bhvMonster.IsLifeGauge = bhvMonster.IsBoss;

		bhvMonster.SetupParam(_controller);

		bhvMonster.DropCoin = (int)enemy.DropCoin;
		bhvMonster.DropExperience = (int)enemy.DropExperience;
		bhvMonster.KeyChain = false;
		bhvMonster.ReqChain = false;
		bhvMonster.CanChain = false;

		// The enemy drops onto the first field collider straight below the marker. With no hit, it
		// stays at the marker position.
		RaycastHit2D hit = Physics2D.Raycast(goPopMonster.transform.position, -Vector2.up, float.PositiveInfinity, GameHelper.FieldLayerMask);
		if (hit.collider != null)
		{
			goPopMonster.transform.position = hit.point;
		}

		bhvMonster.ApplyRequestSequence(PLObjUnit.SkillIdle);

		// The enemy is given a life gauge and registered with the controller before it is
		// returned.
		_controller.AttachLifeGauge(bhvMonster);
		_controller.ApplyEnemyAdd(bhvMonster);

		return bhvMonster;
	}

	/// <summary>
	/// ウェーブ構築
	/// </summary>
	/// <returns></returns>
	private StateStack.Result StateWaveSetup_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		_shadeUI.ApplySetEnabled(0.375f, true);

		_enemyIcons.Clear();

		// Party units are reset for the new wave. Forcing the x scale positive undoes any
		// mirroring left from the last wave.
		foreach (PLBtlUnit plBtlUnit in PartyUnits)
		{
			plBtlUnit.IsActive = false;
			plBtlUnit.IsSpawned = false;
			plBtlUnit.IsFlipped = false;
			plBtlUnit.IsLifeGauge = false;
			plBtlUnit.ApplyRequestSequence(PLObjUnit.SkillIdle);

			Vector3 lclScl = plBtlUnit.transform.localScale;
			lclScl.x = Mathf.Abs(lclScl.x);
			plBtlUnit.transform.localScale = lclScl;
		}

		_selectedUnit = SelectAnyPartyUnit(0, true);

		PLBtlUnit treasureUnit = null;
		foreach (PLBtlUnit plBtlUnit in EnemyUnits)
		{
			// A treasure monster still on the field carries over into the next wave (one that got away
			// is alive but no longer active, and goes). Every other enemy and its
			// icon is destroyed. All enemies are removed from Units and lose their life gauge, and
			// the carried-over unit is added back later only if its pop marker exists.
			if (plBtlUnit.IsTreasure == true && plBtlUnit.Exists == true)
			{
				treasureUnit = plBtlUnit;
				plBtlUnit.gameObject.transform.parent = _goUnits.transform;
			}
			else
			{
				Destroy(plBtlUnit.gameObject);
				Destroy(plBtlUnit.IconObject);
			}

			_controller.DetouchLifeGauge(plBtlUnit);
			Units.Remove(plBtlUnit);
		}
		_controller.ApplyEnemyClear();

		// With no wave object for the current WaveNo, the state pops without building anything.
		// The enemies have already been cleared by then.
		GameObject goWave = WaveObjectWithNo_(_controller.WaveNo);
		if (goWave == null)
		{
			State.Pull();
			return result;
		}

		Dalledex.Stage.PLStageParam bhvParam = this.StageObject.GetComponent<Dalledex.Stage.PLStageParam>();
		if (bhvParam != null)
		{
			_camera.WaveRect = bhvParam.WaveSize;
		}

		// The goods root is rebuilt on each wave, and any previous one is destroyed together with
		// its children.
		if (_goGoods != null)
		{
			Destroy(_goGoods);
		}

		_goGoods = new GameObject("Goods");
		_goGoods.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		_goods.Clear();

		GameObjects goList = GameHelper.CollectGameObjects(goWave);

		// The wave must contain a marker named "P", since its position is read below without a
		// null check.
		GameObject _goPlayer = goList.Find((GameObject item) => { return item.name == "P"; });

		{
			Vector3 pos = _goPlayer.transform.position;

			// The ray starts at y = 100 at the marker's x. The player lands on the first field
			// surface below that height, whatever the marker's own height.
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(pos.x, 100f), -Vector2.up, float.PositiveInfinity, GameHelper.FieldLayerMask);
			if (hit.collider != null)
			{
				_player.transform.position = hit.point;
			}
		}

		RegexOptions options = RegexOptions.None;
		// An S prefix gives a small coin, and any other match gives a large one. A coin spawns
		// only while the controller still reports its id as existing; for example, S03 is skipped
		// once small coin 3 is gone.
		Regex regex = new Regex("^[BS]\\d{2}$", options);
		List<GameObject> popCoins = goList.FindAll((GameObject item) => { return regex.IsMatch(item.name); });
		foreach (GameObject popCoin in popCoins)
		{
			string cnv = popCoin.name;

			int coinId = int.Parse(cnv.Substring(1, 2));
			BattleGoods.Types ctn = (cnv[0] == 'S') ? (BattleGoods.Types.CoinS) : (BattleGoods.Types.CoinL);
			if (ctn == BattleGoods.Types.CoinS)
			{
				if (_controller.SmallCoinExists(coinId) == false) continue;
			}
			else
			{
				if (_controller.BigCoinExists (coinId) == false) continue;
			}

			GameObject goSpawn = Instantiate(_scenePrefabs[1]) as GameObject;
			BattleGoods bhvGoods = goSpawn.GetComponent<BattleGoods>();

			goSpawn.name = popCoin.name;
			goSpawn.transform.parent = _goGoods.transform;
			goSpawn.transform.position = popCoin.transform.position;

			bhvGoods.SpawnIndex = coinId;
			bhvGoods.Type = ctn;
			bhvGoods.AssetsPool = _assetsPool;

			_goods.Add(goSpawn);

			// Only the markers of spawned coins are removed and destroyed, and skipped markers
			// stay in goList.
			goList.Remove(popCoin);
			Destroy(popCoin);
		}
		popCoins.Clear();

		// Each coin is parented to the field collider below it so it moves with that collider. If
		// that collider sits below y = 0, the coin is shifted down by the same amount; for
		// example, a coin at y = 2 over a collider at y = −3 ends at y = −1.
		foreach (GameObject spawnItem in _goods)
		{
			RaycastHit2D hit = Physics2D.Raycast(spawnItem.transform.position, -Vector2.up, float.PositiveInfinity, GameHelper.FieldLayerMask);
			if (hit.collider != null)
			{
				Transform target = hit.collider.transform;
				spawnItem.transform.parent = target;
				if (target.position.y < 0)
				{
					Vector3 pos = spawnItem.transform.position;
					pos.y = pos.y + target.position.y;
					spawnItem.transform.position = pos;
				}
			}
		}

		// Enemy markers with no matching enemy data are skipped and remain in goList.
		regex = new Regex("^E\\d{2}$", options);
		List<GameObject> popEnemies = goList.FindAll((GameObject item) => { return regex.IsMatch(item.name); });
		foreach (GameObject popEnemy in popEnemies)
		{
			PLBtlUnit pop = PopEnemyAt_(_controller.WaveAt, popEnemy);
			if (pop == null)
			{
				continue;
			}

			goList.Remove(popEnemy);
			Destroy(popEnemy);
		}

		// This restore runs only with no treasure carried over, no treasure drop on the
		// controller, and an active interrupt record.
		if (treasureUnit == null && _controller.IsTreasureDrop == false && this.InterruptRecordEnabled == true && this.InterruptRecord.IsInterrupt == true)
		{
			BattleInterruptRecord.InterruptTurnData gtd = this.InterruptRecord.CurrentTurnData;

			if (gtd != null)
			{
				BattleInterruptRecord.EnemyUnitData etd = gtd.EnemyUnits.Find((BattleInterruptRecord.EnemyUnitData item) => { return item.PopId == 11; });
				// The regular pass has already removed E11 from goList if it spawned an enemy
				// there. So this adds pop 11, using wave 0 data, only when that pass produced
				// nothing for it.
				GameObject goPop11 = goList.Find((GameObject item) => { return item.name == "E11"; });
				if (gtd.IsTreasureDrop == false && etd != null && goPop11 != null)
				{
					PLBtlUnit pop = PopEnemyAt_(0, goPop11);
					if (pop != null)
					{
						goList.Remove(goPop11);
						Destroy(goPop11);
					}
				}
			}
		}

		// The carried-over treasure unit is moved to the E marker matching its PopId. It gets a
		// new icon and is registered again, but keeps its existing monster setup.
		if (treasureUnit != null)
		{
			int popId = treasureUnit.PopId;
			string popName = string.Format("E{0:00}", popId);

			GameObject popIcon = popEnemies.Find((GameObject item) => { return item.name == popName; });
			if (popIcon != null)
			{
				GameObject goEnemyIconRoot = _goLayoutRT.transform.Find("EnemyIconRoot").gameObject;
				GameObject goEnemyIcon = Instantiate(_scenePrefabs[0]) as GameObject;
				goEnemyIcon.transform.parent = goEnemyIconRoot.transform;
				_enemyIcons.Add(goEnemyIcon);

				treasureUnit.transform.position = popIcon.transform.position;

				treasureUnit.IconObject = goEnemyIcon;
				treasureUnit.IsFlipped = true;

				treasureUnit.IsActive = true;
				treasureUnit.IsAlive = true;
				treasureUnit.IsSpawned = true;

				RaycastHit2D hit = Physics2D.Raycast(treasureUnit.transform.position, -Vector2.up, float.PositiveInfinity, GameHelper.FieldLayerMask);
				if (hit.collider != null)
				{
					treasureUnit.transform.position = hit.point;
				}

				treasureUnit.ApplyRequestSequence(PLObjUnit.SkillIdle);

				_controller.AttachLifeGauge(treasureUnit);
				_controller.ApplyEnemyAdd(treasureUnit);

				goList.Remove(popIcon);
				Destroy(popIcon);
			}
		}
		popEnemies.Clear();

		regex = new Regex("^I\\d{2}$", options);
		_popPoints = goList.FindAll((GameObject item) => { return regex.IsMatch(item.name); });
		foreach (GameObject popPoint in _popPoints)
		{
			popPoint.transform.parent = _goGoods.transform;
			Vector3 pos = popPoint.transform.localPosition;
			pos.z = 0.0f;
			popPoint.transform.localPosition = pos;
		}

		ItemPop_(_controller.WaveAt, 0);

		// Continue lets the next state, after this one-shot setup, run in the same frame.
		State.Pull();

		return StateStack.Result.Continue;
	}

	/// <summary>
	/// ウェーブ入場
	/// </summary>
	/// <returns></returns>
	private StateStack.Result StateWaveEnter_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		if (State.Begin == true)
		{
			_waveFloor = this.StageObject.transform.Find("Base/FloorMiddle");

			_waveTrapRoom = null;
			_waveBaton = null;
			GameObject goWave = WaveObjectWithNo_(_controller.WaveNo);
			if (goWave != null)
			{
				_waveTrapRoom = goWave.transform.Find("ActingArea/TrapRoom");
				_waveBaton = goWave.transform.Find("ActingArea/Baton");
				GameObjects goList = GameHelper.CollectGameObjects(goWave);
				foreach (GameObject goSpawn in goList)
				{
					// Every object in the wave is marked static once it has entered.
					goSpawn.isStatic = true;
				};
			}

			// The player and each unit are parented to the floor below them for the animation, so
			// they rise with it. Their local z is zeroed.
			RaycastHit2D hit = Physics2D.Raycast(_player.transform.position, -Vector2.up, float.PositiveInfinity, GameHelper.FieldLayerMask);
			if (hit.collider != null)
			{
				GameObject goFloor = hit.collider.gameObject;
				_player.transform.parent = goFloor.transform;
				Vector3 lclPos = _player.transform.localPosition;
				lclPos.z = 0.0f;
				_player.transform.localPosition = lclPos;
			}

			foreach (PLBtlUnit plBtlUnit in Units)
			{
				hit = Physics2D.Raycast(plBtlUnit.transform.position, -Vector2.up, float.PositiveInfinity, GameHelper.FieldLayerMask);
				if (hit.collider != null)
				{
					GameObject goFloor = hit.collider.gameObject;
					plBtlUnit.transform.parent = goFloor.transform;
					Vector3 lclPos = plBtlUnit.transform.localPosition;
					lclPos.z = 0.0f;
					plBtlUnit.transform.localPosition = lclPos;
				}
			}

			WavesPartsEnter_(_controller.WaveNo);

			GameObject goPre = _assetsPool.GetParticlePrefab("PEF_smoke_0_t02");
			if (goPre != null)
			{
				float posX = _camera.WaveRect.center.x;
				GameObject goPar = Instantiate(goPre) as GameObject;
				if (goPar != null)
				{
					goPar.transform.position = new Vector3(posX, 0.0f, 0.0f);
					Destroy(goPar, 1.0f);
				}
			}
		}

		// The lift runs over 0.75 s. Phase is read before the timer advances, so the first frame
		// uses phase 0; at 0.375 s the phase is 0.5 and the lift is 20 × curve(0.5).
		float cycle = 0.75f;
		float phase = Mathf.Clamp01(State.Timer / cycle);
		State.Timer += Director.DeltaTime;

		float lift = 20.0f * _switchingCurve.Evaluate(1.0f - phase);

		// The floor and trap room are offset down by the lift and the baton up by it, so all three
		// settle at 0 when the phase reaches 1.
		if (_waveFloor != null)
		{
			Vector3 lclPos = _waveFloor.localPosition;
			lclPos.y = -lift;
			_waveFloor.localPosition = lclPos;
		}
		if (_waveTrapRoom != null)
		{
			Vector3 lclPos = _waveTrapRoom.localPosition;
			lclPos.y = -lift;
			_waveTrapRoom.localPosition = lclPos;
		}
		if (_waveBaton != null)
		{
			Vector3 lclPos = _waveBaton.localPosition;
			lclPos.y = lift;
			_waveBaton.localPosition = lclPos;
		}

		// When the lift completes, the player is detached to the scene root and the units go back
		// under _goUnits, with local z zeroed again.
		if (phase >= 1.0f)
		{
			_player.transform.parent = null;
			Vector3 lclPos = _player.transform.localPosition;
			lclPos.z = 0.0f;
			_player.transform.localPosition = lclPos;

			foreach (PLBtlUnit plBtlUnit in Units)
			{
				plBtlUnit.transform.parent = _goUnits.transform;

				lclPos = plBtlUnit.transform.localPosition;
				lclPos.z = 0.0f;
				plBtlUnit.transform.localPosition = lclPos;
			}

			State.Pull();
			return result;
		}

		return result;
	}

	#endregion State of native behaviour
}
