/*
 * Maps one quick_monster row to typed properties and back. setSchema declares every column as TEXT
 * with id as primary key, serialize turns each property into a string Column, and parse rebuilds
 * the properties from a dictionary keyed by the same column names, so the three lists must name
 * the same columns. decode does nothing here because no column is Base64-encoded.
 */
using System;
using System.Collections.Generic;
using UnityLibs;
using UnityEngine;

namespace Dalledex.Model
{
	public class QuickMonster : ModelBase
	{
		#region implemented abstract members of ModelBase
		public override string TableName {
			get {
				return "quick_monster";
			}
		}
		#endregion

		public String Id { set; get; }
		public String MonsterModelId { set; get; }
		public gv.MonsterType Type { set; get; }
		public long Element { set; get; }
		public long Rarity { set; get; }
		public long Cost { set; get; }
		public bool IsLook { set; get; }
		public long LibraryIndex { set; get; }
		public String TapSkillId { set; get; }

		protected override void setSchema(List<Schema> param)
		{
			var schema_list = new List<Schema>();
			schema_list.Add(new Schema("TEXT", "id", Schema.Attribute.PRIMARY_KEY));
			schema_list.Add(new Schema("TEXT", "monster_model_id"));
			schema_list.Add(new Schema("TEXT", "type"));
			schema_list.Add(new Schema("TEXT", "element"));
			schema_list.Add(new Schema("TEXT", "rarity"));
			schema_list.Add(new Schema("TEXT", "cost"));
			schema_list.Add(new Schema("TEXT", "is_look"));
			schema_list.Add(new Schema("TEXT", "library_index"));
			schema_list.Add(new Schema("TEXT", "tap_skill_id"));
			base.setSchema (schema_list);
		}

		public override List<Column> serialize()
		{
			var self = this;
			var column_list = new List<Column>();
			column_list.Add(new Column("id", Id));
			column_list.Add(new Column("monster_model_id", MonsterModelId));
			// The enum is stored as its numeric value; for example, a Type whose underlying value
			// is 2 is written as "2", which parse turns back with long.Parse and a cast.
			column_list.Add(new Column("type", ((long)Type).ToString()));
			column_list.Add(new Column("element", Element.ToString()));
			column_list.Add(new Column("rarity", Rarity.ToString()));
			column_list.Add(new Column("cost", Cost.ToString()));
			column_list.Add(new Column("is_look", IsLook.ToString()));
			column_list.Add(new Column("library_index", LibraryIndex.ToString()));
			// TapSkillId must be non-null here because ToString is called on it, unlike Id, which
			// is passed as is.
			column_list.Add(new Column("tap_skill_id", TapSkillId.ToString()));
			return self.serialize(column_list);
		}

		public override void parse (Dictionary<string, object> param)
		{
			checkDelete(param);
			Id = param["id"].ToString();
			MonsterModelId = param["monster_model_id"].ToString();
			Type = (gv.MonsterType)long.Parse(param["type"].ToString());
			Element = long.Parse(param["element"].ToString());
			Rarity = long.Parse(param["rarity"].ToString());
			Cost = long.Parse(param["cost"].ToString());
			LibraryIndex = long.Parse(param["library_index"].ToString());
			// bool.Parse accepts the "True" or "False" that serialize writes, in any letter case,
			// and throws FormatException on anything else; the numeric fields assigned before it
			// stay set if it throws.
			IsLook = bool.Parse(param["is_look"].ToString());
			TapSkillId = param["tap_skill_id"].ToString();
		}

		public override void decode ()
		{

		}
	}
}
