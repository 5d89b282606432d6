/*
 * Routes success and failure for StartTrade. Success hands the result and listener to a new
 * StartTradeResponse. Failure passes the code read from the JSON error body to onStartTradeFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
    public class StartTradeListener: DefaultRequestListener
    {
        public interface IEventListener
		{
			void onStartTrade(StartTradeResponse response);

            void onStartTradeFailed(int errorCode);
        }
        
        public StartTradeListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }
        
        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            new StartTradeResponse(EventListener, result);
        }

        public override void onError(HttpResponse response)
        {
            // The code comes from the JSON body via DefaultField, not from the HTTP status.
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onStartTradeFailed(e.Code);
        }
    }
}
