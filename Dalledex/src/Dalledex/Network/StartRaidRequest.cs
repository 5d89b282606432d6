/*
 * Builds the start_raid call: the session id goes in Body, and boss id, attack type, party number
 * and friend id go in Data. It is sent through CipherHttpRequest.
 */
namespace Dalledex.Network
{
    public class StartRaidRequest : ContainerHttpRequest
    {
        public StartRaidRequest( string bossId, gv.RaidAttackType attackType, long partyNo, string friendId ) : base( GameConfig.Game_Server_Url + "/start_raid" )
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["boss_id"] = bossId;
            // The attack type enum is sent as its numeric value cast to long, not as its name.
            Data["attack_type"] = (long)attackType;
            Data["party_no"] = partyNo;
            Data["friend_id"] = friendId;
        }

        public static void send(DefaultHttpRequest.IEventListener target, string bossId, gv.RaidAttackType attackType, long partyNo, string friendId)
        {
            CipherHttpRequest.send( new StartRaidRequest( bossId, attackType, partyNo, friendId), target );
        }
    }
}
