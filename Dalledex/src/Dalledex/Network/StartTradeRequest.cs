/*
 * Builds the start_trade request, placing the session id in Body and the user monster and trade
 * partner ids in Data. send dispatches it through CipherHttpRequest, so the given listener gets
 * the decrypted result.
 */
namespace Dalledex.Network
{
    /// <summary>
    /// リクエストデータのモデル
    /// </summary>
    public class StartTradeRequest : ContainerHttpRequest
    {
        public StartTradeRequest(string userMonsterId, string tradeUserId) :
            base(GameConfig.Game_Server_Url + @"/start_trade")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["user_monster_id"] = userMonsterId;
            Data["trade_user_id"] = tradeUserId;
        }

        public static void send(DefaultHttpRequest.IEventListener target, string userMonsterId, string tradeUserId)
        {
            StartTradeRequest request = new StartTradeRequest(userMonsterId, tradeUserId);
            CipherHttpRequest.send(request, target);
        }
    }
}
