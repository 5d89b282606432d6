using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Confirmation popup for a limited-ticket draw: shows tickets held, the cost and what would
	/// remain, then asks the server for the draw on Yes.
	/// </summary>
	public class WarningBtnLimitRenrarexConf : MonoBehaviour
	{
		[SerializeField]
		private GameObject _dialogBase;

		[SerializeField]
		private GameObject _confirmBase;

		private RenrarexData _renrarexData;

		private GameObject _objClone;

		/// <summary>
		/// Local position applied to the dialog's shared Message node each time the popup opens,
		/// since the dialog base is shared with other popups.
		/// </summary>
		private Vector3 _textPos = new Vector3(10f, 6f, 0f);

		private float _gemIconOfsX = -12f;

		private float _gemIconOfsX2 = -16f;

		private float _gemIconOfsX3 = -24f;

		private string _haveId = "RenrarexHave";

		private string _restId = "RenrarexRest";

		private void Start()
		{
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}

		private void Update()
		{
			// Several popups poll the same flag; whichever Update runs first clears it and
			// rebuilds, so only one popup rebuilds per raise.
			if (!(_renrarexData == null) && _renrarexData.DialogUpdateFlag)
			{
				_renrarexData.DialogUpdateFlag = false;
				DialogUpdateBase();
			}
		}

		private void DialogUpdateBase()
		{
			// Destroys the previous clone first so repeated opens never stack two copies under
			// Base.
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
			}
			_objClone = null;
			GameObject gameObject = _dialogBase.transform.FindChild("Base").gameObject;
			GameObject gameObject2 = NGUITools.AddChild(gameObject, _confirmBase);
			_objClone = gameObject2;
			GameObject gameObject3;
			GameObject obj = gameObject2.transform.FindChild("HaveNum").gameObject;
			Vector3 localPosition;
			float num;
			UILabel uILabel = gameObject2.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			uILabel.text = _renrarexData.LimitRenrarexTicketItem.Count.ToString();
			// Counts above three digits shift the number left by 16 per extra digit, and the icon
			// and Have label by that plus a further 24; e.g. "12345" moves HaveNum by -32 and the
			// icon by -56.
			if (uILabel.text.Length > 3)
			{
				localPosition = obj.transform.localPosition;
				num = _gemIconOfsX2 * (float)(uILabel.text.Length - 3);
				localPosition.x += num;
				obj.transform.localPosition = localPosition;
				gameObject3 = gameObject2.transform.FindChild("GemIcon1").gameObject;
				localPosition = gameObject3.transform.localPosition;
				localPosition.x = localPosition.x + num + _gemIconOfsX3;
				gameObject3.transform.localPosition = localPosition;
				gameObject3 = gameObject2.transform.FindChild("Have").gameObject;
				localPosition = gameObject3.transform.localPosition;
				localPosition.x = localPosition.x + num + _gemIconOfsX3;
				gameObject3.transform.localPosition = localPosition;
			}
			// Icons are set after any repositioning; all three show the ticket item's model.
			gameObject3 = gameObject2.transform.FindChild("GemIcon1").gameObject;
			_renrarexData.SetItemAtlas(gameObject3, _renrarexData.LimitRenrarexTicketItem.ItemModel);
			gameObject3 = gameObject2.transform.FindChild("GemIcon2").gameObject;
			_renrarexData.SetItemAtlas(gameObject3, _renrarexData.LimitRenrarexTicketItem.ItemModel);
			gameObject3 = gameObject2.transform.FindChild("GemIcon3").gameObject;
			_renrarexData.SetItemAtlas(gameObject3, _renrarexData.LimitRenrarexTicketItem.ItemModel);
			long num2;
			long num3;
			if (_renrarexData.PullTenFlag)
			{
				// PullTenFlag is true in this branch, so this always picks the config price times
				// ten as the default.
				num3 = ((!_renrarexData.PullTenFlag) ? UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice : (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10));
				if (_renrarexData.RenrarexInfoLimTicTen != null)
				{
					// Server-side draw info, when present, overrides the config price; a
					// first-time price overrides both and reveals the "first" marker.
					num3 = _renrarexData.RenrarexInfoLimTicTen.Price;
					if (_renrarexData.RenrarexInfoLimTicTen.IsFirstPrice)
					{
						num3 = _renrarexData.RenrarexInfoLimTicTen.FirstPrice;
						gameObject2.transform.FindChild("first").gameObject.SetActive(true);
					}
				}
				// A negative price from the draw info falls back to the config price.
				if (num3 < 0)
				{
					num3 = ((!_renrarexData.PullTenFlag) ? UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice : (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10));
				}
			}
			else
			{
				num3 = ((!_renrarexData.PullTenFlag) ? UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice : (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10));
				if (_renrarexData.RenrarexInfoLimTicOne != null)
				{
					num3 = _renrarexData.RenrarexInfoLimTicOne.Price;
					if (_renrarexData.RenrarexInfoLimTicOne.IsFirstPrice)
					{
						num3 = _renrarexData.RenrarexInfoLimTicOne.FirstPrice;
						gameObject2.transform.FindChild("first").gameObject.SetActive(true);
					}
				}
				if (num3 < 0)
				{
					num3 = ((!_renrarexData.PullTenFlag) ? UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice : (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10));
				}
			}
			// Can be negative when the player holds fewer tickets than the cost; the value is
			// shown as is.
			num2 = _renrarexData.LimitRenrarexTicketItem.Count - num3;
			GameObject gameObject4 = gameObject2.transform.FindChild("RestNum").gameObject;
			uILabel = gameObject2.transform.FindChild("RestNum").gameObject.GetComponent<UILabel>();
			uILabel.text = num2.ToString();
			if (uILabel.text.Length > 3)
			{
				localPosition = gameObject4.transform.localPosition;
				// Multiplying by -1 turns the -12 offset into +12, so the remainder shifts right
				// by 12 per digit beyond three.
				num = _gemIconOfsX * (float)(uILabel.text.Length - 3) * -1f;
				localPosition.x += num;
				gameObject4.transform.localPosition = localPosition;
			}
			uILabel = gameObject2.transform.FindChild("UseNum").gameObject.GetComponent<UILabel>();
			uILabel.text = num3.ToString();
			// The spend icon moves left 12 per digit beyond one; a price of "10" moves it by -12.
			float num4 = _gemIconOfsX * (float)(uILabel.text.Length - 1);
			gameObject3 = gameObject2.transform.FindChild("GemIcon3").gameObject;
			localPosition = gameObject3.transform.localPosition;
			localPosition.x += num4;
			gameObject3.transform.localPosition = localPosition;
			ResourceCache textResource = Director.TextResource;
			// Labels keep their prefab text when the text resource or its dialog list is
			// unavailable.
			if (!textResource.IsEmpty)
			{
				DialogDataList dialogDataList = textResource.GetResource("DialogText", typeof(DialogDataList)) as DialogDataList;
				if (dialogDataList != null)
				{
					uILabel = gameObject2.transform.FindChild("Have").gameObject.GetComponent<UILabel>();
					uILabel.text = dialogDataList.GetMessage(_haveId);
					uILabel = gameObject2.transform.FindChild("Rest").gameObject.GetComponent<UILabel>();
					uILabel.text = dialogDataList.GetMessage(_restId);
				}
			}
			DialogCommon component = _dialogBase.GetComponent<DialogCommon>();
			component.Open();
			GameObject gameObject5 = _dialogBase.transform.FindChild("Base/Message").gameObject;
			gameObject5.transform.localPosition = _textPos;
		}

		public void OnYesClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			RenrarexData component2 = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			// Route is set before the warning closes and before the server request so the draw
			// result follows the direct path.
			component.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_DIRECT;
			_renrarexData.IconUpdateFlag = true;
			component.WarningDisp(false, "WarningLimitRenrarexConfirm");
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			component2.OnServerDrawLimitRenrarex();
		}

		public void OnNoClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			component.WarningDisp(false, "WarningLimitRenrarexConfirm");
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
		}
	}
}
