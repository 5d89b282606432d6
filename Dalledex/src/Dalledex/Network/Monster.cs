/*
 * Holds the change-name request, listener and response, plus the response for the monster-flag
 * change, whose listener lives with the user calls. Each request puts the session id in the body,
 * fills Data and is sent with CipherHttpRequest.send. Each listener sends a success to its
 * response constructor, which applies "tables" and then calls the success callback. An error body
 * is parsed as JSON and only its code is passed on.
 */
using MiniJSON;
using System.Collections.Generic;

namespace Dalledex.Network
{
	/// <summary>
	/// Built by ChangeMonsterFlagListener.onSuccess; it reads no fields, only applies the tables
	/// before calling onChangeMonsterFlag.
	/// </summary>
	public class ChangeMonsterFlagResponse
	{
		public ChangeMonsterFlagResponse(ChangeMonsterFlagListener.IEventListener listener, Dictionary<string, object> response)
		{
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onChangeMonsterFlag(this);
		}
	}

	public class ChangeNameListener : DefaultRequestListener
	{
		private ChangeNameListener.IEventListener EventListener
		{
			get;
			set;
		}

		public ChangeNameListener(ChangeNameListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// The response is not kept; its constructor does the table update and the callback.
			ChangeNameResponse response = new ChangeNameResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onChangeNameFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onChangeName(ChangeNameResponse response);

			void onChangeNameFailed(int errorCode);
		}
	}

	public class ChangeNameRequest : ContainerHttpRequest
	{
		public ChangeNameRequest(string name) : base(GameConfig.Game_Server_Url + "/change_name")
		{
			base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
			// The name goes into Data, so it reaches the body under "data" once build() runs.
			this.Data["name"] = name;
		}

		public static void send(DefaultHttpRequest.IEventListener target, string name)
		{
			CipherHttpRequest.send(new ChangeNameRequest(name), target);
		}
	}

	public class ChangeNameResponse
	{
		public ChangeNameResponse(ChangeNameListener.IEventListener listener, Dictionary<string, object> response)
		{
			// The update comes before the callback, so onChangeName runs after the returned tables
			// are applied.
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onChangeName(this);
		}
	}
}
