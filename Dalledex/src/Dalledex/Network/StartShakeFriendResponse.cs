/*
 * Notifies onStartShakeFriend as soon as it is constructed; the response payload is not read.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;
namespace Dalledex.Network
{
    public class StartShakeFriendResponse
    {
        public StartShakeFriendResponse(StartShakeFriendListener.IEventListener listener, Dictionary<string, object> response)
        {
            listener.onStartShakeFriend(this);
        }

        private OtherUser ShakeUser { get; set; }
    }
}
