/*
 * Closes the "WarningNoMonster" dialog when its yes button is pressed.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class WarningBtnNoMonster : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			component.WarningDisp(false, "WarningNoMonster");
		}
	}
}
