/*
 * On click, plays _seName, refills the title idle countdown to 30 and requests root_id 8 from
 * SceneTitleMenu.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class TitleMovieBtn : MonoBehaviour
    {
        TitleMenuData _titlemenuData;
        [SerializeField]
        string _seName;
        void Start()
        {
            _titlemenuData = GameObject.Find("TitleMenuData").GetComponent<TitleMenuData>();
        }

        void Update()
        {
        }

        public void OnBtnClick()
        {
            _titlemenuData.SePlay(_seName);
            TitleTimer countTimer = GameObject.Find("TouchScreenFont").GetComponent<TitleTimer>();
            // Same reset as the transfer button, so the idle timer does not fire right after the
            // click.
            countTimer.sec = 30;
            SceneTitleMenu sceneTitle = GameObject.Find("TitleMenu").GetComponent<SceneTitleMenu>();
            sceneTitle.root_id = 8;
        }
    }
}
