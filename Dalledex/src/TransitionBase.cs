using System;

/// <summary>
/// Scene transition base.
/// </summary>
public class TransitionBase : SingletonBase<TransitionBase>
{
	/// <summary>
	/// The wake up flag.
	/// </summary>
	private bool _wakeUpFlag = true;

	/// <summary>
	/// Gets the wake up flag.
	/// </summary>
	/// <value>The wake up flag.</value>
	public bool WakeUpFlag { get { return _wakeUpFlag; } set { _wakeUpFlag = value; } }

	/// <summary>
	/// Loads the level.
	/// </summary>
	/// <param name="nextScene">Next scene.</param>
	/// <param name="transTime">Transform time.</param>
	/// <param name="alphaRatio">Alpha ratio.</param>
	/// <param name="wakeUpFlag">If set to <c>true</c> wake up flag.</param>
	public virtual void LoadLevel(string nextScene, float transTime=0.5f, float alphaRatio=1.0f, bool wakeUpFlag=true)
	{
		// The scene still loaded is recorded as the previous one before the name of the next is
		// stored.
		Director.PrevScene = UnityEngine.Application.loadedLevelName;
		Director.ThisScene = nextScene;
		// Only the plain load variant records the wake-up flag; the callback variant leaves it
		// unchanged.
		_wakeUpFlag = wakeUpFlag;
	}

	/// <summary>
	/// Loads the level with callback.
	/// </summary>
	/// <param name="nextScene">Next scene.</param>
	/// <param name="transTime">Transform time.</param>
	/// <param name="alphaRatio">Alpha ratio.</param>
	/// <param name="callback">Callback.</param>
	public virtual void LoadLevelWithCallback(string nextScene, float transTime=0.5f, float alphaRatio=1.0f, Action callback=null)
	{
		Director.PrevScene = UnityEngine.Application.loadedLevelName;
		Director.ThisScene = nextScene;
	}
}
