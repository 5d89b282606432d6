/*
 * Loads a set of asset bundles into one ResourceCache through a state stack and reports the
 * outcome through GetLoadFlg: 0 while loading, 1 on success, 2 on failure. Update ticks the cache
 * so its completion callback can run.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestBundleLoad : SceneDalledexBase
{
	private ResourceCache m_cache = new ResourceCache();
	private string[] m_bundleString;
	private int m_LoadFlg;

	#region 初期化

	protected override void Start()
	{
		m_LoadFlg = 0;
	}

	public void StartBundleLoad(string[] assetBundle)
	{
		m_LoadFlg = 0;
		m_bundleString = assetBundle;
		// Nothing loads until _StateLoad is pushed; each call resets the flag and pushes another
		// load.
		_stateStack.Push( _StateLoad );
	}

	public static QuestBundleLoad Factory( GameObject parentObj = null )
	{
		GameObject gameObject = new GameObject();
		QuestBundleLoad scene = gameObject.AddComponent< QuestBundleLoad >();
		
		if ( parentObj != null )
		{
			gameObject.transform.parent = parentObj.transform;
		}
		return scene;
	}
	
	#endregion

	protected override void Update()
	{
		base.Update();

		m_cache.Update();
	}


	#region State
	/// <summary>
	/// Phase 0 sends the request and moves to phase 1, which waits, and the callback jumps to phase
	/// 2, where the state pops itself. Setting result inside the callback changes the return value
	/// only if the callback runs before RequestAssetBundle returns.
	/// </summary>
	private StateStack.Result _StateLoad()
	{
		StateStack.Result result = StateStack.Result.Yield;
		if( _stateStack.Phase == 0 )
		{
			++_stateStack.Phase;
			List<GameData.AssetInfo> Assets = Director.GameData.CollectAssetInfoWithStrings( m_bundleString );
			m_cache.RequestAssetBundle (
				Assets, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No,
				delegate (bool flag) {
					if(flag)
					{
						m_LoadFlg = 1;
						GameHelper.Log("*** debug *** QuestArea Resource load success.");
					}else{
						m_LoadFlg = 2;
						GameHelper.Log("*** debug *** QuestArea Resource load failure.");
					}
					_stateStack.Phase = 2;
					result = StateStack.Result.Continue;
				},
				false);
		}
		else if( _stateStack.Phase == 1 )
		{
			// バンドル取得待ち
		}
		else if( _stateStack.Phase == 2 )
		{
			_stateStack.Pull();
		}
		
		return result;
	}
	#endregion
	
	public ResourceCache GetCache()
	{
		return m_cache;
	}

	public int GetLoadFlg()
	{
		return m_LoadFlg;
	}
}
