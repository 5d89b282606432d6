using UnityEngine;

namespace Dalledex.Menu
{
	public class OptionMenuBGMGroup : MonoBehaviour
	{
		private OptionMenuData _optionmenuData;

		// Use this for initialization
		void Start ()
		{
			//データ呼び出し
			_optionmenuData = GameObject.Find( "OptionMenuData" ).GetComponent<OptionMenuData>();

			//スライダー初期値をデータで上書き
			var gauge = gameObject;
			var bgmBar = gauge.transform.Find("BGM_Bar").gameObject;
			var bgmSlider = bgmBar.GetComponent("UISlider") as UISlider;
			// Setting the slider here also drives OptionMenuBGMNGUI, which copies the slider back
			// into the data every frame.
			bgmSlider.value = _optionmenuData.BGMVolume;
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
	}
}
