/*
 * Routes the outcome of a start_mission request. Success builds a StartMissionResponse, which
 * parses stage, waves, monsters and items and then calls onStartMission. Failure reports the JSON
 * error body's code through onStartMissionFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class StartMissionListener: DefaultRequestListener
	{
        public interface IEventListener
		{
			void onStartMission(StartMissionResponse response);

            void onStartMissionFailed(int errorCode);
        }
        
        public StartMissionListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }
        
        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // The listener receives the response from inside its constructor, so the object is not
            // kept here.
            new StartMissionResponse(EventListener, result);
        }

        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onStartMissionFailed(e.Code);
        }
    }
}
