/*
 * Builds the takeover request with the session id in Body and both password values in Data, and
 * sends it through CipherHttpRequest, whose send encrypts Body's data entry when present.
 */
namespace Dalledex.Network
{
    /// <summary>
    /// リクエストデータのモデル
    /// </summary>
    public class TakeoverRequest : ContainerHttpRequest
    {
        public TakeoverRequest(string password1, string password2) :
            base(GameConfig.Game_Server_Url + @"/takeover")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["password1"] = password1;
            Data["password2"] = password2;
        }

        public static void send(DefaultHttpRequest.IEventListener target, string password1, string password2)
        {
            TakeoverRequest request = new TakeoverRequest( password1, password2 );
            CipherHttpRequest.send( request, target );
        }
    }
}
