// Stands in for NGUI's UISlider: keeps a value between 0 and 1 (nothing is drawn); a changed value runs onChange.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public System.Collections.Generic.List<EventDelegate> onChange = new System.Collections.Generic.List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (mValue == clamped) return;
			mValue = clamped;
			EventDelegate.Execute(onChange);
		}
	}
}
