/*
 * Parses a shake gacha reply. The tables are updated first, then every "get_monsters" entry
 * becomes a Monster, then the other player is read from "other_user". The listener is notified
 * last, once all of these are set. Each create helper makes a new model object and fills it from
 * one dictionary node through parse.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class DrawShakeGachaResponse
	{
		public Monster[] GachaMonsters { get; set;}
		private OtherUser ShakeUser { get; set;}
		
		public DrawShakeGachaResponse( DrawShakeGachaListener.IEventListener listener, Dictionary<string,System.Object> response )
		{
			RequestHelper.updateTables( response[ "tables" ] as Dictionary<string, System.Object> );

			List<System.Object> gachaMonstersNode = response[ "get_monsters" ] as List<System.Object>;
			GachaMonsters = new Monster [ gachaMonstersNode.Count ];
			for( int i = 0; i < gachaMonstersNode.Count; i++ )
			{
				GachaMonsters [ i ] = createMonster( gachaMonstersNode[ i ] as Dictionary<string,System.Object> );
			}
			// Only element 0 of the "other_user" list is read, so that list must hold at least one
			// entry. Any further entries are ignored.
			ShakeUser = createOtherUser( ( response[ "other_user" ] as List<System.Object> )[0] as Dictionary<string, System.Object> );
			listener.onDrawShakeGacha( this );
		}

		public Monster createMonster( Dictionary<string,System.Object> node )
		{
			Monster monster = new Monster();
			monster.parse( node );
			return monster;
		}
		
		private OtherUser createOtherUser( Dictionary<string,System.Object> node )
		{
			OtherUser otherUser = new OtherUser();
			otherUser.parse( node );
			return otherUser;
		}
	}
}
