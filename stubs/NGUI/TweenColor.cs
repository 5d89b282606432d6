// Stands in for NGUI's TweenColor: tweens the colour of the widget on the same object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	bool mCached = false;

	/// <summary>
	/// Only a UIWidget is tinted here. NGUI's TweenColor also drives a Light, a SpriteRenderer or a
	/// renderer's material.
	/// </summary>
	void Cache() { mCached = true; mWidget = GetComponent<UIWidget>(); }

	public Color value
	{
		get { if (!mCached) Cache(); return mWidget != null ? mWidget.color : Color.black; }
		set { if (!mCached) Cache(); if (mWidget != null) mWidget.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
