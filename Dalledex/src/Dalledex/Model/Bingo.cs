/*
 * Maps one bingo card between a string-keyed dictionary and rows of the "bingo" table, and tracks
 * progress on the card slot by slot. parse fills the properties from a dictionary, decode then
 * restores Name, and serialize turns the properties back into text columns that follow the layout
 * declared in setSchema. GetStatus and SetStatus share one 16-slot numbering: slots 0–8 are the
 * nine condition statuses and slots 9–15 are the seven reward statuses. updateClearStatus and
 * rewindCompleteStatus use that numbering to move slots between Clear and Complete, and putLog
 * prints the same slots as a compact grid of marks.
 */
using UnityLibs;
using System.Collections.Generic;

namespace Dalledex.Model
{
	/// <summary>
	/// Holds one card: identity and placement fields, then seven reward slots and nine condition
	/// slots. Each reward slot has a kind, name, id, model id, count, monster level and status.
	/// Each condition slot has a type, text, achieved count, target and status. A completion item
	/// name and AchievementCount close the list. Every property is a plain auto-property, and all
	/// logic lives in the methods below.
	/// </summary>
	public class Bingo : ModelBase {
		//備考
		//  "gift_name1"~"gift_name7"
		//      報酬名
		//  "gift_id1"~"gift_id7"
		//      報酬id
		//  "gift_model_id1"~"gift_model_id7"
		//      報酬モデルid
		//  "gift_count1"~"gift_count7"
		//      個数
		//  "gift_monster_level1"~"gift_monster_level7"
		//      モンスター報酬には0スター以上の数値が入る


		//ID
		public string Id { get; set; }

		//ビンゴ名
		public string Name { get; set; }

		//ビンゴ種別 gv.BingoType
		public gv.BingoType Type { get; set; }

		//エリアID
		public string AreaId { get; set; }

		//難易度 QuestMenu.DifficultType
		public QuestMenu.DifficultType Difficult { get; set; }

		//インデックス
		public long Index { get; set; }

		//エリア名
		public string AreaName { get; set; }

		//報酬種類
		public gv.GiftType RewardKind1 { get; set; }
		/// <summary>
		/// Reward slot n maps to the columns gift_kind n, gift_name n, gift_id n, gift_model_id n,
		/// gift_count n, gift_monster_level n and reward_status n. The gift_id column goes into
		/// Reward n, not into RewardName n.
		/// </summary>
		public string RewardName1 { get; set; }
		public string Reward1 { get; set; }
		public string RewardModelId1 { get; set; }
		/// <summary>
		/// Every slot keeps both a count and a monster level. putLog shows the level when
		/// RewardKind is gv.GiftType.Monster and shows the count otherwise.
		/// </summary>
		public long RewardCount1 { get; set; }
		public long RewardMonsterLevel1 { get; set; }
		/// <summary>
		/// Reward statuses 1 to 7 are slots 9 to 15 in GetStatus and SetStatus, so RewardStatus1 is
		/// slot 9.
		/// </summary>
		public gv.BingoStatus RewardStatus1 { get; set; }
		public gv.GiftType RewardKind2 { get; set; }
		public string RewardName2 { get; set; }
		public string Reward2 { get; set; }
		public string RewardModelId2 { get; set; }
		public long RewardCount2 { get; set; }
		public long RewardMonsterLevel2 { get; set; }
		/// <summary>
		/// Slot 10 in GetStatus and SetStatus.
		/// </summary>
		public gv.BingoStatus RewardStatus2 { get; set; }
		public gv.GiftType RewardKind3 { get; set; }
		public string RewardName3 { get; set; }
		public string Reward3 { get; set; }
		public string RewardModelId3 { get; set; }
		public long RewardCount3 { get; set; }
		public long RewardMonsterLevel3 { get; set; }
		/// <summary>
		/// Slot 11 in GetStatus and SetStatus.
		/// </summary>
		public gv.BingoStatus RewardStatus3 { get; set; }
		public gv.GiftType RewardKind4 { get; set; }
		public string RewardName4 { get; set; }
		public string Reward4 { get; set; }
		public string RewardModelId4 { get; set; }
		public long RewardCount4 { get; set; }
		public long RewardMonsterLevel4 { get; set; }
		/// <summary>
		/// Slot 12 in GetStatus and SetStatus.
		/// </summary>
		public gv.BingoStatus RewardStatus4 { get; set; }
		public gv.GiftType RewardKind5 { get; set; }
		public string RewardName5 { get; set; }
		public string Reward5 { get; set; }
		public string RewardModelId5 { get; set; }
		public long RewardCount5 { get; set; }
		public long RewardMonsterLevel5 { get; set; }
		/// <summary>
		/// Slot 13 in GetStatus and SetStatus.
		/// </summary>
		public gv.BingoStatus RewardStatus5 { get; set; }
		public gv.GiftType RewardKind6 { get; set; }
		public string RewardName6 { get; set; }
		public string Reward6 { get; set; }
		public string RewardModelId6 { get; set; }
		public long RewardCount6 { get; set; }
		public long RewardMonsterLevel6 { get; set; }
		/// <summary>
		/// Slot 14 in GetStatus and SetStatus.
		/// </summary>
		public gv.BingoStatus RewardStatus6 { get; set; }
		public gv.GiftType RewardKind7 { get; set; }
		public string RewardName7 { get; set; }
		public string Reward7 { get; set; }
		public string RewardModelId7 { get; set; }
		public long RewardCount7 { get; set; }
		public long RewardMonsterLevel7 { get; set; }
		/// <summary>
		/// This is slot 15. It is also the slot that any index outside 0–14 reaches, because the
		/// default case of both switches lands here. putLog marks it "*" rather than "o" when it is
		/// Complete.
		/// </summary>
		public gv.BingoStatus RewardStatus7 { get; set; }

		//条件種類
		public gv.BingoConditionType ConditionType1 { get; set; }
		//条件テキスト
		public string ConditionText1 { get; set; }
		//達成数
		public long ConditionCount1 { get; set; }
		//目標数
		public long ConditionTarget1 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus1 { get; set; }
		//条件種類
		public gv.BingoConditionType ConditionType2 { get; set; }
		//条件テキスト
		public string ConditionText2 { get; set; }
		//達成数
		public long ConditionCount2 { get; set; }
		//目標数
		public long ConditionTarget2 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus2 { get; set; }
		//条件種類
		public gv.BingoConditionType ConditionType3 { get; set; }
		//条件テキスト
		public string ConditionText3 { get; set; }
		//達成数
		public long ConditionCount3 { get; set; }
		//目標数
		public long ConditionTarget3 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus3 { get; set; }
		//条件種類
		public gv.BingoConditionType ConditionType4 { get; set; }
		//条件テキスト
		public string ConditionText4 { get; set; }
		//達成数
		public long ConditionCount4 { get; set; }
		//目標数
		public long ConditionTarget4 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus4 { get; set; }
		//条件種類
		public gv.BingoConditionType ConditionType5 { get; set; }
		//条件テキスト
		public string ConditionText5 { get; set; }
		//達成数
		public long ConditionCount5 { get; set; }
		//目標数
		public long ConditionTarget5 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus5 { get; set; }
		//条件種類
		public gv.BingoConditionType ConditionType6 { get; set; }
		//条件テキスト
		public string ConditionText6 { get; set; }
		//達成数
		public long ConditionCount6 { get; set; }
		//目標数
		public long ConditionTarget6 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus6 { get; set; }
		//条件種類
		public gv.BingoConditionType ConditionType7 { get; set; }
		//条件テキスト
		public string ConditionText7 { get; set; }
		//達成数
		public long ConditionCount7 { get; set; }
		//目標数
		public long ConditionTarget7 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus7 { get; set; }
		//条件種類
		public gv.BingoConditionType ConditionType8 { get; set; }
		//条件テキスト
		public string ConditionText8 { get; set; }
		//達成数
		public long ConditionCount8 { get; set; }
		//目標数
		public long ConditionTarget8 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus8 { get; set; }
		//条件種類
		public gv.BingoConditionType ConditionType9 { get; set; }
		//条件テキスト
		public string ConditionText9 { get; set; }
		//達成数
		public long ConditionCount9 { get; set; }
		//目標数
		public long ConditionTarget9 { get; set; }
		//条件ステータス
		public gv.BingoStatus ConditionStatus9 { get; set; }

		//	"complete_item_name"
		//		達成報酬名
		public string CompleteItemName { get; set; }
		//達成数
		public long AchievementCount { get; set; }

		/// <summary>
		/// Leaves every property at its default: null strings, zero numbers and the zero value of
		/// each enum. serialize calls ToString on the reward strings and on CompleteItemName, so
		/// those must be assigned before a freshly built instance is serialized.
		/// </summary>
		public Bingo() {}


		/// <summary>
		/// Names the table that this model's rows belong to.
		/// </summary>
		public override string TableName { get { return "bingo"; } }

		/// <summary>
		/// Declares id as the primary key and every other column as TEXT, numbers and enums
		/// included. Because storage is text, serialize writes numbers as strings and parse reads
		/// them back with long.Parse. To rename a column, change the same key in serialize and
		/// parse as well.
		/// </summary>
		protected override void setSchema( List<Schema> param ) {
			List<Schema> schema = new List<Schema> {
				new Schema( "TEXT", "id", Schema.Attribute.PRIMARY_KEY ),

				new Schema( "TEXT", "name" ),
				new Schema( "TEXT", "type" ),
				new Schema( "TEXT", "area_id" ),
				new Schema( "TEXT", "difficult" ),
				new Schema( "TEXT", "bingo_index" ),
				new Schema( "TEXT", "area_name" ),

				new Schema( "TEXT", "gift_kind1" ),
				new Schema( "TEXT", "gift_name1" ),
				new Schema( "TEXT", "gift_id1" ),
				new Schema( "TEXT", "gift_model_id1" ),
				new Schema( "TEXT", "gift_count1" ),
				new Schema( "TEXT", "gift_monster_level1" ),
				new Schema( "TEXT", "reward_status1" ),
				new Schema( "TEXT", "gift_kind2" ),
				new Schema( "TEXT", "gift_name2" ),
				new Schema( "TEXT", "gift_id2" ),
				new Schema( "TEXT", "gift_model_id2" ),
				new Schema( "TEXT", "gift_count2" ),
				new Schema( "TEXT", "gift_monster_level2" ),
				new Schema( "TEXT", "reward_status2" ),
				new Schema( "TEXT", "gift_kind3" ),
				new Schema( "TEXT", "gift_name3" ),
				new Schema( "TEXT", "gift_id3" ),
				new Schema( "TEXT", "gift_model_id3" ),
				new Schema( "TEXT", "gift_count3" ),
				new Schema( "TEXT", "gift_monster_level3" ),
				new Schema( "TEXT", "reward_status3" ),
				new Schema( "TEXT", "gift_kind4" ),
				new Schema( "TEXT", "gift_name4" ),
				new Schema( "TEXT", "gift_id4" ),
				new Schema( "TEXT", "gift_model_id4" ),
				new Schema( "TEXT", "gift_count4" ),
				new Schema( "TEXT", "gift_monster_level4" ),
				new Schema( "TEXT", "reward_status4" ),
				new Schema( "TEXT", "gift_kind5" ),
				new Schema( "TEXT", "gift_name5" ),
				new Schema( "TEXT", "gift_id5" ),
				new Schema( "TEXT", "gift_model_id5" ),
				new Schema( "TEXT", "gift_count5" ),
				new Schema( "TEXT", "gift_monster_level5" ),
				new Schema( "TEXT", "reward_status5" ),
				new Schema( "TEXT", "gift_kind6" ),
				new Schema( "TEXT", "gift_name6" ),
				new Schema( "TEXT", "gift_id6" ),
				new Schema( "TEXT", "gift_model_id6" ),
				new Schema( "TEXT", "gift_count6" ),
				new Schema( "TEXT", "gift_monster_level6" ),
				new Schema( "TEXT", "reward_status6" ),
				new Schema( "TEXT", "gift_kind7" ),
				new Schema( "TEXT", "gift_name7" ),
				new Schema( "TEXT", "gift_id7" ),
				new Schema( "TEXT", "gift_model_id7" ),
				new Schema( "TEXT", "gift_count7" ),
				new Schema( "TEXT", "gift_monster_level7" ),
				new Schema( "TEXT", "reward_status7" ),

				new Schema( "TEXT", "condition_type1" ),
				new Schema( "TEXT", "condition_text1" ),
				new Schema( "TEXT", "condition_count1" ),
				new Schema( "TEXT", "condition_target1" ),
				new Schema( "TEXT", "condition_status1" ),
				new Schema( "TEXT", "condition_type2" ),
				new Schema( "TEXT", "condition_text2" ),
				new Schema( "TEXT", "condition_count2" ),
				new Schema( "TEXT", "condition_target2" ),
				new Schema( "TEXT", "condition_status2" ),
				new Schema( "TEXT", "condition_type3" ),
				new Schema( "TEXT", "condition_text3" ),
				new Schema( "TEXT", "condition_count3" ),
				new Schema( "TEXT", "condition_target3" ),
				new Schema( "TEXT", "condition_status3" ),
				new Schema( "TEXT", "condition_type4" ),
				new Schema( "TEXT", "condition_text4" ),
				new Schema( "TEXT", "condition_count4" ),
				new Schema( "TEXT", "condition_target4" ),
				new Schema( "TEXT", "condition_status4" ),
				new Schema( "TEXT", "condition_type5" ),
				new Schema( "TEXT", "condition_text5" ),
				new Schema( "TEXT", "condition_count5" ),
				new Schema( "TEXT", "condition_target5" ),
				new Schema( "TEXT", "condition_status5" ),
				new Schema( "TEXT", "condition_type6" ),
				new Schema( "TEXT", "condition_text6" ),
				new Schema( "TEXT", "condition_count6" ),
				new Schema( "TEXT", "condition_target6" ),
				new Schema( "TEXT", "condition_status6" ),
				new Schema( "TEXT", "condition_type7" ),
				new Schema( "TEXT", "condition_text7" ),
				new Schema( "TEXT", "condition_count7" ),
				new Schema( "TEXT", "condition_target7" ),
				new Schema( "TEXT", "condition_status7" ),
				new Schema( "TEXT", "condition_type8" ),
				new Schema( "TEXT", "condition_text8" ),
				new Schema( "TEXT", "condition_count8" ),
				new Schema( "TEXT", "condition_target8" ),
				new Schema( "TEXT", "condition_status8" ),
				new Schema( "TEXT", "condition_type9" ),
				new Schema( "TEXT", "condition_text9" ),
				new Schema( "TEXT", "condition_count9" ),
				new Schema( "TEXT", "condition_target9" ),
				new Schema( "TEXT", "condition_status9" ),
				new Schema( "TEXT", "complete_item_name" ),
				new Schema( "TEXT", "achievement_count" ),
			};
			// Hands the locally built list on to ModelBase.
			base.setSchema( schema );
		}

		/// <summary>
		/// Builds one Column per schema column, converting each property to a string. Enums go
		/// through their numeric value, numbers through ToString, and Name through encodeBase64.
		/// The list is then passed to base.serialize, and its result is returned.
		/// </summary>
		public override List<Column> serialize() {
			List<Column> column = new List<Column>();
			// Id and AreaId are passed as they are, with no conversion.
			column.Add( new Column( "id" , Id ) );
			// Name is the only column passed through encodeBase64. Correspondingly, decode applies
			// decodeBase64 only to Name after parse.
			column.Add( new Column( "name" , encodeBase64( Name ) ) );
			// Enums are written as their numeric value. For example, a Type whose underlying value
			// is 2 is stored as "2", and parse turns it back with long.Parse and a cast.
			column.Add( new Column( "type" , ((long)Type).ToString() ) );
			column.Add( new Column( "area_id" , AreaId ) );
			// Difficult goes through int rather than long. parse reads it as long and narrows it
			// to int before casting it back.
			column.Add( new Column( "difficult" , ((int)Difficult).ToString() ) );
			column.Add( new Column( "bingo_index" , Index.ToString() ) );
			column.Add( new Column( "area_name" , AreaName ) );

			// Each reward slot writes its seven columns in a fixed kind, name, id, model id,
			// count, level, status sequence.
			column.Add( new Column( "gift_kind1" , ((long)RewardKind1).ToString() ) );
			// Calling ToString on a string property that is null throws NullReferenceException.
			// RewardName, Reward and RewardModelId of every slot must therefore be set before
			// serializing.
			column.Add( new Column( "gift_name1" , RewardName1.ToString() ) );
			column.Add( new Column( "gift_id1" , Reward1.ToString() ) );
			column.Add( new Column( "gift_model_id1" , RewardModelId1.ToString() ) );
			// Counts and levels become decimal strings; for example, a count of 15 becomes "15".
			column.Add( new Column( "gift_count1" , RewardCount1.ToString() ) );
			column.Add( new Column( "gift_monster_level1" , RewardMonsterLevel1.ToString() ) );
			column.Add( new Column( "reward_status1" , ((long)RewardStatus1).ToString() ) );
			column.Add( new Column( "gift_kind2" , ((long)RewardKind2).ToString() ) );
			column.Add( new Column( "gift_name2" , RewardName2.ToString() ) );
			column.Add( new Column( "gift_id2" , Reward2.ToString() ) );
			column.Add( new Column( "gift_model_id2" , RewardModelId2.ToString() ) );
			column.Add( new Column( "gift_count2" , RewardCount2.ToString() ) );
			column.Add( new Column( "gift_monster_level2" , RewardMonsterLevel2.ToString() ) );
			column.Add( new Column( "reward_status2" , ((long)RewardStatus2).ToString() ) );
			column.Add( new Column( "gift_kind3" , ((long)RewardKind3).ToString() ) );
			column.Add( new Column( "gift_name3" , RewardName3.ToString() ) );
			column.Add( new Column( "gift_id3" , Reward3.ToString() ) );
			column.Add( new Column( "gift_model_id3" , RewardModelId3.ToString() ) );
			column.Add( new Column( "gift_count3" , RewardCount3.ToString() ) );
			column.Add( new Column( "gift_monster_level3" , RewardMonsterLevel3.ToString() ) );
			column.Add( new Column( "reward_status3" , ((long)RewardStatus3).ToString() ) );
			column.Add( new Column( "gift_kind4" , ((long)RewardKind4).ToString() ) );
			column.Add( new Column( "gift_name4" , RewardName4.ToString() ) );
			column.Add( new Column( "gift_id4" , Reward4.ToString() ) );
			column.Add( new Column( "gift_count4" , RewardCount4.ToString() ) );
			column.Add( new Column( "gift_monster_level4" , RewardMonsterLevel4.ToString() ) );
			column.Add( new Column( "reward_status4" , ((long)RewardStatus4).ToString() ) );
			column.Add( new Column( "gift_kind5" , ((long)RewardKind5).ToString() ) );
			column.Add( new Column( "gift_name5" , RewardName5.ToString() ) );
			column.Add( new Column( "gift_model_id4" , RewardModelId4.ToString() ) );
			column.Add( new Column( "gift_id5" , Reward5.ToString() ) );
			column.Add( new Column( "gift_model_id5" , RewardModelId5.ToString() ) );
			column.Add( new Column( "gift_count5" , RewardCount5.ToString() ) );
			column.Add( new Column( "gift_monster_level5" , RewardMonsterLevel5.ToString() ) );
			column.Add( new Column( "reward_status5" , ((long)RewardStatus5).ToString() ) );
			column.Add( new Column( "gift_kind6" , ((long)RewardKind6).ToString() ) );
			column.Add( new Column( "gift_name6" , RewardName6.ToString() ) );
			column.Add( new Column( "gift_id6" , Reward6.ToString() ) );
			column.Add( new Column( "gift_model_id6" , RewardModelId6.ToString() ) );
			column.Add( new Column( "gift_count6" , RewardCount6.ToString() ) );
			column.Add( new Column( "gift_monster_level6" , RewardMonsterLevel6.ToString() ) );
			column.Add( new Column( "reward_status6" , ((long)RewardStatus6).ToString() ) );
			column.Add( new Column( "gift_kind7" , ((long)RewardKind7).ToString() ) );
			column.Add( new Column( "gift_name7" , RewardName7.ToString() ) );
			column.Add( new Column( "gift_id7" , Reward7.ToString() ) );
			column.Add( new Column( "gift_model_id7" , RewardModelId7.ToString() ) );
			column.Add( new Column( "gift_count7" , RewardCount7.ToString() ) );
			column.Add( new Column( "gift_monster_level7" , RewardMonsterLevel7.ToString() ) );
			column.Add( new Column( "reward_status7" , ((long)RewardStatus7).ToString() ) );

			// Condition texts go in as they are, without ToString, unlike the reward strings
			// above.
			column.Add( new Column( "condition_type1" , ((long)ConditionType1).ToString() ) );
			column.Add( new Column( "condition_text1" , ConditionText1 ) );
			// The achieved count and the target are written as separate columns, so progress such
			// as 3 of 5 is stored as "3" and "5".
			column.Add( new Column( "condition_count1" , ConditionCount1.ToString() ) );
			column.Add( new Column( "condition_target1" , ConditionTarget1.ToString() ) );
			column.Add( new Column( "condition_status1" , ((long)ConditionStatus1).ToString() ) );
			column.Add( new Column( "condition_type2" , ((long)ConditionType2).ToString() ) );
			column.Add( new Column( "condition_text2" , ConditionText2 ) );
			column.Add( new Column( "condition_count2" , ConditionCount2.ToString() ) );
			column.Add( new Column( "condition_target2" , ConditionTarget2.ToString() ) );
			column.Add( new Column( "condition_status2" , ((long)ConditionStatus2).ToString() ) );
			column.Add( new Column( "condition_type3" , ((long)ConditionType3).ToString() ) );
			column.Add( new Column( "condition_text3" , ConditionText3 ) );
			column.Add( new Column( "condition_count3" , ConditionCount3.ToString() ) );
			column.Add( new Column( "condition_target3" , ConditionTarget3.ToString() ) );
			column.Add( new Column( "condition_status3" , ((long)ConditionStatus3).ToString() ) );
			column.Add( new Column( "condition_type4" , ((long)ConditionType4).ToString() ) );
			column.Add( new Column( "condition_text4" , ConditionText4 ) );
			column.Add( new Column( "condition_count4" , ConditionCount4.ToString() ) );
			column.Add( new Column( "condition_target4" , ConditionTarget4.ToString() ) );
			column.Add( new Column( "condition_status4" , ((long)ConditionStatus4).ToString() ) );
			column.Add( new Column( "condition_type5" , ((long)ConditionType5).ToString() ) );
			column.Add( new Column( "condition_text5" , ConditionText5 ) );
			column.Add( new Column( "condition_count5" , ConditionCount5.ToString() ) );
			column.Add( new Column( "condition_target5" , ConditionTarget5.ToString() ) );
			column.Add( new Column( "condition_status5" , ((long)ConditionStatus5).ToString() ) );
			column.Add( new Column( "condition_type6" , ((long)ConditionType6).ToString() ) );
			column.Add( new Column( "condition_text6" , ConditionText6 ) );
			column.Add( new Column( "condition_count6" , ConditionCount6.ToString() ) );
			column.Add( new Column( "condition_target6" , ConditionTarget6.ToString() ) );
			column.Add( new Column( "condition_status6" , ((long)ConditionStatus6).ToString() ) );
			column.Add( new Column( "condition_type7" , ((long)ConditionType7).ToString() ) );
			column.Add( new Column( "condition_text7" , ConditionText7 ) );
			column.Add( new Column( "condition_count7" , ConditionCount7.ToString() ) );
			column.Add( new Column( "condition_target7" , ConditionTarget7.ToString() ) );
			column.Add( new Column( "condition_status7" , ((long)ConditionStatus7).ToString() ) );
			column.Add( new Column( "condition_type8" , ((long)ConditionType8).ToString() ) );
			column.Add( new Column( "condition_text8" , ConditionText8 ) );
			column.Add( new Column( "condition_count8" , ConditionCount8.ToString() ) );
			column.Add( new Column( "condition_target8" , ConditionTarget8.ToString() ) );
			column.Add( new Column( "condition_status8" , ((long)ConditionStatus8).ToString() ) );
			column.Add( new Column( "condition_type9" , ((long)ConditionType9).ToString() ) );
			column.Add( new Column( "condition_text9" , ConditionText9 ) );
			column.Add( new Column( "condition_count9" , ConditionCount9.ToString() ) );
			column.Add( new Column( "condition_target9" , ConditionTarget9.ToString() ) );
			column.Add( new Column( "condition_status9" , ((long)ConditionStatus9).ToString() ) );

			// CompleteItemName also needs a value, because ToString is called on it.
			column.Add( new Column( "complete_item_name" , CompleteItemName.ToString() ) );
			column.Add( new Column( "achievement_count" , AchievementCount.ToString() ) );
			// Returns whatever base.serialize produces from the assembled list.
			return base.serialize( column );
		}

		/// <summary>
		/// Fills every property from a dictionary keyed by column name. Every key must be present,
		/// or the Dictionary indexer throws KeyNotFoundException. Every value must be non-null,
		/// because ToString is called on it. Numeric columns must hold text that long.Parse
		/// accepts; otherwise FormatException or OverflowException stops the parse part way, with
		/// earlier properties already assigned.
		/// </summary>
		public override void parse( Dictionary<string, object> param ) {
			// checkDelete sees the raw dictionary before any property is assigned.
			this.checkDelete( param );
			// Id and the other plain text columns are copied through ToString with no further
			// conversion.
			this.Id = param["id"].ToString();

			// Name is copied in its stored form. decode, run afterwards, passes it through
			// decodeBase64.
			this.Name = param["name"].ToString();
			// Enum columns are parsed as long and then cast. A number with no matching enum member
			// is still cast without error and simply holds that value.
			this.Type = (gv.BingoType)( long.Parse( param["type"].ToString() ) );
			this.AreaId = param["area_id"].ToString();
			// Parsed as long, narrowed to int and then cast, matching the int value that serialize
			// writes.
			this.Difficult = (QuestMenu.DifficultType)( int ) ( long.Parse( param["difficult"].ToString() ) );
			this.Index = long.Parse( param["bingo_index"].ToString() );
			// AreaName is read without any decoding, just as serialize writes it without encoding.
			this.AreaName = param["area_name"].ToString();

			//reward
			this.RewardKind1 = ( gv.GiftType ) ( long.Parse( param["gift_kind1"].ToString() ) );
			// Reward n comes from gift_id n, and RewardName n comes from gift_name n.
			this.Reward1	= param["gift_id1"].ToString();
			this.RewardName1	= param["gift_name1"].ToString();
			this.RewardModelId1 = param["gift_model_id1"].ToString();
			// Counts and levels must be integer text; an empty string fails long.Parse.
			this.RewardCount1 = long.Parse( param["gift_count1"].ToString() );
			this.RewardMonsterLevel1 	= long.Parse( param["gift_monster_level1"].ToString() );
			// Reward statuses are cast from long to gv.BingoStatus in the same way as the other
			// enums.
			this.RewardStatus1 = ( gv.BingoStatus ) ( long.Parse( param["reward_status1"].ToString() ) );
			this.RewardKind2 = ( gv.GiftType ) ( long.Parse( param["gift_kind2"].ToString() ) );
			this.Reward2	= param["gift_id2"].ToString();
			this.RewardName2	= param["gift_name2"].ToString();
			this.RewardModelId2 = param["gift_model_id2"].ToString();
			this.RewardCount2 = long.Parse( param["gift_count2"].ToString() );
			this.RewardMonsterLevel2 	= long.Parse( param["gift_monster_level2"].ToString() );
			this.RewardStatus2 = ( gv.BingoStatus ) ( long.Parse( param["reward_status2"].ToString() ) );
			this.RewardKind3 = ( gv.GiftType ) ( long.Parse( param["gift_kind3"].ToString() ) );
			this.Reward3	= param["gift_id3"].ToString();
			this.RewardName3	= param["gift_name3"].ToString();
			this.RewardModelId3 = param["gift_model_id3"].ToString();
			this.RewardCount3 = long.Parse( param["gift_count3"].ToString() );
			this.RewardMonsterLevel3 	= long.Parse( param["gift_monster_level3"].ToString() );
			this.RewardStatus3 = ( gv.BingoStatus ) ( long.Parse( param["reward_status3"].ToString() ) );
			this.RewardKind4 = ( gv.GiftType ) ( long.Parse( param["gift_kind4"].ToString() ) );
			this.Reward4	= param["gift_id4"].ToString();
			this.RewardName4	= param["gift_name4"].ToString();
			this.RewardModelId4 = param["gift_model_id4"].ToString();
			this.RewardCount4 = long.Parse( param["gift_count4"].ToString() );
			this.RewardMonsterLevel4 	= long.Parse( param["gift_monster_level4"].ToString() );
			this.RewardStatus4 = ( gv.BingoStatus ) ( long.Parse( param["reward_status4"].ToString() ) );
			this.RewardKind5 = ( gv.GiftType ) ( long.Parse( param["gift_kind5"].ToString() ) );
			this.Reward5	= param["gift_id5"].ToString();
			this.RewardName5	= param["gift_name5"].ToString();
			this.RewardModelId5 = param["gift_model_id5"].ToString();
			this.RewardCount5 = long.Parse( param["gift_count5"].ToString() );
			this.RewardMonsterLevel5 	= long.Parse( param["gift_monster_level5"].ToString() );
			this.RewardStatus5 = ( gv.BingoStatus ) ( long.Parse( param["reward_status5"].ToString() ) );
			this.RewardKind6 = ( gv.GiftType ) ( long.Parse( param["gift_kind6"].ToString() ) );
			this.Reward6	= param["gift_id6"].ToString();
			this.RewardName6	= param["gift_name6"].ToString();
			this.RewardModelId6 = param["gift_model_id6"].ToString();
			this.RewardCount6 = long.Parse( param["gift_count6"].ToString() );
			this.RewardMonsterLevel6 	= long.Parse( param["gift_monster_level6"].ToString() );
			this.RewardStatus6 = ( gv.BingoStatus ) ( long.Parse( param["reward_status6"].ToString() ) );
			this.RewardKind7 = ( gv.GiftType ) ( long.Parse( param["gift_kind7"].ToString() ) );
			this.Reward7	= param["gift_id7"].ToString();
			this.RewardName7	= param["gift_name7"].ToString();
			this.RewardModelId7 = param["gift_model_id7"].ToString();
			this.RewardCount7 = long.Parse( param["gift_count7"].ToString() );
			this.RewardMonsterLevel7 	= long.Parse( param["gift_monster_level7"].ToString() );
			this.RewardStatus7 = ( gv.BingoStatus ) ( long.Parse( param["reward_status7"].ToString() ) );

			//conditions
			this.ConditionType1 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type1"].ToString() ) );
			// Condition texts are plain strings. ConditionCount and ConditionTarget are the
			// achieved and goal numbers that putLog prints as count/target.
			this.ConditionText1 = param["condition_text1"].ToString();
			this.ConditionCount1 = long.Parse( param["condition_count1"].ToString() );
			this.ConditionTarget1 = long.Parse( param["condition_target1"].ToString() );
			// Condition statuses feed slots 0–8 of GetStatus and SetStatus.
			this.ConditionStatus1 = ( gv.BingoStatus ) ( long.Parse( param["condition_status1"].ToString() ) );
			this.ConditionType2 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type2"].ToString() ) );
			this.ConditionText2 = param["condition_text2"].ToString();
			this.ConditionCount2 = long.Parse( param["condition_count2"].ToString() );
			this.ConditionTarget2 = long.Parse( param["condition_target2"].ToString() );
			this.ConditionStatus2 = ( gv.BingoStatus ) ( long.Parse( param["condition_status2"].ToString() ) );
			this.ConditionType3 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type3"].ToString() ) );
			this.ConditionText3 = param["condition_text3"].ToString();
			this.ConditionCount3 = long.Parse( param["condition_count3"].ToString() );
			this.ConditionTarget3 = long.Parse( param["condition_target3"].ToString() );
			this.ConditionStatus3 = ( gv.BingoStatus ) ( long.Parse( param["condition_status3"].ToString() ) );
			this.ConditionType4 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type4"].ToString() ) );
			this.ConditionText4 = param["condition_text4"].ToString();
			this.ConditionTarget4 = long.Parse( param["condition_target4"].ToString() );
			this.ConditionCount4 = long.Parse( param["condition_count4"].ToString() );
			this.ConditionStatus4 = ( gv.BingoStatus ) ( long.Parse( param["condition_status4"].ToString() ) );
			this.ConditionType5 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type5"].ToString() ) );
			this.ConditionText5 = param["condition_text5"].ToString();
			this.ConditionCount5 = long.Parse( param["condition_count5"].ToString() );
			this.ConditionTarget5 = long.Parse( param["condition_target5"].ToString() );
			this.ConditionStatus5 = ( gv.BingoStatus ) ( long.Parse( param["condition_status5"].ToString() ) );
			this.ConditionType6 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type6"].ToString() ) );
			this.ConditionText6 = param["condition_text6"].ToString();
			this.ConditionCount6 = long.Parse( param["condition_count6"].ToString() );
			this.ConditionTarget6 = long.Parse( param["condition_target6"].ToString() );
			this.ConditionStatus6 = ( gv.BingoStatus ) ( long.Parse( param["condition_status6"].ToString() ) );
			this.ConditionType7 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type7"].ToString() ) );
			this.ConditionText7 = param["condition_text7"].ToString();
			this.ConditionCount7 = long.Parse( param["condition_count7"].ToString() );
			this.ConditionTarget7 = long.Parse( param["condition_target7"].ToString() );
			this.ConditionStatus7 = ( gv.BingoStatus ) ( long.Parse( param["condition_status7"].ToString() ) );
			this.ConditionType8 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type8"].ToString() ) );
			this.ConditionText8 = param["condition_text8"].ToString();
			this.ConditionCount8 = long.Parse( param["condition_count8"].ToString() );
			this.ConditionTarget8 = long.Parse( param["condition_target8"].ToString() );
			this.ConditionStatus8 = ( gv.BingoStatus ) ( long.Parse( param["condition_status8"].ToString() ) );
			this.ConditionType9 = ( gv.BingoConditionType ) ( long.Parse( param["condition_type9"].ToString() ) );
			this.ConditionText9 = param["condition_text9"].ToString();
			this.ConditionCount9 = long.Parse( param["condition_count9"].ToString() );
			this.ConditionTarget9 = long.Parse( param["condition_target9"].ToString() );
			this.ConditionStatus9 = ( gv.BingoStatus ) ( long.Parse( param["condition_status9"].ToString() ) );

			// The completion item name is read like the other text columns.
			this.CompleteItemName = param["complete_item_name"].ToString();
			// AchievementCount is what putLog shows against the fixed 9, for example 4/9.
			this.AchievementCount = long.Parse( param["achievement_count"].ToString() );
			// Logs the short summary line of the card just parsed. Name is still in its stored
			// form at this point, but putLog does not print it.
			putLog( false );
		}

		//Dictionary->ModelBaseに変換したあとで行う文字列用の型変換
		public override void decode() {
			// Runs Name through decodeBase64. This is needed because serialize stored Name through
			// encodeBase64 and parse copied it back unchanged.
			this.Name = decodeBase64( this.Name );
		}


		//ビンゴの達成度取得用
		public gv.BingoStatus GetStatus( int index ) {

			// This is only a starting value. The switch has a default branch, so it is always
			// replaced.
			gv.BingoStatus status = gv.BingoStatus.None;

			// Slots 0–8 map to ConditionStatus1–9, in the order that putLog draws them as three
			// groups of three.
			switch(index) {
				case 0:
					status = this.ConditionStatus1;
					break;

				case 1:
					status = this.ConditionStatus2;
					break;
				case 2:
					status = this.ConditionStatus3;
					break;

				case 3:
					status = this.ConditionStatus4;
					break;
				case 4:
					status = this.ConditionStatus5;
					break;
				case 5:
					status = this.ConditionStatus6;
					break;

				case 6:
					status = this.ConditionStatus7;
					break;
				case 7:
					status = this.ConditionStatus8;
					break;
				case 8:
					status = this.ConditionStatus9;
					break;

				// Slots 9–14 map to RewardStatus1–6.
				case 9:
					status = this.RewardStatus1;
					break;
				case 10:
					status = this.RewardStatus2;
					break;
				case 11:
					status = this.RewardStatus3;
					break;

				case 12:
					status = this.RewardStatus4;
					break;
				case 13:
					status = this.RewardStatus5;
					break;

				case 14:
					status = this.RewardStatus6;
					break;

				// Slot 15 and every other value, including negative numbers and numbers above 15,
				// read RewardStatus7. For example, GetStatus(20) returns RewardStatus7.
				default:
					status = this.RewardStatus7;
					break;
			}
			return status;
		}

		//ビンゴの達成度セット用
		public void SetStatus( int index , gv.BingoStatus status ) {
			// Uses the same slot numbering as GetStatus, so SetStatus(i, s) followed by
			// GetStatus(i) returns s for any i.
			switch(index) {
				case 0:
					this.ConditionStatus1 = status;
					break;

				case 1:
					this.ConditionStatus2 = status;
					break;

				case 2:
					this.ConditionStatus3 = status;
					break;

				case 3:
					this.ConditionStatus4 = status;
					break;

				case 4:
					this.ConditionStatus5 = status;
					break;
				
				case 5:
					this.ConditionStatus6 = status;
					break;

				case 6:
					this.ConditionStatus7 = status;
					break;

				case 7:
					this.ConditionStatus8 = status;
					break;

				case 8:
					this.ConditionStatus9 = status;
					break;

				// Slots 9–14 write RewardStatus1–6.
				case 9:
					this.RewardStatus1 = status;
					break;

				case 10:
					this.RewardStatus2 = status;
					break;

				case 11:
					this.RewardStatus3 = status;
					break;

				case 12:
					this.RewardStatus4 = status;
					break;

				case 13:
					this.RewardStatus5 = status;
					break;

				case 14:
					this.RewardStatus6 = status;
					break;

				// Any index not listed, including out-of-range ones, overwrites RewardStatus7.
				default:
					this.RewardStatus7 = status;
					break;
			}
		}

		//clear状態をcleraed状態にする。
		public bool[] updateClearStatus() {
			// Holds one flag per slot 0–15, all false until a slot is promoted.
			bool[] bResult = new bool[16];
			for ( int i = 0 ; i < 16 ; ++i ) {
				// Only Clear slots change; None, Complete and any other status are left alone.
				if ( GetStatus( i ) != gv.BingoStatus.Clear ) {
					continue;
				}

				// Clear becomes Complete and the flag records the change. For example, if
				// ConditionStatus3 and RewardStatus1 are Clear, slots 2 and 9 change, and the
				// returned array is true only at indices 2 and 9.
				SetStatus( i , gv.BingoStatus.Complete );
				bResult[i] = true;
			}
			return bResult;
		}

		//特定の値をclear状態に巻き戻す
		public void rewindCompleteStatus( bool[] rewind = null ) {
			// When rewind is given, it must hold at least 16 entries, because every index from 0
			// to 15 is read from it.
			for ( int i = 0 ; i < 16 ; ++i ) {
				// With null, every Complete slot is reverted. With the array returned by
				// updateClearStatus, only the slots that call promoted are reverted, and slots
				// that were already Complete before it stay Complete.
				if ( rewind != null && !rewind[i] ) {
					continue;
				}

				// A flagged slot that is not Complete now is left as it is.
				if ( GetStatus( i ) != gv.BingoStatus.Complete ) {
					continue;
				}

				// Moves the slot back from Complete to Clear through the shared slot numbering.
				SetStatus( i , gv.BingoStatus.Clear );
			}
		}

		/// <summary>
		/// Writes one summary line with a status grid and, when bDetail is true, one extra line per
		/// condition and per reward.
		/// </summary>
		public	void	putLog( bool bDetail = false ) {
			// The header shows AchievementCount against a fixed 9, for example "Id : b1 Type :
			// Quest 4/9 ".
			string		text = string.Format( "Id : {0} Type : {1} {2}/9 " , Id , Type , AchievementCount );
			// Event and Timeline cards add the area, difficulty and index. Quest cards add only
			// the area and index. Any other type adds only the index.
			switch(Type) {
				case gv.BingoType.Event:
					text += string.Format( "AreaId : {0} Difficult : {1} Index : {2}" , this.AreaId , this.Difficult , this.Index );
					break;

				case gv.BingoType.Quest:
					text += string.Format( "AreaId : {0} Index : {1}" , this.AreaId , this.Index );
					break;

				case gv.BingoType.Timeline:
					text += string.Format( "AreaId : {0} Difficult : {1} Index : {2}" , this.AreaId , this.Difficult , this.Index );
					break;

				default:
					text += string.Format( "Index : {0}" , this.Index );
					break;
			}

			// Each condition slot becomes one mark, grouped in threes: "o" for Complete, "@" for
			// Clear, and "_" for anything else.
			text += "|";
			text += ( this.ConditionStatus1 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus1 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.ConditionStatus2 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus2 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.ConditionStatus3 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus3 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += "|";
			text += ( this.ConditionStatus4 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus4 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.ConditionStatus5 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus5 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.ConditionStatus6 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus6 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += "|";
			text += ( this.ConditionStatus7 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus7 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.ConditionStatus8 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus8 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.ConditionStatus9 == gv.BingoStatus.Complete ) ? "o" : ( this.ConditionStatus9 == gv.BingoStatus.Clear ) ? "@" : "_";
			// The double bar separates the conditions from the rewards, which are grouped three,
			// three and one.
			text += "||";
			text += ( this.RewardStatus1 == gv.BingoStatus.Complete ) ? "o" : ( this.RewardStatus1 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.RewardStatus2 == gv.BingoStatus.Complete ) ? "o" : ( this.RewardStatus2 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.RewardStatus3 == gv.BingoStatus.Complete ) ? "o" : ( this.RewardStatus3 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += "|";
			text += ( this.RewardStatus4 == gv.BingoStatus.Complete ) ? "o" : ( this.RewardStatus4 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.RewardStatus5 == gv.BingoStatus.Complete ) ? "o" : ( this.RewardStatus5 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += ( this.RewardStatus6 == gv.BingoStatus.Complete ) ? "o" : ( this.RewardStatus6 == gv.BingoStatus.Clear ) ? "@" : "_";
			text += "|";
			// RewardStatus7 is marked "*" instead of "o" when Complete. For example, with
			// condition 1 Complete, condition 2 Clear and every other slot in some other status,
			// the grid reads "|o@_|___|___||___|___|_".
			text += ( this.RewardStatus7 == gv.BingoStatus.Complete ) ? "*" : ( this.RewardStatus7 == gv.BingoStatus.Clear ) ? "@" : "_";
			// The color tags are Unity rich-text markup wrapped around the line passed to
			// Logger.info.
			Logger.info( "<color=yellow>" + text + "</color>" );

			// Detail mode prints each condition's text with its count/target, then each reward.
			if ( bDetail ) {
				Logger.info( "<color=yellow>" + string.Format( "CndTxt1 : {0} {1}/{2}" , ConditionText1 , ConditionCount1 , ConditionTarget1 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "CndTxt2 : {0} {1}/{2}" , ConditionText2 , ConditionCount2 , ConditionTarget2 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "CndTxt3 : {0} {1}/{2}" , ConditionText3 , ConditionCount3 , ConditionTarget3 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "CndTxt4 : {0} {1}/{2}" , ConditionText4 , ConditionCount4 , ConditionTarget4 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "CndTxt5 : {0} {1}/{2}" , ConditionText5 , ConditionCount5 , ConditionTarget5 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "CndTxt6 : {0} {1}/{2}" , ConditionText6 , ConditionCount6 , ConditionTarget6 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "CndTxt7 : {0} {1}/{2}" , ConditionText7 , ConditionCount7 , ConditionTarget7 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "CndTxt8 : {0} {1}/{2}" , ConditionText8 , ConditionCount8 , ConditionTarget8 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "CndTxt9 : {0} {1}/{2}" , ConditionText9 , ConditionCount9 , ConditionTarget9 ) + "</color>" );

				// Each reward line shows Reward (the gift id), then the model id, then the monster
				// level when RewardKind is gv.GiftType.Monster and the count otherwise. For
				// example, a non-monster reward reads "Reward1 : 100 m5:3".
				Logger.info( "<color=yellow>" + string.Format( "Reward1 : {0} {1}:{2}" , Reward1 , RewardModelId1 , ( RewardKind1 == gv.GiftType.Monster ) ? RewardMonsterLevel1 : RewardCount1 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "Reward2 : {0} {1}:{2}" , Reward2 , RewardModelId2 , ( RewardKind2 == gv.GiftType.Monster ) ? RewardMonsterLevel2 : RewardCount2 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "Reward3 : {0} {1}:{2}" , Reward3 , RewardModelId3 , ( RewardKind3 == gv.GiftType.Monster ) ? RewardMonsterLevel3 : RewardCount3 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "Reward4 : {0} {1}:{2}" , Reward4 , RewardModelId4 , ( RewardKind4 == gv.GiftType.Monster ) ? RewardMonsterLevel4 : RewardCount4 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "Reward5 : {0} {1}:{2}" , Reward5 , RewardModelId5 , ( RewardKind5 == gv.GiftType.Monster ) ? RewardMonsterLevel5 : RewardCount5 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "Reward6 : {0} {1}:{2}" , Reward6 , RewardModelId6 , ( RewardKind6 == gv.GiftType.Monster ) ? RewardMonsterLevel6 : RewardCount6 ) + "</color>" );
				Logger.info( "<color=yellow>" + string.Format( "Reward7 : {0} {1}:{2}" , Reward7 , RewardModelId7 , ( RewardKind7 == gv.GiftType.Monster ) ? RewardMonsterLevel7 : RewardCount7 ) + "</color>" );
			}
		}
	}
}
