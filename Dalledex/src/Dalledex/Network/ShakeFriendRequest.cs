/*
 * Builds the shake_friend call, with the session id in Body and the user id as a string in Data,
 * and sends it through CipherHttpRequest.
 */
using MiniJSON;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class ShakeFriendRequest : ContainerHttpRequest
    {
        public ShakeFriendRequest( string userId ) : base(GameConfig.Game_Server_Url + "/shake_friend")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["user_id"] = userId;
        }

        public static void send(DefaultHttpRequest.IEventListener target, string userId)
        {
            CipherHttpRequest.send(new ShakeFriendRequest(userId), target);
        }
    }
}
