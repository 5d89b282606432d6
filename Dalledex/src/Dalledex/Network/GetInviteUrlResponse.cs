/*
 * Reads invite_code from the reply through ToString, so any JSON scalar becomes a string, then
 * passes the response to onGetInviteUrl.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetInviteUrlResponse
	{
		public GetInviteUrlResponse(GetInviteUrlListener.IEventListener listener, Dictionary<string, object> response)
		{
			inviteCode = response["invite_code"].ToString();
			listener.onGetInviteUrl(this);
		}

		public string inviteCode { get; set; }
	}
}
