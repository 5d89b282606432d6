/*
 * Applies the tables carried by the exchange-gem reply, then notifies onExchangeGem; it exposes no
 * other data.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class ExchangeGemResponse
	{
		public ExchangeGemResponse(ExchangeGemListener.IEventListener listener, Dictionary<string, object> response)
		{
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onExchangeGem(this);
		}
	}
}
