/*
 * Splits the assistant reply into friend and other assistants, parses each JSON entry into an
 * OtherUser, and then notifies onGetAssistant.
 */
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class GetAssistantResponse
	{
		public GetAssistantResponse(GetAssistantListener.IEventListener listener, Dictionary<string, object> response)
		{
			// Both lists are required: a missing key throws, and an empty list gives an empty
			// array. Both arrays are filled before the listener is called.
			List<object> assistants_f = response["friend_assistant"] as List<object>;
			List<object> assistants_o = response["other_assistant"] as List<object>;
			FriendAssistant = new OtherUser[assistants_f.Count];
			OtherAssistant = new OtherUser[assistants_o.Count];
			for(int i=0; i < assistants_f.Count; i++){
				FriendAssistant[i] = createOtherUser(assistants_f[i] as Dictionary<string, object>);
			}
			for(int i=0; i < assistants_o.Count; i++){
				OtherAssistant[i] = createOtherUser(assistants_o[i] as Dictionary<string, object>);
			}
			listener.onGetAssistant(this);
		}

		public OtherUser[] FriendAssistant { get; set; }
		public OtherUser[] OtherAssistant { get; set; }

		/// <summary>
		/// Each entry is parsed by the parse method of a fresh OtherUser.
		/// </summary>
		private OtherUser createOtherUser(Dictionary<string, object> node){
			OtherUser other = new OtherUser();
			other.parse(node);
			return other;
		}
	}
}
