// Stands in for the Unity engine: what a scene file gives a scene (one object per class, serialized object fields filled).
using System;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneBuilder
	{
		const int MaxDepth = 3;

		public static GameObject Create(Type component, string objectName = null)
		{
			Engine.BeginDefer();
			try
			{
				var go = new GameObject(objectName ?? component.Name);
				var c = go.AddComponent(component);
				if (c != null) Fill(c, 1);
				return go;
			}
			finally { Engine.EndDefer(); }
		}

		static void Fill(Component c, int depth)
		{
			if (depth > MaxDepth) return;
			for (var t = c.GetType(); t != null && t.Assembly != typeof(SceneBuilder).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					var ft = f.FieldType;
					if (ft.ContainsGenericParameters || !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
					if (ft.IsAbstract || f.GetValue(c) != null) continue;
					var child = new GameObject(f.Name);
					child.transform.SetParent(c.transform, false);
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
					else
					{
						var nc = child.AddComponent(ft);
						f.SetValue(c, nc);
						if (nc != null) Fill(nc, depth + 1);
					}
				}
		}
	}
}
