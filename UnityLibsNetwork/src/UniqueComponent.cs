using UnityEngine;

/// <summary>
/// The one component of its kind, kept across scene loads. Instance finds it in the scene, or
/// makes an object for it when there is none yet. The first copy to wake is kept and runs
/// initialize once; any later copy destroys its object.
/// </summary>
public class UniqueComponent<T> : MonoBehaviour where T : UniqueComponent<T> {

	private static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = (T)FindObjectOfType(typeof(T));
				if (_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake() {
		if (_instance == null) {
			_instance = (T)this;
		}
		if (_instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		initialize();
	}

	protected virtual void initialize() {
	}
}
