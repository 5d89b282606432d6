/*
 * Shows the friend request count against the configured maximum, as a "now" label and a "/max"
 * label. NumUpdate runs only when FriendMenuData.RequestFriendCountMaxViewFlag is set. It shifts
 * the now label left as the max label gets longer.
 */
using UnityEngine;


public class FriendRequestListUI : MonoBehaviour {
    private UILabel FriendRequestMaxFont;
    private UILabel FriendRequestNowFont;

	private FriendMenuData _friendmenuData;
	private long friendreques_num;
	
    private Vector3 tmpPos;
    private Vector3 NewPos;

    GameObject obj;
    GameObject FriendRequestNowObj;

	void Awake(){
        _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();

        obj =gameObject;
        // Overwritten a few lines below by the now label's position, which is the base actually
        // used.
        tmpPos=transform.localPosition;

	    FriendRequestNowFont=obj.transform.FindChild("FriendRequestListNowFont").GetComponent<UILabel>();
	    FriendRequestMaxFont=obj.transform.FindChild("FriendRequestListMaxFont").GetComponent<UILabel>();
	    FriendRequestNowObj=obj.transform.FindChild("FriendRequestListNowFont").gameObject;
	    tmpPos=FriendRequestNowObj.transform.localPosition;
	}
	
	// Use this for initialization
	void Start () {
	

	}

	//ユーザー数をアップデートする
	public void NumUpdate(){
		// The whole refresh is skipped while the player record My is null.
		if(UniqueComponent<gv>.Instance.My!=null){

		
	    friendreques_num=_friendmenuData.SortFriendRequestList.Count;
	    FriendRequestNowFont.text=friendreques_num.ToString();
	    FriendRequestMaxFont.text="/" + (UniqueComponent<gv>.Instance.Config.MaxRequestFriendCount).ToString();
	    // Starts from the stored base each time so shifts don't add up. It uses the same
	    // 20-units-per-extra-character rule as FriendRequestDetail, so "/50" gives -20.
	    NewPos=tmpPos;
	    if(FriendRequestMaxFont.text.Length==2){
	       FriendRequestNowObj.transform.localPosition=new Vector3(NewPos.x , NewPos.y , NewPos.z );
	    }else if(FriendRequestMaxFont.text.Length==3){
	       FriendRequestNowObj.transform.localPosition=new Vector3(NewPos.x-20.0f , NewPos.y , NewPos.z  );
	    }else if(FriendRequestMaxFont.text.Length==4){
	       FriendRequestNowObj.transform.localPosition=new Vector3(NewPos.x - 40.0f , NewPos.y , NewPos.z  );
	    }else{
	       FriendRequestNowObj.transform.localPosition=new Vector3(NewPos.x - 60.0f , NewPos.y , NewPos.z  ) ;
	    }
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(_friendmenuData.RequestFriendCountMaxViewFlag){
			// The flag is cleared before the refresh, so one raise gives exactly one update.
			_friendmenuData.RequestFriendCountMaxViewFlag=false;
			NumUpdate();
            GameHelper.Log("最大数更新表示");
		}
	}
}
