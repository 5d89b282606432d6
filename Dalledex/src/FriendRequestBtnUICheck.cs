/*
 * Shows the reject and sort buttons of the friend request screen only when loading has finished
 * and at least one request exists. The inner button objects are found by child name in Awake,
 * hidden in Start, and re-checked every LateUpdate against FriendMenuData.
 */
using UnityEngine;

public class FriendRequestBtnUICheck : MonoBehaviour {
	private FriendMenuData _friendmenuData;
	private long member_num;

	private GameObject RejectButton;
	private GameObject SortButton;
	private GameObject RejectBtn;
	private GameObject SortBtn;
	
	void Awake(){
		_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();

		GameObject obj =gameObject;
		RejectButton=obj.transform.Find("MainCancelBtn").gameObject;
		SortButton=obj.transform.Find("MainDispSortBtn").gameObject;
		RejectBtn=RejectButton.transform.Find("RejectButton").gameObject;
		SortBtn=SortButton.transform.Find("SortButton").gameObject;
	}

	// Use this for initialization
	void  Start () {
		RejectBtn.SetActive(false);
		SortBtn.SetActive(false);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// While requests load, both buttons stay hidden and the count is not read.
		if(_friendmenuData.FriendRequestLoading){
			RejectBtn.SetActive(false);
			SortBtn.SetActive(false);
			return;
		}
		// Counts the unsorted FriendRequestList, whereas the count displays use
		// SortFriendRequestList.
		member_num=_friendmenuData.FriendRequestList.Count;
		if(member_num==0){
			RejectBtn.SetActive(false);
			SortBtn.SetActive(false);
		}else{
			RejectBtn.SetActive(true);
			SortBtn.SetActive(true);
		}
	}
}
