/*
 * Opens a web view as soon as this component starts and turns every message the page sends back
 * into a scene load. openWebView builds the WebViewObject, registers the callback and sets
 * isShowingWebView before its first yield. Update reopens the view on any frame where that flag is
 * false, so hideWebView makes the next frame create another WebViewObject.
 */
using UnityEngine;
using System.Collections;

namespace Dalledex.Menu
{
    public class CreateWebView : MonoBehaviour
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
            Url = "http://203.0.113.10/HTML/test.html";
            StartCoroutine(openWebView());
        }

        // Update is called once per frame
        void Update()
        {

            if (!isShowingWebView)
            {
                StartCoroutine(openWebView());
            }
        }

        IEnumerator openWebView()
        {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init((msg) =>
            {
                sceneName = msg;
                // The message is used as-is as a scene name and loaded 0.1 seconds later; isTouch
                // lets only the first load run.
                Invoke("closeWebView", waitTime);
            });

            webViewObject.SetMargins(0, 0, 0, 0);
            webViewObject.LoadURL(Url);
            webViewObject.SetVisibility(true);
            isShowingWebView = true;

            yield return 1;
        }

        void closeWebView()
        {

            if (!isTouch)
            {
                isTouch = true;
                Application.LoadLevel(sceneName);
            }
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
