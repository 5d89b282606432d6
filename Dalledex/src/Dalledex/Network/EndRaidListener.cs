/*
 * Turns the server's reply to a raid report into calls on an IEventListener. onSuccess builds an
 * EndRaidResponse, which parses the result and calls onEndRaid. onError deserializes the JSON
 * body, reads its code through DefaultField and reports it with onEndRaidFailed.
 */
using System.Collections.Generic;
using UnityLibs.Network;
using UnityEngine;
using Dalledex.Model;
using MiniJSON;

namespace Dalledex.Network
{
	public class EndRaidListener : DefaultRequestListener
	{
		private IEventListener EventListener{ get; set; }
		public EndRaidListener( IEventListener listener ) { EventListener = listener; }

		public interface IEventListener
		{
			void onEndRaid( EndRaidResponse response );
			void onEndRaidFailed( int errorCode );
		}
		#region DefaultRequestListener
		public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string,System.Object> result )
		{
			EndRaidResponse endRaidResponse = new EndRaidResponse( EventListener, result );
		}
		public override void onError( HttpResponse response )
		{
			// A body that is not a JSON object deserializes to null here, and that null is what
			// DefaultField receives.
			Dictionary<string, System.Object> node = Json.Deserialize( response.Body ) as Dictionary<string, System.Object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField( node );
			EventListener.onEndRaidFailed( field.Code );
		}
		#endregion
	}
}
