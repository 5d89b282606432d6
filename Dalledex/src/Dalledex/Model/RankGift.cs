/*
 * Maps one rank_gift row to typed properties and back: a ranking_id, two index values, a gift
 * kind, gift ids, a count and a monster level. setSchema, serialize and parse use the same eight
 * column names, all TEXT, with the numbers and the GiftKind enum written as decimal strings. No
 * column carries the PRIMARY_KEY attribute. decode is empty because nothing is Base64-encoded.
 */
using System;
using System.Collections.Generic;
using UnityLibs;
using UnityEngine;

namespace Dalledex.Model
{
	public class RankGift : ModelBase
	{
		#region implemented abstract members of ModelBase
		public override string TableName {
			get {
				return "rank_gift";
			}
		}
		#endregion

		public String RankingId { set; get; }
		public long IndexTop  { set; get; }
		public long IndexBottom { set; get; }
		public gv.GiftType GiftKind { set; get; }
		public String GiftId { set; get; }
		public String GiftModelId { set; get; }
		public long GiftCount { set; get; }
		public long GiftMonsterLevel { set; get; }

		protected override void setSchema(List<Schema> param)
		{
			var schema_list = new List<Schema>();
			schema_list.Add(new Schema("TEXT", "ranking_id"));
			schema_list.Add(new Schema("TEXT", "index_top"));
			schema_list.Add(new Schema("TEXT", "index_bottom"));
			schema_list.Add(new Schema("TEXT", "gift_kind"));
			schema_list.Add(new Schema("TEXT", "gift_id"));
			schema_list.Add(new Schema("TEXT", "gift_model_id"));
			schema_list.Add(new Schema("TEXT", "gift_count"));
			schema_list.Add(new Schema("TEXT", "gift_monster_level"));
			base.setSchema (schema_list);
		}

		public override List<Column> serialize()
		{
			var self = this;
			var column_list = new List<Column>();
			// RankingId, GiftId and GiftModelId must be non-null before serialize, since ToString
			// is called on each.
			column_list.Add(new Column("ranking_id", RankingId.ToString()));
			column_list.Add(new Column("index_top", IndexTop.ToString()));
			column_list.Add(new Column("index_bottom", IndexBottom.ToString()));
			column_list.Add(new Column("gift_kind", ((long)GiftKind).ToString()));
			column_list.Add(new Column("gift_id", GiftId.ToString()));
			column_list.Add(new Column("gift_model_id", GiftModelId.ToString()));
			column_list.Add(new Column("gift_count", GiftCount.ToString()));
			column_list.Add(new Column("gift_monster_level", GiftMonsterLevel.ToString()));
			return self.serialize(column_list);
		}

		public override void parse (Dictionary<string, object> param)
		{
			checkDelete(param);
			RankingId = param["ranking_id"].ToString();
			IndexTop = long.Parse(param["index_top"].ToString());
			IndexBottom = long.Parse(param["index_bottom"].ToString());
			GiftKind = (gv.GiftType)long.Parse(param["gift_kind"].ToString());
			// gift_model_id is assigned before gift_id, the reverse of the schema order; this has
			// no effect because each assignment reads its own key.
			GiftModelId = param["gift_model_id"].ToString();
			GiftId = param["gift_id"].ToString();
			GiftCount = long.Parse(param["gift_count"].ToString());
			// long.Parse accepts only an optional sign and digits, plus surrounding whitespace, so
			// a value such as "5.0" or an empty string throws FormatException and leaves the
			// earlier properties already set.
			GiftMonsterLevel = long.Parse(param["gift_monster_level"].ToString());
		}

		public override void decode ()
		{

		}
	}
}
