/*
 * Home button for the web view scene: a click plays a bounce scale tween, then on finish hides the
 * mask, plays sounds and sets the scene's root_id to HOME, which SceneWebView polls to leave.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class HomeBtn : MonoBehaviour
	{
		private WebViewData _webviewData;
		
		[SerializeField]
		private string _seName;
		
		void Awake ()
		{
			_webviewData = GameObject.Find("WebViewData").GetComponent<WebViewData>();
		}
		
		public void BtnClickAnim()
		{
			TweenScale ts = _webviewData.SetBtnClickAnime(gameObject);
			ts.ResetToBeginning();
			ts.Play();
			EventDelegate.Add(ts.onFinished, HomeBtnClick);
		}	

		public void HomeBtnClick()
		{
			_webviewData.SetMaskDisp(false);
			// SePlay ignores a null _seName, so this extra sound is optional.
			_webviewData.SePlay(_seName);
			Director.SoundManager.Play("se_button_decide",1.0f);

			SceneWebView scene = GameObject.Find("Webview").GetComponent<SceneWebView>();
			scene.root_id = (int)SceneWebView.Webview_ROOT_ID.HOME;
		}		
		
	
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}
	}
}
