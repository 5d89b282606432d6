using UnityEngine;

/// <summary>
/// Singleton base.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// The instance.
	/// </summary>
	private static T _instance;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static T Instance
	{
		get
		{
			// Found lazily by scene search; a destroyed instance compares equal to null in Unity
			// and is searched for again.
			if(_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected virtual void Awake()
	{
		CheckInstance();
	}

	/// <summary>
	/// Checks the instance.
	/// </summary>
	/// <returns><c>true</c>, if instance was checked, <c>false</c> otherwise.</returns>
	protected bool CheckInstance()
	{
		if (Instance == this) return true;
		// Any other copy destroys its whole game object, so the first found instance wins.
		Destroy(gameObject);
		return false;
	}
}
