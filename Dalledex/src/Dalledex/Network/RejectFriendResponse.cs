/*
 * Parses a reject-friend reply into the rejected user's OtherUser record, applies the returned
 * tables, and then calls onRejectFriend with itself.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class RejectFriendResponse {
		public RejectFriendResponse(RejectFriendListener.IEventListener listener, Dictionary<string, object> response){
			// Only the first other_user entry is used. An empty list makes the index throw before
			// the tables are applied.
			RejectFriend = createOtherUser ((response ["other_user"] as List<object>) [0] as Dictionary<string, object>);
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onRejectFriend(this);
		}
		
		// 拒否したユーザー生成
		public Model.OtherUser RejectFriend {get;set;}
		private Model.OtherUser createOtherUser(Dictionary<string, object> node)
		{
			var otherUser = new Model.OtherUser ();
			otherUser.parse (node);
			return otherUser;
		}
	}
}
