/*
 * Routes success and failure for StartShakeGacha. Success builds a StartShakeGachaResponse, which
 * applies tables, parses a user and calls onStartShakeGacha. Failure passes the code from the JSON
 * error body to onStartShakeGachaFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
    public class StartShakeGachaListener: DefaultRequestListener
    {
        public interface IEventListener
		{
			void onStartShakeGacha(StartShakeGachaResponse response);

            void onStartShakeGachaFailed(int errorCode);
        }
        
        public StartShakeGachaListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }
        
        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // The response is not kept here; its constructor does the delivery.
            new StartShakeGachaResponse(EventListener, result);
        }

        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onStartShakeGachaFailed(e.Code);
        }
    }
}
