// Stands in for NGUI's UIRect: the base of widgets and panels (alpha, bottom anchor offset, SetRect).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute = 0;
	}

	public AnchorPoint bottomAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }
	public abstract void SetRect(float x, float y, float width, float height);

	public void Update() { }
}
