/*
 * Builds the party change request: the body carries the session id, and Data carries the target
 * party number plus one small dictionary per Party entry.
 */
using Dalledex.Model;
using Dalledex.Network;
using System.Collections.Generic;

public class ChangePartyRequest : ContainerHttpRequest
{
	public ChangePartyRequest(long partyNumber, List<Party> parties) : base(GameConfig.Game_Server_Url + "/change_party")
	{
		base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		this.Data["party_no"] = partyNumber;
		int count = parties.Count;
		Dictionary<string, object>[] array = new Dictionary<string, object>[count];
		for (int i = 0; i < count; i++)
		{
			// Each member entry repeats its own party_no next to its monster id and slot, so it
			// keeps the value from its Party object.
			array[i] = new Dictionary<string, object>
			{
				{
					"party_no",
					parties[i].PartyNo
				},
				{
					"user_monster_id",
					parties[i].UserMonsterId
				},
				{
					"slot_no",
					parties[i].SlotNo
				}
			};
		}
		this.Data["party_member"] = array;
	}

	public static void send(DefaultHttpRequest.IEventListener target, long partyNumber, List<Party> parties)
	{
		CipherHttpRequest.send(new ChangePartyRequest(partyNumber, parties), target);
	}
}
