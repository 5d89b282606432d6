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

		/// <summary>
		/// Makes the object; its fields are filled once the whole scene is made (before anything wakes), so that,
		/// as in a scene file, a field whose type is one of the scene's top-level objects (or a kept one) points at it.
		/// A null component makes a plain object.
		/// </summary>
		public static GameObject Create(Type component, string objectName = null)
		{
			Engine.BeginDefer();
			try
			{
				var go = new GameObject(objectName ?? component.Name) { m_Placeholder = true };
				var c = component == null ? null : go.AddComponent(component);
				if (c != null) s_Built.Add(c);
				return go;
			}
			finally { Engine.EndDefer(); }
		}

		internal static void FillBuilt()
		{
			var built = s_Built.ToArray();
			s_Built.Clear();
			foreach (var c in built) if (c != null) Fill(c, 1);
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
					var ft = f.FieldType;
					if (ft.ContainsGenericParameters || !typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || f.GetValue(c) != null) continue;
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
					if (child == null) { child = new GameObject(f.Name) { m_Placeholder = true }; child.transform.SetParent(c.transform, false); }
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
