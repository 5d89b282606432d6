// Stands in for the Unity engine: the engine's inner workings (object registry, lifecycle messages, coroutines, Invoke, Destroy, Instantiate, scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		sealed class InvokeEntry { public MonoBehaviour mb; public string name; public float due, repeat; public bool cancelled; }

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<GameObject> s_Pending = new List<GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static readonly List<string> s_SceneOrder = new List<string>();
		static int s_DeferDepth;
		static string s_PendingScene;
		static AsyncOperation s_PendingOp;
		internal static bool s_QuitRequested;

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
			if (s_DeferDepth > 0) { go.m_WakePending = true; s_Pending.Add(go); }
		}
		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < s_Objects.Count; i++) if (!s_Objects[i].m_Destroyed) yield return s_Objects[i];
		}
		internal static int RootIndex(Transform t)
		{
			int n = 0;
			foreach (var g in LiveObjects()) if (g.m_Transform.m_Parent == null) { if (g.m_Transform == t) return n; n++; }
			return -1;
		}

		// Scene builders, Instantiate and scene loads wake their objects (Awake, OnEnable) once they are complete.
		internal static void BeginDefer() => s_DeferDepth++;
		internal static void EndDefer()
		{
			if (--s_DeferDepth > 0) return;
			s_DeferDepth++;
			try { SceneBuilder.FillBuilt(); } finally { s_DeferDepth--; }
			var list = s_Pending.ToArray();
			s_Pending.Clear();
			foreach (var g in list) g.m_WakePending = false;
			foreach (var g in list) if (g.activeInHierarchy) WakeObject(g);
		}

		internal static Type FindType(string name)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = a.GetType(name, false);
				if (t != null) return t;
			}
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (var t in types) if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type) => AddComponent(go, type, false);
		/// <summary>fromScene: the component was in the scene file (built, or asked of a placeholder), so it has the scene's values.</summary>
		internal static Component AddComponent(GameObject go, Type type, bool fromScene)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add a component of type " + type);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && req != typeof(Transform) && go.GetComponent(req) == null) AddComponent(go, req);
			var c = Create(type);
			Attach(go, c);
			if (fromScene) SceneBuilder.FromScene(c, s_DeferDepth == 0);
			if (c is MonoBehaviour mb && !go.m_WakePending && go.activeInHierarchy) Wake(mb);
			return c;
		}
		static Component Create(Type type)
		{
			try { return (Component)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return (Component)RuntimeHelpers.GetUninitializedObject(type); }
		}
		static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (go.m_IsAsset) return;
			if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
			c.OnAttached();
		}

		// ---- lifecycle ----
		static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
			if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_EnabledState && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_EnabledState = true;
				Call(mb, "OnEnable");
			}
		}
		static void WakeObject(GameObject go)
		{
			if (go.m_WakePending || !go.activeInHierarchy) return;
			foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
			foreach (var ch in go.m_Transform.m_Children.ToArray()) WakeObject(ch.m_GameObject);
		}
		static void SleepObject(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.m_EnabledState)
				{
					mb.m_EnabledState = false;
					StopCoroutines(mb, x => true);
					Call(mb, "OnDisable");
				}
			foreach (var ch in go.m_Transform.m_Children.ToArray()) if (ch.m_GameObject.m_ActiveSelf) SleepObject(ch.m_GameObject);
		}
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now) WakeObject(go); else SleepObject(go);
		}
		internal static void EnabledChanged(MonoBehaviour mb)
		{
			var go = mb.m_GameObject;
			if (go == null || go.m_WakePending || mb.m_Destroyed || !go.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_EnabledState) Wake(mb);
			else if (!mb.m_Enabled && mb.m_EnabledState) { mb.m_EnabledState = false; Call(mb, "OnDisable"); }
		}

		// ---- messages ----
		// Lifecycle messages and Invoke take no parameter; SendMessage takes the method with one parameter when a value is given.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg) => FindMethod(type, name, withArg ? 1 : 2);
		internal static MethodInfo FindMethod(Type type, string name, int mode)
		{
			var key = (type, name, mode);
			if (s_Methods.TryGetValue(key, out var found)) return found;
			MethodInfo zero = null, one = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && zero == null && one == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && zero == null) zero = m; else if (n == 1 && one == null) one = m;
				}
			found = mode == 0 ? zero : mode == 1 ? one ?? zero : zero ?? one;
			s_Methods[key] = found;
			return found;
		}
		internal static bool Call(MonoBehaviour mb, string name) => Invoke(mb, FindMethod(mb.GetType(), name, 0), null);
		static bool Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			if (m == null) return false;
			try
			{
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					var pt = m.GetParameters()[0].ParameterType;
					args = new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
				}
				if (m.Invoke(mb, args) is IEnumerator e && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, mb); }
			catch (ArgumentException ex) { Debug.LogException(ex, mb); }
			return true;
		}
		// Messages reach every script of an active object, enabled or not; an inactive object gets none.
		internal static bool Send(GameObject go, string name, object value, bool withArg)
		{
			bool any = false;
			if (!go.activeInHierarchy) return false;
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) any |= Invoke(mb, FindMethod(mb.GetType(), name, withArg), value);
			return any;
		}
		internal static void SendToAll(string name, object value)
		{
			foreach (var mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed && mb.isActiveAndEnabled) Invoke(mb, FindMethod(mb.GetType(), name, value != null), value);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = mb, m_Routine = routine, m_MethodName = methodName };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			c.m_Wait = null;
			c.m_EndOfFrame = false;
			while (!c.m_Done)
			{
				var top = c.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex, c.m_Owner); c.m_Done = true; return; }
				if (c.m_Done) return;
				if (!moved)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) c.m_Done = true;
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_YieldFrame = Time.frameCount;
				if (y is WaitForEndOfFrame) c.m_EndOfFrame = true;
				else if (y is WaitForSeconds ws) { c.m_Wait = ws; c.m_WaitUntil = Time.time + ws.m_Seconds; }
				else if (y is Coroutine || y is WWW || y is AsyncOperation || y is CustomYieldInstruction) c.m_Wait = y;
				return;
			}
		}
		static bool Ready(Coroutine c)
		{
			if (c.m_EndOfFrame || Time.frameCount <= c.m_YieldFrame) return false;
			switch (c.m_Wait)
			{
				case WaitForSeconds _: return Time.time >= c.m_WaitUntil;
				case Coroutine co: return co.m_Done;
				case WWW w: return w.isDone;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction cy: return !cy.keepWaiting;
				default: return true;
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (endOfFrame ? c.m_EndOfFrame : Ready(c)) Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}
		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (var c in s_Coroutines) if (c.m_Owner == (object)mb && !c.m_Done && match(c)) c.m_Done = true;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) =>
			s_Invokes.Add(new InvokeEntry { mb = mb, name = name, due = Time.time + time, repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (var e in s_Invokes) if (e.mb == (object)mb && (name == null || e.name == name)) e.cancelled = true;
		}
		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			foreach (var e in s_Invokes) if (!e.cancelled && e.mb == (object)mb && (name == null || e.name == name)) return true;
			return false;
		}
		static void RunInvokes()
		{
			foreach (var e in s_Invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (e.mb.m_Destroyed) { e.cancelled = true; continue; }
				if (Time.time < e.due) continue;
				if (e.repeat > 0f) e.due += e.repeat; else e.cancelled = true;
				if (!Call(e.mb, e.name)) Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called.");
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object obj, float t) => s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		static void RunDestroys()
		{
			for (int pass = 0; pass < 8 && s_DestroyQueue.Count > 0; pass++)
			{
				var due = s_DestroyQueue.FindAll(p => p.Value <= Time.time);
				if (due.Count == 0) break;
				s_DestroyQueue.RemoveAll(p => p.Value <= Time.time);
				foreach (var p in due) DestroyNow(p.Key);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			switch (obj)
			{
				case GameObject go: DestroyGameObject(go); break;
				case Transform t: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
				case Component c: DestroyComponent(c); break;
				default: obj.m_Destroyed = true; break;
			}
		}
		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			if (go.activeInHierarchy) SleepObject(go);
			CallOnDestroy(go);
			go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
			go.m_Transform.m_Parent = null;
		}
		static void CallOnDestroy(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) { StopCoroutines(mb, x => true); Call(mb, "OnDestroy"); }
			foreach (var ch in go.m_Transform.m_Children.ToArray()) CallOnDestroy(ch.m_GameObject);
			foreach (var c in go.m_Components) { c.m_Destroyed = true; c.OnDetached(); }
			go.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.m_EnabledState) { mb.m_EnabledState = false; Call(mb, "OnDisable"); }
				StopCoroutines(mb, x => true);
				if (mb.m_Awoken) Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
			c.OnDetached();
			c.m_GameObject?.m_Components.Remove(c);
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var o = original.ShallowCopy(); o.name = original.name + "(Clone)"; return o; }
			BeginDefer();
			try
			{
				var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				var pairs = new List<KeyValuePair<Component, Component>>();
				var clone = CloneObject(src, map, pairs);
				foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
				clone.name = src.name + "(Clone)";
				if (parent != null) clone.m_Transform.SetParent(parent, worldStays);
				if (position.HasValue) { clone.m_Transform.position = position.Value; clone.m_Transform.rotation = rotation.Value; }
				return original is GameObject ? clone : (Object)map[original];
			}
			finally { EndDefer(); }
		}
		static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, hideFlags = src.hideFlags, m_Placeholder = src.m_Placeholder, m_Blank = src.m_Blank };
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.m_Transform] = go.m_Transform;
			var st = src.m_Transform;
			go.m_Transform.localPosition = st.localPosition;
			go.m_Transform.localRotation = st.localRotation;
			go.m_Transform.localScale = st.localScale;
			foreach (var c in src.m_Components)
			{
				if (c.m_Destroyed || c is Transform) continue;
				var nc = Create(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				Attach(go, nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (var ch in st.m_Children)
			{
				if (ch.m_Destroyed) continue;
				var cc = CloneObject(ch.m_GameObject, map, pairs);
				cc.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(cc.m_Transform);
			}
			return go;
		}
		// As Unity serializes: the game's public and [SerializeField] fields of serializable types are copied; its other fields
		// keep the copy's own initial value. The stand-ins keep their state in plain fields: all of theirs are copied
		// but [NonSerialized] ones. Delegates and framework objects other than lists and arrays keep the copy's own value.
		static readonly object s_Keep = new object();
		static bool Serialized(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly &&
			(f.DeclaringType.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!Serialized(f)) continue;
					var v = CopyValue(f.GetValue(src), map, f.DeclaringType.Assembly == typeof(Engine).Assembly);
					if (v != s_Keep) f.SetValue(dst, v);
				}
		}
		static object CopyValue(object v, Dictionary<object, object> map, bool stand)
		{
			if (v == null) return null;
			if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
			var t = v.GetType();
			if (v is Delegate) return s_Keep;
			if (t.IsValueType || v is string || v is Type) return v;
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				map[v] = na;
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) na.SetValue(Element(a.GetValue(i), map, stand), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var x in (IList)v) nl.Add(Element(x, map, stand));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !IsFramework(t))
			{
				var n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (var f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						var fv = CopyValue(f.GetValue(v), map, stand);
						if (fv != s_Keep) f.SetValue(n, fv);
					}
				return n;
			}
			return IsFramework(t) || !stand ? s_Keep : v;
		}
		static object Element(object v, Dictionary<object, object> map, bool stand) { var c = CopyValue(v, map, stand); return c == s_Keep ? null : c; }
		static bool IsFramework(Type t) => t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System");

		// ---- queries ----
		internal static List<Object> FindObjects(Type type, bool includeInactive) => new List<Object>(EachObject(type, includeInactive));
		internal static IEnumerable<Object> EachObject(Type type, bool includeInactive)
		{
			foreach (var g in LiveObjects())
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) { yield return g; continue; }
				foreach (var c in g.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		internal static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			var parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (var g in LiveObjects())
			{
				if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				var t = g.m_Transform.m_Parent;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					if (t == null || t.m_GameObject.name != parts[i]) ok = false;
					else t = t.m_Parent;
				}
				if (ok && (!rooted || t == null)) return g;
			}
			return null;
		}

		// ---- scenes ----
		internal static bool RequestLoad(string name, AsyncOperation op)
		{
			if (name == null || !s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			s_PendingScene = name;
			s_PendingOp = op;
			return true;
		}
		static void LoadPending()
		{
			if (s_PendingScene == null || (s_PendingOp != null && !s_PendingOp.allowSceneActivation)) return;
			string name = s_PendingScene;
			var op = s_PendingOp;
			s_PendingScene = null;
			s_PendingOp = null;
			foreach (var g in LiveObjects())
				if (g.m_Transform.m_Parent == null && !g.m_DontDestroy) DestroyGameObject(g);
			Application.s_LoadedLevelName = name;
			Application.s_LoadedLevel = s_SceneOrder.IndexOf(name);
			Time.s_LevelLoadTime = Time.time;
			BeginDefer();
			SceneBuilder.ClearValues();
			try { s_Scenes[name](); }
			catch (Exception ex) { Debug.LogException(ex); }
			finally { EndDefer(); }
			op?.Complete();
			SendToAll("OnLevelWasLoaded", Application.s_LoadedLevel);
		}

		// ---- the frame ----
		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Started && mb.m_Enabled && mb.m_GameObject.activeInHierarchy) yield return mb;
		}
		static void RunStarts()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				bool any = false;
				foreach (var mb in s_Behaviours.ToArray())
					if (!mb.m_Destroyed && !mb.m_Started && mb.m_Awoken && mb.m_Enabled && mb.m_GameObject.activeInHierarchy && !mb.m_GameObject.m_WakePending)
					{
						mb.m_Started = true;
						any = true;
						Call(mb, "Start");
					}
				if (!any) break;
			}
		}
		static void CallEach(string name)
		{
			foreach (var mb in Running())
				if (!mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy) Call(mb, name);
		}
		// The player's touches, handled in the next frame once the pending Starts have run, as a device delivers them.
		internal static readonly List<Action> s_Posted = new List<Action>();
		internal static void Step()
		{
			var watch = System.Diagnostics.Stopwatch.StartNew();
			Time.Advance();
			RunStarts();
			var posted = s_Posted.ToArray();
			s_Posted.Clear();
			foreach (var action in posted) action();
			CallEach("FixedUpdate");
			Physics2D.Simulate(Time.deltaTime);
			CallEach("Update");
			RunCoroutines(false);
			RunInvokes();
			CallEach("LateUpdate");
			CallEach("OnGUI");
			RunCoroutines(true);
			RunDestroys();
			LoadPending();
			Input.EndFrame();
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			WWW.PaceFrame(watch);
		}
		internal static void Reset()
		{
			foreach (var g in LiveObjects()) if (g.m_Transform.m_Parent == null) DestroyGameObject(g);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear(); s_Pending.Clear(); s_Posted.Clear();
			s_Scenes.Clear(); s_SceneOrder.Clear(); SceneBuilder.ClearValues();
			s_DeferDepth = 0; s_PendingScene = null; s_PendingOp = null; s_QuitRequested = false;
			Application.s_LoadedLevelName = ""; Application.s_LoadedLevel = -1;
			Time.Reset();
			Input.Reset();
			Physics2D.Reset();
			Camera.s_All.Clear();
			Resources.Reset();
			Application.s_DataPath = null;
			PlayerPrefs.Reload();
			SystemInfo.Reset();
		}
	}
}
