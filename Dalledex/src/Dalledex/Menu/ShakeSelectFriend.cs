using UnityEngine;

namespace Dalledex.Menu
{
	/// <summary>
	/// Row in a friend list that reports its own GameObject to the parent list when tapped.
	/// </summary>
	public class ShakeSelectFriend : MonoBehaviour
	{
	
		ShakeGachaSearchList shakeGachaSearchList;
		
		void Awake () 
		{
	
		}
		
		public void SetParent(GameObject obj)
		{
			// SetParent must run before onFriendButton, or shakeGachaSearchList is still null when
			// the button is tapped.
			shakeGachaSearchList = obj.GetComponent<ShakeGachaSearchList>();
		}
	
		// Use this for initialization
		void Start () 
		{
		
		}
		
		// Update is called once per frame
		void Update () 
		{
	
		}
		public void onFriendButton()
		{
			shakeGachaSearchList.SetSelectFriend(gameObject);
		}
	
	}
}
