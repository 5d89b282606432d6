/*
 * Passes the result's tables entry to RequestHelper.updateTables and then calls onTutorial with
 * itself; the response carries no fields of its own.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
    public class TutorialResponse
    {
        #region property
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="listener">リスナー</param>
        /// <param name="response">Webの応答データ</param>
        public TutorialResponse(TutorialListener.IEventListener listener, Dictionary<string, object> response)
        {
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
            
            listener.onTutorial(this);
        }
    }
}
