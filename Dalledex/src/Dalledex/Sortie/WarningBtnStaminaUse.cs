/*
 * Handles the confirmation for using a stamina item. Yes closes the warning first and then asks
 * SortieData to send the item-use request to the server. No only closes the warning, with no
 * server call.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    public class WarningBtnStaminaUse : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
            sortie.WarningDisp(false, "WarningStaminaUse");

            SortieData sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
            sortieData.OnServerUseStaminaItem();
        }

        public void OnNoClick()
        {
            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
            sortie.WarningDisp(false, "WarningStaminaUse");
        }

    }
}
