/*
 * Drives the gem shop's server traffic and Google Play purchase recovery as state functions pushed
 * onto the inherited State stack. Each public On... entry point resets the load flags, clears the
 * stack and pushes one state. That state starts a coroutine, which sends a RequestHelper call and
 * waits until a listener callback sets _shopLoaded. The coroutine's delegate then moves the state
 * to done or to an error branch. Error branches show a NGUI dialog under the first UIRoot found,
 * wait for the player to close it, and then retry, halt behind the mask or finish, depending on
 * GetErrorDealing.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using Dalledex.Model;
using Dalledex.Network;
using UnityEngine;
using Dalledex.UI;

public class GemShopLoad : SceneDalledexBase, BuyGemListener.IEventListener, GetDeveloperPayloadListener.IEventListener, Dalledex.Network.DB.IGetShopLineupListListener {
	[SerializeField]
	private GameObject _warningShopError = null;
	[SerializeField]
	private GameObject _warningWayGemBuy = null;

	/// <summary>
	/// Starts true and Awake sets it true again; each entry point clears it, and a coroutine sets
	/// it back only when the server reports no error.
	/// </summary>
	private bool _serverLoaded = true;
	/// <summary>
	/// Completion flag shared with the server callbacks: cleared before a request, set by every
	/// success and failure callback, and polled by the coroutines.
	/// </summary>
	private bool _shopLoaded = false;
	private bool _gemBuyNow = false;

	private List<ShopLineup> _shopLineupList = new List<ShopLineup>();
	/// <summary>
	/// Lineup entry whose ProductId matches ProductId, chosen in CoroutineServerBuyGem; onBuyGem
	/// reads its GiftCount for the success dialog.
	/// </summary>
	private ShopLineup _shopBuyData = null;

	private string _productId;

	/// <summary>
	/// Purchase proof sent with buyGem only when PurchaseInfo and Signature are both non-null; all
	/// three are reset to empty after a successful save.
	/// </summary>
	private string _receipt;
	private string _purchaseInfo;
	private string _signature;

	/// <summary>
	/// Instance of _maskLayer made once by CreateMask; SetMask toggles this clone, while Reboot
	/// errors activate _maskLayer itself.
	/// </summary>
	GameObject _maskClone = null;
	public GameObject _maskLayer;  // Inspectorで設定する。

	/// <summary>
	/// 0 means the lineup may still need fetching before buying, and 1 means the lineup is ready;
	/// OnServerBuyGem resets it to 0.
	/// </summary>
	private int _loadStep = 0;
	/// <summary>
	/// Restore uses its own step counter instead of State.Phase, so a buy state pushed on top can
	/// use State.Phase without disturbing it.
	/// </summary>
	private int _restoreStep = 0;
	private bool _shopRestoreNow = false;
	/// <summary>
	/// True while a restored purchase waits to be saved on the server; it also stops OnServerBuyGem
	/// from clearing the state stack.
	/// </summary>
	private bool _shopSaveTransaction = false;
	private GameObject _shopCommonObj = null;

	private string _google_key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public bool ServerLoaded {
		get { return _serverLoaded; }
		set { _serverLoaded = value; }
	}
	public bool GemBuyNow {
		get { return _gemBuyNow; }
		set { _gemBuyNow = value; }
	}

	public bool ShopRestoreNow {
		get { return _shopRestoreNow; }
		set { _shopRestoreNow = value; }
	}
	public bool ShopSaveTransaction {
		get { return _shopSaveTransaction; }
		set { _shopSaveTransaction = value; }
	}

	public List<ShopLineup> ShopLineupList {
		get { return _shopLineupList; }
		set { _shopLineupList = value; }
	}

	public ShopLineup ShopBuyData {
		get { return _shopBuyData; }
		set { _shopBuyData = value; }
	}

	public string ProductId {
		get { return _productId; }
		set { _productId = value; }
	}

	public string Receipt {
		get { return _receipt;}
		set { _receipt = value;}
	}

	public string PurchaseInfo {
		get { return _purchaseInfo;}
		set { _purchaseInfo = value;}
	}

	public string Signature {
		get { return _signature;}
		set { _signature = value;}
	}

	public GameObject ShopCommonObj {
		get { return _shopCommonObj; }
		set { _shopCommonObj = value; }
	}

	protected override void Awake() {
		this._serverLoaded = true;
	}
	protected override void Start() {
	}
	/// <summary>
	/// Tries to build the mask every frame until a UIRoot exists, before the base class runs its
	/// update.
	/// </summary>
	protected override void Update() {
		CreateMask();
		base.Update();
	}

	/// <summary>
	/// Does nothing until CreateMask has made the clone.
	/// </summary>
	public void SetMask(bool disp) {
		if(_maskClone != null) {	
			_maskClone.SetActive(disp);
		}
	}

	//*************************************
	// ダイアログ
	//*************************************
	public void WarningShopErrorDialogDisp(string id) {
		// Uses the first GameObject carrying a UIRoot as the parent; without one, no dialog
		// appears and _dialog keeps its old value.
		GameObject root = null;
		foreach (GameObject rootObj in GameObject.FindObjectsOfType(typeof(GameObject))) {
			if (rootObj.GetComponent<UIRoot>() != null){
				root = rootObj;
				break;
			}
		}

		if(root == null) return;
				
		GameObject obj = NGUITools.AddChild(root, _warningShopError);
		// Keeps the dialog so GetDialogEnd can tell when the player has answered it.
		this._dialog = obj.transform.FindChild("Dialog").GetComponent<DialogCommon>();

		// In the Battle scene the dialog is shrunk to 0.01 on x and y; elsewhere it keeps unit
		// scale.
		if (Director.ThisScene == "Battle") {
			obj.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		} else {
			obj.transform.localScale = Vector3.one;
		}

		WarningBtnShopError script = obj.GetComponent<WarningBtnShopError>();
		script.OpenDialog(id);
	}

	/// <summary>
	/// Same as the one-argument overload, but passes a message; onBuyGem uses it to show the gift
	/// count.
	/// </summary>
	public void WarningShopErrorDialogDisp(string id, string message) {
		GameObject root = null;
		foreach (GameObject rootObj in GameObject.FindObjectsOfType(typeof(GameObject))) {
			if (rootObj.GetComponent<UIRoot>() != null){
				root = rootObj;
				break;
			}
		}

		if(root == null) return;
				
		GameObject obj = NGUITools.AddChild(root, _warningShopError);
		this._dialog = obj.transform.FindChild("Dialog").GetComponent<DialogCommon>();

		if (Director.ThisScene == "Battle") {
			obj.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		} else {
			obj.transform.localScale = Vector3.one;
		}

		WarningBtnShopError script = obj.GetComponent<WarningBtnShopError>();
		script.OpenDialog(id, message);
	}

	/// <summary>
	/// This dialog is not stored in _dialog, so GetDialogEnd does not wait for it.
	/// </summary>
	public void WarningWayGemBuyDisp() {
		GameObject root = null;
		foreach (GameObject rootObj in GameObject.FindObjectsOfType(typeof(GameObject))) {
			if (rootObj.GetComponent<UIRoot>() != null){
				root = rootObj;
				break;
			}
		}

		if(root == null) return;
				
		GameObject obj = NGUITools.AddChild(root, _warningWayGemBuy);

		if (Director.ThisScene == "Battle") {
			obj.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		} else {
			obj.transform.localScale = Vector3.one;
		}

		WarningBtnWayGemBuy script = obj.GetComponent<WarningBtnWayGemBuy>();
		script.OpenDialog();
	}

	/// <summary>
	/// True when no dialog is tracked or the tracked dialog has a result other than None.
	/// </summary>
	public bool GetDialogEnd() {
		if(this._dialog == null) return true;
		if (this._dialog.Result != DialogCommon.Results.None) return true;
		return false;
	}

	//*************************************
	// サーバー処理
	//*************************************
	public void SetWarningShopErrorDialog(ErrorCode error) {
		// Reuses an open dialog if there is one, otherwise creates it. The error is recorded
		// before StateConnectionError is pushed, so that state sees _lastServerError.
		GameObject root = null;
		if (this._dialog == null) {
			foreach (GameObject rootObj in GameObject.FindObjectsOfType(typeof(GameObject))) {
				if (rootObj.GetComponent<UIRoot>() != null){
					root = rootObj;
					break;
				}
			}

			if(root == null) return;

			GameObject errorDialogObj = NGUITools.AddChild(root, _warningShopError);
			if (Director.ThisScene == "Battle") {
				errorDialogObj.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
			} else {
				errorDialogObj.transform.localScale = Vector3.one;
			}

			this._dialog = errorDialogObj.transform.FindChild("Dialog").GetComponent<DialogCommon>();
		}
		SetServerError(error);
		SetErrorCodeDialog();
	}

	public void SetErrorCodeDialog() {
		// Phase is reset so the pushed error state starts from its first phase.
		State.Phase = 0;
		State.Push(StateConnectionError);
	}

	/// <summary>
	/// Sets _uiLoading only when the UIRoot has a child named UILoading; otherwise the previous
	/// value stays.
	/// </summary>
	void SetLoading() {
		GameObject root = null;
		foreach (GameObject rootObj in GameObject.FindObjectsOfType(typeof(GameObject))) {
			if (rootObj.GetComponent<UIRoot>() != null){
				root = rootObj;
				break;
			}
		}
		if(root == null) return;
		if(root.transform.FindChild("UILoading") == null) return;
		GameObject loadingBar = root.transform.FindChild("UILoading").gameObject;
		this._uiLoading = loadingBar.GetComponent<UILoading>();
	}

	//*****************************
	// リストア確認
	//*****************************
	public void RestoreCheckStart() {
		// Clears the stack and starts restore at step 0, with the mask up so the player cannot
		// leave during the check.
		SetMask(true);
		ShopRestoreNow = true;
		SetLoading();
		_serverLoaded = _shopLoaded = false;
		State.Phase = _restoreStep = 0;
		State.Clear();
		State.Push(StateServerGetRestoreStart);
	}

	/// <summary>
	/// Steps: 0 fetch lineup, 1 wait, 2 handle error, 3 start the inventory query, 4 wait for it, 5
	/// finish, 6 consume one unconsumed purchase, 9 wait for it to be saved, 8 wait for the dialog
	/// then finish.
	/// </summary>
	StateStack.Result StateServerGetRestoreStart() {
		StateStack.Result result = StateStack.Result.Yield;
		if(_restoreStep == 0) {
			_restoreStep = 1;
		
			SetMask(true);
			LoadingActivate(0.0f, true);

			// 通信を行う。帰ってきたらコールバックで指定した関数を実行。
			StartCoroutine(CoroutineServerGetShopListup(delegate(ErrorCode r) {
				if(r == ErrorCode.Error_None) {
					SetMask(false);
					LoadingDeactivate();
					// With the lineup loaded, step 3 can look for purchases that were never saved.
					_restoreStep = 3;
				}
				else {
					SetMask(false);
					LoadingDeactivate();
					SetWarningShopErrorDialog(r);
					_restoreStep = 2;				
				}
			}));
		}
		else if (_restoreStep == 1) {
			//処理中...
		}
		else if (_restoreStep == 2) {
			// ダイアログの後処理を待つ。
			if (GetDialogEnd() == true) {
				// Retry and any unhandled dealing go back to step 0. Reboot or higher shows the
				// mask layer and parks in step 1, which never advances. Warning skips the purchase
				// check and finishes.
				if (GetErrorDealing(this._lastServerError) == ErrorDealings.Retry) {
					// リトライ指示。
					LoadingActivate(0.0f, true);
					_restoreStep = 0;
					return result;
				} else if (GetErrorDealing(this._lastServerError) >= ErrorDealings.Reboot) {
					_maskLayer.SetActive(true);
					_restoreStep = 1;
					return result;
				} else if (GetErrorDealing(this._lastServerError) == ErrorDealings.Warning) {
					SetMask(false);
					LoadingDeactivate();
					_restoreStep = 5;
					return result;
				} else {
					LoadingActivate(0.0f, true);
					_restoreStep = 0;
					return result;
				}
			}
		}
		else if (_restoreStep == 3) {	// サーバ取得に未消化アイテムがあるかどうか確認
			// Only Android initializes Google billing. Other platforms mark the query as done
			// right away, so step 4 goes straight on.
			if (Application.platform == RuntimePlatform.Android) {
				ShopSaveTransaction = true;
				SetAllProducts();
			} else {
				GemGoogleIABEvent.QueryInventorySucceededEventEnd = true;
			}
			_restoreStep = 4;
		}
		else if (_restoreStep == 4) {
			// Waits for the inventory event, then branches on whether any unconsumed purchases
			// were found.
			if (GemGoogleIABEvent.QueryInventorySucceededEventEnd) {
				if (GemGoogleIABEvent.PurchasesNot.Count > 0) {
					_restoreStep = 6;
					return result;
				} else {
					_restoreStep = 5;
					return result;
				}
			}
		}
		else if(_restoreStep == 5) {
			// Clears the shop flags before popping, so later buys start fresh.
			ShopRestoreNow = false;
			GemBuyNow = false;
			ShopSaveTransaction = false;
			State.Pull();
			return result;
		}
		else if(_restoreStep == 6) {
			// 未消化アイテムをグーグルから削除
			foreach(GooglePurchase data in GemGoogleIABEvent.PurchasesNot) {
				// Only the first unconsumed purchase is handled per pass; its data is copied into
				// ShopData so the consume handler can send it to the server.
				GemGoogleIABEvent.ShopData.ProductId = data.productId;
				GemGoogleIABEvent.ShopData.PurchaseInfo = data.originalJson;
				GemGoogleIABEvent.ShopData.Signature = data.signature;
				GoogleIAB.consumeProduct(data.productId);
				_restoreStep = 9;
				break;
			}
		}
		else if (_restoreStep == 7) {
			if (!ShopSaveTransaction) {
				_restoreStep = 8;
			}
		}
		else if (_restoreStep == 8) {
			// ダイアログの後処理を待つ。
			if (GetDialogEnd() == true) {
				ShopRestoreNow = false;
				GemBuyNow = false;
				ShopSaveTransaction = false;
				State.Pull();
				return result;
			}
		}
		else if (_restoreStep == 9) {
			// Waits until the purchase has been saved, which clears ShopSaveTransaction, and until
			// its dialog is closed.
			if (!ShopSaveTransaction) {
				if (GetDialogEnd() == true) {
					// Dropping the finished dialog keeps the next GetDialogEnd check from seeing
					// an old result.
					_dialog = null;
					foreach(GooglePurchase data in GemGoogleIABEvent.PurchasesNot) {
						// Removes the handled purchase by ProductId; break is needed because the
						// list cannot change while foreach is still enumerating it.
						if (GemGoogleIABEvent.ShopData.ProductId == data.productId) {
							GemGoogleIABEvent.PurchasesNot.Remove(data);
							break;
						}
					}

					// Two pending purchases, A then B: A is removed, count 1, so the flag is set
					// again and step 6 consumes B; after B, count 0 leads to step 8.
					if (GemGoogleIABEvent.PurchasesNot.Count > 0) {
						ShopSaveTransaction = true;
						_restoreStep = 6;
						return result;
					} else {
						_restoreStep = 8;
						return result;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Starts Google billing with the stored key; the billing events later set
	/// QueryInventorySucceededEventEnd.
	/// </summary>
	public void SetAllProducts() {
		GoogleIAB.init(_google_key);
	}

	//*****************************
	// ショップリストアップ取得
	//*****************************
	public void OnServerGetShopListup() {
		// Fetches the gem lineup on its own, replacing whatever is on the state stack.
		SetMask(true);
		SetLoading();
		_serverLoaded = this._shopLoaded = false;
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerGetShopListup);
	}

	/// <summary>
	/// Same phase layout as restore steps 0 to 2, but a Warning error pops the state like a success
	/// does.
	/// </summary>
	StateStack.Result StateServerGetShopListup() {
		StateStack.Result result = StateStack.Result.Yield;
		if(State.Phase == 0) {
			State.Phase = 1;
			
			SetMask(true);
			LoadingActivate(0.0f, true);
			
			// 通信を行う。帰ってきたらコールバックで指定した関数を実行。
			StartCoroutine(CoroutineServerGetShopListup(delegate(ErrorCode r) {
				// Unlike the other states, success does not lower the mask here.
				if(r == ErrorCode.Error_None) {
					LoadingDeactivate();
					State.Phase = 3;
				}
				else {
					SetMask(false);
					LoadingDeactivate();
					SetWarningShopErrorDialog(r);
					State.Phase = 2;
				}
			}));
		}
		else if (State.Phase == 1) {
			//処理中...
		}
		else if (State.Phase == 2) {
			// ダイアログの後処理を待つ。
			if (GetDialogEnd() == true) {
				if (GetErrorDealing(this._lastServerError) == ErrorDealings.Retry) {
					// リトライ指示。
					LoadingActivate(0.0f, true);
					State.Phase = 0;
					return result;
				} else if (GetErrorDealing(this._lastServerError) >= ErrorDealings.Reboot) {
					_maskLayer.SetActive(true);
					State.Phase = 1;
					return result;
				} else if (GetErrorDealing(this._lastServerError) == ErrorDealings.Warning) {
					SetMask(false);
					LoadingDeactivate();
					State.Phase = 3;
					return result;
				} else {
					LoadingActivate(0.0f, true);
					State.Phase = 0;
					return result;
				}
			}
		}
		else if(State.Phase == 3) {
			State.Pull();
		}
		return result;
		
	}

	//**********************************
	// ジェム購入時のサーバー状態作成
	//**********************************
	public void OnServerBuyGem() {
		// Restarts the buy from the lineup check.
		SetMask(true);
		SetLoading();
		_serverLoaded = this._shopLoaded = false;
		_loadStep = 0;
		State.Phase = 0;
		// During restore, the restore state stays underneath so it resumes after this state is
		// popped.
		if (!ShopSaveTransaction) {
			State.Clear();
		}
		State.Push(StateServerBuyGem);
	}

	StateStack.Result StateServerBuyGem() {
		StateStack.Result result = StateStack.Result.Yield;
		if(State.Phase == 0) {
			State.Phase = 1;
			SetMask(true);
			LoadingActivate(0.0f, true);
			
			// 通信を行う。帰ってきたらコールバックで指定した関数を実行。
			StartCoroutine(CoroutineServerBuyGem(delegate(ErrorCode r) {
				if(r == ErrorCode.Error_None) {
					// Reports the payment to AdXController using the title and price of the Google
					// SKU that matches ProductId, if there is one.
					foreach(GoogleSkuInfo data in GemGoogleIABEvent.SkuInfo) {
						if(data.productId == ProductId) {
							AdXController.SendPayment(data.title, data.price);
							break;
						}
					}

					SetMask(false);
					LoadingDeactivate();			
					State.Phase = 3;
				}
				else {
					SetMask(false);
					LoadingDeactivate();
					SetWarningShopErrorDialog(r);
					State.Phase = 2;
				}
			}));
		} else if (State.Phase == 1) {
			//処理中...
		} else if (State.Phase == 2) {
			// ダイアログの後処理を待つ。
			if (GetDialogEnd() == true) {
				if (GetErrorDealing(this._lastServerError) == ErrorDealings.Retry) {
					// リトライ指示。
					LoadingActivate(0.0f, true);
					State.Phase = 0;
					return result;
				} else if (GetErrorDealing(this._lastServerError) >= ErrorDealings.Reboot) {
					_maskLayer.SetActive(true);
					State.Phase = 1;
					return result;
				} else if (GetErrorDealing(this._lastServerError) == ErrorDealings.Warning) {
					SetMask(false);
					LoadingDeactivate();
					State.Phase = 3;
					return result;
				} else {
					LoadingActivate(0.0f, true);
					State.Phase = 0;
					return result;
				}
			}
		} else if(State.Phase == 3) {
			State.Pull();
		}
		return result;

	}

	/// <summary>
	/// Asks the server for a developer payload before the Google purchase starts.
	/// </summary>
	public void OnServerGetDeveloperPayload() {
		SetMask(true);
		SetLoading();
		_serverLoaded = this._shopLoaded = false;
		State.Phase = 0;
		State.Clear();
		State.Push(StateServerGetDeveloperPayload);
	}

	StateStack.Result StateServerGetDeveloperPayload() {
		StateStack.Result result = StateStack.Result.Yield;
		if(State.Phase == 0) {
			State.Phase = 1;
			SetMask(true);
			LoadingActivate(0.0f, true);
			
			// 通信を行う。帰ってきたらコールバックで指定した関数を実行。
			StartCoroutine(CoroutineServerGetDeveloperPayload(delegate(ErrorCode r) {
				if(r == ErrorCode.Error_None) {
					LoadingDeactivate();
					// After the payload arrives, the purchase flow continues through a GemBuyClick
					// message to the stored shop object.
					GemGoogleIABEvent.ShopData.ShopCommonObj.SendMessage("GemBuyClick");

					State.Phase = 3;
				} else {
					SetMask(false);
					LoadingDeactivate();
					SetWarningShopErrorDialog(r);
					State.Phase = 2;
				}
			}));
		} else if (State.Phase == 1) {
			//処理中...
		} else if (State.Phase == 2) {
			// ダイアログの後処理を待つ。
			if (GetDialogEnd() == true) {
				if (GetErrorDealing(this._lastServerError) == ErrorDealings.Retry) {
					// リトライ指示。
					LoadingActivate(0.0f, true);
					State.Phase = 0;
					return result;
				} else if (GetErrorDealing(this._lastServerError) >= ErrorDealings.Reboot) {
					_maskLayer.SetActive(true);
					State.Phase = 1;
					return result;
				} else if (GetErrorDealing(this._lastServerError) == ErrorDealings.Warning) {
					SetMask(false);
					LoadingDeactivate();
					State.Phase = 3;
					return result;
				} else {
					LoadingActivate(0.0f, true);
					State.Phase = 0;
					return result;
				}
			}
		} else if(State.Phase == 3) {
			State.Pull();
		}
		return result;
	}

	/// <summary>
	/// Empties the lineup first; onGetShopLineupList refills it, and the coroutine then waits on
	/// the timeout helper.
	/// </summary>
	private IEnumerator CoroutineServerGetShopListup(Action<ErrorCode> callback) {
		ClearServerError(true);
		this._shopLoaded = false;

		this._shopLineupList.Clear();
		GameHelper.Log("Get shop lineup request...");
		RequestHelper.getShopLineupList(this, gv.ShopType.BuyGem);
		// CoroutineTimeOut is given a predicate that stays true until a callback sets _shopLoaded.
		yield return StartCoroutine(CoroutineTimeOut(delegate() { return !this._shopLoaded; }));
		if (this._serverError == ErrorCode.Error_None) {
			this._serverLoaded = true;
		}
		callback(this._serverError);
	}

	private IEnumerator CoroutineServerBuyGem(Action<ErrorCode> callback) {
		ClearServerError(true);

		if(_loadStep == 0) {
			// Fetches the lineup only when it is empty, so a loaded list is reused for later
			// purchases.
			if(this._shopLineupList.Count <= 0) {
				this._shopLineupList.Clear();
				this._shopLoaded = false;
				GameHelper.Log("Get shop lineup request...");
				RequestHelper.getShopLineupList(this, gv.ShopType.BuyGem);
				yield return StartCoroutine(CoroutineTimeOut(delegate() { return !this._shopLoaded; }));
				if (this._serverError == ErrorCode.Error_None) {
					_loadStep = 1;
				}
			} else {
				_loadStep = 1;
			}
		} else {
			_loadStep = 1;					// 不要
		} 

		if(_loadStep == 1) {
			// _shopBuyData keeps its previous value if no entry matches, and with no match at all
			// no buy request is sent.
			foreach(ShopLineup data in this._shopLineupList) {
				if(data.ProductId == ProductId) {
					_shopBuyData = data;
					break;
				}
			}

			if(_shopBuyData != null) {
				// Purchases without Google proof send empty strings instead.
				if(PurchaseInfo != null && Signature != null) {
					RequestHelper.buyGem(this, _shopBuyData.MasterId, PurchaseInfo, Signature);
				} else {
					RequestHelper.buyGem(this, _shopBuyData.MasterId, string.Empty, string.Empty);
				}

				// Waits one frame at a time with no timeout, until onBuyGem or onBuyGemFailed sets
				// _shopLoaded.
				do {
					yield return null;
				} while(_shopLoaded == false);

				if (this._serverError == ErrorCode.Error_None) {
					Receipt = string.Empty;
					Signature = string.Empty;
					PurchaseInfo = string.Empty;
				}
			}
		}

		// Clearing ShopSaveTransaction here is what lets restore step 9 move on.
		if (this._serverError == ErrorCode.Error_None) {
			ShopSaveTransaction = false;
			this._serverLoaded = true;
		}

		callback(this._serverError);
	}

	/// <summary>
	/// The caller clears _shopLoaded before this runs, so the wait stops at either payload
	/// callback.
	/// </summary>
	private IEnumerator CoroutineServerGetDeveloperPayload(Action<ErrorCode> callback) {
		ClearServerError(true);
		GameHelper.Log("Get shop lineup request...");
		// Uses the product of ShopData's selected lineup entry, which must already be set.
		RequestHelper.getDeveloperPayload(this, GemGoogleIABEvent.ShopData.ShopBuyData.ProductId);
		yield return StartCoroutine(CoroutineTimeOut(delegate() { return !this._shopLoaded; }));
		if (this._serverError == ErrorCode.Error_None) {
			// Empties the lineup after a payload, so the next buy fetches it again.
			this._shopLineupList.Clear();
			this._serverLoaded = true;
		}
		callback(this._serverError);
	}

	//******************************
	// サーバとの通信コールバック
	//******************************
	public void onGetDeveloperPayload(GetDeveloperPayloadResponse response) {
		// Stores the payload on GemGoogleIABEvent for the purchase that follows.
		this._shopLoaded = true;
		GemGoogleIABEvent.DeveloperPayload = response.DeveloperPayload;
	}

	/// <summary>
	/// Marks the request done even on failure, so the coroutine's wait ends and the recorded error
	/// reaches the callback.
	/// </summary>
	public void onGetDeveloperPayloadFailed(int errorCode) {
		this._shopLoaded = true;
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("DeveloperPayload error id " + errorCode);
	}

	public void onGetShopLineupList(List<ShopLineup> result) {
		GameHelper.Log("shop lineup success.  ");
		// Replaces the list with the server's list instead of adding to it.
		this._shopLineupList = result;
		this._shopLoaded = true;
	}
	
	/// <summary>
	/// Ends the buy on ShopData and shows the success dialog, which also becomes _dialog for
	/// restore step 9.
	/// </summary>
	public void onBuyGem(BuyGemResponse response) {
		this._shopLoaded = true;
		GemGoogleIABEvent.ShopData.GemBuyNow = false;
		GemGoogleIABEvent.ShopData.SetMask(false);
		this.WarningShopErrorDialogDisp("ShopGemBuySuccess", this._shopBuyData.GiftCount.ToString());
		GameHelper.Log("buy gem success. ");
	}
	
	/// <summary>
	/// Ends the buy state and records the error, so the coroutine hands it to the error branch.
	/// </summary>
	public void onBuyGemFailed(int errorCode) {
		this._shopLoaded = true;
		GemGoogleIABEvent.ShopData.GemBuyNow = false;
		GemGoogleIABEvent.ShopData.SetMask(false);
		SetServerError((ErrorCode)errorCode);
		GameHelper.Log("Buy Gem error id " + errorCode);
	}


	//***************************
	// 通信画面遷移防止
	//***************************
	private void CreateMask() {
		// Runs until one clone exists; with no _maskLayer or no UIRoot it tries again on the next
		// frame.
		if(_maskClone != null) return;
		
		if(_maskLayer != null) {
			
			GameObject root = null;
			foreach (GameObject rootObj in GameObject.FindObjectsOfType(typeof(GameObject))) {
				if (rootObj.GetComponent<UIRoot>() != null){
					root = rootObj;
					break;
				}
			}
			
			if(root == null) return;
			
			_maskClone = NGUITools.AddChild(root, _maskLayer);
			
			if (Director.ThisScene == "Battle") {
				_maskClone.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
			} else {
				_maskClone.transform.localScale = Vector3.one;
			}
		}
	}
}
