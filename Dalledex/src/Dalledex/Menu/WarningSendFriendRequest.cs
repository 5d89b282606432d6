/*
 * Notice dialog; Yes hides this warning through SceneFriendMenu and then sets that menu's root_id
 * to ROOT_ID.OUT.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Menu
	{
		public class WarningSendFriendRequest : MonoBehaviour {
			public void OnYesClick()
			{
				SceneFriendMenu obj = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
				obj.WarningDisp( false, "WarningSendFriendRequest", string.Empty );
				obj.root_id = SceneFriendMenu.ROOT_ID.OUT;		
			}
		}
	}
}
