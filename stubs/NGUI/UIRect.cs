// Stands in for NGUI's UIRect: the base of widgets and panels (alpha, anchors, SetRect).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
	public virtual float finalAlpha
	{
		get
		{
			Transform p = transform.parent;
			UIRect parent = p != null ? NGUITools.FindInParents<UIRect>(p.gameObject) : null;
			return parent != null ? parent.finalAlpha * alpha : alpha;
		}
	}

	public abstract void SetRect(float x, float y, float width, float height);

	public void Update() { }
}
