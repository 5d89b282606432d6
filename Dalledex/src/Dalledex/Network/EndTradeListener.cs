/*
 * Adapts the HTTP layer's callbacks for the end-trade call to a game-side listener. On success it
 * builds an EndTradeResponse, which calls onEndTrade itself; on failure it passes the server's
 * error code on.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class EndTradeListener : DefaultRequestListener{
		
		public interface IEventListener
		{
			// 成功
			void onEndTrade(EndTradeResponse response);
			
			// 失敗
			void onEndTradeFailed(int errorCode);
		}
		
		private IEventListener EventListener { get; set; }
		
		public EndTradeListener(IEventListener listener)
		{
			EventListener = listener;
		}
		
		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new EndTradeResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
			// The error body is parsed as JSON and wrapped in DefaultField so that only its Code
			// reaches onEndTradeFailed.
			Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);

			EventListener.onEndTradeFailed(field.Code);
		}
	}
}
