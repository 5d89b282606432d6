/*
 * Builds a request to /change_bingo_flag that carries only the session id in Body, and sends it
 * through CipherHttpRequest.send.
 */
using UnityEngine;
using Dalledex.Model;
using Dalledex.Network.DB;

namespace Dalledex.Network
{
	public class GetAchieveBingoRequest : ContainerHttpRequest
	{
		private const string REQUEST_URI = "/change_bingo_flag";

		public GetAchieveBingoRequest() : base(GameConfig.Game_Server_Url + REQUEST_URI)
		{
			const string SESSION_ID = "session_id";

			Body[SESSION_ID] = gv.Instance.SessionId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target){
			CipherHttpRequest.send(new GetAchieveBingoRequest(), target);
		}
	}
}
