/*
 * Runs two states that share the stack's Phase counter as their step index. The load state asks a
 * ResourceCache for one file from streaming assets and, once the request's callback fires, pulls
 * itself. The main state below it then dumps the cache once and idles. Update ticks the cache on
 * every frame after the base update.
 */
using UnityEngine;

using Dalledex.Menu;

namespace Dalledex.Menu
{
public class SampleLoader : SceneDalledexBase
{
    private ResourceCache _cache = new ResourceCache();

    protected override void Start()
    {
        // Main is pushed before Load, so Load sits above it and has to pull itself before Main's
        // steps can run.
        _stateStack.Push(this.StateMain_);
        _stateStack.Push(this.StateLoad_);
    }

    protected override void Update()
    {
        base.Update();
        _cache.Update();
    }

    private StateStack.Result StateLoad_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        switch (_stateStack.Phase)
        {
            case 0:
                string[] targetNames = new string[]
                {
                    "icon00.unity3d",
                };

                // Phase moves to 1 before the request is made, so later calls idle in case 1
                // instead of issuing a second request while the callback is pending.
                _stateStack.Phase++;
                _cache.RequestStreamingAssets(targetNames, ResourceCache.LoadTypes.All, ResourceCache.Dependencies.No, (bool loadResult) =>
                {
                    if (loadResult)
                    {
                        GameHelper.Log("*** debug *** IconResource load success.");
                    }
                    else
                    {
                        GameHelper.Log("*** debug *** IconResource load failure.");
                    }

                    // Success and failure both jump to phase 2, so a failed load is only logged
                    // and never holds back the move to the main state.
                    _stateStack.Phase = 2;
                    // This changes the returned value only if the callback runs before StateLoad_
                    // returns; a later run writes to a captured local that has already been
                    // returned.
                    result = StateStack.Result.Continue;
                });
                break;

            case 1:
                break;

            case 2:
                _stateStack.Pull();
                break;
        }
        return result;
    }

    private StateStack.Result StateMain_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        switch (_stateStack.Phase)
        {
            case 0:
                // Runs once, because Phase then stays at 1 and case 1 does nothing.
                _cache.Dump();
                _stateStack.Phase++;
                break;

            case 1:
                break;
        }

        return result;
    }
}
}
