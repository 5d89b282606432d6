/*
 * Adapts the generic request callbacks for the message-receive call to a typed IEventListener. On
 * success it builds a ReceiveMessageResponse, whose constructor notifies the listener; on failure
 * it parses the error body and forwards only its code.
 */
using System.Collections.Generic;

using UnityLibs.Network;


using MiniJSON;

namespace Dalledex.Network
{
	public class ReceiveMessageListener : DefaultRequestListener {
		public ReceiveMessageListener(IEventListener listener){
			EventListener = listener;
		}
		private IEventListener EventListener{get;set;}
		
		// 取得成功
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result){
			// Not stored, because creating it is what fires onReceiveMessage.
			new ReceiveMessageResponse(EventListener, result);
		}
		
		// 取得失敗
		public override void onError(HttpResponse response){
			// The JSON error body feeds DefaultField, which supplies the code.
			Dictionary<string, object> result = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(result);
			EventListener.onReceiveMessageFailed(field.Code);
		}
		
		// メッセージ受取用のイベントリスナーです
		public interface IEventListener {
		/// ************************
		///  成功 
		/// ************************
			void onReceiveMessage(ReceiveMessageResponse response);
		/// ************************
		///  失敗 
		/// ************************
			void onReceiveMessageFailed(int errorCode);
		}
	}
}
