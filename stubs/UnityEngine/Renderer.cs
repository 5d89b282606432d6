// Stands in for the Unity engine: Renderer, SpriteRenderer, MeshRenderer, MeshFilter (state only; nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		/// <summary>
		/// Unity needs a camera to render it; here being enabled on an active object is enough.
		/// </summary>
		public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = new[] { value }; }
		public Material[] sharedMaterials { get => m_Materials; set => m_Materials = value ?? new Material[0]; }
		public Material material
		{
			// Unity returns a copy made for this renderer; this gives the shared material itself.
			get { if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) }; return m_Materials[0]; }
			set => sharedMaterial = value;
		}
		public Material[] materials { get => m_Materials; set => m_Materials = value ?? new Material[0]; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				var b = sprite.bounds; var s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z))));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component { }
}
