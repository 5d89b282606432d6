/*
 * Drives the friend shake screen. While idle, each frame updates the shake-wait countdown and asks
 * the shared SceneShakeMenu whether a shake should start a FRIEND-kind Bluetooth search. While
 * searching, it watches BlueToothMessage for a connection timeout or found peers. When a peer
 * appears, it switches to the search-list object and deactivates itself. ShakeFriendConnectWindow
 * later calls BackFromList to return it to idle, and the back and home buttons stop the search
 * before leaving.
 */
using UnityEngine;

namespace Dalledex.Menu{
	public class ShakeFriend : MonoBehaviour {
		
		
		[SerializeField]
		private GameObject SceneShakeMenuObj;
		[SerializeField]
		private ShakeMenuData shakeMenuData;
		[SerializeField]
		private GameObject ShakeTop;
		[SerializeField]
		private GameObject ShakeFriendSearchList;
		[SerializeField]
		private GameObject BTMassageObj;
		private BlueToothMessage BTMessage;
		
		[SerializeField]
		private GameObject StatusTextObj;
		private UILabel StatusLabel;
		
		[SerializeField]
		private GameObject BackButton;
		[SerializeField]
		private GameObject HomeButton;

		[SerializeField]
		private GameObject ShakeFriendNum;

		[SerializeField]
		private GameObject ShakeFriendTotal;

		[SerializeField]
		private GameObject ShakeWaitWindow;

		[SerializeField]
		private GameObject NextShakeNum;
		
		private SceneShakeMenu shakeMenu;
		
		/// <summary>
		/// False means the screen waits for a shake and true means a search is running; Update
		/// branches on it, and every exit path (timeout, back, home, BackFromList) sets it false
		/// again.
		/// </summary>
		private bool _isSearch = false;
		public bool isSearch {
			set { _isSearch = value; }
			get { return _isSearch; }
		}
		
		/// <summary>
		/// Awake runs before OnEnable, so the cached components are ready when OnEnable first calls
		/// shakeMenu.
		/// </summary>
		void Awake() {
			BTMessage = BTMassageObj.GetComponent<BlueToothMessage>();
			StatusLabel = StatusTextObj.GetComponent<UILabel>();
			shakeMenu = SceneShakeMenuObj.GetComponent<SceneShakeMenu>();
		}
		
		// Use this for initialization
		void Start () {
			
		}
		
		/// <summary>
		/// Runs each time the screen is shown. It resets the shared connection timer before Update
		/// starts checking it, restores the buttons that ShakeFriendConnectWindow hides, and
		/// refreshes the count labels from My.
		/// </summary>
		void OnEnable() {
			shakeMenu.resetConnectionTimer();
			BackButton.SetActive(true);
			HomeButton.SetActive(true);
			ShakeFriendNum.GetComponent<UILabel>().text = UniqueComponent<gv>.Instance.My.FriendCount.ToString();
			ShakeFriendTotal.GetComponent<UILabel>().text = UniqueComponent<gv>.Instance.My.MaxFriendCount.ToString();
			shakeMenu.setGemShopBtnEnabled(true);
		}
		// Update is called once per frame
		void Update() {
			
			if (!isSearch) {

				CheckShakeWait();

				// CheckShake's result becomes the new isSearch. The lambda it receives starts the
				// Bluetooth search in FRIEND mode.
				isSearch = shakeMenu.CheckShake(() => shakeMenu.ShakeStartBluetooth(BlueToothMessage.BTM_KIND.FRIEND));
				if (isSearch) StatusLabel.text = GameData.GetLocalizedText("SH_16", string.Empty);
			} else {
				
				if (BTMessage.isSearchOn) {
					// サーチ中
					//　生存チェック
					shakeMenu.checkConnectionTimeout(()=>{
						Director.GameData.ShakeData.SetLastShakeTime();
						shakeMenu.btm.SendStopSearch();
						shakeMenu.StartCoroutine(shakeMenu.searchStopWaiting());
						StatusLabel.text = GameData.GetLocalizedText("SH_37", string.Empty);
						isSearch = false;
					});

					// Any found peer hands off to the list at once; deactivating this object also
					// stops its Update.
					if (BTMessage.foundList.Count > 0) {
						ShakeFriendSearchList.SetActive(true);
						gameObject.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Called from ShakeFriendConnectWindow.end after it reactivates this object, so the next
		/// Update starts from the idle branch.
		/// </summary>
		public void BackFromList()
		{
			StatusLabel.text = StatusLabel.text = GameData.GetLocalizedText("SH_37", string.Empty);
			isSearch = false;
		}
		
		public void onShakeButton() {
			GameHelper.Log("shakebutton");
			shakeMenu.totalShakeNum += 20;
		}
		
		public void onBackButton() {
			shakeMenuData.SePlay("se_button_decide");
			shakeMenu.btm.SendStopSearch();
			isSearch = false;
			StatusLabel.text = StatusLabel.text = GameData.GetLocalizedText("SH_37", string.Empty);
			ShakeTop.SetActive(true);
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Stops the search here, then reuses ShakeTop's own home handling rather than duplicating
		/// it.
		/// </summary>
		public void onHomeButton() {
			shakeMenuData.SePlay("se_button_decide");
			shakeMenu.btm.SendStopSearch();
			isSearch = false;
			ShakeTop inst = ShakeTop.GetComponent<ShakeTop>();
			inst.onHomeButton();
		}

		/// <summary>
		/// The window is toggled only when its state must change. The label shows the remaining
		/// time truncated toward zero, so 4.7 shows "4". At zero or below, the window is hidden.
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
