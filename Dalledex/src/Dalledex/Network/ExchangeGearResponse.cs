/*
 * Applies the tables in the exchange-gear reply and then notifies the listener. The constructor
 * does this by calling the public Committer method, which needs the tables key to be present.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class ExchangeGearResponse
	{
		public ExchangeGearResponse(ExchangeGearListener.IEventListener listener, Dictionary<string, object> response)
		{
            Committer(listener, response);
		}

        public void Committer(ExchangeGearListener.IEventListener listener, Dictionary<string, object> response){
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
            listener.onExchangeGear(this);
        }
	}
}
