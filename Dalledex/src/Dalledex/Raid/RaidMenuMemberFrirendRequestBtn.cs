using UnityEngine;

namespace Dalledex.Raid
{
	/// <summary>
	/// Sends a friend request for the member shown on this button. After the click tween, it hides
	/// the mask, copies friendID into RaidMenuData.FriendUserID and calls RequestFriend.
	/// </summary>
	public class RaidMenuMemberFrirendRequestBtn : MonoBehaviour
	{
		/// <summary>
		/// Set per member entry and passed on as is.
		/// </summary>
		[SerializeField]
		public
		string friendID;
		
		private RaidMenuData _raidmenuData;
		// Use this for initialization
		void Awake()
		{
			_raidmenuData = GameObject.Find ("RaidMenuData").GetComponent<RaidMenuData>();
		}
		
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		
		// フレンドリクエストクリック
		public void FriendRequestBtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			
			EventDelegate.Add( tweenscale.onFinished, FriendRequestBtnClick );
		}
		public void FriendRequestBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			// Written to the shared RaidMenuData just before RequestFriend, so each click
			// overwrites the id left by any earlier request. Unlike the other raid menu buttons,
			// no sound is played here.
			_raidmenuData.FriendUserID = friendID;
			_raidmenuData.RequestFriend();
		}
	}
}
