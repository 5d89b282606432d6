/*
 * Shows the details of one friend on the in-game friend screen: the friend count against the
 * maximum, the friend's code, name, message and level, the rank badge, and the leader monster's
 * icon, name, level, stars, type, stats, cost, leader skill and tap skill icon. Start builds the
 * info panel once from the FriendSpriteObj prefab. Update redraws it only while the shared
 * FriendMenuData has DetailUpdateFlag set, and the menu button scripts raise that flag. Every
 * value is read from FriendMenuData fields at redraw time, so those fields must be filled before
 * the flag is raised.
 */
namespace Dalledex.Menu
{
    using UnityEngine;

    public class FriendDetailInGame : MonoBehaviour
    {
        /// <summary>
        /// Prefab cloned once in Start, under the FriendDetailInGameContents object, to form the
        /// info panel.
        /// </summary>
        public GameObject FriendSpriteObj;

        /// <summary>
        /// The clone of FriendSpriteObj; ShowDetail builds child paths from its name.
        /// </summary>
        private GameObject FriendInfo;

        private FriendMenuData _friendmenuData;
        private GameObject _friendRequestListNum;
        private UILabel _friendRequestListNowFont;
        private UILabel _friendRequestListMaxFont;
        private GameObject _friendRequestListNowObj;
        private Vector3 _friendRequestListNumDefPos;
        /// <summary>
        /// Local position of the current-count label, captured in Awake; ShowDetail always offsets
        /// from this value, so shifts never add up across redraws.
        /// </summary>
        private Vector3 basePos;
        /// <summary>
        /// Friend count from the latest redraw, taken from SortFriendList.Count.
        /// </summary>
        private long friend_num;
        /// <summary>
        /// Position of the FriendRANK badge, captured in Start before any redraw; it anchors the
        /// width-based offset in ShowDetail.
        /// </summary>
        private Vector3 orgPos;
        /// <summary>
        /// Values 0 to 9; ShowDetail reads the leader type through gv.MonsterType, not through this
        /// enum.
        /// </summary>
        public enum MonsterType : long
        {
            None = 0x0L,
            Attack = 0x1L,
            PhysicalFitness = 0x2L,
            combo = 0x3L,
            chain = 0x4L,
            HpAddition = 0x5L,
            AtkAddition = 0x6L,
            Ring = 0x7L,
            Material = 0x8L,
            Normal = 0x9L,
        }

        /// <summary>
        /// Tap skill sprite names indexed by tap skill id. Index 0 is empty and ids 1 to 9 give
        /// "icon_tap_1" to "icon_tap_9", so the array covers exactly the ids that pass the range
        /// check in ShowDetail.
        /// </summary>
        private string[] _tapSkillName = new string[] { string.Empty, "icon_tap_1", "icon_tap_2", "icon_tap_3", "icon_tap_4", "icon_tap_5", "icon_tap_6", "icon_tap_7", "icon_tap_8", "icon_tap_9" };

        private void Awake()
        {
            // References are resolved in Awake, so they are ready before Start and the first
            // Update; every name in the path chain must exist in the scene.
            _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();

            _friendRequestListNum = GameObject.Find("FriendDetailInGame").transform.FindChild("MainContent").transform.FindChild("FriendListFrame").transform.FindChild("InGameFriendList").gameObject;
            _friendRequestListNowFont = _friendRequestListNum.transform.FindChild("InGameFriendListNowFont").GetComponent<UILabel>();
            _friendRequestListMaxFont = _friendRequestListNum.transform.FindChild("InGameFriendListMaxFont").GetComponent<UILabel>();
            // Local position of the InGameFriendList container, stored at startup.
            _friendRequestListNumDefPos = _friendRequestListNum.transform.localPosition;
            _friendRequestListNowObj = _friendRequestListNum.transform.FindChild("InGameFriendListNowFont").gameObject;
            basePos = _friendRequestListNowObj.transform.localPosition;
        }

        //--------------------------------------------------------------------------------
        // private関数
        //--------------------------------------------------------------------------------
        void Start()
        {
            // NGUITools.AddChild places the panel under the contents object found by name, which
            // must exist when Start runs.
            GameObject contents = GameObject.Find("FriendDetailInGameContents");
            FriendInfo = NGUITools.AddChild(contents, FriendSpriteObj);

            // A fixed name lets ShowDetail resolve paths such as FriendInfo/FriendMonsterICN and
            // FriendInfo/IconStarN.
            FriendInfo.name = "FriendInfo";
            FriendInfo.transform.localPosition = new Vector3(-80.0f, -200.0f, 0.0f);

            GameObject rank = GameObject.Find("FriendRANK");
            // Read here, before ShowDetail moves the badge, so the stored position is the layout's
            // original one.
            orgPos = rank.transform.localPosition;
        }


        void Update()
        {
            // ShowDetail runs before the flag is cleared. If ShowDetail throws, the flag stays set
            // and the redraw is tried again next frame.
            if( _friendmenuData.DetailUpdateFlag )
            {
                ShowDetail();
                _friendmenuData.DetailUpdateFlag = false;
            }
        }

        //--------------------------------------------------------------------------------
        // 情報表示
        //--------------------------------------------------------------------------------
        private void ShowDetail()
        {
            friend_num = _friendmenuData.SortFriendList.Count;
            // The count is the size of the sorted list held in FriendMenuData, not a separately
            // stored total.
            GameHelper.Log("friend_num : " + friend_num);
            _friendRequestListNowFont.text = friend_num.ToString();
            _friendRequestListMaxFont.text = "/" + UniqueComponent<gv>.Instance.My.MaxFriendCount.ToString();

            //招待人数　～増減（文字数で座標決定）
            Vector3 basePos = this.basePos;
            // Moves the current count left by 20 units for each character of the max label beyond
            // two, counting the slash. For example, MaxFriendCount 100 gives "/100" of length 4,
            // so x becomes basePos.x - 40. Five or more characters fall to the last branch at -60.
            if (_friendRequestListMaxFont.text.Length == 2){
            _friendRequestListNowObj.transform.localPosition = new Vector3(basePos.x, basePos.y, basePos.z);
            }
            else if (_friendRequestListMaxFont.text.Length == 3)
            {
            _friendRequestListNowObj.transform.localPosition = new Vector3(basePos.x - 20.0f, basePos.y, basePos.z);
            }
            else if (_friendRequestListMaxFont.text.Length == 4)
            {
            _friendRequestListNowObj.transform.localPosition = new Vector3(basePos.x - 40.0f, basePos.y, basePos.z);
            }
            else
            {
            _friendRequestListNowObj.transform.localPosition = new Vector3(basePos.x - 60.0f, basePos.y, basePos.z);
            }


            //--------------------------------------------------------------------------------
            // プレイヤー情報
            //--------------------------------------------------------------------------------
            UILabel FriendID = FriendInfo.transform.FindChild("FriendIDFont").GetComponent<UILabel>();
            FriendID.text = _friendmenuData.InfoFriendCode;

            UILabel Name = FriendInfo.transform.FindChild("FriendNameFont").GetComponent<UILabel>();
            Name.text = _friendmenuData.InfoFriendName;

            UILabel Rank = FriendInfo.transform.FindChild("FriendCommentsFont").GetComponent<UILabel>();
            // The label FriendCommentsFont receives the friend's message text.
            Rank.text = _friendmenuData.InfoFriendMessage;

            UILabel Level = FriendInfo.transform.FindChild("FriendRankFont").GetComponent<UILabel>();
            // The label FriendRankFont receives InfoFriendLevel as a number.
            Level.text = _friendmenuData.InfoFriendLevel.ToString();

           
            GameObject rank = GameObject.Find("FriendRANK");
            UISprite spr = rank.GetComponent<UISprite>();

            int RankID = (int)_friendmenuData.InfoFriendRank;
            // GameHelper.GetRankIconName maps the rank id to a sprite name in the badge's atlas.
            spr.spriteName = GameHelper.GetRankIconName(RankID);

            UISpriteData data = spr.GetAtlasSprite();
            UIRect uiRect = spr.GetComponent<UIRect>();
            Vector3 mPos = uiRect.transform.localPosition;
            // Resizes the badge to the sprite's own size in the atlas and then restores the
            // position saved just before SetRect.
            uiRect.SetRect(0.0f, 0.0f, data.width, data.height);
            uiRect.transform.localPosition = mPos;

            int RankDefWidth = 86;
            // Right-aligns badges of any width against an 86-unit default. A 70-wide sprite gives
            // an offset of 16, so x = orgPos.x + 16. A 100-wide sprite gives -14.
            int RankOffset = RankDefWidth - data.width;
            uiRect.transform.localPosition = new Vector3(orgPos.x + RankOffset, orgPos.y, orgPos.z);

            GameObject friendInfo = GameObject.Find(FriendInfo.name + "/" + "FriendMonsterICN");
            FriendMenuCommon obj = GameObject.Find("FriendMenuData").GetComponent<FriendMenuCommon>();
            // IconChange lives on a FriendMenuCommon component that must sit on the same
            // FriendMenuData object.
            obj.IconChange(_friendmenuData.InfoLeaderMonsterModelId, friendInfo);

            UILabel FriendMonsterName = FriendInfo.transform.FindChild("FriendMonsterNameFont").GetComponent<UILabel>();
            FriendMonsterName.text = GameData.GetLocalizedText(_friendmenuData.InfoLeaderName, string.Empty);

            NumberOfSprites FriendMonsterLevel = FriendInfo.transform.FindChild("FriendMonsterLevel").GetComponent<NumberOfSprites>();
            // A leader at its maximum level shows a yellow "M". Any other level shows "L" plus the
            // number with all three colours off; for example, level 12 shows "L12".
            if (_friendmenuData.InfoLeaderLevel == _friendmenuData.InfoLeaderMaxLevel)
            {
                FriendMonsterLevel.text = "M";
                FriendMonsterLevel.Yellow = true;
                FriendMonsterLevel.Red = false;
                FriendMonsterLevel.Green = false;
            }
            else
            {
                FriendMonsterLevel.text = "L" + _friendmenuData.InfoLeaderLevel.ToString();
                FriendMonsterLevel.Yellow = false;
                FriendMonsterLevel.Red = false;
                FriendMonsterLevel.Green = false;
            }

            long rare = _friendmenuData.InfoLeaderRarity;
            GameHelper.Log("rare:" + rare);

            // Hides IconStar1 to IconStar8 first, so no star from a previous friend stays lit.
            for (long i = 1; i < 9; i++)
            {
                base.transform.FindChild(FriendInfo.name + "/IconStar" + i.ToString()).gameObject.SetActive(false);
            }

            // Shows stars 1 to rare. Rarity 5 turns on IconStar1 to IconStar5. A rarity of 0 or
            // less leaves every star hidden.
            for (long index = 1L; index < (rare + 1L); index = index + 1L)
            {
                
                base.transform.FindChild(FriendInfo.name + "/IconStar" + index.ToString()).gameObject.SetActive(true);
            }

            UILocalize localizeFont = FriendInfo.transform.FindChild("FriendMonsterTypeFont").gameObject.GetComponent<UILocalize>();
            gv.MonsterType type = (gv.MonsterType)_friendmenuData.InfoLeaderType;
            if ((long)type >= 1L && (long)type <= 10L)
            {
                // The case is the type minus one; for example, type 3 gives case 2 and the key
                // "MO_31".
                switch ((long)type - 1L)
                {
                    case 0:
                        localizeFont.key = "MO_28";
                        break;

                    case 1:
                        localizeFont.key = "MO_29";
                        break;

                    case 2:
                        localizeFont.key = "MO_31";
                        break;

                    case 3:
                        localizeFont.key = "MO_30";
                        break;

                    case 4:
                        localizeFont.key = "MO_68";
                        break;

                    case 5:
                        localizeFont.key = "MO_69";
                        break;

                    case 6:
                        localizeFont.key = "MO_70";
                        break;

                    case 7:
                        localizeFont.key = "MO_71";
                        break;

                    case 8:
                        localizeFont.key = "MO_72";
                        break;

                    case 9:
                        localizeFont.key = "MO_73";
                        break;
                }
            }
            // The displayed text always comes from whatever key the label ends up with, resolved
            // through GameData.GetLocalizedText.
            localizeFont.value = GameData.GetLocalizedText(localizeFont.key, string.Empty);

            UILabel HpFont = FriendInfo.transform.FindChild("HpFont").GetComponent<UILabel>();
            HpFont.text = _friendmenuData.InfoLeaderHp.ToString();

            UILabel AtkFont = FriendInfo.transform.FindChild("AtkFont").GetComponent<UILabel>();
            AtkFont.text = _friendmenuData.InfoLeaderAtk.ToString();

            GameObject Hpadd = FriendInfo.transform.FindChild("HpAddFont").gameObject;
            // Bonus labels show only for positive values; a bonus of 15 shows "+15", and 0 or less
            // hides the label.
            if (_friendmenuData.InfoLeaderHpAdd > 0)
            {
                Hpadd.SetActive(true);
                UILabel HpAddFont = Hpadd.GetComponent<UILabel>();
                HpAddFont.text = "+" + _friendmenuData.InfoLeaderHpAdd.ToString();
            }
            else
            {
                Hpadd.gameObject.SetActive(false);
            }
            

            GameObject Atkadd = FriendInfo.transform.FindChild("AtkAddFont").gameObject;
            if (_friendmenuData.InfoLeaderAtkAdd > 0)
            {
                Atkadd.SetActive(true);
                UILabel AtkAddFont = Atkadd.GetComponent<UILabel>();
                AtkAddFont.text = "+" + _friendmenuData.InfoLeaderAtkAdd.ToString();
            }
            else
            {
                Atkadd.gameObject.SetActive(false);
            }

            
            UILabel cost = FriendInfo.transform.FindChild("CostFont").GetComponent<UILabel>();
            cost.text = _friendmenuData.InfoLeaderCost.ToString();

            UILabel LeaderSkillTitle = FriendInfo.transform.FindChild("LeaderSkillTitleFont").GetComponent<UILabel>();
            // Only an exactly empty id takes the fallback key "MO_95". Any other id, including
            // null, is passed on as a localization key.
            if (_friendmenuData.InfoLeaderAttackSkillId != string.Empty)
            {
                LeaderSkillTitle.text = GameData.GetLocalizedText(_friendmenuData.InfoLeaderAttackSkillId, string.Empty);
            }
            else
            {
                LeaderSkillTitle.text = GameData.GetLocalizedText("MO_95", string.Empty);
            }

            UILabel LeaderSkillExp = FriendInfo.transform.FindChild("LeaderSkillExpFont").GetComponent<UILabel>();

            if (_friendmenuData.InfoLeaderAttackDescription != string.Empty)
            {
                // The description is built from the description key together with the leader
                // skill's effect value.
                LeaderSkillExp.text = GameData.GetLocalizedLeaderSkillDescription(_friendmenuData.InfoLeaderAttackDescription, _friendmenuData.Infoleader_LeaderSkillEffectValue);
            }
            else
            {
                // An empty description shows this fixed literal instead of a localized text.
                LeaderSkillExp.text = "なし";
            }

            

            UISprite tapicon = FriendInfo.transform.FindChild("Tapicon").GetComponent<UISprite>();
            GameObject tapiconobj = FriendInfo.transform.FindChild("Tapicon").gameObject;

            // The tap skill id arrives as a string; int.Parse throws FormatException if it is not
            // a whole number.
            int TapIconNumber = int.Parse(_friendmenuData.Infoleader_tapskill_id);
          
            // Ids above 9 have no entry in _tapSkillName, so the icon is hidden and the id is
            // logged.
            if (9 < TapIconNumber)
            {
                tapiconobj.SetActive(false);
                GameHelper.Log("TapSkillId Error:" + TapIconNumber);
            }
            else
            {
                // The id is parsed again here. An id of 0 selects the empty first entry.
                tapicon.spriteName = _tapSkillName[int.Parse(_friendmenuData.Infoleader_tapskill_id)];
            }
        }
    }
}
