/*
 * Turns a long press on a friend or helper icon inside a scroll view into opening that icon's
 * details. OnPress(true) records the scroll position, widens the collider and schedules a deadline
 * of _IntervalAction seconds. Update then either fires the action once the deadline passes, or
 * cancels the hold if the list has scrolled more than 2 units. The action plays the click tween
 * and sound, and sets both this button's _btnOn and the shared SortieData.ForeignGoFlag. When the
 * tween ends, the icon's monster or user data is put into SortieData and the route is switched to
 * DETAILS. ForeignGoFlag is shared through SortieData and this class never clears it, so after one
 * trigger every press and action here is ignored.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    [RequireComponent(typeof(UIButton))]
    /// <summary>
    /// 長押しボタン.
    /// </summary>
    public class SortieHoldPressBtn : MonoBehaviour
    {

        public bool Pressed
        {
            get
            {
                return _Pressed;
            }
        }


        [SerializeField]
        bool _CallActionFirstPress = false;

        /// <summary>
        /// Seconds the press must last before the action fires, measured with realtimeSinceStartup
        /// so time scale does not affect it.
        /// </summary>
        [SerializeField]
        float _IntervalAction = 0.5f;
        [SerializeField]
        string _seName;
        /// <summary>
        /// Set when the details action starts and cleared at tween end; blocks re-triggering in
        /// between.
        /// </summary>
        bool _btnOn = false;

        /// <summary>
        /// Time at which a continuing press fires the action; reset on every press and release.
        /// </summary>
        float _NextTime;
        SortieData _sortieData;
        bool _Pressed = false;

        /// <summary>
        /// Stays true while the hold is still valid; becomes false once the list scrolls or the
        /// finger is released.
        /// </summary>
        bool _pressNotScroll = true;

        /// <summary>
        /// Scroll view position captured on press-down; only x and y are used.
        /// </summary>
        UnityEngine.Vector3 _scrollPos = new UnityEngine.Vector3();

        void Start()
        {
            _sortieData = GameObject.Find("SortieData").GetComponent<SortieData>(); ;
        }

        void Update()
        {
            // キーが押され続けているとき
            if (_Pressed && _pressNotScroll)
            {
                // Example: with the default 0.5 and a press at 10.0, the first Update after 10.5
                // fires, provided the list moved no more than 2 units.
                if (_NextTime < UnityEngine.Time.realtimeSinceStartup)
                { // アクションが起きるタイミングになったら
                    _NextTime = UnityEngine.Time.realtimeSinceStartup + _IntervalAction; // 次にアクションが起きるタイミングを決める

                    // Cleared before acting, so a single hold fires the action at most once.
                    _Pressed = false;

                    ReturnSortieDetailsBtnClickHp();
                }
                else
                {
                    UIDragScrollView drag = GetComponent<UIDragScrollView>();
                    if (drag != null && drag.scrollView != null)
                    {
                        UnityEngine.Vector3 scrollPos = _scrollPos;
                        UnityEngine.Vector3 dragScrollPos = drag.scrollView.transform.localPosition;

                        // Z is ignored, so only in-plane scrolling counts toward cancelling the
                        // hold.
                        scrollPos.z = 0f;
                        dragScrollPos.z = 0f;

                        // Example: press at (0, -120) and list now at (0, -123) gives a distance
                        // of 3, which is more than 2, so the hold is cancelled.
                        if ((scrollPos - dragScrollPos).magnitude > 2f)
                        {
                            _pressNotScroll = false;

                            // When the hold is cancelled, the collider goes back to its 100x100
                            // resting size.
                            BoxCollider collider = gameObject.GetComponent<BoxCollider>();
                            if (collider != null)
                            {
                                UnityEngine.Vector3 size = collider.size;
                                size.x = 100;
                                size.y = 100;
                                collider.size = size;
                            }
                        }
                    }
                }
            }
        }

        void OnPress(bool pressed)
        {
            // While ForeignGoFlag is set, presses are ignored entirely, including the release, so
            // _Pressed and the collider keep their last state.
            if (_sortieData.ForeignGoFlag == true)
            {
                return;
            }

            UIDragScrollView drag = GetComponent<UIDragScrollView>();
            if (pressed)
            {
                if (drag != null && drag.scrollView != null)
                {
                    _pressNotScroll = true;
                    _scrollPos.x = drag.scrollView.transform.localPosition.x;
                    _scrollPos.y = drag.scrollView.transform.localPosition.y;
                }
                else
                {
                    // Without a scroll view there is no reference position, so only the deadline
                    // can end the hold.
                    _pressNotScroll = true;
                }

                TapReaction tapReaction = this.gameObject.transform.gameObject.GetComponent<TapReaction>();
                if (tapReaction != null)
                {
                    tapReaction.SetTap();
                }

                BoxCollider collider = gameObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    UnityEngine.Vector3 size = collider.size;
                    // While held, the collider is 200x150; release, scroll-cancel and tween end
                    // all restore it to 100x100.
                    size.x = 200;
                    size.y = 150;
                    collider.size = size;
                }
            }
            else
            {
                // The release visual is played only when the hold was cancelled by scrolling. On a
                // plain release it is not played here; the action path plays it itself before its
                // tween.
                if (_pressNotScroll == false)
                {
                    TapReaction tapReaction = this.gameObject.transform.gameObject.GetComponent<TapReaction>();
                    if (tapReaction != null)
                    {
                        tapReaction.SetRelease();
                    }
                }
                _pressNotScroll = false;

                BoxCollider collider = gameObject.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    UnityEngine.Vector3 size = collider.size;
                    size.x = 100;
                    size.y = 100;
                    collider.size = size;
                }
            }

            _Pressed = pressed;
            _NextTime = UnityEngine.Time.realtimeSinceStartup + _IntervalAction;
        }

        /// <summary>
        /// Public entry point, also reached from Update. It does nothing while ForeignGoFlag, a
        /// pending tween, or the SortieData mask is active.
        /// </summary>
        public void ReturnSortieDetailsBtnClickHp()
        {
            if (_sortieData.ForeignGoFlag == true)
            {
                return;
            }

            if (_btnOn == true)
            {
                return;
            }

            if (_sortieData.GetMaskDisp() == true)
            {
                return;
            }

            TapReaction tapReaction = this.gameObject.transform.gameObject.GetComponent<TapReaction>();
            if (tapReaction != null)
            {
                tapReaction.SetRelease();
            }

            TweenScale btn_tween = _sortieData.SetBtnClickAnime(this.gameObject.transform.gameObject);
            btn_tween.ResetToBeginning();
            btn_tween.Play();
            EventDelegate.Add(btn_tween.onFinished, this.ReturnSortieDetailsBtnClickHpEnd);

            _sortieData.SePlay(this._seName);

            // Sets the shared flag and the local flag together, so other icons using the same
            // SortieData stop reacting as well.
            _sortieData.ForeignGoFlag = _btnOn = true;
        }

        /// <summary>
        /// アニメ後
        /// </summary>
        private void ReturnSortieDetailsBtnClickHpEnd()
        {
            if (_btnOn == false)
            {
                return;
            }

            BoxCollider collider = gameObject.GetComponent<BoxCollider>();
            if (collider != null)
            {
                UnityEngine.Vector3 size = collider.size;
                size.x = 100;
                size.y = 100;
                collider.size = size;
            }

            // The route to DETAILS is set before the selection fields are filled. Those fields are
            // all assigned in this same call, before DetailsBaseUpdateFlag.
            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();

            // Remembers which icon opened the details view.
            _sortieData.DetaileMonsterIconObj = this.gameObject.transform.gameObject;

            sortie.root_id = SceneSortieMenu.SORTIE_ROOT_ID.DETAILS;
            // No MonsterData means a friend entry, so the user data becomes SelectAssistant.
            // Otherwise it is a helper, so the monster becomes SelectMonster. Exactly one of the
            // two is left non-null.
            if (GetComponent<OtherUserIconData>().MonsterData == null)
            {
                //フレンドの場合
                _sortieData.SelectMonster = null;
                _sortieData.SelectAssistant = GetComponent<OtherUserIconData>().OtherUserData;
            }
            else
            {
                //ヘルパーの場合
                _sortieData.SelectMonster = GetComponent<OtherUserIconData>().MonsterData;
                _sortieData.SelectAssistant = null;
            }
            // Signals SortieData that the details view needs to be rebuilt from the new selection.
            _sortieData.DetailsBaseUpdateFlag = true;
            
			_btnOn = false;
        }
    }
}
