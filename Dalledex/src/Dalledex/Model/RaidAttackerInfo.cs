/*
 * Maps one raid_attacker_info row, holding a user's name and damage against a boss, to properties
 * and back. UserName travels Base64-encoded: serialize encodes it, parse stores the column text
 * unchanged, and decode must be called after parse to turn it back into readable text.
 */
using System;
using System.Collections.Generic;
using UnityLibs;
using UnityEngine;

namespace Dalledex.Model
{
	public class RaidAttackerInfo : ModelBase
	{
		#region implemented abstract members of ModelBase
		public override string TableName {
			get {
				return "raid_attacker_info";
			}
		}
		#endregion

		public String BossId { set; get; }
		public String UserId { set; get; }
		public String UserName { set; get; }
		public long Damage { set; get; }

		protected override void setSchema(List<Schema> param)
		{
			var schema_list = new List<Schema>();
			schema_list.Add(new Schema("TEXT", "boss_id"));
			schema_list.Add(new Schema("TEXT", "user_id"));
			schema_list.Add(new Schema("TEXT", "user_name"));
			schema_list.Add(new Schema("TEXT", "damage"));

			// The key is declared as a separate PrimaryKey entry naming boss_id and user_id after
			// the columns, rather than as an attribute on a single column.
			schema_list.Add(new PrimaryKey("boss_id", "user_id"));
			base.setSchema (schema_list);
		}

		public override List<Column> serialize()
		{
			var self = this;
			var column_list = new List<Column>();
			column_list.Add(new Column("boss_id", BossId.ToString()));
			column_list.Add(new Column("user_id", UserId.ToString()));
			column_list.Add(new Column("user_name", encodeBase64(UserName.ToString())));
			column_list.Add(new Column("damage", Damage.ToString()));
			return self.serialize(column_list);
		}

		public override void parse (Dictionary<string, object> param)
		{
			checkDelete(param);
			BossId = param["boss_id"].ToString();
			UserId = param["user_id"].ToString();
			UserName = param["user_name"].ToString();
			Damage = long.Parse(param["damage"].ToString());
		}

		public override void decode ()
		{
			UserName = decodeBase64(UserName);
		}
	}
}
