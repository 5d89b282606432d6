// Stands in for the Unity engine: UnityEngine.Object (names, destroyed-is-null, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal bool m_Destroyed;
		int m_InstanceID = --s_NextId;
		string m_Name = "";

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => m_Name;
		internal virtual void SetName(string value) { m_Name = value; }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() => m_InstanceID;
		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.m_InstanceID = --s_NextId; o.m_Destroyed = false; return o; }

		static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
		static bool CompareBaseObjects(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
		public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);
		public static implicit operator bool(Object exists) => !IsNull(exists);
		public override bool Equals(object other) { var o = other as Object; if (other != null && (object)o == null) return false; return CompareBaseObjects(this, o); }
		public override int GetHashCode() => m_InstanceID;
		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// allowDestroyingAssets is ignored, and the object is destroyed either way; Unity refuses
		/// to destroy an asset and logs an error unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
		public static void DestroyObject(Object obj) => Destroy(obj, 0f);
		public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// This stub marks the root of the hierarchy, so passing a child keeps its whole tree
			// across loads; Unity applies DontDestroyOnLoad only to root GameObjects and logs a
			// warning for a child.
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null, null, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation, null, true);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Instantiate(original, position, rotation, parent, true);
		public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, null, null, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Engine.Instantiate(original, null, null, parent, instantiateInWorldSpace);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

		public static Object FindObjectOfType(Type type) { foreach (var o in Engine.EachObject(type, false)) return o; return null; }
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => Engine.FindObjects(type, false).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray();
	}
}
