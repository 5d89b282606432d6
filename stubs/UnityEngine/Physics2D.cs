// Stands in for the Unity engine: UnityEngine.Physics2D, a small 2D world: bodies move with gravity and drag, circles/boxes collide, bounce and rub, queries over live colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
		static readonly Dictionary<(Collider2D, Collider2D), bool> s_Contacts = new Dictionary<(Collider2D, Collider2D), bool>();
		static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool queriesStartInColliders { get; set; } = true;

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int k = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) s_IgnoredLayers.Add(k); else s_IgnoredLayers.Remove(k);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => s_IgnoredLayers.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));

		static IEnumerable<Collider2D> Query(int layerMask)
		{
			foreach (var c in s_Colliders.ToArray())
				if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger)) yield return c;
		}
		static Vector2 Local(Collider2D c, Vector2 p) => c.transform.InverseTransformPoint(p);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => Raycast(origin, direction, distance, layerMask, -Mathf.Infinity, Mathf.Infinity);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth) => Raycast(origin, direction, distance, layerMask, minDepth, Mathf.Infinity);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			var all = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
			return all.Length > 0 ? all[0] : new RaycastHit2D();
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
		{
			var hits = new List<RaycastHit2D>();
			direction = direction.normalized;
			float len = float.IsInfinity(distance) ? 100000f : distance;
			Vector2 end = origin + direction * len;
			foreach (var c in Query(layerMask))
			{
				float z = c.transform.position.z;
				if (z < minDepth || z > maxDepth) continue;
				Vector2 a = Local(c, origin), b = Local(c, end);
				if (c.ContainsLocal(a))
				{
					if (queriesStartInColliders) hits.Add(new RaycastHit2D(c, origin, -direction, 0f, 0f));
					continue;
				}
				if (c.RayLocal(a, b, out float t, out Vector2 n))
				{
					Vector2 p = c.transform.TransformPoint(a + (b - a) * t);
					Vector2 wn = ((Vector2)c.transform.TransformDirection(n)).normalized;
					hits.Add(new RaycastHit2D(c, p, wn, (p - origin).magnitude, (p - origin).magnitude / len));
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) => Raycast(start, end - start, (end - start).magnitude, layerMask);
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { var a = OverlapPointAll(point, layerMask); return a.Length > 0 ? a[0] : null; }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			var l = new List<Collider2D>();
			foreach (var c in Query(layerMask)) if (c.ContainsLocal(Local(c, point))) l.Add(c);
			return l.ToArray();
		}
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) { var a = OverlapCircleAll(point, radius, layerMask); return a.Length > 0 ? a[0] : null; }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			var l = new List<Collider2D>();
			foreach (var c in Query(layerMask))
			{
				var b = c.bounds;
				Vector2 q = b.ClosestPoint(point);
				// Besides passing the bounds check, a collider counts only if it contains the
				// centre or one of 16 points sampled on the circle's edge (see Closest). A shape
				// that reaches into the circle between those samples is missed; Unity tests the
				// real shapes.
				if ((q - point).sqrMagnitude <= radius * radius && (c.ContainsLocal(Local(c, point)) || Closest(c, point, radius))) l.Add(c);
			}
			return l.ToArray();
		}
		static bool Closest(Collider2D c, Vector2 p, float r)
		{
			for (int i = 0; i < 16; i++) { float a = i * Mathf.PI / 8f; if (c.ContainsLocal(Local(c, p + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * r))) return true; }
			return false;
		}
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
		{
			var r = Rect.MinMaxRect(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y), Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
			// Only the collider's world bounds are tested against the rectangle, so a rotated box
			// or a circle can be reported where its real shape does not reach; Unity tests the
			// shapes themselves.
			foreach (var c in Query(layerMask)) { var b = c.bounds; if (r.Overlaps(Rect.MinMaxRect(b.min.x, b.min.y, b.max.x, b.max.y))) return c; }
			return null;
		}
		internal static bool Touching(Collider2D a, Collider2D b) => s_Contacts.ContainsKey((a, b)) || s_Contacts.ContainsKey((b, a));

		// ---- the simulation step ----
		internal static void Reset() { s_Colliders.Clear(); s_Bodies.Clear(); s_Contacts.Clear(); s_IgnoredLayers.Clear(); gravity = new Vector2(0f, -9.81f); }

		internal static void Simulate(float dt)
		{
			if (dt <= 0f) return;
			foreach (var rb in s_Bodies.ToArray())
			{
				if (rb.m_Destroyed || !rb.simulated || !rb.gameObject.activeInHierarchy) continue;
				if (!rb.isKinematic)
				{
					rb.velocity = (rb.velocity + gravity * rb.gravityScale * dt) * (1f / (1f + rb.drag * dt));
					rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
				}
				if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
				if (!rb.fixedAngle && rb.angularVelocity != 0f) rb.transform.Rotate(0f, 0f, rb.angularVelocity * dt, Space.World);
			}
			var live = s_Colliders.FindAll(c => c.Live);
			var now = new Dictionary<(Collider2D, Collider2D), bool>();
			var collisions = new List<(Collider2D, Collider2D, Vector2, Vector2, Vector2)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i], b = live[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra == rb) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					if (!Overlap(a, b, out Vector2 n, out float depth, out Vector2 point)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = ra != null && !ra.isKinematic && ra.simulated, dynB = rb != null && !rb.isKinematic && rb.simulated;
					if (!trigger && !dynA && !dynB) continue;
					now[(a, b)] = trigger;
					if (trigger) continue;
					Vector2 relVel = (rb != null ? rb.velocity : Vector2.zero) - (ra != null ? ra.velocity : Vector2.zero);
					Resolve(ra, dynA, rb, dynB, n, depth, Math.Max(a.Bounciness, b.Bounciness), (float)Math.Sqrt(a.Friction * b.Friction));
					collisions.Add((a, b, n, point, relVel));
				}
			foreach (var (a, b, n, point, relVel) in collisions)
			{
				string msg = s_Contacts.TryGetValue((a, b), out bool wasTrigger) && !wasTrigger ? "OnCollisionStay2D" : "OnCollisionEnter2D";
				Deliver(a, msg, new Collision2D(b, a, point, -n, -relVel));
				Deliver(b, msg, new Collision2D(a, b, point, n, relVel));
			}
			foreach (var kv in now)
				if (kv.Value)
				{
					string msg = s_Contacts.TryGetValue(kv.Key, out bool t) && t ? "OnTriggerStay2D" : "OnTriggerEnter2D";
					Deliver(kv.Key.Item1, msg, kv.Key.Item2);
					Deliver(kv.Key.Item2, msg, kv.Key.Item1);
				}
			foreach (var kv in s_Contacts)
				if (!now.TryGetValue(kv.Key, out bool t) || t != kv.Value)
				{
					Collider2D a = kv.Key.Item1, b = kv.Key.Item2;
					// On exit, this stub's Collision2D carries one contact with a zero point and a
					// zero normal; Unity's exit collision carries no contact points.
					if (kv.Value) { Deliver(a, "OnTriggerExit2D", b); Deliver(b, "OnTriggerExit2D", a); }
					else { Deliver(a, "OnCollisionExit2D", new Collision2D(b, a, Vector2.zero, Vector2.zero, Vector2.zero)); Deliver(b, "OnCollisionExit2D", new Collision2D(a, b, Vector2.zero, Vector2.zero, Vector2.zero)); }
				}
			s_Contacts.Clear();
			foreach (var kv in now) s_Contacts[kv.Key] = kv.Value;
		}

		static void Deliver(Collider2D c, string message, object arg)
		{
			if (c.m_Destroyed) return;
			var go = c.gameObject;
			Engine.Send(go, message, arg, true);
			var rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != go && !rb.m_Destroyed) Engine.Send(rb.gameObject, message, arg, true);
		}

		// n points from a to b; friction takes off sliding speed along the contact, at most mu times the push apart.
		static void Resolve(Rigidbody2D ra, bool dynA, Rigidbody2D rb, bool dynB, Vector2 n, float depth, float e, float mu)
		{
			// The whole overlap is removed in one go and split by inverse mass. Impulses change
			// linear velocity only, so contacts never spin bodies; Unity's solver corrects overlap
			// gradually over steps and applies torque from off-centre contacts.
			float ia = dynA ? 1f / Math.Max(ra.mass, 1e-4f) : 0f, ib = dynB ? 1f / Math.Max(rb.mass, 1e-4f) : 0f, sum = ia + ib;
			if (sum <= 0f) return;
			if (dynA) ra.transform.position -= (Vector3)(n * depth * ia / sum);
			if (dynB) rb.transform.position += (Vector3)(n * depth * ib / sum);
			Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
			float vn = Vector2.Dot(vb - va, n);
			if (vn >= 0f) return;
			float j = -(1f + e) * vn / sum;
			va -= n * j * ia; vb += n * j * ib;
			Vector2 t = new Vector2(-n.y, n.x);
			float jt = Mathf.Clamp(-Vector2.Dot(vb - va, t) / sum, -mu * j, mu * j);
			if (dynA) ra.velocity = va - t * jt * ia;
			if (dynB) rb.velocity = vb + t * jt * ib;
		}

		// Circles are exact; other shapes are taken as their world bounds.
		static bool Overlap(Collider2D a, Collider2D b, out Vector2 n, out float depth, out Vector2 point)
		{
			n = Vector2.up; depth = 0f; point = Vector2.zero;
			bool ca = a is CircleCollider2D, cb = b is CircleCollider2D;
			if (ca && cb)
			{
				Circle(a, out Vector2 pa, out float r1); Circle(b, out Vector2 pb, out float r2);
				var d = pb - pa; float dist = d.magnitude;
				if (dist >= r1 + r2) return false;
				n = dist > 1e-6f ? d / dist : Vector2.up; depth = r1 + r2 - dist; point = pa + n * r1;
				return true;
			}
			if (ca || cb)
			{
				var circle = ca ? a : b; var box = ca ? b : a;
				Circle(circle, out Vector2 p, out float r);
				var bb = box.bounds; Vector2 q = bb.ClosestPoint(p);
				var d = p - q; float dist = d.magnitude;
				if (dist >= r) return false;
				Vector2 toCircle;
				if (dist > 1e-6f) { toCircle = d / dist; depth = r - dist; }
				else
				{
					float l = p.x - bb.min.x, rr = bb.max.x - p.x, dn = p.y - bb.min.y, up = bb.max.y - p.y, m = Math.Min(Math.Min(l, rr), Math.Min(dn, up));
					toCircle = m == l ? Vector2.left : m == rr ? Vector2.right : m == dn ? Vector2.down : Vector2.up; depth = r + m;
				}
				point = q;
				n = ca ? -toCircle : toCircle;
				return true;
			}
			Bounds ba = a.bounds, bb2 = b.bounds;
			float ox = Math.Min(ba.max.x, bb2.max.x) - Math.Max(ba.min.x, bb2.min.x), oy = Math.Min(ba.max.y, bb2.max.y) - Math.Max(ba.min.y, bb2.min.y);
			if (ox <= 0f || oy <= 0f) return false;
			if (ox < oy) { depth = ox; n = bb2.center.x >= ba.center.x ? Vector2.right : Vector2.left; }
			else { depth = oy; n = bb2.center.y >= ba.center.y ? Vector2.up : Vector2.down; }
			point = new Vector2((Math.Max(ba.min.x, bb2.min.x) + Math.Min(ba.max.x, bb2.max.x)) / 2f, (Math.Max(ba.min.y, bb2.min.y) + Math.Min(ba.max.y, bb2.max.y)) / 2f);
			return true;
		}
		static void Circle(Collider2D c, out Vector2 center, out float radius)
		{
			var cc = (CircleCollider2D)c; var s = c.transform.lossyScale;
			center = c.transform.TransformPoint(cc.offset);
			radius = cc.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	public struct RaycastHit2D
	{
		internal RaycastHit2D(Collider2D c, Vector2 point, Vector2 normal, float distance, float fraction) { collider = c; this.point = point; this.normal = normal; this.distance = distance; this.fraction = fraction; centroid = point; }
		public Collider2D collider { get; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public Vector2 centroid { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct ContactPoint2D
	{
		internal ContactPoint2D(Collider2D collider, Collider2D otherCollider, Vector2 point, Vector2 normal) { this.collider = collider; this.otherCollider = otherCollider; this.point = point; this.normal = normal; }
		public Vector2 point { get; }
		public Vector2 normal { get; }
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
	}

	public class Collision2D
	{
		// collider = the other object's collider; normal points away from the other object.
		internal Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 point, Vector2 normal, Vector2 relativeVelocity)
		{
			this.collider = collider; this.otherCollider = otherCollider; this.relativeVelocity = relativeVelocity;
			contacts = new[] { new ContactPoint2D(collider, otherCollider, point, normal) };
		}
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
		public Rigidbody2D rigidbody => collider.attachedRigidbody;
		public Rigidbody2D otherRigidbody => otherCollider.attachedRigidbody;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public ContactPoint2D[] contacts { get; }
		public Vector2 relativeVelocity { get; }
		/// <summary>
		/// This stub always returns true; in Unity, enabled reports whether the contact is active,
		/// and an effector such as PlatformEffector2D can turn it off.
		/// </summary>
		public bool enabled => true;
	}
}
