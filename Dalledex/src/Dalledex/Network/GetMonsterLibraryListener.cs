/*
 * Forwards the monster-library call's outcome to a game-side listener. On success a
 * GetMonsterLibraryResponse is built, and it calls onGetMonsterLibrary. On error the JSON body is
 * deserialized into a DefaultField and its Code goes to onGetMonsterLibraryFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityLibs.Network;
using Dalledex.Model;

namespace Dalledex.Network {
	public class GetMonsterLibraryListener : DefaultRequestListener {
		public interface IEventListener
		{
			// 成功
			void onGetMonsterLibrary(GetMonsterLibraryResponse response);
			
			// 失敗
			void onGetMonsterLibraryFailed(int errorCode);
		}

		private IEventListener EventListener { get; set; }
		
		public GetMonsterLibraryListener(IEventListener listener)
		{
			EventListener = listener;
		}

		public override void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// The response constructor parses the library and notifies the listener, so nothing is
			// kept.
			new GetMonsterLibraryResponse(EventListener, result);
		}
		
		public override void onError (HttpResponse response)
		{
			Dictionary<string, object> json = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField(json);
			
			EventListener.onGetMonsterLibraryFailed(field.Code);
		}
	}
}
