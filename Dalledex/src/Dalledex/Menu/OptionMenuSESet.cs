/*
 * Copies the SE_Bar slider value into Director.GameData.SEVolume when SetData is called.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class OptionMenuSESet : MonoBehaviour
	{
        private OptionMenuData _optionmenuData;
        private GameObject _slider;
        private UISlider Slider;

		void Awake()
		{
			_optionmenuData = GameObject.Find("OptionMenuData").GetComponent<OptionMenuData>();
			_slider = GameObject.Find("SE_Bar");
			Slider = _slider.GetComponent("UISlider") as UISlider;
		}
		
		public void SetData()
		{
            // Reads the slider directly, so the stored value is its position at the moment of the
            // call.
            Director.GameData.SEVolume = Slider.value;			
			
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
