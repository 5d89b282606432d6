/*
 * Places the footer bar once, on the first Update: it stretches to the UI width plus 2 with a
 * height of 52, and sits near the bottom edge while keeping its z.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class WebviewFooterLayout : MonoBehaviour
	{
		private bool _repositionFlag = false;
		private Vector3 tmpPos;
	
		void Awake()
		{
			tmpPos = transform.localPosition;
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
	
			UIRect urect = this.GetComponent<UIRect>();			
			
			float windowaspect = (float)Director.ScreenWidth / (float)Director.ScreenHeight;
			string dValue      = string.Format("{0:f4}", windowaspect);
			GameHelper.Log("R:" + dValue);
	
			float factor = Director.ScreenHeight / (Director.ScreenWidth / ((float)Director.ScreenWidth / (float)Director.ScreenHeight * 2f));
			GameHelper.Log("R:" + factor);
			
			urect.SetRect(0, 0, Director.UIWidth+2, 52);
			// With UIHeight 960 the bar's y is -480 + 23 = -457.
			transform.localPosition = new Vector3(0, (float)(-Director.UIHeight / 2 + 23), tmpPos.z);
	
		}
	}
}
