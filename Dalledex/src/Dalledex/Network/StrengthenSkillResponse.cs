/*
 * Parses the first entry of result_monster into a Monster, passes the tables entry to
 * RequestHelper.updateTables, and then calls onStrengthenSkill with itself.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class StrengthenSkillResponse
    {
        #region property
        public Monster Result { get; set; }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="listener">リスナー</param>
        /// <param name="response">Webの応答データ</param>
        public StrengthenSkillResponse(StrengthenSkillListener.IEventListener listener, Dictionary<string, object> response)
        {
            // An empty result_monster list throws ArgumentOutOfRangeException; any further entries
            // are ignored.
            Result = createMonster(((response["result_monster"] as List<object>)[0]) as Dictionary<string, object>);

            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);

            listener.onStrengthenSkill(this);
        }

        #region methods
        /// <summary>
        /// モンスター作成
        /// </summary>
        /// <param name="node">開始ノード</param>
        /// <returns>モンスター</returns>
        private Monster createMonster(Dictionary<string, object> node)
        {
            var monster = new Monster();
            monster.parse(node);

            return monster;
        }
        #endregion
    }
}
