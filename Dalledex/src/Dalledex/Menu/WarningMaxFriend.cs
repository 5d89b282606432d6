/*
 * Notice dialog; Yes hides this warning by name through the scene's SceneFriendMenu.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Menu
	{
		public class WarningMaxFriend : MonoBehaviour {
			public void OnYesClick()
			{
				SceneFriendMenu obj = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
				obj.WarningDisp( false, "WarningMaxFriend", string.Empty );
			}
		}
	}
}
