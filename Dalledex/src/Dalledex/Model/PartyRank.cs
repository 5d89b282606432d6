/*
 * Maps rows of table "party_rank", keyed by party_rank_id, with a numeric value and a name, all
 * declared TEXT. Unlike OtherUser and Party, parse does not call checkDelete. The name is neither
 * encoded nor decoded, so decode is empty. A null PartyRankId or Name makes serialize throw
 * through ToString.
 */
namespace Dalledex.Model
{
	using UnityLibs;
	using System.Collections.Generic;

	/// <summary>
	/// PartyRankモデル
	/// </summary>
	public class PartyRank : ModelBase
	{
		public PartyRank() { }

		public override string TableName {
			get { return "party_rank"; }
		}

		/**
		 * Primary
		 */
		public string PartyRankId { get; set; }

		/**
		 * PartyRankのカラム。
		 */
		public long Value { get; set; }
		public string Name { get; set; }

		override protected void setSchema(List<Schema> param)
		{
			List<Schema> schemas = new List<Schema>();
			schemas.Add(new Schema("TEXT", "party_rank_id", Schema.Attribute.PRIMARY_KEY));
			schemas.Add(new Schema("TEXT", "value"));
			schemas.Add(new Schema("TEXT", "name"));
			base.setSchema(schemas);
		}

		override public List<Column> serialize()
		{
			var bt = this;

			List<Column> cols = new List<Column>();
			cols.Add(new Column("party_rank_id", PartyRankId.ToString()));
			cols.Add(new Column("value", Value.ToString()));
			cols.Add(new Column("name", Name.ToString()));
			return bt.serialize(cols);
		}

		override public void parse(Dictionary<string, object> param)
		{
			PartyRankId = param["party_rank_id"].ToString();
			// value must be integer text, otherwise long.Parse throws FormatException.
			Value = long.Parse(param["value"].ToString());
			Name = param["name"].ToString();
		}

		override public void decode()
		{
		}
	}
}
