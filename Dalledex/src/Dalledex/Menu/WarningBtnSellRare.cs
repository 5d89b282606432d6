/*
 * A yes answer to the rare sell warning closes it, raises RareIconUpdateFlag and opens the normal
 * sell warning, so a rare sale needs two confirmations.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class WarningBtnSellRare : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			MonsterBoxData component2 = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			component.WarningDisp(false, "WarningSellRare");
			component2.RareIconUpdateFlag = true;
			component.WarningDisp(true, "WarningSell");
		}

		public void OnNoClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			component.WarningDisp(false, "WarningSellRare");
		}
	}
}
