/*
 * Builds the warning shown when there are not enough gems for a premium draw. On each
 * DialogUpdateFlag from RenrarexData it rebuilds the panel from the _noGemBase prefab. The panel
 * shows the player's gems beside the draw price with localized captions, and then the dialog
 * opens. The price comes from the ten-pull or single-pull premium info, using its first-time price
 * when flagged. When the info is absent or negative, the price falls back to the configured gem
 * price. Yes closes the warning and opens the gem shop; No only closes it.
 */
using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	public class WarningBtnNoGem : MonoBehaviour
	{
		[SerializeField]
		private GameObject _dialogBase;

		[SerializeField]
		private GameObject _noGemBase;

		private RenrarexData _renrarexData;

		/// <summary>
		/// The live panel copy, replaced on each rebuild and destroyed by either button.
		/// </summary>
		private GameObject _objClone;

		private Vector3 _textPos = new Vector3(0f, -16f, 0f);

		private string _haveId = "RenrarexHave";

		private string _needId = "RenrarexNeed";

		private void Start()
		{
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}

		private void Update()
		{
			// The flag is cleared before the rebuild so one raised flag yields one rebuild.
			if (!(_renrarexData == null) && _renrarexData.DialogUpdateFlag)
			{
				_renrarexData.DialogUpdateFlag = false;
				DialogUpdateBase();
			}
		}

		private void DialogUpdateBase()
		{
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
			}
			_objClone = null;
			GameObject baseObj = _dialogBase.transform.FindChild("Base").gameObject;
			GameObject warningObj = NGUITools.AddChild(baseObj, _noGemBase);
			_objClone = warningObj;
			UILabel label;
			long price;
			// The ten-pull fallback is ten times the configured price: with PremiumGachaGemPrice
			// at 50 it would be 500.
			if (_renrarexData.PullTenFlag)
			{
				if (_renrarexData.RenrarexInfoPreTen != null)
				{
					price = _renrarexData.RenrarexInfoPreTen.Price;
					if (_renrarexData.RenrarexInfoPreTen.IsFirstPrice)
					{
						price = _renrarexData.RenrarexInfoPreTen.FirstPrice;
					}
					// Negative info prices count as unset.
					if (price < 0)
					{
						price = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice * 10;
					}
				}
				else
				{
					price = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice * 10;
				}
			}
			else if (_renrarexData.RenrarexInfoPreOne != null)
			{
				// A single pull uses the single-pull info with the same first-price and
				// negative-price rules, falling back to the plain configured price.
				price = _renrarexData.RenrarexInfoPreOne.Price;
				if (_renrarexData.RenrarexInfoPreOne.IsFirstPrice)
				{
					price = _renrarexData.RenrarexInfoPreOne.FirstPrice;
				}
				if (price < 0)
				{
					price = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice;
				}
			}
			else
			{
				price = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice;
			}
			label = warningObj.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			// Held gems come from the player's state on gv.
			label.text = UniqueComponent<gv>.Instance.My.Gem.ToString();
			label = warningObj.transform.FindChild("NeedNum").gameObject.GetComponent<UILabel>();
			label.text = price.ToString();
			ResourceCache textResource = Director.TextResource;
			if (!textResource.IsEmpty)
			{
				DialogDataList dialogDataList = textResource.GetResource("DialogText", typeof(DialogDataList)) as DialogDataList;
				if (dialogDataList != null)
				{
					label = warningObj.transform.FindChild("Have").gameObject.GetComponent<UILabel>();
					label.text = dialogDataList.GetMessage(_haveId);
					label = warningObj.transform.FindChild("Need").gameObject.GetComponent<UILabel>();
					label.text = dialogDataList.GetMessage(_needId);
				}
			}
			DialogCommon dialog = _dialogBase.GetComponent<DialogCommon>();
			dialog.Open();
			GameObject messageObj = _dialogBase.transform.FindChild("Base/Message").gameObject;
			messageObj.transform.localPosition = _textPos;
		}

		public void OnYesClick()
		{
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			// The warning is hidden before the gem shop view is shown.
			renrarex.WarningDisp(false, "WarningRenrarexNoGem");
			renrarex.WarningDisp(true, "GemShopDisp");
		}

		/// <summary>
		/// Dismisses the warning without opening the shop.
		/// </summary>
		public void OnNoClick()
		{
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			renrarex.WarningDisp(false, "WarningRenrarexNoGem");
		}
	}
}
