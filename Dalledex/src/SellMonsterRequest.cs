/*
 * Builds the sell_monster call: the session id goes in Body, and the ids of the monsters to sell,
 * copied in list order into a string array, go in Data. send passes the request to
 * CipherHttpRequest.
 */
using Dalledex.Model;
using System;
using System.Collections.Generic;

/// <summary>
/// Declared outside the Dalledex.Network namespace, so the base type is fully qualified.
/// </summary>
public class SellMonsterRequest : Dalledex.Network.ContainerHttpRequest
{
    public SellMonsterRequest(List<Monster> sellMonsters) : base(GameConfig.Game_Server_Url + "/sell_monster")
    {
        Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        // An empty list produces an empty id array, which is still sent.
        var mons = new String[sellMonsters.Count];
        for (int i = 0; i < sellMonsters.Count; i++)
        {
            mons[i] = sellMonsters[i].Id;
        }
        Data["sell_monster_ids"] = mons;
    }

    public static void send(Dalledex.Network.DefaultHttpRequest.IEventListener target, List<Monster> sellMonsters)
    {
        Dalledex.Network.CipherHttpRequest.send(new SellMonsterRequest(sellMonsters), target);
    }
}
