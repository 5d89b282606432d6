/*
 * Redraws the sort window every frame from the shared FriendMenuData state. The ascending and
 * descending tabs follow SortOrderFlag, and the select-all tab follows SortSelectAllFlag. Each
 * element icon and tap icon is drawn full white or dimmed to 0.3 grey according to its flag. The
 * key button whose index equals SortFlagId is drawn green with a yellow label. Nothing here
 * changes state: the FriendSortInfoBtn handlers do that, so a click shows up on the next frame.
 */
namespace Dalledex.Menu
{
    using UnityEngine;

    public class FriendSortInfo : MonoBehaviour
    {
        private FriendMenuData _friendmenuData;
        /// <summary>
        /// Child button names, parallel by index to _sortUpFontLabel. Position i is the button for
        /// SortFlagId i, so both arrays must keep the same order and a length of 8.
        /// </summary>
        private string[] _sortUpFont = new string[] { "GetBtn", "LevelBtn", "AtkBtn", "HpBtn", "ElementBtn", "RareBtn", "TypeBtn", "SkillLvBtn" };
        private string[] _sortUpFontLabel = new string[] { "GetFont", "LevelFont", "AtkFont", "HpFont", "ElementFont", "RareFont", "TypeFont", "SkillLvFont" };
        /// <summary>
        /// Five icon names indexed in step with SortElementFlag. A flag array longer than five
        /// would run past the end of this one.
        /// </summary>
        private string[] _sortElementFont = new string[] { "ElementIconFire", "ElementIconWater", "ElementIconWood", "ElementIconDark", "ElementIconLight" };
        /// <summary>
        /// Nine icon names indexed in step with SortTapFlag, under the same length rule.
        /// </summary>
        private string[] _sortTapFont = new string[] { "TapIcon1", "TapIcon2", "TapIcon3", "TapIcon4", "TapIcon5", "TapIcon6", "TapIcon7", "TapIcon8", "TapIcon9" };

        private void Start()
        {
            this._friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
        }

        private void Update()
        {
            // Looked up every frame rather than cached. It is the FriendMenuCommon component on
            // the same object that holds FriendMenuData.
            FriendMenuCommon menuCommon = GameObject.Find("FriendMenuData").GetComponent<FriendMenuCommon>();
            UISprite ascendingBtn = base.transform.FindChild("AscendingBtn").GetComponent<UISprite>();
            UISprite descendingBtn = base.transform.FindChild("DescendingBtn").GetComponent<UISprite>();
            UISprite ascendingText = base.transform.FindChild("AscendingText").GetComponent<UISprite>();
            UISprite descendingText = base.transform.FindChild("DescendingText").GetComponent<UISprite>();
            // true lights the up tab and its text and turns the down ones off. false does the
            // reverse, so exactly one of the pair is on.
            if (this._friendmenuData.SortOrderFlag)
            {
                ascendingBtn.spriteName = "btn_tab_on";
                descendingBtn.spriteName = "btn_tab_off";
                ascendingText.spriteName = "icon_text_up_on";
                descendingText.spriteName = "icon_text_down_off";
            }
            else
            {
                ascendingBtn.spriteName = "btn_tab_off";
                descendingBtn.spriteName = "btn_tab_on";
                ascendingText.spriteName = "icon_text_up_off";
                descendingText.spriteName = "icon_text_down_on";
            }
            UISprite selectAllBtn = base.transform.FindChild("SelectAllBtn").GetComponent<UISprite>();
            UISprite selectAllText = selectAllBtn.transform.FindChild("SelectAllText").GetComponent<UISprite>();
            if (this._friendmenuData.SortSelectAllFlag)
            {
                selectAllBtn.spriteName = "btn_tab_on";
                selectAllText.spriteName = "icon_text_all_on";
            }
            else
            {
                selectAllBtn.spriteName = "btn_tab_off";
                selectAllText.spriteName = "icon_text_all_off";
            }
            int index = 0;
            // The index advances with the enumeration, so flag k tints _sortElementFont[k]. For
            // example, flags starting true, false leave ElementIconFire white and ElementIconWater
            // at 0.3 grey.
            foreach (bool elementFlag in this._friendmenuData.SortElementFlag)
            {
                if (elementFlag)
                {
                    menuCommon.IconSetColor(base.transform.FindChild(this._sortElementFont[index]).gameObject, new Color(1f, 1f, 1f));
                }
                else
                {
                    menuCommon.IconSetColor(base.transform.FindChild(this._sortElementFont[index]).gameObject, new Color(0.3f, 0.3f, 0.3f));
                }
                index++;
            }
            index = 0;
            foreach (bool tapFlag in this._friendmenuData.SortTapFlag)
            {
                if (tapFlag)
                {
                    menuCommon.IconSetColor(base.transform.FindChild(this._sortTapFont[index]).gameObject, new Color(1f, 1f, 1f));
                }
                else
                {
                    menuCommon.IconSetColor(base.transform.FindChild(this._sortTapFont[index]).gameObject, new Color(0.3f, 0.3f, 0.3f));
                }
                index++;
            }
            // Walks all eight keys, so the previously selected key is reset to grey as well. A
            // SortFlagId outside 0..7 highlights none of them.
            for (int i = 0; i < this._sortUpFont.Length; i++)
            {
                UISprite keyBtn = base.transform.FindChild(this._sortUpFont[i]).GetComponent<UISprite>();
                UILabel label = keyBtn.transform.FindChild(this._sortUpFontLabel[i]).GetComponent<UILabel>();
                if (i == this._friendmenuData.SortFlagId)
                {
                    keyBtn.spriteName = "btn_bg_green_5";
                    label.color = new Color(1f, 1f, 0f);
                }
                else
                {
                    keyBtn.spriteName = "btn_bg_gray_5";
                    label.color = Color.white;
                }
            }
        }
    }
}
