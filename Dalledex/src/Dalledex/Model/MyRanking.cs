/*
 * Stores the player's standing in one ranking as a my_ranking row. parse fills the fields from a
 * server dictionary and sets DeleteFlag, and serialize turns them into text columns keyed by id.
 * The base appends delete_flag as the last column.
 */
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
	/// <summary>
	/// The player's own place in one ranking (table my_ranking, from the user_ranking rows).
	/// </summary>
	public class MyRanking : ModelBase
	{
		public override string TableName { get { return "my_ranking"; } }

		public string Id { get; set; }
		public gv.RankingType Type { get; set; }
		public string RankingId { get; set; }
		public long Rank { get; set; }
		public long Score { get; set; }

		protected override void setSchema(List<Schema> param)
		{
			List<Schema> schema = new List<Schema>();
			schema.Add(new Schema("TEXT", "id", Schema.Attribute.PRIMARY_KEY));
			schema.Add(new Schema("TEXT", "type"));
			schema.Add(new Schema("TEXT", "ranking_id"));
			schema.Add(new Schema("TEXT", "rank"));
			schema.Add(new Schema("TEXT", "score"));
			base.setSchema(schema);
		}

		public override List<Column> serialize()
		{
			List<Column> column = new List<Column>();
			column.Add(new Column("id", Id));
			// The enum is stored as its number, not its name, so parse can read it back with
			// long.Parse; a type whose numeric value is 2 is stored as "2".
			column.Add(new Column("type", ((long)Type).ToString()));
			column.Add(new Column("ranking_id", RankingId));
			column.Add(new Column("rank", Rank.ToString()));
			column.Add(new Column("score", Score.ToString()));
			return serialize(column);
		}

		public override void parse(Dictionary<string, object> param)
		{
			checkDelete(param);
			Id = param["id"].ToString();
			Type = (gv.RankingType)long.Parse(param["type"].ToString());
			RankingId = param["ranking_id"].ToString();
			Rank = long.Parse(param["rank"].ToString());
			Score = long.Parse(param["score"].ToString());
		}

		public override void decode()
		{
		}
	}
}
