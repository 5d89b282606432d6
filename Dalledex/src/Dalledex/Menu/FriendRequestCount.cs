/*
 * Shows the pending friend request count on a badge, and hides the badge when the sorted request
 * list is empty. The count is set once in Awake and refreshed every LateUpdate, except while
 * requests are loading.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class FriendRequestCount : MonoBehaviour {
		private FriendMenuData _friendmenuData;

		[SerializeField]
		public GameObject InfoPlate;

		[SerializeField]
		public GameObject RequestCount;

		void Awake(){
			_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();

			// Runs during Awake, so SortFriendRequestList must already exist when this object
			// wakes.
			RequestCountUpdate();

		}
		
		private void RequestCountUpdate(){
			if(_friendmenuData.SortFriendRequestList.Count==0 ){
				InfoPlate.SetActive(false);
			}else{
				InfoPlate.SetActive(true);						
				UILabel RequestCountFont=RequestCount.GetComponent<UILabel>();
				// The count is written only when the badge is visible, e.g. three requests show 3.
				RequestCountFont.text=_friendmenuData.SortFriendRequestList.Count.ToString();
			}
		}

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void LateUpdate () {
	        // While loading, the refresh is skipped and the badge keeps its last value.
	        if(!_friendmenuData.FriendRequestLoading){
			    RequestCountUpdate();
	        }

	      
		}
	}
}
