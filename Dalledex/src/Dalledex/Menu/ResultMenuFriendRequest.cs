/*
 * Runs the friend-request popup on the result screen. Update first polls the shared ResultMenuData
 * until the end-mission response arrives. It then either ends at once when there is no friend to
 * invite, or fills the window's labels and icons from that friend. After that, a mode/subMode
 * state machine advances once per frame through a timed interval, a bounce-in scale with a
 * spotlight effect, the yes/no wait, the network request with one dialog per result code, and a
 * scale-out. Tween callbacks and the button handlers steer the machine by writing subMode or mode,
 * and isEnd tells the owner the popup is finished.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Dalledex.Menu
{
public class ResultMenuFriendRequest : MonoBehaviour, Dalledex.Network.RequestFriendListener.IEventListener {
	/// <summary>
	/// Timer for Interval mode; it reads real time since startup, so Time.timeScale does not affect
	/// the wait.
	/// </summary>
	private CheckTime checkTime = new CheckTime();
	/// <summary>
	/// When set, the response's friend and assistant id are overwritten with fixed test values
	/// before the friend check runs.
	/// </summary>
	[SerializeField] private bool isDummy;
	[SerializeField] private float RMFR_INT_StartWindow;		// フレンド申請UI出現 ウェイトタイム
	/// <summary>
	/// Only displayed: a value of 10 shows as "+10P".
	/// </summary>
	[SerializeField] private int RMFR_FriendPoint;
	[SerializeField] private float RMFR_WindowScaleTime;		// フレンド申請UIスケールアニメーションタイム
	[SerializeField] private GameObject NguiNumberPr;
	[SerializeField] private GameObject _spotShade;
	[SerializeField] private float SpotLightScaleBase;

	private SceneResultMenu resultMenu;   
	private ResultMenuData resultMenuData; 
	private Dalledex.Engine.AssetsController assetsController;
	private int _errorTestCount;
	/// <summary>
	/// Set by the spotlight coroutine; while it is still null, SefSpotLightEnd does nothing.
	/// </summary>
	private Script_SpriteStudio_PartsRoot _spotSSA;
	
	/// <summary>
	/// Stored as an int in mode; ModeNum serves as the final idle state rather than as a count.
	/// </summary>
	enum Mode {
		ModeNone = 0,
		InFriendRequest = 1,	// フレンド申請UIスケールアニメーション
		ButtonWait = 2,			// はい、いいえ選択待機
		FriendResultWait = 3,	// 申請結果待機
		OutFriendRequest = 4,	// フレンド申請UI終了スケールアニメーション
		Interval = 5,
		ModeNum = 6,
	}

	/// <summary>
	/// SubExtra is used only in FriendResultWait, while a result dialog is open.
	/// </summary>
	enum SubMode {
		SubStart = 0,
		SubMain = 1,
		SubEnd = 2,
		SubExtra = 3,
	}

	/// <summary>
	/// How long Interval mode waits and which mode it enters afterward.
	/// </summary>
	struct IntervalTime {
		public float waitTime;
		public int nextMode;
	}

	struct TwTime {
		public float windowScaleTime;
	}
	
	/// <summary>
	/// Held as ints, so the switches below use the raw numbers 0, 1 and 2 for SubStart, SubMain and
	/// SubEnd.
	/// </summary>
	private int mode;
	private int subMode;
	private IntervalTime intervalTime;
	private TwTime twTime;
	private bool isDataLoad;
	private bool _isFriendRequestDone;
	private Dalledex.Model.OtherUser frd;
	/// <summary>
	/// Set inside the request callback. True means the popup closes after the dialog; false means
	/// the request is sent again from SubStart.
	/// </summary>
	private bool _isWarning;
	private bool _isReboot;

	public bool isEnd {
		get;
		set;
	}
	
	public bool IsFriendRequestDone
	{
		get { return _isFriendRequestDone; }
		set { _isFriendRequestDone = value; }
	}

	public Dalledex.Model.OtherUser Friend {
		get {
			return frd;
		}
	}

	private void Awake()
	{
		// Hidden before the first Update so the shade appears only while the spotlight is active.
		_spotShade.SetActive(false);
	}

	// Use this for initialization
	private void Start () {
		isEnd = false;

		mode = (int)Mode.ModeNone;
		twTime.windowScaleTime = RMFR_WindowScaleTime;
		// GetComponent on the parent requires this object to sit directly under the
		// SceneResultMenu.
		resultMenu = transform.parent.GetComponent<SceneResultMenu>();
		assetsController = resultMenu.assetsController;
		resultMenuData = GameObject.Find("ResultMenu").transform.Find("ResultMenuData").GetComponent<ResultMenuData>();
	}

	void setDummyData(Dalledex.Network.EndMissionResponse endMission) {
		endMission.Friend = new Dalledex.Model.OtherUser();
		endMission.Friend.UserId = "808";
		endMission.Friend.Name = "ほげー";
		endMission.Friend.Level = 18;
		endMission.Friend.PartyRank = 19;
		endMission.Friend.PartyRankName = "SS";
		endMission.Friend.FriendMessage = "dummyですがよろしくお願いします!";
		endMission.Friend.LeaderMonsterModelId = "M0001_1_r4";

		endMission.Stage.AssistantId = "1";
	}

	/// <summary>
	/// Enters Interval at SubStart. The start time is taken on the next frame, and each sub-step
	/// costs a frame. For example, setInterval(InFriendRequest, 1.5) switches modes a couple of
	/// frames after 1.5 seconds have passed.
	/// </summary>
	private void setInterval(int _nextMode, float _waitTime) {
		mode = (int)Mode.Interval;
		subMode = (int)SubMode.SubStart;
		intervalTime.waitTime = _waitTime;
		intervalTime.nextMode = _nextMode;
	}

	// Update is called once per frame
	private void Update () {
		// Until the data is loaded, each frame only polls for the response and returns, so the
		// state machine below does not run.
		if (!isDataLoad) {
			if (resultMenuData.endMissionResponse != null) {
				var endMission = resultMenuData.endMissionResponse;

				// debug dummy data
				if (isDummy) {
					setDummyData(endMission);
				}

				// if no crew friend or already friend, dont request friend
				if (endMission.Friend == null || endMission.Friend.UserId == null || string.Compare(endMission.Friend.UserId, string.Empty) == 0 || string.Compare(endMission.Friend.UserId, "0") == 0 || endMission.Friend.IsFriend)
				{
					// No friend, an empty or "0" user id, or an existing friend ends the popup
					// without showing it. isDataLoad stays false, so this check repeats each frame
					// and keeps isEnd true.
					isEnd = true;
					mode = (int)Mode.ModeNum;
					return;
				}

				// request friend
				frd = endMission.Friend;
				GameObject yesText = transform.Find("Window/InviteUpLabel").gameObject;
				yesText.GetComponent<UILabel>().text = frd.Name + GameData.GetLocalizedText("BA_02");

				GameObject fr = transform.Find("Window/FriendBg").gameObject;

				GameObject nameText = fr.transform.Find("NameFont").gameObject;
				nameText.GetComponent<UILabel>().text = frd.Name;

				GameObject rankText = fr.transform.Find("RankNumFont").gameObject;
				rankText.GetComponent<UILabel>().text = frd.Level.ToString();

				GameObject friendPointText = fr.transform.Find("FriendPointNumFont").gameObject;
				friendPointText.GetComponent<UILabel>().text = "+" + RMFR_FriendPoint + "P";

				GameObject partyRank = fr.transform.Find("PartyRank").gameObject;
				string iconName = GameHelper.GetRankIconName((int)frd.PartyRank);
				UISprite partySprite = partyRank.GetComponent<UISprite>();
				UIRect partyRect = partyRank.GetComponent<UIRect>();
				// The position is saved and restored around SetRect, so the rank sprite takes its
				// atlas size without moving.
				Vector3 posCache = partyRect.transform.localPosition;
				partySprite.spriteName = iconName;
				// When the icon is missing from the atlas, the error is only logged and the rect
				// keeps its current size.
				if (partySprite.GetAtlasSprite() == null)
				{
					GameHelper.Error(iconName + " not found");
				}
				else
				{
					partyRect.SetRect(0, 0, partySprite.GetAtlasSprite().width, partySprite.GetAtlasSprite().height);
					partyRect.transform.localPosition = posCache;
				}
				
				GameObject messText = fr.transform.Find("MessFont").gameObject;
				messText.GetComponent<UILabel>().text = frd.Message;

				GameObject icon = fr.transform.Find("FriendIcon").GetComponent<UISprite>().gameObject;
				setCharIcon(icon.GetComponent<UISprite>(), frd.LeaderMonsterModelId);

				GameObject Num_icon = fr.transform.Find("FriendIcon").gameObject;
				GameObject Num_icon_icon = Num_icon.transform.FindChild("Level").gameObject;
				GameObject Num_icon_Num = Num_icon.transform.FindChild("LevelNum").gameObject;
				setCharLevel(Num_icon_icon, Num_icon_Num, frd);
				
				isDataLoad = true;
				// Loading ends by scheduling the window to open after RMFR_INT_StartWindow
				// seconds.
				setInterval((int)Mode.InFriendRequest, RMFR_INT_StartWindow);
			}
			return;
		}

		switch((Mode)mode) {
		case Mode.Interval:
			switch(subMode) {
			case 0:
				checkTime.SetStart();
				subMode += 1;
				break;
			
			case 1:
				// Sub-step 1 repeats until the wait has elapsed; sub-step 2 then switches to the
				// stored mode.
				if (checkTime.Check(intervalTime.waitTime)) {
					subMode += 1;
				}
				break;
			
			case 2:
				mode = intervalTime.nextMode;
				subMode = (int)SubMode.SubStart;
				break;
			}
			break;

		case Mode.InFriendRequest: {
			switch(subMode) {
			case 0:
				{
					// windowScaleInEnd writes SubEnd when the tween finishes. Until then, case 1
					// idles; once it does, case 2 moves on to ButtonWait.
					TweenScale ts = TweenScale.Begin(gameObject, twTime.windowScaleTime, Vector3.one);
					ts.method = UITweener.Method.BounceIn;
					EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(windowScaleInEnd));
					SefSpotLightStart();
					subMode += 1;
				}
				break;
			
			case 1:
				break;
			
			case 2:
				mode = (int)Mode.ButtonWait;
				subMode = (int)SubMode.SubStart;
				break;
			}
			break;
		}

		case Mode.ButtonWait: {
			switch(subMode) {
			// The Yes/No handlers change mode directly; this branch acts only if subMode reaches
			// SubEnd while in ButtonWait.
			case (int)SubMode.SubEnd:
				mode = (int)Mode.OutFriendRequest;
				subMode = (int)SubMode.SubStart;
				break;
			}
			break;
		}

		case Mode.FriendResultWait: {
			switch(subMode) {
			case 0:
				// subMode advances before the coroutine starts, so the request is sent once. Case
				// 1 then idles until the callback writes SubExtra.
				subMode += 1;
				_isWarning = false;
				// Every result code opens a dialog, and only the default branch leaves _isWarning
				// false.
				StartCoroutine(resultMenu.coroutineRequestFriend((r) => {
				GameHelper.Log("ResultCoroutine:"+r);
				switch(r) {
				case Dalledex.Network.ErrorCode.Error_None:
					GameHelper.Log("Error_None");
					_isWarning = true;
					subMode = (int)SubMode.SubExtra;
					resultMenu.setDialog("FriendSendRequest", null, false);
					break;

				case Dalledex.Network.ErrorCode.Error_User_Not_Exist:
					GameHelper.Log("Error_User_Not_Exist");
					_isWarning = true;
					subMode = (int)SubMode.SubExtra;
					resultMenu.setDialog("FriendNotFound", null, true);
					break;

				case Dalledex.Network.ErrorCode.Error_It_Is_Already_Friends:
					_isWarning = true;
					subMode = (int)SubMode.SubExtra;
					resultMenu.setDialog("ShakeFriendAlready", null, false);
					break;
				
				case Dalledex.Network.ErrorCode.Error_Friends_Of_The_Opponent_Is_Full:
					_isWarning = true;
					subMode = (int)SubMode.SubExtra;
					resultMenu.setDialog("ShakeFriendPartnerMax", null, false);
					break;
				
				case Dalledex.Network.ErrorCode.Error_Friend_Of_His_Is_Full:
					_isWarning = true;
					subMode = (int)SubMode.SubExtra;
					resultMenu.setDialog("ShakeFriendMyMax", null, false);
					break;
					
				case Dalledex.Network.ErrorCode.Error_Friend_Request_To_The_Opponent_Is_Full:
					_isWarning = true;
					subMode = (int)SubMode.SubExtra;
					resultMenu.setDialog("FriendMaxRequestFailure", null, false);
					break;
				
				default:
					_isWarning = false;
					subMode = (int)SubMode.SubExtra;
					// Unlisted codes show a generic dialog with a null key; once it closes, the
					// request is retried from SubStart.
					resultMenu.setDialog(null, null, true);
					break;
				}
				}));
				break;
			
			case 1:
				// 待機時間があるならここで待機させる
				break;
			
			case (int)SubMode.SubExtra:
				// Nothing advances while the result menu reports a dialog is showing.
				if (!resultMenu.IsDialogNow)
				{
					if (_isWarning)
					{
						subMode = (int)SubMode.SubEnd;
					} else {
						subMode = (int)SubMode.SubStart;
					}
				}
				break;
			
			case (int)SubMode.SubEnd:
				// friendInviteNo also reaches this branch directly, skipping the request.
				mode = (int)Mode.OutFriendRequest;
				subMode = (int)SubMode.SubStart;
				break;
			}
			break;
		}

		case Mode.OutFriendRequest: {
			switch(subMode) {
			case 0:
				{
					// The held spotlight is released before the window shrinks to zero;
					// windowScaleOutEnd then writes SubEnd.
					SefSpotLightEnd();
					TweenScale ts = TweenScale.Begin(gameObject, twTime.windowScaleTime, Vector3.zero);
					EventDelegate.Set(ts.onFinished, new EventDelegate.Callback(windowScaleOutEnd));
					subMode += 1;
				}
				break;
			
			case 1:
				break;
			
			case 2:
				{
					_spotShade.SetActive(false);
					// Undoes the sorting order of 5 set in SefSpotLightStart.
					getFriendImageObject().renderer.sortingOrder = 0;
					
					isEnd = true;
					mode = (int)Mode.ModeNum;
				}
				break;
			}
			break;
		}

		case Mode.ModeNum:
			break;
		}
	}

	// キャラアイコン設定
	private void setCharIcon(UISprite _ciSpr, string _mId) {

		// If no atlas exists for the model id, the error is logged and the sprite is left
		// unchanged.
		GameObject atlasObj = GameHelper.GetMonsetrIconAtlas(_mId);
		if (atlasObj == null)
		{
			GameHelper.Error(_mId + " not found");
			return;
		}

		_ciSpr.atlas = atlasObj.GetComponent<UIAtlas>();
		_ciSpr.spriteName = GameHelper.GenerateMonsterIconName(_mId, true);

		// UIButtonが割り当てられてたら、コンポーネントの差し替え忘れ防止
		UIButton _button = _ciSpr.gameObject.GetComponent<UIButton>();
		// Keeps all three button states on the new sprite, so pressing or hovering does not bring
		// back the old icon.
		if(_button != null)
		{
			_button.normalSprite = _ciSpr.spriteName;
			_button.hoverSprite = _ciSpr.spriteName;
			_button.pressedSprite = _ciSpr.spriteName;
		}
	}

	// レベル設定
	private void setCharLevel(GameObject icon, GameObject icon2, Dalledex.Model.OtherUser frd){
		// icon is the "Lv" sprite and icon2 holds the number. Below max level, the label is placed
		// from the number's end: a NumEndPos.x of 20 with icon2 at x 30 puts it at 50 - 17 = 33.
		// At max or above, the wider max sprite goes to x 16 and the number is hidden.
		NguiSimpleNumber nsimpNumber = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
		UISprite iconLevelSprite = icon.GetComponent<UISprite>();

		if( frd.LeaderLevel < frd.LeaderMaxLevel){
			// 通常表示
			iconLevelSprite.spriteName = "icon_lv";
			iconLevelSprite.width = 35;
			nsimpNumber.Value = (int)frd.LeaderLevel;
			nsimpNumber.UpdateNum();
			Vector3 endPos = nsimpNumber.NumEndPos;
			Vector3 pos   = icon2.transform.localPosition;
			endPos.x += pos.x;
			icon.transform.localPosition = new Vector3(endPos.x-17, -39, 1);
			icon2.SetActive( true );
			}
		else{
			// Maxの表示
			iconLevelSprite.spriteName = "icon_lvmax";
			iconLevelSprite.width = 60;
			icon.transform.localPosition = new Vector3( 16, -39, 1);
			icon2.SetActive( false );
		}
	}


	private void windowScaleInEnd() {
		// Setting SubEnd is what lets the idle case 1 of the current animation mode advance.
		subMode = (int)SubMode.SubEnd;
	}

	private void windowScaleOutEnd() {
		subMode = (int)SubMode.SubEnd;
	}

	public void friendInviteYes() {
		// Ignored outside ButtonWait, so taps during the animations or repeated taps have no
		// effect.
		if ((Mode)mode != Mode.ButtonWait) return;
		mode = (int)Mode.FriendResultWait;
		subMode = (int)SubMode.SubStart;
		Director.SoundManager.Play("SE_button_select");
	}

	public void friendInviteNo() {
		if ((Mode)mode != Mode.ButtonWait) return;
		mode = (int)Mode.FriendResultWait;
		// Jumping straight to SubEnd leads to the scale-out without sending any request.
		subMode = (int)SubMode.SubEnd;
		Director.SoundManager.Play("SE_button_cancel");
	}

	// フレンド申請成功のコールバック
	public void onRequestFriend(Dalledex.Network.RequestFriendResponse response)
	{
		// Only flags success and logs; it does not move the state machine.
		_isFriendRequestDone = true;
		GameHelper.Log("FriendRequest success");
	}
	
	// フレンド申請失敗時のコールバック
	public void onRequestFriendFailed(int errorCode)
	{
		GameHelper.Log("FriendRequest failed : " + errorCode);
		// Hands the failure code to the result menu's server-error handling.
		resultMenu.SetServerError((Dalledex.Network.ErrorCode)errorCode);
	}

	private GameObject getFriendImageObject() {
		GameObject friendObj = getFriendObject();
		if (friendObj == null)
		{
			GameHelper.Error("FriendObject not found");
			return null;
		}

		GameObject friendImgObj = friendObj.transform.Find("Offset/Image").gameObject;
		return friendImgObj;
	}

	private GameObject getFriendObject() {
		return resultMenuData.FriendObject;
	}

	private void SefSpotLightStart()
	{
		// StartCoroutine runs the coroutine up to its first yield, so the effect is created before
		// the shade is shown. Sorting order 5 lifts the friend image above the shade.
		StartCoroutine(SefSpotLightCoroutine_());
		_spotShade.SetActive(true);
		getFriendImageObject().renderer.sortingOrder = 5;
	}

	private IEnumerator SefSpotLightCoroutine_()
	{
		// Needs the Wave00 stage object, its E06 descendant and the friend object. If any is
		// missing, the error is logged and the coroutine ends, leaving _spotSSA null.
		GameObject waveObj = resultMenu.StageObjects.Find(item => item.name == "Wave00");
		if (waveObj == null)
		{
			GameHelper.Error("Wave00 not found");
			yield break;
		}
		GameObjects waveObjects = GameHelper.CollectGameObjects(waveObj);
		GameObject fObj = waveObjects.Find(item => item.name == "E06");
		if (fObj == null)
		{
			GameHelper.Error("E06 not found");
			yield break;
		}
		GameObject frdObj = getFriendObject();
		if (frdObj == null)
		{
			GameHelper.Error("FriendObject not found");
			yield break;
		}
		
		float spscale = 0.01f;
		
		string sefstr = "sef_br_spotlight";
		SojournSSA sef = SojournSSA.Factory(assetsController, sefstr, null, true);
		if (sef == null)
		{
			GameHelper.Error(sefstr + " not found");
			yield break;
		}
		sef.PlayTimes = 1;
		sef.transform.parent = frdObj.transform;
		sef.Layer = GameHelper.FieldLayer;
		// The effect is parented to the friend object, centred on it at 0.01 scale.
		sef.transform.localScale = Vector3.one * spscale;
		sef.transform.localPosition = Vector3.zero;
		sef.SSView.OffsetDrawQueue = 200;
		_spotSSA = sef.SSRoot;
		
		// After one frame, waits until the animation reaches frame 10, then pauses it so the
		// spotlight stays open while the window is up.
		yield return null;
		
		while (_spotSSA.FrameNoNow < 10)
		{
			yield return null;
		}
		
		_spotSSA.AnimationPause(true);
	}
	
	private void SefSpotLightEnd()
	{
		if (_spotSSA == null) return;
		// Calls AnimationPlay again on the paused spotlight to resume it, with the arguments
		// exactly as given.
		_spotSSA.AnimationPlay(-1, 1, 20, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
		                      String.Empty, int.MinValue, String.Empty, int.MaxValue);
	}

	/// <summary>
	/// Check returns true once at least ct seconds of real time have passed since SetStart: a start
	/// at 10.0 with ct 1.5 gives true from 11.5 on. Called before SetStart, it measures from 0.
	/// </summary>
	private class CheckTime {
		private float StartTime {
			set;
			get;
		}

		public void SetStart() {
			StartTime = Time.realtimeSinceStartup;
		}

		public bool Check(float ct) {
			if ((Time.realtimeSinceStartup - StartTime) >= ct) return true;
			return false;
		}
	}
}
}
