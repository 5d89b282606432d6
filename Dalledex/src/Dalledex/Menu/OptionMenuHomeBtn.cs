/*
 * Handles the option menu's home and back buttons. Each click first plays a short bounce on the
 * button with the input mask shown. The tween's finish callback then plays the sound, hides the
 * mask and sets SceneOptionMenu.root_id: 2 for home, 1 for back.
 */
using UnityEngine;
namespace Dalledex.Menu
{
	public class OptionMenuHomeBtn : MonoBehaviour
	{
		private OptionMenuData _optionmenuData;
		[SerializeField]
		private string _seName;
		
		void Start ()
		{
			_optionmenuData = GameObject.Find( "OptionMenuData" ).GetComponent<OptionMenuData>();
		}

		// HOMEボタン
		public void HomeBtnClickAnim()
		{
			TweenScale tweenScale;
			tweenScale = _optionmenuData.SetBtnClickAnime(gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			// The action runs only when the tween finishes, so the mask shown by SetBtnClickAnime
			// covers input during the 0.3-second bounce.
			EventDelegate.Add(tweenScale.onFinished, HomeBtnClick);
			
		}
		public void HomeBtnClick()
		{
			_optionmenuData.SePlay(_seName);
			_optionmenuData.SetMaskDisp(false);
			var optionScene = GameObject.Find( "OptionMenu" ).GetComponent<SceneOptionMenu>();
			optionScene.root_id = 2;
		}

		
		public void BackBtnClickAnim()
		{
			TweenScale tweenScale;
			tweenScale = _optionmenuData.SetBtnClickAnime(gameObject);
			tweenScale.ResetToBeginning();
			tweenScale.Play();
			EventDelegate.Add(tweenScale.onFinished, BackBtnClick);
			
		}
		public void BackBtnClick()
		{
			_optionmenuData.SePlay(_seName);
			_optionmenuData.SetMaskDisp(false);
			var optionScene = GameObject.Find( "OptionMenu" ).GetComponent<SceneOptionMenu>();
			optionScene.root_id = 1;
		}
	}
}
