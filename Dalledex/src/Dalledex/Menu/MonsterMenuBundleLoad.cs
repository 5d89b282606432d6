/*
 * Loads the UI asset bundles for the monster menu by pushing a state onto the inherited state
 * stack, then exposes the cache and a done flag to callers. SetData pushes the load state. In
 * phase 0 it requests the bundles and moves to phase 1, where it updates the cache until the
 * completion callback jumps to phase 2. Phase 2 sets the flag and pops the state. The cache is
 * also updated every frame from Update.
 */
namespace Dalledex.Menu
{
  using System.Collections.Generic;
  using UnityEngine;

  public class MonsterMenuBundleLoad : SceneDalledexBase
  {
    private bool _LoadFlg;
    private ResourceCache _cache = new ResourceCache();

    protected override void Start()
    {
      this._LoadFlg = false;
    }

    protected override void Update()
    {
      base.Update();

      this._cache.Update();
    }
    public void SetData()
    {      
      this._stateStack.Push(this._StateLoad);
    }

    private StateStack.Result _StateLoad()
    {
      var result = StateStack.Result.Yield;
      if (this._stateStack.Phase == 0)
      {
        List<GameData.AssetInfo> assetInfoList;

        {
          string[] assetInfoStr = {
            "ui_composition", 
            "ui_decision"
          };
          assetInfoList = Director.GameData.CollectAssetInfoWithStrings(assetInfoStr);
        }

        ++this._stateStack.Phase;
        this._cache.RequestAssetBundle(assetInfoList, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, (bool r) =>
        {
          if (r)
          {
            GameHelper.Log("*** debug *** Monster menu Resource load success.");
          }
          else
          {
            GameHelper.Log("*** debug *** Monster menu Resource load failure.");
          }
          // Success and failure both lead to phase 2, so GetLoadFlg becomes true even when the
          // load failed.
          this._stateStack.Phase = 2;
          result = StateStack.Result.Continue;
          return;
        }, false);
      }
      else if (this._stateStack.Phase == 1)
      {
        this._cache.Update();
      }
      else if (this._stateStack.Phase == 2)
      {
        this._LoadFlg = true;
        this._stateStack.Pull();
      }
      return result;
    }

    public ResourceCache GetCache() { return this._cache; }
    public bool GetLoadFlg() { return this._LoadFlg; }

  }
}
