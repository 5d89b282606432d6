using UnityEngine;

/// <summary>
/// Base of every scene root: owns the state stack and runs it once a frame.
/// </summary>
public class SceneBase : MonoBehaviour
{
    protected StateStack _stateStack = new StateStack();
    protected StateStack State { get { return _stateStack; } }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        _stateStack.Update();
    }

    /// <summary>
    /// Waits the given seconds of game time (Time.time, follows the time scale).
    /// </summary>
    protected void PushStateWaitForSeconds(float seconds)
    {
        State.Push(StateWaitForSeconds_, 0, 0, Time.time + seconds);
    }

    /// <summary>
    /// Waits until the frame times added up while this state is on top reach the given seconds.
    /// </summary>
    protected void PushStateWaitForDeltaSeconds(float seconds)
    {
        State.Push(StateWaitForDeltaSeconds_, 0, 0, seconds);
    }

    /// <summary>
    /// Waits the given seconds of real time, whatever the time scale.
    /// </summary>
    protected void PushStateWaitForRealSeconds(float seconds)
    {
        State.Push(StateWaitForRealSeconds_, 0, 0, Time.realtimeSinceStartup + seconds);
    }

    /// <summary>
    /// Loads the scene once and stays on top until the scene is gone.
    /// </summary>
    protected void PushStateTransition(string scene)
    {
        State.Push(StateTransition_, 0, 0, 0f, scene);
    }

    StateStack.Result StateWaitForSeconds_()
    {
        if (Time.time >= State.Timer)
        {
            State.Pull();
        }
        return StateStack.Result.Yield;
    }

    StateStack.Result StateWaitForDeltaSeconds_()
    {
        State.Timer -= Time.deltaTime;
        if (State.Timer <= 0f)
        {
            State.Pull();
        }
        return StateStack.Result.Yield;
    }

    StateStack.Result StateWaitForRealSeconds_()
    {
        if (Time.realtimeSinceStartup >= State.Timer)
        {
            State.Pull();
        }
        return StateStack.Result.Yield;
    }

    StateStack.Result StateTransition_()
    {
        if (State.Begin)
        {
            Director.LoadLevel((string)State.Extra);
        }
        return StateStack.Result.Yield;
    }
}
