/*
 * Handles accepting and cancelling friend requests, with a request, a listener and a response type
 * for each action. A request is built from the session id and the target user ids and sent with
 * CipherHttpRequest.send. The matching listener turns a success reply into a response object and
 * turns an error body into an error code. Each response constructor reads what it needs from the
 * raw reply, applies "tables" through RequestHelper, and only then calls its listener's success
 * method.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class AcceptRequestFriendListener : DefaultRequestListener
	{
		private AcceptRequestFriendListener.IEventListener EventListener
		{
			get;
			set;
		}

		public AcceptRequestFriendListener(AcceptRequestFriendListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		/// <summary>
		/// The response is not kept; its constructor does the table update and the callback.
		/// </summary>
		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			AcceptRequestFriendResponse response = new AcceptRequestFriendResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			// The error body is parsed as JSON, and only the Code field of the resulting
			// DefaultField reaches the listener.
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onAcceptRequestFriendFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onAcceptRequestFriend(AcceptRequestFriendResponse response);

			void onAcceptRequestFriendFailed(int errorCode);
		}
	}

	public class AcceptRequestFriendRequest : ContainerHttpRequest
	{
		public AcceptRequestFriendRequest(long userId) : base(GameConfig.Game_Server_Url + "/accept_request_friend")
		{
			base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
			// A single user id goes in as a long, while the cancel request below sends a string
			// array.
			this.Data["user_id"] = userId;
		}

		public static void send(DefaultHttpRequest.IEventListener target, long userId)
		{
			CipherHttpRequest.send(new AcceptRequestFriendRequest(userId), target);
		}
	}

	public class AcceptRequestFriendResponse
	{
		public RequestFriend AcceptRequestFriend
		{
			get;
			set;
		}

		public AcceptRequestFriendResponse(AcceptRequestFriendListener.IEventListener listener, Dictionary<string, object> response)
		{
			// The first row of "user_request_friend" is read before updateTables runs, straight
			// from the raw reply.
			Dictionary<string, object> dictionary = response["tables"] as Dictionary<string, object>;
			List<object> list = dictionary["user_request_friend"] as List<object>;
			// With an empty list, AcceptRequestFriend stays null and the listener must handle
			// that.
			if (list.Count >= 1)
			{
				this.AcceptRequestFriend = this.createRequestFriend(list[0] as Dictionary<string, object>);
			}
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onAcceptRequestFriend(this);
		}

		private RequestFriend createRequestFriend(Dictionary<string, object> node)
		{
			RequestFriend requestFriend = new RequestFriend();
			requestFriend.parse(node);
			return requestFriend;
		}
	}

	public class CancelRequestFriendListener : DefaultRequestListener
	{
		private CancelRequestFriendListener.IEventListener EventListener
		{
			get;
			set;
		}

		public CancelRequestFriendListener(CancelRequestFriendListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			CancelRequestFriendResponse response = new CancelRequestFriendResponse(this.EventListener, result);
		}

		/// <summary>
		/// Same error path as the accept listener: parse the JSON body and pass only the code.
		/// </summary>
		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onCancelRequestFriendFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onCancelRequestFriend(CancelRequestFriendResponse response);

			void onCancelRequestFriendFailed(int errorCode);
		}
	}

	public class CancelRequestFriendRequest : ContainerHttpRequest
	{
		/// <summary>
		/// Several ids can be cancelled in one call; the list is copied into a string array for the
		/// "user_id" field, and an empty list sends an empty array.
		/// </summary>
		public CancelRequestFriendRequest(List<string> userId) : base(GameConfig.Game_Server_Url + "/cancel_request_friend")
		{
			base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
			int count = userId.Count;
			string[] array = new string[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = userId[i];
			}
			this.Data["user_id"] = array;
		}

		public static void send(DefaultHttpRequest.IEventListener target, List<string> userId)
		{
			CipherHttpRequest.send(new CancelRequestFriendRequest(userId), target);
		}
	}

	public class CancelRequestFriendResponse
	{
		private OtherUser CancelRequestFriend
		{
			get;
			set;
		}

		public CancelRequestFriendResponse(CancelRequestFriendListener.IEventListener listener, Dictionary<string, object> response)
		{
			// Only the first entry of "other_user" is parsed, so the reply needs at least one
			// entry or the index throws.
			this.CancelRequestFriend = this.createOtherUser((response["other_user"] as List<object>)[0] as Dictionary<string, object>);
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			listener.onCancelRequestFriend(this);
		}

		private OtherUser createOtherUser(Dictionary<string, object> node)
		{
			OtherUser otherUser = new OtherUser();
			otherUser.parse(node);
			return otherUser;
		}
	}
}
