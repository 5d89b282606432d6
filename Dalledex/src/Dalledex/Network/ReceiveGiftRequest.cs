/*
 * Builds the request to the receive_gift endpoint, with the session id in Body and the chosen gift
 * ids in Data. send creates one and hands it to CipherHttpRequest.send along with the callback
 * target.
 */
using System.Collections.Generic;

using UnityLibs.Network;

namespace Dalledex.Network
{
	public class ReceiveGiftRequest : ContainerHttpRequest {

		public ReceiveGiftRequest(List<long> ids) : base(GameConfig.Game_Server_Url + "/receive_gift") {
			string session_id = UniqueComponent<gv>.Instance.SessionId;
			Body["session_id"] = session_id;
			
			Data["gift_ids"] = ids;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, List<long> ids){
			var saveRequest = new ReceiveGiftRequest(ids);
			CipherHttpRequest.send (saveRequest, target);
		}
	}
}
