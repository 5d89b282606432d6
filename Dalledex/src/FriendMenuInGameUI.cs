/*
 * Shows the current friend count and the maximum friend count on two labels set in the inspector.
 * When FriendMenuData raises FriendCountMaxViewFlag, LateUpdate lowers it and NumUpdate writes the
 * size of SortFriendList and "/" plus the player's MaxFriendCount. The count label is then shifted
 * left according to the length of the max label.
 */
using UnityEngine;

public class FriendMenuInGameUI : MonoBehaviour {

	private UILabel InGameFriendListNowFont;
	private UILabel InGameFriendListMaxFont;

	private FriendMenuData _friendmenuData;

	private long friend_num;

	[SerializeField]
	private GameObject InGameFriendListNowObj;

	[SerializeField]
	private GameObject InGameFriendListMaxObj;
	
	/// <summary>
	/// Position of the count label captured in Awake, used as the fixed base for every shift.
	/// </summary>
	private Vector3 tmpPos;

	private Vector3 NewPos;

	private GameObject obj;

	void Awake()
	{

		_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
		
		obj = this.gameObject;

		InGameFriendListNowFont = this.InGameFriendListNowObj.GetComponent<UILabel>();

		InGameFriendListMaxFont = this.InGameFriendListMaxObj.GetComponent<UILabel>();

		this.tmpPos = InGameFriendListNowFont.transform.localPosition;

	}

	// Use this for initialization
	void Start () {

	}

	private void NumUpdate(){

		//現在のフレンド数を取得
		this.friend_num = _friendmenuData.SortFriendList.Count;
		GameHelper.Log("<color=green>friend_num : " + this.friend_num + "</color>");

		//フレンド枠を設定
		this.InGameFriendListNowFont.text = this.friend_num.ToString();
		// Requires gv.Instance.My to be set when a refresh is requested.
		this.InGameFriendListMaxFont.text = "/" + gv.Instance.My.MaxFriendCount.ToString();


		// Each shift is measured from tmpPos, so repeated refreshes do not drift. A max label of
		// length 2 gives no shift, length 3 (as in "/50") shifts 20 left, and length 4 shifts 40
		// left. Any other length shifts 60 left.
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

			// The flag is lowered before the refresh, so one request causes one update. Any other
			// component polling the same flag sees it only if it reads the flag first.
			_friendmenuData.FriendCountMaxViewFlag = false;
		
			NumUpdate();

			GameHelper.Log("<color=yellow>最大フレンド数更新表示</color>");

		}
		
	}

}
