// Stands in for NGUI's SpringPanel: springs a scroll view's panel to a target position over the frames.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	Vector3 mTarget = Vector3.zero;
	float mStrength = 10f;
	UIPanel mPanel;

	void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, mTarget, SpringLerp(mStrength, RealTime.deltaTime));
		if ((after - mTarget).sqrMagnitude < 0.01f) { after = mTarget; enabled = false; }
		transform.localPosition = after;
		if (mPanel != null)
		{
			Vector2 cr = mPanel.clipOffset;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			mPanel.clipOffset = cr;
		}
	}

	// NGUIMath.SpringLerp: the share of the way covered in deltaTime, stepped per millisecond.
	static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = 0.001f * strength, cumulative = 0f;
		for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, step);
		return cumulative;
	}

	internal static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.enabled = true;
		return sp;
	}
}
