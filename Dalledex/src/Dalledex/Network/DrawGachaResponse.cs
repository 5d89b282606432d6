/*
 * Parses a gacha draw reply. The shared tables are updated first, then each "get_monsters" entry
 * is parsed into a Monster in server order. The finished object is then passed to onDrawGacha.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class DrawGachaResponse
	{
		public Monster[] GachaMonsters { get; set;}
		
		public DrawGachaResponse( DrawGachaListener.IEventListener listener, Dictionary<string,System.Object> response )
		{
			RequestHelper.updateTables( response[ "tables" ] as Dictionary<string, System.Object> );

			// A missing key throws. A value that is not a list makes the cast null, so the Count
			// read throws. An empty list yields an empty array.
			List<System.Object> gachaMonstersNode = response[ "get_monsters" ] as List<System.Object>;
			GachaMonsters = new Monster [ gachaMonstersNode.Count ];
			for( int i = 0; i < gachaMonstersNode.Count; i++ )
			{
				GachaMonsters [ i ] = createMonster( gachaMonstersNode[ i ] as Dictionary<string,System.Object> );
			}
			listener.onDrawGacha( this );
		}

		public Monster createMonster( Dictionary<string,System.Object> node )
		{
			Monster monster = new Monster();
			monster.parse( node );
			return monster;
		}
	}
}
