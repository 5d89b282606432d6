/*
 * Sets the stamina toggle's sprite to the on or off image from OptionMenuData.StaminaFlag when the
 * option screen starts.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class OptionMenuNotificationGroup : MonoBehaviour
	{
		private OptionMenuData _optionmenuData;

		// Use this for initialization
		void Start ()
		{
			// データ呼び出し
			_optionmenuData = GameObject.Find( "OptionMenuData" ).GetComponent<OptionMenuData>();
            // スプライト設定
			var gauge = gameObject;
			var stamina = gauge.transform.Find("Toggle_Stamina").gameObject;
			
			// The flag is read once at Start; later changes to it do not refresh this sprite.
			bool tmp = _optionmenuData.StaminaFlag;
            UISprite tmpsprite = stamina.GetComponent<UISprite>();
			if(tmp) {
				tmpsprite.spriteName = "btn_select_on";
			} else {
				tmpsprite.spriteName = "btn_select_off";
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
	}
}
