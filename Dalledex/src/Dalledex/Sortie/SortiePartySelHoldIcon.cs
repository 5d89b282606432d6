/*
 * Opens the details view when an icon on the party screen is held. A press schedules a deadline
 * _IntervalAction seconds ahead. Update fires the action once that time passes, unless the scroll
 * view's x or y has changed at all since the press. The action plays the click tween and sound. At
 * tween end, SelectMonster is filled from the icon's MonsterData, or cleared when it is null. No
 * source icon is recorded, the route becomes DETAILS, and a details refresh is requested. Unlike
 * the hold button in SortieHoldPressBtn.cs, this class does not change the collider, check
 * ForeignGoFlag or the mask, or set SelectAssistant.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    [RequireComponent(typeof(UIButton))]
    /// <summary>
    /// 編成画面でアイコン長押時、選択パネルを開く。
    /// </summary>
    public class SortiePartySelHoldIcon : MonoBehaviour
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

        [SerializeField]
        float _IntervalAction = 0.5f;
        [SerializeField]
        string _seName;
        /// <summary>
        /// True from the start of the action until its tween ends; while set, OnPress is ignored.
        /// </summary>
        bool _btnOn = false;

        float _NextTime;
        SortieData _sortieData;
        bool _Pressed = false;

        /// <summary>
        /// Becomes false on release or on any scroll movement, which ends the hold.
        /// </summary>
        bool _pressNotScroll = true;

        UnityEngine.Vector3 _scrollPos = new UnityEngine.Vector3();

        void Start()
        {
            _sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
        }

        void Update()
        {
            // キーが押され続けているとき
            if (_Pressed && _pressNotScroll)
            {
                if (_NextTime < UnityEngine.Time.realtimeSinceStartup)
                { // アクションが起きるタイミングになったら
                    // Example: with the default 0.5 and a press at 3.0, the action fires on the
                    // first Update after 3.5.
                    _NextTime = UnityEngine.Time.realtimeSinceStartup + _IntervalAction; // 次にアクションが起きるタイミングを決める

                    _Pressed = false;

                    ReturnSortieDetailsBtnClickHp();
                }

                // After the action fires, _Pressed is already false, so this scroll check is
                // skipped in the same frame.
                if (_Pressed && _pressNotScroll)
                {
                    UIDragScrollView drag = GetComponent<UIDragScrollView>();
                    if (drag != null && drag.scrollView != null)
                    {
                        // Exact comparison, so even a tiny scroll of the list cancels the hold.
                        if ((_scrollPos.x != drag.scrollView.transform.localPosition.x) || (_scrollPos.y != drag.scrollView.transform.localPosition.y))
                        {
                            _pressNotScroll = false;
                        }
                    }
                }
            }
        }

        void OnPress(bool pressed)
        {
            // Presses arriving while the action's tween is playing are dropped, including the
            // release.
            if (_btnOn == true)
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
                    _pressNotScroll = true;
                }

                TapReaction tapReaction = GetComponent<TapReaction>();
                if (tapReaction != null)
                {
                    tapReaction.SetTap();
                }

            }
            else
            {
                // The release does not call TapReaction.SetRelease here; only the action path
                // does.
                _pressNotScroll = false;
            }

            _Pressed = pressed;
            // Reset on both press and release, so the deadline always counts from the latest
            // press.
            _NextTime = UnityEngine.Time.realtimeSinceStartup + _IntervalAction;
        }

        public void ReturnSortieDetailsBtnClickHp()
        {
            if (_btnOn == true)
            {
                return;
            }

            TapReaction tapReaction = GetComponent<TapReaction>();
            if (tapReaction != null)
            {
                tapReaction.SetRelease();
            }

            TweenScale btn_tween = _sortieData.SetBtnClickAnime(gameObject);
            btn_tween.ResetToBeginning();
            btn_tween.Play();
            EventDelegate.Add(btn_tween.onFinished, this.ReturnSortieDetailsBtnClickHpEnd);

            _sortieData.SePlay(this._seName);

            _btnOn = true;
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

            SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();

            // Set to null, so the details view is not tied to this icon's object.
            _sortieData.DetaileMonsterIconObj = null;

            sortie.root_id = SceneSortieMenu.SORTIE_ROOT_ID.DETAILS;
            // Only SelectMonster is written here. It becomes null for a friend entry, and
            // SelectAssistant is left unchanged.
            if (GetComponent<OtherUserIconData>().MonsterData == null)
            {
                //フレンドの場合
                _sortieData.SelectMonster = null;
            }
            else
            {
                //ヘルパーの場合
                _sortieData.SelectMonster = GetComponent<OtherUserIconData>().MonsterData;
            }
            _sortieData.DetailsBaseUpdateFlag = true;

            _btnOn = false;
        }
    }
}
