/*
 * Adapts HttpClient callbacks for game requests and unwraps the server's common response envelope.
 * The constructor adds a form-encoded Content-Type header and the app_version body field, then
 * calls build on the request. send passes the request to HttpClient with this object as listener.
 * On a transport success the body is parsed as JSON, its app_version, result_code and server_time
 * are read into DefaultField, and the server time is stored into gv.Now. A nonzero code then goes
 * to the listener's onError, while zero passes the "result" value through getResult to onSuccess.
 * Transport failures go straight to onError.
 */
using UnityEngine;
using System.Collections.Generic;

using MiniJSON;

using UnityLibs.Network;
using Dalledex.Model;
#pragma warning disable 618

namespace Dalledex.Network
{
    public class DefaultHttpRequest : HttpClient.IEventListener
    {

        #region class
        /// <summary>
        /// 全リクエストに付随する規定のフィールド
        /// </summary>
        public class DefaultField
        {
            /// <summary>
            /// バージョン
            /// </summary>
            public string Version { get; private set; }

            /// <summary>
            /// 結果
            /// </summary>
            public int Code { get; private set; }

            /// <summary>
            /// サーバー時刻
            /// </summary>
            public string Time { get; private set; }

            public DefaultField(Dictionary<string, object> response)
            {
                // All three keys must exist with these types; a missing key throws
                // KeyNotFoundException and a wrong type throws InvalidCastException. The code is
                // unboxed as long and then narrowed to int.
                Version = (string)response["app_version"];
                Code = (int)(long)response["result_code"];
                Time = (string)response["server_time"];
            }
        }
        #endregion

        #region interface
        /// <summary>
        /// リクエストに対する応答を受けるリスナー
        /// </summary>
        public interface IEventListener
        {
            void onStart();
            void onProgress(float progress);
            /// <summary>
            /// onSuccess receives the already decoded "result" value, whereas onError receives the
            /// raw HttpResponse, so listeners that need the code parse its body again.
            /// </summary>
            void onSuccess(DefaultField field, Dictionary<string, object> result);
            void onError(HttpResponse response);
        }
        #endregion

        #region property
        /// <summary>
        /// リクエストパラメータ
        /// </summary>
        public ContainerHttpRequest Request { get; private set; }

        /// <summary>
        /// リスナー
        /// </summary>
        public IEventListener Target { get; private set; }
        #endregion

        #region constructor
        public DefaultHttpRequest(ContainerHttpRequest request, IEventListener target)
        {
            Request = request;
            Target = target;
            // Added to every request before build is called; the request's own Body and Data
            // entries were set earlier by its constructor.
            Request.Header["Content-Type"] = @"application/x-www-form-urlencoded";
            Request.Body["app_version"] = GameConfig.getVersionString();
            Request.build();
        }
        #endregion

        #region methods
        /// <summary>
        /// 戻り値を取得します
        /// </summary>
        /// <param name="result">結果</param>
        /// <returns></returns>
        protected virtual Dictionary<string, object> getResult( object result )
        {
            // Subclasses override this to decode the result; here a value that is not a dictionary
            // yields null.
            return result as Dictionary<string, object>;
        }
        #endregion

        #region implements HttpLib.IEventListener
        public void onStart(HttpClient http)
        {
            Target.onStart();
        }

        public void onProgress(HttpClient http, float progress)
        {
            Target.onProgress(progress);
        }

        public void onSuccess(HttpClient http, HttpResponse response)
        {
            Logger.info("Body : " + response.Body);
            var decodedJson = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var field = new DefaultField(decodedJson);
            // Runs before the error check, so error envelopes also update the stored server time.
            UniqueComponent<gv>.Instance.Now = new gv.TimeNow( field.Time );
            Logger.info("Version: " + field.Version + ", Code: " + field.Code + ", Server Time: " + field.Time);

            if (isError(field))
            {
                Target.onError(response);
            }
            else
            {
                // A zero code with no "result" key throws KeyNotFoundException.
                Target.onSuccess(field, getResult(decodedJson["result"]));
            }
        }

        public void onError(HttpClient http, HttpResponse response)
        {
            Logger.info("Error : " + response.Error);
            Logger.info("Body : " + response.Body);
            Target.onError(response);
        }

        #endregion

        /// <summary>
        /// Send
        /// </summary>
        public virtual void send()
        {
            HttpClient.send(Request, this);
        }


        /// <summary>
        /// 送信
        /// </summary>
        /// <param name="request">リクエストメッセージクラス</param>
        /// <param name="target">リスナー</param>
        public static void send(ContainerHttpRequest request, IEventListener target)
        {
            DefaultHttpRequest http = new DefaultHttpRequest(request, target);
            http.send();
        }

        #region privates

        /// <summary>
        /// エラーなのか？
        /// </summary>
        /// <param name="data">フィールドデータ</param>
        /// <returns>エラーかどうか</returns>
        private bool isError(DefaultField data)
        {
            // Only result_code 0 counts as success; any other value, negatives included, is
            // treated as an error.
            return !(data.Code == 0);
        }
        #endregion
    }
}
