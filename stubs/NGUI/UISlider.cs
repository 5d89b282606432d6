// Stands in for NGUI's UISlider: keeps a value between 0 and 1 (nothing is drawn).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] protected float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
