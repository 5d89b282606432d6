/*
 * Hands the result's tables entry to RequestHelper.updateTables, then calls onUseItem with itself;
 * the object holds no data beyond that notification.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class UseItemResponse
    {
        #region property
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="listener">リスナー</param>
        /// <param name="response">Webの応答データ</param>
        public UseItemResponse( UseItemListener.IEventListener listener, Dictionary<string, object> response )
        {
            RequestHelper.updateTables( response["tables"] as Dictionary<string, object> );

            listener.onUseItem( this );
        }
    }
}
