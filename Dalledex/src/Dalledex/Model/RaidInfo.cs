/*
 * Maps one raid_info row, a raid boss's state, to typed properties and back. Every column is TEXT,
 * so serialize writes each value as a string and parse reads it back with the matching Parse call.
 * The two enums are stored as their numeric values. Name and SummonerName are Base64-encoded on
 * write, and parse leaves them encoded until decode is called.
 */
using System;
using System.Collections.Generic;
using UnityLibs;
using UnityEngine;

namespace Dalledex.Model
{
	public class RaidInfo : ModelBase
	{
		#region implemented abstract members of ModelBase
		public override string TableName {
			get {
				return "raid_info";
			}
		}
		#endregion

		public String Id { set; get; }
		public String MonsterId { set; get; }
		public String MonsterModelId { set; get; }
		public String Name{ set; get; }
		public gv.RaidSummonStatus SummonStatus { set; get; }
		public gv.RaidAliveStatus AliveStatus { set; get; }
		public long Level { set; get; }
		public long Hp { set; get; }
		public long MaxHp { set; get; }
		public String SummonerName { set; get; }
		public DateTime LastTime { set; get; }
		public TimeSpan LimitTime { set; get; }
		public long NormalCost { set; get; }
		public long FullPowerCost { set; get; }

		protected override void setSchema(List<Schema> param)
		{
			var schema_list = new List<Schema>();
			schema_list.Add(new Schema("TEXT", "id", Schema.Attribute.PRIMARY_KEY));
			schema_list.Add(new Schema("TEXT", "monster_id"));
			schema_list.Add(new Schema("TEXT", "monster_model_id"));
			schema_list.Add(new Schema("TEXT", "name"));
			schema_list.Add(new Schema("TEXT", "summon_status"));
			schema_list.Add(new Schema("TEXT", "alive_status"));
			schema_list.Add(new Schema("TEXT", "level"));
			schema_list.Add(new Schema("TEXT", "hp"));
			schema_list.Add(new Schema("TEXT", "max_hp"));
			schema_list.Add(new Schema("TEXT", "summoner_name"));
			schema_list.Add(new Schema("TEXT", "last_time"));
			schema_list.Add(new Schema("TEXT", "limit_time"));
			schema_list.Add(new Schema("TEXT", "normal_cost"));
			schema_list.Add(new Schema("TEXT", "fullpower_cost"));
			base.setSchema (schema_list);
		}

		public override List<Column> serialize()
		{
			var self = this;
			var column_list = new List<Column>();
			column_list.Add(new Column("id", Id.ToString()));
			column_list.Add(new Column("monster_id", MonsterId.ToString()));
			column_list.Add(new Column("monster_model_id", MonsterModelId.ToString()));
			column_list.Add(new Column("name", encodeBase64(Name.ToString())));
			column_list.Add(new Column("summon_status", ((long)SummonStatus).ToString()));
			column_list.Add(new Column("alive_status", ((long)AliveStatus).ToString()));
			column_list.Add(new Column("level", Level.ToString()));
			column_list.Add(new Column("hp", Hp.ToString()));
			column_list.Add(new Column("max_hp", MaxHp.ToString()));
			column_list.Add(new Column("summoner_name", encodeBase64(SummonerName.ToString())));
			// DateTime.ToString and DateTime.Parse both use the current culture's format, so the
			// value round-trips only when it is written and read under the same culture setting;
			// the default format also keeps whole seconds only, so milliseconds are dropped.
			column_list.Add(new Column("last_time", LastTime.ToString()));
			// TimeSpan.ToString gives the constant format; for example, 90 minutes becomes
			// "01:30:00" and a day and a half becomes "1.12:00:00", and TimeSpan.Parse reads both
			// back exactly.
			column_list.Add(new Column("limit_time", LimitTime.ToString()));
			column_list.Add(new Column("normal_cost", NormalCost.ToString()));
			column_list.Add(new Column("fullpower_cost", FullPowerCost.ToString()));
			return self.serialize(column_list);
		}

		public override void parse (Dictionary<string, object> param)
		{
			checkDelete(param);
			Id = param["id"].ToString();
			MonsterId = param["monster_id"].ToString();
			MonsterModelId = param["monster_model_id"].ToString();
			Name = param["name"].ToString();
			// Casting the parsed long to the enum does not check that the number names a defined
			// member, so an unknown value is kept as is.
			SummonStatus = (gv.RaidSummonStatus)long.Parse(param["summon_status"].ToString());
			AliveStatus = (gv.RaidAliveStatus)long.Parse(param["alive_status"].ToString());
			Level = long.Parse(param["level"].ToString());
			Hp = long.Parse(param["hp"].ToString());
			MaxHp = long.Parse(param["max_hp"].ToString());
			SummonerName = param["summoner_name"].ToString();
			LastTime = DateTime.Parse(param["last_time"].ToString());
			LimitTime = TimeSpan.Parse(param["limit_time"].ToString());
			NormalCost = long.Parse(param["normal_cost"].ToString());
			FullPowerCost = long.Parse(param["fullpower_cost"].ToString());
		}

		public override void decode ()
		{
			// Must run once per parse: a second call would treat already-decoded plain text as
			// Base64.
			Name = decodeBase64(Name);
			SummonerName = decodeBase64(SummonerName);
		}
	}
}
