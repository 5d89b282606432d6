/*
 * Builds a start_shake_gacha call, with the session id put in Body and the caller's user id in
 * Data. Its send creates the request and sends it through CipherHttpRequest.send to the listener.
 */
using MiniJSON;
using Dalledex.Model;

namespace Dalledex.Network
{
    /// <summary>
    /// Sends the target user id with the session.
    /// </summary>
    public class StartShakeGachaRequest : ContainerHttpRequest
    {
        public StartShakeGachaRequest( string userId ) : base(GameConfig.Game_Server_Url + "/start_shake_gacha")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["user_id"] = userId;
        }

        public static void send(DefaultHttpRequest.IEventListener target, string userId)
        {
            CipherHttpRequest.send(new StartShakeGachaRequest(userId), target);
        }
    }
}
