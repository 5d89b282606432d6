/*
 * Routes the outcome of a save_replay request to a replay listener. Success creates a
 * SaveReplayResponse, which signals onSaveReplay. Failure reads the code from the JSON error body
 * and passes it to onSaveReplayFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
    public class SaveReplayListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onSaveReplay(SaveReplayResponse response);

            void onSaveReplayFailed(int errorCode);
        }
        
        public SaveReplayListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }

        public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            new SaveReplayResponse(EventListener, result);
        }
        
        public override void onError(HttpResponse response)
        {
            // The error code is taken from a DefaultField built over the parsed body, not from the
            // HTTP status of the response.
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onSaveReplayFailed(e.Code);
        }
    }
}
