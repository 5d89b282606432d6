/*
 * Sends a keep-alive call with the session id and a server time, and applies what the reply
 * reports. KeepAliveRequest goes through DefaultHttpRequest.send. On success KeepAliveListener
 * builds a KeepAliveResponse, which applies table updates and any daily-bingo change before
 * calling onKeepAlive with no arguments. On error the JSON error code reaches onKeepAliveFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;
using Dalledex.Network;

namespace Dalledex.Network
{
    public class KeepAliveListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onKeepAlive();
            void onKeepAliveFailed( int errorCode );
        }
        
        private IEventListener EventListener { get; set; }

        public KeepAliveListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            new KeepAliveResponse(EventListener, result);
        }
        
        public override void onError(UnityLibs.Network.HttpResponse response)
        {
            var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
            
            var field = new DefaultHttpRequest.DefaultField(result);
            
            EventListener.onKeepAliveFailed(field.Code);
        }
    }
}

/// <summary>
/// KeepAliveRequest is declared in the global namespace, while its listener and response are inside
/// Dalledex.Network.
/// </summary>
public class KeepAliveRequest : ContainerHttpRequest
{
    public KeepAliveRequest( string serverTime )
        : base(GameConfig.Game_Server_Url+"/keep_alive")
    {
        Body["session_id"] = gv.Instance.SessionId;
        Body["server_time"] =  serverTime;
    }
    
    public static void send(DefaultHttpRequest.IEventListener target, string serverTime)
    {
        var request = new KeepAliveRequest(serverTime);
        
        DefaultHttpRequest.send(request, target);
    }
}

namespace Dalledex.Network
{
    public class KeepAliveResponse
    {
        public KeepAliveResponse( KeepAliveListener.IEventListener listener, Dictionary<string, object> response )
        {
			if( response.ContainsKey(  "tables" ) ) 
			{
				RequestHelper.updateTables(response [ "tables" ] as Dictionary<string, object>);
			}
			
            // デイリーボーナスが変わったかどうか
            if (response.ContainsKey("daily_bingo"))
            {
                // The numeric daily_bingo value is cast to gv.ChangeDailyBingoType. A value of
                // None leaves gv.Instance.Status.ChangeDailyBingo untouched, so a change set
                // earlier is not cleared by a later reply.
                var changeDailyBingo = (gv.ChangeDailyBingoType)(long.Parse(response["daily_bingo"].ToString()));
                if (changeDailyBingo != gv.ChangeDailyBingoType.None)
                {
                    gv.Instance.Status.ChangeDailyBingo = changeDailyBingo;
                }
            }
            
            listener.onKeepAlive();
        }
    }
}
