/*
 * Sets up a battle scene in two steps that Unity calls in order, Awake then Start. Awake reads
 * login and tutorial state and picks the battle session id, resuming an interrupted battle's id
 * when there is one. It then lays out the screen-corner UI from the camera's orthographic height
 * and the screen aspect, and wires each corner's slide-in and slide-out tweens. Start reads the
 * mission's stage info to choose stage assets and BGM, sets the controller's starting wave and
 * turn, and restores or saves the interrupt record. It then pushes the battle's states so that
 * loading runs first and waiting for input comes last. Both methods share `_controller`,
 * `Director.GameData` and `InterruptRecord`.
 */
using Dalledex.Battle;
using Dalledex.Engine;
using System.Collections.Generic;
using UnityEngine;

public partial class SceneBattle : SceneDalledexBase,
    Dalledex.Network.ContinueMissionListener.IEventListener,
    Dalledex.Network.EndMissionListener.IEventListener,
    Dalledex.Network.GetTestMonsterListener.IEventListener,
    Dalledex.Network.TutorialListener.IEventListener,
    Dalledex.Network.DB.IGetItemListener
{
    /// <summary>
    /// Multiplier in Awake's UI scale, giving scale = 640 / UIHeight * 0.01; for example a UIHeight
    /// of 1280 gives 0.5 * 0.01 = 0.005 on x and y.
    /// </summary>
    private const float _uiScale = 0.01f;

    [SerializeField]
    private bool _isEditorMode = false;
    [SerializeField]
    private bool _isDebug = false;
    /// <summary>
    /// Copied from Director in Awake; when true, Awake forces `_isDebug` off and takes the session
    /// id from the logged-in session.
    /// </summary>
    private bool _isLoggedIn = false;
    [SerializeField]
    private bool _isTutorial = false;
    private int _tutorialPhase = 0;
    private bool _treasureExists = false;

    [SerializeField]
    private string _debugAreaId = "1";
    [SerializeField]
    private string _debugStageId = "1";
    [SerializeField]
    private int _debugDifficulty = 1;
    [SerializeField]
    private string _bgmNormal = "bgm_battle_01_normal";
    [SerializeField]
    private string _bgmTreasure = "bgm_battle_01_bonus";
    [SerializeField]
    private string _bgmBoss = "bgm_battle_01_boss";
    /// <summary>
    /// Start sets this to 0, then to 1 for tutorial progress 3 to 5, and may move it forward when
    /// resuming an interrupted battle, so the inspector value does not survive Start.
    /// </summary>
    [SerializeField]
    private int _startWaveAt = 0;
    [SerializeField]
    private List<string> _debugParams = new List<string>();

    [SerializeField]
    private bool ______________________________sceneBattleDebugClose;

    /// <summary>
    /// Created by Start as a new empty object named "Units".
    /// </summary>
    private GameObject _goUnits = null;
    private GameObject _goGoods = null;
    [SerializeField]
    private GameObject _goUIRoot = null;
    [SerializeField]
    private GameObject _goUITap = null;
    [SerializeField]
    private GameObject _goUIBall = null;
    [SerializeField]
    private GameObject _goLayoutLT = null;
    [SerializeField]
    private GameObject _goLayoutRT = null;
    [SerializeField]
    private GameObject _goLayoutLB = null;
    [SerializeField]
    private GameObject _goLayoutCB = null;
    [SerializeField]
    private GameObject _goLayoutRB = null;
    [SerializeField]
    private GameObject _goLayoutPause = null;
    [SerializeField]
    private GameObject _goPauseButton = null;
    [SerializeField]
    private GameObject _goCloseButton = null;
    [SerializeField]
    private GameObject _goRetireButton = null;
    [SerializeField]
    private GameObject _goUITips = null;
    [SerializeField]
    private GameObject _weakPrefab = null;

    [SerializeField]
    private BattleController _controller = null;
    [SerializeField]
    private AssetsController _assetsPool = null;
    [SerializeField]
    private BattleCamera _camera = null;
    [SerializeField]
    private BattleShadeUI _shadeUI = null;

    private PLBtlUnit _player = null;
    private PLBtlUnit _ball = null;
    private PLBtlUnit _autoCollider = null;
    private BattleChangeBall _ballNext = null;
    [SerializeField]
    private BattlePowerGauge _powerGauge = null;
    [SerializeField]
    private BattleGuideUI _guideUI = null;
    [SerializeField]
    private BattleTurnUI _turnUI = null;
    [SerializeField]
    private BattleComboUI _comboUI = null;
    [SerializeField]
    private BattleChallengeUI _challengeUI = null;
    [SerializeField]
    private BattleFastModeUI _fastModeUI = null;
    [SerializeField]
    private BattleAutoModeUI _autoModeUI = null;
    [SerializeField]
    private BattleLockOnUI _lockOnUI = null;
    [SerializeField]
    private BattleLeaderSkillUI _leaderSkillUI = null;
    [SerializeField]
    private BattleSelectInfo _selectInfo = null;
    [SerializeField]
    private BattleIconSlideUI _iconSlideUI = null;
    [SerializeField]
    private BattlePartyIcon _naviThrowPos = null;
    [SerializeField]
    private BattleOpaqueNumber _coinNumber = null;
    [SerializeField]
    private BattleOpaqueNumber _exprNumber = null;
    [SerializeField]
    private BattleOpaqueNumber _dropNumber = null;

    [SerializeField]
    private Dalledex.Renrarex.GemShopCommon _gemShop;

    private SojournSSA _curtainOp;
    private SojournSSA _curtainEd;

    [SerializeField]
    private List<GameObject> _scenePrefabs = new List<GameObject>();

    [SerializeField]
    private float _baseTimeScale = 1.0f;
    private float _backTimeScale = 1.0f;
    private int _autoTimeIndex = 1;
    private float _autoTimeScale = 1.0f;

    [SerializeField]
    private Vector3 _cameraMargin = Vector3.zero;

    private bool _isPaused = false;
    private bool _isPauseEnabled = false;
    private bool _isPauseClicked = false;
    private bool _isRetireClicked = false;

    private bool _isTapEnabled = false;
    private bool _isTapClicked = false;
    private TouchPhase _touchPhase = TouchPhase.Canceled;
    private Vector2 _touchPoint = Vector2.zero;
    private bool _isDragging = false;
    private bool _isDragged = false;
    private bool _isTapped = false;
    private bool _isPinched = false;
    private Vector3 _dragBegin = Vector3.zero;
    private Vector3 _dragPoint = Vector3.zero;
    private Vector3 _dragDelta = Vector3.zero;
    private float _pinchScale = 0.0f;
    private Touch _pinch0 = new Touch();
    private Touch _pinch1 = new Touch();

    private PLBtlUnit _selectedUnit = null;
    private GameObject _nowWeakPoint = null;
    private float searchPointTime = 0.02f;
    private bool _lockOnEnabled = false;
    private float power = 10000;

    public GameObject TapSkillHitCollider;

    /// <summary>
    /// Passes straight through to the controller with no caching, so it always returns the
    /// controller's current list.
    /// </summary>
    protected List<PLBtlUnit> Units
    {
        get { return _controller.Units; }
    }
    protected List<PLBtlUnit> PartyUnits
    {
        get { return _controller.PartyUnits; }
    }
    protected List<PLBtlUnit> EnemyUnits
    {
        get { return _controller.EnemyUnits; }
    }
    /// <summary>
    /// Counts the controller's list on every read, so the value follows units added or removed
    /// since the last read.
    /// </summary>
    protected int PartyCount
    {
        get { return _controller.PartyUnits.Count; }
    }
    protected int EnemyCount
    {
        get { return _controller.EnemyUnits.Count; }
    }
    protected PLBtlUnit LockOnUnit
    {
        get { return _controller.LockOnUnit; }
        set { _controller.LockOnUnit = value; }
    }
    protected BattleInterruptRecord InterruptRecord
    {
        get { return Director.GameData.InterruptRecord; }
    }
    /// <summary>
    /// Interrupt save and restore only run outside tutorials and editor mode. Awake reads this
    /// before Start clears `_isEditorMode`, so there the inspector value of the editor flag still
    /// counts.
    /// </summary>
    private bool InterruptRecordEnabled
    {
        get { return (_isTutorial == false) && (_isEditorMode == false); }
    }

    private List<GameObject> _waveObjects = new List<GameObject>();

    private List<GameObject> _popPoints = new List<GameObject>();
    private List<GameObject> _stageParts = new List<GameObject>();
    private List<GameObject> _wavesParts = new List<GameObject>();
    private List<GameObject> _enemyIcons = new List<GameObject>();

    private Transform _waveFloor = null;
    private Transform _waveTrapRoom = null;
    private Transform _waveBaton = null;

    private OneShotSSA _gameOverSpot = null;
    private int _continueItemCount = 0;

    [SerializeField]
    private List<string> _leaderSkillSettings = new List<string>();
    private List<BattleController.LeaderSkillResult> _leaderSkillResult = null;

    private Vector2 _pullKeepForce = Vector2.zero;
    private float _pullKeepValue = 0.0f;
    private Vector2 _throwForce = Vector2.zero;
    private float _landingTime = 0.0f;
    private float _spawnTimeOut = 0.0f;

    private Vector3 _lastPosition = Vector3.zero;
    private List<ContactPoint2D> _contacts = new List<ContactPoint2D>();

    private PLBtlUnit _aiUnit = null;
    private List<PLBtlUnit> _aiParty = new List<PLBtlUnit>();
    private List<PLBtlUnit> _aiEnemy = new List<PLBtlUnit>();

    private TutorialAPIState _tutorialAPIState = TutorialAPIState.None;
    private Vector3 _tutorialForce = Vector3.zero;
    private GameObject _tutorialFinger = null;
    private GameObject _tutorialTap = null;
    private GameObject _tutorialCollider = null;

    private bool _continueDone = false;
    private bool _missionDone = false;
    private bool _getItemDone = false;

    private int _testMonsterWaves = 0;
    private int _testMonsterIndex = 0;
    private Dalledex.Network.GetTestMonsterResponse _testMonster = null;

    private UITweener[] _tweeners = null;

    private GameObject _goLocusRoot = null;
    private float _locusTimer = 0.0f;
    private GameObjects _locusPool = new GameObjects();
    private GameObjects _locusBef = new GameObjects();
    private GameObjects _locusCur = new GameObjects();

    private ResourceCache _battleCache = new ResourceCache();

    private List<GameObject> _goods = new List<GameObject>();

    [SerializeField]
    private List<Shader> _shaders = new List<Shader>();
    [SerializeField]
    private AnimationCurve _switchingCurve = new AnimationCurve();

    [SerializeField]
    private bool _isAutoToggle = false;
    public bool IsAutoToggle { get { return _isAutoToggle; } }
    public int AutoTimeIndex { get { return _autoTimeIndex; } }

    [SerializeField]
    private bool _isAutoBattle = false;

    protected override void Awake()
    {
        base.Awake();

        // Cleared at the start of each battle scene, before any state runs.
        Director.IsServerSync = false;
        _isLoggedIn = Director.IsLoggedIn;

        if (_isLoggedIn)
        {
            _isDebug = false;
            // The live session id is the default. A resumed battle replaces it with the session id
            // stored in the interrupt record, so the battle keeps the session it started with.
            _controller.SessionId = UniqueComponent<gv>.Instance.SessionId;

            if (InterruptRecordEnabled && InterruptRecord.IsInterrupt)
            {
                _controller.SessionId = InterruptRecord.StageData.SessionId;
            }
        }

        // Only ever switches tutorial mode on, so a scene marked as a tutorial in the inspector
        // stays one whatever GameData says.
        if (!_isTutorial)
        {
            _isTutorial = Director.GameData.IsTutorialBattle;
        }
        _controller.IsTutorial = _isTutorial;

        // Tutorials get no pause, fast-mode or auto-mode controls.
        if (_isTutorial)
        {
            _goPauseButton.SetActive(false);
            _fastModeUI.gameObject.SetActive(false);
            _autoModeUI.gameObject.SetActive(false);
        }

        // A "Stage" object already in the scene is destroyed at once when `_isStageBuild` is set.
        // Otherwise its objects are collected into `_stageObjects` for later use.
        var goStage = GameObject.Find("Stage");
        if (goStage != null)
        {
            if (_isStageBuild)
            {
                DestroyImmediate(goStage);
            }
            else
            {
                _stageObjects = GameHelper.CollectGameObjects(goStage);
            }
        }

        _camera.ApplyScrollMode();

        // Left-Top
        {
            // orthoWidth is the half-width of the view. For example, 1920x1080 with an orthoHeight
            // of 3.2 gives 1920/1080 * 3.2 ≈ 5.69, so the top-left corner is (-5.69, 3.2).
            var go = _goLayoutLT;

            var orthoHeight = _controller.OrthoHeight;
            var orthoWidth = (float)Director.ScreenWidth / (float)Director.ScreenHeight * orthoHeight;

            // The layout starts 1.6 units above the top edge, off screen, and slides down to the
            // top-left corner.
            var posFrom = new Vector3(-orthoWidth, orthoHeight + 1.6f, 0.0f);
            var posTo = new Vector3(-orthoWidth, orthoHeight, 0.0f);
            go.transform.localPosition = posFrom;

            // Tween group 0 slides the layout in (from → to) and group 9 slides it back out (to →
            // from). Every tweener in those groups must be a TweenPosition, since the `as` cast is
            // used without a check.
            var tweens = go.GetComponents<UITweener>();
            foreach (var t in tweens)
            {
                if (t.tweenGroup == 0)
                {
                    var tt = t as TweenPosition;
                    tt.from = posFrom;
                    tt.to = posTo;
                }
                else if (t.tweenGroup == 9)
                {
                    var tt = t as TweenPosition;
                    tt.from = posTo;
                    tt.to = posFrom;
                }
            }
        }

        // Right-Top
        {
            var go = _goLayoutRT;

            var orthoHeight = _controller.OrthoHeight;
            var orthoWidth = (float)Director.ScreenWidth / (float)Director.ScreenHeight * orthoHeight;

            // Same as the left-top layout, but starts only 1.0 unit above the top edge.
            var posFrom = new Vector3(orthoWidth, orthoHeight + 1.0f, 0.0f);
            var posTo = new Vector3(orthoWidth, orthoHeight, 0.0f);
            go.transform.localPosition = posFrom;

            var tweens = go.GetComponents<UITweener>();
            foreach (var t in tweens)
            {
                if (t.tweenGroup == 0)
                {
                    var tt = t as TweenPosition;
                    tt.from = posFrom;
                    tt.to = posTo;
                }
                else if (t.tweenGroup == 9)
                {
                    var tt = t as TweenPosition;
                    tt.from = posTo;
                    tt.to = posFrom;
                }
            }
        }

        // Left-Bottom
        {
            var go = _goLayoutLB;

            var orthoHeight = _controller.OrthoHeight;
            var orthoWidth = (float)Director.ScreenWidth / (float)Director.ScreenHeight * orthoHeight;

            // Placed at the bottom-left corner with no tweens, so it does not slide.
            var posFrom = new Vector3(-orthoWidth, -orthoHeight, 0.0f);
            go.transform.localPosition = posFrom;
        }

        // Center-Bottom
        {
            var go = _goLayoutCB;

            var orthoHeight = _controller.OrthoHeight;

            // Centered horizontally (x = 0) on the bottom edge, with no tweens.
            var posFrom = new Vector3(0.0f, -orthoHeight, 0.0f);
            go.transform.localPosition = posFrom;
        }

        // Right-Bottom
        {
            var go = _goLayoutRB;

            var orthoHeight = _controller.OrthoHeight;
            var orthoWidth = (float)Director.ScreenWidth / (float)Director.ScreenHeight * orthoHeight;

            // Unlike the top layouts, this one starts on the bottom edge and slides 1.0 unit up
            // into view. Group 9 moves it back down.
            var posFrom = new Vector3(orthoWidth, -orthoHeight, 0.0f);
            var posTo = new Vector3(orthoWidth, -orthoHeight + 1.0f, 0.0f);
            go.transform.localPosition = posFrom;

            var tweens = go.GetComponents<UITweener>();
            foreach (var t in tweens)
            {
                if (t.tweenGroup == 0)
                {
                    var tt = t as TweenPosition;
                    tt.from = posFrom;
                    tt.to = posTo;
                }
                else if (t.tweenGroup == 9)
                {
                    var tt = t as TweenPosition;
                    tt.from = posTo;
                    tt.to = posFrom;
                }
            }
        }

        // CloseButton
        {
            var orthoHeight = _controller.OrthoHeight;
            var orthoWidth = (float)Director.ScreenWidth / (float)Director.ScreenHeight * orthoHeight;
            // Sets the world position rather than the local one: 0.44 in from the right edge, 0.56
            // up from the bottom, and z = -1 so it sits in front of the layouts at z = 0.
            _goCloseButton.transform.position = new Vector3(orthoWidth - 0.44f, -orthoHeight + 0.56f, -1.0f);
        }

        // Retire
        {
            var orthoHeight = _controller.OrthoHeight;
            var orthoWidth = (float)Director.ScreenWidth / (float)Director.ScreenHeight * orthoHeight;
            // Placed near the top-right corner, 0.8 in from the right edge and 0.7 down from the
            // top, also at z = -1.
            _goRetireButton.transform.position = new Vector3(orthoWidth - 0.8f, orthoHeight - 0.7f, -1.0f);
        }

        {
            // The same scale goes to the tips and the navi dialog, so both shrink as UIHeight
            // grows; 640 is the height at which the scale is exactly `_uiScale`.
            var scale = 640.0f / Director.UIHeight * _uiScale;
            _goUITips.transform.localScale = new Vector3(scale, scale, 1.0f);
            _naviDialog.transform.localScale = new Vector3(scale, scale, 1.0f);
        }

        // Collected after all the corner tweens above have been set up, so the cached array
        // includes those tweeners.
        _tweeners = _goUIRoot.GetComponentsInChildren<UITweener>();

        // The pause layout starts hidden.
        _goLayoutPause.SetActive(false);

        // Hands the inspector's leader-skill settings to the controller before Start sets up waves
        // and turns.
        _controller.LeaderSkillInit(_leaderSkillSettings);
    }

    protected override void Start()
    {
        var gameData = Director.GameData;
        var missionData = gameData.MissionData;
        var stageInfo = gameData.GetMissionStageInfo();
        var sparseStageInfo = gameData.GetMissionStageInfo();
        // int.Parse throws if the area or stage id is not a plain integer, so stage info must
        // carry numeric ids.
        var areaId = int.Parse(sparseStageInfo.AreaId);
        var stageId = int.Parse(sparseStageInfo.StageId);
        // The stage prefab name comes from area, stage and difficulty, and is used only when no
        // data asset name was set beforehand.
        var srcStageName = _assetsPool.GetStagePrefabName(areaId, stageId, (int)sparseStageInfo.Difficulty);

        // The base and data asset names keep any earlier value and fall back only when empty,
        // while the area asset is always replaced by the stage's Bg.
        if (string.IsNullOrEmpty(_stageBaseAssetName))
        {
            _stageBaseAssetName = "stagecommon";
        }
        _stageAreaAssetName = sparseStageInfo.Bg;
        if (string.IsNullOrEmpty(_stageDataAssetName))
        {
            _stageDataAssetName = srcStageName;
        }

        // Both are reset here, so from this point the inspector values of these two fields have no
        // effect.
        _isEditorMode = false;
        _startWaveAt = 0;

        // The stage's own BGM names replace the inspector defaults.
        _bgmNormal = sparseStageInfo.NormalBgm;
        _bgmTreasure = sparseStageInfo.TreasureBgm;
        _bgmBoss = sparseStageInfo.BossBgm;

        if (_isEditorMode)
        {
            var srcStagePrefabs = _assetsPool.StagePrefabs;
            var stagePrefab = srcStagePrefabs.Find(item => { return item.name == _stageDataAssetName; });
            if (stagePrefab != null)
            {
                _stagePrefab = stagePrefab;
            }
        }

        // The mission report is created here, before the interrupt branch below writes turn data
        // into `gameData.MissionReport`.
        gameData.MakeMissionReport();

        _controller.Turn = (int)sparseStageInfo.TurnNum;
        _controller.WaveCount = missionData.WaveData.Length;
        // Tutorial progress 1 and 2 start at wave 0, and 3 to 5 start at wave 1; any other
        // progress keeps wave 0.
        if (_isTutorial)
        {
            var progress = Director.GameData.TutorialProgress;
            if (progress == 1)
            {
                _startWaveAt = 0;
            }
            else if (progress == 2)
            {
                _startWaveAt = 0;
            }
            else if (progress == 3)
            {
                _startWaveAt = 1;
            }
            else if (progress == 4)
            {
                _startWaveAt = 1;
            }
            else if (progress == 5)
            {
                _startWaveAt = 1;
            }
        }
        // WaveAt and WaveNo are set together. Wave init must come before turn init, because the
        // interrupt branch below works on the wave and turn these set up.
        _controller.WaveAt = _startWaveAt;
        _controller.WaveNo = WaveAtToNo_(_startWaveAt);
        _controller.ApplyWaveInit();
        _controller.ApplyTurnInit();

        if (InterruptRecordEnabled)
        {
            // Resuming: the saved turn is loaded into both the controller and the report. If the
            // saved wave was cleared, play moves on one wave: for example, WaveAt 1 becomes 2, the
            // turn advances and the new wave is initialised. Otherwise the same wave continues,
            // and the turn advances only when turn data exists and the battle had not ended in
            // game over.
            if (InterruptRecord.IsInterrupt)
            {
                _controller.SetInterruptTurnData(InterruptRecord.CurrentTurnData);
                gameData.MissionReport.SetInterruptData(InterruptRecord.CurrentTurnData);

                if (InterruptRecord.IsWaveClear())
                {
                    _controller.WaveAt++;
                    _startWaveAt = _controller.WaveAt;
                    _controller.WaveNo = WaveAtToNo_(_startWaveAt);
                    _controller.ApplyTurnNext();
                    _controller.ApplyWaveInit();
                }
                else
                {
                    _startWaveAt = _controller.WaveAt;
                    _controller.WaveNo = WaveAtToNo_(_startWaveAt);

                    if ((InterruptRecord.CurrentTurnData != null) && (InterruptRecord.IsGameOver == false))
                    {
                        _controller.ApplyTurnNext();
                    }
                }

                // A treasure drop recorded before the interruption is applied again.
                if (_controller.IsTreasureDrop)
                {
                    _controller.ApplyGetTreasure();
                }
            }
            else if (Director.IsLoggedIn)
            {
                // A fresh battle while logged in saves the stage info, the three stage asset names
                // and the name of every monster prefab, so a later resume can load the same
                // resources.
                var resources = new string[]
                {
                    _stageBaseAssetName,
                    _stageAreaAssetName,
                    _stageDataAssetName,
                };
                var monsters = new List<string>();
                foreach (var g in _assetsPool.MonsterPrefabs)
                {
                    monsters.Add(g.name);
                }

                InterruptRecord.SaveInterruptStage(
                    gameData.GetMissionStageInfo(), resources, monsters, _controller);
            }
        }

        // Containers created before any state runs, so the states pushed below can use them.
        _goUnits = new GameObject("Units");
        _goLocusRoot = new GameObject("LocusRoot");

        // 帰りに行く順番。
        State.Push(StateIdle_);                     // 入力待ち。
        State.Push(StateBallNext_);                 // 弾の差し替え。
        State.Push(StateTurnSkill_);                // リーダースキル進行。
        State.Push(StateTurnNotice_);              // 通知。
        // With no saved turn, one frame of skill processing runs. When resuming after game over,
        // the states run as: 1-second wait, game-over check, next turn. A resume that should go to
        // results pushes stage clear later, so it runs before that game-over sequence.
        if (InterruptRecord.CurrentTurnData == null)
        {
            State.Push(StateOnceSkill_);            // スキル系（１フレームのみ）。
        }
        else
        {
            if (InterruptRecord.IsGameOver)
            {
                State.Push(StateTurnNext_);
                State.Push(StateGameOverCheck_);
                PushStateWaitForDeltaSeconds(1.0f);
            }
            if (InterruptRecord.IsGoResult())
            {
                State.Push(StateStageClear_);       // ステージ・クリア
            }
        }
        State.Push(StatePlayerEntry_);              // プレイヤー登場。
        State.Push(StatePartyFocus_);               // プレイヤー達にフォーカス。
        State.Push(StateWaveMovie_);                // ウェーブの切り替わり演出。
        State.Push(StateOpening_);                  // フェードイン。
        State.Push(StateTurnInit_);                 // ターンの初期状態。
        // Tutorial init takes precedence, so interrupt restore init is pushed only outside
        // tutorials.
        if (_isTutorial)
        {
            State.Push(StateTutorialInit_);         // チュートリアル初期化。
        }
        else if (InterruptRecord.IsInterrupt)
        {
            State.Push(StateSetInterrupt_);         // 中断再開用初期化。
        }
        State.Push(StateWaveSetup_);                // ウェーブの初期状態。
        State.Push(StateBoot_);                     // セミ初期化。
        // Pushed only when `_isEditorMode` is set; Start clears that flag above.
        if (_isEditorMode)
        {
            State.Push(StateMonsterSnatch_);        // モンスターの奪い合い。
        }
        State.Push(StateMonsterLoader_);            // アセットなど読み込み。
        State.Push(StateSELoader_);                 // SE読み込み。
        State.Push(StateBGMLoader_);                // BGM読み込み。
        State.Push(StatePreOpen_);                  // カーテン準備。
        State.Push(StateStageLoader);               // ステージの読み込み。
        State.Push(StateBattleLoader_);             // 戦闘リソースなど読み込み。
        State.Push(StateAssetsLoader);              // アセットなど読み込み。
        // Pushed last, so when not logged in, connecting is the first state to run.
        if (Director.IsLoggedIn == false)
        {
            State.Push(StateConnect);       // 接続系処理（最初のみ）。
        }
    }

    /// <summary>
    /// The body is empty, so Unity's fixed-step callback does no work in this class.
    /// </summary>
    protected void FixedUpdate()
    {
    }
}
