/*
 * Routes success and failure for StartShakeFriend. Success builds a StartShakeFriendResponse,
 * which calls onStartShakeFriend at once. Failure passes the code read from the JSON error body to
 * onStartShakeFriendFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class StartShakeFriendListener: DefaultRequestListener
	{
        public interface IEventListener
		{
			void onStartShakeFriend(StartShakeFriendResponse response);

            void onStartShakeFriendFailed(int errorCode);
        }
        
        public StartShakeFriendListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }

        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // The response is not stored; its constructor notifies the listener.
            new StartShakeFriendResponse(EventListener, result);
        }

        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onStartShakeFriendFailed(e.Code);
        }
    }
}
