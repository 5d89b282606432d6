// Stands in for the Unity engine: UnityEngine.Camera (state, and plain orthographic screen/world maths; nothing is rendered).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static readonly List<Camera> s_All = new List<Camera>();
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		public float pixelWidth => pixelRect.width;
		public float pixelHeight => pixelRect.height;
		public float aspect => pixelRect.height == 0f ? 1f : pixelRect.width / pixelRect.height;
		public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;

		// The camera tagged "MainCamera"; a built scene has no tags, so the first enabled camera stands for it.
		public static Camera main { get { foreach (var c in s_All) if (c.isActiveAndEnabled && c.tag == "MainCamera") return c; foreach (var c in s_All) if (c.isActiveAndEnabled) return c; return null; } }
		/// <summary>
		/// Always null here; Unity sets it only while a camera renders.
		/// </summary>
		public static Camera current => null;
		internal override void OnAttached() => s_All.Add(this);
		internal override void OnDetached() => s_All.Remove(this);

		// Screen point (pixels, origin bottom-left; z = distance from the camera) <-> world point, orthographic.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position); var r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var r = pixelRect;
			return ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z));
		}
		/// <summary>
		/// The orthographic flag and fieldOfView are never read, so a perspective camera maps
		/// points as if orthographic, unlike Unity.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var p = transform.InverseTransformPoint(position);
			float h = orthographicSize, w = h * aspect;
			return new Vector3((p.x / w + 1f) / 2f, (p.y / h + 1f) / 2f, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = h * aspect;
			return transform.TransformPoint(new Vector3((position.x * 2f - 1f) * w, (position.y * 2f - 1f) * h, position.z));
		}
		public Vector3 ScreenToViewportPoint(Vector3 position) { var r = pixelRect; return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z); }
		public Vector3 ViewportToScreenPoint(Vector3 position) { var r = pixelRect; return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z); }
		/// <summary>
		/// Does nothing here; Unity renders the camera's view.
		/// </summary>
		public void Render() { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
}
