/*
 * Handles the buttons inside the sort window. Each public On...Click method plays a scale tween
 * taken from FriendMenuData and defers the real work to its matching ...End method on the tween's
 * onFinished. The End methods edit the live sort settings in FriendMenuData and mostly set
 * SortInfoUpdateFlag. Enter keeps the edits and re-sorts; Cancel copies back the Dummy snapshot
 * taken by FriendSortBtn.SortBtnClick. Which list Enter re-sorts depends on SortRequestModeFlag,
 * which the list generators set every frame.
 */
namespace Dalledex.Menu
{
    using UnityEngine;

    public class FriendSortInfoBtn : MonoBehaviour
    {
        /// <summary>
        /// Its meaning depends on the handler wired to the button: an element index, a tap index, a
        /// sort key id, or an order selector where 1 means SortOrderFlag true.
        /// </summary>
        public int _id;
        private FriendMenuData _friendmenuData;
        [SerializeField]
        private string _seName;

        private void Start()
        {
            this._friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }

        public void OnCancelBtnClick()
        {
            // Every Click method uses the reference cached in Start.
            TweenScale animation = this._friendmenuData.SetBtnClickAnime(base.gameObject);
            animation.ResetToBeginning();
            animation.Play();
            EventDelegate.Add(animation.onFinished, new EventDelegate.Callback(this.OnCancelBtnClickEnd));
        }

        public void OnCancelBtnClickEnd()
        {
            // Every End method first calls SetMaskDisp(false) and plays the button's sound effect
            // before changing any state.
            this._friendmenuData.SetMaskDisp(false);
            this._friendmenuData.SePlay(this._seName);
            SceneFriendMenu friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            FriendMenuData data = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // Restores the values saved when the window opened, so edits made in the window do not
            // survive a cancel.
            data.SortOrderFlag = data.SortOrderFlagDummy;
            data.SortFlagId = data.SortFlagIdDummy;
            int index = 0;
            // Copies by index into the live arrays, so the Dummy arrays must not be longer than
            // them.
            foreach (bool elementFlag in data.SortElementFlagDummy)
            {
                data.SortElementFlag[index] = elementFlag;
                index++;
            }
            index = 0;
            foreach (bool tapFlag in data.SortTapFlagDummy)
            {
                data.SortTapFlag[index] = tapFlag;
                index++;
            }
            friendMenu.WarningDisp(false, "IconSortWindow", string.Empty);
        }

        public void OnElementClick()
        {
            TweenScale animation = this._friendmenuData.SetBtnClickAnime(base.gameObject);
            animation.ResetToBeginning();
            animation.Play();
            EventDelegate.Add(animation.onFinished, new EventDelegate.Callback(this.OnElementClickEnd));
        }

        public void OnElementClickEnd()
        {
            this._friendmenuData.SetMaskDisp(false);
            this._friendmenuData.SePlay(this._seName);
            FriendMenuData data = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // Flips one element flag. _id must be a valid index: 0..4 for the five icons
            // FriendSortInfo draws.
            data.SortElementFlag[this._id] = !data.SortElementFlag[this._id];
            data.SortSelectAllCheck();
            data.SortInfoUpdateFlag = true;
        }

        public void OnEnterBtnClick()
        {
            TweenScale animation = this._friendmenuData.SetBtnClickAnime(base.gameObject);
            animation.ResetToBeginning();
            animation.Play();
            EventDelegate.Add(animation.onFinished, new EventDelegate.Callback(this.OnEnterBtnClickEnd));
        }

        public void OnEnterBtnClickEnd()
        {
            this._friendmenuData.SetMaskDisp(false);
            this._friendmenuData.SePlay(this._seName);
            SceneFriendMenu friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            FriendMenuData data = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // The other handlers already applied the settings live. Enter only marks the update
            // and re-sorts.
            data.SortUpdateFlag = true;
            // GenerateFriendRequestList sets this true every frame and GenerateFriendList sets it
            // false, so the sort hits the list whose Update last ran.
            if (data.SortRequestModeFlag)
            {
                data.SortRequestFriends();
            }
            else
            {
                data.SortFriends();
            }
            friendMenu.WarningDisp(false, "IconSortWindow", string.Empty);
        }

        public void OnFlagIdClick()
        {
            TweenScale animation = this._friendmenuData.SetBtnClickAnime(base.gameObject);
            animation.ResetToBeginning();
            animation.Play();
            EventDelegate.Add(animation.onFinished, new EventDelegate.Callback(this.OnFlagIdClickEnd));
        }

        public void OnFlagIdClickEnd()
        {
            this._friendmenuData.SetMaskDisp(false);
            this._friendmenuData.SePlay(this._seName);
            FriendMenuData data = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // _id becomes the sort key. FriendSortInfo highlights by it and the cell generators
            // switch on it, so it must lie in 0..7.
            data.SortFlagId = this._id;
            data.SortInfoUpdateFlag = true;
        }

        public void OnOrderClick()
        {
            TweenScale animation = this._friendmenuData.SetBtnClickAnime(base.gameObject);
            animation.ResetToBeginning();
            animation.Play();
            EventDelegate.Add(animation.onFinished, new EventDelegate.Callback(this.OnOrderClickEnd));
        }

        public void OnOrderClickEnd()
        {
            this._friendmenuData.SetMaskDisp(false);
            this._friendmenuData.SePlay(this._seName);
            FriendMenuData data = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // Only _id 1 sets true. Any other id, not just 0, sets false.
            if (this._id == 1)
            {
                data.SortOrderFlag = true;
            }
            else
            {
                data.SortOrderFlag = false;
            }
            data.SortInfoUpdateFlag = true;
        }

        public void OnSelectAllClick()
        {
            TweenScale animation = this._friendmenuData.SetBtnClickAnime(base.gameObject);
            animation.ResetToBeginning();
            animation.Play();
            EventDelegate.Add(animation.onFinished, new EventDelegate.Callback(this.OnSelectAllClickEnd));
        }

        public void OnSelectAllClickEnd()
        {
            this._friendmenuData.SetMaskDisp(false);
            this._friendmenuData.SePlay(this._seName);
            FriendMenuData data = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // Unlike the toggle handlers, this path only turns the select-all state on; it never
            // switches it off.
            data.SortSelectAllFlag = true;
            data.SortSelectAll();
            data.SortInfoUpdateFlag = true;
        }

        public void OnTapClick()
        {
            TweenScale animation = this._friendmenuData.SetBtnClickAnime(base.gameObject);
            animation.ResetToBeginning();
            animation.Play();
            EventDelegate.Add(animation.onFinished, new EventDelegate.Callback(this.OnTapClickEnd));
        }

        public void OnTapClickEnd()
        {
            this._friendmenuData.SetMaskDisp(false);
            this._friendmenuData.SePlay(this._seName);
            FriendMenuData data = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // Same toggle rule as the element handler, over the nine tap flags, so _id must be
            // 0..8.
            data.SortTapFlag[this._id] = !data.SortTapFlag[this._id];
            data.SortSelectAllCheck();
            data.SortInfoUpdateFlag = true;
        }
    }
}
