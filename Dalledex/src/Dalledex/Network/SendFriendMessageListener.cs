/*
 * Routes the outcome of a send_friend_message request. Success builds a SendFriendMessageResponse,
 * which parses the returned user and calls onSendFriendMessage. Failure forwards the code from the
 * JSON error body to onSendFriendMessageFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
    public class SendFriendMessageListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onSendFriendMessage(SendFriendMessageResponse response);

            void onSendFriendMessageFailed(int errorCode);
        }
        
        public SendFriendMessageListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }

        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // The response object delivers itself to the listener from its constructor, so it is
            // not stored here.
            new SendFriendMessageResponse(EventListener, result);
        }
        
        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onSendFriendMessageFailed(e.Code);
        }
    }
}
