/*
 * Runs the two-device shake gacha handshake. It shows the partner sent over Bluetooth and
 * exchanges an invite. Then one device calls the start-gacha server API, and both devices call the
 * draw API. Update polls flags set by BlueToothMessage and by the two server coroutines, so each
 * step advances on a later frame rather than inside a callback. Server callbacks only store the
 * response and raise a loaded flag; the coroutines wait on that flag, then raise the matching
 * "Now" flag for Update. A failure or the 30-second connection timeout ends in end, which clears
 * partner state and hides the window.
 */
using System;
using System.Collections;
using MiniJSON;
using Dalledex;
using Dalledex.Engine;
using Dalledex.Model;
using Dalledex.Network;
using UnityEngine;

namespace Dalledex.Menu
{
	/// <summary>
	/// Passed to RequestHelper as the listener, so the on*ShakeGacha methods and their Failed
	/// variants receive the server result.
	/// </summary>
	public class ShakeGachaConnectWindow : SceneDalledexBase, DrawShakeGachaListener.IEventListener, StartShakeGachaListener.IEventListener
	{
		[SerializeField]
		private GameObject SceneShakeMenuObj;

		[SerializeField]
		private GameObject ShakeMenuDataObj;

		[SerializeField]
		private GameObject BTMassageObj;

		[SerializeField]
		private GameObject ShakeGacha;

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
		private GameObject ShakeGachaDirectObj;

		[SerializeField]
		private ShakeRenrarexDirectCreate shakeGachaDirectCreate;

		[SerializeField]
		private GameObject BackButton;

		[SerializeField]
		private GameObject HomeButton;

		private ShakeMenuData shakeMenuData;

		private SceneShakeMenu shakeMenu;

		/// <summary>
		/// Makes Update apply partner data to FriendBase once per partner; it is reset when an
		/// invite arrives, when a draw completes or when end runs.
		/// </summary>
		private bool isPartnerSet;

		private StartShakeGachaResponse startShakeGachaResponse;

		private int startShakeGachaErrorCode;

		private int iconnectNo;

		private bool isInviteGacha;

		/// <summary>
		/// Raised by CoroutineStartShakeGacha_ once the server call finishes, whether it succeeded
		/// or failed; Update consumes it on its next pass and checks startShakeGachaResponse.
		/// </summary>
		private bool isStartShakeGachaNow;

		private DrawShakeGachaResponse drawShakeGachaResponse;

		private int drawShakeGachaErrorCode;

		private bool isDrawShakeGachaNow;

		/// <summary>
		/// Stays -1 until partnerData arrives; it is parsed from partnerData[1] and sent as the
		/// friend id in both server requests.
		/// </summary>
		private int friendUserId = -1;

		/// <summary>
		/// Set by the success or failure callback; CoroutineTimeOut is given a condition that holds
		/// while this is still false.
		/// </summary>
		private bool startShakeGachaLoaded;

		private bool drawShakeGachaLoaded;

		/// <summary>
		/// Once true, a cancel or timeout also sends an error over Bluetooth, so the partner device
		/// learns that the session ended.
		/// </summary>
		private bool isConnect;

		private void Awake()
		{
			base.Awake();
			this.shakeMenu = this.SceneShakeMenuObj.GetComponent<SceneShakeMenu>();
			this.shakeMenuData = this.ShakeMenuDataObj.GetComponent<ShakeMenuData>();
			this.BTMessage = this.BTMassageObj.GetComponent<BlueToothMessage>();
		}

		private void Start()
		{
		}

		private void OnEnable()
		{
			// Each showing restarts the connection timeout and hides navigation, so the window is
			// left only through Cancel, the timeout or end.
			this.shakeMenu.resetConnectionTimer();
			this.BackButton.SetActive(false);
			this.HomeButton.SetActive(false);
		}

		private void Update()
		{
			// Handled first and followed by return, so the frame that handles the start result
			// skips the Bluetooth checks, the button layout and the timeout check.
			if (this.isStartShakeGachaNow)
			{
				this.isConnect = true;
				this.isStartShakeGachaNow = false;
				if (this.startShakeGachaResponse != null)
				{
					// Only the device that called the start API reaches here; the message lets the
					// partner begin its own draw through isRecvStartShakeGachaEnd.
					this.BTMessage.SendStartShakeGachaEnd();
					this.DrawShakeGachaStart();
				}
				else
				{
					GameHelper.Log("StartShakeGacha Faild");
				}
				return;
			}
			if (this.isDrawShakeGachaNow)
			{
				this.isDrawShakeGachaNow = false;
				if (this.drawShakeGachaResponse != null)
				{
					GameHelper.Log("---DrawShakeGachaResponse---");
					foreach (Monster monster in this.drawShakeGachaResponse.GachaMonsters)
					{
						GameHelper.Log("MonsterModelId:" + monster.MonsterModelId);
						GameHelper.Log("name:" + monster.Name);
					}
					this.SetGachaDirect();
				}
				else
				{
					GameHelper.Log("DrawShakeGacha Faild");
				}
				return;
			}
			// The partner's OK picked this device to make the start call.
			if (this.BTMessage.isRecvRequestStartShakeGacha)
			{
				this.BTMessage.isRecvRequestStartShakeGacha = false;
				this.StartShakeGachaStart();
			}
			if (this.BTMessage.isRecvStartShakeGachaEnd)
			{
				this.BTMessage.isRecvStartShakeGachaEnd = false;
				this.DrawShakeGachaStart();
			}
			if (!this.isPartnerSet && this.BTMessage.partnerData != null)
			{
				this.isPartnerSet = true;
				string[] partnerData = this.BTMessage.partnerData;
				this.shakeMenu.setCharData(this.FriendBase, partnerData);
				// partnerData[1] must be a numeric user id, because int.Parse throws otherwise.
				this.friendUserId = int.Parse(partnerData[1]);
				GameHelper.Log("ConnectWindow SetPartnerData");
			}
			// The partner sent an invite, so the window switches to the accept message and shows
			// OK, which sends onOkButton down its accept path.
			if (this.BTMessage.isInviteGacha)
			{
				this.isConnect = true;
				this.isPartnerSet = false;
				this.BTMessage.isInviteGacha = false;
				this.isInviteGacha = true;
				this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_38", string.Empty);
				this.OkButton.SetActive(true);
			}
			// Lays out the visible buttons: with both shown, OK sits at x = 100 and Cancel at x =
			// -100; a lone button is centred at x = 0.
			if (this.OkButton.activeInHierarchy && this.CancelButton.activeInHierarchy)
			{
				Vector3 localPosition = this.OkButton.transform.localPosition;
				localPosition.x = 100f;
				this.OkButton.transform.localPosition = localPosition;
				localPosition = this.CancelButton.transform.localPosition;
				localPosition.x = -100f;
				this.CancelButton.transform.localPosition = localPosition;
			}
			else if (this.OkButton.activeInHierarchy && !this.CancelButton.activeInHierarchy)
			{
				Vector3 localPosition2 = this.OkButton.transform.localPosition;
				localPosition2.x = 0f;
				this.OkButton.transform.localPosition = localPosition2;
			}
			else if (!this.OkButton.activeInHierarchy && this.CancelButton.activeInHierarchy)
			{
				Vector3 localPosition3 = this.CancelButton.transform.localPosition;
				localPosition3.x = 0f;
				this.CancelButton.transform.localPosition = localPosition3;
			}
			// After 30 seconds without a timer reset, the error is sent to the partner if
			// connected, and then end runs.
			this.shakeMenu.checkConnectionTimeout(delegate
			{
				base.StartCoroutine(this.SendBluetoothErrorMessage(delegate
				{
					this.end();
				}));
			}, 30f, "ShakeMenu");
		}

		public void setConnectNo(int no)
		{
			this.iconnectNo = no;
		}

		/// <summary>
		/// Sends the timeout error code only when connected, yields one frame, and then runs the
		/// callback; every caller here passes end.
		/// </summary>
		public IEnumerator SendBluetoothErrorMessage(Action callback)
		{
			GameHelper.Log("isConnect" + this.isConnect);
			if (this.isConnect)
			{
				this.BTMessage.SendErrorMessage(this.shakeMenu.timeoutErrorCode);
			}
			yield return null;
			callback();
			yield break;
		}

		/// <summary>
		/// Called from Update after a successful draw. It resets partner state like end does, but
		/// then hides this window and hands the drawn monsters to the gacha direction object. The
		/// monsters are copied into GachaGetMonsters before drawShakeGachaResponse is set to null,
		/// so that copy must stay ahead of the null assignment.
		/// </summary>
		private void SetGachaDirect()
		{
			this.shakeMenu.btm.SendStopSearch();
			Director.GameData.ShakeData.SetLastShakeTime();
			this.shakeMenu.setGemShopBtnEnabled(true);
			this.BTMessage.clearPartnerData();
			this.isPartnerSet = false;
			this.friendUserId = -1;
			this.isInviteGacha = false;
			this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_21", string.Empty);
			ShakeGacha component = this.ShakeGacha.GetComponent<ShakeGacha>();
			component.BackFromList();
			base.gameObject.SetActive(false);
			this.shakeMenuData.GachaGetMonsters.Clear();
			foreach (Monster monster in this.drawShakeGachaResponse.GachaMonsters)
			{
				this.shakeMenuData.GachaGetMonsters.Add(monster);
			}
			this.drawShakeGachaResponse = null;
			this.ShakeGachaDirectObj.SetActive(true);
			this.shakeGachaDirectCreate.SetStart();
			this.shakeMenu.monsterListReload();
		}

		/// <summary>
		/// Tears the session down after a cancel, a timeout or a server error. It stops the
		/// Bluetooth search and clears BTMessage's partner data and connect flag. It then restores
		/// the idle message with both buttons and returns to the ShakeGacha screen.
		/// </summary>
		public void end()
		{
			Director.GameData.ShakeData.SetLastShakeTime();
			this.shakeMenu.btm.SendStopSearch();
			this.shakeMenu.setGemShopBtnEnabled(true);
			this.shakeMenu.StartCoroutine(this.shakeMenu.searchStopWaiting());
			this.BTMessage.isConnectFriend = false;
			this.BTMessage.clearPartnerData();
			this.isPartnerSet = false;
			this.friendUserId = -1;
			this.isInviteGacha = false;
			this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_21", string.Empty);
			this.OkButton.SetActive(true);
			this.CancelButton.SetActive(true);
			this.ShakeGacha.SetActive(true);
			ShakeGacha component = this.ShakeGacha.GetComponent<ShakeGacha>();
			component.BackFromList();
			base.gameObject.SetActive(false);
		}

		public void onCancelButton()
		{
			this.shakeMenuData.SePlay("se_button_cancel");
			base.StartCoroutine(this.SendBluetoothErrorMessage(delegate
			{
				this.end();
			}));
		}

		/// <summary>
		/// After an invite arrives, the user ids decide which device calls the start API. With
		/// friend 500 and me 200, this device starts. With friend 200 and me 500, it sends a
		/// request instead, and the partner, seeing 500 &gt; 200, starts. Without an invite, OK
		/// sends one and marks the session connected.
		/// </summary>
		public void onOkButton()
		{
			this.shakeMenuData.SePlay("se_button_select");
			this.shakeMenu.resetConnectionTimer();
			if (this.isInviteGacha)
			{
				if (this.friendUserId > int.Parse(UniqueComponent<gv>.Instance.My.UserId))
				{
					this.StartShakeGachaStart();
				}
				else
				{
					GameHelper.Log("StartShakeGacha Request");
					this.BTMessage.SendRequestStartShakeGacha();
				}
				this.WindowMessage.GetComponent<UILabel>().text = GameData.GetLocalizedText("SH_16", string.Empty);
				this.OkButton.SetActive(false);
				this.CancelButton.SetActive(false);
				this.isInviteGacha = false;
			}
			else
			{
				this.BTMessage.SendShakeGachaInvite();
				this.OkButton.SetActive(false);
				this.CancelButton.SetActive(false);
				this.isConnect = true;
			}
		}

		/// <summary>
		/// Resets the timer and the error state, shows loading and runs the start coroutine. On
		/// error it notifies the partner, ends the session and shows the error dialog; on success
		/// Update takes over.
		/// </summary>
		private void StartShakeGachaStart()
		{
			this.shakeMenu.resetConnectionTimer();
			this.LoadingActivate(0f, true);
			this.shakeMenu.SetErrorCode(ErrorCode.Error_None);
			this.shakeMenu.ServerLoaded = false;
			this.shakeMenu.ServerErrorCheck = true;
			base.StartCoroutine(this.CoroutineStartShakeGacha_(delegate(ErrorCode r)
			{
				if (r == ErrorCode.Error_None)
				{
					GameHelper.Log("StartShakeGachaStart Success");
				}
				else
				{
					GameHelper.Log("StartShakeGachaStart Error");
					this.BTMessage.SendErrorMessage((int)r);
					this.end();
					this.shakeMenu.SetErrorCode(r);
					this.shakeMenu.SetErrorCodeDialog();
					this.LoadingDeactivate();
				}
			}));
		}

		/// <summary>
		/// Clears the previous flag and response before issuing the request, waits for a callback,
		/// and then raises isStartShakeGachaNow. _serverError is the value set through
		/// SetServerError in onStartShakeGachaFailed.
		/// </summary>
		public IEnumerator CoroutineStartShakeGacha_(Action<ErrorCode> callback)
		{
			GameHelper.Log("StartShakeGacha Start");
			this.isStartShakeGachaNow = false;
			this.startShakeGachaLoaded = false;
			this.startShakeGachaResponse = null;
			this.shakeMenu.SetErrorCodeCrear();
			GameHelper.Log("MyUserID:" + UniqueComponent<gv>.Instance.My.UserId + " FriendUserID:" + this.friendUserId);
			RequestHelper.startShakeGacha(this, this.friendUserId.ToString());
			yield return base.StartCoroutine(this.CoroutineTimeOut(() => !this.startShakeGachaLoaded));
			GameHelper.Log("StartShakeGacha End");
			this.isStartShakeGachaNow = true;
			if (_serverError == ErrorCode.Error_None)
			{
				this.shakeMenu.ServerLoaded = true;
			}
			callback(_serverError);
			yield break;
		}

		public void onStartShakeGacha(StartShakeGachaResponse response)
		{
			this.startShakeGachaLoaded = true;
			GameHelper.Log("onStartShakeGacha Success");
			this.startShakeGachaResponse = response;
		}

		public void onStartShakeGachaFailed(int errorCode)
		{
			this.startShakeGachaLoaded = true;
			this.SetServerError((ErrorCode)errorCode);
			GameHelper.Log("onStartShakeGachaFailed:" + errorCode);
		}

		/// <summary>
		/// Both devices run this: the starter after its start call succeeds, and the partner on
		/// isRecvStartShakeGachaEnd.
		/// </summary>
		private void DrawShakeGachaStart()
		{
			this.shakeMenu.resetConnectionTimer();
			this.BTMessage.SendStopSearch();
			this.LoadingActivate(0f, true);
			this.shakeMenu.SetErrorCode(ErrorCode.Error_None);
			this.shakeMenu.ServerLoaded = false;
			this.shakeMenu.ServerErrorCheck = true;
			base.StartCoroutine(this.CoroutineDrawShakeGacha_(delegate(ErrorCode r)
			{
				if (r == ErrorCode.Error_None)
				{
					GameHelper.Log("DrawShakeGachaStart Success");
					// Copies the drawn monsters now; SetGachaDirect copies them again from the
					// same response when Update sees isDrawShakeGachaNow.
					this.shakeMenuData.GachaGetMonsters.Clear();
					foreach (Monster monster in this.drawShakeGachaResponse.GachaMonsters)
					{
						this.shakeMenuData.GachaGetMonsters.Add(monster);
					}
				}
				else
				{
					GameHelper.Log("DrawShakeGachaStart Error");
					this.BTMessage.SendErrorMessage((int)r);
					this.end();
					this.shakeMenu.SetErrorCode(r);
					this.shakeMenu.SetErrorCodeDialog();
					this.LoadingDeactivate();
				}
			}));
		}

		/// <summary>
		/// Works like the start coroutine: it clears state, requests the draw with the friend id,
		/// waits on the loaded flag, and then raises isDrawShakeGachaNow for Update.
		/// </summary>
		public IEnumerator CoroutineDrawShakeGacha_(Action<ErrorCode> callback)
		{
			GameHelper.Log("DrawShakeGacha Start");
			this.isDrawShakeGachaNow = false;
			this.drawShakeGachaLoaded = false;
			this.drawShakeGachaResponse = null;
			this.shakeMenu.SetErrorCodeCrear();
			RequestHelper.drawShakeGacha(this, this.friendUserId.ToString());
			yield return base.StartCoroutine(this.CoroutineTimeOut(() => !this.drawShakeGachaLoaded));
			GameHelper.Log("EndCoroutine");
			this.isDrawShakeGachaNow = true;
			if (_serverError == ErrorCode.Error_None)
			{
				this.shakeMenu.ServerLoaded = true;
			}
			callback(_serverError);
			yield break;
		}

		/// <summary>
		/// Stores the response and raises the loaded flag; the Bluetooth search is stopped here as
		/// well.
		/// </summary>
		public void onDrawShakeGacha(DrawShakeGachaResponse response)
		{
			this.drawShakeGachaLoaded = true;
			this.drawShakeGachaResponse = response;
			this.shakeMenu.btm.SendStopSearch();
			GameHelper.Log("onDrawShakeGacha Success");
		}

		public void onDrawShakeGachaFailed(int errorCode)
		{
			this.drawShakeGachaLoaded = true;
			this.SetServerError((ErrorCode)errorCode);
			GameHelper.Log("onDrawShakeGachaFailed:" + errorCode);
		}
	}
}
