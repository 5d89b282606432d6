/*
 * Loads interrupted mission data from the server and rebuilds its start-mission data from it.
 * LoadMissionInterruptionRequest sends the session id through CipherHttpRequest.send. Success
 * builds a LoadMissionInterruptionResponse, which decodes the stored data and calls
 * onLoadMissionInterruption. Errors pass the JSON error code to onLoadMissionInterruptionFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class LoadMissionInterruptionListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onLoadMissionInterruption( LoadMissionInterruptionResponse response );
			void onLoadMissionInterruptionFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public LoadMissionInterruptionListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new LoadMissionInterruptionResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onLoadMissionInterruptionFailed(field.Code);
		}
	}


	public class LoadMissionInterruptionRequest : ContainerHttpRequest
	{
		public LoadMissionInterruptionRequest()
		: base(GameConfig.Game_Server_Url+"/load_mission_interruption")
		{
			Body["session_id"] = gv.Instance.SessionId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target)
		{
			var request = new LoadMissionInterruptionRequest();
			
			CipherHttpRequest.send(request, target);
		}
	}

	public class LoadMissionInterruptionResponse
	{
		public Dictionary<string, object> MissionInterruptionData{get;set;}
		public StartMissionResponse StartMissionResponse {get;set;}
		
		public LoadMissionInterruptionResponse( LoadMissionInterruptionListener.IEventListener listener, Dictionary<string, object> response )
		{
			// mission_interruption_data arrives as a JSON string inside the already-decoded reply,
			// so MiniJSON deserializes it a second time into its own dictionary.
			Dictionary<string, object> missionInterruptionData = MiniJSON.Json.Deserialize(response["mission_interruption_data"].ToString()) as Dictionary<string, object>;
            this.MissionInterruptionData = missionInterruptionData;
            // The decoded dictionary is kept as MissionInterruptionData and is also parsed into a
            // new StartMissionResponse, so callers get both the raw form and the typed form.
            this.StartMissionResponse = new StartMissionResponse();
            this.StartMissionResponse.parse(this.MissionInterruptionData, false);
			listener.onLoadMissionInterruption( this );
		}
	}
}
