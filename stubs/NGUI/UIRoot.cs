// Stands in for NGUI's UIRoot: the UI's virtual screen height and its ratio to the real screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitHeight = true;

	// Flexible: the screen height within the minimum and maximum; constrained to fit the height: manualHeight
	// (ConstrainedOnMobiles counts as constrained: the game ships for phones).
	public int activeHeight
	{
		get
		{
			if (scalingStyle != Scaling.Flexible && fitHeight) return manualHeight;
			return Mathf.Clamp(Mathf.Max(2, Screen.height), minimumHeight, maximumHeight);
		}
	}

	public float pixelSizeAdjustment { get { return (float)activeHeight / Mathf.Max(2, Screen.height); } }
}
