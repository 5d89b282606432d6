/*
 * Shows the BGM slider's position as a whole-number percentage and copies it into the shared
 * option data every frame. Awake finds the data object, the BGM_Bar slider and the sprite-number
 * display; Update calls Refresh.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class OptionMenuBGMNGUI : MonoBehaviour
	{
        private OptionMenuData _optionmenuData;
        private GameObject _slider;
        private UISlider Slider;
        private NumberOfSprites OptionValue;


        void Awake()
		{
            _optionmenuData = GameObject.Find("OptionMenuData").GetComponent<OptionMenuData>();
            _slider = GameObject.Find("BGM_Bar");
            Slider = _slider.GetComponent("UISlider") as UISlider;
            OptionValue = GetComponent<NumberOfSprites>();
        }
		
		private void Refresh()
		{
            _optionmenuData.BGMVolume = Slider.value;
            //小数点第二位以下切り捨て、小数点第一位を整数にする

            float tmp = Slider.value * 100;
            // The cast truncates rather than rounds: a slider value of 0.756 becomes 75.6 and then
            // 75.
            int tmpi = (int)tmp;
            
            OptionValue.text = tmpi.ToString();
        }

		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
            Refresh();
        }
	}
}
