/*
 * Holds the client's in-memory game state and the helpers that read it. Audio and notification
 * settings are stored in PlayerPrefs. The launch response is turned into a name-keyed asset table.
 * The login response together with the party rank table decides IsLoggedIn, which gates tutorial
 * and date-change checks. Owned monsters are kept in a list mirrored by an Id dictionary,
 * alongside teams, evolve items and the mission start response that battle getters and
 * MakeMissionReport read. The Make* methods fill the same fields with locally generated monsters,
 * teams, items and missions, and the Dump* methods log them through GameHelper.Log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Model = Dalledex.Model;
using Network = Dalledex.Network;
using UnityLibs;
using Battle = Dalledex.Battle;

public class GameData
{
    ////////////////////////////////////////////////
    // Internal

    // Const
    private const int DefaultMonsters = 100;
    /// <summary>
    /// Number of teams that MakeTeam keeps in _teams; IsTeamAvailable needs at least this many.
    /// </summary>
    public const int TeamMax = 3;
    /// <summary>
    /// Team slots 0 to 4 hold the team's own monsters; GetTeamMonsterAt treats any slot from this
    /// value up as the friend slot.
    /// </summary>
    public const int TeamMonsterMax = 5;
    /// <summary>
    /// Party size copied into generated missions: the five team slots plus one friend slot.
    /// </summary>
    public const int PartyMonsterMax = 6;
    /// <summary>
    /// In MakeMissionData, the enemy whose loop index equals this value (the twelfth) gets pop
    /// index 99 and int.MaxValue HP.
    /// </summary>
    public const int MonsterPopMax = 11;
    /// <summary>
    /// Also used as the upper bound of the tutorial range in IsTutorial and as a random range bound
    /// in the generators.
    /// </summary>
    public const int ItemPopMax = 10;

    // config
    float _masterVolume = 1.0f;
    /// <summary>
    /// Cache of the last value read from or written to PlayerPrefs; the property getters reload it
    /// on every read.
    /// </summary>
    float _bgmVolume = 1.0f;
    float _seVolume = 1.0f;
    bool _staminaNotify = true;

    // Last received server time.
    DateTime _lastServerTime = new DateTime(0);

    // Launch
    bool _isExamination = false;
    /// <summary>
    /// Set only through the LaunchData setter, after the asset tables are rebuilt; IsLaunched and
    /// NeedsAppUpdate read it.
    /// </summary>
    Network.LaunchResponse _launchData = null;

    // Login
    Network.LoginResponse _loginData = null;
    /// <summary>
    /// Must be non-null for IsLoggedIn to be true, so it has to be assigned after login before
    /// tutorial or date checks report anything.
    /// </summary>
    List<Model.PartyRank> _partyRankTable = null;

    // Mission
    Network.StartMissionResponse _missionData = null;
    /// <summary>
    /// Built by MakeMissionReport from _missionData; exposed read-only through MissionReport.
    /// </summary>
    Battle.BattleReport _missionReport = null;
    /// <summary>
    /// Created lazily by the InterruptRecord getter, so callers never see null.
    /// </summary>
    Battle.BattleInterruptRecord _interruptRecord = null;
    Network.EndMissionResponse _missionResult = null;

    // Hash of asset info.
    Dictionary<string, AssetInfo> _assetHash = new Dictionary<string, AssetInfo>();

    // List of asset info.
    List<AssetInfo> _assetList = new List<AssetInfo>();

    // List of monsters.
    List<Model.Monster> _monsList = new List<Model.Monster>();

    // Hash of monsters.
    Dictionary<string, Model.Monster> _monsDict = new Dictionary<string, Model.Monster>();

    // Teams
    List<Team> _teams = new List<Team>();

    // List of evolve items.
    List<Model.Item> _evolveItems = new List<Model.Item>();

    // 開始ミッション情報
    StartMissionInfo _missionInfo = new StartMissionInfo();

    // レイドイベント
    RaidInfo _raidInfo = new RaidInfo();

    // シェイクイベント
    ShakeInfo _shakeInfo = new ShakeInfo();

    // Skip Scheme on battle
    bool _isSchemeSkip = true;

    // UniqueId
    ulong _UniqueId = 0x01;

    ////////////////////////////////////////////////
    // Config

#region Accessors

    public float MasterVolume
    {
        get { return _masterVolume; }
        set
        {
            // Kept in memory only and not written to PlayerPrefs; Clamp01 maps 1.5 to 1 and -0.2
            // to 0.
            _masterVolume = Mathf.Clamp01(value);
        }
    }

    public float BGMVolume
    {
        get
        {
            // Each read reloads from PlayerPrefs with a default of 1.0, so a value saved in an
            // earlier session wins over the field.
            _bgmVolume = PlayerPrefs.GetFloat("Config/BGMVolume", 1.0f);
            return _bgmVolume;
        }
        set
        {
            _bgmVolume = Mathf.Clamp01(value);
            // The clamped value is what gets saved, so PlayerPrefs never holds a value outside 0
            // to 1.
            PlayerPrefs.SetFloat("Config/BGMVolume", _bgmVolume);

            var _bgm = SingletonBase<MusicManager>.Instance;
            _bgm.Volume = _bgm.Volume;
        }
    }

    public float SEVolume
    {
        get
        {
            // Same pattern as BGMVolume: read through PlayerPrefs with a default of 1.0, and the
            // field only caches the result.
            _seVolume = PlayerPrefs.GetFloat("Config/SEVolume", 1.0f);
            return _seVolume;
        }
        set
        {
            _seVolume = Mathf.Clamp01(value);
            PlayerPrefs.SetFloat("Config/SEVolume", _seVolume);

            var _se = SingletonBase<SoundManager>.Instance;
            _se.Volume = _se.Volume;
        }
    }

    // スタミナ回復通知
    public bool StaminaNotify
    {
        get
        {
            // Stored as an int; the default of 1 means on, and any non-zero value reads back as
            // true.
            _staminaNotify = (PlayerPrefs.GetInt("Config/StaminaNotify", 1) != 0);
            return _staminaNotify;
        }
        set
        {
            _staminaNotify = value;
            PlayerPrefs.SetInt("Config/StaminaNotify", _staminaNotify ? 1 : 0);
        }
    }

    // Last Server Time
    public DateTime LastServerTime
    {
        get { return _lastServerTime; }
        set { _lastServerTime = value; }
    }

    /// <summary>
    /// True once the server clock has passed the next 04:00 boundary after LastServerTime. Example:
    /// login at 10:00 on day D makes last D+1 04:00. At 03:00 on D+1, now moves back to D 23:00 and
    /// becomes D 04:00, so the result is false. At 05:00 on D+1 it becomes D+1 04:00, so the result
    /// is true.
    /// </summary>
    public bool IsDateChanged
    {
        get
        {
            // Without a login there is no reference time worth comparing, so no date change is
            // reported.
            if (!IsLoggedIn) { return false; }

            var now = UniqueComponent<gv>.Instance.Now.ServerTime;
            var last = LastServerTime;

            // A time at or after 04:00 already belongs to its own game day, so the next boundary
            // is tomorrow's 04:00. A time before 04:00 keeps today's 04:00 as its boundary.
            if (last.Hour >= 4)
            {
                last = last.AddDays(1);
            }

            // Now is moved back four hours, so a time before 04:00 counts toward the previous game day.
            now = now.AddHours(-4);

            // Both values are truncated to 04:00 of their calendar day, so the comparison is by
            // game day only.
            now = new DateTime(now.Year, now.Month, now.Day, 4, 0, 0);
            last = new DateTime(last.Year, last.Month, last.Day, 4, 0, 0);
            return now >= last;
        }
    }

    #endregion

    /// <summary>
    ///     Launch API
    /// </summary>
#region Accessors (Launch)

    public Network.LaunchResponse LaunchData
    {
        get { return _launchData; }
        set
        {
            // Both tables are rebuilt from scratch on each assignment. A null value throws at the
            // loop below before _launchData changes.
            _assetHash.Clear();
            _assetList.Clear();
            foreach (var item in value.AssetBundle)
            {
                AssetInfo info = new AssetInfo(item);
                // Entries are keyed by file name, not full path, so two bundles in different
                // folders with the same file name collide; the first one kept wins and the later
                // one is logged and dropped.
                if (_assetHash.ContainsKey(info.Name))
                {
                    GameHelper.Error("Asset already exists " + item.Name + ".");
                    continue;
                }
                _assetHash.Add(info.Name, info);
                _assetList.Add(info);
            }

            // Examination
            if (value.IsExam) { _isExamination = true; }

            // Scheme Skip
            _isSchemeSkip = value.IsSkip;

            // Assign last
            _launchData = value;
        }
    }

    public bool IsExamination
    {
        get { return _isExamination; }
    }

    public bool IsSchemeSkip
    {
        get { return _isSchemeSkip; }
    }

    public bool NeedsAppUpdate
    {
        get
        {
            // Before launch there is nothing to compare against, so no update is requested.
            if (_launchData == null) { return false; }
            return _launchData.IsUpdate;
        }
    }

#endregion

    /// <summary>
    ///     Login API
    /// </summary>
#region Accessors (Login)

    public Network.LoginResponse LoginData
    {
        get { return _loginData; }
        set
        {
            _loginData = value;
            // Stamps the reference time that IsDateChanged measures from, taken from the gv server
            // clock at the moment of login.
            LastServerTime = UniqueComponent<gv>.Instance.Now.ServerTime;
        }
    }

    public bool HasMissionInterruption
    {
        get
        {
            // Reads the flag from the login response, so it stays set until
            // ClearMissionInterruption is called or a new login response replaces it.
            if (_loginData == null) { return false; }
            return _loginData.IsMissionInterruption;
        }
    }

    public void ClearMissionInterruption()
    {
        if (_loginData == null) { return; }
        // Changes the stored login response itself, so later reads of LoginData also see the flag
        // cleared.
        _loginData.IsMissionInterruption = false;
    }

    public List<Model.PartyRank> PartyRankTable
    {
        get { return _partyRankTable; }
        set { _partyRankTable = value; }
    }

    public static string GetLocalizedText(string key, string defaultValue = "")
    {
        string message = defaultValue;
        // With an empty default, the localized value is always used. With a non-empty default, the
        // localized value is used only when the key exists, and otherwise the default comes back
        // unchanged.
        if (string.IsNullOrEmpty(message))
        {
            message = Localization.Get(key);
        }
        else
        {
            if (Localization.Exists(key))
            {
                message = Localization.Get(key);
            }
        }
        return message;
    }

    public static string GetLocalizedLeaderSkillDescription(string key, string param)
    {
        string template = GetLocalizedText(key, string.Empty);
        // The template is used as a string.Format pattern with param as {0}; a template that
        // refers to {1} or higher throws FormatException.
        return string.Format(template, param);
    }

    public static string GetLocalizedLeaderSkillDescriptionEffect(Model.Monster monster)
    {
        return GetLocalizedLeaderSkillDescription(monster.LeaderSkillEffectName, monster.LeaderSkillEffectValue);
    }

    public static string GetLocalizedTextOK()
    {
        // If "UI_OK" has no entry in Localization, the built-in default text is returned.
        return GetLocalizedText("UI_OK", "ＯＫ");
    }

    public static string GetLocalizedTextCANCEL()
    {
        return GetLocalizedText("UI_CANCEL", "キャンセル");
    }

#endregion

    /// <summary>
    ///     User API
    /// </summary>
#region Accessors (User API)

    public int TutorialProgress
    {
        get
        {
            // Returning int.MaxValue before login makes every IsTutorial* check below false.
            if (!IsLoggedIn) { return int.MaxValue; }
            return (int)UniqueComponent<gv>.Instance.My.TutorialProgress;
        }
    }

    public bool IsTutorial
    {
        // Progress 0 to 9 counts as tutorial, because ItemPopMax is 10; steps 5 to 9 each have
        // their own check below.
        get { return (TutorialProgress < GameData.ItemPopMax); }
    }

    public bool IsTutorialBattle
    {
        // Progress 0 to 4 is the battle part of the tutorial.
        get { return (TutorialProgress < 5); }
    }

    public bool IsTutorialResult
    {
        get { return TutorialProgress == 5; }
    }

    public bool IsTutorialRenrarex
    {
        get { return TutorialProgress == 6; }
    }

    public bool IsTutorialLastInfo
    {
        get { return TutorialProgress == 7; }
    }

    public bool IsTutorialNameEntry
    {
        get { return TutorialProgress == 8; }
    }

    public bool IsTutorialCampaignCode
    {
        get { return TutorialProgress == 9; }
    }

    public bool TutorialFlagAt(gv.TutorialStep step)
    {
        // Unlike TutorialProgress, this does not check IsLoggedIn, so it needs gv.My to be set and
        // the step index to fall inside TutorialFlag.
        return UniqueComponent<gv>.Instance.My.TutorialFlag[(int)step];
    }

#endregion

    /// <summary>
    ///     Monsters API
    /// </summary>

#region Accessors (Monsters)

    public List<Model.Monster> Monsters
    {
        get { return _monsList; }
        set
        {
            // The list is taken by reference, and the Id dictionary is rebuilt from it for
            // GetMonsterWithId.
            _monsList = value;
            _monsDict.Clear();
            foreach (var item in _monsList)
            {
                // Dictionary.Add throws ArgumentException on a repeated Id, so every monster in
                // the assigned list needs a distinct Id.
                _monsDict.Add(item.Id, item);
            }
        }
    }

    public bool IsMonsterAvailable
    {
        get
        {
            if (_monsList == null) { return false; }
            return _monsList.Count > 0;
        }
    }

    public bool IsTeamAvailable
    {
        get
        {
            if (_teams == null) { return false; }
            // Fewer than TeamMax teams counts as unavailable; MakeMissionData rebuilds teams in
            // that case.
            return _teams.Count >= TeamMax;
        }
    }

    public List<Model.Item> EvolveItems
    {
        get { return _evolveItems; }
        set { _evolveItems = value; }
    }

    public bool IsEvolveItemsAvailable
    {
        // Throws if EvolveItems was set to null.
        get { return (_evolveItems.Count > 0); }
    }
#endregion

    /// <summary>
    ///     Mission Request/Response
    /// </summary>
#region Accessors (Mission Request/Response)

    public StartMissionInfo MissionInfo
    {
        get { return _missionInfo; }
    }

    public Network.StartMissionResponse MissionData
    {
        get { return _missionData; }
        set { _missionData = value; }
    }

    public bool IsMissionDataAvailable
    {
        get { return (_missionData != null); }
    }

    public Battle.BattleReport MissionReport
    {
        get { return _missionReport; }
    }

    public bool IsMissionReportAvailable
    {
        get { return (_missionReport != null); }
    }

    public Network.EndMissionResponse MissionResult
    {
        get { return _missionResult; }
        set { _missionResult = value; }
    }

    public bool IsMissionResultAvailable
    {
        get { return (_missionResult != null); }
    }

#endregion

    public RaidInfo RaidData
    {
        get { return _raidInfo; }
    }

    /// <summary>
    /// シェイクイベント
    /// </summary>
    public ShakeInfo ShakeData
    {
        get { return _shakeInfo; }
    }

    public Battle.BattleInterruptRecord InterruptRecord
    {
        get
        {
            // Lazily created and then reused, so every caller shares the same record until the
            // GameData instance is replaced.
            if (_interruptRecord == null)
            {
                _interruptRecord = new Battle.BattleInterruptRecord();
            }
            return _interruptRecord;
        }
    }

    public ulong GenerateId(int n = 1)
    {
        // Returns the first id of a block of n consecutive ids. Example: with the counter at 1,
        // GenerateId(3) returns 1 and moves the counter to 4, and the next call returns 4. A
        // non-positive n returns 0 and consumes nothing.
        if (n < 1) { return 0; }
        var ret = _UniqueId;
        _UniqueId += (ulong)n;
        return ret;
    }

    ////////////////////////////////////////////////
    // Functions

    // Clear user data
    public void ClearUserData()
    {
        // Only the monster list, its Id dictionary and the teams are cleared; evolve items,
        // launch, login and mission data stay.
        _monsList.Clear();
        _monsDict.Clear();
        _teams.Clear();
    }

    // Accessor of launched flag.
    public bool IsLaunched
    {
        get
        {
            return (_launchData != null);
        }
    }

    // Accessor of login flag.
    public bool IsLoggedIn
    {
        get
        {
            // All three must be present: the gv component, its My user data, and the party rank
            // table assigned after login.
            if (UniqueComponent<gv>.Instance == null) { return false; }
            if (UniqueComponent<gv>.Instance.My == null) { return false; }
            if (_partyRankTable == null) { return false; }
            return true;
        }
    }

    public AssetInfo FindAssetInfoWithName(string name)
    {
        AssetInfo info = null;
        // The argument is lowercased and given the bundle suffix before lookup, so "Title" looks
        // for "title.unity3d". Stored keys keep the case given by the catalog.
        bool contains = _assetHash.TryGetValue(name.ToLower() + ".unity3d", out info);
        return contains ? info : null;
    }

    public List<AssetInfo> CollectAssetInfoWithStrings(string[] list)
    {
        List<AssetInfo> ret = new List<AssetInfo>();
        foreach (var name in list)
        {
            AssetInfo info = FindAssetInfoWithName(name);
            // Names with no matching asset are skipped silently, so the result can be shorter than
            // the input.
            if (info == null) { continue; }
            ret.Add(info);
        }
        return ret;
    }

    public List<AssetInfo> CollectAssetInfoWithTiming(gv.LoadTimingType timing)
    {
        // Each call scans the whole list in launch order and returns a new list.
        return _assetList.FindAll((item) =>
        {
            return (item.LoadTiming == timing);
        });
    }

    public List<AssetInfo> CollectAssetInfoWithType(gv.AssetBundleType type)
    {
        return _assetList.FindAll((item) =>
        {
            return (item.Type == type);
        });
    }

    public Model.Monster GetMonsterAt(int index)
    {
        // Out-of-range indexes return null instead of throwing; MakeTeam relies on this when fewer
        // than five monsters exist.
        if (index >= 0 && index < _monsList.Count)
        {
            return _monsList[index];
        }
        return null;
    }

    public Model.Monster GetMonsterWithId(string id)
    {
        if (_monsDict.ContainsKey(id))
        {
            return _monsDict[id];
        }
        return null;
    }

    // -----------------------------------------------
    // Team

    public Team GetTeamAt(int teamNo)
    {
        // No bounds check: a team number at or beyond _teams.Count throws
        // ArgumentOutOfRangeException.
        return _teams[teamNo];
    }

    public Model.Monster GetTeamMonsterAt(int teamNo, int slotNo)
    {
        Team team = GetTeamAt(teamNo);
        // Slot numbers from TeamMonsterMax up do not read the team; they return a random owned
        // monster as the friend. The team lookup above still runs first, so an invalid teamNo
        // throws even here.
        if (slotNo >= TeamMonsterMax)
        {
            return GetFriendMonster();
        }
        return team.MonsterAt(slotNo);
    }

    // List 化していないのでこの関数を追加
    public void SetTeamMonsterAt(int teamNo, int slotNo, Model.Monster monster)
    {
        // MakeTeam only fills _teams up to TeamMax and resets every team to the first five
        // monsters. A teamNo of TeamMax or more still throws at GetTeamAt.
        if (_teams.Count <= teamNo)
        {
            // とりあえず新しいチームを作っておく
            MakeTeam(teamNo);
        }
        Team team = GetTeamAt(teamNo);
        // Writes into the existing slot; slotNo must be below team.Monsters.Count or the list
        // indexer throws.
        team.Monsters[slotNo] = monster;
    }

    // -----------------------------------------------
    // Helper

    public Model.Monster GetFriendMonster()
    {
        // Picks from the player's own monster list; Random.Range with int bounds excludes the
        // maximum, so every index is valid.
        if (_monsList.Count <= 0)
        {
            return null;
        }
        else
        {
            return GetMonsterAt(UnityEngine.Random.Range(0, _monsList.Count));
        }
    }

    public Model.Item GetEvolveItemAt(int index)
    {
        if (index >= 0 && index < _evolveItems.Count)
        {
            return _evolveItems[index];
        }
        return null;
    }

    public Model.Item GetEvolveItemName(string name)
    {
        foreach (var item in _evolveItems)
        {
            // Linear search; the first item with an equal name is returned.
            if (item.Name == name) { return item; }
        }

        return null;
    }

    public Model.Item GetEvolveItemId(string id)
    {
        foreach (var item in _evolveItems)
        {
            if (item.ItemId == id) { return item; }
        }

        return null;
    }

    public void ClearEvolveItemData()
    {
        _evolveItems.Clear();
    }
    #region Mission

    public Model.StageInfo GetMissionStageInfo()
    {
        return MissionData.StageData;
    }

    public Model.WaveGroup GetMissionWaveAt(int index)
    {
        // MissionData must be set, because a null MissionData throws here.
        var waves = MissionData.WaveData;
        if (waves == null) { return null; }
        if (index < 0 || index >= waves.Length)
        {
            // An out-of-range index falls back to the first wave. With an empty WaveData array,
            // waves[0] still throws.
            index = 0;
        }
        return waves[index];
    }

    /// <summary>
    /// Wave numbers are one-based: waveNo 1 maps to index 0. waveNo 0 maps to -1, which
    /// GetMissionWaveAt turns into 0.
    /// </summary>
    public Model.WaveGroup GetMissionWaveWithNo(int waveNo)
    {
        // index = No - 1
        return GetMissionWaveAt(waveNo - 1);
    }

    public Model.Monster GetMissionMonsterAt(int index)
    {
        var monsters = MissionData.PartyMonsters;
        // Out-of-range indexes give null, but a null PartyMonsters array throws.
        if (index < 0 || index >= monsters.Length) { return null; }
        return monsters[index];
    }

    public List<Model.Enemy> GetMissionEnemiesAt(int waveNo)
    {
        var enemies = new List<Model.Enemy>();
        // Despite the parameter name, waveNo is a zero-based index into EnemyMonsters.
        // Out-of-range values give an empty list, and the list is a copy, so changing it leaves
        // MissionData untouched.
        if (waveNo >= 0 && waveNo < MissionData.EnemyMonsters.Length)
        {
            var availanleEnemies = MissionData.EnemyMonsters[waveNo];
            foreach (var enemy in availanleEnemies)
            {
                enemies.Add(enemy);
            }
        }
        return enemies;
    }

    public Model.Enemy GetMissionEnemyAt(int waveNo, int index)
    {
        // Builds a fresh copy of the wave's enemies on each call.
        var enemies = GetMissionEnemiesAt(waveNo);
        if (index < 0 || index >= enemies.Count)
        {
            return null;
        }
        return enemies[index];
    }

    public Model.Enemy GetMissionEnemyWithPopId(int waveNo, int popId)
    {
        var enemies = GetMissionEnemiesAt(waveNo);
        foreach (var enemy in enemies)
        {
            // Returns the first enemy whose pop index matches; pop indexes are not required to be
            // unique.
            if (enemy.PopIndex == popId)
            {
                return enemy;
            }
        }
        return null;
    }

    public List<Model.PopItem> GetMissionItemsAt(int waveNo)
    {
        var items = new List<Model.PopItem>();
        if (waveNo >= 0 && waveNo < MissionData.PopItems.Length)
        {
            var availableItems = MissionData.PopItems[waveNo];
            foreach (var item in availableItems)
            {
                items.Add(item);
            }
        }
        return items;
    }

    public Model.PopItem GetMissionItemAt(int waveNo, int index)
    {
        var items = GetMissionItemsAt(waveNo);
        if (index < 0 || index >= items.Count)
        {
            return null;
        }

        return items[index];
    }

    public List<Model.PopItem> GetMissionItemsWithPopTurn(int waveNo, int popTurn)
    {
        var items = GetMissionItemsAt(waveNo);
        // GetMissionItemsAt never returns null, so this branch is not taken; filtering yields an
        // empty list when no item pops on that turn.
        if (items == null) { return new List<Model.PopItem>(); }
        return items.FindAll(item =>
        {
            return (item.PopTurn == popTurn);
        });
    }

    public Model.Monster ConvertToMonster(Model.Enemy enemy)
    {

        // The placeholder "none" is used for every skill and evolution text, and also for the name
        // when the enemy has none.
        var encodedNone = EncodeBase64_("none");
        var encodedDummy = encodedNone;
        if (!string.IsNullOrEmpty(enemy.Name))
        {
            encodedDummy = EncodeBase64_(enemy.Name);
        }

        var monster = new Model.Monster();
        monster.Id = enemy.Id;
        monster.MonsterId = enemy.MonsterId;
        monster.MonsterModelId = enemy.MonsterModelId;
        monster.Type = enemy.Type;
        monster.Name = encodedDummy;
        monster.Tribe = enemy.Tribe;
        monster.Level = enemy.Level;
        // Level and experience caps are set to int.MaxValue and both experience rates to 100, so
        // the converted monster reports no further growth.
        monster.MaxLevel = int.MaxValue;
        monster.Experience = enemy.Experience;
        monster.NextExperience = int.MaxValue;
        monster.NowExperienceRate = 100;
        monster.ExperienceRate = 100;
        monster.Hp = enemy.Hp;
        monster.HpAddition = enemy.HpAddition;
        monster.Attack = enemy.Attack;
        monster.AttackAddition = enemy.AttackAddition;
        monster.Defence = enemy.Defence;
        monster.DefenceAddition = enemy.DefenceAddition;
        monster.PowerUpCount = 0;
        monster.SkillUpCount = enemy.SkillUpCount;
        monster.Element = enemy.Element;
        monster.Rarity = 0;
        monster.Cost = 0;
        monster.Gear = 0;
        monster.IsNew = false;
        monster.Locked = false;

        // Skill ids and types are empty strings, so the converted monster carries no tap, AI or
        // leader skill.
        monster.TapSkillId = string.Empty;
        monster.TapSkillName = encodedNone;

        monster.TapSkillType = string.Empty;

        monster.TapSkillDescription = encodedNone;

        monster.AiSkillId = string.Empty;
        monster.AiSkillName = encodedNone;
        monster.AiSkillType = string.Empty;
        monster.AiSkillDescription = encodedNone;

        monster.LeaderSkillId = string.Empty;
        monster.LeaderSkillName = encodedNone;
        monster.LeaderSkillDescription = encodedNone;
        monster.LeaderSkillEffectType = string.Empty;
        monster.LeaderSkillEffectValue = string.Empty;

        monster.SellPrice = 0;
        monster.MaterialExperience = 0;
        monster.LibraryIndex = 0;
        monster.EvolutionName = encodedNone;
        monster.EvolutionTapSkillName = encodedNone;
        monster.EvolutionTapSkillDescription = encodedNone;
        monster.EvolutionAiSkillName = encodedNone;
        monster.EvolutionAiSkillDescription = encodedNone;
        monster.EvolutionLeaderSkillName = encodedNone;
        monster.EvolutionLeaderSkillDescription = encodedNone;

        return monster;
    }

    public Model.Monster ConvertToMonster(Model.RequestFriend friend)
    {
        var monster = new Model.Monster();
        return monster;
    }

    #endregion

    // 確認用

    string DumpModel_(IModel model)
    {
        // Each serialized entry becomes one "Name Data" line, and the lines are joined in
        // serialize order.
        var list = model.serialize();

        string ret = string.Empty;
        foreach (var item in list)
        {
            ret += item.Name + " " + item.Data + "\n";
        }
        return ret;
    }

    public void MakeMonsters(int count)
    {
        // Twenty-five model ids that cycle through the same five models. Their format is relied on
        // below to read element and rarity.
        string[] table = new string[]
        {
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
        };

        string[] items = new string[]
        {
            "TMB_evol01_1_r1", "TMB_evol01_1_r2", "TMB_evol01_1_r3",
            "TMB_evol01_2_r1", "TMB_evol01_2_r2", "TMB_evol01_2_r3",
            "TMB_evol01_3_r1", "TMB_evol01_3_r2", "TMB_evol01_3_r3",
            "TMB_evol01_4_r1", "TMB_evol01_4_r2", "TMB_evol01_4_r3",
            "TMB_evol01_5_r1", "TMB_evol01_5_r2", "TMB_evol01_5_r3",
            "TMB_evol02_5_r1", "TMB_evol02_5_r2", "TMB_evol02_5_r3",
        };

        List<Model.Monster> monsters = new List<Model.Monster>();
        for (int i = 0; i < count; ++i)
        {
            var monster = new Model.Monster();

            // For i = 0, Id is "00000001" and MonsterId is "1", so ids are unique for any count up
            // to 99,999,999.
            monster.Id = string.Format("{0:D8}", (1 + i));
            monster.MonsterId = string.Format("{0}", (1 + i));

            // Models repeat every table.Length monsters, so monster 26 reuses the first model.
            monster.MonsterModelId = table[i % table.Length];

            monster.Type = gv.MonsterType.Normal;
            monster.Name = EncodeBase64_(string.Format("{0:D4}", (1000 + i)));
            monster.Tribe = UnityEngine.Random.Range(0, 12);
            monster.Level = 0;
            monster.Experience = UnityEngine.Random.Range(0, 10000);
            monster.NextExperience = monster.Experience + UnityEngine.Random.Range(0, 1000) + 1;
            // Random.Range with int bounds excludes the maximum: the rate is 100 to 199, and the
            // stat ranges below run to one less than their stated upper bound.
            monster.ExperienceRate = UnityEngine.Random.Range(DefaultMonsters, 200);
            monster.Level = 1 + UnityEngine.Random.Range(0, DefaultMonsters);
            monster.Hp = 101 + UnityEngine.Random.Range(0, DefaultMonsters);
            monster.HpAddition = UnityEngine.Random.Range(0, DefaultMonsters);
            monster.Attack = 101 + UnityEngine.Random.Range(0, DefaultMonsters);
            monster.AttackAddition = UnityEngine.Random.Range(0, DefaultMonsters);
            monster.Defence = 11 + UnityEngine.Random.Range(0, 90);
            monster.DefenceAddition = UnityEngine.Random.Range(0, 30);
            monster.PowerUpCount = 0; // 強化エキス消費数
            monster.SkillUpCount = UnityEngine.Random.Range(0, 5);

            // Reads the character at index 6 of the model id, so "M0002_2_r3" gives element 2.
            // Every model id must be at least 10 characters with digits at indexes 6 and 9, or
            // Substring or int.Parse throws.
            monster.Element = int.Parse(monster.MonsterModelId.Substring(6, 1));

            // Index 9 of "M0002_2_r3" is 3, so that model gets rarity 3.
            monster.Rarity = int.Parse(monster.MonsterModelId.Substring(9, 1));

            monster.Cost = 5 + UnityEngine.Random.Range(0, 50);
            monster.Gear = UnityEngine.Random.Range(1, 6);
            monster.TapSkillId = string.Format("{0}", UnityEngine.Random.Range(0, 7));
            monster.TapSkillName = EncodeBase64_(string.Format("{0:D8}", 1 + i));
            monster.TapSkillDescription = EncodeBase64_(string.Format("{0:D8}", 1 + i));
            monster.LeaderSkillId = string.Format("{0:D8}", 1 + i);
            monster.LeaderSkillName = EncodeBase64_(string.Format("{0:D8}", 1 + i));
            monster.LeaderSkillEffectType = string.Empty;
            monster.LeaderSkillDescription = EncodeBase64_(string.Format("{0:D8}", 1 + i));
            monster.SellPrice = 50 + UnityEngine.Random.Range(0, DefaultMonsters) * 50;
            monster.MaterialExperience = DefaultMonsters + UnityEngine.Random.Range(0, ItemPopMax) * DefaultMonsters;
            monster.EvolutionCoin = 1 + UnityEngine.Random.Range(0, 300000);
            monster.EvolutionMonsterId = string.Format("{0}", 1 + i);

            monster.EvolutionMonsterModelId = table[i % table.Length];

            monster.EvolutionType = gv.MonsterType.Normal;
            monster.EvolutionName = EncodeBase64_(string.Format("{0:D4}", (1000 + i)));
            monster.EvolutionHp = 101 + UnityEngine.Random.Range(0, 1000);
            monster.EvolutionHpAddition = UnityEngine.Random.Range(0, DefaultMonsters);
            monster.EvolutionAttack = 101 + UnityEngine.Random.Range(0, 1000);
            monster.EvolutionAttackAddition = UnityEngine.Random.Range(0, DefaultMonsters);

            monster.EvolutionCost = monster.Cost;
            // The evolved form is always one rarity above the base, and its cost is the same as
            // the base cost.
            monster.EvolutionRarity = monster.Rarity + 1;
            monster.EvolutionTapSkillId = string.Format("{0}", UnityEngine.Random.Range(0, 7));
            monster.EvolutionTapSkillName = EncodeBase64_(string.Format("{0:D8}", (1 + i)));
            monster.EvolutionTapSkillDescription = EncodeBase64_(string.Format("{0:D8}", (1 + i)));
            monster.EvolutionLeaderSkillId = string.Format("{0:D8}", (1 + i));
            monster.EvolutionLeaderSkillName = EncodeBase64_(string.Format("{0:D8}", (1 + i)));
            monster.EvolutionLeaderSkillDescription = EncodeBase64_(string.Format("{0:D8}", (1 + i)));

            monster.EvolutionItemId1 = items[i % items.Length];
            monster.EvolutionItemCount1 = 5 + UnityEngine.Random.Range(0, 5);

            monster.EvolutionItemId2 = items[i % items.Length];
            monster.EvolutionItemCount2 = 5 + UnityEngine.Random.Range(0, 5);

            monster.EvolutionItemId3 = items[i % items.Length];
            monster.EvolutionItemCount3 = 5 + UnityEngine.Random.Range(0, 5);

            monster.EvolutionItemId4 = items[i % items.Length];
            monster.EvolutionItemCount4 = 5 + UnityEngine.Random.Range(0, 5);

            monster.EvolutionItemId5 = items[i % items.Length];
            monster.EvolutionItemCount5 = 5 + UnityEngine.Random.Range(0, 5);

            monster.EvolutionItemId6 = items[i % items.Length];
            monster.EvolutionItemCount6 = 5 + UnityEngine.Random.Range(0, 5);

            monsters.Add(monster);
        }
        // Assigning through the property rebuilds the Id dictionary, so GetMonsterWithId works on
        // the generated monsters.
        Monsters = monsters;
    }

    public void DumpMonster(Model.Monster monster)
    {
        GameHelper.Log(DumpModel_(monster));
    }

    public void DumpMonsters()
    {
        foreach (var monster in _monsList)
        {
            DumpMonster(monster);
        }
    }

    public void MakeTeam(int teamNo)
    {
        // Ensure we have enough monsters.
        if (!IsMonsterAvailable)
        {
            // Generates DefaultMonsters (100) monsters only when the list is empty, so a real
            // monster list is never overwritten here.
            MakeMonsters(DefaultMonsters);
        }

        // Ensure we have enouch teams.
        while (_teams.Count < TeamMax)
        {
            // New teams are numbered by their position, so team numbers match indexes into _teams.
            var team = new Team(_teams.Count);
            _teams.Add(team);
        }

        foreach (var team in _teams)
        {
            // Every team, old or new, is reset to the first TeamMonsterMax monsters; slots past
            // the end of a short monster list hold null.
            var monsters = new List<Model.Monster>();
            for (int i = 0; i < TeamMonsterMax; ++i)
            {
                monsters.Add(GetMonsterAt(i));
            }
            team.Monsters = monsters;
        }
    }

    public void MakeTeams()
    {
        // MakeTeam already rebuilds all teams, so calling it TeamMax times gives the same result
        // as one call.
        for (int i = 0; i < TeamMax; ++i)
        {
            MakeTeam(i);
        }
    }

    public void DumpTeam(Team team)
    {
        // Team numbers are zero-based, so the log shows team 0 as "Team 1/3".
        GameHelper.Log("Team " + (1 + team.No) + "/" + _teams.Count);
        foreach (var mons in team.Monsters)
        {
            DumpMonster(mons);
        }
    }

    public void DumpTeam(int teamNo)
    {
        DumpTeam(GetTeamAt(teamNo));
    }

    public void DumpTeams()
    {
        foreach (var team in _teams)
        {
            DumpTeam(team);
        }
    }

    public void DumpWaveGroup(Model.WaveGroup waveGroup)
    {
        GameHelper.Log(DumpModel_(waveGroup));
    }

    // ----------------------------------------------

    public void MakeEvolveItems()
    {
        string[] table = new string[]
        {
            "TMB_evol01_1_r1", "TMB_evol01_1_r2", "TMB_evol01_1_r3",
            "TMB_evol01_2_r1", "TMB_evol01_2_r2", "TMB_evol01_2_r3",
            "TMB_evol01_3_r1", "TMB_evol01_3_r2", "TMB_evol01_3_r3",
            "TMB_evol01_4_r1", "TMB_evol01_4_r2", "TMB_evol01_4_r3",
            "TMB_evol01_5_r1", "TMB_evol01_5_r2", "TMB_evol01_5_r3",
            "TMB_evol02_5_r1", "TMB_evol02_5_r2", "TMB_evol02_5_r3",
        };

        List<Model.Item> items = new List<Model.Item>();
        // Produces one item per table entry, 18 in all, with ids "00000001" to "00000018".
        for (int i = 0; i < table.Length; i++)
        {
            Model.Item item = new Model.Item();
            item.ItemId = string.Format("{0:D8}", (1 + i));
            item.Name = table[i];
            item.Description = string.Empty;
            item.Type = gv.ItemType.Evolve_Material;
            item.Count = UnityEngine.Random.Range(0, 9999);
            items.Add(item);
        }
        EvolveItems = items;
    }

    // ----------------------------------------------

    public void MakeMissionData()
    {
        // Never replaces mission data that is already set, whether it came from the server or from
        // an earlier call.
        if (_missionData != null) { return; }

        string[] table = new string[]
        {
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
            "M0001_1_r4", "M0002_2_r3", "M0009_3_r1", "M0010_4_r2", "M0011_5_r1",
        };

        // Controls how many waves are built, and therefore the outer length of the enemy and pop
        // item arrays.
        var numWaves = 5;
        var data = new Network.StartMissionResponse();

        // Stage
        var info = new Model.StageInfo();
        var waves = new List<Model.WaveGroup>();
        var enemies = new List<Model.Enemy>();
        var monsters = new List<Model.Monster>();
        var items = new List<Model.PopItem>();
        info.AreaId = "1";
        info.NormalBgm = "bgm_battle_01_normal";
        info.TreasureBgm = "bgm_battle_01_bonus";
        info.BossBgm = "bgm_battle_01_boss";
        info.Bg = "3";
        info.StageId = "1";
        info.Difficulty = 0;
        info.RecommendedPartyRank = 0;
        info.Type = gv.StageType.None;
        info.Stamina = 1;
        info.Experience = 10;
        info.TurnNum = 99;
        info.Coin = 5;
        info.ChallengeCoin = 3;
        info.DropCoin = 100;
        info.DropExperience = 50;
        info.AssistantId = string.Empty;

        // Waves
        for (int i = 0; i < numWaves; ++i)
        {

            // Waves, enemies and items are built from string dictionaries through each model's
            // parse, so the keys must match what parse expects.
            var hash = new Dictionary<string, object>();
            hash.Add("wave_group_id", (1 + i).ToString());
            hash.Add("index", i.ToString());
            hash.Add("stage_editor_num", (1 + i).ToString());
            hash.Add("difficulty", "0");
            hash.Add("small_coin", "0");
            hash.Add("big_coin", "0");
            hash.Add("type", "0");
            hash.Add("challenge_type", "31");
            hash.Add("challenge_num", "1");
            hash.Add("getaway_turn", (1 + UnityEngine.Random.Range(0, 4)).ToString());

            var wave = new Model.WaveGroup();
            wave.parse(hash);
            waves.Add(wave);
        }

        // Enemies
        for (int i = 0; i < 12; ++i)
        {
            var hash = new Dictionary<string, object>();

            // Pop indexes run 1 to 11 for the first eleven enemies; the twelfth (i ==
            // MonsterPopMax) is given pop index 99 and int.MaxValue HP.
            int popId = 1 + i;

            int hp = DefaultMonsters;
            if (i == MonsterPopMax)
            {
                popId = 99;
                hp = int.MaxValue;
            }

            hash.Add("id", (1 + i).ToString());
            hash.Add("monster_id", (1 + i).ToString());
            hash.Add("monster_model_id", table[i % table.Length]);
            hash.Add("type", "0");
            hash.Add("name", EncodeBase64_("Enemy" + (1 + i).ToString()));
            hash.Add("tribe", "0");
            hash.Add("level", "1");
            hash.Add("hp", hp.ToString());
            hash.Add("attack", "10");
            hash.Add("defence", "5");
            hash.Add("element", (1 + (i % 5)).ToString());
            hash.Add("scale", "1");
            hash.Add("enemy_id", (1 + i).ToString());
            hash.Add("pop_wave", "1");
            hash.Add("pop_index", popId.ToString());
            hash.Add("skill_up_count", "0");
            if (i == (12 - 3))
            {
                // The tenth enemy (i == 9) gets enemy type 1; the eleventh, handled next, gets
                // type 2.
                hash.Add("enemy_type", "1");
            }
            else if (i == 10)
            {
                hash.Add("enemy_type", "2");
                // The old key is removed first because Dictionary.Add throws when the key already
                // exists.
                hash.Remove("monster_model_id");
                hash.Add("monster_model_id", "M8300_1_r1");
            }
            else
            {
                hash.Add("enemy_type", "0");
            }
            // Random.Range(1, ItemPopMax) gives 1 to 9, so drops are 2 to 10.
            hash.Add("drop_coin", (1 + UnityEngine.Random.Range(1, ItemPopMax)).ToString());
            hash.Add("drop_experience", (1 + UnityEngine.Random.Range(1, ItemPopMax)).ToString());
            hash.Add("drop_type", "0");

            var enemy = new Model.Enemy();
            enemy.parse(hash);
            enemies.Add(enemy);
        }

        // Items
        for (int i = 0; i < 10; ++i)
        {
            // Item i pops on a turn from 0 to i-1. Unity's int Range returns the minimum when both
            // bounds are equal, so item 0 always pops on turn 0.
            int popTurn = UnityEngine.Random.Range(0, i);

            var hash = new Dictionary<string, object>();
            hash.Add("id", (1 + i).ToString());
            hash.Add("pop_wave", "0");
            hash.Add("pop_turn", popTurn.ToString());
            hash.Add("pop_type", (1 + UnityEngine.Random.Range(0, 3)).ToString());
            var data_ = new Model.PopItem();
            data_.parse(hash);
            items.Add(data_);
        }

        // Ensures team 0 exists and is filled before six slots are read from it.
        if (!IsMonsterAvailable || !IsTeamAvailable) { MakeTeams(); }
        for (int i = 0; i < PartyMonsterMax; ++i)
        {
            // Slots 0 to 4 come from team 0. Slot 5 is at least TeamMonsterMax, so
            // GetTeamMonsterAt fills it with a random owned monster.
            monsters.Add(GetTeamMonsterAt(0, i));
        }

        data.StageData = info;
        data.WaveData = waves.ToArray();
        // Every wave gets its own array, but all of them point to the same twelve enemy objects;
        // the pop items below are shared the same way.
        data.EnemyMonsters = new Model.Enemy[waves.Count][];
        for (int i = 0; i < waves.Count; ++i)
        {
            data.EnemyMonsters[i] = enemies.ToArray();
        }
        data.PartyMonsters = monsters.ToArray();
        data.PopItems = new Model.PopItem[waves.Count][];
        for (int i = 0; i < waves.Count; ++i)
        {
            data.PopItems[i] = items.ToArray();
        }

        _missionData = data;
    }

    public void DumpMissionData()
    {
        // Requires MissionData to be set; a null MissionData throws when its stage data is read.
        var data = MissionData;

        string text = string.Empty;
        text += "*** ---> Dump mission data\n";

        text += "****** ---> Dump stage data\n";
        text += DumpModel_(data.StageData);
        text += "****** <--- Dump stage data\n";

        for (int i = 0; i < data.WaveData.Length; ++i)
        {
            text += "****** ---> Dump wave data " + i + "\n";
            text += DumpModel_(data.WaveData[i]);
            text += "****** <--- Dump wave data " + i + "\n";
        }

        for (int i = 0; i < data.EnemyMonsters.Length; ++i)
        {
            text += "****** ---> Dump enemy data " + i + "\n";
            for (int j = 0; j < data.EnemyMonsters[i].Length; ++j)
            {
                text += "****** ---> Dump enemy data[" + i + "][" + j + "]\n";
                text += DumpModel_(data.EnemyMonsters[i][j]);
                text += "****** <--- Dump enemy data[" + i + "][" + j + "]\n";
            }
            text += "****** <--- Dump enemy data " + i + "\n";
        }

        for (int i = 0; i < data.PartyMonsters.Length; ++i)
        {
            text += "****** ---> Dump party data " + i + "\n";
            text += DumpModel_(data.PartyMonsters[i]);
            text += "****** <--- Dump party data " + i + "\n";
        }

        for (int i = 0; i < data.PopItems.Length; ++i)
        {
            text += "****** ---> Dump pop item data " + i + "\n";
            for (int j = 0; j < data.PopItems[i].Length; ++j)
            {
                text += "****** ---> Dump pop item data[" + i + "][" + j + "]\n";
                text += DumpModel_(data.PopItems[i][j]);
                text += "****** <--- Dump pop item data[" + i + "][" + j + "]\n";
            }
            text += "****** <--- Dump pop item data " + i + "\n";
        }

        text += "*** <--- Dump mission data\n";

        GameHelper.Log(text);
    }

    // make mission response to server
    public Battle.BattleReport MakeMissionReport()
    {
        // Without a mission start response there is nothing to report, and _missionReport keeps
        // its previous value.
        if (_missionData == null)
        {
            return null;
        }

        _missionReport = new Battle.BattleReport();

        var data = _missionData;
        // The stage info is paired with the BattleController singleton, so a report must be made
        // while that controller instance exists.
        _missionReport.SetStageInfo(data.StageData, SingletonBase<Battle.BattleController>.Instance);

        foreach (var wave in data.WaveData)
        {
            _missionReport.AddWave(wave);
        }

        for (int i = 0; i < data.EnemyMonsters.Length; i++)
        {
            var enemies = data.EnemyMonsters[i];
            // Enemy wave i is matched to WaveData[i], so EnemyMonsters may not have more entries
            // than WaveData.
            var wave = data.WaveData[i];
            for (int j = 0; j < enemies.Length; ++j)
            {
                var killenemy = _missionReport.AddEnemy(enemies[j]);
                // The record returned by AddEnemy is tagged with its wave group id, so the report
                // can tell apart the same enemy appearing in different waves.
                killenemy.WaveGroupId = wave.WaveGroupId;
            }
        }

        return _missionReport;
    }

    public void DumpMissionReport()
    {
        // Requires MakeMissionReport to have run; a null report throws when its StageInfo is read.
        var report = MissionReport;
        string text = string.Empty;

        var stage = report.StageInfo;
        text += "****** ---> Dump stage info\n";
        text += "AreaId         " + stage.AreaId + "\n";
        text += "StageId        " + stage.StageId + "\n";
        text += "Difficulty     " + stage.Difficulty + "\n";
        text += "FriendId       " + stage.FriendId + "\n";
        text += "Turn           " + stage.Turn + "\n";
        text += "Coin           " + stage.Coin + "\n";
        text += "BigCoin        " + stage.BigCoin + "\n";
        text += "Continue       " + stage.Continue + "\n";
        text += "MaxCombo       " + stage.MaxCombo + "\n";
        text += "IsPerfectClear " + stage.IsParfectClear + "\n";
        text += "ComboCount     " + stage.ComboCount + "\n";
        text += "ChainCount     " + stage.ChainCount + "\n";
        text += "****** <--- Dump stage info\n";

        for (var i = 0; i < report.Waves.Count; ++i)
        {
            var wave = report.Waves[i];
            text += "****** ---> Dump wave data " + i + "\n";
            text += "WaveId         " + wave.WaveGroupId + "\n";
            text += "Index          " + wave.Index + "\n";
            text += "ClearChallenge " + wave.ClearChallenge + "\n";
            text += "****** <--- Dump wave data " + i + "\n";
        }

        for (var i = 0; i < report.Items.Count; ++i)
        {
            var item = report.Items[i];
            text += "****** ---> Dump item data " + i + "\n";
            text += "ItemId " + item.ItemId + "\n";
            text += "****** <--- Dump item data " + i + "\n";
        }

        for (var i = 0; i < report.Enemies.Count; ++i)
        {
            var enemy = report.Enemies[i];
            text += "****** ---> Dump enemy data " + i + "\n";
            text += "EnemyId     " + enemy.EnemyId + "\n";
            text += "WaveGroupId " + enemy.WaveGroupId + "\n";
            text += "WaveIndex   " + enemy.WaveIndex + "\n";
            text += "PopIndex    " + enemy.PopIndex + "\n";
            text += "EnemyType   " + enemy.EnemyType + "\n";
            text += "DropType    " + enemy.DropType + "\n";
            text += "Damage      " + enemy.Damage + "\n";
            text += "Kill        " + enemy.Kill + "\n";
            text += "****** <--- Dump enemy data " + i + "\n";
        }

        GameHelper.Log(text);
    }

    string EncodeBase64_(string s)
    {
        return s;
    }

#region Asset

    public class AssetInfo
    {
        public enum Status
        {
            None = 0,
            Loading = 1,
            Done = 2,
            Error = 3,
        }

        /// <summary>
        /// The Path setter adds ".unity3d" and derives Name, which becomes the key of the launch
        /// asset table.
        /// </summary>
        public AssetInfo(Model.AssetBundleCatalog catalog)
        {
            Path = catalog.Name;
            Version = 0;
            Crc = (uint)catalog.Crc;
            LoadTiming = catalog.LoadTiming;
            Type = catalog.Type;
            State = Status.None;

            // バージョンは intでもってる
            var version = catalog.Version.Split(".".ToCharArray());
            // A version like "1.2.3" becomes 1*1,000,000 + 2*1000 + 3 = 1002003. Versions without
            // exactly three parts stay 0, and a non-numeric part makes int.Parse throw.
            if (version.Length == 3)
            {
                Version = (int.Parse(version[0]) * 1000 * 1000 + int.Parse(version[1]) * 1000 + int.Parse(version[2]));
            }
        }

        /// <summary>
        /// Builds an entry without a catalog: CRC 0, load timing EachTime, type BGM.
        /// </summary>
        public AssetInfo(string path, int version)
        {
            Path = path;
            Version = version;
            Crc = 0;
            LoadTiming = gv.LoadTimingType.EachTime;    // default
            Type = gv.AssetBundleType.BGM;    // default
            State = Status.None;
        }
        // File name
        public string Name
        {
            get;
            private set;
        }

        // File path
        string _path = string.Empty;

        // Version_
        public int Version
        {
            get;
            set;
        }

        // Crc_
        public uint Crc
        {
            get;
            set;
        }

        public gv.LoadTimingType LoadTiming
        {
            get;
            set;
        }

        public gv.AssetBundleType Type
        {
            get;
            set;
        }

        public Status State
        {
            get;
            set;
        }

        // State of in loading.
        public bool IsLoading
        {
            get { return (State == Status.Loading); }
        }

        // State of loaded.
        public bool IsLoaded
        {
            get { return (State == Status.Done); }
        }

        // State of load error.
        public bool IsError
        {
            get { return (State == Status.Error); }
        }

        /// <summary>
        ///     Path with the extension appended; the name is taken from it.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set
            {
                // Reading Path returns the suffixed value, so assigning Path = Path appends
                // ".unity3d" a second time.
                _path = value + ".unity3d";
                var paths = _path.Split("/".ToCharArray());
                var count = paths.Length;
                if (count > 1)
                {
                    // Name is the last segment after "/": "bundles/ui/Title" gives
                    // "Title.unity3d". A path without "/" uses the whole suffixed path.
                    Name = paths[count - 1];
                }
                else
                {
                    Name = _path;
                }
            }
        }

        public AssetInfo Clone()
        {
            // A shallow copy; every field is a value type or a string, so later changes to the
            // clone's properties do not reach the original.
            return base.MemberwiseClone() as AssetInfo;
        }
    }

    #endregion

#region Team

    // =====================================================================================
    // Team class

    public class Team
    {
        int _no;
        List<Model.Monster> _monsters = new List<Model.Monster>();

        // constructor
        public Team(int no)
        {
            _no = no;
        }

        /// no of team
        public int No
        {
            get { return _no; }
            set { _no = value; }
        }

        // Monsters
        public List<Model.Monster> Monsters
        {
            get { return _monsters; }
            set { _monsters = value; }
        }

        // Monters at index
        public Model.Monster MonsterAt(int slotNo)
        {
            // Out-of-range slots give null instead of throwing.
            if (slotNo < 0 || slotNo >= _monsters.Count)
            {
                return null;
            }
            return _monsters[slotNo];
        }
    }

#endregion

#region StartMissionInfo

    // =====================================================================================
    // StartMissionInfo class

    public enum QuestModes
    {
        AreaSelect = 0,
        StageSelect = 1,
    }

    public enum QuestTypes
    {
        Tutorial = 0,
        Normal = 1,
        Event = 2,
    }

    public class StartMissionInfo
    {
        /// <summary>
        /// -1 means not chosen yet; the PartyNo getter then falls back to the logged-in user's
        /// party.
        /// </summary>
        long _partyNo = -1;

        public StartMissionInfo()
        {
            IsStandalone = true;
            AreaType = gv.AreaType.Normal;
            AreaId = "1";
            StageId = "1";
            Difficulty = 0;
            PartyNo = -1;
            FriendUserId = string.Empty;
            QuestType = GameData.QuestTypes.Normal;
            QuestMode = GameData.QuestModes.AreaSelect;
        }

        public bool IsStandalone
        {
            get;
            set;
        }

        // Area
        public gv.AreaType AreaType
        {
            get;
            set;
        }

        // Area
        public string AreaId
        {
            get;
            set;
        }

        // Quest / Stage
        public string StageId
        {
            get;
            set;
        }

        // Difficulty
        public long Difficulty
        {
            get;
            set;
        }

        // No
        public long PartyNo
        {
            get
            {
                // A negative value is resolved lazily. When logged in, gv.My.PartyNo is read and
                // cached. When not logged in, 0 is returned but nothing is cached, so a later read
                // after login still picks up the user's party.
                if (_partyNo < 0)
                {
                    if (global::Director.IsLoggedIn)
                    {
                        _partyNo = UniqueComponent<gv>.Instance.My.PartyNo;
                        return _partyNo;
                    }
                    else
                    {
                        return 0;
                    }
                }
                return _partyNo;
            }
            set
            {
                _partyNo = value;
            }
        }

        // Id of friend
        public string FriendUserId
        {
            get;
            set;
        }

        // Quest
        public QuestTypes QuestType
        {
            get;
            set;
        }

        // Quest
        public QuestModes QuestMode
        {
            get;
            set;
        }
    }

#endregion

    //--------------------------------------
    // レイドイベント管理
    //--------------------------------------
    public class RaidInfo
    {
        public RaidInfo()
        {
        }

        public string RaidID
        {
            get;
            set;
        }

        public string BossName
        {
            get;
            set;
        }
        public string BossLevel
        {
            get;
            set;
        }
        public bool IsFullAttack
        {
            get;
            set;
        }

        public bool IsFirstRaid
        {
            get;
            set;
        }
    }

    // =====================================================================================
    // シェイクイベント管理
    //
    public class ShakeInfo
    {
        /// <summary>
        /// Tracks shaking in RealTime seconds; SetLastShakeTime stamps the time that
        /// GetShakeStopRemainTime counts from.
        /// </summary>
        public ShakeInfo()
        {
        }
        //---------------------------
        // 最後に振ってた時間
        public float LastShakeTime
        {
            get;
            set;
        }
        // シェイクが終了する時間
        public float ShakeStopTime
        {
            get
            {
                // Fixed 30-second window after the last shake.
                return 30f;
            }
        }
        // 現在振ってるか
        public bool IsShake
        {
            get;
            set;
        }
        // シェイク停止までの残り時間
        public float GetShakeStopRemainTime()
        {
            if (RealTime.time < ShakeStopTime)
            {
                return 0f;
            }

            // With LastShakeTime 100 and RealTime.time 110, this returns 100 + 30 - 110 = 20
            // seconds. It goes negative once more than 30 seconds have passed since the last
            // shake.
            return LastShakeTime + ShakeStopTime - RealTime.time;
        }
        // 前回シェイクしていた時間の設定
        public void SetLastShakeTime()
        {
            // Needs to be called while shaking continues, so the 30-second window restarts from
            // the latest shake.
            LastShakeTime = RealTime.time;
        }
    }

} // class GameData
