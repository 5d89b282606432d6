/*
 * Routes the outcome of a rescue request to a rescue-specific listener. Success builds a
 * RequestRescueResponse. Failure pulls an error code out of the JSON error body and reports it
 * through onRequestRescueFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
    public class RequestRescueListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onRequestRescue(RequestRescueResponse response);

            void onRequestRescueFailed(int errorCode);
        }
        
        public RequestRescueListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }

        public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // The new object is not kept here because its constructor parses the result and calls
            // onRequestRescue itself.
            new RequestRescueResponse(EventListener, result);
        }
        
        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onRequestRescueFailed(e.Code);
        }
    }
}
