/*
 * Stretches the clip region of the in-game friend list scroll view at start when the bottom edge
 * of its clip region does not reach the bottom of the screen.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class FriendMenuUI : MonoBehaviour {

		// Use this for initialization
		void Awake () {

		}

		// Use this for initialization
		void Start () {
		
			Camera cam = GameObject.Find("Camera").GetComponent<Camera>();

			GameObject scrollViewObj = GameObject.Find("FriendListInGameScrollView").gameObject;
			
			UIPanel panel = scrollViewObj.GetComponent<UIPanel>();

			Vector4 cr = panel.baseClipRegion;

			Vector3 offsetLocalPos = scrollViewObj.transform.localPosition;
			
			// The y value becomes the bottom edge of the clip region: its centre minus half its
			// height, shifted by the panel's clip offset.
			offsetLocalPos.y = -(cr.w * 0.5f - cr.y - panel.clipOffset.y);
			
			Vector3 underPos = cam.WorldToScreenPoint(scrollViewObj.transform.TransformPoint(offsetLocalPos));
			
			GameHelper.Log("underPos : " + underPos);
			
			
			// With underPos.y at 40, height grows by 20 and the centre drops by 10. The bottom
			// edge moves down 20 while the top edge stays put.
			if (underPos.y > 0)
			{
				
				cr.y -= underPos.y / 4;
				
				cr.w += underPos.y / 2;
				
				panel.baseClipRegion = cr;
				GameHelper.Log("resize FriendListInGameScrollView : " + cr);
				
			}

		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
