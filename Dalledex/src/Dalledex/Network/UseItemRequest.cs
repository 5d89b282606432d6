/*
 * Builds the use_item request with the session id in Body and the item id in Data, and sends it
 * through CipherHttpRequest to the given listener.
 */
namespace Dalledex.Network
{
    /// <summary>
    /// リクエストデータのモデル
    /// </summary>
    public class UseItemRequest : ContainerHttpRequest
    {
        public UseItemRequest(string itemId) :
            base(GameConfig.Game_Server_Url + @"/use_item")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["item_id"] = itemId;  
        }

        public static void send(DefaultHttpRequest.IEventListener target, string itemId)
        {
            UseItemRequest request = new UseItemRequest( itemId );
            CipherHttpRequest.send( request, target );
        }
    }
}
