/*
 * Shows the two default-text objects beside a UIInput only while the input is empty and not being
 * edited. Selecting the field hides them. Deselecting it, or pressing the Android back key, shows
 * them again only if the field has no characters. When FriendMenuData raises SearchTxtUpdateFlag,
 * the next frame clears the input, shows the default texts and lowers the flag, so each request is
 * handled once.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class FriendMenuInputChange : MonoBehaviour {
	
		UIInput input;
		
		GameObject txt1;

		GameObject txt2;

		private FriendMenuData _friendmenuData;
		
		void Start () {

			_friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
			
			input = this.GetComponent<UIInput>();

			txt1 = GameObject.Find("DefaultText1Font").gameObject;
			txt2 = GameObject.Find("DefaultText2Font").gameObject;
					
			txt1.SetActive(true);
			txt2.SetActive(true);

		}
		
		void Update () 
		{

			if (_friendmenuData.SearchTxtUpdateFlag)
			{
				_friendmenuData.SearchTxtUpdateFlag = false;
				input.value = string.Empty;

				txt1.SetActive(true);
				txt2.SetActive(true);
			}

			// Called every frame because it reads the held Escape key state, and it acts only on
			// Android.
			OnExitInputAndroid();

		}

		public void OnExitInputAndroid()
		{
			
			if(Application.platform == RuntimePlatform.Android)
			{				
				if(Input.GetKey(KeyCode.Escape))
				{
					TouchScreenKeyboard.hideInput = true;
					
					
					// Both a null value and a zero-length value count as empty; one or more
					// characters keep the default texts hidden.
					if (input.value != null && 1 <= input.value.Length)
					{
						txt1.SetActive(false);
						txt2.SetActive(false);
					}else{
						
						txt1.SetActive(true);
						txt2.SetActive(true);
					}
				}
			}
			

		}

		void OnSelect(bool isSelected)
		{

			if (isSelected == true)
			{
				txt1.SetActive(false);
				txt2.SetActive(false);
				
			}
			
			if (isSelected == false)
			{
				if (input.value != null && 1 <= input.value.Length)
				{
					txt1.SetActive(false);
					txt2.SetActive(false);
				}else{
					txt1.SetActive(true);
					txt2.SetActive(true);
				}
			}

		}

	}
}
