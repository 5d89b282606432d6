/*
 * Shows a web view sized and placed like the banner background, loading WebURL once StartWebView
 * is called. The page talks back through string messages. Known names load pages under
 * GameConfig.HTML_Base_Url with the user query appended, two names load external store pages, and
 * any other message is treated as a scene name that is loaded after a short delay. The margins
 * that place the view are worked out from the screen size, with size and offsets doubled on 4:3
 * screens.
 */
using System.Collections;
using UnityEngine;

namespace Dalledex.Webview
{
    public class BannerWebViewContets : MonoBehaviour
    {
        private float waitTime = 0.1f;
        string Url;
        private WebViewObject webViewObject;
        private bool isShowingWebView;
        private string sceneName;
        private bool isTouch;
        private string domain;
        private string _linkurl;
        private string _query;

        [SerializeField]
        public string WebURL;

        [SerializeField]
        public int bg_width = 400;

        [SerializeField]
        public int bg_height = 100;


        [SerializeField]
        public int _posX;

        [SerializeField]
        public int _posY;

        private BannerWebViewBG bg;

        void Awake()
        {
            // Fetched once in Awake and appended verbatim after each page path, so every page link
            // built below carries it.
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

        public void StartWebView()
        {
            // Url is only set here, so StartWebView must be called before openWebView has a page
            // to load.
            Url = WebURL;
            StartCoroutine(openWebView());
        }


        IEnumerator openWebView()
        {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init((msg) =>
            {
                // Messages are matched exactly and in this order, so the first equal name wins and
                // the last else catches everything else.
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
                    // For Maintenance, ForceUpdate, AutoInformation and Information, Android gets
                    // the Android maintenance page and every other platform, including the editor,
                    // gets the iOS top page.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/maintenance_and.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                }
                else if (msg == "ForceUpdate")
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/maintenance_and.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                }
                else if (msg == "AutoInformation")
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/maintenance_and.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                }
                else if (msg == "Information")
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/maintenance_and.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                    else
                    {
                        _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                        webViewObject.LoadURL(_linkurl);
                    }
                }
                else if (msg == "Invitation")
                {
                    // From here on each name maps to a single page, whatever the platform.
                    _linkurl = GameConfig.HTML_Base_Url + "/invite.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "Campaign")
                {
                    _linkurl = GameConfig.HTML_Base_Url + "/campaign.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "Help")
                {
                    _linkurl = GameConfig.HTML_Base_Url + "/help.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "RenrarexLineUp")
                {
                    _linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "RaidEventInfo")
                {
                    _linkurl = GameConfig.HTML_Base_Url + "/raid_info.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "RaidReward")
                {
                    _linkurl = GameConfig.HTML_Base_Url + "/raid_reward.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "PVPEventInfo")
                {
                    _linkurl = GameConfig.HTML_Base_Url + "/pvp_info.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else if (msg == "PVPReward")
                {
                    _linkurl = GameConfig.HTML_Base_Url + "/pvp_reward.php" + _query;
                    webViewObject.LoadURL(_linkurl);
                }
                else
                {
                    // An unknown message becomes the scene to load; closeWebView runs after
                    // waitTime (0.1 s), and only the first such load goes through.
                    sceneName = msg;
                    Invoke("closeWebView", waitTime);
                }
            });

            // dValue keeps four decimals so it can be compared as text: 2048x1536 gives "1.3333",
            // 1136x640 gives "1.7750".
            float windowaspect = (float)Director.ScreenWidth / (float)Director.ScreenHeight;
            string dValue = string.Format("{0:f4}", windowaspect);
            // Trace for 2048x1536: 2048/1536*2 is 2.6667, 2048/2.6667 is 768, and 1536/768 gives a
            // factor of 2.
            float factor = (Director.ScreenHeight) / (Director.ScreenWidth / ((float)Director.ScreenWidth / (float)Director.ScreenHeight * 2.0f));

            int _pw;
            int _ph;
            int _px;
            int _py;

            // Both tests pass only for a 4:3 screen, which then gets size and offset doubled.
            if (factor == 2.0f && dValue == "1.3333")
            {
                // iPad
                _pw = (Director.ScreenWidth - (bg_width * 2)) / 2;
                // Example on 2048x1536 with a 400x100 banner: _pw = (2048-800)/2 = 624 and _ph =
                // (1536-200)/2 = 668, so the view is 800x200 and centred before the offsets.
                _ph = (Director.ScreenHeight - (bg_height * 2)) / 2;

                // Offsets are doubled too, so one inspector position suits both layouts.
                _px = _posX * 2;
                _py = _posY * 2;
            }
            else
            {
                //それ以外
                _pw = (Director.ScreenWidth - (bg_width)) / 2;
                _ph = (Director.ScreenHeight - (bg_height)) / 2;

                // Example on 1136x640, 400x100, _posY 50: _pw 368, _ph 270, giving top 220 and
                // bottom 320, so a positive _posY moves the view up and a positive _posX moves it
                // right.
                _px = _posX;
                _py = _posY;
            }

            // 左上方定位座标（Left，TOP）
            // 右下方定位座标（Right，Bottom）
            webViewObject.SetMargins(_pw + _px, _ph - _py, _pw - _px, _ph + _py);
            // Url is loaded after Init and SetMargins, so the callback and layout are in place
            // before the first page loads.
            webViewObject.LoadURL(Url);
            webViewObject.SetVisibility(true);
            isShowingWebView = true;
            yield return 1;

        }
        void closeWebView()
        {
            // isTouch is never cleared, so this component loads a scene at most once.
            if (!isTouch)
            {
                isTouch = true;
                Application.LoadLevel(sceneName);
            }
        }

        public void getBack()
        {
            // Navigates the web view's history; it needs openWebView to have run, as do
            // hideWebView and showWebView.
            webViewObject.GoBack();
        }

        public void hideWebView()
        {
            // Only visibility changes; the WebViewObject and its page stay alive, so showWebView
            // brings back the same page.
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
