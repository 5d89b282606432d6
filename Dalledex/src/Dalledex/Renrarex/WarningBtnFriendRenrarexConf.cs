using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Confirmation popup for a friend-point draw: on Yes the draw page is asked for and
	/// the server draws; sibling of WarningBtnLimitRenrarexConf.
	/// </summary>
	public class WarningBtnFriendRenrarexConf : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			RenrarexData component2 = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			component.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_DIRECT;
			component2.IconUpdateFlag = true;
			component.WarningDisp(false, "WarningFriendRenrarexConfirm");
			component2.OnServerDrawFriendRenrarex_();
		}

		public void OnNoClick()
		{
			GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>().WarningDisp(false, "WarningFriendRenrarexConfirm");
		}
	}
}
