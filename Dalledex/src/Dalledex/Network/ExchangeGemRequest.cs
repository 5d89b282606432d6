/*
 * Builds the /exchange_gem request. The session id goes in Body and the caller's id goes in Data
 * under the key gem_shop_id; the request is then sent through CipherHttpRequest.send.
 */
using Dalledex.Model;

namespace Dalledex.Network
{
	public class ExchangeGemRequest : ContainerHttpRequest
	{
		private const string REQUEST_URI = "/exchange_gem";

		public ExchangeGemRequest(string masterId) : base(GameConfig.Game_Server_Url + REQUEST_URI)
		{
			const string SESSION_ID = "session_id";

			Body[SESSION_ID] = gv.Instance.SessionId;
			
			const string GEAR_SHOP_ID = "gem_shop_id";

			Data[GEAR_SHOP_ID] = masterId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, string masterId){
			CipherHttpRequest.send(new ExchangeGemRequest(masterId), target);
		}
	}
}
