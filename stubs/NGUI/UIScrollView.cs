// Stands in for NGUI's UIScrollView: moves its panel's content and clip offset back to the start (no dragging here).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onStoppedMoving;

	protected UIPanel mPanel;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	internal bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	internal bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	// Bounds of the active widgets under this object, in this object's space (NGUIMath.CalculateRelativeWidgetBounds).
	Bounds bounds
	{
		get
		{
			bool any = false;
			Vector3 min = Vector3.zero, max = Vector3.zero;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
				foreach (Vector3 c in w.localCorners)
				{
					Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(c));
					if (!any) { min = max = p; any = true; }
					else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
				}
			}
			Bounds b = new Bounds(Vector3.zero, Vector3.zero);
			if (any) b.SetMinMax(min, max);
			return b;
		}
	}

	// As NGUI: x, y of 0..1 pick where the content sits in the clip region (0, 0 = top left).
	void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = mPanel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x), oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			transform.localPosition = pos;
		}
		if (canMoveHorizontally) clip.x = ox;
		if (canMoveVertically) clip.y = oy;
		Vector4 cr = mPanel.baseClipRegion;
		mPanel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	public void ResetPosition()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		SetDragAmount(0f, 0f, false);
		SetDragAmount(0f, 0f, true);
	}
}
