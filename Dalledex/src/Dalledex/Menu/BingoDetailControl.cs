/*
 * Keeps a reward detail box in step with a shared BingoMenuData object that it finds by name in
 * the scene. Another component picks a card by setting SelectCardDifficultyID and raising
 * BingoDetailInfoUpdateFlag. On the next frame, Update lowers the flag and rebuilds the box from
 * the matching BingoDetailList entry in a fixed order: the title, then the last reward's text,
 * then the seven reward icons with their counts, levels and ticks, and finally
 * BingoBtnControl.CardInit. Awake must run before any rebuild, because it caches the two labels
 * and the seven tick objects that the builders write to. IconChange and ItemIconChange are the two
 * sprite-swapping helpers, and CreateBingoIcn chooses between them by reward kind.
 */
using UnityEngine;

namespace Dalledex.Menu
{
/// <summary>
/// Fills the detail box for the chosen card from BingoMenuData: title, last-reward text, up to
/// seven reward icons with count or level, and tick marks. Every child name looked up here must
/// exist in the prefab, or Awake or CreateBingoIcn throws.
/// </summary>
public class BingoDetailControl : MonoBehaviour {

	/// <summary>
	/// Shared with whatever selects cards. This class reads the flag, the selected index and the
	/// detail list from it, and writes back only the flag, always to false.
	/// </summary>
	private BingoMenuData _bingomenuData;
	/// <summary>
	/// Cached in Awake. CreateBingoTitle overwrites it on every refresh, and no other method here
	/// writes it.
	/// </summary>
	private UILabel  BingoTitleFont;
	/// <summary>
	/// Cached in Awake and given placeholder text there. CreateBingoReward rewrites it on each
	/// refresh.
	/// </summary>
	private UILabel  RewardDetailFont;

	/// <summary>
	/// Tick objects for reward slots 1 to 7, cached once in Awake and reused for every card.
	/// </summary>
	private GameObject rck1,rck2,rck3,rck4,rck5,rck6,rck7;
	// Use this for initialization
	void Awake () 
	{
		// Needs a scene object named "BingoMenuData" with that component at Awake; without it
		// every later access throws.
		_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();

		// Every lookup below is a path relative to this component's own object, so the script has
		// to sit on the detail box root for the names to resolve.
		var lt_DetailBoxObj = this.gameObject;

		// The title label is two levels down, under BingoTitleFrame and then BingoTitleFont. A
		// missing name makes the lookup return null, and the following .gameObject or GetComponent
		// call then throws.
		var lt_BingoTitleFrame					= lt_DetailBoxObj.transform.FindChild("BingoTitleFrame").gameObject;
			BingoTitleFont				   = lt_BingoTitleFrame.transform.FindChild("BingoTitleFont").GetComponent<UILabel>();

		// The reward text label sits under a child named MissonMark2, and that name has to match
		// the hierarchy exactly as written.
		var lt_RewardDetailFrame				= lt_DetailBoxObj.transform.FindChild("MissonMark2").gameObject;
			RewardDetailFont		           = lt_RewardDetailFrame.transform.FindChild("RewardDetailFont").GetComponent<UILabel>();
		// Placeholder text only; CreateBingoReward overwrites it before the box is shown with
		// data.
		RewardDetailFont.text = "Item";

		// The tick paths mix two spellings, "RewordN" for the slot and "RewardNcheck" for the
		// tick, and both have to match the hierarchy letter for letter.
		var lt_RewardIcn					= lt_DetailBoxObj.transform.FindChild("RewordIcn").gameObject;
		// Check marks are cached once because CreateBingoIcn hides all seven and re-shows only
		// completed ones on every refresh.
		rck1            	= lt_RewardIcn.transform.FindChild("Reword1/Reward1check").gameObject;
		rck2            	= lt_RewardIcn.transform.FindChild("Reword2/Reward2check").gameObject;
		rck3            	= lt_RewardIcn.transform.FindChild("Reword3/Reward3check").gameObject;
		rck4            	= lt_RewardIcn.transform.FindChild("Reword4/Reward4check").gameObject;
		rck5            	= lt_RewardIcn.transform.FindChild("Reword5/Reward5check").gameObject;
		rck6            	= lt_RewardIcn.transform.FindChild("Reword6/Reward6check").gameObject;
		rck7            	= lt_RewardIcn.transform.FindChild("Reword7/Reward7check").gameObject;	//リワード最大7種
	}

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () 
	{
		// Polled each frame; the flag is cleared before rebuilding, so one set of the flag gives
		// exactly one rebuild.
		if(_bingomenuData.BingoDetailInfoUpdateFlag == true)
		{
			//UI反映
			_bingomenuData.BingoDetailInfoUpdateFlag = false;
			// All three builders read the same SelectCardDifficultyID, and they run back to back
			// in one frame, so they describe one card. The flag is already false at this point, so
			// if any builder throws, the refresh stops part way and nothing retries until the flag
			// is set again.
			CreateBingoTitle();			//タイトルを作成
			CreateBingoReward();		//リワードUITextを作成
			CreateBingoIcn();			//リワードアイコンを作成・配置

			// Fetched on each refresh rather than cached in Awake.
			var lt_BingoBtnControl = this.GetComponent<BingoBtnControl>();
			// Runs after the three builders, so BingoBtnControl sees the box already filled for
			// this card. Throws if that component is not on the same object.
			lt_BingoBtnControl.CardInit();	//カード情報を入れる？
		}
	}

	/// <summary>
	/// SelectCardDifficultyID is used directly as an index into BingoDetailList, so it must be
	/// within the list's range.
	/// </summary>
	public void CreateBingoTitle()
	{
		//クエストのタイトルを作る
		int lt_Index = (int)_bingomenuData.SelectCardDifficultyID;

		// AreaName and Name are passed through GameData.GetLocalizedText, and the box shows the
		// results rather than the raw fields.
		string GetAreaName = GameData.GetLocalizedText(_bingomenuData.BingoDetailList [lt_Index].AreaName, string.Empty);
		// Line breaks are stripped from the area name so the title stays on one line, e.g.
		// "North\nCave" becomes "NorthCave Boss".
		GetAreaName = GetAreaName.Replace("\n", string.Empty);
		// The title is the area name, one space, then the quest name, e.g. area "Forest" and name
		// "Ruins" give "Forest Ruins". Line breaks are removed only from the area name, so a break
		// inside Name stays in the title.
		string GetResultName = GameData.GetLocalizedText(_bingomenuData.BingoDetailList [lt_Index].Name, string.Empty);

												//クエスト名
		BingoTitleFont.text = GetAreaName + " " + GetResultName;
	}

	/// <summary>
	/// Only reward slot 7 drives this label. Gold kinds append the count, e.g. count 500 gives
	/// "&lt;item name&gt;x500"; every other kind shows the name alone.
	/// </summary>
	public void CreateBingoReward()
	{
		// The index is read with no range check. A value outside the list throws before the label
		// is touched, so the previous card's text stays visible.
		int lt_RewardIndex = (int)_bingomenuData.SelectCardDifficultyID;

		// last reward
		string lt_RewardText = null;

		// The stored RewardKind7 value is cast to gv.BingoRewardKind. A number with no matching
		// member goes to default and shows only the localized CompleteItemName.
		switch ((gv.BingoRewardKind)_bingomenuData.BingoDetailList[lt_RewardIndex].RewardKind7) {

		case gv.BingoRewardKind.Gold:
			{
				// lt_RewardText is built only in the two gold branches, and it is appended
				// straight after the name with no space between them.
				lt_RewardText = "x" + _bingomenuData.BingoDetailList[lt_RewardIndex].RewardCount7.ToString();
				RewardDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[lt_RewardIndex].CompleteItemName, string.Empty) + lt_RewardText;
				break;
			}
		// This branch is identical to Gold, so Gold and Fake_Gold look the same in this label. For
		// example, a count of 1000 gives the item name followed by "x1000" for either kind.
		case gv.BingoRewardKind.Fake_Gold:
			{
				lt_RewardText = "x" + _bingomenuData.BingoDetailList[lt_RewardIndex].RewardCount7.ToString();
				RewardDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[lt_RewardIndex].CompleteItemName, string.Empty) + lt_RewardText;
				break;
			}
		// Paid_Gem has its own case but produces exactly what default does: the localized
		// CompleteItemName with no count.
		case gv.BingoRewardKind.Paid_Gem:
			{
				RewardDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[lt_RewardIndex].CompleteItemName, string.Empty);
				break;
			}
		default:
			{
				RewardDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[lt_RewardIndex].CompleteItemName, string.Empty);
				break;
			}
		}
	}

	//アイコン変更（モンスター）
	public void IconChange(string modelID, GameObject icon)
	{
		// A null atlas from the helper keeps the sprite's current atlas, and the sprite name is
		// still set against it; with no atlas at all the icon is left unchanged.
		UISprite lt_Sprite = icon.GetComponent<UISprite>();

		// If the icon object has no UISprite, lt_Sprite is null and the atlas access below throws.
		// The atlas and the sprite name are both derived from the same modelID.
		GameObject atlasObj = GameHelper.GetMonsetrIconAtlas(modelID);
		if (atlasObj != null) {
			lt_Sprite.atlas = atlasObj.GetComponent<UIAtlas>();
		}
		if (lt_Sprite.atlas != null) {
			lt_Sprite.spriteName = GameHelper.GenerateMonsterIconName (modelID, true);
		}
	}

	//アイコン変更（アイテム）
	public void ItemIconChange(string modelID, GameObject icon)
	{
		// Same steps as IconChange, but using the item atlas and item sprite-name helpers from
		// GameHelper. CreateBingoIcn calls it for the Gold, Fake_Gold and Item kinds. A missing
		// UISprite throws here as well.
		UISprite lt_Sprite = icon.GetComponent<UISprite>();

		GameObject atlasObj = GameHelper.GetItemIconAtlas(modelID);
		if (atlasObj != null) {
			lt_Sprite.atlas = atlasObj.GetComponent<UIAtlas>();
		}
		if (lt_Sprite.atlas != null) {
			// If no new atlas was found and none was already set, the sprite name stays as it was.
			lt_Sprite.spriteName = GameHelper.GenerateItemIconName (modelID, true);
		}
	}

	/// <summary>
	/// Slots 1 to 6 get an icon, a count or level, and a tick; slot 7 gets only its icon and tick
	/// here, since its text is handled by CreateBingoReward.
	/// </summary>
	public void CreateBingoIcn()
	{
		// The same unchecked index as the other two builders, so an out-of-range selection throws
		// here before any tick or slot text changes.
		int i = (int)_bingomenuData.SelectCardDifficultyID;

		//リワードアイコンを作成・配置
		var lt_DetailBoxObj		    = this.gameObject;
		// Unlike the ticks, the slot objects, labels and level displays are looked up again on
		// every call. A missing child name throws on the .gameObject or GetComponent that follows.
		var lt_RewardIcn			= lt_DetailBoxObj.transform.Find("RewordIcn").gameObject;
		var lt_RewardIcn1			= lt_RewardIcn.transform.Find("Reword1").gameObject;
		var lt_RewardIcn2			= lt_RewardIcn.transform.Find("Reword2").gameObject;
		var lt_RewardIcn3			= lt_RewardIcn.transform.Find("Reword3").gameObject;
		var lt_RewardIcn4			= lt_RewardIcn.transform.Find("Reword4").gameObject;
		var lt_RewardIcn5			= lt_RewardIcn.transform.Find("Reword5").gameObject;
		var lt_RewardIcn6			= lt_RewardIcn.transform.Find("Reword6").gameObject;
		var lt_RewardIcn7			= lt_RewardIcn.transform.Find("Reword7").gameObject;	//リワード最大7種
		UILabel lt_Reword1Font     = lt_RewardIcn1.transform.FindChild ("Reword1Font").GetComponent<UILabel> ();
		UILabel lt_Reword2Font     = lt_RewardIcn2.transform.FindChild ("Reword2Font").GetComponent<UILabel> ();
		UILabel lt_Reword3Font     = lt_RewardIcn3.transform.FindChild ("Reword3Font").GetComponent<UILabel> ();
		UILabel lt_Reword4Font     = lt_RewardIcn4.transform.FindChild ("Reword4Font").GetComponent<UILabel> ();
		UILabel lt_Reword5Font     = lt_RewardIcn5.transform.FindChild ("Reword5Font").GetComponent<UILabel> ();
		UILabel lt_Reword6Font     = lt_RewardIcn6.transform.FindChild ("Reword6Font").GetComponent<UILabel> ();

		// Each count label's GameObject is found again by the same name so it can be switched on
		// or off, while the UILabel fetched above receives the text.
		var lt_Reword1obj			= lt_RewardIcn1.transform.FindChild ("Reword1Font").gameObject;
		var lt_Reword2obj			= lt_RewardIcn2.transform.FindChild ("Reword2Font").gameObject;
		var lt_Reword3obj			= lt_RewardIcn3.transform.FindChild ("Reword3Font").gameObject;
		var lt_Reword4obj			= lt_RewardIcn4.transform.FindChild ("Reword4Font").gameObject;
		var lt_Reword5obj			= lt_RewardIcn5.transform.FindChild ("Reword5Font").gameObject;
		var lt_Reword6obj			= lt_RewardIcn6.transform.FindChild ("Reword6Font").gameObject;

		// Each slot has two mutually exclusive displays: the "x" count label for gold kinds, and
		// the level sprite for all other kinds.
		var lt_R1level				= lt_RewardIcn1.transform.FindChild ("R1Level").gameObject;
		var lt_R2level				= lt_RewardIcn2.transform.FindChild ("R2Level").gameObject;
		var lt_R3level				= lt_RewardIcn3.transform.FindChild ("R3Level").gameObject;
		var lt_R4level				= lt_RewardIcn4.transform.FindChild ("R4Level").gameObject;
		var lt_R5level				= lt_RewardIcn5.transform.FindChild ("R5Level").gameObject;
		var lt_R6level				= lt_RewardIcn6.transform.FindChild ("R6Level").gameObject;

		// The NumberOfSprites component on each level object holds the "L" text and three colour
		// flags. It lives on the same object that lt_RNlevel toggles.
		NumberOfSprites R1 = lt_RewardIcn1.transform.FindChild("R1Level").GetComponent<NumberOfSprites>();
		NumberOfSprites R2 = lt_RewardIcn2.transform.FindChild("R2Level").GetComponent<NumberOfSprites>();
		NumberOfSprites R3 = lt_RewardIcn3.transform.FindChild("R3Level").GetComponent<NumberOfSprites>();
		NumberOfSprites R4 = lt_RewardIcn4.transform.FindChild("R4Level").GetComponent<NumberOfSprites>();
		NumberOfSprites R5 = lt_RewardIcn5.transform.FindChild("R5Level").GetComponent<NumberOfSprites>();
		NumberOfSprites R6 = lt_RewardIcn6.transform.FindChild("R6Level").GetComponent<NumberOfSprites>();


		// The kinds are read as ints for the icon switches, while the text switches cast the same
		// fields to gv.BingoRewardKind. Both compare the same stored value.
		int re1kind = (int)_bingomenuData.BingoDetailList[i].RewardKind1;
		int re2kind = (int)_bingomenuData.BingoDetailList[i].RewardKind2;
		int re3kind = (int)_bingomenuData.BingoDetailList[i].RewardKind3;
		int re4kind = (int)_bingomenuData.BingoDetailList[i].RewardKind4;
		int re5kind = (int)_bingomenuData.BingoDetailList[i].RewardKind5;
		int re6kind = (int)_bingomenuData.BingoDetailList[i].RewardKind6;
		int re7kind = (int)_bingomenuData.BingoDetailList[i].RewardKind7;


		// All ticks are cleared first so that a tick from a previously shown card never remains.
		rck1.SetActive (false);
		rck2.SetActive (false);
		rck3.SetActive (false);
		rck4.SetActive (false);
		rck5.SetActive (false);
		rck6.SetActive (false);
		rck7.SetActive (false);


		// For each slot, the icon switch runs before the text switch, but the two are independent:
		// one picks the sprite, and the other picks the count label or the level display.
		string id1 = _bingomenuData.BingoDetailList[i].RewardModelId1;

		// Gold kinds, items and monsters swap the icon; unknown kinds keep whatever sprite the
		// slot already shows, which may belong to the previous card.
		switch (re1kind) 
		{
		// Gold and Fake_Gold take the item atlas path, the same one Item uses.
		case (int)gv.BingoRewardKind.Gold:
			{
				ItemIconChange (id1, lt_RewardIcn1);
				break;
			}
		case (int)gv.BingoRewardKind.Fake_Gold:
			{
				ItemIconChange (id1, lt_RewardIcn1);
				break;
			}
		// Monster is the only kind in this switch routed to IconChange. Paid_Gem is not listed, so
		// a Paid_Gem slot keeps its previous icon.
		case (int)gv.BingoRewardKind.Monster:
			{
				IconChange (id1, lt_RewardIcn1);
				break;
			}
		case (int)gv.BingoRewardKind.Item:
			{
				ItemIconChange (id1, lt_RewardIcn1);
				break;
			}
		default:
			{
				break;
			}
		}

		string Reword1Text = null;

		// Gold kinds show "x" plus the count, e.g. 300 gives "x300". Every other kind shows "L"
		// plus the same count field, e.g. 5 gives "L5", and leaves the text null.
		switch ((gv.BingoRewardKind)_bingomenuData.BingoDetailList[i].RewardKind1) {

		case gv.BingoRewardKind.Gold:
			{
				Reword1Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount1.ToString();
				lt_Reword1obj.SetActive (true);
				lt_R1level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Fake_Gold:
			{
				// This branch is identical to Gold. For example, a Fake_Gold count of 1000 also
				// shows "x1000".
				Reword1Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount1.ToString();
				lt_Reword1obj.SetActive (true);
				lt_R1level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Paid_Gem:
			{
				// The Paid_Gem, Monster and default branches are identical. Each hides the count
				// label, shows the level display and writes "L" plus RewardCount1, e.g. a Monster
				// with count 12 shows "L12".
				lt_Reword1obj.SetActive (false);
				lt_R1level.SetActive (true);
				R1.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount1.ToString();
				// All three colour flags are cleared so the level is drawn without a highlight
				// colour.
				R1.Yellow = false;
				R1.Red = false;
				R1.Green = false;
				break;
			}
		case gv.BingoRewardKind.Monster:
			{
				lt_Reword1obj.SetActive (false);
				lt_R1level.SetActive (true);
				R1.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount1.ToString();
				R1.Yellow = false;
				R1.Red = false;
				R1.Green = false;
				break;
			}
		default:
			{
				// Item kinds land here. An item reward therefore shows its item icon from the icon
				// switch together with an "L" level, not an "x" count.
				lt_Reword1obj.SetActive (false);
				lt_R1level.SetActive (true);
				R1.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount1.ToString();
				R1.Yellow = false;
				R1.Red = false;
				R1.Green = false;
				break;
			}
		}
		// Null for non-gold kinds, which clears the label's old text even though it is hidden.
		lt_Reword1Font.text = Reword1Text;


		// Slot 2 repeats slot 1's two steps with the matching 2 fields and objects, and slots 3 to
		// 6 follow the same pattern below.
		string id2 = _bingomenuData.BingoDetailList[i].RewardModelId2;

		switch (re2kind) 
		{
		case (int)gv.BingoRewardKind.Gold:
			{
				ItemIconChange (id2, lt_RewardIcn2);
				break;
			}
		case (int)gv.BingoRewardKind.Fake_Gold:
			{
				ItemIconChange (id2, lt_RewardIcn2);
				break;
			}
		case (int)gv.BingoRewardKind.Monster:
			{
				IconChange (id2, lt_RewardIcn2);
				break;
			}
		case (int)gv.BingoRewardKind.Item:
			{
				ItemIconChange (id2, lt_RewardIcn2);
				break;
			}
		default:
			{
				break;
			}
		}

		// As in slot 1, the text stays null unless the kind is Gold or Fake_Gold.
		string Reword2Text = null;

		switch ((gv.BingoRewardKind)_bingomenuData.BingoDetailList[i].RewardKind2) {

		case gv.BingoRewardKind.Gold:
			{
				Reword2Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount2.ToString();
				lt_Reword2obj.SetActive (true);
				lt_R2level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Fake_Gold:
			{
				Reword2Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount2.ToString();
				lt_Reword2obj.SetActive (true);
				lt_R2level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Paid_Gem:
			{
				lt_Reword2obj.SetActive (false);
				lt_R2level.SetActive (true);
				R2.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount2.ToString();
				R2.Yellow = false;
				R2.Red = false;
				R2.Green = false;
				break;
			}
		case gv.BingoRewardKind.Monster:
			{
				lt_Reword2obj.SetActive (false);
				lt_R2level.SetActive (true);
				R2.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount2.ToString();
				R2.Yellow = false;
				R2.Red = false;
				R2.Green = false;
				break;
			}
		default:
			{
				lt_Reword2obj.SetActive (false);
				lt_R2level.SetActive (true);
				R2.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount2.ToString();
				R2.Yellow = false;
				R2.Red = false;
				R2.Green = false;
				break;
			}
		}
		// Assigned after the switch in every case, so a count left over from the previous card
		// never survives in slot 2's label.
		lt_Reword2Font.text = Reword2Text;


		string id3 = _bingomenuData.BingoDetailList[i].RewardModelId3;

		// Slot 3: an unknown kind keeps the old sprite here, but the text switch below still shows
		// a level for it through default.
		switch (re3kind) 
		{
		case (int)gv.BingoRewardKind.Gold:
			{
				ItemIconChange (id3, lt_RewardIcn3);
				break;
			}
		case (int)gv.BingoRewardKind.Fake_Gold:
			{
				ItemIconChange (id3, lt_RewardIcn3);
				break;
			}
		case (int)gv.BingoRewardKind.Monster:
			{
				IconChange (id3, lt_RewardIcn3);
				break;
			}
		case (int)gv.BingoRewardKind.Item:
			{
				ItemIconChange (id3, lt_RewardIcn3);
				break;
			}
		default:
			{
				break;
			}
		}

		string Reword3Text = null;

		switch ((gv.BingoRewardKind)_bingomenuData.BingoDetailList[i].RewardKind3) {

		case gv.BingoRewardKind.Gold:
			{
				Reword3Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount3.ToString();
				lt_Reword3obj.SetActive (true);
				lt_R3level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Fake_Gold:
			{
				Reword3Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount3.ToString();
				lt_Reword3obj.SetActive (true);
				lt_R3level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Paid_Gem:
			{
				lt_Reword3obj.SetActive (false);
				lt_R3level.SetActive (true);
				R3.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount3.ToString();
				R3.Yellow = false;
				R3.Red = false;
				R3.Green = false;
				break;
			}
		case gv.BingoRewardKind.Monster:
			{
				lt_Reword3obj.SetActive (false);
				lt_R3level.SetActive (true);
				R3.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount3.ToString();
				R3.Yellow = false;
				R3.Red = false;
				R3.Green = false;
				break;
			}
		default:
			{
				lt_Reword3obj.SetActive (false);
				lt_R3level.SetActive (true);
				R3.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount3.ToString();
				R3.Yellow = false;
				R3.Red = false;
				R3.Green = false;
				break;
			}
		}
		lt_Reword3Font.text = Reword3Text;



		string id4 = _bingomenuData.BingoDetailList[i].RewardModelId4;

		// Slot 4 follows the same rules. A Gold kind with count 300 gets an item icon, shows
		// "x300" and hides R4Level.
		switch (re4kind) 
		{
		case (int)gv.BingoRewardKind.Gold:
			{
				ItemIconChange (id4, lt_RewardIcn4);
				break;
			}
		case (int)gv.BingoRewardKind.Fake_Gold:
			{
				ItemIconChange (id4, lt_RewardIcn4);
				break;
			}
		case (int)gv.BingoRewardKind.Monster:
			{
				IconChange (id4, lt_RewardIcn4);
				break;
			}
		case (int)gv.BingoRewardKind.Item:
			{
				ItemIconChange (id4, lt_RewardIcn4);
				break;
			}
		default:
			{
				break;
			}
		}

		string Reword4Text = null;

		switch ((gv.BingoRewardKind)_bingomenuData.BingoDetailList[i].RewardKind4) {

		case gv.BingoRewardKind.Gold:
			{
				Reword4Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount4.ToString();
				lt_Reword4obj.SetActive (true);
				lt_R4level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Fake_Gold:
			{
				Reword4Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount4.ToString();
				lt_Reword4obj.SetActive (true);
				lt_R4level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Paid_Gem:
			{
				lt_Reword4obj.SetActive (false);
				lt_R4level.SetActive (true);
				R4.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount4.ToString();
				R4.Yellow = false;
				R4.Red = false;
				R4.Green = false;
				break;
			}
		case gv.BingoRewardKind.Monster:
			{
				lt_Reword4obj.SetActive (false);
				lt_R4level.SetActive (true);
				R4.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount4.ToString();
				R4.Yellow = false;
				R4.Red = false;
				R4.Green = false;
				break;
			}
		default:
			{
				lt_Reword4obj.SetActive (false);
				lt_R4level.SetActive (true);
				R4.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount4.ToString();
				R4.Yellow = false;
				R4.Red = false;
				R4.Green = false;
				break;
			}
		}
		lt_Reword4Font.text = Reword4Text;



		string id5 = _bingomenuData.BingoDetailList[i].RewardModelId5;

		// Slot 5: for every non-gold kind, the colour flags on R5 are cleared again, so no
		// highlight set on it earlier carries over to a new card.
		switch (re5kind) 
		{
		case (int)gv.BingoRewardKind.Gold:
			{
				ItemIconChange (id5, lt_RewardIcn5);
				break;
			}
		case (int)gv.BingoRewardKind.Fake_Gold:
			{
				ItemIconChange (id5, lt_RewardIcn5);
				break;
			}
		case (int)gv.BingoRewardKind.Monster:
			{
				IconChange (id5, lt_RewardIcn5);
				break;
			}
		case (int)gv.BingoRewardKind.Item:
			{
				ItemIconChange (id5, lt_RewardIcn5);
				break;
			}
		default:
			{
				break;
			}
		}

		string Reword5Text = null;

		switch ((gv.BingoRewardKind)_bingomenuData.BingoDetailList[i].RewardKind5) {

		case gv.BingoRewardKind.Gold:
			{
				Reword5Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount5.ToString();
				lt_Reword5obj.SetActive (true);
				lt_R5level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Fake_Gold:
			{
				Reword5Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount5.ToString();
				lt_Reword5obj.SetActive (true);
				lt_R5level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Paid_Gem:
			{
				lt_Reword5obj.SetActive (false);
				lt_R5level.SetActive (true);
				R5.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount5.ToString();
				R5.Yellow = false;
				R5.Red = false;
				R5.Green = false;
				break;
			}
		case gv.BingoRewardKind.Monster:
			{
				lt_Reword5obj.SetActive (false);
				lt_R5level.SetActive (true);
				R5.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount5.ToString();
				R5.Yellow = false;
				R5.Red = false;
				R5.Green = false;
				break;
			}
		default:
			{
				lt_Reword5obj.SetActive (false);
				lt_R5level.SetActive (true);
				R5.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount5.ToString();
				R5.Yellow = false;
				R5.Red = false;
				R5.Green = false;
				break;
			}
		}
		lt_Reword5Font.text = Reword5Text;



		string id6 = _bingomenuData.BingoDetailList[i].RewardModelId6;

		// Slot 6 is the last slot with a count label and a level display. Slot 7 below gets
		// neither here.
		switch (re6kind) 
		{
		case (int)gv.BingoRewardKind.Gold:
			{
				ItemIconChange (id6, lt_RewardIcn6);
				break;
			}
		case (int)gv.BingoRewardKind.Fake_Gold:
			{
				ItemIconChange (id6, lt_RewardIcn6);
				break;
			}
		case (int)gv.BingoRewardKind.Monster:
			{
				IconChange (id6, lt_RewardIcn6);
				break;
			}
		case (int)gv.BingoRewardKind.Item:
			{
				ItemIconChange (id6, lt_RewardIcn6);
				break;
			}
		default:
			{
				break;
			}
		}

		string Reword6Text = null;

		switch ((gv.BingoRewardKind)_bingomenuData.BingoDetailList[i].RewardKind6) {

		case gv.BingoRewardKind.Gold:
			{
				Reword6Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount6.ToString();
				lt_Reword6obj.SetActive (true);
				lt_R6level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Fake_Gold:
			{
				Reword6Text = "x" + _bingomenuData.BingoDetailList[i].RewardCount6.ToString();
				lt_Reword6obj.SetActive (true);
				lt_R6level.SetActive (false);
				break;
			}
		case gv.BingoRewardKind.Paid_Gem:
			{
				lt_Reword6obj.SetActive (false);
				lt_R6level.SetActive (true);
				R6.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount6.ToString();
				R6.Yellow = false;
				R6.Red = false;
				R6.Green = false;
				break;
			}
		case gv.BingoRewardKind.Monster:
			{
				lt_Reword6obj.SetActive (false);
				lt_R6level.SetActive (true);
				R6.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount6.ToString();
				R6.Yellow = false;
				R6.Red = false;
				R6.Green = false;
				break;
			}
		default:
			{
				lt_Reword6obj.SetActive (false);
				lt_R6level.SetActive (true);
				R6.text = "L" + _bingomenuData.BingoDetailList[i].RewardCount6.ToString();
				R6.Yellow = false;
				R6.Red = false;
				R6.Green = false;
				break;
			}
		}
		lt_Reword6Font.text = Reword6Text;



		// Slot 7 runs only the icon switch. No label or level object is fetched for it, so only
		// its sprite changes in this method.
		string id7 = _bingomenuData.BingoDetailList[i].RewardModelId7;

		switch (re7kind) 
		{
		case (int)gv.BingoRewardKind.Gold:
			{
				ItemIconChange (id7, lt_RewardIcn7);
				break;
			}
		case (int)gv.BingoRewardKind.Fake_Gold:
			{
				ItemIconChange (id7, lt_RewardIcn7);
				break;
			}
		case (int)gv.BingoRewardKind.Monster:
			{
				IconChange (id7, lt_RewardIcn7);
				break;
			}
		case (int)gv.BingoRewardKind.Item:
			{
				ItemIconChange (id7, lt_RewardIcn7);
				break;
			}
		default:
			{
				break;
			}
		}

		//完了したリワードにチェック印をつける。
		if (_bingomenuData.BingoDetailList [i].RewardStatus1 == gv.BingoStatus.Complete) 
		{
			// Only the Complete status shows a tick. Every other status leaves the tick hidden by
			// the reset earlier in this method.
			rck1.SetActive (true);
		}
		// Each slot's status is checked independently, so any mix of the seven ticks can be shown.
		if (_bingomenuData.BingoDetailList [i].RewardStatus2 == gv.BingoStatus.Complete) 
		{
			rck2.SetActive (true);
		}
		if (_bingomenuData.BingoDetailList [i].RewardStatus3 == gv.BingoStatus.Complete) 
		{
			rck3.SetActive (true);
		}
		if (_bingomenuData.BingoDetailList [i].RewardStatus4 == gv.BingoStatus.Complete) 
		{
			rck4.SetActive (true);
		}
		if (_bingomenuData.BingoDetailList [i].RewardStatus5 == gv.BingoStatus.Complete) 
		{
			rck5.SetActive (true);
		}
		if (_bingomenuData.BingoDetailList [i].RewardStatus6 == gv.BingoStatus.Complete) 
		{
			rck6.SetActive (true);
		}
		if (_bingomenuData.BingoDetailList [i].RewardStatus7 == gv.BingoStatus.Complete) 
		{
			// Slot 7's tick follows the same status rule as the others, even though its text is
			// written to RewardDetailFont.
			rck7.SetActive (true);
		}
	}
}
}
