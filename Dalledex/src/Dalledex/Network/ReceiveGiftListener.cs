/*
 * Adapts the generic request callbacks for the gift-receive call to a typed IEventListener. On
 * success it builds a ReceiveGiftResponse, whose constructor notifies the listener; on failure it
 * parses the error body and forwards only its code.
 */
using System.Collections.Generic;

using UnityLibs.Network;


using MiniJSON;

namespace Dalledex.Network
{
	public class ReceiveGiftListener : DefaultRequestListener {
		public ReceiveGiftListener(IEventListener listener){
			EventListener = listener;
		}
		private IEventListener EventListener{get;set;}
		
		// 取得成功
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result){
			// The object is not kept, because creating it is what fires onReceiveGift.
			new ReceiveGiftResponse(EventListener, result);
		}
		
		// 取得失敗
		public override void onError(HttpResponse response){
			// The error body is read as a JSON object so DefaultField can take the numeric code
			// from it.
			Dictionary<string, object> result = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(result);
			EventListener.onReceiveGiftFailed(field.Code);
		}
		
		// ギフト受取用のイベントリスナーです
		public interface IEventListener{
		/// ************************
		///  成功 
		/// ************************
			void onReceiveGift(ReceiveGiftResponse response);
		/// ************************
		///  失敗 
		/// ************************
			void onReceiveGiftFailed(int errorCode);
		}
	}
}
