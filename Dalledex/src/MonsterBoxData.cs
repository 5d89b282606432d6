/*
 * Holds the shared data and server traffic of the monster box screens: the selected and material
 * monsters, per-screen sort and filter settings, growth tables, evolve items, library entries and
 * event info. Each user action enters through an OnServer... method. That method shows the mask,
 * resets the load flags and _loadStep, and pushes a state function onto State. The state function
 * starts a coroutine, waits for it, and then waits for the error dialog if one is shown. The
 * coroutines send RequestHelper calls with this object as listener, wait on flags such as
 * _monsterLoaded that the on... callbacks set, and then reload monsters and parties. SortMonsters
 * filters and orders monsters into SortMonsterList using the settings group chosen by SortPlace.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Network;
using Dalledex.Menu;
using Dalledex.Model;

/// <summary>
/// Implements every listener interface it passes to RequestHelper, so replies to all request kinds
/// arrive on this one object and share its completion flags and its server error.
/// </summary>
public class MonsterBoxData : SceneDalledexBase, ChangeMonsterFlagListener.IEventListener, ChangePartyListener.IEventListener, Dalledex.Network.EvolveMonsterListener.IEventListener, GetMonsterGrowthListener.IEventListener, GetMonsterLibraryListener.IEventListener, QuickMonsterLibraryListener.IEventListener, SellMonsterListener.IEventListener, StrengthenMonsterListener.IEventListener, Dalledex.Network.StrengthenSkillListener.IEventListener, TutorialListener.IEventListener, Dalledex.Network.DB.IGetMonsterListener, Dalledex.Network.DB.IGetMonsterListListener, Dalledex.Network.DB.IGetPartyListener, Dalledex.Network.DB.IGetItemListListener, Dalledex.Network.DB.IGetEventInfoListener
{
	/// <summary>
	/// 全モーダル画面
	/// </summary>
	public GameObject _maskLayer;
	/// <summary>
	/// Scene object that holds the error code, error dialog, loading indicator and root_id; the
	/// state functions read its dialog progress and GetMainBaseErrorDealing to choose their next
	/// phase.
	/// </summary>
	[SerializeField]
	private SceneMonsterBox	_sceneBase;

	/// <summary>
	/// Starts true. Each OnServer... entry clears it, and it is set true again when its coroutine
	/// finishes without error, or by a state function in some Warning cases such as evolve and
	/// skill up.
	/// </summary>
	private bool _serverLoaded = true;
	/// <summary>
	/// Completion flag shared by most single requests: monster list, tutorial, library, growth,
	/// event info, lock flag, sell, evolve and strengthen. It is cleared before each such request,
	/// so only one of them can be outstanding at a time without the flags getting mixed.
	/// </summary>
	private bool _monsterLoaded = false;
	/// <summary>
	/// Set by onGetItemList once the evolve material list has been merged and padded.
	/// </summary>
	private bool _evolveItemLoaded = false;
	/// <summary>
	/// Set by both the success and the failure callback of changeParty, so the wait ends either way
	/// and _serverError decides what follows.
	/// </summary>
	private bool _partyLoaded = false;
	/// <summary>
	/// Counts onGetParty replies; the party waits end once it is above zero.
	/// </summary>
	private int _teamCount = 0;

	private GameObject _arrowTuObj;
	/// <summary>
	/// Starts as an empty Monster rather than null; the strengthen, evolve and skill up entries
	/// store the pre-action SelectMonster here.
	/// </summary>
	private Monster _oldMonster	= new Monster();

	/// <summary>
	/// Base monster of power up, evolve or skill up. The growth request, the level helpers, the
	/// usage checks and SkillUpMatMonsterCheck all read it, and the evolve and skill up callbacks
	/// replace it with the server result.
	/// </summary>
	private Monster _selectMonster = null;
	private Monster _changeMonster = null;
	/// <summary>
	/// Material or sell selection sent with the strengthen, skill up and sell requests;
	/// GetMonsterAt reads it by index, and locking a monster removes it from here.
	/// </summary>
	private List<Monster> _selectMonsters = new List<Monster>();
	private List<Monster> _selectMonstersDummy = new List<Monster>();
	/// <summary>
	/// Monster shown in the detail view; the lock toggle and the library detail request act on it,
	/// and the detail request replaces it with the library entry.
	/// </summary>
	private Monster _detailsMonster = null;

	/// <summary>
	/// Icon objects of the current selection; each carries a child named SelectNum whose sprite
	/// shows its order number, and the ...SelectNumObjSort methods renumber them.
	/// </summary>
	private List<GameObject>	_selectNumObj = new List<GameObject>();

	/// <summary>
	/// Library entries the library sort reads; CoroutineGetMonsterLibrary fills it by copying
	/// _illustratedServerMonsters after a complete download.
	/// </summary>
	private List<Monster> _illustratedMonsters = new List<Monster>();
	/// <summary>
	/// Accumulates the paged quick library replies in arrival order; onQuickMonsterLibrary only
	/// appends, so a full download clears it first.
	/// </summary>
	private List<Monster> _illustratedServerMonsters = new List<Monster>();
	
	private GameObject _detaileMonsterIconObj = null;
	private GameObject _detaileMonsterObj = null;
	private Monster _illustratedDetailsMonster = null;
	/// <summary>
	/// Number of library entries copied by the last full download; the evolve coroutine compares it
	/// with _illustratedMonsters.Count to tell whether the whole library is held.
	/// </summary>
	private long _illustratedMaxCount = 0;
	/// <summary>
	/// Library total last reported by the server; OnServerGetMonsterLibrary compares it with the
	/// held server list to decide whether to download again.
	/// </summary>
	private long _illustratedServerMaxCount = 0;
	private int _illustratedNowPage = 0;
	private int _illustratedMaxPage = 0;
	private int _monsterIllustratedMaxNum = 210; //図鑑の最大数
	private int _monsterIllustratedNum = 56; //一覧に表示する数
	private int _partyMaxCost = 100; //コスト100race5について

	private string _selectEvolveItemName;
	/// <summary>
	/// Id of the monster to reselect after the strengthen reload; both strengthen callbacks set it.
	/// </summary>
	private string _selectMonsterId;
	private int _selectPartyId = 0;
	private int _selectPartySlotId = 0;
	/// <summary>
	/// Party layout last known to match the server. CoroutineChangePartyMonster_ compares the
	/// current teams with it, sends only the parties that differ, and updates it after each
	/// accepted change.
	/// </summary>
	private List<GameData.Team> _oldTeamList = new List<GameData.Team>();
	
	//演算用
	private long _needCoinNum = 0;
	/// <summary>
	/// Experience to be gained; GetMonsterNextLv adds it to the selected monster's experience.
	/// </summary>
	private long _getExpNum = 0;
	/// <summary>
	/// Proposed HP and attack bonuses. SetMonsterHpAddParam and SetMonsterAtkAddParam add the part
	/// of them that fits under the cap to _getHpUp and _getAtkUp, and those totals are only ever
	/// added to there.
	/// </summary>
	private long _getHpAdd = 0;
	private long _getAtkAdd = 0;
	// サーバー用
	private long _getHpUp = 0;
	private long _getAtkUp = 0;
	
	private long	_monsterListNum = 0;
	private int	_skillUpBaseMonsterConut = 0;

	/// <summary>
	/// Sell totals; the sell coroutine sets both to zero after a successful sale and reload.
	/// </summary>
	private long	_sellCoinNum = 0;
	private long	_sellGeaNum = 0;

	/// <summary>
	/// This class only raises or clears these update flags, for example after a sale, a lock change
	/// or a Warning error; none of its own methods read them.
	/// </summary>
	private bool _monsterMatUpdateFlag = false;
	private bool _powerUpMatUpdateFlag	= false;
	private bool _powerUpResultFlag	= false;
	private bool _powerUpMatSelUpdateFlag = false;
	private bool _evolveIconUpdateFlag	= false;
	private bool _evolveAfterUpdateFlag	= false;
	private bool _sellInfoUpdateFlag		= false;
	private bool _monsterMenuUpdateFlag	= false;
	private bool _partyUpdateFlag = false;
	private bool _partyMemberUpdateFlag = false;
	private bool _partyChangeUpdateFlag = false;
	private bool _partyChangeFlag = false;
	private bool _evolveItemUpdateFlag = false;
	private bool _evolveGetItemUpdateFlag = false;
	private int	_evolveGetItemId = 0;
	private bool _skillUpBaseUpdateFlag = false;
	private bool _enterBtnUpdateFlag = false;
	private bool _promotionUpdateFlag = false;
	private bool _rareIconUpdateFlag = false;
	private bool _levelUpUpdateFlag = false;
	private bool _iconUpdateFlag = false;
	private bool _iconConfUpdateFlag = false;

	/// <summary>
	/// TutorialFlag gates the tutorial requests. The connector sends tutorial 110 when it is set
	/// and the player level is at least 5. The skill up coroutine sends 111, clears this flag and
	/// sets TutorialEndFlag and SkillUpOpenFlag.
	/// </summary>
	private bool _tutorialFlag = false;
	private bool _tutorialEndFlag = false;
	private bool _skillUpOpenFlag = false;
	private bool _monsterBaseIconResetFlag = false;
	private bool _monsterMatIconResetFlag = false;

	/// <summary>
	/// Parallel 18-entry tables: the id at position n pairs with the model name at position n of
	/// _evolveItemIds. GetItemMaterialId keeps its own copy of this id list, so all three must keep
	/// the same order.
	/// </summary>
	public string[] _evolveMatItemIds	=
		{	"100", "101", "102", "200", "201", "202", "300", "301", "302", "400", "401", "402", 
			"500", "501", "502", "600", "601", "602"	};
	private string[]	_evolveItemIds	=
		{	"TMB_evol01_1_r1", "TMB_evol01_1_r2", "TMB_evol01_1_r3", "TMB_evol01_2_r1", "TMB_evol01_2_r2", "TMB_evol01_2_r3", 
			"TMB_evol01_3_r1", "TMB_evol01_3_r2", "TMB_evol01_3_r3", "TMB_evol01_4_r1", "TMB_evol01_4_r2", "TMB_evol01_4_r3", 
			"TMB_evol01_5_r1", "TMB_evol01_5_r2", "TMB_evol01_5_r3", "TMB_evol02_5_r1", "TMB_evol02_5_r2", "TMB_evol02_5_r3"	};

	/// <summary>
	/// Growth entries of SelectMonster. onGetMonsterGrowth appends to it after
	/// CoroutineServerGetMonsterGrowthPw clears it, and the level and experience helpers walk it in
	/// stored order.
	/// </summary>
	private List<MonsterGrowth>		_monsterGrowthList = new List<MonsterGrowth>();
	/// <summary>
	/// Rebuilt by onGetEventInfoList from the mix event types it keeps; the five fields below hold
	/// the same events one per type, or null.
	/// </summary>
	private List<EventInfo>	_eventInfoMonster = new List<EventInfo>();
	private EventInfo _eventInfoMixSuperSuccess;
	private EventInfo _eventInfoMixUltraSuccess;
	private EventInfo _eventInfoMixSUSuccess;
	private EventInfo _eventInfoMixCostEvolve;
	private EventInfo _eventInfoMixCostSkillUp;
	public float MonsterScale { get{ return 2f; } }
	/// <summary>
	/// Per-rarity tables indexed directly by Monster.Rarity, so rarity must be 0 to 6. The HP and
	/// attack param and revise tables give per-cost bonus caps; the skill up tables give flat caps.
	/// </summary>
	public double[]	_monsterHpPlusParamTbl	= 
		{ 0.0, 250.0, 500.0, 750.0, 1000.0, 1250.0, 1500.0 };
	public double[]	_monsterHpPlusReviseTbl	= 
		{ 0.0, 0.0, 10.0, 20.0, 20.0, 30.0, 30.0 };
	public double[]	_monsterAtkPlusParamTbl	= 
		{ 0.0, 80.0, 170.0, 250.0, 330.0, 420.0, 500.0 };
	public double[]	_monsterAtkPlusReviseTbl	= 
		{ 0.0, 0.0, 0.0, 10.0, 10.0, 10.0, 10.0 };
	public double[]	_monsterSkillUpHpPlusTbl	= 
		{ 0.0, 50.0, 100.0, 150.0, 200.0, 250.0, 300.0 };
	public double[]	_monsterSkillUpAtkPlusTbl	= 
		{ 0.0, 20.0, 40.0, 60.0, 80.0, 100.0, 120.0 };
	public double MonsterAsElementExp { get{ return 1.25; } }

	/// <summary>
	/// Step a server coroutine has reached. Only the OnServer... entries reset it to 0, so when a
	/// state function reruns phase 0 after an error, the coroutine starts with the step already
	/// reached. CoroutineChangePartyMonster_ starts its party loop at this step.
	/// </summary>
	private int _loadStep= 0;

	//Flags to Handle Server Response
	public bool ServerLoaded { get { return _serverLoaded; } set { _serverLoaded = value; } }
	public Monster SelectMonster
	{
		get { return _selectMonster; }
		set { _selectMonster = value; }
	}
	public Monster ChangeMonster
	{
		get { return _changeMonster; }
		set { _changeMonster = value; }
	}
	public Monster OldMonster
	{
		get { return _oldMonster; }
		set { _oldMonster = value; }
	}
	public Monster DetailsMonster
	{
		get { return _detailsMonster; }
		set { _detailsMonster = value; }
	}
	public GameObject ArrowTuObj
	{
		get { return _arrowTuObj; }
		set { _arrowTuObj = value; }
	}
	public List<Monster> SelectMonsters
	{
		get{ return _selectMonsters; }
		set{ _selectMonsters = value; }
	}
	public List<Monster> SelectMonstersDummy
	{
		get{ return _selectMonstersDummy; }
		set{ _selectMonstersDummy = value; }
	}
	public List<GameObject> SelectNumObj
	{
		get { return _selectNumObj; }
		set { _selectNumObj = value; }
	}
	public List<Monster> IllustratedMonsters
	{
		get{ return _illustratedMonsters; }
		set{ _illustratedMonsters = value; }
	}
	public List<Monster> IllustratedServerMonsters
	{
		get{ return _illustratedServerMonsters; }
		set{ _illustratedServerMonsters = value; }
	}
	public GameObject DetaileMonsterIconObj
	{
		get{ return _detaileMonsterIconObj; }
		set{ _detaileMonsterIconObj = value; }
	}
	public GameObject DetaileMonsterObj
	{
		get{ return _detaileMonsterObj; }
		set{ _detaileMonsterObj = value; }
	}
	public Monster IllustratedDetailsMonster
	{
		get{ return _illustratedDetailsMonster; }
		set{ _illustratedDetailsMonster = value; }
	}
	public long IllustratedMaxCount
	{
		get{ return _illustratedMaxCount; }
		set{ _illustratedMaxCount = value; }
	}
	public long IllustratedServerMaxCount
	{
		get{ return _illustratedServerMaxCount; }
		set{ _illustratedServerMaxCount = value; }
	}
	public int IllustratedNowPage
	{
		get{ return _illustratedNowPage; }
		set{ _illustratedNowPage = value; }
	}
	public int IllustratedMaxPage
	{
		get{ return _illustratedMaxPage; }
		set{ _illustratedMaxPage = value; }
	}
	public string SelectEvolveItemName
	{
		get{ return _selectEvolveItemName; }
		set{ _selectEvolveItemName = value; }
	}
	public int SelectPartyId
	{
		get{ return _selectPartyId; }
		set { _selectPartyId = value; }
	}
	public int SelectPartySlotId
	{
		get{ return _selectPartySlotId; }
		set { _selectPartySlotId = value; }
	}
	public List<GameData.Team> OldTeamList
	{
		get{ return _oldTeamList; }
		set { _oldTeamList = value; }
	}
	
//	演算用
	public long NeedCoinNum
	{
		get { return _needCoinNum; }
		set { _needCoinNum = value; }
	}
	public long GetExpNum
	{
		get{ return _getExpNum; }
		set{ _getExpNum = value; }
	}
	public long GetHpAdd
	{
		get{ return _getHpAdd; }
		set{ _getHpAdd = value; }
	}
	public long GetAtkAdd
	{
		get{ return _getAtkAdd; }
		set{ _getAtkAdd = value; }
	}
	// サーバー用
	public long GetHpUp
	{
		get{ return _getHpUp; }
		set{ _getHpUp = value; }
	}
	public long GetAtkUp
	{
		get{ return _getAtkUp; }
		set{ _getAtkUp = value; }
	}
	public long MonsterListNum
	{
		get{ return _monsterListNum; }
		set{ _monsterListNum = value; }
	}

	public long SellCoinNum
	{
		get{ return _sellCoinNum; }
		set{ _sellCoinNum = value; }
	}
	public long SellGeaNum
	{
		get{ return _sellGeaNum; }
		set{ _sellGeaNum = value; }
	}
	public int MonsterIllustratedMaxNum
	{
		get{ return _monsterIllustratedMaxNum; }
		set{ _monsterIllustratedMaxNum = value; }
	}
	public int MonsterIllustratedNum
	{
		get{ return _monsterIllustratedNum; }
		set{ _monsterIllustratedNum = value; }
	}
	public int PartyMaxCost
	{
		get{ return _partyMaxCost; }
		set{ _partyMaxCost = value; }
	}
	public int SkillUpBaseMonsterConut
	{
		get{ return _skillUpBaseMonsterConut; }
		set{ _skillUpBaseMonsterConut = value; }
	}

	public bool MonsterMatUpdateFlag
	{
		get{ return _monsterMatUpdateFlag; }
		set{ _monsterMatUpdateFlag = value; }
	}	
	public bool PowerUpMatUpdateFlag
	{
		get{ return _powerUpMatUpdateFlag; }
		set{ _powerUpMatUpdateFlag = value; }
	}
	public bool PowerUpResultFlag
	{
		get{ return _powerUpResultFlag; }
		set{ _powerUpResultFlag = value; }
	}
	public bool PowerUpMatSelUpdateFlag
	{
		get{ return _powerUpMatSelUpdateFlag; }
		set{ _powerUpMatSelUpdateFlag = value; }
	}	
	public bool EvolveIconUpdateFlag
	{
		get{ return _evolveIconUpdateFlag; }
		set{ _evolveIconUpdateFlag = value; }
	}	
	public bool EvolveAfterUpdateFlag
	{
		get{ return _evolveAfterUpdateFlag; }
		set{ _evolveAfterUpdateFlag = value; }
	}	
	public bool SellInfoUpdateFlag
	{
		get{ return _sellInfoUpdateFlag; }
		set{ _sellInfoUpdateFlag = value; }
	}
	public bool MonsterMenuUpdateFlag
	{
		get{ return _monsterMenuUpdateFlag; }
		set{ _monsterMenuUpdateFlag = value; }
	}
	public bool SkillUpBaseUpdateFlag
	{
		get{ return _skillUpBaseUpdateFlag; }
		set{ _skillUpBaseUpdateFlag = value; }
	}
	public bool PartyUpdateFlag
	{
		get{ return _partyUpdateFlag; }
		set{ _partyUpdateFlag = value; }
	}	
	public bool PartyMemberUpdateFlag
	{
		get{ return _partyMemberUpdateFlag; }
		set{ _partyMemberUpdateFlag = value; }
	}	
	public bool PartyChangeUpdateFlag
	{
		get{ return _partyChangeUpdateFlag; }
		set{ _partyChangeUpdateFlag = value; }
	}	
	public bool PartyChangeFlag
	{
		get{ return _partyChangeFlag; }
		set{ _partyChangeFlag = value; }
	}	
	public bool EvolveItemUpdateFlag
	{
		get{ return _evolveItemUpdateFlag; }
		set{ _evolveItemUpdateFlag = value; }
	}	
	public bool EvolveGetItemUpdateFlag
	{
		get{ return _evolveGetItemUpdateFlag; }
		set{ _evolveGetItemUpdateFlag = value; }
	}	
	public int EvolveGetItemId
	{
		get{ return _evolveGetItemId; }
		set{ _evolveGetItemId = value; }
	}
	public bool EnterBtnUpdateFlag
	{
		get{ return _enterBtnUpdateFlag; }
		set{ _enterBtnUpdateFlag = value; }
	}
	public bool PromotionUpdateFlag
	{
		get{ return _promotionUpdateFlag; }
		set{ _promotionUpdateFlag = value; }
	}
	public bool RareIconUpdateFlag
	{
		get{ return _rareIconUpdateFlag; }
		set{ _rareIconUpdateFlag = value; }
	}
	public bool LevelUpUpdateFlag
	{
		get{ return _levelUpUpdateFlag; }
		set{ _levelUpUpdateFlag = value; }
	}
	public bool IconUpdateFlag
	{
		get{ return _iconUpdateFlag; }
		set{ _iconUpdateFlag = value; }
	}
	public bool IconConfUpdateFlag
	{
		get{ return _iconConfUpdateFlag; }
		set{ _iconConfUpdateFlag = value; }
	}
	public List<MonsterGrowth> MonsterGrowthList
	{
		get{ return _monsterGrowthList; }
		set{ _monsterGrowthList = value; }
	}
	public bool TutorialFlag
	{
		get { return _tutorialFlag; }
		set { _tutorialFlag = value; }
	}
	public bool TutorialEndFlag
	{
		get { return _tutorialEndFlag; }
		set { _tutorialEndFlag = value; }
	}
	public bool SkillUpOpenFlag
	{
		get { return _skillUpOpenFlag; }
		set { _skillUpOpenFlag = value; }
	}
	public bool MonsterBaseIconResetFlag
	{
		get { return _monsterBaseIconResetFlag; }
		set { _monsterBaseIconResetFlag = value; }
	}
	public bool MonsterMatIconResetFlag
	{
		get { return _monsterMatIconResetFlag; }
		set { _monsterMatIconResetFlag = value; }
	}
	public List<EventInfo> EventInfoMonster
	{
		get { return _eventInfoMonster; }
		set { _eventInfoMonster = value; }
	}
	public EventInfo EventInfoMixSuperSuccess
	{
		get { return _eventInfoMixSuperSuccess; }
		set { _eventInfoMixSuperSuccess = value; }
	}
	public EventInfo EventInfoMixUltraSuccess
	{
		get { return _eventInfoMixUltraSuccess; }
		set { _eventInfoMixUltraSuccess = value; }
	}
	public EventInfo EventInfoMixSUSuccess
	{
		get { return _eventInfoMixSUSuccess; }
		set { _eventInfoMixSUSuccess = value; }
	}
	public EventInfo EventInfoMixCostEvolve
	{
		get { return _eventInfoMixCostEvolve; }
		set { _eventInfoMixCostEvolve = value; }
	}
	public EventInfo EventInfoMixCostSkillUp
	{
		get { return _eventInfoMixCostSkillUp; }
		set { _eventInfoMixCostSkillUp = value; }
	}

	//Set Monster Sort Parameter
	public enum SORT_MODE
	{
		/// <summary>
		/// GET to COST (0 to 7) are the keys for owned monsters. ILL_NUMBER restarts at 0, so
		/// ILL_NUMBER to ILL_COST share values 0 to 5 with GET to RARE, and the library switch in
		/// SortMonsters uses the GET to RARE labels for them.
		/// </summary>
		GET = 0,
		LEVEL,
		ATK,
		HP,
		ELEMENT,
		RARE,
		TYPE,
		COST,
		ILL_NUMBER = 0,
		ILL_TRIBE,
		ILL_ELEMENT,
		ILL_RARE,
		ILL_TYPE,
		ILL_COST
	}
	/// <summary>
	/// Chooses which of the eight per-screen settings groups the Get/Set methods, the select-all
	/// helpers and SortMonsters use; PartySel uses the unprefixed fields.
	/// </summary>
	public enum SortPlaceMode {
		PartySel = 0,
		PowerUpBase,
		PowerUpMat,
		EvolveBase,
		SkillUpBase,
		SkillUpMat,
		Sell,
		MonsterList
	}
	private SortPlaceMode _sortPlace;

	public SortPlaceMode SortPlace {
		get { return _sortPlace; }
		set { _sortPlace = value; }
	}

	/// <summary>
	/// The unprefixed group belongs to PartySel and is also the default branch of every Get...
	/// switch. Each group has an order flag (true picks smaller values first), 5 element filter
	/// flags, 9 tap skill filter flags, a SORT_MODE key and a select-all flag.
	/// </summary>
	public bool SortOrderFlag {
		get { return _sortOrderFlag; }
		set { _sortOrderFlag = value; }
	}
	private bool _sortOrderFlag = true;

	public List<bool> SortElementFlag {
		get { return _sortElementFlag; }
		set { _sortElementFlag = value; }
	}
	private List<bool> _sortElementFlag = new List<bool>();

	public List<bool> SortTapFlag {
		get { return _sortTapFlag; }
		set { _sortTapFlag = value; }
	}
	private List<bool> _sortTapFlag = new List<bool>();

	public int SortFlagId {
		get { return _sortFlagId; }
		set { _sortFlagId = value; }
	}
	private int _sortFlagId = 0;

	public bool SortSelectAllFlag {
		get { return _sortSelectAllFlag; }
		set { _sortSelectAllFlag = value; }
	}
	private bool _sortSelectAllFlag = true;



	/// <summary>
	/// Settings for SortPlaceMode.PowerUpBase, laid out like the PartySel group.
	/// </summary>
	public bool SortPwBaOrderFlag {
		get { return _sortPwBaOrderFlag; }
		set { _sortPwBaOrderFlag = value; }
	}
	private bool _sortPwBaOrderFlag = true;

	public List<bool> SortPwBaElementFlag {
		get { return _sortPwBaElementFlag; }
		set { _sortPwBaElementFlag = value; }
	}
	private List<bool> _sortPwBaElementFlag = new List<bool>();

	public List<bool> SortPwBaTapFlag {
		get { return _sortPwBaTapFlag; }
		set { _sortPwBaTapFlag = value; }
	}
	private List<bool> _sortPwBaTapFlag = new List<bool>();

	public int SortPwBaFlagId {
		get { return _sortPwBaFlagId; }
		set { _sortPwBaFlagId = value; }
	}
	private int _sortPwBaFlagId = 0;

	public bool SortPwBaSelectAllFlag {
		get { return _sortPwBaSelectAllFlag; }
		set { _sortPwBaSelectAllFlag = value; }
	}
	private bool _sortPwBaSelectAllFlag = true;



	/// <summary>
	/// Settings for SortPlaceMode.PowerUpMat, laid out like the PartySel group.
	/// </summary>
	public bool SortPwMaOrderFlag {
		get { return _sortPwMaOrderFlag; }
		set { _sortPwMaOrderFlag = value; }
	}
	private bool _sortPwMaOrderFlag = true;

	public List<bool> SortPwMaElementFlag {
		get { return _sortPwMaElementFlag; }
		set { _sortPwMaElementFlag = value; }
	}
	private List<bool> _sortPwMaElementFlag = new List<bool>();

	public List<bool> SortPwMaTapFlag {
		get { return _sortPwMaTapFlag; }
		set { _sortPwMaTapFlag = value; }
	}
	private List<bool> _sortPwMaTapFlag = new List<bool>();

	public int SortPwMaFlagId {
		get { return _sortPwMaFlagId; }
		set { _sortPwMaFlagId = value; }
	}
	private int _sortPwMaFlagId = 0;

	public bool SortPwMaSelectAllFlag {
		get { return _sortPwMaSelectAllFlag; }
		set { _sortPwMaSelectAllFlag = value; }
	}
	private bool _sortPwMaSelectAllFlag = true;



	/// <summary>
	/// Settings for SortPlaceMode.EvolveBase, laid out like the PartySel group.
	/// </summary>
	public bool SortEvBaOrderFlag {
		get { return _sortEvBaOrderFlag; }
		set { _sortEvBaOrderFlag = value; }
	}
	private bool _sortEvBaOrderFlag = true;

	public List<bool> SortEvBaElementFlag {
		get { return _sortEvBaElementFlag; }
		set { _sortEvBaElementFlag = value; }
	}
	private List<bool> _sortEvBaElementFlag = new List<bool>();

	public List<bool> SortEvBaTapFlag {
		get { return _sortEvBaTapFlag; }
		set { _sortEvBaTapFlag = value; }
	}
	private List<bool> _sortEvBaTapFlag = new List<bool>();

	public int SortEvBaFlagId {
		get { return _sortEvBaFlagId; }
		set { _sortEvBaFlagId = value; }
	}
	private int _sortEvBaFlagId = 0;

	public bool SortEvBaSelectAllFlag {
		get { return _sortEvBaSelectAllFlag; }
		set { _sortEvBaSelectAllFlag = value; }
	}
	private bool _sortEvBaSelectAllFlag = true;



	/// <summary>
	/// Settings for SortPlaceMode.SkillUpBase, laid out like the PartySel group.
	/// </summary>
	public bool SortSkBaOrderFlag {
		get { return _sortSkBaOrderFlag; }
		set { _sortSkBaOrderFlag = value; }
	}
	private bool _sortSkBaOrderFlag = true;

	public List<bool> SortSkBaElementFlag {
		get { return _sortSkBaElementFlag; }
		set { _sortSkBaElementFlag = value; }
	}
	private List<bool> _sortSkBaElementFlag = new List<bool>();

	public List<bool> SortSkBaTapFlag {
		get { return _sortSkBaTapFlag; }
		set { _sortSkBaTapFlag = value; }
	}
	private List<bool> _sortSkBaTapFlag = new List<bool>();

	public int SortSkBaFlagId {
		get { return _sortSkBaFlagId; }
		set { _sortSkBaFlagId = value; }
	}
	private int _sortSkBaFlagId = 0;

	public bool SortSkBaSelectAllFlag {
		get { return _sortSkBaSelectAllFlag; }
		set { _sortSkBaSelectAllFlag = value; }
	}
	private bool _sortSkBaSelectAllFlag = true;



	/// <summary>
	/// Settings for SortPlaceMode.SkillUpMat, laid out like the PartySel group.
	/// </summary>
	public bool SortSkMaOrderFlag {
		get { return _sortSkMaOrderFlag; }
		set { _sortSkMaOrderFlag = value; }
	}
	private bool _sortSkMaOrderFlag = true;

	public List<bool> SortSkMaElementFlag {
		get { return _sortSkMaElementFlag; }
		set { _sortSkMaElementFlag = value; }
	}
	private List<bool> _sortSkMaElementFlag = new List<bool>();

	public List<bool> SortSkMaTapFlag {
		get { return _sortSkMaTapFlag; }
		set { _sortSkMaTapFlag = value; }
	}
	private List<bool> _sortSkMaTapFlag = new List<bool>();

	public int SortSkMaFlagId {
		get { return _sortSkMaFlagId; }
		set { _sortSkMaFlagId = value; }
	}
	private int _sortSkMaFlagId = 0;

	public bool SortSkMaSelectAllFlag {
		get { return _sortSkMaSelectAllFlag; }
		set { _sortSkMaSelectAllFlag = value; }
	}
	private bool _sortSkMaSelectAllFlag = true;



	/// <summary>
	/// Settings for SortPlaceMode.Sell, laid out like the PartySel group.
	/// </summary>
	public bool SortSellOrderFlag {
		get { return _sortSellOrderFlag; }
		set { _sortSellOrderFlag = value; }
	}
	private bool _sortSellOrderFlag = true;

	public List<bool> SortSellElementFlag {
		get { return _sortSellElementFlag; }
		set { _sortSellElementFlag = value; }
	}
	private List<bool> _sortSellElementFlag = new List<bool>();

	public List<bool> SortSellTapFlag {
		get { return _sortSellTapFlag; }
		set { _sortSellTapFlag = value; }
	}
	private List<bool> _sortSellTapFlag = new List<bool>();

	public int SortSellFlagId {
		get { return _sortSellFlagId; }
		set { _sortSellFlagId = value; }
	}
	private int _sortSellFlagId = 0;

	public bool SortSellSelectAllFlag {
		get { return _sortSellSelectAllFlag; }
		set { _sortSellSelectAllFlag = value; }
	}
	private bool _sortSellSelectAllFlag = true;



	/// <summary>
	/// Settings for SortPlaceMode.MonsterList, laid out like the PartySel group.
	/// </summary>
	public bool SortMoLiOrderFlag {
		get { return _sortMoLiOrderFlag; }
		set { _sortMoLiOrderFlag = value; }
	}
	private bool _sortMoLiOrderFlag = true;

	public List<bool> SortMoLiElementFlag {
		get { return _sortMoLiElementFlag; }
		set { _sortMoLiElementFlag = value; }
	}
	private List<bool> _sortMoLiElementFlag = new List<bool>();

	public List<bool> SortMoLiTapFlag {
		get { return _sortMoLiTapFlag; }
		set { _sortMoLiTapFlag = value; }
	}
	private List<bool> _sortMoLiTapFlag = new List<bool>();

	public int SortMoLiFlagId {
		get { return _sortMoLiFlagId; }
		set { _sortMoLiFlagId = value; }
	}
	private int _sortMoLiFlagId = 0;

	public bool SortMoLiSelectAllFlag {
		get { return _sortMoLiSelectAllFlag; }
		set { _sortMoLiSelectAllFlag = value; }
	}
	private bool _sortMoLiSelectAllFlag = true;



	/// <summary>
	/// Library settings. They are used whenever SortIllustratedFlag is set, whatever SortPlace is,
	/// and their key is read as an ILL_ value.
	/// </summary>
	public bool IllSortOrderFlag {
		get { return _illSortOrderFlag; }
		set { _illSortOrderFlag = value; }
	}
	private bool _illSortOrderFlag = true;

	public List<bool> IllSortElementFlag {
		get { return _illSortElementFlag; }
		set { _illSortElementFlag = value; }
	}
	private List<bool> _illSortElementFlag = new List<bool>();

	public List<bool> IllSortTapFlag {
		get { return _illSortTapFlag; }
		set { _illSortTapFlag = value; }
	}
	private List<bool> _illSortTapFlag = new List<bool>();

	public int IllSortFlagId {
		get { return _illSortFlagId; }
		set { _illSortFlagId = value; }
	}
	private int _illSortFlagId = 0;

	public bool IllSortSelectAllFlag {
		get { return _illSortSelectAllFlag; }
		set { _illSortSelectAllFlag = value; }
	}
	private bool _illSortSelectAllFlag = true;



	public bool SortUpdateFlag {
		get { return _sortUpdateFlag; }
		set { _sortUpdateFlag = value; }
	}
	private bool _sortUpdateFlag = false;

	/// <summary>
	/// Switches SortMonsters and the select-all helpers from owned monsters to the library list;
	/// OnServerGetMonsterLibrary and the library download set it.
	/// </summary>
	public bool SortIllustratedFlag {
		get { return _sortIllustratedFlag; }
		set { _sortIllustratedFlag = value; }
	}
	private bool _sortIllustratedFlag = false;

	public bool SortInfoUpdateFlag {
		get { return _sortInfoUpdateFlag; }
		set { _sortInfoUpdateFlag = value; }
	}
	private bool _sortInfoUpdateFlag = false;



	/// <summary>
	/// Scratch copy of one settings group. SetSortDummyToData fills it from the active place and
	/// SetSortDataToDummy writes it back, entry by entry.
	/// </summary>
	public bool SortOrderFlagDummy {
		get { return _sortOrderFlagDummy; }
		set { _sortOrderFlagDummy = value; }
	}
	private bool _sortOrderFlagDummy = true;

	public List<bool> SortElementFlagDummy {
		get { return _sortElementFlagDummy; }
		set { _sortElementFlagDummy = value; }
	}
	private List<bool> _sortElementFlagDummy = new List<bool>();

	public List<bool> SortTapFlagDummy {
		get { return _sortTapFlagDummy; }
		set { _sortTapFlagDummy = value; }
	}
	private List<bool> _sortTapFlagDummy = new List<bool>();

	public int SortFlagIdDummy {
		get { return _sortFlagIdDummy; }
		set { _sortFlagIdDummy = value; }
	}
	private int _sortFlagIdDummy = 0;

	public bool SortSelectAllFlagDummy {
		get { return _sortSelectAllFlagDummy; }
		set { _sortSelectAllFlagDummy = value; }
	}
	private bool _sortSelectAllFlagDummy = true;

	/// <summary>
	/// Rebuilt by each SortMonsters call. SkillUpBaseMonsterCheck and the library page count read
	/// it, so both depend on the current filters.
	/// </summary>
	public List<Monster> SortMonsterList {
		get { return _sortMonsterList; }
		set { _sortMonsterList = value; }
	}
	private List<Monster> _sortMonsterList = new List<Monster>();

	private MonsterMenuBundleLoad		_monsterBundel;
	public MonsterMenuBundleLoad MonsterBundle {
		get { return _monsterBundel; }
		set { _monsterBundel = value; }
	}

	/// <summary>
	/// Lock button and lock overlay of the detail view; CoroutineChangeMonsterFlag recolours the
	/// button and shows or hides the overlay after a lock toggle.
	/// </summary>
	private GameObject			_lockedBtnObj;
	private GameObject			_lockedObj;
	public GameObject LockedBtnObj {
		get { return _lockedBtnObj; }
		set { _lockedBtnObj = value; }
	}
	public GameObject LockedObj {
		get { return _lockedObj; }
		set { _lockedObj = value; }
	}

	/// <summary>
	/// ServerLoaded reads true from the start until an OnServer... entry clears it.
	/// </summary>
	protected override void Awake()
	{
		_serverLoaded = true;
	}

	// Use this for initialization
	protected override void Start()
	{
		// Hides the mask, then builds the default sort settings, which also runs a first
		// SortMonsters over the held monsters.
		_maskLayer.SetActive(false);
		SortParamInit();		
	}

	/// <summary>
	/// Entry for the full reload: shows the mask, clears the error and load flags, restarts at step
	/// 0, and replaces whatever is on the state stack with StateServerConnector.
	/// </summary>
	public void OnServerConnector_()
	{
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();
		_serverLoaded = _monsterLoaded = false;
		_evolveItemLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// The phase is set to 0 before the push so the new state function starts by launching its
		// coroutine.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerConnector);
	}

	/// <summary>
	/// Phase 0 starts the coroutine and moves to 1, where nothing happens until the callback runs.
	/// The callback moves to 3 on success, or shows the error dialog and moves to 2. Phase 2 waits
	/// for the dialog to open and phase 4 for it to close. Phase 4 then picks by ErrorDealings:
	/// Retry or any unlisted value reruns phase 0, Reboot or above parks in phase 1 behind the
	/// mask, and Warning advances the step. Phase 3 pops this state.
	/// </summary>
	private StateStack.Result StateServerConnector()
	{
		// Every phase returns Yield; the state leaves only through State.Pull in phase 3.
		var result = StateStack.Result.Yield;

		if ( State.Phase == 0 ) {
			// Moving to phase 1 before starting the coroutine keeps the next tick from starting a
			// second one.
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineServerConnector_( (r) => {
				//通信終了

				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					// The error is shown with the loading indicator off, and the next phase waits
					// for the dialog rather than retrying at once.
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );

		}
		else if ( State.Phase == 1 ){
			// 通信中

		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ
			
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					// Phase 1 has no exit and no coroutine is running at this point, so the state
					// stays here with the mask shown.
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					// Warning advances _loadStep before rerunning phase 0;
					// CoroutineServerConnector_ then chooses its steps from that value.
					_loadStep ++;
					State.Phase = 0;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// Keeps the pre-strengthen monster in OldMonster, shows the loading indicator as well as the
	/// mask, and pushes StateServerStrengthenMonster.
	/// </summary>
	public void OnServerStrengthenMonster_()
	{
		OldMonster = SelectMonster;
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();
		_sceneBase.SetLoadActive();

		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		State.Phase = 0;
		State.Clear();
		State.Push(StateServerStrengthenMonster);
	}

	/// <summary>
	/// Same phase flow as StateServerConnector. On Warning it hides the result display flag, resets
	/// root_id, clears the error and finishes through phase 3 as if successful.
	/// </summary>
	private StateStack.Result StateServerStrengthenMonster()
	{
		var result = StateStack.Result.Yield;

		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineServerStrengthenMonster_( (r) => {
				//通信終了
				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetLoadDeactivate();
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );

		}
		else if ( State.Phase == 1 ){
			// 通信中
		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ

			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					// ServerErrorCheck is switched off before the error is cleared, and the state
					// then pops without rerunning the request.
					_sceneBase.ServerErrorCheck = false;
					PowerUpResultFlag = false;
					_maskLayer.SetActive(false);
					_sceneBase.root_id = Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// Entry for saving party edits; it also clears _partyLoaded. Unlike the strengthen entry, it
	/// does not switch the loading indicator on.
	/// </summary>
	public void OnServerChangePartyMonster_()
	{
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();

		_partyLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		State.Phase = 0;
		State.Clear();
		State.Push(StateServerChangePartyMonster);
	}

	/// <summary>
	/// Same phase flow. On Warning it clears the menu and promotion update flags, resets root_id
	/// and finishes without resending.
	/// </summary>
	private StateStack.Result StateServerChangePartyMonster()
	{
		var result = StateStack.Result.Yield;

		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineChangePartyMonster_( (r) => {
				//通信終了

				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetLoadDeactivate();
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );

		}
		else if ( State.Phase == 1 ){
			// 通信中

		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ
			
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					MonsterMenuUpdateFlag = false;
					PromotionUpdateFlag = false;
					_sceneBase.root_id = Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE;
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// Like the strengthen entry: keeps the pre-evolve monster in OldMonster and shows loading
	/// before pushing the evolve state.
	/// </summary>
	public void OnServerEvolveMonster_()
	{
		OldMonster = SelectMonster;
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();

		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_sceneBase.SetLoadActive();
		_loadStep = 0;

		State.Phase = 0;
		State.Clear();
		State.Push(StateServerEvolveMonster);
	}

	/// <summary>
	/// Same phase flow. On success the loading indicator is left as it is. On Warning it also sets
	/// _serverLoaded, which the failing coroutine leaves false.
	/// </summary>
	private StateStack.Result StateServerEvolveMonster()
	{
		var result = StateStack.Result.Yield;

		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineServerEvolveMonster_( (r) => {
				//通信終了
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
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );

		}
		else if ( State.Phase == 1 ){
			// 通信中

		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ

			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					PowerUpResultFlag = false;
					_sceneBase.root_id = Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE;
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					_serverLoaded = true;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// Like the evolve entry: keeps the pre-skill-up monster in OldMonster and shows loading before
	/// pushing the skill up state.
	/// </summary>
	public void OnServerSkillUpMonster_()
	{
		OldMonster = SelectMonster;
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();

		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_sceneBase.SetLoadActive();
		_loadStep = 0;

		State.Phase = 0;
		State.Clear();
		State.Push(StateServerSkillUpMonster);
	}

	/// <summary>
	/// Same handling as the evolve state, including setting _serverLoaded on Warning.
	/// </summary>
	private StateStack.Result StateServerSkillUpMonster()
	{
		var result = StateStack.Result.Yield;

		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineServerSkillUpMonster_( (r) => {
				//通信終了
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
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );

		}
		else if ( State.Phase == 1 ){
			// 通信中

		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ

			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					PowerUpResultFlag = false;
					_sceneBase.root_id = Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE;
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					_serverLoaded = true;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// Entry for selling the monsters in SelectMonsters; the loading indicator is not switched on
	/// here.
	/// </summary>
	public void OnServerSellMonster_()
	{
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();

		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		State.Phase = 0;
		State.Clear();
		State.Push(StateServerSellMonster);
	}

	/// <summary>
	/// Same phase flow. Warning resets root_id, hides the mask and finishes without resending.
	/// </summary>
	private StateStack.Result StateServerSellMonster()
	{
		var result = StateStack.Result.Yield;

		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineServerSellMonster_( (r) => {
				//通信終了

				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetLoadDeactivate();
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );

		}
		else if ( State.Phase == 1 ){
			// 通信中

		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ

			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					_sceneBase.root_id = Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE;
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// Entry for clearing the new marks on held monsters before the list is shown again.
	/// </summary>
	public void OnServerNewReset_()
	{
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();
		
		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;
		
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerResetNewFlag);
	}

	/// <summary>
	/// Differs from the other states in two ways. On success the mask is hidden only when root_id
	/// is NONE. _serverLoaded is set in phase 3 here, not in the coroutine.
	/// </summary>
	private StateStack.Result StateServerResetNewFlag()
	{
		var result = StateStack.Result.Yield;
		
		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineServerResetNewFlag_( (r) => {
				//通信終了
				if(r == ErrorCode.Error_None)
				{
					// With a root screen set, the mask stays shown after a successful reply.
					if(_sceneBase.root_id == Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE)
					{
						_maskLayer.SetActive(false);
					}
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );
			
		}
		else if ( State.Phase == 1 ){
			// 通信中
			
		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ
			
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ
			
			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					// Warning applies the same root_id rule to the mask before finishing.
					if(_sceneBase.root_id == Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE)
					{
						_maskLayer.SetActive(false);
					}
					else
					{
						_maskLayer.SetActive(true);
					}
					_sceneBase.ServerErrorCheck = false;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			_serverLoaded = true;
			State.Pull();
		}
		
		return result;
	}

	/// <summary>
	/// Entry for toggling the lock on DetailsMonster; it shows the loading indicator as well as the
	/// mask.
	/// </summary>
	public void OnServerChangeMonsterFlag()
	{
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();

		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_sceneBase.SetLoadActive();
		_loadStep = 0;

		State.Phase = 0;
		State.Clear();
		State.Push(StateServerChangeMonsterFlag);
	}

	/// <summary>
	/// Same phase flow; Warning hides the mask and finishes without changing root_id.
	/// </summary>
	private StateStack.Result StateServerChangeMonsterFlag()
	{
		var result = StateStack.Result.Yield;

		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineChangeMonsterFlag( (r) => 
			                                           {	//通信終了
				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetLoadDeactivate();
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );
			
		}
		else if ( State.Phase == 1 ){
			// 通信中
			
		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ
			
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// Downloads the library only when the held server list differs in size from the last reported
	/// total. Otherwise it re-sorts the held entries in library mode. Example: 120 reported and 120
	/// held skips the download. The first open after the connector holds none, so it downloads.
	/// </summary>
	public void OnServerGetMonsterLibrary()
	{
		IllustratedDetailsMonster = null;

		if(IllustratedServerMaxCount != _illustratedServerMonsters.Count)
		{
			_maskLayer.SetActive(true);
			_sceneBase.SetErrorCodeCrear();
			_sceneBase.SetLoadActive();

			_monsterLoaded = _serverLoaded = false;
			_sceneBase.ServerErrorCheck = true;
			_loadStep = 0;
			
			State.Phase = 0;
			State.Clear();
			State.Push(StateServerGetMonsterLibrary);
		}
		else
		{
			PartyMemberUpdateFlag = true;

			SortUpdateFlag = true;
			SortIllustratedFlag = true;
			SortMonsters();
		}
	}

	/// <summary>
	/// On success this state leaves the mask shown and only turns the loading indicator off.
	/// </summary>
	private StateStack.Result StateServerGetMonsterLibrary()
	{
		var result = StateStack.Result.Yield;
		
		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineGetMonsterLibrary( (r) => 
			                                           {	//通信終了
				if(r == ErrorCode.Error_None)
				{
					_sceneBase.SetLoadDeactivate();
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );
			
		}
		else if ( State.Phase == 1 ){
			// 通信中
			
		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ
			
			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					_sceneBase.root_id = Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE;
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}
		
		return result;
	}

	/// <summary>
	/// Entry for fetching the library details of DetailsMonster; it clears the previous detail
	/// result first.
	/// </summary>
	public void OnServerGetDetailsMonsterLibrary()
	{
		IllustratedDetailsMonster = null;

		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();
		_sceneBase.SetLoadActive();

		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;
		
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerGetDetailsMonsterLibrary);
	}
	
	/// <summary>
	/// Here Warning is handled like Retry: loading is shown again and phase 0 resends the request.
	/// </summary>
	private StateStack.Result StateServerGetDetailsMonsterLibrary()
	{
		var result = StateStack.Result.Yield;
		
		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineGetDetailsMonsterLibrary( (r) => {
				//通信終了
				if(r == ErrorCode.Error_None)
				{
					_sceneBase.SetLoadDeactivate();
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );
			
		}
		else if ( State.Phase == 1 ){
			// 通信中
		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ

			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}
		
		return result;
	}

	/// <summary>
	/// Entry used before power up; it clears new marks and fetches growth data for SelectMonster.
	/// No loading indicator is switched on.
	/// </summary>
	public void OnServerGetMonsterGrowthPowerUp()
	{
		_maskLayer.SetActive(true);
		_sceneBase.SetErrorCodeCrear();

		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		State.Phase = 0;
		State.Clear();
		State.Push(StateServerGetMonsterGrowthPowerUp);
	}

	/// <summary>
	/// Same phase flow. Warning clears the material, icon and enter button update flags, resets
	/// root_id and finishes.
	/// </summary>
	private StateStack.Result StateServerGetMonsterGrowthPowerUp()
	{
		var result = StateStack.Result.Yield;

		if ( State.Phase == 0 ) {
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine( CoroutineServerGetMonsterGrowthPw( (r) => 
			                                                  {	//通信終了
				if(r == ErrorCode.Error_None)
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetLoadDeactivate();
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					_sceneBase.SetErrorCode(r);
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					//エラーを表示させるまで待つ
					State.Phase = 2;
				}
			} ) );

		}
		else if ( State.Phase == 1 ){
			// 通信中
		}
		else if ( State.Phase == 2 ){
			// エラーを表示させるまで待つ

			if(_sceneBase.GetDialogOpenEnd())
			{
				State.Phase = 4;
			}
		}
		else if ( State.Phase == 4 ){
			// エラーで確定を押したまで待つ

			if(_sceneBase.GetDialogEnd())
			{
				if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry)	//返ってエラーは再試行場合
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() >= SceneDalledexBase.ErrorDealings.Reboot)	//返ってエラーはタイトル画面に戻す必要の場合
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else if(_sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning)
				{
					MonsterMatUpdateFlag = false;
					IconUpdateFlag = false;
					EnterBtnUpdateFlag = false;
					_sceneBase.root_id = Dalledex.Menu.SceneMonsterBox.MONSTERBOX_ROOT_ID.NONE;
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError(true);
					_sceneBase.SetErrorCodeCrear();
					State.Phase = 3;
				}
				else
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if ( State.Phase == 3 ){
			// 正常に終了した
			State.Pull();
		}

		return result;
	}

	/// <summary>
	/// Connectors the coroutine.
	/// </summary>
	/// <returns>The coroutine.</returns>
	private IEnumerator CoroutineServerConnector_( System.Action<ErrorCode> callback )
	{
		// Runs up to five steps in order, each guarded by _loadStep: the skill up tutorial check,
		// the monster and party reload, evolve items, the library total and event info. A failing
		// step keeps its _loadStep value. Because _serverError stays set, each later block is
		// skipped, and the callback receives that error.
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();

		//チュートリアル来た、スキルアップを行う
		if(_loadStep == 0)
		{
			// The tutorial request is sent only at player level 5 or above with TutorialFlag set,
			// and only while tutorial 110 is unset. The loop stops after the first match.
			if(UniqueComponent<gv>.Instance.My.Level >= 5 && TutorialFlag)
			{
				foreach(var flag in UniqueComponent<gv>.Instance.My.TutorialFlag)
				{
					//mst_tutorial_config_id = 110 スキルアップチュートリアル
					if(flag.Key == 110 && flag.Value == false)
					{
						ClearServerError(true);
						_monsterLoaded = false;
						GameHelper.Log("SkillUP Tutorial request.");
						RequestHelper.tutorial(this, 110);
						// The wait condition stays true until a tutorial callback sets
						// _monsterLoaded.
						yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
							return (!_monsterLoaded);
						}));
						break;
					}
				}

				if(_serverError == ErrorCode.Error_None)
				{
					_loadStep = 1;
				}
			}
			else if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 1;
			}
		}

		//ユーザー情報取得
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 1;
		}

		if(_loadStep == 1)
		{
			bool update = false;
			Director.GameData.ClearUserData();

			//Monsters Data Load
			GameHelper.Log("Get monster list request.");
			_monsterLoaded = false;
			RequestHelper.getMonsterList(this, false);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_monsterLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				// Remembers that the monster list arrived, because the party loop below reuses
				// _serverError and step 2 is reached only when both succeed.
				update = true;
			}

			//チーム情報取得
			OldTeamList.Clear();
			// Rebuilds OldTeamList with GameData.TeamMax teams. Each team gets its own list of
			// TeamMonsterMax entries, which the loop below empties and the party replies refill.
			while(OldTeamList.Count < GameData.TeamMax)
			{
				GameData.Team oldTeam = new GameData.Team(OldTeamList.Count);
				OldTeamList.Add(oldTeam);
			}
			foreach(GameData.Team oldTeam in OldTeamList)
			{
				List<Monster> oldMonsters = new List<Monster>();
				for(int k  = 0; k < GameData.TeamMonsterMax;k++)
				{
					oldMonsters.Add(Director.GameData.GetMonsterAt(k));
				}
				oldTeam.Monsters = oldMonsters;
			}

			GameHelper.Log("Get party list request.");
			for(int i = 0; i < GameData.TeamMax; i++)
			{
				for(int j = 0; j < GameData.TeamMonsterMax; j++)
				{
					// Both the live slot and the snapshot slot are emptied, so a slot the server
					// does not report stays null in both.
					Director.GameData.SetTeamMonsterAt(i, j, null);

					GameData.Team team = OldTeamList[i];
					team.Monsters[j] = null;
				}
				ClearServerError(true);

				// Reset for every team, so each wait lasts until that team's reply arrives.
				// onGetParty also copies the reply into OldTeamList, which is no longer empty.
				_teamCount = 0;
				RequestHelper.getParty(this, i);
				yield return StartCoroutine(CoroutineTimeOut(() => {
					return (_teamCount <= 0);
				}));
				if(_serverError != ErrorCode.Error_None)
				{
					break;
				}
			}
			
			if(_serverError == ErrorCode.Error_None && update)
				_loadStep = 2;
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 2;
		}

		if(_loadStep == 2)
		{
			ClearServerError(true);
			_evolveItemLoaded = false;

			// Cleared first because onGetItemList appends to the list and pads it with
			// placeholders.
			Director.GameData.EvolveItems.Clear();

			//Item Data Load
			GameHelper.Log("Get evolve item list request.");
			RequestHelper.getAllItemList(this, gv.ItemType.Evolve_Material);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_evolveItemLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 3;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 3;
		}

		if(_loadStep == 3)
		{
			ClearServerError(true);
			_illustratedMonsters.Clear();
			IllustratedServerMonsters.Clear();
			
			_monsterLoaded = false;
			
			GameHelper.Log("Get monster library request.");
			// Asks for one library entry starting at 1. The reply's total becomes
			// IllustratedServerMaxCount, which OnServerGetMonsterLibrary compares later.
			RequestHelper.getMonsterLibrary(this, 1, 1);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_monsterLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 4;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 4;
		}
		
		if(_loadStep == 4)
		{
			ClearServerError(true);
			_monsterLoaded = false;
			
			GameHelper.Log("Get Event Info request.");
			// The event info reply reuses _monsterLoaded as its completion flag.
			RequestHelper.getEventInfoList(this);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_monsterLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 5;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 5;
		}
		
		if(_serverError == ErrorCode.Error_None)
		{
			_serverLoaded = true;
		}

		callback( _serverError );
	}

	/// <summary>
	/// Strengthen monster.
	/// </summary>
	/// <returns>The strengthen monster coroutine.</returns>
	private IEnumerator CoroutineServerStrengthenMonster_( System.Action<ErrorCode> callback )
	{
		// Step 0 sends the strengthen request with the base monster and the materials. Step 1
		// reloads monsters and parties, then reselects the base monster by the id the callback
		// stored.
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();

		//Try to Strengthen Monster
		if(_loadStep == 0)
		{
			//グレードアップ前のデータへ
			OldMonster = SelectMonster;
			// SelectMonster is read here, so it must be set before the strengthen entry is called.
			GameHelper.Log("id " + OldMonster.Id);

			LevelUpUpdateFlag = false;

			_monsterLoaded = false;
			RequestHelper.strengthenMonster(this, SelectMonster, SelectMonsters);
			// This wait polls every frame with no timeout, until the success or failure callback
			// sets _monsterLoaded. It is reset just before the request, so a retry after a failure
			// waits for its own reply.
			do {
				yield return null;
			} while(!_monsterLoaded);
			
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 1;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 1;
		}

		//Monster DatabaseData Reset
		if(_loadStep == 1)
		{
			bool update = false;
			// Between steps the error is cleared with false; the coroutine start uses true.
			ClearServerError(false);
			Director.GameData.ClearUserData();

			//モンスター情報取得
			_monsterLoaded = false;

			GameHelper.Log("Get monster list request.");
			RequestHelper.getMonsterList(this, false);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_monsterLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				update = true;
			}

			//チーム情報取得
			_teamCount = 0;
			GameHelper.Log("Get party list request.");
			for(int i = 0; i < GameData.TeamMax; i++)
			{
				//モンスター情報リセットする
				for(int j = 0; j < GameData.TeamMonsterMax; j++)
				{
					Director.GameData.SetTeamMonsterAt(i, j, null);
				}

				ClearServerError(false);
				RequestHelper.getParty(this, i);
				yield return StartCoroutine(CoroutineTimeOut(() => {
					return (_teamCount <= 0);
				}));
				if(_serverError != ErrorCode.Error_None)
				{
					break;
				}
			}

			if(_serverError == ErrorCode.Error_None){
				// SelectMonster is re-pointed at the entry of the reloaded list whose Id equals
				// _selectMonsterId. If no entry matches, it keeps its previous reference.
				foreach(var mon in Director.GameData.Monsters){
					if(_selectMonsterId == mon.Id){
						SelectMonster = mon;
						GameHelper.Log("id " + mon.Id);
						break;
					}
				}
				_serverLoaded = true;
			}
		}

		callback( _serverError );
	}

	/// <summary>
	/// 編成変更（パーティ）
	/// </summary>
	/// <returns>The party monster coroutine.</returns>
	private IEnumerator CoroutineChangePartyMonster_( System.Action<ErrorCode> callback )
	{
		// Compares every team from _loadStep onward with its snapshot and sends changeParty only
		// for teams that differ, one request at a time. Example with three teams where only team 1
		// changed: team 0 moves the step to 1. Team 1 is sent and, on success, copied into the
		// snapshot (step 2). Team 2 moves the step to 3, which equals TeamMax and marks success.
		// If team 1 fails, the loop stops at step 1 and a retry starts there.
		List<Party> party = new List<Party>();
		
		// ToArray copies references, so writes through oldTeam[k] change the Team objects held in
		// _oldTeamList.
		GameData.Team[] oldTeam = _oldTeamList.ToArray();

		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();

		for(int k = _loadStep; k < GameData.TeamMax; k++)
		{
			party.Clear();

			_partyLoaded = false;
			GameData.Team team = Director.GameData.GetTeamAt(k);

			bool noUpdate = false;

			// A slot counts as changed when exactly one side is empty, or when both hold monsters
			// with different Ids; two empty slots are skipped.
			for(int i = 0; i < GameData.TeamMonsterMax; i++)
			{
				if(team.Monsters[i] == null && oldTeam[k].Monsters[i] == null)
				{
					continue;
				}

				if(team.Monsters[i] != null && oldTeam[k].Monsters[i] == null)
				{
					noUpdate = true;
				}
				else if(team.Monsters[i] == null && oldTeam[k].Monsters[i] != null)
				{
					noUpdate = true;
				}
				else if(team.Monsters[i].Id != oldTeam[k].Monsters[i].Id)
				{
					noUpdate = true;
				}
			}

			if(!noUpdate)
			{
				// Unchanged parties still advance _loadStep. The completion check below needs it
				// to reach GameData.TeamMax.
				_loadStep ++;
				continue;
			}

			// Only occupied slots are sent, each with its party number, slot number and user
			// monster id, so an emptied slot is left out of the list.
			for(int i = 0; i < GameData.TeamMonsterMax; i++)
			{
				if(team.Monsters[i] != null)
				{
					Party pty = new Party();
					pty.SlotNo = i;
					pty.PartyNo = k;
					pty.UserMonsterId	= team.Monsters[i].Id;
					party.Add(pty);
				}
			}

			//Change Party Monster
			ClearServerError(false);
			RequestHelper.changeParty(this, k, party);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_partyLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				// The snapshot is refreshed from Director.GameData.Monsters by Id. An emptied slot
				// becomes null, and a slot whose id is not found keeps its previous snapshot
				// value.
				for(int i = 0; i < GameData.TeamMonsterMax; i++)
				{
					if(team.Monsters[i] == null)
					{
						oldTeam[k].Monsters[i] = null;
						continue;
					}
					foreach(Monster mon in Director.GameData.Monsters)
					{
						if(mon.Id == team.Monsters[i].Id)
						{
							oldTeam[k].Monsters[i] = mon;
							break;
						}
					}
				}

				_loadStep += 1;
			}
			else
			{
				break;
			}
		}

		// Success needs every team handled, whether sent or skipped, so _loadStep must have
		// reached TeamMax.
		if(_serverError == ErrorCode.Error_None && _loadStep == GameData.TeamMax)
		{
			_serverLoaded = true;
		}

		callback( _serverError );
	}

	/// <summary>
	/// Evolve monster
	/// </summary>
	/// <returns>
	/// The evolve monster coroutine.
	/// </returns>
	private IEnumerator CoroutineServerEvolveMonster_( System.Action<ErrorCode> callback )
	{
		// Step 0 sends the evolve request. Step 1 reloads monsters and parties, step 2 reloads the
		// evolve items, and step 3 refreshes the library entry of the evolved monster.
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();

		//Try to Evolve Monster
		if(_loadStep == 0)
		{
			_monsterLoaded = false;
			RequestHelper.evolveMonster(this, SelectMonster);
			// A plain per-frame poll with no CoroutineTimeOut; the evolve callback or its failure
			// callback ends it by setting _monsterLoaded.
			do {	//通信中
				yield return null;
			} while(!_monsterLoaded);
			
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 1;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 1;
		}

		//Monster DatabaseData Reset
		if(_loadStep == 1)
		{
			bool update = false;
			Director.GameData.ClearUserData();

			//モンスター情報取得
			_monsterLoaded = false;
			ClearServerError(false);
			
			GameHelper.Log("Get monster list request.");
			RequestHelper.getMonsterList(this, false);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_monsterLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				update = true;
			}
			
			//チーム情報取得
			_teamCount = 0;
			GameHelper.Log("Get party list request.");
			for(int i = 0; i < GameData.TeamMax; i++)
			{
				//モンスター情報リセットする
				for(int j = 0; j < GameData.TeamMonsterMax; j++)
				{
					Director.GameData.SetTeamMonsterAt(i, j, null);
				}
				
				ClearServerError(false);
				RequestHelper.getParty(this, i);
				yield return StartCoroutine(CoroutineTimeOut(() => {
					return (_teamCount <= 0);
				}));
				if(_serverError != ErrorCode.Error_None)
				{
					break;
				}
			}
			
			if(_serverError == ErrorCode.Error_None && update)
				_loadStep = 2;
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 2;
		}

		//Item DatabaseData Reset
		if(_loadStep == 2)
		{
			ClearServerError(false);
			// The item list is cleared and fetched here with getItemList, whereas the connector
			// uses getAllItemList.
			Director.GameData.ClearEvolveItemData();
			_evolveItemLoaded = false;

			// Item にも変化があり、それを更新する必要がある
			GameHelper.Log("Get evolve item list request.");
			RequestHelper.getItemList(this, gv.ItemType.Evolve_Material);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_evolveItemLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 3;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 3;
		}

		//図鑑 Reset
		if(_loadStep == 3)
		{
			Monster libMonster = null;
			// Done only when the whole library was downloaded, that is when IllustratedMaxCount
			// equals the held count. SelectMonster is already the evolved monster from
			// onEvolveMonster. The loop looks for an entry with its LibraryIndex whose Id is "0",
			// removes it and requests one entry at that index. If none matches, nothing is sent.
			if(IllustratedMaxCount == _illustratedMonsters.Count)	//全モンスター情報を取得済み
			{
				foreach(Monster mon in IllustratedMonsters)
				{
					if(SelectMonster.LibraryIndex == mon.LibraryIndex && mon.Id == "0")
					{
						libMonster = mon;
						break;
					}
				}

				if(libMonster != null)
				{
					IllustratedMonsters.Remove(libMonster);
					_monsterLoaded = false;
					ClearServerError(false);
					// The quick library reply goes through onQuickMonsterLibrary, which appends to
					// IllustratedServerMonsters and updates IllustratedServerMaxCount.
					RequestHelper.quickMonsterLibrary(this, SelectMonster.LibraryIndex, 1);
					yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
						return (!_monsterLoaded);
					}));

					if(_serverError == ErrorCode.Error_None)
					{
						_loadStep = 4;
					}
				}
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 4;
		}

		// When step 3 sends nothing, _serverError is still clear, so the evolve still counts as
		// successful.
		if(_serverError == ErrorCode.Error_None)
		{
			_serverLoaded = true;
		}

		callback( _serverError );
	}

	/// <summary>
	/// Skill up monster
	/// </summary>
	/// <returns>
	/// The skill up monster coroutine.
	/// </returns>
	private IEnumerator CoroutineServerSkillUpMonster_( System.Action<ErrorCode> callback )
	{
		// Step 0 sends the skill up with the base monster and the materials. Step 1 finishes the
		// skill up tutorial when TutorialFlag is set. Step 2 reloads monsters and parties.
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();

		//Try to Strengthen Skill
		if(_loadStep == 0)
		{
			GameHelper.Log("strengthen skill request.");
			_monsterLoaded = false;
			RequestHelper.strengthenSkill(this, SelectMonster, SelectMonsters);
			do {	//通信中
				yield return null;
			} while(!_monsterLoaded);

			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 1;
			}
		}
		else
		{
			// With any _loadStep other than 0, the skill up request is not sent again.
			_loadStep = 1;
		}

		//チュートリアル取得フラグをリセット
		if(TutorialFlag)
		{	//メニューに戻る時も通知

			if(_loadStep == 1)
			{
				ClearServerError(false);
				// The tutorial flags are switched before the request is sent, so they stay
				// switched even if it fails.
				TutorialFlag = false;
				TutorialEndFlag = true;
				SkillUpOpenFlag = true;

				_monsterLoaded = false;
				RequestHelper.tutorial(this, 111);
				//設置のチュートリアルを表示するまで通信する
				yield return StartCoroutine(CoroutineTimeOut(() => {
					return (!_monsterLoaded);
				}));
				if(_serverError == ErrorCode.Error_None)
				{
					_loadStep = 2;
				}
			}
			else if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 2;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 2;
		}

		//Monster DatabaseData Reset
		if(_loadStep == 2)
		{
			bool update = false;
			Director.GameData.ClearUserData();

			//モンスター情報取得
			_monsterLoaded = false;
			ClearServerError(false);

			GameHelper.Log("Get monster list request.");
			RequestHelper.getMonsterList(this, false);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_monsterLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				update = true;
			}

			//チーム情報取得
			_teamCount = 0;
			GameHelper.Log("Get party list request.");
			for(int i = 0; i < GameData.TeamMax; i++)
			{
				//モンスター情報リセットする
				for(int j = 0; j < GameData.TeamMonsterMax; j++)
				{
					Director.GameData.SetTeamMonsterAt(i, j, null);
				}
				
				ClearServerError(false);
				RequestHelper.getParty(this, i);
				yield return StartCoroutine(CoroutineTimeOut(() => {
					return (_teamCount <= 0);
				}));
				if(_serverError != ErrorCode.Error_None)
				{
					break;
				}
			}

			if(_serverError == ErrorCode.Error_None && update)
				_loadStep = 3;
		}

		if(_serverError == ErrorCode.Error_None)
		{
			_serverLoaded = true;
		}

		callback( _serverError );
	}

	/// <summary>
	/// Sell monster
	/// </summary>
	/// <returns>
	/// The sell monster coroutine.
	/// </returns>
	private IEnumerator CoroutineServerSellMonster_( System.Action<ErrorCode> callback )
	{
		// Step 0 sends the sale of SelectMonsters. Step 1 reloads monsters and parties and, when
		// both succeed, clears the sell selection and its totals.
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();

		//Try to Sell Monster
		if(_loadStep == 0)
		{
			_monsterLoaded = false;
			RequestHelper.sellMonster(this, SelectMonsters);
			yield return StartCoroutine(CoroutineTimeOut(() => {
				return (!_monsterLoaded);
			}));
			
			if(_serverError == ErrorCode.Error_None)
			{
				_loadStep = 1;
			}
		}
		else if(_serverError == ErrorCode.Error_None)
		{
			_loadStep = 1;
		}

		//Monster DatabaseData Reset
		if(_loadStep == 1)
		{
			bool update = false;
			Director.GameData.ClearUserData();

			//モンスター情報取得
			_monsterLoaded = false;
			ClearServerError(false);
			
			GameHelper.Log("Get monster list request.");
			RequestHelper.getMonsterList(this, false);
			yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
				return (!_monsterLoaded);
			}));
			if(_serverError == ErrorCode.Error_None)
			{
				update = true;
			}
			
			//チーム情報取得
			_teamCount = 0;
			GameHelper.Log("Get party list request.");
			for(int i = 0; i < GameData.TeamMax; i++)
			{
				//モンスター情報リセットする
				for(int j = 0; j < GameData.TeamMonsterMax; j++)
				{
					Director.GameData.SetTeamMonsterAt(i, j, null);
				}
				
				ClearServerError(false);
				RequestHelper.getParty(this, i);
				yield return StartCoroutine(CoroutineTimeOut(() => {
					return (_teamCount <= 0);
				}));
				if(_serverError != ErrorCode.Error_None)
				{
					break;
				}
			}

			if(_serverError == ErrorCode.Error_None && update)
			{
				//Monster Back Color Default
				MonsterBoxCommon common = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
				foreach(GameObject obj in SelectNumObj)
				{
					common.MonsterIconSetDefault(obj);
					
					SellMonsterSetIcon sellIcon = obj.GetComponent<SellMonsterSetIcon>();
					sellIcon.MonsterListId = -1;
				}
				
				SellCoinNum = 0;
				SellGeaNum = 0;
				SelectMonsters.Clear();
				SelectNumObj.Clear();
				
				// After the selection is cleared, the list is re-sorted with the current sell
				// filters.
				MonsterBaseIconResetFlag = true;
				PartyMemberUpdateFlag = true;
				SortUpdateFlag = true;
				SortMonsters();
			}
		}

		if(_serverError == ErrorCode.Error_None)
		{
			_serverLoaded = true;
		}

		callback( _serverError );
	}

	/// <summary>
	/// Reset New Flag.
	/// </summary>
	/// <returns>
	/// The reset new flag coroutine.
	/// </returns>
	private IEnumerator CoroutineServerResetNewFlag_( System.Action<ErrorCode> callback )
	{
		// Sends the reset only when at least one held monster is marked new. Otherwise the
		// callback gets the cleared error at once and no request goes out.
		bool flag = false;

		foreach(Monster mon in Director.GameData.Monsters)
		{
			if(mon.IsNew == true)
			{
				flag = true;
				break;
			}
		}

		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();
		if(flag)
		{
			RequestHelper.getMonsterListAndRsertNewFlag(this);
			// OnServerNewReset_ cleared _monsterLoaded, so the wait lasts until a callback sets
			// it.
			yield return StartCoroutine(CoroutineTimeOut(() => {
				return (!_monsterLoaded);
			}));

			if(_serverError == ErrorCode.Error_None)
			{
				SortMonsters();
			}
		}


		callback( _serverError );
	}

	/// <summary>
	/// Change monster flag.
	/// </summary>
	/// <returns>
	/// The change monster flag coroutine.
	/// </returns>
	private IEnumerator CoroutineChangeMonsterFlag( System.Action<ErrorCode> callback )
	{
		// Toggles the lock of DetailsMonster. A locked monster is sent ResetLocked and an unlocked
		// one SetLocked. The local Locked value is flipped only after the server accepts.
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();

		_monsterLoaded = false;

		GameHelper.Log("change monster flag request.");
		List<Monster>	tmpMonsters = new List<Monster>();
		// The id is kept for finding the same monster among SelectMonsters after the flip.
		string monsterId = DetailsMonster.Id;
		tmpMonsters.Add(DetailsMonster);

		if(DetailsMonster.Locked)
		{
			RequestHelper.changeMonsterFlag(this, tmpMonsters, gv.MonsterFlag.ResetLocked);
		}
		else
		{
			RequestHelper.changeMonsterFlag(this, tmpMonsters, gv.MonsterFlag.SetLocked);
		}
		
		yield return StartCoroutine(CoroutineTimeOut(() => {	//通信中
			return (!_monsterLoaded);
		}));
		if(_serverError == ErrorCode.Error_None)
		{
			_monsterLoaded = false;

			DetailsMonster.Locked = !DetailsMonster.Locked;
			if(DetailsMonster.Locked)
			{
				// A newly locked monster gets a grey (0.5) lock button and its overlay shown, and
				// it is dropped from the current selection. Unlocking restores white and hides the
				// overlay.
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().IconSetColor(LockedBtnObj, new Color(0.5f, 0.5f, 0.5f));
				LockedObj.SetActive(true);
				if(SelectMonsters != null && SelectMonsters.Count > 0)
				{
					Monster mon = null;
					foreach(Monster sel in SelectMonsters)
					{
						if(sel.Id == monsterId)
						{
							mon = sel;
							break;
						}
					}
					if(mon != null)
					{
						SelectMonsters.Remove(mon);
					}
				}
				
			}
			else
			{
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().IconSetColor(LockedBtnObj, new Color(1f, 1f, 1f));
				LockedObj.SetActive(false);
			}
			// Resorting and raising the update flags happen only on success, and _serverLoaded is
			// set here rather than by the state function.
			SortUpdateFlag = true;
			PartyMemberUpdateFlag = true;
			PowerUpMatSelUpdateFlag = true;
			SortMonsters();
			_serverLoaded = true;
		}
		
		callback( _serverError );
	}

	/// <summary>
	/// モンスター図鑑情報取得
	/// </summary>
	/// <returns>
	/// The monster library coroutine.
	/// </returns>
	private IEnumerator CoroutineGetMonsterLibrary( System.Action<ErrorCode> callback )
	{
		// Downloads the library in pages of 24 starting at index 1, then one short page for the
		// remainder. Example: 50 reported gives num 2 and max 48. Pages of 24 are requested at 1
		// and 25, then a page of 2 at 49, 50 in all. With 48 reported, num is 0 and the two full
		// pages cover it.
		_illustratedServerMonsters.Clear();

		GameHelper.Log("Get monster library request.");

		int num = (int)IllustratedServerMaxCount % 24;
		int max = (int)IllustratedServerMaxCount;
		if(num != 0)
		{
			max = max - num;
		}
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();
		int i = 1;
		for(; i < max;i=i+24)
		{
			_monsterLoaded = false;
			ClearServerError(false);
			RequestHelper.quickMonsterLibrary(this, i, 24);
			yield return StartCoroutine(CoroutineTimeOut(() => {
				return (!_monsterLoaded);
			}));
			// A failed page stops the loop, and the remainder page below is skipped because the
			// error is set.
			if(_serverError != ErrorCode.Error_None)
			{
				break;
			}
		}

		if(num != 0 && _serverError == ErrorCode.Error_None)
		{
			_monsterLoaded = false;
			ClearServerError(false);
			RequestHelper.quickMonsterLibrary(this, i, num);
			yield return StartCoroutine(CoroutineTimeOut(() => {
				return (!_monsterLoaded);
			}));
		}

		if(_serverError == ErrorCode.Error_None)
		{
			// IllustratedMaxCount becomes the number of entries actually received, which the
			// evolve coroutine compares with _illustratedMonsters.Count.
			IllustratedMaxCount = _illustratedServerMonsters.Count;
			_illustratedMonsters.Clear();

			Monster[]	list = _illustratedServerMonsters.ToArray();

			num = 0;

			for(i=0; i<IllustratedMaxCount; i++)
			{
				_illustratedMonsters.Add(list[i]);
			}

			PartyMemberUpdateFlag = true;
			SortUpdateFlag = true;
			SortIllustratedFlag = true;
			SortMonsters();

			// Page count is the filtered library size divided by 24, rounded up: 50 entries give
			// 2, plus 1 for the remainder, so 3 pages.
			IllustratedMaxPage = SortMonsterList.Count / 24;
			if(SortMonsterList.Count % 24 != 0)
			{
				IllustratedMaxPage++;
			}
			_serverLoaded = true;
		}

		callback( _serverError );
	}

	/// <summary>
	/// モンスター図鑑情報詳細を取得
	/// </summary>
	/// <returns>
	/// The monster library details coroutine.
	/// </returns>
	private IEnumerator CoroutineGetDetailsMonsterLibrary( System.Action<ErrorCode> callback )
	{
		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();

		_monsterLoaded = false;

		ClearServerError(false);
		// onGetMonsterLibrary stores the first returned entry in IllustratedDetailsMonster, and on
		// success that entry replaces DetailsMonster.
		RequestHelper.getMonsterLibrary(this, DetailsMonster.LibraryIndex, 1);
		yield return StartCoroutine(CoroutineTimeOut(() => {
			return (!_monsterLoaded);
		}));
		if(_serverError == ErrorCode.Error_None)
		{
			DetailsMonster = IllustratedDetailsMonster;
			_serverLoaded = true;
		}

		callback( _serverError );
	}

	/// <summary>
	/// パワーアップ前モンスター情報取得
	/// </summary>
	/// <returns>The monster growth power up coroutine.</returns>
	private IEnumerator CoroutineServerGetMonsterGrowthPw( System.Action<ErrorCode> callback )
	{
		// Step 0 clears the new marks when any monster has one, then re-sorts. Step 1 fetches
		// growth data for SelectMonster into a cleared MonsterGrowthList. With no SelectMonster
		// the growth request is skipped, but the load still counts as done.
		bool flag = false;
		foreach(Monster mon in Director.GameData.Monsters)
		{
			if(mon.IsNew == true)
			{
				flag = true;
				break;
			}
		}

		ClearServerError(true);
		_sceneBase.SetErrorCodeCrear();
		if(flag)
		{
			if(_loadStep == 0)
			{
				ClearServerError(false);
				// The entry method cleared _monsterLoaded for this wait; the growth request below
				// clears it again itself.
				RequestHelper.getMonsterListAndRsertNewFlag(this);
				yield return StartCoroutine(CoroutineTimeOut(() => {
					return (!_monsterLoaded);
				}));
				
				if(_serverError == ErrorCode.Error_None)
				{
					_loadStep = 1;
					SortMonsters();
				}
			}
			else
			{
				_loadStep = 1;
			}
		}
		else
		{
			_loadStep = 1;
		}

		if(SelectMonster != null && _loadStep == 1)
		{
			ClearServerError(false);
			_monsterLoaded = false;
			MonsterGrowthList.Clear();
			GameHelper.Log("Get monster growth request.");
			RequestHelper.getMonsterGrowth(this, SelectMonster);
			yield return StartCoroutine(CoroutineTimeOut(() => {
				return (!_monsterLoaded);
			}));
		}

		if(_serverError == ErrorCode.Error_None)
		{
			_serverLoaded = true;
		}

		callback( _serverError );
	}

	public bool MonsterEventOpenCheck(EventInfo info)
	{
		// Returns false for no event, or for one whose LastTime is before the server's current
		// time; otherwise true. Only the end time is compared.
		if(info == null)
		{
			return false;
		}
		
		if((info.LastTime - UniqueComponent<gv>.Instance.Now.ServerTime).TotalSeconds < 0)
		{
			return false;
		}
		
		return true;
	}

	//Select Monster Data Make Function
	public Monster GetMonsterAt(int index)
	{
		// Negative or too-large indexes give null instead of throwing.
		if(index >= 0 && index < _selectMonsters.Count)
			return _selectMonsters[index];

		return null;
	}

	//Select Num Object Sort Set Function
	public void PowerUpSelectNumObjSort(int index)
	{
		// After the selection at position index is removed, every remaining icon numbered above it
		// moves down by one and its badge is redrawn. Example: badges 1, 2 and 3 with 2 removed
		// leave 1 and 2. Icons must carry PowerUpMatSelSetIcon.
		foreach(GameObject obj in _selectNumObj)
		{
			PowerUpMatSelSetIcon mmbl = obj.GetComponent<PowerUpMatSelSetIcon>();

			if(index < mmbl.MonsterListId)
			{
				mmbl.MonsterListId --;
				SelectNumObjSortCommon(obj, mmbl.MonsterListId);
			}
		}
	}
	//Select Num Object Sort Set Function
	public void SellSelectNumObjSort(int index)
	{
		// Same renumbering for sell icons, which must carry SellMonsterSetIcon.
		foreach(GameObject obj in _selectNumObj)
		{
			SellMonsterSetIcon mmbl = obj.GetComponent<SellMonsterSetIcon>();

			if(index < mmbl.MonsterListId)
			{
				mmbl.MonsterListId --;
				SelectNumObjSortCommon(obj, mmbl.MonsterListId);
			}
		}
	}
	//Select Num Object Sort Set Function
	public void SkillUpSelectNumObjSort(int index)
	{
		// Same renumbering for skill up material icons, which must carry SkillUpMatSelSetIcon.
		foreach(GameObject obj in _selectNumObj)
		{
			SkillUpMatSelSetIcon mmbl = obj.GetComponent<SkillUpMatSelSetIcon>();

			if(index < mmbl.MonsterListId)
			{
				mmbl.MonsterListId --;
				SelectNumObjSortCommon(obj, mmbl.MonsterListId);
			}
		}
	}
	private void SelectNumObjSortCommon(GameObject obj, int list)
	{
		// The badge is the child named SelectNum. Numbers up to 10 use the sprite icon_select_
		// followed by the number, and larger numbers use icon_select_1. The widget is then resized
		// to that sprite's size in the atlas.
		GameObject numObj = obj.transform.FindChild("SelectNum").gameObject;
		UISprite sprite = numObj.GetComponent<UISprite>();
		UIWidget widget = sprite.GetComponent<UIWidget>();

		if(list > 10)
		{
			sprite.spriteName = "icon_select_1";
		}
		else
		{
			sprite.spriteName = "icon_select_" + list;
		}
		
		if(widget != null)
		{
			UISpriteData spriteData = sprite.atlas.GetSprite(sprite.spriteName);
			widget.width = spriteData.width;
			widget.height = spriteData.height;
		}
	}

	public bool PowerUpUseMonster(string id)
	{
		// Returns false when the id belongs to the selected base monster or sits in any slot of
		// any team; otherwise true.
		if(_selectMonster != null && _selectMonster.Id == id)
		{
			return false;
		}

		for(int i = 0; i < GameData.TeamMax; i ++)
		{
			for(int j = 0; j < GameData.TeamMonsterMax; j ++)
			{
				if(Director.GameData.GetTeamMonsterAt(i, j) == null)
				{
					continue;
				}

				if(Director.GameData.GetTeamMonsterAt(i, j).Id == id)
				{
					return false;
				}
			}
		}

		return true;
	}
	public bool UseMonsterMainParty(string id)
	{
		// Like PowerUpUseMonster, but only team 0 is checked; the braces just scope that single
		// pass.
		if(_selectMonster != null && _selectMonster.Id == id)
		{
			return false;
		}
		
		int i = 0;
		{	//メインパーティ以外
			for(int j = 0; j < GameData.TeamMonsterMax; j ++)
			{
				if(Director.GameData.GetTeamMonsterAt(i, j) == null)
				{
					continue;
				}
				
				if(Director.GameData.GetTeamMonsterAt(i, j).Id == id)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	public bool PartyUseMonster(string id, int party)
	{
		// Checks the selected base monster and the given party only.
		if(_selectMonster != null && _selectMonster.Id == id)
		{
			return false;
		}
		
		for(int j = 0; j < GameData.TeamMonsterMax; j ++)
		{
			if(Director.GameData.GetTeamMonsterAt(party, j) == null)
			{
				continue;
			}
			
			if(Director.GameData.GetTeamMonsterAt(party, j).Id == id)
			{
				return false;
			}
		}
		
		return true;
	}
	public int GetPartyUseMonsterSlotNo(string id, int party)
	{
		// Returns the slot holding the id in the given party, or -1 when none does; the selected
		// monster is not considered here.
		for(int j = 0; j < GameData.TeamMonsterMax; j ++)
		{
			if(Director.GameData.GetTeamMonsterAt(party, j) == null)
			{
				continue;
			}
			
			if(Director.GameData.GetTeamMonsterAt(party, j).Id == id)
			{
				return j;
			}
		}

		return -1;
	}

	public bool SkillUpBaseMonsterCheck(Monster monster)
	{
		// A monster can be a skill up base only while it is below its skill up cap and some other
		// monster in the current SortMonsterList shares its Element and Tribe. The answer
		// therefore depends on the active filters.
		if(monster.SkillUpCount >= monster.MaxSkillUpCount)
		{
			return false;
		}

		foreach(Monster mon in _sortMonsterList)
		{
			if(mon.Id == monster.Id)
			{
				continue;
			}

			if(mon.Element == monster.Element && mon.Tribe == monster.Tribe)
			{
				return true;
			}
		}

		return false;
	}
	public bool SkillUpMatMonsterCheck(Monster monster)
	{
		// Needs a selected base monster. A material qualifies when it is a different monster with
		// the same Element and Tribe.
		if(_selectMonster.Id == monster.Id)
		{
			return false;
		}
		
		if(_selectMonster.Element == monster.Element && _selectMonster.Tribe == monster.Tribe)
		{
			return true;
		}
		
		return false;
	}

	//以下、Add Param Culc
	public void SetMonsterHpAddParam(Monster select)
	{
		// Adds to GetHpUp the part of GetHpAdd that fits under the cap from GetMonsterHpAddMax.
		// Example: cap 7700, HpAddition 7600 and GetHpAdd 250 give 7700, which is not above 7850,
		// so 100 is added. With HpAddition already at 7700, nothing is added.
		long hpAddMonster = GetMonsterHpAddMax(select);
		
		if(hpAddMonster > select.HpAddition + GetHpAdd)
		{
			GetHpUp += GetHpAdd;
		}
		else
		{
			if(hpAddMonster > select.HpAddition)
			{
				GetHpUp += (hpAddMonster - select.HpAddition);
			}
		}
	}
	public void SetMonsterAtkAddParam(Monster select)
	{
		// Same capping for attack. Example: cap 2600, AttackAddition 2000 and GetAtkAdd 300 give
		// 2600, which is above 2300, so the full 300 is added to GetAtkUp.
		long atkAddMonster = GetMonsterAtkAddMax(select);
		
		if(atkAddMonster > select.AttackAddition + GetAtkAdd)
		{
			GetAtkUp += GetAtkAdd;
		}
		else
		{
			if(atkAddMonster > select.AttackAddition)
			{
				GetAtkUp += (atkAddMonster - select.AttackAddition);
			}
		}
	}

	public long GetMonsterHpAddMax(Monster monster)
	{
		// Cap is the rarity's per-cost value plus its revise value, times cost, rounded up.
		// Example: rarity 3 and cost 10 give (750 + 20) x 10 = 7700.
		return (long)System.Math.Ceiling((_monsterHpPlusParamTbl[monster.Rarity] + _monsterHpPlusReviseTbl[monster.Rarity]) * monster.Cost);
	}
	public long GetMonsterAtkAddMax(Monster monster)
	{
		// Same rule for attack. Example: rarity 3 and cost 10 give (250 + 10) x 10 = 2600.
		return (long)System.Math.Ceiling((_monsterAtkPlusParamTbl[monster.Rarity] + _monsterAtkPlusReviseTbl[monster.Rarity]) * monster.Cost);
	}
	public long GetMonsterSkillUpHpAddMax(Monster monster)
	{
		// Skill up caps depend on rarity only, with no cost factor: rarity 3 gives 150 HP.
		return (long)System.Math.Ceiling(_monsterSkillUpHpPlusTbl[monster.Rarity]);
	}
	public long GetMonsterSkillUpAtkAddMax(Monster monster)
	{
		// Rarity 3 gives an attack cap of 60; rarity 0 gives 0.
		return (long)System.Math.Ceiling(_monsterSkillUpAtkPlusTbl[monster.Rarity]);
	}

	public long GetMonsterNextLv()
	{
		// With no selected monster or no growth data, the result is 1.
		if(SelectMonster == null || MonsterGrowthList.Count <= 0)
		{
			return 1;
		}

		long level = 1;
		
		// Walks the growth entries in stored order. It takes each level whose required experience
		// is covered by current experience plus GetExpNum, and stops at the first one not covered
		// or once MaxLevel is reached. Example: entries for levels 2, 3 and 4 needing 100, 250 and
		// 450, with experience 200 and gain 100, give 300, so the result is level 3.
		foreach(MonsterGrowth grow in MonsterGrowthList)
		{
			if(level >= SelectMonster.MaxLevel)
			{
				break;
			}

			if(SelectMonster.Experience + GetExpNum >= grow.NeedExperience)
			{
				level = grow.Level;
			}
			else
			{
				break;
			}
		}
		
		return level;
	}
	public long GetMonsterNowStartExp(Monster monster)
	{
		// Returns the required experience of the first entry at or above the monster's level, or
		// of the last entry if none is; with an empty list it returns 0. Example: level 3 with
		// entries 2 (100) and 3 (250) gives 250.
		long startExp = 0;

		if (monster.Level <= 1)
		{
			return (startExp);	//開始
		}

		//各レベル終始値
		foreach(MonsterGrowth grow in MonsterGrowthList)
		{
			startExp = grow.NeedExperience;
			if (grow.Level >= monster.Level )
			{
				break;
			}
		}

		return (startExp);
	}

	public MonsterGrowth	GetMonsterLvUpData( long level )
	{
		// Returns the growth entry for exactly that level, or null when the list is empty or has
		// no such level.
		if ( MonsterGrowthList.Count <= 0 ) {
			return ( null );
		}

		foreach(MonsterGrowth grow in MonsterGrowthList)
		{
			if (grow.Level == level )
			{
				return ( grow );
			}
		}

		return ( null );
	}


	//Se Play Function
	public void SePlay(string se)
	{
		// A null name plays nothing.
		if(se == null)
		{
			return;
		}

		Director.SoundManager.Play(se, 1.0f);
	}

	//Sort Param Set Function
	public void SortSelectAllCheck()
	{
		//全て選択フラグチェック
		bool elementallFlag = true;
		bool tapallFlag = true;
		
		// Decides whether every element and tap filter of the active group is on and stores the
		// answer in that group's select-all flag; one false entry in either list clears it.
		// Library mode checks the library lists instead.
		if(_sortIllustratedFlag == true)
		{
			foreach(bool selectTap in _illSortElementFlag)
			{
				if(selectTap == false)
				{
					elementallFlag = false;
					break;
				}
			}
			foreach(bool selectType in _illSortTapFlag)
			{
				if(selectType == false)
				{
					elementallFlag = false;
					break;
				}
			}
			
			if(elementallFlag == true && tapallFlag == true)
			{
				_illSortSelectAllFlag = true;
			}
			else
			{
				_illSortSelectAllFlag = false;
			}
		}
		else
		{
			// Starts from the PartySel lists, which PartySel keeps because it has no case in this
			// switch.
			List<bool>	sortElementFlag = _sortElementFlag;
			List<bool>	sortTapFlag = _sortTapFlag;
			switch(_sortPlace)
			{
			case SortPlaceMode.PowerUpBase:
				sortElementFlag = _sortPwBaElementFlag;
				sortTapFlag = _sortPwBaTapFlag;
				break;
			case SortPlaceMode.PowerUpMat:
				sortElementFlag = _sortPwMaElementFlag;
				sortTapFlag = _sortPwMaTapFlag;
				break;
			case SortPlaceMode.EvolveBase:
				sortElementFlag = _sortEvBaElementFlag;
				sortTapFlag = _sortEvBaTapFlag;
				break;
			case SortPlaceMode.SkillUpBase:
				sortElementFlag = _sortSkBaElementFlag;
				sortTapFlag = _sortSkBaTapFlag;
				break;
			case SortPlaceMode.SkillUpMat:
				sortElementFlag = _sortSkMaElementFlag;
				sortTapFlag = _sortSkMaTapFlag;
				break;
			case SortPlaceMode.Sell:
				sortElementFlag = _sortSellElementFlag;
				sortTapFlag = _sortSellTapFlag;
				break;
			case SortPlaceMode.MonsterList:
				sortElementFlag = _sortMoLiElementFlag;
				sortTapFlag = _sortMoLiTapFlag;
				break;
			}
			foreach(bool selectTap in sortElementFlag)
			{
				if(selectTap == false)
				{
					elementallFlag = false;
					break;
				}
			}
			foreach(bool selectType in sortTapFlag)
			{
				if(selectType == false)
				{
					elementallFlag = false;
					break;
				}
			}
			switch(_sortPlace)
			{
			case SortPlaceMode.PartySel:
				if(elementallFlag == true && tapallFlag == true)
				{
					_sortSelectAllFlag = true;
				}
				else
				{
					_sortSelectAllFlag = false;
				}
				break;
			case SortPlaceMode.PowerUpBase:
				if(elementallFlag == true && tapallFlag == true)
				{
					_sortPwBaSelectAllFlag = true;
				}
				else
				{
					_sortPwBaSelectAllFlag = false;
				}
				break;
			case SortPlaceMode.PowerUpMat:
				if(elementallFlag == true && tapallFlag == true)
				{
					_sortPwMaSelectAllFlag = true;
				}
				else
				{
					_sortPwMaSelectAllFlag = false;
				}
				break;
			case SortPlaceMode.EvolveBase:
				if(elementallFlag == true && tapallFlag == true)
				{
					_sortEvBaSelectAllFlag = true;
				}
				else
				{
					_sortEvBaSelectAllFlag = false;
				}
				break;
			case SortPlaceMode.SkillUpBase:
				if(elementallFlag == true && tapallFlag == true)
				{
					_sortSkBaSelectAllFlag = true;
				}
				else
				{
					_sortSkBaSelectAllFlag = false;
				}
				break;
			case SortPlaceMode.SkillUpMat:
				if(elementallFlag == true && tapallFlag == true)
				{
					_sortSkMaSelectAllFlag = true;
				}
				else
				{
					_sortSkMaSelectAllFlag = false;
				}
				break;
			case SortPlaceMode.Sell:
				if(elementallFlag == true && tapallFlag == true)
				{
					_sortSellSelectAllFlag = true;
				}
				else
				{
					_sortSellSelectAllFlag = false;
				}
				break;
			case SortPlaceMode.MonsterList:
				if(elementallFlag == true && tapallFlag == true)
				{
					_sortMoLiSelectAllFlag = true;
				}
				else
				{
					_sortMoLiSelectAllFlag = false;
				}
				break;
			}
		}
	}
	public void SortSelectAll()
	{
		// Turns every filter on by refilling the active lists in place with 5 element entries and
		// 9 tap entries. The list objects stay the same, so references returned by the Get...
		// methods remain valid.
		if(_sortIllustratedFlag == true)
		{
			_illSortElementFlag.Clear();
			_illSortTapFlag.Clear();
			
			for(int i = 0; i < 5; ++i)
			{
				bool element = true;
				_illSortElementFlag.Add(element);
			}
			
			for(int i = 0; i < 9; ++i)
			{
				bool tap = true;
				_illSortTapFlag.Add(tap);
			}
		}
		else
		{
			List<bool>	sortElementFlag = _sortElementFlag;
			List<bool>	sortTapFlag = _sortTapFlag;
			switch(_sortPlace)
			{
			case SortPlaceMode.PowerUpBase:
				sortElementFlag = _sortPwBaElementFlag;
				sortTapFlag = _sortPwBaTapFlag;
				break;
			case SortPlaceMode.PowerUpMat:
				sortElementFlag = _sortPwMaElementFlag;
				sortTapFlag = _sortPwMaTapFlag;
				break;
			case SortPlaceMode.EvolveBase:
				sortElementFlag = _sortEvBaElementFlag;
				sortTapFlag = _sortEvBaTapFlag;
				break;
			case SortPlaceMode.SkillUpBase:
				sortElementFlag = _sortSkBaElementFlag;
				sortTapFlag = _sortSkBaTapFlag;
				break;
			case SortPlaceMode.SkillUpMat:
				sortElementFlag = _sortSkMaElementFlag;
				sortTapFlag = _sortSkMaTapFlag;
				break;
			case SortPlaceMode.Sell:
				sortElementFlag = _sortSellElementFlag;
				sortTapFlag = _sortSellTapFlag;
				break;
			case SortPlaceMode.MonsterList:
				sortElementFlag = _sortMoLiElementFlag;
				sortTapFlag = _sortMoLiTapFlag;
				break;
			}
			sortElementFlag.Clear();
			sortTapFlag.Clear();
			
			for(int i = 0; i < 5; ++i)
			{
				bool element = true;
				sortElementFlag.Add(element);
			}
			
			for(int i = 0; i < 9; ++i)
			{
				bool tap = true;
				sortTapFlag.Add(tap);
			}
		}
	}

	private void SortParamInit()
	{
		//Sort Param Init

		//全て選択はON
		_sortSelectAllFlag = true;
		//Order
		_sortOrderFlag = false;
		// Every place starts with select-all on, order false (larger values first) and key GET.
		// The library starts with order true and key ILL_NUMBER, and the dummy group with order
		// true and key GET.
		_sortFlagId = (int)SORT_MODE.GET;
		_sortElementFlag.Clear();
		_sortTapFlag.Clear();

		//全て選択はON
		_sortPwBaSelectAllFlag = true;
		//Order
		_sortPwBaOrderFlag = false;
		_sortPwBaElementFlag.Clear();
		_sortPwBaTapFlag.Clear();
		_sortPwBaFlagId = (int)SORT_MODE.GET;
		//全て選択はON
		_sortPwMaSelectAllFlag = true;
		//Order
		_sortPwMaOrderFlag = false;
		_sortPwMaElementFlag.Clear();
		_sortPwMaTapFlag.Clear();
		_sortPwMaFlagId = (int)SORT_MODE.GET;

		//全て選択はON
		_sortEvBaSelectAllFlag = true;
		//Order
		_sortEvBaOrderFlag = false;
		_sortEvBaElementFlag.Clear();
		_sortEvBaTapFlag.Clear();
		_sortEvBaFlagId = (int)SORT_MODE.GET;

		//全て選択はON
		_sortSkBaSelectAllFlag = true;
		//Order
		_sortSkBaOrderFlag = false;
		_sortSkBaElementFlag.Clear();
		_sortSkBaTapFlag.Clear();
		_sortSkBaFlagId = (int)SORT_MODE.GET;
		//全て選択はON
		_sortSkMaSelectAllFlag = true;
		//Order
		_sortSkMaOrderFlag = false;
		_sortSkMaElementFlag.Clear();
		_sortSkMaTapFlag.Clear();
		_sortSkMaFlagId = (int)SORT_MODE.GET;

		//全て選択はON
		_sortSellSelectAllFlag = true;
		//Order
		_sortSellOrderFlag = false;
		_sortSellElementFlag.Clear();
		_sortSellTapFlag.Clear();
		_sortSellFlagId = (int)SORT_MODE.GET;

		//全て選択はON
		_sortMoLiSelectAllFlag = true;
		//Order
		_sortMoLiOrderFlag = false;
		_sortMoLiElementFlag.Clear();
		_sortMoLiTapFlag.Clear();
		_sortMoLiFlagId = (int)SORT_MODE.GET;

		//全て選択はON
		_illSortSelectAllFlag = _illSortOrderFlag = true;
		_illSortFlagId = (int)SORT_MODE.ILL_NUMBER;
		_illSortElementFlag.Clear();
		_illSortTapFlag.Clear();

		_sortSelectAllFlagDummy = _sortOrderFlagDummy = true;
		_sortFlagIdDummy = (int)SORT_MODE.GET;
		_sortElementFlagDummy.Clear();
		_sortTapFlagDummy.Clear();

		//全て選択はON
		for(int i = 0; i < 5; ++i)
		{
			// Each list gets 5 element entries and 9 tap entries, the sizes SortMonsters indexes
			// by Element - 1 and TapSkillId - 1.
			bool allSelect = true;
			_sortElementFlag.Add(allSelect);
			_illSortElementFlag.Add(allSelect);
			_sortElementFlagDummy.Add(allSelect);

			_sortPwBaElementFlag.Add(allSelect);
			_sortPwMaElementFlag.Add(allSelect);
			_sortEvBaElementFlag.Add(allSelect);
			_sortSkBaElementFlag.Add(allSelect);
			_sortSkMaElementFlag.Add(allSelect);
			_sortSellElementFlag.Add(allSelect);
			_sortMoLiElementFlag.Add(allSelect);
		}

		for(int i = 0; i < 9; ++i)
		{
			bool allSelect = true;
			_sortTapFlag.Add(allSelect);
			_illSortTapFlag.Add(allSelect);
			_sortTapFlagDummy.Add(allSelect);

			_sortPwBaTapFlag.Add(allSelect);
			_sortPwMaTapFlag.Add(allSelect);
			_sortEvBaTapFlag.Add(allSelect);
			_sortSkBaTapFlag.Add(allSelect);
			_sortSkMaTapFlag.Add(allSelect);
			_sortSellTapFlag.Add(allSelect);
			_sortMoLiTapFlag.Add(allSelect);
		}

		// Ends with a first sort under these defaults.
		SortMonsters();
	}

	public void SortMonsters()
	{
		// Builds SortMonsterList in two passes. It first filters by the active element and tap
		// flags, then runs a selection sort that repeatedly takes the best remaining monster by
		// the active key and appends it. Example with key LEVEL and order false: levels 5, 9 and 7
		// come out as 9, 7, 5.
		_sortMonsterList.Clear();
		if(_sortIllustratedFlag == true)
		{
			//全抽出
			foreach(Monster monster in _illustratedMonsters)
			{
				// Element must be 1 to 5 to index the 5-entry list. A TapSkillId outside 1 to 9
				// passes the tap filter, but it must still parse as an integer.
				if(_illSortElementFlag[(int)monster.Element - 1] == false)
				{
					continue;
				}
				
				if((int.Parse(monster.TapSkillId) >= 1) && (int.Parse(monster.TapSkillId) <= 9))
				{
					if(_illSortTapFlag[int.Parse(monster.TapSkillId) - 1] == false)
					{
						continue;
					}
				}
				
				_sortMonsterList.Add(monster);
			}
		}
		else
		{
			bool element = true;
			bool tap = true;

			//全抽出
			foreach(Monster monster in Director.GameData.Monsters)
			{
				switch(_sortPlace)
				{
				case SortPlaceMode.PartySel:
					// Element must be 1 to 5 and TapSkillId must parse. The element list (5 entries)
					// is indexed directly; a tap skill id outside 1 to 9 has no slot in the tap list
					// (9 entries) and reads false, which the range check further down then ignores.
					element = _sortElementFlag[(int)monster.Element - 1];
					tap = _sortTapFlag.ElementAtOrDefault(int.Parse(monster.TapSkillId) - 1);
					break;
				case SortPlaceMode.PowerUpBase:
					element = _sortPwBaElementFlag[(int)monster.Element - 1];
					tap = _sortPwBaTapFlag.ElementAtOrDefault(int.Parse(monster.TapSkillId) - 1);
					break;
				case SortPlaceMode.PowerUpMat:
					element = _sortPwMaElementFlag[(int)monster.Element - 1];
					tap = _sortPwMaTapFlag.ElementAtOrDefault(int.Parse(monster.TapSkillId) - 1);
					break;
				case SortPlaceMode.EvolveBase:
					element = _sortEvBaElementFlag[(int)monster.Element - 1];
					tap = _sortEvBaTapFlag.ElementAtOrDefault(int.Parse(monster.TapSkillId) - 1);
					break;
				case SortPlaceMode.SkillUpBase:
					element = _sortSkBaElementFlag[(int)monster.Element - 1];
					tap = _sortSkBaTapFlag.ElementAtOrDefault(int.Parse(monster.TapSkillId) - 1);
					break;
				case SortPlaceMode.SkillUpMat:
					element = _sortSkMaElementFlag[(int)monster.Element - 1];
					tap = _sortSkMaTapFlag.ElementAtOrDefault(int.Parse(monster.TapSkillId) - 1);
					break;
				case SortPlaceMode.Sell:
					element = _sortSellElementFlag[(int)monster.Element - 1];
					tap = _sortSellTapFlag.ElementAtOrDefault(int.Parse(monster.TapSkillId) - 1);
					break;
				case SortPlaceMode.MonsterList:
					element = _sortMoLiElementFlag[(int)monster.Element - 1];
					tap = _sortMoLiTapFlag.ElementAtOrDefault(int.Parse(monster.TapSkillId) - 1);
					break;
				}
				if(element == false)
				{
					continue;
				}
				
				if((int.Parse(monster.TapSkillId) >= 1) && (int.Parse(monster.TapSkillId) <= 9))
				{
					if(tap == false)
					{
						continue;
					}
				}
				
				_sortMonsterList.Add(monster);
			}
		}

		// An empty filter result leaves SortMonsterList empty and skips the ordering pass.
		if(_sortMonsterList.Count == 0)
		{
			return;
		}
		
		// The filtered monsters are moved into a work list, and SortMonsterList is refilled from
		// it in sorted order.
		Monster[]	inputMonsters = _sortMonsterList.ToArray();
		List<Monster> list = new List<Monster>();
		list.AddRange(inputMonsters);
		_sortMonsterList.Clear();

		int flag = 0;
		
		// Both branches read GetSortFlagId. The library branch ignores it and switches on
		// _illSortFlagId instead.
		if(_sortIllustratedFlag == true)
		{
			flag = GetSortFlagId();
		}
		else
		{
			flag = GetSortFlagId();
		}
		
		while(list.Count > 0)
		{
			// Each pass starts from the first remaining monster and lets the comparator replace it
			// with any better one. Every pass is a full scan, so n monsters take about n squared
			// comparisons.
			Monster orderMonster = list[0];
			
			//全抽出
			foreach(Monster monster in list)
			{
				if(_sortIllustratedFlag == true)
				{
					// Entries with the candidate's LibraryIndex are skipped in library mode;
					// otherwise entries with the candidate's Id are skipped.
					if(monster.LibraryIndex == orderMonster.LibraryIndex)
					{
						continue;
					}
					
					// The labels GET to RARE have the values of ILL_NUMBER to ILL_COST, so this
					// picks library number, tribe, element, rarity, type or cost.
					switch((SORT_MODE)_illSortFlagId)
					{
					case SORT_MODE.GET:
						orderMonster = SortMonstersIllNumber(orderMonster, monster);
						break;
					case SORT_MODE.LEVEL:
						orderMonster = SortMonstersIllTribe(orderMonster, monster);
						break;
					case SORT_MODE.ATK:
						orderMonster = SortMonstersIllElement(orderMonster, monster);
						break;
					case SORT_MODE.HP:
						orderMonster = SortMonstersIllRare(orderMonster, monster);
						break;
					case SORT_MODE.ELEMENT:
						orderMonster = SortMonstersIllType(orderMonster, monster);
						break;
					case SORT_MODE.RARE:
						orderMonster = SortMonstersIllCost(orderMonster, monster);
						break;
					}
				}
				else
				{
					if(monster.Id == orderMonster.Id)
					{
						continue;
					}
					
					switch((SORT_MODE)flag)
					{
					case SORT_MODE.GET:
						orderMonster = SortMonstersGet(orderMonster, monster);
						break;
					case SORT_MODE.LEVEL:
						orderMonster = SortMonstersLevel(orderMonster, monster);
						break;
					case SORT_MODE.ATK:
						orderMonster = SortMonstersAtk(orderMonster, monster);
						break;
					case SORT_MODE.HP:
						orderMonster = SortMonstersHp(orderMonster, monster);
						break;
					case SORT_MODE.ELEMENT:
						orderMonster = SortMonstersElement(orderMonster, monster);
						break;
					case SORT_MODE.RARE:
						orderMonster = SortMonstersRare(orderMonster, monster);
						break;
					case SORT_MODE.TYPE:
						orderMonster = SortMonstersType(orderMonster, monster);
						break;
					case SORT_MODE.COST:
						orderMonster = SortMonstersCost(orderMonster, monster);
						break;
					}
				}
			}
			
			_sortMonsterList.Add(orderMonster);
			// Remove takes out the chosen object, so the loop ends once every monster has been
			// appended.
			list.Remove(orderMonster);
		}
	}

	/// <summary>
	/// Sorts the order flag.
	/// </summary>
	/// <returns>The order flag.</returns>
	public bool GetSortOrderFlag()
	{
		// PartySel falls to the default branch and returns the unprefixed order flag; the
		// comparators call this on every comparison.
		switch(_sortPlace)
		{
		case SortPlaceMode.PowerUpBase:
			return _sortPwBaOrderFlag;
		case SortPlaceMode.PowerUpMat:
			return _sortPwMaOrderFlag;
		case SortPlaceMode.EvolveBase:
			return _sortEvBaOrderFlag;
		case SortPlaceMode.SkillUpBase:
			return _sortSkBaOrderFlag;
		case SortPlaceMode.SkillUpMat:
			return _sortSkMaOrderFlag;
		case SortPlaceMode.Sell:
			return _sortSellOrderFlag;
		case SortPlaceMode.MonsterList:
			return _sortMoLiOrderFlag;
		default:
			return _sortOrderFlag;
		}
	}
	public void SetSortOrderFlag(bool flag)
	{
		// Writes the order flag of the active place only; the library settings are not touched.
		switch(_sortPlace)
		{
		case SortPlaceMode.PartySel:
			_sortOrderFlag = flag;
			break;
		case SortPlaceMode.PowerUpBase:
			_sortPwBaOrderFlag = flag;
			break;
		case SortPlaceMode.PowerUpMat:
			_sortPwMaOrderFlag = flag;
			break;
		case SortPlaceMode.EvolveBase:
			_sortEvBaOrderFlag = flag;
			break;
		case SortPlaceMode.SkillUpBase:
			_sortSkBaOrderFlag = flag;
			break;
		case SortPlaceMode.SkillUpMat:
			_sortSkMaOrderFlag = flag;
			break;
		case SortPlaceMode.Sell:
			_sortSellOrderFlag = flag;
			break;
		case SortPlaceMode.MonsterList:
			_sortMoLiOrderFlag = flag;
			break;
		}
	}
	/// <summary>
	/// Sorts the select all flag.
	/// </summary>
	/// <returns>The select all flag.</returns>
	public bool GetSortSelectAllFlag()
	{
		switch(_sortPlace)
		{
		case SortPlaceMode.PowerUpBase:
			return _sortPwBaSelectAllFlag;
		case SortPlaceMode.PowerUpMat:
			return _sortPwMaSelectAllFlag;
		case SortPlaceMode.EvolveBase:
			return _sortEvBaSelectAllFlag;
		case SortPlaceMode.SkillUpBase:
			return _sortSkBaSelectAllFlag;
		case SortPlaceMode.SkillUpMat:
			return _sortSkMaSelectAllFlag;
		case SortPlaceMode.Sell:
			return _sortSellSelectAllFlag;
		case SortPlaceMode.MonsterList:
			return _sortMoLiSelectAllFlag;
		default:
			return _sortSelectAllFlag;
		}
	}

	/// <summary>
	/// Sorts the flag identifier.
	/// </summary>
	/// <returns>The flag identifier.</returns>
	public int GetSortFlagId()
	{
		// Gives the active place's key; SortMonsters reads it for owned monsters.
		switch(_sortPlace)
		{
		case SortPlaceMode.PowerUpBase:
			return _sortPwBaFlagId;
		case SortPlaceMode.PowerUpMat:
			return _sortPwMaFlagId;
		case SortPlaceMode.EvolveBase:
			return _sortEvBaFlagId;
		case SortPlaceMode.SkillUpBase:
			return _sortSkBaFlagId;
		case SortPlaceMode.SkillUpMat:
			return _sortSkMaFlagId;
		case SortPlaceMode.Sell:
			return _sortSellFlagId;
		case SortPlaceMode.MonsterList:
			return _sortMoLiFlagId;
		default:
			return _sortFlagId;
		}
	}
	public void SetSortFlagId(int id)
	{
		switch(_sortPlace)
		{
		case SortPlaceMode.PartySel:
			_sortFlagId = id;
			break;
		case SortPlaceMode.PowerUpBase:
			_sortPwBaFlagId = id;
			break;
		case SortPlaceMode.PowerUpMat:
			_sortPwMaFlagId = id;
			break;
		case SortPlaceMode.EvolveBase:
			_sortEvBaFlagId = id;
			break;
		case SortPlaceMode.SkillUpBase:
			_sortSkBaFlagId = id;
			break;
		case SortPlaceMode.SkillUpMat:
			_sortSkMaFlagId = id;
			break;
		case SortPlaceMode.Sell:
			_sortSellFlagId = id;
			break;
		case SortPlaceMode.MonsterList:
			_sortMoLiFlagId = id;
			break;
		}
	}

	/// <summary>
	/// Sorts the element flag list.
	/// </summary>
	/// <returns>The element flag list.</returns>
	public List<bool>	GetSortElementFlagList()
	{
		switch(_sortPlace)
		{
		case SortPlaceMode.PowerUpBase:
			return _sortPwBaElementFlag;
		case SortPlaceMode.PowerUpMat:
			return _sortPwMaElementFlag;
		case SortPlaceMode.EvolveBase:
			return _sortEvBaElementFlag;
		case SortPlaceMode.SkillUpBase:
			return _sortSkBaElementFlag;
		case SortPlaceMode.SkillUpMat:
			return _sortSkMaElementFlag;
		case SortPlaceMode.Sell:
			return _sortSellElementFlag;
		case SortPlaceMode.MonsterList:
			return _sortMoLiElementFlag;
		default:
			return _sortElementFlag;
		}
	}
	public void SetSortElementFlagList(int id)
	{
		// Toggles element filter id (0 to 4) of the active place; an id outside the list throws.
		switch(_sortPlace)
		{
		case SortPlaceMode.PartySel:
			_sortElementFlag[id] = !_sortElementFlag[id];
			break;
		case SortPlaceMode.PowerUpBase:
			_sortPwBaElementFlag[id] = !_sortPwBaElementFlag[id];
			break;
		case SortPlaceMode.PowerUpMat:
			_sortPwMaElementFlag[id] = !_sortPwMaElementFlag[id];
			break;
		case SortPlaceMode.EvolveBase:
			_sortEvBaElementFlag[id] = !_sortEvBaElementFlag[id];
			break;
		case SortPlaceMode.SkillUpBase:
			_sortSkBaElementFlag[id] = !_sortSkBaElementFlag[id];
			break;
		case SortPlaceMode.SkillUpMat:
			_sortSkMaElementFlag[id] = !_sortSkMaElementFlag[id];
			break;
		case SortPlaceMode.Sell:
			_sortSellElementFlag[id] = !_sortSellElementFlag[id];
			break;
		case SortPlaceMode.MonsterList:
			_sortMoLiElementFlag[id] = !_sortMoLiElementFlag[id];
			break;
		}
	}
	public List<bool>	GetSortTapFlagList()
	{
		switch(_sortPlace)
		{
		case SortPlaceMode.PowerUpBase:
			return _sortPwBaTapFlag;
		case SortPlaceMode.PowerUpMat:
			return _sortPwMaTapFlag;
		case SortPlaceMode.EvolveBase:
			return _sortEvBaTapFlag;
		case SortPlaceMode.SkillUpBase:
			return _sortSkBaTapFlag;
		case SortPlaceMode.SkillUpMat:
			return _sortSkMaTapFlag;
		case SortPlaceMode.Sell:
			return _sortSellTapFlag;
		case SortPlaceMode.MonsterList:
			return _sortMoLiTapFlag;
		default:
			return _sortTapFlag;
		}
	}
	public void SetSortTapFlagList(int id)
	{
		// Toggles tap filter id (0 to 8) of the active place; an id outside the list throws.
		switch(_sortPlace)
		{
		case SortPlaceMode.PartySel:
			_sortTapFlag[id] = !_sortTapFlag[id];
			break;
		case SortPlaceMode.PowerUpBase:
			_sortPwBaTapFlag[id] = !_sortPwBaTapFlag[id];
			break;
		case SortPlaceMode.PowerUpMat:
			_sortPwMaTapFlag[id] = !_sortPwMaTapFlag[id];
			break;
		case SortPlaceMode.EvolveBase:
			_sortEvBaTapFlag[id] = !_sortEvBaTapFlag[id];
			break;
		case SortPlaceMode.SkillUpBase:
			_sortSkBaTapFlag[id] = !_sortSkBaTapFlag[id];
			break;
		case SortPlaceMode.SkillUpMat:
			_sortSkMaTapFlag[id] = !_sortSkMaTapFlag[id];
			break;
		case SortPlaceMode.Sell:
			_sortSellTapFlag[id] = !_sortSellTapFlag[id];
			break;
		case SortPlaceMode.MonsterList:
			_sortMoLiTapFlag[id] = !_sortMoLiTapFlag[id];
			break;
		}
	}

	public void SetSortDummyToData()
	{
		// Copies the active place's select-all flag, order flag, key and filter lists into the
		// dummy group. PartySel keeps the unprefixed values assigned before the switch. The dummy
		// lists need at least 5 and 9 entries, which SortParamInit gives them.
		List<bool>	sortElementFlag = _sortElementFlag;
		List<bool>	sortTapFlag = _sortTapFlag;
		SortSelectAllFlagDummy = SortSelectAllFlag;
		SortOrderFlagDummy = SortOrderFlag;
		SortFlagIdDummy = SortFlagId;

		switch(_sortPlace)
		{
		case SortPlaceMode.PowerUpBase:
			SortSelectAllFlagDummy = SortPwBaSelectAllFlag;
			SortOrderFlagDummy = SortPwBaOrderFlag;
			SortFlagIdDummy = SortPwBaFlagId;
			sortElementFlag = _sortPwBaElementFlag;
			sortTapFlag = _sortPwBaTapFlag;
			break;
		case SortPlaceMode.PowerUpMat:
			SortSelectAllFlagDummy = SortPwMaSelectAllFlag;
			SortOrderFlagDummy = SortPwMaOrderFlag;
			SortFlagIdDummy = SortPwMaFlagId;
			sortElementFlag = _sortPwMaElementFlag;
			sortTapFlag = _sortPwMaTapFlag;
			break;
		case SortPlaceMode.EvolveBase:
			SortSelectAllFlagDummy = SortEvBaSelectAllFlag;
			SortOrderFlagDummy = SortEvBaOrderFlag;
			SortFlagIdDummy = SortEvBaFlagId;
			sortElementFlag = _sortEvBaElementFlag;
			sortTapFlag = _sortEvBaTapFlag;
			break;
		case SortPlaceMode.SkillUpBase:
			SortSelectAllFlagDummy = SortSkBaSelectAllFlag;
			SortOrderFlagDummy = SortSkBaOrderFlag;
			SortFlagIdDummy = SortSkBaFlagId;
			sortElementFlag = _sortSkBaElementFlag;
			sortTapFlag = _sortSkBaTapFlag;
			break;
		case SortPlaceMode.SkillUpMat:
			SortSelectAllFlagDummy = SortSkMaSelectAllFlag;
			SortOrderFlagDummy = SortSkMaOrderFlag;
			SortFlagIdDummy = SortSkMaFlagId;
			sortElementFlag = _sortSkMaElementFlag;
			sortTapFlag = _sortSkMaTapFlag;
			break;
		case SortPlaceMode.Sell:
			SortSelectAllFlagDummy = SortSellSelectAllFlag;
			SortOrderFlagDummy = SortSellOrderFlag;
			SortFlagIdDummy = SortSellFlagId;
			sortElementFlag = _sortSellElementFlag;
			sortTapFlag = _sortSellTapFlag;
			break;
		case SortPlaceMode.MonsterList:
			SortSelectAllFlagDummy = SortMoLiSelectAllFlag;
			SortOrderFlagDummy = SortMoLiOrderFlag;
			SortFlagIdDummy = SortMoLiFlagId;
			sortElementFlag = _sortMoLiElementFlag;
			sortTapFlag = _sortMoLiTapFlag;
			break;
		}

		int i = 0;
		foreach(bool select in sortElementFlag)
		{
			SortElementFlagDummy[i] = select;
			i++;
		}
		i = 0;
		foreach(bool select in sortTapFlag)
		{
			SortTapFlagDummy[i] = select;
			i++;
		}
	}

	public void SetSortDataToDummy()
	{
		// Reverse copy: writes the dummy group back into the active place's fields and copies the
		// dummy lists into its filter lists, entry by entry.
		List<bool>	sortElementFlag = _sortElementFlag;
		List<bool>	sortTapFlag = _sortTapFlag;

		switch(_sortPlace)
		{
		case SortPlaceMode.PartySel:
			sortElementFlag = _sortElementFlag;
			sortTapFlag = _sortTapFlag;
			SortSelectAllFlag = SortSelectAllFlagDummy;
			SortOrderFlag = SortOrderFlagDummy;
			SortFlagId = SortFlagIdDummy;
			break;
		case SortPlaceMode.PowerUpBase:
			SortPwBaSelectAllFlag = SortSelectAllFlagDummy;
			SortPwBaOrderFlag = SortOrderFlagDummy;
			SortPwBaFlagId = SortFlagIdDummy;
			sortElementFlag = _sortPwBaElementFlag;
			sortTapFlag = _sortPwBaTapFlag;
			break;
		case SortPlaceMode.PowerUpMat:
			SortPwMaSelectAllFlag = SortSelectAllFlagDummy;
			SortPwMaOrderFlag = SortOrderFlagDummy;
			SortPwMaFlagId = SortFlagIdDummy;
			sortElementFlag = _sortPwMaElementFlag;
			sortTapFlag = _sortPwMaTapFlag;
			break;
		case SortPlaceMode.EvolveBase:
			SortEvBaSelectAllFlag = SortSelectAllFlagDummy;
			SortEvBaOrderFlag = SortOrderFlagDummy;
			SortEvBaFlagId = SortFlagIdDummy;
			sortElementFlag = _sortEvBaElementFlag;
			sortTapFlag = _sortEvBaTapFlag;
			break;
		case SortPlaceMode.SkillUpBase:
			SortSkBaSelectAllFlag = SortSelectAllFlagDummy;
			SortSkBaOrderFlag = SortOrderFlagDummy;
			SortSkBaFlagId = SortFlagIdDummy;
			sortElementFlag = _sortSkBaElementFlag;
			sortTapFlag = _sortSkBaTapFlag;
			break;
		case SortPlaceMode.SkillUpMat:
			SortSkMaSelectAllFlag = SortSelectAllFlagDummy;
			SortSkMaOrderFlag = SortOrderFlagDummy;
			SortSkMaFlagId = SortFlagIdDummy;
			sortElementFlag = _sortSkMaElementFlag;
			sortTapFlag = _sortSkMaTapFlag;
			break;
		case SortPlaceMode.Sell:
			SortSellSelectAllFlag = SortSelectAllFlagDummy;
			SortSellOrderFlag = SortOrderFlagDummy;
			SortSellFlagId = SortFlagIdDummy;
			sortElementFlag = _sortSellElementFlag;
			sortTapFlag = _sortSellTapFlag;
			break;
		case SortPlaceMode.MonsterList:
			SortMoLiSelectAllFlag = SortSelectAllFlagDummy;
			SortMoLiOrderFlag = SortOrderFlagDummy;
			SortMoLiFlagId = SortFlagIdDummy;
			sortElementFlag = _sortMoLiElementFlag;
			sortTapFlag = _sortMoLiTapFlag;
			break;
		}

		int i = 0;
		foreach(bool select in SortElementFlagDummy)
		{
			sortElementFlag[i] = select;
			i++;
		}
		i = 0;
		foreach(bool select in SortTapFlagDummy)
		{
			sortTapFlag[i] = select;
			i++;
		}
	}

	//Sort Param
	private Monster SortMonstersGet(Monster monster, Monster obj)
	{
		// Compares Ids as 64-bit numbers: order true keeps the smaller and false the larger, and
		// Ids must parse as long. Example: Ids 12 and 7 with order false keep 12. The other
		// owned-monster comparators use it to break ties.
		if(GetSortOrderFlag() == true)
		{
			if(long.Parse(obj.Id) < long.Parse(monster.Id))
			{
				monster = obj;
			}
		}
		else
		{
			if(long.Parse(obj.Id) > long.Parse(monster.Id))
			{
				monster = obj;
			}
		}
		return monster;
	}

	private Monster SortMonstersLevel(Monster monster, Monster obj)
	{
		// Returns whichever of the two should come first: order true prefers the lower value,
		// false the higher, and equal values fall back to SortMonstersGet. Example: levels 8 and 8
		// with Ids 3 and 5 under order true keep Id 3.
		if(GetSortOrderFlag() == true)
		{
			if(obj.Level < monster.Level)
			{
				monster = obj;
			}
			else if(obj.Level == monster.Level)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		else
		{
			if(obj.Level > monster.Level)
			{
				monster = obj;
			}
			else if(obj.Level == monster.Level)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		return monster;
	}

	private Monster SortMonstersAtk(Monster monster, Monster obj)
	{
		// Compares base plus added attack. Example: 100 + 40 against 120 + 10 under order false
		// keeps the first, since 140 beats 130.
		if(GetSortOrderFlag() == true)
		{
			if(obj.Attack + obj.AttackAddition < monster.Attack + monster.AttackAddition)
			{
				monster = obj;
			}
			else if(obj.Attack + obj.AttackAddition == monster.Attack + monster.AttackAddition)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		else
		{
			if(obj.Attack + obj.AttackAddition > monster.Attack + monster.AttackAddition)
			{
				monster = obj;
			}
			else if(obj.Attack + obj.AttackAddition == monster.Attack + monster.AttackAddition)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		return monster;
	}

	private Monster SortMonstersHp(Monster monster, Monster obj)
	{
		// Compares base plus added HP, with ties broken by Id.
		if(GetSortOrderFlag() == true)
		{
			if(obj.Hp + obj.HpAddition < monster.Hp + monster.HpAddition)
			{
				monster = obj;
			}
			else if(obj.Hp + obj.HpAddition == monster.Hp + monster.HpAddition)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		else
		{
			if(obj.Hp + obj.HpAddition > monster.Hp + monster.HpAddition)
			{
				monster = obj;
			}
			else if(obj.Hp + obj.HpAddition == monster.Hp + monster.HpAddition)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		return monster;
	}

	private Monster SortMonstersElement(Monster monster, Monster obj)
	{
		if(GetSortOrderFlag() == true)
		{
			// Compares the element values, with ties broken by Id.
			if(obj.Element < monster.Element)
			{
				monster = obj;
			}
			else if(obj.Element == monster.Element)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		else
		{
			if(obj.Element > monster.Element)
			{
				monster = obj;
			}
			else if(obj.Element == monster.Element)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		return monster;
	}

	private Monster SortMonstersRare(Monster monster, Monster obj)
	{
		if(GetSortOrderFlag() == true)
		{
			// Compares rarity, with ties broken by Id.
			if(obj.Rarity < monster.Rarity)
			{
				monster = obj;
			}
			else if(obj.Rarity == monster.Rarity)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		else
		{
			if(obj.Rarity > monster.Rarity)
			{
				monster = obj;
			}
			else if(obj.Rarity == monster.Rarity)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		return monster;
	}

	private Monster SortMonstersType(Monster monster, Monster obj)
	{
		// Type is converted through long to int before comparing, with ties broken by Id.
		if(GetSortOrderFlag() == true)
		{
			if((int)((long)obj.Type) < (int)((long)monster.Type))
			{
				monster = obj;
			}
			else if((int)((long)obj.Type) == (int)((long)monster.Type))
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		else
		{
			if((int)((long)obj.Type) > (int)((long)monster.Type))
			{
				monster = obj;
			}
			else if((int)((long)obj.Type) == (int)((long)monster.Type))
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		return monster;
	}

	private Monster SortMonstersCost(Monster monster, Monster obj)
	{
		// Compares cost, with ties broken by Id.
		if(GetSortOrderFlag() == true)
		{
			if(obj.Cost < monster.Cost)
			{
				monster = obj;
			}
			else if(obj.Cost == monster.Cost)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		else
		{
			if(obj.Cost > monster.Cost)
			{
				monster = obj;
			}
			else if(obj.Cost == monster.Cost)
			{
				monster = SortMonstersGet(monster, obj);
			}
		}
		return monster;
	}

	private Monster SortMonstersIllNumber(Monster monster, Monster obj)
	{
		// Library order uses LibraryIndex and _illSortOrderFlag. There is no further tie-break, so
		// equal indexes keep the current candidate.
		if(_illSortOrderFlag == true)
		{
			if(obj.LibraryIndex < monster.LibraryIndex)
			{
				monster = obj;
			}
		}
		else
		{
			if(obj.LibraryIndex > monster.LibraryIndex)
			{
				monster = obj;
			}
		}
		return monster;
	}
	
	private Monster SortMonstersIllTribe(Monster monster, Monster obj)
	{
		// The library comparators use _illSortOrderFlag and break ties through
		// SortMonstersIllNumber by LibraryIndex.
		if(_illSortOrderFlag == true)
		{
			if(obj.Tribe < monster.Tribe)
			{
				monster = obj;
			}
			else if(obj.Tribe == monster.Tribe)
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		else
		{
			if(obj.Tribe > monster.Tribe)
			{
				monster = obj;
			}
			else if(obj.Tribe == monster.Tribe)
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		return monster;
	}
	
	private Monster SortMonstersIllElement(Monster monster, Monster obj)
	{
		if(_illSortOrderFlag == true)
		{
			if(obj.Element < monster.Element)
			{
				monster = obj;
			}
			else if(obj.Element == monster.Element)
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		else
		{
			if(obj.Element > monster.Element)
			{
				monster = obj;
			}
			else if(obj.Element == monster.Element)
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		return monster;
	}
	
	private Monster SortMonstersIllRare(Monster monster, Monster obj)
	{
		if(_illSortOrderFlag == true)
		{
			if(obj.Rarity < monster.Rarity)
			{
				monster = obj;
			}
			else if(obj.Rarity == monster.Rarity)
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		else
		{
			if(obj.Rarity > monster.Rarity)
			{
				monster = obj;
			}
			else if(obj.Rarity == monster.Rarity)
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		return monster;
	}
	
	private Monster SortMonstersIllType(Monster monster, Monster obj)
	{
		if(_illSortOrderFlag == true)
		{
			if((int)((long)obj.Type) < (int)((long)monster.Type))
			{
				monster = obj;
			}
			else if((int)((long)obj.Type) == (int)((long)monster.Type))
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		else
		{
			if((int)((long)obj.Type) > (int)((long)monster.Type))
			{
				monster = obj;
			}
			else if((int)((long)obj.Type) == (int)((long)monster.Type))
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		return monster;
	}
	
	private Monster SortMonstersIllCost(Monster monster, Monster obj)
	{
		if(_illSortOrderFlag == true)
		{
			if(obj.Cost < monster.Cost)
			{
				monster = obj;
			}
			else if(obj.Cost == monster.Cost)
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		else
		{
			if(obj.Cost > monster.Cost)
			{
				monster = obj;
			}
			else if(obj.Cost == monster.Cost)
			{
				monster = SortMonstersIllNumber(monster, obj);
			}
		}
		return monster;
	}
	/// <summary>
	/// ボタンクリック時のアニメーションを設定し、TweenScale を返す
	/// </summary>
	/// <returns>The button click animation.</returns>
	/// <param name="obj">Object.</param>
	public TweenScale SetBtnClickAnime(GameObject obj)
	{
		// Returns the release tween of the object's TapReaction and turns the mask on. The mask
		// stays on until SetMaskDisp(false) or a state function hides it.
		TweenScale anime = obj.GetComponent<TapReaction>().ReleaseTween;
		//アニメーションの最中はサーバーからのレスポンスを待つので、全モーダル画面にしておく
		SetMaskDisp(true);
		return anime;
	}
	
	/// <summary>
	/// 全モーダル画面の表示を設定
	/// </summary>
	/// <param name="flag">
	/// 表示／非表示フラッグ
	/// </param>
	public void SetMaskDisp(bool flag)
	{
		_maskLayer.SetActive(flag);
	}

	public void onGetMonster(Monster result)
	{
		// Only logs the reply.
		Logger.info("<color=yellow>" + string.Format("Id : {0}, MonsterId : {1}, MonsterModelId : {2}, Level : {3}", result.Id, result.MonsterId, result.MonsterModelId, result.Level) + "</color>");
	}

	public void onGetMonsterList(List<Monster> result)
	{
		GameHelper.Log("Get Monster List success.");

		// Clear empties the old list object before the reply replaces it, so any other reference
		// to the old list then sees it empty.
		Director.GameData.Monsters.Clear();

		Director.GameData.Monsters = result;

		_monsterLoaded = true;
	}

	public void onGetParty(List<Party> result)
	{
		// Places each reported monster into its team slot by PartyNo and SlotNo, looking it up
		// among the held monsters by id. While OldTeamList has entries, the snapshot gets the same
		// object. Each reply raises _teamCount by one.
		foreach(Party party in result)
		{
			Monster monster = Director.GameData.GetMonsterWithId(party.UserMonsterId);
			Director.GameData.SetTeamMonsterAt((int)party.PartyNo, (int)party.SlotNo, monster);

			if(OldTeamList.Count > 0)
			{
				GameData.Team oldTeam = OldTeamList[(int)party.PartyNo];
				if(oldTeam != null)
				{
					oldTeam.Monsters[(int)party.SlotNo] = monster;
				}
			}
		}
		
		_teamCount ++;
	}

	public void onGetItemList(List<Item> result)
	{
		// Keeps only evolve materials from the reply. It fills a model name for items whose
		// ItemModel is "0" from the table position of their id. When fewer than 18 items are held,
		// it adds a zero-count entry for each table id still missing. Example: 15 distinct table
		// items held gets 3 placeholders.
		foreach(Item item in result)
		{
			if(item.Type == gv.ItemType.Evolve_Material)
			{
                Director.GameData.EvolveItems.Add(item);
			}
		}

		foreach(Item item in Director.GameData.EvolveItems)
		{
			if(item.ItemModel == "0")
			{
				// GetItemMaterialId maps an unknown id to 0, so such an item takes the first model
				// name.
				item.ItemModel = _evolveItemIds[GetItemMaterialId(item.ItemId)];
			}
		}

		if (Director.GameData.EvolveItems.Count < _evolveMatItemIds.Length) {
			for (int m=0; m<_evolveMatItemIds.Length; ++m) {
				if(ItemMaterialCheck(_evolveMatItemIds[m]) == true)
				{
				Item item = new Item();

				item.ItemId = _evolveMatItemIds [m];
				item.Type = gv.ItemType.Evolve_Material;
				item.Count = 0;
				item.Name = _evolveMatItemIds [m];
				item.ItemModel = _evolveItemIds [m];

				Director.GameData.EvolveItems.Add(item);
				GameHelper.Log("item id " + item.ItemId + " item name " + item.Name);
				}
			}
		}

		_evolveItemLoaded = true;
	}
	/// <summary>
	/// Returns true when no held evolve item has this id, which is the case in which onGetItemList
	/// adds a placeholder.
	/// </summary>
	public bool ItemMaterialCheck(string id)
	{
		foreach (Item item in Director.GameData.EvolveItems)
		{
			if(item.ItemId == id)
			{
				return false;
			}
		}

		return true;
	}
	/// <summary>
	/// True when the id appears in _evolveMatItemIds.
	/// </summary>
	public bool ItemMaterialIdCheck(string id)
	{
		foreach(string chkId in _evolveMatItemIds)
		{
			if(chkId == id)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns the position of id in a copy of the 18-id table; "103" gives 2 and any other unknown
	/// id gives 0. The position indexes _evolveItemIds.
	/// </summary>
	public int GetItemMaterialId(string id)
	{
		int index = 0;

		string[]	tmpIds	=
		{	"100", "101", "102", "200", "201", "202", "300", "301", "302", "400", "401", "402", 
			"500", "501", "502", "600", "601", "602"	};

		foreach(string chkId in tmpIds)
		{
			if(chkId == id)
			{
				return (index);
			}

			index++;
		}

		if(id == "103")
			return 2;
		return 0;
	}

	public void onStrengthenMonster(StrengthenMonsterResponse response)
	{
		// Stores the id of the strengthened monster for the reselection after the reload, and ends
		// the per-frame wait.
		_selectMonsterId = response.Result.Id;
		_monsterLoaded = true;
		GameHelper.Log("strengthen monster success.");
	}

	public void onStrengthenMonsterFailed(int errorCode)
	{
		// Failure keeps the current base monster's id for the reselection, ends the wait and
		// records the error, which the coroutine checks next.
		_selectMonsterId = SelectMonster.Id;
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("strengthen monster error id " + errorCode);
	}

	public void onChangeParty(ChangePartyResponse response)
	{
		_partyLoaded = true;
		GameHelper.Log("change party success.");
	}

	public void onChangePartyFailed(int errorCode)
	{
		_partyLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("change party error id " + errorCode);
	}

	public void onEvolveMonster(EvolveMonsterResponse response)
	{
		// SelectMonster becomes the evolved monster from the reply, and step 3 of the evolve
		// coroutine then uses its LibraryIndex.
		SelectMonster = response.Result;
		_monsterLoaded = true;
		GameHelper.Log("evolve monster success.");
	}

	public void onEvolveMonsterFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("evolve monster error id " + errorCode);
	}

	public void onStrengthenSkill(StrengthenSkillResponse response)
	{
		// SelectMonster becomes the skill up result from the reply.
		SelectMonster = response.Result;
		_monsterLoaded = true;
		GameHelper.Log("skillup monster success.");
	}

	public void onStrengthenSkillFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("skillup monster error id " + errorCode);
	}

	public void onSellMonster(SellMonsterResponse response)
	{
		_monsterLoaded = true;
		GameHelper.Log("sell monster success.");
	}

	public void onSellMonsterFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("sell monster error id " + errorCode);
	}

	public void onGetMonsterLibrary(GetMonsterLibraryResponse response)
	{
		// Expects at least one entry. It keeps the first as the detail monster and the reported
		// total as IllustratedServerMaxCount.
		IllustratedDetailsMonster = response.MonsterLibrary[0];
		IllustratedServerMaxCount = response.MaxCount;

		_monsterLoaded = true;
		GameHelper.Log("monster maxcnt " + IllustratedServerMaxCount);
	}

	public void onGetMonsterLibraryFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("monster library error id " + errorCode);
	}

	public void onQuickMonsterLibrary(QuickMonsterLibraryResponse response)
	{
		IllustratedServerMaxCount = response.MaxCount;

		// Each entry becomes a Monster carrying only the fields copied here, and other fields keep
		// their defaults. Entries are appended, so CoroutineGetMonsterLibrary clears the list
		// before its page loop.
		foreach(QuickMonster mon in response.MonsterLibrary)
		{
			Monster tmpMon = new Monster();
			tmpMon.MonsterModelId = mon.MonsterModelId;
			tmpMon.Id = mon.Id;
			tmpMon.Type = mon.Type;
			tmpMon.Element = mon.Element;
			tmpMon.Rarity = mon.Rarity;
			tmpMon.Cost = mon.Cost;
			tmpMon.IsLook = mon.IsLook;
			tmpMon.LibraryIndex = mon.LibraryIndex;
			tmpMon.TapSkillId = mon.TapSkillId;

			IllustratedServerMonsters.Add(tmpMon);
		}

		_monsterLoaded = true;

		GameHelper.Log("monster maxcnt " + IllustratedServerMaxCount);
		GameHelper.Log("monster library success. monster cnt " + IllustratedServerMonsters.Count);
	}

	public void onQuickMonsterLibraryFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("monster library error id " + errorCode);
	}

	public void onChangeMonsterFlag(ChangeMonsterFlagResponse response)
	{
		_monsterLoaded = true;
		GameHelper.Log("change monster success.  ");
	}

	public void onChangeMonsterFlagFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("change monster error id " + errorCode);
	}

	public void onGetMonsterGrowth(GetMonsterGrowthResponse response)
	{
		GameHelper.Log("get monster growth success.  ");

		// Appends rather than replaces; CoroutineServerGetMonsterGrowthPw clears the list before
		// the request.
		MonsterGrowthList.AddRange(response.MonsterGrowth);

		_monsterLoaded = true;

		Logger.info("<color=green>" + string.Format("Id:{0}", response.MonsterGrowth[0].UserMonsterId) + "</color>");
		foreach(var grow in response.MonsterGrowth)
		{
			Logger.info(string.Format("Lv:{0} Exp:{1} Hp:{2} Atk:{3} Def:{4}", grow.Level, grow.NeedExperience, grow.Hp, grow.Attack, grow.Defence));
		}
	}

	public void onGetMonsterGrowthFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("get monster growth error id " + errorCode);
	}

	public void onTutorial(TutorialResponse response)
	{
		// Tutorial replies reuse _monsterLoaded as their completion flag.
		_monsterLoaded = true;
	}

	public void onTutorialFailed(int errorCode)
	{
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
	}

	public void onGetEventInfo(EventInfo result)
	{
		// Only ends the wait; the single event is not stored.
		_monsterLoaded = true;
	}

	public void onGetEventInfoList(List<EventInfo> result)
	{
		_monsterLoaded = true;

		// Previous event info is cleared first, so any type missing from this reply ends up null
		// and out of EventInfoMonster.
		EventInfoMonster.Clear();

		_eventInfoMixSuperSuccess = null;
		_eventInfoMixUltraSuccess = null;
		_eventInfoMixSUSuccess = null;
		_eventInfoMixCostEvolve = null;
		_eventInfoMixCostSkillUp = null;

		foreach(var info in result)
		{
			// Event types are compared by their enum order, so the kept range depends on
			// MixSuperSuccess to MixCostSkillUp staying consecutive.
			var type = info.Type;
			// Only event types from MixSuperSuccess to MixCostSkillUp are kept, each by its
			// offset from the first. If the list holds two events of the same type, the later one
			// wins.
			if (type >= gv.EventType.MixSuperSuccess && type <= gv.EventType.MixCostSkillUp) {
				switch ((int)(type - gv.EventType.MixSuperSuccess)) {
				case 0:
					EventInfoMonster.Add(info);
					_eventInfoMixSuperSuccess = info;
					break;
				case 1:
					EventInfoMonster.Add(info);
					_eventInfoMixUltraSuccess = info;
					break;
				case 2:
					EventInfoMonster.Add(info);
					_eventInfoMixSUSuccess = info;
					break;
				case 3:
					EventInfoMonster.Add(info);
					_eventInfoMixCostEvolve = info;
					break;
				case 4:
					EventInfoMonster.Add(info);
					_eventInfoMixCostSkillUp = info;
					break;
				}
			}
		}
	}

}
