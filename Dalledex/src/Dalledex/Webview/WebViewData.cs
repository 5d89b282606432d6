/*
 * Scene-level helper for the web view buttons: it toggles a mask layer, plays a named sound
 * effect, and starts the shared button bounce tween, which shows the mask until the click handler
 * hides it.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class WebViewData : SceneDalledexBase
	{
		public GameObject _maskLayer;
		
		[SerializeField]
		private SceneWebView _sceneBase;
	
		private bool _serverLoaded = true	;
		
		public enum WEBVIEW_SCENE_MODE
		{
			ToMain,
			Main,
			AfterMain,
		}
		
		public void SetMaskDisp(bool flag)
		{
			_maskLayer.SetActive(flag);
		}

		public void SePlay(string se)
		{
			if(se == null) return;
			Director.SoundManager.Play(se,1.0f);
		}
		
		public TweenScale SetBtnClickAnime(GameObject obj)
		{
			// The tween scales from 0.9 to 1 over 0.3 s with a bounce ease.
			TweenScale ts = TweenScale.Begin(obj,0.3f, Vector3.one);
			ts.from = new Vector3(0.9f,0.9f,1.0f);
			ts.method = UITweener.Method.BounceIn;
			SetMaskDisp(true);
			return ts;
		}
		
		protected override  void Awake ()
		{
			_serverLoaded = false;
		}
	
		// Use this for initialization
	    protected override  void Start ()
	    {
	        
	    }
	
	    // Update is called once per frame
	    void Update ()
	    {
	        
	    }
	}
}
