/*
 * Handles a button that, after its click tween, centres a UICenterOnChild on a target object. Both
 * objects are named in the inspector and resolved once in Start. A tap counts only when the
 * centring panel's parent x position lies strictly inside half the screen width on either side of
 * zero.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    /// <summary>
    /// ゲームヘンショウボタン
    /// </summary>
    public class SortiePartyBtn : MonoBehaviour
    {
        /// <summary>
        /// Object name of the child to centre on, looked up in Start.
        /// </summary>
        public string targetCenterName;
        /// <summary>
        /// Object name holding the UICenterOnChild, looked up in Start.
        /// </summary>
        public string CenterName;
        bool _btnOn = false;
        [SerializeField]
        string _seName;

        UICenterOnChild center;
        GameObject targetCenter;
        SortieData _sortieData;

        void Start()
        {
            _sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
            center = GameObject.Find(CenterName).GetComponent<UICenterOnChild>();
            targetCenter = GameObject.Find(targetCenterName);
        }

        public void CenterOn()
        {
            UnityEngine.Vector3 now_posi = center.transform.parent.localPosition;
            // Example: with a screen width of 640, the tap is accepted only for -320 < x < 320.
            if (now_posi.x < Director.ScreenSize.x / 2)
            {
                if (now_posi.x > Director.ScreenSize.x / -2)
                {
                    if (_btnOn == true)
                    {
                        return;
                    }

                    TweenScale btn_tween = _sortieData.SetBtnClickAnime(gameObject);
                    btn_tween.ResetToBeginning();
                    btn_tween.Play();
                    EventDelegate.Add(btn_tween.onFinished, this.CenterOnEnd);

                    _sortieData.SePlay(this._seName);

                    _btnOn = true;
                }
            }
        }

        /// <summary>
        /// アニメ後
        /// </summary>
        private void CenterOnEnd()
        {
            if (_btnOn == false)
            {
                return;
            }


            // Hides the SortieData mask before starting the centring.
            _sortieData.SetMaskDisp(false);
            // Starts centring on the target object resolved in Start.
            center.CenterOn(targetCenter.transform);

            _btnOn = false;
        }
    }
}
