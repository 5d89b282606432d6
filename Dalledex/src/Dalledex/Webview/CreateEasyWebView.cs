/*
 * Opens a web view covering the screen except a strip at the bottom and routes messages from the
 * page. EasyWebView sets a fixed page address and starts openWebView. The callback loads known
 * pages from the host stored in domain, adding the user query, or treats any other message as a
 * scene to load after a short delay. The bottom margin is doubled on 4:3 screens, matching the
 * doubled sizes the banner code uses.
 */
using UnityEngine;
using System.Collections;
using Dalledex;

namespace Dalledex.Webview
{
    public class CreateEasyWebView : MonoBehaviour
    {
        private float waitTime = 0.1f;
        public string Url;
        private WebViewObject webViewObject;
        private bool isShowingWebView;
        private string sceneName;
        private bool isTouch;
        private string domain;
        private string _linkurl;
        private string _query;

        void Awake()
        {
            // The host is set here and every page link the callback builds is assembled from it
            // plus the path and _query.
            domain = "203.0.113.10";
			// The query string is fetched once and appended verbatim after each page path.
			_query = GameConfig.getQueryStringWithUUID();
            GameHelper.Log(_query);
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
            // The starting page is fixed here; any Url set in the inspector is overwritten when
            // EasyWebView runs.
            Url = "http://203.0.113.10/HTML/top_ios.php?ver=1.0.0";
            StartCoroutine(openWebView());
        }


        IEnumerator openWebView()
        {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init((msg) =>
            {
                // Matches are exact and ordered; the first equal name wins and anything unmatched
                // falls to the final else.
                if (msg == "AppStore")
                {
                    webViewObject.LoadURL("http://www.Apple.co.jp");
                }
                else if (msg == "GooglePlay")
                {
                    webViewObject.LoadURL("http://www.google.co.jp");
                }
                else if (msg == "Maintenance")
                {
                    // For the four notice messages, Android gets the Android maintenance page and
                    // all other platforms get the iOS top page.
                    if (Application.platform == RuntimePlatform.Android)
                    {
						_linkurl = "http://" + domain + "/HTML/maintenance_and.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
						_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else
                    {
						_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                }
                else if (msg == "ForceUpdate")
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
						_linkurl = "http://" + domain + "/HTML/maintenance_and.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
						_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else
                    {
						_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                }
                else if (msg == "AutoInformation")
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
						_linkurl = "http://" + domain + "/HTML/maintenance_and.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
						_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else
                    {
						_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                }
                else if (msg == "Information")
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
						_linkurl = "http://" + domain + "/HTML/maintenance_and.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
						_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else
                    {
						_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                }
                else if (msg == "Invitation")
                {
					// Each of these names loads one page under the same host, with no platform
					// check.
					_linkurl = "http://" + domain + "/HTML/invite.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "Campaign")
                {
					_linkurl = "http://" + domain + "/HTML/campaign.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "Help")
                {
					_linkurl = "http://" + domain + "/HTML/help.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "RenrarexLineUp")
                {
					_linkurl = "http://" + domain + "/HTML/top_ios.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "RaidEventInfo")
                {
					_linkurl = "http://" + domain + "/HTML/raid_info.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "RaidReward")
                {
					_linkurl = "http://" + domain + "/HTML/raid_reward.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "PVPEventInfo")
                {
					_linkurl = "http://" + domain + "/HTML/pvp_info.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "PVPReward")
                {
					_linkurl = "http://" + domain + "/HTML/pvp_reward.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else
                {
                    // Any other message is taken as a scene name and loaded 0.1 seconds later by
                    // closeWebView.
                    sceneName = msg;
                    Invoke("closeWebView", waitTime);
                }
            });

            float windowaspect = (float)Director.ScreenWidth / (float)Director.ScreenHeight;
            string dValue = string.Format("{0:f4}", windowaspect);
            // For 2048x1536 the factor is 1536 / (2048 / 2.6667) = 2 and dValue is "1.3333", so
            // the first branch runs.
            float factor = (Director.ScreenHeight) / (Director.ScreenWidth / ((float)Director.ScreenWidth / (float)Director.ScreenHeight * 2.0f));

            if (factor == 2.0f && dValue == "1.3333")
            {
                // A 200-pixel bottom margin on 4:3 screens versus 100 elsewhere keeps the strip
                // below the page at twice the height there.
                webViewObject.SetMargins(0, 0, 0, 200);
            }
            else
            {
                webViewObject.SetMargins(0, 0, 0, 100);
            }

            webViewObject.LoadURL(Url);
            webViewObject.SetVisibility(true);
            isShowingWebView = true;

            yield return 1;
        }

        void closeWebView()
        {
            if (!isTouch)
            {
                // isTouch stays set once a scene load has begun, so later messages do not start
                // another load.
                isTouch = true;
                Application.LoadLevel(sceneName);
            }
        }

        public void getBack()
        {
            // Relies on webViewObject being set by an earlier EasyWebView call.
            webViewObject.GoBack();
        }

        public void hideWebView()
        {
            // The view is hidden, not destroyed, so showWebView can bring it back with its page
            // intact.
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
