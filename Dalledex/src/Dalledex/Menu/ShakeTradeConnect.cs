/*
 * Drives the shake-trade connection window. Each frame, Update polls the flags and data that
 * BlueToothMessage sets. It fills the partner panel when partner data arrives and switches to the
 * invite prompt when an invite comes in. When the partner's trade monster data arrives, it loads
 * that monster through ShakeTradeConfirm and SceneShakeMenu, then hands over to the confirm
 * screen. The OK button either sends a connect request with the number from setConnectNo or, after
 * an invite, sends the player's chosen monster as a newline-joined string. Cancel and the timeout
 * held by SceneShakeMenu both go through SendBluetoothErrorMessage and then end, which stops the
 * search and returns to ShakeTradeSet.
 */
using UnityEngine;
using System.Collections;
using Dalledex.Model;
using Dalledex.Network;


namespace Dalledex.Menu {
	
	/// <summary>
	/// シェイクチェンジ接続マネージャ.
	/// </summary>
	public class ShakeTradeConnect : MonoBehaviour {
		
		[SerializeField]
		private ShakeMenuData shakeMenuData = null; /// ベース

		[SerializeField]
		private GameObject BTMassageObj; /// ブルートゥースメッセージ２

		[SerializeField]
		private GameObject ShakeTradeSetObj; /// シェイク会話前

		/// <summary>
		/// Fetched from BTMassageObj in Awake; OnEnable and Update read it every frame, so the
		/// object must carry a BlueToothMessage.
		/// </summary>
		private BlueToothMessage BTMessage;/// 接続設定
		
		[SerializeField]
		private GameObject WindowMessage; /// 接続完了確認
		
		[SerializeField]
		private GameObject FriendBase; /// トレード相手情報　設定オブジェクト
		
		[SerializeField]
		private GameObject CancelButton; /// キャンセルボタン

		[SerializeField]
		private GameObject OkButton; /// OKボタン

		[SerializeField]
		private GameObject ConfirmWindow; /// 確定ウィンドウ

		[SerializeField]
		private GameObject TradeConfirmObj; /// トレード確認モンスター選択
		
		[SerializeField]
		private GameObject SceneShakeMenuObj; /// シェイク

		
		/// 接続されたパートナー情報
		private Dalledex.Network.StartTradeResponse _startTradeResponse;
		
		/// パートナー情報がセットされているか
		private bool isPartnerSet = false;

		/// パートナーユーザID
		private int friendUserId = -1;
		
		/// iConnectナンバー
		private int iconnectNo = 0;
		
		/// シェイク
		private SceneShakeMenu shakeMenu;
		
		/// シェイクトレード開始
		private bool isInviteTrade = false;
		
		/// シェイクトレード送信
		private bool isSendTradeMonsterData = false;
		
		/// シェイクトレード開始
		private bool isStartTrade = false;
		
		/// モンスターデータ取得
		private bool isSetPartnerMonsterData = false;
		
		/// <summary>
		/// Set once loading of the partner's monster has started, so the load runs a single time
		/// per enable; OnEnable clears it.
		/// </summary>
		private bool isLoadMonsterFlg = false;
		
		/// 接続確認
		private bool isConnect = false;
		
		/// <summary>
		/// Components are cached here rather than in Start because OnEnable, which can run before
		/// Start, already uses both of them.
		/// </summary>
		void Awake(){
			this.shakeMenu = this.SceneShakeMenuObj.GetComponent<SceneShakeMenu>();
			this.BTMessage = this.BTMassageObj.GetComponent<BlueToothMessage>();
		}
		
		// Use this for initialization
		void Start () {
		}
		
		/// <summary>
		/// Clears the monster-loading flags shared with BlueToothMessage and SceneShakeMenu and
		/// restarts the connection timer, so a reopened window waits for fresh trade data instead
		/// of reusing the last exchange.
		/// </summary>
		void OnEnable (){
			GameHelper.Log("OnEnable");
			this.BTMessage.isSetTradeMonsterData = false;
			this.shakeMenu.resetConnectionTimer();
			this.shakeMenu.LoadMonsterFlg = false;
			this.shakeMenu.isPartner = false;
			isLoadMonsterFlg = false;
		}
		// Update is called once per frame
		void Update () {
			// While trade data is flagged, this block runs every frame. The first frame starts
			// loading the partner's monster. Later frames wait until SceneShakeMenu reports it
			// loaded and then leave this screen. The timer reset keeps the exchange from timing
			// out meanwhile.
			if (this.BTMessage.isSetTradeMonsterData) {
				this.shakeMenu.resetConnectionTimer();
				if (!this.isLoadMonsterFlg) {
					this.isLoadMonsterFlg = true;
					ShakeTradeConfirm shakeTradeConfirm = this.TradeConfirmObj.GetComponent<ShakeTradeConfirm>();
					shakeTradeConfirm.setPartnerMonster();
					this.shakeMenu.isPartner = true;
					this.shakeMenu.LoadMonster(shakeTradeConfirm.getPartnerMonster());
				} else if (this.shakeMenu.LoadMonsterFlg) {
					// If OK already sent the player's monster, only the screen change is left;
					// otherwise the monster is sent here first, so the partner receives it either
					// way. MoveSetTradeConfirm deactivates this object, which stops further Update
					// calls.
					if (this.isSendTradeMonsterData) {
						GameHelper.Log("MoveSetTradeConfirm");
						this.MoveSetTradeConfirm();
					} else {
						GameHelper.Log("SendTradeMonsterData");
						this.BTMessage.SendTradeMonsterData(MakeStrMonster());
						this.MoveSetTradeConfirm();
					}
				}
			}
			// isPartnerSet limits this to one pass per partner record. Entry 1 of partnerData is
			// read as the partner's user id with int.Parse, which throws if it is not an integer.
			if (!isPartnerSet && this.BTMessage.partnerData != null) { /// パートナーデータが変更した時
				this.isPartnerSet = true;
				var partnerMonsterData = this.BTMessage.partnerData;
				this.friendUserId = int.Parse(partnerMonsterData[1]);
				this.shakeMenu.setCharData(this.FriendBase, partnerMonsterData);
				GameHelper.Log("ConnectWindow SetPartnerData");
			}
			// The invite flag on BlueToothMessage is cleared here so the invite is handled once.
			// isConnect is set so that cancel or timeout now tell the partner. Clearing
			// isPartnerSet lets the partner panel be filled again on the next frame.
			if (this.BTMessage.isInviteTrade) {
				this.isConnect = true;
				this.isPartnerSet = false;
				this.BTMessage.isInviteTrade = false;
				this.isInviteTrade = true;
				this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_47", string.Empty);
				this.OkButton.SetActive(true);
			} 

			
			// Lays out the two buttons every frame from their visibility: both shown puts OK at x
			// 100 and Cancel at x -100, a single visible button is centred at x 0, and with none
			// shown nothing moves.
			if (this.OkButton.activeInHierarchy && this.CancelButton.activeInHierarchy) {
				Vector3 okPos = this.OkButton.transform.localPosition;
				okPos.x = 100;
				this.OkButton.transform.localPosition = okPos;
				Vector3 cancelPos = this.CancelButton.transform.localPosition;
				cancelPos.x = -100;
				this.CancelButton.transform.localPosition = cancelPos;
			}else if(this.OkButton.activeInHierarchy && !this.CancelButton.activeInHierarchy) {
				Vector3 okPos = this.OkButton.transform.localPosition;
				okPos.x = 0;
				this.OkButton.transform.localPosition = okPos;
			}else if(!this.OkButton.activeInHierarchy && this.CancelButton.activeInHierarchy) {
				Vector3 cancelPos = this.CancelButton.transform.localPosition;
				cancelPos.x = 0;
				this.CancelButton.transform.localPosition = cancelPos;
			}else if(!this.OkButton.activeInHierarchy && !this.CancelButton.activeInHierarchy) {
			}
			
			// Passes a limit of 30 and the name "ShakeMenu" to the shared timer; when it expires,
			// the error message goes out first and end runs afterwards.
			this.shakeMenu.checkConnectionTimeout(()=>{
				StartCoroutine(SendBluetoothErrorMessage(()=>{
					end();
				}));
			},30f,"ShakeMenu");

		}

		/// <summary>
		/// Stores the number that onOkButton sends with SendConnectRequestTrade when no invite is
		/// pending.
		/// </summary>
		public void setConnectNo(int no){
				this.iconnectNo = no;
		}

		/// <summary>
		/// Sends the timeout error code only once a connection has been requested or an invite
		/// received; before that, nothing is sent. Either way, callback runs one frame later.
		/// </summary>
		public IEnumerator SendBluetoothErrorMessage (System.Action callback)
		{
			GameHelper.Log("isConnect" + this.isConnect);
			if (this.isConnect) {
				this.BTMessage.SendErrorMessage (this.shakeMenu.timeoutErrorCode);
			}
			yield return null;
			callback ();
		}
		
		/// <summary>
		/// 文字列でモンスター作成
		/// </summary>
		private string MakeStrMonster(){
			//シリアライズがややこしいので全然別の方法を利用
			Dalledex.Model.Monster _monster = this.shakeMenuData.MySelectMonster;
			if (_monster == null) {
				GameHelper.Error ("ShakeTrade SelectMonster not found");
			}

			// Fields are joined in a fixed order of 40 values with a newline after each, including
			// the last, so splitting on newline yields 40 entries plus an empty one; booleans
			// appear as True or False.
			string strMonster 
			= _monster.Id + "\n" 
			+ _monster.MonsterId + "\n" 
			+ _monster.MonsterModelId + "\n" 
			+ _monster.Type + "\n"
			+ _monster.Name + "\n" 
			+ _monster.Tribe + "\n" 
			+ _monster.Level + "\n" 
			+ _monster.MaxLevel + "\n" 
			+ _monster.Experience + "\n"
			+ _monster.NextExperience + "\n" 
			+ _monster.NowExperienceRate + "\n" 
			+ _monster.ExperienceRate + "\n" 
			+ _monster.Hp + "\n" 
			+ _monster.HpAddition + "\n" 
			+ _monster.Attack + "\n" 
			+ _monster.AttackAddition + "\n"
			+ _monster.Defence + "\n" 
			+ _monster.DefenceAddition + "\n" 
			+ _monster.PowerUpCount + "\n" 
			+ _monster.SkillUpCount + "\n" 
			+ _monster.MaxSkillUpCount + "\n"
			+ _monster.SkillUpBonusHp + "\n"
			+ _monster.SkillUpBonusAtk + "\n"
			+ _monster.SkillUpCoin1 + "\n"
			+ _monster.SkillUpCoin2 + "\n"
			+ _monster.SkillUpCoin3 + "\n"
			+ _monster.SkillUpCoin4 + "\n"
			+ _monster.Element + "\n" 
			+ _monster.Rarity + "\n" 
			+ _monster.Cost + "\n" 
			+ _monster.Gear + "\n" 
			+ _monster.IsNew + "\n"
			+ _monster.IsFirst + "\n" 
			+ _monster.Locked + "\n" 
			+ _monster.LeaderSkillName + "\n" 
			+ _monster.LeaderSkillDescription + "\n" 
			+ _monster.TapSkillName + "\n"
			+ _monster.TapSkillDescription + "\n" 
			+ _monster.TapSkillId + "\n" 
			+ _monster.LibraryIndex + "\n";
			GameHelper.Log (strMonster);
			return strMonster;
		}

		/// <summary>
		/// Clears the per-connection flags and puts the label and both buttons back to their
		/// starting state for the next time this window opens. It then shows the confirm panel,
		/// fills its monster data, and deactivates this object last.
		/// </summary>
		public void MoveSetTradeConfirm(){
			this.isPartnerSet = false;
			this.friendUserId = -1;
			this.isInviteTrade = false;
			this.isSendTradeMonsterData = false;
			this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_25", string.Empty);
			this.OkButton.SetActive(true);
			this.CancelButton.SetActive(true);
			this.TradeConfirmObj.SetActive(true);
			this.TradeConfirmObj.GetComponent<ShakeTradeConfirm>().SetMonsterData();
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// Records the shake time on ShakeData, the object ShakeTradeSet reads its remaining wait
		/// from. It then re-enables the gem shop button disabled by ShakeTradeSet.OnEnable, stops
		/// the Bluetooth search and clears the partner data. BackFromList returns ShakeTradeSet to
		/// waiting for a shake.
		/// </summary>
		public void end(){
			Director.GameData.ShakeData.SetLastShakeTime();
			this.shakeMenu.setGemShopBtnEnabled(true);
			this.shakeMenu.btm.SendStopSearch();
			this.shakeMenu.StartCoroutine(this.shakeMenu.searchStopWaiting());
			this.BTMessage.isConnectFriend = false;
			this.BTMessage.clearPartnerData();
			this.isPartnerSet = false;
			this.friendUserId = -1;
			this.isInviteTrade = false;
			this.isSendTradeMonsterData = false;
			this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_25", string.Empty);
			this.OkButton.SetActive(true);
			this.CancelButton.SetActive(true);
			this.ShakeTradeSetObj.SetActive(true);
			ShakeTradeSet shakeTradeSet = this.ShakeTradeSetObj.GetComponent<ShakeTradeSet>();
			shakeTradeSet.BackFromList();
			this.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// キャンセルボタン
		/// </summary>
		public void onCancelButton(){
			// The error is sent only if a connection exists, and end runs one frame later through
			// the coroutine callback.
			this.shakeMenuData.SePlay("se_button_cancel");
			StartCoroutine(SendBluetoothErrorMessage(()=>{
				end();
			}));
		}

		/// <summary>
		/// OKボタン
		/// </summary>
		public void onOkButton(){
			// Two roles share this button. After an invite, the player is the answering side and
			// sends a monster now; isSendTradeMonsterData then stops Update from sending it again.
			// Otherwise, the player starts the connection with the stored number.
			this.shakeMenuData.SePlay("se_button_select");
			this.shakeMenu.resetConnectionTimer();
			GameHelper.Log("OKButton");
			if (this.isInviteTrade) {
				this.isSendTradeMonsterData = true;
				this.BTMessage.SendTradeMonsterData(MakeStrMonster());
				this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_16", string.Empty);
				this.OkButton.SetActive(false);
				this.isInviteTrade = false;
			} else {
				this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_16", string.Empty);
				this.BTMessage.SendConnectRequestTrade(this.iconnectNo);
				this.OkButton.SetActive(false);
				this.isConnect = true;
			}
		}
		

	}

}
