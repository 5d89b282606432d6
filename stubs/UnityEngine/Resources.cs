// Stands in for the Unity engine: UnityEngine.Resources, reading <output>/Resources (prefabs as <path>.prefab.json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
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
						Link(new List<GameObject> { (GameObject)o });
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
		/// <summary>
		/// Completes at once without freeing anything, whereas Unity unloads assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
		/// <summary>
		/// Does nothing here; Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static Object[] FindObjectsOfTypeAll(Type type) => Engine.FindObjects(type, true).ToArray();
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.FindObjects(typeof(T), true).ConvertAll(o => (T)o).ToArray();
		internal static void Reset() => s_Cache.Clear();

		// A prefab: {"name", "active", "layer" (number or name), "position": [x,y,z], "scale": [x,y,z], "components": ["Type" or {"type": "Type", "field": value...}], "children": [...]};
		// a field of a serialized class takes {"field": value...}, an object field the name of another prefab of the same file.
		internal static GameObject BuildPrefab(JsonElement e, Transform parent)
		{
			var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
			go.m_ActiveSelf = !e.TryGetProperty("active", out var a) || a.GetBoolean();
			if (e.TryGetProperty("layer", out var l)) go.layer = l.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(l.GetString()) : l.GetInt32();
			if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
			if (e.TryGetProperty("position", out var p)) go.m_Transform.localPosition = (Vector3)Read(typeof(Vector3), p);
			if (e.TryGetProperty("scale", out var sc)) go.m_Transform.localScale = (Vector3)Read(typeof(Vector3), sc);
			if (e.TryGetProperty("components", out var cs))
				foreach (var c in cs.EnumerateArray())
				{
					string typeName = c.ValueKind == JsonValueKind.Object ? c.GetProperty("type").GetString() : c.GetString();
					var t = Engine.FindType(typeName);
					if (t == null) { Debug.LogError("Resources: no component type " + typeName); continue; }
					var comp = t == typeof(Transform) ? go.m_Transform : go.GetComponent(t) ?? go.AddComponent(t);
					if (c.ValueKind == JsonValueKind.Object)
						foreach (var f in c.EnumerateObject()) if (f.Name != "type") Set(comp, f.Name, f.Value);
				}
			if (e.TryGetProperty("children", out var ch))
				foreach (var c in ch.EnumerateArray()) BuildPrefab(c, go.m_Transform);
			return go;
		}

		/// <summary>Object fields naming another prefab of the file being read, set once all its prefabs are made.</summary>
		static readonly List<(object target, FieldInfo field, string name)> s_Links = new List<(object, FieldInfo, string)>();

		/// <summary>Points the object fields read since the last call at the prefabs of that name.</summary>
		internal static void Link(List<GameObject> prefabs)
		{
			foreach (var (target, field, name) in s_Links) field.SetValue(target, prefabs.Find(p => p.name == name));
			s_Links.Clear();
		}

		// A field (or settable property) of a component, as the prefab file gives it.
		static void Set(object target, string name, JsonElement value)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(name, flags);
				if (f != null && typeof(Object).IsAssignableFrom(f.FieldType) && value.ValueKind == JsonValueKind.String) { s_Links.Add((target, f, value.GetString())); return; }
				if (f != null) { f.SetValue(target, Read(f.FieldType, value)); return; }
				var pr = t.GetProperty(name, flags);
				if (pr != null && pr.CanWrite) { pr.SetValue(target, Read(pr.PropertyType, value)); return; }
			}
			Debug.LogError("Resources: no field " + name + " on " + target.GetType().Name);
		}

		static object Read(Type t, JsonElement v)
		{
			if (t == typeof(string)) return v.GetString();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (v.ValueKind == JsonValueKind.Object)
			{
				var o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				foreach (var f in v.EnumerateObject()) Set(o, f.Name, f.Value);
				return o;
			}
			var items = new List<JsonElement>(v.EnumerateArray());
			float F(int i) => i < items.Count ? items[i].GetSingle() : 0f;
			if (t == typeof(Vector2)) return new Vector2(F(0), F(1));
			if (t == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
			if (t == typeof(Color)) return new Color(F(0), F(1), F(2), items.Count > 3 ? F(3) : 1f);
			var element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
			foreach (var item in items) list.Add(Read(element, item));
			if (!t.IsArray) return list;
			var array = Array.CreateInstance(element, list.Count);
			list.CopyTo(array, 0);
			return array;
		}
	}
}
