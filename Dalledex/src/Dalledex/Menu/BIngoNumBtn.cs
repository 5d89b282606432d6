/*
 * Handles a press on one numbered bingo cell. A scale tween plays, and when it finishes the mask
 * is hidden, a sound plays and the plate's BingoBtnControl is told to show this cell.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    /// <summary>
    /// Bingoボタン共通
    /// </summary>
    public class BIngoNumBtn : MonoBehaviour
    {
        [SerializeField]
        private string _seName;

        /// <summary>
        /// Cell number handed to BingoBtnControl.TouchControl, which maps 1 to 9 to a select mark
        /// and a mission.
        /// </summary>
        public int id;

        private BingoMenuData _bingomenuData;

        // Use this for initialization
        void Start()
        {
            _bingomenuData = GameObject.Find(@"BingoMenuData").GetComponent<BingoMenuData>();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void OnSelectBtnAnim()
        {
            TweenScale tweenScale = _bingomenuData.SetBtnClickAnime(gameObject);
            tweenScale.ResetToBeginning();
            tweenScale.Play();

            // The selection is applied only when the tween finishes, not at the press itself.
            EventDelegate.Add(tweenScale.onFinished, OnSelectBtn);
        }

        public void OnSelectBtn()
        {
            _bingomenuData.SetMaskDisp(false);
            _bingomenuData.SePlay(_seName);

            GameObject _gameObjct;
            _gameObjct = GameObject.Find("BingoMenuDetail").gameObject;
            var _bingoCtl = _gameObjct.transform.Find("BingoPlate").GetComponent<BingoBtnControl>();

            _bingoCtl.TouchControl(id);
        }
    }
}
