/*
 * Closes the "WarningRecommend" dialog that SkillUpRecSelect opens when it finds nothing to add.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class WarningBtnRecommend : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			component.WarningDisp(false, "WarningRecommend");
		}
	}
}
