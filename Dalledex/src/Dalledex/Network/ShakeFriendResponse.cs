/*
 * On a successful shake_friend, applies the tables from the payload through
 * RequestHelper.updateTables and then passes itself to onShakeFriend.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;
namespace Dalledex.Network
{
    public class ShakeFriendResponse
    {
        public ShakeFriendResponse(ShakeFriendListener.IEventListener listener, Dictionary<string, object> response)
        {
            // Tables are updated before the callback, so the listener runs against the refreshed
            // data.
            Network.RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
            var res = response["tables"] as Dictionary<string, object>;
            listener.onShakeFriend(this);
        }

        private OtherUser ShakeUser { get; set; }

        private OtherUser createOtherUser( Dictionary<string, object> node )
        {
            OtherUser user = new OtherUser();
            user.parse(node);

            return user;
        }
    }
}
