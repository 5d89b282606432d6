// Stands in for NGUI's UICenterOnChild: springs the scroll view above it so that a child sits at the panel's centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	const float springStrength = 8f;

	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (target == null || sv == null || sv.panel == null) return;
		Transform panelTrans = sv.panel.transform;
		Vector4 clip = sv.panel.finalClipRegion;
		Vector3 localOffset = panelTrans.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
		if (!sv.canMoveHorizontally) localOffset.x = 0f;
		if (!sv.canMoveVertically) localOffset.y = 0f;
		localOffset.z = 0f;
		SpringPanel.Begin(panelTrans.gameObject, panelTrans.localPosition - localOffset, springStrength);
	}
}
