/*
 * Returns from the skill-up result to base selection, clearing all selection and cost state.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class SkillUpResultOnClick : MonoBehaviour
	{
		private string _seButtonDecide = "se_button_decide";

		private void OnClick()
		{
			SceneMonsterBox monsterBox = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			monsterBox.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_BASESEL;
			MonsterBoxData monsterBoxData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			monsterBoxData.SortPlace = MonsterBoxData.SortPlaceMode.SkillUpBase;
			monsterBoxData.SelectMonster = null;
			monsterBoxData.SelectMonsters.Clear();
			monsterBoxData.SelectNumObj.Clear();
			monsterBoxData.SelectMonstersDummy.Clear();
			monsterBoxData.NeedCoinNum = 0L;
			monsterBoxData.MonsterBaseIconResetFlag = true;
			monsterBoxData.PartyMemberUpdateFlag = true;
			monsterBoxData.SortUpdateFlag = true;
			// The sort runs after SortPlace and the update flags are set, so it sorts for base
			// selection.
			monsterBoxData.SortMonsters();
			if (monsterBoxData.DetaileMonsterObj != null)
			{
				// The detail object is destroyed immediately, with asset destruction allowed, and
				// the reference is cleared so a later check sees null.
				Object.DestroyImmediate(monsterBoxData.DetaileMonsterObj, true);
				monsterBoxData.DetaileMonsterObj = null;
			}
			Director.SoundManager.Play(_seButtonDecide, 1f);
		}
	}
}
