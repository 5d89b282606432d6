/*
 * Builds the "/draw_gacha" request, with the session id in Body and the gacha type in Data. The
 * type is cast to long so the enum goes out as its number. send passes the request to
 * CipherHttpRequest.send with the listener.
 */
using UnityLibs.Network;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class DrawGachaRequest : ContainerHttpRequest
	{
		public DrawGachaRequest ( gv.GachaType type ) : base ( GameConfig.Game_Server_Url + "/draw_gacha" )
		{
			Body[ "session_id" ] = UniqueComponent< gv >.Instance.SessionId;
			
			Data[ "type" ] = (long) type;
		}
		public static void send( DefaultHttpRequest.IEventListener target, gv.GachaType type ){ CipherHttpRequest.send( new DrawGachaRequest ( type ), target ); }
	}
}
