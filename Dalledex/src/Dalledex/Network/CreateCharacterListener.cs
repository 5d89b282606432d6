/*
 * Routes the server reply for character creation to the caller's IEventListener. On success it
 * builds a CreateCharacterResponse, whose constructor applies the returned tables and then calls
 * onCreateCharacter. On error it parses the JSON body into a DefaultField and hands its code to
 * onCreateCharacterFailed.
 */
using MiniJSON;
using Dalledex.Model;
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class CreateCharacterListener : DefaultRequestListener
	{
		private CreateCharacterListener.IEventListener Listener
		{
			get;
			set;
		}

		public CreateCharacterListener(CreateCharacterListener.IEventListener listener)
		{
			this.Listener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			CreateCharacterResponse response = new CreateCharacterResponse(this.Listener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			this.Listener.onCreateCharacterFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onCreateCharacter(CreateCharacterResponse response);

			void onCreateCharacterFailed(int errorCode);
		}
	}
}
