/*
 * Creates and controls the native web view shown in the window. StartWebView copies the inspector
 * URL and starts a coroutine that builds a WebViewObject whose callback handles messages from
 * pages: known keywords load fixed pages under GameConfig.HTML_Base_Url with the UUID query
 * appended, and any other message is treated as a scene name and loaded after a short delay.
 * getBack, hideWebView and showWebView are called by the window's buttons and animation and need
 * openWebView to have run first.
 */
using UnityEngine;
using System.Collections;

namespace Dalledex.Webview
{
		public class WebViewContets : MonoBehaviour
		{
				private string Url;
				private WebViewObject webViewObject;
				private bool isShowingWebView = false;
				private string sceneName;
				private float waitTime = 0.1f;
				private bool isTouch = false;
				private string domain;
				private string _linkurl;
				[SerializeField]
				public string WebURL;
				private string _query;
		
		
				void Awake ()
				{
						// The query string is read once here and reused for every page URL the
						// callback builds.
						_query = GameConfig.getQueryStringWithUUID ();

						GameHelper.Log (_query);
				}
		
				void Start ()
				{
			
				}
		
				void Update ()
				{
			
				}

	
				public void StartWebView ()
				{
						Url = WebURL;
			
						GameHelper.Log (Url);
			
						StartCoroutine (openWebView ());
				}
		
				IEnumerator openWebView ()
				{
			
						webViewObject = (new GameObject ("WebViewObject")).AddComponent<WebViewObject> ();
						// The callback receives each message sent from page content; each known
						// keyword maps to one page.
						webViewObject.Init ((msg) => {
								
								// The two store keywords load fixed store page URLs instead of
								// paths under HTML_Base_Url.
								if (msg == "AppStore") {
										webViewObject.LoadURL ("https://itunes.apple.com/jp/app/idAPP_STORE_ID?l=ja&ls=1&mt=8");
								} else
								if (msg == "GooglePlay") {
										webViewObject.LoadURL ("https://play.google.com/store/apps/details?id=GOOGLE_PLAY_APP_ID");
								} else
								if (msg == "Maintenance") {
										// Maintenance, ForceUpdate, AutoInformation and
										// Information all pick the Android page on Android and the
										// iOS page on iOS and on every other platform, such as the
										// editor.
										if (Application.platform == RuntimePlatform.Android) {
												_linkurl = GameConfig.HTML_Base_Url + "/maintenance_and.php" + _query;
												webViewObject.LoadURL (_linkurl);
										} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
												_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
												webViewObject.LoadURL (_linkurl);
										} else {
												_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
												webViewObject.LoadURL (_linkurl);
										}
								} else
								if (msg == "ForceUpdate") {
										if (Application.platform == RuntimePlatform.Android) {
												_linkurl = GameConfig.HTML_Base_Url + "/maintenance_and.php" + _query;
												webViewObject.LoadURL (_linkurl);
										} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
												_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
												webViewObject.LoadURL (_linkurl);
										} else {
												_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
												webViewObject.LoadURL (_linkurl);
										}
								} else
								if (msg == "AutoInformation") {
										if (Application.platform == RuntimePlatform.Android) {
												_linkurl = GameConfig.HTML_Base_Url + "/maintenance_and.php" + _query;
												webViewObject.LoadURL (_linkurl);
										} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
												_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
												webViewObject.LoadURL (_linkurl);
										} else {
												_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
												webViewObject.LoadURL (_linkurl);
										}
								} else
								if (msg == "Information") {
										if (Application.platform == RuntimePlatform.Android) {
												_linkurl = GameConfig.HTML_Base_Url + "/maintenance_and.php" + _query;
												webViewObject.LoadURL (_linkurl);
										} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
												_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
												webViewObject.LoadURL (_linkurl);
										} else {
												_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
												webViewObject.LoadURL (_linkurl);
										}
								} else
								if (msg == "Invitation") {
										_linkurl = GameConfig.HTML_Base_Url + "/invite.php" + _query;
										webViewObject.LoadURL (_linkurl);
								} else
								if (msg == "Campaign") {
										_linkurl = GameConfig.HTML_Base_Url + "/campaign.php" + _query;
										webViewObject.LoadURL (_linkurl);
								} else
								if (msg == "Help") {
										_linkurl = GameConfig.HTML_Base_Url + "/help.php" + _query;
										webViewObject.LoadURL (_linkurl);
								} else
								if (msg == "RenrarexLineUp") {
										// RenrarexLineUp loads the same page as the iOS branches
										// above, on every platform.
										_linkurl = GameConfig.HTML_Base_Url + "/top_ios.php" + _query;
										webViewObject.LoadURL (_linkurl);
								} else
								if (msg == "RaidEventInfo") {
										_linkurl = GameConfig.HTML_Base_Url + "/raid_info.php" + _query;
										webViewObject.LoadURL (_linkurl);
								} else
								if (msg == "RaidReward") {
										_linkurl = GameConfig.HTML_Base_Url + "/raid_reward.php" + _query;
										webViewObject.LoadURL (_linkurl);
								} else
								if (msg == "PVPEventInfo") {
										_linkurl = GameConfig.HTML_Base_Url + "/pvp_info.php" + _query;
										webViewObject.LoadURL (_linkurl);
								} else
								if (msg == "PVPReward") {
										_linkurl = GameConfig.HTML_Base_Url + "/pvp_reward.php" + _query;
										webViewObject.LoadURL (_linkurl);
								} else {
										// Unknown messages are kept as a scene name; closeWebView
										// loads it after waitTime (0.1 s) through Invoke.
										sceneName = msg;
										Invoke ("closeWebView", waitTime);
								}
								
						});
		
						float windowaspect = (float)Director.ScreenWidth / (float)Director.ScreenHeight;
						string dValue      = string.Format ("{0:f4}", windowaspect);
			
						float factor = Director.ScreenHeight / (Director.ScreenWidth / ((float)Director.ScreenWidth / (float)Director.ScreenHeight * 2f));
						
						// The bottom margin is 50 UI units scaled to screen pixels, leaving room
						// for the footer; e.g. screen height 1920 with UIHeight 960 gives 100 px.
						int bottom = (int)(50*((float)Director.ScreenHeight/(float)Director.UIHeight));
			
						webViewObject.SetMargins (0, 0, 0, bottom);
			
						webViewObject.LoadURL (Url);
						webViewObject.SetVisibility (true);
			
						isShowingWebView = true;

			
						// A single yield ends the coroutine; all the setup above runs in its first
						// step.
						yield return 1;
				}
		
				private void closeWebView ()
				{
						// isTouch is set on the first call and never cleared here, so only the
						// first scene-name message loads a level.
						if (!isTouch) {

								isTouch = true;
								Application.LoadLevel (sceneName);
						}
				}
		
				public void getBack ()
				{
			
						webViewObject.GoBack ();
				}
		
				public void hideWebView ()
				{
						webViewObject.SetVisibility (false);
						isShowingWebView = false;
			
						// Finds the GameObject created by openWebView by its name and destroys it,
						// so a later StartWebView builds a new one.
						GameObject obj = GameObject.Find ("WebViewObject").gameObject;
						Destroy (obj);
				}
		
				public void showWebView ()
				{
						webViewObject.SetVisibility (true);
						isShowingWebView = true;

				}
		}
}
