/*
 * Holds what a mission needs to start: the stage, its wave groups, the party monsters, and nested
 * lists of enemies and pop items, each built by letting a model object parse its JSON node. The
 * listener constructor parses and then calls onStartMission. The parameterless constructor lets
 * other code call parse directly, optionally without touching the tables.
 */
using Dalledex.Model;
using MiniJSON;
using System.Collections.Generic;
namespace Dalledex.Network
{
	public class StartMissionResponse
	{
        public StartMissionResponse() { }

        public StartMissionResponse(StartMissionListener.IEventListener listener, Dictionary<string, object> response)
        {
            parse(response);
            listener.onStartMission(this);
        }

        public StageInfo StageData { get; set; }
        public WaveGroup[] WaveData { get; set; }
        public Enemy[][] EnemyMonsters { get; set; }
        public PopItem[][] PopItems { get; set; }
        public Monster[] PartyMonsters { get; set; }

        /// <summary>
        /// Passing false for isUpdateTables skips RequestHelper.updateTables and only fills the
        /// properties.
        /// </summary>
        public void parse(Dictionary<string, object> param, bool isUpdateTables = true)
        {
            if ( isUpdateTables )
            {
                RequestHelper.updateTables(param["tables"] as Dictionary<string, object>);
            }
            // Only the first entry of the stage list is used; an empty list throws
            // ArgumentOutOfRangeException.
            StageData = createStage((param["stage"] as List<object>)[0] as Dictionary<string, object>);

            // Each key must be present and hold a list: a missing key makes the indexer throw, and
            // a non-list value leaves the variable null.
            var waveData      = param["wave_group"] as List<object>;
            var partyMonsters = param["party_monsters"] as List<object>;
            var enemyMonsters = param["enemy_monsters"] as List<object>;
            var popdata       = param["pop_items"] as List<object>;


            // Arrays are sized from the list counts, so an empty list gives an empty array rather
            // than null.
            WaveData = new WaveGroup[waveData.Count];
            for( int i = 0; i < waveData.Count; i++ ) 
            {
                WaveData[i] = createWave( waveData[i] as Dictionary<string, object>);
            }

            PartyMonsters = new Monster[partyMonsters.Count];
            for(int i = 0; i < partyMonsters.Count; i++)
            {
                PartyMonsters[i] = createMonster( partyMonsters[i] as Dictionary<string, object>);
            }

            // EnemyMonsters is jagged: its outer index follows enemy_monsters order and each inner
            // array holds that entry's enemies. For example, [[a,b],[c]] gives inner lengths 2 and
            // 1. Nothing here ties its length to WaveData.
            EnemyMonsters = new Enemy[enemyMonsters.Count][];
            for ( int i = 0; i < enemyMonsters.Count; i++ )
            {
                var waveEnemies = enemyMonsters[i] as List<object>;
                EnemyMonsters[i] = new Enemy[waveEnemies.Count];

                for ( int j = 0; j < waveEnemies.Count; j++ )
                {
                    EnemyMonsters[i][j] = createEnemy( waveEnemies[ j ] as Dictionary<string, object> );
                }
            }

            // PopItems has the same nested shape as EnemyMonsters, one inner array per entry of
            // pop_items.
            PopItems = new PopItem[ popdata.Count ][];
            for(int i = 0; i < popdata.Count; i++)
            {
                var items = popdata[i] as List<object>;
                PopItems[i] = new PopItem[ items.Count ];

                for(int j = 0; j < items.Count; j++)
                {
                    PopItems[i][j] = createPopItem(items[j] as Dictionary<string, object>);
                }
            }
        }

        /// <summary>
        /// Each create helper builds a fresh model object and lets it parse its own node.
        /// </summary>
        public Monster createMonster (Dictionary<string,object> node )
        {
            Monster monster = new Monster();
            monster.parse( node );

            return monster;
        }

        public Enemy createEnemy( Dictionary<string, object> node )
        {
            Enemy enemy = new Enemy();
            enemy.parse( node );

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
