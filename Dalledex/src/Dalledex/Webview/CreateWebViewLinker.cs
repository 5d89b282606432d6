/*
 * Opens a local HTML page from the game's data folder in a web view and maps messages from that
 * page to fixed external sites. EasyWebView starts openWebView, which sets up the callback, a
 * right margin and the local page. Any message not listed is treated as a scene name and loaded
 * after a short delay.
 */
using System.Collections;
using UnityEngine;

namespace Dalledex.Webview
{
    public class CreateWebViewLinker : MonoBehaviour
    {
        private float waitTime = 0.1f;
        public string Url;
        private WebViewObject webViewObject;
        private bool isShowingWebView;
        private string sceneName;
        private bool isTouch;

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }       
		
		public void EasyWebView()
		{
			StartCoroutine(openWebView());
		}
		
        IEnumerator openWebView()
        {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init((msg) =>
            {
				// Exact, ordered matching; a name found here loads its external page inside the
				// same web view, replacing the local page.
				if(msg == "AppStore")
				{
					webViewObject.LoadURL("http://www.Apple.co.jp");
				}
				else if(msg == "GooglePlay")
				{
					webViewObject.LoadURL("http://www.google.co.jp");
				}
				else if(msg == "Maintenance")
				{
					webViewObject.LoadURL("http://www.studio-one.example");
				}
				else if(msg == "ForceUpdate")
				{
					webViewObject.LoadURL("http://www.publisher-one.example");
				}
				else if(msg == "AutoInformation")
				{
					webViewObject.LoadURL("http://www.yahoo.co.jp");
				}
				else if(msg == "Invitation")
				{
					webViewObject.LoadURL("http://www.4gamer.net");
				}
				else if(msg == "Privilege")
				{
					webViewObject.LoadURL("http://www.famitsu.com/game/");
				}			
				else if(msg == "RenrarexLineUp")
				{
					webViewObject.LoadURL("http://www.gamespark.jp/");
				}
				else if(msg == "RaidEventInfo")
				{
					webViewObject.LoadURL("http://dengekionline.com/");
				}
				else if(msg == "RaidReward")
				{
					webViewObject.LoadURL("http://doope.jp/");
				}
				else if(msg == "PVPEventInfo")
				{
					webViewObject.LoadURL("http://www.gameiroiro.com/");
				}
				else if(msg == "PVPReward")
				{
					webViewObject.LoadURL("http://gamebiz.jp/");
				}				
				else
				{
					// Unlisted messages become a scene name; the load runs 0.1 seconds later, and
					// isTouch lets only the first one happen.
					sceneName = msg;
					Invoke("closeWebView", waitTime);
				}
            });

            // Only the right edge is inset, by 260 pixels, leaving that strip of the screen
            // outside the web view.
            webViewObject.SetMargins(0, 0, 260, 0);
            // The page is read from a Scenes/WebView folder under Application.dataPath, so the
            // path depends on where the platform places that folder.
            webViewObject.LoadURL("file://" + Application.dataPath + "/Scenes/WebView/index.html");
            webViewObject.SetVisibility(true);
            isShowingWebView = true;
            
			yield return 1;
        }

        void closeWebView()
        {
            if (!isTouch)
            {
                // Setting isTouch before loading blocks repeat loads from messages that arrive
                // during the delay.
                isTouch = true;
                Application.LoadLevel(sceneName);
            }
        }
		
		public void getBack()
		{
			webViewObject.GoBack();
		}
		
        public void hideWebView()
        {
            webViewObject.SetVisibility(false);
            isShowingWebView = false;
        }
        public void showWebView()
        {
            webViewObject.SetVisibility(true);
            isShowingWebView = true;
        }
    }
}
