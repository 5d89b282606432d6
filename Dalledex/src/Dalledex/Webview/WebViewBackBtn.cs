/*
 * Back button in the web view window: on its first Update it resizes its collider and widget and
 * pins itself 55 units in from the left UI edge; a click plays a bounce tween, then hides the mask
 * and steps the web page back.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class WebViewBackBtn : MonoBehaviour
	{
		private bool _repositionFlag = false;
		private Vector3 tmpPos;
		private WindowAnimation wa;
		private BoxCollider collider;
		
		void Awake()
		{
			// Keeps the y and z set in the scene, since SetPosition overrides only x.
			tmpPos = transform.localPosition;
			wa = GameObject.Find("WebViewWindow").GetComponent<WindowAnimation>();
			collider = GetComponent<BoxCollider>();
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
			// The 48x48 widget sits inside the collider set just above, whose extents of 60 give a
			// 120x120 touch area.
			urect.SetRect(0, 0, 48, 48);
			
			// With UIWidth 640 this gives x = -320 + 55 = -265.
			transform.localPosition = new Vector3((float)(-Director.UIWidth / 2 + 55), tmpPos.y, tmpPos.z);
		}
		
		public void BtnClickAnim()
		{
			TweenScale ts = wa.SetBtnClickAnime(gameObject);
			ts.ResetToBeginning();
			ts.PlayForward();
			EventDelegate.Add(ts.onFinished, BtnClick);
		}

		public void BtnClick()
		{
			wa.SetMaskDisp(false);

			WebViewContets scene = GameObject.Find("WebViewContents").GetComponent<WebViewContets>();
			scene.getBack();
		}		

	}
}
