/*
 * Parses library_monster into Monster objects, reads max_count, and then notifies
 * onGetMonsterLibrary.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetMonsterLibraryResponse {

		public GetMonsterLibraryResponse (GetMonsterLibraryListener.IEventListener listener, Dictionary<string, object> response)
		{
			List<object> monsters = response["library_monster"] as List<object>;
			MonsterLibrary = new Monster[monsters.Count];
			for (int i = 0; i < monsters.Count; i++) {
				MonsterLibrary [i] = createMonster (monsters [i] as Dictionary<string, object>);
			}
			// max_count is parsed from its string form, and a missing key throws. It is read after
			// the monster list and before the listener is called.
			MaxCount = long.Parse (response ["max_count"].ToString());
			listener.onGetMonsterLibrary (this);
		}

		public Monster[] MonsterLibrary { get; set; }
		public long MaxCount { get; set; }

		public Monster createMonster (Dictionary<string, object> node)
		{
			Monster monster = new Monster ();
			monster.parse (node);
			return monster;
		}
	}
}
