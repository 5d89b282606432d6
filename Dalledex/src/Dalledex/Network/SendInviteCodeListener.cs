/*
 * Routes the outcome of a send_invite_code request. Success builds a SendInviteCodeResponse, which
 * applies the returned tables and calls onSendInviteCode. Failure passes the code read from the
 * JSON error body to onSendInviteCodeFailed.
 */
using System.Collections.Generic;
using MiniJSON;
using Dalledex.Model;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class SendInviteCodeListener: DefaultRequestListener
	{
        public interface IEventListener
		{
			void onSendInviteCode(SendInviteCodeResponse response);

            void onSendInviteCodeFailed(int errorCode);
        }
        
        public SendInviteCodeListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        private IEventListener EventListener { get; set; }
        
        public override void onSuccess( DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            // Nothing is kept here; the response constructor itself notifies the listener after
            // updating tables.
            new SendInviteCodeResponse(EventListener, result);
        }

        public override void onError(HttpResponse response)
        {
            var node = Json.Deserialize(response.Body) as Dictionary<string, object>;
            var e = new DefaultHttpRequest.DefaultField(node);

            EventListener.onSendInviteCodeFailed(e.Code);
        }
    }
}
