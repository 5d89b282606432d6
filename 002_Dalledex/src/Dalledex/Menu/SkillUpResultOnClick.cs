using UnityEngine;

namespace Dalledex.Menu
{
	/// <summary>
	/// Leaves the result and returns to base selection with all picks and costs cleared.
	/// </summary>
	public class SkillUpResultOnClick : MonoBehaviour
	{
		private string _seButtonDecide = "se_button_decide";

		private void OnClick()
		{
			SceneMonsterBox component = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
			component.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.SKILLUP_BASESEL;
			MonsterBoxData component2 = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			component2.SortPlace = MonsterBoxData.SortPlaceMode.SkillUpBase;
			// Dummy selections are cleared too, so the next base selection starts empty.
			component2.SelectMonster = null;
			component2.SelectMonsters.Clear();
			component2.SelectNumObj.Clear();
			component2.SelectMonstersDummy.Clear();
			component2.NeedCoinNum = 0L;
			component2.MonsterBaseIconResetFlag = true;
			component2.PartyMemberUpdateFlag = true;
			component2.SortUpdateFlag = true;
			component2.SortMonsters();
			// The details object is destroyed immediately and the reference dropped so it is not
			// reused.
			if ((Object)component2.DetaileMonsterObj != (Object)null)
			{
				Object.DestroyImmediate((Object)component2.DetaileMonsterObj, true);
				component2.DetaileMonsterObj = null;
			}
			Director.SoundManager.Play(_seButtonDecide, 1f);
		}
	}
}
