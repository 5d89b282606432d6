/*
 * Builds the scrolling grid of monster icons for choosing party members, and rebuilds or refreshes
 * it when MonsterBoxData sets its flags. MakeMonsterIcon lays cells out row by row from the top
 * left. It places an optional cancel icon, then each eligible monster outside the selected party,
 * then those in it. Filler cells follow, up to whole rows of six and at least 24 cells, then a
 * column of thin strips. Every object created goes into _monsterIconList; DelMonsterIcon destroys
 * these before each rebuild, and MakeMonsterIconUpdate walks them to refresh lock marks.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Menu
{
    public class MonsterBoxMenberIconCreate : MonoBehaviour
    {
        MonsterBoxData _monsterData;

        public GameObject _cancelObject;

        public GameObject _iconObject;

        public GameObject _hitObject;

        public GameObject _hitSoObject;

        /// <summary>
        /// Position of the first cell. Cells step 120 to the right, and after six in a row they
        /// step 128 down. E.g. the 8th cell sits at (-300 + 1*120, 194 - 128) = (-180, 66).
        /// </summary>
        Vector3 _monsterIconPos = new Vector3(-300f, 194f, 0.0f);
        int _monsterIconLineNum = 6;
        float _monsterIconXOfs = 120f;
        float _monsterIconYOfs = 128f;
        /// <summary>
        /// Vertical spacing of the strips placed after the grid.
        /// </summary>
        float _monsterIconYSoOfs = 16f;

        /// <summary>
        /// Every object MakeMonsterIcon created, in layout order. For the cancel entry the stored
        /// object is its Icon child.
        /// </summary>
        List<GameObject> _monsterIconList = new List<GameObject>(); 

        void Start()
        {
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
        }

        void MakeMonsterIcon()
        {
            MonsterBoxCommon commonData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
            GameObject _monsterIcon = GameObject.Find("MemberIconCreate");
            GameObject topIcon = _cancelObject;
            GameObject _prefab;
            GameObject icon;
            GameObject child;
            GameObject child2;
            Vector3 pos;
            UISprite spObj;

            long maxNum=_monsterData.SortMonsterList.Count;
            long loopNum = maxNum;
            // Cells already used in the current row. It starts at 1 to count the cancel icon and
            // is set to 0 when none is placed.
            int count = 1;

            // Each rebuild puts the scroll panel back at a fixed position and clip offset, so the
            // list shows from the top.
            _monsterIcon.transform.parent.localPosition = new Vector3(-72f, -92f, 0.0f);
            UIPanel pa = _monsterIcon.transform.parent.gameObject.GetComponent<UIPanel>();
            pa.clipOffset = new Vector2(0.0f, -34f);

            _monsterIconList.Clear();

            float x=_monsterIconPos.x;
            float y=_monsterIconPos.y;
            // MonsterListNum counts placed cells, the cancel icon included; the filler pass below
            // starts from it.
            _monsterData.MonsterListNum = 0;
            // Party id 0 with slot 0 gets no cancel icon; any other pair gets one only when a
            // monster is selected.
            if(_monsterData.SelectPartyId == 0 && _monsterData.SelectPartySlotId == 0)
            {
                count = 0;
            }
            else if(_monsterData.SelectMonster != null)
            {
                _prefab = NGUITools.AddChild(_monsterIcon, topIcon);
                _prefab = _prefab.transform.FindChild("Icon").gameObject;
                pos = _prefab.transform.localPosition;
                pos.x = x;
                pos.y = y;
                _prefab.transform.localPosition = pos;
                spObj = _prefab.GetComponent<UISprite>();
                spObj.depth = 400;
                x+=_monsterIconXOfs;
                _monsterIconList.Add(_prefab);
                _monsterData.MonsterListNum += 1;
            }
            else
            {
                count = 0;
            }
            // Both monster passes clone _iconObject. The first takes monsters the selected party
            // does not use, the second those it does, so party members are listed last.
            topIcon = _iconObject;
            for (long j = 0; j < maxNum; j++)
            {
                Monster mon = _monsterData.SortMonsterList[(int)j];
                // Types above chain are left out of both passes.
                if (mon.Type > gv.MonsterType.chain)
                {
                    continue;
                }
                // Party members are left for the second pass.
                if (_monsterData.PartyUseMonster(mon.Id, _monsterData.SelectPartyId))
                {
                    continue;
                }
                //モンスターのアイコン登録
                _prefab = NGUITools.AddChild(_monsterIcon, topIcon);
                _prefab.name = "MonsterMemberIcon" + mon.Id;
                // The monster is stored on the icon so MakeMonsterIconUpdate can read it back
                // later.
                _prefab.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = mon;
                icon = _prefab.transform.FindChild("Icon").gameObject;

                // Sprite depths are 400 for the base, 401 for the left mark and 403 for the level
                // text, so marks and text draw above the icon.
                commonData.MonsterIconSetSprite(icon, mon, x, y, 400);

                //レベルの数字、レベルの文字を生成
                icon = _prefab.transform.FindChild("Icon").gameObject;
                child = icon.transform.FindChild("LevelFont").gameObject;
                child2 = icon.transform.FindChild("LevelNumFont").gameObject;
                commonData.MonsterIconLevelSet(_monsterData, child, child2, mon, 0, 0, 403);

                //素材だったら無効化する
                if (_monsterData.SelectMonster != null && mon.Id == _monsterData.SelectMonster.Id)
                {
                    commonData.IconSetColor(icon, new Color(0.3f, 0.3f, 0.3f));
                }

                //パーティー用アイドルを生成
                child = icon.transform.FindChild("LeftIcon").gameObject;
                commonData.MonsterIconLeftSetSprite(_monsterData, child, mon, 0, 0, 401, _monsterData.SelectPartyId);

                //昇進or覚醒アイドルを生成
                child = icon.transform.FindChild("RightIcon").gameObject;
                commonData.MonsterIconRightSetSprite(child, mon);

                //最大＋アイドルを生成
                child = icon.transform.FindChild("LockedIcon").gameObject;
                commonData.MonsterIconLockedSetSprite(child, mon);

                _monsterIconList.Add(_prefab);
                x += _monsterIconXOfs;
                count++;
                // Wrap after six cells: back to the left edge, one row down.
                if (count >= _monsterIconLineNum)
                {
                    count = 0;
                    x = _monsterIconPos.x;
                    y -= _monsterIconYOfs;
                }
                _monsterData.MonsterListNum += 1;
            }

            for (long j = 0; j < maxNum; j++)
            {
                Monster mon = _monsterData.SortMonsterList[(int)j];
                if (mon.Type > gv.MonsterType.chain)
                {
                    continue;
                }
                // The reverse of the first pass's filter: only party members get through.
                if (!_monsterData.PartyUseMonster(mon.Id, _monsterData.SelectPartyId))
                {
                    continue;
                }
                //モンスターのアイコン登録
                _prefab = NGUITools.AddChild(_monsterIcon, topIcon);
                _prefab.name = "MonsterMemberIcon" + mon.Id;
                _prefab.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = mon;
                icon = _prefab.transform.FindChild("Icon").gameObject;

                commonData.MonsterIconSetSprite(icon, mon, x, y, 400);

                //レベルの数字、レベルの文字を生成
                icon = _prefab.transform.FindChild("Icon").gameObject;
                child = icon.transform.FindChild("LevelFont").gameObject;
                child2 = icon.transform.FindChild("LevelNumFont").gameObject;
                commonData.MonsterIconLevelSet(_monsterData, child, child2, mon, 0, 0, 403);

                //パーティー用アイドルを生成
                child = icon.transform.FindChild("LeftIcon").gameObject;
                commonData.MonsterIconLeftSetSprite(_monsterData, child, mon, 0, 0, 401, _monsterData.SelectPartyId);

                //昇進or覚醒アイドルを生成
                child = icon.transform.FindChild("RightIcon").gameObject;
                commonData.MonsterIconRightSetSprite(child, mon);

                //最大＋アイドルを生成
                child = icon.transform.FindChild("LockedIcon").gameObject;
                commonData.MonsterIconLockedSetSprite(child, mon);

                _monsterIconList.Add(_prefab);
                x+=_monsterIconXOfs;
                count++;
                if (count >= _monsterIconLineNum)
                {
                    count = 0;
                    x = _monsterIconPos.x;
                    y -= _monsterIconYOfs;
                }
                _monsterData.MonsterListNum += 1;
            }
            // Padding: round the cell count up to a multiple of 6, then raise it to at least 24.
            // E.g. 14 cells become 18 and then 24, with hitFlag set, while 31 cells become 36.
            loopNum = maxNum = _monsterData.MonsterListNum;
            topIcon = _hitObject;
            if (maxNum % 6 != 0)
            {
                maxNum = maxNum + (6 - (maxNum % 6));
            }
            bool hitFlag = false;
            if (maxNum < 24)
            {
                maxNum = 24;
                hitFlag = true;
            }

            loopNum = maxNum;
            //モンスターのアイコン登録
            for (long j = _monsterData.MonsterListNum; j < loopNum; j++)
            {
                _prefab = NGUITools.AddChild(_monsterIcon, topIcon);
                _monsterIconList.Add(_prefab);

                pos = _prefab.transform.localPosition;
                pos.x = x;
                pos.y = y;
                _prefab.transform.localPosition = pos;

                x+=_monsterIconXOfs;
                count++;
                if (count >= _monsterIconLineNum)
                {
                    count = 0;
                    x = _monsterIconPos.x;
                    y -= _monsterIconYOfs;
                }
            }

            topIcon = _hitSoObject;
            // Strips start half a row up and half a strip down from that new row, at x 0. E.g.
            // with 24 cells y ends at 194 - 4*128 = -318, so strips start at -318 + 64 - 8 = -262
            // and go 16 down each.
            y += _monsterIconYOfs / 2;
            y -= _monsterIconYSoOfs / 2;
            // Four strips when the grid was padded to the 24 minimum, six otherwise.
            if (hitFlag)
            {
                loopNum += 4;
            }
            else
            {
                loopNum += 6;
            }
            for (long j = maxNum; j < loopNum; j++)
            {
                _prefab = NGUITools.AddChild(_monsterIcon, topIcon);
                _monsterIconList.Add(_prefab);
                pos = _prefab.transform.localPosition;
                pos.x = 0;
                pos.y = y;
                _prefab.transform.localPosition = pos;

                y -= _monsterIconYSoOfs;
            }
        }

        /// <summary>
        /// Light refresh: only the lock mark of each entry with an Icon/LockedIcon child is
        /// redrawn, from the Monster stored on its MonsterIconData. Filler cells and strips are
        /// passed over.
        /// </summary>
        void MakeMonsterIconUpdate()
        {
            MonsterBoxCommon commonData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
            foreach (GameObject loopObj in _monsterIconList)
            {
                if(loopObj.transform.FindChild("Icon/LockedIcon") != null)
                {
                    GameObject monsterObj = loopObj.transform.FindChild("Icon").gameObject;
                    GameObject child = monsterObj.transform.FindChild("LockedIcon").gameObject;
                    commonData.MonsterIconLockedSetSprite(child, monsterObj.GetComponent<MonsterIconData>().BaseMonster);
                }
            }
        }

        /// <summary>
        /// DestroyImmediate with allowDestroyingAssets true removes the objects in the same frame,
        /// before MakeMonsterIcon creates their replacements.
        /// </summary>
        void DelMonsterIcon()
        {
            foreach (GameObject loopObj in _monsterIconList)
            {
                DestroyImmediate(loopObj, true);
            }
            _monsterIconList.Clear();
        }

        void Update()
        {
            // Both flags set means a full rebuild. Both are cleared first, so one request causes
            // one rebuild.
            if (_monsterData != null
            && _monsterData.PartyMemberUpdateFlag == true
            && _monsterData.MonsterBaseIconResetFlag == true)
            {
                _monsterData.MonsterBaseIconResetFlag = _monsterData.PartyMemberUpdateFlag = false;
                DelMonsterIcon();

                MakeMonsterIcon();
            }
            else if (_monsterData != null
            && _monsterData.PartyMemberUpdateFlag == true)
            {
                _monsterData.PartyMemberUpdateFlag = false;
                MakeMonsterIconUpdate();
            }
        }
    }
}
