/*
 * Adapts the generic request callbacks for rejecting a friend to a typed IEventListener. On
 * success it builds a RejectFriendResponse, whose constructor notifies the listener; on failure it
 * parses the error body and forwards only its code.
 */
using System.Collections.Generic;

using UnityLibs.Network;


using MiniJSON;

namespace Dalledex.Network
{
	public class RejectFriendListener : DefaultRequestListener {
		public RejectFriendListener(IEventListener listener){
			EventListener = listener;
		}
		private IEventListener EventListener{get;set;}
		
		// 取得成功
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result){
			// The response object is discarded, because its constructor makes the callback.
			new RejectFriendResponse(EventListener, result);
		}
		
		// 取得失敗
		public override void onError(HttpResponse response){
			// DefaultField reads the code out of the deserialized error JSON.
			Dictionary<string, object> result = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(result);
			EventListener.onRejectFriendFailed(field.Code);
		}
		
		// フレンド拒否用のイベントリスナーです
		public interface IEventListener {
		/// ************************
		///  成功 
		/// ************************
			void onRejectFriend(RejectFriendResponse response);
		/// ************************
		///  失敗 
		/// ************************
			void onRejectFriendFailed(int errorCode);
		}
	}
}
