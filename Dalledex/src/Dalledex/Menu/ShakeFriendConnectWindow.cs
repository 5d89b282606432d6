/*
 * Runs the two-device friend handshake after a Bluetooth connection. Update polls flags that
 * BlueToothMessage sets and clears each one before acting, so every message is handled once.
 * Partner data fills FriendBase, and an invite puts the window into accept mode. Two server calls
 * then follow in order: startShakeFriend on one device, then shakeFriend on both. The network
 * listener callbacks set the Loaded flags and responses that the coroutines wait on. Every finish,
 * cancel, timeout or error ends in end(), which resets state and returns to ShakeFriend.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Dalledex.Menu {
	public class ShakeFriendConnectWindow : SceneDalledexBase,
	Dalledex.Network.ShakeFriendListener.IEventListener,
	Dalledex.Network.StartShakeFriendListener.IEventListener
	{
		
		
		[SerializeField]
		private GameObject BTMassageObj;
		[SerializeField]
		private GameObject ShakeFriend;
		private BlueToothMessage BTMessage;
		
		[SerializeField]
		private GameObject WindowMessage;
		
		[SerializeField]
		private GameObject FriendBase;
		
		[SerializeField]
		private GameObject CancelButton;
		[SerializeField]
		private GameObject OkButton;
		
		[SerializeField]
		private GameObject ConfirmWindow;
		
		[SerializeField]
		private GameObject DialogBaseObj;
		
		[SerializeField]
		private GameObject SceneShakeMenuObj;

		[SerializeField]
		private GameObject BackButton;
		[SerializeField]
		private GameObject HomeButton;

		[SerializeField]
		private ShakeMenuData shakeMenuData;
		
		/// <summary>
		/// Filled by the listener callbacks and set to null at the start of each request. A null
		/// startShakeFriendResponse after the wait sends Update to end().
		/// </summary>
		private Dalledex.Network.StartShakeFriendResponse startShakeFriendResponse = null;
		private Dalledex.Network.ShakeFriendResponse shakeFriendResponse = null;

		private SceneShakeMenu shakeMenu;

		/// <summary>
		/// Makes SetPartnerData run once per partner. An invite or end clears it, so partner data
		/// that arrives later is applied again.
		/// </summary>
		private bool isPartnerSet = false;
		private int iconnectNo;

		/// <summary>
		/// True only on the device that received an invite; onOkButton uses it to choose between
		/// accepting and inviting.
		/// </summary>
		private bool isInviteFriend = false;
		
		/// <summary>
		/// Set by CoroutineStartShakeFriend_ once its wait finishes and consumed once by Update on
		/// a later frame.
		/// </summary>
		private bool isStartShakeFriendNow = false;
		private bool startShakeFriendLoaded;
		private bool shakeFriendLoaded;
		/// <summary>
		/// Marks that the exchange has started, so a cancel or timeout tells the partner through
		/// SendErrorMessage.
		/// </summary>
		private bool isConnect = false;
		
		/// <summary>
		/// Stays -1 until partner data is parsed, and end() resets it to -1. It is sent to the
		/// server as a string.
		/// </summary>
		private int friendUserId = -1;
		
		protected override void Awake() {
			base.Awake();
			shakeMenu = SceneShakeMenuObj.GetComponent<SceneShakeMenu>();
			BTMessage = BTMassageObj.GetComponent<BlueToothMessage>();
		}

		
		protected override void Start() {
			base.Start();
		}
		
		void OnEnable() {
			shakeMenu.resetConnectionTimer();
			// The navigation buttons are hidden during the handshake; ShakeFriend.OnEnable shows
			// them again after end().
			BackButton.SetActive(false);
			HomeButton.SetActive(false);
		}
		
		protected override void Update() {
			base.Update();

			// This is reached only if the callback did not call end(), because end() clears the
			// flag. With a response, it tells the partner startShakeFriend finished and begins
			// this side's shakeFriend request.
			if (isStartShakeFriendNow) {
				isConnect = true;
				isStartShakeFriendNow = false;
				if (startShakeFriendResponse != null) {
					GameHelper.Log("RequestFriend successproc");
					BTMessage.SendStartShakeFriendEnd();
					StartRequestFriendStart();
				} else {
					GameHelper.Log("RequestFriend errorproc");
					end();
				}
			}

			// The partner asked this device to make the startShakeFriend call.
			if (BTMessage.isRecvRequestStartShakeFriend) {
				BTMessage.isRecvRequestStartShakeFriend = false;
				StartShakeFriendStart();
			}
			// The partner finished startShakeFriend, so this device now sends its own shakeFriend
			// request.
			if (BTMessage.isRecvStartShakeFriendEnd) {
				BTMessage.isRecvStartShakeFriendEnd = false;
				StartRequestFriendStart();
			}
			
			if (!isPartnerSet && BTMessage.partnerData != null) {
				isPartnerSet = true;
				SetPartnerData();
			}
			
			// On an invite, the window shows SH_36 with an OK button so the user can accept, and
			// it marks the exchange as connected.
			if (BTMessage.isInviteFriend){
				isConnect = true;
				isPartnerSet = false; 
				BTMessage.isInviteFriend = false;
				isInviteFriend = true;
				WindowMessage.GetComponent<UILabel>().text
					= GameData.GetLocalizedText("SH_36", string.Empty);
				OkButton.SetActive(true);
			}
			
			// If both buttons show, OK sits at x=100 and Cancel at x=-100. A single visible button
			// is centred at x=0. If neither shows, the layout is left as it is.
			if(OkButton.activeInHierarchy && CancelButton.activeInHierarchy){
				Vector3 localposition = OkButton.transform.localPosition;
				localposition.x = 100;
				OkButton.transform.localPosition = localposition;
				
				localposition = CancelButton.transform.localPosition;
				localposition.x = -100;
				CancelButton.transform.localPosition = localposition;
			}else if(OkButton.activeInHierarchy && !CancelButton.activeInHierarchy){
				Vector3 localposition = OkButton.transform.localPosition;
				localposition.x = 0;
				OkButton.transform.localPosition = localposition;
			}else if(!OkButton.activeInHierarchy && CancelButton.activeInHierarchy){
				Vector3 localposition = CancelButton.transform.localPosition;
				localposition.x = 0;
				CancelButton.transform.localPosition = localposition;
			}else if(!OkButton.activeInHierarchy && !CancelButton.activeInHierarchy){}

			// Checked every frame. On timeout, the partner is notified if connected, and end()
			// runs one frame later.
			shakeMenu.checkConnectionTimeout(()=>{
				StartCoroutine(SendBluetoothErrorMessage( ()=>{
					end();
				}));
			});
		}
		
		/// <summary>
		/// Element 1 is parsed as the partner's user id, and int.Parse throws if it is not numeric.
		/// The whole array goes to setCharData to fill FriendBase.
		/// </summary>
		void SetPartnerData() {
			string[] partnerData = BTMessage.partnerData;
			friendUserId = int.Parse(partnerData[1]);
			
			// 4.然るべき場所に4つの情報をセットしていく
			shakeMenu.setCharData(FriendBase, partnerData);
			GameHelper.Log("FriendConnect SetPartnerData");
		}
		
		public void setConnectNo(int no) {
			iconnectNo = no;
		}
		
		/// <summary>
		/// The error code is sent only after the exchange has started. The callback then runs one
		/// frame later.
		/// </summary>
		public IEnumerator SendBluetoothErrorMessage(Action callback) {
			
			GameHelper.Log("isConnect"+isConnect);
			if (isConnect) {
				BTMessage.SendErrorMessage(shakeMenu.timeoutErrorCode);
			}
			
			yield return null;
			
			callback();
		}
		
		/// <summary>
		/// Records the shake time and stops the search. The wait coroutine runs on shakeMenu
		/// because this object is deactivated a few lines later, and Unity stops coroutines on
		/// inactive objects. It then clears every handshake flag, restores the SH_27 text and both
		/// buttons for the next use, and hands control back to ShakeFriend through BackFromList.
		/// </summary>
		public void end() {
			Director.GameData.ShakeData.SetLastShakeTime();
			BTMessage.SendStopSearch();
			shakeMenu.setGemShopBtnEnabled(true);
			shakeMenu.StartCoroutine(shakeMenu.searchStopWaiting());
			BTMessage.isConnectFriend = false;
			BTMessage.clearPartnerData();
			isPartnerSet = false;
			
			friendUserId = -1;
			
			isInviteFriend = false;
			isConnect = false;
			isStartShakeFriendNow = false;
			
			WindowMessage.GetComponent<UILabel>().text
				= GameData.GetLocalizedText("SH_27", string.Empty);
			OkButton.SetActive(true);
			CancelButton.SetActive(true);
			ShakeFriend.SetActive(true);
			ShakeFriend shakeFriendInst = ShakeFriend.GetComponent<ShakeFriend>();
			shakeFriendInst.BackFromList();
			gameObject.SetActive(false);
		}
		
		public void onCancelButton() {
			
			shakeMenuData.SePlay("se_button_cancel");
			
			StartCoroutine(SendBluetoothErrorMessage( ()=>{
				end();
			}));
		}
		
		/// <summary>
		/// Restarts the timer on each press. The invitee decides which device calls the server,
		/// while the inviter sends the invite and marks the exchange as connected.
		/// </summary>
		public void onOkButton() {
			
			shakeMenuData.SePlay("se_button_select");
			
			shakeMenu.resetConnectionTimer();
			
			if (isInviteFriend) {
				// The device with the lower user id makes the startShakeFriend call. For example,
				// take invitee id 5 and partner 10. Since 10 > 5, the invitee calls it directly.
				// If instead the invitee is 10 and the partner is 5, the invitee sends a request,
				// and the partner runs StartShakeFriendStart when its Update sees
				// isRecvRequestStartShakeFriend.
				if (friendUserId > int.Parse(UniqueComponent<gv>.Instance.My.UserId)) {
					StartShakeFriendStart();
				} else {
					GameHelper.Log("StartShakeFriend Request");
					BTMessage.SendRequestStartShakeFriend();
				}
				WindowMessage.GetComponent<UILabel>().text
					= GameData.GetLocalizedText("SH_16", string.Empty);
				OkButton.SetActive(false);
				CancelButton.SetActive(false);
			} else {
				BTMessage.SendShakeFriendInvite();
				OkButton.SetActive(false);
				CancelButton.SetActive(false);
				isConnect = true;
			}
		}
		
		#region StartShakeFriend通信
		
		/// <summary>
		/// Shows the loading overlay and clears the error state before the request. On success,
		/// nothing else happens here, because Update continues through isStartShakeFriendNow. On
		/// error, it sends the code to the partner, runs end() and then shows the error dialog.
		/// </summary>
		private void StartShakeFriendStart() {
			
			shakeMenu.resetConnectionTimer();
			
			LoadingActivate(0f, true);
			shakeMenu.SetErrorCode(Dalledex.Network.ErrorCode.Error_None);
			shakeMenu.ServerLoaded = false;
			shakeMenu.ServerErrorCheck = true;
			StartCoroutine(CoroutineStartShakeFriend_((Dalledex.Network.ErrorCode r) => {
				
				if (r == Dalledex.Network.ErrorCode.Error_None) {
					GameHelper.Log("StartShakeFriendStart Success");
				} else {
					GameHelper.Log("StartShakeFriendStart Error");
					
					BTMessage.SendErrorMessage((int)r);

					end();
					
					shakeMenu.SetErrorCode(r);
					shakeMenu.SetErrorCodeDialog();
					LoadingDeactivate();
				}
			}));
		}
		
		/// <summary>
		/// Resets the response and Loaded flag, then sends the request. It waits through
		/// CoroutineTimeOut while its predicate reports not loaded, and finally passes
		/// _serverError, which a failed callback may have set.
		/// </summary>
		public IEnumerator CoroutineStartShakeFriend_(Action< Dalledex.Network.ErrorCode > callback) {
			
			GameHelper.Log("StartShakeFriend Start");
			isStartShakeFriendNow = false;
			startShakeFriendResponse = null;
			startShakeFriendLoaded = false;
			
			shakeMenu.SetErrorCodeCrear();
			
			GameHelper.Log("StartShakeFriend FriendUserID:" + friendUserId);
			Dalledex.Network.RequestHelper.startShakeFriend(this, friendUserId.ToString());
			
			// 尾行するリスナーの都合から直接 CoroutineTimeOut() を呼ぶしかない
			yield return StartCoroutine( CoroutineTimeOut(() => !startShakeFriendLoaded) );
			
			GameHelper.Log("StartShakeFriend End");
			
			// Raised before the callback, so an error path that calls end() clears it again within
			// the same frame.
			isStartShakeFriendNow = true;
			
			// サーバーエラー時には成功失敗したものとする
			if (_serverError == Dalledex.Network.ErrorCode.Error_None) {
				shakeMenu.ServerLoaded = true;
			}
			
			callback(_serverError);
		}
		
		/// <summary>
		/// Listener success callback; it releases the wait in CoroutineStartShakeFriend_ and stores
		/// the response for Update.
		/// </summary>
		public void onStartShakeFriend(Dalledex.Network.StartShakeFriendResponse response) {
			startShakeFriendLoaded = true;
			GameHelper.Log("onStartShakeFriend Success");
			
			startShakeFriendResponse = response;
			
		}
		
		/// <summary>
		/// Listener failure callback; it releases the wait and records the code in _serverError for
		/// the coroutine to return.
		/// </summary>
		public void onStartShakeFriendFailed(int errorCode) {
			
			startShakeFriendLoaded = true;
			SetServerError((Dalledex.Network.ErrorCode)errorCode);
			GameHelper.Log("onStartShakeFriendFailed:" + errorCode);
		}
		
		#endregion
		/// <summary>
		/// Both devices reach this point: one from Update after its own startShakeFriend, the other
		/// on isRecvStartShakeFriendEnd. Success and error both finish with end(). An error also
		/// notifies the partner and shows the dialog.
		/// </summary>
		private void StartRequestFriendStart() {
			
			shakeMenu.resetConnectionTimer();
			
			BTMessage.SendStopSearch();
			LoadingActivate(0f, true);
			shakeMenu.SetErrorCode(Dalledex.Network.ErrorCode.Error_None);
			shakeMenu.ServerLoaded = false;
			shakeMenu.ServerErrorCheck = true;
			StartCoroutine(CoroutineShakeFriend_((Dalledex.Network.ErrorCode r) => {
				
				if (r == Dalledex.Network.ErrorCode.Error_None) {
					GameHelper.Log("StartRequestFriendStart Success");
					end();
				} else {
					GameHelper.Log("StartRequestFriendStart Error");
					
					BTMessage.SendErrorMessage((int)r);

					end();
					
					shakeMenu.SetErrorCode(r);
					shakeMenu.SetErrorCodeDialog();
					LoadingDeactivate();
				}
			}));
	}
	
	/// <summary>
	/// Follows the same pattern as CoroutineStartShakeFriend_: reset, request with friendUserId,
	/// wait for shakeFriendLoaded, then report _serverError.
	/// </summary>
	public IEnumerator CoroutineShakeFriend_(Action< Dalledex.Network.ErrorCode > callback) {
		
		GameHelper.Log("StartRequestFrinend Start");
		
		shakeFriendResponse = null;
		shakeFriendLoaded = false;
		
		shakeMenu.SetErrorCodeCrear();
		
		GameHelper.Log("StartRequestFriend to userid:" + friendUserId);
		Dalledex.Network.RequestHelper.shakeFriend(this, friendUserId.ToString());
		
		// 専属リスナーの都合から直接 CoroutineTimeOut() を呼ぶしかない
		yield return StartCoroutine(
			CoroutineTimeOut(() => !shakeFriendLoaded)
			);
		
		GameHelper.Log("EndCoroutine");
		
		// サーバーエラー時には成功失敗したものとする
		if (_serverError == Dalledex.Network.ErrorCode.Error_None) {
			shakeMenu.ServerLoaded = true;
		}
		
		callback(_serverError);
	}

	/// <summary>
	/// The keep-alive coroutine runs on shakeMenu because the success path calls end(), which
	/// deactivates this object and would stop its coroutines.
	/// </summary>
	public void onShakeFriend(Dalledex.Network.ShakeFriendResponse response) {

		shakeFriendLoaded = true;

		shakeMenu.WarningDisp ("ShakeFriendCompleted", "ShakeMenu");
		shakeMenu.StartCoroutine (
			shakeMenu.CoroutineKeepAlive_ ((Dalledex.Network.ErrorCode r) => {
			
			if(r == Dalledex.Network.ErrorCode.Error_None){
				GameHelper.Log("KeepAlive Success");
			}else{
				
				BTMessage.SendErrorMessage ((int)r);

				GameHelper.Log("KeepAlive Error");
				shakeMenu.SetErrorCode(r);
				shakeMenu.SetErrorCodeDialog();
			}
		
		}));
		GameHelper.Log("RequestFriend Success");
	}

	/// <summary>
	/// Releases the wait and records the server error, so the callback in StartRequestFriendStart
	/// takes its error branch.
	/// </summary>
	public void onShakeFriendFailed(int errorCode) {

		shakeFriendLoaded = true;

		SetServerError((Dalledex.Network.ErrorCode)errorCode);
		GameHelper.Log("RequestFriend Failed");
	}

}
}
