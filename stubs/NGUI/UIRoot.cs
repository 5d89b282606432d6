// Stands in for NGUI's UIRoot: the UI's virtual screen height and its ratio to the real screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth = false;
	public bool fitHeight = true;

	// The game ships for phones, so ConstrainedOnMobiles is constrained here.
	Scaling activeScaling { get { return scalingStyle == Scaling.Flexible ? Scaling.Flexible : Scaling.Constrained; } }

	public int activeHeight
	{
		get
		{
			float sw = Mathf.Max(2, Screen.width), sh = Mathf.Max(2, Screen.height), aspect = sw / sh;
			if (activeScaling == Scaling.Flexible)
			{
				if (sh < minimumHeight) sh = minimumHeight;
				else if (sh > maximumHeight) sh = maximumHeight;
				return Mathf.RoundToInt(sh);
			}
			float initialAspect = (float)manualWidth / manualHeight;
			if (fitHeight && !fitWidth) return manualHeight;
			if (fitWidth && !fitHeight) return Mathf.RoundToInt(manualWidth / aspect);
			if (fitWidth) return initialAspect > aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
			return initialAspect < aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
		}
	}

	public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (activeScaling == Scaling.Constrained) return (float)activeHeight / height;
		if (height < minimumHeight) return (float)minimumHeight / height;
		if (height > maximumHeight) return (float)maximumHeight / height;
		return 1f;
	}
}
