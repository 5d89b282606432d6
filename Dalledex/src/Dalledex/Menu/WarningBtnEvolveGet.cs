/*
 * Closes the "EvolveGetItemDialog" dialog when its yes button is pressed.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class WarningBtnEvolveGet : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			component.WarningDisp(false, "EvolveGetItemDialog");
		}
	}
}
