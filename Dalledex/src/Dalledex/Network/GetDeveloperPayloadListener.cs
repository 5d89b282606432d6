/*
 * Relays the developer-payload call's result to a game-side listener. A successful reply is turned
 * into a GetDeveloperPayloadResponse, which calls onGetDeveloperPayload. A failed reply has its
 * JSON body decoded into DefaultField, and the Code is sent to onGetDeveloperPayloadFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class GetDeveloperPayloadListener : DefaultRequestListener{
		
		public interface IEventListener
		{
			// 成功
			void onGetDeveloperPayload(GetDeveloperPayloadResponse response);
			
			// 失敗
			void onGetDeveloperPayloadFailed(int errorCode);
		}
		
		private IEventListener EventListener { get; set; }
		
		public GetDeveloperPayloadListener(IEventListener listener)
		{
			EventListener = listener;
		}
		
		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// The response constructor reads both strings and notifies the listener itself.
			new GetDeveloperPayloadResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
			Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);

			EventListener.onGetDeveloperPayloadFailed(field.Code);
		}
	}
}
