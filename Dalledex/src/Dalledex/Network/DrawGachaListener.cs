/*
 * Turns the server's reply to a gacha draw into calls on an IEventListener. onSuccess builds a
 * DrawGachaResponse, which parses the result and calls onDrawGacha from its own constructor.
 * onError deserializes the JSON body, reads its code through DefaultField and reports it with
 * onDrawGachaFailed.
 */
using System.Collections.Generic;
using UnityLibs.Network;
using UnityEngine;
using Dalledex.Model;
using MiniJSON;

namespace Dalledex.Network
{
	public class DrawGachaListener : DefaultRequestListener
	{
		private IEventListener EventListener{ get; set; }
		public DrawGachaListener( IEventListener listener ) { EventListener = listener; }

		public interface IEventListener
		{
			void onDrawGacha( DrawGachaResponse response );
			void onDrawGachaFailed( int errorCode );
		}
		#region DefaultRequestListener
		public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string,System.Object> result )
		{
			DrawGachaResponse drawGachaResponse = new DrawGachaResponse( EventListener, result );
		}
		public override void onError( HttpResponse response )
		{
			// A body that is not a JSON object turns into null here, and that null is what
			// DefaultField receives.
			Dictionary<string, System.Object> node = Json.Deserialize( response.Body ) as Dictionary<string, System.Object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField( node );
			EventListener.onDrawGachaFailed( field.Code );
		}
		#endregion
	}
}
