using UnityEngine;

namespace Dalledex.Menu
{
    /// <summary>
    /// Keeps the page the slide buttons step from, and MonsterBoxData.IllustratedNowPage with it.
    /// </summary>
    public class IllustratedSlidBtnUpdate : MonoBehaviour
    {
        private const string PageName = "IllustratedPage";
        private MonsterBoxData _monsterData;

        /// <summary>
        /// Centred page; null means the first page, as after a rebuild.
        /// </summary>
        public GameObject CenterObj { get; set; }

        void Update()
        {
            if (CenterObj != null)
            {
                MonsterData().IllustratedNowPage = int.Parse(CenterObj.name.Substring(PageName.Length));
            }
        }

        /// <summary>
        /// The icon grid was rebuilt at its first page.
        /// </summary>
        public void SetPageInit()
        {
            CenterObj = null;
        }

        public void SetPageDataInit()
        {
            MonsterData().IllustratedNowPage = 0;
        }

        /// <summary>
        /// After a rebuild the pages are new objects and the view is back at the first page.
        /// </summary>
        public void SetPageData()
        {
            SetPageInit();
            SetPageDataInit();
        }

        private MonsterBoxData MonsterData()
        {
            if (_monsterData == null)
            {
                _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
            }
            return _monsterData;
        }
    }
}
