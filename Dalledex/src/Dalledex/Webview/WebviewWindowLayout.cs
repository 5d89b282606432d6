using UnityEngine;

namespace Dalledex.Webview
{
	/// <summary>
	/// Fits the window rect to the full UI once, on the first frame, centred on the origin.
	/// </summary>
	public class WebviewWindowLayout : MonoBehaviour
	{
	
		private bool _reposcaleFlag = false;
	
		// Use this for initialization
		void Start()
		{
		}
	
		// Update is called once per frame
		void Update()
		{
			if (!_reposcaleFlag)
			{
				_reposcaleFlag = true;
				SetScale();
			}
			}
		private void SetScale()
		{
			UIRect urect = this.GetComponent<UIRect>();
			// The origin at minus half the size keeps the rect centred, e.g. 640 wide starts at
			// -320.
			urect.SetRect(-Director.UIWidth / 2, -Director.UIHeight / 2, Director.UIWidth, Director.UIHeight);
		}
	}

}
