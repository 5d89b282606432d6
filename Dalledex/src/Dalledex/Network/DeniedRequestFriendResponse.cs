/*
 * Parses a successful denied-friend reply. Each entry of "other_user" becomes an OtherUser, then
 * the "tables" section goes to RequestHelper.updateTables. Only after both steps is
 * onDeniedRequestFriend called.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class DeniedRequestFriendResponse
	{
		private OtherUser[] DeniedRequestFriend { get; set; }
		
		public DeniedRequestFriendResponse( DeniedRequestFriendListener.IEventListener listener, Dictionary<string,System.Object> response )
		{
			// Both "other_user" and "tables" must be present, because indexing a missing key
			// throws KeyNotFoundException. An empty list gives an empty array.
			List<System.Object> deniedRequestFriendNode = response[ "other_user" ] as List<System.Object>;
			DeniedRequestFriend = new OtherUser[ deniedRequestFriendNode.Count ];
			for( int i = 0; i < deniedRequestFriendNode.Count; i++ )
			{
				DeniedRequestFriend [ i ] = createOtherUser( deniedRequestFriendNode[ i ] as Dictionary<string,System.Object> );
			}
			RequestHelper.updateTables( response[ "tables" ] as Dictionary<string, System.Object> );
			listener.onDeniedRequestFriend( this );
		}
		
		private OtherUser createOtherUser( Dictionary<string,System.Object> node )
		{
			OtherUser otherUser = new OtherUser();
			otherUser.parse( node );
			return otherUser;
		}
	}
}
