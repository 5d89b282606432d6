/*
 * Shows an animated advert on the draw screen and opens an in-game web page when it is tapped.
 * SetAdvertStart loads the advert prefab from a ResourceCache, builds it through
 * SojournSSA.Factory as a child of this object and caches its root and draw view; Update restarts
 * the animation at its end frame, so it loops until DestroyAdvert clears it. A tap runs
 * TapReaction's release tween with the RenrarexData mask shown, and when the tween ends
 * OnWebViewBtnClickEnd builds a URL from the event info matching UnderBtnId and opens the web view
 * window.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Renrarex
	{
		/// <summary>
		/// ガシャ演出　広告.
		/// </summary>
		public class RenrarexAdvert : MonoBehaviour 
		{
			/// <summary>
			/// Non-null means an advert is live; Update and SetAdvertStart test only this field,
			/// while _advertSSPR and _advertDMV are assigned alongside it and are not cleared by
			/// DestroyAdvert.
			/// </summary>
			private SojournSSA							_advertSSA;
			private Script_SpriteStudio_DrawManagerView	_advertDMV;
			private Script_SpriteStudio_PartsRoot		_advertSSPR;

			private RenrarexData		_renrarexData;
		
			/// <summary>
			/// Set when a tap starts the tween and cleared in OnWebViewBtnClickEnd; while set, taps
			/// and press notifications are ignored.
			/// </summary>
			private bool			_btnOn;

			private string			_seName = "se_button_decide";
 
			[SerializeField]
			private GameObject											_webView;

			private Dalledex.Webview.WindowAnimation						_webWindow;
			
			
			// Use this for initialization
			private void Start () 
			{
				_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			}
			
			/// <summary>
			/// ループ.
			/// </summary>
			private void Update()
			{
				if( _advertSSA != null )
				{
					// Once the current frame reaches the end frame the animation is started again,
					// which makes the advert loop.
					if( _advertSSPR.FrameNoNow >= _advertSSPR.FrameNoEnd )
					{
						_advertSSPR.AnimationPlay();
					}
				}
			}

            /// <summary>
            /// 広告の初期化（通常）.
            /// </summary>
            /// <param name="cache">バンドル.</param>
            /// <param name="drawOfs">描画上下関係.</param>
            /// <param name="sef">リソース名.</param>
            public void SetAdvertStart( ResourceCache cache, int drawOfs, string sef )
			{
				// With an advert already live, a new one is built only when the instance's
				// GameObject name differs from sef; a matching name keeps the instance and only
				// updates its draw queue offset. Example: calling with "a" twice builds once, then
				// calling with "b" destroys the "a" instance and loads "b".
				if( _advertSSA != null )
				{
					if( _advertSSA.gameObject.name != sef )
					{
						// The old advert is destroyed before the lookup, so if sef is not in the
						// cache or Factory returns null, no advert remains afterwards.
						DestroyAdvert();
						
						GameObject obj = cache.GetResource( sef, typeof(GameObject) ) as GameObject;
						
						if( obj != null )
						{
							_advertSSA = SojournSSA.Factory( obj, null, true );
							
							if( _advertSSA != null )
							{
								_advertSSA.transform.parent = transform;
								_advertSSA.gameObject.layer = LayerMask.NameToLayer("UI");
								
								
								_advertSSA.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
								
								// Because the instance is a child, this copied value compounds
								// with this object's own scale in world space.
								_advertSSA.transform.localScale = gameObject.transform.localScale;
								
								_advertSSPR = _advertSSA.SSRoot;
								
								_advertDMV = _advertSSA.SSView;
								
								// The caller's drawOfs is applied to the draw view on every path
								// that ends with a live advert.
								_advertDMV.OffsetDrawQueue = drawOfs;
							}
						}
					}
					else
					{
						_advertDMV.OffsetDrawQueue = drawOfs;
					}
				}
				else
				{
					GameObject obj = cache.GetResource( sef, typeof(GameObject) ) as GameObject;
						
					if( obj != null )
					{
						_advertSSA = SojournSSA.Factory( obj, null, true );
						
						if( _advertSSA != null )
						{
							_advertSSA.transform.parent = transform;
							_advertSSA.gameObject.layer = LayerMask.NameToLayer("UI");
							
							
							_advertSSA.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
							
							_advertSSA.transform.localScale = gameObject.transform.localScale;
								
							_advertSSPR = _advertSSA.SSRoot;
							
							_advertDMV = _advertSSA.SSView;
							
							_advertDMV.OffsetDrawQueue = drawOfs;
						}
					}
				}
			}

            /// <summary>
            /// 広告の初期化（代理店）.
            /// </summary>
            /// <param name="cache">バンドル.</param>
            /// <param name="drawOfs">描画上下関係.</param>
            /// <param name="sef">リソース名.</param>
            /// <param name="agency">リソース名（代理店用　タイムセール終了時用）.</param>
            public void SetAdvertStart( ResourceCache cache, int drawOfs, string sef, string agency )
            {
                // Same flow as the three-argument overload, but agency is a fallback resource: the
                // live advert is kept if its name equals either sef or agency.
                if ( _advertSSA != null )
                {
                    if ( _advertSSA.gameObject.name != sef && _advertSSA.gameObject.name != agency )
                    {
                        DestroyAdvert();

                        GameObject obj = cache.GetResource( sef, typeof( GameObject ) ) as GameObject;

                        // リソースがnullならタイムセール終了時用にアタック
                        if ( obj == null )
                        {
                            // Tried only when sef is not in the cache. Example: sef absent and
                            // agency present builds the agency advert; a later call with the same
                            // pair keeps it, since its name matches agency.
                            obj = cache.GetResource( agency, typeof( GameObject ) ) as GameObject;
                        }
                        
                        if ( obj != null )
                        {
                            _advertSSA = SojournSSA.Factory( obj, null, true );

                            if ( _advertSSA != null )
                            {
                                _advertSSA.transform.parent = transform;
                                _advertSSA.gameObject.layer = LayerMask.NameToLayer( "UI" );


                                _advertSSA.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );

                                _advertSSA.transform.localScale = gameObject.transform.localScale;

                                _advertSSPR = _advertSSA.SSRoot;

                                _advertDMV = _advertSSA.SSView;

                                _advertDMV.OffsetDrawQueue = drawOfs;
                            }
                        }
                    }
                    else
                    {
                        _advertDMV.OffsetDrawQueue = drawOfs;
                    }
                }
                else
                {
                    GameObject obj = cache.GetResource( sef, typeof( GameObject ) ) as GameObject;

                    if ( obj == null )
                    {
                        obj = cache.GetResource( agency, typeof( GameObject ) ) as GameObject;
                    }

                    if ( obj != null )
                    {
                        _advertSSA = SojournSSA.Factory( obj, null, true );

                        if ( _advertSSA != null )
                        {
                            _advertSSA.transform.parent = transform;
                            _advertSSA.gameObject.layer = LayerMask.NameToLayer( "UI" );


                            _advertSSA.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );

                            _advertSSA.transform.localScale = gameObject.transform.localScale;

                            _advertSSPR = _advertSSA.SSRoot;

                            _advertDMV = _advertSSA.SSView;

                            _advertDMV.OffsetDrawQueue = drawOfs;
                        }
                    }
                }
            }

			/// <summary>
			/// DestroyImmediate removes the instance at once rather than at frame end, and clearing
			/// _advertSSA stops the Update loop and makes the next SetAdvertStart build a new
			/// instance.
			/// </summary>
			public void DestroyAdvert()
			{
				if( _advertSSA != null )
				{
					DestroyImmediate( _advertSSA.gameObject, true );

					_advertSSA = null;
				}
			}
			
			/// <summary>
			/// ブラウザボタン押下.
			/// </summary>
			public void OnWebViewBtnClick()
			{
				// Taps are ignored during the tutorial here via Director.GameData.IsTutorial,
				// whereas the press notifications below check RenrarexData.TutorialFlag.
				if( Director.GameData.IsTutorial == true )
				{
					return;
				}
				// ボタン演出中は以下の処理を無視する
				
				if( _btnOn == true )
				{
					return;
				}
				
				// Shows the mask before the tween starts; OnWebViewBtnClickEnd hides it again.
				TweenScale tween = SetBtnClickAnime();
				
				tween.ResetToBeginning();
				tween.Play();
				// OnWebViewBtnClickEnd is called when the release tween finishes; its _btnOn check
				// limits it to one run per accepted tap.
				EventDelegate.Add(tween.onFinished, OnWebViewBtnClickEnd);
				
				_renrarexData.SePlay(_seName);
				
				_btnOn = true;
			}
			
			/// <summary>
			/// ブラウザボタン押下演出終了.
			/// </summary>
			public void OnWebViewBtnClickEnd()
			{
				if( _btnOn == false )
				{
					return;
				}

				// The mask is hidden and _btnOn cleared before the URL is chosen, so an early
				// return for missing event info leaves the button usable but opens no web view.
				_renrarexData.SetMaskDisp( false );
				
				_btnOn = false;

				// The URL is HTML_Base_Url, a slash, the chosen event's Object4, then the UUID
				// query string; for example base B and Object4 p give B/p followed by that query.
				string urlbase = GameConfig.HTML_Base_Url + "/";

				_webWindow = _webView.transform.FindChild("WebViewWindow").gameObject.GetComponent<Webview.WindowAnimation>();
				Webview.WebViewContets _webViewContets = _webView.transform.FindChild("WebViewWindow/WebViewContents").gameObject.GetComponent<Webview.WebViewContets>();

				// Each UnderBtnId value selects its own event info; if that info is null the
				// method returns before the web view is activated.
				if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Shop )
				{
					if( _renrarexData.RenrarexInfoShopEve == null )
					{
						return;
					}

					_webViewContets.WebURL = urlbase + _renrarexData.RenrarexInfoShopEve.Object4 + GameConfig.getQueryStringWithUUID();
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Friend )
				{
					if( _renrarexData.RenrarexInfoFriEve == null )
					{
						return;
					}

					_webViewContets.WebURL = urlbase + _renrarexData.RenrarexInfoFriEve.Object4 + GameConfig.getQueryStringWithUUID();
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Special )
				{
					if( _renrarexData.RenrarexInfoSpEve == null )
					{
						return;
					}

					_webViewContets.WebURL = urlbase + _renrarexData.RenrarexInfoSpEve.Object4 + GameConfig.getQueryStringWithUUID();
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Raid )
				{
					if( _renrarexData.RenrarexInfoRaidEve == null )
					{
						return;
					}
					
					_webViewContets.WebURL = urlbase + _renrarexData.RenrarexInfoRaidEve.Object4 + GameConfig.getQueryStringWithUUID();
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Pvp )
				{
					if( _renrarexData.RenrarexInfoPvpEve == null )
					{
						return;
					}
					
					_webViewContets.WebURL = urlbase + _renrarexData.RenrarexInfoPvpEve.Object4 + GameConfig.getQueryStringWithUUID();
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Limited )
				{
					if( _renrarexData.RenrarexInfoLimEve == null )
					{
						return;
					}

					_webViewContets.WebURL = urlbase + _renrarexData.RenrarexInfoLimEve.Object4 + GameConfig.getQueryStringWithUUID();
				}
				else
				{
					// Any UnderBtnId not matched above falls back to the tutorial or the regular
					// event info depending on IsTutorial.
					if( Director.GameData.IsTutorial == true )
					{
						if( _renrarexData.RenrarexInfoPreTuEve == null )
						{
							return;
						}

						_webViewContets.WebURL = urlbase + _renrarexData.RenrarexInfoPreTuEve.Object4 + GameConfig.getQueryStringWithUUID();
					}
					else
					{
						if( _renrarexData.RenrarexInfoPreEve == null )
						{
							return;
						}

						_webViewContets.WebURL = urlbase + _renrarexData.RenrarexInfoPreEve.Object4 + GameConfig.getQueryStringWithUUID();
					}
				}

            	_webView.SetActive( true );
                _webWindow.SetMaskDisp( true );
			    _webWindow.ShowAnim();
			}
			
			/// <summary>
			/// ボタン演出.
			/// </summary>
			/// <returns>TweenScale型：トゥイーンスケール.</returns>
			private TweenScale SetBtnClickAnime()
			{
				_renrarexData.SetMaskDisp( true );
				
				// The tween returned is the ReleaseTween of the TapReaction on this same object,
				// so the caller's reset and play drive that component's animation.
				TweenScale tween = GetComponent<TapReaction>().ReleaseTween;

				return tween;
			}
			
			/// <summary>
			/// 演出飛ばし用通知（押下開始）.
			/// </summary>
			/// <param name="isPressed">bool型：押されているか.</param>
			public void OnNoTapCheck(bool isPressed)
			{
				TapReaction tr = GetComponent<TapReaction>();
				
				// チュートリアル中はボタン演出無効、タップ禁止
				if( _renrarexData.TutorialFlag == true )
				{
					// During the tutorial TapReaction is reset with SetAllEnable and no press
					// state is forwarded.
					tr.SetAllEnable();
					
					return;
				}
				
				// ボタン演出中は以下の処理を無視する
				if( _btnOn == true )
				{
					return;
				}
				
				// Press state reaches TapReaction only outside the tutorial and while no tap tween
				// is running.
				tr.SetPressCheck( isPressed );
			}

			/// <summary>
			/// 演出飛ばし用通知.
			/// </summary>
			public void OnNoGragOutCheck()
			{
				TapReaction tr = GetComponent<TapReaction>();
				
				// チュートリアル中はボタン演出無効、タップ禁止
				if( _renrarexData.TutorialFlag == true )
				{
					tr.SetAllEnable();
					
					return;
				}
				
				// ボタン演出中は以下の処理を無視する
				if( _btnOn == true )
				{
					return;
				}
				
				tr.SetDragOut();
			}
		}
	}
}
