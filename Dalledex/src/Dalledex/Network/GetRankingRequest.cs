/*
 * Requests a ranking page from the game server and turns the reply into typed objects for the
 * caller. GetRankingRequest.send builds the request, with the session id in Body and the ranking
 * parameters in Data, and passes it with a target to CipherHttpRequest.send. On success
 * GetRankingListener constructs a GetRankingResponse. That constructor parses the result and then
 * calls onGetRanking itself, so the response object reaches the caller only through that callback.
 * On error the body is read as JSON and its code is passed to onGetRankingFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetRankingListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onGetRanking( GetRankingResponse response );
			void onGetRankingFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public GetRankingListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new GetRankingResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onGetRankingFailed(field.Code);
		}
	}


	public class GetRankingRequest : ContainerHttpRequest
	{
		public GetRankingRequest(gv.RankingType type, long index, long count, gv.RankingSearchType searchType, gv.RankingRangeType rangeType)
		: base(GameConfig.Game_Server_Url+"/get_ranking")
		{
			Body["session_id"] = gv.Instance.SessionId;
			// The enum arguments are cast to long, so every value in Data is numeric, the same
			// type as index and count.
			Data["type"] = ( long )type;
			Data["index"] = index;
			Data["count"] = count;
			Data["search_type"] = (long)searchType;
			Data["range_type"] = (long)rangeType;

		}
		
		public static void send(DefaultHttpRequest.IEventListener target, gv.RankingType type, long index, long count, gv.RankingSearchType searchType, gv.RankingRangeType rangeType)
		{
			var request = new GetRankingRequest(type, index, count, searchType, rangeType);
			
			CipherHttpRequest.send(request, target);
		}
	}

	public class GetRankingResponse
	{
		public long MyIndex {get;set;}
		public long RankingCount {get;set;}
		public RankingInfo[] Ranking {get;set;}
		public string GiftURL {get;set;}
		public bool IsEvent {get;set;}
		
		public GetRankingResponse( GetRankingListener.IEventListener listener, Dictionary<string, object> response )
		{
			// Numbers are parsed from ToString(), so any boxed numeric type the JSON parser
			// returns is accepted. A missing key throws KeyNotFoundException.
			this.MyIndex = long.Parse(response[ "my_index" ].ToString());
			this.RankingCount = long.Parse(response[ "ranking_count" ].ToString());
			List<object> ranking = response [ "ranking" ] as List<object>;
			this.Ranking = new RankingInfo[ ranking.Count ];
			for( int i = 0; i < ranking.Count; ++i )
			{
				this.Ranking[i] = createRankingInfo( ranking[i] as Dictionary<string, object>);
			}
			this.GiftURL = response[ "gift_url" ].ToString();
			// is_event is optional and defaults to false when the key is absent.
			this.IsEvent = response.ContainsKey( "is_event" )? bool.Parse( response[ "is_event" ].ToString() ) : false;

			listener.onGetRanking( this );
		}
		
		public RankingInfo createRankingInfo(Dictionary<string, object> node)
		{
			var rankingInfo = new RankingInfo();
			rankingInfo.parse( node );
			return rankingInfo;
		}
	}
}
