/*
 * Signals save_replay success to the listener at once; nothing is read from the response payload.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;
namespace Dalledex.Network
{
    public class SaveReplayResponse
    {
        public SaveReplayResponse(SaveReplayListener.IEventListener listener, Dictionary<string, object> response)
        {
            listener.onSaveReplay(this);
        }

    }
}
