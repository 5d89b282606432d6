/*
 * Shows the detail panel for the first bingo entry in the shared RaidMenuData. The panel has a
 * title built from the localized area and mission names, one reward text line, and seven reward
 * slots, each with an icon, a count or level label and a received checkmark. Awake finds the child
 * objects by hierarchy path. Update polls RaidMenuData.BingoInfoUpdateFlag and, when it is set,
 * clears it and rebuilds the title, reward text and icons in that order. It then asks the sibling
 * RaidBingoBtnControl to reset its card animation. Every read uses BingoDetailList[0], so the list
 * needs at least one entry whenever the flag is raised.
 */
using UnityEngine;
using System;

namespace Dalledex.Raid
{
	public class RaidBingoDetailControl : MonoBehaviour
	{

		/// <summary>
		/// Shared menu state, found by the object name "RaidMenuData" in Awake; the refresh flag
		/// and the bingo list both come from here.
		/// </summary>
		private RaidMenuData _raidmenuData;

		//タイトル
		UILabel BingoTitleFont;

		//フォント
		UILabel RewardDetailFont;

		//報酬情報欄(右側)
		GameObject rck1;
		GameObject rck2;
		GameObject rck3;
		GameObject rck4;
		GameObject rck5;
		GameObject rck6;
		GameObject rck7;

		void Awake() {
			// If no object named "RaidMenuData" exists, Find returns null and this line throws, so
			// that object must be in the scene before this component wakes.
			_raidmenuData = GameObject.Find( "RaidMenuData" ).GetComponent<RaidMenuData>();

			GameObject obj = base.gameObject;

			//ビンゴタイトル表示
			GameObject BingoTitleFrame;
			BingoTitleFrame = obj.transform.FindChild( "BingoTitleFrame" ).gameObject;
			BingoTitleFont = BingoTitleFrame.transform.FindChild( "BingoTitleFont" ).GetComponent<UILabel>();
							
			//報酬情報
			//報酬はタイプごとの接尾語辞
			GameObject RewardDetailPlate;
			// The reward text label is looked up under the child "MissonMark2"; every path string
			// here must match the scene hierarchy exactly.
			RewardDetailPlate = obj.transform.FindChild( "MissonMark2" ).gameObject;
			RewardDetailFont = RewardDetailPlate.transform.FindChild( "RewardDetailFont" ).GetComponent<UILabel>();
			// Placeholder text, shown until the first flagged refresh runs CreateBingoReward.
			RewardDetailFont.text = "Item";

			GameObject RewordIcn;
			RewordIcn =  obj.transform.FindChild( "RewordIcn" ).gameObject;
			// A slash path walks two levels, RewordIcn/RewordN/RewardNcheck; renaming either level
			// in the scene makes Awake throw on .gameObject.
			rck1= RewordIcn.transform.FindChild( "Reword1/Reward1check" ).gameObject;
			rck2= RewordIcn.transform.FindChild( "Reword2/Reward2check" ).gameObject;
			rck3= RewordIcn.transform.FindChild( "Reword3/Reward3check" ).gameObject;
			rck4= RewordIcn.transform.FindChild( "Reword4/Reward4check" ).gameObject;
			rck5= RewordIcn.transform.FindChild( "Reword5/Reward5check" ).gameObject;
			rck6= RewordIcn.transform.FindChild( "Reword6/Reward6check" ).gameObject;
			rck7= RewordIcn.transform.FindChild( "Reword7/Reward7check" ).gameObject;

		}

		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{

			// The flag works as a one-shot request: it is cleared before rebuilding, so one raise
			// gives exactly one redraw, and raising it again redraws on the next frame.
			if( _raidmenuData.BingoInfoUpdateFlag == true ){
				_raidmenuData.BingoInfoUpdateFlag = false;
				
				// Title, reward text and icons are independent of each other; all three read entry
				// 0.
				CreateBingoTitle();
				CreateBingoReward();
				CreateBingoIcn();

				//ボタンアニメを初期化する
				RaidBingoBtnControl script = this.GetComponent< RaidBingoBtnControl >();
				// RaidBingoBtnControl must sit on this same GameObject, otherwise GetComponent
				// returns null and this call throws.
				script.CardInit();
			}
		}




		/// <summary>
		/// ビンゴの選択中の情報を生成する
		/// </summary>
		public void CreateBingoTitle(){

			//マップ名を割り振り
			String areaName = _raidmenuData.BingoDetailList[0].AreaName;
			// The area key is localized first, and the mission key is localized below.
			string mapName = GameData.GetLocalizedText(areaName, string.Empty);

			//舞台名からエンターを消す
			string mapWord ="";
			// Line breaks are removed from the localized area name so the title stays on one line;
			// for example "North\nField" and a mission "Hunt" become "NorthField Hunt".
			mapWord = mapName.Replace ("\n", string.Empty);

			//ミッション名を割り振り
			String missionWord = _raidmenuData.BingoDetailList[0].Name;
			string missionName = GameData.GetLocalizedText(missionWord, string.Empty);

			//タイトルフォントに割り当て
			BingoTitleFont.text = mapWord + " " + missionName;
		}





		/// <summary>
		/// ビンゴの報酬情報を生成する
		/// </summary>
		public void CreateBingoReward(){

			//ビンゴの番号
			int bingoNum = 0;

			//1つ目をビンゴ報酬に適用
			//報酬情報適用
			RewardDetailFont.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[bingoNum].CompleteItemName, string.Empty);

			// Only the seventh slot's kind and count decide the suffix on this line; the seventh
			// slot has no count label of its own in CreateBingoIcn.
			string ex = null;

		    switch( (int)_raidmenuData.BingoDetailList[ bingoNum ].RewardKind7 ){
			case (int)gv.BingoRewordType.Item:
				// For example, a localized name "Potion" with RewardCount7 = 3 shows "Potionx3".
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount7.ToString();
				RewardDetailFont.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[bingoNum].CompleteItemName, string.Empty) + ex;
				break;
			case (int)gv.BingoRewordType.Equip:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount7.ToString();
				RewardDetailFont.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[bingoNum].CompleteItemName, string.Empty) + ex;
				break;
			// Region keeps the unsuffixed text set before the switch.
			case (int)gv.BingoRewordType.Region:
				break;
			// Monster and any other kind show the name with no count.
			default:
				RewardDetailFont.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[bingoNum].CompleteItemName, string.Empty);
				break;
			}
		}

		/// <summary>
		/// モンスターアイコンチェンジ
		/// </summary>
		public void IconChange( string modelID ,GameObject icon){
			
			// The UISprite is expected on the icon object itself, not on a child.
			UISprite sprite = icon.GetComponent<UISprite>();

			// atlasがnullに成るのはAwakeが動いてsnap以外では一度も読み込まれていないから。
			// atlasがnullならそれっぽいのを持ってくる
			{
				// The atlas is looked up on every call; if the lookup returns null, the sprite
				// keeps whatever atlas it already had.
				GameObject obj = GameHelper.GetMonsetrIconAtlas( modelID );
				if( obj != null ){
					sprite.atlas = obj.GetComponent<UIAtlas>();
				}
			}

			// The sprite name is set only when some atlas is present, either new or kept from
			// before; otherwise the icon is left unchanged.
			if( sprite.atlas != null ){
				sprite.spriteName = GameHelper.GenerateMonsterIconName( modelID, true );
			}

		}

		/// <summary>
		/// アイテムアイコンチェンジ
		/// </summary>
		public void ItemIconChange( string modelID ,GameObject icon){
			
			// Same pattern as IconChange, but with the item atlas and item icon names; it is used
			// for Item and Equip rewards.
			UISprite sprite = icon.GetComponent<UISprite>();
			
			// atlasがnullに成るのはAwakeが動いてsnap以外では一度も読み込まれていないから。
			// atlasがnullならそれっぽいのを持ってくる
			{
				GameObject obj = GameHelper.GetItemIconAtlas( modelID );
				if( obj != null ){
					sprite.atlas = obj.GetComponent<UIAtlas>();
				}
			}

			if( sprite.atlas != null ){ 
				sprite.spriteName = GameHelper.GenerateItemIconName( modelID, true );
			}
		}

		/// <summary>
		/// ビンゴ報酬アイコンの更新状態
		/// </summary>
		public void CreateBingoIcn(){

			// Like the other builders, this reads only the first bingo entry.
			int bingoNum = 0;
			GameObject obj = base.gameObject;

			GameObject RewordIcn;
			GameObject Reword1 ;
			GameObject Reword2 ;
			GameObject Reword3 ;
			GameObject Reword4 ;
			GameObject Reword5 ;
			GameObject Reword6 ;
			GameObject Reword7 ;

			// Children are found again on each refresh rather than cached; the paths must match
			// the ones used in Awake.
			RewordIcn = obj.transform.Find("RewordIcn").gameObject;

			Reword1 = RewordIcn.transform.Find("Reword1").gameObject;
			Reword2 = RewordIcn.transform.Find("Reword2").gameObject;
			Reword3 = RewordIcn.transform.Find("Reword3").gameObject;
			Reword4 = RewordIcn.transform.Find("Reword4").gameObject;
			Reword5 = RewordIcn.transform.Find("Reword5").gameObject;
			Reword6 = RewordIcn.transform.Find("Reword6").gameObject;
			Reword7 = RewordIcn.transform.Find("Reword7").gameObject;


			// Only slots 1 to 6 get a label; the seventh slot's count appears in the
			// RewardDetailFont line built by CreateBingoReward.
			UILabel r1Num = Reword1.transform.FindChild("Reword1Font").GetComponent<UILabel>();
			UILabel r2Num = Reword2.transform.FindChild("Reword2Font").GetComponent<UILabel>();
			UILabel r3Num = Reword3.transform.FindChild("Reword3Font").GetComponent<UILabel>();
			UILabel r4Num = Reword4.transform.FindChild("Reword4Font").GetComponent<UILabel>();
			UILabel r5Num = Reword5.transform.FindChild("Reword5Font").GetComponent<UILabel>();
			UILabel r6Num = Reword6.transform.FindChild("Reword6Font").GetComponent<UILabel>();




			//種別取得
			long rewKind1 = (long)_raidmenuData.BingoDetailList[bingoNum].RewardKind1;
			long rewKind2 = (long)_raidmenuData.BingoDetailList[bingoNum].RewardKind2;
			long rewKind3 = (long)_raidmenuData.BingoDetailList[bingoNum].RewardKind3;
			long rewKind4 = (long)_raidmenuData.BingoDetailList[bingoNum].RewardKind4;
			long rewKind5 = (long)_raidmenuData.BingoDetailList[bingoNum].RewardKind5;
			long rewKind6 = (long)_raidmenuData.BingoDetailList[bingoNum].RewardKind6;
			long rewKind7 = (long)_raidmenuData.BingoDetailList[bingoNum].RewardKind7;

			//受け取り済みであるかのチェック
			rck1.SetActive(false);
			// Together with rck1 above, every checkmark is hidden before the slots are refilled,
			// and only Complete slots are shown again at the end, so no checkmark carries over
			// from an earlier refresh.
			rck2.SetActive(false);
			rck3.SetActive(false);
			rck4.SetActive(false);
			rck5.SetActive(false);
			rck6.SetActive(false);
			rck7.SetActive(false);

			//種別で差し替え
			string msm1 = _raidmenuData.BingoDetailList[bingoNum].RewardModelId1;
			// The long kind is compared with int case constants after implicit widening. Item and
			// Equip use the item atlas and Region uses the monster atlas; Monster and unknown
			// kinds keep the slot's previous sprite.
			switch( rewKind1 ){
			case (int)gv.BingoRewordType.Item:
				//アイテムの場合
				ItemIconChange(msm1 ,Reword1);
				break;
			case (int)gv.BingoRewordType.Equip:
				//装備の場合
				ItemIconChange(msm1 ,Reword1);
				break;
			case (int)gv.BingoRewordType.Region:
				//領域展開権のばあい
				IconChange(msm1 ,Reword1);
				break;
			default:
				break;
			}

		    string ex = null;

			// The label is "x" plus the count for Item and Equip, for example "x5", and "Lv." plus
			// the count for Region, Monster and anything else, for example "Lv.3".
			switch( (int)_raidmenuData.BingoDetailList[ bingoNum ].RewardKind1 ){
			case (int)gv.BingoRewordType.Item:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount1.ToString();
				break;
			case (int)gv.BingoRewordType.Equip:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount1.ToString();
				break;
			case (int)gv.BingoRewordType.Region:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount1.ToString();
				break;
			case (int)gv.BingoRewordType.Monster:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount1.ToString();
				break;
			default:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount1.ToString();
				break;
			}

			r1Num.text = ex;

			//報酬情報2番
			string msm2 = _raidmenuData.BingoDetailList[bingoNum].RewardModelId2;
			// Slots 2 to 6 repeat slot 1's icon and label rules with their own fields, so a rule
			// change must be made in every block.
			switch( rewKind2 ){
			case (int)gv.BingoRewordType.Item:
				ItemIconChange(msm2 ,Reword2);
				break;
			case (int)gv.BingoRewordType.Equip:
				ItemIconChange(msm2 ,Reword2);
				break;
			case (int)gv.BingoRewordType.Region:
				IconChange(msm2 ,Reword2);
				break;
			default:
				break;
			}

			ex = null;
			switch( (int)_raidmenuData.BingoDetailList[ bingoNum ].RewardKind2 ){
			case (int)gv.BingoRewordType.Item:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount2.ToString();
				break;
			case (int)gv.BingoRewordType.Equip:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount2.ToString();
				break;
			case (int)gv.BingoRewordType.Region:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount2.ToString();
				break;
			case (int)gv.BingoRewordType.Monster:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount2.ToString();
				break;
			default:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount2.ToString();
				break;
			}
			r2Num.text = ex;

			//報酬情報3番
			string msm3 = _raidmenuData.BingoDetailList[bingoNum].RewardModelId3;
			switch( rewKind3 ){
			case (int)gv.BingoRewordType.Item:
				ItemIconChange(msm3 ,Reword3);
				break;
			case (int)gv.BingoRewordType.Equip:
				ItemIconChange(msm3 ,Reword3);
				break;
			case (int)gv.BingoRewordType.Region:
				IconChange(msm3 ,Reword3);
				break;
			default:
				break;
			}

			ex = null;
			switch( (int)_raidmenuData.BingoDetailList[ bingoNum ].RewardKind3 ){
			case (int)gv.BingoRewordType.Item:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount3.ToString();
				break;
			case (int)gv.BingoRewordType.Equip:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount3.ToString();
				break;
			case (int)gv.BingoRewordType.Region:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount3.ToString();
				break;
			case (int)gv.BingoRewordType.Monster:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount3.ToString();
				break;
			default:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount3.ToString();
				break;
			}
			r3Num.text = ex;

			//報酬情報4番
			string msm4 = _raidmenuData.BingoDetailList[bingoNum].RewardModelId4;
			switch( rewKind4 ){
			case (int)gv.BingoRewordType.Item:
				ItemIconChange(msm4 ,Reword4);
				break;
			case (int)gv.BingoRewordType.Equip:
				ItemIconChange(msm4 ,Reword4);
				break;
			case (int)gv.BingoRewordType.Region:
				IconChange(msm4 ,Reword4);
				break;
			default:
				break;
			}

			ex = null;
			switch( (int)_raidmenuData.BingoDetailList[ bingoNum ].RewardKind4 ){
			case (int)gv.BingoRewordType.Item:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount4.ToString();
				break;
			case (int)gv.BingoRewordType.Equip:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount4.ToString();
				break;
			case (int)gv.BingoRewordType.Region:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount4.ToString();
				break;
			case (int)gv.BingoRewordType.Monster:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount4.ToString();
				break;
			default:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount4.ToString();
				break;
			}
			r4Num.text = ex;


			//報酬情報5番
			string msm5 = _raidmenuData.BingoDetailList[bingoNum].RewardModelId5;
			switch( rewKind5 ){
			case (int)gv.BingoRewordType.Item:
				ItemIconChange(msm5 ,Reword5);
				break;
			case (int)gv.BingoRewordType.Equip:
				ItemIconChange(msm5 ,Reword5);
				break;
			case (int)gv.BingoRewordType.Region:
				IconChange(msm5 ,Reword5);
				break;
			default:
				break;
			}

			ex = null;
			switch( (int)_raidmenuData.BingoDetailList[ bingoNum ].RewardKind5 ){
			case (int)gv.BingoRewordType.Item:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount5.ToString();
				break;
			case (int)gv.BingoRewordType.Equip:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount5.ToString();
				break;
			case (int)gv.BingoRewordType.Region:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount5.ToString();
				break;
			case (int)gv.BingoRewordType.Monster:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount5.ToString();
				break;
			default:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount5.ToString();

				break;
			}

			r5Num.text = ex;


			//報酬情報6番
			string msm6 = _raidmenuData.BingoDetailList[bingoNum].RewardModelId6;
			switch( rewKind6 ){
			case (int)gv.BingoRewordType.Item:
				ItemIconChange(msm6 ,Reword6);
				break;
			case (int)gv.BingoRewordType.Equip:
				ItemIconChange(msm6 ,Reword6);
				break;
			case (int)gv.BingoRewordType.Region:
				IconChange(msm6 ,Reword6);
				break;
			default:
				break;
			}

			ex = null;
			switch( (int)_raidmenuData.BingoDetailList[ bingoNum ].RewardKind6){
			case (int)gv.BingoRewordType.Item:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount6.ToString();
				break;
			case (int)gv.BingoRewordType.Equip:
				ex = "x" + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount6.ToString();
				break;
			case (int)gv.BingoRewordType.Region:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount6.ToString();
				break;
			case (int)gv.BingoRewordType.Monster:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount6.ToString();
				break;
			default:
				ex = "Lv." + _raidmenuData.BingoDetailList[ bingoNum ].RewardCount6.ToString();
				break;
			}

			r6Num.text = ex;

			//報酬情報7番
			string msm7 = _raidmenuData.BingoDetailList[bingoNum].RewardModelId7;
			// Slot 7 gets only its icon here.
			switch( rewKind7 ){
			case (int)gv.BingoRewordType.Item:
				ItemIconChange(msm7 ,Reword7);
				break;
			case (int)gv.BingoRewordType.Equip:
				ItemIconChange(msm7 ,Reword7);
				break;
			case (int)gv.BingoRewordType.Region:
				IconChange(msm7 ,Reword7);
				break;
			default:
				break;
			}

			//報酬受け取り済みであるかのチェック
			//列挙型
			if (_raidmenuData.BingoDetailList [bingoNum].RewardStatus1 == gv.BingoStatus.Complete) {
				// Only a Complete status shows the check; any other status leaves it hidden by the
				// reset above.
				rck1.SetActive (true);
			} 
			if (_raidmenuData.BingoDetailList [bingoNum].RewardStatus2 == gv.BingoStatus.Complete) {
				rck2.SetActive (true);
			} 
			if (_raidmenuData.BingoDetailList [bingoNum].RewardStatus3 == gv.BingoStatus.Complete) {
				rck3.SetActive (true);
			} 
			if (_raidmenuData.BingoDetailList [bingoNum].RewardStatus4 == gv.BingoStatus.Complete) {
				rck4.SetActive (true);
			} 
			if (_raidmenuData.BingoDetailList [bingoNum].RewardStatus5 == gv.BingoStatus.Complete) {
				rck5.SetActive (true);
			} 
			if (_raidmenuData.BingoDetailList [bingoNum].RewardStatus6 == gv.BingoStatus.Complete) {
				rck6.SetActive (true);
			} 
			if (_raidmenuData.BingoDetailList [bingoNum].RewardStatus7 == gv.BingoStatus.Complete) {
				rck7.SetActive (true);
			} 


		}

	}

}
