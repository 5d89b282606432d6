/*
 * Drives the sortie menu scene through a stack of state functions, showing one of three UI roots
 * at a time: foreign selection, party selection or monster details. Each screen state moves
 * through FadeIn, MainLoop and FadeOut using the shared _sceneId. Outside input sets root_id to
 * request a move. The active state then starts exit tweens, waits until the tweened elements stop,
 * swaps in the next state and records the screen it left in _sortie_bef_root_id, which the next
 * screen uses to pick its entry animation. Starting a battle sends a mission or raid request from
 * a coroutine that polls _missionDone, which the listener callbacks set. The result either loads
 * the Battle scene or returns to party selection, with error dialogs sequenced through
 * _battleStep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalledex.Menu;
using Dalledex.Network;
using MiniJSON;
using Dalledex.Engine;


namespace Dalledex.Sortie
{
	/// <summary>
	/// Implements both listener interfaces so RequestHelper can report mission and raid start
	/// results back to this scene through the on* callbacks.
	/// </summary>
	public class SceneSortieMenu : SceneDalledexBase, StartMissionListener.IEventListener, StartRaidListener.IEventListener
	{
		/// <summary>
		/// Phase of whichever screen state is active; every screen state sets it back to FadeIn
		/// before swapping, so the next state starts with its entry branch.
		/// </summary>
		public enum SceneMode : int
		{
			FadeIn,
			MainLoop,
			FadeOut
		};
		/// <summary>
		/// Used both as the move target in root_id and as the record of the previous screen; NONE
		/// means no move is pending, and DataLoad only marks entry from the loading state.
		/// </summary>
		public enum SORTIE_ROOT_ID : int
		{
			FOREIGN_SEL = 0,
			PARTY_SEL,
			DETAILS,
			CHANGE_SCENE,
			BATTLE_CHECK,
			DataLoad,
			HOME,
			Shop,
			NONE,
		};
		/// <summary>
		/// Read by StateChangeScene_ when root_id is CHANGE_SCENE; leaving foreign selection for
		/// "QuestMenu" keeps the header in place.
		/// </summary>
		private string _changeSceneName;
		public string ChangeSceneName {
			get { return this._changeSceneName; }
			set { this._changeSceneName = value; }
		}
		/// <summary>
		/// Pending move target; screen states act on it only while it is not NONE and reset it to
		/// NONE after each swap.
		/// </summary>
		private SORTIE_ROOT_ID _sortie_next_root_id;
		/// <summary>
		/// Screen most recently left, written by each screen state on exit and read on entry to
		/// choose which buttons animate in.
		/// </summary>
		private SORTIE_ROOT_ID _sortie_bef_root_id;
		public SORTIE_ROOT_ID root_id {
			get { return this._sortie_next_root_id; }
			set {
				if (this._sortie_next_root_id != value) {
					this._sortie_next_root_id = value;
				}
			}
		}
		GameObject _foreignsel_root;
		GameObject _partysel_root;
		GameObject _sortiedetails_root;
		private bool _assetbundleLoadFlag;
		private bool _dialogLoadFlag;
		private SortieData _sortieData;
		/// <summary>
		/// GameObject.Find does not return inactive objects, so the three roots are cached here
		/// while still active and only then hidden; each screen state activates its own root on
		/// entry.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			this._foreignsel_root = GameObject.Find("ForeignSel");
			this._partysel_root = GameObject.Find("PartySel");
			this._sortiedetails_root = GameObject.Find("SortieDetails");
			this._foreignsel_root.SetActive(false);
			this._partysel_root.SetActive(false);
			this._sortiedetails_root.SetActive(false);
			this._assetbundleLoadFlag = false;
			// With no pending move and the previous screen set to FOREIGN_SEL, nothing navigates
			// until StateSortieDataLoad overwrites the previous screen with DataLoad.
			this.root_id = SORTIE_ROOT_ID.NONE;
			this._sortie_bef_root_id = SORTIE_ROOT_ID.FOREIGN_SEL;
			this._sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
			this._sortieData.ForeignUpdateFlag = true;
			// When an NGUI UIRoot sits on this object, it is scaled to fit the Director's UI
			// height.
			this._uiRoot = GetComponent<UIRoot>();
			if (this._uiRoot != null) {
				this._uiRoot.fitHeight = true;
				this._uiRoot.manualHeight = Director.UIHeight;
			}
			this._sortieData.SortieBundle = GameObject.Find("BundleData").GetComponent<SortieBundleLoad>();
			this._assetsPool = AssetsController.Instance;
			this._monsterIdList.Clear();
			this._battleStep = 0;
			this._mainHomeBtn = _homeBtnObj.GetComponent<MonsterBoxMainContent>();
			this._mainHeader = _headerBtnObj.GetComponent<MonsterBoxMainContent>();
			_homeBtnObj.SetActive(false);
			// The header starts visible only when arriving from QuestMenu; the same check later
			// decides whether the home button animates in.
			if (Director.PrevScene == "QuestMenu") {
				_headerBtnObj.SetActive(true);
			} else {
				_headerBtnObj.SetActive(false);
			}
			// Preselects the party that the pending mission info already names.
			this._sortieData.SelectPartyId = (int)Director.GameData.MissionInfo.PartyNo;
			// Half the UI height scaled by 0.01, so a UI height of 1136 gives an orthographic size
			// of 5.68.
			this._camera.orthographicSize = Director.UIHeight * 0.5f * 0.01f;
		}
		/// <summary>
		/// StateSortieDataLoad is pushed first, so the loader and connection states sit above it.
		/// It cannot leave FadeIn before login, nor MainLoop before server data and bundles report
		/// loaded.
		/// </summary>
		protected override void Start()
		{
			this._stateStack.Push(StateSortieDataLoad);
			State.Push(StateTutorialLoader_);
			State.Push(StateSELoader_);
			State.Push(StateBGMLoader_);
			this._stateStack.Push(StateAssetsLoader);
			this._assetbundleLoadFlag = true;
			this._dialogLoadFlag = true;
			State.Push(StateConnect);
			LoadingActivate(0.0f, true);
		}
		/// <summary>
		/// MonsterObjLoad only raises a flag, and the loader state is pushed here from the frame
		/// loop. A _battleStep of 1, set by a battle request callback, opens the error dialog once
		/// and moves to step 2, where StateBattleCheck_ waits for the dialog to close.
		/// </summary>
		protected override void Update()
		{
			if (this._monsterLoadUpdateFlag) {
				this._monsterLoadUpdateFlag = false;
				this._stateStack.Push(StateMonsterLoadServer);
			}
			if(this._battleStep == 1) {
				this._sortieData.SetMaskDisp(false);
				this._battleStep = 2;	// 次のステップを行うときまで次は行わない
				SetErrorCodeDialog();
			}
			base.Update();
		}

		/// <summary>
		/// When State.Begin is set, it clears the resource cache and runs StateMonsterLoader. On
		/// return, the loaded units replace the asset pool's monster prefabs, and _monsterLoadFlag
		/// is raised so StateSortieDetails_ can show its screen. The id list is then emptied so the
		/// next load starts clean, and this state pulls itself.
		/// </summary>
		protected StateStack.Result StateMonsterLoadServer()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin) {
				this._stateCache.ClearResources();
				State.Push(StateMonsterLoader);
				return result;
			} else {
				this._assetsPool.MonsterPrefabs.Clear();
				this._assetsPool.MonsterPrefabs.AddRange(CachedUnits);
				CachedUnits.Clear();
				this._monsterLoadFlag = true;
				this._monsterIdList.Clear();
				State.Pull();
			}
			return result;
		}
		
		/// <summary>
		/// In FadeIn it waits for login, then starts the friend request and the bundle load and
		/// moves to MainLoop. MainLoop waits until the flags, ServerLoaded and the bundle's load
		/// flag are all set. It then resets the phase to FadeIn and swaps in the first screen.
		/// </summary>
		private StateStack.Result StateSortieDataLoad()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (this._sceneId == SceneMode.FadeIn) {
				if (!Director.IsLoggedIn) {
					return result;
				}
				this._assetbundleLoadFlag = true;
				this._dialogLoadFlag = true;
				this._sortieData.OnServerFriendConnector_();
				this._sortieData.SortieBundle.SetData();
				this._sceneId = SceneMode.MainLoop;
				
			} else if (this._sceneId == SceneMode.MainLoop) {
				if (this._assetbundleLoadFlag && this._dialogLoadFlag && this._sortieData.ServerLoaded) {
					if (this._sortieData.SortieBundle.GetLoadFlg()) {
						// 開始遷移
						this._sceneId = SceneMode.FadeIn;
						this._sortie_bef_root_id = SORTIE_ROOT_ID.DataLoad;
						// Returning from BattleLoader opens party selection with the stamina
						// warning; any other previous scene hides the loading view and opens
						// foreign selection after the tutorial check.
						if (Director.PrevScene == "BattleLoader") {
							this._stateStack.Swap(StatePartySel_);
							WarningDisp(true, "WarningStamina");
						} else
						{
							LoadingDeactivate();
							ForeignSelTutorialCheck();
							this._stateStack.Swap(StateForeignSel_);
						}
						// Continue with root_id cleared lets the swapped-in screen state run
						// without inheriting a stale move.
						result = StateStack.Result.Continue;
						this.root_id = SORTIE_ROOT_ID.NONE;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// With disp true, it looks up the template in _warningObjList by name and, if one is
		/// found, adds a copy as a child of this object. The copy is renamed to obj_name so a later
		/// false call can find it by name, and its "Dialog" child is opened if present. Each true
		/// call adds another copy, while a false call destroys the first direct child with that
		/// name.
		/// </summary>
		public void WarningDisp(bool disp, string obj_name)
		{
			if (disp == true)
			{
				GameObject objTemp = null;
				foreach (GameObject item in this._warningObjList)
				{
					if (item.name == obj_name)
					{
						objTemp = item;
						break;
					}
				}
				if (objTemp == null)
				{
					// An unknown name shows nothing.
					return;
				}
				objTemp = NGUITools.AddChild(this.gameObject, objTemp);
				objTemp.name = obj_name;
				Transform dialogObj = objTemp.transform.FindChild("Dialog");
				if (dialogObj != null)
				{
					DialogCommon dialog = dialogObj.gameObject.GetComponent<DialogCommon>();
					dialog.DialogUpdate();
					dialog.Open();
				}
				objTemp.SetActive(disp);
			}
			else
			{
				Transform objTransform = this.transform.FindChild(obj_name);
				if (objTransform != null)
				{
					// Destroyed at once with asset destruction allowed, so the child is gone
					// before this frame's later lookups.
					UnityEngine.Object.DestroyImmediate(objTransform.gameObject, true);
				}
			}
		}

		/// <summary>
		/// Requests the menu BGM, runs the generic BGM loader, and on return queues the track with
		/// the true flag before pulling itself.
		/// </summary>
		private StateStack.Result StateBGMLoader_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin) {
				AddRequestBGM(this._bgmMenu);
				State.Push(StateBGMLoader);
			} else {
				Director.MusicManager.Enqueue(this._bgmMenu, true);
				State.Pull();
			}
			return result;
		}
		/// <summary>
		/// Requests the four button and count-up sound effects before handing off to the generic SE
		/// loader.
		/// </summary>
		private StateStack.Result StateSELoader_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin) {
				AddRequestSE(this._seButtonCancel);
				AddRequestSE(this._seButtonDecide);
				AddRequestSE(this._seButtonSelect);
				AddRequestSE(this._seCountUp);
				State.Push(StateSELoader);
			} else {
				State.Pull();
			}
			return result;
		}

		/// <summary>
		/// Wraps the generic tutorial loader so it runs once and pulls itself on return.
		/// </summary>
		private StateStack.Result StateTutorialLoader_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin) {
				State.Push(StateTutorialLoader);
			} else {
				State.Pull();
			}
			return result;
		}

		/// <summary>
		/// FadeIn activates the foreign selection root and rebinds _mainContent and _mainBackBtn to
		/// its children; these fields are shared, so they always refer to the most recently entered
		/// screen. MainLoop waits for a move that ErrorCodeCheck allows and starts exit tweens.
		/// FadeOut waits for all four elements to stop, hides the root and swaps by root_id.
		/// </summary>
		private StateStack.Result StateForeignSel_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (this._sceneId == SceneMode.FadeIn) {
				this._assetbundleLoadFlag = true;
				this._dialogLoadFlag = true;
				
				// Until SortieData reports its server data as loaded, this branch does nothing and
				// the state yields, retrying next frame.
				if (this._assetbundleLoadFlag && this._dialogLoadFlag && this._sortieData.ServerLoaded) {
					this._foreignsel_root.SetActive(true);
					this._mainContent = this._foreignsel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					this._mainBackBtn = this._foreignsel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
					this._mainContent.StartMainContent();
					// 移動端にて分岐
					switch (this._sortie_bef_root_id)
					{
					case SORTIE_ROOT_ID.DataLoad:
						this._mainBackBtn.StartMainContent();
						if (Director.PrevScene == "QuestMenu") {
							_homeBtnObj.SetActive(true);
							this._mainHomeBtn.StartMainContent();
						}
						break;
					// Coming back from details brings back the back button plus the home button
					// and header that details entry hid.
					case SORTIE_ROOT_ID.DETAILS:
						this._mainBackBtn.StartMainContent();
						SetMonsterDetailsIn();
						break;
					}

					// Shows the two tutorial navigation pages and clears TutorialFlag so they
					// appear only once per ForeignSelTutorialCheck that set it.
					if (this._sortieData.TutorialFlag) {
						this._naviDialog.transform.localScale = Vector3.one;
						List<NaviMessageBox.Page> pages = new List<NaviMessageBox.Page>();
						pages.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, NaviAssist.NaviAssistMessageTextID.TutorialAssist00.ToString(), "UI_OK", "UI_CANCEL"));
						pages.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, NaviAssist.NaviAssistMessageTextID.TutorialAssist01.ToString(), "UI_OK", "UI_CANCEL"));
						State.Phase = 0;
						State.Phase++;
						PushStateNaviMessage(pages);
						this._sortieData.TutorialFlag = false;
					}
					// While ForeignGoFlag stays false, the MainLoop branch hides the mask once
					// entry tweens have finished.
					this._sortieData.ForeignGoFlag = false;
					this._sceneId = SceneMode.MainLoop;
					this._objInCheck = true;
				}
			} else if (this._sceneId == SceneMode.MainLoop) {
				// ErrorCodeCheck runs first on every MainLoop frame, so a pending server check can
				// block or cancel a move; on an error it clears root_id and opens the error
				// dialog.
				if (ErrorCodeCheck() && this.root_id != SORTIE_ROOT_ID.NONE) {
					this._sceneId = SceneMode.FadeOut;
					this._mainContent.EndMainContent();
					// Only the elements leaving with the screen get exit tweens: PARTY_SEL ends
					// just the main content, and CHANGE_SCENE keeps the header when the target is
					// QuestMenu.
					switch (this.root_id)
					{
					case SORTIE_ROOT_ID.DETAILS:
					case SORTIE_ROOT_ID.HOME:
						this._mainHomeBtn.EndMainContent();
						this._mainBackBtn.EndMainContent();
						this._mainHeader.EndMainContent();
						break;
					case SORTIE_ROOT_ID.CHANGE_SCENE:
						this._mainHomeBtn.EndMainContent();
						this._mainBackBtn.EndMainContent();
						if (ChangeSceneName != "QuestMenu") {
							this._mainHeader.EndMainContent();
						}
						break;
					}
				} else {
					ObjInCheck();
					if (this._sortieData.GetMaskDisp() && this._objInCheck == false && this._sortieData.ForeignGoFlag == false)
					{
						this._sortieData.SetMaskDisp(false);
					}
				}
			} else {
				// All four tweened elements must be idle before the swap; _mainHomeBtn and
				// _mainHeader come from Awake, the other two from this screen's root.
				if (this._mainContent.IteenMoveFlag == false && this._mainHomeBtn.IteenMoveFlag == false && 
				    this._mainBackBtn.IteenMoveFlag == false && this._mainHeader.IteenMoveFlag == false) {
					this._foreignsel_root.SetActive(false);
					this._sceneId = SceneMode.FadeIn;
					switch(this.root_id) {
					case SORTIE_ROOT_ID.PARTY_SEL:
						this._stateStack.Swap(StatePartySel_);
						break;
					case SORTIE_ROOT_ID.CHANGE_SCENE:
						this._stateStack.Swap(StateChangeScene_);
						break;
					case SORTIE_ROOT_ID.DETAILS:
						SetMonsterDetailsOut();
						break;
					// Hides the shared buttons, starts the transition to HomeMenu and pulls this
					// state off the stack.
					case SORTIE_ROOT_ID.HOME:
						this._homeBtnObj.SetActive(false);
						this._headerBtnObj.SetActive(false);
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
						this._stateStack.Pull();
						break;
					}
					// Recorded after the swap so the details state, entered through
					// SetMonsterDetailsOut, knows to return here.
					this._sortie_bef_root_id = SORTIE_ROOT_ID.FOREIGN_SEL;
					result = StateStack.Result.Continue;
					this.root_id = SORTIE_ROOT_ID.NONE;
				}
			}
			
			return result;
		}

		/// <summary>
		/// Shows the home button and header objects and starts their entry tweens; used when
		/// arriving from details or from the data load.
		/// </summary>
		private void SetMonsterDetailsIn()
		{
			this._homeBtnObj.SetActive(true);
			this._headerBtnObj.SetActive(true);
			this._mainHomeBtn.StartMainContent();
			this._mainHeader.StartMainContent();
		}
		/// <summary>
		/// Releases the tapped icon's TapReaction and drops the reference so it is not released
		/// twice, hides the shared buttons, then swaps to the details state.
		/// </summary>
		private void SetMonsterDetailsOut()
		{
			if (this._sortieData.DetaileMonsterIconObj != null)
			{
				this._sortieData.DetaileMonsterIconObj.GetComponent<TapReaction>().ReleaseFinishedInit();
				this._sortieData.DetaileMonsterIconObj = null;
			}
			this._homeBtnObj.SetActive(false);
			this._headerBtnObj.SetActive(false);
			this._stateStack.Swap(StateSortieDetails_);
		}

		/// <summary>
		/// Index 100 of the player's tutorial flags decides whether the tutorial pages are shown
		/// and the tutorial friend request is sent.
		/// </summary>
		private void ForeignSelTutorialCheck()
		{
			this._sortieData.TutorialFlag = false;
			if (!gv.Instance.My.TutorialFlag[100])
			{
				this._sortieData.TutorialFlag = true;
				this._sortieData.OnServerFriendTutorial();
			}
		}

		private bool _objInCheck;
		/// <summary>
		/// After an entry, it waits for the main content tween to stop, then hides the mask and
		/// stops checking; with no main content bound, it just stops checking.
		/// </summary>
		private void ObjInCheck()
		{
			if (this._objInCheck) {
				if (this._mainContent != null) {
					if (this._mainContent.IteenMoveFlag == false) {
						this._sortieData.SetMaskDisp(false);
						this._objInCheck = false;
					}
				} else {
					this._objInCheck = false;
				}
			}
		}

		/// <summary>
		/// Model ids to load for the details screen; MonsterObjLoad turns them into unit requests
		/// and StateMonsterLoadServer empties the list after loading.
		/// </summary>
		public List<string> _monsterIdList = new List<string>();
		private bool _monsterLoadUpdateFlag;
		/// <summary>
		/// Lowers _monsterLoadFlag so details entry waits, rebuilds the request list from
		/// _monsterIdList and leaves the loader push to Update.
		/// </summary>
		public void MonsterObjLoad()
		{
			this._monsterLoadFlag = false;
			this._requestUnits.Clear();
			foreach (string monsterId in this._monsterIdList) {
				AddRequestUnit(monsterId);
			}
			this._monsterLoadUpdateFlag = true;
		}
		/// <summary>
		/// When State.Begin is set and an assistant is selected, it shows the loading view, queues
		/// one model and starts loading. That model is the selected monster's if there is one,
		/// otherwise the assistant leader's. With no assistant, loading counts as done. Unlike the
		/// other screens, MainLoop here does not consult ErrorCodeCheck.
		/// </summary>
		private StateStack.Result StateSortieDetails_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (State.Begin) {
				if (this._sortieData.SelectAssistant != null) {
					LoadingActivate(0.0f, true);
					if (this._sortieData.SelectMonster != null) {
						this._monsterIdList.Add(this._sortieData.SelectMonster.MonsterModelId);
					} else {
						this._monsterIdList.Add(this._sortieData.SelectAssistant.LeaderMonsterModelId);
					}
					MonsterObjLoad();
					return result; 
				} else {
					this._monsterLoadFlag = true;
				}
			}
			
			if (this._sceneId == SceneMode.FadeIn) {
				// Waits for the server data and the monster load before hiding the loading view
				// and showing details.
				if (this._assetbundleLoadFlag && this._sortieData.ServerLoaded && this._monsterLoadFlag) {
					LoadingDeactivate();
					this._sortiedetails_root.SetActive(true);
					this._mainContent = this._sortiedetails_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					this._mainBackBtn = this._sortiedetails_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
					this._mainContent.StartMainContent();
					this._mainBackBtn.StartMainContent();
					this._sceneId = SceneMode.MainLoop;
					this._objInCheck = true;
				}
				
			} else if (this._sceneId == SceneMode.MainLoop) {
				if (this.root_id != SORTIE_ROOT_ID.NONE) {
					this._sceneId = SceneMode.FadeOut;
					this._mainContent.EndMainContent();
					this._mainBackBtn.EndMainContent();
				} else {
					ObjInCheck();
				}
			} else {
				if (this._mainContent.IteenMoveFlag == false 
				    && this._mainBackBtn.IteenMoveFlag == false) {
					this._sceneId = SceneMode.FadeIn;
					this._sortiedetails_root.SetActive(false);
					// Returns to the screen recorded in _sortie_bef_root_id. Example: party
					// selection sets root_id to DETAILS, swaps here, then records PARTY_SEL.
					// Leaving details swaps back to StatePartySel_, which sees DETAILS and
					// restarts the back, home and header tweens.
					switch (this._sortie_bef_root_id) {
					case SORTIE_ROOT_ID.FOREIGN_SEL:
						this._stateStack.Swap(StateForeignSel_);
						break;
					case SORTIE_ROOT_ID.PARTY_SEL:
						this._stateStack.Swap(StatePartySel_);
						break;
					case SORTIE_ROOT_ID.HOME:
						this._homeBtnObj.SetActive(false);
						this._headerBtnObj.SetActive(false);
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
						this._stateStack.Pull();
						break;
					}
					this._sortie_bef_root_id = SORTIE_ROOT_ID.DETAILS;
					result = StateStack.Result.Continue;
					this.root_id = SORTIE_ROOT_ID.NONE;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Set by the mission and raid callbacks and polled by the request coroutines.
		/// </summary>
		private bool _missionDone;
		/// <summary>
		/// 0 after a successful start, otherwise the server's failure code.
		/// </summary>
		private int _missionCode;
		/// <summary>
		/// 0 while waiting, 1 when a request failed and the error dialog is still to be opened, 2
		/// once Update has opened it.
		/// </summary>
		private int _battleStep;
		/// <summary>
		/// Raised before StateBattleCheck_ runs so its next run sends the start request.
		/// </summary>
		private bool _firstDone = false;
		
		private bool _monsterLoadFlag;
		
		private MonsterBoxMainContent _mainContent;
		private MonsterBoxMainContent _mainHomeBtn;
		private MonsterBoxMainContent _mainBackBtn;
		private MonsterBoxMainContent _mainHeader;
		private UIRoot _uiRoot;
		private SceneMode _sceneId;
		/// <summary>
		/// Stores the code that SetErrorCodeDialog later passes to SetServerError before pushing
		/// the connection error state.
		/// </summary>
		public void SetErrorCode(ErrorCode code) {
			this._severErrorCode = code;
		}
		public void SetErrorCodeCrear() {
			ClearServerError(true);
		}
		public void SetErrorCodeDialog() {
			State.Phase = 0;
			SetServerError(this._severErrorCode);
			State.Push(StateConnectionError);
		}

		/// <summary>
		/// When set, the next screen move waits for ServerLoaded and is cancelled if the stored
		/// code is an error.
		/// </summary>
		private bool _serverErrorCheck;
		private ErrorCode _severErrorCode;
		public bool ServerErrorCheck {
			get { return _serverErrorCheck; }
			set { this._serverErrorCheck = value; }
		}
		/// <summary>
		/// Returns true at once when no check is armed. When one is armed, it returns false until
		/// ServerLoaded, then disarms. It allows the move only for Error_None; otherwise it clears
		/// root_id and opens the error dialog.
		/// </summary>
		private bool ErrorCodeCheck() {
			if (ServerErrorCheck) {
				if (_sortieData.ServerLoaded) {
					ServerErrorCheck = false;
					if (this._severErrorCode == ErrorCode.Error_None) {
						return true;
					} else {
						root_id = SORTIE_ROOT_ID.NONE;
						SetErrorCodeDialog();
						return false;
					}
				} else {
					return false;
				}
			} else {
				return true;
			}
		}
		public void SetLoadActive() {
			LoadingActivate(0.0f, true);
		}
		public void SetLoadDeactivate() {
			LoadingDeactivate();
		}

		public ErrorDealings GetMainBaseErrorDealing() {
			return GetErrorDealing(_lastServerError);
		}
		
		/// <summary>
		/// True when no dialog exists or the dialog has a result, i.e. it has been answered.
		/// </summary>
		public bool GetDialogEnd() {
			if (this._dialog == null) { return true; }
			if (this._dialog.Result != DialogCommon.Results.None) { return true; }
			return false;
		}

		/// <summary>
		/// True when no dialog exists or it is still unanswered; both helpers return true for a
		/// missing dialog.
		/// </summary>
		public bool GetDialogOpenEnd() {
			if (this._dialog == null) { return true; }
			if (this._dialog.Result == DialogCommon.Results.None) { return true; }
			return false;
		}

		/// <summary>
		/// The previous screen decides the entry. After BATTLE_CHECK the root stayed active, so
		/// nothing restarts. After PARTY_SEL only the main content is left alone. Arrivals from
		/// DETAILS or DataLoad also bring in the back, home and header tweens.
		/// </summary>
		private StateStack.Result StatePartySel_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (this._sceneId == SceneMode.FadeIn) {
				this._assetbundleLoadFlag = true;
				this._dialogLoadFlag = true;

				//初回
				if (this._assetbundleLoadFlag && this._dialogLoadFlag && this._sortieData.ServerLoaded) {
					this._partysel_root.SetActive(true);
					this._mainContent = this._partysel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					this._mainBackBtn = this._partysel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
					if (this._sortie_bef_root_id != SORTIE_ROOT_ID.BATTLE_CHECK) {
						if (this._sortie_bef_root_id != SORTIE_ROOT_ID.PARTY_SEL) {
							this._mainContent.StartMainContent();
						}
						// 移動端にて分岐
						switch (this._sortie_bef_root_id)
						{
						case SORTIE_ROOT_ID.DETAILS:
						case SORTIE_ROOT_ID.DataLoad:
							this._mainBackBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						}
					}

					this._sceneId = SceneMode.MainLoop;
					this._objInCheck = true;
				}
			}
			else if (this._sceneId == SceneMode.MainLoop) {
				if (ErrorCodeCheck() && this.root_id != SORTIE_ROOT_ID.NONE) {
					this._sceneId = SceneMode.FadeOut;
					// A battle check leaves the party screen on display, so no exit tweens start.
					if (this.root_id != SORTIE_ROOT_ID.BATTLE_CHECK) {
						this._mainContent.EndMainContent();
						switch (this.root_id)
						{
						case SORTIE_ROOT_ID.DETAILS:
						case SORTIE_ROOT_ID.CHANGE_SCENE:
						case SORTIE_ROOT_ID.HOME:
						case SORTIE_ROOT_ID.Shop:
							this._mainHomeBtn.EndMainContent();
							this._mainBackBtn.EndMainContent();
							this._mainHeader.EndMainContent();
							break;
						}
					}
				} else {
					ObjInCheck();
				}
			}
			else {
				if (this._mainContent.IteenMoveFlag == false && this._mainHomeBtn.IteenMoveFlag == false && 
				    this._mainBackBtn.IteenMoveFlag == false && this._mainHeader.IteenMoveFlag == false) {
					this._sceneId = SceneMode.FadeIn;
					// The root stays active for BATTLE_CHECK so a failed start can return without
					// re-entering visually.
					if (this.root_id != SORTIE_ROOT_ID.BATTLE_CHECK) {
						this._partysel_root.SetActive(false);
					}
					switch(this.root_id) {
					case SORTIE_ROOT_ID.FOREIGN_SEL:
						this._naviPartySel.DestroyNaviIcon();
						this._stateStack.Swap(StateForeignSel_);
						break;
					case SORTIE_ROOT_ID.CHANGE_SCENE:
						this._naviPartySel.DestroyNaviIcon();
						this._stateStack.Swap(StateChangeScene_);
						break;
					// Arms StateBattleCheck_ to send its request on the first run.
					case SORTIE_ROOT_ID.BATTLE_CHECK:
						this._firstDone = true;
						this._stateStack.Swap(StateBattleCheck_);
						break;
					case SORTIE_ROOT_ID.DETAILS:
						SetMonsterDetailsOut();
						break;
					case SORTIE_ROOT_ID.HOME:
						this._homeBtnObj.SetActive(false);
						this._headerBtnObj.SetActive(false);
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
						this._stateStack.Pull();
						break;
					case SORTIE_ROOT_ID.Shop:
						Director.TransitionBase.LoadLevel("Renrarex", 0.5f, 1.0f, true);
						this._stateStack.Pull();
						break;
					}
					this._sortie_bef_root_id = SORTIE_ROOT_ID.PARTY_SEL;
					result = StateStack.Result.Continue;
					this.root_id = SORTIE_ROOT_ID.NONE;
				}
			}
			return result;
		}

		/// <summary>
		/// Starts the transition to ChangeSceneName on each run and yields, so the state stays on
		/// the stack until the scene changes.
		/// </summary>
		private StateStack.Result StateChangeScene_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			Director.TransitionBase.LoadLevel(this.ChangeSceneName, 0.0f, 1.0f, true);
			return result;
		}
		
		/// <summary>
		/// The armed run resets the request state, records BATTLE_CHECK and arms ErrorCodeCheck. It
		/// then starts the raid coroutine when coming from RaidMenu, otherwise the mission
		/// coroutine. Later runs wait on _battleStep; at 2 with the dialog answered, the error
		/// dealing decides whether to resend, stay masked, or return to party selection.
		/// </summary>
		private StateStack.Result StateBattleCheck_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (this._firstDone) {
				this._missionDone = false;
				this._missionCode = 0;
				this._firstDone = false;
				this._sortie_bef_root_id = SORTIE_ROOT_ID.BATTLE_CHECK;
				this.ServerErrorCheck = true;
				ClearServerError(true);
				SetErrorCode(ErrorCode.Error_None);
				this._battleStep = 0;
				if (Director.PrevScene == "RaidMenu") {
					StartCoroutine(CoroutineLoaderRaid((ErrorCode r) => {
						// Success with code 0 loads Battle; code 29 or any other failure code
						// returns to party selection; a server error sets _battleStep to 1 for
						// Update to handle.
						if (r == ErrorCode.Error_None) {
							if (this._missionCode == 0) {
								Director.MusicManager.Enqueue("", true);
								this._sortieData.SetMaskDisp(true);
								Director.TransitionBase.LoadLevel("Battle", 0.5f, 1.0f, true);
								this._stateStack.Pull();
							} else if (this._missionCode == 29) {	// 体力不足
								this._sortieData.SetMaskDisp(false);
								this._stateStack.Swap(StatePartySel_);
								result = StateStack.Result.Continue;
								this.root_id = SORTIE_ROOT_ID.NONE;
								SetErrorCode(ErrorCode.Error_None);
							} else {
								this._sortieData.SetMaskDisp(false);
								this._stateStack.Swap(StatePartySel_);
								result = StateStack.Result.Continue;
								this.root_id = SORTIE_ROOT_ID.NONE;
							}
						} else {
							LoadingDeactivate();
							this._battleStep = 1;
						}
					}));
				} else {
					StartCoroutine(CoroutineLoader_((ErrorCode r) => {
						if (r == ErrorCode.Error_None) {
							if (this._missionCode == 0) {
								Director.MusicManager.Enqueue("", true);
								LoadingDeactivate();
								this._sortieData.SetMaskDisp(true);
								Director.TransitionBase.LoadLevel("Battle", 0.5f, 1.0f, true);
								this._stateStack.Pull();
							} else if (this._missionCode == 29) {	// 体力不足
								LoadingDeactivate();
								this._sortieData.SetMaskDisp(false);
								ClearServerError(true);
								
								// Chooses the stamina warning variant by whether any stamina drink
								// items exist.
								if (_sortieData.StaminaDrinkItem != null &&  0 < _sortieData.StaminaDrinkItem.Count) {
									WarningDisp(true, "WarningStaminaUse");
								} else {
									WarningDisp(true, "WarningStamina");
								}
								this._stateStack.Swap(StatePartySel_);
								result = StateStack.Result.Continue;
								this.root_id = SORTIE_ROOT_ID.NONE;
							} else {
								LoadingDeactivate();
								// Marking PARTY_SEL means the return entry does not restart the
								// main content tween.
								this._sortie_bef_root_id = SORTIE_ROOT_ID.PARTY_SEL;
								this._sortieData.SetMaskDisp(false);
								this._stateStack.Swap(StatePartySel_);
								result = StateStack.Result.Continue;
								this.root_id = SORTIE_ROOT_ID.NONE;
							}
						} else {
							LoadingDeactivate();
							this._battleStep = 1;
						}
					}));
				}
			} else {
				if (this._battleStep == 0) {return result;}
				if (this._battleStep == 1) {return result;}
				if (this._battleStep == 2 && GetDialogEnd()) {
					
					// Retry and the final branch re-arm the request and show the loading view;
					// Reboot or higher leaves the mask up with _battleStep at 0, so no further
					// request is made.
					if (GetMainBaseErrorDealing() == ErrorDealings.Retry) {
						SetLoadActive();
						this._firstDone = true;
						this._battleStep = 0;
					}else if (GetMainBaseErrorDealing() >= ErrorDealings.Reboot) {

						if (this._missionCode == 29) {
							this._sortieData.SetMaskDisp(true);
							this._battleStep = 0;

						} else {
							this._sortieData.SetMaskDisp(true);
							this._battleStep = 0;
						}

					} else if (GetMainBaseErrorDealing() == ErrorDealings.Warning) {  // 体力不足なら警告
						// A Warning dealing clears every error state and returns to party
						// selection, so the next battle attempt starts unblocked.
						this._battleStep = 0;
						// エラーを表示を戻す。めんどいので全て初期化して。（エラー出すと戻れなくなるので）
						ServerErrorCheck = false;
						ClearServerError(true);
						SetErrorCode(ErrorCode.Error_None);
						this._sortieData.SetMaskDisp(false);
						this._sceneId = SceneMode.FadeIn;
						this._stateStack.Swap(StatePartySel_);
						result = StateStack.Result.Continue;
						this.root_id = SORTIE_ROOT_ID.NONE;
					} else {
						SetLoadActive();
						this._firstDone = true;
						this._battleStep = 0;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Shows the loading view and clears any previous error before the request. It then yields
		/// at least one frame and keeps yielding until a callback sets _missionDone, which
		/// StateBattleCheck_ resets beforehand so an earlier attempt cannot end the wait early.
		/// Finally it passes _serverError to the callback.
		/// </summary>
		private IEnumerator CoroutineLoader_(Action<ErrorCode> callback)
		{
			GameData gameData = Director.GameData;
			GameData.StartMissionInfo mission = gameData.MissionInfo;
			LoadingActivate(0.0f, true);
						
			// 受けるイベントの設定
			mission.IsStandalone = false;
			
			ClearServerError(true);
			
			RequestHelper.startMission(this,
			                           mission.AreaId,
			                           mission.StageId,
			                           mission.Difficulty,
			                           mission.PartyNo,
			                           mission.FriendUserId);
			
			do {
				yield return null;
			} while (!this._missionDone);
			
			callback(this._serverError);
		}
		/// <summary>
		/// Same wait as CoroutineLoader_ but sends startRaid with the FullPower or Normal attack
		/// type from the raid data, and hides the loading view before the callback.
		/// </summary>
		private IEnumerator CoroutineLoaderRaid(Action<ErrorCode> callback)
		{
			GameData gameData = Director.GameData;
			GameData.StartMissionInfo mission = gameData.MissionInfo;
			GameData.RaidInfo raid = gameData.RaidData;
			LoadingActivate(0.0f, true);
			
			// 受けるイベントの設定
			mission.IsStandalone = false;
			
			ClearServerError(true);
			
			if (raid.IsFullAttack) {
				RequestHelper.startRaid(this,
				                        raid.RaidID,
				                        gv.RaidAttackType.FullPower,
				                        mission.PartyNo,
				                        mission.FriendUserId);
			} else {
				RequestHelper.startRaid(this,
				                        raid.RaidID,
				                        gv.RaidAttackType.Normal,
				                        mission.PartyNo,
				                        mission.FriendUserId);
			}
			
			do {
				yield return null;
			} while (!this._missionDone);
			LoadingDeactivate();
			callback(this._serverError);
		}

		/// <summary>
		/// Stores the response as mission data for the battle scene, then marks the request
		/// finished with code 0.
		/// </summary>
		public void onStartMission(StartMissionResponse response)
		{
			GameHelper.Log("*** Start mission success.");
			Director.GameData.MissionData = response;
			this._missionDone = true;
			this._missionCode = 0;
			
			// Windowsビルド用。デバッグデータ書き出し。
			Director.GameData.DumpMissionData();
		}
		
		/// <summary>
		/// For code 29 neither SetErrorCode nor SetServerError is called, so StateBattleCheck_
		/// handles it through its _missionCode == 29 branches rather than the error dialog.
		/// </summary>
		public void onStartMissionFailed(int errorCode)
		{
			GameHelper.Log("*** Start mission failed(" + errorCode + ").");
			this._missionDone = true;
			this._missionCode = errorCode;
			if (this._missionCode != 29) {	// 体力不足
				SetErrorCode((ErrorCode)errorCode);
				SetServerError((ErrorCode)errorCode);
			}
		}

		public void onStartRaid(StartRaidResponse response)
		{
			GameHelper.Log("*** Start Raid success.");
			Director.GameData.MissionData = response;
			this._missionDone = true;
			this._missionCode = 0;
		}
		
		/// <summary>
		/// Unlike the mission callback, every raid failure code, 29 included, is stored as a server
		/// error.
		/// </summary>
		public void onStartRaidFailed(int errorCode)
		{
			GameHelper.Log("*** Start Raid failed(" + errorCode + ").");
			this._missionDone = true;
			this._missionCode = errorCode;
			
			SetErrorCode((ErrorCode)errorCode);
			SetServerError((ErrorCode)errorCode);
		}

		/// <summary>
		/// Navigation icon helper for party selection, whose icons are destroyed when leaving for
		/// foreign selection or another scene.
		/// </summary>
		[SerializeField]
		private NaviIconCreate _naviPartySel;
		[SerializeField]
		private GameObject _homeBtnObj;
		[SerializeField]
		private GameObject _headerBtnObj;
		[SerializeField]
		private Camera _camera;

		/// <summary>
		/// Asset names passed to the BGM and SE loader requests.
		/// </summary>
		private string _bgmMenu = "bgm_mainmenu";
		private string _seButtonCancel = "se_button_cancel";
		private string _seButtonDecide = "se_button_decide";
		private string _seButtonSelect = "se_button_select";
		private string _seCountUp = "se_countup";
		[SerializeField]
		private List<GameObject> _warningObjList = new List<GameObject>();
		private ResourceCache _cache = new ResourceCache();
		private Dalledex.Engine.AssetsController _assetsPool;
	}
}
