/*
 * Builds the strengthen_monster request and sends it through CipherHttpRequest; the class is
 * declared outside the Dalledex.Network namespace. The session id goes in Body, and the base
 * monster id and the material monster ids go in Data.
 */
using System.Collections.Generic;
using Dalledex.Network;
using Dalledex.Model;

public class StrengthenMonsterRequest : ContainerHttpRequest {

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="baseMonster">基本となるモンスター</param>
    /// <param name="materialMonsters">使用するモンスターのリスト</param>
    public StrengthenMonsterRequest(Monster baseMonster, List<Monster> materialMonsters)
        : base(GameConfig.Game_Server_Url + @"/strengthen_monster")
    {
        Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        Data["base_monster_id"] = baseMonster.Id;

        // Copies each material Id in list order into an array stored under material_monster_ids;
        // three materials give a three-element array and an empty list an empty one.
        var materialMonsterLength = materialMonsters.Count;
        var materialMonsterIds = new string[materialMonsterLength];
        for (var i = 0; i < materialMonsterLength; i++)
        {
            materialMonsterIds[i] = materialMonsters[i].Id;
        }
        Data["material_monster_ids"] = materialMonsterIds;
    }

    /// <summary>
    /// 送信
    /// </summary>
    /// <param name="target">リスナー</param>
    /// <param name="baseMonster">強化する基本となるモンスターのデータ</param>
    /// <param name="materialMonsters">強化で使うモンスターデータリスト</param>
    public static void send(DefaultHttpRequest.IEventListener target, Monster baseMonster, 
                            List<Monster> materialMonsters)
    {
        StrengthenMonsterRequest request = new StrengthenMonsterRequest(baseMonster, materialMonsters);
        CipherHttpRequest.send(request, target);
    }
}
