using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Confirmation popup for a draw paid with raid points, PvP medals or special tickets: on Yes the
	/// draw page is asked for and the server draws the open tab's draw; sibling of WarningBtnRenrarexConf.
	/// </summary>
	public class WarningBtnEventRenrarexConf : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			RenrarexData component2 = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			component.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_DIRECT;
			component2.IconUpdateFlag = true;
			component.WarningDisp(false, "WarningEventRenrarexConfirm");
			switch (component2.UnderBtnId)
			{
			case RenrarexData.UnderBtnIdType.Raid:
				component2.OnServerDrawRaidRenrarex();
				break;
			case RenrarexData.UnderBtnIdType.Pvp:
				component2.OnServerDrawPvpRenrarex();
				break;
			default:
				component2.OnServerDrawSpRenrarex();
				break;
			}
		}

		public void OnNoClick()
		{
			GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>().WarningDisp(false, "WarningEventRenrarexConfirm");
		}
	}
}
