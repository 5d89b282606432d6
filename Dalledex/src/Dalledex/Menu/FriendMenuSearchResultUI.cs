/*
 * Builds the friend detail panel and fills it from the Info fields of FriendMenuData. Start clones
 * FriendSpriteObj under FriendSearchResultContents as "FriendInfo" and records the rank icon's
 * original position. Each frame, Update checks DetailUpdateFlag. When the flag is set, ShowDetail
 * writes the code, name, message, level, rank icon, leader monster icon, name, level, type, rarity
 * stars, stats, bonuses, leader skill and tap icon, and the flag is then lowered.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class FriendMenuSearchResultUI : MonoBehaviour {
	
		public GameObject FriendSpriteObj;

		private Vector3 orgPos;

		/// <summary>
		/// Indexed directly by the tap skill id: 0 gives an empty sprite name and 1 to 9 give the
		/// matching icon name.
		/// </summary>
		private string[] _tapSkillName = new string[]{string.Empty, "icon_tap_1", "icon_tap_2", "icon_tap_3", "icon_tap_4", "icon_tap_5", "icon_tap_6", "icon_tap_7", "icon_tap_8", "icon_tap_9"};

		/// <summary>
		/// Numbering runs None = 0 and Attack = 1 through Normal = 9.
		/// </summary>
		public enum MonsterType : long
		{
			None,
			Attack = 1,
			PhysicalFitness,
			combo,
			chain,
			HpAddition,
			AtkAddition,
			Ring,
			Material,
			Normal,
		}
		
		private FriendMenuData _friendmenuData;

		private GameObject FriendInfo;

		void Start () {

			_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();

			GameObject base_obj = GameObject.Find("FriendSearchResultContents");

			// The clone is renamed "FriendInfo" because later lookups build paths such as
			// "FriendInfo/FriendMonsterICN" from this name.
			FriendInfo = NGUITools.AddChild(base_obj, FriendSpriteObj);
			
			FriendInfo.name = "FriendInfo";
			
			GameObject FriendRankObj = GameObject.Find("FriendRANK");
			// orgPos is captured once, so each later rank icon correction starts from the same
			// place instead of adding to the previous shift.
			orgPos = FriendRankObj.transform.localPosition;


		}
		
		// Update is called once per frame
		void Update ()
		{
			if(_friendmenuData.DetailUpdateFlag)
			{	
				ShowDetail();
				// The flag is cleared after ShowDetail, so one request redraws the panel once.
				_friendmenuData.DetailUpdateFlag = false;
			}
		}

		private void ShowDetail()
		{

			//フレンドコード部分ここから
			UILabel friend_id_txt
			= FriendInfo.transform.FindChild("FriendIDFont").GetComponent<UILabel>();
			
			friend_id_txt.text = _friendmenuData.InfoFriendCode;
			//フレンドコード部分ここまで
			
			//フレンド名部分ここから
			UILabel name_txt
			= FriendInfo.transform.FindChild("FriendNameFont").GetComponent<UILabel>();
			
			name_txt.text = _friendmenuData.InfoFriendName;
			//フレンド名部分ここまで
			
			//フレンドコメント部分ここから
			UILabel comment_txt
			= FriendInfo.transform.FindChild("FriendCommentsFont").GetComponent<UILabel>();
			
			comment_txt.text = _friendmenuData.InfoFriendMessage;
			//フレンドコメント部分ここまで
			
			//フレンドランク部分ここから
			UILabel rank_txt
			= FriendInfo.transform.FindChild("FriendRankFont").GetComponent<UILabel>();
			
			rank_txt.text = _friendmenuData.InfoFriendLevel.ToString();
			//フレンドランク部分ここまで
				
			//プレイヤーランク

			GameObject FriendRank = GameObject.Find("FriendRANK");

			UISprite FriendRankSprite = FriendRank.GetComponent<UISprite>();
				
			int rank = (int)_friendmenuData.InfoFriendRank;
				
			FriendRankSprite.spriteName = GameHelper.GetRankIconName(rank);
				
			UISpriteData SpriteInfo = FriendRankSprite.GetAtlasSprite();
				
			UIRect SpriteSize = FriendRankSprite.GetComponent<UIRect>();
				
			Vector3 OrgPos = SpriteSize.transform.localPosition;
				
			// The widget is resized to the atlas sprite's own width and height, and its local
			// position is put back so the resize leaves it where it was.
			SpriteSize.SetRect(0, 0, SpriteInfo.width, SpriteInfo.height);
				
			// Next, the icon is moved right of orgPos by 86 minus the sprite width. A 60-wide
			// sprite sits 26 right of orgPos, while a 100-wide one sits 14 to the left.
			SpriteSize.transform.localPosition = OrgPos;
				
			//プレイヤーランク部分のスプライト横幅の差分取得
			int SpriteLengthDiff = 86 - SpriteInfo.width;
				
			//プレイヤーランクの位置補正
			SpriteSize.transform.localPosition = new Vector3(this.orgPos.x + SpriteLengthDiff, this.orgPos.y, this.orgPos.z);
			
			

			//----------フレンド先モンスター画像差し替え

			GameObject FriendMonsterIcn = GameObject.Find(FriendInfo.name + "/FriendMonsterICN"); 

			// FriendMenuCommon is read from the same FriendMenuData object that holds the shared
			// data.
			FriendMenuCommon _friendmenucommon = GameObject.Find("FriendMenuData").GetComponent<FriendMenuCommon>();
			
			_friendmenucommon.IconChange(_friendmenuData.InfoLeaderMonsterModelId, FriendMonsterIcn);
			//----------フレンド先モンスター画像差し替え

			//フレンドリーダーモンスター名部分ここから
			UILabel FriendLeaderNameFont
			= FriendInfo.transform.FindChild("FriendMonsterNameFont").GetComponent<UILabel>();
			
			FriendLeaderNameFont.text = GameData.GetLocalizedText(_friendmenuData.InfoLeaderName, string.Empty);
			//フレンドリーダーモンスター名部分ここまで

	
			//フレンドリーダーモンスターレベル部分ここから
			NumberOfSprites FriendLeaderLevel
			= FriendInfo.transform.FindChild("FriendMonsterLevel").GetComponent<NumberOfSprites>();
			
			// A leader at its maximum level shows "M" in yellow; below the maximum it shows "L"
			// plus the level with every colour flag off.
			if (_friendmenuData.InfoLeaderLevel == _friendmenuData.InfoLeaderMaxLevel)
			{
				FriendLeaderLevel.text = "M";

				FriendLeaderLevel.Yellow = true;
				FriendLeaderLevel.Red = false;
				FriendLeaderLevel.Green = false;
			}
			else
			{
				FriendLeaderLevel.text = "L" + _friendmenuData.InfoLeaderLevel.ToString();
				
				FriendLeaderLevel.Yellow = false;
				FriendLeaderLevel.Red = false;
				FriendLeaderLevel.Green = false;
			}
			//フレンドリーダーモンスターレベル部分ここまで
			
			//フレンドリーダーモンスターレアリティ部分ここから
			UILocalize MonsterTypeFont= FriendInfo.transform.FindChild("FriendMonsterTypeFont").gameObject.GetComponent<UILocalize>();

			long s_type = _friendmenuData.InfoLeaderType;

			// Types 1 to 10 each pick a localisation key, and the keys are not in numeric order (3
			// uses MO_31 and 4 uses MO_30). Any other value keeps whatever key the UILocalize
			// already had.
			switch (s_type)
			{
				case 1:
					MonsterTypeFont.key = "MO_28";
					break;
				case 2:
					MonsterTypeFont.key = "MO_29";
					break;
				case 3:
					MonsterTypeFont.key = "MO_31";
					break;
				case 4:
					MonsterTypeFont.key = "MO_30";
					break;
				case 5:
					MonsterTypeFont.key = "MO_68";
					break;
				case 6:
					MonsterTypeFont.key = "MO_69";
					break;
				case 7:
					MonsterTypeFont.key = "MO_70";
					break;
				case 8:
					MonsterTypeFont.key = "MO_71";
					break;
				case 9:
					MonsterTypeFont.key = "MO_72";
					break;
				case 10:
					MonsterTypeFont.key = "MO_73";
					break;
			}

			MonsterTypeFont.value = GameData.GetLocalizedText(MonsterTypeFont.key, string.Empty);
			
			long rare = _friendmenuData.InfoLeaderRarity;
			
			GameHelper.Log("rare:" + rare);
			// Stars 1 to 8 are hidden first, then stars 1 through rare are shown. With rare 3,
			// stars 1 to 3 are visible, and with rare 0 none are. These paths resolve under this
			// component's transform through the FriendInfo name.
			for(long k = 1; k < 9; k++){
				transform.FindChild(FriendInfo.name + "/IconStar" + k.ToString()).gameObject.SetActive(false);

			}
			//レアリティアイコン表示継続処理
			for(long j = 1; j < (rare + 1); j++){
				transform.FindChild(FriendInfo.name + "/IconStar" + j.ToString()).gameObject.SetActive(true);

			}
			//フレンドリーダーモンスターレアリティ部分ここまで
			
			//フレンドリーダースキル部分ここから
			UILabel LeaderHpFont
			= FriendInfo.transform.FindChild("HpFont").GetComponent<UILabel>();
			
			LeaderHpFont.text = _friendmenuData.InfoLeaderHp.ToString();

			UILabel LeaderAtkFont
			= FriendInfo.transform.FindChild("AtkFont").GetComponent<UILabel>();
			
			LeaderAtkFont.text = _friendmenuData.InfoLeaderAtk.ToString();

			UILabel LeaderCostFont
			= FriendInfo.transform.FindChild("CostFont").GetComponent<UILabel>();

			LeaderCostFont.text = _friendmenuData.InfoLeaderCost.ToString();

			GameObject LeaderHpAddObj = FriendInfo.transform.FindChild("HpAddFont").gameObject;

			// The "+" bonus labels are shown only for positive values; zero or negative values
			// hide the label.
			if (_friendmenuData.InfoLeaderHpAdd > 0)
			{
				LeaderHpAddObj.SetActive(true);

				UILabel LeaderHpAddFont = LeaderHpAddObj.GetComponent<UILabel>();

				LeaderHpAddFont.text = "+" + _friendmenuData.InfoLeaderHpAdd.ToString();
			}
			else
			{
				LeaderHpAddObj.gameObject.SetActive(false);
			}

			GameObject LeaderAtkAddObj = FriendInfo.transform.FindChild("AtkAddFont").gameObject;

			if (_friendmenuData.InfoLeaderAtkAdd > 0)
			{
				LeaderAtkAddObj.SetActive(true);

				UILabel LeaderAtkAddFont = LeaderAtkAddObj.GetComponent<UILabel>();

				LeaderAtkAddFont.text = "+" + _friendmenuData.InfoLeaderAtkAdd.ToString();
			}
			else
			{
				LeaderAtkAddObj.gameObject.SetActive(false);
			}

			UILabel LeaderSkillTitleFont
			= FriendInfo.transform.FindChild("LeaderSkillTitleFont").GetComponent<UILabel>();

			// An empty skill id or description falls back to the MO_95 text.
			if (_friendmenuData.InfoLeaderAttackSkillId != string.Empty)
			{
				LeaderSkillTitleFont.text = GameData.GetLocalizedText(_friendmenuData.InfoLeaderAttackSkillId, string.Empty);
			}
			else
			{
				LeaderSkillTitleFont.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			
			UILabel LeaderSkillExpFont
			= FriendInfo.transform.FindChild("LeaderSkillExpFont").GetComponent<UILabel>();
			
			if (_friendmenuData.InfoLeaderAttackDescription != string.Empty)
			{
				// The description key is localised together with the leader skill effect value.
				LeaderSkillExpFont.text = GameData.GetLocalizedLeaderSkillDescription(_friendmenuData.InfoLeaderAttackDescription, _friendmenuData.Infoleader_LeaderSkillEffectValue);
				
			}
			else
			{
				LeaderSkillExpFont.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			
			//フレンドリーダースキル部分ここまで

			//タップアイコン
			UISprite tap_icon = FriendInfo.transform.FindChild("Tapicon").GetComponent<UISprite>();
			GameObject tap_icon_obj = FriendInfo.transform.FindChild("Tapicon").gameObject;
			
			//タップスキルIDを見てスプライト名変更変更
			int tap_id = int.Parse(_friendmenuData.Infoleader_tapskill_id);
		
			if(9 < tap_id)
			{
				//スキル掲載なしの為タップアイコン削除し終了
				tap_icon_obj.SetActive(false);
				GameHelper.Log("TapSkillId Error:" + tap_id);
			}
			else{
				tap_icon.spriteName = _tapSkillName[int.Parse(_friendmenuData.Infoleader_tapskill_id)];
			}

		}
		
		

	}
}
