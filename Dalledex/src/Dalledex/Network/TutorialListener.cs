/*
 * Relays generic request callbacks to a tutorial listener. Success constructs TutorialResponse,
 * which updates tables and calls onTutorial. Error parses the body envelope and hands result_code
 * to onTutorialFailed.
 */
using System.Collections.Generic;

using MiniJSON;
#pragma warning disable 618

namespace Dalledex.Network
{
    public class TutorialListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onTutorial(TutorialResponse response);
            void onTutorialFailed(int errorCode);
        }

        #region property

        private IEventListener EventListener { get; set; }

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="listener"></param>
        public TutorialListener(IEventListener listener)
        {
            EventListener = listener;
        }

        #region methods

        /// <summary>
        /// 成功
        /// </summary>
        /// <param name="field">デフォルトのレスポンス</param>
        /// <param name="result">実行結果</param>
        public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // Built only so its constructor runs and notifies EventListener.
            new TutorialResponse(EventListener, result);
        }

        /// <summary>
        /// 失敗
        /// </summary>
        /// <param name="response">失敗のリレポンス</param>
        public override void onError(UnityLibs.Network.HttpResponse response)
        {
            // The body must carry the standard envelope; without result_code, DefaultField throws
            // and onTutorialFailed is never reached.
            var decodedJson = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var field = new DefaultHttpRequest.DefaultField(decodedJson);
            EventListener.onTutorialFailed(field.Code);
        }

        #endregion
    }
}
