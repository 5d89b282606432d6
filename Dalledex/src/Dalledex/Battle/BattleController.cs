/*
 * Keeps the battle-wide state for one battle scene as a singleton component and updates it as game
 * events arrive. Inspector-set tuning values, prefabs and scene objects are read through getters
 * and enum-indexed lookups. Party and enemy units are registered into one list that feeds lazily
 * rebuilt party and enemy caches. The Apply* event methods update per-wave counters and then call
 * ChallengeCheck, and several of them also trigger leader skills. Leader skills come from a table
 * that LeaderSkillInit parses from text settings. CheckLeaderSkillExec* picks the leader and
 * assistant whose skill timing matches, and LeaderSkillExec applies the effect; chain and death
 * results are turned into explosion spawns that Tick updates and destroys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalledex;
using Dalledex.Network;
using Dalledex.Engine;

namespace Dalledex.Battle
{
   /// <summary>
   /// Per-battle controller; its members are grouped into unit bookkeeping, wave and turn counters,
   /// challenge evaluation, coin and item tracking, and leader skills.
   /// </summary>
   public class BattleController : SingletonBase<BattleController>
   {
      /// <summary>
      /// Builds the empty leader skill table, clears the running totals and pads the pop item list
      /// to ten zero slots; the _popItems initializer has already run, so the list exists here.
      /// </summary>
      public BattleController()
      {
         // リーダースキルデータテーブル構築
         _leaderSkillSettings = new List<string>();
         // Stays empty until LeaderSkillInit fills it, so any leader skill check made before then
         // finds no skill and returns null.
         _leaderSkill = new System.Collections.Generic.Dictionary<gv.LeaderSkillId, LeaderSkill>();
         ComboMax = 0;
         ComboTotal = 0;
         ChainTotal = 0;
         DefeatBoss = false;
         // Adds only the missing slots, so a list that already holds ten or more entries is left
         // as it is.
         while (_popItems.Count < 10) {
            _popItems.Add(0);
         }
      }
   
      /// <summary>
      /// Stores the combo count shifted by the low 16 bits of ProtectionCode; read and write it
      /// only through ComboCount.
      /// </summary>
      [SerializeField] int _comboCount;
      public Vector3 PartyCameraOffset { get { return _partyCameraOffset; } }
      /// <summary>
      /// The initializers are only defaults; Unity replaces every serialized field with the value
      /// saved in the scene or prefab.
      /// </summary>
      [SerializeField] Vector3 _partyCameraOffset = new Vector3(1.5f, 1.0f, 0);
      public float PartyCameraScale { get { return _partyCameraScale; } }
      [SerializeField] float _partyCameraScale = 1.0f;
      public float PullForceMin { get { return _pullForceMin; } }
      [SerializeField] float _pullForceMin = 3.0f;
      public float PullForceMax { get { return _pullForceMax; } }
      [SerializeField] float _pullForceMax = 17.5f;
      public float PullArrowMin { get { return _pullArrowMin; } }
      [SerializeField] float _pullArrowMin = 0.15f;
      public float PullArrowMax { get { return _pullArrowMax; } }
      [SerializeField] float _pullArrowMax = 1.0f;        
      public Vector3 PullStartP { get { return _pullStartP; } }
      [SerializeField] Vector3 _pullStartP = new Vector3(0, 1.0f, 0);
      public float PullStartMinR { get { return _pullStartMinR; } }
      [SerializeField] float _pullStartMinR = 0.5f;
      public float PullStartMaxR { get { return _pullStartMaxR; } }
      [SerializeField] float _pullStartMaxR = 1.5f;
      public bool IsPullSwipeScaling { get { return _pullSwipeScaling; } }
      [SerializeField] bool _pullSwipeScaling = true;
      public Vector3 PullSwipeP { get { return _pullSwipeP; } }
      [SerializeField] Vector3 _pullSwipeP = new Vector3(0.5f, 1.0f, 0);
      public float PullSwipeEndR { get { return _pullSwipeEndR; } }
      [SerializeField] float _pullSwipeEndR = 1.5f;
      public float PullSwipeMinR { get { return _pullSwipeMinR; } }
      [SerializeField] float _pullSwipeMinR = 1.75f;
      public float PullSwipeMaxR { get { return _pullSwipeMaxR; } }
      [SerializeField] float _pullSwipeMaxR = 3.0f;
      public float PullBorderAngle { get { return _pullBorderAngle; } }
      [SerializeField] float _pullBorderAngle = 75;
      public float PullCancelAngle { get { return _pullCancelAngle; } }
      [SerializeField] float _pullCancelAngle = 80;      
      public float BallMass { get { return _ballMass; } }
      [SerializeField] float _ballMass = 0.1f;
      public float BallGravity { get { return _ballGravity; } }
      [SerializeField] float _ballGravity = 0.85f;
      /// <summary>
      /// Pool that ApplyExplosion asks for explosion prefabs by name.
      /// </summary>
      [SerializeField] AssetsController _assetsPool;
      [SerializeField] BattleCamera _cameraController;
      [SerializeField] Camera _stateCamera;
      public BattleCamera CameraController { get { return _cameraController; } }
      /// <summary>
      /// Dereferences _cameraController on each read, so it needs the camera reference to be
      /// assigned before use.
      /// </summary>
      public Camera FieldCamera { get { return _cameraController.camera; } }
      public Camera StateCamera { get { return _stateCamera; } }
      public float OrthoHeight { get { return 3.2f; } }
      /// <summary>
      /// The list order must match the ObjectIndex values, because ObjectAt uses the enum value
      /// directly as the list index.
      /// </summary>
      [SerializeField] List<GameObject> _objects = new List<GameObject>();
      /// <summary>
      /// The list order must match PrefabIndex, which PrefabAt uses as the list index.
      /// </summary>
      [SerializeField] List<GameObject> _prefabs = new List<GameObject>();
      /// <summary>
      /// The list order must match SpriteIndex, which SpriteAt uses as the list index.
      /// </summary>
      [SerializeField] List<Sprite> _sprites = new List<Sprite>();
      [SerializeField] List<string> _uiSprites = new List<string>();
      /// <summary>
      /// Current speed multiplier; Update sets it back to 1 when _gameSpeedTimer runs below zero.
      /// </summary>
      float _gameSpeedValue = 1.0f;
      float _gameSpeedTimer;
      /// <summary>
      /// Every party and enemy monster registered through ApplyPartyAdd or ApplyEnemyAdd; spawns
      /// are kept in _spawns instead.
      /// </summary>
      List<PLBtlUnit> _units = new List<PLBtlUnit>();
      /// <summary>
      /// One slot per pop position, each holding a gv.PopItem value stored as int; zero marks a
      /// cleared slot.
      /// </summary>
      List<int> _popItems = new List<int>();
      List<PLBtlUnit> _balls = new List<PLBtlUnit>();
      /// <summary>
      /// Filtered cache of _units; null means it is rebuilt on the next read of PartyUnits.
      /// </summary>
      List<PLBtlUnit> _partyUnits;
      /// <summary>
      /// Filtered cache of _units; ApplyEnemyClear sets it to null so the next read of EnemyUnits
      /// rebuilds it.
      /// </summary>
      List<PLBtlUnit> _enemyUnits;
      PLBtlUnit _lockOnUnit;
      /// <summary>
      /// Live spawned units such as explosions, keyed by Unity instance ID; Tick removes the ones
      /// that no longer exist.
      /// </summary>
      Dictionary<int, PLBtlUnit> _spawns = new Dictionary<int, PLBtlUnit>();
      /// <summary>
      /// Reusable life gauge pool; detached gauges stay here, inactive, until AttachLifeGauge hands
      /// them out again.
      /// </summary>
      List<BattleLifeGauge> _gauges = new List<BattleLifeGauge>();
      /// <summary>
      /// Depth offset per skill name key, filled once in Awake and read through GetZOffset.
      /// </summary>
      Dictionary<string, float> _zOffsets = new Dictionary<string, float>();
      // Unit
      public List<PLBtlUnit> Units { get { return _units; } }
      public List<PLBtlUnit> Balls { get { return _balls; } }
      /// <summary>
      /// Returns the same cached list instance until ApplyPartyAdd clears it, so a caller that
      /// changes the returned list also changes what later reads see.
      /// </summary>
      public List<PLBtlUnit> PartyUnits
      {
         get
         {
            if(_partyUnits == null) {
               // Builds the list from the IsPartyMonster flag, in the order the units were added
               // to _units.
               var list = _units.FindAll((item) => { return (item.IsPartyMonster == true); });
               _partyUnits = new List<PLBtlUnit>(list);
            }
            return _partyUnits;
         }
      }
      /// <summary>
      /// Rebuilt lazily from _units after ApplyEnemyAdd or ApplyEnemyClear sets the cache to null;
      /// the private setter exists only for that reset.
      /// </summary>
      public List<PLBtlUnit> EnemyUnits
      {
         get
         {
            if (_enemyUnits == null) {
               var list = _units.FindAll((item) => { return (item.IsEnemyMonster == true); });
               _enemyUnits = new List<PLBtlUnit>(list);
            }
            return _enemyUnits;
         }
         private set { _enemyUnits = value; }
      }
      /// <summary>
      /// Both counts read the filtered caches, so the first access after a registration triggers a
      /// rebuild.
      /// </summary>
      public int PartyCount { get { return PartyUnits.Count; } }
      public int EnemyCount { get { return EnemyUnits.Count; } }
      public PLBtlUnit LockOnUnit { get { return _lockOnUnit; } set { _lockOnUnit = value; } }
      // PopItems
      public List<int> PopItems { get { return _popItems; } }

      public string SessionId { get; set; }
      /// <summary>
      /// Derived from the hash of SessionId, or 0 when there is no SessionId; ComboCount uses its
      /// low 16 bits as an offset.
      /// </summary>
      public int ProtectionCode
      {
         get
         {
            if (!string.IsNullOrEmpty(SessionId)) {
               return SessionId.GetHashCode();
            }
            return 0;
         }
      }
      public float GameSpeed { get { return _gameSpeedValue; } }
      public bool IsTutorial { get; set; }
      public int Turn { get; set; }
      public int WaveTurn { get; set; }
      public int PastTurn { get; private set; }
      public int AwayTurn { get; private set; }
      public int WaveCount { get; set; }
      public int WaveAt { get; set; }
      public int WaveNo { get; set; }
      public int ContinueCount { get; private set; }
      public bool IsUserTurn { get; set; }
      public ulong CoinBits { get; private set; }
      public int Coin { get; private set; }
      public int SmallCoinCount { get; private set; }
      public int BigCoinCount { get; private set; }
      public int ExpItem { get; private set; }
      public bool IsTreasureDrop { get; private set; }
      public int DropItem { get; private set; }
      /// <summary>
      /// Setting 3 with a ProtectionCode whose low 16 bits are 4660 stores 4663, and reading it
      /// back gives 3. If SessionId changes between the write and the read, the value read shifts
      /// by the difference of the two offsets.
      /// </summary>
      public int ComboCount
      {
         get { return _comboCount - (ProtectionCode & 0xFFFF); }
         private set { _comboCount = value + (ProtectionCode & 0xFFFF); }
      }
      /// <summary>
      /// Highest ComboCount reached so far; ApplyIncCombo raises it, and only SetInterruptTurnData
      /// or the constructor changes it otherwise.
      /// </summary>
      public int ComboMax { get; private set; }
      public int ComboTotal { get; private set; }
      /// <summary>
      /// Percentage multiplier for the current combo; see GetComboRatio for the curve.
      /// </summary>
      public int ComboRatio { get { return GetComboRatio(ComboCount); } }
      public int ChainCount { get; private set; }
      public int ChainTotal { get; private set; }
      /// <summary>
      /// True only on the final wave, that is, once WaveAt has reached WaveCount and the current
      /// wave is clear.
      /// </summary>
      public bool IsStageClear { get { return IsWaveClear && WaveAt >= WaveCount; } }
      /// <summary>
      /// A bonus wave ends after three wave turns or once every coin is collected; any other wave
      /// ends when no enemy unit still Exists.
      /// </summary>
      public bool IsWaveClear
      {
         get
         {
            if (IsBonusWave()) {
               // CoinsInTheWave is reduced by each coin pickup, so it reaches zero exactly when
               // all the coins counted in ApplyWaveInit are taken.
               if (WaveTurn >= 3 || CoinsInTheWave <= 0) {
                  return true;
               }
            } else {
               var list = EnemyUnits.FindAll((item) => { return (item.Exists == true); });
               if (list.Count == 0) {
                  return true;
               }
            }
            return false;
         }
      }
      /// <summary>
      /// Any Turn value of 1 or less counts as game over, even while party units are alive;
      /// otherwise the game is over when no party unit IsAlive.
      /// </summary>
      public bool IsGameOver
      {
         get
         {
            if (Turn <= 1) {
               return true;
            }
            var list = PartyUnits.FindAll((item) => { return (item.IsAlive == true); });
            if (list.Count == 0) {
               return true;
            }
            return false;
         }
      }
      /// <summary>
      /// Latched by ChallengeCheck and cleared only by ApplyWaveInit or by a restore from
      /// SetInterruptTurnData.
      /// </summary>
      public bool IsChallengeCleared { get; private set; }
      public bool IsDamaged { get; private set; }
      public bool IsItemUsed { get; private set; }
      /// <summary>
      /// Coin value still on the field in this wave; starts from the total in ApplyWaveInit and
      /// goes down with each small or big coin pickup.
      /// </summary>
      public int CoinsInTheWave { get; private set; }
      /// <summary>
      /// Number of enemies added this wave; ApplyEnemyAdd counts it up and ApplyWaveInit sets it to
      /// zero.
      /// </summary>
      public int DefeatMax { get; private set; }
      public int DefeatCount { get; private set; }
      public bool DefeatBoss { get; private set; }
      /// <summary>
      /// PopId of the first non-treasure enemy defeated in the wave, or -1 until one falls.
      /// </summary>
      public int Defeat1st { get; private set; }
      /// <summary>
      /// PopId of the enemy that completed the wave's defeats, or -1 until that happens.
      /// </summary>
      public int DefeatLast { get; private set; }
      public bool DefeatBossWithWeak { get; private set; }
      public bool DefeatLastWithAttack { get; private set; }
      public bool DefeatLastWithTap { get; private set; }
      public bool DefeatLastWithChain { get; private set; }
      public int DefeatWithAttack { get; private set; }
      public int DefeatWithTap { get; private set; }
      public int DefeatWithChain { get; private set; }
      public int DefeatWithAssistant { get; private set; }
      public int DefeatWithHuge { get; private set; }
      public Dictionary<int, PLBtlUnit> Spawns { get { return _spawns; } }

      /// <summary>
      /// Casts the enum straight to a list index, so a value outside the list, such as
      /// ObjectIndex.Invalid, makes List throw ArgumentOutOfRangeException.
      /// </summary>
      public GameObject ObjectAt(ObjectIndex index) { return _objects[(int)index]; }
      public GameObject PrefabAt(PrefabIndex index) { return _prefabs[(int)index]; }
      public Sprite SpriteAt(SpriteIndex index) { return _sprites[(int)index]; }

      [SerializeField] AnimationCurve _hugeCurve = new AnimationCurve();
      public AnimationCurve HugeCurve { get { return _hugeCurve; } }
      [SerializeField] AnimationCurve _pullCurve = new AnimationCurve();
      public AnimationCurve PullCurve { get { return _pullCurve; } }

      /// <summary>
      /// The offset table is filled only when CheckInstance returns true. Dictionary.Add throws on
      /// a duplicate key, so this fill must run no more than once per instance.
      /// </summary>
      protected override void Awake()
      {
         if (CheckInstance()) {
            _zOffsets.Add(PLObjUnit.SkillEnter, 0f);
            _zOffsets.Add(PLObjUnit.SkillIdle, 0f);
            _zOffsets.Add(PLBtlUnit.SkillBack, -1f);
            _zOffsets.Add(PLBtlUnit.SkillFront, -1f);
            _zOffsets.Add(PLBtlUnit.SkillAttack, -1f);
            _zOffsets.Add(PLBtlUnit.SkillTap, -1f);
            _zOffsets.Add(PLBtlUnit.SkillChain, -1f);
            _zOffsets.Add(PLBtlUnit.SkillEscape, -1f);
            _zOffsets.Add(PLBtlUnit.SkillDamage, 0f);
            _zOffsets.Add(PLBtlUnit.SkillWin, 0f);
            _zOffsets.Add(PLBtlUnit.SkillDead, 0f);
            _zOffsets.Add(PLBtlUnit.SkillEnterBoss, -11f);
         }
      }

      /// <summary>
      /// Counts the speed timer down by Director.RealTime every frame. Once the timer is below
      /// zero, the speed goes back to 1. For example, ApplyChangeGameSpeed(2, 0.5) keeps double
      /// speed until 0.5 of RealTime has been subtracted.
      /// </summary>
      void Update()
      {
         _gameSpeedTimer -= Director.RealTime;
         if (_gameSpeedTimer < 0f) {
            _gameSpeedValue = 1.0f;
            _gameSpeedTimer = 0f;
         }
      }

      /// <summary>
      /// Advances every spawn by dt and then destroys the ones that report !Exists. Removal is
      /// deferred to a second loop because changing a Dictionary while enumerating it throws
      /// InvalidOperationException.
      /// </summary>
      public void Tick(float dt)
      {
         var removeKeys = new List<int>();
         foreach (var pair in _spawns) {
            pair.Value.Tick(dt);
            if (!pair.Value.Exists) {
               removeKeys.Add(pair.Key);
            }
         }
         if (removeKeys.Count > 0) {
            foreach (int key in removeKeys) {
               // Destroys the GameObject before dropping the key; RemoveSpawnWithId, by contrast,
               // only drops the key.
               Destroy(_spawns[key].gameObject);
               _spawns.Remove(key);
            }
         }
      }

      public Vector3 FieldToScreenPoint(Vector3 p) { return FieldCamera.WorldToScreenPoint(p); }
      public Vector3 ScreenToFieldPoint(Vector3 p) { return FieldCamera.ScreenToWorldPoint(p); }
      public Vector3 StateToScreenPoint(Vector3 p) { return StateCamera.WorldToScreenPoint(p); }
      public Vector3 ScreenToStatePoint(Vector3 p) { return StateCamera.ScreenToWorldPoint(p); }
      /// <summary>
      /// Converts through screen space. The z of the screen point, which is its depth in front of
      /// the field camera, is reused by ScreenToWorldPoint as the distance in front of the state
      /// camera.
      /// </summary>
      public Vector3 FieldToStatePoint(Vector3 p)
      {
         p = FieldToScreenPoint(p);
         return ScreenToStatePoint(p);
      }
      /// <summary>
      /// Same round trip in the opposite direction: from the state camera through screen space to
      /// the field camera.
      /// </summary>
      public Vector3 StateToFieldPoint(Vector3 p)
      {
         p = StateToScreenPoint(p);
         return ScreenToFieldPoint(p);
      }

      /// <summary>
      /// Looks only at enemies that still exist; a defeated boss that has already been removed does
      /// not count.
      /// </summary>
      public bool BossExists()
      {
         foreach (var unit in EnemyUnits) {
            if (unit.Exists && unit.IsBoss) {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Returns IsDefeated of the first boss in the enemy list, whether or not it still exists,
      /// and false when the wave has no boss.
      /// </summary>
      public bool IsBossDead()
      {
         foreach (var unit in EnemyUnits) {
            if (unit.IsBoss) {
               return unit.IsDefeated;
            }
         }
         return false;
      }

      public bool RaidExists()
      {
         foreach (var unit in EnemyUnits) {
            if (unit.Exists && unit.IsRaid) {
               return true;
            }
         }
         return false;
      }

      public bool TreasureExists()
      {
         foreach (var unit in EnemyUnits) {
            if (unit.Exists && unit.IsTreasure) {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Instantiates a fresh gauge from the boss or normal prefab; AttachLifeGauge calls it only
      /// when no free gauge is left in the pool.
      /// </summary>
      public GameObject LifeGaugeFactory(PLBtlUnit unit)
      {
         PrefabIndex index = PrefabIndex.UnitLifeGauge;
         if (unit.IsBoss) {
            index = PrefabIndex.BossLifeGauge;
         }
         GameObject obj = Instantiate(PrefabAt(index)) as GameObject;
         return obj;
      }

      /// <summary>
      /// Detaches each pooled gauge from the unit that holds it and then drops every ownerless
      /// gauge from the pool list. The gauges are deactivated by DetouchLifeGauge; nothing here
      /// destroys them.
      /// </summary>
      public void ReduceAllLifeGauge()
      {
         foreach (var gauge in _gauges) {
            DetouchLifeGauge(gauge.OwnerUnit);
         }
         ReduceUnusedLifeGauge();
      }

      /// <summary>
      /// Uses the null OwnerUnit mark left by DetouchLifeGauge to tell free gauges apart.
      /// </summary>
      public void ReduceUnusedLifeGauge()
      {
         _gauges.RemoveAll((item) => { return item.OwnerUnit == null; });
      }

      /// <summary>
      /// Reuses a free pooled gauge before creating one. A boss asks for the first free boss gauge;
      /// any other unit takes the last free gauge of any kind. Both links, gauge to unit and unit
      /// to gauge, are set together so DetouchLifeGauge can undo them.
      /// </summary>
      public void AttachLifeGauge(PLBtlUnit unit)
      {
         if (unit == null) {
            return;
         }
         BattleLifeGauge gauge = null;
         if (unit.IsBoss) {
            gauge = _gauges.Find((item) => { return item.OwnerUnit == null && item.IsBoss; });
         } else {
            gauge = _gauges.FindLast((item) => { return item.OwnerUnit == null; });
         }
         if (gauge == null) {
            gauge = LifeGaugeFactory(unit).GetComponent<BattleLifeGauge>();
            _gauges.Add(gauge);
         }
         gauge.OwnerUnit = unit;
         unit.LifeGauge = gauge;
         // The branch goes by the kind of gauge found, not by the kind of unit: boss gauges sit at
         // the origin of the boss root, and others go into the pool root.
         if (gauge.IsBoss) {
            gauge.transform.parent = ObjectAt(ObjectIndex.BossGaugeRoot).transform;
            gauge.transform.localPosition = Vector3.zero;
         } else {
            gauge.transform.parent = ObjectAt(ObjectIndex.LifeGaugePool).transform;
            Vector3 pos = gauge.transform.localPosition;
            // Staggers party gauges in depth by unit index, for example index 2 gives z = -1 +
            // 0.02 = -0.98, while every enemy gauge sits at z = -0.5.
            float offset = unit.UnitIndex * 0.01f;
            if (unit.IsEnemyUnit) {
               offset = 0.5f;
            }
            // Parks the gauge far below the view; y is not set anywhere else in this method.
            pos.y = -1000f;
            pos.z = -1f + offset;
            gauge.transform.localPosition = pos;
         }
         // Only boss gauges are shown on attach; normal gauges stay inactive here.
         gauge.gameObject.SetActive(unit.IsBoss);
      }

      /// <summary>
      /// Breaks both links and hides the gauge but keeps it in _gauges, so AttachLifeGauge can hand
      /// it out again.
      /// </summary>
      public void DetouchLifeGauge(PLBtlUnit unit)
      {
         if (unit == null) {
            return;
         }
         BattleLifeGauge gauge = unit.LifeGauge;
         if (gauge == null) {
            return;
         }
         unit.LifeGauge = null;
         gauge.GetComponent<BattleLifeGauge>().OwnerUnit = null;
         gauge.gameObject.SetActive(false);
      }

      /// <summary>
      /// Returns null for an unknown ID instead of throwing.
      /// </summary>
      public PLBtlUnit FindSpawnWithId(int id)
      {
         PLBtlUnit unit;
         if (!_spawns.TryGetValue(id, out unit)) {
            return null;
         }
         return unit;
      }

      /// <summary>
      /// Only forgets the entry; unlike Tick, it does not destroy the spawn's GameObject.
      /// </summary>
      public void RemoveSpawnWithId(int id)
      {
         _spawns.Remove(id);
      }

      public void ApplyPauseSpawns(float timer)
      {
         foreach (var unit in _spawns.Values) {
            unit.ApplyPause(timer);
         }
      }

      /// <summary>
      /// Reads the mission wave at the current WaveAt and uses its Type without a null check, so
      /// WaveAt must point at an existing wave.
      /// </summary>
      public gv.WaveType GetWaveType()
      {
         GameData gameData = Director.GameData;
         Dalledex.Model.WaveGroup wave = gameData.GetMissionWaveAt(WaveAt);
         return wave.Type;
      }

      public bool IsNormalWave() { return GetWaveType() == gv.WaveType.Normal; }
      public bool IsBossWave() { return GetWaveType() == gv.WaveType.Boss; }
      public bool IsBonusWave() { return GetWaveType() == gv.WaveType.Bonus; }

      /// <summary>
      /// Returns the PopId to aim for under the TargetFirst and TargetLast challenges while they
      /// are open; returns -1 when the challenge is already cleared or of another type. The long
      /// count is narrowed to int.
      /// </summary>
      public int GetChallengeTarget()
      {
         if (IsChallengeCleared) {
            return -1;
         }
         GameData gameData = Director.GameData;
         Dalledex.Model.WaveGroup wave = gameData.GetMissionWaveAt(WaveAt);
         long num = wave.ChallengeNum;
         switch (wave.ChallengeType) {
         case gv.ChallengeTypes.TargetFirst:
         case gv.ChallengeTypes.TargetLast:
            return (int)num;
         default:
            return -1;
         }
      }

      /// <summary>
      /// Re-evaluates the wave challenge from the current counters. Once it is cleared it stays
      /// cleared, and the early return means the mission report gets ChallengeClear only on the
      /// call that first clears it. Challenge types not listed leave the flag false.
      /// </summary>
      public bool ChallengeCheck()
      {
         if (IsChallengeCleared) {
            return true;
         }
         GameData gameData = Director.GameData;
         Dalledex.Model.WaveGroup wave = gameData.GetMissionWaveAt(WaveAt);
         long num = wave.ChallengeNum;
         switch (wave.ChallengeType) {
         case gv.ChallengeTypes.TargetFirst:
            // Compares PopIds, so a TargetFirst challenge clears only when the first non-treasure
            // defeat was the required enemy.
            IsChallengeCleared = Defeat1st == num;
            break;
         case gv.ChallengeTypes.TargetLast:
            IsChallengeCleared = DefeatLast == num;
            break;
         case gv.ChallengeTypes.CoinComplete:
            IsChallengeCleared = CoinsInTheWave <= 0;
            break;
         case gv.ChallengeTypes.BossWeakDefeat:
            IsChallengeCleared = DefeatBossWithWeak;
            break;
         case gv.ChallengeTypes.NoDamage:
            // Needs every enemy counted in DefeatMax to be down before a no-damage or no-item wave
            // can clear.
            IsChallengeCleared = DefeatCount >= DefeatMax && !IsDamaged;
            break;
         case gv.ChallengeTypes.NoItem:
            IsChallengeCleared = DefeatCount >= DefeatMax && !IsItemUsed;
            break;
         case gv.ChallengeTypes.TapOrChainLast:
            IsChallengeCleared = DefeatLastWithTap || DefeatLastWithChain;
            break;
         case gv.ChallengeTypes.AttackLast:
            IsChallengeCleared = DefeatLastWithAttack;
            break;
         case gv.ChallengeTypes.TurnsWithin:
            // Counts from WaveTurn 0; with num = 3 the wave must end while WaveTurn is 0, 1 or 2,
            // either by defeating every enemy or by defeating a boss.
            IsChallengeCleared = (DefeatCount >= DefeatMax || DefeatBoss) && WaveTurn < num;
            break;
         case gv.ChallengeTypes.TapOrChainDefeat:
            // Tap and chain defeats are summed, so 2 tap defeats plus 1 chain defeat meet a target
            // of 3.
            IsChallengeCleared = DefeatWithTap + DefeatWithChain >= num;
            break;
         case gv.ChallengeTypes.AttackDefeat:
            IsChallengeCleared = DefeatWithAttack >= num;
            break;
         case gv.ChallengeTypes.FriendDefeat:
            IsChallengeCleared = DefeatWithAssistant >= num;
            break;
         case gv.ChallengeTypes.HugeDefeat:
            IsChallengeCleared = DefeatWithHuge >= num;
            break;
         }
         if (IsChallengeCleared) {
            gameData.MissionReport.ChallengeClear(WaveAt);
         }
         return IsChallengeCleared;
      }

      /// <summary>
      /// Returns an empty string when either the stage or the wave entry is missing.
      /// </summary>
      public string GetChallengeText()
      {
         GameData gameData = Director.GameData;
         Dalledex.Model.StageInfo stage = gameData.GetMissionStageInfo();
         Dalledex.Model.WaveGroup wave = gameData.GetMissionWaveAt(WaveAt);
         if (stage == null || wave == null) {
            return string.Empty;
         }
         return GetChallengeText(wave.ChallengeType, (int)wave.ChallengeNum);
      }

      /// <summary>
      /// Maps each challenge type to its localized text. The last five types pass param to
      /// string.Format, which places the count at the {0} placeholder of the localized string.
      /// </summary>
      public static string GetChallengeText(gv.ChallengeTypes type, int param)
      {
         switch (type) {
         case gv.ChallengeTypes.TargetFirst:
            return GameData.GetLocalizedText("CH_01", string.Empty);
         case gv.ChallengeTypes.TargetLast:
            return GameData.GetLocalizedText("CH_02", string.Empty);
         case gv.ChallengeTypes.CoinComplete:
            return GameData.GetLocalizedText("CH_03", string.Empty);
         case gv.ChallengeTypes.BossWeakDefeat:
            return GameData.GetLocalizedText("CH_04", string.Empty);
         case gv.ChallengeTypes.NoDamage:
            return GameData.GetLocalizedText("CH_05", string.Empty);
         case gv.ChallengeTypes.NoItem:
            return GameData.GetLocalizedText("CH_06", string.Empty);
         case gv.ChallengeTypes.TapOrChainLast:
            return GameData.GetLocalizedText("CH_07", string.Empty);
         case gv.ChallengeTypes.AttackLast:
            return GameData.GetLocalizedText("CH_08", string.Empty);
         case gv.ChallengeTypes.TurnsWithin:
            return string.Format(GameData.GetLocalizedText("CH_09", string.Empty), param);
         case gv.ChallengeTypes.TapOrChainDefeat:
            return string.Format(GameData.GetLocalizedText("CH_10", string.Empty), param);
         case gv.ChallengeTypes.AttackDefeat:
            return string.Format(GameData.GetLocalizedText("CH_11", string.Empty), param);
         case gv.ChallengeTypes.FriendDefeat:
            return string.Format(GameData.GetLocalizedText("CH_12", string.Empty), param);
         case gv.ChallengeTypes.HugeDefeat:
            return string.Format(GameData.GetLocalizedText("CH_13", string.Empty), param);
         default:
            return string.Empty;
         }
      }

      public string GetStageBGName() { return string.Empty; }
      public string GetNormalBGM() { return string.Empty; }
      public string GetTreasureBGM() { return string.Empty; }
      public string GetBossBGM() { return string.Empty; }

      /// <summary>
      /// Coin indexes are 1-based: small coin 1 maps to bit 0 and small coin 48 to bit 47. A set
      /// bit marks a collected coin, so the result is true while the coin is still on the field.
      /// Indexes outside 1..48 return false.
      /// </summary>
      public bool SmallCoinExists(int index)
      {
         if (index <= 0 || index > (int)CoinMap.SmallMax) {
            return false;
         }
         index--;
         return (CoinBits & (1UL << ((int)CoinMap.SmallOrigin + index))) == 0;
      }

      /// <summary>
      /// Big coin indexes run from 1 to 15 and map to bits 48..62; for example, big coin 1 maps to
      /// bit 48.
      /// </summary>
      public bool BigCoinExists(int index)
      {
         if (index <= 0 || index > (int)CoinMap.BigMax) {
            return false;
         }
         index--;
         return (CoinBits & (1UL << ((int)CoinMap.BigOrigin + index))) == 0;
      }

      /// <summary>
      /// Resets all per-wave state for the wave at WaveAt. It sets DefeatMax to zero, so it has to
      /// run before ApplyEnemyAdd registers this wave's enemies. The -1 in Defeat1st and DefeatLast
      /// marks that no enemy has met those conditions yet.
      /// </summary>
      public void ApplyWaveInit()
      {
         GameData gameData = Director.GameData;
         Dalledex.Model.StageInfo stage = gameData.GetMissionStageInfo();
         Dalledex.Model.WaveGroup wave = gameData.GetMissionWaveAt(WaveAt);
         WaveTurn = 0;
         AwayTurn = (int)wave.GetawayTurn;
         CoinBits = 0;
         IsChallengeCleared = false;
         IsDamaged = false;
         IsItemUsed = false;
         // A big coin is worth five small ones: with 4 small coins, 2 big coins and a stage coin
         // value of 10, the wave holds 40 + 100 = 140.
         CoinsInTheWave = (int)(wave.SmallCoin * stage.Coin + wave.BigCoin * stage.Coin * 5);
         DefeatMax = 0;
         DefeatCount = 0;
         Defeat1st = -1;
         DefeatLast = -1;
         DefeatBossWithWeak = false;
         DefeatLastWithAttack = false;
         DefeatLastWithTap = false;
         DefeatLastWithChain = false;
         DefeatWithAttack = 0;
         DefeatWithTap = 0;
         DefeatWithChain = 0;
         DefeatWithAssistant = 0;
         DefeatWithHuge = 0;
         foreach (var unit in PartyUnits) {
            unit.ApplyWaveInit();
         }
         for (int i = 0; i < _popItems.Count; i++) {
            _popItems[i] = 0;
         }
      }

      /// <summary>
      /// Clears the per-turn combo and chain counters and lets each party unit reset its own turn
      /// state; ApplyTurnNext calls this at the end of each turn.
      /// </summary>
      public void ApplyTurnInit()
      {
         ComboCount = 0;
         ChainCount = 0;
         foreach (var unit in PartyUnits) {
            unit.ApplyTurnInit();
         }
      }

      public void ApplyTurnTerm()
      {
      }

      /// <summary>
      /// Uses up one turn outside the tutorial and never lets Turn drop below zero, while WaveTurn
      /// and PastTurn always go up. AwayTurn is not changed here.
      /// </summary>
      public void ApplyTurnNext()
      {
         if (!IsTutorial) {
            Turn--;
         }
         WaveTurn++;
         PastTurn++;
         if (Turn < 0) {
            Turn = 0;
         }
         ApplyTurnInit();
      }

      /// <summary>
      /// Claims a slot only while it is empty and returns false when it is already taken. The index
      /// must lie within the slot list, because only the read through ItemPopAt is range-checked.
      /// </summary>
      public bool RequestItemPop(int index, gv.PopItem type)
      {
         if (ItemPopAt(index) != gv.PopItem.None) {
            return false;
         }
         _popItems[index] = (int)type;
         return true;
      }

      /// <summary>
      /// Clears a slot and ignores indexes out of range; unlike ApplyItemUse, it does not mark an
      /// item as used.
      /// </summary>
      public void ApplyItemPop(int index)
      {
         if (index < 0 || index >= _popItems.Count) {
            return;
         }
         _popItems[index] = 0;
      }

      public gv.PopItem ItemPopAt(int index)
      {
         if (index < 0 || index >= _popItems.Count) {
            return gv.PopItem.None;
         }
         return (gv.PopItem)_popItems[index];
      }

      public bool IsItemPopAt(int index)
      {
         return ItemPopAt(index) != gv.PopItem.None;
      }

      /// <summary>
      /// Clears the slot and sets IsItemUsed, which blocks the NoItem challenge for the rest of the
      /// wave; the index is not range-checked.
      /// </summary>
      public void ApplyItemUse(int index)
      {
         _popItems[index] = 0;
         IsItemUsed = true;
      }

      /// <summary>
      /// Raises both the turn combo and the total combo, records a new maximum, then runs
      /// Combo-timed leader skills with the new count. Their effects are applied inside
      /// LeaderSkillExec, so the returned list is not needed here.
      /// </summary>
      public void ApplyIncCombo()
      {
         ComboCount++;
         ComboTotal++;
         if (ComboCount > ComboMax) {
            ComboMax = ComboCount;
         }
         CheckLeaderSkillExecCombo(LeaderSkill.ExecTimings.Combo, ComboCount);
      }

      /// <summary>
      /// Counts the chain and runs Chain-timed leader skills with the new chain length. Each target
      /// of the surviving result gets an explosion spawn.
      /// </summary>
      public void ApplyIncChain()
      {
         ChainCount++;
         ChainTotal++;
         var results = CheckLeaderSkillExecChain(LeaderSkill.ExecTimings.Chain, ChainCount);
         if (results != null) {
            // When both the leader and the assistant fire, only the first result is kept. The
            // second result's value is added into the first only if both share the same skill id,
            // for example 50 and 50 give one set of explosions at 100.
            if (results.Count == 2) {
               if (results[0].LeaderSkillId == results[1].LeaderSkillId) {
                  results[0].LeaderSkillEffectValue += results[1].LeaderSkillEffectValue;
               }
               results.RemoveAt(1);
            }
            for (int i = 0; i < results.Count; i++) {
               foreach (var target in results[i].TargetUnits) {
                  // The explosion ratio is the raw effect value, for example 100, not the value
                  // divided by 100 used in LeaderSkillExec.
                  ApplyExplosion(results[i].ExecUnit, target, results[i].LeaderSkillId, results[i].LeaderSkillEffectType, results[i].LeaderSkillEffectValue);
               }
            }
         }
      }

      /// <summary>
      /// Ignores values below 1 and caps the total at 99,999,999. It runs Coin-timed leader skills
      /// only when the collecting unit is given.
      /// </summary>
      public void ApplyGetCoin(int value, PLBtlUnit target = null)
      {
         if (value < 1) {
            return;
         }
         Coin += value;
         if (Coin > 99999999) {
            Coin = 99999999;
         }
         if (target != null) {
            CheckLeaderSkillExecUnit(LeaderSkill.ExecTimings.Coin, target);
         }
      }

      /// <summary>
      /// Adds one stage coin value. The collected bit is set only for valid indexes, but the count
      /// and the wave total change for every call. ChallengeCheck runs afterwards so a CoinComplete
      /// challenge can clear on the last pickup.
      /// </summary>
      public void ApplyGetSmallCoin(int index, PLBtlUnit target)
      {
         Dalledex.Model.StageInfo stage = Director.GameData.GetMissionStageInfo();
         int coin = (int)stage.Coin;
         ApplyGetCoin(coin, target);
         SmallCoinCount++;
         if (index > 0 && index <= (int)CoinMap.SmallMax) {
            CoinBits |= 1UL << ((int)CoinMap.SmallOrigin + (index - 1));
         }
         CoinsInTheWave -= coin;
         ChallengeCheck();
      }

      /// <summary>
      /// Same as ApplyGetSmallCoin, but the coin is worth five times the stage coin value and uses
      /// the big coin bit range.
      /// </summary>
      public void ApplyGetBigCoin(int index, PLBtlUnit target)
      {
         Dalledex.Model.StageInfo stage = Director.GameData.GetMissionStageInfo();
         int coin = (int)stage.Coin * 5;
         ApplyGetCoin(coin, target);
         BigCoinCount++;
         if (index > 0 && index <= (int)CoinMap.BigMax) {
            CoinBits |= 1UL << ((int)CoinMap.BigOrigin + (index - 1));
         }
         CoinsInTheWave -= coin;
         ChallengeCheck();
      }

      public void ApplyGetExpItem()
      {
         ExpItem++;
      }

      public void ApplyGetDropItem()
      {
         DropItem++;
      }

      /// <summary>
      /// Records the treasure drop and turns the treasure icon's sprite tint to white.
      /// </summary>
      public void ApplyGetTreasure()
      {
         IsTreasureDrop = true;
         ObjectAt(ObjectIndex.TreasureIcon).GetComponent<SpriteRenderer>().color = Color.white;
      }

      /// <summary>
      /// Turn is set to TurnNum + 1, one above the stage's turn count. Every party unit is
      /// respawned.
      /// </summary>
      public void ApplyContinue()
      {
         ContinueCount++;
         Dalledex.Model.StageInfo stage = Director.GameData.GetMissionStageInfo();
         Turn = (int)stage.TurnNum + 1;
         foreach (var unit in PartyUnits) {
            unit.Respawn();
         }
      }

      /// <summary>
      /// The timer is counted down in Update; when it runs out the speed goes back to 1.
      /// </summary>
      public void ApplyChangeGameSpeed(float gameSpeed, float timer)
      {
         _gameSpeedValue = gameSpeed;
         _gameSpeedTimer = timer;
      }

      /// <summary>
      /// Sends the unit to the first matching registration; a unit with none of the three flags is
      /// not registered.
      /// </summary>
      public void ApplyUnitAdd(PLBtlUnit unit)
      {
         if (unit.IsPartyMonster) {
            ApplyPartyAdd(unit);
         } else if (unit.IsEnemyMonster) {
            ApplyEnemyAdd(unit);
         } else if (unit.IsSpawn) {
            ApplyUnitSpawn(unit);
         }
      }

      /// <summary>
      /// Sets the party cache to null so the next read of PartyUnits includes the new unit.
      /// </summary>
      public void ApplyPartyAdd(PLBtlUnit unit)
      {
         if (!unit.IsPartyMonster) {
            return;
         }
         _units.Add(unit);
         _partyUnits = null;
      }

      /// <summary>
      /// Only damage to a party monster counts; it marks the wave as damaged, which blocks the
      /// NoDamage challenge.
      /// </summary>
      public void ApplyUnitDamaged(PLBtlUnit damagedUnit)
      {
         if (!damagedUnit.IsPartyMonster) {
            return;
         }
         IsDamaged = true;
      }

      /// <summary>
      /// Counts the enemy toward DefeatMax before registering it, then invalidates the enemy cache.
      /// </summary>
      public void ApplyEnemyAdd(PLBtlUnit unit)
      {
         if (!unit.IsEnemyMonster) {
            return;
         }
         DefeatMax++;
         _units.Add(unit);
         ApplyEnemyClear();
      }

      public void ApplyEnemyClear()
      {
         EnemyUnits = null;
      }

      /// <summary>
      /// Runs Dead-timed leader skills with the fallen unit as the forced target. The results are
      /// reduced to one, as in ApplyIncChain, and the explosion is spawned on the fallen unit.
      /// </summary>
      public void ApplyPartyDead(PLBtlUnit deadUnit)
      {
         if (!deadUnit.IsPartyMonster) {
            return;
         }
         var results = CheckLeaderSkillExecUnit(LeaderSkill.ExecTimings.Dead, deadUnit);
         if (results != null) {
            if (results.Count == 2) {
               if (results[0].LeaderSkillId == results[1].LeaderSkillId) {
                  results[0].LeaderSkillEffectValue += results[1].LeaderSkillEffectValue;
               }
               results.RemoveAt(1);
            }
            for (int i = 0; i < results.Count; i++) {
               foreach (var target in results[i].TargetUnits) {
                  ApplyExplosion(results[i].ExecUnit, target, results[i].LeaderSkillId, results[i].LeaderSkillEffectType, results[i].LeaderSkillEffectValue);
               }
            }
         }
      }

      /// <summary>
      /// Records the kill in the mission report and updates every defeat counter before calling
      /// ChallengeCheck, which reads those counters. Kill-timed leader skills run last, and only
      /// when a party unit made the kill.
      /// </summary>
      public void ApplyEnemyDead(PLBtlUnit deadUnit, PLCmdParam damageCommand, PLBtlUnit killUnit = null)
      {
         if (!deadUnit.IsEnemyMonster) {
            return;
         }
         GameData gameData = Director.GameData;
         // Treasure enemies are reported under wave index 0 rather than under the current wave.
         int waveIndex = deadUnit.IsTreasure ? 0 : WaveAt;
         EndMissionRequest.KillEnemy killEnemy = gameData.MissionReport.EnemyAt(waveIndex, deadUnit.PopId);
         if (killEnemy != null) {
            killEnemy.Kill = gv.KillEnemy.Kill;
         }
         DefeatCount++;
         if (deadUnit.IsBoss) {
            DefeatBoss = true;
         }
         if (Defeat1st < 0 && !deadUnit.IsTreasure) {
            Defeat1st = deadUnit.PopId;
         }
         // While a treasure enemy still exists, the other enemies are done one defeat early. For
         // example, with DefeatMax 5 including the treasure, the fourth non-treasure defeat sets
         // DefeatLast.
         if (DefeatLast < 0) {
            if (TreasureExists() && !deadUnit.IsTreasure) {
               if (DefeatCount >= DefeatMax - 1) {
                  DefeatLast = deadUnit.PopId;
               }
            } else if (DefeatCount >= DefeatMax) {
               DefeatLast = deadUnit.PopId;
            }
         }
         if (deadUnit.IsBoss || deadUnit.IsRaid) {
            // Counts as a weak-point defeat for a boss or raid enemy only when the final hit
            // crossed the weak point.
            if (damageCommand.IsWeakIntersect) {
               DefeatBossWithWeak = true;
            }
         }
         // Only the tap, chain and attack damage types are counted. The matching last-defeat flag
         // is set once the defeat count reaches DefeatMax.
         if (damageCommand.Sequence.DamageType == PLObject.DamageTypes.Tap) {
            DefeatWithTap++;
            if (DefeatCount >= DefeatMax) {
               DefeatLastWithTap = true;
            }
         } else if (damageCommand.Sequence.DamageType == PLObject.DamageTypes.Chain) {
            DefeatWithChain++;
            if (DefeatCount >= DefeatMax) {
               DefeatLastWithChain = true;
            }
         } else if (damageCommand.Sequence.DamageType == PLObject.DamageTypes.Attack) {
            DefeatWithAttack++;
            if (DefeatCount >= DefeatMax) {
               DefeatLastWithAttack = true;
            }
         }
         if (damageCommand.Spawner.IsAssistant) {
            DefeatWithAssistant++;
         }
         if (damageCommand.Spawner.IsHuge) {
            DefeatWithHuge++;
         }
         ChallengeCheck();
         if (killUnit != null && killUnit.IsPartyMonster) {
            CheckLeaderSkillExecUnit(LeaderSkill.ExecTimings.Kill, killUnit);
         }
      }

      /// <summary>
      /// An escaped treasure still counts toward DefeatCount, so DefeatCount can reach DefeatMax
      /// and the defeat-based challenges can clear.
      /// </summary>
      public void ApplyTreasureEscape()
      {
         DefeatCount++;
         ChallengeCheck();
      }

      /// <summary>
      /// Dictionary.Add throws if the same instance is registered twice.
      /// </summary>
      public void ApplyUnitSpawn(PLBtlUnit unit)
      {
         if (!unit.IsSpawn) {
            return;
         }
         _spawns.Add(unit.GetInstanceID(), unit);
      }

      /// <summary>
      /// Instantiates a drop prefab with its type, index and value, one unit above the spawner's
      /// position.
      /// </summary>
      public void ApplyDrop(PLObjUnit spawner, BattleDrops.Types type, int index, int value = 0)
      {
         GameObject obj = Instantiate(PrefabAt(PrefabIndex.Drop)) as GameObject;
         BattleDrops drops = obj.GetComponent<BattleDrops>();
         drops.Type = type;
         drops.Index = index;
         drops.Value = value;
         obj.transform.position = spawner.transform.position + new Vector3(0, 1.0f, 0);
      }

      /// <summary>
      /// Pins the number to z = -2.0; critical marks use -2.5, so they sit at a depth 0.5 lower.
      /// </summary>
      public BattleHpNumber ApplyPopHpNumber(Vector3 p, BattleHpNumber.Types type, int value)
      {
         GameObject obj = Instantiate(PrefabAt(PrefabIndex.HpNumber)) as GameObject;
         BattleHpNumber number = obj.GetComponent<BattleHpNumber>();
         number.Value = value;
         number.Type = type;
         p.z = -2.0f;
         obj.transform.position = p;
         return number;
      }

      /// <summary>
      /// Anchors the number on the unit's overhead object, or on the unit itself when it has none.
      /// </summary>
      public BattleHpNumber ApplyPopHpNumber(PLBtlUnit unit, BattleHpNumber.Types type, int value)
      {
         GameObject obj = unit.OverheadObject;
         if (obj == null) {
            obj = unit.gameObject;
         }
         return ApplyPopHpNumber(obj.transform.position, type, value);
      }

      public GameObject ApplyPopCritical(Vector3 p)
      {
         GameObject obj = Instantiate(PrefabAt(PrefabIndex.Critical)) as GameObject;
         p.z = -2.5f;
         obj.transform.position = p;
         return obj;
      }

      /// <summary>
      /// Spawns a leader skill explosion prefab on the owner unit and copies the owner's layer,
      /// position, controller and parameters onto it. Each intersect command in its attack sequence
      /// is given the ratio. Returns null when the prefab or the spawn is missing.
      /// </summary>
      public PLBtlUnit ApplyExplosion(PLBtlUnit leader, PLBtlUnit owner, gv.LeaderSkillId lsId, string lsEffect, float ratio)
      {
         string prefabName = lsEffect;
         int element = owner.Element;
         // For Explo_Dead, the seventh character of the effect name is replaced by the dead unit's
         // element digit. For example, element 3 turns "abcdefXghi" into "abcdef3ghi". The name
         // needs at least ten characters and the element must be 0..9. Other skills use the
         // leader's element.
         if (lsId == gv.LeaderSkillId.Explo_Dead) {
            string digits = "0123456789";
            prefabName = lsEffect.Substring(0, 6) + digits[element] + lsEffect.Substring(7, 3);
         } else {
            element = leader.Element;
         }
         GameObject prefab = _assetsPool.GetMonsterPrefab(prefabName);
         if (prefab == null) {
            return null;
         }
         PLBtlUnit spawn = owner.ApplySpawn(prefab, null, false);
         if (spawn == null) {
            return null;
         }
         GameHelper.SetLayerToAllGameObjects(spawn.gameObject, owner.gameObject.layer);
         spawn.transform.position = owner.transform.position;
         spawn.IsStandalone = false;
         spawn.IsAlive = true;
         spawn.IsActive = true;
         spawn.IsSpawned = true;
         // The spawn is set as its own spawner.
         spawn.Spawner = spawn;
         spawn.Controller = owner.Controller;
         spawn.CopyParam(owner);
         // Element is assigned after CopyParam, so the value chosen above is the one the spawn
         // ends with.
         spawn.Element = element;
         PLSeqCtrl sequence = spawn.ApplyRequestSequence(PLBtlUnit.SkillAttack);
         if (sequence != null) {
            foreach (var intersect in sequence.GetComponentsInChildren<PLCmdIntersect>()) {
               intersect.Ratio = ratio;
            }
         }
         return spawn;
      }

      /// <summary>
      /// Unknown skill keys give an offset of 0.
      /// </summary>
      public float GetZOffset(string key)
      {
         float offset = 0f;
         if (!_zOffsets.TryGetValue(key, out offset)) {
            offset = 0f;
         }
         return offset;
      }

      /// <summary>
      /// Turns a combo count into a percentage: 100 at one hit or less, rising toward 300. Adding
      /// 0.005 before the floor rounds to the nearest percent. At 9 hits the ratio is 2 × 0.06 + 1
      /// = 1.12, which gives 112; at 2 hits it is about 1.013, which gives 101.
      /// </summary>
      public int GetComboRatio(int comboCount)
      {
         if (comboCount <= 1) {
            return 100;
         }
         float ratio = 2.0f * Mathf.Pow(0.06f, Mathf.Pow(0.92f, comboCount - 9.0f)) + 1.0f;
         return Mathf.FloorToInt((ratio + 0.005f) * 100.0f);
      }

      /// <summary>
      /// Restores saved turn and wave counters from a saved record; a null record changes nothing.
      /// DefeatMax is set to zero rather than restored, so it counts only enemies registered
      /// afterwards through ApplyEnemyAdd. The pop item list is replaced by the record's own list
      /// instance.
      /// </summary>
      public void SetInterruptTurnData(BattleInterruptRecord.InterruptTurnData turnData)
      {
         if (turnData == null) {
            return;
         }
         Turn = turnData.Turn;
         WaveTurn = turnData.WaveTurn;
         PastTurn = turnData.PastTurn;
         AwayTurn = turnData.AwayTurn;
         WaveAt = turnData.WaveAt;
         ContinueCount = turnData.ContinueCount;
         CoinBits = turnData.CoinBits;
         Coin = turnData.Coin;
         SmallCoinCount = turnData.SmallCoinCount;
         BigCoinCount = turnData.BigCoinCount;
         ExpItem = turnData.ExpItem;
         IsTreasureDrop = turnData.IsTreasureDrop;
         DropItem = turnData.DropItem;
         ComboMax = turnData.ComboMax;
         ComboTotal = turnData.ComboTotal;
         ChainTotal = turnData.ChainTotal;
         IsChallengeCleared = turnData.IsChallengeCleared;
         IsDamaged = turnData.IsDamaged;
         IsItemUsed = turnData.IsItemUsed;
         CoinsInTheWave = turnData.CoinsInTheWave;
         DefeatMax = 0;
         DefeatCount = turnData.DefeatCount;
         DefeatBoss = turnData.DefeatBoss;
         Defeat1st = turnData.Defeat1st;
         DefeatLast = turnData.DefeatLast;
         DefeatBossWithWeak = turnData.DefeatBossWithWeak;
         DefeatLastWithAttack = turnData.DefeatLastWithAttack;
         DefeatLastWithTap = turnData.DefeatLastWithTap;
         DefeatLastWithChain = turnData.DefeatLastWithChain;
         DefeatWithAttack = turnData.DefeatWithAttack;
         DefeatWithTap = turnData.DefeatWithTap;
         DefeatWithChain = turnData.DefeatWithChain;
         DefeatWithAssistant = turnData.DefeatWithAssistant;
         DefeatWithHuge = turnData.DefeatWithHuge;
         _popItems = turnData.PopItems;
      }

      /// <summary>
      /// Restores unit state from a saved record. Party units are matched by position, so the saved
      /// party list must be in the same order and at least as long as PartyUnits. Enemies are
      /// matched by PopId, and enemies with no entry are skipped. IsAlive is worked out again from
      /// IsDefeated once the saved values are in place.
      /// </summary>
      public void SetInterruptMonsterData(BattleInterruptRecord.InterruptTurnData data)
      {
         if (data == null) {
            return;
         }
         int index = 0;
         foreach (var unit in PartyUnits) {
            BattleInterruptRecord.PartyUnitData partyData = data.PartyUnits[index];
            unit.RawParam.HpRatio = partyData.HpRatio;
            unit.RawParam.Hp = partyData.Hp;
            unit.RawParam.OffenceRatioBase = partyData.OffenceRatioBase;
            unit.RawParam.OffenceRatioWave = partyData.OffenceRatioWave;
            unit.RawParam.OffenceRatioTurn = partyData.OffenceRatioTurn;
            unit.RawParam.TapRatio = partyData.TapRatio;
            unit.RawParam.ChainRatio = partyData.ChainRatio;
            unit.IsSpawned = partyData.IsSpawned;
            unit.IsActive = partyData.IsActive;
            unit.IsFlipped = partyData.IsFlipped;
            unit.AIBrink = partyData.AIBrink;
            unit.transform.position = partyData.PartyTrans;
            unit.IsAlive = !unit.IsDefeated;
            index++;
         }
         foreach (var unit in EnemyUnits) {
            var enemyData = data.EnemyUnits.Find((find) => { return find.PopId == unit.PopId; });
            if (enemyData == null) {
               continue;
            }
            unit.Hp = enemyData.Hp;
            unit.transform.position = enemyData.EnemyTrans;
            unit.IsFlipped = enemyData.IsFlipped;
            unit.AIBrink = enemyData.AIBrink;
            // An enemy that had escaped comes back inactive.
            unit.IsActive = !enemyData.IsEscaped;
            unit.IsAlive = !unit.IsDefeated;
         }
      }

      // LeaderSkill
      [SerializeField] bool _leaderSkillLogging;
      /// <summary>
      /// Raw settings lines, one leader skill per line, kept as given to LeaderSkillInit.
      /// </summary>
      [SerializeField] List<string> _leaderSkillSettings;
      /// <summary>
      /// Parsed leader skill table keyed by skill id; LeaderSkillInit fills it and the exec methods
      /// read it.
      /// </summary>
      Dictionary<gv.LeaderSkillId, LeaderSkill> _leaderSkill;
      public List<string> LeaderSkillSettings { get { return _leaderSkillSettings; } }

      /// <summary>
      /// Writes the message only when _leaderSkillLogging is enabled in the inspector.
      /// </summary>
      void Log_(string text)
      {
         if (_leaderSkillLogging) {
            ForceLog_(text);
         }
      }

      void ForceLog_(string text)
      {
         GameHelper.Log(text);
      }

      /// <summary>
      /// Returns the first party unit with the given UnitIndex, or null when there is none.
      /// </summary>
      PLBtlUnit FindPartyAt_(int index)
      {
         return PartyUnits.Find((item) => { return item.UnitIndex == index; });
      }

      /// <summary>
      /// Each line holds five space-separated fields: id, effect, exec timing, reset timing and a
      /// comma-separated target list, each parsed by enum name. Enum.Parse throws on an unknown
      /// name or on the empty token left by a double space. Dictionary.Add throws on a repeated id,
      /// and the table is never cleared, so a second call with the same ids throws.
      /// </summary>
      public void LeaderSkillInit(List<string> settings)
      {
         _leaderSkillSettings = settings;
         foreach (string setting in _leaderSkillSettings) {
            string[] words = setting.Split(' ');
            for (int i = 0; i < words.Length; i++) {
               words[i] = words[i].Trim();
            }
            var id = (gv.LeaderSkillId)Enum.Parse(typeof(gv.LeaderSkillId), words[0]);
            var skill = new LeaderSkill();
            skill.Effect = (LeaderSkill.Effects)Enum.Parse(typeof(LeaderSkill.Effects), words[1]);
            skill.ExecTiming = (LeaderSkill.ExecTimings)Enum.Parse(typeof(LeaderSkill.ExecTimings), words[2]);
            skill.ResetTiming = (LeaderSkill.ResetTimings)Enum.Parse(typeof(LeaderSkill.ResetTimings), words[3]);
            string[] targets = words[4].Split(',');
            for (int i = 0; i < targets.Length; i++) {
               skill.TargetList.Add((LeaderSkill.Targets)Enum.Parse(typeof(LeaderSkill.Targets), targets[i]));
            }
            _leaderSkill.Add(id, skill);
         }
         foreach (var pair in _leaderSkill) {
            Log_(pair.Key.ToString());
            Log_(pair.Value.Effect.ToString());
            Log_(pair.Value.ExecTiming.ToString());
            Log_(pair.Value.ResetTiming.ToString());
            Log_("TargetList:" + pair.Value.TargetList.Count);
            for (int i = 0; i < pair.Value.TargetList.Count; i++) {
               Log_("  " + pair.Value.TargetList[i]);
            }
         }
      }

      public List<LeaderSkillResult> CheckLeaderSkillExec(LeaderSkill.ExecTimings exect)
      {
         return CheckLeaderSkillExecParam(exect, null, 0, 0);
      }

      public List<LeaderSkillResult> CheckLeaderSkillExecUnit(LeaderSkill.ExecTimings exect, PLBtlUnit tagunit)
      {
         return CheckLeaderSkillExecParam(exect, tagunit, 0, 0);
      }

      public List<LeaderSkillResult> CheckLeaderSkillExecCombo(LeaderSkill.ExecTimings exect, int combonum)
      {
         return CheckLeaderSkillExecParam(exect, null, combonum, 0);
      }

      public List<LeaderSkillResult> CheckLeaderSkillExecChain(LeaderSkill.ExecTimings exect, int chainnum)
      {
         return CheckLeaderSkillExecParam(exect, null, 0, chainnum);
      }

      /// <summary>
      /// Returns null when neither the leader nor the assistant has a skill with this timing, or
      /// when no skill reached any target.
      /// </summary>
      public List<LeaderSkillResult> CheckLeaderSkillExecParam(LeaderSkill.ExecTimings exect, PLBtlUnit tagunit = null, int combonum = 0, int chainnum = 0)
      {
         var units = LeaderSkillGetExecUnit(exect);
         if (units == null) {
            return null;
         }
         return LeaderSkillExec(units, tagunit, combonum, chainnum);
      }

      /// <summary>
      /// Checks only two candidates: the party unit at index 0 and the first assistant. A slot that
      /// does not match keeps the -1 mark, which no unit index matches. The returned list follows
      /// PartyUnits order and is null when no candidate qualifies.
      /// </summary>
      List<PLBtlUnit> LeaderSkillGetExecUnit(LeaderSkill.ExecTimings exect)
      {
         int leaderNo = -1;
         int friendNo = -1;
         PLBtlUnit unit = FindPartyAt_(0);
         if (IsLeaderSkillExecUnit(unit, exect)) {
            leaderNo = 0;
         }
         unit = PartyUnits.Find((item) => { return (item.IsAssistant == true); });
         if (IsLeaderSkillExecUnit(unit, exect)) {
            friendNo = unit.UnitIndex;
         }
         var list = PartyUnits.FindAll((item) => { return item.UnitIndex == leaderNo || item.UnitIndex == friendNo; });
         if (list.Count == 0) {
            return null;
         }
         return list;
      }

      /// <summary>
      /// The monster's skill id is a numeric string that int.Parse turns into a gv.LeaderSkillId;
      /// an id missing from the table yields false.
      /// </summary>
      bool IsLeaderSkillExecUnit(PLBtlUnit unit, LeaderSkill.ExecTimings exect)
      {
         if (unit.MonsterData.LeaderSkillId == null) {
            Log_("unit:" + unit.UnitIndex + " LeaderSkillId == NULL");
            return false;
         }
         LeaderSkill skill = null;
         _leaderSkill.TryGetValue((gv.LeaderSkillId)int.Parse(unit.MonsterData.LeaderSkillId), out skill);
         if (skill == null) {
            return false;
         }
         return skill.ExecTiming == exect;
      }

      /// <summary>
      /// Applies each exec unit's leader skill according to its effect kind and records which units
      /// it reached. The effect value is a percentage string, so "50" becomes a ratio of 0.5, while
      /// the result keeps the raw 50. A result is kept only if it reached at least one unit, and
      /// null is returned when none did.
      /// </summary>
      public List<LeaderSkillResult> LeaderSkillExec(List<PLBtlUnit> units, PLBtlUnit compultarget, int combonum, int chainnum)
      {
         var results = new List<LeaderSkillResult>();
         foreach (var execUnit in units) {
            LeaderSkill skill = null;
            _leaderSkill.TryGetValue((gv.LeaderSkillId)int.Parse(execUnit.MonsterData.LeaderSkillId), out skill);
            if (skill == null) {
               continue;
            }
            if (execUnit.MonsterData.LeaderSkillEffectValue == null) {
               continue;
            }
            string skillId = execUnit.MonsterData.LeaderSkillId;
            float ratio = float.Parse(execUnit.MonsterData.LeaderSkillEffectValue) / 100f;
            var result = new LeaderSkillResult();
            result.ExecUnit = execUnit;
            result.LeaderSkillId = (gv.LeaderSkillId)int.Parse(skillId);
            result.LeaderSkillName = execUnit.MonsterData.LeaderSkillName;
            result.LeaderSkillDescription = execUnit.MonsterData.LeaderSkillEffectName;
            result.LeaderSkillEffectType = execUnit.MonsterData.LeaderSkillEffectType;
            result.LeaderSkillEffectType2 = execUnit.MonsterData.LeaderSkillEffectType2;
            result.LeaderSkillEffectType3 = execUnit.MonsterData.LeaderSkillEffectType3;
            result.LeaderSkillEffectValue = int.Parse(execUnit.MonsterData.LeaderSkillEffectValue);
            result.TargetUnits = new List<PLBtlUnit>();

            if (skill.Effect == LeaderSkill.Effects.AtkUpE || skill.Effect == LeaderSkill.Effects.AtkUpE2) {
               foreach (var target in skill.TargetList) {
                  // Element targets are counted from EF: EF gives element 1, EW gives 2 and ED
                  // gives 5.
                  int element = (int)target - (int)LeaderSkill.Targets.EF + 1;
                  var list = PartyUnits.FindAll((item) => { return item.Element == element; });
                  foreach (var unit in list) {
                     unit.ApplyGrowOffenceBase(ratio);
                     result.TargetUnits.Add(unit);
                     Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + unit.OffenceRatio + " Offence:" + unit.Offence);
                  }
               }
            } else if (skill.Effect == LeaderSkill.Effects.HpUpE || skill.Effect == LeaderSkill.Effects.HpUpE2) {
               foreach (var target in skill.TargetList) {
                  int element = (int)target - (int)LeaderSkill.Targets.EF + 1;
                  var list = PartyUnits.FindAll((item) => { return item.Element == element; });
                  foreach (var unit in list) {
                     unit.ApplyGrowHp(ratio);
                     result.TargetUnits.Add(unit);
                     Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + unit.HpRatio + " HpMax:" + unit.HpMax);
                  }
               }
            } else if (skill.Effect == LeaderSkill.Effects.AtkUpTy) {
               foreach (var target in skill.TargetList) {
                  // Monster type targets are counted from TyA, so TyA is type 1 and TyCh is type
                  // 4.
                  var monsterType = (gv.MonsterType)((int)target - (int)LeaderSkill.Targets.TyA + 1);
                  var list = PartyUnits.FindAll((item) => { return item.MonsterData.Type == monsterType; });
                  foreach (var unit in list) {
                     unit.ApplyGrowOffenceBase(ratio);
                     result.TargetUnits.Add(unit);
                     Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + unit.OffenceRatio + " Offence:" + unit.Offence);
                  }
               }
            } else if (skill.Effect == LeaderSkill.Effects.HpUpTy) {
               foreach (var target in skill.TargetList) {
                  var monsterType = (gv.MonsterType)((int)target - (int)LeaderSkill.Targets.TyA + 1);
                  var list = PartyUnits.FindAll((item) => { return item.MonsterData.Type == monsterType; });
                  foreach (var unit in list) {
                     unit.ApplyGrowHp(ratio);
                     result.TargetUnits.Add(unit);
                     Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + unit.HpRatio + " HpMax:" + unit.HpMax);
                  }
               }
            } else if (skill.Effect == LeaderSkill.Effects.AtkUpT2 || skill.Effect == LeaderSkill.Effects.AtkUpT3) {
               foreach (var target in skill.TargetList) {
                  // Tap skill targets are counted from T1 and compared with the parsed TapSkillId;
                  // T3 matches tap skill 3. The growth is applied to both the tap ratio and the
                  // chain ratio.
                  int tapSkill = (int)target - (int)LeaderSkill.Targets.T1 + 1;
                  var list = PartyUnits.FindAll((item) => { return int.Parse(item.MonsterData.TapSkillId) == tapSkill; });
                  foreach (var unit in list) {
                     unit.ApplyGrowTapRatio(ratio);
                     unit.ApplyGrowChainRatio(ratio);
                     result.TargetUnits.Add(unit);
                     Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalTapRatio:" + unit.TapRatio + " TotalChainRatio:" + unit.ChainRatio);
                  }
               }
            } else if (skill.Effect == LeaderSkill.Effects.AtkUpUpTo4) {
               // The whole skill is skipped for a party of more than four units.
               if (PartyUnits.Count > 4) {
                  continue;
               }
               foreach (var unit in PartyUnits) {
                  unit.ApplyGrowOffenceBase(ratio);
                  result.TargetUnits.Add(unit);
                  Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + unit.OffenceRatio + " Offence:" + unit.Offence);
               }
            } else if (skill.Effect == LeaderSkill.Effects.HpUpUpTo4) {
               if (PartyUnits.Count > 4) {
                  continue;
               }
               foreach (var unit in PartyUnits) {
                  unit.ApplyGrowHp(ratio);
                  result.TargetUnits.Add(unit);
                  Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + unit.HpRatio + " HpMax:" + unit.HpMax);
               }
            } else if (skill.Effect == LeaderSkill.Effects.AtkUpTurnAll) {
               // Only existing party units get the wave-scoped offence growth.
               foreach (var unit in PartyUnits) {
                  if (!unit.Exists) {
                     continue;
                  }
                  unit.ApplyGrowOffenceWave(ratio);
                  result.TargetUnits.Add(unit);
                  Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + unit.OffenceRatio + " Offence:" + unit.Offence);
               }
            } else if (skill.Effect == LeaderSkill.Effects.HpRecTurnAll) {
               foreach (var unit in PartyUnits) {
                  if (!unit.Exists) {
                     continue;
                  }
                  int recover = unit.ApplyRecoveryWithRatio(ratio);
                  ApplyPopHpNumber(unit, BattleHpNumber.Types.Normal, recover);
                  result.TargetUnits.Add(unit);
                  Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " RecoverHp:" + (unit.HpMax * ratio) + " Hp:" + unit.Hp);
               }
            } else if (skill.Effect == LeaderSkill.Effects.AtkHpTurnAll) {
               foreach (var unit in PartyUnits) {
                  if (!unit.Exists) {
                     continue;
                  }
                  unit.ApplyGrowOffenceWave(ratio);
                  int recover = unit.ApplyRecoveryWithRatio(ratio);
                  ApplyPopHpNumber(unit, BattleHpNumber.Types.Normal, recover);
                  result.TargetUnits.Add(unit);
                  Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalOffenceRatio:" + unit.OffenceRatio + " Offence:" + unit.Offence + " RecoverHp:" + (unit.HpMax * ratio) + " Hp:" + unit.Hp);
               }
            } else if (skill.Effect == LeaderSkill.Effects.ExploDead) {
               // Death explosions need the fallen unit as the forced target; the explosion itself
               // is spawned later by ApplyPartyDead.
               if (compultarget == null) {
                  Log_("***LeaderSkill " + skillId + " NoTarget");
                  continue;
               }
               result.TargetUnits.Add(compultarget);
               Log_("LeaderSkill " + skillId + " target:P" + compultarget.UnitIndex + " exec:" + execUnit.UnitIndex);
            } else if (skill.Effect == LeaderSkill.Effects.HpRecCoin || skill.Effect == LeaderSkill.Effects.HpRecKill) {
               if (compultarget == null) {
                  Log_("***LeaderSkill " + skillId + " NoTarget");
                  continue;
               }
               int recover = compultarget.ApplyRecoveryWithRatio(ratio);
               ApplyPopHpNumber(compultarget, BattleHpNumber.Types.Normal, recover);
               result.TargetUnits.Add(compultarget);
               Log_("LeaderSkill " + skillId + " target:P" + compultarget.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " RecoverHp:" + (compultarget.HpMax * ratio) + " Hp:" + compultarget.Hp);
            } else if (skill.Effect == LeaderSkill.Effects.AtkUpComboTimes) {
               // Fires on every multiple of the interval, for example Com3T at 3, 6 and 9 hits; a
               // combonum of 0 also passes the modulo test. A target that is not an interval moves
               // on to the next entry in the list.
               int interval = -1;
               foreach (var target in skill.TargetList) {
                  switch (target) {
                  case LeaderSkill.Targets.Com3T:
                     interval = 3;
                     break;
                  case LeaderSkill.Targets.Com5T:
                     interval = 5;
                     break;
                  case LeaderSkill.Targets.Com10T:
                     interval = 10;
                     break;
                  default:
                     continue;
                  }
                  if (combonum % interval != 0) {
                     continue;
                  }
                  foreach (var unit in PartyUnits) {
                     if (!unit.Exists) {
                        continue;
                     }
                     unit.ApplyGrowOffenceTurn(ratio);
                     result.TargetUnits.Add(unit);
                     Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + unit.OffenceRatio + " Offence:" + unit.Offence);
                  }
               }
            } else if (skill.Effect == LeaderSkill.Effects.HpRecComboOver) {
               // Fires only when the combo count is exactly 10, 20 or 30, not on every count above
               // it.
               int threshold = -1;
               foreach (var target in skill.TargetList) {
                  switch (target) {
                  case LeaderSkill.Targets.Com10O:
                     threshold = 10;
                     break;
                  case LeaderSkill.Targets.Com20O:
                     threshold = 20;
                     break;
                  case LeaderSkill.Targets.Com30O:
                     threshold = 30;
                     break;
                  default:
                     continue;
                  }
                  if (combonum != threshold) {
                     continue;
                  }
                  foreach (var unit in PartyUnits) {
                     if (!unit.Exists) {
                        continue;
                     }
                     int recover = unit.ApplyRecoveryWithRatio(ratio);
                     ApplyPopHpNumber(unit, BattleHpNumber.Types.Normal, recover);
                     result.TargetUnits.Add(unit);
                     Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " RecoverHp:" + (unit.HpMax * ratio) + " Hp:" + unit.Hp);
                  }
               }
            } else if (skill.Effect == LeaderSkill.Effects.ExploChain2E || skill.Effect == LeaderSkill.Effects.ExploChain3E || skill.Effect == LeaderSkill.Effects.ExploChain4E) {
               // Fires only when the chain length equals the number in the effect.
               int chain = -1;
               switch (skill.Effect) {
               case LeaderSkill.Effects.ExploChain2E:
                  chain = 2;
                  break;
               case LeaderSkill.Effects.ExploChain3E:
                  chain = 3;
                  break;
               case LeaderSkill.Effects.ExploChain4E:
                  chain = 4;
                  break;
               default:
                  continue;
               }
               if (chainnum != chain) {
                  continue;
               }
               // Adds every existing party unit once per entry in the target list, so a list with
               // two entries names each unit twice.
               foreach (var target in skill.TargetList) {
                  var list = PartyUnits.FindAll((item) => { return item != null; });
                  foreach (var unit in list) {
                     if (!unit.Exists) {
                        continue;
                     }
                     result.TargetUnits.Add(unit);
                     Log_("LeaderSkill " + skillId + " target:P" + unit.UnitIndex + " exec:" + execUnit.UnitIndex);
                  }
               }
            } else if (skill.Effect == LeaderSkill.Effects.AtkUpKill) {
               // Only the unit that made the kill gets the offence growth.
               if (compultarget == null) {
                  Log_("***LeaderSkill " + skillId + " NoTarget");
                  continue;
               }
               compultarget.ApplyGrowOffenceBase(ratio);
               result.TargetUnits.Add(compultarget);
               Log_("LeaderSkill " + skillId + " target:P" + compultarget.UnitIndex + " exec:" + execUnit.UnitIndex + " +Ratio:" + ratio + " TotalRatio:" + compultarget.OffenceRatio + " Offence:" + compultarget.Offence);
            }
            if (result.TargetUnits.Count > 0) {
               results.Add(result);
            }
         }
         if (results.Count > 0) {
            return results;
         }
         return null;
      }

      /// <summary>
      /// One parsed leader skill entry: what it does, when it fires, when it resets and whom it
      /// targets.
      /// </summary>
      public class LeaderSkill
      {
         public Effects Effect;
         public ExecTimings ExecTiming;
         public ResetTimings ResetTiming;
         public List<Targets> TargetList = new List<Targets>();

         public enum Effects
         {
            None = 0,
            AtkUpE = 1,
            AtkUpE2 = 2,
            HpUpE = 3,
            HpUpE2 = 4,
            AtkUpTy = 5,
            HpUpTy = 6,
            AtkUpT2 = 7,
            AtkUpT3 = 8,
            AtkUpUpTo4 = 9,
            HpUpUpTo4 = 10,
            AtkUpTurnAll = 11,
            HpRecTurnAll = 12,
            AtkHpTurnAll = 13,
            ExploDead = 14,
            HpRecCoin = 15,
            AtkUpComboTimes = 16,
            HpRecComboOver = 17,
            ExploChain2E = 18,
            ExploChain3E = 19,
            ExploChain4E = 20,
            AtkUpKill = 21,
            HpRecKill = 22,
         }

         public enum ExecTimings
         {
            None = 0,
            Stage = 1,
            Wave = 2,
            Turn = 3,
            Dead = 4,
            Coin = 5,
            Combo = 6,
            Chain = 7,
            Kill = 8,
         }

         public enum ResetTimings
         {
            None = 0,
            Stage = 1,
            Wave = 2,
            Turn = 3,
         }

         /// <summary>
         /// ApplyLeaderSkill-style offsets are taken from EF, TyA and T1, so the element, type and
         /// tap-skill values must stay contiguous and in this order.
         /// </summary>
         public enum Targets
         {
            None = 0,
            PartyAll = 1,
            EnemyAll = 2,
            EF = 3,
            EW = 4,
            ET = 5,
            EL = 6,
            ED = 7,
            TyA = 8,
            TyP = 9,
            TyCo = 10,
            TyCh = 11,
            T1 = 12,
            T2 = 13,
            T3 = 14,
            T4 = 15,
            T5 = 16,
            T6 = 17,
            T7 = 18,
            T8 = 19,
            T9 = 20,
            Com3T = 21,
            Com5T = 22,
            Com10T = 23,
            Com10O = 24,
            Com20O = 25,
            Com30O = 26,
         }
      }

      /// <summary>
      /// Outcome of one exec unit's leader skill: the source unit, its data strings and effect
      /// value, and the units it reached.
      /// </summary>
      public class LeaderSkillResult
      {
         public gv.LeaderSkillId LeaderSkillId;
         public string LeaderSkillName;
         public string LeaderSkillDescription;
         public string LeaderSkillEffectType;
         public string LeaderSkillEffectType2;
         public string LeaderSkillEffectType3;
         public int LeaderSkillEffectValue;
         public PLBtlUnit ExecUnit;
         public List<PLBtlUnit> TargetUnits;
      }

      /// <summary>
      /// Bit layout of CoinBits: small coins use bits 0..47 and big coins use bits 48..62, so
      /// together they fit in a ulong.
      /// </summary>
      public enum CoinMap
      {
         SmallOrigin = 0,
         SmallMax = 48,
         BigOrigin = 48,
         BigMax = 15,
         Max = 63,
      }

      /// <summary>
      /// Positions in the _objects list; Invalid is outside the list and cannot be passed to
      /// ObjectAt.
      /// </summary>
      public enum ObjectIndex
      {
         CoinIcon = 0,
         ExprIcon = 1,
         DropIcon = 2,
         TreasureIcon = 3,
         LifeGaugePool = 4,
         BossGaugeRoot = 5,
         ChallengeStar = 6,
         Invalid = -1,
      }

      /// <summary>
      /// Positions in the _prefabs list used by PrefabAt.
      /// </summary>
      public enum PrefabIndex
      {
         UnitLifeGauge = 0,
         BossLifeGauge = 1,
         HpNumber = 2,
         Critical = 3,
         Drop = 4,
         Max = 5,
      }

      /// <summary>
      /// Positions in the _sprites list used by SpriteAt.
      /// </summary>
      public enum SpriteIndex
      {
         EnemyIconEnable = 0,
         EnemyIconDisable = 1,
      }
   }
}
