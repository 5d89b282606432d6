/*
 * Friend-request send button. After the click tween, it hides the mask, plays the configured sound
 * and asks FriendMenuData to send the request.
 */
using UnityEngine;

namespace Dalledex.Menu{
	public class FriendRequestBtnClick : MonoBehaviour {
		private FriendMenuData _friendmenuData;

		[SerializeField]
		private string _seName;

		// Use this for initialization
		void Start () {
			// Looked up in Start rather than Awake, so a click that arrives before Start would
			// find this field still null.
			_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
		}

		public void FriendRequestSendBtnClickAnim(){
			TweenScale scale = _friendmenuData.SetBtnClickAnime(gameObject);
			scale.ResetToBeginning();
			scale.Play();
			// Add appends to onFinished instead of replacing earlier callbacks.
			EventDelegate.Add(scale.onFinished, FriendRequestSendBtnClick);
		}

		public void FriendRequestSendBtnClick(){
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            
            //フレンド申請
			_friendmenuData.RequestFriend();
		}
	}
}
