/*
 * Builds the /get_assistant request, whose only field is the session id in Body, and sends it
 * through CipherHttpRequest.send.
 */
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetAssistantRequest : ContainerHttpRequest
	{
		private const string REQUEST_URI = "/get_assistant";

		public GetAssistantRequest() : base(GameConfig.Game_Server_Url + REQUEST_URI)
		{
			const string SESSION_ID = "session_id";

			Body[SESSION_ID] = gv.Instance.SessionId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target)
		{
			CipherHttpRequest.send(new GetAssistantRequest(), target);
		}
	}
}
