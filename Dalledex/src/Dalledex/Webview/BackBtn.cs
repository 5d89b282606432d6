/*
 * Back button for the web view screen: it plays a scale tween, and when the tween finishes it
 * hides the mask, plays the sound effect named in the inspector and sets root_id on the Webview
 * object's SceneWebView.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class BackBtn : MonoBehaviour 
	{
		[SerializeField]
		 private string _seName;

		private WebViewData _webviewData;

		void Awake()
		{
			_webviewData = GameObject.Find ("WebViewData").GetComponent<WebViewData>();
		}

		// Use this for initialization
		void Start () {}
		
		// Update is called once per frame
		void Update () {}

		public void BtnClickAnim()
		{
			TweenScale scale = _webviewData.SetBtnClickAnime (gameObject);

			scale.ResetToBeginning ();
			scale.Play ();
			// BackBtnClick runs on tween completion, not on the click itself, so the back action
			// waits for the animation.
			EventDelegate.Add (scale.onFinished, BackBtnClick);
		}

		public void BackBtnClick()
		{
			_webviewData.SetMaskDisp (false);
			_webviewData.SePlay (_seName);
			SceneWebView sceneWebView = GameObject.Find ("Webview").GetComponent<SceneWebView> ();
			sceneWebView.root_id = 3;
		}
	}
}
