/*
 * Extends DefaultHttpRequest with AES encryption of the request's "data" entry and decryption of
 * the response result, both keyed from gv.SharedKey. send serializes Body["data"] to JSON,
 * replaces it with the encrypted value and only then sends through the base class. When the base
 * onSuccess later passes the "result" value to getResult, this override decodes it back into a
 * dictionary.
 */
using UnityLibs.Cryptography;
using UnityLibs.Network;
using Dalledex.Model;
using MiniJSON;

namespace Dalledex.Network
{
    /// <summary>
    /// AES-CBC-PKCS7暗号化フォーマット
    /// </summary>
    public class CipherHttpRequest : DefaultHttpRequest
    {
        #region constructor
        public CipherHttpRequest(ContainerHttpRequest request, IEventListener target)
            : base(request, target)
        {
        }
        #endregion

        /// <summary>
        /// 送信
        /// </summary>
        /// <param name="request">リクエストメッセージクラス</param>
        /// <param name="target">リスナー</param>
        public static void send(ContainerHttpRequest request, IEventListener target)
        {
            CipherHttpRequest http = new CipherHttpRequest(request, target);
            http.send();
        }

        /// <summary>
        /// Send
        /// </summary>
        public override void send()
        {
            // A body without a "data" entry is sent as is.
            if( Request.Body.ContainsKey( "data" ) )
            {
                var json = Json.Serialize( Request.Body["data"] );
                var crypt = new AesCryptObject( UniqueComponent<gv>.Instance.SharedKey, UniqueComponent<gv>.Instance.SharedKey );
                Request.Body["data"] = crypt.encrypt( json );
            }
            base.send();
        }

        protected override System.Collections.Generic.Dictionary<string, object> getResult( object result )
        {
            string toStr = result as string;
            // Removes every two-backslash sequence before Base64 decoding; a result that is not a
            // string makes toStr null, and Replace then throws.
            toStr = toStr.Replace( @"\\", string.Empty );
            
            var crypt = new AesCryptObject( UniqueComponent<gv>.Instance.SharedKey, UniqueComponent<gv>.Instance.SharedKey );
            // Invalid Base64 throws FormatException here, and it propagates out of the base
            // onSuccess.
            toStr = crypt.decrypt( System.Convert.FromBase64String( toStr ) );

            Logger.info( "Decrypt Text Length : " + ( toStr == null ? 0 : toStr.Length ) );
            // JSON that is not an object yields null.
            return Json.Deserialize( toStr ) as System.Collections.Generic.Dictionary<string, object>;
        }
    }
}
