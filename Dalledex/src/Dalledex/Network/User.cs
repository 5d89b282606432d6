/*
 * Holds the bingo flag, comment and monster flag calls. The bingo and comment requests send the
 * session id, plus a message for the comment, through CipherHttpRequest.send. Each listener turns
 * a success into its response object and turns an error body into the code passed to the failure
 * callback. The comment response applies "tables" before its callback, while the bingo response
 * calls back without touching tables. ChangeMonsterFlagListener serves the monster flag request
 * and response defined elsewhere in this code.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class ChangeBingoFlagListener : DefaultRequestListener
	{
		private ChangeBingoFlagListener.IEventListener EventListener
		{
			get;
			set;
		}

		public ChangeBingoFlagListener(ChangeBingoFlagListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			ChangeBingoFlagResponse response = new ChangeBingoFlagResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onChangeBingoFlagFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onChangeBingoFlag(ChangeBingoFlagResponse response);

			void onChangeBingoFlagFailed(int errorCode);
		}
	}

	public class ChangeBingoFlagRequest : ContainerHttpRequest
	{
		/// <summary>
		/// Only the session id is sent; Data stays empty.
		/// </summary>
		public ChangeBingoFlagRequest() : base(GameConfig.Game_Server_Url + "/change_bingo_flag")
		{
			base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		}

		public static void send(DefaultHttpRequest.IEventListener target)
		{
			CipherHttpRequest.send(new ChangeBingoFlagRequest(), target);
		}
	}

	public class ChangeBingoFlagResponse
	{
		public ChangeBingoFlagResponse(ChangeBingoFlagListener.IEventListener listener, Dictionary<string, object> response)
		{
			// Unlike the other responses, this one applies no "tables" and reads nothing from the
			// reply before calling onChangeBingoFlag.
			listener.onChangeBingoFlag(this);
		}
	}

	public class ChangeCommentListener : DefaultRequestListener
	{
		private ChangeCommentListener.IEventListener EventListener
		{
			get;
			set;
		}

		public ChangeCommentListener(ChangeCommentListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			ChangeCommentResponse response = new ChangeCommentResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onChangeCommentFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onChangeComment(ChangeCommentResponse response);

			void onChangeCommentFailed(int errorCode);
		}
	}

	public class ChangeCommentRequest : ContainerHttpRequest
	{
		public ChangeCommentRequest(string message) : base(GameConfig.Game_Server_Url + "/change_comment")
		{
			base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
			// The message goes into Data and reaches the body under "data" once build() runs.
			this.Data["message"] = message;
		}

		public static void send(DefaultHttpRequest.IEventListener target, string message)
		{
			CipherHttpRequest.send(new ChangeCommentRequest(message), target);
		}
	}

	public class ChangeCommentResponse
	{
		public ChangeCommentResponse(ChangeCommentListener.IEventListener listener, Dictionary<string, object> response)
		{
			// The table update comes before the callback, so onChangeComment runs after the
			// returned state is applied.
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onChangeComment(this);
		}
	}

	public class ChangeMonsterFlagListener : DefaultRequestListener
	{
		private ChangeMonsterFlagListener.IEventListener EventListener
		{
			get;
			set;
		}

		public ChangeMonsterFlagListener(ChangeMonsterFlagListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			// ChangeMonsterFlagResponse applies the returned tables and then calls
			// onChangeMonsterFlag.
			ChangeMonsterFlagResponse response = new ChangeMonsterFlagResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			// Only the code field of the parsed JSON error body reaches onChangeMonsterFlagFailed.
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onChangeMonsterFlagFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onChangeMonsterFlag(ChangeMonsterFlagResponse response);

			void onChangeMonsterFlagFailed(int errorCode);
		}
	}
}
