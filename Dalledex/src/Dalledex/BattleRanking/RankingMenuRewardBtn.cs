/*
 * Reward button that opens the ranking web view once its click tween has finished. _btnOn blocks
 * further clicks until the handler has run.
 */
using UnityEngine;
using Dalledex.Webview;

namespace Dalledex
{
    namespace BattleRanking
    {
        public class RankingMenuRewardBtn : MonoBehaviour
        {
            private RankingMenuData _rankingmenuData;

            WindowAnimation wa;
            [SerializeField]
            private string _seName;
            /// <summary>
            /// True from the click until HomeBtnClick runs, so taps during the tween do not start a
            /// second tween.
            /// </summary>
            private bool _btnOn;

            private void Awake()
            {
                _rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
            }

            public void BtnClickAnim()
            {
                if (_btnOn == true)
                    return;

                TweenScale _TweenScale = _rankingmenuData.SetBtnClickAnime(gameObject);
                _TweenScale.ResetToBeginning();
                _TweenScale.Play();
                EventDelegate.Add(_TweenScale.onFinished, HomeBtnClick);
                _btnOn = true;
            }

            public void HomeBtnClick()
            {
                // Lowered before the guard, so the mask is cleared even when the handler returns
                // early.
                _rankingmenuData.SetMaskDisp(false);
                if (_btnOn == false)
                    return;
                _rankingmenuData.SePlay(_seName);
                SceneRankingMenu sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
                // Reaches the web view through the RankingMenu scene object found by name.
                sce.ShowWebView_();
                _btnOn = false;
            }

            private void Start()
            {
            }

            private void Update()
            {
            }
        }
    }
}
