/*
 * Runs the quest menu scene. It loads stage progress, ranking and event info from the server and
 * turns them into per-area data for normal and event areas. It then loads each area's asset bundle
 * and switches between a normal-area poster list, an event-area poster list and a stage list for
 * one area. Every step is a state method on the scene's state stack: Start pushes the loading
 * chain, and _StateAllocation then pushes one view state at a time according to m_rootState.
 * Button handlers only set m_rootState (and NextScene) while the shown view idles in phase 1; the
 * view plays its exit animation and pulls itself so _StateAllocation can dispatch the next one.
 * The player's final selection goes into Director.GameData.MissionInfo and is read back by
 * SetNextView when the scene opens again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Model;

//-------------------
// クエストメニュー画面
//-------------------
public class QuestMenu : SceneDalledexBase, Dalledex.Network.KeepAliveListener.IEventListener, Dalledex.Network.TutorialListener.IEventListener, Dalledex.Network.DB.IGetStageProgressListListener, Dalledex.Network.DB.IGetEventInfoListener
												, Dalledex.Network.DB.IGetBingoListener, Dalledex.Network.DB.IGetBattleRankingListener

{
	//-------------------
	// メンバ変数
	//-------------------

	public QuestPosterSort[] m_posterSort;	//個別コンポーネント

	public QuestRankData m_rankData;	//ランキングデータ
	/// <summary>
	/// Like m_posterSort, m_posterRankAnimator and m_StateAllObject, this array is indexed by the
	/// numeric value of StateType: 0 for the normal area list, 1 for the stage list and 2 for the
	/// event area list.
	/// </summary>
	public QuestAnimationController[] m_buttonAnimator;//ボタンのアニメーターコンポーネント
	public QuestAnimationController[] m_posterRankAnimator;//ポスターアニメーターコンポーネント
	public QuestAnimationController m_headerArea;		//ヘッダーエリア
	public QuestStageAreaData m_stageAreaData;			//エリアデータ
	public GameObject[] m_StateAllObject; //ステージごとのやつ

	//難易度アイコン
	public GameObject[] m_icon_difficult;
	/// <summary>
	/// Shows the bingo achievement rate of the selected difficulty; _StateStage fills it from
	/// areaData.bingoAchieve.
	/// </summary>
	public UILabel m_label_bingoParcent;

	//ビンゴ
	public GameObject m_bingoWindow;
	/// <summary>
	/// _StateStage activates this only when the stage list belongs to a normal area; event areas
	/// hide it.
	/// </summary>
	public GameObject m_bingoBt;

	public enum MODE
	{
		FadeIn,
		MainLoop,
		FadeOut,
	}

	/// <summary>
	/// NORMAL_AREA, STAGE and EVENT_AREA have the values 0, 1 and 2, which double as indexes into
	/// the per-view arrays above; in m_rootState, NONE means no view change has been requested.
	/// </summary>
	public enum StateType
	{
		NORMAL_AREA,		   //ノーマルエリアステータス
		STAGE,				   //ステージステータス
		EVENT_AREA,
		QUESTMENU_END,
		EVENT_TUTORIAL,
		NONE,
	}

	/// <summary>
	/// Values start at 1, so value - 1 indexes every per-difficulty array (stageData, forcusStage,
	/// bingoAchieve, m_icon_difficult), and NONE - 1 = 3 is their length.
	/// </summary>
	public enum DifficultType
	{
		EASY = 1,		   //EASY
		NORMAL = 2,		   //NORMAL
		HARD = 3,		   //HARD
		NONE = 4,
	}

	private DifficultType m_SelectDifficult = DifficultType.EASY;
	/// <summary>
	/// The view requested next. As an unset enum field it starts at NORMAL_AREA (value 0), so the
	/// normal area list opens first unless onGetStageProgressList or SetNextView picks another
	/// view.
	/// </summary>
	private StateType m_rootState;
	/// <summary>
	/// The area list the stage list belongs to; it decides whether _StateStage, OnClickDifficult
	/// and the bingo request read m_normalUseData or m_eventUseData.
	/// </summary>
	private StateType m_areaType;
	/// <summary>
	/// The view currently on screen; SceneMove reads it to decide which selection to write into
	/// MissionInfo.
	/// </summary>
	private StateType m_nowState;
	/// <summary>
	/// Stays empty while the player moves within the menu. SceneMove sets it; the view states load
	/// HomeMenu themselves, and _StateAllocation loads any other scene.
	/// </summary>
	private string NextScene = string.Empty;
	/// <summary>
	/// Activated when a new area or stage is revealed and turned off again by _StateNewOpen when
	/// the reveal finishes.
	/// </summary>
	public GameObject m_dontTouchArea;//戻るボタンを押せなくする

	/// <summary>
	/// Per-area data. Because the arrays hold structs, every field is written through the array
	/// element (m_normalUseData[i].x = ...). A local copy of an element would drop the writes.
	/// </summary>
	public struct QuestMenuUseData
	{
		public QuestAreaData.UseData areaData;				//エリアデータ
		/// <summary>
		/// Indexed as [difficulty - 1][k], with the stages of each difficulty in ascending StageId
		/// order.
		/// </summary>
		public QuestStageData.UseData[][] stageData;		//ステージデータ
		/// <summary>
		/// For each difficulty, the index of the stage poster to focus when the stage list opens.
		/// </summary>
		public int[] forcusStage;
		/// <summary>
		/// The difficulty the stage list opens with. _StateStage stores the player's last choice
		/// back into it on exit.
		/// </summary>
		public DifficultType setDifficult;
		/// <summary>
		/// Shared with other areas whose bundle name is the same; see _StateSetData.
		/// </summary>
		public QuestBundleLoad bundleLoad;
	}
	QuestMenuUseData[] m_normalUseData;
	QuestMenuUseData[] m_eventUseData;
	QuestRankData.UseData[] m_rankdata;
	/// <summary>
	/// Index into m_normalUseData of the selected normal area; m_SelectEventNo below is the same
	/// for m_eventUseData.
	/// </summary>
	int m_SelectAreaNo = 0;
	int m_SelectEventNo = 0; //イベントでの選択エリアナンバー

	//現在のステート番号
	private int thisState;
	//リトライ時に戻るフェーズ
	private int retryPhase;

	//イベント
	public GameObject m_eventBt;
	public GameObject m_tutorialEventArrow;

	//NewOpen
	bool m_NewOpen;

	//バンドルローダー
	List<QuestBundleLoad> areaBundle = new List<QuestBundleLoad>();//バンドル読み込み

	//ビンゴ情報
	public RaidMenuData _raidmenuData;
	
	//----------------------------
	// Life Cycle
	//----------------------------
	private string _seButtonCancel = "se_button_cancel";
	private string _seButtonDecide = "se_button_decide";
	private string _seButtonSelect = "se_button_select";
	/// <summary>
	/// Played when a newly opened poster finishes sliding in.
	/// </summary>
	private string _seOpenEffect = "se_contents_open";

	//ホームボタン
	public QuestHomeBtTween m_homeBt;

	//Fitのために追加
	private UIRoot _uiRoot;

	/// <summary>
	/// Sets up UIRoot height fitting and hides the bingo window and the touch blocker before any
	/// state runs.
	/// </summary>
	protected override void Awake()
	{
		//Fitのために追加
		_uiRoot = this.transform.GetComponent<UIRoot>();

		//ビンゴウインドウが表示されないように
		m_bingoWindow.SetActive(false);
		m_dontTouchArea.SetActive(false);

		// Fitting is applied only when a UIRoot sits on this same object.
		if (_uiRoot != null)
		{
			_uiRoot.fitHeight = true;
			_uiRoot.manualHeight = Director.UIHeight;
		}
	}

	/// <summary>
	/// Pushes the loading chain in reverse order of use. StateConnect is pushed last and runs
	/// first, and _StateAllocation is pushed first and is reached only after everything above it
	/// has pulled.
	/// </summary>
	protected override void Start()
	{
		// Hiding the header here lets phase 2100 of _StateSetData show it and play its entry
		// animation.
		if (Director.PrevScene == "HomeMenu" || Director.PrevScene == "BingoGet")//初めてメニュー画面を開く時
		{
			m_headerArea.gameObject.SetActive(false);
		}
		foreach (var obj in m_StateAllObject)
		{
			obj.SetActive(false);
		}

		// This hub stays at the bottom of the stack for the rest of the scene.
		State.Push(this._StateAllocation);

		// _StateSetData reads m_normalUseData and m_eventUseData, which only the listeners
		// triggered by _StateLoadData create, so it must sit below _StateLoadData.
		State.Push(this._StateSetData);
		
		State.Push(this.StateSELoader_);

		State.Push(this.StateBGMLoader_);

		State.Push(this._StateLoadData);

		State.Push(this.StateAssetsLoader);

		State.Push(this._StateKeepAlive);

		State.Push(this.StateConnect);

		// Covers the screen until _StateAllocation runs for the first time and calls
		// LoadingDeactivate.
		LoadingActivate(0f, true);
	}

	protected override void Update()
	{
		base.Update();
	}


	//----------------------------
	// 表示
	//----------------------------
	public void WarningDisp(bool disp, string obj_name, string name)
	{
		// Finds the child window by name. If the window has a "Dialog" child, its DialogCommon
		// gets name as its only message argument, refreshes and opens. The window's active state
		// is then set to disp. _stateDailyBingo passes an empty name.
		GameObject window = transform.FindChild(obj_name).gameObject;
		Transform dialog = window.transform.FindChild("Dialog");
		if (dialog != null)
		{
			DialogCommon bingoDialog = dialog.gameObject.GetComponent<DialogCommon>();
			//INDEX, NAME
			bingoDialog.SetMessageArgs(new string[] { name });
			bingoDialog.DialogUpdate();

			//開く
			bingoDialog.Open();
		}
		window.SetActive(disp);

	}
	#region StateMethods
	/// <summary>
	/// Sends one keep-alive request. Phase 1 waits for the coroutine callback, which moves on to 2
	/// and pulls. On a failure the state moves to 10 and waits for the error dialog.
	/// </summary>
	private StateStack.Result _StateKeepAlive()
	{
		var result = StateStack.Result.Yield;
		switch (_stateStack.Phase)
		{
			case 0:
				_stateStack.Phase++;
				StartCoroutine(CoroutineKeepAlive((errorCode) =>
				{
					if (errorCode == global::Dalledex.Network.ErrorCode.Error_None)
					{
						_stateStack.Phase++;
					}
					else
					{
						// retryPhase 0 makes a retry resend the keep-alive request from the start.
						_stateStack.Phase = 10;
						retryPhase = 0;
						State.Push(this.StateConnectionError);
					}
				}));
				break;

			case 2:
				_stateStack.Pull();
				break;
			// Retry and Warning both restart the request from retryPhase; Reboot and higher
			// only step past 10, leaving the way out to the error handling in the base class.
			case 10: //リトライ分岐
				if (GetDialogEnd() && GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
				{
					State.Phase = retryPhase;
				}
				else if (GetDialogEnd() && GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
				{
					// No case handles phase 11, so the state sits idle there.
					State.Phase++;
				}
				else if (GetDialogEnd() && GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)//nextがないエラー(ほぼないけど)
				{
					State.Phase = retryPhase;
				}
				break;
		}

		return result;
	}

	/// <summary>
	/// Set only by onGetStageProgressList; QuestLoadCoroutine waits on it.
	/// </summary>
	private bool _stageProgressDone;

	/// <summary>
	/// Sends three requests in sequence: stage progress at phase 0, ranking at 2 and event info at
	/// 4. Each odd phase waits for its callback. Event info must come after stage progress because
	/// onGetEventInfoList reads and re-sorts the area arrays that onGetStageProgressList creates.
	/// </summary>
	private StateStack.Result _StateLoadData()
	{
		var result = StateStack.Result.Yield;

		switch (_stateStack.Phase)
		{
			case 0:
				StartCoroutine(QuestLoadCoroutine((errorCode) =>
				{
					if (errorCode == global::Dalledex.Network.ErrorCode.Error_None)
					{
						_stateStack.Phase++;
					}
					else
					{
						_stateStack.Phase = 10;
						// Each request records its own phase as retryPhase, so a retry resends
						// only the failed request and not the ones already loaded.
						retryPhase = 0;
						State.Push(this.StateConnectionError);
					}
				}));
				_stateStack.Phase += 1; //念の為待つようだがそもそも離席は出来ないはず
				break;
			// Odd phases do nothing; only the coroutine callback moves the state to the next
			// request or to 10.
			case 1:
				break;
			case 2:
				StartCoroutine(QuestRankingLoadCoroutine((errorCode) =>
				{
					if (errorCode == global::Dalledex.Network.ErrorCode.Error_None)
					{
						_stateStack.Phase++;
					}
					else
					{
						_stateStack.Phase = 10;
						// For example, if the ranking request fails, Retry returns to phase 2 and
						// the stage progress data from phase 0 is kept.
						retryPhase = 2;
						State.Push(this.StateConnectionError);
					}
				}));

				_stateStack.Phase += 1;
				break;

			case 3:
				break;
			case 4:
				StartCoroutine(CoroutineGetEventInfo((errorCode) =>
				{
					if (errorCode == global::Dalledex.Network.ErrorCode.Error_None)
					{
						_stateStack.Phase++;
					}
					else
					{
						_stateStack.Phase = 10;
						retryPhase = 4;
						State.Push(this.StateConnectionError);
					}
				}));

				_stateStack.Phase += 1;
				break;

			case 5:
				break;

			case 6://お知らせ処理へ
				_stateStack.Pull();
				break;


			case 10: //リトライ分岐
				if (GetDialogEnd() && GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
				{
					State.Phase = retryPhase;
				}
				else if (GetDialogEnd() && GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
				{
					// No case handles phase 11, so the state waits there.
					State.Phase++;
				}
				else if (GetDialogEnd() && GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)//nextがないエラー(ほぼないけど)
				{
					State.Phase = retryPhase;
				}
				break;
		}

		return result;
	}

	//----------------------------
	//アセットローダー
	//----------------------------
	private StateStack.Result StateBGMLoader_()
	{
		// On its first run it queues the menu BGM and pushes the base loader. When that loader
		// pulls, this state runs again with Begin false, hands the track to MusicManager to play
		// and pulls itself.
		var result = StateStack.Result.Yield;

		if (State.Begin)
		{
			AddRequestBGM("bgm_mainmenu");
			State.Push(this.StateBGMLoader);
		}
		else
		{
			MusicManager musicManager = Director.MusicManager;
			musicManager.Enqueue("bgm_mainmenu", true);
			State.Pull();
		}

		return result;
	}

	//----------------------------
	//SEローダー
	//----------------------------
	private StateStack.Result StateSELoader_()
	{
		// Same pattern as StateBGMLoader_, for the four button and effect sounds named in the
		// fields above.
		var result = StateStack.Result.Yield;

		if (State.Begin)
		{
			AddRequestSE(_seButtonCancel);
			AddRequestSE(_seButtonDecide);
			AddRequestSE(_seButtonSelect);
			AddRequestSE(_seOpenEffect);
			State.Push(this.StateSELoader);
		}
		else
		{
			State.Pull();
		}
		return result;
	}

	//----------------------------
	//各処理別ステータス
	//----------------------------
	private StateStack.Result _StateAllocation()
	{
		// The hub. It runs only when no view state is above it. Each time a view pulls itself off,
		// this state hides every panel and pushes the view named by m_rootState.
		var result = StateStack.Result.Yield;

		if (State.Begin)
		{
			// The loading screen closes the first time the hub is reached, which is after the
			// whole loading chain has finished.
			LoadingDeactivate();
		}
		// Only the panel of the view about to be pushed is reactivated, by that view's phase 0.
		foreach (var obj in m_StateAllObject)
		{
			obj.SetActive(false);
		}

		switch (m_rootState)//BGだけ表示させておく
		{
			case StateType.NORMAL_AREA:
				// m_rootState is reset to NONE before the push, so the new view stays idle until a
				// button requests something else.
				m_rootState = StateType.NONE;
				_stateStack.Push(this._StateNormaArea);
				break;

			case StateType.STAGE:
				m_rootState = StateType.NONE;
				_stateStack.Push(this._StateStage);
				break;

			case StateType.EVENT_AREA:
				m_rootState = StateType.NONE;
				_stateStack.Push(this._StateEventArea);
				break;

			// HomeMenu is loaded by the view state as soon as its exit animation starts; any other
			// target is loaded here after the view has pulled.
			case StateType.QUESTMENU_END:
				if (NextScene != "HomeMenu")
				{
					Director.LoadLevel(NextScene, Director.TransitionModes.None, 0.5f);
				}
				break;
		}
		return result;
	}

	//----------------------------
	//初期データ製作
	//----------------------------
	private StateStack.Result _StateSetData()
	{
		// The phase encodes progress. Phases 0-999 handle the normal area at index Phase, and
		// 1000-1999 the event area at index Phase - 1000. Phase 2000 starts the UI bundle and 2001
		// waits for it. Phase 2100 hands the data to the posters and pulls.
		var result = StateStack.Result.Yield;
		if (State.Begin)
		{
			// The event area button stays hidden while the player is below level 5.
			if (UniqueComponent<gv>.Instance.My.Level < 5L)
			{
				m_eventBt.SetActive(false);
			}
		}
		if (State.Phase < 1000)//１まではやってはいけない
		{
			int i = State.Phase;
			// An empty or finished normal list jumps straight to the event areas.
			if (i >= m_normalUseData.Length) { State.Phase = 1000; }
			else
			{
				//ローダーでつかうのだ
				if (m_normalUseData[i].areaData.assetBundle != null)
				{
					if (m_normalUseData[i].bundleLoad == null)
					{
						// The loader is named after the bundle, so areas that share a bundle find
						// and reuse one loader through areaBundle instead of loading it twice.
						string bundleLoaderName = "AreaCache_" + string.Format("{0:D3}", m_normalUseData[i].areaData.assetBundle);
						//今存在するエリア
						foreach (var obj in areaBundle)
						{
							if (obj.name == bundleLoaderName)
							{
								m_normalUseData[i].bundleLoad = obj;
								break;
							}
						}

						//新規エリア
						if (m_normalUseData[i].bundleLoad == null)
						{
							//アイコン
							QuestBundleLoad assetLoader = QuestBundleLoad.Factory(this.transform.FindChild("BundleLoader").gameObject);
							assetLoader.name = bundleLoaderName;
							string[] bundleStrings = { m_normalUseData[i].areaData.assetBundle };
							assetLoader.StartBundleLoad(bundleStrings);
							m_normalUseData[i].bundleLoad = assetLoader;
							areaBundle.Add(assetLoader);
						}

					}

					GameHelper.Log("/*** BundleLoading NormalBundleLoad BundleName " + m_normalUseData[i].areaData.assetBundle + " ***/");
					// A flag of 1 moves on to the next area. Any value other than 1 or 2 leaves
					// the phase unchanged, so the loader is polled again next frame.
					if (m_normalUseData[i].bundleLoad.GetLoadFlg() == 1)
					{
						_stateStack.Phase += 1;
					}
					if (m_normalUseData[i].bundleLoad.GetLoadFlg() == 2)
					{
						// A failed loader is dropped from areaBundle and destroyed. When the error
						// dialog returns to this same phase, the lookup finds nothing and a fresh
						// loader is created.
						areaBundle.Remove(m_normalUseData[i].bundleLoad);
						Destroy(m_normalUseData[i].bundleLoad.gameObject);
						m_normalUseData[i].bundleLoad = null;
						SetServerError(Dalledex.Network.ErrorCode.Error_AssetBundle_Load_Failed);
						State.Push(this.StateConnectionError);
					}
				}
				else
				{
					// An area with no bundle name needs no loader and is skipped.
					m_normalUseData[i].bundleLoad = null;
					_stateStack.Phase += 1;
				}
			}
		}
		else if (State.Phase < 2000)
		{
			int i = State.Phase - 1000;
			if (i >= m_eventUseData.Length) { State.Phase = 2000; }
			else
			{
				//ローダーでつかうのだ
				if (m_eventUseData[i].areaData.assetBundle != null)
				{
					// Same lookup, creation and polling as the normal-area block, for
					// m_eventUseData.
					if (m_eventUseData[i].bundleLoad == null)
					{
						string bundleLoaderName = "AreaCache_" + string.Format("{0:D3}", m_eventUseData[i].areaData.assetBundle);
						//今存在するエリア
						foreach (var obj in areaBundle)
						{
							if (obj.name == bundleLoaderName)
							{
								m_eventUseData[i].bundleLoad = obj;
								break;
							}
						}

						//新規エリア
						if (m_eventUseData[i].bundleLoad == null)
						{
							//アイコン
							QuestBundleLoad assetLoader = QuestBundleLoad.Factory(this.transform.FindChild("BundleLoader").gameObject);
							assetLoader.name = bundleLoaderName;
							string[] bundleStrings = { m_eventUseData[i].areaData.assetBundle};
							assetLoader.StartBundleLoad(bundleStrings);
							m_eventUseData[i].bundleLoad = assetLoader;
							areaBundle.Add(assetLoader);
						}

					}

					GameHelper.Log("/*** BundleLoading EventBundleLoad BundleName " + m_eventUseData[i].areaData.assetBundle + " ***/");
					if (m_eventUseData[i].bundleLoad.GetLoadFlg() == 1)
					{
						_stateStack.Phase += 1;
					}
					if (m_eventUseData[i].bundleLoad.GetLoadFlg() == 2)
					{
						areaBundle.Remove(m_eventUseData[i].bundleLoad);
						Destroy(m_eventUseData[i].bundleLoad.gameObject);
						m_eventUseData[i].bundleLoad = null;
						SetServerError(Dalledex.Network.ErrorCode.Error_AssetBundle_Load_Failed);
						State.Push(this.StateConnectionError);
					}
				}
				else
				{
					m_eventUseData[i].bundleLoad = null;
					_stateStack.Phase += 1;
				}
			}
		}
		//----------------------
		// BG等を含めた階層を作る
		//----------------------
		else if (State.Phase == 2000)
		{
			//ローダーでつかうのだ
			QuestBundleLoad assetLoader = QuestBundleLoad.Factory(this.transform.FindChild("BundleLoader").gameObject);
			// The UI bundle loader; "ui_questmenu" is added only when a new-area reveal is
			// pending.
			assetLoader.name = "UIQuestBundle";
			string[] bundleStrings = new string[0];
			if (m_NewOpen)
			{
				bundleStrings = new string[] { "ui_questmenu", "ui_decoration" };
			}
			else
			{
				bundleStrings = new string[] { "ui_decoration" };
			}
			assetLoader.StartBundleLoad(bundleStrings);
			State.Phase++;
		}
		else if (State.Phase == 2001)
		{
			GameHelper.Log("/*** BundleLoading UIQuestBundle ***/  ");
			// The loader is found again by path each frame, so its name must match the one set in
			// phase 2000.
			QuestBundleLoad uiQuestBundle = this.transform.Find("BundleLoader/UIQuestBundle").GetComponent<QuestBundleLoad>();
			if (uiQuestBundle.GetLoadFlg() == 1)
			{
				_stateStack.Phase = 2100;
			}
			if (uiQuestBundle.GetLoadFlg() == 2)
			{
				Destroy(uiQuestBundle.gameObject);
				// On failure the loader is destroyed and phase 2000 builds a new one after the
				// error dialog.
				_stateStack.Phase = 2000;
				SetServerError(Dalledex.Network.ErrorCode.Error_AssetBundle_Load_Failed);
				State.Push(this.StateConnectionError);
			}
		}
		//その後データ送りをする
		else if (State.Phase == 2100)
		{
			var normal_uses = new QuestAreaData.UseData[m_normalUseData.Length];
			for (int i = 0; i < normal_uses.Length; i++)
			{
				if (m_normalUseData[i].bundleLoad != null)
				{
					// The loaded cache is copied into the stored areaData through the array
					// element, since areaData is a struct.
					m_normalUseData[i].areaData.cache = m_normalUseData[i].bundleLoad.GetCache();
				}
				normal_uses[i] = m_normalUseData[i].areaData;
			}

			var event_uses = new QuestAreaData.UseData[m_eventUseData.Length];
			for (int i = 0; i < event_uses.Length; i++)
			{
				if (m_eventUseData[i].bundleLoad != null)
				{
					m_eventUseData[i].areaData.cache = m_eventUseData[i].bundleLoad.GetCache();
				}
				event_uses[i] = m_eventUseData[i].areaData;
			}

			// m_rankdata comes from onGetBattleRankingList, which ran during _StateLoadData.
			m_rankData.SetData(m_rankdata);

			// The reveal effect is enabled only for the list that m_rootState will open; the stage
			// poster list (index 1) is filled later by _StateStage.
			bool isNewOpen = (m_NewOpen && m_rootState == StateType.NORMAL_AREA);
			m_posterSort[0].SetPoster(normal_uses, isNewOpen);
			isNewOpen = (m_NewOpen && m_rootState == StateType.EVENT_AREA);
			m_posterSort[2].SetPoster(event_uses, isNewOpen);

			//待機時間の後にもう一回やる処理(属性ディテールのアイコンやらを表示)
			if (_stateStack.Timer >= 0.0f)
			{
				// The header is shown and animated in only if Start hid it.
				if (!m_headerArea.gameObject.activeSelf)
				{
					//ヘッダーを出してから
					m_headerArea.gameObject.SetActive(true);
					m_headerArea.StartMainContent();
				}
				// When the scene opens straight into the stage list, the rank panel is placed for
				// the stage layout before it is shown.
				if (m_rootState == StateType.STAGE)
					m_rankData.SetPosition(false);
				m_rankData.SetView(true);
				// Pulling returns control to _StateAllocation, which pushes the first view.
				_stateStack.Pull();
			}
			_stateStack.Timer += Time.deltaTime;
		}

        return result;
	}


	//----------------------------
	//ノーマル
	//----------------------------
	private StateStack.Result _StateNormaArea()
	{
		// The normal area list. Phase 0 builds and animates it in. Phase 1 idles until a button
		// sets m_rootState. Phase 2 waits for the exit animation and pulls.
		var result = StateStack.Result.Yield;

		thisState = (int)StateType.NORMAL_AREA;
		switch (_stateStack.Phase)
		{
			case 0:
				m_posterSort[thisState].Sort();
				m_posterSort[thisState].InitScrollPos();
				m_StateAllObject[thisState].SetActive(true);
				m_areaType = m_nowState = StateType.NORMAL_AREA;

				m_posterRankAnimator[thisState].StartMainContent();
				m_buttonAnimator[thisState].StartMainContent();

				m_homeBt.SetView(true);
				
				// m_SelectAreaNo holds the poster focused when the player last left this list
				// (saved by OnClickEventArea) or the area chosen by SetNextView or
				// onGetStageProgressList.
				m_posterSort[thisState].SetInitPoster(m_SelectAreaNo);
				_stateStack.Phase = 1;
				break;

			case 1:

				//ロード終わって遷移してない状態
				if (_stateStack.Timer <= 0.0f)
				{
					_stateStack.Timer += 1;

					//イベントエリアのチュートリアル
					if (CheckEventTutorial())
					{
						// The loader is pushed after the tutorial so it runs before it; the
						// tutorial sets m_rootState back to NONE when it ends.
						_stateStack.Push(this._StateEventTutorial);
						_stateStack.Push(this.StateTutorialLoader);
						m_rootState = StateType.EVENT_TUTORIAL;
					}

					//NewOpen
					//タブを押すのとボタンを押すのとNewオープンが同時になるのは出来ないのです。その他のためにも入れている
					if (m_NewOpen)
					{
						_stateStack.Push(this._StateNewOpen);
					}

					// Returning here skips the transition check for this frame while the tutorial
					// is pending.
					if (m_rootState != StateType.NONE)
					{
						return result;
					}
				}

				if( m_rootState != StateType.NONE )
				{
					//選択が何か押されているようであるので
					m_posterSort[thisState].SetScrollView(false);
					// The exit starts only after both entry animations have stopped moving.
					if( ! m_posterRankAnimator[thisState].IteenMoveFlag && ! m_buttonAnimator[thisState].IteenMoveFlag )
					{
						// Going to the stage list keeps the poster on screen with a looping tween;
						// any other target scales the posters out.
						if (m_rootState == StateType.STAGE)
						{
							m_posterSort[thisState].StageSelectTween();
							m_posterRankAnimator[thisState]._endAnimation = "PosterScaleLoop";
						}
						else
						{
							m_posterRankAnimator[thisState]._endAnimation = "PosterScaleOut";
						}
						m_posterRankAnimator[thisState].EndMainContent();
						m_buttonAnimator[thisState].EndMainContent();
						_stateStack.Phase = 2;
						_stateStack.Timer = 0.0f;

						// HomeMenu is loaded at once, while the exit animation plays.
						if (NextScene == "HomeMenu")
						{
							Director.LoadLevel(NextScene, 0.5f, true);
						}
						// Staying in the menu: the rank panel tweens to the stage layout only when
						// the target is the stage list; a switch to the event list leaves it in
						// place.
						if (NextScene == string.Empty)
						{
							if (m_rootState != StateType.EVENT_AREA)
							{
								m_rankData.SetTweenPosition(false);
							}
						}
						else
						{
							// Leaving the scene hides the home button and the rank panel.
							m_homeBt.SetView(false);
							m_rankData.SetView(false);
						}
					}
				}
				break;

			case 2:
				if (!m_posterRankAnimator[thisState].IteenMoveFlag &&
				   !m_buttonAnimator[thisState].IteenMoveFlag)
				{
					m_posterSort[thisState].SetScrollView(true);
					// Scrolling is re-enabled for the next entry before control returns to
					// _StateAllocation.
					_stateStack.Pull();
				}
				break;
		}

		return result;
	}

	//----------------------------
	//ステージ
	//----------------------------
	private StateStack.Result _StateStage()
	{
		// The stage list of one area. useData refers to the same array as m_normalUseData or
		// m_eventUseData, so writes through it update the stored area data.
		var result = StateStack.Result.Yield;
		thisState = (int)StateType.STAGE;
		QuestMenuUseData[] useData = new QuestMenuUseData[0];
		int SelectNo = 0;
		if (m_areaType == StateType.NORMAL_AREA)
		{
			SelectNo =	m_SelectAreaNo;
			useData = m_normalUseData;
			
			//ビンゴボタンの表示処理
			m_bingoBt.SetActive(true);
		}
		else
		{
			SelectNo = m_SelectEventNo;
			useData = m_eventUseData;

			/////イベントはビンゴしないのだ
			m_bingoBt.SetActive(false);
		}
		switch(_stateStack.Phase)
		{
			case 0:
				m_nowState = StateType.STAGE;
				m_posterSort[thisState].InitScrollPos();

				
				//難易度で初期位置を変更
				m_SelectDifficult = useData[SelectNo].setDifficult;

				//ここでポスターの絵を変更してしまう
				m_posterSort[thisState].SetPoster(useData[SelectNo].stageData[(int)m_SelectDifficult -1],m_NewOpen);
				m_stageAreaData.SetData(useData[SelectNo].areaData, useData[SelectNo].areaData.cache);
				//ビンゴ測る
				m_label_bingoParcent.text = useData[SelectNo].areaData.bingoAchieve[(int)m_SelectDifficult -1] +"%";

				m_homeBt.SetView(true);

				m_stageAreaData.SetView(true);
				m_StateAllObject[thisState].SetActive(true);
				m_posterRankAnimator[thisState].StartMainContent();
				m_buttonAnimator[thisState].StartMainContent();

				//難易度アイコンが掛けていない設定にしたので、一個しかなかったら矢印は出ねぇんだ
				int difficultCnt = 0;
				for (int i = 0;i < m_icon_difficult.Length; i++)
				{
					if (i == (int)m_SelectDifficult - 1)
					{
						m_icon_difficult[i].SetActive(true);
						
					}
					else
					{
						m_icon_difficult[i].SetActive(false);
					}
					//ビンゴが無いのと同じ
					if(useData[SelectNo].stageData[i].Count() > 0)
					{
						difficultCnt++;
					}
				}
				if (difficultCnt == 1)
				{
					m_icon_difficult[0].transform.parent.gameObject.SetActive(false);
				}
				else
				{
					m_icon_difficult[0].transform.parent.gameObject.SetActive(true);
				}

				m_posterSort[thisState].Sort();
				// Focus is restored from forcusStage, which onGetStageProgressList first sets to
				// the last stage of each difficulty.
				m_posterSort[thisState].SetInitPoster(useData[SelectNo].forcusStage[(int)m_SelectDifficult - 1]);
				_stateStack.Phase = 1;
				break;

			case 1:
				//ロード終わって遷移してない状態
				if (_stateStack.Timer <= 0.0f)
				{
					_stateStack.Timer += 1;
					//NewOpen
					if (m_NewOpen)
					{
						_stateStack.Push(this._StateNewOpen);
					}
				}

				if (m_rootState != StateType.NONE)
				{
					//選択が何か押されているようであるので
					m_posterSort[thisState].SetScrollView(false);
					if (!m_posterRankAnimator[thisState].IteenMoveFlag && !m_buttonAnimator[thisState].IteenMoveFlag)
					{
						m_posterRankAnimator[thisState].EndMainContent();
						m_buttonAnimator[thisState].EndMainContent();
						//選択している難易度データを保管してやる
						useData[SelectNo].setDifficult = m_SelectDifficult;
						_stateStack.Phase = 2;
						_stateStack.Timer = 0.0f;
						m_stageAreaData.SetView(false);

						if (NextScene == "HomeMenu")
						{
							Director.LoadLevel(NextScene, 0.5f, true);
						}
						// The rank panel tweens back to the area layout only when leaving for an
						// area list; a difficulty change re-enters STAGE and keeps it.
						if (NextScene == string.Empty)
						{
							if (m_rootState != StateType.STAGE)
							{
								m_rankData.SetTweenPosition(true);
							}
						}
						else
						{
							m_homeBt.SetView(false);
							m_rankData.SetView(false);
						}
					}
				}
				break;

			case 2:
				if (!m_posterRankAnimator[thisState].IteenMoveFlag &&
				   !m_buttonAnimator[thisState].IteenMoveFlag)
				{
					// The posters are destroyed because the next entry rebuilds them for whichever
					// area and difficulty are then selected.
					m_posterSort[thisState].DeleatePoster();//ここで一回ポスター壊す
					m_posterSort[thisState].InitScrollPos();
					//難易度アイコンはここで綺麗にする
					//難易度で初期位置を変更
					if(m_rootState == StateType.STAGE)
					{
						for (int i = 0;i < m_icon_difficult.Length; i++)
						{
							if (i == (int)m_SelectDifficult - 1)
							{
								m_icon_difficult[i].SetActive(true);
								
							}
							else
							{
								m_icon_difficult[i].SetActive(false);
							}
						}
					}
					m_posterSort[thisState].SetScrollView(true);
					_stateStack.Pull();
				}
				break;
		}


		return result;
	}

	//----------------------------
	//イベント
	//----------------------------
	private StateStack.Result _StateEventArea()
	{
        // The event area list. It mirrors _StateNormaArea with view index 2 and m_SelectEventNo,
        // but without the tutorial check.
        var result = StateStack.Result.Yield;

		thisState = (int)StateType.EVENT_AREA;
		switch (_stateStack.Phase)
		{
			case 0:
				m_posterSort[thisState].Sort();
				m_posterSort[thisState].InitScrollPos();
				m_StateAllObject[thisState].SetActive(true);
				m_homeBt.SetView(true);

				m_areaType = m_nowState = StateType.EVENT_AREA;
				

				m_posterRankAnimator[thisState].StartMainContent();
				m_buttonAnimator[thisState].StartMainContent();
				
				m_posterSort[thisState].SetInitPoster(m_SelectEventNo);
				_stateStack.Phase = 1;
                break;

			case 1:
				//ロード終わって遷移してない状態
				if (_stateStack.Timer <= 0.0f)
				{
					_stateStack.Timer += 1;
					//NewOpen
					if (m_NewOpen)
					{
						_stateStack.Push(this._StateNewOpen);
					}
				}
				//ステータス遷移
				if (m_rootState != StateType.NONE)
				{
					//選択が何か押されているようであるので
					m_posterSort[thisState].SetScrollView(false);
					if (!m_posterRankAnimator[thisState].IteenMoveFlag && !m_buttonAnimator[thisState].IteenMoveFlag)
					{
						if (m_rootState == StateType.STAGE)
						{
							m_posterSort[thisState].StageSelectTween();
							m_posterRankAnimator[thisState]._endAnimation = "PosterScaleLoop";
						}
						else
						{
							m_posterRankAnimator[thisState]._endAnimation = "PosterScaleOut";
						}
						m_posterRankAnimator[thisState].EndMainContent();
						m_buttonAnimator[thisState].EndMainContent();
						_stateStack.Phase = 2;
						_stateStack.Timer = 0.0f;

						if (NextScene == "HomeMenu")
						{
							Director.LoadLevel(NextScene, 0.5f, true);
						}
						if (NextScene == string.Empty)
						{
							// A switch to the normal list keeps the rank panel; only a move to the
							// stage list tweens it.
							if (m_rootState != StateType.NORMAL_AREA)
							{
								m_rankData.SetTweenPosition(false);
							}
						}
						else
						{
							m_homeBt.SetView(false);
							m_rankData.SetView(false);
						}
					}
				}
				break;

			case 2:
				if (!m_posterRankAnimator[thisState].IteenMoveFlag &&
				   !m_buttonAnimator[thisState].IteenMoveFlag)
				{
					
					m_posterSort[thisState].SetScrollView(true);
					_stateStack.Pull();
				}
				break;
		}
		return result;
	}

	//新規エリア解放の時の処理
	private StateStack.Result _StateNewOpen()
	{
        // Runs on top of the view that pushed it and uses that view's thisState to reach its
        // posters. Phase 2 starts the slide, phase 3 waits for it, phase 8 waits two seconds and
        // phase 9 finishes.
        var result = StateStack.Result.Yield;

		switch(_stateStack.Phase)
		{
				
			case 0:
				m_posterSort[thisState].SetInitPosterJust();
				_stateStack.Phase += 1;
				break;
			case 1:
				_stateStack.Phase++;
				// Phase 2 runs once the one-second wait pushed here has pulled.
				PushStateWaitForSeconds(1f);
				break;
			case 2:
				//横に飛んできます
				m_posterSort[thisState].NewPosterSlide(()=>{
					Director.SoundManager.Play(_seOpenEffect);
					m_posterSort[thisState].NewOpenEffect();
					m_posterSort[thisState].NewOpenIconView();
					_stateStack.Phase = 8;
				});
				_stateStack.Phase += 1;
				break;
			case 8:
				State.Timer += Director.DeltaTime;

				// The effects stay on screen for just over two seconds of accumulated delta time.
				if (State.Timer > 2.0f)
				{
					_stateStack.Phase += 1;
				}
				break;

			case 9:
				// Clearing the flag stops the reveal from replaying on later entries, and the
				// blocker is released.
				m_NewOpen = false;
				m_dontTouchArea.SetActive(false);
				m_posterSort[thisState].Reset();
				State.Pull();
				break;
		}
		return result;
	}

	public StateStack.Result _StateEventTutorial()
	{
		// Shows the event-area arrow for two seconds, then a one-page navi message. It saves
		// tutorial flag 120 on the server and returns m_rootState to NONE.
		var result = StateStack.Result.Yield;

		//自分でつかる用に(この時だけDestoryに物を入れさえしなければダイアログが消えることはない)
		if (State.Begin)
		{
			m_tutorialEventArrow.SetActive(true);
			m_dontTouchArea.SetActive(false);
			PushStateWaitForSeconds(2.0f);
		}
		else if(State.Phase == 0)
		{
			m_tutorialEventArrow.SetActive(false);
			_stateStack.Phase++;
			List<NaviMessageBox.Page> pages = new List<NaviMessageBox.Page>();
			pages.Add(new NaviMessageBox.Page(NaviMessageBox.Styles.Type01, "TutorialAreaSelect00", "UI_OK", "UI_CANCEL"));
			PushStateNaviMessage(pages);
		}
		else if(State.Phase == 1)
		{
			// Flag 120 is the one CheckEventTutorial tests, so once the server stores it the
			// tutorial is not offered again.
			StartCoroutine (TutorialFlgCoroutine ((errorCode)=>{
				if(errorCode == global::Dalledex.Network.ErrorCode.Error_None)
					{
						State.Phase++;
					}
					else
					{
						State.Phase = 10;
						// retryPhase 1 resends only the flag request and does not show the message
						// again.
						retryPhase = 1;
						State.Push(this.StateConnectionError);
					}
				}, 120L));
			State.Phase += 1; //念の為待つようだがそもそも離席は出来ないはず
		}
		//セレクト
		else if (State.Phase == 3)
		{
			// If a reveal is still pending, the touch blocker that the Begin step released is
			// restored.
			if (m_NewOpen)
			{
				m_dontTouchArea.SetActive(true);
			}
			m_rootState = StateType.NONE;
			State.Pull();
		}
		else if (State.Phase == 10) //リトライ分岐
		{
			if (GetDialogEnd() && GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = retryPhase;
			}
			else if (GetDialogEnd() && GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase += 1;
			}
			else if (GetDialogEnd() && GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)//nextがないエラー(ほぼないけど)
			{
				State.Phase = retryPhase;
			}
		}
		return result;
	}

	//今日の魔法むすび
	private StateStack.Result _stateDailyBingo()
	{
		// Fetches the bingo of the current area and difficulty, opens the bingo window, and pulls
		// once the window has been deactivated.
		var result = StateStack.Result.Yield;

		if (State.Phase == 0)
		{
			ClearServerError(false);
			State.Phase++;
			StartCoroutine(CoroutineServerGetBingoDetail_((errorCode) =>
			{
				if (errorCode == global::Dalledex.Network.ErrorCode.Error_None)
				{
					State.Phase++;
				}
				else
				{
					State.Phase = 10;
					retryPhase = 0;
					State.Push(this.StateConnectionError);
				}
			}));

		}
		else if (State.Phase == 1)
		{

		}
		else if (State.Phase == 2)
		{
			// The flag is set before the window opens so the window can refresh from the
			// BingoDetailList filled by onGetBingo.
			_raidmenuData.BingoInfoUpdateFlag = true;
			//ウインドウを表示
			WarningDisp(true, "BingoInfoWindow", string.Empty);
			State.Phase += 1;
		}
		else if (State.Phase == 3)
		{


			// Phase 3 polls until the window object is no longer active.
			GameObject window = transform.FindChild("BingoInfoWindow").gameObject;
			//終了待ち
			if (!window.activeSelf)
			{
				State.Phase += 1;
			}

		}

		else if (State.Phase == 4)
		{
			State.Phase++;
			State.Pull();
		}
		else if (State.Phase == 10) //リトライ分岐
		{
			if (GetDialogEnd() && GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)
			{
				State.Phase = retryPhase;
			}
			else if (GetDialogEnd() && GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)
			{
				State.Phase += 1;
			}
			else if (GetDialogEnd() && GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)//nextがないエラー(ほぼないけど)
			{
				// Unlike the other states, a Warning here ends the bingo state without retrying.
				State.Pull();
			}
		}

		return result;
	}

	#endregion
	#region EventHandles
	//----------------------------
	// Events
	//----------------------------

	//選択エリアを渡す
	public void OnClickSelectArea(int _selectAreaNo)
	{
		// Accepted only while the top state is in phase 1 and no request is pending, which is when
		// a view sits idle.
		if (_stateStack.Phase == 1 && m_rootState == StateType.NONE)//１番じゃなくて２番の時に有効)
		{
			Director.SoundManager.Play(_seButtonSelect);
			// -1 and -2 open a dialog and leave the view unchanged.
			if (_selectAreaNo == -1)
			{
				_dialog.Id = "QuestEventTimeOut";
				_dialog.NoBtnDisp = false;
				State.Push(this.StateDialog);
			}
			else if (_selectAreaNo == -2)
			{
				_dialog.Id = "QuestEventCountFailure";
				_dialog.NoBtnDisp = false;
				State.Push(this.StateDialog);
			}
			else
			{
				//選択状態にする
				m_rootState = StateType.STAGE;
				// thisState 0 is the normal list, so the index is stored for the list the tap came
				// from.
				if (thisState == 0)//ノーマル
				{
					m_SelectAreaNo = _selectAreaNo;
					// The area's remembered difficulty becomes current, ready for _StateStage.
					m_SelectDifficult = m_normalUseData[_selectAreaNo].setDifficult;
				}
				else
				{
					m_SelectEventNo = _selectAreaNo;
					m_SelectDifficult = m_eventUseData[_selectAreaNo].setDifficult;
				}
			}

		}
	}

	//選択ステージを出す
	public void OnClickSelectStage()
	{
		SceneMove("SortieMenu");
	}

	//Xボタン
	public void OnClickSelectSkit()
	{
		SceneMove("Skit");
	}
	//ホーム
	public void OnClickHome()
	{
		SceneMove("HomeMenu");
	}
	//難易度選択項目
	public void OnClickDifficult()
	{
		//first確認
		if (_stateStack.Phase == 1 && m_rootState == StateType.NONE)
		{
			int diff = 0;
			if (m_areaType == StateType.NORMAL_AREA)
			{
				// The focused stage poster is saved for the current difficulty before switching,
				// so returning to it restores the position.
				m_normalUseData[m_SelectAreaNo].forcusStage[(int)m_SelectDifficult - 1] = m_posterSort[1].GetForcusPoster();

				diff = (int)m_SelectDifficult;
				for (int i = 0;i < (int)DifficultType.NONE - 1;i++)
				{
					//一個インクリメント
					diff = diff + 1 > (int)DifficultType.NONE - 1 ? 1 : diff + 1;
					if (m_normalUseData[m_SelectAreaNo].stageData[diff-1].Length != 0)
					{
						break;
					}
				}

			}
			else
			{
				m_eventUseData[m_SelectEventNo].forcusStage[(int)m_SelectDifficult - 1] = m_posterSort[1].GetForcusPoster();

				diff = (int)m_SelectDifficult;
				for (int i = 0;i < (int)DifficultType.NONE - 1;i++)
				{
					//一個インクリメント
					diff = diff + 1 > (int)DifficultType.NONE - 1 ? 1 : diff + 1;
					if (m_eventUseData[m_SelectEventNo].stageData[diff-1].Length != 0)
					{
						break;
					}
				}
			}
			//defaultに入っていたらそのまま帰って結構
			if(diff == (int)m_SelectDifficult)
			{
				return;
			}

			m_SelectDifficult = (DifficultType)diff;
			// Requesting STAGE while in the stage list makes _StateStage exit and re-enter with
			// the new difficulty.
			m_rootState = StateType.STAGE;
			Director.SoundManager.Play(_seButtonSelect);
		}
	}

	//ステージ選択からエリア選択に戻る
	public void OnClickStageToArea()
	{
		if (m_areaType == StateType.NORMAL_AREA)
		{
			if (_stateStack.Phase == 1 && m_rootState == StateType.NONE)
			{
				// The focused stage is saved for the current difficulty, then the list the stage
				// view came from is requested.
				m_normalUseData[m_SelectAreaNo].forcusStage[(int)m_SelectDifficult - 1] = m_posterSort[1].GetForcusPoster();
				m_rootState = StateType.NORMAL_AREA;
				Director.SoundManager.Play(_seButtonSelect);
			}
		}
		else if (m_areaType == StateType.EVENT_AREA)
		{
			if (_stateStack.Phase == 1 && m_rootState == StateType.NONE)
			{
				m_eventUseData[m_SelectEventNo].forcusStage[(int)m_SelectDifficult - 1] = m_posterSort[1].GetForcusPoster();
				m_rootState = StateType.EVENT_AREA;
				Director.SoundManager.Play(_seButtonSelect);
			}
		}

	}

	//PvPボタン
	public void OnClickPvP()
	{
		SceneMove("HomeMenu");
	}
	//サブ：レイド
	public void OnClickRaid()
	{
		SceneMove("RaidMenu");
	}
	//イベントエリアへボタン
	public void OnClickEventArea()
	{
		// With no event areas, the tap plays the cancel sound and does nothing else.
		if(m_eventUseData.Length == 0)
		{
			Director.SoundManager.Play(_seButtonCancel);
			return;
		}
		if (_stateStack.Phase == 1 && m_rootState == StateType.NONE)//１番じゃなくて２番の時に有効)
		{
			m_rootState = StateType.EVENT_AREA;
			// The focused normal poster is saved so that _StateNormaArea can restore it on return.
			m_SelectAreaNo = m_posterSort[0].GetForcusPoster();		   
			Director.SoundManager.Play(_seButtonSelect);
		}
	}

	//ノーマルエリアへボタン
	public void OnClickNormalArea()
	{
		if (_stateStack.Phase == 1 && m_rootState == StateType.NONE)//１番じゃなくて２番の時に有効)
		{
			m_rootState = StateType.NORMAL_AREA;
			// The focused event poster is saved for _StateEventArea.
			m_SelectEventNo = m_posterSort[2].GetForcusPoster();
			Director.SoundManager.Play(_seButtonSelect);
		}
	}

	//フレンドランキングボタン
	public void OnClickFrendRanking()
	{
		SceneMove("BattleRanking");
	}
	//ビンゴボタン
	public void OnClickBingo()
	{
		if (_stateStack.Phase == 1 && m_rootState == StateType.NONE) //１番じゃなくて２番の時に有効
		{
			// The bingo state is pushed on top of the idle view.
			State.Push(this._stateDailyBingo);
			Director.SoundManager.Play(_seButtonSelect);
		}
	}

	#endregion
	#region EndMethods
	//---------------------
	// シーンの遷移
	//---------------------
	private void SceneMove(string _scene)
	{
		// Accepted only while a view idles. It marks the scene as ending and records the current
		// selection in MissionInfo, which SetNextView reads back when the menu opens again.
		if (_stateStack.Phase == 1 && m_rootState == StateType.NONE)
		{
			//選択状態にする
			m_rootState = StateType.QUESTMENU_END;
			if (_scene == "HomeMenu")
			{
				// Only HomeMenu plays the header's exit animation.
				m_headerArea.EndMainContent();
			}
			//ゲームの処理を書かなかったら
			if (m_normalUseData.Length != 0)
			{
				switch (m_nowState)
				{
					case StateType.NORMAL_AREA: //エリアだったらカーソル位置に行かせる
						//全部入力
						Director.GameData.MissionInfo.QuestMode = GameData.QuestModes.AreaSelect;
						Director.GameData.MissionInfo.QuestType = GameData.QuestTypes.Normal;
						// From an area list, the area id comes from the focused poster.
						Director.GameData.MissionInfo.AreaId = m_posterSort[0].GetFoucusAreaId().ToString();//AreaIdはカーソル位置から取れます
						break;

					case StateType.EVENT_AREA://EVENT
						Director.GameData.MissionInfo.QuestMode = GameData.QuestModes.AreaSelect;
						Director.GameData.MissionInfo.QuestType = GameData.QuestTypes.Event;
						Director.GameData.MissionInfo.AreaId = m_posterSort[2].GetFoucusAreaId().ToString();//AreaIdはカーソル位置から取れます
						break;

					case StateType.STAGE://難易度の選択している場所によってstageIdが変わるだけです(QuestSortieに行っても良い)
						Director.GameData.MissionInfo.QuestMode = GameData.QuestModes.StageSelect;
						if (m_areaType == StateType.NORMAL_AREA)
						{
							Director.GameData.MissionInfo.QuestType = GameData.QuestTypes.Normal;
							// From the stage list, the area id comes from the selected area and
							// the stage id from the focused stage poster (list index 1).
							Director.GameData.MissionInfo.AreaId = m_normalUseData[m_SelectAreaNo].areaData.areaID.ToString();
						}
						else if (m_areaType == StateType.EVENT_AREA)
						{
							Director.GameData.MissionInfo.QuestType = GameData.QuestTypes.Event;
							Director.GameData.MissionInfo.AreaId = m_eventUseData[m_SelectEventNo].areaData.areaID.ToString();
						}
						Director.GameData.MissionInfo.StageId = m_posterSort[1].GetFoucusStageId().ToString();//StageIdはカーソル位置から取れます
						break;
				}
				Director.GameData.MissionInfo.Difficulty = (int)m_SelectDifficult;//難易度は何処から選ばれていても同じ取得方法でいける
				// The view state sees m_rootState as QUESTMENU_END and starts its exit; the scene
				// is loaded later, as NextScene directs.
				NextScene = _scene;
			}
			else //何もしてこないとき
			{
				NextScene = _scene;
			}
			Director.SoundManager.Play(_seButtonDecide);
		}
	}
	#endregion

	#region Coroutines

	//----------------------------
	// server
	//----------------------------
	private IEnumerator QuestLoadCoroutine(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		// 初期はロードが失敗していないもの
		ClearServerError();

		// The flag is cleared before the request. The predicate keeps returning true, which keeps
		// the wait going, until onGetStageProgressList sets it. The callback then gets
		// _lastServerError, cleared at the start, so it reports Error_None unless an error was set
		// meanwhile.
		_stageProgressDone = false;
		Dalledex.Network.RequestHelper.getStageProgressList(this);
		yield return StartCoroutine(CoroutineTimeOut(() =>
		{
			if (_stageProgressDone)
				return false;
			return true;

		}));

		callback(_lastServerError);

	}

	private bool _rankingLoadDone = false;
	private IEnumerator QuestRankingLoadCoroutine(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		// 初期はロードが失敗していないもの
		ClearServerError();
		_rankingLoadDone = false;
		// Same wait pattern; onGetBattleRankingList sets the flag.
		Dalledex.Network.RequestHelper.getBattleRankingList(this);
		yield return StartCoroutine(CoroutineTimeOut(() =>
		{
			if (_rankingLoadDone)
				return false;
			return true;

		}));

		callback(_lastServerError);

	}

	private bool _tutorialDone = false;
	private IEnumerator TutorialFlgCoroutine(System.Action<Dalledex.Network.ErrorCode> callback, long flgNo)
	{
		// flgNo is the tutorial flag sent to the server; _StateEventTutorial passes 120.
		_tutorialDone = false;

		// 初期はエラーが発生していないもの
		ClearServerError();
		Dalledex.Network.RequestHelper.tutorial(this, flgNo);

		yield return StartCoroutine(CoroutineTimeOut(() =>
		{
			if (_tutorialDone)
				return false;
			return true;
		}));
		callback(_lastServerError);

	}

	private bool _isBingoLoad = false;
	private IEnumerator CoroutineServerGetBingoDetail_(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		_isBingoLoad = false;
		GameHelper.Log("<color=yellow>Bingo request...</color>");

		//受信してない場合は0で調べるのだ
		string areaId = "0";
		QuestMenu.DifficultType diff = 0;
		if (m_areaType == StateType.NORMAL_AREA)
		{
			areaId = m_normalUseData[m_SelectAreaNo].areaData.areaID.ToString();
			// setDifficult equals m_SelectDifficult whenever a view idles, because every
			// difficulty change passes through _StateStage's exit, which stores it.
			diff = m_normalUseData[m_SelectAreaNo].setDifficult;
		}
		else if (m_areaType == StateType.EVENT_AREA)
		{
			areaId = m_eventUseData[m_SelectEventNo].areaData.areaID.ToString();
			diff = m_eventUseData[m_SelectEventNo].setDifficult;
		}

		GameHelper.Log("**** BingoView AreaID:" + areaId + " Difficult:" + diff + " ****");

		// 初期はエラーが発生していないもの
		ClearServerError();
		Dalledex.Network.RequestHelper.getCurrentBingo(this, gv.BingoType.Quest, areaId, diff);
		yield return StartCoroutine(CoroutineTimeOut(() =>
		{
			bool isTrue = true;
			// The wait ends only once the bingo has arrived and no server error is flagged.
			if (_isBingoLoad && IsServerError() != isTrue && true)//エラーコードは変えられない
				return false;
			return true;
		}));

		callback(_lastServerError);
	}

	//Leventinfo用
	private IEnumerator CoroutineGetEventInfo(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		_eventDone = false;

		// 初期はエラーが発生していないもの
		ClearServerError();
		// The cast selects the event-info listener interface among those this class implements.
		Dalledex.Network.RequestHelper.getEventInfoList((Dalledex.Network.DB.IGetEventInfoListener)this);

		yield return StartCoroutine(CoroutineTimeOut(() =>
		{
			if (_eventDone)
				return false;
			return true;
		}));
		
		callback(_lastServerError);
	}
	private bool _eventDone;

	//キープアライブ
	private bool _keepAliveDone = false;
	private IEnumerator CoroutineKeepAlive(System.Action<Dalledex.Network.ErrorCode> callback)
	{
		// 初期はエラーが発生していないもの
		ClearServerError();
		// onKeepAlive and onKeepAliveFailed both set the done flag; the failure path sets the
		// server error first.
		Dalledex.Network.RequestHelper.keepAlive(this);

		yield return StartCoroutine(CoroutineTimeOut(() =>
		{
			if (_keepAliveDone)
				return false;
			return true;
		}));
		callback(_lastServerError);
	}
	#endregion

	#region Listeners
	//ステージ初期設定
	public void onGetStageProgressList(List<StageProgress> result)
	{
		// Rebuilds both area arrays from the progress list. Selections are reset to the first area
		// before SetNextView or the open-stage check below can pick others.
		m_SelectAreaNo = 0;
		m_SelectEventNo = 0; //イベントでの選択エリアナンバー

		// LINQ's OrderBy is stable, so the last key wins. The result is sorted by AreaId, then by
		// difficulty, then by StageId. AreaId and StageId must be integer strings for int.Parse.
		var orderedResult = result.OrderBy(stage => int.Parse(stage.StageId)).OrderBy(stage => stage.StageDifficulty).OrderBy(stage => int.Parse(stage.AreaId));

		var normal_result = orderedResult.Where(stage => stage.AreaType == gv.AreaType.Normal);

		// Distinct keeps the first occurrence, so area ids stay in ascending order and area index
		// i follows that order.
		var areaArray = normal_result.Select(stage => int.Parse(stage.AreaId)).Distinct();
		int[] _areaNo = areaArray.ToArray();

		m_normalUseData = new QuestMenuUseData[areaArray.Count()];
		//エリア分のループ
		for (int i = 0; i < m_normalUseData.Length; i++)
		{
			m_normalUseData[i].areaData.bingoAchieve = new int[(int)DifficultType.NONE - 1];
			m_normalUseData[i].forcusStage = new int[(int)DifficultType.NONE - 1];

			m_normalUseData[i].setDifficult = DifficultType.EASY;//難易度はあったら決め打ちで処理する
														//難易度でfirstしていくか
			var diff_areaResult = normal_result.Where(stage => int.Parse(stage.AreaId) == _areaNo[i]);

			//エリアNOで囲っているが、もはやエリアNoで代入すれば良いっぽい

			m_normalUseData[i].stageData = new QuestStageData.UseData[(int)DifficultType.NONE - 1][];
			//難易度処理のループ
			for (int j = 0; j < (int)DifficultType.NONE - 1; j++)
			{
				// The bucket for difficulty j + 1, with stages still in ascending StageId order.
				var result2 = diff_areaResult.Where(stage => (int)stage.StageDifficulty - 1 == j);

				StageProgress[] stageIndex = result2.ToArray();

				m_normalUseData[i].stageData[j] = new QuestStageData.UseData[result2.Count()];
				if (result2.Count() > 0)
				{
					// Later buckets overwrite earlier ones, so setDifficult ends on the highest
					// difficulty that has stages. For example, an area with EASY and NORMAL stages
					// opens on NORMAL.
					m_normalUseData[i].setDifficult = (DifficultType)(j + 1);
				}
				//エリアの中にあるステージデータ処理
				for (int k = 0; k < result2.Count(); k++)
				{
					// The area's fields are taken from its first stage only; initFlg stops later
					// stages from overwriting them.
					if (!m_normalUseData[i].areaData.initFlg)
					{
						m_normalUseData[i].areaData.areaID = int.Parse(stageIndex[k].AreaId);
						m_normalUseData[i].areaData.areaNo = i;
						m_normalUseData[i].areaData.areaName = stageIndex[k].AreaName;
						m_normalUseData[i].areaData.ticketFlg = false;
						//流す用のデータ見つけるまでループ
						m_normalUseData[i].areaData.SetCampaign = string.Empty;
						// ノーマルで取れるキャンペーン情報
						m_normalUseData[i].areaData.areaType = (int)stageIndex[k].AreaType;
						m_normalUseData[i].areaData.lastTime = stageIndex[k].CampaignTerminationTime;
						m_normalUseData[i].areaData.lastCnt = (int)stageIndex[k].CampaignRemainingCount;
						m_normalUseData[i].areaData.assetBundle = stageIndex[k].AreaPic;
						m_normalUseData[i].areaData.initFlg = true;
						m_normalUseData[i].setDifficult = (DifficultType)stageIndex[k].StageDifficulty;
						m_normalUseData[i].areaData.bingoAchieve = new int[3] { (int)stageIndex[k].BingoAchievementEasyRate, (int)stageIndex[k].BingoAchievementNormalRate, (int)stageIndex[k].BingoAchievementHardRate };
					}

					//何かを選んでいる処理が終わってからボタンを押したら飛ぶ処理をつくる
					if (k == 0)
					{
						// Each difficulty starts focused on its last stage. For example, 5 stages
						// give index 4.
						m_normalUseData[i].forcusStage[j] = result2.Count() - 1;//純複数保管できないこちらで管理します //もう一個表示用のステージデータが増えたのと、変数のカウントを減らしていないので-を掛けている
					}

					m_normalUseData[i].stageData[j][k].stageNo = int.Parse(stageIndex[k].StageId);
					m_normalUseData[i].stageData[j][k].stageLv = (int)stageIndex[k].StageRecommendedPartyRank;
					m_normalUseData[i].stageData[j][k].stageType = (int)stageIndex[k].StageType;
					m_normalUseData[i].stageData[j][k].defaultStamina = (int)stageIndex[k].StageStamina;
					m_normalUseData[i].stageData[j][k].campaignStamina = (int)stageIndex[k].CampaignStageStamina;
					m_normalUseData[i].stageData[j][k].wave = (int)stageIndex[k].StageWaveNum;

					//新クリア分岐

					if (stageIndex[k].ChallengeIsPerfect)
					{
						// Perfect takes precedence over clear, clear over new, and new over none.
						m_normalUseData[i].stageData[j][k].clearSituation = QuestStageData.ClearSituation.PERFECT;
					}
					else if (stageIndex[k].IsClear)
					{
						m_normalUseData[i].stageData[j][k].clearSituation = QuestStageData.ClearSituation.CLEAR;
					}
					else if (stageIndex[k].IsNew)
					{
						m_normalUseData[i].stageData[j][k].clearSituation = QuestStageData.ClearSituation.NEW;
					}
					else
					{
						m_normalUseData[i].stageData[j][k].clearSituation = QuestStageData.ClearSituation.NONE;
					}

					GameHelper.Log("/***** Area" + stageIndex[k].AreaId + "-" + stageIndex[k].StageId + " DefaultStamina  " + (int)stageIndex[k].StageStamina + " CampaignStamina " + (int)stageIndex[k].CampaignStageStamina);
				}
			}



			//ここから先行データを表示させよう
			if (Director.GameData.MissionInfo.QuestType == GameData.QuestTypes.Normal)
				SetNextView(_areaNo[i], i, StateType.NORMAL_AREA);
		}


		// Every non-normal area type goes into the event list.
		var areaResult = orderedResult.Where(stage => stage.AreaType != gv.AreaType.Normal);

		var eventAreaArray = areaResult.Select(stage => int.Parse(stage.AreaId)).Distinct();
		int[] eventAreaNoArray = eventAreaArray.ToArray();

		m_eventUseData = new QuestMenuUseData[eventAreaArray.Count()];
		for (int i = 0; i < eventAreaArray.Count(); i++)
		{
			//ステージ進捗
			m_eventUseData[i].areaData.bingoAchieve = new int[(int)DifficultType.NONE - 1];
			m_eventUseData[i].forcusStage = new int[(int)DifficultType.NONE - 1];
			m_eventUseData[i].setDifficult = DifficultType.EASY;//難易度はあったら決め打ちで処理する

			//ステージ data状態
			var event_result = areaResult.Where(stage => int.Parse(stage.AreaId) == eventAreaNoArray[i]);

			m_eventUseData[i].stageData = new QuestStageData.UseData[(int)DifficultType.NONE - 1][];

			//ステージデータが全て揃うように設定する
			for (int j = 0; j < (int)DifficultType.NONE - 1; j++)
			{
				var event_result2 = event_result.Where(stage => (int)stage.StageDifficulty - 1 == j);

				StageProgress[] eventStageIndex = event_result2.ToArray();

				m_eventUseData[i].stageData[j] = new QuestStageData.UseData[event_result2.Count()];
				if (event_result2.Count() > 0)
				{
					// As for normal areas, the highest difficulty with stages is the one kept.
					m_eventUseData[i].setDifficult = (DifficultType)(j + 1);
				}
				//エリアの中にあるステージデータ処理
				for (int k = 0; k < event_result2.Count(); k++)
				{
					//流す用のデータ見つけるまでループ
					if (!m_eventUseData[i].areaData.initFlg)
					{
						m_eventUseData[i].areaData.areaID = int.Parse(eventStageIndex[k].AreaId);
						m_eventUseData[i].areaData.areaNo = i;
						m_eventUseData[i].areaData.areaName = eventStageIndex[k].AreaName;
						m_eventUseData[i].areaData.ticketFlg = false;
						m_eventUseData[i].areaData.SetCampaign = string.Empty;
						// ノーマルで取れるキャンペーン情報
						m_eventUseData[i].areaData.areaType = (int)eventStageIndex[k].AreaType;
						m_eventUseData[i].areaData.lastTime = eventStageIndex[k].CampaignTerminationTime;
						m_eventUseData[i].areaData.lastCnt = (int)eventStageIndex[k].CampaignRemainingCount;
						m_eventUseData[i].areaData.assetBundle = eventStageIndex[k].AreaPic;
						m_eventUseData[i].areaData.initFlg = true;
						m_eventUseData[i].areaData.bingoAchieve = new int[3] { (int)eventStageIndex[k].BingoAchievementEasyRate, (int)eventStageIndex[k].BingoAchievementNormalRate, (int)eventStageIndex[k].BingoAchievementHardRate };
					}

					//何かを選んでいる処理が終わってからボタンを押したら飛ぶ処理をつくる
					if (k == 0)
					{
						// Each difficulty starts focused on its last stage, as above.
						m_eventUseData[i].forcusStage[j] = event_result2.Count() - 1;//純複数保管できないこちらで管理します
					}

					m_eventUseData[i].stageData[j][k].stageNo = int.Parse(eventStageIndex[k].StageId);
					m_eventUseData[i].stageData[j][k].stageLv = (int)eventStageIndex[k].StageRecommendedPartyRank;
					m_eventUseData[i].stageData[j][k].stageType = (int)eventStageIndex[k].StageType;

					//新クリア分岐

					if (eventStageIndex[k].ChallengeIsPerfect)
					{
						m_eventUseData[i].stageData[j][k].clearSituation = QuestStageData.ClearSituation.PERFECT;
					}
					else if (eventStageIndex[k].IsClear)
					{
						m_eventUseData[i].stageData[j][k].clearSituation = QuestStageData.ClearSituation.CLEAR;
					}
					else if (eventStageIndex[k].IsNew)
					{
						m_eventUseData[i].stageData[j][k].clearSituation = QuestStageData.ClearSituation.NEW;
					}
					else
					{
						m_eventUseData[i].stageData[j][k].clearSituation = QuestStageData.ClearSituation.NONE;
					}

					m_eventUseData[i].stageData[j][k].defaultStamina = (int)eventStageIndex[k].StageStamina;
					m_eventUseData[i].stageData[j][k].campaignStamina = (int)eventStageIndex[k].CampaignStageStamina;
					m_eventUseData[i].stageData[j][k].wave = (int)eventStageIndex[k].StageWaveNum;
				}

			}
			// Only the area list matching the last recorded quest type gets its selection
			// restored; the normal loop makes the same check.
			if (Director.GameData.MissionInfo.QuestType == GameData.QuestTypes.Event)
				SetNextView(eventAreaNoArray[i], i, StateType.EVENT_AREA);
		}
		//何かしらで遷移してきた＆ステージオープンされた時
		foreach (var stage in result)
		{
			// Newly opened stages decide the first view and trigger the reveal. The loop does not
			// break, so with several open stages the last matching one wins.
			if(stage.IsOpen)
			{
				//ノーマルタブで行く時
				if(stage.StageId == "1" && stage.StageDifficulty == (int)DifficultType.EASY)
				{
					if (stage.AreaType == gv.AreaType.Normal)
					{
						m_NewOpen = true;
						m_dontTouchArea.SetActive(true);
						m_rootState = StateType.NORMAL_AREA;
						for(int i = 0;i < m_normalUseData.Length;i++)
						{
							if (m_normalUseData[i].areaData.areaID == int.Parse(stage.AreaId))
							{
								m_SelectAreaNo = i;
								break;
							}
						}
					}
					//1と入っていたら難易度をイージーにしておく(イージーしか押せないから)
					m_SelectDifficult = DifficultType.EASY;
				}
				//エリアまでpush
				else if (stage.AreaType == gv.AreaType.Normal)
				{
					// Any other opened normal stage opens the stage list of its area, on that
					// stage's difficulty, with focus on the first stage poster.
					m_rootState = StateType.STAGE;
					m_NewOpen = true;
					m_dontTouchArea.SetActive(true);
					//アリアを探して
					for (int j = 0; j < m_normalUseData.Length; j++)
					{
						if (m_normalUseData[j].areaData.areaID == int.Parse(stage.AreaId))
						{
							m_SelectAreaNo = j;
							m_areaType =  StateType.NORMAL_AREA;
							m_normalUseData[j].setDifficult = (DifficultType)stage.StageDifficulty;
							m_normalUseData[m_SelectAreaNo].forcusStage[(int)m_normalUseData[j].setDifficult - 1] = 0;
							break;
						}
					}
				}
			}
		}
		// The flag is set last, so QuestLoadCoroutine resumes only after both arrays are complete.
		_stageProgressDone = true;
	}

	//tutorial
	public void onTutorial(Dalledex.Network.TutorialResponse response)
	{
		_tutorialDone = true;
	}
	public void onTutorialFailed(int errorCode)
	{
		// The failure code is recorded before the flag, so TutorialFlgCoroutine passes it to its
		// callback.
		SetServerError((global::Dalledex.Network.ErrorCode)errorCode);
		_tutorialDone = true;
	}

	public void onGetBattleRankingList(List<global::Dalledex.Model.RankingInfo> result)
	{
		_rankingLoadDone = true;

		// Three placeholder rows, the first with the player's own name, are replaced in order by
		// the entries received.
		m_rankdata = new QuestRankData.UseData[3];
		m_rankdata[0].rankNo = 1;
		m_rankdata[0].name = UniqueComponent<gv>.Instance.My.Name;
		m_rankdata[0].point = 0;

		m_rankdata[1].rankNo = 2;
		m_rankdata[1].name = "";
		m_rankdata[1].point = 0;

		m_rankdata[2].rankNo = 3;
		m_rankdata[2].name = "";
		m_rankdata[2].point = 0;

		for (int i = 0; i < result.Count; i++)
		{
			var result_data = result[i];
			// A null entry stops the copy and leaves the remaining placeholder rows.
			if (result_data == null) { return; }
			m_rankdata[i].rankNo = (int)result_data.Rank;
			m_rankdata[i].name = result_data.Name;
			m_rankdata[i].point = (int)result_data.Score;
		}
	}

	public void onGetBingo(global::Dalledex.Model.Bingo result)
	{
		// Each call replaces the list, so it holds only this one bingo.
		_raidmenuData.BingoDetailList = new List<Bingo>();
		_raidmenuData.BingoDetailList.Add(result);

		// Builds a one-line log of the bingo: id, type and achieved count out of 9, then fields
		// that depend on the type.
		string _info = string.Format("Id : {0} Type : {1} {2}/9 ", result.Id, result.Type, result.AchievementCount);

		switch ((int)result.Type)
		{
			case (int)gv.BingoType.Quest:
				_info += string.Format("AreaId : {0} Difficult : {1} Index : {2}", result.AreaId, result.Difficult, result.Index);
				break;

			case (int)gv.BingoType.Event:
				_info += string.Format("AreaId : {0} Index : {1}", result.AreaId, result.Index);
				break;

			case (int)gv.BingoType.EventQuest:
				_info += string.Format("AreaId : {0} Difficult : {1} Index : {2}", result.AreaId, result.Difficult, result.Index);
				break;

			default:
				_info += string.Format("Index : {0}", result.Index);
				break;
		}

		_info += "|";
		// The nine condition states are logged as a 3 × 3 grid, one row per "|" segment, with "o"
		// for each complete condition.
		_info += (result.ConditionStatus1 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += (result.ConditionStatus2 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += (result.ConditionStatus3 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += "|";
		_info += (result.ConditionStatus4 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += (result.ConditionStatus5 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += (result.ConditionStatus6 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += "|";
		_info += (result.ConditionStatus7 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += (result.ConditionStatus8 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += (result.ConditionStatus9 == gv.BingoStatus.Complete) ? "o" : "_";
		_info += "|";
		// A trailing "*" marks reward 7 as complete.
		_info += (result.RewardStatus7 == gv.BingoStatus.Complete) ? "*" : string.Empty;

		Logger.info("<color=yellow>" + _info + "</color>");

		Logger.info("<color=yellow>" + string.Format("CndTxt1 : {0} {1}/{2}", result.ConditionText1, result.ConditionCount1, result.ConditionTarget1) + "</color>");
		Logger.info("<color=yellow>" + string.Format("CndTxt2 : {0} {1}/{2}", result.ConditionText2, result.ConditionCount2, result.ConditionTarget2) + "</color>");
		Logger.info("<color=yellow>" + string.Format("CndTxt3 : {0} {1}/{2}", result.ConditionText3, result.ConditionCount3, result.ConditionTarget3) + "</color>");
		Logger.info("<color=yellow>" + string.Format("CndTxt4 : {0} {1}/{2}", result.ConditionText4, result.ConditionCount4, result.ConditionTarget4) + "</color>");
		Logger.info("<color=yellow>" + string.Format("CndTxt5 : {0} {1}/{2}", result.ConditionText5, result.ConditionCount5, result.ConditionTarget5) + "</color>");
		Logger.info("<color=yellow>" + string.Format("CndTxt6 : {0} {1}/{2}", result.ConditionText6, result.ConditionCount6, result.ConditionTarget6) + "</color>");
		Logger.info("<color=yellow>" + string.Format("CndTxt7 : {0} {1}/{2}", result.ConditionText7, result.ConditionCount7, result.ConditionTarget7) + "</color>");
		Logger.info("<color=yellow>" + string.Format("CndTxt8 : {0} {1}/{2}", result.ConditionText8, result.ConditionCount8, result.ConditionTarget8) + "</color>");
		Logger.info("<color=yellow>" + string.Format("CndTxt9 : {0} {1}/{2}", result.ConditionText9, result.ConditionCount9, result.ConditionTarget9) + "</color>");

		// For monster rewards the monster level is logged; for other kinds, the count.
		Logger.info("<color=yellow>" + string.Format("Reward1 : {0} {1}", result.Reward1, (result.RewardKind1 == gv.GiftType.Monster) ? result.RewardMonsterLevel1 : result.RewardCount1) + "</color>");
		Logger.info("<color=yellow>" + string.Format("Reward2 : {0} {1}", result.Reward2, (result.RewardKind2 == gv.GiftType.Monster) ? result.RewardMonsterLevel2 : result.RewardCount2) + "</color>");
		Logger.info("<color=yellow>" + string.Format("Reward3 : {0} {1}", result.Reward3, (result.RewardKind3 == gv.GiftType.Monster) ? result.RewardMonsterLevel3 : result.RewardCount3) + "</color>");
		Logger.info("<color=yellow>" + string.Format("Reward4 : {0} {1}", result.Reward4, (result.RewardKind4 == gv.GiftType.Monster) ? result.RewardMonsterLevel4 : result.RewardCount4) + "</color>");
		Logger.info("<color=yellow>" + string.Format("Reward5 : {0} {1}", result.Reward5, (result.RewardKind5 == gv.GiftType.Monster) ? result.RewardMonsterLevel5 : result.RewardCount5) + "</color>");
		Logger.info("<color=yellow>" + string.Format("Reward6 : {0} {1}", result.Reward6, (result.RewardKind6 == gv.GiftType.Monster) ? result.RewardMonsterLevel6 : result.RewardCount6) + "</color>");
		Logger.info("<color=yellow>" + string.Format("Reward7 : {0} {1}", result.Reward7, (result.RewardKind7 == gv.GiftType.Monster) ? result.RewardMonsterLevel7 : result.RewardCount7) + "</color>");

		// Set last, so CoroutineServerGetBingoDetail_ stops waiting only after the list is filled.
		_isBingoLoad = true;
	}

	//keepalive
	public void onKeepAlive()
	{
		_keepAliveDone = true;
	}
	public void onKeepAliveFailed(int errorCode)
	{
		SetServerError((global::Dalledex.Network.ErrorCode)errorCode); 
		_keepAliveDone = true;
	}

	//ビンゴ全取得
	public void onGetBingoList(List<Dalledex.Model.Bingo> result)
	{
		// Each onGetBingo call starts a new list, so only the last entry of result remains in
		// BingoDetailList.
		foreach (var _data in result)
		{
			onGetBingo(_data);
		}
	}

	//NOT LIST
	public void onGetEventInfo(EventInfo result)
	{
		_eventDone = true;
	}

	public void onGetEventInfoList(global::System.Collections.Generic.List<global::Dalledex.Model.EventInfo> result)
	{
		_eventDone = true;
		List<global::Dalledex.Model.EventInfo> candidateInfoList = new List<EventInfo>();

		foreach (var info in result)
		{
			// Only quest-related event types are kept.
			if (info.Type == gv.EventType.QuestCostStamina || info.Type == gv.EventType.QuestDrop ||
				info.Type == gv.EventType.QuestBonusWave || info.Type == gv.EventType.QuestGetCoin ||
				info.Type == gv.EventType.QuestGetExp || info.Type == gv.EventType.QuestGetCertification||
				info.Type == gv.EventType.QuestTreasure || info.Type == gv.EventType.QuestOpen)//クエストにあるデータは取りに来る
			{
				candidateInfoList.Add(info);
			}
		}
		for (int i = 0;i < m_eventUseData.Length;i++)
		{
			// Event areas start at priority 1000, so areas that get a QuestOpen priority below
			// that sort ahead of those without one.
			m_eventUseData[i].areaData.areaPriority = 1000;
		}
		foreach (var info in candidateInfoList)
		{
			//ノーマル処理
			for(int i = 0;i < m_normalUseData.Length; i++)
			{
				if (info.Type != gv.EventType.QuestOpen)
				{
					// For non-open events, Object2 holds the area id and Object1 the campaign
					// label shown on that area.
					if( int.Parse(info.Object2) == m_normalUseData[i].areaData.areaID &&
						int.Parse(info.Object2) == m_normalUseData[i].areaData.areaID)
					{
						m_normalUseData[i].areaData.SetCampaign = info.Object1.ToString();
					}
				}
			}

			//イベント処理
			for (int i = 0;i < m_eventUseData.Length;i++)
			{
				if (info.Type == gv.EventType.QuestOpen)
				{
					// For QuestOpen, Object1 holds the area id, Object3 the remaining count and
					// Object2 the sort priority.
					if (int.Parse(info.Object1) == m_eventUseData[i].areaData.areaID)
					{
						m_eventUseData[i].areaData.lastCnt = int.Parse(info.Object3);
						m_eventUseData[i].areaData.lastTime = info.LastTime.ToString();
						m_eventUseData[i].areaData.areaPriority = int.Parse (info.Object2);
					}
				}
				else
				{
					if (int.Parse(info.Object2) == m_eventUseData[i].areaData.areaID)
					{
						m_eventUseData[i].areaData.SetCampaign = info.Object1.ToString();
					}
				}
			}
		}

		//オープンの順がおかしくなります
		if(m_eventUseData.Length > 1)
		{
			// Ascending priority. OrderBy is stable, so areas with equal priority keep the
			// server's order.
			var eventData = m_eventUseData.OrderBy(area => area.areaData.areaPriority);
			m_eventUseData = eventData.ToArray();
		}
	}
	 
	#endregion


	//----------------------------
	//アクセサ
	//----------------------------
	//メインStateが終了しているか
	public SceneDalledexBase.ErrorDealings GetMainBaseErrorDealing()
	{
		// Maps the last server error to the base class's handling (Retry, Warning, Reboot and
		// above) that the retry branches test.
		return GetErrorDealing(_lastServerError);
	}
	//ダイアログがあるのかを所得
	public bool GetDialogEnd()
	{
		// With no dialog there is nothing to wait for; otherwise the dialog counts as ended once
		// it has any result.
		if (_dialog == null) { return true; }

		if (_dialog.Result != DialogCommon.Results.None )
		{
			return true;
		}
		return false;
	}

	//---------------------------
	//その他追加
	//---------------------------
	//イベントエリアのチュートリアルを出すか
	private bool CheckEventTutorial()
	{
		bool isTutorial = false;
		// The tutorial is never offered in exam launch mode.
		if (Director.GameData.LaunchData.IsExam)
		{
			return isTutorial;
		}
		// Offered while flag 120 is unset and the player's level has reached the configured
		// event-area level.
		if (!UniqueComponent<gv>.Instance.My.TutorialFlag[120L] &&
			UniqueComponent<gv>.Instance.My.Level >= UniqueComponent<gv>.Instance.Config.OpenLevelEventArea)
		{
			isTutorial = true;
		}
		return isTutorial;
	}

	//ケースをメソッドに変更
	private void SetNextView(int areaID, int areaNo, StateType _type)
	{
		// Acts only for the area whose id matches the recorded MissionInfo.AreaId, which must be
		// an integer string.
		if (areaID == int.Parse(Director.GameData.MissionInfo.AreaId))
		{
			/***************
			 * 前のシーン名を取得して、出撃系以外から帰ってきたらウィンドウを開く
			 * ***************/
			bool isWindow = false;
			// Returning from sortie, battle, result or ranking does not reopen the area list; any
			// other previous scene does.
			switch (Director.PrevScene)
			{
				case "SortieMenu":
				case "Battle":
				case "ResultMenu":
				case "BattleRanking":
					break;
				//いずれか遷移して帰ってた時(難易度だけならノーマルだけで良い)
				default:
					isWindow = true;
					break;
			}
			// A difficulty of 0 means none was recorded, and the area's default from
			// onGetStageProgressList is kept.
			if ((int)Director.GameData.MissionInfo.Difficulty != 0)
			{
				if (_type == StateType.NORMAL_AREA)
				{
					//ステージ数に設定することが教唆される
					m_SelectAreaNo = areaNo;
					m_normalUseData[areaNo].setDifficult = (DifficultType)Director.GameData.MissionInfo.Difficulty;
					// Finds the recorded stage in that difficulty's bucket. If it is not there,
					// the focus stays on the last stage.
					for (int i = 0; i < m_normalUseData[areaNo].stageData[(int)m_normalUseData[areaNo].setDifficult - 1].Length; i++)
					{
						//１個しかない初めての時とかはカーソル位置が動かない
						if (m_normalUseData[areaNo].stageData[(int)m_normalUseData[areaNo].setDifficult - 1][i].stageNo == int.Parse(Director.GameData.MissionInfo.StageId))
						{
							m_normalUseData[areaNo].forcusStage[(int)Director.GameData.MissionInfo.Difficulty - 1] = i;
						}
					}
					
				}
				else if (_type == StateType.EVENT_AREA)
				{
					//ステージ数に設定することが教唆される
					m_SelectEventNo = areaNo;
					m_eventUseData[areaNo].setDifficult = (DifficultType)Director.GameData.MissionInfo.Difficulty;
					for (int i = 0; i < m_eventUseData[areaNo].stageData[(int)m_eventUseData[areaNo].setDifficult - 1].Length; i++)
					{
						//１個しかない初めての時とかはカーソル位置が動かない
						if (m_eventUseData[areaNo].stageData[(int)m_eventUseData[areaNo].setDifficult-1][i].stageNo == int.Parse(Director.GameData.MissionInfo.StageId))
						{
							m_eventUseData[areaNo].forcusStage[(int)Director.GameData.MissionInfo.Difficulty - 1] = i;
						}
					}
				}
			}

			// Coming from another scene opens the area list. Coming back from a battle reopens the
			// stage list when the player left from it.
			if(isWindow)
			{
				//ウィンド単価した場合
				m_rootState = _type;
			}
			else if (Director.GameData.MissionInfo.QuestMode == GameData.QuestModes.StageSelect)
			{
				//これは難易度に飛ばす
				m_rootState = StateType.STAGE;
				m_areaType = _type; 
			}
		}
	}
}
