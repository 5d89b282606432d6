/*
 * Runs the monster-box menu scene as a set of screens driven by the state stack inherited from
 * SceneDalledexBase. Awake caches every screen root by name and hides it, and Start stacks the
 * connection, asset, sound, tutorial and data loaders; StateMonsterBoxDataLoad then swaps in the
 * menu screen. Most screen states step the shared _sceneId through three phases. FadeIn waits for
 * server data, shows the screen's root and starts its MonsterBoxMainContent animations; MainLoop
 * waits for other code to set root_id; FadeOut waits for those animations to stop, hides the root
 * and swaps in the next screen's state. The button fields are rebound by each screen on entry.
 * _monsterbox_bef_root_id, written on each exit, tells the next screen which parts to animate in
 * and tells the details screen where to go back to.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalledex;
using Dalledex.Engine;
using Dalledex.Network;

namespace Dalledex
{
	namespace Menu
	{
		/// <summary>
		/// Scene component for the monster box. The state stack, the loaders, the dialogs, the
		/// loading overlay and the server-error handling it calls are inherited from
		/// SceneDalledexBase.
		/// </summary>
		public class SceneMonsterBox : SceneDalledexBase
		{
			/// <summary>
			/// Names each screen of the box. Held in root_id, a value is the screen requested next:
			/// NONE means no request is pending, HOME leaves for the HomeMenu scene, and DataLoad
			/// marks the first entry to the menu after the loaders finish.
			/// </summary>
			public enum MONSTERBOX_ROOT_ID
			{
				MONSTER_MENU,
				PARTY_DETAILS,
				MEMBER_SEL,
				MEMBER_CHANGE,
				MONSTER_DETAILS,
				POWERUP_SEL,
				POWERUP_SELCONFIRM,
				POWERUP_CONFIRM,
				POWERUP_MATSEL,
				POWERUP_DIRECT,
				POWERUP_RESULT,
				EVOLVE_BASESEL,
				EVOLVE_CONFIRM,
				EVOLVE_DIRECT,
				EVOLVE_RESULT,
				SELL_MONSTER,
				EVOLVE_ITEMBOX,
				MONSTER_LIST,
				SKILLUP_BASESEL,
				SKILLUP_CONFIRM,
				SKILLUP_MATSEL,
				SKILLUP_DIRECT,
				SKILLUP_RESULT,
				ILLUSTRATED_SEL,
				DataLoad,
				HOME,
				NONE
			};

			/// <summary>
			/// Phase of the running screen state. LoadData is used only by StateIllustratedSel_,
			/// and StateMonsterBoxDataLoad reuses FadeIn and MainLoop to mean not started and
			/// waiting.
			/// </summary>
			public enum SceneMode
			{
				FadeIn,
				LoadData,
				MainLoop,
				FadeOut
			}

			/// <summary>
			/// Screen roots are looked up by name in Awake and hidden there. A screen state
			/// normally shows only its own root, but the member-change and power-up select-confirm
			/// screens keep the matching select screen's root up beneath an overlay root.
			/// </summary>
			private GameObject _monsterbox_root = null;

			private GameObject _partydetails_root = null;
			private GameObject _membersel_root = null;
			private GameObject _memberbackbg_root = null;
			private GameObject _memberchange_root = null;
			private GameObject _monsterdetails_root = null;
			
			private GameObject _powerupsel_root = null;
			private GameObject _powerupselconfirm_root = null;
			private GameObject _powerupconfirm_root = null;
			private GameObject _powerupmatsel_root = null;
			private GameObject _powerupdirect_root = null;
			private GameObject _powerupresult_root = null;
			
			private GameObject _evolvebasesel_root = null;
			private GameObject _evolveconfirm_root = null;
			private GameObject _evolvedirect_root = null;
			private GameObject _evolveresult_root = null;
			
			private GameObject _sellmonster_root = null;
			private GameObject _evolveitembox_root = null;
			private GameObject _monsterlist_root = null;
			
			private GameObject _skillupbasesel_root = null;
			private GameObject _skillupconfirm_root = null;
			private GameObject _skillupmatsel_root = null;
			private GameObject _skillupdirect_root = null;
			private GameObject _skillupresult_root = null;
			
			private GameObject _illustratedsel_root = null;
			
			private UIRoot _uiRoot = null;
			
			/// <summary>
			/// Animation controllers of the current screen, rebound in each FadeIn. _mainHomeBtn
			/// and _mainHeader are bound once in Awake and shared by all screens. A screen that
			/// does not rebind one of the other fields leaves it pointing at the previous screen's
			/// object, and some FadeOut checks still poll that object.
			/// </summary>
			private MonsterBoxMainContent _mainContent = null;
			private MonsterBoxMainContent _mainHomeBtn = null;
			private MonsterBoxMainContent _mainBackBtn = null;
			private MonsterBoxMainContent _mainEnterBtn = null;
			private MonsterBoxMainContent _mainSortBtn = null;
			private MonsterBoxMainContent _mainHeader = null;
			
			/// <summary>
			/// Pending screen request. Other code sets it through root_id, the screen states watch
			/// it in MainLoop, and every transition shown here resets it to NONE after swapping.
			/// </summary>
			private MONSTERBOX_ROOT_ID _monsterbox_next_root_id = MONSTERBOX_ROOT_ID.NONE;
			/// <summary>
			/// Screen that was active before the current one, written on each exit. Entry code
			/// switches on it to choose which buttons to animate in and whether to bring back the
			/// home button and header. The details screen swaps back to the screen it names.
			/// </summary>
			private MONSTERBOX_ROOT_ID _monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.MONSTER_MENU;
			/// <summary>
			/// Screen currently shown, set in each FadeIn. It holds DataLoad from Awake until the
			/// menu first appears.
			/// </summary>
			private MONSTERBOX_ROOT_ID _monsterBoxNowRootId    = MONSTERBOX_ROOT_ID.NONE;
			/// <summary>
			/// Because the setter compares before writing, it acts like a plain assignment. Setting
			/// any value other than NONE while a screen is in MainLoop starts that screen's exit,
			/// though some screens first require ErrorCodeCheck to pass.
			/// </summary>
			public MONSTERBOX_ROOT_ID root_id
			{
				get {return _monsterbox_next_root_id;}
				set {if (_monsterbox_next_root_id != value) {_monsterbox_next_root_id = value;}}
			}
			
			public MONSTERBOX_ROOT_ID NowRootId
			{
				get {return _monsterBoxNowRootId;}
				set {if (_monsterBoxNowRootId != value) {_monsterBoxNowRootId = value;}}
			}
			
			/// <summary>
			/// One phase variable is shared by all screen states, so most exits set it back to
			/// FadeIn before swapping; that lets the next state begin with its own entry.
			/// </summary>
			private SceneMode _sceneId = SceneMode.FadeIn;
			private MonsterBoxData _monsterData = null;
			
			/// <summary>
			/// Both flags are set true in Start and again in StateMonsterBoxDataLoad. Both must be
			/// true, together with the server and bundle loads, before the menu is first shown.
			/// </summary>
			private bool _assetbundleLoadFlag = false;
			private bool _dialogLoadFlag      = false;
			
			/// <summary>
			/// _monsterLoadFlag goes false when MonsterObjLoad queues models, and true once
			/// StateMonsterLoadServer has moved them into the asset pool. _monsterLoadUpdateFlag
			/// hands that request to the next Update, which pushes the loader state.
			/// </summary>
			private bool _monsterLoadFlag       = false;
			private bool _monsterLoadUpdateFlag = false;

			/// <summary>
			/// Set through ServerErrorCheck around a server request. While it is true,
			/// ErrorCodeCheck holds screen changes back until MonsterBoxData reports ServerLoaded.
			/// </summary>
			private bool _serverErrorCheck = false;
			public  bool ServerErrorCheck
			{
				get {return _serverErrorCheck;}
				set {_serverErrorCheck = value;}
			}
			/// <summary>
			/// _objInCheck is armed at the end of each entry so that ObjInCheck hides the mask once
			/// the entry animation stops. _severErrorCode keeps the code last given to
			/// SetErrorCode, for use by ErrorCodeCheck and SetErrorCodeDialog.
			/// </summary>
			private bool _objInCheck   = false;
			private ErrorCode _severErrorCode = ErrorCode.Error_None;
			
			/// <summary>
			/// Instance created by WarningDisp when a warning is shown; it is set back to null when
			/// the warning is hidden.
			/// </summary>
			private GameObject _warningObj = null;
			public  GameObject WarningObj
			{
				get {return _warningObj;}
				set {_warningObj = value;}
			}
			
			/// <summary>
			/// Shared asset pool. Awake refreshes it with the effect resources, and
			/// StateMonsterLoadServer replaces its monster prefab list.
			/// </summary>
			private AssetsController _assetsPool = null;
			
			/// <summary>
			/// Sound names that StateBGMLoader_ and StateSELoader_ request before the menu opens.
			/// </summary>
			private string _bgmMenu           = "bgm_mainmenu";
			private string _seButtonCancel    = "se_button_cancel";    //すべてのキャンセル(戻る)ボタン
			private string _seButtonDecide    = "se_button_decide";    //すべての決定ボタン
			private string _seButtonSelect    = "se_button_select";    //すべての選択ボタン
			private string _seCountUp         = "se_countup";          //リザルトのカウント音
			private string _seMboxCompStart   = "se_mbox_compstart";   //合成選択・合成確認・補充素材選択の開始音
			private string _seMboxCompNow     = "se_mbox_compnow";     //合成時のメーターカウント音
			private string _seMboxBall1       = "se_mbox_ball_1";      //合成結果ボールノーマル
			private string _seMboxBall2       = "se_mbox_ball_2";      //合成結果ボールスーパー
			private string _seMboxBall3       = "se_mbox_ball_3";      //合成結果ボールハイパー
			private string _seMboxBall4       = "se_mbox_ball_4";      //合成結果ボールスカラー
			private string _seMboxBall5       = "se_mbox_ball_5";      //合成結果ボールグレート
			private string _seMboxBall6       = "se_mbox_ball_6";      //合成結果ボールレジェンド
			private string _seMboxSuccess01   = "se_mbox_success01";   //合成結果確定
			private string _seMboxSuccess02   = "se_mbox_success02";   //合成結果ファンファーレ
			private string _seMboxSuccess03   = "se_mbox_success03";   //合成結果ボイス
			private string _seMboxEvolve      = "se_mbox_evolve";      //進化時音
			private string _seMboxWazalv      = "se_mbox_wazalvup";    //上昇モンスターが技レベルアップした時
			private string _jingleLevelUp     = "jingle_levelup";      //上昇モンスター他が技レベルアップした時
			
			/// <summary>
			/// Navigation icons destroyed when leaving a confirm screen. The power-up one goes on
			/// the way back to base selection; the evolve and skill-up ones go on the way to base
			/// selection or to the cut-in.
			/// </summary>
			[SerializeField]
			private NaviIconCreate _naviPowerUp  = null;
			[SerializeField]
			private NaviIconCreate _naviEvolve   = null;
			[SerializeField]
			private NaviIconCreate _naviSkillUp  = null;
			/// <summary>
			/// Info panels whose slide position is reset on entering power-up material selection,
			/// selling and skill-up material selection.
			/// </summary>
			[SerializeField]
			private GameObject     _powerUpMatPanelObj = null;
			[SerializeField]
			private GameObject     _sellPanelObj       = null;
			[SerializeField]
			private GameObject     _skillUpMatPanelObj = null;
			
			/// <summary>
			/// Rebuilt on entering the illustrated selection unless the player is coming back from
			/// the details screen.
			/// </summary>
			[SerializeField]
			private IllustratedIconCreate _illustratedIconCreate = null;
			
			private ResourceCache _cache = new ResourceCache();
			
			/// <summary>
			/// Templates used by WarningDisp, matched by GameObject name.
			/// </summary>
			[SerializeField]
			private List<GameObject> _warningObjList = new List<GameObject>();
			
			/// <summary>
			/// Model ids to load on the next MonsterObjLoad. The details and cut-in states add to
			/// it, and StateMonsterLoadServer empties it once the load completes.
			/// </summary>
			public List<string> _monsterIdList = new List<string>();
			
			/// <summary>
			/// Home button and header shared by every screen. They are hidden in Awake and shown
			/// when the data load finishes.
			/// </summary>
			[SerializeField]
			private GameObject _homeBtnObj   = null;
			[SerializeField]
			private GameObject _headerBtnObj = null;
			
			[SerializeField]
			private Camera _camera;
			[SerializeField]
			private Camera _cameraEnemy;
			
			/// <summary>
			/// Icon setters refreshed on entry to member change and to power-up select-confirm.
			/// </summary>
			[SerializeField]
			private PartyMemberChangeInfo _partyMemberChangeInfo = null;
			[SerializeField]
			private PowerUpSelConSetIcon _powerUpSelConSetIcon = null;
			
			/// <summary>
			/// GameObject.Find only returns active objects, so every root named below must exist
			/// and be active when the scene loads. The roots are cached before being deactivated
			/// because later lookups by name would no longer find them.
			/// </summary>
			protected override void Awake()
			{
				base.Awake();
				

				_monsterbox_root = GameObject.Find("MonsterBoxRoot");
				
				_partydetails_root     = GameObject.Find("PartyDetails");
				_membersel_root        = GameObject.Find("MemberSel");
				_memberbackbg_root     = GameObject.Find("MemberBackBg");
				_memberchange_root     = GameObject.Find("MemberChange");
				_monsterdetails_root   = GameObject.Find("MonsterDetails");
				
				_powerupsel_root       = GameObject.Find("PowerUpBaseSel");
				_powerupselconfirm_root= GameObject.Find("PowerUpSelConfirm");
				_powerupconfirm_root   = GameObject.Find("PowerUpConfirm");
				_powerupdirect_root    = GameObject.Find("PowerUpDirect");
				_powerupmatsel_root    = GameObject.Find("PowerUpMatSel");
				_powerupresult_root    = GameObject.Find("PowerUpResult");
				
				_evolvebasesel_root    = GameObject.Find("EvolveBaseSel");
				_evolveconfirm_root    = GameObject.Find("EvolveConfirm");
				_evolvedirect_root     = GameObject.Find("EvolveDirect");
				_evolveresult_root     = GameObject.Find("EvolveResult");
				
				_sellmonster_root      = GameObject.Find("SellMonster");
				_evolveitembox_root    = GameObject.Find("EvolveItemBox");
				_monsterlist_root      = GameObject.Find("MonsterList");
				
				_skillupbasesel_root   = GameObject.Find("SkillUpBaseSel");
				_skillupconfirm_root   = GameObject.Find("SkillUpConfirm");
				_skillupmatsel_root    = GameObject.Find("SkillUpMatSel");
				_skillupdirect_root    = GameObject.Find("SkillUpDirect");
				_skillupresult_root    = GameObject.Find("SkillUpResult");
				
				_illustratedsel_root   = GameObject.Find("IllustratedSel");
				
				_monsterbox_root.SetActive(false);
				
				_partydetails_root.SetActive(false);
				_membersel_root.SetActive(false);
				_memberbackbg_root.SetActive(false);
				_memberchange_root.SetActive(false);
				_monsterdetails_root.SetActive(false);
				
				_powerupsel_root.SetActive(false);
				_powerupselconfirm_root.SetActive(false);
				_powerupconfirm_root.SetActive(false);
				_powerupmatsel_root.SetActive(false);
				_powerupdirect_root.SetActive(false);
				_powerupresult_root.SetActive(false);
				
				_evolvebasesel_root.SetActive(false);
				_evolveconfirm_root.SetActive(false);
				_evolvedirect_root.SetActive(false);
				_evolveresult_root.SetActive(false);
				
				_sellmonster_root.SetActive(false);
				_evolveitembox_root.SetActive(false);
				_monsterlist_root.SetActive(false);
				
				_skillupbasesel_root.SetActive(false);
				_skillupconfirm_root.SetActive(false);
				_skillupmatsel_root.SetActive(false);
				_skillupdirect_root.SetActive(false);
				_skillupresult_root.SetActive(false);
				
				_illustratedsel_root.SetActive(false);
				
				Director.GameData.ClearUserData();
				
				// Reset so the menu waits for both loads. A root_id of NONE means no screen
				// request is pending.
				_monsterLoadFlag = _assetbundleLoadFlag = false;
				root_id = MONSTERBOX_ROOT_ID.NONE;
				_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.MONSTER_MENU;
				_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
				_monsterData.PromotionUpdateFlag  = true;
				
				_uiRoot = GetComponent<UIRoot>();
				if (_uiRoot != null)
				{
					_uiRoot.fitHeight = true;
					_uiRoot.manualHeight = Director.UIHeight;
				}
				
				_monsterIdList.Clear();
				// StateMonsterBoxDataLoad calls SetData on this bundle loader and waits for
				// GetLoadFlg before the menu opens.
				_monsterData.MonsterBundle    = GameObject.Find("BundleData").GetComponent<MonsterMenuBundleLoad>();
				
				_assetsPool = AssetsController.Instance;
				_assetsPool.Refresh(Director.EffectResource);
				
				// The shared home-button and header controllers are bound once here; the screens
				// only start and end their animations.
				_mainHomeBtn = _homeBtnObj.GetComponent<MonsterBoxMainContent>();
				_mainHeader  = _headerBtnObj.GetComponent<MonsterBoxMainContent>();
				
				_homeBtnObj.SetActive(false);
				_headerBtnObj.SetActive(false);
				
				// Stays DataLoad until StateMonsterBoxMenu_ first shows the menu.
				NowRootId = MONSTERBOX_ROOT_ID.DataLoad;
				
				
				// An orthographic camera's size is half its view height in world units. With
				// Director.UIHeight at 1136, for example, both cameras get 1136 × 0.5 × 0.01 =
				// 5.68.
				_camera.orthographicSize = Director.UIHeight * 0.5f * 0.01f;
				_cameraEnemy.orthographicSize = Director.UIHeight * 0.5f * 0.01f;
				
				// Needs _monsterData, which is assigned above. It runs before Start, so the
				// tutorial flags are set before any state reads them.
				SkillUpTutorialCheck();
			}
			
			/// <summary>
			/// Each Push stacks a state on the one before, so StateMonsterBoxDataLoad sits at the
			/// bottom beneath the loader wrappers and StateConnect is pushed last. Each wrapper
			/// pushes its inner loader on its first run and pulls itself on its next run.
			/// </summary>
			protected override void Start()
			{
				State.Push(StateMonsterBoxDataLoad);
				State.Push(StateTutorialLoader_);
				State.Push(StateSELoader_);
				State.Push(StateBGMLoader_);
				State.Push(StateAssetsLoader);
				// Both flags are raised here, ahead of StateConnect, and StateMonsterBoxDataLoad
				// raises them again once logged in.
				_assetbundleLoadFlag = true;
				_dialogLoadFlag      = true;
				State.Push(StateConnect);
				LoadingActivate(0.0f, true);
			}
			
			/// <summary>
			/// MonsterObjLoad only raises a flag, and the loader state is pushed here, ahead of
			/// base.Update, so the request joins the stack from the frame loop rather than from
			/// inside a running state.
			/// </summary>
			protected override void Update()
			{
				if (_monsterLoadUpdateFlag)
				{
					_monsterLoadUpdateFlag = false;
					_stateStack.Push(StateMonsterLoadServer);
				}
				
				// Looked up every frame. The gem-shop button is disabled while TutorialFlag is set
				// and enabled again once it clears.
				Transform trans = _headerBtnObj.transform.FindChild("HeaderArea/GemBtn");
				if (trans != null)
				{
					trans.GetComponent<GemShopBtnClick>().Enabled = !_monsterData.TutorialFlag;
				}
				
				base.Update();
			}
			
			/// <summary>
			/// Shows or removes a named warning. Showing clones the matching template from
			/// _warningObjList under this object, renames the clone to obj_name, refreshes and
			/// opens its child Dialog if there is one, and records the clone in WarningObj; a name
			/// with no template does nothing. Hiding finds the child by obj_name and destroys it,
			/// so showing one name twice leaves two children and only the first one found is
			/// removed.
			/// </summary>
			public void WarningDisp(bool disp, string obj_name)
			{
				if (disp)
				{
					GameObject warning = null;
					
					foreach(GameObject obj in _warningObjList)
					{
						if (obj.name == obj_name)
						{
							warning = obj;
							break;
						}
					}
					
					if (warning == null)
					{
						return;
					}
					
					// NGUITools.AddChild instantiates the template as a child of this object, so
					// the hide branch can find it with transform.FindChild.
					warning = NGUITools.AddChild(gameObject, warning);
					// Renamed so that the hide branch finds it under obj_name.
					warning.name = obj_name;
					WarningObj = warning;
					Transform trans = warning.transform.FindChild("Dialog");
					if (trans != null)
					{
						DialogCommon dialog = trans.gameObject.GetComponent<DialogCommon>();
						dialog.DialogUpdate();
						dialog.Open();
					}
					warning.SetActive(disp);
				}
				else
				{
					WarningObj = null;
					
					GameObject obj = transform.FindChild(obj_name).gameObject;

					if (obj != null)
					{
						// Destroyed immediately rather than at the end of the frame, so a
						// FindChild for the same name later in this frame no longer finds it.
						DestroyImmediate(obj, true);
					}
				}			}
			
			/// <summary>
			/// Unlike WarningDisp it creates nothing: a child named obj_name must already exist
			/// under this object. It refreshes and opens the child Dialog when there is one, then
			/// sets the child's active state. A call with false therefore still opens the dialog
			/// before hiding the child.
			/// </summary>
			public void SortDisp(bool disp, string obj_name)
			{
				GameObject warning = transform.FindChild(obj_name).gameObject;
				
				Transform trans = warning.transform.FindChild("Dialog");
				if (trans != null)
				{
					DialogCommon dialog = trans.gameObject.GetComponent<DialogCommon>();
					dialog.DialogUpdate();
					dialog.Open();
				}
				warning.SetActive(disp);
			}
			
			/// <summary>
			/// Replaces any earlier unit requests with the ids in _monsterIdList and marks the
			/// models as not loaded. The actual load starts on the next Update, which pushes
			/// StateMonsterLoadServer; an empty list clears the requests and the loader is still
			/// pushed. Callers wait for _monsterLoadFlag before using the models.
			/// </summary>
			public void MonsterObjLoad()
			{
				_monsterLoadFlag = false;
				_requestUnits.Clear();
				foreach(string id in _monsterIdList)
				{
					AddRequestUnit(id);
				}
				
				_monsterLoadUpdateFlag = true;
			}
			
			/// <summary>
			/// On its first run it clears the state cache and pushes the unit loader. On a later
			/// run it moves the loaded units into the shared pool, raises _monsterLoadFlag, empties
			/// the id list and pulls itself, which leaves the screen state below it running again.
			/// </summary>
			private StateStack.Result StateMonsterLoadServer()
			{
				StateStack.Result result = StateStack.Result.Yield;
				
				if (State.Begin)
				{
					_stateCache.ClearResources();
					State.Push(StateMonsterLoader);
				}
				else
				{
					// The pool's monster prefabs are replaced, not extended, so only the latest
					// batch stays there. AddRange copies the elements, so clearing CachedUnits
					// afterwards leaves the pool intact and the next batch starts empty.
					_assetsPool.MonsterPrefabs.Clear();
					_assetsPool.MonsterPrefabs.AddRange (CachedUnits);
					CachedUnits.Clear();
					
					// Releases the details or cut-in state that is waiting in FadeIn for this
					// flag.
					_monsterLoadFlag = true;
					
					_monsterIdList.Clear();
					
					State.Pull();
				}
				
				return result;
			}
			
			/// <summary>
			/// Records a code for ErrorCodeCheck, which shows the error dialog if the code is
			/// anything but Error_None once the server reply is in.
			/// </summary>
			public void SetErrorCode(ErrorCode code)
			{
				_severErrorCode = code;
			}
			
			/// <summary>
			/// Resets the stored code to Error_None and clears the base class's server-error state
			/// as well.
			/// </summary>
			public void SetErrorCodeCrear()
			{
				_severErrorCode = ErrorCode.Error_None;
				ClearServerError(true);
			}
			
			/// <summary>
			/// Resets the running state's phase, hands the stored code to the base error handling
			/// and pushes the connection-error state on top of the current screen.
			/// </summary>
			public void SetErrorCodeDialog()
			{
				State.Phase = 0;
				SetServerError(_severErrorCode);
				State.Push(StateConnectionError);
			}
			
			/// <summary>
			/// Maps the base class's last server error to its handling choice.
			/// </summary>
			public SceneDalledexBase.ErrorDealings GetMainBaseErrorDealing()
			{
				return GetErrorDealing(_lastServerError);
			}
			
			/// <summary>
			/// Holds screen changes while a server request is pending. With ServerErrorCheck off it
			/// returns true at once. With it on, it returns false until MonsterBoxData.ServerLoaded
			/// is set, then hides the loading overlay and clears the flag. It then returns true if
			/// no error was recorded; otherwise it drops root_id, opens the error dialog and
			/// returns false, so the screen stays in MainLoop. Callers test it before root_id so
			/// that it runs, and the overlay goes away, even on frames with no request.
			/// </summary>
			private bool ErrorCodeCheck()
			{
				if (ServerErrorCheck)
				{
					if (_monsterData.ServerLoaded)
					{
						SetLoadDeactivate();
						ServerErrorCheck = false;
						if (_severErrorCode == ErrorCode.Error_None)
						{
							return true;
						}
						else
						{
							root_id = MONSTERBOX_ROOT_ID.NONE;
							SetErrorCodeDialog();
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				return true;
			}
			
			public void SetLoadActive()
			{
				LoadingActivate(0.0f, true);
			}
			
			public void SetLoadDeactivate()
			{
				LoadingDeactivate();
			}
			
			/// <summary>
			/// Both this method and GetDialogOpenEnd return true when there is no dialog. Otherwise
			/// this one is true once the dialog has a result, and GetDialogOpenEnd is true only
			/// while the dialog has none.
			/// </summary>
			public bool GetDialogEnd()
			{
				if (_dialog == null)
				{
					return true;
				}

				if (_dialog.Result == DialogCommon.Results.None)
				{
					return false;
				}
				return true;
			}
			
			public bool GetDialogOpenEnd()
			{
				if (_dialog == null)
				{
					return true;
				}
				
				if (_dialog.Result == DialogCommon.Results.None)
				{
					return true;
				}
				return false;
			}
			
			/// <summary>
			/// Shows the shared home button and header and starts their entry animations. Screens
			/// call it when entered from the details screen, whose entry hid both; the menu also
			/// calls it on its first entry after DataLoad, and the base-select and power-up confirm
			/// screens call it when entered from a result.
			/// </summary>
			private void SetMonsterDetailsIn()
			{
				_homeBtnObj.SetActive(true);
				_headerBtnObj.SetActive(true);
				_mainHomeBtn.StartMainContent();
				_mainHeader.StartMainContent();
			}
			
			/// <summary>
			/// Common exit to the details screen. It resets the tapped icon's TapReaction and
			/// forgets the icon, hides the shared buttons, swaps the running state for
			/// StateMonsterBoxMonsterDetails_ and shows the loading overlay; the details FadeIn
			/// hides the overlay once the data and the model are ready. Every caller sets
			/// _monsterbox_bef_root_id first, since the details screen returns by it.
			/// </summary>
			private void SetMonsterDetailsOut()
			{
				if (_monsterData.DetaileMonsterIconObj != null)
				{
					_monsterData.DetaileMonsterIconObj.GetComponent<TapReaction>().ReleaseFinishedInit();
					_monsterData.DetaileMonsterIconObj = null;
				}
				_homeBtnObj.SetActive(false);
				_headerBtnObj.SetActive(false);
				_stateStack.Swap(StateMonsterBoxMonsterDetails_);
				LoadingActivate(0.0f, true);
			}
			
			/// <summary>
			/// Hides the shared buttons at once, with no exit animation. It is used before the
			/// cut-in screens, and the screen entered after a result brings them back through
			/// SetMonsterDetailsIn.
			/// </summary>
			private void SetHeadaerOff()
			{
				_homeBtnObj.SetActive(false);
				_headerBtnObj.SetActive(false);
			}
			
			/// <summary>
			/// Sets the skill-up flags from the player's level and tutorial record. For a level 4
			/// player the skill-up entry is closed and the tutorial is off, whatever the record
			/// holds. At level 5 or more the entry is open, and an entry with key 111 set to false
			/// also turns TutorialFlag on. Both loop branches set SkillUpOpenFlag to true, which it
			/// already is, so only the level test can close it. If key 111 is missing, the tutorial
			/// stays off.
			/// </summary>
			private void SkillUpTutorialCheck()
			{
				_monsterData.TutorialFlag    = _monsterData.TutorialEndFlag = false;
				_monsterData.SkillUpOpenFlag = true;
				if (UniqueComponent<gv>.Instance.My.Level < 5)
				{
					_monsterData.SkillUpOpenFlag = false;
					return;
				}
				foreach(KeyValuePair<long, bool> pair in UniqueComponent<gv>.Instance.My.TutorialFlag)
				{
					if (pair.Key == 111 && pair.Value == false)
					{
						_monsterData.TutorialFlag = true;
						_monsterData.SkillUpOpenFlag = true;
						break;
					}
					else if (pair.Key == 111 && pair.Value == true)
					{
						_monsterData.SkillUpOpenFlag = true;
						break;
					}
				}
			}
			
			/// <summary>
			/// Runs on MainLoop frames while it is armed. Once _mainContent exists and its
			/// IteenMoveFlag is false, the mask is hidden and the check disarms. With no
			/// _mainContent it disarms without touching the mask. While the content is still moving
			/// it stays armed and tries again next frame.
			/// </summary>
			private void ObjInCheck()
			{
				if (_objInCheck)
				{
					if (_mainContent != null && !_mainContent.IteenMoveFlag)
					{
						_monsterData.SetMaskDisp(false);
						_objInCheck = false;
					}
					else if (_mainContent == null)
					{
						_objInCheck = false;
					}
				}
			}
			
			/// <summary>
			/// Bottom state left after the loaders pull themselves. FadeIn here means not started:
			/// once logged in, it starts the server fetch and the bundle load and moves to
			/// MainLoop. MainLoop means waiting until the asset, dialog, server and bundle loads
			/// have all finished, and then it swaps in the menu.
			/// </summary>
			private StateStack.Result StateMonsterBoxDataLoad()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					// Returns Yield every frame, staying in FadeIn, until the player is logged in.
					if (!Director.IsLoggedIn)
					{
						return result;
					}
					_assetbundleLoadFlag = true;
					_dialogLoadFlag      = true;
					_monsterData.OnServerConnector_();

					_monsterData.MonsterBundle.SetData();
					_sceneId = SceneMode.MainLoop;
				}
				else if (_sceneId == SceneMode.MainLoop &&
				         _assetbundleLoadFlag           &&
				         _dialogLoadFlag                &&
				         _monsterData.ServerLoaded      &&
				         _monsterData.MonsterBundle.GetLoadFlg())
				{
					// All four loads are done. _sceneId goes back to FadeIn for the menu's own
					// entry. Recording DataLoad as the previous screen makes the menu start the
					// animations of the home button and header that are activated just below.
					_sceneId = SceneMode.FadeIn;
					_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.DataLoad;
					_stateStack.Swap(StateMonsterBoxMenu_);
					_homeBtnObj.SetActive(true);
					_headerBtnObj.SetActive(true);
					Director.MusicManager.Enqueue(_bgmMenu, true);
					result  = StateStack.Result.Continue;
					root_id = MONSTERBOX_ROOT_ID.NONE;
				}
				return result;
			}
			
			/// <summary>
			/// On its first run it requests the menu BGM and pushes the generic BGM loader. On its
			/// next run it queues the track and pulls itself.
			/// </summary>
			private StateStack.Result StateBGMLoader_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (State.Begin)
				{
					AddRequestBGM(_bgmMenu);
					State.Push(StateBGMLoader);
				}
				else
				{
					Director.MusicManager.Enqueue(_bgmMenu, true);
					
					State.Pull();
				}
				return result;
			}
			
			/// <summary>
			/// On its first run it requests every sound effect the box screens play and pushes the
			/// generic SE loader. On its next run it only pulls itself.
			/// </summary>
			private StateStack.Result StateSELoader_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (State.Begin)
				{
					AddRequestSE(_seButtonCancel);
					AddRequestSE(_seButtonDecide);
					AddRequestSE(_seButtonSelect);
					AddRequestSE(_seCountUp);
					AddRequestSE(_seMboxCompStart);
					AddRequestSE(_seMboxCompNow);
					AddRequestSE(_seMboxBall1);
					AddRequestSE(_seMboxBall2);
					AddRequestSE(_seMboxBall3);
					AddRequestSE(_seMboxBall4);
					AddRequestSE(_seMboxBall5);
					AddRequestSE(_seMboxBall6);
					AddRequestSE(_seMboxSuccess01);
					AddRequestSE(_seMboxSuccess02);
					AddRequestSE(_seMboxSuccess03);
					AddRequestSE(_seMboxEvolve);
					AddRequestSE(_seMboxWazalv);
					AddRequestSE(_jingleLevelUp);
					State.Push(StateSELoader);
				}
				else
				{
					State.Pull();
				}
				return result;
			}
			
			/// <summary>
			/// Wraps the tutorial loader the same way: push it on the first run, pull itself on the
			/// next.
			/// </summary>
			private StateStack.Result StateTutorialLoader_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (State.Begin)
				{
					State.Push(StateTutorialLoader);
				}
				else
				{
					State.Pull();
				}
				return result;
			}
			
			/// <summary>
			/// Menu screen. Its entry waits on the same four load conditions as the data load. On
			/// re-entry from another screen they are already true, so the menu appears on the first
			/// frame.
			/// </summary>
			private StateStack.Result StateMonsterBoxMenu_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_assetbundleLoadFlag && 
					    _dialogLoadFlag      &&
					    _monsterData.ServerLoaded &&
					    _monsterData.MonsterBundle.GetLoadFlg())
					{
						_monsterbox_root.SetActive(true);
						
						NowRootId = MONSTERBOX_ROOT_ID.MONSTER_MENU;
						
						// The content controller is looked up under the root each time the menu is
						// entered, so _mainContent points at the menu until another screen rebinds
						// it.
						_mainContent = _monsterbox_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						// Only the first entry after the loaders and returns from details restart
						// the shared buttons, because only those paths left them hidden; other
						// screens keep them on.
						switch(_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.DataLoad:
							SetMonsterDetailsIn();
							break;
						}
						// In the tutorial, the overlay is hidden and the first tutorial page is
						// queued. Phase is reset to 0 and then set to 1 before
						// PushStateNaviMessage stacks the message state over the menu.
						if (_monsterData.TutorialFlag)
						{
							SetLoadDeactivate();
							_naviDialog.transform.localScale = Vector3.one;
							List<NaviMessageBox.Page> naviPages = new List<NaviMessageBox.Page>();
							naviPages.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialComposition00", "UI_OK", "UI_CANCEL"));
							State.Phase = 0;
							State.Phase += 1;
							PushStateNaviMessage(naviPages);
						}
						_objInCheck = true;
						root_id = MONSTERBOX_ROOT_ID.NONE;
						_sceneId = SceneMode.MainLoop;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					// ErrorCodeCheck comes first, so a pending server reply blocks the exit, and
					// an error clears the request before it is acted on.
					if (ErrorCodeCheck() &&
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						// The home button and header stay on screen for moves within the box. They
						// animate out only when leaving for details or for the home scene.
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
						
						// During the tutorial, once the navi dialog has a result, the mask is
						// hidden and the tutorial arrow is shown.
						if (_monsterData.TutorialFlag && _monsterData.ArrowTuObj != null && _naviDialog.Result != NaviDialog.Results.None)
						{
							_monsterData.SetMaskDisp(false);
							if (_monsterData.ArrowTuObj != null)
							{
								_monsterData.ArrowTuObj.SetActive(true);
							}
						}
					}
				}
				else
				{
					// Waits for the menu's exit animation to stop before hiding the root and
					// swapping, so the next screen never appears over a moving menu.
					if (!_mainContent.IteenMoveFlag)
					{
						_monsterbox_root.SetActive(false);
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.MONSTER_MENU;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.PARTY_DETAILS:
							_stateStack.Swap(StateMonsterBoxPartyDetails_);
							break;
						case MONSTERBOX_ROOT_ID.MEMBER_SEL:
							_stateStack.Swap(StateMonsterBoxMemberSel_);
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_SEL:
							_stateStack.Swap(StatePowerUpBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.EVOLVE_BASESEL:
							_stateStack.Swap(StateEvolveBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.SELL_MONSTER:
							_stateStack.Swap(StateSellMonster_);
							break;
						case MONSTERBOX_ROOT_ID.EVOLVE_ITEMBOX:
							_stateStack.Swap(StateEvolveItemBox_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_LIST:
							_stateStack.Swap(StateMonsterList_);
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_BASESEL:
							_stateStack.Swap(StateSkillUpBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM:
							_stateStack.Swap(StateSkillUpConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.ILLUSTRATED_SEL:
							_stateStack.Swap(StateIllustratedSel_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							// Leaves the scene. Pull removes this state instead of swapping in
							// another screen.
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						// MEMBER_CHANGE, like any id without a case, swaps nothing. This state
						// stays on the stack in FadeIn and shows the menu again on a later run.
						case MONSTERBOX_ROOT_ID.MEMBER_CHANGE:
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Party details. The entry chooses between the Enter button and the Back button from
			/// PartyChangeFlag, and the exit ends whichever one was shown.
			/// </summary>
			private StateStack.Result StateMonsterBoxPartyDetails_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_partydetails_root.SetActive(true);
						
						_mainContent = _partydetails_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						
						NowRootId = MONSTERBOX_ROOT_ID.PARTY_DETAILS;
						
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							SetMonsterDetailsIn();
							break;
						}
						
						// With PartyChangeFlag set, only the Enter button is shown and animated;
						// otherwise only the Back button is.
						if (_monsterData.PartyChangeFlag)
						{
							_partydetails_root.transform.FindChild("MainEnterBtn").gameObject.SetActive(true);
							_partydetails_root.transform.FindChild("MainBackBtn").gameObject.SetActive(false);
							_mainEnterBtn = _partydetails_root.transform.FindChild("MainEnterBtn").gameObject.GetComponent<MonsterBoxMainContent>();
							_mainEnterBtn.StartMainContent();
						}
						else
						{
							_partydetails_root.transform.FindChild("MainEnterBtn").gameObject.SetActive(false);
							_partydetails_root.transform.FindChild("MainBackBtn").gameObject.SetActive(true);
							_mainBackBtn = _partydetails_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
							// When arriving from member selection, the Back button's entry
							// animation is skipped. This pairs with the exit below and with
							// MemberSel's exit, neither of which ends it when PartyChangeFlag is
							// off.
							if (_monsterbox_bef_root_id != MONSTERBOX_ROOT_ID.MEMBER_SEL)
							{
								_mainBackBtn.StartMainContent();
							}
						}
						
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						}
						
						if (_monsterData.PartyChangeFlag)
						{
							_mainEnterBtn.EndMainContent();
						}
						else
						{
							// When going to member selection, the Back button is not animated out,
							// matching the skipped entry above.
							if (root_id != MONSTERBOX_ROOT_ID.MEMBER_SEL)
							{
								_mainBackBtn.EndMainContent();
							}
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.PARTY_DETAILS;
						_partydetails_root.SetActive(false);
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							// Going back to the menu clears PartyChangeFlag, so the next visit
							// opens with the Back button.
							_monsterData.PartyChangeFlag = false;
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						case MONSTERBOX_ROOT_ID.MEMBER_SEL:
							_stateStack.Swap(StateMonsterBoxMemberSel_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Member selection. It shares its root with member change, and moves between the two
			/// screens skip both the entry and the exit animations.
			/// </summary>
			private StateStack.Result StateMonsterBoxMemberSel_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_membersel_root.SetActive(true);
						// Tells MonsterBoxData which list the sort settings apply to.
						_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PartySel;
						
						NowRootId = MONSTERBOX_ROOT_ID.MEMBER_SEL;
						
						_mainContent     = _membersel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _membersel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _membersel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						// Coming back from member change, the content never animated out, so
						// nothing is started again.
						if (_monsterbox_bef_root_id != MONSTERBOX_ROOT_ID.MEMBER_CHANGE)
						{
							_mainContent.StartMainContent();
							switch (_monsterbox_bef_root_id)
							{
							case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
								SetMonsterDetailsIn();
								_mainBackBtn.StartMainContent();
								_mainSortBtn.StartMainContent();
								break;
							case MONSTERBOX_ROOT_ID.PARTY_DETAILS:
								if (_monsterData.PartyChangeFlag)
								{
									_mainBackBtn.StartMainContent();
								}
								_mainSortBtn.StartMainContent();
								break;
							}
						}
						
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					// This screen acts on root_id without ErrorCodeCheck, so a pending
					// ServerErrorCheck does not hold it back.
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						// Member change draws over this list, so nothing animates out on the way
						// there.
						if (root_id != MONSTERBOX_ROOT_ID.MEMBER_CHANGE)
						{
							_mainContent.EndMainContent();
							_mainSortBtn.EndMainContent();
							switch(root_id)
							{
							case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							case MONSTERBOX_ROOT_ID.HOME:
								_mainHomeBtn.EndMainContent();
								_mainHeader.EndMainContent();
								_mainBackBtn.EndMainContent();
								break;
							case MONSTERBOX_ROOT_ID.PARTY_DETAILS:
								if (_monsterData.PartyChangeFlag)
								{
									_mainBackBtn.EndMainContent();
								}
								break;
							}
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainSortBtn.IteenMoveFlag
					    )
					{
						_membersel_root.SetActive(false);
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.MEMBER_SEL;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.PARTY_DETAILS:
							_stateStack.Swap(StateMonsterBoxPartyDetails_);
							break;
						case MONSTERBOX_ROOT_ID.MEMBER_CHANGE:
							_stateStack.Swap(StateMonsterBoxMemberChange_);
							// Reactivated right after the SetActive(false) above, so the list
							// stays up beneath the member-change overlay.
							_membersel_root.SetActive(true);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Member change reuses member selection's root and controllers, and adds
			/// _memberchange_root and the background as an overlay. Animations restart only when it
			/// is entered from details; from member selection the list is already on screen.
			/// </summary>
			private StateStack.Result StateMonsterBoxMemberChange_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_partyMemberChangeInfo.MonsterIconStart();
						_partyMemberChangeInfo.MonsterIconUpdate();
						
						_membersel_root.SetActive(true);
						
						NowRootId = MONSTERBOX_ROOT_ID.MEMBER_CHANGE;
						
						_mainContent     = _membersel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _membersel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _membersel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainContent.StartMainContent();
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					// The overlay and background appear only once the list has stopped moving and
					// the overlay is not yet shown, so they never draw over the list's entry
					// animation.
					if (!_mainContent.IteenMoveFlag && !_memberchange_root.activeSelf)
					{
						_memberchange_root.SetActive(true);
						_memberbackbg_root.SetActive(true);
					}
					
					// The overlay is hidden as soon as a request arrives. The list animates out
					// only when leaving for details, for home or for party details.
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_memberchange_root.SetActive(false);
						_memberbackbg_root.SetActive(false);
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainContent.EndMainContent();
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.PARTY_DETAILS:
							_mainContent.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag)
					{
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.MEMBER_CHANGE;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						// Back to member selection keeps the shared root active, and that state
						// skips its entry because the previous screen is MEMBER_CHANGE.
						case MONSTERBOX_ROOT_ID.MEMBER_SEL:
							_stateStack.Swap(StateMonsterBoxMemberSel_);
							break;
						case MONSTERBOX_ROOT_ID.PARTY_DETAILS:
							_membersel_root.SetActive(false);
							_stateStack.Swap(StateMonsterBoxPartyDetails_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_membersel_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Monster details. On its first run it may fetch library data and queues the shown
			/// monster's model. Its exit ignores the requested id and swaps back to the screen
			/// recorded in _monsterbox_bef_root_id.
			/// </summary>
			private StateStack.Result StateMonsterBoxMonsterDetails_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (State.Begin)
				{
					// Coming from the illustrated selection, the details come from the library
					// request, so it is issued before the model id is read.
					if (_monsterbox_bef_root_id == MONSTERBOX_ROOT_ID.ILLUSTRATED_SEL)
					{
						_monsterData.OnServerGetDetailsMonsterLibrary();
					}
					
					// With a monster to show, its model is queued and this run ends; FadeIn then
					// waits until StateMonsterLoadServer raises _monsterLoadFlag. With none, the
					// flag is raised so the screen opens without a model.
					if(_monsterData.DetailsMonster != null)
					{
						_monsterIdList.Add(_monsterData.DetailsMonster.MonsterModelId);
						MonsterObjLoad();
						return result;
					}
					else
					{
						_monsterLoadFlag = true;
					}
				}
				
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded && _monsterLoadFlag)
					{
						// Hides the overlay that SetMonsterDetailsOut showed.
						LoadingDeactivate();
						
						NowRootId = MONSTERBOX_ROOT_ID.MONSTER_DETAILS;
						
						_monsterdetails_root.SetActive(true);
						
						_mainContent     = _monsterdetails_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _monsterdetails_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();

						_mainContent.StartMainContent();
						_mainBackBtn.StartMainContent();
						
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					// The request is cleared at once, because the exit is chosen from
					// _monsterbox_bef_root_id and not from root_id.
					if (ErrorCodeCheck() &&
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						root_id = MONSTERBOX_ROOT_ID.NONE;
						_mainContent.EndMainContent();
						_mainBackBtn.EndMainContent();
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && !_mainBackBtn.IteenMoveFlag)
					{
						_monsterdetails_root.SetActive(false);
						_sceneId = SceneMode.FadeIn;
						// Swaps back to the screen that opened details. An id with no case, such
						// as DataLoad or a cut-in, swaps nothing.
						switch(_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						case MONSTERBOX_ROOT_ID.PARTY_DETAILS:
							_stateStack.Swap(StateMonsterBoxPartyDetails_);
							break;
						case MONSTERBOX_ROOT_ID.MEMBER_SEL:
							_stateStack.Swap(StateMonsterBoxMemberSel_);
							break;
						case MONSTERBOX_ROOT_ID.MEMBER_CHANGE:
							_stateStack.Swap(StateMonsterBoxMemberChange_);
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_SEL:
							_stateStack.Swap(StatePowerUpBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_SELCONFIRM:
							_stateStack.Swap(StatePowerUpSelConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_CONFIRM:
							_stateStack.Swap(StatePowerUpConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_MATSEL:
							_stateStack.Swap(StatePowerUpMatSel_);
							break;
						case MONSTERBOX_ROOT_ID.EVOLVE_BASESEL:
							_stateStack.Swap(StateEvolveBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.EVOLVE_CONFIRM:
							_stateStack.Swap(StateEvolveConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.EVOLVE_RESULT:
							_stateStack.Swap(StateEvolveResult_);
							break;
						case MONSTERBOX_ROOT_ID.SELL_MONSTER:
							_stateStack.Swap(StateSellMonster_);
							break;
						case MONSTERBOX_ROOT_ID.EVOLVE_ITEMBOX:
							_stateStack.Swap(StateEvolveItemBox_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_LIST:
							_stateStack.Swap(StateMonsterList_);
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_BASESEL:
							_stateStack.Swap(StateSkillUpBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM:
							_stateStack.Swap(StateSkillUpConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_MATSEL:
							_stateStack.Swap(StateSkillUpMatSel_);
							break;
						case MONSTERBOX_ROOT_ID.ILLUSTRATED_SEL:
							_stateStack.Swap(StateIllustratedSel_);
							break;
						}
						// Written after the switch, which still needs the old value. The returning
						// screen reads MONSTER_DETAILS and restarts its buttons and the shared
						// header.
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.MONSTER_DETAILS;
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Power-up base selection. Moves to and from select-confirm keep this root and its
			/// content up, because select-confirm draws its overlay over them.
			/// </summary>
			private StateStack.Result StatePowerUpBaseSel_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						NowRootId = MONSTERBOX_ROOT_ID.POWERUP_SEL;
						_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PowerUpBase;
						_powerupsel_root.SetActive(true);
						_mainContent     = _powerupsel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _powerupsel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _powerupsel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						// Coming back from select-confirm, nothing animated out, so nothing is
						// started again.
						if (_monsterbox_bef_root_id != MONSTERBOX_ROOT_ID.POWERUP_SELCONFIRM)
						{
							_mainContent.StartMainContent();
							switch (_monsterbox_bef_root_id)
							{
							case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
								_mainBackBtn.StartMainContent();
								_mainSortBtn.StartMainContent();
								SetMonsterDetailsIn();
								break;
							case MONSTERBOX_ROOT_ID.MONSTER_MENU:
								_mainBackBtn.StartMainContent();
								_mainSortBtn.StartMainContent();
								break;
							// From the power-up confirm screen, only the sort button restarts,
							// because select-confirm's exit to confirm ended the content and the
							// sort button but not the back button.
							case MONSTERBOX_ROOT_ID.POWERUP_CONFIRM:
								_mainSortBtn.StartMainContent();
								break;
							}
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						// On the way to select-confirm nothing animates out, and only the phase
						// changes.
						if (root_id != MONSTERBOX_ROOT_ID.POWERUP_SELCONFIRM)
						{
							_mainContent.EndMainContent();
							switch(root_id)
							{
							case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							case MONSTERBOX_ROOT_ID.HOME:
								_mainHomeBtn.EndMainContent();
								_mainBackBtn.EndMainContent();
								_mainSortBtn.EndMainContent();
								_mainHeader.EndMainContent();
								break;
							case MONSTERBOX_ROOT_ID.MONSTER_MENU:
								_mainBackBtn.EndMainContent();
								_mainSortBtn.EndMainContent();
								break;
							}
						}
						_sceneId = SceneMode.FadeOut;
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					// The exit waits only on the content and the shared home button.
					if (!_mainContent.IteenMoveFlag && !_mainHomeBtn.IteenMoveFlag)
					{
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.POWERUP_SEL;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_powerupsel_root.SetActive(false);
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						// The root stays active so select-confirm can draw over it.
						case MONSTERBOX_ROOT_ID.POWERUP_SELCONFIRM:
							_stateStack.Swap(StatePowerUpSelConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_powerupsel_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Power-up select-confirm. It refreshes the selected icons and reuses base selection's
			/// root and controllers. Animations restart only when it is entered from details.
			/// </summary>
			private StateStack.Result StatePowerUpSelConfirm_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_powerUpSelConSetIcon.MonsterIconStart();
						_powerUpSelConSetIcon.MonsterIconUpdate();
						
						_powerupsel_root.SetActive(true);
						
						NowRootId = MONSTERBOX_ROOT_ID.POWERUP_SELCONFIRM;
						
						_mainContent     = _powerupsel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _powerupsel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _powerupsel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainContent.StartMainContent();
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					// As with member change, the overlay and background appear only after the list
					// has stopped moving.
					if (!_mainContent.IteenMoveFlag && !_powerupselconfirm_root.activeSelf)
					{
						_memberbackbg_root.SetActive(true);
						_powerupselconfirm_root.SetActive(true);
					}
					// A request hides the overlay at once. Going to confirm ends only the content
					// and the sort button, and leaves the back button as it is.
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_powerupselconfirm_root.SetActive(false);
						_memberbackbg_root.SetActive(false);
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainContent.EndMainContent();
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_CONFIRM:
							_mainContent.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag)
					{
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.POWERUP_SELCONFIRM;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						// Back to base selection keeps the root active, and that state skips its
						// entry because the previous screen is POWERUP_SELCONFIRM.
						case MONSTERBOX_ROOT_ID.POWERUP_SEL:
							_powerupsel_root.SetActive(true);
							_stateStack.Swap(StatePowerUpBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_CONFIRM:
							_powerupsel_root.SetActive(false);
							_stateStack.Swap(StatePowerUpConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_powerupsel_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Power-up confirm. It is entered from select-confirm, from material selection, from
			/// the result or from details, and it leads to material selection or to the power-up
			/// cut-in.
			/// </summary>
			private StateStack.Result StatePowerUpConfirm_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						
						NowRootId = MONSTERBOX_ROOT_ID.POWERUP_CONFIRM;
						
						_powerupconfirm_root.SetActive(true);
						_mainContent     = _powerupconfirm_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _powerupconfirm_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						// The back button and the shared buttons restart only when it is entered
						// from details or from the result, since the cut-in hid the shared ones.
						// From select-confirm or material selection, only the content animates in.
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.POWERUP_RESULT:
							_mainBackBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						}
						
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						// The cut-in is treated like leaving the screen: the home button, the back
						// button and the header all animate out before SetHeadaerOff hides them.
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.POWERUP_DIRECT:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					// The exit waits for all four animations, so the shared buttons are fully out
					// before they are hidden or the next screen starts.
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag
					    )
					{
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.POWERUP_CONFIRM;
						_powerupconfirm_root.SetActive(false);
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.POWERUP_SEL:
							// The power-up navi icon is destroyed only on the way back to base
							// selection.
							_naviPowerUp.DestroyNaviIcon();
							_stateStack.Swap(StatePowerUpBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_MATSEL:
							_stateStack.Swap(StatePowerUpMatSel_);
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_DIRECT:
							SetHeadaerOff();
							_stateStack.Swap(StatePowerUpDirect_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Power-up material selection. The content, the Enter button and the sort button
			/// animate in on every entry; the back button and the shared buttons do so only when it
			/// is entered from details.
			/// </summary>
			private StateStack.Result StatePowerUpMatSel_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.PowerUpMat;
						NowRootId = MONSTERBOX_ROOT_ID.POWERUP_MATSEL;
						_powerupmatsel_root.SetActive(true);
						_mainContent     = _powerupmatsel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _powerupmatsel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainEnterBtn    = _powerupmatsel_root.transform.FindChild("MainEnterBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _powerupmatsel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						_mainEnterBtn.StartMainContent();
						_mainSortBtn.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						}
						
						// Resets the material info panel's slide position on every entry.
						_powerUpMatPanelObj.GetComponent<PowerUpMatSelInfo>().SlidInfoResetPos();

						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					// This screen acts on root_id without ErrorCodeCheck. Going back to confirm
					// ends only the Enter and sort buttons.
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainEnterBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.POWERUP_CONFIRM:
							_mainEnterBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainEnterBtn.IteenMoveFlag &&
					    !_mainSortBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag
					    )
					{
						_powerupmatsel_root.SetActive(false);
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.POWERUP_MATSEL;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.POWERUP_CONFIRM:
							_stateStack.Swap(StatePowerUpConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Waits for server data, then swaps straight to the cut-in state without showing
			/// anything.
			/// </summary>
			private StateStack.Result StatePowerUpDirect_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				
				if (_sceneId == SceneMode.FadeIn && 
				    _monsterData.ServerLoaded)
				{
					NowRootId = MONSTERBOX_ROOT_ID.POWERUP_DIRECT;
					_stateStack.Swap(StatePowerUpDirectMain);
					result  = StateStack.Result.Continue;
					root_id = MONSTERBOX_ROOT_ID.NONE;
				}
				return result;
			}
			
			/// <summary>
			/// Power-up cut-in. On its first run it queues the selected monster's model. FadeIn
			/// waits for the load, then shows the cut-in root and starts it. Any request ends the
			/// cut-in at once, with no animation wait, and swaps to the result screen whatever id
			/// was requested.
			/// </summary>
			private StateStack.Result StatePowerUpDirectMain()
			{
				StateStack.Result result = StateStack.Result.Yield;
				
				if (State.Begin)
				{
					// With no selected monster the load flag is raised directly, so the cut-in
					// starts without a model.
					if (_monsterData.SelectMonster != null)
					{
						_monsterIdList.Add(_monsterData.SelectMonster.MonsterModelId);
						MonsterObjLoad();
						return result;
					}
					else
					{
						_monsterLoadFlag = true;
					}
				}
				
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterLoadFlag)
					{
						_powerupdirect_root.SetActive(true);
						_powerupdirect_root.GetComponent<PowerUpDirectCreate>().SetStart();
						_sceneId = SceneMode.MainLoop;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
					}
				}
				else
				{
					// No IteenMoveFlag wait: the root is hidden and the result state is swapped in
					// on the same run.
					_sceneId = SceneMode.FadeIn;
					_powerupdirect_root.SetActive(false);
					_stateStack.Swap(StatePowerUpResult_);
					result  = StateStack.Result.Continue;
					root_id = MONSTERBOX_ROOT_ID.NONE;
				}
				return result;
			}
			
			/// <summary>
			/// Power-up result. It is shown over the whole screen and goes back to confirm or to
			/// the home scene.
			/// </summary>
			private StateStack.Result StatePowerUpResult_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						NowRootId = MONSTERBOX_ROOT_ID.POWERUP_RESULT;
						_powerupresult_root.SetActive(true);
						// NGUI sends touches that hit no collider to UICamera.fallThrough, so a
						// tap anywhere reaches the result root. It is set back to null on exit so
						// that later screens do not receive those touches.
						UICamera.fallThrough = _powerupresult_root;
						_mainContent     = _powerupresult_root.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
					}
					else
					{
						ObjInCheck();
					}
				
				}
				else
				{
					if (!_mainContent.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_powerupresult_root.SetActive(false);
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.POWERUP_RESULT;
						UICamera.fallThrough = null;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.POWERUP_CONFIRM:
							_stateStack.Swap(StatePowerUpConfirm_);
							break;
						// The shared buttons are not hidden here, because SetHeadaerOff already
						// hid them before the cut-in.
						case MONSTERBOX_ROOT_ID.HOME:
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Evolve base selection. It follows the same pattern as power-up base selection, but
			/// moves to and from evolve confirm hide and show its root.
			/// </summary>
			private StateStack.Result StateEvolveBaseSel_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.EvolveBase;
						NowRootId = MONSTERBOX_ROOT_ID.EVOLVE_BASESEL;
						_evolvebasesel_root.SetActive(true);
						_mainContent     = _evolvebasesel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _evolvebasesel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _evolvebasesel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						// After a result the shared buttons were hidden by SetHeadaerOff, so they
						// restart together with back and sort.
						case MONSTERBOX_ROOT_ID.EVOLVE_RESULT:
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							break;
						// From confirm, only the sort button restarts, because this screen's exit
						// to confirm ends only the content and the sort button.
						case MONSTERBOX_ROOT_ID.EVOLVE_CONFIRM:
							_mainSortBtn.StartMainContent();
							break;
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.EVOLVE_CONFIRM:
							_mainSortBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainSortBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.EVOLVE_BASESEL;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_evolvebasesel_root.SetActive(false);
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						case MONSTERBOX_ROOT_ID.EVOLVE_CONFIRM:
							_evolvebasesel_root.SetActive(false);
							_stateStack.Swap(StateEvolveConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_evolvebasesel_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Evolve confirm. The back button and the shared buttons restart only when it is
			/// entered from details.
			/// </summary>
			private StateStack.Result StateEvolveConfirm_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						NowRootId = MONSTERBOX_ROOT_ID.EVOLVE_CONFIRM;
						_evolveconfirm_root.SetActive(true);
						_mainContent     = _evolveconfirm_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _evolveconfirm_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						// As with power-up confirm, the cut-in counts as leaving, so the shared
						// buttons animate out first.
						case MONSTERBOX_ROOT_ID.EVOLVE_DIRECT:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.EVOLVE_CONFIRM;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.EVOLVE_BASESEL:
							_naviEvolve.DestroyNaviIcon();
							_evolveconfirm_root.SetActive(false);
							_stateStack.Swap(StateEvolveBaseSel_);
							break;
						// The shared buttons are hidden without animation and the evolve navi icon
						// is destroyed before the cut-in starts.
						case MONSTERBOX_ROOT_ID.EVOLVE_DIRECT:
							SetHeadaerOff();
							_naviEvolve.DestroyNaviIcon();
							_evolveconfirm_root.SetActive(false);
							_stateStack.Swap(StateEvolveDirect_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_evolveconfirm_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Waits for server data, then swaps straight to the evolve cut-in state.
			/// </summary>
			private StateStack.Result StateEvolveDirect_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				
				if (_sceneId == SceneMode.FadeIn && 
				    _monsterData.ServerLoaded)
				{
					NowRootId = MONSTERBOX_ROOT_ID.EVOLVE_DIRECT;
					_stateStack.Swap(StateEvolveDirectMain);
					result  = StateStack.Result.Continue;
					root_id = MONSTERBOX_ROOT_ID.NONE;
				}
				return result;
			}
			
			/// <summary>
			/// Evolve cut-in. It queues the old model before the new one and loads them only when
			/// both monsters are set; otherwise the cut-in starts without models. Any request then
			/// swaps to the result screen at once.
			/// </summary>
			private StateStack.Result StateEvolveDirectMain()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (State.Begin)
				{
					if (_monsterData.SelectMonster != null && _monsterData.OldMonster != null)
					{
						_monsterIdList.Add(_monsterData.OldMonster.MonsterModelId);
						_monsterIdList.Add(_monsterData.SelectMonster.MonsterModelId);
						MonsterObjLoad();
						return result;
					}
					else
					{
						_monsterLoadFlag = true;
					}
				}
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterLoadFlag)
					{
						_evolvedirect_root.SetActive(true);
						_evolvedirect_root.GetComponent<EvolveDirectCreate>().SetStart();
						_sceneId = SceneMode.MainLoop;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
					}
				}
				else
				{
					_sceneId = SceneMode.FadeIn;
					_evolvedirect_root.SetActive(false);
					_stateStack.Swap(StateEvolveResult_);
					result  = StateStack.Result.Continue;
					root_id = MONSTERBOX_ROOT_ID.NONE;
				}
				return result;
				
			}
			
			/// <summary>
			/// Evolve result. Only EVOLVE_BASESEL leads anywhere. Any other id clears the request
			/// without swapping, so this state starts its entry again while its root is still
			/// active.
			/// </summary>
			private StateStack.Result StateEvolveResult_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						NowRootId = MONSTERBOX_ROOT_ID.EVOLVE_RESULT;
						_evolveresult_root.SetActive(true);
						_mainContent     = _evolveresult_root.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.EVOLVE_RESULT;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.EVOLVE_BASESEL:
							_evolveresult_root.SetActive(false);
							_stateStack.Swap(StateEvolveBaseSel_);
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Sell screen. From details or the menu, the back, Enter and sort buttons animate in;
			/// from any other screen, only the content does.
			/// </summary>
			private StateStack.Result StateSellMonster_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.Sell;
						NowRootId = MONSTERBOX_ROOT_ID.SELL_MONSTER;
						_sellmonster_root.SetActive(true);
						_mainContent     = _sellmonster_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _sellmonster_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainEnterBtn    = _sellmonster_root.transform.FindChild("MainEnterBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _sellmonster_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							_mainEnterBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.StartMainContent();
							_mainEnterBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							break;
						}
						
						// Resets the sell info panel's slide position on every entry.
						_sellPanelObj.GetComponent<SellMonsterInfo>().SlidInfoResetPos();
						
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainEnterBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.EndMainContent();
							_mainEnterBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainEnterBtn.IteenMoveFlag &&
					    !_mainSortBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.SELL_MONSTER;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_sellmonster_root.SetActive(false);
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_sellmonster_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Evolve item box. It acts on root_id without ErrorCodeCheck, and its back button
			/// animates in from details or the menu.
			/// </summary>
			private StateStack.Result StateEvolveItemBox_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						NowRootId = MONSTERBOX_ROOT_ID.EVOLVE_ITEMBOX;
						_evolveitembox_root.SetActive(true);
						_mainContent     = _evolveitembox_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _evolveitembox_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.StartMainContent();
							break;
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.EVOLVE_ITEMBOX;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_evolveitembox_root.SetActive(false);
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_evolveitembox_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Monster list. It follows the same entry and exit pattern as the other list screens,
			/// with sorting kept under SortPlaceMode.MonsterList.
			/// </summary>
			private StateStack.Result StateMonsterList_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.MonsterList;
						NowRootId = MONSTERBOX_ROOT_ID.MONSTER_LIST;
						_monsterlist_root.SetActive(true);
						_mainContent     = _monsterlist_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _monsterlist_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _monsterlist_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							break;
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainSortBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.MONSTER_LIST;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_monsterlist_root.SetActive(false);
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_monsterlist_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Skill-up base selection. It also drives the skill-up tutorial messages on entry and
			/// shows the arrow once a message has been answered.
			/// </summary>
			private StateStack.Result StateSkillUpBaseSel_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.SkillUpBase;
						NowRootId = MONSTERBOX_ROOT_ID.SKILLUP_BASESEL;
						_skillupbasesel_root.SetActive(true);
						_mainContent     = _skillupbasesel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _skillupbasesel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _skillupbasesel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.SKILLUP_RESULT:
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							break;
						// From confirm, only the sort button restarts, because this screen's exit
						// to confirm ends only the content and the sort button.
						case MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM:
							_mainSortBtn.StartMainContent();
							break;
						}
						
						// TutorialEndFlag takes priority and shows the closing page once, then
						// clears itself. Otherwise, a running tutorial shows its first
						// base-selection page. Both paths drop the arrow reference, hide the mask,
						// and set Phase to 1 before the message state is pushed.
						if (_monsterData.TutorialEndFlag)
						{
							_monsterData.ArrowTuObj = null;
							List<NaviMessageBox.Page> naviPages = new List<NaviMessageBox.Page>();
							naviPages.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialComposition03", "UI_OK", "UI_CANCEL"));
							State.Phase = 0;
							State.Phase += 1;
							PushStateNaviMessage(naviPages);
							
							_monsterData.SetMaskDisp(false);
							_monsterData.TutorialEndFlag = false;
						}
						else if (_monsterData.TutorialFlag)
						{
							_monsterData.ArrowTuObj = null;
							List<NaviMessageBox.Page> naviPages = new List<NaviMessageBox.Page>();
							naviPages.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialComposition01", "UI_OK", "UI_CANCEL"));
							State.Phase = 0;
							State.Phase += 1;
							PushStateNaviMessage(naviPages);
							
							_monsterData.SetMaskDisp(false);
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() && 
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM:
							_mainSortBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
						// The arrow is shown again only once it exists, is hidden and the navi
						// dialog has a result, so it appears after the player has closed the
						// tutorial page.
						if (_monsterData.TutorialFlag && _monsterData.ArrowTuObj != null && !_monsterData.ArrowTuObj.activeSelf && _naviDialog.Result != NaviDialog.Results.None)
						{
							_monsterData.ArrowTuObj.SetActive(true);
						}
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainSortBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.SKILLUP_BASESEL;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_skillupbasesel_root.SetActive(false);
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM:
							_skillupbasesel_root.SetActive(false);
							_stateStack.Swap(StateSkillUpConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_skillupbasesel_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Skill-up confirm. During the tutorial it pushes the next tutorial page each time it
			/// is entered, and it leads to material selection or to the skill-up cut-in.
			/// </summary>
			private StateStack.Result StateSkillUpConfirm_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						NowRootId = MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM;
						_skillupconfirm_root.SetActive(true);
						_mainContent     = _skillupconfirm_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _skillupconfirm_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						}
						if (_monsterData.TutorialFlag)
						{
							List<NaviMessageBox.Page> naviPages = new List<NaviMessageBox.Page>();
							naviPages.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialComposition02", "UI_OK", "UI_CANCEL"));
							State.Phase = 0;
							State.Phase += 1;
							PushStateNaviMessage(naviPages);
							
							_monsterData.SetMaskDisp(false);
						}
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (ErrorCodeCheck() &&
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						// As with the other confirm screens, the cut-in counts as leaving, so the
						// shared buttons animate out first.
						case MONSTERBOX_ROOT_ID.SKILLUP_DIRECT:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM;
						_sceneId = SceneMode.FadeIn;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.SKILLUP_BASESEL:
							_naviSkillUp.DestroyNaviIcon();
							_skillupconfirm_root.SetActive(false);
							_stateStack.Swap(StateSkillUpBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_MATSEL:
							_skillupconfirm_root.SetActive(false);
							_stateStack.Swap(StateSkillUpMatSel_);
							break;
						// Hides the shared buttons without animation and destroys the skill-up
						// navi icon before the cut-in.
						case MONSTERBOX_ROOT_ID.SKILLUP_DIRECT:
							SetHeadaerOff();
							_naviSkillUp.DestroyNaviIcon();
							_skillupconfirm_root.SetActive(false);
							_stateStack.Swap(StateSkillUpDirect_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_skillupconfirm_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Skill-up material selection. The Enter and sort buttons animate in from confirm, and
			/// the back button and the shared buttons do so only from details.
			/// </summary>
			private StateStack.Result StateSkillUpMatSel_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						_monsterData.SortPlace = MonsterBoxData.SortPlaceMode.SkillUpMat;
						NowRootId = MONSTERBOX_ROOT_ID.SKILLUP_MATSEL;
						_skillupmatsel_root.SetActive(true);
						_mainContent     = _skillupmatsel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _skillupmatsel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainEnterBtn    = _skillupmatsel_root.transform.FindChild("MainEnterBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _skillupmatsel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							_mainEnterBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM:
							_mainEnterBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							break;
						}
						
						// Resets the skill-up material panel's slide position on every entry.
						_skillUpMatPanelObj.GetComponent<SkillUpMatSelInfo>().SlidInfoResetPos();
						
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					// This screen acts on root_id without ErrorCodeCheck. Going back to confirm
					// ends only the Enter and sort buttons.
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainEnterBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM:
							_mainEnterBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						}
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainEnterBtn.IteenMoveFlag &&
					    !_mainSortBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.SKILLUP_MATSEL;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.SKILLUP_CONFIRM:
							_skillupmatsel_root.SetActive(false);
							_stateStack.Swap(StateSkillUpConfirm_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_skillupmatsel_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Waits for server data, then swaps straight to the skill-up cut-in state.
			/// </summary>
			private StateStack.Result StateSkillUpDirect_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				
				if (_sceneId == SceneMode.FadeIn && 
				    _monsterData.ServerLoaded)
				{
					NowRootId = MONSTERBOX_ROOT_ID.SKILLUP_DIRECT;
					_stateStack.Swap(StateSkillUpDirectMain);
					result  = StateStack.Result.Continue;
					root_id = MONSTERBOX_ROOT_ID.NONE;
				}
				return result;
			}
			
			/// <summary>
			/// Skill-up cut-in. It queues the selected monster's model on its first run, starts the
			/// cut-in once the load flag is up, and on any request hides the root and swaps to the
			/// result state.
			/// </summary>
			private StateStack.Result StateSkillUpDirectMain()
			{
				StateStack.Result result = StateStack.Result.Yield;
				
				if (State.Begin)
				{
					if (_monsterData.SelectMonster != null)
					{
						_monsterIdList.Add(_monsterData.SelectMonster.MonsterModelId);
						MonsterObjLoad();
						return result;
					}
					else
					{
						_monsterLoadFlag = true;
					}
				}
				
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterLoadFlag)
					{
						_skillupdirect_root.SetActive(true);
						_skillupdirect_root.GetComponent<SkillUpDirectCreate>().SetStart();
						_sceneId = SceneMode.MainLoop;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
					}
				}
				else
				{
					_skillupdirect_root.SetActive(false);
					_stateStack.Swap(StateSkillUpResult_);
					result  = StateStack.Result.Continue;
					root_id = MONSTERBOX_ROOT_ID.NONE;
				}
				return result;
			}
			
			/// <summary>
			/// Skill-up result. It goes back to base selection, which restarts the shared buttons
			/// because the previous screen is SKILLUP_RESULT, or it leaves for the home scene.
			/// </summary>
			private StateStack.Result StateSkillUpResult_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						NowRootId = MONSTERBOX_ROOT_ID.SKILLUP_RESULT;
						_skillupresult_root.SetActive(true);
						_mainContent     = _skillupresult_root.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						_sceneId = SceneMode.MainLoop;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					if (root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
					}
					else
					{
						ObjInCheck();
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.SKILLUP_RESULT;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.SKILLUP_BASESEL:
							_skillupresult_root.SetActive(false);
							_stateStack.Swap(StateSkillUpBaseSel_);
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
			
			/// <summary>
			/// Illustrated selection. It adds a LoadData phase between FadeIn and MainLoop and
			/// shows its root only after the icons are ready.
			/// </summary>
			private StateStack.Result StateIllustratedSel_()
			{
				StateStack.Result result = StateStack.Result.Yield;
				if (_sceneId == SceneMode.FadeIn)
				{
					if (_monsterData.ServerLoaded)
					{
						NowRootId = MONSTERBOX_ROOT_ID.ILLUSTRATED_SEL;
						// The icons are rebuilt unless the player is returning from details. On a
						// return, PartyMemberUpdateFlag is cleared here so LoadData passes on the
						// next run.
						if (_monsterbox_bef_root_id != MONSTERBOX_ROOT_ID.MONSTER_DETAILS)
						{
							_illustratedIconCreate.UpdateIconCreate();
						}
						else
						{
							_monsterData.PartyMemberUpdateFlag = false;
						}
						_sceneId = SceneMode.LoadData;
						_objInCheck = true;
					}
				}
				else if (_sceneId == SceneMode.LoadData)
				{
					// Waits until PartyMemberUpdateFlag is false, then hides the loading overlay
					// and the mask and shows the root with its animations. ObjInCheck runs only
					// while this wait lasts.
					if (!_monsterData.PartyMemberUpdateFlag)
					{
						LoadingDeactivate();
						
						_monsterData.SetMaskDisp(false);
						_illustratedsel_root.SetActive(true);
						_mainContent     = _illustratedsel_root.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainBackBtn     = _illustratedsel_root.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainSortBtn     = _illustratedsel_root.transform.FindChild("MainSortBtn").gameObject.GetComponent<MonsterBoxMainContent>();
						_mainContent.StartMainContent();
						switch (_monsterbox_bef_root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							SetMonsterDetailsIn();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.StartMainContent();
							_mainSortBtn.StartMainContent();
							break;
						}
						_sceneId = SceneMode.MainLoop;
					}
					else
					{
						ObjInCheck();
					}
				}
				else if (_sceneId == SceneMode.MainLoop)
				{
					// MainLoop here has no else branch, so ObjInCheck does not run once the screen
					// is up.
					if (ErrorCodeCheck() &&
					    root_id != MONSTERBOX_ROOT_ID.NONE)
					{
						_sceneId = SceneMode.FadeOut;
						_mainContent.EndMainContent();
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
						case MONSTERBOX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							_mainHeader.EndMainContent();
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_mainBackBtn.EndMainContent();
							_mainSortBtn.EndMainContent();
							break;
						}
					}
				}
				else
				{
					if (!_mainContent.IteenMoveFlag && 
					    !_mainHomeBtn.IteenMoveFlag &&
					    !_mainBackBtn.IteenMoveFlag &&
					    !_mainSortBtn.IteenMoveFlag &&
					    !_mainHeader.IteenMoveFlag)
					{
						_sceneId = SceneMode.FadeIn;
						_monsterbox_bef_root_id = MONSTERBOX_ROOT_ID.ILLUSTRATED_SEL;
						switch(root_id)
						{
						case MONSTERBOX_ROOT_ID.MONSTER_MENU:
							_illustratedsel_root.SetActive(false);
							_stateStack.Swap(StateMonsterBoxMenu_);
							break;
						case MONSTERBOX_ROOT_ID.MONSTER_DETAILS:
							_illustratedsel_root.SetActive(false);
							SetMonsterDetailsOut();
							break;
						case MONSTERBOX_ROOT_ID.HOME:
							_homeBtnObj.SetActive(false);
							_headerBtnObj.SetActive(false);
							Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
							_stateStack.Pull();
							break;
						}
						result  = StateStack.Result.Continue;
						root_id = MONSTERBOX_ROOT_ID.NONE;
					}
				}
				return result;
			}
		}
	} // namespace Menu
} // namespace Dalledex
