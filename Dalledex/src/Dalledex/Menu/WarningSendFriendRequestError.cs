/*
 * Error dialog; Yes hides this warning by name through the SceneFriendMenu found in the scene.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Menu
	{
		public class WarningSendFriendRequestError : MonoBehaviour {
			public void OnYesClick()
			{
				SceneFriendMenu obj = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
				obj.WarningDisp( false, "WarningSendFriendRequestError", string.Empty );
			}
		}
	}
}
