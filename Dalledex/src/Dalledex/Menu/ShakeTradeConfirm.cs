/*
 * Confirmation screen for a trade with a partner linked through BTMessage. OK sends a start-trade
 * connect message. Update then polls the BTMessage flags and this class's own flags each frame: a
 * received connect runs the server startTrade request, a successful result is reported to the
 * partner, and once both sides have reported success endTrade is requested. A successful endTrade
 * shows a completion dialog, and its OK passes the partner's monster to the reveal screen.
 * RequestHelper callbacks only store the response and set a loaded flag; the coroutines wait on
 * those flags, and Update acts on the stored results. DataInit resets every flag and destroys the
 * displayed models, and EndThis uses it to hand control back to ShakeTradeSet.
 */
using Dalledex.Engine;
using Dalledex.Network;
using Dalledex.Model;
using System;
using System.Collections;
using UnityEngine;

namespace Dalledex.Menu
{
		
	/// <summary>
	/// The two listener interfaces are how RequestHelper reports back: onStartTrade or
	/// onStartTradeFailed, then onEndTrade or onEndTradeFailed.
	/// </summary>
	public class ShakeTradeConfirm : SceneDalledexBase, StartTradeListener.IEventListener, EndTradeListener.IEventListener
	{
		[SerializeField] SceneShakeMenu shakeMenu;			// Fix: 共通処理
		[SerializeField] ShakeMenuData shakeMenuData;		// Fix: モンスター情報
		[SerializeField] BlueToothMessage BTMessage;			// Fix: BTメッセージ
		[SerializeField] GameObject ShakeTop;
		/// <summary>
		/// Created by SetMonsterData and destroyed by DataInit, so each display builds a fresh
		/// model.
		/// </summary>
		GameObject myMonsterObj;			// 自分のモンスター
		GameObject ptMonsterObj;			// Fix: 相手のモンスター
		
		// Fix: モンスターのレイアウトサイズ
		[SerializeField] private GameObject myMonsterName = null;			// 自分のモンスター
		[SerializeField] private GameObject myMonsterExtra = null;
		[SerializeField] private GameObject myIconRareStar = null;			// レアリティアイコン
		[SerializeField] private GameObject myIconPowerup = null;
		[SerializeField] private GameObject partnerName = null;				// 相手の名前
		[SerializeField] private GameObject ptMonsterName = null;			// Fix: 相手のモンスター名
		[SerializeField] private GameObject ptMonsterExtra = null;
		[SerializeField] private GameObject ptIconRareStar = null;			// Fix: 相手のレアリティアイコン
		[SerializeField] private GameObject ptIconPowerup = null;
		[SerializeField] private GameObject OkButton;
		
		[SerializeField] GameObject ShakeGachaDirectObj;
		[SerializeField] ShakeRenrarexDirectCreate shakeGachaDirectCreate;
		
		[SerializeField] private GameObject ShakeTradeSetObj;
		
		//ダイアログを表示するオブジェクト
		[SerializeField]
		private GameObject DialogBaseObj = null;

		[SerializeField]
		private GameObject BackButton = null;
		[SerializeField]
		private GameObject HomeButton = null;

		[SerializeField]
		private GameObject _goDialog = null;
		[SerializeField]
		private GameObject _goDialogBase = null;
		
		/// <summary>
		/// Set when StartTrade begins and cleared by DataInit, so StartTradeStart runs at most once
		/// for each trade.
		/// </summary>
		private bool isStartTrade = false;					// Fix: StartTradeの時はこのメソッドのみ処理を行う
		/// <summary>
		/// Set by both the success and the failure callback, so it means "reply received" and ends
		/// the coroutine's wait either way.
		/// </summary>
		private bool startTradeLoaded;						// Fix: startTradeが正常に終了したか
		private bool endTradeLoaded;						// Fix: endTradeが正常に終了したか
		
		/// <summary>
		/// One instance is reused across trades; setPartnerMonster overwrites its fields, and
		/// OnYesClick adds this same object to the gacha list.
		/// </summary>
		private Dalledex.Model.Monster ptMons = new Dalledex.Model.Monster();
		
		/// startTrade完了フラグ
		private bool isStartTradeNow = false;
		/// startTradeの結果
		private StartTradeResponse startTradeResponse = null;
		/// endTrade完了フラグ
		private bool isEndTradeNow = false;
		/// endTradeの結果
		private EndTradeResponse endTradeResponse = null;
		
		//何かしら（自分）からのトレード成功報告があったか。
		private bool isStartTradeSuccessMyself = false;
		//相手からのトレード成功報告があったか。
		private bool isStartTradeSuccessPartner = false;

		/// startTradeDataを入れ替えておく
		private string startTradePtData = null;
		
		/// <summary>
		/// Set once the completion dialog is shown; after that the timeout check stops and further
		/// endTrade results go to EndThis.
		/// </summary>
		private bool endWarningDisp = false;
		
		/// <summary>
		/// Set by the timeout callback so the timeout fires only once until DataInit clears it.
		/// </summary>
		private bool isTimeup = false;
		/// <summary>
		/// Set by onOkButton; while it is true, Update watches for the partner's connect and checks
		/// the timeout.
		/// </summary>
		private bool isSendTradeConnect = false;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
		}
		protected void OnEnable()
		{
			// Restarts the connection timer so time spent before this screen opened does not count
			// toward the timeout.
			shakeMenu.resetConnectionTimer();
			BackButton.SetActive(true);
			HomeButton.SetActive(true);
		}
		
		protected override void Update()
		{
			base.Update();
		
			//これはトレードのタイムアウトの判定。
			if(isSendTradeConnect)
			{
				// This message flag is not cleared here, so StartTradeStart is called every frame
				// while it is set; the isStartTrade guard makes only the first call act.
				if(BTMessage.isRecvStartTradeConnect)
				{
					StartTradeStart();
				}
				// The timeout is checked only while waiting: not after it has fired, not while an
				// endTrade result is pending, and not once the dialog is up.
				if(!isTimeup && !isEndTradeNow && !endWarningDisp)
				{
					shakeMenu.checkConnectionTimeout( () => 
					{
						shakeMenu.btm.SendStopSearch();				// Fix: [追加]検索終了
						isTimeup = true;
						myMonsterObj.SetActive(false);			// モンスター切れ目表示しないように
						ptMonsterObj.SetActive(false);
					}, 30, "ShakeMenu");
				}
			}
			//これは、トレードをスタートしたかどうかの判定。
			if(isStartTradeNow)
			{
				GameHelper.Log("StartTradeResultCheck");
				// Cleared first so each startTrade result is handled in a single frame.
				isStartTradeNow = false;
				if(startTradeResponse != null)
				{
					// Success is sent to the partner only once per trade, and the timer restarts
					// so the wait for the partner starts fresh.
					if(!isStartTradeSuccessMyself)
					{
						isStartTradeSuccessMyself = true;
						GameHelper.Log("StartTradeMyself Ok");
						BTMessage.SendStartTradeSuccess(startTradeResponse.UserTradeId);
						shakeMenu.resetConnectionTimer();
					}
					// The second success report starts endTrade. If the partner's report came
					// first, this branch starts it when our own result arrives; otherwise the
					// partner branch below does.
					if(isStartTradeSuccessPartner)
					{
						GameHelper.Log("StartTradeMyself & Partner Ok");
						// ここからEndTrade
						EndTradeStart();
					}
				}else{
				}
			}
			
			if(isEndTradeNow)
			{
				isEndTradeNow = false;
				// A stored response with no dialog yet completes the trade. Anything else, such as
				// a null response after a failed request, falls back to EndThis.
				if(endTradeResponse != null && !endWarningDisp)
				{
					GameHelper.Log("---EndTradeResponse---");
					// シェイクトレード情報を保存
					shakeTradeCompleted();
				}else{
					GameHelper.Log("EndTrade Faild");
					
					EndThis();
				}
			}
			
			
			//相手からのトレード成功報告
			if(BTMessage.isRecvStartTradeSuccess)
			{
				// Cleared so each partner report is handled once.
				BTMessage.isRecvStartTradeSuccess = false;
				isStartTradeSuccessPartner = true;
				// Element 1 of the partner's data is kept; in this class it is only written to the
				// log.
				startTradePtData = BTMessage.startTradeData[1];
				GameHelper.Log("StartTrade Partner Ok:"+startTradePtData);
				if(isStartTradeSuccessMyself)
				{
					GameHelper.Log("StartTrade Partner  & MySelf Ok");
					//StartTrade成功のお知らせを受けて、かつ自分から何もしていなければEndTradeの処理に迷い込む。
					// ここから、EndTrade
					EndTradeStart();
				}
			}
		}
		
		public void onOkButton() 
		{
			shakeMenuData.SePlay("se_button_select");		// Fix: SE再生
			// The OK, back and home buttons stay hidden for the whole exchange. DataInit shows OK
			// again, and OnEnable shows back and home.
			OkButton.SetActive(false);
			BackButton.SetActive(false);
			HomeButton.SetActive(false);
			
			// Set before sending so Update begins watching for the reply and the timeout from this
			// frame on.
			isSendTradeConnect = true;
			BTMessage.SendStartTradeConnect();
		}
		
		/// <summary>
		/// 処理前の状態に戻す
		/// </summary>
		void DataInit()
		{
			// Puts the screen back as it was before the trade: search stopped, trade state cleared
			// and monster models destroyed; the server-loaded flags are cleared as well.
			shakeMenu.setGemShopBtnEnabled(true);		// Fix: フリースロットマシンを使用しても出ない
			
			shakeMenu.btm.SendStopSearch();				// Fix: [追加]検索終了
			startTradeResponse = null;
			endTradeResponse = null;
			isStartTradeNow = false;
			isEndTradeNow = false;
			isStartTradeSuccessMyself = false;
			isStartTradeSuccessPartner = false;
			isStartTrade = false;
			startTradeLoaded = false;
			endTradeLoaded = false;
			endWarningDisp = false;
			isTimeup = false;
			isSendTradeConnect = false;
			// Destroying the models makes the next SetMonsterData build them again from the
			// current data.
			Destroy(myMonsterObj);						// 正しいモンスターが表示されるように
			Destroy(ptMonsterObj);
			OkButton.SetActive(true);
		}
		void EndThis()
		{
			DataInit();
			
			// EndThis records the last shake time on every exit path through it, including the
			// back button.
			Director.GameData.ShakeData.SetLastShakeTime();    // 最終トレード時間を保存
			
			ShakeTradeSetObj.SetActive(true);
			ShakeTradeSet tSet = ShakeTradeSetObj.GetComponent<ShakeTradeSet>();
			// The panel is activated before BackFromList is called on it.
			tSet.BackFromList();
			
			this.gameObject.SetActive(false);
		}
		
		public void onBackButton()
		{
			shakeMenuData.SePlay("se_button_decide");		// Fix: SE再生
			EndThis();
		}
		
		public void onHomeButton()
		{
			shakeMenuData.SePlay("se_button_decide");		// Fix: SE再生
			DataInit();
			ShakeTop tSet = this.ShakeTop.GetComponent<ShakeTop>();
			tSet.onHomeButton();
		}
		
		/// <summary>
		/// 処理：StartTrade
		/// </summary>
		private void StartTradeStart()
		{
			// Repeated calls from Update are ignored until DataInit clears the flag.
			if (isStartTrade) return;								// 処理中は何もしない
			
			shakeMenu.resetConnectionTimer();   // 通信時間を更新
			LoadingActivate(0f, true);							// [NOTE]背景色を変更しない
			
			shakeMenu.SetErrorCode(ErrorCode.Error_None);
			
			// ServerLoaded stays false while the request is pending and becomes true only when the
			// coroutine ends with no error.
			shakeMenu.ServerLoaded = false;
			shakeMenu.ServerErrorCheck = true;
			
			StartCoroutine(CoroutineStartTrade_((ErrorCode r) =>
			{
				if (r == ErrorCode.Error_None)
				{
					GameHelper.Log("StartTrade Success");
				}
				else
				{
					GameHelper.Log("StartTrade Error");
					// The partner is sent the error code before this side closes the screen and
					// shows its own error dialog.
					BTMessage.SendErrorMessage((int)r);
					EndThis();		// Bモードを終了
					
					shakeMenu.SetErrorCode(r);					// Fix: [追記]エラーコードを/取得
					shakeMenu.SetErrorCodeDialog();				// Fix: [追記]エラーダイアログ/措置
					LoadingDeactivate();						// メニューに戻る
				}
			}));
			
		}
		
		private IEnumerator CoroutineStartTrade_(Action<ErrorCode> callback)
		{
			GameHelper.Log("StartTrade Start");
			// StartCoroutine runs this body up to its first yield at once, so the guard flag is
			// already set when StartTradeStart returns.
			isStartTrade = true;		// 処理中フラグON
			isStartTradeNow = false;
			startTradeResponse = null;
			shakeMenu.SetErrorCodeCrear();	// [NOTE]エラー情報をクリア
			
			//----------------------
			GameHelper.Log("MonsterId:"+shakeMenuData.MySelectMonster.Id + " ptUserId:" + BTMessage.partnerData[1]);
			// Element 1 of the partner data is sent as the partner user id, together with the id
			// of the monster we offer.
			RequestHelper.startTrade(this, shakeMenuData.MySelectMonster.Id, BTMessage.partnerData[1]);
			
			// Waits, with the given predicate, while no startTrade reply has arrived.
			yield return StartCoroutine(CoroutineTimeOut(() => !startTradeLoaded));
			
			GameHelper.Log("StartTrade End");
			// Set whether the request succeeded or not; Update tells the two apart by checking
			// whether startTradeResponse is null.
			isStartTradeNow = true;
			// _serverError is filled through SetServerError by onStartTradeFailed.
			if (_serverError == ErrorCode.Error_None)
			{
				shakeMenu.ServerLoaded = true;
			}
			callback (_serverError);
		}

		public void onStartTrade (StartTradeResponse response)
		{
			startTradeLoaded = true;
			startTradeResponse = response;
			GameHelper.Log("StartTrade Success UserTradeId:"+response.UserTradeId);
		}
		
		public void onStartTradeFailed (int errorCode)
		{
			startTradeLoaded = true;
			SetServerError((ErrorCode)errorCode);
			GameHelper.Log("StartTrade Failed:" + errorCode);
		}

		private void EndTradeStart()
		{
			shakeMenu.resetConnectionTimer();   // 通信時間を更新
			LoadingActivate(0f, true);							// [NOTE]背景色を変更しない
			
			shakeMenu.SetErrorCode(ErrorCode.Error_None);
			
			shakeMenu.ServerLoaded = false;
			shakeMenu.ServerErrorCheck = true;
			
			StartCoroutine(CoroutineEndTrade_((ErrorCode r) =>
			{
				if (r == ErrorCode.Error_None)
				{
					GameHelper.Log("EndTrade Success");
				}
				else
				{
					GameHelper.Log("EndTrade Error");
					BTMessage.SendErrorMessage((int)r);
					EndThis();		// Bモードを終了
					
					shakeMenu.SetErrorCode(r);					// Fix: [追記]エラーコードを/取得
					shakeMenu.SetErrorCodeDialog();				// Fix: [追記]エラーダイアログ/措置
					LoadingDeactivate();						// メニューに戻る
				}
			}));
		}
		
		private IEnumerator CoroutineEndTrade_(Action<ErrorCode> callback)
		{
			GameHelper.Log("EndTrade Start");
			// Clears any earlier result so Update cannot act on it again.
			isEndTradeNow = false;
			endTradeResponse = null;
			shakeMenu.SetErrorCodeCrear();	// [NOTE]エラー情報をクリア
			
			//----------------------
			GameHelper.Log("TradeId:"+startTradePtData + " ptUserId:" + BTMessage.partnerData[1]);
			// Needs our own startTrade response. Both callers run only after
			// isStartTradeSuccessMyself, which is set only when that response is non-null.
			RequestHelper.endTrade(this, startTradeResponse.UserTradeId, BTMessage.partnerData[1]);
			
			yield return StartCoroutine(CoroutineTimeOut(() => !endTradeLoaded));
			
			isEndTradeNow = true;
			if (_serverError == ErrorCode.Error_None)
			{
				shakeMenu.ServerLoaded = true;
			}
			callback (_serverError);
		}
		public void onEndTrade (EndTradeResponse response)
		{
			endTradeLoaded = true;
			endTradeResponse = response;
			GameHelper.Log("EndTrade Success");
		}
		
		public void onEndTradeFailed (int errorCode)
		{
			endTradeLoaded = true;
			SetServerError((ErrorCode)errorCode);
			GameHelper.Log("EndTrade Failed:" + errorCode);
		}
		
		/// <summary>
		/// Shows both monsters side by side. The partner half reads ptMons, so setPartnerMonster
		/// must have run first for the current partner's data to appear.
		/// </summary>
		public void SetMonsterData()
		{
			// 自分のモンスター情報を取得
			Dalledex.Model.Monster mySelectMonster = shakeMenuData.MySelectMonster;
			
			// 自分のモンスター画像
			GameObject tMonsterObj = shakeMenu.assetsController.GetMonsterPrefab(mySelectMonster.MonsterModelId);
			if(tMonsterObj == null)
			{
				GameHelper.Error ("MonsterPrefab:"+mySelectMonster.MonsterModelId+" not found");
			}
			else
			{
				if (myMonsterObj != null) Destroy (myMonsterObj);
				// The model has no parent, so the local position set next acts as its world
				// position.
				myMonsterObj = NGUITools.AddChild(null, tMonsterObj);
				myMonsterObj.transform.localPosition = new Vector3(-2.6F, -0.415F, 0F);	// ShakeTradeling.unity参照
				
				PLBtlUnit _btlUnit = myMonsterObj.GetComponent<PLBtlUnit>();
				// Making the body kinematic keeps physics from letting the idle model fall.
				_btlUnit.GetComponent<Rigidbody2D>().isKinematic = true;	// 重力待機
				_btlUnit.IsStandalone = true;
				_btlUnit.ApplyRequestSequence(PLBtlUnit.SkillIdle);
				_btlUnit.Scale = 1.5f;
			}

			// 自分のモンスター名
			myMonsterName.GetComponent<UILabel>().text = GameData.GetLocalizedText(mySelectMonster.Name);
			// 自分のモンスター属性
			string[] tempEList = 
			{
				GameData.GetLocalizedText("SH_39"),
				GameData.GetLocalizedText("SH_40"),
				GameData.GetLocalizedText("SH_41"),
				GameData.GetLocalizedText("SH_42"),
				GameData.GetLocalizedText("SH_43"),
				GameData.GetLocalizedText("SH_44")
			};
			// The text is the "MO_14" label, the level, a space and the element name. For example,
			// element 2 picks the third entry, "SH_41".
			myMonsterExtra.GetComponent<UILabel>().text = GameData.GetLocalizedText("MO_14")+mySelectMonster.Level+" "+GetElementText(tempEList, mySelectMonster.Element);
			// A skill-up count of 4 or more gets no power-up icon; counts below 4 are drawn by
			// MonsterIconRightSetSprite.
			if (mySelectMonster.SkillUpCount >= 4)
			{
				GameHelper.Log ("SkillUpCount:"+mySelectMonster.SkillUpCount + " not Icon");
			}
			else
			{
				shakeMenuData.GetComponent<ShakeMenuCommon>().MonsterIconRightSetSprite(myIconPowerup,mySelectMonster);
			}
			
			// 自分のモンスターのレアリティ
			long rarity = mySelectMonster.Rarity;
			// Rarities 1 to 6 map to "icon_rarity1" through "icon_rarity6", so rarity 3 uses
			// "icon_rarity3"; any other value shows no icon change.
			if(rarity > 0 && rarity <= 6)
			{
				string spriteName = "icon_rarity"+rarity;
				UISprite tempSp = myIconRareStar.GetComponent<UISprite>();
				UIRect tempRect = myIconRareStar.GetComponent<UIRect>();
				// The position is saved and put back after SetRect, so resizing to the atlas
				// sprite's pixel size leaves the icon where it was.
				Vector3 tempLocaPos = tempRect.transform.localPosition;
				tempSp.spriteName = spriteName;
				if(tempSp.GetAtlasSprite() == null)
				{
					GameHelper.Error (spriteName+" not found");
				}
				else
				{
					tempRect.SetRect(0f, 0f, tempSp.GetAtlasSprite().width, tempSp.GetAtlasSprite().height);
					tempRect.transform.localPosition = tempLocaPos;
				}
			}
			else
			{
				GameHelper.Log ("Rarity:"+rarity+" not Icon");
			}
			// 通信相手の名前
			partnerName.GetComponent<UILabel>().text = BTMessage.partnerData[4];
			
			// ptMonsterのPrefabを取得
			GameObject rMonsterObj = shakeMenu.assetsController.GetMonsterPrefab(ptMons.MonsterModelId);
			if(rMonsterObj == null)
			{
				GameHelper.Error ("MonsterPrefab:"+ptMons.MonsterModelId+" not found");
			}
			else
			{
				if (ptMonsterObj != null) Destroy (ptMonsterObj);
				ptMonsterObj = NGUITools.AddChild(null , rMonsterObj);
				ptMonsterObj.transform.localPosition = new Vector3(1.5F, -0.415F, 0F);	// ShakeTradeling.unity参照
				
				PLBtlUnit _s_btlUnit = ptMonsterObj.GetComponent<PLBtlUnit>();
				_s_btlUnit.GetComponent<Rigidbody2D>().isKinematic = true;	// 重力待機
				_s_btlUnit.IsStandalone = true;
				_s_btlUnit.ApplyRequestSequence(PLBtlUnit.SkillIdle);
				_s_btlUnit.Scale = 1.5f;
			}
			
			// 相手の名前
			ptMonsterName.GetComponent<UILabel>().text = GameData.GetLocalizedText(ptMons.Name);	// 名前(英語はカナ読みがない)
			// 相手の属性
			ptMonsterExtra.GetComponent<UILabel>().text = GameData.GetLocalizedText("MO_14")+ptMons.Level+" "+GetElementText(tempEList, ptMons.Element);
			if (ptMons.SkillUpCount >= 4)
			{
				GameHelper.Log ("SkillUpCount:"+ptMons.SkillUpCount + " not Icon");
			}
			else
			{
				shakeMenuData.GetComponent<ShakeMenuCommon>().MonsterIconRightSetSprite(ptIconPowerup,ptMons);
			}
			
			// 相手のモンスターのレアリティ
			rarity = ptMons.Rarity;
			if(rarity > 0 && rarity <= 6)
			{
				string spriteName = "icon_rarity"+rarity;
				UISprite tempSp = ptIconRareStar.GetComponent<UISprite>();
				UIRect tempRect = ptIconRareStar.GetComponent<UIRect>();
				Vector3 tempLocaPos = tempRect.transform.localPosition;
				tempSp.spriteName = spriteName;
				if(tempSp.GetAtlasSprite() == null)
				{
					GameHelper.Error (spriteName+" not found");
				}
				else
				{
					tempRect.SetRect(0f, 0f, tempSp.GetAtlasSprite().width, tempSp.GetAtlasSprite().height);
					tempRect.transform.localPosition = tempLocaPos;
				}
			}
			else
			{
				GameHelper.Log ("Rarity:"+rarity+" not Icon");
			}
		}
		
		//属性の表示名を返す
		private static string GetElementText(string[] list, long element)
		{
			// Out-of-range elements give an empty string; with six names, element 6 or -1 shows no
			// element text.
			if (element < 0 || element >= list.Length)
			{
				GameHelper.Log ("Element:"+element+" not Text");
				return "";
			}
			return list[element];
		}
		
		//相手のキャラクターを返す
		public Dalledex.Model.Monster getPartnerMonster()
		{
			return ptMons;
		}
		
		//モンスターのデータを作成する
		public void setPartnerMonster()
		{
			string[] s = BTMessage.tradeMonsterData;
			// The reads below use ++i starting from 0, so s[0] is skipped and 40 fields come from
			// s[1] to s[40]; that needs a length of at least 41.
			if (s == null || s.Length < 41)
			{
				GameHelper.Error ("TradeMonsterData length invalid");
				return;
			}
			int i = 0;
			
			ptMons.Id = s[++i];
			ptMons.MonsterId = s[++i];
			ptMons.MonsterModelId = s[++i];
			// A malformed field makes Enum.Parse or one of the Parse calls throw, leaving ptMons
			// with only the fields before it updated.
			ptMons.Type = (gv.MonsterType)Enum.Parse(typeof(gv.MonsterType), s[++i]);
			ptMons.Name = s[++i];
			ptMons.Tribe = int.Parse(s[++i]);
			ptMons.Level = int.Parse(s[++i]);
			ptMons.MaxLevel = long.Parse(s[++i]);
			ptMons.Experience = long.Parse(s[++i]);
			ptMons.NextExperience = long.Parse(s[++i]);
			ptMons.NowExperienceRate = long.Parse(s[++i]);
			ptMons.ExperienceRate = long.Parse(s[++i]);
			ptMons.Hp = long.Parse(s[++i]);
			ptMons.HpAddition = long.Parse(s[++i]);
			ptMons.Attack = long.Parse(s[++i]);
			ptMons.AttackAddition = long.Parse(s[++i]);
			ptMons.Defence = long.Parse(s[++i]);
			ptMons.DefenceAddition = long.Parse(s[++i]);
			ptMons.PowerUpCount = long.Parse(s[++i]);
			ptMons.SkillUpCount = long.Parse(s[++i]);
			ptMons.MaxSkillUpCount = long.Parse(s[++i]);
			ptMons.SkillUpBonusHp = long.Parse(s[++i]);
			ptMons.SkillUpBonusAtk = long.Parse(s[++i]);
			ptMons.SkillUpCoin1 = long.Parse(s[++i]);
			ptMons.SkillUpCoin2 = long.Parse(s[++i]);
			ptMons.SkillUpCoin3 = long.Parse(s[++i]);
			ptMons.SkillUpCoin4 = long.Parse(s[++i]);
			ptMons.Element = long.Parse(s[++i]);
			ptMons.Rarity = long.Parse(s[++i]);
			ptMons.Cost = long.Parse(s[++i]);
			ptMons.Gear = long.Parse(s[++i]);
			// bool.Parse accepts "True" or "False" in any letter case.
			ptMons.IsNew = bool.Parse(s[++i]);
			ptMons.IsFirst = bool.Parse(s[++i]);
			ptMons.Locked = bool.Parse(s[++i]);
			ptMons.LeaderSkillName = s[++i];
			ptMons.LeaderSkillDescription = s[++i];
			ptMons.TapSkillName = s[++i];
			ptMons.TapSkillDescription = s[++i];
			ptMons.TapSkillId = s[++i];
			ptMons.LibraryIndex = long.Parse(s[++i]);
		}
		
		public void OnYesClick()
		{
			// DataInit runs first, then the gacha list is replaced with just the partner's
			// monster, and isTrade is set before the reveal screen takes over.
			DataInit ();
			shakeMenuData.GachaGetMonsters.Clear();
			shakeMenuData.GachaGetMonsters.Add(ptMons);
			ShakeGachaDirectObj.SetActive(true);
			shakeGachaDirectCreate.SetNextWait();
			shakeMenu.isTrade = true;
			
			this.gameObject.SetActive(false);
		}

		//トレードが完了した場合のダイアログを表示する
		private void shakeTradeCompleted()
		{
			// Search is stopped and endWarningDisp is set before the dialog appears, so Update
			// neither times out nor completes the trade again.
			Director.GameData.ShakeData.SetLastShakeTime();		// 最終シェイク時間を保存

			BTMessage.SendStopSearch();							// Fix: [追加]検索終了
			endWarningDisp = true;								// 終了しましたダイアログを作成
			shakeMenu.monsterListReload();
			shakeMenu.resetConnectionTimer();   // 通信時間を更新
			
			// ダイアログを表示
			GameObject obj = Instantiate(_goDialog) as GameObject;		// ダイアログを作成
			// The dialog and its base are both children of this object. The base is given the
			// dialog as DispBase, and each is told which object to destroy.
			obj.transform.parent = gameObject.transform;
			ShakeTradeDialogCommon dialog = obj.GetComponent<ShakeTradeDialogCommon>();
			dialog.DestroyObj = obj;
			dialog.Title = GameData.GetLocalizedText("SH_45");	// トレード完了しました
			dialog.Text = GameData.GetLocalizedText("SH_46");	// 一週間後までフレンドに追加できません
			// Pressing OK in the dialog runs OnYesClick.
			dialog.Callback = OnYesClick;	// 「OK」押下時の処理
			
			// ベースを表示
			GameObject parentObj = NGUITools.AddChild(gameObject, _goDialogBase);
			ShakeTradeDialogBase _base = parentObj.GetComponent<ShakeTradeDialogBase>();
			_base.DestroyObj = parentObj;
			_base.DispBase = obj;
		}
	}
	
}	// Menu
