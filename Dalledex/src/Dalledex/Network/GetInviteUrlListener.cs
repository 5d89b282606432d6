/*
 * Maps the invite-code call's outcome onto a game-side listener. Success builds a
 * GetInviteUrlResponse that calls onGetInviteUrl. Failure deserializes the error body, takes the
 * Code from a DefaultField, and passes it to onGetInviteUrlFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class GetInviteUrlListener : DefaultRequestListener{
		
		public interface IEventListener
		{
			// 成功
			void onGetInviteUrl(GetInviteUrlResponse response);
			
			// 失敗
			void onGetInviteUrlFailed(int errorCode);
		}
		
		private IEventListener EventListener { get; set; }
		
		public GetInviteUrlListener(IEventListener listener)
		{
			EventListener = listener;
		}
		
		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// The response object delivers itself to the listener from its constructor.
			new GetInviteUrlResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
			Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);

			EventListener.onGetInviteUrlFailed(field.Code);
		}
	}
}
