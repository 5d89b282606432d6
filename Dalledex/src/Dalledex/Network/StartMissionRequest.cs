/*
 * Builds the start_mission call: the session id goes in Body, and area, stage, difficulty, party
 * number and friend id go in Data. It is then sent through CipherHttpRequest to the given
 * listener.
 */
namespace Dalledex.Network
{
	public class StartMissionRequest : ContainerHttpRequest
	{
		public StartMissionRequest(string areaId, string stageId, long Difficulty, long partyNo, string FriendId) : base(GameConfig.Game_Server_Url+ "/start_mission")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["area_id"] = areaId;
            Data["stage_id"] = stageId;
            Data["difficulty"] = Difficulty;
            Data["party_no"] = partyNo;
            // Each value is stored under its key exactly as passed in, with no checking here.
            Data["friend_id"] = FriendId;
        }

        public static void send(DefaultHttpRequest.IEventListener target, string areaId, string stageId, long Difficulty, long partyNo, string FriendId)
        {
            CipherHttpRequest.send(new StartMissionRequest(areaId, stageId, Difficulty, partyNo, FriendId), target);
        }
    }
}
