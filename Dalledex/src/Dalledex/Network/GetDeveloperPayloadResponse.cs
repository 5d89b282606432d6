/*
 * Copies product_id and developer_payload from the reply and notifies onGetDeveloperPayload.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class GetDeveloperPayloadResponse
	{
		public GetDeveloperPayloadResponse(GetDeveloperPayloadListener.IEventListener listener, Dictionary<string, object> response)
		{
			// These are direct string casts, so a missing key or a non-string value throws.
			ProductId = (string)response["product_id"];
			DeveloperPayload = (string)response["developer_payload"];

			listener.onGetDeveloperPayload(this);
		}

		public string ProductId { get; set; }
		public string DeveloperPayload { get; set; }
	}
}
