/*
 * Confirmation dialog for rejecting a friend request: Yes asks FriendMenuData, looked up once in
 * Awake, to deny the request, and No hides this warning by name through the SceneFriendMenu
 * object.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Menu
	{
		public class WarningFriendRejectConfirm : MonoBehaviour {
			private FriendMenuData		_friendmenuData;
			
			private void Awake()
			{
				_friendmenuData = GameObject.Find( "FriendMenuData" ).GetComponent<FriendMenuData>();		
			}
			
			public void OnYesClick()
			{
				_friendmenuData.DeniedFriendRequest();
			}
			
			public void OnNoClick()
			{
				SceneFriendMenu obj = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
				obj.WarningDisp( false, "WarningFriendRejectConfirm", string.Empty );
			}
		}
	}
}
