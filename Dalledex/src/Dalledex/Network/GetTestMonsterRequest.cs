/*
 * Asks the server for a test monster with a given model id and level, and returns that monster
 * together with an enemy built from the same reply. GetTestMonsterRequest puts the session id in
 * Body and the model id and level in Data before CipherHttpRequest.send. GetTestMonsterListener
 * turns a successful result into a GetTestMonsterResponse, which parses the monster and enemy
 * nodes and then reports itself through onGetTestMonster. Errors pass the JSON error code to
 * onGetTestMonsterFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetTestMonsterListener : DefaultRequestListener
	{
		public interface IEventListener
		{
			void onGetTestMonster( GetTestMonsterResponse response );
			void onGetTestMonsterFailed(int errorCode);
		}
		
		private IEventListener EventListener{get;set;}
		public GetTestMonsterListener ( IEventListener listener )
		{
			EventListener = listener;
		}
		
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			new GetTestMonsterResponse(EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			
			var field = new DefaultHttpRequest.DefaultField(result);

			EventListener.onGetTestMonsterFailed(field.Code);
		}
	}


	public class GetTestMonsterRequest : ContainerHttpRequest
	{
		public GetTestMonsterRequest( string modelId, long level )
		: base(GameConfig.Game_Server_Url+"/get_test_monster")
		{
			Body["session_id"] = gv.Instance.SessionId;
			Data["monster_model_id"] = modelId;
			Data["level"] = level;
		}
		
		public static void send(DefaultHttpRequest.IEventListener target, string modelId, long level)
		{
			var request = new GetTestMonsterRequest(modelId, level);
			
			CipherHttpRequest.send(request, target);
		}
	}

	public class GetTestMonsterResponse
	{
		public Monster Monster {get;set;}
		public Enemy Enemy{get;set;}
		
		public GetTestMonsterResponse( GetTestMonsterListener.IEventListener listener, Dictionary<string, object> response )
		{
			// The monster and enemy nodes are both read before the listener is notified, so the
			// callback runs only after both properties are set. Each node is filled by its model's
			// own parse method.
			this.Monster = createMonster(response["monster"] as Dictionary<string, object>);
			this.Enemy = createEnemy(response["enemy"] as Dictionary<string, object>);
			
			listener.onGetTestMonster( this );
		}
		
		public Monster createMonster(Dictionary<string, object> node)
		{
			var monster = new Monster();
			monster.parse( node );
			return monster;
		}
		
		public Enemy createEnemy(Dictionary<string, object> node)
		{
			var enemy = new Enemy();
			enemy.parse( node );
			return enemy;
		}
	}
}
