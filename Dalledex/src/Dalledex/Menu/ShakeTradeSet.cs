/*
 * Runs the card-selection screen of shake trade. While not searching, Update shows the shake
 * cooldown and asks SceneShakeMenu to detect a shake, which starts a Bluetooth TRADE search. While
 * searching, it watches the shared connection timeout and opens the search list once
 * BlueToothMessage has found anyone. SetTradeMyCharactor spawns the player's chosen monster model
 * and fills its name, level, element, power-up and rarity widgets. The back and home buttons stop
 * the search and leave this screen.
 */
using UnityEngine;

using Dalledex.Model;
using Dalledex.Engine;
using Dalledex.Menu;

namespace Dalledex.Menu {
	/// <summary>
	/// シェイクチェンジカード選択マネージャ.
	/// </summary>
	public class ShakeTradeSet : MonoBehaviour {
		
		[SerializeField]
		private GameObject ShakeMenuObj; /// シェイク

		[SerializeField]
		private GameObject ShakeMenuDataObj; /// シェイクベース

		[SerializeField]
		private GameObject ShakeTop; /// シェイク

		[SerializeField]
		private GameObject ShakeTrade; /// シェイク

		[SerializeField]
		private GameObject ShakeTradeSearchList; /// シェイク

		[SerializeField]
		private GameObject BTMassageObj; /// ブルートゥースメッセージ

		private BlueToothMessage BTMessage;/// 検索中

		[SerializeField]
		private GameObject StatusTextObj; /// ステータステキスト

		private UILabel StatusLabel;

		[SerializeField]
		private GameObject myMonster; /// モンスター

		private SceneShakeMenu shakeMenu; /// シェイク
		
		private ShakeMenuData shakeMenuData; /// シェイクベース

		private float totalShakeNum =  0; /// シェイク回数
		
		[SerializeField]
		private GameObject monsterName; /// モンスター名

		[SerializeField]
		private GameObject monsterExtra; /// モンスター名

		[SerializeField]
		private GameObject iconRareStar; /// モンスターレア

		[SerializeField]
		private GameObject iconPowerup; /// モンスターパワーアップ

		private GameObject myMonsterObj;

		[SerializeField]
		private GameObject BackButton; /// バックボタン

		[SerializeField]
		private GameObject HomeButton; /// ホームボタン

		/// 待機ウィンドウ
		[SerializeField]
		private GameObject ShakeWaitWindow;

		/// 待機時間
		[SerializeField]
		private GameObject NextShakeNum;

		/// <summary>
		/// False means the screen is waiting for a shake; true means a search has been started.
		/// BackFromList, the timeout and the back and home buttons set it back to false.
		/// </summary>
		private bool _isSearch = false;
		
		public bool isSearch{
			get { return this._isSearch;}
			set { this._isSearch = value;}
		}
		
		void Awake(){
			this.BTMessage = this.BTMassageObj.GetComponent<BlueToothMessage>();
			this.StatusLabel = this.StatusTextObj.GetComponent<UILabel>();
			this.shakeMenu = this.ShakeMenuObj.GetComponent<SceneShakeMenu>();
			this.shakeMenuData = this.ShakeMenuDataObj.GetComponent<ShakeMenuData>();
		}
		// Use this for initialization
		void Start () {
		}
		
		/// <summary>
		/// The gem shop button disabled here is enabled again by ShakeTradeConnect.end.
		/// </summary>
		void OnEnable(){
			this.shakeMenu.resetConnectionTimer();
			this.BackButton.SetActive(true);
			this.HomeButton.SetActive(true);
			this.shakeMenu.setGemShopBtnEnabled(false);
		}

		
		/// <summary>
		/// シェイク検知・検索更新
		/// </summary>
		void Update () {
			if (!this.isSearch) {
				this.CheckShakeWait();

				// CheckShake's result becomes isSearch, so while it returns false this branch
				// repeats every frame. The callback is what starts the Bluetooth search of kind
				// TRADE.
				this.isSearch = this.shakeMenu.CheckShake(() => {
					this.shakeMenu.ShakeStartBluetooth(BlueToothMessage.BTM_KIND.TRADE);
				});
				if (this.isSearch) {
					this.StatusLabel.text = GameData.GetLocalizedText("SH_16", string.Empty);
				}
			} else if (this.BTMessage.isSearchOn) { /// シェイクON
				
				// On timeout, the shake time is recorded, the search stops, and the screen drops
				// back to waiting. The model is hidden; CheckShakeWait shows it again once no wait
				// remains.
				this.shakeMenu.checkConnectionTimeout(()=>{
					Director.GameData.ShakeData.SetLastShakeTime();
					this.shakeMenu.btm.SendStopSearch();
				
					this.shakeMenu.StartCoroutine(this.shakeMenu.searchStopWaiting());
					this.isSearch = false;
					this.myMonsterObj.SetActive(false);
				},30f,"ShakeMenu");

				//検索結果リストが表示されたら
				if (this.BTMessage.foundList.Count > 0) {
					this.ShakeTradeSearchList.SetActive(true);
					this.gameObject.SetActive(false);
					this.myMonsterObj.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// モンスター表示
		/// </summary>
		private void SetCharData(Dalledex.Model.Monster _monster){
			// The model prefab is looked up by MonsterModelId. If it is missing, the previous
			// model stays in place while the labels below are still updated.
			GameObject myCharPrefab = this.shakeMenu.assetsController.GetMonsterPrefab(_monster.MonsterModelId);

			if (myCharPrefab == null) {
				GameHelper.Error ("myCharPrefab:" + _monster.MonsterModelId + " not found");
			} else {
				if (this.myMonsterObj != null) {
					GameObject.Destroy(this.myMonsterObj);
				}
				// A new model replaces any earlier one and sits at a fixed spot, shown standing in
				// its idle sequence at 1.5 times scale with a kinematic body.
				this.myMonsterObj = NGUITools.AddChild (null, myCharPrefab);
				this.myMonsterObj.transform.localPosition = new Vector3 (-2.6f, -0.615f, 0);
				PLBtlUnit plBtlUnit = this.myMonsterObj.GetComponent<PLBtlUnit>();
				plBtlUnit.rigidbody2D.isKinematic = true;
				plBtlUnit.IsStandalone = true;
				plBtlUnit.ApplyRequestSequence (PLObjUnit.SkillIdle);
				plBtlUnit.Scale = 1.5f;
			}

			this.monsterName.GetComponent<UILabel>().text = GameData.GetLocalizedText(_monster.Name, string.Empty);
			
			// Element indexes this six-entry table, so it must be 0 to 5; any other value makes
			// the index throw.
			string[] elementStr = {
				GameData.GetLocalizedText("SH_39", string.Empty),
				GameData.GetLocalizedText("SH_40", string.Empty),
				GameData.GetLocalizedText("SH_41", string.Empty),
				GameData.GetLocalizedText("SH_42", string.Empty),
				GameData.GetLocalizedText("SH_43", string.Empty),
				GameData.GetLocalizedText("SH_44", string.Empty)
			};
			// Built as the MO_14 text, the level, a space and the element name; level 12 with
			// element 2 gives the MO_14 text, "12 ", then the SH_41 text.
			this.monsterExtra.GetComponent<UILabel>().text = GameData.GetLocalizedText("MO_14", string.Empty) + _monster.Level + " " + elementStr[_monster.Element];
			// The power-up icon is set only for SkillUpCount below 4; at 4 or more, the icon is
			// left as it was.
			if (_monster.SkillUpCount < 4) {
				this.shakeMenuData.GetComponent<ShakeMenuCommon>().MonsterIconRightSetSprite(this.iconPowerup, _monster);
			} else {
				GameHelper.Log ("SkillUpCount:" + _monster.SkillUpCount + " not Icon");
			}
			
			// Rarity 1 to 6 picks a sprite named "icon_rarity" plus the number, such as
			// "icon_rarity3". The rect is resized to that sprite's atlas size, and the position
			// captured before SetRect is written back so the icon keeps its place.
			if ( 0 < _monster.Rarity && 6 >= _monster.Rarity ) {
				string strHoldIcon = "icon_rarity" + _monster.Rarity;
				var uiStar = this.iconRareStar.GetComponent<UISprite>();
				var uiRect = this.iconRareStar.GetComponent<UIRect>();
				Vector3 pos = uiRect.transform.localPosition;
				uiStar.spriteName = strHoldIcon;
				if(uiStar.GetAtlasSprite() == null ) {
					GameHelper.Error (strHoldIcon + " not found");
				} else {
					uiRect.SetRect (0, 0, uiStar.GetAtlasSprite().width, uiStar.GetAtlasSprite().height);
					uiRect.transform.localPosition = pos;
				}
			} else {
				GameHelper.Log ("Rarity:" + _monster.Rarity + " not Icon");
			}
		}
		public void SetTradeMyCharactor (Dalledex.Model.Monster _monster) {
			this.SetCharData(_monster);
		}
		
		/// <summary>
		/// 戻る
		/// </summary>
		public void BackFromList(){
			// Called by ShakeTradeConnect.end. It resets the status text, shows the model again if
			// one exists, and returns the screen to waiting for a shake.
			this.StatusLabel.text = GameData.GetLocalizedText("SH_15", string.Empty);
			if (this.myMonsterObj != null) {
				this.myMonsterObj.SetActive(true);
			}
			this.isSearch = false;
		}
		
		/// <summary>
		/// シェイクボタン
		/// </summary>
		public void onShakeButton(){
			GameHelper.Log ("shakebutton");
			// Adds 20 to the shake count kept by SceneShakeMenu, the count its CheckShake works
			// from.
			this.shakeMenu.totalShakeNum += 20;
		}
		
		/// <summary>
		/// キャンセルボタン
		/// </summary>
		public void onBackButton(){
			// Stops the search, re-sorts the owned monsters for the shake list, returns to the
			// ShakeTrade screen and destroys the spawned model.
			this.shakeMenuData.SePlay("se_button_decide");
			this.shakeMenu.btm.SendStopSearch();
			this.isSearch = false;
			this.StatusLabel.text = GameData.GetLocalizedText("SH_15", string.Empty);
			//シェイク用に所持モンスターデータソート
			this.shakeMenuData.SortMonsters();
			this.ShakeTrade.SetActive(true);
			this.gameObject.SetActive(false);
			Destroy(this.myMonsterObj);
		}
		
		/// <summary>
		/// ホームボタン
		/// </summary>
		public void onHomeButton(){
			this.shakeMenuData.SePlay("se_button_decide");
			this.shakeMenu.btm.SendStopSearch();
			this.isSearch = false;
			// Going home is handed to ShakeTop.onHomeButton after the search has been stopped
			// here.
			ShakeTop shakeTop = this.ShakeTop.GetComponent<ShakeTop>();
			shakeTop.onHomeButton();
		}
		
		/// <summary>
		/// シェイク待機時間チェック
		/// </summary>
		public void CheckShakeWait() {
			
			// While a shake cooldown remains, the countdown is shown and the monster is hidden.
			// The monster is skipped while myMonsterObj is missing or destroyed.
			var count = Director.GameData.ShakeData.GetShakeStopRemainTime();
			// The remaining time is truncated for display, so 4.7 shows as 4.
			if (count > 0) {
				// 非表示だったらウィンドウ表示
				if (!ShakeWaitWindow.activeSelf) {
					ShakeWaitWindow.SetActive(true);
				}
				// 残りカウント表示
				NextShakeNum.GetComponent<UILabel>().text = ((int)count).ToString();
				
				if(myMonsterObj != null && myMonsterObj.activeSelf){
					myMonsterObj.SetActive(false);
				}
			} else {
				// 表示中だったら非表示
				if (ShakeWaitWindow.activeSelf) {
					ShakeWaitWindow.SetActive(false);
				}
				// 表示中後
				if(myMonsterObj != null && !myMonsterObj.activeSelf){
					myMonsterObj.SetActive(true);
				}
			}
		}
	}
}
