/*
 * Reads the evolved monster from the reply, refreshes shared tables, and then calls
 * onEvolveMonster.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class EvolveMonsterResponse
	{
		public EvolveMonsterResponse(EvolveMonsterListener.IEventListener listener, Dictionary<string, object> response)
		{
            // Only the first element of result_monster is parsed, and an empty list throws; the
            // listener runs after both this step and the table refresh.
            Result = createMonster((response["result_monster"] as List<object>)[0] as Dictionary<string, object>);

            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);

			listener.onEvolveMonster(this);
		}

		public bool IsNew { get; set; }
		public Monster Result { get; set; }

		private Monster createMonster(Dictionary<string, object> node)
		{
			Monster monster = new Monster();
			monster.parse(node);
			return monster;
		}
	}
}
