/*
 * Builds the scrolling list of exchange offers from RenrarexData.GearChangeLineupList under this
 * object, and rebuilds it each time RenrarexData raises IconUpdateFlag. Start finds the
 * RenrarexData object by name, and Update does nothing until that reference exists. A rebuild runs
 * ItemDel and then ItemCreate. ItemCreate stacks the qualifying bonus offers first, then the
 * ordinary offers, then a few spacer hit objects, moving down the y axis, and records every
 * instance in _scrollIconList so ItemDel can destroy it. The SetMonsterIcon and SetItemIcon
 * overloads fill in gift icons, and each row's price button gets a GemChangeBtnClick that holds
 * the RenrarexData and that row's lineup entry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalledex.Renrarex
{
    public class GearExchangeCreate : MonoBehaviour
    {
        /// <summary>
        /// Prefab for ordinary offer rows. ItemCreate looks up these children by path: ExchangeBtn
        /// (with GemChangeBtnClick), ExchangeBtn/GemNumFont, ExchangeBtn/GemIcon, ItemExtFont,
        /// ItemTitleFont, ItemTitleNumFont, ItemIcon, and the RestTime, RestClock and RestTimes
        /// labels.
        /// </summary>
        [SerializeField]
        private GameObject _goItemNormal;
        /// <summary>
        /// Prefab for bonus offer rows. All the children it needs sit under BounsBg, which the
        /// four-argument icon setters also use as the parent for new gift icons.
        /// </summary>
        [SerializeField]
        private GameObject _goItemBouns;
        /// <summary>
        /// Gift icon prefab for monsters. It must have an Icon child with a UISprite,
        /// Icon/LevelFont, and Icon/LevelNumFont/NguiNumberPrefab carrying an NguiSimpleNumber.
        /// </summary>
        [SerializeField]
        private GameObject _monsterIcon;
        /// <summary>
        /// Gift icon prefab for items. It must have an Icon child with a UISprite and an
        /// Icon/NumFont UILabel.
        /// </summary>
        [SerializeField]
        private GameObject _itemIcon;
        /// <summary>
        /// Spacer object added after the offer rows: six when no rows were built, otherwise two.
        /// </summary>
        [SerializeField]
        private GameObject _hitObj;

        private RenrarexData _renrarexData;

        /// <summary>
        /// Holds every object ItemCreate adds, rows and spacers alike, so ItemDel can destroy them
        /// all before the next rebuild.
        /// </summary>
        private List<GameObject> _scrollIconList = new List<GameObject> ();
        /// <summary>
        /// Local position of the first row. Every later row is placed lower by adding a negative
        /// step to y.
        /// </summary>
        private Vector3 _startItemPos = new Vector3 (0.0f, 80.0f, 0.0f);
        /// <summary>
        /// Vertical step after a bonus row. The step after an ordinary row is -126, and the step
        /// between spacer hit objects is -70.
        /// </summary>
        private float _itemBounsOfsY = -210.0f;
        private float _itemOfsY = -126.0f;
        private float _hitOfsY = -70.0f;
        /// <summary>
        /// Leftward shift applied per extra price digit. For example, a price of 1200 has 4 digits,
        /// so the label and gem icon move (4-1)*-8 = -24.
        /// </summary>
        private float _priceNumOfsX = -8.0f;
        private float _priceNumOfsX2 = -16.0f;
        /// <summary>
        /// Leftward shift per character of the time-unit label, used to place the remaining-time
        /// number to the left of that label.
        /// </summary>
        private float _timeFontOfsX = -20.0f;
        /// <summary>
        /// Position of a bonus row's main gift icon, indexed by the number of extra gifts. With 0
        /// extras it sits at x=-65, and each extra gift moves it 58 further left, down to -239 for
        /// 3 extras.
        /// </summary>
        private Vector3[] _addIconPos = new Vector3[]{
            new Vector3(-65.0f, 68.0f, 0.0f)
            ,new Vector3(-123.0f, 68.0f, 0.0f)
            ,new Vector3(-181.0f, 68.0f, 0.0f)
            ,new Vector3(-239.0f, 68.0f, 0.0f)
        };
        /// <summary>
        /// Position of the first extra gift, indexed the same way. With 1 extra it sits at x=-7,
        /// which is 58 right of the main icon at -123.
        /// </summary>
        private Vector3[] _addIconPos1 = new Vector3[]{
            new Vector3(-65.0f, 68.0f, 0.0f)
            ,new Vector3(-7.0f, 68.0f, 0.0f)
            ,new Vector3(-65.0f, 68.0f, 0.0f)
            ,new Vector3(-123.0f, 68.0f, 0.0f)
        };
        /// <summary>
        /// Position of the second extra gift. With 2 extras the three icons fall at -181, -65 and
        /// 51.
        /// </summary>
        private Vector3[] _addIconPos2 = new Vector3[]{
            new Vector3(-65.0f, 68.0f, 0.0f)
            ,new Vector3(-7.0f, 68.0f, 0.0f)
            ,new Vector3(51.0f, 68.0f, 0.0f)
            ,new Vector3(-7.0f, 68.0f, 0.0f)
        };
        /// <summary>
        /// Position of the third extra gift. With 3 extras the icons fall at -239, -123, -7 and
        /// 167.
        /// </summary>
        private Vector3[] _addIconPos3 = new Vector3[]{
            new Vector3(-65.0f, 68.0f, 0.0f)
            ,new Vector3(-7.0f, 68.0f, 0.0f)
            ,new Vector3(51.0f, 68.0f, 0.0f)
            ,new Vector3(167.0f, 68.0f, 0.0f)
        };
        // Use this for initialization
        void Start ()
        {
            // An active object named RenrarexData must exist when Start runs. Otherwise Find
            // returns null and this line throws, leaving _renrarexData null, so Update never
            // rebuilds.
            _renrarexData = GameObject.Find ("RenrarexData").GetComponent<RenrarexData>();
        }
        /**
         * アイテム複製
         */
        private void ItemCreate ()
        {
            // parent set
            this.gameObject.transform.parent.localPosition = new Vector3(-67.0f,-34.0f,0.0f);
            // drag effect set
            UIPanel _panel = this.gameObject.transform.parent.gameObject.GetComponent<UIPanel>();
            // Together with the parent position set above, this puts the scrolled panel back at a
            // fixed starting point on every rebuild.
            _panel.clipOffset = new Vector2(0,-92.0f);

            Vector3 setPos = _startItemPos;
            Vector3 localPos;
            UILabel _getUiLabel;
            UILabel _getUiLabel1;
            GameObject pNum;
            GameObject pFont;
            GameObject cFont;
            // cnt is reset for each bonus row and counts that row's extra gifts. addCnt counts the
            // rows built in both passes and decides how many spacer hit objects follow.
            int cnt = 0;
            int addCnt = 0;
            // 課金限定1st ----------
            foreach( var d in _renrarexData.GearChangeLineupList )
            {
                // Entries with no remaining count are skipped in both passes.
                if (0 == d.LastCount)
                {
                    continue;
                }
                // A bonus row needs a non-"0" BonusIconId, TimeLimit, CountLimit and a positive
                // LastCount. A bonus entry that fails any of these appears in neither pass,
                // because the second pass takes only BonusIconId "0".
                if( d.BonusIconId != "0" && d.TimeLimit && d.CountLimit && d.LastCount > 0 )
                {
                    cnt = 0;
                    ++addCnt;
                    // Only Monster and Item extras are counted, so cnt stays between 0 and 3 and
                    // indexes the four-element _addIconPos arrays.
                    if (d.AddGiftType1 == gv.GiftType.Monster || d.AddGiftType1 == gv.GiftType.Item )
                    {
                        cnt++;
                    }
                    if (d.AddGiftType2 == gv.GiftType.Monster || d.AddGiftType2 == gv.GiftType.Item)
                    {
                        cnt++;
                    }
                    if (d.AddGiftType3 == gv.GiftType.Monster ||d.AddGiftType3 == gv.GiftType.Item )
                    {
                        cnt++;
                    }
                    GameObject _clone = NGUITools.AddChild( this.gameObject, this._goItemBouns);
                    _clone.transform.localPosition  = setPos;
                    // 価格
                    pFont = _clone.transform.FindChild("BounsBg/PriceBG/GemNumFont").gameObject;
                    _getUiLabel = pFont.GetComponent<UILabel>();
                    _getUiLabel.text = d.Price.ToString();
                    localPos = pFont.transform.localPosition;
                    // Moves the price label left once per digit after the first, so longer prices
                    // stay within the price background.
                    localPos.x += (d.Price.ToString().Length-1) * this._priceNumOfsX;
                    pFont.transform.localPosition = localPos;
                    cFont = _clone.transform.FindChild("BounsBg/PriceBG/GemIcon").gameObject;
                    localPos = cFont.transform.localPosition;
                    localPos.x += (d.Price.ToString().Length-1) * this._priceNumOfsX;
                    cFont.transform.localPosition = localPos;
                    // forceicon 変更
                    _renrarexData.SetItemIcon( cFont, "3");
                    // タイトル
                    _getUiLabel = _clone.transform.FindChild("BounsBg/BounsTitle").gameObject.GetComponent<UILabel>();
                    _getUiLabel.text = GameData.GetLocalizedText(d.Name, string.Empty);
                    // 残り時間
                    if (d.TimeLimit)
                    {
                        pFont = _clone.transform.FindChild("BounsBg/RestTimeFont").gameObject;
                        cFont = _clone.transform.FindChild("BounsBg/RestClockNumFont").gameObject;
                        GameObject cFont2 = _clone.transform.FindChild("BounsBg/RestClockFont").gameObject;
                        pFont.SetActive(true);
                        cFont.SetActive(true);
                        cFont2.SetActive(true);
                        // 残り時間。
                        _getUiLabel = cFont.GetComponent<UILabel>();
                        _getUiLabel1 = cFont2.GetComponent<UILabel>();
                        UILocalize _localize = cFont2.GetComponent<UILocalize>();
                        // Remaining time is measured against the server time held by gv, so the
                        // display does not depend on the device clock.
                        System.TimeSpan remainSpan = d.LastTime - UniqueComponent<gv>.Instance.Now.ServerTime;
                        // Above 60 minutes the whole hours are shown under key GA_12. For example,
                        // 90 minutes gives TotalHours 1.5, which displays as 1. Between 0 and 60
                        // the minutes component is shown under GA_13, so 45m30s displays as 45. A
                        // span that is zero or negative displays 0.
                        if (remainSpan.TotalMinutes > 60)
                        {
                            _getUiLabel.text = ((int)remainSpan.TotalHours).ToString();
                            _localize.key = "GA_12";
                        }
                        else if (remainSpan.TotalSeconds > 0)
                        {
                            _getUiLabel.text = ((int)remainSpan.Minutes).ToString();
                            _localize.key = "GA_13";
                        }
                        else
                        {
                            _getUiLabel.text = "0";
                            _localize.key = "GA_13";
                        }
                        _localize.value = GameData.GetLocalizedText(_localize.key, string.Empty);
                        localPos = cFont2.transform.localPosition;
                        // x調整
                        localPos.x += _getUiLabel1.text.Length * this._timeFontOfsX;
                        cFont.transform.localPosition = localPos;
                        localPos.x += _getUiLabel.text.Length * this._priceNumOfsX;
                        pFont.transform.localPosition = localPos;
                    }
                    else
                    {
                        _clone.transform.FindChild("BounsBg/RestTimeFont").gameObject.SetActive(false);
                        _clone.transform.FindChild("BounsBg/RestClockNumFont").gameObject.SetActive(false);
                        _clone.transform.FindChild("BounsBg/RestClockFont").gameObject.SetActive(false);
                    }
                    // 残り回数
                    if (d.TimeLimit)
                    {
                        // Visibility of the remaining-count labels follows TimeLimit, not
                        // CountLimit. The count shown is LastCount.
                        _clone.transform.FindChild("BounsBg/RestFont").gameObject.SetActive(true);
                        _clone.transform.FindChild("BounsBg/RestTimesNumFont").gameObject.SetActive(true);
                        _clone.transform.FindChild("BounsBg/RestTimesFont").gameObject.SetActive(true);
                        // 残り回数。
                        _getUiLabel =  _clone.transform.FindChild("BounsBg/RestTimesNumFont").gameObject.GetComponent<UILabel>();
                        _getUiLabel.text = d.LastCount.ToString();
                    }
                    else
                    {
                        _clone.transform.FindChild("BounsBg/RestFont").gameObject.SetActive(false);
                        _clone.transform.FindChild("BounsBg/RestTimesNumFont").gameObject.SetActive(false);
                        _clone.transform.FindChild("BounsBg/RestTimesFont").gameObject.SetActive(false);
                    }
                    // onclick
                    _clone.transform.FindChild("BounsBg/PriceBG").gameObject.GetComponent<GemChangeBtnClick>().ShopData = _renrarexData;
                    _clone.transform.FindChild("BounsBg/PriceBG").gameObject.GetComponent<GemChangeBtnClick>().ChangeData = d;
                    // icon モンスター
                    if (d.GiftType == gv.GiftType.Monster)
                    {
                        // The main gift uses the same cnt-indexed table as the extras. A gift that
                        // is neither Monster nor Item gets no icon here.
                        SetMonsterIcon(_clone, d.GiftModelId, d.GiftMonsterLevel, this._addIconPos[cnt]);
                    }
                    // icon アイテム
                    else if (d.GiftType == gv.GiftType.Item)
                    {
                        SetItemIcon(_clone, d.GiftModelId, d.GiftCount, this._addIconPos[cnt]);
                    }
                    // add1 モンスター
                    if (d.AddGiftType1 == gv.GiftType.Monster)
                    {
                        SetMonsterIcon(_clone, d.AddGiftModelId1, d.AddGiftMonsterLevel1, this._addIconPos1[cnt]);
                    }
                    // add1 アイテム
                    else if (d.AddGiftType1 == gv.GiftType.Item)
                    {
                        SetItemIcon(_clone, d.AddGiftModelId1, d.AddGiftCount1, this._addIconPos1[cnt]);
                    }
                    // add2 モンスター
                    if (d.AddGiftType2 == gv.GiftType.Monster)
                    {
                        SetMonsterIcon(_clone, d.AddGiftModelId2, d.AddGiftMonsterLevel2, this._addIconPos2[cnt]);
                    }
                    // add2 アイテム
                    else if (d.AddGiftType2 == gv.GiftType.Item)
                    {
                        SetItemIcon(_clone, d.AddGiftModelId2, d.AddGiftCount2, this._addIconPos2[cnt]);
                    }
                    // add3 モンスター
                    if (d.AddGiftType3 == gv.GiftType.Monster)
                    {
                        SetMonsterIcon(_clone, d.AddGiftModelId3, d.AddGiftMonsterLevel3, this._addIconPos3[cnt]);
                    }
                    // add3 アイテム
                    else if (d.AddGiftType3 == gv.GiftType.Item)
                    {
                        SetItemIcon(_clone, d.AddGiftModelId3, d.AddGiftCount3, this._addIconPos3[cnt]);
                    }
                    // list added
                    this._scrollIconList.Add(_clone);
                    setPos.y +=  this._itemBounsOfsY;
                }
            }
            // 期段限定1st ----------
            foreach( var d in _renrarexData.GearChangeLineupList )
            {
                if (0 == d.LastCount)
                {
                    continue;
                }
                // Only entries with BonusIconId "0" become ordinary rows.
                if( d.BonusIconId != "0")
                {
                    continue;
                }
                GameObject _clone = NGUITools.AddChild( this.gameObject, this._goItemNormal);
                // Gives the clone the prefab's own name.
                _clone.name = this._goItemNormal.name;
                // position
                _clone.transform.localPosition  = setPos;
                // 価格
                pFont = _clone.transform.FindChild("ExchangeBtn/GemNumFont").gameObject;
                _getUiLabel = pFont.GetComponent<UILabel>();
                _getUiLabel.text = d.Price.ToString();
                localPos = pFont.transform.localPosition;
                localPos.x += (d.Price.ToString().Length-1) * this._priceNumOfsX;
                pFont.transform.localPosition = localPos;
                cFont = _clone.transform.FindChild("ExchangeBtn/GemIcon").gameObject;
                localPos = cFont.transform.localPosition;
                localPos.x += (d.Price.ToString().Length-1) * this._priceNumOfsX;
                cFont.transform.localPosition = localPos;
                // forceicon 変更
                _renrarexData.SetItemIcon( cFont, "3");
                // description
                _getUiLabel = _clone.transform.FindChild("ItemExtFont").gameObject.GetComponent<UILabel>();
                _getUiLabel.text = GameData.GetLocalizedText(d.Description, string.Empty);
                // タイトル
                _getUiLabel = _clone.transform.FindChild("ItemTitleFont").gameObject.GetComponent<UILabel>();
                _getUiLabel.text = GameData.GetLocalizedText(d.Name, string.Empty);
                pNum = _clone.transform.FindChild("ItemTitleNumFont").gameObject;
                // Places the level or count label after the title: 26 per full-size character and
                // 14 per other character, plus one extra slot. A title with 4 full-size and 3
                // other characters moves 104 + 14*4 = 160.
                int fsChar = _renrarexData.GetFullSizeCharNum(_getUiLabel.text);
                localPos = pNum.transform.localPosition;
                localPos.x += 26 * fsChar;
                localPos.x += 14 * (_getUiLabel.text.Length - fsChar + 1);
                pNum.transform.localPosition = localPos;
                // Any gift type other than Monster takes the item branch, which shows "x" plus
                // GiftCount.
                if (d.GiftType == gv.GiftType.Monster)
                {
                    pNum.SetActive(true);
                    _getUiLabel1 = pNum.GetComponent<UILabel>();
                    _getUiLabel1.text = "Lv." + d.GiftMonsterLevel.ToString();
                    SetMonsterIcon(_clone, d.GiftModelId);
                }
                else
                {
                    pNum.SetActive(true);
                    _getUiLabel1 = pNum.GetComponent<UILabel>();
                    _getUiLabel1.text = "x" + d.GiftCount.ToString();
                    SetItemIcon(_clone, d.GiftModelId);
                }
                // 残り時間
                if (d.TimeLimit && d.LastCount > 0)
                {
                    pFont = _clone.transform.FindChild("RestTimeFont").gameObject;
                    cFont = _clone.transform.FindChild("RestClockNumFont").gameObject;
                    GameObject cFont2 = _clone.transform.FindChild("RestClockFont").gameObject;
                    pFont.SetActive(true);
                    cFont.SetActive(true);
                    cFont2.SetActive(true);
                    // 残り時間。
                    _getUiLabel = cFont.GetComponent<UILabel>();
                    _getUiLabel1 = cFont2.GetComponent<UILabel>();
                    UILocalize _localize = cFont2.GetComponent<UILocalize>();
                    System.TimeSpan remainSpan = d.LastTime - UniqueComponent<gv>.Instance.Now.ServerTime;
                    if (remainSpan.TotalMinutes > 60)
                    {
                        _getUiLabel.text = ((int)remainSpan.TotalHours).ToString();
                        _localize.key = "GA_12";
                    }
                    else if (remainSpan.TotalSeconds > 0)
                    {
                        _getUiLabel.text = ((int)remainSpan.Minutes).ToString();
                        _localize.key = "GA_13";
                    }
                    else
                    {
                        _getUiLabel.text = "0";
                        _localize.key = "GA_13";
                    }
                    _localize.value = GameData.GetLocalizedText(_localize.key, string.Empty);
                    localPos = cFont2.transform.localPosition;
                    // x調整
                    localPos.x += _getUiLabel1.text.Length * this._timeFontOfsX;
                    cFont.transform.localPosition = localPos;
                    localPos.x += _getUiLabel.text.Length * this._priceNumOfsX;
                    pFont.transform.localPosition = localPos;
                }
                else
                {
                    _clone.transform.FindChild("RestTimeFont").gameObject.SetActive(false);
                    _clone.transform.FindChild("RestClockNumFont").gameObject.SetActive(false);
                    _clone.transform.FindChild("RestClockFont").gameObject.SetActive(false);
                }
                // 残り回数
                if (d.TimeLimit && d.LastCount > 0)
                {
                    _clone.transform.FindChild("RestFont").gameObject.SetActive(true);
                    _clone.transform.FindChild("RestTimesNumFont").gameObject.SetActive(true);
                    _clone.transform.FindChild("RestTimesFont").gameObject.SetActive(true);
                    // 残り回数。
                    _getUiLabel =  _clone.transform.FindChild("RestTimesNumFont").gameObject.GetComponent<UILabel>();
                    _getUiLabel.text = d.LastCount.ToString();
                }
                else
                {
                    _clone.transform.FindChild("RestFont").gameObject.SetActive(false);
                    _clone.transform.FindChild("RestTimesNumFont").gameObject.SetActive(false);
                    _clone.transform.FindChild("RestTimesFont").gameObject.SetActive(false);
                }
                // onclick
                _clone.transform.FindChild("ExchangeBtn").gameObject.GetComponent<GemChangeBtnClick>().ShopData = _renrarexData;
                _clone.transform.FindChild("ExchangeBtn").gameObject.GetComponent<GemChangeBtnClick>().ChangeData = d;
                // list added
                this._scrollIconList.Add(_clone);
                setPos.y +=  this._itemOfsY;
                // Ordinary rows add to the same addCnt as bonus rows.
                addCnt++;
            }


            // last element
            setPos.y -= this._itemOfsY;
            setPos.y += this._hitOfsY;
            int currentNum = 6;
            // With no rows at all, six spacers are stacked starting from y=136, which is
            // 80+126-70.
            if ( addCnt <= 0 )
            {
                for (int i = 0; i < currentNum; i++)
                {
                    GameObject _clone = NGUITools.AddChild( this.gameObject, this._hitObj);
                    this._scrollIconList.Add(_clone);
                    // position
                    _clone.transform.localPosition  = setPos;
                    setPos.y +=  this._hitOfsY;
                }
            }
            else
            {
                currentNum = 2;
                for (int i = 0; i < currentNum; i++)
                {
                    GameObject _clone = NGUITools.AddChild( this.gameObject, this._hitObj);
                    this._scrollIconList.Add(_clone);
                    // position
                    _clone.transform.localPosition  = setPos;
                    setPos.y +=  this._hitOfsY;
                }
            }
        }
        /// <summary>
        /// Adds an extra-gift monster icon under the row's BounsBg at pos, with a level badge. Only
        /// bonus rows have BounsBg.
        /// </summary>
        private void SetMonsterIcon( GameObject clone, string monster, long lv, Vector3 pos)
        {
            // bg
            GameObject bg = clone.transform.FindChild("BounsBg").gameObject;
            // generate icon
            GameObject iconObj = NGUITools.AddChild( bg, this._monsterIcon);
            iconObj.transform.localPosition = pos;
            // モンスター
            GameObject getObj = iconObj.transform.FindChild("Icon").gameObject;
            UISprite _getUiSprite = getObj.GetComponent<UISprite> ();
            GameObject atlasObj;
            // The atlas is replaced only when GameHelper finds one. Otherwise the prefab's atlas
            // stays, and the sprite name is set only if some atlas is present.
            atlasObj = GameHelper.GetMonsetrIconAtlas( monster );
            if (null != atlasObj)
            {
                _getUiSprite.atlas = atlasObj.GetComponent<UIAtlas>();
            }
            // set sprite
            if (null != _getUiSprite.atlas)
            {
                _getUiSprite.spriteName = GameHelper.GenerateMonsterIconName( monster, true );
            }
            
            // レベルアイコン
            GameObject fontObj = getObj.transform.FindChild("LevelFont").gameObject;
            GameObject numberObj = getObj.transform.FindChild("LevelNumFont").gameObject;
            NguiSimpleNumber numFont = numberObj.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber> ();
            _getUiSprite = fontObj.GetComponent<UISprite> ();
            _getUiSprite.spriteName = "icon_lv";
            _getUiSprite.width = 35;
            // The lv badge moves left for two-digit levels: x=18 below 10, x=2 from 10 upward. The
            // number display is fixed at 2 digits.
            if( lv < 10 )
            {
                fontObj.transform.localPosition = new Vector3(18.0f, -39.0f, 1.0f);
            }
            else
            {
                fontObj.transform.localPosition = new Vector3(2.0f, -39.0f, 1.0f);
            }
            numFont.Digits = 2;
            numFont.Color = new Color(1.0f, 1.0f, 1.0f);
            // lv is narrowed from long to int for the display.
            numFont.Value = (int)lv;
            numberObj.SetActive(true);
        }
        // シーンに表示されているモンスターアイコン変更
        private void SetMonsterIcon( GameObject clone, string monster)
        {
            // Changes the ItemIcon sprite that already exists in an ordinary row instead of adding
            // a new icon. It uses the same atlas and sprite rules as the overload above.
            GameObject getObj = clone.transform.FindChild("ItemIcon").gameObject;
            UISprite _getUiSprite = getObj.GetComponent<UISprite> ();
            GameObject atlasObj;
            atlasObj = GameHelper.GetMonsetrIconAtlas( monster );
            if (null != atlasObj)
            {
                _getUiSprite.atlas = atlasObj.GetComponent<UIAtlas>();
            }
            // set sprite
            if (null != _getUiSprite.atlas)
            {
                _getUiSprite.spriteName = GameHelper.GenerateMonsterIconName( monster, true );
            }
        }
        /// <summary>
        /// Adds an extra-gift item icon under the row's BounsBg at pos, with an "x" count label.
        /// </summary>
        private void SetItemIcon( GameObject clone, string item, long cnt, Vector3 pos )
        {
            // bg
            GameObject bg = clone.transform.FindChild("BounsBg").gameObject;
            // generate icon
            GameObject iconObj = NGUITools.AddChild( bg, this._itemIcon);
            iconObj.transform.localPosition = pos;
            GameObject getObj = iconObj.transform.FindChild("Icon").gameObject;
            UISprite _getUiSprite = getObj.GetComponent<UISprite> ();
            GameObject atlasObj;
            atlasObj = GameHelper.GetItemIconAtlas( item );
            if (null != atlasObj)
            {
                _getUiSprite.atlas = atlasObj.GetComponent<UIAtlas>();
            }
            // set sprite
            if (null != _getUiSprite.atlas)
            {
                // The item id is used directly as the sprite name. Monster icons instead get their
                // name from GameHelper.GenerateMonsterIconName.
                _getUiSprite.spriteName = item;
            }
            // 個数設定
            GameObject numObj = getObj.transform.FindChild("NumFont").gameObject;
            UILabel _getUiLabel = numObj.GetComponent<UILabel>();
            _getUiLabel.text = "x" + cnt.ToString(); 
            // アイコンサイズ設定
            
            UIWidget uiWidget = getObj.GetComponent<UIWidget>();
            if(null != uiWidget)
            {
                UISpriteData data = _getUiSprite.atlas.GetSprite(_getUiSprite.spriteName);
                // The icon is always set to 100 by 100, whatever the sprite's own size.
                uiWidget.width = uiWidget.height = 100;
            }
        }
        // シーンに表示されているアイテムアイコン変更
        private void SetItemIcon( GameObject clone, string item )
        {
            // Changes the existing ItemIcon of an ordinary row and sizes it to 100 by 100, like
            // the overload above.
            GameObject getObj = clone.transform.FindChild("ItemIcon").gameObject;
            UISprite _getUiSprite = getObj.GetComponent<UISprite> ();
            GameObject atlasObj;
            atlasObj = GameHelper.GetItemIconAtlas( item );
            if (null != atlasObj)
            {
                _getUiSprite.atlas = atlasObj.GetComponent<UIAtlas>();
            }
            // set sprite
            if (null != _getUiSprite.atlas)
            {
                _getUiSprite.spriteName = item;
            }
            // アイコンサイズ設定
            UIWidget uiWidget = _getUiSprite.GetComponent<UIWidget>();
            if(null != uiWidget)
            {
                UISpriteData data = _getUiSprite.atlas.GetSprite(_getUiSprite.spriteName);
                uiWidget.width = uiWidget.height = 100;
            }
        }
        // delete
        private void ItemDel()
        {
            // Offer rows and the hit objects added by ItemCreate are all tracked in
            // _scrollIconList and destroyed here.
            foreach (var dust in _scrollIconList)
            {
                // DestroyImmediate removes the old rows right away, before ItemCreate adds the new
                // ones in the same Update call. Destroy would leave them in place until the frame
                // ends.
                UnityEngine.Object.DestroyImmediate (dust, true);
            }
            _scrollIconList.Clear();
        }
        // Update is called once per frame
        void Update ()
        {
            // ショップリスト更新
            if (null != _renrarexData)
            {
                // The list is rebuilt only when RenrarexData raises IconUpdateFlag. The flag is
                // cleared first, so each request gives exactly one rebuild.
                if (_renrarexData.IconUpdateFlag)
                {
                    _renrarexData.IconUpdateFlag = false;
                    // 更新
                    this.ItemDel();
                    // Deleting first keeps only the new rows in _scrollIconList.
                    this.ItemCreate();
                }
            }
        }
    }
}
