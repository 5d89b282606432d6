/*
 * Confirms or cancels a power-up that the rare warning has flagged; a confirm starts the server
 * strengthen request.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class WarningBtnPowerUpRare : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			MonsterBoxData component2 = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			component.WarningDisp(false, "WarningPowerUpRare");
			// The result flag is raised before the server call, and root_id switches to the
			// power-up result route.
			component2.PowerUpResultFlag = true;
			component2.OnServerStrengthenMonster_();
			component.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.POWERUP_DIRECT;
		}

		public void OnNoClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			component.WarningDisp(false, "WarningPowerUpRare");
		}
	}
}
