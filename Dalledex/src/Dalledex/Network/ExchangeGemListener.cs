/*
 * Bridges the exchange-gem call to a game-side listener. Success constructs an
 * ExchangeGemResponse, which calls onExchangeGem. Failure parses the JSON error body into a
 * DefaultField and reports its Code through onExchangeGemFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class ExchangeGemListener : DefaultRequestListener{
		
		public interface IEventListener
		{
			// 成功
			void onExchangeGem(ExchangeGemResponse response);
			
			// 失敗
			void onExchangeGemFailed(int errorCode);
		}
		
		private IEventListener EventListener { get; set; }
		
		public ExchangeGemListener(IEventListener listener)
		{
			EventListener = listener;
		}
		
		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// The new response notifies the listener from its constructor, so nothing is returned
			// or stored here.
			new ExchangeGemResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
			Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);

			EventListener.onExchangeGemFailed(field.Code);
		}
	}
}
