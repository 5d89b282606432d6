/*
 * Back and navigation buttons on the friend menu. Each ...ClickAnim method plays the shared
 * button-scale tween from FriendMenuData and registers its matching handler on the tween's
 * onFinished. That handler hides the mask, plays the sound set in _seName, and switches screens by
 * writing root_id on the SceneFriendMenu component of the FriendMenu object. Unlike
 * FriendMenuBtnClick, these handlers do not reset sort parameters or raise update flags.
 */
namespace Dalledex.Menu
{
    using UnityEngine;

    public class FriendMenuBackBtn : MonoBehaviour
    {
        [SerializeField]
        private string _seName;

        private FriendMenuData _friendmenuData;

        private void Start()
        {
            // Found by name in Start, so a click arriving before Start has run would find no data
            // object.
            _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }

        public void BtnClickAnim()
        {
            // The tween is reset before Play so every click animates from the start scale.
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            // Navigation happens in the onFinished callback, after the scale animation has played.
            EventDelegate.Add(tween.onFinished, HomeBtnClick);
        }

        
        public void HomeBtnClick()
        {
            // The mask is hidden before the screen switch, and the SceneFriendMenu is looked up by
            // name on each click.
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 7; //ホーム画面
        }


        public void FriendListClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, FriendListClick);
        }
        public void FriendListClick()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 1; //フレンド一覧
        }

        public void FriendRequestListClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, FriendRequestListClick);
        }
        public void FriendRequestListClick()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 3; //フレンド申請一覧
        }

        public void FriendSearchClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, FriendSearchClick);
        }
        public void FriendSearchClick()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 5; //フレンド検索
        }
    }
}
