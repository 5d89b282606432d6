/*
 * Shows the "Loading" object only once the player is logged in. Awake fits the UI root to
 * Director.UIHeight and hides the object. Start stacks the connection state above StateLoading,
 * and StateLoading waits in FadeIn for the login.
 */
using Dalledex.Network;
using UnityEngine;

namespace Dalledex.Menu
{
	public class SceneLoading : SceneDalledexBase
	{
		public enum SCENE_MODE
		{
			FadeIn,		// フェードイン
			MainLoop,	// メインループ
			FadeOut,	// フェードアウト
		}
		private GameObject _loading_root;
		private SCENE_MODE _sceneId;

		public UIRoot _uiRoot;

		protected override void Awake()
		{
			if(null != _uiRoot)
			{
				_uiRoot.fitHeight = true;
				_uiRoot.manualHeight = Director.UIHeight;
			}
            _loading_root = GameObject.Find("Loading");
            _loading_root.SetActive(false);

		}

		protected override void Start()
		{
			State.Push(StateLoading);
			State.Push(StateConnect);
		}

		protected override void Update()
		{
			base.Update();
		}

		private StateStack.Result StateLoading()
		{
			var result = StateStack.Result.Yield;

			// _sceneId starts at FadeIn, the enum default; both branches return Yield, so this
			// state never leaves the stack by itself and keeps re-activating the object every
			// frame after login.
			if(_sceneId == SCENE_MODE.FadeIn)
			{
				if(false == Director.IsLoggedIn)
				{
					return result;
				}
				_sceneId = SCENE_MODE.MainLoop;
			}
			else if(_sceneId == SCENE_MODE.MainLoop)
			{
				_loading_root.SetActive(true);
			}

			return result;
		}
		
	}
}
