/*
 * Builds the "/draw_shake_gacha" request with the session id in Body and a single user id in Data.
 * send passes it to CipherHttpRequest.send along with the listener.
 */
using UnityLibs.Network;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class DrawShakeGachaRequest : ContainerHttpRequest
	{
		public DrawShakeGachaRequest ( string userId ) : base ( GameConfig.Game_Server_Url + "/draw_shake_gacha" )
		{
			Body[ "session_id" ] = UniqueComponent< gv >.Instance.SessionId;
			
			Data[ "user_id" ] = userId;
		}
		public static void send( DefaultHttpRequest.IEventListener target, string userId ){ CipherHttpRequest.send( new DrawShakeGachaRequest ( userId ), target ); }
	}
}
