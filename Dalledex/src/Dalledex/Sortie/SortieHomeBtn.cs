/*
 * Handles the home button of the sortie screen. A tap plays the shared click tween and sound. When
 * the tween ends, the SortieData mask is shown and SceneSortieMenu's route is set to HOME. _btnOn
 * is set before the tween starts and cleared at its end. While it is set, repeat taps, press
 * feedback and drag-out feedback are all ignored.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    /// <summary>
    /// ゲームヘンショウボタン
    /// </summary>
    public class SortieHomeBtn : MonoBehaviour
    {
        SortieData _sortieData;
        /// <summary>
        /// Set at the start of OnHomeBtnClick and cleared at the end of OnHomeBtnClickEnd.
        /// </summary>
        bool _btnOn = false;

        [SerializeField]
        string _seName;

        void Start()
        {
            _sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
        }

        public void OnHomeBtnClick()
        {
            if (_btnOn == true)
            {
                return;
            }

            // Raised before the tween starts, so a second tap in the same frame is already
            // rejected.
            _btnOn = true;

            TweenScale btn_tween = _sortieData.SetBtnClickAnime(gameObject);
            btn_tween.ResetToBeginning();
            btn_tween.Play();
            EventDelegate.Add(btn_tween.onFinished, this.OnHomeBtnClickEnd);

            _sortieData.SePlay(this._seName);
        }

        /// <summary>
        /// アニメ後
        /// </summary>
        private void OnHomeBtnClickEnd()
        {
            if (_btnOn == false)
            {
                return;
            }

            // The mask is raised before the route changes.
            _sortieData.SetMaskDisp(true);
            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
            sortie.root_id = SceneSortieMenu.SORTIE_ROOT_ID.HOME;

            _btnOn = false;
        }

        /// <summary>
        /// タップ・タップ解除判定。
        /// </summary>
        /// <param name="isPressed">タップ中かどうか</param>
        public void OnNoTapCheck(bool isPressed)
        {
            TapReaction reaction = GetComponent<TapReaction>();
            // While a click is pending, TapReaction gets no press updates, so it cannot undo the
            // click visual.
            if (_btnOn == true)
            {
                return;
            }
            reaction.SetPressCheck(isPressed);
        }

        public void OnNoGragOutCheck()
        {
            TapReaction reaction = GetComponent<TapReaction>();
            if (_btnOn == true)
            {
                return;
            }
            // Drag-out feedback follows the same pending-click rule as OnNoTapCheck.
            reaction.SetDragOut();
        }


    }
}
