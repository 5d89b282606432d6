/*
 * Builds the /get_developer_payload request with the session id in Body and the product id in
 * Data, then sends it through CipherHttpRequest.send.
 */
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetDeveloperPayloadRequest : ContainerHttpRequest
	{
		private const string REQUEST_URI = "/get_developer_payload";

		public GetDeveloperPayloadRequest(string productId) : base(GameConfig.Game_Server_Url + REQUEST_URI)
		{
			const string SESSION_ID = "session_id";

			Body[SESSION_ID] = gv.Instance.SessionId;
			
			const string PRODUCT_ID = "product_id";

			Data[PRODUCT_ID] = productId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, string productId){
			CipherHttpRequest.send(new GetDeveloperPayloadRequest(productId), target);
		}
	}
}
