/*
 * Handles the stamina warning. Yes closes the warning and switches SceneSortieMenu's route to
 * Shop. No only closes the warning and leaves the route unchanged.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    public class WarningBtnStamina : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
            sortie.WarningDisp(false, "WarningStamina");
            sortie.root_id = SceneSortieMenu.SORTIE_ROOT_ID.Shop;
        }

        public void OnNoClick()
        {
            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
            sortie.WarningDisp(false, "WarningStamina");
        }

    }
}
