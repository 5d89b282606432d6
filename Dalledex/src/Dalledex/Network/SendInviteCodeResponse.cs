/*
 * Applies the tables returned for an accepted invite code, then notifies the listener, so it
 * already sees the updated tables.
 */
using Dalledex.Model;
using MiniJSON;
using System.Collections.Generic;
namespace Dalledex.Network
{
	public class SendInviteCodeResponse
	{
        public SendInviteCodeResponse(SendInviteCodeListener.IEventListener listener, Dictionary<string, object> response)
        {
            Network.RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
            listener.onSendInviteCode(this);
        }
    }
}
