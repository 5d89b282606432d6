/*
 * Attached to a password input, with InputID choosing the field: 0 for the first, anything else
 * for the second. It lifts the transfer plate while the field is being edited and lowers it
 * afterwards. On select, the plate moves to that field's raised position and the field's
 * placeholder is hidden. On deselect, or on Android while Escape is held, the plate returns down
 * and the placeholder reappears only if the field is empty.
 */
using UnityEngine;
using Dalledex;
using Dalledex.UI;
using Dalledex.Menu;


namespace Dalledex.Menu
{
	public class TitleMenuInputChange : MonoBehaviour
	{
		private TitleMenuPosition _titleMenuPosition;
		public int InputID;
		private GameObject txt1;
		private GameObject txt2;
		private UIInput pw1;
		private UIInput pw2;

		
		
		private void Awake()
		{
			_titleMenuPosition = GameObject.Find ("TransferPlate").GetComponent<TitleMenuPosition>();
			txt1 = GameObject.Find("PW1DefaultTextFont").gameObject;
			txt2 = GameObject.Find("PW2DefaultTextFont").gameObject;
			pw1 = GameObject.Find("InputPW1").GetComponent<UIInput>();
			pw2 = GameObject.Find("InputPW2").GetComponent<UIInput>();
		}
		
		private void Start()
		{
			
		}
		
		private void Update()
		{
			OnExitInputAndroid ();
		}

		public void OnExitInputAndroid()
		{
			// Input.GetKey stays true for every frame the key is held, so this block runs on each
			// of those frames.
			if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) 
			{
				TouchScreenKeyboard.hideInput = true;

				_titleMenuPosition.MoveDown();
				if(InputID == 0)
				{
					if( pw1.value != null &&  1 <= pw1.value.Length )
					{
						txt1.SetActive(false);
					}else
					{
						txt1.SetActive(true);
					}
				}else
				{
					if( pw2.value != null && 1 <= pw2.value.Length )
					{
						txt2.SetActive(false);
					}else
					{
						txt2.SetActive(true);
					}
					
				}
			}
		}

		/// <summary>
		/// Called by NGUI with true when the input gains focus and false when it loses it.
		/// </summary>
		private void OnSelect(bool isSelected)
		{
			if(isSelected)
			{
				if(InputID == 0)
				{
					_titleMenuPosition.MoveUp_U();	
					txt1.SetActive(false);
				}else
				{
					_titleMenuPosition.MoveUp_D();
					txt2.SetActive(false);
				}
			}

			if(!isSelected)
			{
				_titleMenuPosition.MoveDown();
				if(InputID == 0)
				{
					if( pw1.value != null &&  1 <= pw1.value.Length )
					{
						txt1.SetActive(false);
					}else
					{
						txt1.SetActive(true);
					}
				}else
				{
					if( pw2.value != null && 1 <= pw2.value.Length )
					{
						txt2.SetActive(false);
					}else
					{
						txt2.SetActive(true);
					}

				}
			}
		}
	}
}
