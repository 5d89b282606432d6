/*
 * Carries a stage's settings between a server dictionary and a stage_info row. Keys lists the
 * column names, and setSchema and serialize both walk it in order, so serialize's value array must
 * keep the same order and length. No column is marked as primary key, and parse never calls
 * checkDelete. DeleteFlag therefore keeps its current value (false on a new object), and serialize
 * writes it as 0 in that case.
 */
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Model
{
	/// <summary>
	/// The stage of a mission or raid, as the start/end replies send it (kept in memory; GameData dumps it as a row).
	/// </summary>
	public class StageInfo : ModelBase
	{
		public override string TableName { get { return "stage_info"; } }

		private static readonly string[] Keys = {
			"area_id", "stage_id", "difficulty", "type", "recommended_party_rank", "stamina", "experience", "turn_num", "coin",
			"challenge_coin", "drop_coin", "drop_experience", "assistant_id", "bg", "normal_bgm", "treasure_bgm", "boss_bgm"
		};

		public string AreaId { get; set; }
		public string StageId { get; set; }
		public long Difficulty { get; set; }
		public gv.StageType Type { get; set; }
		public long RecommendedPartyRank { get; set; }
		public long Stamina { get; set; }
		public long Experience { get; set; }
		public long TurnNum { get; set; }
		public long Coin { get; set; }
		public long ChallengeCoin { get; set; }
		public long DropCoin { get; set; }
		public long DropExperience { get; set; }
		public string AssistantId { get; set; }
		public string Bg { get; set; }
		public string NormalBgm { get; set; }
		public string TreasureBgm { get; set; }
		public string BossBgm { get; set; }

		protected override void setSchema(List<Schema> param)
		{
			List<Schema> schema = new List<Schema>();
			foreach (string key in Keys) {
				schema.Add(new Schema("TEXT", key));
			}
			base.setSchema(schema);
		}

		public override List<Column> serialize()
		{
			// Type is cast to long because Convert.ToString on a boxed enum gives its name; as a
			// number, parse's long.Parse can read it back. A null string field becomes an empty
			// string through Convert.ToString.
			object[] values = {
				AreaId, StageId, Difficulty, (long)Type, RecommendedPartyRank, Stamina, Experience, TurnNum, Coin,
				ChallengeCoin, DropCoin, DropExperience, AssistantId, Bg, NormalBgm, TreasureBgm, BossBgm
			};
			List<Column> column = new List<Column>();
			// values[i] pairs with Keys[i], e.g. values[3] is the type for "type" and values[16]
			// is BossBgm for "boss_bgm".
			for (int i = 0; i < Keys.Length; i++) {
				column.Add(new Column(Keys[i], System.Convert.ToString(values[i])));
			}
			return serialize(column);
		}

		public override void decode()
		{
		}

		public override void parse(Dictionary<string, object> param)
		{
			// Each key must be present and each numeric one must hold integer text, or the parse
			// throws.
			AreaId = param["area_id"].ToString();
			StageId = param["stage_id"].ToString();
			Difficulty = long.Parse(param["difficulty"].ToString());
			Type = (gv.StageType)long.Parse(param["type"].ToString());
			RecommendedPartyRank = long.Parse(param["recommended_party_rank"].ToString());
			Stamina = long.Parse(param["stamina"].ToString());
			Experience = long.Parse(param["experience"].ToString());
			TurnNum = long.Parse(param["turn_num"].ToString());
			Coin = long.Parse(param["coin"].ToString());
			ChallengeCoin = long.Parse(param["challenge_coin"].ToString());
			DropCoin = long.Parse(param["drop_coin"].ToString());
			DropExperience = long.Parse(param["drop_experience"].ToString());
			AssistantId = param["assistant_id"].ToString();
			Bg = param["bg"].ToString();
			NormalBgm = param["normal_bgm"].ToString();
			TreasureBgm = param["treasure_bgm"].ToString();
			BossBgm = param["boss_bgm"].ToString();
		}
	}
}
