/*
 * Default implementation of DefaultHttpRequest.IEventListener: onStart does nothing, onProgress
 * logs, and onSuccess and onError are empty virtual methods. Endpoint listeners derive from it and
 * override only those two, since onStart and onProgress are not virtual.
 */
using System.Collections.Generic;

using MiniJSON;
using UnityLibs.Network;

#pragma warning disable 618

namespace Dalledex.Network
{
    public class DefaultRequestListener : DefaultHttpRequest.IEventListener
    {

        /// <summary>
        /// constructor
        /// </summary>
        public DefaultRequestListener()
        {
        }

        #region method

        public void onStart()
        {
            // 何もしません。
        }

        public void onProgress(float progress)
        {
            Logger.info("progress : " + progress.ToString());
        }

        /// <summary>
        /// 成功
        /// </summary>
        /// <param name="field">デフォルトのレスポンス</param>
        /// <param name="result">実行結果</param>
        public virtual void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
        }

        /// <summary>
        /// 失敗
        /// </summary>
        /// <param name="response">失敗のリレポンス</param>
        public virtual void onError(HttpResponse response)
        {
        }
        #endregion
    }
}
