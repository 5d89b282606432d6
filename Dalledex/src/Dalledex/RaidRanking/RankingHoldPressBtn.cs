/*
 * Turns a press held on a ranking cell for _IntervalAction seconds, without the scroll view
 * moving, into a selection. OnPress records the press and the scroll position, and Update cancels
 * the press once the scroll view moves or fires it when the interval passes, then clears _Pressed
 * so one hold fires once. Firing plays the shared click tween, and when it finishes the cell's
 * list entry is copied into SelectRanking, the scene's root_id is set to 2 and a details update is
 * flagged.
 */
using UnityEngine;
using Dalledex.Menu;

namespace Dalledex.RaidRanking
{
    [RequireComponent(typeof(UIButton))]
    public class RankingHoldPressBtn : MonoBehaviour
    {
        /// <summary>
        /// The cell object; its name carries the list index used in ReturnSortieDetailsBtnClickEnd.
        /// </summary>
        private GameObject parent;
        [SerializeField]private string _seName;
        [SerializeField]private float _IntervalAction = 0.5f;
        [SerializeField]private bool _CallActionFirstPress = false;
        private float _NextTime = 0.0f;
        private RankingMenuData _rankingmenuData;

        // ドラッグ対応
        private bool _Pressed = false;
        /// <summary>
        /// Cleared once the scroll view moves during a press or on release, which stops the press
        /// from firing.
        /// </summary>
        private bool _pressNotScroll = true;
        private Vector3 _scrollPos = new Vector3();

        void Awake()
        {
            parent = this.transform.parent.gameObject;
        }

        public bool Pressed
        {
            get
            {
                return _Pressed;
            }
        }

        // Use this for initialization
        void Start()
        {
            _rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
        }

        // Update is called once per frame
        void Update()
        {
            // realtimeSinceStartup is not scaled by timeScale, e.g. a press at 10.0 with a 0.5
            // interval fires on the first frame after 10.5 if it is still held and unscrolled.
            if (_Pressed == true && _pressNotScroll == true && _NextTime < Time.realtimeSinceStartup)
            {
                _NextTime = Time.realtimeSinceStartup + _IntervalAction;
                ReturnSortieDetailsBtnClick();

                _Pressed = false;
            }

            if (_Pressed == true && _pressNotScroll == true)
            {
                UIDragScrollView _DragScrollView = GetComponent<UIDragScrollView>();

                if (_DragScrollView != null && _DragScrollView.scrollView != null)
                {
                    // Any change in x or y since the press cancels it for the rest of that press.
                    if (_scrollPos.x != _DragScrollView.scrollView.transform.localPosition.x ||
                        _scrollPos.y != _DragScrollView.scrollView.transform.localPosition.y)
                    {
                        _pressNotScroll = false;
                    }
                }
            }
        }

        private void OnPress(bool _pressed)
        {
            UIDragScrollView _DragScrollView = GetComponent<UIDragScrollView>();

            if (_pressed == true)
            {
                // Without a drag scroll view, a press cannot be cancelled by scrolling.
                if (_DragScrollView != null && _DragScrollView.scrollView != null)
                {
                    _pressNotScroll = true;
                    _scrollPos.x = _DragScrollView.scrollView.transform.localPosition.x;
                    _scrollPos.y = _DragScrollView.scrollView.transform.localPosition.y;
                }
                else
                {
                    _pressNotScroll = true;
                }
            }
            else
            {
                _pressNotScroll = false;
            }

            _Pressed = _pressed;
            // The interval restarts on both press and release.
            _NextTime = Time.realtimeSinceStartup + _IntervalAction;
        }

        public void ReturnSortieDetailsBtnClick()
        {
            // TapReaction制御
            TapReaction tr = GetComponent<TapReaction>();
            if (tr != null)
            {
                tr.SetRelease();
            }

            TweenScale tweenScale = null;

            // ボタンのアニメーション後にイベントを設定
            tweenScale = _rankingmenuData.SetBtnClickAnime(gameObject);
            // 一旦アニメを初期状態に戻す
            tweenScale.ResetToBeginning();
            // アニメーション再生
            tweenScale.Play();

            // The selection is applied only after the click tween finishes.
            EventDelegate.Add(tweenScale.onFinished, new EventDelegate.Callback(ReturnSortieDetailsBtnClickEnd));
        }

        void ReturnSortieDetailsBtnClickEnd()
        {
            _rankingmenuData.SetMaskDisp(false);
            _rankingmenuData.SePlay(_seName);

            SceneRankingMenu gm = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();

            gm.root_id = 2;

            // モンスター情報更新用モデルＩＤ取得
            string strNum = this.parent.name.Substring(11);
            int num = int.Parse(strNum);
            _rankingmenuData.SelectRanking.Clear();
            _rankingmenuData.SelectRanking.Add(_rankingmenuData.RankingList[num]);
            _rankingmenuData.DetailsBaseUpdateFlag = true;
        }
    }
}
