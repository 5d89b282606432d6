// Stands in for the Unity engine: UnityEngine.GameObject (components, active flags, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true, m_IsAsset, m_DontDestroy, m_WakePending;
		// Made by a scene builder in place of the missing scene file: what the code asks of it (a component,
		// a child by name) is there, as the scene file would have had it.
		internal bool m_Placeholder;
		// A blank bundle asset (and its copies): nothing tells which of the game's scripts it held, so it gains only engine parts.
		internal bool m_Blank;
		/// <summary>
		/// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
		/// any other value.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) Engine.Register(this);
		}

		public GameObject gameObject => this;
		public Transform transform => m_Transform;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !m_Destroyed && !m_IsAsset && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
		[Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }
		public bool isStatic { get; set; }
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.ActiveChanged(this, was);
		}
		public bool CompareTag(string tag) => this.tag == tag;

		public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className) { var t = Engine.FindType(className); return t == null ? null : AddComponent(t); }

		/// <summary>
		/// Unity returns null when no live component matches. This stub does the same except on a
		/// placeholder object whose root is not kept: there, asking for a concrete Component type
		/// other than the base classes adds that component on the spot and returns it. On a blank
		/// object, only the engine's own types are added this way.
		/// </summary>
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			// A kept object (and what it holds) is a manager the code set up, not part of a scene file: it has only what the code gave it.
			return m_Placeholder && !m_Transform.root.m_GameObject.m_DontDestroy && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
				&& type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component)
				&& (!m_Blank || type.Assembly == typeof(GameObject).Assembly) ? Engine.AddComponent(this, type, true) : null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) { foreach (var c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c; return null; }
		public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }
		public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) results.Add(t); }
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy) { var c = GetComponent(type); if (c != null) return c; }
			foreach (var ch in m_Transform.m_Children) { var c = ch.m_GameObject.GetComponentInChildren(type, includeInactive); if (c != null) return c; }
			return null;
		}
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { var l = new List<Component>(); Collect(type, includeInactive, l); return l.ToArray(); }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); var l = new List<Component>(); Collect(typeof(T), includeInactive, l); foreach (var c in l) result.Add((T)(object)c); }
		public void GetComponentsInChildren<T>(List<T> result) => GetComponentsInChildren(false, result);
		internal void Collect(Type type, bool includeInactive, List<Component> l)
		{
			if (includeInactive || activeInHierarchy) foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
			foreach (var ch in m_Transform.m_Children.ToArray()) ch.m_GameObject.Collect(type, includeInactive, l);
		}
		public Component GetComponentInParent(Type type)
		{
			for (var t = m_Transform; t != null; t = t.m_Parent) if (t.m_GameObject.activeInHierarchy) { var c = t.m_GameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var l = new List<Component>();
			for (var t = m_Transform; t != null; t = t.m_Parent) if (includeInactive || t.m_GameObject.activeInHierarchy) l.AddRange(t.m_GameObject.GetComponents(type));
			return l.ToArray();
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => Array.ConvertAll(GetComponentsInParent(typeof(T), includeInactive), c => (T)(object)c);

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value, value != null) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var t = m_Transform; t != null; t = t.m_Parent) any |= Engine.Send(t.m_GameObject, methodName, value, value != null);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy) return false;
			bool any = Engine.Send(this, methodName, parameter, parameter != null);
			foreach (var ch in m_Transform.m_Children.ToArray()) any |= ch.m_GameObject.Broadcast(methodName, parameter);
			return any;
		}

		public static GameObject Find(string name) => Engine.Find(name);

		[Obsolete] public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		[Obsolete] public Camera camera => GetComponent<Camera>();
		[Obsolete] public Renderer renderer => GetComponent<Renderer>();
		[Obsolete] public Collider collider => GetComponent<Collider>();
		[Obsolete] public Collider2D collider2D => GetComponent<Collider2D>();
		[Obsolete] public AudioSource audio => GetComponent<AudioSource>();
		[Obsolete] public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}
}
