/*
 * Handles a click on the evolve result screen. It switches the monster box back to base selection
 * and clears the chosen monster. It then raises the flags that make the other menu components
 * re-sort and rebuild, sorts at once, removes any open detail object and plays the decide sound.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class EvolveResultOnClick : MonoBehaviour
	{
		string _seButtonDecide = "se_button_decide";

		void OnClick()
		{
			SceneMonsterBox scene = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();

			scene.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.EVOLVE_BASESEL;

			MonsterBoxData monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

			monsterData.SortPlace = MonsterBoxData.SortPlaceMode.EvolveBase;
			monsterData.SelectMonster = null;
			monsterData.SortUpdateFlag = true;
			// Setting both this flag and MonsterBaseIconResetFlag is what makes
			// EvolveSelIconCreate destroy and rebuild its grid on its next Update.
			monsterData.PartyMemberUpdateFlag = true;
			monsterData.MonsterBaseIconResetFlag = true;

			monsterData.SortMonsters();

			if(monsterData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate(monsterData.DetaileMonsterObj, true);
				monsterData.DetaileMonsterObj = null;
			}

			Director.SoundManager.Play(_seButtonDecide, 1.0f);
		}
	}
}
