/*
 * Builds the monster-flag change request: the session id goes straight into the body, while Data
 * carries the ids of the given monsters and the flag.
 */
using Dalledex.Model;
using Dalledex.Network;
using System.Collections.Generic;

public class ChangeMonsterFlagRequest : ContainerHttpRequest
{
	public ChangeMonsterFlagRequest(List<Monster> monsters, gv.MonsterFlag flag) : base(GameConfig.Game_Server_Url + "/change_monster_flag")
	{
		base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		string[] array = new string[monsters.Count];
		for (int i = 0; i < monsters.Count; i++)
		{
			array[i] = monsters[i].Id;
		}
		this.Data["monster_ids"] = array;
		// The enum is sent as its numeric value, cast to long.
		this.Data["flag"] = (long)flag;
	}

	public static void send(DefaultHttpRequest.IEventListener target, List<Monster> monsters, gv.MonsterFlag flag)
	{
		CipherHttpRequest.send(new ChangeMonsterFlagRequest(monsters, flag), target);
	}
}
