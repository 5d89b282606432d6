// Stands in for the Unity engine: UnityEngine.Resources, reading <output>/Resources (prefabs as <path>.prefab.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly string[] s_TextExt = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml" };

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			var type = systemTypeInstance ?? typeof(Object);
			string file = Path.Combine(Root, path);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (File.Exists(file + ".prefab.json"))
				{
					if (!s_Cache.TryGetValue(path, out var o) || o == null)
					{
						using var doc = JsonDocument.Parse(File.ReadAllText(file + ".prefab.json"));
						s_Cache[path] = o = BuildPrefab(doc.RootElement, null);
					}
					var go = (GameObject)o;
					return type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
				}
				if (type != typeof(Object)) return null;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
				foreach (var ext in s_TextExt)
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
			string dir = Path.GetDirectoryName(file);
			if (Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(file) + ".*").Length > 0)
				return Placeholder.Create(type == typeof(Object) ? typeof(Texture2D) : type, Path.GetFileName(path));
			return null;
		}
		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
		public static Object[] LoadAll(string path, Type type)
		{
			var l = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
				foreach (var f in Directory.GetFiles(dir))
				{
					string n = Path.GetFileName(f);
					n = n.EndsWith(".prefab.json") ? n.Substring(0, n.Length - 12) : Path.GetFileNameWithoutExtension(n);
					var o = Load(path.TrimEnd('/') + "/" + n, type);
					if (o != null) l.Add(o);
				}
			return l.ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static Object[] FindObjectsOfTypeAll(Type type) => Engine.FindObjects(type, true).ToArray();
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.FindObjects(typeof(T), true).ConvertAll(o => (T)o).ToArray();
		internal static void Reset() => s_Cache.Clear();

		static GameObject BuildPrefab(JsonElement e, Transform parent)
		{
			var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
			go.m_ActiveSelf = !e.TryGetProperty("active", out var a) || a.GetBoolean();
			if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
			if (e.TryGetProperty("components", out var cs))
				foreach (var c in cs.EnumerateArray())
				{
					var t = Engine.FindType(c.GetString());
					if (t == null) Debug.LogError("Resources: no component type " + c.GetString());
					else if (t != typeof(Transform) && go.GetComponent(t) == null) go.AddComponent(t);
				}
			if (e.TryGetProperty("children", out var ch))
				foreach (var c in ch.EnumerateArray()) BuildPrefab(c, go.m_Transform);
			return go;
		}
	}
}
