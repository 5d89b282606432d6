/*
 * Builds the send_invite_code call with the session id in Body and the code in Data, and sends it
 * through CipherHttpRequest.
 */
using Dalledex.Model;

namespace Dalledex.Network
{
	public class SendInviteCodeRequest : ContainerHttpRequest
	{
		public SendInviteCodeRequest(string invite_code) : base( GameConfig.Game_Server_Url + "/send_invite_code" )
		{
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["invite_code"] = invite_code;
            // The code is written to the log wrapped in Unity rich-text color tags.
            Logger.info("<color=yellow>" + Data["invite_code"] + "</color>");
        }

        public static void send(DefaultHttpRequest.IEventListener target, string invite_code)
        {
            CipherHttpRequest.send(new SendInviteCodeRequest(invite_code), target);
        }
    }
}
