// Stands in for the Unity engine: UnityEngine.SceneManagement (SceneManager loads through the same end-of-frame scene loading as Application.LoadLevel).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, int index) { this.name = name; buildIndex = index; }
		public string name { get; }
		public int buildIndex { get; }
		/// <summary>
		/// Only the level named by Application.loadedLevelName counts as loaded here, whereas Unity
		/// also reports additively loaded scenes as loaded.
		/// </summary>
		public bool isLoaded => name != null && name == Application.loadedLevelName;
		public bool IsValid() => name != null;
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene(Application.loadedLevelName, Application.loadedLevel);
		public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
		public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
		public static AsyncOperation LoadSceneAsync(string sceneName) => Application.LoadLevelAsync(sceneName);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Application.LoadLevelAsync(sceneBuildIndex);
	}
}
