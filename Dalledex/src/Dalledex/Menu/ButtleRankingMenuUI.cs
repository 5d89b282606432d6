/*
 * Adjusts the ranking scroll view's clip region once at start so that its bottom edge reaches the
 * bottom of the screen. It finds the clip region's bottom edge in the panel's local space and
 * projects it to screen space through the camera named "Camera". If that edge sits above the
 * screen bottom, the region is lowered and made taller.
 */
using UnityEngine;

namespace Dalledex.Menu {
    public class ButtleRankingMenuUI : MonoBehaviour {
        void Awake() {
        }

        void Start() {
            Camera cam = GameObject.Find("Camera").GetComponent<Camera>();

            GameObject rankingScrollView = GameObject.Find("RankingScrollView").gameObject;
            UIPanel rankingPanel = rankingScrollView.GetComponent<UIPanel>();
            Vector4 rankingRegion = rankingPanel.baseClipRegion;
            Vector3 underPos = rankingScrollView.transform.localPosition;
            // The bottom edge of the clip region is its centre y plus the clip offset minus half
            // the height. The code keeps that sum's sign by negating the grouped expression.
            underPos.y = -(rankingRegion.w / 2 - rankingRegion.y - rankingPanel.clipOffset.y);
            Vector3 underScreenPos = cam.WorldToScreenPoint(rankingScrollView.transform.TransformPoint(underPos));
            GameHelper.Log("underPos : " + underScreenPos);

            // When the edge is above the screen bottom, the centre moves down by a quarter of the
            // gap and the height grows by half of it. For a gap of 80, y drops by 20 and w grows
            // by 40, so the bottom edge drops by 40.
            if (underScreenPos.y > 0) {
                rankingRegion.y -= underScreenPos.y / 4;
                rankingRegion.w += underScreenPos.y / 2;
                rankingPanel.baseClipRegion = rankingRegion;
                GameHelper.Log("resize RankingScrollView : " + rankingRegion);
            }

        }

        // Update is called once per frame
        void Update() {

        }


    }
}
