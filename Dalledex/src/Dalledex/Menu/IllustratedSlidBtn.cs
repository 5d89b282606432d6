/*
 * Steps the centered page of the illustrated grid one page left or right when CenterOn is invoked.
 * It starts from the page stored in IllustratedSlidBtnUpdate.CenterObj, or from "IllustratedPage0"
 * if none is stored, and follows that page's LeftId or RightId as set by IllustratedIconCreate. It
 * then stores the new page back into CenterObj, plays _seName through MonsterBoxData and lets
 * UICenterOnChild center it.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class IllustratedSlidBtn : MonoBehaviour
    {
        UICenterOnChild _center;
        GameObject _centerChild;
        /// <summary>
        /// When true, a press steps to LeftId; when false, it steps to RightId.
        /// </summary>
        public bool _leftFlag = true;
        private MonsterBoxData _monsterData;
        [SerializeField]
        private string _seName;
        [SerializeField]
        private GameObject _slidBtn;
        // Use this for initialization
        void Start()
        {
            _centerChild = GameObject.Find("IllustratedScrollGrid");
            _center = _centerChild.GetComponent<UICenterOnChild>();
            // モンスターデータ取得
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
        }

        public void CenterOn()
        {
            // 重心にあるオブジェクトを取得
            GameObject obj = _slidBtn.GetComponent<IllustratedSlidBtnUpdate>().CenterObj;
            if(obj == null)
            {
                // With no page stored yet, the first page is used as the current one.
                obj = _centerChild.transform.FindChild("IllustratedPage0").gameObject;
            }
            if (obj != null)
            {
                // 前後の位置について情報を取得
                IllustratedSlidParam target = obj.GetComponent<IllustratedSlidParam>();
                if (target != null)
                {
                    if (_leftFlag)
                    {
                        // A null id means the current page is an end page, so the press does
                        // nothing and no sound plays.
                        if (target.LeftId != null)
                        {
                            GameObject objBuf = _centerChild.transform.FindChild(target.LeftId).gameObject;
                            // CenterObj is updated before centering, so the next press starts from
                            // the new page.
                            _slidBtn.GetComponent<IllustratedSlidBtnUpdate>().CenterObj = objBuf;
                            target = objBuf.GetComponent<IllustratedSlidParam>();
                            _monsterData.SePlay(_seName);
                            _center.CenterOn(objBuf.transform);
                        }
                    }
                    else
                    {
                        if (target.RightId != null)
                        {
                            GameObject objBuf = _centerChild.transform.FindChild(target.RightId).gameObject;
                            _slidBtn.GetComponent<IllustratedSlidBtnUpdate>().CenterObj = objBuf;
                            target = objBuf.GetComponent<IllustratedSlidParam>();
                            _monsterData.SePlay(_seName);
                            _center.CenterOn(objBuf.transform);
                        }
                    }
                }
            }
        }
    }
}
