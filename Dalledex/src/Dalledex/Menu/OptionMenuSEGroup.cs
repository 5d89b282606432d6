using UnityEngine;

namespace Dalledex.Menu 
{
	public class OptionMenuSEGroup : MonoBehaviour
	{
		private OptionMenuData _optionmenuData;

		// Use this for initialization
		void Start ()
		{			
			//データ呼び出し
			_optionmenuData = GameObject.Find( "OptionMenuData" ).GetComponent<OptionMenuData>();
			
			//スライダー初期値をデータで上書き
			var gauge = gameObject;
			var seBar = gauge.transform.Find("SE_Bar").gameObject;
			var seSlider = seBar.GetComponent("UISlider") as UISlider;
			// Runs in Start so that the slider begins from the stored SE volume before
			// OptionMenuSENGUI starts copying it back.
			seSlider.value = _optionmenuData.SEVolume;
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
	}
}
