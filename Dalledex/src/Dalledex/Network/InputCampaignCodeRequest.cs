/*
 * Submits a campaign code to the server and applies any table updates the reply carries.
 * InputCampaignCodeRequest sends the session id, an empty server_time and the code via
 * CipherHttpRequest.send. On success InputCampaignCodeListener builds an
 * InputCampaignCodeResponse, which updates the tables and then calls onInputCampaignCode. On error
 * it forwards the JSON error code to onInputCampaignCodeFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class InputCampaignCodeListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onInputCampaignCode( InputCampaignCodeResponse response );
			void onInputCampaignCodeFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public InputCampaignCodeListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new InputCampaignCodeResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onInputCampaignCodeFailed(field.Code);
		}
	}


	public class InputCampaignCodeRequest : ContainerHttpRequest
	{
		public InputCampaignCodeRequest( string code )
		: base(GameConfig.Game_Server_Url+"/input_campaign_code")
		{
			// server_time is sent as an empty string rather than left out of Body.
			Body["server_time"] = string.Empty;
			Body["session_id"] = gv.Instance.SessionId;
			Data["code"] = code;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, string code)
		{
			var request = new InputCampaignCodeRequest(code);
			
			CipherHttpRequest.send(request, target);
		}
	}

	public class InputCampaignCodeResponse
	{
		public InputCampaignCodeResponse( InputCampaignCodeListener.IEventListener listener, Dictionary<string, object> response )
		{
			// tables is optional. The update runs before the listener is called, so the callback
			// already sees the refreshed tables.
			if(response.ContainsKey( "tables" ) ) 
			{
				RequestHelper.updateTables(response [ "tables" ] as Dictionary<string, object>);
			}
			listener.onInputCampaignCode( this );
		}
	}
}
