/*
 * Loads a list of asset bundles into one ResourceCache through the base state stack. SetData
 * clears the ready flag and pushes _StateLoad, and Update ticks both the stack and the cache each
 * frame. The load callback sets the phase to 2 on success, where the flag turns true, or to 9 on
 * failure, where a connection error state is pushed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalledex.Renrarex {
	/// <summary>
	/// Loads the gacha menu's asset bundles (the names SceneRenrarex lists) into a ResourceCache;
	/// callers poll GetLoadFlg before using GetCache.
	/// </summary>
	public class RenrarexBundleLoad : SceneDalledexBase {
		private ResourceCache _cache = new ResourceCache();
		private string[] _bundleNames;
		private bool _LoadFlg;

		protected override void Start() {
			_LoadFlg = false;
		}

		protected override void Update() {
			base.Update();
			_cache.Update();
		}

		public void SetData(List<string> bundleNames) {
			_LoadFlg = false;
			_bundleNames = bundleNames.ToArray();
			_stateStack.Push(_StateLoad);
		}

		private StateStack.Result _StateLoad() {
			var result = StateStack.Result.Yield;
			if (_stateStack.Phase == 0) {
				var assetList = Director.GameData.CollectAssetInfoWithStrings(_bundleNames);
				// The phase moves to 1 before the request, so later frames wait instead of
				// requesting again until the callback sets 2 or 9.
				_stateStack.Phase = 1;
				_cache.RequestAssetBundle(assetList, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, (r) => {
					if (r) {
						_stateStack.Phase = 2;
						GameHelper.Log("*** debug *** Renrarex Resource load success.");
					} else {
						_stateStack.Phase = 9;
						GameHelper.Log("*** debug *** Renrarex Resource load failure.");
					}
				}, false);
			} else if (_stateStack.Phase == 2) {
				_LoadFlg = true;
				_stateStack.Pull();
			} else if (_stateStack.Phase == 9) {
				_stateStack.Phase = 0;
				SetServerError(Network.ErrorCode.Error_AssetBundle_Load_Failed);
				_stateStack.Push(StateConnectionError);
			}
			return result;
		}

		public ResourceCache GetCache() {
			return _cache;
		}

		public bool GetLoadFlg() {
			return _LoadFlg;
		}
	}
}
