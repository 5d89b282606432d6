// Stands in for the Unity engine: what a scene file gives a scene (one object per class, serialized object fields filled).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneBuilder
	{
		const int MaxDepth = 3;
		static readonly List<Component> s_Built = new List<Component>();
		/// <summary>Classes that root a scene: a field of such a class points at the scene's one, never at a new child.</summary>
		public static readonly HashSet<Type> SceneRoots = new HashSet<Type>();
		static readonly HashSet<(Component, string)> s_Empty = new HashSet<(Component, string)>();

		/// <summary>
		/// Makes the object; its fields are filled once the whole scene is made (before anything wakes), so that,
		/// as in a scene file, a field whose type is one of the scene's top-level objects (or a kept one) points at it.
		/// A null component makes a plain object; an asset is a prefab (not in the scene; Instantiate copies it).
		/// </summary>
		public static GameObject Create(Type component, string objectName = null, bool asset = false)
		{
			Engine.BeginDefer();
			try
			{
				var go = new GameObject(objectName ?? component.Name, asset) { m_Placeholder = true };
				if (component != null) Add(go, component);
				return go;
			}
			finally { Engine.EndDefer(); }
		}

		/// <summary>An object of the scene that holds only what it was given: asking it for a missing part finds none.</summary>
		public static void Complete(GameObject go) => go.m_Placeholder = false;

		/// <summary>Adds a component to an object of the scene; its fields are filled as those of a made object.</summary>
		public static Component Add(GameObject go, Type component)
		{
			Engine.BeginDefer();
			try
			{
				var c = Engine.AddComponent(go, component, true);
				if (c != null) s_Built.Add(c);
				return c;
			}
			finally { Engine.EndDefer(); }
		}

		/// <summary>A field the scene file leaves empty: no object is filled in.</summary>
		public static void LeaveEmpty(Component c, string field) => s_Empty.Add((c, field));

		static readonly List<(FieldInfo field, object value)> s_Values = new List<(FieldInfo, object)>();

		/// <summary>A value the scene file gave this serialized field in every component of its type in the scene being built
		/// (a number, text or enum name; for a list or array, values parted by ',').</summary>
		public static void SetValue(Type type, string field, string value)
		{
			var f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null) { Debug.LogError("SceneBuilder: no field " + field + " in " + type); return; }
			var ft = f.FieldType;
			var et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
			Func<string, Type, object> read = (v, t) => t.IsEnum ? Enum.Parse(t, v) : Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
			if (et == null) { s_Values.Add((f, read(value, ft))); return; }
			var items = value.Split(',').Select(v => read(v, et)).ToArray();
			var array = Array.CreateInstance(et, items.Length);
			items.CopyTo(array, 0);
			s_Values.Add((f, ft.IsArray ? array : Activator.CreateInstance(ft, array)));
		}
		internal static void ClearValues() => s_Values.Clear();

		/// <summary>
		/// A component of the scene file, before it wakes: serialized strings are never null in Unity ("" unless the scene
		/// says), then the scene's values for its class; one a placeholder gets when asked for it also has its fields filled.
		/// </summary>
		internal static void FromScene(Component c, bool fill)
		{
			for (var t = c.GetType(); t != null && t.Assembly != typeof(SceneBuilder).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.FieldType == typeof(string) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && f.GetValue(c) == null) f.SetValue(c, "");
			foreach (var (f, v) in s_Values)
				if (f.DeclaringType.IsInstanceOfType(c)) f.SetValue(c, v is System.Collections.ICollection && !(v is Array) ? Activator.CreateInstance(v.GetType(), v) : v is Array a ? a.Clone() : v);
			if (!fill) return;
			Engine.BeginDefer();
			try { Fill(c, 1); } finally { Engine.EndDefer(); }
		}

		internal static void FillBuilt()
		{
			var built = s_Built.ToArray();
			s_Built.Clear();
			foreach (var c in built) if (c != null) Fill(c, 1);
			s_Empty.Clear();
		}

		static Component TopLevel(Type type) => Engine.EachObject(type, true).OfType<Component>()
			.FirstOrDefault(o => o.transform.parent == null);

		static void Fill(Component c, int depth)
		{
			if (depth > MaxDepth) return;
			for (var t = c.GetType(); t != null && t.Assembly != typeof(SceneBuilder).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					if (s_Empty.Contains((c, f.Name))) continue;
					var ft = f.FieldType;
					if (ft.ContainsGenericParameters || !typeof(Object).IsAssignableFrom(ft) || f.GetValue(c) != null) continue;
					if (ft.IsAbstract || SceneRoots.Contains(ft))
					{
						if (typeof(Component).IsAssignableFrom(ft) && TopLevel(ft) is Component root) f.SetValue(c, root);
						continue;
					}
					if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)))
					{
						// Art, sound and data the scene pointed at are missing: a blank placeholder named after the field.
						f.SetValue(c, Placeholder.Create(ft, f.Name));
						continue;
					}
					if (ft != typeof(GameObject) && ft != typeof(Transform) && TopLevel(ft) is Component linked)
					{
						f.SetValue(c, linked);
						continue;
					}
					// A child the scene already made under that name is the one the field points at.
					var child = c.transform.m_Children.Select(t => t.m_GameObject).FirstOrDefault(g => g.name == f.Name && !g.m_Destroyed);
					if (child == null) { child = new GameObject(f.Name, c.gameObject.m_IsAsset) { m_Placeholder = true }; child.transform.SetParent(c.transform, false); }
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
					else
					{
						var nc = child.GetComponent(ft) ?? child.AddComponent(ft);
						f.SetValue(c, nc);
						if (nc != null) Fill(nc, depth + 1);
					}
				}
		}
	}
}
