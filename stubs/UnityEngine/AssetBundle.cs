// Stands in for the Unity engine: UnityEngine.AssetBundle (a blank placeholder whose assets are blank placeholders named after them, those its file lists among them) and Caching.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		Object m_Main;
		readonly string[] m_Listed;
		// The server's bundle file lists the bundle's assets, one "Type name" a line (e.g. "Sprite tutorial_navi").
		internal AssetBundle(string name, byte[] listing = null)
		{
			this.name = name;
			m_Listed = listing == null ? new string[0] : System.Text.Encoding.UTF8.GetString(listing).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		}
		public Object mainAsset => m_Main ??= Placeholder.Create(typeof(GameObject), name);
		public bool Contains(string name) => !m_Destroyed;
		public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
		public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
		public Object LoadAsset(string name, Type type) => m_Destroyed ? null : Placeholder.Create(type, name);
		// The main asset is the bundle's atlas (named after the bundle), the texture its sprites are packed into too.
		public Object[] LoadAllAssets() => new[] { mainAsset }.Concat(m_Listed.Select(l => l.Split(' ', 2)).Where(p => p.Length == 2)
			.Select(p => Placeholder.Create(Engine.FindType(p[0]) ?? typeof(Object), p[1])).Where(o => o != null)
			.Select(o => { if (o is Sprite s) s.texture = new Texture2D(2, 2) { name = name }; return o; })).ToArray();
		public Object[] LoadAllAssets(Type type) => type.IsInstanceOfType(mainAsset) ? new[] { mainAsset } : new Object[0];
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
				var go = new GameObject(name, true) { m_Placeholder = true };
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
