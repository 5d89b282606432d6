/*
 * Builds the reject_friend request with the session id in Body and the target user id in Data.
 * send hands a new one to CipherHttpRequest.send with the callback target.
 */
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class RejectFriendRequest : ContainerHttpRequest {

		public RejectFriendRequest(long userId) : base(GameConfig.Game_Server_Url + "/reject_friend") {
			string session_id = UniqueComponent<gv>.Instance.SessionId;
			Body["session_id"] = session_id;

			Data ["user_id"] = userId;
		}

		public static void send(DefaultHttpRequest.IEventListener target, long userId){
			var saveRequest = new RejectFriendRequest(userId);
			CipherHttpRequest.send (saveRequest, target);
		}
	}
}
