/*
 * Redraws the sort-condition panel of the monster box screen from the sort settings held on the
 * shared MonsterBoxData object. Start finds that object and places a copy of the panel prefab
 * under this object. Update polls SortInfoUpdateFlag, clears it, and repaints from either the
 * illustrated-book settings or the normal settings, depending on SortIllustratedFlag. Both repaint
 * paths set the ascending/descending tabs and the select-all tab, tint the element and tap icons,
 * and highlight the selected sort key. When another component has set SortStartFlag, the next
 * repaint also plays a short bounce on the panel, and Start must have run before any repaint
 * because both paths draw into the copied panel.
 */
using UnityEngine;

/// <summary>
/// モンスター画面用 ソート条件 表示
/// </summary>
namespace Dalledex.Menu
{
    public class MonsterSortInfo : MonoBehaviour
    {
        /// <summary>
        /// Shared sort state, found by name in Start. Update reads and clears its
        /// SortInfoUpdateFlag, and both repaint paths read every displayed setting from it.
        /// </summary>
        private MonsterBoxData _monsterData;
        /// <summary>
        /// Raised through SortStartFlag and consumed by the next repaint, so the bounce plays once
        /// per request.
        /// </summary>
        private bool          _sortStartFlag = false;

        /// <summary> 通常アイコンソート条件表示Font </summary>
        private string[] _sortUpFont = 
        {
            "GetBtn", 
            "LevelBtn",
            "AtkBtn",
            "HpBtn", 
            "ElementBtn", 
            "RareBtn", 
            "TypeBtn", 
            "CostBtn",
        };
        /// <summary>
        /// Label child names paired by index with _sortUpFont. Index i is drawn as selected when it
        /// equals GetSortFlagId(), so both arrays must keep the same order and the same length of
        /// eight entries.
        /// </summary>
        private string[] _sortUpFontLabel = 
        {
            "GetFont",
            "LevelFont", 
            "AtkFont", 
            "HpFont",
            "ElementFont",
            "RareFont",
            "TypeFont",
            "CostFont",
        };
        /// <summary> 図鑑アイコンソート条件表示Font </summary>
        private string[] _illSortUpFont = 
        {
            "NumberBtn", 
            "TribeBtn", 
            "ElementBtn", 
            "RareBtn", 
            "TypeBtn", 
            "CostBtn",
        };
        /// <summary>
        /// Label child names paired by index with _illSortUpFont. Both arrays have six entries, and
        /// an index is compared with IllSortFlagId.
        /// </summary>
        private string[] _illSortUpFontLabel = 
        {
            "NumberFont",
            "TribeFont",
            "ElementFont",
            "RareFont",
            "TypeFont",
            "CostFont",
        };
        /// <summary>
        /// Element icon child names, looked up by position in the element flag list. A flag list
        /// longer than these five entries makes the lookup throw IndexOutOfRangeException.
        /// </summary>
        private string[] _sortElementFont = 
        {
            "ElementIconFire", 
            "ElementIconWater", 
            "ElementIconWood", 
            "ElementIconLight", 
            "ElementIconDark",
        };

        /// <summary> サイド条件付きのソートタブ </summary>
        private string[] _sortTapFont = 
        {
            "TapIcon1", 
            "TapIcon2", 
            "TapIcon3", 
            "TapIcon4", 
            "TapIcon5",
            "TapIcon6",
            "TapIcon7",
            "TapIcon8",
            "TapIcon9",
        };
        /// <summary> ソート画面派生先 </summary>
        [SerializeField]
        private GameObject _sortBaseObj = null;
        /// <summary> ソート画面派生先本体 </summary>
        private GameObject _sortBaseCloneObj = null;

        /// <summary>
        /// Lets another component ask for the bounce animation. Update resets the flag to false
        /// once the animation has started.
        /// </summary>
        public bool SortStartFlag
        {
            get
            {
                return _sortStartFlag;
            }

            set
            {
                _sortStartFlag = value;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        void Start()
        {
            // If no active object named MonsterBoxData exists, Find returns null and this line
            // throws, so that object must be in the scene before this Start runs.
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

            //ソート画面派生先作成
            _sortBaseCloneObj = NGUITools.AddChild(gameObject, _sortBaseObj);
            // Gives the copy the prefab's name, so child lookups and other code that search by
            // that name find it.
            _sortBaseCloneObj.name = _sortBaseObj.name;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        void Update()
        {
            // Nothing is redrawn until a button handler sets SortInfoUpdateFlag, so an idle panel
            // costs one flag check per frame.
            if (_monsterData.SortInfoUpdateFlag == false)
            {
                return;
            }
            // The flag is cleared before repainting, so each request produces exactly one repaint.
            _monsterData.SortInfoUpdateFlag = false;

            // Illustrated mode keeps its own settings (the IllSort* properties), while normal mode
            // reads through getter methods. The choice is made again on every repaint.
            if(_monsterData.SortIllustratedFlag == true)
            {
                SortUpdateIllustrated();
            }
            else
            {
                SortUpdateNormal();
            }

            // The bounce only runs after a repaint, so a SortStartFlag raised while no update is
            // pending waits for the next SortInfoUpdateFlag.
            if (_sortStartFlag == true)
            {
                _sortStartFlag = false;
                // Begin tweens the scale toward 1 over 0.5 seconds. Setting from afterwards makes
                // the panel start at 1.05 and settle back to 1 with the BounceIn ease.
                TweenScale tweenScale = TweenScale.Begin(this.gameObject, 0.5f, Vector3.one);	
                tweenScale.from = new Vector3(1.05f, 1.05f, 1f);
                tweenScale.method = UITweener.Method.BounceIn;
            }
        }

        /// <summary>
        /// 通常アイコンソート表示更新
        /// </summary>
        private void SortUpdateNormal()
        {
            // MonsterBoxCommon lives on the same MonsterBoxData object and is looked up on each
            // repaint. It supplies IconSetColor for the icon tinting below.
            MonsterBoxCommon monsterCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
            GameObject obj = _sortBaseCloneObj;

            // sortOrderBtn is the AscendingBtn child and ascendingBtn is the DescendingBtn child.
            // The two text sprites follow the same pairing.
            UISprite sortOrderBtn = obj.transform.FindChild("AscendingBtn").GetComponent<UISprite>();
            UISprite ascendingBtn = obj.transform.FindChild("DescendingBtn").GetComponent<UISprite>();

            UISprite sortOrderText = obj.transform.FindChild("AscendingText").GetComponent<UISprite>();
            UISprite ascendingText = obj.transform.FindChild("DescendingText").GetComponent<UISprite>();

            //昇順降順
            if (_monsterData.GetSortOrderFlag() == true)
            {
                // When GetSortOrderFlag() is true, the ascending tab and its up text are drawn on
                // and the descending pair off. When it is false, the pairs swap.
                sortOrderBtn.spriteName = "btn_tab_on";
                ascendingBtn.spriteName = "btn_tab_off";
                sortOrderText.spriteName = "icon_text_up_on";
                ascendingText.spriteName = "icon_text_down_off";
            }
            else
            {
                sortOrderBtn.spriteName = "btn_tab_off";
                ascendingBtn.spriteName = "btn_tab_on";
                sortOrderText.spriteName = "icon_text_up_off";
                ascendingText.spriteName = "icon_text_down_on";
            }
            // UIButton swaps sprites on hover and press, then restores normalSprite. Copying the
            // chosen sprite name here keeps the button from reverting to its previous on/off look
            // after interaction.
            UIButton obuttSimple = obj.transform.FindChild("AscendingBtn").GetComponent<UIButton>();
            if (obuttSimple != null)
            {
                obuttSimple.normalSprite = sortOrderBtn.spriteName;
            }
            obuttSimple = obj.transform.FindChild("DescendingBtn").GetComponent<UIButton>();
            if (obuttSimple != null)
            {
                obuttSimple.normalSprite = ascendingBtn.spriteName;
            }

            //全て
            UISprite elementAllBtn = obj.transform.FindChild("SelectAllBtn").GetComponent<UISprite>();
            UISprite elementAllText = elementAllBtn.transform.FindChild("SelectAllText").GetComponent<UISprite>();
            if (_monsterData.GetSortSelectAllFlag() == true)
            {
                // The select-all tab and its text switch together between the on and off sprites,
                // following GetSortSelectAllFlag().
                elementAllBtn.spriteName = "btn_tab_on";
                elementAllText.spriteName = "icon_text_all_on";
            }
            else
            {
                elementAllBtn.spriteName = "btn_tab_off";
                elementAllText.spriteName = "icon_text_all_off";
            }
            obuttSimple = obj.transform.FindChild("SelectAllBtn").GetComponent<UIButton>();
            if (obuttSimple != null)
            {
                obuttSimple.normalSprite = elementAllBtn.spriteName;
            }

            //属性
            int cnt = 0;
            // Flag position cnt maps to _sortElementFont[cnt]. True tints the icon white (full
            // colour) and false dims it to 0.3 grey, so flags {true, false, …} leave
            // ElementIconFire bright and ElementIconWater dimmed.
            bool[] elementFlag = _monsterData.GetSortElementFlagList().ToArray();
            foreach (bool tapFlag in elementFlag)
            {
                if (tapFlag == true)
                {
                    monsterCommon.IconSetColor(obj.transform.FindChild(_sortElementFont[cnt]).gameObject, new Color(1f, 1f, 1f));
                }
                else
                {
                    monsterCommon.IconSetColor(obj.transform.FindChild(_sortElementFont[cnt]).gameObject, new Color(0.3f, 0.3f, 0.3f));
                }
                cnt++;
            }

            //タップ
            cnt = 0;
            // Tap flags map by index to TapIcon1–TapIcon9 with the same white/grey tinting, so at
            // most nine flags can be shown.
            bool[] tapFlags = _monsterData.GetSortTapFlagList().ToArray();
            foreach (bool tapFlag in tapFlags)
            {
                if (tapFlag == true)
                {
                    monsterCommon.IconSetColor(obj.transform.FindChild(_sortTapFont[cnt]).gameObject, new Color(1f, 1f, 1f));
                }
                else
                {
                    monsterCommon.IconSetColor(obj.transform.FindChild(_sortTapFont[cnt]).gameObject, new Color(0.3f, 0.3f, 0.3f));
                }
                cnt++;
            }

            //各ソート条件
            for (int cnt2 = 0; cnt2 < _sortUpFont.Length; cnt2++)
            {
                // Exactly one key looks selected: the button whose index equals GetSortFlagId()
                // gets the green background and a yellow label, and all others get grey with a
                // white label. For example, id 2 highlights AtkBtn. An id outside 0–7 leaves every
                // key grey.
                UISprite sortSprite = obj.transform.FindChild(_sortUpFont[cnt2]).gameObject.GetComponent<UISprite>();
                UILabel sortLabel = sortSprite.transform.FindChild(_sortUpFontLabel[cnt2]).GetComponent<UILabel>();

                if (cnt2 == _monsterData.GetSortFlagId())
                {
                    sortSprite.spriteName = "btn_bg_green_5";
                    sortLabel.color = new Color(1f, 1f, 0f);
                }
                else
                {
                    sortSprite.spriteName = "btn_bg_gray_5";
                    sortLabel.color = new Color(1f, 1f, 1f);
                }
                // Same normalSprite sync as the tabs, so hover and press do not restore the
                // previous background.
                UIButton obutt = obj.transform.FindChild(_sortUpFont[cnt2]).gameObject.GetComponent<UIButton>();
                if(obutt != null)
                {
                    obutt.normalSprite = sortSprite.spriteName;
                }
            }
        }

        /// <summary>
        /// 図鑑アイコンソート表示更新
        /// </summary>
        private void SortUpdateIllustrated()
        {
            // Same layout and steps as SortUpdateNormal. Only the settings source differs, and the
            // sort keys come from the six-entry illustrated arrays.
            MonsterBoxCommon  monsterCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
            GameObject        obj           = _sortBaseCloneObj;

            UISprite sortOrderBtn = obj.transform.FindChild("AscendingBtn").GetComponent<UISprite>();
            UISprite ascendingBtn = obj.transform.FindChild("DescendingBtn").GetComponent<UISprite>();

            UISprite sortOrderText = obj.transform.FindChild("AscendingText").GetComponent<UISprite>();
            UISprite ascendingText = obj.transform.FindChild("DescendingText").GetComponent<UISprite>();

            //昇順降順
            if (_monsterData.IllSortOrderFlag == true)
            {
                // Driven by IllSortOrderFlag: true lights the ascending tab and up text, false
                // lights the descending pair.
                sortOrderBtn.spriteName = "btn_tab_on";
                ascendingBtn.spriteName = "btn_tab_off";
                sortOrderText.spriteName = "icon_text_up_on";
                ascendingText.spriteName = "icon_text_down_off";
            }
            else
            {
                sortOrderBtn.spriteName = "btn_tab_off";
                ascendingBtn.spriteName = "btn_tab_on";
                sortOrderText.spriteName = "icon_text_up_off";
                ascendingText.spriteName = "icon_text_down_on";
            }
            // Keeps each tab's UIButton resting sprite in step with the sprite just chosen.
            UIButton obuttSimple = obj.transform.FindChild("AscendingBtn").GetComponent<UIButton>();
            if (obuttSimple != null)
            {
                obuttSimple.normalSprite = sortOrderBtn.spriteName;
            }
            obuttSimple = obj.transform.FindChild("DescendingBtn").GetComponent<UIButton>();
            if (obuttSimple != null)
            {
                obuttSimple.normalSprite = ascendingBtn.spriteName;
            }
            //全て
            UISprite elementAllBtn = obj.transform.FindChild("SelectAllBtn").GetComponent<UISprite>();
            UISprite elementAllText = elementAllBtn.transform.FindChild("SelectAllText").GetComponent<UISprite>();
            // The select-all state comes from IllSortSelectAllFlag in this mode.
            if (_monsterData.IllSortSelectAllFlag == true)
            {
                elementAllBtn.spriteName = "btn_tab_on";
                elementAllText.spriteName = "icon_text_all_on";
            }
            else
            {
                elementAllBtn.spriteName = "btn_tab_off";
                elementAllText.spriteName = "icon_text_all_off";
            }
            obuttSimple = obj.transform.FindChild("SelectAllBtn").GetComponent<UIButton>();
            if (obuttSimple != null)
            {
                obuttSimple.normalSprite = elementAllBtn.spriteName;
            }

            //属性
            int cnt = 0;
            // Illustrated mode reuses the same five element icons as normal mode. Position cnt in
            // IllSortElementFlag picks _sortElementFont[cnt].
            bool[] elementFlag = _monsterData.IllSortElementFlag.ToArray();
            foreach (bool tapFlag in elementFlag)
            {
                if (tapFlag == true)
                {
                    monsterCommon.IconSetColor(obj.transform.FindChild(_sortElementFont[cnt]).gameObject, new Color(1f, 1f, 1f));
                }
                else
                {
                    monsterCommon.IconSetColor(obj.transform.FindChild(_sortElementFont[cnt]).gameObject, new Color(0.3f, 0.3f, 0.3f));
                }
                cnt++;
            }

            //タップ
            cnt = 0;
            // IllSortTapFlag drives TapIcon1–TapIcon9 by index, in the same way as the normal tap
            // flags.
            bool[] tapFlags = _monsterData.IllSortTapFlag.ToArray();
            foreach (bool tapFlag in tapFlags)
            {
                if (tapFlag == true)
                {
                    monsterCommon.IconSetColor(obj.transform.FindChild(_sortTapFont[cnt]).gameObject, new Color(1f, 1f, 1f));
                }
                else
                {
                    monsterCommon.IconSetColor(obj.transform.FindChild(_sortTapFont[cnt]).gameObject, new Color(0.3f, 0.3f, 0.3f));
                }
                cnt++;
            }

            //各ソート条件
            for (int cnt2 = 0; cnt2 < _illSortUpFont.Length; cnt2++)
            {
                // The button at index IllSortFlagId is highlighted. For example, IllSortFlagId 1
                // highlights TribeBtn and greys the other five.
                UISprite sortSprite = obj.transform.FindChild(_illSortUpFont[cnt2]).gameObject.GetComponent<UISprite>();
                UILabel sortLabel = sortSprite.transform.FindChild(_illSortUpFontLabel[cnt2]).GetComponent<UILabel>();

                if (cnt2 == _monsterData.IllSortFlagId)
                {
                    sortSprite.spriteName = "btn_bg_green_5";
                    sortLabel.color = new Color(1f, 1f, 0f);
                }
                else
                {
                    sortSprite.spriteName = "btn_bg_gray_5";
                    sortLabel.color = new Color(1f, 1f, 1f);
                }
                // Same resting-sprite sync for the illustrated sort key buttons.
                UIButton obutt = obj.transform.FindChild(_illSortUpFont[cnt2]).gameObject.GetComponent<UIButton>();
                if (obutt != null)
                {
                    obutt.normalSprite = sortSprite.spriteName;
                }
            }
        }
    }
}
