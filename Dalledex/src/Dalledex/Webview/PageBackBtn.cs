/*
 * Two back buttons: BackBtnClick sets SceneWebView's root_id to BACK so the scene returns to the
 * previous scene, while WebBackBtnClick steps the embedded page back through
 * CreateEasyWebView.getBack.
 */
using UnityEngine;

namespace Dalledex.Webview
{
		public class PageBackBtn : MonoBehaviour
		{
				// Use this for initialization
				void Start ()
				{
			
				}
	
				// Update is called once per frame
				void Update ()
				{
			
				}
	
				public void BackBtnClick ()
				{
						Director.SoundManager.Play ("se_button_decide", 1.0f);

						SceneWebView scene = GameObject.Find ("Webview").GetComponent<SceneWebView> ();
						scene.root_id = (int)SceneWebView.Webview_ROOT_ID.BACK;
				}
				
				public void WebBackBtnClick ()
				{
						Director.SoundManager.Play ("se_button_decide", 1.0f);

						CreateEasyWebView scene = GameObject.Find ("WebViewContents").GetComponent<CreateEasyWebView> ();
						scene.getBack ();
				}
		}
}
