/*
 * Applies the returned tables, parses the first other_user entry into ShakeUser, and then calls
 * onStartShakeGacha.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;
namespace Dalledex.Network
{
    public class StartShakeGachaResponse
    {
        public StartShakeGachaResponse(StartShakeGachaListener.IEventListener listener, Dictionary<string, object> response)
        {
            Network.RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
            var res = response["tables"] as Dictionary<string, object>;
            // Only index 0 of other_user is read. An empty list throws before the listener is
            // called, but after the tables were already updated.
            ShakeUser = createOtherUser((response["other_user"] as List<object>)[0] as Dictionary<string, object>);
            listener.onStartShakeGacha(this);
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
