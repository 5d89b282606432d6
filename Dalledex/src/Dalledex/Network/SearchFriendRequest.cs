/*
 * Builds the search_friend call with the session id in Body and the friend id to look up in Data,
 * then sends it through CipherHttpRequest.
 */
using MiniJSON;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class SearchFriendRequest : ContainerHttpRequest
    {
        public SearchFriendRequest(string friendId) : base(GameConfig.Game_Server_Url + "/search_friend")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["friend_id"] = friendId;
        }

        public static void send(DefaultHttpRequest.IEventListener target, string friendId)
        {
            CipherHttpRequest.send(new SearchFriendRequest(friendId), target);
        }
    }
}
