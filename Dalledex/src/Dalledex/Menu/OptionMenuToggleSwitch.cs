/*
 * Switches one of four notification options, chosen by _toggleID, by tap or swipe. Start copies
 * the current flag from OptionMenuData. OnChangeToggle flips it, swaps the button's normal sprite
 * and calls ToggleSave. ToggleSave writes the flag back, plays the sound and stores it: the
 * stamina option in Director.GameData.StaminaNotify, the others in PlayerPrefs as 1 or 0.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class OptionMenuToggleSwitch : MonoBehaviour
	{
        [SerializeField]
        private string _seName;
        private OptionMenuData _optionmenuData;
        private bool _switch;
		public int _toggleID;

        void Awake()
		{
			_optionmenuData = GameObject.Find( "OptionMenuData" ).GetComponent<OptionMenuData>();
        }

        /// <summary>
        /// Swiping left only turns an off switch on, and swiping right only turns an on switch off,
        /// so repeating a swipe does nothing.
        /// </summary>
        public void OnSwipeLeft() { if ( !_switch ) { OnChangeToggle(); } }
        public void OnSwipeRight() { if ( _switch ) { OnChangeToggle(); } }

		// Use this for initialization
		void Start ()
		{
			switch (_toggleID){
			case 0 :
				_switch = _optionmenuData.StaminaFlag;
				break;
			case 1 :
				_switch = _optionmenuData.NOfferFlag;
				break;
			case 2 :
				_switch = _optionmenuData.AOfferFlag;
				break;
			case 3 :
				_switch = _optionmenuData.EventFlag;
				break;
			}
		}

		public void OnChangeToggle()
		{
			UISprite sprite = GetComponent<UISprite>();
			if (_switch == true) {
				sprite.GetComponent<UIButton>().normalSprite = "btn_select_off";
				_switch = false;
				ToggleSave();
			}else{
				sprite.GetComponent<UIButton>().normalSprite = "btn_select_on";
				_switch = true;
				ToggleSave();
			}
		}
		private void ToggleSave()
		{
			switch(_toggleID)
			{
			case 0 :
				_optionmenuData.StaminaFlag = _switch;
				_optionmenuData.SePlay(_seName);
                // The stamina flag is not written to PlayerPrefs here; LocalNotificationCall reads
                // Director.GameData.StaminaNotify when the app pauses.
                Director.GameData.StaminaNotify = _switch;
				GameHelper.Log("スタミナ回復" + _switch);
				break;
			case 1 :
				_optionmenuData.NOfferFlag = _switch;
				_optionmenuData.SePlay(_seName);
				// Keys "noffer", "aoffer" and "event" are the ones OptionMenuData.Awake reads back
				// as true only when the value is 1.
				int tmp = (_switch) ? 1 :0;
				PlayerPrefs.SetInt("noffer", tmp);
				GameHelper.Log("救済依頼(通常)" + _switch);
				break;
			case 2 :
				_optionmenuData.AOfferFlag = _switch;
				_optionmenuData.SePlay(_seName);
				tmp = (_switch) ? 1 :0;
				PlayerPrefs.SetInt("aoffer", tmp);
				GameHelper.Log("救済依頼(覚醒)" + _switch);
				break;
			case 3 :
				_optionmenuData.EventFlag = _switch;
				_optionmenuData.SePlay(_seName);
				tmp = (_switch) ? 1 :0;
				PlayerPrefs.SetInt("event", tmp);
				GameHelper.Log("イベント情報" + _switch);
				break;
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
	}
}
