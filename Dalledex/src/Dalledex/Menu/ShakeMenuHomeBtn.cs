/*
 * Button handlers for the shake menu's home and back buttons. Each handler plays the shared
 * click-scale tween on this object, then runs its click action when the tween finishes. The action
 * plays the configured sound, hides the mask and sets root_id on the SceneShakeMenu under "UI
 * Root": 2 for home, 1 for back.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class ShakeMenuHomeBtn : MonoBehaviour {
	
		private ShakeMenuData _shakemenuData;
		[SerializeField] string _seName;
	
		// Use this for initialization
		void Start () 
		{
			_shakemenuData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();
		}
		
		public void HomeBtnClickAnim()
		{
			TweenScale tw = _shakemenuData.SetBtnClickAnime(gameObject);
			tw.ResetToBeginning();
			tw.Play();
			// The click action is hooked to the tween's onFinished, so the sound and the root_id
			// change wait until the scale animation has ended.
			EventDelegate.Add(tw.onFinished, HomeBtnClick);
		}
	
		public void HomeBtnClick () 
		{
			_shakemenuData.SePlay(_seName);
			_shakemenuData.SetMaskDisp(false);
			SceneShakeMenu shakeMenu = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();
			shakeMenu.root_id = 2;
		}
		
		public void BackBtnClickAnim()
		{
			TweenScale tw = _shakemenuData.SetBtnClickAnime(gameObject);
			tw.ResetToBeginning();
			tw.Play();
			EventDelegate.Add(tw.onFinished, BackBtnClick);
		}
	
		public void BackBtnClick () 
		{
			_shakemenuData.SePlay(_seName);
			_shakemenuData.SetMaskDisp(false);
			SceneShakeMenu shakeMenu = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();
			shakeMenu.root_id = 1;
		}
	}
}
