/*
 * Buttons and tabs of the friend menu. Each button has a ...ClickAnim method that plays
 * FriendMenuData's click tween and queues the matching handler on onFinished. The handler then
 * resets the shared state and switches screens by writing root_id on SceneFriendMenu. Most
 * handlers call SortParamInit and raise FriendCountMaxViewFlag and DetailUpdateFlag;
 * FriendDetailInGame.Update polls DetailUpdateFlag and redraws the detail panel. Tab handlers also
 * raise SearchTxtUpdateFlag and hide the mask, and the request-list tab refreshes its cells before
 * switching. Tab methods return early when FriendMenuData.TabPosition already equals that tab's
 * value.
 */
namespace Dalledex.Menu
{
    using UnityEngine;

    public class FriendMenuBtnClick : MonoBehaviour
    {
        private FriendMenuData _friendmenuData;

        [SerializeField]
        private string _seName;

        private void Start()
        {
            // Resolved in Start; every handler depends on this reference.
            _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }
//--------------------------------------------------------------------------------
// フレンド一覧ボタン
//--------------------------------------------------------------------------------

        public void FriendListBtnClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            // The handler is queued, not called, so the screen changes only after the scale
            // animation finishes.
            EventDelegate.Add(tween.onFinished, FriendListBtnClick);
        }

        public void FriendListBtnClick()
        {
            _friendmenuData.SePlay(_seName);
            // Resets sorting before the new screen shows, then raises the flags that the other
            // menu scripts poll on their next frame.
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            _friendmenuData.DetailUpdateFlag = true;
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            // Opens the friend list screen; no mask call is made here, unlike the tab handlers.
            friendSceneT.root_id = 1;
        }


//--------------------------------------------------------------------------------
// フレンド申請一覧ボタン
//--------------------------------------------------------------------------------

        public void FriendRequestListBtnClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, FriendRequestListBtnClick);
        }

        public void FriendRequestListBtnClick()
        {
            _friendmenuData.SePlay(_seName);
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            // The same reset and flag sequence as the list button, but with root_id 3.
            _friendmenuData.DetailUpdateFlag = true;
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 3;
        }

//--------------------------------------------------------------------------------
// 検索ボタン
//--------------------------------------------------------------------------------

        public void FriendSerchBtnClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, FriendSerchBtnClick);
        }

        public void FriendSerchBtnClick()
        {
            _friendmenuData.SePlay(_seName);
            // The same sequence again; only the root_id differs.
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            _friendmenuData.DetailUpdateFlag = true;
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 5; //フレンド検索
        }

        

//--------------------------------------------------------------------------------
// フレンド一覧タブボタン
//--------------------------------------------------------------------------------

        public void FriendListTabBtnClickAnim()
        {
            //現在タブなら何もしない
            if( _friendmenuData.TabPosition == 0 ) return;
            // The tab value checked is 0; the guard above returns before any tween is played, so
            // no handler is queued for the current tab.
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, FriendListTabBtnClick);
        }

        public void FriendListTabBtnClick()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            // Tab handlers also raise SearchTxtUpdateFlag, which the plain buttons above leave
            // unchanged.
            _friendmenuData.SearchTxtUpdateFlag = true;
            _friendmenuData.DetailUpdateFlag = true;
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 1; //フレンド一覧
        }

//--------------------------------------------------------------------------------
// フレンド申請一覧タブボタン
//--------------------------------------------------------------------------------

        public void FriendRequestListTabBtnClickAnim()
        {
            //現在タブなら何もしない
            if( _friendmenuData.TabPosition == 2 ) return;
            // This guard checks TabPosition 2 before any animation starts.
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, FriendRequestListTabBtnClick);
        }

        public void FriendRequestListTabBtnClick()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            _friendmenuData.SearchTxtUpdateFlag = true;
            _friendmenuData.DetailUpdateFlag = true;
            // The request cells are rebuilt through FriendMenuData before root_id changes, so the
            // list is current when the screen switches.
            _friendmenuData.RefreshRequestFriendListCell();

            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 3; //フレンド申請一覧
        }

//--------------------------------------------------------------------------------
// フレンド検索タブボタン
//--------------------------------------------------------------------------------

        public void FriendSearchTabBtnClickAnim()
        {
            //現在タブなら何もしない
            if( _friendmenuData.TabPosition == 4 ) return;
            // This guard checks TabPosition 4 before any animation starts.
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, FriendSearchTabBtnClick);
        }

        public void FriendSearchTabBtnClick()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SePlay(_seName);
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            _friendmenuData.SearchTxtUpdateFlag = true;
            _friendmenuData.DetailUpdateFlag = true;
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendSceneT.root_id = 5; //フレンド検索
        }

//--------------------------------------------------------------------------------
// フレンド画面に戻る
//--------------------------------------------------------------------------------


        public void ReturnFriendMenuBtnClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, ReturnFriendMenuBtnClick);
        }
        
        public void ReturnFriendMenuBtnClick()
        {
            _friendmenuData.SetMaskDisp(false);
            // Return handlers reset the state and raise the flags before playing the sound; the
            // other handlers play the sound first.
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            _friendmenuData.DetailUpdateFlag = true;
            _friendmenuData.SePlay(_seName);
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            // A root_id of 0 is the value written when leaving to the menu.
            friendSceneT.root_id = 0; //メニュー
        }

        //--------------------------------------------------------------------------------
        // フレンド申請画面に戻る
        //--------------------------------------------------------------------------------
        public void ReturnFriendRequestListBtnClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, ReturnFriendRequestListBtnClick);
        }

        public void ReturnFriendRequestListBtnClick()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            _friendmenuData.DetailUpdateFlag = true;
            _friendmenuData.SePlay(_seName);
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            // Returns to root_id 3 with the same reset and flags as the other return handlers.
            friendSceneT.root_id = 3;
        }

        public void ReturnFriendInGameListBtnClickAnim()
        {
            TweenScale tween = _friendmenuData.SetBtnClickAnime(base.gameObject);
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, ReturnFriendInGameListBtnClick);
        }

        public void ReturnFriendInGameListBtnClick()
        {
            _friendmenuData.SetMaskDisp(false);
            _friendmenuData.SortParamInit();
            _friendmenuData.FriendCountMaxViewFlag = true;
            _friendmenuData.DetailUpdateFlag = true;
            _friendmenuData.SePlay(_seName);
            SceneFriendMenu friendSceneT = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            // The in-game list return writes root_id 1, the same value as the friend list button.
            friendSceneT.root_id = 1;
        }
    }
}
