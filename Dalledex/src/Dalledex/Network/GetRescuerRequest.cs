/*
 * Fetches the rescuer candidates, which the server splits into a friend list and an other list,
 * and merges them into one array. GetRescuerRequest sends only the session id through
 * CipherHttpRequest.send. GetRescuerListener routes success into GetRescuerResponse and passes the
 * code from the JSON error body to onGetRescuerFailed. The response constructor parses both lists,
 * builds the combined Rescuer array and then calls onGetRescuer with itself.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetRescuerListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onGetRescuer( GetRescuerResponse response );
			void onGetRescuerFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public GetRescuerListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new GetRescuerResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onGetRescuerFailed(field.Code);
		}
	}


	public class GetRescuerRequest : ContainerHttpRequest
	{
		public GetRescuerRequest()
		: base(GameConfig.Game_Server_Url+"/get_rescuer")
		{
			Body["session_id"] = gv.Instance.SessionId;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target)
		{
			var request = new GetRescuerRequest();
			
			CipherHttpRequest.send(request, target);
		}
	}

	public class GetRescuerResponse
	{
		public OtherUser[] Rescuer {get;set;}
		public long RescuerCount {get;set;}
		public long MaxRescuerCount{get;set;}
		public OtherUser[] FriendRescuer {get;set;}
		public long FriendRescuerCount {get;set;}
		public long MaxFriendRescuerCount{get;set;}
		public OtherUser[] OtherRescuer {get;set;}
		public long OtherRescuerCount {get;set;}
		public long MaxOtherRescuerCount{get;set;}
		
		public GetRescuerResponse( GetRescuerListener.IEventListener listener, Dictionary<string,object> response )
		{
			// Both maximum counts are required keys, unlike the two rescuer lists below, which may
			// be absent.
			this.MaxFriendRescuerCount = long.Parse(response["max_friend_rescuer_count"].ToString());
			this.MaxOtherRescuerCount = long.Parse(response["max_other_rescuer_count"].ToString());
			// When friend_rescuer is missing, FriendRescuer stays null and FriendRescuerCount
			// stays 0, so the merge loops below skip that list. The same holds for other_rescuer.
			if(response.ContainsKey("friend_rescuer")){
				List<object> FriendRescuerList = response [ "friend_rescuer" ] as List<object>;
				this.FriendRescuerCount = FriendRescuerList.Count;
				this.FriendRescuer = new OtherUser[ FriendRescuerCount ];
				for( int i = 0; i < FriendRescuerCount; ++i ){
					this.FriendRescuer[i] = createOtherUser( FriendRescuerList[i] as Dictionary<string, object> );
				}
			}
			if(response.ContainsKey("other_rescuer")){
				List<object> OtherRescuerList = response [ "other_rescuer" ] as List<object>;
				this.OtherRescuerCount = OtherRescuerList.Count;
				this.OtherRescuer = new OtherUser[ OtherRescuerCount ];
				for( int i = 0; i < OtherRescuerCount; ++i ){
					this.OtherRescuer[i] = createOtherUser( OtherRescuerList[i] as Dictionary<string, object>);
				}
			}

			//パラメータの投入
			this.RescuerCount = FriendRescuerCount + OtherRescuerCount;
			// Friends come first, then others. With 2 friends and 3 others, Rescuer has length 5,
			// with friends at indexes 0–1 and others at 2–4. MaxRescuerCount is likewise the sum
			// of the two maxima, e.g. 5 + 10 = 15.
			this.Rescuer = new OtherUser[RescuerCount];
			this.MaxRescuerCount = MaxFriendRescuerCount + MaxOtherRescuerCount;
			for(long i=0; i<FriendRescuerCount; i++){
				Rescuer[i]=FriendRescuer[i];
			}
			for(long i=0; i<OtherRescuerCount; i++){
				// j is shifted past the friend entries so the two lists do not overwrite each
				// other; for i = 0 with 2 friends, j = 2.
				long j = FriendRescuerCount+i;
				Rescuer[j]=OtherRescuer[i];
			}
			
			listener.onGetRescuer( this );
		}
		
		private OtherUser createOtherUser(Dictionary<string, object> node)
		{
			var otherUser = new OtherUser();
			otherUser.parse( node );
			return otherUser;
		}
	}
}
