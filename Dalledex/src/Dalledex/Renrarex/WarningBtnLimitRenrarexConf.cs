/*
 * Builds the confirmation panel shown before a limited-ticket draw. Each time RenrarexData raises
 * DialogUpdateFlag, Update rebuilds the panel from the _confirmBase prefab under the dialog's
 * Base. It fills in the tickets held, the price, what would remain and the localized captions,
 * then opens the dialog. Labels longer than three characters push neighbouring icons and captions
 * sideways so wider numbers fit. The one live copy is tracked in _objClone and is destroyed before
 * every rebuild and when either button closes the warning. Confirming records the direct route on
 * SceneRenrarex, asks for an icon refresh and starts the server draw; declining only closes the
 * warning.
 */
using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	public class WarningBtnLimitRenrarexConf : MonoBehaviour
	{
		[SerializeField]
		private GameObject _dialogBase;

		[SerializeField]
		private GameObject _confirmBase;

		private RenrarexData _renrarexData;

		/// <summary>
		/// The panel instance currently under Base; null when none is shown.
		/// </summary>
		private GameObject _objClone;

		/// <summary>
		/// Local position given to the shared Base/Message label each time this dialog opens.
		/// </summary>
		private Vector3 _textPos = new Vector3(10f, 6f, 0f);

		/// <summary>
		/// Per-character layout offsets: -12 shifts RestNum and GemIcon3, -16 shifts HaveNum per
		/// digit beyond three, and -24 is an extra shift added to GemIcon1 and Have when that
		/// happens.
		/// </summary>
		private float _gemIconOfsX = -12f;

		private float _gemIconOfsX2 = -16f;

		private float _gemIconOfsX3 = -24f;

		/// <summary>
		/// Keys looked up in the DialogText resource for the Have and Rest captions.
		/// </summary>
		private string _haveId = "RenrarexHave";

		private string _restId = "RenrarexRest";

		private void Start()
		{
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}

		private void Update()
		{
			// Clearing the flag before rebuilding makes one raised flag produce one rebuild; the
			// other warning components poll the same flag, so whichever consumes it first handles
			// it.
			if (!(_renrarexData == null) && _renrarexData.DialogUpdateFlag)
			{
				_renrarexData.DialogUpdateFlag = false;
				DialogUpdateBase();
			}
		}

		private void DialogUpdateBase()
		{
			// Removing the previous copy keeps only one panel under Base; the true argument lets
			// DestroyImmediate also remove asset-backed objects.
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
			}
			_objClone = null;
			GameObject baseObj = _dialogBase.transform.FindChild("Base").gameObject;
			GameObject warningObj = NGUITools.AddChild(baseObj, _confirmBase);
			_objClone = warningObj;
			GameObject childObj;
			GameObject haveNumObj = warningObj.transform.FindChild("HaveNum").gameObject;
			Vector3 localPosition;
			float offsetX;
			UILabel label = warningObj.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			label.text = _renrarexData.LimitRenrarexTicketItem.Count.ToString();
			// Example: 1234 tickets gives a 4-character label, so offsetX is -16; HaveNum moves 16
			// left, and GemIcon1 and Have move 40 left.
			if (label.text.Length > 3)
			{
				localPosition = haveNumObj.transform.localPosition;
				offsetX = _gemIconOfsX2 * (float)(label.text.Length - 3);
				localPosition.x += offsetX;
				haveNumObj.transform.localPosition = localPosition;
				childObj = warningObj.transform.FindChild("GemIcon1").gameObject;
				localPosition = childObj.transform.localPosition;
				localPosition.x = localPosition.x + offsetX + _gemIconOfsX3;
				childObj.transform.localPosition = localPosition;
				childObj = warningObj.transform.FindChild("Have").gameObject;
				localPosition = childObj.transform.localPosition;
				localPosition.x = localPosition.x + offsetX + _gemIconOfsX3;
				childObj.transform.localPosition = localPosition;
			}
			// All three gem icons take the limited ticket's item art.
			childObj = warningObj.transform.FindChild("GemIcon1").gameObject;
			_renrarexData.SetItemAtlas(childObj, _renrarexData.LimitRenrarexTicketItem.ItemModel);
			childObj = warningObj.transform.FindChild("GemIcon2").gameObject;
			_renrarexData.SetItemAtlas(childObj, _renrarexData.LimitRenrarexTicketItem.ItemModel);
			childObj = warningObj.transform.FindChild("GemIcon3").gameObject;
			_renrarexData.SetItemAtlas(childObj, _renrarexData.LimitRenrarexTicketItem.ItemModel);
			long rest;
			long price;
			if (_renrarexData.PullTenFlag)
			{
				// Ten-pull branch: starts from ten times the configured ticket price, then takes
				// the server-side ten-pull info when present, or its first-time price when that
				// applies.
				price = ((!_renrarexData.PullTenFlag) ? UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice : (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10));
				if (_renrarexData.RenrarexInfoLimTicTen != null)
				{
					price = _renrarexData.RenrarexInfoLimTicTen.Price;
					if (_renrarexData.RenrarexInfoLimTicTen.IsFirstPrice)
					{
						price = _renrarexData.RenrarexInfoLimTicTen.FirstPrice;
						// Each rebuild starts from a fresh copy of _confirmBase, so the
						// first-price marker set here does not carry over to a later rebuild.
						warningObj.transform.FindChild("first").gameObject.SetActive(true);
					}
				}
				// A negative price from the info object is treated as unset and replaced by the
				// configured fallback.
				if (price < 0)
				{
					price = ((!_renrarexData.PullTenFlag) ? UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice : (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10));
				}
			}
			else
			{
				// Single-pull branch: here the fallback resolves to the plain configured ticket
				// price.
				price = ((!_renrarexData.PullTenFlag) ? UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice : (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10));
				if (_renrarexData.RenrarexInfoLimTicOne != null)
				{
					price = _renrarexData.RenrarexInfoLimTicOne.Price;
					if (_renrarexData.RenrarexInfoLimTicOne.IsFirstPrice)
					{
						price = _renrarexData.RenrarexInfoLimTicOne.FirstPrice;
						warningObj.transform.FindChild("first").gameObject.SetActive(true);
					}
				}
				if (price < 0)
				{
					price = ((!_renrarexData.PullTenFlag) ? UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice : (UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10));
				}
			}
			// Shown as computed, so holding fewer tickets than the price displays a negative
			// remainder.
			rest = _renrarexData.LimitRenrarexTicketItem.Count - price;
			GameObject restNumObj = warningObj.transform.FindChild("RestNum").gameObject;
			label = warningObj.transform.FindChild("RestNum").gameObject.GetComponent<UILabel>();
			label.text = rest.ToString();
			if (label.text.Length > 3)
			{
				localPosition = restNumObj.transform.localPosition;
				// Multiplying by -1 turns -12 into a rightward shift: a 5-character remainder such
				// as 12345 moves RestNum 24 right.
				offsetX = _gemIconOfsX * (float)(label.text.Length - 3) * -1f;
				localPosition.x += offsetX;
				restNumObj.transform.localPosition = localPosition;
			}
			label = warningObj.transform.FindChild("UseNum").gameObject.GetComponent<UILabel>();
			label.text = price.ToString();
			// GemIcon3 moves 12 left per price digit after the first, so a price of 300 shifts it
			// 24 left; a one-digit price leaves it in place.
			float iconOffsetX = _gemIconOfsX * (float)(label.text.Length - 1);
			childObj = warningObj.transform.FindChild("GemIcon3").gameObject;
			localPosition = childObj.transform.localPosition;
			localPosition.x += iconOffsetX;
			childObj.transform.localPosition = localPosition;
			ResourceCache textResource = Director.TextResource;
			// Captions keep the prefab's text when the text cache is empty or has no
			// DialogDataList.
			if (!textResource.IsEmpty)
			{
				DialogDataList dialogDataList = textResource.GetResource("DialogText", typeof(DialogDataList)) as DialogDataList;
				if (dialogDataList != null)
				{
					label = warningObj.transform.FindChild("Have").gameObject.GetComponent<UILabel>();
					label.text = dialogDataList.GetMessage(_haveId);
					label = warningObj.transform.FindChild("Rest").gameObject.GetComponent<UILabel>();
					label.text = dialogDataList.GetMessage(_restId);
				}
			}
			DialogCommon dialog = _dialogBase.GetComponent<DialogCommon>();
			dialog.Open();
			// Applied after Open on every rebuild.
			GameObject messageObj = _dialogBase.transform.FindChild("Base/Message").gameObject;
			messageObj.transform.localPosition = _textPos;
		}

		public void OnYesClick()
		{
			// Looks up the scene controller and the data object by name on each click.
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			RenrarexData renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			// The route and the icon-refresh flag are set before the warning closes and the server
			// draw starts.
			renrarex.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_DIRECT;
			_renrarexData.IconUpdateFlag = true;
			renrarex.WarningDisp(false, "WarningLimitRenrarexConfirm");
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			// The draw request is sent only after the panel copy has been destroyed.
			renrarexData.OnServerDrawLimitRenrarex();
		}

		/// <summary>
		/// Closes the warning and drops the panel without drawing.
		/// </summary>
		public void OnNoClick()
		{
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			renrarex.WarningDisp(false, "WarningLimitRenrarexConfirm");
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
		}
	}
}
