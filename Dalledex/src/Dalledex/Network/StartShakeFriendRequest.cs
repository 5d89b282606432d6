/*
 * Builds a start_shake_friend request with the session id in Body and the given user id in Data.
 * Its send builds one and passes it with the listener to CipherHttpRequest.send.
 */
using MiniJSON;
using Dalledex.Model;

namespace Dalledex.Network
{
    /// <summary>
    /// Sends the target user id and the session.
    /// </summary>
    public class StartShakeFriendRequest : ContainerHttpRequest
    {
        public StartShakeFriendRequest( string userId ) : base(GameConfig.Game_Server_Url + "/start_shake_friend")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["user_id"] = userId;
        }

        public static void send(DefaultHttpRequest.IEventListener target, string userId)
        {
            CipherHttpRequest.send(new StartShakeFriendRequest(userId), target);
        }
    }
}
