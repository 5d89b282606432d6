/*
 * Parses the monster_growth list into MonsterGrowth records, stores their count, and notifies the
 * listener; getGrowth then looks up a record by level.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetMonsterGrowthResponse
	{
		public GetMonsterGrowthResponse(GetMonsterGrowthListener.IEventListener listener, Dictionary<string, object> response){
			List<object> growth = response["monster_growth"] as List<object>;
			MonsterGrowth = new MonsterGrowth[growth.Count];
			Count = growth.Count;
			
			for(int i=0; i < Count; ++i){
				MonsterGrowth[i] = createMonsterGrowth(growth[i] as Dictionary<string, object>);
			}
			listener.onGetMonsterGrowth(this);
		}

		public MonsterGrowth[] MonsterGrowth { get; set; }
		public long Count { get; set; }

		/// <summary>
		/// Gets the growth.
		/// </summary>
		/// <returns>The growth.</returns>
		/// <param name="level">Level.</param>
		public MonsterGrowth getGrowth(int level)
		{
			if (Count > 0) {
				// The index is the offset from the first record's level, so the records must cover
				// consecutive, ascending levels. If the first record is level 1, level 5 maps to
				// index 4; a level outside the covered range throws.
				long idx = level - MonsterGrowth [0].Level;
				return MonsterGrowth [idx];
			}
			return null;
		}
		
		public MonsterGrowth createMonsterGrowth(Dictionary<string, object> node){
			MonsterGrowth monster = new MonsterGrowth();
			monster.parse(node);
			return monster;
		}
	}
}
