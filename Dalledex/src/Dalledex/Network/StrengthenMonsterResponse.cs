/*
 * Turns a strengthen result into a rank and a Monster, hands the tables entry to
 * RequestHelper.updateTables, and then notifies the listener with itself, so both properties are
 * already set when the listener reads them.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class StrengthenMonsterResponse
    {
        #region enum
        public enum SuccessRank
        {
            None,
            Success,
            Super_Success,
            Ultra_Success,
        };
        #endregion

        #region property
        /// <summary>
        /// 成功率
        /// </summary>
        public SuccessRank Rank { get; set; }

        /// <summary>
        /// 結果
        /// </summary>
        public Monster Result { get; set; }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="listener">リスナー</param>
        /// <param name="response">Webの応答データ</param>
        public StrengthenMonsterResponse(StrengthenMonsterListener.IEventListener listener, Dictionary<string, object> response)
        {
            // Maps 0 to None, 1 to Success, 2 to Super_Success and 3 to Ultra_Success; any other
            // number casts without error to an unnamed enum value.
            Rank = (SuccessRank)(int)(long)response["success_rank"];

            // Only the first element of result_monster is used; an empty list throws
            // ArgumentOutOfRangeException.
            Result = createMonster(((response["result_monster"] as List<object>)[0]) as Dictionary<string, object>);

            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);

            listener.onStrengthenMonster(this);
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
