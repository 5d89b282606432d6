/*
 * Builds paged monster icons under this NGUI grid from MonsterBoxData.SortMonsterList, with 24
 * slots per page laid out in rows of 6. IconCreate recounts MonsterIllustratedMaxNum,
 * MonsterIllustratedNum and IllustratedMaxPage. It then creates one page object per 24 entries,
 * with LeftId and RightId names that IllustratedSlidBtn follows, and fills each slot through
 * IllustratedIconSet, padding a partial last page with _hitObject copies. Every page and icon it
 * creates is recorded so DelMonsterIcon can destroy them before the next build. A rebuild happens
 * in Update when PartyMemberUpdateFlag is set, or in UpdateIconCreate, which also resets the page
 * slider.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class IllustratedIconCreate : MonoBehaviour
	{
        private MonsterBoxData _monsterData;
        private MonsterBoxCommon _monsterCommon;
        private Vector3 _scrollPos;

        public GameObject _pageObject;
        public GameObject _iconObject;
        public GameObject _hitObject;
        public GameObject _slidBtnObject;
        public GameObject _scrollObj;

        /// <summary>
        /// This is the local position of the first slot on each page; each slot moves x right by
        /// _monsterIconXOfs and each new row moves y down by _monsterIconYOfs, so slot 7 sits at
        /// (-290 + 116, 177 - 118) = (-174, 59).
        /// </summary>
        private Vector3 _monsterIconPos = new Vector3(-290f, 177f, 0f);
        private int _monsterIconLineNum = 6;
        private float _monsterIconXOfs = 116f;
        private float _monsterIconYOfs = 118f;
        /// <summary>
        /// Pages and icons are kept here so DelMonsterIcon can remove them, and MonsterPageList
        /// exposes the page list.
        /// </summary>
        private List<GameObject> _monsterPageList = new List<GameObject>();
        private List<GameObject> _monsterIconList = new List<GameObject>();

        public List<GameObject> MonsterPageList
        {
            get { return this._monsterPageList; }
        }

        /// <summary>
        /// Both components come from the same scene object named "MonsterBoxData"; Update does
        /// nothing until _monsterData is set here or in UpdateIconCreate.
        /// </summary>
        void Start()
        {
            // モンスターデータ取得
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
            _monsterCommon = GameObject.Find("MonsterBoxData").
                GetComponent<MonsterBoxCommon>();
        }

        // アイコン生成
        private void IconCreate()
        {
            // Resets the parent's position and the panel's clip offset so the view starts at the
            // first page after each rebuild.
            this.transform.parent.localPosition = new Vector3(-72,-74,0);
            UIPanel _iconPanel = transform.parent.gameObject.GetComponent<UIPanel>();
            _iconPanel.clipOffset = new Vector2(0, 0);
            GameObject _scrollObj = this.gameObject;
            UIGrid _iconGrid = _scrollObj.GetComponent<UIGrid>();

            // The total counts every entry, while the collected count skips entries whose Id is
            // "0".
            _monsterData.MonsterIllustratedMaxNum = _monsterData.SortMonsterList.Count;
            _monsterData.MonsterIllustratedNum = 0;
            foreach (Monster mons in _monsterData.SortMonsterList)
            {
                if (mons.Id != "0")
                {
                    _monsterData.MonsterIllustratedNum += 1;
                }
            }
            // The page count is the entry count divided by 24, rounded up: 50 entries give 2 full
            // pages plus a remainder of 2, so 3 pages, while an empty list creates no pages.
            int _partyMemberListMaxPage = _monsterData.SortMonsterList.Count / (24);
            int _buf = _monsterData.SortMonsterList.Count % (24);
            if (_buf != 0)
            {
                _partyMemberListMaxPage += 1;
            }

            _monsterData.IllustratedMaxPage = _partyMemberListMaxPage;

            GameObject _pageObj = _pageObject;
            GameObject _iconObj = _iconObject;

            float libraryIndexOfsX;
            float libraryIndexOfsY;
            int lineNum;
            int iconCnt = 0;
            float _pageOfsX = 0;
            // Pages are named "IllustratedPage" plus their index; the first page gets no LeftId
            // and the last gets no RightId, which IllustratedSlidBtn treats as the end of
            // scrolling.
            for (int i = 0; i < _partyMemberListMaxPage; i++)
            {
                GameObject iconObj = NGUITools.AddChild(_scrollObj, _pageObj);
                _monsterPageList.Add(iconObj);
                IllustratedSlidParam target = iconObj.GetComponent<IllustratedSlidParam>();
                iconObj.name = "IllustratedPage" + i.ToString();
                if (i == 0)
                {
                    target.RightId = "IllustratedPage" + (i + 1).ToString();
                    target.LeftId = null;
                }
                else if (i == (_partyMemberListMaxPage - 1))
                {
                    target.RightId = null;
                    target.LeftId = "IllustratedPage" + (i - 1).ToString();
                }
                else
                {
                    target.LeftId = "IllustratedPage" + (i - 1).ToString();
                    target.RightId = "IllustratedPage" + (i + 1).ToString();
                }
                // Each page is placed one cellWidth to the right of the previous one.
                Vector3 pos = iconObj.transform.localPosition;
                pos.x = _pageOfsX;
                iconObj.transform.localPosition = pos;
                _pageOfsX += _iconGrid.cellWidth;
                libraryIndexOfsX = _monsterIconPos.x;
                libraryIndexOfsY = _monsterIconPos.y;
                lineNum = 0;
                // Only the last page of an uneven count takes this path: its _buf real icons are
                // followed by 24 - _buf _hitObject copies in the same layout, so with 50 entries
                // the third page holds 2 icons and 22 copies.
                if (i == (_partyMemberListMaxPage - 1) && _buf != 0)
                {
                    // iconCnt keeps counting across pages, so it is both the entry's index into
                    // SortMonsterList and the icon's name suffix.
                    for (int j = 0; j < _buf; j++)
                    {
                        IllustratedIconSet(iconObj, _iconObj, libraryIndexOfsX, libraryIndexOfsY, iconCnt);
                        libraryIndexOfsX += _monsterIconXOfs;
                        iconCnt += 1;
                        lineNum += 1;
                        // After 6 slots, x returns to the left edge and y moves down one row.
                        if (lineNum >= _monsterIconLineNum)
                        {
                            libraryIndexOfsX = _monsterIconPos.x;
                            libraryIndexOfsY -= _monsterIconYOfs;
                            lineNum = 0;
                        }
                    }
                    for (int j = _buf; j < 24; j++)
                    {
                        GameObject buf = NGUITools.AddChild(iconObj, _hitObject);
                        Vector3 pos2 = buf.transform.localPosition;
                        pos2.x = libraryIndexOfsX;
                        pos2.y = libraryIndexOfsY;
                        buf.transform.localPosition = pos2;
                        _monsterIconList.Add(buf);
                        libraryIndexOfsX += _monsterIconXOfs;
                        lineNum += 1;
                        if (lineNum >= _monsterIconLineNum)
                        {
                            libraryIndexOfsX = _monsterIconPos.x;
                            libraryIndexOfsY -= _monsterIconYOfs;
                            lineNum = 0;
                        }
                    }
                }
                else
                {
                    // Full pages fill all 24 slots with entries.
                    for (int j = 0; j < 24; j++)
                    {
                        IllustratedIconSet(iconObj, _iconObj, libraryIndexOfsX, libraryIndexOfsY, iconCnt);
                        libraryIndexOfsX += _monsterIconXOfs;
                        iconCnt += 1;
                        lineNum += 1;
                        if (lineNum >= _monsterIconLineNum)
                        {
                            libraryIndexOfsX = _monsterIconPos.x;
                            libraryIndexOfsY -= _monsterIconYOfs;
                            lineNum = 0;
                        }
                    }
                }
            }
        }

        // アイコン削除
        private void DelMonsterIcon()
        {
            // Pages are destroyed before the icons recorded in _monsterIconList, and both lists
            // are then cleared so a rebuild starts empty.
            foreach (GameObject getChild in _monsterPageList)
            {
                DestroyImmediate(getChild, true);
            }

            foreach (GameObject getChild in _monsterIconList)
            {
                DestroyImmediate(getChild, true);
            }

            _monsterPageList.Clear();
            _monsterIconList.Clear();
        }

        // 各アイコン設定
        private void IllustratedIconSet(GameObject obj, GameObject pre, float x, float y, int cnt)
        {
            Vector3 pos;
            GameObject iconObj = NGUITools.AddChild(obj, pre);
            iconObj.name = "IllustratedIcon" + cnt.ToString();
            pos = iconObj.transform.localPosition;
            pos.x = x;
            pos.y = y;
            iconObj.transform.localPosition = pos;
            Monster _monster = GetMonsterIdCheck(cnt);
            // A null entry, meaning the index is out of range, leaves the icon in its prefab
            // state.
            if ((_monsterData.SortMonsterList.Count > 0) &&
                (_monster != null))
            {
                if ((_monster.Id != "0") &&
                    (!_monster.IsLook))
                {
                    iconObj.transform.FindChild("Icon").gameObject.SetActive(false);
                    GameObject _iconObj = iconObj.transform.FindChild("MonsterIcon").gameObject;
                    _iconObj.SetActive(true);
                    _iconObj.GetComponent<MonsterIconData>().BaseMonster = _monster;
                    _monsterCommon.MonsterIconSetSprite(_iconObj, _monster);
                    _monsterCommon.IconSetColor(_iconObj, new Color(1, 1, 1));

                    // The number widget shows LibraryIndex cast to int, and the "No" label is then
                    // placed from the number's end; for example NumEndPos.x 40 and NoNum at x -10
                    // give 40 - 10 - 18 = 12.
                    _iconObj = iconObj.transform.FindChild("MonsterIcon/NoNum/NguiNumberPrefab").gameObject;
                    NguiSimpleNumber _simpleNum = _iconObj.GetComponent<NguiSimpleNumber>();
                    _simpleNum.Value = (int)_monster.LibraryIndex;
                    _simpleNum.UpdateNum();
                    Vector3 _numPos = iconObj.transform.FindChild("MonsterIcon/NoNum").gameObject.transform.localPosition;
                    _iconObj = iconObj.transform.FindChild("MonsterIcon/No").gameObject;
                    pos = _iconObj.transform.localPosition;
                    pos.x = _simpleNum.NumEndPos.x;
                    pos.x += _numPos.x;
                    pos.x -= 1f*18f;
                    _iconObj.transform.localPosition = pos;
                }
                else if (_monster.IsLook)
                {
                    iconObj.transform.FindChild("Icon").gameObject.SetActive(false);
                    GameObject _iconObj = iconObj.transform.FindChild("MonsterIcon").gameObject;
                    _iconObj.SetActive(true);
                    _iconObj.GetComponent<MonsterIconData>().BaseMonster = _monster;
                    _monsterCommon.MonsterIconSetSprite(_iconObj, _monster);
                    _monsterCommon.IconSetColor(_iconObj, new Color(0.3f, 0.3f, 0.3f));

                    _iconObj = iconObj.transform.FindChild("MonsterIcon/NoNum/NguiNumberPrefab").gameObject;
                    NguiSimpleNumber _simpleNum = _iconObj.GetComponent<NguiSimpleNumber>();
                    _simpleNum.Value = (int)_monster.LibraryIndex;
                    _simpleNum.UpdateNum();
                    Vector3 _numPos = iconObj.transform.FindChild("MonsterIcon/NoNum").gameObject.transform.localPosition;
                    _iconObj = iconObj.transform.FindChild("MonsterIcon/No").gameObject;
                    pos = _iconObj.transform.localPosition;
                    pos.x = _simpleNum.NumEndPos.x;
                    pos.x += _numPos.x;
                    pos.x -= 1f*18f;
                    _iconObj.transform.localPosition = pos;
                }
                else
                {
                    GameObject _iconObj = iconObj.transform.FindChild("Icon/NoNum/NguiNumberPrefab").gameObject;
                    NguiSimpleNumber _simpleNum = _iconObj.GetComponent<NguiSimpleNumber>();
                    _simpleNum.Value = (int)_monster.LibraryIndex;
                    _simpleNum.UpdateNum();
                    Vector3 _numPos = iconObj.transform.FindChild("Icon/NoNum").gameObject.transform.localPosition;
                    _iconObj = iconObj.transform.FindChild("Icon/No").gameObject;
                    pos = _iconObj.transform.localPosition;
                    pos.x = _simpleNum.NumEndPos.x;
                    pos.x += _numPos.x;
                    pos.x -= 1f*18f;
                    _iconObj.transform.localPosition = pos;
                }
            }
            // Every icon is recorded for deletion, including those with no entry.
            _monsterIconList.Add(iconObj);
        }

        /// <summary>
        /// Returns the list entry at that index, or null for any index outside the list.
        /// </summary>
        private Monster GetMonsterIdCheck(int id)
        {
            if ((id >= 0) && (id < _monsterData.SortMonsterList.Count))
            {
                return _monsterData.SortMonsterList[id];
            }
            return null;
        }

        // Update is called once per frame
        void Update()
        {
            // The flag is cleared before rebuilding, so one request produces one rebuild; the
            // slider then gets SetPageData rather than the init calls that UpdateIconCreate uses.
            if (_monsterData != null)
            {
                if (_monsterData.PartyMemberUpdateFlag == true)
                {
                    _monsterData.PartyMemberUpdateFlag = false;
                    DelMonsterIcon();
                    IconCreate();
                    _slidBtnObject.GetComponent<IllustratedSlidBtnUpdate>().SetPageData();
                }
            }
        }

        /// <summary>
        /// Re-fetches both components so it works even before Start has run, then rebuilds the
        /// icons, resets the slider with SetPageInit and SetPageDataInit, and clears
        /// PartyMemberUpdateFlag so Update does not rebuild again for the same request.
        /// </summary>
        public void UpdateIconCreate()
        {
            // モンスターデータ取得
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
            _monsterCommon = GameObject.Find("MonsterBoxData").
                GetComponent<MonsterBoxCommon>();

            DelMonsterIcon();
            IconCreate();
            _slidBtnObject.GetComponent<IllustratedSlidBtnUpdate>().SetPageInit();
            _slidBtnObject.GetComponent<IllustratedSlidBtnUpdate>().SetPageDataInit();
            _monsterData.PartyMemberUpdateFlag = false;
        }
    }
}
