using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Confirmation popup for a gear exchange (the line-up item GemChangeBtnClick chose): on Yes the
	/// server exchanges it; sibling of WarningBtnLimitRenrarexConf.
	/// </summary>
	public class WarningBtnGearChangeConf : MonoBehaviour
	{
		public void OnYesClick()
		{
			GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>().WarningDisp(false, "WarningGearChangeConfirm");
			GameObject.Find("RenrarexData").GetComponent<RenrarexData>().OnServerGearChange();
		}

		public void OnNoClick()
		{
			GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>().WarningDisp(false, "WarningGearChangeConfirm");
		}
	}
}
