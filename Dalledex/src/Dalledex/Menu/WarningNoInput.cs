/*
 * Closes the WarningNoInput popup through SceneTitleMenu.WarningDisp when its Yes button is
 * clicked.
 */
using UnityEngine;
namespace Dalledex.Menu
{
    public class WarningNoInput : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneTitleMenu sceneTitle = GameObject.Find("TitleMenu").GetComponent<SceneTitleMenu>();
            sceneTitle.WarningDisp(false, "WarningNoInput", string.Empty);
        }

    }
}
