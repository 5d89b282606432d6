/*
 * Toggles one entry of the challenger list between two views: the player name and damage labels,
 * or the friend request button. Awake finds those siblings by name under this button's parent.
 * Each click, after the click tween, swaps which set is active and flips btnMode.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	// フレンド申請
	public class RaidMenuMemberInfoBtn : MonoBehaviour
	{
		private RaidMenuData _raidmenuData;
		
		private GameObject obj;
		/// <summary>
		/// false means the name and damage labels are showing. Awake sets no active states, so the
		/// toggle depends on the scene starting in that state.
		/// </summary>
		private bool btnMode;
		
		private GameObject PlayerNameFont;
		private GameObject DamageTitleFont;
		private GameObject DamageNumFont;
		private GameObject ReplayBtn;
		private GameObject FriendRequestBtn;
		
		private GameObject parentObject;
		// Use this for initialization
		void Awake()
		{
			_raidmenuData = GameObject.Find ("RaidMenuData").GetComponent<RaidMenuData>();
			
			obj = this.gameObject;
			btnMode = false;
			// This button needs a parent with children named PlayerNameFont, DamageTitleFont,
			// DamageNumFont and FriendRequestBtn; if any is missing, reading gameObject from the
			// null Find result throws.
			parentObject = obj.transform.parent.gameObject;
			PlayerNameFont = parentObject.transform.Find( "PlayerNameFont").gameObject;
			DamageTitleFont = parentObject.transform.Find( "DamageTitleFont").gameObject;
			DamageNumFont = parentObject.transform.Find( "DamageNumFont").gameObject;
			FriendRequestBtn = parentObject.transform.Find( "FriendRequestBtn").gameObject;
		}
		
		// 挑戦者一覧変化ボタン
		public void BtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			
			// Set replaces any earlier onFinished callbacks, so repeated clicks run DetailBtnClick
			// once per animation instead of stacking.
			EventDelegate.Set( tweenscale.onFinished, DetailBtnClick );
		}
		public void DetailBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			if( btnMode )
			{
				FriendRequestBtn.SetActive( false );
				PlayerNameFont.SetActive( true );
				DamageTitleFont.SetActive( true );
				DamageNumFont.SetActive( true );
				btnMode = false;
			}
			else
			{
				FriendRequestBtn.SetActive( true );
				PlayerNameFont.SetActive( false );
				DamageTitleFont.SetActive( false );
				DamageNumFont.SetActive( false );
				btnMode = true;
			}
		}
		
		
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
	}
}
