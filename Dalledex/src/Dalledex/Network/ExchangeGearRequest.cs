/*
 * Builds the /exchange_gear request with the session id in Body and the caller's id sent as
 * gear_shop_id in Data, then dispatches it through CipherHttpRequest.send.
 */
using Dalledex.Model;

namespace Dalledex.Network
{
	public class ExchangeGearRequest : ContainerHttpRequest
	{
		private const string REQUEST_URI = "/exchange_gear";

        public ExchangeGearRequest(string masterId) : base(GameConfig.Game_Server_Url + REQUEST_URI)
		{
			const string SESSION_ID = "session_id";

			Body[SESSION_ID] = gv.Instance.SessionId;
			
			const string GEAR_SHOP_ID = "gear_shop_id";

			Data[GEAR_SHOP_ID] = masterId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, string masterId){
            CipherHttpRequest.send(new ExchangeGearRequest(masterId), target);
		}
	}
}
