/*
 * Sends a takeover id and password, together with this device's identifier, to the takeover
 * endpoint and then resets the local tables. Unlike the session-based requests,
 * InputTakeoverRequest sets no session_id and is sent with DefaultHttpRequest.send. Success builds
 * an InputTakeoverResponse, which calls RequestHelper.resetTable before onInputTakeover. Errors
 * forward the JSON error code to onInputTakeoverFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class InputTakeoverListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onInputTakeover( InputTakeoverResponse response );
			void onInputTakeoverFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public InputTakeoverListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new InputTakeoverResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onInputTakeoverFailed(field.Code);
		}
	}


	public class InputTakeoverRequest : ContainerHttpRequest
	{
		public InputTakeoverRequest( string password, string takeoverId )
		: base(GameConfig.Game_Server_Url+"/input_takeover")
		{
			Body["server_time"] = string.Empty;
			// device_type is fixed to the GooglePlay value. The identifier is read from the
			// SystemInfo.toHashtable result and converted with ToString().
			Body["device_type"] = (int)SystemInfo.DeviceType.GooglePlay;
			var systemInfo = SystemInfo.toHashtable();
			Data[ "device_unique_identifier" ] = systemInfo[ "device_unique_identifier" ].ToString();
			Data[ "takeover_id" ] = takeoverId;
			Data [ "password" ] = password;
		}
		
		/// <summary>
		/// send takes takeoverId before password, while the constructor takes them in the reverse
		/// order.
		/// </summary>
		public static void send( DefaultHttpRequest.IEventListener target, string takeoverId, string password )
		{
			var request = new InputTakeoverRequest( password, takeoverId );
			
			DefaultHttpRequest.send(request, target);
		}
	}

	public class InputTakeoverResponse
	{
		public InputTakeoverResponse( InputTakeoverListener.IEventListener listener, Dictionary<string, object> response )
		{
			RequestHelper.resetTable();

			listener.onInputTakeover( this );
		}
	}
}
