/*
 * Logs the device in, stores the session credentials and prepares local state from the reply.
 * LoginRequest sends an empty session_id, the SystemInfo hashtable, the device type and a server
 * time through DefaultHttpRequest.send. On success LoginListener builds a LoginResponse, which
 * saves the session id and shared key in gv.Instance, resets and recreates the tables, commits the
 * config, applies table updates, sets the keep-alive interval, and records daily-bingo and
 * friend-point data. Only then does it call onLogin. Errors hand the JSON error code to
 * onLoginFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;
using Dalledex.Network;

namespace Dalledex.Network
{
    public class LoginListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onLogin( LoginResponse response );
			void onLoginFailed(int errorCode);
        }
        
        private IEventListener EventListener { get; set; }

        public LoginListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            new LoginResponse(EventListener, result);
        }
        
        public override void onError(UnityLibs.Network.HttpResponse response)
        {
            var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
            
            var field = new DefaultHttpRequest.DefaultField(result);
            
            EventListener.onLoginFailed(field.Code);
        }
    }
}

public class LoginRequest : ContainerHttpRequest
{
    public LoginRequest( string serverTime )
        : base(GameConfig.Game_Server_Url+"/login")
    {
        Body["session_id"] = string.Empty;
		
		Data[ "system_info" ] = Dalledex.SystemInfo.toHashtable();
		Body["device_type"] = (int)Dalledex.SystemInfo.DeviceType.GooglePlay;
        Body["server_time"] =  serverTime;
    }
    
    public static void send(DefaultHttpRequest.IEventListener target, string serverTime)
    {
		//ここでサーバータイムを与える必要がある
        var request = new LoginRequest(serverTime);
        
        DefaultHttpRequest.send(request, target);
    }
}

namespace Dalledex.Network
{
    public class LoginResponse
    {
		public bool IsNewUser {get;set;}
		public bool IsMissionInterruption{get;set;}
        
        public LoginResponse( LoginListener.IEventListener listener, Dictionary<string, object> response )
        {
            // The session id and shared key are stored first. The other requests in this namespace
            // read gv.Instance.SessionId when they are built, so they depend on this value.
            gv.Instance.SessionId = (string)response[ "session_id" ];
            gv.Instance.SharedKey = (string)response[ "shared_key" ];
			this.IsNewUser = bool.Parse( response[ "is_new_user" ].ToString() );
            // A new user never gets a mission interruption, so is_mission_interruption is read
            // only when is_new_user is false.
            this.IsMissionInterruption = IsNewUser ? false : bool.Parse( response[ "is_mission_interruption" ].ToString() );
            // A nonzero cache_clear or a new user resets the tables. In every case
            // createDefaultTable runs next, before the config and the table updates are applied.
            if(long.Parse(response["cache_clear"].ToString()) != 0) {
                RequestHelper.resetTable();
            } else if(IsNewUser){
                RequestHelper.resetTable();
            }

            RequestHelper.createDefaultTable();
			
			var configCommitter = new ConfigCommitter();
			configCommitter.commit( response [ "config" ] as List<object> );

            if ( response.ContainsKey("tables") )
            {
                RequestHelper.updateTables(response [ "tables" ] as Dictionary<string, object>);
            }
            
			// 監視間隔
            if ( UniqueComponent<RegularHttpRequest>.Instance )
            {
                Logger.info(string.Format("KeepAliveInterval:{0}", gv.Instance.Config.KeepAliveInterval));
                // The interval is set only when a RegularHttpRequest instance exists. Multiplying
                // KeepAliveInterval by 1.0f yields the float argument, e.g. 30 becomes 30.0f.
                UniqueComponent<RegularHttpRequest>.Instance.setInterval(gv.Instance.Config.KeepAliveInterval * 1.0f);
            }
            // デイリーボーナスが変わったかどうか
            if (response.ContainsKey("daily_bingo"))
            {
                var changeDailyBingo = (gv.ChangeDailyBingoType)(long.Parse(response["daily_bingo"].ToString()));
                if (changeDailyBingo != gv.ChangeDailyBingoType.None)
                {
                    gv.Instance.Status.ChangeDailyBingo = changeDailyBingo;
                }
            }
			
			//フレンドポイントデータ
			if( response.ContainsKey( "friend_point_history" ) )
			{
				Dictionary<string, object> friendPointHistory = response [ "friend_point_history" ] as Dictionary<string, object>;
				// With no friend_point_history, the friend name, count and point are set to empty
				// and zero, so values from an earlier login do not carry over.
				gv.Instance.FriendUserName = friendPointHistory ["user_name"].ToString();
				gv.Instance.FriendCount = long.Parse( friendPointHistory [ "count" ].ToString() );
				gv.Instance.FriendPoint = long.Parse( friendPointHistory [ "point" ].ToString() );
			} 
			else
			{
				gv.Instance.FriendUserName = string.Empty;
				gv.Instance.FriendCount = 0;
				gv.Instance.FriendPoint = 0;
			}
			
            listener.onLogin( this );
        }
    }
}
