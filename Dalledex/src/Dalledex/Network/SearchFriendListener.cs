/*
 * Routes the outcome of a search_friend request. Success creates a SearchFriendResponse, whose
 * constructor parses the found user and calls onSearchFriend. Failure reports the code parsed from
 * the JSON error body.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
    public class SearchFriendListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onSearchFriend(SearchFriendResponse response);

            void onSearchFriendFailed(int errorCode);
        }
        
        public SearchFriendListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }

        public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // Nothing is kept from this expression; delivery to the listener happens inside the
            // response constructor.
            new SearchFriendResponse(EventListener, result);
        }
        
        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onSearchFriendFailed(e.Code);
        }
    }
}
