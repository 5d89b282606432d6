/*
 * Loads the raid summon asset bundles into a private ResourceCache through a state pushed on the
 * base class state stack, then exposes the cache and a finished flag for other code to poll.
 * SetData must be called to start. The state then walks from phase 0 (request) through 1 (wait) to
 * 2 (done) or 9 (error), and the load callback chooses between 2 and 9.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalledex.Raid
{
    public class RaidMenuBundleLoad : SceneDalledexBase
	{
		#region Private
		
		private bool _LoadFlg;
		private ResourceCache _cache = new ResourceCache();
		
		#endregion
		
		#region Unity

		// Use this for initialization
		protected override void Start()
		{
			_LoadFlg = false;
		}
		
		protected override void Update()
		{
			base.Update();
			_cache.Update();
		}
		
		#endregion
		
		#region Method
		
		/// <summary>
		///	リソースキャッシュのロード開始
		/// </summary>
		public void SetData()
		{
			_stateStack.Push(_StateLoad);
		}
		
		#endregion

		#region State
		
		/// <summary>
		///	リソースキャッシュのロード処理 
		/// </summary>
		private StateStack.Result _StateLoad()
		{
			StateStack.Result ret = StateStack.Result.Yield;

			//	読み込み対象のリソースキャッシュのリストアップ
			if ( _stateStack.Phase == 0 )
			{
				//	リストアップする対象のワード
				string[] dStrings = 
				{
					"ui_raidsummon"
				};

				//	読み込み対象情報を取得
				List<GameData.AssetInfo> dAssetInfoArray = Director.GameData.CollectAssetInfoWithStrings( dStrings );
				// Phase moves to 1 before the request, so a callback that fires during the request
				// call sets 2 or 9 without that value being overwritten afterwards.
				_stateStack.Phase	+= 1;
				
				//	読み込み対象のリソースキャッシュ読み込み開始
				_cache.RequestAssetBundle( 
				                          		dAssetInfoArray,
				                          		ResourceCache.LoadTypes.All,
				                          		ResourceCache.Dependencies.No,
				                           		( bool r ) => {
				           							if ( r )
				           							{
				           								_stateStack.Phase	= 2;
														GameHelper.Log("<color=yellow>*** debug *** Raid Resource load success.</color>");
				           							}
				       								else
				       								{
				       									_stateStack.Phase	= 9;
														GameHelper.Log("<color=red>*** debug *** Raid Resource load failure.</color>");
				       								}
				           						}, 
				           						false
				                         );
			}
			else if ( _stateStack.Phase == 1)
			{
				//	Cache読み込みの更新
				_cache.Update();
			}
			else if ( _stateStack.Phase == 2)
			{
				_LoadFlg = true;
				//	終了
				_stateStack.Pull();
			}
			else if ( _stateStack.Phase == 9)
			{
				State.Phase	= 0;
				// On failure the load flag stays false and a connection error state is pushed
				// instead of this state being pulled.
				SetServerError( Network.ErrorCode.Error_AssetBundle_Load_Failed );	//	エラー設定しポップアップ画面へ
				State.Push( StateConnectionError );
			}
			
			// Always yields; the state is left only through Pull in phase 2.
			return ret;
		}
		
		#endregion
		
		#region Public
		
		public ResourceCache GetCache()
		{
			return _cache;
		}

		public bool GetLoadFlg()
		{
			return _LoadFlg;
		}
		
		#endregion
	}
}
