/*
 * Connects the preregister-gift call to a game-side listener. A successful reply creates a
 * GetPreregisterGiftResponse, which calls onGetPreregisterGift. A failed reply's JSON body is
 * wrapped in DefaultField, and its Code is passed to onGetPreregisterGiftFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class GetPreregisterGiftListener : DefaultRequestListener{
		
		public interface IEventListener
		{
			// 成功
			void onGetPreregisterGift(GetPreregisterGiftResponse response);
			
			// 失敗
			void onGetPreregisterGiftFailed(int errorCode);
		}
		
		private IEventListener EventListener { get; set; }
		
		public GetPreregisterGiftListener(IEventListener listener)
		{
			EventListener = listener;
		}
		
		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// The response applies the table update and notifies the listener from its
			// constructor.
			new GetPreregisterGiftResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
			Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);

			EventListener.onGetPreregisterGiftFailed(field.Code);
		}
	}
}
