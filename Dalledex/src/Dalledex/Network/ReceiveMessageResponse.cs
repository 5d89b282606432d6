/*
 * Applies the reply's tables through RequestHelper and then notifies the listener, holding no
 * parsed data of its own.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class ReceiveMessageResponse {
		public ReceiveMessageResponse(ReceiveMessageListener.IEventListener listener, Dictionary<string, object> response){
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onReceiveMessage(this);
		}
	}
}
