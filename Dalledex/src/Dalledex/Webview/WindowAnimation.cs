/*
 * Slides the web view window between a point below the screen and the center. On the first Update
 * it parks the window one screen height down. ShowAnim tweens it up and, when done, hides the mask
 * and starts the web view; HideAnim shows the mask, destroys the web view, tweens down and on
 * finish hides the mask and clears _showWebViewFlag.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class WindowAnimation : MonoBehaviour
	{
		private bool _repositionFlag = false;
		public GameObject _maskLayer;
		private Vector3 tmpPos;
			
		public bool _showWebViewFlag = false;
		
		public bool ShowWebViewFlag
		{
			get { return _showWebViewFlag; }
			set { _showWebViewFlag = value;}
		}
		
		void Awake()
		{
			tmpPos = transform.localPosition;
		}
		
		private void SetPosition()
		{
			transform.localPosition = new Vector3(tmpPos.x, -Director.ScreenHeight, tmpPos.z);
		}
		
		public void ShowAnim()
		{
			_showWebViewFlag = true;
			
			TweenPosition tp = GetComponent("TweenPosition") as TweenPosition;
			tp.from = new Vector3(0, -Director.UIHeight, 0);
			tp.to   = new Vector3(0, 0, 0); 
			tp.enabled = true;
			tp.ResetToBeginning();
			// EventDelegate.Set replaces earlier finish handlers, so only ShowWindow runs after
			// this slide, not a HideWindow left by HideAnim.
			EventDelegate.Set(tp.onFinished, ShowWindow);
		}
	
		public void ShowWindow()
		{
			SetMaskDisp(false);
			
			WebViewContets scene = GameObject.Find("WebViewContents").GetComponent<WebViewContets>();
			scene.StartWebView();
		}
		
		public void HideAnim()
		{
			SetMaskDisp(true);
			
			WebViewContets scene = GameObject.Find("WebViewContents").GetComponent<WebViewContets>();
			// The web view is destroyed before the slide, and ShowAnim later creates a new one
			// through StartWebView.
			scene.hideWebView();
			
			TweenPosition tp = GetComponent("TweenPosition") as TweenPosition;
			tp.from = new Vector3(0, 0, 0);
			tp.to = new Vector3(0, -Director.UIHeight, 0);
			tp.enabled = true;
			tp.ResetToBeginning();
			EventDelegate.Set(tp.onFinished, HideWindow);
		}
		
		public void HideWindow()
		{
			SetMaskDisp(false);
			_showWebViewFlag = false;
		}
		
		public void SetMaskDisp(bool flag)
		{
			_maskLayer.SetActive(flag);
		}
		
		public TweenScale SetBtnClickAnime(GameObject obj)
		{
			TweenScale ts = TweenScale.Begin(obj,0.3f, Vector3.one);
			ts.from = new Vector3(0.9f,0.9f,1.0f);
			ts.method = UITweener.Method.BounceIn;
			
			SetMaskDisp(true);
			
			return ts;
		}
		
		// Use this for initialization
		void Start()
		{
		}
	
		// Update is called once per frame
		void Update()
		{
			if (!_repositionFlag)
			{
				_repositionFlag = true;
				SetPosition();
			}
		}
	}
}
