/*
 * Routes the evolve-monster call's outcome to a game-side listener. onSuccess constructs an
 * EvolveMonsterResponse, whose constructor calls onEvolveMonster. onError decodes the JSON error
 * body into a DefaultField and passes its Code to onEvolveMonsterFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class EvolveMonsterListener : DefaultRequestListener{
		
		public interface IEventListener
		{
			// 成功
			void onEvolveMonster(EvolveMonsterResponse response);
			
			// 失敗
			void onEvolveMonsterFailed(int errorCode);
		}
		
		private IEventListener EventListener { get; set; }
		
		public EvolveMonsterListener(IEventListener listener)
		{
			EventListener = listener;
		}
		
		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// The response object is not kept here; the listener receives it through its own
			// callback.
			new EvolveMonsterResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
			Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);

			EventListener.onEvolveMonsterFailed(field.Code);
		}
	}
}
