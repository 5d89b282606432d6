/*
 * Drives the gacha shake screen using the same idle and search loop as the friend screen, but in
 * GACHA mode. A found peer or an incoming gacha invite switches to the gacha search list. Start
 * begins the looping advert on advertCampaign, preferring the movie from RenrarexInfoShake when
 * that data exists. The back and home buttons stop the search before leaving.
 */
using UnityEngine;

namespace Dalledex.Menu{
	public class ShakeGacha : MonoBehaviour {
		
		[SerializeField]
		private GameObject SceneShakeMenuObj;
		[SerializeField]
		private GameObject ShakeMenuDataObj;
		[SerializeField]
		private GameObject ShakeTop;
		[SerializeField]
		private GameObject ShakeGachaSearchList;
		[SerializeField]
		private GameObject ShakeGachaConnectWindow;
		[SerializeField]
		private GameObject BTMassageObj;
		private BlueToothMessage BTMessage;

		[SerializeField]
		private GameObject StatusTextObj;
		private UILabel StatusLabel;

		private SceneShakeMenu shakeMenu;
		private ShakeMenuData shakeMenuData;

		[SerializeField]
		private GameObject BackButton;
		[SerializeField]
		private GameObject HomeButton;

		[SerializeField]
		private GameObject ShakeWaitWindow;

		[SerializeField]
		private GameObject NextShakeNum;

		/// <summary>
		/// It must carry a ShakeGachaAdvert component, because Start dereferences it without a
		/// check.
		/// </summary>
		public GameObject advertCampaign = null;
		
		private bool _isSearch = false;
		public bool isSearch
		{
			set { _isSearch = value; }
			get { return _isSearch; }
		}
		
		void Awake()
		{
			BTMessage = BTMassageObj.GetComponent<BlueToothMessage>();
			StatusLabel = StatusTextObj.GetComponent<UILabel>();
			shakeMenu = SceneShakeMenuObj.GetComponent<SceneShakeMenu>();
			shakeMenuData = ShakeMenuDataObj.GetComponent<ShakeMenuData>();
		}
		
		// Use this for initialization
		void Start () {
			// With RenrarexInfoShake present, the four-argument overload tries its Movie first and
			// falls back to sef_introduction_sh. Otherwise only sef_introduction_sh is used. Both
			// pass a draw offset of 1.
			if (shakeMenuData.RenrarexInfoShake != null) {
				advertCampaign.GetComponent<ShakeGachaAdvert>().SetAdvertStart(
					shakeMenu.cache, 
					1, 
					shakeMenuData.RenrarexInfoShake.Movie, "sef_introduction_sh");
			} else {
				advertCampaign.GetComponent<ShakeGachaAdvert>().SetAdvertStart(
					shakeMenu.cache, 
					1, "sef_introduction_sh");
			}
		}
		
		void OnEnable() {
			shakeMenu.resetConnectionTimer();
			BackButton.SetActive(true);
			HomeButton.SetActive(true);
			shakeMenu.setGemShopBtnEnabled(true);
		}
		// Update is called once per frame
		void Update() {
			
			if (!isSearch) {

				CheckShakeWait();

				var shakeWait = Director.GameData.ShakeData.GetShakeStopRemainTime();
				if (shakeWait > 0) {
					ShakeWaitWindow.SetActive(true);
					NextShakeNum.GetComponent<UILabel>().text = ((int)shakeWait).ToString();
				} else {
					ShakeWaitWindow.SetActive(false);
				}
				
				// CheckShake's result becomes the new isSearch; the lambda starts the search in
				// GACHA mode.
				isSearch = shakeMenu.CheckShake(() => shakeMenu.ShakeStartBluetooth(BlueToothMessage.BTM_KIND.GACHA));
				if (isSearch) StatusLabel.text = GameData.GetLocalizedText("SH_16", string.Empty);
			} else {
				
				if (BTMessage.isSearchOn) {
					// サーチ中
					//　生存チェック
					shakeMenu.checkConnectionTimeout(()=>{
						Director.GameData.ShakeData.SetLastShakeTime();
						shakeMenu.btm.SendStopSearch();
						shakeMenu.StartCoroutine(shakeMenu.searchStopWaiting());
						StatusLabel.text = GameData.GetLocalizedText("SH_15", string.Empty);
						isSearch = false;
					});

					if (BTMessage.foundList.Count > 0) {
						ShakeGachaSearchList.SetActive(true);
						gameObject.SetActive(false);
					}
				}
			}
			
			// Checked on every frame whatever isSearch is, so an invite from another device opens
			// the list even while idle.
			if (BTMessage.isInviteGacha) {
				ShakeGachaSearchList.SetActive(true);
				gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Resets the screen to idle with the SH_15 text.
		/// </summary>
		public void BackFromList()
		{
			StatusLabel.text = GameData.GetLocalizedText("SH_15", string.Empty);
			isSearch = false;
		}
		
		public void onShakeButton() {
			shakeMenu.totalShakeNum += 20;
		}
		
		public void onBackButton() {
			shakeMenuData.SePlay("se_button_decide");
			shakeMenu.btm.SendStopSearch();
			isSearch = false;
			StatusLabel.text = GameData.GetLocalizedText("SH_15", string.Empty);
			ShakeTop.SetActive(true);
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Stops the search and then reuses ShakeTop's home handling.
		/// </summary>
		public void onHomeButton() {
			shakeMenuData.SePlay("se_button_decide");
			shakeMenu.btm.SendStopSearch();
			isSearch = false;
			ShakeTop inst = ShakeTop.GetComponent<ShakeTop>();
			inst.onHomeButton();
		}
		
		/// <summary>
		/// The window is toggled only on a state change, and the label shows the remaining time
		/// truncated, so 4.7 shows "4".
		/// </summary>
		public void CheckShakeWait() {
				var shakeWait = Director.GameData.ShakeData.GetShakeStopRemainTime();
				if (shakeWait > 0) {
					if(!ShakeWaitWindow.activeSelf) {
						ShakeWaitWindow.SetActive(true);
					}
					NextShakeNum.GetComponent<UILabel>().text = ((int)shakeWait).ToString();
				} else {
					if(ShakeWaitWindow.activeSelf){
						ShakeWaitWindow.SetActive(false);
					}
				}
		}
		
		
	}
}
