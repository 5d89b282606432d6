/*
 * Reads user_trade_id from the decoded result and passes its tables entry to
 * RequestHelper.updateTables before calling onStartTrade, so the listener runs after that update.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class StartTradeResponse
    {
        public StartTradeResponse(StartTradeListener.IEventListener listener,  Dictionary<string, object> response)
        {
            UserTradeId = response["user_trade_id"].ToString();

            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);

            listener.onStartTrade(this);
        }

        public string UserTradeId { get; set; }
    }
}
