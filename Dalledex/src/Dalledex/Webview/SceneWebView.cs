/*
 * Web view scene run by a state stack. Start pushes the start-data, sound-loading and connect
 * states and shows the loading screen. StateStartData waits for login, then replaces itself with
 * StateWebView_, which slides the window in, waits for the sound effects, then polls root_id, set
 * by the window buttons, to load the home, my-page or previous scene.
 */
using UnityEngine;

namespace Dalledex.Webview
{
		public class SceneWebView : SceneDalledexBase
		{
				private GameObject _easyWeb_root;
				
				// ルートシーンのＩＤ（NEXT）
				private int _webview_next_root_id;
		
				// ルートシーンのＩＤ（BEFORE）
				private int _webview_bef_root_id;
				
				private Engine.AssetsController _assetsPool;
		
				private bool _serverLoadSE = false;

				public enum SCENE_MODE
				{
						FadeIn,
						MainLoop,
						FadeOut,
				}

				private SCENE_MODE _sceneId = SCENE_MODE.FadeIn;

				public enum Webview_ROOT_ID
				{
						MENU,
						BACK,
						HOME,
						MYPAGE,
						NONE,
				}

				public UIRoot _uiRoot;
		
				private string _bgmMenu = "bgm_mainmenu";
		
				private string _seButtonCancel = "se_button_cancel";
		
				private string _seButtonDecide = "se_button_decide";
		
				private string _seButtonSelect = "se_button_select";
		
				private string _seCountUp      = "se_countup";
		
				protected override void Awake ()
				{
						if (_uiRoot != null)
								{
										_uiRoot.fitHeight = true;
										_uiRoot.manualHeight = Director.UIHeight;
								}
		
						_easyWeb_root = GameObject.Find ("WebViewWindow");

						root_id = (int)Webview_ROOT_ID.NONE;

				}

				/// <summary>
				/// root_id stores a Webview_ROOT_ID as an int; buttons in other classes write it
				/// and StateWebView_ reads it every frame.
				/// </summary>
				public int root_id {
						get {
								return _webview_next_root_id;
						}
						set {
								if (_webview_next_root_id != value) {
										_webview_next_root_id = value;
								}
						}
				}
		
				// Use this for initialization
				protected override  void Start ()
				{
						State.Push (StateStartData, 0, 0, 0, null);
						
						State.Push (StateSELoader_, 0, 0, 0, null);
						
						State.Push (StateConnect, 0, 0, 0, null);
						
						LoadingActivate (0f, true);
				}
		
		
				// SE Request
				StateStack.Result StateSELoader_ ()
				{
						StateStack.Result ret = StateStack.Result.Yield;
			
						// The first run queues four sound effects and pushes the loader; when
						// control returns after the loader finishes, it flags the sounds as loaded
						// and pulls itself.
						if (State.Begin) {
								AddRequestSE (_seButtonCancel);
								AddRequestSE (_seButtonDecide);
								AddRequestSE (_seButtonSelect);
								AddRequestSE (_seCountUp);
				
								State.Push (StateSELoader, 0, 0, 0, null);
						}
						else {
								_serverLoadSE = true;
								State.Pull ();
						}
			
						return ret;
				}
		
				protected override  void Update ()
				{
						base.Update ();
				}
		
		
				StateStack.Result StateStartData ()
				{
						StateStack.Result ret = StateStack.Result.Yield;
			
						if (_sceneId == SCENE_MODE.FadeIn) {
								// Yields every frame in FadeIn until the Director reports a login.
								if (!Director.IsLoggedIn)  return ret;
					
								_sceneId = SCENE_MODE.MainLoop;
						}
						else if(_sceneId == SCENE_MODE.MainLoop){
						
						
								// Resets _sceneId and root_id, then replaces this state with
								// StateWebView_ and returns Continue.
								_sceneId = SCENE_MODE.FadeIn;
			
								ret = StateStack.Result.Continue;
			
								root_id = (int)Webview_ROOT_ID.NONE;
			
								_stateStack.Pull ();

								_stateStack.Push (StateWebView_, 0, 0, 0, null);
			
						}
			
						return ret;
				}
		
				StateStack.Result StateWebView_ ()
				{
						StateStack.Result ret = StateStack.Result.Yield;
		
						if (State.Begin) {
								LoadingDeactivate ();
						}
		
						// Phase 0 restarts the window slide each frame until sounds are loaded;
						// phase 1 waits for a destination; any later phase hides the window and
						// loads the chosen scene.
						if (_stateStack.Phase == 0) {
								WindowAnimation wa = GameObject.Find ("WebViewWindow").GetComponent<WindowAnimation> ();
								wa.ShowAnim ();
				
								if (_serverLoadSE) {
										_stateStack.Phase = 1;
								}
						}
						else if (_stateStack.Phase == 1) {
								if (root_id != (int)Webview_ROOT_ID.NONE) {
										_stateStack.Phase = 2;
								}
						}
						else {
				
								_easyWeb_root.SetActive (false);
				
								// MENU and NONE match no case, so the state stays on the stack
								// while root_id is reset, and the following frames repeat this
								// branch.
								switch (root_id) {
								
										case (int)Webview_ROOT_ID.HOME:
												Director.TransitionBase.LoadLevel ("HomeMenu", 0.5f, 1, true);
												_stateStack.Pull ();
												break;
												
										case (int)Webview_ROOT_ID.MYPAGE:
												Director.TransitionBase.LoadLevel ("MyPage", 0.5f, 1, true);
												_stateStack.Pull ();
												break;
						
										case (int)Webview_ROOT_ID.BACK:
												Director.LoadLevel (Director.PrevScene, Director.TransitionModes.Transparent, 0.5f, true);
												_stateStack.Pull ();
												break;
								}
				
								ret = StateStack.Result.Continue;
				
								root_id = (int)Webview_ROOT_ID.NONE;
						}
			
						return ret;
				}
		}
}
