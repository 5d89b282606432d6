/*
 * Copies the BGM_Bar slider value into Director.GameData.BGMVolume when SetData is called.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class OptionMenuBGMSet : MonoBehaviour
	{
        private OptionMenuData _optionmenuData;
        private GameObject _slider;
        private UISlider Slider;

		void Awake()
		{
			_optionmenuData = GameObject.Find("OptionMenuData").GetComponent<OptionMenuData>();
			_slider = GameObject.Find("BGM_Bar");
			Slider = _slider.GetComponent("UISlider") as UISlider;
		}

		public void SetData()
		{
            // Reads the slider itself, not OptionMenuData.BGMVolume, so the stored value is the
            // slider's position at the moment of the call.
            Director.GameData.BGMVolume = Slider.value;
		}


		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{

		}
	}
}
