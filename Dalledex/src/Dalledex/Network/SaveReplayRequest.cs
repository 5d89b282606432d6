/*
 * Builds the save_replay call, which carries only the session id, read from
 * UniqueComponent<gv>.Instance when the request is constructed, and sends it through
 * CipherHttpRequest.
 */
using MiniJSON;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class SaveReplayRequest : ContainerHttpRequest
    {
        public SaveReplayRequest() : base(GameConfig.Game_Server_Url + "/save_replay")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        }

        public static void send(DefaultHttpRequest.IEventListener target)
        {
            CipherHttpRequest.send(new SaveReplayRequest(), target);
        }
    }
}
