/*
 * Reject-all button. DeniedAllRequestAnim plays the click scale tween from FriendMenuData. When
 * the tween finishes, DeniedAllRequest clears the mask, plays the configured sound effect and asks
 * SceneFriendMenu to show the reject-all confirmation warning.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    /// <summary>
    /// 全申請　拒否ボタン
    /// </summary>
    public class FriendAllDeniedBtn : MonoBehaviour
    {
        private FriendMenuData _friendmenuData;

        /// <summary>
        /// Sound effect name set in the inspector and passed to SePlay when the button's action
        /// runs.
        /// </summary>
        [SerializeField]
        private string _seName;

        /// <summary>
        /// 開始
        /// </summary>
        void Start()
        {
            // The lookup happens in Start, so DeniedAllRequestAnim must not be called before Start
            // has run.
            _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {

        }

        /// <summary>
        /// 全申請拒否アニメーション
        /// </summary>
        public void DeniedAllRequestAnim()
        {
            TweenScale ts = _friendmenuData.SetBtnClickAnime(this.gameObject);
            ts.ResetToBeginning();
            ts.Play();
            EventDelegate.Add(ts.onFinished, DeniedAllRequest);
        }

        /// <summary>
        /// 全申請が来たときに　拒否ボタンを押してもらったかの問い合わせを出す
        /// </summary>
        public void DeniedAllRequest()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);

            SceneFriendMenu Ffm = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            // Shows the confirmation warning under the id "WarningAllRequestRejectConfirm" with an
            // empty third argument.
            Ffm.WarningDisp(true, "WarningAllRequestRejectConfirm", string.Empty);
        }
    }
}
