/*
 * Top panel of the shake menu. Each time it is enabled it fills its labels with shake totals,
 * friend counts and today's gacha and trade usage against the configured limits. Every frame it
 * shows a wait window with a countdown while shake stop time remains. At Start it greys out and
 * blocks the gacha and trade entries when the player is below level 3. The gacha, trade and friend
 * buttons switch panels by activating the target object, deactivating this one and hiding the
 * scene's shared home and back buttons; OnEnable shows those buttons again on return. Awake caches
 * the ShakeMenuData and SceneShakeMenu components that the other methods rely on.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	public class ShakeTop : MonoBehaviour 
	{
	
		[SerializeField] GameObject ShakeGacha;
		[SerializeField] GameObject ShakeTrade;
		[SerializeField] GameObject ShakeFriend;
		[SerializeField] GameObject ShakeTotalNumNumber;
		[SerializeField] GameObject ShakeTotalPeopleNumber;
		[SerializeField] GameObject ShakeFriendTimes;
		[SerializeField] GameObject ShakeGachaTimes;
		[SerializeField] GameObject ShakeTradeTimes;
		[SerializeField] GameObject ShakeGachaNums;
		[SerializeField] GameObject ShakeTradeNums;

		[SerializeField] GameObject GachaBase;
		[SerializeField] GameObject TradeBase;
		[SerializeField] GameObject FriendBase;
		/// <summary>
		/// Grey tint for the ribbon, comic and count widgets of a locked entry.
		/// </summary>
		Color unEnabledColor = Color.gray;
		
		[SerializeField] GameObject ShakeMenuDataObj;
		private ShakeMenuData _shakeMenuData;
		
		[SerializeField] GameObject SceneShakeMenuObj;
		private SceneShakeMenu _shakeMenu;
		
		[SerializeField] GameObject ShakeWaitWindow;
		[SerializeField] GameObject NextShakeNum;
		
		private bool isGetMonster = false;//モンスターを取得したか
		
		// Use this for initialization
		void Awake () 
		{
			// シェイクデータ
			_shakeMenuData = ShakeMenuDataObj.GetComponent<ShakeMenuData>();
			// シェイクメニュー
			_shakeMenu = SceneShakeMenuObj.GetComponent<SceneShakeMenu>();
	
		}
		// Use this for initialization
		void Start () 
		{
			// Start runs once per component, so the level lock is decided only the first time this
			// panel starts.
			CheckShakeLevel();
		}
		
		// Update is called once per frame
		void Update () 
		{
			
			float checkNum = Director.GameData.ShakeData.GetShakeStopRemainTime();
			// The panel waits while any time remains; at zero or below the window is hidden again.
			if(checkNum > 0)
			{
				ShakeWaitWindow.SetActive(true);
				// The cast truncates toward zero, so 4.9 remaining shows "4".
				NextShakeNum.GetComponent<UILabel>().text = ((int)checkNum).ToString();
			}
			else
			{
				ShakeWaitWindow.SetActive(false);
			}
			
		}
		void OnEnable()
		{
			ShakeTotalNumNumber.GetComponent<UILabel>().text = "" + gv.Instance.Status.ShakeCount;
			ShakeTotalPeopleNumber.GetComponent<UILabel>().text = "" + gv.Instance.Status.ShakePeople;
			ShakeFriendTimes.GetComponent<UILabel>().text = "" + gv.Instance.My.FriendCount + " / " + gv.Instance.My.MaxFriendCount;
			// Shows today's use over the configured daily limit, for example "2 / 5".
			ShakeGachaTimes.GetComponent<UILabel>().text = "" + gv.Instance.Status.ShakeGachaToDay + " / " + gv.Instance.Config.ShakeGachaCount;
			ShakeTradeTimes.GetComponent<UILabel>().text = "" + gv.Instance.Status.ShakeTradeToDay + " / " + gv.Instance.Config.ShakeTradeCount;
			// Builds the limit text from localized fragments with the configured count placed
			// between them.
			ShakeGachaNums.GetComponent<UILabel>().text = 
				GameData.GetLocalizedText("SH_03") +	// 1日 
				GameData.GetLocalizedText("SH_04") +	// あたり 
				gv.Instance.Config.ShakeGachaCount +
				GameData.GetLocalizedText("SH_06");		// 回まで
			ShakeTradeNums.GetComponent<UILabel>().text = 
				GameData.GetLocalizedText("SH_03") +	// 1日 
				GameData.GetLocalizedText("SH_04") +	// あたり 
				gv.Instance.Config.ShakeTradeCount +
				GameData.GetLocalizedText("SH_06");		// 回まで
			
			// Restores the shared buttons that the gacha, trade and friend handlers hide when they
			// leave this panel.
			_shakeMenu.mainHomeBtnObj.SetActive(true);
			_shakeMenu.mainBackBtnObj.SetActive(true);
			_shakeMenu.setGemShopBtnEnabled(true);		// Fix: ホームに戻すとガチャくじボタンが消えるのを修正
		}
	
		public void onHomeButton()
		{
			Director.LoadLevel("HomeMenu",0.5f,true);
		}
		
		public void onGachaButton()
		{
			_shakeMenuData.SePlay("se_button_decide");
			this.ShakeGacha.SetActive(true);
			this.gameObject.SetActive(false);
			_shakeMenu.mainHomeBtnObj.SetActive(false);
			_shakeMenu.mainBackBtnObj.SetActive(false);
		}
		
		public void onTradeButton()
		{
			_shakeMenuData.SePlay("se_button_decide");
			// モンスター情報を更新
			_shakeMenuData.PartyMemberUpdateFlag = true;
			_shakeMenuData.SortMonsters();
			this.ShakeTrade.SetActive(true);
			this.gameObject.SetActive(false);
			_shakeMenu.mainHomeBtnObj.SetActive(false);
			_shakeMenu.mainBackBtnObj.SetActive(false);
		}
		
		public void onFriendButton()
		{
			_shakeMenuData.SePlay("se_button_decide");
			this.ShakeFriend.SetActive(true);
			this.gameObject.SetActive(false);
			_shakeMenu.mainHomeBtnObj.SetActive(false);
			_shakeMenu.mainBackBtnObj.SetActive(false);
		}
		
		//レベルが３未満ならガチャ・トレードできない
		void CheckShakeLevel()
		{
			if(gv.Instance.My.Level < 3)
			{
				// Disabling the collider is what stops taps; the grey colours and the "Close"
				// child only change the look.
				GachaBase.GetComponent<Collider>().enabled = false;
				GachaBase.GetComponent<UISprite>().color = Color.gray;
				GachaBase.transform.FindChild("GachaClose").gameObject.SetActive(true);
				GachaBase.transform.FindChild("GachaRibon").GetComponent<UISprite>().color = unEnabledColor;
				GachaBase.transform.FindChild("Gachacomic").GetComponent<UISprite>().color = unEnabledColor;
				TradeBase.GetComponent<Collider>().enabled = false;
				TradeBase.GetComponent<UISprite>().color = Color.gray;
				TradeBase.transform.FindChild("TradeClose").gameObject.SetActive(true);
				TradeBase.transform.FindChild("TradeRibon").GetComponent<UISprite>().color = unEnabledColor;
				TradeBase.transform.FindChild("TradeComic").GetComponent<UISprite>().color = unEnabledColor;

				ShakeGachaTimes.GetComponent<UILabel>().color = unEnabledColor;
				ShakeTradeTimes.GetComponent<UILabel>().color = unEnabledColor;
			}
		}
	}
}
