/*
 * Loads the ui_bingo asset bundle through its own resource cache when SetData is called, then sets
 * the flag that GetLoadFlg reports. GetCache hands the cache to other code for the loaded assets,
 * and a load failure opens the base scene's connection-error state.
 */
namespace Dalledex.BingoGet{
	using UnityEngine;
	using Dalledex.Network;

	public class BingoBundleLoad : SceneDalledexBase {

		private bool _LoadFlg;
		private ResourceCache _cache = new ResourceCache();

		protected override void Start()
		{			
			_LoadFlg = false;
		}

		protected override void Update()
		{
			base.Update();
			_cache.Update();
		}
		
		public void SetData()
		{
			_stateStack.Push (_StateLoad, 0, 0);
		}

		private StateStack.Result _StateLoad()
		{
			StateStack.Result ret = StateStack.Result.Yield;
			// Phase 0 sends the request and moves to 1; the callback then sets phase 2 on success
			// or 9 on failure, while phase 1 keeps updating the cache.
			if ( this._stateStack.Phase == 0 )
			{
				string[] bundlenames = {"ui_bingo"};
				var tmp = Director.GameData.CollectAssetInfoWithStrings( bundlenames );
				this._stateStack.Phase ++;
				_cache.RequestAssetBundle( tmp, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No,
				                          (bool result) =>
				                          {
					if( result )
					{
						this._stateStack.Phase =  2;
						GameHelper.Log("<color=yellow>*** debug *** Bingo Resource load success.</color>");

					}else
					{
						this._stateStack.Phase = 9;
						GameHelper.Log("<color=red>*** debug *** Bingo Resource load failure.</color>");
					}
				});
			}
			else if ( this._stateStack.Phase == 1 )
			{
				_cache.Update();
			}
			else if ( this._stateStack.Phase == 2 )
			{
				_LoadFlg = true;
				this._stateStack.Pull();
			}
			else if ( this._stateStack.Phase == 9 )
			{
				State.Phase = 0;
				SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
				State.Push( StateConnectionError, 0, 0);
			}
			return ret;
		}

		public ResourceCache GetCache()
		{
			return _cache;
		}

		public bool GetLoadFlg()
		{
			return _LoadFlg;
		}

	}
}
