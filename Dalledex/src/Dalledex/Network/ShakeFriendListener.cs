/*
 * Routes the outcome of a shake_friend request. Success builds a ShakeFriendResponse, which
 * applies the returned tables and calls onShakeFriend. Failure hands the code from the JSON error
 * body to onShakeFriendFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
    public class ShakeFriendListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onShakeFriend(ShakeFriendResponse response);

            void onShakeFriendFailed(int errorCode);
        }
        
        public ShakeFriendListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }

        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // The created response is not stored; its constructor calls the listener.
            new ShakeFriendResponse(EventListener, result);
        }
        
        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onShakeFriendFailed(e.Code);
        }
    }
}
