/*
 * Runs the battle scene each frame and supplies the helpers it leans on. Update sets the time
 * scale, refreshes counters and enemy icons, handles taps on the speed and auto buttons, ticks the
 * player, ball, units and controller, then opens the pause state and toggles lock-on. OnGUI turns
 * the first touch into the tap, drag and touch-point fields that Update reads, and PostUpdate_
 * clears the one-frame flags at the end of every Update. The other helpers choose party members,
 * aim units through QueryAI_ scoring, compute camera bounds, spawn items and the ball, show wave
 * and stage parts, convert screen coordinates, trigger party icon animations and pool locus
 * objects.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Dalledex.Engine;
using Dalledex.Model;
using Dalledex.Battle;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Stage;

public partial class SceneBattle : SceneDalledexBase, ContinueMissionListener.IEventListener, EndMissionListener.IEventListener, GetTestMonsterListener.IEventListener, TutorialListener.IEventListener, Dalledex.Network.DB.IGetItemListener
{
	// Update is called once per frame
	protected override void Update()
	{
		// TimeScale
		Director.TimeScale = _baseTimeScale * _autoTimeScale * _controller.GameSpeed;
		
		// Disable
		_isPauseEnabled = false;
		
		// Text
		_coinNumber.Value = _controller.Coin;
		_exprNumber.Value = _controller.ExpItem;
		_dropNumber.Value = _controller.DropItem;
		
		// Count
		int enemyCount = 0;
		// Treasure units that are alive but inactive lose their icon from the row; every other
		// unit that is neither defeated nor a boss counts as a remaining enemy.
		foreach (PLBtlUnit unit in EnemyUnits)
		{
			if (unit.IsTreasure && unit.IsAlive && !unit.IsActive)
			{
				unit.IconObject.SetActive(false);
				_enemyIcons.Remove(unit.IconObject);
			}
			else if (!unit.IsDefeated && !unit.IsBoss)
				++enemyCount;
		}
		
		// Count up enemys.
		Vector3 offset = Vector3.zero;
		offset.y -= 0.06f;
		// Icons are laid out leftward 0.38 apart, and the first enemyCount of them get the enabled
		// sprite. Example: three icons and enemyCount 2 gives x = 0, -0.38, -0.76, with the last
		// one disabled.
		foreach (GameObject icon in _enemyIcons)
		{
			icon.transform.localPosition = offset;
			offset.x -= 0.38f;
			
			SpriteRenderer sprite = icon.GetComponent<SpriteRenderer>();
			if (enemyCount > 0)
				sprite.sprite = _controller.SpriteAt(BattleController.SpriteIndex.EnemyIconEnable);
			else
				sprite.sprite = _controller.SpriteAt(BattleController.SpriteIndex.EnemyIconDisable);
			--enemyCount;
		}
		
		// Buttons
		if (_isTapped)
		{
			Vector2  screenPos = ScreenToStatePoint(_touchPoint);
			// The tap is tested in state (UI) coordinates against the UI layer, using a short
			// upward ray of length _uiScale from the touch point.
			RaycastHit2D  hit = Physics2D.Raycast(screenPos, Vector2.up, _uiScale, GameHelper.UILayerMask);
			if (hit.collider != null)
			{
				GameObject  go = hit.collider.gameObject;
				
				if (go == _fastModeUI.gameObject)
				{
					// Toggles between 1 and 2; any other starting value becomes 1.
					_autoTimeIndex = _autoTimeIndex == 1 ? 2 : 1;
					// Consuming the tap here keeps the lock-on block below from also acting on a
					// button press.
					_isTapped = false;
					
					if (!_isAutoBattle)
						_isTapClicked = false;
				}
				else if (go == _autoModeUI.gameObject)
				{
					_isAutoToggle = !_isAutoToggle;
					_isTapped = false;
					
					if (!_isAutoBattle)
						_isTapClicked = false;
				}
			}
		}
		
		// LockOn ?
		_lockOnEnabled = false;
		// A target that can no longer be targeted drops the lock-on, and the marker is detached
		// from the unit's transform before it is hidden.
		if (LockOnUnit != null && !LockOnUnit.IsTargetable)
		{
			LockOnUnit = null;
			_lockOnUI.transform.parent = null;
			_lockOnUI.SetActive(false);
		}
		
		// Time
		float  time = Director.DeltaTime;
		
		// Drag detector.
		if (_player != null)
			_player.Tick(time);

		// Contact collector
		_contacts.Clear();

		// Party
		if (_ball != null)
		{
			// Only contacts whose collider belongs to a PLBtlUnit are kept, without duplicates,
			// and they are gathered before the ball ticks.
			foreach (ContactPoint2D contact in _ball.Contacts)
			{
				PLBtlUnit unit = GameHelper.UpstreamBehaviour(contact.collider.gameObject) as PLBtlUnit;
				if (unit != null && !_contacts.Contains(contact))
					_contacts.Add(contact);
			}

			// Tick.
			_ball.Tick(time);
		}

		// Unit
		foreach (PLBtlUnit unit in Units)
			unit.Tick(time);
		
		// Controller
		_controller.Tick(time);
		
		// Runs after all ticks, so the pause and lock-on checks below see flags set during this
		// frame.
		base.Update();
		
		// Pause
		if (_isPauseEnabled && _isPauseClicked && !_isPaused)
		{
			Director.TimeScale = 0f;
			_uiOverlay.gameObject.SetActive(true);
			// _backTimeScale keeps the old base scale, and zeroing the base keeps the product on
			// the next frame at zero.
			_backTimeScale = _baseTimeScale;
			_baseTimeScale = 0f;
			State.Push(StatePause_);
		}
		
		// LockOn ?
		if (_isPaused)
		{
			// No lock-on taps are accepted while paused.
			_lockOnEnabled = false;
		}
		
		// LockOn ?
		if (_lockOnEnabled && _isTapped)
		{
			Vector2  worldPos = ScreenToWorldPoint(_touchPoint);
			// Unlike the button test, this ray uses field coordinates and the enemy layer.
			RaycastHit2D  hit = Physics2D.Raycast(new Vector2(worldPos.x, worldPos.y), Vector2.up, _uiScale, GameHelper.EnemyLayerMask);
			if (hit.collider != null)
			{
				PLBtlUnit  unit = GameHelper.UpstreamBehaviour(hit.collider.gameObject) as PLBtlUnit;
				if (unit != null)
				{
					// A new unit becomes the target, while tapping the current target again
					// releases the lock-on.
					if (LockOnUnit != unit)
					{
						LockOnUnit = unit;
						GameObject  go = LockOnUnit.CollisionObject;
						Bounds  bounds = go.GetComponent<Collider2D>().bounds;
						// The marker is placed at the collider's centre relative to the unit's
						// pivot, with z = -1 so it sits in front.
						Vector3  pos = bounds.center - go.transform.position;
						pos.z = -1f;
						_lockOnUI.transform.parent = LockOnUnit.transform;
						_lockOnUI.transform.localScale = new Vector3(_uiScale, _uiScale, 1f);
						_lockOnUI.transform.localPosition = pos;
						_lockOnUI.ApplyLockOn();
						
						// Flip party.
						foreach (PLBtlUnit party in PartyUnits)
						{
							// Only idle living party members turn, becoming flipped when the
							// target lies to their left.
							if (party.Exists && !party.IsDefeated && party.IsIdle)
								party.IsFlipped = LockOnUnit.transform.position.x < party.transform.position.x;
						}
						
					}
					else
					{
						LockOnUnit = null;
						_lockOnUI.transform.parent = null;
						_lockOnUI.ApplyLockOff();
					}
				}
			}
		}
		
		// PostUpdate
		PostUpdate_();
	}
	
	// PostUpdate
	private void PostUpdate_()
	{
		// Called at the end of every Update, so a tap that goes unused this frame is discarded.
		_isTapped = false;
		_isTapClicked = false;
		_isPauseClicked = false;
		_isRetireClicked = false;
	}
	
	// OnGUI
	void OnGUI()
	{
		// The pinch flag is only cleared once fewer than two touches remain; while it is set,
		// single-touch tracking is skipped.
		if (Input.touchCount < 2)
			_isPinched = false;

		if (Input.touchCount >= 1 && !_isPinched)
		{
			Touch  t = Input.GetTouch(0);
			// Only phase changes are handled, so repeated Moved frames do not update _touchPoint.
			if (t.phase != _touchPhase)
			{
				switch (t.phase)
				{
				case TouchPhase.Began:
					_touchPoint = t.position;
					_isDragging = false;
					_isDragged = false;
					break;
				
				case TouchPhase.Stationary:
					_touchPoint = t.position;
					_isDragging = true;
					// A stationary touch counts as a drag once a frame delta exceeds 0.02 s, and a
					// moving touch once it moves more than 8 pixels.
					if (t.deltaTime > 0.02f)
						_isDragged = true;
					break;
				
				case TouchPhase.Moved:
					_touchPoint = t.position;
					_isDragging = true;
					if (t.deltaPosition.magnitude > 8f)
						_isDragged = true;
					break;
				
				default:
					// Ended produces a tap only if no drag was seen; Canceled resets the state
					// without a tap.
					if (t.phase == TouchPhase.Ended)
						_isTapped = !_isDragged;
					_touchPoint = t.position;
					_isDragging = false;
					_isDragged = false;
					break;
				}
			}
			
			_touchPhase = t.phase;
		}
		else
		{
			// With no touch, or during a pinch, the phase resets to Ended so the next Began
			// registers as a change.
			_touchPhase = TouchPhase.Ended;
			_isDragging = false;
			_isDragged = false;
		}
	}

#region Property

	// IsStageClear
	public bool  IsStageClear()
	{
		return _controller.IsStageClear;
	}
	
	// IsWaveClear
	public bool  IsWaveClear()
	{
		return _controller.IsWaveClear;
	}
	
	// IsGameOver
	public bool  IsGameOver()
	{
		return _controller.IsGameOver;
	}

	// GetMonsterIcon
	private Sprite  GetMonsterIcon(string modelId)
	{
		return GameHelper.GetMonsterIcon(modelId);
	}

#endregion Property

#region Party

	// FindPartyAt
	private PLBtlUnit  FindPartyAt_(int index)
	{
		// Returns the first unit with that UnitIndex, or null.
		return PartyUnits.Find(item => item.UnitIndex == index);
	}
	
	// SelectAnyPartyUnit
	private PLBtlUnit  SelectAnyPartyUnit(int index = 0, bool reset = false)
	{
		// Clearing the selection first lets the same unit be reselected, because SelectPartyUnit
		// rejects the unit that is already selected.
		if (reset)
			SelectPartyUnit(null);
		
		// Tries up to six slots from index, wrapping modulo 6; index 4 tries 4, 5, 0, 1, 2, 3.
		// Returns the first unit that selects, or null.
		for (int  i = 0; i < 6; ++i)
		{
			if (SelectPartyUnitWithIndex(index))
				return FindPartyAt_(index);
			++index;
			index %= 6;
		}
		return null;
	}
	
	// SelectPartyUnit
	private bool  SelectPartyUnit(PLBtlUnit unit)
	{
		// An unchanged selection returns false. Otherwise the unit is stored before it is checked,
		// so a dead, spawned or icon-less unit still becomes _selectedUnit with gauge element 0,
		// yet the method returns false.
		if (_selectedUnit == unit)
			return false;
		_selectedUnit = unit;

		_powerGauge.Element = 0;
		
		if (unit == null)
			return false;
		if (unit.IsDead)
			return false;
		if (unit.IsSpawned)
			return false;
			
		BattlePartyIcon  icon = unit.IconBehaviour as BattlePartyIcon;
		if (icon == null)
			return false;
		
		_selectInfo.SelectIconUnit = unit;
		_powerGauge.Element = (int)unit.MonsterData.Element;
		return true;
	}
	
	// SelectPartyUnitWithIndex
	private bool  SelectPartyUnitWithIndex(int index)
	{
		return SelectPartyUnit(FindPartyAt_(index));
	}


	// FlipParty
	private void  FlipParty_()
	{
		List<PLBtlUnit>  listParty = new List<PLBtlUnit>();
		List<PLBtlUnit>  listEnemy = new List<PLBtlUnit>();

		// Ready
		listParty.Clear();
		foreach (PLBtlUnit party in PartyUnits)
		{
			if (party.Exists && !party.IsDefeated)
			{
				// Each living party member's AI state is reset. AIScore starts at int.MaxValue so
				// that the first score in QueryAI_ always improves on it.
				party.IsAIEnd = false;
				party.AICount = 0;
				party.AITarget = null;
				party.AIScore = int.MaxValue;
				listParty.Add(party);
			}
		}

		listEnemy.Clear();
		foreach (PLBtlUnit enemy in EnemyUnits)
		{
			if (enemy.Exists && !enemy.IsDefeated)
				listEnemy.Add(enemy);
		}
		
		// With a lock-on, every party member targets it without any scoring.
		if (LockOnUnit == null)
		{
			// Query
			QueryAI_(listParty, listEnemy, false);
		}
		else
		{
			foreach (PLBtlUnit party in listParty)
				party.AITarget = LockOnUnit;
		}
		
		// Flip
		foreach (PLBtlUnit party in listParty)
		{
			PLBtlUnit  enemy = party.AITarget;
			// Units in brink mode keep the facing that QueryAI_ chose.
			if (enemy != null && !party.AIBrink)
				party.IsFlipped = enemy.transform.position.x < party.transform.position.x;
		}
	}
	
	// FlipEnemy_
	private void  FlipEnemy_()
	{
		List<PLBtlUnit>  listParty = new List<PLBtlUnit>();
		List<PLBtlUnit>  listEnemy = new List<PLBtlUnit>();
		
		// Ready
		listEnemy.Clear();
		foreach (PLBtlUnit enemy in EnemyUnits)
		{
			// Mirrors FlipParty_ with the sides swapped; enemies have no lock-on path.
			if (enemy.Exists && !enemy.IsDefeated)
			{
				enemy.IsAIEnd = false;
				enemy.AICount = 0;
				enemy.AITarget = null;
				enemy.AIScore = int.MaxValue;
				listEnemy.Add(enemy);
			}
		}

		listParty.Clear();
		foreach (PLBtlUnit party in PartyUnits)
		{
			if (party.Exists && !party.IsDefeated)
				listParty.Add(party);
		}

		// Query
		QueryAI_(listEnemy, listParty, false);
		
		// Flip
		foreach (PLBtlUnit enemy in listEnemy)
		{
			PLBtlUnit  party = enemy.AITarget;
			if (party != null && !enemy.AIBrink)
				enemy.IsFlipped = party.transform.position.x < enemy.transform.position.x;
		}
	}
	
#endregion Party

#region Object

	// CalcValidBounds
	public Bounds  CalcValidBounds(PLBtlUnit ball = null)
	{
		Bounds  enemy = CalcEnemyBounds(ball);
		
		// In a bonus wave the bounds are widened to include the goods.
		if (_controller.IsBonusWave())
		{
			Bounds  goods = CalcGoodsBounds();
			enemy.Encapsulate(goods);
		}
		
		return enemy;
	}

	// CalcEnemyBounds
	private Bounds  CalcEnemyBounds(PLBtlUnit ball = null)
	{
		// Min and max start inverted so the first existing unit sets them. All Units plus the
		// optional ball are merged, not only enemies.
		Vector3  min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		Vector3  max = new Vector3(float.MinValue, float.MinValue, 0f);
		
		// Units.
		List<PLBtlUnit>  units = new List<PLBtlUnit>(Units);
		if (ball != null)
			units.Add(ball);
		
		foreach (PLBtlUnit unit in units)
		{
			// Collider.
			if (!unit.Exists)
				continue;
			Bounds  bounds = unit.ShapeBounds;
			Vector3  p0 = bounds.min;
			Vector3  p1 = bounds.max;
			
			// Merge.
			if (min.x > p0.x)	min.x = p0.x;
			if (min.y > p0.y)	min.y = p0.y;
			if (max.x < p1.x)	max.x = p1.x;
			if (max.y < p1.y)	max.y = p1.y;
		}
		
		// Invalid.
		if (min.x > max.x)
		{
			min = _player.transform.position;
			max = min;
		}

		// Factor.
		Vector3  size = max - min + _cameraMargin;
		// Size gains the margin while the centre stays at the midpoint of the raw box. Example:
		// min (0,0), max (4,2), margin (2,2) gives size (6,4) and centre (0,0) + (3,2) - (1,1) =
		// (2,1).
		Vector3  pos = min + size * 0.5f + _cameraMargin * -0.5f;
        return new Bounds(pos, size);
	}
	
	// CalcGoodsBounds
	private Bounds  CalcGoodsBounds()
	{
		Vector3  min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		Vector3  max = new Vector3(float.MinValue, float.MinValue, 0f);
		
		bool  isFound = false;

		// Uses child positions as points, so the extents of the goods are not included.
		for (int  i = 0; i < _goGoods.transform.childCount; ++i)
		{
			Transform  child = _goGoods.transform.GetChild(i);
			
			// Merge.
			if (min.x > child.position.x)	min.x = child.position.x;
			if (min.y > child.position.y)	min.y = child.position.y;
			if (max.x < child.position.x)	max.x = child.position.x;
			if (max.y < child.position.y)	max.y = child.position.y;
			
			isFound = true;
		}

		// Invalid.
		if (!isFound)
			return _camera.EnemyBounds;

		// Factor.
		Vector3  size = max - min + _cameraMargin;
		// Reached only when at least one child was found, since otherwise the camera's EnemyBounds
		// is returned. Uses the same midpoint and margin math as CalcEnemyBounds.
		Vector3  pos = min + size * 0.5f + _cameraMargin * -0.5f;
        return new Bounds(pos, size);
	}
	
	// ItemPop_
	private void  ItemPop_(int wave, int turn)
	{
		// Pops ?
		GameData  data = Director.GameData;
		// The turn passed in is offset by one before looking up items for that pop turn.
		List<PopItem>  list = data.GetMissionItemsWithPopTurn(wave, (1 + turn));
		
		// Pop start.
		foreach (PopItem pi in list)
		{
			// Starts at a random pop point and walks forward with wrap until the controller
			// accepts, trying each point at most once; if every point refuses, the item does not
			// pop.
			int  index = UnityEngine.Random.Range(0, _popPoints.Count);
			for (int  i = 0; i < _popPoints.Count; ++i)
			{
				// The flag is the number in characters 1–2 of the point's name minus one, so a
				// name whose second and third characters are 03 gives flag 2. Names must be at
				// least three characters long or Substring throws.
				int  flag = StringHelper.IntValue(_popPoints[index].name.Substring(1, 2), 1, false) - 1;
				if (_controller.RequestItemPop(flag, pi.PopType))
					break;
				++index;
				index %= _popPoints.Count;
			}
		}
	}
	
	// MakeBall_
	private PLBtlUnit  MakeBall_(int elem)
	{
		string[]  elemNames = { "M0000_0_r0", "M0000_1_r0", "M0000_2_r0", "M0000_3_r0", "M0000_4_r0", "M0000_5_r0" };
		// The element indexes six prefab names, so values outside 0–5 throw. Element 0 makes an
		// effect-only ball.
		bool  onlyEffect = elem == 0;
		
		GameObject  go = Instantiate(_assetsPool.GetMonsterPrefab(elemNames[elem])) as GameObject;
		go.name = "Ball";
		_ball = go.GetComponent<PLBtlUnit>();
		
		// Setup
		_ball.IsStandalone = false;
		_ball.IsActive = true;
		_ball.IsAlive = true;
		_ball.IsSpawned = true;
		_ball.UnitType = PLObject.UnitTypes.Ball;
		_ball.UnitGroup = PLObject.UnitGroups.Stuff;
		
		_ball.MonsterData = null;
		_ball.IconObject = null;
		_ball.Spawner = _ball;
		_ball.SetupParam(_controller);
		
		// Parenting to the player's Locator, zeroing the local position, then unparenting places
		// the ball at the locator's world position without keeping it attached.
		_ball.transform.parent = _player.FindObject("Locator").transform;
		_ball.transform.localPosition = Vector3.zero;
		_ball.transform.parent = null;
		// A normal ball copies parameters from _selectedUnit, so a unit should be selected first;
		// an effect-only ball gets no navigation.
		if (!onlyEffect)
			_ball.ShareParam(_selectedUnit);
		else
			_ball.NaviType = PLBtlUnit.NaviTypes.None;
		
		PLSeqCtrl  seq = _ball.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
		
		// fix gravity.
		GameObjects  gos = GameHelper.CollectGameObjects(seq.gameObject);
		// Every gravity command in the attach sequence hierarchy takes the controller's ball
		// gravity.
		foreach (GameObject obj in gos)
		{
			PLCmdGravity  gravity = obj.GetComponent<PLCmdGravity>();
			if (gravity != null)
				gravity.GravityScale = _controller.BallGravity;
		}
		
		// mass.
		_ball.rigidbody2D.mass = _controller.BallMass;
		
		// Stop.
		_ball.rigidbody2D.velocity = Vector3.zero;
		// The ball starts at rest and never sleeps. Clearing its triggers, collisions and contacts
		// makes Update's contact collection start empty.
		_ball.rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;
		_ball.TriggerClear();
		_ball.CollisionClear(true);
		_ball.Contacts.Clear();
		
		// Attach
		return _ball;
	}
	
	// KillBall_
	private void  KillBall_()
	{
		if (_ball != null)
		{
			Destroy(_ball.gameObject);
			// Nulling the field makes Update skip the ball block.
			_ball = null;
		}
	}
	
	// WaveAtToNo_
	private int  WaveAtToNo_(int waveAt)
	{
		WaveGroup  wg = Director.GameData.GetMissionWaveAt(waveAt);
		if (wg == null)
		{
			GameHelper.Error("Missing mission wave data at " + waveAt);
			// Missing wave data is logged and falls back to wave 1.
			return 1;
		}
		return (int)wg.StageEditorNum;
	}
	
	// ToWaveName_
	private string  ToWaveName_(int waveNo)
	{
		// 3 becomes "Wave03"; numbers of three digits or more keep all their digits.
		return string.Format("Wave{0:00}", waveNo);
	}
	
	// WaveObjectWithName_
	private GameObject  WaveObjectWithName_(string waveName)
	{
		// Returns the first wave object with that exact name, or null.
		return _waveObjects.Find(item => string.Compare(item.name, waveName) == 0);
	}
	
	// WaveObjectWithNo_
	private GameObject  WaveObjectWithNo_(int waveNo)
	{
		return WaveObjectWithName_(ToWaveName_(waveNo));
	}
	
	// WaveSetVisible_
	private void  WaveSetVisible_(string waveName)
	{
		foreach (GameObject go in _waveObjects)
			go.SetActive(string.Compare(go.name, waveName) == 0);
	}
	
	// StagePartsShow_
	private void  StagePartsShow_(int waveNo)
	{
		foreach (GameObject go in _stageParts)
		{
			PLStageParts  parts = go.GetComponent<PLStageParts>();
			// A part is shown when waveNo lies within its inclusive range; Enter 2 and Leave 4
			// show it for waves 2–4. Every object must carry PLStageParts.
			if (parts.EnterWaveNo <= waveNo && parts.LeaveWaveNo >= waveNo)
				parts.Show();
			else
				parts.Hide();
		}
	}
	
	// StagePartsEnter_
	private void  StagePartsEnter_(int waveNo)
	{
		foreach (GameObject go in _stageParts)
		{
			PLStageParts  parts = go.GetComponent<PLStageParts>();
			// Enter and leave animations fire only on an exact wave match, unlike Show, which uses
			// the range.
			if (parts.EnterWaveNo == waveNo)
				parts.DoEnter();
		}
	}
	
	// StagePartsLeave_
	private void  StagePartsLeave_(int waveNo)
	{
		foreach (GameObject go in _stageParts)
		{
			PLStageParts  parts = go.GetComponent<PLStageParts>();
			if (parts.LeaveWaveNo == waveNo)
				parts.DoLeave();
		}
	}
	
	// WavesPartsShow_
	private void  WavesPartsShow_(int waveNo)
	{
		foreach (GameObject go in _wavesParts)
		{
			PLStageParts  parts = go.GetComponent<PLStageParts>();
			// Uses the same range rule as StagePartsShow_, applied to the _wavesParts list.
			if (parts.EnterWaveNo <= waveNo && parts.LeaveWaveNo >= waveNo)
				parts.Show();
			else
				parts.Hide();
		}
	}
	
	// WavesPartsEnter_
	private void  WavesPartsEnter_(int waveNo)
	{
		foreach (GameObject go in _wavesParts)
		{
			PLStageParts  parts = go.GetComponent<PLStageParts>();
			if (parts.EnterWaveNo == waveNo)
				parts.DoEnter();
		}
	}
	
	// WavesPartsLeave_
	private void  WavesPartsLeave_(int waveNo)
	{
		foreach (GameObject go in _wavesParts)
		{
			PLStageParts  parts = go.GetComponent<PLStageParts>();
			if (parts.LeaveWaveNo == waveNo)
				parts.DoLeave();
		}
	}

	// IsChain_
	private bool  IsChain_()
	{
		// If any one can chain, return 'true'.
		foreach (PLBtlUnit unit in PartyUnits)
		{
			// A unit can chain only if it exists, has the chain key and can chain, and only while
			// no chain is already requested.
			if (unit.Exists && unit.KeyChain && unit.CanChain && !unit.ReqChain)
				return true;
		}
		
		return false;
	}
	
	// QueryAI_
	private void  QueryAI_(List<PLBtlUnit> party, List<PLBtlUnit> enemy, bool lockON)
	{
		foreach (PLBtlUnit unit in party)
		{
			PLBtlUnit  pu = unit;

			// 近い順にソートする.
			enemy.Sort(delegate(PLBtlUnit a, PLBtlUnit b) {
				float  dist = (a.transform.position - pu.transform.position).magnitude - (b.transform.position - pu.transform.position).magnitude;
				if (dist > 0f)
					return 1;
				if (dist < 0f)
					return -1;
				return a.UnitIndex - b.UnitIndex;
			});
			List<PLBtlUnit>  ordered = enemy.OrderBy(item => item.IsGroundType ? 0 : 1).ToList();
			enemy.Clear();
			enemy.AddRange(ordered);

			// Query.
			bool  currFlipped = pu.IsFlipped;
			foreach (PLBtlUnit target in enemy)
			{
				bool  flip = pu.IsFlipped;
				// Before any AI count a unit faces toward each target; in brink mode it keeps the
				// facing it had before the loop.
				if (pu.AICount == 0)
					flip = target.transform.position.x < pu.transform.position.x;
				if (pu.AIBrink)
					flip = currFlipped;
				int  score = pu.QueryAIScore(target, pu.AICount, pu.AIScore, flip, lockON);
				
				// Lower scores are better, and only a strict improvement replaces the target, so
				// an earlier, closer or ground target wins ties.
				if (score < pu.AIScore)
				{
					pu.AITarget = target;
					pu.AIScore = score;
					
					if (!pu.AIBrink)
					{
						pu.IsFlipped = flip;
						// Outside brink mode, score 4 forces flipped and score 5 forces unflipped.
						if (score == 4)
							pu.IsFlipped = true;	// 鏡像.
						else if (score == 5)
							pu.IsFlipped = false;	// 鏡像.
					}
					
					GameHelper.Log("/************** Name:" + pu.name + " Score:" + pu.AIScore + " Count" + pu.AICount + " Brink:" + pu.AIBrink + " Flip:" + pu.IsFlipped + " Target:" + target.name);
				}
				
				// Brink Attack.
				if (pu.AIBrink)
				{
					// Brink mode also tries the opposite facing without lock-on, and a score of 1
					// there overrides both target and facing.
					flip = !flip;
					score = pu.QueryAIScore(target, pu.AICount, pu.AIScore, flip, false);
					if (score == 1)
					{
						GameHelper.Log("/************************* BrinkHit **************************/");
						pu.AITarget = target;
						pu.AIScore = score;
						pu.IsFlipped = flip;
					}
				}
			}
			
			// 逆を打つ..
			if (!pu.AIBrink)
			{
				// A best score of 4 or 5 switches the unit into brink mode for later queries.
				if (pu.AIScore == 4)
				{
					pu.AIBrink = true;	// 鏡像.
				}
				else if (pu.AIScore == 5)
				{
					pu.AIBrink = true;	// 鏡像.
				}
			}
		}
	}

#endregion Object

#region Pointer

	// WorldToScreenPoint
	public Vector2  WorldToScreenPoint(Vector3 p)
	{
		return _controller.FieldToScreenPoint(p);
	}
	
	// ScreenToWorldPoint
	public Vector2  ScreenToWorldPoint(Vector3 p)
	{
		return _controller.ScreenToFieldPoint(p);
	}
	
	// StateToScreenPoint
	public Vector2  StateToScreenPoint(Vector3 p)
	{
		return _controller.StateToScreenPoint(p);
	}
	
	// ScreenToStatePoint
	public Vector2  ScreenToStatePoint(Vector3 p)
	{
		return _controller.ScreenToStatePoint(p);
	}

	// ScreenToRatio_
	private float  ScreenToRatio_(Vector3 p0, Vector3 p1)
	{
		Vector2  maxPos = new Vector2(Director.ScreenWidth, Director.ScreenHeight);
		// Distance as a fraction of the screen diagonal; at 1280×720 the diagonal is about 1468.6,
		// so 734 pixels gives about 0.5.
		return (p0 - p1).magnitude / maxPos.magnitude;
	}

	// ScreenToRadius_
	private float  ScreenToRadius_(Vector3 p0, Vector3 p1)
	{
		return ScreenToRadius_(p1 - p0);
	}
	
	// ScreenToRadius_
	private float  ScreenToRadius_(Vector3 d)
	{
		Vector2  maxPos = new Vector2(0f, (float)Director.ScreenHeight);
		// The fraction of screen height is scaled to world units by the full ortho height.
		// Example: height 720, OrthoHeight 5, a 360-pixel drag gives 0.5 × 10 = 5.
		return d.magnitude / maxPos.magnitude * (_controller.OrthoHeight * 2);
	}
	
	// ConvertToPinchPosition_
	private void  ConvertToPinchPosition_(ref Vector3 p0, ref Vector3 p1)
	{
		float centerX = Director.ScreenWidth / 2f;
		float centerY = Director.ScreenHeight / 2f;
		
		// Per axis, a p0 at or past the centre moves back by p1's offset from the centre,
		// otherwise p1 moves out by p0's distance short of it. Example: centre x 500, p0.x 700,
		// p1.x 600 gives p0.x 600.
		if (p0.x >= centerX)
			p0.x -= (p1.x - centerX);
		else
			p1.x += (centerX - p0.x);

		if (p0.y >= centerY)
			p0.y -= (p1.y - centerY);
		else
			p1.y += (centerY - p0.y);
	}
	
	// SetPartyIconState
	private void  SetPartyIconState(string selTrig, string deselTrig, bool cursor = true)
	{
		// The cursor is forced off when nothing is selected. Every party unit's IconBehaviour is
		// assumed to be a BattlePartyIcon.
		if (_selectedUnit == null)
			cursor = false;
		
		int  count = 0;
		foreach (PLBtlUnit unit in PartyUnits)
		{
			BattlePartyIcon  icon = unit.IconBehaviour as BattlePartyIcon;
			// Deselected icons animate staggered 0.05 s apart. The selected icon fires at once
			// unless both triggers match, in which case it joins the stagger; selecting the third
			// of four with different triggers gives delays 0, 0.05, 0.1 and 0.
			if (unit == _selectedUnit)
			{
				if (selTrig == deselTrig)
				{
					icon.Trigger(selTrig, 0.05f * count);
					++count;
				}
				else
				{
					icon.Trigger(selTrig, 0f);
				}
			}
			else
			{
				icon.Trigger(deselTrig, 0.05f * count);
				++count;
			}
		}
		
		_selectInfo.Enable = cursor;
	}
	
	// SetPartyIconState
	private void  SetPartyIconState(string selTrig, string deselTrig, int index, bool cursor = true)
	{
		if (_selectedUnit == null)
			cursor = false;
		
		int  count = 0;
		foreach (PLBtlUnit unit in PartyUnits)
		{
			BattlePartyIcon  icon = unit.IconBehaviour as BattlePartyIcon;
			// Matches by UnitIndex instead of the selected unit, but the cursor still depends on
			// _selectedUnit.
			if (index == unit.UnitIndex)
			{
				if (selTrig == deselTrig)
				{
					icon.Trigger(selTrig, 0.05f * count);
					++count;
				}
				else
				{
					icon.Trigger(selTrig, 0f);
				}
			}
			else
			{
				icon.Trigger(deselTrig, 0.05f * count);
				++count;
			}
		}
		
		_selectInfo.Enable = cursor;
	}
	
	// SetPartyIconPullState
	private void  SetPartyIconPullState(string selTrig, string deselTrig, bool cursor = true)
	{
		if (_selectedUnit == null)
			cursor = false;
		
		int  count = 0;
		foreach (PLBtlUnit unit in PartyUnits)
		{
			BattlePartyIcon  icon = unit.IconBehaviour as BattlePartyIcon;
			if (unit == _selectedUnit)
			{
				if (selTrig == deselTrig)
				{
					icon.Trigger(selTrig, 0.05f * count);
					++count;
				}
				else
				{
					icon.Trigger(selTrig, 0f);
				}
			}
			else if (unit.Exists && !unit.IsDefeated)
			{
				if (selTrig == deselTrig)
				{
					icon.Trigger("Home", 0.05f * count);
					++count;
				}
				else
				{
					icon.Trigger("Home", 0f);
				}
			}
			else
			{
				icon.Trigger(deselTrig, 0.05f * count);
				++count;
			}
		}
		
		_selectInfo.Enable = cursor;
	}

	// SetPartyIconFalse
	private void  SetPartyIconFalse()
	{
		foreach (PLBtlUnit unit in PartyUnits)
		{
			// Hides the selected icon and living icons, leaving defeated unselected icons as they
			// are.
			if (unit == _selectedUnit)
				unit.IconObject.gameObject.SetActive(false);
			else if (unit.Exists && !unit.IsDefeated)
				unit.IconObject.gameObject.SetActive(false);
		}
	}
	
	// SetPartyIconTrue
	private void  SetPartyIconTrue()
	{
		foreach (PLBtlUnit unit in PartyUnits)
		{
			// Every icon is reset to y = -1.5, keeping its x and z, and shown.
			unit.IconObject.transform.localPosition = new Vector3(unit.IconObject.transform.localPosition.x, -1.5f, unit.IconObject.transform.localPosition.z);
			unit.IconObject.gameObject.SetActive(true);
		}
	}

	// SetPartyIconLeaderSkillEffect
	private bool  SetPartyIconLeaderSkillEffect(int unitID, string type, int effectPer, float delayTime = 0.0f)
	{
		// unitID indexes the slide icons while the slide UI is active, and otherwise the position
		// in PartyUnits rather than UnitIndex.
		if (_iconSlideUI.IsActive)
		{
			BattlePartyIcon  icon = (_iconSlideUI.SlideIcon[unitID] as GameObject).GetComponent<BattlePartyIcon>();
			return icon.SSAOnceDestroy(type, effectPer, delayTime);
		}
		else
		{
			BattlePartyIcon  icon = (PartyUnits[unitID].IconObject as GameObject).GetComponent<BattlePartyIcon>();
			return icon.SSAOnceDestroy(type, effectPer, delayTime);
		}
	}

#endregion Pointer

#region Locus

	// LocusFactory_
	private GameObject  LocusFactory_()
	{
		// Charged ?
		GameObject go = null;
		// Reuses the first pooled object and reactivates it, or instantiates scene prefab 5 when
		// the pool is empty.
		if (_locusPool.Count > 0)
		{
			go = _locusPool[0];
			go.SetActive(true);
			_locusPool.RemoveAt(0);
		}
		// New..
		else
		{
			go = Instantiate(_scenePrefabs[5]) as GameObject;
		}
		return go;
	}
	
	// LocusRelease_
	private void  LocusRelease_(GameObject locus)
	{
		// Deactivates the locus and returns it to the pool for LocusFactory_ to hand out again.
		locus.SetActive(false);
		_locusPool.Add(locus);
	}

#endregion Locus
}
