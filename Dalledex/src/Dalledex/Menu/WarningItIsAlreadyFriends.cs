/*
 * Notice dialog whose only button hides this warning by name through the SceneFriendMenu found in
 * the scene.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Menu
	{
		public class WarningItIsAlreadyFriends : MonoBehaviour {
			public void OnYesClick()
			{
				SceneFriendMenu obj = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
				obj.WarningDisp( false, "WarningItIsAlreadyFriends", string.Empty );
			}
		}
	}
}
