/*
 * Applies the reply's "tables" through RequestHelper first, so the listener is called only after
 * that update.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class ChangePartyResponse
	{
		public ChangePartyResponse(ChangePartyListener.IEventListener listener, Dictionary<string, object> response)
		{
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onChangeParty(this);
		}
	}
}
