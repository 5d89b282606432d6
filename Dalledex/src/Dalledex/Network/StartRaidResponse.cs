/*
 * Parses a start_raid reply dictionary into stage, wave groups, party monsters, per-wave enemies
 * and optional per-wave pop items, then passes the finished object to the listener. Each create
 * helper makes a new model object and lets its parse read one JSON node. The constructor calls
 * them in list order, so array positions match the reply's order. A missing required key or a
 * non-list value throws before the listener is called.
 */
using Dalledex.Model;
using MiniJSON;
using System.Collections.Generic;
namespace Dalledex.Network
{
	/// <summary>
	/// Raid counterpart of StartMissionResponse. Unlike the mission reply, it never updates tables,
	/// and pop_items is optional.
	/// </summary>
	public class StartRaidResponse : StartMissionResponse
	{
        /// <summary>
        /// Parses nothing and calls no listener, so every inherited field keeps its default.
        /// </summary>
        public StartRaidResponse() { }

        /// <summary>
        /// The listener is notified only after every field has been parsed.
        /// </summary>
        public StartRaidResponse(StartRaidListener.IEventListener listener, Dictionary<string, object> response)
        {
            // Takes the first stage entry. An empty or missing list throws.
            StageData = createStage((response["stage"] as List<object>)[0] as Dictionary<string, object>);

            // A missing key throws here through the indexer. A value that is not a list becomes
            // null through as, and then fails at Count below.
            var waveData = response["wave_group"] as List<object>;
            var partyMonsters = response["party_monsters"] as List<object>;
            var enemyMonsters = response["enemy_monsters"] as List<object>;
            

            // Sized from the reply, so an empty wave_group gives an empty array rather than null.
            WaveData = new WaveGroup[waveData.Count];
            for (int i = 0; i < waveData.Count; i++)
            {
                WaveData[i] = createWave(waveData[i] as Dictionary<string, object>);
            }

            PartyMonsters = new Monster[partyMonsters.Count];
            for (int i = 0; i < partyMonsters.Count; i++)
            {
                PartyMonsters[i] = createMonster(partyMonsters[i] as Dictionary<string, object>);
            }

            // Indexed by wave, then by enemy, the same as in the mission reply.
            EnemyMonsters = new Enemy[enemyMonsters.Count][];

            for (int i = 0; i < enemyMonsters.Count; i++)
            {
                var waveEnemies = enemyMonsters[i] as List<object>;
                // Each row is sized on its own, so waves may differ in length. For example,
                // [[a,b],[c]] gives rows of length 2 and 1.
                EnemyMonsters[i] = new Enemy[waveEnemies.Count];

                for (int j = 0; j < waveEnemies.Count; j++)
                {
                    EnemyMonsters[i][j] = createEnemy(waveEnemies[j] as Dictionary<string, object>);
                }
            }
            // Without pop_items, PopItems stays null rather than empty, so readers must check for
            // null.
            if(response.ContainsKey("pop_items"))
            {
                var popitems = response["pop_items"] as List<object>;
                
                // Same jagged layout as the enemies: the outer index follows the reply's outer
                // list and each inner row keeps its own count.
                PopItems = new PopItem[popitems.Count][];
                for (int i = 0; i < popitems.Count; i++)
                {
                    var items = popitems[i] as List<object>;
                    PopItems[i] = new PopItem[items.Count];
                    for (int j = 0; j < items.Count; j++)
                    {
                        PopItems[i][j] = createPopItem(items[j] as Dictionary<string, object>);
                    }
                }
            }
            

            // Called inside the constructor, so the listener gets this object before the creating
            // code gets the constructor's result.
            listener.onStartRaid(this);
        }

        /// <summary>
        /// Each create helper returns a new instance filled in place by its parse call. None of
        /// them keeps state between calls.
        /// </summary>
        public Monster createMonster(Dictionary<string, object> node)
        {
            Monster monster = new Monster();
            monster.parse(node);

            return monster;
        }

        public Enemy createEnemy(Dictionary<string, object> node)
        {
            Enemy enemy = new Enemy();
            enemy.parse(node);

            return enemy;
        }

        public StageInfo createStage(Dictionary<string, object> node)
        {
            StageInfo stage = new StageInfo();
            stage.parse(node);

            return stage;
        }

        public WaveGroup createWave(Dictionary<string, object> node)
        {
            WaveGroup wave = new WaveGroup();
            wave.parse(node);

            return wave;
        }

        public PopItem createPopItem(Dictionary<string, object> node)
        {
            PopItem popitem = new PopItem();
            popitem.parse(node);

            return popitem;
        }
    }
}
