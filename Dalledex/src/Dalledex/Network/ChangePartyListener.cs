/*
 * Routes the server reply for a party change to the caller's IEventListener. On success it builds
 * a ChangePartyResponse, whose constructor applies the returned tables and then calls
 * onChangeParty. On error it parses the JSON body into a DefaultField and passes only its code to
 * onChangePartyFailed.
 */
using MiniJSON;
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class ChangePartyListener : DefaultRequestListener
	{
		private ChangePartyListener.IEventListener EventListener
		{
			get;
			set;
		}

		public ChangePartyListener(ChangePartyListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			ChangePartyResponse response = new ChangePartyResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.EventListener.onChangePartyFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onChangeParty(ChangePartyResponse response);

			void onChangePartyFailed(int errorCode);
		}
	}
}
