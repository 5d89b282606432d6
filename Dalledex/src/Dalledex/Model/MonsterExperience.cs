/*
 * Maps one monster_experience row between a server dictionary and the local database. The level
 * column is the primary key, so each level has a single row, and both numbers are stored as TEXT.
 */
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
	/// <summary>
	/// Experience a monster needs for one level (table monster_experience, one row per level).
	/// </summary>
	public class MonsterExperience : ModelBase
	{
		public override string TableName { get { return "monster_experience"; } }

		public long Level { get; set; }
		public long NeedExperience { get; set; }

		protected override void setSchema(List<Schema> param)
		{
			List<Schema> schema = new List<Schema>();
			schema.Add(new Schema("TEXT", "level", Schema.Attribute.PRIMARY_KEY));
			schema.Add(new Schema("TEXT", "need_experience"));
			base.setSchema(schema);
		}

		public override List<Column> serialize()
		{
			List<Column> column = new List<Column>();
			column.Add(new Column("level", Level.ToString()));
			column.Add(new Column("need_experience", NeedExperience.ToString()));
			return serialize(column);
		}

		public override void parse(Dictionary<string, object> param)
		{
			checkDelete(param);
			// Values arrive as objects and are parsed through their text, so 12 and "12" both give
			// 12; a missing key or non-numeric text throws.
			Level = long.Parse(param["level"].ToString());
			NeedExperience = long.Parse(param["need_experience"].ToString());
		}

		public override void decode()
		{
		}
	}
}
