using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Confirmation popup for a premium draw (gem or ticket): on Yes the draw page is asked for and
	/// the server draws; sibling of WarningBtnLimitRenrarexConf.
	/// </summary>
	public class WarningBtnRenrarexConf : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			RenrarexData component2 = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			component.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_DIRECT;
			component2.IconUpdateFlag = true;
			component.WarningDisp(false, "WarningRenrarexConfirm");
			component2.OnServerDrawPremiumRenrarex_();
		}

		public void OnNoClick()
		{
			GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>().WarningDisp(false, "WarningRenrarexConfirm");
		}
	}
}
