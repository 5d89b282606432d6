/*
 * Turns the server's reply to a denied friend request into calls on an IEventListener. On success
 * it builds a DeniedRequestFriendResponse, whose constructor parses the payload and notifies the
 * listener itself. On error it reads the error code from the JSON body and passes it to
 * onDeniedRequestFriendFailed.
 */
using System.Collections.Generic;
using UnityLibs.Network;
using UnityEngine;
using Dalledex.Model;
using MiniJSON;

namespace Dalledex.Network
{
	public class DeniedRequestFriendListener : DefaultRequestListener
	{
		private IEventListener EventListener{ get; set; }
		public DeniedRequestFriendListener( IEventListener listener ) { EventListener = listener; }

		public interface IEventListener
		{
			void onDeniedRequestFriend( DeniedRequestFriendResponse response );
			void onDeniedRequestFriendFailed( int errorCode );
		}
		#region DefaultRequestListener
		public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string,System.Object> result )
		{
			DeniedRequestFriendResponse deniedRequestFriendResponse = new DeniedRequestFriendResponse( EventListener, result );
		}
		public override void onError( HttpResponse response )
		{
			// If the body is not a JSON object, the cast yields null and DefaultField receives
			// that null.
			Dictionary<string, System.Object> node = Json.Deserialize( response.Body ) as Dictionary<string, System.Object>;
			DefaultHttpRequest.DefaultField field = new DefaultHttpRequest.DefaultField( node );
			EventListener.onDeniedRequestFriendFailed( field.Code );
		}
		#endregion
	}
}
