/*
 * Same friend count display as FriendMenuInGameUI, but used in the list view. Its labels are found
 * by name among the direct children of this object rather than set in the inspector. A raised
 * FriendCountMaxViewFlag is lowered in LateUpdate, and NumUpdate then writes the size of
 * SortFriendList and "/" plus MaxFriendCount.
 */
using UnityEngine;

public class FriendMenuInGameUIList : MonoBehaviour {

	private UILabel InGameFriendListNowFont;
	private UILabel InGameFriendListMaxFont;

	private FriendMenuData _friendmenuData;
	
	private long friend_num;
	
	private GameObject InGameFriendListNowObj;
	
	private Vector3 tmpPos;
	
	private Vector3 NewPos;
	
	private GameObject obj;

	void Awake()
	{
		
		_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
		
		obj = this.gameObject;
		
		// Both child names must exist directly under this object, or the chained GetComponent call
		// fails.
		InGameFriendListNowFont = obj.transform.Find("InGameFriendListNowListFont").GetComponent<UILabel>();
		
		InGameFriendListMaxFont = obj.transform.Find("InGameFriendListMaxListFont").GetComponent<UILabel>();
		
		this.InGameFriendListNowObj = obj.transform.Find("InGameFriendListNowListFont").gameObject;

		// Base position for the count label, captured once so later shifts stay relative to it.
		this.tmpPos = InGameFriendListNowFont.transform.localPosition;
		
	}
	
	// Use this for initialization
	void Start () {
		
	}

	private void NumUpdate(){

		//現在のフレンド数を取得
		this.friend_num = _friendmenuData.SortFriendList.Count;
		GameHelper.Log("friend_num : " + this.friend_num);
		
		//フレンド枠を設定
		this.InGameFriendListNowFont.text = this.friend_num.ToString();
		// The max label always starts with "/", so a two-digit maximum gives a length of 3.
		this.InGameFriendListMaxFont.text = "/" + gv.Instance.My.MaxFriendCount.ToString();

		// Shifts run from tmpPos: none for a length of 2, 20 left for 3 and 40 left for 4. Every
		// other length, including 1 or 5 and more, shifts 60 left.
		this.NewPos = tmpPos;
		//位置補正
		if (this.InGameFriendListMaxFont.text.Length == 2)
		{
			this.InGameFriendListNowObj.transform.localPosition = new Vector3(this.NewPos.x, this.NewPos.y, this.NewPos.z);
		}
		else if (this.InGameFriendListMaxFont.text.Length == 3)
		{
			this.InGameFriendListNowObj.transform.localPosition = new Vector3(this.NewPos.x - 20, this.NewPos.y, this.NewPos.z);
		}
		else if (this.InGameFriendListMaxFont.text.Length == 4)
		{
			this.InGameFriendListNowObj.transform.localPosition = new Vector3(this.NewPos.x - 40, this.NewPos.y, this.NewPos.z);
		}
		else 
		{
			this.InGameFriendListNowObj.transform.localPosition = new Vector3(this.NewPos.x - 60, this.NewPos.y, this.NewPos.z);
		}

	}

	
	void LateUpdate () {
		
		//FriendCountMaxViewFlagのリクエストが来たら
		if (_friendmenuData.FriendCountMaxViewFlag)
		{
			
			// The flag is lowered here, so whichever component reads FriendCountMaxViewFlag first
			// in a frame consumes the request.
			_friendmenuData.FriendCountMaxViewFlag = false;
			
			NumUpdate();
			
			GameHelper.Log("<color=green>最大フレンド数更新表示</color>");
			
		}
		
	}

}
