/*
 * Shows a SpriteStudio advert animation as a child object and opens a web view page when tapped.
 * SetAdvertStart loads the prefab from ResourceCache, keeps the current instance if its name
 * matches, and otherwise destroys and replaces it. Update loops playback by restarting from frame
 * 0 at the last frame. A tap plays the press tween, and when it finishes, the web view opens on a
 * URL built from RenrarexInfoShakeEve.
 */
using Dalledex.Webview;
using UnityEngine;

namespace Dalledex.Menu{
	public class ShakeGachaAdvert : MonoBehaviour {
		
		private SojournSSA			_advertSSA = null;		//! ＳＳプレイヤー
		private Script_SpriteStudio_DrawManagerView	_advertDMV;		//! PVマネージャ
		private Script_SpriteStudio_PartsRoot		_advertSSPR;		//! SSパーツ解析

		private string _seName = "se_button_decide";

		private ShakeMenuData _renrarexData = null;
		/// <summary>
		/// Set from a tap until the press tween finishes. While set, further taps and press or drag
		/// feedback are ignored.
		/// </summary>
		private bool _btnOn = false;
		private WindowAnimation _webWindow;
		[SerializeField]
		private GameObject _webView;

		void Start () {

			// Looked up by GameObject name; both click handlers need it.
			_renrarexData = GameObject.Find ("ShakeMenuData").GetComponent<ShakeMenuData>();
		}

		void Update () {

			if(_advertSSA != null)
			{
				//ループ再生
				if (_advertSSPR.FrameNoNow >= _advertSSPR.FrameNoEnd) {
					_advertSSPR.AnimationPlay(0);
				}
			}
		}

		public void SetAdvertStart(ResourceCache cache, int drawOfs, string sef)
		{
			// The instance is kept only if its GameObject name equals sef, in which case only the
			// draw offset changes. A missing resource leaves _advertSSA null, so the next call
			// takes this branch again instead of touching _advertDMV.
			if(_advertSSA == null || (_advertSSA != null && _advertSSA.gameObject.name != sef)) {
				
				if (_advertSSA != null) DestroyAdvert ();
				
				string str_SSAPrefabPath = sef;
				GameObject obj = cache.GetResource (str_SSAPrefabPath, typeof(GameObject)) as GameObject;
				if (obj != null) {
					_advertSSA = SojournSSA.Factory(obj);

					if (_advertSSA != null) {
						//parent
						_advertSSA.transform.parent = this.transform;
						//layer
						_advertSSA.gameObject.layer = LayerMask.NameToLayer("UI");
						//position
						_advertSSA.transform.localPosition = new Vector3(0f, 0f, -1f);
						//scale
						_advertSSA.transform.localScale = gameObject.transform.localScale;
						
						//SS制御情報を取得する
						_advertSSPR = _advertSSA.SSRoot;
						//PVマネージャ
						_advertDMV = _advertSSA.SSView;
						//OffsetDrawQueue;
						_advertDMV.OffsetDrawQueue = drawOfs;
					}
				}
			} else {
				//OffsetDrawQueue;
				_advertDMV.OffsetDrawQueue = drawOfs;
			}
			
		}

		/// <summary>
		/// Loads sef first and falls back to agency if sef is missing from the cache. An existing
		/// instance named after either one is kept.
		/// </summary>
		public void SetAdvertStart(ResourceCache cache, int drawOfs, string sef, string agency)
		{
			if(_advertSSA == null || (_advertSSA != null && 
			                          (_advertSSA.gameObject.name != sef &&
			 				 _advertSSA.gameObject.name != agency))) {

				if (_advertSSA != null) DestroyAdvert ();

				GameObject obj = cache.GetResource (sef, typeof(GameObject)) as GameObject;
				if (obj == null) {
					obj = cache.GetResource (agency, typeof(GameObject)) as GameObject;
				}

				if (obj != null) {
					_advertSSA = SojournSSA.Factory(obj);

					if (_advertSSA != null) {
						//parent
						_advertSSA.transform.parent = this.transform;
						//layer
						_advertSSA.gameObject.layer = LayerMask.NameToLayer("UI");
						//position
						_advertSSA.transform.localPosition = new Vector3(0f, 0f, -1f);
						//scale
						_advertSSA.transform.localScale = gameObject.transform.localScale;
						
						//SS制御情報を取得する
						_advertSSPR = _advertSSA.SSRoot;
						//PVマネージャ
						_advertDMV = _advertSSA.SSView;
						//OffsetDrawQueue;
						_advertDMV.OffsetDrawQueue = drawOfs;
					}
				}
			} else {
				//OffsetDrawQueue;
				_advertDMV.OffsetDrawQueue = drawOfs;
			}
		}

		//アドバタイズメントを破棄
		public void DestroyAdvert()
		{
			if(_advertSSA != null)
			{
				// allowDestroyingAssets is true, so DestroyImmediate is not refused if the object
				// counts as an asset.
				Object.DestroyImmediate(_advertSSA.gameObject,true);
				_advertSSA = null;
			}
		}

		/// <summary>
		/// Ignored during the tutorial or while a tap is in progress. Otherwise it shows the mask,
		/// plays the release tween, and calls OnWebViewBtnClickEnd when the tween finishes.
		/// </summary>
		public void OnWebViewBtnClick(){
			if (Director.GameData.IsTutorial) {
				return;
			}
			
			if (_btnOn) {
				return;
			}

			var tween = SetBtnClickAnime ();
			tween.ResetToBeginning ();
			tween.Play ();
			EventDelegate.Add (tween.onFinished, OnWebViewBtnClickEnd);
			_renrarexData.SePlay (_seName);

			_btnOn = true;

		}

		/// <summary>
		/// The guard drops repeat finish events. The URL is the HTML base, a slash,
		/// RenrarexInfoShakeEve.Object4 and the UUID query. Without that info, it returns after
		/// clearing the mask and does not show the web view.
		/// </summary>
		public void OnWebViewBtnClickEnd() {

			if(!_btnOn) {
				return;
			}
			_renrarexData.SetMaskDisp (false);
			_btnOn = false;
			string url = GameConfig.HTML_Base_Url + "/";
			_webWindow = _webView.transform.FindChild("WebViewWindow").gameObject.GetComponent<WindowAnimation>();
			WebViewContets contents = _webView.transform.FindChild("WebViewWindow/WebViewContents").gameObject.GetComponent<WebViewContets>();

			if(_renrarexData.RenrarexInfoShakeEve != null) {

				contents.WebURL = url + _renrarexData.RenrarexInfoShakeEve.Object4 + GameConfig.getQueryStringWithUUID();
			} else {
				return;
			}

			_webView.SetActive (true);
			_webWindow.SetMaskDisp(true);
			_webWindow.ShowAnim ();
		}

		/// <summary>
		/// Shows the mask before returning the TapReaction release tween; OnWebViewBtnClickEnd
		/// hides the mask again.
		/// </summary>
		private TweenScale SetBtnClickAnime(){
			_renrarexData.SetMaskDisp (true);
			var tween = gameObject.GetComponent<TapReaction> ().ReleaseTween;
			return tween;
		}

		/// <summary>
		/// Press state reaches TapReaction only when no tap is in progress.
		/// </summary>
		public void OnNoTapCheck(bool isPressed){
			
			var reaction = GetComponent<TapReaction> ();
			if (_btnOn) {
				return;
			}
			reaction.SetPressCheck (isPressed);
		}
		
		public void OnNoGragOutCheck(){
			var reaction = GetComponent<TapReaction> ();
			if (_btnOn) {
				return;
			}
			reaction.SetDragOut ();
		}

	}
	
}
