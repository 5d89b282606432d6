/*
 * Handles the gem purchase call. BuyGemRequest puts the session id in the body and puts the shop
 * id, purchase info and signature in Data, then sends it with CipherHttpRequest.send.
 * BuyGemListener turns a success into a BuyGemResponse, which reads the product id and count,
 * applies the returned tables and calls onBuyGem. An error body is parsed as JSON and only its
 * code goes to onBuyGemFailed.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class BuyGemListener : DefaultRequestListener
	{
		private BuyGemListener.IEventListener EventListener
		{
			get;
			set;
		}

		public BuyGemListener(BuyGemListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			BuyGemResponse response = new BuyGemResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onBuyGemFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onBuyGem(BuyGemResponse response);

			void onBuyGemFailed(int errorCode);
		}
	}

	public class BuyGemRequest : ContainerHttpRequest
	{
		public BuyGemRequest(string masterId, string purchaseInfo, string signature) : base(GameConfig.Game_Server_Url + "/buy_gem")
		{
			base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
			// The caller's masterId is sent under the "shop_id" key.
			this.Data["shop_id"] = masterId;
			// "receipt" is always sent as an empty string; the purchase data travels in
			// "purchase_info" and "signature".
			this.Data["receipt"] = string.Empty;
			this.Data["purchase_info"] = purchaseInfo;
			this.Data["signature"] = signature;
		}

		public static void send(DefaultHttpRequest.IEventListener target, string masterId, string purchaseInfo, string signature)
		{
			CipherHttpRequest.send(new BuyGemRequest(masterId, purchaseInfo, signature), target);
		}
	}

	public class BuyGemResponse
	{
		public long Count
		{
			get;
			set;
		}

		public string ProductId
		{
			get;
			set;
		}

		public BuyGemResponse(BuyGemListener.IEventListener listener, Dictionary<string, object> response)
		{
			// Both fields are read before the table update; a missing key or a non-numeric "count"
			// throws here, before the listener is called.
			this.ProductId = response["product_id"].ToString();
			this.Count = long.Parse(response["count"].ToString());
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onBuyGem(this);
		}
	}
}
