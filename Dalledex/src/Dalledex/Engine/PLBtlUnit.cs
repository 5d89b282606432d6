/*
 * Runs one battle unit: it holds the unit's combat numbers, drives a small state machine over its
 * animation sequences, and turns HP loss into coin, experience and item drops. Stats live in a
 * nested Param. Several of its fields are stored offset by a value from the BattleController, and
 * every setter refreshes a sum and XOR check. Each Tick updates the StateStack: StateMain_ picks
 * and attaches sequences and holds air units at their altitude, StatePause_ freezes the unit for a
 * set time, StateDefeat_ waits for hits to stop, and StateRetire_ ends the unit's life. The
 * IsActive, IsAlive and IsSpawned flags together decide whether the GameObject stays active.
 */
using static gv;
using MiniJSON;
using Dalledex.Battle;
using Dalledex.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// A unit is either run by an outside caller through Tick, or ticks itself in Update when the
	/// base class marks it standalone.
	/// </summary>
	public class PLBtlUnit : PLObjUnit
	{
		// ====================
		#region Prefab Node Aliases
	
		public static readonly string SightNode    = "Sight";
		public static readonly string LockOnNode   = "_LockOn";
		public static readonly string OverheadNode = "LocatorOverhead";
		/// <summary>
		/// The To-prefixed aliases hold the same node names as the three fields above them.
		/// </summary>
		public static readonly string ToSightNode    = "Sight";
		public static readonly string ToLockOnNode   = "_LockOn";
		public static readonly string ToOverheadNode = "LocatorOverhead";
			
		#endregion

		// ====================
		#region Common Sequence Aliases
	
		public static readonly string SkillBack      = "Back";
		public static readonly string SkillFront     = "Front";
		public static readonly string SkillAttack    = "Attack";
		public static readonly string SkillTap       = "Tap";
		public static readonly string SkillChain     = "Chain";
		/// <summary>
		/// Any sequence with this name always overwrites the current one when attached, so a hit
		/// can interrupt whatever the unit is doing.
		/// </summary>
		public static readonly string SkillDamage    = "Damage";
		public static readonly string SkillWin       = "Win";
		/// <summary>
		/// StateMain_ requests this sequence once HP reaches 0, and entering it moves the unit into
		/// StateDefeat_.
		/// </summary>
		public static readonly string SkillDead      = "Dead";
		public static readonly string SkillEnterBoss = "EnterBoss";
		public static readonly string SkillEscape    = "Escape";
        public static readonly string SkillPull      = "Pull";
        public static readonly string SkillGameOver  = "GameOver";
		public static readonly string SkillContinue  = "Continue";
		
		#endregion

		// ====================
		#region Containter: Param
		
		
		[Serializable]
		public class Param
		{
			// ====================
			#region Params
			
			[SerializeField]
			private int _element;
			
			/// <summary>
			/// Fields read through Decode hold the value plus the masked ProtectionCode. Element,
			/// Defence, SkillLv, DropCoin and DropExperience are stored as they are. HpBase and
			/// Offence start at 1, so a new Param has a maximum HP of 1.
			/// </summary>
			[SerializeField]
			private int _hpBase = 1;
			
			[SerializeField]
			private int _hpRatio;
			
			[SerializeField]
			private int _hp;
			
			[SerializeField]
			private int _offenceRatioBase;
			
			[SerializeField]
			private int _offenceRatioWave;
			
			[SerializeField]
			private int _offenceRatioTurn;
			
			[SerializeField]
			private int _offence = 1;
			
			[SerializeField]
			private int _defence = 1;
			
			[SerializeField]
			private int _skillLv = 1;

			[SerializeField]
			private int _tapRatio;

			[SerializeField]
			private int _chainRatio;
			
			[SerializeField]
			private int _dropCoin;
			
			[SerializeField]
			private int _dropExperience;

			#endregion
			
			// ====================
			#region Variables
			
			private BattleController _controller;

            /// <summary>
            /// These hold Sum and Xor as they were after the last setter call. Varify compares them
            /// against freshly computed values.
            /// </summary>
            private int _sumValue;
            private int _xorValue;

			#endregion
			
			// ====================
			#region Constructors
			
			/// <summary>
			/// Default Constructor
			/// </summary>
			public Param()
			{
				// Field initializers run first, so HpBase 1 and HpRatio 0 give HpMax = floor(1 + 1
				// * 0) = 1, and Hp becomes 1. No controller is set yet, so nothing is offset.
				Hp = HpMax;
			}
			
			public Param(Param other)
			{
				// Values are read through the source's getters, which decode them with its
				// controller. They are stored plain here, because the copy has no controller.
				// HpBase and HpRatio are copied before Hp so that the Hp setter clamps against the
				// right HpMax.
				Element = other.Element;
				HpBase = other.HpBase;
				HpRatio = other.HpRatio;
				Hp = other.Hp;
				Offence = other.Offence;
				OffenceRatioBase = other.OffenceRatioBase;
				OffenceRatioWave = other.OffenceRatioWave;
				OffenceRatioTurn = other.OffenceRatioTurn;
				Defence = other.Defence;
				SkillLv = other.SkillLv;
				TapRatio = other.TapRatio;
				ChainRatio = other.ChainRatio;
				DropCoin = other.DropCoin;
				DropExperience = other.DropExperience;
			}

			#endregion

			// ====================
			#region Prperties	
			
			public int Element
			{
				get{ return(_element);}
				set{ _element=value; Commit_(); }
			}

			public int HpBase
			{
				get{ return(Decode(_hpBase)); }
				set{ _hpBase=Encode(value); Commit_(); }
			}

			public int HpRatio
			{
				get{ return(Decode(_hpRatio)); }
				set{ _hpRatio=Encode(value); Commit_(); }
			}
			
			public int Hp
			{
				get{ return(Decode(_hp)); }
				set
				{
					// This setter only clamps from above. The unit-level Hp setter also clamps at
					// 0.
					if(value > HpMax)
						value = HpMax;
					_hp=Encode(value); Commit_();
				}
			}
			
			public int HpMax
			{
				// HpRatio is a percentage bonus on HpBase. For example, HpBase 1000 and HpRatio 25
				// give floor(1000 + 1000 * 0.25) = 1250.
				get{ return(Mathf.FloorToInt(HpBase + (HpBase * (HpRatio * 0.01f)))); }
			}

			public int Offence
			{
				get{ return(Decode(_offence)); }
				set{ _offence=Encode(value); Commit_(); }
			}
			
			public int OffenceRatioBase
			{
				get{ return(Decode(_offenceRatioBase)); }
				set{ _offenceRatioBase=Encode(value); Commit_(); }
			}
			
			public int OffenceRatioWave
			{
				get{ return(Decode(_offenceRatioWave)); }
				set{ _offenceRatioWave=Encode(value); Commit_(); }
			}
			
			public int OffenceRatioTurn
			{
				get{ return(Decode(_offenceRatioTurn)); }
				set{ _offenceRatioTurn=Encode(value); Commit_(); }
			}
			
			public int OffenceRatio
			{
				get
				{
					// All three bonuses are percentage points added to a base of 100. They are
					// reset separately by ApplyStageInit, ApplyWaveInit and ApplyTurnInit.
					return(100
						 + OffenceRatioBase
						 + OffenceRatioWave
						 + OffenceRatioTurn);
				}
			}
			
			public int OffenceValue
			{
				// For example, Offence 200 with base 30, wave 20 and turn 0 gives a ratio of 150,
				// so the result is floor(200 * 1.5) = 300.
				get{ return(Mathf.FloorToInt(Offence * (OffenceRatio * 0.01f))); }
			}
			
			public int Defence
			{
				get{ return(_defence); }
				set{ _defence=value; Commit_(); }
			}
			
			public int SkillLv
			{
				get{ return(_skillLv); }
				set{ _skillLv=value; Commit_(); }
			}
			
			public int TapRatio
			{
				get{ return(Decode(_tapRatio)); }
				set{ _tapRatio=Encode(value); Commit_(); }
			}

			public int ChainRatio
			{
				get{ return(Decode(_chainRatio)); }
				set{ _chainRatio=Encode(value); Commit_(); }
			}

			public int DropCoin
			{
				get{ return(_dropCoin); }
				set{ _dropCoin=value; Commit_(); }
			}
			
			public int DropExperience
			{
				get{ return(_dropExperience); }
				set{ _dropExperience=value; Commit_(); }
			}

			public BattleController Controller
			{
				// Set the controller before any encoded setter runs. Encode and Decode read
				// ProtectionCode on every call, so values written under one controller, or under
				// none, decode differently under another. SetupParam assigns it first.
				set{ _controller=value; }
			}

            public bool Varify
            {
                get
                {
                    // This stays true as long as every change went through a setter, because each
                    // setter calls Commit_. Both checks use decoded values.
                    return(_sumValue == Sum
                        && _xorValue == Xor);
                }
            }

            public int Sum
            {
                get
                {
                    // The sum uses ordinary unchecked int addition, so large totals wrap around
                    // instead of throwing. Varify still compares like with like.
                    return(Element
                        + HpBase
                        + HpRatio
                        + Hp
                        + Offence
                        + OffenceRatioBase
                        + OffenceRatioWave
                        + OffenceRatioTurn
                        + Defence
                        + SkillLv
                        + TapRatio
                        + ChainRatio
                        + DropCoin
                        + DropExperience);
                }
            }

            public int Xor
            {
                get
                {
                    return(Element
                        ^ HpBase
                        ^ HpRatio
                        ^ Hp
                        ^ Offence
                        ^ OffenceRatioBase
                        ^ OffenceRatioWave
                        ^ OffenceRatioTurn
                        ^ Defence
                        ^ SkillLv
                        ^ TapRatio
                        ^ ChainRatio
                        ^ DropCoin
                        ^ DropExperience);
                }
            }

			#endregion

			// ====================
			#region Protected / Private Defines
			
			public int Encode(int value)
			{
				// Encode adds the controller's ProtectionCode, masked with a fixed constant, and
				// Decode subtracts the same amount. So Decode(Encode(v)) returns v while the
				// controller and its code stay the same. Without a controller, both return the
				// value unchanged.
				if(_controller != null) {
					value += (_controller.ProtectionCode & 0x0F030A05);
                }
                return(value);
			}

            public int Decode(int value)
			{
				if(_controller != null) {
					value -= (_controller.ProtectionCode & 0x0F030A05);
                }
                return(value);
			}

            private void Commit_()
            {
                // This recomputes both checks through the getters after every setter, so Varify
                // compares against the latest legitimate state.
                _sumValue = Sum;
                _xorValue = Xor;
            }
			
			#endregion
		}
		
		#endregion
		
		// ====================
		#region Classes: Types
		
		
		public enum Roles
		{
			/// <summary>
			/// ApplyEnemyType sets this from EnemyType. Boss decides which layer plays in the Dead,
			/// Front and Back sequences. Treasure makes ApplyDefeat play Escape instead of paying
			/// drops.
			/// </summary>
			Normal,
			Boss,
			Raid,
			Treasure,
		}

		public enum NaviTypes
		{
			/// <summary>
			/// While the type is None, ApplyChangeNaviType accepts one value. After that the type
			/// stays fixed.
			/// </summary>
			None = 0,
			Heal,
			Huge,
			Wall,
		}
		
		#endregion
		
		// ====================
		#region Variables
		
		private int  _unitIndex;
		
		/// <summary>
		/// _isSpawned, _isAlive and the base _isActive together make up Exists. The setter of each
		/// one re-applies the GameObject's active state.
		/// </summary>
		private bool _isSpawned ;
		private bool _isAlive   = true;
		private bool _isChild   ;
		/// <summary>
		/// Cleared at the start of every Tick and set by ApplyDamage. StateDefeat_ reads it to
		/// restart the retire countdown.
		/// </summary>
		private bool _isDamaged ;
        private bool _isRetired ;
        /// <summary>
        /// Seconds left in StateDefeat_ before StateRetire_. It is set to 0.175 on entry and again
        /// after every hit.
        /// </summary>
        private float _restOfLife;

		[SerializeField]
        private Roles _role;
        private bool _isAssistant;
        private bool _isDrop;

        private bool _keyChain;
        /// <summary>
        /// ApplyChain sets ReqChain only when KeyChain and CanChain are both true. StateMain_ then
        /// plays Chain once and clears CanChain until ApplyTurnInit.
        /// </summary>
        private bool _reqChain;
        private bool _canChain;

		[SerializeField]
        private bool _isHuge;
		[SerializeField]
        private bool _isGuard;
        private bool _isTargeting;
        /// <summary>
        /// Position from 0 to 1 on the controller's HugeCurve. Tick moves it toward 1 at 2 per
        /// second while the unit is huge, and toward 0 otherwise.
        /// </summary>
        private float _hugeTimer;
        private bool _isLifeGauge;
		
		[SerializeField]
		protected float _textureScale = 1f;
		/// <summary>
		/// Multiplier between 1 and 1.5 that LossyScale applies on top of the base scale.
		/// </summary>
		private float _hugeScale = 1f;

		/// <summary>
		/// Height above the field that StateMain_ holds an air unit at. AttachSequence resets it
		/// and _liftSpeed to 0 for every new sequence.
		/// </summary>
		[SerializeField]
		private float _altitude;
		
		[SerializeField]
		private float _liftSpeed;
		
		/// <summary>
		/// Drag applied while an air unit hovers near its altitude. AttachSequence resets it to 0
		/// and gravity scale to 1.
		/// </summary>
		[SerializeField]
		private float _linerDrag;
		
		[SerializeField]
		private float _gravityScale = 1f;

		[SerializeField]
		protected string _debugSeq = string.Empty;

		/// <summary>
		/// StatePause_ pins the unit at _pausedPosition until _pausedTimer runs out, then restores
		/// _pausedVelocity to the rigidbody.
		/// </summary>
		private bool _isPaused;
		private float _pausedTimer;
		private Vector3 _pausedPosition = Vector3.zero;
		private Vector3 _pausedVelocity = Vector3.zero;
		
		private NaviTypes _naviType;
		
		private BattleController _controller;

        private Monster _monsterData;

		[SerializeField]
		private Param _param = new Param();
		
		/// <summary>
		/// Instance IDs of units created by ApplySpawn. Tick drops IDs the controller no longer
		/// finds, and IsIdle stays false while any remain.
		/// </summary>
		private List<int> _spawns = new List<int>();
		private StateStack _stateStack = new StateStack();
		private GameObject _iconObject;
		private BattleLifeGauge _lifeGauge;
		private SojournSSA _hugeSSA;
		private SojournSSA _guardSSA;
		
		#region AI Variables
		
		private bool _aiEnd;
		private int _aiCount;
		private PLBtlUnit _aiTarget;
		private int _aiScore;
		private bool _aiBrink;
		
		#endregion
		
		/// <summary>
		/// Delta time of the current Tick, stored so the state functions can use it. State.Update()
		/// is called without it.
		/// </summary>
		private float _dt;
		
		#endregion
		
		// ====================
		#region Properties
		
		public float HugeScale
		{
			get{ return(_hugeScale); }
			set{ _hugeScale = value; }
		}
		
		public float HugeTimer
		{
			// The timer stays within 0 to 1, the same range Tick keeps it in.
			set{ _hugeTimer = Mathf.Clamp01(value); }
		}
		
		public override float LossyScale
		{
			// The unit's size combines the base _scale with the growth factor. Tick writes it to
			// localScale, and the bounds properties use it to enlarge colliders.
			get{ return(_scale * _hugeScale); }
		}
		
		public float TextureScale
		{
			get{ return(_textureScale); }
			set{ _textureScale = value; }
		}
		
		public override PLObject.UnitGroups UnitGroup
		{
			get{ return(_unitGroup); }
			set
			{
				_unitGroup = value;
				// Changing the group moves the unit and all its children to the matching physics
				// layer.
				SyncUnit_();
			}
		}
		
		public int PhysicsLayer
		{
			get{ return(gameObject.layer); }
			// Setting the layer applies it to every GameObject under this one, not just the root.
			set{ GameHelper.SetLayerToAllGameObjects(gameObject, value); }
		}
		
		public void ResetPhysicsLayer()
		{
			SyncUnit_();
		}
		
		public GameObject SightObject
		{
			get{ return(FindObject(SightNode)); }
		}
		
		public GameObject LockOnObject
		{
			get{ return(FindObject(LockOnNode)); }
		}
		
		public GameObject OverheadObject
		{
			get{ return(FindObject(OverheadNode)); }
		}
		
		public int UnitIndex
		{
			get{ return(_unitIndex); }
			set{ _unitIndex = value; }
		}
		
		public int PopId
		{
			// Gives the same value as UnitIndex.
			get{ return(_unitIndex); }
		}
		
		public Roles Role
		{
			// The getter is private. Outside code reads the role through IsBoss, IsRaid and
			// IsTreasure.
			private get{ return(_role); }
			set{ _role = value; }
		}
		
		public bool IsNavi
		{
			// A navi is a ball-type unit whose element is 0.
			get{ return(IsBall && Element == 0); }
		}
		
		public bool IsBoss
		{
			get{ return(_role == Roles.Boss); }
		}
		
		public bool IsRaid
		{
			get{ return(_role == Roles.Raid); }
		}
		
		public bool IsTreasure
		{
			get{ return(_role == Roles.Treasure); }
		}
		
		public bool IsLeader
		{
			// Only the party unit at index 0 counts as the leader.
			get{ return(IsPartyUnit && UnitIndex == 0); }
		}
		
		public bool IsAssistant
		{
			get{ return(_isAssistant); }
			set{ _isAssistant = value; }
		}
		
		[Obsolete("Use IsAssistant", false)]
		public bool IsFriend
		{
			get{ return(_isAssistant); }
			set{ _isAssistant = value; }
		}
		
		public bool IsDrop
		{
			get{ return(_isDrop); }
			set{ _isDrop = value; }
		}
		
		public bool KeyChain
		{
			get{ return(_keyChain); }
			set{ _keyChain = value; }
		}
		
		public bool ReqChain
		{
			get{ return(_reqChain); }
			set{ _reqChain = value; }
		}
		
		public bool CanChain
		{
			get{ return(_canChain); }
			set{ _canChain = value; }
		}
		
		public bool IsHuge
		{
			get{ return(_isHuge); }
			set{ _isHuge = value; }
		}
		
		public bool IsGuard
		{
			get{ return(_isGuard); }
			set{ _isGuard = value; }
		}
		
		public bool IsTargeting
		{
			get{ return(_isTargeting); }
			set{ _isTargeting = value; }
		}
		
		public override bool IsActive
		{
			get{ return(_isActive); }
			set
			{
				_isActive = value;
				SetActive_();
			}
		}
		
		public bool IsAlive
		{
			get{ return(_isAlive); }
			set
			{
				_isAlive = value;
				SetActive_();
			}
		}
		
		public bool IsSpawned
		{
			get{ return(_isSpawned); }
			set
			{
				_isSpawned = value;
				SetActive_();
			}
		}
		
		public bool IsChild
		{
			get{ return(_isChild); }
			set{ _isChild = value; }
		}
		
		public bool Exists
		{
			// A unit exists only when it is alive, spawned and active. SetActive_ shows or hides
			// the GameObject by this value.
			get{ return(IsAlive && IsSpawned && IsActive == true); }
		}
		
		public bool IsDead
		{
			// Dead is not the same as defeated. HP reaching 0 makes the unit defeated at once, but
			// IsAlive becomes false only later, in StateRetire_, when its last sequence ends.
			get{ return(!_isAlive); }
		}
		
		public bool IsDefeated
		{
			get{ return(_param.Hp <= 0); }
		}
		
		public bool IsRetired
		{
			get{ return(_isRetired); }
			set{ _isRetired = value; }
		}
		
		public bool IsPaused
		{
			// This reads false for a unit that does not exist, even if the pause flag is still
			// set.
			get{ return(Exists && _isPaused == true); }
		}
		
		public bool CanThrow
		{
			// A living unit that has not been spawned yet can be thrown.
			get{ return(IsAlive && !IsSpawned); }
		}
		
		public bool IsTargetable
		{
			get{ return(IsMonster && Exists && !IsDefeated); }
		}
		
		public bool IsIdle
		{
			get
			{
				// A unit that does not exist or is dead counts as idle. Otherwise passive
				// sequences or surviving spawns keep it busy, and it is idle only while Idle is
				// its current sequence.
				if(Exists == false) {
					return(true);
				}
				if(IsDead) {
					return(true);
				}
				if(_passiveSeqs.Count > 0) {
					return(false);
				}
				if(_spawns.Count > 0) {
					return(false);
				}
				return(CurrentSeq == SkillIdle);
			}
		}
		
		public bool IsWait
		{
			// This defers to the current sequence's own wait flag, and is false whenever the unit
			// is idle.
			get
			{
				if(IsIdle) {
					return(false);
				}
				if(_currentSeq == null) {
					return(false);
				}
				return(_currentSeq.IsWait);
			}
		}
		
		public bool IsInTheChain
		{
			get
			{
				if(Exists == false) {
					return(false);
				}
				return(CurrentSeq == SkillChain);
			}
		}
		
		public bool IsGroundType
		{
			get
			{
				// float.Epsilon is the smallest positive float, so this holds only when both
				// values are exactly zero. That is the state AttachSequence leaves them in.
				return(Mathf.Abs(_altitude) < float.Epsilon
					&& Mathf.Abs(_liftSpeed) < float.Epsilon);
			}
		}
		
		public bool IsAirCombatType
		{
			get{ return(!IsGroundType); }
		}
		
		public float Altitude
		{
			get{ return(_altitude); }
			set{ _altitude = value; }
		}
		
		public float LiftSpeed
		{
			get{ return(_liftSpeed); }
			set{ _liftSpeed = value; }
		}
		
		public float LinerDrag
		{
			get{ return(_linerDrag); }
			set{ _linerDrag = value; }
		}
		
		public float GravityScale
		{
			get{ return(_gravityScale); }
			set{ _gravityScale = value; }
		}
		
		public bool IsLifeGauge
		{
			get{ return(_isLifeGauge); }
			set{ _isLifeGauge = value; }
		}
		
		public NaviTypes NaviType
		{
			get{ return(_naviType); }
			set{ _naviType = value; }
		}
		
		public BattleController Controller
		{
			get{ return(_controller); }
			set{ _controller = value; }
		}
		
		public ModelBase ServerModel
		{
			get{ return(_monsterData); }
			set
			{
				// A Monster is stored as given, and an Enemy is converted through GameData. Any
				// other type leaves MonsterData unchanged. The value must not be null, since
				// GetType is called on it.
				var type = value.GetType();
				if(type == typeof(Monster))
				{
					MonsterData = value as Monster;
				}
				else if(type == typeof(Enemy))
				{
					var enemy = value as Enemy;
					MonsterData = Director.GameData.ConvertToMonster(enemy);
				}
			}
		}
		
		public Monster MonsterData
		{
			get{ return(_monsterData); }
			set{ _monsterData = value; }
		}
		
		public GameObject IconObject
		{
			get{ return(_iconObject); }
			set{ _iconObject = value; }
		}
		
		public BattleLifeGauge LifeGauge
		{
			get{ return(_lifeGauge); }
			set{ _lifeGauge = value; }
		}
		
		public MonoBehaviour IconBehaviour
		{
			get
			{
				if(_iconObject == null) {
					return(null);
				}
				// This returns the first MonoBehaviour found on the icon object.
				return(IconObject.GetComponent<MonoBehaviour>());
			}
		}
		
		public bool IsAIEnd
		{
			get{ return(_aiEnd); }
			set{ _aiEnd = value; }
		}
		
		public int AICount
		{
			get{ return(_aiCount); }
			set{ _aiCount = value; }
		}
		
		public PLBtlUnit AITarget
		{
			get{ return(_aiTarget); }
			set{ _aiTarget = value; }
		}
		
		public int AIScore
		{
			get{ return(_aiScore); }
			set{ _aiScore = value; }
		}
		
		public bool AIBrink
		{
			get{ return(_aiBrink); }
			set{ _aiBrink = value; }
		}
		
		public Bounds CollisionBounds
		{
			get
			{
				// The bounds are the union of all 2D colliders on the collision object. Without
				// that object, or with no colliders, the result is an empty Bounds at the origin.
				var collision = CollisionObject;
				if(collision == null) {
					return(default(Bounds));
				}
				
				var colliders = collision.GetComponents<Collider2D>();
				var bounds = new Bounds();
				bool isFirst = true;
				foreach(var item in colliders)
				{
					if(isFirst)
						bounds = item.bounds;
					else
						bounds.Encapsulate(item.bounds);
					isFirst = false;
				}
				
				// Bounds.Expand adds to the size, so the size grows by extents times (scale - 1).
				// For example, a width of 4 at LossyScale 1.5 becomes 4 + 2 * 0.5 = 5. Scales of 1
				// or below leave the bounds unchanged.
				float extra = LossyScale - 1f;
				if(extra > float.Epsilon) {
					bounds.Expand(bounds.extents * extra);
				}
				return(bounds);
			}
		}
		
		public Bounds ShapeBounds
		{
			get
			{
				// This uses the same union and growth rule as CollisionBounds, applied to the
				// solid shape colliders.
				var shape = ShapeObject;
				if(shape == null) {
					return(default(Bounds));
				}
				
				var colliders = shape.GetComponents<Collider2D>();
				var bounds = new Bounds();
				bool isFirst = true;
				foreach(var item in colliders)
				{
					if(isFirst)
						bounds = item.bounds;
					else
						bounds.Encapsulate(item.bounds);
					isFirst = false;
				}
				
				float extra = LossyScale - 1f;
				if(extra > float.Epsilon) {
					bounds.Expand(bounds.extents * extra);
				}
				return(bounds);
			}
		}
		
		public Param RawParam
		{
			get{ return(_param); }
		}
		
		public int Element
		{
			get{ return(_param.Element); }
			set{ _param.Element = value; }
		}
		
		public int HpBase
		{
			get{ return(_param.HpBase); }
			set
			{
				// Lowering the base can drop HpMax below the current HP, so HP is clamped right
				// after.
				_param.HpBase = value;
				if(Hp > HpMax) {
					Hp = HpMax;
				}
			}
		}
		
		public int HpMax
		{
			get{ return(_param.HpMax); }
		}
		
		public int Hp
		{
			get{ return(_param.Hp); }
			set
			{
				// Param.Hp only clamps from above, so this setter also handles the lower end. For
				// example, Hp 30 minus 50 stores -20 and is then set to 0.
				_param.Hp = value;
				if(_param.Hp > HpMax) {
					_param.Hp = HpMax;
				}
				else if(_param.Hp < 0) {
					_param.Hp = 0;
				}
			}
		}
		
		public float HpRatio
		{
			// This returns a multiplier rather than the stored percentage, so HpRatio 25 reads as
			// 1.25.
			get{ return(1f + (_param.HpRatio * 0.01f)); }
		}
		
		public int Offence
		{
			get{ return(_param.OffenceValue); }
		}
		
		public float OffenceRatio
		{
			// The ratio properties below turn stored percentage points into fractions. For
			// example, 150 becomes 1.5.
			get{ return(_param.OffenceRatio * 0.01f); }
		}
		
		public float OffenceRatioBase
		{
			get{ return(_param.OffenceRatioBase * 0.01f); }
		}
		
		public float OffenceRatioWave
		{
			get{ return(_param.OffenceRatioWave * 0.01f); }
		}
		
		public float OffenceRatioTurn
		{
			get{ return(_param.OffenceRatioTurn * 0.01f); }
		}
		
		public int Defence
		{
			get{ return(_param.Defence); }
		}
		
		public int SkillLv
		{
			get{ return(_param.SkillLv); }
			set{ _param.SkillLv = value; }
		}
		
		public float TapRatio
		{
			get{ return(_param.TapRatio * 0.01f); }
		}
		
		public float ChainRatio
		{
			get{ return(_param.ChainRatio * 0.01f); }
		}
		
		public int DropCoin
		{
			get{ return(_param.DropCoin); }
			set{ _param.DropCoin = value; }
		}
		
		public int DropExperience
		{
			get{ return(_param.DropExperience); }
			set{ _param.DropExperience = value; }
		}
		
		public bool HasLeaderSkill
		{
			get
			{
				// Only the leader or an assistant can have a leader skill, and only when its
				// monster data carries a skill ID. An ID that StringHelper.IntValue reads as 0
				// counts as none.
				if(IsLeader == false
				&& IsAssistant == false) {
					return(false);
				}
				if(_monsterData == null) {
					return(false);
				}
				
				string skillId = _monsterData.LeaderSkillId;
				if(string.IsNullOrEmpty(skillId)) {
					return(false);
				}
				if(StringHelper.IntValue(skillId, 0, false) == 0) {
					return(false);
				}
				return(true);
			}
		}
		
		public StateStack State
		{
			get{ return(_stateStack); }
		}
		
		public string DebugSeq
		{
			get{ return(_debugSeq); }
		}
		
		#endregion
		
		// ====================
		#region Avaloon Callbacks
		
		protected override void Initialize ()
		{
			base.Initialize ();
			
			// The unit registers itself as the spawner, so units it spawns pass it on as their
			// Spawner. It then pushes StateMain_, so the first Tick already has a state to run.
			_spawner = this;
			
			State.Push(StateMain_);
		}
		
		protected override void Awake ()
		{
			base.Awake ();
			
			// When the shape object has no collider, this gives it a solid copy of the first
			// collider on the collision object, of the same type, material and size. It also
			// copies the collision object's local transform so the two line up.
			var collision0 = CollisionObject;
			var shape0 = ShapeObject;
			if(collision0 != null
			&& shape0 != null)
			{
				var src = collision0.GetComponent<Collider2D>();
				if(src != null
				&& shape0.GetComponent<Collider2D>() == null)
				{
					var src_= src as BoxCollider2D;
					var src0= src as CircleCollider2D;
					var src1= src as PolygonCollider2D;
					if(src_ != null)
					{
						var dst = shape0.AddComponent<BoxCollider2D>();
						dst.isTrigger = false;
						dst.sharedMaterial = src_.sharedMaterial;
						dst.size = src_.size;
						dst.center = src_.center;
					}
					else if(src0 != null)
					{
						var dst = shape0.AddComponent<CircleCollider2D>();
						dst.isTrigger = false;
						dst.sharedMaterial = src0.sharedMaterial;
						dst.radius = src0.radius;
						dst.center = src0.center;
					}
					else if(src1 != null)
					{
						var dst = shape0.AddComponent<PolygonCollider2D>();
						dst.isTrigger = false;
						dst.sharedMaterial = src1.sharedMaterial;
						dst.points = src1.points;
					}
					
					shape0.transform.localPosition = collision0.transform.localPosition;
					shape0.transform.localRotation = collision0.transform.localRotation;
					shape0.transform.localScale = collision0.transform.localScale;
				}
			}
			
			// When there is no lock-on node, this builds one from the collision collider as a
			// trigger, 1.5 times larger in x and y, and places it under the collision object.
			var lockOn = LockOnObject;
			{
				var src = collision0;
				if(src != null
				&& lockOn == null)
				{
					lockOn = new GameObject();
					lockOn.name = LockOnNode;
					
					var collider = src.GetComponent<Collider2D>();
					if(collider != null
					&& lockOn.GetComponent<Collider2D>() == null)
					{
						var src_= collider as BoxCollider2D;
						var src0= collider as CircleCollider2D;
						var src1= collider as PolygonCollider2D;
						if(src_ != null)
						{
							var dst = lockOn.AddComponent<BoxCollider2D>();
							dst.isTrigger = true;
							dst.sharedMaterial = src_.sharedMaterial;
							dst.size = src_.size;
							dst.center = src_.center;
						}
						else if(src0 != null)
						{
							var dst = lockOn.AddComponent<CircleCollider2D>();
							dst.isTrigger = true;
							dst.sharedMaterial = src0.sharedMaterial;
							dst.radius = src0.radius;
							dst.center = src0.center;
						}
						else if(src1 != null)
						{
							var dst = lockOn.AddComponent<PolygonCollider2D>();
							dst.isTrigger = true;
							dst.sharedMaterial = src1.sharedMaterial;
							dst.points = src1.points;
						}
						
						lockOn.transform.localPosition = Vector3.zero;
						lockOn.transform.localEulerAngles = Vector3.zero;
						lockOn.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
						lockOn.transform.parent = src.transform;
					}
				}
			}
			
			var image = ImageObject;
			if(image != null)
			{
				// The texture scale applies only to the image node, so it changes what is drawn
				// without changing the colliders.
				image.transform.localScale = new Vector3(_textureScale, _textureScale, 1f);
			}
		}
		
		protected override void Start ()
		{
			base.Start ();
			
			// A controller assigned before Start is kept. Otherwise the shared instance is used.
			if(Controller == null)
				Controller = BattleController.Instance;
		}
		
		protected override void FixedUpdate ()
		{
            // Physics is skipped completely for units that do not exist.
            if(Exists == false) {
                return;
            }

			base.FixedUpdate ();
			
			if(IsAirCombatType)
            {
                // A negative layer means there is no enemy layer to test against. Otherwise the
                // downward ray checks both the field and that enemy layer.
                int layer = Dalledex.Battle.BattleUtils.GetRelativeEnemyLayer(this);
				if(layer >= 0)
				{
					var p0 = transform.position;
					var mask = GameHelper.FieldLayerMask | (1 << layer);

					var hit = Physics2D.Raycast(new Vector2(p0.x, p0.y)
						, -Vector2.up, Mathf.Infinity, mask);
					if(hit)
					{
						// An air unit within its altitude plus 0.01 of what lies below reports an
						// AltitudeBelow collision to its current sequence.
						if(p0.y <= (hit.point.y + _altitude + 0.01f))
						{
	                        CollisionOrCurrent(CollisionFlags.AltitudeBelow);
						}
					}
				}
            }
        }

        protected override void Update()
        {
            // Only a standalone unit forces itself alive, spawned and active and ticks itself.
            // Otherwise Update does nothing, and Tick has to be driven by the caller.
            if (_isStandalone == true)
            {
                IsActive = true;
                IsAlive = true;
                IsSpawned = true;
                Tick(Director.DeltaTime);
            }
        }
		
		#endregion
		
		// ====================
		#region Public Interface
		public override void Tick (float dt)
		{
            // The life gauge is updated before the Exists check, so it also gets hidden for units
            // that no longer exist.
            _collisionClear = true;
            
            if (_lifeGauge != null)
            {
                // A boss shows its gauge whenever IsLifeGauge is set, even after it is retired or
                // gone. Other units need to exist and not be retired.
                bool flag = Exists && !IsRetired && IsLifeGauge;
                if (IsBoss) {
                    flag = IsLifeGauge;
                }
				_lifeGauge.gameObject.SetActive(flag);
			}
			
			if(Exists == false) {
                return;
            }
			
			// _isDamaged is cleared and _dt stored before State.Update, so the state functions see
			// this frame's values, and ApplyDamage calls after this point mark the current frame.
			_isDamaged = false;
			_dt = dt;

			State.Update();
			
			if(Controller != null)
			{
				// Spawn IDs the controller can no longer find are removed, so IsIdle stops waiting
				// on them.
				_spawns.RemoveAll(id => Controller.FindSpawnWithId(id) == null);
			}
			
			if(IsBall == false) {
    			if(IsHuge) {
                    // The timer moves 2 per second. At dt 0.02 it goes from 0 to 1 in 25 frames,
                    // or half a second. The curve then maps it to a growth between 1 and 1.5.
                    // Without a controller the ratio stays 0 and the scale stays 1. Ball units
                    // skip growth entirely.
                    _hugeTimer += (_dt * 2f);
                }
    			else {
                    _hugeTimer -= (_dt * 2f);
                }

                _hugeTimer = Mathf.Clamp01(_hugeTimer);

                float ratio = 0f;
		        if(Controller != null) {
			        ratio = Controller.HugeCurve.Evaluate(_hugeTimer);
                }
				_hugeScale = Mathf.Lerp(1f, 1.5f, ratio);
			}

			// The full scale is written every tick, with x made negative while the unit is
			// flipped. Any scale set elsewhere is therefore overwritten.
			Vector3 scale = new Vector3(LossyScale, LossyScale, 1f);
			if(_isFlipped == true) {
				scale.x *= -1f;
            }
			transform.localScale = scale;

            // Contacts and triggers are cleared at the end of the tick, so collisions recorded
            // before the next Tick are the ones seen then.
            _contacts.Clear();
            TriggerClear();
		}	
		
		public override void Kill ()
		{
            base.Kill();
        }
		
		public override bool AttachSequence (PLSeqCtrl sequence, bool overwrite = false)
		{
            if(sequence == null) {
                return(false);
            }
			
			// Damage always replaces the current sequence, even when the caller did not ask for an
			// overwrite.
			overwrite |= (sequence.Name == SkillDamage);
			
            if(base.AttachSequence (sequence, overwrite) == false) {
                return(false);
            }
			
			var act = sequence.Name;
			// Attack, Tap and Chain tag the sequence with a damage type. Other names may instead
			// pick a role-specific layer.
			if(act == SkillAttack)
				sequence.DamageType = DamageTypes.Attack;
			else if(act == SkillTap)
				sequence.DamageType = DamageTypes.Tap;
			else if(act == SkillChain)
				sequence.DamageType = DamageTypes.Chain;
			else
			{
				var rgos = GameHelper.CollectGameObjects(sequence.gameObject);
				if(act == SkillDead
				|| act == SkillFront
				|| act == SkillBack)
				{
					// For Dead, Front and Back, a sequence may hold one layer for normal units and
					// one for bosses. The layer that does not match the unit's role is put to
					// sleep. Both layers must be present for either to change.
					var normal = rgos.Find(item => item.name == "Layer1"
						|| item.name == "LayerNormal");
					var boss = rgos.Find(item => item.name == "Layer2"
						|| item.name == "LayerBoss");
					
					if(normal != null
					&& boss != null)
					{
						var normalCmdLayer = normal.GetComponent<PLCmdLayer>();
						if(normalCmdLayer != null)
							normalCmdLayer.IsSleep = IsBoss;
						var bossCmdLayer   = boss.GetComponent<PLCmdLayer>();
						if(bossCmdLayer != null)
							bossCmdLayer.IsSleep = !IsBoss;
					}
				}
			}

            // Reset Params
           _altitude = 0f;
           // Zeroing lift along with altitude makes the unit ground type until the new sequence
           // sets them again, so StateMain_ stops holding it in the air.
           _liftSpeed = 0f;
           
           _linerDrag = 0f;
           _gravityScale = 1f;
           SetLinerDrag(_linerDrag);
           SetGravityScale(_gravityScale);
           
           if(Controller != null)
           {
               var p0 = transform.localPosition;
               // Depth comes from the controller for the sequence just attached, so each action
               // can sit in front of or behind others.
               p0.z = Controller.GetZOffset(CurrentSeq);
               transform.localPosition = p0;
           }

            // Collision and shape objects are switched back on for every new sequence, in case an
            // earlier one disabled them.
            var collision = CollisionObject;
            if(collision != null) {
                collision.SetActive(true);
            }
            var shape = ShapeObject;
            if(shape != null) {
                shape.SetActive(true);
            }
			
			return(true);
		}
		
		public void SetupParam(BattleController controller = null)
		{
            // Without monster data, nothing changes and the current Param values stay.
            if(_monsterData == null) {
                return;
            }

			// The controller is set before any value is written, so every encoded field uses the
			// same offset.
			_param.Controller = controller;
			_param.Element = (int)_monsterData.Element;
			// HpBase and a zero HpRatio are set before Hp, so HpMax is already final when Hp is
			// filled to it.
			_param.HpBase = (int)(_monsterData.Hp + _monsterData.HpAddition);
			_param.HpRatio = 0;
			_param.Hp = HpMax;
			_param.Offence = (int)(_monsterData.Attack + _monsterData.AttackAddition);
			_param.OffenceRatioBase = 0;
			_param.OffenceRatioWave = 0;
			_param.OffenceRatioTurn = 0;
			_param.Defence = (int)(_monsterData.Defence + _monsterData.DefenceAddition);
			// SkillLv starts at 1, plus one level per skill-up.
			_param.SkillLv = (int)(1 + _monsterData.SkillUpCount);
			_param.TapRatio = 0;
			_param.ChainRatio = 0;
			_param.DropCoin = 0;
			_param.DropExperience = 0;
        }
		
		public void ShareParam(PLBtlUnit other)
		{
			// Both units now use one Param object, so damage or growth on either shows on both.
			_param = other._param;
		}
		
		public void CopyParam(PLBtlUnit other)
		{
			// This makes an independent copy without a controller. Later changes to either unit's
			// stats do not affect the other.
			_param = new Param(other._param);
		}
		
		public void Respawn()
		{
            // IsSpawned becomes false before IsAlive becomes true, so the GameObject stays
            // inactive until the unit is spawned again.
            IsActive = false;
            IsSpawned = false;
            IsAlive = true;
			
            IsFlipped = false;
            IsRetired = false;
			Hp = HpMax;

			Vector3 scale = this.transform.localScale;
			// The flip from negative x scale is undone here, since IsFlipped was just cleared.
			scale.x = Math.Abs(scale.x);
			this.transform.localScale = scale;
			
			SyncUnit_();
			
			// The state stack is rebuilt from scratch, so a unit that was paused, defeated or
			// retired starts over in StateMain_.
			State.Clear();
			State.Push(StateMain_);
        }
		
		public void ApplyStageInit()
		{
			// The init calls cascade: a stage reset also resets the wave bonus, and a wave reset
			// also resets the turn bonus.
			_param.OffenceRatioBase = 0;
			
			ApplyWaveInit();
		}
		
		public void ApplyWaveInit()
		{
			_param.OffenceRatioWave = 0;
			
			ApplyTurnInit();
		}
		
		public void ApplyTurnInit()
		{
			_param.OffenceRatioTurn = 0;
			
			KeyChain = false;
			// Only party monsters may chain again in a new turn. KeyChain and ReqChain are
			// cleared, so a chain must be requested anew.
			CanChain = IsPartyMonster;

            _reqChain = false;
		}
		
		public void ApplyGrowOffenceBase(float value)
		{
			// The value is a fraction that gets added as percentage points. For example, 0.3 adds
			// 30, so a base bonus of 0 becomes 30 and the offence ratio becomes 130.
			_param.OffenceRatioBase += Mathf.RoundToInt(value * 100f);
		}
		
		public void ApplyGrowOffenceWave(float value)
		{
			_param.OffenceRatioWave += Mathf.RoundToInt(value * 100f);
		}
		
		public void ApplyGrowOffenceTurn(float value)
		{
			_param.OffenceRatioTurn += Mathf.RoundToInt(value * 100f);
		}
		
		public void ApplyGrowHp(float value)
		{
			// The HP ratio and current HP both grow. For example, HpBase 1000 and Hp 800 with
			// value 0.5 give HpRatio 50, HpMax 1500 and Hp 1300.
			_param.HpRatio += Mathf.RoundToInt(value * 100f);
            Hp += Mathf.RoundToInt(HpBase * value);
        }
		
		public void ApplyGrowTapRatio(float value)
		{
			_param.TapRatio += Mathf.RoundToInt(value * 100f);
		}

		public void ApplyGrowChainRatio(float value)
		{
			_param.ChainRatio += Mathf.RoundToInt(value * 100f);
		}		

        public void ApplyChain()
        {
            // A chain is requested only when this unit holds the key and may still chain this
            // turn.
            _reqChain = (_keyChain && _canChain == true);
        }

        public void ApplyPause(float timer)
        {
            // A longer timer always extends the pause. A call while already paused only does that.
            if(_pausedTimer < timer) {
               _pausedTimer = timer;
            }

            if(_isPaused) {
                return;
            }
            
            _isPaused = true;
            _pausedTimer = timer;
            // Position and velocity are saved only on the first call, and StatePause_ restores
            // them when the pause ends. StateMain_ sees the flag and switches to StatePause_.
            _pausedPosition = gameObject.transform.position;
            _pausedVelocity = rigidbody2D.velocity;
        }

		public bool ApplyDamage (int value, bool isWeak)
		{
            // Negative damage and retired units are ignored.
            if(value < 0) {
                return(false);
            }
			
			if(IsRetired) {
				return(false);
			}

			if(IsDefeated == false)
			{
				// A living unit plays Damage and shows either its normal or its weak layer,
				// depending on isWeak.
				var seq = ApplyRequestSequence(SkillDamage);
				if(seq != null)
				{
			        var layers = seq.gameObject.GetComponentsInChildren<PLCmdLayer>();
			        foreach(var layer in layers)
			        {
				        var name = layer.gameObject.name;
				        if(name == "LayerNormal")
					        layer.IsSleep = isWeak;
				        else if(name == "LayerWeak")
					        layer.IsSleep = !isWeak;
			        }
				}
			}
			
			// ダメージ
			_isDamaged = true;
			
			// Hitting a unit that is already defeated only marks it as damaged, which restarts its
			// retire countdown in StateDefeat_.
			if(IsDefeated) {
                return(false);
            }
			
			int hp0 = Hp;
				Hp -= value;
			int hp1 = Hp;
			// The HP before and after the hit go to ApplyDrop, which pays the drops for each tenth
			// of HP crossed. The method returns true only for the hit that brings HP to 0.
			ApplyDrop(hp0, hp1, true);
			
			return(IsDefeated);
		}

		public void ApplyDrop(int hp0, int hp1, bool itemFlag)
		{
			// Drops need a controller. Without one, losing HP pays nothing.
			if(Controller == null) {
				return;
			}
			
			// Drop
			int[] ary0 = new int[11];
			// The count arrays are indexed by HP tenths from 1 to 10. Index 0 holds the half paid
			// out on defeat, rounded up.
			int[] ary1 = new int[11];

			ary0[0] = Mathf.CeilToInt(DropCoin * 0.5f);
			ary1[0] = Mathf.CeilToInt(DropExperience * 0.5f);

			int coinSum = DropCoin - ary0[0];
			int exprSum = DropExperience - ary1[0];

			for(int p=1; p<=10;p++)
			{
				ary0[p] = 0;
				ary1[p] = 0;
			}

			// The other half is spread over every second tenth. With DropCoin 20, index 0 gets 10,
			// and coinSum 10 splits as 2 each at tenths 10, 8, 6, 4 and 2. The loop stops once
			// nothing remains.
			int remains = coinSum;
			for(int n=0; n<5; n++)
			{
				if(remains <= 0) {
					break;
				}

				int percent = (8 - (n * 2));
				int sub = Mathf.FloorToInt(coinSum * percent * 0.1f);
				ary0[percent + 2] = remains - sub;
				remains = sub;
			}

			remains = exprSum;
			for(int n=0; n<5; n++)
			{
				if(remains <= 0) {
					break;
				}
				
				int percent = (8 - (n * 2));
				int sub = Mathf.FloorToInt(exprSum * percent * 0.1f);
				// Experience uses the same split shifted down by one, at tenths 9, 7, 5, 3 and 1,
				// so experience drops fall between coin drops.
				ary1[percent + 1] = remains - sub;
				remains = sub;
			}
			
			// HP is turned into tenths of the maximum, rounded up. For example, HpMax 1000 and HP
			// 650 give 7.
			int oldHpRatio = Mathf.CeilToInt((hp0 * 10) / (float)HpMax);
			int newHpRatio = Mathf.CeilToInt((hp1 * 10) / (float)HpMax);
			if(newHpRatio == 0 && hp1 > 0){ // Hpの値が1以上なら必ず1以上が代入されるようにする。
			    newHpRatio = 1;	
			}


			int dropItemIndex = 0;
			var stageInfo = Director.GameData.GetMissionStageInfo();
			// Only enemy monsters pay drops.
			if(IsEnemyMonster)
			{
				// Every tenth crossed pays its bucket. Going from 1000 to 650 HP out of 1000 walks
				// through n = 10, 9 and 8, paying 2 coins at 10, 2 experience at 9 and 2 coins at
				// 8.
				for(int n=oldHpRatio; n>newHpRatio; n--)
				{
					if(n <= 0) {
						continue;
					}
					
					for(int p=0; p<ary0[n]; p++)
					{
						Controller.ApplyDrop(this, BattleDrops.Types.Coin, dropItemIndex, (int)stageInfo.DropCoin);
						++dropItemIndex;
					}
					
					for(int p=0; p<ary1[n]; p++)
					{
						Controller.ApplyDrop(this, BattleDrops.Types.Expr, dropItemIndex, 0);
						++dropItemIndex;
					}
				}

				// The defeat payout happens only on the transition from positive HP to zero or
				// below. It includes the monster or treasure item when itemFlag is set, followed
				// by the index 0 coins and experience.
				if(oldHpRatio > 0 && hp1 <= 0)
				{
					if(itemFlag == true)
					{
						if(IsDrop)
						{
							Controller.ApplyDrop(this, BattleDrops.Types.Monster, dropItemIndex, 0);
						}
						else if(IsTreasure)
						{
							Controller.ApplyDrop(this, BattleDrops.Types.Treasure, 0, 0);
						}

						// The drop index advances by one whenever itemFlag is set, whether or not
						// an item was actually dropped.
						++dropItemIndex;
					}
					
					for(int p=0; p<ary0[0]; p++)
					{
						Controller.ApplyDrop(this, BattleDrops.Types.Coin, dropItemIndex, (int)stageInfo.DropCoin);
						++dropItemIndex;
					}
					
					for(int p=0; p<ary1[0]; p++)
					{
						Controller.ApplyDrop(this, BattleDrops.Types.Expr, dropItemIndex, 0);
						++dropItemIndex;
					}
				}
			}
		}
	
		public int ApplyRecovery(int value)
		{
			// Defeated or full-HP units gain nothing and return 0. Negative amounts count as 0.
			if(IsDefeated) {
				return(0);
            }
			if(Hp >= HpMax) {
				return(0);
			}
			if(value < 0) {
                value = 0;
            }

			// The Hp setter clamps at HpMax, but the returned amount is the one passed in. For
			// example, Hp 950 of 1000 plus 100 gives 1000 and returns 100.
			Hp += value;
			
			return(value);
		}
		
		public int ApplyRecoveryWithRatio(float value)
		{
			// The ratio is a fraction of maximum HP, rounded down. For example, HpMax 1000 at 0.25
			// restores 250.
			int amount = Mathf.FloorToInt(HpMax * value);
			return(ApplyRecovery(amount));
		}	

        public void ApplyHuge(bool value)
        {
            // Repeated calls with the same value do nothing, so only one effect is ever attached.
            if(_isHuge == value) {
                return;
            }
            _isHuge = value;
            
			if(value == true)
			{
				// The effect goes under the Center_scale node if there is one, otherwise under the
				// root. It sits slightly in front on z at 0.01 scale, and it is destroyed when
				// growth is switched off or the unit is defeated.
				var ssa = SojournSSA.Factory(AssetsController.Instance, "SEF_itemget_big_b", null, false);
				if(ssa != null)
				{
					var go0 = ssa.gameObject;
					var go1 = FindObject("Center_scale");
					if(go1 == null) {
						go1 = gameObject;
					}
					
					go0.transform.parent = go1.transform;
					go0.transform.localPosition = new Vector3(0f, 0f, -0.1f);
					go0.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
					
					// PlayTimes = 0
					ssa.PlayTimes = 0;
				}

				_hugeSSA = ssa;
			}
			else
			{
				if(_hugeSSA != null)
				{
					Destroy(_hugeSSA.gameObject);
					_hugeSSA = null;
				}
			}
        }
		
		public void ApplyGuard(bool value)
		{
            if(_isGuard == value) {
                return;
            }
            _isGuard = value;
			
			if(value == true)
			{
				// The guard effect follows the same pattern as ApplyHuge, using its own effect and
				// field.
				var ssa = SojournSSA.Factory(AssetsController.Instance, "SEF_itemget_armor_b", null, false);
				if(ssa != null)
				{
					var go0 = ssa.gameObject;
					var go1 = FindObject("Center_scale");
					if(go1 == null) {
						go1 = gameObject;
					}
					
					go0.transform.parent = go1.transform;
					go0.transform.localPosition = new Vector3(0f, 0f, -0.1f);
					go0.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
					
					// PlayTimes = 0
					ssa.PlayTimes = 0;
				}
				
				_guardSSA = ssa;
			}
			else
			{
				if(_guardSSA != null)
				{
					Destroy(_guardSSA.gameObject);
					_guardSSA = null;
				}
			}
		}

		public void ApplyEnemyType(EnemyType type)
		{
			switch(type)
			{
			// Any EnemyType not listed falls through to the Normal role.
			default:
			case EnemyType.Normal:
				Role = Roles.Normal;
				break;
			case EnemyType.Boss:
				Role = Roles.Boss;
				break;
			case EnemyType.RaidBoss:
				Role = Roles.Raid;
				break;
			case EnemyType.Treasure:
				Role = Roles.Treasure;
				break;
			}
		}

		public void ApplyChangeNaviType(NaviTypes value)
		{
			// Only the first non-None value sticks. Later calls keep the existing type.
			if(_naviType == NaviTypes.None) {
				_naviType = value;
			}
		}
		
		public PLBtlUnit ApplySpawn(GameObject prefab, string parentName, bool asChild = true)
		{
			if(prefab == null) {
				return(null);
			}
			// The prefab must carry a PLBtlUnit. Otherwise nothing is created and null is
			// returned.
			if(prefab.GetComponent<PLBtlUnit>() == null) {
				return(null);
			}

			var go = (Instantiate(prefab) as GameObject);
			var unit = go.GetComponent<PLBtlUnit>();
			// The new unit inherits this unit's group, and with it the matching physics layer,
			// along with its spawner.
			unit.UnitType = PLObject.UnitTypes.Spawn;
			unit.UnitGroup = this._unitGroup;
			unit.Spawner = this.Spawner;
			
			if(string.IsNullOrEmpty(parentName) == false)
			{
				var go0 = FindObject(parentName);
				if(go0 != null)
				{
					go.transform.position = go0.transform.position;
					// The spawn copies the node's position and rotation and takes its world scale.
					// When parented, its local scale goes back to one, because it now inherits the
					// node's scale.
					go.transform.localScale = go0.transform.lossyScale;
					go.transform.localEulerAngles = go0.transform.localEulerAngles;
					
					if(asChild)
					{
						go.transform.parent = go0.transform;
						go.transform.localScale = Vector3.one;
					}
				}
			}
			
			// Without a controller, the spawn is neither registered nor tracked, so it never holds
			// up IsIdle.
			if(Controller != null)
			{
				Controller.ApplyUnitSpawn(unit);
				this._spawns.Add(unit.GetInstanceID());
			}
			
			return(unit);
		}
		
		public PLBtlUnit ApplySpawn(string alias, string parentName, bool asChild = true)
		{
			UnityEngine.Object oldBody = null;
			// An alias that is not in the table returns null without spawning anything.
			if(Aliases.GetTable().TryGetValue(alias, out oldBody) == false) {
				return(null);
			}
			
			return(ApplySpawn(oldBody as GameObject, parentName, asChild));
		}

		public void ApplyDefeat()
		{
			// Only a living, existing unit reacts. A treasure escapes. Any other unit first pays
			// every remaining HP tenth, without an item drop, and is then set to 0 HP, so
			// StateMain_ plays Dead on its next update.
			if(Exists)
			{
                if(IsAlive)
                {
                    if(IsTreasure == true)
                    {
                        ApplyRequestSequence(PLBtlUnit.SkillEscape);
                    }
                    else
                    {
                        ApplyDrop(Hp, 0, false);
                        Hp = 0;
                    }
                }
			}
		}
		#endregion
		
		// ====================
		#region Protected / Private Defines
		
		private void SetActive_()
		{
			// The GameObject is active exactly when Exists holds, so clearing any one of the three
			// flags hides it.
			gameObject.SetActive(Exists);
		}
		
		private void SyncUnit_()
		{
			// The checks run in order: enemy, then stray, then ball. A unit that matches none of
			// them stays on the party layer.
			int layer = GameHelper.PartyLayer;
            if(IsEnemyUnit) {
                layer = GameHelper.EnemyLayer;
            }
            else if(IsStrayUnit) {
                layer = GameHelper.StrayLayer;
            }
            else if(IsBall) {
                layer = GameHelper.StuffLayer;
            }
			
			PhysicsLayer = layer;
		}
		
		#region AI Functions
		
		/// <summary>
		/// This scores how this unit's attack area relates to the target, using the attack boxes
		/// from the Sight node's PLSight and the target's collision bounds. Step 0 returns a code
		/// from 1 to 6, and any other step returns 1.
		/// </summary>
		public int QueryAIScore(PLBtlUnit target, int step, int defaultScore,bool flip = false,bool lockOn = false)
		{
			GameObject SightGO = SightObject;
			PLSight sight = SightGO.GetComponent<PLSight>();
			List<Bounds> bounds = sight.GetAttackBounds(flip,Scale);
			
			Bounds bounds2 = target.CollisionBounds;	
				
			float x0 = transform.position.x;
			float x1 = transform.position.x;
			
			bool isBase = false;
			bool isHit = false;
			bool isOver = false;
			bool isOverSub = false;
			bool is30 = false;
			
			bool isOver40 = false;
			
			
			//画面のどっちにいるのかを判定
			if( transform.position.x > 23 || transform.position.x < 9  ){
				// A unit outside x 9 to 23 clears its brink flag. At step 0 it also turns to face
				// the target.
				if(step==0) {
					IsFlipped = target.transform.position.x<transform.position.x;
					flip = IsFlipped;
				}
				_aiBrink = false;
			}
				
			// When the Center_flat locator is missing on either side, an error is logged and the
			// root transform is used instead.
			Transform targetLocater = target.transform.FindChild("Locator/Center_flat");
			if( targetLocater == null ) {
				GameHelper.Error("Missing Locator " + target.name);
				targetLocater = target.transform;
			}
			
			Transform unitLocater = transform.FindChild("Locator/Center_flat");
			if( unitLocater == null ) {
				GameHelper.Error("Missing Locator " + name);
				unitLocater = transform;
			}
				
			Vector2 targetBaseV2 = new Vector2(targetLocater.position.x,targetLocater.position.y);
			Vector2 unitBaseV2 = new Vector2(unitLocater.position.x,unitLocater.position.y);
			
			Vector2 tmpV2 = targetBaseV2 - unitBaseV2;
			Vector3 tmp = new Vector3(tmpV2.x,tmpV2.y);
			
			// The angles measure how close the direction to the target is to straight up and
			// straight down. Without lock-on, anything within 40 degrees of either marks the
			// target as steep.
			float angle = Vector3.Angle(tmp,Vector3.up);	
			float angle2 = Vector3.Angle(tmp,Vector3.down);	
			
			// With lock-on, the steep test is skipped and the brink flag is cleared. At step 0 the
			// unit turns to the target first if the flag was set.
			if(lockOn){
				if(step==0){
					if(_aiBrink) {
						IsFlipped = target.transform.position.x<transform.position.x;
					}
				}	
				_aiBrink = false;
			}
			else{
				if( angle < 40 || angle2 < 40 ){
					isOver40 = true;
				}
			}
		
			foreach( Bounds baound in bounds ){
				Bounds baound2 = new Bounds(baound.center,baound.size);
				// A negative half-width when flipped swaps the edges, so x0 is the left edge
				// facing right and the right edge facing left. Across all boxes, the span keeps
				// the outermost x0 and x1 in the facing direction.
				float center = flip ? -baound2.size.x / 2f : baound2.size.x / 2f;
				
				if(!isBase){
					x0=baound2.center.x -center ;
					x1=baound2.center.x +center;
					isBase = true;
				}
				else{
					float tmp_x1 = baound2.center.x +center;
					float tmp_x0 = baound2.center.x -center;

					if(!flip){
						if(x0>tmp_x0)
							x0=tmp_x0;
						if(x1<tmp_x1)
							x1=tmp_x1;
					}
					else{
						if(x0<tmp_x0)
							x0=tmp_x0;
						if(x1>tmp_x1)
							x1=tmp_x1;
					}
				}
				
				if(isHit){
					continue;
				}
					// After one box hits, the remaining boxes still widen the span but skip the
					// hit test. The first hit also turns a unit on the brink toward the target.
					isHit = baound2.Intersects(bounds2);
				
				if( isHit ) {
					if(_aiBrink){
						IsFlipped = target.transform.position.x<transform.position.x;
						_aiBrink = false;
					}
						
				}
			}
	
			// This tests whether the target's center lies behind x0, the rear edge of the span.
			if(!flip){
				if( x0 > bounds2.center.x ){
					isOverSub=true;
				}
			}
			else{
				if( x0 < bounds2.center.x ){
					isOverSub=true;
				}
			}
			
			// This tests whether the target's center lies between x0 and x1.
			if(!flip){
				if(x0 < bounds2.center.x )
					if(x1 > bounds2.center.x )
						isOver = true;	
			}
			else{
				if(x0 > bounds2.center.x )
					if(x1 < bounds2.center.x )
						isOver = true;	
			}
			
			// The steep case later picks between two codes depending on whether the unit's x is
			// past 16.
			if(transform.position.x > 16 ){
				is30 = true;
			}
			else{
				is30 = false;
			}
	
			// The codes come in this order of priority: a hit gives 1, and a remaining brink flag
			// gives 6. For a target that is not steep, a target behind the span gives 2, one
			// inside it gives 1, and otherwise the result is 3. For a steep target, the result is
			// 4 when past x 16, else 5.
			if( step ==0 ){
				if(isHit){
					return 1;
				}
				if(_aiBrink){
					return 6;
				}
				if(!isOver40){
					if(isOverSub){
						return 2;
					}
					else if(isOver){
						return 1;
					}
					else{
						return 3;
					}
				}
				else{
					if(is30){
						return 4;
					}else{
						return 5;
					}
				}
			}
			return 1;
		}		
		#endregion
		
		#endregion
		
		// ====================
		#region State Functions
		
		private StateStack.Result StateMain_()
		{
			// With no queued request, this picks Idle when there is no current sequence or it has
			// finished. Dead overrides that once defeated. Otherwise an allowed chain request
			// plays Chain and uses up CanChain. When none of these apply, nothing is requested.
			var result = StateStack.Result.Yield;
			
			if(_requestSeq == null)
			{
				string name = string.Empty;
				if(_currentSeq == null
				|| _currentSeq.IsDead) {
					name = SkillIdle;
                }
                
                if(IsDefeated) {
                    name = SkillDead;
                }
                else if(_reqChain == true && _canChain == true) {
                    name = SkillChain;
                    _canChain = false;
                }
                
				if(string.IsNullOrEmpty(name) == false) {
					_requestSeq = InstantiateSequence(name);
				}
			}
			
			// シーケンスを受け付ける
			if(_requestSeq != null)
			{
				// A request that fails to attach is destroyed. Either way the slot is cleared, so
				// each request is tried only once.
				if(AttachSequence(_requestSeq) == false) {
					Destroy(_requestSeq.gameObject);
				}
				_requestSeq = null;
			}
            
			// Once Dead is playing, the defeat countdown starts at 0.175 s and control passes to
			// StateDefeat_. A pending pause switches to StatePause_ instead.
			if(CurrentSeq == SkillDead)
			{
				_restOfLife = 0.175f;
				State.Swap(StateDefeat_);
				return(StateStack.Result.Continue);
			}
			else if(_isPaused == true)
			{
				State.Swap(StatePause_);
				return(StateStack.Result.Continue);
			}
			
			// Passive sequences and the current sequence advance by this tick's dt, and only while
			// in this state.
			UpdatePassiveSequences(_dt);
			
			if(_currentSeq != null) {
				_currentSeq.Tick(_dt);
			}

			// 地上ユニットは重力落下しない
            if(IsGroundType) {
				return(result);
            }
			
			// 空中ユニットは高度を保つように落下する
			var p0 = transform.position;
            // Only field layers count here, unlike FixedUpdate, which also checks the enemy layer.
            int mask = GameHelper.FieldLayerMask;
			
			var hit = Physics2D.Raycast(new Vector2(p0.x, p0.y)
				, -Vector2.up, Mathf.Infinity, mask);
			if(hit)
			{
				var dist = _liftSpeed * _dt;
				var ypos = hit.point.y + _altitude;
				var diff = p0.y - ypos;
				// A unit more than 1 unit above its target height falls under normal gravity until
				// it comes close.
				if(diff > 1.0f)
				{
					SetLinerDrag(0f);
					SetGravityScale(1f);
					return(result);
				}
				
				// Near the target height, gravity and velocity are zeroed, and the unit is moved
				// there by the script using its own drag.
				SetLinerDrag(_linerDrag);
				SetGravityScale(0f);
				MulVelocity(0f);
				
				// The unit moves at most liftSpeed * dt per tick. With altitude 3 over ground at
				// 0, a height of 3.4, lift speed 2 and dt 0.1, the step is 0.2 and the unit ends
				// at 3.2.
				if(Mathf.Abs(ypos - p0.y) < dist) {
					p0.y = ypos;
                }
				else {
					p0.y += ((ypos > p0.y) ? dist : -dist);
				}
				
				transform.position = p0;
			}

			return(result);
		}
		
		private StateStack.Result StatePause_()
		{
			var result = StateStack.Result.Yield;
			
			// The unit is held at its saved position every tick while paused, which overrides
			// physics.
			transform.position = _pausedPosition;

			// On the first pass, all sprite animations and particle systems under the unit are
			// paused.
			if(State.Begin)
			{
                var root = gameObject.GetComponentsInChildren<Script_SpriteStudio_PartsRoot>();
				foreach(var item in root) {
                    item.AnimationPause(true);
                }
				
				var pss = gameObject.GetComponentsInChildren<ParticleSystem>();
				foreach(var item in pss) {
					item.Pause(true);
                }

				return(result);
			}
			
			// The timer counts down by dt. When it runs out, animations and particles resume, the
			// saved velocity is restored and the state returns to StateMain_.
			_pausedTimer -= _dt;
			if(_pausedTimer <= 0f)
			{
                var root = gameObject.GetComponentsInChildren<Script_SpriteStudio_PartsRoot>();
				foreach(var item in root) {
                    item.AnimationPause(false);
                }
				
				var pss = gameObject.GetComponentsInChildren<ParticleSystem>();
				foreach(var item in pss) {
					item.Play(true);
                }

				_isPaused = false;
				rigidbody2D.velocity = _pausedVelocity;
				
				State.Swap(StateMain_);
				return(StateStack.Result.Continue);
			}

			return(result);
		}

		private StateStack.Result StateDefeat_()
		{
			var result = StateStack.Result.Yield;
			
			// On entry, the growth and guard effects are removed, and their fields cleared so a
			// later Apply call can create them again.
			if(State.Begin)
			{
				if(_hugeSSA != null)
				{
					Destroy(_hugeSSA.gameObject);
					_hugeSSA = null;
				}
				
				if(_guardSSA != null)
				{
					Destroy(_guardSSA.gameObject);
					_guardSSA = null;
				}
			}
			
			// シーケンスを受け付ける
			if(_requestSeq != null)
			{
				if(AttachSequence(_requestSeq) == false) {
					Destroy(_requestSeq.gameObject);
				}
				_requestSeq = null;
			}
			
			// A finished sequence is detached but not replaced, since StateMain_ no longer runs.
			if(_currentSeq == null
			|| _currentSeq.IsDead) {
				DetachSequence();
			}
			
			UpdatePassiveSequences(_dt);
			
			if(_currentSeq != null) {
				_currentSeq.Tick(_dt);
			}

			// Every hit pushes retirement back to a full 0.175 s from now.
			if(_isDamaged) {
				_restOfLife = 0.175f;
			}

			// The unit moves to StateRetire_ once the countdown drops below 0.
			_restOfLife -= _dt;
			if(_restOfLife < 0)
			{
				State.Swap(StateRetire_);
			}

			return(result);
		}

		private StateStack.Result StateRetire_()
		{
			var result = StateStack.Result.Yield;

			// On entry the unit moves to the stray layer, marks itself retired, so ApplyDamage
			// ignores it, and drops its passive sequences.
			if(State.Begin)
			{
				PhysicsLayer = GameHelper.StrayLayer;
				
				_isRetired = true;
                
                RemoveAllPassiveSequence();
			}
			
			// When the last sequence ends, the unit is detached and marked dead, which deactivates
			// the GameObject through SetActive_.
			if(_currentSeq == null
			|| _currentSeq.IsDead) {
				DetachSequence();
				IsAlive = false;
			}
			
			if(_currentSeq != null) {
				_currentSeq.Tick(_dt);
			}
			
			return(result);
		}
		#endregion
	}
}
