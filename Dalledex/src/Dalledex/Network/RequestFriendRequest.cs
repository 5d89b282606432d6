/*
 * Builds the request_friend request with the session id in Body and the user id to invite in Data.
 * send hands a new one to CipherHttpRequest.send with the callback target.
 */
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class RequestFriendRequest : ContainerHttpRequest {

		public RequestFriendRequest(long userId) : base(GameConfig.Game_Server_Url + "/request_friend") {
			string session_id = UniqueComponent<gv>.Instance.SessionId;
			Body["session_id"] = session_id;

			Data ["user_id"] = userId;
		}

		public static void send(DefaultHttpRequest.IEventListener target, long userId){
			var saveRequest = new RequestFriendRequest(userId);
			CipherHttpRequest.send (saveRequest, target);
		}
	}
}
