/*
 * Shows the state stack reacting to time and mouse input. A boot state adds frame time to the
 * stack timer and swaps to a second state once 1.0 second has passed. A right click pulls that
 * state, leaving the main state, which logs the pointer position on each left click.
 */
using UnityEngine;

using Dalledex.Menu;

namespace Dalledex.Menu
{
public class SampleState : SceneDalledexBase
{
    protected override void Start()
    {
        _stateStack.Push(this.StateMain_);
        _stateStack.Push(this.StateBoot_);
    }

    protected override void Update()
    {
        base.Update();
    }

    private StateStack.Result StateBoot_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        _stateStack.Timer += Time.deltaTime;
        if (_stateStack.Timer >= 1.0f)
        {
            _stateStack.Swap(this.StateSwap_);
        }
        return result;
    }

    private StateStack.Result StateSwap_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (Input.GetMouseButtonDown(1))
        {
            _stateStack.Pull();
        }
        return result;
    }

    private StateStack.Result StateMain_()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (Input.GetMouseButtonDown(0))
        {
            GameHelper.Log(Input.mousePosition);
        }
        return result;
    }
}
}
