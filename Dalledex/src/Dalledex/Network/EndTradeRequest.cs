/*
 * Builds the /end_trade request, putting the session id in Body and the two trade ids in Data, and
 * sends it through CipherHttpRequest.send.
 */
using Dalledex.Model;

namespace Dalledex.Network
{
	public class EndTradeRequest : ContainerHttpRequest
	{
		private const string REQUEST_URI = "/end_trade";

		public EndTradeRequest(string userTradeId, string tradeUserId) : base(GameConfig.Game_Server_Url + REQUEST_URI)
		{
			const string SESSION_ID = "session_id";
			
			// The session id is read from gv.Instance when the request is constructed, not when it
			// is sent.
			Body[SESSION_ID] = gv.Instance.SessionId;
			
			const string USER_TRADE_ID = "user_trade_id";
			const string TRADE_USER_ID = "trade_user_id";
			
			Data[USER_TRADE_ID] = userTradeId;
			Data[TRADE_USER_ID] = tradeUserId;
		}

		public static void send(DefaultHttpRequest.IEventListener target, string userTradeId, string tradeUserId){
			CipherHttpRequest.send(new EndTradeRequest(userTradeId, tradeUserId), target);
		}
	}
}
