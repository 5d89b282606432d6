/*
 * Drives the post-battle result screen through a state stack. Awake sizes the UI root, finds or
 * creates the AssetsController and builds the loading-end effect. Start pushes loader, connection,
 * mission-end and music-wait states after StateResultMenu_. StateResultMenu_ then walks mainState
 * through stage clear, friend request, clear reward, treasure gain and score ranking: each step
 * shows a panel in phase 0, polls its isEnd in phase 1 and hides it in phase 2. setDialog,
 * SetMonsterDetails and monsterDetailsEnd overwrite mainState and Phase from outside, and
 * MoveNextScene picks the next scene from the tutorial flag and the bingo count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Menu;
using Dalledex.Network;
using Dalledex.Engine;
using Dalledex.Model;

using static Library_SpriteStudio.DrawManager;

namespace Dalledex.Menu
{
public class SceneResultMenu : SceneDalledexBase
{
	//ツールから
	[SerializeField]
	private bool IsTutorial;
	/// <summary>
	/// When true, Awake builds no loading-end effect, resultMenu skips stage setup and the
	/// stage-clear step, and the scene-load callback leaves locked objects in place.
	/// </summary>
	public bool isDummy = false;

	//UIRoot
	public UIRoot _uiRoot = null;

	// AssetsController Prefab.
	public GameObject assetsControllerPrefab = null;
	private AssetsController _assetsController = null;

	public Camera FieldCamera;

	//子
	private ResultMenuData resultMenuData;
	private GameObject getExpObj;
	private GameObject friendRequestObj;
	private GameObject clearRewerdObj;
	private GameObject treasureGainObj;
	private GameObject scoreRankingObj;

	private bool _isDialogNow = false;
	private bool _isFirstMonsterDirect = false;

	//モンスター
	[SerializeField]
	private NewMonsterMenu newMonsterMenu;
	[SerializeField]
	private GameObject newMonsterMenuPr;
	[SerializeField]
	private GameObject newMonsterCamera;

	private GameObject newMonsterMenuObj;

	//プレイヤー情報
	public GameObject detailsRoot;
	public ResultMenuDetailsSetBase detailsBase;
	public GameObject detailsCamera;

	//シェード
	[SerializeField]
	private GameObject _shadeObj;

	/// <summary>
	/// Holds a RESULTMENU_MAINSTATE_ID as an int and is read by StateResultMenu_ on every call.
	/// Most step changes also reset _stateStack.Phase to 0; monsterDetailsEnd and the dialog
	/// restore set Phase to other values.
	/// </summary>
	private int mainState;
	private Transform _dialogBaseMessage;

	/// <summary>
	/// One shared instance, rewritten by every setDialog call; it records where dialogProc returns
	/// to after a Yes answer.
	/// </summary>
	private DialogSetting dialogSetting = new DialogSetting();
	public enum RESULTMENU_MAINSTATE_ID
	{
		//メイン画面
		RESULT_MENU = 0,

		TEST,

		//ステージクリア演出全般
		STAGE_CLEAR,

		//フレンド申請
		FRIEND_REQUEST,

		//ステージクリア獲得物
		CLEAR_REWERD,

		//宝の評価、得た値
		TREASURE_GAIN,

		//ハイスコア、ランキング表示
		SCORE_RANKING,

		//pause用基礎画面
		DIALOG,

		//モンスターデータをロード
		MONSTER_LOAD,

		//モンスターの詳細な情報をロードして表示
		MONSTER_DETAILS,

		RESULTMENU_MAINSTATE_ID_MAX,
	};

	public enum RESULTMENU_SCENE_MODE
	{
		ToMain	= 0,
		Main	= 1,
		AfterMain = 2,
	}

	public AssetsController assetsController { get { return _assetsController; } }
	public SojournSSA sef_end { get { return _sef_end; } }

	//ローディング終了
	private SojournSSA _sef_end;

	/// <summary>
	/// ダイアログ起動
	/// </summary>
	public bool IsDialogNow { get { return _isDialogNow; } }
	/// <summary>
	/// どっかで初期モンスターの表示状態であれば true;
	/// </summary>
	public bool IsFirstMonsterDirect { get { return _isFirstMonsterDirect; } }

	protected override void Awake()
	{
		base.Awake();

		if (_uiRoot != null)
		{
			_uiRoot.fitHeight = true;
			_uiRoot.manualHeight = Director.UIHeight;
		}

		Director.IsServerSync = false;

		// Reuses an AssetsController already present in the scene and instantiates the prefab only
		// when none is found.
		AssetsController assetsControllerObj = FindObjectOfType<AssetsController>();
		if (assetsControllerObj == null)
		{
			GameObject instance = Instantiate(assetsControllerPrefab) as GameObject;
			assetsControllerObj = instance.GetComponent<AssetsController>();
		}
		_assetsController = assetsControllerObj;


		if(!isDummy){
			_sef_end = SojournSSA.Factory(_assetsController, "sef_loading_end", null, true);
			_sef_end.PlayTimes = 1;
			_sef_end.Layer = GameHelper.UILayer;
			_sef_end.transform.localScale = new Vector3(1f/320f, 1f/320f, 1);
			_sef_end.SSView.KindRenderQueueBase = KindDrawQueue.BACKGROUND;
			_sef_end.SSView.OffsetDrawQueue = 5;
			_sef_end.SetActive(false);
		}

		if(!IsTutorial){
			IsTutorial = Director.GameData.IsTutorialRenrarex;
		}

	}

	protected override void Start()
	{
		Director.TimeScale = 1.0f;

		//結果メニュー　ステートメイン
		mainState = (int)RESULTMENU_MAINSTATE_ID.RESULT_MENU;

		//子オブジェクト探索
		findChild();

		//BINGOチェック処理
		if(!IsTutorial){
			// Pushed first, so it lies beneath every other state Start pushes. It runs only after
			// the score-ranking step pulls StateResultMenu_, and it then calls MoveNextScene.
			_stateStack.Push(new System.Func<StateStack.Result>(this.StateBingoCheck_));
		}

		//リザルトメニュー　ステートスタック
		_stateStack.Push(this.StateResultMenu_);

		//戦闘終了曲の終わりを待つ
		_stateStack.Push(this.StateWaitBattleEnd_);

		// An already loaded Stage is reused and its objects collected; otherwise a stage loader
		// state is pushed to load it.
		GameObject stage = GameObject.Find("Stage");
		if (stage != null)
		{
			_stageObjects = GameHelper.CollectGameObjects(stage);
		}
		else
		{
			//ステージをロードする
			_stateStack.Push(this.StateStageLoader);
		}

		//クエストミッション終了
		if(!Director.GameData.IsMissionResultAvailable){
			// The end-mission request is made only when no result is cached; otherwise the cached
			// response goes straight into resultMenuData.
			_stateStack.Push(this.StateEndMission_);
		}else{
			resultMenuData.endMissionResponse = Director.GameData.MissionResult;
		}

		//SSA
		string[] filenames = new string[]{
			"sef_br_boad",
			"sef_br_box_after_choose",
			"sef_br_box_after_dummy",
			"sef_br_box_before",
			"sef_br_drop",
			"sef_br_levelup",
			"sef_br_ranking",
			"sef_br_rankup",
			"sef_br_spotlight",
			"sef_challenge",
			"sef_win_font",
			"sef_win_pennant",
			"sef_win_radiation",
		};

		// The SSA, SE, BGM, asset and connection states are pushed in that order. If the stack
		// runs its top state first, the connection is made before any loading, and all loading
		// ends before the mission end and the music wait.
		AddCommonSSAs(filenames);
		State.Push(this.StateCommonSSALoader);

		//SE
		State.Push(this.StateSELoader_);

		//BGM
		State.Push(this.StateBGMLoader_);

		//AssetsControllerのAtlasFontをロード
		State.Push(this.StateAssetsLoader);

		//ネットワーク接続
		//ダミーでない時には最初通信
		State.Push(this.StateConnect);
	}

	private void findChild()
	{
		// Transform.Find returns null for a missing child, so each named child must exist under
		// this object or these lines throw. All five panels start hidden and are shown one at a
		// time by the step methods.
		resultMenuData = gameObject.transform.Find("ResultMenuData").GetComponent<ResultMenuData>();
		getExpObj = gameObject.transform.Find("GetExp").gameObject;
		friendRequestObj = gameObject.transform.Find("FriendRequest").gameObject;
		clearRewerdObj = gameObject.transform.Find("ClearRewerd").gameObject;
		treasureGainObj = gameObject.transform.Find("TreasureGain").gameObject;
		scoreRankingObj = gameObject.transform.Find("ScoreRanking").gameObject;

		getExpObj.SetActive (false);
		friendRequestObj.SetActive (false);
		clearRewerdObj.SetActive (false);
		treasureGainObj.SetActive (false);
		scoreRankingObj.SetActive (false);

		// Cached so that Update can move the dialog's message without searching for it on each
		// frame.
		_dialogBaseMessage = _dialog.gameObject.transform.Find ("Base/Message");
	}

	protected override void Update()
	{
		base.Update();

		// While the dialog with this id is open, the message is put back at y = 86 on every frame.
		if(_isDialogNow == true && _dialog.Id.Equals("ResultLvUpWithCostStamina")){
			_dialogBaseMessage.localPosition = Vector3.up * 86.0f;
		}

	}

	private StateStack.Result StateWaitBattleEnd_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		// Holds back every state below it until the music manager reports that nothing is playing.
		if (!Director.MusicManager.IsPlaying)
		{
			_stateStack.Pull();
		}
		return result;
	}

	private StateStack.Result StateResultMenu_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if (State.Begin)
		{
			Director.TransitionBase.WakeUpFlag = true;
		}
		// Each case returns Yield; progress comes only from the step methods changing mainState
		// and Phase.
		switch (mainState) {
		case (int)RESULTMENU_MAINSTATE_ID.TEST:
			fpsTest();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.RESULT_MENU:
			resultMenu();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.STAGE_CLEAR:
			stageClear();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.FRIEND_REQUEST:
			friendRequest();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.CLEAR_REWERD:
			clearRewerd();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.TREASURE_GAIN:
			treasureGain();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.SCORE_RANKING:
			scoreRanking();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.DIALOG:
			dialogProc ();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.MONSTER_LOAD:
			monsterObjLoad();
			break;

		case (int)RESULTMENU_MAINSTATE_ID.MONSTER_DETAILS:
			monsterDetailsProc();
			break;
		}

		return result;
	}

	private void resultMenu()
	{
		_assetsController.Refresh (null);

		// Dummy mode goes straight to the friend request without touching the stage. Otherwise the
		// stage and its Wave00 child are moved before the stage-clear step.
		if(isDummy){
			mainState = (int)RESULTMENU_MAINSTATE_ID.FRIEND_REQUEST;
		}else{
			StageObject.transform.localPosition = new Vector3 (-10, -2.5f, 0.0f);

			GameObject wave00 = StageObjects.Find((GameObject item) => { return item.name == "Wave00"; });

			wave00.transform.localPosition = Vector3.right * 10.0f;

			mainState = (int)RESULTMENU_MAINSTATE_ID.STAGE_CLEAR;
		}

		Director.MusicManager.Enqueue("bgm_battleresult", true);
	}

	private void fpsTest(){

	}

	/// <summary>
	/// Each step method follows the same three phases: 0 shows its panel and advances, 1 waits
	/// until the panel's isEnd is true, and 2 hides it and picks the next mainState with Phase
	/// reset to 0.
	/// </summary>
	private void stageClear()
	{
		switch (_stateStack.Phase) {
		case 0:
			getExpObj.SetActive(true);
			_stateStack.Phase = 1;
			break;
			
		case 1:
			if(getExpObj.GetComponent<ResultMenuGetExp>().isEnd == true){
            _stateStack.Phase = 2;
        }
			break;
			
		case 2:
			getExpObj.SetActive(false);
			// Tutorial flow skips the friend request and goes straight to the clear reward.
			if(!IsTutorial){
				mainState = (int)RESULTMENU_MAINSTATE_ID.FRIEND_REQUEST;
				_stateStack.Phase = 0;
			}else{
				mainState = (int)RESULTMENU_MAINSTATE_ID.CLEAR_REWERD;
				_stateStack.Phase = 0;
			}
			break;
		}
	}

	private void friendRequest()
	{
		switch (_stateStack.Phase) {
		case 0:
			friendRequestObj.SetActive(true);
			friendRequestObj.transform.localScale = Vector3.zero;
			_stateStack.Phase = 1;
			break;
			
		case 1:
			if(friendRequestObj.GetComponent<ResultMenuFriendRequest>().isEnd == true){
            _stateStack.Phase = 2;
        }
			break;
			
		case 2:
			friendRequestObj.SetActive(false);
			mainState = (int)RESULTMENU_MAINSTATE_ID.CLEAR_REWERD;
			_stateStack.Phase = 0;
			break;
		}
	}

	private void clearRewerd()
	{
		switch (_stateStack.Phase) {
		case 0:
			clearRewerdObj.SetActive(true);
			clearRewerdObj.transform.localScale = Vector3.zero;
			_stateStack.Phase = 1;
			break;

		case 1:
			if(clearRewerdObj.GetComponent<ResultMenuClearRewerd>().isEnd == true){
            _stateStack.Phase = 2;
        }
			break;
			
		case 2:
			clearRewerdObj.SetActive(false);
			// Outside the tutorial, the sequence continues to treasure gain. In the tutorial, the
			// result state pulls itself and the scene changes here, because no bingo check state
			// was pushed beneath it.
			if(!IsTutorial) {
				mainState = (int)RESULTMENU_MAINSTATE_ID.TREASURE_GAIN;
				_stateStack.Phase = 0;
			}else{
				_stateStack.Pull();
				MoveNextScene ();
			}
			break;
		}
	}

	private void treasureGain()
	{
		switch (_stateStack.Phase) {
		case 0:
			treasureGainObj.SetActive(true);
			_stateStack.Phase = 1;
			break;

		case 1:
			if(treasureGainObj.GetComponent<ResultMenuTreasureGain>().isEnd == true){
            _stateStack.Phase = 2;
        }
			break;
			
		case 2:
			treasureGainObj.SetActive(false);
			mainState = (int)RESULTMENU_MAINSTATE_ID.SCORE_RANKING;
			_stateStack.Phase = 0;
			break;
		}
	}

	private void scoreRanking()
	{
		switch (_stateStack.Phase) {
		case 0:
			scoreRankingObj.SetActive(true);
			scoreRankingObj.transform.localScale = Vector3.zero;
			_stateStack.Phase = 1;
			break;

		case 1:
			if(scoreRankingObj.GetComponent<ResultMenuScoreRanking>().isEnd == true){
            _stateStack.Phase = 2;
        }
			break;
			
		case 2:
			scoreRankingObj.SetActive(false);
			// Last step: pulling the result state exposes the bingo check pushed in Start, which
			// then moves to the next scene.
			_stateStack.Pull();
			break;
		}
	}

	/// <summary>
	/// Phase 0 opens the details view and installs a fade callback that hides the stage when the
	/// fade starts and shows it when the fade ends. Phases 1 and 2 do nothing, so this step ends
	/// only through monsterDetailsEnd.
	/// </summary>
	private void monsterDetailsProc()
	{
		switch (_stateStack.Phase) {
		case 0:
			detailsRoot.SetActive(true);
			detailsBase.StartDetailsSet();
			detailsBase.FadeCallBack = (ResultMenuDetailsSetBase.ActionBack r) =>
			{
				if(r == ResultMenuDetailsSetBase.ActionBack.START)
				{
					StageObject.SetActive(false);
				}
				else if(r == ResultMenuDetailsSetBase.ActionBack.END)
				{
					StageObject.SetActive(true);
				}
			};
			_stateStack.Phase = 1;
			break;

		case 1:
			break;

		case 2:
			break;
		}
	}

	public void SetMonsterDetails()
	{
		mainState = (int)RESULTMENU_MAINSTATE_ID.MONSTER_DETAILS;
		_stateStack.Phase = 0;
	}

	/// <summary>
	/// Returns to the friend request at phase 1, so that panel is neither reactivated nor rescaled,
	/// and polling of its isEnd resumes.
	/// </summary>
	public void monsterDetailsEnd()
	{
		detailsRoot.SetActive(false);
		mainState = (int)RESULTMENU_MAINSTATE_ID.FRIEND_REQUEST;
		_stateStack.Phase = 1;
	}

	private void monsterObjLoad()
	{
		switch (_stateStack.Phase) {
		case 0:
			GameHelper.Log ("MonsterObjLoad Start");
			// Phase is set to 1 before the loader is pushed, so the next run of this step takes
			// case 1 instead of requesting again. Only the leader monster of the friend in
			// resultMenuData is requested.
			_stateStack.Phase = 1;
			
			_requestUnits.Clear();
			AddRequestUnit(resultMenuData.DetailsFriend.LeaderMonsterModelId);
			
			_stateCache.ClearResources();
			State.Push(this.StateMonsterLoader);
			break;
		case 1:
			GameHelper.Log ("MonsterObjLoad Main");
			
			// Replaces any earlier prefabs with the newly loaded units, then empties CachedUnits
			// so that a later load starts from an empty list.
			_assetsController.MonsterPrefabs.Clear();
			_assetsController.MonsterPrefabs.AddRange (CachedUnits);
			CachedUnits.Clear();
			
			mainState = (int)RESULTMENU_MAINSTATE_ID.MONSTER_DETAILS;
			_stateStack.Phase = 0;
			
			GameHelper.Log ("MonsterObjLoad Main End");
			break;
		case 2:
			break;
		}
	}
	
	private void dialogProc()
	{
		switch (_stateStack.Phase) {
		case 0:
			// Phase moves to 1 before the dialog state is pushed, so the next run of this step
			// checks the answer instead of opening the dialog again.
			_stateStack.Phase = 1;

			// Error dialogs push the connection error state instead; the dialog id, buttons and
			// arguments are then left as they were.
			if(!dialogSetting.isError){
				GameHelper.Log("NormalDialog");
				
				_dialog.Id = dialogSetting.name;
				_dialog.NoBtnDisp = false;
				
				if(dialogSetting.args != null)
				{
					_dialog.SetMessageArgs(dialogSetting.args);
				}
				
				_stateStack.Push (this.StateDialog);
				_stateStack.Extra = _dialog;
			}else{
				GameHelper.Log("ErrorDialog");
				_stateStack.Push (this.StateConnectionError);
			}

			break;

		case 1:
			// Only a Yes answer restores the saved mainState and Phase; any other result keeps
			// this step in phase 1, where it checks again on the next call.
			if (_dialog.Result == DialogCommon.Results.Yes){
				//復帰用のstate代入
				mainState = dialogSetting.previousMainState;
				_stateStack.Phase = dialogSetting.previousPhase;
				
				_isDialogNow = false;

				GameHelper.Log("DialogEnd");
			}

			break;

		case 2:
			break;
		}
	}

	/// <summary>
	/// Snapshot written by setDialog: the dialog id, its message arguments, the error flag, and the
	/// mainState and Phase to return to.
	/// </summary>
	private class DialogSetting
	{
		public string name;
		public int previousMainState = 0;
		public int previousPhase = 0;
		public string[] args = null;
		public bool isError = false;
	}

	/// <summary>
	/// Saves the current step and phase before switching to DIALOG, so that a Yes answer resumes
	/// exactly where things stopped. For example, a call during CLEAR_REWERD phase 1 returns to
	/// CLEAR_REWERD still waiting for its isEnd. When args is null, message arguments are not set.
	/// </summary>
	public void setDialog(string dialogName, string[] args, bool isError = false)
	{
		_isDialogNow = true;
		dialogSetting.name = dialogName;
		dialogSetting.previousMainState = mainState;
		dialogSetting.previousPhase = _stateStack.Phase;
		dialogSetting.args = args;
		dialogSetting.isError = isError;

		//ここでステートスタック変える
		mainState = (int)RESULTMENU_MAINSTATE_ID.DIALOG;
		_stateStack.Phase = 0;
	}

	/// <summary>
	/// Shows the first-monster presentation. The shade fades to full alpha over 1.0 second, and a
	/// hidden NewMonsterMenu is created as a child and given the list. The menu's apply action
	/// later runs firstMonsterEnd. Its START fade hides the shade and the stage, turns on the
	/// monster camera and notifies the clear-reward panel; END undoes all of this except the shade.
	/// </summary>
	public void setFirstMonster(List<Monster> mons)
	{
		//シェードを入れる
		_shadeObj.SetActive(true);

		//透明度設定
		TweenAlpha tween = TweenAlpha.Begin(_shadeObj, 1.0f, 1.0f);
		// Starting from 0 makes the fade begin fully transparent, whatever alpha the shade had
		// before.
		tween.from = 0.0f;
		tween.PlayForward();

		//レイヤー設定
		_shadeObj.layer = GameHelper.DefaultLayer;

		//子オブジェクト生成
		newMonsterMenuObj = NGUITools.AddChild (gameObject, newMonsterMenuPr);
		newMonsterMenu = newMonsterMenuObj.GetComponent<NewMonsterMenu> ();

		//消しとく
		newMonsterMenuObj.SetActive (false);

		_isFirstMonsterDirect = true;

		//新規モンスター作成
		newMonsterMenu.NewMonster = mons;

		//もんメニューの終了設定
		newMonsterMenu.ApplyAction(() =>
		{
			firstMonsterEnd();
		});

		newMonsterMenu.FadeCallBack = null;

		//フェイズコール
		newMonsterMenu.FadeCallBack = (NewMonsterMenu.ActionBack r) =>
		{
			if(r == NewMonsterMenu.ActionBack.START)
			{
				_shadeObj.SetActive(false);

				StageObject.SetActive(false);
				newMonsterCamera.SetActive(true);

				clearRewerdObj.GetComponent<ResultMenuClearRewerd>().SetNewMonsterOn();
			}
			else if(r == NewMonsterMenu.ActionBack.END)
			{
				clearRewerdObj.GetComponent<ResultMenuClearRewerd>().SetNewMonsterOff();

				newMonsterCamera.SetActive(false);
				StageObject.SetActive(true);
			}
		};
	}

	/// <summary>
	/// Destroys the instance created by setFirstMonster and clears the flag that
	/// IsFirstMonsterDirect reports.
	/// </summary>
	private void firstMonsterEnd()
	{
		newMonsterMenu.gameObject.SetActive (false);

		//object削除
		GameObject.Destroy (newMonsterMenuObj);

		_isFirstMonsterDirect = false;
	}

	/// <summary>
	/// Outside the tutorial, any bingo clear count above zero leads to BingoGet: a count of 2 logs
	/// BingoCount2 and loads BingoGet, while 0 loads QuestMenu. The tutorial always loads HomeMenu.
	/// </summary>
	private void MoveNextScene(){
		// BINGO済みかどうかチェック
		string nextScene;
		
		if(!IsTutorial){
			int bingoClearCount = resultMenuData.checkBingoClear ();
			if(bingoClearCount > 0)
			{
				GameHelper.Log("BingoCount" + bingoClearCount);
				nextScene = "BingoGet";
			}
			else
			{
				nextScene = "QuestMenu";
			}
		}else{
			nextScene = "HomeMenu";
		}
		
		// The callback after the load removes locked objects, except in dummy mode.
		Director.LoadLevelWithCallback
		(
			nextScene, 0.5f, () =>
			{
				if(!isDummy){
					Director.RemoveLockedObjects();
				}
			}
		);
	}

	private StateStack.Result StateEndMission_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		switch (_stateStack.Phase) {
		case 0:
			// Phase 1 idles while the coroutine runs. Success moves to phase 2, which pulls this
			// state. Failure resets Phase to 0 and pushes the connection error state, so the
			// request starts again once this state runs again.
			_stateStack.Phase = 1;

			IEnumerator endMission = resultMenuData.CoroutineEndMission_((ErrorCode r) => {
				if(r == ErrorCode.Error_None){
					_stateStack.Phase = 2;
				}else{
					_stateStack.Phase = 0;
					_stateStack.Push (this.StateConnectionError);
				}
			});
			StartCoroutine (endMission);
			break;

		case 1:
			break;

		case 2:
			GameHelper.Log("EndMission Success");
			_stateStack.Pull();
			break;
		}
		return result;
	}

	private StateStack.Result StateBGMLoader_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		GameData gameData = Director.GameData;
		StageInfo currentMission = gameData.GetMissionStageInfo();
		
		// A run with State.Begin true queues the result BGM and pushes the BGM loader; a later run
		// with Begin false pulls this wrapper. StateSELoader_ follows the same pattern.
		if (State.Begin)
		{
			AddRequestBGM("bgm_battleresult");

			State.Push(this.StateBGMLoader);
		}
		else
		{
			State.Pull();
		}

		return result;
	}

	private StateStack.Result StateSELoader_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		if(State.Begin)
		{
			string[] se = new string[]
			{
				"SE_button_select",
				"SE_button_cancel",
				"SE_countup",
				"JINGLE_Levelup",
				"JINGLE_rankup",
				"SE_challenge_clear",
				"SE_challenge_failed",
				"SE_bonuscoin",
				"JINGLE_challenge_perfect",
				"SE_monsterget",
				"SE_treasureselect",
				"SE_treasureget",
				"SE_highscore",
				"SE_ranking_change"
			};

			foreach (string item in se){
				AddRequestSE(item);
			}

			// Sounds for the new monster menu come from the serialized instance, which is loaded
			// before setFirstMonster creates its own.
			AddRequestSEs(newMonsterMenu.SoundString);

			State.Push(this.StateSELoader);
		}
		else
		{
			State.Pull();
		}
		
		return result;
	}

	/// <summary>
	/// Bingoチェック
	///  - 全て取得済み（＝報酬取得しておらずクリアしている状態）になっているか確認
	/// </summary>
	private StateStack.Result StateBingoCheck_()
	{
		StateStack.Result result = StateStack.Result.Yield;
		switch (_stateStack.Phase)
		{
		case 0:
			GameHelper.Log ("BingoCheck Start");
			_stateStack.Phase = 1;

			
			// Uses the same retry pattern as StateEndMission_; on success it pulls itself and
			// moves to the next scene.
			IEnumerator BingoCheck = resultMenuData.CoroutineBingoCheck_((ErrorCode r) => {
				if(r == ErrorCode.Error_None){
					_stateStack.Phase = 2;
				}else{
					_stateStack.Phase = 0;
					_stateStack.Push (this.StateConnectionError);
				}
			});
			StartCoroutine (BingoCheck);
			break;
			
		case 1:
			break;
			
		case 2:
			GameHelper.Log ("BingoCheck End");
			_stateStack.Pull();
			MoveNextScene();
			break;
		}
		return result;
	}

	public IEnumerator coroutineRequestFriend(System.Action<ErrorCode> callback)
	{
		// The error is cleared and the done flag reset first, so the wait cannot end on a stale
		// result. long.Parse throws if the friend's UserId is not numeric. After the wait, the
		// callback receives whatever _lastServerError then holds.
		ClearServerError(true);

		ResultMenuFriendRequest frdreq = friendRequestObj.GetComponent<ResultMenuFriendRequest>();
		frdreq.IsFriendRequestDone = false;
		
		EndMissionResponse endMission = resultMenuData.endMissionResponse;
		RequestHelper.requestFriend(frdreq, long.Parse (endMission.Friend.UserId));
		yield return StartCoroutine(CoroutineTimeOut(() => { return !frdreq.IsFriendRequestDone; }));

		callback (_lastServerError);
	}
}
}
