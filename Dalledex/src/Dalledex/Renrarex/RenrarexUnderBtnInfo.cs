/*
 * Rebuilds the draw screen's bottom tab bar each time the shared RenrarexData component raises its
 * update flag. Update polls that component, clears the flag, and runs the rebuild in a fixed
 * order: tab layout and visibility, tab sprites and sale labels, the promo clip, and then the
 * campaign panel for the selected tab. The per-campaign helpers write price and draw-count labels.
 * They prefer values from the matching GachaInfo and fall back to the global config when the info
 * is missing or its price is negative. Every child object is reached by a fixed hierarchy path
 * through FindChild, so renaming a child in the prefab turns that lookup into a
 * NullReferenceException.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Model;
using Dalledex.Network;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Drives the bottom tab bar of the draw screen. Whenever RenrarexData raises UnderBtnUpdateFlag,
	/// it lays out the tabs, sets each tab's sprite and sale label, starts the promo clip for the
	/// selected tab, and fills the price panel of the matching campaign.
	/// </summary>
	public class RenrarexUnderBtnInfo : MonoBehaviour
	{
		/// <summary>
		/// Tab roots assigned in the inspector. Each one except _shopBtn is passed to the
		/// three-argument SetBtnIcon, so it must have BtnIcon, EventPop, EventTitle, BadgeBg and
		/// BadgeFont children.
		/// </summary>
		public GameObject _premiumBtn = null;
		public GameObject _friendBtn = null;
		public GameObject _spBtn = null;
		public GameObject _limitBtn = null;
		public GameObject _raidBtn = null;
		public GameObject _pvpBtn = null;
		/// <summary>
		/// The shop tab needs only a ShopBtnIcon child. UnderBtnSortPos never moves or hides it.
		/// </summary>
		public GameObject _shopBtn = null;
		/// <summary>
		/// Each switch case in Update activates at most one of the premium, friend, event and limit
		/// campaign panels. The Special, Raid and Pvp tabs all share _eventCampaign.
		/// </summary>
		public GameObject _premiumCampaign = null;
		public GameObject _friendCampaign = null;
		public GameObject _eventCampaign = null;
		public GameObject _limitCampaign = null;
		/// <summary>
		/// Both advert objects must carry a RenrarexAdvert component. _advertShopCampaign is used
		/// only when Shop is selected, and _advertCampaign is used for every other tab.
		/// </summary>
		public GameObject _advertCampaign = null;
		public GameObject _advertShopCampaign = null;

		/// <summary>
		/// Stays null until Start finds the scene object.
		/// </summary>
		RenrarexData _renrarexData;
		/// <summary>
		/// The currency icon's x is computed as _gemIconPosX + _gemIconOfsX * n, where n is the
		/// price label's length or that length minus one. For example, label "300" with n = 2 gives
		/// -23.8 - 24 = -47.8.
		/// </summary>
		private float _gemIconOfsX = -12f;
		private float _gemIconPosX = -23.8f;

		/// <summary>
		/// Indexed by (int)RenrarexData.UnderBtnIdType in GetBtnName, so the entry order must follow
		/// the enum values: Premium, Friend, Special, Limited, Shop, Raid, Pvp. _btnOffSpriteName
		/// must keep the same order and length.
		/// </summary>
		private string[] _btnOnSpriteName =
		{
			"btn_gacha_premium_on",
			"btn_gacha_friend_on",
			"btn_gacha_special_on",
			"btn_gacha_limited_on",
			"btn_shop_on",
			"btn_gacha_raid_on",
			"btn_gacha_pvp_on",
		};

		/// <summary>
		/// Returned by GetBtnName for every tab that is not the selected one.
		/// </summary>
		private string[] _btnOffSpriteName =
		{
			"btn_gacha_premium",
			"btn_gacha_friend",
			"btn_gacha_special",
			"btn_gacha_limited",
			"btn_shop",
			"btn_gacha_raid",
			"btn_gacha_pvp",
		};

		/// <summary>
		/// Slot x positions, filled from left to right by UnderBtnSortPos. At most seven placements
		/// happen (a tutorial premium placement plus six info checks), so the index used stays
		/// within 0..6.
		/// </summary>
		private float[] _underBtnPosX =
		{
			-397f,
			-244.5f,
			-91f,
			62.5f,
			216f,
			369.5f,
			523f,
		};

		// 初期化
		private void Start()
		{
			// Precondition: an object named "RenrarexData" must be in the scene, otherwise
			// GetComponent is called on null. Update does nothing until _renrarexData is set.
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}

		// 更新
		private void Update()
		{
			// 送られてきた、ガチャ情報から、一部更新情報を取得する
			if( _renrarexData != null && _renrarexData.UnderBtnUpdateFlag )
			{
				// The flag is cleared before the work so each request from RenrarexData causes
				// exactly one rebuild.
				_renrarexData.UnderBtnUpdateFlag = false;

				// 各ボタンを有効かどうかに関わらず更新する
				UnderBtnSortPos();
				// The shop tab uses the two-argument overload, which swaps the sprite only and
				// shows no sale label.
				SetBtnIcon( _shopBtn, GetBtnName( RenrarexData.UnderBtnIdType.Shop ) );
				// During the tutorial, the premium tab's sale label comes from
				// RenrarexInfoPreTuOne instead of RenrarexInfoPreOne.
				if( _renrarexData.TutorialFlag == true )
				{
					SetBtnIcon( _premiumBtn, GetBtnName( RenrarexData.UnderBtnIdType.Premium ), _renrarexData.RenrarexInfoPreTuOne );
				}
				else
				{
					SetBtnIcon( _premiumBtn, GetBtnName( RenrarexData.UnderBtnIdType.Premium ), _renrarexData.RenrarexInfoPreOne );
				}
				SetBtnIcon( _friendBtn, GetBtnName( RenrarexData.UnderBtnIdType.Friend ), _renrarexData.RenrarexInfoFriOne );
				SetBtnIcon( _spBtn, GetBtnName( RenrarexData.UnderBtnIdType.Special ), _renrarexData.RenrarexInfoSpOne );
				// The limited tab's sale label reads the ticket info RenrarexInfoLimTicOne, the
				// same info that decides its slot.
				SetBtnIcon( _limitBtn, GetBtnName( RenrarexData.UnderBtnIdType.Limited ), _renrarexData.RenrarexInfoLimTicOne );
				SetBtnIcon( _raidBtn, GetBtnName( RenrarexData.UnderBtnIdType.Raid ), _renrarexData.RenrarexInfoRaidOne );
				SetBtnIcon( _pvpBtn, GetBtnName( RenrarexData.UnderBtnIdType.Pvp ), _renrarexData.RenrarexInfoPvpOne );

				// 広告切替 //
				if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Shop )
				{
					// An empty or null ShopSef selects the overload without a clip argument, which
					// passes only the trailing name.
					if( string.IsNullOrEmpty( _renrarexData.ShopSef ) == false )
					{
						_advertShopCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, _renrarexData.ShopSef, "SEF_introduction_s" );
					}
					else
					{
						_advertShopCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, "SEF_introduction_s" );
					}
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Friend )
				{
					// The remaining tabs share one pattern. When the tab's single-draw info
					// exists, its Movie is passed; otherwise the shorter overload is called. Each
					// tab passes its own trailing name.
					if( _renrarexData.RenrarexInfoFriOne != null )
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, _renrarexData.RenrarexInfoFriOne.Movie, "SEF_introduction_f" );
					}
					else
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, "SEF_introduction_f" );
					}
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Special )
				{
					if( _renrarexData.RenrarexInfoSpOne != null )
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, _renrarexData.RenrarexInfoSpOne.Movie, "SEF_introduction_e" );
					}
					else
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, "SEF_introduction_e" );
					}
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Raid )
				{
					if( _renrarexData.RenrarexInfoRaidOne != null )
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, _renrarexData.RenrarexInfoRaidOne.Movie, "SEF_introduction_raid" );
					}
					else
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, "SEF_introduction_raid" );
					}
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Pvp )
				{
					if( _renrarexData.RenrarexInfoPvpOne != null )
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, _renrarexData.RenrarexInfoPvpOne.Movie, "SEF_introduction_pvp" );
					}
					else
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, "SEF_introduction_pvp" );
					}
				}
				else if( _renrarexData.UnderBtnId == RenrarexData.UnderBtnIdType.Limited )
				{
					if( _renrarexData.RenrarexInfoLimTicOne != null )
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, _renrarexData.RenrarexInfoLimTicOne.Movie, "SEF_introduction_l" );
					}
					else
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, "SEF_introduction_l" );
					}
				}
				else
				{
					// This branch covers Premium and any id not matched above. It reads
					// RenrarexInfoPreOne even during the tutorial.
					if( _renrarexData.RenrarexInfoPreOne != null )
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, _renrarexData.RenrarexInfoPreOne.Movie, "SEF_introduction_p" );
					}
					else
					{
						_advertCampaign.GetComponent<RenrarexAdvert>().SetAdvertStart( _renrarexData.RenrarexBundle.GetCache(), 1, "SEF_introduction_p" );
					}
				}

				// ガチャコンテンツ
				switch( _renrarexData.UnderBtnId )
				{
				// Shop has no case in this switch, so when Shop is selected the four campaign
				// panels keep whatever active state the previous rebuild left.
				case RenrarexData.UnderBtnIdType.Premium:
					_premiumCampaign.SetActive( true );
					_friendCampaign.SetActive( false );
					_eventCampaign.SetActive( false );
					_limitCampaign.SetActive( false );

					// 各値設定
					UILabel atsumete;
					// The tutorial writes a fixed single-draw count and shows GachaIcon in place
					// of TicketIcon. For the description, PreTuOne wins over PreTuEve. When
					// PreTuEve is null, the label is written only if PreTuOne exists; otherwise it
					// keeps its old text.
					if( _renrarexData.TutorialFlag == true )
					{
						// プレミアルチュートリアル
						atsumete = _premiumCampaign.transform.FindChild("RenrarexOnceBtn/UseNumFont").gameObject.GetComponent<UILabel>();
						atsumete.text = "5";
						_premiumCampaign.transform.FindChild("RenrarexOnceBtn/TicketIcon").gameObject.SetActive( false );
						_premiumCampaign.transform.FindChild("RenrarexOnceBtn/GachaIcon").gameObject.SetActive( true );
						if( _renrarexData.RenrarexInfoPreTuEve != null )
						{
							UILabel atsumeta = _premiumCampaign.transform.FindChild("RenrarexExpFont").gameObject.GetComponent<UILabel>();
							if( _renrarexData.RenrarexInfoPreTuOne != null )
							{
								atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoPreTuOne.Description, "" );
							}
							else
							{
								atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoPreTuEve.Description, "" );
							}
						}
						else
						{
							UILabel atsumeta = _premiumCampaign.transform.FindChild("RenrarexExpFont").gameObject.GetComponent<UILabel>();
							if( _renrarexData.RenrarexInfoPreTuOne != null )
							{
								atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoPreTuOne.Description, "" );
							}
						}
					}
					else
					{
						// Outside the tutorial, SetPreRenrarexBtnData sets prices, icons and the
						// description together.
						SetPreRenrarexBtnData();
					}

					break;

				case RenrarexData.UnderBtnIdType.Friend:
				{
					_premiumCampaign.SetActive( false );
					_friendCampaign.SetActive( true );
					_eventCampaign.SetActive( false );
					_limitCampaign.SetActive( false );

					// 各値設定
					SetFriendRenrarexBtnData();

					// The description label is touched only when the Eve info exists, and the One
					// info's Description takes priority over it. When the Eve info is null, the
					// label keeps the text from an earlier rebuild.
					if( _renrarexData.RenrarexInfoFriEve != null )
					{
						UILabel atsumeta = _friendCampaign.transform.FindChild("RenrarexExpFont").gameObject.GetComponent<UILabel>();
						if( _renrarexData.RenrarexInfoFriOne != null )
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoFriOne.Description, "" );
						}
						else
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoFriEve.Description, "" );
						}
					}
				}
				break;

				case RenrarexData.UnderBtnIdType.Special:
				{
					_premiumCampaign.SetActive( false );
					_friendCampaign.SetActive( false );
					_eventCampaign.SetActive( true );
					_limitCampaign.SetActive( false );

					// These three cases write to the same _eventCampaign labels. Switching among
					// Special, Raid and Pvp therefore overwrites one set of labels each time.
					if( _renrarexData.RenrarexInfoSpEve != null )
					{
						UILabel atsumeta = _eventCampaign.transform.FindChild("RenrarexExpFont").gameObject.GetComponent<UILabel>();
						if( _renrarexData.RenrarexInfoSpOne != null )
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoSpOne.Description, "" );
						}
						else
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoSpEve.Description, "" );
						}
					}

					// 各値設定
					SetEventRenrarexBtnData();
				}
				break;

				case RenrarexData.UnderBtnIdType.Raid:
				{
					_premiumCampaign.SetActive( false );
					_friendCampaign.SetActive( false );
					_eventCampaign.SetActive( true );
					_limitCampaign.SetActive( false );

					if( _renrarexData.RenrarexInfoRaidEve != null )
					{
						UILabel atsumeta = _eventCampaign.transform.FindChild("RenrarexExpFont").gameObject.GetComponent<UILabel>();
						if( _renrarexData.RenrarexInfoRaidOne != null )
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoRaidOne.Description, "" );
						}
						else
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoRaidEve.Description, "" );
						}
					}

					// 各値設定
					SetEventRenrarexBtnData();
				}
				break;

				case RenrarexData.UnderBtnIdType.Pvp:
				{
					_premiumCampaign.SetActive( false );
					_friendCampaign.SetActive( false );
					_eventCampaign.SetActive( true );
					_limitCampaign.SetActive( false );

					if( _renrarexData.RenrarexInfoPvpEve != null )
					{
						UILabel atsumeta = _eventCampaign.transform.FindChild("RenrarexExpFont").gameObject.GetComponent<UILabel>();
						if( _renrarexData.RenrarexInfoPvpOne != null )
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoPvpOne.Description, "" );
						}
						else
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoPvpEve.Description, "" );
						}
					}

					// 各値設定
					SetEventRenrarexBtnData();
				}
				break;

				case RenrarexData.UnderBtnIdType.Limited:
				{
					_premiumCampaign.SetActive( false );
					_friendCampaign.SetActive( false );
					_eventCampaign.SetActive( false );
					_limitCampaign.SetActive( true );

					// The description uses RenrarexInfoLimOne/LimEve, while
					// SetLimitRenrarexBtnData reads the LimTic infos for prices.
					if( _renrarexData.RenrarexInfoLimEve != null )
					{
						UILabel atsumeta = _limitCampaign.transform.FindChild("RenrarexExpFont").gameObject.GetComponent<UILabel>();
						if( _renrarexData.RenrarexInfoLimOne != null )
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoLimOne.Description, "" );
						}
						else
						{
							atsumeta.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoLimEve.Description, "" );
						}
					}

					// 各値設定
					SetLimitRenrarexBtnData();
				}
				break;
				}
			}
		}

		/// <summary>
		/// Assigns slots in the order limited, special, premium, pvp, raid, friend. Only tabs whose
		/// info is present take a slot, so later tabs close the gaps. Example: only SpOne and
		/// PreOne set gives special x = -397, premium x = -244.5, and cnt = 2.
		/// </summary>
		private void UnderBtnSortPos()
		{
			// cnt is both the next free slot index and the number of slots used so far.
			int cnt = 0;
			Vector3 pos;
			if( _renrarexData.TutorialFlag == true )
			{
				// In the tutorial, premium is pinned to slot 0. If RenrarexInfoPreOne is also set,
				// the block below moves it again and it uses up a second slot.
				pos = _premiumBtn.transform.localPosition;
				pos.x = _underBtnPosX[cnt];
				_premiumBtn.transform.localPosition = pos;
				_premiumBtn.SetActive( true );
				cnt++;
			}
			// The limited tab's position depends on RenrarexInfoLimTicOne, but its visibility
			// depends on RenrarexInfoLimOne at line 432.
			if( _renrarexData.RenrarexInfoLimTicOne != null )
			{
				pos = _limitBtn.transform.localPosition;
				pos.x = _underBtnPosX[cnt];
				_limitBtn.transform.localPosition = pos;
				cnt++;
			}
			if( _renrarexData.RenrarexInfoSpOne != null )
			{
				pos = _spBtn.transform.localPosition;
				pos.x = _underBtnPosX[cnt];
				_spBtn.transform.localPosition = pos;
				cnt++;
			}
			if( _renrarexData.RenrarexInfoPreOne != null )
			{
				pos = _premiumBtn.transform.localPosition;
				pos.x = _underBtnPosX[cnt];
				_premiumBtn.transform.localPosition = pos;
				cnt++;
			}
			if( _renrarexData.RenrarexInfoPvpOne != null )
			{
				pos = _pvpBtn.transform.localPosition;
				pos.x = _underBtnPosX[cnt];
				_pvpBtn.transform.localPosition = pos;
				cnt++;
			}
			if( _renrarexData.RenrarexInfoRaidOne != null )
			{
				pos = _raidBtn.transform.localPosition;
				pos.x = _underBtnPosX[cnt];
				_raidBtn.transform.localPosition = pos;
				cnt++;
			}
			if( _renrarexData.RenrarexInfoFriOne != null )
			{
				pos = _friendBtn.transform.localPosition;
				pos.x = _underBtnPosX[cnt];
				_friendBtn.transform.localPosition = pos;
				cnt++;
			}

			// Visibility is decided in a separate pass after positioning. In the tutorial, the
			// premium tab's visibility is left as set above.
			if( _renrarexData.TutorialFlag == false )
			{
				if( _renrarexData.RenrarexInfoPreOne == null )
				{
					_premiumBtn.SetActive( false );
				}
				else
				{
					_premiumBtn.SetActive( true );
				}
			}
			if( _renrarexData.RenrarexInfoFriOne == null )
			{
				_friendBtn.SetActive( false );
			}
			else
			{
				_friendBtn.SetActive( true );
			}
			if( _renrarexData.RenrarexInfoSpOne == null )
			{
				_spBtn.SetActive( false );
			}
			else
			{
				_spBtn.SetActive( true );
			}
			if( _renrarexData.RenrarexInfoLimOne == null )
			{
				_limitBtn.SetActive( false );
			}
			else
			{
				_limitBtn.SetActive( true );
			}
			if( _renrarexData.RenrarexInfoRaidOne == null )
			{
				_raidBtn.SetActive( false );
			}
			else
			{
				_raidBtn.SetActive( true );
			}
			if( _renrarexData.RenrarexInfoPvpOne == null )
			{
				_pvpBtn.SetActive( false );
			}
			else
			{
				_pvpBtn.SetActive( true );
			}

			// Runs when no placement happened, meaning no tutorial and all of LimTicOne, SpOne,
			// PreOne, PvpOne, RaidOne and FriOne are null. Premium is then put in the first slot
			// and shown.
			if( cnt == 0 )
			{
				pos = _premiumBtn.transform.localPosition;
				pos.x = _underBtnPosX[cnt];
				_premiumBtn.transform.localPosition = pos;
				_premiumBtn.SetActive( true );
			}
		}

		/// <summary>
		/// Picks the on or off sprite by comparing the requested tab with the selected UnderBtnId.
		/// For example, with Friend selected, asking for Friend returns "btn_gacha_friend_on", and
		/// asking for Raid returns "btn_gacha_raid".
		/// </summary>
		private string GetBtnName( RenrarexData.UnderBtnIdType sprId )
		{
			if( _renrarexData.UnderBtnId == sprId )
			{
				return _btnOnSpriteName[(int)sprId];
			}
			else
			{
				return _btnOffSpriteName[(int)sprId];
			}
		}

		/// <summary>
		/// Swaps the tab sprite and shows or hides the sale pop-up from the info's SalePitch. A
		/// null info hides the pop-up.
		/// </summary>
		private void SetBtnIcon( GameObject icon, string spr_name, GachaInfo info )
		{
			GameObject btn;
			btn = icon.transform.FindChild("BtnIcon").gameObject;	// アイコン画像の差し替え
			UISprite sp = btn.GetComponent<UISprite>();
			sp.spriteName = spr_name;
			// Writing UIButton.normalSprite as well keeps NGUI from restoring the previous sprite
			// when the button's state changes.
			UIButton b = btn.GetComponent<UIButton>();
			if( b != null )
			{
				b.normalSprite = sp.spriteName;
			}

			// ガチャ期間表示、非表示
			btn = icon.transform.FindChild("EventPop").gameObject;
			GameObject btn1 = icon.transform.FindChild("EventTitle").gameObject;
			// Any SalePitch other than the string "0" shows the pop-up, including an empty string.
			// The label text is the localized lookup of SalePitch.
			if( info != null && info.SalePitch != "0" )
			{
				btn.SetActive( true );
				btn1.SetActive( true );
				UILabel lab = btn1.GetComponent<UILabel>();
				lab.text = GameData.GetLocalizedText( info.SalePitch, "" );
			}
			else
			{
				btn.SetActive( false );
				btn1.SetActive( false );
			}

			// These lookups throw if the tab has no BadgeBg or BadgeFont child.
			btn = icon.transform.FindChild("BadgeBg").gameObject;
			btn = icon.transform.FindChild("BadgeFont").gameObject;
		}

		/// <summary>
		/// Shop-only overload: it updates the ShopBtnIcon sprite and has no sale label handling.
		/// </summary>
		void SetBtnIcon( GameObject icon, string spr_name )
		{
			GameObject btn;
			btn = icon.transform.FindChild("ShopBtnIcon").gameObject;	// アイコン画像の差し替え
			UISprite sp = btn.GetComponent<UISprite>();
			sp.spriteName = spr_name;
			UIButton b = btn.GetComponent<UIButton>();
			if( b != null )
			{
				b.normalSprite = sp.spriteName;
			}
		}

		/// <summary>
		/// Premium campaign prices. The single draw is priced in tickets when the player holds any
		/// ticket item, and in gems otherwise. The ten-draw is always priced from the gem info or
		/// config.
		/// </summary>
		private void SetPreRenrarexBtnData()
		{
			UILabel atsumaru;
			atsumaru = _premiumCampaign.transform.FindChild("RenrarexOnceBtn/UseNumFont").gameObject.GetComponent<UILabel>();

			// A null or empty RenrarexTicketItem collection selects the gem path below.
			if( _renrarexData.RenrarexTicketItem != null && _renrarexData.RenrarexTicketItem.Count > 0 )
			{
				if( _renrarexData.RenrarexInfoPreTicOne != null )
				{
					// With IsFirstPrice set, FirstPrice is shown; a negative FirstPrice falls back
					// to the configured first price. The same rule applies to Price and the normal
					// config price.
					if( _renrarexData.RenrarexInfoPreTicOne.IsFirstPrice == true )
					{
						atsumaru.text = _renrarexData.RenrarexInfoPreTicOne.FirstPrice.ToString();
						if( _renrarexData.RenrarexInfoPreTicOne.FirstPrice < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumGachaTicetFirstPrice.ToString();
						}
					}
					else
					{
						atsumaru.text = _renrarexData.RenrarexInfoPreTicOne.Price.ToString();
						if( _renrarexData.RenrarexInfoPreTicOne.Price < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumGachaTicetPrice.ToString();
						}
					}
				}
				else
				{
					// With no ticket info, the configured ticket price is shown, but the ticket
					// icon is still used.
					atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumGachaTicetPrice.ToString();
				}
				// The ticket sprite is applied before TicketIcon is shown and GachaIcon is hidden.
				_renrarexData.SetRenrarexTicketAtlas( _premiumCampaign.transform.FindChild("RenrarexOnceBtn/TicketIcon").gameObject );
				_premiumCampaign.transform.FindChild("RenrarexOnceBtn/TicketIcon").gameObject.SetActive( true );
				_premiumCampaign.transform.FindChild("RenrarexOnceBtn/GachaIcon").gameObject.SetActive( false );
			}
			else
			{
				// Gem path: same price rule using RenrarexInfoPreOne and the gem config values.
				if( _renrarexData.RenrarexInfoPreOne != null )
				{
					if( _renrarexData.RenrarexInfoPreOne.IsFirstPrice == true )
					{
						atsumaru.text = _renrarexData.RenrarexInfoPreOne.FirstPrice.ToString();
						if( _renrarexData.RenrarexInfoPreOne.FirstPrice < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumGachaGemFirstPrice.ToString();
						}
					}
					else
					{
						atsumaru.text = _renrarexData.RenrarexInfoPreOne.Price.ToString();
						if( _renrarexData.RenrarexInfoPreOne.Price < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice.ToString();
						}
					}
				}
				else
				{
					atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice.ToString();
				}
				_premiumCampaign.transform.FindChild("RenrarexOnceBtn/TicketIcon").gameObject.SetActive( false );
				_premiumCampaign.transform.FindChild("RenrarexOnceBtn/GachaIcon").gameObject.SetActive( true );
			}

			// Ten-draw price. When the info is missing or its price is negative, the single-draw
			// config price is multiplied by 10. For example, a config price of 50 shows "500".
			atsumaru = _premiumCampaign.transform.FindChild("RenrarexTenTimesBtn/UseNumFont").gameObject.GetComponent<UILabel>();
			if( _renrarexData.RenrarexInfoPreTen != null )
			{
				if( _renrarexData.RenrarexInfoPreTen.IsFirstPrice == true )
				{
					atsumaru.text = _renrarexData.RenrarexInfoPreTen.FirstPrice.ToString();
					if( _renrarexData.RenrarexInfoPreTen.FirstPrice < 0 )
					{
						atsumaru.text = ( UniqueComponent<gv>.Instance.Config.PremiumGachaGemFirstPrice * 10 ).ToString();
					}
				}
				else
				{
					atsumaru.text = _renrarexData.RenrarexInfoPreTen.Price.ToString();
					if( _renrarexData.RenrarexInfoPreTen.Price < 0 )
					{
						atsumaru.text = ( UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice * 10 ).ToString();
					}
				}
			}
			else
			{
				atsumaru.text = ( UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice * 10 ).ToString();
			}

			// ガチャ説明文
			if( _renrarexData.RenrarexInfoPreEve != null )
			{
				// Same description rule as in Update: PreOne's text wins, and the label is touched
				// only when PreEve exists.
				UILabel atsumaru2 = _premiumCampaign.transform.FindChild("RenrarexExpFont").gameObject.GetComponent<UILabel>();
				if( _renrarexData.RenrarexInfoPreOne != null )
				{
					atsumaru2.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoPreOne.Description, "" );
				}
				else
				{
					atsumaru2.text = GameData.GetLocalizedText( _renrarexData.RenrarexInfoPreEve.Description, "" );
				}
			}
		}

		/// <summary>
		/// Friend campaign prices. The config fallbacks are not multiplied for the multi-draw.
		/// </summary>
		private void SetFriendRenrarexBtnData()
		{
			UILabel atsumaru;

			atsumaru = _friendCampaign.transform.FindChild("RenrarexOnceBtn/UseNumFont").gameObject.GetComponent<UILabel>();
			if( _renrarexData.RenrarexInfoFriOne != null )
			{
				if( _renrarexData.RenrarexInfoFriOne.IsFirstPrice == true )
				{
					atsumaru.text = _renrarexData.RenrarexInfoFriOne.FirstPrice.ToString();
					if( _renrarexData.RenrarexInfoFriOne.FirstPrice < 0 )
					{
						atsumaru.text = UniqueComponent<gv>.Instance.Config.FriendGachaFirstPrice.ToString();
					}
				}
				else
				{
					atsumaru.text = _renrarexData.RenrarexInfoFriOne.Price.ToString();
					if( _renrarexData.RenrarexInfoFriOne.Price < 0 )
					{
						atsumaru.text = UniqueComponent<gv>.Instance.Config.FriendGachaPrice.ToString();
					}
				}
			}
			else
			{
				atsumaru.text = UniqueComponent<gv>.Instance.Config.FriendGachaPrice.ToString();
			}

			// ten_panel and its TenFont label show the multi-draw count from
			// RenrarexInfoFriTen.DrawCount.
			atsumaru = _friendCampaign.transform.FindChild("RenrarexTenTimesBtn/UseNumFont").gameObject.GetComponent<UILabel>();
			GameObject ten_panel = _friendCampaign.transform.FindChild("RenrarexTenTimesBtn").gameObject;
			UILabel kaisu = ten_panel.transform.FindChild("TenFont").gameObject.GetComponent<UILabel>();
			if( _renrarexData.RenrarexInfoFriTen != null )
			{
				if( _renrarexData.RenrarexInfoFriTen.IsFirstPrice == true )
				{
					atsumaru.text = _renrarexData.RenrarexInfoFriTen.FirstPrice.ToString();
					if( _renrarexData.RenrarexInfoFriTen.FirstPrice < 0 )
					{
						atsumaru.text = UniqueComponent<gv>.Instance.Config.FriendGachaFirstPrice.ToString();
					}
					// The friend icon moves further left for four-digit prices. A FirstPrice of
					// 1500 puts it at -60.8, and 999 or less puts it at -45.8. The threshold uses
					// the raw FirstPrice, even when the label shows the config fallback.
					GameObject tenFriendIcon = _friendCampaign.transform.FindChild("RenrarexTenTimesBtn/FriendIcon").gameObject;
					Vector3 posa = tenFriendIcon.transform.localPosition;
					if( _renrarexData.RenrarexInfoFriTen.FirstPrice >= 1000 )
					{
						posa.x = -60.8f;
					}
					else
					{
						posa.x = -45.8f;
					}
					tenFriendIcon.transform.localPosition = posa;
				}
				else
				{
					atsumaru.text = _renrarexData.RenrarexInfoFriTen.Price.ToString();
					if( _renrarexData.RenrarexInfoFriTen.Price < 0 )
					{
						atsumaru.text = UniqueComponent<gv>.Instance.Config.FriendGachaPrice.ToString();
					}
					GameObject tenFriendIcon = _friendCampaign.transform.FindChild("RenrarexTenTimesBtn/FriendIcon").gameObject;
					Vector3 posa = tenFriendIcon.transform.localPosition;
					if( _renrarexData.RenrarexInfoFriTen.Price >= 1000 )
					{
						posa.x = -60.8f;
					}
					else
					{
						posa.x = -45.8f;
					}
					tenFriendIcon.transform.localPosition = posa;
				}
				kaisu.text = _renrarexData.RenrarexInfoFriTen.DrawCount.ToString();
				// A DrawCount below 2 hides the multi-draw button. This method only hides it and
				// does not show it again for a later count of 2 or more.
				if( _renrarexData.RenrarexInfoFriTen.DrawCount < 2 )
				{
					ten_panel.SetActive( false );
				}
			}
			else
			{
				// Without ten-draw info, the config price is shown with a count of "1" and the
				// icon at the narrow position.
				atsumaru.text = UniqueComponent<gv>.Instance.Config.FriendGachaPrice.ToString();
				kaisu.text = "1";
				GameObject tenFriendIcon = _friendCampaign.transform.FindChild("RenrarexTenTimesBtn/FriendIcon").gameObject;
				Vector3 posa = tenFriendIcon.transform.localPosition;
				posa.x = -45.8f;
				tenFriendIcon.transform.localPosition = posa;
			}
		}

		/// <summary>
		/// Fills _eventCampaign for Pvp, Raid, and by default Special and any other id. It handles
		/// the multi-draw label first and then the single-draw label. After each label it
		/// repositions GachaIcon and TicketIcon from the label's length and picks the currency
		/// sprite.
		/// </summary>
		private void SetEventRenrarexBtnData()
		{
			UILabel atsumaru;
			atsumaru = _eventCampaign.transform.FindChild("RenrarexTenTimesBtn/UseNumFont").gameObject.GetComponent<UILabel>();
			GameObject ten_panel = _eventCampaign.transform.FindChild("RenrarexTenTimesBtn").gameObject;
			// Reactivated on every call because the Pvp branch can hide the panel on an earlier
			// rebuild.
			ten_panel.SetActive( true );
			UILabel kaisu = ten_panel.transform.FindChild("TenFont").gameObject.GetComponent<UILabel>();
			switch( _renrarexData.UnderBtnId )
			{
			// The Pvp multi-draw label starts at the config price, unmultiplied, and any negative
			// info price falls back to that same value. A DrawCount below 2 hides the panel.
			case RenrarexData.UnderBtnIdType.Pvp:
				atsumaru.text = UniqueComponent<gv>.Instance.Config.PvpGachaPrice.ToString();
				if( _renrarexData.RenrarexInfoPvpTen != null )
				{
					if( _renrarexData.RenrarexInfoPvpTen.IsFirstPrice == true )
					{
						atsumaru.text = _renrarexData.RenrarexInfoPvpTen.FirstPrice.ToString();
						if( _renrarexData.RenrarexInfoPvpTen.FirstPrice < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.PvpGachaPrice.ToString();
						}
					}
					else
					{
						atsumaru.text = _renrarexData.RenrarexInfoPvpTen.Price.ToString();
						if( _renrarexData.RenrarexInfoPvpTen.Price < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.PvpGachaPrice.ToString();
						}
					}
					kaisu.text = _renrarexData.RenrarexInfoPvpTen.DrawCount.ToString();
					if( _renrarexData.RenrarexInfoPvpTen.DrawCount < 2 )
					{
						ten_panel.SetActive( false );
					}
				}
				else
				{
					kaisu.text = "1";
				}
				break;
			// For Raid, a negative DrawCount shows "1", and the panel stays visible whatever the
			// count.
			case RenrarexData.UnderBtnIdType.Raid:
				atsumaru.text = UniqueComponent<gv>.Instance.Config.RaidGachaPrice.ToString();
				if( _renrarexData.RenrarexInfoRaidTen != null )
				{
					if( _renrarexData.RenrarexInfoRaidTen.IsFirstPrice == true )
					{
						atsumaru.text = _renrarexData.RenrarexInfoRaidTen.FirstPrice.ToString();
						if( _renrarexData.RenrarexInfoRaidTen.FirstPrice < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.RaidGachaPrice.ToString();
						}
					}
					else
					{
						atsumaru.text = _renrarexData.RenrarexInfoRaidTen.Price.ToString();
						if( _renrarexData.RenrarexInfoRaidTen.Price < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.RaidGachaPrice.ToString();
						}
					}
					kaisu.text = _renrarexData.RenrarexInfoRaidTen.DrawCount.ToString();
					if( _renrarexData.RenrarexInfoRaidTen.DrawCount < 0 )
					{
						kaisu.text = "1";
					}
				}
				else
				{
					kaisu.text = "1";
				}
				break;
			// Special, Limited, Shop and any other id all read the Sp infos. The fallback is the
			// config price times 10, and a missing or negative count shows "10".
			case RenrarexData.UnderBtnIdType.Special:
			case RenrarexData.UnderBtnIdType.Limited:
			case RenrarexData.UnderBtnIdType.Shop:
			default:
				atsumaru.text = ( UniqueComponent<gv>.Instance.Config.SpecialGachaPrice * 10 ).ToString();
				if( _renrarexData.RenrarexInfoSpTen != null )
				{
					if( _renrarexData.RenrarexInfoSpTen.IsFirstPrice == true )
					{
						atsumaru.text = _renrarexData.RenrarexInfoSpTen.FirstPrice.ToString();
						if( _renrarexData.RenrarexInfoSpTen.FirstPrice < 0 )
						{
							atsumaru.text = ( UniqueComponent<gv>.Instance.Config.SpecialGachaFirstPrice * 10 ).ToString();
						}
					}
					else
					{
						atsumaru.text = _renrarexData.RenrarexInfoSpTen.Price.ToString();
						if( _renrarexData.RenrarexInfoSpTen.Price < 0 )
						{
							atsumaru.text = ( UniqueComponent<gv>.Instance.Config.SpecialGachaPrice * 10 ).ToString();
						}
					}
					kaisu.text = _renrarexData.RenrarexInfoSpTen.DrawCount.ToString();
					if( _renrarexData.RenrarexInfoSpTen.DrawCount < 0 )
					{
						kaisu.text = "10";
					}
				}
				else
				{
					kaisu.text = "10";
				}
				break;
			}
			// Uses the multi-draw label length minus one. For example, "300" gives -12 * 2 = -24,
			// so the icons sit at -47.8. This value is applied to x.
			float offsetPosY = _gemIconOfsX * ( atsumaru.text.Length - 1 );

			// ジェムアイコンの位置を修正する。
			GameObject PremTenXXX;
			GameObject PremTenCon;
			PremTenXXX = _eventCampaign.transform.FindChild("RenrarexTenTimesBtn/GachaIcon").gameObject;
			PremTenCon = _eventCampaign.transform.FindChild("RenrarexTenTimesBtn/TicketIcon").gameObject;
			Vector3 pos2 = PremTenXXX.transform.localPosition;
			pos2.x = offsetPosY + _gemIconPosX;
			PremTenXXX.transform.localPosition = pos2;
			pos2 = PremTenCon.transform.localPosition;
			pos2.x = offsetPosY + _gemIconPosX;
			PremTenCon.transform.localPosition = pos2;

			// Pvp and Raid show fixed item sprites. Every other id shows SpRenrarexTicketItem's
			// model. GachaIcon is hidden in every case, so TicketIcon always carries the currency.
			switch( _renrarexData.UnderBtnId )
			{
			case RenrarexData.UnderBtnIdType.Pvp:
				_renrarexData.SetItemAtlas( PremTenCon, "TMB_point_pvp_1" );
				PremTenXXX.SetActive( false );
				PremTenCon.SetActive( true );
				break;
			case RenrarexData.UnderBtnIdType.Raid:
				_renrarexData.SetItemAtlas( PremTenCon, "TMB_point_raid_1" );
				PremTenXXX.SetActive( false );
				PremTenCon.SetActive( true );
				break;
			case RenrarexData.UnderBtnIdType.Special:
			case RenrarexData.UnderBtnIdType.Limited:
			case RenrarexData.UnderBtnIdType.Shop:
			default:
				// Precondition: SpRenrarexTicketItem must be set whenever this panel shows a
				// Special, Limited or other non-Raid/Pvp campaign.
				_renrarexData.SetItemAtlas( PremTenCon, _renrarexData.SpRenrarexTicketItem.ItemModel );
				PremTenXXX.SetActive( false );
				PremTenCon.SetActive( true );
				break;
			}

			// 1回ガチャ

			atsumaru = _eventCampaign.transform.FindChild("RenrarexOnceBtn/UseNumFont").gameObject.GetComponent<UILabel>();
			// The single-draw label starts at the config price and is overwritten from the One
			// info. A negative FirstPrice falls back to the first-price config.
			switch( _renrarexData.UnderBtnId )
			{
			case RenrarexData.UnderBtnIdType.Pvp:
				atsumaru.text = UniqueComponent<gv>.Instance.Config.PvpGachaPrice.ToString();
				if( _renrarexData.RenrarexInfoPvpOne != null )
				{
					if( _renrarexData.RenrarexInfoPvpOne.IsFirstPrice == true )
					{
						atsumaru.text = _renrarexData.RenrarexInfoPvpOne.FirstPrice.ToString();
						if( _renrarexData.RenrarexInfoPvpOne.FirstPrice < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.PvpGachaFirstPrice.ToString();
						}
					}
					else
					{
						atsumaru.text = _renrarexData.RenrarexInfoPvpOne.Price.ToString();
						if( _renrarexData.RenrarexInfoPvpOne.Price < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.PvpGachaPrice.ToString();
						}
					}
				}
				// Pvp and Raid subtract one from the length. For example, "30" gives -12 and an
				// icon x of -35.8.
				offsetPosY = _gemIconOfsX * ( atsumaru.text.Length - 1 );
				break;
			case RenrarexData.UnderBtnIdType.Raid:
				atsumaru.text = UniqueComponent<gv>.Instance.Config.RaidGachaPrice.ToString();
				if( _renrarexData.RenrarexInfoRaidOne != null )
				{
					if( _renrarexData.RenrarexInfoRaidOne.IsFirstPrice == true )
					{
						atsumaru.text = _renrarexData.RenrarexInfoRaidOne.FirstPrice.ToString();
						if( _renrarexData.RenrarexInfoRaidOne.FirstPrice < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.RaidGachaFirstPrice.ToString();
						}
					}
					else
					{
						atsumaru.text = _renrarexData.RenrarexInfoRaidOne.Price.ToString();
						if( _renrarexData.RenrarexInfoRaidOne.Price < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.RaidGachaPrice.ToString();
						}
					}
				}
				offsetPosY = _gemIconOfsX * ( atsumaru.text.Length - 1 );
				break;
			case RenrarexData.UnderBtnIdType.Special:
			case RenrarexData.UnderBtnIdType.Limited:
			case RenrarexData.UnderBtnIdType.Shop:
			default:
				atsumaru.text = UniqueComponent<gv>.Instance.Config.SpecialGachaPrice.ToString();
				if( _renrarexData.RenrarexInfoSpOne != null )
				{
					if( _renrarexData.RenrarexInfoSpOne.IsFirstPrice == true )
					{
						atsumaru.text = _renrarexData.RenrarexInfoSpOne.FirstPrice.ToString();
						if( _renrarexData.RenrarexInfoSpOne.FirstPrice < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.SpecialGachaFirstPrice.ToString();
						}
					}
					else
					{
						atsumaru.text = _renrarexData.RenrarexInfoSpOne.Price.ToString();
						if( _renrarexData.RenrarexInfoSpOne.Price < 0 )
						{
							atsumaru.text = UniqueComponent<gv>.Instance.Config.SpecialGachaPrice.ToString();
						}
					}
				}
				// The default branch uses the full length. "30" gives -24 and an icon x of -47.8,
				// one character step further left than Pvp or Raid.
				offsetPosY = _gemIconOfsX * ( atsumaru.text.Length );
				break;
			}

			// ジェムをジェムが見えるよう左端に移動
			PremTenXXX = _eventCampaign.transform.FindChild( "RenrarexOnceBtn/GachaIcon" ).gameObject;
			PremTenCon = _eventCampaign.transform.FindChild( "RenrarexOnceBtn/TicketIcon" ).gameObject;
			pos2 = PremTenXXX.transform.localPosition;
			pos2.x = offsetPosY + _gemIconPosX;
			PremTenXXX.transform.localPosition = pos2;
			pos2 = PremTenCon.transform.localPosition;
			pos2.x = offsetPosY + _gemIconPosX;
			PremTenCon.transform.localPosition = pos2;

			// Same currency choice as for the multi-draw button, applied to the single-draw icons.
			switch( _renrarexData.UnderBtnId )
			{
			case RenrarexData.UnderBtnIdType.Pvp:
				_renrarexData.SetItemAtlas( PremTenCon, "TMB_point_pvp_1" );
				PremTenXXX.SetActive( false );
				PremTenCon.SetActive( true );
				break;
			case RenrarexData.UnderBtnIdType.Raid:
				_renrarexData.SetItemAtlas( PremTenCon, "TMB_point_raid_1" );
				PremTenXXX.SetActive( false );
				PremTenCon.SetActive( true );
				break;
			case RenrarexData.UnderBtnIdType.Special:
			case RenrarexData.UnderBtnIdType.Limited:
			case RenrarexData.UnderBtnIdType.Shop:
			default:
				_renrarexData.SetItemAtlas( PremTenCon, _renrarexData.SpRenrarexTicketItem.ItemModel );
				PremTenXXX.SetActive( false );
				PremTenCon.SetActive( true );
				break;
			}
		}

		/// <summary>
		/// Fills the limited campaign's multi and single-draw prices. Both are paid with
		/// LimitRenrarexTicketItem, shown through the GachaIcon object.
		/// </summary>
		private void SetLimitRenrarexBtnData()
		{
			UILabel atsumaru;
			atsumaru = _limitCampaign.transform.FindChild("RenrarexTenTimesBtn/UseNumFont").gameObject.GetComponent<UILabel>();
			UILabel kaisu = _limitCampaign.transform.FindChild("RenrarexTenTimesBtn/TenFont").gameObject.GetComponent<UILabel>();
			// This default is overwritten below when RenrarexInfoLimTicTen is present and its price
			// is not negative.
			atsumaru.text = ( UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10 ).ToString();
			// With IsFirstPrice set, FirstPrice is used; a negative FirstPrice falls back to the
			// first-price config times 10.
			if( _renrarexData.RenrarexInfoLimTicTen != null )
			{
				if( _renrarexData.RenrarexInfoLimTicTen.IsFirstPrice == true )
				{
					atsumaru.text = _renrarexData.RenrarexInfoLimTicTen.FirstPrice.ToString();
					if( _renrarexData.RenrarexInfoLimTicTen.FirstPrice < 0 )
					{
						atsumaru.text = (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetFirstPrice * 10).ToString();
					}
				}
				else
				{
					atsumaru.text = _renrarexData.RenrarexInfoLimTicTen.Price.ToString();
					if( _renrarexData.RenrarexInfoLimTicTen.Price < 0 )
					{
						atsumaru.text = (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10).ToString();
					}
				}
				// A negative DrawCount shows "10". The multi-draw panel is never hidden here.
				kaisu.text = _renrarexData.RenrarexInfoLimTicTen.DrawCount.ToString();
				if( _renrarexData.RenrarexInfoLimTicTen.DrawCount < 0 )
				{
					kaisu.text = "10";
				}
			}
			else
			{
				kaisu.text = "10";
			}
			GameObject PremTenCon;
			Vector3 pos;
			// Length minus one, as in the event panel. For example, "10" gives -12 and an x of
			// -35.8.
			float offsetPosY = _gemIconOfsX * ( atsumaru.text.Length - 1 );

			// ジェムアイコンの位置を修正する。
			PremTenCon = _limitCampaign.transform.FindChild("RenrarexTenTimesBtn/GachaIcon").gameObject;
			pos = PremTenCon.transform.localPosition;
			pos.x = offsetPosY + _gemIconPosX;
			PremTenCon.transform.localPosition = pos;
			// LimitRenrarexTicketItem must be non-null here. Its model is written into GachaIcon.
			_renrarexData.SetItemAtlas( PremTenCon, _renrarexData.LimitRenrarexTicketItem.ItemModel );

			// １回ガチャ
			atsumaru = _limitCampaign.transform.FindChild("RenrarexOnceBtn/UseNumFont").gameObject.GetComponent<UILabel>();
			// This config default stays in place when RenrarexInfoLimTicOne is null.
			atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice.ToString();
			if( _renrarexData.RenrarexInfoLimTicOne != null )
			{
				if( _renrarexData.RenrarexInfoLimTicOne.IsFirstPrice == true )
				{
					atsumaru.text = _renrarexData.RenrarexInfoLimTicOne.FirstPrice.ToString();
					if( _renrarexData.RenrarexInfoLimTicOne.FirstPrice < 0 )
					{
						atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetFirstPrice.ToString();
					}
				}
				else
				{
					atsumaru.text = _renrarexData.RenrarexInfoLimTicOne.Price.ToString();
					if( _renrarexData.RenrarexInfoLimTicOne.Price < 0 )
					{
						atsumaru.text = UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice.ToString();
					}
				}
			}
			// The single draw uses the full label length. For example, "1" gives -12 and an x of
			// -35.8.
			offsetPosY = _gemIconOfsX * ( atsumaru.text.Length );

			// ジェムをジェムが見えるよう左端に移動
			PremTenCon = _limitCampaign.transform.FindChild( "RenrarexOnceBtn/GachaIcon" ).gameObject;
			pos = PremTenCon.transform.localPosition;
			pos.x = offsetPosY + _gemIconPosX;
			PremTenCon.transform.localPosition = pos;
			// Same ticket sprite as the multi-draw icon, so both buttons show the limited ticket.
			_renrarexData.SetItemAtlas( PremTenCon, _renrarexData.LimitRenrarexTicketItem.ItemModel );
		}
	}
}
