/*
 * Shows a boot-time web page and hides it again once it is closed. Show(WebPages) builds the page
 * URL, hands it to the web view contents, activates the object and plays the window's show
 * animation. Only when that succeeds does it start a coroutine. The coroutine polls the window's
 * visibility flag every frame and deactivates the object once the flag clears. Awake hides the
 * object first, so it appears only through Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dalledex.Webview;

public class BootWebView : MonoBehaviour
{
    public enum WebPages
    {
        Maintenance,
        AppUpdate,
    }

    [SerializeField] private GameObject _webViewObject;
    [SerializeField] private WebViewContets _webViewContens;
    [SerializeField] private WindowAnimation _webViewWindow;
    [SerializeField] private GameObject _buttonBack;
    [SerializeField] private GameObject _buttonExit;

    public GameObject BackButton
    {
        get { return _buttonBack; }
    }

    public GameObject ExitButton
    {
        get { return _buttonExit; }
    }

    public static string OS
    {
        // Inserted into the page file names, so the maintenance page becomes
        // "maintenance_and.php".
        get { return "and"; }
    }

    public bool IsVisible
    {
        // Reads the window's flag directly; the hide coroutine polls this to know when to
        // deactivate the object.
        get { return _webViewWindow._showWebViewFlag; }
    }

    //------------------------------------------------------------------------
    // Use this for initialization
    void Awake()
    {
        _webViewObject.SetActive(false);
    }

    //------------------------------------------------------------------------
    // Update is called once per frame
    void Update()
    {
    }

    //------------------------------------------------------------------------
    public bool Show(string url = "")
    {
        // A null or empty URL shows nothing and returns false, so Show(WebPages) does not start
        // the hide coroutine.
        if (string.IsNullOrEmpty(url))
            return false;

        _webViewContens.WebURL = url;
        _webViewObject.SetActive(true);
        _webViewWindow.SetMaskDisp(true);
        _webViewWindow.ShowAnim();

        return true;
    }

    public void Show(WebPages page)
    {
        if (Show(URL(page)))
        {
            // Started only after a successful Show, so the object is deactivated only after it was
            // actually shown.
            StartCoroutine(CoroutineCheckHideWeb_());
        }
    }

    public string URL(WebPages page)
    {
        switch (page)
        {
            case WebPages.Maintenance:
                return (GameConfig.HTML_Base_Url + "/maintenance_" + OS + ".php" + GameConfig.getQueryStringWithUUID());

            case WebPages.AppUpdate:
                return (GameConfig.HTML_Base_Url + "/update_" + OS + ".php" + GameConfig.getQueryStringWithUUID());
        }

        // A page with no case yields an empty URL, which makes Show return false.
        return string.Empty;
    }

    private IEnumerator   CoroutineCheckHideWeb_()
    {
        while (IsVisible)
        {
            yield return null;
        }

        _webViewObject.SetActive(false);
    }
}
