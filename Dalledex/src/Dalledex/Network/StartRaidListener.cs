/*
 * Routes the outcome of a start_raid request. Success passes the result and listener to a new
 * StartRaidResponse. Failure passes the code read from the JSON error body to onStartRaidFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class StartRaidListener: DefaultRequestListener
	{
        public interface IEventListener
		{
			void onStartRaid(StartRaidResponse response);

            void onStartRaidFailed(int errorCode);
        }
        
        public StartRaidListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }
        
        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            new StartRaidResponse(EventListener, result);
        }

        public override void onError(HttpResponse response)
        {
            // The error code comes from the body's JSON, not from the HTTP status.
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onStartRaidFailed(e.Code);
        }
    }
}
