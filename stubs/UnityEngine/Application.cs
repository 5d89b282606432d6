// Stands in for the Unity engine: UnityEngine.Application (an Android player; data folder from DALLEDEX_DATA_PATH).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string s_LoadedLevelName = "";
		internal static int s_LoadedLevel = -1;
		internal static string s_DataPath;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string loadedLevelName => s_LoadedLevelName;
		public static int loadedLevel => s_LoadedLevel;
		/// <summary>
		/// Here this is the program's own folder, not the Android package path that Unity gives.
		/// </summary>
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string persistentDataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					// Unity gives the app's data folder, but here DALLEDEX_DATA_PATH or a temp
					// subfolder is used, and it is created on every read.
					var p = Environment.GetEnvironmentVariable("DALLEDEX_DATA_PATH");
					s_DataPath = string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "dalledex") : p;
				}
				Directory.CreateDirectory(s_DataPath);
				return s_DataPath;
			}
		}
		public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }

		/// <summary>
		/// Only prints the address, and nothing is opened.
		/// </summary>
		public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
		public static void Quit() { Engine.SendToAll("OnApplicationQuit", null); Engine.s_QuitRequested = true; }
		public static void LoadLevel(string name) => Engine.RequestLoad(name, null);
		public static void LoadLevel(int index) => LoadLevel(index >= 0 && index < Engine.s_SceneOrder.Count ? Engine.s_SceneOrder[index] : null);
		public static AsyncOperation LoadLevelAsync(string levelName) { var op = new AsyncOperation(); Engine.RequestLoad(levelName, op); return op; }
		public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(index >= 0 && index < Engine.s_SceneOrder.Count ? Engine.s_SceneOrder[index] : null);
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}
}
