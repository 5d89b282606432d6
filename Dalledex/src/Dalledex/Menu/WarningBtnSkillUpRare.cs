/*
 * Confirms or cancels a skill-up that the rare warning has flagged; a confirm starts the server
 * skill-up request.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class WarningBtnSkillUpRare : MonoBehaviour
	{
		public void OnYesClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			MonsterBoxData component2 = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			component.WarningDisp(false, "WarningSkillUpRare");
			// Unlike the power-up confirm, the server call comes before the result flag. root_id
			// then moves to the skill-up result route.
			component2.OnServerSkillUpMonster_();
			component2.PowerUpResultFlag = true;
			component.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_DIRECT;
		}

		public void OnNoClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			component.WarningDisp(false, "WarningSkillUpRare");
		}
	}
}
