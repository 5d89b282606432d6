/*
 * Builds the tutorial request with the session id in Body and the step number under tutorial_step
 * in Data, and sends it through CipherHttpRequest to the given listener.
 */
namespace Dalledex.Network
{
    public class TutorialRequest : ContainerHttpRequest
    {

        public TutorialRequest(long flagNo) :
            base(GameConfig.Game_Server_Url + @"/tutorial")
        {
            Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
            Data["tutorial_step"] = flagNo;
        }

        /// <summary>
        /// リクエスト送信
        /// </summary>
        /// <param name="flagNo"></param>
        public static void send(DefaultHttpRequest.IEventListener target, long flagNo)
        {
            TutorialRequest req = new TutorialRequest(flagNo);
            CipherHttpRequest.send(req, target);
        }
    }
}
