/*
 * Parses a friend-request reply by taking the new request record from the returned tables,
 * applying those tables through RequestHelper, and then calling onRequestFriend with itself.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class RequestFriendResponse {
		public RequestFriendResponse(RequestFriendListener.IEventListener listener, Dictionary<string, object> response){

			var tables = response["tables"] as Dictionary<string, object>;
			
			var RequestFriendDataRaw = tables ["user_request_friend"] as List<object>;
			// When user_request_friend is empty, RequestFriendData stays null, so listeners must
			// check it. Only the first entry is parsed.
			if (RequestFriendDataRaw.Count > 0) {
				RequestFriendData = createRequestFriend (RequestFriendDataRaw [0] as Dictionary<string, object>);
			}

			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onRequestFriend(this);
		}
		
		// フレンド申請生成
		public Model.RequestFriend RequestFriendData {get;set;}
		private Model.RequestFriend createRequestFriend(Dictionary<string, object> node)
		{
			var requestFriend = new Model.RequestFriend ();
			requestFriend.parse (node);
			return requestFriend;
		}
	}
}
