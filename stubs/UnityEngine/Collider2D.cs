// Stands in for the Unity engine: Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D (shapes tested in the collider's own space).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public bool usedByEffector { get; set; }
		public Rigidbody2D attachedRigidbody { get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; } }
		internal bool Live => !m_Destroyed && m_Enabled && gameObject.activeInHierarchy;
		internal float Bounciness { get { var m = sharedMaterial ?? attachedRigidbody?.sharedMaterial; return m != null ? m.bounciness : 0f; } }
		internal float Friction { get { var m = sharedMaterial ?? attachedRigidbody?.sharedMaterial; return m != null ? m.friction : 0.4f; } }
		internal abstract bool ContainsLocal(Vector2 p);
		// Entry/exit of a ray (local space, t in [0,1] along a->b) with the local normal at entry.
		internal abstract bool RayLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal);
		internal abstract Rect LocalRect { get; }
		public Bounds bounds
		{
			get
			{
				// Boxes the four transformed corners of the local rectangle, so a rotated circle
				// or polygon gets a looser box than Unity's, which bounds the shape itself: a
				// circle 1 wide turned 45 degrees gives a box about 1.41 wide here.
				var r = LocalRect; var b = new Bounds(transform.TransformPoint(new Vector3(r.xMin, r.yMin)), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(new Vector3(r.xMax, r.yMin))); b.Encapsulate(transform.TransformPoint(new Vector3(r.xMin, r.yMax))); b.Encapsulate(transform.TransformPoint(new Vector3(r.xMax, r.yMax)));
				return b;
			}
		}
		public bool OverlapPoint(Vector2 point) => ContainsLocal(transform.InverseTransformPoint(point));
		public bool IsTouching(Collider2D other) => Physics2D.Touching(this, other);
		internal override void OnAttached() => Physics2D.s_Colliders.Add(this);
		internal override void OnDetached() => Physics2D.s_Colliders.Remove(this);

		internal static bool RaySegments(IList<Vector2> poly, Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			t = float.MaxValue; normal = Vector2.zero;
			var d = b - a;
			for (int i = 0; i < poly.Count; i++)
			{
				Vector2 p = poly[i], q = poly[(i + 1) % poly.Count], e = q - p;
				float den = d.x * e.y - d.y * e.x;
				if (Math.Abs(den) < 1e-9f) continue;
				float s = ((p.x - a.x) * e.y - (p.y - a.y) * e.x) / den, u = ((p.x - a.x) * d.y - (p.y - a.y) * d.x) / den;
				if (s >= 0f && s <= 1f && u >= 0f && u <= 1f && s < t) { t = s; normal = new Vector2(e.y, -e.x).normalized; if (Vector2.Dot(normal, d) > 0f) normal = -normal; }
			}
			return t <= 1f;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		[Obsolete] public Vector2 center { get => offset; set => offset = value; }
		internal override Rect LocalRect => new Rect(offset - size / 2f, size);
		internal override bool ContainsLocal(Vector2 p) { var r = LocalRect; return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax; }
		internal override bool RayLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			var r = LocalRect;
			return RaySegments(new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMin), new Vector2(r.xMax, r.yMax), new Vector2(r.xMin, r.yMax) }, a, b, out t, out normal);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		[Obsolete] public Vector2 center { get => offset; set => offset = value; }
		internal override Rect LocalRect => new Rect(offset - new Vector2(radius, radius), new Vector2(radius * 2f, radius * 2f));
		/// <summary>
		/// The test runs in local space after the inverse transform, so a circle on a non-uniformly
		/// scaled object acts as an ellipse; Unity keeps it a circle whose radius is scaled by the
		/// larger axis.
		/// </summary>
		internal override bool ContainsLocal(Vector2 p) => (p - offset).sqrMagnitude <= radius * radius;
		internal override bool RayLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			t = 0f; normal = Vector2.zero;
			Vector2 d = b - a, f = a - offset;
			float A = Vector2.Dot(d, d), B = 2f * Vector2.Dot(f, d), C = Vector2.Dot(f, f) - radius * radius, disc = B * B - 4f * A * C;
			if (A < 1e-12f || disc < 0f) return false;
			t = (-B - (float)Math.Sqrt(disc)) / (2f * A);
			if (t < 0f || t > 1f) return false;
			normal = (a + d * t - offset).normalized;
			return true;
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = value ?? new Vector2[0]; }
		public int pathCount { get; set; } = 1;
		/// <summary>
		/// The index is ignored: every path reads and writes the one point array, and pathCount
		/// changes nothing, while Unity keeps pathCount separate paths.
		/// </summary>
		public Vector2[] GetPath(int index) => points;
		public void SetPath(int index, Vector2[] points) => this.points = points;
		public int GetTotalPointCount() => m_Points.Length;
		Vector2[] World() => Array.ConvertAll(m_Points, p => p + offset);
		internal override Rect LocalRect
		{
			get
			{
				if (m_Points.Length == 0) return new Rect(offset, Vector2.zero);
				Vector2 mn = m_Points[0], mx = m_Points[0];
				foreach (var p in m_Points) { mn = Vector2.Min(mn, p); mx = Vector2.Max(mx, p); }
				return Rect.MinMaxRect(mn.x + offset.x, mn.y + offset.y, mx.x + offset.x, mx.y + offset.y);
			}
		}
		internal override bool ContainsLocal(Vector2 p)
		{
			var v = World(); bool inside = false;
			for (int i = 0, j = v.Length - 1; i < v.Length; j = i++)
				if ((v[i].y > p.y) != (v[j].y > p.y) && p.x < (v[j].x - v[i].x) * (p.y - v[i].y) / (v[j].y - v[i].y) + v[i].x) inside = !inside;
			return inside;
		}
		internal override bool RayLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal) => RaySegments(World(), a, b, out t, out normal);
	}
}
