// Stands in for the Unity engine: UnityEngine.AssetBundle (a blank placeholder whose assets are blank placeholders named after them, those its file lists among them, or the prefabs a plain data bundle holds) and Caching.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		Object m_Main;
		// The server's bundle file is either a plain data bundle (a JSON prefab, or an array of them, the first the main
		// asset), which holds those prefabs, or a list of the bundle's assets, one "Type name" a line (e.g. "Sprite tutorial_navi").
		readonly List<GameObject> m_Assets;
		readonly string[] m_Listed = new string[0];
		internal AssetBundle(string name, byte[] bytes = null)
		{
			this.name = name;
			if (bytes == null) return;
			int i = 0;
			while (i < bytes.Length && bytes[i] <= ' ') i++;
			if (i == bytes.Length || (bytes[i] != '{' && bytes[i] != '['))
			{
				m_Listed = System.Text.Encoding.UTF8.GetString(bytes).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
				return;
			}
			using var doc = JsonDocument.Parse(bytes);
			m_Assets = new List<GameObject>();
			if (doc.RootElement.ValueKind == JsonValueKind.Array) foreach (var e in doc.RootElement.EnumerateArray()) m_Assets.Add(Resources.BuildPrefab(e, null));
			else m_Assets.Add(Resources.BuildPrefab(doc.RootElement, null));
			Resources.Link(m_Assets);
			m_Main = m_Assets.Count > 0 ? m_Assets[0] : null;
		}
		public Object mainAsset => m_Assets != null ? m_Main : m_Main ??= Placeholder.Create(typeof(GameObject), name);
		public bool Contains(string name) => !m_Destroyed && (m_Assets == null || m_Assets.Exists(a => a.name == name));
		public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
		public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed) return null;
			if (m_Assets == null) return Placeholder.Create(type, name);
			var go = m_Assets.Find(a => string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase));
			return go == null ? null : type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
		}
		// A listed bundle's main asset is its atlas (named after the bundle), the texture its sprites are packed into too.
		public Object[] LoadAllAssets() => m_Assets != null ? m_Assets.ToArray() : new[] { mainAsset }.Concat(m_Listed.Select(l => l.Split(' ', 2)).Where(p => p.Length == 2)
			.Select(p => Placeholder.Create(Engine.FindType(p[0]) ?? typeof(Object), p[1])).Where(o => o != null)
			.Select(o => { if (o is Sprite s) s.texture = new Texture2D(2, 2) { name = name }; return o; })).ToArray();
		public Object[] LoadAllAssets(Type type) => m_Assets != null ? Array.FindAll(LoadAllAssets(), a => type.IsInstanceOfType(a))
			: type.IsInstanceOfType(mainAsset) ? new[] { mainAsset } : new Object[0];
		[Obsolete] public Object Load(string name) => LoadAsset(name);
		[Obsolete] public Object Load(string name, Type type) => LoadAsset(name, type);
		[Obsolete] public Object[] LoadAll() => LoadAllAssets();
		[Obsolete] public Object[] LoadAll(Type type) => LoadAllAssets(type);
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	public static class Caching
	{
		public static bool ready => true;
		public static bool enabled { get; set; } = true;
		public static bool CleanCache() => true;
	}

	internal static class Placeholder
	{
		// A blank asset of the asked type holding the asset's name.
		internal static Object Create(Type type, string name)
		{
			Object o;
			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name, true) { m_Placeholder = true, m_Blank = true };
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && !type.IsAbstract) return go.AddComponent(type);
				return type == typeof(Transform) ? go.transform : go;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
			else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(2, 2);
			else if (type == typeof(TextAsset)) o = new TextAsset("");
			else if (type.IsAbstract) return null;
			else o = (Object)Activator.CreateInstance(type, true);
			if (o != null) o.name = name;
			return o;
		}
	}
}
