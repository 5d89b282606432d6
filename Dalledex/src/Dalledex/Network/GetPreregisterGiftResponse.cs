/*
 * Applies the tables in the preregister-gift reply, then notifies onGetPreregisterGift; the tables
 * key must be present.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetPreregisterGiftResponse
	{
		public GetPreregisterGiftResponse(GetPreregisterGiftListener.IEventListener listener, Dictionary<string, object> response)
		{
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onGetPreregisterGift(this);
		}
	}
}
