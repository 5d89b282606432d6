using UnityLibs.Network;
using Dalledex.Model;
using P31RestKit;

namespace Dalledex.Network
{
	public class DrawGachaRequest : ContainerHttpRequest
	{
		public DrawGachaRequest ( GameVariable.GachaType type ) : base ( GameConfig.Game_Server_Url + "/draw_gacha" )
		{
			Body[ "session_id" ] = UniqueComponent< GameVariable >.Instance.SessionId;
			
			// The enum is cast to long so the value goes out as an integer rather than an enum
			// name.
			Data[ "type" ] = (long) type;
		}
		public static void send( DefaultHttpRequest.IEventListener target, GameVariable.GachaType type ){ CipherHttpRequest.send( new DrawGachaRequest ( type ), target ); }
	}
}
