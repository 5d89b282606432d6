// Stands in for NGUI's UIDragScrollView: a press and drag on this object move the scroll view it names.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }

	void OnPress(bool pressed) { if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Press(pressed); }

	void OnDrag(Vector2 delta) { if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Drag(); }
}
