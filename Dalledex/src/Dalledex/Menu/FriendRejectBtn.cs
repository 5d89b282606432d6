/*
 * Friend-removal button. After its click tween finishes, it hides the mask, plays its sound
 * effect, stages the currently shown friend as the removal target and opens the removal confirm
 * dialog with that friend's name.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class FriendRejectBtn : MonoBehaviour {
		private FriendMenuData _friendmenuData;

		[SerializeField]
		private string _seName;

	    void Awake(){
	        _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }	

		// Use this for initialization
		void Start () {
	
		}
		
		public void BtnClickAnim(){
			TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
			scale.ResetToBeginning();
			scale.Play();
			// Add appends to onFinished rather than replacing its callbacks, unlike the Set used
			// by the warning dialog buttons.
			EventDelegate.Add(scale.onFinished, FriendRejectBtnClick);
		}
	

		public void FriendRejectBtnClick(){
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            
            // Copies the shown friend's ID into the removal slot before the dialog opens, so the
            // confirm step acts on this friend.
            _friendmenuData.RemoveFriendUserID=_friendmenuData.InfoFriendUserID;
            SceneFriendMenu _friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            _friendMenu.WarningDisp(true,"WarningFriendRemoveConfirm",_friendmenuData.InfoFriendName);
	    }
	}
}
