/*
 * On click, plays _seName through TitleMenuData, which is found in Start, and requests root_id 6
 * from the SceneTitleMenu on the TitleMenu object.
 */
using UnityEngine;
namespace Dalledex.Menu
{
    public class TitleMenuStartBtn : MonoBehaviour
    {
        TitleMenuData _titlemenuData;
        [SerializeField]
        string _seName;
        void Start()
        {
            _titlemenuData = GameObject.Find("TitleMenuData").GetComponent<TitleMenuData>();
        }

        public void OnHomeBtnClick()
        {
            _titlemenuData.SePlay(_seName);
            SceneTitleMenu sceneTitle = GameObject.Find("TitleMenu").GetComponent<SceneTitleMenu>();
            sceneTitle.root_id = 6;
        }
    }
}
