/*
 * Builds a summon_raid request that carries only the session id in Body, with no Data entries, and
 * sends it through CipherHttpRequest.
 */
namespace Dalledex.Network
{
    /// <summary>
    /// リクエストデータのモデル
    /// </summary>
    public class SummonRaidRequest : ContainerHttpRequest
    {
        public SummonRaidRequest() : base( GameConfig.Game_Server_Url + @"/summon_raid" )
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
        }

        public static void send( DefaultHttpRequest.IEventListener target )
        {
            SummonRaidRequest request = new SummonRaidRequest();
            CipherHttpRequest.send( request, target );
        }
    }
}
