/*
 * Hands the monster-growth call's outcome to a game-side listener. onSuccess builds a
 * GetMonsterGrowthResponse, which calls onGetMonsterGrowth. onError decodes the JSON error body
 * into DefaultField and reports its Code via onGetMonsterGrowthFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class GetMonsterGrowthListener : DefaultRequestListener{
		
		public interface IEventListener
		{
			// 成功
			void onGetMonsterGrowth(GetMonsterGrowthResponse response);
			
			// 失敗
			void onGetMonsterGrowthFailed(int errorCode);
		}
		
		private IEventListener EventListener { get; set; }
		
		public GetMonsterGrowthListener(IEventListener listener)
		{
			EventListener = listener;
		}
		
		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// Parsing and notification both happen inside the response constructor.
			new GetMonsterGrowthResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
			Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);

			EventListener.onGetMonsterGrowthFailed(field.Code);
		}
	}
}
