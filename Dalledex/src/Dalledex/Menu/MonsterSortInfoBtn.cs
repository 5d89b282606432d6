/*
 * Handles taps on the buttons of the sort window, each instance configured through _id and wired
 * to one of the public click methods. Every click restarts the shared click scale tween, plays
 * _seName, and sets _btnOn so further taps on that instance are ignored, and the real work happens
 * in the matching End callback once the tween finishes. The End callbacks change either the
 * illustrated settings (IllSort*) directly or the normal settings through MonsterBoxData methods,
 * then raise flags other components poll: SortInfoUpdateFlag makes MonsterSortInfo repaint, and
 * the confirm path also sets list refresh flags and sorts before closing the window. Cancel copies
 * the Dummy values back into the illustrated settings, or calls SetSortDataToDummy in normal mode.
 */
using UnityEngine;

/// <summary>
/// モンスター画面用 ソート条件 表示
/// </summary>
namespace Dalledex.Menu
{
    public class MonsterSortInfoBtn : MonoBehaviour
    {
        /// <summary>
        /// Found by name in Start. Every handler reads and writes sort settings through it.
        /// </summary>
        private MonsterBoxData _monsterData;

        /// <summary>
        /// What _id means depends on the handler: for order buttons 1 means ascending and anything
        /// else descending, for element and tap buttons it is the flag index to toggle, and for
        /// sort key buttons it becomes the sort key index.
        /// </summary>
        public int _id = 0;

        /// <summary>
        /// クリック時のSE
        /// </summary>
        [SerializeField]
        private string _seName = null;

        /// <summary>
        /// ボタンチェックフラグ
        /// </summary>
        private bool _btnOn = false;


        /// <summary>
        /// 初期化
        /// </summary>
        void Start()
        {
            // Same name lookup as MonsterSortInfo. It throws if no active MonsterBoxData object
            // exists.
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
        }

        /// <summary>
        /// ソート反映ボタンクリック
        /// </summary>
        public void OnEnterBtnClick()
        {
            //ダブルタップ防止
            if (_btnOn == true) return;

            // ResetToBeginning then Play restarts the tween from its start, so each accepted click
            // animates fully before the End callback runs.
            TweenScale scale = _monsterData.SetBtnClickAnime(gameObject);
            scale.ResetToBeginning();
            scale.Play();
            // The settings change only when the tween finishes, not on the tap itself.
            EventDelegate.Add(scale.onFinished, OnEnterBtnClickEnd);

            _monsterData.SePlay(_seName);

            // Until OnEnterBtnClickEnd clears this flag, every click method on this instance
            // returns at once.
            _btnOn = true;
        }

        /// <summary>
        /// ソート反映ボタンクリック時アニメ終了
        /// </summary>
        private void OnEnterBtnClickEnd()
        {
            //ボタンが押されていなかったらさがります
            if (_btnOn == false) return;

            // Each End callback calls SetMaskDisp(false) before touching any settings.
            _monsterData.SetMaskDisp(false);

            SceneMonsterBox box = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();

            // These refresh flags are raised before SortMonsters, so each consumer polling them
            // redraws from the newly sorted data.
            _monsterData.SortUpdateFlag = true;
            _monsterData.PartyMemberUpdateFlag = true;
            _monsterData.PowerUpMatSelUpdateFlag = true;

            _monsterData.SortMonsters();

            if (_monsterData.SortIllustratedFlag == true)
            {
                //図鑑ソート
                box.SortDisp(false, "IllustratedIconSortWindow");
            }
            else
            {
                //通常ソート
                if ((_monsterData.SortPlace == MonsterBoxData.SortPlaceMode.PowerUpMat) ||
                    (_monsterData.SortPlace == MonsterBoxData.SortPlaceMode.SkillUpMat))
                {
                    // In the PowerUpMat and SkillUpMat sort places the material icon list is
                    // reset. Every other place resets the base icon list instead.
                    _monsterData.MonsterMatIconResetFlag = true;
                }
                else
                {
                    _monsterData.MonsterBaseIconResetFlag = true;
                }
                // The window name passed to SortDisp matches the mode: IconSortWindow here,
                // IllustratedIconSortWindow in illustrated mode.
                box.SortDisp(false, "IconSortWindow");
            }

            // Clearing the flag here lets this button accept the next tap.
            _btnOn = false;
        }

        /// <summary>
        /// ソートキャンセルボタンクリック
        /// </summary>
        public void OnCancelBtnClick()
        {
            //ダブルタップ防止
            if (_btnOn == true) return;

            TweenScale scale = _monsterData.SetBtnClickAnime(gameObject);
            scale.ResetToBeginning();
            scale.Play();
            EventDelegate.Add(scale.onFinished, OnCancelBtnClickEnd);

            _monsterData.SePlay(_seName);

            _btnOn = true;
        }

        /// <summary>
        /// ソートキャンセルボタンクリック時アニメ終了
        /// </summary>
        private void OnCancelBtnClickEnd()
        {
            //ボタンが押されていなかったらさがります
            if (_btnOn == false) return;

            _monsterData.SetMaskDisp(false);

            SceneMonsterBox box = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();

            if (_monsterData.SortIllustratedFlag == true)
            {
                // Cancel in illustrated mode restores every illustrated setting from the Dummy
                // fields, discarding changes made in the window.
                _monsterData.IllSortSelectAllFlag = _monsterData.SortSelectAllFlagDummy;
                _monsterData.IllSortOrderFlag = _monsterData.SortOrderFlagDummy;
                _monsterData.IllSortFlagId = _monsterData.SortFlagIdDummy;

                // Values are copied by index, so IllSortElementFlag and IllSortTapFlag need at
                // least as many entries as their Dummy lists.
                int cnt = 0;
                foreach (bool tapFlag in _monsterData.SortElementFlagDummy)
                {
                    _monsterData.IllSortElementFlag[cnt] = tapFlag;
                    cnt++;
                }

                cnt = 0;
                foreach (bool tapFlag in _monsterData.SortTapFlagDummy)
                {
                    _monsterData.IllSortTapFlag[cnt] = tapFlag;
                    cnt++;
                }

                //図鑑ソート
                box.SortDisp(false, "IllustratedIconSortWindow");
            }
            else
            {
                // Normal mode delegates the restore to MonsterBoxData rather than copying fields
                // here.
                _monsterData.SetSortDataToDummy();
                //通常ソート
                box.SortDisp(false, "IconSortWindow");
            }

            _btnOn = false;
        }


        /// <summary>
        /// ソート昇順降順クリック
        /// </summary>
        public void OnOrderClick()
        {
            //ダブルタップ防止
            if (_btnOn == true) return;

            TweenScale scale = _monsterData.SetBtnClickAnime(gameObject);
            scale.ResetToBeginning();
            scale.Play();
            EventDelegate.Add(scale.onFinished, OnOrderClickEnd);

            _monsterData.SePlay(_seName);

            _btnOn = true;
        }

        /// <summary>
        /// ソート昇順降順クリック時アニメ終了
        /// </summary>
        private void OnOrderClickEnd()
        {
            //ボタンが押されていなかったらさがります
            if (_btnOn == false) return;

            _monsterData.SetMaskDisp(false);

            if(_monsterData.SortIllustratedFlag == true)
            {
                //図鑑ソート
                if (_id == 1)
                {
                    _monsterData.IllSortOrderFlag = true;
                }
                else
                {
                    _monsterData.IllSortOrderFlag = false;
                }
            }
            else
            {
                //通常ソート
                if (_id == 1)
                {
                    _monsterData.SetSortOrderFlag(true);
                }
                else
                {
                    _monsterData.SetSortOrderFlag(false);
                }
            }

            // Makes MonsterSortInfo repaint on its next Update, so the tab change shows without
            // closing the window.
            _monsterData.SortInfoUpdateFlag = true;

            _btnOn = false;
        }

        /// <summary>
        /// ソート属性クリック
        /// </summary>
        public void OnElementClick()
        {
            //ダブルタップ防止
            if (_btnOn == true) return;

            TweenScale scale = _monsterData.SetBtnClickAnime(gameObject);
            scale.ResetToBeginning();
            scale.Play();
            EventDelegate.Add(scale.onFinished, OnElementClickEnd);

            _monsterData.SePlay(_seName);

            _btnOn = true;
        }

        /// <summary>
        /// ソート属性クリック時アニメ終了
        /// </summary>
        private void OnElementClickEnd()
        {
            //ボタンが押されていなかったらさがります
            if (_btnOn == false) return;

            _monsterData.SetMaskDisp(false);

            if (_monsterData.SortIllustratedFlag == true)
            {
                //図鑑ソート
                _monsterData.IllSortElementFlag[_id] = !_monsterData.IllSortElementFlag[_id];
            }
            else
            {
                //通常ソート
                _monsterData.SetSortElementFlagList(_id);
            }

            //「全て」チェック
            _monsterData.SortSelectAllCheck();

            _monsterData.SortInfoUpdateFlag = true;
            _btnOn = false;
        }

        /// <summary>
        /// ソートタブクリック
        /// </summary>
        public void OnTapClick()
        {
            //ダブルタップ防止
            if (_btnOn == true) return;

            TweenScale scale = _monsterData.SetBtnClickAnime(gameObject);
            scale.ResetToBeginning();
            scale.Play();
            EventDelegate.Add(scale.onFinished, OnTapClickEnd);

            _monsterData.SePlay(_seName);

            _btnOn = true;
        }

        /// <summary>
        /// ソートタブクリック時アニメ終了
        /// </summary>
        private void OnTapClickEnd()
        {
            //ボタンが押されていなかったらさがります
            if (_btnOn == false) return;

            _monsterData.SetMaskDisp(false);

            if (_monsterData.SortIllustratedFlag == true)
            {
                //図鑑ソート
                _monsterData.IllSortTapFlag[_id] = !_monsterData.IllSortTapFlag[_id];
            }
            else
            {
                //通常ソート
                _monsterData.SetSortTapFlagList(_id);
            }

            //「全て」チェック
            _monsterData.SortSelectAllCheck();

            _monsterData.SortInfoUpdateFlag = true;
            _btnOn = false;
        }


        /// <summary>
        /// ソートソート条件Flag変更クリック
        /// </summary>
        public void OnFlagIdClick()
        {
            //ダブルタップ防止
            if (_btnOn == true) return;

            TweenScale scale = _monsterData.SetBtnClickAnime(gameObject);
            scale.ResetToBeginning();
            scale.Play();
            EventDelegate.Add(scale.onFinished, OnFlagIdClickEnd);

            _monsterData.SePlay(_seName);

            _btnOn = true;
        }

        /// <summary>
        /// ソートソート条件Flag変更クリック時アニメ終了
        /// </summary>
        private void OnFlagIdClickEnd()
        {
            //ボタンが押されていなかったらさがります
            if (_btnOn == false) return;

            _monsterData.SetMaskDisp(false);

            if (_monsterData.SortIllustratedFlag == true)
            {
                //図鑑ソート
                _monsterData.IllSortFlagId = _id;
            }
            else
            {
                //通常ソート
                _monsterData.SetSortFlagId(_id);
            }
            // A sort key change is only shown, not applied to the list; sorting happens when the
            // confirm button runs OnEnterBtnClickEnd.
            _monsterData.SortInfoUpdateFlag = true;
            _btnOn = false;
        }


        /// <summary>
        /// 「すべて」クリック
        /// </summary>
        public void OnSelectAllClick()
        {
            //ダブルタップ防止
            if (_btnOn == true) return;

            TweenScale scale = _monsterData.SetBtnClickAnime(gameObject);
            scale.ResetToBeginning();
            scale.Play();
            EventDelegate.Add(scale.onFinished, OnSelectAllClickEnd);

            _monsterData.SePlay(_seName);

            _btnOn = true;
        }

        /// <summary>
        /// 「すべて」クリック時アニメ終了
        /// </summary>
        private void OnSelectAllClickEnd()
        {
            //ボタンが押されていなかったらさがります
            if (_btnOn == false) return;

            _monsterData.SetMaskDisp(false);
            // SortSelectAll runs first, then SortSelectAllCheck re-evaluates the select-all state,
            // as the element and tap handlers do. This handler does not branch on
            // SortIllustratedFlag.
            _monsterData.SortSelectAll();
            _monsterData.SortSelectAllCheck();
            _monsterData.SortInfoUpdateFlag = true;
            _btnOn = false;
        }
    }
}
