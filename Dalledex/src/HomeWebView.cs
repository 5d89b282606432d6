/*
 * Opens a web page in a window. ShowWebView sets the content URL, activates the view object and
 * plays the window's show animation. The enum overload also starts a coroutine that deactivates
 * the object once the window stops reporting it is shown.
 */
using UnityEngine;
using Dalledex.Webview;
using System.Collections;

public class HomeWebView : MonoBehaviour
{
	public enum WebType
	{
		NOTICE,
		INVITE,
		HINTS,
		HELP
	}

	[SerializeField]
	private GameObject normalViewObj;

	[SerializeField]
	private WebViewContets normalViewContens;

	[SerializeField]
	private WindowAnimation normalWindow;

	public static string OS
	{
		get
		{
			return "and";
		}
	}
	public bool webViewState
	{
		get
		{
			return normalWindow._showWebViewFlag;
		}
	}

	void Awake()
	{
		normalViewObj.SetActive(false);
	}

	void Update()
	{
	}

	/// <summary>
	/// An empty url keeps whatever WebURL the content already holds; otherwise GameConfig's UUID
	/// query string is appended to the given url.
	/// </summary>
	public void ShowWebView(string url = "")
	{
		if (url != string.Empty)
		{
			normalViewContens.WebURL = url + GameConfig.getQueryStringWithUUID();
		}
		normalViewObj.SetActive(true);
		normalWindow.SetMaskDisp(true);
		normalWindow.ShowAnim();
	}

	public void ShowWebView(WebType type)
	{

		normalViewContens.WebURL = GetWebURL(type);
		normalViewObj.SetActive(true);
		normalWindow.SetMaskDisp(true);
		normalWindow.ShowAnim();
		StartCoroutine(CoroutineCheckHideWeb());
	}

	public string GetWebURL(WebType type)
	{
		// Example: NOTICE gives HTML_Base_Url + "/top_and.php" followed by the UUID query; a value
		// outside the four cases returns an empty string.
		string pathStr = GameConfig.HTML_Base_Url + "/";
		string uuidStr = GameConfig.getQueryStringWithUUID();
		switch (type)
		{
		case WebType.NOTICE:
			return pathStr + "top_" + OS + ".php" + uuidStr;
		case WebType.INVITE:
			return pathStr + "invite.php" + uuidStr;
		case WebType.HINTS:
			return pathStr + "article/hints.php" + uuidStr;
		case WebType.HELP:
			return pathStr + "article/help_" + OS + ".php" + uuidStr;
		}
		return string.Empty;
	}

	private IEnumerator CoroutineCheckHideWeb()
	{
		while (this.webViewState == true)
		{
			yield return null;
		}
		normalViewObj.SetActive (false);
	}
}
