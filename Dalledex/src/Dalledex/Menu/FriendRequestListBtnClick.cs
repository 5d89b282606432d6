/*
 * Accept and deny buttons on one row of the friend request list. The row is identified by the
 * number in its parent object's name, which is used as an index into SortFriendRequestList. The
 * chosen requester's ID and name are staged on FriendMenuData, and a confirm dialog opens on
 * SceneFriendMenu. Accepting first compares the friend count with the maximum and shows the limit
 * warning instead when the limit is reached.
 */
using UnityEngine;

namespace Dalledex.Menu{
	public class FriendRequestListBtnClick : MonoBehaviour {
        private GameObject parent;
		private FriendMenuData _friendmenuData;

		[SerializeField]
		private string _seName;

		void Awake(){
			// This is the row object; its name carries the list index read by both handlers.
			parent=this.transform.parent.gameObject;
			_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
		}

		public void AceptRequestAnim(){
			TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
			scale.ResetToBeginning();
			scale.Play();
			// Set replaces earlier onFinished callbacks, so repeated clicks don't queue this
			// handler more than once.
			EventDelegate.Set(scale.onFinished, AceptRequest);
		}
		
		public void AceptRequest(){
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            
            //フレンド承認
			string str=parent.name.Substring(17);
			int index=int.Parse(str);
            _friendmenuData.AcceptRequestUserID=_friendmenuData.SortFriendRequestList[index].UserId;
            _friendmenuData.AcceptRequestUserName=_friendmenuData.SortFriendRequestList[index].Name;
			// FriendCount is held as a string and parsed here, while MaxFriendCount is cast to
			// int.
			int tmp=int.Parse(UniqueComponent<gv>.Instance.My.FriendCount);
			int friend_max=(int)(UniqueComponent<gv>.Instance.My.MaxFriendCount);
			// At or above the maximum, the limit warning opens instead of the confirm dialog.
			if(friend_max <= tmp){
            SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            _friendMenu.WarningDisp(true,"WarningMaxFriend",string.Empty);
			}else{
            SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            // The name is staged before the dialog opens and passed in so the dialog can show it.
            _friendMenu.WarningDisp(true,"WarningFriendAgreementConfirm",_friendmenuData.AcceptRequestUserName);
			}
	    }
		
		public void DeniedRequestAnim(){
			TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
			scale.ResetToBeginning();
			scale.Play();
			EventDelegate.Set(scale.onFinished, DeniedRequest);
		}
		
		public void DeniedRequest(){
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            
            //フレンド拒否
            
			string str=parent.name.Substring(17);
			int index=int.Parse(str);
            _friendmenuData.DeniedRequestUserID = _friendmenuData.SortFriendRequestList[index].UserId;

            _friendmenuData.DeniedRequestUserName= _friendmenuData.SortFriendRequestList[index].Name;
            SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            _friendMenu.WarningDisp(true,"WarningFriendRejectConfirm",_friendmenuData.DeniedRequestUserName);

		}
	}
}
