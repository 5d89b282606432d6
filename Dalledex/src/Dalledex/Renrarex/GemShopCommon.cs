/*
 * Builds and runs a gem purchase window from the shop lineup that GemGoogleIABEvent holds, with
 * prices read from Google Play SKU data. Open asks the server for the lineup and sets a flag.
 * Update polls that flag, the server-loaded state and, on Android, the inventory-query flags until
 * it can call ItemCreate. ItemCreate lays out banner cards and then a two-column grid inside the
 * scroll view. Each card's buy button gets the shop data, the lineup entry and this object, and
 * GemBuyClick starts the purchase for the selected entry. Closing plays scale tweens whose finish
 * callbacks hide the window and send OnDelClick to SignalObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Dalledex.Model;

namespace Dalledex.Renrarex
{
	public class GemShopCommon : MonoBehaviour {
		[SerializeField] GameObject _signalObject;
		[SerializeField] GameObject _goBase;
		[SerializeField] GameObject _goDelBtn;
		[SerializeField] GameObject _goScrollView;
		[SerializeField] GameObject _goShopItemNormal;
		[SerializeField] GameObject _goShopItemNormalSale;
		[SerializeField] GameObject _goShopItemBouns;
		[SerializeField] GameObject _goShopItemSale;
		[SerializeField] GameObject _collider;
		[SerializeField] GameObject _monsterIcon;
		[SerializeField] GameObject _itemIcon;
		[SerializeField] GameObject _hitObj;
		[SerializeField] GameObject _hitObjAdjust;
		/// <summary>
		/// Set by Open and cleared by Update once the server lineup has loaded.
		/// </summary>
		bool _shopDataUpdate = false;
		/// <summary>
		/// Set when the grid can be built, either directly on non-Android platforms or when the
		/// inventory query on Android ends. Update consumes it.
		/// </summary>
		bool _shopItemUpdate = false;
		/// <summary>
		/// Every card and filler made by ItemCreate, kept so ItemDel can destroy them before the
		/// next build.
		/// </summary>
		List<GameObject>	_scrollIconList = new List<GameObject>();
		List<TweenScale>	_tweens			= new List<TweenScale>();
		List<TweenScale>	_tweensDelBtn	= new List<TweenScale>();
		GemShopLoad	_shopData = null;
		/// <summary>
		/// Banner cards start here at x = 0, and each banner moves the row 168 units down.
		/// </summary>
		Vector3 _startItemPos = new Vector3(0f, 120f, 0f);
		/// <summary>
		/// The left grid column's x. The right column is 340 units to the right (-170 + 340 = 170).
		/// </summary>
		Vector3 _normalItemPos = new Vector3(-170f, 120f, 0f);
		float _itemNormalOfsY = -168f;
		float _itemHitOfsY = -206f;
		float _itemOfsX = 340f;
		float _gemNumFontOfsX = -48f;
		float _priceNumOfsX = -8f;
		float _timeFontOfsX = -20f;
		/// <summary>
		/// Gem icon positions on a banner, indexed by how many extra gifts (0 to 3) the banner
		/// shows. With more gifts the icon moves further left to make room.
		/// </summary>
		Vector3[] _gemIconPos = new Vector3[4] {
			new Vector3(-65f, 61f, 0f),
			new Vector3(-148f, 61f, 0f),
			new Vector3(-206f, 61f, 0f),
			new Vector3(-264f, 61f, 0f)
		};
		/// <summary>
		/// Plus-sign positions, indexed by the same gift count as _gemIconPos.
		/// </summary>
		Vector3[] _plusIconPos = new Vector3[4] {
			new Vector3(0f, 62f, 0f),
			new Vector3(-65f, 62f, 0f),
			new Vector3(-123f, 62f, 0f),
			new Vector3(-181f, 62f, 0f)
		};
		/// <summary>
		/// Positions for the first, second and third extra gift icons, indexed by the banner's gift
		/// count. Index 0 is never read for a gift that exists, because a shown gift makes the
		/// count at least 1.
		/// </summary>
		Vector3[] _addIconPos1 = new Vector3[4] {
			new Vector3(0f, 61f, 0f),
			new Vector3(18f, 61f, 0f),
			new Vector3(-40f, 61f, 0f),
			new Vector3(-98f, 61f, 0f)
		};
		Vector3[] _addIconPos2 = new Vector3[4] {
			new Vector3(0f, 61f, 0f),
			new Vector3(18f, 61f, 0f),
			new Vector3(76f, 61f, 0f),
			new Vector3(18f, 61f, 0f)
		};
		Vector3[] _addIconPos3 = new Vector3[4] {
			new Vector3(0f, 61f, 0f),
			new Vector3(18f, 61f, 0f),
			new Vector3(76f, 61f, 0f),
			new Vector3(134f, 61f, 0f)
		};

		string _seButtonCancel	= "se_button_cancel";

		/// <summary>
		/// Caches the TweenScale components on _goBase the first time they are read. If none are
		/// found, the list stays empty, and the next read queries them again.
		/// </summary>
		List<TweenScale> Tweens {
			get {
				if (_tweens.Count <= 0) {
					TweenScale[] targets = _goBase.GetComponents<TweenScale>();
					_tweens.AddRange(targets);
				}
				return _tweens;
			} 
		}
		List<TweenScale> TweensDelBtn {
			get {
				if (_tweensDelBtn.Count <= 0) {
					TweenScale[] targets = _goDelBtn.GetComponents<TweenScale>();
					_tweensDelBtn.AddRange(targets);
				}
				return _tweensDelBtn;
			} 
		}
		
		[SerializeField] Color _maskColor = new Color(0f, 0f, 0f, 0.7f);
		/// <summary>
		/// Setting the color also pushes it to the MonsterFadeBg on _collider, when one exists, so
		/// the dimmed background follows the value.
		/// </summary>
		public Color MaskColor
		{
			get { return _maskColor; }
			set
			{
				_maskColor = value;
				MonsterFadeBg fade = _collider.GetComponent<MonsterFadeBg>();
				if (fade != null)
				{
					fade.BaseColor = value;
				}
			}
		}

		public GameObject SignalObject
		{
			get { return _signalObject; }
			set { _signalObject = value; }
		}
		// Use this for initialization
		void Start () {
			// Grows the blocking collider to 1.5 times the UI size, so taps outside the window
			// cannot reach what lies behind it.
			if (_collider != null)
			{
				BoxCollider collider = _collider.GetComponent<BoxCollider>();
				collider.size = new Vector3(Director.UIWidth * 1.5f, Director.UIHeight * 1.5f, 1f);
			}
			// Re-assigns the serialized color through the setter, so the fade component gets it at
			// startup.
			MaskColor = _maskColor;
		}
		
		// Update is called once per frame
		void Update () {
			// Both inventory flags must be set. They are cleared at once so that one finished
			// query triggers only one rebuild.
			if (GemGoogleIABEvent.Initialized && GemGoogleIABEvent.QueryInventorySucceededEventEnd)
			{
				GemGoogleIABEvent.Initialized = false;
				GemGoogleIABEvent.QueryInventorySucceededEventEnd = false;
				_shopItemUpdate = true;
			}
			// Because of the else-if below, cards are built only in a frame where this data branch
			// is not taken. On non-Android platforms the build therefore runs one frame after the
			// lineup loads.
			if (_shopDataUpdate && _shopData != null && _shopData.ServerLoaded)
			{
				_shopDataUpdate = false;
				// An empty lineup shows the shop error dialog and hides the window without
				// building cards.
				if (_shopData.ShopLineupList.Count <= 0) {
					_shopData.WarningShopErrorDialogDisp("ShopNotComm");
					this.gameObject.SetActive(false);
				} else {
					if (Application.platform == RuntimePlatform.Android)
					{
						// On Android, building waits for GemGoogleIABEvent to report a finished
						// inventory query, because prices come from its SKU list.
						_shopData.SetAllProducts();
					}
					else
					{
						_shopItemUpdate = true;
					}
				}
			}
			else if (_shopItemUpdate)
			{
				_shopItemUpdate = false;
				ItemCreate();
				// The base and collider were hidden by Open and are shown only once cards exist.
				// The open tween is group 0.
				_goBase.SetActive(true);
				_collider.SetActive(true);
				GemGoogleIABEvent.ShopData.SetMask(false);
				TweenScale tween = Tweens.Find((item) => item.tweenGroup == 0);
				tween.enabled = true;
				tween.ResetToBeginning();
				// The close button stays disabled until OnTweenOpenFinished re-enables it, so it
				// cannot be pressed mid-animation.
				_goDelBtn.GetComponent<UIButton>().enabled = false;
			}
		}
		/// <summary>
		/// Rebuilds all cards from _shopData. It first destroys the previous ones and resets the
		/// scroll view's position and clip offset to the top. Banners come first, stacked down from
		/// _startItemPos. Every lineup then gets a grid card, including those already shown as
		/// banners.
		/// </summary>
		public void ItemCreate()
		{
			ItemDel();
			_goScrollView.transform.localPosition = new Vector3( 0f, -28f, 0f );
			UIPanel panel = _goScrollView.GetComponent<UIPanel>();
			panel.clipOffset = new Vector2(0f, 4f);
			Vector3 itemPos = _startItemPos;
			Vector3 pos;
			UILabel label, clockLabel;
			float startX;
			GameObject clone, goTimeFont, goTimeNum, goTimeClock;
			int cnt = 0;
			int price;
			UILocalize local;
			GameObject goGemIcon;
			UISprite sprite;
			GameObject atlas;
			UIWidget widget;
			UISpriteData data;
			foreach(ShopLineup lineup in _shopData.ShopLineupList)
			{
				// Banner entries need a time limit, a count limit, and a BonusIconId other than
				// "0". "Bonus" picks the bonus prefab, and any other value picks the sale prefab.
				if (lineup.TimeLimit && lineup.CountLimit && lineup.BonusIconId != "0")
				{
					itemPos.x = 0f;
					cnt = 0;
					// cnt counts the extra gifts (0 to 3) that are monsters or items. It indexes
					// every icon-position table for this banner.
					if (lineup.AddGiftType1 == gv.GiftType.Monster || lineup.AddGiftType1 == gv.GiftType.Item) { cnt++; }
					if (lineup.AddGiftType2 == gv.GiftType.Monster || lineup.AddGiftType2 == gv.GiftType.Item) { cnt++; }
					if (lineup.AddGiftType3 == gv.GiftType.Monster || lineup.AddGiftType3 == gv.GiftType.Item) { cnt++; }
					if (lineup.BonusIconId == "Bonus")
					{
						clone = NGUITools.AddChild(_goScrollView, _goShopItemBouns);
					}
					else
					{
						clone = NGUITools.AddChild(_goScrollView, _goShopItemSale);
					}
					clone.transform.localPosition = itemPos;
					label = clone.transform.FindChild("BoxBg/PriceBg/PriceFont").gameObject.GetComponent<UILabel>();
					price = GetGoogleIABPrice(lineup.ProductId);
					// Formats whole yen with one thousands separator. For example, 1200 becomes
					// "¥1,200" (1200/1000 = 1 and 1200%1000 = 200 as "200"), 12000 becomes
					// "¥12,000", and 120 becomes "¥120".
					if (price >= 1000) {label.text = "¥" + (price / 1000).ToString() + "," + string.Format("{0:D3}", price % 1000);}
					else {label.text = "¥" + price.ToString();}
					label = clone.transform.FindChild("BoxBg/TitleFont").gameObject.GetComponent<UILabel>();
					label.text = lineup.Name;
					if (lineup.TimeLimit)
					{
						goTimeFont = clone.transform.FindChild("BoxBg/RestTimeFont").gameObject;
						goTimeNum = clone.transform.FindChild("BoxBg/RestClockNumFont").gameObject;
						goTimeClock = clone.transform.FindChild("BoxBg/RestClockFont").gameObject;
						goTimeFont.SetActive(true);
						goTimeNum.SetActive(true);
						goTimeClock.SetActive(true);
						label = goTimeNum.GetComponent<UILabel>();
						clockLabel = goTimeClock.GetComponent<UILabel>();
						local = goTimeClock.GetComponent<UILocalize>();
						// Time left is measured against the server clock, not the device clock.
						TimeSpan ts = lineup.LastTime - UniqueComponent<gv>.Instance.Now.ServerTime;
						// More than an hour shows whole hours with key GA_12. For example, 2h30m
						// shows "2". Under an hour shows the minutes part with GA_13, so 45m shows
						// "45". Expired shows "0".
						if (ts.TotalMinutes > 60) {label.text = ((int)ts.TotalHours).ToString(); local.key = "GA_12";}
						else if (ts.TotalSeconds > 0) {label.text = ts.Minutes.ToString(); local.key = "GA_13";}
						else {label.text = "0"; local.key = "GA_13";}
						local.value = GameData.GetLocalizedText(local.key, string.Empty);
						pos = goTimeClock.transform.localPosition;
						// Right-aligns the parts leftward from the clock label. Each clock
						// character shifts the number 20 units left, and each number digit shifts
						// the remaining-time text 8 more units left. For example, a 2-character
						// unit and "45" give -40, then -56.
						pos.x += clockLabel.text.Length * _timeFontOfsX;
						goTimeNum.transform.localPosition = pos;
						pos.x += label.text.Length * _priceNumOfsX;
						goTimeFont.transform.localPosition = pos;
					}
					else
					{
						clone.transform.FindChild("BounsBg/RestTimeFont").gameObject.SetActive(false);
						clone.transform.FindChild("BounsBg/RestClockNumFont").gameObject.SetActive(false);
						clone.transform.FindChild("BounsBg/RestClockFont").gameObject.SetActive(false);
					}
					// Shows the remaining purchase count next to the remaining time.
					if (lineup.TimeLimit)
					{
						clone.transform.FindChild("BoxBg/RestFont").gameObject.SetActive(true);
						clone.transform.FindChild("BoxBg/RestTimesNumFont").gameObject.SetActive(true);
						clone.transform.FindChild("BoxBg/RestTimesFont").gameObject.SetActive(true);
						label = clone.transform.FindChild("BoxBg/RestTimesNumFont").gameObject.GetComponent<UILabel>();
						label.text = lineup.LastCount.ToString();
					}
					else
					{
						clone.transform.FindChild("BoxBg/RestFont").gameObject.SetActive(false);
						clone.transform.FindChild("BoxBg/RestTimesNumFont").gameObject.SetActive(false);
						clone.transform.FindChild("BoxBg/RestTimesFont").gameObject.SetActive(false);
					}
					// Wires the buy button to this entry. ShopSignalObj points back to this
					// window.
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().ShopData = _shopData;
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().BuyData = lineup;
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().ShopSignalObj = this.gameObject;
					clone.transform.FindChild("BoxBg/GemIcon").gameObject.transform.localPosition = _gemIconPos[cnt];
					goGemIcon = clone.transform.FindChild("BoxBg/GemIcon").gameObject;
					sprite = goGemIcon.GetComponent<UISprite>();
					atlas = GameHelper.GetItemIconAtlas(lineup.ItemIcon);
					if (atlas != null)
					{
						sprite.atlas = atlas.GetComponent<UIAtlas>();
					}
					if (sprite.atlas != null)
					{
						sprite.spriteName = lineup.GiftModelId;
					}
					widget = sprite.GetComponent<UIWidget>();
					if (widget != null )
					{
						data = sprite.atlas.GetSprite(sprite.spriteName);
						// Icons are forced to 100x100 whatever their size in the atlas.
						widget.height = widget.width = 100;
					}
					clone.transform.FindChild("BoxBg/PlusIcon").gameObject.transform.localPosition = _plusIconPos[cnt];
					// Each of the three gift slots draws a monster icon (with level) or an item
					// icon (with count) at its slot's position for this cnt.
					if (lineup.AddGiftType1 == gv.GiftType.Monster)
					{
						SetMonsterIcon(clone, lineup.AddGiftId1, lineup.AddGiftCount1, _addIconPos1[cnt]);
					}
					else if (lineup.AddGiftType1 == gv.GiftType.Item)
					{
						SetItemIcon(clone, lineup.AddGiftId1, lineup.AddGiftCount1, _addIconPos1[cnt]);
					}
					if (lineup.AddGiftType2 == gv.GiftType.Monster)
					{
						SetMonsterIcon(clone, lineup.AddGiftId2, lineup.AddGiftCount2, _addIconPos2[cnt]);
					}
					else if (lineup.AddGiftType2 == gv.GiftType.Item)
					{
						SetItemIcon(clone, lineup.AddGiftId2, lineup.AddGiftCount2, _addIconPos2[cnt]);
					}
					if (lineup.AddGiftType3 == gv.GiftType.Monster)
					{
						SetMonsterIcon(clone, lineup.AddGiftId3, lineup.AddGiftCount3, _addIconPos3[cnt]);
					}
					else if (lineup.AddGiftType3 == gv.GiftType.Item)
					{
						SetItemIcon(clone, lineup.AddGiftId3, lineup.AddGiftCount3, _addIconPos3[cnt]);
					}
					_scrollIconList.Add(clone);
					// Each banner takes one full row.
					itemPos.y += _itemNormalOfsY;
				}
			}
			// startX walks the two grid columns. After each card it is increased by 340. Reaching
			// 340 or more means both columns are filled, so it resets to the left column and moves
			// down a row. For example, -170 goes to 170 (right column), then to 510, which resets
			// to -170 on the next row.
			startX = _normalItemPos.x;
			foreach(ShopLineup lineup in _shopData.ShopLineupList)
			{
				// Sale cards show both the total count with the sale bonus and the count before
				// it. For example, GiftCount 100 with SaleGiftCount 20 shows "x120" and "x100".
				if (lineup.SaleGiftCount > 0 && lineup.TimeLimit && lineup.CountLimit)
				{
					itemPos.x = startX;
					clone = NGUITools.AddChild(_goScrollView, _goShopItemNormalSale);
					clone.transform.localPosition = itemPos;
					label = clone.transform.FindChild("BoxBg/GemNumFont").gameObject.GetComponent<UILabel>();
					label.text = "x" + (lineup.GiftCount + lineup.SaleGiftCount).ToString();
					label = clone.transform.FindChild("BoxBg/GemNumBefFont").gameObject.GetComponent<UILabel>();
					label.text = "x" + (lineup.GiftCount).ToString();
					label = clone.transform.FindChild("BoxBg/PriceBg/PriceFont").gameObject.GetComponent<UILabel>();
					price = GetGoogleIABPrice(lineup.ProductId);
					if (price >= 1000) {label.text = "¥" + (price / 1000).ToString() + "," + string.Format("{0:D3}", price % 1000);}
					else {label.text = "¥" + price.ToString();}
					label = clone.transform.FindChild("BoxBg/TitleFont").gameObject.GetComponent<UILabel>();
					label.text = lineup.Name;
					// Counts of 100 or more move the title to x = -48.
					if (lineup.GiftCount >= 100)
					{
						goTimeFont = clone.transform.FindChild("BoxBg/TitleFont").gameObject;
						pos = goTimeFont.transform.localPosition;
						pos.x = _gemNumFontOfsX;
						goTimeFont.transform.localPosition = pos;
					}
					if (lineup.TimeLimit)
					{
						goTimeFont = clone.transform.FindChild("BoxBg/RestTimeFont").gameObject;
						goTimeNum = clone.transform.FindChild("BoxBg/RestClockNumFont").gameObject;
						goTimeClock = clone.transform.FindChild("BoxBg/RestClockFont").gameObject;
						goTimeFont.SetActive(true);
						goTimeNum.SetActive(true);
						goTimeClock.SetActive(true);
						label = goTimeNum.GetComponent<UILabel>();
						clockLabel = goTimeClock.GetComponent<UILabel>();
						local = goTimeClock.GetComponent<UILocalize>();
						TimeSpan ts = lineup.LastTime - UniqueComponent<gv>.Instance.Now.ServerTime;
						if (ts.TotalMinutes > 60) {label.text = ((int)ts.TotalHours).ToString(); local.key = "GA_12";}
						else if (ts.TotalSeconds > 0) {label.text = ts.Minutes.ToString(); local.key = "GA_13";}
						else {label.text = "0"; local.key = "GA_13";}
						local.value = GameData.GetLocalizedText(local.key, string.Empty);
						pos = goTimeClock.transform.localPosition;
						pos.x += clockLabel.text.Length * _timeFontOfsX;
						goTimeNum.transform.localPosition = pos;
						pos.x += label.text.Length * _priceNumOfsX;
						goTimeFont.transform.localPosition = pos;
					}
					else
					{
						clone.transform.FindChild("BounsBg/RestTimeFont").gameObject.SetActive(false);
						clone.transform.FindChild("BounsBg/RestClockNumFont").gameObject.SetActive(false);
						clone.transform.FindChild("BounsBg/RestClockFont").gameObject.SetActive(false);
					}
					if (lineup.TimeLimit)
					{
						clone.transform.FindChild("BoxBg/RestFont").gameObject.SetActive(true);
						clone.transform.FindChild("BoxBg/RestTimesNumFont").gameObject.SetActive(true);
						clone.transform.FindChild("BoxBg/RestTimesFont").gameObject.SetActive(true);
						label = clone.transform.FindChild("BoxBg/RestTimesNumFont").gameObject.GetComponent<UILabel>();
						label.text = lineup.LastCount.ToString();
					}
					else
					{
						clone.transform.FindChild("BoxBg/RestFont").gameObject.SetActive(false);
						clone.transform.FindChild("BoxBg/RestTimesNumFont").gameObject.SetActive(false);
						clone.transform.FindChild("BoxBg/RestTimesFont").gameObject.SetActive(false);
					}
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().ShopData = _shopData;
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().BuyData = lineup;
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().ShopSignalObj = this.gameObject;
					_scrollIconList.Add(clone);
					goGemIcon = clone.transform.FindChild("BoxBg/GemIcon").gameObject;
					sprite = goGemIcon.GetComponent<UISprite>();
					atlas = GameHelper.GetItemIconAtlas(lineup.ItemIcon);
					if (atlas != null)
					{
						sprite.atlas = atlas.GetComponent<UIAtlas>();
					}
					if (sprite.atlas != null)
					{
						sprite.spriteName = lineup.GiftModelId;
					}
					widget = sprite.GetComponent<UIWidget>();
					if (widget != null )
					{
						data = sprite.atlas.GetSprite(sprite.spriteName);
						widget.height = widget.width = 100;
					}
					startX += _itemOfsX;
					if (startX >= _itemOfsX)
					{
						startX = _normalItemPos.x;
						itemPos.y += _itemNormalOfsY;
					}
				}
				else
				{
					itemPos.x = startX;
					clone = NGUITools.AddChild(_goScrollView, _goShopItemNormal);
					clone.transform.localPosition = itemPos;
					label = clone.transform.FindChild("BoxBg/GemNumFont").gameObject.GetComponent<UILabel>();
					label.text = "x" + lineup.GiftCount.ToString();
					label = clone.transform.FindChild("BoxBg/PriceBg/PriceFont").gameObject.GetComponent<UILabel>();
					price = GetGoogleIABPrice(lineup.ProductId);
					if (price >= 1000) {label.text = "¥" + (price / 1000).ToString() + "," + string.Format("{0:D3}", price % 1000);}
					else {label.text = "¥" + price.ToString();}
					label = clone.transform.FindChild("BoxBg/TitleFont").gameObject.GetComponent<UILabel>();
					label.text = lineup.Name;
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().ShopData = _shopData;
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().BuyData = lineup;
					clone.transform.FindChild("BoxBg/PriceBg").gameObject.GetComponent<GemBuyBtnClick>().ShopSignalObj = this.gameObject;
					goGemIcon = clone.transform.FindChild("BoxBg/GemIcon").gameObject;
					sprite = goGemIcon.GetComponent<UISprite>();
					atlas = GameHelper.GetItemIconAtlas(lineup.ItemIcon);
					if (atlas != null)
					{
						sprite.atlas = atlas.GetComponent<UIAtlas>();
					}
					if (sprite.atlas != null)
					{
						// Normal cards take their sprite name from ItemIcon, while banners and
						// sale cards use GiftModelId.
						sprite.spriteName = lineup.ItemIcon;
					}
					widget = sprite.GetComponent<UIWidget>();
					if (widget != null )
					{
						data = sprite.atlas.GetSprite(sprite.spriteName);
						widget.height = widget.width = 100;
					}
					_scrollIconList.Add(clone);
					startX += _itemOfsX;
					if (startX >= _itemOfsX)
					{
						startX = _normalItemPos.x;
						itemPos.y += _itemNormalOfsY;
					}				
				}
			}
			// startX above zero means the last row holds only one card. A _hitObj filler is added
			// at the current itemPos to complete that row.
			if (startX > 0f)
			{
				clone = NGUITools.AddChild(_goScrollView, _hitObj);
				clone.transform.localPosition = itemPos;
				_scrollIconList.Add(clone);
				startX = _normalItemPos.x;
				itemPos.y += _itemNormalOfsY;
			}
		}
		/// <summary>
		/// Adds a monster icon under the card's BoxBg at pos. lv is shown as a two-digit level. The
		/// "Lv" label moves to x 18 for one digit and to x 2 for two, so it sits next to the
		/// number.
		/// </summary>
		void SetMonsterIcon(GameObject clone, string monster, long lv, Vector3 pos)
		{
			GameObject goBg = clone.transform.FindChild("BoxBg").gameObject;
			GameObject goItem = NGUITools.AddChild(goBg, _monsterIcon);
			goItem.transform.localPosition = pos;

			GameObject icon = goItem.transform.FindChild("Icon").gameObject;
			UISprite sprite = icon.GetComponent<UISprite>();
			GameObject atlas = GameHelper.GetMonsetrIconAtlas(monster);
			if (atlas != null)
			{
				sprite.atlas = atlas.GetComponent<UIAtlas>();
			}
			if (sprite.atlas != null)
			{
				sprite.spriteName = GameHelper.GenerateMonsterIconName(monster, true);
			}
			GameObject levelFont = icon.transform.FindChild("LevelFont").gameObject;
			GameObject levelNum = icon.transform.FindChild("LevelNumFont").gameObject;
			NguiSimpleNumber num = levelNum.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			sprite = levelFont.GetComponent<UISprite>();
			sprite.spriteName = "icon_lv";
			sprite.width = 35;
			if (lv < 10) { levelFont.transform.localPosition = new Vector3( 18, -39f, 1f ); }
			else { levelFont.transform.localPosition = new Vector3( 2, -39f, 1f ); }
			num.Digits = 2;
			num.Color = new Color(1f, 1f, 1f);
			// The long level is narrowed to int for the number display.
			num.Value = (int)lv;
			levelNum.SetActive(true);
		}
		/// <summary>
		/// Adds an item icon under BoxBg at pos, sized 100x100, and labels it with the count, as in
		/// "x3".
		/// </summary>
		private void SetItemIcon(GameObject clone, string item, long cnt, Vector3 pos)
		{
			GameObject goBg = clone.transform.FindChild("BoxBg").gameObject;
			GameObject goItem = NGUITools.AddChild(goBg, _itemIcon);
			goItem.transform.localPosition = pos;

			GameObject icon = goItem.transform.FindChild("Icon").gameObject;
			UISprite sprite = icon.GetComponent<UISprite>();
			GameObject atlas = GameHelper.GetItemIconAtlas(item);
			if (atlas != null)
			{
				sprite.atlas = atlas.GetComponent<UIAtlas>();
			}
			if (sprite.atlas != null)
			{
				sprite.spriteName = item;
			}
			UIWidget widget = sprite.GetComponent<UIWidget>();
			if (widget != null )
			{
				UISpriteData data = sprite.atlas.GetSprite(sprite.spriteName);
				widget.height = widget.width = 100;
			}
			GameObject goNum = icon.transform.FindChild("NumFont").gameObject;
			UILabel num = goNum.GetComponent<UILabel>();
			num.text = "x" + cnt.ToString();
		}
		/// <summary>
		/// DestroyImmediate is used so the old cards are gone before ItemCreate adds new children
		/// in the same call. The list is then cleared so no destroyed references are kept.
		/// </summary>
		void ItemDel()
		{
			foreach(GameObject obj in _scrollIconList)
			{
				GameObject.DestroyImmediate(obj, true);
			}
			_scrollIconList.Clear();
		}
		private int GetStoreKitPrice(string productId)
		{
			return 0;
		}
		/// <summary>
		/// Finds the SKU whose productId matches and strips every non-digit from its price string.
		/// For example, "¥1,200" becomes "1200", which gives 1200. It returns 0 when the SKU list
		/// is missing, empty or has no match, so the card shows "¥0".
		/// </summary>
		private int GetGoogleIABPrice(string productId)
		{
			if (GemGoogleIABEvent.SkuInfo != null && GemGoogleIABEvent.SkuInfo.Count > 0)
			{
				Regex digitOnlyRegex = new Regex("[^0-9]");
				foreach(GoogleSkuInfo iab in GemGoogleIABEvent.SkuInfo)
				{
					if (iab.productId == productId)
					{
						return int.Parse(digitOnlyRegex.Replace(iab.price, string.Empty));
					}
				}
			}
			return 0;
		}
		/// <summary>
		/// If no shop data exists yet, it asks GemGoogleIABEvent to create it and returns silently
		/// if that still fails. Otherwise it clears the inventory-done flag so that only a query
		/// finishing after this point triggers the build. It then activates the window with the
		/// base and collider hidden, requests the lineup from the server, and leaves the rest to
		/// Update.
		/// </summary>
		public void Open()
		{
			_shopData = GemGoogleIABEvent.ShopData;
			if (_shopData == null)
			{
				if (GemGoogleIABEvent.Instance != null)
				{
					GemGoogleIABEvent.Instance.SetShopData();
				}
				if (GemGoogleIABEvent.ShopData == null)
				{
					return;
				}
				_shopData = GemGoogleIABEvent.ShopData;
			}
			GemGoogleIABEvent.QueryInventorySucceededEventEnd = false;
			this.gameObject.SetActive(true);
			_goBase.SetActive(false);
			_collider.SetActive(false);
			_shopData.OnServerGetShopListup();
			_shopDataUpdate = true;
		}
		/// <summary>
		/// Plays the base's close tween (group 1) and disables the close button. Hiding and
		/// signalling happen later in OnTweenCloseFinished.
		/// </summary>
		public void Close()
		{
			TweenScale tween = Tweens.Find((item) => item.tweenGroup == 1);
			tween.enabled = true;
			tween.ResetToBeginning();
			_goDelBtn.GetComponent<UIButton>().enabled = false;
		}
		/// <summary>
		/// Plays the close button's press tween (group 0), disables the button against repeat taps,
		/// and plays the cancel sound.
		/// </summary>
		public void OnDelBtnClick()
		{
			TweenScale tween = TweensDelBtn.Find((item) => item.tweenGroup == 0);
			tween.enabled = true;
			tween.ResetToBeginning();
			_goDelBtn.GetComponent<UIButton>().enabled = false;
			Director.SoundManager.Play(_seButtonCancel, 1f);
		}
		/// <summary>
		/// Plays the close button's return tween (group 1).
		/// </summary>
		public void OnDelBtnClickReturn()
		{
			TweenScale tween = TweensDelBtn.Find((item) => item.tweenGroup == 1);
			tween.enabled = true;
			tween.ResetToBeginning();
		}
		/// <summary>
		/// The window closes only when this is called, not on the first tap.
		/// </summary>
		public void OnDelBtnClickEnd()
		{
			Close();
		}
		public void OnTweenOpenFinished()
		{
			_goDelBtn.GetComponent<UIButton>().enabled = true;
		}
		/// <summary>
		/// Hides the window after the close tween, then notifies SignalObject with this object, if
		/// one is set.
		/// </summary>
		public void OnTweenCloseFinished()
		{
			_goBase.SetActive(false);
			this.gameObject.SetActive(false);
			if (_signalObject == null)
			{
				return;
			}
			_signalObject.SendMessage("OnDelClick", this.gameObject);
		}
		/// <summary>
		/// Starts a purchase for ShopData.ShopBuyData when its ProductId is in the SKU list. In
		/// that case it masks the shop, marks GemBuyNow and calls GoogleIAB.purchaseProduct once,
		/// with the break stopping the search.
		/// </summary>
		public void GemBuyClick()
		{
			bool purchased = false;
			if (GemGoogleIABEvent.SkuInfo != null && GemGoogleIABEvent.SkuInfo.Count > 0)
			{
				foreach(GoogleSkuInfo iab in GemGoogleIABEvent.SkuInfo)
				{
					if (GemGoogleIABEvent.ShopData.ShopBuyData.ProductId == iab.productId)
					{
						GemGoogleIABEvent.ShopData.SetMask(true);
						GemGoogleIABEvent.ShopData.GemBuyNow = purchased = true;
						GoogleIAB.purchaseProduct(iab.productId, GemGoogleIABEvent.DeveloperPayload);
						break;
					}
				}
			}
			// With no matching SKU, the busy state and mask are cleared so the shop stays usable.
			if (purchased == false)
			{
				GemGoogleIABEvent.ShopData.GemBuyNow = false;
				GemGoogleIABEvent.ShopData.SetMask(false);
			}
		}
	}
}
