using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Confirmation popup for a gem exchange (the line-up item GemChangeBtnClick chose): on Yes the
	/// server exchanges it; sibling of WarningBtnLimitRenrarexConf.
	/// </summary>
	public class WarningBtnGemChangeConf : MonoBehaviour
	{
		public void OnYesClick()
		{
			GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>().WarningDisp(false, "WarningGemChangeConfirm");
			GameObject.Find("RenrarexData").GetComponent<RenrarexData>().OnServerGemChange();
		}

		public void OnNoClick()
		{
			GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>().WarningDisp(false, "WarningGemChangeConfirm");
		}
	}
}
