/*
 * Lengthens the ranking scroll view's clip region when its bottom edge, projected to screen space,
 * lands above the bottom of the screen.
 */
using UnityEngine;
namespace Dalledex.Menu {
	public class RaidRankingMenuUI : MonoBehaviour
	{
	    void Awake()
		{
		}

	    void Start()
		{
			// Cameraを取得
			Camera UICamera = GameObject.Find("Camera").GetComponent<Camera>();

			// 座標取得
			GameObject scrollView = GameObject.Find("RankingScrollView").gameObject;
			UIPanel wkUiPanel = scrollView.GetComponent<UIPanel>();
			Vector4 viewRange = wkUiPanel.baseClipRegion;
			Vector3 localPos = scrollView.transform.localPosition;
			localPos.y = -((viewRange.w / 2.0f) - viewRange.y - wkUiPanel.clipOffset.y);
			Vector3 underPos = UICamera.WorldToScreenPoint(scrollView.transform.TransformPoint(localPos));
			GameHelper.Log("underPos : " + underPos);

			// Growing the height by half the gap and lowering the centre by a quarter keeps the
			// top edge fixed, e.g. a gap of 80 adds 40 to w and subtracts 20 from y; the
			// screen-pixel gap is used directly as panel units.
			if(underPos.y > 0.0f)
			{
				viewRange.y -= underPos.y / 4.0f;
				viewRange.w += underPos.y / 2.0f;

				wkUiPanel.baseClipRegion = viewRange;
				GameHelper.Log("resize RankingScrollView : " + viewRange);
			}
		}

	    void Update()
		{
		}
	}
}
