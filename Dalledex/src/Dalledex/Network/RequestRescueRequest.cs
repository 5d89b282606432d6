/*
 * Builds the request_rescue call: the session id goes into Body and the ids of the chosen rescuers
 * go into Data. send hands the request to CipherHttpRequest with the caller's listener.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;

namespace Dalledex.Network
{
    public class RequestRescueRequest : ContainerHttpRequest
    {
        public RequestRescueRequest(List<OtherUser> rescuers) : base(GameConfig.Game_Server_Url + "/request_rescue")
        {
            List<string> rescuer_ids = new List<string>();
            // An empty rescuer list still produces a request, with an empty id list.
            foreach(var rescuer in rescuers)
            {
                rescuer_ids.Add(rescuer.Id);
            }
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["rescuer_user_ids"] = rescuer_ids;
        }

        public static void send(DefaultHttpRequest.IEventListener target, List<OtherUser> rescuers)
        {
            CipherHttpRequest.send(new RequestRescueRequest(rescuers), target);
        }
    }
}
