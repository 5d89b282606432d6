/*
 * Turns the server's reply to an end-of-mission report into calls on an IEventListener. onSuccess
 * builds an EndMissionResponse, whose constructor parses the payload and calls onEndMission.
 * onError deserializes the JSON body, reads its code through DefaultField and reports it with
 * onEndMissionFailed.
 */
using System.Collections.Generic;
using UnityLibs.Network;
using UnityEngine;
using Dalledex.Model;
using MiniJSON;

namespace Dalledex.Network
{
	public class EndMissionListener : DefaultRequestListener
	{
		private IEventListener EventListener{ get; set; }
		public EndMissionListener( IEventListener listener ) { EventListener = listener; }

		public interface IEventListener
		{
			void onEndMission( EndMissionResponse response );
			void onEndMissionFailed( int errorCode );
		}
		#region DefaultRequestListener
		public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string,System.Object> result )
		{
			EndMissionResponse endMissionResponse = new EndMissionResponse( EventListener, result );
		}
		public override void onError( HttpResponse response )
		{
			// If the body is not a JSON object, the cast gives null and that null is passed to
			// DefaultField.
			Dictionary<string, System.Object> node = Json.Deserialize( response.Body ) as Dictionary<string, System.Object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField( node );
			EventListener.onEndMissionFailed( field.Code );
		}
		#endregion
	}
}
