/*
 * Close button that mirrors the back button's layout at the right UI edge; a click plays a bounce
 * tween once, then hides the mask and slides the window away via WindowAnimation.HideAnim, which
 * also destroys the web view.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class WebViewCloseBtn : MonoBehaviour
	{
		private bool _repositionFlag = false;
		private Vector3 tmpPos;
		private WindowAnimation wa;
		private BoxCollider collider;
		private bool _isTouch = false;
		
		void Awake()
		{
			tmpPos = transform.localPosition;
			wa = GameObject.Find("WebViewWindow").GetComponent<WindowAnimation>();
			collider = GetComponent<BoxCollider>();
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
	
		private void SetPosition()
		{
			float windowaspect = (float)Director.ScreenWidth / (float)Director.ScreenHeight;
			string dValue      = string.Format("{0:f4}", windowaspect);
	
			float factor = Director.ScreenHeight / (Director.ScreenWidth / ((float)Director.ScreenWidth / (float)Director.ScreenHeight * 2f));
	
			////////////////////////////////////////////////////////
			// コライダー
			collider.extents = new Vector3(60, 60, 0);
	        
			////////////////////////////////////////////////////////
			// UIRect
			UIRect urect = this.GetComponent<UIRect>();
			urect.SetRect(0, 0, 48, 48);
			
			// With UIWidth 640 this gives x = 320 - 55 = 265, mirroring the back button.
			transform.localPosition = new Vector3((float)(Director.UIWidth / 2 - 55), tmpPos.y, tmpPos.z);
		}
		
		public void BtnClickAnim()
		{
			// _isTouch blocks repeat clicks while the tween runs; BtnClick clears it.
			if (_isTouch) return;
			
			_isTouch = true;
			
			TweenScale ts = wa.SetBtnClickAnime(gameObject);
			ts.ResetToBeginning();
			ts.PlayForward();
			EventDelegate.Add(ts.onFinished, BtnClick);
		}
	
		public void BtnClick()
		{
			wa.SetMaskDisp(false);
			_isTouch = false;		
			// HideAnim shows the mask again for the slide, and WindowAnimation's HideWindow clears
			// it when the slide ends.
			wa.HideAnim();
		}
	}
}
