/*
 * Builds the receive_message request, which carries only the session id in Body. send passes a
 * fresh one to CipherHttpRequest.send with the callback target.
 */
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class ReceiveMessageRequest : ContainerHttpRequest {

		public ReceiveMessageRequest() : base(GameConfig.Game_Server_Url + "/receive_message") {
			string session_id = UniqueComponent<gv>.Instance.SessionId;
			Body["session_id"] = session_id;
		}

		public static void send(DefaultHttpRequest.IEventListener target){
			var saveRequest = new ReceiveMessageRequest();
			CipherHttpRequest.send (saveRequest, target);
		}
	}
}
