/*
 * On every enable, looks up the shared FriendMenuData and plays the scale tween it supplies for
 * this object. When the tween finishes, it turns the menu's mask display off.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    /// <summary>
    /// 部品表示時のアニメーション
    /// </summary>
    public class DlogShowAnim : MonoBehaviour
    {
        private FriendMenuData _friendmenuData;
        // Use this for initialization

        void Start()
        {
            
        }

        void OnEnable()
        {
            // The lookup runs on every enable, so an object named "FriendMenuData" must exist
            // whenever this component is enabled.
            _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            ShowAnim();
        }

        /// <summary>
        /// 表示時アニメーション
        /// </summary>
        public void ShowAnim()
        {
            TweenScale ts = _friendmenuData.SetBtnClickAnime(this.gameObject);
            ts.ResetToBeginning();
            ts.Play();
            // Set replaces any earlier finished handlers, so enabling the object again does not
            // queue ShowDlog more than once.
            EventDelegate.Set(ts.onFinished, ShowDlog);
        }

        /// <summary>
        /// 実際の表示切り替えを行います
        /// </summary>
        public void ShowDlog()
        {
            _friendmenuData.SetMaskDisp(false);
        }

    }
}
