/*
 * Loads the "ui_decision" asset bundle through a ResourceCache, using a state pushed on the
 * inherited state stack. SetData pushes _StateLoad. Phase 0 requests the bundle, phase 1 keeps the
 * cache updating, and the load callback moves to phase 2. In phase 2 _LoadFlg is set and the state
 * is pulled. Callers poll GetLoadFlg before using GetCache.
 */
using UnityEngine;

namespace Dalledex.Sortie
{
	public class SortieBundleLoad :SceneDalledexBase
	{
		private ResourceCache _cache = new ResourceCache();

		// アセットバンドルを読み込んだどうか
		private bool _LoadFlg;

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

			_stateStack.Push(_StateLoad);

		}


		StateStack.Result _StateLoad()
		{
			var result = StateStack.Result.Yield;

			// アセットバンドルリストを取得する.
			if (_stateStack.Phase == 0)
			{
				string[] row_names =
				{   
					"ui_decision"
				};
				var asset_list = Director.GameData.CollectAssetInfoWithStrings(row_names);

				// アセットバンドルを読み込み開始.
				_stateStack.Phase = 1;
				_cache.RequestAssetBundle(asset_list
				  , ResourceCache.LoadTypes.All
				  , ResourceCache.Dependencies.No
				  , (r) =>
				  {
					  if (r)
					  { GameHelper.Log("*** debug *** Sortie Resource load success."); }
					  else
					  { GameHelper.Log("*** debug *** Sortie Resource load failure."); }

					  // Phase 2 is reached on success and failure alike, so GetLoadFlg turns true
					  // even when the load failed.
					  _stateStack.Phase = 2;
					  // result is a captured local, so this changes the return value only if the
					  // callback fires before RequestAssetBundle returns.
					  result = StateStack.Result.Continue;
				  }
				  , false);
			}
			// アセットバンドルを読み込み中.
			else if (_stateStack.Phase == 1)
			{
				_cache.Update();
			}
			else if (_stateStack.Phase == 2)
			{
				_LoadFlg = true;
				_stateStack.Pull();
			}

			return result;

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
