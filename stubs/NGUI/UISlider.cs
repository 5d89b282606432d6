// Stands in for NGUI's UISlider (a UIProgressBar): a 0..1 value with steps, shown on its foreground, with onChange EventDelegates.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	public UIWidget foregroundWidget;
	public Transform thumb;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			float before = this.value;
			mValue = val;
			if (before == this.value) return;
			ForceUpdate();
			if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}

	public void ForceUpdate()
	{
		UISprite sp = foregroundWidget as UISprite;
		if (sp != null && sp.type == UISprite.Type.Filled) sp.fillAmount = value;
	}
}
