/*
 * Builds the /get_monster_library request with the session id in Body and index and count as longs
 * in Data, then sends it through CipherHttpRequest.send.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetMonsterLibraryRequest : ContainerHttpRequest
	{
		private const string REQUEST_URI = "/get_monster_library";

		public GetMonsterLibraryRequest (long index, long count) : base (GameConfig.Game_Server_Url + REQUEST_URI)
		{
			const string SESSION_ID = "session_id";
			
			Body [SESSION_ID] = gv.Instance.SessionId;
			const string INDEX = "index";
			const string COUNT = "count";

			Data[INDEX] = index;
			Data[COUNT] = count;
		}
		
		public static void send (DefaultHttpRequest.IEventListener target, long index, long count)
		{
			CipherHttpRequest.send (new GetMonsterLibraryRequest (index, count), target);
		}
	}
}
