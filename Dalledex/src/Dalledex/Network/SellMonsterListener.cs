/*
 * Routes the outcome of a sell_monster request. Success builds a SellMonsterResponse, which reads
 * the coin and gear amounts, refreshes tables and calls onSellMonster. Failure passes the code
 * from the JSON error body to onSellMonsterFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class SellMonsterListener: DefaultRequestListener
	{
        public interface IEventListener
		{
			void onSellMonster(SellMonsterResponse response);

            void onSellMonsterFailed(int errorCode);
        }
        
        public SellMonsterListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }
        
        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            new SellMonsterResponse(EventListener, result);
        }
        
        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            // The code comes from the response body's JSON, not from the HTTP status of the
            // response.
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onSellMonsterFailed(e.Code);
        }
    }
}
