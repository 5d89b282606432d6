using UnityEngine;

namespace UnityLibs {

	/// <summary>
	/// Makes a new object from a prefab among the game's resources.
	/// </summary>
	public static class PrefabFactory {

		public static GameObject create(string path) {
			GameObject prefab = Resources.Load(path) as GameObject;
			return UnityEngine.Object.Instantiate(prefab) as GameObject;
		}
	}
}
