/*
 * Yes handler for the foreign tutorial warning: it closes that warning and then shows the details
 * tutorial warning.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    public class WarningBtnForegnTutorial : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
            sortie.WarningDisp(false, "WarningForeignTutorial");
            sortie.WarningDisp(true, "WarningDetailsTutorial");
        }
    }
}
