/*
 * Reads the coin and gear amounts earned from a sale, applies the returned tables, then notifies
 * the listener, which therefore sees the updated tables.
 */
using Dalledex.Model;
using MiniJSON;
using System.Collections.Generic;
namespace Dalledex.Network
{
	public class SellMonsterResponse
	{
        public SellMonsterResponse(SellMonsterListener.IEventListener listener, Dictionary<string, object> response)
        {
            // Going through ToString before long.Parse accepts a boxed number or a numeric string;
            // a fractional or non-numeric value throws FormatException.
            GetCoin = long.Parse(response["get_coin"].ToString());
            GetGear = long.Parse(response["get_gear"].ToString());

            Network.RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
            listener.onSellMonster(this);
        }

        public long GetCoin { get; set; }
        public long GetGear { get; set; }
    }
}
