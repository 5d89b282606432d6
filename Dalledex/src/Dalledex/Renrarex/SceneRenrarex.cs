/*
 * Drives a Unity menu scene as a stack of state methods. Start stacks connection, asset, sound and
 * effect loaders above StateRenrarexDataLoad, which waits for login, fetches the server list,
 * queues the asset bundles it names and then swaps itself for the top page or the gem-exchange
 * page. Each page state walks the shared _sceneId through FadeIn, MainLoop and FadeOut, starting
 * slide-in animations on entry and ending them on exit. Navigation is requested through root_id:
 * the current page sees a non-NONE value, plays its exit animations, waits for the relevant
 * MonsterBoxMainContent tweens to stop, records itself in _renrarexBefRootId and swaps in the
 * target, which reads that field to pick its entry animations. The HOME target instead loads the
 * HomeMenu scene and pulls the state off the stack, and the details page loads its monster model
 * through MonsterObjLoad, a flag that Update turns into a pushed StateMonsterLoadServer.
 */
namespace Dalledex.Renrarex {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Dalledex.Menu;
    using Dalledex.Model;
    using Dalledex.Network;
    using Dalledex.Engine;

    public class SceneRenrarex : SceneDalledexBase {

		/// <summary>
		/// Page identifiers serve three roles: the page on screen (_renrarexNowRootId), the
		/// navigation target set through root_id with NONE meaning none pending, and the page last
		/// left (_renrarexBefRootId). DataLoad is only ever written as a previous page, and HOME
		/// only acts as a target that leaves for the HomeMenu scene.
		/// </summary>
		public enum RENRAREX_ROOT_ID {
			RENRAREX_TOP,
			GET_POSSIBLE,
			GET_MONSTERLIST,
			SHOP_TOP,
			GEM_EXCHANGE,
			GEAR_EXCHANGE,
			RENRAREX_DIRECT,
			DETAILS,
			DataLoad,
			HOME,
			NONE,
		}

		/// <summary>
		/// Root objects of each page, found by name in Awake and kept inactive except while their
		/// page state shows them; Awake calls SetActive on each, so every named object must exist
		/// in the scene.
		/// </summary>
		private GameObject _renrarexTopRoot = null;
		private GameObject _getPossibleRoot = null;

		private GameObject _getMonsterListRoot = null;
		/// <summary>
		/// Under-button bar shared by the top and shop pages; switching between those two leaves it
		/// in place, while leaving either for any other page or for HomeMenu hides it.
		/// </summary>
		private GameObject _renrarexUnderBtn = null;
		private GameObject _shopTopRoot = null;
		private GameObject _gemExchangeRoot = null;
		private GameObject _gearExchangeRoot = null;
		private GameObject _detailsRoot = null;
		private GameObject _renrarexDirectRoot = null;
		
		/// <summary>
		/// Pending target behind root_id. Every page state resets it to NONE on the frame it swaps
		/// to the next state.
		/// </summary>
		private RENRAREX_ROOT_ID _renrarexNextRootId = RENRAREX_ROOT_ID.NONE;
		/// <summary>
		/// Page currently shown, written by each page state in its FadeIn step.
		/// </summary>
		private RENRAREX_ROOT_ID _renrarexNowRootId = RENRAREX_ROOT_ID.NONE;
		/// <summary>
		/// Page the current one was entered from. The outgoing state writes its own id here just
		/// before swapping, and the incoming FadeIn switches on it to decide which shared buttons
		/// to animate in.
		/// </summary>
		private RENRAREX_ROOT_ID _renrarexBefRootId = RENRAREX_ROOT_ID.RENRAREX_TOP;
		private RenrarexData _renrarexData = null;

		/// <summary>
		/// Tween controllers: _mainContent and _mainBackBtn are re-fetched from the active page
		/// root on each FadeIn, _mainUnderBtn on the top and shop pages, and the enter, home and
		/// header ones come from the serialized buttons in Awake. Exit steps wait until the
		/// relevant ones report IteenMoveFlag false.
		/// </summary>
		private MonsterBoxMainContent _mainContent = null;
		private MonsterBoxMainContent _mainHomeBtn = null;
		private MonsterBoxMainContent _mainBackBtn = null;
		private MonsterBoxMainContent _mainEnterBtn = null;
		private MonsterBoxMainContent _mainHeader = null;
		private MonsterBoxMainContent _mainUnderBtn = null;

		/// <summary>
		/// The first two gate the first page together with ServerLoaded and the bundle loader;
		/// _monsterLoadFlag gates the details page, and _monsterLoadUpdateFlag is a one-shot
		/// request consumed by Update.
		/// </summary>
		private bool	_assetbundleLoadFlag = false;
		private bool	_dialogLoadFlag = false;
		private bool	_monsterLoadFlag = false;
		private bool	_monsterLoadUpdateFlag = false;
		/// <summary>
		/// Phase shared by whichever page state is current: FadeIn shows the page, MainLoop waits
		/// for root_id, FadeOut waits for exit tweens and swaps. It goes back to FadeIn on each
		/// swap, and Home is set only while leaving for HomeMenu.
		/// </summary>
		private SceneMode _sceneId = SceneMode.FadeIn;
		public enum SceneMode : int {
			FadeIn = 0,
			MainLoop,
			FadeOut,
			Home
		}
		private UIRoot _uiRoot = null;
		private AssetsController _assetsPool = null;

		/// <summary>
		/// Set by RenrarexTutorialCheck and cleared by the top page after it shows the tutorial
		/// arrow once.
		/// </summary>
		private bool	_tutorialInitFlag = false;

		/// <summary>
		/// Raised on each page's FadeIn; ObjInCheck lowers it and hides the mask once that page's
		/// content has stopped moving.
		/// </summary>
		private bool	_objInCheck = false;

		/// <summary>
		/// While true, ErrorCodeCheck holds back navigation until the server data has loaded, then
		/// shows an error dialog if _severErrorCode holds an error.
		/// </summary>
		private bool	_serverErrorCheck = false;

		private ErrorCode	_severErrorCode = ErrorCode.Error_None;

		private ResourceCache _cache = new ResourceCache();

		/// <summary>
		/// Model ids queued for MonsterObjLoad; the details page adds one id, and
		/// StateMonsterLoadServer clears the list after loading.
		/// </summary>
		public List<string> _monsterIdList = new List<string>();

		private bool	_homeMoveFlag = false;

		[SerializeField] private GameObject _gemBtnObj	= null;
		[SerializeField] private GameObject _homeBtnObj = null;
		[SerializeField] private GameObject _headerBtnObj = null;
		[SerializeField] private List<GameObject> _warningObjList = new List<GameObject>();
		[SerializeField] private GameObject _tutorialArrowObj = null;
		[SerializeField] private GameObject _tutorialHomeArrowObj = null;
		public GameObject TutorialArrowObj { get{ return _tutorialArrowObj; } set{ _tutorialArrowObj = value; } }
		[SerializeField] private bool _isTutorial;
		[SerializeField] private Camera _camera = null;
		[SerializeField] private NewMonsterMenu _newMonsterMenu;

		public bool ServerErrorCheck { get{return _serverErrorCheck;} set{ _serverErrorCheck = value; } }
		public AssetsController AssetsPool { get { return _assetsPool; } }

		/// <summary>
		/// Resource names handed to the BGM, SE and common SSA loader states below.
		/// </summary>
		private string _bgmMenu = "bgm_mainmenu";

		private string _seButtonCancel = "se_button_cancel";
		private string _seButtonDecide = "se_button_decide";
		private string _seButtonSelect = "se_button_select";
		private string _seCountUp = "se_countup";
		private string _seGachaStart = "se_gacha_start";
		private string _seGachaBoxopen = "se_gacha_boxopen";
		private string _seGachaDrumroll1 = "se_gacha_drumroll_1";
		private string _seGachaDrumroll2 = "se_gacha_drumroll_2";
		private string _seMonsterget = "se_monsterget";
		private string _sefDrop = "sef_drop";

		/// <summary>
		/// Background scaled to 1.5 on x and y and tweened once in Update when arriving from
		/// HomeMenu; from any other scene its x and y scale are set to 1.
		/// </summary>
		[SerializeField] private GameObject _bgFromHome = null;

		protected override void Awake(){
			base.Awake();

			// A serialized true forces tutorial mode; only a false field falls back to the game
			// data flag.
			if(_isTutorial == false){
				_isTutorial = Director.GameData.IsTutorial;
			}
			// オブジェクト検索
			_renrarexTopRoot = GameObject.Find("RenrarexTop");
			_getPossibleRoot = GameObject.Find("RenrarexGetPossible");
			_getMonsterListRoot = GameObject.Find("GetMonsterList");
			_shopTopRoot = GameObject.Find("ShopTop");
			_gemExchangeRoot = GameObject.Find("GemExchangeTop");
			_gearExchangeRoot = GameObject.Find("GearExchangeTop");
			_detailsRoot = GameObject.Find("MonsterDetails");
			_renrarexDirectRoot = GameObject.Find("RenrarexDirect");
			_renrarexUnderBtn = GameObject.Find("RenrarexUnderBtnMain");
			
			// 非アクティブに
			_renrarexTopRoot.SetActive(false);
			_getPossibleRoot.SetActive(false);
			_getMonsterListRoot.SetActive(false);
			_shopTopRoot.SetActive(false);
			_gemExchangeRoot.SetActive(false);
			_gearExchangeRoot.SetActive(false);
			_detailsRoot.SetActive(false);
			_renrarexDirectRoot.SetActive(false);
			_renrarexUnderBtn.SetActive(false);
			
			// 初期データのセット
			this._assetbundleLoadFlag = this._dialogLoadFlag = false;

			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			_renrarexNowRootId = root_id = RENRAREX_ROOT_ID.NONE;
			// RENRAREX_TOP as the previous page means the top page's first entry plays none of the
			// extra button animations.
			_renrarexBefRootId = RENRAREX_ROOT_ID.RENRAREX_TOP;
			// Set here, and again whenever the monster list returns to the top page.
			_renrarexData.UnderBtnUpdateFlag = true;

			// UIRoot
			_uiRoot = GetComponent<UIRoot>();
			if(_uiRoot != null){
				_uiRoot.fitHeight = true;
				_uiRoot.manualHeight = Director.UIHeight;
			}

			_renrarexData.RenrarexBundle = GameObject.Find("BundleData").GetComponent<RenrarexBundleLoad>();

			_monsterIdList.Clear();

			_assetsPool = SingletonBase<AssetsController>.Instance;

			// Only the enter, home and header controllers are fetched here; back and under-button
			// controllers come from each page root. The three buttons stay hidden until
			// StateRenrarexDataLoad picks the first page.
			_mainEnterBtn = _gemBtnObj.GetComponent<MonsterBoxMainContent>();
			_mainHomeBtn = _homeBtnObj.GetComponent<MonsterBoxMainContent>();
			_mainHeader = _headerBtnObj.GetComponent<MonsterBoxMainContent>();
			_gemBtnObj.SetActive(false);
			_homeBtnObj.SetActive(false);
			_headerBtnObj.SetActive(false);

			_homeMoveFlag = false;

			if(_bgFromHome != null && Director.PrevScene == "HomeMenu"){
				Vector3 bg_size = _bgFromHome.transform.localScale;
				bg_size.x = 1.5f;
				bg_size.y = 1.5f;
				_bgFromHome.transform.localScale = bg_size;
			}else if(_bgFromHome != null){
				Vector3 bg_size = _bgFromHome.transform.localScale;
				bg_size.x = 1;
				bg_size.y = 1;
				_bgFromHome.transform.localScale = bg_size;
			}

			// Half the UI height times 0.01, so a UIHeight of 1280 gives an orthographic size of
			// 6.4.
			_camera.orthographicSize = Director.UIHeight * 0.5f * 0.01f;
		}

		/// <summary>
		/// The order of the pushes matters. StateRenrarexDataLoad goes in first so it sits beneath
		/// the connection and asset loaders pushed after it.
		/// </summary>
		protected override void Start(){
			// Both flags are set true here and again in StateRenrarexDataLoad and never cleared
			// afterwards, so the first-page gate effectively waits on ServerLoaded and the bundle
			// loader.
			_assetbundleLoadFlag = _dialogLoadFlag = true;

			State.Push(StateRenrarexDataLoad);

			// Each loader wrapper pushes a base loader on its Begin frame and pulls itself once it
			// runs again.
			State.Push(StateBattleSefLoader_);
			State.Push(StateSELoader_);
			State.Push(StateBGMLoader_);
			State.Push(StateAssetsLoader);
			State.Push(StateConnect);
			
			// The loading overlay stays up until StateRenrarexDataLoad sees every load flag set and
			// calls LoadingDeactivate.
			LoadingActivate(0f, true);
		}

		protected override void Update(){
			// The push is made here, outside the details state, so StateMonsterLoadServer lands
			// above the current state; clearing the flag first keeps it to one push per
			// MonsterObjLoad call.
			if(this._monsterLoadUpdateFlag == true){
				this._monsterLoadUpdateFlag = false;
				_stateStack.Push(StateMonsterLoadServer);
			}

			// Runs once per scene load, because the flag is never cleared; the tween plays only
			// when the previous scene was HomeMenu.
			if(_homeMoveFlag == false && _bgFromHome != null){
				_homeMoveFlag = true;

				if(Director.PrevScene == "HomeMenu"){
					UITweener move_obj = _bgFromHome.transform.GetComponent<UITweener>();
					move_obj.enabled = true;
					move_obj.PlayForward();
				}
			}

			base.Update();
		}

		/// <summary>
		/// Any value other than NONE asks the current page state to leave for that page; page
		/// states read it in MainLoop and FadeOut and write NONE after swapping.
		/// </summary>
		public RENRAREX_ROOT_ID root_id{
			set {
				if (_renrarexNextRootId != value) {
					_renrarexNextRootId = value;
				}
			}
			get { return _renrarexNextRootId; }
		}

		public RENRAREX_ROOT_ID root_now_id{
			set {
				if (_renrarexNowRootId != value) {
					_renrarexNowRootId = value;
				}
			}
			get { return _renrarexNowRootId; }
		}

		/// <summary>
		/// Read-only view of the page the current one was entered from.
		/// </summary>
		public RENRAREX_ROOT_ID BefRootId{
			get { return _renrarexBefRootId; }
		}
		
		/// <summary>
		/// With disp true, copies the first template in _warningObjList whose name matches obj_name
		/// and opens it; an unknown name does nothing. With disp false, removes a shown copy by
		/// name.
		/// </summary>
		public void WarningDisp(bool disp, string obj_name){
			if(disp){
				GameObject warning_obj = null;
				foreach(GameObject s_obj in _warningObjList){
					if(s_obj.name == obj_name){
						warning_obj = s_obj;
						break;
					}
				}
				if(warning_obj == null){
					return;
				}
				// AddChild instantiates a copy of the template under this object; renaming it to
				// obj_name lets a later call with disp false find it.
				warning_obj = NGUITools.AddChild(this.gameObject,warning_obj);
				warning_obj.name = obj_name;
				Transform dialog = warning_obj.transform.FindChild("Dialog");
				if(dialog != null){
					DialogCommon _dialog = dialog.gameObject.GetComponent<DialogCommon>();
					_dialog.DialogUpdate();
					_dialog.Open();
				}
				// The GemShop child's object is activated before Open is called on it.
				Transform gemShop = warning_obj.transform.FindChild("GemShop");
				if(gemShop != null){
					GemShopCommon _gemShop = gemShop.gameObject.GetComponent<GemShopCommon>();
					warning_obj.SetActive(disp);
					_gemShop.Open();
				}
				warning_obj.SetActive(disp);
			}else{
				// FindChild with a plain name searches direct children and takes the first match,
				// so each false call removes one copy, and a name with no shown copy does nothing.
				Transform son_trans = transform.FindChild(obj_name);
				GameObject son_obj = son_trans != null ? son_trans.gameObject : null;
				if(son_obj != null){
					DestroyImmediate(son_obj, true);
				}
			}
		}

		// クライアント保存しているMonsterObjの取得
		public void MonsterObjLoad(){;
			_monsterLoadFlag = false;

			_requestUnits.Clear();

			foreach(string id in _monsterIdList){
				AddRequestUnit(id);
			}

			_monsterLoadUpdateFlag = true;
		}

		/// <summary>
		/// Only stores the code; it is shown later by ErrorCodeCheck or SetErrorCodeDialog.
		/// </summary>
		public void SetErrorCode( ErrorCode code ){
			_severErrorCode = code;
		}
		public void SetErrorCodeCrear(){
			this.ClearServerError(true);
		}
		/// <summary>
		/// Resets the current state's phase to 0, records the stored code as the base class's
		/// server error and pushes StateConnectionError above the current state.
		/// </summary>
		public void SetErrorCodeDialog(){
			State.Phase = 0;
			this.SetServerError(this._severErrorCode);
			State.Push(StateConnectionError);
		}
		/// <summary>
		/// Maps the last server error recorded by the base class to its ErrorDealings.
		/// </summary>
		public ErrorDealings GetMainBaseErrorDealing(){
			return GetErrorDealing(_lastServerError);
		}

		/// <summary>
		/// True when navigation may proceed: always when no check is pending; false while a check
		/// waits for ServerLoaded; once loaded, the overlay is hidden, the check is cleared, and
		/// the result is true only if no error code is stored.
		/// </summary>
		private bool ErrorCodeCheck(){
			if(ServerErrorCheck){
				if(_renrarexData.ServerLoaded){
					LoadingDeactivate();
					ServerErrorCheck = false;
					if(_severErrorCode == ErrorCode.Error_None){
						return true;
					}
					// Drops the navigation request that was pending when the error arrived, so the
					// page stays in MainLoop behind the error dialog.
					root_id = RENRAREX_ROOT_ID.NONE;
					SetErrorCodeDialog();
					return false;
				}else{
					return false;
				}
			}else{
				return true;
			}
		}

		/// <summary>
		/// Public wrappers around the base loading overlay with the same arguments used elsewhere
		/// in this class.
		/// </summary>
		public void SetLoadActive(){
			LoadingActivate(0f, true);
		}

		public void SetLoadDeactivate(){
			LoadingDeactivate();
		}

		/// <summary>
		/// Counts a missing dialog as finished; otherwise it is finished once its result is no
		/// longer None.
		/// </summary>
		public bool GetDialogEnd(){
			if(_dialog == null){
				return true;
			}else if (_dialog.Result != DialogCommon.Results.None){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// Counts a missing dialog as open; otherwise it is open while its result is still None.
		/// </summary>
		public bool GetDialogOpenEnd(){
			if(_dialog == null){
				return true;
			}else if (_dialog.Result == DialogCommon.Results.None){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// Re-activates the shared enter, home and header buttons and starts their entry tweens,
		/// for pages entered from a state that hid them.
		/// </summary>
		private void SetMonsterDetailsIn(){
			_gemBtnObj.SetActive(true);
			_homeBtnObj.SetActive(true);
			_headerBtnObj.SetActive(true);
			_mainEnterBtn.StartMainContent();
			_mainHomeBtn.StartMainContent();
			_mainHeader.StartMainContent();
		}

		private void SetMonsterDetailsOut(){
			// Releases the tap state on the icon that opened the details and drops the reference.
			if(_renrarexData.DetaileMonsterIconObj != null){
				_renrarexData.DetaileMonsterIconObj.GetComponent<TapReaction>().ReleaseFinishedInit();
				_renrarexData.DetaileMonsterIconObj = null;
			}
			// The shared buttons are hidden while the details page shows.
			_gemBtnObj.SetActive(false);
			_homeBtnObj.SetActive(false);
			_headerBtnObj.SetActive(false);
			// The caller has already set _renrarexBefRootId. StateMonsterDetails_ uses it to decide
			// where "back" leads.
			_stateStack.Swap(StateMonsterDetails_);
		}

		/// <summary>
		/// チュートリアルの最初かどうか!!
		/// </summary>
		private void RenrarexTutorialCheck(){
			// Outside tutorial mode none of the four tutorial flags is touched.
			if(_isTutorial == false){
				return;
			}

			_renrarexData.TutorialHomeFlag = _renrarexData.TutorialFlag = false;
			_renrarexData.TutorialRenrarexFlag = _tutorialInitFlag = false;

			// Progress 6 or lower sets all four flags true, so the arrows appear; progress 7
			// leaves them all false.
			if(UniqueComponent<gv>.Instance.My.TutorialProgress <= 6){
				_renrarexData.TutorialHomeFlag = _renrarexData.TutorialFlag = true;
				_renrarexData.TutorialRenrarexFlag = _tutorialInitFlag = true;
			}
		}

		/// <summary>
		/// Called each MainLoop frame that has no navigation to act on; hides the mask once the
		/// current _mainContent reports no movement, and just clears the flag when no content
		/// controller is set.
		/// </summary>
		private void ObjInCheck(){
			if(_objInCheck == true){
				if(_mainContent != null){
					if(!_mainContent.IteenMoveFlag){
						_renrarexData.SetMaskDisp(false);
						_objInCheck = false;
					}
				}else{
					_objInCheck = false;
				}
			}
		}
		
		// Monsterの全リクエストオブジェクトのデータ保存(最初の1回のみ)
		protected StateStack.Result StateMonsterLoadServer(){
			var result = StateStack.Result.Yield;
			if( this.State.Begin ){
				_stateCache.ClearResources();

				State.Push(StateMonsterLoader);

				return result;
			}

			// Replaces the pool's MonsterPrefabs with the units just loaded, then empties
			// CachedUnits.
			_assetsPool.MonsterPrefabs.Clear();
			for(int i = 0; i < CachedUnits.Count; i++){
				_assetsPool.MonsterPrefabs.Add(CachedUnits[i]);
			}
			CachedUnits.Clear();

			// The flag lets the details page leave FadeIn; clearing the id list means the next
			// details visit requests only its own monster.
			_monsterLoadFlag = true;
			_monsterIdList.Clear();

			State.Pull();

			return result;
		}

		private StateStack.Result StateRenrarexDataLoad(){
			var result = StateStack.Result.Yield;
			if(State.Begin){
		    }
			
			// Reuses _sceneId as its own phase: FadeIn requests server data and queues bundles,
			// MainLoop waits for every load, and the remaining value picks the first page.
			switch(_sceneId){
				case SceneMode.FadeIn:
				// Nothing happens until Director.IsLoggedIn is true; Phase 0 runs once to start
				// the request, and later frames poll ServerLoaded.
				if(Director.IsLoggedIn == true){
					if(this.State.Phase == 0){
						RenrarexTutorialCheck();
						_assetbundleLoadFlag = _dialogLoadFlag = true;
						_renrarexData.OnServerGetRenrarexList();
						this.State.Phase = 1;
					}else if(_renrarexData.ServerLoaded){
						// アセットバンドルのデータ保存
						List< string > bundle_list = new List<string>();
						// Duplicates are skipped: items with Movie values a, a and b plus ShopSef
						// b give the list ui_gatshainfo_s, a, b.
						bundle_list.Add("ui_gatshainfo_s");
						foreach(GachaInfo gachaInfo in _renrarexData.RenrarexInfoItems){
							if(!bundle_list.Contains(gachaInfo.Movie)){
								bundle_list.Add(gachaInfo.Movie);
							}
						}
						if(!bundle_list.Contains(_renrarexData.ShopSef)){
							bundle_list.Add(_renrarexData.ShopSef);
						}

						_renrarexData.RenrarexBundle.SetData(bundle_list);

						_sceneId = SceneMode.MainLoop;
						this.State.Phase = 0;
					}
				}
				break;
				
				case SceneMode.MainLoop:
				// 全部のロードが終了したあと
				if(_assetbundleLoadFlag && _dialogLoadFlag && _renrarexData.ServerLoaded && _renrarexData.RenrarexBundle.GetLoadFlg()){
					LoadingDeactivate();
					_sceneId = SceneMode.FadeOut;
				}
				break;
				
				default:
				// Reached as FadeOut. DataLoad as previous page makes the top page animate the
				// shared buttons in; arriving from SortieMenu opens the gem-exchange page instead
				// of the top page.
				_sceneId = SceneMode.FadeIn;
				_renrarexBefRootId = RENRAREX_ROOT_ID.DataLoad;
				_gemBtnObj.SetActive(true);
				_homeBtnObj.SetActive(true);
				_headerBtnObj.SetActive(true);
				if(Director.PrevScene == "SortieMenu"){
					_renrarexData.IconUpdateFlag = true;
					_stateStack.Swap(StateGemExchange_);
				}else{
					_stateStack.Swap(StateRenrarexTop_);
				}
				result = StateStack.Result.Continue;
				root_id = RENRAREX_ROOT_ID.NONE;
				break;
			}
			
			return result;
		}

		private StateStack.Result StateBGMLoader_(){
			var result = StateStack.Result.Yield;
			if (this.State.Begin){
				// Begin queues the menu BGM and pushes the base loader; on the next run the track
				// is enqueued and this wrapper pulls itself.
				AddRequestBGM(_bgmMenu);
				
				State.Push(StateBGMLoader);
			}else{
				Director.MusicManager.Enqueue(_bgmMenu,true);
				
				State.Pull();
			}
			return result;
		}

		private StateStack.Result StateSELoader_(){
			var result = StateStack.Result.Yield;
			if (this.State.Begin){
				// Requests the nine named effects plus every sound listed by the NewMonsterMenu
				// before pushing the base SE loader.
				AddRequestSE(_seButtonCancel);
				AddRequestSE(_seButtonDecide);
				AddRequestSE(_seButtonSelect);
				AddRequestSE(_seCountUp);
				AddRequestSE(_seGachaStart);
				AddRequestSE(_seGachaBoxopen);
				AddRequestSE(_seGachaDrumroll1);
				AddRequestSE(_seGachaDrumroll2);
				AddRequestSE(_seMonsterget);
				AddRequestSEs(_newMonsterMenu.SoundString);
				
				State.Push(StateSELoader);
			}else{
				State.Pull();
			}
			return result;
		}

		private StateStack.Result StateBattleSefLoader_(){
			var result = StateStack.Result.Yield;
			if (this.State.Begin){
				// Requests the drop effect through the common SSA loader; on the next run the pool
				// refreshes against Director.EffectResource before pulling.
				AddCommonSSA( _sefDrop );
				
				State.Push(StateCommonSSALoader);
			}else{
				_assetsPool.Refresh(Director.EffectResource); // バトル用エフェクトsefを再リフレッシュ
				State.Pull();
			}
			return result;
		}

		private StateStack.Result StateRenrarexTop_(){
			var result = StateStack.Result.Yield;
			switch(_sceneId){
			case SceneMode.FadeIn:
				// Same four conditions as the data loader's MainLoop, so the top page never shows
				// before server data and bundles are ready.
				if(_assetbundleLoadFlag && _dialogLoadFlag && _renrarexData.ServerLoaded && _renrarexData.RenrarexBundle.GetLoadFlg()){
					_renrarexNowRootId = RENRAREX_ROOT_ID.RENRAREX_TOP;
					_renrarexUnderBtn.SetActive(true);
					_renrarexTopRoot.SetActive(true);
					_mainContent = _renrarexTopRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					_mainUnderBtn = _renrarexUnderBtn.GetComponent<MonsterBoxMainContent>();
					// Coming back from the shop skips every entry tween, matching the shop exit
					// that ends none when its target is the top page; the two pages swap with the
					// under-button bar left in place.
					if(_renrarexBefRootId != RENRAREX_ROOT_ID.SHOP_TOP){
						_mainContent.StartMainContent();
						switch(_renrarexBefRootId){
							// Returning from the direct page or from the data load restores all
							// shared buttons; from get-possible only the under bar returns, and
							// from the monster list the enter button and under bar.
							case RENRAREX_ROOT_ID.RENRAREX_DIRECT:
							case RENRAREX_ROOT_ID.DataLoad:
							SetMonsterDetailsIn();
							_mainUnderBtn.StartMainContent();
							break;
							
							case RENRAREX_ROOT_ID.GET_POSSIBLE:
							_mainUnderBtn.StartMainContent();
							break;
							case RENRAREX_ROOT_ID.GET_MONSTERLIST:
							_gemBtnObj.SetActive(true);
							_mainEnterBtn.StartMainContent();
							_mainUnderBtn.StartMainContent();
							break;
						}
						// Outside the home part of the tutorial the home arrow replaces the top
						// arrow; inside it the top arrow shows on the first entry only, since
						// _tutorialInitFlag is cleared here.
						if(_renrarexData.TutorialFlag && !_renrarexData.TutorialHomeFlag){
							_tutorialHomeArrowObj.SetActive(true);
							_tutorialArrowObj.SetActive(false);
						}else if(_renrarexData.TutorialFlag && _renrarexData.TutorialHomeFlag && _tutorialInitFlag){
							_tutorialInitFlag = false;
							TutorialArrowObj.SetActive(true);
						}
					}

					_objInCheck = true;
					_sceneId = SceneMode.MainLoop;
				}
				break;

			case SceneMode.MainLoop:
				// ErrorCodeCheck runs first every frame; while it returns false no navigation
				// happens and ObjInCheck still runs.
				if( ErrorCodeCheck() && root_id != RENRAREX_ROOT_ID.NONE){
					_sceneId = SceneMode.FadeOut;
					// Leaving for the shop ends no tween, so FadeOut waits only on tweens already
					// running.
					if(root_id != RENRAREX_ROOT_ID.SHOP_TOP){
						_mainContent.EndMainContent();
						switch(root_id){
						case RENRAREX_ROOT_ID.RENRAREX_DIRECT:
						case RENRAREX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainEnterBtn.EndMainContent();
							_mainHeader.EndMainContent();
							_mainUnderBtn.EndMainContent();
							break;
							
						case RENRAREX_ROOT_ID.GET_POSSIBLE:
							_mainUnderBtn.EndMainContent();
							break;
							
						case RENRAREX_ROOT_ID.GET_MONSTERLIST:
							_mainEnterBtn.EndMainContent();
							_mainUnderBtn.EndMainContent();
							break;
						}
					}
				}else{
					ObjInCheck();
				}
				break;

			case SceneMode.FadeOut:
				// The under button's tween is not part of this wait.
				if(_mainContent.IteenMoveFlag == false
				&& _mainHomeBtn.IteenMoveFlag == false
				&& _mainHeader.IteenMoveFlag == false
				&& _mainEnterBtn.IteenMoveFlag == false){
					_renrarexBefRootId = RENRAREX_ROOT_ID.RENRAREX_TOP;
					_renrarexTopRoot.SetActive(false);
					_sceneId = SceneMode.FadeIn;
					switch(root_id){
						case RENRAREX_ROOT_ID.SHOP_TOP:			// ショップページ
						_stateStack.Swap(StateShopTop_);
						break;
						
						case RENRAREX_ROOT_ID.GET_POSSIBLE:		// 開催中ガシャページ
						_renrarexUnderBtn.SetActive(false);
						_stateStack.Swap(StateGetPossible_);
						break;
						
						// The direct page hides every shared button; the top page brings them back
						// when the flow returns to it.
						case RENRAREX_ROOT_ID.RENRAREX_DIRECT:		// 演出ページ
						_renrarexUnderBtn.SetActive(false);
						_gemBtnObj.SetActive(false);
						_homeBtnObj.SetActive(false);
						_headerBtnObj.SetActive(false);
						_stateStack.Swap(StateRenrarexDirect_);
						break;
						
						case RENRAREX_ROOT_ID.GET_MONSTERLIST:	// 獲得モンスター一覧ページ
						_renrarexUnderBtn.SetActive(false);
						_gemBtnObj.SetActive(false);
						_stateStack.Swap(StateGetMonsterList_);
						break;
						
						case RENRAREX_ROOT_ID.HOME:
						_sceneId = SceneMode.Home;
						_renrarexUnderBtn.SetActive(false);
						_gemBtnObj.SetActive(false);
						_homeBtnObj.SetActive(false);
						_headerBtnObj.SetActive(false);
						// Leaves the scene; pulling the state keeps it from acting on later
						// frames.
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1f, true );
						this._stateStack.Pull();
						break;
					}
					// Returns Continue on the swap frame and Yield otherwise; every page state
					// ends its exit the same way.
					result = StateStack.Result.Continue;
					root_id = RENRAREX_ROOT_ID.NONE;
				}
				break;

				default:break;
			}
			return result;
		}

		private StateStack.Result StateGetPossible_(){
			var result = StateStack.Result.Yield;
			switch(_sceneId){
				case SceneMode.FadeIn:
				// This page never calls ErrorCodeCheck, so a target set here is acted on at once.
				if(_renrarexData.ServerLoaded){
					_renrarexNowRootId = RENRAREX_ROOT_ID.GET_POSSIBLE;
					_getPossibleRoot.SetActive(true);
					_mainContent = _getPossibleRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					_mainBackBtn = _getPossibleRoot.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
					_mainContent.StartMainContent();
					// From details, SetMonsterDetailsIn brings back the buttons
					// SetMonsterDetailsOut hid; from the top, only the back button slides in.
					switch(_renrarexBefRootId){
						case RENRAREX_ROOT_ID.DETAILS:
						SetMonsterDetailsIn();
						_mainBackBtn.StartMainContent();
						break;
						
						case RENRAREX_ROOT_ID.RENRAREX_TOP:
						_mainBackBtn.StartMainContent();
						break;
					}
					_objInCheck = true;
					_sceneId = SceneMode.MainLoop;
				}
				break;
				
				case SceneMode.MainLoop:
				if(root_id != RENRAREX_ROOT_ID.NONE){
					_sceneId = SceneMode.FadeOut;
					_mainContent.EndMainContent();
					switch(root_id){
						// HOME falls through to DETAILS, ending the same four controllers.
						case RENRAREX_ROOT_ID.HOME:
						
						case RENRAREX_ROOT_ID.DETAILS:
						_mainHomeBtn.EndMainContent();
						_mainEnterBtn.EndMainContent();
						_mainHeader.EndMainContent();
						_mainBackBtn.EndMainContent();
						break;
						
						case RENRAREX_ROOT_ID.RENRAREX_TOP:
						_mainBackBtn.EndMainContent();
						break;
					}
				}else{
					ObjInCheck();
				}
				break;
				
				// Handles FadeOut and waits on all five controllers.
				default:
				if(_mainContent.IteenMoveFlag == false
				&& _mainHomeBtn.IteenMoveFlag == false
				&& _mainHeader.IteenMoveFlag == false
				&& _mainEnterBtn.IteenMoveFlag == false
				&& _mainBackBtn.IteenMoveFlag == false){
					_renrarexBefRootId = RENRAREX_ROOT_ID.GET_POSSIBLE;
					_getPossibleRoot.SetActive(false);
					_sceneId = SceneMode.FadeIn;
					switch(root_id){
						case RENRAREX_ROOT_ID.RENRAREX_TOP:
						_stateStack.Swap(StateRenrarexTop_);
						break;
						
						// SetMonsterDetailsOut swaps in the details state, which returns here
						// because _renrarexBefRootId was just set to GET_POSSIBLE.
						case RENRAREX_ROOT_ID.DETAILS:
						SetMonsterDetailsOut();
						break;
						
						case RENRAREX_ROOT_ID.HOME:
						// The under bar was already hidden when this page opened, so only the
						// three shared buttons are hidden here.
						_gemBtnObj.SetActive(false);
						_homeBtnObj.SetActive(false);
						_headerBtnObj.SetActive(false);
						_sceneId = SceneMode.Home;
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1f, true );
						this._stateStack.Pull();
						break;
					}
					result = StateStack.Result.Continue;
					root_id = RENRAREX_ROOT_ID.NONE;
				}
				break;
			}
			return result;
		}

		private StateStack.Result StateGetMonsterList_(){
			var result = StateStack.Result.Yield;
			switch(_sceneId){
				case SceneMode.FadeIn:
				if(_renrarexData.ServerLoaded){
					_renrarexNowRootId = RENRAREX_ROOT_ID.GET_MONSTERLIST;
					_getMonsterListRoot.SetActive(true);
					_mainBackBtn = _getMonsterListRoot.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
					_mainContent = _getMonsterListRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					_mainContent.StartMainContent();
					// From the direct page (falling through) or from details, home and header come
					// back; the enter button stays hidden, as the top page hid it before opening
					// this list.
					switch(_renrarexBefRootId){
						case RENRAREX_ROOT_ID.RENRAREX_DIRECT:
						
						case RENRAREX_ROOT_ID.DETAILS:
						_homeBtnObj.SetActive(true);
						_headerBtnObj.SetActive(true);
						_mainHomeBtn.StartMainContent();
						_mainBackBtn.StartMainContent();
						_mainHeader.StartMainContent();
						break;
						
						case RENRAREX_ROOT_ID.RENRAREX_TOP:
						_mainBackBtn.StartMainContent();
						break;
					}
					_objInCheck = true;
					_sceneId = SceneMode.MainLoop;
				}
				break;
				
				case SceneMode.MainLoop:
				// This page never calls ErrorCodeCheck either.
				if(root_id != RENRAREX_ROOT_ID.NONE){
					_sceneId = SceneMode.FadeOut;
					_mainContent.EndMainContent();
					switch(root_id){
						case RENRAREX_ROOT_ID.DETAILS:
						case RENRAREX_ROOT_ID.HOME:
						_mainHomeBtn.EndMainContent();
						_mainBackBtn.EndMainContent();
						_mainHeader.EndMainContent();
						break;
						
						case RENRAREX_ROOT_ID.RENRAREX_TOP:
						_mainBackBtn.EndMainContent();
						break;
					}
				}else{
					ObjInCheck();
				}
				break;
				
				default:
				// Waits only on home, back and content; the header's tween is not checked.
				if(_mainHomeBtn.IteenMoveFlag == false
				&& _mainBackBtn.IteenMoveFlag == false
				&& _mainContent.IteenMoveFlag == false){
					_renrarexBefRootId = RENRAREX_ROOT_ID.GET_MONSTERLIST;
					_getMonsterListRoot.SetActive(false);
					_sceneId = SceneMode.FadeIn;
					switch(root_id){
						case RENRAREX_ROOT_ID.RENRAREX_TOP:
						// Raised before returning to the top page, as Awake does for the first
						// visit.
						_renrarexData.UnderBtnUpdateFlag = true;
						_stateStack.Swap(StateRenrarexTop_);
						break;
						
						case RENRAREX_ROOT_ID.DETAILS:
						SetMonsterDetailsOut();
						break;
						
						case RENRAREX_ROOT_ID.HOME:
						_gemBtnObj.SetActive(false);
						_homeBtnObj.SetActive(false);
						_headerBtnObj.SetActive(false);
						_sceneId = SceneMode.Home;
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1f, true );
						this._stateStack.Pull();
						break;
					}
					result = StateStack.Result.Continue;
					root_id = RENRAREX_ROOT_ID.NONE;
				}
				break;
			}
			return result;
		}

		private StateStack.Result StateShopTop_(){
			var result = StateStack.Result.Yield;
			switch(_sceneId){
				case SceneMode.FadeIn:
				// Enters at once without waiting for ServerLoaded. From the top nothing animates;
				// from gem or gear exchange, the under bar hidden when those opened slides back in
				// with the content.
				_renrarexNowRootId = RENRAREX_ROOT_ID.SHOP_TOP;
				_renrarexUnderBtn.SetActive(true);
				_shopTopRoot.SetActive(true);
				_mainContent = _shopTopRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
				_mainUnderBtn = _renrarexUnderBtn.GetComponent<MonsterBoxMainContent>();
				if(_renrarexBefRootId != RENRAREX_ROOT_ID.RENRAREX_TOP){
					_mainContent.StartMainContent();
					switch(_renrarexBefRootId){
						case RENRAREX_ROOT_ID.GEM_EXCHANGE:
						
						case RENRAREX_ROOT_ID.GEAR_EXCHANGE:
						_mainUnderBtn.StartMainContent();
						break;
					}
				}
				_objInCheck = true;
				_sceneId = SceneMode.MainLoop;
				break;
				
				case SceneMode.MainLoop:
				if( ErrorCodeCheck() && root_id != RENRAREX_ROOT_ID.NONE ){
					_sceneId = SceneMode.FadeOut;
					// Leaving for the top page ends nothing, mirroring the top page's skip on
					// entry from the shop.
					if(root_id != RENRAREX_ROOT_ID.RENRAREX_TOP){
						_mainContent.EndMainContent();
						switch(root_id){
							case RENRAREX_ROOT_ID.HOME:
							_mainHomeBtn.EndMainContent();
							_mainEnterBtn.EndMainContent();
							_mainHeader.EndMainContent();
							_mainUnderBtn.EndMainContent();
							break;
							case RENRAREX_ROOT_ID.GEM_EXCHANGE:
							
							case RENRAREX_ROOT_ID.GEAR_EXCHANGE:
							_mainUnderBtn.EndMainContent();
							break;
						}
					}
				}else{
					ObjInCheck();
				}
				break;
				
				default:
				if(_mainContent.IteenMoveFlag == false
				&& _mainHomeBtn.IteenMoveFlag == false
				&& _mainHeader.IteenMoveFlag == false
				&& _mainEnterBtn.IteenMoveFlag == false){
					_renrarexBefRootId = RENRAREX_ROOT_ID.SHOP_TOP;
					_shopTopRoot.SetActive(false);
					_sceneId = SceneMode.FadeIn;
					switch(root_id){
						case RENRAREX_ROOT_ID.RENRAREX_TOP:
						_stateStack.Swap(StateRenrarexTop_);
						break;
						
						case RENRAREX_ROOT_ID.GEM_EXCHANGE:
						// Exchange pages have no under bar, so it is hidden before the swap.
						_renrarexUnderBtn.SetActive(false);
						_stateStack.Swap(StateGemExchange_);
						break;
						
						case RENRAREX_ROOT_ID.GEAR_EXCHANGE:
						_renrarexUnderBtn.SetActive(false);
						_stateStack.Swap(StateGearExchange_);
						break;
						
						case RENRAREX_ROOT_ID.HOME:
						_renrarexUnderBtn.SetActive(false);
						_gemBtnObj.SetActive(false);
						_homeBtnObj.SetActive(false);
						_headerBtnObj.SetActive(false);
						_sceneId = SceneMode.Home;
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1f, true );
						this._stateStack.Pull();
						break;
					}
					result = StateStack.Result.Continue;
					root_id = RENRAREX_ROOT_ID.NONE;
				}
				break;
			}
			return result;
		}

		private StateStack.Result StateGemExchange_(){
			var result = StateStack.Result.Yield;
			switch(_sceneId){
				case SceneMode.FadeIn:
				// Enters at once; the back button slides in only when arriving from the shop, so a
				// first entry from SortieMenu, with DataLoad as previous page, starts only the
				// content.
				_renrarexNowRootId = RENRAREX_ROOT_ID.GEM_EXCHANGE;
				_gemExchangeRoot.SetActive(true);
				_mainContent = _gemExchangeRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
				_mainBackBtn = _gemExchangeRoot.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
				_mainContent.StartMainContent();
				switch(_renrarexBefRootId){
					case RENRAREX_ROOT_ID.SHOP_TOP:
					_mainBackBtn.StartMainContent();
					break;
				}
				_objInCheck = true;
				_sceneId = SceneMode.MainLoop;
				break;
				
				case SceneMode.MainLoop:
				if( ErrorCodeCheck() && root_id != RENRAREX_ROOT_ID.NONE ){
					_sceneId = SceneMode.FadeOut;
					_mainContent.EndMainContent();
					switch(root_id){
						case RENRAREX_ROOT_ID.HOME:
						_mainHomeBtn.EndMainContent();
						_mainEnterBtn.EndMainContent();
						_mainHeader.EndMainContent();
						_mainBackBtn.EndMainContent();
						break;
						
						case RENRAREX_ROOT_ID.SHOP_TOP:
						_mainBackBtn.EndMainContent();
						break;
					}
				}else{
					ObjInCheck();
				}
				break;
				
				default:
				if(_mainContent.IteenMoveFlag == false
				&& _mainHomeBtn.IteenMoveFlag == false
				&& _mainHeader.IteenMoveFlag == false
				&& _mainEnterBtn.IteenMoveFlag == false
				&& _mainBackBtn.IteenMoveFlag == false){
					_renrarexBefRootId = RENRAREX_ROOT_ID.GEM_EXCHANGE;
					_gemExchangeRoot.SetActive(false);
					_sceneId = SceneMode.FadeIn;
					switch(root_id){
						case RENRAREX_ROOT_ID.SHOP_TOP:
						// Re-activated before the swap so the shop's FadeIn can slide it back in.
						_renrarexUnderBtn.SetActive(true);
						_stateStack.Swap(StateShopTop_);
						break;
						
						case RENRAREX_ROOT_ID.HOME:
						_renrarexUnderBtn.SetActive(false);
						_gemBtnObj.SetActive(false);
						_homeBtnObj.SetActive(false);
						_headerBtnObj.SetActive(false);
						_sceneId = SceneMode.Home;
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1f, true );
						this._stateStack.Pull();
						break;
					}
					result = StateStack.Result.Continue;
					root_id = RENRAREX_ROOT_ID.NONE;
				}
				break;
			}
			return result;
		}

		private StateStack.Result StateGearExchange_(){
			var result = StateStack.Result.Yield;
			switch(_sceneId){
				case SceneMode.FadeIn:
				// Works as the gem-exchange page for its own root, with the same exits to the shop
				// and HomeMenu.
				_renrarexNowRootId = RENRAREX_ROOT_ID.GEAR_EXCHANGE;
				_gearExchangeRoot.SetActive(true);
				_mainContent = _gearExchangeRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
				_mainBackBtn = _gearExchangeRoot.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
				_mainContent.StartMainContent();
				switch(_renrarexBefRootId){
					case RENRAREX_ROOT_ID.SHOP_TOP:
					_mainBackBtn.StartMainContent();
					break;
				}
				_objInCheck = true;
				_sceneId = SceneMode.MainLoop;
				break;
				
				case SceneMode.MainLoop:
				if( ErrorCodeCheck() && root_id != RENRAREX_ROOT_ID.NONE ){
					_sceneId = SceneMode.FadeOut;
					_mainContent.EndMainContent();
					switch(root_id){
						case RENRAREX_ROOT_ID.HOME:
						_mainHomeBtn.EndMainContent();
						_mainEnterBtn.EndMainContent();
						_mainHeader.EndMainContent();
						_mainBackBtn.EndMainContent();
						break;
						
						case RENRAREX_ROOT_ID.SHOP_TOP:
						_mainBackBtn.EndMainContent();
						break;
					}
				}else{
					ObjInCheck();
				}
				break;
				
				default:
				if(_mainContent.IteenMoveFlag == false
				&& _mainHomeBtn.IteenMoveFlag == false
				&& _mainHeader.IteenMoveFlag == false
				&& _mainEnterBtn.IteenMoveFlag == false
				&& _mainBackBtn.IteenMoveFlag == false){
					_renrarexBefRootId = RENRAREX_ROOT_ID.GEAR_EXCHANGE;
					_gearExchangeRoot.SetActive(false);
					_sceneId = SceneMode.FadeIn;
					switch(root_id){
						case RENRAREX_ROOT_ID.SHOP_TOP:
						_renrarexUnderBtn.SetActive(true);
						_stateStack.Swap(StateShopTop_);
						break;
						
						case RENRAREX_ROOT_ID.HOME:
						_renrarexUnderBtn.SetActive(false);
						_gemBtnObj.SetActive(false);
						_homeBtnObj.SetActive(false);
						_headerBtnObj.SetActive(false);
						_sceneId = SceneMode.Home;
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1f, true );
						this._stateStack.Pull();
						break;
					}
					result = StateStack.Result.Continue;
					root_id = RENRAREX_ROOT_ID.NONE;
				}
				break;
			}
			return result;
		}

		private StateStack.Result StateRenrarexDirect_(){
			var result = StateStack.Result.Yield;
			switch(_sceneId){
				case SceneMode.FadeIn:
				if(_renrarexData.ServerLoaded){
					_renrarexNowRootId = RENRAREX_ROOT_ID.RENRAREX_DIRECT;
					_renrarexDirectRoot.SetActive(true);
					// SetStart on the root's RenrarexDirectCreate begins the sequence; this state
					// then only waits for a target.
					_renrarexDirectRoot.GetComponent<RenrarexDirectCreate>().SetStart();
					_sceneId = SceneMode.MainLoop;
				}
				break;
				
				case SceneMode.MainLoop:
				// Any target, whatever its value, ends this page.
				if(root_id != RENRAREX_ROOT_ID.NONE){
					_sceneId = SceneMode.FadeOut;
				}
				break;
				
				default:
				// Always opens the monster list with RENRAREX_DIRECT as previous page, which makes
				// the list bring the home and header buttons back.
				_sceneId = SceneMode.FadeIn;
				_renrarexBefRootId = RENRAREX_ROOT_ID.RENRAREX_DIRECT;
				_renrarexDirectRoot.SetActive(false);
				_stateStack.Swap(StateGetMonsterList_);
				result = StateStack.Result.Continue;
				root_id = RENRAREX_ROOT_ID.NONE;
				break;
			}
			return result;
		}

		private StateStack.Result StateMonsterDetails_(){
			var result = StateStack.Result.Yield;
			if(State.Begin){
				// Monster情報が所持しているとき
				if(_renrarexData.DetailsMonster != null){
					// Shows the overlay, queues the monster's model id and returns;
					// _monsterLoadFlag stays false until StateMonsterLoadServer, pushed from
					// Update above this state, finishes and this state runs again.
					LoadingActivate(0f, true);
					_monsterIdList.Add(_renrarexData.DetailsMonster.MonsterModelId);
					MonsterObjLoad();
					return result;
				}
				// With no monster there is nothing to load, so FadeIn can proceed in this same
				// frame.
				_monsterLoadFlag = true;
			}
			switch(_sceneId){
				case SceneMode.FadeIn:
				// The overlay shown on Begin is hidden here once the model load has finished.
				if(_renrarexData.ServerLoaded && _monsterLoadFlag){
					LoadingDeactivate();
					_renrarexNowRootId = RENRAREX_ROOT_ID.DETAILS;
					_detailsRoot.SetActive(true);
					_mainBackBtn = _detailsRoot.transform.FindChild("MainBackBtn").gameObject.GetComponent<MonsterBoxMainContent>();
					_mainContent = _detailsRoot.transform.FindChild("MainContent").gameObject.GetComponent<MonsterBoxMainContent>();
					_mainBackBtn.StartMainContent();
					_mainContent.StartMainContent();
					_sceneId = SceneMode.MainLoop;
					_objInCheck = true;
				}
				break;
				
				case SceneMode.MainLoop:
				if( ErrorCodeCheck() && root_id != RENRAREX_ROOT_ID.NONE ){
					_sceneId = SceneMode.FadeOut;
					_mainBackBtn.EndMainContent();
					_mainContent.EndMainContent();
					switch(root_id){
						// Only HOME ends the shared buttons' tweens; any other target ends back
						// and content only.
						case RENRAREX_ROOT_ID.HOME:
						_mainHomeBtn.EndMainContent();
						_mainEnterBtn.EndMainContent();
						_mainHeader.EndMainContent();
						break;
					}
				}else{
					ObjInCheck();
				}
				break;
				
				default:
				if(_mainBackBtn.IteenMoveFlag == false
				&& _mainContent.IteenMoveFlag == false){
					_sceneId = SceneMode.FadeIn;
					_detailsRoot.SetActive(false);
					// "Back" returns to whichever page opened the details, which is read from
					// _renrarexBefRootId.
					switch(root_id == RENRAREX_ROOT_ID.HOME ? RENRAREX_ROOT_ID.HOME : _renrarexBefRootId){
						case RENRAREX_ROOT_ID.GET_MONSTERLIST:
						_stateStack.Swap(StateGetMonsterList_);
						break;
						
						case RENRAREX_ROOT_ID.GET_POSSIBLE:
						_stateStack.Swap(StateGetPossible_);
						break;
						
						case RENRAREX_ROOT_ID.HOME:
						_renrarexUnderBtn.SetActive(false);
						_gemBtnObj.SetActive(false);
						_homeBtnObj.SetActive(false);
						_headerBtnObj.SetActive(false);
						_sceneId = SceneMode.Home;
						Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1f, true );
						this._stateStack.Pull();
						break;
					}
					// Written after the swap so the page returned to sees DETAILS. Trace: opened
					// from the monster list, bef is GET_MONSTERLIST, a non-HOME target swaps back
					// to StateGetMonsterList_, and its FadeIn takes the DETAILS branch that
					// restores home and header.
					_renrarexBefRootId = RENRAREX_ROOT_ID.DETAILS;
					result = StateStack.Result.Continue;
					root_id = RENRAREX_ROOT_ID.NONE;
				}
				break;
			}
			return result;
		}
	}
}
