/*
 * Home button of the ranking menu. A click plays the shared bounce tween from RankingMenuData;
 * when the tween finishes, the button plays its sound, lowers the mask and sets the scene's
 * root_id to 4.
 */
using UnityEngine;

namespace Dalledex
{
    namespace BattleRanking
    {
        public class RankingMenuHomeBtn : MonoBehaviour
        {
            private RankingMenuData _rankingmenuData;

            [SerializeField]
            private string _seName;

            private void Awake()
            {
                // Found by name on wake, so an active RankingMenuData object must already be in
                // the scene when this button wakes.
                _rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
            }

            private void Start()
            {
            }

            private void Update()
            {
            }

            public void BtnClickAnim()
            {
                TweenScale _TweenScale = _rankingmenuData.SetBtnClickAnime(gameObject);
                _TweenScale.ResetToBeginning();
                _TweenScale.Play();
                EventDelegate.Add(_TweenScale.onFinished, HomeBtnClick);
            }

            public void HomeBtnClick()
            {
                _rankingmenuData.SePlay(_seName);
                _rankingmenuData.SetMaskDisp(false);
                SceneRankingMenu sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
                sce.root_id = 4;
            }
        }
    }
}
