/*
 * Builds the /evolve_monster request with the session id in Body and the base monster's Id in
 * Data, then sends it through CipherHttpRequest.send.
 */
using Dalledex.Model;
using Dalledex.Network;

public class EvolveMonsterRequest : ContainerHttpRequest
{
	private const string REQUEST_URI = "/evolve_monster";

	public EvolveMonsterRequest(Monster baseMonster) : base(GameConfig.Game_Server_Url + REQUEST_URI)
	{
		const string SESSION_ID = "session_id";
		
		Body[SESSION_ID] = gv.Instance.SessionId;
		
		const string BASE_MONSTER_ID = "base_monster_id";
		
		// Only the monster's Id is sent, and baseMonster must be non-null.
		Data[BASE_MONSTER_ID] = baseMonster.Id;
	}

	public static void send(DefaultHttpRequest.IEventListener target, Monster baseMonster){
		CipherHttpRequest.send(new EvolveMonsterRequest(baseMonster), target);
	}
}
