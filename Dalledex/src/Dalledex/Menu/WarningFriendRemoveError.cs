/*
 * Single-button error dialog for friend removal; Yes hides this warning by name through
 * SceneFriendMenu.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Menu
	{
		public class WarningFriendRemoveError : MonoBehaviour {
			public void OnYesClick()
			{
				SceneFriendMenu obj = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
				obj.WarningDisp( false, "WarningFriendRemoveError", string.Empty );
			}
		}
	}
}
