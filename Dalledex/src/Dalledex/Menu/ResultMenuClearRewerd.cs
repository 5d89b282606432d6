/*
 * Runs the clear-reward window of the result screen as a per-frame state machine in Update. It
 * first waits for the mission-end response, then fills the labels, challenge rows and drop slots
 * once. After that it steps through a camera zoom, the window scaling in, the experience bar (with
 * level-ups), a level-up dialog, challenge rows sliding in, bonus coins, drop effects,
 * first-monster presentation and the OK button, then scales out and sets isEnd. Each phase is a
 * Mode value paired with a SubMode start/main/end step, and setInterval inserts a timed wait
 * before any phase. Tween callbacks, coroutines and public methods also move mode or subMode, and
 * a click or touch sets _isSkip so that several phases jump to their final state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalledex.Battle;
using Dalledex.Engine;
using Dalledex.Model;
using Dalledex.Network;

namespace Dalledex.Menu
{
/// <summary>
/// Start reads assetsController, sef_end and FieldCamera from a SceneResultMenu on the parent
/// object, and it looks up a scene object named ResultMenu, so both must exist before the first
/// frame.
/// </summary>
public class ResultMenuClearRewerd : MonoBehaviour
{
  /// <summary>
  /// Used for the stage object moved during the zoom, the level-up dialog and the first-monster
  /// presentation; Start reads its other references from the parent's component instead.
  /// </summary>
  [SerializeField]
    private SceneResultMenu sceneResultMenu;
    /// <summary>
    /// When true, Update replaces the received response's result, challenges, items and monsters
    /// with fixed test values before setting anything up.
    /// </summary>
    [SerializeField]
	private bool isDummy;
    /// <summary>
    /// When true, only the monster list is replaced, with six test monsters, after any isDummy
    /// replacement.
    /// </summary>
    [SerializeField]
	private bool isDummyMons;
    /// <summary>
    /// The RMCR_INT_ values are waits in seconds handed to setInterval between phases; StartWindow
    /// is the wait before the camera effect, and ExpAdd is used both after that effect and after
    /// the window has scaled in.
    /// </summary>
    [SerializeField]
	private float RMCR_INT_StartWindow;
    [SerializeField]
	private float RMCR_INT_ExpAdd;
    [SerializeField]
	private float RMCR_INT_ChallengeIn;
    [SerializeField]
	private float RMCR_INT_BonusCoinAdd;
    [SerializeField]
	private float RMCR_INT_ChallengePerfect;
    [SerializeField]
	private float RMCR_INT_DropSet;
    [SerializeField]
	private float RMCR_INT_OkButton;
    [SerializeField]
	private float RMCR_INT_FirstMonster;
    [SerializeField]
	private float RMCR_INT_LvUpDialog;
    /// <summary>
    /// Seconds for a full bar; each fill lasts the filled fraction times this value, so going from
    /// 0.25 to 0.75 with a speed of 2 takes 1 second.
    /// </summary>
    [SerializeField]
	private float RMCR_ExpBarSpeed;
    /// <summary>
    /// Duration of the window scale in and out; the fade-out at the end uses half of it.
    /// </summary>
    [SerializeField]
	private float RMCR_WindowScaleTime;
    /// <summary>
    /// Wait between starting one row's slide and the next, measured from the previous start.
    /// </summary>
    [SerializeField]
	private float RMCR_ChallengeInInterval;
    /// <summary>
    /// Duration of each challenge row's slide into place.
    /// </summary>
    [SerializeField]
	private float RMCR_ChallengeInTime;
    /// <summary>
    /// Duration of the "+coin" label floating up 60 units and fading out.
    /// </summary>
    [SerializeField]
	private float RMCR_AddBonusCoinUpTime;
    /// <summary>
    /// Wait after each cleared challenge's coin before looking for the next cleared one.
    /// </summary>
    [SerializeField]
	private float RMCR_AddBonusCoinInterval;
    /// <summary>
    /// Wait before each monster's drop effect starts.
    /// </summary>
    [SerializeField]
	private float RMCR_DropSetTime;
    [SerializeField]
	private float RMCR_OkButtonOnTime;
    /// <summary>
    /// Final local position of the first challenge row; row i ends at ChallengeY minus i row
    /// heights and starts its slide at ChallengeX minus the row width minus 100.
    /// </summary>
    [SerializeField]
	private int ChallengeX;
    [SerializeField]
	private int ChallengeY;
    /// <summary>
    /// Instantiated once per shown challenge; the code looks up its UISprite and its children
    /// ChallengeTxt, AddNum and ChallengeStar.
    /// </summary>
    [SerializeField]
	private GameObject ChallengePr;
    /// <summary>
    /// Placeholder added under each monster drop slot and tinted by element; it is hidden once the
    /// real monster icon is shown.
    /// </summary>
    [SerializeField]
	private GameObject dummyDropMons;
    [SerializeField]
	private GameObject dummyDropItem;
    /// <summary>
    /// Orthographic size the field camera reaches at frame 27 of the end effect, interpolated from
    /// the size captured in Start.
    /// </summary>
    [SerializeField]
	private float EndCameraSize;
	/// <summary>
	/// Captured in Start before any change, so it is the origin of the interpolation.
	/// </summary>
	private float StartCameraSize;
    /// <summary>
    /// Stage local y reached at frame 27 of the end effect, interpolated from the y captured in
    /// Start.
    /// </summary>
    [SerializeField]
	private float EndStagePosY;
	private float StartStagePosY;

        /// <summary>
        /// False from Start and true on every frame once the state machine reaches ModeNum after
        /// the scale-out.
        /// </summary>
        public bool isEnd {get;set;}

        void Awake()
                {
				}
	
	private ResultMenuData resultMenuData;
	private AssetsController assetsController;
	private UILabel rank;
	private GameObject expBaseObj;
	private GameObject expBarObj;
	private GameObject expBarYObj;
	private UILabel rewerdExp;
	private UILabel breakDownExp;
	private UILabel fewExp;
	private UILabel rewerdCoin;
	private UILabel bonusCoin;
	private GameObject challengeArea;
	private GameObject dropArea;
	/// <summary>
	/// Parallel to clearChallenge: index i in both lists refers to the same challenge.
	/// </summary>
	private List<GameObject> challengeObj = new List<GameObject>();
	/// <summary>
	/// Index i matches GetMonster[i]; creation stops once dropMaxNum placeholders exist.
	/// </summary>
	private List<GameObject> dropObj = new List<GameObject>();
	/// <summary>
	/// Taken from the first row's sprite and used to space and place every row.
	/// </summary>
	private int challengeObjHeight;
	private int challengeObjWidth;
	// ドロップ画像の現状の最大数。6を超えると同じ画像が重なって出る
	private int dropMaxNum=6;
	/// <summary>
	/// The response's challenges without those of type None, in their original order.
	/// </summary>
	private List<ClearChallengeInfo> clearChallenge = new List<ClearChallengeInfo>();
	/// <summary>
	/// Cursor shared by ChallengeIn and AddBonusCoin; ChallengeIn resets it to 0 when it finishes,
	/// so AddBonusCoin scans from the first row again.
	/// </summary>
	private int challengeWaitNo;
	private int challengeActNo;
	/// <summary>
	/// Running total shown while coins are added one challenge at a time.
	/// </summary>
	private long bonusCoinNum;
	/// <summary>
	/// Index of the monster currently being presented; DropSetEnd advances it for ordinary monsters
	/// and GetFirstMonster advances it for first ones.
	/// </summary>
	private int dropSetNum;
	/// <summary>
	/// End effect from the scene; its current frame drives the camera zoom and the stage move in
	/// the SEF phase.
	/// </summary>
	private SojournSSA sefEnd;
	private Camera fieldCamera;
	/// <summary>
	/// Null until Update finds the response; every phase reads it afterwards.
	/// </summary>
	private EndMissionResponse endMission;
	/// <summary>
	/// While true, the end of Update plays the count-up sound on each frame once the sound manager
	/// is ready.
	/// </summary>
	private bool isSeCountUp;
/// <summary>
/// Holds a Mode value as an int; setInterval, the phases and the callbacks all write it.
/// </summary>
private int mode;
/// <summary>
/// Holds a SubMode value; window, OK-button and dialog callbacks set it to SubEnd from outside
/// Update.
/// </summary>
private int subMode;
/// <summary>
/// Order of the phases as the state machine mostly visits them; ModeNum is the terminal state that
/// sets isEnd, and Interval is the timed wait set up by setInterval.
/// </summary>
private enum Mode{
    SEF=0,
	InClearRewerd,
	ExpAdd,
	LvUpDialogWait,
	LvUpDialog,
	ChallengeIn,
	AddBonusCoin,
	ChallengePerfect,
	DropSet,
	DropSetWait,
	DropSetEnd,
	GetFirstMonster,
	OkButtonOn,
	OkButtonWait,
	OutClearRewerd,
    Interval,
	ModeNum
};
private enum SubMode{
    SubStart=0,
    SubMain,
    SubEnd
};
    /// <summary>
    /// Stopwatch on Time.realtimeSinceStartup, so waits ignore Time.timeScale. SetStart records the
    /// current time, Check(ct) is true once at least ct seconds have passed, and GetProg returns
    /// the seconds elapsed. One instance is shared by every phase, so each phase restarts it before
    /// use.
    /// </summary>
    private class CheckTime {
                public CheckTime() { }
                private float StartTime { get; set; }
                public void SetStart() { StartTime=Time.realtimeSinceStartup; }
                public bool Check( float ct )
                {	bool result=false;
                    if( Time.realtimeSinceStartup - StartTime >= ct )
                    {	result=true; }
                    return result;
                }
                public float GetProg() {
                        return  (Time.realtimeSinceStartup - StartTime);
                }
    }
	private CheckTime checkTime=new CheckTime();
    /// <summary>
    /// Time to wait in Interval mode and the Mode value to enter afterwards.
    /// </summary>
    private struct IntervalTime {
				public float waitTime;
				public int nextMode;
    }
	private IntervalTime intervalTime;

		/// <summary>
		/// Copies of the inspector timings, taken in Start.
		/// </summary>
		private struct TwTime{
			public float windowScaleTime;
    		public float expBarSpeed;
			public float challengeInInterval;
			public float challengeInTime;
			public float addBonusCoinUpTime;
			public float addBonusCoinInterval;
			public float dropSetTime;
			public float okButtonOnTime;
		}
	private TwTime twTime;
	/// <summary>
	/// False until the response has been processed; Update returns early on every frame before that
	/// and on the frame that processes it.
	/// </summary>
	private bool isDataLoad;
	/// <summary>
	/// Gauge state for the level being shown. startExp, endExp and nextExp count from the start of
	/// that level, and the rates are fractions of nextExp. upLevel is the number of levels gained;
	/// nowUpLevel is how many have been animated.
	/// </summary>
	private struct ExpAddData {
		public long upLevel;
		public long nowUpLevel;
		public float beforeRate;
		public float afterRate;
		public long startExp;
		public long nextExp;
		public long endExp;
		public float upTime;
	    public bool isEnd;
	}
	private ExpAddData expAddData;
	/// <summary>
	/// True from SefRankUpStart until the rank-up effect's exit callback runs; LvUpDialogWait does
	/// not move on while it is set.
	/// </summary>
	private bool _isRankUpSSA;
	/// <summary>
	/// Handed to sceneResultMenu.setFirstMonster: holds one monster in the normal flow, or every
	/// remaining first monster, in slot order, after a skip.
	/// </summary>
	private List<Monster> reserveFirstMonsters=new List<Monster>();
	/// <summary>
	/// Latest drop effect. While it is not null, taps are not read as skip; Unity's null comparison
	/// treats a destroyed object as null, so taps count again once it is destroyed.
	/// </summary>
	private SojournSSA dropSef;
	private Script_SpriteStudio_PartsRoot dropSsa;
		/// <summary>
		/// Set by a tap at the end of Update and acted on the next frame. It is cleared on entering
		/// SEF, InClearRewerd, LvUpDialogWait and LvUpDialog, and after a skipped rank-up.
		/// Otherwise it stays set, so the phases that follow skip as well.
		/// </summary>
		private bool _isSkip;
	/// <summary>
	/// Bar-fill tween started in ExpAdd's first step; it is destroyed on skip.
	/// </summary>
	private TweenScale _expTws;
	/// <summary>
	/// Only the most recent row's slide tween; it is destroyed on skip.
	/// </summary>
	private TweenPosition _clgTwp;

	/// <summary>
	/// Index of the first monster not yet presented when a skip hit DropSet; SetNewMonsterOn and
	/// SetNewMonsterOff scan from it.
	/// </summary>
	private int _startDrop;
        
                /// <summary>
                /// Starts by scheduling the SEF phase, copies the timings and resolves every UI
                /// object by a fixed hierarchy path. Renaming any of those objects makes Find
                /// return null and throws here.
                /// </summary>
                void Start ()
                {
					isEnd=false;
                    // Mode value 0 is SEF, so the camera effect begins after RMCR_INT_StartWindow
                    // seconds.
                    setInterval( 0, RMCR_INT_StartWindow );
		    twTime.windowScaleTime=RMCR_WindowScaleTime;
		    twTime.expBarSpeed=RMCR_ExpBarSpeed;
		    twTime.challengeInInterval=RMCR_ChallengeInInterval;
		    twTime.challengeInTime=RMCR_ChallengeInTime;
		    twTime.addBonusCoinUpTime=RMCR_AddBonusCoinUpTime;
		    twTime.addBonusCoinInterval=RMCR_AddBonusCoinInterval;
		    twTime.dropSetTime=RMCR_DropSetTime;
		    twTime.okButtonOnTime=RMCR_OkButtonOnTime;
				
		resultMenuData =GameObject.Find("ResultMenu").transform.Find("ResultMenuData").GetComponent<ResultMenuData>();
		assetsController=gameObject.transform.parent.GetComponent<SceneResultMenu>().assetsController;
		rank=gameObject.transform.Find("MainWindow/RewerdArea/RankBase/RankNum").GetComponent<UILabel>();
		expBaseObj=gameObject.transform.Find("MainWindow/RewerdArea/ExpGauge/ExpBase").gameObject;
		expBarObj=gameObject.transform.Find("MainWindow/RewerdArea/ExpGauge/ExpBar").gameObject;
		expBarYObj=gameObject.transform.Find("MainWindow/RewerdArea/ExpGauge/ExpBarY").gameObject;
		rewerdExp=gameObject.transform.Find("MainWindow/RewerdArea/RewerdExpNum").GetComponent<UILabel>();
		breakDownExp=gameObject.transform.Find("MainWindow/RewerdArea/ExpGauge/ExpBreakeDownNum").GetComponent<UILabel>();
		fewExp=gameObject.transform.Find("MainWindow/RewerdArea/ExpGauge/ExpFewNum").GetComponent<UILabel>();
		rewerdCoin=gameObject.transform.Find("MainWindow/RewerdArea/GetCoin/GetCoinNum").GetComponent<UILabel>();
		bonusCoin=gameObject.transform.Find("MainWindow/RewerdArea/BonusCoin/BonusCoinNum").GetComponent<UILabel>();
		challengeArea=gameObject.transform.Find("MainWindow/RewerdArea/ChallengeArea").gameObject;
		dropArea=gameObject.transform.Find("MainWindow/DropArea").gameObject;
		sefEnd=gameObject.transform.parent.GetComponent<SceneResultMenu>().sef_end;
		fieldCamera=gameObject.transform.parent.GetComponent<SceneResultMenu>().FieldCamera;
		// Stored before SEF changes the camera or stage, so both are interpolation origins.
		StartCameraSize=fieldCamera.orthographicSize;
			StartStagePosY=sceneResultMenu.StageObject.transform.localPosition.y;
		}// void Start ()

		/// <summary>
		/// Fixed test response: level 5 with no experience gained, five challenges of types 1 to 5
		/// (the last three cleared, the last with count 10), two items named Item, then six test
		/// monsters via SetDummyMons.
		/// </summary>
		private void setDummyData(){
			ResultInfo res=new ResultInfo();
			res.BeforeLevel=5;
			res.AfterLevel=5;
			res.BeforeExperience=120;
			res.AfterExperience=120;
			endMission.Result=res;
			endMission.LevelExperiences=
				new long[]
				{   0  };
			// Writes the shared player's NextExperience, so nextExp becomes 0 - 0 and Update shows
			// the bar full: beforeRate and afterRate are both 1 with startExp 120.
			UniqueComponent<gv>.Instance.My.NextExperience=0;

			ClearChallengeInfo[] info=new ClearChallengeInfo[5];
				for(int i=0;i<info.Length;i++)
				{
					info[i]=new ClearChallengeInfo();
				}
				info[0].ClearChallenge=false;info[1].ClearChallenge=false;
				info[2].ClearChallenge=true;info[3].ClearChallenge=true;info[4].ClearChallenge=true;
				info[0].ChallengeType=1;
				info[1].ChallengeType=2;info[2].ChallengeType=3;info[3].ChallengeType=4;info[4].ChallengeType=5;
				info[4].ChallengeNum=10;
				endMission.ClearChallenge=info;

			Item[] items = new Item[2];
				for(int i=0;i<items.Length;i++)
				{
					items[i]=new Item();
					items[i].Name="Item";
				}
			endMission.GetItem=items;
		SetDummyMons();
	}// void setDummyData()
	/// <summary>
	/// Six monsters with ids "1" to "6", all marked first, so the duplicate-id pass keeps all six
	/// as first monsters; all six are presented through the first-monster flow.
	/// </summary>
	private void SetDummyMons(){
	Monster[] mInfo=new Monster[6];
				for(int i=0;i<mInfo.Length;i++)
				{	mInfo[i]=new Monster();
					mInfo[i].MonsterModelId="M0001_1_r4";
                                	mInfo[i].Element=0;
				}
				mInfo[0].Name="M0012_5_r2";mInfo[1].Name="M0012_5_r2";mInfo[2].Name="M0012_5_r2";
				mInfo[0].MonsterModelId="M0012_5_r2";mInfo[1].MonsterModelId="M0012_5_r2";mInfo[2].MonsterModelId="M0012_5_r2";
				mInfo[0].MonsterId=(1+"");mInfo[1].MonsterId=(2+"");mInfo[2].MonsterId=(3+"");   // モンスターIDは1から開始
				mInfo[0].IsFirst=true;
				mInfo[1].IsFirst=true;
				mInfo[2].IsFirst=true;
				mInfo[3].Name="M0012_5_r2";mInfo[4].Name="M0012_5_r2";mInfo[5].Name="M0012_5_r2";
				mInfo[3].MonsterModelId="M0012_5_r2";mInfo[4].MonsterModelId="M0012_5_r2";mInfo[5].MonsterModelId="M0012_5_r2";
				mInfo[3].MonsterId=(4+"");mInfo[4].MonsterId=(5+"");mInfo[5].MonsterId=(6+"");
				mInfo[3].IsFirst=true;
				mInfo[4].IsFirst=true;
				mInfo[5].IsFirst=true;
			endMission.GetMonster=mInfo;
		}

	/// <summary>
	/// Any phase can be reached through this wait. Interval's first step starts the timer on the
	/// next Update, its main step waits until waitTime passes or a skip is set, and its end step
	/// enters nextMode at SubStart.
	/// </summary>
	private void setInterval( int _nextMode, float _waitTime )
		{
		mode=(int)Mode.Interval;
		subMode=(int)SubMode.SubStart;
		intervalTime.waitTime=_waitTime;
		intervalTime.nextMode=_nextMode;
	}

                /// <summary>
                /// Runs one step of the current phase per frame, then plays the count-up sound if
                /// needed and reads a tap as skip unless drops are being presented.
                /// </summary>
                void Update ()
        {
		// Setup runs only once, on the first frame the response is present, and that frame ends
		// with the return below.
		if(!isDataLoad){
			if(resultMenuData.endMissionResponse!=null){
				endMission=resultMenuData.endMissionResponse;
				if(isDummy){
					setDummyData();
				}
				if(isDummyMons){
					SetDummyMons();
				}
		ResultInfo result=endMission.Result;
		expAddData.isEnd=false;
		expAddData.nowUpLevel=0;
		// LevelExperiences is read as cumulative experience at the start of each level, with index
		// 0 as the starting level. For example, with [100,250], BeforeExperience 160 and one level
		// gained: startExp 60, nextExp 150, endExp 150, so beforeRate is 0.4 and afterRate is 1.
		expAddData.upLevel=result.AfterLevel-result.BeforeLevel;
		expAddData.startExp=result.BeforeExperience-endMission.LevelExperiences[0];
		// Without a level gain, the gauge's end is the player's next-level total, so
		// LevelExperiences needs only index 0; with a gain, index 1 is read.
		if(expAddData.upLevel==0){
			// レベルアップなしの場合はMyのNextExperience
			expAddData.nextExp=UniqueComponent<gv>.Instance.My.NextExperience-endMission.LevelExperiences[0];
			expAddData.endExp=result.AfterExperience-endMission.LevelExperiences[0];
		}else{
			expAddData.nextExp=endMission.LevelExperiences[1]-endMission.LevelExperiences[0];
			expAddData.endExp=expAddData.nextExp;
		}
		// A zero or negative span shows a full bar and avoids dividing by zero.
		if(expAddData.nextExp<=0){ expAddData.beforeRate=1; }
		else{ expAddData.beforeRate=(float)expAddData.startExp/(float)expAddData.nextExp; }
		// Both bars start at the same fraction; ExpBarY is the one that animates, and ExpBar is
		// hidden on the first rank-up.
		expBarObj.transform.localScale=new Vector3(expAddData.beforeRate,1f,1f);
		expBarYObj.transform.localScale=new Vector3(expAddData.beforeRate,1f,1f);
		if(expAddData.nextExp<=0){ expAddData.afterRate=1; }
		else{ expAddData.afterRate=(float)expAddData.endExp/(float)expAddData.nextExp; }
		rank.text=endMission.Result.BeforeLevel.ToString();
		// Shows the total experience gained across all levels, while the gauge labels show
		// progress within the starting level.
		rewerdExp.text="+"+(endMission.Result.AfterExperience-endMission.Result.BeforeExperience);
		breakDownExp.text=expAddData.startExp+"/"+expAddData.nextExp;
		fewExp.text=""+(expAddData.nextExp-expAddData.startExp);
		rewerdCoin.text="+"+endMission.Stage.DropCoin;
		bonusCoin.text="+0";
			// チャレンジの発生確認
		for(int i=0;i<endMission.ClearChallenge.Length;i++)
		{
			// Challenges of type None get no row and take no part in the coin step.
			if(endMission.ClearChallenge[i].ChallengeType==(long)gv.ChallengeTypes.None){
				continue;
			}
			clearChallenge.Add(endMission.ClearChallenge[i]);
		}
		// Rows are created off to the left of their final x and stacked downward by the first
		// row's height; ChallengeIn slides them into place.
		for(int i=0;i<clearChallenge.Count;i++)
		{
			challengeObj.Add(NGUITools.AddChild(challengeArea,ChallengePr));
			if(i==0) {
				UISprite cSpr=challengeObj[i].GetComponent<UISprite>();
				challengeObjHeight=cSpr.height;
				challengeObjWidth=cSpr.width;
			}
			challengeObj[i].transform.localPosition=new Vector3(ChallengeX-challengeObjWidth-100,ChallengeY-challengeObjHeight*i,0);
					ClearChallengeInfo info=clearChallenge[i];
					string childText=BattleController.GetChallengeText((gv.ChallengeTypes)info.ChallengeType, (int)info.ChallengeNum );
					challengeObj[i].transform.Find("ChallengeTxt").GetComponent<UILabel>().text=childText;
		}
		// A null list becomes empty so the Length loops below and in later phases run zero times.
		if(endMission.GetMonster==null){ endMission.GetMonster=new Monster[0]; }
		GameHelper.Log("GetMonster:"+endMission.GetMonster.Length);
		for(int i=0;i<endMission.GetMonster.Length;i++){
			GameHelper.Log("monid:"+endMission.GetMonster[i].MonsterId);
		}
		if(endMission.GetItem==null){ endMission.GetItem=new Item[0]; }
		GameHelper.Log("GetItem:"+endMission.GetItem.Length);
		for(int i=0;i<endMission.GetItem.Length;i++){
			GameHelper.Log("itemid:"+endMission.GetItem[i].ItemId);
		}
			// キャラボタンのアイコンを設定(ついでにIconを隠す)
		for(int i=0;i<endMission.GetMonster.Length;i++){
			// Monster i uses slot DropIcon i: its real icon is hidden and a placeholder is added
			// under it, to be swapped back once that drop is presented.
			GameObject objIconBase=dropArea.transform.Find("DropIcon"+i).gameObject;
			objIconBase.transform.Find("DropIcon").gameObject.SetActive(false);
			dropObj.Add(NGUITools.AddChild(objIconBase,dummyDropMons));
						long element=endMission.GetMonster[i].Element;
						// Elements 1 to 5 map to the fire, water, wood, light and dark icons via
						// element minus 1; any other value keeps the placeholder prefab's own
						// sprite.
						if(element>=1 && element<=5){
						switch((int)(element-1)){
							case 0:
								dropObj[i].GetComponent<UISprite>().spriteName="icon_fire";
								break;
							case 1:
								dropObj[i].GetComponent<UISprite>().spriteName="icon_water";
								break;
							case 2:
								dropObj[i].GetComponent<UISprite>().spriteName="icon_wood";
								break;
							case 3:
								dropObj[i].GetComponent<UISprite>().spriteName="icon_light";
								break;
							case 4:
								dropObj[i].GetComponent<UISprite>().spriteName="icon_dark";
								break;
						}
					}
			// Stops once the count reaches dropMaxNum, so at most dropMaxNum monster icons are
			// created. Item icons use the slots after the monster
			// slots.
			if(dropObj.Count>=dropMaxNum){ break; }// ドロップアイコン等のリソースは6用意してある。それを超えないように
		}

		// 同じランクのときfirstを消す処理
		for(int i=0;i<endMission.GetMonster.Length;i++){
			// For each pair with the same parsed id, the later one loses IsFirst, so only the
			// earliest is presented as new; with ids 7, 3, 7 only index 2 is cleared. Ids must
			// parse as integers or int.Parse throws.
			Monster ithMon=endMission.GetMonster[i];
			for(int j=(i+1);j<endMission.GetMonster.Length;j++){
				Monster jthMon=endMission.GetMonster[j];
				if(int.Parse(ithMon.MonsterId)==int.Parse(jthMon.MonsterId)){
					jthMon.IsFirst=false;
				}
			}
		}

			// アイテムのアイコンを設定
		if(endMission.GetItem==null){ endMission.GetItem=new Item[0]; }
		for(int i=0;i<endMission.GetItem.Length;i++){
					// Item i goes in the slot after the monsters, number GetMonster.Length plus i,
					// and items stop at slot dropMaxNum; with 4 monsters and 3 items, only the
					// first two items get slots 4 and 5.
					if(endMission.GetMonster.Length+i>=dropMaxNum){ break; }
					GameObject objIconBase=dropArea.transform.Find("DropIcon"+(endMission.GetMonster.Length+i)+"/DropIcon").gameObject;
					setItemIcon(objIconBase.GetComponent<UISprite>(),endMission.GetItem[i].ItemModel);
					// Item icons are shown at once; only monsters get the timed drop presentation.
					objIconBase.SetActive(true);
		}

				isDataLoad=true;
			}
			// Return here as well, so the state machine first runs on the frame after setup.
			return;
		}


    // Each case handles one Mode and usually switches on subMode. A step that sets subMode or
    // calls setInterval takes effect on the next frame, unless a skip branch sets it before the
    // switch.
    switch( mode )
    {
    case (int)Mode.Interval:
        switch( subMode )
        {
        case (int)SubMode.SubStart:
            checkTime.SetStart();
            subMode=(int)SubMode.SubMain;
        	break;
        case (int)SubMode.SubMain:
			// A pending skip ends the wait at once without starting the timer again.
			if ( _isSkip ){
				mode=intervalTime.nextMode;
            	subMode=(int)SubMode.SubStart;
			    break;
			}
            if( checkTime.Check( intervalTime.waitTime ) )
            { subMode=(int)SubMode.SubEnd; }
        	break;
        case (int)SubMode.SubEnd:
            mode=intervalTime.nextMode;
            subMode=(int)SubMode.SubStart;
        	break;
        }
    	break;

    // Zooms the field camera and moves the stage linearly with the end effect's frame from 0 to
    // 27; at frame 13.5 both are halfway.
    case (int)Mode.SEF://------------------------------------------------
_isSkip=false;
        switch( subMode )
        {
        case (int)SubMode.SubStart:
            if( sefEnd!=null ){ sefEnd.SetActive(true); };
            
            subMode=(int)SubMode.SubMain;
            break;
        case (int)SubMode.SubMain:
            Script_SpriteStudio_PartsRoot  ssa=null;
            if( sefEnd!=null ){ ssa=sefEnd.SSRoot; }
            
            // Without an effect or its root, the camera jumps to its end size and the stage keeps
            // its position.
            if( ssa==null )
            {   fieldCamera.orthographicSize=EndCameraSize;
                subMode=(int)SubMode.SubEnd;
                break;
            }
            float prog=(ssa.FrameNoNow/27f);
            fieldCamera.orthographicSize=(prog)*(EndCameraSize-StartCameraSize)+StartCameraSize;
            
            Vector3 pos=sceneResultMenu.StageObject.transform.localPosition;
            pos.y=(prog)*(EndStagePosY-StartStagePosY)+StartStagePosY;
            sceneResultMenu.StageObject.transform.localPosition=pos;

            // Snaps to the end size and freezes the effect on its last frame, so the zoom does not
            // run on.
            if( ssa.FrameNoNow>=27 )
            {
                fieldCamera.orthographicSize=EndCameraSize;
                ssa.AnimationPause(true);
                subMode=(int)SubMode.SubEnd;
            }        
            break;
        case( int)SubMode.SubEnd:
            setInterval( (int)Mode.InClearRewerd, RMCR_INT_ExpAdd );
            break;
        }
        break;

    // The window scales up with a bounce; the main step waits for windowScaleInEnd, which the
    // tween's finish callback calls to set SubEnd.
    case (int)Mode.InClearRewerd://------------------------------------------------
_isSkip=false;
        switch( subMode )
        {
        case (int)SubMode.SubStart:
                TweenScale windowTws=TweenScale.Begin(gameObject,twTime.windowScaleTime,Vector3.one);
                windowTws.method=UITweener.Method.BounceIn; // BounceOutだとマイナスの力が働く
                EventDelegate.Set( windowTws.onFinished,new EventDelegate.Callback(windowScaleInEnd));
            
            subMode=(int)SubMode.SubMain;
            break;
        case (int)SubMode.SubMain:break;
        case (int)SubMode.SubEnd: setInterval((int)Mode.ExpAdd, RMCR_INT_ExpAdd );  break; 
        }
        break;
        
    // Skip jumps to the final level. It computes the last level's span from LevelExperiences at
    // upLevel and upLevel+1 (so the array needs upLevel+2 entries), sets the bar, and on a level
    // gain plays one rank-up and clears the skip. Setting SubEnd here makes the switch below
    // finish the phase on this same frame.
    case (int)Mode.ExpAdd://------------------------------------------------
            if( _isSkip ){
                subMode=(int)SubMode.SubEnd;
                // 音が鳴り止まないのがあるから念のためここで消す
                Destroy(_expTws);
                expAddData.nowUpLevel=expAddData.upLevel;
                expAddData.nextExp=endMission.LevelExperiences[expAddData.upLevel+1]-endMission.LevelExperiences[expAddData.upLevel];
                expAddData.endExp=endMission.Result.AfterExperience-endMission.LevelExperiences[expAddData.upLevel];
                if(expAddData.nextExp<=0){ expAddData.afterRate=0; }
                else{ expAddData.afterRate=(float)expAddData.endExp/(float)expAddData.nextExp; }
                float rate=expAddData.afterRate;
                if(rate>0){ expBarYObj.transform.localScale=new Vector3(expAddData.afterRate,1f,1f); }
                else{ expBarYObj.transform.localScale=new Vector3(0f,1f,1f); }
                    if(expAddData.nowUpLevel>0){
                        Director.SoundManager.Play("JINGLE_rankup", 1f);
                        expBarObj.SetActive(false);
                        rank.text=(endMission.Result.BeforeLevel+expAddData.nowUpLevel).ToString();
                        SefRankUpStart();
                    	_isSkip = false;
					}
			}
		switch( subMode ){
        // Fills from beforeRate to afterRate when no level is gained, or to full when levels are
        // gained. For example, a bar at 0.4 with speed 2 fills to full in 1.2 seconds, and
        // expBarUpEnd then handles the next level.
        case (int)SubMode.SubStart:
            {
                float ces=0;
                _expTws=null;
                if(expAddData.upLevel==0){
                    ces=(expAddData.afterRate-expAddData.beforeRate);
                    if(ces>0){
                        expAddData.upTime=ces*twTime.expBarSpeed;
                        _expTws=TweenScale.Begin(expBarYObj,expAddData.upTime,new Vector3(expAddData.afterRate,1f,1f));
                        isSeCountUp = true;
                    }
            	}else{
                    ces=(1f-expAddData.beforeRate);
                    if(ces>0){
                        expAddData.upTime=ces*twTime.expBarSpeed;
                        _expTws=TweenScale.Begin(expBarYObj,expAddData.upTime,Vector3.one);
                        isSeCountUp = true;
                    }
            	}
            	// With nothing to fill, either the phase ends or expBarUpEnd is called directly to
            	// move to the next level.
            	if(ces<=0){
                    if(expAddData.upLevel==0){ expAddData.isEnd=true; }else{ expBarUpEnd(); }
				}else{
                	// The finish callback chains through expBarUpEnd once per level; the timer
                	// restarts so the labels count up in step with the tween.
                	EventDelegate.Set(_expTws.onFinished,new EventDelegate.Callback(expBarUpEnd));
                	checkTime.SetStart();}
            }subMode=(int)SubMode.SubMain;
            break;
        case (int)SubMode.SubMain:
            if(expAddData.isEnd){ subMode=(int)SubMode.SubEnd; }
            else{ 
                // Labels count linearly: startExp plus the elapsed fraction of upTime times the
                // gain. With start 60, end 150 and upTime 1.2, after 0.6 seconds the label shows
                // 105/150; the end step writes the exact values.
                float prog=checkTime.GetProg();
                long numEx=(long)((prog/expAddData.upTime)*(expAddData.endExp-expAddData.startExp) + expAddData.startExp);
                breakDownExp.text=numEx+"/"+expAddData.nextExp;
                fewExp.text=""+(expAddData.nextExp-numEx);
            }
            break;
        // Stops the count-up sound and writes the exact final numbers before leaving.
        case (int)SubMode.SubEnd:
            isSeCountUp = false;
            breakDownExp.text=expAddData.endExp+"/"+expAddData.nextExp;
            fewExp.text=""+(expAddData.nextExp-expAddData.endExp);
                    // Without a level gain, the dialog phases are skipped; when there are no
                    // challenge rows, the wait before ChallengeIn is zero.
                    if(expAddData.upLevel==0){
                        if(challengeObj.Count==0){ setInterval( (int)Mode.ChallengeIn, 0 ); }
                        else{
                        setInterval( (int)Mode.ChallengeIn, RMCR_INT_ChallengeIn );	}
                    }else{
                        setInterval( (int)Mode.LvUpDialogWait, 0 );
                    }
            break;
        }
        break;
        
    // Polls each frame until the rank-up effect's exit callback clears _isRankUpSSA, then waits
    // RMCR_INT_LvUpDialog before the dialog.
    case (int)Mode.LvUpDialogWait://------------------------------------------------
		_isSkip=false;
            if( _isRankUpSSA==false ){ setInterval((int)Mode.LvUpDialog, RMCR_INT_LvUpDialog );	}
        break;
    // Builds the dialog arguments: the before and after levels, then the cost pair and the stamina
    // pair only when each changed across the gained levels. The key reflects which pairs were
    // added; for example, levels 5 to 6 with cost 10 to 12 and unchanged stamina give
    // ResultLvUpWithCost with 5, 6, 10, 12.
    case (int)Mode.LvUpDialog://------------------------------------------------
		_isSkip=false;
        switch( subMode ){
        case (int)SubMode.SubStart:
    		ResultInfo result=endMission.Result;
            string setKey="";
            string[] setVal=new string[6];
            int setCounter=0;
            bool hitCreateDialog1=false;
            bool hitCreateDialog2=false;
            if(expAddData.upLevel == 0){
                subMode=(int)SubMode.SubEnd;
            }else{
                setVal[setCounter++]=""+result.BeforeLevel;
                setVal[setCounter++]=""+result.AfterLevel;
    			long[] useCost=endMission.LevelCost;
                // LevelCost and LevelStamina are indexed by upLevel, so each needs at least
                // upLevel+1 entries; index 0 is the starting level.
                if( (useCost[expAddData.upLevel]-useCost[0]) != 0 ){
                    setVal[setCounter++]=""+useCost[0];
                    setVal[setCounter++]=""+useCost[expAddData.upLevel];
                    hitCreateDialog1=true;
                }
    			long[] useStamina=endMission.LevelStamina;
                if( (useStamina[expAddData.upLevel]-useStamina[0]) != 0 ){
                    setVal[setCounter++]=""+useStamina[0];
                    setVal[setCounter++]=""+useStamina[expAddData.upLevel];
                    hitCreateDialog2=true;
                }
                    if(hitCreateDialog1==true && hitCreateDialog2==true){ setKey="ResultLvUpWithCostStamina"; }
                    else if(hitCreateDialog1==true){ setKey="ResultLvUpWithCost"; }
                    else if(hitCreateDialog2==true){ setKey="ResultLvUpWithStamina"; }
                    else{ setKey="ResultLvUp"; }
                subMode=(int)SubMode.SubMain;
                // The main step polls IsDialogNow and ends once the scene reports that no dialog
                // is showing.
                sceneResultMenu.setDialog( setKey, setVal, false );
            }
            break;
        case (int)SubMode.SubMain:
                if(!sceneResultMenu.IsDialogNow){
                    subMode=(int)SubMode.SubEnd;
                }
            break;
        case (int)SubMode.SubEnd:
                if(challengeObj.Count==0){ setInterval( (int)Mode.ChallengeIn, 0 ); }
                else{
                	setInterval( (int)Mode.ChallengeIn, RMCR_INT_ChallengeIn );	}
            break;
        }
        break;

    // Skip destroys the latest slide tween and places every row at its final position; subMode
    // becomes SubEnd so the end step runs this frame.
    case (int)Mode.ChallengeIn://------------------------------------------------
            if ( _isSkip ){
                subMode=(int)SubMode.SubEnd;
                // 音が鳴り止まないのがあるから念のためここで消す
                Destroy(_clgTwp);
                for( int i=0;i<challengeObj.Count;i++ ){
                    challengeObj[i].transform.localPosition=new Vector3(ChallengeX,ChallengeY-challengeObjHeight*i,0);
                }
            }
        switch( subMode )
        {
        // Starts one row's slide per visit, then waits challengeInInterval from that start before
        // the next; the phase ends once every row has started.
        case (int)SubMode.SubStart:
            if(challengeWaitNo<challengeObj.Count){
		_clgTwp=TweenPosition.Begin(challengeObj[challengeWaitNo],twTime.challengeInTime,new Vector3(ChallengeX,ChallengeY-challengeObjHeight*challengeWaitNo,0));
				checkTime.SetStart();
				challengeWaitNo++;
				subMode=(int)SubMode.SubMain;
			}else{ subMode=(int)SubMode.SubEnd; }
            break;
        case (int)SubMode.SubMain:
            if(checkTime.Check(twTime.challengeInInterval)){
				subMode=(int)SubMode.SubStart; }
            break;
        case (int)SubMode.SubEnd:
				// Reset so that AddBonusCoin scans the rows from the first one.
				challengeWaitNo=0;
                if ( _isSkip ){ setInterval( (int)Mode.AddBonusCoin, 0 ); break;  }
                if(challengeObj.Count==0){ setInterval( (int)Mode.AddBonusCoin, 0 ); }
                else{ setInterval( (int)Mode.AddBonusCoin, RMCR_INT_BonusCoinAdd ); }
            break;
        }
        break;
        
    // Skip hides every coin label, marks the star of each cleared challenge, destroys any star
    // effect still attached, shows AfterChallengeCoin and goes straight to DropSet. It relies on
    // challengeObj and clearChallenge being parallel.
    case (int)Mode.AddBonusCoin://------------------------------------------------
            if ( _isSkip ){
                if(challengeObj!=null){
                for( int i=0;i<challengeObj.Count;i++ ){
                    GameObject eachObj=challengeObj[i].transform.Find("AddNum").gameObject;
                    eachObj.SetActive(false);
				}}
                if(challengeObj!=null){
                for( int i=0;i<challengeObj.Count;i++ ){
                    GameObject eachStarObj=challengeObj[i].transform.Find("ChallengeStar").gameObject;
					if(clearChallenge[i].ClearChallenge==true){
                  	  	eachStarObj.GetComponent<UISprite>().spriteName="icon_challange";
                    }
                    Transform eachStarSef=eachStarObj.transform.Find("sef_challenge");
                    if(eachStarSef!=null){
                    Destroy(eachStarSef.gameObject);
                	}
                }}
				bonusCoin.GetComponent<UILabel>().text="+"+endMission.Result.AfterChallengeCoin;
                setInterval((int)Mode.DropSet,0);
                break;
            }
        switch( subMode )
        {
        // Scans forward past uncleared rows to the next cleared one. There it starts the star
        // effect, shows a "+ChallengeCoin" label that rises and fades, and adds the coin to the
        // total. With flags false, true, true and a challenge coin of 50, the total reads +50 and
        // then +100.
        case (int)SubMode.SubStart:
            while(challengeWaitNo<challengeObj.Count){
                if(clearChallenge[challengeWaitNo].ClearChallenge==true){
                    SefChallengeStart(challengeWaitNo);
                    long ccCoin=endMission.Stage.ChallengeCoin;
                    GameObject coinObj=challengeObj[challengeWaitNo].transform.Find("AddNum").gameObject;
                    coinObj.SetActive(true);
                    coinObj.GetComponent<UILabel>().text="+"+ccCoin;
                    bonusCoinNum+=ccCoin;
                    bonusCoin.GetComponent<UILabel>().text="+"+bonusCoinNum;
                    TweenPosition.Begin(coinObj,twTime.addBonusCoinUpTime,(coinObj.transform.localPosition+Vector3.up*60f));
                        TweenAlpha.Begin(coinObj,twTime.addBonusCoinUpTime,0f);
                    checkTime.SetStart();
                    challengeWaitNo++;
                    subMode=(int)SubMode.SubMain;
                    Director.SoundManager.Play("SE_bonuscoin", 1f);
                    // Returning from Update skips the count-up sound and the tap check for this
                    // frame.
                    return;
                }
                challengeWaitNo++;
            }
            subMode=(int)SubMode.SubEnd;
            break;
        case (int)SubMode.SubMain:
            if(checkTime.Check(twTime.addBonusCoinInterval)){ subMode=(int)SubMode.SubStart; }
            break;
        case (int)SubMode.SubEnd:
				// The wait before ChallengePerfect applies only when the challenge coin total
				// changed.
				if(endMission.Result.BeforeChallengeCoin!=endMission.Result.AfterChallengeCoin){
                    setInterval( (int)Mode.ChallengePerfect, RMCR_INT_ChallengePerfect );
                }else{
                    setInterval( (int)Mode.ChallengePerfect, 0 );
                }
            break;
        }
        break;

    case (int)Mode.ChallengePerfect://------------------------------------------------
    		// スキップは採用しない
            bonusCoin.GetComponent<UILabel>().text="+"+endMission.Result.AfterChallengeCoin;
            // Replaces the accumulated label with the response's final challenge coin and skips
            // the wait when nothing was dropped.
            if(endMission.GetMonster.Length+endMission.GetItem.Length==0){
                setInterval( (int)Mode.DropSet, 0 );
            }else{
                setInterval( (int)Mode.DropSet, RMCR_INT_DropSet );
            }
        break;

    // Skip starts a drop effect for every remaining first monster and collects those monsters in
    // slot order. Remaining ordinary monsters get their real icon at once and their placeholder
    // hidden. Marking all as presented then sends first monsters to GetFirstMonster as one batch.
    case (int)Mode.DropSet://------------------------------------------------
            if ( _isSkip ){
				_startDrop=dropSetNum;
					reserveFirstMonsters.Clear();
                    for( int i=_startDrop;i<endMission.GetMonster.Length;i++ ){
						if(endMission.GetMonster[i].IsFirst){
							reserveFirstMonsters.Add(endMission.GetMonster[i]);
							SefDropStart(i);
						}
					}
				for( int i=_startDrop;i<endMission.GetMonster.Length;i++ ){
					if(endMission.GetMonster[i].IsFirst==false){
						GameObject objIcon=dropArea.transform.Find("DropIcon"+i+"/DropIcon").gameObject;
						if(objIcon!=null){
							setCharIcon(objIcon.GetComponent<UISprite>(),endMission.GetMonster[i].MonsterModelId);
							objIcon.SetActive(true);
						}
						dropObj[i].SetActive(false);// 消してないと重なってる
					}
				}
                dropSetNum=endMission.GetMonster.Length;
				if(reserveFirstMonsters.Count>0){ setInterval((int)Mode.GetFirstMonster,0);  }
				else{ setInterval((int)Mode.OkButtonOn,0);  }
                break;
            }
        switch( subMode ){
        // Waits dropSetTime, then starts the next monster's drop effect and parks in DropSetWait
        // until SefDropEnd moves on; once all have been presented, it goes to the OK button.
        case (int)SubMode.SubStart:
            checkTime.SetStart();
            subMode=(int)SubMode.SubMain;
break;
		case (int)SubMode.SubMain:
                if(checkTime.Check(twTime.dropSetTime)){
                    if(dropSetNum<endMission.GetMonster.Length){
                        SefDropStart(dropSetNum);
				Director.SoundManager.Play("SE_monsterget", 1f);
                        mode=(int)Mode.DropSetWait;
                        subMode=(int)SubMode.SubStart;
			break;
                        
                    }
                    subMode=(int)SubMode.SubEnd;
		}
break;
		case (int)SubMode.SubEnd:
                if ( _isSkip ){ setInterval((int)Mode.OkButtonOn,0);  break;  }
                setInterval( (int)Mode.OkButtonOn, RMCR_INT_OkButton );
break;
	}break;
		// Nothing happens here; SefDropEnd, called from the drop coroutine at effect frame 10,
		// leaves this state.
		case (int)Mode.DropSetWait:
			break;

		// A first monster is handed on to GetFirstMonster after a wait, with the drop effect
		// frozen; an ordinary one gets its real icon, and presentation moves to the next slot.
		case (int)Mode.DropSetEnd://------------------------------------------------
            Monster eachMonster=endMission.GetMonster[dropSetNum];
            if(eachMonster.IsFirst==true){
                reserveFirstMonsters.Clear();
                reserveFirstMonsters.Add(eachMonster);
                setInterval((int)Mode.GetFirstMonster,RMCR_INT_FirstMonster);
                dropSsa.AnimationPause(true);
            }else{
                GameObject objIcon=dropArea.transform.Find("DropIcon"+dropSetNum+"/DropIcon").gameObject;
                if(objIcon!=null){
                    setCharIcon(objIcon.GetComponent<UISprite>(),eachMonster.MonsterModelId);
                    objIcon.SetActive(true);
                }
                dropObj[dropSetNum].SetActive(false);
                mode=(int)Mode.DropSet;
                subMode=(int)SubMode.SubStart;
                dropSetNum++;
            }
		break;
		// Passes the reserved monsters to the scene and polls until it reports the presentation
		// finished. After a skip, dropSetNum is already past the last index, so DropSet goes
		// straight to its end.
		case (int)Mode.GetFirstMonster:
        switch( subMode ){
        case (int)SubMode.SubStart:
            sceneResultMenu.setFirstMonster(reserveFirstMonsters);
            subMode=(int)SubMode.SubMain;
            break;
        case (int)SubMode.SubMain:
            if(!sceneResultMenu.IsFirstMonsterDirect){
                mode=(int)Mode.DropSet;
                subMode=(int)SubMode.SubStart;
                dropSetNum++;
            }
                break;
            case (int)SubMode.SubEnd:
		break;
	}break;
	// Activates the OK button, bounces its scale from zero to one, then waits in OkButtonWait.
	case (int)Mode.OkButtonOn://------------------------------------------------
        switch( subMode ){
        case (int)SubMode.SubStart:
            GameObject okObj=dropArea.transform.Find("OKButton").gameObject;
            okObj.SetActive(true);
            TweenScale okTws=TweenScale.Begin(okObj,twTime.okButtonOnTime,Vector3.one);
            okTws.from=Vector3.zero;
                okTws.method=UITweener.Method.BounceIn;
            subMode=(int)SubMode.SubEnd;
            break;
        case (int)SubMode.SubMain:break;
        case (int)SubMode.SubEnd:mode=(int)Mode.OkButtonWait;subMode=(int)SubMode.SubStart;break;
        }
        break;
        
    // Waits until okButtonPush sets SubEnd, then starts the scale-out.
    case (int)Mode.OkButtonWait://------------------------------------------------
        switch( subMode ){
        case (int)SubMode.SubStart:break;
        case (int)SubMode.SubMain:break;
        case (int)SubMode.SubEnd:mode=(int)Mode.OutClearRewerd;subMode=(int)SubMode.SubStart;break;
        }
        break;
    // Shrinks the window to zero while fading it out in half that time; windowScaleOutEnd sets
    // SubEnd, which leads to ModeNum.
    case (int)Mode.OutClearRewerd://------------------------------------------------
        switch( subMode )
        {
        case (int)SubMode.SubStart:
            TweenScale windowTws=TweenScale.Begin(gameObject,twTime.windowScaleTime,Vector3.zero);
			TweenAlpha.Begin(gameObject,twTime.windowScaleTime/2f,0f);
            EventDelegate.Set( windowTws.onFinished,new EventDelegate.Callback(windowScaleOutEnd));
            subMode=(int)SubMode.SubMain;
            break;
        case (int)SubMode.SubMain:break;
        case (int)SubMode.SubEnd:mode=(int)Mode.ModeNum;subMode=(int)SubMode.SubStart;break;
        }
        break;
        
    // Terminal state: isEnd is set again on every later frame.
    case (int)Mode.ModeNum:
        isEnd=true;
            break;
        default:
			break;
		}

	// Plays on every frame while the flag is set.
	if(isSeCountUp && Director.SoundManager.IsReady ){   // 準備前に呼ばれたらArrayIndexOutofBoundsになるからIsReady
                Director.SoundManager.Play("SE_countup", 1f);
	}
	// Taps are ignored while a drop is being presented or while a drop effect exists. Otherwise, a
	// mouse press or any touch in progress sets skip, and the next frame acts on it.
	if(mode==(int)Mode.DropSetWait || mode==(int)Mode.GetFirstMonster || mode==(int)Mode.DropSetEnd || dropSef!=null){
	}else
	if(Input.GetMouseButtonDown(0) || Input.touchCount>0) _isSkip=true;
			
        }// void Update ()

    /// <summary>
    /// Swaps the sprite to the monster's icon atlas and name; if no atlas is found, it logs and
    /// leaves the sprite unchanged.
    /// </summary>
    void setCharIcon(UISprite _ciSpr,string _mId){
            GameObject iconAtlas=GameHelper.GetMonsetrIconAtlas(_mId);
            if(iconAtlas==null){
            GameHelper.Error( _mId+" not found" );
            return;
            }
            _ciSpr.atlas=iconAtlas.GetComponent<UIAtlas>();
        _ciSpr.spriteName=GameHelper.GenerateMonsterIconName(_mId,true);
    }
    /// <summary>
    /// Same as setCharIcon, but for item atlases, keyed by the item model.
    /// </summary>
    void setItemIcon(UISprite _iiSpr,string _mId){
            GameObject iconAtlas=GameHelper.GetItemIconAtlas(_mId);
            if(iconAtlas==null){
            GameHelper.Error( _mId+" not found" );
            return;
            }
            _iiSpr.atlas=iconAtlas.GetComponent<UIAtlas>();
        _iiSpr.spriteName=GameHelper.GenerateItemIconName(_mId,true);
    }
    /// <summary>
    /// Runs after each bar fill. When every gained level has been animated, it ends the phase.
    /// Otherwise it advances one level (sound, rank label, effect, base bar hidden) and refills
    /// from zero. With upLevel 2, the first call fills level 1 to full, the second fills the last
    /// level to its final fraction, and the third sets isEnd.
    /// </summary>
    void expBarUpEnd(){
        if(expAddData.nowUpLevel>=expAddData.upLevel){
            expAddData.isEnd=true;
        isSeCountUp = false;
	}
        else{
            expAddData.nowUpLevel++;
            Director.SoundManager.Play("JINGLE_rankup", 1f);
            expBarObj.SetActive(false);
            rank.text=(endMission.Result.BeforeLevel+expAddData.nowUpLevel).ToString();
            SefRankUpStart();
            expAddData.startExp=0;
                    TweenScale tws=null;
                    float ces=0;
                    // On the last level, nowUpLevel equals upLevel, so the span uses
                    // LevelExperiences at upLevel and upLevel+1. Here a non-positive span gives an
                    // empty bar, unlike setup, where it gives a full one.
                    if(expAddData.nowUpLevel>=expAddData.upLevel){
                        expAddData.nextExp=endMission.LevelExperiences[expAddData.upLevel+1]-endMission.LevelExperiences[expAddData.upLevel];
                        expAddData.endExp=endMission.Result.AfterExperience-endMission.LevelExperiences[expAddData.upLevel];
                                        if(expAddData.nextExp<=0){ expAddData.afterRate=0; }
                                        else{ expAddData.afterRate=(float)expAddData.endExp/(float)expAddData.nextExp; }
                        ces=expAddData.afterRate;
                        if(ces>0){
                            expAddData.upTime=ces*twTime.expBarSpeed;
                            tws=TweenScale.Begin(expBarYObj,expAddData.upTime,new Vector3(expAddData.afterRate,1f,1f));
                            tws.from=new Vector3(0,1f,1f);
                        }else{
            				expBarYObj.transform.localScale=new Vector3(0,1f,1f);
						}
                    }else{
                        // An intermediate level always fills completely, so ces is 1 and a tween
                        // is always started.
                        expAddData.nextExp=endMission.LevelExperiences[expAddData.nowUpLevel+1]-endMission.LevelExperiences[expAddData.nowUpLevel];
                        expAddData.endExp=expAddData.nextExp;
                        ces=(1f);
                        if(ces>0){
                            expAddData.upTime=ces*twTime.expBarSpeed;
                            tws=TweenScale.Begin(expBarYObj,expAddData.upTime,Vector3.one);
                            tws.from=new Vector3(0,1f,1f);
                        }
                    }
                    breakDownExp.text=expAddData.startExp+"/"+expAddData.nextExp;
                    fewExp.text=""+(expAddData.nextExp-expAddData.startExp);
                    // On the last level with nothing to fill, the phase ends without a tween.
                    if(ces<=0){ if(expAddData.nowUpLevel>=expAddData.upLevel){ expAddData.isEnd=true; }else{ expBarUpEnd(); }
                    }
                    else{
                // Restarting the timer makes the main step's label count run from 0 for this
                // level.
                EventDelegate.Set(tws.onFinished,new EventDelegate.Callback(expBarUpEnd));
                checkTime.SetStart();
                        isSeCountUp = true;
                    }
            // 再帰
        }
    }
	/// <summary>
	/// Tween finish callbacks: each only moves the current phase to its end step.
	/// </summary>
	void windowScaleInEnd(){ subMode=(int)SubMode.SubEnd;	}
	void windowScaleOutEnd(){ subMode=(int)SubMode.SubEnd; }

	/// <summary>
	/// Sets SubEnd on whatever phase is current and plays the button sound; in OkButtonWait this
	/// starts the scale-out.
	/// </summary>
	public void okButtonPush(){
		subMode=(int)SubMode.SubEnd;
                        Director.SoundManager.Play("SE_button_select", 1f);
	}

	/// <summary>
	/// Sets the flag before loading, then attaches the rank-up effect 35 units above the gauge base
	/// on the UI layer, drawn above it; the exit callback clears the flag.
	/// </summary>
	private void SefRankUpStart(){
		_isRankUpSSA=true;
		string sefstr="sef_br_rankup";
		OneShotSSA sef=OneShotSSA.Factory(assetsController,sefstr,null,true);
		if(sef==null){
			GameHelper.Error(sefstr+" not found");
			return;
		}
			sef.transform.parent=expBaseObj.transform;
			sef.Layer=GameHelper.UILayer;
			sef.transform.localScale=Vector3.one;
			sef.transform.localPosition=Vector3.up*35;
		sef.SSView.OffsetDrawQueue=200;
		sef.ExitCallback=SefRankUpEnd;
	}
	private bool SefRankUpEnd(){
		_isRankUpSSA=false;
		return false;
	}

	private void SefChallengeStart(int no){ StartCoroutine(SefChallengeCoroutine_(no)); }
	/// <summary>
	/// Attaches the challenge effect to the row's star for one play. At frame 13 it swaps the star
	/// to its cleared sprite and plays the clear sound.
	/// </summary>
	private IEnumerator SefChallengeCoroutine_(int no){
		GameObject star=challengeObj[no].transform.Find("ChallengeStar").gameObject;
		string sefstr="sef_challenge";
		SojournSSA sef=SojournSSA.Factory(assetsController,sefstr,null,true);
		if(sef==null){
			GameHelper.Error(sefstr+" not found");
			yield break;
		}
            sef.PlayTimes = 1;
			sef.transform.parent=star.transform;
			sef.Layer=GameHelper.UILayer;
			sef.transform.localScale=Vector3.one;
			sef.transform.localPosition=Vector3.zero;
		Script_SpriteStudio_PartsRoot ssa=sef.SSRoot;
		sef.SSView.OffsetDrawQueue=200;
		if(ssa==null){
			GameHelper.Error(sefstr+".SSRoot not found");
			yield break;
		}
		while(ssa.FrameNoNow<13){ yield return null; }
		star.GetComponent<UISprite>().spriteName="icon_challange";
                    Director.SoundManager.Play("SE_challenge_clear", 1f);
        yield return null;

	}

	private void SefDropStart(int dno){ StartCoroutine(SefDropCoroutine_(dno)); }
        /// <summary>
        /// Attaches the drop effect to slot DropIcon dno and keeps it in dropSef and dropSsa. A
        /// skip starts several effects, so the fields hold the last one started. At frame 10 the
        /// coroutine calls SefDropEnd.
        /// </summary>
        private IEnumerator SefDropCoroutine_(int dno){
		GameObject baseObj=dropArea.transform.Find("DropIcon"+dno).gameObject;
		dropSef=null;
		string sefstr="sef_br_drop";
		dropSef=SojournSSA.Factory(assetsController,sefstr,null,true);
		if(dropSef==null){
			GameHelper.Error(sefstr+" not found");
			yield break;
		}
			dropSef.PlayTimes=1;// 再生回数によって破棄されるようになっている
			dropSef.transform.parent=baseObj.transform;
			dropSef.Layer=GameHelper.UILayer;
			dropSef.transform.localScale=Vector3.one;
			dropSef.transform.localPosition=Vector3.zero;
		dropSef.SSView.OffsetDrawQueue=200;
			dropSsa=dropSef.SSRoot;
		if(dropSsa==null){
			GameHelper.Error(sefstr+".SSRoot not found");
			yield break;
		}
		while(dropSsa.FrameNoNow<10){ yield return null; }
		SefDropEnd();
		yield return null;
    }
    /// <summary>
    /// Hides placeholders: every remaining first monster's after a skip, or the current slot's
    /// otherwise. It then destroys the effect held in dropSef, which lets taps count as skip again.
    /// </summary>
    public void SetNewMonsterOn(){
    if(_isSkip){
        for( int i=_startDrop;i<endMission.GetMonster.Length;i++ ){
            if(endMission.GetMonster[i].IsFirst){
                dropObj[i].SetActive(false);
            }
        }
        Destroy(dropSef.gameObject);
    }else{
        dropObj[dropSetNum].SetActive(false);
        Destroy(dropSef.gameObject);
    }
    }
    /// <summary>
    /// Shows real icons for first monsters. After a skip, the k-th first slot from _startDrop is
    /// paired with reserveFirstMonsters[k], which works because the DropSet skip branch built that
    /// list in the same slot order.
    /// </summary>
    public void SetNewMonsterOff(){
    if(_isSkip){
		List<int> reserveSetIcon=new List<int>();
        for( int i=_startDrop;i<endMission.GetMonster.Length;i++ ){
            if(endMission.GetMonster[i].IsFirst){
				reserveSetIcon.Add(i);
            }
        }
        for( int i=0;i<reserveSetIcon.Count;i++ ){
			GameObject objIcon=dropArea.transform.Find("DropIcon"+reserveSetIcon[i]+"/DropIcon").gameObject;
			if(objIcon!=null){
				setCharIcon(objIcon.GetComponent<UISprite>(),reserveFirstMonsters[i].MonsterModelId);
				objIcon.SetActive(true);
        }}
    }else{
    GameObject objIcon=dropArea.transform.Find("DropIcon"+dropSetNum+"/DropIcon").gameObject;
    if(objIcon!=null){
        setCharIcon(objIcon.GetComponent<UISprite>(),reserveFirstMonsters[0].MonsterModelId);
        objIcon.SetActive(true);
    }
    }
    }
    /// <summary>
    /// Moves the normal flow from DropSetWait to DropSetEnd; during a skip, the batch path is
    /// already handling state, so nothing changes.
    /// </summary>
    private bool SefDropEnd(){
		if(!_isSkip){
                mode=(int)Mode.DropSetEnd;
                subMode=(int)SubMode.SubStart;
		}
		return true;
    }
}// public class ResultMenuClearRewerd : MonoBehaviour
}// namespace Dalledex.Menu
