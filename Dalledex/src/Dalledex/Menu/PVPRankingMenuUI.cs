/*
 * Grows the ranking scroll view's clip region once at start so it reaches further down when the
 * clip's lower edge lands above the screen bottom, using that edge's screen y as the gap.
 */
using UnityEngine;
using Dalledex.Menu;

namespace Dalledex.Menu
{
	public class PVPRankingMenuUI : MonoBehaviour
	{
		#region MonoBehaviour Event
		private void Awake()
		{
		}

		void Start ()
		{
			Camera camera = GameObject.Find("Camera").GetComponent<Camera>();
			GameObject gob = GameObject.Find("RankingScrollView").gameObject;
			UIPanel scrollPanel	= gob.GetComponent<UIPanel>();
			Vector4 baseClip = scrollPanel.baseClipRegion;
			Vector3 underPos = gob.transform.localPosition;
			underPos.y = -((baseClip.w / 2f) - baseClip.y - scrollPanel.clipOffset.y);
			Vector3 viewUnderPos = camera.WorldToScreenPoint(gob.transform.TransformPoint(underPos));
			GameHelper.Log("underPos : " + viewUnderPos);
			if(viewUnderPos.y > 0)
			{
				// The top edge stays where it was: the centre drops by gap / 4 while the height
				// grows by gap / 2.
				baseClip.y -= viewUnderPos.y / 4f;
				baseClip.w += viewUnderPos.y / 2f;
				scrollPanel.baseClipRegion = baseClip;
				GameHelper.Log("resize RankingScrollView : " + baseClip);
			}
		}

		void Update ()
		{
		}
		#endregion
	}
}
