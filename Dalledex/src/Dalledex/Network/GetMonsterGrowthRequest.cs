/*
 * Builds the /get_monster_growth request with the session id in Body and the user monster id in
 * Data, and sends it through CipherHttpRequest.send.
 */
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetMonsterGrowthRequest : ContainerHttpRequest
	{
		private const string REQUEST_URI = "/get_monster_growth";

		public GetMonsterGrowthRequest(string userMonsterId) : base(GameConfig.Game_Server_Url + REQUEST_URI)
		{
			const string SESSION_ID = "session_id";

			Body[SESSION_ID] = gv.Instance.SessionId;

			const string USER_MONSTER_ID = "user_monster_id";

			Data[USER_MONSTER_ID] = userMonsterId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, string userMonsterId)
		{
			CipherHttpRequest.send(new GetMonsterGrowthRequest(userMonsterId), target);
		}
	}
}
