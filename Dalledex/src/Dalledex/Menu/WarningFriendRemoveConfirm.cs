/*
 * Confirmation dialog for removing a friend: Yes asks FriendMenuData, cached in Awake, to remove
 * the friend, and No hides this warning through SceneFriendMenu.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Menu
	{
		public class WarningFriendRemoveConfirm : MonoBehaviour {
			private FriendMenuData		_friendmenuData;
			
			private void Awake()
			{
				_friendmenuData = GameObject.Find( "FriendMenuData" ).GetComponent<FriendMenuData>();		
			}
			
			public void OnYesClick()
			{
				_friendmenuData.RemoveFriend();
			}
			
			public void OnNoClick()
			{
				SceneFriendMenu obj = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
				obj.WarningDisp( false, "WarningFriendRemoveConfirm", string.Empty );
			}
		}
	}
}
