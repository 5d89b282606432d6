/*
 * Turns a quick-monster library reply into a QuickMonster array and a max count. It then passes
 * itself to onQuickMonsterLibrary before the constructor returns, so both properties are already
 * set when the callback runs.
 */
using System.Collections.Generic;

using MiniJSON;

using UnityLibs.Network;


namespace Dalledex.Network
{
	public class QuickMonsterLibraryResponse {
	
		// コンストラクタ
		public QuickMonsterLibraryResponse(QuickMonsterLibraryListener.IEventListener listener, Dictionary<string, object> response){
				
			// The list length sets the array size. A missing key throws at the indexer, and a
			// non-list value becomes null and throws at Count.
			List<object> monsterLibraryRaw = response["library_monster"] as List<object>;
			MonsterLibrary = new Dalledex.Model.QuickMonster[monsterLibraryRaw.Count];
			for(int i = 0; i < monsterLibraryRaw.Count; i++) {
				MonsterLibrary[i] = createQuickMonster(monsterLibraryRaw[i] as Dictionary<string, object>);
			}
			
			MaxCount = long.Parse(response["max_count"].ToString());
			listener.onQuickMonsterLibrary(this);
		}
		
		// ライブラリモンスター
		public Dalledex.Model.QuickMonster[] MonsterLibrary {get;set;}
		public long MaxCount {get;set;}

		// モンスター生成
		public Dalledex.Model.QuickMonster createQuickMonster(Dictionary<string, object> node)
		{
			Dalledex.Model.QuickMonster monster = new Dalledex.Model.QuickMonster();
			monster.parse (node);
			return monster;
		}
	}
}
