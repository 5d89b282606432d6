/*
 * Copies password and takeover_id from the result, derives IsNew, and calls onTakeover with
 * itself.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
    public class TakeoverResponse
    {
        #region property
        public string Password { get; set; }
        public string TakeoverId { get; set; }
        public long IsNew { get; set; }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="listener">リスナー</param>
        /// <param name="response">Webの応答データ</param>
        public TakeoverResponse( TakeoverListener.IEventListener listener, Dictionary<string, object> response )
        {
            Password = response["password"].ToString();
            TakeoverId = response["takeover_id"].ToString();
            // IsNew is 1 only when takeover_id is the empty string and 0 otherwise; a missing or
            // null value throws before this line.
            IsNew = TakeoverId == string.Empty ? 1 : 0;
            listener.onTakeover( this );
        }
    }
}
