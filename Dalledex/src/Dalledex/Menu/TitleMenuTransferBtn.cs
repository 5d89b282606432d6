/*
 * On click, plays _seName, refills the title idle countdown to 30 and requests root_id 3 from
 * SceneTitleMenu.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class TitleMenuTransferBtn : MonoBehaviour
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
            // Without this reset the TitleTimer on TouchScreenFont could reach zero and write
            // root_id 4 over this request.
            countTimer.sec = 30;
            SceneTitleMenu sceneTitle = GameObject.Find("TitleMenu").GetComponent<SceneTitleMenu>();
            sceneTitle.root_id = 3;
        }
    }
}
