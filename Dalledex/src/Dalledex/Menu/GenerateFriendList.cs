/*
 * Builds the in-game friend list. It instantiates one cell from CellSpriteObj per entry of
 * FriendMenuData.SortFriendList and fills it with the name, message, level, last-login age, leader
 * icon, rank icon, and a badge whose content follows the current SortFlagId. Start sorts once with
 * SortFriendsBase and then builds; later re-enables call SortFriends instead. DeleteCell empties
 * the grid it finds by name. Awake and Update keep SortRequestModeFlag false, so the shared sort
 * window acts on this list while it is live.
 */
namespace Dalledex.Menu
{
    using Dalledex.Model;
    using System;
    using UnityEngine;

    public class GenerateFriendList : MonoBehaviour
    {
        private FriendMenuData _friendmenuData;
        /// <summary>
        /// Stays false until Start has run, so the OnEnable that Unity calls before Start skips the
        /// re-sort.
        /// </summary>
        private bool FirstCheck;
        private UILabel _friendInfoFont;
        private UILabel _inGameFriendListMaxFont;
        private UILabel _inGameFriendListNowFont;
        private long member_num;
        public GameObject CellSpriteObj;
        private int nextId;
        private GameObject grd;
        private GameObject sc;

        private void Awake()
        {
            // This is the flag FriendSortInfoBtn.OnEnterBtnClickEnd reads to choose SortFriends.
            // Update forces it off again every frame.
            this._friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            this._friendmenuData.SortRequestModeFlag = false;
            this.FirstCheck = false;
            this.grd = base.gameObject;
            // grd is this object, which carries the UIGrid. sc is the scroll view root, found by
            // name.
            this.sc = GameObject.Find("FriendListInGameScrollView").gameObject;
            this._inGameFriendListNowFont = GameObject.Find("InGameFriendListNowListFont").GetComponent<UILabel>();
            this._inGameFriendListMaxFont = GameObject.Find("InGameFriendListMaxListFont").GetComponent<UILabel>();
            this._friendInfoFont = GameObject.Find("FriendInfoFont").GetComponent<UILabel>();
        }

        public void CreateCell()
        {
            this.nextId = 0;
            long num = this._friendmenuData.SortFriendList.Count;
            this._inGameFriendListNowFont.text = num.ToString();
            // Displays as, for example, "/50" next to the current count label.
            this._inGameFriendListMaxFont.text = "/" + UniqueComponent<gv>.Instance.My.MaxFriendCount;
            GameHelper.Log("friend_num : " + num);
            // The friend info label is visible only when the list is empty.
            if (0L < num)
            {
                this._friendInfoFont.enabled = false;
            }
            else
            {
                this._friendInfoFont.enabled = true;
            }
            foreach (Friend friend in this._friendmenuData.SortFriendList)
            {
                GameObject obj2 = (GameObject) UnityEngine.Object.Instantiate(this.CellSpriteObj, Vector3.zero, Quaternion.identity);
                // Both assignments set the same parent, because grd is this object.
                obj2.transform.parent = base.transform;
                obj2.transform.localScale = Vector3.one;
                obj2.transform.parent = this.grd.transform;
                // nextId restarts at 0 on each call, so the cells are named FriendCell0,
                // FriendCell1 and so on for every build.
                obj2.name = "FriendCell" + this.nextId;
                this.nextId++;
                UILabel label = obj2.transform.Find("FriendListCellNemeFont").GetComponent<UILabel>();
                label.text = friend.Name;
                UILabel label2 = obj2.transform.Find("FriendListCellMessageFont").GetComponent<UILabel>();
                label2.text = friend.Message;
                UILabel label3 = obj2.transform.Find("FriendListCellLevelFont").GetComponent<UILabel>();
                label3.text = friend.Level.ToString();
                UILabel label4 = obj2.transform.Find("FriendListCellLastLoginFont").GetComponent<UILabel>();
                // The current time is taken as UTC plus nine hours, then formatted and parsed
                // back, which drops fractional seconds before the parsed LatestDate is subtracted.
                DateTime now = DateTime.UtcNow.AddHours(9.0);
                string s = now.ToString("yyyy-MM-dd HH:mm:ss");
                DateTime time2 = DateTime.Parse(s);
                // If DateTime.Parse cannot read the LatestDate string, it throws FormatException
                // and the build stops at that friend.
                DateTime time3 = DateTime.Parse(friend.LatestDate);
                TimeSpan span = time2 - time3;
                // Only the largest nonzero unit is shown. 1 day 5 hours reads as "1" plus the
                // FR_40 text; 0 days 3 hours reads as "3" plus FR_41. A LatestDate later than the
                // shifted now gives negative parts and falls through to the seconds branch.
                if (0 < span.Days)
                {
                    label4.text = span.Days + GameData.GetLocalizedText("FR_40", string.Empty);
                }
                else if (0 < span.Hours)
                {
                    label4.text = span.Hours + GameData.GetLocalizedText("FR_41", string.Empty);
                }
                else if (0 < span.Minutes)
                {
                    label4.text = span.Minutes + GameData.GetLocalizedText("FR_42", string.Empty);
                }
                else
                {
                    label4.text = span.Seconds + GameData.GetLocalizedText("FR_43", string.Empty);
                }
                GameObject iconObj = obj2.transform.Find("FriendListCellICN").gameObject;
                // Fetched again for each cell from the FriendMenuData object.
                FriendMenuCommon component = GameObject.Find("FriendMenuData").GetComponent<FriendMenuCommon>();
                component.IconChange(friend.LeaderMonsterModelId, iconObj);
                GameObject rankObj = obj2.transform.Find("FriendListCellRank").gameObject;
                UISprite sprite = rankObj.GetComponent<UISprite>();
                int num2 = (int) friend.PartyRank;
                sprite.spriteName = GameHelper.GetRankIconName(num2);
                // Resizes the rank widget to the chosen atlas sprite's native width and height.
                // The local position is saved and restored around SetRect so the resize does not
                // shift the icon.
                UISpriteData atlasSprite = sprite.GetAtlasSprite();
                UIRect rect = sprite.GetComponent<UIRect>();
                Vector3 localPosition = rect.transform.localPosition;
                rect.SetRect(0f, 0f, (float) atlasSprite.width, (float) atlasSprite.height);
                rect.transform.localPosition = localPosition;
                NumberOfSprites sprites2 = obj2.transform.FindChild("FriendListCellFriendLevel").GetComponent<NumberOfSprites>();
                // The badge follows the sort key. Keys 0 and 1 show the leader level: "M" in
                // yellow at max level, otherwise something like "L35". Key 2 shows attack in red,
                // 3 HP in green, 4 "S" plus the friend's own level, 5 the party rank letter, 6
                // rarity, and 7 the skill-up count. Any other id leaves the prefab's badge
                // unchanged.
                switch (this._friendmenuData.SortFlagId)
                {
                    case 0:
                        if (friend.LeaderLevel == friend.LeaderMaxLevel)
                        {
                            sprites2.text = "M";
                            sprites2.Yellow = true;
                            sprites2.Red = false;
                            sprites2.Green = false;
                            break;
                        }
                        sprites2.text = "L" + friend.LeaderLevel;
                        sprites2.Yellow = false;
                        sprites2.Red = false;
                        sprites2.Green = false;
                        break;

                    case 1:
                        if (friend.LeaderLevel == friend.LeaderMaxLevel)
                        {
                            sprites2.text = "M";
                            sprites2.Yellow = true;
                            sprites2.Red = false;
                            sprites2.Green = false;
                            break;
                        }
                        sprites2.text = "L" + friend.LeaderLevel;
                        sprites2.Yellow = false;
                        sprites2.Red = false;
                        sprites2.Green = false;
                        break;

                    case 2:
                        sprites2.text = friend.LeaderAttack.ToString();
                        sprites2.Yellow = false;
                        sprites2.Red = true;
                        sprites2.Green = false;
                        break;

                    case 3:
                        sprites2.text = friend.LeaderHp.ToString();
                        sprites2.Yellow = false;
                        sprites2.Red = false;
                        sprites2.Green = true;
                        break;

                    case 4:
                        sprites2.text = "S" + friend.Level;
                        sprites2.Yellow = false;
                        sprites2.Red = false;
                        sprites2.Green = false;
                        break;

                    case 5:
                        string rankText = null;
                        // PartyRank 1..8 maps to A..H. For example, 3 becomes case 2, which gives
                        // "C". Any other rank leaves rankText null.
                        switch (num2 - 1)
                        {
                            case 0:
                                rankText = "A";
                                break;

                            case 1:
                                rankText = "B";
                                break;

                            case 2:
                                rankText = "C";
                                break;

                            case 3:
                                rankText = "D";
                                break;

                            case 4:
                                rankText = "E";
                                break;

                            case 5:
                                rankText = "F";
                                break;

                            case 6:
                                rankText = "G";
                                break;

                            case 7:
                                rankText = "H";
                                break;
                        }
                        sprites2.text = rankText;
                        sprites2.Yellow = false;
                        sprites2.Red = false;
                        sprites2.Green = false;
                        break;

                    case 6:
                        sprites2.text = friend.LeaderRarity.ToString();
                        sprites2.Yellow = false;
                        sprites2.Red = false;
                        sprites2.Green = false;
                        break;

                    case 7:
                        sprites2.text = friend.LeaderSkillUpCount.ToString();
                        sprites2.Yellow = false;
                        sprites2.Red = false;
                        sprites2.Green = false;
                        break;
                }
            }
            // Lays out the new children in grid order and resets the scroll view to its start
            // position.
            UIGrid grid = this.grd.transform.GetComponent("UIGrid") as UIGrid;
            grid.Reposition();
            this.sc.GetComponentInChildren<UIScrollView>().ResetPosition();
        }

        public void DeleteCell()
        {
            GameObject obj2 = GameObject.Find("FriendListInGameGrid");
            if (obj2 != null)
            {
                Transform transform = obj2.transform;
                // Always removes child 0. The loop relies on NGUITools.Destroy detaching that
                // child right away; otherwise childCount would never drop.
                while (transform.childCount > 0)
                {
                    NGUITools.Destroy(transform.GetChild(0).gameObject);
                }
            }
        }

        private void OnEnable()
        {
            // Skipped on the first enable, because Start does the initial sort and build itself.
            // Later re-enables only re-sort; they do not call CreateCell here.
            if (this.FirstCheck)
            {
                this._friendmenuData.SortFriends();
            }
        }

        private void Start()
        {
            this._friendmenuData.SortFriendsBase();
            this.FirstCheck = true;
            this.CreateCell();
        }

        private void Update()
        {
            // Reasserted every frame, so the request list generator's true value does not linger
            // while this list is active.
            this._friendmenuData.SortRequestModeFlag = false;
            // Shows the info label again if SortFriendList becomes empty after the cells were
            // built. This method never hides the label.
            if (!this._friendInfoFont.enabled && (this._friendmenuData.SortFriendList.Count == 0))
            {
                this._friendInfoFont.enabled = true;
            }
        }
    }
}
