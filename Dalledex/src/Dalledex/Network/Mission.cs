/*
 * Handles the continue-mission call. ContinueMissionRequest sends only the session id through
 * CipherHttpRequest.send. ContinueMissionListener turns a success into a ContinueMissionResponse,
 * which applies the returned tables and then calls onContinueMission. On failure it parses the
 * JSON error body and passes its code to onContinueMissionFailed.
 */
using MiniJSON;
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class ContinueMissionListener : DefaultRequestListener
	{
		private ContinueMissionListener.IEventListener EventListener
		{
			get;
			set;
		}

		public ContinueMissionListener(ContinueMissionListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			ContinueMissionResponse response = new ContinueMissionResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onContinueMissionFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onContinueMission(ContinueMissionResponse response);

			void onContinueMissionFailed(int errorCode);
		}
	}

	public class ContinueMissionRequest : ContainerHttpRequest
	{
		/// <summary>
		/// No Data fields are set, so after build() the "data" entry is an empty table.
		/// </summary>
		public ContinueMissionRequest() : base(GameConfig.Game_Server_Url + "/continue_mission")
		{
			base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		}

		public static void send(DefaultHttpRequest.IEventListener target)
		{
			CipherHttpRequest.send(new ContinueMissionRequest(), target);
		}
	}

	public class ContinueMissionResponse
	{
		public ContinueMissionResponse(ContinueMissionListener.IEventListener listener, Dictionary<string, object> response)
		{
			// The table update comes before the callback, so the listener runs after the returned
			// state has been applied.
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onContinueMission(this);
		}
	}
}
