/*
 * Turns the request_rescue success payload into an array of OtherUser, one per entry of
 * request_users in the same order, and then hands itself to the listener.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;
namespace Dalledex.Network
{
    public class RequestRescueResponse
    {
        public RequestRescueResponse(RequestRescueListener.IEventListener listener, Dictionary<string, object> response)
        {
            var users = response["request_users"] as List<object>;

            RequestUsers = new OtherUser[users.Count];

            for ( int i = 0; i < users.Count; i++ )
            {
                RequestUsers[i] = createOtherUser(users[i] as Dictionary<string, object>);
            }

            // The callback runs last, so RequestUsers is already filled when the listener reads
            // it.
            listener.onRequestRescue(this);
        }

        public OtherUser[] RequestUsers { get; set; }

        private OtherUser createOtherUser( Dictionary<string, object> node )
        {
            OtherUser user = new OtherUser();
            user.parse(node);

            return user;
        }
    }
}
