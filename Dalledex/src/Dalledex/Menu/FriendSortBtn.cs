/*
 * Drives the friend menu's sort button. A click plays a scale tween. When the tween finishes, the
 * button opens the sort window and copies the current sort settings from the shared FriendMenuData
 * into its Dummy fields, so that Cancel can put them back. Every frame, Update rewrites the
 * button's two captions from SortFlagId and SortOrderFlag, and it moves the caption to a separate
 * child label for two of the sort keys.
 */
namespace Dalledex.Menu
{
    using UnityEngine;

    public class FriendSortBtn : MonoBehaviour
    {
        [SerializeField]
        private string _seName;
        /// <summary>
        /// Localization keys indexed by SortFlagId, so SortFlagId must stay in 0..7. The entries at
        /// index 2 and 3 are the ones Update routes to the SortUpFontAdlib child.
        /// </summary>
        private string[] _sortUpFont = new string[] { "FR_20", "FR_21", "FR_22", "FR_23", "FR_24", "FR_25", "FR_26", "FR_27" };
        private FriendMenuData _friendmenuData;

        public void BtnClickAnim()
        {
            // The sort window opens only from the tween's onFinished callback, so the press
            // animation completes before SortBtnClick runs.
            TweenScale animation = this._friendmenuData.SetBtnClickAnime(base.gameObject);
            animation.ResetToBeginning();
            animation.Play();
            EventDelegate.Add(animation.onFinished, new EventDelegate.Callback(this.SortBtnClick));
        }

        private void OnEnable()
        {
            this._friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // Unity runs OnEnable before Start, so the lookup is done here as well. Each time the
            // button is enabled, the sort key goes back to index 0.
            this._friendmenuData.SortFlagId = 0;
        }

        public void SortBtnClick()
        {
            this._friendmenuData.SetMaskDisp(false);
            this._friendmenuData.SePlay(this._seName);
            SceneFriendMenu friendMenu = GameObject.Find("FriendMenu").GetComponent<SceneFriendMenu>();
            friendMenu.WarningDisp(true, "IconSortWindow", string.Empty);
            this._friendmenuData.SortInfoUpdateFlag = true;
            // These copies are what FriendSortInfoBtn.OnCancelBtnClickEnd writes back, so they
            // must be taken here, before the window lets the user change anything.
            this._friendmenuData.SortOrderFlagDummy = this._friendmenuData.SortOrderFlag;
            this._friendmenuData.SortFlagIdDummy = this._friendmenuData.SortFlagId;
            int index = 0;
            // Copies element by element into the existing Dummy arrays, which must be at least as
            // long as the live ones.
            foreach (bool elementFlag in this._friendmenuData.SortElementFlag)
            {
                this._friendmenuData.SortElementFlagDummy[index] = elementFlag;
                index++;
            }
            index = 0;
            foreach (bool tapFlag in this._friendmenuData.SortTapFlag)
            {
                this._friendmenuData.SortTapFlagDummy[index] = tapFlag;
                index++;
            }
        }

        private void Start()
        {
            this._friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }

        private void Update()
        {
            UILocalize localize = base.transform.FindChild("SortUpFont").gameObject.GetComponent<UILocalize>();
            // For example, SortFlagId 2 picks "FR_22". The localized text is fetched again on
            // every frame, not cached.
            localize.key = this._sortUpFont[this._friendmenuData.SortFlagId];
            localize.value = GameData.GetLocalizedText(localize.key, string.Empty);
            localize = base.transform.FindChild("SortDownFont").gameObject.GetComponent<UILocalize>();
            // true picks "FR_28" and false picks "FR_29". FriendSortInfo reads the same flag to
            // light its up tab.
            localize.key = this._friendmenuData.SortOrderFlag ? "FR_28" : "FR_29";
            localize.value = GameData.GetLocalizedText(localize.key, string.Empty);
            // For the keys at index 2 and 3, the text goes to SortUpFontAdlib and the normal
            // SortUpFont child is hidden. Every other key reverses the two.
            if ((this._sortUpFont[this._friendmenuData.SortFlagId] == "FR_22") || (this._sortUpFont[this._friendmenuData.SortFlagId] == "FR_23"))
            {
                base.transform.FindChild("SortUpFontAdlib").gameObject.SetActive(true);
                base.transform.FindChild("SortUpFont").gameObject.SetActive(false);
                localize = base.transform.FindChild("SortUpFontAdlib").gameObject.GetComponent<UILocalize>();
                localize.key = this._sortUpFont[this._friendmenuData.SortFlagId];
                localize.value = GameData.GetLocalizedText(localize.key, string.Empty);
            }
            else
            {
                base.transform.FindChild("SortUpFontAdlib").gameObject.SetActive(false);
                base.transform.FindChild("SortUpFont").gameObject.SetActive(true);
            }
        }
    }
}
