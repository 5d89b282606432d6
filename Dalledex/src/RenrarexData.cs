/*
 * Holds the gacha screen's data and runs its server sequences. Each OnServer* entry point resets
 * the error and step state and pushes a StateServer* handler onto State. That handler starts a
 * Coroutine* method, which sends RequestHelper requests one step at a time. After each request it
 * waits until a listener callback sets _monsterLoaded, and it reads any failure from _serverError.
 * _loadStep is reset only by the entry points and records the step to run next, so a Retry from
 * the error dialog resumes where the sequence stopped. The gacha lookups depend on the gacha-open
 * events loaded by OnServerGetRenrarexList, and the lookups fall into the no-event branch of
 * SetRenrarexInfoData while those events are absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dalledex.Model;
using Dalledex.Network;
using Dalledex.Network.DB;

using Renrarex = Dalledex.Renrarex;

/// <summary>
/// ガチャのマスターデータクラス
/// </summary>
public class RenrarexData : SceneDalledexBase,
	ChangeMonsterFlagListener.IEventListener,
	DrawGachaListener.IEventListener,
	ExchangeGearListener.IEventListener,
	ExchangeGemListener.IEventListener,
	TutorialListener.IEventListener,
	IGetMonsterListener,
	IGetMonsterListListener,
	IGetMonsterExperienceListener,
	IGetItemListListener,
	IGetEventInfoListener,
	IGetGachaListListener,
	IGetGachaMonsterListListener,
	IGetShopLineupListListener
{
	// マスク・レイアー
	// ロード用
	public GameObject _maskLayer;
	/// <summary>
	/// Scene controller that receives error codes and opens the error dialog. It reports when the
	/// dialog has opened and closed and how the user chose to deal with the error. The draw states
	/// reset its root_id to NONE after a Warning.
	/// </summary>
	[SerializeField]
	private	Dalledex.Renrarex.SceneRenrarex			_sceneBase;

	// サーバー通信通ったかどうか
	private bool		_serverLoaded = false;
	/// <summary>
	/// False while a server sequence runs. Each coroutine sets it back to true only when every step
	/// ended with no error, so after a failure it stays false until a later sequence succeeds.
	/// </summary>
	public bool ServerLoaded
	{
		get{ return _serverLoaded; }
		set{ _serverLoaded = value; }
	}
	// チュートリアル中か
	private bool		_tutorialFlag = false;
	/// <summary>
	/// _tutorialHomeFlag forces the premium draw to a single gem draw with id 21. It is cleared,
	/// together with _tutorialRenrarexFlag, only at step 2 of the premium draw coroutine after the
	/// draw succeeded.
	/// </summary>
	private bool		_tutorialHomeFlag = false;
	private bool		_tutorialRenrarexFlag = false;
	/// <summary>
	/// TutorialFlag picks the tutorial branch of SetRenrarexInfoData. Nothing in this class clears
	/// it, so every gacha list refresh shows only the tutorial entry while it is set.
	/// </summary>
	public bool TutorialFlag
	{
		get{ return _tutorialFlag; }
		set{ _tutorialFlag = value; }
	}
	public bool TutorialHomeFlag
	{
		get{ return _tutorialHomeFlag; }
		set{ _tutorialHomeFlag = value; }
	}
	public bool TutorialRenrarexFlag
	{
		get{ return _tutorialRenrarexFlag; }
		set{ _tutorialRenrarexFlag = value; }
	}
	// 10連ガチャか
	private bool		_pullTenFlag = false;
	/// <summary>
	/// Read by every draw coroutine to pick the ten-pull gacha type and id. The premium ten-pull
	/// always uses the gem type, and a tutorial home draw ignores this flag.
	/// </summary>
	public bool PullTenFlag
	{
		get{ return _pullTenFlag; }
		set{ _pullTenFlag = value; }
	}
	// ガチャタイプid
	private long		_drawRenrarexId = 0;
	// 下部ボタン表示アップデートフラグ
	bool				_underBtnUpdateFlag = true;
	/// <summary>
	/// These flags all start true. In this class only IconUpdateFlag and DialogUpdateFlag are
	/// written: both are set true after an exchange lineup re-fetch, and IconUpdateFlag is set
	/// false when a draw or exchange error ends as a Warning.
	/// </summary>
	bool				_dialogUpdateFlag = true;
	bool				_iconUpdateFlag = true;
	bool				_detailsUpdateFlag = true;
	bool				_renrarexUpdateFlag = true;
	public bool UnderBtnUpdateFlag
	{
		get{ return _underBtnUpdateFlag; }
		set{ _underBtnUpdateFlag = value; }
	}
	public bool DialogUpdateFlag
	{
		get{ return _dialogUpdateFlag; }
		set{ _dialogUpdateFlag = value; }
	}
	public bool IconUpdateFlag
	{
		get{ return _iconUpdateFlag; }
		set{ _iconUpdateFlag = value; }
	}
	public bool DetailsUpdateFlag
	{
		get{ return _detailsUpdateFlag; }
		set{ _detailsUpdateFlag = value; }
	}
	public bool RenrarexUpdateFlag
	{
		get{ return _renrarexUpdateFlag; }
		set{ _renrarexUpdateFlag = value; }
	}


	// 下部ボタンの状態
	public enum UnderBtnIdType
	{
	  /// <summary>
	  /// The values serve both as the bottom-button selection and as _renrarexNowType, which routes
	  /// each gacha monster list reply. Shop has no prize list of its own, so a reply that arrives
	  /// while _renrarexNowType is Shop falls into the default case and is dropped.
	  /// </summary>
	  Premium	= 0,	// プレミアムガチャ
	  Friend	,		// フレンドガチャ
	  Special	,		// スペシャルガチャ
	  Limited	,		// 期間限定ガチャ
	  Shop		,		// 交換所

	  Raid		,		// レイドガチャ
	  Pvp		,		// Pvpガチャ
	}
	/// <summary>
	/// Chosen by SetRenrarexInfoData on each gacha list load. In the event branch it keeps its
	/// previous value when none of the checked entries is open, because no case of the chain
	/// matches.
	/// </summary>
	private UnderBtnIdType	_underBtnId = UnderBtnIdType.Premium;
	public UnderBtnIdType UnderBtnId
	{
		get{ return _underBtnId; }
		set{ _underBtnId = value; }
	}

	// 読み込みステップ
	private int				_loadStep;
	// 受信完了フラグ
	private bool			_monsterLoaded = true;

	// ガチャチケットのアイテムid
	private string			_renrarexTicket = "20";
	/// <summary>
	/// These item ids are compared with Item.ItemId in onGetItemList to pick out the ticket items.
	/// The premium and limited fields hold the same id, so one item fills both ticket fields.
	/// </summary>
	private string			_spRenrarexTicket = "21";
	private string			_limitRenrarexTicket = "20";

	// ガチャで当たったモンスター
	private List<Monster>	_renrarexGetMonsters = new List<Monster>();
	// 各ガチャのモンスター一覧
	private List<Monster>	_renrarexPreMonsters = new List<Monster>();
	/// <summary>
	/// The tutorial prize list requested in CoroutineServerGetRenrarexList lands in
	/// _renrarexPreMonsters, because that request runs with _renrarexNowType set to Premium. No
	/// code in this class adds to this list.
	/// </summary>
	private List<Monster>	_renrarexPreTuMonsters = new List<Monster>();
	private List<Monster>	_renrarexFriMonsters = new List<Monster>();
	private List<Monster>	_renrarexSpMonsters = new List<Monster>();
	private List<Monster>	_renrarexLimMonsters = new List<Monster>();
	private List<Monster>	_renrarexRaidMonsters = new List<Monster>();
	private List<Monster>	_renrarexPvpMonsters = new List<Monster>();
	/// <summary>
	/// Cleared at the start of each draw and filled by onDrawGacha in the order of the response, so
	/// it holds only the latest draw's monsters. After a failed draw it stays empty.
	/// </summary>
	public List<Monster> RenrarexGetMonsters
	{
		get{ return _renrarexGetMonsters; }
		set{ _renrarexGetMonsters = value; }
	}
	public List<Monster> RenrarexPreMonsters
	{
		get{ return _renrarexPreMonsters; }
		set{ _renrarexPreMonsters = value; }
	}
	public List<Monster> RenrarexPreTuMonsters
	{
		get{ return _renrarexPreTuMonsters; }
		set{ _renrarexPreTuMonsters = value; }
	}
	public List<Monster> RenrarexFriMonsters
	{
		get{ return _renrarexFriMonsters; }
		set{ _renrarexFriMonsters = value; }
	}
	public List<Monster> RenrarexSpMonsters
	{
		get{ return _renrarexSpMonsters; }
		set{ _renrarexSpMonsters = value; }
	}
	public List<Monster> RenrarexLimMonsters
	{
		get{ return _renrarexLimMonsters; }
		set{ _renrarexLimMonsters = value; }
	}
	public List<Monster> RenrarexRaidMonsters
	{
		get{ return _renrarexRaidMonsters; }
		set{ _renrarexRaidMonsters = value; }
	}
	public List<Monster> RenrarexPvpMonsters
	{
		get{ return _renrarexPvpMonsters; }
		set{ _renrarexPvpMonsters = value; }
	}

	// モンスター詳細用valiable

	// 現在見ているmonster情報
	private	Monster			_detailsMonster = null;
	// 表示されているモンスターのアイコンobj
	private	GameObject		_detaileMonsterIconObj = null;
	// 表示されているモンスターのobj
	private	GameObject		_detaileMonsterObj = null;
	/// <summary>
	/// The monster shown in the detail view. OnServerChangeMonsterFlag reads it at once, so it must
	/// be set before that call, and its Locked value is flipped here once the server accepts the
	/// change.
	/// </summary>
	public Monster DetailsMonster
	{
		get{ return _detailsMonster; }
		set{ _detailsMonster = value; }
	}
	public GameObject DetaileMonsterObj
	{
		get{ return _detaileMonsterObj; }
		set{ _detaileMonsterObj = value; }
	}
	public GameObject DetaileMonsterIconObj
	{
		get{ return _detaileMonsterIconObj; }
		set{ _detaileMonsterIconObj = value; }
	}
	public float MonsterScale
	{
		// Fixed display scale for the detail model.
		get{ return 2f; }
	}

	// ガチャのバンドル
	private Renrarex.RenrarexBundleLoad	_renrarexBundle;
	public Renrarex.RenrarexBundleLoad RenrarexBundle
	{
		get{ return _renrarexBundle; }
		set{ _renrarexBundle = value; }
	}


	//	ガチャ情報
	List<GachaInfo> _renrarexInfoList = new List<GachaInfo>();
	/// <summary>
	/// Each field holds one gacha list entry chosen by SetRenrarexInfoData for a GachaType. For
	/// example, _renrarexInfoPreOne holds the PremiumGachaOneGem entry and _renrarexInfoPreTicOne
	/// the PremiumGachaOneTicet entry. Null means that type is not offered right now, and the One
	/// entries decide which prize lists are fetched.
	/// </summary>
	private	GachaInfo		_renrarexInfoPreOne = null;
	private	GachaInfo		_renrarexInfoPreTicOne = null;
	private	GachaInfo		_renrarexInfoPreTen = null;
	private	GachaInfo		_renrarexInfoPreTicTen = null;
	private	GachaInfo		_renrarexInfoFriOne = null;
	private	GachaInfo		_renrarexInfoFriTen = null;
	private	GachaInfo		_renrarexInfoPreTuOne = null;
	private	GachaInfo		_renrarexInfoLimOne = null;
	private	GachaInfo		_renrarexInfoLimTen = null;
	private	GachaInfo		_renrarexInfoLimTicOne = null;
	private	GachaInfo		_renrarexInfoLimTicTen = null;
	private	GachaInfo		_renrarexInfoSpOne = null;
	private	GachaInfo		_renrarexInfoSpTen = null;
	private	GachaInfo		_renrarexInfoRaidOne = null;
	private	GachaInfo		_renrarexInfoRaidTen = null;
	private	GachaInfo		_renrarexInfoPvpOne = null;
	private	GachaInfo		_renrarexInfoPvpTen = null;

	/// <summary>
	/// The raw gacha list as received. onGetGachaList only appends to it; the draw coroutines clear
	/// it before their re-fetch, while the list load does not.
	/// </summary>
	public List<GachaInfo> RenrarexInfoItems
	{
		get{ return _renrarexInfoList; }
	}

	public GachaInfo RenrarexInfoPreOne
	{
		get{ return _renrarexInfoPreOne; }
		set{ _renrarexInfoPreOne = value; }
	}
	public GachaInfo RenrarexInfoPreTen
	{
		get{ return _renrarexInfoPreTen; }
		set{ _renrarexInfoPreTen = value; }
	}
	public GachaInfo RenrarexInfoPreTicOne
	{
		get{ return _renrarexInfoPreTicOne; }
		set{ _renrarexInfoPreTicOne = value; }
	}
	public GachaInfo RenrarexInfoPreTicTen
	{
		get{ return _renrarexInfoPreTicTen; }
		set{ _renrarexInfoPreTicTen = value; }
	}

	public GachaInfo RenrarexInfoFriOne
	{
		get{ return _renrarexInfoFriOne; }
		set{ _renrarexInfoFriOne = value; }
	}
	public GachaInfo RenrarexInfoFriTen
	{
		get{ return _renrarexInfoFriTen; }
		set{ _renrarexInfoFriTen = value; }
	}

		public GachaInfo RenrarexInfoPreTuOne
	{
		get{ return _renrarexInfoPreTuOne; }
		set{ _renrarexInfoPreTuOne = value; }
	}


	public GachaInfo RenrarexInfoLimOne
	{
		get{ return _renrarexInfoLimOne; }
		set{ _renrarexInfoLimOne = value; }
	}

	public GachaInfo RenrarexInfoLimTen
	{
		get{ return _renrarexInfoLimTen; }
		set{ _renrarexInfoLimTen = value; }
	}

	public GachaInfo RenrarexInfoLimTicOne
	{
		get{ return _renrarexInfoLimTicOne; }
		set{ _renrarexInfoLimTicOne = value; }
	}

	public GachaInfo RenrarexInfoLimTicTen
	{
		get{ return _renrarexInfoLimTicTen; }
		set{ _renrarexInfoLimTicTen = value; }
	}

	public GachaInfo RenrarexInfoSpOne
	{
		get{ return _renrarexInfoSpOne; }
		set{ _renrarexInfoSpOne = value; }
	}
	public GachaInfo RenrarexInfoSpTen
	{
		get{ return _renrarexInfoSpTen; }
		set{ _renrarexInfoSpTen = value; }
	}

	public GachaInfo RenrarexInfoRaidOne
	{
		get{ return _renrarexInfoRaidOne; }
		set{ _renrarexInfoRaidOne = value; }
	}
	public GachaInfo RenrarexInfoRaidTen
	{
		get{ return _renrarexInfoRaidTen; }
		set{ _renrarexInfoRaidTen = value; }
	}

	public GachaInfo RenrarexInfoPvpOne
	{
		get{ return _renrarexInfoPvpOne; }
		set{ _renrarexInfoPvpOne = value; }
	}
	public GachaInfo RenrarexInfoPvpTen
	{
		get{ return _renrarexInfoPvpTen; }
		set{ _renrarexInfoPvpTen = value; }
	}

	/// <summary>
	/// Each gacha field holds the open gacha-open event whose Object1 equals the GachaId of the
	/// matching One entry, or null. The shop field instead takes the last ShopChange event of the
	/// event list.
	/// </summary>
	private	EventInfo		_renrarexInfoPreEve = null;
	private	EventInfo		_renrarexInfoPreTuEve = null;
	private	EventInfo		_renrarexInfoFriEve = null;
	private	EventInfo		_renrarexInfoSpEve = null;
	private	EventInfo		_renrarexInfoLimEve = null;
	private	EventInfo		_renrarexInfoRaidEve = null;
	private	EventInfo		_renrarexInfoPvpEve = null;
	private	EventInfo		_renrarexInfoShopEve = null;
	public EventInfo RenrarexInfoPreEve
	{
		get{ return _renrarexInfoPreEve; }
		set{ _renrarexInfoPreEve = value; }
	}
	public EventInfo RenrarexInfoPreTuEve
	{
		get{ return _renrarexInfoPreTuEve; }
		set{ _renrarexInfoPreTuEve = value; }
	}

	public EventInfo RenrarexInfoFriEve
	{
		get{ return _renrarexInfoFriEve; }
		set{ _renrarexInfoFriEve = value; }
	}
	public EventInfo RenrarexInfoSpEve
	{
		get{ return _renrarexInfoSpEve; }
		set{ _renrarexInfoSpEve = value; }
	}

	public EventInfo RenrarexInfoLimEve
	{
		get{ return _renrarexInfoLimEve; }
		set{ _renrarexInfoLimEve = value; }
	}

	public EventInfo RenrarexInfoRaidEve
	{
		get{ return _renrarexInfoRaidEve; }
		set{ _renrarexInfoRaidEve = value; }
	}

	public EventInfo RenrarexInfoPvpEve
	{
		get{ return _renrarexInfoPvpEve; }
		set{ _renrarexInfoPvpEve = value; }
	}

	public EventInfo RenrarexInfoShopEve
	{
		get{ return _renrarexInfoShopEve; }
		set{ _renrarexInfoShopEve = value; }
	}

	// 現在のガチャタイプ
	UnderBtnIdType	_renrarexNowType = UnderBtnIdType.Premium;
	// ボタンのタブ選択によるロック画像ボタン
	private	GameObject		_lockedBtnObj;
	/// <summary>
	/// Must be assigned, together with LockedObj, before OnServerChangeMonsterFlag, which recolours
	/// this button and toggles LockedObj after a successful change.
	/// </summary>
	public GameObject LockedBtnObj
	{
		get{ return _lockedBtnObj; }
		set{ _lockedBtnObj = value; }
	}
	// ロック中画像
	private	GameObject		_lockedObj;
	public GameObject LockedObj
	{
		get{ return _lockedObj; }
		set{ _lockedObj = value; }
	}


	//**** サーバーコール関連 ****
	/// <summary>
	/// renrarex drow id get.
	/// </summary>
	public long DrawRenrarexId
	{
		get{ return _drawRenrarexId; }
		set{ _drawRenrarexId = value; }
	}
	/// <summary>
	/// monster SimpleExp (経験値付き）情報
	/// </summary>
	private List<MonsterExperience>				_monsterExpList = new List<MonsterExperience>();
	/// <summary>
	/// Replaced as a whole by onGetMonsterExperienceList, not appended to.
	/// </summary>
	public List<MonsterExperience> MonsterExpList
	{
		get{ return _monsterExpList; }
		set{ _monsterExpList = value; }
	}
	/// <summary>
	/// monster change lineup list (gem)情報.
	/// </summary>
	private List<ShopLineup>				_gemChangeLineupList = new List<ShopLineup>();
	/// <summary>
	/// Holds only lineup items named by an ExGemAddLimited event, in the events' Object3 order.
	/// onGetShopLineupList replaces it on each non-empty gem reply.
	/// </summary>
	public List<ShopLineup> GemChangeLineupList
	{
		get{ return _gemChangeLineupList; }
		set{ _gemChangeLineupList = value; }
	}
	private ShopLineup		_gemChangeData = null;
	/// <summary>
	/// Selection read by CoroutineServerGemChange; its MasterId is the value sent to exchangeGem.
	/// </summary>
	public ShopLineup GemChangeData
	{
		get{ return _gemChangeData; }
		set{ _gemChangeData = value; }
	}
	/// <summary>
	/// monster change lineup list (gear)情報.
	/// </summary>
	private List<ShopLineup>				_gearChangeLineupList = new List<ShopLineup>();
	/// <summary>
	/// Gear counterpart of the gem lineup: only items named by ExGearAddLimited events, in Object3
	/// order, replaced on each non-empty gear reply.
	/// </summary>
	public List<ShopLineup> GearChangeLineupList
	{
		get{ return _gearChangeLineupList; }
		set{ _gearChangeLineupList = value; }
	}
	private ShopLineup		_gearChangeData = null;
	public ShopLineup GearChangeData
	{
		get{ return _gearChangeData; }
		set{ _gearChangeData = value; }
	}
	
	/// <summary>
	/// item情報 List
	/// </summary>
	private List<Item>						_itemList = new List<Item>();
	/// <summary>
	/// Grows with each onGetItemList call. Only the premium ticket re-fetch clears it first.
	/// </summary>
	public List<Item> ItemData
	{
		get{ return _itemList; }
		set{ _itemList = value; }
	}

	private Item			_renrarexTicketItem = null;
	/// <summary>
	/// A premium single draw uses the ticket type when this is set and its Count is above zero.
	/// SetRenrarexTicketAtlas takes its icon from this item's ItemModel.
	/// </summary>
	public Item RenrarexTicketItem
	{
		get{ return _renrarexTicketItem; }
		set{ _renrarexTicketItem = value; }
	}
	private Item			_spRenrarexTicketItem = null;
	public Item SpRenrarexTicketItem
	{
		get{ return _spRenrarexTicketItem; }
		set{ _spRenrarexTicketItem = value; }
	}
	private Item			_limitRenrarexTicketItem = null;
	public Item LimitRenrarexTicketItem
	{
		get{ return _limitRenrarexTicketItem; }
		set{ _limitRenrarexTicketItem = value; }
	}
	/// <summary>
	/// イベント情報 List
	/// </summary>
	List<EventInfo> _eventInfoRaw = new List<EventInfo>();
	/// <summary>
	/// The whole list from the last onGetEventInfoList. onGetShopLineupList orders the lineups by
	/// it, so the event info must arrive before the lineups.
	/// </summary>
	public List<EventInfo> EventInfoRaw
	{
		get{ return _eventInfoRaw; }
	}
	/// <summary>
	/// イベント情報 List
	/// </summary>
	List<EventInfo> _eventInfoRenrarex = new List<EventInfo>();
	/// <summary>
	/// Holds only GachaOpen events. Whether it is empty decides the branch SetRenrarexInfoData
	/// takes, and every open check in the lookups scans it.
	/// </summary>
	public List<EventInfo> EventInfoRenrarex
	{
		get{ return _eventInfoRenrarex; }
		set{ _eventInfoRenrarex = value; }
	}
	string _shopSef = string.Empty;
	/// <summary>
	/// Taken from the first ExGearAddLimited event with a usable Object4 during onGetEventInfoList;
	/// this class only stores it.
	/// </summary>
	public string ShopSef
	{
		get{ return _shopSef; }
	}

	/// <summary>
	/// This table runs parallel to _itemModelTbl: the id at index i uses the model at index i. Both
	/// hold 84 entries and must stay aligned.
	/// </summary>
	string[] _itemIdTbl = {
			"1",	"2",	"3",
			"4",	"10",
			"20",	"21",	"22",	"23",	"24",
			"30",
			"40",
			"50",	"51",	"52",
			"60",	"61",	"62",
			"100",	"101",	"102",	"200",	"201",	"202",	"300",	"301",	"302",
			"400",	"401",	"402",	"500",	"501",	"502",	"600",	"601",	"602",
			"1000",	"1100",	"1200",	"1300",	"1400",	"1500",
			"12001",	"12002",	"12003",	"12004",	"12005",	"12006",	"12007",	"12008",	"12009",	"12010",	"12011",	"12012",
			"13001",	"13002",	"13003",	"13004",	"13005",	"13006",	"13007",	"13008",	"13009",	"13010",	"13011",	"13012",
			"12100",	"12101",	"12102",	"12103",	"12104",	"12105",	"12106",
			"13100",	"13101",	"13102",	"13103",	"13104",	"13105",	"13106",
			"20000",	"20001",	"20100",	"20101",
	};

	/// <summary>
	/// Read only through GetItemName, which falls back to index 0 for an unknown id. Several ids
	/// share a model name; for example, every entry from index 42 to 79 is the same area model, so
	/// the mapping only works from id to model.
	/// </summary>
	string[] _itemModelTbl = {
		// ダイヤ・ゴールド
			"TMB_gem_1",
			"TMB_gem_1",
			"TMB_gear_1",
		// スタミナドリンク
			"TMB_drink_continue",
			"TMB_drink_stamina",
		// ガチャチケット
			"TMB_ticket_gacha",
			"TMB_ticket_gacha_sp",
		// 友情ポイント
			"TMB_point_friend_1",
		// PVP関係
			"TMB_point_pvp_1",
			"TMB_point_raid_1",
			"TMB_ticket_raid",
			"TMB_drink_pvpstamina",
		// ブースト
			"TMB_bpboost_2x1",
			"TMB_bpboost_2x3",
			"TMB_bpboost_2x5",
			"TMB_bpboost_3x1",
			"TMB_bpboost_3x3",
			"TMB_bpboost_3x5",
		// 限界突破アイテム
			// 進化石1
				"TMB_evol01_1_r1",	"TMB_evol01_1_r2",	"TMB_evol01_1_r3",
				// 進化石2
				"TMB_evol01_2_r1",	"TMB_evol01_2_r2",	"TMB_evol01_2_r3",
				// 進化石3
				"TMB_evol01_3_r1",	"TMB_evol01_3_r2",	"TMB_evol01_3_r3",
				// 進化石4
				"TMB_evol01_4_r1",	"TMB_evol01_4_r2",	"TMB_evol01_4_r3",
				// 進化石5
				"TMB_evol01_5_r1",	"TMB_evol01_5_r2",	"TMB_evol01_5_r3",
				// 進化石u
    			"TMB_evol02_5_r1",	"TMB_evol02_5_r2",	"TMB_evol02_5_r3",
			// 拡張
				"TMB_unlock_stamina_1",
				"TMB_unlock_cost_1",
				"TMB_unlock_box_1",
				"TMB_unlock_friend_1",
				"TMB_unlock_prank_1",
				"TMB_unlock_compexp_1",
		// エリア進化素材
				"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",
				"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",
				"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",
				"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",	"TMB_unlock_area_1",
			"TMB_instant_1p",
			"TMB_instant_full",
			"TMB_instant_pvpstamina_1p",
			"TMB_instant_pvpstamina_full",
	};

	/// <summary>
	/// initialize of instance data.
	/// </summary>
	override protected void Awake()
	{
		// base.Awake runs first so the base scene setup is done before this class sets its own
		// state.
		base.Awake();
		// Starts as loaded so the screen is not held waiting before the first server call.
		_serverLoaded = true;
	}

	/// <summary>
	/// initialize of the scene data.
	/// </summary>
	override protected void Start()
	{
		// マスクレイヤー　非表示
		_maskLayer.SetActive( false );
	}

	/// <summary>
	/// ボタンのTween設定
	/// </summary>
	/// <param name="obj"></param>
	public TweenScale SetBtnClickAnime( GameObject obj )
	{
		// The object must carry a TapReaction. Showing the mask is a side effect, and the mask
		// stays up until SetMaskDisp(false) or a server state hides it; the release tween is
		// returned to the caller.
		TweenScale		release_tween;
		// ボタンのアニメーションを取得
		release_tween = obj.GetComponent<TapReaction>().ReleaseTween;
		SetMaskDisp( true );
		
		return release_tween;
	}


	/// <summary>
	/// マスクの表示/非表示セット
	/// </summary>
	public void SetMaskDisp( bool flag )
	{
		// The server states switch _maskLayer on their own as well, showing it when a coroutine
		// starts and hiding it when the coroutine reports back.
		_maskLayer.SetActive( flag );
	}

	/// <summary>
	/// ガチャ情報のマスターデータ取得
	/// </summary>
	public void SetRenrarexInfoData()
	{
		// There are three cases: tutorial, some gacha-open events loaded, or none. In the tutorial
		// case only the tutorial premium entry is set. With events loaded, that entry needs an
		// open event; otherwise the first entry of the type is taken even when its GachaId is "0".
		// Every other gacha entry and gacha event field is nulled, so the later prize list
		// requests skip those types.
		if( TutorialFlag )
		{
			// チュートリアル時はガチャ限定ガチャに
			UnderBtnId = UnderBtnIdType.Premium;
			if( EventInfoRenrarex.Count > 0 )
			{
				// An entry whose events have all ended is not returned, so the tutorial entry can
				// be null here, and its prize list is then not requested.
				_renrarexInfoPreTuOne = GetRenrarexInfoTuData( gv.GachaType.PremiumGachaOneTicet );
				RenrarexInfoPreTuEve = GetRenrarexEventInfo(_renrarexInfoPreTuOne);
			}
			else
			{
				_renrarexInfoPreTuOne = GetRenrarexInfoDataTuNoEvent( gv.GachaType.PremiumGachaOneTicet );
				RenrarexInfoPreTuEve = null;
			}
			// 通常プレミアムガチャ
			RenrarexInfoPreOne = 
			RenrarexInfoPreTen =
			_renrarexInfoPreTicOne = 
			_renrarexInfoPreTicTen =
 			null;
			RenrarexInfoPreEve = null;
			// フレンドガチャ
			RenrarexInfoFriOne =
			RenrarexInfoFriTen = 
			null;
			RenrarexInfoFriEve = null;
			// スペシャルガチャ
			_renrarexInfoPvpOne =
			_renrarexInfoRaidOne =
			_renrarexInfoSpOne =
			_renrarexInfoLimOne = 
			null;
			// 期間限定ガチャ
			_renrarexInfoLimTicOne = 
			_renrarexInfoLimTicTen =
			RenrarexInfoLimTen =
			null;
			// ガチャまとめる
			_renrarexInfoPvpTen =
			_renrarexInfoRaidTen =
			RenrarexInfoSpTen = 
			null;
			// ガチャイベント情報
			RenrarexInfoPvpEve =
			RenrarexInfoRaidEve =
			RenrarexInfoLimEve = 
			RenrarexInfoSpEve = 
			null;
		}
		else
		if( EventInfoRenrarex.Count > 0 )
		{
			// 通常プレミアムガチャ
			_renrarexInfoPreTicOne = GetRenrarexInfoData( gv.GachaType.PremiumGachaOneTicet );
			_renrarexInfoPreTicTen = GetRenrarexInfoData( gv.GachaType.PremiumGachaTenTicet );
			RenrarexInfoPreOne = GetRenrarexInfoData( gv.GachaType.PremiumGachaOneGem );
			RenrarexInfoPreTen = GetRenrarexInfoData( gv.GachaType.PremiumGachaTenGem );
			// The premium event is looked up from the gem single entry. When only the ticket
			// entries are open, this event field stays null.
			RenrarexInfoPreEve = GetRenrarexEventInfo(RenrarexInfoPreOne);
			_renrarexInfoPreTuOne = null;
			RenrarexInfoPreTuEve = null;
			// フレンドガチャ
			_renrarexInfoFriOne = GetRenrarexInfoData( gv.GachaType.FriendGachaOne );
			_renrarexInfoFriTen = GetRenrarexInfoData( gv.GachaType.FriendGachaTen );
			RenrarexInfoFriEve = GetRenrarexEventInfo(_renrarexInfoFriOne);
			// イベントガチャ
			_renrarexInfoSpOne = GetRenrarexInfoData( gv.GachaType.SpecialGachaOne );
			_renrarexInfoSpTen = GetRenrarexInfoData( gv.GachaType.SpecialGachaTen );
			RenrarexInfoSpEve = GetRenrarexEventInfo(_renrarexInfoSpOne);
			// 期間限定ガチャ
			_renrarexInfoLimTicOne = GetRenrarexInfoData( gv.GachaType.PremiumLimitedGachaOneTicet );
			_renrarexInfoLimTicTen = GetRenrarexInfoData( gv.GachaType.PremiumLimitedGachaTenTicet );
			_renrarexInfoLimOne = GetRenrarexInfoData( gv.GachaType.PremiumLimitedGachaOneGem );
			_renrarexInfoLimTen = GetRenrarexInfoData( gv.GachaType.PremiumLimitedGachaTenGem );
			// The limited event follows the gem single entry, while the bottom-button choice below
			// tests the ticket single entry. The two can differ when only one of those entries is
			// open.
			RenrarexInfoLimEve = GetRenrarexEventInfo(_renrarexInfoLimOne);
			// レイドガチャ
			_renrarexInfoRaidOne = GetRenrarexInfoData( gv.GachaType.RaidGachaOne );
			_renrarexInfoRaidTen = GetRenrarexInfoData( gv.GachaType.RaidGachaTen );
			RenrarexInfoRaidEve = GetRenrarexEventInfo(_renrarexInfoRaidOne);
			// アリーナガチャ
			_renrarexInfoPvpOne = GetRenrarexInfoData( gv.GachaType.PvpGachaOne );
			_renrarexInfoPvpTen = GetRenrarexInfoData( gv.GachaType.PvpGachaTen );
			RenrarexInfoPvpEve = GetRenrarexEventInfo(_renrarexInfoPvpOne);

			// 一番下のボタン
			// プレミアム系は低い順から
			if( RenrarexInfoLimTicOne != null )
			{
				// The chain checks the limited ticket entry first, then special, premium, pvp,
				// raid and friend. For example, with no limited ticket entry but an open special
				// one, the button becomes Special. With none of them, UnderBtnId keeps its
				// previous value.
				UnderBtnId = UnderBtnIdType.Limited;
			}
			else if( RenrarexInfoSpOne != null )
			{
				UnderBtnId = UnderBtnIdType.Special;
			}
			else if( RenrarexInfoPreOne != null )
			{
				UnderBtnId = UnderBtnIdType.Premium;
			}
			else if( RenrarexInfoPvpOne != null )
			{
				UnderBtnId = UnderBtnIdType.Pvp;
			}
			else if( RenrarexInfoRaidOne != null )
			{
				UnderBtnId = UnderBtnIdType.Raid;
			}
			else if( RenrarexInfoFriOne != null )
			{
				UnderBtnId = UnderBtnIdType.Friend;
			}
		}
		else
		{
			// 通常ガチャしか出ないようにする
			UnderBtnId = UnderBtnIdType.Premium;
			// GetRenrarexInfoDataNoEvent ignores event times. With no gacha-open events loaded,
			// the premium and friend entries are the first of their type whose GachaId is not "0",
			// and all gacha event fields stay null.
			_renrarexInfoPreTicOne = GetRenrarexInfoDataNoEvent( gv.GachaType.PremiumGachaOneTicet );
			_renrarexInfoPreTicTen = GetRenrarexInfoDataNoEvent( gv.GachaType.PremiumGachaTenTicet );
			RenrarexInfoPreOne = GetRenrarexInfoDataNoEvent( gv.GachaType.PremiumGachaOneGem );
			RenrarexInfoPreTen = GetRenrarexInfoDataNoEvent( gv.GachaType.PremiumGachaTenGem );
			RenrarexInfoPreEve = null;
			_renrarexInfoPreTuOne = null;
			RenrarexInfoPreTuEve = null;
			// フレンドガチャ
			_renrarexInfoFriOne = GetRenrarexInfoDataNoEvent( gv.GachaType.FriendGachaOne );
			_renrarexInfoFriTen = GetRenrarexInfoDataNoEvent( gv.GachaType.FriendGachaTen );
			RenrarexInfoFriEve = null;
			// スペシャルガチャ
			_renrarexInfoPvpOne =
			_renrarexInfoRaidOne =
			_renrarexInfoSpOne =
			_renrarexInfoLimOne = 
			null;
			// 期間限定ガチャ
			_renrarexInfoLimTicOne = 
			_renrarexInfoLimTicTen =
			RenrarexInfoLimTen =
			null;
			// ガチャまとめる
			_renrarexInfoPvpTen =
			_renrarexInfoRaidTen =
			RenrarexInfoSpTen = 
			null;
			// ガチャイベント情報
			RenrarexInfoPvpEve =
			RenrarexInfoRaidEve =
			RenrarexInfoLimEve = 
			RenrarexInfoSpEve = 
			null;

			// 一番下のボタン
			if( RenrarexInfoPreOne != null )
			{
				// If both the premium and friend entries are null, UnderBtnId stays Premium from
				// the start of this branch.
				UnderBtnId = UnderBtnIdType.Premium;
			}
			else if( RenrarexInfoFriOne != null )
			{
				UnderBtnId = UnderBtnIdType.Friend;
			}
		}
	}

	/// <summary>
	/// renrarex info dataを取得
	/// </summary>
	/// <param name="type">ガチャタイプ</param>
	public GachaInfo GetRenrarexInfoData(gv.GachaType type )
	{
		// Returns the first entry of the type whose GachaId is not "0" and that has at least one
		// open gacha-open event naming it in Object1. An entry whose events have all ended is
		// passed over and the search goes on. For example, with two PremiumGachaOneGem entries,
		// the first expired and the second open, the second is returned.
		foreach(GachaInfo it in _renrarexInfoList)
		{
			if( type == it.Type )
			{
				if( it.GachaId != "0" )
				{
					foreach(EventInfo eve in _eventInfoRenrarex)
					{
						if( eve.Object1 == it.GachaId )
						{
							if( RenrarexOpenCheck(eve)==true )
							{
								// イベント期間内ならガチャ情報取得
								return it;
							}
						}
					}
				}
			}
		}
		return null;
	}
	/// <summary>
	/// renrarex info dataを取得
	/// </summary>
	/// <param name="type">ガチャタイプ</param>
	public GachaInfo GetRenrarexInfoDataNoEvent(gv.GachaType type )
	{
		// Ignores events entirely and returns the first entry of the type whose GachaId is not
		// "0", or null when there is none.
		foreach(GachaInfo it in _renrarexInfoList)
		{
			if( type == it.Type )
			{
				if( it.GachaId != "0" )
				{
					return it;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// renrarex info dataを取得
	/// </summary>
	/// <param name="type">ガチャタイプ</param>
	public GachaInfo GetRenrarexInfoDataTuNoEvent(gv.GachaType type)
	{
		// Takes the first entry of the type as it is, even one whose GachaId is "0", with no event
		// check.
		foreach(GachaInfo it in _renrarexInfoList)
		{
			if( type == it.Type )
			{
				return it;
			}
		}
		return null;
	}

	/// <summary>
	/// renrarex event infoを取得
	/// </summary>
	/// <param name="info">ガチャ情報</param>
	public EventInfo GetRenrarexEventInfo(GachaInfo info )
	{
		// A null entry gives null, and so does an entry with no open event. When several open
		// events name the entry, the first in list order is returned.
		if( info == null )
		{
			return null;
		}
		foreach(EventInfo eve in _eventInfoRenrarex)
		{
			if( eve.Object1 == info.GachaId )
			{
				if( RenrarexOpenCheck(eve)==true )
				{
					// イベント期間内ならガチャ情報取得
					return eve;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// renrarex info dataを取得
	/// </summary>
	/// <param name="type">ガチャタイプ</param>
	public GachaInfo GetRenrarexInfoTuData(gv.GachaType type )
	{
		// Same search as GetRenrarexInfoData but without the "0" filter, so an entry with GachaId
		// "0" is found when an open event has Object1 "0".
		foreach(GachaInfo it in _renrarexInfoList)
		{
			if( type == it.Type )
			{
				foreach(EventInfo eve in _eventInfoRenrarex)
				{
					if( eve.Object1 == it.GachaId )
					{
						if( RenrarexOpenCheck(eve)==true )
						{
							// イベント期間内ならガチャ情報取得
							return it;
						}
					}
				}
			}
		}
		return null;
	}
	private bool RenrarexTuEventCheck()
	{
		// Returns true as soon as any loaded gacha-open event has Object1 "0", regardless of its
		// end time.
		foreach(EventInfo it in _eventInfoRenrarex)
		{
			if( it.Object1 == "0" )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ガチャのイベント開催チェック.
	/// </summary>
	private bool RenrarexOpenCheck(EventInfo info)
	{
		// 期間終了時間の計算.
		if( (info.LastTime - UniqueComponent<gv>.Instance.Now.ServerTime).TotalSeconds < 0 )
		{
			// Only the end time is compared; the start is not checked. For example, a LastTime 10
			// seconds before the server time gives -10 and the event counts as closed, while an
			// exact match gives 0 and counts as open.
			return false;
		}
		return true;
	}


	/// <summary>
	///  noIcon時の画像に色セット
	/// </summary>
	/// <param name="obj"></param>
	public void IconSetColor(GameObject obj, Color color)
	{
		// The colour goes to all three button states and both tween ends as well as the widget, so
		// hovering, pressing or a colour tween does not bring back the old colour. The button and
		// tween parts are optional, but obj must carry a UISprite.
		UIButtonColor	btn = obj.GetComponent<UIButtonColor>();
		if( btn != null )
		{
			btn.defaultColor = btn.hover = btn.pressed = color;
		}
		TweenColor	tw = obj.GetComponent<TweenColor>();
		if( tw != null )
		{
			tw.to = tw.from = color;
		}
		UISprite	sprite = obj.GetComponent<UISprite>();
		UIWidget wid = sprite.GetComponent<UIWidget>();
		wid.color = color;
	}

	/// <summary>
	/// アイテムの名前取得
	/// </summary>
	public string GetItemName(string id)
	{
		// A linear search by exact string, where the index of the matching id picks the model. For
		// example, id "4" sits at index 3 and gives "TMB_drink_continue"; an id absent from the
		// table returns the model at index 0.
		string		dummy = _itemModelTbl[0];
		int i = 0;
		foreach( string item_id in _itemIdTbl )
		{
			if( item_id == id )
			{
				return _itemModelTbl[i];
			}
			i++;
		}
		return dummy;
	}


	/// <summary>
	/// プレイヤー情報表示のスプライトアイコン設定.
	/// </summary>
	public void SetItemIcon(GameObject clone, string item)
	{
		// The model name from GetItemName serves both as the atlas key and as the sprite name.
		// GameHelper.GetItemIconAtlas must return an object here, since its UIAtlas component is
		// read directly.
		UISprite		icon = clone.GetComponent<UISprite>();
		GameObject		atlas;

		string		name = GetItemName(item);

		atlas = GameHelper.GetItemIconAtlas(name);

 		// スプライトの割り当て
		icon.atlas = atlas.GetComponent<UIAtlas>();
		if (icon.atlas != null) icon.spriteName = name;
	}

	/// <summary>
	/// ガチャチケットの全角文字
	/// </summary>
	public int GetFullSizeCharNum( string str )
	{
		// Counts the characters whose UTF-8 form takes more than one byte. For example, "Aチケ"
		// gives 2: each of the two kana needs three bytes and "A" needs one.
		int		full_char_num = 0;
		// 全角文字数　カウント
		for(int ip = 0; ip < str.Length; ip++)
		{
		  string	ss = str.Substring( ip, 1 );
		  if( System.Text.Encoding.UTF8.GetByteCount( ss ) > 1 )
		  {
			full_char_num++;
		  }
		}
		return full_char_num;
	}

	/// <summary>
	/// ガチャチケット　アイコンを厳かモンスターマスターデータから持ってくると表示おかしくなるので、
	/// item_model.txtの画像使用.
	/// </summary>
	public void SetRenrarexTicketAtlas(GameObject obj)
	{
		// Nothing happens until an item list containing the premium ticket has arrived. If the
		// atlas lookup fails, the sprite keeps its current atlas, and the sprite name is still
		// changed when that atlas is set.
		if( RenrarexTicketItem == null )
		{
			return;
		}
		UISprite		icon = obj.GetComponent<UISprite>();
		GameObject		atlas;
	
		atlas = GameHelper.GetItemIconAtlas(RenrarexTicketItem.ItemModel);
		if (atlas != null)
		{
			icon.atlas = atlas.GetComponent<UIAtlas>();
		}
		if (icon.atlas != null)
		{
			icon.spriteName = RenrarexTicketItem.ItemModel;
		}
	}

	/// <summary>
	/// ガチャチケット　アイコンを厳かモンスターマスターデータから持ってくると表示おかしくなるので、
	/// item_model.txtの画像使用.
	/// </summary>
	public void SetItemAtlas(GameObject obj, string model)
	{
		// Follows the same rules as SetRenrarexTicketAtlas with the model name passed in: a failed
		// atlas lookup leaves the current atlas, and the name is applied whenever some atlas is
		// set.
		UISprite		icon = obj.GetComponent<UISprite>();
		GameObject		atlas;
	
		atlas = GameHelper.GetItemIconAtlas( model );
		if (atlas != null)
		{
			icon.atlas = atlas.GetComponent<UIAtlas>();
		}
		if (icon.atlas != null)
		{
			icon.spriteName = model;
		}
	}

	/// <summary>
	/// se Play
	/// </summary>
	public void SePlay(string se)
	{
		// A null name is ignored; any other name is played at volume 1.0 through
		// Director.SoundManager.
		if( se == null ) return;
		// 他のガチャ用Seを再生する
		Director.SoundManager.Play( se, 1.0f );
	}


	//******** サーバーコール ********

	/// <summary>
	/// ガチャ一覧ゲット.
	/// </summary>
	public void OnServerGetRenrarexList()
	{
        // State.Clear before the push drops any state still on the stack, so only this sequence is
        // driven afterwards; State.Phase is reset first so the pushed handler starts at phase 0.
        _maskLayer.SetActive(true);
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		// Both flags go false so the screen waits, and each step inside the coroutine sets
		// _monsterLoaded false again before its own request.
		_monsterLoaded = _serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		// _loadStep is reset only when a call starts. The coroutine skips any step already below
		// _loadStep, so a Retry resumes from the step that failed instead of repeating finished
		// ones.
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerGetRenrarexList);
	}
	/// <summary>
	/// Phases: 0 starts the coroutine, 1 waits for its callback, 2 waits for the error dialog to
	/// close, and 3 pops this state. A Retry goes back to 0 with _loadStep kept as it is.
	/// </summary>
	private	StateStack.Result		StateServerGetRenrarexList()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		
		// 通信シークエンス.
		if (State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			// The coroutine's callback moves the phase: to 3 on success, or to 2 after the error
			// dialog has been requested. Until then phase 1 does nothing on each tick, and the
			// handler keeps returning Yield.
			StartCoroutine(CoroutineServerGetRenrarexList((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　 表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　 表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
				}
			} ) );
		}

		// エラーチェック
		else if (State.Phase == 1)
		{}
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				// Retry restarts the coroutine at phase 0 with _loadStep unchanged, so finished
				// steps are skipped. A dealing whose integer value is 3 or more shows the mask and
				// returns to phase 1, and no new coroutine is started.
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// Warning skips the failed step. For example, if the friend prize list at step
					// 3 fails, _loadStep becomes 4, and the restart continues with the special
					// prize list, leaving the friend list as it was.
					_loadStep++;
					State.Phase = 0;
				}
				else
				{
					// Any other dealing restarts the coroutine the same way as Retry.
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
			}
		}
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// フレンドガチャ引く.
	/// </summary>
	public void OnServerDrawFriendRenrarex_()
	{
		// Unlike the list load, this raises the loading display at once and leaves _monsterLoaded
		// to the coroutine. Setting _loadStep to 0 makes the draw step run first.
		_maskLayer.SetActive(true);
		_sceneBase.SetLoadActive();
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerDrawFriendRenrarex);
	}
	/// <summary>
	/// In phase 2 this handler waits directly for the dialog to end, as the list load does, instead
	/// of using the open-then-close pattern of the other draws.
	/// </summary>
	private	StateStack.Result		StateServerDrawFriendRenrarex()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		if (State.Phase == 0)
		{
			// サーバー通信開始
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerDrawFriendRenrarex_((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
				}
			} ) );
		}
		// エラーチェック
		else if (State.Phase == 1)
		{}
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// エラーをクリア
					IconUpdateFlag = false;
					// A Warning here abandons the draw instead of skipping a step. The error is
					// cleared, root_id goes back to NONE, and the state pops, so the coroutine is
					// not run again.
					_sceneBase.root_id = Renrarex.SceneRenrarex.RENRAREX_ROOT_ID.NONE;
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}


	/// <summary>
	/// 契約ガチャ引く.
	/// </summary>
	public void OnServerDrawPremiumRenrarex_()
	{
		// Same setup as the friend draw; the coroutine chooses between the ticket, gem and
		// tutorial draws.
		_maskLayer.SetActive(true);
		_sceneBase.SetLoadActive();
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_serverLoaded = false;
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerDrawPremiumRenrarex);
	}
	private	StateStack.Result		StateServerDrawPremiumRenrarex()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		
		// マスクレイヤー　表示開始
		if (State.Phase == 0)
		{
			_maskLayer.SetActive(true);
			State.Phase = 1;
			StartCoroutine(CoroutineServerDrawPremiumRenrarex_((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
					
				}
			} ) );
		}

		// エラーチェック
		else if (State.Phase == 1)
		{}

		else if (State.Phase == 2)
		{
			// Unlike the list load, draws first wait for the dialog to finish opening (phase 2),
			// then wait for it to close in phase 4.
			if( _sceneBase.GetDialogOpenEnd() == true )
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				// A Retry after the draw step has succeeded resumes at the item or gacha list
				// refresh, because _loadStep is kept, so the draw is not sent twice.
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
						
					// エラーをクリア
					IconUpdateFlag = false;
					_sceneBase.root_id = Renrarex.SceneRenrarex.RENRAREX_ROOT_ID.NONE;
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// イベントガチャを引く.
	/// </summary>
	public void OnServerDrawSpRenrarex()
	{
		// Setup for the special draw. It matches the other draw entry points, with _loadStep 0 so
		// the draw step runs first.
		_maskLayer.SetActive(true);
		_sceneBase.SetLoadActive();
		_serverLoaded = false;
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerDrawSpRenrarex);
	}
	private	StateStack.Result		StateServerDrawSpRenrarex()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		if (State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerDrawSpRenrarex((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
					
				}
			} ) );
		}
		else if (State.Phase == 1)
		{}

		// エラーチェック
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogOpenEnd() == true )
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// エラーをクリア
					IconUpdateFlag = false;
					_sceneBase.root_id = Renrarex.SceneRenrarex.RENRAREX_ROOT_ID.NONE;
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// レイドガチャを引く.
	/// </summary>
	public void OnServerDrawRaidRenrarex()
	{
		// Setup for the raid draw. The handler below follows the premium draw's phases 0 to 4 with
		// the same Warning handling.
		_maskLayer.SetActive(true);
		_sceneBase.SetLoadActive();
		_serverLoaded = false;
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerDrawRaidRenrarex);
	}
	private	StateStack.Result		StateServerDrawRaidRenrarex()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		if (State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerDrawRaidRenrarex((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
					
				}
			} ) );
		}
		else if (State.Phase == 1)
		{}

		// エラーチェック
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogOpenEnd() == true )
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// エラーをクリア
					IconUpdateFlag = false;
					_sceneBase.root_id = Renrarex.SceneRenrarex.RENRAREX_ROOT_ID.NONE;
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// PVPガチャを引く.
	/// </summary>
	public void OnServerDrawPvpRenrarex()
	{
		// Setup for the pvp draw, which is driven by the same phase layout as the raid draw.
		_maskLayer.SetActive(true);
		_sceneBase.SetLoadActive();
		_serverLoaded = false;
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerDrawPvpRenrarex);
	}
	private	StateStack.Result		StateServerDrawPvpRenrarex()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		if (State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerDrawPvpRenrarex((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
					
				}
			} ) );
		}
		else if (State.Phase == 1)
		{}

		// エラーチェック
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogOpenEnd() == true )
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// エラーをクリア
					IconUpdateFlag = false;
					_sceneBase.root_id = Renrarex.SceneRenrarex.RENRAREX_ROOT_ID.NONE;
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// 期間限定ガチャを引く.
	/// </summary>
	public void OnServerDrawLimitRenrarex()
	{
		// Setup for the limited draw; its coroutine always sends the ticket gacha types.
		_maskLayer.SetActive(true);
		_serverLoaded = false;
		_sceneBase.SetLoadActive();
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerDrawLimitRenrarex);
	}
	private	StateStack.Result		StateServerDrawLimitRenrarex()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		if (State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerDrawLimitRenrarex((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
					
				}
			} ) );
		}
		else if (State.Phase == 1)
		{}

		// エラーチェック
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogOpenEnd() == true )
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// エラーをクリア
					IconUpdateFlag = false;
					_sceneBase.root_id = Renrarex.SceneRenrarex.RENRAREX_ROOT_ID.NONE;
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// モンスターのフラグを変更.
	/// </summary>
	public void OnServerChangeMonsterFlag()
	{
		// Also clears _monsterLoaded here. The coroutine reads DetailsMonster, so a monster must
		// be selected before this call.
		_maskLayer.SetActive(true);
		_monsterLoaded = _serverLoaded = false;
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerChangeMonsterFlag);
	}
	private	StateStack.Result		StateServerChangeMonsterFlag()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		if (State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineChangeMonsterFlag((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
					
				}
			} ) );
		}
		else if (State.Phase == 1)
		{}

		// エラーチェック
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogOpenEnd() == true )
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// A Warning here leaves IconUpdateFlag and root_id as they are, unlike the
					// draws, then clears the error and pops the state.
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}


	/// <summary>
	/// ジェムチェンジ.
	/// </summary>
	public void OnServerGemChange()
	{
		// Starts the gem exchange. GemChangeData must hold the chosen lineup item for any request
		// to be sent.
		_maskLayer.SetActive(true);
		_monsterLoaded = _serverLoaded = false;
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerGemChange);
	}
	private	StateStack.Result		StateServerGemChange()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		if (State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerGemChange((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
					
				}
			} ) );
		}
		else if (State.Phase == 1)
		{}

		// エラーチェック
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogOpenEnd() == true )
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// マスクレイヤー　表示終了
					IconUpdateFlag = false;
					// The exchange Warning has just marked the icons for no update, as the draws
					// do, but it keeps root_id as it is before clearing the error and popping the
					// state.
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}
	/// <summary>
	/// ギアチェンジ.
	/// </summary>
	public void OnServerGearChange()
	{
		// Starts the gear exchange the same way as the gem exchange, but with GearChangeData.
		_maskLayer.SetActive(true);
		_monsterLoaded = _serverLoaded = false;
		_sceneBase.SetErrorCode( ErrorCode.Error_None );
		_sceneBase.ServerErrorCheck = true;
		_loadStep = 0;

		// サーバー通信開始.
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerGearChange);
	}
	private	StateStack.Result		StateServerGearChange()
	{
		StateStack.Result		result = StateStack.Result.Yield;
		if (State.Phase == 0)
		{
			State.Phase = 1;
			_maskLayer.SetActive(true);
			StartCoroutine(CoroutineServerGearChange((r)=>
			{
				if( r == ErrorCode.Error_None )
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					State.Phase = 3;
				}
				else
				{
					// マスクレイヤー　表示終了
					_maskLayer.SetActive(false);
					// エラーセット
					_sceneBase.SetErrorCode( r );
					_sceneBase.SetErrorCodeDialog();
					_sceneBase.SetLoadDeactivate();
					State.Phase = 2;
					
				}
			} ) );
		}
		else if (State.Phase == 1)
		{}

		// エラーチェック
		else if (State.Phase == 2)
		{
			if( _sceneBase.GetDialogOpenEnd() == true )
			{
				State.Phase = 4;
			}
		}
		else if (State.Phase == 4)
		{
			if( _sceneBase.GetDialogEnd() == true )
			{
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Retry )
				{
					_sceneBase.SetLoadActive();
					State.Phase = 0;
				}
				else if( 3 <= (int)_sceneBase.GetMainBaseErrorDealing() )
				{
					_maskLayer.SetActive(true);
					State.Phase = 1;
				}
				else
				if( _sceneBase.GetMainBaseErrorDealing() == SceneDalledexBase.ErrorDealings.Warning )
				{
					// マスクレイヤー　表示終了
					IconUpdateFlag = false;
					_maskLayer.SetActive(false);
					_sceneBase.ServerErrorCheck = false;
					ClearServerError( true );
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
		else if (State.Phase == 3)
		{
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// コルーチンでのガチャ情報取得.
	/// </summary>
	private IEnumerator CoroutineServerGetRenrarexList(System.Action<ErrorCode> callback )
	{
		// Every step below follows one pattern. It runs only when _loadStep equals its number and
		// no error is pending; it then sets _monsterLoaded false, sends one request and waits.
		// Success advances _loadStep; otherwise _loadStep stays on the failed step and no later
		// step runs.
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// ガチャイベント情報所得.
		if( _loadStep == 0 && _serverError == ErrorCode.Error_None )
		{
			_monsterLoaded = false;
			GameHelper.Log( "Get Renrarex event info request..." );
			// Event info comes first because SetRenrarexInfoData at step 1 checks gacha-open
			// events, and the lineup replies at steps 8 and 9 are ordered by the raw event list.
			RequestHelper.getEventInfoList( (IGetEventInfoListener)this );
			// CoroutineTimeOut runs for as long as this predicate stays true, that is, until any
			// callback sets _monsterLoaded.
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 1;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			// On a resumed run, Max keeps a higher _loadStep, so a finished step is never lowered
			// back.
			_loadStep = Mathf.Max( _loadStep, 1 );
		}

		// ガチャ最新情報取得
		if( _loadStep == 1 && _serverError == ErrorCode.Error_None )
		{
			_monsterLoaded = false;
			GameHelper.Log( "Get Renrarex List request..." );
			RequestHelper.getGachaList( this );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				// The gacha info list is not cleared before this request and onGetGachaList
				// appends. A retry of this step can therefore leave duplicate entries, and the
				// lookups return the first match.
				SetRenrarexInfoData();
				_loadStep = 2;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 2 );
		}
		// ガチャモンスター最新情報取得
		GameHelper.Log( "Get Renrarex Monster List request..." );
		// A type with no active info skips its request but still advances _loadStep, so the step
		// numbers stay fixed at 2 through 8 whatever is open.
		if( _renrarexInfoPreOne!=null || _renrarexInfoPreTuOne!=null )
		{
			if( _loadStep == 2 && _serverError == ErrorCode.Error_None )
			{
				ClearServerError( true );
				_monsterLoaded = false;
				// _renrarexNowType is set before each prize list request so that
				// onGetGachaMonsterList stores the reply in the matching list. The later prize
				// list steps do the same with their own type.
				_renrarexNowType = UnderBtnIdType.Premium;
				GameHelper.Log( "Get Renrarex Monster premiam" );
				// During the tutorial the premium slot shows the tutorial gacha's prize list
				// instead of the normal one.
				if (_renrarexInfoPreTuOne!=null)
				{
					RequestHelper.getGachaMonsterList( this, _renrarexInfoPreTuOne.GachaId );
				}
				else
				{
					RequestHelper.getGachaMonsterList( this, _renrarexInfoPreOne.GachaId );
				}
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 3;
				}
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 3 );
		}
		// Steps 3 (friend), 4 (special), 5 (limited), 6 (raid) and 7 (pvp) follow the same shape,
		// and each needs only its single entry to be non-null.
		if( _renrarexInfoFriOne!=null )
		{
			if( _loadStep == 3 && _serverError == ErrorCode.Error_None )
			{
				ClearServerError( true );
				_monsterLoaded = false;
				_renrarexNowType = UnderBtnIdType.Friend;
				GameHelper.Log( "Get Renrarex Monster friend" );
				RequestHelper.getGachaMonsterList( this, _renrarexInfoFriOne.GachaId );
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 4;
				}
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 4 );
		}

		if( _renrarexInfoSpOne!=null )
		{
			if( _loadStep == 4 && _serverError == ErrorCode.Error_None )
			{
				ClearServerError( true );
				_monsterLoaded = false;
				_renrarexNowType = UnderBtnIdType.Special;
				GameHelper.Log( "Get Renrarex Monster event" );
				RequestHelper.getGachaMonsterList( this, _renrarexInfoSpOne.GachaId );
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 5;
				}
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 5 );
		}

		// The limited prize list uses _renrarexInfoLimOne, the gem single entry, not the ticket
		// entry that decides the bottom button.
		if( _renrarexInfoLimOne!=null )
		{
			if( _loadStep == 5 && _serverError == ErrorCode.Error_None )
			{
				ClearServerError( true );
				_monsterLoaded = false;
				_renrarexNowType = UnderBtnIdType.Limited;
				GameHelper.Log( "Get Renrarex Monster limited" );
				RequestHelper.getGachaMonsterList( this, _renrarexInfoLimOne.GachaId );
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 6;
				}
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 6 );
		}

		if( _renrarexInfoRaidOne!=null )
		{
			if( _loadStep == 6 && _serverError == ErrorCode.Error_None )
			{
				ClearServerError( true );
				_monsterLoaded = false;
				_renrarexNowType = UnderBtnIdType.Raid;
				GameHelper.Log( "Get Renrarex Monster limited" );
				RequestHelper.getGachaMonsterList( this, _renrarexInfoRaidOne.GachaId );
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 7;
				}
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 7 );
		}

		if( _renrarexInfoPvpOne!=null )
		{
			if( _loadStep == 7 && _serverError == ErrorCode.Error_None )
			{
				ClearServerError( true );
				_monsterLoaded = false;
				_renrarexNowType = UnderBtnIdType.Pvp;
				GameHelper.Log( "Get Renrarex Monster limited" );
				RequestHelper.getGachaMonsterList( this, _renrarexInfoPvpOne.GachaId );
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 8;
				}
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 8 );
		}
		// ジェム交換一覧情報所得.
		if( _loadStep == 8 && _serverError == ErrorCode.Error_None )
		{
			ClearServerError( true );
			_monsterLoaded = false;
			GameHelper.Log( "Get gem change lineup request..." );
			// The gem and gear lineups are separate requests. onGetShopLineupList tells them apart
			// by the first entry's Type, and an empty reply leaves the matching list unchanged.
			RequestHelper.getShopLineupList( this, gv.ShopType.ExchangeGem );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 9;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 9 );
		}
		// ギア交換一覧情報所得.
		if( _loadStep == 9 && _serverError == ErrorCode.Error_None )
		{
			ClearServerError( true );
			_monsterLoaded = false;
			GameHelper.Log( "Get gear change lineup request..." );
			RequestHelper.getShopLineupList( this, gv.ShopType.ExchangeGear );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 10;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = Mathf.Max( _loadStep, 10 );
		}
		// アイテム一覧情報所得.
		if( _loadStep == 10 && _serverError == ErrorCode.Error_None )
		{
			ClearServerError( true );
			_monsterLoaded = false;
			GameHelper.Log( "Get item request..." );
			// The item list sets RenrarexTicketItem and the other ticket items that the draw code
			// reads.
			RequestHelper.getAllItemList( this, gv.ItemType.All );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 11;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			// The last step sets 11 directly; reaching 11 means every step of the list load has
			// passed.
			_loadStep = 11;
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		// The callback always runs, even on error. _serverLoaded is set only when every step
		// succeeded.
		callback(_serverError);
	}

	/// <summary>
	/// コルーチンでのフレンドガチャを引く.
	/// </summary>
	private IEnumerator CoroutineServerDrawFriendRenrarex_(System.Action<ErrorCode> callback)
	{
		// Two steps: draw, then refresh the gacha list. Because _loadStep survives a Retry, a
		// failure in the refresh resumes at step 1 and does not send a second draw.
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// ガチャを引く
		if( _loadStep == 0 && _serverError == ErrorCode.Error_None )
		{
			_monsterLoaded = false;
			// onDrawGacha appends, so the previous results are cleared before each draw.
			_renrarexGetMonsters.Clear();
			GameHelper.Log( "Draw Friend Renrarex request." );
			if( PullTenFlag == true )
			{
				// A ten-pull uses the id one higher than the single pull of the same type: 1/2
				// here, 11 or 21/22 for premium, 31/32, 51/52, 61/62 and 71/72 for the others.
				_drawRenrarexId = 2;
				RequestHelper.drawGacha( this, gv.GachaType.FriendGachaTen );
			}
			else
			{
				_drawRenrarexId = 1;
				RequestHelper.drawGacha( this, gv.GachaType.FriendGachaOne );
			}
			// The draw waits with no timeout. It ends only when onDrawGacha or onDrawGachaFailed
			// sets _monsterLoaded.
			do
			{
				yield return null;
			} while( _monsterLoaded == false );
			// After a failed draw, _loadStep stays 0 and the refresh is skipped, so a Retry sends
			// the draw request again.
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 1;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 1;
		}

		// ガチャ情報を引いてから情報を更新する.
		if( _loadStep == 1 && _serverError == ErrorCode.Error_None )
		{
			// onGetGachaList appends, so the list must be emptied first. Otherwise a gacha that
			// has closed would stay in the lookups.
			_renrarexInfoList.Clear();					// フレンド数などが減る可能性のためガチャ情報をクリアする
			_monsterLoaded = false;
			GameHelper.Log( "Get Renrarex List request..." );
			RequestHelper.getGachaList( this );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				// The refresh reuses the event list that is already loaded, so the open checks in
				// SetRenrarexInfoData compare those events with the current server time.
				SetRenrarexInfoData();
				_loadStep = 2;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 2;
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// コルーチンでのプレミアムガチャを引く.
	/// </summary>
	private IEnumerator CoroutineServerDrawPremiumRenrarex_(System.Action<ErrorCode> callback)
	{
		// Four steps: the draw; an item re-fetch after a ticket draw; clearing the tutorial flags
		// after a tutorial draw; and a gacha list refresh. On a resumed run, each step that is
		// already done is skipped.
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// ガチャを引く
		if( _loadStep == 0 && _serverError == ErrorCode.Error_None )
		{
			_monsterLoaded = false;
			_renrarexGetMonsters.Clear();
			GameHelper.Log( "Draw Premium Renrarex request." );
			// The tutorial home draw is always a single gem draw, whatever the ten-pull flag or
			// ticket count says.
			if( TutorialHomeFlag == true )
			{
				// ガチャID(ガチャチケット無しの方１回)
				_drawRenrarexId = 21;
				RequestHelper.drawGacha( this, gv.GachaType.PremiumGachaOneGem );
			}
			else
			{
				if( _renrarexInfoPreOne != null )
				{
					GameHelper.Log( "renrarex cnt " + _renrarexInfoPreOne.Count );
				}
				// For example, a ten-pull outside the tutorial sends PremiumGachaTenGem with id 22
				// even when tickets are held.
				if( PullTenFlag == true )
				{
					_drawRenrarexId = 22;
					RequestHelper.drawGacha( this, gv.GachaType.PremiumGachaTenGem );
				}
				else
				{
					// A single draw uses a ticket when one is held (Count greater than 0), and
					// falls back to gems otherwise. Ten-pulls always use gems here.
					if( RenrarexTicketItem != null && 0 < RenrarexTicketItem.Count )
					{
						_drawRenrarexId = 11;
						RequestHelper.drawGacha( this, gv.GachaType.PremiumGachaOneTicet );
					}
					else
					{
						_drawRenrarexId = 21;
						RequestHelper.drawGacha( this, gv.GachaType.PremiumGachaOneGem );
					}
				}
			}
			do
			{
				yield return null;
			} while( _monsterLoaded == false );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 1;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 1;
		}

		// ガチャチケット所持数を受信していなければ受信する.
		if( _loadStep == 1 && _serverError == ErrorCode.Error_None )
		{
			// The item list is re-fetched only after a ticket draw, since only that draw changes
			// the ticket count. The condition repeats the ticket branch above.
			if( PullTenFlag==false && TutorialHomeFlag==false && RenrarexTicketItem != null && 0 < RenrarexTicketItem.Count )
			{
				ClearServerError( true );
				// onGetItemList appends to ItemData, so the list is emptied to keep each item only
				// once.
				ItemData.Clear();	// アイテム所持数引くために再取得
				_monsterLoaded = false;
				GameHelper.Log( "Get item request..." );
				RequestHelper.getItemList( this, gv.ItemType.All );
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 2;
				}
			}
			else
			{
				_loadStep = 2;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 2;
		}

		if( _loadStep == 2 && _serverError == ErrorCode.Error_None )
		{
			// チュートリアル中は0
			if( TutorialHomeFlag==true )
			{
				// Step 2 sends no request; it only clears TutorialHomeFlag and
				// TutorialRenrarexFlag so the next premium draw takes the normal branch.
				// TutorialFlag is not touched, so SetRenrarexInfoData at step 3 still uses its
				// tutorial branch while that flag is set.
				ClearServerError( true );
				TutorialHomeFlag = false;
				TutorialRenrarexFlag = false;
				_monsterLoaded = false;
				_loadStep = 3;
			}
			else if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 3;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 3;
		}

		// ガチャ情報を引いてから情報を更新する.
		if( _loadStep == 3 && _serverError == ErrorCode.Error_None )
		{
			_renrarexInfoList.Clear();					// ガチャ数が減る可能性のためガチャ情報をクリアする
			_monsterLoaded = false;
			GameHelper.Log( "Get Renrarex List request..." );
			RequestHelper.getGachaList( this );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				SetRenrarexInfoData();
				_loadStep = 4;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 4;
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// コルーチンでのイベントガチャを引く.
	/// </summary>
	private IEnumerator CoroutineServerDrawSpRenrarex(System.Action<ErrorCode> callback)
	{
		// Special draw with ids 51 and 52, followed by the same gacha list refresh as the other
		// draws.
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// ガチャを引く
		if( _loadStep == 0 && _serverError == ErrorCode.Error_None )
		{
			_monsterLoaded = false;
			_renrarexGetMonsters.Clear();
			GameHelper.Log( "Draw Event Renrarex request." );
			if( PullTenFlag == true )
			{
				_drawRenrarexId = 52;
				RequestHelper.drawGacha( this, gv.GachaType.SpecialGachaTen );
			}
			else
			{
				_drawRenrarexId = 51;
				RequestHelper.drawGacha( this, gv.GachaType.SpecialGachaOne );
			}
			do
			{
				yield return null;
			} while( _monsterLoaded == false );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 1;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 1;
		}

		// ガチャ情報を引いてから情報を更新する.
		if( _loadStep == 1 && _serverError == ErrorCode.Error_None )
		{
			_renrarexInfoList.Clear();					// ガチャ数が減る可能性のためガチャ情報をクリアする
			_monsterLoaded = false;
			GameHelper.Log( "Get Renrarex List request..." );
			RequestHelper.getGachaList( this );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				SetRenrarexInfoData();
				_loadStep = 2;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 2;
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// コルーチンでのレイドガチャを引く.
	/// </summary>
	private IEnumerator CoroutineServerDrawRaidRenrarex(System.Action<ErrorCode> callback)
	{
		// Raid draw with ids 71 and 72; the shape matches the special draw.
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// ガチャを引く
		if( _loadStep == 0 && _serverError == ErrorCode.Error_None )
		{
			_monsterLoaded = false;
			_renrarexGetMonsters.Clear();
			GameHelper.Log( "Draw Event Renrarex request." );
			if( PullTenFlag == true )
			{
				_drawRenrarexId = 72;
				RequestHelper.drawGacha( this, gv.GachaType.RaidGachaTen );
			}
			else
			{
				_drawRenrarexId = 71;
				RequestHelper.drawGacha( this, gv.GachaType.RaidGachaOne );
			}
			do
			{
				yield return null;
			} while( _monsterLoaded == false );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 1;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 1;
		}

		// ガチャ情報を引いてから情報を更新する.
		if( _loadStep == 1 && _serverError == ErrorCode.Error_None )
		{
			_renrarexInfoList.Clear();					// ガチャ数が減る可能性のためガチャ情報をクリアする
			_monsterLoaded = false;
			GameHelper.Log( "Get Renrarex List request..." );
			RequestHelper.getGachaList( this );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				SetRenrarexInfoData();
				_loadStep = 2;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 2;
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// コルーチンでのPVPガチャを引く.
	/// </summary>
	private IEnumerator CoroutineServerDrawPvpRenrarex(System.Action<ErrorCode> callback)
	{
		// Pvp draw with ids 61 and 62; the shape matches the special draw.
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// ガチャを引く
		if( _loadStep == 0 && _serverError == ErrorCode.Error_None )
		{
			_monsterLoaded = false;
			_renrarexGetMonsters.Clear();
			GameHelper.Log( "Draw Event Renrarex request." );
			if( PullTenFlag == true )
			{
				_drawRenrarexId = 62;
				RequestHelper.drawGacha( this, gv.GachaType.PvpGachaTen );
			}
			else
			{
				_drawRenrarexId = 61;
				RequestHelper.drawGacha( this, gv.GachaType.PvpGachaOne );
			}
			do
			{
				yield return null;
			} while( _monsterLoaded == false );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 1;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 1;
		}

		// ガチャ情報を引いてから情報を更新する.
		if( _loadStep == 1 && _serverError == ErrorCode.Error_None )
		{
			_renrarexInfoList.Clear();					// ガチャ数が減る可能性のためガチャ情報をクリアする
			_monsterLoaded = false;
			GameHelper.Log( "Get Renrarex List request..." );
			RequestHelper.getGachaList( this );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				SetRenrarexInfoData();
				_loadStep = 2;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 2;
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// コルーチンでの期間限定ガチャを引く.
	/// </summary>
	private IEnumerator CoroutineServerDrawLimitRenrarex(System.Action<ErrorCode> callback)
	{
		// Limited draw with ids 31 and 32, followed by the gacha list refresh; no item re-fetch
		// step follows it.
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// ガチャを引く
		if( _loadStep == 0 && _serverError == ErrorCode.Error_None )
		{
			_monsterLoaded = false;
			_renrarexGetMonsters.Clear();
			GameHelper.Log( "Draw Limit Renrarex request." );
			// Limited draws always use the ticket types, for both the single and the ten-pull.
			if( PullTenFlag == true )
			{
				_drawRenrarexId = 32;
				RequestHelper.drawGacha( this, gv.GachaType.PremiumLimitedGachaTenTicet );
			}
			else
			{
				_drawRenrarexId = 31;
				RequestHelper.drawGacha( this, gv.GachaType.PremiumLimitedGachaOneTicet );
			}
			do
			{
				yield return null;
			} while( _monsterLoaded == false );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 1;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 1;
		}

		// ガチャ情報を引いてから情報を更新する.
		if( _loadStep == 1 && _serverError == ErrorCode.Error_None )
		{
			_renrarexInfoList.Clear();					// ガチャ数が減る可能性のためガチャ情報をクリアする
			_monsterLoaded = false;
			GameHelper.Log( "Get Renrarex List request..." );
			RequestHelper.getGachaList( this );
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				SetRenrarexInfoData();
				_loadStep = 2;
			}
		}
		else if( _serverError == ErrorCode.Error_None )
		{
			_loadStep = 2;
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}


	/// <summary>
	/// コルーチンでのモンスターフラグ変更
	/// </summary>
	private IEnumerator CoroutineChangeMonsterFlag(System.Action<ErrorCode> callback)
	{
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// 一応保存しておく
		string id = DetailsMonster.Id;

		// モンスターのロックフラグを変更する
		if( _loadStep == 0  )
		{
			// This step sends without checking _serverError. After a failure _loadStep stays 0, so
			// a Retry sends the change again, reading the lock state afresh from DetailsMonster.
			_monsterLoaded = false;
			GameHelper.Log( "change monster flag request." );
			List<Monster> monsters = new  List<Monster>();
			monsters.Add( DetailsMonster );
			// The request asks for the opposite of the current lock state. The local Locked value
			// is flipped only after the server succeeds.
			if( DetailsMonster.Locked == true )
			{
				RequestHelper.changeMonsterFlag( this, monsters, gv.MonsterFlag.ResetLocked );
			}
			else
			{
				RequestHelper.changeMonsterFlag( this, monsters, gv.MonsterFlag.SetLocked );
			}
			yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
			if( _serverError == ErrorCode.Error_None )
			{
				_loadStep = 1;
			}
		}
		else
		{
			_loadStep = 1;
		}

		if( _serverError == ErrorCode.Error_None )
		{
			// For example, a locked monster sends ResetLocked; on success Locked becomes false,
			// the button turns white and LockedObj is hidden.
			DetailsMonster.Locked = !DetailsMonster.Locked;
			if( DetailsMonster.Locked == true )
			{
				// Grey (0.5) marks the lock button while the monster is locked, and white restores
				// it.
				IconSetColor( LockedBtnObj, new Color( 0.5f, 0.5f, 0.5f ) );
				LockedObj.SetActive( true );
			}
			else
			{
				IconSetColor( LockedBtnObj, new Color32( 255,255,255,255 ) );
				LockedObj.SetActive( false );
			}
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// ジェム交換.
	/// </summary>
	private IEnumerator CoroutineServerGemChange(System.Action<ErrorCode> callback)
	{
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// With no exchange selected, nothing is sent and the call finishes as a success.
		if( GemChangeData !=null )
		{
			// 交換リストにデータ保存
			if( _loadStep == 0 )
			{

				GameHelper.Log( "Gem Change id " + GemChangeData.MasterId );
				GameHelper.Log( "Gem Change request.." );
				// _monsterLoaded is cleared here, and the reply to this request ends the wait.
				_monsterLoaded = false;
				// The exchange waits with no timeout and ends only when onExchangeGem or
				// onExchangeGemFailed sets _monsterLoaded.
				RequestHelper.exchangeGem( this, GemChangeData.MasterId );

				do
				{
					yield return null;
				} while( _monsterLoaded == false );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 1;
				}
			}
			else
			{
				_loadStep = 1;
			}

			// A failed exchange leaves _loadStep at 0, so this refresh is skipped. A failed
			// refresh leaves _loadStep at 1, so a Retry only re-fetches the lineup and does not
			// exchange again.
			if( _loadStep == 1 )
			{
				// ジェム交換一覧最新情報取得
				ClearServerError( true );
				// The lineup is cleared before the re-fetch. If the re-fetch returns an empty
				// list, onGetShopLineupList leaves it empty.
				_gemChangeLineupList.Clear();
				_monsterLoaded = false;
				GameHelper.Log( "Get gem change lineup request..." );
				RequestHelper.getShopLineupList( this, gv.ShopType.ExchangeGem );
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					// Both update flags are raised only after the refreshed lineup has arrived,
					// and the warning key is passed to the scene as it is.
					IconUpdateFlag = true;
					DialogUpdateFlag = true;
					// The warning is shown through the object named "RenrarexMain", which must exist
					// in the scene.
					Dalledex.Renrarex.SceneRenrarex	sce = GameObject.Find( "RenrarexMain" ).GetComponent<Dalledex.Renrarex.SceneRenrarex>();
					sce.WarningDisp( true, "WarningChangeItem" );
				}
			}
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	/// <summary>
	/// ギアチェンジ.
	/// </summary>
	private IEnumerator CoroutineServerGearChange(System.Action<ErrorCode> callback)
	{
		ClearServerError( true );
		_sceneBase.SetErrorCodeCrear();
		// The gear exchange follows the gem exchange step for step, using GearChangeData,
		// exchangeGear and the gear lineup.
		if( GearChangeData !=null )
		{
			// 交換リストにデータ保存
			if( _loadStep == 0 )
			{

				GameHelper.Log( "Gear Change id " + GearChangeData.MasterId );
				GameHelper.Log( "Gear Change request.." );
				_monsterLoaded = false;
				RequestHelper.exchangeGear( this, GearChangeData.MasterId );

				do
				{
					yield return null;
				} while( _monsterLoaded == false );
				if( _serverError == ErrorCode.Error_None )
				{
					_loadStep = 1;
				}
			}
			else
			{
				_loadStep = 1;
			}

			if( _loadStep == 1 )
			{
				// ギア交換一覧最新情報取得
				ClearServerError( true );
				_gearChangeLineupList.Clear();
				_monsterLoaded = false;
				GameHelper.Log( "Get gear change lineup request..." );
				RequestHelper.getShopLineupList( this, gv.ShopType.ExchangeGear );
				yield return StartCoroutine( CoroutineTimeOut( ()=>{ return !_monsterLoaded; } ) );
				if( _serverError == ErrorCode.Error_None )
				{
					IconUpdateFlag = true;
					DialogUpdateFlag = true;
					Dalledex.Renrarex.SceneRenrarex	sce = GameObject.Find( "RenrarexMain" ).GetComponent<Dalledex.Renrarex.SceneRenrarex>();
					sce.WarningDisp( true, "WarningChangeItem" );
				}
			}
		}

		if( _serverError == ErrorCode.Error_None )
		{
			_serverLoaded = true;
		}
		callback(_serverError);
	}

	public void onGetEventInfo(EventInfo result)
	{
		// A single event reply only ends the wait; nothing is stored.
		_monsterLoaded = true;
	}
	/// <summary>
	/// The list is rebuilt on every load. _eventInfoRaw keeps the full list for ordering the shop
	/// lineups.
	/// </summary>
	public void onGetEventInfoList(List<EventInfo> result)
	{
		_monsterLoaded = true;
		// Both the gacha-open events and the shop event are reset first, so events missing from
		// the reply do not linger.
		EventInfoRenrarex.Clear();
		RenrarexInfoShopEve = null;
		// The reply list object itself is kept here, not copied.
		_eventInfoRaw = result;
		// シークレットセール中のガチャ表示非表示チェック
		foreach( EventInfo info in result )
		{
			if( info.Type != gv.EventType.ExGearAddLimited )
			{
				// シークレットセール以外はスルー
				continue;
			}
			// The first limited gear event whose Object4 is non-empty and not "0" sets _shopSef.
			// _shopSef is never reset here, so a value from an earlier load remains.
			string		new_shop_sef = info.Object4;
			if( !string.IsNullOrEmpty(new_shop_sef) && new_shop_sef!="0" )
			{
				// シークレットセールやっていたら一部ガチャ非表示にする
				_shopSef = new_shop_sef;
				break;
			}
		}
		foreach( EventInfo info in result )
		{
			GameHelper.Log( info.Type.ToString() + " id " + info.Object1 + " time " + info.LastTime + " " + info.Description );
			// Only gacha-open events feed the gacha lookups. For the shop-change type, the last
			// matching event wins.
			if(info.Type == gv.EventType.GachaOpen)
			{
				EventInfoRenrarex.Add( info );
			}
			else if(info.Type == gv.EventType.ShopChange)
			{
				RenrarexInfoShopEve = info;
			}
		}
	}
	public void onGetMonster(Monster result)
	{
		_monsterLoaded = true;
	}
	public void onGetMonsterList(List<Monster> result)
	{
		// The reply replaces Director.GameData.Monsters, and then the wait is ended.
		GameHelper.Log("Get Monster List success.");
		// マイモンスターリストに保存しておく
		Director.GameData.Monsters = result;
		_monsterLoaded = true;
	}
	/// <summary>
	/// Appends every monster of the reply to _renrarexGetMonsters, which the draw coroutine cleared
	/// before sending, then logs each id and the count.
	/// </summary>
	public void onDrawGacha(DrawGachaResponse response)
	{
		_monsterLoaded = true;
		// ガチャで当たったモンスター.
		foreach( Monster monster in response.GachaMonsters )
		{
			_renrarexGetMonsters.Add(monster);
		}
		foreach( Monster monster in _renrarexGetMonsters )
		{
			GameHelper.Log("monster id " + monster.Id);
		}
		GameHelper.Log( "draw renrarex success. monster cnt " + response.GachaMonsters.Length );
	}
	public void onDrawGachaFailed(int errorCode)
	{
		// Records the error through SetServerError and ends the wait. The draw coroutine then
		// keeps _loadStep at 0 and reports the error through its callback.
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log( "draw renrarex error id " + errorCode );
	}
	/// <summary>
	/// Appends to the existing list. Callers that re-fetch clear it first.
	/// </summary>
	public void onGetGachaList(List<GachaInfo> result)
	{
		foreach (GachaInfo info in result)
		{
			_renrarexInfoList.Add(info);
		}
		_monsterLoaded = true;
	}
	public void onGetGachaMonsterList(List<Monster> result)
 	{
		// The target list comes from _renrarexNowType as set just before the request. A reply for
		// any other value is dropped, but still marks the reply as received.
		switch (_renrarexNowType) {
		case UnderBtnIdType.Premium:
			// Each case empties its list before copying, so a prize list that is fetched again is
			// replaced, not merged.
			_renrarexPreMonsters.Clear ();
			foreach (Monster monster in result) {
				_renrarexPreMonsters.Add (monster);
			}
			break;
		case UnderBtnIdType.Friend:
			_renrarexFriMonsters.Clear ();
			foreach (Monster monster in result) {
				_renrarexFriMonsters.Add (monster);
			}
			break;
		case UnderBtnIdType.Special:
			_renrarexSpMonsters.Clear ();
			foreach (Monster monster in result) {
				_renrarexSpMonsters.Add (monster);
			}
			break;
		case UnderBtnIdType.Limited:
			_renrarexLimMonsters.Clear ();
			foreach (Monster monster in result) {
				_renrarexLimMonsters.Add (monster);
			}
			break;
		case UnderBtnIdType.Raid:
			_renrarexRaidMonsters.Clear ();
			foreach (Monster monster in result) {
				_renrarexRaidMonsters.Add (monster);
			}
			break;
		case UnderBtnIdType.Pvp:
			_renrarexPvpMonsters.Clear ();
			foreach (Monster monster in result) {
				_renrarexPvpMonsters.Add (monster);
			}
			break;
		default:
			break;
		}
		_monsterLoaded = true;
	}
	public void onChangeMonsterFlag(ChangeMonsterFlagResponse response)
	{
		// Only ends the wait; the coroutine changes the local Locked value.
		_monsterLoaded = true;
		GameHelper.Log( "change monster success.  " );
	}
	public void onChangeMonsterFlagFailed(int errorCode)
	{
		// Records the error and ends the wait, so the lock state shown does not change.
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log( "change monster error id " + errorCode );
	}


	/// <summary>
	/// アイテムリスト受信.
	/// </summary>
	public void onGetItemList(List<Item> result)
	{
		// Only the premium ticket is reset before the scan. The special and limited tickets keep
		// their old items when the new list lacks them.
		RenrarexTicketItem = null;
		foreach( Item it in result )
		{
			ItemData.Add(it);
			// _renrarexTicket and _limitRenrarexTicket are both "20". The limit check is a separate
			// if, so item 20 fills both RenrarexTicketItem and LimitRenrarexTicketItem.
			if( it.ItemId == _renrarexTicket )
			{
				RenrarexTicketItem = it;
			}
			else
			if( it.ItemId == _spRenrarexTicket )
			{
				// The special ticket check runs only for items that did not match the premium id,
				// while the limited check after it runs for every item.
				SpRenrarexTicketItem = it;
			}
			if( it.ItemId == _limitRenrarexTicket )
			{
				LimitRenrarexTicketItem = it;
			}
		}
		_monsterLoaded = true;
	}

	/// <summary>
	///  モンスター情報受信取得.
	/// </summary>
	public void onGetMonsterExperience(MonsterExperience result)
	{
		_monsterLoaded = true;
	}
	/// <summary>
	///  モンスター情報受信取得.
	/// </summary>
	public void onGetMonsterExperienceList(List<MonsterExperience> result)
	{
		// Replaces the stored list with the reply and ends the wait.
		MonsterExpList = result;
		_monsterLoaded = true;
		GameHelper.Log( "get monster experience success.  " );
	}

	/// <summary>
	/// ショップラインナップ情報.
	/// </summary>
	public void onGetShopLineupList(List<ShopLineup> result)
	{
		// An empty reply cannot show its shop type, so neither lineup list is changed.
		if( result.Count <= 0 )
		{
			_monsterLoaded = true;
			GameHelper.Log( "no shop lineup list " );
			return;
		}
		// The first entry's type decides which lineup list the whole reply fills.
		if( result[0].Type == gv.ShopType.ExchangeGem )
		{
			// Only the gem lineup items that an ExGemAddLimited event names in Object1 are kept,
			// so the displayed order follows the server's event order, not the order of this
			// reply.
			GameHelper.Log( "gem change lineup success.  " );

			// サーバー保存順に表示させる
			List<EventInfo>		srv_info_list = new List<EventInfo>();
			foreach( EventInfo info_it in _eventInfoRaw )
			{
				if( info_it.Type == gv.EventType.ExGemAddLimited )
				{
					srv_info_list.Add( info_it );
				}
			}
			// Object3 must parse as an int, or the sort throws. For example, values 3 and 1 order
			// the event with 1 first.
			srv_info_list.Sort( delegate( EventInfo a, EventInfo b )
				{
					return int.Parse(a.Object3) - int.Parse(b.Object3);
				}
			 );
			// ショップを表示順に並び替える
			List<ShopLineup>	lineup_list_sort = new List<ShopLineup>();
			// The lineup follows the event order. An item with no matching limited event is left
			// out, and an item matched by two events appears twice.
			foreach( EventInfo info_it in srv_info_list )
			{
				foreach( ShopLineup lineup_it in result )
				{
					if( info_it.Object1 == lineup_it.MasterId )
					{
						lineup_list_sort.Add( lineup_it );
					}
				}
			}

			// This replaces the list rather than appending, so a re-fetch needs no clear for
			// correctness.
			_gemChangeLineupList = lineup_list_sort;
		}
		else
		if( result[0].Type == gv.ShopType.ExchangeGear )
		{
			// The gear branch repeats the gem branch with ExGearAddLimited events and fills the
			// gear list.
			GameHelper.Log( "gear change lineup success.  " );

			// サーバー保存順に表示させる
			List<EventInfo>		srv_info_list = new List<EventInfo>();
			foreach( EventInfo info_it in _eventInfoRaw )
			{
				if( info_it.Type == gv.EventType.ExGearAddLimited )
				{
					srv_info_list.Add( info_it );
				}
			}
			srv_info_list.Sort( delegate( EventInfo a, EventInfo b )
				{
					return int.Parse(a.Object3) - int.Parse(b.Object3);
				}
			 );
			// ショップを表示順に並び替える
			List<ShopLineup>	lineup_list_sort = new List<ShopLineup>();
			foreach( EventInfo info_it in srv_info_list )
			{
				foreach( ShopLineup lineup_it in result )
				{
					if( info_it.Object1 == lineup_it.MasterId )
					{
						lineup_list_sort.Add( lineup_it );
					}
				}
			}

			_gearChangeLineupList = lineup_list_sort;
		}
		// When the first entry has any other shop type, both lists stay unchanged and only the
		// wait ends.
		_monsterLoaded = true;
	}

	/// <summary>
	/// Response from exchangeGear API.
	/// </summary>
	public void onExchangeGear(ExchangeGearResponse response)
	{
		// Success only ends the wait; the exchange coroutine then re-fetches the lineup.
		_monsterLoaded = true;
		GameHelper.Log( "exchange gear success.  " );
	}
	/// <summary>
	/// Response from exchangeGear API ErrorCallBack.
	/// </summary>
	public void onExchangeGearFailed(int errorCode)
	{
		// Records the error and ends the wait, so the exchange coroutine keeps _loadStep at 0.
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log( "exchange gear error id " + errorCode );
	}

	/// <summary>
	/// Response from exchangeGem   API.
	/// </summary>
	public void onExchangeGem(ExchangeGemResponse response)
	{
		// Success only ends the wait; the gem lineup re-fetch follows in the coroutine.
		_monsterLoaded = true;
		GameHelper.Log( "exchange gem success.  " );
	}
	/// <summary>
	/// Response from exchangeGem  API ErrorCallBack.
	/// </summary>
	public void onExchangeGemFailed(int errorCode)
	{
		// Records the error and ends the wait, so the gem exchange coroutine keeps _loadStep at 0.
		_monsterLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log( "exchange gem error id " + errorCode );
	}

	/// <summary>
	/// チュートリアル通知結果を受け取る.
	/// </summary>
	public void onTutorial(TutorialResponse response)
	{
		// Tutorial replies only end the wait; no code in this class sends a tutorial request.
		_monsterLoaded = true;
	}

	/// <summary>
	/// チュートリアル通知結果失敗.
	/// </summary>
	public void onTutorialFailed(int errorCode)
	{
		_monsterLoaded = true;
		// Records the error for whichever sequence is waiting, after the wait flag is set.
		SetServerError((ErrorCode)errorCode);
	}
}
