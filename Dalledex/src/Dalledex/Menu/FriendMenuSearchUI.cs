using UnityEngine;

namespace Dalledex.Menu
{
	public class FriendMenuSearchUI : MonoBehaviour {

		private UILabel MyIDFont;

		void Awake () {
			
			MyIDFont = GameObject.Find("MyIDFont").GetComponent<UILabel>();


		}
	
		// Use this for initialization
		void Start () {


		}
		
		// Update is called once per frame
		void Update ()
		{

			if(gv.Instance.My != null)
			{
				// This is set every frame so the code appears once the player data loads. Until
				// then the label keeps its old text.
				MyIDFont.text = gv.Instance.My.FriendCode;
				
			}

		}
	}
}
