/*
 * Parses summon_raid into a RaidInfo and is_awake into a bool, then calls onSummonRaid with
 * itself; unlike the other responses here, it reads no tables entry.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class SummonRaidResponse
    {
        #region property
        /// <summary>
        /// ステージ情報 
        /// </summary>
        public RaidInfo SummonRaid { get; set; }

        /// <summary>
        /// 目覚めているのか
        /// </summary>
        public bool IsAwake { get; set; }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="listener">リスナー</param>
        /// <param name="response">Webの応答データ</param>
        public SummonRaidResponse( SummonRaidListener.IEventListener listener, Dictionary<string, object> response )
        {
            SummonRaid = createRaidInfo( response["summon_raid"] as Dictionary<string, object> );
            // The value goes through ToString and bool.Parse, so a JSON true or the string "true"
            // both work, while a number such as 1 throws FormatException.
            IsAwake = bool.Parse( response["is_awake"].ToString() );

            listener.onSummonRaid( this );
        }

        public RaidInfo createRaidInfo( Dictionary<string, object> node )
        {
            var info = new RaidInfo();
            info.parse( node );
            return info;
        }
    }
}
