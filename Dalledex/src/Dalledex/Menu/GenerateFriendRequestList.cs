/*
 * Builds the pending friend request list from FriendMenuData.SortFriendRequestList. Its cells
 * match the friend list's, plus a button sprite for the leader icon and explicit vertical
 * placement. LateUpdate switches the info label, the "no requests" label, the reject button and
 * the sort button among three states (loading, empty, filled), and after each build it snaps the
 * grid back to its default height once. Awake and Update keep SortRequestModeFlag true, so the
 * shared sort window re-sorts this list.
 */
namespace Dalledex.Menu
{
    using Dalledex.Model;
    using System;
    using UnityEngine;

    public class GenerateFriendRequestList : MonoBehaviour
    {
        /// <summary>
        /// CreateCell sets this and the next LateUpdate clears it, so the grid position reset
        /// happens once per build, after ResetPosition.
        /// </summary>
        private bool _isReposition;
        private bool FirstCheck;
        private FriendMenuData _friendmenuData;
        /// <summary>
        /// Read from the UIGrid once in Awake and used to stack the cells.
        /// </summary>
        private float _cellHeight;
        /// <summary>
        /// The grid's starting local y, restored after each build.
        /// </summary>
        private float _defGridYPos;
        private GameObject _rejectBtn;
        private GameObject _sortBtn;
        private UILabel _friendRequestInfoFont;
        private UILabel _friendRequestListMaxFont;
        private UILabel _friendRequestListNowFont;
        private UILabel _friendRequestNoFont;
        public GameObject CellSpriteObj;
        private int nextId;
        private GameObject grd;
        private GameObject sc;

        private void Awake()
        {
            this._friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            this._friendmenuData.SortRequestModeFlag = true;
            this.FirstCheck = false;
            this.grd = base.gameObject;
            UIGrid grid = this.grd.transform.GetComponent("UIGrid") as UIGrid;
            this._cellHeight = grid.cellHeight;
            this._defGridYPos = base.transform.localPosition.y;
            this.sc = GameObject.Find("FriendRequestListScrollView").gameObject;
            this._friendRequestInfoFont = GameObject.Find("FriendRequestInfoFont").GetComponent<UILabel>();
            this._friendRequestNoFont = GameObject.Find("FriendRequestNoFont").GetComponent<UILabel>();
            this._friendRequestListNowFont = GameObject.Find("FriendRequestListNowFont").GetComponent<UILabel>();
            this._friendRequestListMaxFont = GameObject.Find("FriendRequestListMaxFont").GetComponent<UILabel>();
            // The reject and sort buttons are found under the FriendRequestList panel by path. If
            // any object on that path is absent, the .gameObject access throws.
            GameObject obj2 = GameObject.Find("FriendRequestList").gameObject;
            GameObject obj3 = obj2.transform.Find("MainCancelBtn").gameObject;
            GameObject obj4 = obj2.transform.Find("MainDispSortBtn").gameObject;
            GameObject obj5 = obj2.transform.Find("MainContent/FriendListMainPlate").gameObject;
            this._rejectBtn = obj3.transform.Find("RejectButton").gameObject;
            this._sortBtn = obj4.transform.Find("SortButton").gameObject;
        }

        public void CreateCell()
        {
            this.nextId = 0;
            long num = this._friendmenuData.SortFriendRequestList.Count;
            // The opposite of the friend list: the info label shows when there are requests, and
            // the "no requests" label is hidden. LateUpdate overrides both every frame.
            if (0L < num)
            {
                this._friendRequestInfoFont.enabled = true;
            }
            else
            {
                this._friendRequestInfoFont.enabled = false;
            }
            this._friendRequestNoFont.enabled = false;
            foreach (RequestFriend friend in this._friendmenuData.SortFriendRequestList)
            {
                GameObject obj2 = (GameObject) UnityEngine.Object.Instantiate(this.CellSpriteObj, Vector3.zero, Quaternion.identity);
                obj2.transform.parent = base.transform;
                obj2.transform.localScale = Vector3.one;
                obj2.transform.parent = this.grd.transform;
                obj2.name = "FriendRequestCell" + this.nextId;
                // Places each cell before Reposition runs. With a cellHeight of 100, the third
                // cell (nextId 2) starts at y -200.
                obj2.transform.localPosition = new Vector3(0f, -(this._cellHeight * this.nextId), 0f);
                this.nextId++;
                UILabel label = obj2.transform.Find("FriendListCellNemeFont").GetComponent<UILabel>();
                label.text = friend.Name;
                UILabel label2 = obj2.transform.Find("FriendListCellMessageFont").GetComponent<UILabel>();
                label2.text = friend.Message;
                UILabel label3 = obj2.transform.Find("FriendListCellLevelFont").GetComponent<UILabel>();
                label3.text = friend.Level.ToString();
                UILabel label4 = obj2.transform.Find("FriendListCellLastLoginFont").GetComponent<UILabel>();
                // Same age rule as the friend list: now is UTC plus nine hours at whole-second
                // precision, and an unreadable LatestDate throws.
                DateTime now = DateTime.UtcNow.AddHours(9.0);
                string s = now.ToString("yyyy-MM-dd HH:mm:ss");
                DateTime time2 = DateTime.Parse(s);
                DateTime time3 = DateTime.Parse(friend.LatestDate);
                TimeSpan span = time2 - time3;
                // For example, 0 days, 0 hours and 12 minutes prints "12" followed by the FR_42
                // text.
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
                FriendMenuCommon component = GameObject.Find("FriendMenuData").GetComponent<FriendMenuCommon>();
                component.IconChange(friend.LeaderMonsterModelId, iconObj);
                // Also sets the button's normal-state sprite from the same model id, so the
                // button's resting state shows the leader's icon too.
                iconObj.GetComponent<UIButton>().normalSprite = GameHelper.GenerateMonsterIconName(friend.LeaderMonsterModelId, true);
                GameObject rankObj = obj2.transform.Find("FriendListCellRank").gameObject;
                UISprite sprite = rankObj.GetComponent<UISprite>();
                int num2 = (int) friend.PartyRank;
                sprite.spriteName = GameHelper.GetRankIconName(num2);
                UISpriteData atlasSprite = sprite.GetAtlasSprite();
                UIRect rect = sprite.GetComponent<UIRect>();
                Vector3 localPosition = rect.transform.localPosition;
                rect.SetRect(0f, 0f, (float) atlasSprite.width, (float) atlasSprite.height);
                rect.transform.localPosition = localPosition;
                NumberOfSprites sprites2 = obj2.transform.FindChild("FriendListCellFriendLevel").GetComponent<NumberOfSprites>();
                // Same badge mapping as the friend list: level for keys 0 and 1, attack in red, HP
                // in green, "S" plus level, rank letter, rarity, and skill-up count.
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
                        // Ranks 1..8 map to A..H. For example, PartyRank 8 becomes case 7, which
                        // gives "H". Any other rank gives null text.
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
            UIGrid grid = this.grd.transform.GetComponent("UIGrid") as UIGrid;
            grid.Reposition();
            this.sc.GetComponentInChildren<UIScrollView>().ResetPosition();
            // Defers the y reset to LateUpdate, after this frame's ResetPosition has moved the
            // grid.
            this._isReposition = true;
        }

        private void LateUpdate()
        {
            // Loading takes priority over the list contents: while FriendRequestLoading is true,
            // both labels and both buttons stay hidden whatever the list holds.
            if (this._friendmenuData.FriendRequestLoading)
            {
                this._friendRequestInfoFont.enabled = false;
                this._friendRequestNoFont.enabled = false;
                this._rejectBtn.SetActive(false);
                this._sortBtn.SetActive(false);
            }
            else if (this._friendmenuData.FriendRequestList.Count == 0)
            {
                this._friendRequestInfoFont.enabled = false;
                this._friendRequestNoFont.enabled = true;
                this._rejectBtn.SetActive(false);
                this._sortBtn.SetActive(false);
                this._friendRequestListNowFont.text = "0";
            }
            else
            {
                this._friendRequestInfoFont.enabled = true;
                this._friendRequestNoFont.enabled = false;
                this._rejectBtn.SetActive(true);
                this._sortBtn.SetActive(true);
                this._friendRequestListNowFont.text = this._friendmenuData.SortFriendRequestList.Count.ToString();
            }
            if (this._isReposition)
            {
                this._isReposition = false;
                // x and z are forced to 0; only y comes from the saved default.
                base.transform.localPosition = new Vector3(0f, this._defGridYPos, 0f);
            }
        }

        private void OnEnable()
        {
            // Skipped on the first enable, which Unity runs before Start. Later enables only
            // re-sort.
            if (this.FirstCheck)
            {
                this._friendmenuData.SortRequestFriends();
            }
            // Both labels start hidden until LateUpdate picks which to show.
            this._friendRequestInfoFont.enabled = false;
            this._friendRequestNoFont.enabled = false;
        }

        private void Start()
        {
            // Only the initial sort: unlike GenerateFriendList.Start, this method does not call
            // CreateCell.
            this._friendmenuData.SortRequestFriendsBase();
            this.FirstCheck = true;
        }

        private void Update()
        {
            // Keeps request mode on every frame, so Enter in the sort window calls
            // SortRequestFriends while this list is active.
            this._friendmenuData.SortRequestModeFlag = true;
        }
    }
}
