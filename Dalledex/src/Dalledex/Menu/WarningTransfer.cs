/*
 * Yes on the WarningTransfer popup closes it through SceneTitleMenu.WarningDisp and then requests
 * root_id 7.
 */
using UnityEngine;
namespace Dalledex.Menu
{
    public class WarningTransfer : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneTitleMenu sceneTitle = GameObject.Find("TitleMenu").GetComponent<SceneTitleMenu>();
            sceneTitle.WarningDisp(false, "WarningTransfer", string.Empty);
            sceneTitle.root_id = 7;
        }
    }
}
