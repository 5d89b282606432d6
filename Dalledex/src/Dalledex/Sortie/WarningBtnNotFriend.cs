/*
 * Yes handler for the not-friend warning. It closes the warning and sets SceneSortieMenu's route
 * to CHANGE_SCENE. The target scene is "RaidMenu" when that was the previous scene, and
 * "QuestMenu" in every other case.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    public class WarningBtnNotFriend : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
            sortie.WarningDisp(false, "WarningNotFriend");
            sortie.root_id = SceneSortieMenu.SORTIE_ROOT_ID.CHANGE_SCENE;
            if (Director.PrevScene == "RaidMenu")
            {
                sortie.ChangeSceneName = "RaidMenu";
            }
            else
            {
                sortie.ChangeSceneName = "QuestMenu";
            }

        }


    }
}
