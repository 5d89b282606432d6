/*
 * Parses the user returned with a sent friend message into FriendMessage and then calls
 * onSendFriendMessage.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;
namespace Dalledex.Network
{
    public class SendFriendMessageResponse
    {
        public SendFriendMessageResponse(SendFriendMessageListener.IEventListener listener, Dictionary<string, object> response)
        {
            // Only index 0 of other_user is read; an empty list throws ArgumentOutOfRangeException
            // and the listener call below does not run.
            FriendMessage = createOtherUser((response["other_user"] as List<object>)[0] as Dictionary<string, object>);
            listener.onSendFriendMessage(this);
        }

        public OtherUser FriendMessage { get; set; }

        private OtherUser createOtherUser( Dictionary<string, object> node )
        {
            OtherUser user = new OtherUser();
            user.parse(node);

            return user;
        }
    }
}
