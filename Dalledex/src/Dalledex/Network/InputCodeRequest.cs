/*
 * Submits a code to the input_code endpoint and applies any table updates in the reply. The
 * request carries the session id, an empty server_time and the code, and goes through
 * CipherHttpRequest.send. Success builds an InputCodeResponse, which updates the tables before
 * calling onInputCode. Errors pass the code from the JSON error body to onInputCodeFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class InputCodeListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onInputCode( InputCodeResponse response );
			void onInputCodeFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public InputCodeListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new InputCodeResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onInputCodeFailed(field.Code);
		}
	}


	public class InputCodeRequest : ContainerHttpRequest
	{
		public InputCodeRequest( string code )
		: base(GameConfig.Game_Server_Url+"/input_code")
		{
			Body["server_time"] = string.Empty;
			Body["session_id"] = gv.Instance.SessionId;
			Data["code"] = code;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, string code)
		{
			var request = new InputCodeRequest(code);
			
			CipherHttpRequest.send(request, target);
		}
	}

	public class InputCodeResponse
	{
		public InputCodeResponse( InputCodeListener.IEventListener listener, Dictionary<string, object> response )
		{
			// Without a tables key the reply changes nothing locally and only triggers
			// onInputCode.
			if(response.ContainsKey( "tables" ) ) 
			{
				RequestHelper.updateTables(response [ "tables" ] as Dictionary<string, object>);
			}
			listener.onInputCode( this );
		}
	}
}
