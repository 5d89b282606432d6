/*
 * Parses the found user from the success payload and passes itself to onSearchFriend.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;
namespace Dalledex.Network
{
    public class SearchFriendResponse
    {
        public SearchFriendResponse(SearchFriendListener.IEventListener listener, Dictionary<string, object> response)
        {
            // Only the first element of the other_user list is used; an empty list makes the
            // indexer throw before the listener is called.
            SearchFriend = createOtherUser((response["other_user"] as List<object>)[0] as Dictionary<string, object>);
            listener.onSearchFriend(this);
        }

        public OtherUser SearchFriend { get; set; }

        private OtherUser createOtherUser( Dictionary<string, object> node )
        {
            OtherUser user = new OtherUser();
            user.parse(node);

            return user;
        }
    }
}
