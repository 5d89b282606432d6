// Stands in for NGUI's UIScrollView: moves its panel's content and clip offset back to the start, or with a drag (no momentum after the release).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onStoppedMoving;

	protected UIPanel mPanel;
	Vector2 mLastPos;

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

	// The content moves by v (this object's space), the clip region the other way: the view stays, the content slides.
	void MoveRelative(Vector3 v)
	{
		transform.localPosition += v;
		Vector2 co = panel.clipOffset;
		co.x -= v.x;
		co.y -= v.y;
		panel.clipOffset = co;
	}

	// As NGUIMath.ConstrainRect: the move that brings the content's bounds over the clip region (content larger than the
	// region may lie anywhere over it).
	Vector3 ConstrainOffset(Bounds b)
	{
		Vector4 cr = panel.finalClipRegion;
		Vector2 minArea = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f), maxArea = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		float dx = b.size.x - cr.z, dy = b.size.y - cr.w;
		if (dx > 0f) { minArea.x -= dx; maxArea.x += dx; }
		if (dy > 0f) { minArea.y -= dy; maxArea.y += dy; }
		Vector3 offset = Vector3.zero;
		if (b.min.x < minArea.x) offset.x += minArea.x - b.min.x;
		if (b.max.x > maxArea.x) offset.x -= b.max.x - maxArea.x;
		if (b.min.y < minArea.y) offset.y += minArea.y - b.min.y;
		if (b.max.y > maxArea.y) offset.y -= b.max.y - maxArea.y;
		return offset;
	}

	// A press stops the spring; the release springs the content back within the panel when it was dragged past its end.
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy || panel == null) return;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (pressed)
		{
			if (sp != null) sp.enabled = false;
			if (UICamera.currentTouch != null) mLastPos = UICamera.currentTouch.pos;
			return;
		}
		Vector3 constraint = ConstrainOffset(bounds);
		if (!canMoveHorizontally) constraint.x = 0f;
		if (!canMoveVertically) constraint.y = 0f;
		if (constraint.sqrMagnitude > 0.1f)
		{
			Vector3 pos = transform.localPosition + constraint;
			SpringPanel.Begin(gameObject, new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z), 8f);
		}
		if (onStoppedMoving != null) onStoppedMoving();
	}

	// The touch's move since the press or the last drag, in this scroll view's directions (a screen pixel is a UI unit
	// times the root's pixel size adjustment).
	public void Drag()
	{
		if (!enabled || !gameObject.activeInHierarchy || panel == null || UICamera.currentTouch == null) return;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		Vector3 offset = (UICamera.currentTouch.pos - mLastPos) * (root != null ? root.pixelSizeAdjustment : 1f);
		mLastPos = UICamera.currentTouch.pos;
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		MoveRelative(offset);
	}

	public void ResetPosition()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		SetDragAmount(0f, 0f, false);
		SetDragAmount(0f, 0f, true);
	}
}
