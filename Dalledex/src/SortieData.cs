/*
 * Holds the sortie scene's shared state (selected party, stage progress, assistant, items, quest
 * event bonuses and UI refresh flags) and runs the server loads that fill it. Each public
 * OnServer* entry point raises the mask, resets the load step and pushes a phase-driven state
 * method. That method starts a coroutine, which sends requests in order and waits on the reply
 * flag set by the listener callbacks at the end of the class. The coroutine hands its error code
 * to a callback. The state then either pops, or opens the error dialog and retries, skips a step
 * or stalls, depending on the chosen dealing. Other scene scripts read the properties and call
 * SetBtnClickAnime, SetMaskDisp and SePlay.
 */
using MiniJSON;
using Dalledex;
using Dalledex.Model;
using Dalledex.Network.DB;
using Dalledex.Network;
using Dalledex.Sortie;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SortieData : SceneDalledexBase, Dalledex.Network.GetAssistantListener.IEventListener, Dalledex.Network.TutorialListener.IEventListener, Dalledex.Network.UseItemListener.IEventListener, Dalledex.Network.DB.IGetMonsterListener, Dalledex.Network.DB.IGetMonsterListListener, Dalledex.Network.DB.IGetMonsterExperienceListener, Dalledex.Network.DB.IGetPartyListener, Dalledex.Network.DB.IGetItemListListener, Dalledex.Network.DB.IGetStageProgressListListener, Dalledex.Network.DB.IGetEventInfoListener
{
	/// <summary>
	/// Constant with no backing field or setter; it always yields 2.
	/// </summary>
	public float MonsterScale
	{
		get { return 2f; }
	}

	public bool ForeignUpdateFlag 
    { 
		get
		{
			return _foreignUpdateFlag;
		}
		set
		{
			_foreignUpdateFlag = value;
		}
	}

	public bool ForeignGoFlag 
    { 
		get
		{
			return _foreignGoFlag;
		}
		set
		{
			_foreignGoFlag = value;
		}
	}

	/// <summary>
	/// Starts true and is cleared by each OnServer* entry point. Only the running coroutine sets it
	/// back to true, and only when it finishes with Error_None.
	/// </summary>
	public bool ServerLoaded 
    { 
		get
		{
			return _serverLoaded;
		}
		set
		{
			_serverLoaded = value;
		}
	}

	public bool PartyStageInfoUpdateFlag 
    { 
		get
		{
			return _partyStageInfoUpdateFlag;
		}
		set
		{
			_partyStageInfoUpdateFlag = value;
		}
	}

	public bool PartyScrollInfoUpdateFlag 
    { 
		get
		{
			return _partyScrollInfoUpdateFlag;
		}
		set
		{
			_partyScrollInfoUpdateFlag = value;
		}
	}

	public bool DetailsBaseUpdateFlag 
    { 
		get
		{
			return _detailsBaseUpdateFlag;
		}
		set
		{
			_detailsBaseUpdateFlag = value;
		}
	}

	public bool PartyEnterBtnUpdateFlag 
    { 
		get
		{
			return _partyEnterBtnUpdateFlag;
		}
		set
		{
			_partyEnterBtnUpdateFlag = value;
		}
	}

	public bool TutorialFlag 
    { 
        get
        {
			return _tutorialFlag;
        }
        set
        {
			_tutorialFlag = value;
        }
    }

    /// <summary>
    /// Filled by onGetAssistant with friends first, then others. After a battle it is searched by
    /// Id to restore the assistant used.
    /// </summary>
    public List<OtherUser> FriendAssistant
    {
		get
		{
			return _friendAssistant;
		}
		set
		{
			_friendAssistant = value;
		}
	}

	public OtherUser SelectAssistant 
    { 
		get
		{
			return _selectAssistant;
		}
		set
		{
			_selectAssistant = value;
		}
	}

    public Monster SelectMonster
    {
		get
		{
			return _selectMonster;
        }
        set
        {
			_selectMonster = value;
        }
    }

    /// <summary>
    /// SortieDetailsOnClick destroys this object and resets the property to null when switching to
    /// the details view.
    /// </summary>
    public GameObject DetaileMonsterObj
    {
		get
		{
			return _detaileMonsterObj;
        }
        set
        {
			_detaileMonsterObj = value;
        }
    }

    public GameObject DetaileMonsterIconObj
    {
		get
		{
			return _detaileMonsterIconObj;
        }
        set
        {
			_detaileMonsterIconObj = value;

        }
    }

    public int SelectPartyId
    {
		get
		{
			return _selectPartyId;
        }
        set
        {
			_selectPartyId = value;
        }
    }

    public StageProgress SelectStageProg
    {
		get
		{
			return _selectStageProg;
        }
        set
        {
			_selectStageProg = value;
        }
    }

	public SortieBundleLoad SortieBundle 
    { 
		get
		{
			return _sortieBundel;
		}
		set
		{
			_sortieBundel = value;
		}
	}

	public List<Item> ItemData
	{
		get
		{
			return _itemList;
		}
		set
		{
			_itemList = value;
		}
	}

	/// <summary>
	/// Null when the last item list held no item whose ItemId equals _staminaDrink.
	/// CoroutineServerUseStaminaItem reads its ItemId, so it must be set before a stamina item is
	/// used.
	/// </summary>
	public Item StaminaDrinkItem 
    { 
		get
		{
			return _staminaDrinkItem;
		}
		set
		{
			_staminaDrinkItem = value;
		}
	}

	public Item StaminaPvpDrinkItem 
    { 
		get
		{
			return _staminaPvpDrinkItem;
		}
		set
		{
			_staminaPvpDrinkItem = value;
		}
	}

	public List<MonsterExperience>MonsterExpList 
	{ 
		get
		{
			return _monsterExpList;
        }
        set
        {
			_monsterExpList = value;
        }
    }

	public List<EventInfo>EventInfoQuest 
	{ 
		get
		{
			return _eventInfoQuest;
        }
        set
        {
			_eventInfoQuest = value;
        }
    }

    public EventInfo EventInfoQuestCostStamina
    {
		get
		{
			return _eventInfoQuestCostStamina;
        }
        set
        {
			_eventInfoQuestCostStamina = value;
        }
    }

	public EventInfo EventInfoQuestDrop 
	{ 
		get
		{
			return _eventInfoQuestDrop;
        }
        set
        {
			_eventInfoQuestDrop = value;
        }
    }

	public EventInfo EventInfoQuestBonusWave
	{
		get
		{
			return _eventInfoQuestBonusWave;
		}
		set
		{
			_eventInfoQuestBonusWave = value;
		}
	}

	public EventInfo EventInfoQuestGetCoin
	{
		get
		{
			return _eventInfoQuestGetCoin;
		}
		set
		{
			_eventInfoQuestGetCoin = value;
		}
	}

	public EventInfo EventInfoQuestGetExp
	{
		get
		{
			return _eventInfoQuestGetExp;
		}
		set
		{
			_eventInfoQuestGetExp = value;
		}
	}

	public EventInfo EventInfoQuestGetCertification
	{
		get
		{
			return _eventInfoQuestGetCertification;
		}
		set
		{
			_eventInfoQuestGetCertification = value;
		}
	}

	public EventInfo EventInfoQuestTreasure
	{
		get
		{
			return _eventInfoQuestTreasure;
		}
		set
		{
			_eventInfoQuestTreasure = value;
		}
	}

	/// <summary>
	/// Mask object shown during server loads and by SetBtnClickAnime, and hidden by Start and by
	/// each load's completion callback.
	/// </summary>
	public GameObject _maskLayer;

	[SerializeField]
	SceneSortieMenu _sceneBase;

	/// <summary>
	/// Reply flag shared by every request, not only the monster one. Each coroutine step clears it
	/// before a request, and the success and failure callbacks set it to end the wait.
	/// </summary>
	bool _monsterLoaded = false;
    bool _serverLoaded = true;
	/// <summary>
	/// Counts onGetParty replies; it is reset to 0 before each party request.
	/// </summary>
	int _teamCount = 0;

	/// <summary>
	/// Item IDs compared with Item.ItemId in onGetItemList to pick out StaminaDrinkItem and
	/// StaminaPvpDrinkItem.
	/// </summary>
	string _staminaDrink = "10";
	string _staminaPvpDrink = "40";

	bool _foreignUpdateFlag = false;
	bool _partyStageInfoUpdateFlag = false;
	bool _partyScrollInfoUpdateFlag = false;
	bool _partyEnterBtnUpdateFlag = false;
	bool _detailsBaseUpdateFlag = false;
	bool _tutorialFlag = false;

	bool _foreignGoFlag = false;

	List<OtherUser> _friendAssistant = new List<OtherUser>();

	OtherUser _selectAssistant = null;

	Monster _selectMonster = null;

	/// <summary>
	/// Defaults to 1 and is overwritten from MissionInfo.PartyNo after returning from the
	/// BattleLoader scene.
	/// </summary>
	int _selectPartyId = 1;

	StageProgress _selectStageProg = null;

	GameObject _detaileMonsterObj = null;
	GameObject _detaileMonsterIconObj = null;

	SortieBundleLoad _sortieBundel = null;

	List<Item> _itemList = new List<Item>();

	Item _staminaDrinkItem = null;
	Item _staminaPvpDrinkItem = null;

	List<MonsterExperience> _monsterExpList = new List<MonsterExperience>();

	/// <summary>
	/// Index of the next request step in the running coroutine. It is kept across retries, so a
	/// retry resumes at the failed step. A Warning dealing raises it by one so that step is
	/// skipped.
	/// </summary>
	int _loadStep = 0;

	List<EventInfo> _eventInfoQuest = new List<EventInfo>();

	EventInfo _eventInfoQuestCostStamina = null;

	EventInfo _eventInfoQuestDrop = null;
	EventInfo _eventInfoQuestBonusWave = null;
	EventInfo _eventInfoQuestGetCoin = null;
	EventInfo _eventInfoQuestGetExp = null;
	EventInfo _eventInfoQuestGetCertification = null;
	EventInfo _eventInfoQuestTreasure = null;

	/// <summary>
	/// Overrides the base Awake with an empty body and no base call, so the base class's Awake code
	/// does not run for this component.
	/// </summary>
	protected override void Awake()
	{
	}

	// Use this for initialization
	protected override void Start () 
	{
		_maskLayer.SetActive(false);
	}

	/// <summary>
	/// Server connection(Battle, Friend list, Event start etc)
	/// </summary>
	public void OnServerFriendConnector_()
	{
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();
		_serverLoaded = _monsterLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		// Resetting _loadStep to 0 before the push means the first phase-0 pass starts the load
		// from the monster list.
		_loadStep = 0;
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerFriendConnector);
	}
	/// <summary>
	/// Phases: 0 starts the coroutine, 1 waits for it (or sits forever once a Reboot-level
	/// dealing is chosen), 3 pops the state, 2 waits for the error dialog to open, 4 waits for it
	/// to close and branches on the chosen dealing.
	/// </summary>
	StateStack.Result StateServerFriendConnector()
	{
		// Always returns Yield. The state leaves the stack only through State.Pull in phase 3.
		StateStack.Result result = StateStack.Result.Yield;
		if(State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			// The callback runs when the coroutine finishes. Success moves to phase 3. An error is
			// handed to the scene, which shows the error dialog, and the state moves to phase 2.
			StartCoroutine(CoroutineServerFriendConnector_((r) =>{
				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
				}
			}));
		}
		else if(State.Phase == 1)
		{

		}
		else if(State.Phase == 2)
		{
			// Phase 4 reads the chosen dealing only after the dialog has finished opening and then
			// closed.
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if(State.Phase == 4)
		{
			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Retry)
				{
					_sceneBase.SetLoadActive();
					// Retry re-enters phase 0 with _loadStep unchanged, so the coroutine resumes
					// at the step that failed.
					State.Phase = 0;
				} 
				else if(_sceneBase.GetMainBaseErrorDealing() >= ErrorDealings.Reboot)
                {
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Warning)
				{
					// Warning skips the failed step. For example, a failed item-list request
					// leaves _loadStep at 1; the increment makes it 2, and the rerun starts with
					// the assistant request.
					_loadStep++;
					State.Phase = 0;
                } 
                else
                {
					// Any other dealing also restarts phase 0 at the same step.
					_sceneBase.SetLoadActive();
                    State.Phase = 0;
                }
			}
		}
		else if(State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// Server connection(Friend list, Tutorial end  etc)
	/// </summary>
	public void OnServerFriendTutorial()
	{
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();
		_serverLoaded = _monsterLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerFriendTutorial);
	}
	/// <summary>
	/// Same phase machine as StateServerFriendConnector, driving the single tutorial request. Its
	/// coroutine never reads _loadStep, so after a Warning the increment changes nothing and the
	/// same request is sent again.
	/// </summary>
	StateStack.Result StateServerFriendTutorial()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if(State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerFriendTutorial((r) =>{
				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
				}
			}));
		}
		else if(State.Phase == 1)
		{

		}
		else if(State.Phase == 2)
		{
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if(State.Phase == 4)
		{
			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Retry)
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= ErrorDealings.Reboot)
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Warning)
				{
					_loadStep++;
					State.Phase = 0;
                } 
                else
                {
					_sceneBase.SetLoadActive();
                    State.Phase = 0;
                }
			}
		}
		else if(State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// Server connection(stamia use item etc)
	/// </summary>
	public void OnServerUseStaminaItem()
	{
		_maskLayer.SetActive(true);
		_sceneBase.ServerErrorCheck = true;
		_sceneBase.SetErrorCodeCrear();
		_serverLoaded = _monsterLoaded = false;
		_loadStep = 0;
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerUseStaminaItem);
	}
	/// <summary>
	/// Same phases as the other states, with two differences: _foreignGoFlag is cleared when the
	/// coroutine finishes, whatever the result, and a Warning ends the state instead of rerunning
	/// it.
	/// </summary>
	StateStack.Result StateServerUseStaminaItem()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if(State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerUseStaminaItem((r) =>{
				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					_foreignGoFlag = false;
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_foreignGoFlag = false;
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
				}
			}));
		}
		else if(State.Phase == 1)
		{

		}
		else if(State.Phase == 2)
		{
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if(State.Phase == 4)
		{
			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Retry)
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= ErrorDealings.Reboot)
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Warning)
				{
					// On Warning the error is cleared, the mask hidden and error checking switched
					// off before moving to phase 3, so no further request is made.
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					State.Phase = 3;
				}
                else
                {
					_sceneBase.SetLoadActive();
                    State.Phase = 0;
                }
			}
		}
		else if(State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// Coroutine server friend connect
	/// </summary>
	/// <param name="callback">Callback.</param>
	IEnumerator CoroutineServerFriendConnector_(System.Action<ErrorCode> callback)
	{
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();
		// Step 0 wipes user data, then reloads the monsters and the three parties. It advances
		// only if the monster request and every party request succeed.
		if(_loadStep == 0)
		{
			bool monsterFlag = false;
			Director.GameData.ClearUserData();
			GameHelper.Log("Get monster list request.");
			_monsterLoaded = false;
			RequestHelper.getMonsterList(this, false);
			// The predicate stays true until a reply callback sets _monsterLoaded.
			yield return StartCoroutine(CoroutineTimeOut(() =>{ return !_monsterLoaded;}));
			// The monster result is kept in monsterFlag because ClearServerError runs again before
			// each party request.
			if(_serverError == ErrorCode.Error_None)
			{
				monsterFlag = true;
			}
			
			GameHelper.Log("Get party list request.");
			// Three parties of five slots each. Every slot is emptied before its party request, so
			// a slot missing from the reply stays null.
			for(int i = 0; i < 3; i++)
			{
				for(int j = 0; j < 5; j++)
				{
					Director.GameData.SetTeamMonsterAt(i, j, null);
				}
				ClearServerError(true);

				_teamCount = 0;
				RequestHelper.getParty(this, i);

				// The wait ends once onGetParty makes _teamCount positive. It is reset before
				// each request, so every party's request waits for its own reply.
				yield return StartCoroutine(CoroutineTimeOut(() =>{ return _teamCount <= 0;}));
				if(_serverError != ErrorCode.Error_None)
				{
					// A party error stops the remaining party requests and leaves _loadStep at 0.
					break;
				}
			}
			if(_serverError == ErrorCode.Error_None && monsterFlag == true)
			{
				_loadStep = 1;
			}
		}
		else
		{
			// On a resumed load, _loadStep is raised to at least 1. For example, a _loadStep of 3
			// stays 3, so steps 1 and 2 are skipped.
			_loadStep = Mathf.Max(_loadStep, 1);
		}

		if(_loadStep == 1)
		{
			ClearServerError(true);
			_monsterLoaded = false;
			GameHelper.Log("Get item request...");
			RequestHelper.getItemList(this, gv.ItemType.All);
			yield return StartCoroutine(CoroutineTimeOut(() =>{ return !_monsterLoaded;}));
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 2;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			// With no error pending, Max lifts _loadStep to the next step's index. With an error
			// set it is left as is, so no later step runs and the callback reports the error.
			_loadStep = Mathf.Max(_loadStep, 2);
		}

		if(_loadStep == 2)
		{
			ClearServerError(true);
			_monsterLoaded = false;
			GameHelper.Log("Get Assistant list request.");
			RequestHelper.getAssistant(this);
			yield return StartCoroutine(CoroutineTimeOut(() =>{ return !_monsterLoaded;}));
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 3;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = Mathf.Max(_loadStep, 3);
		}

		if(_loadStep == 3)
		{
			ClearServerError(true);
			_monsterLoaded = false;

			RequestHelper.getStageProgressList(this, false);

			yield return StartCoroutine(CoroutineTimeOut(() =>{ return !_monsterLoaded;}));
			if(_serverError == ErrorCode.Error_None)
			{
				// After returning from BattleLoader, the party used for the last mission is
				// reselected, the party panels are flagged for refresh and the assistant is
				// restored by id.
				if(Director.PrevScene == "BattleLoader")
				{
					_selectPartyId = (int)Director.GameData.MissionInfo.PartyNo;
					PartyStageInfoUpdateFlag = true;
					PartyScrollInfoUpdateFlag = true;

					foreach(var item in FriendAssistant)
					{
						// There is no break: if several entries share the id, the last one wins.
						// If none match, _selectAssistant keeps its earlier value.
						if(item.Id == Director.GameData.MissionInfo.FriendUserId)
						{
							_selectAssistant = item;
						}
                    }
				}
				_loadStep = 4;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = Mathf.Max(_loadStep, 4);
		}

		// Step 4 never advances _loadStep. The event-info reply only rebuilds the quest event
		// fields, and its result goes straight to the callback.
		if(_loadStep == 4)
		{
			ClearServerError(true);
			_monsterLoaded = false;
			GameHelper.Log("Get Event Info request.");
			RequestHelper.getEventInfoList(this);
			yield return StartCoroutine(CoroutineTimeOut(() =>{ return !_monsterLoaded;}));
		}

		// The callback receives the error recorded by the last request that ran, or Error_None.
		if(_serverError == ErrorCode.Error_None)
		{
			_serverLoaded = true;
        }
        callback(_serverError);
	}

	/// <summary>
	/// Coroutine server friend tutorial
	/// </summary>
	/// <param name="callback">Callback.</param>
	IEnumerator CoroutineServerFriendTutorial(System.Action<ErrorCode> callback)
	{
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();
		_monsterLoaded = false;
		GameHelper.Log("tutorila flag request.");
		// A single request. Success depends only on _serverError after the wait.
		RequestHelper.tutorial(this, 100L);
		yield return StartCoroutine(CoroutineTimeOut(() =>{ return !_monsterLoaded;}));

		if(_serverError == ErrorCode.Error_None)
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// Coroutine server use stamina item
	/// </summary>
	/// <param name="callback">Callback.</param>
	IEnumerator CoroutineServerUseStaminaItem(System.Action<ErrorCode> callback)
	{
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();
		// Step 0 sends a use request for StaminaDrinkItem.
		if(_loadStep == 0)
		{
			_monsterLoaded = false;
			GameHelper.Log("use stamina item  request.");
			RequestHelper.useItem(this, _staminaDrinkItem.ItemId);
			yield return StartCoroutine(CoroutineTimeOut(() =>{ return !_monsterLoaded;}));
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 1;
			}
		}
		else
		{
			// A rerun with _loadStep above 0 skips the use request and only reloads items.
			_loadStep = 1;
		}

		if(_loadStep == 1)
		{
			ClearServerError(false);
			_monsterLoaded = false;
			GameHelper.Log("Get item request...");
			// Reloading the list afterwards rebuilds ItemData and both drink references from the
			// server's current items.
			RequestHelper.getItemList(this, gv.ItemType.All);
			yield return StartCoroutine(CoroutineTimeOut(() =>{ return !_monsterLoaded;}));
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 2;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 2;
		}

		if(_serverError == ErrorCode.Error_None)
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// Sets the button click animation.
	/// </summary>
	/// <returns>The button click animation.</returns>
	/// <param name="obj">Object.</param>
	public TweenScale SetBtnClickAnime(GameObject obj)
	{
		// Reuses the TapReaction's release tween, enabling and rewinding it here, so the caller
		// only has to hook onFinished and play it. The mask this method shows is not hidden again
		// by this method.
		TweenScale ts = obj.GetComponent<TapReaction>().ReleaseTween;
		ts.enabled = true;
		ts.ResetToBeginning();
		SetMaskDisp(true);
		return ts;
	}
	/// <summary>
	/// Sets the mask.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SetMaskDisp(bool flag)
	{
		_maskLayer.SetActive(flag);
	}

	/// <summary>
	/// Gets the mask.
	/// </summary>
	/// <returns><c>true</c>, if mask was gotten, <c>false</c> otherwise.</returns>
	public bool GetMaskDisp()
	{
		return _maskLayer.activeSelf;
	}

	/// <summary>
	/// SE can be played (Systemvoice folder only)
	/// </summary>
	/// <param name="se">Se.</param>
	public void SePlay(string se)
	{
		// A null name plays nothing.
		if (se == null)
				return;
		Director.SoundManager.Play(se, 1f);
	}

    /// <summary>
    /// Which exceeds the event end time to quest
    /// </summary>
	/// <param name="info">Info.</param>
	public bool QuestEventOpenCheck(EventInfo info)
	{
		if(info == null)
		{
			return false;
		}

		// The event counts as open while LastTime is at or after server time. For example, 5
		// seconds left gives 5 and true, and 1 second past gives -1 and false. Exactly zero is
		// still open.
		if((info.LastTime - gv.Instance.Now.ServerTime).TotalSeconds < 0)
		{
			return false;
		}

		return true;
	}

	///レスポンス
	public void onGetMonster( Monster result )
	{
		// Only logs the monster. It changes no state and does not set the reply flag.
		Logger.info("<color=yellow>" + string.Format("Id : {0}, MonsterId : {1}, MonsterModelId : {2}, Level : {3}", new object[] {
				result.Id,
				result.MonsterId,
				result.MonsterModelId,
				result.Level
			}) + "</color>");
	}

	public void onGetMonsterList( List<Monster> result )
	{
		// Replaces the whole monster list. onGetParty looks monsters up with GetMonsterWithId,
		// which is why the monster request runs before the party requests.
		Director.GameData.Monsters = result;

		_monsterLoaded = true;
	}

	public void onGetParty( List<Party> result )
	{
		foreach( Party party in result )
		{
			Monster monster = Director.GameData.GetMonsterWithId(party.UserMonsterId);
			Director.GameData.SetTeamMonsterAt((int)party.PartyNo, (int)party.SlotNo, monster);
		}
		// One increment per reply, not per entry, so an empty party list still ends the wait.
		_teamCount++;
	}
	public void onGetAssistant(Dalledex.Network.GetAssistantResponse response)
	{
		// Clearing first keeps repeated loads from duplicating entries. Friend assistants end up
		// ahead of the others in the single list.
		_friendAssistant.Clear();
		foreach (OtherUser user in response.FriendAssistant)
		{
			_friendAssistant.Add(user);
		}

		foreach (OtherUser user in response.OtherAssistant)
		{
			_friendAssistant.Add(user);
		}

		_monsterLoaded = true;
		GameHelper.Log("Get Assistant success.");
	}

	public void onGetAssistantFailed(int errorCode)
	{
		// The flag is set even on failure so the coroutine's wait ends; the coroutine then acts on
		// the recorded error.
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("Get Assistant failed.");
	}

	public void onGetStageProgressList(List<StageProgress> result)
	{

		GameData.StartMissionInfo missionInfo = Director.GameData.MissionInfo;
		SelectStageProg = null;
		// Defaults to the first entry, then prefers the one matching the current mission's area,
		// stage and difficulty. An empty list leaves null, which makes onGetEventInfoList skip
		// every event.
		if (result.Count > 0)
		{
			SelectStageProg = result[0];
			foreach (var item in result)
			{
				if (item.AreaId == missionInfo.AreaId && item.StageId == missionInfo.StageId && item.StageDifficulty == missionInfo.Difficulty)
				{
					SelectStageProg = item;
					break;
				}
			}
		}
		_monsterLoaded = true;
		GameHelper.Log("Get Stage Progress success.");
	}

	/// <summary>
	/// Empty, so single experience replies do not set the reply flag.
	/// </summary>
	public void onGetMonsterExperience(MonsterExperience result)
	{

	}
	public void onGetMonsterExperienceList(List<MonsterExperience> result)
	{
		MonsterExpList = result;
		_monsterLoaded = true;
		GameHelper.Log("get monster experience success.  ");
	}
	public void onTutorial(Dalledex.Network.TutorialResponse response)
	{
		_monsterLoaded = true;
	}

	public void onTutorialFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
	}

	/// <summary>
	/// Item list reply; also sets the reply flag that ends the item-list waits in both coroutines.
	/// </summary>
	public void onGetItemList(List<Item> result)
	{
		// The drink references and ItemData are reset before the scan, so a drink the player no
		// longer holds reads as null and each reload lists every item once.
		StaminaPvpDrinkItem = StaminaDrinkItem = null;
		ItemData.Clear();

		GameHelper.Log("item list " + result.Count.ToString());
		foreach(var item in result)
		{
			ItemData.Add(item);
			GameHelper.Log(item.ItemId + "item cnt " + item.Count.ToString());
			// Strings are compared by value. An item matching neither id is only stored in
			// ItemData.
			if(item.ItemId == _staminaDrink)
			{
				StaminaDrinkItem = item;
			}
			else if(item.ItemId == _staminaPvpDrink)
			{
				StaminaPvpDrinkItem = item;
			}
		}
		_monsterLoaded = true;
	}

	public void onUseItem(Dalledex.Network.UseItemResponse response)
	{
		_monsterLoaded = true;
	}

	public void onUseItemFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
	}

	public void onGetEventInfo(EventInfo result)
	{
		_monsterLoaded = true;
	}

	public void onGetEventInfoList(List<EventInfo> result)
	{
		// The flag is set before the fields are rebuilt. All seven quest slots are cleared on each
		// reply, so bonuses from an earlier stage don't linger.
		_monsterLoaded=true;

		EventInfoQuest.Clear();
		// quest event clear
		_eventInfoQuestCostStamina = null;

		_eventInfoQuestDrop = null;
		_eventInfoQuestBonusWave = null;
		_eventInfoQuestGetCoin = null;
		_eventInfoQuestGetExp = null;
		_eventInfoQuestGetCertification = null;
		_eventInfoQuestTreasure = null;

        // With no selected stage, EventInfoQuest stays empty and every slot stays null.
        if (SelectStageProg == null)
            return;

		foreach(var eventInfo in result)
		{
			// select stage
			if (SelectStageProg.AreaId != eventInfo.Object2)
				continue;

			var eventType = eventInfo.Type;
			// Only types 101 to 107 are kept, mapped by offset. For example, type 103 gives case 2
			// and fills _eventInfoQuestBonusWave. Every matching event is added to EventInfoQuest,
			// while a later event of the same type overwrites its slot.
			if ((long)eventType >= 101L && (long)eventType <= 107L)
			{
				switch ((long)eventType - 101L)
				{
					case 0:
						EventInfoQuest.Add(eventInfo);
						_eventInfoQuestCostStamina = eventInfo;
						break;

					case 1:
						EventInfoQuest.Add(eventInfo);
						_eventInfoQuestDrop = eventInfo;
						break;

					case 2:
						EventInfoQuest.Add(eventInfo);
						_eventInfoQuestBonusWave = eventInfo;
						break;

					case 3:
						EventInfoQuest.Add(eventInfo);
						_eventInfoQuestGetCoin = eventInfo;
						break;

					case 4:
						EventInfoQuest.Add(eventInfo);
						_eventInfoQuestGetExp = eventInfo;
						break;

					case 5:
						EventInfoQuest.Add(eventInfo);
						_eventInfoQuestGetCertification = eventInfo;
						break;

					case 6:
						EventInfoQuest.Add(eventInfo);
						_eventInfoQuestTreasure = eventInfo;
						break;
				}
			}
		}
	}

}
