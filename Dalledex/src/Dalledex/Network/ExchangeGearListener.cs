/*
 * Connects the exchange-gear call to a game-side listener. A successful reply becomes an
 * ExchangeGearResponse that calls onExchangeGear. A failed reply is decoded from its JSON body so
 * that its error code can go to onExchangeGearFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class ExchangeGearListener : DefaultRequestListener{
		
		public interface IEventListener
		{
			// 成功
			void onExchangeGear(ExchangeGearResponse response);
			
			// 失敗
			void onExchangeGearFailed(int errorCode);
		}
		
		private IEventListener EventListener { get; set; }
		
		public ExchangeGearListener(IEventListener listener)
		{
			EventListener = listener;
		}
		
		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new ExchangeGearResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
            // DefaultField is built from the parsed body only to read its Code.
            Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
            DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);

			EventListener.onExchangeGearFailed(field.Code);
		}
	}
}
