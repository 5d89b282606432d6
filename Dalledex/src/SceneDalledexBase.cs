/*
 * Base class for the game's scenes. It holds the shared pieces they use: touch input helpers,
 * de-duplicated request lists for music, sound, effect and unit assets, server error tracking, the
 * launch and login handshakes, and a set of State* methods that run on the inherited State stack.
 * Each State* method moves through numbered State.Phase values and starts asset bundle loads whose
 * callbacks set the next phase. Any failure, from a loader or from a server callback, goes through
 * SetServerError. The failing state then pushes StateConnectionError, which either shows a retry
 * dialog and returns to the failed state, or swaps to StateReboot. The network coroutines send
 * requests through RequestHelper and poll done flags that the listener callbacks at the end of the
 * class set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Dalledex.Engine;
using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.UI;

/// <summary>
/// The listener interfaces let this scene be passed as the callback target to RequestHelper. It
/// then receives the onLaunch, onLogin, onCreateCharacter and onGetPartyRank callbacks, including
/// their failure variants.
/// </summary>
public class SceneDalledexBase : SceneBase,
    CreateCharacterListener.IEventListener,
    LaunchListener.IEventListener,
    LoginListener.IEventListener,
    IGetPartyRankListener
{
    /// <summary>
    /// Member order is severity order, so reordering changes behaviour. SetServerError keeps the
    /// code whose dealing compares larger. StateConnectionError treats None, Warning and Retry, the
    /// values below Reboot, as recoverable and shows a dialog for them. Anything from Reboot upward
    /// sends the scene to StateReboot.
    /// </summary>
    public enum ErrorDealings
    {
        None = 0,
        Warning,
        Retry,
        Reboot,
        AccountLock,
        Fatal,
        AppUpdate,
    }

    /// <summary>
    /// This is the one shared modal dialog. PushStateDialog, StateConnectionError and StateDialog
    /// each set its Id and button options and then rely on StateDialog to open it. When it is null,
    /// those paths log or return without showing anything.
    /// </summary>
    [SerializeField]
    protected DialogCommon _dialog;
    [SerializeField]
    protected NaviDialog _naviDialog;
    [SerializeField]
    protected UIOverlay _uiOverlay;
    [SerializeField]
    protected UILoading _uiLoading;
    /// <summary>
    /// _serverError keeps the first code reported since the last clear. _lastServerError keeps the
    /// most severe code, and on a tie the larger enum value wins. Only _lastServerError feeds
    /// IsServerError and the number shown in the error dialog.
    /// </summary>
    protected ErrorCode _serverError;
    protected ErrorCode _lastServerError;
    protected bool _toTitleMenu = false;

    [SerializeField]
    bool ______________________________sceneDalledexBaseSoundClose = false;

    /// <summary>
    /// These lists are filled only through the AddRequest* methods, which skip duplicates.
    /// StateBGMLoader and StateSELoader pass them to their managers. Entries set in the inspector
    /// are kept and loaded as well.
    /// </summary>
    [SerializeField]
    protected List<string> _requestBgm = new List<string>();
    [SerializeField]
    protected List<string> _requestSe = new List<string>();
	/// <summary>
	/// This list is emptied by StateCommonSSALoader once its load completes. StateDefaultSSALoader
	/// and the scan in StateMonsterLoader phase 10 append to it. StateMonsterLoader checks whether
	/// it is non-empty to decide whether to push that loader.
	/// </summary>
	protected List<string> _commonSsa = new List<string>();
    /// <summary>
    /// Unit names to load into _stateCache. StateMonsterLoader adds obj_ references found in loaded
    /// units, so this list can grow while loading.
    /// </summary>
    protected List<string> _requestUnits = new List<string>();

    /// <summary>
    /// When this is non-null, StateStageLoader instantiates it directly and never touches the stage
    /// asset bundles.
    /// </summary>
    protected GameObject _stagePrefab = null;
    [SerializeField]
    bool ______________________________sceneDalledexBaseDebugClose = false;

    /// <summary>
    /// The stage root and the objects GameHelper.CollectGameObjects gathered from it. StageObject
    /// reads index 0.
    /// </summary>
    protected GameObjects _stageObjects = null;

    /// <summary>
    /// Position of touch 0 from the last frame that had a touch. MousePosition returns it while no
    /// finger is down.
    /// </summary>
    Vector2 _mousePosition = Vector2.zero;

    /// <summary>
    /// When this is false, StateStageLoader pulls itself at once and no stage is built.
    /// </summary>
    [SerializeField]
    protected bool _isStageBuild = true;
    /// <summary>
    /// StateStageLoader loads these three bundles only when all three names resolve through
    /// FindAssetInfoWithName. The data asset name is also the prefab it instantiates.
    /// </summary>
    [SerializeField]
    protected string _stageBaseAssetName = string.Empty;
    [SerializeField]
    protected string _stageAreaAssetName = string.Empty;
    [SerializeField]
    protected string _stageDataAssetName = string.Empty;

    /// <summary>
    /// Private resource cache ticked from Update. StateMonsterLoader loads unit prefabs and their
    /// se_ sound assets into it, separate from the Director's shared caches.
    /// </summary>
    protected ResourceCache _stateCache = new ResourceCache();
    /// <summary>
    /// Unit prefabs (objects with PLBtlUnit) collected by StateMonsterLoader phase 10. No prefab
    /// appears twice.
    /// </summary>
    protected List<GameObject> _cachedUnits = new List<GameObject>();
    protected List<UnityEngine.Object> _cachedAssets = new List<UnityEngine.Object>();

    /// <summary>
    /// Creates an empty collection on first read, so callers never get null. StageObject, by
    /// contrast, does not create one.
    /// </summary>
    public GameObjects StageObjects
    {
        get
        {
            if (_stageObjects == null)
            {
                _stageObjects = new GameObjects();
            }
            return _stageObjects;
        }
    }

    /// <summary>
    /// Returns the first collected stage object, or null when there is no collection or it is
    /// empty.
    /// </summary>
    public GameObject StageObject
    {
        get
        {
            if (_stageObjects == null)
            {
                return null;
            }
            if (_stageObjects.Count <= 0)
            {
                return null;
            }
            return _stageObjects[0];
        }
    }

    public List<GameObject> CachedUnits { get { return _cachedUnits; } }
    public List<UnityEngine.Object> CachedAssets { get { return _cachedAssets; } }

    /// <summary>
    /// Caps the frame rate at 60 and turns multitouch off. Because MultiTouch writes
    /// Input.multiTouchEnabled, this setting applies to the whole application, not only this scene.
    /// </summary>
    protected override void Awake()
    {
        Application.targetFrameRate = 60;
        MultiTouch = false;
        Director.IsServerSync = true;
    }
    
    protected override void Start()
    {
    }

    /// <summary>
    /// Stores the position of touch 0 every frame it exists, before the base update runs.
    /// MousePosition can then still report the last point after the finger lifts. _stateCache is
    /// ticked after the base update.
    /// </summary>
    protected override void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            _mousePosition = t.position;
        }
        base.Update();
        _stateCache.Update();

    }

    protected bool MultiTouch
    {
        set { Input.multiTouchEnabled = value; }
        get { return Input.multiTouchEnabled; }
    }

    /// <summary>
    /// Fills t with the touch at the given index and returns true. When index is not below
    /// Input.touchCount, it returns false and leaves t as a default Touch.
    /// </summary>
    protected bool GetTouchAt(int index, out Touch t)
    {
        t = new Touch();
        int touchCount = Input.touchCount;
        if (index >= touchCount)
        {
            return false;
        }
        t = Input.GetTouch(index);
        return true;
    }

    /// <summary>
    /// Finds a touch by fingerId rather than by index. The index of a given finger can change
    /// between frames as other fingers touch or lift. It returns false with a default Touch when no
    /// finger has that id or when there are no touches.
    /// </summary>
    protected bool GetTouchWithId(int id, out Touch t)
    {
        t = new Touch();
        int touchCount = Input.touchCount;
        if (touchCount <= 0)
        {
            return false;
        }
        for (int i = 0; i < touchCount; ++i)
        {
            Touch p = Input.GetTouch(i);
            if (p.fingerId == id)
            {
                t = p;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only with exactly one finger down. A second finger makes it false.
    /// </summary>
    protected bool IsMouseHold
    {
        get
        {
            return Input.touchCount == 1;
        }
    }

    /// <summary>
    /// Looks only at touch 0 and is true only on the frame its phase is Began.
    /// </summary>
    protected bool IsMouseDown
    {
        get
        {
            if (Input.touchCount < 1)
            {
                return false;
            }
            Touch t = Input.GetTouch(0);
            return (t.phase == TouchPhase.Began);
        }
    }

    /// <summary>
    /// Treats Canceled the same as Ended, so an interrupted touch still counts as a release.
    /// </summary>
    protected bool IsMouseUp
    {
        get
        {
            if (Input.touchCount < 1)
            {
                return false;
            }
            Touch t = Input.GetTouch(0);
            return (t.phase == TouchPhase.Ended) || (t.phase == TouchPhase.Canceled);
        }
    }

    /// <summary>
    /// Uses the live touch 0 position when a finger is down. Otherwise it returns the value Update
    /// stored. Before any touch that value is Vector2.zero.
    /// </summary>
    protected Vector2 MousePosition
    {
        get
        {
            if (Input.touchCount < 1)
            {
                return _mousePosition;
            }
            Touch t = Input.GetTouch(0);
            return t.position;
        }
    }

    /// <summary>
    /// Linear Contains check: adding a name already in the list does nothing, so repeated requests
    /// from several states load each asset once.
    /// </summary>
    public void AddRequestBGM(string request)
    {
        if (!_requestBgm.Contains(request))
        {
            _requestBgm.Add(request);
        }
    }

    /// <summary>
    /// Passes each item to AddRequestBGM, so duplicates inside the array are also dropped. The SE,
    /// SSA and unit variants below work the same way on their own lists.
    /// </summary>
    public void AddRequestBGMs(string[] items)
    {
        foreach (string item in items)
        {
            AddRequestBGM(item);
        }
    }

    public void AddRequestSE(string request)
    {
        if (!_requestSe.Contains(request))
        {
            _requestSe.Add(request);
        }
    }

    public void AddRequestSEs(string[] items)
    {
        foreach (string item in items)
        {
            AddRequestSE(item);
        }
    }

    public void AddCommonSSA(string request)
    {
        if (!_commonSsa.Contains(request))
        {
            _commonSsa.Add(request);
        }
    }

    public void AddCommonSSAs(string[] items)
    {
        foreach (string item in items)
        {
            AddCommonSSA(item);
        }
    }

    public void AddRequestUnit(string request)
    {
        if (!_requestUnits.Contains(request))
        {
            _requestUnits.Add(request);
        }
    }

    public void AddRequestUnits(string[] items)
    {
        foreach (string item in items)
        {
            AddRequestUnit(item);
        }
    }

    /// <summary>
    /// Shows the loading overlay with the given starting alpha. With showSSA false, ApplyShow
    /// receives false. Does nothing when no UILoading is assigned.
    /// </summary>
    public void LoadingActivate(float initialAlpha = 0f, bool showSSA = true)
    {
        if (_uiLoading == null)
        {
            return;
        }
        _uiLoading.ApplyShow(showSSA);
        _uiLoading.Alpha = initialAlpha;
    }

    public void LoadingDeactivate()
    {
        if (_uiLoading == null)
        {
            return;
        }
        _uiLoading.ApplyHide();
    }

    /// <summary>
    /// Checks only the most severe code, so clearing with reset false leaves this true.
    /// </summary>
    public bool IsServerError()
    {
        return _lastServerError != ErrorCode.Error_None;
    }

    /// <summary>
    /// Always clears _serverError. _lastServerError is cleared only when reset is true. The return
    /// value says whether no lasting error remains: ClearServerError() after an error returns
    /// false, and ClearServerError(true) always returns true.
    /// </summary>
    public bool ClearServerError(bool reset = false)
    {
        _serverError = ErrorCode.Error_None;
        if (reset)
        {
            _lastServerError = ErrorCode.Error_None;
        }
        return _lastServerError == ErrorCode.Error_None;
    }

    /// <summary>
    /// Records an error in two ways and stops the launch and connect flags whenever _serverError
    /// holds a code. Example: after Error_Coin_Not_Enough (Warning), a later
    /// Error_Network_Connection_Failed (Retry) replaces it in _lastServerError because Retry &gt;
    /// Warning. Another Coin error afterwards does not replace it. _serverError stays on the first
    /// code, the Coin error, until cleared.
    /// </summary>
    public void SetServerError(ErrorCode code)
    {
        if (_serverError == ErrorCode.Error_None)
        {
            _serverError = code;
        }
        if (_serverError != ErrorCode.Error_None)
        {
            _launching = false;
            _connecting = false;
        }
        if (code != ErrorCode.Error_None)
        {
            // Both dealings are looked up on every call. With _lastServerError at Error_None the
            // current dealing is None, so the first non-None dealing always takes over.
            ErrorDealings lastDealing = GetErrorDealing(_lastServerError);
            ErrorDealings codeDealing = GetErrorDealing(code);
            if (codeDealing > lastDealing)
            {
                _lastServerError = code;
            }
            else if (codeDealing == lastDealing)
            {
                if (_lastServerError < code)
                {
                    _lastServerError = code;
                }
            }
        }
    }

    /// <summary>
    /// Maps each error code to how the scene reacts. Codes not listed fall to the default and count
    /// as Fatal. No case returns Reboot. Only Error_Locked_Player_Id gives AccountLock, only
    /// Error_Need_Update gives AppUpdate, and Error_AssetBundle_Load_Failed and
    /// Error_Network_Connection_Failed are the Retry cases.
    /// </summary>
    public ErrorDealings GetErrorDealing(ErrorCode code)
    {
        switch (code)
        {
            case ErrorCode.Error_None:
                return ErrorDealings.None;
            case ErrorCode.Error_Assertion_Failed:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_File_Not_Found:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Invalid_Argument:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Invalid_Params:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Unknown:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Session_Time_Out:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Parse:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Retry:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Session_Start_Failed:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Locked_Player_Id:
                return ErrorDealings.AccountLock;
            case ErrorCode.Error_Maintenance:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Device_Update_Failed:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Id_Not_Found:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Authentication:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_User_Not_Exist:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_AssetBundle_Load_Failed:
                return ErrorDealings.Retry;
            case ErrorCode.Error_Internal_Server_Error:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Network_Connection_Failed:
                return ErrorDealings.Retry;
            case ErrorCode.Error_Xa_Transaction_Faild:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Get_Class_Failed:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Update_Models_Failed:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Not_Divide_Model:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Coin_Not_Enough:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Gem_Not_Enough:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Gear_Not_Enough:
                return ErrorDealings.Warning;
			case ErrorCode.Error_Bravo_Not_Enough:
				return ErrorDealings.Warning;
			case ErrorCode.Error_Event_Ticket_Not_Enough:
				return ErrorDealings.Warning;
			case ErrorCode.Error_Raid_Ticket_Not_Enough:
				return ErrorDealings.Warning;
            case ErrorCode.Error_Stamina_Not_Enough:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Stamina_Already_Fill:
                return ErrorDealings.Warning;
            case ErrorCode.Error_User_Create_Failed:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_User_Already_Created:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Currency_Not_Exist:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Box_Not_Exist:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Monster_Not_Exist:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Monster_Locked:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Change_Party_Duplicate:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Change_Party_Cost_Over:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Change_Party_Max_Count_Over:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Strengthen_Monster_Max_Material_Count_Over:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Strengthen_Monster_Material_Monster_Duplicate:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Strengthen_Monster_Max_Lv:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Evolve_Monster_Material_Not_Enough:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Evolve_Monster_Evolve_Monster_Not_Exist:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Evolve_Monster_Not_Max_Level:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Sell_Monster_Max_Count_Over:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Not_Same_Monster_Type:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Max_Skill_Up_Monster_Over:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Number_Of_Erase_An_Item_Has_Too_Many:
                return ErrorDealings.Warning;
            case ErrorCode.Error_He_Has_Been_Selected:
                return ErrorDealings.Warning;
            case ErrorCode.Error_It_Is_Already_Friends:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Friends_Of_The_Opponent_Is_Full:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Friend_Of_His_Is_Full:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Not_Been_Request_Friend:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Not_A_Friend:
                return ErrorDealings.Warning;
            case ErrorCode.Error_An_Empty_String:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Banned_Word:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Create_Developer_Payload_Failed:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Shop_Not_Exist:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Invalid_Receipt:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Purchase_Failed:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Monster_Has_Been_Used_At_The_Party:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Mastermainte_Not_Login:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Number_of_Gacha_specified_is_invalid:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_There_Is_Not_Enough_Material_Of_Gacha:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Shake_Gacha_Does_Not_Start:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Is_Already_Receiving:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Shake_With_This_User_Is_Up_To_1_Times_Per_Day:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Shake_Is_Up_To_5_Times_A_Day:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Trade_Same_User:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Change_Party_Main_All_Remove:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Change_Party_Leader_Remove:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Event_Period_Overed:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Event_Raid_Already_Summon:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Event_Raid_Already_Dead:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Event_Raid_Already_Escape:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Event_Raid_Already_Request_Rescue:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Event_Raid_Not_Found:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Trade_Same_Date_Time:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Trade_Rarity_3:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Trade_Not_Exist:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Trade_Already:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Event_Not_Open:
                return ErrorDealings.Fatal;
            case ErrorCode.Error_Takeover_Not_Found:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Takeover_Id_Already_Created:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Bingo_Not_Found:
                return ErrorDealings.None;
            case ErrorCode.Error_Item_Not_Enough:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Item_Unavailable:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Invite_Code_Is_Invalid:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Not_Same_Passwd:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Shop_Over_Used:
                return ErrorDealings.Warning;
            case ErrorCode.Error_Need_Update:
                return ErrorDealings.AppUpdate;
            default:
                return ErrorDealings.Fatal;
        }
    }

    /// <summary>
    /// Starts the launch handshake without a timeout. IsLaunching stays true until the callback
    /// runs, and IsLaunched then reflects whether the final code was Error_None. Unlike
    /// RequestConnect, it does not check whether a launch is already running.
    /// </summary>
    public void RequestLaunch()
    {
        _launching = true;
        _launched = false;
        ClearServerError(true);
        StartCoroutine(CoroutineLaunch_(
            (ErrorCode r) =>
            {
                _launching = false;
                _launched = (r == ErrorCode.Error_None);
            },
            false
        ));
    }

    /// <summary>
    /// Set by RequestLaunch and StateLaunch phase 0, and cleared by the coroutine callback.
    /// SetServerError also clears it as soon as any error is recorded.
    /// </summary>
    bool _launching = false;
    public bool IsLaunching { get { return _launching; } }

    bool _launched = false;
    public bool IsLaunched { get { return _launched; } }

    /// <summary>
    /// Ignores the call while a connect is running or after one has succeeded. It reads the raw
    /// fields, not the Director-aware properties. The connector coroutine runs without a timeout.
    /// </summary>
    public void RequestConnect()
    {
        if (_connecting)
        {
            return;
        }
        if (_connected)
        {
            return;
        }
        _connecting = true;
        _connected = false;
        ClearServerError(true);
        StartCoroutine(CoroutineServerConnector_(
            (ErrorCode r) =>
            {
                _connecting = false;
                _connected = (r == ErrorCode.Error_None);
            },
            false
        ));
    }

    bool _connecting = false;
    /// <summary>
    /// False whenever Director.IsLoggedIn is true, even if _connecting is still set. StateConnect
    /// relies on this to stop waiting once the login state is known.
    /// </summary>
    public bool IsConnecting
    {
        set { _connecting = value; }
        get { return (!Director.IsLoggedIn && (_connecting == true)); }
    }

    bool _connected = false;
    /// <summary>
    /// True when either the Director reports a login or the last connector run ended with
    /// Error_None. The setter writes only the local flag.
    /// </summary>
    public bool IsConnected
    {
        set { _connected = value; }
        get { return Director.IsLoggedIn || (_connected == true); }
    }

    /// <summary>
    /// Configures the shared dialog and pushes StateDialog. With no dialog assigned, nothing is
    /// pushed and the caller's state keeps running.
    /// </summary>
    protected void PushStateDialog(string id, bool noButtonDisp = false)
    {
        if (_dialog == null)
        {
            return;
        }
        _dialog.Id = id;
        _dialog.NoBtnDisp = noButtonDisp;
        State.Push(StateDialog);
    }

    /// <summary>
    /// Shows the error to the player, then either hands control back for a retry or moves the scene
    /// to StateReboot. All of this happens in the Begin pass. Later passes only yield, because the
    /// state has already been swapped away.
    /// </summary>
    protected StateStack.Result StateConnectionError()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (State.Begin)
        {
            // Without a dialog, the state sets the wake-up flag, logs and pulls at once. The state
            // below then continues as if the error had been acknowledged.
            if (_dialog == null)
            {
                Director.TransitionBase.WakeUpFlag = true;
                GameHelper.Error("Missing dialog in StateConnectionError.");
                State.Pull();
                return StateStack.Result.Continue;
            }
            GameHelper.Error("Connection error!");
            // The dialog argument is the numeric code padded to eight digits. A code of 42 is
            // shown as "00000042".
            _dialog.SetMessageArgs(string.Format("{0:D8}", (int)_lastServerError));
            // Swapping itself for StateDialog means that once the player closes the dialog, the
            // state below, the one that failed, runs again. The loaders reset their phase before
            // pushing this state, so they repeat their request.
            if (GetErrorDealing(_lastServerError) < ErrorDealings.Reboot)
            {
                //規模の小さめのエラーは通信リトライ後にこちらに戻ってくる。
                _dialog.Id = "ConnectionError";
                _dialog.NoBtnDisp = false;
                _dialog.YesBtnLabel = "UI_OK";
                State.Swap(StateDialog);
                // The 0.5 s real-time wait is pushed only when the flag was clear. Since it is
                // pushed after the dialog, it sits above it and runs first. The flag is left set.
                if (!Director.TransitionBase.WakeUpFlag)
                {
                    Director.TransitionBase.WakeUpFlag = true;
                    PushStateWaitForRealSeconds(0.5f);
                }
            }
            else
            {
                // Picks the reboot reason from the specific code. Maintenance is reported as Fatal
                // by GetErrorDealing but gets its own reason here. Every other code at this
                // severity becomes FatalError.
                switch (_lastServerError)
				{
				case ErrorCode.Error_Need_Update:
					Director.RebootReason = Director.RebootReasons.AppUpdate;
					break;
				case ErrorCode.Error_Locked_Player_Id:
                    Director.RebootReason = Director.RebootReasons.AccountLock;
                    break;
				case ErrorCode.Error_Maintenance:
					Director.RebootReason = Director.RebootReasons.Maintenamce;
					break;
                default:
                    Director.RebootReason = Director.RebootReasons.FatalError;
					break;

				}
                //大事なエラーはこちらに来ずに再起動。ダイアログを出して「閉じる」きりやめ。
                State.Swap(StateReboot);
                // Only FatalError pushes a dialog above StateReboot, so the player sees ErrorFatal
                // before the reboot runs. The other reboot reasons go to StateReboot without a
                // dialog from this state.
                if (Director.RebootReason == Director.RebootReasons.FatalError)
                {
                    _dialog.Id = "ErrorFatal";
                    _dialog.NoBtnDisp = false;
                    _dialog.YesBtnLabel = "UI_OK";
                    State.Push(StateDialog);
                    if (!Director.TransitionBase.WakeUpFlag)
                    {
                        Director.TransitionBase.WakeUpFlag = true;
                        PushStateWaitForRealSeconds(0.5f);
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Resets both error fields and pulls in the same pass, so it can be pushed between states to
    /// discard any leftover error.
    /// </summary>
    protected StateStack.Result StateClearServerError()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        ClearServerError(true);
        State.Pull();
        return ret;
    }

    /// <summary>
    /// Calls Director.Reboot and then loads the Boot scene. Coming from Boot or TitleMenu, it uses
    /// a transparent transition with no delay. From any other scene it uses a 0.5 argument. Later
    /// passes only yield while the load proceeds.
    /// </summary>
    protected StateStack.Result StateReboot()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (State.Begin)
        {
            Director.Reboot();
            if (Director.ThisScene == "Boot" || Director.ThisScene == "TitleMenu")
            {
                Director.LoadLevel("Boot", Director.TransitionModes.Transparent, 0f);
            }
            else
            {
                Director.LoadLevel("Boot", 0.5f);
            }
        }
        return ret;
    }

    /// <summary>
    /// Runs the launch handshake with a timeout. It pulls at once if the Director already reports a
    /// launch. If RequestLaunch already started one, it joins it by jumping to phase 10, where it
    /// waits.
    /// </summary>
    protected StateStack.Result StateLaunch()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (State.Begin)
        {
            if (Director.IsLaunched)
            {
                State.Pull();
                return StateStack.Result.Continue;
            }
            else if (IsLaunching)
            {
                State.Phase = 10;
                return ret;
            }
        }
        // Phases: 0 starts the coroutine, 10 waits for it, 20 succeeds, 30 fails. The coroutine
        // callback clears _launching, which moves phase 10 on to 20 or 30.
        switch (State.Phase)
        {
            case 0:
                State.Phase = 10;
                _launching = true;
                _launched = false;
                ClearServerError(true);
                StartCoroutine(CoroutineLaunch_(
                    (ErrorCode r) =>
                    {
                        _launching = false;
                        _launched = (r == ErrorCode.Error_None);
                    },
                    true
                ));
                break;
            
            case 10:
                if (!IsLaunching)
                {
                    State.Phase = IsLaunched ? 20 : 30;
                }
                break;
            
            case 20:
                State.Pull();
                break;
            
            case 30:
                // On failure it replaces this entry with a new StateLaunch and pushes
                // StateConnectionError above it. A recoverable error therefore retries the launch
                // from the start after the dialog.
                State.Swap(StateLaunch);
                State.Push(StateConnectionError);
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Same structure as StateLaunch, but for the login sequence in CoroutineServerConnector_. It
    /// is skipped when the Director already reports a login and joins a connect started by
    /// RequestConnect. Phase 0 does not clear errors itself, because the coroutine does that first.
    /// </summary>
    protected StateStack.Result StateConnect()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (State.Begin)
        {
            if (Director.IsLoggedIn)
            {
                State.Pull();
                return StateStack.Result.Continue;
            }
            else if (IsConnecting)
            {
                State.Phase = 10;
                return ret;
            }
        }
        switch (State.Phase)
        {
            case 0:
                State.Phase = 10;
                _connecting = true;
                _connected = false;
                StartCoroutine(CoroutineServerConnector_(
                    (ErrorCode r) =>
                    {
                        _connecting = false;
                        _connected = (r == ErrorCode.Error_None);
                    },
                    true
                ));
                break;

            case 10:
                // IsConnecting turns false either when the callback runs or when the Director
                // reports a login. IsConnected is true in either of those success cases.
                if (!IsConnecting)
                {
                    if (IsConnected)
                    {
                        State.Phase = 20;
                    }
                    else
                    {
                        State.Phase = 30;
                    }
                }
                break;
            
            case 20:
                State.Pull();
                break;

            case 30:
                State.Swap(StateConnect);
                State.Push(StateConnectionError);
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Fills whatever parts of GameData are missing (teams, evolve items, mission data) and pulls
    /// in the same pass. It returns Continue so the next state runs without waiting a frame.
    /// </summary>
    protected StateStack.Result StateDebugInitializer()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        GameData gameData = Director.GameData;
        if (!gameData.IsMonsterAvailable)
        {
            gameData.MakeTeams();
        }
        if (!gameData.IsEvolveItemsAvailable)
        {
            gameData.MakeEvolveItems();
        }
        if (!gameData.IsMissionDataAvailable)
        {
            gameData.MakeMissionData();
        }
        State.Pull();
        ret = StateStack.Result.Continue;
        return ret;
    }

    /// <summary>
    /// Loads the DialogText bundles among the always-loaded assets into Director.TextResource, then
    /// loads the localisation CSV from them. Phase 1 only waits for the load callback, which sets
    /// phase 2 on success or 9 on failure.
    /// </summary>
    protected StateStack.Result StateTextLoader()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        GameData gameData = Director.GameData;
        switch (State.Phase)
        {
            case 0:
                ResourceCache cache = Director.TextResource;
                List<GameData.AssetInfo> allList = gameData.CollectAssetInfoWithTiming(gv.LoadTimingType.Always);
                List<GameData.AssetInfo> matches = allList.FindAll(delegate(GameData.AssetInfo item) { return item.Type == gv.AssetBundleType.DialogText; });
                // When no DialogText bundle is listed, it skips straight to phase 2. It still
                // reads the "text" resource there, so the CSV is looked up in whatever
                // TextResource already holds.
                if (matches.Count > 0)
                {
                    State.Phase = 1;
                    cache.RequestAssetBundle(matches, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, delegate(bool r)
                    {
                        if (r)
                        {
                            State.Phase = 2;
                            GameHelper.Log("DialogResource load success.");
                        }
                        else
                        {
                            State.Phase = 9;
                            GameHelper.Log("DialogResource load failure.");
                        }
                    });
                }
                else
                {
                    State.Phase = 2;
                    ret = StateStack.Result.Continue;
                }
                break;

            case 1:
                break;
            
            case 2:
                ResourceCache words = Director.TextResource;
                TextAsset csv = words.GetResource<TextAsset>("text");
                // The language is set to English before LoadCSV and switched to Japanese only when
                // LoadCSV returns true. After a failure it logs and stays on English.
                Localization.language = "English";
                if (Localization.LoadCSV(csv))
                {
                    Localization.language = "Japanese";
                }
                else
                {
                    GameHelper.Error("Localization text load failure.");
                }

                // For a tutorial battle this state replaces itself with StateTutorialLoader
                // instead of pulling, so the tutorial bundle loads before control returns to the
                // state below.
                if (Director.GameData.IsTutorialBattle)
                {
                    State.Swap(StateTutorialLoader);
                }
                else
                {
                    State.Pull();
                }
                ret = StateStack.Result.Continue;
                break;
            
            // Resetting to phase 0 before pushing the error means that, if StateConnectionError
            // hands control back, the whole bundle request is sent again.
            case 9:
                State.Phase = 0;
                SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                State.Push(StateConnectionError);
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Loads the always-loaded Icon bundles into Director.IconResource. Before that, it runs the
    /// text loader and, in a tutorial battle, the tutorial loader.
    /// </summary>
    protected StateStack.Result StateAssetsLoader()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        GameData gameData = Director.GameData;
        // In the Begin pass only pushes are made and the switch is skipped. StateTextLoader is
        // pushed last, so it runs first, and the icon load in phase 0 starts only after the pushed
        // states have pulled.
        if (State.Begin)
        {
            if (Director.GameData.IsTutorialBattle)
            {
                State.Push(StateTutorialLoader);
            }
            State.Push(StateTextLoader);
        }
        else
        {
            switch (State.Phase)
            {
                case 0:
                    ResourceCache cache = Director.IconResource;
                    List<GameData.AssetInfo> allList = gameData.CollectAssetInfoWithTiming(gv.LoadTimingType.Always);
                    List<GameData.AssetInfo> matches = allList.FindAll(delegate(GameData.AssetInfo item) { return item.Type == gv.AssetBundleType.Icon; });
                    if (matches.Count > 0)
                    {
                        State.Phase = 1;
                        cache.RequestAssetBundle(matches, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, delegate(bool r)
                        {
                            if (r)
                            {
                                State.Phase = 2;
                                GameHelper.Log("IconResource load success.");
                            }
                            else
                            {
                                State.Phase = 9;
                                GameHelper.Log("IconResource load failure.");
                            }
                        });
                    }
                    else
                    {
                        State.Phase = 2;
                        ret = StateStack.Result.Continue;
                    }
                    break;

                case 1:
                    break;

                case 2:
                    State.Pull();
                    ret = StateStack.Result.Continue;
                    break;

                case 9:
                    State.Phase = 0;
                    SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                    State.Push(StateConnectionError);
                    break;

                default:
                    break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Loads the single asset named "tutorial" into Director.TutorialResource. When no such asset
    /// info exists, it passes straight through phase 2.
    /// </summary>
    protected StateStack.Result StateTutorialLoader()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        GameData gameData = Director.GameData;
        switch (State.Phase)
        {
            case 0:
                ResourceCache cache = Director.TutorialResource;
                List<GameData.AssetInfo> matches = new List<GameData.AssetInfo>();
                GameData.AssetInfo temp = gameData.FindAssetInfoWithName("tutorial");
                if (temp != null)
                {
                    matches.Add(temp);
                }
                if (matches.Count > 0)
                {
                    State.Phase = 1;
                    cache.RequestAssetBundle(matches, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, delegate(bool r)
                    {
                        if (r)
                        {
                            State.Phase = 2;
                            GameHelper.Log("TutorialResource load success.");
                        }
                        else
                        {
                            State.Phase = 9;
                            GameHelper.Log("TutorialResource load failure.");
                        }
                    });
                }
                else
                {
                    State.Phase = 2;
                    ret = StateStack.Result.Continue;
                }
                break;

            case 1:
                break;

            case 2:
                State.Pull();
                ret = StateStack.Result.Continue;
                break;

            case 9:
                State.Phase = 0;
                SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                State.Push(StateConnectionError);
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Loads every always-loaded bundle whose type is SpriteStudioAnimation or Particle into
    /// Director.EffectResource. It uses the same phase layout and retry-on-failure path as the
    /// other loaders.
    /// </summary>
    protected StateStack.Result StateEffectLoader()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        GameData gameData = Director.GameData;
        switch (State.Phase)
        {
            case 0:
                ResourceCache cache = Director.EffectResource;
                List<GameData.AssetInfo> allList = gameData.CollectAssetInfoWithTiming(gv.LoadTimingType.Always);
                List<GameData.AssetInfo> matches = allList.FindAll(delegate(GameData.AssetInfo item) { return (item.Type == gv.AssetBundleType.SpriteStudioAnimation) || (item.Type == gv.AssetBundleType.Particle); });
                if (matches.Count > 0)
                {
                    State.Phase = 1;
                    cache.RequestAssetBundle(matches, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, delegate(bool r)
                        {
                            if (r)
                            {
                                State.Phase = 2;
                                GameHelper.Log("EffectResource load success.");
                            }
                            else
                            {
                                State.Phase = 9;
                                GameHelper.Log("EffectResource load failure.");
                            }
                        }
                    );
                }
                else
                {
                    State.Phase = 2;
                    ret = StateStack.Result.Continue;
                }
                break;

            case 1:
                break;

            case 2:
                State.Pull();
                ret = StateStack.Result.Continue;
                break;
            
            case 9:
                State.Phase = 0;
                SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                State.Push(StateConnectionError);
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Adds a fixed list of effect names to _commonSsa and replaces itself with
    /// StateCommonSSALoader in the same pass. Names already queued are not added twice.
    /// </summary>
    protected StateStack.Result StateDefaultSSALoader()
    {
		string[] defaultSSA =
		{
			"sef_be_spotlight",
			"sef_br_spotlight",
			"sef_challenge",
			"sef_damage_cross",
			"sef_drop",
			"sef_enter_1_t01",
			"sef_enter_2_t01",
			"sef_enter_3_t01",
			"sef_enter_4_t01",
			"sef_enter_5_t01",
			"sef_gameover",
			"sef_itemget_armor",
			"sef_itemget_armor_b",
			"sef_itemget_armor_d",
			"sef_itemget_big",
			"sef_itemget_big_b",
			"sef_itemget_big_d",
			"sef_itemget_coin",
			"sef_itemget_healing",
			"sef_itemget_healing_d",
			"sef_leaderskill_atkup_b",
			"sef_leaderskill_atkup_s",
			"sef_leaderskill_healing_i",
			"sef_leaderskill_healing_m",
			"sef_leaderskill_hpup_b",
			"sef_leaderskill_hpup_s",
			"sef_lockon",
			"sef_wave"
		};
		AddCommonSSAs (defaultSSA);
        State.Swap(StateCommonSSALoader);
        return StateStack.Result.Continue;
    }

    /// <summary>
    /// Loads the bundles named in _commonSsa into Director.EffectResource, then fixes up their
    /// materials. Names that CollectAssetInfoWithStrings does not match are dropped. If none match,
    /// it goes straight to phase 2.
    /// </summary>
    protected StateStack.Result StateCommonSSALoader()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        GameData gameData = Director.GameData;
        ResourceCache cache = Director.EffectResource;
        switch (State.Phase)
        {
            case 0:
                List<GameData.AssetInfo> matches = gameData.CollectAssetInfoWithStrings(_commonSsa.ToArray());
                if (matches.Count > 0)
                {
                    State.Phase = 1;
                    cache.RequestAssetBundle(matches, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, delegate(bool r)
                    {
                        if (r)
                        {
                            State.Phase = 2;
                            GameHelper.Log("SSAResource load success.");
                        }
                        else
                        {
                            State.Phase = 9;
                            GameHelper.Log("SSAResource load failure.");
                        }
                    });
                }
                else
                {
                    State.Phase = 2;
                    ret = StateStack.Result.Continue;
                }
                break;

            case 1:
                break;

            case 2:
                //この時見つかる素材はsca/にあるもの(スプライトスタジオの「箱」
                //となっているためとりあえず手動で割り当てる。
                foreach (ResourceCache.AssetItem item in cache.Items)
                {
                    GameObject prefab = item.Data as GameObject;
                    if (prefab == null)
                    {
                        continue;
                    }
                    Script_SpriteStudio_PartsRoot sca = prefab.GetComponent<Script_SpriteStudio_PartsRoot>();
                    AssetMemo memo = prefab.GetComponent<AssetMemo>();
                    if (sca == null || memo == null)
                    {
                        continue;
                    }
                    // Walks every item in EffectResource, not only the bundles just loaded. For
                    // each prefab that has both components, the AssetMemo text is split on '|' and
                    // each piece is looked up as a Material in slot order. A memo of "a|b" puts
                    // material "a" in TableMaterial[0] and "b" in [1].
                    string[] names = memo.Text.Split('|');
                    for (int i = 0; i < names.Length; ++i)
                    {
                        sca.TableMaterial[i] = cache.GetResource<Material>(names[i]);
                    }
                }
                // Clearing the list here means the next request starts empty. StateMonsterLoader
                // reads the count to decide whether another SSA load is needed.
                _commonSsa.Clear();
                State.Pull();
                ret = StateStack.Result.Continue;
                break;
            
            case 9:
                State.Phase = 0;
                SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                State.Push(StateConnectionError);
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Builds the stage scene object. Building can be disabled, a prefab can be assigned directly,
    /// or three bundles are loaded and a prefab is assembled from them. The prefab path finishes in
    /// a single pass.
    /// </summary>
    protected StateStack.Result StateStageLoader()
    {
        if (!_isStageBuild)
        {
            State.Pull();
            return StateStack.Result.Continue;
        }
        // A directly assigned prefab is instantiated, renamed and layered, and its objects
        // collected. It is left active, unlike the bundle path, which deactivates its result.
        if (_stagePrefab != null)
        {
            GameObject obj = Instantiate(_stagePrefab) as GameObject;
            obj.name = "Stage";
			GameHelper.SetLayerToAllGameObjects(obj, GameHelper.FieldLayer);
            _stageObjects = GameHelper.CollectGameObjects(obj);
            State.Pull();
            return StateStack.Result.Continue;
        }

        StateStack.Result ret = StateStack.Result.Yield;
        ResourceCache cache = Director.StageResource;
        switch (State.Phase)
        {
            case 0:
                State.Phase = 1;
                // StageResource is emptied before each stage load, so resources from a previous
                // stage are not reused. Phase becomes 1 first, so the later passes wait for the
                // callback.
                if (!cache.IsEmpty)
                {
                    cache.ClearResources();
                }
                GameData gameData = Director.GameData;
                List<GameData.AssetInfo> matches = new List<GameData.AssetInfo>();
                GameData.AssetInfo temp = gameData.FindAssetInfoWithName(_stageBaseAssetName);
                if (temp != null)
                {
                    matches.Add(temp);
                }
                temp = gameData.FindAssetInfoWithName(_stageAreaAssetName);
                if (temp != null)
                {
                    matches.Add(temp);
                }
                temp = gameData.FindAssetInfoWithName(_stageDataAssetName);
                if (temp != null)
                {
                    matches.Add(temp);
                }
                // All three assets must be found. If even one name fails to resolve, the state
                // pulls and no stage objects are set.
                if (matches.Count == 3)
                {
                    cache.RequestAssetBundle(matches, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, delegate(bool r)
                    {
                        if (r)
                        {
                            State.Phase = 2;
                            GameHelper.Log("Stage resource load success.");
                        }
                        else
                        {
                            State.Phase = 9;
                            GameHelper.Log("Stage resource load failure.");
                        }
                    });
                }
                else
                {
                    State.Pull(); // LoadAdic,Success,FailureFlowを飛ばして終わる。
                }
                break;

            case 1:
                break;

            // Instantiates the stage data prefab and, if the cache holds a FloorFront prefab, adds
            // its instance as a child named "Front". The front part is then included when objects
            // are collected and layered.
            case 2:
                GameObject prefab = cache.GetResource<GameObject>(_stageDataAssetName);
                GameObject obj = Instantiate(prefab) as GameObject;
                obj.name = "Stage";
                GameObject frontPrefab = cache.GetResource<GameObject>("FloorFront");
                if (frontPrefab != null)
                {
                    GameObject frontObj = Instantiate(frontPrefab) as GameObject;
                    if (frontObj != null)
                    {
                        frontObj.name = "Front";
                        frontObj.transform.parent = obj.transform;
                    }
                }
                _stageObjects = GameHelper.CollectGameObjects(obj);
                // Every collected object is marked static. Objects carrying an AssetMemo get their
                // renderer asset from the cache using the second space-separated word of the memo.
                // For example, a memo "x floor01" looks up "floor01".
                foreach (GameObject stageObj in _stageObjects)
                {
                    stageObj.isStatic = true;
                    AssetMemo memo = stageObj.GetComponent<AssetMemo>();
                    if (memo == null)
                    {
                        continue;
                    }
                    string[] entry = memo.Text.Split(' ');
                    if (entry.Length < 2)
                    {
                        continue;
                    }
                    // The memo component is destroyed only after its text has been split. Memos
                    // with fewer than two words are kept and skipped.
                    DestroyImmediate(memo);

                    // A SpriteRenderer takes priority. When the object has one, the MeshRenderer
                    // branch is never tried. A missing resource leaves the renderer unchanged.
                    SpriteRenderer spriteRenderer = stageObj.GetComponent<SpriteRenderer>();
                    if (spriteRenderer != null)
                    {
                        Sprite sprite = cache.GetResource<Sprite>(entry[1]);
                        if (sprite != null)
                        {
                            spriteRenderer.sprite = sprite;
                        }
                        continue;
                    }
                    MeshRenderer polyRenderer = stageObj.GetComponent<MeshRenderer>();
                    if (polyRenderer != null)
                    {
                        Material material = cache.GetResource<Material>(entry[1]);
                        if (material != null)
                        {
                            polyRenderer.material = material;
                        }
                        continue;
                    }
                }
                // The layer is applied to the whole hierarchy, including the Front child. The root
                // is then deactivated, so the stage stays hidden until other code activates it.
                GameHelper.SetLayerToAllGameObjects(obj, GameHelper.FieldLayer);
                obj.SetActive(false);
                State.Pull();
                break;

            case 9:
                State.Phase = 0;
                SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                State.Push(StateConnectionError);
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Opens the shared dialog on the Begin pass and polls its Result every frame. The early return
    /// on a missing dialog keeps the polling code from reading a null reference.
    /// </summary>
    protected StateStack.Result StateDialog()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (State.Begin)
        {
            if (_dialog == null)
            {
                GameHelper.Error("Missing dialog in StateDialog.");
                State.Pull();
                return ret;
            }
            _dialog.Open();
        }
        if (State.Phase == 0)
        {
            // Once any result is set, the state pulls and pushes a 0.25 s real-time wait. That
            // pause runs before the state that pushed the dialog resumes.
            if (_dialog.Result != DialogCommon.Results.None)
            {
                State.Pull();
                PushStateWaitForRealSeconds(0.25f);
            }
        }
        return ret;
    }

    /// <summary>
    /// Sends the BGM name list to the MusicManager and waits for IsReady or IsError. Every pass
    /// adds "bgm_mainmenu" again, which the duplicate check ignores.
    /// </summary>
    protected StateStack.Result StateBGMLoader()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        
        AddRequestBGM("bgm_mainmenu");

        if (_requestBgm.Count <= 0)
        {
            State.Pull();
            return StateStack.Result.Continue;
        }
        
        MusicManager mm = Director.MusicManager;
        switch (State.Phase)
        {
            case 0:
                mm.RequestAssetBundle(_requestBgm);
                State.Phase = 1;
                break;
            
            case 1:
                // On error it goes back to phase 0 and pushes the error flow. A recoverable error
                // then re-sends the whole BGM list after the dialog.
                if (mm.IsError)
                {
                    State.Phase = 0;
                    SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                    State.Push(StateConnectionError);
                }
                else if (mm.IsReady)
                {
                    State.Pull();
                }
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Adds a fixed set of interface and jingle sounds to the SE list and sends the whole list to
    /// the SoundManager. Phase 1 polls the manager's error and ready flags the same way the BGM
    /// loader does.
    /// </summary>
    protected StateStack.Result StateSELoader()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        SoundManager sm = Director.SoundManager;
        switch (State.Phase)
        {
            case 0:
                string[] options =
                {
                    "SE_button_decide",
                    "SE_button_select",
                    "SE_button_cancel",
					"SE_countup",
					"SE_contents_open",
					"SE_bingo_complete",
					"JINGLE_levelup",
                };
                State.Phase = 1;
                foreach (string name in options)
                {
                    AddRequestSE(name);
                }
                if (_requestSe.Count > 0)
                {
                    sm.RequestAssetBundle(_requestSe);
                }
                else
                {
                    State.Pull();
                    ret = StateStack.Result.Continue;
                }
                break;

            case 1:
                if (sm.IsError)
                {
                    State.Phase = 0;
                    SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                    State.Push(StateConnectionError);
                }
                else if (sm.IsReady)
                {
                    State.Pull();
                }
                break;

            case -1:
                State.Pull();
                ret = StateStack.Result.Continue;
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Loads the battle units named in _requestUnits and then the sounds and effects those units
    /// reference. It repeats the load whenever a unit refers to more units. When nothing new is
    /// left, it aliases loaded resources onto each unit and pulls.
    /// </summary>
    protected StateStack.Result StateMonsterLoader()
    {
        // The Begin pass only pushes StateEffectLoader. Effect bundles are therefore in
        // EffectResource before any unit is loaded or aliased.
        if (State.Begin)
        {
            State.Push(StateEffectLoader);
            return StateStack.Result.Continue;
        }
        
        StateStack.Result ret = StateStack.Result.Yield;
        ResourceCache cache = _stateCache;
        GameData gameData = Director.GameData;
        switch (State.Phase)
        {
            // Collects the requested units that have asset info and are not already in
            // _stateCache. Names already loaded are skipped, so each repeat pass requests only new
            // units.
            case 0:
                List<GameData.AssetInfo> matches = new List<GameData.AssetInfo>();
                foreach (string request in _requestUnits)
                {
                    string fileName = request;
                    GameData.AssetInfo temp = gameData.FindAssetInfoWithName(fileName);
                    if (temp == null)
                    {
                        continue;
                    }
                    if (cache.IsLoadedAsset(temp))
                    {
                        continue;
                    }
                    matches.Add(temp);
                }
                if (matches.Count > 0)
                {
                    State.Phase = 1;
                    // Units are requested with LoadTypes.Main, unlike the shared loaders, which
                    // use All. Success leads to the scan in phase 10.
                    cache.RequestAssetBundle(matches, ResourceCache.LoadTypes.Main, ResourceCache.Dependencies.No, delegate(bool r)
                    {
                        if (r)
                        {
                            State.Phase = 10;
                        }
                        else
                        {
                            State.Phase = 9;
                        }
                    });
                }
                else
                {
                    // 既に読み込んだ素材にはアリアスを張る。
                    foreach (GameObject unit in _cachedUnits)
                    {
                        // Reached when no unit is left to load. Each unit asset entry must have
                        // exactly three space-separated words. The third names the resource,
                        // looked up in EffectResource first and then in _stateCache. The second
                        // becomes the alias key. An entry "x k r" adds alias k pointing to
                        // resource r.
                        ResourceCache effecter = Director.EffectResource;
                        PLBtlUnit unitCmp = unit.GetComponent<PLBtlUnit>();
                        if (unitCmp == null)
                        {
                            continue;
                        }
                        foreach (string temp in unitCmp.Assets)
                        {
                            string[] entry = temp.Split(' ');
                            if (entry.Length != 3)
                            {
                                continue;
                            }
                            string assetName = entry[2];
                            UnityEngine.Object foundRes = effecter.GetResource(assetName);
                            if (foundRes != null)
                            {
                                PLObjAliasPair alias = new PLObjAliasPair(entry[1], foundRes);
                                unitCmp.Aliases.GetList().Add(alias);
                                continue;
                            }
                            foundRes = cache.GetResource(assetName);
                            if (foundRes != null)
                            {
                                PLObjAliasPair alias = new PLObjAliasPair(entry[1], foundRes);
                                unitCmp.Aliases.GetList().Add(alias);
                                continue;
                            }
                        }
                    }
                    // Logs the cache contents before pulling, so the final set of loaded assets
                    // appears in the log.
                    GameHelper.Log(cache.DumpString);
                    State.Pull();
                }
                break;

            case 1:
                break;

            case 9:
                State.Phase = 0;
                SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                State.Push(StateConnectionError);
                break;

            // Adds every newly loaded PLBtlUnit prefab to _cachedUnits without duplicates. It then
            // gathers the asset entries of all cached units, old and new, so a repeated pass
            // re-checks earlier units as well.
            case 10:
                foreach (ResourceCache.AssetItem item in cache.Items)
                {
                    GameObject prefab = item.Data as GameObject;
                    if (prefab == null)
                    {
                        continue;
                    }
                    PLBtlUnit unit = prefab.GetComponent<PLBtlUnit>();
                    if (unit == null)
                    {
                        continue;
                    }
                    if (_cachedUnits.Contains(prefab))
                    {
                        continue;
                    }
                    _cachedUnits.Add(prefab);
                }
                List<string> assets = new List<string>();
                foreach (GameObject prefab in _cachedUnits)
                {
                    PLBtlUnit unit = prefab.GetComponent<PLBtlUnit>();
                    foreach (string asset in unit.Assets)
                    {
                        assets.Add(asset);
                    }
                }

                List<GameData.AssetInfo> seMatches = new List<GameData.AssetInfo>();
                foreach (string item in assets)
                {
                    string[] entry = item.Split(' ');
                    if (entry.Length != 3)
                    {
                        continue;
                    }
                    // Both the kind and the name are lower-cased before matching and lookup. The
                    // kind prefix decides the route: se_ goes to the sound queue for this cache,
                    // sef_ to the shared SSA list, pef_ is skipped, and obj_ adds another unit
                    // request.
                    string kind = entry[1].ToLower();
                    string name = entry[2].ToLower();
                    if (kind.StartsWith("se_"))
                    {
                        
                        GameData.AssetInfo foundItem = gameData.FindAssetInfoWithName(name);
                        if (foundItem == null)
                        {
                            continue;
                        }
                        // A sound is queued once. It is skipped if already loaded in _stateCache
                        // or already in seMatches, so two units naming the same sound produce a
                        // single request.
                        if (cache.IsLoadedAsset(name) || (seMatches.Find(delegate(GameData.AssetInfo asset) { return asset.Name == name; }) != null))
                        {
                            continue;
                        }
                        seMatches.Add(foundItem);
                        continue;
                    }
                    else if (kind.StartsWith("sef_")) // 単数になっていることに注意。
                    {
                        GameData.AssetInfo foundItem = gameData.FindAssetInfoWithName(name);
                        if (foundItem == null)
                        {
                            continue;
                        }
                        if (!Director.EffectResource.IsLoadedAsset(name))
                        {
                            AddCommonSSA(name); //それでも名前が重複するかもしれない素材については
							//sefれベル一瞬停止を仕様として認めておく。
                        }
                        continue;
                    }
                    else if (kind.StartsWith("pef_"))
                    {
                        continue;
                    }
                    else if (kind.StartsWith("obj_"))
                    {
                        // Queuing the unit here is what makes the state repeat. Phase 12 returns
                        // to phase 0, which loads any unit not yet in the cache.
                        AddRequestUnit(name);
                    }

                }
                // Sound bundles go into the same _stateCache with LoadTypes.Main. Phase 11 waits
                // for the callback, which sets 12 on success or 19 on failure.
                if (seMatches.Count > 0)
                {
                    State.Phase = 11;
					cache.RequestAssetBundle(seMatches, ResourceCache.LoadTypes.Main, ResourceCache.Dependencies.No, delegate(bool r)
                    {
                        if (r)
                        {
                            State.Phase = 12;
                        }
                        else
                        {
                            State.Phase = 19;
                        }
                    });
                }
                else
                {
                    State.Phase = 12;
                }
                break;

            case 11:
                break;

            // Replacing this entry with a new StateMonsterLoader starts the cycle again from its
            // Begin pass. When SSA names were queued, StateCommonSSALoader is pushed above it and
            // runs first.
            case 12:
				State.Swap (StateMonsterLoader);
				if (_commonSsa.Count > 0) {
					State.Push (StateCommonSSALoader);
				}
				break;

			// On failure it returns to phase 10 rather than 0, so a retry re-runs the scan and the
			// sound request without reloading the units.
			case 19:
                State.Phase = 10;
                SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
                State.Push(StateConnectionError);
                break;

            default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Drives a sequence of navi pages: an enter animation, one page state per entry in _naviPages,
    /// a leave animation, then a pull. State.Count serves as the page index. With two pages, phase
    /// 1 pushes page 0, then page 1, and on the third pass it sees Count 2 and moves to the leave
    /// phase.
    /// </summary>
    StateStack.Result StateNaviMessage_()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (State.Phase == 0)
        {
            State.Phase++; // StateNaviEnter→StateNaviPage
            PushStateNaviEnter();
        }
        else if (State.Phase == 1)
        {
            // An empty page list skips straight to the leave phase, so the enter and leave
            // animations still play.
            if (State.Count >= _naviPages.Count)
            {
                State.Phase++; // StateNaviPage→StateNaviLeave
                State.Count = 0;
            }
            else
            {
                NaviMessageBox.Page page = _naviPages[State.Count];
                State.Count++;
                PushStateNaviPage(page);
            }
        }
        else if (State.Phase == 2)
        {
            State.Phase++; // StateNaviLeave→StateDone
            PushStateNaviLeave();
        }
        else if (State.Phase == 3)
        {
            State.Pull();
        }
        return ret;
    }

    /// <summary>
    /// The Begin pass starts the enter animation and pushes a 0.5 s wait above this state. The next
    /// pass here, after the wait, simply pulls.
    /// </summary>
    StateStack.Result StateNaviEnter_()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (State.Begin)
        {
            _naviDialog.ApplyEnter();
            PushStateWaitForSeconds(0.5f);
        }
        else
        {
            State.Pull();
        }
        return ret;
    }

    /// <summary>
    /// Polls the navi dialog every frame until it reports a result. It then pulls and pushes a 0.25
    /// s wait, so the next page or the leave animation starts after that delay.
    /// </summary>
    StateStack.Result StateNaviPage_()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (_naviDialog.Result != global::NaviDialog.Results.None)
        {
            State.Pull();
            PushStateWaitForSeconds(0.25f);
        }
        return ret;
    }

    /// <summary>
    /// Mirrors StateNaviEnter_: it starts the leave animation, waits 0.5 s, then pulls.
    /// </summary>
    StateStack.Result StateNaviLeave_()
    {
        StateStack.Result ret = StateStack.Result.Yield;
        if (State.Begin)
        {
            _naviDialog.ApplyLeave();
            PushStateWaitForSeconds(0.5f);
        }
        else
        {
            State.Pull();
        }
        return ret;
    }

    /// <summary>
    /// Holds the list reference given to PushStateNaviMessage rather than a copy, so later changes
    /// to the caller's list affect the pages shown.
    /// </summary>
    protected List<NaviMessageBox.Page> _naviPages = new List<NaviMessageBox.Page>();

    protected void PushStateNaviMessage(List<NaviMessageBox.Page> naviPages)
    {
        _naviPages = naviPages;
        State.Push(StateNaviMessage_);
    }

    protected void PushStateNaviEnter()
    {
        State.Push(StateNaviEnter_);
    }

    /// <summary>
    /// The page content is applied to the dialog before StateNaviPage_ is pushed. The page state
    /// itself only waits for a result.
    /// </summary>
    protected void PushStateNaviPage(NaviMessageBox.Page page)
    {
        _naviDialog.ApplyModifyPage(page);
        State.Push(StateNaviPage_);
    }

    /// <summary>
    /// Builds a Type01 page from the text id, with UI_OK and UI_CANCEL as its button labels.
    /// </summary>
    protected void PushStateNaviPage(string textId)
    {
        NaviMessageBox.Page page = new NaviMessageBox.Page(
            NaviMessageBox.Styles.Type01,
            textId,
            "UI_OK",
            "UI_CANCEL"
        );
        PushStateNaviPage(page);
    }

    protected void PushStateNaviLeave()
    {
        State.Push(StateNaviLeave_);
    }

    /// <summary>
    /// Yields at least one frame and keeps looping while exp() is true and no error is recorded.
    /// The limit is measured in real time. Once Director.TimeOutSeconds have passed, it records
    /// Error_Network_Connection_Failed, which makes IsServerError true and ends the loop. With a 10
    /// s limit started at 100.0, the first frame at or past 110.0 sets the error.
    /// </summary>
    protected IEnumerator CoroutineTimeOut(System.Func<bool> exp)
    {
        float timeOut = Director.TimeOutSeconds;
        float realTime = Time.realtimeSinceStartup;
        do
        {
            yield return null;
            if (Time.realtimeSinceStartup - realTime >= timeOut)
            {
                SetServerError(ErrorCode.Error_Network_Connection_Failed);
            }
        } while (exp() && !IsServerError());
    }

    /// <summary>
    /// Shared by both coroutines below. onLaunch and onLaunchFailed set it.
    /// CoroutineServerConnector_ skips its launch step while it is true, so a completed launch is
    /// not sent again before login.
    /// </summary>
    bool _launchDone = false;

    /// <summary>
    /// Clears all errors, sends the launch request, then waits for _launchDone, with or without the
    /// timeout. Whatever code is in _lastServerError at the end goes to the callback, so Error_None
    /// means success.
    /// </summary>
    IEnumerator CoroutineLaunch_(System.Action<ErrorCode> callback, bool timeOut = true)
    {
        if (!ClearServerError(true))
        {
            callback(_lastServerError);
            yield break;
        }

        GameHelper.Log("Launch request...");
        _launchDone = false;
        // RequestHelper receives this scene as its listener, so the result comes back through
        // onLaunch or onLaunchFailed.
        RequestHelper.launch(this);
        if (timeOut)
        {
            yield return StartCoroutine(CoroutineTimeOut(() => !_launchDone));
        }
        else
        {
            while (!_launchDone)
            {
                yield return null;
            }
        }
        if (IsServerError())
        {
            callback(_lastServerError);
            yield break;
        }
        callback(_lastServerError);
    }

    /// <summary>
    /// Runs the connect chain in order: launch if not done yet, login, character creation for a new
    /// user, then the party rank table. Each step waits on its own done flag, and the first
    /// recorded error stops the chain and is passed to the callback.
    /// </summary>
    IEnumerator CoroutineServerConnector_(System.Action<ErrorCode> callback, bool timeOut = true)
    {
        ClearServerError(true);
        if (!_launchDone)
        {
            GameHelper.Log("Launch request...");
            _launchDone = false;
            RequestHelper.launch(this);
            if (timeOut)
            {
                yield return StartCoroutine(CoroutineTimeOut(() => !_launchDone));
            }
            else
            {
                while (!_launchDone)
                {
                    yield return null;
                }
            }
            if (IsServerError())
            {
                callback(_lastServerError);
                yield break;
            }
        }

        GameHelper.Log("Log in request...");
        _loginDone = false;
        RequestHelper.login(this);
        if (timeOut)
        {
            yield return StartCoroutine(CoroutineTimeOut(() => !_loginDone));
        }
        else
        {
            while (!_loginDone)
            {
                yield return null;
            }
        }
        if (IsServerError())
        {
            callback(_lastServerError);
            yield break;
        }

        // _loginResponse is set only by onLogin. An error from onLoginFailed ends the chain above,
        // so this line is reached only after a successful login.
        if (_loginResponse.IsNewUser)
        {
            GameHelper.Log("Create character request.");
            _createCharacterDone = false;
            RequestHelper.createCharacter(this, "なんちゃら劇団");
            if (timeOut)
            {
                yield return StartCoroutine(CoroutineTimeOut(() => !_createCharacterDone));
            }
            else
            {
                while (!_createCharacterDone)
                {
                    yield return null;
                }
            }
            if (IsServerError())
            {
                callback(_lastServerError);
                yield break;
            }
        }

        // The party rank table is fetched on every connect, for new and existing users.
        // onGetPartyRank stores it in GameData.
        GameHelper.Log("GetPartyRank request...");
        _getPartyRankDone = false;
        RequestHelper.getPartyRank(this);
        if (timeOut)
        {
            yield return StartCoroutine(CoroutineTimeOut(() => !_getPartyRankDone));
        }
        else
        {
            while (!_getPartyRankDone)
            {
                yield return null;
            }
        }
        if (IsServerError())
        {
            callback(_lastServerError);
            yield break;
        }
        callback(_lastServerError);
    }

    /// <summary>
    /// Stores the launch response in GameData. When the response is flagged IsExam, the launch
    /// request is sent again and _launchDone stays false, so the waiting coroutine keeps waiting
    /// for the next response.
    /// </summary>
    public void onLaunch(LaunchResponse response)
    {
        GameHelper.Log("Launch success.");
        Director.GameData.LaunchData = response;
        if (response.IsExam)
        {
            RequestHelper.launch(this);
        }
        else
        {
            _launchDone = true;
        }
    }

    /// <summary>
    /// Marks the step done and records the integer code as an ErrorCode. SetServerError also clears
    /// _launching and _connecting, so the state polling those flags stops waiting right away.
    /// </summary>
    public void onLaunchFailed(int errorCode)
    {
        GameHelper.Log("Launch failed(" + errorCode + ").");
        _launchDone = true;
        SetServerError((ErrorCode)errorCode);
    }

    bool _loginDone = false;
    LoginResponse _loginResponse;

    /// <summary>
    /// The response is kept both in GameData and locally. The local copy is read by
    /// CoroutineServerConnector_ to decide on character creation.
    /// </summary>
    public void onLogin(LoginResponse response)
    {
        GameHelper.Log("Log in success.");
        Director.GameData.LoginData = response;
        _loginResponse = response;
        _loginDone = true;
    }

    public void onLoginFailed(int errorCode)
    {
        GameHelper.Log("Log in failed(" + errorCode + ").");
        _loginDone = true;
        SetServerError((ErrorCode)errorCode);
    }

    bool _createCharacterDone = false;

    /// <summary>
    /// Only logs the user id, read from the gv singleton, and marks the step done. The response
    /// object itself is not stored here.
    /// </summary>
    public void onCreateCharacter(CreateCharacterResponse response)
    {
        GameHelper.Log("Create character success.\nUserId = " + UniqueComponent<gv>.Instance.My.UserId);
        _createCharacterDone = true;
    }

    public void onCreateCharacterFailed(int errorCode)
    {
        GameHelper.Log("Create character failed(" + errorCode + ").");
        _createCharacterDone = true;
        SetServerError((ErrorCode)errorCode);
    }

    bool _getPartyRankDone = false;

    /// <summary>
    /// Builds a log line for each table entry, with its index and value, then stores the list in
    /// GameData before setting the done flag that the connector polls.
    /// </summary>
    public void onGetPartyRank(List<PartyRank> response)
    {
        string msg = "table size = " + response.Count + "\n";
        int i = 0;
        foreach (PartyRank e in response)
        {
            msg += "table[" + i + "] = " + e.Value + "\n";
            ++i;
        }
        GameHelper.Log("Get party rank success.\n" + msg);
        Director.GameData.PartyRankTable = response;
        _getPartyRankDone = true;
    }

    /// <summary>
    /// Same pattern as the other failure callbacks: the done flag is set so the waiting loop ends,
    /// and the code is recorded through SetServerError.
    /// </summary>
    public void onGetPartyRankFailed(int errorCode)
    {
        GameHelper.Log("Get party rank failed(" + errorCode + ").");
        _getPartyRankDone = true;
        SetServerError((ErrorCode)errorCode);
    }
}
