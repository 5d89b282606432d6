/*
 * Handles two back buttons that each play the shared click tween and act only in its onFinished
 * callback, playing the sound effect, hiding the mask and setting the scene's root_id. The raid
 * back sets root_id to 3; the ranking back sets it to 1 and also destroys the detail monster
 * object held in RankingMenuData.
 */
using UnityEngine;
using Dalledex.Menu;

namespace Dalledex.RaidRanking
{
    public class RankingMenuBackBtn : MonoBehaviour
    {
        private RankingMenuData _rankingmenuData;
        [SerializeField]private string _seName;

        // Use this for initialization
        void Awake()
        {
            _rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void BackRaidBtnClickAnim()
        {
            TweenScale tweenScale = null;

            // ボタンのアニメーション後にイベントを設定
            tweenScale = _rankingmenuData.SetBtnClickAnime(gameObject);
            // 一旦アニメを初期状態に戻す
            tweenScale.ResetToBeginning();
            // アニメーション再生
            tweenScale.Play();

            // Deferring the action to the tween's end lets the press animation finish before the
            // scene state changes.
            EventDelegate.Add(tweenScale.onFinished, new EventDelegate.Callback(BackRaidBtnClick));
        }

        public void BackRaidBtnClick()
        {
            _rankingmenuData.SePlay(_seName);
            _rankingmenuData.SetMaskDisp(false);

            SceneRankingMenu gm = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();

            gm.root_id = 3;
        }

        public void BackRankingBtnClickAnim()
        {
            TweenScale tweenScale = null;

            // ボタンのアニメーション後にイベントを設定
            tweenScale = _rankingmenuData.SetBtnClickAnime(gameObject);
            // 一旦アニメを初期状態に戻す
            tweenScale.ResetToBeginning();
            // アニメーション再生
            tweenScale.Play();

            EventDelegate.Add(tweenScale.onFinished, new EventDelegate.Callback(BackRankingBtnClick));
        }

        public void BackRankingBtnClick()
        {
            _rankingmenuData.SePlay(_seName);
            _rankingmenuData.SetMaskDisp(false);

            SceneRankingMenu gm = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();

            gm.root_id = 1;

            // ランキング詳細用モンスター削除
            if (_rankingmenuData.DetaileMonsterObj != null)
            {
                // Passing true allows the object to be destroyed even when it is an asset, and the
                // reference is cleared so a later click skips this step.
                DestroyImmediate(_rankingmenuData.DetaileMonsterObj, true);
                _rankingmenuData.DetaileMonsterObj = null;
            }
        }
    }
}
