/*
 * Builds the send_friend_message call: the session id goes in Body, and the numeric target user id
 * and the message text go in Data. It is then sent through CipherHttpRequest to the given
 * listener.
 */
using MiniJSON;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class SendFriendMessageRequest : ContainerHttpRequest
    {
        public SendFriendMessageRequest( long userId, string message ) : base(GameConfig.Game_Server_Url + "/send_friend_message")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["user_id"] = userId;
            Data["message"] = message;
        }

        public static void send(DefaultHttpRequest.IEventListener target, long userId, string message)
        {
            CipherHttpRequest.send(new SendFriendMessageRequest(userId, message), target);
        }
    }
}
