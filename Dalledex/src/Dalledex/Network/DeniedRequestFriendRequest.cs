/*
 * Builds the request to the "/denied_request_friend" endpoint: the session id goes into Body and
 * the list of user ids into Data. send hands the request and its listener to
 * CipherHttpRequest.send.
 */
using System.Collections.Generic;
using UnityLibs.Network;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class DeniedRequestFriendRequest : ContainerHttpRequest
	{
		public DeniedRequestFriendRequest ( List<string> userId ) : base ( GameConfig.Game_Server_Url + "/denied_request_friend" )
		{
			Body[ "session_id" ] = UniqueComponent< gv >.Instance.SessionId;

			Data[ "user_id" ] = userId;
		}
		public static void send( DefaultHttpRequest.IEventListener target, List<string>  userId ){ CipherHttpRequest.send( new DeniedRequestFriendRequest ( userId ), target ); }
	}
}
