/*
 * Rebuilds a scrollable gem-exchange list from RenrarexData.GemChangeLineupList whenever Update
 * sees IconUpdateFlag set. ItemDel first destroys every object recorded in _scrollIconList, then
 * ItemCreate lays out rows and trailing hit objects from top to bottom. ItemCreate walks the
 * lineup twice: first it takes offers that have a bonus icon and both limits, then offers whose
 * BonusIconId is "0". Each row's button component is wired to RenrarexData and to its offer. The
 * four-argument SetMonsterIcon and SetItemIcon add a new icon under a bonus row's BounsBg, while
 * the two-argument forms fill a plain row's existing ItemIcon.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Builds the gem-exchange list under this object: bonus offers first, then plain offers, then
	/// a tail of hit objects. The whole list is rebuilt whenever RenrarexData.IconUpdateFlag is set.
	/// </summary>
	public class GemExchangeCreate : MonoBehaviour
	{
		[SerializeField]
		private GameObject _goItemNormal;

		[SerializeField]
		private GameObject _goItemBouns;

		[SerializeField]
		private GameObject _monsterIcon;

		[SerializeField]
		private GameObject _itemIcon;

		[SerializeField]
		private GameObject _hitObj;

		/// <summary>
		/// Found by name in Start; Update does nothing while this is still null.
		/// </summary>
		private RenrarexData _renrarexData;
		/// <summary>
		/// Holds every object ItemCreate adds under this object, hit objects included, so that
		/// ItemDel can remove the whole list before the next build.
		/// </summary>
		private List<GameObject> _scrollIconList = new List<GameObject>();

		/// <summary>
		/// Local position of the first row; each later row or hit object moves down by the offset
		/// of the row type placed before it.
		/// </summary>
		private Vector3 _startItemPos = new Vector3( 0.0f, 80.0f, 0.0f );
		private float _itemBounsOfsY = -210.0f;
		private float _itemOfsY = -126.0f;
		private float _hitOfsY = -70.0f;
		/// <summary>
		/// Shift per extra price digit, also used per digit of the time number: a 4-digit price
		/// such as 1500 moves the number and the gem icon by (4 - 1) * -8 = -24.
		/// </summary>
		private float _priceNumOfsX = -8.0f;
		/// <summary>
		/// Shift per character of the localized clock label, used to place the time number to its
		/// left.
		/// </summary>
		private float _timeFontOfsX = -20.0f;

		/// <summary>
		/// Positions for a bonus row's main gift icon, indexed by how many of the three extra gifts
		/// (0 to 3) are a monster or item; _addIconPos1 to _addIconPos3 hold the matching places
		/// for extra gifts 1 to 3.
		/// </summary>
		private Vector3[] _addIconPos = new Vector3[]
		{
			new Vector3( -65.0f, 68.0f, 0.0f ),
			new Vector3( -123.0f, 68.0f, 0.0f ),
			new Vector3( -181.0f, 68.0f, 0.0f ),
			new Vector3( -239.0f, 68.0f, 0.0f )
		};
		private Vector3[] _addIconPos1 = new Vector3[]
		{
			new Vector3( -65.0f, 68.0f, 0.0f ),
			new Vector3( -7.0f, 68.0f, 0.0f ),
			new Vector3( -65.0f, 68.0f, 0.0f ),
			new Vector3( -123.0f, 68.0f, 0.0f )
		};
		private Vector3[] _addIconPos2 = new Vector3[]
		{
			new Vector3( -65.0f, 68.0f, 0.0f ),
			new Vector3( -7.0f, 68.0f, 0.0f ),
			new Vector3( 51.0f, 68.0f, 0.0f ),
			new Vector3( -7.0f, 68.0f, 0.0f )
		};
		private Vector3[] _addIconPos3 = new Vector3[]
		{
			new Vector3( -65.0f, 68.0f, 0.0f ),
			new Vector3( -7.0f, 68.0f, 0.0f ),
			new Vector3( 51.0f, 68.0f, 0.0f ),
			new Vector3( 167.0f, 68.0f, 0.0f )
		};

		/// <summary>
		/// Start runs before the first Update, so the null check in Update covers the frames before
		/// RenrarexData is found.
		/// </summary>
		void Start()
		{
			_renrarexData = GameObject.Find( "RenrarexData" ).GetComponent< RenrarexData >();
		}

		void ItemCreate()
		{
			GameObject clone;
			Vector3 pos = _startItemPos;
			Vector3 tempPos;
			// Moves the parent and resets the UIPanel clip offset, so each rebuild shows the list
			// from its top.
			this.gameObject.transform.parent.localPosition = new Vector3( -67.0f, -34.0f, 0.0f );
			UIPanel panel = this.gameObject.transform.parent.gameObject.GetComponent< UIPanel >();
			panel.clipOffset = new Vector2( 0.0f, -92.0f );
			UILabel GemNum, TimeNum, ClockFont;
			GameObject heart;
			GameObject timeNum;
			GameObject clock;

			// monsterNum is reset for each bonus row; lineCnt counts bonus and plain rows together
			// and decides how many hit objects follow.
			int monsterNum = 0;
			int lineCnt = 0;
			foreach( var item in _renrarexData.GemChangeLineupList )
			{
				// Sold-out offers are skipped in both passes.
				if( item.LastCount == 0 )
				{
					continue;
				}
				else if( item.BonusIconId != "0" && item.TimeLimit == true && item.CountLimit == true && item.LastCount > 0 )
				{
					monsterNum = 0;
					lineCnt++;
					// Counts extra gifts that get an icon. With two such gifts, the main icon goes
					// to _addIconPos[2] (x -181), extra 1 to _addIconPos1[2] (x -65) and extra 2
					// to _addIconPos2[2] (x 51).
					if( item.AddGiftType1 == gv.GiftType.Monster
					 || item.AddGiftType1 == gv.GiftType.Item )
					{
						monsterNum++;
					}
					if( item.AddGiftType2 == gv.GiftType.Monster
					 || item.AddGiftType2 == gv.GiftType.Item )
					{
						monsterNum++;
					}
					if( item.AddGiftType3 == gv.GiftType.Monster
					 || item.AddGiftType3 == gv.GiftType.Item )
					{
						monsterNum++;
					}
					clone = NGUITools.AddChild( this.gameObject, _goItemBouns );
					clone.transform.localPosition = pos;
					heart = clone.transform.FindChild( "BounsBg/PriceBG/GemNumFont" ).gameObject;
					GemNum = heart.GetComponent( typeof(UILabel) ) as UILabel;
					GemNum.text = item.Price.ToString();
					tempPos = heart.transform.localPosition;
					// The price number and gem icon both shift by the same amount, so they stay
					// together as the digit count grows.
					tempPos.x += ( item.Price.ToString().Length - 1 ) * _priceNumOfsX;
					heart.transform.localPosition = tempPos;
					heart = clone.transform.FindChild( "BounsBg/PriceBG/GemIcon" ).gameObject;
					tempPos = heart.transform.localPosition;
					tempPos.x += ( item.Price.ToString().Length - 1 ) * _priceNumOfsX;
					heart.transform.localPosition = tempPos;
					GemNum = clone.transform.FindChild( "BounsBg/BounsTitle" ).gameObject.GetComponent( typeof(UILabel) ) as UILabel;
					GemNum.text = GameData.GetLocalizedText( item.Name, "" );

					if( item.TimeLimit == true )
					{
						heart     = clone.transform.FindChild( "BounsBg/RestTimeFont" ).gameObject;
						timeNum   = clone.transform.FindChild( "BounsBg/RestClockNumFont" ).gameObject;
						clock     = clone.transform.FindChild( "BounsBg/RestClockFont" ).gameObject;
						heart.SetActive( true );
						timeNum.SetActive( true );
						clock.SetActive( true );
						TimeNum = timeNum.GetComponent( typeof(UILabel) ) as UILabel;
						ClockFont = clock.GetComponent( typeof(UILabel) ) as UILabel;
						UILocalize clockLocalize = clock.GetComponent<UILocalize>();
						// Remaining time is measured against server time, not device time.
						TimeSpan ts = item.LastTime - gv.Instance.Now.ServerTime;
						// Over an hour shows truncated whole hours with key GA_12, so 90 minutes
						// gives "1". A positive span up to an hour shows the minutes part with
						// GA_13, so 45m30s gives "45". An expired span shows "0".
						if( ts.TotalMinutes > 60 )
						{
							TimeNum.text = ((int)ts.TotalHours).ToString();
							clockLocalize.key = "GA_12";
						}
						else if( ts.TotalSeconds > 0 )
						{
							TimeNum.text = ts.Minutes.ToString();
							clockLocalize.key = "GA_13";
						}
						else
						{
							TimeNum.text = "0";
							clockLocalize.key = "GA_13";
						}
						// ClockFont.text is read after this assignment, so the number and prefix
						// are placed from the localized clock text.
						clockLocalize.value = GameData.GetLocalizedText( clockLocalize.key, "" );
						// Places the number left of the clock text and RestTimeFont left of the
						// number. A 2-character clock text with a 2-digit number puts them 40 and
						// 56 units left of the clock label.
						tempPos = clock.transform.localPosition;
						tempPos.x += ClockFont.text.Length * _timeFontOfsX;
						timeNum.transform.localPosition = tempPos;
						tempPos.x += TimeNum.text.Length * _priceNumOfsX;
						heart.transform.localPosition = tempPos;
					}
					else
					{
						clone.transform.FindChild( "BounsBg/RestTimeFont" ).gameObject.SetActive( false );
						clone.transform.FindChild( "BounsBg/RestClockNumFont" ).gameObject.SetActive( false );
						clone.transform.FindChild( "BounsBg/RestClockFont" ).gameObject.SetActive( false );
					}
					
					if( item.TimeLimit == true )
					{
						clone.transform.FindChild( "BounsBg/RestFont" ).gameObject.SetActive( true );
						clone.transform.FindChild( "BounsBg/RestTimesNumFont" ).gameObject.SetActive( true );
						clone.transform.FindChild( "BounsBg/RestTimesFont" ).gameObject.SetActive( true );
						TimeNum = clone.transform.FindChild( "BounsBg/RestTimesNumFont" ).gameObject.GetComponent( typeof(UILabel) ) as UILabel;
						TimeNum.text = item.LastCount.ToString();
					}
					else
					{
						clone.transform.FindChild( "BounsBg/RestFont" ).gameObject.SetActive( false );
						clone.transform.FindChild( "BounsBg/RestTimesNumFont" ).gameObject.SetActive( false );
						clone.transform.FindChild( "BounsBg/RestTimesFont" ).gameObject.SetActive( false );
					}

					// The button gets the shared data and this offer, so a click acts on the offer
					// the row shows.
					clone.transform.FindChild( "BounsBg/PriceBG" ).gameObject.GetComponent<GemChangeBtnClick>().ShopData = _renrarexData;
					clone.transform.FindChild( "BounsBg/PriceBG" ).gameObject.GetComponent<GemChangeBtnClick>().ChangeData = item;
					if( item.GiftType == gv.GiftType.Monster )
					{
						SetMonsterIcon( clone, item.GiftModelId, item.GiftMonsterLevel, _addIconPos[ monsterNum ] );
					}
					else if( item.GiftType == gv.GiftType.Item )
					{
						SetItemIcon( clone, item.GiftModelId, item.GiftCount, _addIconPos[ monsterNum ] );
					}
					if( item.AddGiftType1 == gv.GiftType.Monster )
					{
						SetMonsterIcon( clone, item.AddGiftModelId1, item.AddGiftMonsterLevel1, _addIconPos1[ monsterNum ] );
					}
					else if( item.AddGiftType1 == gv.GiftType.Item )
					{
						SetItemIcon( clone, item.AddGiftModelId1, item.AddGiftCount1, _addIconPos1[ monsterNum ] );
					}
					if( item.AddGiftType2 == gv.GiftType.Monster )
					{
						SetMonsterIcon( clone, item.AddGiftModelId2, item.AddGiftMonsterLevel2, _addIconPos2[ monsterNum ] );
					}
					else if( item.AddGiftType2 == gv.GiftType.Item )
					{
						SetItemIcon( clone, item.AddGiftModelId2, item.AddGiftCount2, _addIconPos2[ monsterNum ] );
					}
					if( item.AddGiftType3 == gv.GiftType.Monster )
					{
						SetMonsterIcon( clone, item.AddGiftModelId3, item.AddGiftMonsterLevel3, _addIconPos3[ monsterNum ] );
					}
					else if( item.AddGiftType3 == gv.GiftType.Item )
					{
						SetItemIcon( clone, item.AddGiftModelId3, item.AddGiftCount3, _addIconPos3[ monsterNum ] );
					}
					_scrollIconList.Add( clone );
					// Bonus rows are taller, so the next row starts 210 units lower.
					pos.y += _itemBounsOfsY;
				}
			}

			// Second pass keeps the lineup order of offers without a bonus icon, placed below all
			// bonus rows.
			foreach( var item in _renrarexData.GemChangeLineupList )
			{
				if( item.LastCount == 0 )
				{
					continue;
				}
				else if( item.BonusIconId != "0" )
				{
					continue;
				}
				clone = NGUITools.AddChild( this.gameObject, _goItemNormal );
				clone.name = _goItemNormal.name;
				clone.transform.localPosition = pos;
				heart = clone.transform.FindChild( "ExchangeBtn/GemNumFont" ).gameObject;
				GemNum = heart.GetComponent( typeof(UILabel) ) as UILabel;
				GemNum.text = item.Price.ToString();
				tempPos = heart.transform.localPosition;
				tempPos.x += ( item.Price.ToString().Length - 1 ) * _priceNumOfsX;
				heart.transform.localPosition = tempPos;
				heart = clone.transform.FindChild( "ExchangeBtn/GemIcon" ).gameObject;
				tempPos = heart.transform.localPosition;
				tempPos.x += ( item.Price.ToString().Length - 1 ) * _priceNumOfsX;
				heart.transform.localPosition = tempPos;
				GemNum = clone.transform.FindChild( "ItemExtFont" ).gameObject.GetComponent( typeof(UILabel) ) as UILabel;
				GemNum.text = GameData.GetLocalizedText( item.Description, "" );
				GemNum = clone.transform.FindChild( "ItemTitleFont" ).gameObject.GetComponent( typeof(UILabel) ) as UILabel;
				GemNum.text = GameData.GetLocalizedText( item.Name, "" );
				heart = clone.transform.FindChild( "ItemTitleNumFont" ).gameObject;
				// Places the level or count label after the title. Full-size characters count 26
				// units and others 14, plus one extra 14-unit slot. A title of 4 full-size and 2
				// other characters moves the label 104 + 42 = 146 units right.
				int fullSizeCharNum = _renrarexData.GetFullSizeCharNum( GemNum.text );
				tempPos = heart.transform.localPosition;
				tempPos.x += 26 * fullSizeCharNum;
				tempPos.x += 14 * ( GemNum.text.Length - fullSizeCharNum + 1 );
				heart.transform.localPosition = tempPos;
				// Any gift type other than Monster is shown as an item with an "x" count.
				if( item.GiftType == gv.GiftType.Monster )
				{
					heart.SetActive( true );
					GemNum = heart.GetComponent( typeof(UILabel) ) as UILabel;
					GemNum.text = "Lv." + item.GiftMonsterLevel.ToString();
					SetMonsterIcon( clone, item.GiftModelId );
				}
				else
				{
					heart.SetActive( true );
					GemNum = heart.GetComponent( typeof(UILabel) ) as UILabel;
					GemNum.text = "x" + item.GiftCount.ToString();
					SetItemIcon( clone, item.GiftModelId );
				}

				// Same remaining-time layout as bonus rows; the labels are hidden for offers
				// without a time limit.
				if( item.TimeLimit == true && item.LastCount > 0 )
				{
					heart     = clone.transform.FindChild( "RestTimeFont" ).gameObject;
					timeNum   = clone.transform.FindChild( "RestClockNumFont" ).gameObject;
					clock     = clone.transform.FindChild( "RestClockFont" ).gameObject;
					heart.SetActive( true );
					timeNum.SetActive( true );
					clock.SetActive( true );
					TimeNum = timeNum.GetComponent( typeof(UILabel) ) as UILabel;
					ClockFont = clock.GetComponent( typeof(UILabel) ) as UILabel;
					UILocalize clockLocalize = clock.GetComponent<UILocalize>();
					TimeSpan ts = item.LastTime - gv.Instance.Now.ServerTime;
					if( ts.TotalMinutes > 60 )
					{
						TimeNum.text = ((int)ts.TotalHours).ToString();
						clockLocalize.key = "GA_12";
					}
					else if( ts.TotalSeconds > 0 )
					{
						TimeNum.text = ts.Minutes.ToString();
						clockLocalize.key = "GA_13";
					}
					else
					{
						TimeNum.text = "0";
						clockLocalize.key = "GA_13";
					}
					clockLocalize.value = GameData.GetLocalizedText( clockLocalize.key, "" );
					tempPos = clock.transform.localPosition;
					tempPos.x += ClockFont.text.Length * _timeFontOfsX;
					timeNum.transform.localPosition = tempPos;
					tempPos.x += TimeNum.text.Length * _priceNumOfsX;
					heart.transform.localPosition = tempPos;
				}
				else
				{
					clone.transform.FindChild( "RestTimeFont" ).gameObject.SetActive( false );
					clone.transform.FindChild( "RestClockNumFont" ).gameObject.SetActive( false );
					clone.transform.FindChild( "RestClockFont" ).gameObject.SetActive( false );
				}
				
				// Remaining-count labels appear only for count-limited offers with stock left.
				if( item.CountLimit == true && item.LastCount > 0 )
				{
					clone.transform.FindChild( "RestFont" ).gameObject.SetActive( true );
					clone.transform.FindChild( "RestTimesNumFont" ).gameObject.SetActive( true );
					clone.transform.FindChild( "RestTimesFont" ).gameObject.SetActive( true );
					TimeNum = clone.transform.FindChild( "RestTimesNumFont" ).gameObject.GetComponent( typeof(UILabel) ) as UILabel;
					TimeNum.text = item.LastCount.ToString();
				}
				else
				{
					clone.transform.FindChild( "RestFont" ).gameObject.SetActive( false );
					clone.transform.FindChild( "RestTimesNumFont" ).gameObject.SetActive( false );
					clone.transform.FindChild( "RestTimesFont" ).gameObject.SetActive( false );
				}

				clone.transform.FindChild( "ExchangeBtn" ).gameObject.GetComponent<GemChangeBtnClick>().ShopData = _renrarexData;
				clone.transform.FindChild( "ExchangeBtn" ).gameObject.GetComponent<GemChangeBtnClick>().ChangeData = item;
				_scrollIconList.Add( clone );

				pos.y += _itemOfsY;
				lineCnt++;
			}
			// Undoes the last plain-row step and starts the hit objects one hit step below. With
			// one bonus row and one plain row, y goes 80, -130, -256, then -200 for the first hit
			// object. The undo also runs when no plain row was placed.
			pos.y -= _itemOfsY;
			pos.y += _hitOfsY;
			// An empty list gets 6 hit objects and a non-empty list gets 2. Hit objects are also
			// added to _scrollIconList, so ItemDel removes them.
			int dispCnt = 6;
			if( lineCnt <= 0 )
			{
				for( int i = 0; i < dispCnt; ++ i )
				{
					clone = NGUITools.AddChild( this.gameObject, _hitObj );
					clone.transform.localPosition = pos;
					_scrollIconList.Add( clone );
					pos.y += _hitOfsY;
				}
			}
			else
			{
				dispCnt = 2;
				for( int i = 0; i < dispCnt; ++ i )
				{
					clone = NGUITools.AddChild( this.gameObject, _hitObj );
					clone.transform.localPosition = pos;
					_scrollIconList.Add( clone );
					pos.y += _hitOfsY;
				}
			}
		}

		void SetMonsterIcon( GameObject clone, string monster, long lv, Vector3 pos )
		{
			// The icon is added under BounsBg, so this overload applies only to bonus rows.
			GameObject root = clone.transform.FindChild( "BounsBg" ).gameObject;
			GameObject copy = NGUITools.AddChild( root, _monsterIcon );
			copy.transform.localPosition = pos;
			GameObject icon = copy.transform.FindChild( "Icon" ).gameObject;
			UISprite sprite = icon.GetComponent( typeof(UISprite) ) as UISprite;
			// The atlas is replaced only when a monster atlas is found; the sprite name is set
			// whenever the sprite has any atlas, which may be the prefab's own.
			GameObject atlasRoot = GameHelper.GetMonsetrIconAtlas( monster );
			if( atlasRoot != null )
			{
				sprite.atlas = atlasRoot.GetComponent( typeof( UIAtlas ) ) as UIAtlas;
			}
			if( sprite.atlas != null )
			{
				sprite.spriteName = GameHelper.GenerateMonsterIconName( monster, true );
			}
			
			GameObject Lv = icon.transform.FindChild( "LevelFont" ).gameObject;
			GameObject level = icon.transform.FindChild( "LevelNumFont" ).gameObject;
			NguiSimpleNumber number = level.transform.FindChild( "NguiNumberPrefab" ).gameObject.GetComponent< NguiSimpleNumber >();
			sprite = Lv.GetComponent( typeof(UISprite) ) as UISprite;
			sprite.spriteName = "icon_lv";
			sprite.width = 35;
			// Levels 1 to 9 move the Lv sprite right to sit beside the single digit; 10 and above
			// use x 2.
			if( lv < 10 )
			{
				Lv.transform.localPosition = new Vector3( 18.0f, -39.0f, 1.0f );
			}
			else
			{
				Lv.transform.localPosition = new Vector3( 2.0f, -39.0f, 1.0f );
			}
			// Two digits fit levels up to 99 in the number widget.
			number.Digits = 2;
			number.Color = new Color( 1.0f, 1.0f, 1.0f );
			number.Value = (int)lv;
			level.SetActive( true );
		}

		void SetMonsterIcon( GameObject clone, string monster )
		{
			// Fills the plain row's existing ItemIcon instead of adding a new icon.
			GameObject icon = clone.transform.FindChild( "ItemIcon" ).gameObject;
			UISprite sprite = icon.GetComponent( typeof(UISprite) ) as UISprite;
			GameObject atlasRoot = GameHelper.GetMonsetrIconAtlas( monster );
			if( atlasRoot != null )
			{
				sprite.atlas = atlasRoot.GetComponent( typeof( UIAtlas ) ) as UIAtlas;
			}
			if( sprite.atlas != null )
			{
				sprite.spriteName = GameHelper.GenerateMonsterIconName( monster, true );
			}
		}

		void SetItemIcon( GameObject clone, string item, long cnt, Vector3 pos )
		{
			GameObject root = clone.transform.FindChild( "BounsBg" ).gameObject;
			GameObject copy = NGUITools.AddChild( root, _itemIcon );
			copy.transform.localPosition = pos;
			GameObject icon = copy.transform.FindChild( "Icon" ).gameObject;
			UISprite sprite = icon.GetComponent( typeof(UISprite) ) as UISprite;
			GameObject atlasRoot = GameHelper.GetItemIconAtlas( item );
			if( atlasRoot != null )
			{
				sprite.atlas = atlasRoot.GetComponent( typeof( UIAtlas ) ) as UIAtlas;
			}
			if( sprite.atlas != null )
			{
				// The item id doubles as the sprite name in the item atlas.
				sprite.spriteName = item;
			}
			GameObject number = icon.transform.FindChild( "NumFont" ).gameObject;
			UILabel numberLabel = number.GetComponent( typeof( UILabel ) ) as UILabel;
			numberLabel.text = "x" + cnt.ToString();
			UIWidget widget = sprite.GetComponent<UIWidget>();
			if( widget != null )
			{
				UISpriteData atlasSprite = sprite.atlas.GetSprite( sprite.spriteName );
				// Every item icon is forced to 100 by 100 whatever the sprite's own size.
				widget.width = widget.height = 100;
			}
		}

		void SetItemIcon( GameObject clone, string item )
		{
			// Plain-row form: reuses the row's ItemIcon and shows no count, since ItemCreate
			// writes the count into the title label.
			GameObject icon = clone.transform.FindChild( "ItemIcon" ).gameObject;
			UISprite sprite = icon.GetComponent( typeof(UISprite) ) as UISprite;
			GameObject atlasRoot = GameHelper.GetItemIconAtlas( item );
			if( atlasRoot != null )
			{
				sprite.atlas = atlasRoot.GetComponent( typeof( UIAtlas ) ) as UIAtlas;
			}
			if( sprite.atlas != null )
			{
				sprite.spriteName = item;
			}

			UIWidget widget = sprite.GetComponent<UIWidget>();
			if( widget != null )
			{
				UISpriteData atlasSprite = sprite.atlas.GetSprite( sprite.spriteName );
				widget.width = widget.height = 100;
			}
		}

		void ItemDel()
		{
			foreach( var item in _scrollIconList )
			{
				// Destroys at once rather than at the end of the frame, so old rows are gone
				// before ItemCreate adds new ones in the same Update. The list is then cleared so
				// that no destroyed references remain.
				DestroyImmediate( item, true );
			}
			_scrollIconList.Clear();
		}

		void Update()
		{
			if( _renrarexData != null )
			{
				if( _renrarexData.IconUpdateFlag == true )
				{
					// The flag is cleared first so one request causes one rebuild. Delete must run
					// before create, or the old rows would stay beside the new ones.
					_renrarexData.IconUpdateFlag = false;
					ItemDel();
					ItemCreate();
				}
			}
		}
	}
}
