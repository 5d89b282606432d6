/*
 * Search button for the friend search screen: BtnClickAnim marks the detail view for redraw, shows
 * the mask and plays the click tween. When the tween finishes, Input_OnPress plays the sound,
 * copies the InputFriendID field's text into FriendMenuData.SearchFriendCode and starts
 * SearchFriend.
 */
namespace Dalledex.Menu
{
    using UnityEngine;

    public class FriendIDInputBtnClick : MonoBehaviour
    {
        private FriendMenuData _friendmenuData;

        [SerializeField]
        private string _seName;

        private void OnEnable()
        {
        }
        //--------------------------------------------------------------------------------
        // private関数
        //--------------------------------------------------------------------------------
        private void Start()
        {
            _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }


        public void BtnClickAnim()
        {
            _friendmenuData.DetailUpdateFlag = true;
            _friendmenuData.SetMaskDisp(true);
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            // Input_OnPress runs only after the tween finishes, so the search starts after the
            // button animation ends.
            EventDelegate.Add(tween.onFinished, Input_OnPress);
        }

        public void Input_OnPress()
        {
            _friendmenuData.SePlay(_seName);
            UIInput input = GameObject.Find("InputFriendID").GetComponent<UIInput>();
            // SearchFriend receives no argument, so the code is stored in FriendMenuData before
            // the call.
            _friendmenuData.SearchFriendCode = input.value;
            _friendmenuData.SearchFriend();
        }
    }
}
