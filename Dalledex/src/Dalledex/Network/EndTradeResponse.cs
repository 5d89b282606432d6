/*
 * Turns the end-trade reply into an array of received monsters and notifies the listener with the
 * finished object.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class EndTradeResponse
	{
		public EndTradeResponse(EndTradeListener.IEventListener listener, Dictionary<string, object> response)
		{
            // tables is read without a key check and is applied before the monsters are parsed and
            // before the listener is called.
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			// GetMonster stays null when get_monster is missing or is not a list.
			if(response.ContainsKey("get_monster")){
				List<object> get_monster_list = (response["get_monster"] as List<object>);
				if(get_monster_list != null){
					GetMonster = new Monster[get_monster_list.Count];
					for(int i=0; i<get_monster_list.Count; i++){
						GetMonster[i] = createMonster(get_monster_list[i] as Dictionary<string, object>);
					}
				}
			}

			listener.onEndTrade(this);
		}

		public Monster[] GetMonster { get; set; }
		
		public Monster createMonster(Dictionary<string, object> node)
		{
			Monster monster = new Monster();
			monster.parse(node);
			return monster;
		}
	}
}
