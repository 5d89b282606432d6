/*
 * A persistent singleton component that holds the game's global state and services behind static
 * properties, each of which reads or writes the one Instance. It stores the reboot reason,
 * deep-link text taken from PlayerPrefs with the codes parsed from its query, frame and fixed-step
 * counters, the real-time interval between frames, a short-lived event request, scene names,
 * GameData, screen and UI sizes, named resource caches, the audio managers and the
 * scene-transition component. Awake creates the caches, registers the inspector shaders and
 * materials, attaches the managers and installs a black fade. Update ticks every cache, LateUpdate
 * advances counters and expires event requests, and Reboot_ resets most of this state.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using Dalledex.Network;

public class Director : SingletonBase<Director>
{
	/// <summary>
	/// Only stored and exposed through RebootReason; none of the code here branches on these
	/// values.
	/// </summary>
	public enum RebootReasons
	{
		None = 0,
		AppUpdate,
		AccountLock,
		Maintenamce,
		DataTakeover,
		FatalError,
	}

	/// <summary>
	/// The TransitionMode setter gives BlackFade and WhiteFade an opaque fade colour; every other
	/// value, None included, gets a fully transparent white fade.
	/// </summary>
	public enum TransitionModes
	{
		None = 0,
		BlackFade,
		WhiteFade,
		Transparent,
		Max,
	}

	public enum EventCategory
	{
		UI = 1,
	}

	private RebootReasons _rebootReason = RebootReasons.None;
	
	/// <summary>
	/// Event number set by RequestEvent; LateUpdate sets it back to 0 once _requestedCount drops
	/// below zero.
	/// </summary>
	private int _requestedEvent = 0;
	private int _requestedCount = 0;
	
	private string _urlScheme = string.Empty;
	
	/// <summary>
	/// Only read, through TimeOutSeconds; nothing here changes it.
	/// </summary>
	private float _timeOutSeconds = 60;
	private bool _isServerSync = true;
	
	/// <summary>
	/// Both counters start at 1 and Reboot_ sets them back to 1, so 0 never appears.
	/// </summary>
	private ulong _fixedCount = 1;
	private ulong _frameCount = 1;
	private double _lastTime = 0;
	/// <summary>
	/// Seconds between the last two LateUpdate calls, not time since start.
	/// </summary>
	private double _realTime = 0;
	
	private string _prevScene = string.Empty;
	private string _thisScene = string.Empty;
	
	private GameData _gameData = new GameData();
	
	/// <summary>
	/// Captured once when the component is created (z is 0) and never refreshed here, so later
	/// resolution or orientation changes are not reflected.
	/// </summary>
	private Vector3 _screenSize = new Vector3(
		(float)Screen.width,
		(float)Screen.height
	);
	
	/// <summary>
	/// One cache per name string below, created in Awake; the typed accessors index this dictionary
	/// directly and throw if a key was removed.
	/// </summary>
	private Dictionary<string, ResourceCache> _resources
		= new Dictionary<string, ResourceCache>();
	/// <summary>
	/// Filled by LockObject; destroyed and emptied by RemoveLockedObjects, which Reboot_ also
	/// calls.
	/// </summary>
	private List<GameObject> _lockedObjects = new List<GameObject>(); 
	
	[SerializeField]
	private AudioClip _bgmTheme;
	/// <summary>
	/// Inspector-assigned; added to the shader and material caches in Awake and again after Reboot_
	/// clears them.
	/// </summary>
	public List<Shader> _shaders = new List<Shader>();
	public List<Material> _materials = new List<Material>();
	
	private MusicManager _musicManager;
	private SoundManager _soundManager;
	private TransitionBase _transitionBase;
	
	private TransitionModes _transitionMode = TransitionModes.None;
	
	private static string MusicString	{ get { return "music"; }	}
	private static string SoundString	{ get { return "sound";	}	}
	
	private static string IconString	{ get { return "icon";	}	}
	private static string TextString	{ get { return "text";	}	}
	private static string EffectString	{ get { return "effect"; }	}
	
	private static string ShaderString	{ get { return "shader"; } }
	private static string MaterialString	{ get { return "material"; } }
	
	private static string TutorialString{ get { return "tutorial";}	}
	private static string StageString	{ get { return "stage";	}	}
	
	public static RebootReasons RebootReason
	{
		get { return Instance._rebootReason;  }
		set { Instance._rebootReason = value; }
	}
	
	/// <summary>
	/// When the field is empty, the value is read from PlayerPrefs and the key is deleted, so each
	/// stored value is picked up only once and then kept in the field. If nothing is stored, every
	/// read queries PlayerPrefs again.
	/// </summary>
	public static string URLScheme
	{
		get {
			if (string.IsNullOrEmpty(Instance._urlScheme)) {
				string key = "URLScheme";
				Instance._urlScheme = PlayerPrefs.GetString(key, string.Empty);
		   		PlayerPrefs.DeleteKey(key);
				if (!string.IsNullOrEmpty(Instance._urlScheme)) {
					GameHelper.Log("URL scheme = " + Instance._urlScheme);
				}
			}
			return Instance._urlScheme; 
		}
		set { Instance._urlScheme = value; }
	}
	
	public static string PreRegistrationCode
	{
		get {
			string url = URLScheme;
			if (string.IsNullOrEmpty(url)) {
				return string.Empty;
			}
			try {
				Uri uri = new Uri(URLScheme);
				string query = uri.Query;
				if (query.StartsWith("?prereg=")) {
					return query.Substring(8);
				}
			} catch (UriFormatException) {}
			return string.Empty;
		}
	}
	
	public static bool HasPreRegistrationCode
	{
		get { return !string.IsNullOrEmpty(PreRegistrationCode); }
	}
	
	/// <summary>
	/// Checks nothing beyond non-emptiness; the same holds for the other IsValid properties.
	/// </summary>
	public static bool IsValidPreRegistrationCode
	{
		get { return HasPreRegistrationCode; }
	}
	
	/// <summary>
	/// Same parsing as PreRegistrationCode, with the 6-character prefix "?code=".
	/// </summary>
	public static string CampaignCode
	{
		get {
			string url = URLScheme;
			if (string.IsNullOrEmpty(url)) {
				return string.Empty;
			}
			try {
				Uri uri = new Uri(URLScheme);
				string query = uri.Query;
				if (query.StartsWith("?code=")) {
					return query.Substring(6);
				}
			} catch (UriFormatException) {}
			return string.Empty;
		}
	}
	
	public static bool HasCampaignCode
	{
		get { return !string.IsNullOrEmpty(CampaignCode); }
	}
	
	public static bool IsValidCampaignCode
	{
		get { return HasCampaignCode; }
	}
	
	/// <summary>
	/// Same parsing, with the 8-character prefix "?invite=".
	/// </summary>
	public static string InviteCode
	{
		get {
			string url = URLScheme;
			if (string.IsNullOrEmpty(url)) {
				return string.Empty;
			}
			try {
				Uri uri = new Uri(URLScheme);
				string query = uri.Query;
				if (query.StartsWith("?invite=")) {
					return query.Substring(8);
				}
			} catch (UriFormatException) {}
			return string.Empty;
		}
	}
	
	public static bool HasInviteCode
	{
		get { return !string.IsNullOrEmpty(InviteCode); }
	}
	
	public static bool IsValidInviteCode
	{
		get { return HasInviteCode; }
	}
	
	public static string AssetBundleRoot {
		get { return GameConfig.Asset_Server_Base_Url; }
	}

	public static float TimeOutSeconds
	{
		get { return Instance._timeOutSeconds; }
	}
	
	public static bool IsServerSync
	{
		get { return Instance._isServerSync; }
		// Re-applies the state to the RegularHttpRequest instance, if there is one, even when the
		// value is unchanged; OnApplicationPause relies on this to resume or keep sleeping.
		set {
			Instance._isServerSync = value;
			RegularHttpRequest httpRequest = UniqueComponent<RegularHttpRequest>.Instance;
			if (httpRequest != null) {
				if (value) httpRequest.resume(false);
				else httpRequest.sleep();
			}
		}
	}
	
	public static ulong FixedCount
	{
		get { return Instance._fixedCount; }
	}
	
	public static ulong FrameCount
	{
		get { return Instance._frameCount; }
	}
	
	public static float FixedDeltaTime
	{
		get { return Time.fixedDeltaTime; }
	}
	
	public static float RealTime
	{
		get { return (float)Instance._realTime; }
	}
	
	public static float DeltaTime
	{
		get { return Time.deltaTime; }
	}
	
	public static float TimeScale
	{
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}
	
	public static int RequestedEvent
	{
		get { return Instance._requestedEvent; }
	}
	
	/// <summary>
	/// Refused while a request is pending. The count of 2 is decremented in each LateUpdate: a
	/// request made in frame N goes to 1, then 0 in frame N+1, and is cleared in LateUpdate of
	/// frame N+2, so RequestedEvent stays visible until then. A new request is accepted once the
	/// count reaches 0.
	/// </summary>
	public static bool RequestEvent(int eventNo)
	{
		if (Instance._requestedCount > 0) return false;
		Instance._requestedEvent = eventNo;
		Instance._requestedCount = 2;
		return true;
	}
	
	public static string PrevScene
	{
		get { return Instance._prevScene; }
		set { Instance._prevScene = value; }
	}
	
	public static string ThisScene
	{
		get { return Instance._thisScene; }
		set { Instance._thisScene = value; }
	}
	
	public static GameData GameData
	{
		get { return Instance._gameData; }
	}
	
	public static bool IsLaunched
	{
		get { return GameData.IsLaunched; }
	}
	
	public static bool IsLoggedIn
	{
		get { return GameData.IsLoggedIn; }
	}
	
	public static Vector3 ScreenSize
	{
		get { return Instance._screenSize; }
	}
	
	public static int ScreenWidth
	{
		get { return (int)ScreenSize.x; }
	}
	
	public static int ScreenHeight
	{
		get { return (int)ScreenSize.y; }
	}
	
	/// <summary>
	/// The three wide branches all return 640, so the result is 640 above aspect 1.49 and 768
	/// otherwise: 1920x1080 (1.78) gives 640, 1024x768 (1.33) gives 768. A zero height with a
	/// nonzero width gives infinity, hence 640.
	/// </summary>
	public static int UIHeight
	{
		get {
			int screenWidth = ScreenWidth;
			int screenHeight = ScreenHeight;
			float aspect = (float)screenWidth / screenHeight;
			if (aspect > 1.76f) {
				return 640;
			} else if (aspect > 1.59f) {
				return 640;
			} else if (aspect > 1.49f) {
				return 640;
			} else {
				return 768;
			}
		}
	}
	
	/// <summary>
	/// Scales the width by the same factor as the height to keep the aspect ratio: 1920x1080 gives
	/// 640/1080 × 1920 = 1137.8, truncated to 1137.
	/// </summary>
	public static int UIWidth
	{
		get {
			float scale = (float)UIHeight / ScreenHeight;
			return (int)(ScreenWidth * scale);
		}
	}
	
	public static Dictionary<string, ResourceCache> Resources
	{
		get { return Instance._resources; }
	}
	
	public static ResourceCache MusicResource
	{
		get { return Instance._resources[MusicString]; }
		// Replaces the cache object stored under the key rather than changing its contents.
		set { Instance._resources[MusicString] = value; }
	}
	
	public static ResourceCache SoundResource
	{
		get { return Instance._resources[SoundString]; }
		set { Instance._resources[SoundString] = value; }
	}

	public static ResourceCache IconResource
	{
		get { return Instance._resources[IconString]; }
	}
	
	public static ResourceCache TextResource
	{
		get { return Instance._resources[TextString]; }
	}
	
	public static ResourceCache EffectResource
	{
		get { return Instance._resources[EffectString]; }
	}
	
	public static ResourceCache ShaderResource
	{
		get { return Instance._resources[ShaderString]; }
	}
	
	public static ResourceCache MaterialResource
	{
		get { return Instance._resources[MaterialString]; }
	}
	
	public static ResourceCache TutorialResource
	{
		get { return Instance._resources[TutorialString]; }
	}
	
	public static ResourceCache StageResource
	{
		get { return Instance._resources[StageString]; }
	}
	
	public static AudioClip ThemeBGM
	{
		get { return Instance._bgmTheme; }
	}
	
	public static MusicManager MusicManager
	{
		get { return Instance._musicManager; }
	}
	
	public static SoundManager SoundManager
	{
		get { return Instance._soundManager; }
	}
	
	public static TransitionBase TransitionBase
	{
		get { return Instance._transitionBase; }
	}
	
	private static TransitionModes TransitionMode
	{
		get { return Instance._transitionMode; }
		// Returns early if the mode is unchanged, so the initial None → None leaves
		// _transitionBase null until Awake sets BlackFade. Otherwise the TransitionBase found on
		// the object is destroyed immediately, so it is gone before the new FadeTransition is
		// added.
		set {
			TransitionModes mode = Instance._transitionMode;
			if (mode == value) return;

			TransitionBase transition = Instance.GetComponent<TransitionBase>();
			if (transition != null) {
				DestroyImmediate(transition);
			}
			
			if (value == TransitionModes.BlackFade) {
				FadeTransition fade = Instance.gameObject.AddComponent<FadeTransition>();
				fade.BaseColor = Color.black;
				Instance._transitionBase = fade;
			}
			else if (value == TransitionModes.WhiteFade) {
				FadeTransition fade = Instance.gameObject.AddComponent<FadeTransition>();
				fade.BaseColor = Color.white;
				Instance._transitionBase = fade;
			}
			else {
				FadeTransition fade = Instance.gameObject.AddComponent<FadeTransition>();
				fade.BaseColor = new Color(1f, 1f, 1f, 0f);
				Instance._transitionBase = fade;
			}
			
			Instance._transitionMode = value;
		}
	}
	
	/// <summary>
	/// The caches must exist before ShaderResource and MaterialResource are read. Managers already
	/// on the object are reused. The transition is set last so LoadLevel always finds a
	/// _transitionBase.
	/// </summary>
	protected override void Awake()
	{
		if (!CheckInstance()) return;
		DontDestroyOnLoad(gameObject);

		AppendResourceCache(MusicString);
		AppendResourceCache(SoundString);
		
		AppendResourceCache(IconString);
		AppendResourceCache(TextString);
		AppendResourceCache(EffectString);
		
		AppendResourceCache(ShaderString);
		AppendResourceCache(MaterialString);
		
		AppendResourceCache(TutorialString);
		AppendResourceCache(StageString);
		
		/* Registration */
		ResourceCache shaderResource = ShaderResource;
		foreach (Shader item in _shaders) {
			shaderResource.AddResource(item);
		}
		ResourceCache materialResource = MaterialResource;
		foreach (Material item in _materials) {
			materialResource.AddResource(item);
		}

		/* BGM管理コンポーネントの追加 */
		if (gameObject.GetComponent<MusicManager>() == null) {
			gameObject.AddComponent<MusicManager>();
		}
		_musicManager = gameObject.GetComponent<MusicManager>();
		
		/* SE管理コンポーネントの追加 */
		if (gameObject.GetComponent<SoundManager>() == null) {
			gameObject.AddComponent<SoundManager>();
		}
		_soundManager = gameObject.GetComponent<SoundManager>();
		
		/* フェードコンポーネントの追加 */
		TransitionMode = TransitionModes.BlackFade;
	}
	
	/// <summary>
	/// Sets the baseline so the first LateUpdate measures from Start instead of from zero.
	/// </summary>
	private void Start()
	{
		_lastTime = Time.realtimeSinceStartup;
		_realTime = 0;
	}
	
	private void FixedUpdate()
	{
		_fixedCount++;
	}
	
	/// <summary>
	/// Ticks every cache, including any added later through AppendResourceCache.
	/// </summary>
	private void Update()
	{
		foreach (ResourceCache resourceCache in _resources.Values) {
			resourceCache.Update();
		}
	}

	private void LateUpdate()
	{
		_frameCount++;

		double currentRealtime = Time.realtimeSinceStartup;
		_realTime = currentRealtime - _lastTime;
		_lastTime = currentRealtime;
		// Clamps a negative interval to 0.
		if (_realTime < 0) {
			_realTime = 0;
		}
		
		_requestedCount--;
		if (_requestedCount < 0) {
			_requestedEvent = 0;
			_requestedCount = 0;
		}
	}
	
	/// <summary>
	/// Pausing puts HTTP sync to sleep without changing IsServerSync. Resuming re-assigns the flag
	/// so sync restarts only if it was on, then reads URLScheme to pick up any link text stored
	/// meanwhile.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {  // Pause
			GameHelper.Log("Director.OnApplicationPause(true) called.");
			
			/* Stop Server Sync */
			RegularHttpRequest httpRequest = UniqueComponent<RegularHttpRequest>.Instance;
			if (httpRequest != null) {
				httpRequest.sleep();
			}
		}
		else {  // Restart
			GameHelper.Log("Director.OnApplicationPause(false) called.→server sync is " + IsServerSync + ".");
			
			/* Check Server Sync */
			IsServerSync = IsServerSync;
			
			/* URL Scheme */
			string value = URLScheme; // Pickup
			GameHelper.Log("URL scheme = " + value);
		}
	}
	
	/// <summary>
	/// Returns null for an unknown key rather than throwing.
	/// </summary>
	public ResourceCache GetResourceCache(string key)
	{
		ResourceCache value = null;
		if (_resources.TryGetValue(key, out value)) {
			return value;
		}
		return null;
	}
	
	public void ClearResourceCache(string key)
	{
		ResourceCache resourceCache = GetResourceCache(key);
		if (resourceCache != null) {
			resourceCache.ClearResources();
		}
	}
	
	/// <summary>
	/// Does nothing if the key exists, so the existing contents are kept.
	/// </summary>
	public void AppendResourceCache(string key)
	{
		ResourceCache resourceCache = GetResourceCache(key);
		if (resourceCache == null) {
			_resources.Add(key, new ResourceCache());
		}
	}
	
	/// <summary>
	/// After removal, the typed accessor for that key throws KeyNotFoundException.
	/// </summary>
	public void RemoveResourceCache(string key)
	{
		ResourceCache resourceCache = GetResourceCache(key);
		if (resourceCache != null) {
			_resources.Remove(key);
		}
	}
	
	public static void Reboot()
	{
		Instance.Reboot_();
	}
	
	/// <summary>
	/// Turns sync back on, resets the counters and GameData, and empties every cache without
	/// removing its key before re-registering shaders and materials. The reboot reason, URL scheme,
	/// scene names, pending event and transition mode are left as they are.
	/// </summary>
	private void Reboot_()
	{
		IsServerSync = true;
		
		_fixedCount = 1;
		_frameCount = 1;
		_lastTime = Time.realtimeSinceStartup;
		_realTime = 0;
		
		_gameData = new GameData();
		
		/* Clear ResourceCaches */
		foreach (string key in _resources.Keys) {
			ClearResourceCache(key);
		}
		ResourceCache shaderResource = ShaderResource;
		foreach (Shader item in _shaders) {
			shaderResource.AddResource(item);
		}
		ResourceCache materialResource = MaterialResource;
		foreach (Material item in _materials) {
			materialResource.AddResource(item);
		}
		
		RemoveLockedObjects();
	}
	
	/// <summary>
	/// The object survives scene loads until RemoveLockedObjects; adding the same object twice
	/// lists it twice.
	/// </summary>
	public static void LockObject(GameObject item)
	{
		DontDestroyOnLoad(item);
		Instance._lockedObjects.Add(item);
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, but the list is emptied at once.
	/// </summary>
	public static void RemoveLockedObjects()
	{
		foreach (GameObject item in Instance._lockedObjects) {
			Destroy(item);
		}
		Instance._lockedObjects.Clear();
	}
	
	public static void SetTransitionMode(TransitionModes mode)
	{
		TransitionMode = mode;
	}
	
	public static void LoadLevel(string nextScene, float transTime = 0.5f, bool wakeUpFlag = true)
	{
		LoadLevel(nextScene, TransitionModes.BlackFade, transTime, wakeUpFlag);
	}
	
	/// <summary>
	/// Fully covers the screen (overAlpha 1) except for None and Transparent, which use 0. The mode
	/// is set first because that may replace the transition component the call then uses.
	/// </summary>
	public static void LoadLevel(string nextScene, TransitionModes mode, float transTime = 0.5f, bool wakeUpFlag = true)
	{
		float overAlpha = 1f;
		if (mode == TransitionModes.None || mode == TransitionModes.Transparent) {
			overAlpha = 0;
		}
		
		SetTransitionMode(mode);
		Instance._transitionBase.LoadLevel(nextScene, transTime, overAlpha, wakeUpFlag);
	}
	
	public static void LoadLevelWithCallback(string nextScene, float transTime = 0.5f, Action callback = null)
	{
		LoadLevelWithCallback(nextScene, TransitionModes.BlackFade, transTime, callback);
	}

	public static void LoadLevelWithCallback(string nextScene, TransitionModes mode, float transTime = 0.5f, Action callback = null)
	{
		float overAlpha = 1f;
		if (mode == TransitionModes.None || mode == TransitionModes.Transparent) {
			overAlpha = 0;
		}
		
		SetTransitionMode(mode);
		Instance._transitionBase.LoadLevelWithCallback(nextScene, transTime, overAlpha, callback);
	}
	
	/// <summary>
	/// The path is lowercased: "Data/A.bin" becomes persistentDataPath + "/data/a.bin".
	/// </summary>
	public static string RelativeToDocumentPath(string path)
	{
		return Application.persistentDataPath + "/" + path.ToLower();
	}
	
	public static string RelativeToDocumentUri(string path)
	{
		// Wraps the document path as a jar:file URI pointing inside its "!/assets/" entry, escaped
		// with Uri.EscapeUriString.
		string url = "jar:file://" + RelativeToDocumentPath(path) + "!/assets/";
		return Uri.EscapeUriString(url);
	}
	
	public static string RelativeToCachePath(string path)
	{
		return Application.temporaryCachePath + "/" + path.ToLower();
	}
	
	/// <summary>
	/// Server base URL plus a fixed "/android/" folder and the lowercased path.
	/// </summary>
	public static string RelativeToAssetBundlePath(string path)
	{
		return AssetBundleRoot + "/android/" + path.ToLower();
	}
	
	public static string RelativeToStreamingAssetsPath(string path)
	{
		// Already ends in "!/assets/", so RelativeToStreamingAssetsUri adds only the jar:file
		// prefix before escaping.
		return Application.dataPath + "/android/" + path.ToLower() + "!/assets/";
	}
	
	public static string RelativeToStreamingAssetsUri(string path)
	{
		string url = "jar:file://" + RelativeToStreamingAssetsPath(path);
		return Uri.EscapeUriString(url);
	}
}
