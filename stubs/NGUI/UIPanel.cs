// Stands in for NGUI's UIPanel: alpha, depth and the clipping region of a group of widgets (nothing is drawn).
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	/// <summary>
	/// This is always the clip height. NGUI returns the view height, which is the screen's height
	/// when the panel does not clip.
	/// </summary>
	public float height { get { return mClipRange.w; } }
	internal Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	public override void SetRect(float x, float y, float width, float height)
	{
		int finalWidth = Mathf.Max(2, (Mathf.FloorToInt(width + 0.5f) >> 1) << 1);
		int finalHeight = Mathf.Max(2, (Mathf.FloorToInt(height + 0.5f) >> 1) << 1);
		baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), finalWidth, finalHeight);
	}
}
