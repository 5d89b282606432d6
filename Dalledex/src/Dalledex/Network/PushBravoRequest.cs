/*
 * Calls the push_bravo endpoint for the current session and reports the result. PushBravoRequest
 * carries only the session id and goes through CipherHttpRequest.send. On success
 * PushBravoListener builds a PushBravoResponse, whose constructor reads nothing from the reply and
 * just calls onPushBravo with itself. On error the code from the JSON error body reaches
 * onPushBravoFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class PushBravoListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onPushBravo( PushBravoResponse response );
			void onPushBravoFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public PushBravoListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new PushBravoResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onPushBravoFailed(field.Code);
		}
	}


	public class PushBravoRequest : ContainerHttpRequest
	{
		public PushBravoRequest()
		: base(GameConfig.Game_Server_Url+"/push_bravo")
		{
			Body["session_id"] = gv.Instance.SessionId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target)
		{
			var request = new PushBravoRequest();
			
			CipherHttpRequest.send(request, target);
		}
	}

	public class PushBravoResponse
	{
		/// <summary>
		/// The response object has no properties; its arrival through onPushBravo is the whole
		/// result.
		/// </summary>
		public PushBravoResponse( PushBravoListener.IEventListener listener, Dictionary<string, object> response )
		{
			listener.onPushBravo( this );
		}
	}
}
