/*
 * Requests quick monster library entries for a given index and count. QuickMonsterLibraryRequest
 * puts the session id in Body and the index and count in Data before CipherHttpRequest.send.
 * QuickMonsterLibraryListener passes a successful result to the QuickMonsterLibraryResponse
 * constructor. On error it deserializes the body as JSON and forwards the code to
 * onQuickMonsterLibraryFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class QuickMonsterLibraryListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onQuickMonsterLibrary( QuickMonsterLibraryResponse response );
			void onQuickMonsterLibraryFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public QuickMonsterLibraryListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new QuickMonsterLibraryResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onQuickMonsterLibraryFailed(field.Code);
		}
	}


	public class QuickMonsterLibraryRequest : ContainerHttpRequest
	{
		/// <summary>
		/// index and count are stored in Data as long values, the same way as in the ranking
		/// request.
		/// </summary>
		public QuickMonsterLibraryRequest( long index, long count )
		: base(GameConfig.Game_Server_Url+"/quick_monster_library")
		{
			Body["session_id"] = gv.Instance.SessionId;

            Data["index"] = index;
            Data["count"] = count;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, long index, long count)
		{
			var request = new QuickMonsterLibraryRequest( index,count );
			
			CipherHttpRequest.send(request, target);
		}
	}
}
