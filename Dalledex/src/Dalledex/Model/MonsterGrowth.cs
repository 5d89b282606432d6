/*
 * Holds one level's stats for a user monster, read from a reply dictionary; unlike the table
 * models it has no schema or storage. parse needs all six keys, and a missing key or a non-numeric
 * number throws.
 */
using System.Collections.Generic;

namespace Dalledex.Model
{
	/// <summary>
	/// A monster's stats at one level, as the get_monster_growth reply lists them.
	/// </summary>
	public class MonsterGrowth
	{
		public string UserMonsterId { get; set; }
		public long Level { get; set; }
		public long NeedExperience { get; set; }
		public long Hp { get; set; }
		public long Attack { get; set; }
		public long Defence { get; set; }

		public void parse(Dictionary<string, object> param)
		{
			UserMonsterId = param["user_monster_id"].ToString();
			Level = long.Parse(param["level"].ToString());
			NeedExperience = long.Parse(param["need_experience"].ToString());
			Hp = long.Parse(param["hp"].ToString());
			Attack = long.Parse(param["attack"].ToString());
			Defence = long.Parse(param["defence"].ToString());
		}
	}
}
